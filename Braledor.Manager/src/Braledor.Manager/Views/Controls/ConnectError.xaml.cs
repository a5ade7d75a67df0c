using System.Windows;
using System.Windows.Controls;
using Braledor.Manager.Views.Home;

namespace Braledor.Manager.Views.Controls
{
    /// <summary>
    /// 데이터베이스 연결 오류 화면: 다시 시도하면 센터에 다시 로그인하여 화면을 새로 읽는다.
    /// </summary>
    public partial class ConnectError : UserControl
    {
        public ConnectError()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only a host window of type BraledorWindow is refreshed. Anywhere else the button does
        /// nothing.
        /// </summary>
        private void RetryButton_OnClick(object sender, RoutedEventArgs e)
        {
            (Window.GetWindow(this) as BraledorWindow)?.RefreshView();
        }
    }
}
