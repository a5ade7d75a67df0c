/*
 * A settings page that shows version information and can download and open an installer package.
 * The constructor asks the server for the latest version of the setup file chosen by the app's
 * IsBraledorManagerPlus flag, then builds the view model. The download handler looks up a download
 * location, asks where to save, starts FileDownloadAsync and shows the page's LinearProgressBar in
 * the RootDialog host. The WebClient, stop flag and file path are static, so StopDownload, called
 * from the progress bar's cancel button, acts on whichever download is running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Braledor.Api;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Popup.ProgressBar;
using Braledor.Util;
using MaterialDesignThemes.Wpf;
using RestSharp;
// ReSharper disable InconsistentNaming
// ReSharper disable IdentifierTypo
// ReSharper disable RedundantUsingDirective

namespace Braledor.Manager.Views.SettingPage
{
    /// <summary>
    /// SettingVersionView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingVersionView : UserControl
    {
        private SoftwareVersion _versionInfo;
        /// <summary>
        /// One progress control per page, reused as dialog content for every download and updated
        /// by the WebClient progress handler.
        /// </summary>
        private readonly LinearProgressBar _downloadProgressBar;
        /// <summary>
        /// Shared by every instance of the page, so each FileDownloadAsync call attaches its
        /// handlers to this same object.
        /// </summary>
        private static WebClient client = new WebClient();
        public static bool IsDownloadStop { get; set; }
        public static string downloadFilePath { get; set; }

        private string _setupFileName = "BraledorLocal.msi";

        public SettingVersionView()
        {
            InitializeComponent();

            _downloadProgressBar = new LinearProgressBar();

            var currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            var client = ((App) Application.Current).BraledorRestClient;

            var languageTag = Braledor.Manager.Properties.Settings.Default.LanguageTag;

            // Maps the two known culture names to the short codes sent to the server; any other
            // tag is sent unchanged.
            if (languageTag == "en-US")
                languageTag = "US";
            else if (languageTag == "ko-KR")
                languageTag = "KR";


            // A flag value of 0 selects the Plus package and any other value the Local one; the
            // version and download queries send the name without its extension.
            if(((App) Application.Current).IsBraledorManagerPlus == 0)
                _setupFileName = "BraledorPlus.msi";
            else
              _setupFileName = "BraledorLocal.msi";

            client.Software.FindSoftwareVersion(Path.GetFileNameWithoutExtension(_setupFileName), "1", languageTag, delegate (IRestResponse<SoftwareVersion> response, RestRequestAsyncHandle handle)
            {
                // The response handler changes the button and DataContext through the page's
                // Dispatcher.
                this.Dispatcher.Invoke(() =>
                {
                   
                    string sMessage;
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        _versionInfo = response.Data;

                        // On OK the server's version text is compared with the running assembly
                        // version, and the button is disabled when nothing newer exists; NoContent
                        // counts as up to date, and any other status as a network error.
                        if (Util.Common.IsLatestVersion(currentVersion, _versionInfo.VersionText))
                        {
                            sMessage = string.Format(Properties.Resources.LatestVersionText, currentVersion);
                            DownloadButton.IsEnabled = false;
                        }
                        else
                        {
                            sMessage = _versionInfo.VersionText;
                            DownloadButton.IsEnabled = true;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.NoContent)
                    {
                        sMessage = string.Format(Properties.Resources.LatestVersionText, currentVersion);
                        DownloadButton.IsEnabled = false;
                    }
                    else
                    {
                        sMessage = Properties.Resources.NetworkErrorMessage;
                        DownloadButton.IsEnabled = false;
                    }

                    // Whatever the response, the message is then replaced by the value from
                    // Get_AqmVer and the download button is hidden, so the status branches above
                    // only decide IsEnabled.
                    string gsAqmVer = gGLOBAL_VAR.Get_AqmVer();
                    DownloadButton.Visibility = Visibility.Hidden;
                    sMessage = gsAqmVer;

                    // A fixed database version string goes to the view model together with the
                    // message.
                    string dbversion = "3.1.00.000";

                    this.DataContext = new SettingVersionViewModel(dbversion, sMessage);
                });
            });
        }



        /// <summary>
        /// async void so it can await the dialogs; the download address lookup itself is a blocking
        /// call on the UI thread.
        /// </summary>
        private async void CheckLatestVersionOnClick(object sender, RoutedEventArgs e)
        {
            var languageTag = Braledor.Manager.Properties.Settings.Default.LanguageTag;

            if (languageTag == "en-US")
                languageTag = "US";
            else if (languageTag == "ko-KR")
                languageTag = "KR";

            
            // _versionInfo is only set when the constructor's version request returned OK.
            var resDown = ((App) Application.Current).BraledorRestClient.Software.FindDownloadAddress(Path.GetFileNameWithoutExtension(_setupFileName), "1", _versionInfo.Version, languageTag);
           

            if (resDown.StatusCode == HttpStatusCode.OK)
            {
                var downloadAddress = resDown.Content;
                // The response content is not used: a fixed package name is appended to the
                // response URI, so a URI ending in "/files/" gives "/files/Braledor.Package.msi".
                downloadAddress = resDown.ResponseUri + @"Braledor.Package.msi";


                var saveFileDialog = new System.Windows.Forms.SaveFileDialog
                {
                    OverwritePrompt = true,
                    FileName = Path.GetFileNameWithoutExtension(_setupFileName),
                    DefaultExt = Path.GetExtension(_setupFileName),
                    InitialDirectory = KnownFolders.GetPath(KnownFolder.Downloads)
                };

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Resetting the flag means a cancel from an earlier download does not stop
                    // this one from opening the file.
                    IsDownloadStop = false;
                    // The download runs without being awaited; the progress dialog then stays open
                    // until the completion handler or the user closes it.
                    FileDownloadAsync(new Uri(downloadAddress), saveFileDialog.FileName);
                    // start the dialog and set Identifier to the name of the DialogHost
                    var result = await DialogHost.Show(_downloadProgressBar, "RootDialog");
                }

            }
            else
            {
                await DialogHost.Show(new Alert
                {
                    Title = { Text = Properties.Resources.NetworkError },
                    Message = { Text = Properties.Resources.NetworkErrorMessage }
                }, "RootDialog");
            }
        }


        /// <summary>
        /// The flag is set before CancelAsync, so the completion handler that follows the
        /// cancellation sees the stop and does not open the file.
        /// </summary>
        public static void StopDownload()
        {
            IsDownloadStop = true;
            client.CancelAsync();
        }


        /// <summary>
        /// The completion handler detaches both handlers added here, so repeated downloads do not
        /// stack handlers on the shared client.
        /// </summary>
        private void FileDownloadAsync(Uri url, string fileName)
        {
            downloadFilePath = fileName;
            DownloadProgressChangedEventHandler progressHandler = (o, args) =>
            {
                var p = args.ProgressPercentage;
                // WebClient raises these events on the synchronization context captured when the
                // download started (here the UI thread), so the controls are set directly.
                _downloadProgressBar.ProgressBar.Value = p;
                _downloadProgressBar.ProgressPercentage.Text = p.ToString();
            };
            client.DownloadProgressChanged += progressHandler;

          
            System.ComponentModel.AsyncCompletedEventHandler completedHandler = null;
            completedHandler = (o, args) =>
            {
                client.DownloadProgressChanged -= progressHandler;
                client.DownloadFileCompleted -= completedHandler;
                // Only a finished, uncancelled, error-free download closes the dialog and the main
                // window; once the window has closed, the saved file is opened through the shell
                // with its associated program.
                if (!IsDownloadStop && args.Error == null)
                {
                    BraledorWindow parentWindow = Window.GetWindow(this) as BraledorWindow;
                    if (parentWindow != null)
                    {
                        parentWindow.RootDialogHost.IsOpen = false;
                        parentWindow.Closed += (sender, eventArgs) =>
                        {
                            Logger.Instance.WriteLogInfo("FileDownloadAsync downloadFilePath", downloadFilePath);
                            Process.Start(new ProcessStartInfo(downloadFilePath) { UseShellExecute = true });
                        };

                        parentWindow.Close();
                    }
                }
            };
            client.DownloadFileCompleted += completedHandler;
            // An existing file at the chosen path is deleted first; if that throws an IOException,
            // the download goes to the application folder under a GUID-prefixed copy of the chosen
            // file name.
            if (File.Exists(downloadFilePath))
            {

                try
                {
                    File.Delete(downloadFilePath);

                }
                catch (System.IO.IOException)
                {

                    downloadFilePath = AppDomain.CurrentDomain.BaseDirectory + Guid.NewGuid() + Path.GetFileName(fileName);


                }


            }
            // The display is reset so the reused dialog does not show the previous download's
            // value.
            _downloadProgressBar.ProgressBar.Value = 0;
            _downloadProgressBar.ProgressPercentage.Text = "0";
            client.DownloadFileAsync(url, downloadFilePath);
        }
        //==================================================================
        public void fuSleep(int mSec)
        {
            // Blocks the calling thread for mSec milliseconds; running the delay on the thread
            // pool stops Wait from deadlocking on the UI context, but the caller (the UI thread
            // included) stays frozen meanwhile.
            async Task Test1()
            {
                await Task.Delay(mSec);
            }
            Task.Run(async () => { await Test1(); }).Wait();

        }
    }
}
