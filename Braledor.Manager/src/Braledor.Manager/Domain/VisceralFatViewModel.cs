/*
 * Turns one body-composition Analysis into bindable values for the visceral fat section of the
 * analysis view. Everything flows through the Analysis setter. It first recomputes the Visibility
 * flags from the ratio level, the waist measurement, the language code and the machine code. Then,
 * only when the member or measurement date differs from the stored analysis, it copies boundaries,
 * values, formatted text, help text and the abdomen image into the notifying properties below. The
 * private helpers read the stored _analysis, so they must run after it has been assigned. Unit
 * labels come from the application's Unit setting, not from the analysis.
 */
using Braledor.Api.Model;
using Braledor.Io;
using GalaSoft.MvvmLight;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
namespace Braledor.Manager.Domain
{
    using System;

    /// <summary>
    /// Derives from the MVVM Light ViewModelBase, so RaisePropertyChanged notifies bound views;
    /// each setter below raises its own property name as a string literal.
    /// </summary>
    class VisceralFatViewModel : ViewModelBase
    {
        /// <summary>
        /// Visibility flags start as the enum default, Visible, until the first Analysis assignment
        /// sets them.
        /// </summary>
        private Visibility _visibilityVisceralFat;
        private Visibility _visibilityWaistMeasurement;
        private Visibility _visibilityWaistHipRatio;
        private Visibility _visibilityVisceralFatLevel;
        private Visibility _visibilityVisceralFatArea;
        private Visibility _visibilityVisceralFatWhr;

        /// <summary>
        /// The analysis last accepted for a rebuild; its MEMBERID and STDDATE decide whether a new
        /// assignment rebuilds the derived values.
        /// </summary>
        private Analysis _analysis;
        private int _waistHipRatioLevel;
        private Boundary _waistHipLevelBoundary;

        private decimal _visceralFatAreaValue;
        private Boundary _visceralFatAreaboundary;
        private decimal _visceralFatValue;
        private decimal _subcutaneousFatMassValue;
        private string _waistHipRatioValue;
        private string _waistMeasurement;
        private BitmapImage _abdomenImage;
        private string _waistMeasurementComment;
        private string _waistHipRatioComment;
        private Boundary _visceralFatWhrboundary;
        private int _commaFormat;


        private string _helpdescription;

        public VisceralFatViewModel()
        {
            // Fixed scale from 0 to 20 in steps of 5; the Analysis setter never replaces it, so
            // only an outside set through WaistHipLevelBoundary changes it.
            _waistHipLevelBoundary = new Boundary
            {
                Min = new decimal(0),
                Low = new decimal(5),
                Standard = new decimal(10),
                Top = new decimal(15),
                Max = new decimal(20),
            };
        }


        public string UnitKgLb
        {
            get
            {
                // Any Unit value other than 1 falls back to the kilogram label.
                return Properties.Settings.Default.Unit == 1 ? Properties.Resources.Lb : Properties.Resources.Kg;
            }
        }

        public string UnitCmInch
        {
            get
            {
                // Same rule as UnitKgLb: Unit 1 gives inches, anything else centimetres. The waist
                // limit text built in GetWaistMeasurementMaximum takes its unit from the machine's
                // IsKgLb instead of this setting.
                return Properties.Settings.Default.Unit == 1 ? Properties.Resources.Inch : Properties.Resources.Cm;
            }
        }


