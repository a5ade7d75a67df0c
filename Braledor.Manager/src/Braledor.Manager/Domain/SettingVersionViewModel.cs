using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 버전 정보 화면의 뷰 모델: 프로그램 버전 안내 글과 DB 버전.
    /// </summary>
    public class SettingVersionViewModel : ViewModelBase
    {
        /// <summary>
        /// Both values are fixed at construction; showing new ones needs a new instance.
        /// </summary>
        public SettingVersionViewModel(string dbVersion, string versionText)
        {
            DbVersion = dbVersion;
            VersionText = versionText;
        }

        public string DbVersion { get; }

        public string VersionText { get; }
    }
}
