/*
 * Bindable state for the data-management settings page: paths and dates for backup, restore,
 * import and export, the auto-backup switch and period, the NEIS school level, the remote database
 * address and the account fields. Every property goes through the local Set helper. Nothing here
 * validates, saves or links the values to one another. The period and school-level choices are
 * separate flags, so keeping only one of each group true is up to whoever sets them.
 */
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 데이터 관리 설정 화면의 뷰 모델: 백업/복원 경로와 날짜, 자동 백업 주기, 가져오기/내보내기 파일,
    /// NEIS 학교 구분, 원격 DB 주소, DB 계정 입력칸. 값은 SettingDataManagerView 가 채우고 저장한다.
    /// </summary>
    public class SettingDataManagerViewModel : ViewModelBase
    {
        private string _seletedPath;
        private string _dataBackupDate;
        private string _restoreDate;
        private string _searchFilePath;
        private string _searchContactFilePath;
        private string _seletedExportPath;
        private string _dataExportPath;
        private string _dataImportPath;
        private string _neisExportPath;
        private string _neisImportPath;
        private string _remoteDatabaseIP;
        private string _accountIdEmpty;
        private string _accountPwdEmpty;
        private string _accountPwdReEmpty;
        private bool _isBackupAuto;
        private bool _isDurationOneDay;
        private bool _isDurationThreeDays;
        private bool _isDurationOneWeek;
        private bool _isDurationTwoWeeks;
        private bool _isDurationOneMonth;
        private bool _isElementarySchool;
        private bool _isMiddleSchool;
        private bool _isHighSchool;

        /// <summary>
        /// Does not compare old and new values, so assigning the same value still raises the
        /// notification. The property name comes from CallerMemberName, so this must be called
        /// directly from a property setter.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Every string property starts as null until the view assigns it.
        /// </summary>
        public string SeletedPath { get => _seletedPath; set => Set(ref _seletedPath, value); }

        public string DataBackupDate { get => _dataBackupDate; set => Set(ref _dataBackupDate, value); }

        public string RestoreDate { get => _restoreDate; set => Set(ref _restoreDate, value); }

        public string SearchFilePath { get => _searchFilePath; set => Set(ref _searchFilePath, value); }

        public string SearchContactFilePath { get => _searchContactFilePath; set => Set(ref _searchContactFilePath, value); }

        public string SeletedExportPath { get => _seletedExportPath; set => Set(ref _seletedExportPath, value); }

        public string DataExportPath { get => _dataExportPath; set => Set(ref _dataExportPath, value); }

        public string DataImportPath { get => _dataImportPath; set => Set(ref _dataImportPath, value); }

        public string NeisExportPath { get => _neisExportPath; set => Set(ref _neisExportPath, value); }

        public string NeisImportPath { get => _neisImportPath; set => Set(ref _neisImportPath, value); }

        public string RemoteDatabaseIP { get => _remoteDatabaseIP; set => Set(ref _remoteDatabaseIP, value); }

        public string AccountIdEmpty { get => _accountIdEmpty; set => Set(ref _accountIdEmpty, value); }

        public string AccountPwdEmpty { get => _accountPwdEmpty; set => Set(ref _accountPwdEmpty, value); }

        public string AccountPwdReEmpty { get => _accountPwdReEmpty; set => Set(ref _accountPwdReEmpty, value); }

        /// <summary>
        /// IsBackupAuto and the five IsDuration flags are independent; this class does not tie the
        /// period to the switch.
        /// </summary>
        public bool IsBackupAuto { get => _isBackupAuto; set => Set(ref _isBackupAuto, value); }

        public bool IsDurationOneDay { get => _isDurationOneDay; set => Set(ref _isDurationOneDay, value); }

        public bool IsDurationThreeDays { get => _isDurationThreeDays; set => Set(ref _isDurationThreeDays, value); }

        public bool IsDurationOneWeek { get => _isDurationOneWeek; set => Set(ref _isDurationOneWeek, value); }

        public bool IsDurationTwoWeeks { get => _isDurationTwoWeeks; set => Set(ref _isDurationTwoWeeks, value); }

        public bool IsDurationOneMonth { get => _isDurationOneMonth; set => Set(ref _isDurationOneMonth, value); }

        /// <summary>
        /// The school-level flags are also independent booleans, and all of them start false.
        /// </summary>
        public bool IsElementarySchool { get => _isElementarySchool; set => Set(ref _isElementarySchool, value); }

        public bool IsMiddleSchool { get => _isMiddleSchool; set => Set(ref _isMiddleSchool, value); }

        public bool IsHighSchool { get => _isHighSchool; set => Set(ref _isHighSchool, value); }
    }
}
