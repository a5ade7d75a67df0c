namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 장비 설정 화면의 연결된 장비 목록 한 줄.
    /// </summary>
    public class SerialDeviceListViewModel
    {
        /// <summary>
        /// Text for one connected-device row; null until assigned.
        /// </summary>
        public string Content { get; set; }
    }
}
