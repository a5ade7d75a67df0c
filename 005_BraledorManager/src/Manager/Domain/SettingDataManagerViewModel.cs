using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 데이터 관리 설정 화면의 뷰 모델.
    /// </summary>
    public class SettingDataManagerViewModel : ViewModelBase
    {
    }
}
