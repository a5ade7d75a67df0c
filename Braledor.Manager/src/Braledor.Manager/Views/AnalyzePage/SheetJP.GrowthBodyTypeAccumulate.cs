/*
 * Draws the growth-curve, QR-code, blood-pressure, body-type and history sections of a result
 * sheet. Each method reads one layout XML node whose attributes give the font, alignment and
 * margins, and paints onto the shared _drawGraphics using data from the current _analysis. The two
 * history methods walk _recordAnalysis and temporarily assign each record to _analysis, so that
 * ValueToString placeholders such as "{{Name.Value}}" resolve against that record. This leaves
 * _analysis changed after they run: the text variant leaves it at the last record it drew, and the
 * chart variant resets it to the first record after each value child. Required attributes are read
 * with the XmlAttributeCollection indexer, which returns null for a missing name, so a missing
 * required attribute throws rather than being skipped.
 */
using System;
using Braledor.Api.Model;
using System.Drawing;
using System.Linq;
using System.Xml;
using Braledor.Util;
using System.Collections.Generic;
using Braledor.Manager.Properties;
using FontStyle = System.Drawing.FontStyle;

namespace Braledor.Manager.Views.AnalyzePage
{
    using Resources = Braledor.Manager.Properties.Resources;
    public partial class SheetJP
    {
        /// <summary>
        /// Plots the growth chart for a child member, either height or weight depending on the
        /// node's "type" attribute. It returns without drawing for adults or for a node without
        /// attributes. Layout values and the height and weight reference tables are chosen from the
        /// first two characters of the machine's ApVersion before the single call to
        /// fuDrawKikoBackgroundCurve.
        /// </summary>
        private void ParseNodeGraphGrowth(XmlNode graphGrowthNode)
        {
            var nodeAttribute = graphGrowthNode.Attributes;
            if (nodeAttribute == null)
            {
                return;
            }

            // Only children get a growth chart; the age test uses the analysis date, not today's
            // date, so a record measured in childhood still plots when reprinted later.
            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
            {
                return;
            }

            var marginLeft = int.Parse(nodeAttribute["marginLeft"].Value);
            var marginTop = int.Parse(nodeAttribute["marginTop"].Value);
            
            var rectStartX = int.Parse(nodeAttribute["rectStartX"].Value);
            var rectStartY = int.Parse(nodeAttribute["rectStartY"].Value);

            var moveX = int.Parse(nodeAttribute["moveX"].Value);
            var moveY = int.Parse(nodeAttribute["moveY"].Value);

            var minAge = int.Parse(nodeAttribute["minAge"].Value);
            var unit = Common.UnitStringFromIsKgLb(_analysis.Machine.IsKgLb, _analysis.Machine.REGIONCODE);
            // Two-letter region prefix used by the switch below, for example "TW" from "TW0103";
            // ApVersion must therefore have at least two characters.
            var apVersion = _analysis.Machine.ApVersion.Substring(0, 2);
            var gender = Common.GenderString(_analysis.Gender);
            var age = Common.GetRealAge(_analysis.Member.Birthday, _analysis.AnalysisDate);
            // Any gender string other than the male enum name maps to 2, so an unexpected value is
            // plotted on the female curve.
            var gender_int = _analysis.Gender == GENDERChoice.male.ToString() ? 1 : 2;
            // These defaults match the KR branch and are overwritten by every case of the switch,
            // so they matter only if the switch logic changes.
            var maxMaleHeight = 70;
            var movedXMale  = 0;
            var markingYMale = 23;
            var markingYFemale = 18;
            var heightTable = Common.HEIGHT_TABLE_ENG;
            var weightTable = Common.WEIGHT_TABLE_ENG;
            switch (apVersion)
            
            {
                case "KR":
                    maxMaleHeight = 70;
                    movedXMale = 0;
                    markingYMale = 23;
                    markingYFemale = 18;
                    break;
                //日本
                case "JP":
                    maxMaleHeight = 70;
                    movedXMale = 5;
                    markingYMale = 23;
                    markingYFemale = 18;
                    heightTable = Common.HEIGHT_TABLE_JPN;
                    weightTable = Common.WEIGHT_TABLE_JPN;
                    break;
                //台湾
                case "TW":
                    // Only the exact version "TW0103" uses the WHO monthly tables; other TW
                    // versions fall through to the same settings as the default case.
                    if (_analysis.Machine.ApVersion.Equals("TW0103"))
                    {
                        // Within TW0103 the Mw and Mg machines raise maxMaleHeight to 75; every
                        // other machine code keeps 70.
                        if (_analysis.Machine.MachineCode.Equals(MachineCodeType.Mw.ToString()) ||
                            _analysis.Machine.MachineCode.Equals(MachineCodeType.Mg.ToString()))
                        {
                            maxMaleHeight = 75;
                        }
                        else
                        {
                            maxMaleHeight = 70;
                        }
                        movedXMale = 5;
                        markingYMale = 23;
                        markingYFemale = 18;
                        heightTable = Common.HEIGHT_TABLE_MONTH_WHO;
                        weightTable = Common.WEIGHT_TABLE_MONTH_WHO;
                    }
                    else
                    {
                        maxMaleHeight = 85;
                        movedXMale = 10;
                        markingYMale = 22;
                        markingYFemale = 19;
                        heightTable = Common.HEIGHT_TABLE_ENG;
                        weightTable = Common.WEIGHT_TABLE_ENG;
                    }
                    break;
                //other
                default:
                    maxMaleHeight = 85;
                    movedXMale = 10;
                    markingYMale = 22;
                    markingYFemale = 19;
                    heightTable = Common.HEIGHT_TABLE_ENG;
                    weightTable = Common.WEIGHT_TABLE_ENG;
                    break;
            }

            // Any "type" value other than "height" draws the weight chart, so a misspelled type
            // silently produces a weight graph.
            if ("height" == nodeAttribute["type"].Value)
            {
                // Height chart: the argument slots after the font receive markingYMale, 18,
                // maxMaleHeight and 5, followed by the height table, chart kind 1, the age and
                // gender, and the measured height. Origin is the node margin shifted by (35, 280)
                // with a 245 by 260 area.
                fuDrawKikoBackgroundCurve(_drawGraphics, 6.0f,
                    new PointF(marginLeft + 35, marginTop + 280), new SizeF(245, 260), new Font("Arial", 5),
                    markingYMale, 18, maxMaleHeight,
                    5, heightTable, 1, age, gender_int, (float)_analysis.Height);
            }
            else
            {
                // Weight chart: same origin and size as the height call, but those slots receive
                // markingYFemale, 18 and movedXMale, followed by the weight table, chart kind 2
                // and Weight.Value. Weight.Value is read directly, so a weight without a value
                // throws here.
                fuDrawKikoBackgroundCurve(_drawGraphics, 6.0f,
                    new PointF(marginLeft + 35, marginTop + 280), new SizeF(245, 260), new Font("Arial", 5),
                    markingYFemale, 18, movedXMale,
                    5, weightTable, 2, age, gender_int, (float)_analysis.Weight.Value);
            }
        }

