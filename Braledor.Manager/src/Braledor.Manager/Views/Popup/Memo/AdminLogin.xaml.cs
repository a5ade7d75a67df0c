/*
 * Shows an admin dialog for choosing among five external-equipment modes, which are stored as four
 * integer flags in the application settings. Each time the window is activated, the radio button
 * matching the saved flags is checked and the password box gets focus. Pressing OK, or pressing
 * Enter in the password box, changes the mode only when one of two fixed passwords is entered. The
 * handler then rewrites and saves all four flags, and sets the controller's reboot flag if any
 * value differs from before.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Braledor.Manager.Views.Popup.Memo
{
    /// <summary>
    ///     AdminLogin.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AdminLogin
    {
        public AdminLogin()
        {
            InitializeComponent();
            // Hidden when the window is built; no handler here shows it again.
            radTalvoMex.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Closes without touching settings or the controller.
        /// </summary>
        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void AdminPwdOk_OnClick(object sender, RoutedEventArgs e)
        {
            // The typed password goes onto the shared controller before it is checked, so the
            // controller keeps it even when it is rejected.
            var controller = ((App)Application.Current).BraledorWindowController;
            controller.sAdminModePwd = AdminPwdTextBox.Password;
            // 관리자 비밀번호일 때만 모드를 바꾼다
            if (!controller.sAdminModePwd.Equals("3478") && !controller.sAdminModePwd.Equals("3875"))
            {
                this.Close();
                return;
            }

            // Values from before the change, kept so they can be compared after saving to decide
            // whether a reboot is needed.
            var lbIsExternalEgymMode = Properties.Settings.Default.IsExternalEgymMode;
            var lbIsExternalEgym20Mode = Properties.Settings.Default.IsExternalEgym20Mode;
            var lbIsExternalMilonMode = Properties.Settings.Default.IsExternalMilonMode;
            var lbIsExternalMode = Properties.Settings.Default.IsExternalMode;

            // These working copies start from the current settings, so if no radio button is
            // checked the same values are written back and no reboot is flagged.
            var lSetIsExternalEgymMode = Properties.Settings.Default.IsExternalEgymMode;
            var lSetIsExternalEgym20Mode = Properties.Settings.Default.IsExternalEgym20Mode;
            var lSetIsExternalMilonMode = Properties.Settings.Default.IsExternalMilonMode;
            var lSetIsExternalMode = Properties.Settings.Default.IsExternalMode;


            // Each branch sets at most one flag to 1 and clears the rest; for example, choosing
            // radMilon gives Egym=0, Egym20=0, Milon=1, External=0.
            if (radCylarix.IsChecked == true)
            {
                lSetIsExternalEgymMode = 0;
                lSetIsExternalEgym20Mode = 0;
                lSetIsExternalMilonMode = 0;
                lSetIsExternalMode = 0;
            }
            else if (radEgym.IsChecked == true)
            {
                lSetIsExternalEgymMode = 1;
                lSetIsExternalEgym20Mode = 0;
                lSetIsExternalMilonMode = 0;
                lSetIsExternalMode = 0;

            }
            else if (radEgym20.IsChecked == true)
            {
                lSetIsExternalEgymMode = 0;
                lSetIsExternalEgym20Mode = 1;
                lSetIsExternalMilonMode = 0;
                lSetIsExternalMode = 0;
            }
            else if (radMilon.IsChecked == true)
            {
                lSetIsExternalEgymMode = 0;
                lSetIsExternalEgym20Mode = 0;
                lSetIsExternalMilonMode = 1;
                lSetIsExternalMode = 0;
            }
            else if (radGarvetra.IsChecked == true)
            {
                lSetIsExternalEgymMode = 0;
                lSetIsExternalEgym20Mode = 0;
                lSetIsExternalMilonMode = 0;
                lSetIsExternalMode = 1;
            }

            Properties.Settings.Default.IsExternalEgymMode = lSetIsExternalEgymMode;
            Properties.Settings.Default.IsExternalEgym20Mode = lSetIsExternalEgym20Mode;
            Properties.Settings.Default.IsExternalMilonMode = lSetIsExternalMilonMode;
            Properties.Settings.Default.IsExternalMode = lSetIsExternalMode;

            // Only the generic external flag is pushed to the global state; the other three live
            // only in settings.
            Api.GLOBAL_VAR.gGLOBAL_VAR.Set_IsExternalMode(lSetIsExternalMode);

            Properties.Settings.Default.Save();

            // Example: Egym was 1 and radCylarix is chosen, so Egym goes from 1 to 0, the
            // condition holds and a reboot is flagged.
            if (lbIsExternalEgymMode != Properties.Settings.Default.IsExternalEgymMode ||
                lbIsExternalEgym20Mode != Properties.Settings.Default.IsExternalEgym20Mode ||
                lbIsExternalMilonMode != Properties.Settings.Default.IsExternalMilonMode ||
                lbIsExternalMode != Properties.Settings.Default.IsExternalMode)
            {
                // This dialog only ever sets the flag to true and never clears it.
                controller.IsForceReboot = true;
            }

            this.Close();
        }

        private void AdminLogin_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            // A click is ignored while the password dialog host is open.
            var me = Window.GetWindow(this) as AdminLogin;
            if (!me.AdminPwdDialogHost.IsOpen)
            {
                Close();
            }
        }

        private void AdminPwd_OnClosed(object sender, EventArgs e)
        {
        }

        private void Password_KeyDown(object sender, KeyEventArgs e)
        {
            // In WPF, Key.Enter and Key.Return are the same value, so either test matches the same
            // key.
            if (e.Key.Equals(Key.Enter) || e.Key.Equals(Key.Return))
            {
                // The OK handler never reads its event args, so passing null is harmless.
                AdminPwdOk_OnClick(AdminPwdOk, null);
            }
        }

        private void MetroWindow_Activated(object sender, EventArgs e)
        {
            // The order of checks decides which option wins if several flags are set;
            // IsExternalMode counts any positive value, while the others need exactly 1.
            if (Properties.Settings.Default.IsExternalEgymMode == 1)
            {
                radEgym.IsChecked = true;
            }
            else if (Properties.Settings.Default.IsExternalEgym20Mode == 1)
            {
                radEgym20.IsChecked = true;
            }
            else if (Properties.Settings.Default.IsExternalMilonMode == 1)
            {
                radMilon.IsChecked = true;
            }
            else if (Properties.Settings.Default.IsExternalMode > 0)
            {
                radGarvetra.IsChecked = true;
            }
            else
            {
                radCylarix.IsChecked = true;
            }

            // Runs on every activation, so focus goes back to the password box each time the
            // window regains focus.
            AdminPwdTextBox.Focus();
        }

        /// <summary>
        /// Empty; the Milon choice is only read when OK is pressed.
        /// </summary>
        private void radMilon_Checked(object sender, RoutedEventArgs e)
        {
        }
    }
}
