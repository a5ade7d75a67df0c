/*
 * Draws the phase-angle table, the grade markers and the bar graphs of an analysis sheet onto the
 * shared _drawGraphics surface, using data from _analysis. Each method takes an XML layout node
 * and reads its position, font and alignment from that node's attributes. Most data values come
 * from wrapping an attribute's name as a double-brace placeholder and passing it through
 * ValueToString. Markers are placed by comparing a value with its boundaries and adding the chosen
 * attribute's offset to marginLeft before the text is drawn. ParseNodeGraph picks a drawing path
 * by machine code and algorithm version; its classic path and ParseNodeGraph_NewVFL draw the
 * gradation scale through ParseNodeGradation before the bar itself. An optional attribute that is
 * missing falls back to a default through a caught NullReferenceException; a required one that is
 * missing makes the method throw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Util;

using System.Xml;
using System.Reflection;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet_ALL
    {
        /// <summary>
        /// Draws a table of phase-angle readings: a header row with "Freq" and one column per
        /// frequency that has data, then one row for each of four electrode pairs, then a
        /// horizontal rule under the header and a vertical rule after the label column.
        /// </summary>
        internal void ParseNodePhaseAngle_BC560M(XmlNode reactanceNode)
        {
            var attributeCollection = reactanceNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }

            // These attributes are required; if one is missing, the Value access throws and
            // nothing is drawn.
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);
            int gap;
            // Any failure, whether the attribute is missing or its text is not a number, gives the
            // default row spacing of 20.
            try{
                gap = int.Parse(attributeCollection["gap"].Value);
            }catch(Exception){
                gap = 20;
            }

            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            var brush = new SolidBrush(Color.Black);
            // optimizeSpace is the x offset of the next column from marginLeft. It starts at 24
            // for CENTER and at -5 for any other alignment, and each data row resets it to the
            // same start.
            int optimizeSpace = 24;
            if (attributeCollection["textAlignment"].Value.Equals("CENTER"))
            {
                optimizeSpace = 24;
            }
            else
            {
                optimizeSpace = -5;
                
            }

            
            // Matches a run of digits followed by K, k, M or m inside a property name, which is
            // taken as a frequency token.
            Regex rx = new Regex ("([0-9]+(K|k|M|m))", RegexOptions.Singleline); 
            PhaseAngle phaseAngle = _analysis.PhaseAngle;
            List<string> phaseTitleList = new List<string>();
            foreach (PropertyInfo property in phaseAngle.GetType().GetProperties())
            {
                if (!string.IsNullOrEmpty(property.Name))
                {
                    string value = property.GetValue(phaseAngle)?.ToString();
                    // Skips properties whose value is null, empty or "0", so only frequencies that
                    // hold a reading become columns.
                    if (!(string.IsNullOrEmpty(value) || value.Equals("0")))
                    {
                        // For a property whose name contains 50k, the match is "50k". Names with
                        // no such token add nothing.
                        string findValue = rx.Match(property.Name).Value;
                        if (!string.IsNullOrEmpty(findValue))
                            phaseTitleList.Add(findValue);
                    }
                }
            }

            // The same frequency appears in the names of several electrode pairs, so duplicates
            // are removed. The first occurrence of each token keeps its place.
            phaseTitleList = phaseTitleList.Distinct().ToList();

                string languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

            List<string> labelList = new List<string>(); 
                labelList.Add("Freq");
                
            // The header row is "Freq" followed by the frequency tokens, and every data row uses
            // the same column order.
            labelList.AddRange(phaseTitleList);
            
            int index=0;
            foreach (string name in labelList)
            {
                if(name==null){
                    continue;
                }
                var pointF = MeasureString(marginLeft+optimizeSpace, marginTop, name,  attributeCollection["textAlignment"].Value, valueFont);
                // Only the "Freq" label keeps its case. Frequency headers are upper-cased, so
                // "50k" is drawn as "50K".
                if(index==0){
                    _drawGraphics.DrawString(name, valueFont, brush, pointF);
                }else{
                    _drawGraphics.DrawString(name.ToUpper(), valueFont, brush, pointF);
                }
                // With CENTER, every column is 52 wide. Otherwise the first column is 82 wide and
                // the rest are 52, so three frequencies give offsets -5, 77, 129 and 181, and the
                // run ends at 233.
                if (attributeCollection["textAlignment"].Value.Equals("CENTER"))
                {
                    optimizeSpace+=52;
                }
                else
                {
                    if(index==0){
                        optimizeSpace+=82;
                    }else{
                        optimizeSpace+=52;
                    }
                }
                
                index++;
            }
            // Item1 is the label drawn in the first column, and Item2 is the prefix of the
            // PhaseAngle property names for that pair.
            List<Tuple<string,string>> nameList = new List<Tuple<string,string>>();
            nameList.Add(new Tuple<string, string>("RA-LA","RightHandLeftHand"));
            nameList.Add(new Tuple<string, string>("LA-LL","LeftHandLeftFoot"));
            nameList.Add(new Tuple<string, string>("RA-RL","RightHandRightFoot"));
            nameList.Add(new Tuple<string, string>("RL-LL","RightFootLeftFoot"));

            // drawLineHeight moves down by gap before each row, so the first data row sits at
            // marginTop + gap and the fourth at marginTop + 4 × gap.
            int drawLineHeight = marginTop;
            foreach (Tuple<string,string> tp in nameList)
            {
                List<string> valueList = new List<string>();
                valueList.Add(tp.Item1);
                valueList.AddRange(phaseTitleList);

                if (attributeCollection["textAlignment"].Value.Equals("CENTER"))
                {
                    optimizeSpace = 24;
                }
                else
                {
                    optimizeSpace = -5;
                    
                }

                drawLineHeight += gap;
                for(int i=0; i < valueList.Count; i++){
                    string value = valueList[i];
                    if(i!=0){
                        // The property name is the pair prefix plus the frequency token, for
                        // example RightHandLeftHand50k. Each pair must have a property for every
                        // token in phaseTitleList, or GetProperty returns null and the call
                        // throws.
                        value = phaseAngle.GetType().GetProperty(tp.Item2+value).GetValue(phaseAngle, null).ToString();

                        // Stored readings are tenths, so a stored 123 is shown as "12.3".
                        value=string.Format("{0:0.0}", ((float.Parse(value))/10f));
                    }

                    var pointF = MeasureString(marginLeft+optimizeSpace, drawLineHeight, value, attributeCollection["textAlignment"].Value, valueFont);
                    _drawGraphics.DrawString(value, valueFont, brush, pointF);

                    if (attributeCollection["textAlignment"].Value.Equals("CENTER"))
                    {
                        optimizeSpace+=52;
                    }
                    else
                    {
                        if(i==0){
                            optimizeSpace+=82;
                        }else{
                            optimizeSpace+=52;
                        }
                    }
                }
            }

            // The rule under the header runs to the offset left after the last column of the last
            // row, so it matches the table width. For non-CENTER layouts it starts 10 pixels
            // further left.
            if (attributeCollection["textAlignment"].Value.Equals("CENTER"))
            {
                _drawGraphics.DrawLine(new Pen (Color.Black),marginLeft,marginTop+19,marginLeft+optimizeSpace,marginTop+19);
            }
            else
            {
                _drawGraphics.DrawLine(new Pen (Color.Black),marginLeft-10,marginTop+19,marginLeft+optimizeSpace,marginTop+19);
            }
            // The vertical separator sits 58 pixels right of marginLeft and reaches 25 pixels
            // below the top of the last row.
            _drawGraphics.DrawLine(new Pen (Color.Black),marginLeft+58,marginTop,marginLeft+58,drawLineHeight+25);
        }

        /// <summary>
        /// Draws the text attribute at one of four horizontal offsets, chosen by where the value
        /// falls against boundary_low, boundary_top and boundary_topmax.
        /// </summary>
        internal void ParseNodeFatGrade(XmlNode fatGradeNode)
        {
            var attributeCollection = fatGradeNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);

            // The format's doubled braces are escapes, so an attribute value X becomes the string
            // {{X}} before ValueToString resolves it. The result must parse as a decimal.
            var value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["value"].Value)));
            var boundaryMin = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_min"].Value)));
            var boundaryLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_low"].Value)));
            var boundaryTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_top"].Value)));
            var boundaryTopMax = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_topmax"].Value)));
            var boundaryMax = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_max"].Value)));
            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            var text = attributeCollection["text"].Value;

            // Below low gives underweight. From low to top inclusive gives standard. Above top up
            // to topmax inclusive gives overweight. Anything above topmax gives fatness.
            if (value < boundaryLow)
            {
                marginLeft += int.Parse(attributeCollection["underweight"].Value);
            }
            else if (boundaryLow <= value && value <= boundaryTop)
            {
                marginLeft += int.Parse(attributeCollection["standard"].Value);
            }
            else if (boundaryTop < value && value <= boundaryTopMax)
            {
                marginLeft += int.Parse(attributeCollection["overweight"].Value);
            }
            else if (boundaryTopMax <= value)
            {
                marginLeft += int.Parse(attributeCollection["fatness"].Value);
            }

            var pointF = MeasureString(marginLeft, marginTop, text, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(text, valueFont, new SolidBrush(Color.Black), pointF);
        }

        /// <summary>
        /// Places the text at a balance, weak-imbalance or imbalance offset. The boundaries are
        /// read from two values named by the boundary attribute with ".Low" and ".Top" appended.
        /// </summary>
        internal void ParseNodeBodyBalance(XmlNode bodyBalanceNode)
        {
            var attributeCollection = bodyBalanceNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);

            var value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["value"].Value)));
            var boundaryLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary"].Value + ".Low")));
            var boundaryTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary"].Value + ".Top")));
            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            var text = attributeCollection["text"].Value;

            // The weak band reaches down to 2×low−2 and up to 2×top−2. For example, low 1.5 and
            // top 2.5 give balance in [1.5, 2.5], weak imbalance in [1.0, 1.5) or (2.5, 3.0], and
            // imbalance below 1.0 or above 3.0.
            if (boundaryLow <= value && value <= boundaryTop)
            {
                marginLeft += int.Parse(attributeCollection["balance"].Value);
            }
            else if (boundaryLow - (new decimal(2) - boundaryLow) <= value && value < boundaryLow || boundaryTop < value && value <= boundaryTop + (boundaryTop - new decimal(2)))
            {
                marginLeft += int.Parse(attributeCollection["weakImbalance"].Value);
            }
            else if (value < boundaryLow - (new decimal(2) - boundaryLow) || boundaryTop + (boundaryTop - new decimal(2)) < value)
            {
                marginLeft += int.Parse(attributeCollection["Imbalance"].Value);
            }

            var pointF = MeasureString(marginLeft, marginTop, text, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(text, valueFont, new SolidBrush(Color.Black), pointF);
        }

        /// <summary>
        /// Uses the same three-band placement as ParseNodeBodyBalance, but the low and top
        /// boundaries come from separate boundary_low and boundary_top attributes.
        /// </summary>
        internal void ParseNodeBodyBalanceType2(XmlNode bodyBalanceNode)
        {
            var attributeCollection = bodyBalanceNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);

            var value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["value"].Value)));
            var boundaryLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_low"].Value)));
            var boundaryTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_top"].Value)));
            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            var text = attributeCollection["text"].Value;

            if (boundaryLow <= value && value <= boundaryTop)
            {
                marginLeft += int.Parse(attributeCollection["balance"].Value);
            }
            else if (boundaryLow - (new decimal(2) - boundaryLow) <= value && value < boundaryLow || boundaryTop < value && value <= boundaryTop + (boundaryTop - new decimal(2)))
            {
                marginLeft += int.Parse(attributeCollection["weakImbalance"].Value);
            }
            else if (value < boundaryLow - (new decimal(2) - boundaryLow) || boundaryTop + (boundaryTop - new decimal(2)) < value)
            {
                marginLeft += int.Parse(attributeCollection["Imbalance"].Value);
            }

            var pointF = MeasureString(marginLeft, marginTop, text, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(text, valueFont, new SolidBrush(Color.Black), pointF);
        }

        /// <summary>
        /// Draws the resolved value itself, not a text attribute. Its x and y offsets are chosen by
        /// a grade from 1 to 3, and nothing is drawn when the value is zero.
        /// </summary>
        internal void ParseNodeBodyBalanceTypeEdema(XmlNode bodyBalanceNode)
        {
            var attributeCollection = bodyBalanceNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);

            var value = ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["value"].Value));

            // The grade attribute is passed to ValueToString as written, without the brace
            // wrapping, and the result must parse as an int.
            var grade = int.Parse(ValueToString(attributeCollection["grade"].Value));

            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            // A value that parses to zero draws nothing. The font is already created at this
            // point.
            if (float.Parse(value) == 0)
            {
                return;
            }

            // Grade 1 uses the Optimal offsets, 2 the Boundary offsets and 3 the Over offsets. Any
            // other grade draws at the base margins.
            if (grade == 1)
            {
                marginLeft += int.Parse(attributeCollection["OptimalX"].Value);
                marginTop += int.Parse(attributeCollection["OptimalY"].Value);
            }
            else if (grade == 2)
            {
                marginLeft += int.Parse(attributeCollection["BoundaryX"].Value);
                marginTop += int.Parse(attributeCollection["BoundaryY"].Value);
            }
            else if(grade == 3)
            {
                marginLeft += int.Parse(attributeCollection["OverX"].Value);
                marginTop += int.Parse(attributeCollection["OverY"].Value);
            }

            var pointF = MeasureString(marginLeft, marginTop, value, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(value, valueFont, new SolidBrush(Color.Black), pointF);
        }

        /// <summary>
        /// Places the text attribute at an under, optimal or over offset. The offset is chosen from
        /// a one-character grade when one is available, and otherwise by comparing the value with
        /// its boundaries. Some value names replace the boundaries or hide the marker.
        /// </summary>
        internal void ParseNodeGraphBalance(XmlNode bodyBalanceNode)
        {
            var attributeCollection = bodyBalanceNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);

            decimal value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["value"].Value)));
            decimal boundaryLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_low"].Value)));
            decimal boundaryTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_top"].Value)));
            string gradeString = string.Empty;
            int gradeIndex=0;
            try{
                // The grade attribute is optional. gradeIndex picks one character of the resolved
                // grade and defaults to 0; for example, grade "213" with gradeIndex 2 gives "3".
                gradeString = ValueToString(attributeCollection["grade"].Value);
                if(attributeCollection["gradeIndex"] != null){
                    gradeIndex = int.Parse(attributeCollection["gradeIndex"].Value);
                }
                gradeString = gradeString.Substring(gradeIndex,1);
            }catch(NullReferenceException){
                gradeString = string.Empty;
            }

            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            var text = attributeCollection["text"].Value;

            int selectFat = 0;

            // These names override the boundaries from the attributes or hide the marker. Most of
            // them return without drawing when the value is zero or negative.
            string valueAttribute = attributeCollection["value"].Value;
            if(valueAttribute == "WaistHipRatio.Level")
            {
                // Fixed boundaries of 5 to 8 apply to this level. The grade branch below still
                // takes priority when a grade character exists.
                boundaryLow = 5;
                boundaryTop = 8;

                // 値をチェックして表示/非表示を決める
                if(value <= 0)
                {
                    return;
                }
            }
            else if(valueAttribute == "WaistMeasurement")
            {
                // Waist boundaries depend on gender: 50 to 85 when IoCommon.IsMale holds, and 50
                // to 90 otherwise.
                if(IoCommon.IsMale(_analysis.Gender))
                {
                    boundaryLow = 50;
                    boundaryTop = 85;
                }
                else
                {
                    boundaryLow = 50;
                    boundaryTop = 90;
                }

                // 値をチェックして表示/非表示を決める
                if(value <= 0)
                {
                    return;
                }
            }
            else if (valueAttribute == "WaistHipRatio.Value")
            {
                // Uses the waist-hip ratio when it is positive, and otherwise the visceral fat
                // ratio when that is positive. The chosen one replaces value and both boundaries.
                // If neither is positive, nothing is drawn.
                if (_analysis.WaistHipRatio.Value > 0)
                {
                    selectFat = 1;
                } 
                else if (_analysis.VisFatRatio.Value > 0)
                {
                    selectFat = 2;
                }

                // 測定不可時は非表示
                if (selectFat == 1)
                {
                    boundaryLow = _analysis.WaistHipRatio.BoundaryLow;
                    boundaryTop = _analysis.WaistHipRatio.BoundaryTop;
                    value = _analysis.WaistHipRatio.Value;
                }
                else if (selectFat == 2)
                {
                    boundaryLow = _analysis.VisFatRatio.BoundaryLow;
                    boundaryTop = _analysis.VisFatRatio.BoundaryTop;
                    value = _analysis.VisFatRatio.Value;
                }
                else
                {
                    return;
                }
            }
            // ICW値
            else if(valueAttribute == "IntCellWater.Value")
            {
                // 値をチェックして表示/非表示を決める
                if(value <= 0)
                {
                    return;
                }
            }
            else if(valueAttribute == "ExtCellWater.Value")
            {
                // 値をチェックして表示/非表示を決める
                if(value <= 0)
                {
                    return;
                }
            }
            // 浮腫率
            else if(valueAttribute == "Edema.ArmLeftValue" || 
                    valueAttribute == "Edema.ArmRightValue" ||
                    valueAttribute == "Edema.LegLeftValue" || 
                    valueAttribute == "Edema.LegRightValue" || 
                    valueAttribute == "Edema.TrunkValue")
            {
                // 値をチェックして表示/非表示を決める
                if(value <= 0)
                {
                    return;
                }
            }
            // 内臓脂肪面積
            else if (valueAttribute == "VisFatArea.Value")
            {
                // 値をチェックして表示/非表示を決める
                if (value <= 0)
                {
                    return;
                }
            }
            else if(valueAttribute == "PhaseangleQuantity")
            {
                // The phase-angle quantity uses fixed boundaries of 6 to 8 and is hidden at zero
                // or below.
                boundaryLow = (decimal)6;
                boundaryTop = (decimal)8;
                if(value <= 0)
                {
                    return;
                }
            }

            // Without a grade, the boundaries decide, and both ends count as optimal. With a
            // grade, "1" means under, "3" means over and any other character means optimal,
            // whatever the value is.
            if (gradeString == null || 
                gradeString == string.Empty)
            {
                if (boundaryLow <= value && value <= boundaryTop)
                {
                    marginLeft += int.Parse(attributeCollection["optimal"].Value);
                }
                else if (value < boundaryLow)
                {
                    marginLeft += int.Parse(attributeCollection["under"].Value);
                }
                else if (value > boundaryTop)
                {
                    marginLeft += int.Parse(attributeCollection["over"].Value);
                }
            }
            else if(gradeString.Equals("1"))
            {
                marginLeft += int.Parse(attributeCollection["under"].Value);
            }
            else if(gradeString.Equals("3"))
            {
                marginLeft += int.Parse(attributeCollection["over"].Value);
            }
            else
            {
                marginLeft += int.Parse(attributeCollection["optimal"].Value);
            }

            var pointF = MeasureString(marginLeft, marginTop, text, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(text, valueFont, new SolidBrush(Color.Black), pointF);
        }

        /// <summary>
        /// Draws the numeric scale above a bar graph. It can draw either a label at every Margin
        /// step or only the Low and Top boundary labels at their positions.
        /// </summary>
        private void ParseNodeGradation(XmlNode gradationNode, int marginLeft, int marginTop, GraphBoundary graphBoundary)
        {
            var attributeCollection = gradationNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }

            // Each display flag is optional. A missing attribute keeps its default: rangeDisplay
            // true, lowDisplay and topDisplay false. Text that is not a bool still throws.
            bool rangeDisplay = true;
            try
            {
                rangeDisplay = bool.Parse(attributeCollection["rangeDisplay"].Value);
            }
            catch (NullReferenceException) { }

            bool lowDisplay = false;
            try
            {
                lowDisplay = bool.Parse(attributeCollection["lowDisplay"].Value);
            } catch (NullReferenceException) { }

            bool topDisplay = false;
            try
            {
                topDisplay = bool.Parse(attributeCollection["topDisplay"].Value);
            } catch (NullReferenceException) { }

            var lst = new List<decimal>();
            // Integer division gives the number of Margin-wide steps across the graph; for
            // example, MaxPosition 200 and Margin 20 give 10.
            int num = graphBoundary.MaxPosition / graphBoundary.Margin;
            try
            {
                // More than two comma-separated items are taken as an explicit list of labels.
                // Otherwise the first two items are a start and a step, so a range attribute must
                // have at least two items.
                var rangeList = attributeCollection["range"].Value.Split(',');
                if(rangeList.Length > 2){
                    lst.AddRange(rangeList.Select(decimal.Parse));
                }else{
                    int rangeValue = int.Parse(rangeList[0]);
                    int rangeIncrease = int.Parse(rangeList[1]);
                    // With range "0,5" and num 10, the labels are 0, 5, 10 and so on up to 45.
                    lst.AddRange(Enumerable.Range(0, num).Select(x => rangeValue+(rangeIncrease*x)).Select(dummy => (decimal)dummy));
                }
            }
            catch (NullReferenceException)
            {
                // Without a range attribute, labels are spread between the boundaries. LowPosition
                // must be at least Margin, and TopPosition must be at least one Margin below
                // MaxPosition, or the decimal division by zero throws.
                int interval1 = graphBoundary.Margin;
                int lowLine = graphBoundary.LowPosition / interval1;
                int topLine = graphBoundary.MaxPosition / interval1 - graphBoundary.TopPosition / interval1;

                decimal span = 0;
                // Example: Min 10, Low 40, LowPosition 60, Margin 20 give lowLine 3 and span 10,
                // which adds 20, 30, then 40. Min itself is not added. With Top 60, Max 100,
                // TopPosition 120 and MaxPosition 200, topLine is 4 and the tail is 70, 80, 90,
                // 100.
                span = (graphBoundary.Low - graphBoundary.Min) / lowLine;
                for (int i = 1; i < lowLine; i++)
                {
                    lst.Add(graphBoundary.Min + (span * i));
                }
                lst.Add(graphBoundary.Low);
                lst.Add(graphBoundary.Standard);
                lst.Add(graphBoundary.Top);
                span = (graphBoundary.Max - graphBoundary.Top) / topLine;
                for (int i = 1; i < topLine; i++)
                {
                    lst.Add(graphBoundary.Top + (span * i));
                }
                lst.Add(graphBoundary.Max);
            }

            // When any font attribute is missing, the system default font is used.
            var font = SystemFonts.DefaultFont;
            try
            {
                font = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            }
            catch (NullReferenceException) { }

            // The first label is placed one Margin right of marginLeft, not at marginLeft, and
            // each later label moves one Margin further.
            int interval = graphBoundary.Margin;
            // All scale labels sit 2 pixels below marginTop.
            const int albcAdj = 2;
            var brush = new SolidBrush(Color.Black);
            if (rangeDisplay)
            {
                foreach (var data in lst)
                {
                    string dataString = data.ToString(CultureInfo.CurrentCulture);
                    try
                    {
                        // round-off is optional. When it is missing, the decimal's current-culture
                        // text is drawn unchanged.
                        double exVal = double.Parse(attributeCollection["round-off"].Value);
                        dataString = (ConvertFloatingPointData(dataString, exVal)).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException) { }

                    var pointF = MeasureString(marginLeft + interval, marginTop + albcAdj, dataString, attributeCollection["textAlignment"].Value, font);
                    _drawGraphics.DrawString(dataString.ToString(), font, brush, pointF);
                    interval += graphBoundary.Margin;
                }
                try
                {
                    // The optional end label is always centred one Margin past the last range
                    // label.
                    string dataString = attributeCollection["end"].Value;
                    var pointF = MeasureString(marginLeft + interval, marginTop + albcAdj, dataString, "CENTER" , font);
                    _drawGraphics.DrawString(dataString, font, brush, pointF);
                }
                catch (NullReferenceException) { }
            }
            else
            {
                // Without range labels, only the Low and Top boundary values are drawn, each at
                // its own position. Here any failure while applying round-off leaves the unrounded
                // text.
                if (lowDisplay)
                {
                    string dataString = graphBoundary.Low.ToString(CultureInfo.CurrentCulture);
                    try
                    {
                        double exVal = double.Parse(attributeCollection["round-off"].Value);
                        dataString = (ConvertFloatingPointData(dataString, exVal)).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (Exception) { }

                    var pointF = MeasureString(marginLeft + graphBoundary.LowPosition, marginTop + albcAdj, dataString, attributeCollection["textAlignment"].Value, font);
                    _drawGraphics.DrawString(dataString, font, brush, pointF);
                }
                if (topDisplay)
                {
                    string dataString = graphBoundary.Top.ToString(CultureInfo.CurrentCulture);
                    try
                    {
                        double exVal = double.Parse(attributeCollection["round-off"].Value);
                        dataString = (ConvertFloatingPointData(dataString, exVal)).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (Exception) { }

                    var pointF = MeasureString(marginLeft + graphBoundary.TopPosition, marginTop + albcAdj, dataString, attributeCollection["textAlignment"].Value, font);
                    _drawGraphics.DrawString(dataString, font, brush, pointF);
                }
            }
        }

        /// <summary>
        /// Draws a horizontal bar graph with its scale and value label. For Md machines, and for
        /// BMI or weight on algorithm version 2 and later, it hands the node to another graph
        /// routine instead.
        /// </summary>
        private void ParseNodeGraph(XmlNode graphNode)
        {
            var attributeCollection = graphNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }

            //MDタイプスワイプ時は機種によって出力方法を切り替える
            if (_analysis.Machine.MachineCode.Equals("Md"))
            {
                if (attributeCollection["value"].Value.Equals("WaistHipRatio.Level"))
                {
                    ParseNodeGraph_NewVFL(graphNode);
                
                    return;
                }
                //処理を変更してBMIと処理を共通化
                ParseNodeGraph_NewBMI(graphNode, 10);
                return;
                
            }

            // Only BodyMassIdx.Value and Weight.Value leave the classic path for these versions.
            // All other values are drawn below.
            if (Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) >= 2)
                {
                if (attributeCollection["value"].Value.Equals("BodyMassIdx.Value") ||
                    attributeCollection["value"].Value.Equals("Weight.Value"))
                {
                        ParseNodeGraph_NewBMI(graphNode);

                        return;
                    }
                }

            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);
            var graphTop = int.Parse(attributeCollection["graphTop"].Value);
            var height = int.Parse(attributeCollection["height"].Value);
            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            // end is an optional suffix added to the value label and stays empty when the
            // attribute is missing.
            string end = string.Empty;
            try
            {
                end = attributeCollection["end"].Value;
            }
            catch (Exception) { }

            // Only black, gray, darkgray and white are recognised. A missing or unknown color
            // leaves Color.Empty, which selects the default black and dark-gray segment colouring.
            Color color = Color.Empty;
            try
            {
                switch (attributeCollection["color"].Value)
                {
                    case "black":
                        color = Color.Black;
                        break;
                    case "gray":
                        color = Color.Gray;
                        break;
                    case "darkgray":
                        color = Color.DarkGray;
                        break;
                    case "white":
                        color = Color.White;
                        break;
                }   
            }            
            catch (NullReferenceException) { }
            
            // A zero value draws nothing at all, not even the scale.
            var graphBoundary = GraphBoundary.CreateGraphBoundary(this, attributeCollection);
            if (graphBoundary.Value == 0)
            {
                return;
            }

            // The first child node of the graph node is read as the gradation scale and drawn
            // before the bar.
            ParseNodeGradation(graphNode.FirstChild, marginLeft, marginTop, graphBoundary);

            var sizeF = new SizeF(graphBoundary.GetGraphWidth(), height);
            var pointF = new PointF(marginLeft, marginTop + graphTop);
            var rectangleF = new RectangleF(pointF, sizeF);
            // The full-width bar is filled black first. The segments below then paint over it.
            _drawGraphics.FillRectangle(new SolidBrush(Color.Black), rectangleF);

            string id = attributeCollection["value"].Value;
            // The waist-hip level uses VflGraphDraw instead of the four-segment bar.
            if (id.Equals("WaistHipRatio.Level"))
            {
                VflGraphDraw(pointF, graphBoundary, height, sizeF, end, marginTop, graphTop, attributeCollection, valueFont);
                return;
            }

            // The segments run left to right: min up to MinPosition, normal to LowPosition,
            // caution to TopPosition, and over for the rest. For example, width 200 with positions
            // 20, 80 and 140 gives widths 20, 60, 60 and 60.
            var min = new RectangleF(pointF, new SizeF(graphBoundary.MinPosition, height));
            pointF.X += min.Width;
            sizeF.Width -= min.Width;
            var rectNormal = new RectangleF(pointF, new SizeF(graphBoundary.LowPosition - graphBoundary.MinPosition, height));
            // If a segment would use up all remaining width or more, it takes exactly what
            // remains. The segments after it then get zero width.
            rectNormal.Width = sizeF.Width - rectNormal.Width <= 0 ? sizeF.Width : rectNormal.Width;
            pointF.X += rectNormal.Width;
            sizeF.Width -= rectNormal.Width;
            var rectCaution = new RectangleF(pointF, new SizeF(graphBoundary.TopPosition - graphBoundary.LowPosition, height));
            rectCaution.Width = sizeF.Width - rectCaution.Width <= 0 ? sizeF.Width : rectCaution.Width;
            pointF.X += rectCaution.Width;
            sizeF.Width -= rectCaution.Width;
            var rectOver = new RectangleF(pointF, new SizeF(sizeF.Width, height));
            // Without a color attribute, only the caution segment is dark gray and the others are
            // black. With a color attribute, all four segments share that colour.
            if (color == Color.Empty)
            {
                _drawGraphics.FillRectangle(new SolidBrush(Color.Black), min);
                _drawGraphics.FillRectangle(new SolidBrush(Color.Black), rectNormal);
                _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), rectCaution);
                _drawGraphics.FillRectangle(new SolidBrush(Color.Black), rectOver);
            }
            else
            {
                _drawGraphics.FillRectangle(new SolidBrush(color), min);
                _drawGraphics.FillRectangle(new SolidBrush(color), rectNormal);
                _drawGraphics.FillRectangle(new SolidBrush(color), rectCaution);
                _drawGraphics.FillRectangle(new SolidBrush(color), rectOver);
            }

            string dataString = graphBoundary.Value.ToString(CultureInfo.CurrentCulture);
            try
            {
                // round-off sets how the value is rounded. When the attribute is missing, the
                // value is converted with 0 instead and a message is written to the console.
                double exVal = double.Parse(attributeCollection["round-off"].Value);
                dataString = (ConvertFloatingPointData(dataString, exVal)).ToString(CultureInfo.CurrentCulture);
            }
            catch (NullReferenceException)
            {
                Console.Write("NullReferenceException");
                dataString = (ConvertFloatingPointData(dataString, 0)).ToString(CultureInfo.CurrentCulture);
            }
            dataString = dataString + end;
            // The value label is anchored at the right end of the over segment, 3 pixels above the
            // bar top.
            var dataPointF = MeasureString(rectOver.X + rectOver.Width, marginTop + graphTop - 3, dataString, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(dataString, valueFont, new SolidBrush(Color.Black), dataPointF);
        }

        /// <summary>
        /// Runs the same setup, zero check, scale and background bar as ParseNodeGraph, then always
        /// finishes with VflGraphDraw. ParseNodeGraph routes the Md waist-hip level here.
        /// </summary>
        private void ParseNodeGraph_NewVFL(XmlNode graphNode)
        {
            var attributeCollection = graphNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }

            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);
            var graphTop = int.Parse(attributeCollection["graphTop"].Value) + 0;
            var height = int.Parse(attributeCollection["height"].Value);
            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            string end = string.Empty;
            try
            {
                end = attributeCollection["end"].Value;
            }
            catch (Exception) { }

            Color color = Color.Empty;
            try
            {
                switch (attributeCollection["color"].Value)
                {
                    case "black":
                        color = Color.Black;
                        break;
                    case "gray":
                        color = Color.Gray;
                        break;
                    case "darkgray":
                        color = Color.DarkGray;
                        break;
                    case "white":
                        color = Color.White;
                        break;
                }   
            }            
            catch (NullReferenceException) { }
            
            var graphBoundary = GraphBoundary.CreateGraphBoundary(this, attributeCollection);
            if (graphBoundary.Value == 0)
            {
                return;
            }

            ParseNodeGradation(graphNode.FirstChild, marginLeft, marginTop, graphBoundary);

            var sizeF = new SizeF(graphBoundary.GetGraphWidth(), height);
            var pointF = new PointF(marginLeft, marginTop + graphTop);
            var rectangleF = new RectangleF(pointF, sizeF);
            _drawGraphics.FillRectangle(new SolidBrush(Color.Black), rectangleF);

            string id = attributeCollection["value"].Value;
            VflGraphDraw(pointF, graphBoundary, height, sizeF, end, marginTop, graphTop, attributeCollection, valueFont);
        }

        /// <summary>
        /// Calls the two-argument overload with 13. The Md path in ParseNodeGraph calls that
        /// overload with 10 instead.
        /// </summary>
        private void ParseNodeGraph_NewBMI(XmlNode graphNode)
        {
            ParseNodeGraph_NewBMI(graphNode, 13);
        }

    }
}
