/*
 * A sign-in panel that recovers a center ID or leads to password reset, checking the input against
 * the one center record the REST client returns. The OK handler branches on the selected tab: tab
 * 0 matches name and email and shows the ID in an alert, and tab 1 matches ID and email and swaps
 * the sign-in dialog for ResetPasswordView. A failed lookup or a mismatch only sets that tab's
 * error text. Both success paths close the dialog host of the SignInWindow that contains this
 * control.
 */
using System.Windows;
using System.Windows.Controls;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Popup.Alert;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.Center
{
    public partial class FindView : UserControl
    {
        private readonly FindViewModel _context;

        public FindView()
        {
            InitializeComponent();

            // The view model gets the four boxes' binding expressions before DataContext is set.
            _context = new FindViewModel
            {
                FindNameBindingExpression = this.FindNameBox.GetBindingExpression(TextBox.TextProperty),
                FindEmailBindingExpression = this.FindEmailBox.GetBindingExpression(TextBox.TextProperty),
                FindPwIdBindingExpression = this.FindPwIdBox.GetBindingExpression(TextBox.TextProperty),
                FindPwEmailBindingExpression = this.FindPwEmailBox.GetBindingExpression(TextBox.TextProperty),
            };

            this.DataContext = _context;
        }

        // 로컬 DB 의 센터는 하나 : 이름과 이메일이 맞으면 센터 ID 를 알려준다.
        private void FindIdOkOnClick()
        {
            var center = FindCenter();
            if (center == null || !IsSame(center.CenterName, _context.FindName) || !IsSame(center.CenterEmail, _context.FindEmail))
            {
                this.FindIdViewErrorMessageBlock.Text = Properties.Resources.ErrorMessageIncorrectAccountIdOrPassword;
                return;
            }

            var alert = new Alert("ID", center.CenterId);
            alert.ButtonCancelEnable(false);
            // The ID alert hides Cancel. When it closes, FindIdOkDialogClosingEventHandler also
            // closes the sign-in dialog host.
            DialogHost.Show(alert, "FindViewDialogHost", FindIdOkDialogClosingEventHandler);
        }

        // ID 와 이메일이 맞으면 비밀번호 재설정 화면으로 넘어간다.
        private void FindPwOkOnClick()
        {
            var center = FindCenter();
            if (center == null || !IsSame(center.CenterId, _context.FindPwId) || !IsSame(center.CenterEmail, _context.FindPwEmail))
            {
                this.FindPwViewErrorMessageBlock.Text = Properties.Resources.ErrorMessageIncorrectAccountIdOrPassword;
                return;
            }

            // If the control is not inside a SignInWindow, a successful match does nothing.
            if (!(System.Windows.Window.GetWindow(this) is SignInWindow window)) return;
            window.SingInDialogHost.IsOpen = false;
            DialogHost.Show(new ResetPasswordView(), "SignInWindow");
        }

        private static Api.Model.Center FindCenter()
        {
            // Find is called with an empty string. Any status other than OK gives null, which the
            // callers report as a mismatch.
            var response = ((App)Application.Current).BraledorRestClient.Center.Find(string.Empty);
            return response.StatusCode == System.Net.HttpStatusCode.OK ? response.Data : null;
        }

        private static bool IsSame(string value, string input)
        {
            // An empty input never matches. Otherwise both sides are trimmed and compared without
            // case, so " Gym01 " matches "gym01", while a null stored value matches nothing.
            return !string.IsNullOrEmpty(input) && string.Equals(value?.Trim(), input.Trim(), System.StringComparison.OrdinalIgnoreCase);
        }

        private void FindOkOnClick(object sender, RoutedEventArgs e)
        {
            if (null == _context)
            {
                return;
            }

            // Only tabs 0 and 1 act; any other index does nothing.
            switch (this.FindViewTabControl.SelectedIndex)
            {
                case 0:
                    this.FindIdOkOnClick();
                    break;
                case 1:
                    this.FindPwOkOnClick();
                    break;
            }
        }

        private void FindIdOkDialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            var window = System.Windows.Window.GetWindow(this) as SignInWindow;
            if (null == window)
            {
                return;
            }

            window.SingInDialogHost.IsOpen = false;
        }
    }
}
