using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// DICOM / Work List 설정 팝업의 뷰 모델: 서버 IP 입력칸 (ValidationRuleIPAddress 로 검사).
    /// 나머지 값은 팝업이 입력칸과 설정 사이에서 직접 옮긴다.
    /// </summary>
    public class SettingInterfaceDicomViewModel : ViewModelBase
    {
        private string _serverIP;

        public string ServerIP
        {
            get => _serverIP;
            // Notifies on every assignment, equal value or not.
            set { _serverIP = value; RaisePropertyChanged(nameof(ServerIP)); }
        }
    }
}
