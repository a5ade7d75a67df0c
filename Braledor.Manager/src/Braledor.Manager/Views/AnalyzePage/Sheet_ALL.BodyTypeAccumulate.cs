/*
 * Draws parts of an analysis sheet onto the shared _drawGraphics surface, driven by XML layout
 * nodes: body-type grades or marker symbols, rows of per-record history values, a dot-and-line
 * chart across past analyses, a bar chart, and marker positions for protein, mineral and fatty
 * types. Each method reads font, alignment and margins from its node's attributes and evaluates
 * value expressions through ValueToString, wrapping each in double braces. It then draws black
 * text or shapes at the positions MeasureString returns. The history methods walk _recordAnalysis
 * and assign each record to the shared _analysis field in turn. ParseNodeAccumulate and the
 * bar-chart method set the field back to the first record afterwards, while
 * ParseNodeAccumulateText leaves it on the last record it handled. The chart methods reverse their
 * point order when the current analysis is an APBOARD one or its machine code is Mc or Md.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Braledor.Api.Model;
using Braledor.Util;
using System.Drawing;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using Braledor.Manager.Properties;

namespace Braledor.Manager.Views.AnalyzePage
{
  
    public partial class Sheet_ALL
    {
        /// <summary>
        /// Draws one body-type grade as text or as a square symbol. The node's own value attribute
        /// is the expression that selects the grade, and its child nodes map each numeric grade to
        /// a text or to a symbol offset. Any missing required attribute (font, textSize, textStyle,
        /// textAlignment, marginLeft, marginTop, value) throws, because the attribute indexer
        /// returns null and .Value is then read from it.
        /// </summary>
        private void ParseNodeBodyType(XmlNode bodyNode)
        {
            var attributes = bodyNode.Attributes;
            if (attributes == null) return;

            var font = CreateFont(attributes["font"].Value, attributes["textSize"].Value,
                attributes["textStyle"].Value);
            string align = attributes["textAlignment"].Value;
            int bodyMarginLeft = int.Parse(attributes["marginLeft"].Value);
            int bodyMarginTop = int.Parse(attributes["marginTop"].Value);

            string bodyType = attributes["value"].Value;
            int value = 0;

            // The interpolated string doubles each brace, so an attribute value X is passed to
            // ValueToString as "{{X}}".
            string values = ValueToString($"{{{{{attributes["value"].Value}}}}}");

            // Every body type except FatType and KikoFatXy must evaluate to an integer here, or
            // int.Parse throws out of the method; only the two fat types have a fallback that
            // quietly stops drawing.
            if (bodyType != "FatType" && bodyType != "KikoFatXy")
            {
                value = int.Parse(values);

                // For the listed body parts, the evaluated number is read as a string of digits
                // and one digit is picked by position: index 0 for left arm, 1 for right arm, 2
                // for left leg, 3 for right leg, 4 for trunk. For example, 12345 gives 1, 2, 3, 4
                // and 5 respectively. A number with fewer digits than the index throws. Any other
                // body value keeps the whole number.
                switch (attributes["body"].Value)
                {
                    case "Arm.Left":
                        value = int.Parse(value.ToString()[0].ToString());
                        break;
                    case "Arm.Right":
                        value = int.Parse(value.ToString()[1].ToString());
                        break;
                    case "Trunk":
                        value = int.Parse(value.ToString()[4].ToString());
                        break;
                    case "Leg.Left":
                        value = int.Parse(value.ToString()[2].ToString());
                        break;
                    case "Leg.Right":
                        value = int.Parse(value.ToString()[3].ToString());
                        break;
                }
            }
            else
            {
                if (bodyType == "KikoFatXy")
                {
                    try
                    {
                        // KikoFatXy uses only the last character of the evaluated string, so "23"
                        // selects grade 3. An empty or non-digit result ends the method without
                        // drawing anything.
                        value = int.Parse(values.Last().ToString());
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    try
                    {
                        // FatType uses the whole evaluated string as the grade, and the method
                        // returns without drawing if it is not an integer.
                        value = int.Parse(values);
                    }
                    catch
                    {
                        return;
                    }
                }
            }

            string display = "text";
            // display is optional: a missing attribute makes the indexer return null, and the
            // resulting NullReferenceException is swallowed so the default "text" mode stays.
            try
            {
                display = attributes["display"].Value;
            }
            catch (NullReferenceException e)
            {
            }

            switch (display)
            {
                case "text":
                    // Picks the first child element whose numeric value attribute equals the grade
                    // and takes its text attribute. Every child that has attributes must carry an
                    // integer value attribute, or int.Parse throws.
                    var retValue = bodyNode.ChildNodes
                        .Cast<XmlNode>()
                        .Where(child => child.Attributes != null)
                        .Where(child => int.Parse(child.Attributes["value"].Value) == value)
                        .Select(child => child.Attributes["text"].Value).FirstOrDefault();

                    // No matching child draws an empty string rather than failing.
                    if (retValue == null)
                    {
                        retValue = string.Empty;
                    }

                    try
                    {
                        // For English-language output (code EN or US), only MuscleMass.Grade
                        // labels are renamed. Non-APBOARD analyses map Lack to Under and Fit to
                        // Optimal. APBOARD analyses with algorithm version 2 or higher map Well to
                        // Over, Under to Under and Optimal to Normal, while older APBOARD versions
                        // map Under to Lack and Optimal to Fit. Comparisons ignore case by
                        // upper-casing both sides, and any exception leaves the label as found.
                        var languagetagCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion,
                            Settings.Default.LanguageTag);
                        if (languagetagCode.Equals("EN") || languagetagCode.Equals("US"))
                        {
                            if (!_analysis.IS_APBOARD)
                            {
                                if (bodyType.ToUpper().Equals("MUSCLEMASS.GRADE"))
                                {
                                    if (retValue.ToUpper().Equals("LACK"))
                                    {
                                        retValue = "Under";
                                    }
                                    else if (retValue.ToUpper().Equals("FIT"))
                                    {
                                        retValue = "Optimal";
                                    }
                                }
                            }
                            else
                            {
                                if (bodyType.ToUpper().Equals("MUSCLEMASS.GRADE"))
                                {
                                    if (Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) >= 2)
                                    {
                                        if (retValue.ToUpper().Equals("WELL"))
                                        {
                                            retValue = "Over";
                                        }
                                        else if (retValue.ToUpper().Equals("UNDER"))
                                        {
                                            retValue = "Under";
                                        }
                                        else if (retValue.ToUpper().Equals("OPTIMAL"))
                                        {
                                            retValue = "Normal";
                                        }
                                    }
                                    else
                                    {
                                        if (retValue.ToUpper().Equals("UNDER"))
                                        {
                                            retValue = "Lack";
                                        }
                                        else if (retValue.ToUpper().Equals("OPTIMAL"))
                                        {
                                            retValue = "Fit";
                                        }
                                    }
                                }
                            }

                        }
                    }catch( Exception err)
                    {

                    }
       

                    

                    #region : multi-line

                    // A '|' in the label marks a line break; it is turned into '\n' so DrawString
                    // renders several lines.
                    if (retValue.IndexOf('|') > -1)
                    {
                        retValue = retValue.Replace('|', '\n');
                        // Multi-line labels start 10 pixels higher than single-line ones, to keep
                        // the block roughly centred on the same margin.
                        _drawGraphics.DrawString(retValue, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(bodyMarginLeft, bodyMarginTop - 10, retValue, align, font));
                    }
                    else
                    {
                        _drawGraphics.DrawString(retValue, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(bodyMarginLeft, bodyMarginTop, retValue, align, font));
                    }
                    #endregion

                    break;
                case "symbol":
                    string retSymbol = "■";
                    // Symbol mode always draws the square glyph. The matching child only supplies
                    // an extra offset, and no matching child means nothing is drawn.
                    XmlNode tempNode = bodyNode.ChildNodes
                                        .Cast<XmlNode>()
                                        .Where(child => child.Attributes != null)
                                        .Where(child => int.Parse(child.Attributes["value"].Value) == value).FirstOrDefault();

                    if (tempNode?.Attributes == null) return;

                    if (tempNode?.Attributes == null) return;

                    // The symbol position is the child's margins added to the node's margins. For
                    // example, a node at (100, 50) with a child offset of (20, 5) draws at (120,
                    // 55).
                    int symbolMarginLeft = int.Parse(tempNode.Attributes["marginLeft"].Value) + bodyMarginLeft;
                    int symbolMarginTop = int.Parse(tempNode.Attributes["marginTop"].Value) + bodyMarginTop;
                    _drawGraphics.DrawString(retSymbol, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(symbolMarginLeft, symbolMarginTop, retSymbol, align, font));


                    break;
            }
        }

        /// <summary>
        /// Writes one row of values per past analysis, for up to range records taken from the front
        /// of _recordAnalysis. Rows are drawn in reversed order of that slice, each row 36 pixels
        /// below the previous one. Child elements give the column layout: a "date" child prints the
        /// analysis date, and any other child prints an evaluated numeric value.
        /// </summary>
        private void ParseNodeAccumulateText(XmlNode accumulateNode)
        {
            var attributes = accumulateNode.Attributes;
            if (attributes == null) return;

            var font = CreateFont(attributes["font"].Value, attributes["textSize"].Value,
                attributes["textStyle"].Value);
            string align = attributes["textAlignment"].Value;
            int range = int.Parse(attributes["range"].Value);
            int rangeCount = 0;

            // Take(range) keeps the first range records of _recordAnalysis, and Reverse puts them
            // in the opposite order for drawing. range must be an integer attribute, and a range
            // of 0 draws nothing.
            var reverseList = new List<Analysis>(_recordAnalysis).Take(range).Reverse().ToList();
            // With only one record, drawing starts at the second row (offset 36) instead of the
            // first.
            if (reverseList.Count == 1)
            {
                rangeCount = 1;
            }

            foreach (var analysis in reverseList)
            {
                // The shared _analysis field is switched to the current record before its children
                // are evaluated, and it is not restored when the method ends.
                _analysis = analysis;

                foreach (XmlNode child in accumulateNode.ChildNodes)
                {
                    // A child without attributes (any non-element node) returns from the whole
                    // method, so no later children or rows are drawn.
                    if (child.Attributes == null) return;

                    int marginLeft = int.Parse(child.Attributes["marginLeft"].Value);
                    // Each row is shifted down by rangeCount × 36. For example, the third row
                    // drawn with rangeCount 2 sits 72 pixels below the child's marginTop.
                    int marginTop = int.Parse(child.Attributes["marginTop"].Value) + rangeCount * 36;
                    string value;

                    if (child.Name == "date")
                    {
                        if (_analysis?.AnalysisDate == null)
                        {
                            // A record without a date stops processing that record's remaining
                            // children, but the row counter still advances.
                            break;
                        }

                        string format = child.Attributes["format"].Value;
                        // AnalysisDate must have exactly the yyyyMMddHHmm form, read with the
                        // invariant culture and taken as local time. The displayed text comes from
                        // Common.GetDateFormatFromLang using the current language tag.
                        value = Common.GetDateFormatFromLang(DateTime.ParseExact(_analysis.AnalysisDate, "yyyyMMddHHmm",
                        System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal), string.Empty, Properties.Settings.Default.LanguageTag, false);

                    }
                    else
                    {
                        string valueVal = child.Attributes["value"].Value;
                        // Here ".Value" is appended inside the braces, so a value attribute X is
                        // evaluated as "{{X.Value}}", and the result must parse as a decimal.
                        decimal retValue = decimal.Parse(ValueToString($"{{{{{valueVal}.Value}}}}"));
                        value = retValue.ToString(System.Globalization.CultureInfo.CurrentCulture);
                        try
                        {
                            // round-off is optional: when it is missing, the
                            // NullReferenceException is swallowed and the unrounded
                            // culture-formatted number is printed.
                            double roundOff = double.Parse(child.Attributes["round-off"].Value);
                            value = ConvertFloatingPointData(value, roundOff).ToString(System.Globalization.CultureInfo.CurrentCulture);
                        }
                        catch (NullReferenceException e)
                        {
                        }
                    }

                    _drawGraphics.DrawString(value, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(marginLeft, marginTop, value, align, font));
                }

                // The counter stops the loop once range rows have been drawn.
                rangeCount++;
                if (rangeCount >= range) break;
            }
        }

        /// <summary>
        /// Draws a dot-and-line chart of each value child across all records in _recordAnalysis,
        /// with labelled dots and a date axis below. First it collects positions, values and dates,
        /// then it picks the horizontal step from the machine's version and code, and finally it
        /// draws points and axis labels. Point k of a series sits at StartPosition + interval + 2k
        /// × interval, and date k sits at the date child's marginLeft + (2k + 1) × interval, so the
        /// two line up when both children share the same marginLeft.
        /// </summary>
        private void ParseNodeAccumulate(XmlNode accumulateNode)
        {
            var attributes = accumulateNode.Attributes;
            if (attributes == null) return;

            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value,
                attributes["textStyle"].Value);
            string align = attributes["textAlignment"].Value;

            List<Tuple<int, int, string, DateTime>> dateInfos = new List<Tuple<int, int, string, DateTime>>();
            List<Accumulate> accumulates = new List<Accumulate>();

            foreach (XmlNode child in accumulateNode.ChildNodes)
            {
                // A non-element child returns before anything is drawn, so every child must be an
                // element.
                if (child.Attributes == null) return;

                if (child.Name == "date")
                {
                    // One tuple is added per record, carrying the date child's left and top
                    // margins, its format string and the parsed analysis date. A second date child
                    // would append another full set of dates.
                    dateInfos.AddRange(_recordAnalysis.Select(analysis => new Tuple<int, int, string, DateTime>(
                        int.Parse(child.Attributes["marginLeft"].Value),
                        int.Parse(child.Attributes["marginTop"].Value),
                        child.Attributes["format"].Value,
                        DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal))));

                    // The date order is reversed under the same condition used for the series
                    // values below, so each dot stays above its own date.
                    if (_analysis.IS_APBOARD)
                        dateInfos.Reverse();
                    else
                    {
                        if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                        {
                            dateInfos.Reverse();
                        }
                    }
                }
                else
                {
                    Accumulate accumulate = new Accumulate();

                    string valueVal = child.Attributes["value"].Value;
                    decimal result = decimal.Parse(ValueToString($"{{{{{valueVal}.Value}}}}"));
                    // Min starts at 99999 and Max at 0, so only positive results move them.
                    // Results above 99999 never lower Min, and with no positive results Min stays
                    // above Max.
                    accumulate.Min = 99999;
                    accumulate.Max = 0;

                    foreach (var analysis in _recordAnalysis)
                    {
                        _analysis = analysis;

                        result = decimal.Parse(ValueToString($"{{{{{valueVal}.Value}}}}"));
                        // Zero or negative results are kept in the list, so each series keeps one
                        // entry per record and stays aligned with the dates, but they do not
                        // affect the scale and are not drawn.
                        if (result > 0)
                        {
                            accumulate.Min = Math.Min(accumulate.Min, result);
                            accumulate.Max = Math.Max(accumulate.Max, result);
                        }

                        string value = result.ToString(System.Globalization.CultureInfo.CurrentCulture);
                        try
                        {
                            double roundOff = double.Parse(child.Attributes["round-off"].Value);
                            value = ConvertFloatingPointData(value, roundOff).ToString(System.Globalization.CultureInfo.CurrentCulture);
                        }
                        catch (NullReferenceException e)
                        {
                        }

                        // Each entry holds the raw number, which is used for the vertical
                        // position, and the formatted text, which is used for the dot label.
                        accumulate.Values.Add(new Tuple<decimal, string>(result, value));
                    }

                    accumulate.StartPosition = int.Parse(child.Attributes["marginLeft"].Value);
                    accumulate.TopPosition = int.Parse(child.Attributes["marginTop"].Value);
                    accumulate.Height = int.Parse(child.Attributes["height"].Value);
                    accumulates.Add(accumulate);
                    // _analysis is set back to the first record so that the machine checks that
                    // follow, and the next child, start from a known record. _recordAnalysis must
                    // therefore be non-empty here.
                    _analysis = _recordAnalysis.First();
                }
            }

            int interval= 39;

            var languagetagCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion,
                Settings.Default.LanguageTag);

            // interval is half the horizontal distance between consecutive points. Algorithm
            // version 3 and above uses 33. For older versions, Mg and Mh machines end up with
            // MaxNameSize and all others with 39.
            if (Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) >= 3)
            {
                interval = 33;
            }
            else
            {
                if (_analysis.Machine.MachineCode.Equals("Mg") || _analysis.Machine.MachineCode.Equals("Mh"))
                {
                    if (languagetagCode.Equals("SE"))
                    {
                        interval = 39;
                    }
                    else if (languagetagCode.Equals("KR"))
                    {
                        interval = 38;
                    }
                    else
                    {
                        interval = 39;
                    }
                    interval = MaxNameSize;

                } else
                {
                    interval = 39;
                }
            }

            foreach (var item in accumulates)
            {
                int accumulateHeight = item.Height;
                // accumulatePosY is the bottom edge of the plot band, because the value scale
                // grows upward from TopPosition + Height.
                int accumulatePosY = item.TopPosition + accumulateHeight;

                // Dots are 7 × 7 ellipses, and the first one starts one interval to the right of
                // the series' StartPosition.
                Rectangle ellipseRect = new Rectangle(new Point(item.StartPosition + interval, 0), new Size(7, 7));
                Point prePoint = new Point();
                Pen pen = new Pen(new SolidBrush(System.Drawing.Color.Black), 2);

                // The reversal mutates the stored list in place, under the same rule used for
                // dateInfos above.
                if (_analysis.IS_APBOARD)
                    item.Values.Reverse();
                else
                {
                    if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                    {
                        item.Values.Reverse();
                    }
                }

                foreach (var listItem in item.Values)
                {
                    // When all positive values are equal (including a single positive value),
                    // every dot sits at half the band height. Otherwise the value is scaled
                    // linearly from Min at the bottom to Max at the top. For example, TopPosition
                    // 100, Height 60, Min 50, Max 80 and value 65 give 160 − 15 × 60 / 30 = 130.
                    if (item.Min == item.Max)
                    {
                        ellipseRect.Y = accumulatePosY - accumulateHeight / 2;
                    }
                    else
                    {
                        ellipseRect.Y = accumulatePosY - (int)((listItem.Item1 - item.Min) * ((decimal)accumulateHeight / (item.Max - item.Min)));
                    }
                    var text = listItem.Item2;

                    // The line connects dot centres, which are offset by half the 7-pixel size
                    // from the rectangle's corner.
                    Point curPoint = new Point(ellipseRect.X + ellipseRect.Width / 2, ellipseRect.Y + ellipseRect.Height / 2);

                    // 값이 0 이면 그리지 않는다.
                    if (listItem.Item1 > 0)
                    {
                        // prePoint starts as the empty point (0,0), so the first drawn dot has no
                        // incoming line. After a skipped non-positive value, the line runs
                        // straight from the last drawn dot to the next one.
                        if (!prePoint.IsEmpty)
                        {
                            _drawGraphics.DrawLine(pen, prePoint, curPoint);
                        }

                        _drawGraphics.FillEllipse(new SolidBrush(System.Drawing.Color.Black), ellipseRect);
                        // The label is raised by its measured height so that it sits just above
                        // the dot.
                        _drawGraphics.DrawString(text, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(ellipseRect.X, ellipseRect.Y - _drawGraphics.MeasureString(text, font).Height, text, align, font));
                        prePoint = curPoint;
                    }

                    // The X position advances by two intervals even for skipped values, so gaps
                    // keep their place on the axis.
                    ellipseRect.X += interval * 2;
                }
            }

            // The axis starts at the first date child's margins; without any date child, First()
            // throws.
            Point startPos = new Point(dateInfos.First().Item1, dateInfos.First().Item2);

            foreach (var item in dateInfos)
            {
                startPos.X += interval;



                // The date is formatted with the child's format string and split on spaces, and
                // the second token is drawn as a second line. The format must therefore produce at
                // least one space, or indexing [1] throws.
                string[] axisText = item.Item4.ToString(item.Item3).Split(' ');
                string val = string.Empty;

                // The first line comes from the language-specific date format rather than the
                // child's format string.
                val = Common.GetDateFormatFromLang(item.Item4, string.Empty, Settings.Default.LanguageTag, false);

                _drawGraphics.DrawString(val, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(startPos.X, startPos.Y, val, align, font));
                _drawGraphics.DrawString(axisText[1], font, new SolidBrush(System.Drawing.Color.Black), MeasureString(startPos.X, startPos.Y + _drawGraphics.MeasureString(axisText[1], font).Height, axisText[1], align, font));
                // Together with the step before drawing, each date advances two intervals,
                // matching the dot spacing. For example, with interval 33 the dates sit at 33, 99
                // and 165 pixels from marginLeft.
                startPos.X += interval;
            }
        }


    
        /// <summary>
        /// Draws a vertical bar chart of each child's value for at most maxBarCount records from
        /// the front of _recordAnalysis. Under each bar it prints date lines chosen by viewDate.
        /// horGap, viewDate and maxBarCount are optional per-child attributes with defaults 50, 1
        /// and 3. The value_min, value_low, value_top and value_max attributes are required and
        /// must evaluate to decimals.
        /// </summary>
        private void ParseNodeAccumulateVertical_RateScale(XmlNode accumulateNode)
        {
            int horGap = 50;
            int viewDate = 1;
            int maxBarCount = 3;


            var attributes = accumulateNode.Attributes;
            if (attributes == null) return;

            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value,
                attributes["textStyle"].Value);
            string align = attributes["textAlignment"].Value;

            List<Tuple<int, int, string, DateTime>> dateInfos = new List<Tuple<int, int, string, DateTime>>();
            List<AccumulateVer> accumulates = new List<AccumulateVer>();

            foreach (XmlNode child in accumulateNode.ChildNodes)
            {
                // A non-element child stops reading further children, but the children already
                // collected are still drawn.
                if (child.Attributes == null) break;

                AccumulateVer accumulate = new AccumulateVer();

                string valueVal = child.Attributes["value"].Value;

                valueVal = child.Attributes["value_min"].Value;
                decimal value_min = decimal.Parse(ValueToString($"{{{{{valueVal}}}}}"));

                valueVal = child.Attributes["value_low"].Value;
                decimal value_low = decimal.Parse(ValueToString($"{{{{{valueVal}}}}}"));

                valueVal = child.Attributes["value_top"].Value;
                decimal value_top = decimal.Parse(ValueToString($"{{{{{valueVal}}}}}"));

                valueVal = child.Attributes["value_max"].Value;
                decimal value_max = decimal.Parse(ValueToString($"{{{{{valueVal}}}}}"));

                // Each optional setting falls back to its default when the attribute is missing or
                // not an integer, since the bare catch swallows both cases. horGap is a single
                // variable read per child but only used during drawing, so the last child's horGap
                // spaces all the bar groups.
                try
                {
                    valueVal = child.Attributes["horGap"].Value;
                    horGap = int.Parse(valueVal);
                }
                catch
                {
                    horGap = 50;
                }


                try
                {
                    valueVal = child.Attributes["viewDate"].Value;
                    viewDate = int.Parse(valueVal);
                }
                catch
                {
                    viewDate=1;
                }

                try
                {
                    valueVal = child.Attributes["maxBarCount"].Value;
                    maxBarCount = int.Parse(valueVal);
                }
                catch
                {
                    maxBarCount =3;
                }

                int inlinecount = 0;
                decimal tempMax = 0;
                decimal tempMin = 99999;
                // Here the expression is evaluated without the ".Value" suffix used by
                // ParseNodeAccumulate, and _analysis is switched to each record in turn.
                foreach (var analysis in _recordAnalysis)
                {
                    _analysis = analysis;

                    valueVal = child.Attributes["value"].Value;
                    decimal result = decimal.Parse(ValueToString($"{{{{{valueVal}}}}}"));
                    string end = "";
                    try
                    {
                        // The optional end text is appended only inside the round-off block, so it
                        // appears only when round-off is also present.
                        end = child.Attributes["end"].Value;
                    }
                    catch (NullReferenceException e)
                    {
                    }

                    // tempMax and tempMin track only positive results and become the scale of the
                    // bars.
                    if (result > 0 && result > tempMax)
                        tempMax = result;
                    if (result > 0 && result <tempMin)
                        tempMin = result;

                    string value = result.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    try
                    {
                        double roundOff = double.Parse(child.Attributes["round-off"].Value);
                        value = ConvertFloatingPointData(value, roundOff).ToString(System.Globalization.CultureInfo.CurrentCulture);
                        value = value + end;
                    }
                    catch (NullReferenceException e)
                    {
                    }

                    // viewDate 1 gives the year as the first line and "MM.dd" as the second.
                    // viewDate 2 gives "yy.MM.dd" and "HH:mm", with the ':' replaced by the
                    // current culture's time separator. Any other value gives empty date lines.
                    // Here the date is parsed with the current culture.
                    if (viewDate == 1)
                    {
                        accumulate.Values.Add(new Tuple<decimal, string, string, string>(result, value, 
                            DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal).Year.ToString(), 
                            String.Format("{0:MM.dd}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal))
                            ));
                    }
                    else if (viewDate == 2)
                    {
                        accumulate.Values.Add(new Tuple<decimal, string, string, string>(result, value, 
                            String.Format("{0:yy.MM.dd}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal)), 
                            String.Format("{0:HH:mm}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal))));
                    }
                    else
                    {
                        accumulate.Values.Add(new Tuple<decimal, string, string, string>(result, value, string.Empty, string.Empty));
                    }


                    // The check runs after the entry is added, so exactly min(maxBarCount, record
                    // count) entries are kept. A maxBarCount of 1 or less still keeps one entry.
                    if (inlinecount + 1 >= maxBarCount)
                    {
                        break;
                    }
                    inlinecount++;
                }

                accumulate.StartXPosition = int.Parse(child.Attributes["marginLeft"].Value);
                accumulate.StartYPosition = int.Parse(child.Attributes["marginTop"].Value);
                // The bar heights run from a third of the height attribute up to the largest
                // multiple of three not above it, using integer division. For example, height 100
                // gives MinPosition 33 and MaxPosition 99.
                accumulate.MinPosition = int.Parse(child.Attributes["height"].Value) / 3;
                accumulate.LowPosition = 0;
                accumulate.TopPosition = 0;
                accumulate.MaxPosition = int.Parse(child.Attributes["height"].Value) / 3 * 3;
                accumulate.Min = value_min;
                accumulate.Low = 0;
                accumulate.Top = 0;
                accumulate.Max = value_max;
                // Min and Max finally hold the observed positive range, replacing the value_min
                // and value_max numbers assigned just above.
                accumulate.Min = tempMin;
                accumulate.Max = tempMax;
                accumulates.Add(accumulate);
                _analysis = _recordAnalysis.First();
            }


            int interval = 0;


            SizeF sizeOf = new SizeF(0, 0);

            foreach (var item in accumulates)
            {
                // interval is reset for each child, so every series starts at its own
                // StartXPosition and steps right by horGap per record.
                interval = 0;
                decimal maxValue = item.Max;
                decimal minVaue = item.Min;

                // Bars are reversed in place under the same APBOARD or Mc/Md rule as the line
                // chart.
                if (_analysis.IS_APBOARD)
                    item.Values.Reverse();
                else
                {
                    if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                    {
                        item.Values.Reverse();
                    }
                }


                foreach (var listItem in item.Values)
                {
                    int itemHeight = 0;

                    if ((float)listItem.Item1 > 0)
                    {
                        if (maxValue == minVaue)
                        {
                            itemHeight = item.MinPosition;
                        }
                        else
                        {
                            // The bar height is scaled linearly between MinPosition and
                            // MaxPosition. For example, MinPosition 30, MaxPosition 90, min 20,
                            // max 40 and value 30 give (60 / 20) × 10 + 30 = 60. When min equals
                            // max, every bar gets MinPosition, so the smallest positive value
                            // still shows as a visible bar.
                            itemHeight =  (int)(((float)item.MaxPosition - (float)item.MinPosition) / ((float)maxValue - (float)minVaue) * ((float)listItem.Item1 - (float)minVaue));
                            itemHeight = itemHeight + item.MinPosition;
                        }
                        // The bar's top-left corner is raised by its height, so it grows upward
                        // from StartYPosition; bars are a fixed 15 pixels wide.
                        Point curPoint = new Point(item.StartXPosition+interval, item.StartYPosition - itemHeight);
                        sizeOf.Width = 15;
                        sizeOf.Height = itemHeight;
                        var itemRect = new RectangleF(curPoint, sizeOf);

                        _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.Black), itemRect);

                        // The value label is centred on the bar and placed 15 pixels above its
                        // top.
                        var point = MeasureString(item.StartXPosition + interval + sizeOf.Width / 2, item.StartYPosition - itemHeight - 15, listItem.Item2, align, font);

                        try
                        {
                            if ((float)listItem.Item1 > 0)
                            {
                                _drawGraphics.DrawString(listItem.Item2, font, new SolidBrush(System.Drawing.Color.Black), point);
                            }
                        }
                        catch { }
                        //값 아래 출력
                        point = MeasureString(item.StartXPosition + interval + sizeOf.Width / 2, item.StartYPosition + 5, listItem.Item3, align, font);
                        // The two date lines sit 5 and 15 pixels below the baseline.
                        _drawGraphics.DrawString(listItem.Item3, font, new SolidBrush(System.Drawing.Color.Black), point);

                        point = MeasureString(item.StartXPosition + interval + sizeOf.Width / 2, item.StartYPosition + 15, listItem.Item4, align, font);
                        _drawGraphics.DrawString(listItem.Item4, font, new SolidBrush(System.Drawing.Color.Black), point);
                    }

                    // Date lines are drawn here whether or not a bar was drawn, so records with
                    // non-positive values still get axis labels. sizeOf keeps the last bar's
                    // width; before any bar is drawn it is 0, so the dates of leading non-positive
                    // records sit 7.5 pixels further left.
                    if (listItem.Item3.Trim() != string.Empty)
                    {
                        var point = MeasureString(item.StartXPosition + interval + sizeOf.Width / 2, item.StartYPosition + 5, listItem.Item3, align, font);
                        _drawGraphics.DrawString(listItem.Item3, font, new SolidBrush(System.Drawing.Color.Black), point);

                        point = MeasureString(item.StartXPosition + interval + sizeOf.Width / 2, item.StartYPosition + 15, listItem.Item4, align, font);
                        _drawGraphics.DrawString(listItem.Item4, font, new SolidBrush(System.Drawing.Color.Black), point);
                    }

                    // Every record advances the X position by horGap, including those without a
                    // bar.
                    interval = interval + horGap;

                }
            }

        }
        /// <summary>
        /// Draws the node's fixed text shifted right by an offset chosen from the evaluated integer
        /// grade. Grade 1 and any unlisted grade use lowType, while grades 2 and 3 both use
        /// optimalType. The value must evaluate to an integer, and the offset attribute that is
        /// chosen must be present.
        /// </summary>
        private void ParseNodeProteinType(XmlNode proteinTypeNode)
        {
            var attributes = proteinTypeNode.Attributes;
            if (attributes == null) return;

            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            var value = int.Parse(ValueToString($"{{{{{attributes["value"].Value}}}}}"));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value,
                attributes["textStyle"].Value);
            string text = attributes["text"].Value;

            switch (value)
            {
                case 1:
                    marginLeft += int.Parse(attributes["lowType"].Value);
                    break;
                case 2:
                    marginLeft += int.Parse(attributes["optimalType"].Value);
                    break;
                case 3:
                    marginLeft += int.Parse(attributes["optimalType"].Value);
                    break;
                default:
                    marginLeft += int.Parse(attributes["lowType"].Value);
                    break;
            }

            var point = MeasureString(marginLeft, marginTop, text, attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(text, font, new SolidBrush(System.Drawing.Color.Black), point);
        }

        /// <summary>
        /// Same placement as the protein marker: grade 1 and any other grade shift by lowType,
        /// grades 2 and 3 by optimalType, and then the node's text is drawn at that point.
        /// </summary>
        private void ParseNodeMineralType(XmlNode mineralTypeNode)
        {
            var attributes = mineralTypeNode.Attributes;
            if (attributes == null) return;

            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            var value = int.Parse(ValueToString($"{{{{{attributes["value"].Value}}}}}"));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value,
                attributes["textStyle"].Value);
            string text = attributes["text"].Value;

            switch (value)
            {
                case 1:
                    marginLeft += int.Parse(attributes["lowType"].Value);
                    break;
                case 2:
                    marginLeft += int.Parse(attributes["optimalType"].Value);
                    break;
                case 3:
                    marginLeft += int.Parse(attributes["optimalType"].Value);
                    break;
                default:
                    marginLeft += int.Parse(attributes["lowType"].Value);
                    break;
            }

            var point = MeasureString(marginLeft, marginTop, text, attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(text, font, new SolidBrush(System.Drawing.Color.Black), point);
        }

        /// <summary>
        /// Places the node's text by comparing a decimal value against two evaluated bounds instead
        /// of a grade number. A value below boundary_low uses lowType, a value above boundary_top
        /// uses overType, and anything between them, both ends included, uses optimalType. For
        /// example, with bounds 10 and 20, a value of 20 is optimal and 20.1 is over.
        /// </summary>
        private void ParseNodeFattyTypeType2(XmlNode fattyTypeNode)
        {
            var attributes = fattyTypeNode.Attributes;
            if (attributes == null) return;

            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            decimal value = decimal.Parse(ValueToString($"{{{{{attributes["value"].Value}}}}}"));
            decimal low = decimal.Parse(ValueToString($"{{{{{attributes["boundary_low"].Value}}}}}"));
            decimal high = decimal.Parse(ValueToString($"{{{{{attributes["boundary_top"].Value}}}}}"));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value,
                attributes["textStyle"].Value);
            string text = attributes["text"].Value;


            if (value < low)
            {
                marginLeft += int.Parse(attributes["lowType"].Value);
            }
            else if (value > high)
            {
                marginLeft += int.Parse(attributes["overType"].Value);
            }
            else
            {
                marginLeft += int.Parse(attributes["optimalType"].Value);
            }

            var point = MeasureString(marginLeft, marginTop, text, attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(text, font, new SolidBrush(System.Drawing.Color.Black), point);
        }


    }

}
