/*
 * Draws parts of a printed analysis sheet onto GDI+ surfaces. The three node parsers read
 * attributes of an XML layout node and expand {{Property.Path}} placeholders through
 * ValueToString, which uses reflection on the shared _analysis object. They pick a value attribute
 * by the resulting mode, then place text with CreateFont and MeasureString before drawing on the
 * shared _drawGraphics. MeasureStringWidth shortens one of two formatted arguments with an
 * ellipsis until the result fits a width. fuDrawKikoBackgroundCurve draws a grid with axis labels,
 * curves from a three-dimensional value table and a marker for the subject's age and value, with
 * many layout choices keyed on the language code derived from the machine's ApVersion.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;
using Braledor.Api.Model;
using Braledor.Api;
using Braledor.Util;
using Braledor.Manager.Properties;
using Gv = Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR;

namespace Braledor.Manager.Views.AnalyzePage
{
    using Resources = Braledor.Manager.Properties.Resources;
    public partial class Sheet2
    {
        /// <summary>
        /// Draws one text node whose shown value depends on a dxa_mode attribute: modes 3, 4 and 5
        /// pick value3, value4 or value5, and any other mode draws an empty string at the computed
        /// origin.
        /// </summary>
        private void ParseNodeTextDxaMode(XmlNode textNode)
        {
            var Attr = textNode.Attributes;
            if (Attr == null)
            {
                return;
            }
            string sStr = string.Empty;
            string sMode = string.Empty;
            int nMode = 0;
            // A missing dxa_mode attribute, or a placeholder whose first segment names a property
            // _analysis lacks, ends in NullReferenceException and falls back to mode 0, which
            // draws nothing visible. A non-numeric expansion throws FormatException, which is not
            // caught here.
            try
            {
                nMode = Int32.Parse(ValueToString(Attr["dxa_mode"].Value));
            }
            catch (NullReferenceException)
            {
                nMode = 0;
            }
            if (nMode == 3)
            {
                // The chosen value attribute is drawn as written, without placeholder expansion,
                // and an absent attribute throws NullReferenceException.
                sStr = Attr["value3"].Value;
            }
            else if (nMode == 4)
            {
                sStr = Attr["value4"].Value;
            }
            else if (nMode == 5)
            {
                sStr = Attr["value5"].Value;
            }
            else
            {
                sStr = string.Empty;
            }

            var font = CreateFont(Attr["font"].Value, Attr["textSize"].Value, Attr["textStyle"].Value);
            var brush = new SolidBrush(Color.Black);

            // Margins are parsed as floats using the current culture; MeasureString's result from
            // the margins, text, alignment and font is used as the drawing origin.
            var origin = MeasureString(float.Parse(Attr["marginLeft"].Value), float.Parse(Attr["marginTop"].Value), sStr, Attr["textAlignment"].Value, font);
            _drawGraphics.DrawString(sStr, font, brush, origin);
        }

        /// <summary>
        /// Draws one text node whose value is selected by a single digit: the mode attribute is
        /// expanded and its fifth character is taken. Digits 0 to 3 pick value0 to value3, and any
        /// other digit draws an empty string.
        /// </summary>
        private void ParseNodeTextHemodialysis(XmlNode textNode)
        {
            var Attr = textNode.Attributes;
            if (Attr == null)
            {
                return;
            }
            string sStr = string.Empty;
            string sMode = string.Empty;
            int nMode = 0;
            try
            {
                sMode = ValueToString(Attr["mode"].Value);
                // Strings shorter than five characters use mode 0. Example: an expanded mode of
                // "abcd2xyz" gives Substring(4, 1) = "2", so value2 is drawn; a non-digit in that
                // position makes Int32.Parse throw FormatException.
                if (sMode.Length >= 5)
                {
                    nMode = Int32.Parse(sMode.Substring(4, 1));
                }
                else
                {
                    nMode = 0;
                }
            }
            catch (NullReferenceException)
            {
                // A missing mode attribute or an unresolved first placeholder segment lands here,
                // so value0 is shown.
                nMode = 0;
            }
            if (nMode == 0)
            {
                sStr = Attr["value0"].Value;
            }
            else if (nMode == 1)
            {
                sStr = Attr["value1"].Value;
            }
            else if (nMode == 2)
            {
                sStr = Attr["value2"].Value;
            }
            else if (nMode == 3)
            {
                sStr = Attr["value3"].Value;
            }
            else
            {
                sStr = string.Empty;
            }

            // Font and placement work the same way as in the dxa_mode variant.
            var font = CreateFont(Attr["font"].Value, Attr["textSize"].Value, Attr["textStyle"].Value);
            var brush = new SolidBrush(Color.Black);

            var origin = MeasureString(float.Parse(Attr["marginLeft"].Value), float.Parse(Attr["marginTop"].Value), sStr, Attr["textAlignment"].Value, font);
            _drawGraphics.DrawString(sStr, font, brush, origin);
        }

        /// <summary>
        /// Draws the node's fixed text attribute, shifted horizontally by mode. The mode is decoded
        /// exactly as in ParseNodeTextHemodialysis, but the selected valueN attribute is an integer
        /// x offset added to marginLeft rather than the string to draw.
        /// </summary>
        private void ParseNodeCheckHemodialysis(XmlNode textNode)
        {
            var Attr = textNode.Attributes;
            if (Attr == null)
            {
                return;
            }

            var text = Attr["text"].Value;

            var font = CreateFont(Attr["font"].Value, Attr["textSize"].Value, Attr["textStyle"].Value);

            string sMode = string.Empty;
            int nMode = 0;
            try
            {
                sMode = ValueToString(Attr["mode"].Value);
                if (sMode.Length >= 5)
                {
                    nMode = Int32.Parse(sMode.Substring(4, 1));
                }
                else
                {
                    nMode = 0;
                }
            }
            catch (NullReferenceException)
            {
                nMode = 0;
            }

            // Margins and offsets are parsed as integers here, so a decimal such as "12.5" throws
            // FormatException, unlike the float parsing in the text variants.
            var x = Int32.Parse(Attr["marginLeft"].Value);
            int y = Int32.Parse(Attr["marginTop"].Value);
            // Example: marginLeft 100, mode digit 2 and value2 "35" give x = 135, with y taken
            // from marginTop unchanged.
            if (nMode == 0)
            {
                x += Int32.Parse(Attr["value0"].Value);
            }
            else if (nMode == 1)
            {
                x += Int32.Parse(Attr["value1"].Value);
            }
            else if (nMode == 2)
            {
                x += Int32.Parse(Attr["value2"].Value);
            }
            else if (nMode == 3)
            {
                x += Int32.Parse(Attr["value3"].Value);
            }
            else
            {
                // Unlike the text variant, a mode outside 0 to 3 falls back to the value0 offset
                // instead of drawing nothing, so the text is drawn in every case.
                x += Int32.Parse(Attr["value0"].Value);
            }
            var origin = MeasureString(x, y, text, Attr["textAlignment"].Value, font);
            _drawGraphics.DrawString(text, font, new SolidBrush(Color.Black), origin);
        }

        /// <summary>
        /// Builds String.Format(sFormat, arguments[0], arguments[1]) and, while it is too wide for
        /// sngMaxLength, trims one character at a time from the argument chosen by nNameIndex (0
        /// picks arguments[0], otherwise arguments[1]) and appends "...". The argument order in the
        /// output stays the same either way; only which argument is shortened changes.
        /// </summary>
        private string MeasureStringWidth(string sFormat, List<string> arguments, int nNameIndex, Font font,
            float sngMaxLength, StringFormat strFormat)
        {
            var i = 0;
            string str1;
            string str2;
            if (nNameIndex == 0)
            {
                str1 = arguments[0];
                str2 = arguments[1];
            }
            else
            {
                str1 = arguments[1];
                str2 = arguments[0];
            }
            // Only a starting value; the first loop pass always rebuilds it.
            string str = String.Format(sFormat, str1, str2);

            while (true)
            {
                try
                {
                    // A fresh 1x1 bitmap at 150 dpi is created on each pass just to obtain a
                    // Graphics for measuring. The measured width is in that surface's pixels, so
                    // it depends on this resolution.
                    using var Canvas = new Bitmap(1, 1);
                    Canvas.SetResolution(150, 150);
                    using var drawing = Graphics.FromImage(Canvas);
                    Brush Br = Brushes.Black;

                    SizeF size = new Size();

                    // Pass 0 tests the untrimmed string; later passes test the trimmed argument
                    // plus "...". Example: arguments "Alexander" and "Kim" with format "{0} {1}"
                    // and index 0 give "Alexander Kim", then "Alexande... Kim", then "Alexand...
                    // Kim", and so on until it fits.
                    if (i == 0)
                    {
                        if (nNameIndex == 0)
                        {
                            str = String.Format(sFormat, str1, str2);
                        }
                        else
                        {
                            str = String.Format(sFormat, str2, str1);
                        }
                    }
                    else
                    {
                        if (nNameIndex == 0)
                        {
                            str = String.Format(sFormat, str1 + "...", str2);
                        }
                        else
                        {
                            str = String.Format(sFormat, str2, str1 + "...");
                        }
                    }
                    // Drawing onto the throwaway bitmap has no visible effect. Only the
                    // MeasureString result, taken without strFormat, decides the fit.
                    drawing.DrawString(str, font, Br,
                        new PointF(0, 0), strFormat);
                    size = drawing.MeasureString(str, font);
                    int nGapPixel = 0;
                    // The required margin is 80 pixels when ApVersion from its third character on
                    // equals "0104", otherwise 10. Example: sngMaxLength 200 and a measured width
                    // of 150 fit with margin 10 (200 > 160) but not with margin 80 (200 > 230 is
                    // false).
                    if (_analysis.Machine.ApVersion.Substring(2).Equals("0104"))
                    {
                        nGapPixel = 80;
                    }
                    else
                    {
                        nGapPixel = 10;
                    }
                    if (sngMaxLength > size.Width + (nGapPixel))
                    {
                        break;
                    }
                    else
                    {
                        // Trimming continues until the string fits. Once the trimmed argument is
                        // empty, Substring(0, -1) throws and the catch ends the loop.
                        str1 = str1.Substring(0, str1.Length - 1);
                    }
                    i++;
                }
                catch
                {
                    // Any exception, including one from an ApVersion shorter than two characters,
                    // stops trimming and returns the last string built, which may still be wider
                    // than sngMaxLength.
                    break;
                }
            }
            return str;
        }

        /// <summary>
        /// Builds a font from layout attribute strings. Style names are matched case-sensitively,
        /// and any other value keeps the style of SystemFonts.DefaultFont. textSize is parsed with
        /// the current culture, and a family name that is not installed makes the FontFamily
        /// constructor throw ArgumentException.
        /// </summary>
        private Font CreateFont(String fontName, String textSize, String textStyle)
        {
            // Font(FontFamily, Single, FontStyle)
            var fS = SystemFonts.DefaultFont.Style;
            switch (textStyle)
            {
                case "regular":
                    fS = FontStyle.Regular;
                    break;
                case "bold":
                    fS = FontStyle.Bold;
                    break;
                case "italic":
                    fS = FontStyle.Italic;
                    break;
                case "bolditalic":
                    fS = FontStyle.Bold | FontStyle.Italic;
                    break;
            }
            return new Font(new FontFamily(fontName), float.Parse(textSize), fS);
        }

        /// <summary>
        /// Lazily yields every {{name}} placeholder in text, in order and including repeats. Names
        /// may hold letters, digits, dots and underscores, so "{{Member.Name}}" matches but "{{a
        /// b}}" does not.
        /// </summary>
        private IEnumerable<String> FindValue(String text)
        {
            var rx = new System.Text.RegularExpressions.Regex("{{[A-Za-z0-9._]+}}",
                                                              System.Text.RegularExpressions.RegexOptions.Singleline);
            var CC = rx.Matches(text);
            foreach (var M in CC)
            {
                yield return M.ToString();
            }
        }

        /// <summary>
        /// Replaces each {{A.B.C}} placeholder in text with the value found by following the dotted
        /// property path on _analysis through reflection. Text without placeholders comes back
        /// unchanged. Example: "{{Height}} cm" becomes the Height value's ToString followed by "
        /// cm".
        /// </summary>
        public string ValueToString(String text)
        {
            string sStr = text;
            foreach (var S in FindValue(text))
            {
                var nameRegex = new System.Text.RegularExpressions.Regex("[A-Za-z0-9._]+",
                                                                 System.Text.RegularExpressions.RegexOptions.Singleline);
                // Applied to a placeholder, this pattern matches once and gives the path without
                // braces.
                foreach (var match in nameRegex.Matches(S))
                {
                    var properties = match.ToString().Split('.');
                    // The first segment is read outside the try, so an unknown top-level name
                    // throws NullReferenceException to the caller. The node parsers above catch
                    // that and use mode 0.
                    var obj = _analysis.GetType().GetProperty(properties[0]).GetValue(_analysis, null);
                    for (var i = 1; i < properties.Length; i++)
                    {
                        try
                        {
                            // Any failure on a deeper segment, such as an unknown name or a null
                            // intermediate value, substitutes "0". Later segments then look up
                            // properties on that string.
                            obj = obj.GetType().GetProperty(properties[i]).GetValue(obj, null);
                        }
                        catch
                        {
                            obj = "0";
                        }
                    }
                    // A null final value becomes an empty string. String.Replace swaps every
                    // occurrence of the placeholder at once, so repeats yielded later find nothing
                    // left to replace.
                    sStr = sStr.Replace(S, (obj == null ? "" : obj.ToString()));
                }
            }
            return sStr;
        }

        /// <summary>
        /// Draws a chart into the box whose bottom-left corner is poStart and which extends szBox
        /// up and to the right. It draws grid lines, value labels on the left, the age caption and
        /// unit, one curve per second index of KIKO_TABLE, column numbers along the bottom, and a
        /// marker for nManAge and sngValue. KIKO_TABLE is indexed [gender row, curve, column] and
        /// holds values multiplied by 100.
        /// </summary>
        private void fuDrawKikoBackgroundCurve(Graphics drawGraph, float sngVGap, PointF poStart, SizeF szBox,
                                               Font FontName,
                                               int nHeightBoxNum, int nWidthBoxNum, int nStartValue, int nGapValue,
                                               int[,,] KIKO_TABLE,
                                               int nType, int nManAge, int nGender, float sngValue)
        {
            int nIdx;
            int nTotalPoint = -1;
            float sngYA, sngYB;
            String sStr = string.Empty;
            string sUnit = string.Empty;

            // HLineWCnt is the base dash length for the curve pens. sngHeight is the minimum
            // vertical spacing between right-hand labels, and sngGap is an extra offset for label
            // positions.
            float HLineWCnt = 1.5F;
            float sngHeight = 7;
            float sngGap = 0;

            Brush fore_br = new SolidBrush(Color.Black);
            Brush gray_br = new SolidBrush(Color.DarkGray);
            String sFull;
            String sRaceCode;
            String sAssemblyVersion =
                System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            sStr = string.Empty;
            // The language code drives label text, unit spelling, placement and, for "CN", the
            // number of columns walked. The caption text comes from the resource named
            // "AgeString_" plus that code.
            sRaceCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion,
                Manager.Properties.Settings.Default.LanguageTag);
            sFull = Resources.ResourceManager.GetString("AgeString_" + sRaceCode);


            // Despite the names, sngYA is the height of one row and sngYB the width of one column.
            // Example: a box 300 high with 15 rows gives 20 per row.
            sngYA = szBox.Height / nHeightBoxNum; // 표의 세로 점
            sngYB = szBox.Width / nWidthBoxNum; // 표의 가로 점
            // Gender 1 reads the first table row; any other value reads the second.
            if (nGender == 1)
            {
                nIdx = 0; //남성
            }
            else
            {
                nIdx = 1; //여성
            }

            // Draws nWidthBoxNum + 1 vertical lines: the two outer edges in black at width 1.6 and
            // every inner line in gray at width 1.
            for (int nCol = 0; nCol <= nWidthBoxNum; nCol++)
            {
                if (nCol == 0 || nCol == nWidthBoxNum)
                {
                    drawGraph.DrawLine(new Pen(fore_br, 1.6F), new PointF((poStart.X + (nCol * sngYB)), poStart.Y),
                        new PointF((poStart.X + (nCol * sngYB)), (poStart.Y - szBox.Height)));
                }
                else
                {
                    if (nCol >= 1 && nCol <= 3)
                    {
                        drawGraph.DrawLine(new Pen(gray_br, 1), new PointF((poStart.X + (nCol * sngYB)), poStart.Y),
                            new PointF((poStart.X + (nCol * sngYB)), (poStart.Y - szBox.Height)));
                    }
                    else if ((nCol >= nWidthBoxNum - 3) && (nCol <= nWidthBoxNum - 1))
                    {
                        drawGraph.DrawLine(new Pen(gray_br, 1), new PointF((poStart.X + (nCol * sngYB)), poStart.Y),
                            new PointF((poStart.X + (nCol * sngYB)), (poStart.Y - szBox.Height)));
                    }
                    else
                    {
                        drawGraph.DrawLine(new Pen(gray_br, 1), new PointF((poStart.X + (nCol * sngYB)), poStart.Y),
                            new PointF((poStart.X + (nCol * sngYB)), (poStart.Y - szBox.Height)));
                    }
                }
            }
            // Horizontal lines go upward from the baseline, since Y decreases as intRow grows.
            for (int intRow = 0; intRow <= nHeightBoxNum; intRow++)
            {
                if (intRow == 0 || intRow == nHeightBoxNum)
                {
                    drawGraph.DrawLine(new Pen(fore_br, 1.6F), new PointF(poStart.X, (poStart.Y - (intRow * sngYA))),
                        new PointF((poStart.X + szBox.Width), (poStart.Y - (intRow * sngYA))));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(gray_br, 1), new PointF(poStart.X, (poStart.Y - (intRow * sngYA))),
                        new PointF((poStart.X + szBox.Width), (poStart.Y - (intRow * sngYA))));
                }

                // Only inner rows are labelled. Example: nStartValue 50 and nGapValue 10 label row
                // 3 as "80", right-aligned at the left edge and raised by sngVGap.
                if (intRow > 0 && intRow < nHeightBoxNum)
                {
                    sStr = (nStartValue + (intRow * nGapValue)).ToString();
                    drawGraph.DrawString(sStr, FontName, new SolidBrush(Color.Black),
                        MeasureString((poStart.X - sngGap), (poStart.Y - (intRow * sngYA) - sngVGap), sStr,
                            "ALIGN_RIGHT", FontName));
                }
            }

            if (nType == 1)
            {
                // IsKgLb 0 selects metric units (Thai spelling for "TH") and 1 or 3 imperial. Any
                // other value leaves sUnit empty, so only the brackets are printed.
                if (_analysis.Machine.IsKgLb == 0)
                {
                    if (sRaceCode.Equals("TH"))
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

                sStr = sFull;
                // The age caption goes near the bottom-right corner, with a separate position for
                // "SA".
                if (sRaceCode.Equals("SA"))
                {
                    // 사우디는 출력위치가 틀림 따로 작업
                    drawGraph.DrawString(sStr, FontName, new SolidBrush(Color.Black),
                        MeasureString(poStart.X + szBox.Width + sngGap + 17F, (poStart.Y - 10), sStr, "CENTER",
                            FontName));
                }
                else
                {
                    drawGraph.DrawString(sStr, FontName, new SolidBrush(Color.Black),
                        MeasureString(poStart.X + szBox.Width + sngGap + 12F - 35F, (poStart.Y + 12), sStr, "CENTER",
                            FontName));
                }

                // 키의 단위 추가
                if (sAssemblyVersion.Equals("0.7.45.60033") || sAssemblyVersion.Equals("0.7.45.60034") ||
                    sAssemblyVersion.Equals("0.7.45.60035") || Gv.Get_PrgZoneCode() == 3)
                {
                    sUnit = "(" + _analysis.Height.ToString("##0.0") + " " + sUnit + ")"; //단위 변경 단위를 입력
                }
                else
                {
                    sUnit = "(" + sUnit + ")"; //단위 변경 단위를 입력
                }

                // The unit text is drawn at a fixed 315 above the baseline in an 8-point font from
                // fuGetFontName, shifted further right for the listed language codes.
                if (sRaceCode.Equals("PL") || sRaceCode.Equals("VN") || sRaceCode.Equals("TH"))
                {
                    drawGraph.DrawString(sUnit, new Font(fuGetFontName(), 8), new SolidBrush(Color.Black),
                        MeasureString(poStart.X + 65, (poStart.Y - 315F), sStr, "ALIGN_LEFT", FontName));
                }
                else
                {
                    drawGraph.DrawString(sUnit, new Font(fuGetFontName(), 8), new SolidBrush(Color.Black),
                        MeasureString(poStart.X + 36, (poStart.Y - 315F), sStr, "ALIGN_LEFT", FontName));
                }
            }
            else if (nType == 2)
            {
                // Weight units are chosen the same way: IsKgLb 0 gives kg (Thai spelling for
                // "TH"), 1 or 3 gives lb, and other values leave the unit empty.
                if (_analysis.Machine.IsKgLb == 0)
                {
                    if (sRaceCode.Equals("TH"))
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

                sStr = sFull;
                if (sRaceCode.Equals("SA"))
                {
                    // 사우디는 출력위치가 틀림 따로 작업
                    drawGraph.DrawString(sStr, FontName, new SolidBrush(Color.Black),
                        MeasureString(poStart.X + szBox.Width + sngGap + 17F, (poStart.Y - 10), sStr, "CENTER",
                            FontName));
                }
                else
                {
                    drawGraph.DrawString(sStr, FontName, new SolidBrush(Color.Black),
                        MeasureString(poStart.X + szBox.Width + sngGap + 12F - 35F, (poStart.Y + 12), sStr, "CENTER",
                            FontName));
                }

                // 몸무게의 단위 추가
                if (sAssemblyVersion.Equals("0.7.45.60033") || sAssemblyVersion.Equals("0.7.45.60034") ||
                    sAssemblyVersion.Equals("0.7.45.60035") || Gv.Get_PrgZoneCode() == 3)
                {
                    sUnit = "(" + _analysis.Weight.Value.ToString("##0.0") + " " + sUnit + ")"; //단위 변경 단위를 입력
                }
                else
                {
                    sUnit = "(" + sUnit + ")"; //단위 변경 단위를 입력
                }

                // Same placement as the height unit, with "CZ" added to the codes shifted further
                // right.
                if (sRaceCode.Equals("CZ") || sRaceCode.Equals("PL") || sRaceCode.Equals("VN") || sRaceCode.Equals("TH"))
                {
                    drawGraph.DrawString(sUnit, new Font(fuGetFontName(), 8), new SolidBrush(Color.Black),
                        MeasureString(poStart.X + 65, (poStart.Y - 315F), sStr, "ALIGN_LEFT", FontName));
                }
                else
                {
                    drawGraph.DrawString(sUnit, new Font(fuGetFontName(), 8), new SolidBrush(Color.Black),
                        MeasureString(poStart.X + 36, (poStart.Y - 315F), sStr, "ALIGN_LEFT", FontName));
                }
            }

            float sngCurveY = 0;
            float sngPrevY = 0;
            float sngLabelY = 0;
            string sLabel = string.Empty;
            // One pen is reused for every curve and only its dash settings change. A case that
            // sets nothing, as cases 1, 2, 4 and 5 do for "CN", therefore keeps the previous
            // curve's dash style.
            Pen foreline = new Pen(fore_br, 1);
            // Each curve X gets its right-hand label and dash pattern from its index and the
            // language code. For "CN" only curves 0, 3 and 6 get a label, and indexes above 6 are
            // solid and unlabelled.
            for (int X = 0; X < KIKO_TABLE.GetLength(1); X++)
            {
                // sngPrevY is reset so a curve never joins onto the last point of the previous
                // one.
                sngPrevY = 0;
                sLabel = string.Empty;
                switch (X)
                {
                    case 0:
                        if (sRaceCode == "KR")
                        {
                            sLabel = "1";
                        }
                        else
                        {
                            sLabel = "3";
                        }
                        foreline.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        foreline.DashPattern = new float[] {HLineWCnt, HLineWCnt};
                        break;
                    case 1:
                        if (sRaceCode != "CN")
                        {
                            if (sRaceCode == "KR" || sRaceCode == "JP" || sRaceCode == "TW")
                            {
                                sLabel = "10";
                            }
                            else
                            {
                                sLabel = "15";
                            }
                            foreline.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                            foreline.DashPattern = new float[] {(HLineWCnt*4), (HLineWCnt*4)};
                        }
                        break;
                    case 2:
                        if (sRaceCode != "CN")
                        {
                            sLabel = "25";
                            foreline.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                            foreline.DashPattern = new float[] {(HLineWCnt*8), (HLineWCnt*8)};
                        }
                        break;
                    case 3:
                        foreline.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        sLabel = "50";
                        break;
                    case 4:
                        if (sRaceCode != "CN")
                        {
                            sLabel = "75";
                            foreline.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                            foreline.DashPattern = new float[] {(HLineWCnt*2), (HLineWCnt*2)};
                        }
                        break;
                    case 5:
                        if (sRaceCode != "CN")
                        {
                            sLabel = "90";
                            if (sRaceCode == "KR" || sRaceCode == "JP" || sRaceCode == "TW")
                            {
                                sLabel = "90";
                            }
                            else
                            {
                                sLabel = "85";
                            }
                            foreline.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                            foreline.DashPattern = new float[] {(HLineWCnt*4), (HLineWCnt*2), HLineWCnt*1 , HLineWCnt*1 };
                        }
                        break;
                    case 6:
                        if (sRaceCode == "KR")
                        {
                            sLabel = "99";
                        }
                        else
                        {
                            sLabel = "97";
                        }
                        foreline.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        foreline.DashPattern = new float[] {(HLineWCnt*6), (HLineWCnt*2)};
                        break;
                    default:
                        foreline.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        break;
                }

                int nWidthBoxNumRace = nWidthBoxNum;
                // "CN" walks a fixed 19 columns (points 1 to 18) instead of nWidthBoxNum.
                if (sRaceCode == "CN")
                {
                    nWidthBoxNumRace = 19;
                }

                // Point Y uses table column Y - 1 and lies on grid line Y, so the outer grid lines
                // get no point.
                for (int Y = 1; Y < nWidthBoxNumRace; Y++)
                {
                    // The table value divided by 100 is passed to fuGetEquationPos with the bottom
                    // and top edges and the axis range from nStartValue to nStartValue + nGapValue
                    // * nHeightBoxNum. Its result is the y coordinate used for drawing. Example:
                    // 12345 becomes 123.45 before conversion.
                    sngCurveY = fuGetEquationPos(poStart.Y, (poStart.Y - szBox.Height), nStartValue,
                        (nStartValue + (nGapValue * nHeightBoxNum)), KIKO_TABLE[nIdx, X, Y - 1]/100f);
                    // A segment is drawn only when a previous point exists, curve 0 has data (a
                    // value above 0) in this column and the new point lies above the baseline.
                    // Columns where curve 0 is 0 update nothing, so the next segment starts from
                    // the last kept y value.
                    if (sngPrevY > 0.0F && KIKO_TABLE[nIdx, 0, Y - 1] > 0 && (poStart.Y > sngCurveY))
                    {
                        drawGraph.DrawLine(foreline, new PointF((poStart.X + ((Y - 1)*sngYB)), sngPrevY),
                            new PointF((poStart.X + (Y*sngYB)), sngCurveY));
                    }

                    if (KIKO_TABLE[nIdx, 0, Y - 1] > 0)
                    {
                        sngPrevY = sngCurveY;
                        // nTotalPoint records the first column where curve 0 has data; it later
                        // sets the smallest age the marker can take.
                        if (X == 0 && nTotalPoint < 0)
                        {
                            nTotalPoint = Y;
                        }
                        // Right-hand labels are drawn at the point on grid line nWidthBoxNum - 1.
                        // The first label drawn also places "[%]" below it.
                        if (Y == nWidthBoxNum - 1)
                        {
                            if (sngLabelY == 0)
                            {
                                sStr = "[%]";
                                drawGraph.DrawString(sStr, FontName, new SolidBrush(Color.Black),
                                    MeasureString(poStart.X + szBox.Width + sngGap, sngCurveY + (sngHeight*2) - sngVGap,
                                        sStr, "ALIGN_LEFT", FontName));
                            }
                            // When a curve ends within sngHeight (7) of the previous label, its
                            // label is stacked 7 above that label. Example: a previous label at
                            // 200 and this curve at 196 differ by 4, so the label goes at 193
                            // (less sngVGap) and 193 becomes the new reference.
                            if (sngLabelY > 0 && (sngLabelY - sngCurveY) < sngHeight)
                            {
                                sStr = sLabel;
                                drawGraph.DrawString(sStr, FontName, new SolidBrush(Color.Black),
                                    MeasureString(poStart.X + szBox.Width + sngGap, sngLabelY - (sngHeight) - sngVGap, sStr,
                                        "ALIGN_LEFT", FontName));
                                sngLabelY -= sngHeight;
                            }
                            else
                            {
                                sStr = sLabel;
                                drawGraph.DrawString(sStr, FontName, new SolidBrush(Color.Black),
                                    MeasureString(poStart.X + szBox.Width + sngGap, (sngCurveY - sngVGap), sStr, "ALIGN_LEFT",
                                        FontName));
                                sngLabelY = sngCurveY;
                            }
                        }
                    }

                    // Column numbers along the bottom are drawn once, while walking curve 0, for
                    // each column that has data; "CN" omits the last of its 18 points.
                    if (X == 0 && KIKO_TABLE[nIdx, 0, Y - 1] > 0)
                    {
                        if (sRaceCode == "CN")
                        {
                            if (Y < nWidthBoxNumRace-1)
                            {
                                sStr = Y.ToString();
                                drawGraph.DrawString(sStr, FontName, new SolidBrush(Color.Black),
                                    MeasureString(poStart.X + (Y*sngYB), poStart.Y + sngGap, sStr,
                                        "CENTER", FontName));
                            }
                        }
                        else
                        {
                            sStr = Y.ToString();
                            drawGraph.DrawString(sStr, FontName, new SolidBrush(Color.Black),
                                MeasureString(poStart.X + (Y * sngYB), poStart.Y + sngGap, sStr,
                                    "CENTER", FontName));
                        }
                    }
                }
            }

            int nManAgePos = 0;
            float sngValuePos = 0;

            // The marker age is clamped between nTotalPoint and 17. Example: nTotalPoint 3 and age
            // 2 place it at column 3, and age 20 places it at column 17.
            if (nManAge < nTotalPoint)
            {
                nManAgePos = nTotalPoint;
            }
            else if (nManAge > 17)
            {
                nManAgePos = 17;
            }
            else
            {
                nManAgePos = nManAge;
            }
            // The value is clamped to lie between the first and last inner grid lines. Example:
            // start 50, gap 10 and 10 rows keep it within 60 to 140, so 45 is drawn at 60.
            if (sngValue < (nStartValue + nGapValue))
            {
                sngValuePos = (nStartValue + nGapValue);
            }
            else if (sngValue > (nStartValue + (nGapValue*(nHeightBoxNum - 1))))
            {
                sngValuePos = (nStartValue + (nGapValue*(nHeightBoxNum - 1)));
            }
            else
            {
                sngValuePos = sngValue;
            }

            // The marker is half a column wide and is moved back by half its width to centre it on
            // the point.
            SizeF CircleSize = new SizeF(sngYB/2, sngYB/2);
            sngYA = fuGetEquationPos(poStart.Y, (poStart.Y - szBox.Height), nStartValue,
                (nStartValue + (nGapValue*nHeightBoxNum)), sngValuePos);
            float addValue = 0;
            int iManAgeMonth = 0;
            float sngValuePos2 = 0;
            // For ApVersion "CN0110" the marker sits on the whole-year column; otherwise it moves
            // right by the months past the last full year.
            if (_analysis.Machine.ApVersion.Equals("CN0110"))
            {
                fuDrawCircle(drawGraph, fore_br, CircleSize,
                    new PointF((poStart.X + (nManAgePos*sngYB) - (CircleSize.Width/2)), sngYA - (CircleSize.Width/2)),
                   true);
            }
            else
            {
                sngValuePos2 = fuGetEquationPos(poStart.Y, (poStart.Y - szBox.Height), nStartValue,
                    (nStartValue + (nGapValue * nHeightBoxNum)), sngValuePos);

                // Months from birthday to analysis date come from Common.GetRealMonth and are
                // reduced to 0 to 11 by % 12. They are dropped when Gv.Get_ChildMonthCode() equals
                // 0 or the age was clamped up to nTotalPoint.
                iManAgeMonth = Common.GetRealMonth(_analysis.Member.Birthday, _analysis.AnalysisDate);
                iManAgeMonth = iManAgeMonth % 12;
                if (Gv.Get_ChildMonthCode().Equals(0) || nManAge < nTotalPoint)
                {
                    iManAgeMonth = 0;
                }
                // Example: 6 extra months move the marker half a column width to the right of its
                // age column.
                addValue = iManAgeMonth * sngYB / 12f;
                
                fuDrawCircle(drawGraph, fore_br, CircleSize,
                    new PointF(
                        (poStart.X + (nManAgePos*sngYB) + addValue) - (CircleSize.Width/2),
                        sngValuePos2 - (CircleSize.Width/2)), true);
            }
        }
    }
}
