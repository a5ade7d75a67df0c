/*
 * Draws the text elements of an XML sheet layout onto the shared `_drawGraphics` surface, using
 * values read from the current `_analysis`. ParseNodeText builds one argument per placeholder
 * child node. ValueToString resolves `{{A.B}}` tokens against `_analysis` by reflection, and
 * per-token rules then reformat a value, blank it, or cancel the whole node. The arguments fill
 * the node's composite `text` attribute, and a name field can be shortened by MeasureStringWidth
 * to fit a width. The mode variants choose among fixed attribute strings or horizontal offsets
 * from a resolved mode value. Every drawing method builds its font with CreateFont and gets its
 * draw point from MeasureString before calling DrawString.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Braledor.Api.Model;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet_ALL
    {
        #region "TEXT"

        /// <summary>
        /// Draws one text node. Each placeholder child becomes one entry in `arguments`, in
        /// document order. Those entries fill `{0}`, `{1}` and so on in the `text` attribute. A
        /// `return` inside the loop leaves the method, so the whole node is skipped and nothing is
        /// drawn for it.
        /// </summary>
        private void ParseNodeText(System.Xml.XmlNode textNode)
        {
            System.Xml.XmlAttributeCollection atts = textNode.Attributes;
            // A node without attributes has nothing to position or format, so it is silently
            // skipped.
            if (atts == null)
            {
                return;
            }
            // `nameArgIndex` counts the arguments added so far. `nameIndex` records the slot where
            // `{{Member.Name}}` landed. `nameSearch` turns on width trimming after formatting.
            // `srOutstandAddParam` holds the SMI label that is appended for the TW region.
            bool nameSearch = false;
            int nameArgIndex = 0;
            int nameIndex = 0;
            string srOutstandAddParam = string.Empty;

            // `marginLeft` is optional here: if it is missing or unparsable, the x position stays
            // 0. `marginTop` is parsed later with no fallback.
            float textX = 0;
            try
            {
                textX = float.Parse(atts["marginLeft"].Value);
            }
            catch { }

            // The running assembly version is compared with a few exact version strings below to
            // switch output for those builds.
            string currentVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            List<string> arguments = new List<string>();
            if (textNode.HasChildNodes)
            {
                // Placeholders are read from the children of the first child only, not from all
                // descendants of the text node.
                foreach (System.Xml.XmlNode subnode in textNode.FirstChild.ChildNodes)
                {
                    // Children without attributes are skipped without using an argument slot, so
                    // the format indices stay aligned with the attributed children.
                    if (subnode.Attributes == null)
                        continue;

                    string value = subnode.Attributes["value"].Value;
                    string strValue = string.Empty;
                    // The language code is computed once per child. It picks the localized sex
                    // resources and drives the "TW" and "EN" checks below.
                    string language = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);

                    // First stage: turn the token into a raw `strValue`. Tokens that need data
                    // from `_analysis` rather than a direct property path start out empty here and
                    // are filled or filtered in the second stage.
                    if (value.Equals("{{ControlWeek}}"))
                    {
                        // Machines with `IsKgLb` equal to 1 or 3 show 1.1, and all others 0.5. The
                        // same two numbers are the divisors in `{{DurationToControl}}`.
                        if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                        {
                            strValue = string.Format("{0:0.0}", 1.1);
                        }
                        else
                        {
                            strValue = string.Format("{0:0.0}", 0.5);
                        }
                    }
                    else if (value.Equals("{{DurationToControl}}"))
                    {
                        // The target amount is divided by the step and rounded with decimal
                        // `Math.Round`, which rounds halves to even. For example, |-3.3| / 1.1
                        // gives "3", and 1.25 / 0.5 = 2.5 gives "2". Guide mode 3 yields "0", and
                        // any other mode yields an empty string.
                        if (1 == _analysis.ControlGuideForMe || 2 == _analysis.ControlGuideForMe)
                        {
                            if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                            {
                                strValue = Math.Round(Math.Abs(_analysis.TargetToControl) / 1.1m).ToString();
                            }
                            else
                            {
                                strValue = Math.Round(Math.Abs(_analysis.TargetToControl) / 0.5m).ToString();
                            }
                        }
                        else if (3 == _analysis.ControlGuideForMe)
                        {
                            strValue = "0";
                        }
                        else
                        {
                            strValue = string.Empty;
                        }
                    }
                    else if (value.Equals("{{Edema.GradeLow}}") || value.Equals("{{Edema.GradeTop}}"))
                    {
                        // The resolved value is divided by 1000 and shown with three decimals. For
                        // example, 380 becomes "0.380".
                        strValue = ValueToString(subnode.Attributes["value"].Value);
                        strValue = string.Format("{0:0.000}", (float.Parse(strValue) / 1000.0f));
                    }
                    else if (value.Equals("{{Edema.GradeLowFluid}}") || value.Equals("{{Edema.GradeTopFluid}}"))
                    {
                        var strEdemaValue = string.Empty;
                        // Removing "Fluid" maps, for example, `{{Edema.GradeLowFluid}}` to
                        // `{{Edema.GradeLow}}` before the value is resolved and passed to
                        // GetEdemaFluid.
                        strEdemaValue = ValueToString(subnode.Attributes["value"].Value.Replace("Fluid", string.Empty));
                        strValue = GetEdemaFluid(strEdemaValue, 1000.0f);
                    }
                    else if (value.Equals("{{BodyCellPercent}}"))
                    {
                        // These tokens start empty. Their text, or the decision to skip the node,
                        // comes from the matching branch in the second stage.
                        strValue = string.Empty;
                    }
                    else if (value.Equals("{{SMI_SUB_COMMENT}}"))
                    {
                        strValue = string.Empty;
                    }
                    else if (value.Equals("{{PHASEANGLE_SUB_COMMENT}}"))
                    {
                        strValue = string.Empty;
                    }
                    else if (value.Equals("{{MAN_SUB_AGE}}"))
                    {
                        // `&&` binds tighter than `||`, so this reads as (that version and IsKid)
                        // or zone code 3. If neither this test nor the next IsKid check passes,
                        // the node is not drawn at all.
                        if ("0.7.45.60035".Equals(currentVersion) && ManagerCommon.IsKid(_analysis) || Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 3)
                        {
                            strValue = string.Empty;
                        }
                        else if (ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                        {
                            strValue = string.Empty;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (value.Equals("{{MAN_SUB_MONTH}}") || value.Equals("{{MAN_SUB_AGE_MONTH}}"))
                    {
                        // Months start empty and are computed in the second stage.
                        strValue = string.Empty;
                    }
                    else
                    {
                        // Any other token is resolved directly through the reflection path in
                        // ValueToString.
                        strValue = ValueToString(subnode.Attributes["value"].Value);
                    }

                    // 라운드 처리 (부동 소수점 데이터 처리)
                    try
                    {
                        // `round-off` is optional. When it is missing, the attribute lookup
                        // returns null, `.Value` throws NullReferenceException, and the value is
                        // left unrounded.
                        strValue = ConvertFloatingPointData(strValue, double.Parse(subnode.Attributes["round-off"].Value)).ToString();
                    }
                    catch (NullReferenceException) { }

                    // Second stage: token-specific formatting and filtering of `strValue`. Many
                    // branches return when the value is zero, which removes the whole text node
                    // rather than printing "0".
                    if (subnode.Attributes["value"].Value.Equals("{{Member.Sex}}"))
                    {
                        if (Io.IoCommon.IsMale(_analysis.Gender))
                        {
                            strValue = Properties.Resources.ResourceManager.GetString("Male_" + language);
                        }
                        else
                        {
                            strValue = Properties.Resources.ResourceManager.GetString("Female_" + language);
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{AnalysisDate}}"))
                    {
                        // The resolved date must be exactly 12 digits in `yyyyMMddHHmm` form, or
                        // ParseExact throws. The output is the culture's short date pattern, four
                        // spaces, then 24-hour time.
                        DateTime analysisTime = DateTime.ParseExact(strValue, "yyyyMMddHHmm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal);

                        System.Globalization.CultureInfo ci = App.GetCultureInfo(Properties.Settings.Default.LanguageTag);
                        strValue = analysisTime.ToString("d", ci) + "    " + analysisTime.ToString("HH:mm");
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{Member.Name}}"))
                    {
                        // Records which argument slot holds the name, so MeasureStringWidth knows
                        // which of the first two arguments to shorten.
                        nameSearch = true;
                        nameIndex = nameArgIndex;
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{Member.IdNumber}}"))
                    {
                        // The ID number also turns on trimming, but `nameIndex` is not moved.
                        // Without a name token the slot stays 0, so the first argument is the one
                        // shortened.
                        nameSearch = true;
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{VisceralFat.Value}}"))
                    {
                        // Visceral fat is blanked for two exact build versions, and also when its
                        // value is zero. The node is still drawn with an empty slot.
                        if (currentVersion.Equals("0.7.45.60017") || currentVersion.Equals("0.8.0.60017"))
                        {
                            strValue = string.Empty;
                        }
                        else if (float.Parse(strValue) == 0)
                        {
                            strValue = string.Empty;
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{PhaseangleQuantity}}"))
                    {
                        // A zero phase-angle quantity removes the whole node.
                        if (float.Parse(strValue) == 0)
                        {
                            return;
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{SubcuFatMass.Value}}"))
                    {
                        if (float.Parse(strValue) == 0)
                        {
                            strValue = string.Empty;
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{BodyAge}}"))
                    {
                        // A zero body age skips the node. A value that cannot be parsed is
                        // ignored, and the node is drawn with that text.
                        try
                        {
                            if (float.Parse(strValue) == 0)
                            {
                                return;
                            }
                        }
                        catch { }
                    }

                    else if (subnode.Attributes["value"].Value.Equals("{{TotalScore}}"))
                    {
                        try
                        {
                            if (float.Parse(strValue) == 0)
                                return;
                        }
                        catch { }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{Height}}"))
                    {
                        if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                        {
                            // The value is scaled by 10, then split by 120 into a whole quotient
                            // and a remainder in tenths. For example, "170" becomes 1700, 1700 /
                            // 120 truncates to 14, and 1700 % 120 = 20 becomes 2.0, giving "14"
                            // and "2.0".
                            float sngTempHeight = float.Parse(strValue) * 10.0f;
                            Io.Logger.Instance.WriteLogInfo("{{Height}} sngTempHeight", sngTempHeight.ToString());
                            int tmpInch = (int)Math.Truncate((sngTempHeight / 120.0f));
                            float tmpFeet = (float)((Math.Truncate((sngTempHeight % 120.0f))) / 10.0f);
                            string temp_Inch = tmpInch.ToString();
                            string temp_Feet = tmpFeet.ToString("##0.0");
                            try
                            {
                                // The gap between the two numbers depends on the machine code and
                                // on EN with `IsKgLb` 3. If reading MachineCode throws, the
                                // 12-space layout is used. For other `IsKgLb` values the height is
                                // left as resolved.
                                if (_analysis.Machine.MachineCode.Equals("Mg") || _analysis.Machine.MachineCode.Equals("Mh") || _analysis.Machine.MachineCode.Equals("Mv"))
                                {
                                    if ("EN".Equals(language) && _analysis.Machine.IsKgLb == 3)
                                    {
                                        strValue = temp_Inch + "             " + temp_Feet;
                                    }
                                    else
                                    {
                                        strValue = temp_Inch + "        " + temp_Feet;
                                    }
                                }
                                else
                                {
                                    strValue = temp_Inch + "            " + temp_Feet;
                                }
                            }
                            catch
                            {
                                strValue = temp_Inch + "            " + temp_Feet;
                            }
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{Weight.WeightRecommend}}"))
                    {
                        // The recommended weight is not drawn for "Mf" machines that are not
                        // AP-board analyses.
                        if (!_analysis.IS_APBOARD && _analysis.Machine.MachineCode.Equals("Mf"))
                        {
                            return;
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{TargetToControl}}"))
                    {
                        // The guide mode chooses the source: 1 uses the body-fat control value, 2
                        // the muscle-mass control value, and 3 a fixed "0.0". Any other mode keeps
                        // the value resolved in the first stage.
                        if (1 == _analysis.ControlGuideForMe)
                        {
                            strValue = _analysis.BodyFatMass.ControlValue.ToString("F1");
                        }
                        else if (2 == _analysis.ControlGuideForMe)
                        {
                            strValue = _analysis.MuscleMass.ControlValue.ToString("F1");
                        }
                        else if (3 == _analysis.ControlGuideForMe)
                        {
                            strValue = string.Format("{0:0.0}", 0);
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{Edema.ArmRightValue}}")
                        || subnode.Attributes["value"].Value.Equals("{{Edema.ArmLeftValue}}")
                        || subnode.Attributes["value"].Value.Equals("{{Edema.LegRightValue}}")
                        || subnode.Attributes["value"].Value.Equals("{{Edema.LegLeftValue}}")
                        || subnode.Attributes["value"].Value.Equals("{{Edema.TrunkValue}}"))
                    {
                        // Any edema segment whose value is zero removes its text node.
                        if (float.Parse(strValue) == 0)
                        {
                            return;
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{BeautyWeight}}"))
                    {
                        if (float.Parse(strValue) == 0)
                        {
                            return;
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{BeautyWeightControlValue}}"))
                    {
                        // The control value depends on BeautyWeight, so it is hidden whenever that
                        // weight is zero, whatever its own value.
                        if (_analysis.BeautyWeight == 0)
                        {
                            return;
                        }
                    }
                    // 체세포량 비율 20181001
                    else if (subnode.Attributes["value"].Value.Equals("{{BodyCellPercent}}"))
                    {
                        // The first stage left this empty. A zero body-cell value removes the
                        // node. For the IT region, a percentage of weight is appended.
                        if (_analysis.BodyCell.Value == 0)
                        {
                            return;
                        }
                        else if (_analysis.Machine.REGIONCODE.Equals("IT"))
                        {
                            // The percentage is kept to one decimal by truncating per-mille to an
                            // int. For example, 30.4 * 1000 / 70 = 434.28 becomes 434, which gives
                            // "30.4 (43.4%)".
                            int iTempBCMRate = (int)(_analysis.BodyCell.Value * 1000 / _analysis.Weight.Value);
                            strValue = string.Format("{0:0.0}", _analysis.BodyCell.Value) + " (" + string.Format("{0:0.0}", iTempBCMRate / 10.0) + "%)";
                        }
                        else
                        {
                            strValue = string.Format("{0:0.0}", _analysis.BodyCell.Value);
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{SMI}}") && Braledor.Util.Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) < 3)
                    {
                        // This branch applies only to `{{SMI}}` with an algorithm version below 3.
                        // The label it sets is appended to the line only for the TW region.
                        if (float.Parse(strValue) == 0)
                        {
                            return;
                        }
                        string strNormal, strUnderStandard;
                        if ("TW".Equals(language))
                        {
                            strNormal = " (標準)";
                            strUnderStandard = " (低於標準)";
                        }
                        else
                        {
                            strNormal = " (Normal)";
                            strUnderStandard = " (Under)";
                        }
                        // The thresholds are 7.0 for male and 5.7 otherwise. For example, a female
                        // SMI of 5.7 gets the "Normal" label and 5.6 gets the "Under" label.
                        if (Io.IoCommon.IsMale(_analysis.Gender))
                        {
                            if (float.Parse(strValue) >= 7.0f)
                            {
                                srOutstandAddParam = strNormal;
                            }
                            else
                            {
                                srOutstandAddParam = strUnderStandard;
                            }
                        }
                        else
                        {
                            if (float.Parse(strValue) >= 5.7f)
                            {
                                srOutstandAddParam = strNormal;
                            }
                            else
                            {
                                srOutstandAddParam = strUnderStandard;
                            }
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{SMI}}")
                        || subnode.Attributes["value"].Value.Equals("{{ASMI}}")
                        || subnode.Attributes["value"].Value.Equals("{{FFMI}}"))
                    {
                        // SMI reaches this branch only when the earlier, version-limited SMI
                        // branch did not match.
                        if (float.Parse(strValue) == 0)
                        {
                            return;
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{SMI_SUB_COMMENT}}"))
                    {
                        // The SMI sub comment is shown only for region TW and only when SMI is not
                        // zero.
                        if (!_analysis.Machine.REGIONCODE.Equals("TW"))
                        {
                            return;
                        }
                        if (_analysis.SMI == 0)
                        {
                            return;
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{Edema.Value}}"))
                    {

                        // Edema is removed entirely for the same two builds that blank visceral
                        // fat, and also when it is zero.
                        if (currentVersion.Equals("0.7.45.60017") || currentVersion.Equals("0.8.0.60017"))
                        {
                            return;
                        }
                        if (float.Parse(strValue) == 0)
                        {
                            return;
                        }
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{PHASEANGLE_SUB_COMMENT}}"))
                    {
                        // The phase-angle sub comment is drawn only when the quantity is below 2
                        // or above 12.
                        if (_analysis.PhaseangleQuantity >= 2 && _analysis.PhaseangleQuantity <= 12)
                        {
                            return;
                        }
                    }
                    else if (value.Equals("{{MAN_SUB_AGE}}"))
                    {
                        // This is reached only when the first stage did not return. Both branches
                        // compute the same real age from the birthday and analysis date.
                        if ("0.7.45.60035".Equals(currentVersion) || Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 3)
                        {
                            strValue = Braledor.Util.Common.GetRealAge(_analysis.Member.Birthday, _analysis.AnalysisDate).ToString();
                        }
                        else
                        {
                            strValue = Braledor.Util.Common.GetRealAge(_analysis.Member.Birthday, _analysis.AnalysisDate).ToString();
                        }
                    }
                    else if (value.Equals("{{MAN_SUB_MONTH}}"))
                    {
                        var Months = Braledor.Util.Common.GetRealMonth(_analysis.Member.Birthday, _analysis.AnalysisDate);
                        strValue = Months.ToString();
                    }
                    else if (value.Equals("{{MAN_SUB_AGE_MONTH}}"))
                    {
                        var Months = Braledor.Util.Common.GetRealMonth(_analysis.Member.Birthday, _analysis.AnalysisDate);
                        // Whole months are reduced to the months past the last full year. For
                        // example, 29 gives "5".
                        strValue = (Months % 12).ToString();
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{BodyCell.Value}}"))
                    {
                        // The body-cell value is shown together with its low and top boundaries,
                        // for example "30(28~34)".
                        strValue = _analysis.BodyCell.Value.ToString() + "(" + _analysis.BodyCell.BoundaryLow.ToString() + "~" + _analysis.BodyCell.BoundaryTop.ToString() + ")";
                    }
                    else if (subnode.Attributes["value"].Value.Equals("{{BodyCell.BoundaryLow}}"))
                    {
                        if (float.Parse(strValue) == 0)
                            return;
                    }
                    // `sign` is optional. A missing attribute throws NullReferenceException, which
                    // is caught, and the flag stays false.
                    bool sign = false;
                    try
                    {
                        sign = bool.Parse(subnode.Attributes["sign"].Value);
                    }
                    catch (NullReferenceException) { }

                    // With `sign` set, a value that is zero or above gets a leading plus: "1.5"
                    // becomes "+1.5" and "0" becomes "+0". Negative values keep their own minus
                    // sign.
                    if (sign && 0 <= decimal.Parse(strValue))
                    {
                        arguments.Add(string.Format("+{0}", strValue));
                    }
                    else
                    {
                        arguments.Add(strValue);
                    }

                    // Counts only children that actually added an argument, so it matches the
                    // index of the next format slot.
                    nameArgIndex++;
                }
            }
            string text = atts["text"].Value;
            // The node's `text` is a composite format string whose `{n}` slots take the arguments
            // in child order.
            text = string.Format(text, arguments.ToArray());

            Font f = CreateFont(atts["font"].Value, atts["textSize"].Value, atts["textStyle"].Value);

            SolidBrush br = new SolidBrush(Color.Black);
            // This maximum width for name trimming is 466 for the specific build or zone code 3,
            // and 476 otherwise.
            int sngTextMaxSpace = 476;
            if ("0.7.45.60035".Equals(currentVersion) || Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 3)
            {
                sngTextMaxSpace = 466;
            }
            else
            {
                sngTextMaxSpace = 476;
            }

            if (nameSearch)
            {
                // Trimming reformats the raw template from the first two arguments only, so it
                // runs only when at least two exist.
                if (arguments.Count >= 2)
                {
                    text = MeasureStringWidth(atts["text"].Value, arguments, nameIndex, f, sngTextMaxSpace, StringFormat.GenericTypographic);
                }
            }

            // Appends the SMI label only for region TW. When no label was set, only a trailing
            // space is added.
            if (_analysis.Machine.REGIONCODE.Equals("TW"))
                text = text + " " + srOutstandAddParam;

            // MeasureString turns the margins, the final text, the alignment attribute and the
            // font into the point passed to DrawString.
            PointF pointer = MeasureString(textX, float.Parse(atts["marginTop"].Value), text, atts["textAlignment"].Value, f);
            _drawGraphics.DrawString(text, f, br, pointer);
        }

        /// <summary>
        /// Draws one of three fixed strings chosen by a DXA mode. The mode comes from the
        /// `dxa_mode` attribute, which may itself be a `{{...}}` token.
        /// </summary>
        private void ParseNodeTextDxaMode(System.Xml.XmlNode textNode)
        {
            System.Xml.XmlAttributeCollection atts;
            atts = textNode.Attributes;
            if (atts == null)
                return;

            string text = string.Empty;
            string modeStrValue = string.Empty;
            int mode = 0;

            try
            {
                // The attribute goes through ValueToString, so a token is replaced by the analysis
                // value before int parsing. If the attribute is missing, the resulting
                // NullReferenceException falls back to mode 0.
                modeStrValue = ValueToString(atts["dxa_mode"].Value);
                mode = int.Parse(modeStrValue);

            }
            catch (NullReferenceException) { mode = 0; }

            // Modes 3, 4 and 5 select `value3`, `value4` and `value5`. Any other mode draws an
            // empty string at the computed position.
            if (mode == 3)
                text = atts["value3"].Value;
            else if (mode == 4)
                text = atts["value4"].Value;
            else if (mode == 5)
                text = atts["value5"].Value;
            else
                text = string.Empty;

            Font f = CreateFont(atts["font"].Value, atts["textSize"].Value, atts["textStyle"].Value);
            SolidBrush br = new SolidBrush(Color.Black);
            PointF pointer = MeasureString(float.Parse(atts["marginLeft"].Value), float.Parse(atts["marginTop"].Value), text, atts["textAlignment"].Value, f);
            _drawGraphics.DrawString(text, f, br, pointer);
        }

        /// <summary>
        /// Draws one of four fixed strings chosen by a digit taken from the resolved `mode`
        /// attribute.
        /// </summary>
        private void ParseNodeTextHemodialysis(System.Xml.XmlNode textNode)
        {
            System.Xml.XmlAttributeCollection atts;
            atts = textNode.Attributes;
            if (atts == null)
                return;

            string text = string.Empty;
            string modeStr = string.Empty;
            int mode = 0;

            try
            {
                modeStr = ValueToString(atts["mode"].Value);
                // The mode is the fifth character of the resolved string. For example, "ABCD2"
                // gives 2 and selects `value2`. Strings shorter than five characters give mode 0.
                if (modeStr.Length >= 5)
                {
                    mode = int.Parse(modeStr.Substring(4, 1));
                }
                else
                {
                    mode = 0;
                }
            }
            catch (NullReferenceException) { mode = 0; }

            if (mode == 0)
                text = atts["value0"].Value;
            else if (mode == 1)
                text = atts["value1"].Value;
            else if (mode == 2)
                text = atts["value2"].Value;
            else if (mode == 3)
                text = atts["value3"].Value;
            else
                text = string.Empty;

            Font f = CreateFont(atts["font"].Value, atts["textSize"].Value, atts["textStyle"].Value);
            SolidBrush br = new SolidBrush(Color.Black);
            PointF pointer = MeasureString(float.Parse(atts["marginLeft"].Value), float.Parse(atts["marginTop"].Value), text, atts["textAlignment"].Value, f);
            _drawGraphics.DrawString(text, f, br, pointer);
        }

        /// <summary>
        /// Draws the node's fixed `text` shifted right by an offset chosen from the same
        /// fifth-character mode digit used in ParseNodeTextHemodialysis.
        /// </summary>
        private void ParseNodeCheckHemodialysis(System.Xml.XmlNode textNode)
        {
            System.Xml.XmlAttributeCollection atts;
            atts = textNode.Attributes;
            if (atts == null)
                return;

            string text = atts["text"].Value;
            Font f = CreateFont(atts["font"].Value, atts["textSize"].Value, atts["textStyle"].Value);
            string modeStr = string.Empty;
            int mode = 0;

            try
            {
                modeStr = ValueToString(atts["mode"].Value);
                if (modeStr.Length >= 5)
                {
                    mode = int.Parse(modeStr.Substring(4, 1));
                }
                else
                {
                    mode = 0;
                }
            }
            catch (NullReferenceException) { mode = 0; }

            // Unlike the other text methods, these margins are parsed as ints, and both must be
            // present.
            int intMarginLeft = int.Parse(atts["marginLeft"].Value);
            int intMarginTop = int.Parse(atts["marginTop"].Value);

            // The selected `valueN` is added to the left margin. For example, marginLeft 100 with
            // mode 2 and value2 35 draws at x = 135. Unknown modes fall back to `value0`.
            if (mode == 0)
            {
                intMarginLeft += int.Parse(atts["value0"].Value);
            }
            else if (mode == 1)
            {
                intMarginLeft += int.Parse(atts["value1"].Value);
            }
            else if (mode == 2)
            {
                intMarginLeft += int.Parse(atts["value2"].Value);
            }
            else if (mode == 3)
            {
                intMarginLeft += int.Parse(atts["value3"].Value);
            }
            else
            {
                intMarginLeft += int.Parse(atts["value0"].Value);
            }

            SolidBrush br = new SolidBrush(Color.Black);
            PointF pointer = MeasureString(intMarginLeft, intMarginTop, text, atts["textAlignment"].Value, f);
            _drawGraphics.DrawString(text, f, br, pointer);
        }

        #endregion "TEXT"

        #region "UTILITY"

        /// <summary>
        /// Shortens the name argument one character at a time until the formatted line fits within
        /// `sngMaxLength`. It adds "..." once anything has been cut, and returns the final
        /// formatted string.
        /// </summary>
        private string MeasureStringWidth(string sFormat, List<string> arguments, int nNameIndex, Font font, float sngMaxLength, StringFormat strFormat)
        {
            int nMaxName = 0;
            string sSearchValue;
            string sMaxValue;

            // The name is the first argument when `nNameIndex` is 0, and otherwise the second. The
            // other argument is kept whole and placed back in its own slot.
            if (nNameIndex == 0)
            {
                sSearchValue = arguments[0];
                sMaxValue = arguments[1];
            }
            else
            {
                sSearchValue = arguments[1];
                sMaxValue = arguments[0];
            }

            string substitutionString = string.Format(sFormat, sSearchValue, sMaxValue);

            // Each pass builds a fresh 1x1 bitmap at 150 dpi only to get a Graphics for measuring,
            // so widths are in that device's units.
            while (true)
            {
                try
                {
                    using (Bitmap bitmap = new Bitmap(1, 1))
                    {
                        bitmap.SetResolution(150, 150);
                        using (Graphics graphics = Graphics.FromImage(bitmap))
                        {
                            Brush currentBrush = Brushes.Black;
                            SizeF stringSize = new SizeF();
                            // `nMaxName` counts characters removed. The first pass measures the
                            // untouched name, and later passes add "..." after the shortened name.
                            if (nMaxName == 0)
                            {
                                if (nNameIndex == 0)
                                {
                                    substitutionString = string.Format(sFormat, sSearchValue, sMaxValue);
                                }
                                else
                                {
                                    substitutionString = string.Format(sFormat, sMaxValue, sSearchValue);
                                }
                            }
                            else
                            {
                                if (nNameIndex == 0)
                                {
                                    substitutionString = string.Format(sFormat, sSearchValue + "...", sMaxValue);
                                }
                                else
                                {
                                    substitutionString = string.Format(sFormat, sMaxValue, sSearchValue + "...");
                                }
                            }
                            graphics.DrawString(substitutionString, font, currentBrush, new PointF(0, 0), strFormat);
                            stringSize = graphics.MeasureString(substitutionString, font);
                            // The line fits when its width plus a 10-unit margin is under the
                            // limit. For example, with a limit of 476, a width of 465 fits and 466
                            // does not.
                            if (sngMaxLength > stringSize.Width + 10)
                            {
                                break;
                            }
                            // Once the name is empty, the next Substring gets length -1 and
                            // throws. The catch then ends the loop and returns the last string
                            // built, which is the "..." form.
                            sSearchValue = sSearchValue.Substring(0, sSearchValue.Length - 1);
                            nMaxName++;
                        }
                    }
                }
                catch
                {
                    break;
                }
            }

            return substitutionString;
        }

        /// <summary>
        /// Builds a font from layout attributes. The style names regular, bold, italic and
        /// bolditalic are matched exactly and case-sensitively.
        /// </summary>
        private Font CreateFont(string fontName, string textSize, string textStyle)
        {
            // Any other style name, including null, keeps the default system font style.
            FontStyle style = System.Drawing.SystemFonts.DefaultFont.Style;
            switch (textStyle)
            {
                case "regular":
                    style = FontStyle.Regular;
                    break;
                case "bold":
                    style = FontStyle.Bold;
                    break;
                case "italic":
                    style = FontStyle.Italic;
                    break;
                case "bolditalic":
                    style = FontStyle.Bold | FontStyle.Italic;
                    break;
            }

            // `textSize` must parse as a float. Parse errors and unknown font names are not caught
            // here.
            return new Font(new FontFamily(fontName), float.Parse(textSize), style);
        }

        /// <summary>
        /// Lazily yields each `{{...}}` token made of letters, digits, dots and underscores. A
        /// token containing any other character is not matched and stays as literal text.
        /// </summary>
        private IEnumerable<string> FindValue(string text)
        {
            System.Text.RegularExpressions.Regex regex =
                new System.Text.RegularExpressions.Regex(
                "{{[A-Za-z0-9._]+}}",
                System.Text.RegularExpressions.RegexOptions.Singleline);
            System.Text.RegularExpressions.MatchCollection matchCollection = regex.Matches(text);
            foreach (System.Text.RegularExpressions.Match match in matchCollection)
            {
                yield return match.Value;
            }
        }

        /// <summary>
        /// Replaces every token in `text` with the value reached by walking its dotted property
        /// path from `_analysis`. For example, `{{Weight.Value}}` becomes `_analysis.Weight.Value`
        /// turned into a string, and text around the token is kept.
        /// </summary>
        public string ValueToString(string text)
        {
            string result = text;

            foreach (string str in FindValue(text))
            {
                // This inner match takes the path without the braces, so the dots can be split
                // into property names.
                System.Text.RegularExpressions.Regex regex =
                   new System.Text.RegularExpressions.Regex("[A-Za-z0-9._]+",
                   System.Text.RegularExpressions.RegexOptions.Singleline);
                System.Text.RegularExpressions.MatchCollection matchCollection = regex.Matches(str);

                foreach (System.Text.RegularExpressions.Match matchValue in matchCollection)
                {
                    string[] values = matchValue.Value.Split('.');
                    // The first segment is read as a property of `_analysis` itself, and later
                    // segments walk the returned objects.
                    object val = _analysis.GetType().GetProperty(values[0]).GetValue(_analysis, null);
                    for (int i = 1; i < values.Length; i++)
                    {
                        try
                        {
                            // A failed lookup at any later segment sets the value to the string
                            // "0". Any remaining segments are then looked up on that string.
                            val = val.GetType().GetProperty(values[i]).GetValue(val, null);
                        }
                        catch
                        {
                            val = "0";
                        }
                    }
                    // Every occurrence of the token is replaced. A null final value becomes an
                    // empty string.
                    result = result.Replace(str, val != null ? val.ToString() : string.Empty);
                }
            }
            return result;
        }

        #endregion "UTILITY"
    }
}
