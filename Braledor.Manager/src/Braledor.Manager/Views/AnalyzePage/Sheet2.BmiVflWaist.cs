/*
 * Draws measurement bar graphs and the waist-limit line of an analysis sheet onto _drawGraphics.
 * Each element is driven by the attributes of an XML layout node, with numbers pulled from
 * _analysis or resolved through ValueToString. Each ParseNode method returns early when its node
 * has no attributes, then parses margins, sizes and font, and uses MeasureString to turn an anchor
 * point, text and alignment into a drawing origin. The VFL path builds a GraphBoundary, draws the
 * gradation from the first child and a black base bar, then hands off to VflGraphDraw, which
 * splits that bar into five shaded segments and writes the value. The BMI-style path builds a
 * 13-row table mapping data values to pixel offsets and tick labels, interpolates the measured
 * value into a bar length, then draws ticks, four segments and the value text; the waist method
 * composes a text attribute on its node and passes the node to ParseNodeText.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Xml;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Resources;
using Braledor.Util;
using Braledor.Manager.Properties;
using Braledor.Dalrarel;
using Brush = System.Drawing.Brush;
using Color = System.Drawing.Color;
using FontFamily = System.Drawing.FontFamily;
using Image = System.Drawing.Image;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using Size = System.Drawing.Size;
using SizeF = System.Drawing.SizeF;
using SolidBrush = System.Drawing.SolidBrush;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2 {

        #region VFL 그래프
        /// <summary>
        /// Draws a VFL-style bar: gradation, a black base bar across the full graph width, then the
        /// shaded segments and value text from VflGraphDraw. Only end and color are guarded.
        /// marginLeft, marginTop, graphTop, height, font, textSize, textStyle, value and
        /// textAlignment must exist, because a missing attribute makes the indexer return null and
        /// the .Value access throws out of this method.
        /// </summary>
        private void ParseNodeGraph_NewVFL(XmlNode graphNode)
        {
            var attr = graphNode.Attributes;
            // Without attributes nothing is parsed or drawn.
            if (attr == null)
            {
                return;
            }

            int x = Int32.Parse(attr["marginLeft"].Value);
            int y = Int32.Parse(attr["marginTop"].Value);
            int graphTop = Int32.Parse(attr["graphTop"].Value);
            int height = Int32.Parse(attr["height"].Value);

            Font font = CreateFont(attr["font"].Value, attr["textSize"].Value, attr["textStyle"].Value);
            
            // Suffix appended after the value text. When the attribute is absent, the .Value
            // access throws, the exception is swallowed and the suffix stays empty.
            string end = string.Empty;
            try
            {
                end = attr["end"].Value;
            }
            catch(Exception ex)
            {

            }
            Color color = Color.Empty;
            try
            {
                switch (attr["color"].Value)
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
            catch (NullReferenceException ex)
            {
            }

            // A boundary whose Value is 0 suppresses the whole graph, including the gradation, so
            // a zero value leaves the area blank.
            var graphBoundary = GraphBoundary.CreateGraphBoundary(this, attr);
            if (graphBoundary.Value == 0)
            {
                return;
            }

            // The gradation from the first child is drawn before the bar, so the bar is painted
            // over it wherever they meet. A node without a child passes null here.
            ParseNodeGradation(graphNode.FirstChild, x, y, graphBoundary);

            // The bar starts graphTop below the top margin and spans GetGraphWidth pixels;
            // VflGraphDraw divides this same width into its segments, which are laid over the
            // black fill.
            var size = new SizeF((float)graphBoundary.GetGraphWidth(), height);
            var location = new PointF(x, y + graphTop);
            RectangleF baseRectF = new RectangleF(location, size);

            _drawGraphics.FillRectangle(new SolidBrush(Color.Black), baseRectF);

            string value = attr["value"].Value;

            // marginTop and graphTop are passed separately because the value text is placed 3 px
            // above the bar top, at y + graphTop - 3.
            VflGraphDraw(location, graphBoundary, height, size, end, y, graphTop, attr, font);
        }
        #endregion

        #region 동그란 화살표
        /// <summary>
        /// Draws a text label just past the right end of a graph's width and, for ten known value
        /// keys, a percentage line above or below it. The boundary serves only for the zero check
        /// and the graph width.
        /// </summary>
        private void ParseNodeGraph_Arrow(XmlNode graphNode)
        {
            var attr = graphNode.Attributes;
            if (attr == null)
            {
                return;
            }

            int x = Int32.Parse(attr["marginLeft"].Value);
            int y = Int32.Parse(attr["marginTop"].Value);
            int graphTop = Int32.Parse(attr["graphTop"].Value);
            int height = Int32.Parse(attr["height"].Value);
            Font font = CreateFont(attr["font"].Value, attr["textSize"].Value, attr["textStyle"].Value);

            string end = string.Empty;
            // Unlike end and color, text is read without a guard, so a node lacking it throws out
            // of this method.
            string display = attr["text"].Value;
            int displaytopmargin = 11;
            int displayleftmargin = 5;
            try
            {
                end = attr["end"].Value;
            }
            catch (Exception ex)
            {

            }
            Color color = Color.Empty;
            try
            {
                switch (attr["color"].Value)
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
            catch (NullReferenceException ex)
            {
            }

            var graphBoundary = GraphBoundary.CreateGraphBoundary(this, attr);
            if (graphBoundary.Value == 0)
            {
                return;
            }

            var size = new SizeF((float)graphBoundary.GetGraphWidth(), height);
            var brush = new SolidBrush(Color.Black);
            // The anchor x is graph width plus marginLeft, where the bar would end. With width 120
            // and marginLeft 40 the label is measured at x 160, then moved 5 px left before
            // drawing.
            var location = MeasureString(
                                    size.Width + float.Parse(attr["marginLeft"].Value),
                                    float.Parse(attr["marginTop"].Value),
                                    display,
                                    attr["textAlignment"].Value,
                                    font);
            location.X -= displayleftmargin;
            _drawGraphics.DrawString(display, font, brush, location);



            // The key picks the percentage drawn next to the label. location still holds the label
            // origin, so MuscleMass keys print 11 px above it and BodyFatMass keys 11 px below,
            // each followed by a percent sign. Any other key leaves just the label.
            string value = attr["value"].Value;
            if (value.Equals("MuscleMass.ArmLeftValue"))
            {
                location.Y -= (displaytopmargin);
                _drawGraphics.DrawString(_analysis.SLM_LT_ARM_STD_PERCENT + "%", font, brush, location);
            }
            else if (value.Equals("MuscleMass.ArmRightValue"))
            {
                location.Y -= (displaytopmargin);
                _drawGraphics.DrawString(_analysis.SLM_RT_ARM_STD_PERCENT + "%", font, brush, location);
            }
            else if (value.Equals("MuscleMass.TrunkValue"))
            {
                location.Y -= (displaytopmargin);
                _drawGraphics.DrawString(_analysis.SLM_TR_STD_PERCENT + "%", font, brush, location);
            }
            else if (value.Equals("MuscleMass.LegLeftValue"))
            {
                location.Y -= (displaytopmargin);
                _drawGraphics.DrawString(_analysis.SLM_LT_LEG_STD_PERCENT + "%", font, brush, location);
            }
            else if (value.Equals("MuscleMass.LegRightValue"))
            {
                location.Y -= (displaytopmargin);
                _drawGraphics.DrawString(_analysis.SLM_RT_LEG_STD_PERCENT + "%", font, brush, location);
            }
            else if (value.Equals("BodyFatMass.ArmLeftValue"))
            {
                location.Y += (displaytopmargin);
                _drawGraphics.DrawString(_analysis.BodyFatMassP.ArmLeftValue + "%", font, brush, location);
            }
            else if (value.Equals("BodyFatMass.ArmRightValue"))
            {
                location.Y += (displaytopmargin);
                _drawGraphics.DrawString(_analysis.BodyFatMassP.ArmRightValue + "%", font, brush, location);
            }
            else if (value.Equals("BodyFatMass.TrunkValue"))
            {
                location.Y += (displaytopmargin);
                _drawGraphics.DrawString(_analysis.BodyFatMassP.TrunkValue + "%", font, brush, location);
            }
            else if (value.Equals("BodyFatMass.LegLeftValue"))
            {
                location.Y += (displaytopmargin);
                _drawGraphics.DrawString(_analysis.BodyFatMassP.LegLeftValue + "%", font, brush, location);
            }
            else if (value.Equals("BodyFatMass.LegRightValue"))
            {
                location.Y += (displaytopmargin);
                _drawGraphics.DrawString(_analysis.BodyFatMassP.LegRightValue + "%", font, brush, location);
            }
        }
        #endregion

        #region 새로운 BMI
        /// <summary>
        /// Default overload that uses all 13 rows of the scale table.
        /// </summary>
        private void ParseNodeGraph_NewBMI(XmlNode graphNode)
        {
            ParseNodeGraph_NewBMI(graphNode, 13);
        }
        /// <summary>
        /// Draws a value bar against a 13-row scale in which each row pairs a data threshold with a
        /// pixel offset and a tick label. nDivideCount sets how many rows take part in labelling,
        /// lookup and tick drawing. Values above 13 run past the table; the resulting exception
        /// lands in the outer catch and drawing stops there.
        /// </summary>
        private void ParseNodeGraph_NewBMI(XmlNode graphNode, int nDivideCount)
        {
            var attr = graphNode.Attributes;
            if (attr == null)
            {
                return;
            }

            // Every failure inside, such as a missing required attribute or a malformed number, is
            // caught at the end and written to the console. Whatever was already drawn stays on
            // the sheet, and the rest is skipped.
            try
            {
                int x = Int32.Parse(attr["marginLeft"].Value);
                int y = Int32.Parse(attr["marginTop"].Value);
                int graphTop = Int32.Parse(attr["graphTop"].Value);
                int height = Int32.Parse(attr["height"].Value);
                // 1, which is also the default when IsValueDrawText is absent, draws the value
                // text at the bar end; any other number suppresses it.
                int textDraw = 1;
                try
                {
                    textDraw = Int32.Parse(attr["IsValueDrawText"].Value);
                }
                catch (NullReferenceException ex)
                {
                }

                Font font;
                // The first child carries the scale settings: tick suffix, range percentages,
                // display flags, tick font, rounding and alignment. A node without a child throws
                // here and lands in the outer catch.
                var bAttr = graphNode.FirstChild.Attributes;

                // Suffix drawn after the last tick. The value text later reads its own end from
                // the parent node into the same variable.
                string end = string.Empty;

                try
                {
                    end = bAttr["end"].Value;
                }
                catch (Exception ex)
                {

                }

                // value is a data key. The doubled-brace format wraps it as {{key}}, the
                // placeholder form handed to ValueToString, and the returned text is parsed with
                // the current culture into nValue.
                string value = attr["value"].Value;
                // Optional comma-separated percentages for rows 1 onward. When absent, the array
                // stays empty and tick labels show the raw thresholds.
                string[] arrRange = new string[] { };
                try
                {
                    arrRange = bAttr["range"].Value.Split(',');
                }
                catch (Exception ex)
                {

                }
                // Tick display defaults are: all ticks shown, and the low-end-only and
                // top-start-only ticks off. Only a missing attribute is caught; a malformed
                // boolean throws to the outer catch.
                bool bRangeDisplay = true;
                try
                {
                    bRangeDisplay = Boolean.Parse(bAttr["rangeDisplay"].Value);
                }
                catch (NullReferenceException ex)
                {
                }
                bool bLowDisplay = false;
                try
                {
                    bLowDisplay = Boolean.Parse(bAttr["lowDisplay"].Value);
                }
                catch (NullReferenceException ex)
                {
                }
                bool bTopDisplay = false;
                try
                {
                    bTopDisplay = Boolean.Parse(bAttr["topDisplay"].Value);
                }
                catch (NullReferenceException ex)
                {
                }
                //값
                float nValue = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", value)));
                // Culture-formatted copy of the value, rounded and suffixed before it is drawn.
                string vValue = nValue.ToString(CultureInfo.CurrentCulture); ;

                var size = new SizeF(0, height);
                Color color = Color.Empty;

                // Set only when the value lies strictly above the last row's threshold; it
                // triggers the white end stripe on Md machines.
                var bmiIsRed = false;

                // The language code is consulted only to pick the fixed adult standard for Md and
                // Mc machines.
                string chKorLanguageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Manager.Properties.Settings.Default.LanguageTag);

                // A missing color attribute or an unlisted name leaves Color.Empty, which selects
                // the default black and dark-gray segment palette below. A listed name paints all
                // four segments that color.
                try
                {
                    switch (attr["color"].Value)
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
                catch (NullReferenceException ex)
                {
                }

                // When set, the bar is drawn as one line with the pen width equal to the bar
                // height and no segment fills. DASH and DOT select those patterns; anything else
                // is solid.
                string penStyle = string.Empty;

                try
                {
                    penStyle = attr["PenStyle"].Value;
                }
                catch (Exception ex)
                {

                }

                Int32.Parse(attr["min"].Value);

                //낮음 시작
                string strStart = string.Empty;
                //낮음 끝
                string strLow = string.Empty;
                //높음 시작
                string strTop = string.Empty;
                //높음 끝
                string strEnd = string.Empty;
                //연령
                string strQ = string.Empty;

                // Min Start
                float dStart = 0.0f;

                // Low Start
                float dLow = 0.0f;

                // Top Start
                float dTop = 0.0f;

                // Max End
                float dEnd = 0.0f;

                //낮음 시작
                float dStart_LowRangeStart = 0.0f;
                //낮음 끝
                float dLowRangeEnd_EqualTo = 0.0f;
                //높음 시작
                float dTopRangeStart_EqualTo = 0.0f;
                //높음 끝
                float dTopRangeEnd_over = 0.0f;
                //연령
                float dQ_standard = 0.0f;
                float dRangeStep = 0.0f;
                //성장 zone bmr
                float dbmr = 0.0f;
                // Pixel offset of the value on the scale, used as the bar width. It stays 0 if no
                // row of the lookup matches.
                float dValuePosition = 0.0f;

                // Fixed adult thresholds for rows 6 to 11, indexed by row minus 6. The first table
                // is used when the top-start boundary is 23, the second when it is 24.
                float[] dbmr_min = { 25.0f, 30.0f, 35.0f, 40.0f, 45.0f, 50.0f, 55.0f };
                float[] dbmr_max = { 30.0f, 35.0f, 40.0f, 45.0f, 50.0f, 55.0f, 60.0f };

                // Scale table: column 0 is the data threshold, column 1 the pixel offset from
                // marginLeft, column 2 the tick label value. Rows 0, 3, 5 and 12 hold the min,
                // low-end, top-start and max boundaries, row 4 holds the standard, and the
                // remaining rows fill the gaps.
                var arrSize = new float[13, 3];

                // The four boundary keys are resolved the same way as the value. Parsing stops at
                // the first missing or malformed one, leaving it and any later boundary at 0
                // instead of aborting the graph.
                try
                {
                    strStart = attr["boundary_min"].Value;
                    strLow = attr["boundary_low"].Value;
                    strTop = attr["boundary_top"].Value;
                    strEnd = attr["boundary_max"].Value;

                    //낮음 시작
                    dStart_LowRangeStart = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strStart)));

                    //낮음 끝
                    dLowRangeEnd_EqualTo = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strLow)));

                    //높음 시작
                    dTopRangeStart_EqualTo = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strTop)));

                    dTopRangeEnd_over = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strEnd)));

                    // For Md machines the edema low and top boundaries are divided by 1000, so a
                    // resolved 390 becomes 0.39.
                    if (_analysis.Machine.MachineCode.Equals("Md") && value.Equals("Edema.Value"))
                    {
                        dLowRangeEnd_EqualTo = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strLow))) / 1000;
                        dTopRangeStart_EqualTo = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strTop))) / 1000;
                    }
                }
                catch (Exception ex)
                {

                }

                // Start
                dStart = float.Parse(attr["min"].Value);

                // Low Start
                dLow = float.Parse(attr["low"].Value);

                // Top Start
                dTop = float.Parse(attr["top"].Value);

                // End
                dEnd = float.Parse(attr["max"].Value);

                // Optional standard. If it is absent or unparsable it stays 0, which lets the
                // non-BMI branch fall back to a midpoint.
                try
                {
                    strQ = attr["boundary_std"].Value;
                    //연령
                    dQ_standard = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strQ)));
                }
                catch (Exception ex)
                {
                    dQ_standard = 0.0f;
                }

                //BMI일경우
                if (value.Equals("BodyMassIdx.Value"))
                {
                    // For BMI, the standard stored in row 4 depends on the machine code and age.
                    // Most cases use the midpoint of low end and top start; some keep the
                    // boundary_std value.
                    switch (_analysis.Machine.MachineCode)
                    {
                        // Mk keeps the boundary_std value unchanged, which is 0 if that attribute
                        // was absent.
                        case "Mk":
                            // 40 대 평균(연령표준이 20~25)
                            break;
                        case "Ma":
                            // Midpoint example: a low end of 18.5 and a top start of 25 give
                            // 21.75.
                            dQ_standard = (float)(dLowRangeEnd_EqualTo + dTopRangeStart_EqualTo) / 2;
                            break;
                        case "Mf":
                            dQ_standard = (float)(dLowRangeEnd_EqualTo + dTopRangeStart_EqualTo) / 2;
                            break;
                        case "Md":
                        case "Mc":
                            // Under 18 uses the midpoint. Adults get 22 when the language code is
                            // CN, otherwise the midpoint.
                            if (_analysis.Age < 18)
                            {
                                dQ_standard = (float)(dLowRangeEnd_EqualTo + dTopRangeStart_EqualTo) / 2;
                            }
                            else
                            {
                                if (chKorLanguageCode.Equals("CN"))
                                {
                                    dQ_standard = 22.0f;
                                }
                                else
                                {
                                    dQ_standard = (float)(dLowRangeEnd_EqualTo + dTopRangeStart_EqualTo) / 2;
                                }
                            }
                            break;
                        case "Mg":
                        case "Mv":
                        case "Mh":
                        case "Mw":
                        case "Mn":
                        case "Mx":
                        case "Mt":
                        case "Mj":
                        case "Mo":
                            // Adults on these machines keep boundary_std; under 18 gets the
                            // midpoint.
                            if (_analysis.Age >= 18)
                            {
                                //40 대 평균(연령표준이 20~25)
                            }
                            else
                            {
                                dQ_standard = (float)(dLowRangeEnd_EqualTo + dTopRangeStart_EqualTo) / 2;
                            }
                            break;
                        default:
                            dQ_standard = (float)(dLowRangeEnd_EqualTo + dTopRangeStart_EqualTo) / 2;
                            break;
                    }
                }
                else
                {
                    // Non-BMI values use the midpoint only when boundary_std yielded 0.
                    if (dQ_standard == 0.0f)
                    {
                        dQ_standard = (float)(dLowRangeEnd_EqualTo + dTopRangeStart_EqualTo) / 2;
                        if (value.Equals("BodyFatRate.Value"))
                        {
                            if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                            {
                                arrSize[4, 0] = (float)dQ_standard;
                            }
                        }
                    }
                }

                // For adult BMI outside CN0110, a top-start boundary whose first decimal rounds to
                // 9 is bumped by 0.1, so 22.9 becomes 23.0 and 23.9 becomes 24.0. The 23 and 24
                // checks for rows 6 to 11 and all rows below use the bumped value.
                if (value.Equals("BodyMassIdx.Value") &&  //  BMI 일경우
                    !_analysis.Machine.ApVersion.Equals("CN0110") && //관내
                    !(ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday)) &&  //나이가 18세미만이 아닌 경우
                    Math.Round((dTopRangeStart_EqualTo * 10) % 10) == 9)
                {
                    dTopRangeStart_EqualTo = dTopRangeStart_EqualTo + 0.1f;
                }

                // Fills columns 0 and 1 for all 13 rows, regardless of nDivideCount.
                for (int i1 = 0; i1 < arrSize.GetLength(0); i1++)
                {
                    switch (i1)
                    {
                        // Row 0: the min boundary threshold at the start pixel offset.
                        case 0:
                            // Min Start
                            dStart = float.Parse(attr["start"].Value);
                            arrSize[i1, 0] = dStart_LowRangeStart;
                            arrSize[i1, 1] = dStart;
                            if (value.Equals("BodyMassIdx.Value"))
                            {
                                arrSize[i1, 0] = dStart_LowRangeStart;
                                arrSize[i1, 1] = dStart;
                            }
                            else
                            {
                                arrSize[i1, 0] = dStart_LowRangeStart;
                                arrSize[i1, 1] = dStart;
                            }
                            break;
                        // Rows 1 and 2 split the stretch from pixel 0 to the low pixel into
                        // thirds, since dStart is set to 0 here. For example, a low offset of 90
                        // gives offsets 30 and 60.
                        case 1:
                        case 2:
                            // Start
                            dStart = 0;

                            // Low Start
                            dLow = float.Parse(attr["low"].Value);

                            dbmr = (dLow - dStart) / 3;
                            arrSize[i1, 1] = dStart + (dbmr * i1);

                            // For under-18 members the thresholds are thirds between the min and
                            // low-end boundaries; for example, 12 and 18 give 14 and 16.
                            if (ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                            {
                                //18세 미만인 경우

                                dRangeStep = (float)(dLowRangeEnd_EqualTo - dStart_LowRangeStart) / 3;
                                arrSize[i1, 0] = dStart_LowRangeStart + (dRangeStep * i1);
                            }
                            else
                            {
                                if (value.Equals("BodyMassIdx.Value"))
                                {
                                    // Adult BMI outside CN0110 and CN0112 uses the fixed
                                    // thresholds 10 and 15 for these rows; those two versions use
                                    // thirds.
                                    if (!_analysis.Machine.ApVersion.Equals("CN0110")
                                        && !_analysis.Machine.ApVersion.Equals("CN0112"))
                                    {
                                        if (i1 == 1)
                                        {
                                            dRangeStep = 10;
                                        }
                                        else if (i1 == 2)
                                        {
                                            dRangeStep = 15;
                                        }
                                        arrSize[i1, 0] = dRangeStep;
                                    }
                                    else
                                    {
                                        dRangeStep = (float)(dLowRangeEnd_EqualTo - dStart_LowRangeStart) / 3;
                                        arrSize[i1, 0] = dStart_LowRangeStart + (dRangeStep * i1);
                                    }
                                }
                                else
                                {
                                    //18세 이상인 경우
                                    dRangeStep = (float)(dLowRangeEnd_EqualTo - dStart_LowRangeStart) / 3;
                                    //다초점 체지방일때 조건추가.
                                    if (value.Equals("BodyFatRate.Value"))
                                    {
                                        // In zone 3 on device versions above 300, the body-fat
                                        // step is truncated. For example, 5.67 becomes 5, giving
                                        // thresholds of min + 5 and min + 10.
                                        if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                                        {
                                            if(gGLOBAL_VAR.Get_DeviceVer() > 300) //S300이상 버전은 소수점 버림.
                                            {
                                                dRangeStep = (float)Math.Truncate(dRangeStep);
                                            }
                                           
                                        }
                                    }
                                    arrSize[i1, 0] = dStart_LowRangeStart + (dRangeStep * i1);
                                }
                            }
                            break;

                        // Row 3: the low-end threshold at the low pixel.
                        case 3:
                            // Low End
                            dLow = float.Parse(attr["low"].Value);

                            arrSize[i1, 0] = dLowRangeEnd_EqualTo;
                            arrSize[i1, 1] = dLow;
                            break;

                        // Row 4: the standard threshold at the pixel midway between low and top;
                        // for example, 90 and 150 give 120.
                        case 4:
                            // Low End
                            dLow = float.Parse(attr["low"].Value);

                            // Top Start
                            dTop = float.Parse(attr["top"].Value);

                            dbmr = (dTop - dLow) / 2;

                            arrSize[i1, 1] = (float)dLow + (dbmr * (i1 - 3));
                            dRangeStep = dQ_standard;
                            arrSize[i1, 0] = dRangeStep;

                            break;
                        // Row 5: the top-start threshold at the top pixel.
                        case 5:
                            // High Start
                            dTop = float.Parse(attr["top"].Value);

                            arrSize[i1, 0] = dTopRangeStart_EqualTo;
                            arrSize[i1, 1] = dTop;
                            break;
                        // Rows 6 to 11 step from top start to max in sevenths, both in value and
                        // in pixels. For example, a top start of 25 and a max of 39 step by 2, so
                        // row 6 is 27 and row 11 is 37, while row 12 takes 39.
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                            // High Start
                            dRangeStep = (dTopRangeEnd_over - dTopRangeStart_EqualTo) / 7;

                            dbmr = (dEnd - dTop) / 7;

                            if (value.Equals("BodyMassIdx.Value"))
                            {
                                // Adult BMI with a top start of exactly 23 or 24 takes row
                                // thresholds from the fixed tables instead of the sevenths.
                                if (dTopRangeStart_EqualTo == 23 && !ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                                {
                                    arrSize[i1, 0] = dbmr_min[i1 - 6];
                                }
                                else if (dTopRangeStart_EqualTo == 24 && !ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                                {
                                    arrSize[i1, 0] = dbmr_max[i1 - 6];
                                }
                                else
                                {
                                    arrSize[i1, 0] = dTopRangeStart_EqualTo + (dRangeStep * (i1 - 5));
                                }

                            }
                            else
                            {
                                arrSize[i1, 0] = dTopRangeStart_EqualTo + (dRangeStep * (i1 - 5));
                            }

                            arrSize[i1, 1] = dTop + (dbmr * (i1 - 5));
                            break;

                        // Row 12: the max threshold at the max pixel.
                        case 12:
                            //High End
                            arrSize[i1, 0] = dTopRangeEnd_over;
                            arrSize[i1, 1] = dEnd;
                            break;
                    }
                }

                // Number of rows used from here on; it equals nDivideCount in both branches.
                int arrSize_Length1; // 배열 행 크기

                if (arrSize.GetLength(0) == nDivideCount)
                { //13
                    arrSize_Length1 = arrSize.GetLength(0);
                }
                else
                {
                    arrSize_Length1 = nDivideCount;
                }

                // Sets column 2 (the tick label) and, when range percentages are given, rewrites
                // thresholds as percentages of the standard. For example, a standard of 22 with
                // range entries 70 and 80 gives row 1 label 70 with threshold 15.4 and row 2 label
                // 80 with threshold 17.6.
                for (int i1 = 0; i1 < arrSize_Length1; i1++)
                {
                    // Without percentages, the labels are the thresholds themselves.
                    if (arrRange.Length == 0)
                    {
                        arrSize[i1, 2] = arrSize[i1, 0];
                    }
                    else
                    {
                        // Zone-3 body fat ignores the percentages and labels rows with their
                        // thresholds.
                        if (value.Equals("BodyFatRate.Value"))
                        {
                            if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                            {
                                arrSize[i1, 2] = arrSize[i1, 0];
                                continue;
                            }
                        }

                        //일반 zone 표시
                        if (i1 > 0)
                        {
                            // Row i takes range entry i-1, so the list needs at least one entry
                            // fewer than the rows used; a shorter list throws to the outer catch.
                            arrSize[i1, 2] = float.Parse(arrRange[i1 - 1]);
                            arrSize[i1, 0] = dQ_standard * arrSize[i1, 2] / 100;

                            // Once row 4 is reached, row 0 is extrapolated one step below row 1.
                            // For example, labels 70 and 80 give 60, with threshold 22 * 60 / 100
                            // = 13.2.
                            if (i1 == 4)
                            {
                                arrSize[0, 2] = arrSize[1, 2] - (arrSize[2, 2] - arrSize[1, 2]);
                                arrSize[0, 0] = dQ_standard * arrSize[0, 2] / 100;
                            }
                        }
                    }
                }

                // Finds where nValue falls on the scale and converts it to a pixel offset; setting
                // i1 to 1000 ends the loop. The thresholds must ascend for the interpolation to
                // land between neighbouring offsets.
                for (int i1 = 0; i1 < arrSize_Length1; i1++)
                {
                    //첫번째 구간.
                    if (i1 == 0)
                    {
                        // At or below the first threshold, the bar stops at row 0's offset; above
                        // it, the search moves on.
                        if (nValue <= arrSize[i1, 0])
                        {
                            dValuePosition = arrSize[i1, 1];
                            i1 = 1000;
                        }
                    }
                    else if (i1 == arrSize_Length1 - 1)
                    {
                        //마지막구간.
                        if (nValue >= arrSize[i1, 0])
                        {
                            // At or beyond the last threshold, the bar is capped at the last
                            // offset; a value strictly beyond it also sets bmiIsRed.
                            if(nValue > arrSize[i1, 0])
                            {
                                bmiIsRed = true;
                            }
                            dValuePosition = arrSize[i1, 1];
                            i1 = 1000;
                        }
                        else if (nValue < arrSize[i1, 0])
                        {
                            // Linear interpolation between the previous and current rows. For
                            // example, rows (18.5, 90) and (21.75, 120) with a value of 20 give 90
                            // + 1.5 / 3.25 * 30, about 103.8.
                            dValuePosition = ((nValue - arrSize[i1 - 1, 0]) / (arrSize[i1, 0] - arrSize[i1 - 1, 0])) *
                                             (arrSize[i1, 1] - arrSize[i1 - 1, 1]) + arrSize[i1 - 1, 1];
                            i1 = 1000;
                        }
                    }
                    else //12구간
                    {
                        // An exact match on a middle row takes that row's offset. Otherwise, the
                        // first row above the value is interpolated from its predecessor.
                        if (nValue == arrSize[i1, 0])
                        {
                            dValuePosition = arrSize[i1, 1];
                            i1 = 1000;
                        }
                        else if (nValue < arrSize[i1, 0])
                        {
                            dValuePosition = ((nValue - arrSize[i1 - 1, 0]) / (arrSize[i1, 0] - arrSize[i1 - 1, 0])) *
                                             (arrSize[i1, 1] - arrSize[i1 - 1, 1]) + arrSize[i1 - 1, 1];
                            i1 = 1000;
                        }
                    }
                }


                // The bar length is the value's pixel offset.
                size = new SizeF(dValuePosition, height);

                // Tick font comes from the child; if any of its three attributes is missing, the
                // font is null.
                try
                {
                    font = CreateFont(bAttr["font"].Value, bAttr["textSize"].Value, bAttr["textStyle"].Value);
                }
                catch (NullReferenceException ex)
                {
                    font = null;
                }

                var brush = new SolidBrush(Color.Black);
                PointF location;

                for (int i1 = 0; i1 < arrSize_Length1; i1++)
                {
                    // Tick text comes from column 2, formatted with the current culture and
                    // optionally rounded via round-off.
                    string vText = arrSize[i1, 2].ToString(CultureInfo.CurrentCulture);

                    float nSizeF = arrSize[i1, 1];

                    // A missing round-off leaves the text unrounded; only a missing attribute is
                    // caught here.
                    try
                    {
                        double nRound = double.Parse(bAttr["round-off"].Value);

                        vText = ConvertFloatingPointData(vText, nRound).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException ex)
                    {

                    }

                    //range표시
                    if (bRangeDisplay)
                    {
                        // Each tick is anchored at marginLeft plus its pixel offset, 2 px below
                        // the top margin. When rangeDisplay is off, lowDisplay and topDisplay can
                        // still show the row 3 and row 5 ticks on their own.
                        location = MeasureString(x + (int)nSizeF, y + 2, vText, bAttr["textAlignment"].Value, font);
                        _drawGraphics.DrawString(vText, font, brush, location);
                    }
                    else if(bLowDisplay && i1 == 3)
                    {
                        location = MeasureString(x + (int)nSizeF, y + 2, vText, bAttr["textAlignment"].Value, font);
                        _drawGraphics.DrawString(vText, font, brush, location);
                    }
                    else if(bTopDisplay && i1 == 5)
                    {
                        location = MeasureString(x + (int)nSizeF, y + 2, vText, bAttr["textAlignment"].Value, font);
                        _drawGraphics.DrawString(vText, font, brush, location);
                    }

                    // After the last row, the end suffix is drawn right-aligned one row-width past
                    // the last tick, plus 10 px unless 10 rows are used. For example, offsets 280
                    // and 300 put it at marginLeft + 320, or marginLeft + 330 with the extra 10
                    // px.
                    if (i1 is int && i1 == (arrSize_Length1 - 1))
                    {
                        if (arrSize_Length1 == 10)
                        {
                            location = MeasureString(x + (int)nSizeF + (int)(arrSize[i1, 1] - arrSize[i1 - 1, 1]), y + 2, end, "ALIGN_RIGHT", font);
                        }
                        else
                        {
                            location = MeasureString(x + (int)nSizeF + (int)(arrSize[i1, 1] - arrSize[i1 - 1, 1]) + 10, y + 2, end, "ALIGN_RIGHT", font);
                        }

                        _drawGraphics.DrawString(end, font, brush, location);
                    }
                }

                // The bar starts graphTop below the top margin and reaches the value's offset.
                location = new PointF(x, y + graphTop);
                RectangleF baseRectF = new RectangleF(location, size);

                // Without a pen style, the whole bar is first filled black and then overdrawn by
                // the four segments. With a pen style, a single line along the bar's top edge is
                // drawn and the segment fills are skipped.
                if (string.IsNullOrEmpty(penStyle))
                {
                    _drawGraphics.FillRectangle(new SolidBrush(Color.Black), baseRectF);
                }
                else
                {
                    Pen punPen = new Pen(Color.Black, baseRectF.Height);
                    switch (penStyle)
                    {
                        case "DASH":
                            punPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                            break;
                        case "DOT":
                            punPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                            break;
                        default:
                            punPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                            break;
                    }
                    _drawGraphics.DrawLine(punPen, baseRectF.X, baseRectF.Y, baseRectF.X + baseRectF.Width, baseRectF.Y);
                }

                //첫번째 블록 영역
                RectangleF baseRectF1 = new RectangleF(location, new SizeF((int)arrSize[0, 1], height));

                // The bar is cut at the row 0, row 3 and row 5 offsets into four blocks, and
                // blocks 2 and 3 are clipped to the width still left. For example, a bar of 100
                // with offsets 30, 90 and 150 gives widths 30, 60, 10 and 0.
                location.X += baseRectF1.Width;
                size.Width -= baseRectF1.Width;

                //두번째 블록 영역
                RectangleF baseRectF2 =
                    new RectangleF(location, new SizeF((int)arrSize[3, 1] - (int)arrSize[0, 1], height));
                baseRectF2.Width = size.Width - baseRectF2.Width <= 0 ? size.Width : baseRectF2.Width;

                location.X += baseRectF2.Width;
                size.Width -= baseRectF2.Width;

                //세번째 블록 영역
                RectangleF baseRectF3 =
                    new RectangleF(location, new SizeF((int)arrSize[5, 1] - (int)arrSize[3, 1], height));
                baseRectF3.Width = size.Width - baseRectF3.Width <= 0 ? size.Width : baseRectF3.Width;

                location.X += baseRectF3.Width;
                size.Width -= baseRectF3.Width;

                //네번째 블록 영역
                RectangleF baseRectF4 = new RectangleF(location, new SizeF(size.Width, height));

                // The default palette fills the third block, between low end and top start, dark
                // gray and the other three black; a named color fills all four.
                if (string.IsNullOrEmpty(penStyle))
                {
                    if (color == Color.Empty)
                    {
                        _drawGraphics.FillRectangle(new SolidBrush(Color.Black), baseRectF1);
                        _drawGraphics.FillRectangle(new SolidBrush(Color.Black), baseRectF2);
                        _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), baseRectF3);
                        _drawGraphics.FillRectangle(new SolidBrush(Color.Black), baseRectF4);
                    }
                    else
                    {
                        _drawGraphics.FillRectangle(new SolidBrush(color), baseRectF1);
                        _drawGraphics.FillRectangle(new SolidBrush(color), baseRectF2);
                        _drawGraphics.FillRectangle(new SolidBrush(color), baseRectF3);
                        _drawGraphics.FillRectangle(new SolidBrush(color), baseRectF4);
                    }
                }


                // On Md machines, a value beyond the last threshold gets a 1 px white stripe 4 px
                // before the bar end, and only when the bar was filled.
                if(_analysis.Machine.MachineCode.Equals("Md") & bmiIsRed)
                {
                    var baseRectFNotPrint = new RectangleF(new PointF(baseRectF4.X + baseRectF4.Width-4, location.Y), new SizeF(1, height));
                    if (string.IsNullOrEmpty(penStyle))
                    {
                        _drawGraphics.FillRectangle(new SolidBrush(Color.White), baseRectFNotPrint);
                    }
                }

                // The value text uses the parent node's end, font, rounding and alignment, not the
                // child's.
                if (textDraw == 1) //text
                {
                    //text     
                    try
                    {
                        // A missing end on the parent means no suffix; it also replaces the
                        // child's tick suffix.
                        end = attr["end"].Value;
                    }
                    catch (Exception ex)
                    {
                        end = string.Empty;
                    }

                    font = CreateFont(attr["font"].Value, attr["textSize"].Value, attr["textStyle"].Value);
                    try
                    {
                        // Without round-off, the value is still passed through
                        // ConvertFloatingPointData, with 0 as the rounding argument.
                        double nRound = double.Parse(attr["round-off"].Value);
                        vValue = ConvertFloatingPointData(vValue, nRound).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException ex)
                    {
                        Console.Write("NullReferenceException");
                        vValue = ConvertFloatingPointData(vValue, 0).ToString(CultureInfo.CurrentCulture);


                    }

                    vValue += end;

                    // Anchored at the bar end (block 4's right edge), 3 px above the bar top. For
                    // example, marginLeft 40 and offset 103.8 give x 143.8.
                    location = MeasureString(baseRectF4.X + baseRectF4.Width, y + graphTop - 3, vValue, attr["textAlignment"].Value, font);
                    _drawGraphics.DrawString(vValue, font, new SolidBrush(Color.Black), location);

                    // Md machines with a CN version prefix also print the muscle percentage in
                    // brackets, 40 px to the right of the muscle mass value.
                    if (_analysis.Machine.MachineCode.Equals("Md") && _analysis.Machine.ApVersion.Substring(0,2) == "CN" && value.Equals("MuscleMass.Value") == true)
                    {
                        vValue = "("+ _analysis.MuscleMassP.Value.ToString() + "%)";
                        location.X += 40;
                        _drawGraphics.DrawString(vValue, font, new SolidBrush(Color.Black), location);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure ends drawing for this graph with a console log, rather than
                // propagating to the sheet.
                Console.WriteLine(ex.ToString());
            }
        }
        #endregion

        #region vll 그래프 그리기
        /// <summary>
        /// Splits the VFL bar into five segments at the boundary's min, low, standard and top
        /// positions, shades the first three dark gray and the last two black, then writes the
        /// value and suffix at the bar end unless NotValue is true. location and size are struct
        /// copies, so moving them here doesn't affect the caller.
        /// </summary>
        void VflGraphDraw(PointF location, GraphBoundary graphBoundary, int height, SizeF size, string end, int marginTop, int graphTop, XmlAttributeCollection attr, Font font)
        {
            var aSize = new RectangleF(location, new SizeF((float)graphBoundary.MinPosition, height));

            location.X += aSize.Width;
            size.Width -= aSize.Width;

            var bSize = new RectangleF(location, new SizeF((float)(graphBoundary.LowPosition - graphBoundary.MinPosition), height));
            // Segments after the first are clipped to the width left, and the last takes whatever
            // remains. For example, width 200 with positions 20, 60, 100 and 140 gives 20, 40, 40,
            // 40 and 60.
            bSize.Width = size.Width - bSize.Width <= 0 ? size.Width : bSize.Width;

            location.X += bSize.Width;
            size.Width -= bSize.Width;

            var cSize = new RectangleF(location, new SizeF((float)(graphBoundary.StandardPosition - graphBoundary.LowPosition), height));
            cSize.Width = size.Width - cSize.Width <= 0 ? size.Width : cSize.Width;

            location.X += cSize.Width;
            size.Width -= cSize.Width;

            var nSize = new RectangleF(location, new SizeF((float)(graphBoundary.TopPosition - graphBoundary.StandardPosition), height));
            nSize.Width = size.Width - nSize.Width <= 0 ? size.Width : nSize.Width;
            
            location.X += nSize.Width;
            size.Width -= nSize.Width;

            var dSize = new RectangleF(location, new SizeF(size.Width, height));

            _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), aSize);
            _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), bSize);
            _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), cSize);
            _drawGraphics.FillRectangle(new SolidBrush(Color.Black), nSize);
            _drawGraphics.FillRectangle(new SolidBrush(Color.Black), dSize);
            
            //text
            var bmw = graphBoundary.Value.ToString(CultureInfo.CurrentCulture);

            bmw += end;

            // The text is the boundary's value in current-culture form plus the suffix. It is
            // anchored at the end of the last segment, 3 px above the bar top, using the node's
            // textAlignment.
            PointF pointF = MeasureString(dSize.X + dSize.Width, marginTop + graphTop - 3, bmw, attr["textAlignment"].Value, font);

            // An absent NotValue leaves the value visible; a malformed one throws out of this
            // method.
            bool NotView = false;
            try
            {
                NotView = Boolean.Parse(attr["NotValue"].Value);
            }
            catch (NullReferenceException ex)
            {
            }

            if (!NotView)
            {
                _drawGraphics.DrawString(bmw, font, new SolidBrush(Color.Black), pointF);
            }
        }
        #endregion


        #region 허리 둘레
        /// <summary>
        /// Chooses the waist line's text from the waist limit, zone, region and gender, stores it
        /// as a text attribute on the node and passes the node on to be drawn. Several conditions
        /// skip the line entirely.
        /// </summary>
        private void ParseNodeWaistMeasurement(XmlNode waistMeasurementNode)
        {
            var attr = waistMeasurementNode.Attributes;
            if (attr == null)
            {
                return;
            }

            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // A fixed set of assembly versions, or program zone 1, prints no waist line.
            if (version.Equals("0.7.45.60024") || version.Equals("0.8.0.60024") || version.Equals("0.7.45.60032") || version.Equals("0.8.0.60032") || gGLOBAL_VAR.Get_PrgZoneCode() == 1)
            {
                //이 버전이면 복부비만도 출력하지 않는다.
                return;
            }

            // The value sits on the first grandchild; without one, nothing is drawn.
            var node = waistMeasurementNode.FirstChild.FirstChild;
            if (node == null)
            {
                return;
            }
            // A value whose text is exactly 0 or 0.0 skips the line.
            string value = ValueToString(node.Attributes["value"].Value);
            if (value == "0" || value == "0.0")
            {
                return;
            }

            // The new attribute is created from _xmlReader and appended to this node below.
            XmlAttribute textAttribute = _xmlReader.CreateAttribute("text");

            // A positive waist limit builds the text around that limit; otherwise, fixed or
            // gender-specific text is used.
            if (_analysis.WAISTLIMIT > 0)
            {
                if(gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                {
                    string Unit = string.Empty;

                    // Zone 3 picks the unit: centimetres when IsKgLb is 0, with its own unit
                    // string for region TH, and inches otherwise.
                    if(_analysis.Machine.IsKgLb.Equals(0))
                    {
                        if(_analysis.Machine.REGIONCODE.Equals("TH"))
                        {
                            Unit = "ซม.";
                        }
                        else
                        {
                            Unit = "cm";
                        }
                        
                    }
                    else
                    {
                        Unit = "in";
                    }

                    string strChk = string.Empty;

                    // Limits whose string form is exactly 102, 88, 40 or 35 get a less-or-equal
                    // sign; all others get a strict less-than.
                    if(_analysis.WAISTLIMIT.ToString().Equals("102") || _analysis.WAISTLIMIT.ToString().Equals("88") || _analysis.WAISTLIMIT.ToString().Equals("40") || _analysis.WAISTLIMIT.ToString().Equals("35"))
                    {
                        strChk = "{0} (≤000 " +Unit + ")";
                    }
                    else
                    {
                        strChk = "{0} (<000 " + Unit + ")";
                    }
                    

                    // Mp and Ms drop the {0} placeholder, so the text holds only the bracketed
                    // limit.
                    if (_analysis.Machine.MachineCode.Equals("Mp") || _analysis.Machine.MachineCode.Equals("Ms"))
                    {
                        strChk = strChk.Replace("{0}", "");
                    }
                        

                    // 000 is replaced by the limit without decimals; for example, 90 in
                    // centimetres gives {0} (<90 cm).
                    textAttribute.Value =strChk.Replace("000", _analysis.WAISTLIMIT.ToString("F0"));
                }
                else
                {
                    // Other zones fill the 000 in the node's general template the same way.
                    string strChk = attr["general"].Value;
                    textAttribute.Value = strChk.Replace("000", _analysis.WAISTLIMIT.ToString("F0"));
                }
                
            }
            else if (_analysis.Machine.ApVersion.Substring(0, 2).Equals("TH") && !_analysis.IS_APBOARD)
            {
                //태국 출력물에 기존 태국 하드웨어에 맞게 출력 내용을 변경함
                if (IoCommon.IsMale(_analysis.Gender))
                {
                    // TH versions with IS_APBOARD false use fixed English text chosen by gender.
                    textAttribute.Value = "{0} (Less than 90cm)";
                }
                else
                {
                    textAttribute.Value = "{0} (Less than 80cm)";
                }
            }
            else if (IoCommon.IsMale(_analysis.Gender))
            {
                // Otherwise, the node supplies gendered templates in its male and female
                // attributes.
                textAttribute.Value = attr["male"].Value;
            }
            else
            {
                textAttribute.Value = attr["female"].Value;
            }
            // Append replaces any text attribute already on the node, so handling the node again
            // does not stack values.
            attr.Append(textAttribute);

            // The node, now carrying the text attribute, is passed to ParseNodeText to be drawn.
            ParseNodeText(waistMeasurementNode);
        }
        #endregion

    }
}
