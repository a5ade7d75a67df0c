using Dragablz;
using MahApps.Metro.Controls;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// TabHostWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TabHostWindow : MetroWindow
    {
        public TabHostWindow()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
