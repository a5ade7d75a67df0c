/*
 * Holds the view models for every section of an analysis result screen and passes one selected
 * Analysis on to all of them. LoadAnalyzeContents has to run first, because it creates the child
 * view models that the CurrentAnalysis setter and the getters rely on. The CurrentAnalysis setter
 * attaches the current Member to the analysis and hands the analysis to each child. It also passes
 * the received-data flag, the member and the dispatcher to the accumulate graph, and refreshes the
 * bound machine code and member name. GetReloadWeightGraph re-applies the graph's weight check box
 * so the graph can be redrawn.
 */
using System;
using System.Windows.Threading;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Util;

namespace Braledor.Manager.Domain
{
    class AnalyzeViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        private System.Collections.ObjectModel.ObservableCollection<Analysis> _analysisCollection = new System.Collections.ObjectModel.ObservableCollection<Analysis>();

        /// <summary>
        /// Only replaced after the incoming analysis has had its Member set, so a null value never
        /// gets stored here.
        /// </summary>
        private Analysis _currentAnalysis;

        private string _memberName;
        private string _machineCode;
        private string _machineName;
        private bool _isQrcode;

        private ComprehensiveEvaluationViewModel _comprehensiveEvaluation;
        private SkeletalMuscleBodyFatObesityAnalysisViewModel _skeletalMuscleBodyFatObesityAnalysis;
        private SkeletalMuscleBodyFatObesityAnalysisUFCViewModel _skeletalMuscleBodyFatObesityAnalysisUFC;
        private SkeletalMuscleBodyFatObesityAnalysisColorViewModel _skeletalMuscleBodyFatObesityAnalysisColor;
        private BodyCompositionViewModel _bodyComposition;
        private VisceralFatViewModel _visceralFat;
        private PartMuscleBodyFatViewModel _partMuscleBodyFat;
        private BodyWaterViewModel _bodyWater;
        private BloodPressureViewModel _bloodPressure;
        private ChildGrowthViewModel _childGrowth;
        private AccumulateGraphViewModel _accumulateGraph;
        private ResultSheetViewModel _resultSheet;

        private FoodJapanViewModel _FoodJapanViewModel;
        private FoodKoreaViewModel _FoodKoreaViewModel;


        /// <summary>
        /// Creates a fresh set of child view models and replaces any earlier ones. Until this runs,
        /// every child field is null, and the CurrentAnalysis setter fails inside its try blocks,
        /// where the failure is only logged.
        /// </summary>
        public void LoadAnalyzeContents()
        {
            _comprehensiveEvaluation = new ComprehensiveEvaluationViewModel();
            _skeletalMuscleBodyFatObesityAnalysis = new SkeletalMuscleBodyFatObesityAnalysisViewModel();
            _skeletalMuscleBodyFatObesityAnalysisUFC = new SkeletalMuscleBodyFatObesityAnalysisUFCViewModel();
            _skeletalMuscleBodyFatObesityAnalysisColor = new SkeletalMuscleBodyFatObesityAnalysisColorViewModel();
            _bodyComposition = new BodyCompositionViewModel();
            _visceralFat = new VisceralFatViewModel();
            _partMuscleBodyFat = new PartMuscleBodyFatViewModel();
            _bodyWater = new BodyWaterViewModel();
            _bloodPressure = new BloodPressureViewModel();
            _childGrowth = new ChildGrowthViewModel();
            _accumulateGraph = new AccumulateGraphViewModel();
            _resultSheet = new ResultSheetViewModel();

            //食品画面
            _FoodJapanViewModel = new FoodJapanViewModel();
            _FoodKoreaViewModel = new FoodKoreaViewModel();
        }


        /// <summary>
        /// Not used by this class itself; the CurrentAnalysis setter copies it to the accumulate
        /// graph each time an analysis is selected.
        /// </summary>
        public Dispatcher Dispatcher { get; set; }

        /// <summary>二次元コード取得フラグ通知プロパティ
        /// 
        /// 二次元コード取得フラグを設定
        /// </summary>
        public bool IsQrcode
        {
            get { return _isQrcode; }
            set
            {
                _isQrcode = value;
                RaisePropertyChanged("IsQrcode");
            }
        }
        /// <summary>GetReceivedData取得フラグ通知プロパティ
        /// 
        /// Analysisを切り替わったら、trueを設定 
        /// </summary>
        public bool IsReceivedData { get; set;}

