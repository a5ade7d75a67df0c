/*
 * Runs the three-page goal chart screen, with one chart each for weight, muscle mass and body fat
 * mass. Once the charts are assigned, AddSeries fills each one with a measured line, a flat dashed
 * goal line, a goal Y axis and the shared date labels on X. Setting Labels later redraws the X
 * axis of every chart already assigned. The page methods keep PageIndex between 1 and 3 and
 * refresh the title.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Braledor.Util;
using GalaSoft.MvvmLight;
using LiveCharts;
using LiveCharts.Wpf;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    using Settings = Braledor.Manager.Properties.Settings;

    /// <summary>
    /// 목표 차트(GoalChartView) 화면의 뷰 모델.
    /// 쪽 1 = 체중, 2 = 근육량, 3 = 체지방량 : 각 쪽에 측정값 선과 목표(또는 표준) 점선을 그린다.
    /// </summary>
    public class GoalChartViewModel : ViewModelBase
    {
        private const int FirstPage = 1;
        private const int LastPage = 3;

        private string[] _labels;
        private string _goalTitle;
        private double _goalValue;
        private DateTime _goalDate = DateTime.Today;
        /// <summary>
        /// Starts on the weight page; PageIndex itself has no range check, so only the navigation
        /// methods keep it between FirstPage and LastPage.
        /// </summary>
        private int _pageIndex = FirstPage;

        public CartesianChart WeightChart { get; set; }
        public CartesianChart MuscleMassChart { get; set; }
        public CartesianChart BodyFatMassChart { get; set; }

        /// <summary>X축 날짜 이름 (세 차트 공통)</summary>
        public string[] Labels
        {
            get { return _labels; }
            set
            {
                _labels = value;
                // Charts not yet assigned are skipped, and AddSeries also applies the labels when
                // it fills a chart, so labels and charts can be assigned in either order.
                foreach (var chart in new[] { WeightChart, MuscleMassChart, BodyFatMassChart }.Where(c => c != null))
                {
                    SetAxisX(chart);
                }
                RaisePropertyChanged(nameof(Labels));
            }
        }

        public string GoalTitle { get { return _goalTitle; } set { _goalTitle = value; RaisePropertyChanged(nameof(GoalTitle)); } }
        public double GoalValue { get { return _goalValue; } set { _goalValue = value; RaisePropertyChanged(nameof(GoalValue)); } }
        public DateTime GoalDate { get { return _goalDate; } set { _goalDate = value; RaisePropertyChanged(nameof(GoalDate)); } }

        /// <summary>
        /// Unit setting 1 gives the pound text; any other value gives kilograms.
        /// </summary>
        public static string UnitKgLb => Settings.Default.Unit == 1 ? Resources.Lb : Resources.Kg;

        #region 쪽 넘기기
        public int PageIndex { get { return _pageIndex; } set { _pageIndex = value; RaisePropertyChanged(nameof(PageIndex)); } }

        public string PageTitle
        {
            get
            {
                // Any index other than 2 or 3, out-of-range values included, shows the weight
                // title.
                switch (PageIndex)
                {
                    case 2: return Resources.MuscleMass;
                    case 3: return Resources.BodyFatMass;
                    default: return Resources.Weight;
                }
            }
        }

        public bool IsAvailableNavigatePreviousPage() => PageIndex > FirstPage;

        public bool IsAvailableNavigateNextPage() => PageIndex < LastPage;

        public void NavigatePreviousPage()
        {
            // The title is refreshed even when already on the first page and nothing moves.
            if (IsAvailableNavigatePreviousPage()) PageIndex--;
            PageUpdate();
        }

        public void NavigateNextPage()
        {
            if (IsAvailableNavigateNextPage()) PageIndex++;
            PageUpdate();
        }

        /// <summary>지금 쪽의 제목을 다시 알린다.</summary>
        public void PageUpdate()
        {
            RaisePropertyChanged(nameof(PageTitle));
        }
        #endregion

        /// <summary>
        /// 차트에 측정값 선과 목표 점선을 넣는다. 목표가 없으면(isGoalBlank) 표준값(있으면) 또는 goal 값을 점선으로 쓴다.
        /// </summary>
        public void AddSeries(decimal[] values, bool isGoalBlank, decimal goal, decimal standard, string title, CartesianChart chart)
        {
            if (chart == null || values == null) return;

            // Example: with a goal set, the goal value is used. With no goal and a standard of
            // 62.5, the dashed line sits at 62.5 and is labeled as standard weight. With no goal
            // and a standard of 0, goal is used and the label falls back to title.
            decimal line = !isGoalBlank || standard <= 0 ? goal : standard;
            string goalLabel = !isGoalBlank ? Resources.GoalWeight : standard > 0 ? Resources.StandardWeight : title;
            var lineValues = new ChartValues<double>();
            var goalValues = new ChartValues<double>();
            // The goal series gets one copy of the line value per measured value, so it is drawn
            // flat over the same X positions; an empty values array gives two empty series.
            foreach (decimal value in values)
            {
                lineValues.Add((double)value);
                goalValues.Add((double)line);
            }

            chart.Series = new SeriesCollection
            {
                new LineSeries
                {
                    // The measured series shows each point's value with one decimal place as a
                    // data label.
                    Title = title,
                    Values = lineValues,
                    Stroke = new SolidColorBrush(Color.FromRgb(79, 95, 111)),
                    Fill = Brushes.White,
                    PointGeometrySize = 10,
                    DataLabels = true,
                    LabelPoint = point => point.Y.ToString("F1")
                },
                new LineSeries
                {
                    Title = goalLabel,
                    Values = goalValues,
                    Stroke = new SolidColorBrush(Color.FromRgb(255, 109, 90)),
                    StrokeDashArray = new DoubleCollection { 1, 1, 1, 1 },
                    Fill = Brushes.Transparent,
                    PointGeometrySize = 0
                }
            };

            // Any previous Y axes are removed first; when AxisYGoalLabel returns null, the chart
            // is left with no explicit Y axis.
            chart.AxisY.Clear();
            Axis goalAxis = new AccumulateChartFunctions().AxisYGoalLabel(goalValues, goalLabel, UnitKgLb);
            if (goalAxis != null) chart.AxisY.Add(goalAxis);
            SetAxisX(chart);
        }

        /// <summary>
        /// 팝업용 복사본에서 부른다. 목표 차트는 DataHandler 를 구독하지 않으므로(값은 목록 화면이 넣는다) 풀 것이 없다.
        /// </summary>
        public void Unsubscribe()
        {
        }

        private void SetAxisX(CartesianChart chart)
        {
            // Clearing before adding keeps exactly one X axis; with null labels the chart keeps
            // none.
            chart.AxisX.Clear();
            if (_labels != null) chart.AxisX.Add(new Axis { Labels = _labels });
        }
    }
}
