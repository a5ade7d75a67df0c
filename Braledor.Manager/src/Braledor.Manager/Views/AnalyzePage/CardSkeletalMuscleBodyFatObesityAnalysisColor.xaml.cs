/*
 * Code-behind for the colour variant of the skeletal muscle, body fat and obesity card. It works
 * like the plain card: a double-click or hyperlink click opens an auto-height copy that shares the
 * same DataContext, shows the full description and a close button, and appears in the main
 * window's root dialog host. The copy's dialog flag is cleared, so it cannot open another popup.
 */
using MaterialDesignThemes.Wpf;
using System;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Properties;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class CardSkeletalMuscleBodyFatObesityAnalysisColor
    {
        /// <summary>
        /// This is false only on the popup copy, which stops that copy from opening a popup of its
        /// own.
        /// </summary>
        private bool _useDialog = true;

        public CardSkeletalMuscleBodyFatObesityAnalysisColor()
        {
            InitializeComponent();
        }

        #region Event Handlers

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Left through Key.Down are the arrow keys; these and Tab are marked handled so
            // they go no further on the route.
            if (e.Key >= Key.Left && e.Key <= Key.Down || e.Key == Key.Tab)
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
            if (!_useDialog)
            {
                return;
            }
            //Popup Dialog
            var dialog = new CardSkeletalMuscleBodyFatObesityAnalysisColor() { DataContext = DataContext, Height = double.NaN, _useDialog = false, HyperlinkTextBlock = { Visibility = Visibility.Collapsed }, CommentTextBlock = { Text = Properties.Resources.SkeletalMuscleBodyFatObesityAnalysisDescription, TextTrimming = TextTrimming.None } };
            // With NaN heights and a span of two columns, the comment text can show in full
            // instead of being trimmed to the card's size.
            dialog.CommentTextBlock.SetValue(Grid.ColumnSpanProperty, 2);
            dialog.CommentTextBlock.SetValue(MarginProperty, new Thickness(0, 5, 0, 12));
            dialog.CommentGrid.Height = double.NaN;
            dialog.DialogCloseButton.Visibility = Visibility.Visible;
            dialog.CommentTextBlock.Visibility = Visibility.Visible;

            var window = (BraledorWindow)System.Windows.Application.Current.MainWindow;

            // Show is called only when no dialog is open in the root host.
            if (!window.RootDialogHost.IsOpen)
                await DialogHost.Show(dialog, "RootDialog");
        }

        #endregion

    }
}
