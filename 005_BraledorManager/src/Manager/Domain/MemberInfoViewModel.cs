using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 회원 추가/수정 화면(MemberView)의 뷰 모델.
    /// </summary>
    public class MemberInfoViewModel : ViewModelBase
    {
    }
}
