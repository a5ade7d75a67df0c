using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 목표 차트(GoalChartView) 화면의 뷰 모델.
    /// </summary>
    public class GoalChartViewModel : ViewModelBase
    {
    }
}
