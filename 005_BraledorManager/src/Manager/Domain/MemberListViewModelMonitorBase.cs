using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 회원 목록 화면들(MainPageViewModel, SearchControlViewModel)의 뷰 모델이 함께 쓰는 바탕.
    /// BraledorWindow.MemberListViewModelMonitor 에 지금 보이는 목록의 뷰 모델을 넣는다.
    /// </summary>
    public class MemberListViewModelMonitorBase : ViewModelBase
    {
    }
}
