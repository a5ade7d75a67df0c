using System.Windows.Controls;

namespace Braledor.Manager.Views.Home
{
    /// <summary>
    /// 센터 프로필 팝업.
    /// </summary>
    public partial class ProfileView : UserControl
    {
    }
}
