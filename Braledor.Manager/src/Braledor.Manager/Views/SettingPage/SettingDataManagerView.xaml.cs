/*
 * Runs the data-management settings page: database backup and restore, import of members and
 * measurement records from files, Neis import and Excel export, the remote database address and
 * database accounts. The constructor loads persisted Settings into a SettingDataManagerViewModel
 * that becomes the DataContext. Most buttons open an Alert in the "RootDialog" host, and the real
 * work happens in a closing callback that reads the OK button's CommandParameter. One
 * LinearProgressBar instance is reused by every long operation and is fed through
 * UpdateProgressBar. Imports wrap their writes in DatabaseRevertBackup followed by
 * DatabaseRevertCommit or DatabaseRevertRestore, and static flags are checked inside loops so work
 * can stop early.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Api.RemoteDB;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Popup.Measurement;
using Braledor.Manager.Views.Popup.ProgressBar;
using Braledor.Util;
using MaterialDesignThemes.Wpf;
using DialogHost = MaterialDesignThemes.Wpf.DialogHost;
using DialogOpenedEventArgs = MaterialDesignThemes.Wpf.DialogOpenedEventArgs;
using Window = System.Windows.Window;

namespace Braledor.Manager.Views.SettingPage
{
    /// <summary>
    /// SettingDataManagerView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingDataManagerView : UserControl
    {
        /// <summary>
        /// Built once in the constructor and set as DataContext. Every path, date and radio flag
        /// the page shows or persists goes through this object, so handlers read paths from it
        /// rather than from controls.
        /// </summary>
        private readonly SettingDataManagerViewModel _context;
        /// <summary>
        /// The single progress dialog shared by backup, restore, import and export. Each operation
        /// resets its title, maximum and value before showing it, so two operations must never run
        /// at once or they would overwrite each other's display.
        /// </summary>
        private readonly LinearProgressBar _downloadProgressBar;
        /// <summary>
        /// Target folder and file name for the Neis export. They are set on the UI thread before
        /// the worker starts. The worker thread reads them to build output paths, and the click
        /// handler reads them again afterwards to find the file to reveal.
        /// </summary>
        private string _ExportNeisPath = string.Empty;
        private string _ExportNeisFilename = string.Empty;

        /// <summary>
        /// Target file name and folder for the measurement-list export. They follow the same
        /// pattern as the Neis pair: set before the worker starts, read by it, and read again once
        /// the dialog closes.
        /// </summary>
        private string _ExportMeasureDataListFilename = string.Empty;
        private string _ExportMeasureDataListPath = string.Empty;

        /// <summary>
        /// Rebuilt by UpdateDbAccountItem as a new collection holding the first column of each
        /// account row. The same values go into the DbAccountList items.
        /// </summary>
        public ObservableCollection<string> DbAccountAddList { get; set; }

        /// <summary>
        /// These strings are placed on the Alert OK button as CommandParameter.
        /// DialogClosingEventHandler compares the closing parameter against them to choose backup
        /// or restore. A cancel arrives as null or "Cancel".
        /// </summary>
        private const string BackupParam = "BackupOkBtn";
        private const string RestoreParam = "RestoreOkBtn";

        /// <summary>
        /// Stop flag shared by both import handlers. It is reset to false just before an import
        /// confirmation opens, set true by the import loops when a row fails, and checked at
        /// handler entry and inside the loops. Because it is static, every instance of this view
        /// sees the same value.
        /// </summary>
        public static bool IsContactImport { get; set; }
        /// <summary>
        /// Cleared when the matching export dialog opens. The worker loops break as soon as one of
        /// these flags is true. After the dialog closes, a true value makes the click handler call
        /// StopProcess instead of revealing the file.
        /// </summary>
        public static bool IsNeisExcelExport { get; set; }
        public static bool IsMeasureDataListExcelExport { get; set; }

        /// <summary>
        /// These validation rules come from the XAML bindings of the four text boxes. Each
        /// TextChanged handler writes the current text into its rule before forcing UpdateSource,
        /// so validation runs against the latest text. The 'as' casts leave a field null if the
        /// attached rule is of another type.
        /// </summary>
        private readonly ValidationRuleIPAddress _validationRuleIPAddress;
        private readonly ValidationRuleAccountID _validationRuleIAccountId;
        private readonly ValidationRuleAccountPassword _validationRuleAccountPassword;
        private readonly ValidationRuleAccountPassword _validationRuleAccountPasswordRe;

        /// <summary>
        /// The OpenFileDialog FilterIndex is 1-based, so 1 selects the first entry of the contact
        /// filter, the csv entry. The value is updated after each successful pick, so the next
        /// dialog opens on the filter used last time.
        /// </summary>
        int _PrevImportFilterIndex = 1;

        public SettingDataManagerView()
        {
            // Both labels are worked out before InitializeComponent and passed to the view model
            // initializer. An empty string means the operation has never happened or its date
            // could not be formatted.
            string sDataBackupDate;
            string sRestoreDate;

            var cultureInfo = App.GetCultureInfo(Settings.Default.LanguageTag);
            try
            {
                // The pattern is the culture's short date pattern, a space, then its short time
                // pattern, so the label follows the language chosen in Settings.LanguageTag rather
                // than the OS culture.
                sDataBackupDate = Settings.Default.RecentBackupDateTime.ToString(
                    cultureInfo.DateTimeFormat.ShortDatePattern + " " + cultureInfo.DateTimeFormat.ShortTimePattern,
                    cultureInfo);
                // DateTime.MinValue is the stored value when no backup has ever been made, so the
                // label stays blank instead of showing the formatted minimum date.
                if (Settings.Default.RecentBackupDateTime == DateTime.MinValue)
                {
                    sDataBackupDate = string.Empty;
                }
            }
            catch
            {
                // Any failure to get the culture or to format the value leaves the label blank
                // rather than stopping the page from building.
                sDataBackupDate = string.Empty;
            }

            try
            {
                sRestoreDate = Settings.Default.RecentRestoreDateTime.ToString(
                    cultureInfo.DateTimeFormat.ShortDatePattern + " " + cultureInfo.DateTimeFormat.ShortTimePattern,
                    cultureInfo);
                if (Settings.Default.RecentRestoreDateTime == DateTime.MinValue)
                {
                    sRestoreDate = string.Empty;
                }
            }
            catch
            {
                sRestoreDate = string.Empty;
            }

            // Must run before the view model is built and before the named controls below
            // (RemoteDatabaseIPTextBox, AccountId and the rest) are touched, because those fields
            // are only assigned by InitializeComponent.
            InitializeComponent();

            // The account text fields start empty. The OnLoaded handler later cycles them through
            // non-empty values and back to empty.
            _context = new SettingDataManagerViewModel
            {
                SeletedPath = Settings.Default.BackupPath,
                IsBackupAuto = Settings.Default.BackupAuto,
                DataBackupDate = sDataBackupDate,
                RestoreDate = sRestoreDate,
                NeisExportPath = Settings.Default.NeisExportPath,
                RemoteDatabaseIP = Settings.Default.RemoteDatabaseIP,
                AccountIdEmpty = string.Empty,
                AccountPwdEmpty = string.Empty,
                AccountPwdReEmpty = string.Empty,
                SeletedExportPath = Settings.Default.SeletedExportPath,
            };

            // Needs _context to exist already. It turns the saved day count into exactly one true
            // duration flag, so the matching radio button shows as checked.
            this.SetDuration(Settings.Default.BackupDuration);

            DataContext = _context;

            _downloadProgressBar = new LinearProgressBar();

            // GetValidationRule returns the rule attached to each control's binding. The two
            // password boxes share the ValidationRuleAccountPassword type, but each has its own
            // instance.
            _validationRuleIPAddress = ManagerCommon.GetValidationRule(RemoteDatabaseIPTextBox) as ValidationRuleIPAddress;
            _validationRuleIAccountId = ManagerCommon.GetValidationRule(AccountId) as ValidationRuleAccountID;
            _validationRuleAccountPassword = ManagerCommon.GetValidationRule(AccountPwd) as ValidationRuleAccountPassword;
            _validationRuleAccountPasswordRe = ManagerCommon.GetValidationRule(AccountPwdRe) as ValidationRuleAccountPassword;

            // The continuous-measurement and generic export/import sections are always hidden
            // here. The Neis section below is shown only when the language tag is exactly "ko-KR".
            ContinuousMesureGrid.Visibility = Visibility.Collapsed;
            ContinuousMesureBox.Visibility = Visibility.Collapsed;

            ExportImportGrid.Visibility = Visibility.Collapsed;
            ExportImportBox1.Visibility = Visibility.Collapsed;
            ExportImportBox2.Visibility = Visibility.Collapsed;

            if (Settings.Default.LanguageTag == "ko-KR")
            {
                NeisExportImportGrid.Visibility = Visibility.Visible;
                NeisExportImportBox.Visibility = Visibility.Visible;
            }
            else
            {
                NeisExportImportGrid.Visibility = Visibility.Collapsed;
                NeisExportImportBox.Visibility = Visibility.Collapsed;
            }

            // The remote database IP section is always visible, even when OnLoaded later hides the
            // other data sections because there is no database connection.
            RemoteDbIpGrid.Visibility = Visibility.Visible;
            RemoteDbIpBox1.Visibility = Visibility.Visible;

            // Fills the account list at construction. It returns without changes when the App
            // reports no database connection.
            UpdateDbAccountItem();

            // Font-size overrides for languages with longer labels. The tag must match exactly, so
            // any other tag keeps the sizes set in XAML.
            if (Settings.Default.LanguageTag.Equals("es-ES"))
            {
                TitleSelectedPath.FontSize = 10;
                TitleBackup.FontSize = 12.5;

                TitleDBId.FontSize = 12.5;
                TitleDBPwd1.FontSize = 12.5;
                TitleDBPwd2.FontSize = 12.5;
            }
            else if (Settings.Default.LanguageTag.Equals("ru-RU"))
            {
                TitleSelectedPath.FontSize = 12.5;
                TitleBackup.FontSize = 10;

                TitleDBId.FontSize = 12.5;
                TitleDBPwd1.FontSize = 12.5;
                TitleDBPwd2.FontSize = 12.5;

                BackupAuto.FontSize = 12.5;
                AutoBackup1Day.FontSize = 12.5;
                AutoBackup3Day.FontSize = 12.5;
                AutoBackup7Day.FontSize = 12.5;
                AutoBackup14Day.FontSize = 12.5;
                AutoBackup30Day.FontSize = 12.5;
            }
            else if (Settings.Default.LanguageTag.Equals("pl-PL"))
            {
                TitleSelectedPath.FontSize = 12.5;
                TitleBackup.FontSize = 10;

                TitleDBId.FontSize = 12.5;
                TitleDBPwd1.FontSize = 12.5;
                TitleDBPwd2.FontSize = 12.5;

                BackupAuto.FontSize = 12.5;
                AutoBackup1Day.FontSize = 12.5;
                AutoBackup3Day.FontSize = 12.5;
                AutoBackup7Day.FontSize = 12.5;
                AutoBackup14Day.FontSize = 12.5;
                AutoBackup30Day.FontSize = 12.5;
            }
            else if (Settings.Default.LanguageTag.Equals("it-IT"))
            {
                TitleSelectedPath.FontSize = 12.5;

                TitleDBId.FontSize = 12.5;
                TitleDBPwd1.FontSize = 12.5;
                TitleDBPwd2.FontSize = 12.5;

                BackupAuto.FontSize = 12.5;
                AutoBackup1Day.FontSize = 12.5;
                AutoBackup3Day.FontSize = 12.5;
                AutoBackup7Day.FontSize = 12.5;
                AutoBackup14Day.FontSize = 12.5;
                AutoBackup30Day.FontSize = 12.5;
            }
            else if (Settings.Default.LanguageTag.Equals("fr-FR") || Settings.Default.LanguageTag.Equals("pt-PT"))
            {
                TitleSelectedPath.FontSize = 10;
                TitleBackup.FontSize = 12.5;

                TitleDBId.FontSize = 12.5;
                TitleDBPwd1.FontSize = 12.5;
                TitleDBPwd2.FontSize = 12.5;

                btnSearchFile.FontSize = 12.5;
                btnSearchContactFile.FontSize = 12.5;

                BackupAuto.FontSize = 12.5;
                AutoBackup1Day.FontSize = 12.5;
                AutoBackup3Day.FontSize = 12.5;
                AutoBackup7Day.FontSize = 12.5;
                AutoBackup14Day.FontSize = 12.5;
                AutoBackup30Day.FontSize = 12.5;
            }
        }

        /// <summary>
        /// Lets the user pick the backup folder. The path is saved to the view model and to
        /// Settings immediately, but only if Common.CheckWritablePermission passes. Otherwise a
        /// warning shows and the previous folder is kept.
        /// </summary>
        private async void SelectedPathOnClick(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();

            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string sPermissionText = string.Empty;
                var path = folderBrowserDialog.SelectedPath;

                if (Common.CheckWritablePermission(path, ref sPermissionText))
                {
                    _context.SeletedPath = path;
                    Settings.Default.BackupPath = _context.SeletedPath;
                    Settings.Default.Save();
                }
                else
                {
                    // An empty message from the permission check is replaced by the generic
                    // WritableWarning resource, so the alert never shows blank text.
                    if (sPermissionText.Equals(string.Empty))
                    {
                        sPermissionText = Properties.Resources.WritableWarning;
                    }

                    await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = sPermissionText } },
                        "RootDialog");
                    return;
                }
            }
        }

        /// <summary>
        /// Only records the chosen file. The filter offers .fdb database files and .dmp dumps, and
        /// RestoreOnClick later checks existence and extension again.
        /// </summary>
        private void SearchFileOnClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Database Firebird|*.fdb|Database dump|*.dmp";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _context.SearchFilePath = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Does nothing when no backup folder has been chosen. Otherwise it asks for confirmation;
        /// the OK button carries BackupParam, and DialogClosingEventHandler does the work when the
        /// alert closes.
        /// </summary>
        private async void BackUpOnClick(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(_context.SeletedPath))
            {
                return;
            }

            var alert = new Alert(Properties.Resources.Backup, string.Format(Properties.Resources.BackupMessage, _context.SeletedPath));
            alert.ButtonOkEnable(true);
            alert.btnOK.CommandParameter = BackupParam;
            alert.ButtonCancelEnable(true);
            await DialogHost.Show(alert, "RootDialog", DialogClosingEventHandler);
        }

        /// <summary>
        /// Closing callback shared by the backup and restore confirmations. It reconnects the
        /// database, stops running util work, calls DatabaseRevertBackup, then runs a backup or a
        /// restore with the shared progress bar. Results use one convention: 0 means success, 1
        /// means cancelled (which triggers DatabaseRevertRestore), and any other value shows a
        /// failure alert.
        /// </summary>
        private async void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            // A null parameter (the dialog closed with no button) and the "Cancel" parameter both
            // leave everything untouched.
            if (eventArgs.Parameter == null)
            {
                return;
            }

            if (eventArgs.Parameter.ToString().Equals("Cancel"))
            {
                return;
            }

            // Starts true, so an operation counts as successful unless one of the branches below
            // marks it otherwise.
            bool bCompleteSuccess = true;
            try
            {
                // Holds the numeric result of the backup or restore step. It is read again after
                // the success branch to choose the cancel path.
                int nRes = 0;
                var temp = eventArgs.Parameter.ToString();
                if (temp.Equals(BackupParam) || temp.Equals(RestoreParam))
                {
                    // The window is needed for its RootDialogHost and, after a restore, for the
                    // IsReloadMemberList flag. ConnectDatabase runs before any database work.
                    var window = Window.GetWindow(this) as BraledorWindow;
                    ((App)Application.Current).ConnectDatabase();

                    // Closes the confirmation alert still held by the root host, so the progress
                    // dialog can be shown in the same host.
                    if (window.RootDialogHost.IsOpen)
                    {
                        window.RootDialogHost.IsOpen = false;
                    }

                    // The util API is cast to UtilRemoteDbApi for StopProcess and its
                    // UpdateHandler event. DatabaseRevertBackup is called before the operation so
                    // a later DatabaseRevertRestore has a point to return to.
                    var utilApi = ((App)Application.Current).BraledorRestClient.Util as UtilRemoteDbApi;
                    utilApi.StopProcess();
                    ((App)Application.Current).DatabaseRevertBackup();

                    if (temp.Equals(BackupParam))
                    {
                        InitProgressBar(Properties.Resources.Backup);
                    }
                    else if (temp.Equals(RestoreParam))
                    {
                        InitProgressBar(Properties.Resources.Restore);
                    }

                    // Progress reports from the util API now move the shared bar. The handler is
                    // detached again once both branches finish, and also inside the cancel path.
                    utilApi.UpdateHandler += UpdateProgressBar;

                    // The awaited Show completes only when the progress dialog closes.
                    // UpdateProgressBar reopens the host whenever progress arrives while it is
                    // closed.
                    await DialogHost.Show(_downloadProgressBar, "RootDialog");
                    // One timestamp is used for the backup file names, the label and
                    // RecentRestoreDateTime, so all of them agree to the minute.
                    var now = DateTime.Now;

                    if (temp.Equals(BackupParam))
                    {
                        string sErrorMessage = string.Empty;
                        try
                        {
                            // A manual backup passes true, so it makes both the file copy and a
                            // dump. BackupDatabase catches its own errors and returns -1, so this
                            // catch only covers anything that escapes it, leaving nRes at 0.
                            nRes = this.BackupDatabase(_context.SeletedPath, now, ref sErrorMessage, true);
                        }
                        catch
                        {

                        }

                        if (nRes == 0)
                        {
                            try
                            {
                                var cultureInfo = App.GetCultureInfo(Settings.Default.LanguageTag);
                                _context.DataBackupDate = now.ToString(
                                    cultureInfo.DateTimeFormat.ShortDatePattern + " " + cultureInfo.DateTimeFormat.ShortTimePattern,
                                    cultureInfo);
                            }
                            catch
                            {
                                // ignored
                            }

                            bCompleteSuccess = true;
                        }
                        else if (nRes == 1)
                        {
                            // A result of 1 is not shown as an error here. It falls to the cancel
                            // branch further down, which rolls the database back.
                            bCompleteSuccess = false;
                        }
                        else
                        {
                            // For any other result, the progress host is closed and an alert shows
                            // sErrorMessage. BackupDatabase fills that message only in its
                            // IOException branch; otherwise the generic backup-failed text is
                            // used.
                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }

                            var alert = new Alert();
                            alert.Title.Text = Properties.Resources.Warning;

                            if (sErrorMessage.Equals(string.Empty))
                            {
                                alert.Message.Text = Properties.Resources.ErrorMessageDataBackupFailed;
                            }
                            else
                            {
                                alert.Message.Text = sErrorMessage;
                            }

                            await DialogHost.Show(alert, "RootDialog");
                            bCompleteSuccess = false;

                        }
                    }
                    else if (temp.Equals(RestoreParam))
                    {
                        #region Auto Backup

                        // Before any restore, the live database file is copied into the backup
                        // folder without a dump (IsDmpBackup false). A failure is logged and the
                        // restore still goes ahead.
                        string sErrorMessage = string.Empty;
                        try
                        {
                            nRes = this.BackupDatabase(_context.SeletedPath, now, ref sErrorMessage, false);
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.WriteLogInfo("DialogClosingEventHandler RestoreParam Backup", sErrorMessage + "\n" + ex);

                        }

                        #endregion

                        // The comparison ignores case. A file ending in .fdb is restored as a
                        // whole database file; any other extension is treated as a dump and sent
                        // to the util API's Restore.
                        if (Path.GetExtension(_context.SearchFilePath).ToUpper().Equals(".FDB"))
                        {
                            try
                            {
                                // A file named BRALEDORDB.FDB or BRALEDORDB_ONFIT.FDB (case
                                // ignored) is refused with -1, which ends in the restore-failed
                                // alert instead of calling DatabaseFileRestore.
                                if (Path.GetFileName(_context.SearchFilePath).ToUpper().Equals("BRALEDORDB.FDB") || Path.GetFileName(_context.SearchFilePath).ToUpper().Equals("BRALEDORDB_ONFIT.FDB"))
                                {
                                    nRes = -1;
                                }
                                else
                                {
                                    nRes = ((App)Application.Current).DatabaseFileRestore(_context.SearchFilePath);
                                }


                            }catch(Exception ex)
                            {
                                // Any exception from the file restore is written to the console
                                // and mapped to -1, which shows the restore-failed alert.
                                Console.WriteLine(ex.Message);
                                nRes = -1;
                            }
                            
                        }
                        else
                        {
                            // A path containing "_1.dmp" is the first part of a numbered series.
                            // The loop counts consecutive parts: if x_1.dmp, x_2.dmp and x_3.dmp
                            // exist but x_4.dmp does not, nFiles is 3. Setting i to 9999 ends the
                            // loop at the first gap, and at most 1000 parts are counted.
                            if (_context.SearchFilePath.IndexOf("_1.dmp") > -1)
                            {
                                int nFiles = 1;
                                for(int i=1;i<=1000;i++)
                                {
                                    if(File.Exists(_context.SearchFilePath.Replace("1.dmp", i.ToString() + ".dmp")))
                                    {
                                        nFiles = i;
                                    }
                                    else
                                    {
                                        i = 9999;
                                    }
                                }

                                // The parts are restored in order, and the bar title shows
                                // "(i/n)". The first call passes true and later calls pass false.
                                // The first non-zero result jumps i past the bound, so later parts
                                // are skipped and that result decides success.
                                for(int i=1;i<= nFiles; i++)
                                {
                                    InitProgressBar(Properties.Resources.Restore + " (" + i.ToString() + "/" + nFiles.ToString() + ")");

                                    if (i==1)
                                    {
                                        nRes = utilApi.Restore(_context.SearchFilePath.Replace("1.dmp", i.ToString() + ".dmp"), true);
                                    }
                                    else
                                    {
                                        nRes = utilApi.Restore(_context.SearchFilePath.Replace("1.dmp", i.ToString() + ".dmp"), false);
                                    }
                                    if(nRes != 0)
                                    {
                                        i = 9999;
                                    }
                                }
                            }
                            else
                            {
                                // A dump without the "_1.dmp" marker is restored in one call with
                                // the flag set to true.
                                nRes = utilApi.Restore(_context.SearchFilePath, true);
                            }
                            
                        }

                        // On success the label and Settings.RecentRestoreDateTime are updated.
                        // IsReloadMemberList is set on the window, which hands the window the job
                        // of reloading its member list.
                        if (nRes == 0)
                        {
                            try
                            {
                                var cultureInfo = App.GetCultureInfo(Settings.Default.LanguageTag);
                                _context.RestoreDate = now.ToString(
                                    cultureInfo.DateTimeFormat.ShortDatePattern + " " + cultureInfo.DateTimeFormat.ShortTimePattern,
                                    cultureInfo);
                            }
                            catch
                            {
                            }

                            Settings.Default.RecentRestoreDateTime = now;
                            Settings.Default.Save();

                            window.IsReloadMemberList = true;

                            bCompleteSuccess = true;
                        }
                        else if (nRes == 1)
                        {
                            bCompleteSuccess = false;
                        }
                        else
                        {
                            // Any result other than 0 or 1 closes the progress host and shows the
                            // restore-failed alert.
                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }

                            await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.ErrorMessageDataRestoreFailed } }, "RootDialog");
                            bCompleteSuccess = false;
                        }
                    }

                    // Detached here so the util API's later progress events no longer reach this
                    // view's bar.
                    utilApi.UpdateHandler -= UpdateProgressBar;

                    // On success the host is cleared and a completion alert is shown. Its title is
                    // the Backup resource for both operations, while the message names the
                    // operation that ran.
                    if (bCompleteSuccess)
                    {
                        if (window.RootDialogHost.IsOpen)
                        {
                            window.RootDialogHost.IsOpen = false;
                        }

                        var alert = new Alert();
                        alert.Title.Text = Properties.Resources.Backup;

                        if (temp.Equals(BackupParam))
                        {
                            alert.Message.Text = Properties.Resources.MessageBcakupComplete;
                        }
                        else if (temp.Equals(RestoreParam))
                        {
                            alert.Message.Text = Properties.Resources.MessageRestoreComplete;
                        }

                        await DialogHost.Show(alert, "RootDialog");
                        if (window.RootDialogHost.IsOpen)
                        {
                            window.RootDialogHost.IsOpen = false;
                        }
                    }
                    else
                    {
                        // For a cancel (result 1), the bar is turned into a rollback display with
                        // a maximum of 40. The App's UpdateHandler drives it while
                        // DatabaseRevertRestore(40) undoes the work. The cancel button is hidden
                        // during the rollback.
                        if (nRes == 1)
                        {
                            _downloadProgressBar.TiTleTextBlock.Text = Properties.Resources.Cancel;
                            _downloadProgressBar.ProgressTitleTextBlock.Text = Properties.Resources.MessageImportCancel + " (";
                            _downloadProgressBar.ProgressBar.Maximum = 40;
                            _downloadProgressBar.ProgressBar.Value = 0;
                            _downloadProgressBar.ProgressPercentage.Text = "0";
                            _downloadProgressBar.SetCancelButtonView(false);
                            utilApi.UpdateHandler -= UpdateProgressBar;

                            ((App)Application.Current).UpdateHandler += UpdateProgressBar;
                            ((App)Application.Current).DatabaseRevertRestore((int)_downloadProgressBar.ProgressBar.Maximum);
                            ((App)Application.Current).UpdateHandler -= UpdateProgressBar;
                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the whole sequence is only logged, and no alert is shown to
                // the user.
                Logger.Instance.WriteLogInfo("DialogClosingEventHandler", ex.ToString());
            }
        }

        /// <summary>
        /// Resets the shared bar for a new operation. MaxValue defaults to 100 and the import
        /// handlers pass their row count. The cancel button is always made visible.
        /// </summary>
        private void InitProgressBar(string title, int MaxValue = 100)
        {
            _downloadProgressBar.TiTleTextBlock.Text = title;
            _downloadProgressBar.ProgressBar.Maximum = MaxValue;
            _downloadProgressBar.ProgressTitleTextBlock.Text = title + " (";
            _downloadProgressBar.ProgressBar.Value = 0;
            _downloadProgressBar.ProgressPercentage.Text = "0";
            _downloadProgressBar.SetCancelButtonView(true);
        }

        /// <summary>
        /// Progress callback that may be raised off the UI thread. Dispatcher.Invoke runs the
        /// update on the UI thread and blocks the caller until it is done. The percentage is
        /// barValue divided by Maximum times 100, capped at 100: 50 of 200 gives 25. Maximum is a
        /// double, so the division does not truncate.
        /// </summary>
        private void UpdateProgressBar(int barValue)
        {
            this.Dispatcher.Invoke(
                delegate
                {
                    var window = Window.GetWindow(this) as BraledorWindow;
                    var percentValue = (int)((barValue / _downloadProgressBar.ProgressBar.Maximum) * 100);
                    if (percentValue > 100)
                    {
                        percentValue = 100;
                    }

                    // Reopens the root host if it was closed, so the bar becomes visible again as
                    // soon as progress arrives.
                    if (window.RootDialogHost.IsOpen == false)
                    {
                        window.RootDialogHost.IsOpen = true;
                    }

                    _downloadProgressBar.ProgressBar.Value = barValue;
                    _downloadProgressBar.ProgressPercentage.Text = percentValue.ToString();
                },
                DispatcherPriority.Background);
        }

        /// <summary>
        /// Animates a countdown from NowValue to 1, then closes the host. It first closes the host
        /// and relabels the bar as Cancel with the given maximum. With MaxValue and NowValue both
        /// 40 there are 40 steps of about 100 ms, and the last step shows (int)(1/40*100) = 2
        /// percent.
        /// </summary>
        private void RollbackProgressBar(int MaxValue, int NowValue)
        {
            this.Dispatcher.Invoke(
                delegate
                {
                    var window = Window.GetWindow(this) as BraledorWindow;
                    if (window.RootDialogHost.IsOpen)
                    {
                        window.RootDialogHost.IsOpen = false;
                    }

                    _downloadProgressBar.TiTleTextBlock.Text = Properties.Resources.Cancel;
                    _downloadProgressBar.ProgressBar.Maximum = MaxValue;
                    _downloadProgressBar.ProgressTitleTextBlock.Text = Properties.Resources.Cancel + " (";
                },
                DispatcherPriority.Background);

            while (NowValue > 0)
            {
                try
                {
                    this.Dispatcher.Invoke(
                    delegate
                    {
                        var window = Window.GetWindow(this) as BraledorWindow;
                        if (window.RootDialogHost.IsOpen == false)
                        {
                            window.RootDialogHost.IsOpen = true;
                        }

                        // Blocks the UI thread for about 100 ms on each step, which sets the pace
                        // of the countdown. Any exception in a step is swallowed and the count
                        // still goes down.
                        Task.Run(async () => { await Task.Delay(100); }).Wait();



                        var percentValue = (int)((NowValue / _downloadProgressBar.ProgressBar.Maximum) * 100);
                        _downloadProgressBar.ProgressBar.Value = NowValue;
                        _downloadProgressBar.ProgressPercentage.Text = percentValue.ToString();
                    },

                    DispatcherPriority.Background);
                }
                catch
                {

                }
                --NowValue;
            }

            this.Dispatcher.Invoke(
            delegate
            {
                var window = Window.GetWindow(this) as BraledorWindow;
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }
            },
            DispatcherPriority.Background);
        }

        /// <summary>
        /// Checks the chosen restore file before asking for confirmation. An empty path, a missing
        /// file, or an extension other than .dmp or .fdb (case ignored) closes the host and shows a
        /// warning, and the method returns.
        /// </summary>
        private async void RestoreOnClick(object sender, RoutedEventArgs e)
        {
            var path = _context.SearchFilePath;
            var window = Window.GetWindow(this) as BraledorWindow;

            if (string.IsNullOrEmpty(path))
            {
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }

                await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.ErrorMessageSearchFileNotFound } }, "RootDialog");
                return;
            }

            if (!File.Exists(path))
            {
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }

                await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.ErrorMessageSearchFileNotFound } }, "RootDialog");
                return;
            }

            if (!Path.GetExtension(path).ToLower().Equals(".dmp") && !Path.GetExtension(path).ToLower().Equals(".fdb"))
            {
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }

                await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.ErrorMessageDataImportFailed } }, "RootDialog");
                return;
            }

            // Removes the navigation entry at the index given by Home.Page.Analyze before the
            // restore. Any exception, such as an index out of range, is ignored.
            try
            {
                window.LeftNavigationList.Items.RemoveAt((int)Home.Page.Analyze);
            }
            catch (Exception ex)
            {
            }

            // The OK button carries RestoreParam, so DialogClosingEventHandler takes the restore
            // branch when the alert closes.
            var alert = new Alert(Properties.Resources.Restore, string.Format(Properties.Resources.RestoreMessage, path));
            alert.ButtonOkEnable(true);
            alert.btnOK.CommandParameter = RestoreParam;
            alert.ButtonCancelEnable(true);
            await DialogHost.Show(alert, "RootDialog", DialogClosingEventHandler);
        }

        /// <summary>
        /// Only stores the chosen save path in DataExportPath. The default name is DB_Exrpot with
        /// .xlsx as the default extension.
        /// </summary>
        private void DataExportOnClick(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                FileName = "DB_Exrpot",
                DefaultExt = ".xlsx",
                Filter = "Excel 통합 문서 (*.xlsx)|*.xlsx|Excel 97 - 2003 통합 문서 (*.xls)|*.xls|모든 문서 (*.*)|*.*"
            };
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _context.DataExportPath = saveFileDialog.FileName;
            }
        }

        /// <summary>
        /// Only stores the chosen file in DataImportPath. No filter is set, so any file can be
        /// picked.
        /// </summary>
        private void DataImportFileSearchOnClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _context.DataImportPath = openFileDialog.FileName;
            }
        }

        private void DataImportOnClick(object sender, RoutedEventArgs e)
        {
            var isExistPath = File.Exists(_context.DataImportPath);
        }

        /// <summary>
        /// Turns on automatic backup. It ignores Checked events raised before the control finishes
        /// initializing, and does nothing when no backup folder is set. It saves the auto settings,
        /// then starts a backup on a new thread if one is due.
        /// </summary>
        private void BackupAuto_OnChecked(object sender, RoutedEventArgs e)
        {
            if (!this.IsInitialized)
            {
                return;
            }

            var path = _context.SeletedPath;
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            AutoBackupSettingInitialize(path);

            var now = DateTime.Now;
            var recentBackupTime = Settings.Default.RecentBackupDateTime;
            var backupDuration = Settings.Default.BackupDuration;

            // A backup is due when the last backup's date plus the duration in days is today or
            // earlier. Last backup on day D with a 3-day duration means due from D+3. A never-set
            // MinValue date is always due. Only the file copy runs, because the dump flag is
            // false.
            if (recentBackupTime.Date.AddDays(backupDuration) <= now.Date)
            {
                var thread = new Thread(() =>
                {
                    string sErrorMessage = string.Empty;
                    BackupDatabase(path, now, ref sErrorMessage, false);
                });
                thread.Start();
            }
        }

        /// <summary>
        /// Saves the folder, the enabled flag and the currently selected duration together, so a
        /// later start-up sees one consistent set of auto-backup settings.
        /// </summary>
        private void AutoBackupSettingInitialize(string path)
        {
            Settings.Default.BackupPath = path;
            Settings.Default.BackupAuto = true;
            Settings.Default.BackupDuration = GetDuration();
            Settings.Default.Save();
        }

        /// <summary>
        /// Runs the action on the thread pool and blocks the caller until it finishes. Task.Wait
        /// wraps any exception thrown by the action in an AggregateException.
        /// </summary>
        private void Start(Action a)
        {
            Task.Run(a).Wait();
        }

        /// <summary>
        /// Returns 0 on success, or the dump result when IsDmpBackup is true, and -1 on any
        /// exception. It also returns 0, without copying, when the App reports no database
        /// connection. RecentBackupDateTime and the label are updated after the copy and the
        /// optional dump, whatever the dump returned.
        /// </summary>
        private int BackupDatabase(string path, DateTime dateTime, ref string sErrorMessage, bool IsDmpBackup)
        {
            int nCreateDataBaseFileresult = 0;

            try
            {
                if (!((App)Application.Current).IsDatabaseConnect)
                {
                    return nCreateDataBaseFileresult;
                }

                // The folder given by the path argument is created if missing. The copy below
                // writes to _context.SeletedPath, while the dump writes to the path argument.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                Start(() =>
                {
                    try
                    {
                        // The copy is named BRALEDORDB_ followed by a twelve-digit year-to-minute
                        // stamp and .FDB. File.Copy does not overwrite, so a second backup in the
                        // same minute fails. The rethrow arrives wrapped by Start, so it is caught
                        // by the general catch below, which leaves sErrorMessage empty.
                        File.Copy(Settings.Default.LocalAppDataPath + "\\BRALEDORDB.FDB", _context.SeletedPath + "\\BRALEDORDB_" + dateTime.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture) + ".FDB");
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.WriteLogInfo("BackupDatabase FileCopy Error", e.ToString());
                        throw;
                    }
                });

                var restClient = ((App)Application.Current).BraledorRestClient;

                if (IsDmpBackup)
                {
                    // The dump goes to dump_ plus the same timestamp with the .dmp extension, and
                    // its return value becomes this method's result.
                    nCreateDataBaseFileresult = restClient.Util.Dump(path + @"/dump_" + dateTime.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture) + ".dmp");
                }
                Settings.Default.RecentBackupDateTime = dateTime;
                Settings.Default.Save();

                try
                {
                    var cultureInfo = App.GetCultureInfo(Settings.Default.LanguageTag);
                    _context.DataBackupDate = dateTime.ToString(
                        cultureInfo.DateTimeFormat.ShortDatePattern + " " + cultureInfo.DateTimeFormat.ShortTimePattern,
                        cultureInfo);

                }
                catch
                {
                    // ignored
                }
            }
            catch (IOException ie)
            {
                // Only this branch fills sErrorMessage, which DialogClosingEventHandler shows in
                // place of the generic backup-failed text.
                Logger.Instance.WriteLogInfo("BackupDatabase", ie.ToString());
                sErrorMessage = ie.Message.ToString();
                nCreateDataBaseFileresult = -1;
            }
            catch (Exception e)
            {
                Logger.Instance.WriteLogInfo("BackupDatabase", e.ToString());
                nCreateDataBaseFileresult = -1;
            }

            return nCreateDataBaseFileresult;
        }

        /// <summary>
        /// Only switches auto backup off. The saved folder and duration are kept for the next time
        /// it is switched on.
        /// </summary>
        private void BackupAuto_OnUnchecked(object sender, RoutedEventArgs e)
        {
            Settings.Default.BackupAuto = false;
            Settings.Default.Save();
        }

        /// <summary>
        /// Shared by all duration radio buttons. It re-reads the flags through GetDuration and
        /// saves the result immediately.
        /// </summary>
        private void AutoBackUpRadioChanged(object sender, RoutedEventArgs e)
        {
            Settings.Default.BackupDuration = GetDuration();
            Settings.Default.Save();
        }

        /// <summary>
        /// Returns the day count of the first true flag, checked in the order 1, 3, 7, 14, 30. It
        /// returns 1 when no flag is set.
        /// </summary>
        private int GetDuration()
        {
            if (_context.IsDurationOneDay)
            {
                return 1;
            }

            if (_context.IsDurationThreeDays)
            {
                return 3;
            }

            if (_context.IsDurationOneWeek)
            {
                return 7;
            }

            if (_context.IsDurationTwoWeeks)
            {
                return 14;
            }

            if (_context.IsDurationOneMonth)
            {
                return 30;
            }

            return 1;
        }

        /// <summary>
        /// Turns a saved day count into a radio flag. Any value other than 1, 3, 7, 14 or 30 falls
        /// back to one day, so a saved 5 shows as one day and GetDuration then returns 1.
        /// </summary>
        private void SetDuration(int duration)
        {
            switch (duration)
            {
                case 1:
                    _context.IsDurationOneDay = true;
                    break;
                case 3:
                    _context.IsDurationThreeDays = true;
                    break;
                case 7:
                    _context.IsDurationOneWeek = true;
                    break;
                case 14:
                    _context.IsDurationTwoWeeks = true;
                    break;
                case 30:
                    _context.IsDurationOneMonth = true;
                    break;
                default:
                    _context.IsDurationOneDay = true;
                    break;
            }
        }

        /// <summary>
        /// The filter lists csv, xls, cont and bp entries in that order. The chosen filter index is
        /// remembered in _PrevImportFilterIndex only when a file is picked.
        /// </summary>
        private void SearchContactFileOnClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Body Composition Analysis Files|*.csv|Microsoft Excel|*.xls|Contact Files|*.cont|BodyPass Files|*.bp";
            openFileDialog.FilterIndex = _PrevImportFilterIndex;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _context.SearchContactFilePath = openFileDialog.FileName;
                _PrevImportFilterIndex = openFileDialog.FilterIndex;
            }
        }

        /// <summary>
        /// Closing callback for member and measurement import. The parameter carries the file path.
        /// It makes a safety backup, reads the rows, validates every short row, and only if all
        /// pass calls DatabaseRevertBackup and adds the rows. It ends with DatabaseRevertCommit, an
        /// error alert, or a rollback.
        /// </summary>
        private async void DialogClosedImportEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            bool bIsError = false;

            string sErrorMessage = string.Empty;

            char Import_separator = ';';            // BCA 데이터 가져오기 시 구분자
            char Import_separator_Vertical = ',';   // BCA 데이터 가져오기 시 구분자

            // RestoreContactOnClick sets this flag to false just before opening the dialog, so a
            // true value here means a stop was requested while the confirmation was showing.
            if (IsContactImport)
            {
                return;
            }

            if (eventArgs.Parameter == null) return;

            if (eventArgs.Parameter.ToString().Equals("Cancel")) return;

            var Filepath = eventArgs.Parameter.ToString();

            var restClient = ((App)Application.Current).BraledorRestClient;
            var window = Window.GetWindow(this) as BraledorWindow;

            #region Auto Backup

            // Copies the database file into the backup folder before anything is imported. Errors
            // are only logged, and the import goes ahead.
            string sErrorMessageForBackup = string.Empty;
            try
            {
                this.BackupDatabase(_context.SeletedPath, DateTime.Now, ref sErrorMessageForBackup, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("RestoreContactOnClick Backup", sErrorMessageForBackup + "\n" + ex);

            }

            #endregion

            string[] arsData = new string[0];

            bool bIsExcelFileUsed = false;

            // For .xls, the rows are read from the "member" sheet through ExcelExporter. An
            // IOException marks the file as in use and shows its own message later; any other
            // exception leaves no rows, which ends in the generic import-failed message.
            if (Path.GetExtension(Filepath).ToLower().Equals(".xls"))
            {

                #region Excel Import

                try
                {
                    arsData = ExcelExporter.Instance.ImportDataGridToXLSX(Filepath, "member");
                    Import_separator = ';';
                }
                catch (IOException exception)
                {
                    bIsExcelFileUsed = true;
                }
                catch (Exception exception)
                {
                    arsData = new string[0];
                }

                #endregion

            }
            else
            {
                #region BCA Import

                // Every non-Excel extension uses ';' as the separator. The rows themselves come
                // from the window's GetBCADataFileData.
                if (Path.GetExtension(Filepath).ToLower().Equals(".txt"))
                {
                    Import_separator = ';';
                }
                else if (Path.GetExtension(Filepath).ToLower().Equals(".cont"))
                {
                    Import_separator = ';';
                }
                else if (Path.GetExtension(Filepath).ToLower().Equals(".bp"))
                {
                    Import_separator = ';';
                }
                else
                {
                    Import_separator = ';';
                }

                arsData = window.GetBCADataFileData(Filepath);

                #endregion
            }

            // Set true for the whole import and reset to false at the end of this handler,
            // whichever way it ends.
            window.IsInterfaceFileNotCreate = true;

            if (window.RootDialogHost.IsOpen)
            {
                window.RootDialogHost.IsOpen = false;
            }

            // The bar maximum is the number of rows, and the write loop reports the 0-based row
            // index as progress.
            InitProgressBar(Properties.Resources.Import, arsData.Length);

            await DialogHost.Show(_downloadProgressBar, "RootDialog");

            restClient = ((App)Application.Current).BraledorRestClient;
            // An in-use Excel file takes priority over an empty result, and both skip straight to
            // the warning alert without touching the database.
            if (bIsExcelFileUsed)
            {
                sErrorMessage = Properties.Resources.ErrorMessageFileUsedFailed;
                arsData = new string[0];
                bIsError = true;
            }
            else
            {
                if (arsData.Length == 0)
                {
                    sErrorMessage = Properties.Resources.ErrorMessageDataImportFailed;
                    bIsError = true;
                }
            }

            // Validation pass made before anything is written. Rows of 200 characters or more are
            // measurement records and are not checked here. Shorter rows are split on ';' and need
            // at least five fields: an id of 1 to 20 characters, a name of 1 to 25, a sex code of
            // 0, 1 or 2, a birthday, and a height. The first bad row stops the pass, and its text
            // is put into the message.
            int nErrorLocation = 0;
            for (int i = 0; i < arsData.Length; i++)
            {
                if (arsData[i].Length < 200)
                {
                    string[] arsSubdatas = arsData[i].Split(Import_separator);

                    if (arsSubdatas.Length < 5)
                    {
                        bIsError = true;
                        sErrorMessage = arsData[i] + "\n\n" + Properties.Resources.MemberAddErrorMessage;
                        break;
                    }

                    if (arsSubdatas[0].Trim().Length < 1 || arsSubdatas[0].Trim().Length > 20)
                    {
                        bIsError = true;
                        sErrorMessage = arsData[i] + "\n\n" + Properties.Resources.MemberAddErrorMessage;
                        break;
                    }

                    if (arsSubdatas[1].Trim().Length < 1 || arsSubdatas[1].Trim().Length > 25)
                    {
                        bIsError = true;
                        sErrorMessage = arsData[i] + "\n\n" + Properties.Resources.MemberAddErrorMessage;
                        break;
                    }

                    try
                    {
                        // Records which parse was reached so the catch knows the failing field: 1
                        // for the sex code, 2 for the birthday, 3 for the height. A row such as
                        // "ID;Name;3;x;140.5" fails at step 1. All three cases build the same
                        // message.
                        nErrorLocation = 1;
                        if (!int.Parse(arsSubdatas[2]).Equals(1) && !int.Parse(arsSubdatas[2]).Equals(2) && !int.Parse(arsSubdatas[2]).Equals(0))
                        {
                            throw new Exception();
                        }

                        if (int.Parse(arsSubdatas[2]).Equals(0))
                        {
                            arsSubdatas[2] = "2";
                        }

                        nErrorLocation = 2;
                        // The birthday must parse in the current UI culture, while the height at
                        // the next step must parse in the invariant culture, so a decimal comma is
                        // rejected there.
                        DateTime.Parse(arsSubdatas[3], CultureInfo.CurrentCulture);
                        nErrorLocation = 3;
                        double.Parse(arsSubdatas[4], CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        bIsError = true;
                        if (nErrorLocation == 1)
                        {
                            sErrorMessage = arsData[i] + "\n" + Properties.Resources.MemberAddErrorMessage;
                        }
                        else if (nErrorLocation == 2)
                        {
                            sErrorMessage = arsData[i] + "\n" + Properties.Resources.MemberAddErrorMessage;
                        }
                        else if (nErrorLocation == 3)
                        {
                            sErrorMessage = arsData[i] + "\n" + Properties.Resources.MemberAddErrorMessage;
                        }

                        break;
                    }
                }
            }

            // The write pass. DatabaseRevertBackup is taken first, so a later
            // DatabaseRevertRestore can undo the members and measurements added below.
            if (!bIsError)
            {

                ((App)Application.Current).DatabaseRevertBackup();

                for (int i = 0; i < arsData.Length; i++)
                {

                    // Checked before and after each row. Besides being set by the catch blocks
                    // below, the flag can change while the loop runs because it is static.
                    if (IsContactImport)
                    {
                        break;
                    }

                    this.UpdateProgressBar(i);

                    if (arsData[i].Length < 200)
                    {
                        string[] arsSubdatas = arsData[i].Split(Import_separator);

                        try
                        {
                            // Optional fields past the fifth: field 5 is the weight, defaulting to
                            // "0" when blank; field 6 is an integer stored in user_activity, with
                            // "2" when it does not parse; field 7 is the phone and field 8 the
                            // email. A row of seven fields fills weight and user_activity and
                            // leaves phone and email empty.
                            string sSex = "2";
                            string sWeight = "0";
                            string sPhone = string.Empty;
                            string sEmail = string.Empty;

                            if (arsSubdatas.Length >= 6)
                            {
                                sWeight = !arsSubdatas[5].Trim().Equals(string.Empty) ? arsSubdatas[5].Trim() : "0";
                            }

                            if (arsSubdatas.Length >= 7)
                            {
                                int nMale = 2;
                                if (int.TryParse(arsSubdatas[6].Trim(), out nMale))
                                {
                                    sSex = nMale.ToString();
                                }
                                else
                                {
                                    sSex = "2";
                                }
                            }

                            if (arsSubdatas.Length >= 8)
                            {
                                sPhone = arsSubdatas[7].Trim();
                            }

                            if (arsSubdatas.Length > 8)
                            {
                                sEmail = arsSubdatas[8].Trim();
                            }

                            // Sex comes from field 2 of the row as re-split here. Removing '-',
                            // '.' and ',' from the birthday turns any of those separators into
                            // digits only. Join and update dates are today's date as yyyyMMdd, and
                            // the unit comes from Settings.
                            var member = new Member
                            {
                                IdNumber = arsSubdatas[0].Trim(),
                                Name = arsSubdatas[1].Trim(),
                                Birthday = arsSubdatas[3].Trim().Replace("-", string.Empty).Replace(".", string.Empty).Replace(",", string.Empty),
                                Sex = arsSubdatas[2].Trim(),
                                Height = decimal.Parse(arsSubdatas[4].Trim(), CultureInfo.InvariantCulture),
                                GroupName = string.Empty,
                                Email = sEmail,
                                Phone = sPhone,
                                user_activity = int.Parse(sSex, CultureInfo.InvariantCulture),
                                ACCESSIONNUMBER = string.Empty,
                                StandardWeight = 0M,
                                Weight = decimal.Parse(sWeight, CultureInfo.InvariantCulture),
                                GoalWeight = 0M,
                                GoalDate = string.Empty,
                                Priority = "0",
                                JoinDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                UpdateDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                IsKgLb = Settings.Default.Unit.ToString(),
                            };

                            Logger.Instance.WriteLogInfo("DialogClosedImportEventHandler",
                                "Member Data Add : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture));

                            window.BCADataAddMember(member);
                        }
                        catch (Exception ex)
                        {
                            // Any failure on a row is logged, then both flags are set. This stops
                            // the loop and leads to the warning alert below.
                            Logger.Instance.WriteLogInfo("DialogOpenedImportEventHandler Member Data", ex.ToString());
                            bIsError = true;
                            IsContactImport = true;
                        }
                    }
                    else
                    {
                        // Long rows are measurement records separated by ','. The protocol type of
                        // field 0 decides where the member id sits: field 3 for "REV2" or "REV3",
                        // otherwise field 2.
                        string[] arsSubdatas = arsData[i].Split(Import_separator_Vertical);
                        Logger.Instance.WriteLogInfo("Import Data", arsData[i]);

                        string sID = string.Empty;

                        try
                        {
                            if (RemoteAnalyzeProtocol.IsBCSeriesProtocolType(arsSubdatas[0].Trim()).Equals("REV2"))
                            {
                                sID = arsSubdatas[3].Trim();
                            }
                            else if (RemoteAnalyzeProtocol.IsBCSeriesProtocolType(arsSubdatas[0].Trim()).Equals("REV3"))
                            {
                                sID = arsSubdatas[3].Trim();
                            }
                            else
                            {
                                sID = arsSubdatas[2].Trim();
                            }

                            // The record is imported only if a member with that id exists. The row
                            // is wrapped as bytes: a leading 0x02, the row's ASCII bytes, then
                            // 0x03 and 0x00. This is the frame passed to MeasureCompleted.
                            var m = restClient.Member.Find(string.Empty, sID).Data;

                            if (m != null)
                            {
                                var byteData = new List<byte> { 0x02 };

                                byteData.AddRange(System.Text.Encoding.ASCII.GetBytes(arsData[i]));
                                byteData.Add(0x03);
                                byteData.Add(0x00);

                                var measureData = byteData.ToArray();


                                var main = ((App)Application.Current).BraledorWindowController;

                                Logger.Instance.WriteLogInfo("DialogClosedImportEventHandler",
                                    "Measure Data Add : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture));

                                // The member is made current before the measurement is handed
                                // over, with false as the second argument. When no controller
                                // exists, both calls are skipped.
                                main?.SetCurrentMember(m);
                                main?.MeasureCompleted(measureData, false);
                            }
                            else
                            {
                                // A missing member does not stop the import. The id is logged from
                                // field 3 whatever protocol was detected, and the loop continues.
                                Logger.Instance.WriteLogInfo("Member not found Error - Member ID : ", arsSubdatas[3]);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.WriteLogInfo("DialogOpenedImportEventHandler MeasureData", ex.ToString());
                            bIsError = true;
                            IsContactImport = true;
                        }
                    }

                    if (IsContactImport)
                    {
                        break;
                    }
                }

                // If the loop finished without a stop, a completion alert is shown and
                // DatabaseRevertCommit runs once that alert closes. If it stopped because of an
                // error, the generic import-failed alert is shown. If it stopped with no error,
                // the bar becomes a 40-step rollback display while DatabaseRevertRestore undoes
                // the added rows.
                if (!IsContactImport)
                {
                    if (window.RootDialogHost.IsOpen)
                    {
                        window.RootDialogHost.IsOpen = false;
                    }

                    await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Import }, Message = { Text = Properties.Resources.MessageImportComplete } }, "RootDialog");
                    ((App)Application.Current).DatabaseRevertCommit();
                }
                else
                {
                    if (bIsError)
                    {
                        if (window.RootDialogHost.IsOpen)
                        {
                            window.RootDialogHost.IsOpen = false;
                        }

                        sErrorMessage = Properties.Resources.ErrorMessageDataImportFailed;
                        await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = sErrorMessage } }, "RootDialog");
                    }
                    else
                    {
                        _downloadProgressBar.TiTleTextBlock.Text = Properties.Resources.Cancel;
                        _downloadProgressBar.ProgressTitleTextBlock.Text = Properties.Resources.MessageImportCancel + " (";
                        _downloadProgressBar.ProgressBar.Maximum = 40;
                        _downloadProgressBar.ProgressBar.Value = 0;
                        _downloadProgressBar.ProgressPercentage.Text = "0";
                        _downloadProgressBar.SetCancelButtonView(false);
                        ExcelExporter.Instance.UpdateHandler -= UpdateProgressBar;

                        ((App)Application.Current).UpdateHandler += UpdateProgressBar;
                        ((App)Application.Current).DatabaseRevertRestore((int)_downloadProgressBar.ProgressBar.Maximum);
                        ((App)Application.Current).UpdateHandler -= UpdateProgressBar;
                        if (window.RootDialogHost.IsOpen)
                        {
                            window.RootDialogHost.IsOpen = false;
                        }
                    }
                }
            }
            else
            {
                // Validation failed, so DatabaseRevertBackup was never called and nothing was
                // written. Only the stored message is shown.
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }
                await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = sErrorMessage } }, "RootDialog");
            }
            window.IsInterfaceFileNotCreate = false;

            if (window.RootDialogHost.IsOpen)
            {
                window.RootDialogHost.IsOpen = false;
            }
        }

        /// <summary>
        /// Checks the contact file and starts the import. An empty path, a missing file, or an
        /// extension other than xls, txt, cont, bp or csv (case ignored) shows a warning. A .csv
        /// file is handed to the window instead of going through the import dialog.
        /// </summary>
        private async void RestoreContactOnClick(object sender, RoutedEventArgs e)
        {
            var path = _context.SearchContactFilePath;
            var window = Window.GetWindow(this) as BraledorWindow;

            if (string.IsNullOrEmpty(path))
            {
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }

                await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.ErrorMessageSearchFileNotFound } }, "RootDialog");
                return;
            }

            if (!File.Exists(path))
            {
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }

                await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.ErrorMessageSearchFileNotFound } }, "RootDialog");
                return;
            }

            if (!
                (

                Path.GetExtension(path).ToLower().Equals(@".xls")
                     || Path.GetExtension(path).ToLower().Equals(@".txt")
                     || Path.GetExtension(path).ToLower().Equals(@".cont")
                     || Path.GetExtension(path).ToLower().Equals(@".bp")
                     || Path.GetExtension(path).ToLower().Equals(@".csv")

                )
                )
            {
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }

                await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.ErrorMessageDataImportFailed } }, "RootDialog");
                return;
            }

            // A .csv path is written to window.sBcaDataReadFile and nBcaDataRead is set to 1, and
            // the method returns. Processing the file is left to the window, and no confirmation
            // or import dialog opens.
            if (Path.GetExtension(path).ToLower().Equals(".csv"))
            {
                window.sBcaDataReadFile = path;
                window.nBcaDataRead = 1;
                Logger.Instance.WriteLogInfo("@@@@@@@@@@@@@@@@@@ # 8 nBcaDataRead : ", window.nBcaDataRead.ToString());
                return;
            }


            var SHA256Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // When IsBraledorManagerPlus is 0, CheckAuthenticationKey runs on the window
            // controller before the confirmation is shown.
            if (((App)Application.Current).IsBraledorManagerPlus == 0)
            {
                ((App)Application.Current).BraledorWindowController.CheckAuthenticationKey();
            }

            var alert = new Alert(Properties.Resources.Import, string.Format(Properties.Resources.ImportMessage, path));
            alert.ButtonOkEnable(true);
            // The OK button carries the file path itself, which the closing handler reads back
            // from eventArgs.Parameter.
            alert.btnOK.CommandParameter = path;
            alert.ButtonCancelEnable(true);

            // Cleared just before the dialog opens, so a stop left over from an earlier import
            // does not cancel this one.
            IsContactImport = false;

            await DialogHost.Show(alert, "RootDialog", DialogClosedImportEventHandler);
        }

        /// <summary>
        /// Only .xls files are offered, because the Neis import reads them through ExcelExporter.
        /// </summary>
        private void NeisImportFileSearchOnClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Microsoft Excel|*.xls";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _context.NeisImportPath = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// The alert is built before the empty-path check, but it is only shown after that check
        /// passes. The closing handler reads the file from _context.NeisImportPath, not from the
        /// button parameter.
        /// </summary>
        private async void NeisDataImportOnClick(object sender, RoutedEventArgs e)
        {
            var path = _context.NeisImportPath;
            var alert = new Alert(Properties.Resources.Import, string.Format(Properties.Resources.ImportMessage, path));
            alert.ButtonOkEnable(true);
            alert.btnOK.CommandParameter = path;
            alert.ButtonCancelEnable(true);

            if (string.IsNullOrEmpty(path))
            {
                var window = Window.GetWindow(this) as BraledorWindow;
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }

                await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.ErrorMessageSearchFileNotFound } }, "RootDialog");
                return;
            }

            IsContactImport = false;

            await DialogHost.Show(alert, "RootDialog", DialogClosedNeisImportEventHandler);
        }

        /// <summary>
        /// Closing callback for the Neis import. It backs up the database, reads the "neis" sheet,
        /// and adds each student row as a member unless one with the same composite id already
        /// exists. It ends with a commit, an error alert, or a rollback, following the same pattern
        /// as the contact import.
        /// </summary>
        private async void DialogClosedNeisImportEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            bool bIsError = false;

            string sErrorMessage = string.Empty;

            char separator = ';';            // BCA 데이터 가져오기 시 구분자
            // Joins four columns into one member id. For an elementary row whose fields 1, 3, 4
            // and 7 are "3", "2", "15" and B, the id is "3X2X15XB", and this same string is used
            // both for lookup and as IdNumber.
            char Id_separator = 'X';

            if (IsContactImport)
            {
                return;
            }

            if (eventArgs.Parameter == null || eventArgs.Parameter.ToString().Equals("Cancel"))
            {
                return;
            }

            var param = eventArgs.Parameter.ToString();
            var restClient = ((App)Application.Current).BraledorRestClient;

            var window = Window.GetWindow(this) as BraledorWindow;

            #region Auto Backup

            string sErrorMessageForBackup = string.Empty;
            try
            {
                this.BackupDatabase(_context.SeletedPath, DateTime.Now, ref sErrorMessageForBackup, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("NeisDataImportOnClick Backup", sErrorMessageForBackup + "\n" + ex);

            }

            #endregion

            string[] arsData;
            try
            {
                // Reads the sheet named "neis". Any exception is logged and leaves no rows, which
                // produces the import-failed alert.
                arsData = ExcelExporter.Instance.ImportDataGridToXLSX(_context.NeisImportPath, "neis");
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("DialogClosedNeisImportEventHandler", ex.ToString());
                arsData = new string[0];
            }

            // Closes the confirmation directly so the progress dialog can take the root host.
            window.RootDialogHost.IsOpen = false;
            InitProgressBar(Properties.Resources.Import, arsData.Length);

            await DialogHost.Show(_downloadProgressBar, "RootDialog");


            restClient = ((App)Application.Current).BraledorRestClient;
            // An empty file fails here. A file with only the header row passes, adds nothing, and
            // still ends with the completion alert and commit.
            if (arsData.Length == 0)
            {
                sErrorMessage = Properties.Resources.ErrorMessageDataImportFailed;
                bIsError = true;
            }

            if (!bIsError)
            {
                ((App)Application.Current).DatabaseRevertBackup();
                string[] memberInfo;
                string sSearchId;
                Member m;



                // The layout is chosen by the view model's school flag together with an exact
                // column count: elementary needs 8, middle 9 and high 11. New members get a fixed
                // height of 50 and user_activity 2. Members whose composite id is already found
                // are left unchanged.
                for (int i = 1/* 첫줄 header 제거를 위해 1부터시작, 프로그램은 0부터 */; i < arsData.Length; i++)
                {

                    if (IsContactImport)
                    {
                        break;
                    }
                    this.UpdateProgressBar(i);

                    memberInfo = arsData[i].Split(separator);

                    try
                    {
                        if (_context.IsElementarySchool && memberInfo.Length == 8)
                        {
                            sSearchId = memberInfo[1].Trim() + Id_separator + memberInfo[3].Trim() + Id_separator + memberInfo[4].Trim() + Id_separator + memberInfo[7].Trim();

                            m = restClient.Member.Find(string.Empty, sSearchId).Data;

                            if (m == null)
                            {
                                // 해당 Member가 없으면 추가
                                var member = new Member
                                {
                                    IdNumber = memberInfo[1].Trim() + Id_separator + memberInfo[3].Trim() + Id_separator + memberInfo[4].Trim() + Id_separator + memberInfo[7].Trim(),
                                    Name = memberInfo[5].Trim(),
                                    Birthday = memberInfo[7].Trim().Replace("-", string.Empty).Replace(".", string.Empty).Replace(",", string.Empty),
                                    Sex = memberInfo[6].Trim(),
                                    Height = 50,
                                    GroupName = string.Empty,
                                    Email = string.Empty,
                                    Phone = string.Empty,
                                    StandardWeight = 0M,
                                    Weight = 0M,
                                    GoalWeight = 0M,
                                    GoalDate = string.Empty,
                                    Priority = "0",
                                    neis_hakyunyear = memberInfo[0].Trim(),
                                    neis_hakyun = memberInfo[1].Trim(),
                                    neis_banname = memberInfo[2].Trim(),
                                    neis_bancode = memberInfo[3].Trim(),
                                    neis_hakbunnumber = memberInfo[4].Trim(),
                                    neis_gwajungname = string.Empty,
                                    neis_gyeyualname = string.Empty,
                                    neis_hakgwaname = string.Empty,
                                    user_activity = 2,
                                    ACCESSIONNUMBER = string.Empty,
                                    JoinDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                    UpdateDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                    IsKgLb = Settings.Default.Unit.ToString(),
                                };
                                window.BCADataAddMember(member);
                            }
                        }
                        else if (_context.IsMiddleSchool && memberInfo.Length == 9)
                        {
                            sSearchId = memberInfo[2].Trim() + Id_separator + memberInfo[4].Trim() + Id_separator + memberInfo[5].Trim() + Id_separator + memberInfo[8].Trim();

                            m = restClient.Member.Find(string.Empty, sSearchId).Data;

                            if (m == null)
                            {
                                // 해당 Member가 없으면 추가
                                var member = new Member
                                {
                                    IdNumber = memberInfo[2].Trim() + Id_separator + memberInfo[4].Trim() + Id_separator + memberInfo[5].Trim() + Id_separator + memberInfo[8].Trim(),
                                    Name = memberInfo[6].Trim(),
                                    Birthday = memberInfo[8].Trim().Replace("-", string.Empty).Replace(".", string.Empty).Replace(",", string.Empty),
                                    Sex = memberInfo[7].Trim(),
                                    Height = 50,
                                    GroupName = string.Empty,
                                    Email = string.Empty,
                                    Phone = string.Empty,
                                    StandardWeight = 0M,
                                    Weight = 0M,
                                    GoalWeight = 0M,
                                    GoalDate = string.Empty,
                                    Priority = "0",
                                    neis_hakyunyear = memberInfo[0].Trim(),
                                    neis_hakyun = memberInfo[2].Trim(),
                                    neis_banname = memberInfo[3].Trim(),
                                    neis_bancode = memberInfo[4].Trim(),
                                    neis_hakbunnumber = memberInfo[5].Trim(),
                                    neis_gwajungname = memberInfo[1].Trim(),
                                    neis_gyeyualname = string.Empty,
                                    neis_hakgwaname = string.Empty,
                                    user_activity = 2,
                                    ACCESSIONNUMBER = string.Empty,
                                    JoinDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                    UpdateDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                    IsKgLb = Settings.Default.Unit.ToString(),
                                };
                                window.BCADataAddMember(member);
                            }
                        }
                        else if (_context.IsHighSchool && memberInfo.Length == 11)
                        {
                            sSearchId = memberInfo[3].Trim() + Id_separator + memberInfo[6].Trim() + Id_separator + memberInfo[7].Trim() + Id_separator + memberInfo[10].Trim();

                            m = restClient.Member.Find(string.Empty, sSearchId).Data;

                            if (m == null)
                            {
                                // 해당 Member가 없으면 추가
                                var member = new Member
                                {
                                    IdNumber = memberInfo[3].Trim() + Id_separator + memberInfo[6].Trim() + Id_separator + memberInfo[7].Trim() + Id_separator + memberInfo[10].Trim(),
                                    Name = memberInfo[8].Trim(),
                                    Birthday = memberInfo[10].Trim().Replace("-", string.Empty).Replace(".", string.Empty).Replace(",", string.Empty),
                                    Sex = memberInfo[9].Trim(),
                                    Height = 50,
                                    GroupName = string.Empty,
                                    Email = string.Empty,
                                    Phone = string.Empty,
                                    StandardWeight = 0M,
                                    Weight = 0M,
                                    GoalWeight = 0M,
                                    GoalDate = string.Empty,
                                    Priority = "0",
                                    neis_hakyunyear = memberInfo[0].Trim(),
                                    neis_hakyun = memberInfo[3].Trim(),
                                    neis_banname = memberInfo[5].Trim(),
                                    neis_bancode = memberInfo[6].Trim(),
                                    neis_hakbunnumber = memberInfo[7].Trim(),
                                    neis_gwajungname = memberInfo[1].Trim(),
                                    neis_gyeyualname = memberInfo[2].Trim(),
                                    neis_hakgwaname = memberInfo[4].Trim(),
                                    user_activity = 2,
                                    ACCESSIONNUMBER = string.Empty,
                                    JoinDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                    UpdateDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                    IsKgLb = Settings.Default.Unit.ToString(),
                                };
                                window.BCADataAddMember(member);
                            }
                        }
                        else
                        {
                            // A row whose column count does not match the selected school level
                            // throws here, so it reaches the catch and stops the import just like
                            // a failed lookup or insert.
                            throw new NullReferenceException();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure alert is shown inside the loop, and its await ends when the
                        // user closes it. Setting the stop flag then breaks the loop. Because
                        // bIsError is true, the rollback below is skipped and only the host is
                        // closed.
                        if (window.RootDialogHost.IsOpen)
                        {
                            window.RootDialogHost.IsOpen = false;
                        }

                        bIsError = true;
                        sErrorMessage = Properties.Resources.ErrorMessageDataImportFailed;
                        await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = sErrorMessage } }, "RootDialog");
                        IsContactImport = true;
                    }

                    if (IsContactImport)
                    {
                        break;
                    }
                }

                // Completion and rollback follow the contact import: a completion alert and then
                // commit, or, when stopped without an error, a 40-step rollback display while
                // DatabaseRevertRestore runs.
                if (!IsContactImport)
                {
                    if (window.RootDialogHost.IsOpen)
                    {
                        window.RootDialogHost.IsOpen = false;
                    }

                    await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Import }, Message = { Text = Properties.Resources.MessageImportComplete } }, "RootDialog");
                    ((App)Application.Current).DatabaseRevertCommit();
                }
                else
                {
                    if (!bIsError)
                    {
                        _downloadProgressBar.TiTleTextBlock.Text = Properties.Resources.Cancel;
                        _downloadProgressBar.ProgressTitleTextBlock.Text = Properties.Resources.MessageImportCancel + " (";
                        _downloadProgressBar.ProgressBar.Maximum = 40;
                        _downloadProgressBar.ProgressBar.Value = 0;
                        _downloadProgressBar.ProgressPercentage.Text = "0";
                        _downloadProgressBar.SetCancelButtonView(false);
                        ExcelExporter.Instance.UpdateHandler -= UpdateProgressBar;

                        ((App)Application.Current).UpdateHandler += UpdateProgressBar;
                        ((App)Application.Current).DatabaseRevertRestore((int)_downloadProgressBar.ProgressBar.Maximum);
                        ((App)Application.Current).UpdateHandler -= UpdateProgressBar;
                    }

                    if (window.RootDialogHost.IsOpen)
                    {
                        window.RootDialogHost.IsOpen = false;
                    }
                }
            }
            else
            {
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }

                await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = sErrorMessage } }, "RootDialog");
            }
            if (window.RootDialogHost.IsOpen)
            {
                window.RootDialogHost.IsOpen = false;
            }
        }

        /// <summary>
        /// Picks the Neis export folder, which is saved to Settings before its write permission is
        /// checked. It refuses when MeasureMemberCount is 0. Otherwise it shows the progress
        /// dialog, whose opened handler starts the export worker.
        /// </summary>
        private async void NeisDataExportOnClick(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = _context.NeisExportPath;
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _ExportNeisFilename = "NeisDataList.xls";
                _ExportNeisPath = folderBrowserDialog.SelectedPath;
                try
                {
                    _context.NeisExportPath = folderBrowserDialog.SelectedPath;
                    Settings.Default.NeisExportPath = _context.NeisExportPath;
                    Settings.Default.Save();

                    string sPermissionText = string.Empty;
                    if (!Common.CheckWritablePermission(_ExportNeisPath, ref sPermissionText))
                    {
                        if (sPermissionText.Equals(string.Empty))
                        {
                            sPermissionText = Properties.Resources.WritableWarning;
                        }

                        await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = sPermissionText } }, "RootDialog");
                        return;
                    }

                    var restClient = ((App)Application.Current).BraledorRestClient;
                    if (restClient.Analysis.MeasureMemberCount() == 0)
                    {
                        await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.AnalysisEmptyMessage } }, "RootDialog");
                        return;
                    }

                    // The awaited Show returns when the worker or the user closes the dialog.
                    // After that, the stop flag decides between StopProcess and inspecting the
                    // result.
                    await DialogHost.Show(_downloadProgressBar, "RootDialog", DialogOpenedNeisExportEventHandler, DialogClosingNeisExportEventHandler);
                    ExcelExporter.Instance.UpdateHandler -= UpdateProgressBar;
                    if (IsNeisExcelExport)
                    {
                        restClient.Util.StopProcess();
                        return;
                    }
                    // When ExcelExporter reports completion, Explorer opens with the file
                    // selected: NeisDataList.xls for a single file, or NeisDataList_1.xls when the
                    // export was split. Otherwise the file-in-use warning is shown.
                    if (ExcelExporter.Instance.IsCompleted)
                    {
                        if (File.Exists(Path.Combine(_ExportNeisPath, _ExportNeisFilename)))
                        {
                            Process.Start("explorer", "/select," + Path.Combine(_ExportNeisPath, _ExportNeisFilename));
                        }
                        else
                        {
                            Process.Start("explorer", "/select," + Path.Combine(_ExportNeisPath, _ExportNeisFilename.Replace(".xls", "_1.xls")));
                        }
                    }
                    else
                    {
                        await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.ErrorMessageFileUsing }, BtnOKPanel = { Visibility = Visibility.Visible } }, "RootDialog");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteLogInfo("NeisDataExportOnClick", ex.ToString());
                }

            }
        }

        /// <summary>
        /// Opened handler for the Neis progress dialog. It resets the bar, clears the stop flag,
        /// and starts a thread that queues the export on the thread pool without waiting. Reaching
        /// the window through the Dispatcher keeps UI access on the UI thread.
        /// </summary>
        private void DialogOpenedNeisExportEventHandler(object sender, DialogOpenedEventArgs eventargs)
        {
            _downloadProgressBar.TiTleTextBlock.Text = Properties.Resources.DataExport;
            _downloadProgressBar.ProgressTitleTextBlock.Text = Properties.Resources.DataExporting + " (";
            _downloadProgressBar.ProgressBar.Value = 0;
            _downloadProgressBar.ProgressPercentage.Text = "0";

            IsNeisExcelExport = false;

            var thread = new Thread(() =>
            {

                Task.Run(() =>
                {
                    var window = this.Dispatcher.Invoke(() => Application.Current.MainWindow as BraledorWindow);
                    var restClient = ((App)Application.Current).BraledorRestClient;

                    if (IsNeisExcelExport == false)
                    {

                        var arsData = new string[0];

                        int nTotalCount = 0;
                        int nLoopCount = 1;

                        int nLimitedOnceCount = 20000;

                        int nAgeSelect = 0;

                        // The total from Center.Count is exported in pages of 20000, with at least
                        // one page. 45000 gives ceil(2.25) = 3 files, named _1, _2 and _3, while
                        // 20000 gives exactly one file with no suffix.
                        nTotalCount = restClient.Center.Count(string.Empty, string.Empty);
                        nLoopCount = (int)Math.Ceiling((nTotalCount / (float)nLimitedOnceCount));
                        if (nLoopCount == 0)
                        {
                            nLoopCount = 1;
                        }

                        arsData = new string[nTotalCount + 1];

                        // The school flag becomes the level code passed to NeisData: 0 for
                        // elementary, 1 for middle, 2 for high, and 0 when no flag is set.
                        if (_context.IsElementarySchool)
                        {
                            nAgeSelect = 0;
                        }
                        else if (_context.IsMiddleSchool)
                        {
                            nAgeSelect = 1;
                        }
                        else if (_context.IsHighSchool)
                        {
                            nAgeSelect = 2;
                        }
                        this.Dispatcher.Invoke(() => { _downloadProgressBar.ProgressBar.Maximum = nTotalCount; });

                        // The util API's progress events drive the bar, whose maximum is the total
                        // count. The handler is detached once the loop ends, even after a stop.
                        restClient.Util.UpdateHandler += UpdateProgressBar;
                        for (int i = 0; i < nLoopCount; i++)
                        {
                            // The stop flag is checked before fetching a page, after fetching it,
                            // and after writing it, so a cancel takes effect without waiting for
                            // the remaining pages.
                            if (IsNeisExcelExport == true)
                            {
                                break;
                            }

                            // Pages are numbered from 1 in the call, while i counts from 0.
                            var DataGrid = restClient.Util.NeisData(i + 1, nAgeSelect);

                            if (IsNeisExcelExport == true)
                            {
                                break;
                            }

                            if (nLoopCount == 1)
                            {
                                ExcelExporter.Instance.ExportDataTextToXLSX2(Path.Combine(_ExportNeisPath, _ExportNeisFilename), DataGrid.ToArray());
                            }
                            else
                            {
                                ExcelExporter.Instance.ExportDataTextToXLSX2(Path.Combine(_ExportNeisPath, _ExportNeisFilename.Replace(".xls", "_" + (i + 1) + ".xls")), DataGrid.ToArray());
                            }

                            if (IsNeisExcelExport == true)
                            {
                                break;
                            }
                        }
                        restClient.Util.UpdateHandler -= UpdateProgressBar;
                    }

                    // Closing the host on the UI thread completes the Show awaited in
                    // NeisDataExportOnClick, which then checks the result.
                    if (window != null)
                    {
                        this.Dispatcher.Invoke(() => { window.RootDialogHost.IsOpen = false; });
                    }
                });
            });
            thread.Start();
        }

        /// <summary>
        /// Only a closing parameter equal to boolean false sets ExcelExporter's IsInterrupted flag.
        /// The string "false" would not match, because Equals compares against the boxed bool.
        /// </summary>
        private void DialogClosingNeisExportEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            if (eventArgs.Parameter.Equals(false))
            {
                ExcelExporter.Instance.IsInterrupted = true;
            }
        }

        /// <summary>
        /// Refreshes the account list. It does nothing without a database connection. Otherwise it
        /// clears the ListBox and refills both the ListBox and DbAccountAddList from the first
        /// column of each row returned by SearchAccountList.
        /// </summary>
        public void UpdateDbAccountItem()
        {
            if (!((App)Application.Current).IsDatabaseConnect)
            {
                return;
            }

            DbAccountList.Items.Clear();

            var restClient = ((App)Application.Current).BraledorRestClient;
            var resultRows = restClient.SearchAccountList();

            string[] asCenterId = new string[resultRows.Count];

            for (int i = 0; i < resultRows.Count; i++)
            {
                asCenterId[i] = resultRows[i][0].ToString();
                DbAccountList.Items.Add(resultRows[i][0].ToString());
            }

            DbAccountAddList = new ObservableCollection<string>(asCenterId);
        }

        /// <summary>
        /// Checks run in this order: an empty id, then passwords that differ, then an empty
        /// password. "abc" against "abd" stops at the second check, and two empty passwords pass it
        /// and stop at the third. All values are trimmed first.
        /// </summary>
        private async void DbAccountAddOnClick(object sender, RoutedEventArgs e)
        {
            var restClient = ((App)Application.Current).BraledorRestClient;
            var sId = AccountId.Text.Trim();
            var sPwd = AccountPwd.Text.Trim();
            var sPwdRe = AccountPwdRe.Text.Trim();

            if (sId.Equals(string.Empty))
            {
                var alert = new Alert(Properties.Resources.Warning, Properties.Resources.ErrorMessageNotEmptyCenterId);
                alert.ButtonOkEnable(true);
                alert.ButtonCancelEnable(false);
                await DialogHost.Show(alert, "RootDialog");
            }
            else if (!sPwd.Equals(sPwdRe))
            {
                var alert = new Alert(Properties.Resources.Warning, Properties.Resources.ErrorMessagePasswordNotSame);
                alert.ButtonOkEnable(true);
                alert.ButtonCancelEnable(false);
                await DialogHost.Show(alert, "RootDialog");
            }
            else if (sPwd.Equals(string.Empty))
            {
                var alert = new Alert(Properties.Resources.Warning, Properties.Resources.ErrorMessagePasswordNotValid);
                alert.ButtonOkEnable(true);
                alert.ButtonCancelEnable(false);
                await DialogHost.Show(alert, "RootDialog");
            }
            else
            {
                // After CreateUser, the list is refreshed and all three fields are cleared
                // whatever the result. A false result then shows the save-failed alert.
                bool bResult = restClient.CreateUser(sId, sPwd);
                UpdateDbAccountItem();

                AccountId.Text = string.Empty;
                AccountPwd.Text = string.Empty;
                AccountPwdRe.Text = string.Empty;

                if (!bResult)
                {
                    var alert = new Alert(Properties.Resources.Warning, Properties.Resources.DataSaveFailed);
                    alert.ButtonOkEnable(true);
                    alert.ButtonCancelEnable(false);
                    await DialogHost.Show(alert, "RootDialog");
                }
            }

        }

        /// <summary>
        /// Nothing happens without a selection. The "{0}" in the confirmation text is replaced by
        /// the trimmed id, and the untrimmed id is put on the OK button for the closing handler.
        /// </summary>
        private async void DbAccountDropOnClick(object sender, RoutedEventArgs e)
        {
            var selectCenterId = DbAccountList.SelectedItem;

            if (selectCenterId != null)
            {
                string sMessage = Properties.Resources.MessageMemberRemove.Replace("{0}", selectCenterId.ToString().Trim());

                var alert = new Alert(Properties.Resources.MemberRemove, sMessage);
                alert.ButtonOkEnable(true);
                alert.ButtonCancelEnable(true);
                alert.btnOK.CommandParameter = selectCenterId.ToString();

                await DialogHost.Show(alert, "RootDialog", DialogClosedAccountEventHandler);
            }
        }

        /// <summary>
        /// Any non-null closing parameter is taken as the account id to drop, and the list is
        /// refreshed afterwards.
        /// </summary>
        private void DialogClosedAccountEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            if (eventArgs.Parameter != null)
            {
                var restClient = ((App)Application.Current).BraledorRestClient;
                var id = eventArgs.Parameter.ToString();
                restClient.DropUser(id);
                UpdateDbAccountItem();
            }
        }

        /// <summary>
        /// Passes the wheel to the outer ScrollViewer (the sender) when the inner ScrollViewer or
        /// ListBox is already at its edge in the scroll direction. A Delta of -120 at the bottom
        /// moves the outer view down by 120. The event is not marked handled, so the inner control
        /// still receives it.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scroll = e.Source as ScrollViewer;
            var list = e.Source as ListBox;

            if (scroll != null)
            {
                if ((e.Delta < 0 && scroll.VerticalOffset >= scroll.ScrollableHeight) || (e.Delta > 0 && scroll.VerticalOffset <= 0))
                {
                    var parent = (ScrollViewer)sender;
                    parent.ScrollToVerticalOffset(parent.VerticalOffset - e.Delta);
                }
            }

            if (list != null)
            {
                // A ListBox keeps its ScrollViewer in its visual tree, so the first descendant of
                // that type supplies the offsets tested below.
                var listScrollViewer = this.FindVisualChild<ScrollViewer>(list);

                if ((e.Delta < 0 && listScrollViewer.VerticalOffset >= listScrollViewer.ScrollableHeight) || (e.Delta > 0 && listScrollViewer.VerticalOffset <= 0))
                {
                    var parent = (ScrollViewer)sender;
                    parent.ScrollToVerticalOffset(parent.VerticalOffset - e.Delta);
                }
            }

        }

