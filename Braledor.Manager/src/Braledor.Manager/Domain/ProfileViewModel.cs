/*
 * Bindable center profile data for the profile popup: name, email and logo image path. Each setter
 * stores the value and raises PropertyChanged so the view refreshes. Nothing here validates or
 * converts, so whatever the caller assigns, null included, is shown as is.
 */
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 센터 프로필 팝업(ProfileView)의 뷰 모델.
    /// </summary>
    public class ProfileViewModel : ViewModelBase
    {
        private string _centerName;
        private string _centerEmail;
        private string _centerLogoImgSrc;

        public string CenterName
        {
            get { return _centerName; }
            set { _centerName = value; RaisePropertyChanged(nameof(CenterName)); }
        }

        public string CenterEmail
        {
            get { return _centerEmail; }
            set { _centerEmail = value; RaisePropertyChanged(nameof(CenterEmail)); }
        }

        /// <summary>로고 그림 파일 경로</summary>
        public string CenterLogoImgSrc
        {
            get { return _centerLogoImgSrc; }
            set { _centerLogoImgSrc = value; RaisePropertyChanged(nameof(CenterLogoImgSrc)); }
        }
    }
}
