/*
 * Holds the center sign-up fields for two-way binding, picks or clears a logo file through
 * commands, and reports a single validation error through IDataErrorInfo. The duplicate-email flag
 * is set from outside and cleared by the indexer the first time WPF asks about the email account
 * field, so the error shows for one validation pass. The BindingExpression properties let the view
 * hand over its bindings to whatever code needs to re-run that validation.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using Microsoft.Win32;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 센터 가입/센터 정보 화면의 뷰 모델.
    /// 이메일이 이미 쓰이고 있으면(IsEmailDuplicate) 이메일 계정 입력란에 오류를 한 번 보인다.
    /// </summary>
    public class CenterJoinViewModel : ViewModelBase, IDataErrorInfo
    {
        private string _centerId;
        private string _centerPassword;
        private string _centerPasswordReinput;
        private string _centerName;
        private string _centerAddress;
        private string _centerAddressExtra;
        private string _centerPhoneNumber;
        private string _centerEmailAccount;
        private string _centerEmailDomain;
        private string _centerLogoPath;
        private string _centerLogoFilename;
        /// <summary>
        /// Starts true because no logo is chosen yet; SelectLogo sets it to false and DeleteLogo
        /// sets it back to true.
        /// </summary>
        private bool _centerLogoViewText = true;
        private string _centerEgymURL;
        private string _centerBasicAuth;

        public CenterJoinViewModel()
        {
            // Both commands wrap private methods and can always execute.
            LogoSelectCommand = new Command(SelectLogo);
            LogoDeleteCommand = new Command(DeleteLogo);
        }

        #region 입력 값
        public string CenterId { get { return _centerId; } set { _centerId = value; RaisePropertyChanged(nameof(CenterId)); } }
        public string CenterPassword { get { return _centerPassword; } set { _centerPassword = value; RaisePropertyChanged(nameof(CenterPassword)); } }
        public string CenterPasswordReinput { get { return _centerPasswordReinput; } set { _centerPasswordReinput = value; RaisePropertyChanged(nameof(CenterPasswordReinput)); } }
        public string CenterName { get { return _centerName; } set { _centerName = value; RaisePropertyChanged(nameof(CenterName)); } }
        public string CenterAddress { get { return _centerAddress; } set { _centerAddress = value; RaisePropertyChanged(nameof(CenterAddress)); } }
        public string CenterAddressExtra { get { return _centerAddressExtra; } set { _centerAddressExtra = value; RaisePropertyChanged(nameof(CenterAddressExtra)); } }
        public string CenterPhoneNumber { get { return _centerPhoneNumber; } set { _centerPhoneNumber = value; RaisePropertyChanged(nameof(CenterPhoneNumber)); } }
        public string CenterEmailAccount { get { return _centerEmailAccount; } set { _centerEmailAccount = value; RaisePropertyChanged(nameof(CenterEmailAccount)); } }
        public string CenterEmailDomain { get { return _centerEmailDomain; } set { _centerEmailDomain = value; RaisePropertyChanged(nameof(CenterEmailDomain)); } }
        public string CenterEgymURL { get { return _centerEgymURL; } set { _centerEgymURL = value; RaisePropertyChanged(nameof(CenterEgymURL)); } }
        public string CenterBasicAuth { get { return _centerBasicAuth; } set { _centerBasicAuth = value; RaisePropertyChanged(nameof(CenterBasicAuth)); } }
        #endregion

        #region 로고
        /// <summary>로고 파일 경로 (선택한 원본 파일)</summary>
        public string CenterLogoPath { get { return _centerLogoPath; } set { _centerLogoPath = value; RaisePropertyChanged(nameof(CenterLogoPath)); } }
        public string CenterLogoFilename { get { return _centerLogoFilename; } set { _centerLogoFilename = value; RaisePropertyChanged(nameof(CenterLogoFilename)); } }
        /// <summary>로고가 없으면 true : 로고 자리에 안내 문구를 보인다.</summary>
        public bool CenterLogoViewText { get { return _centerLogoViewText; } set { _centerLogoViewText = value; RaisePropertyChanged(nameof(CenterLogoViewText)); } }

        public ICommand LogoSelectCommand { get; }
        public ICommand LogoDeleteCommand { get; }

        private void SelectLogo()
        {
            var dialog = new OpenFileDialog { Filter = "Image (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp" };
            // Cancelling or closing the dialog returns false or null, which leaves all three logo
            // values unchanged.
            if (dialog.ShowDialog() != true) return;

            // Only the path and file name are stored; the file is not read or copied here.
            CenterLogoPath = dialog.FileName;
            CenterLogoFilename = Path.GetFileName(dialog.FileName);
            CenterLogoViewText = false;
        }

        private void DeleteLogo()
        {
            // The logo values are cleared to empty strings, not null.
            CenterLogoPath = string.Empty;
            CenterLogoFilename = string.Empty;
            CenterLogoViewText = true;
        }
        #endregion

        #region 입력란 바인딩 (검증을 다시 돌릴 때 쓴다)
        public BindingExpression CenterIdBoxBinding { get; set; }
        public BindingExpression AccoutBoxBinding { get; set; }
        public BindingExpression DomainBoxBinding { get; set; }
        public BindingExpression PasswordBoxReinputBinding { get; set; }
        #endregion

        /// <summary>서버에서 이미 쓰이는 이메일로 확인되면 true, 한 번 알린 뒤 false 로 돌아간다.</summary>
        public bool IsEmailDuplicate { get; set; }

        /// <summary>
        /// No object-level error is reported; all validation is per property in the indexer.
        /// </summary>
        public string Error => string.Empty;

        public string this[string columnName]
        {
            get
            {
                // Any other property, or the email field when no duplicate is flagged, validates
                // without error.
                if (columnName != nameof(CenterEmailAccount) || !IsEmailDuplicate) return string.Empty;

                // Reading the error clears the flag. For example, with IsEmailDuplicate true the
                // first query returns the duplicate message and the next returns an empty string,
                // unless the flag is set again.
                IsEmailDuplicate = false;
                return Properties.Resources.ErrorMessageDuplicateEmail;
            }
        }

        /// <summary>
        /// Minimal ICommand: CanExecute is always true and CanExecuteChanged ignores subscribers,
        /// so bound buttons stay enabled.
        /// </summary>
        private class Command : ICommand
        {
            private readonly Action _execute;

            public Command(Action execute)
            {
                _execute = execute;
            }

            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter) => true;

            /// <summary>
            /// The command parameter is ignored.
            /// </summary>
            public void Execute(object parameter) => _execute();
        }
    }
}
