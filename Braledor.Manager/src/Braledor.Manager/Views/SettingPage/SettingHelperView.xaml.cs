/*
 * Copies a PDF user guide that ships in the application's base directory to a path the user picks,
 * shows a progress dialog while it copies, and opens the copy when it finishes. Each language
 * click handler runs the same three steps: a save dialog for the target path, FileDownloadAsync
 * with a file URI for the source, then an await on DialogHost.Show with the progress bar.
 * FileDownloadAsync connects WebClient events to that single shared progress bar. Its completion
 * handler closes the host window's RootDialogHost, which ends the awaited dialog and lets the
 * click handler return. Every download reuses the same progress bar instance, so FileDownloadAsync
 * resets it to zero before each copy starts.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Braledor.Manager.Views.Popup.ProgressBar;
using MaterialDesignThemes.Wpf;
using Braledor.Manager.Views.Home;
using Forms = System.Windows.Forms;
using Braledor.Util;
using Braledor.Api;
using System.Diagnostics;

namespace Braledor.Manager.Views.SettingPage
{
    /// <summary>
    /// SettingHelperView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingHelperView : UserControl
    {
        /// <summary>
        /// Created once in the constructor and shown by every language handler, so it keeps the
        /// last download's value until FileDownloadAsync resets it.
        /// </summary>
        LinearProgressBar _downloadProgressBar;
        public SettingHelperView()
        {
            InitializeComponent();
            _downloadProgressBar = new LinearProgressBar();
        }

        /// <summary>
        /// url is the source and fileName the destination path. The method only starts the copy and
        /// returns at once; the events below report the progress and the result.
        /// </summary>
        private void FileDownloadAsync(Uri url, string fileName)
        {
            // Kept in a local variable because the catch below may swap in another path. The
            // completion lambda captures this variable, so it opens the file that was actually
            // written.
            string downloadFilePath = fileName;
            var wc = new WebClient();

            // WebClient raises these events through the synchronization context that was current
            // when DownloadFileAsync was called. A click handler runs on the UI thread, so the
            // controls can be set here directly.
            wc.DownloadProgressChanged += (o, args) =>
            {
                // Ranges from 0 to 100; a report of 45 sets the bar value to 45 and the text to
                // "45".
                int progressPercentage = args.ProgressPercentage;
                _downloadProgressBar.ProgressBar.Value = progressPercentage;
                _downloadProgressBar.ProgressPercentage.Text = progressPercentage.ToString();
            };

            wc.DownloadFileCompleted += (o, args) =>
            {
                // The file is opened only when the copy neither failed nor was cancelled, but the
                // dialog below is closed in every case.
                if (args.Error == null && !args.Cancelled)
                {
                    // UseShellExecute = true opens the PDF with the application the shell
                    // associates with it, rather than trying to run it as a program.
                    Process.Start(new ProcessStartInfo(downloadFilePath) { UseShellExecute = true });
                }
                // The result is null if the control is not in a window or the window is of another
                // type; then nothing closes the dialog.
                BraledorWindow window = Window.GetWindow(this) as BraledorWindow;

                if(window != null)
                { 
                    // Closing the host ends the DialogHost.Show call that the click handler
                    // awaits.
                    window.RootDialogHost.IsOpen = false;
                }
            };

            // The user has already agreed to overwrite through OverwritePrompt, so any old file at
            // the target is removed before the copy starts.
            if (File.Exists(downloadFilePath))
            {
                try
                {
                    File.Delete(downloadFilePath);
                }
                catch (IOException)
                {
                    // If the old file cannot be deleted, for example because it is open elsewhere,
                    // the copy goes to the base directory instead. The new name is a new GUID
                    // followed directly by the original file name, so "user_guide_kor.pdf" becomes
                    // BaseDirectory + "<guid>user_guide_kor.pdf".
                    downloadFilePath = AppDomain.CurrentDomain.BaseDirectory + Guid.NewGuid() + Path.GetFileName(fileName);
                    File.Delete(downloadFilePath);
                }
            }

            // Resets the shared bar; without this the dialog would open showing the previous
            // download's 100.
            _downloadProgressBar.ProgressBar.Value = 0;
            _downloadProgressBar.ProgressPercentage.Text = 0.ToString();

            // Returns before any bytes are copied; the caller shows the dialog next.
            wc.DownloadFileAsync(url, downloadFilePath);
        }
        private void ScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {

        }
        /// <summary>
        /// Korean guide. This handler and each one below differ only in the default file name and
        /// the source PDF name.
        /// </summary>
        private async void DownloadUserGuideKoreanOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_kor",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };
            
            // If the user cancels, nothing is copied and no dialog opens.
            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                // new Uri on an absolute local path gives a file URI, so WebClient reads the guide
                // from disk rather than from the network.
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_kor.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);
                
                // The handler stays suspended here until the completion handler closes
                // RootDialogHost. "RootDialog" is the identifier of the dialog host that shows the
                // progress bar.
                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// English guide: copies user_guide_eng.pdf, with user_guide_eng as the default name.
        /// </summary>
        private async void DownloadUserGuideEnglishOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_eng",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_eng.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// Japanese guide: the source and the default name use the jpn suffix.
        /// </summary>
        private async void DownloadUserGuideJapaneseOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_jpn",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_jpn.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// Spanish guide, with the es suffix.
        /// </summary>
        private async void DownloadUserGuideSpanishOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_es",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_es.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// Chinese guide, with the cn suffix.
        /// </summary>
        private async void DownloadUserGuideChineseOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_cn",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_cn.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// Russian guide, with the ru suffix.
        /// </summary>
        private async void DownloadUserGuideRussianOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_ru",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_ru.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// Turkish guide, with the tr suffix.
        /// </summary>
        private async void DownloadUserGuideTurkishOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_tr",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_tr.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }
        /// <summary>
        /// German guide, with the de suffix.
        /// </summary>
        private async void DownloadUserGuideGermanOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_de",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_de.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// Polish guide, with the pl suffix.
        /// </summary>
        private async void DownloadUserGuidePolishOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_pl",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_pl.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// Italian guide, with the it suffix.
        /// </summary>
        private async void DownloadUserGuideItalianOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_it",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_it.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// French guide, with the fr suffix.
        /// </summary>
        private async void DownloadUserGuideFrenchOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_fr",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_fr.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// Thai guide, with the th suffix.
        /// </summary>
        private async void DownloadUserGuideThailandOnClick(object sender, System.Windows.RoutedEventArgs e)
        {

            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_th",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_th.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// Portuguese guide, with the pt suffix.
        /// </summary>
        private async void DownloadUserGuidePortugalOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_pt",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_pt.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }

        /// <summary>
        /// Dutch guide, with the nl suffix.
        /// </summary>
        private async void DownloadUserGuideNederlandsOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = "pdf",
                FileName = "user_guide_nl",
                InitialDirectory = KnownFolders.GetPath(KnownFolder.Desktop)
            };

            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                string saveFilePath = saveFileDialog.FileName;
                string userGuideFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\user_guide_nl.pdf";

                FileDownloadAsync(new Uri(userGuideFilePath), saveFilePath);

                await DialogHost.Show(_downloadProgressBar, "RootDialog");
            }
        }
    }
}
