/*
 * Draws a month-based growth chart for one measure (height, weight or BMI) onto a Graphics
 * surface, and turns a measured value into a bar end and a percent for range graphs.
 * fuDrawKikoBackgroundCurveMonth draws the grid, row labels and a unit caption. It then traces
 * each percent curve from a gender-indexed table that stores values times 100, labels the curves
 * at the right edge, and marks the member's own value with a dot placed by age in months.
 * fuGetEquationPos maps values to y pixels, fuDrawCircle draws the dot, and _analysis supplies
 * language, unit system, measured values and dates. GraphBoundary builds five value bands (Min,
 * Low, Standard, Top, Max) with pixel positions from either a 12-number list or XML attributes,
 * and GraphWidth and GraphPercent interpolate the value across those bands.
 */
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Manager.Properties;
using Braledor.Io;
using Braledor.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Xml;

// ReSharper disable once CheckNamespace
namespace Braledor.Manager.Views.AnalyzePage
{
    #region 엑셀 센터
    /// <summary>
    /// 통합자료
    /// </summary>
    public partial class Sheet_ALL
    {

        /// <summary>
        /// 키코수준 누적도수 분포표 년 중앙라인
        /// </summary>
        /// <param name="drawGraph">도화지</param>
        private void fuDrawKikoBackgroundCurveMonth(Graphics drawGraph, float sngVGap, PointF poStart, SizeF szBox, Font FontName, int nHeightBoxNum, int nWidthBoxNum, int nStartValue,
            int nGapValue, int[,,] KIKO_TABLE, int nType, int nManAge, int nGender, float sngValue)
        {
            // nkikoLine starts at -1 and becomes 0 once curve 0 has a positive column; later it is
            // the lower bound for the column where the dot is placed.
            int nIdx, nMonth = 0, nkikoLine = -1;
            float sngIdx, sngValueAge = 0, sngValuePosY, sngValuePosX;
            float sngStartPosX, sngEndPosX, sngStartPosY, sngEndPosY, sngWidthBoxSize, sngHeightBoxSize;
            // sngLength is the unit for every dash pattern in the curve switch; sngValueGap is the
            // smallest vertical distance kept between two percent labels at the right edge.
            float sngLength = 1.5f;
            float sngValueGap = 7;
            float sngXGap = 0;
            float sngYGap = 0;

            Brush drawBrush_Black = new SolidBrush(System.Drawing.Color.Black);
            Brush drawBrush_Gray = new SolidBrush(System.Drawing.Color.DarkGray);
            string sngPrintString = string.Empty;
            string strPercent = string.Empty;

            // The language code decides several things: unit spelling, caption offsets, which
            // curves get a percent label, and the font used by fuGetFontName.
            string LanguageCd = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);
            string strAgeStr = Properties.Resources.ResourceManager.GetString("AgeString_" + LanguageCd);

            // The full assembly version string is compared with fixed version strings below to
            // decide whether the measured value and the month fraction are shown.
            string AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // sngWidthBoxSize ends up as the row height (box height split into nHeightBoxNum rows)
            // and sngHeightBoxSize as the column width (box width split into nWidthBoxNum
            // columns); the rest of the method uses them that way.
            sngWidthBoxSize = szBox.Height / nHeightBoxNum;    // 키코수준 박스 높이 구분선
            sngHeightBoxSize = szBox.Width / nWidthBoxNum;     // 키코수준 박스 넓이 구분선
            string strUnitCal = string.Empty;
            // nIdx selects the first dimension of KIKO_TABLE: 0 for male, 1 for any other gender
            // value.
            if (nGender == (int)GENDER.Male)
            {
                nIdx = 0;
            }
            else
            {
                nIdx = 1;
            }

            // Draws nWidthBoxNum + 1 vertical lines, one per column boundary, from the baseline
            // poStart.Y up to the top of the box; only the two outer lines use the thicker black
            // pen.
            for (int i = 0; i <= nWidthBoxNum; i++)
            {
                if (i == 0 || i == nWidthBoxNum)
                {
                    drawGraph.DrawLine(new Pen(System.Drawing.Brushes.Black, 1.6f), new PointF(poStart.X + i * sngHeightBoxSize, poStart.Y),
                        new PointF(poStart.X + i * sngHeightBoxSize, poStart.Y - szBox.Height));
                }
                else if (i >= 1 && i <= 3) //6개월~24개월 선회색
                {
                    drawGraph.DrawLine(new Pen(System.Drawing.Brushes.DarkGray, 1f), new PointF(poStart.X + i * sngHeightBoxSize, poStart.Y),
                        new PointF(poStart.X + i * sngHeightBoxSize, poStart.Y - szBox.Height));
                }
                else if (i >= nWidthBoxNum - 3 && i <= nWidthBoxNum - 1)
                {
                    drawGraph.DrawLine(new Pen(System.Drawing.Brushes.DarkGray, 1f), new PointF(poStart.X + i * sngHeightBoxSize, poStart.Y),
                        new PointF(poStart.X + i * sngHeightBoxSize, poStart.Y - szBox.Height));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(System.Drawing.Brushes.DarkGray, 1f), new PointF(poStart.X + i * sngHeightBoxSize, poStart.Y),
                        new PointF(poStart.X + i * sngHeightBoxSize, poStart.Y - szBox.Height));
                }
            }

