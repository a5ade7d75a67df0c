/*
 * Draws the US-unit growth chart for a height or weight measurement and supplies integer and text
 * unit converters for it. fuDrawKikoBackgroundCurve_US does its work in a fixed order. It draws
 * the age-by-value grid and labels the interior horizontal lines. It then writes the age title and
 * unit title. Next it plots each percentile curve for one gender from KIKO_TABLE, labelling ages
 * and curve percentiles. Last, it marks the subject's value as a filled circle at their age. Unit
 * choices come from _analysis.Machine.IsKgLb, where 1 or 3 select imperial output, and from the
 * language code derived from ApVersion.
 */
using Braledor.Api;
using Braledor.Api.Model;
using System;
using System.Drawing;
using System.Text;
using Braledor.Util;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Manager.Properties;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2
    {
        //체중-신장 그래프
        private void fuDrawKikoBackgroundCurve_US(Graphics drawGraph, float sngVGap, PointF poStart, SizeF szBox, Font FontName, int nHeightBoxNum, int nWidthBoxNum, int nStartValue, int nGapValue, int[,,] KIKO_TABLE, int nType, int nManAge, int nGender, float sngValue)
        {
            int i;
            int nWinMan;

            float sngRangeY = 0;
            // Stays -1 until the first age with data in curve 0 is found; the marker's age is
            // clamped up to it.
            int nMIN_AGE = -1;
            float yPos, xPos;
            float PenValue = 1.5F;
            // Minimum vertical spacing between the percentile labels at the right edge, also used
            // to place "[%]" two gaps below the first label.
            float Txt_VGap = 7;
            float Txt_HGap = 0;

            Brush crBrush = new SolidBrush(Color.Black);
            Brush gbBrush = new SolidBrush(Color.DarkGray);


            string Txt_sLineTxt = string.Empty;
            string LeftAxisTitleR = string.Empty;
            // Labels for the interior horizontal lines when nType is 1; line j uses index j-1, so
            // nHeightBoxNum may be at most 23 here and at most 20 for arrayInch.
            string[] arrayFeet = { "2ft11.4", "3ft01.4", "3ft03.3", "3ft05.3", "3ft07.3", "3ft09.2", "3ft11.2", "4ft01.2", "4ft03.1", "4ft05.1", "4ft07.1", "4ft09.0", "4ft11.0", "5ft01.0", "5ft02.9", "5ft04.9", "5ft06.9", "5ft08.8", "5ft10.8", "6ft00.8", "6ft02.8", "" };
            string[] arrayInch = { "33.0", "44.0", "55.1", "66.1", "77.1", "88.1", "99.2", "110.2", "121.2", "132.2", "143.2", "154.3", "165.3", "176.3", "187.3", "198.4", "209.4", "220.4", "" };
            string sVersionCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);
            string LeftAxisTitleL = Properties.Resources.ResourceManager.GetString("AgeString_" + sVersionCode);

            yPos = szBox.Height / nHeightBoxNum;
            xPos = szBox.Width / nWidthBoxNum;

            // Gender 1 selects plane 0 of KIKO_TABLE; any other value selects plane 1.
            if (nGender == 1)
            {
                i = 0;
            }
            else
            {
                i = 1;
            }

            // One vertical line per age column: the two borders are black at 1.6, and interior
            // lines are gray at 1.
            for (int j = 0; j <= nWidthBoxNum; j++)
            {           //횡축세로그리드선,나이
                if (j == 0 || j == nWidthBoxNum)
                {
                    drawGraph.DrawLine(new Pen(crBrush, 1.6F), poStart.X + j * xPos, poStart.Y, poStart.X + j * xPos, poStart.Y - szBox.Height);
                }
                else if (j >= 1 && j <= 3)
                {
                    drawGraph.DrawLine(new Pen(gbBrush, 1F), poStart.X + j * xPos, poStart.Y, poStart.X + j * xPos, poStart.Y - szBox.Height);
                }
                else if (j >= nWidthBoxNum - 3 && j <= nWidthBoxNum - 1)
                {
                    drawGraph.DrawLine(new Pen(gbBrush, 1F), poStart.X + j * xPos, poStart.Y, poStart.X + j * xPos, poStart.Y - szBox.Height);
                }
                else
                {
                    drawGraph.DrawLine(new Pen(gbBrush, 1F), poStart.X + j * xPos, poStart.Y, poStart.X + j * xPos, poStart.Y - szBox.Height);
                }
            }

            // Horizontal lines; only interior lines get a value label, right-aligned against the
            // left border because Txt_HGap is 0, and raised by sngVGap.
            for (int j = 0; j <= nHeightBoxNum; j++)
            {
                if (j == 0 || j == nHeightBoxNum)
                {

                    drawGraph.DrawLine(new Pen(crBrush, 1.6F), poStart.X, poStart.Y - j * yPos, poStart.X + szBox.Width, poStart.Y - j * yPos);

                }
                else
                {
                    drawGraph.DrawLine(new Pen(gbBrush, 1F), poStart.X, poStart.Y - j * yPos, poStart.X + szBox.Width, poStart.Y - j * yPos);

                }
                if (j > 0 && j < nHeightBoxNum)
                {
                    if (nType == 1)
                        Txt_sLineTxt = arrayFeet[j - 1];
                    else
                        Txt_sLineTxt = arrayInch[j - 1];
                    drawGraph.DrawString(Txt_sLineTxt, FontName, new SolidBrush(Color.Black), MeasureString(poStart.X - Txt_HGap, poStart.Y - j * yPos - sngVGap, Txt_sLineTxt, "ALIGN_RIGHT", FontName));
                }
            }

            //** 좌측 y축 단위 출력
            if (nType == 1)
            {
                // With IsKgLb values other than 0, 1 or 3 the unit text stays empty and the axis
                // shows "()".
                if (_analysis.Machine.IsKgLb == 0)
                {
                    LeftAxisTitleR = "cm";
                }
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    if (_analysis.Machine.ApVersion.Equals("EN0104"))
                    {
                        // Height is treated as inches and scaled by 10, so dividing by 120 gives
                        // feet and the truncated remainder over 10 gives inches to one decimal:
                        // 65.57 becomes 655.7, which gives 5 ft, and 55.7 truncates to 55, giving
                        // 5.5, so the text is "5 ft 5.5 in".
                        float zValue = (float)_analysis.Height;
                        zValue = zValue * 10;
                        int zFoot;
                        float zInch;

                        zFoot = (int)Math.Truncate((double)(zValue / 120));
                        zInch = (float)(Math.Truncate((double)(zValue % 120)) / 10);

                        string sFoot, sInch;
                        sFoot = zFoot.ToString();
                        sInch = zInch.ToString("##0.0");
                        LeftAxisTitleR = sFoot + " ft " + sInch + " in";
                    }
                    else
                    {
                        LeftAxisTitleR = "ft.in.";
                    }
                }

                Txt_sLineTxt = LeftAxisTitleL;
                // The age title is centered below the right end of the x axis using fixed pixel
                // offsets.
                drawGraph.DrawString(Txt_sLineTxt, FontName, new SolidBrush(Color.Black), MeasureString(poStart.X + szBox.Width + Txt_HGap + 12 - 35, poStart.Y + 12, Txt_sLineTxt, "CENTER", FontName));

                LeftAxisTitleR = "(" + LeftAxisTitleR + ")";
                // The unit title sits a fixed 315 pixels above the baseline in an 8-point font,
                // whatever szBox's height is.
                drawGraph.DrawString(LeftAxisTitleR, new Font(fuGetFontName(), 8), new SolidBrush(Color.Black), MeasureString(poStart.X + 36, poStart.Y - 315, Txt_sLineTxt, "ALIGN_LEFT", FontName));

            }
            else if (nType == 2)
            {
                if (_analysis.Machine.IsKgLb == 0)
                {
                    LeftAxisTitleR = "kg";
                }
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    // Zone code 3 shows the subject's own weight value followed by " lb" instead
                    // of the bare unit.
                    if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                    {
                        LeftAxisTitleR = _analysis.Weight.Value + " lb";
                    }
                    else
                    {
                        LeftAxisTitleR = "lb";
                    }
                }


                Txt_sLineTxt = LeftAxisTitleL;
                drawGraph.DrawString(Txt_sLineTxt, FontName, new SolidBrush(Color.Black), MeasureString(poStart.X + szBox.Width + Txt_HGap + 12 - 35, poStart.Y + 12, Txt_sLineTxt, "CENTER", FontName));
                LeftAxisTitleR = "(" + LeftAxisTitleR + ")";
                drawGraph.DrawString(LeftAxisTitleR, new Font(fuGetFontName(), 8), new SolidBrush(Color.Black), MeasureString(poStart.X + 36, poStart.Y - 315, Txt_sLineTxt, "ALIGN_LEFT", FontName));

            }

            float xPos1 = 0;
            float yPos1 = 0;
            float yPos2 = 0;
            string sText = string.Empty;
            // One pen serves every curve; each case in the switch below resets its dash style
            // before that curve is drawn.
            Pen objPen = new Pen(crBrush, 1);
            // KIKO_TABLE is indexed [gender, curve, age column], with values stored times 100.
            for (int j = 0; j < KIKO_TABLE.GetLength(1); j++)
            {
                yPos2 = 0;
                // Sets each curve's percentile label and dash pattern; cases 1 and 5 depend on
                // whether the language code is KR or JP. Indexes above 6 get a solid pen and keep
                // the previous label text.
                switch (j)
                {
                    case 0:
                        sText = "3";
                        objPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        objPen.DashPattern = new float[] { PenValue, PenValue };
                        break;
                    case 1:
                        if (sVersionCode == "KR" || sVersionCode == "JP")
                        {
                            sText = "10";
                        }
                        else
                        {
                            sText = "15";
                        }
                        objPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        objPen.DashPattern = new float[] { PenValue * 4, PenValue * 4 };
                        break;
                    case 2:
                        sText = "25";
                        objPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        objPen.DashPattern = new float[] { PenValue * 8, PenValue * 8 };
                        break;
                    case 3:
                        objPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        sText = "50";
                        break;
                    case 4:
                        sText = "75";
                        objPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        objPen.DashPattern = new float[] { PenValue * 2, PenValue * 2 };
                        break;
                    case 5:
                        sText = "90";
                        if (sVersionCode == "KR" || sVersionCode == "JP")
                        {
                            sText = "90";
                        }
                        else
                        {
                            sText = "85";
                        }
                        objPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        objPen.DashPattern = new float[] { PenValue * 4, PenValue * 2, PenValue * 1, PenValue * 1 };
                        break;
                    case 6:
                        sText = "97";
                        objPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        objPen.DashPattern = new float[] { PenValue * 6, PenValue * 2 };
                        break;
                    default:
                        objPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        break;

                }

                // Table column k-1 is plotted on grid line k and labelled as age k, so columns 0
                // to nWidthBoxNum-2 are read.
                for (int k = 1; k < nWidthBoxNum; k++)
                {
                    // Maps the value divided by 100 from the axis range, nStartValue up to
                    // nStartValue+nGapValue*nHeightBoxNum, onto pixels running from the baseline
                    // up to the box top.
                    yPos1 = fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + nGapValue * nHeightBoxNum, KIKO_TABLE[i, j, k - 1] / 100F);
                    // yPos2 is 0 at the start of each curve, so its first point only starts the
                    // line. Row 0 of the table acts as the data mask for every curve at that age.
                    if (yPos2 > 0 && KIKO_TABLE[i, 0, k - 1] > 0)
                    {
                        drawGraph.DrawLine(objPen, new PointF(poStart.X + (k - 1) * xPos, yPos2), new PointF(poStart.X + (k) * xPos, yPos1));

                    }
                    if (KIKO_TABLE[i, 0, k - 1] > 0)
                    {
                        yPos2 = yPos1;
                        // Records the first age that has data, taken only from the first curve.
                        if (j == 0 && nMIN_AGE < 0)
                        {
                            nMIN_AGE = k;
                        }

                        // At the last plotted column each curve is labelled beside the right
                        // border.
                        if (k == nWidthBoxNum - 1)
                        {
                            // xPos1 holds the y of the previous label and is 0 before the first
                            // one, so only the first curve adds "[%]".
                            if (xPos1 == 0)
                            {
                                Txt_sLineTxt = "[%]";
                                drawGraph.DrawString(Txt_sLineTxt, FontName, new SolidBrush(Color.Black), MeasureString(poStart.X + szBox.Width + Txt_HGap, yPos1 + Txt_VGap * 2 - sngVGap, Txt_sLineTxt, "ALIGN_LEFT", FontName));

                            }
                            // Labels closer than Txt_VGap are pushed upward in a stack. If the
                            // previous label was at 200 and this curve ends at 196, the label goes
                            // to 193; a next curve at 190 lands at 186.
                            if (xPos1 > 0 && xPos1 - yPos1 < Txt_VGap)
                            {
                                Txt_sLineTxt = sText;
                                drawGraph.DrawString(Txt_sLineTxt, FontName, new SolidBrush(Color.Black), MeasureString(poStart.X + szBox.Width + Txt_HGap, xPos1 - Txt_VGap - sngVGap, Txt_sLineTxt, "ALIGN_LEFT", FontName));
                                xPos1 -= Txt_VGap;
                            }
                            else
                            {
                                Txt_sLineTxt = sText;
                                drawGraph.DrawString(Txt_sLineTxt, FontName, new SolidBrush(Color.Black), MeasureString(poStart.X + szBox.Width + Txt_HGap, yPos1 - sngVGap, Txt_sLineTxt, "ALIGN_LEFT", FontName));
                                xPos1 = yPos1;
                            }
                        }

                    }

                    // Age numbers are written only during the first curve's pass and only for ages
                    // that have data.
                    if (j == 0 && KIKO_TABLE[i, 0, k - 1] > 0)
                    {

                        Txt_sLineTxt = k.ToString();
                        drawGraph.DrawString(Txt_sLineTxt, FontName, new SolidBrush(Color.Black), MeasureString(poStart.X + k * xPos, poStart.Y + Txt_HGap, Txt_sLineTxt, "CENTER", FontName));

                    }

                }

            }

            // Clamps the marker's age to between the first age with data and 17.
            if (nManAge < nMIN_AGE)
                nWinMan = nMIN_AGE;
            else if (nManAge > 17)
                nWinMan = 17;
            else
                nWinMan = nManAge;

            // sngValue arrives in inches or pounds and is converted to cm or kg whatever IsKgLb
            // is: 50 in becomes 127 cm, and 110 lb becomes about 49.9 kg.
            if (nType == 1)
            {
                sngValue = sngValue * 2.54F;
            }
            else if (nType == 2)
            {
                sngValue = sngValue / 2.204623F;
            }

            // Keeps the marker between the first and last interior grid values. For example, with
            // start 60, gap 10 and 16 boxes, the value is clamped into 70 to 210.
            if ((double)sngValue < nStartValue + nGapValue)
            {
                sngRangeY = (float)(nStartValue + nGapValue);
            }
            else if ((double)sngValue > nStartValue + nGapValue * ((float)(nHeightBoxNum - 1)))
            {
                sngRangeY = (float)(nStartValue + nGapValue * ((float)(nHeightBoxNum - 1)));
            }
            else
            {
                sngRangeY = sngValue;
            }

            // The marker's diameter is half a column width.
            SizeF szValue = new SizeF((float)(xPos / 2.0), (float)(xPos / 2.0));

            yPos2 = fuGetEquationPos(poStart.Y, poStart.Y - szBox.Height, nStartValue, nStartValue + nGapValue * nHeightBoxNum, sngRangeY);
            // Offsets by half the size so the circle is centered on the age line and the value's
            // y.
            fuDrawCircle(drawGraph, crBrush, szValue, new PointF((xPos * nWinMan) + poStart.X - (szValue.Width / 2), yPos2 - (szValue.Width / 2)), true);

        }

        /// <summary>
        /// With imperial units, scales by 100, adds 230 and integer-divides by 254. For example,
        /// 170 gives 17230/254, which is 67. Otherwise the value is returned unchanged.
        /// </summary>
        private int jwFormat_CMtoINCH(int ival)
        {
            int val = 0;
            if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
            {
                ival = ival * 100;
                val = (ival + 230) / 254;
            }
            else
                val = ival;

            return val;

        }

        /// <summary>
        /// With imperial units, splits inches into whole feet and two-digit inches to one decimal,
        /// the same form as arrayFeet: 65.5 gives "5ft05.5". Otherwise it gives the plain number as
        /// text.
        /// </summary>
        private string jwFormat_InchToFtIn(float val)
        {
            string fVal = string.Empty;
            int iFt;
            float sngIn;

            if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
            {
                iFt = (int)(val / (float)12);
                sngIn = val % 12;


                fVal = iFt + "ft" + String.Format("{0:00.0}", sngIn);

            }
            else
                fVal = val + string.Empty;

            return fVal;

        }


        /// <summary>
        /// With imperial units, multiplies by 220462, then adds 50000 and divides by 100000 to
        /// round to the nearest pound: 70 kg gives 154. The product exceeds int range for iKG above
        /// 9740.
        /// </summary>
        private int jwFormat_KGtoLB(int iKG)
        {
            int val = 0;
            if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
            {
                val = iKG * 220462;
                val = (val + 50000) / 100000;
            }
            else
                val = iKG;

            return val;

        }

    }
}
