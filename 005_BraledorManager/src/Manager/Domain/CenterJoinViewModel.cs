using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 센터 가입/센터 정보 화면의 뷰 모델.
    /// </summary>
    public class CenterJoinViewModel : ViewModelBase
    {
    }
}
