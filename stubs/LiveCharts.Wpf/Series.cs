// Stand-in for LiveCharts.Wpf 0.9 LineSeries and DefaultTooltip: they keep what the program sets on them;
// the stand-in chart draws a LineSeries, and shows no tooltip.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Definitions.Series;

namespace LiveCharts.Wpf
{
    public class LineSeries : ISeriesView
    {
        public string Title { get; set; }
        public IChartValues Values { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; } = 2;
        public DoubleCollection StrokeDashArray { get; set; }
        public Brush Fill { get; set; }
        public double PointGeometrySize { get; set; } = 8;
        public bool DataLabels { get; set; }
        public Func<ChartPoint, string> LabelPoint { get; set; }
    }

    public class DefaultTooltip : UserControl
    {
        public TooltipSelectionMode SelectionMode { get; set; }
        public Visibility TitleVisibility { get; set; }
        public Visibility BulletVisiblity { get; set; }
    }
}
