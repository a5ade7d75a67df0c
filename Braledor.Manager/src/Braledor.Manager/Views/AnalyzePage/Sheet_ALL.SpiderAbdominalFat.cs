/*
 * Draws five-point radar ("spider") charts and an abdominal-fat label onto the class's
 * _drawGraphics. Each drawing is driven by an XML layout node whose attributes give the centre,
 * ring radii, fonts and value tokens, and _analysis must be set before any of them runs.
 * ParseNodeSpiderSLMType puts each vertex on one of three fixed rings, chosen by a judgement digit
 * that GetJudgeValue produces and GetPosValue turns into a point. ParseNodeSpiderSLMTypeDetail
 * instead reads figures from _analysis and maps each onto a radius through GetPosValueDetail's
 * banded interpolation. Both charts walk five angles 72 degrees apart from the top, connect
 * consecutive vertices and close the pentagon; ParseNodeAdominalFatType draws one text at an
 * offset picked from a level value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.Xml;
using Braledor.Api.Model;
using Braledor.Util;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet_ALL
    {
        //spider chart type별 파서
        internal void ParseNodeSpiderSLMType(XmlNode SpiderTypeNode)
        { 
            // Draws the judgement-based spider chart: vertex radii come only from a per-limb digit
            // "1", "2" or "3", and the printed labels come from the node's child values. A node
            // without attributes draws nothing. A missing attribute read below throws a
            // NullReferenceException on .Value, and a non-numeric margin or radius makes int.Parse
            // throw; either happens before anything is drawn.
            XmlAttributeCollection attributies = SpiderTypeNode.Attributes;
            if (attributies == null)
            {
                return;
            }
            string valueType = attributies["value_type"].Value;
            int marginLeft = int.Parse(attributies["marginLeft"].Value);
            int marginTop = int.Parse(attributies["marginTop"].Value);
            int graphRad1 = int.Parse(attributies["graphRad1"].Value);
            int graphRad2 = int.Parse(attributies["graphRad2"].Value);
            // These ring radii are later passed to GetPosValue in reverse order, so judgement "1"
            // lands on graphRad1, "2" on graphRad2 and "3" on graphRad3.
            int graphRad3 = int.Parse(attributies["graphRad3"].Value);

            string judgeResoluton = attributies["judge_resoluton"].Value;
            // Each doubled brace in "{{{{{0}}}}}" emits one literal brace, so an attribute text X
            // becomes the token {{X}}, and that token is what ValueToString receives. The five
            // percentages below are wrapped the same way.
            string judgeVlaue = ValueToString(string.Format("{{{{{0}}}}}", attributies["judge_value"].Value));


            string leftArmPercent = ValueToString(string.Format("{{{{{0}}}}}", attributies["left_arm_percent"].Value));
            string rightArmPercent = ValueToString(string.Format("{{{{{0}}}}}", attributies["right_arm_percent"].Value));
            string leftLegPercent = ValueToString(string.Format("{{{{{0}}}}}", attributies["left_leg_percent"].Value));
            string rightLegPercent = ValueToString(string.Format("{{{{{0}}}}}", attributies["right_leg_percent"].Value));
            // These five strings feed the judgement digits when value_type is not "mbf", and for
            // region TW also the percent line under each label. GetJudgeValue parses them with
            // float.Parse, so in that case they must be numeric in the current culture.
            string trunkPercent = ValueToString(string.Format("{{{{{0}}}}}", attributies["trunk_percent"].Value));
            

            Font textFont = CreateFont(attributies["font"].Value, attributies["textSize"].Value, attributies["textStyle"].Value);

            // The region code picks label offsets, the TW two-line layout and the SE shift. A null
            // code, or one that is not exactly two characters, is replaced by one derived from the
            // machine's ApVersion and the LanguageTag setting.
            string regioncode = _analysis.Machine.REGIONCODE;

            try
            {
                if (regioncode == null || regioncode.Length != 2)
                {
                    regioncode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);
                }
            }
            catch
            {
                regioncode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);
            }            

            // Unit label appended after every printed value, lowercased; it depends on IsKgLb and
            // on the resolved region code.
            string unitString = Common.UnitStringFromIsKgLb(_analysis.Machine.IsKgLb, regioncode).ToLower();

            int count = 0;

            // Slots for the five child values, filled by position among the attribute-bearing
            // children: first right, then stomach, abs, left, trunk. Missing children leave empty
            // strings, so that label then shows only the unit; children after the fifth are
            // counted but not stored.
            string right = string.Empty;
            string stomach = string.Empty;
            string abs = string.Empty;
            string left = string.Empty;
            string trunk = string.Empty;

            // SpiderTypeNode.FirstChild must exist or this throws. Children whose Attributes is
            // null, such as text, whitespace or comments, are skipped and do not advance count.
            foreach (XmlNode node in SpiderTypeNode.FirstChild.ChildNodes)
            {
                if (node.Attributes != null)
                {
                    string Value = node.Attributes["value"].Value;


                    // Input is the resolved form of the raw value and is used only when a
                    // round-off attribute is present.
                    string Input = ValueToString(Value);
                    try
                    {
                        // With no round-off attribute the indexer yields null and .Value throws a
                        // NullReferenceException, which is swallowed, so Value keeps the raw
                        // attribute text rather than Input. A round-off that is not a number
                        // throws a FormatException, which is not caught here.
                        double roundOff = double.Parse(node.Attributes["round-off"].Value);

                        // The converted number is formatted with the current culture, so its
                        // decimal separator follows the user's locale.
                        Value = ConvertFloatingPointData(Input, roundOff).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException)
                    {
                    }

                    if (count == 0)
                    {
                        right = Value;
                    }
                    else if (count == 1)
                    {
                        stomach = Value;
                    }
                    else if (count == 2)
                    {
                        abs = Value;
                    }
                    else if (count == 3)
                    {
                        left = Value;
                    }
                    else if (count == 4)
                    {
                        trunk = Value;
                    }

                    count++;
                }
            }
            



            double PI = Math.PI;
            Pen niceLine = new Pen(Color.Black, 2);
            niceLine.DashStyle = DashStyle.Dash;
            // Angles are in radians and turn clockwise on screen because y grows downward.
            // Starting at -90 degrees puts the first vertex straight above the centre, and each
            // step adds 72 degrees (360 / 5 is integer division, exact here). The vertices sit at
            // -90, -18, 54, 126 and 198 degrees: top, upper right, lower right, lower left, upper
            // left.
            double startPosition = PI * -90 / 180;
            double distance = PI * (360 / 5) / 180;
            int dotSize = 10;
            // Dots are 10 units wide and are centred by subtracting 5 from the vertex position.
            int halfDotSize = dotSize / 2;
            // count is reused from the parsing loop and reset, so from here it indexes the five
            // angle slots.
            count = 0;
            // sx/sy hold the current vertex, x1/y1 the previous vertex that the next edge starts
            // from, and x2/y2 the first vertex, used to close the shape.
            double sx = 0;
            double sy = 0;

            double x1 = 0;
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;


            // Each ValueMarginLeft/Top pair is the page position of one vertex's value text.
            // nameMarginLeft shifts all five labels horizontally, and additionalMargin affects
            // only the trunk label.
            int additionalMargin = 0;
            int nameMarginLeft = 0;
            int trunkValueMarginLeft = 0;
            int stomachValueMarginLeft = 0;
            int leftValueMarginLeft = 0;
            int absValueMarginLeft = 0;
            int rightValueMarginLeft = 0;
            int trunkValueMarginTop = 0;
            int stomachValueMarginTop = 0;
            int leftValueMarginTop = 0;
            int absValueMarginTop = 0;
            int rightValueMarginTop = 0;


            float xLeft = 0f;
            float yLeft = 0f;

            string unitText = string.Empty;
            float unitWidth = 0f;
            Pen underLine = new Pen(Color.Black, 1);
            niceLine.DashStyle = DashStyle.Solid;


            // languageV lowers the two bottom labels (left and abs) by 15 for ES, DE, PL, FR, RU
            // and IT; RU and IT also move the trunk label 15 to the right. Every other region
            // keeps both values at 0.
            int languageV = 0;

            if (regioncode.Equals("ES") || regioncode.Equals("DE") || regioncode.Equals("PL") || regioncode.Equals("FR"))
            {
                languageV = 15;
            }
            else if (regioncode.Equals("RU") || regioncode.Equals("IT"))
            {
                languageV = 15;
                additionalMargin = 15;
            }            
            
            

            // IsKgLb 1 or 3 uses the first coordinate set, and any other value uses the second,
            // which places labels 20 to 24 further left and 70 to 75 lower. Example: IsKgLb 1,
            // region RU and value_type not "mbf" put the trunk label at (275, 1065) and the left
            // label at (310, 1330).
            if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
            {
                trunkValueMarginLeft = 260 + additionalMargin;
                stomachValueMarginLeft = 342;
                leftValueMarginLeft = 310;
                absValueMarginLeft = 120;
                rightValueMarginLeft = 80;

                trunkValueMarginTop = 1065;
                stomachValueMarginTop = 1200;

                leftValueMarginTop = 1315 + languageV;
                absValueMarginTop = 1315 + languageV;
                rightValueMarginTop = 1200;                
            }
            else
            {
                trunkValueMarginLeft = 240 + additionalMargin;
                stomachValueMarginLeft = 318;
                leftValueMarginLeft = 290;
                absValueMarginLeft = 100;
                rightValueMarginLeft = 57;

                trunkValueMarginTop = 1140;
                stomachValueMarginTop = 1270;

                leftValueMarginTop = 1385 + languageV;
                absValueMarginTop = 1385 + languageV;
                rightValueMarginTop = 1270;
            }           


            // For "mbf" the judgement string is the resolved judge_value attribute as is, and all
            // labels shift 335 to the right. It must hold at least five characters, because
            // indexes 0 to 4 are read below.
            if (valueType.Equals("mbf"))//체지방일때는 이상적인 몸 x 표시 없음.
            {
                nameMarginLeft = 335;
            }
            else
            {
                nameMarginLeft = 0;

                // judge_resoluton must be "low,top" with integer parts for int.Parse. Without a
                // comma, JudgeValue1[1] throws IndexOutOfRangeException.
                string[] JudgeValue1 = judgeResoluton.Split(',');

                // Concatenates five digits in the order left arm, right arm, left leg, right leg,
                // trunk. For example "21232" means right arm under, right leg over, the rest
                // optimal. The vertices read indexes 4, 1, 3, 2, 0, so trunk is at the top, right
                // arm upper right, right leg lower right, left leg lower left and left arm upper
                // left.
                judgeVlaue = GetJudgeValue(leftArmPercent, JudgeValue1[0], JudgeValue1[1]) +
                                GetJudgeValue(rightArmPercent, JudgeValue1[0], JudgeValue1[1]) +
                                GetJudgeValue(leftLegPercent, JudgeValue1[0], JudgeValue1[1]) +
                                GetJudgeValue(rightLegPercent, JudgeValue1[0], JudgeValue1[1]) +
                                GetJudgeValue(trunkPercent, JudgeValue1[0], JudgeValue1[1]);
            }

            if (regioncode.Equals("TW"))
            {
                xLeft += 30f;
                yLeft += 18f;
            }



            startPosition = startPosition + 0 * distance;
            // The bound is 3π/2, which admits the five passes count 0 to 4. Whether a sixth pass
            // at 3π/2 happens depends on floating-point rounding; such a pass matches no branch
            // and draws nothing.
            while (startPosition <= 2 * PI + PI * -90 / 180)
            {


                sx = 0;
                sy = 0;

                if (count == 0)
                {

                    // Top vertex, from digit index 4 (trunk). Its point is also kept in x2/y2 so
                    // the last vertex can close the outline; no edge is drawn here because there
                    // is no previous vertex yet.
                    GetPosValue(judgeVlaue.Substring(4, 1), graphRad3, graphRad2, graphRad1, marginLeft, marginTop, startPosition, ref sx, ref sy);
                    // The dot's rectangle starts halfDotSize up and left of the vertex: vertex
                    // (200, 220) gives a 10x10 rectangle at (195, 215).
                    _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point((int)sx - halfDotSize, (int)sy - halfDotSize), new Size(dotSize, dotSize)));

                    if (regioncode.Equals("TW"))
                    {
                        unitText = trunk + " " + unitString;
                        // TW layout: value and unit are centred on the shifted x, underlined
                        // across their measured width 18 below the label top, and the trunk
                        // percent is centred on that second line. Other regions draw a single
                        // label with its top-left corner at the fixed point.
                        PointF point = MeasureString(nameMarginLeft + trunkValueMarginLeft + xLeft, trunkValueMarginTop, unitText, "CENTER", textFont);
                        unitWidth = _drawGraphics.MeasureString(unitText, textFont).Width;

                        _drawGraphics.DrawString(unitText, textFont, new SolidBrush(Color.Black), point);
                        _drawGraphics.DrawLine(underLine, new PointF(point.X, trunkValueMarginTop + yLeft), new PointF(point.X + unitWidth, trunkValueMarginTop + yLeft));

                        unitText = trunkPercent + " %";
                        point = MeasureString(nameMarginLeft + trunkValueMarginLeft + xLeft, trunkValueMarginTop + yLeft, unitText, "CENTER", textFont);
                        _drawGraphics.DrawString(unitText, textFont, new SolidBrush(Color.Black), point);
                    }
                    else
                    {
                        _drawGraphics.DrawString(trunk + " " + unitString, textFont, new SolidBrush(Color.Black), new System.Drawing.Point(nameMarginLeft + trunkValueMarginLeft, trunkValueMarginTop));
                    }

                    x1 = sx;
                    y1 = sy;

                    x2 = sx;
                    y2 = sy;
                }
                else if (count == 1)
                {

                    // Upper-right vertex: digit index 1 (right arm), labelled with the second
                    // child value ("stomach") and, for TW, rightArmPercent.
                    GetPosValue(judgeVlaue.Substring(1, 1), graphRad3, graphRad2, graphRad1, marginLeft, marginTop, startPosition, ref sx, ref sy);
                    _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point((int)sx - halfDotSize, (int)sy - halfDotSize), new Size(dotSize, dotSize)));


                    if (regioncode.Equals("TW"))
                    {
                        unitText = stomach + " " + unitString;
                        PointF point = MeasureString(nameMarginLeft + stomachValueMarginLeft + xLeft, stomachValueMarginTop, unitText, "CENTER", textFont);
                        unitWidth = _drawGraphics.MeasureString(unitText, textFont).Width;

                        _drawGraphics.DrawString(unitText, textFont, new SolidBrush(Color.Black), point);
                        _drawGraphics.DrawLine(underLine, new PointF(point.X, stomachValueMarginTop + yLeft), new PointF(point.X + unitWidth, stomachValueMarginTop + yLeft));

                        unitText = rightArmPercent + " %";
                        point = MeasureString(nameMarginLeft + stomachValueMarginLeft + xLeft, stomachValueMarginTop + yLeft, unitText, "CENTER", textFont);
                        _drawGraphics.DrawString(unitText, textFont, new SolidBrush(Color.Black), point);
                    }
                    else
                    {
                        _drawGraphics.DrawString(stomach + " " + unitString, textFont, new SolidBrush(Color.Black), new System.Drawing.Point(nameMarginLeft + stomachValueMarginLeft, stomachValueMarginTop));
                    }
                    

                    // Edge from the previous vertex to this one. GetPosValue already rounded both
                    // points to whole numbers, so the int casts lose nothing.
                    _drawGraphics.DrawLine(niceLine, new System.Drawing.Point((int)(x1), (int)(y1)), new System.Drawing.Point((int)(sx), (int)(sy)));

                    x1 = sx;
                    y1 = sy;
                }
                else if (count == 2)
                {

                    // Lower-right vertex: digit index 3 (right leg), labelled with the fourth
                    // child value ("left") and, for TW, rightLegPercent.
                    GetPosValue(judgeVlaue.Substring(3, 1), graphRad3, graphRad2, graphRad1, marginLeft, marginTop, startPosition, ref sx, ref sy);
                    _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point((int)sx - halfDotSize, (int)sy - halfDotSize), new Size(dotSize, dotSize)));

                    if (regioncode.Equals("TW"))
                    {
                        unitText = left + " " + unitString;
                        PointF point = MeasureString(nameMarginLeft + leftValueMarginLeft + xLeft, leftValueMarginTop, unitText, "CENTER", textFont);
                        unitWidth = _drawGraphics.MeasureString(unitText, textFont).Width;

                        _drawGraphics.DrawString(unitText, textFont, new SolidBrush(Color.Black), point);
                        _drawGraphics.DrawLine(underLine, new PointF(point.X, leftValueMarginTop + yLeft), new PointF(point.X + unitWidth, leftValueMarginTop + yLeft));

                        unitText = rightLegPercent + " %";
                        point = MeasureString(nameMarginLeft + leftValueMarginLeft + xLeft, leftValueMarginTop + yLeft, unitText, "CENTER", textFont);
                        _drawGraphics.DrawString(unitText, textFont, new SolidBrush(Color.Black), point);
                    }
                    else
                    {
                        _drawGraphics.DrawString(left + " " + unitString, textFont, new SolidBrush(Color.Black), new System.Drawing.Point(nameMarginLeft + leftValueMarginLeft, leftValueMarginTop));
                    }
                    

                    _drawGraphics.DrawLine(niceLine, new System.Drawing.Point((int)(x1), (int)(y1)), new System.Drawing.Point((int)(sx), (int)(sy)));

                    x1 = sx;
                    y1 = sy;
                }
                else if (count == 3)
                {

                    // Lower-left vertex: digit index 2 (left leg), labelled with the third child
                    // value ("abs") and, for TW, leftLegPercent.
                    GetPosValue(judgeVlaue.Substring(2, 1), graphRad3, graphRad2, graphRad1, marginLeft, marginTop, startPosition, ref sx, ref sy);
                    _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point((int)sx - halfDotSize, (int)sy - halfDotSize), new Size(dotSize, dotSize)));

                    
                    if (regioncode.Equals("TW"))
                    {
                        unitText = abs + " " + unitString;
                        PointF point = MeasureString(nameMarginLeft + absValueMarginLeft + xLeft, absValueMarginTop, unitText, "CENTER", textFont);
                        unitWidth = _drawGraphics.MeasureString(unitText, textFont).Width;

                        _drawGraphics.DrawString(unitText, textFont, new SolidBrush(Color.Black), point);
                        _drawGraphics.DrawLine(underLine, new PointF(point.X, absValueMarginTop + yLeft), new PointF(point.X + unitWidth, absValueMarginTop + yLeft));

                        unitText = leftLegPercent + " %";
                        point = MeasureString(nameMarginLeft + absValueMarginLeft + xLeft, absValueMarginTop + yLeft, unitText, "CENTER", textFont);
                        _drawGraphics.DrawString(unitText, textFont, new SolidBrush(Color.Black), point);
                    }
                    else
                    {
                        _drawGraphics.DrawString(abs + " " + unitString, textFont, new SolidBrush(Color.Black), new System.Drawing.Point(nameMarginLeft + absValueMarginLeft, absValueMarginTop));
                    }
                    

                    _drawGraphics.DrawLine(niceLine, new System.Drawing.Point((int)(x1), (int)(y1)), new System.Drawing.Point((int)(sx), (int)(sy)));

                    x1 = sx;
                    y1 = sy;
                }
                else if (count == 4)
                {

                    // Upper-left vertex: digit index 0 (left arm), labelled with the first child
                    // value ("right") and, for TW, leftArmPercent.
                    GetPosValue(judgeVlaue.Substring(0, 1), graphRad3, graphRad2, graphRad1, marginLeft, marginTop, startPosition, ref sx, ref sy);
                    _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point((int)sx - halfDotSize, (int)sy - halfDotSize), new Size(dotSize, dotSize)));

                    if (regioncode.Equals("TW"))
                    {
                        unitText = right + " " + unitString;
                        PointF point = MeasureString(nameMarginLeft + rightValueMarginLeft + xLeft, rightValueMarginTop, unitText, "CENTER", textFont);
                        unitWidth = _drawGraphics.MeasureString(unitText, textFont).Width;

                        _drawGraphics.DrawString(unitText, textFont, new SolidBrush(Color.Black), point);
                        _drawGraphics.DrawLine(underLine, new PointF(point.X, rightValueMarginTop + yLeft), new PointF(point.X + unitWidth, rightValueMarginTop + yLeft));

                        unitText = leftArmPercent + " %";
                        point = MeasureString(nameMarginLeft + rightValueMarginLeft + xLeft, rightValueMarginTop + yLeft, unitText, "CENTER", textFont);
                        _drawGraphics.DrawString(unitText, textFont, new SolidBrush(Color.Black), point);
                    }
                    else
                    {
                        // For region SE only, this label is pulled 8 units to the left.
                        if (regioncode.Equals("SE"))
                        {
                            _drawGraphics.DrawString(right + " " + unitString, textFont, new SolidBrush(Color.Black), new System.Drawing.Point(nameMarginLeft + rightValueMarginLeft - 8, rightValueMarginTop));
                        }
                        else
                        {
                            _drawGraphics.DrawString(right + " " + unitString, textFont, new SolidBrush(Color.Black), new System.Drawing.Point(nameMarginLeft + rightValueMarginLeft, rightValueMarginTop));
                        }                        

                    }
                    

                    // Two edges: one from the lower-left vertex, then one back to the top vertex
                    // stored in x2/y2, which closes the pentagon.
                    _drawGraphics.DrawLine(niceLine, new System.Drawing.Point((int)(x1), (int)(y1)), new System.Drawing.Point((int)(sx), (int)(sy)));
                    _drawGraphics.DrawLine(niceLine, new System.Drawing.Point((int)(sx), (int)(sy)), new System.Drawing.Point((int)(x2), (int)(y2)));
                }

                // count and the angle must advance together, because each branch is tied to one
                // fixed angle slot.
                count++;
                startPosition = startPosition + distance;
            }
        }

        /// <summary>
        /// Draws the continuous spider chart. Each of five values gets a radius interpolated
        /// between five ring radii (graphRadMin to graphRadMax2), according to where the value
        /// falls among its matching boundaries. value_type picks the data source and is compared
        /// case-sensitively; line_type "DOT" gives a dashed outline and anything else a solid one.
        /// </summary>
        internal void ParseNodeSpiderSLMTypeDetail(XmlNode SpiderTypeNode)
        {
            XmlAttributeCollection attributies = SpiderTypeNode.Attributes;
            if (attributies == null)
            {
                return;
            }
            string valueType = attributies["value_type"].Value;
            string lineType = attributies["line_type"].Value;
            int marginLeft = int.Parse(attributies["marginLeft"].Value);
            int marginTop = int.Parse(attributies["marginTop"].Value);
            int graphRadMin = int.Parse(attributies["graphRadMin"].Value);
            int graphRadLow = int.Parse(attributies["graphRadLow"].Value);
            int graphRadTop = int.Parse(attributies["graphRadTop"].Value);
            int graphRadMax = int.Parse(attributies["graphRadMax"].Value);
            int graphRadMax2 = int.Parse(attributies["graphRadMax2"].Value);


            string regioncode = _analysis.Machine.REGIONCODE;
            string unitString = Common.UnitStringFromIsKgLb(_analysis.Machine.IsKgLb, regioncode).ToLower();

            int count = 0;


            float leftValue = 0;
            float rightValue = 0;
            float leftLegValue = 0;
            float rightLegValue = 0;
            float trunkValue = 0;

            float leftBoundaryMin = 0;
            float leftBoundaryLow = 0;
            float leftBoundaryTop = 0;
            float leftBoundaryMax = 0;
            float leftBoundaryMax2 = 0;
            float legBoundaryMin = 0;
            float legBoundaryLow = 0;
            float legBoundaryTop = 0;
            float legBoundaryMax = 0;
            float legBoundaryMax2 = 0;
            float trunkBoundaryMin = 0;
            float trunkBoundaryLow = 0;
            float trunkBoundaryTop = 0;
            float trunkBoundaryMax = 0;
            float trunkBoundaryMax2 = 0;


            // "SLM" takes values and boundaries from MuscleMass. Max is 145/180 of BoundaryMax and
            // Max2 is BoundaryMax itself: ArmBoundaryMax 180 gives leftBoundaryMax 145 and
            // leftBoundaryMax2 180. The left* boundaries serve both arms.
            if (valueType.Equals("SLM"))
            {

                leftValue = (float)_analysis.MuscleMass.ArmLeftValue;
                rightValue = (float)_analysis.MuscleMass.ArmRightValue;
                leftLegValue = (float)_analysis.MuscleMass.LegLeftValue;
                rightLegValue = (float)_analysis.MuscleMass.LegRightValue;
                trunkValue = (float)_analysis.MuscleMass.TrunkValue;



                leftBoundaryMin = (float)_analysis.MuscleMass.ArmBoundaryMin;
                leftBoundaryLow = (float)_analysis.MuscleMass.ArmBoundaryLow;
                leftBoundaryTop = (float)_analysis.MuscleMass.ArmBoundaryTop;
                leftBoundaryMax = (float)_analysis.MuscleMass.ArmBoundaryMax * 145f / 180f; ;
                leftBoundaryMax2 = (float)_analysis.MuscleMass.ArmBoundaryMax;
                legBoundaryMin = (float)_analysis.MuscleMass.LegBoundaryMin;
                legBoundaryLow = (float)_analysis.MuscleMass.LegBoundaryLow;
                legBoundaryTop = (float)_analysis.MuscleMass.LegBoundaryTop;
                legBoundaryMax = (float)_analysis.MuscleMass.LegBoundaryMax * 145f / 180f; ;
                legBoundaryMax2 = (float)_analysis.MuscleMass.LegBoundaryMax;
                trunkBoundaryMin = (float)_analysis.MuscleMass.TrunkBoundaryMin;
                trunkBoundaryLow = (float)_analysis.MuscleMass.TrunkBoundaryLow;
                trunkBoundaryTop = (float)_analysis.MuscleMass.TrunkBoundaryTop;
                trunkBoundaryMax = (float)_analysis.MuscleMass.TrunkBoundaryMax * 145f / 180f; ;
                trunkBoundaryMax2 = (float)_analysis.MuscleMass.TrunkBoundaryMax;
            }
            else if (valueType.Equals("SLM_WT"))
            {
                leftValue = (float)_analysis.MuscleMass.ArmLeftValue;
                rightValue = (float)_analysis.MuscleMass.ArmRightValue;
                leftLegValue = (float)_analysis.MuscleMass.LegLeftValue;
                rightLegValue = (float)_analysis.MuscleMass.LegRightValue;
                trunkValue = (float)_analysis.MuscleMass.TrunkValue;

                leftBoundaryMin = (float)_analysis.MuscleMassWT.ArmBoundaryMin;
                leftBoundaryLow = (float)_analysis.MuscleMassWT.ArmBoundaryLow;
                leftBoundaryTop = (float)_analysis.MuscleMassWT.ArmBoundaryTop;
                leftBoundaryMax = (float)_analysis.MuscleMassWT.ArmBoundaryMax * 145f / 180f; ;
                leftBoundaryMax2 = (float)_analysis.MuscleMassWT.ArmBoundaryMax;
                legBoundaryMin = (float)_analysis.MuscleMassWT.LegBoundaryMin;
                legBoundaryLow = (float)_analysis.MuscleMassWT.LegBoundaryLow;
                legBoundaryTop = (float)_analysis.MuscleMassWT.LegBoundaryTop;
                legBoundaryMax = (float)_analysis.MuscleMassWT.LegBoundaryMax * 145f / 180f; ;
                legBoundaryMax2 = (float)_analysis.MuscleMassWT.LegBoundaryMax;
                trunkBoundaryMin = (float)_analysis.MuscleMassWT.TrunkBoundaryMin;
                trunkBoundaryLow = (float)_analysis.MuscleMassWT.TrunkBoundaryLow;
                trunkBoundaryTop = (float)_analysis.MuscleMassWT.TrunkBoundaryTop;
                trunkBoundaryMax = (float)_analysis.MuscleMassWT.TrunkBoundaryMax * 145f / 180f; ;
                trunkBoundaryMax2 = (float)_analysis.MuscleMassWT.TrunkBoundaryMax;
            }
            else if (valueType.Equals("MBF"))
            {

                leftValue = (float)_analysis.BodyFatMass.ArmLeftValue;
                rightValue = (float)_analysis.BodyFatMass.ArmRightValue;
                leftLegValue = (float)_analysis.BodyFatMass.LegLeftValue;
                rightLegValue = (float)_analysis.BodyFatMass.LegRightValue;
                trunkValue = (float)_analysis.BodyFatMass.TrunkValue;



                leftBoundaryMin = (float)_analysis.BodyFatMass.ArmBoundaryMin;
                leftBoundaryLow = (float)_analysis.BodyFatMass.ArmBoundaryLow;
                leftBoundaryTop = (float)_analysis.BodyFatMass.ArmBoundaryTop;
                leftBoundaryMax = (float)_analysis.BodyFatMass.ArmBoundaryMax * 180f / 470f; ;
                leftBoundaryMax2 = (float)_analysis.BodyFatMass.ArmBoundaryMax * 330f / 470f;
                legBoundaryMin = (float)_analysis.BodyFatMass.LegBoundaryMin;
                legBoundaryLow = (float)_analysis.BodyFatMass.LegBoundaryLow;
                legBoundaryTop = (float)_analysis.BodyFatMass.LegBoundaryTop;
                legBoundaryMax = (float)_analysis.BodyFatMass.LegBoundaryMax * 180f / 470f; ;
                legBoundaryMax2 = (float)_analysis.BodyFatMass.LegBoundaryMax * 330f / 470f;
                trunkBoundaryMin = (float)_analysis.BodyFatMass.TrunkBoundaryMin;
                trunkBoundaryLow = (float)_analysis.BodyFatMass.TrunkBoundaryLow;
                trunkBoundaryTop = (float)_analysis.BodyFatMass.TrunkBoundaryTop;
                trunkBoundaryMax = (float)_analysis.BodyFatMass.TrunkBoundaryMax * 180f / 470f; ;
                trunkBoundaryMax2 = (float)_analysis.BodyFatMass.TrunkBoundaryMax * 330f / 470f;
            }

            // Nothing is drawn when all five values are exactly zero. That is also what happens
            // for any value_type other than the three above, since the values then keep their
            // initial 0.
            if ((leftValue == 0) && (rightValue == 0) && (leftLegValue == 0) && (rightLegValue == 0) && (trunkValue == 0))
            {
                return;
            }


            double PI = Math.PI;
            Pen niceLine = new Pen(Color.Black, 2);
            if (lineType.Equals("DOT"))
            {
                niceLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            }
            else
            {
                niceLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            }
            double startPosition = PI * -90 / 180;
            double distance = PI * (360 / 5) / 180;
            // Dots are 7 units wide, but halfDotSize is 3 by integer division, so each dot's
            // centre sits half a unit right of and below the vertex.
            int dotSize = 7;
            int halfDotSize = dotSize / 2;
            count = 0;
            double sx = 0;
            double sy = 0;

            double x1 = 0;
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;


            startPosition = startPosition + 0 * distance;
            while (startPosition <= 2 * PI + PI * -90 / 180)
            {
                sx = 0;
                sy = 0;

                // The 2x2 centre mark at (marginLeft, marginTop) is filled on every pass, so it is
                // painted repeatedly at the same spot.
                _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point(marginLeft - 1, marginTop - 1), new Size(2, 2)));
                if (count == 0)
                {
                    // Vertex order is top trunk, then right arm, right leg, left leg and left arm.
                    // Both arms use the arm (left*) boundaries and both legs use the leg
                    // boundaries.
                    GetPosValueDetail(marginLeft, marginTop, trunkValue, trunkBoundaryMin, trunkBoundaryLow, trunkBoundaryTop, trunkBoundaryMax, trunkBoundaryMax2, graphRadMin, graphRadLow, graphRadTop, graphRadMax, graphRadMax2, startPosition, ref sx, ref sy);
                    _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point((int)sx - halfDotSize, (int)sy - halfDotSize), new Size(dotSize, dotSize)));

                    x1 = sx;
                    y1 = sy;

                    x2 = sx;
                    y2 = sy;
                }
                else if (count == 1)
                {
                    GetPosValueDetail(marginLeft, marginTop, rightValue, leftBoundaryMin, leftBoundaryLow, leftBoundaryTop, leftBoundaryMax, leftBoundaryMax2, graphRadMin, graphRadLow, graphRadTop, graphRadMax, graphRadMax2, startPosition, ref sx, ref sy);
                    _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point((int)sx - halfDotSize, (int)sy - halfDotSize), new Size(dotSize, dotSize)));
                    _drawGraphics.DrawLine(niceLine, new System.Drawing.Point((int)x1, (int)y1), new System.Drawing.Point((int)sx, (int)sy));

                    x1 = sx;
                    y1 = sy;
                }
                else if (count == 2)
                {
                    GetPosValueDetail(marginLeft, marginTop, rightLegValue, legBoundaryMin, legBoundaryLow, legBoundaryTop, legBoundaryMax, legBoundaryMax2, graphRadMin, graphRadLow, graphRadTop, graphRadMax, graphRadMax2, startPosition, ref sx, ref sy);
                    _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point((int)sx - halfDotSize, (int)sy - halfDotSize), new Size(dotSize, dotSize)));
                    _drawGraphics.DrawLine(niceLine, new System.Drawing.Point((int)x1, (int)y1), new System.Drawing.Point((int)sx, (int)sy));

                    x1 = sx;
                    y1 = sy;
                }
                else if (count == 3)
                {
                    GetPosValueDetail(marginLeft, marginTop, leftLegValue, legBoundaryMin, legBoundaryLow, legBoundaryTop, legBoundaryMax, legBoundaryMax2, graphRadMin, graphRadLow, graphRadTop, graphRadMax, graphRadMax2, startPosition, ref sx, ref sy);
                    _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point((int)sx - halfDotSize, (int)sy - halfDotSize), new Size(dotSize, dotSize)));
                    _drawGraphics.DrawLine(niceLine, new System.Drawing.Point((int)x1, (int)y1), new System.Drawing.Point((int)sx, (int)sy));

                    x1 = sx;
                    y1 = sy;
                }
                else if (count == 4)
                {
                    GetPosValueDetail(marginLeft, marginTop, leftValue, leftBoundaryMin, leftBoundaryLow, leftBoundaryTop, leftBoundaryMax, leftBoundaryMax2, graphRadMin, graphRadLow, graphRadTop, graphRadMax, graphRadMax2, startPosition, ref sx, ref sy);
                    _drawGraphics.FillEllipse(new SolidBrush(Color.Black), new RectangleF(new System.Drawing.Point((int)sx - halfDotSize, (int)sy - halfDotSize), new Size(dotSize, dotSize)));
                    _drawGraphics.DrawLine(niceLine, new System.Drawing.Point((int)x1, (int)y1), new System.Drawing.Point((int)sx, (int)sy));
                    // Edge from the previous vertex, then back to the first vertex saved in x2/y2,
                    // closing the outline.
                    _drawGraphics.DrawLine(niceLine, new System.Drawing.Point((int)sx, (int)sy), new System.Drawing.Point((int)x2, (int)y2));
                }

                count++;
                startPosition = startPosition + distance;
            }


        }

        /// <summary>
        /// Maps a value to a radius through piecewise-linear bands. At or below Min it gives
        /// nPosMin; between Min and Low, Low and Top, Top and Max, or Max and Max2 it interpolates
        /// between the matching radii. Anything left over, such as a value at or beyond Max2,
        /// unordered boundaries or NaN, gives nPosMax2. The point at that radius along angle rad
        /// from (marginLeft, marginTop) is written to x1/y1.
        /// </summary>
        private void GetPosValueDetail(int marginLeft, int marginTop, float sngValue, float sngBoundaryMin, float sngBoundaryLow, float sngBoundaryTop, float sngBoundaryMax, float sngBoundaryMax2, int nPosMin, int nPosLow, int nPosTop, int nPosMax, int nPosMax2, double rad, ref double x1, ref double y1)
        {
            int drawPos = 0;

            if (sngValue <= sngBoundaryMin)
            {
                drawPos = nPosMin;
            }
            else if ((sngValue > sngBoundaryMin) && (sngValue < sngBoundaryLow))
            {
                // Each interpolating branch runs only when its interval is non-empty, so the
                // denominator is always positive. Example: Min 10, Low 20, radii 30 and 60, value
                // 15 gives 30 + 5 * 30 / 10 = 45. The int cast truncates toward zero.
                drawPos = (int)(nPosMin + (sngValue - sngBoundaryMin) * (nPosLow - nPosMin) / (sngBoundaryLow - sngBoundaryMin));
            }
            else if (sngValue == sngBoundaryLow)
            {
                // Exact equality needs its own test because the neighbouring bands are open at
                // this end.
                drawPos = nPosLow;
            }
            else if ((sngValue > sngBoundaryLow) && (sngValue < sngBoundaryTop))
            {
                drawPos = (int)(nPosLow + (sngValue - sngBoundaryLow) * (nPosTop - nPosLow) / (sngBoundaryTop - sngBoundaryLow));
            }
            else if (sngValue == sngBoundaryTop)
            {
                drawPos = nPosTop;
            }
            else if ((sngValue > sngBoundaryTop) && (sngValue < sngBoundaryMax))
            {
                drawPos = (int)(nPosTop + (sngValue - sngBoundaryTop) * (nPosMax - nPosTop) / (sngBoundaryMax - sngBoundaryTop));
            }
            else if ((sngValue >= sngBoundaryMax) && (sngValue < sngBoundaryMax2))
            {
                // Unlike the bands above, this one is closed at its lower end, so a value exactly
                // at Max is interpolated and lands on nPosMax.
                drawPos = (int)(nPosMax + (sngValue - sngBoundaryMax) * (nPosMax2 - nPosMax) / (sngBoundaryMax2 - sngBoundaryMax));
            }
            else
            {
                drawPos = nPosMax2;
            }

            // Math.Round with zero digits uses banker's rounding by default, so 120.5 becomes 120
            // and 121.5 becomes 122. Example: centre (200, 300), drawPos 45 and rad -π/2 give
            // (200, 255).
            x1 = Math.Round(marginLeft + drawPos * Math.Cos(rad), 0);
            y1 = Math.Round(marginTop + drawPos * Math.Sin(rad), 0);

        }



        /// <summary>
        /// Turns a judgement digit into one of three radii: "3" gives nOver, "2" nOptimal and "1"
        /// nUnder. Any other text leaves drawPos at 0, putting the vertex on the centre. Example:
        /// centre (200, 300), digit "2", nOptimal 80 and angle -90 degrees give (200, 220).
        /// </summary>
        private void GetPosValue(string sJudgeValue, int nOver, int nOptimal, int nUnder, int marginLeft, int marginTop, double rad, ref double x1, ref double y1)
        {
            int drawPos = 0;

            if (sJudgeValue.Equals("3"))
            {
                drawPos = nOver;
            }
            else if (sJudgeValue.Equals("2"))
            {
                drawPos = nOptimal;
            }
            else if (sJudgeValue.Equals("1"))
            {
                drawPos = nUnder;
            }

            x1 = Math.Round(marginLeft + drawPos * Math.Cos(rad), 0);
            y1 = Math.Round(marginTop + drawPos * Math.Sin(rad), 0);
        }

        /// <summary>
        /// Grades sValue against integer bounds: within [sLow, sTop] inclusive gives "2", below
        /// gives "1", above gives "3". With bounds 90 and 110, 85.3 gives "1", 110 gives "2" and
        /// 110.1 gives "3". NaN fails all three tests and keeps the default "2"; non-numeric text,
        /// or a bound with a fraction, makes Parse throw.
        /// </summary>
        private string GetJudgeValue(string sValue, string sLow, string sTop)
        {
            string JudgeValue = "2"; // optimal default    
            if ((float.Parse(sValue) >= int.Parse(sLow)) && (float.Parse(sValue) <= int.Parse(sTop)))
            {
                JudgeValue = "2"; // optimal
            }
            else if (float.Parse(sValue) < int.Parse(sLow))
            {
                JudgeValue = "1"; // under
            }
            else if (float.Parse(sValue) > int.Parse(sTop))
            {
                JudgeValue = "3"; // over
            }

            return JudgeValue;
        }


        #region "Abdominal"
        /// <summary>
        /// Draws one text for the abdominal fat section, shifted horizontally by an offset chosen
        /// from the resolved whrlevel.
        /// </summary>
        internal void ParseNodeAdominalFatType(XmlNode adominalFatNode)
        {
            XmlAttributeCollection attributies = adominalFatNode.Attributes;

            if (attributies == null)
            {
                return;
            }

            int marginLeft = int.Parse(attributies["marginLeft"].Value);
            int marginTop = int.Parse(attributies["marginTop"].Value);


            // value and whrlevel are parsed with decimal.Parse before the zero check, so a missing
            // attribute or non-numeric resolved text throws even when nothing would be drawn.
            string sValue = ValueToString(string.Format("{{{{{0}}}}}", attributies["value"].Value));

            string sWHrLevel = ValueToString(string.Format("{{{{{0}}}}}", attributies["whrlevel"].Value));

            decimal value = decimal.Parse(sValue);
            decimal WHrlevel = decimal.Parse(sWHrLevel);

            // A value of exactly 0 draws nothing, and the boundary attributes below are then never
            // read.
            if (value == 0)
            {
                return;
            }



            decimal boundaryMin = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributies["boundary_low"].Value)));
            decimal boundaryMax = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributies["boundary_top"].Value)));
            decimal midBoundary = (boundaryMax - boundaryMin) / 2 + boundaryMin;

            // font
            Font textFont = CreateFont(attributies["font"].Value, attributies["textSize"].Value, attributies["textStyle"].Value);

            // text
            string text = attributies["text"].Value;


            // A whrlevel below 9 adds subcutaneousType to the left margin, and 9 or more adds
            // visceralType. Example: marginLeft 100, whrlevel 8 and subcutaneousType 40 give 140.
            // Both offsets must be integer text.
            if (WHrlevel < 9)
            {
                marginLeft = marginLeft + int.Parse(attributies["subcutaneousType"].Value);
            }
            else
            {
                marginLeft = marginLeft + int.Parse(attributies["visceralType"].Value);
            }

            // textAlignment tells MeasureString how to align the text around the adjusted point,
            // and DrawString uses the returned point as the text's upper-left corner.
            PointF point = MeasureString(marginLeft, marginTop, text, attributies["textAlignment"].Value, textFont);

            _drawGraphics.DrawString(text, textFont, new SolidBrush(Color.Black), point);
        }
        #endregion
    }
}
