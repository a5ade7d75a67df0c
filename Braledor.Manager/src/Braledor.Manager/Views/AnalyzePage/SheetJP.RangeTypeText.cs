/*
 * Turns XML layout nodes for an analysis sheet into text drawn on `_drawGraphics`, using the
 * measurement data held in `_analysis`. Each method takes one node and reads its attributes:
 * `font`, `textSize`, `textStyle`, `marginLeft`, `marginTop` and `textAlignment` set how the text
 * looks and where it goes. Placeholder strings are resolved through `ValueToString`, and the font
 * and position are built with `CreateFont` and `MeasureString`. Range nodes draw one of several
 * labels (under, standard, boundary, over) chosen by grade or by thresholds. Text nodes fill the
 * positional placeholders of a `text` format with values from their child nodes.
 * `ParseNodeWaistMeasurement` builds a `text` attribute on the node first and then hands the node
 * to `ParseNodeText`, so that attribute must exist before `ParseNodeText` formats it.
 */
using System.Xml;
using System.Windows;
using System;
using Braledor.Api.Model;
using System.Collections.Generic;
using System.Resources;
using System.Globalization;
using Braledor.Util;
using System.Drawing;
using Braledor.Io;
using System.Drawing.Printing;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// analysis sheet JP class
    /// </summary>
    public partial class SheetJP
    {
        #region Parse

        /// <summary>
        /// Parse the schema node waist measurement
        /// </summary>
        /// <param name="waistMeasurementNode"></param>
        private void ParseNodeWaistMeasurement(XmlNode waistMeasurementNode)
        {
            // Labels live in the attributes. A node that has no attribute collection (a
            // non-element node) yields nothing.
            XmlAttributeCollection attributeCollection = waistMeasurementNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }

            // node WaistMeasurement.FirstChild is text nodes.
            XmlNode textNode = waistMeasurementNode.FirstChild.FirstChild;
            // The measured value sits on the first node inside the wrapper child. When that inner
            // node is absent, the method returns without adding a label or drawing.
            if (textNode == null)
            {
                return;
            }

            // Parameter value
            string pvalue = ValueToString(textNode.Attributes["value"].Value);
            // Only the two spellings "0" and "0.0" of the resolved value count as a zero
            // measurement. In that case no label is built and `ParseNodeText` is never called, so
            // nothing at all is drawn for the node.
            if (pvalue == "0" || pvalue == "0.0")
            {
                return;
            }

            // variable name of general, male, female
            string strGeneral = string.Empty;

            // Store the display string
            XmlAttribute confirming = _xmlReader.CreateAttribute("text");
            // `general` is optional. When it is missing the indexer yields null and the `.Value`
            // access throws. The catch leaves `strGeneral` empty, and the gender-specific branch
            // below then picks the label.
            try
            {
                strGeneral = ValueToString(attributeCollection["general"].Value);
            }
            catch (Exception)
            {
                // do nothing
            }

            // A positive `WAISTLIMIT` makes the label come from the limit itself. A limit of zero
            // or less falls back to the `male` or `female` attribute.
            if (_analysis.WAISTLIMIT > 0)
            {
                string strwaistlimit = string.Empty;

                // With "border_unit", the default text of the limit is compared with four fixed
                // values. A match gives the "以下" (at or below) suffix, and any other limit gives
                // "未満" (below).
                if (strGeneral.Equals("border_unit"))
                {
                    if (_analysis.WAISTLIMIT.ToString().Equals("102") || _analysis.WAISTLIMIT.ToString().Equals("88") || _analysis.WAISTLIMIT.ToString().Equals("40") || _analysis.WAISTLIMIT.ToString().Equals("35"))
                    {
                        strwaistlimit = "000cm 以下";
                    }

                    else
                    {
                        strwaistlimit = "000cm 未満";
                    }

                    // The "000" marker becomes the limit printed with no decimals. For example, a
                    // limit of 88 matches the list and gives "88cm 以下", while 85 does not and
                    // gives "85cm 未満".
                    confirming.Value = strwaistlimit.Replace("000", _analysis.WAISTLIMIT.ToString("F0"));
                }
                else if (strGeneral.Equals("border"))
                {
                    // "border" keeps only the number: a limit of 85 yields "85" with no unit or
                    // suffix.
                    strwaistlimit = "000";
                    confirming.Value = strwaistlimit.Replace("000", _analysis.WAISTLIMIT.ToString("F0"));
                }

                else
                {
                    // Any other `general` value, including the empty string left by the catch,
                    // uses the `male` or `female` attribute verbatim, as decided by
                    // `IoCommon.IsMale` on the analysis gender.
                    confirming.Value = IoCommon.IsMale(_analysis.Gender) ? attributeCollection["male"].Value : attributeCollection["female"].Value;
                }


                // For this one `ApVersion`, the label built above is replaced. The raw `general`
                // attribute, not passed through `ValueToString`, has its "000" replaced by the
                // rounded limit.
                if (_analysis.Machine.ApVersion.Equals("TW0103"))
                {
                    string strconfirming = attributeCollection["general"].Value;

                    // ウエスト囲を「腹囲の基準値に置き換える」

                    confirming.Value = strconfirming.Replace("000", _analysis.WAISTLIMIT.ToString("F0"));

                }
            }
            else
            {
                // A limit that is zero or negative always gives the gender label, whatever
                // `general` says.
                confirming.Value = IoCommon.IsMale(_analysis.Gender) ? attributeCollection["male"].Value : attributeCollection["female"].Value;
            }

            // Appending adds the label as the node's `text` attribute; an existing `text`
            // attribute of the same name is taken out of the collection first. `ParseNodeText`
            // then reads it as its format string.
            attributeCollection.Append(confirming);

            // `ParseNodeText` fills the format with the node's value children and draws it. A
            // label without `{0}`-style placeholders, such as "85cm 未満", is drawn as is and
            // ignores the values.
            ParseNodeText(waistMeasurementNode);
        }

        /// <summary>
        /// Parse the schema node of type range
        /// </summary>
        /// <param name="rangeTypeNode" >Parsed XmlNode objects</param>
        private void ParseNodeRangeType(XmlNode rangeTypeNode)
        {
            // Returns without drawing when the node carries no attributes.
            XmlAttributeCollection attributeCollection = rangeTypeNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }

            // Store the grade value from options.grade
            // "1" "2" "3"
            string grade = string.Empty;

            // Store the grade value from options.grade.
            // "1" "2" "3" 
            int gradeIndex = 0;

            // Threshold
            decimal bLow = default(decimal);
            // Both thresholds stay zero when the threshold attributes are missing. In threshold
            // mode any positive value then compares as "over": with low 0 and top 0, a value of 5
            // is not below 0 but is above 0.
            decimal bTop = default(decimal);

            // in graded "range" to get value
            try
            {
                // ex. "{ { grade[0] } }" to "1"
                grade = ValueToString(attributeCollection["grade"].Value);
                // `gradeIndex` picks one character of the resolved grade string. For example, a
                // resolved grade of "213" with `gradeIndex` 1 gives "1". The index must lie inside
                // the resolved string for `Substring` to succeed.
                if (attributeCollection["gradeIndex"] != null)
                {
                    gradeIndex = int.Parse(attributeCollection["gradeIndex"].Value);
                }

                // Only `NullReferenceException` is caught here. That covers a missing `grade`
                // attribute; any other failure while parsing the grade propagates.
                grade = grade.Substring(gradeIndex, 1);
            }
            catch (NullReferenceException)
            {
                // An empty grade switches the label choice below from grade mode to threshold
                // comparison.
                grade = string.Empty;
            }

            // this parameter's value 
            decimal value = decimal.Parse(ValueToString(attributeCollection["value"].Value));
            // The `value` attribute is required and must resolve to a decimal. A zero value ends
            // the method without drawing anything.
            if (value == 0)
            {
                return;
            }

            // The fluid pair is used only when both `low` and `top` are exactly the two fluid
            // placeholders. If either differs, both thresholds are resolved directly.
            try
            {
                // Threshold
                if (attributeCollection["low"].Value.Equals("{{Edema.BoundaryLowFluid}}")
                    && attributeCollection["top"].Value.Equals("{{Edema.BoundaryTopFluid}}"))
                {
                    // Removing "Fluid" turns "{{Edema.BoundaryLowFluid}}" into
                    // "{{Edema.BoundaryLow}}". That resolved value goes through `GetEdemaFluid`
                    // with factor 1, and the returned string must parse as a decimal.
                    bLow = decimal.Parse(GetEdemaFluid(ValueToString(attributeCollection["low"].Value.Replace("Fluid", string.Empty)), 1f));
                    bTop = decimal.Parse(GetEdemaFluid(ValueToString(attributeCollection["top"].Value.Replace("Fluid", string.Empty)), 1f));
                }
                else
                {
                    // Plain thresholds are resolved placeholders that must parse as decimals. A
                    // missing `low` or `top` attribute is absorbed by the catch, and the
                    // thresholds keep whatever was assigned before the failure.
                    bLow = decimal.Parse(ValueToString(attributeCollection["low"].Value));
                    bTop = decimal.Parse(ValueToString(attributeCollection["top"].Value));
                }
            }
            catch (NullReferenceException)
            {
                // do nothing
            }


            string level = string.Empty;
            // Threshold mode with both bounds inclusive on the standard side. With low 18.5 and
            // top 25: a value of 18.4 is under, 18.5 and 25 are standard, and 25.1 is over.
            if (grade == null || grade == string.Empty)
            {
                if (bLow > value)
                {
                    level = attributeCollection["under"].Value;
                }
                else if (value > bTop)
                {
                    level = attributeCollection["over"].Value;
                }
                else
                {
                    level = attributeCollection["standard"].Value;
                }
            }
            else
            {
                // Grade mode ignores the thresholds. "1" picks `under`, "3" picks `over`, and any
                // other single character, such as "2", picks `standard`.
                if (grade.Equals("1"))
                {
                    level = attributeCollection["under"].Value;
                }
                else if (grade.Equals("3"))
                {
                    level = attributeCollection["over"].Value;
                }
                else
                {
                    level = attributeCollection["standard"].Value;
                }
            }

            // Character settings
            Font font = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);

            // Brush settings
            SolidBrush solidBrush = new SolidBrush(Color.Black);

            // Specify the rendering position
            // Arrangement specified
            PointF formatPosition = MeasureString(float.Parse(attributeCollection["marginLeft"].Value),
                                                   float.Parse(attributeCollection["marginTop"].Value),
                                                   level, attributeCollection["textAlignment"].Value, font);

            // Drawing
            _drawGraphics.DrawString(level, font, solidBrush, formatPosition);
        }

        /// <summary>
        /// Parse the schema node of type range
        /// </summary>
        /// <param name="rangeTypeNode" >Parsed XmlNode objects</param>
        private void ParseNodeRangeTypeEdema(XmlNode rangeTypeNode)
        {
            // Returns without drawing when the node carries no attributes.
            XmlAttributeCollection attributeCollection = rangeTypeNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }


            // Store the grade value from options.grade.
            // "1" "2" "3" 
            int gradeIndex = 0;

            // Threshold
            decimal bLow = default(decimal);
            // `bTopMax` adds a third threshold that separates a boundary band from `over`. Like
            // the other two, it stays zero if it cannot be read.
            decimal bTop = default(decimal);
            decimal bTopMax = default(decimal);
            // in graded "range" to get value
            try
            {
                // ex. "{ { grade[0] } }" to "1"
                string grade = ValueToString(attributeCollection["grade"].Value);
                if (attributeCollection["gradeIndex"] != null)
                {
                    gradeIndex = int.Parse(attributeCollection["gradeIndex"].Value);
                }

                grade = grade.Substring(gradeIndex, 1);
            }
            catch (NullReferenceException)
            {

            }

            // this parameter's value 
            decimal value = decimal.Parse(ValueToString(attributeCollection["value"].Value));
            // A zero value ends the method without drawing. The value itself is never rescaled,
            // unlike the thresholds below.
            if (value == 0)
            {
                return;
            }


            // Which branch runs is decided by `low` and `top` alone. `topmax` is then resolved the
            // same way as those two in whichever branch runs, and in either branch a missing
            // `topmax` attribute throws and is caught below.
            try
            {
                // Threshold
                if (attributeCollection["low"].Value.Equals("{{Edema.BoundaryLowFluid}}")
                    && attributeCollection["top"].Value.Equals("{{Edema.BoundaryTopFluid}}"))
                {
                    // "Fluid" is stripped from each placeholder, for example
                    // "{{Edema.BoundaryTopFluid}}" becomes "{{Edema.BoundaryTop}}". The result
                    // goes through `GetEdemaFluid` with factor 1 before decimal parsing.
                    bLow = decimal.Parse(GetEdemaFluid(ValueToString(attributeCollection["low"].Value.Replace("Fluid", string.Empty)), 1f));
                    bTop = decimal.Parse(GetEdemaFluid(ValueToString(attributeCollection["top"].Value.Replace("Fluid", string.Empty)), 1f));
                    bTopMax = decimal.Parse(GetEdemaFluid(ValueToString(attributeCollection["topmax"].Value.Replace("Fluid", string.Empty)), 1f));

                }
                else
                {
                    bLow = decimal.Parse(ValueToString(attributeCollection["low"].Value));
                    bTop = decimal.Parse(ValueToString(attributeCollection["top"].Value));
                    bTopMax = decimal.Parse(ValueToString(attributeCollection["topmax"].Value));
                }

                // Any threshold above 100 is divided by 1000, so 390 becomes 0.390, while 0.39 or
                // 100 stay unchanged. The scaling sits inside the try: if `topmax` is missing, the
                // throw skips all three scalings and `bLow` and `bTop` keep their unscaled values.
                if (bLow > 100)
                {
                    bLow = bLow / 1000;
                }

                if (bTop > 100)
                {
                    bTop = bTop / 1000;
                }

                if (bTopMax > 100)
                {
                    bTopMax = bTopMax / 1000;
                }

            }
            catch (NullReferenceException)
            {
                // do nothing
            }

            // Strings to display
            string level = string.Empty;

            // Four bands, checked in order: value < low gives under; low ≤ value ≤ top gives
            // standard; top < value ≤ topmax gives boundary; anything higher gives over. With
            // 0.360 / 0.390 / 0.400, a value of 0.395 gives boundary.
            if (value < bLow)
            {
                level = attributeCollection["under"].Value;
            }
            else if (value <= bTop)
            {
                level = attributeCollection["standard"].Value;
            }
            else if (value <= bTopMax)
            {
                level = attributeCollection["boundary"].Value;
            }
            else
            {
                level = attributeCollection["over"].Value;
            }

            // Character settings
            Font font = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);

            // Brush settings
            SolidBrush solidBrush = new SolidBrush(Color.Black);

            // Specify the rendering position
            // Arrangement specified
            PointF formatPosition = MeasureString(float.Parse(attributeCollection["marginLeft"].Value),
                                                   float.Parse(attributeCollection["marginTop"].Value),
                                                   level, attributeCollection["textAlignment"].Value, font);

            // Drawing
            _drawGraphics.DrawString(level, font, solidBrush, formatPosition);
        }

        /// <summary>
        /// Parse the schema node 
        /// </summary>
        /// <param name="textNode" >Parsed XmlNode objects</param>
        private void ParseNodeTextWaistHipRatio(XmlNode textNode)
        {
            // Returns without drawing when the node carries no attributes.
            XmlAttributeCollection attributeCollection = textNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }

            // The numbers come straight from `_analysis`, not from child value nodes. The node
            // supplies only font and placement.
            decimal val = _analysis.WaistHipRatio.Value;
            decimal val2 = _analysis.VisFatRatio.Value;

            // Nothing is drawn when both ratios are zero.
            if (val == 0 && val2 == 0)
            {
                return;
            }
            string bmt;
            // The waist-hip ratio wins whenever it is positive, printed with its bounds to two
            // decimals. For example, 0.874 with bounds 0.7 and 0.9 gives "(WHR)   0.87 (0.70 ~
            // 0.90)".
            if (val > 0)
            {
                bmt = "(WHR)   " + val.ToString("F2") + " (" + _analysis.WaistHipRatio.BoundaryLow.ToString("F2") + " ~ " + _analysis.WaistHipRatio.BoundaryTop.ToString("F2") + ")";
            }

            else
            {
                // Otherwise the other ratio is printed with three decimals. For example, 0.1234
                // with bounds 0.1 and 0.2 gives "(VSR)   0.123 (0.100 ~ 0.200)".
                bmt = "(VSR)   " + val2.ToString("F3") + " (" + _analysis.VisFatRatio.BoundaryLow.ToString("F3") + " ~ " + _analysis.VisFatRatio.BoundaryTop.ToString("F3") + ")";
            }

            string formatString = bmt;

            Font font = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            SolidBrush solidBrush = new SolidBrush(Color.Black);
            // The draw point comes from the margins, the final string, the alignment and the font.
            // That lets `MeasureString` offset it for the chosen alignment.
            PointF formatPosition = MeasureString(float.Parse(attributeCollection["marginLeft"].Value), float.Parse(attributeCollection["marginTop"].Value), formatString, attributeCollection["textAlignment"].Value, font);
            _drawGraphics.DrawString(formatString, font, solidBrush, formatPosition);
        }

        /// <summary>
        /// Parse the schema node 
        /// </summary>
        /// <param name="textNode" >Parsed XmlNode objects</param>
        private void ParseNodeText(XmlNode textNode)
        {
            // properties
            XmlAttributeCollection attributeCollection = textNode.Attributes;
            // Returns without drawing when the node carries no attributes.
            if (attributeCollection == null)
            {
                return;
            }

            // Flag for name of member
            bool isName = false;
            // Index of string list
            int memberNameIndex = 0;

            // All the data are ready to store is another child element in the method ToString.
            List<string> values = new List<string>();

            // Set the parameter
            if (textNode.HasChildNodes)
            {
                // Each child of the wrapper node supplies the next positional argument, so the
                // first child fills {0}, the second {1}, and so on. Children without attributes,
                // such as whitespace or comment nodes, are skipped and do not use up an index.
                foreach (XmlNode node in textNode.FirstChild.ChildNodes)
                {
                    if (node.Attributes != null)
                    {
                        // Parameter value
                        string apValue = node.Attributes["value"].Value;
                        string strValue = string.Empty;

                        // The phase angle reference range is fixed text. `Member.Sex` "1" gives
                        // 6.0°~8.0°, and any other value gives 5.0°~7.0°. This check uses
                        // `Member.Sex` rather than `IoCommon.IsMale`.
                        if (apValue.Equals("{{PhaseangleQuantityRange}}"))
                        {
                            string pvalue = "";
                            if (_analysis.Member.Sex.Equals("1"))
                            {
                                pvalue = "(6.0°~8.0°)";
                            }
                            else
                            {
                                pvalue = "(5.0°~7.0°)";
                            }

                            strValue = pvalue;
                        }

                        else if (apValue.Equals("{{ControlWeek}}"))
                        {
                            // The weekly control amount is fixed text: "1.1" when `IsKgLb` is 1,
                            // otherwise "0.5".
                            if (1 == _analysis.Machine.IsKgLb)
                            {
                                strValue = "1.1";
                            }
                            else
                            {
                                strValue = "0.5";
                            }
                        }
                        else if (apValue.Equals("{{DurationToControl}}"))
                        {
                            // Guides 1 and 2 divide the absolute target by the weekly amount and
                            // round with `Math.Round`'s default half-to-even rule. With a target
                            // of -3.2: 3.2/0.5 = 6.4 gives 6 in one unit mode, and 3.2/1.1 ≈ 2.91
                            // gives 3 in the other; 1.25/0.5 = 2.5 gives 2.
                            if (1 == _analysis.ControlGuideForMe || 2 == _analysis.ControlGuideForMe)
                            {
                                if (1 == _analysis.Machine.IsKgLb)
                                {
                                    strValue = Math.Round(Math.Abs(_analysis.TargetToControl) / new decimal(1.1)).ToString(CultureInfo.CurrentCulture);
                                }
                                else
                                {
                                    strValue = Math.Round(Math.Abs(_analysis.TargetToControl) / new decimal(0.5)).ToString(CultureInfo.CurrentCulture);
                                }
                            }
                            else if (3 == _analysis.ControlGuideForMe)
                            {
                                // Guide 3 always shows "0". Any other guide value leaves an empty
                                // argument.
                                strValue = "0";
                            }
                            else
                            {
                                strValue = string.Empty;
                            }
                        }
                        else if (apValue.Equals("{{Edema.GradeLow}}") || apValue.Equals("{{Edema.GradeTop}}"))
                        {
                            // The resolved grade bound is divided by 1000 and shown with three
                            // decimals, so 390 gives "0.390". The check further down can still
                            // suppress the whole element when `Edema.Value` is zero.
                            strValue = ValueToString(node.Attributes["value"].Value);
                            strValue = string.Format("{0:0.000}", float.Parse(strValue) / 1000f);
                        }
                        else if (apValue.Equals("{{Edema.GradeLowFluid}}") || apValue.Equals("{{Edema.GradeTopFluid}}"))
                        {
                            // The fluid variants strip "Fluid" to reach the base placeholder, then
                            // pass it to `GetEdemaFluid` with factor 1000. The range methods pass
                            // factor 1 instead.
                            string strValue2 = string.Empty;
                            strValue2 = ValueToString(node.Attributes["value"].Value.Replace("Fluid", string.Empty));
                            strValue = GetEdemaFluid(strValue2, 1000f);
                        }
                        else if (apValue.Equals("{{BodyFatMassPartTotal}}"))
                        {
                            // Sums the five segment fat masses and shows two decimals. For
                            // example, 1.2 + 1.3 + 10.0 + 3.1 + 3.0 gives "18.60".
                            strValue = (_analysis.BodyFatMass.ArmRightValue + _analysis.BodyFatMass.ArmLeftValue +
                                        _analysis.BodyFatMass.TrunkValue + _analysis.BodyFatMass.LegRightValue +
                                        _analysis.BodyFatMass.LegLeftValue).ToString("f2");
                        }
                        else if (apValue.Equals("{{BodyFatMassPartTotalLow}}"))
                        {
                            // The arm and leg lower bounds are each added twice, once per side,
                            // plus the trunk bound once. Arm 1.0, trunk 10.0 and leg 3.0 give 1 +
                            // 1 + 10 + 3 + 3 = "18.00".
                            strValue = (_analysis.BodyFatMass.ArmBoundaryLow + _analysis.BodyFatMass.ArmBoundaryLow +
                                        _analysis.BodyFatMass.TrunkBoundaryLow + _analysis.BodyFatMass.LegBoundaryLow +
                                        _analysis.BodyFatMass.LegBoundaryLow).ToString("f2");
                        }
                        else if (apValue.Equals("{{BodyFatMassPartTotalTop}}"))
                        {
                            // The upper total is built the same way, with the arm and leg bounds
                            // doubled and the trunk bound added once.
                            strValue = (_analysis.BodyFatMass.ArmBoundaryTop + _analysis.BodyFatMass.ArmBoundaryTop +
                                        _analysis.BodyFatMass.TrunkBoundaryTop + _analysis.BodyFatMass.LegBoundaryTop +
                                        _analysis.BodyFatMass.LegBoundaryTop).ToString("f2");
                        }
                        else if (apValue.Equals("{{MuscleMassPartTotal}}"))
                        {
                            // The muscle mass segment total uses the same five-segment sum as the
                            // fat mass total above, shown with two decimals.
                            strValue = (_analysis.MuscleMass.ArmRightValue + _analysis.MuscleMass.ArmLeftValue +
                                        _analysis.MuscleMass.TrunkValue + _analysis.MuscleMass.LegRightValue +
                                        _analysis.MuscleMass.LegLeftValue).ToString("f2");
                        }
                        else if (apValue.Equals("{{MuscleMassPartTotalLow}}"))
                        {
                            // The muscle lower-bound total also counts the arm and leg bounds
                            // twice and the trunk bound once.
                            strValue = (_analysis.MuscleMass.ArmBoundaryLow + _analysis.MuscleMass.ArmBoundaryLow +
                                        _analysis.MuscleMass.TrunkBoundaryLow + _analysis.MuscleMass.LegBoundaryLow +
                                        _analysis.MuscleMass.LegBoundaryLow).ToString("f2");
                        }
                        else if (apValue.Equals("{{MuscleMassPartTotalTop}}"))
                        {
                            // The muscle upper-bound total is built like the lower one, from the
                            // top bounds.
                            strValue = (_analysis.MuscleMass.ArmBoundaryTop + _analysis.MuscleMass.ArmBoundaryTop +
                                        _analysis.MuscleMass.TrunkBoundaryTop + _analysis.MuscleMass.LegBoundaryTop +
                                        _analysis.MuscleMass.LegBoundaryTop).ToString("f2");
                        }
                        else if (apValue.Equals("{{WaistHipRatioTitle}}"))
                        {
                            // The title follows the same precedence as the ratio text: WHR when
                            // positive, otherwise VSR when positive. When neither is positive the
                            // argument stays empty.
                            if (_analysis.WaistHipRatio.Value > 0)
                            {
                                strValue = "(WHR)";
                            }
                            else if (_analysis.VisFatRatio.Value > 0)
                            {
                                strValue = "(VSR)";
                            }
                        }
                        else if (apValue.Equals("{{WaistHipRatioTitle_SMART}}"))
                        {
                            // Same precedence as the title above, without parentheses.
                            if (_analysis.WaistHipRatio.Value > 0)
                            {
                                strValue = "WHR";
                            }
                            else if (_analysis.VisFatRatio.Value > 0)
                            {
                                strValue = "VSR";
                            }
                        }
                        else if (apValue.Equals("{{PHASEANGLE_SUB_COMMENT}}"))
                        {
                            // This placeholder contributes an empty argument. Whether the element
                            // is drawn at all is decided by the phase angle check further down.
                            strValue = string.Empty;
                        }
                        else
                        {
                            // Every placeholder not handled above is resolved by `ValueToString`.
                            strValue = ValueToString(node.Attributes["value"].Value);
                        }

                        // round-off
                        try
                        {
                            // `round-off` is optional: when it is missing, the
                            // `NullReferenceException` is caught and `strValue` keeps its text.
                            // When it is present, `strValue` must be numeric text for
                            // `ConvertFloatingPointData`.
                            double roundOff = double.Parse(node.Attributes["round-off"].Value);
                            strValue = ConvertFloatingPointData(strValue, roundOff).ToString(CultureInfo.CurrentCulture);
                        }
                        catch (NullReferenceException)
                        {
                            // do nothing
                        }

                        // Gender
                        if (node.Attributes["value"].Value.Equals("{{Member.Sex}}"))
                        {
                            // The chain below matches on the raw placeholder. In it, `return` ends
                            // the whole method, so one zero value hides the entire text element,
                            // while setting `strValue` to empty only blanks that one argument. For
                            // `{{Member.Sex}}`, the language code comes from `ApVersion` and the
                            // `LanguageTag` setting.
                            string apVersion = Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);
                            // Machine codes "Mc" and "Md" always get the fixed labels 男子 and 女子.
                            // Other machines look up the resource "Male_" or "Female_" followed by
                            // the language code. A missing resource gives null, which
                            // `string.Format` renders as empty text.
                            if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                            {
                                strValue = IoCommon.IsMale(_analysis.Gender) ? "男子" : "女子";
                            }
                            else
                            {
                                strValue = IoCommon.IsMale(_analysis.Gender)
                                    ? Manager.Properties.Resources.ResourceManager.GetString("Male_" + apVersion)
                                    : Properties.Resources.ResourceManager.GetString("Female_" + apVersion);
                            }
                        }
                        // Grow-up tendency
                        else if (node.Attributes["value"].Value.Equals("{ChildGrowthTitle}"))
                        {
                            // This key uses single braces and must match exactly. From age 18 up,
                            // the element is not drawn at all.
                            if (_analysis.Age >= 18)
                            {
                                return;
                            }
                        }
                        // date of analysis
                        else if (node.Attributes["value"].Value.Equals("{{AnalysisDate}}"))
                        {
                            // The resolved date must be exactly twelve digits in `yyyyMMddHHmm`
                            // form, or `ParseExact` throws. The output is the short date in the
                            // `LanguageTag` culture, four spaces, then 24-hour time.
                            DateTime dt = DateTime.ParseExact(strValue, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);

                            CultureInfo culture = App.GetCultureInfo(Properties.Settings.Default.LanguageTag);
                            strValue = dt.ToString("d", culture) + "    " + dt.ToString("HH:mm");
                        }
                        // name of person to analyze
                        else if (node.Attributes["value"].Value.Equals("{{Member.Name}}"))
                        {
                            // `memberNameIndex` is the position the name will take in `values`,
                            // the count before it is added. With two earlier values, the name
                            // becomes argument {2}, and `MeasureStringWidth` later receives that
                            // index.
                            isName = true;
                            memberNameIndex = values.Count;
                        }
                        else if (node.Attributes["value"].Value.Equals("{{Member.IdNumber}}"))
                        {
                            // An ID number also turns on the width-limited path below but leaves
                            // `memberNameIndex` at 0 or at the name's position if the name came
                            // first.
                            isName = true;
                        }
                        // Visfat value of Analysis sheet
                        else if (node.Attributes["value"].Value.Equals("{{VisceralFat.Value}}"))
                        {
                            // A zero visceral fat level blanks only this argument; the rest of the
                            // element is still drawn.
                            if (float.Parse(strValue) == 0)
                            {
                                strValue = string.Empty;
                            }
                        }
                        // Visfat area value of Analysis sheet
                        else if (node.Attributes["value"].Value.Equals("{{VisFatArea.Value}}"))
                        {
                            // A zero visceral fat area hides the whole element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        // PhaseAngle value of Analysis sheet
                        else if (node.Attributes["value"].Value.Equals("{{PhaseangleQuantity}}"))
                        {
                            // A zero phase angle hides the whole element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        // SubcuFatMass.Value
                        else if (node.Attributes["value"].Value.Equals("{{SubcuFatMass.Value}}"))
                        {
                            // A zero subcutaneous fat mass blanks only this argument.
                            if (float.Parse(strValue) == 0)
                            {
                                strValue = string.Empty;
                            }
                        }
                        // Health body age
                        else if (node.Attributes["value"].Value.Equals("{{BodyAge}}"))
                        {
                            // A zero body age hides the whole element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        // total score
                        else if (node.Attributes["value"].Value.Equals("{{TotalScore}}"))
                        {
                        }
                        // Beauty weight
                        else if (node.Attributes["value"].Value.Equals("{{BeautyWeight}}"))
                        {
                            // A zero value here hides the whole element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        else if (node.Attributes["value"].Value.Equals("{{BeautyWeightControlValue}}"))
                        {
                            // This check reads `_analysis.BeautyWeight` rather than the resolved
                            // text; zero hides the element.
                            if (_analysis.BeautyWeight == 0)
                            {
                                return;
                            }
                        }
                        else if (node.Attributes["value"].Value.Equals("{{ThickRightArm}}"))
                        {
                            // The four thickness checks behave alike: a zero parsed value hides
                            // the whole element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        else if (node.Attributes["value"].Value.Equals("{{ThickLeftArm}}"))
                        {
                            // Zero left-arm thickness hides the element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        else if (node.Attributes["value"].Value.Equals("{{ThickRightLeg}}"))
                        {
                            // Zero right-leg thickness hides the element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        else if (node.Attributes["value"].Value.Equals("{{ThickLeftLeg}}"))
                        {
                            // Zero left-leg thickness hides the element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        else if (node.Attributes["value"].Value.Equals("{{Weight.CLOTHWEIGHT}}"))
                        {
                            // A zero value hides the element and skips the "NET" mark.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                            // Unless `KikoKidsState` equals 3, a "NET" mark is drawn right away in
                            // Arial 6. It goes 152 right and 27 down from the element's margins,
                            // before the element's own text.
                            if (!_analysis.KikoKidsState.Equals(3))
                            {
                                // CLOTHWEIGHT - NET
                                _drawGraphics.DrawString("NET", new Font("Arial", 6), new SolidBrush(System.Drawing.Color.Black), float.Parse(attributeCollection["marginLeft"].Value) + 152, float.Parse(attributeCollection["marginTop"].Value) + 27);
                            }
                        }

                        else if (node.Attributes["value"].Value.Equals("{{Height}}"))
                        {

                            // When `IsKgLb` is 1, the resolved value is split into feet and
                            // inches, keeping one decimal of inches. For 68.5: ×10 = 685, 685/120
                            // gives 5 feet, and 685 % 120 = 85 gives 8.5, so the result is "5 ft
                            // 8.5 in". Other unit modes keep the resolved text.
                            if (1 == _analysis.Machine.IsKgLb)
                            {
                                float thImv = float.Parse(strValue) * 10;

                                string strHeightFeet = ((int)(thImv / 120f)).ToString();
                                string strHeightInch = ((int)(thImv % 120f) / 10f).ToString();
                                strValue = strHeightFeet + " ft " + strHeightInch + " in";
                            }
                        }
                        // Intracellular water
                        else if (node.Attributes["value"].Value.Equals("{{IntCellWater.Value}}")
                            || node.Attributes["value"].Value.Equals("{{IntCellWater.ArmLeftValue}}")
                            || node.Attributes["value"].Value.Equals("{{IntCellWater.ArmRightValue}}")
                            || node.Attributes["value"].Value.Equals("{{IntCellWater.LegLeftValue}}")
                            || node.Attributes["value"].Value.Equals("{{IntCellWater.LegRightValue}}")
                            || node.Attributes["value"].Value.Equals("{{IntCellWater.TrunkValue}}")
                            || node.Attributes["value"].Value.Equals("{{IntCellWater.ArmBoundaryLow}}")
                            || node.Attributes["value"].Value.Equals("{{IntCellWater.LegBoundaryLow}}")
                            || node.Attributes["value"].Value.Equals("{{IntCellWater.TrunkBoundaryLow}}")
                            || node.Attributes["value"].Value.Equals("{{IntCellWater.BoundaryLow}}"))
                        {
                            // Every intracellular water placeholder in this list, whether segment
                            // or bound, is hidden when the total `IntCellWater.Value` is zero.
                            if (_analysis.IntCellWater.Value == 0)
                            {
                                return;
                            }
                        }
                        // Extracellular water
                        else if (node.Attributes["value"].Value.Equals("{{ExtCellWater.Value}}")
                            || node.Attributes["value"].Value.Equals("{{ExtCellWater.ArmLeftValue}}")
                            || node.Attributes["value"].Value.Equals("{{ExtCellWater.ArmRightValue}}")
                            || node.Attributes["value"].Value.Equals("{{ExtCellWater.LegLeftValue}}")
                            || node.Attributes["value"].Value.Equals("{{ExtCellWater.LegRightValue}}")
                            || node.Attributes["value"].Value.Equals("{{ExtCellWater.TrunkValue}}")
                            || node.Attributes["value"].Value.Equals("{{ExtCellWater.ArmBoundaryLow}}")
                            || node.Attributes["value"].Value.Equals("{{ExtCellWater.LegBoundaryLow}}")
                            || node.Attributes["value"].Value.Equals("{{ExtCellWater.TrunkBoundaryLow}}")
                            || node.Attributes["value"].Value.Equals("{{ExtCellWater.BoundaryLow}}"))
                        {
                            // The extracellular water list is hidden the same way when
                            // `ExtCellWater.Value` is zero.
                            if (_analysis.ExtCellWater.Value == 0)
                            {
                                return;
                            }
                        }
                        // Edema
                        else if (node.Attributes["value"].Value.Equals("{{Edema.Value}}")
                            || node.Attributes["value"].Value.Equals("{{Edema.ArmRightValue}}")
                            || node.Attributes["value"].Value.Equals("{{Edema.ArmLeftValue}}")
                            || node.Attributes["value"].Value.Equals("{{Edema.LegRightValue}}")
                            || node.Attributes["value"].Value.Equals("{{Edema.LegLeftValue}}")
                            || node.Attributes["value"].Value.Equals("{{Edema.TrunkValue}}"))
                        {
                            // A zero edema value in any of these segments hides the whole element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        else if (node.Attributes["value"].Value.Equals("{{EdemaFluid.ArmRightValue}}")
                            || node.Attributes["value"].Value.Equals("{{EdemaFluid.ArmLeftValue}}")
                            || node.Attributes["value"].Value.Equals("{{EdemaFluid.LegRightValue}}")
                            || node.Attributes["value"].Value.Equals("{{EdemaFluid.LegLeftValue}}")
                            || node.Attributes["value"].Value.Equals("{{EdemaFluid.TrunkValue}}"))
                        {
                            // A zero fluid value in any of these segments hides the whole element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        // Edema
                        else if (node.Attributes["value"].Value.Equals("{{Edema.GradeLow}}")
                            || node.Attributes["value"].Value.Equals("{{Edema.GradeTop}}")
                            || node.Attributes["value"].Value.Equals("{{Edema.GradeLowFluid}}")
                            || node.Attributes["value"].Value.Equals("{{Edema.GradeTopFluid}}"))
                        {
                            // The grade bounds were already converted earlier in the loop. Here
                            // the element is hidden when the overall edema value is zero.
                            if (_analysis.Edema.Value == 0)
                            {
                                return;
                            }
                        }
                        // WaistHipRatio.Value
                        else if (node.Attributes["value"].Value.Equals("{{WaistHipRatio.Value}}"))
                        {
                            // A zero WHR falls back to the other ratio with three decimals,
                            // replacing any `round-off` result. If that ratio is not positive
                            // either, the element is hidden.
                            if (_analysis.WaistHipRatio.Value == 0)
                            {
                                if (_analysis.VisFatRatio.Value > 0)
                                {
                                    strValue = _analysis.VisFatRatio.Value.ToString("f3");
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                        // WaistHipRatio.BoundaryLow
                        else if (node.Attributes["value"].Value.Equals("{{WaistHipRatio.BoundaryLow}}"))
                        {
                            // The lower bound follows the same fallback as the value above.
                            if (_analysis.WaistHipRatio.Value == 0)
                            {
                                if (_analysis.VisFatRatio.Value > 0)
                                {
                                    strValue = _analysis.VisFatRatio.BoundaryLow.ToString("f3");
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                        // WaistHipRatio.BoundaryTop
                        else if (node.Attributes["value"].Value.Equals("{{WaistHipRatio.BoundaryTop}}"))
                        {
                            // The upper bound follows the same fallback.
                            if (_analysis.WaistHipRatio.Value == 0)
                            {
                                if (_analysis.VisFatRatio.Value > 0)
                                {
                                    strValue = _analysis.VisFatRatio.BoundaryTop.ToString("f3");
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                        // WaistMeasurement
                        else if (node.Attributes["value"].Value.Equals("{{WaistMeasurement}}"))
                        {
                            // A zero waist measurement hides the element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        // WaistHipRatio.Level
                        else if (node.Attributes["value"].Value.Equals("{{WaistHipRatio.Level}}"))
                        {
                            // A zero level hides the element.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        // string.Empty value of WaistHipRatio.Level
                        else if (node.Attributes["value"].Value.Equals("8"))
                        {
                            // A raw value of exactly "8" hides the element when the WHR level is
                            // zero.
                            if (_analysis.WaistHipRatio.Level == 0)
                            {
                                return;
                            }
                        }
                        // VisFatArea.BoundaryLow
                        else if (node.Attributes["value"].Value.Equals("{{VisFatArea.BoundaryLow}}"))
                        {
                            // The visceral fat area bounds are hidden whenever the area value
                            // itself is zero.
                            if (_analysis.VisFatArea.Value == 0)
                            {
                                return;
                            }
                        }
                        // VisFatArea.BoundaryTop
                        else if (node.Attributes["value"].Value.Equals("{{VisFatArea.BoundaryTop}}"))
                        {
                            // Same rule as the lower bound.
                            if (_analysis.VisFatArea.Value == 0)
                            {
                                return;
                            }
                        }
                        // BodyMassIdx.BoundaryTop
                        else if (node.Attributes["value"].Value.Equals("{{BodyMassIdx.BoundaryTop}}"))
                        {
                        }
                        // {{PHASEANGLE_SUB_COMMENT}}
                        else if (node.Attributes["value"].Value.Equals("{{PHASEANGLE_SUB_COMMENT}}"))
                        {
                            // The sub-comment element is drawn only when the phase angle is below
                            // 2 or above 12. Within 2 to 12 inclusive it is hidden.
                            if (_analysis.PhaseangleQuantity >= 2 && _analysis.PhaseangleQuantity <= 12)
                            {
                                return;
                            }

                        }

                        // Absolute value
                        bool effectAbs = false;
                        try
                        {
                            // `abs` is optional and parsed by `bool.Parse`, which accepts "true"
                            // or "false" in any case. When the attribute is missing, `effectAbs`
                            // stays false.
                            effectAbs = bool.Parse(node.Attributes["abs"].Value);
                        }
                        catch (NullReferenceException)
                        {
                            // do nothing
                        }
                        if (effectAbs)
                        {
                            // This requires `strValue` to be decimal text; for example, "-1.5"
                            // becomes "1.5".
                            strValue = Math.Abs(decimal.Parse(strValue)).ToString();
                        }

                        // Unconditionally symbol "+" perform
                        bool effectSign = false;
                        try
                        {
                            // `sign` is optional in the same way as `abs`.
                            effectSign = bool.Parse(node.Attributes["sign"].Value);
                        }
                        catch (NullReferenceException)
                        {
                            // do nothing
                        }
                        // Zero and positive values get a leading "+", so "0.0" becomes "+0.0" and
                        // "-2.1" stays as is. Because `abs` runs first, abs plus sign always
                        // yields "+".
                        if (effectSign && decimal.Zero <= decimal.Parse(strValue))
                        {
                            values.Add(string.Format("+{0}", strValue));
                        }
                        else
                        {
                            values.Add(strValue);
                        }
                    }
                }
            }

            // Replace the formatting of setting values stored in XML Based on the value
            string formatString = attributeCollection["text"].Value;
            // `text` is a composite format: a placeholder index at or above `values.Count` makes
            // `string.Format` throw `FormatException`, and extra values are ignored.
            formatString = string.Format(formatString, values.ToArray());

            // Character settings
            Font font = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);

            // Brush settings
            SolidBrush solidBrush = new SolidBrush(Color.Black);

            // Reaching here with `isName` set means at least one value was added. The formatted
            // string is then replaced by `MeasureStringWidth`, which gets the raw format, the
            // values, the name index and a limit of 410 for two or more values.
            if (isName && values.Count >= 2)
            {
                formatString = MeasureStringWidth(attributeCollection["text"].Value, values, memberNameIndex, font, 410, StringFormat.GenericTypographic);
            }
            else if (isName && values.Count >= 1)
            {
                // With exactly one value the limit passed is 610.
                formatString = MeasureStringWidth(attributeCollection["text"].Value, values, memberNameIndex, font, 610, StringFormat.GenericTypographic);
            }

            // when text is vertical, 
            if (attributeCollection["textAlignment"].Value.Equals("VERTICAL"))
            {
                // For vertical text the origin moves to the margins and is rotated 270 degrees,
                // and the string is drawn at the new origin. `MeasureString` is not used here.
                _drawGraphics.TranslateTransform(float.Parse(attributeCollection["marginLeft"].Value), float.Parse(attributeCollection["marginTop"].Value));
                _drawGraphics.RotateTransform(270);
                _drawGraphics.DrawString(formatString, font, solidBrush, 0, 0);
                // `ResetTransform` returns `_drawGraphics` to the identity transform. That also
                // drops any transform that was set before this method ran.
                _drawGraphics.ResetTransform();
            }
            else
            {
                PointF formatPosition = MeasureString(float.Parse(attributeCollection["marginLeft"].Value), float.Parse(attributeCollection["marginTop"].Value), formatString, attributeCollection["textAlignment"].Value, font);
                _drawGraphics.DrawString(formatString, font, solidBrush, formatPosition);
            }
        }

        /// <summary>
        /// Draws the node's `text` only when `WaistHipRatio.Level` is non-zero. Child value nodes
        /// are counted but never resolved, so their arguments are empty and only the literal text
        /// shows.
        /// </summary>
        private void ParseNodeTextWhrLevel(XmlNode textNode)
        {
            // properties
            XmlAttributeCollection attributeCollection = textNode.Attributes;
            // Returns without drawing when the node carries no attributes.
            if (attributeCollection == null)
            {
                return;
            }

            // waistHipRatio.level == 0
            if (_analysis.WaistHipRatio.Level == 0)
            {
                return;
            }

            // All the data are ready to store is another child element in the method ToString.
            List<string> values = new List<string>();

            // Set the parameter
            if (textNode.HasChildNodes)
            {
                // Each child that has attributes adds one argument, in document order.
                foreach (XmlNode node in textNode.FirstChild.ChildNodes)
                {
                    if (node.Attributes != null)
                    {
                        // Parameter value
                        string apValue = node.Attributes["value"].Value;
                        // `strValue` is never set from the node in this method, so the argument
                        // added below is the empty string.
                        string strValue = string.Empty;

                        // waist_hip_ratio.level == 0
                        if (_analysis.WaistHipRatio.Level == 0)
                        {
                            return;
                        }

                        // Unconditionally symbol "+" perform
                        bool effectSign = false;
                        try
                        {
                            effectSign = bool.Parse(node.Attributes["sign"].Value);
                        }
                        catch (NullReferenceException)
                        {
                            // do nothing
                        }
                        if (effectSign && decimal.Zero <= decimal.Parse(strValue))
                        {
                            values.Add(string.Format("+{0}", strValue));
                        }
                        else
                        {
                            values.Add(strValue);
                        }
                    }
                }
            }

            // Replace the formatting of setting values stored in XML Based on the value
            string formatString = attributeCollection["text"].Value;
            // The format receives the empty arguments, so its placeholders render blank.
            formatString = string.Format(formatString, values.ToArray());

            // Character settings
            Font font = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);

            // Brush settings
            SolidBrush solidBrush = new SolidBrush(Color.Black);

            // Specify the rendering position
            // Arrangement specified
            PointF formatPosition = MeasureString(float.Parse(attributeCollection["marginLeft"].Value), float.Parse(attributeCollection["marginTop"].Value), formatString, attributeCollection["textAlignment"].Value, font);

            // Drawing
            _drawGraphics.DrawString(formatString, font, solidBrush, formatPosition);
        }

        /// <summary>
        /// Parse the schema node 
        /// </summary>
        /// <param name="textNode" >Parsed XmlNode objects</param>
        private void ParseNodeTextClothWeight(XmlNode textNode)
        {
            // properties
            XmlAttributeCollection attributeCollection = textNode.Attributes;
            // Returns without drawing when the node carries no attributes.
            if (attributeCollection == null)
            {
                return;
            }

            // `IsAdult` is required and compared verbatim with "true" below to choose where "NET"
            // goes. `IsModel` is required and resolved through `ValueToString`.
            string eg525Adult = attributeCollection["IsAdult"].Value;
            string eg525Model = ValueToString(attributeCollection["IsModel"].Value);

            // All the data are ready to store is another child element in the method ToString.
            List<string> values = new List<string>();

            // Set the parameter
            if (textNode.HasChildNodes)
            {
                foreach (XmlNode node in textNode.FirstChild.ChildNodes)
                {
                    if (node.Attributes != null)
                    {
                        // Parameter value
                        string apValue = node.Attributes["value"].Value;

                        string strValue = string.Empty;

                        // Only the generic placeholder resolution applies here; none of the
                        // special cases in `ParseNodeText` run.
                        strValue = ValueToString(node.Attributes["value"].Value);

                        // round-off
                        try
                        {
                            // Optional rounding, as in `ParseNodeText`.
                            double roundOff = double.Parse(node.Attributes["round-off"].Value);
                            strValue = ConvertFloatingPointData(strValue, roundOff).ToString(CultureInfo.CurrentCulture);
                        }
                        catch (NullReferenceException)
                        {
                            // do nothing
                        }

                        // CLOTHWEIGHT - NET

                        if (eg525Adult.Equals("true"))
                        {
                            // A zero cloth weight ends the method with no "NET" and no text.
                            // Otherwise "NET" is drawn at 152 right and 27 down from the margins,
                            // once for each value child.
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                            _drawGraphics.DrawString("NET", new Font("Arial", 6), new SolidBrush(System.Drawing.Color.Black), float.Parse(attributeCollection["marginLeft"].Value) + 152, float.Parse(attributeCollection["marginTop"].Value) + 27);
                        }
                        else
                        {
                            // The same zero rule applies when `IsAdult` is not "true".
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                            // The offset changes to 407 right and 225 down from the margins.
                            _drawGraphics.DrawString("NET", new Font("Arial", 6), new SolidBrush(System.Drawing.Color.Black), float.Parse(attributeCollection["marginLeft"].Value) + 407, float.Parse(attributeCollection["marginTop"].Value) + 225);
                        }

                        // Unconditionally symbol "+" perform
                        bool effectSign = false;
                        try
                        {
                            effectSign = bool.Parse(node.Attributes["sign"].Value);
                        }
                        catch (NullReferenceException)
                        {
                            // do nothing
                        }
                        // Zero and positive values get a leading "+" when `sign` is true, so "0.8"
                        // becomes "+0.8".
                        if (effectSign && decimal.Zero <= decimal.Parse(strValue))
                        {
                            values.Add(string.Format("+{0}", strValue));
                        }
                        else
                        {
                            values.Add(strValue);
                        }
                    }
                }
            }

            // Replace the formatting of setting values stored in XML Based on the value
            string formatString = attributeCollection["text"].Value;
            // The cloth weight values fill the `text` format in child order.
            formatString = string.Format(formatString, values.ToArray());

            // Character settings
            Font font = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);

            // Brush settings
            SolidBrush solidBrush = new SolidBrush(Color.Black);

            // Specify the rendering position
            // Arrangement specified
            PointF formatPosition = MeasureString(float.Parse(attributeCollection["marginLeft"].Value), float.Parse(attributeCollection["marginTop"].Value), formatString, attributeCollection["textAlignment"].Value, font);

            // Drawing
            _drawGraphics.DrawString(formatString, font, solidBrush, formatPosition);

        }



        #endregion
    }

}
