using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 메인 창 왼쪽 메뉴의 버튼 하나 (Content 는 누르면 보일 화면). IconKind* 는 상태별 그림 경로.
    /// </summary>
    public class LeftNavigationViewModel : ViewModelBase
    {
        private string _iconKind;
        private string _iconKindSelect;
        /// <summary>
        /// Buttons are usable until something sets IsEnable to false.
        /// </summary>
        private bool _isEnable = true;

        public object Content { get; set; }

        public string IconKind
        {
            get { return _iconKind; }
            set { _iconKind = value; RaisePropertyChanged(nameof(IconKind)); }
        }

        /// <summary>
        /// IconKindOver and IconKindPress raise no change notification, so they must be set before
        /// the view binds to them.
        /// </summary>
        public string IconKindOver { get; set; }
        public string IconKindPress { get; set; }

        public string IconKindSelect
        {
            get { return _iconKindSelect; }
            set { _iconKindSelect = value; RaisePropertyChanged(nameof(IconKindSelect)); }
        }

        /// <summary>버튼 사용 가능 여부 (측정 시작 버튼: 선택한 회원이 있고 장비가 연결된 때)</summary>
        public bool IsEnable
        {
            get { return _isEnable; }
            set { _isEnable = value; RaisePropertyChanged(nameof(IsEnable)); }
        }
    }
}
