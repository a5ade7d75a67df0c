/*
 * Code-behind for a card that shows per-part muscle and body-fat results in a tab menu.
 * PopupDialog builds a second card with its dialog flag off, opens it on the same tab with a new
 * view model that holds the same Analysis, and shows it in the main window's root dialog host.
 * When that copy loads, Popup_Loaded enables or disables its second tab header according to the
 * analysis machine's code. Arrow keys and Tab are swallowed on the card.
 */
using MaterialDesignThemes.Wpf;
using System;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Home;
using Braledor.Io;
using Dragablz;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class CardPartMuscleBodyFat
    {
        /// <summary>
        /// When true, PopupDialog opens an enlarged copy; the copy is created with false, so it
        /// cannot open another copy.
        /// </summary>
        public bool UseDialog = true;

        public CardPartMuscleBodyFat()
        {
            InitializeComponent();
        }

        #region Event Handlers

        private void Card_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }


        private async void PopupDialog()
        {
            if (UseDialog)
            {
                // Copying SelectedIndex makes the popup open on the tab the user was already
                // viewing.
                var dialog = new CardPartMuscleBodyFat() { UseDialog = false, TabMenu = { SelectedIndex = this.TabMenu.SelectedIndex } };

                dialog.DialogCloseButton.Visibility = System.Windows.Visibility.Visible;

                // Popup_Loaded runs on the copy once it has loaded, and sets whether its second
                // tab header is enabled.
                dialog.Loaded += Popup_Loaded;

                // The copy gets a new view model holding only the same Analysis object, not the
                // original view model instance.
                if (this.DataContext is PartMuscleBodyFatViewModel data)
                {
                    var analysis = new PartMuscleBodyFatViewModel
                    {
                        Analysis = data.Analysis,
                    };
                    dialog.DataContext = analysis;
                }

                var window = (BraledorWindow)System.Windows.Application.Current.MainWindow;

                // Show is skipped while another dialog is open in the root host, so the request is
                // dropped, not queued.
                if (!window.RootDialogHost.IsOpen)
                    await DialogHost.Show(dialog, "RootDialog");
            }
        }

        private void Popup_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Logger.Instance.WriteLogInfo("Popup_Loaded", "RUN_S");

            CardPartMuscleBodyFat er = sender as CardPartMuscleBodyFat;
            PartMuscleBodyFatViewModel custe = er.DataContext as PartMuscleBodyFatViewModel;

            // Machine codes Ma, Mf, XT, X7 and I3 disable the header at index 1 of the ordered
            // headers, and any other code enables it; for example, "X7" takes the middle branch
            // and disables it.
            if (custe.Analysis.Machine.MachineCode.Equals("Ma") || custe.Analysis.Machine.MachineCode.Equals("Mf"))
            {                

                (er.TabMenu.GetOrderedHeaders().ToList())[1].IsEnabled = false;

            }else if(custe.Analysis.Machine.MachineCode.Equals("XT") || custe.Analysis.Machine.MachineCode.Equals("X7") || custe.Analysis.Machine.MachineCode.Equals("I3"))
            {

                (er.TabMenu.GetOrderedHeaders().ToList())[1].IsEnabled = false;

            }
            else
            {

                (er.TabMenu.GetOrderedHeaders().ToList())[1].IsEnabled = true;

            }

            Logger.Instance.WriteLogInfo("Popup_Loaded", "RUN_E");


        }

        #endregion

        private void PartMuscleBodyFat_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Left through Key.Down are the four arrow keys in WPF's Key enum; marking these
            // and Tab handled stops them reaching later handlers such as tab or focus navigation.
            if (e.Key >= Key.Left && e.Key <= Key.Down || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }
    }
}