        /// <summary>
        /// Draws the QR code image at the node's margins as a fixed 180 by 180 square, then draws
        /// the localized description lines beside or below it. Which lines appear and where they go
        /// depend on whether the member is a child, the page number and the machine code. Nothing
        /// is drawn when the node has no attributes, when no QR image was produced, or when the
        /// machine's IsQrcode flag equals 1.
        /// </summary>
        private void ParseNodeQRCode(XmlNode bloddPressure)
        {
            var nodeAttribute = bloddPressure.Attributes;
            if (nodeAttribute == null)
            {
                return;
            }

            if (QRCodeImage == null)
            {
                return;
            }

            // QRCode Print Disable
            if(this._analysis.Machine.IsQrcode == 1)
            {
                return;
            }

            var font = CreateFont(nodeAttribute["font"].Value, nodeAttribute["textSize"].Value, nodeAttribute["textStyle"].Value);
            var textAlign = nodeAttribute["textAlignment"].Value;

            var marginLeft = int.Parse(nodeAttribute["marginLeft"].Value);
            var marginTop = int.Parse(nodeAttribute["marginTop"].Value);

            this._drawGraphics.DrawImage(this.QRCodeImage, marginLeft, marginTop, 180, 180);

            // Resource keys are formed as "ResultSheetQRDescriptionN_" plus this language code; a
            // missing key yields null from ResourceManager.GetString.
            var langCode = Common.LanguageCodeFromApVersion(this._analysis.Machine.ApVersion, Settings.Default.LanguageTag);
            var qRCodeDescription1Text = Resources.ResourceManager.GetString("ResultSheetQRDescription1_" + langCode);
            var qRCodeDescription2Text = Resources.ResourceManager.GetString("ResultSheetQRDescription2_" + langCode);
            var qRCodeDescription3Text = Resources.ResourceManager.GetString("ResultSheetQRDescription3_" + langCode);
            var qRCodeDescription4Text = Resources.ResourceManager.GetString("ResultSheetQRDescription4_" + langCode);
            var qRCodeDescription5Text = Resources.ResourceManager.GetString("ResultSheetQRDescription5_" + langCode);
            var qRCodeDescription6Text = Resources.ResourceManager.GetString("ResultSheetQRDescription6_" + langCode);
            var qRCodeDescription7Text = Resources.ResourceManager.GetString("ResultSheetQRDescription7_" + langCode);
            var qRCodeDescription8Text = Resources.ResourceManager.GetString("ResultSheetQRDescription8_" + langCode);

            // Child sheets place three lines to the right of the image. For example, with
            // marginTop 100 the lines start at 150, 165 and 180, with marginLeft shifted 190 past
            // the image.
            if (ManagerCommon.IsKid(this._analysis))
            {
                marginTop += 50;
                marginLeft += 190;
                var texts = new[] { qRCodeDescription1Text, qRCodeDescription2Text, qRCodeDescription3Text };
                for (var i = 0; i < texts.Length; i++)
                {
                    this._drawGraphics.DrawString(texts[i], font, new SolidBrush(System.Drawing.Color.Black), MeasureString(marginLeft, marginTop + (i * 15), texts[i], textAlign, font));
                }

            }
            else
            {
                // BMRページ
                if (this._pageNumber == 1)
                {
                    // BMR測定なし
                    if((this._analysis.Machine.MachineCode == MachineCodeType.Me.ToString() || this._analysis.Machine.MachineCode == MachineCodeType.Mw.ToString() ||
                        this._analysis.Machine.MachineCode == MachineCodeType.Mx.ToString() || this._analysis.Machine.MachineCode == MachineCodeType.Mt.ToString()))
                    {
                        marginTop += 190;
                        var texts = new[] { qRCodeDescription1Text, qRCodeDescription2Text, qRCodeDescription4Text, qRCodeDescription5Text };
                        for (var i = 0; i < texts.Length; i++)
                        {
                            this._drawGraphics.DrawString(texts[i], font, new SolidBrush(System.Drawing.Color.Black), MeasureString(marginLeft, marginTop + (i * 15), texts[i], textAlign, font));
                        }
                        return;
                    }
                }
                
                // 運動処方ページ
                if (this._pageNumber == 1)
                {
                    // BMR測定なし
                    if ((this._analysis.Machine.MachineCode.Equals(MachineCodeType.Mg.ToString()) || this._analysis.Machine.MachineCode.Equals(MachineCodeType.Mv.ToString()) || this._analysis.Machine.MachineCode.Equals(MachineCodeType.Mh.ToString())))
                    {
                        // Page 1 on Mg, Mv or Mh machines places the same four lines to the right
                        // of the image (60 down, 205 across) and returns early.
                        marginTop += 60;
                        marginLeft += 205;
                        var texts = new[] { qRCodeDescription1Text, qRCodeDescription2Text,
                            qRCodeDescription4Text, qRCodeDescription5Text };
                        for (var i = 0; i < texts.Length; i++)
                        {
                            this._drawGraphics.DrawString(texts[i], font, new SolidBrush(System.Drawing.Color.Black), MeasureString(marginLeft, marginTop + (i * 15), texts[i], textAlign, font));
                        }
                        return;
                    }
                }


                {
                    marginTop += 190;
                    var texts = new[] { qRCodeDescription6Text, qRCodeDescription7Text, qRCodeDescription8Text};
                    for (var i = 0; i < texts.Length; i++)
                    {
                        this._drawGraphics.DrawString(texts[i], font, new SolidBrush(System.Drawing.Color.Black), MeasureString(marginLeft, marginTop + (i * 15), texts[i], textAlign, font));
                    }
                }
            }
        }

