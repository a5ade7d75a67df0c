/*
 * Drives the comprehensive evaluation card, which opens an enlarged copy of itself in the
 * "RootDialog" host when the card is double-clicked or the fat type comment is clicked. The copy
 * shares the DataContext, has UseDialog false so it cannot open another popup, and shows the
 * comment visible, untrimmed and spanning both columns. Arrow and Tab keys are marked handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.AnalyzePage {
    /// <summary>
    /// CardComprehensiveEvaluation.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class CardComprehensiveEvaluation : UserControl {
        public bool UseDialog = true;

        public CardComprehensiveEvaluation() {
            InitializeComponent();
        }

        private void Card_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            PopupDialog();
        }

        private void FatTypeComment_OnClick(object sender, RoutedEventArgs e) {
            PopupDialog();
        }

        private async void PopupDialog() {
            if (UseDialog) {
                // Both handlers reach this method, but only a card with UseDialog true builds a
                // copy. Inside the dialog, clicks are therefore ignored.
                var comprehensiveEvaluation = new CardComprehensiveEvaluation {
                    DataContext = DataContext,
                    Height = double.NaN,
                    UseDialog = false,
                    HyperlinkTextBlock = {
                        Visibility = Visibility.Collapsed
                    },
                    CommentTextBlock =
                    {
                        Visibility = Visibility.Visible,
                        // CommentGrid에 Height을 NaN로 할 경우 Grid.ColumnSpan="2"일때 XAML에서는 Height="*" 가 자동으로 부여되지 않음, Height을 NaN로 할 경우 Visibility="Collapsed" 와 Height="Auto"가 부여되어야 하기 때문에 Visibility="Visible" 와 Height="*" 로 부여하기 위해 
                        TextTrimming = TextTrimming.None
                    }
                };

                comprehensiveEvaluation.CommentTextBlock.SetValue(Grid.ColumnSpanProperty, 2);
                comprehensiveEvaluation.CommentTextBlock.SetValue(MarginProperty, new Thickness(0, 5, 0, 12));
                comprehensiveEvaluation.CommentGrid.Height = double.NaN;
                // The close button is shown only on the copy, because the dialog relies on it to
                // be dismissed.
                comprehensiveEvaluation.DialogCloseButton.Visibility = Visibility.Visible;

                if (!((Home.BraledorWindow)Application.Current.MainWindow).RootDialogHost.IsOpen) {
                    //show the dialog
                    await DialogHost.Show(comprehensiveEvaluation, "RootDialog");
                }
            }
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e) {
            // The arrow keys (Left to Down in the Key enum) and Tab are marked handled, so they do
            // not move focus within the card.
            if (e.Key >= Key.Left && e.Key <= Key.Down || e.Key == Key.Tab) {
                e.Handled = true;
            }
        }
    }
}
