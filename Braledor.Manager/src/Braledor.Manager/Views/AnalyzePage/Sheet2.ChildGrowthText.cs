/*
 * Draws child growth text onto a printed analysis sheet, driven by XML layout nodes. Each
 * ParseNode method reads its node's font, size, style, margin and alignment attributes, builds a
 * percentile string from the current analysis, and draws it on the shared _drawGraphics surface.
 * Percentile values are stored as tenths of a percent (975 means 97.5%). Upper and lower clamp
 * limits depend on the language code derived from the machine AP version and on gGLOBAL_VAR
 * settings. A method returns without drawing when its node has no attributes, and usually when the
 * member is not a kid on the analysis date. The description text is drawn through DrawStringArab,
 * which splits lines for TW and SA.
 */
using Braledor.Api.GLOBAL_VAR;
using System;
using System.Drawing;
using System.Reflection;
using System.Xml;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2
    {
        #region 파일인쇄 관련함수들

        /// <summary>
        /// Builds one line holding a height title and value and a weight title and value, then
        /// draws it at the node's position. It returns early, drawing nothing, when the node has no
        /// attributes, the member is not a kid, or either stored value is zero or negative.
        /// </summary>
        private void ParseNodeChildPercentile(XmlNode childPercentileNode)
        {
            XmlAttributeCollection attrs = childPercentileNode.Attributes;
            if (attrs == null)
                return;

            // The language code selects both the clamp limits and the suffix of every resource key
            // used below.
            var languageCode = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);

            // Limits use the same tenths-of-a-percent scale as the stored values: 970 and 30 print
            // as 97.0% and 3.0%, while KR with ChildPercent other than 1 uses 990 and 10, printed
            // as 99.0% and 1.0%.
            int NUpper;
            int NLower;
            if (languageCode == "KR")
            {
                if (gGLOBAL_VAR.Get_ChildPercent().Equals(1))
                {
                    NUpper = 970;
                    NLower = 30;
                }
                else
                {
                    NUpper = 990;
                    NLower = 10;
                }
            }
            else
            {
                NUpper = 970;
                NLower = 30;
            }

            // The kid check runs only after the limits are chosen, so a non-kid member still
            // reaches this point but nothing is drawn.
            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                return;

            int iKikoHeight = _analysis.HeightForKiko;
            int iKikoWeight = _analysis.WeightForKiko;

            // A zero or negative height or weight value is treated as no measurement, and the
            // whole line is skipped.
            if (iKikoHeight <= 0 || iKikoWeight <= 0)
                return;

            var sHeightPercent = string.Empty;
            var sWeightPercent = string.Empty;

            // If no resource exists for this language, GetString returns null, and string.Format
            // later renders that title as empty text.
            var sHeightTitle = Properties.Resources.ResourceManager.GetString(string.Format("ChildHeightPercentile_{0}", languageCode));
            var sWeightTitle = Properties.Resources.ResourceManager.GetString(string.Format("ChildWeightPercentile_{0}", languageCode));

            // Numeric mode applies when PrgZoneCode is 3 or ChildPercent is 1. Values get one
            // decimal and are clamped with an arrow. For example, 512 prints as "51.2%", 985 with
            // NUpper 970 prints as "97.0% ▲", and 25 with NLower 30 prints as "3.0% ▼".
            if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) || gGLOBAL_VAR.Get_ChildPercent().Equals(1))
            {
                sHeightPercent = string.Format("{0:#0.0}%", (float)iKikoHeight / 10.0);
                sWeightPercent = string.Format("{0:#0.0}%", (float)iKikoWeight / 10.0);

                // The lower test is strict, so a value exactly equal to NLower, such as 30, prints
                // plainly as "3.0%" with no arrow.
                if (iKikoHeight < NLower)
                {
                    sHeightPercent = string.Format("{0:#0.0}%", (float)NLower / 10.0) + " ▼";
                }
                else if (iKikoHeight >= NUpper)
                {
                    // The upper test uses >=, so a value exactly equal to NUpper already gets the
                    // clamped label and the ▲ marker.
                    sHeightPercent = string.Format("{0:#0.0}%", (float)NUpper / 10.0) + " ▲";
                }

                if (iKikoWeight < NLower)
                {
                    sWeightPercent = string.Format("{0:#0.0}%", (float)NLower / 10.0) + " ▼";
                }
                else if (iKikoWeight >= NUpper)
                {
                    sWeightPercent = string.Format("{0:#0.0}%", (float)NUpper / 10.0) + " ▲";
                }
            }
            else
            {
                // Text mode shows localized over or under labels at or beyond the limits, and
                // otherwise a whole-number percentile inserted into a per-language format string.
                if (iKikoHeight >= NUpper)
                {
                    sHeightPercent = Properties.Resources.ResourceManager.GetString(string.Format("ChildPercentileOver97th_{0}", languageCode));
                }
                else if (iKikoHeight < NLower)
                {
                    sHeightPercent = Properties.Resources.ResourceManager.GetString(string.Format("ChildPercentileLessThan3rd_{0}", languageCode));
                }
                else
                {
                    // Integer division truncates toward a whole percent: 512 becomes 51 and 519
                    // also becomes 51, before the value goes into the language's N-unit format.
                    iKikoHeight = iKikoHeight / 10;
                    if (languageCode.Equals("DE"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_DE, iKikoHeight);
                    }
                    else if (languageCode.Equals("KR"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_KR, iKikoHeight);
                    }
                    else if (languageCode.Equals("CN"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_CN, iKikoHeight);
                    }
                    else if (languageCode.Equals("RU"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_RU, iKikoHeight);
                    }
                    else if (languageCode.Equals("TR"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_TR, iKikoHeight);
                    }
                    else if (languageCode.Equals("IT"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_IT, iKikoHeight);
                    }
                    else if (languageCode.Equals("PL"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_PL, iKikoHeight);
                    }
                    else if (languageCode.Equals("CZ"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_CZ, iKikoHeight);
                    }
                    else if (languageCode.Equals("NO"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_NO, iKikoHeight);
                    }
                    else if (languageCode.Equals("DK"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_DK, iKikoHeight);
                    }
                    else if (languageCode.Equals("SE"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_SE, iKikoHeight);
                    }
                    else if (languageCode.Equals("SA"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_SA, iKikoHeight);
                    }
                    else if (languageCode.Equals("FI"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_FI, iKikoHeight);
                    }
                    else if (languageCode.Equals("FR"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_FR, iKikoHeight);
                    }
                    else if (languageCode.Equals("VN"))
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_VN, iKikoHeight);
                    }
                    else if (languageCode.Equals("TH"))
                    {
                        // TH and any language code not listed share the neutral
                        // ChildPercentileNUnit format.
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit, iKikoHeight);                        
                    }
                    else
                    {
                        sHeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit, iKikoHeight);
                    }

                }

                // Weight follows exactly the same thresholds and formatting as height,
                // independently, so one can be clamped while the other prints a number.
                if (iKikoWeight >= NUpper)
                {
                    sWeightPercent = Properties.Resources.ResourceManager.GetString(string.Format("ChildPercentileOver97th_{0}", languageCode));
                }
                else if (iKikoWeight < NLower)
                {
                    sWeightPercent = Properties.Resources.ResourceManager.GetString(string.Format("ChildPercentileLessThan3rd_{0}", languageCode));
                }
                else
                {
                    // Truncation works as for height: 739 becomes 73.
                    iKikoWeight = iKikoWeight / 10;
                    if (languageCode == "DE")
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_DE, iKikoWeight);
                    }
                    else if (languageCode.Equals("KR"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_KR, iKikoWeight);
                    }
                    else if (languageCode.Equals("CN"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_CN, iKikoWeight);
                    }
                    else if (languageCode.Equals("RU"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_RU, iKikoWeight);
                    }
                    else if (languageCode.Equals("TR"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_TR, iKikoWeight);
                    }
                    else if (languageCode.Equals("IT"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_IT, iKikoWeight);
                    }
                    else if (languageCode.Equals("PL"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_PL, iKikoWeight);
                    }
                    else if (languageCode.Equals("CZ"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_CZ, iKikoWeight);
                    }
                    else if (languageCode.Equals("NO"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_NO, iKikoWeight);
                    }
                    else if (languageCode.Equals("DK"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_DK, iKikoWeight);
                    }
                    else if (languageCode.Equals("SE"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_SE, iKikoWeight);
                    }
                    else if (languageCode.Equals("SA"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_SA, iKikoWeight);
                    }
                    else if (languageCode.Equals("FI"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_FI, iKikoWeight);
                    }
                    else if (languageCode.Equals("FR"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_FR, iKikoWeight);
                    }
                    else if (languageCode.Equals("VN"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit_VN, iKikoWeight);
                    }
                    else if (languageCode.Equals("TH"))
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit, iKikoWeight);
                    }
                    else
                    {
                        sWeightPercent = string.Format(Properties.Resources.ChildPercentileNUnit, iKikoWeight);
                    }
                }
            }

            // Both pairs go on a single line with fixed spacing between them, so the layout node
            // positions only one string.
            var sLine = string.Format("{0}:  {1}        {2}:  {3}", sHeightTitle, sHeightPercent, sWeightTitle, sWeightPercent);

            // The node must carry font, textSize, textStyle, marginLeft, marginTop and
            // textAlignment. A missing attribute makes the indexer return null, and reading .Value
            // then throws.
            Font font = CreateFont(attrs["font"].Value, attrs["textSize"].Value, attrs["textStyle"].Value);
            SolidBrush brush = new SolidBrush(Color.Black);

            // MeasureString combines the margins, the text, the alignment and the font into the
            // origin point passed to DrawString.
            var pointF = MeasureString(float.Parse(attrs["marginLeft"].Value), float.Parse(attrs["marginTop"].Value), sLine, attrs["textAlignment"].Value, font);
            _drawGraphics.DrawString(sLine, font, brush, pointF);

            //KIKO CN test: LanguageCodeFromApVersion == CN can't be used.
            if (_analysis.Machine.ApVersion.Equals("CN0110"))
            {
                // The two leading newlines push this extra text below the percentile line even
                // though it is drawn at the same origin.
                sLine = string.Format("\n\n  {0}", Properties.Resources.ChildPercentileDescription_CN);

                // The description uses the node's font family and style but a fixed size of "6",
                // passed as a string just like the textSize attribute.
                font = CreateFont(attrs["font"].Value, "6", attrs["textStyle"].Value);

                _drawGraphics.DrawString(sLine, font, brush, pointF);
            }

        }

        /// <summary>
        /// Formats a single growth percentile value according to the node's viewtype (onedecimal,
        /// onedecimalbracket, integer, or anything else as the default) and draws it at the node's
        /// position.
        /// </summary>
        private void ParseNodeTextGrowth(XmlNode textGrowthNode)
        {
            XmlAttributeCollection attrs = textGrowthNode.Attributes;
            if (attrs == null)
                return;

            // The value attribute is wrapped by the format into a "{{name}}" token before it goes
            // to ValueToString. The result must parse as a float on the tenths-of-a-percent scale,
            // or float.Parse throws.
            float fgrowValue = float.Parse(ValueToString(String.Format("{{{{{0}}}}}", attrs["value"].Value)));

            // When the viewtype attribute is absent, reading it throws NullReferenceException, the
            // catch swallows it, and "default" remains.
            string viewtype = "default";

            try
            {
                viewtype = attrs["viewtype"].Value;
            }
            catch (NullReferenceException) { }

            try
            {
                var value = attrs["value"].Value;
            }
            catch (NullReferenceException) { }

            //성장지수 SHEET2에서는 어린이ZONE이 아닌경우 아래 타입만 출력한다. 여기서 return을 해줘야 분석번호에 로고가 노출되는 오류가 발생하지 않음
            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday) && !viewtype.Equals("onedecimalbracket"))
                return;

            // Every branch below either assigns convertStr or returns, so it is always set before
            // drawing.
            string convertStr;
            string languageCode = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);
            var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();



            // KR분석의 경우 어린이 백분율 계산을 위한 상하한선이 다르다.
            int NUpper;
            int NLower;
            // For KR, ChildPercent 1 gives limits of 970/30 and any other value gives 990/10,
            // whatever the zone code. Every other language uses 970/30.
            if (languageCode == "KR")
            {
                int prgZoneCode = gGLOBAL_VAR.Get_PrgZoneCode();
                if (prgZoneCode.Equals(3))
                {
                    NUpper = 999;
                    NLower = 1;
                    int iGrowthPercentile = gGLOBAL_VAR.Get_ChildPercent();
                    if (iGrowthPercentile.Equals(1))
                    {
                        NUpper = 970;
                        NLower = 30;
                    }
                    else
                    {
                        NUpper = 990;
                        NLower = 10;
                    }
                }
                else if (gGLOBAL_VAR.Get_ChildPercent().Equals(1))
                {
                    NUpper = 970;
                    NLower = 30;
                }
                else
                {
                    NUpper = 990;
                    NLower = 10;
                }
            }
            else
            {
                NUpper = 970;
                NLower = 30;
            }

            // The numeric branch uses the same condition as ParseNodeChildPercentile: zone code 3
            // or ChildPercent 1.
            int growthZoneCode = gGLOBAL_VAR.Get_PrgZoneCode();
            if (growthZoneCode.Equals(3) || gGLOBAL_VAR.Get_ChildPercent().Equals(1))
            {
                // The onedecimal view clamps against the limits but prints fixed labels. For
                // example, 980 with NUpper 970 gives "97.0% ▲", and 512 gives "51.2%".
                if (viewtype.Equals("onedecimal"))
                {
                    if (fgrowValue < NLower)
                        convertStr = "3.0% ▼";
                    else if (fgrowValue >= NUpper)
                        convertStr = "97.0% ▲";
                    else
                    {
                        fgrowValue = fgrowValue / 10;
                        convertStr = String.Format("{0:#0.0}%", fgrowValue);
                    }
                }
                else if (viewtype.Equals("onedecimalbracket"))
                {
                    // The value is divided before the checks, so the bracket view compares against
                    // fixed percents of 3 and 97, not against NUpper/NLower. For example, 25
                    // becomes 2.5 and prints as "(3.0%) ▼".
                    fgrowValue = fgrowValue / 10;
                    // In zone 3, an analysis age above 17 returns without drawing anything for
                    // this node.
                    if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                    {
                        //어린이아님
                        if (_analysis.Age > 17)
                        {
                            return;
                        }
                        else
                        {
                            convertStr = "(" + String.Format("{0:#0.0}%", fgrowValue) + ")";
                            if (fgrowValue < 3)
                            {
                                convertStr = "(3.0%) ▼";
                            }
                            else if (fgrowValue >= 97)
                            {
                                convertStr = "(97.0%) ▲";
                            }
                        }
                    }
                    else
                    {
                        convertStr = "(" + String.Format("{0:#0.0}%", fgrowValue) + ")";
                        if (fgrowValue < 3)
                        {
                            convertStr = "(3.0%) ▼";
                        }
                        else if (fgrowValue >= 97)
                        {
                            convertStr = "(97.0%) ▲";
                        }
                    }
                }
                else if (viewtype.Equals("integer"))
                {
                    // The integer view truncates without clamping or arrows: 978 becomes 97, and
                    // 995 prints as 99.
                    fgrowValue = (int)(fgrowValue / 10);
                    convertStr = String.Format("{0:#0}", fgrowValue);
                }
                else
                {
                    // The default view clamps to the limit itself and appends the arrow with no
                    // space. Here the lower test is <=, so 30 with NLower 30 prints "3.0%▼", while
                    // 985 with NUpper 970 prints "97.0%▲".
                    string topBottom = String.Empty;

                    if (fgrowValue >= NUpper)
                    {
                        fgrowValue = NUpper;
                        topBottom = "▲";
                    }
                    else if (fgrowValue <= NLower)
                    {
                        fgrowValue = NLower;
                        topBottom = "▼";
                    }

                    fgrowValue = fgrowValue / 10;

                    convertStr = String.Format("{0:#0.0}%", fgrowValue) + topBottom;
                }
            }
            else
            {
                // Clamped labels are used unless the running assembly version equals the listed
                // string. In that case the else branch prints raw values with no limit handling.
                if (!assemblyVersion.Equals("0.7.45.60035") && (gGLOBAL_VAR.Get_PrgZoneCode() != 3))
                {
                        // The onedecimal, bracket and integer views print fixed Korean labels or
                        // fixed numbers whatever the language code. Only the default view reads a
                        // localized resource.
                        if (fgrowValue >= NUpper)
                        {
                            if (viewtype.Equals("onedecimal"))
                            {
                                convertStr = "99.0% 이상";
                            }
                            else if (viewtype.Equals("onedecimalbracket"))
                            {
                                convertStr = "(99.0% 이상)";
                            }
                            else if (viewtype.Equals("integer"))
                            {
                                convertStr = "99";
                            }
                            else
                            {
                                convertStr = Properties.Resources.ResourceManager.GetString(string.Format("ChildGrowth97PercentOver_{0}", languageCode));
                            }
                        }
                        else if (fgrowValue < NLower)
                        {
                            if (viewtype.Equals("onedecimal"))
                            {
                                convertStr = "1.0% 미만";
                            }
                            else if (viewtype.Equals("onedecimalbracket"))
                            {
                                convertStr = "(1.0% 미만)";
                            }
                            else if (viewtype.Equals("integer"))
                            {
                                convertStr = "1";
                            }
                            else
                            {
                                convertStr = Properties.Resources.ResourceManager.GetString(string.Format("ChildGrowth3PercentUnder_{0}", languageCode));

                            }
                        }
                        else
                        {
                            // Values inside the limits use the same scaling as the numeric branch,
                            // for example 512 becomes "51.2%" or "(51.2%)".
                            if (viewtype.Equals("onedecimal"))
                            {
                                fgrowValue = fgrowValue / 10;
                                convertStr = String.Format("{0:#0.0}%", fgrowValue);
                            }
                            else if (viewtype.Equals("onedecimalbracket"))
                            {
                                fgrowValue = fgrowValue / 10;
                                convertStr = "(" + String.Format("{0:#0.0}%", fgrowValue) + ")";
                            }
                            else if (viewtype.Equals("integer"))
                            {
                                fgrowValue = (int)(fgrowValue / 10);
                                convertStr = String.Format("{0:#0}", fgrowValue);
                            }
                            else
                            {

                                // Truncation to a whole percentile fills the Nth description, so
                                // 512 becomes 51.
                                fgrowValue = (int)(fgrowValue / 10);

                                // When no description exists for this language code, GetString
                                // returns null and the neutral ChildGrowthDescriptionNth resource
                                // is used instead.
                                var growthDescriptionNth = Properties.Resources.ResourceManager.GetString(string.Format("ChildGrowthDescriptionNth_{0}", languageCode));
                                if (growthDescriptionNth == null)
                                    growthDescriptionNth = Properties.Resources.ChildGrowthDescriptionNth;

                                convertStr = String.Format(growthDescriptionNth, fgrowValue);
                            }
                        }
                }
                else
                {
                    // No clamping happens here, so values beyond the limits print as they are. For
                    // example, 995 prints "99.5%" and 5 prints "0.5%".
                    if (viewtype.Equals("onedecimal"))
                    {
                        fgrowValue = fgrowValue / 10;
                        convertStr = String.Format("{0:#0.0}%", fgrowValue);
                    }
                    else if (viewtype.Equals("onedecimalbracket"))
                    {
                        fgrowValue = fgrowValue / 10;
                        convertStr = "(" + String.Format("{0:#0.0}%", fgrowValue) + ")";
                    }
                    else if (viewtype.Equals("integer"))
                    {
                        fgrowValue = (int)(fgrowValue / 10);
                        convertStr = String.Format("{0:#0}", fgrowValue);
                    }
                    else
                    {
                        fgrowValue = (int)(fgrowValue / 10);

                        var growthDescriptionNth = Properties.Resources.ResourceManager.GetString(string.Format("ChildGrowthDescriptionNth_{0}", languageCode));
                        if (growthDescriptionNth == null)
                            growthDescriptionNth = Properties.Resources.ChildGrowthDescriptionNth;

                        convertStr = String.Format(growthDescriptionNth, fgrowValue);
                    }
                }
            }

            // For a non-kid, only the onedecimalbracket view gets this far, and its computed text
            // is always replaced by "(0.0%)". The member's real value is therefore never drawn.
            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
            {
                if (viewtype.Equals("onedecimalbracket")) convertStr = "(0.0%)";
            }

            // This has the same attribute requirements as the percentile line. A missing attribute
            // makes .Value throw.
            var font = CreateFont(attrs["font"].Value, attrs["textSize"].Value, attrs["textStyle"].Value);
            var textBrush = new SolidBrush(Color.Black);
            string textAlignment = attrs["textAlignment"].Value;
            var pointF = MeasureString(float.Parse(attrs["marginLeft"].Value), float.Parse(attrs["marginTop"].Value), convertStr, textAlignment, font);

            _drawGraphics.DrawString(convertStr, font, textBrush, pointF);
        }

        /// <summary>
        /// Picks one of nine description texts from the weight and height percentile bands, adds
        /// the standard description on a new line, and draws the result through DrawStringArab.
        /// </summary>
        private void ParseNodeTextGrowthDescription(XmlNode textGrowthNode)
        {
            XmlAttributeCollection attrs = textGrowthNode.Attributes;
            if (attrs == null)
                return;

            string languageCode = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);

            // Weight and height go to ValueToString as given, unlike the brace-wrapped value in
            // ParseNodeTextGrowth, and must parse as integers. Parsing happens before the kid
            // check, so a bad value throws even for a non-kid.
            int weight = int.Parse(ValueToString(attrs["weight"].Value));
            int height = int.Parse(ValueToString(attrs["height"].Value));

            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                return;

            int NUpper;
            int NLower;
            // These limits are whole percents because the values are divided by 10 first. KR uses
            // 97/3 when the AP version after its first two characters is one of the listed codes,
            // or when ChildPercent is 1. Otherwise it uses 99/1. Substring(2) requires ApVersion
            // to have at least two characters.
            if (languageCode == "KR")
            {
                if (_analysis.Machine.ApVersion.Substring(2).Equals("0104") ||
                    _analysis.Machine.ApVersion.Substring(2).Equals("0105") ||
                    _analysis.Machine.ApVersion.Substring(2).Equals("0301") ||
                    gGLOBAL_VAR.Get_ChildPercent().Equals(1))
                {
                    NUpper = 97;
                    NLower = 3;
                    //어린이백분율 선택한경우는 블랙리스트여부 상관없이 97 ~ 3 수치를 사용한다.
                }
                else
                {
                    NUpper = 99;
                    NLower = 1;
                }
            }
            else
            {
                NUpper = 97;
                NLower = 3;
            }

            // Integer division truncates toward a whole percent: 975 becomes 97, which with NUpper
            // 97 already counts as the high band.
            weight = weight / 10;
            height = height / 10;

            var resourcemanager = Properties.Resources.ResourceManager;
            string sDescription = string.Empty;

            // The bands are low (below NLower), mid (NLower up to NUpper excluded) and high
            // (NUpper or more). In order, the branches cover: weight low with height mid, weight
            // high with height mid, both mid, both low, weight high with height low, weight mid
            // with height low, weight low with height high, and both high.
            if (weight < NLower && height >= NLower && height < NUpper)
            {
                // Each branch needs its numbered resource for this language code. If it is
                // missing, GetString returns null and string.Format throws. Sheet1 and Sheet2 take
                // only the height.
                sDescription = string.Format(resourcemanager.GetString(string.Format("ChildGrowthDescriptionSheet1_{0}", languageCode)), height) + "\n" + resourcemanager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", languageCode));
            }
            else if (weight >= NUpper && height >= NLower && height < NUpper)
            {
                sDescription = string.Format((resourcemanager.GetString(string.Format("ChildGrowthDescriptionSheet2_{0}", languageCode))), height) + "\n" + resourcemanager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", languageCode));
            }
            else if (weight >= NLower && weight < NUpper && height >= NLower && height < NUpper)
            {
                // Sheet3 is the only text that takes both values, with height first and weight
                // second, so its format string must use both placeholders in that order.
                sDescription = string.Format((resourcemanager.GetString(string.Format("ChildGrowthDescriptionSheet3_{0}", languageCode))), height, weight) + "\n" + resourcemanager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", languageCode));
            }
            else if (weight < NLower && height < NLower)
            {
                // Sheets 4, 5, 7 and 8 take no argument. Their resources are only passed through
                // string.Format, so literal braces in them must still be escaped.
                sDescription = string.Format((resourcemanager.GetString(string.Format("ChildGrowthDescriptionSheet4_{0}", languageCode)))) + "\n" + resourcemanager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", languageCode));
            }
            else if (weight >= NUpper && height < NLower)
            {
                sDescription = string.Format((resourcemanager.GetString(string.Format("ChildGrowthDescriptionSheet5_{0}", languageCode)))) + "\n" + resourcemanager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", languageCode));
            }
            else if (weight >= NLower && weight < NUpper && height < NLower)
            {
                // Sheet6 receives the weight, because the height is below the lower band.
                sDescription = string.Format((resourcemanager.GetString(string.Format("ChildGrowthDescriptionSheet6_{0}", languageCode))), weight) + "\n" + resourcemanager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", languageCode));
            }
            else if (weight < NLower && height >= NUpper)
            {
                sDescription = string.Format((resourcemanager.GetString(string.Format("ChildGrowthDescriptionSheet7_{0}", languageCode)))) + "\n" + resourcemanager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", languageCode));
            }
            else if (weight >= NUpper && height >= NUpper)
            {
                sDescription = string.Format((resourcemanager.GetString(string.Format("ChildGrowthDescriptionSheet8_{0}", languageCode)))) + "\n" + resourcemanager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", languageCode));
            }
            else
            {
                // The remaining case is weight mid with height high. For example, weight 50 and
                // height 98 with limits 97/3 land here, and the weight is formatted in.
                sDescription = string.Format((resourcemanager.GetString(string.Format("ChildGrowthDescriptionSheet9_{0}", languageCode))), weight) + "\n" + resourcemanager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", languageCode));
            }

            var font = CreateFont(attrs["font"].Value, attrs["textSize"].Value, attrs["textStyle"].Value);
            var textBrush = new SolidBrush(Color.Black);
            var pointF = MeasureString(float.Parse(attrs["marginLeft"].Value), float.Parse(attrs["marginTop"].Value), sDescription, attrs["textAlignment"].Value, font);

            // DrawStringArab does its own measuring from the raw margins, so the description is
            // drawn from those values rather than from a precomputed point.
            DrawStringArab(sDescription, font, textBrush, float.Parse(attrs["marginLeft"].Value), float.Parse(attrs["marginTop"].Value), attrs["textAlignment"].Value);
        }

        /// <summary>
        /// For TW and SA, splits the text into lines and measures and draws each trimmed line
        /// separately, stepping down by three times the font size per line. With font size 8, lines
        /// sit at offsets 0, 24 and 48. Other languages are drawn in a single call.
        /// </summary>
        private void DrawStringArab(string sDescription, Font font, SolidBrush brush, float marginLeft, float marginTop, string textAlignment)
        {
            var langCode = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);
            if (langCode.Equals("TW") || langCode.Equals("SA"))
            {
                // CRLF is normalized to LF first, so text with either line ending splits into the
                // same lines without stray carriage returns.
                string[] _Lines = sDescription.Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i < _Lines.Length; i++)
                {
                    var pointF = MeasureString(marginLeft, marginTop, _Lines[i].Trim(), textAlignment, font);
                    _drawGraphics.DrawString(_Lines[i].Trim(), font, brush, new PointF(pointF.X, pointF.Y + i * font.Size * 3));
                }
                return;
            }

            // For all other language codes, the whole multi-line text is measured once and drawn
            // at one origin, and DrawString handles the embedded newlines.
            var pointF2 = MeasureString(marginLeft, marginTop, sDescription, textAlignment, font);
            _drawGraphics.DrawString(sDescription, font, brush, pointF2);
        }
        #endregion 
    }
}
