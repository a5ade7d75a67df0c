using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 골격근/지방 분석, 비만 분석 카드의 뷰 모델.
    /// </summary>
    public class SkeletalMuscleBodyFatObesityAnalysisViewModel : ViewModelBase
    {
    }
}
