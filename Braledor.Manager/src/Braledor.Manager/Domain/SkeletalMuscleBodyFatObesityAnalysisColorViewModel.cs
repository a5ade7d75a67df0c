/*
 * Adds one brush per graded item on top of the base card view model, mapping each Grd grade to a
 * shared static brush. The color properties are computed, so OnAnalysisChanged raises their change
 * notifications after the base setter has assigned every value and boundary.
 */
using System.Windows.Media;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 골격근/지방 분석, 비만 분석 카드(컬러)의 뷰 모델: 같은 값과 범위에, 항목마다 등급 색 (표준 이하 / 표준 / 표준 이상).
    /// </summary>
    public class SkeletalMuscleBodyFatObesityAnalysisColorViewModel : SkeletalMuscleBodyFatObesityAnalysisViewModel
    {
        private static readonly Brush UnderBrush = new SolidColorBrush(Color.FromRgb(255, 193, 7));
        private static readonly Brush NormalBrush = new SolidColorBrush(Color.FromRgb(76, 175, 80));
        private static readonly Brush OverBrush = new SolidColorBrush(Color.FromRgb(244, 67, 54));

        public Brush WeightColor => ColorOf(WeightGrade);
        public Brush SkeletalMuscleMassColor => ColorOf(SkeletalMuscleMassGrade);
        public Brush BodyFatMassColor => ColorOf(BodyFatMassGrade);
        public Brush BodyMassIndexColor => ColorOf(BodyMassIndexGrade);
        public Brush BodyFatRateColor => ColorOf(BodyFatRateGrade);

        protected override void OnAnalysisChanged()
        {
            RaisePropertyChanged(nameof(WeightColor));
            RaisePropertyChanged(nameof(SkeletalMuscleMassColor));
            RaisePropertyChanged(nameof(BodyFatMassColor));
            RaisePropertyChanged(nameof(BodyMassIndexColor));
            RaisePropertyChanged(nameof(BodyFatRateColor));
        }

        private static Brush ColorOf(Grd grade)
        {
            // Under maps to the amber brush and Good to the red OverBrush. Every other grade,
            // Normal included, maps to green.
            switch (grade)
            {
                case Grd.Under: return UnderBrush;
                case Grd.Good: return OverBrush;
                default: return NormalBrush;
            }
        }
    }
}
