/*
 * Holds the login form's center ID, password, auto-login choice and error message; each property
 * raises a change notification on every assignment so bound controls refresh.
 */
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 로그인 화면(LoginView)의 뷰 모델: 센터 ID, 비밀번호, 자동 로그인, 오류 문구.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        private string _accountId;
        private string _accountPassword;
        /// <summary>
        /// Defaults to false, so auto-login stays off until set.
        /// </summary>
        private bool _isAutoLogin;
        private string _errorText;

        public string AccountId
        {
            get { return _accountId; }
            set { _accountId = value; RaisePropertyChanged(nameof(AccountId)); }
        }

        public string AccountPassword
        {
            get { return _accountPassword; }
            set { _accountPassword = value; RaisePropertyChanged(nameof(AccountPassword)); }
        }

        public bool IsAutoLogin
        {
            get { return _isAutoLogin; }
            set { _isAutoLogin = value; RaisePropertyChanged(nameof(IsAutoLogin)); }
        }

        /// <summary>
        /// Setting it, even to empty text, pushes the new message to the bound control.
        /// </summary>
        public string ErrorText
        {
            get { return _errorText; }
            set { _errorText = value; RaisePropertyChanged(nameof(ErrorText)); }
        }
    }
}
