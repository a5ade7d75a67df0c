// Joins the served ZXing.Net 0.16.11 to the non-generic ZXing.BarcodeWriter the code uses (Write gives a
// System.Drawing Bitmap): the package's .NET 5+ builds hold only BarcodeWriter<TOutput>, so this one draws
// the encoded BitMatrix into a Bitmap, one pixel per module.
using System.Drawing;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    /// <summary>
    /// Draws into a System.Drawing Bitmap at one pixel per matrix cell. Any scaling to the
    /// requested size must already be in the BitMatrix.
    /// </summary>
    public class BarcodeWriter : BarcodeWriter<Bitmap>
    {
        public BarcodeWriter()
        {
            Renderer = new BitmapRenderer();
        }

        private class BitmapRenderer : IBarcodeRenderer<Bitmap>
        {
            /// <summary>
            /// The overload without options forwards null; the renderer never reads options.
            /// </summary>
            public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

            public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
            {
                var bitmap = new Bitmap(matrix.Width, matrix.Height);
                for (int y = 0; y < matrix.Height; y++)
                {
                    for (int x = 0; x < matrix.Width; x++)
                    {
                        // Set bits become black and clear bits white, margin area included.
                        bitmap.SetPixel(x, y, matrix[x, y] ? Color.Black : Color.White);
                    }
                }
                return bitmap;
            }
        }
    }
}
