using System.Windows.Controls;

namespace Braledor.Manager.Views.Controls
{
    /// <summary>
    /// 블루투스 장비 연결 목록.
    /// </summary>
    public partial class BluetoothConnectControl : UserControl
    {
    }
}
