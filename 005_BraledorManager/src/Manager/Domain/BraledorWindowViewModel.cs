using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 메인 창의 뷰 모델: 센터 이름과 로고.
    /// </summary>
    public class BraledorWindowViewModel : ViewModelBase
    {
    }
}
