/*
 * Code-behind for a calorie card that recalculates a member's analysis and manages the print-sheet
 * checkboxes. MeasureButton_Click sends the chosen activity level and weekly range to the REST
 * API, then fetches the analysis again and hands it to the FoodKoreaViewModel. It then compares
 * the result with values kept from the previous click. If the divided calorie unit changed, it
 * shows a warning and reloads the food menu, and it colors the guide text blocks. A double click
 * or the hyperlink opens a helper popup through PopupDialog. The checkbox handlers save the print
 * choices to user settings, which UserControl_Loaded reads back.
 */
using Braledor.Manager.Domain;
using Braledor.Manager.Views.AnalyzePage;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Api;
using Braledor.Api.Model;
using MaterialDesignThemes.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RestSharp;
using System.Net;
using Braledor.Util;
using GalaSoft.MvvmLight.Ioc;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// CardKoreaFoodCalory.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CardKoreaFoodCalory : UserControl
    {
        public CardKoreaFoodCalory()
        {
            InitializeComponent();
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Left through Key.Down covers the four arrow keys. These keys and Tab are marked
            // handled so they stop at this control and are not processed further up the tree.
            if (e.Key >= Key.Left && e.Key <= Key.Down || e.Key == Key.Tab)
                e.Handled = true;
        }

        /// <summary>
        /// 이전 열량값 (값이 변경되면 경고창을 띄움)
        /// </summary>
        private int nPrevCalory;

        /// <summary>
        /// 이전 처방열량값 (값이 변경되면 경고창을 띄움)
        /// </summary>
        private int nPrevEatPrescriptionCalory;

        /// <summary>
        /// 이전 처방 아이디 (값이 변경되면 경고창을 띄움)
        /// </summary>
        private string sPrevMemberId;

        /// <summary>
        /// 이전 처방 체성분측정일자 (값이 변경되면 경고창을 띄움)
        /// </summary>
        private string sPrevStdDate;

        /// <summary>
        /// Guards PopupDialog against re-entry. It is cleared while a popup is being shown and set
        /// back to true afterwards.
        /// </summary>
        public bool UseDialog = true;

        /// <summary>
        /// Popup Card
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Card_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.PopupDialog();
        }


        /// <summary>
        /// 측정버튼 누를 경우
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void MeasureButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FoodKoreaViewModel _contentView = this.DataContext as FoodKoreaViewModel;

                BraledorApi api = ((App)System.Windows.Application.Current).BraledorRestClient as BraledorApi;

                // Indexes the activity class list by the combo's selected index, so the combo
                // items must keep the list's order. A SelectedIndex of -1 throws, and the outer
                // empty catch swallows it.
                float sngValue = ManagerCommon.GetActivityClassList()[cmbActivity.SelectedIndex].sngValue;
                // The selected item's text is parsed as the weekly kcal range, so "500" becomes
                // 500f. Text that is not numeric throws into the outer catch.
                float nWeekRangeKcal = float.Parse(cmbOneWeekControl.Items[cmbOneWeekControl.SelectedIndex].ToString());
                // The self offset is always sent as zero from this card.
                float SelfKcalOffset = 0;

                // The update's result is not inspected, and the analysis is fetched again right
                // after it.
                api.Analysis.UpdateUserActivity(_contentView.Analysis.MEMBERID, _contentView.Analysis.STDDATE, nWeekRangeKcal, SelfKcalOffset, sngValue);

                IRestResponse<Analysis> analysisResponse = api.Analysis.Find(_contentView.Analysis.MEMBERID, _contentView.Analysis.STDDATE, true);

                if (analysisResponse.StatusCode == HttpStatusCode.OK)
                {
                    Analysis analysis = analysisResponse.Data;

                    // The calorie comparison below reads nEatPrescriptionCalory and Calory from
                    // the view model after this assignment.
                    _contentView.AnalysisSet = analysis;

                    // 초기 이전 열량값 / 처방 열량값 / Memberid / Stddate 할당
                    try
                    {
                        // On the first click sPrevMemberId is null, so Equals throws and the catch
                        // performs the same reset. A value of -1 marks "no baseline", which
                        // suppresses the warning below.
                        if (!sPrevMemberId.Equals(_contentView.Analysis.MEMBERID) || !sPrevStdDate.Equals(_contentView.Analysis.STDDATE))
                        {
                            nPrevCalory = -1;
                            nPrevEatPrescriptionCalory = -1;
                            sPrevStdDate = string.Empty;
                        }
                    }
                    catch
                    {
                        nPrevCalory = -1;
                        nPrevEatPrescriptionCalory = -1;
                        sPrevStdDate = string.Empty;
                    }

                    // 나눔 단위 열량을 기준으로 경고창 표시조건에 맞을 경우 경고창을 표시해준다
                    int nDivideValue = _contentView.GetEatCaloryDivide(_contentView.nEatPrescriptionCalory);
                    int nPreDivideValue = _contentView.GetEatCaloryDivide(nPrevEatPrescriptionCalory);

                    // The warning appears only when both baselines exist and the divided unit
                    // differs. For example, on the first click after Loaded
                    // nPrevEatPrescriptionCalory is -1, so no alert is shown even if the units
                    // differ.
                    if (nDivideValue != nPreDivideValue && nPrevEatPrescriptionCalory > -1 && nPrevCalory > -1)
                    {
                        Alert alert = new Alert(Properties.Resources.Warning, Properties.Resources.CALORY_FoodChange);
                        alert.ButtonOkEnable(true);
                        // DialogClosingEventHandler matches this "OK" parameter when the alert
                        // closes.
                        alert.btnOK.CommandParameter = "OK";
                        alert.ButtonCancelEnable(false);

                        // The alert is awaited, so its closing handler runs before the
                        // GetFoodMenu(0) call on the next line.
                        await DialogHost.Show(alert, "RootDialog", DialogClosingEventHandler);
                        _contentView.GetFoodMenu(0);
                    }

                    // A value of 1 highlights the mbf text blocks in red, and 2 highlights the slm
                    // ones. Any other value leaves all four black.
                    if (analysis.ControlGuideForMe == 1)
                    {
                        mbf_textblock1.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                        mbf_textblock2.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);

                        slm_textblock1.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                        slm_textblock2.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                    else if (analysis.ControlGuideForMe == 2)
                    {
                        mbf_textblock1.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                        mbf_textblock2.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);

                        slm_textblock1.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                        slm_textblock2.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    }
                    else
                    {
                        mbf_textblock1.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                        mbf_textblock2.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);

                        slm_textblock1.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                        slm_textblock2.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                }

                //이전에 계산된 칼로리와 처방 칼로리를 담아 놓는다.
                nPrevCalory = int.Parse(_contentView.Calory);
                nPrevEatPrescriptionCalory = _contentView.nEatPrescriptionCalory;

                sPrevMemberId = _contentView.Analysis.MEMBERID;
                sPrevStdDate = _contentView.Analysis.STDDATE;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing for a null or "Cancel" parameter. "OK" reloads the food menu with argument
        /// 0.
        /// </summary>
        private void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            if (eventArgs.Parameter == null) return;

            if (eventArgs.Parameter.ToString().Equals("Cancel"))
            {
                return;
            }
            else if (eventArgs.Parameter.ToString().Equals("OK"))
            {
                FoodKoreaViewModel vm = this.DataContext as FoodKoreaViewModel;
                BraledorApi api = ((App)System.Windows.Application.Current).BraledorRestClient as BraledorApi;

                vm.GetFoodMenu(0);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Resets the prescription baseline so the first measurement after each load never
            // raises the food-change warning.
            nPrevEatPrescriptionCalory = -1;

            // 인쇄할 결과지 (설정 값)
            cb_resultSheet.IsChecked = Properties.Settings.Default.ResultBCA;
            // Setting IsChecked here can raise the Checked/Unchecked handlers below, which write
            // the same value back to settings.
            cb_foodSheet.IsChecked = Properties.Settings.Default.ResultFood;
            cb_ExerciseSheet.IsChecked = Properties.Settings.Default.ResultExercise;
        }

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            this.PopupDialog();
        }

        private async void PopupDialog()
        {
            if (this.UseDialog)
            {
                this.UseDialog = false;
                // The popup card shares this control's DataContext. Its Height is NaN so WPF sizes
                // it automatically.
                CardJapanComment cardJapanComment = new CardJapanComment
                {
                    DataContext = this.DataContext,
                    Height = double.NaN,
                    UseDialog = false,
                    sFormTitle = Properties.Resources.CALORY_HelperTitle
                };

                try
                {
                    // If GetCalory throws, the popup still opens with the comment text left as it
                    // was.
                    cardJapanComment.txtComment.Text = cardJapanComment.GetCalory(this.DataContext);
                }
                catch
                {
                }
                cardJapanComment.DialogCloseButton.Visibility = Visibility.Visible;

                // The popup is shown only when the main window's root dialog host is not already
                // open. Otherwise the method just restores UseDialog.
                if (!((Braledor.Manager.Views.Home.BraledorWindow)System.Windows.Application.Current.MainWindow).RootDialogHost.IsOpen)
                {
                    await DialogHost.Show(cardJapanComment, "RootDialog");
                }

                // Runs after the popup closes or was skipped, allowing the next request.
                this.UseDialog = true;
            }
        }

        private void cmbOneWeekControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Moves focus to the measure button after a selection changes in either combo.
            this.MeasureButton.Focus();
        }

        private void cmbActivity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.MeasureButton.Focus();
        }

        /// <summary>
        /// Unlike the food and exercise boxes, the result-sheet box also sets BCA_PrintChecked on
        /// the main window in addition to saving the setting.
        /// </summary>
        private void cb_resultSheetChecked(object sender, RoutedEventArgs e)
        {
            ((App)System.Windows.Application.Current).BraledorWindowController.window.BCA_PrintChecked = true;
            
            Console.WriteLine("@@@@@@@@@@ check : " + this.cb_resultSheet.IsChecked);

            Properties.Settings.Default.ResultBCA = true;
            // Saving immediately keeps the choice for UserControl_Loaded the next time the card
            // loads.
            Properties.Settings.Default.Save();
        }

        private void cb_resultSheetUnChecked(object sender, RoutedEventArgs e)
        {
            ((App)System.Windows.Application.Current).BraledorWindowController.window.BCA_PrintChecked = false;
            
            Console.WriteLine("@@@@@@@@@@ uncheck : " + this.cb_resultSheet.IsChecked);

            Properties.Settings.Default.ResultBCA = false;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The food and exercise sheet handlers only persist their flag to user settings.
        /// </summary>
        private void cb_foodSheetChecked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.ResultFood = true;
            Properties.Settings.Default.Save();
        }

        private void cb_foodSheetUnChecked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.ResultFood = false;
            Properties.Settings.Default.Save();
        }

        private void cb_ExerciseSheetChecked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.ResultExercise = true;
            Properties.Settings.Default.Save();
        }

        private void cb_ExerciseSheetUnChecked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.ResultExercise = false;
            Properties.Settings.Default.Save();
        }
    }
}
