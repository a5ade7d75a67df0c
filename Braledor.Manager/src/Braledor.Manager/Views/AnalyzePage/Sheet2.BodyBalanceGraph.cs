/*
 * Draws the body-balance, edema and bar-graph parts of an analysis sheet onto _drawGraphics,
 * driven by attributes of XML layout nodes and by the measured values in _analysis. Value and
 * boundary keys are wrapped as {{key}} and passed to ValueToString, and the result is parsed as a
 * number. The number then picks a horizontal offset, a caption or a bar length, and MeasureString
 * places the text. ParseNodeGraph routes some machine codes and versions to other renderers.
 * Otherwise it builds a GraphBoundary, draws tick labels through ParseNodeGradation, then a
 * segmented bar and a value label. Get_GraphInfo instead maps the value through Get_xPosition and
 * draws the bar with Set_GrapgDrawLine. Optional attributes rely on XmlAttributeCollection's name
 * indexer returning null, so reading .Value throws a NullReferenceException that is caught;
 * required attributes are read without that guard.
 */
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Manager.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2
    {
        /// <summary>
        /// Draws an edema value and, 30 units below it, a bracketed range caption, both placed by
        /// an offset pair chosen from grade. A value of exactly zero, or a grade other than 1 to 4,
        /// draws nothing.
        /// </summary>
        private void ParseNodeBodyBalanceTypeEdema_1(XmlNode bodyBalanceNode)
        {
            // XmlNode.Attributes is null for nodes that are not elements, so such nodes are
            // skipped.
            XmlAttributeCollection attributes = bodyBalanceNode.Attributes;
            if (attributes == null)
            {
                return;
            }

            // These reads are not guarded, so a missing attribute here throws out of the method.
            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            string attrValue = attributes["value"].Value;
            // The format string yields the attribute text inside double braces, e.g. "Edema.Value"
            // becomes "{{Edema.Value}}", and that is what ValueToString receives.
            string value = ValueToString(string.Format("{{{{{0}}}}}", attrValue));
            // Unlike the value, grade is handed to ValueToString without the braces before being
            // parsed as an integer.
            int grade = int.Parse(ValueToString(attributes["grade"].Value));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            // The caption uses the same face and style at a fixed size of 8, so it stays smaller
            // than the value text whatever textSize says.
            Font fontNotGrade = CreateFont(attributes["font"].Value, "8", attributes["textStyle"].Value);
            string strRange = String.Empty;

            string overText = attributes["OverText"].Value;
            string underText = attributes["UnderText"].Value;

            // Parsed with the current culture; an exact zero is taken as no measurement and
            // nothing is drawn.
            if (float.Parse(value) == 0)
            {
                return;
            }

            var standardboundary_min = "";
            var standardboundary_low = "";
            var standardboundary_top = "";
            var standardboundary_topmax = "";
            var standardboundary_max = "";
            var floatLow = float.Parse(value);
            var rangeValueMin = 0f;
            var rangeValueLow = 0f;
            var rangeValueTop = 0f;
            var rangeValueTopMax = 0f;
            var rangeValueMax = 0f;

            // All five boundary attributes are required here, including boundary_topmax, which
            // only grades 2 and 3 use.
            standardboundary_min = attributes["boundary_min"].Value;
            standardboundary_low = attributes["boundary_low"].Value;
            standardboundary_top = attributes["boundary_top"].Value;
            standardboundary_topmax = attributes["boundary_topmax"].Value;
            standardboundary_max = attributes["boundary_max"].Value;

            // Each boundary key goes through the same {{key}} wrapping and ValueToString lookup as
            // the value.
            rangeValueMin = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", standardboundary_min)));
            rangeValueLow = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", standardboundary_low)));
            rangeValueTop = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", standardboundary_top)));
            rangeValueTopMax = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", standardboundary_topmax)));
            rangeValueMax = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", standardboundary_max)));

            // Boundaries above 100 are divided by 1000 so they share the value's scale, e.g. 390
            // becomes 0.39; 0.39 itself stays as is.
            if (rangeValueMin > 100) rangeValueMin = rangeValueMin / 1000;
            if (rangeValueLow > 100) rangeValueLow = rangeValueLow / 1000;
            if (rangeValueTop > 100) rangeValueTop = rangeValueTop / 1000;
            if (rangeValueTopMax > 100) rangeValueTopMax = rangeValueTopMax / 1000;
            if (rangeValueMax > 100) rangeValueMax = rangeValueMax / 1000;

            if (grade == 4)
            {
                {
                    // 한쪽팔 한쪽다리
                    marginLeft += int.Parse(attributes["UnderX"].Value);
                    marginTop += int.Parse(attributes["UnderY"].Value);
                    // The caption shows one thousandth below the low boundary followed by
                    // underText, e.g. low 0.360 gives "(0.359 " plus underText plus ")".
                    strRange = string.Format("({0:0.000} " + underText + ")", (rangeValueLow - 0.001f));
                }
            }
            else if (grade == 1)
            {
                {
                    // 좌팔우팔, 좌다리우다리 
                    marginLeft += int.Parse(attributes["OptimalX"].Value);
                    marginTop += int.Parse(attributes["OptimalY"].Value);
                    // The caption shows the closed low-to-top band, e.g. low 0.360 and top 0.390
                    // give "(0.360 ~ 0.390)".
                    strRange = string.Format("({0:0.000} ~ {1:0.000})", rangeValueLow, rangeValueTop);
                }
            }
            else if (grade == 2)
            {
                {
                    // 좌우팔 차이
                    marginLeft += int.Parse(attributes["BoundaryX"].Value);
                    marginTop += int.Parse(attributes["BoundaryY"].Value);
                    // The caption starts one thousandth above top and ends at topmax, e.g. top
                    // 0.390 and topmax 0.400 give "(0.391 ~ 0.400)".
                    strRange = string.Format("({0:0.000} ~ {1:0.000})", (rangeValueTop + 0.001f), rangeValueTopMax);
                }
            }
            else if (grade == 3)
            {
                {
                    // 상체와 몸전체 차이
                    marginLeft += int.Parse(attributes["OverX"].Value);
                    marginTop += int.Parse(attributes["OverY"].Value);
                    // The caption shows one thousandth above topmax followed by overText, e.g.
                    // topmax 0.400 gives "(0.401 " plus overText plus ")".
                    strRange = string.Format("({0:0.000} " + overText + ")", (rangeValueTopMax + 0.001f));
                }
            }
            else
            {
                // Any other grade leaves the slot empty.
                return;
            }

            PointF point = new PointF(marginLeft, marginTop);

            // The text position comes from MeasureString, using the adjusted margins, the node's
            // textAlignment and the value font.
            point = MeasureString(marginLeft, marginTop, value, attributes["textAlignment"].Value, font);
            string stringValue = string.Empty;

            // The value is shown with exactly three decimals, e.g. "0.3857" is drawn as "0.386".
            stringValue = string.Format("{0:0.000}", double.Parse(value));
            _drawGraphics.DrawString(stringValue, font, new SolidBrush(Color.Black), point);

            // The caption keeps the same horizontal anchor and alignment, 30 units lower, measured
            // with the smaller font.
            point = MeasureString(marginLeft, marginTop + 30, strRange, attributes["textAlignment"].Value, fontNotGrade);
            _drawGraphics.DrawString(strRange, fontNotGrade, new SolidBrush(Color.Black), point);
        }

        /// <summary>
        /// Draws only the three-decimal edema value, offset by grade, without a range caption.
        /// Unlike ParseNodeBodyBalanceTypeEdema_1, a grade outside 1 to 3 is not rejected: the text
        /// is drawn at the unshifted marginLeft and marginTop.
        /// </summary>
        private void ParseNodeBodyBalanceTypeEdema(XmlNode bodyBalanceNode)
        {
            XmlAttributeCollection attributes = bodyBalanceNode.Attributes;
            if (attributes == null)
            {
                return;
            }

            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            string attrValue = attributes["value"].Value;
            string value = ValueToString(string.Format("{{{{{0}}}}}", attrValue));
            int grade = int.Parse(ValueToString(attributes["grade"].Value));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);

            // An exact zero value draws nothing.
            if (float.Parse(value) == 0)
            {
                return;
            }

            // The Optimal, Boundary and Over offset pairs are only read for their own grade, so a
            // node needs only the pair its grade uses.
            if (grade == 1)
            {
                {
                    // 좌팔우팔
                    marginLeft += int.Parse(attributes["OptimalX"].Value);
                    marginTop += int.Parse(attributes["OptimalY"].Value);
                }
            }
            else if (grade == 2)
            {
                {
                    // 좌우팔 차이
                    marginLeft += int.Parse(attributes["BoundaryX"].Value);
                    marginTop += int.Parse(attributes["BoundaryY"].Value);
                }
            }
            else if (grade == 3)
            {
                {
                    // 상체와 몸전체 차이
                    marginLeft += int.Parse(attributes["OverX"].Value);
                    marginTop += int.Parse(attributes["OverY"].Value);
                }
            }

            // Positioned with the raw value string but drawn as a three-decimal string, e.g. "1.2"
            // is drawn as "1.200".
            PointF point = MeasureString(marginLeft, marginTop, value, attributes["textAlignment"].Value, font);
            string stringValue = string.Format("{0:0.000}", double.Parse(value));
            _drawGraphics.DrawString(stringValue, font, new SolidBrush(Color.Black), point);
        }

        /// <summary>
        /// Draws the node's fixed "text" label shifted right by the "under", "optimal" or "over"
        /// offset. The column comes from a grade character when one is available, otherwise from
        /// comparing the value with the low and top boundaries, some of which are replaced per
        /// value key.
        /// </summary>
        private void ParseNodeGraphBalance(XmlNode bodyBalanceNode)
        {
            XmlAttributeCollection attributes = bodyBalanceNode.Attributes;
            if (attributes == null)
            {
                return;
            }

            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);

            // Value and boundaries are decimals resolved through ValueToString; boundary_low and
            // boundary_top are required even for keys that override them below.
            decimal value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributes["value"].Value)));
            decimal boundary_low = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributes["boundary_low"].Value)));
            decimal boundary_top = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributes["boundary_top"].Value)));
            string rangeGrade = String.Empty;

            int gradeIndex = 0;

            try
            {
                // A missing grade attribute throws here and leaves rangeGrade empty, so the
                // boundary comparison decides instead.
                rangeGrade = ValueToString(attributes["grade"].Value);

                // gradeIndex is optional and defaults to 0, selecting the first character of the
                // resolved grade.
                if (attributes["gradeIndex"] != null)
                {
                    gradeIndex = int.Parse(attributes["gradeIndex"].Value);
                }

                // One character is taken at gradeIndex, e.g. grade "213" with gradeIndex 1 gives
                // "1"; an index past the end throws ArgumentOutOfRangeException, which this catch
                // does not handle.
                rangeGrade = rangeGrade.Substring(gradeIndex, 1);
            }
            catch (NullReferenceException)
            {
                rangeGrade = String.Empty;
            }

            Font font = CreateFont(attributes["font"].Value,
                                        attributes["textSize"].Value,
                                        attributes["textStyle"].Value);

            string strDisplay = attributes["text"].Value;
            int checkWaistHipRatio = 0;
            // The raw, unresolved value attribute selects the per-key rules below.
            string attribute = attributes["value"].Value;

            // The level key uses fixed bounds 5 to 8 instead of the XML ones and draws nothing for
            // a level of zero or less.
            if (attribute == "WaistHipRatio.Level")
            {
                boundary_low = 5;
                boundary_top = 8;

                if (value <= 0)
                {
                    return;
                }
            }
            else if (attribute == "WaistMeasurement")
            {
                // Waist bounds depend on gender: 50 to 85 when IsMale is true, otherwise 50 to 90.
                if (Io.IoCommon.IsMale(_analysis.Gender))
                {
                    boundary_low = 50;
                    boundary_top = 85;
                }
                else
                {
                    boundary_low = 50;
                    boundary_top = 90;
                }

                if (value <= 0)
                {
                    return;
                }
            }
            else if (attribute == "WaistHipRatio.Value")
            {
                // The resolved value must be positive, but the drawn position then uses _analysis
                // directly: WaistHipRatio when its value is positive, otherwise VisFatRatio when
                // that is positive, otherwise nothing is drawn.
                if (value <= 0)
                {
                    return;
                }

                if (_analysis.WaistHipRatio.Value > decimal.Zero)
                {
                    checkWaistHipRatio = 1;
                }
                else if (_analysis.VisFatRatio.Value > decimal.Zero)
                {
                    checkWaistHipRatio = 2;
                }

                if (checkWaistHipRatio == 1)
                {
                    // 1 허리엉덩이비율 기준비율
                    // WHR = WC/HC, WHtR = WC/Height
                    boundary_low = _analysis.WaistHipRatio.BoundaryLow;
                    boundary_top = _analysis.WaistHipRatio.BoundaryTop;
                    // The value is replaced along with the bounds, so the comparison below uses
                    // the analysis figures, not the resolved XML value.
                    value = _analysis.WaistHipRatio.Value;
                }
                else if (checkWaistHipRatio == 2)
                {
                    // 2 내장지방면적비율 기준비율
                    boundary_low = _analysis.VisFatRatio.BoundaryLow;
                    boundary_top = _analysis.VisFatRatio.BoundaryTop;
                    value = _analysis.VisFatRatio.Value;
                }
                else
                {
                    return;
                }
            }
            else if (attribute == "IntCellWater.Value")
            {
                // For these keys and the edema, visceral-fat and phase-angle keys, a value of zero
                // or less draws nothing; keys not listed are drawn even at zero.
                if (value <= 0)
                {
                    return;
                }
            }
            else if (attribute == "ExtCellWater.Value")
            {
                if (value <= 0)
                {
                    return;
                }
            }
            else if (attribute == "Edema.ArmLeftValue"
                || attribute == "Edema.ArmRightValue"
                || attribute == "Edema.LegLeftValue"
                || attribute == "Edema.LegRightValue"
                || attribute == "Edema.TrunkValue")
            {
                if (value <= 0)
                {
                    return;
                }
            }
            else if (attribute == "VisFatArea.Value")
            {
                if (value <= 0)
                {
                    return;
                }
            }
            else if (attribute == "PhaseangleQuantity")
            {
                // Phase angle uses fixed bounds 6 to 8 regardless of the XML attributes.
                boundary_low = 6;
                boundary_top = 8;
                
                if (value <= 0)
                    return;
            }

            // Both bounds are inclusive, e.g. with bounds 6 to 8 a value of 6 or 8 is optimal, 5.9
            // is under and 8.1 is over.
            if (rangeGrade == null || rangeGrade == String.Empty)
            {
                if (boundary_low <= value && value <= boundary_top)
                {
                    marginLeft += int.Parse(attributes["optimal"].Value);
                }
                else if (value < boundary_low)
                {
                    marginLeft += int.Parse(attributes["under"].Value);
                }
                else if (value > boundary_top)
                {
                    marginLeft += int.Parse(attributes["over"].Value);
                }
            }
            else
            {
                // Only "1" and "3" are special; "2" or any other character goes to the optimal
                // column.
                if (rangeGrade.Equals("1"))
                {
                    marginLeft += int.Parse(attributes["under"].Value);
                }
                else if (rangeGrade.Equals("3"))
                {
                    marginLeft += int.Parse(attributes["over"].Value);
                }
                else
                {
                    marginLeft += int.Parse(attributes["optimal"].Value);
                }
            }

            // Only marginLeft changes with the column; marginTop stays as the node gives it.
            PointF point = MeasureString(marginLeft,
                                         marginTop,
                                         strDisplay,
                                         attributes["textAlignment"].Value,
                                         font);

            _drawGraphics.DrawString(strDisplay, font, new SolidBrush(Color.Black), point);
        }

        /// <summary>
        /// Draws the scale labels for a bar graph. Either every value in a range list is drawn,
        /// spaced graphBoundary.Margin apart, plus an optional end label, or only the Low and Top
        /// boundary values at their positions. The range list comes from the "range" attribute or,
        /// when that is missing, from the GraphBoundary values.
        /// </summary>
        private void ParseNodeGradation(XmlNode gradationNode, int marginLeft, int marginTop,
                                        GraphBoundary graphBoundary)
        {
            XmlAttributeCollection attributes = gradationNode.Attributes;
            if (attributes == null)
            {
                return;
            }

            // rangeDisplay defaults to true and lowDisplay and topDisplay to false; a missing
            // attribute keeps the default, while a value other than true or false throws
            // FormatException.
            bool isRangeDisplay = true;

            try
            {
                isRangeDisplay = bool.Parse(attributes["rangeDisplay"].Value);
            }
            catch (NullReferenceException)
            {
            }

            bool isLowDisplay = false;
            try
            {
                isLowDisplay = bool.Parse(attributes["lowDisplay"].Value);
            }
            catch (NullReferenceException)
            {
            }

            bool isTopDisplay = false;

            try
            {
                isTopDisplay = bool.Parse(attributes["topDisplay"].Value);
            }
            catch (NullReferenceException)
            {
            }

            // Integer division gives the number of generated ticks, e.g. MaxPosition 300 and
            // Margin 30 give 10.
            int totalRange = graphBoundary.MaxPosition / graphBoundary.Margin;

            List<decimal> rangeList = new List<decimal>();

            try
            {
                string rangeString = attributes["range"].Value;
                string[] rangeArray = rangeString.Split(',');

                // More than two comma-separated entries are taken as an explicit label list;
                // otherwise the first two entries are read as a start and a step.
                if (rangeArray.Length > 2)
                {
                    try
                    {
                        string valueString = attributes["rangeTitle"].Value;

                        // For BodyFatMass, under-18s use range3, adults whose gender equals "male"
                        // use range2, and everyone else keeps range; the comparison is
                        // case-sensitive.
                        if (valueString.Equals("BodyFatMass"))
                        {
                            string[] rangeArray2 = attributes["range2"].Value.Split(',');
                            string[] rangeArray3 = attributes["range3"].Value.Split(',');

                            if (_analysis.Age < 18)
                            {
                                rangeArray = rangeArray3;
                            }
                            else if (_analysis.Gender.Equals("male"))
                            {
                                rangeArray = rangeArray2;
                            }
                        }
                        else if (valueString.Equals("BodyFatRate"))
                        {
                            string[] rangeArray2 = attributes["range2"].Value.Split(',');
                            string[] rangeArray3 = attributes["range3"].Value.Split(',');
                            string[] rangeArray4 = attributes["range4"].Value.Split(',');

                            if (_analysis.Age < 18)
                            {
                                if (_analysis.Gender.Equals("male"))
                                {
                                    rangeArray = rangeArray3;
                                }
                                else
                                {
                                    rangeArray = rangeArray4;
                                }
                            }
                            else if (_analysis.Gender.Equals("female"))
                            {
                                rangeArray = rangeArray2;
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }

                    // Each entry is parsed with decimal.Parse in the current culture.
                    rangeList.AddRange(rangeArray.Select(decimal.Parse));
                }
                else
                {
                    int rangeValue = int.Parse(rangeArray[0]);
                    int rangeIncrease = int.Parse(rangeArray[1]);

                    // Generates totalRange labels from start and step, e.g. "0,5" with totalRange
                    // 10 gives 0, 5, ... 45.
                    rangeList.AddRange(Enumerable.Range(0, totalRange)
                        .Select(x => rangeValue + rangeIncrease * x)
                        .Select(dummy => (decimal)dummy));
                }
            }
            catch (NullReferenceException)
            {
                // Without a range attribute the labels are derived from the boundary: evenly
                // spaced values between Min and Low, then Low, Standard and Top, then evenly
                // spaced values between Top and Max, then Max.
                int margin = graphBoundary.Margin;
                int lowRange = graphBoundary.LowPosition / margin;
                int highRnage = (graphBoundary.MaxPosition / margin) - (graphBoundary.TopPosition / margin);
                // E.g. Margin 20 and LowPosition 60 give lowRange 3; with Min 10 and Low 16 the
                // step is 2 and the loop adds 12 and 14 before Low.
                decimal increase = (graphBoundary.Low - graphBoundary.Min) / lowRange;

                for (int i = 1; i < lowRange; i++)
                {
                    rangeList.Add(graphBoundary.Min + increase * i);
                }

                rangeList.Add(graphBoundary.Low);
                rangeList.Add(graphBoundary.Standard);
                rangeList.Add(graphBoundary.Top);

                // E.g. MaxPosition 200 and TopPosition 140 with Margin 20 give highRnage 10 - 7 =
                // 3; with Top 20 and Max 26 the loop adds 22 and 24 before Max.
                increase = (graphBoundary.Max - graphBoundary.Top) / highRnage;

                for (int i = 1; i < highRnage; i++)
                {
                    rangeList.Add(graphBoundary.Top + increase * i);
                }

                rangeList.Add(graphBoundary.Max);
            }

            // The system default font is used when any of the three font attributes is missing.
            Font font = SystemFonts.DefaultFont;

            try
            {
                font = CreateFont(attributes["font"].Value,
                                       attributes["textSize"].Value,
                                       attributes["textStyle"].Value);
            }
            catch (NullReferenceException)
            {
            }

            // The first label sits one Margin right of marginLeft and each next label one Margin
            // further, 2 units below marginTop.
            int position = graphBoundary.Margin;
            int marginTopDistance = 2;

            SolidBrush brushBlack = new SolidBrush(Color.Black);

            if (isRangeDisplay)
            {
                foreach (decimal range in rangeList)
                {
                    string rangeString = range.ToString(CultureInfo.CurrentCulture);

                    try
                    {
                        // round-off is optional; when present, the ConvertFloatingPointData result
                        // replaces the label text, and when missing the plain decimal text is
                        // drawn.
                        double offset = double.Parse(attributes["round-off"].Value);
                        rangeString = ConvertFloatingPointData(rangeString, offset).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException)
                    {
                    }

                    PointF point = MeasureString(marginLeft + position,
                                                                marginTop + marginTopDistance,
                                                                rangeString,
                                                                attributes["textAlignment"].Value,
                                                                font);
                    _drawGraphics.DrawString(rangeString,
                                             font,
                                             brushBlack,
                                             point);
                    // After the loop, position is one Margin past the last label, which is where
                    // the end label goes.
                    position += graphBoundary.Margin;
                }

                //  last point
                try
                {
                    // The end label is always centred and is simply omitted when the attribute is
                    // missing.
                    string endString = attributes["end"].Value;

                    PointF point = MeasureString(marginLeft + position,
                                                                marginTop + marginTopDistance,
                                                                endString,
                                                                "CENTER",
                                                                font);
                    _drawGraphics.DrawString(endString,
                                             font,
                                             brushBlack,
                                             point);
                }
                catch (NullReferenceException)
                {
                }
            }
            else
            {
                // With rangeDisplay off, Low and Top are drawn at their own positions when
                // enabled.
                if (isLowDisplay)
                {
                    string lowString = graphBoundary.Low.ToString(CultureInfo.CurrentCulture);

                    // This catch takes any exception, so a malformed round-off falls back to the
                    // plain text here, whereas in the range loop above only a missing attribute is
                    // absorbed.
                    try
                    {
                        double offset = double.Parse(attributes["round-off"].Value);
                        lowString = ConvertFloatingPointData(lowString, offset).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (Exception)
                    {
                    }

                    PointF pointLow = MeasureString(marginLeft + graphBoundary.LowPosition,
                                                   marginTop + marginTopDistance,
                                                   lowString,
                                                   attributes["textAlignment"].Value,
                                                   font);
                    _drawGraphics.DrawString(lowString,
                                             font,
                                             brushBlack,
                                             pointLow);
                }

                if (isTopDisplay)
                {
                    string topString = graphBoundary.Top.ToString(CultureInfo.CurrentCulture);

                    try
                    {
                        double offset = double.Parse(attributes["round-off"].Value);
                        topString = ConvertFloatingPointData(topString, offset).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (Exception)
                    {
                    }

                    PointF pointTop = MeasureString(marginLeft + graphBoundary.TopPosition,
                                               marginTop + marginTopDistance,
                                               topString,
                                               attributes["textAlignment"].Value,
                                               font);
                    _drawGraphics.DrawString(topString,
                                             font,
                                             brushBlack,
                                             pointTop);
                }
            }
        }

        /// <summary>
        /// Draws a bar whose length is the value mapped onto pixel positions, then optionally the
        /// value text just after its end. The whole body sits in one catch-all that writes the
        /// exception to the console. A failure before Set_GrapgDrawLine draws nothing, and a
        /// failure after it leaves the bar without text.
        /// </summary>
        private void Get_GraphInfo(XmlNode graphNode)
        {
            XmlAttributeCollection attributes = graphNode.Attributes;
            if (attributes == null)
                return;

            try
            {
                int marginLeft = int.Parse(attributes["marginLeft"].Value);
                int marginTop = int.Parse(attributes["marginTop"].Value);
                int graphTop = int.Parse(attributes["graphTop"].Value);
                int graphHeight = int.Parse(attributes["height"].Value);
                // Value text is drawn unless IsValueDrawText is present and not 1.
                int IsValueDrawText = 1;

                try
                {
                    IsValueDrawText = int.Parse(attributes["IsValueDrawText"].Value);
                }
                catch (NullReferenceException)
                {
                }

                Font font;
                // Settings are read from the first child node as well; a node without children
                // throws here and the outer catch abandons the graph.
                XmlAttributeCollection xmlAttributeCollection = graphNode.FirstChild.Attributes;

                string end = String.Empty;

                try
                {
                    end = xmlAttributeCollection["end"].Value;
                }
                catch (Exception)
                {
                }

                string nodeValue = attributes["value"].Value;
                string[] rangeStringArray = new string[0];

                try
                {
                    string rangeString = xmlAttributeCollection["range"].Value;
                    rangeStringArray = rangeString.Split(',');
                }
                catch (Exception)
                {
                }

                try
                {
                    bool.Parse(xmlAttributeCollection["rangeDisplay"].Value);
                }
                catch (NullReferenceException)
                {
                }

                try
                {
                    bool.Parse(xmlAttributeCollection["lowDisplay"].Value);
                }
                catch (NullReferenceException)
                {
                }

                try
                {
                    bool.Parse(xmlAttributeCollection["topDisplay"].Value);
                }
                catch (NullReferenceException)
                {
                }

                // The value is resolved through ValueToString and kept as text for later
                // formatting with round-off.
                float value = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", nodeValue)));
                string strValue = value.ToString(CultureInfo.CurrentCulture);
                SizeF size = new SizeF(0, graphHeight);
                Color graphColor = Color.Empty;
                // The language code derived from the machine's ApVersion and the LanguageTag
                // setting only affects the BMI standard below.
                string LangCode = Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

                try
                {
                    switch (attributes["color"].Value)
                    {
                        case "black":
                            graphColor = Color.Black;
                            break;
                        case "gray":
                            graphColor = Color.Gray;
                            break;
                        case "darkgray":
                            graphColor = Color.DarkGray;
                            break;
                        case "white":
                            graphColor = Color.White;
                            break;
                    }
                }
                catch (NullReferenceException)
                {
                }

                // min, low, top and max are pixel positions read straight from the node, not
                // resolved through ValueToString.
                int min = int.Parse(attributes["min"].Value);

                string strboundary_min = string.Empty;
                string strboundary_low = string.Empty;
                string strboundary_top = string.Empty;
                string strboundary_max = string.Empty;
                string strboundary_std = string.Empty;
                float boundary_min = 0f;
                float boundary_low = 0f;
                float boundary_top = 0f;
                float boundary_max = 0f;
                float boundary_std = 0f;

                // If a boundary attribute is missing or a lookup fails, that boundary and any not
                // yet parsed stay at 0 and drawing continues.
                try
                {
                    strboundary_min = attributes["boundary_min"].Value;
                    strboundary_low = attributes["boundary_low"].Value;
                    strboundary_top = attributes["boundary_top"].Value;
                    strboundary_max = attributes["boundary_max"].Value;

                    boundary_min = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strboundary_min)));
                    boundary_low = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strboundary_low)));
                    boundary_top = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strboundary_top)));
                    boundary_max = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strboundary_max)));

                    // For machine code "Md" and the Edema.Value key, only low and top are divided
                    // by 1000, e.g. 390 becomes 0.39; min and max keep their scale.
                    if (_analysis.Machine.MachineCode.Equals("Md")
                        && attributes["value"].Value.Equals("Edema.Value"))
                    {
                        boundary_low = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strboundary_low))) / 1000;
                        boundary_top = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strboundary_top))) / 1000;
                    }
                }
                catch
                {
                }

                float low = float.Parse(attributes["low"].Value);
                float top1 = float.Parse(attributes["top"].Value);
                float max = float.Parse(attributes["max"].Value);

                // boundary_std is optional; missing, unparsable or zero all lead to the derived
                // standard below.
                try
                {
                    strboundary_std = attributes["boundary_std"].Value;
                    boundary_std = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strboundary_std)));
                }
                catch
                {
                    boundary_std = 0;
                }

                if (boundary_std == 0)
                {
                    // BMI gets a fixed standard of 21 when IsMale is false and the language code
                    // is "KR", otherwise 22; other keys use the midpoint, e.g. low 18.5 and top 25
                    // give 21.75.
                    if (nodeValue.Equals("BodyMassIdx.Value"))
                    {
                        if (!Io.IoCommon.IsMale(_analysis.Gender) && LangCode.Equals("KR"))
                        {
                            boundary_std = 21f;
                        }
                        else
                        {
                            boundary_std = 22f;
                        }
                    }
                    else
                    {
                        boundary_std = (boundary_low + boundary_top) / 2;
                    }
                }

                // The standard pixel position is the midpoint of low and top, e.g. 100 and 200
                // give 150.
                float standardLine = (low + top1) / 2;
                float xposition = Get_xPosition(value, boundary_min, boundary_low, boundary_std, boundary_top, boundary_max, min, low, standardLine, top1, max);
                // The bar starts at marginLeft, graphTop below marginTop, and is xposition wide;
                // pixel positions low, top and max decide its gray band and end mark.
                Set_GrapgDrawLine(marginLeft, marginTop + graphTop, xposition, graphHeight, low, top1, max, 0);

                if (IsValueDrawText == 1)
                {
                    try
                    {
                        // The node's own end suffix is used for the text, or nothing if it has
                        // none.
                        end = attributes["end"].Value;
                    }
                    catch (Exception)
                    {
                        end = string.Empty;
                    }

                    font = CreateFont(attributes["font"].Value,
                                               attributes["textSize"].Value,
                                               attributes["textStyle"].Value);

                    try
                    {
                        // A missing round-off falls back to ConvertFloatingPointData with 0 and a
                        // console note.
                        double offset = double.Parse(attributes["round-off"].Value);
                        strValue = ConvertFloatingPointData(strValue, offset).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException)
                    {
                        Console.Write("NullReferenceException");
                        strValue = ConvertFloatingPointData(strValue, 0).ToString(CultureInfo.CurrentCulture);
                    }

                    strValue = strValue + end;

                    // The text starts 5 units past the bar end and 13 units below marginTop.
                    PointF point = MeasureString(xposition + marginLeft + 5,
                                                            marginTop + 13,
                                                            strValue,
                                                            attributes["textAlignment"].Value,
                                                            font);

                    _drawGraphics.DrawString(strValue, font, new SolidBrush(Color.Black), point);
                }
            }
            catch (Exception eee)
            {
                Console.WriteLine(eee.ToString());
            }
        }

        // 그래프에 선을 표시하는 함수
        private void Set_GrapgDrawLine(float fStartX, float fStartY
                                       , float fEndX
                                       , int lineHeight
                                       , float fPosLow, float fPosHig, float fPosMax
                                       , int kind)
        {
            // Fills a black bar fEndX wide from the start point and overlays marks relative to
            // that start: a 1-unit white stroke 4 units before the end once fEndX reaches fPosMax,
            // and a gray band from fPosLow to the lesser of fEndX and fPosHig once fEndX passes
            // fPosLow.
            SizeF size = new SizeF(fEndX, lineHeight);

            //시작점 설정.
            PointF point = new PointF(fStartX, fStartY);

            //시작점과 넓이을 지정한다.
            RectangleF ret = new RectangleF(point, size);

            //사각형을  그린다
            _drawGraphics.FillRectangle(new SolidBrush(Color.Black), ret);

            // E.g. fPosMax 300 and fEndX 300 draw the white stroke at fStartX + 296.
            if (fEndX >= fPosMax)
            {
                ret = new RectangleF(new PointF(fStartX + fEndX - 4, point.Y), new SizeF(1, lineHeight));
                _drawGraphics.FillRectangle(new SolidBrush(Color.White), ret);
            }

            //시작점과 넓이을 지정한다.
            if (fEndX > fPosLow)
            {
                point = new PointF(fStartX + fPosLow, fStartY);
                if (fEndX > fPosHig)
                {
                    size = new SizeF(fPosHig - fPosLow, lineHeight);
                }
                else
                {
                    size = new SizeF(fEndX - fPosLow, lineHeight);
                }

                ret = new RectangleF(point, size);

                //사각형을  그린다
                _drawGraphics.FillRectangle(new SolidBrush(Color.Gray), ret);
            }
        }

        /// <summary>
        /// Maps a value to a pixel position piecewise-linearly: below fLow it scales fMin..fLow
        /// onto xMin..xLow, from fLow to fHig inclusive onto xLow..xHig, and above fHig onto
        /// xHig..xMax. E.g. fVal 22 with fLow 18.5, fHig 25, xLow 100 and xHig 200 gives 3.5 / 6.5
        /// * 100 + 100, about 153.8.
        /// </summary>
        private float Get_xPosition(float fVal,
                                float fMin, float fLow, float fStd, float fHig, float fMax,
                                float xMin, float xLow, float xStd, float xHig, float xMax)
        {
            float result = 0;

            if (fVal < fLow)
            {
                result = ((fVal - fMin) / (fLow - fMin)) * (xLow - xMin) + xMin;
            }
            else if (fVal <= fHig)
            {
                result = ((fVal - fLow) / (fHig - fLow)) * (xHig - xLow) + xLow;
            }
            else
            {
                result = ((fVal - fHig) / (fMax - fHig)) * (xMax - xHig) + xHig;
            }

            // The result is clamped to at least xMin + 10, so a value at or below fMin still
            // yields a short visible bar, and to at most xMax.
            if (result < xMin + 10)
            {
                result = xMin + 10;
            }


            if (result > xMax)
            {
                result = xMax;
            }

            return result;
        }

        /// <summary>
        /// Draws a standard bar graph: black background, four segments sized from the GraphBoundary
        /// positions, scale labels and the value text at the bar's right end. Some machine codes,
        /// versions and keys are drawn by ParseNodeGraph_NewBMI or ParseNodeGraph_NewVFL instead.
        /// </summary>
        private void ParseNodeGraph(XmlNode graphNode)
        {
            XmlAttributeCollection attributes = graphNode.Attributes;
            if (attributes == null)
            {
                return;
            }

            // For machine code "Md" this method always hands off and returns: "CN0113" uses
            // ParseNodeGraph_NewBMI with 13 for every key, and any other version sends
            // WaistHipRatio.Level to ParseNodeGraph_NewVFL and the rest to ParseNodeGraph_NewBMI
            // with 10.
            if (_analysis.Machine.MachineCode.Equals("Md"))
            {
                if (_analysis.Machine.ApVersion.Equals("CN0112"))
                {
                    if (attributes["value"].Value.Equals("WaistHipRatio.Level"))
                    {
                        ParseNodeGraph_NewVFL(graphNode);
                        return;
                    }

                    ParseNodeGraph_NewBMI(graphNode, 10);
                }
                else if (_analysis.Machine.ApVersion.Equals("CN0113"))
                {
                    ParseNodeGraph_NewBMI(graphNode, 13);
                }
                else
                {
                    if (attributes["value"].Value.Equals("WaistHipRatio.Level"))
                    {
                        ParseNodeGraph_NewVFL(graphNode);
                        return;
                    }

                    ParseNodeGraph_NewBMI(graphNode, 10);
                }
                return;
            }
            else if (Util.Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) >= 2)
            {
                // From algorithm version 2, BMI and weight always go to ParseNodeGraph_NewBMI, and
                // body-fat rate does so only when the program zone code is 3; everything else
                // falls through to the standard drawing.
                if (attributes["value"].Value.Equals("BodyMassIdx.Value"))
                {
                    ParseNodeGraph_NewBMI(graphNode);
                    return;
                }   
                else if (attributes["value"].Value.Equals("Weight.Value"))
                {
                    ParseNodeGraph_NewBMI(graphNode);
                    return;
                }
                else if (attributes["value"].Value.Equals("BodyFatRate.Value"))
                {
                    if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                    {
                        ParseNodeGraph_NewBMI(graphNode);
                        return;
                    }
                }  
            }

            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            int graphTop = int.Parse(attributes["graphTop"].Value);
            int graphHeight = int.Parse(attributes["height"].Value);

            Font font = CreateFont(attributes["font"].Value,
                                        attributes["textSize"].Value,
                                        attributes["textStyle"].Value);

            string end = string.Empty;

            try
            {
                end = attributes["end"].Value;
            }
            catch (Exception)
            {
            }

            Color graphColor = Color.Empty;

            try
            {
                switch (attributes["color"].Value)
                {
                    case "black":
                        graphColor = Color.Black;
                        break;
                    case "gray":
                        graphColor = Color.Gray;
                        break;
                    case "darkgray":
                        graphColor = Color.DarkGray;
                        break;
                    case "white":
                        graphColor = Color.White;
                        break;
                }
            }
            catch (NullReferenceException)
            {
            }

            // A boundary whose Value is exactly zero draws nothing, not even the scale labels.
            GraphBoundary graphBoundary = GraphBoundary.CreateGraphBoundary(this, attributes);

            if (graphBoundary.Value == Decimal.Zero)
            {
                return;
            }

            string value = attributes["value"].Value;

            // Phase angle in zone 3 is skipped for machine code "Mi" with no phase-angle value;
            // otherwise its Min, Low, Standard, Top and Max come from gGLOBAL_VAR for "JP0301" and
            // from the fixed values 2, 6, 7, 8 and 12 for other versions.
            if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) && value.Equals("PhaseangleQuantity"))
            {
                if (_analysis.Machine.MachineCode.Equals("Mi") && _analysis.PhaseangleQuantity == Decimal.Zero)
                {
                    return;
                }

                if (_analysis.Machine.ApVersion.Equals("JP0301"))
                {
                    graphBoundary.Min = gGLOBAL_VAR.Phaseangle_BoundaryMin;
                    graphBoundary.Low = gGLOBAL_VAR.Phaseangle_BoundaryLow;
                    graphBoundary.Standard = gGLOBAL_VAR.Phaseangle_BoundaryStd;
                    graphBoundary.Top = gGLOBAL_VAR.Phaseangle_BoundaryTop;
                    graphBoundary.Max = gGLOBAL_VAR.Phaseangle_BoundaryMax;
                }
                else
                {
                    graphBoundary.Min = 2M;
                    graphBoundary.Low = 6M;
                    graphBoundary.Standard = 7M;
                    graphBoundary.Top = 8M;
                    graphBoundary.Max = 12M;
                }
            }

            // Scale labels come from the first child node and are drawn before the bar, using the
            // possibly overridden boundary values.
            ParseNodeGradation(graphNode.FirstChild, marginLeft, marginTop, graphBoundary);

            // The full bar width from GetGraphWidth is filled black first; the segments below are
            // drawn over it.
            SizeF size = new SizeF(graphBoundary.GetGraphWidth(), graphHeight);
            PointF point = new PointF(marginLeft, marginTop + graphTop);
            RectangleF ret = new RectangleF(point, size);

            _drawGraphics.FillRectangle(new SolidBrush(Color.Black), ret);

            // The WaistHipRatio.Level key is drawn by VflGraphDraw, which gets the background
            // geometry, instead of by the segments.
            if (attributes["value"].Value.Equals("WaistHipRatio.Level"))
            {
                VflGraphDraw(point, graphBoundary, graphHeight, size, end, marginTop, graphTop, attributes, font);
                return;
            }

            //  make first rect range min-low
            RectangleF minLowRect = new RectangleF(point, new SizeF(graphBoundary.MinPosition, graphHeight));

            // point and size track where the next segment starts and how much width remains after
            // each segment.
            point.X += minLowRect.Width;
            size.Width -= minLowRect.Width;

            //  make second rect range low-top
            RectangleF lowTopRect = new RectangleF(point, new SizeF(graphBoundary.LowPosition - graphBoundary.MinPosition, graphHeight));
            // A segment that would fill or exceed the remaining width takes only what remains,
            // e.g. remaining 120 and nominal 150 give 120, leaving 0.
            lowTopRect.Width = (size.Width - lowTopRect.Width) <= 0 ? size.Width : lowTopRect.Width;

            point.X += lowTopRect.Width;
            size.Width -= lowTopRect.Width;

            //  make third rect range top-max
            RectangleF topMaxRect = new RectangleF(point, new SizeF(graphBoundary.TopPosition - graphBoundary.LowPosition, graphHeight));
            // E.g. total 300 with MinPosition 30, LowPosition 120 and TopPosition 210 gives widths
            // 30, 90 and 90, leaving 90 for the last segment; with total 150 the third segment
            // shrinks to 30 and the last gets 0.
            topMaxRect.Width = (size.Width - topMaxRect.Width) <= 0 ? size.Width : topMaxRect.Width;

            point.X += topMaxRect.Width;
            size.Width -= topMaxRect.Width;

            //  make fourth rect range max-
            size = new SizeF(size.Width, graphHeight);
            RectangleF maxRect = new RectangleF(point, size);

            // Without a color attribute, the segment from LowPosition to TopPosition is dark gray
            // and the others black; a recognised color paints all four alike, and an unknown name
            // counts as none.
            if (graphColor == Color.Empty)
            {
                _drawGraphics.FillRectangle(new SolidBrush(Color.Black), minLowRect);

                _drawGraphics.FillRectangle(new SolidBrush(Color.Black), lowTopRect);

                _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), topMaxRect);

                _drawGraphics.FillRectangle(new SolidBrush(Color.Black), maxRect);
            }
            else
            {
                _drawGraphics.FillRectangle(new SolidBrush(graphColor), minLowRect);
                _drawGraphics.FillRectangle(new SolidBrush(graphColor), lowTopRect);
                _drawGraphics.FillRectangle(new SolidBrush(graphColor), topMaxRect);
                _drawGraphics.FillRectangle(new SolidBrush(graphColor), maxRect);
            }

            string strValue = string.Empty;

            strValue = graphBoundary.Value.ToString(CultureInfo.CurrentCulture);

            try
            {
                // A missing round-off falls back to ConvertFloatingPointData with 0 and a console
                // note; the end suffix is then appended.
                double offset = double.Parse(attributes["round-off"].Value);
                strValue = ConvertFloatingPointData(strValue, offset).ToString(CultureInfo.CurrentCulture);
            }
            catch (NullReferenceException)
            {
                Console.Write("NullReferenceException");
                strValue = ConvertFloatingPointData(strValue, 0).ToString(CultureInfo.CurrentCulture);
            }

            strValue = strValue + end;

            // The value text is anchored at the right edge of the last segment, 3 units above the
            // bar's top.
            PointF markerPoint = MeasureString(maxRect.X + maxRect.Width,
                                                        marginTop + graphTop - 3,
                                                        strValue,
                                                        attributes["textAlignment"].Value,
                                                        font);
            bool isNotValue = false;

            try
            {
                // NotValue set to true suppresses the value text; the bar and scale are still
                // drawn.
                isNotValue = bool.Parse(attributes["NotValue"].Value);
            }
            catch (NullReferenceException)
            {
            }

            if (!isNotValue)
                _drawGraphics.DrawString(strValue, font, new SolidBrush(Color.Black), markerPoint);
        }
    }
}
