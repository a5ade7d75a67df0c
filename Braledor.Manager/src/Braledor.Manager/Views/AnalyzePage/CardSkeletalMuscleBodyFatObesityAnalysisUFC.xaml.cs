/*
 * Code-behind for a card variant whose double-click and hyperlink handlers are empty, so it opens
 * no popup. Its only active behaviour is swallowing arrow keys and Tab.
 */
using MaterialDesignThemes.Wpf;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Properties;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class CardSkeletalMuscleBodyFatObesityAnalysisUFC
    {
        public CardSkeletalMuscleBodyFatObesityAnalysisUFC()
        {
            InitializeComponent();
        }

        #region Event Handlers

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking the arrow keys (Key.Left to Key.Down) and Tab handled keeps later handlers
            // from acting on them.
            if (e.Key >= Key.Left && e.Key <= Key.Down || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        private void Card_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
           
        }

        #endregion

    }
}
