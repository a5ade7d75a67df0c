using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 결과지 탭(ResultSheet)의 뷰 모델: 결과지 그림을 그린다.
    /// </summary>
    public class ResultSheetViewModel : ViewModelBase
    {
    }
}
