/*
 * Draws body-composition radar charts and one positioned text label onto the shared _drawGraphics
 * surface, with each layout described by the attributes of an XML node. ParseNodeSpiderSLMType
 * places five points on one of three fixed rings. GetJudgeValue supplies a judge digit for each
 * vertex and GetPosValue turns that digit into a point, while the value labels go at fixed
 * positions. ParseNodeSpiderSLMTypeDetail reads five region values and a boundary set from
 * _analysis, and the GetPosValueDetail overloads turn each value into a radius by interpolating
 * between boundary radii. Both chart methods walk a pentagon clockwise from the top in 72-degree
 * steps, dotting each vertex, joining it to the previous one and finally closing the shape, while
 * ParseNodeAdominalFatType draws a single text item whose horizontal offset depends on a level
 * value.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Braledor.Util;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP
    {
        /// <summary>
        /// Draws a five-point radar shape whose vertex radii come from judge digits rather than
        /// from raw values. Every attribute read below is required: a missing one makes the
        /// collection indexer return null, and the following .Value or Int32.Parse then throws.
        /// </summary>
        private void ParseNodeSpiderSLMType(XmlNode SpiderTypeNode)
        {
            XmlAttributeCollection nodeAttributes = SpiderTypeNode.Attributes;

            // Non-element nodes such as text or comments have a null Attributes collection, so
            // they draw nothing.
            if (nodeAttributes == null) return;

            // value_type decides whether judge_value is used as read ("mbf") or is rebuilt from
            // the five percent attributes, and it also sets the horizontal shift of the labels.
            string strType = nodeAttributes["value_type"].Value;

            // marginLeft and marginTop are the chart centre. graphRad1, graphRad2 and graphRad3
            // are the radii for judge digits 1, 2 and 3, in that order, as passed to GetPosValue
            // below.
            int marginLeft = Int32.Parse(nodeAttributes["marginLeft"].Value);
            int marginTop = Int32.Parse(nodeAttributes["marginTop"].Value);
            int graphRad1 = Int32.Parse(nodeAttributes["graphRad1"].Value);
            int graphRad2 = Int32.Parse(nodeAttributes["graphRad2"].Value);
            int graphRad3 = Int32.Parse(nodeAttributes["graphRad3"].Value);
            // judge_resoluton holds comma-separated integers; only the first two parts are read,
            // as the low and top limits for GetJudgeValue.
            string judgeResoluton = nodeAttributes["judge_resoluton"].Value;
            // Each brace in the format string is doubled twice, so an attribute value X becomes
            // the text "{{X}}" before ValueToString resolves it; the five percent attributes below
            // are wrapped the same way.
            string judgeValue = ValueToString(string.Format("{{{{{0}}}}}", nodeAttributes["judge_value"].Value));
            string left_arm_percent = ValueToString(string.Format("{{{{{0}}}}}", nodeAttributes["left_arm_percent"].Value));
            string right_arm_percent = ValueToString(string.Format("{{{{{0}}}}}", nodeAttributes["right_arm_percent"].Value));
            string left_leg_percent = ValueToString(string.Format("{{{{{0}}}}}", nodeAttributes["left_leg_percent"].Value));
            string right_leg_percent = ValueToString(string.Format("{{{{{0}}}}}", nodeAttributes["right_leg_percent"].Value));
            string trunk_percent = ValueToString(string.Format("{{{{{0}}}}}", nodeAttributes["trunk_percent"].Value));

            // One font is built here and shared by all five labels.
            System.Drawing.Font textFont = CreateFont(nodeAttributes["font"].Value, nodeAttributes["textSize"].Value, nodeAttributes["textStyle"].Value);

            // The unit text is lower-cased and appended after each label value with a space.
            string unit = Common.UnitStringFromIsKgLb(_analysis.Machine.IsKgLb, _analysis.Machine.REGIONCODE).ToLower();
            // i counts only child nodes that have attributes, so comments or text nodes between
            // items do not shift which variable an item fills.
            int i = 0;
            string osArm = "";
            string osLeg = "";
            string osTbw = "";
            string osLeg2 = "";
            string osArm2 = "";
            // Items are read from the children of the node's first child; items after the fifth
            // are still read but stored nowhere.
            foreach (XmlNode node in SpiderTypeNode.FirstChild.ChildNodes)
            {
                XmlAttributeCollection itemNodeAttributes = node.Attributes;
                if(itemNodeAttributes != null)
                {
                    // The value attribute is required; its text is resolved through ValueToString
                    // before any rounding.
                    string strValue = itemNodeAttributes["value"].Value;
                    string strChangeValue = ValueToString(strValue);
                    // When the item has no round-off attribute, the indexer returns null and
                    // .Value throws NullReferenceException. The catch then leaves strValue as the
                    // raw value attribute, not the ValueToString result.
                    try
                    {
                        // round-off is parsed with the current culture and applied to the resolved
                        // text by ConvertFloatingPointData; the result is formatted back with the
                        // current culture.
                        double value = Double.Parse(itemNodeAttributes["round-off"].Value);
                        strValue = ConvertFloatingPointData(strChangeValue, value).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException)
                    {
                    }

                    // Items are assigned by position: item 0 goes to osArm, 1 to osLeg, 2 to
                    // osTbw, 3 to osLeg2 and 4 to osArm2.
                    if (i == 0)
                    {
                        osArm = strValue;
                    }
                    else if (i == 1)
                    {
                        osLeg = strValue;
                    }
                    else if (i == 2)
                    {
                        osTbw = strValue;
                    }
                    else if (i == 3)
                    {
                        osLeg2 = strValue;
                    }
                    else if (i == 4)
                    {
                        osArm2 = strValue;
                    }

                    i = i + 1;
                }
            }

            // xx1/yy1 hold the previous vertex so that each pass can draw a segment back to it,
            // and start_x/start_y keep the first vertex for the closing segment.
            double xx1 = 0, yy1 = 0;
            double rad;
            double interval;
            double start_x = 0, start_y = 0;
            // rad first holds pi to build the start and step angles, and is then reused as the
            // loop angle.
            rad = Math.PI;
            // Every connecting segment is drawn with this black, 2-unit-wide dashed pen.
            Pen myPen = new Pen(System.Drawing.Color.Black, 2);
            myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            
            //開始角度--------------
            double start = rad * (-90.0 / 180);

            // -90度の位置から１回り（360度）追加
            interval = rad * (72.0 / 180);

            // Vertex dots are rad_Num units wide. nDep is half of that (10 / 2 = 5), so each dot
            // is centred on its computed point.
            int rad_Num = 10;
            int nDep;
            nDep = rad_Num / 2;

            // i is reset here, so from now on it counts loop passes instead of child items.
            i = 0;

            // xPos3 shifts all five label positions horizontally: 335 units to the right for
            // "mbf", and not at all otherwise.
            int xPos3 = 0;

            // The comparison is case-sensitive: only lower-case "mbf" keeps judge_value as read,
            // and every other value_type, including "MBF", rebuilds it.
            if(strType.Equals("mbf"))
            {
                xPos3 = 335;
            }
            else
            {
                xPos3 = 0;
                // Builds five judge digits in the order left arm, right arm, left leg, right leg,
                // trunk. For example, judge_resoluton "90,110" with percents 85, 95, 100, 120 and
                // 105 gives "12232". The percent texts must be integers, because GetJudgeValue
                // uses Int32.Parse.
                judgeValue = 
                    GetJudgeValue(left_arm_percent, judgeResoluton.Split(',')[0], judgeResoluton.Split(',')[1]) +
                    GetJudgeValue(right_arm_percent, judgeResoluton.Split(',')[0], judgeResoluton.Split(',')[1]) +
                    GetJudgeValue(left_leg_percent, judgeResoluton.Split(',')[0], judgeResoluton.Split(',')[1]) +
                    GetJudgeValue(right_leg_percent, judgeResoluton.Split(',')[0], judgeResoluton.Split(',')[1]) +
                    GetJudgeValue(trunk_percent, judgeResoluton.Split(',')[0], judgeResoluton.Split(',')[1]);
            }

            // The angle starts at -90 degrees, which is straight up on a y-down surface, and grows
            // by 72 degrees per pass. The vertices therefore sit at -90, -18, 54, 126 and 198
            // degrees, going clockwise on screen. If floating-point steps allow a sixth pass at
            // the end angle, i is 5 there, no branch matches and nothing is drawn.
            for (rad = start; rad <= 2 * Math.PI + start; rad += interval)
            { 
                double xx, yy;

                xx = 0;
                yy = 0;

                // This is the top vertex. Substring(4, 1) needs judgeValue to have at least five
                // characters; when the string is rebuilt above, digit 4 is the trunk digit.
                if (i == 0)
                {
                    GetPosValue(judgeValue.Substring(4, 1), graphRad3, graphRad2, graphRad1, marginLeft, marginTop, rad, ref xx, ref yy);

                    // Label positions are fixed coordinates that do not use marginLeft or
                    // marginTop, so moving the chart centre leaves the labels in place.
                    _drawGraphics.DrawString(osArm2 + " " + unit, textFont,
                        new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.Point(xPos3 + 240, 1140));

                    _drawGraphics.FillEllipse(
                        new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                        new System.Drawing.RectangleF(new System.Drawing.Point((int)xx - nDep, (int)yy - nDep),
                            new System.Drawing.Size(rad_Num, rad_Num)));

                    // This first point is kept for the closing line drawn at i == 4.
                    start_x = xx;
                    start_y = yy;

                    xx1 = xx;
                    yy1 = yy;

                }
                else if (i == 1)
                {

                    // Upper-right vertex at -18 degrees: it uses judge digit 1 (right arm when
                    // rebuilt) and is labelled with osLeg.
                    GetPosValue(judgeValue.Substring(1, 1), graphRad3, graphRad2, graphRad1, marginLeft, marginTop, rad, ref xx, ref yy);
                    _drawGraphics.DrawString(osLeg + " " + unit, textFont,
                        new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.Point(xPos3 + 330, 1255));

                    _drawGraphics.FillEllipse(
                        new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                        new System.Drawing.RectangleF(new System.Drawing.Point((int)xx - nDep, (int)yy - nDep),
                            new System.Drawing.Size(rad_Num, rad_Num)));

                    // Joins this vertex to the previous one before xx1/yy1 are overwritten, so the
                    // order of these steps matters.
                    _drawGraphics.DrawLine(myPen,
                        new System.Drawing.Point((int)xx1, (int)yy1),
                        new System.Drawing.Point((int)xx, (int)yy));


                    xx1 = xx;
                    yy1 = yy;

                }
                else if (i == 2)
                {

                    // Lower-right vertex at 54 degrees: it uses judge digit 3 (right leg when
                    // rebuilt) and is labelled with osLeg2.
                    GetPosValue(judgeValue.Substring(3, 1), graphRad3, graphRad2, graphRad1, marginLeft, marginTop, rad, ref xx, ref yy);
                    _drawGraphics.DrawString(osLeg2 + " " + unit, textFont,
                        new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.Point(xPos3 + 290, 1385));

                    _drawGraphics.FillEllipse(
                        new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                        new System.Drawing.RectangleF(new System.Drawing.Point((int)xx - nDep, (int)yy - nDep),
                            new System.Drawing.Size(rad_Num, rad_Num)));

                    _drawGraphics.DrawLine(myPen,
                        new System.Drawing.Point((int)xx1, (int)yy1),
                        new System.Drawing.Point((int)xx, (int)yy));

                    xx1 = xx;
                    yy1 = yy;
                }
                else if (i == 3)
                {

                    // Lower-left vertex at 126 degrees: it uses judge digit 2 (left leg when
                    // rebuilt) and is labelled with osTbw.
                    GetPosValue(judgeValue.Substring(2, 1), graphRad3, graphRad2, graphRad1, marginLeft, marginTop, rad, ref xx, ref yy);
                    _drawGraphics.DrawString(osTbw + " " + unit, textFont,
                        new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.Point(xPos3 + 100, 1385));

                    _drawGraphics.FillEllipse(
                        new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                        new System.Drawing.RectangleF(new System.Drawing.Point((int)xx - nDep, (int)yy - nDep),
                            new System.Drawing.Size(rad_Num, rad_Num)));

                    _drawGraphics.DrawLine(myPen,
                        new System.Drawing.Point((int)xx1, (int)yy1),
                        new System.Drawing.Point((int)xx, (int)yy));

                    xx1 = xx;
                    yy1 = yy;

                }
                else if (i == 4)
                {

                    // Upper-left vertex at 198 degrees: it uses judge digit 0 (left arm when
                    // rebuilt) and is labelled with osArm.
                    GetPosValue(judgeValue.Substring(0, 1), graphRad3, graphRad2, graphRad1, marginLeft, marginTop, rad, ref xx, ref yy);

                    _drawGraphics.DrawString(osArm + " " + unit, textFont,
                        new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.Point(xPos3 + 50, 1255));

                    _drawGraphics.FillEllipse(
                        new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                        new System.Drawing.RectangleF(new System.Drawing.Point((int)xx - nDep, (int)yy - nDep),
                            new System.Drawing.Size(rad_Num, rad_Num)));

                    _drawGraphics.DrawLine(myPen,
                        new System.Drawing.Point((int)xx1, (int)yy1),
                        new System.Drawing.Point((int)xx, (int)yy));


                    // Closes the pentagon by joining the last vertex back to the first one saved
                    // at i == 0.
                    _drawGraphics.DrawLine(myPen,
                        new System.Drawing.Point((int)xx, (int)yy),
                        new System.Drawing.Point((int)start_x, (int)start_y));

                }

                i = i + 1;
            }
        }

        /// <summary>
        /// Converts a judge digit into a point on a ring around (marginLeft, marginTop): "3" uses
        /// nOver, "2" uses nOptimal and "1" uses nUnder. Any other text leaves the radius at 0, so
        /// the point falls on the centre. For example, centre (400, 300) with radius 100 at rad
        /// -π/2 gives (400, 200).
        /// </summary>
        private void GetPosValue(string sJudgeValue, int nOver, int nOptimal, int nUnder, int marginLeft, int marginTop, double rad, ref double x1, ref double y1)
        {
            int nPos = 0;
            if (sJudgeValue.Equals("3"))
            {
                nPos = nOver;
            }
            else if (sJudgeValue.Equals("2"))
            {
                nPos = nOptimal;
            }
            else if (sJudgeValue.Equals("1"))
            {
                nPos = nUnder;
            }

            // Coordinates are rounded to whole units here, and the callers' int casts then drop
            // the fractional part.
            x1 = Math.Round((marginLeft + nPos * Math.Cos(rad)), 0);
            y1 = Math.Round((marginTop + nPos * Math.Sin(rad)), 0);
        }

        /// <summary>
        /// Draws a radar polygon whose radii are interpolated from measured region values against
        /// boundaries in _analysis. value_type chooses which values and boundaries are used, and
        /// line_type chooses dashed or solid edges.
        /// </summary>
        private void ParseNodeSpiderSLMTypeDetail(XmlNode SpiderTypeNode)
        {
            XmlAttributeCollection nodeAttributes = SpiderTypeNode.Attributes;

            if (nodeAttributes == null) return;

            string strType = nodeAttributes["value_type"].Value;
            string strLineType = nodeAttributes["line_type"].Value;

            int marginLeft = Int32.Parse(nodeAttributes["marginLeft"].Value);
            int marginTop = Int32.Parse(nodeAttributes["marginTop"].Value);
            // The four graphRad attributes are the radii that the Min, Low, Top and Max boundaries
            // map to.
            int graphRadMin = Int32.Parse(nodeAttributes["graphRadMin"].Value);
            int graphRadLow = Int32.Parse(nodeAttributes["graphRadLow"].Value);
            int graphRadTop = Int32.Parse(nodeAttributes["graphRadTop"].Value);
            int graphRadMax = Int32.Parse(nodeAttributes["graphRadMax"].Value);
            int graphRadMax2 = 0;
            // graphRadMax2 is the fifth radius, used only by the EDEMA overload. Any failure to
            // read or parse it, including a missing attribute, leaves it at 0.
            try
            {
                graphRadMax2 = Int32.Parse(nodeAttributes["graphRadMax2"].Value);
            }
            catch {
                graphRadMax2 = 0;
            }

            string unit = Common.UnitStringFromIsKgLb(_analysis.Machine.IsKgLb, _analysis.Machine.REGIONCODE).ToLower();
            int i = 0;

            // Everything starts at 0. A value_type that matches none of the branches below
            // therefore leaves all values at 0, and the method returns before drawing.
            float fArmLeftValue = 0;
            float fArmRightValue = 0;
            float fLegLeftValue = 0;
            float fLegRightValue = 0;
            float fTrunkValue = 0;
            float fArmBoundaryMin = 0;
            float fArmBoundaryLow = 0;
            float fArmBoundaryTop = 0;
            float fArmBoundaryMax = 0;
            float fArmBoundaryMax2 = 0;
            float fLegBoundaryMin = 0;
            float fLegBoundaryLow = 0;
            float fLegBoundaryTop = 0;
            float fLegBoundaryMax = 0;
            float fLegBoundaryMax2 = 0;
            float fTrunkBoundaryMin = 0;
            float fTrunkBoundaryLow = 0;
            float fTrunkBoundaryTop = 0;
            float fTrunkBoundaryMax = 0;
            float fTrunkBoundaryMax2 = 0;

            // SLM takes the region values and all boundaries from MuscleMass; the Max2 boundaries
            // stay 0 because only EDEMA uses them.
            if (strType.Equals("SLM"))
            {
                fArmLeftValue = (float)_analysis.MuscleMass.ArmLeftValue;
                fArmRightValue = (float)_analysis.MuscleMass.ArmRightValue;
                fLegLeftValue = (float)_analysis.MuscleMass.LegLeftValue;
                fLegRightValue = (float)_analysis.MuscleMass.LegRightValue;
                fTrunkValue = (float)_analysis.MuscleMass.TrunkValue;

                fArmBoundaryMin = (float)_analysis.MuscleMass.ArmBoundaryMin;
                fArmBoundaryLow = (float)_analysis.MuscleMass.ArmBoundaryLow;
                fArmBoundaryTop = (float)_analysis.MuscleMass.ArmBoundaryTop;
                fArmBoundaryMax = (float)_analysis.MuscleMass.ArmBoundaryMax;
                fLegBoundaryMin = (float)_analysis.MuscleMass.LegBoundaryMin;
                fLegBoundaryLow = (float)_analysis.MuscleMass.LegBoundaryLow;
                fLegBoundaryTop = (float)_analysis.MuscleMass.LegBoundaryTop;
                fLegBoundaryMax = (float)_analysis.MuscleMass.LegBoundaryMax;
                fTrunkBoundaryMin = (float)_analysis.MuscleMass.TrunkBoundaryMin;
                fTrunkBoundaryLow = (float)_analysis.MuscleMass.TrunkBoundaryLow;
                fTrunkBoundaryTop = (float)_analysis.MuscleMass.TrunkBoundaryTop;
                fTrunkBoundaryMax = (float)_analysis.MuscleMass.TrunkBoundaryMax;

            }
            else if (strType.Equals("SLM_WT"))
            {
                // SLM_WT uses the same muscle-mass region values as SLM but compares them against
                // the MuscleMassWT boundary set.
                fArmLeftValue = (float)_analysis.MuscleMass.ArmLeftValue;
                fArmRightValue = (float)_analysis.MuscleMass.ArmRightValue;
                fLegLeftValue = (float)_analysis.MuscleMass.LegLeftValue;
                fLegRightValue = (float)_analysis.MuscleMass.LegRightValue;
                fTrunkValue = (float)_analysis.MuscleMass.TrunkValue;

                fArmBoundaryMin = (float)_analysis.MuscleMassWT.ArmBoundaryMin;
                fArmBoundaryLow = (float)_analysis.MuscleMassWT.ArmBoundaryLow;
                fArmBoundaryTop = (float)_analysis.MuscleMassWT.ArmBoundaryTop;
                fArmBoundaryMax = (float)_analysis.MuscleMassWT.ArmBoundaryMax;
                fLegBoundaryMin = (float)_analysis.MuscleMassWT.LegBoundaryMin;
                fLegBoundaryLow = (float)_analysis.MuscleMassWT.LegBoundaryLow;
                fLegBoundaryTop = (float)_analysis.MuscleMassWT.LegBoundaryTop;
                fLegBoundaryMax = (float)_analysis.MuscleMassWT.LegBoundaryMax;
                fTrunkBoundaryMin = (float)_analysis.MuscleMassWT.TrunkBoundaryMin;
                fTrunkBoundaryLow = (float)_analysis.MuscleMassWT.TrunkBoundaryLow;
                fTrunkBoundaryTop = (float)_analysis.MuscleMassWT.TrunkBoundaryTop;
                fTrunkBoundaryMax = (float)_analysis.MuscleMassWT.TrunkBoundaryMax;
            }
            else if (strType.Equals("MBF"))
            {
                // MBF takes both the values and the boundaries from BodyFatMass.
                fArmLeftValue = (float)_analysis.BodyFatMass.ArmLeftValue;
                fArmRightValue = (float)_analysis.BodyFatMass.ArmRightValue;
                fLegLeftValue = (float)_analysis.BodyFatMass.LegLeftValue;
                fLegRightValue = (float)_analysis.BodyFatMass.LegRightValue;
                fTrunkValue = (float)_analysis.BodyFatMass.TrunkValue;

                fArmBoundaryMin = (float)_analysis.BodyFatMass.ArmBoundaryMin;
                fArmBoundaryLow = (float)_analysis.BodyFatMass.ArmBoundaryLow;
                fArmBoundaryTop = (float)_analysis.BodyFatMass.ArmBoundaryTop;
                fArmBoundaryMax = (float)_analysis.BodyFatMass.ArmBoundaryMax;
                fLegBoundaryMin = (float)_analysis.BodyFatMass.LegBoundaryMin;
                fLegBoundaryLow = (float)_analysis.BodyFatMass.LegBoundaryLow;
                fLegBoundaryTop = (float)_analysis.BodyFatMass.LegBoundaryTop;
                fLegBoundaryMax = (float)_analysis.BodyFatMass.LegBoundaryMax;
                fTrunkBoundaryMin = (float)_analysis.BodyFatMass.TrunkBoundaryMin;
                fTrunkBoundaryLow = (float)_analysis.BodyFatMass.TrunkBoundaryLow;
                fTrunkBoundaryTop = (float)_analysis.BodyFatMass.TrunkBoundaryTop;
                fTrunkBoundaryMax = (float)_analysis.BodyFatMass.TrunkBoundaryMax;
            }
            else if (strType.Equals("EDEMA"))
            {
                // EDEMA uses one shared boundary set for arms, legs and trunk, with five levels
                // mapped as BoundaryMin, GradeLow, GradeTop, BoundaryTop and BoundaryMax.
                fArmLeftValue = (float)_analysis.Edema.ArmLeftValue;
                fArmRightValue = (float)_analysis.Edema.ArmRightValue;
                fLegLeftValue = (float)_analysis.Edema.LegLeftValue;
                fLegRightValue = (float)_analysis.Edema.LegRightValue;
                fTrunkValue = (float)_analysis.Edema.TrunkValue;

                fArmBoundaryMin = (float)_analysis.Edema.BoundaryMin;
                fArmBoundaryLow = (float)_analysis.Edema.GradeLow;
                fArmBoundaryTop = (float)_analysis.Edema.GradeTop;
                fArmBoundaryMax = (float)_analysis.Edema.BoundaryTop;
                fArmBoundaryMax2 = (float)_analysis.Edema.BoundaryMax;

                fLegBoundaryMin = (float)_analysis.Edema.BoundaryMin;
                fLegBoundaryLow = (float)_analysis.Edema.GradeLow;
                fLegBoundaryTop = (float)_analysis.Edema.GradeTop;
                fLegBoundaryMax = (float)_analysis.Edema.BoundaryTop;
                fLegBoundaryMax2 = (float)_analysis.Edema.BoundaryMax;

                fTrunkBoundaryMin = (float)_analysis.Edema.BoundaryMin;
                fTrunkBoundaryLow = (float)_analysis.Edema.GradeLow;
                fTrunkBoundaryTop = (float)_analysis.Edema.GradeTop;
                fTrunkBoundaryMax = (float)_analysis.Edema.BoundaryTop;
                fTrunkBoundaryMax2 = (float)_analysis.Edema.BoundaryMax;

                // Any boundary above 100 is divided by 1000, so 380 becomes 0.38; the region
                // values themselves are not rescaled.
                if ((fArmBoundaryMin > 100)) fArmBoundaryMin = fArmBoundaryMin / 1000;
                if ((fArmBoundaryLow > 100)) fArmBoundaryLow = fArmBoundaryLow / 1000;
                if ((fArmBoundaryTop > 100)) fArmBoundaryTop = fArmBoundaryTop / 1000;
                if ((fArmBoundaryMax > 100)) fArmBoundaryMax = fArmBoundaryMax / 1000;
                if ((fArmBoundaryMax2 > 100)) fArmBoundaryMax2 = fArmBoundaryMax2 / 1000;

                if ((fLegBoundaryMin > 100)) fLegBoundaryMin = fLegBoundaryMin / 1000;
                if ((fLegBoundaryLow > 100)) fLegBoundaryLow = fLegBoundaryLow / 1000;
                if ((fLegBoundaryTop > 100)) fLegBoundaryTop = fLegBoundaryTop / 1000;
                if ((fLegBoundaryMax > 100)) fLegBoundaryMax = fLegBoundaryMax / 1000;
                if ((fLegBoundaryMax2 > 100)) fLegBoundaryMax2 = fLegBoundaryMax2 / 1000;

                if ((fTrunkBoundaryMin > 100)) fTrunkBoundaryMin = fTrunkBoundaryMin / 1000;
                if ((fTrunkBoundaryLow > 100)) fTrunkBoundaryLow = fTrunkBoundaryLow / 1000;
                if ((fTrunkBoundaryTop > 100)) fTrunkBoundaryTop = fTrunkBoundaryTop / 1000;
                if ((fTrunkBoundaryMax > 100)) fTrunkBoundaryMax = fTrunkBoundaryMax / 1000;
                if ((fTrunkBoundaryMax2 > 100)) fTrunkBoundaryMax2 = fTrunkBoundaryMax2 / 1000;
            }

            // If all five region values are exactly zero, nothing is drawn, not even the origin
            // dot.
            if ((fArmLeftValue == (float)0) && (fArmRightValue == (float)0) && (fLegLeftValue == (float)0) && (fLegRightValue == (float)0) && (fTrunkValue == (float)0)) return;

            double xx1 = 0, yy1 = 0;
            double rad;
            double interval;
            double xx2 = 0, yy2 = 0;

            System.Drawing.Pen myPen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
            // Only the exact text "DOT" gives dashed edges; any other line_type is drawn solid.
            if (strLineType.Equals("DOT"))
            {
                myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            }
            else
            {
                myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            }

            //開始角度--------------
            rad = Math.PI;


            double start = rad * (-90.0 / 180);

            // -90度の位置から１回り（360度）追加
            interval = rad * (72.0 / 180);

            // rad_Num 7 with integer division gives nDep 3, so each dot spans from 3 units left of
            // and above the point to 4 units right of and below it.
            int rad_Num = 7;
            int nDep;

            nDep = rad_Num / 2;

            i = 0;


            // Uses the same five angles as ParseNodeSpiderSLMType: trunk at the top, then right
            // arm, right leg, left leg and left arm clockwise. Each pass also paints a 2-unit dot
            // at the centre.
            for (rad = start; rad <= 2 * Math.PI + start; rad += interval)
            {
                //グラフの原点
                this._drawGraphics.FillEllipse(
                    new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                    new System.Drawing.RectangleF(new System.Drawing.Point((int)marginLeft - 1, (int)marginTop - 1), new System.Drawing.Size(2, 2)));


                nDep = rad_Num / 2;

                double xx, yy;

                {
                    xx = 0;
                    yy = 0;

                    // The top vertex is stored twice: in xx1/yy1 for the next segment and in
                    // xx2/yy2 for the closing segment at i == 4.
                    if (i == 0)
                    {
                        // EDEMA uses the five-boundary overload, so values between its fourth and
                        // fifth boundaries are interpolated toward graphRadMax2; other types use
                        // the four-boundary version.
                        if (strType.Equals("EDEMA"))
                        {
                            GetPosValueDetail(marginLeft, marginTop, fTrunkValue, fTrunkBoundaryMin, fTrunkBoundaryLow,
                            fTrunkBoundaryTop, fTrunkBoundaryMax, fTrunkBoundaryMax2,
                            graphRadMin, graphRadLow, graphRadTop, graphRadMax, graphRadMax2, rad, ref xx, ref yy);
                        }
                        else
                        {
                            GetPosValueDetail(marginLeft, marginTop, fTrunkValue, fTrunkBoundaryMin, fTrunkBoundaryLow,
                            fTrunkBoundaryTop, fTrunkBoundaryMax, graphRadMin, graphRadLow, graphRadTop, graphRadMax, rad, ref xx, ref yy);
                        }
                        
                        this._drawGraphics.FillEllipse(
                            new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                            new System.Drawing.RectangleF(new System.Drawing.Point((int)xx - nDep, (int)yy - nDep),
                                new System.Drawing.Size(rad_Num, rad_Num)));

                        xx2 = xx;
                        yy2 = yy;

                        xx1 = xx;
                        yy1 = yy;

                    }
                    else if (i == 1)
                    {

                        // Right arm at -18 degrees, joined to the trunk vertex.
                        if (strType.Equals("EDEMA"))
                        {
                            GetPosValueDetail(marginLeft, marginTop, fArmRightValue, fArmBoundaryMin, fArmBoundaryLow,
                                fArmBoundaryTop, fArmBoundaryMax, fArmBoundaryMax2,
                                graphRadMin, graphRadLow, graphRadTop, graphRadMax, graphRadMax2, rad, ref xx, ref yy);
                        }
                        else
                        {
                            GetPosValueDetail(marginLeft, marginTop, fArmRightValue, fArmBoundaryMin, fArmBoundaryLow,
                                fArmBoundaryTop, fArmBoundaryMax, graphRadMin, graphRadLow, graphRadTop, graphRadMax, rad, ref xx, ref yy);
                        }
                        

                        this._drawGraphics.FillEllipse(
                            new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                            new System.Drawing.RectangleF(new System.Drawing.Point((int)xx - nDep, (int)yy - nDep),
                                new System.Drawing.Size(rad_Num, rad_Num)));

                        this._drawGraphics.DrawLine(myPen,
                            new System.Drawing.Point((int)xx1, (int)yy1),
                            new System.Drawing.Point((int)xx, (int)yy));


                        xx1 = xx;
                        yy1 = yy;

                    }
                    else if (i == 2)
                    {

                        // Right leg at 54 degrees, joined to the right arm vertex.
                        if (strType.Equals("EDEMA"))
                        {
                            GetPosValueDetail(marginLeft, marginTop, fLegRightValue, fLegBoundaryMin, fLegBoundaryLow,
                                fLegBoundaryTop, fLegBoundaryMax, fLegBoundaryMax2,
                                graphRadMin, graphRadLow, graphRadTop, graphRadMax, graphRadMax2, rad, ref xx, ref yy);
                        }
                        else
                        {
                            GetPosValueDetail(marginLeft, marginTop, fLegRightValue, fLegBoundaryMin, fLegBoundaryLow,
                                fLegBoundaryTop, fLegBoundaryMax, graphRadMin, graphRadLow, graphRadTop, graphRadMax, rad, ref xx, ref yy);
                        }
                        

                        this._drawGraphics.FillEllipse(
                            new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                            new System.Drawing.RectangleF(new System.Drawing.Point((int)xx - nDep, (int)yy - nDep),
                                new System.Drawing.Size(rad_Num, rad_Num)));

                        this._drawGraphics.DrawLine(myPen,
                            new System.Drawing.Point((int)xx1, (int)yy1),
                            new System.Drawing.Point((int)xx, (int)yy));


                        xx1 = xx;
                        yy1 = yy;

                    }
                    else if (i == 3)
                    {
                        // Left leg at 126 degrees, joined to the right leg vertex.
                        if (strType.Equals("EDEMA"))
                        {
                            GetPosValueDetail(marginLeft, marginTop, fLegLeftValue, fLegBoundaryMin, fLegBoundaryLow,
                                fLegBoundaryTop, fLegBoundaryMax, fLegBoundaryMax2,
                                graphRadMin, graphRadLow, graphRadTop, graphRadMax, graphRadMax2, rad, ref xx, ref yy);
                        }
                        else
                        {
                            GetPosValueDetail(marginLeft, marginTop, fLegLeftValue, fLegBoundaryMin, fLegBoundaryLow,
                                fLegBoundaryTop, fLegBoundaryMax, graphRadMin, graphRadLow, graphRadTop, graphRadMax, rad, ref xx, ref yy);
                        }
                        

                        this._drawGraphics.FillEllipse(
                            new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                            new System.Drawing.RectangleF(new System.Drawing.Point((int)xx - nDep, (int)yy - nDep),
                                new System.Drawing.Size(rad_Num, rad_Num)));

                        this._drawGraphics.DrawLine(myPen,
                            new System.Drawing.Point((int)xx1, (int)yy1),
                            new System.Drawing.Point((int)xx, (int)yy));

                        xx1 = xx;
                        yy1 = yy;

                    }
                    else if (i == 4)
                    {

                        // Left arm at 198 degrees. After its segment from the left leg, the shape
                        // is closed back to the trunk vertex kept in xx2/yy2.
                        if (strType.Equals("EDEMA"))
                        {
                            GetPosValueDetail(marginLeft, marginTop, fArmLeftValue, fArmBoundaryMin, fArmBoundaryLow,
                                fArmBoundaryTop, fArmBoundaryMax, fArmBoundaryMax2,
                                graphRadMin, graphRadLow, graphRadTop, graphRadMax, graphRadMax2, rad, ref xx, ref yy);
                        }
                        else
                        {
                            GetPosValueDetail(marginLeft, marginTop, fArmLeftValue, fArmBoundaryMin, fArmBoundaryLow,
                                fArmBoundaryTop, fArmBoundaryMax, graphRadMin, graphRadLow, graphRadTop, graphRadMax, rad, ref xx, ref yy);
                        }
                        

                        this._drawGraphics.FillEllipse(
                            new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                            new System.Drawing.RectangleF(new System.Drawing.Point((int)xx - nDep, (int)yy - nDep),
                                new System.Drawing.Size(rad_Num, rad_Num)));

                        this._drawGraphics.DrawLine(myPen,
                            new System.Drawing.Point((int)xx1, (int)yy1),
                            new System.Drawing.Point((int)xx, (int)yy));


                        this._drawGraphics.DrawLine(myPen,
                            new System.Drawing.Point((int)xx, (int)yy),
                            new System.Drawing.Point((int)xx2, (int)yy2));

                    }

                    i = i + 1;
                }
            }
        }

        /// <summary>
        /// Maps a value to a radius by straight-line interpolation between four boundary/radius
        /// pairs, clamping to nPosMin at or below the lowest boundary and to nPosMax at or above
        /// the highest. It then places that radius at angle rad around the centre. Example:
        /// boundaries 10, 20, 30, 40 with radii 20, 50, 80, 110 and value 25 give 50 + 5 × 30 / 10
        /// = 65.
        /// </summary>
        private void GetPosValueDetail(int marginLeft, int marginTop, float sngValue, 
            float sngBoundaryMin, float sngBoundaryLow, float sngBoundaryTop, float sngBoundaryMax, 
            int nPosMin, int nPosLow, int nPosTop, int nPosMax, 
            double rad, ref double x1, ref double y1)
        {
            int nPos = 0;

            
            // Each interpolation branch runs only when the value lies strictly between its two
            // boundaries, so its divisor is always positive. When boundaries coincide or are out
            // of order, an earlier comparison takes the value first, so no division by zero
            // occurs.
            if(sngValue <= sngBoundaryMin)
            {
                nPos = nPosMin;
            }
            else if(sngValue < sngBoundaryLow)
            {
                // The int cast drops the fraction, so a computed 65.9 becomes 65.
                nPos = (int)(nPosMin + ((sngValue - sngBoundaryMin) * (nPosLow - nPosMin) / (sngBoundaryLow - sngBoundaryMin)));
            }
            else if(sngValue == sngBoundaryLow)
            {
                nPos = nPosLow;
            }
            else if(sngValue < sngBoundaryTop)
            {
                nPos = (int)(nPosLow + ((sngValue - sngBoundaryLow) * (nPosTop - nPosLow) / (sngBoundaryTop - sngBoundaryLow)));
            }
            else if(sngValue == sngBoundaryTop)
            {
                nPos = nPosTop;
            }
            else if(sngValue < sngBoundaryMax)
            {
                nPos = (int)(nPosTop + ((sngValue - sngBoundaryTop) * (nPosMax - nPosTop) / (sngBoundaryMax - sngBoundaryTop)));
            }
            else
            {
                // Values at or above sngBoundaryMax land here. So does NaN, which fails every
                // comparison above.
                nPos = nPosMax;
            }


            x1 = Math.Round((marginLeft + nPos * Math.Cos(rad)), 0);
            y1 = Math.Round((marginTop + nPos * Math.Sin(rad)), 0);
        }

        /// <summary>
        /// Uses the same interpolation as the four-boundary overload, plus a fifth segment that
        /// maps sngBoundaryMax..sngBoundaryMax2 onto nPosMax..nPosMax2. Example: Max 40, Max2 50,
        /// radii 110 and 140, value 45 gives 110 + 5 × 30 / 10 = 125.
        /// </summary>
        private void GetPosValueDetail(int marginLeft, int marginTop, float sngValue,
            float sngBoundaryMin, float sngBoundaryLow, float sngBoundaryTop, float sngBoundaryMax, float sngBoundaryMax2,
            int nPosMin, int nPosLow, int nPosTop, int nPosMax, int nPosMax2,
            double rad, ref double x1, ref double y1)
        {
            int nPos = 0;
            
            if (sngValue <= sngBoundaryMin)
            {
                nPos = nPosMin;
            }
            else if (sngValue < sngBoundaryLow)
            {
                nPos = (int)(nPosMin + ((sngValue - sngBoundaryMin) * (nPosLow - nPosMin) / (sngBoundaryLow - sngBoundaryMin)));
            }
            else if (sngValue == sngBoundaryLow)
            {
                nPos = nPosLow;
            }
            else if (sngValue < sngBoundaryTop)
            {
                nPos = (int)(nPosLow + ((sngValue - sngBoundaryLow) * (nPosTop - nPosLow) / (sngBoundaryTop - sngBoundaryLow)));
            }
            else if (sngValue == sngBoundaryTop)
            {
                nPos = nPosTop;
            }
            else if (sngValue < sngBoundaryMax)
            {
                nPos = (int)(nPosTop + ((sngValue - sngBoundaryTop) * (nPosMax - nPosTop) / (sngBoundaryMax - sngBoundaryTop)));
            }
            else if (sngValue < sngBoundaryMax2)
            {
                // This branch is reached only when sngBoundaryMax <= value < sngBoundaryMax2; a
                // value exactly equal to sngBoundaryMax gives nPosMax.
                nPos = (int)(nPosMax + ((sngValue - sngBoundaryMax) * (nPosMax2 - nPosMax) / (sngBoundaryMax2 - sngBoundaryMax)));
            }
            else
            {
                // Only values at or above sngBoundaryMax2, or NaN, clamp to nPosMax2.
                nPos = nPosMax2;
            }


            x1 = Math.Round((marginLeft + nPos * Math.Cos(rad)), 0);
            y1 = Math.Round((marginTop + nPos * Math.Sin(rad)), 0);
        }


        /// <summary>
        /// Classifies an integer against the inclusive range [sLow, sTop]: "1" below, "2" inside,
        /// "3" above. With limits 90 and 110, both 90 and 110 give "2", 89 gives "1" and 111 gives
        /// "3". All three strings go through Int32.Parse, so text such as "95.5" throws
        /// FormatException.
        /// </summary>
        private string GetJudgeValue(string sValue, string sLow, string sTop)
        {
            string value = "2";
            if (Int32.Parse(sValue) >= Int32.Parse(sLow) && Int32.Parse(sValue) <= Int32.Parse(sTop))
            {
                value = "2";
            }
            else if (Int32.Parse(sValue) < Int32.Parse(sLow))
            {
                value = "1";
            }
            else if (Int32.Parse(sValue) > Int32.Parse(sTop))
            {
                value = "3";
            }

            return value;
        }

       
        /// <summary>
        /// Draws one text item for abdominal fat, shifted horizontally by one of two attribute
        /// offsets depending on the level value. Nothing is drawn when the fat value resolves to
        /// zero.
        /// </summary>
        private void ParseNodeAdominalFatType(XmlNode adominalFatNode)
        {
            XmlAttributeCollection nodeAttributes = adominalFatNode.Attributes;

            if (nodeAttributes == null) return;

            int marginLeft = Int32.Parse(nodeAttributes["marginLeft"].Value);
            int marginTop = Int32.Parse(nodeAttributes["marginTop"].Value);

            
            // value and whrlevel are wrapped as "{{name}}" placeholders, resolved by ValueToString
            // and parsed as decimals with the current culture; text that does not parse throws.
            decimal fat = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", nodeAttributes["value"].Value)));
            decimal whr = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", nodeAttributes["whrlevel"].Value)));

            // A zero value returns before the boundary, font and text attributes are read.
            if (fat == 0) return;

            decimal boundaryLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", nodeAttributes["boundary_low"].Value)));
            decimal boundaryTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", nodeAttributes["boundary_top"].Value)));
            decimal boundaryMid = (boundaryTop - boundaryLow) / 2 + boundaryLow ;

            System.Drawing.Font textFont = CreateFont(nodeAttributes["font"].Value, nodeAttributes["textSize"].Value, nodeAttributes["textStyle"].Value);
            // The text attribute is drawn as written; it is not passed through ValueToString.
            string strText = nodeAttributes["text"].Value;




            // A whr below 9 adds the subcutaneousType offset to marginLeft, and 9 or more adds
            // visceralType. For example, whr 8.5 with subcutaneousType 40 moves a marginLeft of
            // 100 to 140.
            if (whr < 9)
            {
                marginLeft += Int32.Parse(nodeAttributes["subcutaneousType"].Value);
            }
            else
            {
                marginLeft += Int32.Parse(nodeAttributes["visceralType"].Value);
            }
            // MeasureString receives the shifted left margin, the text, the textAlignment
            // attribute and the font, and the point it returns is used as the drawing origin.
            System.Drawing.PointF point = MeasureString(marginLeft, marginTop, strText, nodeAttributes["textAlignment"].Value, textFont);
            _drawGraphics.DrawString(strText, textFont, new System.Drawing.SolidBrush(System.Drawing.Color.Black), point);
        }

    }
}
