using System;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 설정 화면 왼쪽 목록의 한 항목: 이름, 오른쪽에 보일 화면, 새 버전 알림 그림(없으면 null).
    /// </summary>
    public class SettingsItem
    {
        public string Name { get; set; }
        public object Content { get; set; }
        /// <summary>
        /// The four images are the button states of one notice; all null means no notice.
        /// </summary>
        public Uri NormalNotiImage { get; set; }
        public Uri OverNotiImage { get; set; }
        public Uri PressedNotiImage { get; set; }
        public Uri SelectedNotiImage { get; set; }
    }
}
