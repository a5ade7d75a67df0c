/*
 * Draws parts of an analysis report sheet onto the shared _drawGraphics surface. Each part is
 * driven by one XML layout node whose attributes give fonts, positions and value expressions.
 * child_ParseNodeAccumulate plots one line graph per data series across every record in
 * _recordAnalysis, with a date label under each column. TextVerticalPrint fills a format string
 * with resolved values and draws it vertically. BodyCompositionChart maps two resolved values into
 * a bounded chart area and marks that point. Value expressions are resolved by ValueToString
 * against the current _analysis, so child_ParseNodeAccumulate switches _analysis to each record in
 * turn while it reads values.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Braledor.Api.Model;
using Braledor.Util;

#endregion

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2
    {
        /// <summary>
        /// Parsing and drawing happen in two passes. The first pass walks the child nodes: a "date"
        /// child becomes one time label per record, and every other child becomes an Accumulate
        /// series holding each record's value plus its min and max. The second pass draws each
        /// series as dots joined by lines, and then draws the date labels beneath the columns.
        /// </summary>
        private void child_ParseNodeAccumulate(XmlNode accumulateNode)
        {
            if (accumulateNode.Attributes == null)
            {
                return;
            }

            // Font and alignment are shared by every value label and date label that this node
            // draws.
            var font = CreateFont(accumulateNode.Attributes["font"].Value,
                accumulateNode.Attributes["textSize"].Value, accumulateNode.Attributes["textStyle"].Value);

            var textAlignment = accumulateNode.Attributes["textAlignment"].Value;

            // ラベル
            var timelabel = new List<Tuple<int, int, string, DateTime>>();
            // Holds one Accumulate per non-date child, and each holds one value per record in
            // _recordAnalysis order.
            var record = new List<Accumulate>();

            foreach (XmlNode child in accumulateNode.ChildNodes)
            {
                if (child.Attributes == null)
                {
                    return;
                }

                // A child without attributes ends the whole method, so nothing is drawn for this
                // node.
                if (child.Name == "date")
                {
                    // 育成記録の日時
                    timelabel.AddRange(from analysis in _recordAnalysis
                        let datetimeString = analysis.AnalysisDate
                        let dateTime =
                            DateTime.ParseExact(datetimeString, "yyyyMMddHHmm", CultureInfo.InvariantCulture,
                                DateTimeStyles.AssumeLocal)
                        select new Tuple<int, int, string, DateTime>(int.Parse(child.Attributes["marginLeft"].Value),
                            int.Parse(child.Attributes["marginTop"].Value), child.Attributes["format"].Value, dateTime));

                    // The labels are reversed for AP boards and for machine codes Mc and Md, and
                    // the series values are reversed under the same conditions later, so labels
                    // and dots stay in the same column order.
                    if (_analysis.IS_APBOARD)
                    {
                        timelabel.Reverse();
                    }
                    else if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                    {
                        timelabel.Reverse();
                    }
                }
                else
                {
                    // データ
                    var data = new Accumulate();

                    var dataString = child.Attributes["value"].Value;

                    // The doubled braces are escapes, so an attribute value X becomes the
                    // expression "{{X.Value}}" before ValueToString resolves it to a number.
                    var originData = decimal.Parse(
                        ValueToString(string.Format("{{{{{0}.Value}}}}", dataString)));

                    // Min starts high and Max starts at zero so that the first positive value sets
                    // both. Values of zero or less never change Min or Max.
                    data.Min = new decimal(99999);
                    data.Max = decimal.Zero;

                    foreach (var analysis in _recordAnalysis)
                    {
                        // ValueToString reads from _analysis, so the field is pointed at each
                        // record in turn while the value for that record is read.
                        _analysis = analysis;
                        originData = decimal.Parse(
                            ValueToString(string.Format("{{{{{0}.Value}}}}", dataString)));

                        if (originData > decimal.Zero)
                        {
                            data.Min = Math.Min(data.Min, originData);
                            data.Max = Math.Max(data.Max, originData);
                        }

                        // Item1 keeps the raw number used for scaling, and Item2 is the possibly
                        // rounded text drawn beside the dot.
                        string dataValue = originData.ToString(CultureInfo.CurrentCulture);

                        try        //丸め指定がなかったらもとのテキストのままで表示する。nameとかは丸め指定のない場合nullでエラー起こしていた
                        {
                            var roundOff = double.Parse(child.Attributes["round-off"].Value);
                            dataValue = ConvertFloatingPointData(dataValue, roundOff)
                                .ToString(CultureInfo.CurrentCulture);
                        }
                        catch (NullReferenceException)
                        {
                            //XMLに丸め指定が無いときは、何もしない
                        }

                        data.Values.Add(
                            new Tuple<decimal, string>(originData, dataValue)
                        );
                    }
                    data.StartPosition = int.Parse(child.Attributes["marginLeft"].Value);
                    data.TopPosition = int.Parse(child.Attributes["marginTop"].Value);
                    data.Height = int.Parse(child.Attributes["height"].Value);

                    record.Add(data);
                    // Restores the first record as the current analysis, which is the one the
                    // machine checks below read from.
                    _analysis = _recordAnalysis.First();
                }
            }
            // sizeOfText is half of one column's width. Dots and date labels move right by it
            // twice for each record.
            int sizeOfText = 39;
            var languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion,
                Properties.Settings.Default.LanguageTag);
            // On algorithm version 3 and above, machine code Mg uses 33 and every other machine
            // uses 39.
            if (Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) >= 3)
            {
                if (_analysis.Machine.MachineCode.Equals("Mg"))
                {
                    sizeOfText = 33;
                }
                else
                {
                    sizeOfText = 39;
                }
            }
            else if (_analysis.Machine.MachineCode.Equals("Mg") || _analysis.Machine.MachineCode.Equals("Mh"))
            {
                if (languageCode.Equals("SE"))
                {
                    sizeOfText = 39;
                }
                else if (languageCode.Equals("KR"))
                {
                    sizeOfText = 38;
                }
                else
                {
                    sizeOfText = 39;
                }
                // For Mg and Mh on older algorithm versions, the column half-width ends up as
                // MaxNameSize.
                sizeOfText = MaxNameSize;
            }
            else
            {
                sizeOfText = 39;
            }
            foreach (Accumulate data in record)
            {
                var height = data.Height;
                // baseLine is the bottom of the plot band, and larger values are drawn higher up.
                var baseLine = data.TopPosition + height;

                // The first dot is centred one half-width in from StartPosition. Its 7x7 box is
                // the ellipse that gets filled.
                var point = new Rectangle(new Point(data.StartPosition + sizeOfText, 0), new Size(7, 7));
                // An empty Point means no dot has been drawn yet, so the first drawn dot gets no
                // connecting line.
                Point beforePoint;
                beforePoint = new Point();
                var pen = new Pen(new SolidBrush(Color.Black), 2);
                if (_analysis.IS_APBOARD)
                {
                    data.Values.Reverse();
                }
                else if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                {
                    data.Values.Reverse();
                }
                foreach (var dataValue in data.Values)
                {
                    // When every positive value is the same, or there is only one, the dots sit at
                    // mid-height so the scale below is not divided by zero.
                    if (data.Min == data.Max)
                    {
                        point.Y = baseLine - (height/2);
                    }
                    else
                    {
                        // Scales linearly from Min at baseLine to Max at baseLine minus height.
                        // Example: top 50, height 100, Min 60, Max 70 and a value of 65 give 150 -
                        // 5*10 = Y 100.
                        point.Y = baseLine - (int) ((dataValue.Item1 - data.Min)*((decimal) height/(data.Max - data.Min)));
                    }

                    var value = dataValue.Item2;

                    // nowPoint is the centre of the dot box (offset by 3, 3). Lines join dot
                    // centres.
                    var nowPoint = new Point(point.X + point.Width/2, point.Y + point.Height/2);
                    // Values of zero or less are not drawn and do not update beforePoint. The next
                    // positive dot therefore connects back to the last drawn one, across the empty
                    // column.
                    if (dataValue.Item1 > decimal.Zero)
                    {
                        if (!beforePoint.IsEmpty)
                        {
                            _drawGraphics.DrawLine(pen, beforePoint, nowPoint);
                        }
                        _drawGraphics.FillEllipse(new SolidBrush(Color.Black), point);
                        // The value text is placed just above the dot by subtracting its measured
                        // height. The class's own MeasureString then adjusts the position for the
                        // alignment.
                        _drawGraphics.DrawString(value, font, new SolidBrush(Color.Black),
                            MeasureString(
                                point.X, point.Y - _drawGraphics.MeasureString(value, font).Height, value,
                                textAlignment, font
                            )
                        );
                        beforePoint = nowPoint;
                    }
                    // The column advances even for a skipped value, so each record keeps its own
                    // column.
                    point.X += sizeOfText*2;
                }
            }

            // Labels start from the first date label's margins. This needs a "date" child and at
            // least one record, because First throws on an empty list.
            var textPoint = new Point(timelabel.First().Item1, timelabel.First().Item2);
            foreach (var timeData in timelabel)
            {
                // Moves to the centre of the column. Together with the step at the end of the
                // loop, each label uses the same 2*sizeOfText column width as the dots.
                textPoint.X += sizeOfText;
                // The date is formatted with the node's format attribute and split on spaces.
                // Index 1, the second line below, needs at least one space in that format's
                // output.
                var textArray = timeData.Item4.ToString(timeData.Item3).Split(' ');

                string dateFromLang = string.Empty;
                // The first line is the localised date text for the configured language tag.
                dateFromLang = Common.GetDateFormatFromLang(timeData.Item4, string.Empty, Properties.Settings.Default.LanguageTag, false);
                    
                _drawGraphics.DrawString(dateFromLang, font, new SolidBrush(Color.Black),
                    MeasureString(
                        textPoint.X, textPoint.Y, dateFromLang,
                        textAlignment, font
                    )
                );

                // The second line is drawn one text height below the first.
                _drawGraphics.DrawString(textArray[1], font, new SolidBrush(Color.Black),
                    MeasureString(
                        textPoint.X, textPoint.Y + _drawGraphics.MeasureString(textArray[1], font).Height, textArray[1],
                        textAlignment, font
                    )
                );

                textPoint.X += sizeOfText;
            }
        }

        /// <summary>
        /// Resolves each value child of the node's first child, applies optional rounding, and
        /// places the results into the node's text attribute as {0}, {1} and so on. The result is
        /// then drawn top to bottom.
        /// </summary>
        private void TextVerticalPrint(XmlNode textNode)
        {
            if (textNode.Attributes == null)
            {
                return;
            }
            int paramidx = 0;
            string param = string.Empty;
            float x =0;
            // A missing or unparsable marginLeft is ignored, and the text then starts at x 0.
            try
            {
                x = float.Parse(textNode.Attributes["marginLeft"].Value);
            }
            catch
            {
            }
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            List<string> listStr = new List<string>();

            if (textNode.HasChildNodes)
            {
                // Only the first child's children are read. Children without attributes are
                // skipped rather than ending the method.
                foreach (XmlNode valueNode in textNode.FirstChild.ChildNodes)
                {
                    if (valueNode.Attributes != null)
                        {
                            var valstr = valueNode.Attributes["value"].Value;
                            var paramstr = string.Empty;

                            var texttemp = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion,Properties.Settings.Default.LanguageTag);
                            paramstr = ValueToString(valueNode.Attributes["value"].Value);

                            try        //丸め指定がなかったらもとのテキストのままで表示する。nameとかは丸め指定のない場合nullでエラー起こしていた
                            {
                                double roundOff = double.Parse(valueNode.Attributes["round-off"].Value);
                                paramstr = ConvertFloatingPointData(paramstr, roundOff).ToString(System.Globalization.CultureInfo.CurrentCulture);
                            }
                            catch (NullReferenceException)
                            {
                                //XMLに丸め指定が無いときは、何もしない
                            }
                            listStr.Add(paramstr);
                            paramidx++;
                        }
                }
            }

            string text = textNode.Attributes["text"].Value;
            // The number of placeholders in the text must not go beyond the values collected, or
            // string.Format throws.
            text = string.Format(text, listStr.ToArray());

            var font = CreateFont(textNode.Attributes["font"].Value,
                textNode.Attributes["textSize"].Value, textNode.Attributes["textStyle"].Value);
            var brush = new SolidBrush(Color.Black);

            var point = MeasureString(x, float.Parse(textNode.Attributes["marginTop"].Value), text,
                textNode.Attributes["textAlignment"].Value, font);
            // DirectionVertical makes DrawString lay the characters out vertically from the
            // aligned point.
            StringFormat format = new StringFormat();
            // Vertically


            format.FormatFlags = StringFormatFlags.DirectionVertical;

            _drawGraphics.DrawString(text, font, brush, point, format);
        }

        /// <summary>
        /// Places a cross with a filled dot at the point given by two resolved values inside a
        /// rectangle taken from the node. The first value is the vertical coordinate, and any later
        /// value is the horizontal one.
        /// </summary>
        private void BodyCompositionChart(XmlNode textNode)
        {
            if (textNode.Attributes == null)
            {
                return;
            }
            int paramidx = 0;
            // marginLeft, marginTop, Width and Height give the chart's pixel area. xStart/xEnd and
            // yStart/yEnd give the data ranges that map onto its edges.
            int graphicareasx = int.Parse(textNode.Attributes["marginLeft"].Value);
            int graphicareasy = int.Parse(textNode.Attributes["marginTop"].Value);
            int graphicareaswidth = int.Parse(textNode.Attributes["Width"].Value);
            int graphicareasheight = int.Parse(textNode.Attributes["Height"].Value);
            int x_listmin = int.Parse(textNode.Attributes["xStart"].Value);
            int x_listmax = int.Parse(textNode.Attributes["xEnd"].Value);
            int y_listmin = int.Parse(textNode.Attributes["yStart"].Value);
            int y_listmax = int.Parse(textNode.Attributes["yEnd"].Value);
            float yparam = 0;
            float xparam = 0;

            List<string> listStr = new List<string>();

            if (textNode.HasChildNodes)
            {
                foreach (XmlNode valueNode in textNode.FirstChild.ChildNodes)
                {
                    if (valueNode.Attributes != null)
                        {
                            var valstr = valueNode.Attributes["value"].Value;
                            var paramstr = string.Empty;

                            var texttemp = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion,Properties.Settings.Default.LanguageTag);
                            paramstr = ValueToString(valueNode.Attributes["value"].Value);

                            try        //丸め指定がなかったらもとのテキストのままで表示する。nameとかは丸め指定のない場合nullでエラー起こしていた
                            {
                                double roundOff = double.Parse(valueNode.Attributes["round-off"].Value);
                                paramstr = ConvertFloatingPointData(paramstr, roundOff).ToString(System.Globalization.CultureInfo.CurrentCulture);
                            }
                            catch (NullReferenceException)
                            {
                                //XMLに丸め指定が無いときは、何もしない
                            }
                            // The first value with attributes sets yparam. Every later one
                            // overwrites xparam, so the last value wins.
                            if (paramidx == 0)
                            {
                                yparam = float.Parse(paramstr);
                            }
                            else
                            {
                                xparam = float.Parse(paramstr);
                            }
                            listStr.Add(paramstr);
                            paramidx++;
                        }
                }
            }

            // Pixels per data unit on each axis. Example: Width 200 over xStart 10 to xEnd 30
            // gives 10, so x 20 lands 100 px right of marginLeft. Equal start and end values make
            // this float division give infinity or NaN rather than throw.
            float graphicsareasscaleX = graphicareaswidth / (float)(x_listmax - x_listmin);
            float graphicsareasscaleY = graphicareasheight / (float)(y_listmax - y_listmin);
            // Y is flipped because screen y grows downward. Example: top 50, height 100 and a y
            // range of 0 to 50 give a scale of 2, so y 20 lands at 150 - 40 = 110.
            float graphicsy = (float)(graphicareasheight + graphicareasy - ((yparam - y_listmin) * graphicsareasscaleY));
            float graphicsx = (float)((xparam - x_listmin) * graphicsareasscaleX) + graphicareasx;

            string text = textNode.Attributes["text"].Value;
            text = string.Format(text, listStr.ToArray());

            var font = CreateFont(textNode.Attributes["font"].Value,
                textNode.Attributes["textSize"].Value, textNode.Attributes["textStyle"].Value);
            var brush = new SolidBrush(Color.Black);

            // Points outside the data range are clamped to the area's edges, so the mark always
            // stays inside the rectangle.
            if (graphicsx <= graphicareasx)
            {
                graphicsx = graphicareasx;
            }
            else if (graphicsx >= (graphicareasx + graphicareaswidth))
            {
                graphicsx = (graphicareasx + graphicareaswidth);
            }

            if (graphicsy >= (graphicareasy + graphicareasheight))
            {
                graphicsy = (graphicareasy + graphicareasheight);
            }
            else if(graphicsy <= graphicareasy)
            {
                graphicsy = graphicareasy;
            }
            

            // Draws a 20 px horizontal stroke and a 20 px vertical stroke crossing at the point,
            // then a 10 px dot over the centre.
            _drawGraphics.DrawLine(new Pen(Color.Black, 2), new Point((int)graphicsx - 10, (int)graphicsy), new Point((int)graphicsx + 10, (int)graphicsy));
            _drawGraphics.DrawLine(new Pen(Color.Black, 2), new Point((int)graphicsx, (int)graphicsy - 10), new Point((int)graphicsx, (int)graphicsy + 10));
            Rectangle pointrectangle = new Rectangle((int)graphicsx - 5, (int)graphicsy - 5, 10, 10);


            Brush d_brush = new SolidBrush(Color.Black);
            _drawGraphics.FillEllipse(d_brush, pointrectangle);
        }

    }
}