        /// <summary>
        /// The getter returns the last record accepted for a rebuild, which can differ from the
        /// last value assigned when a later assignment returned early at the level check.
        /// </summary>
        public Analysis Analysis
        {
            get { return _analysis; }
            set
            {
                // A level of zero or below hides the whole section and returns at once, so the
                // stored analysis and all derived values stay as the previous assignment left
                // them.
                if (value.WaistHipRatio.Level <= 0)
                {
                    VisibilityVisceralFat = Visibility.Collapsed;
                    return;
                }


                VisibilityVisceralFat = Visibility.Visible;

                // The waist row is hidden for kids, as judged by ManagerCommon.IsKid, and whenever
                // no waist was measured.
                if (ManagerCommon.IsKid(value) || value.WaistMeasurement <= 0)
                {
                    VisibilityWaistMeasurement = Visibility.Collapsed;
                }
                else
                {
                    VisibilityWaistMeasurement = Visibility.Visible;
                }

                // The ratio row shows if either ratio is positive; the rebuild below prefers the
                // waist-hip ratio and falls back to the visceral fat ratio.
                if (value.WaistHipRatio.Value > 0 || value.VisFatRatio.Value > 0)
                {
                    VisibilityWaistHipRatio = Visibility.Visible;
                }
                else
                {
                    VisibilityWaistHipRatio = Visibility.Collapsed;
                }

                // The area and ratio gauges exclude each other here: with an area value the area
                // gauge shows; without one, the ratio gauge copies the ratio row's visibility.
                // Example: area 0 and WHR 0.92 give Area Collapsed and Whr Visible.
                if (value.VisFatArea.Value > 0)
                {
                    VisibilityVisceralFatArea = Visibility.Visible;
                    VisibilityVisceralFatWhr = Visibility.Collapsed;
                }
                else
                {
                    VisibilityVisceralFatArea = Visibility.Collapsed;
                    VisibilityVisceralFatWhr = VisibilityWaistHipRatio;
                }

                // The language code is derived from the machine's ApVersion and the LanguageTag
                // setting; both waist helpers derive it the same way.
                string sTemp = Util.Common.LanguageCodeFromApVersion(value.Machine.ApVersion, Braledor.Manager.Properties.Settings.Default.LanguageTag);
                // For JP with machine code Ma or Mf, the area gauge is always hidden and the ratio
                // gauge depends only on the ratios, even when an area value exists. Example: area
                // 95 and WHR 0.90 give Area Collapsed and Whr Visible instead of the reverse.
                if( sTemp.Equals("JP") && value.Machine.MachineCode.Equals("Ma")|| sTemp.Equals("JP") && value.Machine.MachineCode.Equals("Mf") )
                {
                    VisibilityVisceralFatArea = Visibility.Collapsed;
                    if (value.WaistHipRatio.Value > 0 || value.VisFatRatio.Value > 0)
                    {
                        VisibilityVisceralFatWhr = Visibility.Visible;
                    }
                    else
                    {
                        VisibilityVisceralFatWhr = Visibility.Collapsed;
                    }
                }


                // Visibility above is refreshed on every set, but the rebuild below runs only for
                // a first analysis or for a different member or measurement date. Assigning the
                // same record again changes nothing further.
                if (_analysis == null || (_analysis.MEMBERID != value.MEMBERID || _analysis.STDDATE != value.STDDATE))
                {
                    _analysis = value;
                    // Area boundaries are copied on every rebuild, whether or not an area value
                    // exists.
                    VisceralFatAreaboundary = new Boundary
                    {
                        Min = _analysis.VisFatArea.BoundaryMin,
                        Max = _analysis.VisFatArea.BoundaryMax,
                        Low = _analysis.VisFatArea.BoundaryLow,
                        Top = _analysis.VisFatArea.BoundaryTop,
                        Standard = _analysis.VisFatArea.BoundaryStandard,
                    };

                    // Any exception while reading the level yields 0 instead of escaping the
                    // setter; the same fallback guards the area value below.
                    try
                    {
                        WaistHipRatioLevel = _analysis.WaistHipRatio.Level;
                    }
                    catch
                    {
                        WaistHipRatioLevel = 0;
                    }
               
                    try
                    {
                        VisceralFatAreaValue = _analysis.VisFatArea.Value;
                    }
                    catch
                    {
                        VisceralFatAreaValue = 0;
                    }

                    // Both masses pass through Util.Common.ConvertKgLb with the machine's IsKgLb
                    // flag and the user's Unit setting, so they share the display unit named by
                    // UnitKgLb.
                    VisceralFatValue = Util.Common.ConvertKgLb(_analysis.VisceralFat.Value, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);

                    SubcutaneousFatMassValue = Util.Common.ConvertKgLb(_analysis.SubcuFatMass.Value, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);

                    // The waist-hip ratio wins when both ratios are positive. If both are zero or
                    // below, neither branch runs, and VisceralFatWhrboundary, WaistHipRatioValue
                    // and CommaFormat keep whatever a previous analysis left.
                    if ((float)_analysis.WaistHipRatio.Value > 0)
                    {
                        VisceralFatWhrboundary = new Boundary
                        {
                            Min = _analysis.WaistHipRatio.BoundaryMin,
                            Max = _analysis.WaistHipRatio.BoundaryMax,
                            Low = _analysis.WaistHipRatio.BoundaryLow,
                            Top = _analysis.WaistHipRatio.BoundaryTop,
                            Standard = _analysis.WaistHipRatio.BoundaryStandard,
                        };

                        // Two decimals: a ratio of 0.9 shows as "0.90", with the current culture's
                        // decimal separator.
                        WaistHipRatioValue = string.Format("{0:0.00}", _analysis.WaistHipRatio.Value);
                        CommaFormat = 2;
                    }
                    else if ((float)_analysis.VisFatRatio.Value > 0)
                    {
                        VisceralFatWhrboundary = new Boundary
                        {
                            Min = _analysis.VisFatRatio.BoundaryMin,
                            Max = _analysis.VisFatRatio.BoundaryMax,
                            Low = _analysis.VisFatRatio.BoundaryLow,
                            Top = _analysis.VisFatRatio.BoundaryTop,
                            Standard = _analysis.VisFatRatio.BoundaryStandard,
                        };

                        // Three decimals: 0.5 shows as "0.500".
                        WaistHipRatioValue = string.Format("{0:0.000}", _analysis.VisFatRatio.Value);
                        CommaFormat = 3;
                    }
            
                    // A zero waist clears the text. WaistMeasurementComment is only written in the
                    // nonzero branch, so it is not cleared here.
                    if (_analysis.WaistMeasurement != 0)
                    {
                        // Formatted with the current culture, so the decimal separator follows the
                        // user's locale.
                        WaistMeasurement = _analysis.WaistMeasurement.ToString(System.Globalization.CultureInfo.CurrentCulture);
                        WaistMeasurementComment = GetWaistMeasurementComment(_analysis.Gender);
                    }
                    else
                    {
                        WaistMeasurement = string.Empty;
                    }

                    // The description resource carries {0} and {1} placeholders. They are filled
                    // with Replace, so any other brace text in the resource passes through
                    // unchanged.
                    string sString = Braledor.Manager.Properties.Resources.VisceralFatDescription1;
                    if ((float)_analysis.WaistHipRatio.Value > 0)
                    {
                        WaistHipRatioComment = GetWaistHipRatioComment(_analysis.Gender);                        
                        // Example: BoundaryLow 0.8 and BoundaryTop 0.95 put "0.80" and "0.95" in
                        // place of {0} and {1}.
                        HelpDescription = sString.Replace("{0}", _analysis.WaistHipRatio.BoundaryLow.ToString("F2")).Replace("{1}", _analysis.WaistHipRatio.BoundaryTop.ToString("F2"));
                    }
                    else if ((float)_analysis.VisFatRatio.Value > 0)
                    {
                        string sRange = Braledor.Manager.Properties.Resources.VisceralFatRatioRange;
                        // The comment here is the range resource run through string.Format with
                        // the boundaries' default formatting, while the help text uses three fixed
                        // decimals.
                        WaistHipRatioComment = string.Format(sRange, _analysis.VisFatRatio.BoundaryLow, _analysis.VisFatRatio.BoundaryTop);
                        HelpDescription = sString.Replace("{0}", _analysis.VisFatRatio.BoundaryLow.ToString("F3")).Replace("{1}", _analysis.VisFatRatio.BoundaryTop.ToString("F3"));
                    }
                    else
                    {
                        // With no positive ratio, the help text still uses the waist-hip ratio
                        // boundaries, and WaistHipRatioComment keeps its previous value.
                        HelpDescription = sString.Replace("{0}", _analysis.WaistHipRatio.BoundaryLow.ToString("F2")).Replace("{1}", _analysis.WaistHipRatio.BoundaryTop.ToString("F2"));
                    }

                    AbdomenImage = GetAbdomen(_analysis.Gender);
                }
            }
        }


