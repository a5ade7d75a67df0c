/*
 * Exercise-list card that opens a help dialog on double-click or hyperlink click. PopupDialog
 * builds a CardJapanComment that shares this card's DataContext and takes its text from the Japan
 * view model's bottom-block comment. It shows the dialog in the main window's RootDialog host only
 * if that host is not already open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using Braledor.Manager.Views.Home;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class CardJapanExerciseList : UserControl
    {
        /// <summary>
        /// Re-entry guard. It is false while a help dialog is being built or shown, so repeated
        /// clicks do not stack dialogs.
        /// </summary>
        private bool UseDialog = true;

        public CardJapanExerciseList()
        {
            InitializeComponent();
        }
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key >= Key.Left && e.Key <= Key.Down) || e.Key == Key.Tab)  
            {
				e.Handled = true;
			}
        }
        #region event
        private void Card_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PopupDialog();
        }
        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            PopupDialog();
        }

        /// <summary>
        /// Clears UseDialog before awaiting and restores it after the dialog closes. If the host is
        /// already open, no dialog is shown and the flag is restored at once.
        /// </summary>
        private async void PopupDialog()
        {
            if (UseDialog)
            {
                UseDialog = false;
                var helpView = new CardJapanComment
                {
                    UseDialog = false,
                    sFormTitle = Braledor.Manager.Properties.Resources.EXERCISE_HelperTitle,
                    DataContext = this.DataContext,
                    Height = Double.NaN
                };

                // If DataContext is not a FoodJapanViewModel, the cast throws and the exception is
                // swallowed, leaving the comment text unchanged.
                try
                {
                    Braledor.Manager.Domain.FoodJapanViewModel _viewTemp = (Braledor.Manager.Domain.FoodJapanViewModel)this.DataContext;
                    helpView.txtComment.Text = _viewTemp.CommentTextBootomBlock;
                }
                catch (Exception)
                {
                }

                helpView.DialogCloseButton.Visibility = Visibility.Visible;
                var mainWindow = (BraledorWindow)Application.Current.MainWindow;
                if (mainWindow.RootDialogHost.IsOpen == false)
                {
                    await DialogHost.Show(helpView, "RootDialog");
                }
                UseDialog = true;
            }
        }
        #endregion
    }
}
