/*
 * Renders one page of a food result sheet as a bitmap. The constructor keeps the first given
 * analysis as the current one and loads an optional logo. Print fetches the background for the
 * machine and page, draws it on a new 150 dpi canvas, and hands drawing to ParseDocument through
 * the shared _drawGraphics and _pageNumber fields, which must be set before that call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Braledor.Api.Model;
using Braledor.Manager.Properties;
using Braledor.Resources;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP_Food
    {
        private readonly List<Analysis> _recordAnalysis;
        private Analysis _analysis;
        private Graphics _drawGraphics;
        private int _pageNumber;

        private const int MaxNameSize = 34;
        public Image Logo { get; set; }
        public Image BackgroundBitmap { get; set; }

        public SheetJP_Food(List<Analysis> recordAnalysis)
        {
            _recordAnalysis = recordAnalysis;
            // First() throws InvalidOperationException on an empty list, so at least one analysis
            // is required.
            _analysis = recordAnalysis.First();


            var stream = new MemoryStream(Encoding.UTF8.GetBytes(Properties.Resources.sheet_xsd));

            var schemaSet = new XmlSchemaSet();
            schemaSet.Add("http://schema.vendor.example/application/resource/healthcare", new XmlTextReader(stream));

            var file = Settings.Default.CenterLogoPath;
            if (File.Exists(file))
            {
                // Image.FromFile throws OutOfMemoryException for a file that isn't a valid image;
                // catching it leaves Logo null, so the sheet prints without a logo.
                try
                {
                    Logo = Image.FromFile(file);
                }
                catch (OutOfMemoryException)
                {
                }
            }
        }

        public Image Print(int pageNumber)
        {
            Bitmap bitmap1;
            ManagerCommon.GetSheetFoodResource(_analysis.Machine, pageNumber, out bitmap1);
            BackgroundBitmap = bitmap1;
            // A null background means there is no layout for this machine and page, so the caller
            // gets null instead of an image.
            if (BackgroundBitmap == null) return null;
            var bitmap = new Bitmap(BackgroundBitmap.Width, BackgroundBitmap.Height);
            bitmap.SetResolution(150, 150);

            // _drawGraphics is disposed when this block ends, so it is valid only for drawing done
            // inside ParseDocument.
            using (var graphics = _drawGraphics = Graphics.FromImage(bitmap))
            {
                _drawGraphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                _drawGraphics.SmoothingMode = SmoothingMode.HighQuality;
                _drawGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                _drawGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                _drawGraphics.CompositingQuality = CompositingQuality.HighQuality;

                _pageNumber = pageNumber;
                _drawGraphics.DrawImage(BackgroundBitmap, 0, 0, BackgroundBitmap.Width, BackgroundBitmap.Height);
                ParseDocument(_pageNumber);
            }

            return bitmap;
        }
    }
}
