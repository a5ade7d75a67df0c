/*
 * Draws history charts from XML layout nodes onto _drawGraphics: a dot-and-line trend chart with
 * value and date labels, a vertical bar chart with optional date captions, and single text labels
 * shifted sideways by a measured value's category. Each chart method first parses a node's
 * attributes and children into groups, then draws those groups. Values come from ValueToString
 * applied to a "{{name}}" template, and the chart methods set _analysis to each entry of
 * _recordAnalysis before evaluating it. They set _analysis back to the first record once a child
 * is done. A required attribute that is absent makes its .Value access throw a
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Drawing;
using Braledor.Api.Model;
using Braledor.Api;
using System.Globalization;
using Braledor.Util;

namespace Braledor.Manager.Views.AnalyzePage
{
    using GLOBAL_VAR = Braledor.Api.GLOBAL_VAR;
    public partial class Sheet2
    {
        #region 이그림(Bar타입) 처리함수
        /// <summary>
        /// Builds one dated entry per record and one value group per non-date child, then draws
        /// each group as dots joined by lines with value labels, and finally draws two-line date
        /// captions under the dot columns.
        /// </summary>
        private void ParseNodeAccumulate(XmlNode accumulateNode)
        {
            var attrs = accumulateNode.Attributes;
            if (attrs == null) return;

            // font, textSize, textStyle and textAlignment are required; an absent one throws
            // before anything is drawn.
            var font = CreateFont(attrs["font"].Value, attrs["textSize"].Value, attrs["textStyle"].Value);
            var alignment = attrs["textAlignment"].Value;
            // Each tuple holds (marginLeft, marginTop, format, analysis date), and a date child
            // adds one tuple per record.
            var dates = new List<Tuple<int, int, string, DateTime>>();
            var grp = new List<Accumulate>();

            foreach (XmlNode child in accumulateNode.ChildNodes)
            {
                // XmlNode.Attributes is null for non-element children such as comments or text, so
                // one such child abandons the whole chart before anything is drawn.
                if (child.Attributes == null) return;

                if (child.Name == "date")
                {
                    dates.AddRange(_recordAnalysis.Select(analysis =>
                        new Tuple<int, int, string, DateTime>
                        (
                            int.Parse(child.Attributes["marginLeft"].Value),
                            int.Parse(child.Attributes["marginTop"].Value),
                            child.Attributes["format"].Value,
                            DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal)
                        )
                    ));
                    // The reversal depends on the current _analysis and machine code, and the
                    // value lists are reversed under the same test at draw time so each dot stays
                    // above its own date.
                    if (_analysis.IS_APBOARD)
                        dates.Reverse();
                    else if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                        dates.Reverse();
                }
                else
                {
                    var subGrp = new Accumulate();
                    var value = child.Attributes["value"].Value;
                    // The minimum starts at 99999 and the maximum at 0, so the first positive
                    // value replaces both.
                    subGrp.Min = new decimal(99999);
                    subGrp.Max = 0;
                    foreach (var analysis in _recordAnalysis)
                    {
                        _analysis = analysis;
                        decimal originData = 0;

                        if (value.Equals("PhaseangleQuantity"))
                        {
                            // The format doubles braces, so a value of "PhaseangleQuantity"
                            // becomes the template "{{PhaseangleQuantity}}".
                            originData = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", value)));
                        }
                        else if (value.Equals("HeightForKiko") || value.Equals("WeightForKiko") || value.Equals("BMIFORKIKO"))
                        {
                            // These three values are divided by 10, so a resolved 1725 becomes
                            // 172.5.
                            originData = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", value))) / 10m;
                        }
                        else
                        {
                            // Other names get a ".Value" suffix, so "X" becomes "{{X.Value}}".
                            originData = decimal.Parse(ValueToString(string.Format("{{{{{0}.Value}}}}", value)));
                        }

                        // Only positive values widen Min and Max, so a zero reading does not
                        // stretch the vertical scale.
                        if (originData > 0)
                        {
                            subGrp.Min = Math.Min(subGrp.Min, originData);
                            subGrp.Max = Math.Max(subGrp.Max, originData);
                        }

                        var convertValue = originData.ToString(CultureInfo.CurrentCulture);
                        // If round-off is absent the indexer returns null and the
                        // NullReferenceException is swallowed, keeping the unrounded text; a
                        // malformed number still throws.
                        try
                        {
                            var round = double.Parse(child.Attributes["round-off"].Value);
                            convertValue = ConvertFloatingPointData(convertValue, round).ToString(CultureInfo.CurrentCulture);
                        }
                        catch (NullReferenceException)
                        {
                        }

                        // Item1 holds the raw number that places the dot, and Item2 holds the text
                        // drawn beside it.
                        subGrp.Values.Add(new Tuple<decimal, string>(originData, convertValue));
                    }

                    subGrp.StartPosition = int.Parse(child.Attributes["marginLeft"].Value);
                    subGrp.TopPosition = int.Parse(child.Attributes["marginTop"].Value);
                    subGrp.Height = int.Parse(child.Attributes["height"].Value);
                    grp.Add(subGrp);
                    _analysis = _recordAnalysis.First();
                }
            }

            // size is half the horizontal step between dots: the first dot sits size past the
            // group's left margin, and each further dot sits another 2 * size to the right.
            int size = 39;
            var userLangCode = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Manager.Properties.Settings.Default.LanguageTag);

            if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 3)
            {
                size = 33;
            }
            else if (Braledor.Util.Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) >= 3)
            {
                if (_analysis.Machine.MachineCode.Equals("Mg"))
                {
                    size = 33;
                }
                else
                {
                    size = 39;
                }

                if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 3)
                {
                    size = 33;
                }
            }
            else if (_analysis.Machine.MachineCode.Equals("Mg") || _analysis.Machine.MachineCode.Equals("Mh"))
            {
                if (userLangCode.Equals("SE"))
                    size = 39;
                else if (userLangCode.Equals("KR"))
                    size = 38;
                else
                    size = 39;

                // For Mg or Mh machines that reach this branch, the final spacing is MaxNameSize
                // whatever the language chosen above.
                size = MaxNameSize;
            }
            else
                size = 39;

            foreach (var g in grp)
            {
                var height = g.Height;
                // val is the bottom edge of the plotting band, so larger values sit higher
                // (smaller Y).
                var val = g.TopPosition + g.Height;
                var dRec = new Rectangle(new Point(g.StartPosition + size, 0), new Size(7, 7));
                var prevP = new Point();
                var pen = new Pen(new SolidBrush(Color.Black), 2);

                if (_analysis.IS_APBOARD)
                    g.Values.Reverse();
                else if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                    g.Values.Reverse();

                foreach (var v in g.Values)
                {
                    // With all values equal the dot is centred in the band; otherwise it scales
                    // linearly, e.g. TopPosition 100, Height 60, Min 10, Max 40 and v 25 give Y =
                    // 160 - 15 * 2 = 130.
                    if (g.Min == g.Max)
                        dRec.Y = val - height / 2;
                    else
                        dRec.Y = val - (int)((decimal)(v.Item1 - g.Min) * ((decimal)height / (g.Max - g.Min)));

                    var displayVal = v.Item2;

                    // In program zone 3 with KikoKidsState 0, a value below the lower limit (1 or
                    // 3) shows "3.0▼", and a value at or above the upper limit (97 or 99) shows
                    // "97.0▲".
                    if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) && _analysis.KikoKidsState == 0)
                    {
                        float minValue = 0f;
                        float maxValue = 0f;
                        float drawValue = 0f;

                        if (userLangCode == "KR")
                        {
                            if (GLOBAL_VAR.gGLOBAL_VAR.Get_ChildPercent().Equals(1))
                            {
                                minValue = 3f;
                                maxValue = 97f;
                            }
                            else
                            {
                                minValue = 1f;
                                maxValue = 99f;
                            }
                        }
                        else
                        {
                            minValue = 3f;
                            maxValue = 97f;
                        }

                        // displayVal was written with the current culture, so parsing it with the
                        // current culture reads back the same number.
                        drawValue = float.Parse(displayVal);

                        if (drawValue < minValue)
                        {
                            displayVal = "3.0▼";
                        }
                        else if (drawValue >= maxValue)
                        {
                            displayVal = "97.0▲";
                        }
                    }

                    var curP = new Point(dRec.X + dRec.Width / 2, dRec.Y + dRec.Height / 2);
                    // Values that are not positive are skipped, but prevP is kept, so the next
                    // positive dot connects to the last drawn one across the gap; a default Point
                    // is (0,0) and IsEmpty, so the first dot draws no line.
                    if (v.Item1 > 0)
                    {
                        if (!prevP.IsEmpty)
                            _drawGraphics.DrawLine(pen, prevP, curP);

                        _drawGraphics.FillEllipse(new SolidBrush(Color.Black), dRec);
                        // The label's Y is raised by the text height so it sits above the dot.
                        _drawGraphics.DrawString(displayVal, font, new SolidBrush(Color.Black), MeasureString(dRec.X, dRec.Y - _drawGraphics.MeasureString(displayVal, font).Height, displayVal, alignment, font));
                        prevP = curP;
                    }
                    dRec.X += size * 2;
                }
            }

            // First throws InvalidOperationException when there was no date child or
            // _recordAnalysis was empty.
            var point = new Point(dates.First().Item1, dates.First().Item2);

            foreach (var d in dates)
            {
                // The two size steps per date match the 2 * size dot step, e.g. with size 39 and
                // marginLeft 50 the captions fall at X 89, 167, 245.
                point.X += size;

                // The formatted date must contain a space, since tempString[1] is drawn as the
                // second caption line.
                var tempString = d.Item4.ToString(d.Item3).Split(new[] { ' ' });

                string LangCode = string.Empty;
                LangCode = Braledor.Util.Common.GetDateFormatFromLang(d.Item4, string.Empty, Properties.Settings.Default.LanguageTag, false);

                // The first caption line comes from GetDateFormatFromLang, and the second token of
                // the formatted date is drawn one text height below it.
                _drawGraphics.DrawString(LangCode, font, new SolidBrush(Color.Black), MeasureString(point.X, point.Y, LangCode, alignment, font));
                _drawGraphics.DrawString(tempString[1], font, new SolidBrush(Color.Black), MeasureString(point.X, point.Y + _drawGraphics.MeasureString(tempString[1], font).Height, tempString[1], alignment, font));
                point.X += size;
            }
        }
        #endregion
        #region Bar Verticle(수직바)타입 처리함수
        /// <summary>
        /// Reads up to maxBarCount records per child into a bar group, then draws bars rising from
        /// each group's marginTop, with value labels above and optional date lines below.
        /// </summary>
        private void ParseNodeAccumulateVertical_RateScale(XmlNode accumulateNode)
        {
            int MarginLeftInterval = 50;
            int ViewDate = 1;
            int ViewHistory = 3;

            var attrs = accumulateNode.Attributes;
            if (attrs == null) return;
            var font = CreateFont(attrs["font"].Value, attrs["textSize"].Value, attrs["textStyle"].Value);
            var alignment = attrs["textAlignment"].Value;
            var grp = new List<AccumulateVer>();
        
            foreach (XmlNode child in accumulateNode.ChildNodes)
            {
                // Unlike the line chart, a child without attributes stops reading but still draws
                // the groups parsed so far.
                if (child.Attributes == null) break;

                var subGrp = new AccumulateVer();
                var value = child.Attributes["value"].Value;

                value = child.Attributes["value_min"].Value;
                // These bound lookups run before the record loop, so they use whatever _analysis
                // holds at that point.
                var minV = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", value)));
                value = child.Attributes["value_low"].Value;
                var lowV = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", value)));
                value = child.Attributes["value_top"].Value;
                var topV = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", value)));
                value = child.Attributes["value_max"].Value;
                var maxV = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", value)));

                // horGap, viewDate and maxBarCount are optional: any failure to read or parse them
                // falls back to 50, 1 or 3; these variables outlive the loop, so drawing uses the
                // last child's horGap for every group.
                try
                {
                    value = child.Attributes["horGap"].Value;
                    MarginLeftInterval = int.Parse(value);
                }
                catch
                {
                    MarginLeftInterval = 50;
                }

                try
                {
                    value = child.Attributes["viewDate"].Value;
                    ViewDate = int.Parse(value);
                }
                catch
                {
                    ViewDate = 1;
                }

                try
                {
                    value = child.Attributes["maxBarCount"].Value;
                    ViewHistory = int.Parse(value);
                }
                catch
                {
                    ViewHistory = 3;
                }

                int trendCnt = 0;
                decimal subGrp_Max = 0;
                decimal subGrp_Min = new decimal(99999);

                foreach (var analysis in _recordAnalysis)
                {
                    _analysis = analysis;
                    value = child.Attributes["value"].Value;
                    var originData = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", value)));
                    string appenbox = "";
                    // The end attribute is an optional suffix; when absent, the
                    // NullReferenceException leaves it empty.
                    try
                    {
                        appenbox = child.Attributes["end"].Value;
                    }
                    catch (NullReferenceException)
                    {
                    }

                    if (originData > 0)
                    {
                        if (originData > subGrp_Max)
                        {
                            subGrp_Max = originData;
                        }
                    }

                    if (originData > 0)
                    {
                        if (originData < subGrp_Min)
                        {
                            subGrp_Min = originData;
                        }
                    }
                        
                    var convertValue = originData.ToString(CultureInfo.CurrentCulture);
                    try
                    {
                        var round = double.Parse(child.Attributes["round-off"].Value);
                        convertValue = ConvertFloatingPointData(convertValue, round).ToString(CultureInfo.CurrentCulture);
                        // The suffix is added only after a successful round-off conversion, so
                        // without round-off the text carries no suffix.
                        convertValue += appenbox;
                    }
                    catch (NullReferenceException)
                    {
                    }
                    // viewDate 1 stores the year and "MM.dd", 2 stores "yy.MM.dd" and "HH:mm", and
                    // any other value stores empty strings so no dates are drawn.
                    if (ViewDate == 1)
                    {
                        subGrp.Values.Add(new Tuple<decimal, string, string, string>(originData, convertValue,DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal).Year.ToString(), string.Format("{0:MM.dd}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal))));
                    }
                    else if (ViewDate == 2)
                    {
                        subGrp.Values.Add(new Tuple<decimal, string, string, string>(originData, convertValue, string.Format("{0:yy.MM.dd}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal)), string.Format("{0:HH:mm}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal))));
                    }
                    else
                    {
                        subGrp.Values.Add(new Tuple<decimal, string, string, string>(originData, convertValue, string.Empty, string.Empty));
                    }

                    // trendCnt counts stored values minus one, so with ViewHistory 3 the loop
                    // stops after the third record, and any value of 1 or less still keeps one
                    // record.
                    if (trendCnt + 1 >= ViewHistory)
                    {
                        break;
                    }

                    trendCnt++;
                }

                subGrp.StartXPosition = int.Parse(child.Attributes["marginLeft"].Value);
                subGrp.StartYPosition = int.Parse(child.Attributes["marginTop"].Value);
                // Integer division keeps bars between a third of the height and the full height
                // rounded down, e.g. height 100 gives 33 and 99.
                subGrp.MinPosition = int.Parse(child.Attributes["height"].Value) / 3;
                subGrp.LowPosition = 0;
                subGrp.TopPosition = 0;
                subGrp.MaxPosition = int.Parse(child.Attributes["height"].Value) / 3 * 3;

                subGrp.Min = minV;
                subGrp.Low = 0;
                subGrp.Top = 0;
                subGrp.Max = maxV;

                // The scale ends as the smallest and largest positive values among the records
                // read for this child.
                subGrp.Min = subGrp_Min;
                subGrp.Max = subGrp_Max;

                grp.Add(subGrp);
                _analysis = _recordAnalysis.First();
            }

            var dRecStartPosition = 0;
            var dSize = new SizeF(0, 0);

            foreach (var g in grp)
            {
                // Each group restarts its horizontal offset at its own marginLeft.
                dRecStartPosition = 0;

                var max = g.Max;
                var min = g.Min;

                if (_analysis.IS_APBOARD)
                    g.Values.Reverse();
                else if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                    g.Values.Reverse();

                foreach (var v in g.Values)
                {
                    int getRectSize = 0;

                    if (v.Item1>0)
                    {
                        // Bar height grows linearly from MinPosition to MaxPosition, e.g.
                        // MinPosition 30, MaxPosition 90, min 20, max 40 and value 30 give 60 / 20
                        // * 10 + 30 = 60.
                        if (max == min)
                        {
                            getRectSize = g.MinPosition;
                        }
                        else
                        {
                            getRectSize = (int)(((float)g.MaxPosition - (float)g.MinPosition) / ((float)max - (float)min) * ((float)v.Item1 - (float)min));
                            getRectSize += g.MinPosition;
                        }
                        
                        // The rectangle's top is the baseline minus the bar height, so bars of
                        // different heights share one bottom edge.
                        Point dRecStartPos = new Point((g.StartXPosition + dRecStartPosition), g.StartYPosition - getRectSize);
                        dSize.Width = 15;
                        dSize.Height = getRectSize;

                        var dRecSize = new RectangleF(dRecStartPos, dSize);

                        _drawGraphics.FillRectangle(new SolidBrush(Color.Black), dRecSize);
                        // The value label is centred on the 15-wide bar and placed 15 pixels above
                        // its top.
                        PointF point = MeasureString((g.StartXPosition + dRecStartPosition + dSize.Width / 2), (g.StartYPosition - getRectSize - 15), v.Item2, alignment, font);
                        // Any exception while drawing the value label is swallowed so the date
                        // lines still draw.
                        try
                        { 
                            if (v.Item1 > 0)
                            {
                                _drawGraphics.DrawString(v.Item2, font, new SolidBrush(Color.Black), point);
                            }
                        }
                        catch
                        {
                        }
                        // The two date lines sit 5 and 15 pixels below the baseline.
                        point = MeasureString((g.StartXPosition + dRecStartPosition + dSize.Width / 2), (g.StartYPosition + 5), v.Item3, alignment, font);

                        _drawGraphics.DrawString(v.Item3, font, new SolidBrush(Color.Black), point);
                        point = MeasureString((g.StartXPosition + dRecStartPosition + dSize.Width / 2), (g.StartYPosition + 15), v.Item4, alignment, font);

                        _drawGraphics.DrawString(v.Item4, font, new SolidBrush(Color.Black), point);

                    }

                    // Date lines are drawn for every entry that has them, so a record without a
                    // bar keeps its date, and a barred record's dates are drawn a second time at
                    // the same spot.
                    if(v.Item3.Trim()!=string.Empty)
                    { 
                        PointF point = MeasureString((g.StartXPosition + dRecStartPosition + dSize.Width / 2), (g.StartYPosition + 5), v.Item3, alignment, font);

                        _drawGraphics.DrawString(v.Item3, font, new SolidBrush(Color.Black), point);
                        point = MeasureString((g.StartXPosition + dRecStartPosition + dSize.Width / 2), (g.StartYPosition + 15), v.Item4, alignment, font);

                        _drawGraphics.DrawString(v.Item4, font, new SolidBrush(Color.Black), point);
                    }


                    // The next bar starts horGap pixels to the right of the previous one, whether
                    // or not a bar was drawn.
                    dRecStartPosition = dRecStartPosition + MarginLeftInterval;
                }
            }
        }
        #endregion
        #region (원형그래프)관련 함수
        /// <summary>
        /// Draws the text once, shifted right from marginLeft by the lowType or optimalType offset
        /// according to the evaluated integer value.
        /// </summary>
        private void ParseNodeProteinType(XmlNode proteinTypeNode)
        {
            var attrs = proteinTypeNode.Attributes;
            if (attrs == null) return;
            var marginLeft = int.Parse(attrs["marginLeft"].Value);
            var marginTop = int.Parse(attrs["marginTop"].Value);
            var value = int.Parse(ValueToString(string.Format("{{{{{0}}}}}", attrs["value"].Value)));
            var font = CreateFont(attrs["font"].Value, attrs["textSize"].Value, attrs["textStyle"].Value);
            var text = attrs["text"].Value;

            // Values 2 and 3 use optimalType; 1 and any other integer use lowType, and a
            // non-integer result throws in int.Parse.
            switch (value)
            {
                case 1:
                    marginLeft += int.Parse(attrs["lowType"].Value);
                    break;
                case 2:
                case 3:
                    marginLeft += int.Parse(attrs["optimalType"].Value);
                    break;
                default:
                    marginLeft += int.Parse(attrs["lowType"].Value);
                    break;
            }

            var point = MeasureString(marginLeft, marginTop, text, attrs["textAlignment"].Value, font);
            _drawGraphics.DrawString(text, font, new SolidBrush(Color.Black), point);
        }

        /// <summary>
        /// Applies the same value-to-offset mapping as ParseNodeProteinType to its own node's
        /// attributes.
        /// </summary>
        private void ParseNodeMineralType(XmlNode mineralTypeNode)
        {
            var attrs = mineralTypeNode.Attributes;
            if (attrs == null) return;

            var marginLeft = int.Parse(attrs["marginLeft"].Value);
            var marginTop = int.Parse(attrs["marginTop"].Value);
            var value = int.Parse(ValueToString(string.Format("{{{{{0}}}}}", attrs["value"].Value)));

            var font = CreateFont(attrs["font"].Value, attrs["textSize"].Value, attrs["textStyle"].Value);
            var text = attrs["text"].Value;

            switch (value)
            {
                case 1:
                    marginLeft += int.Parse(attrs["lowType"].Value);
                    break;
                case 2:
                case 3:
                    marginLeft += int.Parse(attrs["optimalType"].Value);
                    break;
                default:
                    marginLeft += int.Parse(attrs["lowType"].Value);
                    break;
            }

            var point = MeasureString(marginLeft, marginTop, text, attrs["textAlignment"].Value, font);
            _drawGraphics.DrawString(text, font, new SolidBrush(Color.Black), point);
        }

        /// <summary>
        /// Places the text by comparing a decimal value with two evaluated boundaries and adding
        /// the lowType, overType or optimalType offset to marginLeft.
        /// </summary>
        private void ParseNodeFattyTypeType2(XmlNode fattyTypeNode)
        {
            var attrs = fattyTypeNode.Attributes;
            if (attrs == null) return;

            var marginLeft = int.Parse(attrs["marginLeft"].Value);
            var marginTop = int.Parse(attrs["marginTop"].Value);

            var value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attrs["value"].Value)));
            var boundaryLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attrs["boundary_low"].Value)));
            var boundaryTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attrs["boundary_top"].Value)));

            var font = CreateFont(attrs["font"].Value, attrs["textSize"].Value, attrs["textStyle"].Value);
            var text = attrs["text"].Value;

            // Both boundaries count as optimal, e.g. with low 10 and top 20 a value of 20 uses
            // optimalType, while 9.9 uses lowType.
            if (value < boundaryLow)
            {
                marginLeft += int.Parse(attrs["lowType"].Value);
            }
            else if (value > boundaryTop)
            {
                marginLeft += int.Parse(attrs["overType"].Value);
            }
            else
            {
                marginLeft += int.Parse(attrs["optimalType"].Value);
            }

            var point = MeasureString(marginLeft, marginTop, text, attrs["textAlignment"].Value, font);
            _drawGraphics.DrawString(text, font, new SolidBrush(Color.Black), point);
        }
        #endregion
    }
}
