/*
 * Turns one body-composition Analysis into the data a segmental body-fat and muscle panel binds
 * to: a five-axis spider chart, one bar per limb and trunk, and upper/lower balance wording.
 * Assigning the Analysis property drives everything. It copies the raw muscle values and reference
 * boundaries into notifying properties, rebuilds the spider and bar collections, and then either
 * computes balance strings or clears them, depending on the machine code. Masses shown in the
 * charts go through Common.ConvertKgLb with the machine's IsKgLb flag and the user's Unit setting.
 * The label properties pick the kg or lb wording from that same setting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Braledor.Api.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using Braledor.Manager.Properties;
using Braledor.Util;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    /// <summary>
    /// View model for the segmental fat/muscle panel; all chart and text state is refreshed from
    /// the Analysis setter, and nothing else in this class writes the chart collections.
    /// </summary>
    class PartMuscleBodyFatViewModel : ViewModelBase
    {
        /// <summary>
        /// Creates every bound collection once. Later updates only Clear and Add on these same
        /// instances. The collection properties have public setters that raise no change
        /// notification, so a view bound to a collection would not see a replacement instance.
        /// </summary>
        public PartMuscleBodyFatViewModel()
        {
            SpiderChartAxes = new ObservableCollection<AxisLabel>();
            SpiderChartLines = new ObservableCollection<ChartLine>();

            ArmLeftBarLines = new ObservableCollection<CustomBarLine>();
            ArmRightBarLines = new ObservableCollection<CustomBarLine>();
            TrunkBarLines = new ObservableCollection<CustomBarLine>();
            LegLeftBarLines = new ObservableCollection<CustomBarLine>();
            LegRightBarLines = new ObservableCollection<CustomBarLine>();
        }

        /// <summary>
        /// The analysis currently shown; null until the first assignment, and compared by member id
        /// and date to decide whether a new assignment triggers a refresh.
        /// </summary>
        private Analysis _analysis;
        private decimal _muscleMassArmLeftValue;
        private decimal _muscleMassArmRightValue;
        private decimal _muscleMassTrunkValue;
        private decimal _muscleMassLegLeftValue;
        private decimal _muscleMassLegRightValue;
        private Boundary _muscleMassArmBoundary;
        private Boundary _muscleMassTrunkBoundary;
        private Boundary _muscleMassLegBoundary;
        private decimal _spiderChartMaximum;
        private decimal _spiderChartMinimum;
        private Visibility _visibilityPartMuscleBodyFat;
        /// <summary>
        /// Translucent ARGB colours (alpha 204 and 179 of 255) used for both the spider fills and
        /// the axis sub-label text, so the body-fat and muscle polygons stay visible where they
        /// overlap.
        /// </summary>
        private readonly Color _bodyFatMassColor = System.Windows.Media.Color.FromArgb(204, 152, 100, 224);
        private readonly Color _muscleMassColor = System.Windows.Media.Color.FromArgb(179, 185, 149, 234);
        /// <summary>
        /// Margins push each spider axis label away from its vertex: top for the trunk axis,
        /// right-side offsets for the right arm and leg, left-side offsets for the left leg and
        /// arm, matching the order the axes are added.
        /// </summary>
        private readonly Thickness _axisSpiderMarginTop = new Thickness(0.0, 0.0, 0.0, 10.0);
        private readonly Thickness _axisSpiderMarginRight = new Thickness(40.0, 30.0, 0.0, 0.0);
        private readonly Thickness _axisSpiderMarginRightBottom = new Thickness(40.0, 10.0, 0.0, 0.0);
        private readonly Thickness _axisSpiderMarginLeftBottom = new Thickness(0.0, 10.0, 50.0, 0.0);
        private readonly Thickness _axisSpiderMarginLeft = new Thickness(0.0, 30.0, 40.0, 0.0);
        /// <summary>
        /// Composite format handed to every AxisLabel; F2 shows two decimals, e.g. 12.3 becomes
        /// "12.30".
        /// </summary>
        private readonly string _numberFormat = "{0:F2}";
        /// <summary>
        /// Start empty so bindings show nothing before an analysis is assigned or on machines whose
        /// balance is not computed.
        /// </summary>
        private string _upperBodyBalanceString = string.Empty;
        private string _lowerBodyBalanceString = string.Empty;

        /// <summary>
        /// Rebuilds the five spider axes, the two filled polygons and the axis range from one
        /// analysis. The parameter supplies the values, while the unit flag is read from
        /// _analysis.Machine; the setter passes _analysis, so both refer to the same object.
        /// </summary>
        private void UpdateSpiderChartData(Analysis analysis)
        {
            // The axes go clockwise from the top: trunk, right arm, right leg, left leg, left arm.
            // The point lists further down use the same order, and the chart pairs them by index.
            // Reordering one without the other would put values on the wrong limb.
            SpiderChartAxes.Clear();
            // Each axis carries two sub-labels, body fat first and muscle second, drawn in the
            // matching series colours so the numbers can be read against the polygons.
            SpiderChartAxes.Add(new AxisLabel(Resources.Trunk, new AxisSubLabel[]
            {
                new AxisSubLabel
                    {
                        // The decimal result of the unit conversion is cast to double because the
                        // chart types take double values.
                        Value = (double)Common.ConvertKgLb(analysis.BodyFatMass.TrunkValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                        Forground = new SolidColorBrush(_bodyFatMassColor)
                    },
                new AxisSubLabel
                    {
                        Value = (double)Common.ConvertKgLb(analysis.MuscleMass.TrunkValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                        Forground = new SolidColorBrush(_muscleMassColor)
                    }
            }
            , System.Windows.Controls.Orientation.Horizontal, HorizontalAlignment.Center, _numberFormat, _axisSpiderMarginTop));

            // The right-side axes use vertical stacking with left alignment, so their labels
            // extend outward from the right vertices.
            SpiderChartAxes.Add(new AxisLabel(Resources.RightArm, new AxisSubLabel[]
            {
                new AxisSubLabel
                    {
                        Value = (double)Common.ConvertKgLb(analysis.BodyFatMass.ArmRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                        Forground = new SolidColorBrush(_bodyFatMassColor)
                    },
                new AxisSubLabel
                    {
                        Value = (double)Common.ConvertKgLb(analysis.MuscleMass.ArmRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                        Forground = new SolidColorBrush(_muscleMassColor)
                    }
            }
                , System.Windows.Controls.Orientation.Vertical, HorizontalAlignment.Left, _numberFormat, _axisSpiderMarginRight));

            SpiderChartAxes.Add(new AxisLabel(Resources.RightLeg, new AxisSubLabel[]
            {
                new AxisSubLabel
                    {
                        Value = (double)Common.ConvertKgLb(analysis.BodyFatMass.LegRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                        Forground = new SolidColorBrush(_bodyFatMassColor)
                    },
                new AxisSubLabel
                    {
                        Value = (double)Common.ConvertKgLb(analysis.MuscleMass.LegRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                        Forground = new SolidColorBrush(_muscleMassColor)
                    }
            }
                , System.Windows.Controls.Orientation.Vertical, HorizontalAlignment.Left, _numberFormat, _axisSpiderMarginRightBottom));

            // The left-side axes use right alignment, mirroring the right side, so their labels
            // extend outward from the left vertices.
            SpiderChartAxes.Add(new AxisLabel(Resources.LeftLeg, new AxisSubLabel[]
            {
                new AxisSubLabel
                    {
                        Value = (double)Common.ConvertKgLb(analysis.BodyFatMass.LegLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                        Forground = new SolidColorBrush(_bodyFatMassColor)
                    },
                new AxisSubLabel
                    {
                        Value = (double)Common.ConvertKgLb(analysis.MuscleMass.LegLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                        Forground = new SolidColorBrush(_muscleMassColor)
                    }
            }
                , System.Windows.Controls.Orientation.Vertical, HorizontalAlignment.Right, _numberFormat, _axisSpiderMarginLeftBottom));

            SpiderChartAxes.Add(new AxisLabel(Resources.LeftArm, new AxisSubLabel[]
            {
                new AxisSubLabel
                    {
                        Value = (double)Common.ConvertKgLb(analysis.BodyFatMass.ArmLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                        Forground = new SolidColorBrush(_bodyFatMassColor)
                    },
                new AxisSubLabel
                    {
                        Value = (double)Common.ConvertKgLb(analysis.MuscleMass.ArmLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                        Forground = new SolidColorBrush(_muscleMassColor)
                    }
            }
                , System.Windows.Controls.Orientation.Vertical, HorizontalAlignment.Right, _numberFormat, _axisSpiderMarginLeft));


            // Cleared before refilling so each assignment yields exactly two series rather than
            // accumulating old ones.
            SpiderChartLines.Clear();

            // Body-fat polygon points in the axis order above: trunk, right arm, right leg, left
            // leg, left arm.
            List<double> pointBodyFat = new List<double>
            {
                (double)Common.ConvertKgLb(analysis.BodyFatMass.TrunkValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                (double)Common.ConvertKgLb(analysis.BodyFatMass.ArmRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                (double)Common.ConvertKgLb(analysis.BodyFatMass.LegRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                (double)Common.ConvertKgLb(analysis.BodyFatMass.LegLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                (double)Common.ConvertKgLb(analysis.BodyFatMass.ArmLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit)
            };

            // Muscle polygon points in the same axis order as the body-fat list.
            List<double> pointMuscleMass = new List<double>()
            {
                (double)Common.ConvertKgLb(analysis.MuscleMass.TrunkValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                (double)Common.ConvertKgLb(analysis.MuscleMass.ArmRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                (double)Common.ConvertKgLb(analysis.MuscleMass.LegRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                (double)Common.ConvertKgLb(analysis.MuscleMass.LegLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                (double)Common.ConvertKgLb(analysis.MuscleMass.ArmLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit)
            };

            // Both series have a transparent outline and are drawn by fill only; Name is the
            // series caption.
            SpiderChartLines.Add(new ChartLine() { LineColor = System.Windows.Media.Colors.Transparent, FillColor = _bodyFatMassColor, LineThickness = 1, PointDataSource = pointBodyFat, Name = Resources.BodyFatMass });
            SpiderChartLines.Add(new ChartLine() { LineColor = System.Windows.Media.Colors.Transparent, FillColor = _muscleMassColor, LineThickness = 1, PointDataSource = pointMuscleMass, Name = Resources.MuscleMass });

            // Collects every plotted value plus the low and top reference bounds of both measures,
            // all converted to the display unit, so the axis range spans the reference levels as
            // well as the measurements.
            List<decimal> allValues = new List<decimal>
            {
                Common.ConvertKgLb(analysis.BodyFatMass.TrunkValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.BodyFatMass.ArmRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.BodyFatMass.LegRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.BodyFatMass.LegLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.BodyFatMass.ArmLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),

                Common.ConvertKgLb(analysis.BodyFatMass.TrunkBoundaryTop, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.BodyFatMass.ArmBoundaryTop, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.BodyFatMass.LegBoundaryTop, _analysis.Machine.IsKgLb, Settings.Default.Unit),

                Common.ConvertKgLb(analysis.BodyFatMass.TrunkBoundaryLow, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.BodyFatMass.ArmBoundaryLow, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.BodyFatMass.LegBoundaryLow, _analysis.Machine.IsKgLb, Settings.Default.Unit),

                Common.ConvertKgLb(analysis.MuscleMass.TrunkValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.MuscleMass.ArmRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.MuscleMass.LegRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.MuscleMass.LegLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.MuscleMass.ArmLeftValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),

                Common.ConvertKgLb(analysis.MuscleMass.TrunkBoundaryTop, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.MuscleMass.ArmBoundaryTop, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.MuscleMass.LegBoundaryTop, _analysis.Machine.IsKgLb, Settings.Default.Unit),

                Common.ConvertKgLb(analysis.MuscleMass.TrunkBoundaryLow, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.MuscleMass.ArmBoundaryLow, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                Common.ConvertKgLb(analysis.MuscleMass.LegBoundaryLow, _analysis.Machine.IsKgLb, Settings.Default.Unit),
            };

            // The maximum rounds the largest value up, e.g. 32.4 becomes 33.
            this.SpiderChartMaximum = Math.Ceiling(allValues.Max());
            // The minimum drops the fraction of the smallest value and subtracts one, clamped at
            // zero. For example, 3.7 gives 2, while 0.8 gives -1 and therefore 0.
            this.SpiderChartMinimum = Math.Truncate(allValues.Min()) - 1 > 0 ? Math.Truncate(allValues.Min()) - 1 : 0;
        }

        /// <summary>
        /// Fills each of the five bar collections with a single muscle bar carrying its converted
        /// value and the converted reference boundary. The left and right arms share one arm
        /// boundary, and the legs share one leg boundary.
        /// </summary>
        private void UpdateBarChartData(Analysis analysis)
        {
            ArmLeftBarLines.Clear();
            // Gathers the five arm reference levels (min, max, low, top, standard) into one
            // Boundary, which Common.ConvertKgLb then converts as a whole for each bar.
            Boundary MuscleMassArmBoundary = new Boundary() { Min = analysis.MuscleMass.ArmBoundaryMin, Max = analysis.MuscleMass.ArmBoundaryMax, Low = analysis.MuscleMass.ArmBoundaryLow, Top = analysis.MuscleMass.ArmBoundaryTop, Standard = analysis.MuscleMass.ArmBoundaryStandard };
            ArmLeftBarLines.Add(new CustomBarLine()
            {
                BarValue = (double)Common.ConvertKgLb(analysis.MuscleMass.ArmLeftValue, analysis.Machine.IsKgLb, Settings.Default.Unit),
                BarColor = this._muscleMassColor,
                Boundary = Common.ConvertKgLb(MuscleMassArmBoundary, analysis.Machine.IsKgLb, Settings.Default.Unit)
            });

            // Reuses the arm boundary built for the left arm, so this block depends on the
            // left-arm block running first.
            ArmRightBarLines.Clear();
            ArmRightBarLines.Add(new CustomBarLine()
            {
                BarValue = (double)Common.ConvertKgLb(analysis.MuscleMass.ArmRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                BarColor = this._muscleMassColor,
                Boundary = Common.ConvertKgLb(MuscleMassArmBoundary, _analysis.Machine.IsKgLb, Settings.Default.Unit)
            });

            TrunkBarLines.Clear();
            // Trunk has its own boundary; there is one trunk bar and no left/right split.
            Boundary MuscleMassTrunkBoundary = new Boundary() { Min = analysis.MuscleMass.TrunkBoundaryMin, Max = analysis.MuscleMass.TrunkBoundaryMax, Low = analysis.MuscleMass.TrunkBoundaryLow, Top = analysis.MuscleMass.TrunkBoundaryTop, Standard = analysis.MuscleMass.TrunkBoundaryStandard };
            TrunkBarLines.Add(new CustomBarLine()
            {
                BarValue = (double)Common.ConvertKgLb(analysis.MuscleMass.TrunkValue, analysis.Machine.IsKgLb, Settings.Default.Unit),
                BarColor = this._muscleMassColor,
                Boundary = Common.ConvertKgLb(MuscleMassTrunkBoundary, analysis.Machine.IsKgLb, Settings.Default.Unit)
            });

            LegLeftBarLines.Clear();
            // The leg boundary built here is also used by the right-leg bar below.
            Boundary MuscleMassLegBoundary = new Boundary() { Min = analysis.MuscleMass.LegBoundaryMin, Max = analysis.MuscleMass.LegBoundaryMax, Low = analysis.MuscleMass.LegBoundaryLow, Top = analysis.MuscleMass.LegBoundaryTop, Standard = analysis.MuscleMass.LegBoundaryStandard };
            LegLeftBarLines.Add(new CustomBarLine()
            {
                BarValue = (double)Common.ConvertKgLb(analysis.MuscleMass.LegLeftValue, analysis.Machine.IsKgLb, Settings.Default.Unit),
                BarColor = this._muscleMassColor,
                Boundary = Common.ConvertKgLb(MuscleMassLegBoundary, analysis.Machine.IsKgLb, Settings.Default.Unit)
            });

            LegRightBarLines.Clear();
            LegRightBarLines.Add(new CustomBarLine()
            {
                BarValue = (double)Common.ConvertKgLb(analysis.MuscleMass.LegRightValue, _analysis.Machine.IsKgLb, Settings.Default.Unit),
                BarColor = this._muscleMassColor,
                Boundary = Common.ConvertKgLb(MuscleMassLegBoundary, _analysis.Machine.IsKgLb, Settings.Default.Unit)
            });
        }

        /// <summary>
        /// Maps a balance value to one of three resource strings, picking the child wording when
        /// IsKide is true. Inside [low, top] the value is balanced. The weak band reaches down to
        /// low - (2 - low) and up to top + (top - 2). Anything beyond those limits is heavy.
        /// Example: low 1.5, top 2.5 gives weak bands 1.0 to below 1.5 and above 2.5 to 3.0, so 1.2
        /// is weak and 3.4 is heavy.
        /// </summary>
        private string CaluateBodyBalance(bool IsKide, decimal value, decimal low, decimal top)
        {
            string val = string.Empty;
            // Both ends are inclusive, so a value equal to low or top counts as balanced.
            if (low <= value && value <= top)
            {
                if (IsKide)
                    val = Braledor.Manager.Properties.Resources.Balance_kide;
                else
                    val = Braledor.Manager.Properties.Resources.Balance;
            }
            else if ((low - (2 - low) <= value && value < low) || (top < value && value <= top + (top - 2)))
            {
                if (IsKide)
                    val = Braledor.Manager.Properties.Resources.WeakImbalance_kide;
                else
                    val = Braledor.Manager.Properties.Resources.WeakImbalance;
            }
            else if ((value < low - (2 - low) || top + (top - 2) < value))
            {
                if (IsKide)
                    val = Braledor.Manager.Properties.Resources.HeavyImbalance_kide;
                else
                    val = Braledor.Manager.Properties.Resources.HeavyImbalance;
            }
            // Stays empty only if none of the three branches match.
            return val;
        }

        /// <summary>
        /// Panel caption with the current unit name inserted; it is recomputed on every read, and
        /// the class raises no change notification for it.
        /// </summary>
        public string PartialBodyFatMassMuscle
        {
            get { return string.Format(Braledor.Manager.Properties.Resources.PartialBodyFatMassMuscle, UnitKgLb); }
        }

        /// <summary>
        /// The segment captions below all follow the same pattern: a localized format string with
        /// UnitKgLb substituted into it.
        /// </summary>
        public string LeftArmKg
        {
            get
            {
                return string.Format(Braledor.Manager.Properties.Resources.LeftArmKg, UnitKgLb);
            }
        }

        public string RightArmKg
        {
            get { return string.Format(Braledor.Manager.Properties.Resources.RightArmKg, UnitKgLb); }
        }

        public string TrunkKg
        {
            get { return string.Format(Braledor.Manager.Properties.Resources.TrunkKg, UnitKgLb); }
        }

        public string LeftLegKg
        {
            get { return string.Format(Braledor.Manager.Properties.Resources.LeftLegKg, UnitKgLb); }
        }

        public string RightLegKg
        {
            get { return string.Format(Braledor.Manager.Properties.Resources.RightLegKg, UnitKgLb); }
        }

        /// <summary>
        /// Unit name shown in captions. It reads lb only when the Unit setting equals Unit.Lb;
        /// every other setting value reads kg.
        /// </summary>
        public string UnitKgLb
        {
            get
            {
                if (Settings.Default.Unit == (int)Unit.Lb)
                    return Braledor.Manager.Properties.Resources.Lb;
                else
                    return Braledor.Manager.Properties.Resources.Kg;
            }
        }

        /// <summary>
        /// Setting this property is the single entry point that refreshes the panel. The value must
        /// not be null, because its members are read straight away.
        /// </summary>
        public Analysis Analysis
        {
            get { return _analysis; }
            set
            {
                // Refreshes only on the first assignment or when the member id or measurement date
                // differs from the current one. Re-assigning an analysis with the same member and
                // date, even a different object, changes nothing.
                if (this._analysis == null || this._analysis.MEMBERID != value.MEMBERID || this._analysis.STDDATE != value.STDDATE)
                {
                    this._analysis = value;

                    // These boundaries keep the raw analysis values, unlike the converted copies
                    // built for the bars, so bindings to these properties see the machine's own
                    // unit.
                    Boundary MuscleMassArmBoundary = new Boundary() { Min = _analysis.MuscleMass.ArmBoundaryMin, Max = _analysis.MuscleMass.ArmBoundaryMax, Low = _analysis.MuscleMass.ArmBoundaryLow, Top = _analysis.MuscleMass.ArmBoundaryTop, Standard = _analysis.MuscleMass.ArmBoundaryStandard };
                    Boundary MuscleMassTrunkBoundary = new Boundary() { Min = _analysis.MuscleMass.TrunkBoundaryMin, Max = _analysis.MuscleMass.TrunkBoundaryMax, Low = _analysis.MuscleMass.TrunkBoundaryLow, Top = _analysis.MuscleMass.TrunkBoundaryTop, Standard = _analysis.MuscleMass.TrunkBoundaryStandard };
                    Boundary MuscleMassLegBoundary = new Boundary() { Min = _analysis.MuscleMass.LegBoundaryMin, Max = _analysis.MuscleMass.LegBoundaryMax, Low = _analysis.MuscleMass.LegBoundaryLow, Top = _analysis.MuscleMass.LegBoundaryTop, Standard = _analysis.MuscleMass.LegBoundaryStandard };

                    this.MuscleMassArmBoundary = MuscleMassArmBoundary;
                    this.MuscleMassTrunkBoundary = MuscleMassTrunkBoundary;
                    this.MuscleMassLegBoundary = MuscleMassLegBoundary;

                    // Each setter raises its own property-change notification. The zero test below
                    // reads these properties back, so they must be assigned before it.
                    this.MuscleMassArmLeftValue = _analysis.MuscleMass.ArmLeftValue;
                    this.MuscleMassArmRightValue = _analysis.MuscleMass.ArmRightValue;
                    this.MuscleMassTrunkValue = _analysis.MuscleMass.TrunkValue;
                    this.MuscleMassLegLeftValue = _analysis.MuscleMass.LegLeftValue;
                    this.MuscleMassLegRightValue = _analysis.MuscleMass.LegRightValue;

                    // Charts are rebuilt and the panel made visible before the machine check,
                    // which may collapse it again.
                    UpdateSpiderChartData(_analysis);
                    UpdateBarChartData(_analysis);
                    this.VisibilityPartMuscleBodyFat = Visibility.Visible;


                    // For machine codes XT, X7 and I3 no balance text is produced. The panel is
                    // also hidden when all five segment muscle values are exactly zero, which
                    // presumes such results carry no segment data.
                    if (_analysis.Machine.MachineCode.Equals("XT") || _analysis.Machine.MachineCode.Equals("X7") || _analysis.Machine.MachineCode.Equals("I3"))
                    {
                        this.UpperBodyBalanceString = string.Empty;
                        this.LowerBodyBalanceString = string.Empty;

                        if (this.MuscleMassArmLeftValue == 0 && this.MuscleMassArmRightValue == 0 && this.MuscleMassTrunkValue == 0 && this.MuscleMassLegLeftValue == 0 && this.MuscleMassLegRightValue == 0)
                        {
                            this.VisibilityPartMuscleBodyFat = Visibility.Collapsed;
                            // Returns early once collapsed; the charts were already rebuilt above
                            // with the zero values.
                            return;
                        }

                    }
                    else
                    {
                        // Other machines get upper and lower balance wording from their own value
                        // and boundaries, using the child wording when ManagerCommon.IsKid reports
                        // a child analysis.
                        this.UpperBodyBalanceString = CaluateBodyBalance(ManagerCommon.IsKid(this._analysis), _analysis.UppBodyBal.Value, _analysis.UppBodyBal.BoundaryLow, _analysis.UppBodyBal.BoundaryTop);
                        this.LowerBodyBalanceString = CaluateBodyBalance(ManagerCommon.IsKid(this._analysis), _analysis.LowBodyBal.Value, _analysis.LowBodyBal.BoundaryLow, _analysis.LowBodyBal.BoundaryTop);
                    }
                }
            }
        }

        /// <summary>
        /// Axis labels for the spider chart, in the clockwise order set by UpdateSpiderChartData.
        /// </summary>
        public ObservableCollection<AxisLabel> SpiderChartAxes { get; set; }
        /// <summary>
        /// Two filled series: body fat first, muscle second.
        /// </summary>
        public ObservableCollection<ChartLine> SpiderChartLines { get; set; }
        /// <summary>
        /// Each bar collection holds a single muscle bar after an update, or nothing before the
        /// first analysis.
        /// </summary>
        public ObservableCollection<CustomBarLine> ArmLeftBarLines { get; set; }
        public ObservableCollection<CustomBarLine> ArmRightBarLines { get; set; }
        public ObservableCollection<CustomBarLine> TrunkBarLines { get; set; }
        public ObservableCollection<CustomBarLine> LegLeftBarLines { get; set; }
        public ObservableCollection<CustomBarLine> LegRightBarLines { get; set; }

        /// <summary>
        /// A new brush is created on every read from the same colour used in the charts, so legends
        /// match the plotted series.
        /// </summary>
        public SolidColorBrush BodyFatMassColor { get { return new SolidColorBrush(_bodyFatMassColor); } }
        public SolidColorBrush MuscleMassColor { get { return new SolidColorBrush(_muscleMassColor); } }

        /// <summary>
        /// The five segment muscle values below store raw, unconverted analysis values and always
        /// raise a notification on assignment, even when the value is unchanged.
        /// </summary>
        public decimal MuscleMassArmLeftValue
        {
            get { return _muscleMassArmLeftValue; }
            set
            {
                _muscleMassArmLeftValue = value;
                RaisePropertyChanged("MuscleMassArmLeftValue");
            }
        }

        public decimal MuscleMassArmRightValue
        {
            get { return _muscleMassArmRightValue; }
            set
            {
                _muscleMassArmRightValue = value;
                RaisePropertyChanged("MuscleMassArmRightValue");
            }
        }

        public decimal MuscleMassTrunkValue
        {
            get { return _muscleMassTrunkValue; }
            set
            {
                _muscleMassTrunkValue = value;
                RaisePropertyChanged("MuscleMassTrunkValue");
            }
        }

        public decimal MuscleMassLegLeftValue
        {
            get { return _muscleMassLegLeftValue; }
            set
            {
                _muscleMassLegLeftValue = value;
                RaisePropertyChanged("MuscleMassLegLeftValue");
            }
        }

        public decimal MuscleMassLegRightValue
        {
            get { return _muscleMassLegRightValue; }
            set
            {
                _muscleMassLegRightValue = value;
                RaisePropertyChanged("MuscleMassLegRightValue");
            }
        }

        /// <summary>
        /// Arm reference levels shared by both arms; the trunk and leg boundaries below follow the
        /// same pattern.
        /// </summary>
        public Boundary MuscleMassArmBoundary
        {
            get { return _muscleMassArmBoundary; }
            set
            {
                _muscleMassArmBoundary = value;
                RaisePropertyChanged("MuscleMassArmBoundary");
            }
        }

        public Boundary MuscleMassTrunkBoundary
        {
            get { return _muscleMassTrunkBoundary; }
            set
            {
                _muscleMassTrunkBoundary = value;
                RaisePropertyChanged("MuscleMassTrunkBoundary");
            }
        }

        public Boundary MuscleMassLegBoundary
        {
            get { return _muscleMassLegBoundary; }
            set
            {
                _muscleMassLegBoundary = value;
                RaisePropertyChanged("MuscleMassLegBoundary");
            }
        }

        /// <summary>
        /// Balance wording from the balance helper for the upper body, or empty on the machines
        /// that skip it.
        /// </summary>
        public string UpperBodyBalanceString
        {
            get { return _upperBodyBalanceString; }
            set
            {
                _upperBodyBalanceString = value;
                RaisePropertyChanged("UpperBodyBalanceString");
            }
        }

        public string LowerBodyBalanceString
        {
            get { return _lowerBodyBalanceString; }
            set
            {
                _lowerBodyBalanceString = value;
                RaisePropertyChanged("LowerBodyBalanceString");
            }
        }

        /// <summary>
        /// Raises a notification only when the value actually changes, so rebuilding with the same
        /// range does not make the chart re-scale.
        /// </summary>
        public decimal SpiderChartMaximum
        {
            get { return _spiderChartMaximum; }
            set
            {
                if (_spiderChartMaximum == value)
                    return;

                _spiderChartMaximum = value;
                RaisePropertyChanged("SpiderChartMaximum");
            }
        }

        /// <summary>
        /// Raises a notification only when the value actually changes; the clamp in
        /// UpdateSpiderChartData keeps it at zero or above.
        /// </summary>
        public decimal SpiderChartMinimum
        {
            get { return _spiderChartMinimum; }
            set
            {
                if (_spiderChartMinimum == value)
                    return;

                _spiderChartMinimum = value;
                RaisePropertyChanged("SpiderChartMinimum");
            }
        }

        /// <summary>
        /// Visible after any refresh, except for the listed machines when every segment muscle
        /// value is zero. Starts as the enum default before the first analysis is assigned.
        /// </summary>
        public Visibility VisibilityPartMuscleBodyFat
        {
            get { return _visibilityPartMuscleBodyFat; }
            set
            {
                _visibilityPartMuscleBodyFat = value;
                RaisePropertyChanged("VisibilityPartMuscleBodyFat");
            }
        }
    }
}
