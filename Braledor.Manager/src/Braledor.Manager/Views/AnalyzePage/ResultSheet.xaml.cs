using System.Windows.Controls;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// 분석 화면의 결과지 탭: 결과지 그림(ResultSheetViewModel.ResultSheetBitmapImage1/2)을 보여 준다.
    /// </summary>
    public partial class ResultSheet : UserControl
    {
        /// <summary>
        /// Loads the XAML layout; nothing in the tab exists before this call.
        /// </summary>
        public ResultSheet()
        {
            InitializeComponent();
        }
    }
}
