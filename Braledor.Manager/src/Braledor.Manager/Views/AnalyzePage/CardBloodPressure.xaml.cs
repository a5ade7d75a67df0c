/*
 * A WPF card that shows a blood pressure reading against classification bands. The constructor
 * shrinks some text for ru-RU, pl-PL, it-IT, en-US, fr-FR and th-TH to fit. On Loaded it shows
 * either the WHO band set or the JNC7 band set, depending on the BloodPressure setting.
 * PopupDialog opens a copy that shares this card's DataContext in "RootDialog" when that host is
 * not already open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Braledor.Util;
using Braledor.Api;
using MaterialDesignThemes.Wpf;
using System.Windows.Controls.Primitives;
using Braledor.Manager.Views.Home;
using System.Windows.Media.Animation;
using System.Linq.Expressions;
using System.Windows.Input;
using Braledor.Manager.Views.MainPage;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// CardBloodPressure.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CardBloodPressure : UserControl
    {
        /// <summary>
        /// PopupDialog does nothing while this is false; the dialog copy is created with false.
        /// </summary>
        public bool UseDialog = true;
        public CardBloodPressure()
        {
            InitializeComponent();
            // Russian and Polish share the base reductions to size 10; Polish then shrinks the two
            // WHO texts further to 8 and also shrinks the JNC7 normal text.
            if (Properties.Settings.Default.LanguageTag.Equals("ru-RU") || Properties.Settings.Default.LanguageTag.Equals("pl-PL"))
            {
                WhoHighNormalBloodPressureText.FontSize = 10;
                WhoProperBloodPressureText.FontSize = 10;
                Jnc7PreHighBloodPressureText.FontSize = 10;
                TitleMaximumBloodPressure.FontSize = 10;
                TitleMinimumBloodPressure.FontSize = 10;
                if (Properties.Settings.Default.LanguageTag.Equals("pl-PL"))
                {
                    WhoHighNormalBloodPressureText.FontSize = 8;
                    WhoProperBloodPressureText.FontSize = 8;
                    Jnc7NormalBloodPressureText.FontSize = 10;
                }
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("it-IT"))
            {
                // Italian also sets LineHeight to 1 on the TitleDifferentBlood text.
                Jnc7NormalBloodPressureText.FontSize = 10;
                WhoProperBloodPressureText.FontSize = 10;
                TitleDifferentBlood.FontSize = 10;
                TitleDifferentBlood.LineHeight = 1;
            }
            else
            {
                // Only English, French and Thai change sizes here; other languages keep the sizes
                // set in XAML.
                if (Properties.Settings.Default.LanguageTag.Equals("en-US"))
                {
                    WhoProperBloodPressureText.FontSize = 10;
                    Jnc7PreHighBloodPressureText.FontSize = 10;
                }
                else if (Properties.Settings.Default.LanguageTag.Equals("fr-FR"))
                {
                    WhoProperBloodPressureText.FontSize = 10;
                    Jnc7NormalBloodPressureText.FontSize = 10;
                }
                else if (Properties.Settings.Default.LanguageTag.Equals("th-TH"))
                {
                    MinUnitTextBlock.FontSize = 8;
                }
            }
        }
         
        /// <summary>
        /// The copy shares DataContext, so it shows the same values, and displays its own close
        /// button.
        /// </summary>
        private async void PopupDialog()
        {
            if (UseDialog == true)
            {
                var copyGraph = new CardBloodPressure()
                {
                    DataContext = this.DataContext,
                    UseDialog = false,
                    DialogCloseButton = { Visibility = Visibility.Visible },
                };

                // Skips Show while the main window's RootDialogHost already has a dialog open; the
                // cast assumes the main window is a BraledorWindow.
                if (((BraledorWindow)Application.Current.MainWindow).RootDialogHost.IsOpen == false)
                {
                    await DialogHost.Show(copyGraph, "RootDialog");
                }
            }
        }

        private void Card_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        { }

        private void CardBloodPressure_Loaded(object sender, RoutedEventArgs e)
        {
            // Only an exact "WHO" value shows the WHO bands; any other value shows the JNC7 bands.
            // Hidden elements still keep their layout space.
            if (Properties.Settings.Default.BloodPressure.Equals("WHO"))
            {
                Jnc7FollowTextBlock.Visibility = Visibility.Hidden;
                Jnc7SecondHighBloodPressure.Visibility = Visibility.Hidden;
                Jnc7FirstHighBloodPressure.Visibility = Visibility.Hidden;
                Jnc7PreHighBloodPressure.Visibility = Visibility.Hidden;
                Jnc7NormalBloodPressure.Visibility = Visibility.Hidden;
                WhoFollowTextBlock.Visibility = Visibility.Visible;
                High180UnitTextBlock.Visibility = Visibility.Visible;
                High130UnitTextBlock.Visibility = Visibility.Visible;
                Low85UnitTextBlock.Visibility = Visibility.Visible;
                Low110UnitTextBlock.Visibility = Visibility.Visible;
                BloodPressureColor2.Visibility = Visibility.Visible;
                BloodPressureColor5.Visibility = Visibility.Visible;
                WhoThirdHighBloodPressure.Visibility = Visibility.Visible;
                WhoSecondHighBloodPressure.Visibility = Visibility.Visible;
                WhoFirstHighBloodPressure.Visibility = Visibility.Visible;
                WhoHighNormalBloodPressure.Visibility = Visibility.Visible;
                WhoNormalBloodPressure.Visibility = Visibility.Visible;
                WhoProperBloodPressure.Visibility = Visibility.Visible;

            }
            else
            {
                WhoFollowTextBlock.Visibility = Visibility.Hidden;
                High180UnitTextBlock.Visibility = Visibility.Hidden;
                High130UnitTextBlock.Visibility = Visibility.Hidden;
                Low85UnitTextBlock.Visibility = Visibility.Hidden;
                Low110UnitTextBlock.Visibility = Visibility.Hidden;
                BloodPressureColor2.Visibility = Visibility.Hidden;
                BloodPressureColor5.Visibility = Visibility.Hidden;
                WhoThirdHighBloodPressure.Visibility = Visibility.Hidden;
                WhoSecondHighBloodPressure.Visibility = Visibility.Hidden;
                WhoFirstHighBloodPressure.Visibility = Visibility.Hidden;
                WhoHighNormalBloodPressure.Visibility = Visibility.Hidden;
                WhoNormalBloodPressure.Visibility = Visibility.Hidden;
                WhoProperBloodPressure.Visibility = Visibility.Hidden;

                Jnc7FollowTextBlock.Visibility = Visibility.Visible;
                Jnc7SecondHighBloodPressure.Visibility = Visibility.Visible;
                Jnc7FirstHighBloodPressure.Visibility = Visibility.Visible;
                Jnc7PreHighBloodPressure.Visibility = Visibility.Visible;
                Jnc7NormalBloodPressure.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The four arrow keys, which are consecutive Key values, and Tab are marked handled so
        /// later handlers skip them.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key >= Key.Left && e.Key <= Key.Down) || e.Key == Key.Tab)
                e.Handled = true;
        }
    }
}
