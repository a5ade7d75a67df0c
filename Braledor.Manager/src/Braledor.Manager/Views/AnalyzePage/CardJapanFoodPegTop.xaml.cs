/*
 * Shows a card and, on a double-click or a hyperlink click, opens a larger copy of itself in the
 * main window's "RootDialog" host. The copy shares the same DataContext and has UseDialog turned
 * off, so clicking inside it opens nothing further. Arrow and Tab keys are swallowed inside the
 * card.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Home;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// CardJapanFoodPegTop.xaml 的互動邏輯
    /// </summary>
    public partial class CardJapanFoodPegTop : UserControl
    {
        /// <summary>
        /// When false, PopupDialog does nothing; the popup copy sets it to false so it cannot open
        /// a dialog of its own.
        /// </summary>
        public bool UseDialog = true;

        public CardJapanFoodPegTop()
        {
            InitializeComponent();
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking these keys handled keeps them from moving keyboard focus around or out of
            // the card.
            if (
                e.Key == Key.Up ||
                e.Key == Key.Down ||
                e.Key == Key.Left ||
                e.Key == Key.Right ||
                e.Key == Key.Tab
            )
            {
                e.Handled = true;
            }
        }

        private void Card_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PopupDialog();
        }

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            PopupDialog();
        }

        private async void PopupDialog()
        {
            if (UseDialog)
            {

                // A Height of NaN lets the copy size to its content, and the hyperlink is hidden
                // because in the copy it would only call the disabled PopupDialog.
                var dialog = new CardJapanFoodPegTop()
                {
                    DataContext = DataContext,
                    Height = double.NaN, //最大高度
                    UseDialog = false,
                    HyperlinkTextBlock = { Visibility = Visibility.Collapsed }
                };
                try
                {

                    // Scales the 788 by 350 card by 1.5, so the copy and its MainCard both become
                    // 1182 by 525.
                    float iMultiple = 1.5f;
                    dialog.Width = 788 * iMultiple;
                    dialog.Height = 350 * iMultiple;
                    dialog.MainCard.Width = 788 * iMultiple;
                    dialog.MainCard.Height = 350 * iMultiple;
                }
                catch
                {

                }

                dialog.CommentGrid.Height = double.NaN;  //改高度
                dialog.DialogCloseButton.Visibility = Visibility.Visible;
                // The root host shows one dialog at a time, so nothing opens while another dialog
                // is already open.
                if (!((BraledorWindow)Application.Current.MainWindow).RootDialogHost.IsOpen)
                {
                    await DialogHost.Show(dialog, "RootDialog");
                }
            }
        }
    }
}
