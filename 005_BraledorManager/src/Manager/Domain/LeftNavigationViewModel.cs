using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 메인 창 왼쪽 메뉴의 버튼 하나 (Content 는 누르면 보일 화면). IconKind* 는 상태별 그림 경로.
    /// </summary>
    public class LeftNavigationViewModel : ListBoxItem
    {
        public string IconKind { get; set; }
        public string IconKindOver { get; set; }
        public string IconKindPress { get; set; }
        public string IconKindSelect { get; set; }
    }
}
