/*
 * A WPF user control that shows three line charts (weight, body fat mass and muscle mass), only
 * one of them visible at a time, chosen by the view model's PageIndex of 1 to 3. The constructors
 * hand the chart controls to the view model so it can fill them. The arrow buttons page through
 * the view model and then call UpdateView, which sets the title and toggles chart visibility by
 * hand. A double-click shows a second instance, PopupGoalChartview, in the "RootDialog" host,
 * synced to the current page. UseDialog blocks reopening until the closing handler runs.
 */
using System;
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using MaterialDesignThemes.Wpf;
using Braledor.Manager.Domain;
using Braledor.Util;
using Braledor.Manager.Views.Home;

namespace Braledor.Manager.Views.MainPage
{
    /// <summary>
    /// GoalChartView.xaml の相互作用ロジック
    /// </summary>
    public partial class GoalChartView : UserControl
    {
        /// <summary>
        /// Created in each constructor and also set as DataContext, so assigning a new one later
        /// does not rebind the XAML.
        /// </summary>
        public GoalChartViewModel ViewModel { get; set; }
        /// <summary>
        /// A separate instance shown inside the dialog; PopupDialog uses it without a null check,
        /// so it must be assigned before any double-click.
        /// </summary>
        public GoalChartView PopupGoalChartview { get; set; }

        /// <summary>
        /// ダイアログを使用するフラグ 
        /// </summary>
        public bool UseDialog = true;

        public GoalChartView()
        {
            InitializeComponent();

            //ViewModelをDataContextに追加
            this.ViewModel = new GoalChartViewModel();
            this.DataContext = this.ViewModel;

            // The charts are passed to the view model so it can write series into them directly.
            ViewModel.WeightChart = this.WeightLineChart;
            ViewModel.BodyFatMassChart = this.BodyFatMassLineChart;
            ViewModel.MuscleMassChart = this.MuscleMassLineChart;
            // All three charts share one animation speed taken from AccumulateChartFunctions.
            this.WeightLineChart.AnimationsSpeed = this.BodyFatMassLineChart.AnimationsSpeed = this.MuscleMassLineChart.AnimationsSpeed = new AccumulateChartFunctions().ChartAnimationSpeed;
        }
        public GoalChartView(bool unsubscribe)
        {
            InitializeComponent();

            //ViewModelをDataContextに追加
            this.ViewModel = new GoalChartViewModel();
            this.DataContext = this.ViewModel;

            ViewModel.WeightChart = this.WeightLineChart;
            ViewModel.BodyFatMassChart = this.BodyFatMassLineChart;
            ViewModel.MuscleMassChart = this.MuscleMassLineChart;


            //親ビュモから子を動かすときは解除してあげて
            if (unsubscribe == true)
            {
                // Runs after the charts are wired to the view model but before the animation speed
                // is set.
                ViewModel.Unsubscribe();
            }
            this.WeightLineChart.AnimationsSpeed = this.BodyFatMassLineChart.AnimationsSpeed = this.MuscleMassLineChart.AnimationsSpeed = new AccumulateChartFunctions().ChartAnimationSpeed;
        }

