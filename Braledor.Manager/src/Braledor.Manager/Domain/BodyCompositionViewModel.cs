/*
 * Turns one stored body-composition Analysis record into bindable values, reference ranges, grade
 * labels and panel visibilities for a WPF view. All of the work happens in the Analysis setter. It
 * stores the record and copies each measurement with its low and top boundary into properties,
 * converting most of them to the display unit with ConvertKgLb. For records that
 * ManagerCommon.IsKid accepts, it also builds bracketed grade texts through the ExtractGrade and
 * ExtractMuscleGrade helpers. Every property setter raises PropertyChanged so the view refreshes,
 * and the muscle helpers read _analysis, so they work only after the setter has stored the new
 * record.
 */
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Manager.Properties;
using Braledor.Util;
using GalaSoft.MvvmLight;
using System.Windows;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    /// <summary>
    /// ViewModelBase supplies RaisePropertyChanged, and every public setter below passes its own
    /// property name as a string literal. If a property is renamed, its string must be renamed too,
    /// or bindings on the new name will not refresh.
    /// </summary>
    class BodyCompositionViewModel : ViewModelBase
    {
        #region private member
        /// <summary>
        /// Holds the record currently shown, and is null until the first assignment. The Analysis
        /// setter compares its MEMBERID and STDDATE with the incoming record to decide whether to
        /// reload. The muscle grade helpers read its IS_APBOARD flag and Machine.ApVersion.
        /// </summary>
        private Analysis _analysis;
        /// <summary>
        /// Each measurement has three fields: the value and the low and top boundaries of its
        /// reference range. The Analysis setter fills all three together and gives them the same
        /// unit handling, so a value and its range are always in the same unit.
        /// </summary>
        private decimal _totalBodyWaterValue;
        private decimal _totalBodyWaterBoundaryLow;
        private decimal _totalBodyWaterBoundaryTop;
        private decimal _proteinValue;
        private decimal _proteinBoundaryLow;
        private decimal _proteinBoundaryTop;
        private decimal _mineralValue;
        private decimal _mineralBoundaryLow;
        private decimal _mineralBoundaryTop;
        private decimal _bodyFatMassValue;
        private decimal _bodyFatMassBoundaryLow;
        private decimal _bodyFatMassBoundaryTop;
        private decimal _muscleMassValue;
        private decimal _muscleMassBoundaryLow;
        private decimal _muscleMassBoundaryTop;
        private decimal _leanBodyMassValue;
        private decimal _leanBodyMassBoundaryLow;
        private decimal _leanBodyMassBoundaryTop;
        private decimal _weightValue;
        private decimal _weightBoundaryLow;
        private decimal _weightBoundaryTop;

        /// <summary>
        /// Filled only when the program zone code equals 3. Otherwise these fields keep their
        /// previous contents, which start at zero.
        /// </summary>
        private decimal _skeletalMuscleMassValue;
        private decimal _skeletalMuscleMassBoundaryLow;
        private decimal _skeletalMuscleMassBoundaryTop;

        /// <summary>
        /// Bone mineral comes from the record's flat BONE_MINERAL, BONE_MINERAL_LOW and
        /// BONE_MINERAL_HIG fields rather than from a measurement object, and it is not
        /// unit-converted.
        /// </summary>
        private decimal _boneMineralValue;
        private decimal _boneMineralBoundaryLow;
        private decimal _boneMineralBoundaryTop;


        /// <summary>
        /// Bracketed grade texts in the form "(label)". They are built only for records that IsKid
        /// accepts; for any other record the setter leaves them as they were.
        /// </summary>
        private string _totalBodyWaterGrade;
        private string _proteinGrade;
        private string _mineralGrade;
        private string _bodyFatMassGrade;
        private string _muscleMassGrade;
        private string _leanBodyMassGrade;
        private string _weightGrade;
        /// <summary>
        /// These two are toggled as a pair. The adult layout shows the standard range and collapses
        /// the child grade card, and the child layout does the opposite.
        /// </summary>
        private Visibility _visibilityStandardRange;
        private Visibility _visibilityCardChildBodyGrade;

        /// <summary>
        /// One visibility per measurement panel. Most are Collapsed when the measurement is zero or
        /// less, so a panel without data takes up no layout space.
        /// </summary>
        private Visibility _visiblePnlTotalBodyWater;
        private Visibility _visiblePnlProtein;
        private Visibility _visiblePnlMineral;
        private Visibility _visiblePnlBodyFatMass;
        private Visibility _visiblePnlMuscleMass;
        private Visibility _visiblePnlLeanBodyMass;
        private Visibility _visiblePnlWeight;
        private Visibility _visiblePnlSkeletalMuscleMass;
        private Visibility _visiblePnlBoneMineral;
        #endregion private member

        #region function
        /// <summary>
        /// Classifies a value against its reference range and wraps the chosen label in
        /// parentheses. A value strictly below low gives the under label, strictly above top gives
        /// the over label, and anything in between, including either boundary, gives the normal
        /// label. Example with low 20 and top 30: 19.9 is under, 20 and 30 are normal, and 30.1 is
        /// over. If low exceeds top, a value lying between them hits the under test first.
        /// </summary>
        private string ExtractGrade(decimal value, decimal boundaryLow, decimal boundaryTop)
        {
            string convertGrade;
            if(boundaryLow > value)
            {
                convertGrade = string.Format("({0})", Resources.StandardUnder1Line);
            }
            else
            {
                if(boundaryTop < value)
                {
                    convertGrade = string.Format("({0})", Resources.StandardOver1Line);
                }
                else
                {
                    convertGrade = string.Format("({0})", Resources.Normal);
                }
            }
            return convertGrade;
        }

        /// <summary>
        /// Maps a grade code stored on the record, rather than a value and range, to the same three
        /// bracketed labels. The decimal is cast to int, which drops any fraction, so 1.7 compares
        /// as 1. A code that matches neither of the two Grd members checked falls through to the
        /// normal label.
        /// </summary>
        private string ExtractGrade(decimal gradeValue)
        {
            string convertGrade;
            if((int)gradeValue == (int)Grd.Under)
            {
                convertGrade = string.Format("({0})", Resources.StandardUnder1Line);
            }
            else
            {
                if((int)gradeValue == (int)Grd.Good)
                {
                    convertGrade = string.Format("({0})", Resources.StandardOver1Line);
                }
                else
                {
                    convertGrade = string.Format("({0})", Resources.Normal);
                }
            }

            return convertGrade;
        }

        /// <summary>
        /// Uses the same range test as ExtractGrade but with muscle-specific resource labels, then
        /// applies an English-only rewrite for board-equipped records. It reads _analysis, so it
        /// must not run before the Analysis setter has stored the record.
        /// </summary>
        private string ExtractMuscleGrade(decimal value, decimal boundaryLow, decimal boundaryTop)
        {
            string convertGrade;
            if(boundaryLow > value)
            {
                convertGrade = string.Format("({0})", Resources.Under);
            }
            else
            {
                if(boundaryTop < value)
                {
                    convertGrade = string.Format("({0})", Resources.Well);
                }
                else
                {
                    convertGrade = string.Format("({0})", Resources.Normal2);
                }
            }

            // The rewrite happens only when the record's IS_APBOARD flag is set and the
            // LanguageTag setting is exactly "en-US", compared case-sensitively. In every other
            // case the formatted resource label is returned unchanged.
            if(_analysis.IS_APBOARD)
            {
                if(Braledor.Manager.Properties.Settings.Default.LanguageTag.Equals("en-US"))
                {
                    // Characters 2 to 5 of ApVersion choose the label set. A slice of "0104"
                    // parses to 104, which exceeds 103, so the Under/Normal wording is used; a
                    // slice of "0101" matches none of the literals and parses to 101, so it gets
                    // the Lack/Fit wording. Substring throws if ApVersion has fewer than six
                    // characters. int.Parse throws on a non-numeric slice, but it runs only when
                    // none of the four literal slices match.
                    if(_analysis.Machine.ApVersion.Substring(2, 4).Equals("0102")
                        || _analysis.Machine.ApVersion.Substring(2, 4).Equals("0202")
                        || _analysis.Machine.ApVersion.Substring(2, 4).Equals("0103")
                        || _analysis.Machine.ApVersion.Substring(2, 4).Equals("0203")
                        || int.Parse(_analysis.Machine.ApVersion.Substring(2, 4)) > 103)
                    {
                        // The comparisons use ToUpper so the casing of the resource text does not
                        // matter. A label that formats as "(Optimal)" uppercases to "(OPTIMAL)"
                        // and becomes "(Normal)". Text that matches none of the four patterns,
                        // such as the over label, passes through unchanged.
                        if(convertGrade.ToUpper().Equals("UNDER"))
                        {
                            convertGrade = "Under";
                        }
                        else if(convertGrade.ToUpper().Equals("OPTIMAL") || convertGrade.ToUpper().Equals("NORMAL"))
                        {
                            convertGrade = "Normal";
                        }
                        else if(convertGrade.ToUpper().Equals("(UNDER)"))
                        {
                            convertGrade = "(Under)";
                        }
                        else if(convertGrade.ToUpper().Equals("(OPTIMAL)") || convertGrade.ToUpper().Equals("(NORMAL)"))
                        {
                            convertGrade = "(Normal)";
                        }
                    }
                    else
                    {
                        // Slices that fail the test above use the alternative wording: under
                        // becomes Lack, and optimal or normal becomes Fit, keeping the parentheses
                        // when present. For example, "(Under)" becomes "(Lack)".
                        if(convertGrade.ToUpper().Equals("UNDER"))
                        {
                            convertGrade = "Lack";
                        }
                        else if(convertGrade.ToUpper().Equals("OPTIMAL") || convertGrade.ToUpper().Equals("NORMAL"))
                        {
                            convertGrade = "Fit";
                        }
                        else if(convertGrade.ToUpper().Equals("(UNDER)"))
                        {
                            convertGrade = "(Lack)";
                        }
                        else if(convertGrade.ToUpper().Equals("(OPTIMAL)") || convertGrade.ToUpper().Equals("(NORMAL)"))
                        {
                            convertGrade = "(Fit)";
                        }
                    }
                }
            }
            return convertGrade;
        }

        /// <summary>
        /// Works like ExtractMuscleGrade but classifies a stored grade code, cast to int and
        /// compared with Grd members, instead of a value and range. The English rewrite that
        /// follows is a separate copy of the same logic, so any change to one copy must be made in
        /// the other as well.
        /// </summary>
        private string ExtractMuscleGrade(decimal gradeValue)
        {
            string convertGrade;
            if((int)gradeValue == (int)Grd.Under)
            {
                convertGrade = string.Format("({0})", Resources.Under);
            }
            else
            {
                if((int)gradeValue == (int)Grd.Good)
                {
                    convertGrade = string.Format("({0})", Resources.Well);
                }
                else
                {
                    convertGrade = string.Format("({0})", Resources.Normal2);
                }
            }
            if(_analysis.IS_APBOARD)
            {
                if(Braledor.Manager.Properties.Settings.Default.LanguageTag.Equals("en-US"))
                {
                    // The slice test is the same as in the range-based version: ApVersion
                    // characters 2 to 5, with the same exceptions for a short or non-numeric
                    // version string.
                    if(_analysis.Machine.ApVersion.Substring(2, 4).Equals("0102")
                        || _analysis.Machine.ApVersion.Substring(2, 4).Equals("0202")
                        || _analysis.Machine.ApVersion.Substring(2, 4).Equals("0103")
                        || _analysis.Machine.ApVersion.Substring(2, 4).Equals("0203")
                        || int.Parse(_analysis.Machine.ApVersion.Substring(2, 4)) > 103)
                    {
                        if(convertGrade.ToUpper().Equals("UNDER"))
                        {
                            convertGrade = "Under";
                        }
                        else if(convertGrade.ToUpper().Equals("OPTIMAL") || convertGrade.ToUpper().Equals("NORMAL"))
                        {
                            convertGrade = "Normal";
                        }
                        else if(convertGrade.ToUpper().Equals("(UNDER)"))
                        {
                            convertGrade = "(Under)";
                        }
                        else if(convertGrade.ToUpper().Equals("(OPTIMAL)") || convertGrade.ToUpper().Equals("(NORMAL)"))
                        {
                            convertGrade = "(Normal)";
                        }
                    }
                    else
                    {
                        if(convertGrade.ToUpper().Equals("UNDER"))
                        {
                            convertGrade = "Lack";
                        }
                        else if(convertGrade.ToUpper().Equals("OPTIMAL") || convertGrade.ToUpper().Equals("NORMAL"))
                        {
                            convertGrade = "Fit";
                        }
                        else if(convertGrade.ToUpper().Equals("(UNDER)"))
                        {
                            convertGrade = "(Lack)";
                        }
                        else if(convertGrade.ToUpper().Equals("(OPTIMAL)") || convertGrade.ToUpper().Equals("(NORMAL)"))
                        {
                            convertGrade = "(Fit)";
                        }
                    }

                    
                }
            }
            return convertGrade;
        }
        #endregion function

        #region public property

       /// <summary>
       /// Unit label for mass values, read from the user's Unit setting on every get. It returns Lb
       /// when the setting equals Unit.POUND and Kg for any other value. It raises no change
       /// notification, so the view picks up a changed setting only when it rereads the binding.
       /// </summary>
       public string UnitKgLb
       {
            get 
            {
                if(Braledor.Manager.Properties.Settings.Default.Unit == (int)Braledor.Util.Unit.POUND)
                {
                    return Resources.Lb;
                }
                else
                {
                    return Resources.Kg;
                }
            }
       }

        /// <summary>
        /// Unit label for body water: Lb in pound mode, otherwise L, so water is labelled in litres
        /// where the mass values show Kg.
        /// </summary>
        public string UnitWaterKgLb
        {
            get
            {
                if(Braledor.Manager.Properties.Settings.Default.Unit == (int)Braledor.Util.Unit.POUND)
                {
                    return Resources.Lb;
                }
                else
                {
                    return Resources.L;
                }
            }
        }

        /// <summary>
        /// Assigning a record here is the only way the values, grades and visibilities get filled.
        /// </summary>
        public Analysis Analysis
        {
            get
            {
                return _analysis;
            }
            set
            {
                // Reloads only when nothing is loaded yet or when the member or the measurement
                // date differs. Assigning the same record again, or an altered record with the
                // same MEMBERID and STDDATE, leaves every property as it was. The incoming value
                // must not be null: with a record already loaded, value.MEMBERID throws, and on
                // the first call the _analysis dereferences below throw.
                if(_analysis == null || _analysis.MEMBERID != value.MEMBERID || _analysis.STDDATE != value.STDDATE)
                {
                    // The record is stored before anything else because the muscle grade helpers
                    // read _analysis for the board flag and the machine version.
                    _analysis = value;

                    // Total Body Water
                    TotalBodyWaterValue = _analysis.TotBodyWater.Value;
                    // Body water and its range are copied as stored, without ConvertKgLb, unlike
                    // the mass measurements below.
                    TotalBodyWaterBoundaryLow = _analysis.TotBodyWater.BoundaryLow;
                    TotalBodyWaterBoundaryTop = _analysis.TotBodyWater.BoundaryTop;

                    // Protein
                    ProteinValue = Braledor.Util.Common.ConvertKgLb(_analysis.Protein.Value, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    // ConvertKgLb receives the stored number, the machine's IsKgLb flag and the
                    // user's Unit setting. The value and both boundaries go through the same call,
                    // so the displayed range stays in the value's unit.
                    ProteinBoundaryLow = Braledor.Util.Common.ConvertKgLb(_analysis.Protein.BoundaryLow, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    ProteinBoundaryTop = Braledor.Util.Common.ConvertKgLb(_analysis.Protein.BoundaryTop, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);

                    // Zone code 3 adds skeletal muscle mass and bone mineral and may switch
                    // mineral to the MINERAL2 fields. The same check is repeated below for panel
                    // visibility, so the two must change together.
                    if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                    {
                        // SKELETAL muscle mass
                        SkeletalMuscleMassValue = _analysis.SkelMusMass.Value;
                        // Skeletal muscle mass and its range are copied without unit conversion.
                        SkeletalMuscleMassBoundaryLow = _analysis.SkelMusMass.BoundaryLow;
                        SkeletalMuscleMassBoundaryTop = _analysis.SkelMusMass.BoundaryTop;

                        // BoneMineral
                        BoneMineralValue = _analysis.BONE_MINERAL;
                        BoneMineralBoundaryLow = _analysis.BONE_MINERAL_LOW;
                        BoneMineralBoundaryTop = _analysis.BONE_MINERAL_HIG;

                        // A positive MINERAL2 replaces the Mineral measurement for the value and
                        // both boundaries. Zero or less falls back to Mineral, the same source
                        // used outside zone 3. For example, MINERAL2 of 3.1 shows the converted
                        // 3.1, while MINERAL2 of 0 shows Mineral.Value converted.
                        if (_analysis.MINERAL2 > 0)
                        {
                            
                            // Mineral
                            MineralValue = Braledor.Util.Common.ConvertKgLb(_analysis.MINERAL2, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                            MineralBoundaryLow = Braledor.Util.Common.ConvertKgLb(_analysis.MINERAL2_LOW, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                            MineralBoundaryTop = Braledor.Util.Common.ConvertKgLb(_analysis.MINERAL2_HIG, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                        }
                        else
                        {
                            // Mineral
                            MineralValue = Braledor.Util.Common.ConvertKgLb(_analysis.Mineral.Value, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                            MineralBoundaryLow = Braledor.Util.Common.ConvertKgLb(_analysis.Mineral.BoundaryLow, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                            MineralBoundaryTop = Braledor.Util.Common.ConvertKgLb(_analysis.Mineral.BoundaryTop, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                        }
                    }
                    else
                    {
                        // Mineral
                        MineralValue = Braledor.Util.Common.ConvertKgLb(_analysis.Mineral.Value, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                        MineralBoundaryLow = Braledor.Util.Common.ConvertKgLb(_analysis.Mineral.BoundaryLow, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                        MineralBoundaryTop = Braledor.Util.Common.ConvertKgLb(_analysis.Mineral.BoundaryTop, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    }

                    // Body Fat Mass
                    BodyFatMassValue = Braledor.Util.Common.ConvertKgLb( _analysis.BodyFatMass.Value, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    BodyFatMassBoundaryLow = Braledor.Util.Common.ConvertKgLb(_analysis.BodyFatMass.BoundaryLow, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    BodyFatMassBoundaryTop = Braledor.Util.Common.ConvertKgLb(_analysis.BodyFatMass.BoundaryTop, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);

                    // Muscle Mass
                    MuscleMassValue = Braledor.Util.Common.ConvertKgLb(_analysis.MuscleMass.Value, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    MuscleMassBoundaryLow = Braledor.Util.Common.ConvertKgLb(_analysis.MuscleMass.BoundaryLow, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    MuscleMassBoundaryTop = Braledor.Util.Common.ConvertKgLb(_analysis.MuscleMass.BoundaryTop, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);

                    // Lean Body Mass
                    LeanBodyMassValue = Braledor.Util.Common.ConvertKgLb(_analysis.LeanBodyMass.Value, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    LeanBodyMassBoundaryLow = Braledor.Util.Common.ConvertKgLb(_analysis.LeanBodyMass.BoundaryLow, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    LeanBodyMassBoundaryTop = Braledor.Util.Common.ConvertKgLb(_analysis.LeanBodyMass.BoundaryTop, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);

                    // Weight
                    WeightValue = Braledor.Util.Common.ConvertKgLb(_analysis.Weight.Value, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    WeightBoundaryLow = Braledor.Util.Common.ConvertKgLb(_analysis.Weight.BoundaryLow, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);
                    WeightBoundaryTop = Braledor.Util.Common.ConvertKgLb(_analysis.Weight.BoundaryTop, _analysis.Machine.IsKgLb, Braledor.Manager.Properties.Settings.Default.Unit);

                    // Child records show bracketed grades instead of the standard range. The
                    // grades are computed from the raw _analysis numbers rather than the converted
                    // properties; the value and its boundaries come from the same stored unit, so
                    // the comparison does not depend on the display unit. Protein and mineral use
                    // their stored grade codes, the others use range tests, and muscle uses the
                    // muscle labels.
                    if(ManagerCommon.IsKid(_analysis))
                    {
                        VisibilityStandardRange = Visibility.Collapsed;
                        VisibilityCardChildBodyGrade = Visibility.Visible;

                        TotalBodyWaterGrade = ExtractGrade(_analysis.TotBodyWater.Value, _analysis.TotBodyWater.BoundaryLow, _analysis.TotBodyWater.BoundaryTop);
                        ProteinGrade = ExtractGrade((decimal)_analysis.Protein.Grade);
                        // MineralGrade always comes from Mineral.Grade, including when the zone 3
                        // branch displayed the MINERAL2 value.
                        MineralGrade = ExtractGrade((decimal)_analysis.Mineral.Grade);
                        BodyFatMassGrade = ExtractGrade(_analysis.BodyFatMass.Value, _analysis.BodyFatMass.BoundaryLow, _analysis.BodyFatMass.BoundaryTop);
                        MuscleMassGrade = ExtractMuscleGrade(_analysis.MuscleMass.Value, _analysis.MuscleMass.BoundaryLow, _analysis.MuscleMass.BoundaryTop);
                        LeanBodyMassGrade = ExtractGrade(_analysis.LeanBodyMass.Value, _analysis.LeanBodyMass.BoundaryLow, _analysis.LeanBodyMass.BoundaryTop);
                        WeightGrade = ExtractGrade(_analysis.Weight.Value, _analysis.Weight.BoundaryLow, _analysis.Weight.BoundaryTop);
                    }
                    else
                    {
                        // Adult records leave the grade properties as they were after any earlier
                        // child record; only the two layout visibilities change.
                        VisibilityStandardRange = Visibility.Visible;
                        VisibilityCardChildBodyGrade = Visibility.Collapsed;
                    }

                    // A panel is shown only for a positive value; zero or a negative value
                    // collapses it.
                    if(_analysis.TotBodyWater.Value > 0)
                    {
                        VisiblePnlTotalBodyWater = Visibility.Visible;
                    }
                    else
                    {
                        VisiblePnlTotalBodyWater = Visibility.Collapsed;
                    }

                    // Zone code 3 decides these two panels rather than the measured values
                    // themselves.
                    if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                    {
                        VisiblePnlSkeletalMuscleMass = Visibility.Visible;
                    }
                    else
                    {
                        VisiblePnlSkeletalMuscleMass = Visibility.Collapsed;
                    }

                    // Outside zone 3 the bone mineral panel is Hidden, not Collapsed, so it keeps
                    // its layout space, while the skeletal muscle panel gives up its space.
                    if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                    {
                        VisiblePnlBoneMineral = Visibility.Visible;
                    }
                    else
                    {
                        VisiblePnlBoneMineral = Visibility.Hidden;
                    }
                                        
                    if (_analysis.BodyFatMass.Value  > 0)
                    {
                        VisiblePnlBodyFatMass = Visibility.Visible;
                    }
                    else
                    {
                        VisiblePnlBodyFatMass = Visibility.Collapsed;
                    }

                    // Muscle mass also governs the protein and mineral panels, so a record with
                    // zero muscle mass hides all three even if protein or mineral has a value.
                    if(_analysis.MuscleMass.Value > 0)
                    {
                        VisiblePnlMuscleMass = Visibility.Visible;
                        VisiblePnlProtein = Visibility.Visible;
                        VisiblePnlMineral = Visibility.Visible;
                    }
                    else
                    {
                        VisiblePnlMuscleMass = Visibility.Collapsed;
                        VisiblePnlProtein = Visibility.Collapsed;
                        VisiblePnlMineral = Visibility.Collapsed;
                    }

                    // Follows the same positive-value rule as the other panels.
                    if(_analysis.LeanBodyMass.Value > 0)
                    {
                        VisiblePnlLeanBodyMass = Visibility.Visible;
                    }
                    else
                    {
                        VisiblePnlLeanBodyMass = Visibility.Collapsed;
                    }

                    if(_analysis.Weight.Value > 0)
                    {
                        VisiblePnlWeight = Visibility.Visible;
                    }
                    else
                    {
                        VisiblePnlWeight = Visibility.Visible;
                    }
                }
            }
        }
        
        /// <summary>
        /// Set together with VisibilityCardChildBodyGrade by the Analysis setter. Like every setter
        /// here, it raises PropertyChanged on each assignment, even when the value has not changed.
        /// </summary>
        public Visibility VisibilityStandardRange
        {
            get
            {
                return _visibilityStandardRange;
            }
            set
            {
                _visibilityStandardRange = value;
                RaisePropertyChanged("VisibilityStandardRange");
            }
        }

        public Visibility VisibilityCardChildBodyGrade
        {
            get
            {
                return _visibilityCardChildBodyGrade;
            }
            set
            {
                _visibilityCardChildBodyGrade = value;
                RaisePropertyChanged("VisibilityCardChildBodyGrade");
            }
        }

        /// <summary>
        /// Holds the bracketed label from ExtractGrade, and stays null until a child record has
        /// been loaded.
        /// </summary>
        public string TotalBodyWaterGrade
        {
            get
            {
                return _totalBodyWaterGrade;
            }
            set
            {
                _totalBodyWaterGrade = value;
                RaisePropertyChanged("TotalBodyWaterGrade");
            }
        }

        /// <summary>
        /// Built from the stored protein grade code rather than from a range comparison.
        /// </summary>
        public string ProteinGrade
        {
            get
            {
                return _proteinGrade;
            }
            set
            {
                _proteinGrade = value;
                RaisePropertyChanged("ProteinGrade");
            }
        }

        public string MineralGrade
        {
            get
            {
                return _mineralGrade;
            }
            set
            {
                _mineralGrade = value;
                RaisePropertyChanged("MineralGrade");
            }
        }

        public string BodyFatMassGrade
        {
            get
            {
                return _bodyFatMassGrade;
            }
            set
            {
                _bodyFatMassGrade = value;
                RaisePropertyChanged("BodyFatMassGrade");
            }
        }

        /// <summary>
        /// Comes from ExtractMuscleGrade, so it may hold the English rewritten text rather than the
        /// resource label.
        /// </summary>
        public string MuscleMassGrade
        {
            get
            {
                return _muscleMassGrade;
            }
            set
            {
                _muscleMassGrade = value;
                RaisePropertyChanged("MuscleMassGrade");
            }
        }

        public string LeanBodyMassGrade
        {
            get
            {
                return _leanBodyMassGrade;
            }
            set
            {
                _leanBodyMassGrade = value;
                RaisePropertyChanged("LeanBodyMassGrade");
            }
        }

        public string WeightGrade
        {
            get
            {
                return _weightGrade;
            }
            set
            {
                _weightGrade = value;
                RaisePropertyChanged("WeightGrade");
            }
        }

        /// <summary>
        /// Holds the number stored in TotBodyWater, without unit conversion.
        /// </summary>
        public decimal TotalBodyWaterValue
        {
            get
            {
                return _totalBodyWaterValue;
            }
            set
            {
                _totalBodyWaterValue = value;
                RaisePropertyChanged("TotalBodyWaterValue");
            }
        }

        /// <summary>
        /// Lower end of the body water range, used with the value for both the display and, in the
        /// child layout, the range test.
        /// </summary>
        public decimal TotalBodyWaterBoundaryLow
        {
            get
            {
                return _totalBodyWaterBoundaryLow;
            }
            set
            {
                _totalBodyWaterBoundaryLow = value;
                RaisePropertyChanged("TotalBodyWaterBoundaryLow");
            }
        }

        public decimal TotalBodyWaterBoundaryTop
        {
            get
            {
                return _totalBodyWaterBoundaryTop;
            }
            set
            {
                _totalBodyWaterBoundaryTop = value;
                RaisePropertyChanged("TotalBodyWaterBoundaryTop");
            }
        }


        /// <summary>
        /// Filled only in zone 3; otherwise it stays at zero or keeps the previous record's value.
        /// </summary>
        public decimal SkeletalMuscleMassValue
        {
            get
            {
                return _skeletalMuscleMassValue;
            }
            set
            {
                _skeletalMuscleMassValue = value;
                RaisePropertyChanged("SkeletalMuscleMassValue");
            }
        }

        public decimal SkeletalMuscleMassBoundaryLow
        {
            get
            {
                return _skeletalMuscleMassBoundaryLow;
            }
            set
            {
                _skeletalMuscleMassBoundaryLow = value;
                RaisePropertyChanged("SkeletalMuscleMassBoundaryLow");
            }
        }

        public decimal SkeletalMuscleMassBoundaryTop
        {
            get
            {
                return _skeletalMuscleMassBoundaryTop;
            }
            set
            {
                _skeletalMuscleMassBoundaryTop = value;
                RaisePropertyChanged("SkeletalMuscleMassBoundaryTop");
            }
        }


        /// <summary>
        /// Copied from BONE_MINERAL and shown without conversion.
        /// </summary>
        public decimal BoneMineralValue
        {
            get
            {
                return _boneMineralValue;
            }
            set
            {
                _boneMineralValue = value;
                RaisePropertyChanged("BoneMineralValue");
            }
        }

        public decimal BoneMineralBoundaryLow
        {
            get
            {
                return _boneMineralBoundaryLow;
            }
            set
            {
                _boneMineralBoundaryLow = value;
                RaisePropertyChanged("BoneMineralBoundaryLow");
            }
        }

        public decimal BoneMineralBoundaryTop
        {
            get
            {
                return _boneMineralBoundaryTop;
            }
            set
            {
                _boneMineralBoundaryTop = value;
                RaisePropertyChanged("BoneMineralBoundaryTop");
            }
        }


        /// <summary>
        /// Converted to the display unit by ConvertKgLb in the Analysis setter.
        /// </summary>
        public decimal ProteinValue
        {
            get
            {
                return _proteinValue;
            }
            set
            {
                _proteinValue = value;

                RaisePropertyChanged("ProteinValue");
            }
        }

        public decimal ProteinBoundaryLow
        {
            get
            {
                return _proteinBoundaryLow;
            }
            set
            {
                _proteinBoundaryLow = value;
                RaisePropertyChanged("ProteinBoundaryLow");
            }
        }

        public decimal ProteinBoundaryTop
        {
            get
            {
                return _proteinBoundaryTop;
            }
            set
            {
                _proteinBoundaryTop = value;
                RaisePropertyChanged("ProteinBoundaryTop");
            }
        }

        /// <summary>
        /// In zone 3 this is the converted MINERAL2 value when MINERAL2 is positive; otherwise it
        /// is the converted Mineral value.
        /// </summary>
        public decimal MineralValue
        {
            get
            {
                return _mineralValue;
            }
            set
            {
                _mineralValue = value;
                RaisePropertyChanged("MineralValue");
            }
        }

        public decimal MineralBoundaryLow
        {
            get
            {
                return _mineralBoundaryLow;
            }
            set
            {
                _mineralBoundaryLow = value;
                RaisePropertyChanged("MineralBoundaryLow");
            }
        }

        public decimal MineralBoundaryTop
        {
            get
            {
                return _mineralBoundaryTop;
            }
            set
            {
                _mineralBoundaryTop = value;
                RaisePropertyChanged("MineralBoundaryTop");
            }
        }

        /// <summary>
        /// Holds the converted body fat mass, whereas BodyFatMassGrade is computed from the
        /// unconverted numbers.
        /// </summary>
        public decimal BodyFatMassValue
        {
            get
            {
                return _bodyFatMassValue;
            }
            set
            {
                _bodyFatMassValue = value;
                RaisePropertyChanged("BodyFatMassValue");
            }
        }

        public decimal BodyFatMassBoundaryLow
        {
            get
            {
                return _bodyFatMassBoundaryLow;
            }
            set
            {
                _bodyFatMassBoundaryLow = value;
                RaisePropertyChanged("BodyFatMassBoundaryLow");
            }
        }

        public decimal BodyFatMassBoundaryTop
        {
            get
            {
                return _bodyFatMassBoundaryTop;
            }
            set
            {
                _bodyFatMassBoundaryTop = value;
                RaisePropertyChanged("BodyFatMassBoundaryTop");
            }
        }

        /// <summary>
        /// Holds the converted muscle mass. A positive stored value also makes the protein and
        /// mineral panels visible.
        /// </summary>
        public decimal MuscleMassValue
        {
            get
            {
                return _muscleMassValue;
            }
            set
            {
                _muscleMassValue = value;
                RaisePropertyChanged("MuscleMassValue");
            }
        }

        public decimal MuscleMassBoundaryLow
        {
            get
            {
                return _muscleMassBoundaryLow;
            }
            set
            {
                _muscleMassBoundaryLow = value;
                RaisePropertyChanged("MuscleMassBoundaryLow");
            }
        }

        public decimal MuscleMassBoundaryTop
        {
            get
            {
                return _muscleMassBoundaryTop;
            }
            set
            {
                _muscleMassBoundaryTop = value;
                RaisePropertyChanged("MuscleMassBoundaryTop");
            }
        }

        /// <summary>
        /// Holds the converted lean body mass; its panel shows only when the stored value is
        /// positive.
        /// </summary>
        public decimal LeanBodyMassValue
        {
            get
            {
                return _leanBodyMassValue;
            }
            set
            {
                _leanBodyMassValue = value;
                RaisePropertyChanged("LeanBodyMassValue");
            }
        }

        public decimal LeanBodyMassBoundaryLow
        {
            get
            {
                return _leanBodyMassBoundaryLow;
            }
            set
            {
                _leanBodyMassBoundaryLow = value;
                RaisePropertyChanged("LeanBodyMassBoundaryLow");
            }
        }

        public decimal LeanBodyMassBoundaryTop
        {
            get
            {
                return _leanBodyMassBoundaryTop;
            }
            set
            {
                _leanBodyMassBoundaryTop = value;
                RaisePropertyChanged("LeanBodyMassBoundaryTop");
            }
        }

        /// <summary>
        /// Holds the converted weight; the boundaries below come through the same conversion.
        /// </summary>
        public decimal WeightValue
        {
            get
            {
                return _weightValue;
            }
            set
            {
                _weightValue = value;
                RaisePropertyChanged("WeightValue");
            }
        }

        public decimal WeightBoundaryLow
        {
            get
            {
                return _weightBoundaryLow;
            }
            set
            {
                _weightBoundaryLow = value;
                RaisePropertyChanged("WeightBoundaryLow");
            }
        }

        public decimal WeightBoundaryTop
        {
            get
            {
                return _weightBoundaryTop;
            }
            set
            {
                _weightBoundaryTop = value;
                RaisePropertyChanged("WeightBoundaryTop");
            }
        }

        /// <summary>
        /// Collapsed when total body water is zero or less.
        /// </summary>
        public Visibility VisiblePnlTotalBodyWater
        {
            get
            {
                return _visiblePnlTotalBodyWater;
            }
            set
            {
                _visiblePnlTotalBodyWater = value;
                RaisePropertyChanged("VisiblePnlTotalBodyWater");
            }
        }

        /// <summary>
        /// Visible only in zone 3, where it gives up its layout space when collapsed.
        /// </summary>
        public Visibility VisiblePnlSkeletalMuscleMass
        {
            get
            {
                return _visiblePnlSkeletalMuscleMass;
            }
            set
            {
                _visiblePnlSkeletalMuscleMass = value;
                RaisePropertyChanged("VisiblePnlSkeletalMuscleMass");
            }
        }

        /// <summary>
        /// Visible in zone 3 and Hidden otherwise, so the panel keeps its space.
        /// </summary>
        public Visibility VisiblePnlBoneMineral
        {
            get
            {
                return _visiblePnlBoneMineral;
            }
            set
            {
                _visiblePnlBoneMineral = value;
                RaisePropertyChanged("VisiblePnlBoneMineral");
            }
        }


        /// <summary>
        /// Follows muscle mass rather than the protein value.
        /// </summary>
        public Visibility VisiblePnlProtein
        {
            get
            {
                return _visiblePnlProtein;
            }
            set
            {
                _visiblePnlProtein = value;
                RaisePropertyChanged("VisiblePnlProtein");
            }
        }

        /// <summary>
        /// Also follows muscle mass, whichever mineral source was displayed.
        /// </summary>
        public Visibility VisiblePnlMineral
        {
            get
            {
                return _visiblePnlMineral;
            }
            set
            {
                _visiblePnlMineral = value;
                RaisePropertyChanged("VisiblePnlMineral");
            }
        }

        /// <summary>
        /// Collapsed when body fat mass is zero or less.
        /// </summary>
        public Visibility VisiblePnlBodyFatMass
        {
            get
            {
                return _visiblePnlBodyFatMass;
            }
            set
            {
                _visiblePnlBodyFatMass = value;
                RaisePropertyChanged("VisiblePnlBodyFatMass");
            }
        }

        public Visibility VisiblePnlMuscleMass
        {
            get
            {
                return _visiblePnlMuscleMass;
            }
            set
            {
                _visiblePnlMuscleMass = value;
                RaisePropertyChanged("VisiblePnlMuscleMass");
            }
        }

        /// <summary>
        /// Collapsed when lean body mass is zero or less.
        /// </summary>
        public Visibility VisiblePnlLeanBodyMass
        {
            get
            {
                return _visiblePnlLeanBodyMass;
            }
            set
            {
                _visiblePnlLeanBodyMass = value;
                RaisePropertyChanged("VisiblePnlLeanBodyMass");
            }
        }

        /// <summary>
        /// The Analysis setter assigns this after every other panel visibility.
        /// </summary>
        public Visibility VisiblePnlWeight
        {
            get
            {
                return _visiblePnlWeight;
            }
            set
            {
                _visiblePnlWeight = value;
                RaisePropertyChanged("VisiblePnlWeight");
            }
        }
        #endregion public property
    }
}
