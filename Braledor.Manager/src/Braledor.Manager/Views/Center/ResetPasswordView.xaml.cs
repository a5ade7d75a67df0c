/*
 * Runs a two-step reset-password dialog. The first OK hides the confirmation question and shows
 * the password entry; the second sends the new password to the center's resetPassword update with
 * a PUT. The constructor links the two password boxes' validation rules so the primary rule can
 * reach the re-entry box's binding and rule. A failed response flags the view model's current
 * password invalid and refreshes its binding, and a successful one closes the SignInWindow's
 * dialog host on the UI thread.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Center;
using Braledor.Manager.Views.Popup.Alert;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.Center
{
    /// <summary>
    /// ResetPasswordView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ResetPasswordView : UserControl
    {
        public ResetPasswordView()
        {
            InitializeComponent();

            var viewModel = new PasswordChangeViewModel();
            this.DataContext = viewModel;
            // Must run after InitializeComponent, because it reads bindings created from the XAML.
            LinkPasswordBoxAndPasswordBoxReinput();

            Message.Text = Properties.Resources.ResetPasswordQuestion;
            // Starting hidden makes the first OK take the question branch in OkButton_Click.
            PassWordContent.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Set to 762 when the dialog moves to the password step.
        /// </summary>
        public int DialogWidth { get; private set; }

        private void LinkPasswordBoxAndPasswordBoxReinput()
        {
            // Takes the first validation rule on each box's PasswordHelper.Password binding; if
            // either one is missing or of another type, linking is skipped.
            var passwordBoxReinputValidationRule = PasswordBoxReinput.GetBindingExpression(Theme.PasswordHelper.PasswordProperty)?.ParentBinding?.ValidationRules.First() as ValidationRuleCenterPasswordReinput;
            if (passwordBoxReinputValidationRule == null) return;
            var passwordBoxValidationRule = PasswordBox.GetBindingExpression(Theme.PasswordHelper.PasswordProperty)?.ParentBinding?.ValidationRules.First() as ValidationRuleCenterPassword;
            if (passwordBoxValidationRule == null) return;


            // Gives the primary rule both the re-entry binding and its rule, so it can work with
            // the re-entry box as well as its own value.
            passwordBoxValidationRule.PasswordBoxReinputBindingExpression = PasswordBoxReinput.GetBindingExpression(Theme.PasswordHelper.PasswordProperty);
            passwordBoxValidationRule.PasswordBoxReinputValidationRule = passwordBoxReinputValidationRule;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
                // The first press only switches panels and widens the dialog; nothing is sent.
                if (ResetPasswordQContent.Visibility == Visibility.Visible)
                {
                    ResetPasswordQContent.Visibility = Visibility.Hidden;
                    PassWordContent.Visibility = Visibility.Visible;
                    DialogWidth = 762;
                    return;
                }

                var context = this.DataContext as PasswordChangeViewModel;
                var app = Application.Current as App;
                app.BraledorRestClient.Center.Update("resetPassword",
                    new System.Collections.Generic.Dictionary<string, object>
                    {
                        {"centerPasswordNew", context?.NewPassword},
                    }, (response, handle) =>
                    {
                        // On failure the dialog stays open with the current password flagged
                        // invalid, and the null-conditional skips the refresh if no binding
                        // expression is set.
                        if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                context.CurrentPasswordNotValid = true;
                                context.CurrentPasswordBindingExpression?.UpdateSource();
                            });
                        }
                        else
                        {
                            // 응답이 성공일 때만 닫는다 (실패는 위에서 보여준다)
                            Dispatcher.Invoke(() =>
                            {
                                // Closes the host only when the view sits inside a SignInWindow.
                                if (!(Window.GetWindow(this) is SignInWindow window)) return;
                                window.SingInDialogHost.IsOpen = false;
                            });
                        }
                    }, RestSharp.Method.PUT);
        }
    }
}
