/*
 * Single-instance WPF application object that prepares settings, folders and a database connection
 * before the main window opens. The constructor checks the command line and a named mutex so that
 * only one copy runs. It then creates the serial and window services, fixes the data folder, fills
 * default paths and connects through ConnectDatabase. OnStartup then sets the main window and the
 * culture. The DatabaseRevert* methods work as a set on the database file in LocalAppDataPath:
 * Backup copies it to tmp1.db, then either Restore swaps that copy back or Commit deletes the
 * temporary files. Restore and DatabaseFileRestore close the connection first and reconnect at the
 * end.
 */
using Braledor.Api;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.RemoteDB;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Home;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Braledor.Manager
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Holds the named mutex only when this process created it. It stays null after a "reload"
        /// start or when another instance already owns the mutex, so OnExit releases it only in the
        /// owning case.
        /// </summary>
        private Mutex _instanceMutex = null;

        /// <summary>
        /// Progress callback type; DatabaseRevertRestore passes its loop index, from 0 up to its
        /// nMaxValue argument.
        /// </summary>
        public delegate void UpdateEventHandler(int value);

        /// <summary>
        /// Raised by DatabaseRevertRestore after each failed attempt to move the live file and
        /// again for each remaining step once the restore is done, so a listener's progress ends at
        /// nMaxValue.
        /// </summary>
        public event UpdateEventHandler UpdateHandler;

        /// <summary>
        /// Set from the assembly major version in the constructor, then overwritten with 1 a few
        /// lines later.
        /// </summary>
        public int IsBraledorManagerPlus { get; set; }

        /// <summary>
        /// Rebuilt on every ConnectDatabase attempt and set to null by DisconnectDatabase; code
        /// that uses it between those two calls gets a null reference.
        /// </summary>
        public BraledorApi BraledorRestClient { get; set; }

        public BraledorApi BraledorMergeClient { get; set; }

        /// <summary>
        /// Get-only, so it is assigned only in the constructor, and only when IsFirstRunApp returns
        /// true.
        /// </summary>
        public SerialManager SerialManager { get; }

        public BraledorWindowController BraledorWindowController { get; }

        /// <summary>
        /// Result of the latest ConnectTryDatabase call; it keeps its old value when a later
        /// attempt throws before assigning it.
        /// </summary>
        public bool IsDatabaseConnect = false;

        public const int SearchHistoryMaxCount = 9;

        public string m_strStdDate = "";

        /// <summary>
        /// The order matters here: the single-instance check comes first, so a second copy is
        /// stopped before it touches settings, folders or the database, and ConnectDatabase runs
        /// only after LocalAppDataPath has been fixed.
        /// </summary>
        public App()
        {
            Logger.Instance.WriteLogInfo_DebugLog("App", "===============================================", 0);
            Logger.Instance.WriteLogInfo_DebugLog("App", "=================== Begin =====================", 0);
            Logger.Instance.WriteLogInfo_DebugLog("App", "===============================================", 0);

            //Step 1. 매니저 버전 체크
            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            var versionSplit = version.Split('.');
            var majoVersion = Convert.ToInt32(versionSplit[0]);
            Logger.Instance.WriteLogInfo("TRACE", "0");
            if (majoVersion == 1)
            {
                this.IsBraledorManagerPlus = 1;
            }
            else
            {
                this.IsBraledorManagerPlus = 0;
            }

            // With zoneSelectedCode fixed at 0, the comparison with 8 selects Set_PrgZoneCode(3).
            const int zoneSelectedCode = 0;
            if (zoneSelectedCode != 8)
            {
                gGLOBAL_VAR.Set_PrgZoneCode(3);
            }
            else
            {
                gGLOBAL_VAR.Set_PrgZoneCode(0);
            }

            //Step 2. 임시 플래그(서울, 베이직 상시 Braledor Manager+)
            this.IsBraledorManagerPlus = 1;
            // The logged value is 1 whatever the version check chose, because the assignment above
            // replaces it.
            Logger.Instance.WriteLogInfo("App", "IsBraledorManagerPlus : " + this.IsBraledorManagerPlus.ToString());
            Logger.Instance.WriteLogInfo("TRACE", "trace-1-2");
            //Step 3. 중복실행검사
            if (this.IsFirstRunApp())
            {
                Logger.Instance.WriteLogInfo("TRACE", "trace-1-3");
                // Any exception in this block logs the error, calls
                // ManagerCommon.ConfigurationUserFile(1) and ends in UnknownErrorExit, which kills
                // the process.
                try
                {
                    Logger.Instance.WriteLogInfo("TRACE", "trace-1-4");
                    // this allows us to use DispatcherHelper.CheckBeginInvokeOnUI(() => { });
                    DispatcherHelper.Initialize();

                    // The serial manager is built first because the window controller takes it as
                    // its constructor argument.
                    this.SerialManager = new SerialManager();
                    this.BraledorWindowController = new BraledorWindowController(SerialManager);
                    Logger.Instance.WriteLogInfo("TRACE", "trace-1-5");
                    // Fixed data folder. It is created if missing and later stored in
                    // LocalAppDataPath, which ConnectDatabase and all database file methods use as
                    // the folder of BRALEDORDB.FDB.
                    string strFullPrgPath = "C:\\Braledor\\Standalone\\";
                    if (!Directory.Exists(strFullPrgPath))
                    {
                        Directory.CreateDirectory(strFullPrgPath);
                    }

                    // Errors while creating the interface folders, such as an empty or invalid
                    // path setting, are swallowed so startup carries on without them.
                    try
                    {
                        if (!Directory.Exists(Settings.Default.InterfaceReadPath))
                        {
                            Directory.CreateDirectory(Settings.Default.InterfaceReadPath);
                        }
                        if (!Directory.Exists(Settings.Default.InterfaceWritePath))
                        {
                            Directory.CreateDirectory(Settings.Default.InterfaceWritePath);
                        }
                    }
                    catch
                    {
                    }
                    Logger.Instance.WriteLogInfo("TRACE", "trace-1-6");

                    // Settings.Default.LocalAppDataPath 는 항상 C:\Braledor\Standalone\ 경로로 변경 한다.
                    // 그이유는 데이터 저장 경로를 알 수 없는 사람들로 인한 곤란함으로 인해 이와 같이 정의한다.
                    Settings.Default.LocalAppDataPath = strFullPrgPath;
                    // Saved at once so the fixed data path is stored even if a later step throws
                    // and the process is killed.
                    Settings.Default.Save();
                    Logger.Instance.WriteLogInfo("TRACE", "trace-1-7");
                    // On a run flagged IsRunFirst, Upgrade copies values from an earlier user
                    // settings file. After that, defaults are filled only if BackupPath is still
                    // empty.
                    if (Settings.Default.IsRunFirst)
                    {
                        Settings.Default.Upgrade();
                        Logger.Instance.WriteLogInfo("TRACE", "trace-1-8");
                        // The three export paths point to Documents\Braledor\Standalone\.
                        // RecentBackupDateTime is set to now, so the first automatic backup waits
                        // a full BackupDuration.
                        if (string.IsNullOrEmpty(Settings.Default.BackupPath))
                        {
                            Settings.Default.BackupPath = KnownFolders.GetPath(KnownFolder.Documents) + "\\Braledor\\Standalone\\";
                            Settings.Default.NeisExportPath = KnownFolders.GetPath(KnownFolder.Documents) + "\\Braledor\\Standalone\\";
                            Settings.Default.SeletedExportPath = KnownFolders.GetPath(KnownFolder.Documents) + "\\Braledor\\Standalone\\";
                            Settings.Default.RecentBackupDateTime = DateTime.Now;
                        }
                        Logger.Instance.WriteLogInfo("TRACE", "trace-1-9");
                        // Age is reset to "AgeFull" on every IsRunFirst run, even when BackupPath
                        // was already set.
                        Settings.Default.Age = "AgeFull";
                        Settings.Default.Save();
                    }
                    Logger.Instance.WriteLogInfo("TRACE", "trace-1-10");
                    // Fallback for runs that are not IsRunFirst. It has no trailing separator,
                    // which the backup code handles because it adds "\\" before the file name.
                    if (string.IsNullOrEmpty(Settings.Default.BackupPath))
                    {
                        Logger.Instance.WriteLogInfo("TRACE", "trace-1-11");
                        Settings.Default.BackupPath = KnownFolders.GetPath(KnownFolder.Documents) + "\\Braledor";
                        Settings.Default.Save();
                    }
                    Logger.Instance.WriteLogInfo("TRACE", "trace-1-12");
                    // 데이터 베이스에 접속
                    this.ConnectDatabase();
                    Logger.Instance.WriteLogInfo("TRACE", "trace-1-13");
                    //Com Port Open 상태를 초기화 한다.
                    gGLOBAL_VAR.Set_RfidPortOpen(false);
                    // After the database step, the RFID port state is cleared and the machine code
                    // and external mode from settings are copied into gGLOBAL_VAR.
                    gGLOBAL_VAR.Set_RfidPortNameArrayInit();
                    gGLOBAL_VAR.Set_MachineCode(Settings.Default.ConnectMachine);
                    gGLOBAL_VAR.Set_IsExternalMode(Settings.Default.IsExternalMode);
                }
                catch (Exception ex)
                {
                    // Runs before the error is logged and shown; UnknownErrorExit kills the
                    // process, so the constructor only returns here if Kill itself fails.
                    ManagerCommon.ConfigurationUserFile(1);
                    Logger.Instance.WriteLogInfo("App", ex.ToString());
                    UnknownErrorExit("App begin error - " + ex.ToString()+Environment.NewLine+"error : user.config, restart after setting change.");
                }
            }
        }

        /// <summary>
        /// Returns true when this process may continue. An example: "app.exe reload" skips the
        /// mutex entirely and returns true. A plain start returns true only if the mutex
        /// "BraledorManager" was newly created here. If the Mutex constructor throws, runnedFirst
        /// stays false and the constructor skips all setup.
        /// </summary>
        private bool IsFirstRunApp()
        {
            bool runnedFirst = false;
            string sActName = string.Empty;
            // Element 0 is the executable path, so the first real argument is index 1; with no
            // arguments sActName stays empty and the mutex path is taken.
            var args = Environment.GetCommandLineArgs();
            if (args.Length > 1)
            {
                sActName = args[1];
            }

            try
            {
                // The comparison is ordinal and case-sensitive, so "Reload" goes through the mutex
                // check.
                if(sActName.Equals("reload"))
                {
                    runnedFirst = true;
                }
                else
                {
                    // initialOwner true with createdNew reports whether this call created the
                    // mutex; false means another process already holds that name.
                    _instanceMutex = new Mutex(true, "BraledorManager", out runnedFirst);

                    // Clearing the field keeps OnExit from calling ReleaseMutex on a mutex this
                    // process does not own, which would throw ApplicationException.
                    if (!runnedFirst)
                    {
                        _instanceMutex = null;
                        ReadyRunErrorExit();
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("IsReadyRunApp Mutex", ex.ToString());
            }

            return runnedFirst;
        }

        /// <summary>
        /// Both the StartupUri and the cultures are set before base.OnStartup raises the Startup
        /// event, and WPF opens StartupUri only after this method returns. Exceptions are logged,
        /// not rethrown.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                this.StartMainWindow();
                this.SetCurrentCulture();
                base.OnStartup(e);
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("OnStartup", ex.ToString());
            }
        }

        /// <summary>
        /// Releases the mutex only when this instance created it. The exit paths that call Kill
        /// never reach this method, so nothing here runs for them.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                Logger.Instance.WriteLogInfo("BraledorWindow", "========================================================================");
                Logger.Instance.WriteLogInfo("BraledorWindow", "BRALEDOR MANAGER close");
                Logger.Instance.WriteLogInfo("BraledorWindow", "========================================================================");

                // Any exception here, including one from ReleaseMutex, is caught below, and
                // base.OnExit is then skipped.
                _instanceMutex?.ReleaseMutex();
                base.OnExit(e);                
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("OnExit", ex.ToString());
            }
        }

        /// <summary>
        /// Shows the "already running" resource text and ends the process.
        /// MessageBoxOptions.DefaultDesktopOnly lets the box appear even though no application
        /// window exists yet.
        /// </summary>
        private void ReadyRunErrorExit()
        {
            try
            {
                Logger.Instance.WriteLogInfo("ErrorExit", "ReadyRunErrorExit Current.Shutdown()");

                var caption = "BRALEDOR Manager";
                System.Windows.MessageBox.Show(Braledor.Manager.Properties.Resources.AppReadyRun, caption, System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.OK, System.Windows.MessageBoxOptions.DefaultDesktopOnly);

                // Kill ends the process at once without raising OnExit.
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("ErrorExit = happend error", ex.ToString());
            }
        }

        /// <summary>
        /// Same exit path as ReadyRunErrorExit, but it shows the caller's text, which for startup
        /// errors includes the full exception.
        /// </summary>
        private void UnknownErrorExit(string str)
        {
            try
            {
                Logger.Instance.WriteLogInfo("ErrorExit", "UnknownErrorExit Current.Shutdown()");

                var caption = "BRALEDOR Manager";
                System.Windows.MessageBox.Show(str, caption, System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.OK, System.Windows.MessageBoxOptions.DefaultDesktopOnly);

                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("UnknownErrorExit", ex.ToString());
            }
        }

        /// <summary>
        /// 현재처리를 위한 기초 작업을 준비함.
        /// </summary>
        private void SetCurrentCulture()
        {
            // A saved tag is applied to the current thread and as the default for new threads.
            // Without one, the OS culture's IETF tag is kept if it is one of the 15 listed tags
            // and en-US is used otherwise; the result is saved, and SelectCulture applies it in
            // both cases.
            string languageTage = Settings.Default.LanguageTag;
            if (!string.IsNullOrEmpty(languageTage))
            {
                CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo(languageTage);
                CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(languageTage);
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo(languageTage);
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo(languageTage);
            }
            else
            {
                // For example, an OS culture of "fr-CA" matches none of the listed tags, so the
                // fallback below stores "en-US".
                string strLangTag = CultureInfo.CurrentCulture.IetfLanguageTag;
                if (strLangTag == "en-US")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "ko-KR")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "de-DE")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "ja-JP")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "zh-TW")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "zh-CN")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "es-ES")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "ru-RU")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "tr-TR")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "pl-PL")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "it-IT")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "fr-FR")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "th-TH")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "pt-PT")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else if (strLangTag == "nl-NL")
                {
                    Settings.Default.LanguageTag = strLangTag;
                }
                else
                {
                    // Any tag not listed above falls back to en-US so the stored value always
                    // names a supported language.
                    Settings.Default.LanguageTag = "en-US";
                }
                Settings.Default.Save();
            }
            // Reorders the font dictionary for the chosen tag and sets it as the current thread's
            // culture.
            SelectCulture(Settings.Default.LanguageTag);
        }

        private void StartMainWindow()
        {
            // Relative pack URI to the main window XAML; WPF loads it after OnStartup returns.
            this.StartupUri = new Uri("/Views/Home/BraledorWindow.xaml", UriKind.Relative);
        }

        /// <summary>
        /// Called by the constructor and again at the end of both restore methods. It tries to
        /// connect, exits the process if a local database cannot be reached, and then starts a
        /// background task for warm-up calls and the automatic backup.
        /// </summary>
        public void ConnectDatabase()
        {
            Logger.Instance.WriteLogInfo("TRACE-DB", "trace -0");
            try
            {
                Logger.Instance.WriteLogInfo("ConnectDatabase", "RUN_S");
                Logger.Instance.WriteLogInfo("TRACE-DB", "trace-1");
                string sDataSource = Settings.Default.RemoteDatabaseIP;
                // Whitespace or an empty setting means a local database; a null setting throws at
                // Trim and reaches the outer catch, which exits the process.
                if (sDataSource.Trim().Equals(string.Empty))
                {
                    sDataSource = "LOCALHOST";
                }

                Logger.Instance.WriteLogInfo("TRACE-DB", "sDataSource :" + sDataSource.ToString());
                Logger.Instance.WriteLogInfo("TRACE-DB", "trace-2");
                bool blnIsInternalSupported;
                if (sDataSource.Trim().ToUpper().Equals("LOCALHOST") || sDataSource.Trim().ToUpper().Equals("127.0.0.1"))
                {
                    blnIsInternalSupported = true;
                }
                else
                {
                    blnIsInternalSupported = false;
                }

                Logger.Instance.WriteLogInfo("TRACE-DB", "trace-3");
                Logger.Instance.WriteLogInfo("TRACE-DB", "IsSetLocalDB : " + blnIsInternalSupported.ToString());
                // At most three attempts. An attempt succeeds only if ConnectTryDatabase returns
                // true and the Center count is 0 or more. A remote source stops after the first
                // attempt whatever the result. A local source waits 500 ms after each failure,
                // about 1.5 s in the worst case.
                for (int i = 0; i < 3; i++)
                {
                    // Starting at -1 makes an attempt whose Count call throws look like a failure
                    // even when the connect step returned true.
                    int nTotalCount = -1;
                    try
                    {
                        Logger.Instance.WriteLogInfo("TRACE-DB", "sDataSource:" + sDataSource.ToString() + "\r\npath:" + Settings.Default.LocalAppDataPath.ToString() + "\r\nunit:" + Settings.Default.Unit.ToString());
                        BraledorRestClient = new RemoteDbApi(sDataSource, Settings.Default.LocalAppDataPath, Settings.Default.Unit.ToString());

                        IsDatabaseConnect = BraledorRestClient.ConnectTryDatabase();
                        nTotalCount = BraledorRestClient.Center.Count(string.Empty, string.Empty);
                        Logger.Instance.WriteLogInfo("TRACE-DB", "IsDatabaseConnect:" + IsDatabaseConnect.ToString() + ", nTotalCount:" + nTotalCount.ToString());
                    }
                    catch
                    {
                        Logger.Instance.WriteLogInfo("TRACE-DB", "trace-4");
                    }

                    Logger.Instance.WriteLogInfo("TRACE-DB", "trace-5");
                    // The normal exit from the loop: connected, and the count query answered.
                    if (IsDatabaseConnect && nTotalCount >= 0)
                    {
                        break;
                    }

                    Logger.Instance.WriteLogInfo("TRACE-DB", "trace-6");
                    // Remote sources are not retried.
                    if (!blnIsInternalSupported)
                    {
                        break;
                    }

                    Logger.Instance.WriteLogInfo("TRACE-DB", "trace-7");
                    fuSleep(500);
                }
                Logger.Instance.WriteLogInfo("TRACE-DB", "trace-8");
                Logger.Instance.WriteLogInfo("TRACE-DB", "IsDatabaseConnect : " + IsDatabaseConnect.ToString() + ", IsSetLocalDB : " + blnIsInternalSupported.ToString());
                // Only a failed local connection ends the process; a failed remote one returns
                // with IsDatabaseConnect false. With bool operands, & gives the same result as &&.
                if (!IsDatabaseConnect & blnIsInternalSupported)
                {
                    Logger.Instance.WriteLogInfo("TRACE-DB", "222222222222");
                    UnknownErrorExit("Error - ConnectDatabase connection error");
                }

                if(IsDatabaseConnect)
                {
                    Logger.Instance.WriteLogInfo("TRACE-DB", "trace-9");
                    // Runs on the thread pool and is not awaited, so the constructor and OnStartup
                    // go on while it works; each part has its own catch.
                    Start(() =>
                    {
                        try
                        {
                            Logger.Instance.WriteLogInfo("TRACE-DB", "trace-10");
                            // The warm-up calls run only when MemberListTotalCount is below 10000;
                            // each call's errors are ignored, with a 300 ms pause after each.
                            if (Settings.Default.MemberListTotalCount < 10000)
                            {
                                Logger.Instance.WriteLogInfo("BraledorWindow", "Start_S");
                                try
                                {
                                    BraledorRestClient.Food.DatabaseConnectTry();
                                }
                                catch { }
                                fuSleep(300);

                                try
                                {
                                    BraledorRestClient.Analysis.DatabaseConnectTry();
                                }
                                catch { }
                                Logger.Instance.WriteLogInfo("BraledorWindow", "Start_E");
                                fuSleep(300);
                            }
                        }
                        catch (Exception exception)
                        {
                            Logger.Instance.WriteLogInfo("TRACE-DB", "trace-12");
                            Logger.Instance.WriteLogInfo("ConnectDatabase FileCopy Error 1", exception.ToString());
                        }

                        try
                        {
                            Logger.Instance.WriteLogInfo("TRACE-DB", "trace-13");
                            // Automatic backup compares whole days only.
                            if (Settings.Default.BackupAuto)
                            {
                                Logger.Instance.WriteLogInfo("TRACE-DB", "trace-14");
                                DateTime dtNow = DateTime.Now;
                                DateTime dtBackupRecentDate = Settings.Default.RecentBackupDateTime;
                                int BackupDuration = Settings.Default.BackupDuration;
                                bool m_blnBackupAutoConf = false;

                                Logger.Instance.WriteLogInfo("TRACE-DB", "trace-15");
                                // For example, with BackupDuration 7, a last backup 7 or more days
                                // ago is due and one 6 days ago is not; with 0 a backup is made on
                                // every start.
                                if (dtBackupRecentDate.Date.AddDays(BackupDuration) <= dtNow.Date)
                                {
                                    Directory.CreateDirectory(Settings.Default.BackupPath);
                                    // The file name uses InvariantCulture so the digits do not
                                    // depend on the culture chosen at startup. File.Copy does not
                                    // overwrite, so a second backup within the same minute throws
                                    // and is logged.
                                    File.Copy(Settings.Default.LocalAppDataPath + "\\BRALEDORDB.FDB", Settings.Default.BackupPath + "\\BRALEDORDB_" + dtNow.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture) + ".FDB");
                                    m_blnBackupAutoConf = true;
                                }

                                // The backup time is saved only after the copy succeeds, so a
                                // failed copy is tried again on the next start.
                                if (m_blnBackupAutoConf)
                                {
                                    Settings.Default.RecentBackupDateTime = dtNow;
                                    Settings.Default.Save();
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            Logger.Instance.WriteLogInfo("TRACE-DB", "trace-16");
                            Logger.Instance.WriteLogInfo("ConnectDatabase FileCopy Error 2", exception.ToString());
                        }
                    });
                }

                Logger.Instance.WriteLogInfo("TRACE-DB", "trace-17");
                Logger.Instance.WriteLogInfo("ConnectDatabase", "RUN_E");

            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("TRACE-DB", "trace-18");
                Logger.Instance.WriteLogInfo("ConnectDatabase-trace", ex.ToString());
                Logger.Instance.WriteLogInfo("TRACE-DB", "3333333333333");
                UnknownErrorExit("error - ConnectDatabase 2 connection error");
            }
        }

        /// <summary>
        /// Fire-and-forget; the returned Task is not kept, so the action must catch its own
        /// exceptions.
        /// </summary>
        private void Start(Action action)
        {
            Task.Run(action);
        }

        /// <summary>
        /// Blocks the calling thread for mSec milliseconds; when called on the UI thread, the
        /// window does not respond during that time.
        /// </summary>
        private void fuSleep(int mSec)
        {
            // Running the delay through Task.Run and then waiting on it keeps the wait from
            // depending on the caller's synchronization context.
            Task.Run(async () => await Task.Delay(mSec)).Wait();
        }

        /// <summary>
        /// Callers must run ConnectDatabase before BraledorRestClient is used again; calling this
        /// while the client is null throws NullReferenceException.
        /// </summary>
        private void DisconnectDatabase()
        {
            BraledorRestClient.CloseDatabase();
            BraledorRestClient = null;
        }

        /// <summary>
        /// Snapshot step of the revert set: it copies the live database to tmp1.db, which
        /// DatabaseRevertRestore later moves back. Errors are only logged, so a failed snapshot
        /// leaves no tmp1.db for the restore to use.
        /// </summary>
        public void DatabaseRevertBackup()
        {
            string strLocalAppPath = Settings.Default.LocalAppDataPath;
            try
            {
                // File.Copy without overwrite throws if the target exists, so an older snapshot is
                // removed first.
                if (File.Exists(Path.Combine(strLocalAppPath, "tmp1.db")))
                {
                    File.Delete(Path.Combine(strLocalAppPath, "tmp1.db"));
                }
                // The copy is made while the connection is still open.
                File.Copy(Path.Combine(strLocalAppPath, "BRALEDORDB.FDB"), Path.Combine(strLocalAppPath, "tmp1.db"));
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("DatabaseTempBackup", ex.ToString());
            }
        }

        /// <summary>
        /// Closes the connection, parks the live file as tmp2.db, moves tmp1.db into its place and
        /// reconnects. It blocks the caller, with about one second per move attempt.
        /// </summary>
        public void DatabaseRevertRestore(int nMaxValue = 40)
        {
            DisconnectDatabase();

            string strLocalAppPath = Settings.Default.LocalAppDataPath;
            int nPValue = nMaxValue;
            int i;
            // Up to nMaxValue + 1 attempts, one second apart, to rename the live file, which may
            // stay locked for a while after the close; each failure reports its index through
            // UpdateHandler.
            for (i = 0; i <= nMaxValue; i++)
            {
                try
                {
                    // The wait comes before each attempt, including the first, to give the closed
                    // connection time to release the file.
                    Task.Run(async () => await Task.Delay(1000)).Wait();
                    if (File.Exists(Path.Combine(strLocalAppPath, "tmp2.db")))
                    {
                        File.Delete(Path.Combine(strLocalAppPath, "tmp2.db"));
                    }
                    if (File.Exists(Path.Combine(strLocalAppPath, "BRALEDORDB.FDB")))
                    {
                        File.Move(Path.Combine(strLocalAppPath, "BRALEDORDB.FDB"), Path.Combine(strLocalAppPath, "tmp2.db"));
                    }
                    // Records the attempt that succeeded so the later progress loop continues from
                    // there. If every attempt fails, nPValue stays nMaxValue.
                    nPValue = i;
                    break;
                }
                catch (Exception exception1)
                {
                    // For example, with the default 40, failures on attempts 0 and 1 report 0 and
                    // 1, a success on attempt 2 sets nPValue to 2, and the loop below then reports
                    // 2 through 40.
                    UpdateHandler?.Invoke(i);
                    Logger.Instance.WriteLogInfo("DatabaseTempRestore 1", exception1.ToString());
                }
            }

            // Any failure in the swap is logged, and the finally block still reconnects to
            // whatever file is now at the live path.
            try
            {
                // File.Move throws if the target still exists, which happens when every attempt to
                // move the live file failed.
                File.Move(Path.Combine(strLocalAppPath, "tmp1.db"), Path.Combine(strLocalAppPath, "BRALEDORDB.FDB"));
                if (File.Exists(Path.Combine(strLocalAppPath, "tmp1.db")))
                {
                    File.Delete(Path.Combine(strLocalAppPath, "tmp1.db"));
                }
                // Deletes the parked live file, so only the restored database remains.
                if (File.Exists(Path.Combine(strLocalAppPath, "tmp2.db")))
                {
                    File.Delete(Path.Combine(strLocalAppPath, "tmp2.db"));
                }
                // Reports the remaining steps 50 ms apart so a progress display reaches nMaxValue.
                for (i = nPValue; i <= nMaxValue; i++)
                {
                    try
                    {
                        Task.Run(async () => await Task.Delay(50)).Wait();
                        UpdateHandler?.Invoke(i);
                    }
                    catch { }
                }
            }
            catch (Exception exception1)
            {
                Logger.Instance.WriteLogInfo("DatabaseTempRestore 2", exception1.ToString());
            }
            finally
            {
                // Reconnects in every case. A failed local connection here ends the process
                // through ConnectDatabase.
                ConnectDatabase();
            }
        }

        /// <summary>
        /// Keeps the current database and discards both temporary files; errors are logged only.
        /// </summary>
        public void DatabaseRevertCommit()
        {
            string strLocalAppPath = Settings.Default.LocalAppDataPath;
            try
            {
                if (File.Exists(Path.Combine(strLocalAppPath, "tmp1.db")))
                {
                    File.Delete(Path.Combine(strLocalAppPath, "tmp1.db"));
                }
                if (File.Exists(Path.Combine(strLocalAppPath, "tmp2.db")))
                {
                    File.Delete(Path.Combine(strLocalAppPath, "tmp2.db"));
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("DatabaseRevertCommit 1", ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the live database with the chosen file and reconnects. It returns 0 on success
        /// and -1 if the delete or the copy throws.
        /// </summary>
        public int DatabaseFileRestore(string SelectFileFullPath)
        {
            int logicResult = 0;
            bool blnAfter = false;

            DisconnectDatabase();

            string strLocalAppPath = Settings.Default.LocalAppDataPath;
            int i = 0;
            try
            {
                // The old file is deleted first because File.Copy below does not overwrite.
                if (File.Exists(Path.Combine(strLocalAppPath, "BRALEDORDB.FDB")))
                {
                    File.Delete(Path.Combine(strLocalAppPath, "BRALEDORDB.FDB"));
                }
                File.Copy(SelectFileFullPath, Path.Combine(strLocalAppPath, "BRALEDORDB.FDB"));

                // Gives a pause of about 100 ms before reconnecting: the first pass waits 50 ms
                // and sets blnAfter, and the second waits 50 ms and breaks.
                for (i = 0; i < 10; i++)
                {
                    try
                    {
                        Task.Run(async () => await Task.Delay(50)).Wait();
                        if (blnAfter)
                        {
                            break;
                        }

                        blnAfter = true;
                    }
                    catch { }
                }
                // The reconnect in the finally block does not affect the return value.
                logicResult = 0;
            }
            catch (Exception exception1)
            {
                // The exception is logged and the method still reconnects before returning -1.
                logicResult = -1;
                Logger.Instance.WriteLogInfo("DatabaseTempRestore 2", exception1.ToString());
            }
            finally
            {
                ConnectDatabase();
            }

            return logicResult;
        }

        /// <summary>
        /// Moves an already merged font dictionary to the end of MergedDictionaries, where WPF
        /// checks it before the others, and sets the current thread's culture. It loads no new
        /// dictionary.
        /// </summary>
        public static void SelectCulture(string culture)
        {
            // Null or empty leaves both resources and culture unchanged.
            if (string.IsNullOrEmpty(culture))
            {
                return;
            }

            System.Collections.Generic.List<ResourceDictionary> dictionaryList =
                Current.Resources.MergedDictionaries.ToList();
            // For example, "ko-KR" looks for a merged dictionary whose Source is
            // MaterialDesignTheme.Braledor.Fonts.ko-KR.xaml.
            string requestedCulture = $@"pack://application:,,,/Braledor.Theme;component/MaterialDesignTheme.Braledor.Fonts.{culture}.xaml";
            ResourceDictionary resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source.OriginalString == requestedCulture);
            // Without a culture-specific dictionary, the generic Fonts.xaml is moved instead.
            if (resourceDictionary == null)
            {
                requestedCulture = @"pack://application:,,,/Braledor.Theme;component/MaterialDesignTheme.Braledor.Fonts.xaml";
                resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source.OriginalString == requestedCulture);
            }

            // Removing and then adding the same instance only changes its position; if neither
            // dictionary is merged, nothing changes.
            if (resourceDictionary != null)
            {
                Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }

            // Only the calling thread is changed here; an unknown culture name makes the
            // CultureInfo constructor throw.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
        }

        /// <summary>
        /// 태국어(th-TH)일 경우 달력 표현을 위해 영어(en-US) 문화권으로 처리함.
        /// </summary>
        /// <param name="sLanguageTag">CultureInfo.CurrentCulture.IetfLanguageTag</param>
        /// <returns></returns>
        static public System.Globalization.CultureInfo GetCultureInfo(string sLanguageTag)
        {
            // The comparison is ordinal and case-sensitive, so only the exact tag "th-TH" is
            // mapped; a null tag throws NullReferenceException.
            if (sLanguageTag.Equals("th-TH"))
            {
                return new System.Globalization.CultureInfo("en-US");
            }
            else
            {
                return new System.Globalization.CultureInfo(sLanguageTag);
            }
        }
    }
}
