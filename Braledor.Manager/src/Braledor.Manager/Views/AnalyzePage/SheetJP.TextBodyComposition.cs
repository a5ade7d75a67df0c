/*
 * Draws elements of a printed analysis sheet onto the shared _drawGraphics surface, one XML
 * template node at a time. The node's attributes give the position, font, text and data keys.
 * Mode-dependent text values, a check mark shifted by mode, and stacked horizontal
 * body-composition bars are read from those attributes. ValueToString turns {{path}} placeholders
 * into values found by reflection on _analysis, and the bar methods use it for every data key.
 * fuDrawKikoBackgroundCurve and fuGetEquationPos draw a percentile chart with a grid, curves from
 * a table and a marker, mapping values to vertical pixel positions.
 */
using Braledor.Api.Model;
using Braledor.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP
    {
        /// <summary>
        /// Draws the node's text in black, but only when the resolved IsModel value is one of the
        /// six listed codes. For any other value it draws nothing.
        /// </summary>
        private void ParseNodeTextClothWeightUnit(XmlNode textNode)
        {
            XmlAttributeCollection attributes = textNode.Attributes;

            if (attributes == null)
                return;

            // IsModel is passed through ValueToString, so it may hold a {{path}} placeholder. If
            // the attribute is missing, the indexer returns null and .Value throws
            // NullReferenceException out of the method.
            string sIsModel = ValueToString(attributes["IsModel"].Value);

            if (!sIsModel.Equals("Mt") && !sIsModel.Equals("Mw") && !sIsModel.Equals("Mx") && !sIsModel.Equals("Mg") && !sIsModel.Equals("Mv") && !sIsModel.Equals("Mh"))
                return;

            string sText = attributes["text"].Value;

            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);

            SolidBrush brush = new SolidBrush(System.Drawing.Color.Black);

            // Margins are parsed as floats here. MeasureString takes the margins, text, alignment
            // name and font, and its result is used as the top-left draw point.
            PointF startPosition = MeasureString(float.Parse(attributes["marginLeft"].Value), float.Parse(attributes["marginTop"].Value), sText, attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(sText, font, brush, startPosition);
        }

        private void ParseNodeTextDxaMode(XmlNode textNode) // DXA 출력물에 mode별 A, G, Total 출력 항목
        {
            XmlAttributeCollection attributes = textNode.Attributes;

            if (attributes == null)
                return;


            string sValue = string.Empty;
            string sMode = string.Empty;
            int nMode = 0;


            // Only a missing dxa_mode attribute is caught and falls back to mode 0. A resolved
            // value that is not an integer throws FormatException out of the method.
            try
            {  
                nMode = Int32.Parse(ValueToString(attributes["dxa_mode"].Value));
            }
            catch (NullReferenceException)
            {
                nMode = 0;
            }

            // Modes 3, 4 and 5 pick value1, value2 and value3. The chosen attribute is drawn as-is
            // and is not resolved through ValueToString.
            if (nMode == 3) //alpha
            {
                sValue = attributes["value1"].Value;
            }
            else if (nMode == 4) //gamma

            {
                sValue = attributes["value2"].Value;
            }
            else if (nMode == 5) //total
            {
                sValue = attributes["value3"].Value;
            }

            else
            {
                // Every other mode, including the fallback 0, leaves an empty string, which is
                // still measured and drawn and so puts nothing visible on the page.
                sValue = string.Empty;
            }


            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);

            SolidBrush brush = new SolidBrush(System.Drawing.Color.Black);

            PointF startPosition = MeasureString(float.Parse(attributes["marginLeft"].Value), float.Parse(attributes["marginTop"].Value), sValue, attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(sValue, font, brush, startPosition);
        }

        /// <summary>
        /// Mode에 따라
        /// 투석 전 평균체중 또는 투석 필요체중 출력 추가
        /// </summary>
        /// <param name="textNode"></param>
        private void ParseNodeTextHemodialysis(XmlNode textNode)
        {
            XmlAttributeCollection attributes = textNode.Attributes;

            if (attributes == null)
                return;

            string sValue = string.Empty;
            string sMode = string.Empty;
            int nMode = 0;

            // The mode is the single character at index 4 of the resolved mode string. For
            // example, "XXXX2" gives mode 2. Strings shorter than five characters give mode 0.
            try
            {
                sMode = ValueToString(attributes["mode"].Value);

                // A fifth character that is not a digit makes Int32.Parse throw FormatException,
                // which the NullReferenceException handler does not catch.
                if (sMode.Length >= 5)
                    nMode = Int32.Parse(sMode.Substring(4, 1));
                else
                    nMode = 0;
            }
            catch (NullReferenceException)
            {
                nMode = 0;
            }

            // Modes 0 to 3 select value0 to value3, and any other digit draws an empty string. A
            // missing selected attribute throws NullReferenceException.
            if (nMode == 0)
                sValue = attributes["value0"].Value;
            else if (nMode == 1)
                sValue = attributes["value1"].Value;
            else if (nMode == 2)
                sValue = attributes["value2"].Value;
            else if (nMode == 3)
                sValue = attributes["value3"].Value;
            else
                sValue = string.Empty;

            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);

            SolidBrush brush = new SolidBrush(System.Drawing.Color.Black);

            PointF startPosition = MeasureString(float.Parse(attributes["marginLeft"].Value), float.Parse(attributes["marginTop"].Value), sValue, attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(sValue, font, brush, startPosition);
        }

        /// <summary>
        /// Mode에 따라
        /// 체크 위치 조정 및 체크
        /// </summary>
        /// <param name="textNode"></param>
        private void ParseNodeCheckHemodialysis(XmlNode textNode)
        {
            XmlAttributeCollection attributes = textNode.Attributes;

            if (attributes == null)
                return;

            // The drawn text is the fixed text attribute. Only its horizontal position depends on
            // the mode.
            string sValue = attributes["text"].Value;

            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);

            string sMode = string.Empty;
            int nMode = 0;

            // The mode is found the same way as in ParseNodeTextHemodialysis, from the character
            // at index 4 of the resolved mode string.
            try
            {
                sMode = ValueToString(attributes["mode"].Value);

                if (sMode.Length >= 5)
                    nMode = Int32.Parse(sMode.Substring(4, 1));
                else
                    nMode = 0;
            }
            catch (NullReferenceException)
            {
                nMode = 0;
            }

            // Unlike the text methods, the margins must be integers here because they are parsed
            // with Int32.Parse and then offset.
            int marginLeft = Int32.Parse(attributes["marginLeft"].Value);
            int marginTop = Int32.Parse(attributes["marginTop"].Value);

            // The selected valueN attribute is an integer pixel offset added to marginLeft. For
            // example, marginLeft 100 with mode 2 and value2 "35" draws at x 135. Modes outside 0
            // to 3 use value0.
            if (nMode == 0)
                marginLeft += Int32.Parse(attributes["value0"].Value);
            else if (nMode == 1)
                marginLeft += Int32.Parse(attributes["value1"].Value);
            else if (nMode == 2)
                marginLeft += Int32.Parse(attributes["value2"].Value);
            else if (nMode == 3)
                marginLeft += Int32.Parse(attributes["value3"].Value);
            else
                marginLeft += Int32.Parse(attributes["value0"].Value);

            // The shifted integer margins convert implicitly to float for MeasureString.
            PointF startPosition = MeasureString(marginLeft, marginTop, sValue, attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(sValue, font, new SolidBrush(System.Drawing.Color.Black), startPosition);
        }

        /// <summary>
        /// Formats sFormat with two arguments and shortens one of them, adding "..." each time,
        /// until the measured width plus 10 is below sngMaxLength. The returned string is the first
        /// candidate that fits.
        /// </summary>
        private String MeasureStringWidth(string sFormat, List<string> arguments, int nNameIndex, System.Drawing.Font font, float sngMaxLength, StringFormat strFormat)
        {
            int nMeasureCount = 0;
            string sArg1 = string.Empty;
            string sArg2 = string.Empty;
            string sRet;

            // Both format slots always get the arguments in list order. nNameIndex only chooses
            // which one becomes sArg1, the one that gets shortened: 0 shortens arguments[0], any
            // other value shortens arguments[1]. With a single argument and a nonzero nNameIndex,
            // that argument lands in slot {1}.
            if (arguments.Count >= 2)
            {
                if (nNameIndex == 0)
                {
                    sArg1 = arguments[0];
                    sArg2 = arguments[1];
                }
                else
                {
                    sArg1 = arguments[1];
                    sArg2 = arguments[0];
                }
            }
            else if (arguments.Count >= 1)
            {
                sArg1 = arguments[0];
                sArg2 = string.Empty;
            }
            else
            {
                sArg1 = string.Empty;
                sArg2 = string.Empty;
            }

            sRet = string.Format(sFormat, sArg1, sArg2);
            // Each pass builds and measures one candidate. The first pass uses sArg1 unchanged,
            // and later passes use the shortened sArg1 followed by "...".
            while (true)
            {
                try
                {
                    using Bitmap myBitmap = new Bitmap(1, 1);
                    // Measuring happens on a 1x1 scratch bitmap at 150 dpi, so the widths come
                    // from that resolution and not from the target surface.
                    myBitmap.SetResolution(150, 150);
                    using Graphics g = Graphics.FromImage(myBitmap);

                    System.Drawing.Brush _brush = Brushes.Black;

                    System.Drawing.SizeF strLength = new System.Drawing.SizeF();

                    if (nMeasureCount == 0)
                    {
                        if (nNameIndex == 0)
                        {
                            sRet = string.Format(sFormat, sArg1, sArg2);
                        }
                        else
                        {
                            sRet = string.Format(sFormat, sArg2, sArg1);
                        }
                    }
                    else
                    {
                        if (nNameIndex == 0)
                        {
                            sRet = string.Format(sFormat, sArg1 + "...", sArg2);
                        }
                        else
                        {
                            sRet = string.Format(sFormat, sArg2, sArg1 + "...");
                        }
                    }

                    g.DrawString(sRet, font, _brush, new PointF(0, 0), strFormat);
                    strLength = g.MeasureString(sRet, font);

                    // The 10-unit margin is part of the fit test. For example, with sngMaxLength
                    // 200 a measured width of 195 fails (200 > 205 is false) and the loop trims
                    // again.
                    if (sngMaxLength > (strLength.Width + 10))
                    {
                        break;
                    }

                    // Removes the last character of sArg1. Once sArg1 is empty, Substring(0, -1)
                    // throws, the catch ends the loop, and the last candidate (just "..." in that
                    // slot) is returned.
                    sArg1 = sArg1.Substring(0, sArg1.Length - 1);
                    nMeasureCount++;
                }
                catch
                {
                    // Any exception, including a failure to create the bitmap or graphics, ends
                    // the loop and returns whatever sRet holds at that moment.
                    break;
                }
            }

            return sRet;
        }

        /// <summary>
        /// Draws a five-segment horizontal bar whose total length is MaxValue pixels, split by the
        /// average share of each body component in the average weight. The text attribute is drawn
        /// to the right of the bar.
        /// </summary>
        private void ParseNodeBodyCompositionRatio(XmlNode graphNode)
        {
            XmlAttributeCollection attributes = graphNode.Attributes;

            if (attributes == null)
                return;

            // Margins are integers because they are used in integer pixel sums when the segments
            // are placed.
            int marginLeft = Int32.Parse(attributes["marginLeft"].Value);
            int marginTop = Int32.Parse(attributes["marginTop"].Value);

            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);


            string sEnd = string.Empty;
            try
            {
                sEnd = attributes["end"].Value;
            }
            catch (Exception ex)
            {
            }

            System.Drawing.Color color = System.Drawing.Color.Empty;
            try
            {
                switch (attributes["color"].Value)
                {
                    case "black":
                        color = System.Drawing.Color.Black;
                        break;
                    case "gray":
                        color = System.Drawing.Color.Gray;
                        break;
                    case "darkgray":
                        color = System.Drawing.Color.DarkGray;
                        break;
                    case "white":
                        color = System.Drawing.Color.White;
                        break;
                }
            }
            catch (NullReferenceException)
            {
                color = System.Drawing.Color.Black;
            }



            string sKey = string.Empty;

            #region ...

            string sText = attributes["text"].Value;

            int nMaxValue = 0;


            // MaxValue is the total bar length in pixels, and every segment length is derived from
            // it.
            nMaxValue = Int32.Parse(attributes["MaxValue"].Value);

            sKey = attributes["WeightLowValue"].Value;
            // The format doubles each brace, so a key such as P.Q becomes {{P.Q}}, which
            // ValueToString resolves against _analysis. The result must parse as a decimal, so a
            // path that resolves to null (an empty string) throws FormatException.
            decimal nWeightLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["WeightTopValue"].Value;
            decimal nWeightTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            sKey = attributes["ExtCellWaterLowValue"].Value;
            decimal nExtCellWaterLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["ExtCellWaterTopValue"].Value;
            decimal nExtCellWaterTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            sKey = attributes["IntCellWaterLowValue"].Value;
            decimal nIntCellWaterLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["IntCellWaterTopValue"].Value;
            decimal nIntCellWaterTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            sKey = attributes["ProteinLowValue"].Value;
            decimal nProteinLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["ProteinTopValue"].Value;
            decimal nProteinTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            sKey = attributes["MineralLowValue"].Value;
            decimal nMineralLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["MineralTopValue"].Value;
            decimal nMineralTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            sKey = attributes["BodyFatMassLowValue"].Value;
            decimal nBodyFatMassLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["BodyFatMassTopValue"].Value;
            decimal nBodyFatMassTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            // Each component uses the midpoint of its low and top values.
            float nAvgWeight = ((float)nWeightLowValue + (float)nWeightTopValue) / 2;
            float nAvgExtCellWater = ((float)nExtCellWaterLowValue + (float)nExtCellWaterTopValue) / 2;
            float nAvgIntCellWater = ((float)nIntCellWaterLowValue + (float)nIntCellWaterTopValue) / 2;
            float nAvgProtein = ((float)nProteinLowValue + (float)nProteinTopValue) / 2;
            float nAvgMineral = ((float)nMineralLowValue + (float)nMineralTopValue) / 2;
            float nAvgBodyFatMass = ((float)nBodyFatMassLowValue + (float)nBodyFatMassTopValue) / 2;

            // Each ratio is truncated to a whole percent before scaling. For example, an average
            // of 14 against an average weight of 65 gives 21.5, which becomes 21.
            int nAvgExtCellWaterRatio = (int)((nAvgExtCellWater / nAvgWeight) * 100);
            int nAvgIntCellWaterRatio = (int)((nAvgIntCellWater / nAvgWeight) * 100);
            int nAvgProteinRatio = (int)((nAvgProtein / nAvgWeight) * 100);
            int nAvgMineralRatio = (int)((nAvgMineral / nAvgWeight) * 100);
            int nAvgBodyFatMassRatio = (int)((nAvgBodyFatMass / nAvgWeight) * 100);

            // Integer arithmetic truncates again. For example, with nMaxValue 200 and ratios 21,
            // 33, 13 and 5, the lengths are 42, 66, 26 and 10.
            int ExtCellWaterLength = nMaxValue * nAvgExtCellWaterRatio / 100;
            int IntCellWaterLength = nMaxValue * nAvgIntCellWaterRatio / 100;
            int ProteinLength = nMaxValue * nAvgProteinRatio / 100;
            int MineralLength = nMaxValue * nAvgMineralRatio / 100;
            // Body fat takes the remaining length, so the five segments always add up to exactly
            // nMaxValue. In the example above it gets 200 - 144 = 56.
            int BodyFatMassLength = nMaxValue - (ExtCellWaterLength + IntCellWaterLength + ProteinLength + MineralLength);

            #endregion

            #region ... 

            // The bar height is fixed at 15 here, unlike the BC360 variant, which reads
            // GraphHeight.
            float graphHeight = 15;

            // Segments are drawn left to right, each starting where the previous one ends: black,
            // gray, dark gray, gray, black.
            _drawGraphics.FillRectangle(
                new SolidBrush(System.Drawing.Color.Black),
                new RectangleF(
                    new System.Drawing.Point(marginLeft, marginTop),
                    new System.Drawing.SizeF(ExtCellWaterLength, graphHeight)
                    )
                );

            _drawGraphics.FillRectangle(
                new SolidBrush(System.Drawing.Color.Gray),
                new RectangleF(
                    new System.Drawing.Point(marginLeft + ExtCellWaterLength, marginTop),
                    new System.Drawing.SizeF(IntCellWaterLength, graphHeight)
                    )
                );

            _drawGraphics.FillRectangle(
                new SolidBrush(System.Drawing.Color.DarkGray),
                new RectangleF(
                    new System.Drawing.Point(marginLeft + ExtCellWaterLength + IntCellWaterLength, marginTop),
                    new System.Drawing.SizeF(ProteinLength, graphHeight)
                    )
                );

            _drawGraphics.FillRectangle(
                new SolidBrush(System.Drawing.Color.Gray),
                new RectangleF(
                    new System.Drawing.Point(marginLeft + ExtCellWaterLength + IntCellWaterLength + ProteinLength, marginTop),
                    new System.Drawing.SizeF(MineralLength, graphHeight)
                    )
                );

            _drawGraphics.FillRectangle(
                new SolidBrush(System.Drawing.Color.Black),
                new RectangleF(
                    new System.Drawing.Point(marginLeft + ExtCellWaterLength + IntCellWaterLength + ProteinLength + MineralLength, marginTop),
                    new System.Drawing.SizeF(BodyFatMassLength, graphHeight)
                    )
                );


            // The label is drawn 10 pixels past the full bar length and 3 pixels above the bar's
            // top.
            _drawGraphics.DrawString(sText, font, new SolidBrush(System.Drawing.Color.Black), new System.Drawing.Point(marginLeft + nMaxValue + 10, (marginTop - 3)));
            #endregion
        }



        /// <summary>
        /// BC360 체지방 그래프
        /// </summary>
        /// <param name="graphNode"></param>
        private void ParseNodeBodyCompositionRatioBC360(XmlNode graphNode)
        {
            XmlAttributeCollection attributes = graphNode.Attributes;

            if (attributes == null)
                return;

            int marginLeft = Int32.Parse(attributes["marginLeft"].Value);
            int marginTop = Int32.Parse(attributes["marginTop"].Value);

            int graphHeight = 15;

            try
            {
                // GraphHeight is optional. A missing or non-integer value falls back to 15 through
                // the catch-all.
                graphHeight = Int32.Parse(attributes["GraphHeight"].Value);
            }
            catch
            {
                graphHeight = 15;
            }
            

            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);


            string sEnd = string.Empty;
            try
            {
                sEnd = attributes["end"].Value;
            }
            catch (Exception ex)
            {
            }

            System.Drawing.Color color = System.Drawing.Color.Empty;
            try
            {
                switch (attributes["color"].Value)
                {
                    case "black":
                        color = System.Drawing.Color.Black;
                        break;
                    case "gray":
                        color = System.Drawing.Color.Gray;
                        break;
                    case "darkgray":
                        color = System.Drawing.Color.DarkGray;
                        break;
                    case "white":
                        color = System.Drawing.Color.White;
                        break;
                }
            }
            catch (NullReferenceException)
            {
                color = System.Drawing.Color.Black;
            }


            string sKey = string.Empty;

            #region

            String sText = attributes["text"].Value;

            int nMaxValue = 0;


            nMaxValue = Int32.Parse(attributes["MaxValue"].Value);

            sKey = attributes["WeightLowValue"].Value;
            // Each key is wrapped as {{key}} and resolved through ValueToString, as in
            // ParseNodeBodyCompositionRatio. This bar has four components, with total water in
            // place of the two separate water values.
            decimal nWeightLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["WeightTopValue"].Value;
            decimal nWeightTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            sKey = attributes["TotalWaterLowValue"].Value;
            decimal nTotalWaterLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["TotalWaterTopValue"].Value;
            decimal nTotalWaterTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            sKey = attributes["ProteinLowValue"].Value;
            decimal nProteinLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["ProteinTopValue"].Value;
            decimal nProteinTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            sKey = attributes["MineralLowValue"].Value;
            decimal nMineralLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["MineralTopValue"].Value;
            decimal nMineralTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            sKey = attributes["BodyFatMassLowValue"].Value;
            decimal nBodyFatMassLowValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));

            sKey = attributes["BodyFatMassTopValue"].Value;
            decimal nBodyFatMassTopValue = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", sKey)));


            float nAvgWeight = ((float)nWeightLowValue + (float)nWeightTopValue) / 2;
            float nAvgTotalWater = ((float)nTotalWaterLowValue + (float)nTotalWaterTopValue) / 2;
            float nAvgProtein = ((float)nProteinLowValue + (float)nProteinTopValue) / 2;
            float nAvgMineral = ((float)nMineralLowValue + (float)nMineralTopValue) / 2;
            float nAvgBodyFatMass = ((float)nBodyFatMassLowValue + (float)nBodyFatMassTopValue) / 2;

            // Ratios stay as floats here, so truncation happens only once, when the lengths are
            // cast to int.
            float nAvgTotalWaterRatio = (nAvgTotalWater / nAvgWeight) * 100;
            float nAvgProteinRatio = (nAvgProtein / nAvgWeight) * 100;
            float nAvgMineralRatio = (nAvgMineral / nAvgWeight) * 100;
            float nAvgBodyFatMassRatio = (nAvgBodyFatMass / nAvgWeight) * 100;

            int TotalWaterLength = (int)(nMaxValue * nAvgTotalWaterRatio / 100);
            int ProteinLength = (int)(nMaxValue * nAvgProteinRatio / 100);
            int MineralLength = (int)(nMaxValue * nAvgMineralRatio / 100);
            // Body fat again takes the remainder, so before the checks below the four lengths add
            // up to nMaxValue.
            int BodyFatMassLength = nMaxValue - (TotalWaterLength + ProteinLength + MineralLength);

            // If the first segments already exceed nMaxValue, the first one that overflows is cut
            // to the remaining width and all later ones become 0. For example, with max 200 and
            // water, protein and mineral at 150, 40 and 15 (sum 205), mineral becomes 10 and body
            // fat 0.
            if (TotalWaterLength - nMaxValue > 0)
            {
                TotalWaterLength = nMaxValue;
                ProteinLength = 0;
                MineralLength = 0;
                BodyFatMassLength = 0;
            }
            else if (TotalWaterLength + ProteinLength - nMaxValue > 0)
            {
                ProteinLength = nMaxValue - TotalWaterLength;
                MineralLength = 0;
                BodyFatMassLength = 0;
            }
            else if (TotalWaterLength + ProteinLength + MineralLength - nMaxValue > 0)
            {
                MineralLength = nMaxValue - TotalWaterLength - ProteinLength;
                BodyFatMassLength = 0;
            }
            else if (TotalWaterLength + ProteinLength + MineralLength + BodyFatMassLength - nMaxValue > 0)
            {
                BodyFatMassLength = nMaxValue - TotalWaterLength - ProteinLength - MineralLength;
            }


            #endregion

            #region ... 

            // Four segments are drawn left to right: black, dark gray, black, gray, each starting
            // at the end of the previous one.
            _drawGraphics.FillRectangle(
                new SolidBrush(System.Drawing.Color.Black),
                new RectangleF(
                    new System.Drawing.Point(marginLeft, marginTop),
                    new System.Drawing.SizeF(TotalWaterLength, graphHeight)
                    )
                );

            _drawGraphics.FillRectangle(
                new SolidBrush(System.Drawing.Color.DarkGray),
                new RectangleF(
                    new System.Drawing.Point(marginLeft + TotalWaterLength, marginTop),
                    new System.Drawing.SizeF(ProteinLength, graphHeight)
                    )
                );

            _drawGraphics.FillRectangle(
                new SolidBrush(System.Drawing.Color.Black),
                new RectangleF(
                    new System.Drawing.Point(marginLeft + TotalWaterLength + ProteinLength, marginTop),
                    new System.Drawing.SizeF(MineralLength, graphHeight)
                    )
                );

            _drawGraphics.FillRectangle(
                new SolidBrush(System.Drawing.Color.Gray),
                new RectangleF(
                    new System.Drawing.Point(marginLeft + TotalWaterLength + ProteinLength + MineralLength, marginTop),
                    new System.Drawing.SizeF(BodyFatMassLength, graphHeight)
                    )
                );


            // For three machine codes the label goes 10 pixels right of the bar and 5 pixels up.
            // For all others it goes 55 pixels left of the bar's right end and 1 pixel up, over
            // the bar.
            if (_analysis.Machine.MachineCode.Equals("Mg") || _analysis.Machine.MachineCode.Equals("Mv") || _analysis.Machine.MachineCode.Equals("Mh"))
            {
                _drawGraphics.DrawString(sText, font, new SolidBrush(System.Drawing.Color.Black), new System.Drawing.Point(marginLeft + nMaxValue + 10, (marginTop - 5)));
            }
            else
            {
                _drawGraphics.DrawString(sText, font, new SolidBrush(System.Drawing.Color.Black), new System.Drawing.Point(marginLeft + nMaxValue - 55, (marginTop - 1)));
            }
            #endregion
        }


        /// <summary>
        /// Builds a font from a family name, a size string and a style name. The style names are
        /// matched in lowercase only.
        /// </summary>
        private Font CreateFont(string fontName, string textSize, string textStyle)
        {
            // Any other style string keeps the style of the system default font.
            FontStyle fontStyle = SystemFonts.DefaultFont.Style;

            switch (textStyle)
            {
                case "regular":
                    fontStyle = System.Drawing.FontStyle.Regular;
                    break;
                case "bold":
                    fontStyle = System.Drawing.FontStyle.Bold;
                    break;
                case "italic":
                    fontStyle = System.Drawing.FontStyle.Italic;
                    break;
                case "bolditalic":
                    fontStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
                    break;
            }
            // The FontFamily constructor throws ArgumentException when no installed family has
            // this name.
            System.Drawing.FontFamily fontFamily = new System.Drawing.FontFamily(fontName);

            // The size is parsed with the current culture's float format.
            return new System.Drawing.Font(fontFamily, float.Parse(textSize), fontStyle);
        }

        //{{analysis.Weight}}
        private IEnumerable<string> FindValue(string text)
        {
            // A token is two opening braces, then one or more letters, digits, dots or
            // underscores, then two closing braces. Whitespace or other characters inside mean no
            // match.
            Regex regex = new Regex(@"{{[A-Za-z0-9._]+}}", RegexOptions.Singleline);

            MatchCollection matchCollection = regex.Matches(text);

            // Matches are yielded lazily, one per token, in text order.
            foreach (Match match in matchCollection)
            {
                yield return match.Value;
            }
        }

        /// <summary>
        /// Replaces each {{path}} token in text with the value at that property path on _analysis.
        /// For example, "{{P.Q}} kg" becomes "62.5 kg" when _analysis.P.Q is 62.5. Text without
        /// tokens comes back unchanged.
        /// </summary>
        public string ValueToString(string text)
        {
            string index = text;

            foreach (string match in FindValue(text))
            {
                // Pulls the bare path out of the token without the braces. A token holds a single
                // run, so this gives one match.
                Regex regex = new Regex("[A-Za-z0-9._]+", RegexOptions.Singleline);
                MatchCollection matchCollection = regex.Matches(match);

                foreach (Match m in matchCollection)
                {
                    string[] values = m.Value.Split('.');

                    // The first path segment is looked up on _analysis with no handler, so an
                    // unknown name there makes GetProperty return null and throws
                    // NullReferenceException to the caller.
                    object obj = _analysis.GetType().GetProperty(values[0]).GetValue(_analysis);

                    for (int i = 1; i < values.Length; i++)
                    {
                        // Each later segment is read from the object produced by the previous
                        // step.
                        try
                        {
                            obj = obj.GetType().GetProperty(values[i]).GetValue(obj);
                        }
                        catch
                        {
                            // Any failure, such as an unknown property or a null intermediate,
                            // replaces the object with the string "0". Later segments are then
                            // looked up on that string.
                            obj = "0";
                        }
                    }

                    // Every occurrence of the token is replaced. A null final value becomes an
                    // empty string.
                    index = index.Replace(match, obj?.ToString() ?? string.Empty);
                }
            }

            return index;
        }

        /// <summary>
        /// Draws a percentile chart. It lays a grid of nWidthBoxNum columns by nHeightBoxNum rows
        /// upward from poStart (the bottom-left corner), with axis labels, one dashed or solid
        /// curve per KIKO_TABLE row for the chosen gender, and a circle at the clamped age and
        /// value.
        /// </summary>
        private void fuDrawKikoBackgroundCurve(Graphics drawGraph, float sngVGap, System.Drawing.PointF poStart, System.Drawing.SizeF szBox, Font FontName,
            int nHeightBoxNum, int nWidthBoxNum, int nStartValue, int nGapValue, int[,,] KIKO_TABLE, int nType, int nManAge, int nGender, float sngValue)
        {
            int nIndex, nAge = 0, nFirstAge = -1;
            float height = 0;
            float sngX = 0;
            double num_pos = 0;
            System.Drawing.Brush brush = new SolidBrush(System.Drawing.Color.Black);
            System.Drawing.Brush brush2 = new SolidBrush(System.Drawing.Color.DarkGray);
            String sG_Hor_Label = string.Empty;
            String sApVersion = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Braledor.Manager.Properties.Settings.Default.LanguageTag);
            String sAge = Braledor.Manager.Properties.Resources.ResourceManager.GetString("AgeString_" + sApVersion);
            float width = 4f;
            float labelGap = 7f;
            string strposX = "";
            float sngUnitHeight = 0, sngUnitWidth = 0;
            // The size of one grid cell in pixels. Every x and y position in the chart is a
            // multiple of these values.
            sngUnitHeight = (float)szBox.Height / nHeightBoxNum;
            sngUnitWidth = (float)szBox.Width / nWidthBoxNum;

            // Gender 1 reads the first slice of KIKO_TABLE, and any other gender reads the second.
            if (nGender == 1) nIndex = 0;
            else nIndex = 1;

            //x축. Age draw
            for (int i = 0; i <= nWidthBoxNum; i++)
            {
                // The outer vertical lines are black and 1.6 wide. The inner lines are dark gray
                // and 1 wide.
                if (i == 0 || i == nWidthBoxNum)
                {
                    drawGraph.DrawLine(new Pen(brush, 1.6f), new System.Drawing.PointF(poStart.X + i * sngUnitWidth, poStart.Y), new System.Drawing.PointF(poStart.X + i * sngUnitWidth, poStart.Y - szBox.Height));
                }
                else if (i >= 1 && i <= 3)
                {
                    drawGraph.DrawLine(new Pen(brush2, 1f), new System.Drawing.PointF(poStart.X + i * sngUnitWidth, poStart.Y), new System.Drawing.PointF(poStart.X + i * sngUnitWidth, poStart.Y - szBox.Height));
                }
                else if (i >= nWidthBoxNum - 3 && i <= nWidthBoxNum - 1)
                {
                    drawGraph.DrawLine(new Pen(brush2, 1f), new System.Drawing.PointF(poStart.X + i * sngUnitWidth, poStart.Y), new System.Drawing.PointF(poStart.X + i * sngUnitWidth, poStart.Y - szBox.Height));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(brush2, 1f), new System.Drawing.PointF(poStart.X + i * sngUnitWidth, poStart.Y), new System.Drawing.PointF(poStart.X + i * sngUnitWidth, poStart.Y - szBox.Height));
                }
            }

            //y축. Value draw
            for (int i = 0; i <= nHeightBoxNum; i++)
            {
                if (i == 0 || i == nHeightBoxNum)
                {
                    drawGraph.DrawLine(new Pen(brush, 1.6f), new System.Drawing.PointF(poStart.X, poStart.Y - i * sngUnitHeight), new System.Drawing.PointF(poStart.X + szBox.Width, poStart.Y - i * sngUnitHeight));
                }
                else
                {
                    drawGraph.DrawLine(new Pen(brush2, 1f), new System.Drawing.PointF(poStart.X, poStart.Y - i * sngUnitHeight), new System.Drawing.PointF(poStart.X + szBox.Width, poStart.Y - i * sngUnitHeight));
                }

                // Only interior horizontal lines get a value label, nStartValue + i * nGapValue,
                // right-aligned at the left edge of the chart.
                if (i > 0 && i < nHeightBoxNum)
                {
                    sG_Hor_Label = (nStartValue + i * nGapValue).ToString();

                    drawGraph.DrawString(sG_Hor_Label, FontName, new SolidBrush(System.Drawing.Color.Black),
                        MeasureString(
                        poStart.X - sngX, poStart.Y - i * sngUnitHeight - sngVGap, sG_Hor_Label, "ALIGN_RIGHT", FontName));
                }

            }

            float nMtLabelX = 0;
            float nMtLabelY = 0;
            // For one specific ApVersion, both the age caption and the unit caption shift 10
            // pixels left and 15 pixels down.
            if (_analysis.Machine.ApVersion.Equals("TW0103"))
            {
                nMtLabelX = -10;
                nMtLabelY = 15;
            }

            //(cm, kg) & 연령 draw. 
            if (nType == 1)
            {
                // IsKgLb 0 gives the metric unit and 1 or 3 the imperial one. Any other value
                // leaves the unit empty, so "[]" is drawn.
                if (_analysis.Machine.IsKgLb == 0) strposX = "cm";
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3) strposX = "in";

                sG_Hor_Label = "[" + sAge + "]";

                drawGraph.DrawString(sG_Hor_Label, FontName, new SolidBrush(System.Drawing.Color.Black),
                    MeasureString(
                    poStart.X + szBox.Width + sngX + 12 + nMtLabelX, poStart.Y + nMtLabelY, sG_Hor_Label, "CENTER", FontName));

                strposX = "[" + strposX + "]";
                // The unit caption is placed 315 pixels above the chart base, in Arial 8.
                drawGraph.DrawString(strposX, new Font("Arial", 8), new SolidBrush(System.Drawing.Color.Black),
                    MeasureString(
                        poStart.X + 16 + nMtLabelX, poStart.Y - 315 + nMtLabelY, sG_Hor_Label, "ALIGN_LEFT", FontName));

            }
            else if (nType == 2)
            {

                if (_analysis.Machine.IsKgLb == 0) strposX = "kg";
                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3) strposX = "lb";

                sG_Hor_Label = "[" + sAge + "]";

                drawGraph.DrawString(sG_Hor_Label, FontName, new SolidBrush(System.Drawing.Color.Black),
                    MeasureString(
                    poStart.X + szBox.Width + sngX + 12 + nMtLabelX, poStart.Y + nMtLabelY, sG_Hor_Label, "CENTER", FontName));

                strposX = "[" + strposX + "]";
                drawGraph.DrawString(strposX, new Font("Arial", 8), new SolidBrush(System.Drawing.Color.Black),
                    MeasureString(
                        poStart.X + 16 + nMtLabelX, poStart.Y - 315 + nMtLabelY, sG_Hor_Label, "ALIGN_LEFT", FontName));

            }

            float height_num, height_pos;
            string strVerLabel = string.Empty;
            height_num = 0;
            height_pos = 0;
            Pen dashPen = new Pen(brush, 1);


            // One pass per curve. The second index of KIKO_TABLE selects the curve, and the third
            // selects the column.
            for (int j = 0; j < KIKO_TABLE.GetLength(1); j++)
            {
                height_pos = 0;

                // Each curve gets its own right-side label and dash pattern. The labels of the
                // second and sixth curves depend on whether sApVersion is KR or JP.
                switch (j)
                {
                    case 0:
                        strVerLabel = "3";
                        dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        dashPen.DashPattern = new float[] { width, width };
                        break;
                    case 1:
                        if (sApVersion == "KR" || sApVersion == "JP")
                            strVerLabel = "10";
                        else
                            strVerLabel = "15";
                        dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        dashPen.DashPattern = new float[] { width * 4, width * 4 };
                        break;
                    case 2:
                        strVerLabel = "25";
                        dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        dashPen.DashPattern = new float[] { width * 8, width * 8 };
                        break;
                    case 3:
                        dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        strVerLabel = "50";
                        break;
                    case 4:
                        strVerLabel = "75";
                        dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        dashPen.DashPattern = new float[] { width * 2, width * 2 };
                        break;
                    case 5:
                        strVerLabel = "90";
                        if (sApVersion == "KR" || sApVersion == "JP")
                            strVerLabel = "90";
                        else
                            strVerLabel = "85";
                        dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        dashPen.DashPattern = new float[] { width * 4, width * 2, width * 1, width * 1 };
                        break;
                    case 6:
                        strVerLabel = "97";
                        dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        dashPen.DashPattern = new float[] { width * 6, width * 2 };
                        break;
                    // Curves beyond the seventh are solid and reuse the previous curve's label.
                    default:
                        dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        break;
                }

                // Table entry i-1 is plotted at grid column i, so columns 1 to nWidthBoxNum-1
                // carry data. Table values are stored in hundredths and divided by 100 before
                // mapping.
                for (int i = 1; i < nWidthBoxNum; i++)
                {
                    //value
                    num_pos = fuGetEquationPos(poStart.Y, (poStart.Y - szBox.Height), nStartValue, nStartValue + (nGapValue * (nHeightBoxNum)), (float)(KIKO_TABLE[nIndex, j, i - 1]) / 100);
                    // A segment is drawn only after a previous point has been recorded for this
                    // curve and only where the first curve has a positive entry in that column.
                    // The first curve acts as a mask for which columns exist.
                    if (height_pos > 0 && KIKO_TABLE[nIndex, 0, i - 1] > 0)
                    {
                        drawGraph.DrawLine(dashPen, new System.Drawing.PointF(poStart.X + (i - 1) * sngUnitWidth, (float)height_pos), new System.Drawing.PointF(poStart.X + i * sngUnitWidth, (float)num_pos));
                    }

                    if (KIKO_TABLE[nIndex, 0, i - 1] > 0)
                    {
                        height_pos = (float)num_pos;
                        // nFirstAge records the first column where the mask is positive, and later
                        // it is used as the lowest allowed marker column.
                        if (j == 0 && nFirstAge < 0) nFirstAge = i;   //처음 나타나는 OK값의 시작 인덱스
                        if (i == nWidthBoxNum - 1)
                        {
                            // Before any curve label has been placed, "[%]" is drawn 14 pixels
                            // below the first curve's last point.
                            if (height_num == 0)
                            {
                                sG_Hor_Label = "[%]";
                                drawGraph.DrawString(sG_Hor_Label, FontName, new SolidBrush(System.Drawing.Color.Black),
                                    MeasureString(
                                    poStart.X + szBox.Width + sngX, (float)num_pos + labelGap * 2 - sngVGap, sG_Hor_Label, "ALIGN_LEFT", FontName));
                            }
                            if (height_num > 0)
                            {
                                // If this curve ends less than labelGap (7) pixels above the
                                // previous label, its label is stacked 7 pixels above that label
                                // instead. For example, a previous label at y 200 and a curve
                                // ending at y 196 put the new label at y 193.
                                if (height_num - (float)num_pos < labelGap)
                                {
                                    sG_Hor_Label = strVerLabel;
                                    drawGraph.DrawString(sG_Hor_Label, FontName, new SolidBrush(System.Drawing.Color.Black),
                                        MeasureString(
                                        poStart.X + szBox.Width + sngX, (float)height_num - labelGap - sngVGap, sG_Hor_Label, "ALIGN_LEFT", FontName));
                                    height_num -= labelGap;
                                }
                                else
                                {
                                    sG_Hor_Label = strVerLabel;

                                    drawGraph.DrawString(sG_Hor_Label, FontName, new SolidBrush(System.Drawing.Color.Black),
                                        MeasureString(
                                        poStart.X + szBox.Width + sngX, (float)num_pos - sngVGap, sG_Hor_Label, "ALIGN_LEFT", FontName));
                                    height_num = (float)num_pos;
                                }
                            }
                            else
                            {
                                sG_Hor_Label = strVerLabel;

                                drawGraph.DrawString(sG_Hor_Label, FontName, new SolidBrush(System.Drawing.Color.Black),
                                    MeasureString(
                                    poStart.X + szBox.Width + sngX, (float)num_pos - sngVGap, sG_Hor_Label, "ALIGN_LEFT", FontName));
                                height_num = (float)num_pos;
                            }
                        }
                    }

                    // Under each masked column, the column number itself is written as the x-axis
                    // label, once, during the first curve's pass.
                    if (j == 0 && KIKO_TABLE[nIndex, 0, i - 1] > 0)
                    {
                        sG_Hor_Label = i.ToString();
                        drawGraph.DrawString(sG_Hor_Label, FontName, new SolidBrush(System.Drawing.Color.Black),
                            MeasureString(
                            poStart.X + i * sngUnitWidth, poStart.Y + sngX, sG_Hor_Label, "CENTER", FontName));
                    }
                }
            }

            // The marker column is clamped: ages below the first masked column use that column,
            // and ages above 17 use 17.
            if (nManAge < nFirstAge)
                nAge = nFirstAge;
            else if (nManAge > 17)
                nAge = 17;
            else
                nAge = nManAge;

            // The value is clamped to the first and last interior grid lines. For example, with
            // start 80, gap 10 and 10 rows it stays within 90 to 170.
            if (sngValue < nStartValue + nGapValue)
                height = (nStartValue + nGapValue);
            else if (sngValue > nStartValue + nGapValue * (nHeightBoxNum - 1))
                height = (nStartValue + nGapValue * (nHeightBoxNum - 1));
            else
                height = sngValue;

            // The marker is a square box half a column wide, centred on the point by subtracting
            // half its width on both axes.
            System.Drawing.SizeF drawBox = new System.Drawing.SizeF(sngUnitWidth / 2, sngUnitWidth / 2);

            num_pos = fuGetEquationPos(poStart.Y, (poStart.Y - szBox.Height), nStartValue, nStartValue + (nGapValue * (nHeightBoxNum)), height);
            fuDrawCircle(drawGraph, brush, drawBox, new System.Drawing.PointF(poStart.X + nAge * sngUnitWidth - drawBox.Width / 2, (float)num_pos - drawBox.Width / 2), true);
        }

        /// <summary>
        /// Maps a value linearly to a vertical pixel position in which larger values sit higher on
        /// screen, that is, at a smaller y.
        /// </summary>
        private float fuGetEquationPos(float sngLowPos, float sngMaxPos, float sngLowValue, float sngMaxValue, float sngValue)
        {
            float temp;

            // The number of pixels per value unit. Abs keeps the scale positive whichever way the
            // pixel range runs. If sngLowValue equals sngMaxValue, the float division by zero
            // gives infinity or NaN.
            temp = Math.Abs((sngMaxPos - sngLowPos) / (sngMaxValue - sngLowValue));

            // For example, with lowPos 400, maxPos 100 and values from 80 to 180, the scale is 3,
            // so a value of 120 maps to 400 - 3 * 40 = 280.
            return sngLowPos - (temp * (sngValue - sngLowValue));

        }
    }
}
