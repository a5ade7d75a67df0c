/*
 * Draws two optional parts of a result sheet from XML layout nodes: a child growth chart and a QR
 * code with localized caption lines. Both methods read integer positions from the node's
 * attributes, draw onto the shared _drawGraphics, and return without drawing when a precondition
 * fails. The growth chart first picks reference tables and scale constants from the first two
 * characters of ApVersion, the program zone code and the child month/LMS codes. It then calls one
 * of three curve routines, chosen by the chart type, the machine's IsKgLb value and whether month
 * mode is active. The QR caption layout depends on kid status, page number, machine code and
 * IS_APBOARD, and the first matching layout returns.
 */
using System;
using System.Drawing;
using System.Xml;
using Braledor.Api;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Util;

namespace Braledor.Manager.Views.AnalyzePage {
    using Common = Braledor.Util.Common;
    using GLOBAL_VAR = Braledor.Api.GLOBAL_VAR;
    using Resources = Braledor.Manager.Properties.Resources;

    public partial class Sheet2 {
        /// <summary>
        /// Draws the height, BMI or weight curve for the analysed member at a position taken from
        /// graphGrowthNode. Reference tables and offsets are chosen before the chart type is read,
        /// so every chart type shares the same table selection.
        /// </summary>
        private void ParseNodeGraphGrowth(XmlNode graphGrowthNode) {
            var attributes = graphGrowthNode.Attributes;

            // A node without an attribute collection draws nothing.
            if (attributes == null) {
                return;
            }

            // The chart is drawn only when IsKid holds for the analysis date and the member's
            // birthday; for an adult the method returns before parsing any attribute.
            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday)) {
                return;
            }

            // int.Parse throws FormatException on a non-integer value, and a missing attribute
            // yields null from the indexer, so .Value throws; the layout XML must supply both
            // margins.
            var marginLeft = int.Parse(attributes["marginLeft"].Value);
            var marginTop = int.Parse(attributes["marginTop"].Value);

            var rectStartX = int.Parse(attributes["rectStartX"].Value);
            var rectStartY = int.Parse(attributes["rectStartY"].Value);
            var moveX = int.Parse(attributes["moveX"].Value);
            var moveY = int.Parse(attributes["moveY"].Value);

            var minAge = int.Parse(attributes["minAge"].Value);

            // av is the two-letter region prefix of ApVersion, for example "CN0112" gives "CN";
            // Substring throws if ApVersion is shorter than two characters.
            var av = _analysis.Machine.ApVersion.Substring(0, 2);
            var genderString = Common.GenderString(_analysis.Gender);
            var age = Common.GetRealAge(_analysis.Member.Birthday, _analysis.AnalysisDate);
            // Only the exact string "male" gives 1; any other value, including other casing, gives
            // 2.
            int gender = 0;
            if(_analysis.Gender == "male") {
                gender = 1;
            } else {
                gender = 2;
            }

            // Defaults used when a branch below does not override them; ye and wtMoveY feed the
            // height chart, offY and wtMoveX the weight chart.
            int ye = 70;
            int offY = 0;
            int wtMoveY = 23;
            int wtMoveX = 18;

            int[,,] ht;
            int[,,] wt;

            // bmi starts as an empty array, so the BMI table is never null; only the month-table
            // branches replace it.
            int[,,] bmi = new int[0, 0, 0];