        /// <summary>
        /// 左矢印ボタンを押したときの挙動
        /// </summary>
        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.ViewModel.IsAvailableNavigatePreviousPage())
            {
                this.ViewModel.NavigatePreviousPage();
                // Moving back always leaves a later page, so Next is re-enabled; Previous is
                // disabled once no earlier page remains, for example after moving from page 2 to
                // page 1.
                NextButton.IsEnabled = true;

                if (!this.ViewModel.IsAvailableNavigatePreviousPage())
                {
                    PreviousButton.IsEnabled = false;
                }

                // Needed after every page change, because the title and chart visibility only
                // follow PageIndex through this call.
                UpdateView();
            }
        }

        /// <summary>
        /// 右矢印ボタンを押したときの挙動
        /// </summary>
        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.ViewModel.IsAvailableNavigateNextPage())
            {
                this.ViewModel.NavigateNextPage();
                PreviousButton.IsEnabled = true;

                if (!this.ViewModel.IsAvailableNavigateNextPage())
                {
                    NextButton.IsEnabled = false;
                }
                UpdateView();
            }
        }
        /// <summary>
        /// ViewModelの変更をbindできないため,Viewの方に命令を送る
        /// </summary>
        public void UpdateView()
        {
            Title.Text = ViewModel.PageTitle;

            // Page 1 shows weight, page 2 muscle mass and page 3 body fat mass; any other index
            // leaves visibility unchanged, though the title is still set.
            switch (ViewModel.PageIndex)
            {
                case 1:
                    WeightLineChart.Visibility = System.Windows.Visibility.Visible;
                    BodyFatMassLineChart.Visibility = System.Windows.Visibility.Hidden;
                    MuscleMassLineChart.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 2:
                    WeightLineChart.Visibility = System.Windows.Visibility.Hidden;
                    MuscleMassLineChart.Visibility = System.Windows.Visibility.Visible;
                    BodyFatMassLineChart.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 3:
                    WeightLineChart.Visibility = System.Windows.Visibility.Hidden;
                    MuscleMassLineChart.Visibility = System.Windows.Visibility.Hidden;
                    BodyFatMassLineChart.Visibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Viewが呼び出された場合
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Refreshes the view model's page data each time the control is loaded.
            ViewModel.PageUpdate();
        }

        /// <summary>
        /// ダイアログのダブルクリック処理
        /// </summary>
        private void ContentControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PopupDialog();
        }


        private async void PopupDialog()
        {
            if (UseDialog == true)
            {
                // Cleared before showing so that repeated double-clicks open only one dialog;
                // ClosingEventHandler sets it back to true.
                UseDialog = false;
                // Inside the popup the goal area is hidden and the close button is shown.
                this.PopupGoalChartview.GoalArea.Visibility = Visibility.Collapsed;
                this.PopupGoalChartview.DialogCloseButton.Visibility = System.Windows.Visibility.Visible;
                var vm = this.PopupGoalChartview.DataContext as GoalChartViewModel;
                vm.PageIndex = ViewModel.PageIndex;

                // Arrow buttons follow the copied page: page 1 disables Previous, page 3 disables
                // Next, and page 2 enables both; other values leave the buttons as they were.
                if (vm.PageIndex == 1)
                {
                    this.PopupGoalChartview.PreviousButton.IsEnabled = false;
                    this.PopupGoalChartview.NextButton.IsEnabled = true;
                }
                else if (vm.PageIndex == 2)
                {
                    this.PopupGoalChartview.PreviousButton.IsEnabled = true;
                    this.PopupGoalChartview.NextButton.IsEnabled = true;
                }
                else if (vm.PageIndex == 3)
                {
                    this.PopupGoalChartview.PreviousButton.IsEnabled = true;
                    this.PopupGoalChartview.NextButton.IsEnabled = false;
                }
                vm.PageUpdate();
                this.PopupGoalChartview.UpdateView();
                // Awaits until the dialog closes; ClosingEventHandler is called as it closes.
                await DialogHost.Show(this.PopupGoalChartview, "RootDialog", ClosingEventHandler);

            }
        }
        
        private void ClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            BraledorWindow mainwindow = Application.Current.MainWindow as BraledorWindow;

            if (mainwindow != null)
            {
                // Closes the root dialog host only when the main window is a BraledorWindow;
                // UseDialog is reset in either case.
                mainwindow.RootDialogHost.IsOpen = false;
            }

            UseDialog = true;
        }

        /// <summary>
        /// KeyDown
        /// </summary>

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // In the Key enum the range from Left to Down covers Left, Up, Right and Down, so
            // those arrow keys and Tab are marked handled here.
            if ((Key.Left <= e.Key && e.Key <= Key.Down) || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }
    }
}
