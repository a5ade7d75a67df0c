/*
 * Draws horizontal bar graphs for an analysis sheet onto `_drawGraphics` from XML graph nodes,
 * using measurement values held in `_analysis`. `ParseNodeGraph` reads layout and font attributes
 * from a node and builds a `GraphBoundary`. It then draws the background gradation, a bar split
 * into coloured bands, and the value text. Six edema value names are handed to
 * `ParseNodeGraph_NewEdema` instead. That method builds a ten-row table of thresholds, pixel
 * offsets and labels, and interpolates where the value falls on it. Three small helpers at the end
 * map a guide code of 1 or 2 to fixed numbers, and any other code to zero.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Xml;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP
    {
        /// <summary>
        /// Graph部解析
        /// </summary>
        /// <param name="graphNode"></param>
        private void ParseNodeGraph(System.Xml.XmlNode graphNode)
        {
            System.Xml.XmlAttributeCollection attrCol = graphNode.Attributes;


            // `XmlNode.Attributes` is null for nodes that are not elements, so such nodes draw
            // nothing.
            if (attrCol == null)
            {
                return;
            }

            // Exact-case matches for the six edema names go to the ten-division drawer and skip
            // everything below. A missing "value" attribute makes the indexer return null, so
            // `.Value` throws `NullReferenceException`, which this method does not catch; the same
            // holds for every required attribute read without a try.
            if (attrCol["value"].Value.Equals("Edema.Value") || attrCol["value"].Value.Equals("Edema.ArmRightValue") ||
              attrCol["value"].Value.Equals("Edema.ArmLeftValue") || attrCol["value"].Value.Equals("Edema.LegRightValue") ||
              attrCol["value"].Value.Equals("Edema.LegLeftValue") || attrCol["value"].Value.Equals("Edema.TrunkValue"))
            {
                // Ten matches the row count of the `disposition` table in
                // `ParseNodeGraph_NewEdema`.
                this.ParseNodeGraph_NewEdema(graphNode, 10);
                return;
            }

            // `marginLeft`/`marginTop` give the graph origin, and `graphTop` is the extra vertical
            // offset of the bar below that origin. A missing or non-integer attribute throws out
            // of the method.
            int x = int.Parse(attrCol["marginLeft"].Value);
            int y = int.Parse(attrCol["marginTop"].Value);
            int graphStartTop = int.Parse(attrCol["graphTop"].Value);
            int height = int.Parse(attrCol["height"].Value);
            // This font is used for the value text at the end, and it may be replaced by a smaller
            // bold one when the value exceeds `boundary.Max`.
            System.Drawing.Font font = CreateFont(attrCol["font"].Value, attrCol["textSize"].Value, attrCol["textStyle"].Value);
            //文字列抽出
            string footer = string.Empty;
            // The default of 1 draws the value text. The bare catch covers both a missing and a
            // non-numeric `IsValueDrawText`, so only an explicit 0 (or any number other than 1)
            // turns the text off.
            int nIsValueDrawText = 1;
            try
            {
                //値文字列表示有無(0=off,1=on)
                nIsValueDrawText = int.Parse(attrCol["IsValueDrawText"].Value);
            }
            catch
            {
                nIsValueDrawText = 1;
            }

            try
            {
                // `Weight.Value` gets the node's "end" text as footer only on the listed machine
                // codes. For `MuscleMass.Value` on `Mc`/`Md`, the footer becomes the muscle
                // percentage rounded to a whole number, e.g. 43.6 gives " (44%)". Any exception
                // here is swallowed and leaves the footer empty.
                if (_analysis.Machine.MachineCode.Equals("Mt") ||
                _analysis.Machine.MachineCode.Equals("Mw") ||
                _analysis.Machine.MachineCode.Equals("Mx") ||
                _analysis.Machine.MachineCode.Equals("Mg") ||
                _analysis.Machine.MachineCode.Equals("Mv") ||
                _analysis.Machine.MachineCode.Equals("Mh") ||
                _analysis.Machine.MachineCode.Equals("Mj"))
                {
                    if (attrCol["value"].Value.Equals("Weight.Value"))
                    {
                        footer = attrCol["end"].Value;
                    }
                }
                if (attrCol["value"].Value.Equals("MuscleMass.Value"))
                {
                    if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                    {
                        footer = string.Format(" ({0:##0}%)", _analysis.MuscleMassP.Value);
                    }
                }
            }
            catch (Exception)
            {
            }


            // `Color.Empty` means "use the default colour per band". A missing "color" attribute
            // throws `NullReferenceException`, which is caught, and names other than the four
            // listed also leave it `Empty`.
            System.Drawing.Color otherClr = System.Drawing.Color.Empty;
            try
            {
                switch (attrCol["color"].Value)
                {
                    case "black":
                        otherClr = System.Drawing.Color.Black;
                        break;
                    case "gray":
                        otherClr = System.Drawing.Color.Gray;
                        break;
                    case "darkgray":
                        otherClr = System.Drawing.Color.DarkGray;
                        break;
                    case "white":
                        otherClr = System.Drawing.Color.White;
                        break;

                }
            }
            catch (NullReferenceException)
            { }

            // `nRange` picks the ratio style for `WaistHipRatio.Value`: 0 none, 1 WHR, 2 VSR. It
            // later sets the decimal places and the " (WHR)"/" (VSR)" suffix.
            int nRange = 0;
            // boundary定義取得

            string strAttri = attrCol["value"].Value;
            GraphBoundary boundary;
            if (strAttri == "WaistHipRatio.Value")
            {   //ウエストヒップ比(WHR) 非internal
                // For example, WHR 0.92 gives 1, WHR 0 with VisFatRatio 0.4 gives 2, and both zero
                // leaves 0.
                if (_analysis.WaistHipRatio.Value > 0) //値が出ているならWHR表記で
                    nRange = 1;
                else if (_analysis.VisFatRatio.Value > 0)
                    nRange = 2;

                // WHR/VSR and waist graphs get boundaries built from analysis data or sex, and all
                // other values use the node attributes alone.
                boundary = GraphBoundary.CreateWhrVsrGraphBoundary(this, attrCol, _analysis);
            }
            else if (strAttri == "WaistMeasurement")
            {   //ウエスト計測値
                boundary = GraphBoundary.CreateWaistMeasurementGraphBoundary(this, attrCol, Braledor.Io.IoCommon.IsMale(_analysis.Gender));
            }
            else
            {
                boundary = GraphBoundary.CreateGraphBoundary(this, attrCol);
            }

            //new Edema定義の判断
            if (strAttri.ToUpper().Equals("EDEMA.VALUE") || strAttri.ToUpper().Equals("EDEMA.ARMRIGHTVALUE") ||
              strAttri.ToUpper().Equals("EDEMA.ARMLEFTVALUE") || strAttri.ToUpper().Equals("EDEMA.LEGRIGHTVALUE") ||
              strAttri.ToUpper().Equals("EDEMA.LEGLEFTVALUE") || strAttri.ToUpper().Equals("EDEMA.TRUNKVALUE"))
            {
                if (boundary.Min > 100)
                {
                    boundary.Min = boundary.Min / 1000;
                }
                if (boundary.Low > 100)
                {
                    boundary.Low = boundary.Low / 1000;
                }
                if (boundary.Top > 100)
                {
                    boundary.Top = boundary.Top / 1000;
                }
                if (boundary.Max > 100)
                {
                    boundary.Max = boundary.Max / 1000;
                }
                boundary.Standard = (boundary.Low + boundary.Top) / 2;
            }
            else if (strAttri.ToUpper().Equals("BODYMASSIDX.VALUE") && ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
            {   //こども BMI
                // For a child's BMI, the standard is the Low/Top midpoint, e.g. Low 14.5 and Top
                // 18.5 give 16.5, computed in float and cast back to decimal.
                boundary.Standard = (decimal)(((float)boundary.Top + (float)boundary.Low) / 2f);
            }

            //表示すべき値がない(網掛けしかでない)場合、グラフを表示しない。--------------------------------
            if (boundary.Value == 0)
                return;

            // Reached only when `boundary.Value` is non-zero. For segmental muscle and fat values
            // on `Mg`, the gradation variant depends on `KikoKidsState`, and the flag stops the
            // general choice below from drawing a second gradation.
            bool bGradationDrawn = false;
            if (_analysis.Machine.MachineCode.Equals("Mg"))
            {
                if (strAttri.ToUpper().Equals("MUSCLEMASS.ARMRIGHTVALUE") ||
                  strAttri.ToUpper().Equals("BODYFATMASS.ARMRIGHTVALUE") ||
                  strAttri.ToUpper().Equals("MUSCLEMASS.ARMLEFTVALUE") ||
                  strAttri.ToUpper().Equals("BODYFATMASS.ARMLEFTVALUE") ||
                  strAttri.ToUpper().Equals("MUSCLEMASS.LEGRIGHTVALUE") ||
                  strAttri.ToUpper().Equals("BODYFATMASS.LEGRIGHTVALUE") ||
                  strAttri.ToUpper().Equals("MUSCLEMASS.LEGLEFTVALUE") ||
                  strAttri.ToUpper().Equals("BODYFATMASS.LEGLEFTVALUE") ||
                  strAttri.ToUpper().Equals("MUSCLEMASS.TRUNKVALUE") ||
                  strAttri.ToUpper().Equals("BODYFATMASS.TRUNKVALUE"))
                {
                    // State 3 uses the standard gradation, and every other state uses the Sheet2
                    // variant.
                    if (_analysis.KikoKidsState == 3)
                    {
                        ParseNodeGradation(graphNode.FirstChild, x, y, boundary, nRange, nIsValueDrawText);
                    }
                    else
                    {
                        ParseNodeGradation_Sheet2(graphNode.FirstChild, x, y, boundary, nRange, nIsValueDrawText);
                    }
                    bGradationDrawn = true;
                }
            }

            if (!bGradationDrawn)
            {
                // On `Mf`, a graph placed at exactly x = 165 has its gradation drawn 5 pixels
                // further left; the bar itself below still starts at x.
                if (_analysis.Machine.MachineCode.Equals("Mf") && x == 165)
                {
                    //機種Mf用の特別対応 グラフを少し左に移動。
                    ParseNodeGradation(graphNode.FirstChild, x - 5, y, boundary, nRange, nIsValueDrawText);
                }
                else if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                {
                    ParseNodeGradation_Sheet2(graphNode.FirstChild, x, y, boundary, nRange, nIsValueDrawText);
                }
                else
                {
                    ParseNodeGradation(graphNode.FirstChild, x, y, boundary, nRange, nIsValueDrawText);
                }
            }

            //全体グラフ
            System.Drawing.SizeF graphSize = new System.Drawing.SizeF((float)boundary.GetGraphWidth(), height);
            // The bar sits `graphStartTop` below `marginTop` and spans the full boundary width,
            // with a black underlay that the bands are painted over.
            System.Drawing.PointF pntBaseGraph = new System.Drawing.PointF(x, y + graphStartTop);
            System.Drawing.RectangleF baseGraph = new System.Drawing.RectangleF(pntBaseGraph, graphSize);
            _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Black), baseGraph);

            // The WHR level and waist graphs have their own drawers, which receive the footer and
            // font and return before the band split and value text below.
            if (strAttri.Equals("WaistHipRatio.Level"))
            {
                VflGraphDraw(pntBaseGraph, boundary, height, graphSize, footer, y, graphStartTop, attrCol, font);
                return;
            }
            if (strAttri.Equals("WaistMeasurement"))
            {
                WaistGraphDraw(pntBaseGraph, boundary, height, graphSize, footer, y, graphStartTop, attrCol, font);

                return;
            }

            //1層目グラフ
            System.Drawing.RectangleF min = new System.Drawing.RectangleF(pntBaseGraph, new System.Drawing.SizeF((float)boundary.MinPosition, height));
            // The bar is cut left to right into four bands at `MinPosition`, `LowPosition` and
            // `TopPosition`. For example, width 200 and positions 20/80/150 give bands 20, 60, 70
            // and 50 wide, and each cut moves the origin right and shrinks the remaining width.
            pntBaseGraph.X += min.Width;
            graphSize.Width -= min.Width;
            //2層目グラフ
            System.Drawing.RectangleF low = new System.Drawing.RectangleF(pntBaseGraph, new System.Drawing.SizeF((float)(boundary.LowPosition - boundary.MinPosition), height));
            // If a band would reach or pass the remaining width, it takes exactly the remainder.
            // For example, 40 left and a 60-wide band gives a 40-wide band and 0 left, so later
            // bands get zero width.
            low.Width = graphSize.Width - low.Width <= 0 ? graphSize.Width : low.Width;
            pntBaseGraph.X += low.Width;
            graphSize.Width -= low.Width;
            //3層目グラフ
            System.Drawing.RectangleF top = new System.Drawing.RectangleF(pntBaseGraph, new System.Drawing.SizeF((float)(boundary.TopPosition - boundary.LowPosition), height));
            top.Width = graphSize.Width - top.Width <= 0 ? graphSize.Width : top.Width;
            pntBaseGraph.X += top.Width;
            graphSize.Width -= top.Width;
            //4層目グラフ
            System.Drawing.RectangleF max = new System.Drawing.RectangleF(pntBaseGraph, new System.Drawing.SizeF(graphSize.Width, height));

            // By default only the band between Low and Top is dark gray and the rest black, while
            // an explicit colour paints all four bands the same.
            if (otherClr == System.Drawing.Color.Empty)
            {
                if (strAttri.Equals("WaistHipRatio.Level"))
                {
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray), min);//最小値より小さい場合(通常はありえない)
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray), low);//境界値未満
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray), top);//境界値以上最大値未満
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Black), max);//最大値以上(通常はありえない)
                }
                else
                {
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Black), min);//最小値より小さい場合(通常はありえない)
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Black), low);//境界値未満
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray), top);//境界値以上最大値未満
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Black), max);//最大値以上(通常はありえない)

                }
            }
            else
            {
                _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(otherClr), min);//最小値より小さい場合(通常はありえない)
                _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(otherClr), low);//境界値未満
                _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(otherClr), top);//境界値以上最大値未満
                _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(otherClr), max);//最大値以上(通常はありえない)
            }

            // One-pixel white lines are centred on both edges of the Low–Top band by shifting them
            // left by half the line width.
            float lineWidth = 1F;   //線の太さ

            // ４層目に白線入れる仕様
            System.Drawing.RectangleF topLeft = new System.Drawing.RectangleF(
              new System.Drawing.PointF(top.X - lineWidth / 2, top.Y), new System.Drawing.SizeF(lineWidth, height));
            System.Drawing.RectangleF topRight = new System.Drawing.RectangleF(
              new System.Drawing.PointF(top.X - lineWidth / 2 + top.Width, top.Y), new System.Drawing.SizeF(lineWidth, height));
            _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), topLeft);
            _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), topRight);



            // `strAge` holds the displayed value text, formatted with the current culture before
            // rounding.
            string strAge = boundary.Value.ToString(CultureInfo.CurrentCulture);
            try
            {
                // `round-off` gives the decimal places, but WHR forces 2 and VSR forces 3. A
                // missing attribute falls back to 0 places; a non-numeric one throws
                // `FormatException`, which this catch does not handle.
                double nDecimalPlacesCount = double.Parse(attrCol["round-off"].Value);
                if (nRange == 1)
                {
                    nDecimalPlacesCount = 2; //WHRは小数2桁
                }
                else if (nRange == 2)
                {
                    nDecimalPlacesCount = 3;//VSRは小数3桁
                }

                strAge = ConvertFloatingPointData(strAge, nDecimalPlacesCount).ToString(CultureInfo.CurrentCulture);
            }
            catch (NullReferenceException)
            {
                System.Console.Write("NullReferenceException");
                strAge = ConvertFloatingPointData(strAge, 0).ToString(CultureInfo.CurrentCulture);
            }

            // For WHR graphs, the ratio suffix replaces any earlier footer except on ApVersion
            // "TW0103"; with `nRange` 0 the footer is left as it was.
            if (attrCol["value"].Value.Equals("WaistHipRatio.Value") && !_analysis.Machine.ApVersion.Equals("TW0103"))
            {
                if (nRange == 1) footer = " (WHR)";
                else if (nRange == 2) footer = " (VSR)";
            }

            // The footer is appended after rounding so it is not parsed as part of the number.
            strAge += footer;

            if (nIsValueDrawText == 1)      //値文字列描画
            {
                // A value beyond `Max` shrinks the text to bold: sizes 8 and up lose 1 point,
                // exactly 6 becomes 5.7, and other sizes such as 7 stay unchanged.
                if (boundary.Value > boundary.Max && font.Size >= 8)
                {
                    font = new System.Drawing.Font(font.FontFamily, font.Size - 1, System.Drawing.FontStyle.Bold);
                }
                else if (boundary.Value > boundary.Max && font.Size == 6)
                {
                    font = new System.Drawing.Font(font.FontFamily, font.Size - 0.3f, System.Drawing.FontStyle.Bold);
                }

                // The text is anchored at the right end of the last band, which is the end of the
                // full bar, 6 pixels above the bar top, and aligned by the node's `textAlignment`.
                System.Drawing.PointF locatePoint = MeasureString(
                  max.X + max.Width, y + graphStartTop - 6, strAge,
                  attrCol["textAlignment"].Value, font);
                _drawGraphics.DrawString(strAge, font, new System.Drawing.SolidBrush(System.Drawing.Color.Black), locatePoint);
            }
        }
        /// <summary>
        /// Graph部解析
        /// </summary>
        /// <param name="graphNode"></param>
        /// <param name="nDivideCount">分割数(6分割か10分割か)  10分割以上はまちがってる</param>
        private void ParseNodeGraph_NewEdema(System.Xml.XmlNode graphNode, int nDivideCount)
        {
            // Draws a ten-division graph: it fills a row table from boundary and pixel attributes,
            // interpolates the value's bar length, draws band labels, a five-band bar clipped to
            // that length, white divider lines and the value text.
            System.Xml.XmlAttributeCollection attrCol = graphNode.Attributes;

            if (attrCol == null)
            {
                return;
            }

            // Every step sits in one try. Any exception is logged to the console and stops
            // drawing, while anything already drawn stays on the sheet.
            try
            {
                int x = int.Parse(attrCol["marginLeft"].Value);
                int y = int.Parse(attrCol["marginTop"].Value);
                int graphStartTop = int.Parse(attrCol["graphTop"].Value);
                int height = int.Parse(attrCol["height"].Value);
                // Defaults to drawing the value text. Only a missing attribute is caught here; a
                // non-numeric one goes to the outer catch.
                int nIsValueDrawText = 1;
                try
                {
                    //値文字列表示有無(0=off,1=on)
                    nIsValueDrawText = int.Parse(attrCol["IsValueDrawText"].Value);
                }
                catch (NullReferenceException)
                {
                }
                //バンド文字列描画用の属性場所とフォント
                string footer = string.Empty;
                System.Drawing.Font font;
                // The first child node carries the band-label settings, so a graph node without
                // children fails here and draws nothing.
                System.Xml.XmlAttributeCollection subAttrCol = graphNode.FirstChild.Attributes;

                try
                {
                    // The child's "end" text is drawn after the last band label. It is replaced by
                    // the graph node's own "end" before the value text is drawn.
                    footer = subAttrCol["end"].Value;
                }
                catch (Exception)
                {

                }

                //文字列抽出
                string Attri = attrCol["value"].Value;

                //バンドのboundary属性定義
                string Range = string.Empty;
                // An empty range list means the band labels show the boundary values themselves
                // rather than percentages.
                string[] arrRange = new string[0];
                try
                {
                    Range = subAttrCol["range"].Value;
                    arrRange = Range.Split(','); //配列に分割する。
                }
                catch (Exception)
                {

                }

                // Band labels default to all shown. The low, top and topmax single labels default
                // to off and matter only when `rangeDisplay` is false. A non-boolean text throws
                // `FormatException` to the outer catch.
                bool bRangeDisp = true;
                try
                {
                    bRangeDisp = bool.Parse(subAttrCol["rangeDisplay"].Value); //バンド帯( X ～ X)表示有無　チェック用
                }
                catch (NullReferenceException)
                {
                }

                bool bLowDisp = false;
                try
                {
                    bLowDisp = bool.Parse(subAttrCol["lowDisplay"].Value); //Low(X ～ )表示有無　チェック用
                }
                catch (NullReferenceException)
                {
                }

                bool bTopDisp = false;
                try
                {
                    bTopDisp = bool.Parse(subAttrCol["topDisplay"].Value); //( ～ X)　表示有無　チェック用
                }
                catch (NullReferenceException)
                {
                }

                bool bMaxTopDisp = false;
                try
                {
                    bMaxTopDisp = bool.Parse(subAttrCol["topmaxDisplay"].Value); //( ～ X)　表示有無　チェック用
                }

                catch (NullReferenceException)
                {
                }


                // The value is fetched by expanding a `{{name}}` template through `ValueToString`
                // and parsing the result as float. Zero returns at once, with nothing drawn.
                float FvolumeRatio = float.Parse(ValueToString("{{" + Attri + "}}"));
                string volumeRatio = FvolumeRatio.ToString(CultureInfo.CurrentCulture);
                System.Drawing.SizeF gSizeF = new System.Drawing.SizeF(0, height);

                System.Drawing.Color otherClr = System.Drawing.Color.Empty;

                if (FvolumeRatio == 0)
                {
                    return;
                }

                // Set only when the value is strictly above the last threshold, and later used for
                // the extra white line on `Md`.
                bool IsMaxOver = false;         //最大値の値を超えているフラッグ
                Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Braledor.Manager.Properties.Settings.Default.LanguageTag);

                try
                {
                    switch (attrCol["color"].Value)
                    {
                        case "black":
                            otherClr = System.Drawing.Color.Black;
                            break;
                        case "gray":
                            otherClr = System.Drawing.Color.Gray;
                            break;
                        case "darkgray":
                            otherClr = System.Drawing.Color.DarkGray;
                            break;
                        case "white":
                            otherClr = System.Drawing.Color.White;
                            break;
                    }
                }
                catch (NullReferenceException)
                { }

                int.Parse(attrCol["min"].Value);

                //各境界値を[ax_BoundaryLow];，[/ax_BoundaryMin]様に設定 

                string strMin = string.Empty, strLow = string.Empty, strTop = string.Empty, strTopmax = string.Empty, strMax = string.Empty, strStd = string.Empty;
                float boundaryMin_f = 0F, boundaryLow_f = 0F, borderStd_f = 0F, boundaryTop_f = 0F, boundaryTopmax_f = 0F, boundaryMax_f = 0F, boundaryStd_f = 0F;
                float subHindoStd = 0F, subHindoMin = 0F, subHindoLow = 0F;
                float subHindoTop = 0F, subHindoTopmax = 0F, subHindoMax = 0F;
                float X_percent_beforeSet = 0F;

                // Each row is one division point: column 0 is the threshold value, column 1 the
                // pixel offset from x, and column 2 the number printed as its label.
                float[,] disposition = new float[10, 3];


                // The `boundary_*` attributes name analysis values, which are resolved the same
                // way as the graph value. The block stops at its first failure, so values parsed
                // before it are kept and the rest stay 0.
                try
                {
                    strMin = attrCol["boundary_min"].Value;
                    strLow = attrCol["boundary_low"].Value;
                    strTop = attrCol["boundary_top"].Value;
                    strTopmax = attrCol["boundary_topmax"].Value;
                    strMax = attrCol["boundary_max"].Value;

                    boundaryMin_f = float.Parse(ValueToString("{{" + strMin + "}}"));
                    boundaryLow_f = float.Parse(ValueToString("{{" + strLow + "}}"));
                    boundaryTop_f = float.Parse(ValueToString("{{" + strTop + "}}"));
                    boundaryTopmax_f = float.Parse(ValueToString("{{" + strTopmax + "}}"));
                    boundaryMax_f = float.Parse(ValueToString("{{" + strMax + "}}"));

                    // Edema thresholds above 100 are scaled to thousandths, as in
                    // `ParseNodeGraph`, e.g. 410 becomes 0.41.
                    if (Attri.ToUpper().Equals("EDEMA.VALUE") || Attri.ToUpper().Equals("EDEMA.ARMRIGHTVALUE") ||
                      Attri.ToUpper().Equals("EDEMA.ARMLEFTVALUE") || Attri.ToUpper().Equals("EDEMA.LEGRIGHTVALUE") ||
                      Attri.ToUpper().Equals("EDEMA.LEGLEFTVALUE") || Attri.ToUpper().Equals("EDEMA.TRUNKVALUE"))
                    {
                        if (boundaryMin_f > 100)
                        {
                            boundaryMin_f /= 1000;
                        }
                        if (boundaryLow_f > 100)
                        {
                            boundaryLow_f /= 1000;
                        }
                        if (boundaryTop_f > 100)
                        {
                            boundaryTop_f /= 1000;
                        }
                        if (boundaryTopmax_f > 100)
                        {
                            boundaryTopmax_f /= 1000;
                        }
                        if (boundaryMax_f > 100)
                        {
                            boundaryMax_f /= 1000;
                        }

                    }
                }
                catch
                {
                }


                //Boundary属性の境界値を取得
                subHindoMin = float.Parse(attrCol["min"].Value);
                // Pixel positions come straight from the node attributes, and any missing one
                // throws to the outer catch before drawing.
                subHindoLow = float.Parse(attrCol["low"].Value);
                subHindoTop = float.Parse(attrCol["top"].Value);
                subHindoTopmax = float.Parse(attrCol["topmax"].Value);
                subHindoMax = float.Parse(attrCol["max"].Value);



                try
                {
                    // A missing, unresolvable or zero standard falls back below.
                    strStd = attrCol["boundary_std"].Value;
                    borderStd_f = float.Parse(ValueToString("{{" + strStd + "}}"));
                }
                catch
                {
                    borderStd_f = 0;
                }

                if (borderStd_f == 0)
                {
                    // BMI uses 22. Any other value uses the Low/Top midpoint, e.g. 0.36 and 0.39
                    // give 0.375, and this standard also scales the range percentages.
                    if (Attri.Equals("BodyMassIdx.Value"))
                    {
                        //こども対応
                        borderStd_f = 22;
                    }
                    else
                    {
                        borderStd_f = (boundaryLow_f + boundaryTop_f) / 2; //指定されてなかったら境界値標準
                    }
                }

                //　10分割で描画するのに値を設定する。　
                //Graph:各境界値を[ax_BoundaryLow];，[/ax_BoundaryMin]様に設定する
                for (int i = 0; i < disposition.GetLength(0); i++)
                {
                    // Rows 0, 3, 5, 6 and 9 sit on the min, low, top, topmax and max boundaries,
                    // while rows 1–2, 4 and 7–8 are evenly spaced points between them.
                    switch (i)
                    {
                        case 0:
                            // Row 0 takes its pixel offset from "start" rather than "min"; both
                            // branches below store the same pair.
                            subHindoMin = float.Parse(attrCol["start"].Value);
                            disposition[i, 0] = boundaryMin_f;
                            disposition[i, 1] = subHindoMin;
                            //こども対応
                            if (Attri.Equals("BodyMassIdx.Value"))
                            {
                                disposition[i, 0] = boundaryMin_f;
                                disposition[i, 1] = subHindoMin;
                            }
                            else
                            {
                                disposition[i, 0] = boundaryMin_f;
                                disposition[i, 1] = subHindoMin;
                            }
                            break;

                        case 1:
                        case 2:
                            // Rows 1 and 2 split 0..low pixels in thirds, so low 90 gives 30 and
                            // 60. Values split min..low in thirds, e.g. 0.30 and 0.36 give 0.32
                            // and 0.34. Non-child BMI uses fixed 10 and 15 instead, and the child
                            // check runs first, so a child's BMI also uses thirds.
                            subHindoMin = 0F;
                            subHindoLow = float.Parse(attrCol["low"].Value);
                            subHindoStd = (subHindoLow - subHindoMin) / 3;
                            disposition[i, 1] = subHindoMin + (subHindoStd * i);

                            if (ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                            {
                                boundaryStd_f = (boundaryLow_f - boundaryMin_f) / 3;
                                disposition[i, 0] = boundaryMin_f + (boundaryStd_f * i);  //こども対応
                            }
                            else if (Attri.Equals("BodyMassIdx.Value"))
                            {
                                if (i == 1)
                                {
                                    boundaryStd_f = 10;
                                }
                                else if (i == 2)
                                {
                                    boundaryStd_f = 15;
                                }
                                disposition[i, 0] = boundaryStd_f;

                            }
                            else
                            {
                                boundaryStd_f = (boundaryLow_f - boundaryMin_f) / 3;
                                disposition[i, 0] = boundaryMin_f + (boundaryStd_f * i);

                            }

                            break;

                        case 3:
                            // Row 3 marks the low boundary, where the normal range starts.
                            subHindoLow = float.Parse(attrCol["low"].Value);
                            disposition[i, 0] = boundaryLow_f;
                            disposition[i, 1] = subHindoLow;
                            break;

                        case 4:
                            subHindoLow = float.Parse(attrCol["low"].Value);
                            subHindoTop = float.Parse(attrCol["top"].Value);
                            // Row 4 is the midpoint of low and top in pixels (90 and 150 give 120)
                            // and in value. For non-child BMI, the value is the standard instead.
                            subHindoStd = (subHindoTop - subHindoLow) / 2;
                            disposition[i, 1] = subHindoLow + (subHindoStd * (i - 3));

                            if (ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday)) //こども対応
                            {
                                boundaryStd_f = (boundaryTop_f - boundaryLow_f) / 2;
                                disposition[i, 0] = boundaryLow_f + (boundaryStd_f * (i - 3));
                            }
                            else if (Attri.Equals("BodyMassIdx.Value"))
                            {
                                boundaryStd_f = borderStd_f;
                                disposition[i, 0] = boundaryStd_f;

                            }
                            else
                            {
                                boundaryStd_f = (boundaryTop_f - boundaryLow_f) / 2;
                                disposition[i, 0] = boundaryLow_f + (boundaryStd_f * (i - 3));
                            }

                            break;

                        case 5:
                            // Rows 5 and 6 take the top and topmax boundaries as given.
                            subHindoTop = float.Parse(attrCol["top"].Value);
                            disposition[i, 0] = boundaryTop_f;
                            disposition[i, 1] = subHindoTop;
                            break;

                        case 6:
                            subHindoTopmax = float.Parse(attrCol["topmax"].Value);
                            disposition[i, 0] = boundaryTopmax_f;
                            disposition[i, 1] = subHindoTopmax;
                            break;

                        case 7:
                        case 8:
                            //　こども対応
                            boundaryStd_f = (boundaryMax_f - boundaryTopmax_f) / 3;
                            subHindoStd = (subHindoMax - subHindoTopmax) / 3;
                            if (Attri.Equals("BodyMassIdx.Value"))
                            { //こども対応
                                disposition[i, 0] = boundaryTopmax_f + (boundaryStd_f * (i - 6));
                            }
                            else
                            {
                                disposition[i, 0] = boundaryTopmax_f + (boundaryStd_f * (i - 6));
                            }
                            disposition[i, 1] = subHindoTopmax + (subHindoStd * (i - 6));
                            break;
                        case 9:
                            // Row 9 is the right end of the scale.
                            disposition[i, 0] = boundaryMax_f;
                            disposition[i, 1] = subHindoMax;
                            break;

                        default:
                            // 回らないところ
                            break;
                    }
                }

                // Only the first `nDivideCount` rows are used, and a count above 10 would index
                // past the table.
                int iRealDivNumForSum = nDivideCount;      //実際の区分数

                //倍率(Range)属性入るか
                for (int i = 0; i < iRealDivNumForSum; i++)
                {
                    // Without a range list, each label is the row's threshold itself.
                    if (arrRange.Length == 0)
                    {
                        disposition[i, 2] = disposition[i, 0];
                    }
                    else if (i > 0)
                    {
                        // Range entries are percentages of the standard, and they replace the
                        // thresholds: with standard 0.375, an entry of 96 makes the threshold
                        // 0.36. Fewer than `nDivideCount - 1` entries throws `IndexOutOfRange`,
                        // which the outer catch handles before anything is drawn.
                        disposition[i, 2] = float.Parse(arrRange[i - 1]);

                        //相対値を絶対値へ
                        disposition[i, 0] = borderStd_f * disposition[i, 2] / 100;

                        if (i == 4)
                        {
                            // Row 0 is extrapolated once rows 1 and 2 are set, repeating their
                            // step: labels 80 and 90 give 70, and the threshold becomes standard ×
                            // 70 / 100.
                            disposition[0, 2] = disposition[1, 2] - (disposition[2, 2] - disposition[1, 2]);
                            disposition[0, 0] = borderStd_f * disposition[0, 2] / 100;
                        }
                    }
                }

                //値からグラフの長さを求める
                for (int i = 0; i < iRealDivNumForSum; i++)
                {
                    // Finds the first row whose threshold is not below the value and sets the bar
                    // length from it. Every path breaks, so later rows are never checked.
                    if (i == 0)
                    {
                        // Values at or below the first threshold are pinned to row 0's pixel
                        // offset, with no interpolation below it.
                        if (FvolumeRatio <= disposition[i, 0])
                        {
                            X_percent_beforeSet = disposition[i, 1];
                            break;
                        }
                    }
                    else if (i == iRealDivNumForSum - 1)
                    {
                        // At or above the last threshold, the bar gets the full scale length.
                        if (FvolumeRatio >= disposition[i, 0])
                        {
                            if (FvolumeRatio > disposition[i, 0])
                            {
                                IsMaxOver = true;
                            }
                            X_percent_beforeSet = disposition[i, 1];
                            break;
                        }
                        else if (FvolumeRatio < disposition[i, 0])
                        {
                            // Linear interpolation inside the last division, the same as the
                            // general case below.
                            X_percent_beforeSet = (FvolumeRatio - disposition[i - 1, 0]) / (disposition[i, 0] - disposition[i - 1, 0])
                              * (disposition[i, 1] - disposition[i - 1, 1]) + disposition[i - 1, 1];
                            break;
                        }
                    }
                    else if (FvolumeRatio == disposition[i, 0])
                    {
                        // An exact match lands on that row's pixel offset.
                        X_percent_beforeSet = disposition[i, 1];
                        break;
                    }
                    else if (FvolumeRatio < disposition[i, 0])
                    {
                        // For example, rows 0.36→60 px and 0.38→90 px with value 0.37 give
                        // (0.01/0.02)·30 + 60 = 75 px.
                        X_percent_beforeSet = (FvolumeRatio - disposition[i - 1, 0]) / (disposition[i, 0] - disposition[i - 1, 0])
                          * (disposition[i, 1] - disposition[i - 1, 1]) + disposition[i - 1, 1];
                        break;
                    }
                }

                gSizeF = new System.Drawing.SizeF(X_percent_beforeSet, height);

                try
                {
                    // Label font from the child node; a missing attribute leaves it null.
                    font = CreateFont(subAttrCol["font"].Value, subAttrCol["textSize"].Value, subAttrCol["textStyle"].Value);
                }
                catch (NullReferenceException)
                {
                    font = null;
                }

                var br = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

                // Labels start at row 1, so row 0 is never labelled, and each label is placed at x
                // plus its row's pixel offset, just below y.
                for (int i = 1; i < iRealDivNumForSum; i++)
                {
                    string percent = disposition[i, 2].ToString(CultureInfo.CurrentCulture);
                    float width = disposition[i, 1];
                    try
                    {
                        // The child's `round-off` sets the label precision, and a missing
                        // attribute leaves the label unrounded.
                        double nDecimalPlacesCount = double.Parse(subAttrCol["round-off"].Value);
                        percent = ConvertFloatingPointData(percent, nDecimalPlacesCount).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException)
                    {
                    }

                    // With band display on, every row from 1 up is labelled. Otherwise only the
                    // rows chosen by the flags below are.
                    if (bRangeDisp)
                    {
                        System.Drawing.PointF pointPercent = MeasureString(x + (int)width, y + 2, percent, subAttrCol["textAlignment"].Value, font);
                        _drawGraphics.DrawString(percent, font, br, pointPercent);
                    }
                    else
                    {
                        //6分割の場合と4分割の場合で描画文言を変える
                        if (bLowDisp && i == 3)
                        {
                            // Row 3 is the low boundary.
                            System.Drawing.PointF pointPercent = MeasureString(x + (int)width, y + 2, percent, subAttrCol["textAlignment"].Value, font);
                            _drawGraphics.DrawString(percent, font, br, pointPercent);
                        }
                        if (bTopDisp && i == 5)
                        {
                            // Row 5 is the top boundary.
                            System.Drawing.PointF pointPercent = MeasureString(x + (int)width, y + 2, percent, subAttrCol["textAlignment"].Value, font);
                            _drawGraphics.DrawString(percent, font, br, pointPercent);
                        }
                        if (bMaxTopDisp && i == 6)
                        {
                            // Row 6 is the topmax boundary.
                            System.Drawing.PointF pointPercent = MeasureString(x + (int)width, y + 2, percent, subAttrCol["textAlignment"].Value, font);
                            _drawGraphics.DrawString(percent, font, br, pointPercent);
                        }

                    }

                    //  % 表示
                    if (i == (iRealDivNumForSum - 1))
                    {
                        // The unit text is right-aligned one segment past the last row. With
                        // offsets 220 and 240, it sits at x + 260, and other counts add 10 pixels
                        // more.
                        if (iRealDivNumForSum == 10)
                        {
                            System.Drawing.PointF pointPercent = MeasureString(x + (int)width + (int)(disposition[i, 1] - disposition[i - 1, 1]), y + 2, footer, "ALIGN_RIGHT", font);
                            _drawGraphics.DrawString(footer, font, br, pointPercent);
                        }
                        else
                        {
                            System.Drawing.PointF pointPercent = MeasureString(x + (int)width + (int)(disposition[i, 1] - disposition[i - 1, 1]) + 10, y + 2, footer, "ALIGN_RIGHT", font);
                            _drawGraphics.DrawString(footer, font, br, pointPercent);
                        }
                    }
                }


                //Graph

                //グラフの大きさ
                System.Drawing.PointF pntBaseGraph = new System.Drawing.PointF(x, y + graphStartTop);
                // The black underlay spans only the interpolated length, so the bar ends at the
                // value.
                System.Drawing.RectangleF baseGraph = new System.Drawing.RectangleF(pntBaseGraph, gSizeF);
                _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Black), baseGraph);

                //boundaryMin(低い、非肥大)
                System.Drawing.RectangleF min = new System.Drawing.RectangleF(pntBaseGraph, new System.Drawing.SizeF(disposition[0, 1], height));
                // Bands are cut at rows 0, 3, 5 and 6, and each is clipped to the remaining
                // length. For example, length 100 with rows 0 and 3 at 30 and 90 gives min 30, low
                // 60, top 10, and zero-width topmax and max.
                pntBaseGraph.X += min.Width;
                gSizeF.Width -= min.Width;

                //top(正常over、非肥大)
                System.Drawing.RectangleF low = new System.Drawing.RectangleF(pntBaseGraph, new System.Drawing.SizeF(disposition[3, 1] - disposition[0, 1], height));
                low.Width = gSizeF.Width - low.Width <= 0 ? gSizeF.Width : low.Width;
                pntBaseGraph.X += low.Width;
                gSizeF.Width -= low.Width;

                //topmax(正常over、肥大)
                System.Drawing.RectangleF top = new System.Drawing.RectangleF(pntBaseGraph, new System.Drawing.SizeF(disposition[5, 1] - disposition[3, 1], height));
                top.Width = gSizeF.Width - top.Width <= 0 ? gSizeF.Width : top.Width;
                pntBaseGraph.X += top.Width;
                gSizeF.Width -= top.Width;

                //4層目グラフ
                System.Drawing.RectangleF topmax = new System.Drawing.RectangleF(pntBaseGraph, new System.Drawing.SizeF(disposition[6, 1] - disposition[5, 1], height));
                topmax.Width = gSizeF.Width - topmax.Width <= 0 ? gSizeF.Width : topmax.Width;
                // Moves the origin past the topmax band by its clipped width.
                pntBaseGraph.X += gSizeF.Width - topmax.Width <= 0 ? gSizeF.Width : topmax.Width;
                gSizeF.Width -= topmax.Width;

                //5層目グラフ(最大値)
                System.Drawing.RectangleF max = new System.Drawing.RectangleF(pntBaseGraph, new System.Drawing.SizeF(gSizeF.Width, height));

                //グラフ線引き****************

                if (otherClr == System.Drawing.Color.Empty)
                {
                    // Default shading is black, black, dark gray, gray, black, so the top and
                    // topmax bands stand out.
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Black), min);//最小値より小さい場合(通常はありえない)
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Black), low);//境界値未満
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray), top);//境界値以上最大値未満
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Gray), topmax);//境界値以上最大値未満
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Black), max);//最大値以上(通常はありえない)
                }
                else
                {
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(otherClr), min);//最小値より小さい場合(通常はありえない)
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(otherClr), low);//境界値未満
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(otherClr), top);//境界値以上最大値未満
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(otherClr), topmax);//境界値以上最大値未満
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(otherClr), max);//最大値以上(通常はありえない)
                }

                //最大値を超えた場合に白線入れる
                if (_analysis.Machine.MachineCode.Equals("Md") & IsMaxOver)
                {
                    // On `Md`, a value past the last threshold gets a one-pixel white mark 4
                    // pixels before the bar's end. `boundaryStd_f` is reused here as the line
                    // width.
                    boundaryStd_f = 1F;        //線の太さ
                    baseGraph = new System.Drawing.RectangleF(
                    new System.Drawing.PointF(max.X + max.Width - 4, pntBaseGraph.Y), new System.Drawing.SizeF(boundaryStd_f, height));
                    _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), baseGraph);
                }

                // ４層目に白線入れる仕様
                boundaryStd_f = 1F;        //線の太さ
                System.Drawing.RectangleF topLeft = new System.Drawing.RectangleF(
                  new System.Drawing.PointF(top.X - boundaryStd_f / 2, top.Y), new System.Drawing.SizeF(boundaryStd_f, height));
                System.Drawing.RectangleF topRight = new System.Drawing.RectangleF(
                  new System.Drawing.PointF(top.X - boundaryStd_f / 2 + top.Width, top.Y), new System.Drawing.SizeF(boundaryStd_f, height));
                System.Drawing.RectangleF topmaxLeft = new System.Drawing.RectangleF(
                  new System.Drawing.PointF(topmax.X - boundaryStd_f / 2 + topmax.Width, topmax.Y), new System.Drawing.SizeF(boundaryStd_f, height));
                _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), topLeft);
                _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), topRight);
                _drawGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), topmaxLeft);

                // The value text uses the graph node's own "end" text, font and rounding, not the
                // child's.
                if (nIsValueDrawText == 1)      //値文字列描画
                {
                    footer = string.Empty;
                    try
                    {
                        footer = attrCol["end"].Value;
                    }
                    catch (Exception)
                    {
                        footer = string.Empty;
                    }


                    // A missing font attribute here throws to the outer catch after the bar has
                    // already been drawn.
                    font = CreateFont(attrCol["font"].Value, attrCol["textSize"].Value, attrCol["textStyle"].Value);
                    try
                    {
                        // A missing `round-off` falls back to whole numbers.
                        double nDecimalPlacesCount = double.Parse(attrCol["round-off"].Value);
                        volumeRatio = ConvertFloatingPointData(volumeRatio, nDecimalPlacesCount).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException)
                    {
                        System.Console.Write("NullReferenceException");
                        volumeRatio = ConvertFloatingPointData(volumeRatio, 0).ToString(CultureInfo.CurrentCulture);
                    }

                    volumeRatio += footer;
                    // The text is anchored at the end of the bar, 4.5 pixels above its top.
                    System.Drawing.PointF pointUnit = MeasureString(max.X + max.Width, y + graphStartTop - 4.5f, volumeRatio, attrCol["textAlignment"].Value, font);
                    _drawGraphics.DrawString(volumeRatio, font, new System.Drawing.SolidBrush(System.Drawing.Color.Black), pointUnit);
                }

            }
            catch (Exception ex)
            {
                // Failures are only logged to the console, and the caller gets no sign of them.
                Console.WriteLine(ex.ToString());
            }

        }

        /// <summary>
        /// Guide code 1 gives 550 and 2 gives 440; every other code gives 0.
        /// </summary>
        private int GetOneDayControl(int ControlGuideForMe)
        {
            int OneDayControl = 0;
            if (ControlGuideForMe == 1)
            {
                OneDayControl = 550;
            }
            else if (ControlGuideForMe == 2)
            {
                OneDayControl = 440;
            }
            else
            {
                OneDayControl = 0;
            }
            return OneDayControl;
        }
        /// <summary>
        /// Guide code 1 gives 330 and 2 gives 264; every other code gives 0.
        /// </summary>
        private int GetExerciseValue(int ControlGuideForMe)
        {
            int ExerciseValue = 0;
            if (ControlGuideForMe == 1)
            {
                ExerciseValue = 330;
            }
            else if (ControlGuideForMe == 2)
            {
                ExerciseValue = 264;
            }
            else
            {
                ExerciseValue = 0;
            }
            return ExerciseValue;
        }
        /// <summary>
        /// Returns `GetExerciseValue` as text, e.g. "330" for 1, "264" for 2 and "0" otherwise.
        /// </summary>
        private string GetExerciseControl(int ControlGuideForMe)
        {
            string ExerciseControl = string.Empty;
            int ExerciseValue = GetExerciseValue(ControlGuideForMe);
            if (ControlGuideForMe == 1)
            {
                ExerciseControl = ExerciseValue + "";
            }
            else if (ControlGuideForMe == 2)
            {
                ExerciseControl = ExerciseValue + "";
            }
            else
            {
                ExerciseControl = ExerciseValue + "";
            }
            return ExerciseControl;
        }
    }
}