            int bmi_ye = 70;
            int bmi_moveX = 23;
            // verStr is the executing assembly's four-part version, matched against exact literal
            // strings in the KR branch below.
            string verStr = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Zone code 3 always uses the month-based tables, including a BMI table, for every
            // region; KR and JP share one set of constants, and CN and all other regions share
            // another.
            if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3)) {
                if (av == "KR") {
                    ye = 70;
                    offY = 5;
                    wtMoveY = 24;
                    wtMoveX = 18;
                    bmi_ye = 10;
                    bmi_moveX = 23;
                    ht = Common.HEIGHT_TABLE_MONTH_KOR;
                    wt = Common.WEIGHT_TABLE_MONTH_KOR;
                    bmi = Common.BMI_TABLE_MONTH_KOR;
                } else if (av == "JP"){
                    ye = 70;
                    offY = 5;
                    wtMoveY = 24;
                    wtMoveX = 18;
                    bmi_ye = 10;
                    bmi_moveX = 23;
                    ht = Common.HEIGHT_TABLE_MONTH_JP;
                    wt = Common.WEIGHT_TABLE_MONTH_JP;
                    bmi = Common.BMI_TABLE_MONTH_JP;
                } else if (av == "CN") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    bmi_ye = 10;
                    bmi_moveX = 23;
                    ht = Common.HEIGHT_TABLE_MONTH_CN;
                    wt = Common.WEIGHT_TABLE_MONTH_CN;
                    bmi = Common.BMI_TABLE_MONTH_CN;
                } else {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    bmi_ye = 10;
                    bmi_moveX = 23;
                    ht = Common.HEIGHT_TABLE_MONTH_WHO;
                    wt = Common.WEIGHT_TABLE_MONTH_WHO;
                    bmi = Common.BMI_TABLE_MONTH_WHO;
                }
            }
            else {
                // Outside zone 3 most regions use yearly tables without a BMI table, so bmi stays
                // empty unless a month branch is taken.
                if (av == "KR") {
                    ye = 70;
                    offY = 5;
                    wtMoveY = 24;
                    wtMoveX = 18;
                    // KR switches to the Korean month tables when the assembly version is one of
                    // the four listed, when the analysis has BMIFORKIKO above zero, or when both
                    // the child month and LMS codes are 1.
                    if (verStr.Equals("0.7.45.60026") || verStr.Equals("0.7.45.60028") || verStr.Equals("0.7.45.60034") || verStr.Equals("0.7.45.60035") || _analysis.BMIFORKIKO > 0 || (GLOBAL_VAR.gGLOBAL_VAR.Get_ChildMonthCode().Equals(1) && GLOBAL_VAR.gGLOBAL_VAR.Get_ChildLmsCode().Equals(1))) {
                        bmi_ye = 10;
                        bmi_moveX = 23;
                        ht = Common.HEIGHT_TABLE_MONTH_KOR;
                        wt = Common.WEIGHT_TABLE_MONTH_KOR;
                        bmi = Common.BMI_TABLE_MONTH_KOR;
                    } else {
                        ht = Common.HEIGHT_TABLE_KOR;
                        wt = Common.WEIGHT_TABLE_KOR;
                    }
                } else if (av == "JP") {
                    ye = 75;
                    offY = 5;
                    wtMoveY = 23;
                    wtMoveX = 18;
                    ht = Common.HEIGHT_TABLE_JPN;
                    wt = Common.WEIGHT_TABLE_JPN;
                } else if (av == "TW") {
                    // TW alone makes ye depend on the machine: codes "Mw" and "Mg" get 75, every
                    // other code gets 70.
                    if(_analysis.Machine.MachineCode.Equals("Mw") || _analysis.Machine.MachineCode.Equals("Mg")) {
                        ye = 75;
                    } else {
                        ye = 70;
                    }

                    offY = 5;
                    wtMoveY = 23;
                    wtMoveX = 18;
                    ht = Common.HEIGHT_TABLE_TW;
                    wt = Common.WEIGHT_TABLE_TW;
                } else if (av == "CN") {
                    ye = 65;
                    offY = 5;
                    wtMoveY = 25;
                    wtMoveX = 18;
                    ht = Common.HEIGHT_TABLE_CN;
                    wt = Common.WEIGHT_TABLE_CN;
                } else if (av == "RU") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "TR") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "NL") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "NO") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "DK") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "SE") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "SA") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "FI") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "IT") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "PL") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "CZ") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "FR") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "VN") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "TH") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else if (av == "PT") {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    ht = Common.HEIGHT_TABLE_ENG;
                    wt = Common.WEIGHT_TABLE_ENG;
                } else {
                    ye = 85;
                    offY = 10;
                    wtMoveY = 22;
                    wtMoveX = 19;
                    // Inside this else the zone code is never 3, so in practice only the month/LMS
                    // pair can select the WHO month tables here.
                    if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || (GLOBAL_VAR.gGLOBAL_VAR.Get_ChildMonthCode().Equals(1) && GLOBAL_VAR.gGLOBAL_VAR.Get_ChildLmsCode().Equals(1))) {
                        bmi_ye = 10;
                        bmi_moveX = 23;
                        ht = Common.HEIGHT_TABLE_MONTH_WHO;
                        wt = Common.WEIGHT_TABLE_MONTH_WHO;
                        bmi = Common.BMI_TABLE_MONTH_WHO;
                    } else {
                        ht = Common.HEIGHT_TABLE_ENG;
                        wt = Common.WEIGHT_TABLE_ENG;
                    }
                }

                // Runs after the region choice and overrides it: with both codes at 1, every
                // region except KR and JP gets the WHO month tables. For example, av "CN" first
                // sets ye to 65 with CN yearly tables, then ends with ye 85 and WHO month tables;
                // JP keeps its yearly tables.
                if (GLOBAL_VAR.gGLOBAL_VAR.Get_ChildMonthCode().Equals(1)) {
                    if (GLOBAL_VAR.gGLOBAL_VAR.Get_ChildLmsCode().Equals(1)) {
                        if (av != "KR" && av != "JP") {
                            ye = 85;
                            offY = 10;
                            wtMoveY = 22;
                            wtMoveX = 19;
                            bmi_ye = 10;
                            bmi_moveX = 23;
                            ht = Common.HEIGHT_TABLE_MONTH_WHO;
                            wt = Common.WEIGHT_TABLE_MONTH_WHO;
                            bmi = Common.BMI_TABLE_MONTH_WHO;
                        }
                    }
                }
            }

            // The type attribute selects the chart: "height", "bmi", or anything else, which draws
            // weight; a missing type attribute makes .Value throw.
            if ("height" == attributes["type"].Value) {
                Logger.Instance.WriteLogInfo("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ child growth chart ==========================", "Height");
                // IsKgLb values 1 and 3 choose the _US yearly routine and all other values choose
                // the plain one. In month mode both arms make the same month call, so the unit
                // setting only matters for yearly charts.
                if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3) {
                    if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || (GLOBAL_VAR.gGLOBAL_VAR.Get_ChildMonthCode().Equals(1) && GLOBAL_VAR.gGLOBAL_VAR.Get_ChildLmsCode().Equals(1))) {
                        // All curve calls share the origin (marginLeft + 35, marginTop + 293) and
                        // a 245 by 260 area. Height passes wtMoveY and ye with the ht table and 1;
                        // weight passes wtMoveX and offY with wt and 2; BMI passes bmi_moveX and
                        // bmi_ye with bmi and 3.
                        fuDrawKikoBackgroundCurveMonth(_drawGraphics, 6, new PointF(marginLeft + 35, marginTop + 293), new SizeF(245, 260), new Font(fuGetFontName(), 5), wtMoveY, 18, ye, 5, ht, 1, age, gender, (float)_analysis.Height);
                    } else {
                        fuDrawKikoBackgroundCurve_US(_drawGraphics, 6, new PointF(marginLeft + 35, marginTop + 293), new SizeF(245, 260), new Font(fuGetFontName(), 5), wtMoveY, 18, ye, 5, ht, 1, age, gender, (float)_analysis.Height);
                    }
                } else {
                    if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || (GLOBAL_VAR.gGLOBAL_VAR.Get_ChildMonthCode().Equals(1) && GLOBAL_VAR.gGLOBAL_VAR.Get_ChildLmsCode().Equals(1))) {
                        fuDrawKikoBackgroundCurveMonth(_drawGraphics, 6, new PointF(marginLeft + 35, marginTop + 293), new SizeF(245, 260), new Font(fuGetFontName(), 5), wtMoveY, 18, ye, 5, ht, 1, age, gender, (float)_analysis.Height);
                    } else {
                        fuDrawKikoBackgroundCurve(_drawGraphics, 6, new PointF(marginLeft + 35, marginTop + 293), new SizeF(245, 260), new Font(fuGetFontName(), 5), wtMoveY, 18, ye, 5, ht, 1, age, gender, (float)_analysis.Height);
                    }
                }
            }
            else if ("bmi" == attributes["type"].Value) {
                // BMI is drawn only when BMIFORKIKO is above zero, and always through the month
                // routine; BodyMassIdx must have a value, or .Value throws.
                if (_analysis.BMIFORKIKO > 0) {
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ child growth chart ==========================", "BMI");
                    fuDrawKikoBackgroundCurveMonth(_drawGraphics, 6, new PointF(marginLeft + 35, marginTop + 293), new SizeF(245, 260), new Font(fuGetFontName(), 5), bmi_moveX, 18, bmi_ye, 1, bmi, 3, age, gender, (float)_analysis.BodyMassIdx.Value);
                }
            }
            else {
                // Weight follows the same routing as height but reads Weight.Value, which must be
                // set.
                Logger.Instance.WriteLogInfo("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ child growth chart ==========================", "Weight");
                if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3) {
                    if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || (GLOBAL_VAR.gGLOBAL_VAR.Get_ChildMonthCode().Equals(1) && GLOBAL_VAR.gGLOBAL_VAR.Get_ChildLmsCode().Equals(1))) {
                        fuDrawKikoBackgroundCurveMonth(_drawGraphics, 6, new PointF(marginLeft + 35, marginTop + 293), new SizeF(245, 260), new Font(fuGetFontName(), 5), wtMoveX, 18, offY, 5, wt, 2, age, gender, (float)_analysis.Weight.Value);
                    } else {
                        fuDrawKikoBackgroundCurve_US(_drawGraphics, 6, new PointF(marginLeft + 35, marginTop + 293), new SizeF(245, 260), new Font(fuGetFontName(), 5), wtMoveX, 18, offY, 5, wt, 2, age, gender, (float)_analysis.Weight.Value);
                    }
                } else {
                    if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || (GLOBAL_VAR.gGLOBAL_VAR.Get_ChildMonthCode().Equals(1) && GLOBAL_VAR.gGLOBAL_VAR.Get_ChildLmsCode().Equals(1))) {
                        fuDrawKikoBackgroundCurveMonth(_drawGraphics, 6, new PointF(marginLeft + 35, marginTop + 293), new SizeF(245, 260), new Font(fuGetFontName(), 5), wtMoveX, 18, offY, 5, wt, 2, age, gender, (float)_analysis.Weight.Value);
                    } else {
                        fuDrawKikoBackgroundCurve(_drawGraphics, 6, new PointF(marginLeft + 35, marginTop + 293), new SizeF(245, 260), new Font(fuGetFontName(), 5), wtMoveX, 18, offY, 5, wt, 2, age, gender, (float)_analysis.Weight.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Draws QRCodeImage at the node's margins and then writes caption lines chosen from
        /// localized resources, placed by kid status, page, machine code and board type.
        /// </summary>
        private void ParseNodeQRCode(XmlNode bloddPressure) {
            var attributes = bloddPressure.Attributes;

            if (attributes == null) {
                return;
            }

            // Nothing is drawn, not even the image, when there is no image, when IsQrcode is 1, or
            // when Get_Appg2_2 returns true.
            if (QRCodeImage == null) {
                return;
            }
            if (_analysis.Machine.IsQrcode == 1) {
                return;
            }

            bool Is2Atch = GLOBAL_VAR.gGLOBAL_VAR.Get_Appg2_2();

            if(Is2Atch.Equals(true)) {
                return;
            }

            // Font and alignment come from the node, so the layout XML must supply font, textSize,
            // textStyle and textAlignment.
            var font = CreateFont(attributes["font"].Value,
                attributes["textSize"].Value,
                attributes["textStyle"].Value);

            var textAlignment = attributes["textAlignment"].Value;

            var marginLeft = int.Parse(attributes["marginLeft"].Value);
            var marginTop = int.Parse(attributes["marginTop"].Value);

            // The image is always 190 by 190, which is why later offsets of 190 start the text at
            // the image's bottom or right edge.
            _drawGraphics.DrawImage(QRCodeImage, marginLeft, marginTop, 190, 190);

            // Each key is "ResultSheetQRDescriptionN_" plus the language code;
            // ResourceManager.GetString returns null for a key that does not exist.
            var appName = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);
            var obj1 = Resources.ResourceManager.GetString("ResultSheetQRDescription1_" + appName);
            var obj2 = Resources.ResourceManager.GetString("ResultSheetQRDescription2_" + appName);
            var obj3 = Resources.ResourceManager.GetString("ResultSheetQRDescription3_" + appName);
            var obj4 = Resources.ResourceManager.GetString("ResultSheetQRDescription4_" + appName);
            var obj5 = Resources.ResourceManager.GetString("ResultSheetQRDescription5_" + appName);
            var obj6 = Resources.ResourceManager.GetString("ResultSheetQRDescription6_" + appName);
            var obj7 = Resources.ResourceManager.GetString("ResultSheetQRDescription7_" + appName);
            var obj8 = Resources.ResourceManager.GetString("ResultSheetQRDescription8_" + appName);

            // In zone 3 every caption is blanked unless ApVersion is exactly "CN0112"; the image
            // is still drawn.
            if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 3) {
                if (!_analysis.Machine.ApVersion.Equals("CN0112")) {
                    obj1 = "";
                    obj2 = "";
                    obj3 = "";
                    obj4 = "";
                    obj5 = "";
                    obj6 = "";
                    obj7 = "";
                    obj8 = "";
                }
            }

            // Right alignment shifts the anchor 150 to the right before the layout offsets are
            // added, and the same alignment is passed to MeasureString for each line.
            if (textAlignment.Equals("ALIGN_RIGHT")) {
                marginLeft += 150;
            }
            // For a child the captions go to the right of the image, 50 lower, using descriptions
            // 1 to 3. With marginTop 100 the lines are at 150, 165 and 180, since each line is 15
            // below the previous one.
            if (ManagerCommon.IsKid(_analysis)) {
                marginTop += 50;
                marginLeft += 190;

                string[] arry = new[] {
                    obj1,
                    obj2,
                    obj3
                };

                var i = 0;
                foreach (var s in arry) {
                    _drawGraphics.DrawString(s, font,
                        new SolidBrush(Color.Black), 
                        MeasureString(marginLeft, marginTop + (i * 15), s, textAlignment, font));
                    i++;
                }
            }
            else {
                // On page 1 the Me, Mw, Mx and Mt machines without an AP board print descriptions
                // 1, 2, 4 and 5 below the image and return.
                if (_pageNumber == 1) {
                    if (_analysis.Machine.MachineCode == "Me" ||
                        _analysis.Machine.MachineCode == "Mw" ||
                        _analysis.Machine.MachineCode == "Mx" ||
                        _analysis.Machine.MachineCode == "Mt") {
                        if (!_analysis.IS_APBOARD) {
                            marginTop += 190;
                            string[] arry2 = new[] {
                                obj1,
                                obj2,
                                obj4,
                                obj5
                            };

                            var i = 0;
                            foreach (var s in arry2) {
                                _drawGraphics.DrawString(s, font,
                                    new SolidBrush(Color.Black),
                                    MeasureString(marginLeft, marginTop + (i * 15), s, textAlignment, font));
                                i++;
                            }
                            return;
                        }
                    }
                }
                // With an AP board these machine codes, now including Ma, print below the image on
                // any page. Every language except KR gets a further 15 px indent.
                if (_analysis.Machine.MachineCode == "Me" ||
                    _analysis.Machine.MachineCode == "Mw" ||
                    _analysis.Machine.MachineCode == "Mx" ||
                    _analysis.Machine.MachineCode == "Ma" ||
                    _analysis.Machine.MachineCode == "Mt") {
                    if (_analysis.IS_APBOARD) {
                        marginTop += 190;
                        if (!appName.Equals("KR")) {
                            marginLeft += 15;
                        }
                        
                        // The array has five slots: PT fills descriptions 1 to 4, NL fills 1 to 5,
                        // and every other language fills 1, 2, 4 and 5, leaving the last slot
                        // null. The loop still visits all five slots.
                        string[] arry3 = new string[5];
                        if (appName.Equals("PT")) {
                            arry3[0] = obj1.ToString();
                            arry3[1] = obj2.ToString();
                            arry3[2] = obj3.ToString();
                            arry3[3] = obj4.ToString();
                        } else if (appName.Equals("NL")) {
                            arry3[0] = obj1.ToString();
                            arry3[1] = obj2.ToString();
                            arry3[2] = obj3.ToString();
                            arry3[3] = obj4.ToString();
                            arry3[4] = obj5.ToString();
                        } else {
                            arry3[0] = obj1.ToString();
                            arry3[1] = obj2.ToString();
                            arry3[2] = obj4.ToString();
                            arry3[3] = obj5.ToString();
                        }

                        var i = 0;
                        foreach (var s in arry3) {
                            _drawGraphics.DrawString(s, font,
                                new SolidBrush(Color.Black),
                                MeasureString(marginLeft, marginTop + (i * 15), s, textAlignment, font));
                            i++;
                        }
                        return;
                    }
                }
                // Mg, Mh and Mv on page 1 place the captions beside the image, 205 to the right
                // and 60 down, using the same per-language selection as the AP board case.
                if (_pageNumber == 1) {
                    if (_analysis.Machine.MachineCode.Equals("Mg") ||
                        _analysis.Machine.MachineCode.Equals("Mh") ||
                        _analysis.Machine.MachineCode.Equals("Mv")) {
                        marginTop += 60;
                        marginLeft += 205;
                        string[] arry4 = new string[5];
                        if (appName.Equals("PT")) {
                            arry4[0] = obj1.ToString();
                            arry4[1] = obj2.ToString();
                            arry4[2] = obj3.ToString();
                            arry4[3] = obj4.ToString();
                        } else if (appName.Equals("NL")) {
                            arry4[0] = obj1.ToString();
                            arry4[1] = obj2.ToString();
                            arry4[2] = obj3.ToString();
                            arry4[3] = obj4.ToString();
                            arry4[4] = obj5.ToString();
                        } else {
                            arry4[0] = obj1.ToString();
                            arry4[1] = obj2.ToString();
                            arry4[2] = obj4.ToString();
                            arry4[3] = obj5.ToString();
                        }

                        var i = 0;
                        foreach (var s in arry4) {
                            _drawGraphics.DrawString(s, font,
                                new SolidBrush(Color.Black),
                                MeasureString(marginLeft, marginTop + (i * 15), s, textAlignment, font));
                            i++;
                        }
                        return;
                    }
                }
                // Layout for every remaining case, such as Ma without an AP board or any page
                // other than 1: descriptions 6 to 8 start below the image.
                marginTop += 190;

                string[] arry5 = new[] {
                    obj6,
                    obj7,
                    obj8
                };
                {
                    var i = 0;
                    // For CN on an Md machine the block moves 200 right and 80 up, which puts it
                    // beside the lower part of the image instead of under it.
                    if (appName.Equals("CN") && _analysis.Machine.MachineCode == "Md") {
                        marginLeft += 200;
                        marginTop -= 80;
                    }

                    foreach (var s in arry5) {
                        _drawGraphics.DrawString(s, font,
                            new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop + (i * 15), s, textAlignment,
                                font));
                        i++;
                    }
                }
            }
        }
    }
}
