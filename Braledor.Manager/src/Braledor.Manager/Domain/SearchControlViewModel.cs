namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 회원 검색 화면(SearchControl)의 뷰 모델.
    /// </summary>
    public class SearchControlViewModel : MemberListViewModelMonitorBase
    {
        /// <summary>
        /// All behaviour comes from MemberListViewModelMonitorBase; this type only passes the
        /// DataHandler through.
        /// </summary>
        public SearchControlViewModel(DataHandler dataHandler) : base(dataHandler)
        {
        }
    }
}