        /// <summary>
        /// Draws the blood-pressure readings. The layout and labels depend on whether the machine
        /// is an Mc or Md unit and whether the version is TW0103. Nothing is drawn unless the
        /// right-arm systolic value is positive.
        /// </summary>
        private void ParseNodeBloodPressure(XmlNode bloddPressure)
        {
            var nodeAttribute = bloddPressure.Attributes;
            if (nodeAttribute == null)
            {
                return;
            }

            var font = CreateFont(nodeAttribute["font"].Value, nodeAttribute["textSize"].Value, nodeAttribute["textStyle"].Value);
            var titleFont = CreateFont(nodeAttribute["font"].Value, nodeAttribute["textSize"].Value, "bold");
            var textAlign = nodeAttribute["textAlignment"].Value;

            var marginLeft = int.Parse(nodeAttribute["marginLeft"].Value);
            var marginTop = int.Parse(nodeAttribute["marginTop"].Value);

            var rSystolicPressure = _analysis.Pressure.RightSystolicPressure;
            var lSystolicPressure = _analysis.Pressure.LeftSystolicPressure;
            var pressureTitle = string.Empty;
            var systolicTitle = string.Empty;
            var diastolicTitle = string.Empty;
            var pulseTitle = string.Empty;

            // English titles are the defaults. Only the Mc/Md branch replaces the systolic,
            // diastolic and pulse labels with localized resources; the TW0103 branch uses these
            // English words.
            pressureTitle = "Blood Pressure Analysis";
            systolicTitle = "Systolic";
            diastolicTitle = "Diastolic";
            pulseTitle = "Pulse";
            if (_analysis.Machine.MachineCode.Equals(MachineCodeType.Mc.ToString()) || _analysis.Machine.MachineCode.Equals(MachineCodeType.Md.ToString()))
            {
                // On Mc/Md machines two lines are drawn 25 px apart: systolic over diastolic, then
                // the pulse. A pulse of zero or less prints the label and unit with no number.
                if (rSystolicPressure > 0)
                {
                    var langCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);
                    systolicTitle = Resources.ResourceManager.GetString("MaximumBloodPressure_" + langCode);
                    diastolicTitle = Resources.ResourceManager.GetString("MinimumBloodPressure_" + langCode);
                    pulseTitle = Resources.ResourceManager.GetString("ResultSheetPulse_" + langCode);

                    var rDiastolicPressure = _analysis.Pressure.RightDiastolicPressure;
                    var rPulse = _analysis.Pressure.Pulse;

                    var texts = new[] {
                    string.Format("{0} {1} mmHg / {2} {3} mmHg", systolicTitle, rSystolicPressure, diastolicTitle, rDiastolicPressure),
                    rPulse > 0 ? string.Format("{0}  {1} bpm", pulseTitle, rPulse) : string.Format("{0}  bpm", pulseTitle)
                };

                    for (var i = 0; i < texts.Length; i++)
                    {
                        this._drawGraphics.DrawString(texts[i], font, new SolidBrush(System.Drawing.Color.Black), MeasureString(marginLeft, marginTop + (i * 25), texts[i], textAlign, font));
                    }

                    return;
                }
            }
            else
            {
                
                if (rSystolicPressure > 0)
                {
                    var rDiastolicPressure = _analysis.Pressure.RightDiastolicPressure;
                    var rPulse = _analysis.Pressure.Pulse;

                    var lDiastolicPressure = _analysis.Pressure.LeftDiastolicPressure;
                    var unitBlood = Resources.ResourceManager.GetString("UnitBlood");
                    var unitPulse = Resources.ResourceManager.GetString("UnitPulse");

                    // TW0103 prints a bold title 20 px above the text block. It shows left and
                    // right readings only when both systolic values are positive, otherwise it
                    // shows the right arm alone; lines are separated with Environment.NewLine
                    // inside one DrawString call.
                    if (_analysis.Machine.ApVersion.Equals("TW0103"))
                    {
                        var texts = String.Empty;
                        if (rSystolicPressure > 0 && lSystolicPressure > 0)
                        {
                            texts = systolicTitle + "  Lt " + string.Format("{0} {1}", lSystolicPressure, unitBlood) + 
                                " Rt " + string.Format("{0} {1}", rSystolicPressure, unitBlood) + Environment.NewLine + 
                                diastolicTitle + " Lt " + string.Format("{0} {1}", lDiastolicPressure, unitBlood) + 
                                " Rt " + string.Format("{0} {1}", rDiastolicPressure, unitBlood) + Environment.NewLine +
                                pulseTitle + " " + string.Format("{0} {1}", rPulse, unitPulse);
                        }
                        else
                        {
                            texts = systolicTitle + "  " + string.Format("{0} {1}", rSystolicPressure, unitBlood) + " / " +
                                diastolicTitle + " " + string.Format("{0} {1}", rDiastolicPressure, unitBlood) + Environment.NewLine +
                                pulseTitle + " " + string.Format("{0} {1}", rPulse, unitPulse);
                        }

                        this._drawGraphics.DrawString(pressureTitle, titleFont, new SolidBrush(System.Drawing.Color.Black), MeasureString(marginLeft, marginTop - 20, pressureTitle, textAlign, titleFont));
                        this._drawGraphics.DrawString(texts, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(marginLeft, marginTop, texts, textAlign, font));
                    }
                    else
                    {
                        // Other machines print bare numbers into a preprinted form: systolic at
                        // +70, diastolic at +245 on the same row, and pulse at +70 one row (27 px)
                        // lower.
                        this._drawGraphics.DrawString(rSystolicPressure.ToString(), font, new SolidBrush(System.Drawing.Color.Black), marginLeft + 70, marginTop);
                        this._drawGraphics.DrawString(rDiastolicPressure.ToString(), font, new SolidBrush(System.Drawing.Color.Black), marginLeft + 245, marginTop);
                        this._drawGraphics.DrawString(rPulse.ToString(), font, new SolidBrush(System.Drawing.Color.Black), marginLeft + 70, marginTop + 27);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a body-type result either as a text label or as a "■" symbol placed at a position
        /// chosen by the result. The node's "value" attribute names the field to resolve, and its
        /// child nodes map each integer result to a text or a position.
        /// </summary>
        private void ParseNodeBodyType(XmlNode bodyNode)
        {
            var nodeAttribute = bodyNode.Attributes;
            if (nodeAttribute == null)
            {
                return;
            }

            var font = CreateFont(nodeAttribute["font"].Value, nodeAttribute["textSize"].Value, nodeAttribute["textStyle"].Value);
            var textAlign = nodeAttribute["textAlignment"].Value;

            var marginLeft = int.Parse(nodeAttribute["marginLeft"].Value);
            var marginTop = int.Parse(nodeAttribute["marginTop"].Value);

            var value = 0;
            var nodeValue = nodeAttribute["value"].Value;
            // The format string doubles each brace, producing "{{Name}}" for ValueToString to
            // resolve against the current analysis.
            var data = ValueToString(string.Format("{{{{{0}}}}}", nodeAttribute["value"].Value));
            // For ordinary body types the resolved value packs one digit per body part, and the
            // "body" attribute picks the digit by index: left arm 0, right arm 1, left leg 2,
            // right leg 3, trunk 4. For example, 31245 with body "Leg.Right" gives 4. A missing or
            // unrecognized body attribute keeps the whole number.
            if (nodeValue != BODY_TYPE.FatType.ToString() && nodeValue != BODY_TYPE.KikoFatXy.ToString() && nodeValue != BODY_TYPE.BODY_TYPE_27.ToString())
            {
                value = int.Parse(data);

                switch (nodeAttribute["body"].Value)
                {
                    case "Arm.Left":
                        value = int.Parse(value.ToString()[0].ToString());
                        break;
                    case "Arm.Right":
                        value = int.Parse(value.ToString()[1].ToString());
                        break;
                    case "Trunk":
                        value = int.Parse(value.ToString()[4].ToString());
                        break;
                    case "Leg.Left":
                        value = int.Parse(value.ToString()[2].ToString());
                        break;
                    case "Leg.Right":
                        value = int.Parse(value.ToString()[3].ToString());
                        break;
                }
            }
            else
            {
                // KikoFatXy uses only the last character of the resolved string as its value;
                // FatType and BODY_TYPE_27 use the whole string parsed as an integer.
                if(nodeValue == BODY_TYPE.KikoFatXy.ToString())
                {
                    value = int.Parse(data.Last().ToString());

                }else
                {
                    value = int.Parse(data);
                }
            }
            var display = "text";


            // The "display" attribute is optional. A missing attribute makes the indexer return
            // null, and the resulting NullReferenceException is swallowed so the default "text"
            // stays.
            try
            {
                display = nodeAttribute["display"].Value;
            }
            catch (NullReferenceException)
            {
            }

            switch (display)
            {
                case "text":
                    // Picks the first child whose integer "value" attribute equals the computed
                    // value; children without attributes, such as comments or whitespace, are
                    // filtered out first. Every remaining child must have a numeric "value"
                    // attribute or int.Parse throws.
                    var text = bodyNode.ChildNodes
                        .Cast<XmlNode>()
                        .Where(child => child.Attributes != null)
                        .Where(child => int.Parse(child.Attributes["value"].Value) == value)
                        .Select(child => child.Attributes["text"].Value)
                        .FirstOrDefault();
                    this._drawGraphics.DrawString(text, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(marginLeft, marginTop, text, textAlign, font));

                    break;
                case "symbol":
                    var symbol = "■";
                    // Symbol mode places the mark at the matching child's margins added to the
                    // parent node's margins; when no child matches, nothing is drawn.
                    var symbolChildNode = bodyNode.ChildNodes
                        .Cast<XmlNode>()
                        .Where(child => child.Attributes != null)
                        .Where(child => int.Parse(child.Attributes["value"].Value) == value)
                        .FirstOrDefault();
                    if (symbolChildNode?.Attributes == null)
                    {
                        break;
                    }
                    var symbolMarginLeft = int.Parse(symbolChildNode.Attributes["marginLeft"].Value) + marginLeft;
                    var symbolMarginTop = int.Parse(symbolChildNode.Attributes["marginTop"].Value) + marginTop;
                    this._drawGraphics.DrawString(symbol, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(symbolMarginLeft, symbolMarginTop, symbol, textAlign, font));
                    break;
            }
        }

        /// <summary>
        /// Prints a table of recent results, one row per record, with each child node giving a
        /// column (a date or a resolved value) at its own margins. At most "range" records are
        /// used, and rows are stacked 36 px apart.
        /// </summary>
        private void ParseNodeAccumulateText(XmlNode accumulateNode)
        {
            var nodeAttribte = accumulateNode.Attributes;
            if (nodeAttribte == null)
            {
                return;
            }

            var font = CreateFont(nodeAttribte["font"].Value, nodeAttribte["textSize"].Value, nodeAttribte["textStyle"].Value);
            var textAlign = nodeAttribte["textAlignment"].Value;

            var range = int.Parse(nodeAttribte["range"].Value);

            var finalOffset = 0;

            // Takes the first "range" entries of _recordAnalysis and reverses them, so the last of
            // those taken is drawn on the first row. The copy keeps the reversal from reordering
            // _recordAnalysis itself.
            var filteredNodes = new List<Analysis>(_recordAnalysis).Take(range).Reverse().ToList();
            // A single record starts at row 1 instead of row 0, so it lands in the second slot.
            // For example, with marginTop 200 it is drawn at 236.
            if (filteredNodes.Count == 1)
            {
                finalOffset = 1;
            }

            foreach (var analysis in filteredNodes)
            {
                // Switching _analysis makes ValueToString below read this record's values; the
                // field is not restored, so after the loop it holds the last record processed.
                _analysis = analysis;

                foreach(XmlNode child in accumulateNode.ChildNodes)
                {
                    // A child without attributes ends the whole method, not just this column, so
                    // no later columns or rows are drawn.
                    if (child.Attributes == null)
                    {
                        return;
                    }

                    var marginLeft = int.Parse(child.Attributes["marginLeft"].Value);
                    var marginTop = (int.Parse(child.Attributes["marginTop"].Value) + (finalOffset * 36));

                    string text;
                    if (child.Name == "date")
                    {
                        // A record without an analysis date stops the remaining columns for that
                        // record, but the row counter below still advances.
                        if (_analysis?.AnalysisDate == null)
                        {
                            break;
                        }
                        var valueFormat = child.Attributes["format"].Value;
                        // The stored date text must match "yyyyMMddHHmm" exactly, for example
                        // "202301151030", or ParseExact throws.
                        var date = DateTime.ParseExact(_analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal);
                        text = date.ToString(valueFormat);
                    }
                    else
                    {
                        var attributeValue = child.Attributes["value"].Value;
                        var value = decimal.Parse(ValueToString(string.Format("{{{{{0}.Value}}}}", attributeValue)));
                        text = value.ToString(System.Globalization.CultureInfo.CurrentCulture);

                        // "round-off" is optional; its absence throws NullReferenceException from
                        // the indexer, which is caught so the unrounded text is kept.
                        try
                        {
                            var rondOff = double.Parse(child.Attributes["round-off"].Value);
                            text = ConvertFloatingPointData(text, rondOff).ToString(System.Globalization.CultureInfo.CurrentCulture);
                        }
                        catch (NullReferenceException)
                        {

                        }
                    }

                    this._drawGraphics.DrawString(text, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(marginLeft, marginTop, text, textAlign, font));
                }

                // Advances to the next row. The check below also stops once the row index reaches
                // range, which with a single record (starting at 1) bounds the loop at that
                // record.
                ++finalOffset;

                if (finalOffset >= range)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Draws trend charts across all records in _recordAnalysis. Each value child becomes one
        /// line chart of dots scaled between that series' minimum and maximum positive values, and
        /// the "date" child becomes a row of dates aligned under the chart columns. Series are
        /// collected first and drawn afterwards so each one can be scaled by its own range.
        /// </summary>
        private void ParseNodeAccumulate(XmlNode accumlateNode)
        {
            var nodeAttribute = accumlateNode.Attributes;
            if (nodeAttribute == null)
            {
                return;
            }

            var font = CreateFont(nodeAttribute["font"].Value, nodeAttribute["textSize"].Value, nodeAttribute["textStyle"].Value);
            var textAlign = nodeAttribute["textAlignment"].Value;

            // Each tuple holds the date child's left margin, top margin, format string and the
            // parsed analysis date for one record.
            var dateNodes = new List<Tuple<int, int, string, DateTime>>();
            var accumulates = new List<Accumulate>();

            foreach (XmlNode child in accumlateNode.ChildNodes)
            {
                if (child.Attributes == null)
                {
                    return;
                }

                if (child.Name == "date")
                {
                    // One entry per record in _recordAnalysis order; here the date is parsed with
                    // the invariant culture, unlike the text variant above.
                    dateNodes.AddRange(_recordAnalysis.Select(analysis => new Tuple<int, int, string, DateTime>(
                        int.Parse(child.Attributes["marginLeft"].Value)
                        , int.Parse(child.Attributes["marginTop"].Value)
                        , child.Attributes["format"].Value
                        , DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal)
                        )));

                    // AP-board analyses and Mc/Md blood-pressure machines list the dates in
                    // reverse; the same test is applied to the chart values below so dates and
                    // points stay aligned. The test reads the current _analysis, which depends on
                    // whether a value child was processed earlier.
                    if (_analysis.IS_APBOARD)
                    {
                        dateNodes.Reverse();
                    }
                    // BPの場合
                    else if (_analysis.Machine.MachineCode.Equals(MachineCodeType.Mc.ToString()) || _analysis.Machine.MachineCode.Equals(MachineCodeType.Md.ToString()))
                    {
                        dateNodes.Reverse();
                    }
                }
                else
                {
                    var accumulate = new Accumulate();

                    var attributeValue = child.Attributes["value"].Value;
                    var value = decimal.Parse(ValueToString(string.Format("{{{{{0}.Value}}}}", attributeValue)));

                    // Min starts at 99999 and Max at 0 so that the first positive value sets both.
                    accumulate.Min = new decimal(99999);
                    accumulate.Max = 0;

                    foreach (var analysis in _recordAnalysis)
                    {
                        _analysis = analysis;

                        // Each record is assigned to _analysis first so the placeholder resolves
                        // to that record's value.
                        value = decimal.Parse(ValueToString(string.Format("{{{{{0}.Value}}}}", attributeValue)));
                        // Zero or negative values are kept in Values but excluded from the scale;
                        // they are later skipped when plotting and leave a gap in the column
                        // sequence.
                        if (value > 0)
                        {
                            accumulate.Min = Math.Min(accumulate.Min, value);
                            accumulate.Max = Math.Max(accumulate.Max, value);
                        }
                        
                        

                        var text = value.ToString(System.Globalization.CultureInfo.CurrentCulture);
                        try
                        {
                            var rondOff = double.Parse(child.Attributes["round-off"].Value);
                            text = ConvertFloatingPointData(text, rondOff).ToString(System.Globalization.CultureInfo.CurrentCulture);
                        }
                        catch (NullReferenceException)
                        {
                        }
                        // "unit" is optional and is appended after a space, for example "65.2 kg";
                        // its absence is caught the same way as "round-off".
                        try
                        {
                            var unit = child.Attributes["unit"].Value;
                            text = text + " " + unit;
                        }
                        catch (NullReferenceException)
                        {
                        }
                        
                        accumulate.Values.Add(new Tuple<decimal, string>(value, text));
                    }

                    accumulate.StartPosition = int.Parse(child.Attributes["marginLeft"].Value);
                    accumulate.TopPosition = int.Parse(child.Attributes["marginTop"].Value);
                    accumulate.Height = int.Parse(child.Attributes["height"].Value);
                    accumulates.Add(accumulate);

                    // Resets _analysis to the first record so later code and the next child read a
                    // consistent record; _recordAnalysis must not be empty.
                    _analysis = _recordAnalysis.First();
                }
            }

            // Horizontal step between columns: points and dates advance by twice this value per
            // record, so TW0103 packs them closer (64 px instead of 96 px).
            var offset = 48;
            if (_analysis.Machine.ApVersion.Equals("TW0103"))
            {
                offset = 32;
            }
            foreach (var accumulate in accumulates)
            {
                
                var height = accumulate.Height;
                // accTop is the bottom edge of the series band; larger values are drawn higher, up
                // to TopPosition when the value equals Max.
                var accTop = accumulate.TopPosition + height;

                // Points are 5 by 5 squares used as ellipse bounds; the first column sits one
                // offset right of StartPosition.
                var point = new Rectangle(new Point(accumulate.StartPosition + offset, 0), new Size(5, 5));

                var center = new Point();
                var pen = new Pen(new SolidBrush(System.Drawing.Color.Black), 2);

                if (_analysis.IS_APBOARD)
                {
                    // List.Reverse works in place, matching the date order chosen above.
                    accumulate.Values.Reverse();
                }
                // BPの場合
                else if (_analysis.Machine.MachineCode.Equals(MachineCodeType.Mc.ToString()) || _analysis.Machine.MachineCode.Equals(MachineCodeType.Md.ToString()))
                {
                    accumulate.Values.Reverse();
                }
                foreach (var value in accumulate.Values)
                {
                    // If every positive value is the same, the point sits halfway up the band;
                    // otherwise the value is scaled linearly. For example, TopPosition 100, Height
                    // 40, Min 60, Max 80 and value 70 gives accTop 140 and Y = 140 - 10 * 2 = 120.
                    if (accumulate.Min == accumulate.Max)
                    {
                        point.Y = accTop - height / 2;
                    }
                    else
                    {
                        point.Y = accTop - (int)((value.Item1 - accumulate.Min) * ((decimal)height / (accumulate.Max - accumulate.Min)));
                    }

                    var text = value.Item2;
                    var newCenter = new Point(point.X + (point.Width / 2), point.Y + (point.Height / 2));
                    // Only positive values are drawn. The connecting line starts from the last
                    // drawn point, so a skipped record is bridged by a line straight to the next
                    // positive value.
                    if (value.Item1 > 0)
                    {
                        if (!center.IsEmpty)
                        {
                            _drawGraphics.DrawLine(pen, center, newCenter);
                        }

                        _drawGraphics.FillEllipse(new SolidBrush(System.Drawing.Color.Black), point);
                        // The label is raised by its own measured height so it sits just above the
                        // dot.
                        _drawGraphics.DrawString(text, font, new SolidBrush(System.Drawing.Color.Black),
                            MeasureString(point.X, point.Y - _drawGraphics.MeasureString(text, font).Height, text, textAlign, font));

                        center = newCenter;
                    }

                    // The column advances even for skipped values, keeping every record in its own
                    // column.
                    point.X += offset * 2;
                }
            }
            // Date labels start from the first date node's margins. That requires a "date" child
            // to be present, because First throws on an empty list.
            var lastPoint = new Point(dateNodes.First().Item1, dateNodes.First().Item2);
            foreach (var dateNode in dateNodes)
            {
                // Stepping offset before drawing and again after puts the dates at margin +
                // offset, + 3 offset, and so on, matching the plot columns.
                lastPoint.X += offset;

                // Splitting the node's formatted date on spaces is used only for TW0103, which
                // needs at least two space-separated parts because it reads index 1.
                var dates = dateNode.Item4.ToString(dateNode.Item3).Split(' ');
                var dateText = string.Empty;
                
                // The drawn date text comes from the language-based formatter; the node's "format"
                // attribute affects only the split parts above.
                dateText = Common.GetDateFormatFromLang(dateNode.Item4, string.Empty, Settings.Default.LanguageTag, false);

                this._drawGraphics.DrawString(dateText, font, new SolidBrush(System.Drawing.Color.Black), MeasureString(lastPoint.X, lastPoint.Y, dateText, textAlign, font));

                if (_analysis.Machine.ApVersion.Equals("TW0103"))
                {
                    // TW0103 adds the second part of the formatted date on a second line, one text
                    // height below the date.
                    this._drawGraphics.DrawString(dates[1], font, new SolidBrush(System.Drawing.Color.Black), MeasureString(lastPoint.X, lastPoint.Y + this._drawGraphics.MeasureString(dates[1], font).Height, dates[1], textAlign, font));
                }

                lastPoint.X += offset;
            }
        }
    }
}
