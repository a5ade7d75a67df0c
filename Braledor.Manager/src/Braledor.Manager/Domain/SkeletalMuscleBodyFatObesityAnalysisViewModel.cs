/*
 * Turns one Analysis into five display values, each with a five-point boundary and a grade.
 * Setting Analysis is the only entry point. It converts weight, skeletal muscle mass and body fat
 * mass values and boundaries with ConvertKgLb, copies BMI and body fat rate unchanged, then calls
 * OnAnalysisChanged. GradeOf computes each grade on read from the current value and boundary.
 */
using Braledor.Api.Model;
using Braledor.Util;
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    using Settings = Braledor.Manager.Properties.Settings;

    /// <summary>
    /// 골격근/지방 분석(체중, 골격근량, 체지방량), 비만 분석(BMI, 체지방률) 카드의 뷰 모델.
    /// 값과 범위는 표시 단위(Settings.Unit: kg/lb)로 바꾸고, 항목마다 범위와 견주어 등급(Grd)을 매긴다.
    /// </summary>
    public class SkeletalMuscleBodyFatObesityAnalysisViewModel : ViewModelBase
    {
        private Analysis _analysis;

        public Analysis Analysis
        {
            get { return _analysis; }
            set
            {
                // Null is ignored. An analysis with the same MEMBERID and STDDATE as the current
                // one counts as already shown, so assigning it changes nothing even if its values
                // differ.
                if (value == null || (_analysis != null && _analysis.MEMBERID == value.MEMBERID && _analysis.STDDATE == value.STDDATE))
                {
                    return;
                }
                _analysis = value;

                // Values and boundaries both get the machine's IsKgLb and the stored display unit,
                // so each value stays in the same unit as its boundary.
                int isKgLb = value.Machine.IsKgLb;
                int unit = Settings.Default.Unit;

                // Each boundary is assigned before its value, so the grade notification raised by
                // the value setter already sees the new boundary.
                WeightBoundary = Common.ConvertKgLb(ToBoundary(value.Weight.BoundaryMin, value.Weight.BoundaryMax, value.Weight.BoundaryLow, value.Weight.BoundaryTop, value.Weight.BoundaryStandard), isKgLb, unit);
                WeightValue = Common.ConvertKgLb(value.Weight.Value, isKgLb, unit);

                SkeletalMuscleMassBoundary = Common.ConvertKgLb(ToBoundary(value.SkelMusMass.BoundaryMin, value.SkelMusMass.BoundaryMax, value.SkelMusMass.BoundaryLow, value.SkelMusMass.BoundaryTop, value.SkelMusMass.BoundaryStandard), isKgLb, unit);
                SkeletalMuscleMassValue = Common.ConvertKgLb(value.SkelMusMass.Value, isKgLb, unit);

                BodyFatMassBoundary = Common.ConvertKgLb(ToBoundary(value.BodyFatMass.BoundaryMin, value.BodyFatMass.BoundaryMax, value.BodyFatMass.BoundaryLow, value.BodyFatMass.BoundaryTop, value.BodyFatMass.BoundaryStandard), isKgLb, unit);
                BodyFatMassValue = Common.ConvertKgLb(value.BodyFatMass.Value, isKgLb, unit);

                // BMI 와 체지방률은 단위가 없다
                BodyMassIndexBoundary = ToBoundary(value.BodyMassIdx.BoundaryMin, value.BodyMassIdx.BoundaryMax, value.BodyMassIdx.BoundaryLow, value.BodyMassIdx.BoundaryTop, value.BodyMassIdx.BoundaryStandard);
                BodyMassIndexValue = value.BodyMassIdx.Value;

                BodyFatRateBoundary = ToBoundary(value.BodyFatRate.BoundaryMin, value.BodyFatRate.BoundaryMax, value.BodyFatRate.BoundaryLow, value.BodyFatRate.BoundaryTop, value.BodyFatRate.BoundaryStandard);
                BodyFatRateValue = value.BodyFatRate.Value;

                // Called only after every value and boundary is set, so overrides see complete
                // state.
                OnAnalysisChanged();
            }
        }

        /// <summary>값이 모두 바뀐 뒤 (파생 클래스가 더 계산할 곳)</summary>
        protected virtual void OnAnalysisChanged()
        {
        }

        /// <summary>
        /// With _analysis cleared, the repeat check in the setter no longer matches, so the same
        /// measurement can be loaded again.
        /// </summary>
        public override void Cleanup()
        {
            _analysis = null;
            base.Cleanup();
        }

        /// <summary>범위와 견주어 매긴 등급: 아래 경계 미만 = Under, 위 경계 초과 = Good(표준 이상), 그 밖 = Normal</summary>
        public static Grd GradeOf(decimal value, Boundary boundary)
        {
            // Only Low and Top are used; Min, Max and Standard play no part in grading. Both
            // bounds are exclusive: with Low 18.5 and Top 25, a value of 25 is Normal and 25.1 is
            // Good.
            if (boundary == null) return Grd.Normal;
            if (value < boundary.Low) return Grd.Under;
            if (value > boundary.Top) return Grd.Good;
            return Grd.Normal;
        }

        private static Boundary ToBoundary(decimal min, decimal max, decimal low, decimal top, decimal standard)
        {
            return new Boundary { Min = min, Max = max, Low = low, Top = top, Standard = standard };
        }

        #region 값과 범위
        private decimal _weightValue, _skeletalMuscleMassValue, _bodyFatMassValue, _bodyMassIndexValue, _bodyFatRateValue;
        private Boundary _weightBoundary, _skeletalMuscleMassBoundary, _bodyFatMassBoundary, _bodyMassIndexBoundary, _bodyFatRateBoundary;

        /// <summary>
        /// The grade is computed from the value, so setting the value also raises the grade change.
        /// The boundary setter raises only its own change.
        /// </summary>
        public decimal WeightValue { get { return _weightValue; } set { _weightValue = value; RaisePropertyChanged(nameof(WeightValue)); RaisePropertyChanged(nameof(WeightGrade)); } }
        public Boundary WeightBoundary { get { return _weightBoundary; } set { _weightBoundary = value; RaisePropertyChanged(nameof(WeightBoundary)); } }
        public Grd WeightGrade => GradeOf(_weightValue, _weightBoundary);

        public decimal SkeletalMuscleMassValue { get { return _skeletalMuscleMassValue; } set { _skeletalMuscleMassValue = value; RaisePropertyChanged(nameof(SkeletalMuscleMassValue)); RaisePropertyChanged(nameof(SkeletalMuscleMassGrade)); } }
        public Boundary SkeletalMuscleMassBoundary { get { return _skeletalMuscleMassBoundary; } set { _skeletalMuscleMassBoundary = value; RaisePropertyChanged(nameof(SkeletalMuscleMassBoundary)); } }
        public Grd SkeletalMuscleMassGrade => GradeOf(_skeletalMuscleMassValue, _skeletalMuscleMassBoundary);

        public decimal BodyFatMassValue { get { return _bodyFatMassValue; } set { _bodyFatMassValue = value; RaisePropertyChanged(nameof(BodyFatMassValue)); RaisePropertyChanged(nameof(BodyFatMassGrade)); } }
        public Boundary BodyFatMassBoundary { get { return _bodyFatMassBoundary; } set { _bodyFatMassBoundary = value; RaisePropertyChanged(nameof(BodyFatMassBoundary)); } }
        public Grd BodyFatMassGrade => GradeOf(_bodyFatMassValue, _bodyFatMassBoundary);

        public decimal BodyMassIndexValue { get { return _bodyMassIndexValue; } set { _bodyMassIndexValue = value; RaisePropertyChanged(nameof(BodyMassIndexValue)); RaisePropertyChanged(nameof(BodyMassIndexGrade)); } }
        public Boundary BodyMassIndexBoundary { get { return _bodyMassIndexBoundary; } set { _bodyMassIndexBoundary = value; RaisePropertyChanged(nameof(BodyMassIndexBoundary)); } }
        public Grd BodyMassIndexGrade => GradeOf(_bodyMassIndexValue, _bodyMassIndexBoundary);

        public decimal BodyFatRateValue { get { return _bodyFatRateValue; } set { _bodyFatRateValue = value; RaisePropertyChanged(nameof(BodyFatRateValue)); RaisePropertyChanged(nameof(BodyFatRateGrade)); } }
        public Boundary BodyFatRateBoundary { get { return _bodyFatRateBoundary; } set { _bodyFatRateBoundary = value; RaisePropertyChanged(nameof(BodyFatRateBoundary)); } }
        public Grd BodyFatRateGrade => GradeOf(_bodyFatRateValue, _bodyFatRateBoundary);

        /// <summary>
        /// Reads Settings on every access and raises no change notification of its own. Any Unit
        /// other than Lb shows Kg.
        /// </summary>
        public string UnitKgLb => Settings.Default.Unit == (int)Unit.Lb ? Properties.Resources.Lb : Properties.Resources.Kg;
        #endregion
    }
}