#pragma warning disable CA1822 // 멤버를 정적으로 표시합니다.
        /// <summary>
        /// Depth-first search. Each child is tested before its own children are searched, and the
        /// first match is returned. It returns null when no descendant is of the requested type.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)

#pragma warning restore CA1822 // 멤버를 정적으로 표시합니다.
            where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    return (childItem)child;
                }
                else
                {
                    var childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            return null;
        }

        /// <summary>
        /// Saving the IP happens in the OK button's Click handler, which runs before the dialog
        /// closes. When IsOK is set, a restart notice is shown and a new process is started with
        /// the "reload" argument before this one shuts down. Otherwise the edited value is replaced
        /// with the saved one.
        /// </summary>
        private async void RemoteDatabaseSaveClick(object sender, RoutedEventArgs e)
        {
            var alert = new Alert(Properties.Resources.Save, Properties.Resources.SavetheChangedInfo);
            alert.ButtonOkEnable(true);
            alert.ButtonCancelEnable(true);
            alert.btnOK.Click += CenterChangeClosingEventHandler;

            await DialogHost.Show(alert, "RootDialog");

            if (alert.IsOK)
            {
                await DialogHost.Show(new Alert(Properties.Resources.ProgramRestartNoti, Properties.Resources.ProgramRestartNotiComment), "RootDialog");

                Process.Start(Environment.ProcessPath, "reload");
                Application.Current.Shutdown();
            }
            else
            {
                _context.RemoteDatabaseIP = Settings.Default.RemoteDatabaseIP;
            }

        }

        /// <summary>
        /// Trims the text box value and stores it in both Settings and the view model, so the
        /// restarted process connects to the new address.
        /// </summary>
        private void CenterChangeClosingEventHandler(object o, RoutedEventArgs args)
        {
            Settings.Default.RemoteDatabaseIP = RemoteDatabaseIPTextBox.Text.Trim();
            _context.RemoteDatabaseIP = Settings.Default.RemoteDatabaseIP;
            Settings.Default.Save();

        }

        /// <summary>
        /// The current text is written into the IP rule first, so the forced UpdateSource validates
        /// against the text just typed.
        /// </summary>
        private void RemoteDatabaseIPTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;

            _validationRuleIPAddress.IPNumberText = textBox?.Text;
            RemoteDatabaseIPTextBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        /// <summary>
        /// Without a database connection, every data section is hidden and the main window's
        /// navigation, search, profile and help controls are disabled, as is the settings item
        /// list. Only this page stays usable. Exceptions are logged.
        /// </summary>
        private void SettingDataManagerView_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (((App)Application.Current).IsDatabaseConnect == false)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        ContinuousMesureGrid.Visibility = Visibility.Collapsed;
                        ContinuousMesureBox.Visibility = Visibility.Collapsed;

                        DatabaseBackupRestoreGrid.Visibility = Visibility.Collapsed;
                        DatabaseBackupBox.Visibility = Visibility.Collapsed;
                        DatabaseExportBox.Visibility = Visibility.Collapsed;
                        DatabaseRestoreBox.Visibility = Visibility.Collapsed;
                        DatabaseImportBox.Visibility = Visibility.Collapsed;

                        DbAccountAddPln1.Visibility = Visibility.Collapsed;
                        DbAccountAddPln2.Visibility = Visibility.Collapsed;


                        ExportImportGrid.Visibility = Visibility.Collapsed;
                        ExportImportBox1.Visibility = Visibility.Collapsed;
                        ExportImportBox2.Visibility = Visibility.Collapsed;


                        NeisExportImportGrid.Visibility = Visibility.Collapsed;
                        NeisExportImportBox.Visibility = Visibility.Collapsed;

                        InterfaceGrid.Visibility = Visibility.Collapsed;

                        var window = Window.GetWindow(this) as BraledorWindow;
                        window.LeftNavigation.IsEnabled = false;
                        window.LeftNavigationList.IsEnabled = false;
                        window.LogoButton.IsEnabled = false;

                        window.SearchComboBox.IsEnabled = false;
                        window.SearchControl.IsEnabled = false;

                        window.ProfilePopup.IsEnabled = false;
                        window.CenterProfileButton.IsEnabled = false;
                        window.WindowHelpButton.IsEnabled = false;

                        ((window.MainContent.Content as SettingView).ItemListBox).IsEnabled = false;
                    });

                }

                // Each field is set to a non-empty value and then back to empty, so the bound view
                // sees two changes even though the value ends where it started.
                _context.AccountIdEmpty = "I";
                _context.AccountIdEmpty = string.Empty;
                _context.AccountPwdEmpty = "______";
                _context.AccountPwdEmpty = string.Empty;
                _context.AccountPwdReEmpty = "______";
                _context.AccountPwdReEmpty = string.Empty;

            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("SettingDataManagerView_OnLoaded", ex.ToString());
            }
        }

        /// <summary>
        /// Same pattern as the IP box: the rule gets the text, then the binding is re-validated.
        /// Any exception is ignored.
        /// </summary>
        private void AccountId_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var textBox = sender as TextBox;

                _validationRuleIAccountId.AccountIdText = textBox?.Text;
                AccountId.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
            catch
            {

            }
        }

        private void AccountPwd_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                var textBox = sender as TextBox;

                _validationRuleAccountPassword.PasswordText = textBox?.Text;
                AccountPwd.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
            catch
            {

            }
        }

        private void AccountPwdRe_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var textBox = sender as TextBox;

                _validationRuleAccountPasswordRe.PasswordText = textBox?.Text;
                AccountPwdRe.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the interface settings popup in the root host and waits for it to close.
        /// </summary>
        private async void InterfaceSettingOnClick(object sender, RoutedEventArgs e)
        {
            await DialogHost.Show(new SettingInterface(), "RootDialog");
        }

        /// <summary>
        /// Measurement-list counterpart of NeisDataExportOnClick. It has the same folder,
        /// permission and empty checks and the same completion handling, and writes
        /// MeasureDataList.xls, or MeasureDataList_1.xls when the export is split.
        /// </summary>
        private async void ExportDataOnClick(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = _context.SeletedExportPath;
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _ExportMeasureDataListFilename = "MeasureDataList.xls";
                _ExportMeasureDataListPath = folderBrowserDialog.SelectedPath;
                try
                {
                    _context.SeletedExportPath = folderBrowserDialog.SelectedPath;
                    Settings.Default.SeletedExportPath = _context.SeletedExportPath;
                    Settings.Default.Save();

                    string sPermissionText = string.Empty;
                    if (!Common.CheckWritablePermission(_ExportMeasureDataListPath, ref sPermissionText))
                    {
                        if (sPermissionText.Equals(string.Empty))
                        {
                            sPermissionText = Properties.Resources.WritableWarning;
                        }

                        await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = sPermissionText } }, "RootDialog");
                        return;
                    }

                    var restClient = ((App)Application.Current).BraledorRestClient;
                    if (restClient.Analysis.MeasureMemberCount() == 0)
                    {
                        await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.AnalysisEmptyMessage } }, "RootDialog");
                        return;
                    }

                    // Shows the progress dialog with the opened and closing handlers below. The
                    // code that follows runs only after the dialog has closed.
                    await DialogHost.Show(_downloadProgressBar, "RootDialog", DialogOpenedMeasureDataListExportEventHandler, DialogClosingMeasureDataListExportEventHandler);
                    ExcelExporter.Instance.UpdateHandler -= UpdateProgressBar;
                    if (IsMeasureDataListExcelExport)
                    {
                        restClient.Util.StopProcess();
                        return;
                    }
                    if (ExcelExporter.Instance.IsCompleted)
                    {
                        if (File.Exists(Path.Combine(_ExportMeasureDataListPath, _ExportMeasureDataListFilename)))
                        {
                            Process.Start("explorer", "/select," + Path.Combine(_ExportMeasureDataListPath, _ExportMeasureDataListFilename));
                        }
                        else
                        {
                            Process.Start("explorer", "/select," + Path.Combine(_ExportMeasureDataListPath, _ExportMeasureDataListFilename.Replace(".xls", "_1.xls")));
                        }
                    }
                    else
                    {
                        await DialogHost.Show(new Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = Properties.Resources.ErrorMessageFileUsing }, BtnOKPanel = { Visibility = Visibility.Visible } }, "RootDialog");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteLogInfo("ExportDataOnClick", ex.ToString());
                }

            }
        }

        /// <summary>
        /// Opened handler for the measurement-list progress dialog. It builds localized label lists
        /// and then exports pages of 20000 rows on a thread-pool task started from a new thread,
        /// checking the stop flag between steps.
        /// </summary>
        private void DialogOpenedMeasureDataListExportEventHandler(object sender, DialogOpenedEventArgs eventargs)
        {
            _downloadProgressBar.TiTleTextBlock.Text = Properties.Resources.DataExport;
            _downloadProgressBar.ProgressTitleTextBlock.Text = Properties.Resources.DataExporting + " (";
            _downloadProgressBar.ProgressBar.Value = 0;
            _downloadProgressBar.ProgressPercentage.Text = "0";

            IsMeasureDataListExcelExport = false;

            var thread = new Thread(() =>
            {

                Task.Run(() =>
                {
                    var window = this.Dispatcher.Invoke(() => Application.Current.MainWindow as BraledorWindow);
                    var restClient = ((App)Application.Current).BraledorRestClient;

                    if (IsMeasureDataListExcelExport == false)
                    {

                        #region 데이터 fat type 헤더 생성

                        // Nine lists of localized labels are built here and passed to
                        // MeasureDataListData. The male and female elementary lists differ only in
                        // the thirteenth entry, and the elementary and middle/high male lists hold
                        // 20 entries each.
                        List<string> FatTypeElementaryMale = new List<string>
                        {
                            Properties.Resources.FatTypeString1,
                            Properties.Resources.FatTypeString2,
                            Properties.Resources.FatTypeString3,
                            Properties.Resources.FatTypeString4,
                            Properties.Resources.FatTypeString5,
                            Properties.Resources.FatTypeString6,
                            Properties.Resources.FatTypeString7,
                            Properties.Resources.FatTypeString8,
                            Properties.Resources.FatTypeString9,
                            Properties.Resources.FatTypeString10,
                            Properties.Resources.FatTypeString11,
                            Properties.Resources.FatTypeString12,
                            Properties.Resources.FatTypeString13,
                            Properties.Resources.FatTypeString14,
                            Properties.Resources.FatTypeString15,
                            Properties.Resources.FatTypeString16,
                            Properties.Resources.FatTypeString17,
                            Properties.Resources.FatTypeString18,
                            Properties.Resources.FatTypeString19,
                            Properties.Resources.FatTypeString20,
                        };

                        List<string> FatTypeElementaryMaleKiko = new List<string>
                        {
                            Properties.Resources.KikoFatType0,
                            Properties.Resources.KikoFatType1,
                            Properties.Resources.KikoFatType2,
                            Properties.Resources.KikoFatType3,
                            Properties.Resources.KikoFatType4,
                            Properties.Resources.KikoFatType5,
                            Properties.Resources.KikoFatType6,
                            Properties.Resources.KikoFatType7,
                            Properties.Resources.KikoFatType8,
                        };

                        List<string> FatTypeMiddleHighMale = new List<string>
                        {
                            Properties.Resources.FatType12String1,
                            Properties.Resources.FatType12String2,
                            Properties.Resources.FatType12String3,
                            Properties.Resources.FatType12String4,
                            Properties.Resources.FatType12String5,
                            Properties.Resources.FatType12String6,
                            Properties.Resources.FatType12String7,
                            Properties.Resources.FatType12String8,
                            Properties.Resources.FatType12String9,
                            Properties.Resources.FatType12String10,
                            Properties.Resources.FatType12String11,
                            Properties.Resources.FatType12String12,
                            Properties.Resources.FatType12String13,
                            Properties.Resources.FatType12String14,
                            Properties.Resources.FatType12String15,
                            Properties.Resources.FatType12String16,
                            Properties.Resources.FatType12String17,
                            Properties.Resources.FatType12String18,
                            Properties.Resources.FatType12String19,
                            Properties.Resources.FatType12String20,
                        };

                        List<string> FatTypeMiddleHighMaleKiko = new List<string>
                        {
                            Properties.Resources.Kiko12FatType0,
                            Properties.Resources.Kiko12FatType1,
                            Properties.Resources.Kiko12FatType2,
                            Properties.Resources.Kiko12FatType3,
                            Properties.Resources.Kiko12FatType4,
                            Properties.Resources.Kiko12FatType5,
                            Properties.Resources.Kiko12FatType6,
                            Properties.Resources.Kiko12FatType7,
                            Properties.Resources.Kiko12FatType8,
                        };

                        List<string> FatTypeElementaryFemale = new List<string>
                        {
                            Properties.Resources.FatTypeString1,
                            Properties.Resources.FatTypeString2,
                            Properties.Resources.FatTypeString3,
                            Properties.Resources.FatTypeString4,
                            Properties.Resources.FatTypeString5,
                            Properties.Resources.FatTypeString6,
                            Properties.Resources.FatTypeString7,
                            Properties.Resources.FatTypeString8,
                            Properties.Resources.FatTypeString9,
                            Properties.Resources.FatTypeString10,
                            Properties.Resources.FatTypeString11,
                            Properties.Resources.FatTypeString12,
                            Properties.Resources.FatTypeString13_Smart,
                            Properties.Resources.FatTypeString14,
                            Properties.Resources.FatTypeString15,
                            Properties.Resources.FatTypeString16,
                            Properties.Resources.FatTypeString17,
                            Properties.Resources.FatTypeString18,
                            Properties.Resources.FatTypeString19,
                            Properties.Resources.FatTypeString20,
                        };

                        List<string> FatTypeElementaryFemaleTBA = new List<string>
                        {
                            Properties.Resources.FatType3String1,
                            Properties.Resources.FatType3String2,
                            Properties.Resources.FatType3String3,
                            Properties.Resources.FatType3String4,
                            Properties.Resources.FatType3String5,
                            Properties.Resources.FatType3String6,
                            Properties.Resources.FatType3String7,
                            Properties.Resources.FatType3String8,
                            Properties.Resources.FatType3String9,
                            Properties.Resources.FatType3String10,
                            Properties.Resources.FatType3String11,
                            Properties.Resources.FatType3String12,
                            Properties.Resources.FatType3String13,
                            Properties.Resources.FatType3String14,
                            Properties.Resources.FatType3String15,
                            Properties.Resources.FatType3String16,
                            Properties.Resources.FatType3String17,
                            Properties.Resources.FatType3String18,
                            Properties.Resources.FatType3String19,
                            Properties.Resources.FatType3String20,
                        };

                        List<string> FatTypeMiddleHighTBA = new List<string> // 10개
	                    {
		                    Properties.Resources.FatType4String1,
		                    Properties.Resources.FatType4String2,
                            Properties.Resources.FatType4String3,
                            Properties.Resources.FatType4String4,
                            Properties.Resources.FatType4String5,
                            Properties.Resources.FatType4String6,
                            Properties.Resources.FatType4String7,
                            Properties.Resources.FatType4String8,
                            Properties.Resources.FatType4String9,
                            Properties.Resources.FatType4String10,
	                    };

	                    List<string> FatTypeMiddleHighTBAWeak = new List<string> // 9개
	                    {
		                    Properties.Resources.FatType2String1,
		                    Properties.Resources.FatType2String2,
		                    Properties.Resources.FatType2String3,
		                    Properties.Resources.FatType2String4,
		                    Properties.Resources.FatType2String5,
		                    Properties.Resources.FatType2String6,
		                    Properties.Resources.FatType2String7,
		                    Properties.Resources.FatType2String8,
		                    Properties.Resources.FatType2String9
	                    };

                        List<string> FatTypeKiko2 = new List<string> // 9개
	                    {
		                    Properties.Resources.Kiko2FatType0,
		                    Properties.Resources.Kiko2FatType1,
		                    Properties.Resources.Kiko2FatType2,
		                    Properties.Resources.Kiko2FatType3,
		                    Properties.Resources.Kiko2FatType4,
		                    Properties.Resources.Kiko2FatType5,
		                    Properties.Resources.Kiko2FatType6,
		                    Properties.Resources.Kiko2FatType7,
		                    Properties.Resources.Kiko2FatType8,
	                    };

                        #endregion

                        var arsData = new string[0];

                        int nTotalCount = 0;
                        int nLoopCount = 1;

                        int nLimitedOnceCount = 20000;

                        // Pages are worked out as in the Neis export: ceil of the total divided by
                        // 20000, with at least one page, and the progress maximum set to the
                        // total.
                        nTotalCount = restClient.Center.Count(string.Empty, string.Empty);
                        nLoopCount = (int)Math.Ceiling((nTotalCount / (float)nLimitedOnceCount));
                        if (nLoopCount == 0)
                        {
                            nLoopCount = 1;
                        }

                        arsData = new string[nTotalCount + 1];


                        this.Dispatcher.Invoke(() => { _downloadProgressBar.ProgressBar.Maximum = nTotalCount; });

                        restClient.Util.UpdateHandler += UpdateProgressBar;

                        // Both header resources are passed to every page call, together with ";"
                        // as the field separator.
                        string sHeader = Properties.Resources.ExcelExportHeader;
                        string sHeaderJp = Properties.Resources.ExcelExportHeaderJapan;



                        for (int i = 0; i < nLoopCount; i++)
                        {
                            if (IsMeasureDataListExcelExport)
                            {
                                break;
                            }

                            // The lists are passed by position in an order different from their
                            // declaration (the female lists come before the middle/high male
                            // ones), so any change to the parameter order must be matched here.
                            var DataGrid = restClient.Util.MeasureDataListData(i + 1, sHeader, sHeaderJp, ";",
                                FatTypeElementaryMale,
                                FatTypeElementaryMaleKiko,
                                FatTypeElementaryFemale,

                                FatTypeElementaryFemaleTBA,
                                FatTypeMiddleHighTBA,
                                FatTypeMiddleHighTBAWeak,
                                FatTypeKiko2,
                                FatTypeMiddleHighMale,
                                FatTypeMiddleHighMaleKiko);

                            if (IsMeasureDataListExcelExport)
                            {
                                break;
                            }

                            // A single page is written without a suffix, while several pages
                            // become _1, _2 and so on. The click handler relies on this naming
                            // when it looks for the file to select in Explorer.
                            if (nLoopCount == 1)
                            {
                                ExcelExporter.Instance.ExportDataTextToXLSX2(Path.Combine(_ExportMeasureDataListPath, _ExportMeasureDataListFilename), DataGrid.ToArray());
                            }
                            else
                            {
                                ExcelExporter.Instance.ExportDataTextToXLSX2(Path.Combine(_ExportMeasureDataListPath, _ExportMeasureDataListFilename.Replace(".xls", "_" + (i + 1) + ".xls")), DataGrid.ToArray());
                            }

                            if (IsMeasureDataListExcelExport)
                            {
                                break;
                            }
                        }
                        restClient.Util.UpdateHandler -= UpdateProgressBar;
                    }

                    // Closing the host completes the awaited Show in ExportDataOnClick, which then
                    // checks the stop flag and IsCompleted.
                    if (window != null)
                    {
                        this.Dispatcher.Invoke(() => { window.RootDialogHost.IsOpen = false; });
                    }
                });
            });
            thread.Start();
        }

        /// <summary>
        /// Same rule as the Neis closing handler: only a boolean false parameter sets
        /// ExcelExporter.IsInterrupted.
        /// </summary>
        private void DialogClosingMeasureDataListExportEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            if (eventArgs.Parameter.Equals(false))
            {
                ExcelExporter.Instance.IsInterrupted = true;
            }
        }
    }
}
