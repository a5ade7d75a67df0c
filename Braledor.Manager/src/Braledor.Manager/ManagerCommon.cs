/*
 * Picks the printable result-sheet layout (XAML plus a background bitmap) and the food-sheet
 * background for an analysis machine. It builds a resource name from the machine code, the
 * language and version in the AP version string, and the unit and paper settings, then loads that
 * name and falls back to a default pair. It also holds shared helpers: a kid check by state or
 * age, the first validation rule of a bound TextBox, exercise and activity option lists for plan
 * screens, backup and restore of the per-user config file, and an interface file-name template
 * built from configured slots.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.IO;
using System.Configuration;
using Braledor.Api.Model;
using System.Drawing;

namespace Braledor.Manager
{
    public class ManagerCommon
    {
        #region Common Resource
        /// <summary>
        /// Builds a name shaped as machineName_languageVersion_measure_printFormat, rewrites known
        /// aliases, and loads the matching XAML and "_1P_png" image. Both outputs are always
        /// assigned, either from that name or from the fallback pair at the end.
        /// </summary>
        public static void GetSheetResource(Machine machine, bool isApBoard, string printFormat, out string xmlResource, out Bitmap backgroundResource, bool isKiko = false, bool isDedicatedPrint = false)
        {
            // Codes "Mc" and "Md" ignore the caller's isKiko and always take the per-model branch
            // below, which also affects the fallback choice at the end.
            if (machine.MachineCode.Equals("Mc") || machine.MachineCode.Equals("Md"))
            {
                isKiko = false;
            }

            string machineName;
            // In kid mode every machine code shares the "BC_KID" sheet family, and the version
            // rules further down differ for that name.
            if (isKiko)
            {
                machineName = "BC_KID";   // BC401, BC402, BC403, BC404, BC502, BC503, BC512, ...
            }
            else
            {
                // Maps the machine code to a sheet prefix, and any unlisted code falls back to
                // "BC300". "Ma" and "Mg" can be renamed again by an exact match on the whole
                // ApVersion string, e.g. "Mg" with "CN0103" gives "BC382".
                switch (machine.MachineCode)
                {
                    case "Ma":              // BC300‐a
                        machineName = "BC300";
                        if (machine.ApVersion.Equals("CN0100"))   machineName = "ioi353";  //신릉진출력지 출시로 BC300 -> ioi353/BC300으로 출력지 변경
                        if (machine.ApVersion.Equals("CN0110"))   machineName = "BC300"; 
                        break;
                    case "Mf":              // BC360‐a
                        machineName = "BC360";
                        break;
                    case "Mg":              // BC380-a
                        machineName = "BC380";
                        if (machine.ApVersion.Equals("CN0103")) machineName = "BC382";
                        break;
                    case "Mi":              // BC380P-a
                        machineName = "BC380P";
                        break;
                    case "Mj":              // BC390‐a
                        machineName = "BC390";
                        break;
                    case "Mo":              // BC390M‐a
                        machineName = "BC390M";
                        break;
                    case "Mk":              // BC730‐a
                        machineName = "BC730";
                        break;
                    case "Mh":              // BC381 (외국인용)
                        machineName = "BC381";
                        break;
                    case "Mv":              // BC380M (중국 내수용, UI는 BC380과 동일)
                        machineName = "BC380M";
                        break;
                    case "Ms":              // BC380S (소형, UI는 BC380과 동일)
                        machineName = "BC380S";
                        break;
                    case "Mp":              // BC380PRO (대형, UI는 BC380과 동일)
                        machineName = "BC380PRO";
                        break;
                    case "Mm":              // BC390a-KR (신모델, UI는 DS-360과 동일)
                        machineName = "BC390a";
                        break;
                    case "Mb":              // BC510 (홈트)
                        machineName = "BC510";
                        break;
                    case "Md":              // BC560 (김치법인UI, UI Layout BC510과 동일, BC510의 SigYO 입력)
                        machineName = "BC560";
                        break;
                    case "Mc":              // BC560M (중국UI, UI Layout BC510과 동일, BC510의 SigYO 입력)
                        machineName = "BC560M";
                        break;
                    case "Mw":              // BC720 (DS-361 방식, 정밀측정기)
                        machineName = "BC720";
                        break;
                    case "Mn":              // BC721 (DS-361 방식, 정밀측정기)
                        machineName = "BC721";
                        break;
                    case "Mx":              // BC720M (중국내수용)
                        machineName = "BC720M";
                        break;
                    case "Mt":              // TSP3
                        machineName = "TSP3";
                        break;
                    default:
                        machineName = "BC300";     // BC300
                        break;
                }
            }

            string language = string.Empty;
            string version = string.Empty;
            // Splits the AP version into a two-letter language and a four-character version, e.g.
            // "KR0203" gives "KR" and "0203". A string of 2 to 5 characters gives only the
            // language, and anything shorter defaults to "EN" with no version.
            if (machine.ApVersion.Length >= 6)
            {
                language = machine.ApVersion.Substring(0, 2);
                version = machine.ApVersion.Substring(2, 4);
            }
            else if (machine.ApVersion.Length >= 2)
            {
                language = machine.ApVersion.Substring(0, 2);
                version = string.Empty;
            }
            else 
            {
                language = "EN";
                version = string.Empty;
            }

            // The kid sheet first checks "Mg", "Mv" and "Mh" with IsKgLb 1 or 3: if the version's
            // last two characters are "00", it forces "0101". Example: "Mv", IsKgLb 3, "0300"
            // gives "0101". Otherwise the general folding below applies.
            if(machineName.Equals("BC_KID"))
            {
                if((machine.IsKgLb == 1 || machine.IsKgLb == 3) && machine.MachineCode.Equals("Mg") && version.Length >= 4 && version.Substring(2, 2).Equals("00"))
                {
                    version = "0101";
                }
                else if((machine.IsKgLb == 1 || machine.IsKgLb == 3) && machine.MachineCode.Equals("Mv") && version.Length >= 4 && version.Substring(2, 2).Equals("00"))
                {
                    version = "0101";
                }
                else if((machine.IsKgLb == 1 || machine.IsKgLb == 3) && machine.MachineCode.Equals("Mh") && version.Length >= 4 && version.Substring(2, 2).Equals("00"))
                {
                    version = "0101";
                }
                else
                {
                    // Folds second-series codes onto first-series ones ("0203" to "0103", "0202"
                    // to "0102"). Versions not listed here, such as "0101" or "0106", pass through
                    // unchanged.
                    if (version.Equals("0103") || version.Equals("0203"))
                    {
                        version = "0103";       // 정밀체성분1+운동처방1
                    }
                    else if (version.Equals("0102") || version.Equals("0202"))
                    {
                        version = "0102";       // 정밀체성분+운동처방2
                    }
                    else if (version.Equals("0200") || version.Equals("0300"))
                    {
                        // Base versions "0200", "0300" and "0100" keep "0101" only for pound units
                        // (IsKgLb 1 or 3), otherwise they drop to an empty version, so the name
                        // has no version digits.
                        if (machine.IsKgLb == 1 || machine.IsKgLb == 3)
                        {
                            version = "0101";   // 단타입1+BC_KID
                        }
                        else
                        {
                            version = string.Empty;     // 단타입1
                        }
                    }
                    else if (version.Equals("0100"))
                    {
                        if (machine.IsKgLb == 1 || machine.IsKgLb == 3)
                        {
                            version = "0101";     // 단타입2+BC_KID
                        }
                        else
                        {
                            version = string.Empty;     // 단타입2
                        }
                    }
                }
            }
            else if (isApBoard)     // AP보드는 출력시 단타입과 이중타입 모두 "0100" 구분이 미존재함
            {
                // On AP boards the same 03/02 folding applies, but base versions depend on the
                // model and language instead of the unit. The language tested here is still the
                // one parsed from ApVersion, because the switch to "US" for pound units happens
                // only after these rules.
                if (version.Equals("0103") || version.Equals("0203"))
                {
                    version = "0103";       // 정밀체성분1+운동처방1
                }
                else if (version.Equals("0102") || version.Equals("0202"))
                {
                    version = "0102";       // 정밀체성분+운동처방2
                }
                else if (version.Equals("0200") || version.Equals("0300"))
                {
                    // "Mg", "Mv" and "Mh" always lose the version. Other models keep "0101" only
                    // for "EN" or "TW"; for example "BC300" with "EN0200" becomes "0101".
                    if (machine.MachineCode.Equals("Mg") || machine.MachineCode.Equals("Mv") || machine.MachineCode.Equals("Mh"))
                    {
                        version = string.Empty;     // 단타입1
                    }
                    else
                    {
                        if (language.Equals("EN") || language.Equals("TW"))
                        {
                            version = "0101";       // 단타입1
                        }
                        else
                        {
                            version = string.Empty;     // 단타입1
                        }
                    }
                }
                else if (version.Equals("0100"))
                {
                    if (machine.MachineCode.Equals("Mg") || machine.MachineCode.Equals("Mv") || machine.MachineCode.Equals("Mh"))
                    {
                        version = string.Empty;     // 단타입2
                    }
                    else
                    {
                        if (language.Equals("EN") || language.Equals("TW"))
                        {
                            version = "0101";     // 단타입2
                        }
                        else
                        {
                            version = string.Empty;     // 단타입2
                        }
                    }
                }
            }
            else if (version.Equals("0100"))
            {
                // Outside kid and AP-board cases, only "0100", and "0200" under "KR", are
                // stripped; every other version stays as parsed.
                version = string.Empty;
            }
            else if (language.Equals("KR") && version.Equals("0200"))
            {
                version = string.Empty;
            }


            // IsKgLb 3 forces US, LB and A4 and overrides whatever format the caller passed.
            // IsKgLb 1 gives US, LB and LETTER. Any other value keeps KG and the parsed language,
            // with an empty format defaulting to A4.
            string measure = "KG";
            if (machine.IsKgLb == 3)
            {
                language = "US";
                measure = "LB";
                printFormat = "A4";       
            }
            else
            {
                if (machine.IsKgLb == 1)
                {
                    language = "US";
                    measure = "LB";
                }

                if (printFormat == null || printFormat.Length == 0)
                {
                    printFormat = "A4";        // 구형 ap버전 체크(몇개 버전만 해당), 구버젼에서는 분석그래프 -> A4
                }

                if (machine.IsKgLb == 1)
                {
                    printFormat = "LETTER";     // 미국일 경우 레터사이즈 출력
                }
            }
            
            // Runs after every branch above, so "0106" always ends up as "0103" whatever path was
            // taken.
            if (version.Equals("0106"))
            {
                version = "0103";
            }

            // 파일 존재 여부 체크
            string fileName = machineName + "_" + language + version + "_" + measure + "_" + printFormat;
            // Example: machine "BC380", language "KR", empty version, KG, A4 give
            // "BC380_KR_KG_A4". An empty version puts the language right before the underscore.
            // Each rename chain below is an else-if, so only the first matching rule applies and
            // its result is not checked again by later branches.
            if (isApBoard)
            {
                if (fileName.Equals("BC720_KR_KG_A4"))
                {
                    fileName = "BC720_KR0101_KG_A4";
                }
                else if (fileName.Equals("BC380M_JP_KG_SMART"))
                {
                    fileName = "BC380_JP_KG_SMART";
                }
                else if (fileName.Equals("BC560M_JP0101_KG_A4"))
                {
                    fileName = "BC560M_JP_KG_A4";
                }
                else if (fileName.Equals("BC560M_JP0101_KG_SMART"))
                {
                    fileName = "BC560M_JP_KG_SMART";
                }
                else if (fileName.Equals("BC720_KR0101_KG_A4") || fileName.Equals("BC720_KR0102_KG_A4") || fileName.Equals("BC720_KR0103_KG_A4"))
                {
                    // When Get_PrgZoneCode() returns 1, any of the three versioned "BC720_KR" A4
                    // names is replaced by the single "_PILLIP" name as it stands.
                    if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 1)
                    {
                        fileName = "BC720_KR0103_KG_A4_PILLIP";
                    }
                }
                else if (fileName.Equals("BC_KID_KR0101_KG_A4") || fileName.Equals("BC_KID_KR0102_KG_A4") || fileName.Equals("BC_KID_KR0103_KG_A4"))
                {
                    if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 1)
                    {
                        fileName = "BC_KID_KR_KG_A4_PILLIP";
                    }
                }

                // For these three exact assembly versions, machine code "Mw" has "_KID" appended
                // after the renames above, e.g. "BC720_KR0101_KG_A4_KID". The check compares the
                // full four-part version string.
                string strAssemblyVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                if ((strAssemblyVer.Equals("0.7.45.60033") || strAssemblyVer.Equals("0.7.45.60034") || strAssemblyVer.Equals("0.7.45.60035")) && machine.MachineCode.Equals("Mw"))     // 20200311 일본 BC720 버전은 UI / AP버전 모두 BC720인데 강제로 용지만 BC_KID 사용하도록 변경
                {
                    fileName += "_KID";
                }
            }
            else
            {
                // For non-AP boards, listed name combinations lose their version digits so they
                // share a version-less resource. The Replace calls only touch the exact segment
                // named in each condition.
                if (fileName.Equals("BC_KID_EN0101_KG_A4"))
                {
                    fileName = "BC_KID_EN_KG_A4";
                }
                else if (fileName.Equals("BC300_IT0200_KG_A4"))
                {
                    fileName = "BC300_IT_KG_A4";
                }
                else if (fileName.Equals("BC510_EN0200_KG_A4"))
                {
                    fileName = "BC510_EN_KG_A4";
                }
                else if (fileName.Equals("BC720_TR0200_KG_A4") || fileName.Equals("BC510_TR0200_KG_A4") || fileName.Equals("BC360_TR0200_KG_A4"))
                {
                    fileName = fileName.Replace("_TR0200_", "_TR_");
                }
                else if (fileName.Equals("BC720_RU0200_KG_A4") || fileName.Equals("BC510_RU0200_KG_A4") || fileName.Equals("BC360_RU0200_KG_A4") || fileName.Equals("BC300_RU0200_KG_A4"))
                {
                    fileName = fileName.Replace("_RU0200_", "_RU_");
                }
                else if (fileName.Equals("BC300_PL0101_KG_A4") || fileName.Equals("BC_KID_PL0101_KG_A4"))
                {
                    fileName = fileName.Replace("_PL0101_", "_PL_");
                }
                else if (fileName.Equals("BC300_CZ0101_KG_A4") || fileName.Equals("BC_KID_CZ0101_KG_A4"))
                {
                    fileName = fileName.Replace("_CZ0101_", "_CZ_");
                }
                else if (fileName.Equals("BC_KID_TW0101_KG_A4"))
                {
                    fileName = fileName.Replace("_TW0101_", "_TW_");
                }
                else if (fileName.Equals("BC560M_JP0101_KG_A4"))
                {
                    fileName = "BC560M_JP_KG_A4";
                }
                else if (fileName.Equals("BC560M_JP0101_KG_SMART"))
                {
                    fileName = "BC560M_JP_KG_SMART";
                }
            }

            xmlResource = Braledor.Resources.ResultResources.GetResultXaml(isDedicatedPrint ? fileName : fileName);
            // The background is looked up under the same base name with "_1P_png" appended, so a
            // layout and its image must be registered under matching names.
            backgroundResource = Braledor.Resources.ResultResources.GetResultImage(fileName + "_1P_png");
            if (isDedicatedPrint && (xmlResource == null))
            {
                xmlResource = Braledor.Resources.ResultResources.GetResultXaml(isDedicatedPrint ? fileName : fileName);
            }

            // If either resource is missing, both are replaced so the layout and image always come
            // from the same sheet. The isKiko used here may have been forced to false at the top
            // for "Mc" and "Md".
            if (xmlResource == null || backgroundResource == null)
            {
                if (isKiko)  
                {
                    xmlResource = Braledor.Resources.ResultResources.GetResultXaml("BC_KID_EN_KG_A4");
                    backgroundResource = Braledor.Resources.ResultResources.GetResultImage("BC_KID_EN_KG_A4_1P_png");
                }
                else
                {
                    xmlResource = Braledor.Resources.ResultResources.GetResultXaml("BC300_EN_KG_A4");
                    backgroundResource = Braledor.Resources.ResultResources.GetResultImage("BC300_EN_KG_A4_1P_png");
                }
            }
        }

        /// <summary>
        /// Builds "FOOD_" + language + "_" + unit + "_A4_" + paper count + "P", e.g.
        /// "FOOD_KR_LB_A4_3P" for page 5 with IsKgLb 1.
        /// </summary>
        public static void GetSheetFoodResource(Machine machine, int nPageIndex, out Bitmap backgroundResource)
        {
            // Takes the first two characters of ApVersion with no length check, so a shorter
            // string makes Substring throw ArgumentOutOfRangeException.
            string language = machine.ApVersion.Substring(0, 2);

            string sMeasure = "KG";
            if (machine.IsKgLb == 1 || machine.IsKgLb == 3)         // 1:lb 3:kcal&lb
            {
                sMeasure = "LB";
            }

            string sBg = "FOOD_" + language + "_" + sMeasure + "_A4";

            // Page 1 uses paper 1, page 2 paper 2, pages 3 to 8 share paper 3, and page 9 uses
            // paper 4. Any other index, including 0 or 10, keeps the default of 1.
            int nNumPaper = 1;
            if (nPageIndex == 1)
            {
                nNumPaper = 1;
            }
            else if (nPageIndex == 2)
            {
                nNumPaper = 2;
            }
            else if (nPageIndex == 3 || nPageIndex == 4 || nPageIndex == 5 || nPageIndex== 6 || nPageIndex == 7 || nPageIndex == 8)
            {
                nNumPaper = 3;
            }
            else if (nPageIndex == 9)
            {
                nNumPaper = 4;      // 20210922 인도네시아외 필리핀이 추가되서 4장으로 늘림, 라오스외 일본 추가로 3으로 변경함
            }

            backgroundResource = Braledor.Resources.ResultResources.GetResultImage(sBg + "_" + nNumPaper.ToString() + "P");
        } 
        #endregion

        #region Common Logic

        // 키코 여부 체크
        public static bool IsKid(Analysis analysis)
        {
            // State 0 is always a kid, and state 2 decides by the age at the analysis date. States
            // 1 and 3, and any other value, are treated as not a kid.
            switch (analysis.KikoKidsState)
            {
                case 0:
                    return true;
                case 1:
                    return false;
                case 2:
                    return IsKid(analysis.AnalysisDate, analysis.Member.Birthday);
                case 3:
                    return false;
                default:
                    return false;
            }
        }

        public static bool IsKid(string analysisDateStr, string birthdayStr)
        {
            // The analysis date must be exactly "yyyyMMddHHmm" and the birthday exactly
            // "yyyyMMdd". Any other shape, or a null string, makes ParseExact throw instead of
            // returning false.
            DateTime analysisDate = DateTime.ParseExact(analysisDateStr, "yyyyMMddHHmm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal);
            DateTime birthday = DateTime.ParseExact(birthdayStr, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal);

            // Strictly under 18 counts as a kid, so the 18th birthday itself already returns
            // false.
            return (GetAge(analysisDate, birthday) < 18) ? true : false;
        }

        /// <summary>
        /// Returns completed years, counting the birthday day itself as reached. Only year, month
        /// and day are compared, so the time of the analysis does not matter.
        /// </summary>
        private static int GetAge(DateTime analysisDate, DateTime birthday)
        {
            // Starts one below the year difference and adds it back once the birthday is reached.
            // Example: 10 years apart, birthday month 5 day 10: on month 5 day 9 the result is 9,
            // and on day 10 or in month 6 it is 10.
            int YearAge = analysisDate.Year - birthday.Year - 1;
            if (analysisDate.Month > birthday.Month)
            {
                return YearAge + 1;
            }
            else if (analysisDate.Month < birthday.Month)
            {
                return YearAge;
            }
            else
            {
                if (analysisDate.Day > birthday.Day)
                {
                    return YearAge + 1;
                }
                else if (analysisDate.Day < birthday.Day)
                {
                    return YearAge;
                }
                else
                {
                    return YearAge + 1;
                }
            }
        }
        #endregion

        #region Common For Logic

        /// <summary>
        /// Returns the first ValidationRule on the binding of the TextBox's Text property, or null
        /// when Text is not bound.
        /// </summary>
        public static ValidationRule GetValidationRule(TextBox textBox)
        {
            var expression = textBox.GetBindingExpression(TextBox.TextProperty);

            if (expression != null && expression.ParentBinding != null)
            {
                var binding = expression.ParentBinding;

                // First() throws InvalidOperationException if the binding exists but has no rules,
                // so callers get either a rule, null or an exception.
                return binding.ValidationRules.First();
            }

            return null;
        }
        /// <summary>
        /// Pairs an activity multiplier with its localized label; GetActivityClassList builds the
        /// fixed set of these.
        /// </summary>
        public class ActivityClass
        {
            public float sngValue;
            public string strText;
        };
        #endregion // End Common For Logic

        #region Common for Plan UC
        /// <summary>
        /// Returns multiples of nFlag for the user to pick from, and through nIndex the default
        /// selection in that list. Example: nFlag 100 and dDayCalory1 250 fall in the "&lt;= 300"
        /// case, giving [100, 200] with nIndex 1.
        /// </summary>
        public static System.Collections.Generic.List<int> GetExerciseSelList(int dDayCalory1, int nFlag, ref int nIndex)
        {
            System.Collections.Generic.List<int> nList = new System.Collections.Generic.List<int>();
            // Values up to 2×nFlag both give a single entry with index 0. Each further step of
            // nFlag adds one multiple, up to five entries above 5×nFlag.
            if (dDayCalory1 <= nFlag)
            {
                nList.Add(nFlag);
                nIndex = 0;
            }
            else if (dDayCalory1 <= (nFlag * 2))
            {
                nList.Add(nFlag);
                nIndex = 0;
            }
            else if (dDayCalory1 <= (nFlag * 3))
            {
                nList.Add(nFlag);
                nList.Add(nFlag * 2);
                nIndex = 1;
            }
            else if (dDayCalory1 <= (nFlag * 4))
            {
                nList.Add(nFlag);
                nList.Add(nFlag * 2);
                nList.Add(nFlag * 3);
                // From the four-item case onward the default stays at index 2, i.e. 3×nFlag, even
                // when more options are offered.
                nIndex = 2;
            }
            else if (dDayCalory1 <= (nFlag * 5))
            {
                nList.Add(nFlag);
                nList.Add(nFlag * 2);
                nList.Add(nFlag * 3);
                nList.Add(nFlag * 4);
                nIndex = 2;
            }
            else
            {
                nList.Add(nFlag);
                nList.Add(nFlag * 2);
                nList.Add(nFlag * 3);
                nList.Add(nFlag * 4);
                nList.Add(nFlag * 5);
                nIndex = 2;
            }

            return nList;
        }

        public static System.Collections.Generic.List<ActivityClass> GetActivityClassList()
        {
            // Builds a new list on each call: five multipliers from 1.1 to 2.2 in ascending order,
            // each with its label from the resource strings, which follow the current UI culture.
            return new System.Collections.Generic.List<ActivityClass> { new ActivityClass { sngValue = 1.1F, strText = Manager.Properties.Resources.CALORY_strCaloryFirstItem },
                                                                        new ActivityClass { sngValue = 1.32F, strText = Manager.Properties.Resources.CALORY_strCalorySecondItem },
                                                                        new ActivityClass { sngValue = 1.54F, strText = Manager.Properties.Resources.CALORY_strCaloryThirdItem },
                                                                        new ActivityClass { sngValue = 1.98F, strText = Manager.Properties.Resources.CALORY_strCaloryFourthItem },
                                                                        new ActivityClass { sngValue = 2.2F, strText = Manager.Properties.Resources.CALORY_strCaloryFifthItem }} ;
        }
        

        public static System.Collections.Generic.List<string> GetOneWeekControlList()
        {
            // Nine text choices from "0.2" to "1.0" in steps of 0.1, returned as strings rather
            // than numbers.
            return new System.Collections.Generic.List<string> { "0.2", "0.3", "0.4", "0.5", "0.6", "0.7", "0.8", "0.9", "1.0" };
        }
        #endregion // End Common for Plan UC Logic

        #region 설정파일 처리
        //설정파일 처리 - 임시로 로밍위치를 로컬 위치에 넣어준다. - 2020.10.20
        //설정파일 처리 - 2020.12.21
        public static void ConfigurationUserFile(int nType)
        {
            // nType 0 copies the per-user config file to a backup; nType 1 deletes it and copies
            // the backup back. Any other value does nothing, and any exception is caught and
            // dropped, so the call simply returns.
            try
            {
                string filePath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming).FilePath;
                // The roaming config path is rewritten to the local one by replacing every
                // "Roaming" in the path with "Local".
                filePath = filePath.Replace("Roaming", "Local");
                // The backup keeps the config's own file name, under a fixed subfolder of
                // LocalAppDataLow.
                var backupFilePath = Braledor.Api.KnownFolders.GetPath(Braledor.Api.KnownFolder.LocalAppDataLow) + @"\Accuniq\Standalone" + @"\" + Path.GetFileName(filePath);
                // Both operations stop here when the local config does not exist, so a restore
                // needs the local file to be present.
                if(!File.Exists(filePath)) return;

                switch (nType)
                {
                    case 0:
                        // Creates the backup folder first so File.Copy does not fail on a missing
                        // directory; overwrite is true, so each backup replaces the previous one.
                        Directory.CreateDirectory(Path.GetDirectoryName(backupFilePath));
                        File.Copy(filePath, backupFilePath, true);
                        break;
                    case 1:
                        File.Delete(filePath);
                        // The local file is deleted before the copy, so with no backup the user
                        // config is simply removed.
                        if(File.Exists(backupFilePath)) File.Copy(backupFilePath, filePath, true);
                        break;                    
                }   
            }
            catch(Exception)
            {
                                
            }
        }
        #endregion

        #region 인터페이스 파일명 처리
        //인터페이스 파일명 생성 - 2020.12.30
        public static string GetInterfaceFileName(string sMark)
        {
            // sPath is read but not used in the returned name, which contains only the placeholder
            // tokens joined by sMark.
            var sPath = Manager.Properties.Settings.Default.InterfaceWritePath;
            // Each of the five configured slots is mapped to a placeholder token or to empty by
            // the private overload below.
            var sFileName1 = GetInterfaceFileName(Manager.Properties.Settings.Default.InterfaceFileNameSep1);
            var sFileName2 = GetInterfaceFileName(Manager.Properties.Settings.Default.InterfaceFileNameSep2);
            var sFileName3 = GetInterfaceFileName(Manager.Properties.Settings.Default.InterfaceFileNameSep3);
            var sFileName4 = GetInterfaceFileName(Manager.Properties.Settings.Default.InterfaceFileNameSep4);
            var sFileName5 = GetInterfaceFileName(Manager.Properties.Settings.Default.InterfaceFileNameSep5);

            var sTmp = sFileName1 + sMark + sFileName2 + sMark + sFileName3 + sMark + sFileName4 + sMark + sFileName5;
            // Empty slots leave runs of repeated marks, which these four passes collapse. Example
            // with "_": "{date}____{time}" becomes "{date}__{time}" and then "{date}_{time}".
            sTmp = sTmp.Replace(sMark + sMark, sMark).Replace(sMark + sMark, sMark).Replace(sMark + sMark, sMark).Replace(sMark + sMark, sMark);
            // Strips one leading and one trailing mark left by empty outer slots. The check
            // compares a single character, so it only works for a one-character mark, and a result
            // of length 1 or less is left as is.
            if(sTmp.Length > 1)
            {
                if(sTmp[0].ToString().Equals(sMark)) sTmp = sTmp.Substring(1, sTmp.Length - 1);
                if(sTmp[sTmp.Length - 1].ToString().Equals(sMark)) sTmp = sTmp.Substring(0, sTmp.Length - 1);
            }
            // Always appends ".{ext}", so the result stays a template with placeholders, e.g.
            // "{date}_{idnumber}.{ext}".
            sTmp = sTmp + ".{ext}";
            return sTmp;
        }
        //인터페이스 파일명 리턴 - 2020.12.30
        private static string GetInterfaceFileName(int nIndex)
        {
            // Slot codes 1 to 4 map to the date, time, id-number and member-name placeholders.
            // Code 0, and any code not listed, gives an empty string, which the caller's collapse
            // and trim steps remove.
            string sRetVal = string.Empty;
            if (nIndex == 0)
                sRetVal = string.Empty;
            else if (nIndex == 1)
                sRetVal = "{date}";
            else if (nIndex == 2)
                sRetVal = "{time}";
            else if (nIndex == 3)
                sRetVal = "{idnumber}";
            else if (nIndex == 4)
                sRetVal = "{membername}";

            return sRetVal;
        }
        #endregion
    }
}
