/*
 * A WPF card that plots accumulated body measurements as a LiveCharts line chart, bound to its own
 * SeriesCollection and Labels. Its label formatters append a unit to each point's Y and, when Z is
 * nonzero, an up or down arrow with the absolute Z as a percent. PopupDialog builds a larger
 * second instance, rebuilds its series through CopySeriesCollection, picks formatters by series
 * title through SetLabelPoint, and shows it in the "RootDialog" DialogHost. The copy is created
 * with UseDialog false, and ClosingEventHandler sets this instance's flag to true when the dialog
 * closes. Arrow keys and Tab are marked handled inside the card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Braledor.Manager.Views.AnalyzePage;
using LiveCharts.Wpf.Charts.Base;
using LiveCharts.Wpf;
using LiveCharts.Definitions.Series;
using LiveCharts;
using LiveCharts.Defaults;
using MaterialDesignThemes.Wpf;
using Braledor.Util;
using System.Windows.Input;
using Braledor.Manager.Views.MainPage;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// CardAccumulateGraph.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CardAccumulateGraph : UserControl
    {
        /// <summary>
        /// Supplies the chart animation speed and builds the goal-label Y axis that
        /// CopySeriesCollection returns.
        /// </summary>
        private AccumulateChartFunctions ChartFunc = new AccumulateChartFunctions();
        /// <summary>
        /// PopupDialog does nothing while this is false; copies shown in the dialog are created
        /// with false.
        /// </summary>
        public bool UseDialog = true;
        public string TitleCumulativeGraphs { get; set; }
        public SeriesCollection SeriesCollection { get; set; }
        public string[] Labels { get; set; }
        /// <summary>
        /// Formatter for values with no unit: only Y is shown and Z is ignored.
        /// </summary>
        public Func<ChartPoint, string> AccumulateChartLabelPointEmptyUnit = delegate (ChartPoint p)
        {
            return p.Y.ToString();
        };

        /// <summary>
        /// Z is shown as a percent change, for example Y=70 and Z=-2.5 give "70", the weight unit,
        /// then "▼ 2.5%"; "#0.##" keeps at most two decimals, and Z=0 gives no arrow. UnitKgLb is
        /// read on each call, so labels follow the current Unit setting.
        /// </summary>
        public Func<ChartPoint, string> AccumulateChartLabelPoint = delegate (ChartPoint p)
        {
            if (p.Z != 0)
                return p.Y.ToString() + UnitKgLb + (p.Z > 0 ? "▲ " + Math.Abs(p.Z).ToString("#0.##") + "%" : "▼ " + Math.Abs(p.Z).ToString("#0.##") + "%");
            else
                return p.Y.ToString() + UnitKgLb;
        };

        /// <summary>
        /// Same pattern as the weight formatter, with the BMI unit resource.
        /// </summary>
        public Func<ChartPoint, string> AccumulateChartLabelPointBMI = delegate (ChartPoint p)
        {
            if (p.Z != 0)
                return p.Y.ToString() + Properties.Resources.BMIUnit + (p.Z > 0 ? "▲ " + Math.Abs(p.Z).ToString("#0.##") + "%" : "▼ " + Math.Abs(p.Z).ToString("#0.##") + "%");
            else
                return p.Y.ToString() + Properties.Resources.BMIUnit;
        };

        /// <summary>
        /// Same pattern with the percent unit resource; the arrow's own "%" is appended after it.
        /// </summary>
        public Func<ChartPoint, string> AccumulateChartLabelPointPercent = delegate (ChartPoint p)
        {
            if (p.Z != 0)
                return p.Y.ToString() + Properties.Resources.PercentUnit + (p.Z > 0 ? "▲ " + Math.Abs(p.Z).ToString("#0.##") + "%" : "▼ " + Math.Abs(p.Z).ToString("#0.##") + "%");
            else
                return p.Y.ToString() + Properties.Resources.PercentUnit;

        };

        /// <summary>
        /// Same pattern with the visceral fat area unit resource.
        /// </summary>
        public Func<ChartPoint, string> AccumulateChartLabelPointVisceralFatAreaUnit = delegate (ChartPoint p)
        {
            if (p.Z != 0)
                return p.Y.ToString() + Properties.Resources.VisceralFatAreaUnit + (p.Z > 0 ? "▲ " + Math.Abs(p.Z).ToString("#0.##") + "%" : "▼ " + Math.Abs(p.Z).ToString("#0.##") + "%");
            else
                return p.Y.ToString() + Properties.Resources.VisceralFatAreaUnit;
        };

        /// <summary>
        /// Same pattern with the metabolic unit resource.
        /// </summary>
        public Func<ChartPoint, string> AccumulateChartLabelPointMetabolicUnit = delegate (ChartPoint p)
        {
            if (p.Z != 0)
                return p.Y.ToString() + Properties.Resources.MetabolicUnit + (p.Z > 0 ? "▲ " + Math.Abs(p.Z).ToString("#0.##") + "%" : "▼ " + Math.Abs(p.Z).ToString("#0.##") + "%");
            else
                return p.Y.ToString() + Properties.Resources.MetabolicUnit;
        };

        /// <summary>
        /// Same pattern with the resource named L.
        /// </summary>
        public Func<ChartPoint, string> AccumulateChartLabelPointBodyWatersUnit = delegate (ChartPoint p)
        {
            if (p.Z != 0)
                return p.Y.ToString() + Properties.Resources.L + (p.Z > 0 ? "▲ " + Math.Abs(p.Z).ToString("#0.##") + "%" : "▼ " + Math.Abs(p.Z).ToString("#0.##") + "%");
            else
                return p.Y.ToString() + Properties.Resources.L;
        };

        public Func<ChartPoint, string> AcuumulateChartGoalLabelPoint = delegate (ChartPoint p)
        {
            return p.Y.ToString() + UnitKgLb;
        };

        public CardAccumulateGraph()
        {
            InitializeComponent();
            SeriesCollection = new SeriesCollection();
            // Binding to itself lets the XAML bind to SeriesCollection, Labels and
            // TitleCumulativeGraphs on this control.
            this.DataContext = this;
            AccumulateLineChart.AnimationsSpeed = ChartFunc.ChartAnimationSpeed;
            // The tooltip has no title or bullets; only the values appear, in bold white on a dark
            // slate background.
            AccumulateLineChart.DataTooltip = new DefaultTooltip
            {
                SelectionMode = LiveCharts.TooltipSelectionMode.SharedYInSeries,
                Background = new SolidColorBrush(Color.FromRgb(79, 95, 111)),
                Foreground = Brushes.White,
                FontWeight = FontWeights.Bold,
                FontSize = 13,
                TitleVisibility = Visibility.Collapsed,
                BulletVisiblity = Visibility.Collapsed
            };
        }

        private void AccumulateLineChart_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        { }

        /// <summary>
        /// Any exception while building or showing the copy is caught and discarded, so the card
        /// itself is left as it was.
        /// </summary>
        private async void PopupDialog()
        {
            try
            {
                if (UseDialog == true)
                {
                    CardAccumulateGraph copyGraph = new CardAccumulateGraph();
                    // The copy is 100 units wider and taller than this card's rendered size.
                    copyGraph.Width = this.ActualWidth + 100;
                    copyGraph.Height = this.ActualHeight + 100;
                    // With false, the copy cannot open a nested dialog of its own.
                    copyGraph.UseDialog = false;
                    copyGraph.TitleGrid.Visibility = Visibility.Visible;
                    copyGraph.TitleCumulativeGraphs = TitleCumulativeGraphs;
                    // The result holds the new SeriesCollection at index 0 and, at index 1, a goal
                    // axis or null when no dashed series exists.
                    List<object> copyChart = CopySeriesCollection(SeriesCollection, AccumulateLineChart.AxisY.ElementAt(0));
                    copyGraph.SeriesCollection = copyChart.ElementAt(0) as SeriesCollection;
                    if (copyChart.ElementAt(1) != null) copyGraph.AccumulateLineChart.AxisY.Add(copyChart.ElementAt(1) as Axis);
                    // The same Labels array is assigned to the copy, not a duplicate.
                    copyGraph.Labels = Labels;

                    // Awaits until the dialog closes; ClosingEventHandler runs on closing.
                    var result = await DialogHost.Show(copyGraph, "RootDialog", ClosingEventHandler);
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets this card's UseDialog to true when its dialog closes.
        /// </summary>
        private void ClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            UseDialog = true;
        }

        /// <summary>
        /// Builds new LineSeries objects with new value collections, so the copy does not hold the
        /// original ChartValues instances. Each element is treated as a LineSeries: one with no
        /// StrokeDashArray is taken as measurement data, one with a dash array as a goal line. A
        /// null baseCollection yields an empty collection and a null axis.
        /// </summary>
        private List<object> CopySeriesCollection(SeriesCollection baseCollection, Axis axis)
        {
            SeriesCollection copyCollection = new SeriesCollection();
            Axis returnAxis = null;
   
            if (!object.ReferenceEquals(baseCollection, null))
            {
                foreach (var column in baseCollection)
                {
                    ChartValues<XyzPoint> copyValues = new ChartValues<XyzPoint>();
                    ChartValues<double> copyGoalValues = new ChartValues<double>();
                    // The dash array is what separates goal lines from measurement lines.
                    if (object.ReferenceEquals((column as LineSeries).StrokeDashArray, null))
                    {
                        foreach (var value in column.Values)
                        {
                            // Measurement values must be XyzPoint; any other type throws here and
                            // is discarded by PopupDialog's catch.
                            copyValues.Add((XyzPoint)value);
                        }

                        // Data labels are off for series titled with the extracellular or
                        // intracellular water resource strings, and on for all others.
                        var lineSeries = new LineSeries
                        {
                            Title = (column as LineSeries).Title,
                            Values = copyValues,
                            Stroke = (column as LineSeries).Stroke,
                            StrokeThickness = 2,
                            Fill = (column as LineSeries).Fill,
                            PointGeometrySize = 16,
                            DataLabels = !((column as LineSeries).Title.Equals(Properties.Resources.ExtracellularWater) || (column as LineSeries).Title.Equals(Properties.Resources.IntracellularWater)) ? true : false,
                            LabelPoint = SetLabelPoint((column as LineSeries).Title)
                        };

                        copyCollection.Add(lineSeries);
                    }
                    else
                    {
                        foreach (var value in column.Values)
                        {
                            // Goal values must be plain doubles.
                            copyGoalValues.Add((double)value);
                        }

                        // Goal lines are drawn dotted in a fixed coral color with no point markers
                        // and a transparent fill.
                        var lineSeries = new LineSeries
                        {
                            Title = (column as LineSeries).Title,
                            Values = copyGoalValues,
                            Stroke = new SolidColorBrush(Color.FromRgb(255, 109, 90)),
                            StrokeThickness = 2,
                            StrokeDashArray = new DoubleCollection() { 1, 1, 1, 1 },
                            Fill = Brushes.Transparent,
                            PointGeometrySize = 0,
                            DataLabels = true
                        };

                        // Goal labels always carry the weight unit.
                        lineSeries.LabelPoint = delegate (ChartPoint p)
                        {
                            return p.Y.ToString() + UnitKgLb;
                        };

                        copyCollection.Add(lineSeries);

                        // The text before the first ':' in the source axis's first section label
                        // becomes the goal title, so "Goal: 70" passes "Goal". If several dashed
                        // series exist, the axis from the last one is returned.
                        var goalSection = axis.Sections.ElementAt(0);
                        returnAxis = ChartFunc.AxisYGoalLabel(copyGoalValues, goalSection.Label.Split(':')[0], UnitKgLb);
                    }
                }
            }

            return new List<object>() { copyCollection, returnAxis };
        }
        /// <summary>
        /// Matching is exact and case-sensitive on the series title; any title not listed falls
        /// back to the weight formatter.
        /// </summary>
        private Func<ChartPoint, string> SetLabelPoint(string title)
        {
            switch (title)
            {
                case "bodymassindex": { return AccumulateChartLabelPointBMI; }
                case "meta": case "dailycaloricrequirement": case "basalmetabolicrate": { return AccumulateChartLabelPointMetabolicUnit; }
                case "bodyfatrate": { return AccumulateChartLabelPointPercent; }
                case "weight": case "musclemass": case "bodyfatmass": { return AccumulateChartLabelPoint; }
                case "waisthipratio": case "edema": { return AccumulateChartLabelPointEmptyUnit; }
                case "visceralfatarea": { return AccumulateChartLabelPointVisceralFatAreaUnit; }
                case "totalbodywater": case "intracellularwater": case "extracellularwater": { return AccumulateChartLabelPointBodyWatersUnit; }
                default: { return AccumulateChartLabelPoint; }
            }
        }

        /// <summary>
        /// Static so the instance field initializers of the formatter delegates can use it. A Unit
        /// setting of 1 selects pounds; any other value selects kilograms.
        /// </summary>
        public static string UnitKgLb
        {
            get
            {
                return Properties.Settings.Default.Unit == 1 ? Properties.Resources.Lb : Properties.Resources.Kg;
            }
        }

        /// <summary>
        /// Left, Up, Right and Down are consecutive Key values, so the range covers the four arrow
        /// keys; with Tab they are marked handled, so later handlers skip them.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key >= Key.Left && e.Key <= Key.Down) || e.Key == Key.Tab)
                e.Handled = true;
        }
    }
}
