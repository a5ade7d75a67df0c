/*
 * Lays out and draws text on a Graphics target, wrapping a string into lines that fit a maximum
 * width and placing each line by horizontal and vertical alignment. The area method measures text
 * on a private 1x1 bitmap at 150 dpi. It splits the text at CRLF pairs and at the character where
 * the width overflows, and records each line with its Y offset. It then shifts the whole block for
 * vertical alignment and passes each line to fuDrawTxtData. fuDrawTxtData asks fuDrawTextAlignPos
 * for the aligned point and adds the static sngCurrentX and sngCurrentY offsets, which all draws
 * share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;

namespace Braledor.Manager.Views.AnalyzePage
{
    public class SheetSub
    {
        /// <summary>
        /// This unit is given to each measuring Graphics, so changing it changes every width and
        /// height computed here, and with them the line breaks and alignment shifts.
        /// </summary>
        public static GraphicsUnit gn_PrintUnit = GraphicsUnit.Pixel;
        /// <summary>
        /// This offset is added to every position drawn by fuDrawTxtData, including each wrapped
        /// line, and it stays in effect between calls until it is reset.
        /// </summary>
        public static float sngCurrentX { get; set; }
        public static float sngCurrentY { get; set; }

        public static void fuDrawTxtData_Area(Graphics drawGraph, PointF drawPoint, Font drawFont, SolidBrush drawBrush, string sData, float sngMaxWidth, enm_Align nAlignHor, enm_Align nAlignVer)
        {
            int nI;
            int nTmpStart;
            int nTmpEnd;
            int nCnt;
            string sTmp = string.Empty;
            float sngTmpLen;
            float sngTmpWidth;
            float sngTmpFontHeight;
            PointF drawPos = new PointF(0, 0);

            // Text is measured on this throwaway 1x1 bitmap at 150 dpi, not on drawGraph, so
            // wrapping does not depend on the target surface's settings.
            Bitmap bmp = new Bitmap(1, 1);
            bmp.SetResolution(150, 150);
            Graphics gr = Graphics.FromImage(bmp);

            gr.PageUnit = gn_PrintUnit;
            gr.ScaleTransform(1, 1);

            gr.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            gr.SmoothingMode = SmoothingMode.HighQuality;
            gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gr.PixelOffsetMode = PixelOffsetMode.HighQuality;
            gr.CompositingQuality = CompositingQuality.HighQuality;

            // Holds each finished line with its unaligned top-left position; lines are drawn only
            // after the loop, once the line count needed for vertical alignment is known.
            List<TextData> xls = new List<TextData>();

            // Each character becomes its own string so that lines can be rebuilt later from a
            // range of indexes.
            int arrayCount = sData.Length;
            string[] strData = new string[arrayCount];

            for (int i = 0; i < arrayCount; i++)
                strData[i] = sData[i].ToString();


            // Format 조정
            if (strData.Length != 0)
            {
                // 초기설정
                sngTmpFontHeight = gr.MeasureString("A", drawFont).Height;

                nCnt = 0;
                nTmpStart = nCnt;
                nTmpEnd = strData.Length;
                nI = 0;



                // The line pitch is 1.2 times the height of "A"; if "A" measures 20, lines are
                // placed 24 apart.
                sngTmpLen = sngTmpFontHeight * (float)1.2;

                // Holds the last trimmed width that went through the overflow check.
                float Prev_TmpVal = 0;
                // 작업 시작
                do
                {
                    // Enter 처리
                    if (strData[nCnt].Equals("\r") && nCnt + 1 < strData.Length && strData[nCnt + 1].Equals("\n"))
                    {
                        // A CRLF pair ends the current line as it is, even when it is empty; the
                        // pair itself is not drawn, and the next line starts after it.
                        drawPos = new PointF(drawPoint.X, drawPoint.Y + (sngTmpLen * nI));
                        TextData tmp = new TextData();
                        tmp.sTempData = sTmp;
                        tmp.fResPos = drawPos;
                        xls.Add(tmp);
                        sTmp = string.Empty;

                        nI++;
                        nCnt += 2;
                        nTmpStart = nCnt;
                    }
                    else
                    {
                        sTmp = sTmp + strData[nCnt];

                        // The trimmed width is measured, so leading and trailing whitespace does
                        // not count toward the limit.
                        sngTmpWidth = gr.MeasureString(sTmp.Trim(), drawFont).Width;

                        // When the new character leaves the trimmed width unchanged, such as a
                        // trailing space, the overflow and end checks are skipped; the last
                        // character is never skipped, so the final text still gets emitted.
                        if ( !strData[nCnt].Equals(string.Empty) && Prev_TmpVal == sngTmpWidth && Prev_TmpVal == sngTmpWidth && nCnt < strData.Length - 1)
                        {
                            nCnt++;
                            continue;
                        }
                        Prev_TmpVal = sngTmpWidth;

                        // 중간에 짜르기
                        if (sngTmpWidth > sngMaxWidth)
                        {
                            // The line ends just before the overflowing character; only when the
                            // very first character overflows does the slice take index 0.
                            if (nCnt > 0)
                            {
                                nTmpEnd = nCnt;
                            }
                            else
                            {
                                nTmpEnd = 1;
                            }

                            sTmp = string.Empty;

                            // The line is rebuilt from nTmpStart up to, but not including, the
                            // overflowing character. Example: if "abc" fits and "abcd" does not,
                            // this line is "abc" and "d" starts the next line.
                            for (int nLoop = nTmpStart; nLoop < nTmpEnd; nLoop++)
                            {
                                sTmp = sTmp + strData[nLoop];
                            }

                            drawPos = new PointF(drawPoint.X, drawPoint.Y + (sngTmpLen * nI));
                            TextData data = new TextData();
                            data.sTempData = sTmp;
                            data.fResPos = drawPos;
                            xls.Add(data);
                            // The overflowing character starts the next line; if it is the last
                            // character, it is emitted at once, because the loop will not visit it
                            // again.
                            sTmp = strData[nCnt];

                            nI++;
                            nTmpStart = nCnt;
                            if (nCnt == strData.Length - 1)
                            {
                                TextData last = new TextData();
                                last.sTempData = sTmp;
                                last.fResPos = new PointF(drawPoint.X, drawPoint.Y + (sngTmpLen * nI));
                                xls.Add(last);
                            }
                        }
                        // 마지막 날기
                        else if (nCnt == strData.Length - 1)
                        {
                            // The last character was reached without overflow, so the remaining
                            // text from nTmpStart to the end becomes the final line.
                            sTmp = string.Empty;

                            for (int nLoop = nTmpStart; nLoop < strData.Length; nLoop++)
                            {
                                sTmp = sTmp + strData[nLoop];
                            }

                            drawPos = new PointF(drawPoint.X, drawPoint.Y + (sngTmpLen * nI));
                            TextData data = new TextData();
                            data.sTempData = sTmp;
                            data.fResPos = drawPos;
                            xls.Add(data);
                        }
                        nCnt++;
                    }
                } while (nCnt < strData.Length);

                float nTmpYPos = 0;

                // The whole block is shifted up by half or all of its total height. Example: three
                // lines at pitch 24 move up 36 for Middle and 72 for Bottom.
                if (nAlignVer == enm_Align.Middle)
                {
                    nTmpYPos = ((sngTmpLen * xls.Count) / 2);
                }
                else if (nAlignVer == enm_Align.Bottom)
                {
                    nTmpYPos = (sngTmpLen * xls.Count);
                }

                for (int i = 0; i < xls.Count; i++)
                {
                    // Each line is drawn top-aligned at its own Y, with the horizontal alignment
                    // applied to each line separately, so centred text centres every line on its
                    // own.
                    fuDrawTxtData(drawGraph, new PointF(xls[i].fResPos.X, xls[i].fResPos.Y - nTmpYPos), drawFont, drawBrush, xls[i].sTempData, nAlignHor, enm_Align.Top);
                }
            }
            bmp.Dispose();
            gr.Dispose();
        }

        public static void fuDrawTxtData_Area(Graphics drawGraph, PointF drawPoint, Font drawFont,
                                              SolidBrush drawBrush, string sData, float sngMaxWidth)
        {
            // Defaults to left and top alignment.
            fuDrawTxtData_Area(drawGraph, drawPoint, drawFont, drawBrush, sData, sngMaxWidth, enm_Align.Left, enm_Align.Top);
        }
        public static void fuDrawTxtData(Graphics drawGraph,PointF drawPoint, Font drawFont, SolidBrush drawBrush,
                                         string sData, enm_Align nAlignHor, enm_Align nAlignVer)
        {
            // The offsets are added after alignment, so they move the text without affecting the
            // measured alignment.
            PointF Pos = fuDrawTextAlignPos(drawPoint, drawFont, drawBrush, sData, nAlignHor, nAlignVer);
            Pos.X += sngCurrentX;
            Pos.Y += sngCurrentY;

            drawGraph.DrawString(sData, drawFont, drawBrush, Pos);
        }

        public static PointF fuDrawTextAlignPos(PointF drawPoint, Font drawFont, SolidBrush drawBrush,
                                   string sData, enm_Align nAlignHor, enm_Align nAlignVer)
        {
            PointF Pos = new PointF(0, 0);
            Bitmap bmp = new Bitmap(1, 1);
            bmp.SetResolution(150, 150);

            // Measures on its own 150 dpi bitmap in gn_PrintUnit, which matches the area method's
            // measuring surface.
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.PageUnit = gn_PrintUnit;
                g.ScaleTransform(1, 1);

                // Position 조정
                switch (nAlignHor)
                {
                    case enm_Align.Center:
                        // Center spreads the string's measured width evenly around drawPoint.X;
                        // with width 80 and X 100, drawing starts at 60, and Right would start it
                        // at 20.
                        Pos.X = drawPoint.X - (g.MeasureString(sData, drawFont).Width / 2);
                        break;

                    case enm_Align.Right:
                        Pos.X = drawPoint.X - g.MeasureString(sData, drawFont).Width;
                        break;

                    case enm_Align.Left:
                        Pos.X = drawPoint.X;
                        break;

                    default:
                        Pos.X = drawPoint.X;
                        break;
                }

                switch (nAlignVer)
                {
                    case enm_Align.Middle:
                        // Middle and Bottom raise the top edge by half or all of the measured
                        // height; any other value, including Top, keeps drawPoint.Y.
                        Pos.Y = drawPoint.Y - (g.MeasureString(sData, drawFont).Height / 2);
                        break;

                    case enm_Align.Bottom:
                        Pos.Y = drawPoint.Y - g.MeasureString(sData, drawFont).Height;
                        break;

                    case enm_Align.Top:
                        Pos.Y = drawPoint.Y;
                        break;

                    default:
                        Pos.Y = drawPoint.Y;
                        break;
                }
            }
            return Pos;
        }
    }
}
