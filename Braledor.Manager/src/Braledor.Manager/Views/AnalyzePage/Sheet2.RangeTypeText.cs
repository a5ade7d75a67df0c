/*
 * Renders two kinds of layout nodes from an XML report sheet onto the shared `_drawGraphics`
 * surface, using the measurement record held in `_analysis`. ParseNodeRangeType classifies one
 * measured value as under, standard or over and draws the matching label text from the node's
 * attributes. It uses either an explicit grade character or a low/top boundary comparison.
 * ParseNodeText resolves each child placeholder through `ValueToString` and a long chain of
 * placeholder-specific rules, collects the results in order, and feeds them into the node's `text`
 * attribute as a composite format string. Many of those rules leave with `return`, which drops the
 * whole node from the sheet rather than just one value. Both methods finish the same way:
 * `CreateFont`, then `MeasureString`, then `DrawString`, placed by the node's margin and alignment
 * attributes.
 */
using Braledor.Api.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Braledor.Util;
using Newtonsoft.Json;
using Braledor.Manager.Properties;
using Braledor.Io;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2 {
        /// <summary>
        /// Draws one range label such as under, standard or over for a single value. The label text
        /// comes from the node's `under`, `standard` and `over` attributes. The category is chosen
        /// by a grade character when one can be read, and otherwise by comparing `value` against
        /// `low` and `top`. The node must carry `value`, `font`, `textSize`, `textStyle`,
        /// `marginLeft`, `marginTop` and `textAlignment`, because those lookups are not guarded.
        /// </summary>
        private void ParseNodeRangeType(XmlNode rangeTypeNode)
        {
            XmlAttributeCollection XmlAttrs = rangeTypeNode.Attributes;

            // `XmlNode.Attributes` is null for nodes that are not elements, so such a node draws
            // nothing.
            if (XmlAttrs == null) return;
            String grade = string.Empty;
            int gradeIndex = 0;
            decimal low, top;
            low = top = decimal.Zero;

            try
            {
                // A missing `grade` attribute makes the indexer return null, so `.Value` throws
                // `NullReferenceException`. The catch below turns that into "no grade".
                // `gradeIndex` defaults to 0 and picks a single character out of the resolved
                // grade string.
                grade = ValueToString(XmlAttrs["grade"].Value);
                if(XmlAttrs["gradeIndex"] != null)
                {
                    gradeIndex = int.Parse(XmlAttrs["gradeIndex"].Value);
                }
                // For example, a resolved grade of "213" with `gradeIndex` "1" gives "1", which
                // selects `under`. `gradeIndex` must be a valid position in the resolved string.
                grade = grade.Substring(gradeIndex, 1);
            }
            catch (NullReferenceException)
            {
                // An empty grade sends the method to the boundary comparison further down.
                grade = string.Empty;
            }

            // `value` is required and must resolve to a decimal. `strTemp` keeps the raw attribute
            // text, before resolution, so the MuscleMass test below can see the placeholder name.
            decimal value = decimal.Parse(ValueToString(XmlAttrs["value"].Value));
            string strTemp = XmlAttrs["value"].Value;

            // Under these two assembly versions, a node whose raw grade is the Edema grade
            // placeholder is not drawn at all. Any exception from that check is swallowed, and
            // processing continues.
            string sVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (sVersion.Equals("0.7.45.60017") || sVersion.Equals("0.8.0.60017"))
            {
                try
                {
                    if (XmlAttrs["grade"] != null && XmlAttrs["grade"].Value.Equals("{{Edema.Grade}}"))
                    {
                        return;
                    }
                }
                catch
                {

                }
            }
            
            try
            {
                // The Edema fluid boundaries are resolved in two steps. Removing "Fluid" turns
                // `{{Edema.BoundaryLowFluid}}` into `{{Edema.BoundaryLow}}`. That is resolved by
                // `ValueToString` and then passed to `GetEdemaFluid` with factor 1.0f.
                // ParseNodeText uses 1000.0f for its fluid values.
                if (XmlAttrs["low"].Value.Equals("{{Edema.BoundaryLowFluid}}") && XmlAttrs["top"].Value.Equals("{{Edema.BoundaryTopFluid}}"))
                {
                    low = decimal.Parse(GetEdemaFluid(ValueToString(XmlAttrs["low"].Value.Replace("Fluid", string.Empty)), 1.0f));
                    top = decimal.Parse(GetEdemaFluid(ValueToString(XmlAttrs["top"].Value.Replace("Fluid", string.Empty)), 1.0f));
                }
                else
                {
                    // Ordinary boundaries are resolved directly. If `low` or `top` is missing, the
                    // exception is caught and the missing bound stays 0. With both at 0 and no
                    // grade, any positive value compares as `over`.
                    low = decimal.Parse(ValueToString(XmlAttrs["low"].Value));
                    top = decimal.Parse(ValueToString(XmlAttrs["top"].Value));
                }
            }
            catch (NullReferenceException)
            {
            }

            string rangeType = string.Empty;

            // This is the boundary path. With low 18.5, top 25 and value 27, `value > top` picks
            // `over`. With value 20 it picks `standard`. The bounds themselves count as standard,
            // because both comparisons are strict.
            if (grade == null || grade == string.Empty)
            {
                if (low > value)
                {
                    rangeType = XmlAttrs["under"].Value;
                }
                else if (value > top)
                {
                    rangeType = XmlAttrs["over"].Value;
                }
                else
                {
                    rangeType = XmlAttrs["standard"].Value;
                }
            }
            else if (grade.Equals("1"))
            {
                // Grade "1" always means `under` and grade "3` always means `over`, whatever the
                // boundaries say.
                rangeType = XmlAttrs["under"].Value;
            }
            else if (grade.Equals("3"))
            {
                rangeType = XmlAttrs["over"].Value;
            }
            else
            {
                // Any other grade character, such as "2", falls back to `standard`.
                rangeType = XmlAttrs["standard"].Value;
            }

            try
            {
                // The MuscleMass relabeling applies only when the raw `value` text names a
                // MuscleMass placeholder. Each comparison upper-cases `rangeType`, so matching
                // ignores case. Any exception here leaves the label unchanged.
                if (strTemp.IndexOf("MuscleMass") > -1)
                {
                    string languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);
                    // Only the EN and US language codes, derived from the machine's AP version and
                    // the configured language tag, get replacement wording.
                    if (languageCode.Equals("EN") || languageCode.Equals("US"))
                    {
                        if (!_analysis.IS_APBOARD)
                        {
                            // On non-APBOARD records, the parenthesised labels are swapped:
                            // "(Lack)" becomes "(Under)" and "(Fit)" becomes "(Normal)". Other
                            // labels pass through untouched.
                            if (rangeType.ToUpper().Equals("(LACK)"))
                            {
                                rangeType = "(Under)";
                            }
                            else if (rangeType.ToUpper().Equals("(FIT)"))
                            {
                                rangeType = "(Normal)";
                            }
                        }
                        else
                        {
                            // On APBOARD records, the slash-prefixed labels are remapped according
                            // to the algorithm version derived from the AP version. From version 2
                            // upward, "/Well" becomes "/Over", and "/Under" and "/Optimal" become
                            // "/Under" and "/Normal".
                            if (Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) >= 2)
                            {
                                if (rangeType.ToUpper().Equals("/WELL"))
                                {
                                    rangeType = "/Over";
                                }
                                else if (rangeType.ToUpper().Equals("/UNDER"))
                                {
                                    rangeType = "/Under";
                                }
                                else if (rangeType.ToUpper().Equals("/OPTIMAL"))
                                {
                                    rangeType = "/Normal";
                                }
                            }
                            else
                            {
                                // Below algorithm version 2, "/Under" becomes "/Lack" and
                                // "/Optimal" becomes "/Fit", while "/Well" is kept as it is.
                                if (rangeType.ToUpper().Equals("/UNDER"))
                                {
                                    rangeType = "/Lack";
                                }
                                else if (rangeType.ToUpper().Equals("/OPTIMAL"))
                                {
                                    rangeType = "/Fit";
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            
            // `MeasureString` turns the margins and the `textAlignment` value into the start point
            // for this text and font, and the label is then drawn in black.
            Font font = CreateFont(XmlAttrs["font"].Value, XmlAttrs["textSize"].Value, XmlAttrs["textStyle"].Value);
            SolidBrush drawSolidBrush = new SolidBrush(Color.Black);
            PointF startPoint = MeasureString(float.Parse(XmlAttrs["marginLeft"].Value),
                                              float.Parse(XmlAttrs["marginTop"].Value),
                                              rangeType,
                                              XmlAttrs["textAlignment"].Value,
                                              font);

            _drawGraphics.DrawString(rangeType, font, drawSolidBrush, startPoint);

        }

        /// <summary>
        /// Draws one text element. Each attributed child of the node's first child yields one
        /// string, in document order, and the list is substituted into the `text` attribute as
        /// `{0}`, `{1}` and so on. Returning anywhere before the final draw leaves the element off
        /// the sheet entirely. Optional attributes such as `val1` to `val5`, `round-off` and `sign`
        /// are read inside `NullReferenceException` catches, so a missing attribute just skips that
        /// rule.
        /// </summary>
        private void ParseNodeText(XmlNode textNode)
        {
            XmlAttributeCollection XmlAttrs = textNode.Attributes;
            if (XmlAttrs == null) return;

            // `position` counts the values added so far, so it equals the index the next value
            // will get in `resultList`. `namePosition` records that index for the member name.
            // `rtnValue` carries the TW SMI suffix appended near the end.
            bool hasName = false;
            int position = 0;
            int namePosition = 0;
            string rtnValue = string.Empty;
            int month;
            bool amc = false;     // AMC
            string sVal = string.Empty;
            try
            {
                // The `val1` gate keys on the device's hemodialysis flag. "Hemodialysis_on"
                // elements are drawn only when the flag is not "0", and "Hemodialysis_non"
                // elements only when it is "0". If `val1` is absent, `sVal` stays empty and the
                // element is not gated here.
                sVal = XmlAttrs["val1"].Value;

                if (sVal.Equals("Hemodialysis_on"))
                {
                    if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.DEVICE_Hemodialysis.Equals("0"))
                    {
                        return;
                    }
                }
                else if (sVal.Equals("Hemodialysis_non"))
                {
                    if (!Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.DEVICE_Hemodialysis.Equals("0"))
                    {
                        return;
                    }
                }
            }
            catch (NullReferenceException)
            {

            }

            float fTempMargin;
            try
            {
                fTempMargin = float.Parse(XmlAttrs["marginLeft"].Value);
            }
            catch
            {
                //marginLeft attribute do not exists
            }

            // The assembly version string is compared later against specific version values to
            // hide or blank some placeholders.
            string sVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // `resultList` holds the formatted values, in the same order as the format indices in
            // the `text` attribute.
            List<string> resultList = new List<string>();

            if (textNode.HasChildNodes)
            {
                // Only the children of the first child are read, and children without attributes,
                // such as text or comment nodes, add no entry and do not advance `position`.
                foreach (XmlNode tempNode in textNode.FirstChild.ChildNodes)
                {
                    if (tempNode.Attributes != null)
                    {
                        // `value` is the raw placeholder text such as `{{Height}}`. It drives both
                        // rule chains below. Every `return` in this loop abandons the whole
                        // element, not just this value.
                        string value = tempNode.Attributes["value"].Value;
                        string tempData = string.Empty;
                        string languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);
                        // Dropping the first two characters keeps the numeric part of the AP
                        // version, so "CN0112" gives "0112".
                        string apVersion = _analysis.Machine.ApVersion.Substring(2);

                        // When neither a waist-hip ratio nor a visceral fat ratio was measured,
                        // any element that uses one of these waist or visceral placeholders is
                        // hidden.
                        if (_analysis.WaistHipRatio.Value == decimal.Zero && _analysis.VisFatRatio.Value == decimal.Zero)
                        {
                            if (value.Equals("{{WaistHipRatio.Value}}") || value.Equals("{{WaistMeasurement}}") ||
                                value.Equals("{{WaistHipRatio.Level}}") || value.Equals("{{WaistHipRatio.Level.Comment}}") ||
                                value.Equals("{{VisFatArea.Value}}") || value.Equals("{{VisceralFat.Value}}") ||
                                value.Equals("{{SubcuFatMass.Value}}"))
                            {
                                return;
                            }
                        }

                        // In program zone 3, elements tagged `kid_result` are hidden for members
                        // older than 17 whose KikoKidsState is 0.
                        if(Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                        {
                            try
                            {
                                if (XmlAttrs["val1"].Value.Equals("kid_result"))
                                {
                                    if (_analysis.Age > 17)
                                    {
                                        if (_analysis.KikoKidsState.Equals(0))
                                        {
                                            return;
                                        }
                                    }
                                }
                            }
                            catch (NullReferenceException)
                            {

                            }
                        }

                        // A zero child growth score hides the element. On "0112" machines, a zero
                        // waist measurement does the same.
                        if (value.Equals("{{CHILD_GROWTH_SCORE}}") && _analysis.CHILD_GROWTH_SCORE == decimal.Zero)
                        {
                            return;
                        }

                        if (apVersion.Equals("0112") && value.Equals("{{WaistMeasurement}}") && _analysis.WaistMeasurement == decimal.Zero)
                        {
                            return;
                        }

                        // On "0112" machines, limb thickness and AMC values are not shown for
                        // members aged 17 or younger.
                        if (apVersion.Equals("0112"))
                        {
                            if (value.Equals("{{ThickLeftArm}}") || value.Equals("{{ThickRightArm}}") || value.Equals("{{ThickLeftLeg}}") || value.Equals("{{ThickRightLeg}}") || value.Equals("{{AMC}}"))
                            {
                                amc = true;
                                if (_analysis.Age <= 17)
                                {
                                    return;
                                }
                            }
                        }

                        // Each ratio placeholder needs its own ratio to be non-zero, or the
                        // element is hidden.
                        if (value.Equals("{{WaistHipRatio.Value}}"))
                        {
                            if (_analysis.WaistHipRatio.Value == decimal.Zero)
                            {
                                return;
                            }
                        }
                        else if (value.Equals("{{VisFatRatio.Value}}"))
                        {
                            if (_analysis.VisFatRatio.Value == decimal.Zero)
                            {
                                return;
                            }
                        }
                            
                        if (value.Equals("{{PhaseangleQuantityTitle}}"))
                        {
                            // For "Mi" machines with no phase-angle value, the title element is
                            // replaced by a fixed "PA_N/A" string. It is drawn right-aligned at a
                            // fixed position with the element's font, and the method returns so
                            // the normal draw does not run.
                            if (_analysis.PhaseangleQuantity == decimal.Zero && _analysis.Machine.MachineCode.Equals("Mi"))
                            {
                                string strTemp = "PA_N/A";
                                Font fontTemp = CreateFont(XmlAttrs["font"].Value, XmlAttrs["textSize"].Value, XmlAttrs["textStyle"].Value);
                                SolidBrush drawSolidBrushTemp = new SolidBrush(Color.Black);
                                PointF startPointTemp = MeasureString(float.Parse("1150"),
                                                                  float.Parse("1695"),
                                                                  strTemp,
                                                                  "ALIGN_RIGHT",
                                                                  fontTemp);
                                _drawGraphics.DrawString(strTemp, fontTemp, drawSolidBrushTemp, startPointTemp);
                                return;
                            }
                        }
                        else if (value.Equals("{{AMC}}") && _analysis.Machine.ApVersion.Equals("CN0104") && _analysis.Machine.MachineCode.Equals("Mw"))
                        {
                            // On this AP version and machine code, the ASM element shows AMC
                            // divided by ten, so an AMC of 254 prints as 25.4. Other AMC elements
                            // on this setup keep `tempData` empty.
                            if (sVal.Equals("BC720CN0104_ASM"))
                            {
                                tempData = (_analysis.AMC / 10.0m).ToString();
                            }
                        }
                        else if(value.Equals("{{PhaseangleQuantityRange}}"))
                        {
                            // When no low phase-angle bound is stored, a fixed range is shown
                            // instead. Sex "1" gets 6.0° to 8.0°, and any other value gets 5.0° to
                            // 7.0°.
                            if(_analysis.PHASE_ANGLE_LOW == decimal.Zero)
                            {
                                string strTemp = "";
                                if(_analysis.Member.Sex.Equals("1"))
                                {
                                    strTemp = "(6.0°~8.0°)";
                                }
                                else
                                {
                                    strTemp = "(5.0°~7.0°)";
                                }
                                tempData = strTemp;
                            }
                        }
                        else if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) && value.Equals("{{child.unit}}"))
                        {
                            try
                            {
                                // In zone 3, the child unit text comes from `val1`, and the
                                // element is hidden when no waist-hip ratio exists.
                                if (_analysis.WaistHipRatio.Value == decimal.Zero)
                                {
                                    return;
                                }

                                tempData = XmlAttrs["val1"].Value;
                            }
                            catch (NullReferenceException)
                            {
                            }
                        }
                        else if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) && value.Equals("{{ChildGrowthComment}}"))
                        {
                            try
                            {
                                // A '|' in `val1` becomes a line break, so the comment can span
                                // several lines. It is shown only to members under 18.
                                string text = XmlAttrs["val1"].Value;
                                if (text.IndexOf('|') > -1)
                                {
                                    text = text.Replace('|', '\n');
                                }

                                if (_analysis.Age < 18)
                                {
                                    tempData = text;
                                }
                                else
                                {
                                    return;
                                }
                            }
                            catch (NullReferenceException)
                            {
                            }
                        }
                        else if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) && value.Equals("{{WaistHipRatio.Level.Comment}}"))
                        {
                            // A zero level hides the comment. Otherwise the level picks one of
                            // five texts by range: 1–4 gives val1, 5–8 val2, 9–10 val3, 11–15
                            // val4, and anything above gives val5. Level 6, for example, shows
                            // val2. All five attributes must exist, or the catch leaves `tempData`
                            // empty.
                            int level = _analysis.WaistHipRatio.Level;
                            if (level == 0) return;

                            try
                            {
                                string text1 = XmlAttrs["val1"].Value;
                                string text2 = XmlAttrs["val2"].Value;
                                string text3 = XmlAttrs["val3"].Value;
                                string text4 = XmlAttrs["val4"].Value;
                                string text5 = XmlAttrs["val5"].Value;
                                if (level <= 4)
                                {
                                    tempData = text1;
                                }
                                else if (level <= 8)
                                {
                                    tempData = text2;
                                }
                                else if (level <= 10)
                                {
                                    tempData = text3;
                                }
                                else if (level <= 15)
                                {
                                    tempData = text4;
                                }
                                else
                                {
                                    tempData = text5;
                                }
                            }
                            catch (NullReferenceException)
                            {
                            }
                        }
                        else if (value.Equals("{{Weight.CLOTHWEIGHT}}"))
                        {
                            // Clothing weight is resolved first and hides the element when it
                            // parses to zero.
                            tempData = ValueToString(tempNode.Attributes["value"].Value);
                            if (float.Parse(tempData) == 0.0f)
                            {
                                return;
                            }
                        }
                        else if (value.Equals("{{ControlWeek}}"))
                        {
                            // The weekly control step depends on the unit mode. Unit modes 1 and 3
                            // use 1.1, and the others use 0.5. The same divisors are used for
                            // `{{DurationToControl}}` just below.
                            if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                            {
                                tempData = string.Format("{0:0.0}", 1.1);
                            }
                            else
                            {
                                tempData = string.Format("{0:0.0}", 0.5);
                            }
                        }
                        else if (value.Equals("{{DurationToControl}}"))
                        {
                            // The weeks needed are |TargetToControl| divided by the weekly step
                            // and then rounded. A target of -3.3 in unit mode 1 gives 3.3 / 1.1 =
                            // 3. In other modes it gives 3.3 / 0.5 = 6.6, which rounds to 7. Guide
                            // 3 shows "0", and any other guide shows nothing.
                            if (1 == _analysis.ControlGuideForMe ||
                                2 == _analysis.ControlGuideForMe)
                            {
                                if (_analysis.Machine.IsKgLb == 1
                                    || _analysis.Machine.IsKgLb == 3)
                                {
                                    tempData = Math.Round(Math.Abs(_analysis.TargetToControl) / 1.1m).ToString(CultureInfo.CurrentCulture);
                                }
                                else
                                {
                                    tempData = Math.Round(Math.Abs(_analysis.TargetToControl) / 0.5m).ToString(CultureInfo.CurrentCulture);
                                }
                            }
                            else if (3 == _analysis.ControlGuideForMe)
                            {
                                tempData = "0";
                            }
                            else
                            {
                                tempData = string.Empty;
                            }
                        }
                        else if (value.Equals("{{Edema.GradeLow}}") || value.Equals("{{Edema.GradeTop}}"))
                        {
                            // Edema grade bounds are divided by 1000 and shown with three
                            // decimals, so a resolved "950" prints as "0.950".
                            tempData = ValueToString(tempNode.Attributes["value"].Value);
                            tempData = string.Format("{0:0.000}", float.Parse(tempData) / 1000.0f);
                        }
                        else if (value.Equals("{{Edema.GradeLowFluid}}") || value.Equals("{{Edema.GradeTopFluid}}"))
                        {
                            string dbData = string.Empty;
                            // As with the range boundaries, "Fluid" is removed to get the base
                            // placeholder. Here the factor passed to `GetEdemaFluid` is 1000.0f.
                            dbData = ValueToString(tempNode.Attributes["value"].Value.Replace("Fluid", string.Empty));
                            tempData = GetEdemaFluid(dbData, 1000.0f);
                        }
                        else if (value.Equals("{{BodyCellPercent}}"))
                        {
                            // These placeholders start empty in this chain. The second chain
                            // below, which keys on the same placeholder, then decides whether to
                            // hide them or fill them, as for `{{BodyCellPercent}}`.
                            tempData = string.Empty;
                        }
                        // 2019-02-28 위상각, 골격근 댓글 빈칸으로
                        else if (value.Equals("{{SMI_SUB_COMMENT}}"))
                        {
                            tempData = string.Empty;
                        }
                        else if (value.Equals("{{PHASEANGLE_SUB_COMMENT}}"))
                        {
                            tempData = string.Empty;
                        }
                        // 어린이 확인
                        else if (value.Equals("{{MAN_SUB_AGE}}"))
                        {
                            // The first chain only gates the age placeholders: non-kids, judged by
                            // analysis date and birthday, hide the element. The actual age or
                            // month numbers are filled in by the later `{{MAN_SUB_*}}` branches of
                            // the second chain.
                            if ((sVersion.Equals("0.7.45.60035") && ManagerCommon.IsKid(_analysis)) || Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 3)
                            {
                                if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday)) return;

                                tempData = string.Empty;
                            }
                            else
                            {
                                if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday)) return;
                            
                                tempData = string.Empty;
                            }
                            
                        }
                        else if (value.Equals("{{MAN_SUB_MONTH}}") || value.Equals("{{MAN_SUB_AGE_MONTH}}"))   // 어린이 확인
                        {
                            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday)) return;

                            tempData = string.Empty;
                        }
                        // 2019-04-05 FM 최소정상
                        else if (value.Equals("{{FM.MinVal}}"))
                        {
                            try
                            {
                                // The minimum fat-mass text is picked by age first. Members under
                                // 18 get val3, adult males get val2, and everyone else gets val1.
                                string sVal1 = XmlAttrs["val1"].Value;
                                string sVal2 = XmlAttrs["val2"].Value;
                                string sVal3 = XmlAttrs["val3"].Value;

                                if(_analysis.Age < 18)
                                {
                                    tempData = sVal3;
                                    
                                }
                                else if(_analysis.Gender.Equals("male"))
                                {
                                    tempData = sVal2;
                                }
                                else
                                {
                                    tempData = sVal1;
                                }
                            }
                            catch (NullReferenceException)
                            {
                            }
                        }
                        // 2019-04-05 BMI 최소정상
                        else if (value.Equals("{{BMI.MinVal}}"))
                        {
                            try
                            {
                                string sVal1 = XmlAttrs["val1"].Value;
                                string sVal2 = XmlAttrs["val2"].Value;
                                string sVal3 = XmlAttrs["val3"].Value;

                                // The minimum BMI text is val2 for members under 18 and val1
                                // otherwise. val3 is read but plays no part in the choice.
                                if (_analysis.Age < 18)
                                {
                                    tempData = sVal2;

                                }
                                else
                                {
                                    tempData = sVal1;
                                }
                            }
                            catch (NullReferenceException)
                            {
                            }
                        }
                        // 2019-04-05 PBF 최소정상
                        else if (value.Equals("{{PBF.MinVal}}"))
                        {
                            try
                            {
                                string sVal1 = XmlAttrs["val1"].Value;
                                string sVal2 = XmlAttrs["val2"].Value;
                                string sVal3 = XmlAttrs["val3"].Value;

                                // For percent body fat, gender is tested before age. Any male,
                                // including one under 18, gets val1. A female under 18 gets val3,
                                // and an adult female gets val2.
                                if (_analysis.Gender.Equals("male"))
                                {
                                    tempData = sVal1;
                                }
                                else if (_analysis.Age < 18)
                                {
                                    tempData = sVal3;
                                }
                                else
                                {
                                    tempData = sVal2;
                                }
                            }
                            catch (NullReferenceException)
                            {
                            }
                        }
                        else if (value.Equals("{{ThickLeftArm}}") || value.Equals("{{ThickRightArm}}") || value.Equals("{{ThickLeftLeg}}") || value.Equals("{{ThickRightLeg}}") || value.Equals("{{AMC}}"))
                        {
                            // On Md machines with CN0112, limb and AMC values are always resolved.
                            // Elsewhere they are resolved only when at least one thickness or AMC
                            // value is positive, and otherwise `tempData` stays empty.
                            if (_analysis.Machine.MachineCode.Equals("Md") && _analysis.Machine.ApVersion.Equals("CN0112"))
                            {
                                tempData = ValueToString(tempNode.Attributes["value"].Value);
                            }
                            else
                            {
                                // Because of the else-if chain, `nVCount` can only be 0 or 1. It
                                // records whether any of the five measurements is above zero.
                                int nVCount = 0;

                                if (_analysis.ThickLeftArm > decimal.Zero)
                                {
                                    nVCount += 1;
                                }
                                else if (_analysis.ThickRightArm > decimal.Zero)
                                {
                                    nVCount += 1;
                                }
                                else if (_analysis.ThickLeftLeg > decimal.Zero)
                                {
                                    nVCount += 1;
                                }
                                else if (_analysis.ThickRightLeg > decimal.Zero)
                                {
                                    nVCount += 1;
                                }
                                else if (_analysis.AMC > decimal.Zero)
                                {
                                    nVCount += 1;
                                }

                                if (nVCount > 0)
                                {
                                    tempData = ValueToString(tempNode.Attributes["value"].Value);
                                }
                            }
                        }
                        else if (value.Equals("{{WhrOrVsr}}"))
                        {
                            // The label prefers WHR when a waist-hip ratio exists, falls back to
                            // VSR when only a visceral fat ratio exists, and hides the element
                            // when neither exists.
                            if (_analysis.WaistHipRatio.Value > decimal.Zero)
                            {
                                tempData = "(WHR)".ToString();
                            }
                            else if (_analysis.VisFatRatio.Value > decimal.Zero)
                            {
                                tempData = "(VSR)".ToString();
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            // Any placeholder without a special rule is resolved directly through
                            // `ValueToString`.
                            tempData = ValueToString(tempNode.Attributes["value"].Value);
                        }

                        // An optional `round-off` attribute passes the value through
                        // `ConvertFloatingPointData` to control its decimals. If the attribute is
                        // missing, its lookup throws `NullReferenceException`, which is caught,
                        // and the text is kept as it is.
                        try
                        {
                            // 소숫점 개수 제어
                            double roundOff = double.Parse(tempNode.Attributes["round-off"].Value);
                            tempData = ConvertFloatingPointData(tempData, roundOff).ToString(CultureInfo.CurrentCulture);
                        }
                        catch (NullReferenceException)
                        {
                        }

                        // The second chain works on the already resolved and rounded `tempData`.
                        // Several placeholders, such as `{{BodyCellPercent}}` and the
                        // `{{MAN_SUB_*}}` family, are handled in both chains. The first chain
                        // gates or blanks them, and this chain fills or hides them. The sex text
                        // comes from resources keyed by language code, such as "Male_EN".
                        if (tempNode.Attributes["value"].Value.Equals("{{Member.Sex}}"))
                        {
                            if (IoCommon.IsMale(_analysis.Gender))
                            {
                                tempData = Properties.Resources.ResourceManager.GetString("Male_" + languageCode);
                            }
                            else
                            {
                                tempData = Properties.Resources.ResourceManager.GetString("Female_" + languageCode);
                            }

                            // On NO0103 machines, the sex words are replaced for records whose
                            // KikoKidsState is 1, or 2 with age over 17.
                            if (_analysis.Machine.ApVersion.Equals("NO0103"))
                            {
                                if (_analysis.KikoKidsState.Equals(1) || (_analysis.KikoKidsState.Equals(2) && _analysis.Age > 17))
                                {
                                    if (IoCommon.IsMale(_analysis.Gender))
                                    {
                                        tempData = "Mann"; // nb-NO Mann/Kvinne
                                    }
                                    else
                                    {
                                        tempData = "Kvinne";
                                    }
                                }
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{AnalysisDate}}"))
                        {
                            // The stored analysis date must be a twelve-digit yyyyMMddHHmm stamp.
                            // It is printed as a short date in the configured language's culture,
                            // followed by two spaces and a 24-hour time.
                            DateTime measurementTime = DateTime.ParseExact(tempData, "yyyyMMddHHmm",
                                                                           CultureInfo.InvariantCulture,
                                                                           DateTimeStyles.AssumeLocal);

                            CultureInfo cultureInfo =
                                    App.GetCultureInfo(Settings.Default.LanguageTag);

                            tempData = measurementTime.ToString("d", cultureInfo) + "  "
                                                            + measurementTime.ToString("HH:mm");
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{Member.Name}}"))
                        {
                            // The name's index in `resultList` is kept so the name can be fitted
                            // to a width limit later. `{{Member.IdNumber}}` also sets `hasName`
                            // but leaves `namePosition` at its current value.
                            hasName = true;
                            namePosition = position;
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{Member.IdNumber}}"))
                        {
                            hasName = true;
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{VisceralFat.Value}}"))
                        {
                            // Under the two listed assembly versions, visceral fat is always
                            // blanked. Otherwise it is blanked only when it is zero, and unlike
                            // the ratios above this does not hide the element.
                            if (sVersion.Equals("0.7.45.60017") || sVersion.Equals("0.8.0.60017"))
                            {
                                tempData = string.Empty;
                            }
                            else
                            {
                                if (float.Parse(tempData) == 0.0f)
                                {
                                    tempData = string.Empty;
                                }
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{PhaseangleQuantity}}"))
                        {
                            // A zero phase angle hides the element. Body age and total score do
                            // the same, but a value that fails to parse is swallowed and shown as
                            // it is.
                            if (float.Parse(tempData) == 0.0f)
                            {
                                return;
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{SubcuFatMass.Value}}"))
                        {
                            if (float.Parse(tempData) == 0.0f)
                            {
                                tempData = string.Empty;
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{BodyAge}}"))
                        {
                            try
                            {
                                if (float.Parse(tempData) == 0.0f)
                                {
                                    return;
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{TotalScore}}"))
                        {
                            try
                            {
                                if (float.Parse(tempData) == 0.0f)
                                {
                                    return;
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{Height}}"))
                        {
                            // Heights are converted only in unit modes 1 and 3, where the value is
                            // split into feet and inches. It is scaled to tenths, and 120 tenths
                            // make one foot. "67.5" becomes 675, giving 675 / 120 → 5 ft and (675
                            // % 120) / 10 → 7.5 in.
                            if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                            {
                                float sngTempHeight = float.Parse(tempData) * 10;
                                Logger.Instance.WriteLogInfo("{{Height}} sngTempHeight",sngTempHeight.ToString());
                                int shtFt = (int)(Math.Truncate(sngTempHeight / 120f));
                                float shtIn = (float)(Math.Truncate(sngTempHeight % 120f) / 10.0);

                                string sTemp1 = shtFt.ToString();
                                string sTemp2 = shtIn.ToString("##0.0");

                                try
                                {
                                    // For these four AP version codes, the output carries explicit
                                    // "ft" and "in" units, as in "5 ft 7.5 in". Other layouts
                                    // separate the numbers with spaces sized to fit the sheet's
                                    // printed unit labels.
                                    if (_analysis.Machine.ApVersion.Substring(2, 4).Equals("0104")
                                        || _analysis.Machine.ApVersion.Substring(2, 4).Equals("0105")
                                        || _analysis.Machine.ApVersion.Substring(2, 4).Equals("0301")
                                        || _analysis.Machine.ApVersion.Substring(2, 4).Equals("0302"))
                                    {
                                        tempData = sTemp1 + " ft " + sTemp2 + " in";
                                    }
                                    else
                                    {
                                        // On Mg, Mh and Mv machines, EN in unit mode 3 uses a
                                        // wider gap than the other cases. An AP version too short
                                        // for `Substring(2, 4)` lands in the catch and uses the
                                        // default gap.
                                        if (_analysis.Machine.MachineCode.Equals("Mg") ||
                                            _analysis.Machine.MachineCode.Equals("Mh") ||
                                            _analysis.Machine.MachineCode.Equals("Mv"))
                                        {
                                            if (languageCode.Equals("EN") && _analysis.Machine.IsKgLb == 3) //inch
                                            {
                                                tempData = sTemp1 + "             " + sTemp2;
                                            }
                                            else
                                            {
                                                tempData = sTemp1 + "        " + sTemp2;
                                            }
                                        }
                                        else if (_analysis.Machine.ApVersion.Substring(2, 4).Equals("0100"))
                                        {
                                            tempData = sTemp1 + "            " + sTemp2;
                                        }
                                        else
                                        {
                                            tempData = sTemp1 + "            " + sTemp2;
                                        }
                                    }
                                }
                                catch
                                {
                                    tempData = sTemp1 + "            " + sTemp2;
                                }
                            }
                        }
                        // 2018-06-12 Lite 의 경우 추천 체중은 보여줄 필요가 없다.
                        else if (tempNode.Attributes["value"].Value.Equals("{{Weight.WeightRecommend}}"))
                        {
                            // On Mf machines that are not APBOARD records, the recommended-weight
                            // element is not drawn at all.
                            if (!_analysis.IS_APBOARD && _analysis.Machine.MachineCode.Equals("Mf"))
                            {
                                return;
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{TargetToControl}}"))
                        {
                            // The target shown follows the control guide. Guide 1 uses the
                            // fat-mass control value, guide 2 the muscle-mass control value, and
                            // guide 3 prints "0.0". Any other guide keeps the resolved
                            // placeholder.
                            if (_analysis.ControlGuideForMe == 1)
                            {
                                tempData = _analysis.BodyFatMass.ControlValue.ToString("F1");
                            }
                            else if (_analysis.ControlGuideForMe == 2)
                            {
                                tempData = _analysis.MuscleMass.ControlValue.ToString("F1");
                            }
                            else if (_analysis.ControlGuideForMe == 3)
                            {
                                tempData = string.Format("{0:0.0}", 0);
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{Edema.ArmRightValue}}") 
                            || tempNode.Attributes["value"].Value.Equals("{{Edema.ArmLeftValue}}") 
                            || tempNode.Attributes["value"].Value.Equals("{{Edema.LegRightValue}}") 
                            || tempNode.Attributes["value"].Value.Equals("{{Edema.LegLeftValue}}") 
                            || tempNode.Attributes["value"].Value.Equals("{{Edema.TrunkValue}}"))
                        {
                            // A zero value hides the element for each edema segment, for beauty
                            // weight and for its control value.
                            if (float.Parse(tempData) == 0.0f)
                            {
                                return;
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{BeautyWeight}}"))
                        {
                            if (float.Parse(tempData) == 0.0f)
                            {
                                return;
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{BeautyWeightControlValue}}"))
                        {
                            if ((float)_analysis.BeautyWeight == 0.0f)
                            {
                                return;
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{BodyCellPercent}}"))
                        {
                            // Body cell mass hides the element when it is zero. In region IT it
                            // also prints its share of weight, truncated to one decimal. For
                            // example, 30.5 and 70 give (int)(30500 / 70) = 435, which prints as
                            // "30.5 (43.5%)".
                            if ((float)_analysis.BodyCell.Value == 0.0f)
                            {
                                return;
                            }
                            if (_analysis.Machine.REGIONCODE.Equals("IT"))
                            {
                                int nPercent = (int)(((float)_analysis.BodyCell.Value * 1000) / (float)_analysis.Weight.Value);
                                tempData = string.Format("{0:0.0}", (float)_analysis.BodyCell.Value) + " (" + string.Format("{0:0.0}", nPercent / 10.0) + "%)";
                            }
                            else
                            {
                                tempData = string.Format("{0:0.0}", (float)_analysis.BodyCell.Value);
                            }        
                        }                            
                        else if (tempNode.Attributes["value"].Value.Equals("{{SMI}}") && 
                            Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) <= 3 &&
                            _analysis.Machine.REGIONCODE.Equals("TW"))
                        {
                            // This TW branch, for algorithm versions up to 3, comes before the
                            // general SMI branch, so the 0112 age check below does not apply to
                            // these records. It stores a Normal or Under suffix in `rtnValue`,
                            // worded for TW or English, and the suffix is appended to the final
                            // text only for region TW.
                            if (float.Parse(tempData) == 0.0f)
                            {
                                return;
                            }

                            string SubFormattedText1 = string.Empty;
                            string SubFormattedText2 = string.Empty;
                            
                            if (languageCode.Equals("TW"))
                            {
                                SubFormattedText1 = " (標準)";
                                SubFormattedText2 = " (低於標準)";
                            }
                            else
                            {
                                SubFormattedText1 = " (Normal)";
                                SubFormattedText2 = " (Under)";
                            }

                            // Males count as normal from 7.0 upward and females from 5.7 upward.
                            // So 7.2 for a male gives " (Normal)", and 5.5 for a female gives "
                            // (Under)".
                            if (IoCommon.IsMale(_analysis.Gender))
                            {
                                if (float.Parse(tempData) >= 7.0f)
                                {
                                    rtnValue = SubFormattedText1;
                                }
                                else
                                {
                                    rtnValue = SubFormattedText2;
                                }
                            }
                            else
                            {
                                if (float.Parse(tempData) >= 5.7f)
                                {
                                    rtnValue = SubFormattedText1;
                                }
                                else
                                {
                                    rtnValue = SubFormattedText2;
                                }
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{SMI}}") ||
                            tempNode.Attributes["value"].Value.Equals("{{ASMI}}") ||
                            tempNode.Attributes["value"].Value.Equals("{{FFMI}}"))
                        {
                            // SMI, ASMI and FFMI hide the element when they are zero, and on
                            // "0112" machines also for members aged 17 or younger.
                            amc = true;
                            if (float.Parse(tempData) == 0.0f)
                            {
                                return;
                            }

                            if (apVersion.Equals("0112") && _analysis.Age <= 17)
                            {
                                return;
                            }
                        }
                        else if (tempNode.Attributes["value"].Value.Equals("{{SMI_SUB_COMMENT}}"))
                        {
                            // The SMI sub-comment, left empty by the first chain, is drawn only in
                            // region TW and only when SMI is non-zero.
                            if (!_analysis.Machine.REGIONCODE.Equals("TW"))
                            {
                                return;
                            }
                            if ((float)_analysis.SMI == 0.0f)
                            {
                                return;
                            }
                        }
                            else if (tempNode.Attributes["value"].Value.Equals("{{Edema.Value}}"))
                            {
                                // Under the two listed assembly versions, the edema value is never
                                // drawn. Under other versions, it is hidden when it is zero.
                                if (sVersion.Equals("0.7.45.60017") || sVersion.Equals("0.8.0.60017"))
                                {
                                    return;
                                }
                                else
                                {
                                    if (float.Parse(tempData) == 0.0f)
                                    {
                                        return;
                                    }
                                }
                            }
                            else if (tempNode.Attributes["value"].Value.Equals("{{PHASEANGLE_SUB_COMMENT}}"))
                            {
                                // The phase-angle sub-comment is drawn only when the phase angle
                                // lies outside 2.0 to 12.0. Both bounds count as inside.
                                if ((float)_analysis.PhaseangleQuantity >= 2.0f && (float)_analysis.PhaseangleQuantity <= 12.0f)
                                {
                                    return;
                                }
                            }
                            // 어린이 항목 //////////////////////////////////
                            else if (value.Equals("{{MAN_SUB_AGE}}"))
                            {
                                // Both version branches compute the same whole-year age from the
                                // birthday and the analysis date.
                                if (sVersion.Equals("0.7.45.60035") || Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 3)
                                {
                                    tempData = Common.GetRealAge(_analysis.Member.Birthday, _analysis.AnalysisDate).ToString();
                                }
                                else
                                {
                                    tempData = Common.GetRealAge(_analysis.Member.Birthday, _analysis.AnalysisDate).ToString();
                                }
                            }
                            else if (value.Equals("{{MAN_SUB_MONTH}}"))
                            {
                                // `{{MAN_SUB_MONTH}}` shows the total age in months, while
                                // `{{MAN_SUB_AGE_MONTH}}` shows the months left over after whole
                                // years. For example, 100 months gives 100 % 12 = 4.
                                month = Common.GetRealMonth(_analysis.Member.Birthday, _analysis.AnalysisDate);
                                tempData = month.ToString();
                            }
                            else if (value.Equals("{{MAN_SUB_AGE_MONTH}}"))
                            {
                                month = Common.GetRealMonth(_analysis.Member.Birthday, _analysis.AnalysisDate);
                                tempData = (month % 12).ToString();
                            }
                            else
                                // 2019-08-15 BodyCell 조회
                                if (tempNode.Attributes["value"].Value.Equals("{{BodyCell.BoundaryLow}}"))
                                {
                                    // On KR0103 Mh machines, the body cell lower bound is hidden
                                    // when KikoKidsState is 0.
                                    if (_analysis.Machine.ApVersion.Equals("KR0103") 
                                        && _analysis.Machine.MachineCode.Equals("Mh")
                                        && _analysis.KikoKidsState == 0)
                                    {
                                        return;
                                    }
                                }

                        bool bSign = false;

                        try
                        {
                            // `sign` is optional. When it is "true", the value must parse as a
                            // decimal, and non-negative values get a leading '+'.
                            bSign = bool.Parse(tempNode.Attributes["sign"].Value);
                        }
                        catch (NullReferenceException)
                        {
                        }

                        // With `sign` set, "2.3" becomes "+2.3" and "0" becomes "+0", while "-1.0"
                        // keeps its own minus sign.
                        if (bSign && decimal.Zero <= decimal.Parse(tempData))
                        {
                            resultList.Add(String.Format("+{0}", tempData));
                        }
                        else
                        {
                            resultList.Add(tempData);
                        }

                        // `position` advances only after a value is actually added, which keeps it
                        // aligned with `resultList` indices.
                        position++;
                    }
                }
            }

            try
            {
                // Elements tagged AMC_Not_Print are drawn only for members under 18.
                if (XmlAttrs["val1"].Value.Equals("AMC_Not_Print"))
                {
                    amc = true;
                    if (_analysis.Age >= 18)
                    {
                        return;
                    }
                }
            }
            catch(NullReferenceException)
            {

            }

            string formattedText = XmlAttrs["text"].Value;
            // The `text` attribute is a composite format string, and `resultList` supplies its
            // arguments by index. A format index beyond the number of collected values makes
            // `String.Format` throw `FormatException`.
            formattedText = String.Format(formattedText, resultList.ToArray());

            // 2019-09-07 (WHR) 값이 일본어 버전에서 없을 경우 (VSR) 표시하기
            if (_analysis.Machine.ApVersion.Equals("JP0301"))
            {
                // On JP0301, a bare WHR or VSR label is rewritten to whichever ratio was actually
                // measured. If neither was measured, the label is not drawn.
                if (formattedText.Equals("(WHR)") || formattedText.Equals("(VSR)") || formattedText.Equals("WHR") || formattedText.Equals("VSR"))
                {
                    if (_analysis.WaistHipRatio.Value > decimal.Zero)
                    {
                        formattedText = "(WHR)".ToString();
                    }
                    else if (_analysis.VisFatRatio.Value > decimal.Zero)
                    {
                        formattedText = "(VSR)".ToString();
                    }
                    else
                    {
                        return;
                    }
                }
            }

            Font font = CreateFont(XmlAttrs["font"].Value, XmlAttrs["textSize"].Value, XmlAttrs["textStyle"].Value);
            SolidBrush drawSolidBrush = new SolidBrush(Color.Black);

            // `limitX` is the width limit used when fitting a name. It is 476 by default, 466
            // under the one listed assembly version, and 400 in program zone 3.
            int limitX = 476;
            if(sVersion.Equals("0.7.45.60035"))
            {
                limitX = 466;
            }
            else if(Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
            {
                limitX = 400;
            }
            else
            {
                limitX = 476;
            }

            // When a name or ID element produced at least two values, the text is rebuilt by
            // `MeasureStringWidth` from the raw template. It receives the values, the name's
            // index, the font and `limitX`, and uses typographic string measurement.
            if (hasName && resultList.Count >= 2)
            {
                formattedText = MeasureStringWidth(XmlAttrs["text"].Value,
                                                   resultList,
                                                   namePosition,
                                                   font,
                                                   limitX,
                                                   StringFormat.GenericTypographic);
            }

            // For region TW, a space and `rtnValue` are appended. `rtnValue` is empty unless the
            // TW SMI branch filled it.
            if(_analysis.Machine.REGIONCODE.Equals("TW"))
            {
                formattedText = formattedText + " " + rtnValue;
            }

            // 2019-01-08 PhaseangleLabelText 표시 분기
            if (XmlAttrs["textAlignment"].Value.Equals("VERTICAL"))
            {
                // Vertical text moves the origin to the margin point and rotates by 270°, so the
                // string runs bottom to top starting there. `ResetTransform` undoes both changes
                // so that later draws on the shared surface are not rotated.
                _drawGraphics.TranslateTransform(float.Parse(XmlAttrs["marginLeft"].Value),
                                                  float.Parse(XmlAttrs["marginTop"].Value));
                _drawGraphics.RotateTransform(270);
                _drawGraphics.DrawString(formattedText, font, drawSolidBrush, 0, 0);
                _drawGraphics.ResetTransform();
            }
            else
            {
                // Horizontal text is placed by `MeasureString`, which takes the margins, the
                // measured string and the `textAlignment` value.
                PointF startPoint = MeasureString(float.Parse(XmlAttrs["marginLeft"].Value),
                                                  float.Parse(XmlAttrs["marginTop"].Value),
                                                  formattedText,
                                                  XmlAttrs["textAlignment"].Value,
                                                  font);

                _drawGraphics.DrawString(formattedText, font, drawSolidBrush, startPoint);
            }
        }
    }
}
