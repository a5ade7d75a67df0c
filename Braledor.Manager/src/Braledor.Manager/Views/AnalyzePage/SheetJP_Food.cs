/*
 * Fits a two-argument formatted label into a pixel width by measuring it with GDI+ on a 1x1 bitmap
 * at 150 dpi and trimming one argument until it fits. The argument chosen by nNameIndex is cut one
 * character per pass and gets "..." appended once cutting starts. Both arguments keep their
 * original positions in the format.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP_Food
    {
        /// <summary>
        /// 文字列の描画幅を測定し範囲内の長さに収める
        /// </summary>
        /// <param name="sFormat">書式指定文字列</param>
        /// <param name="arguments">書式引数</param>
        /// <param name="font">書式フォント</param>
        /// <param name="sngMaxLength">最大幅(pixel)</param>
        /// <returns>描画文字列</returns>
        private string MeasureStringWidth(string sFormat, List<string> arguments, int nNameIndex, Font font,
            float sngMaxLength, StringFormat strFormat)
        {
            int nCount = 0;
            string strArg1;
            string strArg2;
            // arguments needs at least two entries, because both indexes are read before the try
            // block; strArg1 is always the argument that gets trimmed.
            if (nNameIndex == 0)
            {
                strArg1 = arguments[0];
                strArg2 = arguments[1];
            }
            else
            {
                strArg1 = arguments[1];
                strArg2 = arguments[0];
            }
            string sResult = string.Format(sFormat, strArg1, strArg2);

            while (true)
            {
                try
                {
                    using (Bitmap objParam = new Bitmap(1, 1))
                    {
                    objParam.SetResolution(150, 150);
                    using (Graphics objGrap = Graphics.FromImage(objParam))
                    {
                    Brush objBrush = Brushes.Black;

                    SizeF objSize = new Size();

                    // With "{0} ({1})", ["Apple","Red"] and index 0, pass one tries "Apple (Red)"
                    // and pass two tries "Appl... (Red)"; the swapped order at 56 keeps index 1 in
                    // slot {1}.
                    if (nCount == 0)
                    {
                        if (nNameIndex == 0)
                        {
                            sResult = string.Format(sFormat, strArg1, strArg2);
                        }
                        else
                        {
                            sResult = string.Format(sFormat, strArg2, strArg1);
                        }
                    }
                    else
                    {
                        if (nNameIndex == 0)
                        {
                            sResult = string.Format(sFormat, strArg1 + "...", strArg2);
                        }
                        else
                        {
                            sResult = string.Format(sFormat, strArg2, strArg1 + "...");
                        }
                    }

                    objGrap.DrawString(sResult, font, objBrush, new PointF(0, 0), strFormat);

                    objSize = objGrap.MeasureString(sResult, font);

                    // The loop stops only when the measured width plus a 10-pixel margin is
                    // strictly below the maximum.
                    if ((sngMaxLength > objSize.Width + 10))
                    {
                        break;
                    }

                    // Once strArg1 is empty, Length - 1 is -1 and Substring throws; the catch at
                    // 87 ends the loop and returns the last string built, which may still be too
                    // wide.
                    strArg1 = strArg1.Substring(0, strArg1.Length - 1);
                    nCount++;
                    }
                    }
                }
                catch
                {
                    break;
                }
            }
            return sResult;
        }

    }
}
