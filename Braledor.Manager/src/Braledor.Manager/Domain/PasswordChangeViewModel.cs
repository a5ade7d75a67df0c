/*
 * Holds the three password inputs for the change and reset screens and checks only the
 * current-password field through IDataErrorInfo. WPF calls the indexer when it validates a bound
 * property. The indexer first reports the one-shot server rejection flag, then compares the typed
 * current password with the known Password.
 */
using System.ComponentModel;
using System.Windows.Data;
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;

    /// <summary>
    /// 비밀번호 변경(PasswordChangeView) / 재설정(ResetPasswordView) 화면의 뷰 모델.
    /// 현재 비밀번호가 틀리면(CurrentPasswordNotValid) 현재 비밀번호 입력란에 오류를 한 번 보인다.
    /// </summary>
    public class PasswordChangeViewModel : ViewModelBase, IDataErrorInfo
    {
        private string _currentPassword;
        private string _newPassword;
        private string _newPasswordReinput;

        /// <summary>지금 센터 비밀번호 (PasswordChangeView 가 받는다)</summary>
        public string Password { get; set; }

        public string CurrentPassword
        {
            get { return _currentPassword; }
            set { _currentPassword = value; RaisePropertyChanged(nameof(CurrentPassword)); }
        }

        public string NewPassword
        {
            get { return _newPassword; }
            set { _newPassword = value; RaisePropertyChanged(nameof(NewPassword)); }
        }

        public string NewPasswordReinput
        {
            get { return _newPasswordReinput; }
            set { _newPasswordReinput = value; RaisePropertyChanged(nameof(NewPasswordReinput)); }
        }

        /// <summary>서버가 비밀번호 변경을 거절하면 true, 한 번 알린 뒤 false 로 돌아간다.</summary>
        public bool CurrentPasswordNotValid { get; set; }

        public BindingExpression CurrentPasswordBindingExpression { get; set; }

        public string Error => string.Empty;

        public string this[string columnName]
        {
            get
            {
                if (columnName != nameof(CurrentPassword)) return string.Empty;

                // The flag is cleared as it is read, so the rejection message shows for one
                // validation pass only. The next validation of CurrentPassword falls through to
                // the comparison below.
                if (CurrentPasswordNotValid)
                {
                    CurrentPasswordNotValid = false;
                    return Resources.ErrorMessagePasswordNotValid;
                }

                // A null Password skips this check entirely. A null CurrentPassword is compared as
                // an empty string, so with Password "abc" and nothing typed, the field shows the
                // incorrect-ID-or-password message.
                if (Password != null && !Password.Equals(CurrentPassword ?? string.Empty))
                {
                    return Resources.ErrorMessageIncorrectAccountIdOrPassword;
                }
                return string.Empty;
            }
        }
    }
}
