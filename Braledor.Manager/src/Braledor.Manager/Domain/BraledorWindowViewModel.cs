using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 메인 창의 뷰 모델: 센터 이름과 로고.
    /// </summary>
    public class BraledorWindowViewModel : ViewModelBase
    {
        private string _centerName;
        private string _centerLogoImg;

        public string CenterName
        {
            get { return _centerName; }
            // The setter always raises PropertyChanged, even when the value is unchanged, so bound
            // views refresh on every assignment.
            set { _centerName = value; RaisePropertyChanged(nameof(CenterName)); }
        }

        /// <summary>로고 그림 파일 경로</summary>
        public string CenterLogoImg
        {
            get { return _centerLogoImg; }
            set { _centerLogoImg = value; RaisePropertyChanged(nameof(CenterLogoImg)); }
        }
    }
}
