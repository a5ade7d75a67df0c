/*
 * Opens a CardJapanComment dialog in the main window's "RootDialog" host when the card is
 * double-clicked or its hyperlink is clicked. The dialog is titled with the exercise helper text
 * and, when the DataContext is a FoodKoreaViewModel, gets that model's bottom comment text.
 * UseDialog is cleared while the dialog is pending and set again after it closes, so repeated
 * clicks do not stack dialogs. Arrow and Tab keys are swallowed inside the card.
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
    /// CardKoreaExerciseList.xaml 的互動邏輯
    /// </summary>
    public partial class CardKoreaExerciseList : UserControl
    {
        /// <summary>
        /// False while this card's dialog is open, which makes further calls to PopupDialog do
        /// nothing.
        /// </summary>
        private bool UseDialog = true;

        public CardKoreaExerciseList()
        {
            InitializeComponent();
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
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
                // Cleared before the await, so a second click while the dialog is open returns
                // early.
                UseDialog = false;
                CardJapanComment dialog = new CardJapanComment()
                {
                    DataContext = DataContext,
                    Height = double.NaN, //最大高度
                    UseDialog = false,
                    sFormTitle = Properties.Resources.EXERCISE_HelperTitle
                };

                try
                {
                    // With a DataContext of any other type, this method leaves the comment text
                    // unset.
                    var viewModel = DataContext as FoodKoreaViewModel;
                    if (viewModel != null)
                        dialog.txtComment.Text = viewModel.CommentTextBootomBlock;
                }
                catch
                {

                }

                dialog.DialogCloseButton.Visibility = Visibility.Visible;
                // If another dialog already holds the root host, none is shown and the flag is
                // reset right away.
                if (!((BraledorWindow) Application.Current.MainWindow).RootDialogHost.IsOpen)
                {
                    await DialogHost.Show(dialog, "RootDialog");
                }

                // Runs once the awaited DialogHost.Show completes after the dialog closes, which
                // allows the next click to open it again.
                UseDialog = true;
            }
        }
    }
}
