/*
 * Turns one Analysis record into the values, axis labels and filled chart series that a body-water
 * view binds to, on three five-point radar charts: intra/extracellular water, edema and total body
 * water. Setting Analysis is the single entry point: it copies the four headline values, works out
 * the two cell-water percentages against the middle of their normal range, then rebuilds every
 * chart collection and the axis bounds. Each chart places its points in the same segment order
 * (trunk, right arm, right leg, left leg, left arm), so labels, series points and scale inputs
 * line up by index. Colors, label margins and number formats are fixed per chart in readonly
 * fields, while units and description text are read from settings and resources each time a
 * binding asks.
 */
using Braledor.Manager.Properties;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Braledor.Api.Model;
using System.Windows;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    /// <summary>
    /// View model for the body-water card. It derives from the MVVM Light ViewModelBase, so every
    /// notifying setter below goes through RaisePropertyChanged with the property name as a string
    /// literal; renaming a property without updating that literal silently breaks its binding.
    /// </summary>
    internal class BodyWaterViewModel : ViewModelBase
    {
        #region [필드]

        /// <summary>
        /// Last accepted analysis. The Analysis setter compares against it by member id and STDDATE
        /// to decide whether anything needs rebuilding.
        /// </summary>
        private Analysis _analysis;
        private decimal _edemaValue;
        private decimal _intraCellularWaterValue;
        private decimal _extraCellularWaterValue;
        private decimal _totBodyWaterValue;
        /// <summary>
        /// Percent of the middle of the normal range, filled by CalculateBodyWater: 100 means the
        /// value sits exactly halfway between its low and top boundaries.
        /// </summary>
        private decimal _intraCellularWaterValuePercent;
        private decimal _extraCellularWaterValuePercent;

        /// <summary>
        /// Radar-chart scale bounds computed by UpdateSpiderChartAxesMaximum. Body water always
        /// gets a minimum one below the smallest input; total body water always starts at 0.
        /// </summary>
        private double _bodyWaterAxesMaximum;
        private double _bodyWaterAxesMinimum;
        private double _edemaAxesMaximum;
        private double _edemaAxesMinimum;
        private double _totBodyWaterAxesMaximum;
        private double _totBodyWaterAxesMinimum;

        /// <summary>
        /// Backing field for the card visibility. Its starting value is default(Visibility), which
        /// is Visible.
        /// </summary>
        private System.Windows.Visibility _visibilityCardBodyWater;

        /// <summary>
        /// The extracellular, edema and total-body-water fills share the same ARGB value, so those
        /// three areas are drawn in one color and only the intracellular area differs. Both the
        /// series fills and the label text reuse these fields.
        /// </summary>
        private readonly Color _intraCellularWaterColor = Color.FromArgb(179, 185, 149, 234);
        private readonly Color _extraCellularWaterColor = Color.FromArgb(204, 152, 100, 224);
        private readonly Color _edemaColor = Color.FromArgb(204, 152, 100, 224);
        private readonly Color _totBodyWaterColor = Color.FromArgb(204, 152, 100, 224);

        /// <summary>
        /// Thickness takes left, top, right, bottom. Labels on the right side of the chart get a
        /// left margin and labels on the left side get a right margin, which pushes each label
        /// outward, away from the chart.
        /// </summary>
        private readonly Thickness _axisBodyWaterMarginTop = new Thickness(0,0,0,10);
        private readonly Thickness _axisBodyWaterMarginRight = new Thickness(40,30,0,0);
        private readonly Thickness _axisBodyWaterMarginRightBottom = new Thickness(40,10,0,0);
        private readonly Thickness _axisBodyWaterMarginLeftBottom = new Thickness(0,10,50,0);
        private readonly Thickness _axisBodyWaterMarginLeft = new Thickness(0, 30, 40, 0);

        /// <summary>
        /// The edema and total-body-water label margins hold the same numbers. They differ from the
        /// body-water set only in the side margins of the arm and left-leg labels.
        /// </summary>
        private readonly Thickness _axisEdemaMarginTop = new Thickness(0, 0, 0, 10);
        private readonly Thickness _axisEdemaMarginRight = new Thickness(20, 30, 0, 0);
        private readonly Thickness _axisEdemaMarginRightBottom = new Thickness(40, 10, 0, 0);
        private readonly Thickness _axisEdemaMarginLeftBottom = new Thickness(0, 10, 30, 0);
        private readonly Thickness _axisEdemaMarginLeft = new Thickness(0, 30, 20, 0);

        private readonly Thickness _axisTotBodyWaterMarginTop = new Thickness(0, 0, 0, 10);
        private readonly Thickness _axisTotBodyWaterMarginRight = new Thickness(20, 30, 0, 0);
        private readonly Thickness _axisTotBodyWaterMarginRightBottom = new Thickness(40, 10, 0, 0);
        private readonly Thickness _axisTotBodyWaterMarginLeftBottom = new Thickness(0, 10, 30, 0);
        private readonly Thickness _axisTotBodyWaterMarginLeft = new Thickness(0, 30, 20, 0);

        /// <summary>
        /// Composite format strings handed to AxisLabel for the label numbers. F2 shows 3.14159 as
        /// "3.14", while the edema format F3 shows 0.3856 as "0.386", because the edema figures are
        /// small fractions.
        /// </summary>
        private readonly string _bodyWaterNumberFormat = "{0:F2}";
        private readonly string _edemaNumberFormat = "{0:F3}";
        private readonly string _TotBodyWaterNumberFormat = "{0:F2}";

        #endregion[필드]

        #region [생성자]

        /// <summary>
        /// All six chart collections are created here and never replaced afterwards.
        /// UpdateSpiderChartData only clears and refills these same instances, so anything bound to
        /// them keeps getting change notifications.
        /// </summary>
        public BodyWaterViewModel()
        {
            this.BodyWaterAxes = new ObservableCollection<AxisLabel>();
            this.BodyWaterLines = new ObservableCollection<ChartLine>();
            this.EdemaAxes = new ObservableCollection<AxisLabel>();
            this.EdemaLines = new ObservableCollection<ChartLine>();
            this.TotBodyWaterAxes = new ObservableCollection<AxisLabel>();
            this.TotBodyWaterLines = new ObservableCollection<ChartLine>();

            // When true, the description getters flatten line breaks in the resource text into
            // spaces.
            this.IsNewLineToSpaceConvert = true;
        }
        #endregion[생성자]

        #region [프로퍼티 (Properties)]

        /// <summary>
        /// These are plain auto-properties with no change notification. Assigning a new collection
        /// from outside would not refresh a binding that has already read the old one.
        /// </summary>
        public ObservableCollection<AxisLabel> BodyWaterAxes { get; set; }

        public ObservableCollection<AxisLabel> EdemaAxes { get; set; }

        public ObservableCollection<ChartLine> BodyWaterLines { get; set; }

        public ObservableCollection<ChartLine> EdemaLines { get; set; }

        public ObservableCollection<AxisLabel> TotBodyWaterAxes { get; set; }
        public ObservableCollection<ChartLine> TotBodyWaterLines { get; set; }

        /// <summary>
        /// Every read builds a new brush from the stored color, so two reads never return the same
        /// brush object.
        /// </summary>
        public System.Windows.Media.SolidColorBrush IntraCellularWaterColor
        {
            get { return new System.Windows.Media.SolidColorBrush(_intraCellularWaterColor); }
        }
        public System.Windows.Media.SolidColorBrush ExtraCellularWaterColor
        {
            get { return new System.Windows.Media.SolidColorBrush(_extraCellularWaterColor); }
        }
        public System.Windows.Media.SolidColorBrush EdemaColor
        {
            get { return new System.Windows.Media.SolidColorBrush(_edemaColor); }
        }
        public System.Windows.Media.SolidColorBrush TotBodyWaterColor
        {
            get { return new System.Windows.Media.SolidColorBrush(_totBodyWaterColor); }
        }

        /// <summary>
        /// Entry point for new data. Assigning an analysis refreshes the headline values, the
        /// percentages, the chart labels, the series and the axis bounds, in that order.
        /// </summary>
        public Analysis Analysis
        {
            get { return _analysis; }
            set
            {
                // A refresh happens on the first assignment, or when the member id or STDDATE
                // differs from the stored analysis. Passing another object with the same member
                // and date is ignored, and the old values stay, even if its measurements differ.
                if (_analysis == null || _analysis.MEMBERID != value.MEMBERID || _analysis.STDDATE != value.STDDATE)
                {
                    // The field is stored before the helper methods run, and the helpers get the
                    // same object as a parameter.
                    _analysis = value;

                    // Only the four headline values are pushed through setters here. Each of those
                    // setters raises its own PropertyChanged.
                    IntraCellularWaterValue = _analysis.IntCellWater.Value;
                    ExtraCellularWaterValue = _analysis.ExtCellWater.Value;
                    EdemaValue = _analysis.Edema.Value;
                    TotBodyWaterValue = _analysis.TotBodyWater.Value;

                    // The percentages are computed before the charts are rebuilt. An exception
                    // inside one helper is caught there and does not stop the other helper from
                    // running.
                    CalculateBodyWater(_analysis);

                    UpdateSpiderChartData(_analysis);
                }
            }
        }

        /// <summary>
        /// Settings.Default.Unit equal to 1 selects the Lb resource, and any other value selects L.
        /// The chosen unit fills the {0} placeholder of the InBodyWaterKg format resource.
        /// </summary>
        public string InBodyWaterHeader
        {
            get
            {
                if (Settings.Default.Unit == 1)
                    return String.Format(Resources.InBodyWaterKg, Resources.Lb);
                else
                    return String.Format(Resources.InBodyWaterKg, Resources.L);
            }
        }
        /// <summary>
        /// Uses the same unit rule as InBodyWaterHeader, but builds the text by concatenation, for
        /// example the TotalBodyWater resource, then " (", then the unit, then ")".
        /// </summary>
        public string TotBodyWaterHeader
        {
            get
            {
                if (Settings.Default.Unit == 1)
                    return Resources.TotalBodyWater + " (" + Resources.Lb + ")";
                else
                    return Resources.TotalBodyWater + " (" + Resources.L + ")";
            }
        }
        /// <summary>
        /// Unit suffix on its own, chosen by the same Settings.Default.Unit == 1 test. These
        /// getters are computed on each read and raise no PropertyChanged, so a unit change only
        /// shows once a binding reads them again.
        /// </summary>
        public string UnitKgLb
        {
            get
            {
                if (Settings.Default.Unit == 1)
                    return Resources.Lb;
                else
                    return Resources.L;
            }
        }

        /// <summary>
        /// Unlike the axis-bound setters below, these decimal setters raise PropertyChanged on
        /// every assignment, even when the value is unchanged.
        /// </summary>
        public decimal TotBodyWaterValue 
        { 
            get { return _totBodyWaterValue; }
            set
            {
                _totBodyWaterValue = value;
                RaisePropertyChanged("TotBodyWaterValue");
            }
        }

        public decimal EdemaValue
        {
            get { return _edemaValue; }
            set
            {
                _edemaValue = value;
                RaisePropertyChanged("EdemaValue");
            }
        }
        public decimal IntraCellularWaterValue
        {
            get { return _intraCellularWaterValue; }
            set
            {
                _intraCellularWaterValue = value;
                RaisePropertyChanged("IntraCellularWaterValue");

            }
        }
        /// <summary>
        /// Set only by CalculateBodyWater. For example, a value of 27.5 against boundaries 20 and
        /// 30 gives 110.
        /// </summary>
        public decimal IntraCellularWaterValuePercent 
        {
            get { return _intraCellularWaterValuePercent; }
            set
            {
                _intraCellularWaterValuePercent = value;
                RaisePropertyChanged("IntraCellularWaterValuePercent");
            }
        }
        public decimal ExtraCellularWaterValue
        {
            get { return _extraCellularWaterValue; }
            set
            {
                _extraCellularWaterValue = value;
                RaisePropertyChanged("ExtraCellularWaterValue");
            }
        }
        public decimal ExtraCellularWaterValuePercent 
        { 
            get { return _extraCellularWaterValuePercent; }
            set
            {
                _extraCellularWaterValuePercent = value;
                RaisePropertyChanged("ExtraCellularWaterValuePercent");
            }
        }

        /// <summary>
        /// Set to true in the constructor. Changing it later raises no notification, so a bound
        /// description refreshes only when it is read again.
        /// </summary>
        public bool IsNewLineToSpaceConvert { get; set; }

        /// <summary>
        /// Reads the resource on each access. Flattening the line breaks is optional because the
        /// same text may be shown either wrapped or on one line.
        /// </summary>
        public string BodyWaterDescription
        {
            get 
            {
                string bodyWaterDescription = Resources.BodyWaterDescription;

                // Only Environment.NewLine sequences are replaced, and each one becomes one space.
                // A lone line-feed that does not match Environment.NewLine is left in the text.
                if (IsNewLineToSpaceConvert)
                {
                    return bodyWaterDescription.Replace(Environment.NewLine, " ");
                }

                return bodyWaterDescription;
            }

        }
        public string EdemaDescription
        {
            get
            {
                string edemaDescription = Resources.EdemaDescription;
                
                if (IsNewLineToSpaceConvert)
                {
                    return edemaDescription.Replace(Environment.NewLine, " ");
                }

                return edemaDescription;
            }

        }
        /// <summary>
        /// Reads the BodyWaterDescription resource, the same text BodyWaterDescription returns, and
        /// applies the same line-break rule.
        /// </summary>
        public string TotBodyWaterDescription
        {
            get
            {
                string totBodyWaterDescription = Resources.BodyWaterDescription;

                if (IsNewLineToSpaceConvert)
                {
                    return totBodyWaterDescription.Replace(Environment.NewLine, " ");
                }

                return totBodyWaterDescription;
            }

        }

        /// <summary>
        /// The equality guard skips assignments of the same value. Because of it, the repeated
        /// scale calculation in UpdateSpiderChartData raises no duplicate notifications when the
        /// numbers have not changed.
        /// </summary>
        public double BodyWaterAxesMaximum
        {
            get
            {
                return _bodyWaterAxesMaximum;
            }
            set
            {
                if (_bodyWaterAxesMaximum == value)
                    return;

                _bodyWaterAxesMaximum = value;
                RaisePropertyChanged("BodyWaterAxesMaximum");
            }
        }
        public double BodyWaterAxesMinimum
        {
            get
            {
                return _bodyWaterAxesMinimum;
            }
            set
            {
                if (_bodyWaterAxesMinimum == value)
                    return;

                _bodyWaterAxesMinimum = value;
                RaisePropertyChanged("BodyWaterAxesMinimum");
            }
        }

        public double EdemaAxesMaximum
        {
            get
            {
                return _edemaAxesMaximum;
            }
            set
            {
                if (_edemaAxesMaximum == value)
                    return;

                _edemaAxesMaximum = value;
                RaisePropertyChanged("EdemaAxesMaximum");
            }
        }
        public double EdemaAxesMinimum
        {
            get
            {
                return _edemaAxesMinimum;
            }
            set
            {
                if (_edemaAxesMinimum == value)
                    return;

                _edemaAxesMinimum = value;
                RaisePropertyChanged("EdemaAxesMinimum");
            }
        }

        public double TotBodyWaterAxesMaximum
        {
            get
            {
                return _totBodyWaterAxesMaximum;
            }
            set
            {
                if (_totBodyWaterAxesMaximum == value)
                    return;

                _totBodyWaterAxesMaximum = value;
                RaisePropertyChanged("TotBodyWaterAxesMaximum");
            }
        }
        public double TotBodyWaterAxesMinimum
        {
            get
            {
                return _totBodyWaterAxesMinimum;
            }
            set
            {
                if (_totBodyWaterAxesMinimum == value)
                    return;

                _totBodyWaterAxesMinimum = value;
                RaisePropertyChanged("TotBodyWaterAxesMinimum");
            }
        }

        /// <summary>
        /// The setter is private, so only this class can change the card visibility. It raises a
        /// change only when the value actually differs.
        /// </summary>
        public System.Windows.Visibility VisibilityCardBodyWater
        {
            get
            {
                return _visibilityCardBodyWater;
            }
            private set
            {
                if (_visibilityCardBodyWater != value)
                {
                    _visibilityCardBodyWater = value;
                    this.RaisePropertyChanged("VisibilityCardBodyWater");
                }
            }
        }
        #endregion[프로퍼티 (Properties)]

        #region [메서드]

        /// <summary>
        /// Works out each cell-water percentage as value × 100 ÷ the midpoint of its boundaries.
        /// For example, ICW boundaries 20 and 30 give a midpoint of 25, and a value of 22.5 gives
        /// 90.
        /// </summary>
        private void CalculateBodyWater(Analysis analysis)
        {
            try
            {
                // Decimal arithmetic here, so no rounding to double happens before the division.
                decimal mean = (analysis.IntCellWater.BoundaryLow + analysis.IntCellWater.BoundaryTop) / 2;
                // If the midpoint is zero, the decimal division throws DivideByZeroException. The
                // empty catch below swallows it, so this percentage keeps its previous value.
                IntraCellularWaterValuePercent = ((analysis.IntCellWater.Value * 100) / mean);

                // The midpoint variable is reused for the extracellular figures. If the
                // intracellular step threw, this step does not run, and both percentages keep
                // their old values.
                mean = (analysis.ExtCellWater.BoundaryLow + analysis.ExtCellWater.BoundaryTop) / 2;
                ExtraCellularWaterValuePercent = ((analysis.ExtCellWater.Value * 100) / mean);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Clears and refills the label and series collections of all three radar charts, then
        /// recomputes the axis bounds. Any exception is logged, and the collections may be left
        /// partly rebuilt.
        /// </summary>
        private void UpdateSpiderChartData(Analysis analysis)
        {
            try
            {
                #region Body Water
                // Clearing first keeps the five labels from piling up across repeated analyses,
                // because the Add calls below always append.
                BodyWaterAxes.Clear();

                // The order of these Add calls fixes the axis order: trunk, right arm, right leg,
                // left leg, left arm. The point lists below have to follow the same order, or
                // values end up plotted on the wrong limb.
                BodyWaterAxes.Add(new AxisLabel(Resources.Trunk,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                // Each body-water label carries two numbers,
                                                                // intracellular first and extracellular second, each
                                                                // colored to match its series. Decimals are cast to
                                                                // double because the chart types take double.
                                                                Value = (double)analysis.IntCellWater.TrunkValue, 
                                                                Forground = new SolidColorBrush(_intraCellularWaterColor)
                                                            },
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.ExtCellWater.TrunkValue, 
                                                                Forground = new SolidColorBrush(_extraCellularWaterColor)
                                                            }
                                                    },
                                                Orientation.Horizontal,
                                                HorizontalAlignment.Center,
                                                _bodyWaterNumberFormat,
                                                this._axisBodyWaterMarginTop));

                // Arm and leg labels are stacked vertically. Right-side labels are left-aligned
                // and left-side labels are right-aligned, so each reads away from the chart.
                BodyWaterAxes.Add(new AxisLabel(Resources.RightArm,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.IntCellWater.ArmRightValue, 
                                                                Forground = new SolidColorBrush(_intraCellularWaterColor)
                                                            },
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.ExtCellWater.ArmRightValue, 
                                                                Forground = new SolidColorBrush(_extraCellularWaterColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Left,
                                                _bodyWaterNumberFormat,
                                                _axisBodyWaterMarginRight));

                BodyWaterAxes.Add(new AxisLabel(Resources.RightLeg,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.IntCellWater.LegRightValue, 
                                                                Forground = new SolidColorBrush(_intraCellularWaterColor)
                                                            },
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.ExtCellWater.LegRightValue, 
                                                                Forground = new SolidColorBrush(_extraCellularWaterColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Left,
                                                _bodyWaterNumberFormat,
                                                _axisBodyWaterMarginRightBottom));

                BodyWaterAxes.Add(new AxisLabel(Resources.LeftLeg,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.IntCellWater.LegLeftValue, 
                                                                Forground = new SolidColorBrush(_intraCellularWaterColor)
                                                            },
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.ExtCellWater.LegLeftValue, 
                                                                Forground = new SolidColorBrush(_extraCellularWaterColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Right,
                                                _bodyWaterNumberFormat,
                                                _axisBodyWaterMarginLeftBottom));
                BodyWaterAxes.Add(new AxisLabel(Resources.LeftArm,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.IntCellWater.ArmLeftValue, 
                                                                Forground = new SolidColorBrush(_intraCellularWaterColor)
                                                            },
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.ExtCellWater.ArmLeftValue, 
                                                                Forground = new SolidColorBrush(_extraCellularWaterColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Right,
                                                _bodyWaterNumberFormat,
                                                _axisBodyWaterMarginLeft));


                // The five intracellular points, in the same order as the axis labels added above.
                var pointDataSource = new List<double>()
                                          {
                                              (double)analysis.IntCellWater.TrunkValue,
                                              (double)analysis.IntCellWater.ArmRightValue,
                                              (double)analysis.IntCellWater.LegRightValue,
                                              (double)analysis.IntCellWater.LegLeftValue,
                                              (double)analysis.IntCellWater.ArmLeftValue
                                          };

                // Two series are added, intracellular then extracellular. Both are filled areas
                // with a transparent outline, so the later-added extracellular fill is the one
                // added on top.
                BodyWaterLines.Clear();
                BodyWaterLines.Add(new ChartLine
                {
                    LineColor = Colors.Transparent,
                    FillColor = _intraCellularWaterColor,
                    LineThickness = 1,
                    PointDataSource = pointDataSource,
                    Name = Resources.IntracellularWater,
                });

                // Extracellular points in the same five-segment order, so index i refers to the
                // same limb in both series.
                var pointDataSource2 = new List<double>()
                                          {
                                              (double)analysis.ExtCellWater.TrunkValue,
                                              (double)analysis.ExtCellWater.ArmRightValue,
                                              (double)analysis.ExtCellWater.LegRightValue,
                                              (double)analysis.ExtCellWater.LegLeftValue,
                                              (double)analysis.ExtCellWater.ArmLeftValue
                                          };

                BodyWaterLines.Add(new ChartLine
                {
                    LineColor = Colors.Transparent,
                    FillColor = _extraCellularWaterColor,
                    LineThickness = 1,
                    PointDataSource = pointDataSource2,
                    Name = Resources.ExtracellularWater,
                });
                #endregion
                #region Edema
                // The edema chart has a single series, so each label carries only one number, in
                // the edema color.
                EdemaAxes.Clear();

                // Same five positions and alignments as the body-water labels, but with the edema
                // margins and the three-decimal format.
                EdemaAxes.Add(new AxisLabel(
                                                Resources.Trunk,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.Edema.TrunkValue, 
                                                                Forground = new SolidColorBrush(_edemaColor)
                                                            }
                                                    },
                                                Orientation.Horizontal,
                                                HorizontalAlignment.Center,
                                                _edemaNumberFormat,
                                                _axisEdemaMarginTop));

                EdemaAxes.Add(new AxisLabel(
                                                Resources.RightArm,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.Edema.ArmRightValue, 
                                                                Forground = new SolidColorBrush(_edemaColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Left,
                                                _edemaNumberFormat,
                                                _axisEdemaMarginRight));

                EdemaAxes.Add(new AxisLabel(
                                                Resources.RightLeg,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.Edema.LegRightValue, 
                                                                Forground = new SolidColorBrush(_edemaColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Left,
                                                _edemaNumberFormat,
                                                _axisEdemaMarginRightBottom));

                EdemaAxes.Add(new AxisLabel(
                                                Resources.LeftLeg,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.Edema.LegLeftValue, 
                                                                Forground = new SolidColorBrush(_edemaColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Right,
                                                _edemaNumberFormat,
                                                _axisEdemaMarginLeftBottom));

                EdemaAxes.Add(new AxisLabel(
                                                Resources.LeftArm,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.Edema.ArmLeftValue, 
                                                                Forground = new SolidColorBrush(_edemaColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Right,
                                                _edemaNumberFormat,
                                                _axisEdemaMarginLeft));

                // Edema points in the axis order used above.
                var pointDataSourceEdema = new List<double>()
                                          {
                                              (double)analysis.Edema.TrunkValue,
                                              (double)analysis.Edema.ArmRightValue,
                                              (double)analysis.Edema.LegRightValue,
                                              (double)analysis.Edema.LegLeftValue,
                                              (double)analysis.Edema.ArmLeftValue
                                          };

                // The edema series is named with the ExtraCellularWaterRate resource. This name is
                // what a legend or tooltip bound to ChartLine.Name shows.
                EdemaLines.Clear();
                EdemaLines.Add(new ChartLine
                {
                    LineColor = Colors.Transparent,
                    FillColor = _edemaColor,
                    LineThickness = 1,
                    PointDataSource = pointDataSourceEdema,
                    Name = Resources.ExtraCellularWaterRate,
                });
                #endregion
                #region Total BodyWater
                // The axis bounds for all three charts are computed here, before the
                // total-body-water labels are built. They are not computed if an exception was
                // thrown earlier in this method.
                UpdateSpiderChartAxesMaximum(analysis);

                // Total body water follows the same five-label pattern as edema, with its own
                // margins and two-decimal format.
                TotBodyWaterAxes.Clear();

                TotBodyWaterAxes.Add(new AxisLabel(
                                                Resources.Trunk,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.TotBodyWater.TrunkValue, 
                                                                Forground = new SolidColorBrush(_totBodyWaterColor)
                                                            }
                                                    },
                                                Orientation.Horizontal,
                                                HorizontalAlignment.Center,
                                                _TotBodyWaterNumberFormat,
                                                _axisTotBodyWaterMarginTop));

                TotBodyWaterAxes.Add(new AxisLabel(
                                                Resources.RightArm,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.TotBodyWater.ArmRightValue, 
                                                                Forground = new SolidColorBrush(_totBodyWaterColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Left,
                                                _TotBodyWaterNumberFormat,
                                                _axisTotBodyWaterMarginRight));

                TotBodyWaterAxes.Add(new AxisLabel(
                                                Resources.RightLeg,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.TotBodyWater.LegRightValue, 
                                                                Forground = new SolidColorBrush(_totBodyWaterColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Left,
                                                _TotBodyWaterNumberFormat,
                                                _axisTotBodyWaterMarginRightBottom));

                TotBodyWaterAxes.Add(new AxisLabel(
                                                Resources.LeftLeg,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.TotBodyWater.LegLeftValue, 
                                                                Forground = new SolidColorBrush(_totBodyWaterColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Right,
                                                _TotBodyWaterNumberFormat,
                                                _axisTotBodyWaterMarginLeftBottom));

                TotBodyWaterAxes.Add(new AxisLabel(
                                                Resources.LeftArm,
                                                new[]
                                                    {
                                                        new AxisSubLabel()
                                                            {
                                                                Value = (double)analysis.TotBodyWater.ArmLeftValue, 
                                                                Forground = new SolidColorBrush(_totBodyWaterColor)
                                                            }
                                                    },
                                                Orientation.Vertical,
                                                HorizontalAlignment.Right,
                                                _TotBodyWaterNumberFormat,
                                                _axisTotBodyWaterMarginLeft));

                // Total-body-water points in the axis order used above.
                var pointDataSourceTotBodyWater = new List<double>()
                                          {
                                              (double)analysis.TotBodyWater.TrunkValue,
                                              (double)analysis.TotBodyWater.ArmRightValue,
                                              (double)analysis.TotBodyWater.LegRightValue,
                                              (double)analysis.TotBodyWater.LegLeftValue,
                                              (double)analysis.TotBodyWater.ArmLeftValue
                                          };

                TotBodyWaterLines.Clear();
                TotBodyWaterLines.Add(new ChartLine
                {
                    LineColor = Colors.Transparent,
                    FillColor = _totBodyWaterColor,
                    LineThickness = 1,
                    PointDataSource = pointDataSourceTotBodyWater,
                    Name = Resources.TotalBodyWater,
                });
                #endregion
                // The bounds are recomputed once all collections are filled. With the same
                // analysis the results match the earlier call, and the setter guards suppress any
                // notifications.
                UpdateSpiderChartAxesMaximum(analysis);
            }
            catch (Exception err)
            {
                // Errors are logged through the shared logger under the method name with the full
                // exception text, and are not rethrown to the Analysis setter.
                Braledor.Io.Logger.Instance.WriteLogInfo("UpdateSpiderChartData", err.ToString());
            }
        }

        /// <summary>
        /// Sets the minimum and maximum of each radar scale so that every segment value and its
        /// normal-range boundaries fit. When a chart has all-zero values, it falls back to fixed
        /// bounds instead.
        /// </summary>
        private void UpdateSpiderChartAxesMaximum(Analysis analysis)
        {
            // With no body-water measurements, the scale is fixed at 0 to 10, so an empty chart
            // still has a usable range.
            if (IsBodyWaterEmpty(analysis))
            {
                BodyWaterAxesMaximum = 10;
                BodyWaterAxesMinimum = 0;
            }
            else
            {
                // The scale covers both the measured values and the normal-range boundaries, so
                // the range band never gets clipped. The arm and leg boundaries appear twice
                // because the right and left sides share one boundary; duplicates do not change
                // Max or Min.
                var pointDataBodyWater = new List<double>()
                                         {
                                             // value
                                             (double)analysis.IntCellWater.TrunkValue,
                                             (double)analysis.IntCellWater.ArmRightValue,
                                             (double)analysis.IntCellWater.LegRightValue,
                                             (double)analysis.IntCellWater.LegLeftValue,
                                             (double)analysis.IntCellWater.ArmLeftValue,
                                             // top
                                             (double)analysis.IntCellWater.TrunkBoundaryTop,
                                             (double)analysis.IntCellWater.ArmBoundaryTop,
                                             (double)analysis.IntCellWater.LegBoundaryTop,
                                             (double)analysis.IntCellWater.LegBoundaryTop,
                                             (double)analysis.IntCellWater.ArmBoundaryTop,
                                             // low
                                             (double)analysis.IntCellWater.TrunkBoundaryLow,
                                             (double)analysis.IntCellWater.ArmBoundaryLow,
                                             (double)analysis.IntCellWater.LegBoundaryLow,
                                             (double)analysis.IntCellWater.LegBoundaryLow,
                                             (double)analysis.IntCellWater.ArmBoundaryLow,
                                             #region ExtCellWater
                                              // value
                                             (double)analysis.ExtCellWater.TrunkValue,
                                             (double)analysis.ExtCellWater.ArmRightValue,
                                             (double)analysis.ExtCellWater.LegRightValue,
                                             (double)analysis.ExtCellWater.LegLeftValue,
                                             (double)analysis.ExtCellWater.ArmLeftValue,
                                             // top
                                             (double)analysis.ExtCellWater.TrunkBoundaryTop,
                                             (double)analysis.ExtCellWater.ArmBoundaryTop,
                                             (double)analysis.ExtCellWater.LegBoundaryTop,
                                             (double)analysis.ExtCellWater.LegBoundaryTop,
                                             (double)analysis.ExtCellWater.ArmBoundaryTop,
                                             // low
                                             (double)analysis.ExtCellWater.TrunkBoundaryLow,
                                             (double)analysis.ExtCellWater.ArmBoundaryLow,
                                             (double)analysis.ExtCellWater.LegBoundaryLow,
                                             (double)analysis.ExtCellWater.LegBoundaryLow,
                                             (double)analysis.ExtCellWater.ArmBoundaryLow,
                                             #endregion
                                         };

                // Rounds up to the next whole number. For example, a largest input of 24.3 gives a
                // maximum of 25, and an exact 24.0 stays 24.
                BodyWaterAxesMaximum = Math.Ceiling(pointDataBodyWater.Max());
                // Drops the fraction of the smallest input, subtracts one, and never goes below
                // zero. For example, 3.7 gives 2, 1.5 gives 0 (since 1 - 1 is not above zero), and
                // 0.8 gives 0.
                BodyWaterAxesMinimum = Math.Truncate(pointDataBodyWater.Min()) - 1 > 0 ? Math.Truncate(pointDataBodyWater.Min()) - 1 : 0;
            }

            // Edema values are small fractions, so the empty fallback is the range 0 to 1 rather
            // than 0 to 10.
            if (IsEdemaEmpty(analysis))
            {
                EdemaAxesMaximum = 1;
                EdemaAxesMinimum = 0;
            }
            else
            {
                // Edema has one boundary pair for the whole body, not one per segment, so just two
                // boundary entries join the five values.
                var pointDataEdema = new List<double>()
                                      {
                                          // value
                                          (double)analysis.Edema.TrunkValue,
                                          (double)analysis.Edema.ArmRightValue,
                                          (double)analysis.Edema.LegRightValue,
                                          (double)analysis.Edema.LegLeftValue,
                                          (double)analysis.Edema.ArmLeftValue,
                                          #region Boundary Edema
                                          (double)analysis.Edema.BoundaryTop,
                                          (double)analysis.Edema.BoundaryLow
                                          #endregion
                                      };

                // For fractional data, Ceiling usually gives 1. For example, a largest input of
                // 0.39 gives a maximum of 1.0.
                EdemaAxesMaximum = Math.Ceiling(pointDataEdema.Max());
                // Same floor rule as for body water. With inputs below 1, Truncate gives 0, then
                // -1, which is clamped to 0.
                EdemaAxesMinimum = Math.Truncate(pointDataEdema.Min()) - 1 > 0 ? Math.Truncate(pointDataEdema.Min()) - 1 : 0;
            }

            // Total body water also falls back to the range 0 to 1 when all five segment values
            // are zero.
            if (IsTotBodyWaterEmpty(analysis))
            {
                TotBodyWaterAxesMaximum = 1;
                TotBodyWaterAxesMinimum = 0;
            }
            else
            {
                // Values plus per-segment top and low boundaries, with the shared arm and leg
                // boundaries listed once for each side, as in the body-water list.
                var pointDataTotBodyWater = new List<double>()
                                      {
                                          // value
                                          (double)analysis.TotBodyWater.TrunkValue,
                                          (double)analysis.TotBodyWater.ArmRightValue,
                                          (double)analysis.TotBodyWater.LegRightValue,
                                          (double)analysis.TotBodyWater.LegLeftValue,
                                          (double)analysis.TotBodyWater.ArmLeftValue,
                                          // top
                                          (double)analysis.TotBodyWater.TrunkBoundaryTop,
                                          (double)analysis.TotBodyWater.ArmBoundaryTop,
                                          (double)analysis.TotBodyWater.LegBoundaryTop,
                                          (double)analysis.TotBodyWater.LegBoundaryTop,
                                          (double)analysis.TotBodyWater.ArmBoundaryTop,
                                          // low
                                          (double)analysis.TotBodyWater.TrunkBoundaryLow,
                                          (double)analysis.TotBodyWater.ArmBoundaryLow,
                                          (double)analysis.TotBodyWater.LegBoundaryLow,
                                          (double)analysis.TotBodyWater.LegBoundaryLow,
                                          (double)analysis.TotBodyWater.ArmBoundaryLow
                                      };

                // The maximum uses the same ceiling rule as the other charts.
                TotBodyWaterAxesMaximum = Math.Ceiling(pointDataTotBodyWater.Max());
                // Unlike the other two charts, the total-body-water scale always starts at zero,
                // whatever the smallest input is.
                TotBodyWaterAxesMinimum = 0;
            }
        }

        /// <summary>
        /// True only when all ten segment values, five intracellular and five extracellular, are
        /// exactly zero. Boundaries and the headline totals are not checked, so a single non-zero
        /// segment makes the chart count as non-empty.
        /// </summary>
        private bool IsBodyWaterEmpty(Analysis analysis)
        {
            if (analysis.IntCellWater.TrunkValue == 0 &&
                analysis.IntCellWater.ArmRightValue == 0 &&
                analysis.IntCellWater.LegRightValue == 0 &&
                analysis.IntCellWater.LegLeftValue == 0 &&
                analysis.IntCellWater.ArmLeftValue == 0 &&

                analysis.ExtCellWater.TrunkValue == 0 &&
                analysis.ExtCellWater.ArmRightValue == 0 &&
                analysis.ExtCellWater.LegRightValue == 0 &&
                analysis.ExtCellWater.LegLeftValue == 0 &&
                analysis.ExtCellWater.ArmLeftValue == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when all five edema segment values are exactly zero. The edema boundaries are
        /// ignored.
        /// </summary>
        private bool IsEdemaEmpty(Analysis analysis)
        {
            if (analysis.Edema.TrunkValue == 0 &&
                analysis.Edema.ArmRightValue == 0 &&
                analysis.Edema.LegRightValue == 0 &&
                analysis.Edema.LegLeftValue == 0 &&
                analysis.Edema.ArmLeftValue == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when all five total-body-water segment values are exactly zero. The
        /// TotBodyWater.Value headline is not looked at.
        /// </summary>
        private bool IsTotBodyWaterEmpty(Analysis analysis)
        {
            if (analysis.TotBodyWater.TrunkValue == 0 &&
                analysis.TotBodyWater.ArmRightValue == 0 &&
                analysis.TotBodyWater.LegRightValue == 0 &&
                analysis.TotBodyWater.LegLeftValue == 0 &&
                analysis.TotBodyWater.ArmLeftValue == 0)
            {
                return true;
            }

            return false;
        }
        #endregion[메서드]
    }
}
