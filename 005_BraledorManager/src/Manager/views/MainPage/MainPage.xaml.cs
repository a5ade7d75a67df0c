using System.Windows.Controls;

namespace Braledor.Manager.Views.MainPage
{
    /// <summary>
    /// 홈 화면: 회원 목록.
    /// </summary>
    public partial class MainPage : UserControl
    {
    }
}
