using System.Windows.Controls;

namespace Braledor.Manager.Views.Home
{
    /// <summary>
    /// 회원 상세 옆 패널 (회원 정보, 측정 목록).
    /// </summary>
    public partial class MemberDetail : UserControl
    {
    }
}
