/*
 * Intake-calorie card of the Japan-style analysis page. MeasureButton_Click sends the chosen
 * activity class and weekly control value to the server and reloads the analysis. It then compares
 * the new intake-calorie type with the one saved from the previous run for the same member and
 * date. If the type changed, it offers to delete the food menu, which DialogClosingEventHandler
 * does on OK. It also colours two pairs of text blocks by ControlGuideForMe, and a help link or
 * double-click opens a CardJapanComment with the calorie comment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Views.Popup.Alert;
using System.Net;
using Braledor.Manager.Properties;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// 섭취칼로리 카드 >일본형 (운동 부하량형) 컨트롤
    /// </summary>
    public partial class CardJapanFoodCalory : UserControl
    {
        public bool UseDialog = true;
        /// <summary>
        /// Calorie and prescription calorie saved from the previous run; -1 means there is no
        /// earlier value, which suppresses the change alert.
        /// </summary>
        private int nPrevCalory;
        private int nPrevEatPrescriptionCalory;
        /// <summary>
        /// Member and date the saved values belong to. They are null before the first run, which
        /// makes the comparison below throw into its catch and reset the values.
        /// </summary>
        private string sPrevMemberId;
        private string sPrevStdDate;

        public CardJapanFoodCalory()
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

        /// <summary>
        /// Any exception, including a failed parse or API call, is swallowed by the outer catch,
        /// and the saved previous values are then not updated.
        /// </summary>
        public async void MeasureButton_Click(object sender, RoutedEventArgs e) {
            try {
                Domain.FoodJapanViewModel _contentView = (Domain.FoodJapanViewModel)this.DataContext;
                BraledorApi braledorRestClient = ((App)Application.Current).BraledorRestClient;

                // The activity combo's selected index indexes ManagerCommon's activity class list,
                // so both must hold the same items in the same order. The weekly control item text
                // must parse as a float.
                float fActivity = ManagerCommon.GetActivityClassList()[this.cmbActivity.SelectedIndex].sngValue;
                float oneWeekControlValue = float.Parse(this.cmbOneWeekControl.Items[this.cmbOneWeekControl.SelectedIndex].ToString());
                // diffSkm is always sent as 0 from this card.
                float diffSkm = 0;
                braledorRestClient.Analysis.UpdateUserActivity(_contentView.Analysis.MEMBERID, _contentView.Analysis.STDDATE, oneWeekControlValue, diffSkm, fActivity);

                // Re-reads the analysis after the update so the view model shows the values as
                // stored after it.
                var response = braledorRestClient.Analysis.Find(_contentView.Analysis.MEMBERID, _contentView.Analysis.STDDATE, true);

                // On any status other than OK, the colours are left as they were, but the saved
                // previous values below are still overwritten.
                if (response.StatusCode == HttpStatusCode.OK) {
                    Analysis analysis = response.Data;
                    _contentView.AnalysisSet = analysis;

                    try {
                        // Forgets the saved values when the member or date changed, so only a
                        // repeat measurement of the same analysis can raise the alert.
                        if (!this.sPrevMemberId.Equals(_contentView.Analysis.MEMBERID) || !this.sPrevStdDate.Equals(_contentView.Analysis.STDDATE)) {
                            this.nPrevCalory = -1;
                            this.nPrevEatPrescriptionCalory = -1;
                            this.sPrevStdDate = string.Empty;
                        }
                    } catch {
                        this.nPrevCalory = -1;
                        this.nPrevEatPrescriptionCalory = -1;
                        this.sPrevStdDate = string.Empty;
                    }

                    // The alert needs a type change and both saved values at 0 or above. After a
                    // reset both are -1, so the first measurement for a member and date never
                    // alerts. Calory must parse as an int.
                    int nEatCaloryType = _contentView.GetEatCaloryType(_contentView.nEatPrescriptionCalory, Int32.Parse(_contentView.Calory));
                    int nPrevEatCaloryType = _contentView.GetEatCaloryType(this.nPrevEatPrescriptionCalory, nPrevCalory);
                    if (nEatCaloryType != nPrevEatCaloryType && this.nPrevEatPrescriptionCalory > -1 && this.nPrevCalory > -1) {
                        Alert alert = new Alert(Properties.Resources.Warning, Braledor.Manager.Properties.Resources.CALORY_FoodChange);
                        alert.ButtonOkEnable(true);
                        alert.btnOK.CommandParameter = "OK";
                        alert.ButtonCancelEnable(true);

                        // Awaited, so recolouring and saving the new baseline happen only after
                        // the user closes the alert.
                        await DialogHost.Show(alert, "RootDialog", new DialogClosingEventHandler(DialogClosingEventHandler));
                    }

                    // A value of 1 colours the mbf blocks red, 2 colours the slm blocks red, and
                    // any other value leaves all four black.
                    if (analysis.ControlGuideForMe == 1) {
                        this.mbf_textblock1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.mbf_textblock2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.slm_textblock1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        this.slm_textblock2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    } else if (analysis.ControlGuideForMe == 2) {
                        this.mbf_textblock1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        this.mbf_textblock2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        this.slm_textblock1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.slm_textblock2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                    } else {
                        this.mbf_textblock1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        this.mbf_textblock2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        this.slm_textblock1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        this.slm_textblock2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                }

                // Becomes the baseline for the next click, whatever the response status was.
                this.nPrevCalory = Int32.Parse(_contentView.Calory);
                this.nPrevEatPrescriptionCalory = _contentView.nEatPrescriptionCalory;

                this.sPrevMemberId = _contentView.Analysis.MEMBERID;
                this.sPrevStdDate = _contentView.Analysis.STDDATE;
            } catch {
            }
        }

        /// <summary>
        /// Handles closing of the change alert. A null parameter or "Cancel" does nothing, while
        /// "OK" deletes the food menu for this member and date and reloads it with GetFoodMenu(0).
        /// </summary>
        private void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs) {
            if (eventArgs.Parameter == null) {
                return;
            }

            // OK, or Cancel
            if (eventArgs.Parameter.ToString().Equals("Cancel")) {
                return;
            }

            Domain.FoodJapanViewModel _contentView = (Domain.FoodJapanViewModel)this.DataContext;
            BraledorApi braledorRestClient = ((App)Application.Current).BraledorRestClient;

            if (eventArgs.Parameter.ToString().Equals("OK")) {
                // 식단표, 메뉴 삭제
                braledorRestClient.Food.DeleteFoodMenu(_contentView.Analysis.MEMBERID, _contentView.Analysis.STDDATE);

                // 다시 조회
                _contentView.GetFoodMenu(0);
            }
        }

        /// <summary>
        /// Marks the prescription calorie as unknown on load, so no alert can be raised before a
        /// first measurement. nPrevCalory keeps its default of 0.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            this.nPrevEatPrescriptionCalory = -1;
        }

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            PopupDialog();
        }

        /// <summary>
        /// Uses the same UseDialog guard and RootDialog check as the exercise card. The text comes
        /// from GetCalory, which recomputes the view model's ControlComment; any failure there is
        /// swallowed, leaving the text unchanged.
        /// </summary>
        private async void PopupDialog()
        {
            if (UseDialog)
            {
                UseDialog = false;
                var helpView = new CardJapanComment
                {
                    UseDialog = false,
                    sFormTitle = Braledor.Manager.Properties.Resources.CALORY_HelperTitle,
                    DataContext = this.DataContext,
                    Height = Double.NaN
                };
                try
                {
                    helpView.txtComment.Text = helpView.GetCalory(this.DataContext);
                }
                catch (Exception)
                {
                }

                helpView.DialogCloseButton.Visibility = Visibility.Visible;
                var mainWindow = (BraledorWindow)Application.Current.MainWindow;
                // Skips the help dialog while RootDialog already shows something, such as the
                // change alert.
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