        /// <summary>最新の診断結果通知プロパティ
        /// 
        /// CollectionからdateTimeで取得した結果を設定する。
        /// </summary>
        public Analysis CurrentAnalysis
        {
            get { return this._currentAnalysis; }
            set
            {
                // The setter is split into three try blocks, so a failure in one part is logged
                // and does not stop the food screens or the header fields from updating.
                try
                {

                    // A null value throws here, before anything is stored. The exception is logged
                    // and the previous analysis stays current, while the later blocks still run
                    // with null.
                    value.Member = this.Member;
                    this._currentAnalysis = value;

                    Braledor.Util.Common.LanguageCodeFromApVersion(_currentAnalysis.Machine.ApVersion, Braledor.Manager.Properties.Settings.Default.LanguageTag);

                    // Every section view model gets the same Analysis instance, so they all show
                    // one measurement.
                    this._comprehensiveEvaluation.Analysis = value;
                    this._skeletalMuscleBodyFatObesityAnalysis.Analysis = value;
                    this._skeletalMuscleBodyFatObesityAnalysisUFC.Analysis = value;
                    this._skeletalMuscleBodyFatObesityAnalysisColor.Analysis = value;
                    this._bodyComposition.Analysis = value;
                    this._visceralFat.Analysis = value;
                    this._partMuscleBodyFat.Analysis = value;
                    this._bodyWater.Analysis = value;
                    this._bloodPressure.Analysis = value;
                    this._childGrowth.Analysis = value;
                    // The flag applies to one switch only. It is copied to the graph and then
                    // cleared, so the next analysis is treated as not received unless
                    // IsReceivedData is set to true again before it.
                    this._accumulateGraph.IsReceivedData = IsReceivedData; //データ通信対応 IsReceivedDataをAccumulateGraphViewModelに持たしたい為にしています。。。
                    IsReceivedData = false;
                    this._accumulateGraph.Member = this.Member;
                    this._accumulateGraph.Analysis = value;
                    this._accumulateGraph.Dispatcher = this.Dispatcher;
                }
                catch (Exception ex)
                {
                    Braledor.Io.Logger.Instance.WriteLogInfo("AnalyzeViewModel-CurrentAnalysis 1", ex.ToString());
                }

                //日本・韓国用食品画面可否による分岐
                try
                {
                    // Only the ja-JP and ko-KR language tags pass the analysis to the two food
                    // view models. Under any other tag both keep whatever analysis they had
                    // before. Both branches update both food view models alike.
                    if (Braledor.Manager.Properties.Settings.Default.LanguageTag == "ja-JP")
                    {
                        this._FoodJapanViewModel.Analysis = value;
                        this._FoodKoreaViewModel.Analysis = value;
                    }
                    else if (Braledor.Manager.Properties.Settings.Default.LanguageTag == "ko-KR")
                    {
                        this._FoodJapanViewModel.Analysis = value;
                        this._FoodKoreaViewModel.Analysis = value;
                    }
                }
                catch (Exception ex)
                {
                    Braledor.Io.Logger.Instance.WriteLogInfo("AnalyzeViewModel-CurrentAnalysis 2", ex.ToString());
                }

                try
                {
                    // This guard skips the header update for a null value, but a null Machine or
                    // Member still throws and is logged.
                    if (value != null)
                    {
                        this.MachineCode = value.Machine.MachineCode;
                        this._resultSheet.Machine = value.Machine;
                        this._resultSheet.PrintFormat = value.PrintFormat;
                        // Comes from the Member property, which must be set before
                        // CurrentAnalysis; otherwise this line throws and MemberName keeps its old
                        // text.
                        this.MemberName = this.Member.Name;
                    }
                }
                catch (Exception ex)
                {
                    Braledor.Io.Logger.Instance.WriteLogInfo("AnalyzeViewModel-CurrentAnalysis 3", ex.ToString());
                }
            }
        }

        /// <summary>
        /// Plain auto-property that raises no change notification. The CurrentAnalysis setter reads
        /// it, so it has to be assigned before an analysis is selected.
        /// </summary>
        public Member Member { get; set; }

