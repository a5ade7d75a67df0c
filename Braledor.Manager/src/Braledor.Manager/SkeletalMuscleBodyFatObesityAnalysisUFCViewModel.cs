/*
 * Exposes one body-composition Analysis to a WPF view as bindable properties for total body water,
 * the TBW/LBM ratio, edema, and intracellular and extracellular water, each as a Boundary of
 * reference limits plus a measured value. Assigning Analysis is the only path that fills them.
 * When the member or measurement date differs from the one held, it rebuilds every Boundary and
 * value. Mass-based readings go through Common.ConvertKgLb from the machine's unit to
 * Settings.Default.Unit, while the ratio and edema figures pass through unconverted. Each setter
 * raises PropertyChanged through MVVM Light's ViewModelBase so bindings refresh, and the unit
 * label properties read the setting on every get, so they follow later unit changes.
 */
using Braledor.Api.Model;
using Braledor.Manager.Properties;
using GalaSoft.MvvmLight;
using System;
using System.Windows.Controls;
using Braledor.Util;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    internal class SkeletalMuscleBodyFatObesityAnalysisUFCViewModel : ViewModelBase
    {
        /// <summary>
        /// Last assigned analysis. It is null until the first assignment, so the setter treats null
        /// as different and always rebuilds then.
        /// </summary>
        private Analysis _analysis;

        /// <summary>
        /// Fills the resource format string with the water unit label, so the label follows the
        /// unit setting at each read. The ICW and ECW labels below work the same way, while the
        /// TBW/LBM and ECW/TBW labels take no unit.
        /// </summary>
        public string UFC_TBWUnit => string.Format(Resources.UFC_TBWUnit, UnitWaterKgLb);

        public string UFC_TBWLBMUnit => Resources.UFC_TBWLBMUnit;
        public string UFC_ECWTBWUnit => Resources.UFC_ECWTBWUnit;

        public string UFC_ICWUnit => string.Format(Resources.UFC_ICWUnit, UnitWaterKgLb);
        public string UFC_ECWUnit => string.Format(Resources.UFC_ECWUnit, UnitWaterKgLb);

        /// <summary>
        /// Settings.Default.Unit is compared with the Lb member of Unit, so any other stored value,
        /// not only Kg, yields the kilogram label.
        /// </summary>
        public string UnitKgLb => Braledor.Manager.Properties.Settings.Default.Unit == (int)Unit.Lb ? Resources.Lb : Resources.Kg;
        /// <summary>
        /// Water uses the bracketed Lb label in pound mode and the bracketed L label otherwise, not
        /// the kilogram label, so water labels differ from UnitKgLb.
        /// </summary>
        public string UnitWaterKgLb => Braledor.Manager.Properties.Settings.Default.Unit == (int)Unit.Lb ? Resources.BracketLb : Resources.BracketL;


        /// <summary>
        /// The getter returns the stored analysis; the setter is where every displayed property
        /// below is derived.
        /// </summary>
        public Analysis Analysis
        {
            get { return _analysis; }
            set
            {
                // A non-null value is required, since its MEMBERID and STDDATE are read here.
                // Assigning another instance with the same member and date does nothing, so
                // changed readings inside it are not re-read. The first assignment always passes
                // because _analysis is null.
                if (_analysis == null || _analysis.MEMBERID != value.MEMBERID || _analysis.STDDATE != value.STDDATE)
                {
                    _analysis = value;

                    // RegionCode is compared with ordinal, case-sensitive equality, so "ufc"
                    // collapses the panel. Visibility is re-evaluated only when a new analysis is
                    // accepted.
                    if (Settings.Default.RegionCode.Equals("UFC"))
                    {
                        VisibilitySkeletalMuscleBodyFatObesityAnalysisUFC = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        VisibilitySkeletalMuscleBodyFatObesityAnalysisUFC = System.Windows.Visibility.Collapsed;
                    }

                    // 総水分量
                    Boundary boundaryTotalBodyWater = new Boundary()
                    {
                        Min = this._analysis.TotBodyWater.BoundaryMin,
                        Max = this._analysis.TotBodyWater.BoundaryMax,
                        Low = this._analysis.TotBodyWater.BoundaryLow,
                        Top = this._analysis.TotBodyWater.BoundaryTop,
                        Standard = this._analysis.TotBodyWater.BoundaryStandard
                    };
                    // The boundary is converted as a whole from the machine's unit flag to the
                    // configured unit, so its limits and the value below share one scale.
                    this.TotalBodyWaterBoundary = Common.ConvertKgLb(boundaryTotalBodyWater, this._analysis.Machine.IsKgLb, Settings.Default.Unit);
                    // Compares the stored, already-converted value with the new raw reading. When
                    // they are equal, the property is first set to 0, which gives bindings an
                    // extra notification with 0 before the converted value arrives.
                    if (this.TotalBodyWaterValue == value.TotBodyWater.Value)
                    {
                        this.TotalBodyWaterValue = 0;
                    }
                    this.TotalBodyWaterValue = Common.ConvertKgLb(this._analysis.TotBodyWater.Value, this._analysis.Machine.IsKgLb, Settings.Default.Unit);

                    // The ratio's Min and Max are fixed at 0.5 and 1 whatever the analysis holds,
                    // while Low, Top and Standard come from the analysis; none of them is
                    // unit-converted.
                    Boundary boundaryTbwLbm = new Boundary()
                    {
                        Min = (decimal)0.5,
                        Max = 1,
                        Low = this._analysis.TbwLbm.BoundaryLow,
                        Top = this._analysis.TbwLbm.BoundaryTop,
                        Standard = this._analysis.TbwLbm.BoundaryStandard
                    };
                    // The same limits are also published as separate properties for bindings that
                    // need single numbers. TbwLbmBoundaryMax and TbwLbmBoundaryMin repeat the
                    // fixed 1 and 0.5.
                    this.TbwLbmBoundaryTop = this._analysis.TbwLbm.BoundaryTop;
                    this.TbwLbmBoundaryMax = 1;
                    this.TbwLbmBoundaryMin = (decimal)0.5;
                    this.TbwLbmBoundaryLow = this._analysis.TbwLbm.BoundaryLow;
                    this.TbwLbmBoundary = boundaryTbwLbm;
                    // The raw ratio is taken with no conversion; _analysis and value are the same
                    // object at this point.
                    this.TbwLbmValue = value.TbwLbm.Value;

                    // むくみ度合い
                    Boundary boundaryEdema = new Boundary()
                    {
                        Min = this._analysis.Edema.BoundaryMin,
                        Max = this._analysis.Edema.BoundaryMax,
                        Low = this._analysis.Edema.BoundaryLow,
                        Top = this._analysis.Edema.BoundaryTop,
                        Standard = this._analysis.Edema.BoundaryStandard
                    };
                    // Edema limits are published both individually and as a Boundary, taken
                    // directly from the analysis without unit conversion, like the ratio above.
                    this.EdemaBoundaryTop = this._analysis.Edema.BoundaryTop;
                    this.EdemaBoundaryMax = this._analysis.Edema.BoundaryMax;
                    this.EdemaBoundaryMin = this._analysis.Edema.BoundaryMin;
                    this.EdemaBoundaryLow = this._analysis.Edema.BoundaryLow;
                    this.EdemaBoundary = boundaryEdema;
                    EdemaValue = value.Edema.Value;

                    // 細胞内水分量
                    Boundary boundaryIntraCell = new Boundary()
                    {
                        Min = this._analysis.IntCellWater.BoundaryMin,
                        Max = this._analysis.IntCellWater.BoundaryMax,
                        Low = this._analysis.IntCellWater.BoundaryLow,
                        Top = this._analysis.IntCellWater.BoundaryTop,
                        Standard = this._analysis.IntCellWater.BoundaryStandard
                    };
                    // Intracellular water follows the same steps as total body water: convert the
                    // boundary, reset to 0 when the stored value equals the raw reading, then
                    // assign the converted value.
                    IntraCellularWaterBoundary = Common.ConvertKgLb(boundaryIntraCell, this._analysis.Machine.IsKgLb, Settings.Default.Unit);
                    if (this.IntraCellularWaterValue == value.IntCellWater.Value)
                    {
                        this.IntraCellularWaterValue = 0;
                    }
                    this.IntraCellularWaterValue = Common.ConvertKgLb(this._analysis.IntCellWater.Value, this._analysis.Machine.IsKgLb, Settings.Default.Unit);

                    // 細胞外水分量
                    Boundary boundaryExtraCell = new Boundary()
                    {
                        Min = this._analysis.ExtCellWater.BoundaryMin,
                        Max = this._analysis.ExtCellWater.BoundaryMax,
                        Low = this._analysis.ExtCellWater.BoundaryLow,
                        Top = this._analysis.ExtCellWater.BoundaryTop,
                        Standard = this._analysis.ExtCellWater.BoundaryStandard
                    };
                    // Extracellular water repeats those steps with ExtCellWater.
                    this.ExtraCellularWaterBoundary = Common.ConvertKgLb(boundaryExtraCell, this._analysis.Machine.IsKgLb, Settings.Default.Unit);
                    if (this.ExtraCellularWaterValue == value.ExtCellWater.Value)
                    {
                        this.ExtraCellularWaterValue = 0;
                    }
                    this.ExtraCellularWaterValue = Common.ConvertKgLb(this._analysis.ExtCellWater.Value, this._analysis.Machine.IsKgLb, Settings.Default.Unit);
                }
            }
        }

        /// <summary>
        /// Stays 0 until an analysis is assigned, and the Boundary properties stay null until then.
        /// </summary>
        private decimal _totalBodyWaterValue;
        /// <summary>
        /// Every decimal and Boundary property in this class uses this pattern: the setter stores
        /// the value and raises PropertyChanged even when it is unchanged.
        /// </summary>
        public decimal TotalBodyWaterValue
        {
            get
            {
                return this._totalBodyWaterValue;
            }
            set
            {
                this._totalBodyWaterValue = value;
                this.RaisePropertyChanged(nameof(this.TotalBodyWaterValue));
            }
        }

        private Boundary _totalBodyWaterBoundary;
        public Boundary TotalBodyWaterBoundary
        {
            get
            {
                return this._totalBodyWaterBoundary;
            }
            set
            {
                this._totalBodyWaterBoundary = value;
                this.RaisePropertyChanged(nameof(this.TotalBodyWaterBoundary));
            }
        }

        private decimal _tbwlbmValue;
        public decimal TbwLbmValue
        {
            get
            {
                return this._tbwlbmValue;
            }
            set
            {
                this._tbwlbmValue = value;
                this.RaisePropertyChanged(nameof(this.TbwLbmValue));
            }
        }

        private Boundary _tbwlbmBoundary;
        public Boundary TbwLbmBoundary
        {
            get
            {
                return this._tbwlbmBoundary;
            }
            set
            {
                this._tbwlbmBoundary = value;
                this.RaisePropertyChanged(nameof(this.TbwLbmBoundary));
            }
        }

        private decimal _tbwlbmBoundaryTop;
        public decimal TbwLbmBoundaryTop
        {
            get
            {
                return this._tbwlbmBoundaryTop;
            }
            set
            {
                this._tbwlbmBoundaryTop = value;
                this.RaisePropertyChanged(nameof(this.TbwLbmBoundaryTop));
            }
        }

        private decimal _tbwlbmBoundaryLow;
        public decimal TbwLbmBoundaryLow
        {
            get
            {
                return this._tbwlbmBoundaryLow;
            }
            set
            {
                this._tbwlbmBoundaryLow = value;
                this.RaisePropertyChanged(nameof(this.TbwLbmBoundaryLow));
            }
        }

        private decimal _tbwlbmBoundaryMax;
        public decimal TbwLbmBoundaryMax
        {
            get
            {
                return this._tbwlbmBoundaryMax;
            }
            set
            {
                this._tbwlbmBoundaryMax = value;
                this.RaisePropertyChanged(nameof(this.TbwLbmBoundaryMax));
            }
        }

        private decimal _tbwlbmBoundaryMin;
        public decimal TbwLbmBoundaryMin
        {
            get
            {
                return this._tbwlbmBoundaryMin;
            }
            set
            {
                this._tbwlbmBoundaryMin = value;
                this.RaisePropertyChanged(nameof(this.TbwLbmBoundaryMin));
            }
        }

        private decimal _edemaValue;
        public decimal EdemaValue
        {
            get
            {
                return this._edemaValue;
            }
            set
            {
                this._edemaValue = value;
                this.RaisePropertyChanged(nameof(this.EdemaValue));
            }
        }

        private Boundary _edemaBoundary;
        public Boundary EdemaBoundary
        {
            get
            {
                return this._edemaBoundary;
            }
            set
            {
                this._edemaBoundary = value;
                this.RaisePropertyChanged(nameof(this.EdemaBoundary));
            }
        }

        private decimal _edemaBoundaryTop;
        public decimal EdemaBoundaryTop
        {
            get
            {
                return this._edemaBoundaryTop;
            }
            set
            {
                this._edemaBoundaryTop = value;
                this.RaisePropertyChanged(nameof(this.EdemaBoundaryTop));
            }
        }

        private decimal _edemaBoundaryLow;
        public decimal EdemaBoundaryLow
        {
            get
            {
                return this._edemaBoundaryLow;
            }
            set
            {
                this._edemaBoundaryLow = value;
                this.RaisePropertyChanged(nameof(this.EdemaBoundaryLow));
            }
        }

        private decimal _edemaBoundaryMax;
        public decimal EdemaBoundaryMax
        {
            get
            {
                return this._edemaBoundaryMax;
            }
            set
            {
                this._edemaBoundaryMax = value;
                this.RaisePropertyChanged(nameof(this.EdemaBoundaryMax));
            }
        }

        private decimal _edemaBoundaryMin;
        public decimal EdemaBoundaryMin
        {
            get
            {
                return this._edemaBoundaryMin;
            }
            set
            {
                this._edemaBoundaryMin = value;
                this.RaisePropertyChanged(nameof(this.EdemaBoundaryMin));
            }
        }

        private decimal _intraCellularWaterValue;
        public decimal IntraCellularWaterValue
        {
            get
            {
                return this._intraCellularWaterValue;
            }
            set
            {
                this._intraCellularWaterValue = value;
                this.RaisePropertyChanged(nameof(this.IntraCellularWaterValue));
            }
        }

        private Boundary _intraCellularWaterBoundary;
        public Boundary IntraCellularWaterBoundary
        {
            get
            {
                return this._intraCellularWaterBoundary;
            }
            set
            {
                this._intraCellularWaterBoundary = value;
                this.RaisePropertyChanged(nameof(this.IntraCellularWaterBoundary));
            }
        }

        private decimal _extraCellularWaterValue;
        public decimal ExtraCellularWaterValue
        {
            get
            {
                return this._extraCellularWaterValue;
            }
            set
            {
                this._extraCellularWaterValue = value;
                this.RaisePropertyChanged(nameof(this.ExtraCellularWaterValue));
            }
        }

        private Boundary _extraCellularWaterBoundary;
        public Boundary ExtraCellularWaterBoundary
        {
            get
            {
                return this._extraCellularWaterBoundary;
            }
            set
            {
                this._extraCellularWaterBoundary = value;
                this.RaisePropertyChanged(nameof(this.ExtraCellularWaterBoundary));
            }
        }

        private System.Windows.Visibility _visibilitySkeletalMuscleBodyFatObesityAnalysisUFC;
        /// <summary>
        /// Unlike the data properties, this raises PropertyChanged only when the visibility
        /// actually changes. The private setter means only the Analysis setter changes it.
        /// </summary>
        public System.Windows.Visibility VisibilitySkeletalMuscleBodyFatObesityAnalysisUFC
        {
            get
            {
                return this._visibilitySkeletalMuscleBodyFatObesityAnalysisUFC;
            }
            private set
            {
                if (this._visibilitySkeletalMuscleBodyFatObesityAnalysisUFC != value)
                {
                    this._visibilitySkeletalMuscleBodyFatObesityAnalysisUFC = value;
                    this.RaisePropertyChanged(nameof(this.VisibilitySkeletalMuscleBodyFatObesityAnalysisUFC));
                }
            }
        }
    }
}
