/*
 * Drives the child growth card, which opens an enlarged copy of itself as a dialog on a hyperlink
 * click or double-click. The copy shares this card's DataContext, has UseDialog false so it cannot
 * open another popup, and shows the comment spanning both columns. Arrow and Tab keys are marked
 * handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Braledor.Manager.Properties;
using Braledor.Api.Model;
using Braledor.Util;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// CardChildGrowth.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class CardChildGrowth : UserControl
    {
        public bool UseDialog = true;

        public CardChildGrowth()
        {
            InitializeComponent();
        }

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            PopupDialog();
        }

        private void Card_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PopupDialog();
        }

        private async void PopupDialog()
        {
            if (UseDialog)
            {
                // Because the copy's UseDialog is false, its own click handlers do nothing. Its
                // hyperlink is hidden since the comment is shown in full.
                var cardChildGrowth = new CardChildGrowth()
                {
                    DataContext = this.DataContext,
                    Height = double.NaN,
                    UseDialog = false,
                    HyperlinkTextBlock =
                    {
                        Visibility = Visibility.Collapsed
                    }
                };

                cardChildGrowth.CommentTextBlock.SetValue(Grid.ColumnSpanProperty, 2);
                cardChildGrowth.CommentTextBlock.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 5, 0, 12));
                cardChildGrowth.CommentGrid.Height = double.NaN;
                cardChildGrowth.DialogCloseButton.Visibility = Visibility.Visible;
                cardChildGrowth.CommentTextBlock.Visibility = Visibility.Visible;

                // The copy is shown only while the root dialog host is closed.
                if (!((Home.BraledorWindow)Application.Current.MainWindow).RootDialogHost.IsOpen)
                {
                    //show the dialog
                    await DialogHost.Show(cardChildGrowth, "RootDialog");
                }
            }
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // The four arrow keys (Left to Down) and Tab are swallowed.
            if (e.Key >= Key.Left && e.Key <= Key.Down || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }
    }
}
