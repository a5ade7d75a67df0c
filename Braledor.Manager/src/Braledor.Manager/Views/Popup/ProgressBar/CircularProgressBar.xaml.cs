/*
 * Code-behind for a progress indicator control that only loads its XAML layout and adds no
 * behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Braledor.Manager.Views.Popup.ProgressBar
{
    /// <summary>
    /// Interaction logic for CircularProgressBar.xaml
    /// </summary>
    public partial class CircularProgressBar : UserControl
    {
        public CircularProgressBar()
        {
            InitializeComponent();
         

        }
    }
}
