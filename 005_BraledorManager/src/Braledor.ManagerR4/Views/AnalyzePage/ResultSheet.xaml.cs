using System.Windows.Controls;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// 분석 화면의 결과지 탭.
    /// </summary>
    public partial class ResultSheet : UserControl
    {
    }
}
