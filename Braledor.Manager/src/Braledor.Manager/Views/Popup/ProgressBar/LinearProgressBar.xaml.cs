/*
 * A progress control shown in dialogs, with a cancel handler that tells several running operations
 * to stop and buttons that can be hidden. Cancel_Click sets static stop flags on other views,
 * cancels the version download and asks the REST client's Util and Center parts to stop.
 * SetCancelButtonView shows or hides the cancel and close buttons together.
 */
using Braledor.Api;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Views.SettingPage;
using System.Windows;
using System.Windows.Controls;

namespace Braledor.Manager.Views.Popup.ProgressBar
{
    /// <summary>
    /// Interaction logic for LinearProgressBar.xaml
    /// </summary>
    public partial class LinearProgressBar : UserControl
    {
        public LinearProgressBar()
        {
            InitializeComponent();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // An exception from any stop call is swallowed, and the calls after it in the block
            // are not run.
            try
            {
                //파일 다운로드 중지
              
                BraledorWindow.IsBCAImport = true;
                SettingDataManagerView.IsContactImport = true;
                SettingDataManagerView.IsNeisExcelExport = true;
                SettingDataManagerView.IsMeasureDataListExcelExport = true;
                SettingVersionView.StopDownload();
                MainPage.MainPage.IsExcelExport = true;

                BraledorApi client = ((App)Application.Current).BraledorRestClient;
                client.Util.StopProcess();
                client.Center.StopProcess();
            }
            catch
            {
            }

        }

        public void SetCancelButtonView(bool IsView)
        {
            // Hidden rather than Collapsed keeps the buttons' layout space, so the rest of the
            // control does not move when they toggle.
            if (IsView)
            {
                this.ButtonCancel.Visibility = Visibility.Visible;
                this.ButtonClose.Visibility = Visibility.Visible;
            }
            else
            {
                this.ButtonCancel.Visibility = Visibility.Hidden;
                this.ButtonClose.Visibility = Visibility.Hidden;
            }
        }

    }
}