        /// <summary>
        /// Builds the bracketed limit text shown beside the waist value. When Get_PrgZoneCode
        /// returns 3, the bracket is built here: "≤" when WAISTLIMIT prints exactly as 102, 88, 40
        /// or 35, and "&lt;" otherwise. {0} is then replaced by GetWaistMeasurementMaximum.
        /// Example: zone 3, WAISTLIMIT 102 and a centimetre machine give "[ ≤ 102", the Cm
        /// resource, then " ]".
        /// </summary>
        private string GetWaistMeasurementComment(string gender)
        {

            var languageCode = Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Braledor.Manager.Properties.Settings.Default.LanguageTag);

            string sFormat = string.Empty;
            if ( Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
            {
                // The comparison is made on the text produced by ToString, not on the number.
                Boolean check = ((_analysis.WAISTLIMIT.ToString().Equals("102")) || (_analysis.WAISTLIMIT.ToString().Equals("88")) || (_analysis.WAISTLIMIT.ToString().Equals("40")) || (_analysis.WAISTLIMIT.ToString().Equals("35")));

                if (check == true)
                {
                    sFormat = "[ ≤ {0} ]";
                }
                else if (_analysis.WAISTLIMIT.ToString().Equals("88"))
                {
                    sFormat = "[ ≤ {0} ]";
                }
                else
                {
                    sFormat = "[ < {0} ]";
                }
            }
            else
            {
                // Outside zone 3, the pattern comes from the localized WaistMeasurement resource,
                // and it must contain {0} for the limit to appear.
                sFormat = Braledor.Manager.Properties.Resources.WaistMeasurement;
            }

            string sTemp = GetWaistMeasurementMaximum(gender);
            sFormat = sFormat.Replace("{0}", sTemp);

            return sFormat;
        }

