using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 누적(경과) 그래프 카드의 뷰 모델.
    /// </summary>
    public class AccumulateGraphViewModel : ViewModelBase
    {
    }
}
