/*
 * Draws report charts and result markers onto the shared _drawGraphics surface from XML layout
 * nodes, with one method per node kind. The three graph methods read font and alignment from a
 * parent node. For each child element they resolve placeholder values through ValueToString once
 * per record in _recordAnalysis and collect them into AccumulateVer objects. Only after all
 * children are read do they draw bars, labels and date text. While iterating records they reassign
 * the shared _analysis field, then set it back to the first record, and in the first two graphs
 * that first record decides whether bar order is reversed. The three type methods each place one
 * fixed text at a horizontal offset chosen by comparing a resolved value with fixed cases or
 * boundaries.
 */
using Braledor.Api.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Drawing;


namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP
    {
        /// <summary>
        /// 経過グラフ（折れ線グラフ_縦 低い値）
        /// </summary>
        /// <param name="accumulateNode"></param>
        private void ParseNodeAccumulateVertical(XmlNode accumulateNode)
        {
            //データ間隔幅
            int horGap = 50;
            //年月表示
            int viewDate = 1;
            // These defaults are shared by all children, and each child's own horGap, viewDate and
            // maxBarCount attributes overwrite them in turn. viewDate and maxBarCount act while
            // that child is parsed. The drawing pass below spaces bars with the horGap left by the
            // last child read.
            int maxBarCount = 3;

            // A parent node without an attributes collection draws nothing; font and textAlignment
            // come from the parent and apply to the text of every child series.
            XmlAttributeCollection attributes = accumulateNode.Attributes;
            if (attributes == null) return;
            // Required attributes like font, textSize and textStyle have no fallback: the
            // XmlAttributeCollection indexer returns null for a missing name, so .Value throws and
            // the exception leaves this method.
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            var textAlignment = attributes["textAlignment"].Value;

            List<AccumulateVer> lstAccumulateVer = new List<AccumulateVer>();
            // Each child element describes one series. The loop stops, rather than skips, at the
            // first child whose Attributes is null (a non-element node such as a comment), so
            // children after it are ignored.
            foreach (XmlNode textNode in accumulateNode.ChildNodes)
            {
                if (textNode.Attributes == null) break;
                AccumulateVer permissionType = new AccumulateVer();

                var valueText = textNode.Attributes["value"].Value;
                valueText = textNode.Attributes["value_min"].Value;
                // The format string turns the attribute text into the form {{name}}, since each
                // doubled brace in the format yields one brace, and ValueToString resolves that.
                // Its result must parse as a decimal in the current culture or decimal.Parse
                // throws.
                decimal ValueMin = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                valueText = textNode.Attributes["value_low"].Value;
                decimal ValueLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                valueText = textNode.Attributes["value_top"].Value;
                decimal ValueTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                valueText = textNode.Attributes["value_max"].Value;
                decimal ValueMax = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                // Optional attributes: a missing attribute (null reference) or non-numeric text is
                // caught and the default is restored, so a child without the setting does not
                // inherit the previous child's value.
                try
                {
                    valueText = textNode.Attributes["horGap"].Value;
                    horGap = int.Parse(valueText);
                }
                catch
                {
                    horGap = 50;
                }

                try
                {
                    valueText = textNode.Attributes["viewDate"].Value;
                    viewDate = int.Parse(valueText);
                }
                catch
                {
                    viewDate = 1;
                }

                try
                {
                    valueText = textNode.Attributes["maxBarCount"].Value;
                    maxBarCount = int.Parse(valueText);
                }
                catch
                {
                    maxBarCount = 3;
                }

                // rec counts records taken so far. MaxValue starts at 0 and becomes the largest
                // value across those records, which is the divisor for every bar height in this
                // series.
                int rec = 0;
                decimal MaxValue = 0;
                foreach (Analysis analysis in _recordAnalysis)
                {
                    // The shared _analysis field is pointed at the current record before
                    // ValueToString runs, and AnalysisDate below is read from the same record.
                    _analysis = analysis;

                    valueText = textNode.Attributes["value"].Value;
                    decimal value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                    string add = "";
                    // end is an optional suffix; when it is absent the indexer yields null, .Value
                    // throws NullReferenceException, and add stays empty.
                    try
                    {
                        add = textNode.Attributes["end"].Value;
                    }
                    catch (NullReferenceException)
                    {
                        //処理なし
                    }

                    if(value > MaxValue)
                    {
                        MaxValue = value;
                    }

                    // The label starts as the value in the current culture and is replaced by
                    // ConvertFloatingPointData's result when round-off exists. The end suffix is
                    // appended only in that branch, so without round-off the label has no suffix
                    // even if end is set.
                    var resultstring = value.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    try
                    {
                        double roundOff = double.Parse(textNode.Attributes["round-off"].Value);
                        resultstring = ConvertFloatingPointData(resultstring, roundOff).ToString(System.Globalization.CultureInfo.CurrentCulture);
                        resultstring = resultstring + add;
                    }
                    catch (NullReferenceException)
                    {
                        //処理なし
                    }


                    // Tuple layout: Item1 is the raw value for bar height, Item2 the label above
                    // the bar, and Item3 and Item4 two text lines under the baseline. viewDate 1
                    // gives the four-digit year and MM.dd, 2 gives yy.MM.dd and HH:mm, and any
                    // other number leaves both lines empty. AnalysisDate must match yyyyMMddHHmm
                    // or ParseExact throws.
                    if (viewDate == 1)
                    {
                        permissionType.Values.Add(new Tuple<decimal, string, string, string>(value, resultstring, DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal).Year.ToString(), string.Format("{0:MM.dd}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal))));
                    }
                    else if (viewDate == 2)
                    {
                        permissionType.Values.Add(new Tuple<decimal, string, string, string>(value, resultstring, string.Format("{0:yy.MM.dd}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal)), string.Format("{0:HH:mm}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal))));
                    }
                    else
                    {
                        permissionType.Values.Add(new Tuple<decimal, string, string, string>(value, resultstring, string.Empty, string.Empty));
                    }

                    // This stops after maxBarCount records. With 3, items are added at rec 0, 1
                    // and 2, and the check 2 + 1 >= 3 ends the loop; a maxBarCount of 1 or less
                    // still keeps one record.
                    if (rec + 1 >= maxBarCount)
                    {
                        break;
                    }
                    rec++;
                }

                // StartYPosition is the baseline the bars stand on, because each bar is drawn
                // upward from it, and StartXPosition is where the first bar's left edge sits.
                permissionType.StartXPosition = int.Parse(textNode.Attributes["marginLeft"].Value);
                permissionType.StartYPosition = int.Parse(textNode.Attributes["marginTop"].Value);
                permissionType.MinPosition = 0;
                // Band positions are thirds of height with integer division. Height 300 gives 100,
                // 200 and 300, while height 100 gives 33, 66 and 99, so MaxPosition can fall short
                // of height. Only MaxPosition is used when this method draws.
                permissionType.LowPosition = int.Parse(textNode.Attributes["height"].Value) / 3;
                permissionType.TopPosition = int.Parse(textNode.Attributes["height"].Value) / 3 * 2;
                permissionType.MaxPosition = int.Parse(textNode.Attributes["height"].Value) / 3 * 3;
                permissionType.Min = ValueMin;
                permissionType.Low = ValueLow;
                permissionType.Top = ValueTop;
                permissionType.Max = ValueMax;
                permissionType.MaxValue = MaxValue;

                lstAccumulateVer.Add(permissionType);
                // _analysis goes back to the first record because the drawing pass reads
                // IS_APBOARD and Machine from it.
                _analysis = _recordAnalysis.First();
            }

            int graphDataCnt = 0;

            SizeF mesureSize = new SizeF(0,0);           

            // Drawing starts only after every child has been parsed, and each series starts again
            // at its own StartXPosition.
            foreach (var permissionType in lstAccumulateVer)
            {
                graphDataCnt = 0;
                decimal MaxValue = permissionType.MaxValue;

                // When the first record's IS_APBOARD is set, or its machine code is exactly Mc or
                // Md, the stored values are reversed in place, flipping which record is drawn
                // leftmost.
                if (_analysis.IS_APBOARD)
                {
                    permissionType.Values.Reverse();
                }
                else if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                {
                    permissionType.Values.Reverse();
                }

                foreach (var value in permissionType.Values)
                {
                    int drawPotision = 0;
                    // Bar height is proportional to the series' largest value. MaxPosition 300,
                    // MaxValue 80 and a value of 60 give 300 * 60 / 80 = 225 pixels, and the
                    // largest value reaches MaxPosition.
                    drawPotision = (int)((float)permissionType.MaxPosition * (float)value.Item1 / (float)MaxValue);


                    //体重
                    Point pointWeight = new Point(permissionType.StartXPosition + graphDataCnt, permissionType.StartYPosition - drawPotision);
                    // The rectangle's top-left is StartYPosition minus the height, and its height
                    // is that same amount. Every bar is therefore 15 pixels wide with its bottom
                    // on StartYPosition.
                    mesureSize.Width = 15;
                    mesureSize.Height = drawPotision;
                    RectangleF rectWeight = new RectangleF(pointWeight, mesureSize);
                    _drawGraphics.FillRectangle(new SolidBrush(Color.Black), rectWeight);
                    // The value label is anchored at the bar's horizontal centre, 15 pixels above
                    // its top, and drawn only for values above zero; any exception from drawing it
                    // is swallowed.
                    PointF pointF1 = MeasureString(permissionType.StartXPosition + graphDataCnt + (mesureSize.Width / 2), permissionType.StartYPosition - drawPotision - 15, value.Item2, textAlignment, font);
                    try
                    {
                        if((float)value.Item1 > 0)
                        {
                            _drawGraphics.DrawString(value.Item2, font, new SolidBrush(Color.Black), pointF1);
                        }
                    }
                    catch
                    {
                    }

                    // The two date lines sit 5 and 15 pixels below the baseline under the bar's
                    // centre, and they are drawn even when empty.
                    pointF1 = MeasureString(permissionType.StartXPosition + graphDataCnt + (mesureSize.Width / 2), permissionType.StartYPosition + 5, value.Item3, textAlignment, font);
                    _drawGraphics.DrawString(value.Item3, font, new SolidBrush(Color.Black), pointF1);
                    pointF1 = MeasureString(permissionType.StartXPosition + graphDataCnt + (mesureSize.Width / 2), permissionType.StartYPosition + 15, value.Item4, textAlignment, font);
                    _drawGraphics.DrawString(value.Item4, font, new SolidBrush(Color.Black), pointF1);
                    // The next bar starts horGap pixels to the right, so with the default 50 and a
                    // width of 15 there are 35 pixels between bars.
                    graphDataCnt += horGap;
                }
            }
        }

        /// <summary>
        /// 経過グラフ（折れ線グラフ_縦 目安値）
        /// </summary>
        /// <param name="accumulateNode"></param>
        private void ParseNodeAccumulateVertical_RateScale(XmlNode accumulateNode)
        {
            //データ間隔幅
            int horGap = 50;
            //年月表示
            int viewDate = 1;
            // Defaults and attribute handling match ParseNodeAccumulateVertical. Here, though,
            // bars are scaled between the smallest and largest positive values instead of from
            // zero.
            int maxBarCount = 3;

            XmlAttributeCollection attributes = accumulateNode.Attributes;
            if (attributes == null) return;
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            var textAlignment = attributes["textAlignment"].Value;

            List<AccumulateVer> lstAccumulateVer = new List<AccumulateVer>();
            foreach (XmlNode textNode in accumulateNode.ChildNodes)
            {
                if (textNode.Attributes == null) break;
                AccumulateVer permissionType = new AccumulateVer();

                var valueText = textNode.Attributes["value"].Value;
                valueText = textNode.Attributes["value_min"].Value;
                decimal ValueMin = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                valueText = textNode.Attributes["value_low"].Value;
                decimal ValueLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                valueText = textNode.Attributes["value_top"].Value;
                decimal ValueTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                valueText = textNode.Attributes["value_max"].Value;
                decimal ValueMax = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                try
                {
                    valueText = textNode.Attributes["horGap"].Value;
                    horGap = int.Parse(valueText);
                }
                catch
                {
                    horGap = 50;
                }

                try
                {
                    valueText = textNode.Attributes["viewDate"].Value;
                    viewDate = int.Parse(valueText);
                }
                catch
                {
                    viewDate = 1;
                }

                try
                {
                    valueText = textNode.Attributes["maxBarCount"].Value;
                    maxBarCount = int.Parse(valueText);
                }
                catch
                {
                    maxBarCount = 3;
                }

                int rec = 0;
                decimal MaxValue = decimal.Zero;
                // MinValue starts at 99999 as a ceiling that any smaller positive value replaces.
                // A series with no positive value keeps 0 and 99999, and no bar is drawn for it.
                decimal MinValue = 99999;
                foreach (Analysis analysis in _recordAnalysis)
                {
                    _analysis = analysis;

                    valueText = textNode.Attributes["value"].Value;
                    decimal value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                    string add = "";
                    try
                    {
                        add = textNode.Attributes["end"].Value;
                    }
                    catch (NullReferenceException)
                    {
                        //処理なし
                    }

                    // Only positive values take part in the range; zero or negative values are
                    // still stored and keep their column, but get no bar.
                    if (value > decimal.Zero && value > MaxValue)
                    {
                        MaxValue = value;
                    }
                    if (value > decimal.Zero && value < MinValue)
                    {
                        MinValue = value;
                    }

                    var resultstring = value.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    try
                    {
                        double roundOff = double.Parse(textNode.Attributes["round-off"].Value);
                        resultstring = ConvertFloatingPointData(resultstring, roundOff).ToString(System.Globalization.CultureInfo.CurrentCulture);
                        resultstring = resultstring + add;
                    }
                    catch (NullReferenceException)
                    {
                        //処理なし
                    }


                    if (viewDate == 1)
                    {
                        permissionType.Values.Add(new Tuple<decimal, string, string, string>(value, resultstring, DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal).Year.ToString(), string.Format("{0:MM.dd}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal))));
                    }
                    else if (viewDate == 2)
                    {
                        permissionType.Values.Add(new Tuple<decimal, string, string, string>(value, resultstring, string.Format("{0:yy.MM.dd}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal)), string.Format("{0:HH:mm}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal))));
                    }
                    else
                    {
                        permissionType.Values.Add(new Tuple<decimal, string, string, string>(value, resultstring, string.Empty, string.Empty));
                    }

                    if (rec + 1 >= maxBarCount)
                    {
                        break;
                    }
                    rec++;
                }

                permissionType.StartXPosition = int.Parse(textNode.Attributes["marginLeft"].Value);
                permissionType.StartYPosition = int.Parse(textNode.Attributes["marginTop"].Value);
                // MinPosition, a third of height, is the height given to the smallest positive
                // value. MaxPosition is the full height rounded down to a multiple of three, and
                // LowPosition and TopPosition are set to 0.
                permissionType.MinPosition = int.Parse(textNode.Attributes["height"].Value) / 3;
                permissionType.LowPosition = 0;
                permissionType.TopPosition = 0;
                permissionType.MaxPosition = int.Parse(textNode.Attributes["height"].Value) / 3 * 3;
                permissionType.Min = ValueMin;
                permissionType.Low = decimal.Zero;
                permissionType.Top = decimal.Zero;
                permissionType.Max = ValueMax;
                // Min and Max first take value_min and value_max. They are then overwritten by the
                // observed positive extremes, and those are what the drawing uses.
                permissionType.Min = MinValue;
                permissionType.Max = MaxValue;

                lstAccumulateVer.Add(permissionType);
                _analysis = _recordAnalysis.First();
            }

            int graphDataCnt = 0;

            SizeF mesureSize = new SizeF(0, 0);

            foreach (var permissionType in lstAccumulateVer)
            {
                graphDataCnt = 0;
                decimal MaxValue = permissionType.Max;
                decimal MinValue = permissionType.Min;

                // Bar order is reversed on the same conditions as in ParseNodeAccumulateVertical,
                // judged from the first record.
                if (_analysis.IS_APBOARD)
                {
                    permissionType.Values.Reverse();
                }
                else if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                {
                    permissionType.Values.Reverse();
                }

                foreach (var value in permissionType.Values)
                {
                    int drawPotision = 0;
                    // Non-positive values get no bar and no value label. graphDataCnt still
                    // advances by horGap, so later bars keep the column of their record.
                    if ((float)value.Item1 > 0)
                    {
                        // Equal extremes (a single positive value, or all alike) would make the
                        // scale below divide by zero, so the bar takes MinPosition instead.
                        if (MaxValue == MinValue)
                        {
                            drawPotision = permissionType.MinPosition;
                        }
                        else
                        {
                            // This is a linear map from [MinValue, MaxValue] onto [MinPosition,
                            // MaxPosition]. With height 300 the range is 100 to 300, and with Min
                            // 50, Max 70 and value 60 it gives 200 / 20 * 10 = 100, plus 100, for
                            // 200 pixels.
                            drawPotision = (int)(((float)permissionType.MaxPosition - (float)permissionType.MinPosition) / ((float)MaxValue - (float)MinValue) * ((float)value.Item1 - (float)MinValue));
                            drawPotision = drawPotision + permissionType.MinPosition;
                        }

                        //体重
                        Point pointWeight = new Point(permissionType.StartXPosition + graphDataCnt, permissionType.StartYPosition - drawPotision);
                        // Bar geometry and labels follow ParseNodeAccumulateVertical: 15 pixels
                        // wide, bottom on StartYPosition, and the value label 15 pixels above the
                        // top.
                        mesureSize.Width = 15;
                        mesureSize.Height = drawPotision;
                        RectangleF rectWeight = new RectangleF(pointWeight, mesureSize);
                        _drawGraphics.FillRectangle(new SolidBrush(Color.Black), rectWeight);
                        PointF pointF1 = MeasureString(permissionType.StartXPosition + graphDataCnt + (mesureSize.Width / 2), permissionType.StartYPosition - drawPotision - 15, value.Item2, textAlignment, font);
                        try
                        {
                            if ((float)value.Item1 > 0)
                            {
                                _drawGraphics.DrawString(value.Item2, font, new SolidBrush(Color.Black), pointF1);
                            }
                        }
                        catch
                        {
                        }

                        pointF1 = MeasureString(permissionType.StartXPosition + graphDataCnt + (mesureSize.Width / 2), permissionType.StartYPosition + 5, value.Item3, textAlignment, font);
                        _drawGraphics.DrawString(value.Item3, font, new SolidBrush(Color.Black), pointF1);
                        pointF1 = MeasureString(permissionType.StartXPosition + graphDataCnt + (mesureSize.Width / 2), permissionType.StartYPosition + 15, value.Item4, textAlignment, font);
                        _drawGraphics.DrawString(value.Item4, font, new SolidBrush(Color.Black), pointF1);
                    }
                    // Date lines are drawn here for every record with a non-blank Item3, so a
                    // column without a bar still shows its date. When viewDate is not 1 or 2,
                    // Item3 is empty and nothing is drawn.
                    if (value.Item3.Trim() != string.Empty)
                    {
                        // mesureSize keeps the width of the last bar drawn, and that width is 0
                        // until the first bar. The date of a leading non-positive record is
                        // therefore anchored 7.5 pixels further left than a bar's centre.
                        var pointF1 = MeasureString(permissionType.StartXPosition + graphDataCnt + (mesureSize.Width / 2), permissionType.StartYPosition + 5, value.Item3, textAlignment, font);
                        _drawGraphics.DrawString(value.Item3, font, new SolidBrush(Color.Black), pointF1);
                        pointF1 = MeasureString(permissionType.StartXPosition + graphDataCnt + (mesureSize.Width / 2), permissionType.StartYPosition + 15, value.Item4, textAlignment, font);
                        _drawGraphics.DrawString(value.Item4, font, new SolidBrush(Color.Black), pointF1);
                    }

                    graphDataCnt += horGap;
                }
            }
        }

        /// <summary>
        /// 経過グラフ（折れ線グラフ_縦）
        /// </summary>
        /// <param name="accumulateNode"></param>
        private void ParseNodeGraphVertical(XmlNode accumulateNode)
        {
            // Besides font and alignment, the parent's own margins anchor the dashed guide lines,
            // while each child's margins anchor its bar.
            XmlAttributeCollection attributes = accumulateNode.Attributes;
            if (attributes == null) return;
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            var textAlignment = attributes["textAlignment"].Value;
            var tagStartXPosition = int.Parse(attributes["marginLeft"].Value);
            var tagStartYPosition = int.Parse(attributes["marginTop"].Value);

            List<AccumulateVer> lstAccumulateVer = new List<AccumulateVer>();
            foreach (XmlNode textNode in accumulateNode.ChildNodes)
            {
                if (textNode.Attributes == null) break;
                AccumulateVer permissionType = new AccumulateVer();

                var valueText = textNode.Attributes["value"].Value;
                valueText = textNode.Attributes["value_min"].Value;
                decimal ValueMin = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                valueText = textNode.Attributes["value_low"].Value;
                decimal ValueLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                valueText = textNode.Attributes["value_top"].Value;
                decimal ValueTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                valueText = textNode.Attributes["value_max"].Value;
                decimal ValueMax = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));


                // Only the first record is used: the loop body ends with break, so each series
                // holds exactly one value.
                foreach (Analysis analysis in _recordAnalysis)
                {
                    _analysis = analysis;

                    valueText = textNode.Attributes["value"].Value;
                    decimal value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", valueText)));

                    var resultstring = value.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    try
                    {
                        double roundOff = double.Parse(textNode.Attributes["round-off"].Value);
                        resultstring = ConvertFloatingPointData(resultstring, roundOff).ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException)
                    {
                        //処理なし
                    }


                
                    // The label always ends in kg, appended after optional rounding. Item3 and
                    // Item4 hold the year and MM.dd of the record, but this method never draws
                    // them.
                    permissionType.Values.Add(new Tuple<decimal, string, string, string>(value, (resultstring+ "kg"), DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal).Year.ToString(), string.Format("{0:MM.dd}", DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal))));

                    //１件のみ表示
                    break;
                }

                permissionType.StartXPosition = int.Parse(textNode.Attributes["marginLeft"].Value);
                permissionType.StartYPosition = int.Parse(textNode.Attributes["marginTop"].Value);
                // There are four fixed band positions, with the same integer-division rounding.
                // Height 240 gives MinPosition 20 (a twelfth), LowPosition 80, TopPosition 160 and
                // MaxPosition 240.
                permissionType.MinPosition =  int.Parse(textNode.Attributes["height"].Value) / 12;
                permissionType.LowPosition = int.Parse(textNode.Attributes["height"].Value) / 3;
                permissionType.TopPosition = int.Parse(textNode.Attributes["height"].Value) / 3 * 2;
                permissionType.MaxPosition = int.Parse(textNode.Attributes["height"].Value) / 3 * 3;
                permissionType.Min = ValueMin;
                permissionType.Low = ValueLow;
                permissionType.Top = ValueTop;
                permissionType.Max = ValueMax;

                lstAccumulateVer.Add(permissionType);

                //横に補助線を引く
                float[] dash = { 10, 10 };
                // The dashed pen uses a pattern of 10 on and 10 off, in units of the pen width,
                // which is the default of 1 here.
                Pen p = new Pen(new SolidBrush(Color.Black));
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                p.DashPattern = dash;

                // Guide lines at the Low and Top levels run 412 pixels right from the parent's
                // marginLeft. They are measured up from the parent's marginTop, not the child's,
                // and are drawn during parsing, before any bar, so bars paint over them.
                _drawGraphics.DrawLine(p, new Point(tagStartXPosition, tagStartYPosition - permissionType.LowPosition), new Point(tagStartXPosition+412, tagStartYPosition - permissionType.LowPosition));
                _drawGraphics.DrawLine(p, new Point(tagStartXPosition, tagStartYPosition - permissionType.TopPosition), new Point(tagStartXPosition + 412, tagStartYPosition - permissionType.TopPosition));

                // This restores the shared _analysis field to the first record after the record
                // loop moved it.
                _analysis = _recordAnalysis.First();
            }

            int graphDataCnt = 0;

            SizeF mesureSize = new SizeF(0, 0);

            foreach (var permissionType in lstAccumulateVer)
            {
                graphDataCnt = 0;

                foreach (var value in permissionType.Values)
                {
                    int drawPotision = 0;
                    // The scale is piecewise: each band between the configured Min, Low, Top and
                    // Max maps onto its own fixed slice of height, so a narrow value band can get
                    // as much room as a wide one. Values at or above Max are capped at
                    // MaxPosition, and values at or below Min are held at MinPosition.
                    if (value.Item1 >= permissionType.Max)
                    {
                        drawPotision = permissionType.MaxPosition;
                    }
                    else if(value.Item1 >= permissionType.Top && value.Item1 < permissionType.Max)
                    {
                        // Upper band example with Top 25, Max 35, TopPosition 160 and MaxPosition
                        // 240: a value of 30 gives (30 - 25) / (35 - 25) * 80 + 160 = 200.
                        drawPotision = (int)(((float)value.Item1 - (float)permissionType.Top) / ((float)permissionType.Max - (float)permissionType.Top) * ((float)permissionType.MaxPosition - (float)permissionType.TopPosition) + permissionType.TopPosition);
                    }
                    else if (value.Item1 >= permissionType.Low && value.Item1 < permissionType.Top)
                    {
                        // Middle band example with Low 20, Top 25 and positions 80 and 160: a
                        // value of 22 gives 2 / 5 * 80 + 80 = 112.
                        drawPotision = (int)(((float)value.Item1 - (float)permissionType.Low) / ((float)permissionType.Top - (float)permissionType.Low) * ((float)permissionType.TopPosition - (float)permissionType.LowPosition)+ permissionType.LowPosition);
                    }
                    else if (value.Item1 >= permissionType.Min && value.Item1 < permissionType.Low)
                    {
                        // A value equal to Min lands here when Min is below Low and still yields
                        // MinPosition.
                        drawPotision = (int)(((float)value.Item1 - (float)permissionType.Min) / ((float)permissionType.Low - (float)permissionType.Min) * ((float)permissionType.LowPosition - (float)permissionType.MinPosition) + permissionType.MinPosition);
                    }
                    else if (value.Item1 <= permissionType.Min)
                    {
                        drawPotision = permissionType.MinPosition;
                    }

                    //体重
                    Point pointWeight = new Point(permissionType.StartXPosition + graphDataCnt, permissionType.StartYPosition - drawPotision);
                    mesureSize.Width = 15;
                    mesureSize.Height = drawPotision;
                    RectangleF rectWeight = new RectangleF(pointWeight, mesureSize);
                    _drawGraphics.FillRectangle(new SolidBrush(Color.Black), rectWeight);
                    // The label is placed 23 pixels above the bar top at its horizontal centre and
                    // is drawn whatever the value's sign.
                    PointF pointF1 = MeasureString(permissionType.StartXPosition + graphDataCnt + (mesureSize.Width / 2), permissionType.StartYPosition - drawPotision - 23, value.Item2, textAlignment, font);
                    _drawGraphics.DrawString(value.Item2, font, new SolidBrush(Color.Black), pointF1);

                    // The step is a fixed 50 pixels instead of horGap; with one value per series
                    // it moves nothing that is drawn.
                    graphDataCnt += 50;
                }
            }
        }

        /// <summary>
        /// 夕食後ダイエット表　結果内容
        /// </summary>
        /// <param name="proteinTypeNode"></param>
        private void ParseNodeProteinType(XmlNode proteinTypeNode)
        {
            XmlAttributeCollection attributes = proteinTypeNode.Attributes;
            if (attributes == null) return;

            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            // The resolved value must be integer text, or int.Parse throws.
            var resultValue = int.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributes["value"].Value)));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            string proteinBasicText = attributes["text"].Value;
            // The value chooses the offset added to marginLeft: 1 and any unlisted value use
            // lowType, while 2 and 3 use optimalType. With marginLeft 100, optimalType 80 and
            // value 3, the anchor x is 180; the drawn text itself never changes.
            switch (resultValue)
            {
                case 1:
                    marginLeft += int.Parse(attributes["lowType"].Value);
                    break;

                case 2:
                case 3:
                    marginLeft += int.Parse(attributes["optimalType"].Value);
                    break;

                default:
                    marginLeft += int.Parse(attributes["lowType"].Value);
                    break;
            }

            // MeasureString receives the shifted anchor together with the node's alignment and
            // font, and the text is drawn at the point it returns.
            PointF point = MeasureString(marginLeft, marginTop, proteinBasicText, attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(proteinBasicText, font, new SolidBrush(Color.Black), point);
        }

        /// <summary>
        /// 夕食後ダイエット表　結果内容
        /// </summary>
        /// <param name="mineralTypeNode"></param>
        private void ParseNodeMineralType(XmlNode mineralTypeNode)
        {
            XmlAttributeCollection attributes = mineralTypeNode.Attributes;
            if (attributes == null) return;

            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            // The resolved value must be integer text. As in ParseNodeProteinType, 2 and 3 select
            // optimalType and every other value selects lowType.
            var resultValue = int.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributes["value"].Value)));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            string mineralBasicText = attributes["text"].Value;
            switch (resultValue)
            {
                case 1:
                    marginLeft += int.Parse(attributes["lowType"].Value);
                    break;

                case 2:
                case 3:
                    marginLeft += int.Parse(attributes["optimalType"].Value);
                    break;

                default:
                    marginLeft += int.Parse(attributes["lowType"].Value);
                    break;
            }

            // The fixed text is drawn at the point MeasureString derives from the shifted anchor
            // and the node's alignment.
            PointF point = MeasureString(marginLeft, marginTop, mineralBasicText, attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(mineralBasicText, font, new SolidBrush(Color.Black), point);
        }
        /// <summary>
        ///  体脂肪量
        /// </summary>
        /// <param name="fattyTypeNode"></param>
        private void ParseNodeFattyTypeType2(XmlNode fattyTypeNode)
        {
            XmlAttributeCollection attributes = fattyTypeNode.Attributes;
            if (attributes == null) return;

            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            // The value and both boundaries are resolved through ValueToString and parsed as
            // decimals in the current culture, so any one that fails to parse throws.
            decimal resultValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributes["value"].Value)));
            decimal lowBoundary = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributes["boundary_low"].Value)));
            decimal topBoundary = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributes["boundary_top"].Value)));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            string fattyBasicText = attributes["text"].Value;

            // Both boundaries count as optimal: with boundary_low 10 and boundary_top 20, values
            // of 10 and 20 use optimalType, 9.9 uses lowType, and 20.1 uses overType. Only the
            // offset attribute of the chosen case is read.
            if (resultValue < lowBoundary)
            {
                marginLeft += int.Parse(attributes["lowType"].Value);
            }
            else if (resultValue > topBoundary)
            {
                marginLeft += int.Parse(attributes["overType"].Value);
            }
            else
            {
                marginLeft += int.Parse(attributes["optimalType"].Value);
            }

            PointF point = MeasureString(marginLeft, marginTop, fattyBasicText, attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(fattyBasicText, font, new SolidBrush(Color.Black), point);
        }
    }
}