        /// <summary>会員氏名通知プロパティ
        /// 
        /// 会員の氏名を取得または設定する。
        /// </summary>
        public string MemberName
        {
            get { return this._memberName; }
            set
            {
                // Raises a change whenever the stored name is null or differs from the new value.
                // For example, going from "A" to "B" raises; "A" to "A" does not; and null to null
                // still raises, because of the null check.
                if(null == this._memberName || false == this._memberName.Equals(value))
                {
                    this._memberName = value;
                    this.RaisePropertyChanged("MemberName");
                }
            }
        }

        /// <summary>機器コード通知プロパティ
        /// 
        /// 機器コードを取得または設定する。
        /// </summary>
        public string MachineCode
        {
            get { return this._machineCode; }
            // Private, so the machine code changes only through the CurrentAnalysis setter, using
            // the same compare-then-notify rule as MemberName.
            private set
            {
                if (null == this._machineCode || false == this._machineCode.Equals(value))
                {
                    this._machineCode = value;
                    this.RaisePropertyChanged("MachineCode");
                }
            }
        }

        /// <summary>機器名通知プロパティ
        /// 
        /// 機器名を取得または設定する。
        /// </summary>
        public string MachineName
        {
            get { return this._machineName; }
            set
            {
                if (null == this._machineName || false == this._machineName.Equals(value))
                {
                    this._machineName = value;
                    this.RaisePropertyChanged("MachineName");
                }
            }
        }

        /// <summary>総合評価のビューモデルを返す。
        /// 
        /// 総合評価プロパティ
        /// </summary>
        public ComprehensiveEvaluationViewModel ComprehensiveEvaluationViewModel
        {
            get { return this._comprehensiveEvaluation; }
        }

        /// <summary>SMI/BMIのビューモデルを返す。
        /// 
        /// SMI/BMIプロパティ
        /// </summary>
        public SkeletalMuscleBodyFatObesityAnalysisViewModel SkeletalMuscleBodyFatObesityAnalysisViewModel
        {
            get { return this._skeletalMuscleBodyFatObesityAnalysis; }
        }
        public SkeletalMuscleBodyFatObesityAnalysisUFCViewModel SkeletalMuscleBodyFatObesityAnalysisUFCViewModel
        {
            get { return this._skeletalMuscleBodyFatObesityAnalysisUFC; }
        }

        public SkeletalMuscleBodyFatObesityAnalysisColorViewModel SkeletalMuscleBodyFatObesityAnalysisColorViewModel
        {
            get { return this._skeletalMuscleBodyFatObesityAnalysisColor; }
        }

        public BodyCompositionViewModel BodyCompositionViewModel
        {
            get { return this._bodyComposition; }
        }

        public VisceralFatViewModel VisceralFatViewModel
        {
            get { return this._visceralFat; }
        }

        public PartMuscleBodyFatViewModel PartMuscleBodyFatViewModel
        {
            get { return this._partMuscleBodyFat; }
        }
        
        public BodyWaterViewModel BodyWaterViewModel
        {
            get { return this._bodyWater; }
        }
        
        public BloodPressureViewModel BloodPressureViewModel
        {
            get { return this._bloodPressure; }
        }

        public ChildGrowthViewModel ChildGrowthViewModel
        {
            get { return this._childGrowth; }
        }

        public AccumulateGraphViewModel AccumulateGraphViewModel
        {
            get { return this._accumulateGraph; }
        }

        public ResultSheetViewModel ResultSheetViewModel
        {
            get { return this._resultSheet; }
        }

        //食品情報画面
        public FoodJapanViewModel FoodJapanViewModel
        {
            get { return this._FoodJapanViewModel; }
        }

        //食品情報画面
        public FoodKoreaViewModel FoodKoreaViewModel
        {
            get { return this._FoodKoreaViewModel; }
        }

        /// <summary>
        /// Accumulate Graphとデータ通信対応
        /// </summary>
        public void GetReloadWeightGraph()
        {
            // Does nothing if LoadAnalyzeContents has not created the graph yet.
            if (this._accumulateGraph == null)
            {
                return;
            }
            // Only a checked box is toggled, false and then back to true, which re-applies the
            // checked state so that whatever reacts to that property runs again. An unchecked box
            // is left alone.
            if (_accumulateGraph.WeightCheckBox)
            {
                _accumulateGraph.WeightCheckBox = false;
                _accumulateGraph.WeightCheckBox = true;
            }
        }
    }
}
