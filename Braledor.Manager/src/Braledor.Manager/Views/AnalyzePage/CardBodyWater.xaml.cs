/*
 * Drives the body water card, which can open a tabbed, enlarged copy of itself in the "RootDialog"
 * host on a hyperlink click or double-click. PopupDialog builds the copy with UseDialog false and
 * gives it a fresh BodyWaterViewModel over the same Analysis. It also starts the copy on the tab
 * currently selected in the card. When the copy loads, BodyWater_Loaded shows or hides its second
 * and third tab headers. That choice depends on the machine code, the language derived from the
 * machine's ApVersion, the unit flag IsKgLb, and whether the trunk values of intracellular water
 * and edema are positive.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Braledor.Manager.Domain;
using Braledor.Util;
using Dragablz;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// CardBodyWater.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class CardBodyWater : UserControl
    {
        /// <summary>
        /// Marks whether this instance is the card on the page (true) or the popup copy (false).
        /// PopupDialog acts only when it is true, and BodyWater_Loaded acts only when it is false.
        /// </summary>
        private bool UseDialog = true;

        public CardBodyWater()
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
                var cardBodyWater = new CardBodyWater()
                {
                    Height = double.NaN,
                    UseDialog = false,
                    HyperlinkTextBlock =
                    {
                        Visibility = Visibility.Collapsed
                    },
                    CommentTextBlock =
                    {
                        // CommentGrid에 Height을 NaN로 할 경우 Grid.ColumnSpan="2"일때 XAML에서는 Height="*" 가 자동으로 부여되지 않음, Height을 NaN로 할 경우 Visibility="Collapsed" 와 Height="Auto"가 부여되어야 하기 때문에 Visibility="Visible" 와 Height="*" 로 부여하기 위해 
                        Visibility = Visibility.Visible
                    }
                };

                // The copy gets a new view model that shares only the Analysis. That way,
                // switching IsNewLineToSpaceConvert off for the dialog leaves the card's own view
                // model unchanged. If the DataContext is not a BodyWaterViewModel, the copy gets
                // none and the cast below yields null.
                if (this.DataContext is BodyWaterViewModel dataContext) {
                    var newDataContext = new BodyWaterViewModel()
                    {
                        Analysis = dataContext.Analysis
                    };
                    cardBodyWater.DataContext = newDataContext;
                }


                cardBodyWater.CommentTextBlock.SetValue(Grid.ColumnSpanProperty, 2);
                cardBodyWater.CommentTextBlock.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 5, 0, 12));
                cardBodyWater.CommentTextBlock.TextTrimming = TextTrimming.None;
                cardBodyWater.CommentGrid.Height = double.NaN;
                cardBodyWater.DialogCloseButton.Visibility = Visibility.Visible;
                // Opens the dialog on the tab the card currently shows. Newline conversion is then
                // switched off, so the comment keeps its line breaks in the larger view.
                cardBodyWater.TabMenu.SelectedIndex = TabMenu.SelectedIndex;
                (cardBodyWater.DataContext as BodyWaterViewModel).IsNewLineToSpaceConvert = false;

                // If the main window's root dialog host is already open, no further dialog is
                // shown.
                if (!((Home.BraledorWindow)Application.Current.MainWindow).RootDialogHost.IsOpen)
                {
                    //show the dialog
                    await DialogHost.Show(cardBodyWater, "RootDialog");
                }
            }
        }

        /// <summary>
        /// Forces the second tab to be selected on the control that raised the event. The sender
        /// must be a CardBodyWater, or the cast yields null.
        /// </summary>
        public void DialogOpened(object sender, DialogOpenedEventArgs eventArgs)
        {
            (sender as CardBodyWater).TabMenu.SelectedIndex = 1;
        }

        private void BodyWater_KeyDown(object sender, KeyEventArgs e)
        {
            // Swallows the four arrow keys (Left to Down in the Key enum) and Tab, so they neither
            // switch tabs nor move focus.
            if (e.Key >= Key.Left && e.Key <= Key.Down || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        private void BodyWater_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the popup copy adjusts its tab headers; the card on the page keeps the headers
            // as declared in the XAML.
            if (!UseDialog)
            {
                var analysis = (this.DataContext as Domain.BodyWaterViewModel).Analysis;
                // For these machine codes, header 1 shows only when the intracellular water trunk
                // value is above zero, and header 2 only when the edema trunk value is above zero.
                // Example: IntCellWater.TrunkValue 0 and Edema.TrunkValue 1.5 hide the second
                // header and show the third. GetOrderedHeaders lists the headers in display order;
                // header 0 is never changed here.
                if (analysis.Machine.MachineCode.Equals("Mw") ||
                    analysis.Machine.MachineCode.Equals("Mx") ||
                    analysis.Machine.MachineCode.Equals("Mb") ||
                    analysis.Machine.MachineCode.Equals("Mv") ||
                    analysis.Machine.MachineCode.Equals("Mt") ||
                    analysis.Machine.MachineCode.Equals("Mc") || 
                    analysis.Machine.MachineCode.Equals("Md")) // All
                {
                    if (analysis.IntCellWater.TrunkValue > 0)
                    {
                        TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Collapsed;
                    }

                    if (analysis.Edema.TrunkValue > 0)
                    {
                        TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Collapsed;
                    }
                }
                else if (analysis.Machine.MachineCode.Equals("Mg") || 
                         analysis.Machine.MachineCode.Equals("Mh"))
                { // JP
                    // For Mg and Mh, the language code comes from the machine's ApVersion together
                    // with the configured language tag. If that code is neither "EN" nor "JP", the
                    // headers are left as declared in the XAML.
                    if (Common.LanguageCodeFromApVersion(analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag).Equals("EN"))
                    {
                        // Under EN, the value rules apply only when IsKgLb is 1 or 3; for any
                        // other IsKgLb value the headers are left untouched.
                        if (analysis.Machine.IsKgLb == 1 || analysis.Machine.IsKgLb == 3)
                        {
                            if (analysis.IntCellWater.TrunkValue > 0)
                            {
                                TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Visible;
                            }
                            else
                            {
                                TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Collapsed;
                            }

                            if (analysis.Edema.TrunkValue > 0)
                            {
                                TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Visible;
                            }
                            else
                            {
                                TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    else if (Common.LanguageCodeFromApVersion(analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag).Equals("JP"))
                    {
                        // Under JP, the second header still follows the intracellular water value,
                        // but the edema header is always hidden.
                        if (analysis.IntCellWater.TrunkValue > 0)
                        {
                            TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Visible;
                        }
                        else
                        {
                            TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Collapsed;
                        }

                        TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Collapsed;
                    }
                }
                else if (analysis.Machine.MachineCode.Equals("Mf"))
                {
                    // Mf follows the same EN rule as Mg and Mh. Any language code other than EN or
                    // JP again leaves the headers alone.
                    if (Common.LanguageCodeFromApVersion(analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag).Equals("EN"))
                    {
                        if (analysis.Machine.IsKgLb == 1 || analysis.Machine.IsKgLb == 3)
                        {
                            if (analysis.IntCellWater.TrunkValue > 0)
                            {
                                TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Visible;
                            }
                            else
                            {
                                TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Collapsed;
                            }

                            if (analysis.Edema.TrunkValue > 0)
                            {
                                TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Visible;
                            }
                            else
                            {
                                TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    else if (Common.LanguageCodeFromApVersion(analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag).Equals("JP"))
                    {
                        // For Mf under JP, both the second and third headers are hidden whatever
                        // the values are.
                        TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Collapsed;

                        TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // Any machine code not listed above hides both the second and the third
                    // header.
                    TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Collapsed;
                    TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Collapsed;
                }
            }
            
        }
    }
}
