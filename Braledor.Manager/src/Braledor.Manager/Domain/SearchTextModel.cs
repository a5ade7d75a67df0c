namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 검색어 (DataHandler 로 검색 화면과 검색 기록에 알린다).
    /// </summary>
    public class SearchTextModel
    {
        /// <summary>
        /// Search text as typed; null until something assigns it.
        /// </summary>
        public string SearchStr { get; set; }
    }
}
