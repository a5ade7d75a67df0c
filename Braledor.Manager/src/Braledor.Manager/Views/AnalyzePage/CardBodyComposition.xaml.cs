/*
 * Builds the body composition card and opens an enlarged copy of it as a modal dialog. The
 * constructor adjusts the two title labels for the configured UI language. A hyperlink click or a
 * double-click on the card calls PopupDialog. PopupDialog builds a second instance of this control
 * that shares the same DataContext, switches it into dialog layout with the full description text,
 * and shows it in the "RootDialog" host. Arrow and Tab key presses are swallowed so they do not
 * move focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Braledor.Manager.Properties;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// CardBodyComposition.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class CardBodyComposition: UserControl
    {
        /// <summary>
        /// True on a card on the page. The popup copy gets false, so clicking or double-clicking
        /// inside the dialog does not open another dialog.
        /// </summary>
        public bool UseDialog = true;

        public CardBodyComposition()
        {
            InitializeComponent();

            // Only these language tags are matched exactly. Any other tag keeps the font sizes and
            // text from the XAML. Most branches shrink the titles to 11, Italian shrinks them to
            // 10, and some change only one of the two titles.
            if (Settings.Default.LanguageTag.Equals("es-ES")) // 스페인어
            {
                this.TitleLBM.FontSize = 11;
                this.TitleSLM.FontSize = 11;
            }
            else if (Settings.Default.LanguageTag.Equals("ru-RU"))
            { // 러시아
                this.TitleLBM.FontSize = 11;
            }
            else if (Settings.Default.LanguageTag.Equals("tr-TR"))
            { // 터키
                this.TitleSLM.FontSize = 11;
            }
            else if (Settings.Default.LanguageTag.Equals("pl-PL"))
            { // 폴란드
                this.TitleLBM.FontSize = 11;
                this.TitleSLM.FontSize = 11;
            }
            else if (Settings.Default.LanguageTag.Equals("it-IT"))
            { // 이탈리아
                this.TitleLBM.FontSize = 10;
                this.TitleSLM.FontSize = 10;
            }
            else if (Settings.Default.LanguageTag.Equals("fr-FR"))
            { // 프랑스
                this.TitleLBM.FontSize = 11;
                this.TitleSLM.FontSize = 11;
            }
            else if (Settings.Default.LanguageTag.Equals("zh-TW"))
            { // 중국
                // For zh-TW only the text of the SLM title is replaced; its font size stays as set
                // in the XAML.
                TitleSLM.Text = ("軟組織重");
            }
            else if (Settings.Default.LanguageTag.Equals("pt-PT"))
            { // 포루투칼
                this.TitleLBM.FontSize = 11;
                this.TitleSLM.FontSize = 11;
            }
            else if (Settings.Default.LanguageTag.Equals("nl-NL")) // 네덜란드
            {
                this.TitleLBM.FontSize = 11;
                this.TitleSLM.FontSize = 11;
            }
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
                // The copy reuses this card's DataContext object, so it binds to the same view
                // model. Height NaN lets it size to its content, and the hyperlink is hidden
                // because the dialog already shows the full description.
                var cardBodyComposition = new CardBodyComposition()
                {
                    DataContext = this.DataContext,
                    Height = double.NaN,
                    UseDialog = false,
                    HyperlinkTextBlock =
                    {
                        Visibility = Visibility.Collapsed
                    },
                    CommentTextBlock =
                    {
                        TextTrimming = TextTrimming.None,
                        Text = Manager.Properties.Resources.BodyCompositionAnalysisDescription
                    }
                };

                cardBodyComposition.CommentTextBlock.SetValue(Grid.ColumnSpanProperty, 2);
                cardBodyComposition.CommentTextBlock.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 5, 0, 12));
                // A NaN height makes the comment grid auto-size, so the whole untrimmed
                // description fits.
                cardBodyComposition.CommentGrid.Height = double.NaN;
                cardBodyComposition.DialogCloseButton.Visibility = Visibility.Visible;
                cardBodyComposition.CommentTextBlock.Visibility = Visibility.Visible;

                // Nothing is shown when the main window's root dialog host is already open. A
                // second double-click while a dialog is up therefore does nothing.
                if (!((Home.BraledorWindow)Application.Current.MainWindow).RootDialogHost.IsOpen)
                {
                    //show the dialog
                    await DialogHost.Show(cardBodyComposition, "RootDialog");
                }
            }
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Because && binds before ||, this reads as "arrow key, or Tab": Left through Down
            // spans the four arrow keys in the Key enum. Marking them handled keeps them from
            // moving focus inside the card.
            if (e.Key >= Key.Left && e.Key <= Key.Down || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }
    }
}
