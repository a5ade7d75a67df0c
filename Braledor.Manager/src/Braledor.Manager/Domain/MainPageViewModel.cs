namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 홈 화면(MainPage) 회원 목록의 뷰 모델.
    /// </summary>
    public class MainPageViewModel : MemberListViewModelMonitorBase
    {
        /// <summary>
        /// Passing a handler makes this list follow member updates and deletions made on other
        /// screens.
        /// </summary>
        public MainPageViewModel(DataHandler dataHandler) : base(dataHandler)
        {
        }
    }
}
