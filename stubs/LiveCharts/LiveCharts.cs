// Stand-in for the LiveCharts 0.9 core assembly (LiveCharts.dll, the fork with XyzPoint and ChartPoint.Z):
// the chart data types the program fills. They hold their values; drawing is LiveCharts.Wpf's part.
using System.Collections;
using System.Collections.ObjectModel;
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    /// <summary>Values of one series, in order.</summary>
    public interface IChartValues : IEnumerable { }

    /// <summary>
    /// This stub derives from ObservableCollection; LiveCharts' ChartValues derives from its own
    /// NoisyCollection.
    /// </summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues { }

    /// <summary>The series a chart shows.</summary>
    public class SeriesCollection : ObservableCollection<ISeriesView> { }

    /// <summary>A point as handed to a label formatter: Y is the value, Z the third coordinate (XyzPoint.Z).</summary>
    public class ChartPoint
    {
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public enum TooltipSelectionMode
    {
        Auto,
        SharedYInSeries
    }
}

namespace LiveCharts.Definitions.Series
{
    public interface ISeriesView
    {
        IChartValues Values { get; set; }
    }
}

namespace LiveCharts.Defaults
{
    /// <summary>
    /// A point with X, Y and Z; the 5-argument form also keeps the low and top values of the range it lies in.
    /// </summary>
    public class XyzPoint
    {
        public XyzPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public XyzPoint(double x, double y, double z, double lowValue, double topValue) : this(x, y, z)
        {
            LowValue = lowValue;
            TopValue = topValue;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double LowValue { get; set; }
        public double TopValue { get; set; }
    }
}
