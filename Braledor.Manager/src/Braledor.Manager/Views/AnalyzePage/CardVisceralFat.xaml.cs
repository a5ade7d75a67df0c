/*
 * Code-behind for the visceral fat card. The constructor shrinks some text elements for certain
 * interface languages, and a hyperlink click or double-click opens an enlarged copy that shares
 * the same DataContext in the main window's root dialog host. Arrow keys and Tab are swallowed on
 * the card.
 */
using MaterialDesignThemes.Wpf;
using System;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Properties;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class CardVisceralFat
    {
        /// <summary>
        /// This is false only on the popup copy, so that copy cannot open further popups.
        /// </summary>
        private bool _useDialog = true;

        public CardVisceralFat()
        {
            InitializeComponent();

            // Seven language tags get a smaller font and a fixed height for the value label, and
            // any other tag keeps the XAML values; for example, "it-IT" passes this test and the
            // next one.
            if (Properties.Settings.Default.LanguageTag.Equals("es-ES") || Properties.Settings.Default.LanguageTag.Equals("en-US") || Properties.Settings.Default.LanguageTag.Equals("de-DE") || Properties.Settings.Default.LanguageTag.Equals("ru-RU") || Properties.Settings.Default.LanguageTag.Equals("pl-PL") || Properties.Settings.Default.LanguageTag.Equals("it-IT") || Properties.Settings.Default.LanguageTag.Equals("fr-FR"))
            {
                RealValueTextBlockName.FontSize = 12;
                RealValueTextBlockName.Height = 38;
            }

            // Only Italian also resizes the waist-hip ratio title and its value.
            if (Properties.Settings.Default.LanguageTag.Equals("it-IT"))
            {
                TitleWaistHipRatio.Height = 38;
                TitleWaistHipRatio.FontSize = 12;
                TitleWaistHipRatioValue.FontSize = 14;
            }

        }

        #region Event Handlers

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
            if (!_useDialog)
            {
                return;
            }
            //Popup Dialog
            var dialog = new CardVisceralFat() { DataContext = DataContext, Height = double.NaN, _useDialog = false, HyperlinkTextBlock = { Visibility = Visibility.Collapsed } };
            // This copy keeps the XAML comment text and only changes its layout: it spans two
            // columns, is not trimmed, and has a NaN (auto) height so it is not clipped.
            dialog.CommentTextBlock.SetValue(Grid.ColumnSpanProperty, 2);
            dialog.CommentTextBlock.TextTrimming = TextTrimming.None;
            dialog.CommentTextBlock.SetValue(MarginProperty, new Thickness(0, 5, 0, 12));
            dialog.CommentGrid.Height = double.NaN;
            dialog.DialogCloseButton.Visibility = Visibility.Visible;
            dialog.CommentTextBlock.Visibility = Visibility.Visible;

            var window = (BraledorWindow)System.Windows.Application.Current.MainWindow;

            // The dialog opens only if the root host is not already showing one.
            if (!window.RootDialogHost.IsOpen)
                await DialogHost.Show(dialog, "RootDialog");
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // The arrow keys (Key.Left to Key.Down) and Tab are marked handled, so later handlers
            // on the route ignore them.
            if (e.Key >= Key.Left && e.Key <= Key.Down || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        #endregion

    }
}
