/*
 * Runs the sign-in screen. It checks the entered account id and password locally, sends them
 * through the app's REST client, and on success saves the login choices in user settings and calls
 * Login on the owning SignInWindow. Other buttons open the find-id, find-password, reset-password
 * and center-join dialogs on the "SignInWindow" dialog host. The REST callbacks make their UI
 * changes through Dispatcher.Invoke. Before creating a new center, the join flow checks whether
 * one already exists; if the user accepts the shared warning alert, all remote collections are
 * dropped first, and after creation the sign-in button is clicked.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Braledor.Api.Model;
using Braledor.Api.RemoteDB;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Popup.ProgressBar;
using MaterialDesignThemes.Wpf;
using Settings = Braledor.Manager.Properties.Settings;

namespace Braledor.Manager.Views.Center
{
    /// <summary>
    /// LoginView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LoginView
    {
        /// <summary>
        /// Original border brush of the id box, captured in the constructor so the focus handlers
        /// can restore it after an error.
        /// </summary>
        private readonly SolidColorBrush _textBoxBorderBrush;
        /// <summary>
        /// Applied to both input boxes when local checks or the server reject the login; `as`
        /// leaves it null if the resource is not a SolidColorBrush.
        /// </summary>
        private readonly SolidColorBrush _validationBrush;

        public LoginView()
        {
            InitializeComponent();
            // The view model is created here and its auto-login flag is seeded from saved
            // settings, so the checkbox shows the choice stored by the last successful sign-in.
            var context = new LoginViewModel();
            DataContext = context;
            var setting = Settings.Default;
            context.IsAutoLogin = setting.AutoLogin;

            _textBoxBorderBrush = AccountIdTextBox.BorderBrush as SolidColorBrush;
            _validationBrush = FindResource("ValidationErrorBrush") as SolidColorBrush;
        }

        private async void ResetPasswordOnClick(object sender, RoutedEventArgs e)
        {
            await DialogHost.Show(new ResetPasswordView(), "SignInWindow");
        }

        // Password, PasswordReinput 공용 함수
        private bool IsValid(DependencyObject obj)
        {
            // The dependency object is valid if it has no errors, and all of its children (that are dependency objects) are error-free.
            return !Validation.GetHasError(obj) &&
            LogicalTreeHelper.GetChildren(obj).OfType<DependencyObject>().All(IsValid);
        }

        // ValidationError 체크 후 Dialog 열림 상태 취소
        private void ResetPasswordClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            // A null parameter or the "Cancel" parameter lets the dialog close without sending
            // anything.
            if (eventArgs.Parameter == null) return;

            if (eventArgs.Parameter.ToString().Equals("Cancel")) return;

            var dialog = sender as DialogHost;
            var resetPasswordView = dialog?.DialogContent as ResetPasswordView;
            // IsValid walks the dialog's logical tree recursively, and the handler stops here if
            // any element reports a validation error.
            if (!IsValid(resetPasswordView)) return;

            // Only the second step, with the password entry visible, sends the reset; the question
            // step falls through.
            if (resetPasswordView.PassWordContent.Visibility == Visibility.Visible)
            {
                var context = resetPasswordView?.DataContext as PasswordChangeViewModel;
                var app = Application.Current as App;

                app.BraledorRestClient.Center.Update("resetPassword",
                    new System.Collections.Generic.Dictionary<string, object>
                    {
                        {"centerPasswordNew", context?.NewPassword},
                    }, (response, handle) =>
                    {
                        // On a non-OK status the close is cancelled and the current password is
                        // flagged invalid, then its binding source is updated so the error shows.
                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            eventArgs.Cancel();
                            Dispatcher.Invoke(() =>
                            {
                                context.CurrentPasswordNotValid = true;
                                context.CurrentPasswordBindingExpression.UpdateSource();
                            });
                        }
                    }, RestSharp.Method.PUT);
            }
        }

        private async void FindIdOnClick(object sender, RoutedEventArgs e)
        {
            var findView = new FindView();
            // Tab index 0 opens the find-id page; FindPwOnClick uses index 1 for the password
            // page.
            findView.FindViewTabControl.SelectedIndex = 0;
            await DialogHost.Show(findView, "SignInWindow");
        }

        private async void FindPwOnClick(object sender, RoutedEventArgs e)
        {
            var findView = new FindView();
            findView.FindViewTabControl.SelectedIndex = 1;
            await DialogHost.Show(findView, "SignInWindow");
        }

        private async void CenterJoinOnClick(object sender, RoutedEventArgs e)
        {
            await DialogHost.Show(new CenterJoinView(), "SignInWindow", CenterJoinDialogClosingEventHandler);
        }

        private async void CenterJoinDialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            // A non-string parameter, including null, lets the join dialog close untouched.
            if (!(eventArgs.Parameter is string)) return;

            if (eventArgs.Parameter.ToString().Equals("Cancel")) return;

            var dialog = sender as DialogHost;
            var view = dialog?.DialogContent as CenterJoinView;
            var window = Window.GetWindow(this) as SignInWindow;
            if (window == null) return;

            // Find with an empty id serves as an existence check: NoContent means no center is
            // stored yet, and any other status shows the stored CenterId in the warning.
            var response = ((App)Application.Current).BraledorRestClient.Center.Find(string.Empty);
            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                // The join dialog stays open while the warning is up; if the user declines,
                // creation is skipped.
                eventArgs.Cancel();
                _warningAlert.Message.Text = string.Format(Properties.Resources.WarningCenterRemove, response.Data.CenterId);
                // The warning's closing handler drops all collections on OK, before CreateCenter
                // runs below.
                await DialogHost.Show(_warningAlert, "CenterViewHost", WarningDialogClosingEventHandler);
                if (!_warningAlert.IsOK)
                {
                    return;
                }
            }

            // A false result keeps the join dialog open. On success the dialog host is closed and
            // a Click is raised on the sign-in button, so its handlers run as if the user had
            // pressed it.
            if (!window.CreateCenter(view))
            {
                eventArgs.Cancel();
            }
            else
            {
                window.SingInDialogHost.IsOpen = false;
                SignInButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            }
        }

        private void WarningDialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            // IsOK is read from the shared alert instance, and the drop happens only when the REST
            // client is a RemoteDbApi.
            if (_warningAlert.IsOK)
            {
                ((Application.Current as App)?.BraledorRestClient as RemoteDbApi)?.DropAllCollection();
            }
        }

        private async void LoginOkOnClick(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is LoginViewModel context)) return;

            var validationResult = ValidationIdOrPassword(context.AccountId, context.AccountPassword);
            if (validationResult == ValidationResult.ValidResult)
            {
                context.ErrorText = string.Empty;

                // Shown only after the sign-in request is issued; the callback closes it by
                // setting the host's IsOpen to false.
                var progressBar = new CircularProgressBar();

                var app = (App)Application.Current;
                // The lowercased id is both sent and saved, e.g. "Center.A" becomes "center.a".
                var accountId = context.AccountId.ToLower();
                app.BraledorRestClient.SignIn(accountId, context.AccountPassword, (response, handle) =>
                {
                    // The progress dialog is closed first, whatever the status.
                    Dispatcher.Invoke(() => ((Window.GetWindow(this) as SignInWindow)?.SingInDialogHost).IsOpen = false);

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // Settings are written only on an OK response, so a failed attempt keeps
                        // the previous id, password and auto-login flag.
                        Settings setting = Settings.Default;
                        setting.AutoLogin = context.IsAutoLogin;
                        setting.AccountId = accountId;
                        // 재접속(RefreshView) 용 비밀번호는 Windows 사용자 계정으로 암호화(DPAPI)해서 저장
                        setting.AccountPassword = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(context.AccountPassword), null, DataProtectionScope.CurrentUser));
                        setting.Save();
                        Dispatcher.Invoke(() => (Window.GetWindow(this) as SignInWindow)?.Login());
                    }
                    else if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            // Forbidden shows the temporary-password alert and leaves the input
                            // boxes uncoloured.
                            DialogHost.Show(new Alert
                            {
                                Title = {Text = Properties.Resources.TempPasswordTitle},
                                Message = {Text = Properties.Resources.TempPasswordMessageInValid}
                            }, "SignInWindow");
                        });
                    }
                    else
                    {
                        Dispatcher.Invoke(() =>
                        {
                            // Any other status shows the generic error and marks both boxes.
                            context.ErrorText =
                                Properties.Resources.ErrorMessageIncorrectAccountIdOrPassword;
                            AccountIdTextBox.BorderBrush = _validationBrush;
                            AccountPasswordTextBox.BorderBrush = _validationBrush;
                        });
                    }
                });

               // Awaiting keeps this handler suspended until the callback closes the host.
               await DialogHost.Show(progressBar, "SignInWindow");
            }
            else
            {
                // Local rejection shows the error without contacting the server.
                context.ErrorText = validationResult.ErrorContent.ToString();
                AccountIdTextBox.BorderBrush = _validationBrush;
                AccountPasswordTextBox.BorderBrush = _validationBrush;
            }
        }

        /// <summary>
        /// Account ids may contain only ASCII letters, digits, dot, hyphen and underscore; the
        /// pattern is anchored at both ends.
        /// </summary>
        private readonly RegexStringValidator _validatorAccountId = new RegexStringValidator("^[0-9a-zA-Z\\.\\-_]+$");
        /// <summary>
        /// The pattern is not anchored, so the password passes if it contains a run of six or more
        /// non-whitespace characters that meets the lookahead.
        /// </summary>
        private readonly RegexStringValidator _validatorAccountPassword = new RegexStringValidator("(?=\\S*?[A-Za-z0-9!@#$%^&*-_+=;:'<>,.?/{}\\[\\]|\\\\\"])\\S{6,}");
        /// <summary>
        /// One alert is reused for every join attempt, and its message is replaced with the
        /// formatted CenterId text each time a center already exists.
        /// </summary>
        private Alert _warningAlert = new Alert()
        {
            Title = {Text = Properties.Resources.Warning},
            Message = {Text = Properties.Resources.WarningCenterRemove},
            BtnCancelPanel = {Visibility = Visibility.Visible}
        };

        /// <summary>
        /// Returns ValidResult only when both values are non-empty and pass their validators, and
        /// every failure carries the same message whichever field failed.
        /// </summary>
        private ValidationResult ValidationIdOrPassword(string accountId, string accountPassword)
        {
            if (string.IsNullOrEmpty(accountId) || string.IsNullOrEmpty(accountPassword)) return new ValidationResult(false, Properties.Resources.ErrorMessageIncorrectAccountIdOrPassword);
            try
            {
                // Validate throws ArgumentException on a mismatch, which becomes a failed result.
                _validatorAccountId.Validate(accountId);
            }
            catch (ArgumentException)
            {
                return new ValidationResult(false, Properties.Resources.ErrorMessageIncorrectAccountIdOrPassword);
            }

            try
            {
                _validatorAccountPassword.Validate(accountPassword);
            }
            catch (ArgumentException)
            {
                return new ValidationResult(false, Properties.Resources.ErrorMessageIncorrectAccountIdOrPassword);
            }

            return ValidationResult.ValidResult;

        }

        private void AccountIdTextBoxOnGotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing either box clears the error colouring on both boxes.
            AccountIdTextBox.BorderBrush = _textBoxBorderBrush;
            AccountPasswordTextBox.BorderBrush = _textBoxBorderBrush;
        }

        private void AccountPasswordBoxOnGotFocus(object sender, RoutedEventArgs e)
        {
            // 이동 전 입력 박스 색 되돌림
            AccountIdTextBox.BorderBrush = _textBoxBorderBrush;
            AccountPasswordTextBox.BorderBrush = _textBoxBorderBrush;
        }
    }
}