        /// <summary>
        /// Returns the waist limit text with its unit. A positive WAISTLIMIT on the analysis wins:
        /// it is rounded to a whole number by F0 (88.4 gives "88") and suffixed with the Inch
        /// resource when IsKgLb is 1 or 3, or the Cm resource otherwise. Without one, a fixed
        /// per-language pair is used, taken from the inch or the centimetre table by the same
        /// IsKgLb test.
        /// </summary>
        private string GetWaistMeasurementMaximum(string gender)
        {
            string languageCode = Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Braledor.Manager.Properties.Settings.Default.LanguageTag);

            if (_analysis.WAISTLIMIT > 0)
            {
                if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                {
                    return _analysis.WAISTLIMIT.ToString("F0") + Braledor.Manager.Properties.Resources.Inch;
                }
                else
                {
                    return _analysis.WAISTLIMIT.ToString("F0") + Braledor.Manager.Properties.Resources.Cm;
                }
            }
         
            // Inch table: unlisted language codes fall to the last line, 40in for male and 35in
            // otherwise. Only TH builds its text from the Inch resource instead of a literal "in".
            if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
            {
                // IoCommon.IsMale picks from each pair; any gender it does not treat as male takes
                // the second value.
                if (languageCode == "KR") return IoCommon.IsMale(gender) ? "35.5in" : "33.5in";
                else if (languageCode == "EN") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "DE") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "JP") return IoCommon.IsMale(gender) ? "33.5in" : "35.5in";
                else if (languageCode == "CN") return IoCommon.IsMale(gender) ? "33.5in" : "31.5in";
                else if (languageCode == "RU") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "TR") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "NL") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "NO") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "DK") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "SE") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "SA") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "FI") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "IT") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "PL") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "CZ") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "FR") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "TW") return IoCommon.IsMale(gender) ? "33.5in" : "31.5in";
                else if (languageCode == "VN") return IoCommon.IsMale(gender) ? "40in" : "35in";
                else if (languageCode == "TH") return IoCommon.IsMale(gender) ? "35.5" + Braledor.Manager.Properties.Resources.Inch : "31.5" + Braledor.Manager.Properties.Resources.Inch;
                else return IoCommon.IsMale(gender) ? "40in" : "35in";
            }
            else
            {
                // Centimetre table: unlisted codes give 102cm or 88cm, and only TH uses the Cm
                // resource as its suffix.
                if (languageCode == "KR") return IoCommon.IsMale(gender)? "90cm" : "85cm";
                else if (languageCode == "EN") 
                {
                    // For EN, the first two characters of ApVersion pick a separate pair: "TH"
                    // gives 90cm or 80cm. Substring(0, 2) needs ApVersion to be at least two
                    // characters long.
                    if (_analysis.Machine.ApVersion.Substring(0, 2).Equals("TH")) return IoCommon.IsMale(gender) ? "90cm" : "80cm";
                    else return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                }
                else if (languageCode == "DE") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "JP") return IoCommon.IsMale(gender) ? "85cm" : "90cm";
                else if (languageCode == "CN") return IoCommon.IsMale(gender) ? "85cm" : "80cm";
                else if (languageCode == "RU") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "TR") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "NL") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "NO") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "DK") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "SE") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "SA") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "FI") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "IT") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "PL") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "CZ") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "FR") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "TW") return IoCommon.IsMale(gender) ? "85cm" : "80cm";
                else if (languageCode == "VN") return IoCommon.IsMale(gender) ? "102cm" : "88cm";
                else if (languageCode == "TH") return IoCommon.IsMale(gender) ? "90" + Braledor.Manager.Properties.Resources.Cm : "80" + Braledor.Manager.Properties.Resources.Cm;
                else return IoCommon.IsMale(gender) ? "102cm" : "88cm";
            }
        }

        /// <summary>
        /// Any gender that IoCommon.IsMale rejects gets the female text.
        /// </summary>
        private string GetWaistHipRatioComment(string gender)
        {
            return IoCommon.IsMale(gender) ? Braledor.Manager.Properties.Resources.WaistHipRatioMale : Braledor.Manager.Properties.Resources.WaistHipRatioFemale;
        }

        /// <summary>
        /// Builds a new BitmapImage from an application pack resource on each call:
        /// analysis_bmi_02.png for male, analysis_bmi_01.png otherwise.
        /// </summary>
        private BitmapImage GetAbdomen(string gender)
        {
            return IoCommon.IsMale(gender) ? new BitmapImage(
                new Uri("pack://application:,,,/Resources/analysis_bmi_02.png")) : new BitmapImage(
                new Uri("pack://application:,,,/Resources/analysis_bmi_01.png"));
        }



        /// <summary>
        /// Always assigned right after WaistHipRatioValue: 2 for the waist-hip ratio and 3 for the
        /// visceral fat ratio. Like most data properties here, its setter raises PropertyChanged on
        /// every assignment, even when the value is unchanged.
        /// </summary>
        public int CommaFormat
        {
            get { return _commaFormat; }
            set
            {
                _commaFormat = value;
                RaisePropertyChanged("CommaFormat");
            }
        }

        public int WaistHipRatioLevel
        {
            get { return _waistHipRatioLevel; }
            set
            {
                _waistHipRatioLevel = value;
                RaisePropertyChanged("WaistHipRatioLevel");
            }
        }

        public Boundary WaistHipLevelBoundary
        {
            get { return _waistHipLevelBoundary; }
            set
            {
                _waistHipLevelBoundary = value;
                RaisePropertyChanged("WaistHipLevelBoundary");
            }
        }

        public decimal VisceralFatAreaValue
        {
            get { return _visceralFatAreaValue; }
            set
            {
                _visceralFatAreaValue = value;
                RaisePropertyChanged("VisceralFatAreaValue");
            }
        }

        public Boundary VisceralFatAreaboundary
        {
            get { return _visceralFatAreaboundary; }
            set
            {
                _visceralFatAreaboundary = value;
                RaisePropertyChanged("VisceralFatAreaboundary");
            }
        }

        public Boundary VisceralFatWhrboundary
        {
            get { return _visceralFatWhrboundary; }
            set
            {
                _visceralFatWhrboundary = value;
                RaisePropertyChanged("VisceralFatWhrboundary");
            }
        }

        public decimal VisceralFatValue
        {
            get { return _visceralFatValue; }
            set
            {
                _visceralFatValue = value;
                RaisePropertyChanged("VisceralFatValue");
            }
        }

        public decimal SubcutaneousFatMassValue
        {
            get { return _subcutaneousFatMassValue; }
            set
            {
                _subcutaneousFatMassValue = value;
                RaisePropertyChanged("SubcutaneousFatMassValue");
            }
        }

        public string WaistHipRatioValue
        {
            get { return _waistHipRatioValue; }
            set
            {
                _waistHipRatioValue = value;
                RaisePropertyChanged("WaistHipRatioValue");
            }
        }

        /// <summary>
        /// Unlike the neighbouring data properties, this setter skips the notification when the
        /// text is unchanged.
        /// </summary>
        public string WaistMeasurement
        {
            get { return _waistMeasurement; }
            set
            {
                if (_waistMeasurement == value)
                    return;

                _waistMeasurement = value;
                RaisePropertyChanged("WaistMeasurement");
            }
        }

        public BitmapImage AbdomenImage
        {
            get { return _abdomenImage; }
            set
            {
                _abdomenImage = value;
                RaisePropertyChanged("AbdomenImage");
            }
        }

        public string WaistMeasurementComment
        {
            get { return _waistMeasurementComment; }
            set
            {
                _waistMeasurementComment = value;
                RaisePropertyChanged("WaistMeasurementComment");
            }
        }
        public string WaistHipRatioComment
        {
            get { return _waistHipRatioComment; }
            set
            {
                _waistHipRatioComment = value;
                RaisePropertyChanged("WaistHipRatioComment");
            }
        }

        /// <summary>
        /// The Visibility properties have private setters, so only code in this class changes them,
        /// and they raise PropertyChanged only on an actual change.
        /// </summary>
        public Visibility VisibilityVisceralFat
        {
            get { return _visibilityVisceralFat; }
            private set
            {
                if (_visibilityVisceralFat != value)
                {
                    _visibilityVisceralFat = value;
                    RaisePropertyChanged("VisibilityVisceralFat");
                }
            }
        }

        public Visibility VisibilityWaistMeasurement
        {
            get { return _visibilityWaistMeasurement; }
            private set
            {
                if (_visibilityWaistMeasurement != value)
                {
                    _visibilityWaistMeasurement = value;
                    RaisePropertyChanged("VisibilityWaistMeasurement");
                }
            }
        }

        public Visibility VisibilityWaistHipRatio
        {
            get { return _visibilityWaistHipRatio; }
            private set
            {
                if (_visibilityWaistHipRatio != value)
                {
                    _visibilityWaistHipRatio = value;
                    RaisePropertyChanged("VisibilityWaistHipRatio");
                }
            }
        }

        public Visibility VisibilityVisceralFatLevel
        {
            get { return _visibilityVisceralFatLevel; }
            private set
            {
                if (_visibilityVisceralFatLevel != value)
                {
                    _visibilityVisceralFatLevel = value;
                    RaisePropertyChanged("VisibilityVisceralFatLevel");
                }
            }
        }

        public Visibility VisibilityVisceralFatArea
        {
            get { return _visibilityVisceralFatArea; }
            private set
            {
                if (_visibilityVisceralFatArea != value)
                {
                    _visibilityVisceralFatArea = value;
                    RaisePropertyChanged("VisibilityVisceralFatArea");
                }
            }
        }

        public Visibility VisibilityVisceralFatWhr
        {
            get { return _visibilityVisceralFatWhr; }
            private set
            {
                if (_visibilityVisceralFatWhr != value)
                {
                    _visibilityVisceralFatWhr = value;
                    RaisePropertyChanged("VisibilityVisceralFatWhr");
                }
            }
        }

        /// <summary>
        /// Holds the description resource with the ratio boundaries filled in; it is written on
        /// every rebuild, unlike WaistHipRatioComment.
        /// </summary>
        public string HelpDescription
        {
            get { return _helpdescription; }
            set
            {
                _helpdescription = value;
                RaisePropertyChanged("HelpDescription");
            }
        }
    }

}
