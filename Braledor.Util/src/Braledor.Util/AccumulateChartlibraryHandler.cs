/*
 * Builds LiveCharts pieces for accumulation charts. One piece is a Y axis whose single section
 * marks the largest data value with a styled label. The other is a set of points whose weight is
 * the percentage by which a value differs from a standard. CustomBarLine only groups a bar's
 * value, color and boundary, and none of the shown methods read it.
 */
using System;
using System.Linq;

using Braledor.Api.Model;

using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;

namespace Braledor.Util
{
    public class CustomBarLine
    {
        public double BarValue { get; set; }
        public System.Windows.Media.Color BarColor { get; set; }
        public Boundary Boundary { get; set; }
    }
    public class AccumulateChartFunctions
    {
        public TimeSpan ChartAnimationSpeed = TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// 데이터값들의 최대값 위치에 목표 레이블을 표시하는 Y축을 생성합니다.
        /// </summary>
        /// <param name="values">차트에 표시할 데이터값들</param>
        /// <param name="labelString">레이블명</param>
        /// <param name="unit">단위명</param>
        /// <returns>Y축</returns>
        public Axis AxisYGoalLabel(ChartValues<double> values, string labelString, string unit)
        {
            // Null or empty values return null instead of an axis, so callers must handle a
            // missing axis. Otherwise the section spans Max to Max, a zero-height band with
            // transparent stroke and fill, so only its label shows. For example, values {3, 7.26}
            // with label "Goal" and unit "kg" give "Goal:7.3kg" at y = 7.26, using the current
            // culture's decimal mark.
            if (values != null && values.Count > 0)
            {
                AxisSection goalSection = new AxisSection
                {
                    Label = labelString + ":" + values.Max().ToString("F1") + unit,
                    FromValue = values.Max(),
                    ToValue = values.Max(),
                    Stroke = System.Windows.Media.Brushes.Transparent,
                    Fill = System.Windows.Media.Brushes.Transparent
                };

                goalSection.LabelTextBlock.Margin = new System.Windows.Thickness(0, 10, 0, 0);
                goalSection.LabelTextBlock.Padding = new System.Windows.Thickness(5);
                goalSection.LabelTextBlock.FontSize = 14;
                goalSection.LabelTextBlock.Foreground = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Colors.White);
                goalSection.LabelTextBlock.FontWeight = System.Windows.FontWeights.Bold;
                goalSection.LabelTextBlock.Background = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromRgb(255, 109, 90));

                Axis yAxis = new Axis
                {
                    Sections = new SectionsCollection { goalSection },
                    Separator = new Separator()
                };

                return yAxis;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The weight is the percentage difference from the standard. Value 120 with standard 100
        /// gives 120/100*100-100 = 20, and value 80 gives -20. The ratio is cast to float before
        /// scaling.
        /// </summary>
        public XyzPoint DiffPercentage(double index, double value, double standard)
        {
            float res = (float)(value / standard) * 100 - 100f;
            return new XyzPoint(index, value, res);
        }

        public XyzPoint DiffRange(double index, double value, double standard, double lowValue, double topValue)
        {
            float res = 0;

            // Only a positive standard yields a percentage. A zero or negative standard leaves the
            // weight at 0, while lowValue and topValue are still passed to the point.
            if (standard > 0.0)
            {
                res = (float)(value / standard) * 100 - 100f;
            }
            else
            {
                res = 0; // 0일때는 하맂 표출안하게 한다.
            }
            return new XyzPoint(index, value, res, lowValue, topValue);
        }
    }
}
