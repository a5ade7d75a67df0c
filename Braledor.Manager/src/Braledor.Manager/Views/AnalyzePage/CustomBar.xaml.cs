/*
 * Code-behind for a bar control whose constructor only loads its XAML-defined content, with no
 * state or logic of its own.
 */
using MaterialDesignThemes.Wpf;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class CustomBar
    {
        public CustomBar()
        {
            InitializeComponent();
        }
    }
}
