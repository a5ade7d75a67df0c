using System.Windows.Controls;

namespace Braledor.Manager.Views.Controls
{
    /// <summary>
    /// 데이터베이스 연결 오류 화면.
    /// </summary>
    public partial class ConnectError : UserControl
    {
    }
}
