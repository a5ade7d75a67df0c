/*
 * Profile popup whose two buttons forward to the owning BraledorWindow to open the center dialog
 * or log out, with a new ProfileViewModel as the bound data.
 */
using System.Windows;
using System.Windows.Controls;
using Braledor.Manager.Domain;

namespace Braledor.Manager.Views.Home
{
    /// <summary>
    /// 센터 프로필 팝업: 센터 정보 수정, 로그아웃.
    /// </summary>
    public partial class ProfileView : UserControl
    {
        public ProfileView()
        {
            InitializeComponent();
            DataContext = new ProfileViewModel();
        }

        /// <summary>
        /// If the popup is not inside a BraledorWindow, the application's main window is tried; if
        /// neither is one, the click does nothing.
        /// </summary>
        private void CenterViewButton_OnClick(object sender, RoutedEventArgs e)
        {
            (Window.GetWindow(this) as BraledorWindow ?? Application.Current.MainWindow as BraledorWindow)?.ShowCenterViewDialog();
        }

        private void LogoutButton_OnClick(object sender, RoutedEventArgs e)
        {
            (Window.GetWindow(this) as BraledorWindow ?? Application.Current.MainWindow as BraledorWindow)?.Logout();
        }
    }
}
