// SheetJP 의 그래프 눈금(gradation) 파서: Braledor.Dalrarel.Manager/Views/AnalyzePage/Sheet_ALL.cs 의 ParseNodeGradation 을 SheetJP 의 GraphBoundary 로 쓴다.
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
    public partial class SheetJP
    {
        /// <summary>
        /// 그래프 눈금(gradation) 파서. Sheet_ALL.ParseNodeGradation 과 같고,
        /// nRange 1(WHR)은 소수 2자리, 2(VSR)는 소수 3자리로 눈금을 쓴다 (ParseNodeGraph 의 값 문자열과 같은 규칙).
        /// </summary>
        private void ParseNodeGradation(XmlNode gradationNode, int marginLeft, int marginTop, GraphBoundary graphBoundary, int nRange, int nIsValueDrawText)
        {
            // Draws ticks from the node's own range list only; the member-dependent choice of
            // range2, range3 or range4 stays off here.
            DrawGradation(gradationNode, marginLeft, marginTop, graphBoundary, nRange, false);
        }

        /// <summary>
        /// Sheet2 방식의 눈금: range 가 목록이고 rangeTitle 이 BodyFatMass/BodyFatRate 이면
        /// 나이·성별에 따라 range2/range3/range4 의 눈금을 쓴다 (Sheet2.ParseNodeGradation 과 같다).
        /// </summary>
        private void ParseNodeGradation_Sheet2(XmlNode gradationNode, int marginLeft, int marginTop, GraphBoundary graphBoundary, int nRange, int nIsValueDrawText)
        {
            // Takes the same drawing path with the age- and gender-dependent range selection
            // switched on.
            DrawGradation(gradationNode, marginLeft, marginTop, graphBoundary, nRange, true);
        }

        /// <summary>
        /// Builds the list of tick values, then writes them left to right, one Margin apart,
        /// starting one Margin in from marginLeft. When rangeDisplay is false it writes only the
        /// Low and Top values at their own positions.
        /// </summary>
        private void DrawGradation(XmlNode gradationNode, int marginLeft, int marginTop, GraphBoundary graphBoundary, int nRange, bool isRangeByMember)
        {
            var attributeCollection = gradationNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }

            // These flags are optional. A missing attribute gives null from the indexer, .Value
            // throws NullReferenceException, and the default set here is kept; rangeDisplay
            // defaults to true, the other two to false.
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
            // Tick count for the start/step form, by integer division: MaxPosition 400 and Margin
            // 40 give 10 ticks.
            int num = graphBoundary.MaxPosition / graphBoundary.Margin;
            try
            {
                var rangeList = attributeCollection["range"].Value.Split(',');
                // A replacement list applies only when the base range is an explicit list, the
                // caller asked for it and rangeTitle exists. For BodyFatMass, under 18 uses
                // range3, adult males use range2 and adult females keep range. For BodyFatRate,
                // under 18 uses range3 for males and range4 otherwise, adult females use range2
                // and adult males keep range.
                if (rangeList.Length > 2 && isRangeByMember && attributeCollection["rangeTitle"] != null)
                {
                    string rangeTitle = attributeCollection["rangeTitle"].Value;
                    if (rangeTitle.Equals("BodyFatMass"))
                    {
                        if (_analysis.Age < 18)
                        {
                            rangeList = attributeCollection["range3"].Value.Split(',');
                        }
                        else if (_analysis.Gender.Equals("male"))
                        {
                            rangeList = attributeCollection["range2"].Value.Split(',');
                        }
                    }
                    else if (rangeTitle.Equals("BodyFatRate"))
                    {
                        if (_analysis.Age < 18)
                        {
                            rangeList = attributeCollection[_analysis.Gender.Equals("male") ? "range3" : "range4"].Value.Split(',');
                        }
                        else if (_analysis.Gender.Equals("female"))
                        {
                            rangeList = attributeCollection["range2"].Value.Split(',');
                        }
                    }
                }
                // More than two entries are the tick values themselves. Otherwise the first two
                // are start and step, so "0,5" with 10 ticks gives 0, 5, ..., 45.
                if(rangeList.Length > 2){
                    lst.AddRange(rangeList.Select(decimal.Parse));
                }else{
                    int rangeValue = int.Parse(rangeList[0]);
                    int rangeIncrease = int.Parse(rangeList[1]);
                    lst.AddRange(Enumerable.Range(0, num).Select(x => rangeValue+(rangeIncrease*x)).Select(dummy => (decimal)dummy));
                }
            }
            catch (NullReferenceException)
            {
                // Reached when range, or a chosen range2/3/4, is absent. Ticks are spread evenly
                // between Min and Low over lowLine steps and between Top and Max over topLine
                // steps, with Low, Standard and Top added in the middle; Min itself is not added.
                // Example: Margin 40, LowPosition 120, Min 0 and Low 60 give lowLine 3, span 20
                // and ticks 20, 40, 60.
                int interval1 = graphBoundary.Margin;
                int lowLine = graphBoundary.LowPosition / interval1;
                int topLine = graphBoundary.MaxPosition / interval1 - graphBoundary.TopPosition / interval1;

                decimal span = 0;
                // When LowPosition is below Margin, lowLine is 0 and this decimal division throws
                // DivideByZeroException, which is not caught here; the same holds for topLine
                // below.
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

            // Falls back to the system default font when font, textSize or textStyle is missing.
            var font = SystemFonts.DefaultFont;
            try
            {
                font = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            }
            catch (NullReferenceException) { }

            int interval = graphBoundary.Margin;
            const int albcAdj = 2;
            var brush = new SolidBrush(Color.Black);
            if (rangeDisplay)
            {
                foreach (var data in lst)
                {
                    string dataString = data.ToString(CultureInfo.CurrentCulture);
                    try
                    {
                        // Rounds to the digits from GradationRoundOff. If round-off is absent for
                        // a range other than 1 or 2, the NullReferenceException is swallowed and
                        // the unrounded decimal text is drawn.
                        dataString = (ConvertFloatingPointData(dataString, GradationRoundOff(attributeCollection, nRange))).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException) { }

                    // textAlignment is read without a guard, so a missing attribute throws here;
                    // interval then advances by one Margin per tick, with each label shifted down
                    // by albcAdj.
                    var pointF = MeasureString(marginLeft + interval, marginTop + albcAdj, dataString, attributeCollection["textAlignment"].Value, font);
                    _drawGraphics.DrawString(dataString.ToString(), font, brush, pointF);
                    interval += graphBoundary.Margin;
                }
                try
                {
                    // An optional end label is centred one Margin past the last tick.
                    string dataString = attributeCollection["end"].Value;
                    var pointF = MeasureString(marginLeft + interval, marginTop + albcAdj, dataString, "CENTER" , font);
                    _drawGraphics.DrawString(dataString, font, brush, pointF);
                }
                catch (NullReferenceException) { }
            }
            else
            {
                // Without the full scale only the boundary values are written, at LowPosition and
                // TopPosition. Here any rounding failure, not just a missing attribute, leaves the
                // raw value.
                if (lowDisplay)
                {
                    string dataString = graphBoundary.Low.ToString(CultureInfo.CurrentCulture);
                    try
                    {
                        dataString = (ConvertFloatingPointData(dataString, GradationRoundOff(attributeCollection, nRange))).ToString(CultureInfo.CurrentCulture);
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
                        dataString = (ConvertFloatingPointData(dataString, GradationRoundOff(attributeCollection, nRange))).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (Exception) { }

                    var pointF = MeasureString(marginLeft + graphBoundary.TopPosition, marginTop + albcAdj, dataString, attributeCollection["textAlignment"].Value, font);
                    _drawGraphics.DrawString(dataString, font, brush, pointF);
                }
            }
        }

        /// <summary>
        /// Digits for ConvertFloatingPointData: range 1 gives 2 and range 2 gives 3. Any other
        /// range reads round-off, whose absence throws NullReferenceException for the caller to
        /// catch.
        /// </summary>
        private static double GradationRoundOff(XmlAttributeCollection attributeCollection, int nRange)
        {
            if (nRange == 1)
            {
                return 2;   // WHR
            }
            if (nRange == 2)
            {
                return 3;   // VSR
            }
            return double.Parse(attributeCollection["round-off"].Value);
        }
    }
}
