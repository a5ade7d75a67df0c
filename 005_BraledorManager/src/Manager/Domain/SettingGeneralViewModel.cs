using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 일반 설정 화면의 뷰 모델.
    /// </summary>
    public class SettingGeneralViewModel : ViewModelBase
    {
    }
}
