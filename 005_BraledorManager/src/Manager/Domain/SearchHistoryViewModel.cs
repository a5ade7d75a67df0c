using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 검색창의 검색 기록 목록.
    /// </summary>
    public class SearchHistoryViewModel : ViewModelBase
    {
    }
}
