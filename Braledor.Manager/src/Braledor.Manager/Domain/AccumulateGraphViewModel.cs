using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Braledor.Api;
using Braledor.Api.Model;
using GalaSoft.MvvmLight;
using LiveCharts;
using LiveCharts.Wpf;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;

    /// <summary>
    /// 누적(경과) 그래프 탭의 뷰 모델: 회원의 측정 이력(Analysis.Activities)에서 고른 항목의 선 그래프를 만든다.
    /// 체중(WeightCheckBox)은 이력의 값으로, TBW/LBM(TbwLbmCheckBox, UFC), 체수분, 세포외수분비, 내장지방률은 측정마다 읽은 결과로 그린다.
    /// </summary>
    public class AccumulateGraphViewModel : ViewModelBase
    {
        /// <summary>그래프에 넣는 최근 측정 수</summary>
        private const int MaxPoints = 10;

        private Analysis _analysis;
        private List<Activity> _activities = new List<Activity>();
        private bool _weightCheckBox = true;
        private bool _tbwLbmCheckBox;
        private bool _bodyWaterCheckBox;
        private bool _extraCellularWaterRateCheckBox;
        private bool _visceralFatRatioCheckBox;
        private SeriesCollection _seriesCollection = new SeriesCollection();
        private string[] _labels = new string[0];
        private string _graphVfaViewCommentString = string.Empty;
        private string _graphIcwEcwViewCommentString = string.Empty;
        private string _graphEdemaViewCommentString = string.Empty;
        private string _bodyWaterCheckBoxTitle = Resources.BodyWater;
        private string _extraCellularWaterRateCheckBoxTitle = Resources.ExtraCellularWaterRate;
        private Visibility _visibilityUFCTbwLbm = Visibility.Collapsed;
        private Visibility _visibilityVisceralFatRatio = Visibility.Visible;
        private Visibility _visibilityVisceralFatRatioGridColumn = Visibility.Visible;

        public Dispatcher Dispatcher { get; set; }

        /// <summary>방금 측정을 받은 경우: 같은 측정이라도 이력을 다시 읽는다.</summary>
        public bool IsReceivedData { get; set; }

        public Member Member { get; set; }

        public Analysis Analysis
        {
            get { return _analysis; }
            set
            {
                // A null assignment is ignored, so the previous analysis and graph stay in place.
                if (value == null) return;
                // Computed before _analysis is overwritten; the same member and STDDATE means the
                // history is already loaded.
                bool isSame = _analysis != null && _analysis.MEMBERID == value.MEMBERID && _analysis.STDDATE == value.STDDATE;
                _analysis = value;
                // A fresh measurement forces a reload even for the same key; the flag is cleared
                // so each receipt causes only one reload.
                if (isSame && !IsReceivedData) return;
                IsReceivedData = false;

                LoadActivities();
                UpdateSeries();
            }
        }

        #region 그래프
        public SeriesCollection SeriesCollection
        {
            get { return _seriesCollection; }
            private set { _seriesCollection = value; RaisePropertyChanged(nameof(SeriesCollection)); }
        }

        public string[] Labels
        {
            get { return _labels; }
            private set { _labels = value; RaisePropertyChanged(nameof(Labels)); }
        }

        public bool WeightCheckBox
        {
            get { return _weightCheckBox; }
            set
            {
                _weightCheckBox = value;
                RaisePropertyChanged(nameof(WeightCheckBox));
                // 다시 켜면 (GetReloadWeightGraph: 회원 정보가 바뀐 뒤) 이력을 다시 읽는다
                if (value && _analysis != null) LoadActivities();
                UpdateSeries();
            }
        }

        public bool TbwLbmCheckBox
        {
            get { return _tbwLbmCheckBox; }
            set { _tbwLbmCheckBox = value; RaisePropertyChanged(nameof(TbwLbmCheckBox)); UpdateSeries(); }
        }

        public bool BodyWaterCheckBox
        {
            get { return _bodyWaterCheckBox; }
            set { _bodyWaterCheckBox = value; RaisePropertyChanged(nameof(BodyWaterCheckBox)); UpdateSeries(); }
        }

        public bool ExtraCellularWaterRateCheckBox
        {
            get { return _extraCellularWaterRateCheckBox; }
            set { _extraCellularWaterRateCheckBox = value; RaisePropertyChanged(nameof(ExtraCellularWaterRateCheckBox)); UpdateSeries(); }
        }

        public bool VisceralFatRatioCheckBox
        {
            get { return _visceralFatRatioCheckBox; }
            set { _visceralFatRatioCheckBox = value; RaisePropertyChanged(nameof(VisceralFatRatioCheckBox)); UpdateSeries(); }
        }

        /// <summary>회원의 측정 이력 중 지금 측정까지의 최근 MaxPoints 개 (오래된 것부터)</summary>
        private void LoadActivities()
        {
            // Cleared before the request, so any failure leaves an empty graph rather than the
            // previous member's points.
            _activities = new List<Activity>();
            try
            {
                BraledorApi api = ((App)Application.Current).BraledorRestClient;
                var response = api.Analysis.Activities(_analysis.MEMBERID, null);
                // A non-OK status or a missing list returns with no points and logs nothing.
                if (response.StatusCode != HttpStatusCode.OK || response.Data?.ActivityList == null) return;

                // Ordinal string order is chronological only while StdDate keeps one fixed-width
                // digit format; measurements later than the shown one are dropped.
                _activities = response.Data.ActivityList
                    .Where(a => string.CompareOrdinal(a.StdDate, _analysis.STDDATE) <= 0)
                    .OrderBy(a => a.StdDate)
                    .ToList();
                // Keeps the newest MaxPoints, e.g. 14 entries skip the oldest 4.
                if (_activities.Count > MaxPoints) _activities = _activities.Skip(_activities.Count - MaxPoints).ToList();
            }
            catch (Exception ex)
            {
                Braledor.Io.Logger.Instance.WriteLogInfo("AccumulateGraphViewModel-LoadActivities", ex.ToString());
            }
        }

        private void UpdateSeries()
        {
            if (_analysis == null) return;

            var series = new SeriesCollection();
            if (_weightCheckBox)
            {
                series.Add(NewLine(Resources.Weight, _activities.Select(a => (double)a.Weight), Color.FromRgb(79, 95, 111)));
            }
            // One Find request per activity, run in sequence on the calling thread, so there are
            // up to MaxPoints round trips per redraw; toggling any of these boxes repeats them.
            if (_tbwLbmCheckBox || _bodyWaterCheckBox || _extraCellularWaterRateCheckBox || _visceralFatRatioCheckBox)
            {
                BraledorApi api = ((App)Application.Current).BraledorRestClient;
                var analyses = new List<Analysis>();
                foreach (Activity activity in _activities)
                {
                    var response = api.Analysis.Find(activity.MemberId, activity.StdDate);
                    // A failed lookup adds null so every series stays index-aligned with
                    // _activities and the labels.
                    analyses.Add(response.StatusCode == HttpStatusCode.OK ? response.Data : null);
                }
                if (_tbwLbmCheckBox)
                    series.Add(NewLine(Resources.UFC_TBWLBMUnit, analyses.Select(a => a?.TbwLbm != null ? (double)a.TbwLbm.Value : 0), Color.FromRgb(0, 150, 136)));
                if (_bodyWaterCheckBox)
                    series.Add(NewLine(_bodyWaterCheckBoxTitle, analyses.Select(a => a?.TotBodyWater != null ? (double)a.TotBodyWater.Value : 0), Color.FromRgb(33, 150, 243)));
                if (_extraCellularWaterRateCheckBox)
                    series.Add(NewLine(_extraCellularWaterRateCheckBoxTitle, analyses.Select(a => a?.Edema != null ? (double)a.Edema.Value : 0), Color.FromRgb(103, 58, 183), "0.000"));
                if (_visceralFatRatioCheckBox)
                    series.Add(NewLine(Resources.VisceralFatRatio, analyses.Select(a => a?.VisFatRatio != null ? (double)a.VisFatRatio.Value : 0), Color.FromRgb(244, 67, 54), "0.00"));
            }

            // Drops the first two characters and keeps the next six, e.g. "ABCDEFGHIJ" gives
            // "CDEFGH"; strings shorter than 8 are shown whole.
            string[] labels = _activities.Select(a => a.AnalysisDate.Length >= 8 ? a.AnalysisDate.Substring(2, 6) : a.AnalysisDate).ToArray();
            // Series are built on the calling thread but published on the dispatcher thread;
            // Invoke blocks until the UI has taken them.
            if (Dispatcher != null && !Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => { SeriesCollection = series; Labels = labels; });
            }
            else
            {
                SeriesCollection = series;
                Labels = labels;
            }
        }

        /// <summary>
        /// Data labels use format, "0.#" by default, e.g. 61.24 shows as "61.2" and 60 as "60".
        /// </summary>
        private static LineSeries NewLine(string title, IEnumerable<double> values, Color color, string format = "0.#")
        {
            var chartValues = new ChartValues<double>();
            foreach (double value in values) chartValues.Add(value);
            return new LineSeries
            {
                Title = title,
                Values = chartValues,
                Stroke = new SolidColorBrush(color),
                Fill = Brushes.White,
                PointGeometrySize = 10,
                DataLabels = true,
                LabelPoint = point => point.Y.ToString(format)
            };
        }
        #endregion

        #region 화면 문구와 표시
        public string GraphVfaViewCommentString { get { return _graphVfaViewCommentString; } set { _graphVfaViewCommentString = value; RaisePropertyChanged(nameof(GraphVfaViewCommentString)); } }
        public string GraphIcwEcwViewCommentString { get { return _graphIcwEcwViewCommentString; } set { _graphIcwEcwViewCommentString = value; RaisePropertyChanged(nameof(GraphIcwEcwViewCommentString)); } }
        public string GraphEdemaViewCommentString { get { return _graphEdemaViewCommentString; } set { _graphEdemaViewCommentString = value; RaisePropertyChanged(nameof(GraphEdemaViewCommentString)); } }
        public string BodyWaterCheckBoxTitle { get { return _bodyWaterCheckBoxTitle; } set { _bodyWaterCheckBoxTitle = value; RaisePropertyChanged(nameof(BodyWaterCheckBoxTitle)); } }
        public string ExtraCellularWaterRateCheckBoxTitle { get { return _extraCellularWaterRateCheckBoxTitle; } set { _extraCellularWaterRateCheckBoxTitle = value; RaisePropertyChanged(nameof(ExtraCellularWaterRateCheckBoxTitle)); } }
        public Visibility VisibilityUFCTbwLbm { get { return _visibilityUFCTbwLbm; } set { _visibilityUFCTbwLbm = value; RaisePropertyChanged(nameof(VisibilityUFCTbwLbm)); } }
        public Visibility VisibilityVisceralFatRatio { get { return _visibilityVisceralFatRatio; } set { _visibilityVisceralFatRatio = value; RaisePropertyChanged(nameof(VisibilityVisceralFatRatio)); } }
        public Visibility VisibilityVisceralFatRatioGridColumn { get { return _visibilityVisceralFatRatioGridColumn; } set { _visibilityVisceralFatRatioGridColumn = value; RaisePropertyChanged(nameof(VisibilityVisceralFatRatioGridColumn)); } }
        #endregion

        /// <summary>
        /// With _analysis null, the next Analysis assignment is never treated as the same
        /// measurement, so it always reloads.
        /// </summary>
        public override void Cleanup()
        {
            _analysis = null;
            _activities = new List<Activity>();
            base.Cleanup();
        }
    }
}