            // Draws the horizontal lines bottom-up, because y decreases as i grows. The outer two
            // are black, and each inner line gets a value label right-aligned at the box's left
            // edge.
            for (int i = 0; i <= nHeightBoxNum; i++)
            {
                if (i == 0 || i == nHeightBoxNum)
                {
                    drawGraph.DrawLine(new Pen(System.Drawing.Brushes.Black, 1.6f), new PointF(poStart.X, poStart.Y - i * sngWidthBoxSize), new PointF(poStart.X + szBox.Width, poStart.Y - i * sngWidthBoxSize));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(System.Drawing.Brushes.DarkGray, 1f), new PointF(poStart.X, poStart.Y - i * sngWidthBoxSize), new PointF(poStart.X + szBox.Width, poStart.Y - i * sngWidthBoxSize));
                }
                if (i > 0 && i < nHeightBoxNum)
                {
                    // Row labels step by nGapValue from nStartValue. For example, start 40 and gap
                    // 10 label row 3 as 70; the bottom and top lines get no label.
                    sngPrintString = (nStartValue + i * nGapValue).ToString();
                    drawGraph.DrawString(sngPrintString, FontName, new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X - sngXGap, poStart.Y - i * sngWidthBoxSize - sngVGap, sngPrintString, "ALIGN_RIGHT", FontName));
                }
            }
            // Each measure type writes the same age caption near the lower right and a unit
            // caption near the top. A type matching none of the three branches gets no captions.
            if (nType == (int)TYPE.Height)
            {
                // IsKgLb 0 selects metric units (Thai spelling for TH), and 1 or 3 select
                // feet/inches; any other value leaves the unit text empty, so the caption becomes
                // "()".
                if (_analysis.Machine.IsKgLb == 0)
                {

                    if (LanguageCd.Equals("TH"))
                    {
                        strUnitCal = "ซม.";
                    }
                    else
                    {
                        strUnitCal = "cm";
                    }

                }
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    strUnitCal = "ft.in.";
                }
                // The age caption comes from the resource string "AgeString_" plus the language
                // code; SA uses its own offset.
                sngPrintString = strAgeStr;
                if (LanguageCd.Equals("SA"))
                {
                    drawGraph.DrawString(sngPrintString, FontName, new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + szBox.Width + sngXGap + 17, poStart.Y - 10, sngPrintString, "CENTER", FontName));
                }
                else
                {

                    drawGraph.DrawString(sngPrintString, FontName, new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + szBox.Width + sngXGap + 12 - 35, poStart.Y + 12, sngPrintString, "CENTER", FontName));
                }

                // For the listed assembly versions or the English zone code, the caption also
                // carries the measured height with one decimal, e.g. "(172.0 cm)"; otherwise only
                // the unit in brackets.
                if (AssemblyVersion.Equals("0.7.45.60033")    //20150503, 영문버전추가 -> 사이즈가 지정된값
                    || AssemblyVersion.Equals("0.7.45.60034")
                    || AssemblyVersion.Equals("0.7.45.60035")
                    || gGLOBAL_VAR.Get_PrgZoneCode() == (int)VERSION.ENGLISH
                    )
                {
                    strUnitCal = "(" + _analysis.Height.ToString("##0.0") + " " + strUnitCal + ")";
                }
                else
                {
                    strUnitCal = "(" + strUnitCal + ")";
                }

                // PL, VN and TH captions start further right (offset 65 instead of 36). Both
                // positions are measured with the age string, not the unit string.
                if (LanguageCd.Equals("PL") || LanguageCd.Equals("VN") || LanguageCd.Equals("TH"))
                {
                    drawGraph.DrawString(strUnitCal, new Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + 65, poStart.Y - 315, sngPrintString, "ALIGN_LEFT", FontName));
                }
                else
                {
                    drawGraph.DrawString(strUnitCal, new Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + 36, poStart.Y - 315, sngPrintString, "ALIGN_LEFT", FontName));
                }
            }
            else if (nType == (int)TYPE.Weight)
            {
                // Same layout as the height branch, with kg, Thai kg or lb units. Weight.Value is
                // read unconditionally when the measured value is shown.
                if (_analysis.Machine.IsKgLb == 0)
                {

                    if (LanguageCd.Equals("TH"))
                    {
                        strUnitCal = "กก.";
                    }
                    else
                    {
                        strUnitCal = "kg";
                    }


                }
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    strUnitCal = "lb";
                }
                sngPrintString = strAgeStr;
                if (LanguageCd.Equals("SA"))
                {
                    drawGraph.DrawString(sngPrintString, FontName, new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + szBox.Width + sngXGap + 17, poStart.Y - 10, sngPrintString, "CENTER", FontName));
                }
                else
                {
                    drawGraph.DrawString(sngPrintString, FontName, new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + szBox.Width + sngXGap + 12 - 35, poStart.Y + 12, sngPrintString, "CENTER", FontName));
                }
                if (AssemblyVersion.Equals("0.7.45.60033")    //20150503, 영문버전추가 -> 사이즈가 지정된값
                    || AssemblyVersion.Equals("0.7.45.60034")
                    || AssemblyVersion.Equals("0.7.45.60035")
                    || gGLOBAL_VAR.Get_PrgZoneCode() == (int)VERSION.ENGLISH
                    )
                {
                    strUnitCal = "(" + _analysis.Weight.Value.ToString("##0.0") + " " + strUnitCal + ")";
                }
                else
                {
                    strUnitCal = "(" + strUnitCal + ")";
                }

                // For weight, CZ is added to the languages whose caption starts at offset 65.
                if (LanguageCd.Equals("CZ") || LanguageCd.Equals("PL") || LanguageCd.Equals("VN") || LanguageCd.Equals("TH"))
                {
                    drawGraph.DrawString(strUnitCal, new Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + 65, poStart.Y - 315, sngPrintString, "ALIGN_LEFT", FontName));
                }
                else
                {
                    drawGraph.DrawString(strUnitCal, new Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + 36, poStart.Y - 315, sngPrintString, "ALIGN_LEFT", FontName));
                }
            }
            else if (nType == (int)TYPE.BMI)
            {
                // BMI has no unit-system or language branches: the caption always shows the
                // measured BMI with one decimal and kg/m², slightly lower than the other two.
                sngPrintString = strAgeStr;

                drawGraph.DrawString(sngPrintString, FontName, new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + szBox.Width + sngXGap + 12 - 35, poStart.Y + 12, sngPrintString, "CENTER", FontName));

                strUnitCal = "kg/m²";
                strUnitCal = " (" + _analysis.BodyMassIdx.Value.ToString("##0.0") + " " + strUnitCal + ")";

                drawGraph.DrawString(strUnitCal, new Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + 36, poStart.Y - 310, sngPrintString, "ALIGN_LEFT", FontName));
            }

            sngIdx = 0;
            sngStartPosX = 0;
            sngStartPosY = 0;
            sngEndPosX = 0;
            sngEndPosY = 0;
            sngPrintString = string.Empty;
            // One pen is shared by all curves, so a curve whose case sets no dash style keeps the
            // style left by the previous curve.
            Pen pen = new Pen(System.Drawing.Brushes.Black, 1);
            // The second dimension of KIKO_TABLE is the curve index, and the third is the month
            // column read from 1 to nWidthBoxNum.
            for (int i = 0; i < KIKO_TABLE.GetLength(1); i++)
            {
                // The start point resets per curve, so no segment links the end of one curve to
                // the start of the next.
                sngStartPosY = 0;
                sngStartPosX = 0;
                strPercent = string.Empty;
                // Curves 0 to 6 each get a percent label and dash pattern; the numbers for curves
                // 0, 1, 5 and 6 depend on the language code.
                switch (i)
                {
                    case 0:
                        if(LanguageCd == "KR")
                            strPercent = "1";
                        else
                            strPercent = "3";
                        pen.DashStyle = DashStyle.Custom;
                        pen.DashPattern = new[] { sngLength, sngLength };
                        break;
                    case 1:
                        // For CN, curves 1, 2, 4 and 5 keep an empty label and leave the pen
                        // untouched, so they are still drawn but never labelled at the right edge.
                        if (LanguageCd != "CN")
                        {
                            if(LanguageCd == "KR" || LanguageCd == "JP" || LanguageCd == "TW")
                                strPercent = "10";
                            else
                                strPercent = "15";
                            pen.DashStyle = DashStyle.Custom;
                            pen.DashPattern = new[] { sngLength * 4, sngLength * 4 };
                        }
                        break;
                    case 2:
                        if (LanguageCd != "CN")
                        {
                            strPercent = "25";
                            pen.DashStyle = DashStyle.Custom;
                            pen.DashPattern = new[] { sngLength * 8, sngLength * 8 };
                        }
                        break;
                    case 3:
                        pen.DashStyle = DashStyle.Solid;
                        strPercent = "50";
                        break;
                    case 4:
                        if (LanguageCd != "CN")
                        {
                            strPercent = "75";
                            pen.DashStyle = DashStyle.Custom;
                            pen.DashPattern = new[] { sngLength * 2, sngLength * 2 };
                        }
                        break;
                    case 5:
                        if (LanguageCd != "CN")
                        {
                            // KR, JP and TW get 90 for this curve; every other language gets 85,
                            // since the second assignment always overwrites the first.
                            strPercent = "90";
                            if (LanguageCd == "KR" || LanguageCd == "JP" || LanguageCd == "TW")
                                strPercent = "90";
                            else
                                strPercent = "85";
                            pen.DashStyle = DashStyle.Custom;
                            pen.DashPattern = new[] { sngLength * 4, sngLength * 2, sngLength * 1, sngLength * 1 };
                        }
                        break;
                    case 6:
                        if (LanguageCd == "KR")
                            strPercent = "99";
                        else
                            strPercent = "97";
                        pen.DashStyle = DashStyle.Custom;
                        pen.DashPattern = new[] { sngLength * 6, sngLength * 2 };
                        break;
                    // Curves beyond index 6 are drawn solid with no percent label.
                    default:
                        pen.DashStyle = DashStyle.Solid;
                        break;
                }

                for (int j = 1; j <= nWidthBoxNum; j++)
                {
                    // Table entries are stored times 100, so dividing by 100 gives the chart value
                    // before mapping it to a y pixel between the baseline and the top of the box.
                    sngValuePosY = fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + (nGapValue * nHeightBoxNum), (float)KIKO_TABLE[nIdx, i, j] / 100f);

                    //20150318, 6개월이 지나지 않았을 경우는 6개월로 그려줌
                    float sngUpValue = 0;
                    // A point below the grid's bottom value is moved onto the bottom line. It is
                    // shifted right by the share of the way the curve rises to nStartValue before
                    // column j+1. Example: nStartValue 50, entries 4800 and 5200 give
                    // (5000-4800)/(5200-4800) = 0.5, so x sits half a column past j. This reads
                    // column j+1, so the table needs one column more than nWidthBoxNum.
                    if (KIKO_TABLE[nIdx, i, j] < (nStartValue * 100))
                    {
                        sngUpValue = (float)((nStartValue * 100) - KIKO_TABLE[nIdx, i, j]) / (KIKO_TABLE[nIdx, i, j + 1] - (float)KIKO_TABLE[nIdx, i, j]);

                        sngValuePosY = fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + (nGapValue * nHeightBoxNum), nStartValue);
                        sngValuePosX = poStart.X + ((j + sngUpValue) * sngHeightBoxSize);
                        // A segment is drawn only when a previous point exists, column j of curve
                        // 0 is positive, and the new point is not below the baseline.
                        if (sngStartPosY > 0 && KIKO_TABLE[nIdx, 0, j] > 0 && poStart.Y >= sngValuePosY)
                        {
                            drawGraph.DrawLine(pen, new PointF(sngStartPosX, sngStartPosY), new PointF(sngValuePosX, sngValuePosY));
                        }

                        // Each point's table value and segment coordinates are written to the log,
                        // whether or not a segment was drawn.
                        Logger.Instance.WriteLogInfo("VALUE, X, Y, X1, Y1", KIKO_TABLE[nIdx, i, j] + "," + sngStartPosX + "," + sngStartPosY + "," + sngValuePosX + "," + sngValuePosY);
                    }
                    else
                    {
                        // In-range points sit exactly on column line j.
                        sngValuePosX = poStart.X + (j * sngHeightBoxSize);
                        if (sngStartPosY > 0 && KIKO_TABLE[nIdx, 0, j] > 0 && poStart.Y >= sngValuePosY)
                        {
                            drawGraph.DrawLine(pen, new PointF(sngStartPosX, sngStartPosY), new PointF(sngValuePosX, sngValuePosY));
                        }

                        Logger.Instance.WriteLogInfo("VALUE, X, Y, X1, Y1", KIKO_TABLE[nIdx, i, j] + "," + sngStartPosX + "," + sngStartPosY + "," + sngValuePosX + "," + sngValuePosY);
                    }

                    // A column counts only when curve 0 has a positive entry there. Only then does
                    // the point become the next segment's start, so a zero column ends the line
                    // and stops it from joining across the gap.
                    if (KIKO_TABLE[nIdx, 0, j] > 0)
                    {
                        sngStartPosY = sngValuePosY;
                        sngStartPosX = sngValuePosX;
                        if (i == 0 && nkikoLine < 0)
                        {
                            nkikoLine = 0;
                        }
                        // Percent labels go at the second-to-last column, just past the right edge
                        // of the box.
                        if (j == nWidthBoxNum - 1)
                        {
                            if (sngEndPosY == 0)
                            {
                                // sngEndPosY is 0 only before any label has been placed, so "[%]"
                                // appears once, two label gaps below the first labelled curve.
                                sngPrintString = "[%]";
                                drawGraph.DrawString(sngPrintString, FontName, new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + szBox.Width + sngXGap, sngValuePosY + sngValueGap * 2 - sngVGap, sngPrintString, "ALIGN_LEFT", FontName));
                            }

                            //값이 서로 겹치면 조정함 20150318
                            if (sngEndPosY > 0 && (sngEndPosY - sngValuePosY < sngValueGap))
                            {
                                // If this curve ends within sngValueGap of the previous label, its
                                // label is stacked one gap above that label. Example: previous at
                                // y 200, this curve at 196: 4 < 7, so it goes at 193, and 193
                                // becomes the new reference.
                                sngPrintString = strPercent;
                                drawGraph.DrawString(sngPrintString, FontName, new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + szBox.Width + sngXGap, sngEndPosY - sngValueGap - sngVGap, sngPrintString, "ALIGN_LEFT", FontName));
                                sngEndPosY -= sngValueGap;
                            }
                            else
                            {
                                // Otherwise the label sits at the curve's own y, and that y
                                // becomes the reference for the next curve.
                                sngPrintString = strPercent;
                                drawGraph.DrawString(sngPrintString, FontName, new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + szBox.Width + sngXGap, sngValuePosY - sngVGap, sngPrintString, "ALIGN_LEFT", FontName));
                                sngEndPosY = sngValuePosY;
                            }
                        }
                    }



                    // Month numbers are printed under the column lines only while tracing curve 0,
                    // and only for columns where it has data.
                    if (i == 0 && KIKO_TABLE[nIdx, 0, j] > 0)
                    {
                        sngPrintString = j.ToString();
                        drawGraph.DrawString(sngPrintString, FontName, new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + (j * sngHeightBoxSize), poStart.Y + sngYGap, sngPrintString, "CENTER", FontName));
                    }
                }
            }

            // The dot column is limited to nkikoLine at the low end and 17 at the high end. With
            // nkikoLine 0, an age of 20 gives column 17 and an age of 5 gives column 5.
            if (nManAge < nkikoLine)
            {
                nMonth = nkikoLine;
            }
            else if (nManAge > 17)
            {
                nMonth = 17;
            }
            else
            {
                nMonth = nManAge;
            }

            // The value is kept between the first and the last inner row line. Example: start 40,
            // gap 10, 10 rows gives the range 50 to 130, so a value of 35 is drawn at 50.
            if (sngValue < (nStartValue + nGapValue))
            {
                sngValueAge = nStartValue + nGapValue;
            }
            else if (sngValue > (nStartValue + (nGapValue * (nHeightBoxNum - 1))))
            {
                sngValueAge = nStartValue + (nGapValue * (nHeightBoxNum - 1));
            }
            else
            {
                sngValueAge = sngValue;
            }

            //month 일때는 DrawCircle
            SizeF szAge = new SizeF(sngHeightBoxSize / 2, sngHeightBoxSize / 2);

            // Maps the clamped value to a y pixel on the same scale the curves use.
            sngValuePosY = fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + (nGapValue * nHeightBoxNum), sngValueAge);
            float sngMonthAge = 0;
            int nRealMonth = 0;
            // On these versions or the English zone, the months beyond whole years are added to
            // the dot's x as a fraction of a column. Example: 30 months gives 30 % 12 = 6, so the
            // dot moves half a column right.
            if ((AssemblyVersion.Equals("0.7.45.60026")
                || AssemblyVersion.Equals("0.7.45.60028")
                || AssemblyVersion.Equals("0.7.45.60033")
                || AssemblyVersion.Equals("0.7.45.60034")
                || AssemblyVersion.Equals("0.7.45.60035") || gGLOBAL_VAR.Get_PrgZoneCode() == (int)VERSION.ENGLISH))       //20150503, 영문버전추가 -> 6개월이 지나 커브값을 안그려주는 경우있어서, 나이계산 월로하면 0개월로만 표시되는것 수정
            {
                nRealMonth = Common.GetRealMonth(_analysis.Member.Birthday, _analysis.AnalysisDate);
                nRealMonth = nRealMonth % 12;
                sngMonthAge = nRealMonth;

                if (nType == (int)TYPE.Height)
                {
                    // Height charts also print the age as years and months plus total months, e.g.
                    // 30 months gives "만2세 6개월 (30개월)".
                    nRealMonth = Common.GetRealMonth(_analysis.Member.Birthday, _analysis.AnalysisDate);
                    sngPrintString = "만" + ((int)(nRealMonth / 12)).ToString() + "세 " + ((int)(nRealMonth % 12)).ToString() + "개월";
                    sngPrintString = sngPrintString + " (" + ((int)nRealMonth).ToString() + "개월)";
                    drawGraph.DrawString(sngPrintString, new Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black), MeasureString(poStart.X + 130, poStart.Y - 339, sngPrintString, "ALIGN_LEFT", FontName));
                }
            }
            else
            {
                // Otherwise the dot sits exactly on the column line for nMonth.
                sngMonthAge = 0;
            }
            // Subtracting half the diameter from both coordinates centres the dot on the computed
            // point, because fuDrawCircle takes the top-left corner.
            fuDrawCircle(drawGraph, drawBrush_Black, szAge, new PointF(poStart.X + ((nMonth * sngHeightBoxSize) + (sngMonthAge / 12f) * sngHeightBoxSize) - szAge.Width / 2, sngValuePosY - szAge.Width / 2), true);
        }

        /// <summary>
        /// 해당하는 셀위치로부터 길이를 계산해줌(y축좌표는 -임)
        /// </summary>
        /// <param name="sngLowPos">최저포인트</param>
        /// <param name="sngMaxPos">최대포인트</param>
        /// <param name="sngLowValue">최저 기준수치 ex. 45(kg), 110(cm)</param>
        /// <param name="sngMaxValue">최대 기준수치 ex. 45(kg), 110(cm)</param>
        /// <param name="sngValue">구하고자하는 수치ex. 몸무게값</param>
        private float fuGetEquationPos(float sngLowPos, float sngMaxPos, float sngLowValue, float sngMaxValue, float sngValue)
        {
            // ((minPos - maxPos) / (min - max)) * X = pos
            var fPostion = System.Math.Abs((sngMaxPos - sngLowPos) / (sngMaxValue - sngLowValue));
            // Linear map from value to y: pixels per unit is |maxPos - lowPos| / |maxValue -
            // lowValue|, and larger values move up from lowPos. Example: lowPos 400, maxPos 100,
            // values 100 to 200: scale 3, so 150 maps to 400 - 3*50 = 250. Equal low and max
            // values give a non-finite scale.
            return sngLowPos - (fPostion * (sngValue - sngLowValue));
        }

        /// <summary>
        /// 원 도형 그려주기
        /// </summary>
        public void fuDrawCircle(Graphics drawGraph, Brush drawBrush, SizeF poDrawSize, PointF drawPoint, bool bFill)
        {
            // drawPoint is used as the top-left corner of the ellipse's bounding rectangle, not
            // its centre.
            PointF pt = new PointF(drawPoint.X, drawPoint.Y);
            RectangleF rt = new RectangleF(pt, poDrawSize);

            if (bFill)
            {
                // bFill true paints the whole ellipse with the brush; false draws only its outline
                // with a 0.01-wide pen.
                drawGraph.FillEllipse(drawBrush, rt);
            }
            else
            {
                drawGraph.DrawEllipse(new Pen(drawBrush, 0.01f), rt);
            }
        }
                
        /// <summary>
        /// 언어별 폰트설정
        /// </summary>
        private string fuGetFontName()
        {
            // The language code is recomputed on each call; CN gets a Chinese font and every other
            // code gets arial.
            string strFontName = "arial";
            if (Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag).Equals("CN"))
            {
                strFontName = "Microsoft YaHei";
            }
            else
            {
                strFontName = "arial";
            }
            return strFontName;
        }

        /// <summary>
        /// A holder for start and band positions, band values and labelled value tuples; this file
        /// only creates its Values list.
        /// </summary>
        private class AccumulateVer
        {
            public int StartXPosition { get; set; }
            public int StartYPosition { get; set; }
            public int MinPosition { get; set; }
            public int LowPosition { get; set; }
            public int TopPosition { get; set; }
            public int MaxPosition { get; set; }
            public decimal Min { get; set; }
            public decimal Low { get; set; }
            public decimal Top { get; set; }
            public decimal Max { get; set; }
            public decimal MaxValue { get; set; }
            /// <summary>
            /// Values has only a getter and is created in the constructor, so the list reference is
            /// fixed while its contents stay changeable.
            /// </summary>
            public List<Tuple<decimal, string, string, string>> Values { get; }

            public AccumulateVer()
            {
                Values = new List<Tuple<decimal, string, string, string>>();
            }
        }

        /// <summary>
        /// A smaller holder with one start and top position, a height, a min/max pair and
        /// decimal-string value pairs.
        /// </summary>
        private class Accumulate
        {
            public int StartPosition { get; set; }
            public int TopPosition { get; set; }
            public int Height { get; set; }
            public decimal Min { get; set; }
            public decimal Max { get; set; }
            public List<Tuple<decimal, string>> Values { get; }

            public Accumulate()
            {
                Values = new List<Tuple<decimal, string>>();
            }
        }

        /// <summary>
        /// Holds a measured value, its five band edges and the pixel position of each edge;
        /// instances come only from the two factory methods, because the constructor is private.
        /// </summary>
        private class GraphBoundary
        {
            public decimal Min { get; set; }
            public decimal Max { get; set; }
            public decimal Low { get; set; }
            public decimal Top { get; set; }
            public decimal Standard { get; set; }
            public decimal Value { get; set; }
            public int Margin { get; set; }
            public int StartPosition { get; set; }
            public int MinPosition { get; set; }
            public int MaxPosition { get; set; }
            public int LowPosition { get; set; }
            public int TopPosition { get; set; }
            public int StandardPosition { get; set; }
            public string sGraphType { get; set; }

            public static GraphBoundary CreateGraphBoundary(IReadOnlyList<float> args)
            {
                // Any list size other than 12 yields null instead of an object, so callers must
                // check the result.
                if (args.Count != 12)
                {
                    return null;
                }

                // The list order is value, five band edges from Min to Max, then six positions
                // from start to max. Margin stays 0 and sGraphType stays null, so the weight
                // rescaling in GraphWidth never applies to these.
                return new GraphBoundary
                {
                    Value = (decimal)args[0],
                    Min = (decimal)args[1],
                    Low = (decimal)args[2],
                    Standard = (decimal)args[3],
                    Top = (decimal)args[4],
                    Max = (decimal)args[5],
                    StartPosition = (int)args[6],
                    MinPosition = (int)args[7],
                    LowPosition = (int)args[8],
                    StandardPosition = (int)args[9],
                    TopPosition = (int)args[10],
                    MaxPosition = (int)args[11]
                };
            }

            public static GraphBoundary CreateGraphBoundary(Sheet_ALL sheet, XmlAttributeCollection attr)
            {
                // value, min, start, low, top, max and standard are required: a missing attribute
                // makes its Value read fail. boundary is optional and defaults to empty.
                string strValue = attr["value"].Value;
                string strBoundary = string.Empty;
                if (attr["boundary"] != null)
                {
                    strBoundary = attr["boundary"].Value;
                }

                // The "min" attribute fills Margin and "start" fills MinPosition; StartPosition is
                // always 0. The "{{{{{0}}}}}" format yields the value name wrapped in double
                // braces, e.g. "{{weight.value}}", which ValueToString resolves.
                GraphBoundary boundary = new GraphBoundary
                {
                    Margin = int.Parse(attr["min"].Value),
                    StartPosition = 0,
                    MinPosition = int.Parse(attr["start"].Value),
                    LowPosition = int.Parse(attr["low"].Value),
                    TopPosition = int.Parse(attr["top"].Value),
                    MaxPosition = int.Parse(attr["max"].Value),
                    StandardPosition = int.Parse(attr["standard"].Value),
                    Value = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", strValue))),
                    sGraphType = strValue
                };

                // A comma list in boundary holds five literal numbers in the order Min, Low,
                // Standard, Top, Max; fewer than five items fail at the missing index.
                if (strBoundary.Contains(","))
                {
                    string[] arrBoundary = strBoundary.Split(',');
                    boundary.Min = decimal.Parse(arrBoundary[0]);
                    boundary.Low = decimal.Parse(arrBoundary[1]);
                    boundary.Standard = decimal.Parse(arrBoundary[2]);
                    boundary.Top = decimal.Parse(arrBoundary[3]);
                    boundary.Max = decimal.Parse(arrBoundary[4]);
                }
                else if (attr["boundary_low"] != null)
                {
                    // With separate boundary_* attributes, all five must exist, and each names a
                    // value that is resolved through ValueToString.
                    string strMin = attr["boundary_min"].Value;
                    string strLow = attr["boundary_low"].Value;
                    string strStd = attr["boundary_std"].Value;
                    string strTop = attr["boundary_top"].Value;
                    string strMax = attr["boundary_max"].Value;
                    boundary.Min = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", strMin)));
                    boundary.Low = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", strLow)));
                    boundary.Standard = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", strStd)));
                    boundary.Top = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", strTop)));
                    boundary.Max = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", strMax)));
                }
                else
                {
                    // Otherwise boundary is a name prefix, and each edge is resolved as that
                    // prefix plus .Min, .Low, .Standard, .Top or .Max.
                    boundary.Min = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}.Min}}}}", strBoundary)));
                    boundary.Low = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}.Low}}}}", strBoundary)));
                    boundary.Standard = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}.Standard}}}}", strBoundary)));
                    boundary.Top = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}.Top}}}}", strBoundary)));
                    boundary.Max = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}.Max}}}}", strBoundary)));
                }

                // A zero or negative Standard is replaced by the midpoint of Low and Top, e.g. Low
                // 18.5 and Top 25 give 21.75.
                if (boundary.Standard <= decimal.Zero)
                {
                    boundary.Standard = (boundary.Top + boundary.Low) / 2m;
                }

                return boundary;
            }

            private GraphBoundary()
            {
            }

            /// <summary>
            /// Returns how far along the MinPosition to MaxPosition span the bar end lies, as a
            /// whole percent.
            /// </summary>
            public int GraphPercent()
            {
                return GraphWidthToRate(MinPosition, MaxPosition, GraphWidth());
            }

            /// <summary>
            /// Casting the decimal width to int drops the fractional part.
            /// </summary>
            public int GetGraphWidth()
            {
                return (int)GraphWidth();
            }

            public decimal GraphWidth()
            {
                try
                {
                    // For a graph whose type is weight.value (any case), Max is multiplied by
                    // 185/180 and stored back before the band checks.
                    if (sGraphType != null && sGraphType.ToLower().Equals("weight.value"))
                    {
                        Max = Max * 185m / 180m;
                    }
                }
                catch
                {
                }

                decimal width;
                // When MaxPosition is greater than StartPosition, positions grow with the value.
                // The band is found from Max downwards, and the value is interpolated between that
                // band's two edge positions.
                if (MaxPosition > StartPosition)
                {
                    // Values at or above Max pin to MaxPosition.
                    if (Max <= Value)
                    {
                        width = MaxPosition;
                    }
                    else if (Top < Value && Value < Max)
                    {
                        // Above Top: interpolate between TopPosition and MaxPosition. Results
                        // outside that span are pulled inside by fixed pixel offsets of 15.11 and
                        // 7.55.
                        width = (Value - Top) / (Max - Top) * (MaxPosition - TopPosition) + TopPosition;
                        if (width > MaxPosition)
                        {
                            width = MaxPosition - 15.11m;
                        }
                        else if (width <= TopPosition)
                        {
                            width = TopPosition + 7.55m;
                        }
                    }
                    else if (Standard <= Value && Value <= Top)
                    {
                        // Example: Standard 20, Top 25 at positions 100 and 150, value 22.5 gives
                        // 2.5/5*50 + 100 = 125. Exact edge values snap to the edge positions.
                        width = (Value - Standard) / (Top - Standard) * (TopPosition - StandardPosition) + StandardPosition;
                        if (Value.Equals(Top))
                        {
                            width = TopPosition;
                        }
                        else if (Value.Equals(Standard))
                        {
                            width = StandardPosition;
                        }
                        else if (width > TopPosition)
                        {
                            width = TopPosition - 15.11m;
                        }
                        else if (width < StandardPosition)
                        {
                            width = StandardPosition + 7.55m;
                        }
                    }
                    else if (Low <= Value && Value < Standard)
                    {
                        // Between Low and Standard, with the same interpolation and the same
                        // pull-back offsets; a value equal to Low snaps to LowPosition.
                        width = (Value - Low) / (Standard - Low) * (StandardPosition - LowPosition) + LowPosition;
                        if (Low.Equals(Value))
                        {
                            width = LowPosition;
                        }
                        else if (width > StandardPosition)
                        {
                            width = StandardPosition - 15.11m;
                        }
                        else if (width < LowPosition)
                        {
                            width = LowPosition + 7.55m;
                        }
                    }
                    else if (Min < Value && Value < Low)
                    {
                        // Between Min and Low, this band starts from StartPosition, not
                        // MinPosition, while the low-end pull-back is checked against MinPosition.
                        width = (Value - Min) / (Low - Min) * (LowPosition - StartPosition) + StartPosition;
                        if (width > LowPosition)
                        {
                            width = LowPosition - 15.11m;
                        }
                        else if (width <= MinPosition)
                        {
                            width = MinPosition + 7.55m;
                        }
                    }
                    else
                    {
                        // Values at or below Min, and anything not caught by a band test, pin to
                        // MinPosition.
                        width = MinPosition;
                    }
                }
                else if (Max <= Value)
                {
                    // When MaxPosition is not greater than StartPosition, the same band order is
                    // used, but the pull-back comparisons face the other way.
                    width = MaxPosition;
                }
                else if (Top < Value && Value < Max)
                {
                    width = (Value - Top) / (Max - Top) * (MaxPosition - TopPosition) + TopPosition;
                    if (width < MaxPosition)
                    {
                        width = MaxPosition - 15.11m;
                    }
                    else if (width >= TopPosition)
                    {
                        width = TopPosition + 7.55m;
                    }
                }
                else if (Standard <= Value && Value <= Top)
                {
                    width = (Value - Standard) / (Top - Standard) * (TopPosition - StandardPosition) + StandardPosition;
                    if (Value.Equals(Top))
                    {
                        width = TopPosition;
                    }
                    else if (Value.Equals(Standard))
                    {
                        width = StandardPosition;
                    }
                    else if (width < TopPosition)
                    {
                        width = TopPosition - 15.11m;
                    }
                    else if (width > StandardPosition)
                    {
                        width = StandardPosition + 7.55m;
                    }
                }
                else if (Low <= Value && Value < Standard)
                {
                    width = (Value - Low) / (Standard - Low) * (StandardPosition - LowPosition) + LowPosition;
                    if (Low.Equals(Value))
                    {
                        width = LowPosition;
                    }
                    else if (width < StandardPosition)
                    {
                        width = StandardPosition - 15.11m;
                    }
                    else if (width > LowPosition)
                    {
                        width = LowPosition + 7.55m;
                    }
                }
                else if (Min < Value && Value < Low)
                {
                    width = (Value - Min) / (Low - Min) * (LowPosition - StartPosition) + StartPosition;
                    if (width < LowPosition)
                    {
                        width = LowPosition - 15.11m;
                    }
                    else if (width >= MinPosition)
                    {
                        width = MinPosition + 7.55m;
                    }
                }
                else
                {
                    width = MinPosition;
                }

                return width;
            }

            private int GraphWidthToRate(decimal start, decimal total, decimal current)
            {
                // A zero span gives 0 instead of dividing by zero, and so does a current value
                // equal to start.
                decimal range = total - start;
                int rate;
                if (range.Equals(decimal.Zero))
                {
                    rate = 0;
                }
                else
                {
                    decimal offset = current - start;
                    if (offset.Equals(decimal.Zero))
                    {
                        rate = 0;
                    }
                    else
                    {
                        // The rate is truncated toward zero, e.g. start 10, total 210, current 110
                        // gives 100/200*100 = 50; a current value below start gives a negative
                        // rate.
                        rate = (int)Math.Truncate(offset / range * 100m);
                    }
                }

                return rate;
            }
        }

    }
    #endregion
}
