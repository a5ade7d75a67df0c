// Stand-in for LiveCharts.Wpf 0.9 (CartesianChart and its base Chart): a renderer. It keeps the series and
// axes it is given and draws each LineSeries as a plain polyline (with its data labels) over the control's area;
// no animation, tooltip, legend or axis drawing.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf.Charts.Base;

[assembly: XmlnsDefinition("http://lvcharts.net/lvc", "LiveCharts.Wpf")]

namespace LiveCharts.Wpf.Charts.Base
{
    /// <summary>
    /// Rescales every LineSeries on each render: the Y range runs from the lowest to the highest
    /// value across all series, and point i sits in the middle of slot i, each slot being
    /// ActualWidth divided by the longest series' count (300 wide with 3 points gives x = 50, 150,
    /// 250).
    /// </summary>
    public abstract class Chart : Control
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            nameof(Series), typeof(SeriesCollection), typeof(Chart),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, (d, e) =>
            {
                var series = e.NewValue as SeriesCollection;
                if (series != null) series.CollectionChanged += (s, a) => ((Chart)d).InvalidateVisual();
            }));

        protected Chart()
        {
            // axes are logical children, so that they take the DataContext (the Labels binding)
            AxisX.CollectionChanged += (s, e) => { foreach (Axis axis in e.NewItems ?? new Axis[0]) AddLogicalChild(axis); };
            AxisY.CollectionChanged += (s, e) => { foreach (Axis axis in e.NewItems ?? new Axis[0]) AddLogicalChild(axis); };
        }

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        public AxesCollection AxisX { get; } = new AxesCollection();
        public AxesCollection AxisY { get; } = new AxesCollection();
        /// <summary>
        /// Kept but never read in this stub, so nothing animates; in LiveCharts it sets how long
        /// chart animations take.
        /// </summary>
        public TimeSpan AnimationsSpeed { get; set; }
        public UserControl DataTooltip { get; set; }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            var lines = (Series ?? new SeriesCollection()).OfType<LineSeries>().Where(s => s.Values != null)
                .Select(s => new { Series = s, Points = s.Values.Cast<object>().Select(ToPoint).ToList() })
                .Where(l => l.Points.Count > 0).ToList();
            if (lines.Count == 0 || ActualWidth <= 0 || ActualHeight <= 0) return;

            double min = lines.Min(l => l.Points.Min(p => p.Y)), max = lines.Max(l => l.Points.Max(p => p.Y));
            int count = lines.Max(l => l.Points.Count);
            double stepX = ActualWidth / count, spanY = max > min ? max - min : 1;
            Func<int, ChartPoint, Point> place = (i, p) => new Point(stepX * (i + 0.5), (ActualHeight - 20) * (1 - (p.Y - min) / spanY) + 15);

            foreach (var line in lines)
            {
                var pen = new Pen(line.Series.Stroke ?? Brushes.Gray, line.Series.StrokeThickness);
                if (line.Series.StrokeDashArray != null) pen.DashStyle = new DashStyle(line.Series.StrokeDashArray, 0);
                for (int i = 0; i < line.Points.Count; i++)
                {
                    Point at = place(i, line.Points[i]);
                    if (i > 0) dc.DrawLine(pen, place(i - 1, line.Points[i - 1]), at);
                    if (line.Series.PointGeometrySize > 0) dc.DrawEllipse(line.Series.Fill, pen, at, line.Series.PointGeometrySize / 2, line.Series.PointGeometrySize / 2);
                    if (line.Series.DataLabels)
                    {
                        string text = line.Series.LabelPoint != null ? line.Series.LabelPoint(line.Points[i]) : line.Points[i].Y.ToString();
                        var label = new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                            new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground ?? Brushes.Black,
                            VisualTreeHelper.GetDpi(this).PixelsPerDip);
                        dc.DrawText(label, new Point(at.X - label.Width / 2, at.Y - label.Height - 4));
                    }
                }
            }
        }

        private static ChartPoint ToPoint(object value)
        {
            var xyz = value as XyzPoint;
            return xyz != null ? new ChartPoint { Y = xyz.Y, Z = xyz.Z } : new ChartPoint { Y = Convert.ToDouble(value) };
        }
    }
}

namespace LiveCharts.Wpf
{
    public class CartesianChart : Chart { }

    public class AxesCollection : ObservableCollection<Axis> { }
}
