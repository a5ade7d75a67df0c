/*
 * Draws a percentile growth chart by age onto a System.Drawing Graphics and marks where the
 * measured person falls on it. fuDrawKikoBackgroundCurveMonth lays out the grid and the axis
 * labels, then writes the age caption and the unit text, chosen by the machine's IsKgLb flag and
 * by the code that LanguageCodeFromApVersion returns. It plots each percentile row of KIKO_TABLE
 * for the selected gender as a dashed or solid polyline, with its percent label at the right edge.
 * It then brings the measured value back to the table's scale, clamps age and value into the
 * drawable range, and places a filled dot through fuDrawCircle. Every value-to-Y mapping goes
 * through fuGetEquationPos, and fuGetFontName supplies the font for the small unit captions.
 */
using System;
using System.Text;
using Braledor.Api.Model;
using Braledor.Api.GLOBAL_VAR;
using System.Windows.Media.Media3D;
using System.Windows.Media.Effects;
using System.Windows;
using System.Drawing;
using System.Drawing.Text;
using Braledor.Util;
using System.Printing;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2
    {
        /// <summary>
        /// From how the parameters are used: poStart is the bottom-left corner of the plot and
        /// szBox its size, with nWidthBoxNum columns and nHeightBoxNum rows. The Y axis spans
        /// nStartValue to nStartValue + nGapValue × nHeightBoxNum. nType picks the measure (1
        /// length, 2 weight, 3 BMI) and nGender picks the table slice. KIKO_TABLE is read as
        /// [gender slice, percentile row, column] and holds values multiplied by 100. sngValue is
        /// the measurement in the machine's display unit.
        /// </summary>
        private void fuDrawKikoBackgroundCurveMonth(System.Drawing.Graphics drawGraph, float sngVGap, PointF poStart, SizeF szBox,
            Font FontName, int nHeightBoxNum, int nWidthBoxNum, int nStartValue, int nGapValue, int[,,] KIKO_TABLE,
            int nType, int nManAge, int nGender, float sngValue)
        {
            int nPos = 0;
            int nManAgeBox = 0;
            float sngType = 0;

            int nAgeMonth = 0;

            string sUnit = "";
            string sAge = "";

            // Stays -1 unless row 0 of the table has a positive entry somewhere. It is the lowest
            // column the dot may occupy, and it also decides whether a month offset is allowed.
            int nMinAgeBox = -1;
            // Base dash length; each percentile row uses a different multiple or mix of it so the
            // curves can be told apart without colour.
            float L_Gap = 1.5f;

            // Minimum vertical spacing between right-edge percent labels; a label that would come
            // closer than this is pushed up by this amount.
            float sLetterH = 7;

            float SborderX = 0f;

            // Black is used for the borders, captions, curves and the dot; dark gray is used only
            // for the inner gridlines.
            Brush BrushTitle = new SolidBrush(System.Drawing.Color.Black);
            Brush BrushCurve = new SolidBrush(System.Drawing.Color.DarkGray);
            
            string sBoxText = string.Empty;
            // appVersion is compared below against "KR", "CN", "TH", "SA" and others to pick
            // units, offsets and percentile labels. langageAge is the age caption looked up from
            // resources under that code. version is the running assembly's version string,
            // compared against fixed values further down.
            string appVersion = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);
            string langageAge = Properties.Resources.ResourceManager.GetString("AgeString_" + appVersion);
            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Example: a 360×300 box with 18 columns and 6 rows gives sngWGap 20 and sngHGap 50.
            float sngHGap = szBox.Height / nHeightBoxNum;
            float sngWGap = szBox.Width / nWidthBoxNum;

            // Gender 1 selects slice 0 of KIKO_TABLE; any other value, including 0 or negatives,
            // selects slice 1.
            if (nGender == 1)
            {
                nPos = 0; // 남
            }
            else
            {
                nPos = 1; // 여
            }
            float sngPosY = 0f;
            float sngPreY = 0f;
            float sngPosX = 0f;
            float sngPreX = 0f;
			
            float sngNewY = 0f;
            string LastY = string.Empty;
            Pen PenLineColor;
            SizeF age;
            float AgeMonth = 0;
            int nAge = 0;


            // Draws nWidthBoxNum + 1 vertical lines upward from poStart.Y. Screen Y grows
            // downward, so the top edge is at poStart.Y − szBox.Height. Only i = 0 and i =
            // nWidthBoxNum get the heavy black 1.6 pen; every inner line is the same 1-pixel
            // dark-gray line whichever branch it takes.
            for (int i = 0; i <= nWidthBoxNum; i++)
            {
                if (i == 0 || i == nWidthBoxNum) // Y축
                {
                    drawGraph.DrawLine(new Pen(BrushTitle, 1.6f), new PointF(poStart.X + i * sngWGap, poStart.Y), new PointF(poStart.X + i * sngWGap, poStart.Y - szBox.Height));
                }
                else if (i >= 1 && i <= 3)
                {
                    drawGraph.DrawLine(new Pen(BrushCurve, 1), new PointF(poStart.X + i * sngWGap, poStart.Y), new PointF(poStart.X + i * sngWGap, poStart.Y - szBox.Height));
                }
                else if (i >= nWidthBoxNum - 3 && i <= nWidthBoxNum - 1)
                {
                    drawGraph.DrawLine(new Pen(BrushCurve, 1), new PointF(poStart.X + i * sngWGap, poStart.Y), new PointF(poStart.X + i * sngWGap, poStart.Y - szBox.Height));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(BrushCurve, 1), new PointF(poStart.X + i * sngWGap, poStart.Y), new PointF(poStart.X + i * sngWGap, poStart.Y - szBox.Height));
                }
            }

            // Horizontal lines follow the same border rule. Value labels go only on the inner
            // lines, so the bottom and top values are never printed. Example: start 100, gap 10
            // and 6 rows give labels 110, 120, 130, 140 and 150.
            for (int i = 0; i <= nHeightBoxNum; i++) // Height 변수값 수정하면 됨
            {
                if (i == 0 || i == nHeightBoxNum)
                {
                    drawGraph.DrawLine(new Pen(BrushTitle, 1.6f), new PointF(poStart.X, poStart.Y - i * sngHGap), new PointF(poStart.X + szBox.Width, poStart.Y - i * sngHGap));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(BrushCurve, 1), new PointF(poStart.X, poStart.Y - i * sngHGap), new PointF(poStart.X + szBox.Width, poStart.Y - i * sngHGap));
                }

                if (i > 0 && i < nHeightBoxNum)
                {
                    // For length, each grid value is passed through jwFormat_CMtoINCH and then
                    // jwFormat_InchToFtIn, with tenths carried as integers (×10 going in, ÷10
                    // coming out). This happens for every IsKgLb value.
                    if (nType == 1) // cm
                    {
                        float fSizeCm = nStartValue + (i * nGapValue);
                        int nFtInch_Inch = this.jwFormat_CMtoINCH((int)(fSizeCm * 10f));
                        sBoxText = jwFormat_InchToFtIn((float)nFtInch_Inch / 10f);
                    }
                    else if (nType == 2) // kg
                    {
                        float fSizeKg = nStartValue + (i * nGapValue);
                        float nLB = (float)(this.jwFormat_KGtoLB((int)(fSizeKg * 10)) / 10f);
                        if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                        {
                            sBoxText = string.Format("{0:00.0}", nLB);
                        }
                        else
                        {
                            sBoxText = string.Format("{0:00}", nLB);
                        }
                    }
                    else
                    {
                        // BMI and any other nType print the raw grid value.
                        sBoxText = (nStartValue + (i * nGapValue)).ToString() ; // BMI 및 기타 변수
                    }

                    // Labels are right-aligned against the plot's left edge (SborderX is 0) and
                    // raised by sngVGap relative to their gridline.
                    drawGraph.DrawString(sBoxText, FontName, new SolidBrush(System.Drawing.Color.Black),
                        MeasureString(poStart.X - SborderX, poStart.Y - i * sngHGap - sngVGap, sBoxText, "ALIGN_RIGHT", FontName));
                }
            }

			// IsKgLb 0 gives a metric unit, localized only for "TH"; 1 or 3 gives the feet-inches
			// unit; any other value leaves sUnit empty. sUnitName keeps the bare unit before it is
			// wrapped in parentheses below.
			if (nType == 1) // cm
            {
                if (_analysis.Machine.IsKgLb == 0)
                {
                    if (appVersion.Equals("TH"))
                    {
                        sUnit = "ซม.";
                    }
                    else
                    {
                        sUnit = "cm";
                    }
                }
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    sUnit = "ft.in.";
                }
                string sUnitName = sUnit;

                sBoxText = langageAge;
                // The age caption sits past the lower right of the plot. "SA" uses its own offset,
                // slightly above the bottom edge; every other code places it below the bottom
                // edge.
                if (appVersion.Equals("SA"))
                {
                    drawGraph.DrawString(sBoxText, FontName, new SolidBrush(System.Drawing.Color.Black),
                        MeasureString(poStart.X + szBox.Width + SborderX + 17, poStart.Y - 10, sBoxText, "CENTER", FontName));
                }
                else
                {
                    drawGraph.DrawString(sBoxText, FontName, new SolidBrush(System.Drawing.Color.Black),
                        MeasureString(poStart.X + szBox.Width + SborderX + 12 - 35, poStart.Y + 12, sBoxText, "CENTER", FontName));
                }
                
                // Outside zone code 3, the unit is printed in parentheses at a fixed 315 above
                // poStart.Y, an offset not derived from szBox. The X offset is 65 for "PL", "VN"
                // and "TH" and 36 otherwise.
                if (!gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                {
                    // Only under the three listed assembly version strings does the caption also
                    // carry the person's measured height. For example, 132.4 with IsKgLb 0 gives
                    // "(132.4 cm)".
                    if (version.Equals("0.7.45.60033") || version.Equals("0.7.45.60034") || version.Equals("0.7.45.60035"))
                    {
                        if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                        {
                            sUnit = "(" + jwFormat_InchToFtIn((float)_analysis.Height) + "in)";
                        }
                        else
                        {
                            sUnit = "(" + _analysis.Height.ToString("##0.0") + " " + sUnit + ")";
                        }
                    }
                    else
                    {
                        sUnit = "(" + sUnit + ")";
                    }
                    if (appVersion.Equals("PL") || appVersion.Equals("VN") || appVersion.Equals("TH"))
                    {
                        drawGraph.DrawString(sUnit, new System.Drawing.Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black),
                            MeasureString(poStart.X + 65, poStart.Y - 315, sBoxText, "ALIGN_LEFT", FontName)); // 우측 단위 세팅
                    }
                    else
                    {
                        drawGraph.DrawString(sUnit, new System.Drawing.Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black),
                           MeasureString(poStart.X + 36, poStart.Y - 315, sBoxText, "ALIGN_LEFT", FontName)); // 우측 단위 세팅
                    }
                }

                string apVer = _analysis.Machine.ApVersion.Substring(2);
                // In zone code 3, the unit name alone is printed at 6pt, further left and lower
                // than the parenthesized form, which is suppressed there.
                if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                {
                    drawGraph.DrawString(sUnitName, new System.Drawing.Font(fuGetFontName(), 6), new SolidBrush(System.Drawing.Color.Black),
                        MeasureString(poStart.X - 20, poStart.Y - 285, sBoxText, "ALIGN_LEFT", FontName)); // 우측 단위 세팅
                }

            }
            else if (nType == 2) // kg
            {
                // Mirrors the length branch with kg/lb units. Here "CZ" joins the codes that use
                // the wider 65 offset.
                if (_analysis.Machine.IsKgLb == 0)
                {
                    if (appVersion.Equals("TH"))
                    {
                        sUnit = "กก.";
                    }
                    else
                    {
                        sUnit = "kg";
                    }
                }
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    sUnit = "lb";
                }

                sBoxText = langageAge;
                string sUnitName = sUnit;

                if (appVersion.Equals("SA"))
                {
                    drawGraph.DrawString(sBoxText, FontName, new SolidBrush(System.Drawing.Color.Black),
                        MeasureString(poStart.X + szBox.Width + SborderX + 17, poStart.Y - 10, sBoxText, "CENTER", FontName));
                }
                else
                {
                    drawGraph.DrawString(sBoxText, FontName, new SolidBrush(System.Drawing.Color.Black),
                        MeasureString(poStart.X + szBox.Width +  SborderX + 12 - 35, poStart.Y + 12, sBoxText, "CENTER", FontName));
                }
                
                if (!gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                {
                    if (version.Equals("0.7.45.60033") || version.Equals("0.7.45.60034") || version.Equals("0.7.45.60035"))
                    {
                        // Under the listed version strings the caption embeds the person's weight,
                        // e.g. 20.5 gives "(20.5 kg)". Weight.Value is read only on this path.
                        sUnit = "(" + _analysis.Weight.Value.ToString("##0.0") + " " + sUnit + ")";
                    }
                    else
                    {
                        sUnit = "(" + sUnit + ")";
                    }
                    if (appVersion.Equals("CZ") || appVersion.Equals("PL") || appVersion.Equals("VN") || appVersion.Equals("TH"))
                    {
                        drawGraph.DrawString(sUnit, new System.Drawing.Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black),
                               MeasureString(poStart.X + 65, poStart.Y - 315, sBoxText, "ALIGN_LEFT", FontName)); // 우측 단위 세팅
                    }
                    else
                    {
                        drawGraph.DrawString(sUnit, new System.Drawing.Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black),
                               MeasureString(poStart.X + 36, poStart.Y - 315, sBoxText, "ALIGN_LEFT", FontName)); // 우측 단위 세팅
                    }
                }

                string apVer = _analysis.Machine.ApVersion.Substring(2);
                if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                {                    
                    drawGraph.DrawString(sUnitName, new System.Drawing.Font(fuGetFontName(), 6), new SolidBrush(System.Drawing.Color.Black),
                        MeasureString(poStart.X - 20, poStart.Y - 285, sBoxText, "ALIGN_LEFT", FontName)); // 우측 단위 세팅
                }


            }
            else if (nType == 3) // BMI
            {
                        // BMI has no "SA" case, so the age caption always uses the default offset.
                        // Its unit is fixed, and outside zone 3 the caption always includes the
                        // person's BMI, e.g. " (18.3 kg/m²)". sAge keeps the bare unit for zone 3.
                        sBoxText = langageAge;
                drawGraph.DrawString(sBoxText, FontName, new SolidBrush(System.Drawing.Color.Black),
                    MeasureString(poStart.X + szBox.Width + SborderX + 12 - 35, poStart.Y + 12, sBoxText, "CENTER", FontName));
                sUnit = "kg/m²";
                sAge = sUnit;

                sUnit = " (" + _analysis.BodyMassIdx.Value.ToString("##0.0") + " " + sUnit + ")";
                int sUnitPosX = 36;
                
                if (!gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                {
                    // The X offset changes to 70 only when the machine ApVersion is exactly
                    // "EN0104" and the code is "EN".
                    if (_analysis.Machine.ApVersion.Equals("EN0104") && appVersion == "EN")
                    {
                        sUnitPosX = 70;
                    }
                    drawGraph.DrawString(sUnit, new System.Drawing.Font(fuGetFontName(), 8), new SolidBrush(System.Drawing.Color.Black),
                               MeasureString(poStart.X + sUnitPosX, poStart.Y - 310, sBoxText, "ALIGN_LEFT", FontName)); // 우측 단위 세팅
                }


                string apVer = _analysis.Machine.ApVersion.Substring(2);
                if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                {
                    drawGraph.DrawString(sAge, new System.Drawing.Font(fuGetFontName(), 6), new SolidBrush(System.Drawing.Color.Black),
                       MeasureString(poStart.X - 20, poStart.Y - 285, sBoxText, "ALIGN_LEFT", FontName)); // 우측 단위 세팅
                }
            }

            sngPosY = 0f;
            sngPosX = 0f;

            string sVGapNum = string.Empty;

            // A single pen is shared by all percentile curves. Each switch case below overwrites
            // DashStyle and DashPattern, so a case that touches neither leaves the previous row's
            // style in place.
            PenLineColor = new Pen(BrushTitle, 1);
            LastY = string.Empty;

            // Each row k of the table is one percentile curve. The switch picks its right-edge
            // label (sVGapNum) and its dash pattern. Rows are drawn in ascending k, which is also
            // the order in which their labels stack.
            for (int k = 0; k < KIKO_TABLE.GetLength(1); k++)
            {
                sngPreY = 0;
                sngPreX = 0;
                sVGapNum = string.Empty;

                switch (k)
                {
                    // Row 0 is labelled "3", except for "KR" outside zone code 3 with ChildPercent
                    // not 1, where it is "1". It always uses the shortest even dash.
                    case 0://1%
                        if (appVersion== "KR")
                        {
                            if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || gGLOBAL_VAR.Get_ChildPercent().Equals(1))
                            {
                                sVGapNum = "3";
                            }
                            else
                            {
                                sVGapNum = "1";
                            }
                        }
                        else
                        {
                            sVGapNum = "3";
                        }
                        PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        PenLineColor.DashPattern = new float[] { L_Gap, L_Gap };
                        break;
                    // For "CN", rows 1, 2, 4 and 5 get a label and dash only when ApVersion is
                    // "CN0104" and MachineCode is "Mw". Otherwise their label stays empty and the
                    // pen keeps the previous row's style. Elsewhere row 1 reads "10" for KR/JP/TW,
                    // zone 3 or ChildPercent 1, and "15" in all other cases.
                    case 1://10%
                            if (appVersion== "CN")
                        {
                            if (_analysis.Machine.ApVersion.Equals("CN0104") && _analysis.Machine.MachineCode.Equals("Mw"))
                            {
                                sVGapNum = "10";
                                PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                                PenLineColor.DashPattern = new float[] { L_Gap * 4, L_Gap * 4 };
                            }
                        }
                        else
                        {
                            if (appVersion == "KR" || appVersion == "JP" || appVersion == "TW")
                            {
                                sVGapNum = "10";
                            }
                            else if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || gGLOBAL_VAR.Get_ChildPercent().Equals(1))
                            {
                                sVGapNum = "10";
                            }
                            else
                            {
                                sVGapNum = "15";
                            }
                            PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                            PenLineColor.DashPattern = new float[] { L_Gap * 4, L_Gap * 4 };
                        }
                        break;
                    case 2://25%
                        if (appVersion== "CN")
                        {
                            if (_analysis.Machine.ApVersion.Equals("CN0104") && _analysis.Machine.MachineCode.Equals("Mw"))
                            {

                                sVGapNum = "25";
                                PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                                PenLineColor.DashPattern = new float[] { L_Gap * 8, L_Gap * 8 };
                            }
                        }
                        else
                        {

                            sVGapNum = "25";
                            PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                            PenLineColor.DashPattern = new float[] { L_Gap * 8, L_Gap * 8 };
                        }
                        break;
                    // Among rows 0–6, only the median row is solid; any row beyond 6 falls to
                    // default and is solid too.
                    case 3://50%
                        PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        sVGapNum = "50";
                        break;
                    case 4://75%
                        if (appVersion== "CN")
                        {
                            if (_analysis.Machine.ApVersion.Equals("CN0104") && _analysis.Machine.MachineCode.Equals("Mw"))
                            {
                                sVGapNum = "75";
                                PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                                PenLineColor.DashPattern = new float[] { L_Gap * 2, L_Gap * 2 };
                            }
                        }
                        else
                        {
                            sVGapNum = "75";
                            PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                            PenLineColor.DashPattern = new float[] { L_Gap * 2, L_Gap * 2 };
                        }
                        break;
                    // Outside "CN", row 5 reads "90" in the same cases where row 1 reads "10", and
                    // "85" otherwise. It uses a long-short-dot-dot pattern.
                    case 5://90%
                        if (appVersion== "CN")
                        {
                            if (_analysis.Machine.ApVersion.Equals("CN0104") && _analysis.Machine.MachineCode.Equals("Mw"))
                            {
                                sVGapNum = "90";
                                PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                                PenLineColor.DashPattern = new float[] { L_Gap * 4, L_Gap * 2, L_Gap * 1, L_Gap * 1 };
                            }
                        }
                        else
                        {
                            sVGapNum = "90";
                            if (appVersion == "KR" || appVersion == "JP" || appVersion == "TW")
                            {
                                sVGapNum = "90";
                            }
                            else if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || gGLOBAL_VAR.Get_ChildPercent().Equals(1))
                            {
                                sVGapNum = "90";
                            }
                            else
                            {
                                sVGapNum = "85";
                            }
                            PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                            PenLineColor.DashPattern = new float[] { L_Gap * 4, L_Gap * 2, L_Gap * 1, L_Gap * 1 };
                        }
                        break;
                    // For "KR", row 6 reads "97" when the ApVersion after its first two characters
                    // is 0104, 0105, 0301 or 0302, or when ChildPercent is 1, and "99" otherwise.
                    // Every other code gets "97".
                    case 6://97%
                        if (appVersion == "KR")
                        {
                            if (_analysis.Machine.ApVersion.Substring(2).Equals("0104") || _analysis.Machine.ApVersion.Substring(2).Equals("0105") || _analysis.Machine.ApVersion.Substring(2).Equals("0301") || _analysis.Machine.ApVersion.Substring(2).Equals("0302") || gGLOBAL_VAR.Get_ChildPercent().Equals(1))
                            {
                                sVGapNum = "97";
                            }
                            else
                            {
                                sVGapNum = "99";
                            }
                        }
                        else
                        {
                            sVGapNum = "97";

                        }
                        PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        PenLineColor.DashPattern = new float[] { L_Gap * 6, L_Gap * 2 };
                        break;
                    default:
                        PenLineColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        break;
                }

                // Columns start at 1, so the left border never gets a curve point. Each table
                // value is divided by 100 before mapping to Y; for example, 12345 is plotted as
                // 123.45.
                for (int i = 1; i <= nWidthBoxNum; i++) // 5 WidthBox
                {
                    sngPosY = this.fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + (nGapValue * nHeightBoxNum), KIKO_TABLE[nPos, k, i] / 100f);
                    float fTestGap = 0f;
                    // A value below the axis start is not drawn under the plot. The point is
                    // pinned to the bottom edge and moved right by the fraction of the column
                    // where the curve reaches the start value. Example: start 100 with 9800 at
                    // column i and 10200 at i+1 gives fTestGap 200/400 = 0.5, so x = poStart.X +
                    // (i + 0.5) × sngWGap.
                    if (KIKO_TABLE[nPos, k, i] < nStartValue * 100)
                    {
                        fTestGap = (nStartValue * 100f - KIKO_TABLE[nPos, k, i]) / ((float)KIKO_TABLE[nPos, k, i + 1] - (float)KIKO_TABLE[nPos, k, i]);
                        sngPosY = this.fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + (nGapValue * nHeightBoxNum), nStartValue);
                        sngPosX = poStart.X + (i + fTestGap) * sngWGap;
                        // A segment is drawn only when three things hold: this curve already has a
                        // previous point (sngPreY is reset to 0 per row), row 0 is positive in
                        // this column, and the point is not below the bottom edge.
                        if (sngPreY > 0 && KIKO_TABLE[nPos, 0, i] > 0 && poStart.Y >= sngPosY) // 1 라인 제외
                        {
                            drawGraph.DrawLine(PenLineColor, new PointF(sngPreX, sngPreY), new PointF(sngPosX, sngPosY));
                        }
                    }
                    else
                    {
                        sngPosX = poStart.X + (i + 0) * sngWGap;
                        if (sngPreY > 0 && KIKO_TABLE[nPos, 0, i] > 0 && poStart.Y >= sngPosY) // Y 라인 제외
                        {
                            drawGraph.DrawLine(PenLineColor, new PointF(sngPreX, sngPreY), new PointF(sngPosX, sngPosY));
                        }
                    }

                    // Row 0 gates every row. In a column where row 0 is not positive, no curve
                    // records a previous point or draws a segment, so all curves break there
                    // together.
                    if (KIKO_TABLE[nPos, 0, i] > 0)
                    {
                        sngPreY = sngPosY;
                        sngPreX = sngPosX;

                        // For "KR", "JP" and "CN", the minimum dot column is 2 for BMI and 1
                        // otherwise; any other code gets 5 for every type.
                        if (k == 0)
                        {
                            if (appVersion.Equals("KR"))
                            {
                                if (nType == 3)
                                {
                                    nMinAgeBox = 2;
                                }
                                else
                                {
                                    nMinAgeBox = 1;
                                }
                            }
                            else if(appVersion.Equals("JP"))
                            {
                                if (nType == 3)
                                {
                                    nMinAgeBox = 2;
                                }
                                else
                                {
                                    nMinAgeBox = 1;
                                }
                            }
                            else if (appVersion.Equals("CN"))
                            {
                                if (nType == 3)
                                {
                                    nMinAgeBox = 2;
                                }
                                else
                                {
                                    nMinAgeBox = 1;
                                }
                            }
                            else
                            {
                                if (nType == 3)
                                {
                                    nMinAgeBox = 5;
                                }
                                else
                                {
                                    nMinAgeBox = 5;
                                }
                            }
                        }

                        // The percent label is placed at the point of the second-to-last column,
                        // to the right of the plot. The first curve to get there also writes "[%]"
                        // two letter heights below its point. sngNewY holds the Y of the last
                        // label placed.
                        if (i == nWidthBoxNum-1)  // 우측 up 표시
                        {                            
                            if (sngNewY == 0)
                            {
                                LastY = "[%]";
                                drawGraph.DrawString(LastY, FontName, new SolidBrush(System.Drawing.Color.Black),
                                    MeasureString(poStart.X + szBox.Width + SborderX, sngPosY + sLetterH * 2 - sngVGap, LastY, "ALIGN_LEFT", FontName));
                            }
                            // If this label would land within sLetterH above the previous one, or
                            // anywhere below it, it is drawn sLetterH above the previous label and
                            // sngNewY moves up with it. Example: previous label at 200 and this
                            // curve at 196 gives a gap of 4, which is under 7, so the label goes
                            // to 193 and sngNewY becomes 193.
                            if (sngNewY > 0 && (sngNewY - sngPosY) < sLetterH)
                            {
                                LastY = sVGapNum;
                                drawGraph.DrawString(LastY, FontName, new SolidBrush(System.Drawing.Color.Black),
                                     MeasureString(poStart.X + szBox.Width + SborderX, sngNewY - sLetterH - sngVGap, LastY, "ALIGN_LEFT", FontName));

                                sngNewY = sngNewY - sLetterH;
                            }
                            else
                            {
                                LastY = sVGapNum;
                                drawGraph.DrawString(LastY, FontName, new SolidBrush(System.Drawing.Color.Black),
                                     MeasureString(poStart.X + szBox.Width + SborderX, sngPosY - sngVGap, LastY, "ALIGN_LEFT", FontName));
                                sngNewY = sngPosY;  // 다음 %min 좌표 지정	    		
                            }
                        }

                    }
                    // The age numbers under the X axis come only from row 0: column index i is
                    // printed centred under column line i wherever row 0 is positive.
                    if (k == 0 && KIKO_TABLE[nPos, 0, i] > 0)
                    {
						sBoxText = i.ToString();
						drawGraph.DrawString(sBoxText, FontName, new SolidBrush(System.Drawing.Color.Black),
							MeasureString(poStart.X + i * sngWGap, poStart.Y + SborderX, sBoxText, "CENTER", FontName));
					}
                }
            }

            // The table and axis use metric values, so imperial input (IsKgLb 1 or 3) is converted
            // back: inches × 2.54 gives cm, and pounds ÷ 2.204623 gives kg. For example, 50 in
            // becomes 127 cm and 44.1 lb becomes about 20.0 kg.
            if (nType == 1)
            {
                if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    sngValue = sngValue * 2.54f; 
                }
            }
            else if (nType == 2)
            {
                if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    sngValue = sngValue / 2.204623f;
                }
            }

            // The dot's column is clamped to the range nMinAgeBox..17. For example, age 3 with a
            // minimum of 5 gives column 5, and age 19 gives column 17. The upper limit 17 is fixed
            // and does not follow nWidthBoxNum.
            if (nManAge < nMinAgeBox)
            {
                nManAgeBox = nMinAgeBox;
            }
            else if (nManAge > 17)
            {
                nManAgeBox = 17;
            }
            else
            {
                nManAgeBox = nManAge;
            }


            // The dot's value is clamped between the first and last inner gridlines, so it never
            // sits on the border lines. With start 100, gap 10 and 6 rows, the range is 110..150,
            // so 105 is drawn at 110.
            if (sngValue < nStartValue + nGapValue)
            {
                sngType = nStartValue + nGapValue;
            }
            else if (sngValue > nStartValue + nGapValue * (nHeightBoxNum - 1))
            {
                sngType = nStartValue + nGapValue * (nHeightBoxNum - 1);
            }
            else
            {
                sngType = sngValue;
            }

            
                // The dot's diameter is half a column width.
                age = new SizeF(sngWGap / 2, sngWGap / 2);

            

            sngPosY = this.fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + (nGapValue * nHeightBoxNum), sngType);
            AgeMonth = 0;
            nAgeMonth = 0;
            nAge = 0;

            // A month offset is computed only under the listed assembly version strings, in zone
            // code 3, or when ChildMonthCode is 1; otherwise the dot sits exactly on its year
            // column.
            if (version.Equals("0.7.45.60026") || version.Equals("0.7.45.60028") ||
                version.Equals("0.7.45.60033") || version.Equals("0.7.45.60034") || version.Equals("0.7.45.60035") ||
                gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || gGLOBAL_VAR.Get_ChildMonthCode().Equals(1))
            {
                // The whole month count is kept in nAge and its remainder modulo 12 in nAgeMonth.
                // For example, 90 months gives nAge 90, nAgeMonth 6 and 7 completed years.
                nAgeMonth = Common.GetRealMonth(_analysis.Member.Birthday, _analysis.AnalysisDate);

                nAge = nAgeMonth;
                nAgeMonth %= 12;

                // The offset is zeroed when the dot's column was clamped up to nMinAgeBox, so the
                // dot stays on the minimum column instead of drifting toward the next one. For
                // algorithm version 5 and above, it is also zeroed when the completed years are
                // under nMinAgeBox. Under the version strings alone, without zone 3 or
                // ChildMonthCode 1, the offset is always 0.
                if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || gGLOBAL_VAR.Get_ChildMonthCode().Equals(1))
                {
                    if (Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) >= 5 && nAge / 12 < nMinAgeBox)
                    {
                        nAgeMonth = 0;
                    }
                    if (nManAge < nMinAgeBox)
                    {
                        nAgeMonth = 0;
                    }
                }
                else
                {
                    nAgeMonth = 0;
                }

                AgeMonth = nAgeMonth;

            }
            else
            {
                AgeMonth = 0;
            }

            // The circle's box starts half a dot before the target point so that the dot is
            // centred on it. Example: sngWGap 20, column 7 and 6 months give a centre at poStart.X
            // + 140 + 10 = 150 and a 10-wide box starting at 145.
            fuDrawCircle(drawGraph, BrushTitle, age, new PointF(poStart.X + nManAgeBox * sngWGap + AgeMonth * sngWGap / 12f - age.Width / 2,
            sngPosY - (age.Width / 2)), true);
        }

        /// <summary>
        /// Y축을 계산해준다.
        /// </summary>
        /// <param name="sngLowPos">Y축 좌표의 시작 지점</param>
        /// <param name="sngMaxPos">Y축 좌표 점</param>
        /// <param name="sngLowValue">Y축 좌표의 값 시작점</param>
        /// <param name="sngMaxValue">Y축 좌표의 값의 끝 지점</param>
        /// <param name="sngValue">시작과 끝 변수값 사이의 레벨</param>
        private float fuGetEquationPos(float sngLowPos, float sngMaxPos, float sngLowValue, float sngMaxValue, float sngValue)
        {
            // Pixels per value unit times the distance from the low value, measured upward from
            // sngLowPos. Example: positions 400→100 over values 100→160 give 5 px per unit, so
            // value 130 maps to 400 − 5 × 30 = 250.
            float fEquationLength = (float)Math.Abs((sngMaxPos - sngLowPos) / (sngMaxValue - sngLowValue));
            return sngLowPos - (fEquationLength * (sngValue - sngLowValue));
        }

        /// <summary>
        /// Draw Circle
        /// </summary>
        /// <param name="drawBrush">Brush color</param>
        /// <param name="poDrawSize">Circle size</param>
        /// <param name="drawPoint">Circle position</param>
        public void fuDrawCircle(Graphics drawGraph, Brush drawBrush, SizeF poDrawSize, PointF drawPoint, bool bFill)
        {
            // drawPoint is the top-left corner of the bounding rectangle, not the centre, which is
            // why callers subtract half the size. Passing false draws only an outline with a
            // 0.01-wide pen.
            PointF drawPenPoint = new PointF(drawPoint.X, drawPoint.Y);
            RectangleF drawEllipse = new RectangleF(drawPenPoint, poDrawSize);

            if (bFill)
            {
                drawGraph.FillEllipse(drawBrush, drawEllipse);
            }
            else
            {
                drawGraph.DrawEllipse(new Pen(drawBrush, 0.01f), drawEllipse);
            }
        }
        /// <summary>
        /// Works out the same code as appVersion. "CN" selects the alternate font name, and every
        /// other code gets "arial". Only the small unit captions use this font; axis labels use the
        /// FontName passed in.
        /// </summary>
        private string fuGetFontName()
        {
            string fontName = "arial";
            if (Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag).Equals("CN"))
            {
                fontName = "Microsoft YaHei";
            }
            else
            {
                fontName = "arial";
            }
            return fontName;
        }
    }
}
