/*
 * Draws a growth-curve chart of height or weight against age onto a GDI+ Graphics. There are two
 * variants: a general one with locale-dependent captions and a US one with imperial axis labels.
 * Each call first draws the box grid and the value and age axes. It then draws one dashed or solid
 * percentile curve for each middle index of KIKO_TABLE, using the gender row, and labels each
 * curve at the right edge. Last, it places a filled circle at the subject's clamped age and value.
 * Both variants read shared state from _analysis (the machine unit setting, measured height and
 * weight) and the saved language tag.
 */
using Braledor.Api;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Manager.Properties;
using Braledor.Util;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Printing;
using System.Reflection;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet_ALL
    {
        /// <summary>
        /// Column index stands for age: grid column i3 is labelled i3 and the marker sits at
        /// nManAge columns from poStart.X. Rows span nStartValue to nStartValue + nGapValue *
        /// nHeightBoxNum, growing upward from poStart.Y. nType selects the caption: 1 gives height
        /// units, 2 gives weight units, and any other value gives no caption. nGender 1 reads
        /// KIKO_TABLE row 0, and every other value reads row 1. nHeightBoxNum and nWidthBoxNum must
        /// be non-zero, because they divide the box size.
        /// </summary>
        private void fuDrawKikoBackgroundCurve(Graphics drawGraph, float sngVGap, PointF poStart,
    SizeF szBox, Font FontName,
    int nHeightBoxNum, int nWidthBoxNum, int nStartValue, int nGapValue,
    int[,,] KIKO_TABLE, int nType, int nManAge, int nGender, float sngValue)
        {
            int i, j;
            int nX = 0;
            float sngY = 0;
            // Holds the first column where curve 0 has data, or -1 until one is found. It later
            // becomes the lower bound for the marker's age column.
            int nMinValuePos = -1;
            float sngBoxGapV, sngBoxGapH;
            string strTemp = string.Empty;
            // Base dash unit. Each percentile curve uses a multiple of it as its dash pattern, so
            // the curves can be told apart in black and white.
            float nSpaceDash = 1.5f;
            // Minimum vertical gap, in pixels, kept between neighbouring right-edge percentile
            // labels. It also sets the offset of the "[%]" header below the first label.
            float sngPos = 7;
            // Stays 0 in the code shown, so labels sit directly against the box edges.
            float sngDeltaHL = 0;
            Brush brush01 = new SolidBrush(Color.Black);
            Brush brush02 = new SolidBrush(Color.DarkGray);
            string strPrintValue = string.Empty;
            // The language code is taken from the machine's ApVersion together with the saved
            // LanguageTag. It drives every locale branch below: unit text, caption offsets and
            // percentile numbers.
            string languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);
            // The age axis caption is looked up per language as the resource "AgeString_" plus the
            // code. A missing resource leaves ageString null.
            string ageString = Properties.Resources.ResourceManager.GetString("AgeString_" + languageCode);
            // The running assembly version is compared below against three fixed values. A match
            // decides whether the measured value is printed inside the unit caption.
            string lastestVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Pixel size of one grid cell. For example, a 300 by 200 box with 20 rows and 19
            // columns gives cells 15 pixels high and about 10.5 pixels wide.
            sngBoxGapV = szBox.Height / nHeightBoxNum;
            sngBoxGapH = szBox.Width / nWidthBoxNum;

            // Picks the gender slice of KIKO_TABLE. Only nGender == 1 maps to row 0.
            if (nGender == 1)
                i = 0;
            else
                i = 1;


            // Vertical grid lines run from 0 to nWidthBoxNum inclusive, so there are nWidthBoxNum
            // + 1 lines. The two outer lines are 1.6 pixels wide and black. Every interior line
            // takes one of the three gray 1-pixel branches, which draw identically.
            for (j = 0; j <= nWidthBoxNum; j++)
            {
                if (j == 0 || j == nWidthBoxNum)
                {
                    drawGraph.DrawLine(new Pen(brush01, 1.6f),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y - szBox.Height));
                }
                else if (j >= 1 && j <= 3)
                {
                    drawGraph.DrawLine(new Pen(brush02, 1f),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y - szBox.Height));
                }
                else if (j >= nWidthBoxNum - 3 && j <= nWidthBoxNum - 1)
                {
                    drawGraph.DrawLine(new Pen(brush02, 1f),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y - szBox.Height));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(brush02, 1f),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y - szBox.Height));
                }
            }

            // Horizontal grid lines. The bottom line (j = 0) and top line (j = nHeightBoxNum) are
            // bold; the rest are gray.
            for (j = 0; j <= nHeightBoxNum; j++)
            {
                if (j == 0 || j == nHeightBoxNum)
                {
                    drawGraph.DrawLine(new Pen(brush01, 1.6f),
                                new PointF(poStart.X, poStart.Y - j * sngBoxGapV),
                                new PointF(poStart.X + szBox.Width, poStart.Y - j * sngBoxGapV));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(brush02, 1f),
                                new PointF(poStart.X, poStart.Y - j * sngBoxGapV),
                                new PointF(poStart.X + szBox.Width, poStart.Y - j * sngBoxGapV));
                }

                if (j > 0 && j < nHeightBoxNum)
                {
                    // The label is right-aligned just left of the box and raised by sngVGap so the
                    // text centres on its line.
                    strPrintValue = (nStartValue + j * nGapValue).ToString();
                    drawGraph.DrawString(strPrintValue,
                                FontName, new SolidBrush(Color.Black),
                                MeasureString(poStart.X - sngDeltaHL, poStart.Y - j * sngBoxGapV - sngVGap, strPrintValue, "ALIGN_RIGHT", FontName)
                                );
                }
            }

            // Height chart caption. IsKgLb 0 gives metric units, and 1 or 3 give feet and inches.
            // Any other IsKgLb value leaves strTemp empty, so the caption prints as "()".
            if (nType == 1)
            {
                if (_analysis.Machine.IsKgLb == 0)
                {
                    // Only the TH language code gets its own metric unit text; every other code
                    // prints "cm".
                    if (languageCode.Equals("TH"))
                        strTemp = "ซม.";
                    else
                        strTemp = "cm";
                }
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    strTemp = "ft.in.";
                }

                strPrintValue = ageString;
                // The age caption sits under the bottom-right corner. SA uses a different offset
                // from the box edge than the other languages.
                if (languageCode.Equals("SA"))
                {
                    drawGraph.DrawString(strPrintValue, FontName,
                                new SolidBrush(Color.Black),
                                MeasureString(poStart.X + szBox.Width + sngDeltaHL + 17f, poStart.Y - 10, strPrintValue, "CENTER", FontName));
                }
                else
                {
                    drawGraph.DrawString(strPrintValue, FontName,
                                new SolidBrush(Color.Black),
                                MeasureString(poStart.X + szBox.Width + sngDeltaHL + 12f - 35f, poStart.Y + 12, strPrintValue, "CENTER", FontName));
                }

                // For the three listed assembly versions, or program zone code 3, the caption also
                // shows the measured height to one decimal place, for example "(123.4 cm)".
                // Otherwise it shows only the unit.
                if (lastestVersion.Equals("0.7.45.60033") || lastestVersion.Equals("0.7.45.60034") || lastestVersion.Equals("0.7.45.60035") || gGLOBAL_VAR.Get_PrgZoneCode() == 3)
                    strTemp = "(" + _analysis.Height.ToString("##0.0") + " " + strTemp + ")";
                else
                    strTemp = "(" + strTemp + ")";

                // The unit caption is placed at a fixed 315 pixels above poStart.Y, not relative
                // to szBox. Its x offset is wider (65) for PL, VN and TH and 36 for all others.
                if (languageCode.Equals("PL") || languageCode.Equals("VN") || languageCode.Equals("TH"))
                    drawGraph.DrawString(strTemp, new Font(fuGetFontName(), 8f),
                                 new SolidBrush(Color.Black),
                                 MeasureString(poStart.X + 65f, poStart.Y - 315f, strPrintValue, "ALIGN_LEFT", FontName));
                else
                    drawGraph.DrawString(strTemp, new Font(fuGetFontName(), 8f),
                                 new SolidBrush(Color.Black),
                                 MeasureString(poStart.X + 36f, poStart.Y - 315f, strPrintValue, "ALIGN_LEFT", FontName));
            }
            else if (nType == 2)
            {
                // Weight chart caption. It follows the same IsKgLb rules as height, with kg or lb
                // as the unit.
                if (_analysis.Machine.IsKgLb == 0)
                {
                    if (languageCode.Equals("TH"))
                        strTemp = "กก.";
                    else
                        strTemp = "kg";
                }
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    strTemp = "lb";
                }

                strPrintValue = ageString;

                if (languageCode.Equals("SA"))
                {
                    drawGraph.DrawString(strPrintValue, FontName,
                                new SolidBrush(Color.Black),
                                MeasureString(poStart.X + szBox.Width + sngDeltaHL + 17f, poStart.Y - 10, strPrintValue, "CENTER", FontName));
                }
                else
                {
                    drawGraph.DrawString(strPrintValue, FontName,
                                new SolidBrush(Color.Black),
                                MeasureString(poStart.X + szBox.Width + sngDeltaHL + 12f - 35f, poStart.Y + 12, strPrintValue, "CENTER", FontName));
                }
                // Reads _analysis.Weight.Value, so on this path Weight must hold a value or the
                // access throws.
                if (lastestVersion.Equals("0.7.45.60033") || lastestVersion.Equals("0.7.45.60034") || lastestVersion.Equals("0.7.45.60035") || gGLOBAL_VAR.Get_PrgZoneCode() == 3)
                    strTemp = "(" + _analysis.Weight.Value.ToString("##0.0") + " " + strTemp + ")";
                else
                    strTemp = "(" + strTemp + ")";

                // CZ joins the wider-offset group only on the weight chart.
                if (languageCode.Equals("CZ") || languageCode.Equals("PL") || languageCode.Equals("VN") || languageCode.Equals("TH"))
                    drawGraph.DrawString(strTemp, new Font(fuGetFontName(), 8f),
                                 new SolidBrush(Color.Black),
                                 MeasureString(poStart.X + 65f, poStart.Y - 315f, strPrintValue, "ALIGN_LEFT", FontName));
                else
                    drawGraph.DrawString(strTemp, new Font(fuGetFontName(), 8f),
                                 new SolidBrush(Color.Black),
                                 MeasureString(poStart.X + 36f, poStart.Y - 315f, strPrintValue, "ALIGN_LEFT", FontName));
            }

            float sngPosX = 0;
            float sngPosYOld = 0;
            float sngLastYpos = 0;
            string strLastPercentile = string.Empty;
            // One pen is reused for every curve. Each switch case rewrites its DashStyle, so a
            // case that leaves the pen alone keeps the previous curve's style.
            Pen penLineB = new Pen(brush01, 1);

            // Loops over the curves in the second dimension of KIKO_TABLE, in index order. Index 3
            // is the solid median line. Any index past 6 falls to the default case: solid, with an
            // empty label.
            for (j = 0; j < KIKO_TABLE.GetLength(1); j++)
            {
                // Both values are reset per curve, so no line is drawn into a curve's first data
                // column. The label is cleared so a case that sets nothing prints empty text.
                sngPosYOld = 0;
                strLastPercentile = string.Empty;
                switch (j)
                {
                    case 0:
                        // The lowest and highest curves print 1 and 99 under KR. Other codes get 3
                        // and 97.
                        if (languageCode == "KR")
                            strLastPercentile = "1";
                        else
                            strLastPercentile = "3";
                        penLineB.DashStyle = DashStyle.Custom;
                        penLineB.DashPattern = new float[] { nSpaceDash, nSpaceDash };
                        break;
                    case 1:
                        // For CN, curves 1, 2, 4 and 5 are still drawn, but their right-edge label
                        // is empty and they keep the pen style left by the previous curve.
                        if (languageCode == "CN") { }
                        else
                        {
                            // KR, JP and TW label curves 1 and 5 as 10 and 90. Other languages
                            // label them 15 and 85.
                            if (languageCode == "KR" || languageCode == "JP" || languageCode == "TW")
                                strLastPercentile = "10";
                            else
                                strLastPercentile = "15";

                            penLineB.DashStyle = DashStyle.Custom;
                            penLineB.DashPattern = new float[] { nSpaceDash * 4, nSpaceDash * 4 };
                        }
                        break;
                    case 2:
                        if (languageCode == "CN") { }
                        else
                        {
                            strLastPercentile = "25";
                            penLineB.DashStyle = DashStyle.Custom;
                            penLineB.DashPattern = new float[] { nSpaceDash * 8, nSpaceDash * 8 };
                        }
                        break;
                    case 3:
                        penLineB.DashStyle = DashStyle.Solid;
                        strLastPercentile = "50";
                        break;
                    case 4:
                        if (languageCode == "CN") { }
                        else
                        {
                            strLastPercentile = "75";
                            penLineB.DashStyle = DashStyle.Custom;
                            penLineB.DashPattern = new float[] { nSpaceDash * 2, nSpaceDash * 2 };
                        }
                        break;
                    case 5:
                        if (languageCode == "CN") { }
                        else
                        {
                            strLastPercentile = "90";
                            if (languageCode == "KR" || languageCode == "JP" || languageCode == "TW")
                                strLastPercentile = "90";
                            else
                                strLastPercentile = "85";
                            penLineB.DashStyle = DashStyle.Custom;
                            penLineB.DashPattern = new float[] { nSpaceDash * 4, nSpaceDash * 2, nSpaceDash * 1, nSpaceDash * 1 };
                        }
                        break;
                    case 6:
                        if (languageCode == "KR")
                            strLastPercentile = "99";
                        else
                            strLastPercentile = "97";
                        penLineB.DashStyle = DashStyle.Custom;
                        penLineB.DashPattern = new float[] { nSpaceDash * 6, nSpaceDash * 2 };
                        break;
                    default:
                        penLineB.DashStyle = DashStyle.Solid;
                        break;
                }

                // Columns 1 through nWidthBoxNum - 1 carry data. Column i3 reads table column i3 -
                // 1, so the outer grid lines never get a point.
                for (int i3 = 1; i3 < nWidthBoxNum; i3++)
                {
                    // Table entries are stored times 100, so 11250 becomes 112.5. fuGetEquationPos
                    // turns that value into a pixel y using the value range from nStartValue to
                    // the top value and the pixel range from poStart.Y to the box top.
                    sngPosX = fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + (nGapValue * nHeightBoxNum), KIKO_TABLE[i, j, i3 - 1] / 100f);

                    // A segment is drawn only when three conditions hold: a previous point exists,
                    // curve 0 has data in this column, and the new point lies above the baseline.
                    // Curve 0 acts as the validity mask for every other curve.
                    if (sngPosYOld > 0 && KIKO_TABLE[i, 0, i3 - 1] > 0 && poStart.Y > sngPosX)
                    {
                        drawGraph.DrawLine(penLineB,
                                    new PointF(poStart.X + (i3 - 1) * sngBoxGapH, sngPosYOld),
                                    new PointF(poStart.X + i3 * sngBoxGapH, sngPosX)
                                    );
                    }

                    // Columns where curve 0 is zero are skipped entirely. They do not update the
                    // previous point, label anything or count toward nMinValuePos.
                    if (KIKO_TABLE[i, 0, i3 - 1] > 0)
                    {
                        sngPosYOld = sngPosX;

                        // Records only the first valid column of curve 0. For example, if the
                        // table's first three columns are zero, nMinValuePos becomes 4.
                        if (j == 0 && nMinValuePos < 0)
                        {
                            nMinValuePos = i3;
                        }

                        // Each curve is labelled at its last data column, at the right edge of the
                        // box.
                        if (i3 == nWidthBoxNum - 1)
                        {
                            // sngLastYpos is still 0 only before any label has been placed, so
                            // "[%]" is printed once, 14 pixels below the first curve's end.
                            if (sngLastYpos == 0)
                            {
                                strPrintValue = "[%]";
                                drawGraph.DrawString(strPrintValue, FontName,
                                            new SolidBrush(Color.Black),
                                            MeasureString(poStart.X + szBox.Width + sngDeltaHL, sngPosX + (sngPos * 2) - sngVGap, strPrintValue, "ALIGN_LEFT", FontName)
                                            );
                            }

                            // Curves are labelled in order. If this end point is less than sngPos
                            // above the last label, the new label is nudged to 7 pixels above that
                            // label so the text does not overlap. For example, a last label at y
                            // 200 and an end at 196 gives a difference of 4, so the label goes at
                            // 193.
                            if (sngLastYpos > 0 && sngLastYpos - sngPosX < sngPos)
                            {
                                strPrintValue = strLastPercentile;

                                drawGraph.DrawString(strPrintValue, FontName,
                                            new SolidBrush(Color.Black),
                                            MeasureString(poStart.X + szBox.Width + sngDeltaHL, sngLastYpos - sngPos - sngVGap, strPrintValue, "ALIGN_LEFT", FontName)
                                            );
                                // Stores the nudged position, so the next crowded label stacks
                                // above this one, not above the curve.
                                sngLastYpos = sngLastYpos - sngPos;
                            }
                            else
                            {
                                strPrintValue = strLastPercentile;

                                drawGraph.DrawString(strPrintValue, FontName,
                                            new SolidBrush(Color.Black),
                                            MeasureString(poStart.X + szBox.Width + sngDeltaHL, sngPosX - sngVGap, strPrintValue, "ALIGN_LEFT", FontName)
                                            );
                                // Uncrowded case: the label sits on the curve end, and that y
                                // becomes the reference for the next curve.
                                sngLastYpos = sngPosX;
                            }
                        }
                    }

                    // Age numbers are printed only while drawing curve 0, one per valid column,
                    // centred under its grid line.
                    if (j == 0 && KIKO_TABLE[i, 0, i3 - 1] > 0)
                    {
                        strPrintValue = i3.ToString();
                        drawGraph.DrawString(strPrintValue, FontName,
                                    new SolidBrush(Color.Black),
                                    MeasureString(poStart.X + i3 * sngBoxGapH, poStart.Y + sngDeltaHL, strPrintValue, "CENTER", FontName));
                    }
                }
            }

            // Clamps the marker's age column to the range from the first valid column to 17. With
            // nMinValuePos 3, age 2 becomes 3 and age 20 becomes 17. If curve 0 has no data,
            // nMinValuePos stays -1 and only the upper clamp applies.
            if (nManAge < nMinValuePos)
                nX = nMinValuePos;
            else if (nManAge > 17)
                nX = 17;
            else
                nX = nManAge;

            // Clamps the value between the first and last interior grid lines, so the marker never
            // sits on the bold border. With a start of 50, a gap of 10 and 12 rows, values are
            // kept between 60 and 160.
            if (sngValue < nStartValue + nGapValue)
                sngY = nStartValue + nGapValue;
            else if (sngValue > (nStartValue + (nGapValue * (nHeightBoxNum - 1))))
                sngY = (nStartValue + (nGapValue * (nHeightBoxNum - 1)));
            else
                sngY = sngValue;

            // The marker diameter is half a column width. It is sized from the horizontal gap on
            // both axes, so it stays round.
            SizeF szCir = new SizeF(sngBoxGapH / 2, sngBoxGapH / 2);

            // The clamped value goes through the same value-to-pixel mapping as the curves, so the
            // marker lines up with them.
            sngPosYOld = fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + (nGapValue * nHeightBoxNum), sngY);

            // The top-left corner is shifted back by the radius so the circle centres on the point
            // for the age and value.
            fuDrawCircle(drawGraph, brush01, szCir,
                        new PointF(poStart.X + nX * sngBoxGapH - szCir.Width / 2, sngPosYOld - szCir.Width / 2), true);
        }

        /// <summary>
        /// Same chart, but with fixed imperial row labels instead of computed ones. sngValue is
        /// expected in inches (nType 1) or pounds (nType 2) and is converted to centimetres or
        /// kilograms before plotting. Curves, grid and clamping therefore still run in the metric
        /// table units.
        /// </summary>
        private void fuDrawKikoBackgroundCurve_US(Graphics drawGraph, float sngVGap, PointF poStart,
SizeF szBox, Font FontName,
int nHeightBoxNum, int nWidthBoxNum, int nStartValue, int nGapValue,
int[,,] KIKO_TABLE, int nType, int nManAge, int nGender, float sngValue)
        {
            int i, j;
            int nX = 0;
            float sngY = 0;
            int nMinValuePos = -1;
            float sngBoxGapV, sngBoxGapH;
            string strTemp = string.Empty, strPrintValue = string.Empty;
            float nSpaceDash = 1.5f;
            float sngPos = 7;
            float sngDeltaHL = 0;

            Brush brush01 = new SolidBrush(Color.Black);
            Brush brush02 = new SolidBrush(Color.DarkGray);
            // Row j reads entry j - 1, so at most nHeightBoxNum - 1 entries are used. The height
            // chart needs nHeightBoxNum of 23 or less and the weight chart 20 or less, or indexing
            // throws.
            string[] strHeight = new string[] { "2ft11.4", "3ft01.4", "3ft03.3", "3ft05.3", "3ft07.3", "3ft09.2", "3ft11.2", "4ft01.2", "4ft03.1", "4ft05.1", "4ft07.1", "4ft09.0", "4ft11.0", "5ft01.0", "5ft02.9", "5ft04.9", "5ft06.9", "5ft08.8", "5ft10.8", "6ft00.8", "6ft02.8", "" };
            string[] strWeight = new string[] { "33.0", "44.0", "55.1", "66.1", "77.1", "88.1", "99.2", "110.2", "121.2", "132.2", "143.2", "154.3", "165.3", "176.3", "187.3", "198.4", "209.4", "220.4", "" };

            string languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);
            string ageString = Properties.Resources.ResourceManager.GetString("AgeString_" + languageCode);

            sngBoxGapV = szBox.Height / nHeightBoxNum;
            sngBoxGapH = szBox.Width / nWidthBoxNum;
            if (nGender == 1)
                i = 0;
            else
                i = 1;

            for (j = 0; j <= nWidthBoxNum; j++)
            {
                if (j == 0 || j == nWidthBoxNum)
                {
                    drawGraph.DrawLine(new Pen(brush01, 1.6f),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y - szBox.Height));
                }
                else if (j >= 1 && j <= 3)
                {
                    drawGraph.DrawLine(new Pen(brush02, 1f),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y - szBox.Height));
                }
                else if (j >= nWidthBoxNum - 3 && j <= nWidthBoxNum - 1)
                {
                    drawGraph.DrawLine(new Pen(brush02, 1f),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y - szBox.Height));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(brush02, 1f),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y),
                                new PointF(poStart.X + j * sngBoxGapH, poStart.Y - szBox.Height));
                }
            }

            for (j = 0; j <= nHeightBoxNum; j++)
            {
                if (j == 0 || j == nHeightBoxNum)
                {
                    drawGraph.DrawLine(new Pen(brush01, 1.6f),
                                new PointF(poStart.X, poStart.Y - j * sngBoxGapV),
                                new PointF(poStart.X + szBox.Width, poStart.Y - j * sngBoxGapV));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(brush02, 1f),
                                new PointF(poStart.X, poStart.Y - j * sngBoxGapV),
                                new PointF(poStart.X + szBox.Width, poStart.Y - j * sngBoxGapV));
                }

                if (j > 0 && j < nHeightBoxNum)
                {
                    // Every nType other than 1 reads the weight labels, including types that draw
                    // no unit caption.
                    if (nType == 1)
                        strPrintValue = strHeight[j - 1];
                    else
                        strPrintValue = strWeight[j - 1];
                    drawGraph.DrawString(strPrintValue,
                                FontName, new SolidBrush(Color.Black),
                                MeasureString(poStart.X - sngDeltaHL, poStart.Y - j * sngBoxGapV - sngVGap, strPrintValue, "ALIGN_RIGHT", FontName)
                                );
                }
            }

            if (nType == 1)
            {
                // Unlike the general variant, this caption never shows the measured value and
                // never uses TH or other language-specific text or offsets.
                if (_analysis.Machine.IsKgLb == 0)
                {
                    strTemp = "cm";
                }
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    strTemp = "ft.in.";
                }

                strPrintValue = ageString;

                drawGraph.DrawString(strPrintValue, FontName,
                            new SolidBrush(Color.Black),
                            MeasureString(poStart.X + szBox.Width + sngDeltaHL + 12f - 35f, poStart.Y + 12, strPrintValue, "CENTER", FontName));

                // Captions read "(cm)", "(ft.in.)", "(kg)" or "(lb)". They read "()" when IsKgLb
                // is not 0, 1 or 3.
                strTemp = "(" + strTemp + ")";

                drawGraph.DrawString(strTemp, new Font(fuGetFontName(), 8f),
                             new SolidBrush(Color.Black),
                             MeasureString(poStart.X + 36f, poStart.Y - 315f, strPrintValue, "ALIGN_LEFT", FontName));
            }
            else if (nType == 2)
            {
                if (_analysis.Machine.IsKgLb == 0)
                {
                    strTemp = "kg";
                }
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    strTemp = "lb";
                }

                strPrintValue = ageString;

                drawGraph.DrawString(strPrintValue, FontName,
                            new SolidBrush(Color.Black),
                            MeasureString(poStart.X + szBox.Width + sngDeltaHL + 12f - 35f, poStart.Y + 12, strPrintValue, "CENTER", FontName));

                strTemp = "(" + strTemp + ")";

                drawGraph.DrawString(strTemp, new Font(fuGetFontName(), 8f),
                             new SolidBrush(Color.Black),
                             MeasureString(poStart.X + 36f, poStart.Y - 315f, strPrintValue, "ALIGN_LEFT", FontName));
            }

            float sngPosX = 0;
            float sngPosYOld = 0;
            float sngLastYpos = 0;
            string strLastPercentile = string.Empty;
            Pen penLineB = new Pen(brush01, 1);
            // Same curve loop as the general variant, but strLastPercentile is not reset per
            // curve. Cases 0 through 6 each assign it; the default case keeps the previous curve's
            // label.
            for (j = 0; j < KIKO_TABLE.GetLength(1); j++)
            {
                sngPosYOld = 0;
                switch (j)
                {
                    case 0:
                        strLastPercentile = "3";
                        penLineB.DashStyle = DashStyle.Custom;
                        penLineB.DashPattern = new float[] { nSpaceDash, nSpaceDash };
                        break;
                    case 1:
                        // Only KR and JP switch to 10 and 90 here. There is no CN or TW branch,
                        // and the extreme curves always print 3 and 97.
                        if (languageCode == "KR" || languageCode == "JP")
                            strLastPercentile = "10";
                        else
                            strLastPercentile = "15";

                        penLineB.DashStyle = DashStyle.Custom;
                        penLineB.DashPattern = new float[] { nSpaceDash * 4, nSpaceDash * 4 };
                        break;
                    case 2:
                        strLastPercentile = "25";
                        penLineB.DashStyle = DashStyle.Custom;
                        penLineB.DashPattern = new float[] { nSpaceDash * 8, nSpaceDash * 8 };
                        break;
                    case 3:
                        penLineB.DashStyle = DashStyle.Solid;
                        strLastPercentile = "50";
                        break;
                    case 4:
                        strLastPercentile = "75";
                        penLineB.DashStyle = DashStyle.Custom;
                        penLineB.DashPattern = new float[] { nSpaceDash * 2, nSpaceDash * 2 };
                        break;
                    case 5:
                        strLastPercentile = "90";
                        if (languageCode == "KR" || languageCode == "JP")
                            strLastPercentile = "90";
                        else
                            strLastPercentile = "85";
                        penLineB.DashStyle = DashStyle.Custom;
                        penLineB.DashPattern = new float[] { nSpaceDash * 4, nSpaceDash * 2, nSpaceDash * 1, nSpaceDash * 1 };
                        break;
                    case 6:
                        strLastPercentile = "97";
                        penLineB.DashStyle = DashStyle.Custom;
                        penLineB.DashPattern = new float[] { nSpaceDash * 6, nSpaceDash * 2 };
                        break;
                    default:
                        penLineB.DashStyle = DashStyle.Solid;
                        break;
                }

                for (int i3 = 1; i3 < nWidthBoxNum; i3++)
                {
                    sngPosX = fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + (nGapValue * nHeightBoxNum), KIKO_TABLE[i, j, i3 - 1] / 100f);

                    // Unlike the general variant, there is no check that the point lies above the
                    // baseline. A value below nStartValue is still connected.
                    if (sngPosYOld > 0 && KIKO_TABLE[i, 0, i3 - 1] > 0)
                    {
                        drawGraph.DrawLine(penLineB,
                                    new PointF(poStart.X + (i3 - 1) * sngBoxGapH, sngPosYOld),
                                    new PointF(poStart.X + i3 * sngBoxGapH, sngPosX)
                                    );
                    }

                    if (KIKO_TABLE[i, 0, i3 - 1] > 0)
                    {
                        sngPosYOld = sngPosX;

                        if (j == 0 && nMinValuePos < 0)
                        {
                            nMinValuePos = i3;
                        }

                        // The right-edge label stacking follows the same rule as the general
                        // variant: the header is printed once, and labels closer than sngPos are
                        // nudged up by 7 pixels.
                        if (i3 == nWidthBoxNum - 1)
                        {
                            if (sngLastYpos == 0)
                            {
                                strPrintValue = "[%]";
                                drawGraph.DrawString(strPrintValue, FontName,
                                            new SolidBrush(Color.Black),
                                            MeasureString(poStart.X + szBox.Width + sngDeltaHL, sngPosX + (sngPos * 2) - sngVGap, strPrintValue, "ALIGN_LEFT", FontName)
                                            );
                            }

                            if (sngLastYpos > 0 && sngLastYpos - sngPosX < sngPos)
                            {
                                strPrintValue = strLastPercentile;

                                drawGraph.DrawString(strPrintValue, FontName,
                                            new SolidBrush(Color.Black),
                                            MeasureString(poStart.X + szBox.Width + sngDeltaHL, sngLastYpos - sngPos - sngVGap, strPrintValue, "ALIGN_LEFT", FontName)
                                            );
                                sngLastYpos = sngLastYpos - sngPos;
                            }
                            else
                            {
                                strPrintValue = strLastPercentile;

                                drawGraph.DrawString(strPrintValue, FontName,
                                            new SolidBrush(Color.Black),
                                            MeasureString(poStart.X + szBox.Width + sngDeltaHL, sngPosX - sngVGap, strPrintValue, "ALIGN_LEFT", FontName)
                                            );
                                sngLastYpos = sngPosX;
                            }
                        }
                    }

                    if (j == 0 && KIKO_TABLE[i, 0, i3 - 1] > 0)
                    {
                        strPrintValue = i3.ToString();
                        drawGraph.DrawString(strPrintValue, FontName,
                                    new SolidBrush(Color.Black),
                                    MeasureString(poStart.X + i3 * sngBoxGapH, poStart.Y + sngDeltaHL, strPrintValue, "CENTER", FontName));
                    }
                }
            }

            // Clamps the age column the same way as the general variant: no lower than the first
            // valid column and no higher than 17.
            if (nManAge < nMinValuePos)
                nX = nMinValuePos;
            else if (nManAge > 17)
                nX = 17;
            else
                nX = nManAge;

            // Converts the imperial input to the chart's metric units before clamping. For
            // example, 48 inches times 2.54 gives 121.92 cm, and 66 lb divided by 2.204623 gives
            // about 29.94 kg.
            if (nType == 1)
            {
                sngValue = sngValue * 2.54f;
            }
            else if (nType == 2)
            {
                sngValue = sngValue / 2.204623f;
            }
            // Clamping runs after conversion, so the bounds apply in centimetres or kilograms, not
            // in the input units.
            if (sngValue < nStartValue + nGapValue)
                sngY = nStartValue + nGapValue;
            else if (sngValue > (nStartValue + (nGapValue * (nHeightBoxNum - 1))))
                sngY = (nStartValue + (nGapValue * (nHeightBoxNum - 1)));
            else
                sngY = sngValue;

            SizeF szCir = new SizeF(sngBoxGapH / 2, sngBoxGapH / 2);

            // sngPosX is reused here to hold the marker's pixel y, which then places the circle
            // centred on that point.
            sngPosX = fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + (nGapValue * nHeightBoxNum), sngY);

            fuDrawCircle(drawGraph, brush01, szCir,
                        new PointF(poStart.X + nX * sngBoxGapH - szCir.Width / 2, sngPosX - szCir.Width / 2), true);
        }
    }
}
