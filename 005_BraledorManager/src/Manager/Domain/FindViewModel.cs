using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// ID/비밀번호 찾기 화면의 뷰 모델.
    /// </summary>
    public class FindViewModel : ViewModelBase
    {
    }
}
