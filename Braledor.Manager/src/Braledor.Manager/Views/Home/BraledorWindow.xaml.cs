/*
 * Hosts the main window: it builds the left navigation and the member detail panel, routes
 * navigation clicks to the home, analyze, member, measurement and settings views, and reaches
 * shared services through the App object (REST client, window controller, serial manager). Device
 * handling runs alongside. WMI watchers reconnect or disconnect the serial device when a USB hub
 * whose name contains "SERIAL" appears or disappears, and a WM_DEVICECHANGE hook sets nBcaDataRead
 * when a volume is attached. A three-second DispatcherTimer turns that state into an import
 * prompt; its closing handler takes a database restore point, replays each CSV row through the
 * controller's MeasureCompleted, then commits, reports or restores, and a DICOM worklist import
 * follows the same pattern. In the external modes a smart-card insert yields a card id, which
 * eGymClient, eGym20Client or MilonClient resolve to a member; a missing local member is created
 * or offered for entry, and the measurement is started for it.
 */
using Braledor.Api;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Api.RemoteDB;
using Braledor.eGym;
using Braledor.eGym20;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.AnalyzePage;
using Braledor.Manager.Views.Controls;
using Braledor.Manager.Views.Center;
using Braledor.Manager.Views.MainPage;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Popup.AddMember;
using Braledor.Manager.Views.Popup.Memo;
using Braledor.Manager.Views.Popup.ProgressBar;
using Braledor.Manager.Views.SettingPage;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using Braledor.Dalrarel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;	
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using Braledor.Util;
using GemCard;
using System.Xml.Linq;
using Application = System.Windows.Application;
using RestSharp;
using RestSharp.Deserializers;
using JsonDeserializer = RestSharp.Serialization.Json.JsonDeserializer;
using System.Threading;
using GalaSoft.MvvmLight.Threading;
using Path = System.IO.Path;


namespace Braledor.Manager.Views.Home
{
    /// <summary>
    /// BraledorWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BraledorWindow : MetroWindow
    {
        /// <summary>
        /// The first of the static card commands shared by every window instance.
        /// m_iCard_OnCardInserted transmits this one on each accepted card insert, and the bytes in
        /// its response Data become the card identifier used by the external member lookups.
        /// </summary>
        private static GemCard.APDUCommand apduReadUID   = new GemCard.APDUCommand(0xFF, 0xCA, 0x00, 0x00, null, 0x04);
        private static GemCard.APDUCommand apduReadAuth  = new GemCard.APDUCommand(0xFF, 0x86, 0x00, 0x00, new byte[] { 0x01, 0x00, 0x00, 0x60, 0x00 }, 0x05);
        private static GemCard.APDUCommand apduReadBlock = new GemCard.APDUCommand(0xFF, 0xB0, 0x00, 0x00, null, 0x10);
        /// <summary>
        /// Observer attached to the application-wide DataHandler in the window constructor. Of all
        /// its notifications only OnUpdate acts: when the pushed value is a Center, it replaces the
        /// window's account and refreshes the centre name and logo shown in the title area. Insert,
        /// delete, error and completion notifications are accepted and ignored.
        /// </summary>
        internal class BraledorHandler : ViewModelMonitor
        {
            public BraledorHandler(BraledorWindow window)
            {
                // Keeps the window whose Account and Context OnUpdate rewrites.
                _window = window;
            }

            public override void OnCompleted()
            {
                
            }

            public override void OnError(Exception error)
            {
                
            }
            public override void OnInsert(object value)
            {
                
            }

            public override void OnDelete(object value)
            {
                
            }

            public override void OnUpdate(object value)
            {
                // Any payload that is not a Center fails the cast and returns early, so this
                // handler can share one DataHandler with updates of other kinds.
                Braledor.Api.Model.Center target = value as Braledor.Api.Model.Center;
                if (target == null)
                    return;
                // Assigning Account runs its setter, which copies the name and the Center's own
                // logo into the view model. The next two lines then set them again, so the logo
                // ends up as the locally saved CenterLogoPath rather than the value the Center
                // carries.
                _window.Account = target;
                _window.Context.CenterName = target.CenterName;
                _window.Context.CenterLogoImg = Settings.Default.CenterLogoPath;

                ((App)Application.Current).BraledorWindowController.TransmitCenterLogo(true);
            }

            public override void Subscribe(DataHandler provider)
            {
                // The token returned by the provider is the only handle for detaching later.
                // Unsubscribe disposes it, so Subscribe must have run first or the null token
                // throws.
                _cancellation = provider.Subscribe(this);
            }

            public override void Unsubscribe()
            {
                _cancellation.Dispose();
            }

            private IDisposable _cancellation;
            private readonly BraledorWindow _window;
        }
        public MemberListViewModelMonitorBase MemberListViewModelMonitor { get; set; }
        /// <summary>
        /// The member whose measurements the analyze page shows. Home navigation moves it into
        /// PreSelectedMember and clears it, and SelectedMemberChanged falls back to
        /// PreSelectedMember when it is empty.
        /// </summary>
        public MemberAnalysisDate SelectedMember { get; set; }
        public MemberAnalysisDate PreSelectedMember { get; set; }
        /// <summary>
        /// Set together with PreSelectedMember whenever Home is chosen while a member is selected,
        /// keeping that member's id string next to the saved object.
        /// </summary>
        public string PreSelectedMemberId { get; set; }

        /// <summary>
        /// Navigation entry for the analyze page. It is created with icons only and is not in
        /// LeftNavigationList at first. ShowAnalyzePage creates its AnalyzePage content and appends
        /// it, and SelectedMemberChanged removes it again when the chosen member has no
        /// measurements.
        /// </summary>
        private readonly LeftNavigationViewModel _titleResult;
        private readonly SearchHistoryViewModel _searchHistoryViewModel;
        private Braledor.Api.Model.Center _account;
        /// <summary>
        /// View model behind the window's bindings. It must exist before Account is assigned,
        /// because the Account setter writes the centre name and logo into it.
        /// </summary>
        private BraledorWindowViewModel _context;
 
        /// <summary>
        /// Polled every three seconds. Its tick handler turns a volume arrival recorded by WndProc
        /// into an import prompt.
        /// </summary>
        private DispatcherTimer _searchBCADataInputTimer;
        
        /// <summary>
        /// Guards CenterProfileOnClick so a second click does not refill the popup while it is
        /// open; ProfilePopup_OnClosed clears it.
        /// </summary>
        public bool ProfileOpened { get; set; }
        /// <summary>
        /// Result of the startup version check; true when the server reports a version that the
        /// running assembly is not at.
        /// </summary>
        public bool UpdateNotiVisible { get; set; }
        /// <summary>
        /// Import state shared by WndProc, the timer tick and both import handlers. 0 is idle. 1
        /// means a volume was just attached and the next tick should prompt. 2 means the prompt is
        /// showing or an import is running. Import completion and volume removal set it back to 0.
        /// </summary>
        public int nBcaDataRead { get; set; }
        /// <summary>
        /// When not empty, the single file to import instead of scanning removable drives. Every
        /// tick that finds the state idle empties it again.
        /// </summary>
        public string sBcaDataReadFile { get; set; }
        /// <summary>
        /// Reset to false when an attached volume holds no import files.
        /// </summary>
        public bool IsInterfaceFileNotCreate { get; set; }

		/// <summary>
		/// WMI watchers for USB hub arrival and removal. MetroWindow_Loaded creates them once and
		/// starts them, MetroWindow_Closed stops and clears them, and Dispose disposes them.
		/// </summary>
		ManagementEventWatcher _insertWatcher, _removeWatcher;

		/// <summary>
		/// One progress dialog body reused by the CSV import, the worklist import and the
		/// cancel-time database restore; InitProgressBar resets it before each use.
		/// </summary>
		private readonly LinearProgressBar _downloadProgressBar;

        // 인터페이스 파일
        private string _BCAFileName = string.Empty;
        /// <summary>
        /// Filled at the end of the constructor with the localised labels for filename parts: none,
        /// date, time, an id label and name. The id label differs for ru-RU.
        /// </summary>
        public List<string> lstInterfaceName = new List<string>();
        /// <summary>
        /// Filled at the end of the constructor with three separator choices: hyphen, underscore
        /// and dot.
        /// </summary>
        public List<string> lstInterfaceSep = new List<string>();
        /// <summary>
        /// Stop flag for the import loops. Each import sets it false at the start and true on an
        /// error. When it is true at the end and no error code was recorded, the import is treated
        /// as cancelled and the database restore runs.
        /// </summary>
        public static bool IsBCAImport { get; set; }
		
        /// <summary>
        /// Last navigation index that shows a page. The Member and Measure entries act like
        /// buttons, so they are not recorded; the Member branch puts this index back after its
        /// dialog closes.
        /// </summary>
        public int nPrevSelectedIndex { get; set; }

        /// <summary>
        /// Cleared before the member and centre dialogs open. If it is true when the dialog
        /// returns, the open result sheet is reloaded, and a finally block clears it again.
        /// </summary>
        public bool IsReloadResultSheet { get; set; }
        /// <summary>
        /// One-shot request to re-read the home member list. BCADataAddMember sets it after
        /// creating or updating a member, and SelectedMemberChanged sets it when a member turns out
        /// to have no measurements. The Home branch of the navigation handler consumes and clears
        /// it.
        /// </summary>
        public bool IsReloadMemberList { get; set; }

        /// <summary>
        /// Built by CreateEGym. A card insert is processed only when this, eGym20Client or
        /// MilonClient has a REST api object.
        /// </summary>
        public eGymApi eGymClient { get; set; }
        /// <summary>
        /// Built by CreateEGym with the same arguments as eGymClient.
        /// </summary>
        public eGymApi eGymTotpClient { get; set; }
        /// <summary>
        /// Last card identifier read in the IsExternalEgymMode or IsExternalEgym20Mode paths. It is
        /// written on the UI thread before the member lookup starts.
        /// </summary>
        public string eGymRfidID { get; set; }
        /// <summary>
        /// Sent as the card format in the member lookup requests of both the eGymClient and the
        /// eGym20Client paths.
        /// </summary>
        public string eGymRfidType = "MIFARE";

        /// <summary>
        /// Built by CreateEGym20. GetEGym20Member shows a connection alert when it, or its REST
        /// api, is missing.
        /// </summary>
        public eGym20Api eGym20Client { get; set; }

        /// <summary>
        /// Built by CreateMilon; GetMilonMember calls its REST api object.
        /// </summary>
        public DalrarelApi MilonClient { get; set; }
        /// <summary>
        /// "desfire-" followed by the lowercase hex card bytes, set by the card insert handler
        /// before GetMilonMember runs.
        /// </summary>
        public string MilonRfidID { get; set; }
        /// <summary>
        /// Copied from CenterBasicAuth by CreateMilon.
        /// </summary>
        public string MilonApiKey { get; set; }
        public string MilonRfidType = "MIFARE";
        // 카드로 체크인한 회원 : 이 회원의 다음 측정 결과만 eGym / eGym 2.0 / Milon 에 올린다
        public string CheckInMemberId { get; set; }

        /// <summary>
        /// Smart-card access object. SelectICard creates it only in the external modes, and
        /// MetroWindow_Closed releases it.
        /// </summary>
        private GemCard.CardNative m_iCard;
        /// <summary>
        /// Reader names returned by ListReaders; CardNameIndex points into this array.
        /// </summary>
        private string[] CardReaders;
        /// <summary>
        /// Response of the most recent transmit, read right after Transmit in the insert handler.
        /// </summary>
        GemCard.APDUResponse apduResp = null;
        /// <summary>
        /// Compared with apduResp.Status. A transmit whose Status differs from this and whose SW1
        /// is not pending is treated as failed.
        /// </summary>
        private const UInt16 SC_OK = 0x9000;
        /// <summary>
        /// Compared with SW1 only. A pending first byte therefore passes the failure check, but
        /// because Status is not OK no identifier is produced.
        /// </summary>
        private const byte SC_PENDING = 0x9F;

        /// <summary>
        /// Index of the matched reader in CardReaders. It stays -1 when no reader name contains
        /// RFID_READER_NAME, and the insert handler then refuses to read.
        /// </summary>
        int CardNameIndex = -1;

        /// <summary>
        /// SelectICard matches this name as a substring, but the insert handler requires the
        /// event's reader name to equal it exactly, so both checks have to agree for a card to be
        /// read.
        /// </summary>
        private const string RFID_READER_NAME = "ACS ACR1281 1S Dual Reader PICC 0";

        public bool BCA_PrintChecked { get; set; }

        /// <summary>
        /// Member detail panel placed in MemberNavigationPanel by the constructor, with its height
        /// bound to that panel.
        /// </summary>
        public MemberDetail MemberDetail { get; set; }

        public BraledorWindowViewModel Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// The setter needs a non-null value and an existing _context, since every assignment
        /// copies the centre name and logo into the view model.
        /// </summary>
        public Braledor.Api.Model.Center Account
        {
            get { return _account; }
            set
            {
                _account = value;
                _context.CenterName = _account.CenterName;
                _context.CenterLogoImg = _account.CenterLogoImg;
            }
        }

        /// <summary>
        /// Called by OnClosed and by Logout. The null checks let it run when MetroWindow_Loaded
        /// never created the watchers.
        /// </summary>
        public void Dispose()
        {
            if (_insertWatcher != null)
            {
                _insertWatcher.Dispose();
            }
            if (_removeWatcher != null)
            {
                _removeWatcher.Dispose();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Dispose runs before base.OnClosed raises the Closed event, so the watchers are
            // already disposed when any Closed handler runs.
            Dispose();
            base.OnClosed(e);
        }


        public BraledorWindow()
        {
            Logger.Instance.WriteLogInfo("BraledorWindow", "RUN_S");

            // The shared REST client lives on the App object; it is fetched here for the version
            // check further down.
            BraledorApi client = ((App)Application.Current).BraledorRestClient;

            InitializeComponent();

            // Binds the detail view's height to the navigation panel's ActualHeight, so the hosted
            // MemberDetail always fills the panel vertically, even after resizing.
            var heightBinding = new Binding
            {
                Path = new PropertyPath("ActualHeight"),
                Source = MemberNavigationPanel
            };
            MemberDetail = new MemberDetail();
            MemberNavigationPanel.Content = MemberDetail;
            BindingOperations.SetBinding(MemberDetail, HeightProperty, heightBinding);

            // Registered as the application's main window before anything else runs, because
            // several methods reach this instance by casting Application.Current.MainWindow to
            // BraledorWindow.
            Application.Current.MainWindow = this;
            // The view model has to exist before Account is assigned below, since the Account
            // setter writes into it.
            _context = new BraledorWindowViewModel();
            DataContext = _context;
            // Composes the caption "BRALEDOR MANAGER - APPG 3.0".
            var title = "BRALEDOR MANAGER";
            var edition = " - APPG ";
            edition += "3.0";
            title += edition;
            Title = $"{title}";

            // Hooks the handler into the shared DataHandler, so later Center updates refresh the
            // account shown in this window.
            new BraledorHandler(this).Subscribe(((ApplicationContext)Application.Current.Resources["UserApplicationContext"]).DataHandlerInstance);
            _searchHistoryViewModel = new SearchHistoryViewModel();
            // The search history model listens on the same DataHandler, and its history list feeds
            // the search combobox drop-down.
            _searchHistoryViewModel.Subscribe(((ApplicationContext)Application.Current.Resources["UserApplicationContext"]).DataHandlerInstance);
            SearchComboBox.ItemsSource = _searchHistoryViewModel.SearchHistory;
            // The analyze entry is prepared with its four icon states but not added to the
            // navigation list; ShowAnalyzePage appends it when a result is first shown.
            _titleResult = new LeftNavigationViewModel
            {
                IconKind = "/Resources/title_btn_result_n.png",
                IconKindOver = "/Resources/title_btn_result_o.png",
                IconKindPress = "/Resources/title_btn_result_p.png",
                IconKindSelect = "/Resources/title_btn_result_s.png"
            };
            // 왼쪽 메뉴 그림: 홈, 회원 추가, 측정 (결과, 장비 연결 버튼처럼)
            HomeBtn.IconKind = "/Resources/title_btn_home_n.png";
            HomeBtn.IconKindSelect = "/Resources/title_btn_home_s.png";
            ((LeftNavigationViewModel)LeftNavigationList.Items[Page.Member]).IconKind = "/Resources/title_btn_member_n.png";
            ((LeftNavigationViewModel)LeftNavigationList.Items[Page.Member]).IconKindSelect = "/Resources/title_btn_member_s.png";
            PlayAnalyzeButton.IconKind = "/Resources/title_btn_measure_n.png";
            PlayAnalyzeButton.IconKindSelect = "/Resources/title_btn_measure_s.png";

            // Maps the UI language tag to the two-letter code sent with the version query, e.g.
            // "ko-KR" becomes "KR" and "zh-TW" becomes "TW". Any tag not listed, including an
            // empty one, falls back to "US".
            string lang = Settings.Default.LanguageTag;
            switch (lang)
            {
                case "en-US":
                    lang = "US";
                    break;
                case "ko-KR":
                    lang = "KR";
                    break;
                case "de-DE":
                    lang = "DE";
                    break;
                case "ja-JP":
                    lang = "JP";
                    break;
                case "zh-TW":
                    lang = "TW";
                    break;
                case "zh-CN":
                    lang = "CN";
                    break;
                case "es-ES":
                    lang = "ES";
                    break;
                case "ru-RU":
                    lang = "RU";
                    break;
                case "tr-TR":
                    lang = "TR";
                    break;
                case "nl-NL":
                    lang = "NL";
                    break;
                case "nb-NO":
                    lang = "NO";
                    break;
                case "da-DK":
                    lang = "DK";
                    break;
                case "sv-SE":
                    lang = "SE";
                    break;
                case "ar-SA":
                    lang = "SA";
                    break;
                case "fi-FI":
                    lang = "FI";
                    break;
                case "it-IT":
                    lang = "IT";
                    break;
                case "pl-PL":
                    lang = "PL";
                    break;
                case "cs-CZ":
                    lang = "CZ";
                    break;
                case "fr-FR":
                    lang = "FR";
                    break;
                case "vi-VN":
                    lang = "VN";
                    break;
                case "th-TH":
                    lang = "TH";
                    break;
                case "pt-PT":
                    lang = "PT";
                    break;
                default:
                    lang = "US";
                    break;
            }
            
            // The update check runs only when none of the three external modes is set. The
            // callback may arrive off the UI thread, so the notice icon is changed through
            // Dispatcher.Invoke, and a non-OK response leaves the icon unchanged.
            if (Settings.Default.IsExternalEgymMode != 1 && Settings.Default.IsExternalEgym20Mode != 1 && Settings.Default.IsExternalMilonMode != 1)
                client.Software.FindSoftwareVersion("braledorLocal", "1", lang, (versionResponse, handle) =>
                {
                    if (versionResponse.StatusCode != HttpStatusCode.OK) return;

                    // The local version comes from the executing assembly's four-part version and
                    // is compared with the server's VersionText by Common.IsLatestVersion; the
                    // notice shows when that returns false.
                    string localVer = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    // 업데이트 체크
                    UpdateNotiVisible = !Common.IsLatestVersion(localVer, versionResponse.Data.VersionText);
                    Dispatcher.Invoke(() =>
                    {
                        UpdateNotiImage.Visibility = (UpdateNotiVisible ? Visibility.Visible : Visibility.Hidden);
                    });
                });

            // In the external modes the account also carries the service URL and credential from
            // settings. ShowCenterViewDialog copies them into the external centre dialog, and the
            // GetEGym20Member alerts print the URL.
            if (Settings.Default.IsExternalEgymMode == 1 || Settings.Default.IsExternalEgym20Mode == 1 || Settings.Default.IsExternalMilonMode == 1)
            {
                Account = new Braledor.Api.Model.Center
                {
                    CenterId = Settings.Default.CenterId,
                    CenterName = Settings.Default.CenterName,
                    CenterAddress = Settings.Default.CenterAddress,
                    CenterAddressEtc = Settings.Default.CenterAddressEtc,
                    CenterPhone = Settings.Default.CenterPhone,
                    CenterEmail = Settings.Default.CenterEmail,
                    CenterEgymURL = Settings.Default.CenterEgymURL,
					CenterBasicAuth = Settings.Default.CenterBasicAuth
                };
            }
            else
            {
                // Outside the external modes the account is built from the stored centre fields
                // only, without URL or credential.
                Account = new Braledor.Api.Model.Center
                {
                    CenterId = Settings.Default.CenterId,
                    CenterName = Settings.Default.CenterName,
                    CenterAddress = Settings.Default.CenterAddress,
                    CenterAddressEtc = Settings.Default.CenterAddressEtc,
                    CenterPhone = Settings.Default.CenterPhone,
                    CenterEmail = Settings.Default.CenterEmail
                };
            }
            // A logo path whose file no longer exists is blanked, so the view model below and
            // later profile views never bind to a missing image. The Save that follows persists
            // the change.
            if (!File.Exists(Settings.Default.CenterLogoPath))
            {
                Settings.Default.CenterLogoPath = string.Empty;
            }
            _account.CenterLogoImgSrc = Settings.Default.CenterLogoPath;

            _context.CenterLogoImg = _account.CenterLogoImgSrc;

            Settings.Default.Save();

            // Created once and reused by every import and restore dialog.
            _downloadProgressBar = new LinearProgressBar();
            // Starts the three-second import poll at once, before the window is shown.
            SearchBCADataDispatcherTimerInit();

            nPrevSelectedIndex = 0;

            // The navigation list's mouse handlers are attached in code. Setting SelectedIndex
            // from code raises no mouse event, so callers throughout this class invoke
            // LeftNavigationList_MouseLeftButtonUp directly after changing the selection.
            LeftNavigationList.MouseLeftButtonUp += LeftNavigationList_MouseLeftButtonUp;
            LeftNavigationList.MouseLeftButtonDown += LeftNavigationList_MouseLeftButtonDown;
            LeftNavigationList.MouseEnter += LeftNavigationList_MouseEnter;

            try
            {
                // Without a database connection the settings page is queued at Loaded priority. It
                // runs after the Home selection below, so the window ends up on the database
                // settings item. Exceptions here are swallowed.
                if (!((App)Application.Current).IsDatabaseConnect)
                {
                    ShowSettingViewWithDatabaseConnectAlert();
                }
            }
            catch { }

            // Starts on Home. Passing null event arguments makes the handler's position check
            // throw inside its own try, so that check is skipped on this call.
            LeftNavigationList.SelectedIndex = Page.Home;
            LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
          
            lstInterfaceName.Add(Properties.Resources.InterfaceFileNameNone);
            lstInterfaceName.Add(Properties.Resources.InterfaceFileNameDate);
            lstInterfaceName.Add(Properties.Resources.InterfaceFileNameTime);
            // ru-RU uses the plain Id label where other languages use MemberId.
            if (Properties.Settings.Default.LanguageTag.Equals("ru-RU"))
            {
                lstInterfaceName.Add(Properties.Resources.Id);
            }
            else
            {
                lstInterfaceName.Add(Properties.Resources.MemberId);
            }
            lstInterfaceName.Add(Properties.Resources.Name);

            lstInterfaceSep.Add("-");
            lstInterfaceSep.Add("_");
            lstInterfaceSep.Add(".");

            Logger.Instance.WriteLogInfo("BraledorWindow", "RUN_E");
        }

        /// <summary>
        /// Walks the visual tree depth-first and returns every Control in pre-order. Non-Control
        /// nodes such as panels are walked through but not included.
        /// </summary>
        private List<Control> AllChildren(DependencyObject parent)
        {
            var list = new List<Control>();
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is Control)
                {
                    list.Add(child as Control);
                }
                list.AddRange(AllChildren(child));
            }
            return list;
        }

        /// <summary>
        /// Returns the first control with the given name. First throws when nothing matches, and
        /// Cast throws when the match is not a T.
        /// </summary>
        private T FindControl<T>(DependencyObject parentContainer, string controlName)
        {
            return AllChildren(parentContainer)
                    .OfType<Control>()
                    .Where(x => x.Name.Equals(controlName))
                    .Cast<T>()
                    .First();
        }

        public void LeftNavigationList_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Only logs entry and exit; navigation happens on mouse-up.
        /// </summary>
        public void LeftNavigationList_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Logger.Instance.WriteLogInfo("LeftNavigationList_MouseLeftButtonDown", "RUN_S");

            Logger.Instance.WriteLogInfo("LeftNavigationList_MouseLeftButtonDown", "RUN_E");
        }

        /// <summary>
        /// Central navigation router. It runs on mouse-up and is also called directly with null
        /// arguments after code changes SelectedIndex. It branches on the selected index to show a
        /// page, open the member dialog or start a measurement. It then records the index and
        /// either refreshes the home list or re-evaluates the measure button.
        /// </summary>
        public void LeftNavigationList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Logger.Instance.WriteLogInfo("LeftNavigationList_MouseLeftButtonUp", "RUN_S");

            // Only a ListBox sender is routed; the window's own direct calls always pass
            // LeftNavigationList.
            ListBox list = sender as ListBox;
            if (list == null) return;

            BraledorApi client = ((App)Application.Current).BraledorRestClient;
            BraledorApi restClient = ((App)Application.Current).BraledorRestClient;
            // The index read here decides the branch. Several branches change SelectedIndex
            // afterwards, and the closing block reads the new value instead.
            int index = list.SelectedIndex;
            try
            {
                // On Home, a real click more than 250 pixels below the window's top is ignored
                // while PlayAnalyzeButton is disabled. With null arguments GetPosition throws, the
                // empty catch absorbs it, and routing continues.
                if (index == 0)
                {
                    if (e.GetPosition(this).Y > 250 && PlayAnalyzeButton.IsEnable == false && PlayAnalyzeButton.IsEnable == false)
                    {
                        return;
                    }
                }
            }
            catch { }
            // Analyze shows the stored page, opens the member panel on its first tab and reloads
            // the selected member's measurements.
            if (Page.Analyze == index)
            {
                Logger.Instance.WriteLogInfo("LeftNavigationList.SelectionChanged", "Page.Analyze");
                SetSearchtextEmpty();
                var view = list.SelectedItem as LeftNavigationViewModel;
                if (MainContent.Content != view?.Content)
                    MainContent.Content = view?.Content;
                MemberNavigationPanel.Visibility = Visibility.Visible;
                MemberDetail.MemberTabControl.SelectedIndex = 0;
                SelectedMemberChanged();
            }
            else if (Page.Home == index)
            {
                Logger.Instance.WriteLogInfo("LeftNavigationList.SelectionChanged", "Page.Home");

                if (SelectedMember != null)
                {
                    PreSelectedMember = SelectedMember;
                    PreSelectedMemberId = SelectedMember.MemberId;
                }
                SelectedMember = null;
                SetSearchtextEmpty();
                MemberNavigationPanel.Visibility = Visibility.Hidden;
                var view = list.SelectedItem as LeftNavigationViewModel;
                if (MainContent.Content != view?.Content) MainContent.Content = view?.Content;
            }
            else if (Page.Member == index)
            {
                Logger.Instance.WriteLogInfo("LeftNavigationList.SelectionChanged", "Page.Member");
                SetSearchtextEmpty();
                // Hides the member panel only when the home page is the current content.
                if (MainContent.Content is MainPage.MainPage) MemberNavigationPanel.Visibility = Visibility.Hidden;

                MemberViewDialog();
                LeftNavigationList.SelectedIndex = nPrevSelectedIndex;
            }
            else if (Page.Measure == index)
            {
                Logger.Instance.WriteLogInfo("LeftNavigationList.SelectionChanged", "Page.Measure");
                if (LeftNavigationList.SelectedIndex == 2 && SelectedMember != null)
                {
                    List<Member> selectedMembers = new List<Member>();
                    // Find is a blocking REST call on the UI thread, and its Data is added to the
                    // list as returned.
                    var member = client.Member.Find(SelectedMember.MemberId);
                    selectedMembers.Add(member.Data);
                    ((App)Application.Current).BraledorWindowController?.RunAnalysis(selectedMembers);
                    LeftNavigationList.SelectedIndex = 4;
                }
                else
                {
                    List<MemberAnalysisDate> selectedMembers;
                    if (SearchControl.IsVisible)
                    {
                        selectedMembers = SearchControl.GetCheckedItemList();
                        // Select Home tab
                        list.SelectedIndex = 0;
                    }
                    else
                    { 
                        selectedMembers = MainPageContent.GetCheckedItemList();
                        // Select Home tab
                        list.SelectedIndex = 0;
                    }

                    // Each checked row is looked up again by its MemberId, so RunAnalysis receives
                    // full Member objects rather than list rows.
                    List<Member> analyzeMembers = new List<Member>();
                    foreach (var select in selectedMembers)
                    {
                        var member = client.Member.Find(select.MemberId);
                        analyzeMembers.Add(member.Data);
                    }
                    ((App)Application.Current).BraledorWindowController?.RunAnalysis(analyzeMembers);
                }
            }
            else if (Page.Connected == index)
            {
                // Connected opens the settings page on its item 1.
                Logger.Instance.WriteLogInfo("LeftNavigationList.SelectionChanged", "Page.Connected");
                SetSearchtextEmpty();
                ShowSettingView();
                if (MainContent.Content is SettingView settingView) settingView.ItemListBox.SelectedIndex = 1;
            }

			try // c/s client 버전 일때 에러시 다른 화면으로 넘어가지 않도록
			{
                // Member and Measure restore or move the selection themselves, so only page
                // indexes are remembered here.
                if (Page.Member != index && Page.Measure != index)
                {
                    nPrevSelectedIndex = index;
                }

                ((App)Application.Current).SerialManager.IsBluetoothScanning = false;
                // Any navigation that ends on Home rebuilds the home view here, including Member
                // and Measure after they have reset the selection.
                if (list.SelectedIndex == 0)
                {
                    if (ConnectErrorPage.Visibility == Visibility.Visible)
                    {
                        ConnectErrorPage.Visibility = Visibility.Hidden;
                    }
                    var mainPage = MainContent.Content as MainPage.MainPage;
                    if (mainPage == null)
                    {
                        mainPage = new MainPage.MainPage();
                        MainContent.Content = mainPage;
                    }

                    SetSearchtextEmpty();

                    // Home  Tab 에서 멤버 수정시 isReload 변수가 true 일경우 false 변수는 reload = false,  false 변수일경우 readMember(true) 
                    bool isReloadMemberList = false;
                    // The reload request is consumed here. The flag is cleared and its value moves
                    // into the local, so exactly one reload follows.
                    if (IsReloadMemberList == true)
                    {
                        IsReloadMemberList = false;
                        isReloadMemberList = true;
					}

					try
					{
                        // Home  Tab 에서 측정 코드 제목 열 가져오기
                        mainPage.GetRowDetailChartView();

                        // CurrentCount mirrors the rows the grid holds right now;
                        // SetMainPageReload uses it to decide whether to show the empty-list
                        // message.
                        mainPage.MainPageViewModel.CurrentCount = mainPage.MemberListGrid.Items.Count;

						mainPage.lbListCount.Content = mainPage.GetMemberListCount();

						int nMemberCount = Settings.Default.MemberListSelectCount;
						// Reads more members when fewer rows are loaded than both the total and
						// the per-page setting, or when the date search count is 0. E.g. with 30
						// rows shown, 120 in total and a setting of 50, 30 < 120 and 30 < 50, so
						// ReadMember(false) runs and the later reload is cancelled.
						if (((mainPage.MainPageViewModel.CurrentCount >= 0 && mainPage.nCurrPageCount < mainPage.nTotalCount && mainPage.nCurrPageCount < nMemberCount)) ||
                            (gGLOBAL_VAR.Get_DateSearchCount() == 0))
						{
                            isReloadMemberList = false;
							mainPage.ReadMember(false);
						}
					}
					catch (Exception ex)
					{
                        Logger.Instance.WriteLogInfo("LeftNavigationList.SelectionChanged mainPage.MainPageViewModel.CurrentCount", ex.ToString());
					}
                    // Measure clicks reach this block only because they reset the selection to
                    // Home, so they skip the extra reload.
                    if (Page.Measure != index) SetMainPageReload(isReloadMemberList);
                }
                else
                {
                    // Any other end state only re-evaluates the measure button.
                    SetPlayAnalyzeButtonIsEnable();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("LeftNavigationList.SelectionChanged", ex.ToString());
            }
        }

        /// <summary>
        /// The tick handler polls nBcaDataRead. Calling Stop and then Start restarts the
        /// three-second interval from now.
        /// </summary>
        private void SearchBCADataDispatcherTimerInit()
        {
            _searchBCADataInputTimer = new DispatcherTimer();
            _searchBCADataInputTimer.Tick += new EventHandler(resetSearchControlBCAData_Tick);
            _searchBCADataInputTimer.Interval = new TimeSpan(0, 0, 3);

            _searchBCADataInputTimer.Stop();
            _searchBCADataInputTimer.Start();
        }

        /// <summary>
        /// Starts WMI watchers for USB hub arrival and removal, then connects the saved device
        /// through the controller and, in the external modes, opens the card reader. Each watcher
        /// sits in its own try, so a WMI failure only costs that watcher. The watchers are created
        /// once and simply restarted if Loaded fires again.
        /// </summary>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "RUN_S");

            try
            {
                // WITHIN 2 makes WMI poll for new Win32_USBHub instances every two seconds, so an
                // event can arrive up to that long after the device is plugged in.
                var insertQuery = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 " + "WHERE TargetInstance ISA 'Win32_USBHub'");
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 1");
                if (_insertWatcher == null)
                {
                    Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 2");
                    _insertWatcher = new ManagementEventWatcher(insertQuery);
                    Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 3");
                    _insertWatcher.EventArrived += DeviceInsertedEvent;
                    Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 4");
                }
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 5");
                _insertWatcher.Start();
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 6");
            }
            catch (Exception exception)
            {
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "_insertWatcher =>" + exception.ToString());
            }

            Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 7");
            try
            {
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 8");
                // Same two-second polling, for hub instances that were deleted.
                var removeQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 " + "WHERE TargetInstance ISA 'Win32_USBHub'");
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 9");
                if (_removeWatcher == null)
                {
                    Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 10");
                    _removeWatcher = new ManagementEventWatcher(removeQuery);
                    Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 11");
                    _removeWatcher.EventArrived += DeviceRemovedEvent;
                    Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 12");
                }
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 13");
                _removeWatcher.Start();
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 14");
            }
            catch (Exception exception)
            {
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "_removeWatcher =>" + exception.ToString());
            }

            Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 16");
            var controller = ((App)Application.Current).BraledorWindowController;
            Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 16");
            if (controller != null)
            {
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 17");
                // The controller gets a reference to this window before ConnectWithDeviceAll runs
                // with the device type saved in settings.
                controller.window = this;
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 18");
                var device = (ConnectionDevice)Settings.Default.ConnectionDevice;
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 19");
                controller?.ConnectWithDeviceAll(device);
                Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 20");
            }

            Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 21");
            // The card reader is opened only in the external modes, where a card insert drives the
            // member lookup.
            if (Settings.Default.IsExternalEgymMode == 1 || Settings.Default.IsExternalEgym20Mode == 1 || Settings.Default.IsExternalMilonMode == 1)
            {
                SelectICard();
            }

            Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "# 22");
            Logger.Instance.WriteLogInfo("MetroWindow_Loaded", "RUN_E");
        }

        /// <summary>
        /// Shuts down what the window started: the serial link, the card reader and its event
        /// handlers, the WMI watchers and, in the external modes, rotated log files. Last, it
        /// interrupts a running result sheet drawing thread.
        /// </summary>
        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            var controller = ((App)Application.Current).BraledorWindowController;
            ((App)Application.Current).SerialManager?.Disconnect(true);

            if (Settings.Default.IsExternalEgymMode == 1 || Settings.Default.IsExternalEgym20Mode == 1 || Settings.Default.IsExternalMilonMode == 1)
            {
                if (m_iCard != null)
                {
                    // The card is unpowered and its events stopped before the handlers are
                    // detached and the reference dropped.
                    m_iCard.Disconnect(GemCard.DISCONNECT.Unpower);
                    m_iCard.StopCardEvents();

                    m_iCard.OnCardInserted -= m_iCard_OnCardInserted;
                    m_iCard.OnCardRemoved -= m_iCard_OnCardRemoved;
                    m_iCard = null;
                }
            }

            if (_insertWatcher != null)
            {
                _insertWatcher.Stop();
                _insertWatcher = null;
            }

            if (_removeWatcher != null)
            {
                _removeWatcher.Stop();
                _removeWatcher = null;
            }

            if (Settings.Default.IsExternalEgymMode == 1 || Settings.Default.IsExternalEgym20Mode == 1 || Settings.Default.IsExternalMilonMode == 1)
            {
                // In the external modes, unless the admin password equals the fixed value, rotated
                // logs in the program folder are removed. These are names starting with "log" that
                // contain "log.txt" but are not exactly "log.txt": "log.txt.1" is deleted,
                // "log.txt" is kept. Files that cannot be deleted are skipped.
                if (!controller.sAdminModePwd.Equals("3478"))
                {
                    DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                    foreach (var fileInfo in di.GetFiles("log*"))
                    {
                        if (fileInfo.Name.ToLower().IndexOf("log.txt") > -1 && !fileInfo.Name.ToLower().Equals("log.txt"))
                        {
                            try
                            {
                                File.Delete(fileInfo.FullName);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            // Interrupt wakes the drawing thread out of any wait, sleep or join with a
            // ThreadInterruptedException, so it stops blocking after the window has closed.
            var resultSheet = _titleResult.Content as AnalyzePage.AnalyzePage;
            if (resultSheet?.ResultSheetDrawThread != null) resultSheet.ResultSheetDrawThread.Interrupt();
        }

		/// <summary>
		/// Shift+Alt+F8 opens the admin setup dialog and, unless it is cancelled, re-checks the PC.
		/// Shift+Alt+F9 opens the admin login, may restart the program, re-checks the PC and
		/// reveals the forced-receive button for the two accepted admin values. All three keys are
		/// read from the current keyboard state, not from e.Key.
		/// </summary>
		private async void MetroWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) == true &&
				System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftAlt) == true &&
				System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F8) == true)
			{
				frmAdminSetup adminSetup = new frmAdminSetup();
				var result = adminSetup.ShowDialog();

				if(result == System.Windows.Forms.DialogResult.Cancel)
				{
					Console.WriteLine("@@@@@@ rtn CANCEL : " +  result.ToString());
					return;
				}

				// F9 와 같이 지원하지 않는 PC (GetUserVolumnCode) 에서는 관리자 비밀번호를 지운다.
				await CheckAdminModeVolumnCode(((App)Application.Current).BraledorWindowController);
			}
            else if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) == true &&
                System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftAlt) == true &&
                System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F9) == true)
            {
                AdminLogin tmpAdminLogin = new AdminLogin();
                tmpAdminLogin.ShowDialog();
                var controller = ((App)Application.Current).BraledorWindowController;
                // When the login requested a forced restart, a notice is awaited, the same
                // executable is started again with the "reload" argument, and this instance shuts
                // down.
                if (controller.IsForceReboot == true)
                {
                    await DialogHost.Show(new Alert(Properties.Resources.ProgramRestartNoti, Properties.Resources.ProgramRestartNotiComment), "RootDialog");
                    Process.Start(Environment.ProcessPath, "reload");
                    Application.Current.Shutdown();
                    return;
                }

                await CheckAdminModeVolumnCode(controller);

                // Only the two fixed admin values reveal the button, and only when the home page
                // is the current content.
                if (controller.sAdminModePwd.Equals("3478") || controller.sAdminModePwd.Equals("3875"))
                {
                    MainPage.MainPage tmpMainPage = MainContent.Content as MainPage.MainPage;
                    if (tmpMainPage != null)
                    {
                        tmpMainPage.btnForceReceivedData.Visibility = Visibility.Visible;
                    }
                }
            }

            // Arrow keys and Tab are marked handled once they bubble up to the window, so no outer
            // handler acts on them. This also runs after either hotkey branch unless that branch
            // returned early.
            if ((e.Key >= Key.Left && e.Key <= Key.Down) || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 지원하지 않는 PC (GetUserVolumnCode) 에서는 관리자 비밀번호를 지운다 (Shift+Alt+F8, F9)
        /// </summary>
        private async System.Threading.Tasks.Task CheckAdminModeVolumnCode(BraledorWindowController controller)
        {
            // The password is cleared only when the volume check fails, a password is set, and it
            // is not the one fixed value that is exempt from the check; an empty password needs no
            // action.
            if (!GetUserVolumnCode() && !controller.sAdminModePwd.Equals(string.Empty) && !controller.sAdminModePwd.Equals("3875"))
            {
                controller.sAdminModePwd = string.Empty;
                // OnActivated raises the Activated event again, so the subtitle is rebuilt from
                // the now-empty password.
                OnActivated(null);
                try
                {
                    var alert = new Alert
                    {
                        Title = { Text = Properties.Resources.Warning },
                        Message = { Text = "This PC is not supported." }
                    };

                    // The warning is skipped when another dialog already occupies the root dialog
                    // host.
                    if (!((BraledorWindow)Application.Current.MainWindow).RootDialogHost.IsOpen)
                    {
                        await DialogHost.Show(alert, "RootDialog");
                    }

                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteLogInfo("ShowResultSheetErrorPage", ex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns true only when the C: volume serial, upper-cased, equals one of the values
        /// listed under true. The few values listed under false behave like any unknown value. A
        /// failed lookup returns an empty string and so also yields false.
        /// </summary>
        private bool GetUserVolumnCode()
        {
            bool rtn = false;

            string sSerial = GetVolumeSerialNumber("C");

            if (sSerial.ToUpper().Equals("C0C03EB5"))
            {
                rtn = false;
            }
            else if (sSerial.ToUpper().Equals("04F0F143") || sSerial.ToUpper().Equals("A40031FE") || sSerial.ToUpper().Equals("4C362D1B"))
            {
                rtn = false;
            }
            else if (sSerial.ToUpper().Equals("EC4B26CB"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("76EB2BF4"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("2C479FC5"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("E25E359C"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("96414E04"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("18B7305A") || sSerial.ToUpper().Equals("A0142AC1"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("708CBCB5"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("B47F7CCE"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("F2BA179D"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("4231C8BB"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("D64479AA"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("26EBD7FE"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("94509B22"))
            {
                rtn = true;
            }
            else if (sSerial.ToUpper().Equals("F2D4EB8A"))
            {
                rtn = true;
            }

            return rtn;
        }

		/// <summary>
		/// Reads a drive's volume serial number through WMI. Anything other than a single letter
		/// returns an empty string before a query is built, so the WQL text only ever embeds one
		/// letter, e.g. "C" gives Name='C:'. Only the first result is used. No match, a null
		/// property or a WMI error all give an empty string.
		/// </summary>
		public string GetVolumeSerialNumber(string Drive)
		{
            string sRtnValue = string.Empty;

            if (Drive == null || Drive.Length != 1 || !char.IsLetter(Drive[0]))
            {
                return sRtnValue;
            }

			ManagementObjectSearcher volumeSerialSearch = new ManagementObjectSearcher("SELECT VolumeSerialNumber FROM Win32_LogicalDisk WHERE Name='" + Drive + ":'");
            try
            {
                foreach (ManagementObject obj in volumeSerialSearch.Get())
                {
                    sRtnValue = obj["VolumeSerialNumber"].ToString();
                    break;
                }
            }
            catch(Exception)
            {
                sRtnValue = string.Empty;
            }

			return sRtnValue;
		}

        /// <summary>
        /// WMI raises this on a worker thread. A hub whose name contains "SERIAL", in any case,
        /// triggers a full device reconnect on the UI thread, but only while the serial link is
        /// down. Every failure, including a null name, is swallowed.
        /// </summary>
        private void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            try
            {
                var instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
                var deviceName = (string)instance["Name"];

                if (deviceName.ToUpper().IndexOf("SERIAL") > -1)
                {
                    Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            if (!((App)Application.Current).SerialManager.IsConnected)
                            {
                                Logger.Instance.WriteLogInfo("DeviceInsertedEvent", "USB inserted deviceName : " + deviceName);
                                ((App)Application.Current).BraledorWindowController?.ConnectWithDeviceAll();
                            }
                        }
                        catch { }
                    });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirror of the insert handler. A removed "SERIAL" hub disconnects the device on the UI
        /// thread, and only while the serial link is up.
        /// </summary>
        private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            try
            {
                var instance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
                var deviceName = (string)instance["Name"];

                if (deviceName.ToUpper().IndexOf("SERIAL") > -1)
                {
                    Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            if (((App)Application.Current).SerialManager.IsConnected)
                            {
                                Logger.Instance.WriteLogInfo("DeviceRemovedEvent", "USB removed deviceName : " + deviceName);

                                ((App)Application.Current).BraledorWindowController?.DisconnectWithDevice();
                            }
                        }
                        catch { }
                    });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the saved credentials and persists them, opens the sign-in window, then disposes
        /// the watchers and closes this window.
        /// </summary>
        public void Logout()
        {
            Settings.Default.AccountId = string.Empty;
            Settings.Default.AccountPassword = string.Empty;
            Settings.Default.Save();
            new SignInWindow().Show();
            Dispose();
            Close();
        }

        /// <summary>
        /// Signs in again with the stored account and, on success, reloads whichever view is
        /// showing. The stored password is Base64 text of bytes protected with DPAPI for the
        /// current user, so it is decoded and unprotected first. The sign-in callback may arrive on
        /// another thread, so all UI work goes through Dispatcher.Invoke.
        /// </summary>
        public void RefreshView()
        {
            string id = Settings.Default.AccountId;
            string password = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(Settings.Default.AccountPassword), null, DataProtectionScope.CurrentUser));
            ((App)Application.Current).BraledorRestClient.SignIn(id, password, (response, handle) =>
            {
                Dispatcher.Invoke(() =>
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        ConnectErrorPage.Visibility = Visibility.Hidden;
                        // ReferenceEquals checks which object sits in MainContent. The home page
                        // is reloaded through ReadMember, the analyze page by re-running
                        // SelectedMemberChanged, and any other content is left alone.
                        if (ReferenceEquals(MainContent.Content, MainPageContent))
                        {
                            MainPageContent.ReadMember(false);
                        }
                        else if (ReferenceEquals(MainContent.Content, _titleResult.Content))
                        {
                            SelectedMemberChanged();
                        }
                    }
                    else
                    {
                        ConnectErrorPage.Visibility = Visibility.Visible;
                    }
                });
            });
        }

        /// <summary>
        /// Callable from worker threads because it marshals to the UI thread; besides showing the
        /// error page it hides the loading overlay.
        /// </summary>
        public void ShowConnectErrorPage()
        {
            Dispatcher.Invoke(() =>
            {
                LoadingPanel.Visibility = Visibility.Hidden;
                ConnectErrorPage.Visibility = Visibility.Visible;
            });
        }

        /// <summary>
        /// Switches the analyze page back to its first tab and warns that an older result sheet
        /// failed. The alert is shown without awaiting and only if the root dialog host is free. A
        /// missing analyze page throws inside the try and is logged.
        /// </summary>
        public void ShowResultSheetErrorPage()
        {
            Dispatcher.Invoke(() =>
            {
                try
                {
                    var alert = new Alert
                    {
                        Title = { Text = Properties.Resources.Warning },
                        Message = { Text = Properties.Resources.ErrorMessageOldResultSheetFailed }
                    };

                    ((_titleResult.Content as AnalyzePage.AnalyzePage).AnalyzePageTabMenu as TabControl).SelectedIndex = 0;
                    if (!((BraledorWindow)Application.Current.MainWindow).RootDialogHost.IsOpen)
                    {
                        DialogHost.Show(alert, "RootDialog");
                    }
                    
                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteLogInfo("ShowResultSheetErrorPage", ex.ToString());
                }
            });
        }

        /// <summary>
        /// Sets the content directly without running the navigation handler, so none of the Home
        /// reload logic runs.
        /// </summary>
        public void ShowHomeView()
        {
            LeftNavigationList.SelectedIndex = 0;
            var homeView = LeftNavigationList.SelectedItem as LeftNavigationViewModel;
            MainContent.Content = homeView?.Content;
        }

        /// <summary>
        /// Brings up the analyze page for SelectedMember. It first clears the old result sheet.
        /// Then it either appends the analyze entry to the navigation list (creating the page on
        /// first use), refreshes the member if the page is already selected, or selects the page
        /// and runs the navigation handler.
        /// </summary>
        public void ShowAnalyzePage()
        {
            MemberNavigationPanel.Visibility = Visibility.Visible;
            ProfilePopup.IsOpen = false;
            SetSearchtextEmpty();

			try
			{
				(_titleResult.Content as AnalyzePage.AnalyzePage)?.ActivityList_ResultSheet_Clear();
			}
			catch(Exception ex)
			{
                Logger.Instance.WriteLogInfo("ShowAnalyzePage 1", ex.ToString());
			}

            // The entry is appended last, so a count not greater than Page.Analyze means it is not
            // in the list yet, e.g. after SelectedMemberChanged removed it.
            if (_titleResult.Content == null || LeftNavigationList.Items.Count <= (int)Page.Analyze)
            {
                if (_titleResult.Content == null)
                {
                    _titleResult.Content = new AnalyzePage.AnalyzePage();
                }
                LeftNavigationList.Items.Add(_titleResult);
                LeftNavigationList.SelectedIndex = Page.Analyze;
                LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
            }
            else if (LeftNavigationList.SelectedIndex == (int)Page.Analyze)
            {
                MemberNavigationPanel.Visibility = Visibility.Visible;
                SelectedMemberChanged();
            }
            else
            {
                LeftNavigationList.SelectedIndex = (int)Page.Analyze;
                LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
            }
            // Selects the detail tab whose index equals Page.Member, whatever branch ran above.
            MemberDetail.MemberTabControl.SelectedIndex = (int)Page.Member;
        }

        /// <summary>
        /// Queued at Loaded priority, so it runs after pending layout and loading work. It opens
        /// settings, moves the navigation selection to 3 and selects settings item 1.
        /// </summary>
        public void ShowSettingViewWithNotConnectDeviceAlert()
        {
            Dispatcher.InvokeAsync(() =>
            {
                ShowSettingView();
                LeftNavigationList.SelectedIndex = 3;
                if (!(MainContent.Content is SettingView settingView)) return;
                settingView.ItemListBox.SelectedIndex = 1;
            }, DispatcherPriority.Loaded);
        }

        /// <summary>
        /// Same as the device variant but selects settings item 2.
        /// </summary>
        public void ShowSettingViewWithDatabaseConnectAlert()
        {
            Dispatcher.InvokeAsync(() =>
            {
                ShowSettingView();
                LeftNavigationList.SelectedIndex = 3;
                if (!(MainContent.Content is SettingView settingView)) return;
                settingView.ItemListBox.SelectedIndex = 2;
            }, DispatcherPriority.Loaded);
        }

        /// <summary>
        /// A fresh SettingView is created on every call, so no settings page state is kept between
        /// visits.
        /// </summary>
        public void ShowSettingView()
        {
            MemberNavigationPanel.Visibility = Visibility.Hidden;
            ProfilePopup.IsOpen = false;
            SetSearchtextEmpty();
            MainContent.Content = new SettingView();
        }

        public void ShowCenterViewDialog()
        {
            ShowCenterViewDialog(false);
        }
        /// <summary>
        /// Opens the centre dialog filled from the account. The external modes use the variant with
        /// URL and credential fields. IsFirstRun shows it modeless and leaves this window disabled;
        /// otherwise it is modal, the window is disabled only while it is open, and a flagged
        /// result sheet is reloaded afterwards.
        /// </summary>
        public void ShowCenterViewDialog(bool IsFirstRun)
        {
            ProfilePopup.IsOpen = false;

            Window tmpCenterView;
            CenterJoinViewModel viewModel;
            if (Settings.Default.IsExternalEgymMode == 1 || Settings.Default.IsExternalEgym20Mode == 1 || Settings.Default.IsExternalMilonMode == 1)
            {
                tmpCenterView = new CenterViewEgym
                {
                    Center = _account,
                    ParentWindow = this
                };
                viewModel = tmpCenterView.DataContext as CenterJoinViewModel;
                // When the dialog's DataContext is not a CenterJoinViewModel, the method returns
                // without showing anything.
                if (viewModel == null) return;

                viewModel.CenterEgymURL = _account.CenterEgymURL;
                viewModel.CenterBasicAuth = _account.CenterBasicAuth;
            }
            else
            {
                tmpCenterView = new CenterView
                {
                    Center = _account,
                    ParentWindow = this
                };
                viewModel = tmpCenterView.DataContext as CenterJoinViewModel;
                if (viewModel == null) return;
            }

            viewModel.CenterId = _account.CenterId;
            viewModel.CenterName = _account.CenterName;
            viewModel.CenterAddress = _account.CenterAddress;
            viewModel.CenterAddressExtra = _account.CenterAddressEtc;
            viewModel.CenterPhoneNumber = _account.CenterPhone;
            if (!string.IsNullOrEmpty(_account.CenterEmail))
            {
                // The e-mail is shown as two fields: the text before the first '@' and the text
                // after it up to any further '@'.
                var email = _account.CenterEmail.Split('@');
                viewModel.CenterEmailAccount = email[0];
                viewModel.CenterEmailDomain = email[1];
            }

            if (!string.IsNullOrEmpty(Settings.Default.CenterLogoPath))
            {
                viewModel.CenterLogoPath = Settings.Default.CenterLogoPath;
                viewModel.CenterLogoFilename = Path.GetFileName(Settings.Default.CenterLogoPath);
                // True exactly when the logo file name is empty, so the placeholder text shows
                // only when there is no file name.
                viewModel.CenterLogoViewText = !(!viewModel.CenterLogoFilename.Equals(string.Empty) && viewModel.CenterLogoFilename != null);
            }

            if (!IsFirstRun)
            {
                IsReloadResultSheet = false;

                // The window is disabled during the modal dialog. Exceptions from ShowDialog are
                // swallowed, so IsEnabled is always set back to true.
                IsEnabled = false;
                try
                {
                    tmpCenterView.ShowDialog();
                }
                catch { }
                IsEnabled = true;
                if (IsReloadResultSheet)
                {
                    try
                    {
                        AnalyzePage.AnalyzePage analyzePage = _titleResult.Content as AnalyzePage.AnalyzePage;
                        if (analyzePage != null)
                        {
                            analyzePage.IsReloadResultSheet = true;

                            if (MainContent.Content is AnalyzePage.AnalyzePage)
                            {
                                MemberDetail.ActivityListBox_SelectionChanged(this.MemberDetail.ActivityListBox, null);
                            }
                        }
                    }
                    finally
                    {
                        IsReloadResultSheet = false;
                    }
                }
            }
            else
            {
                // The modeless first-run dialog leaves this window disabled, and this method does
                // not enable it again.
                tmpCenterView.Show();
                IsEnabled = false;
            }
        }

        /// <summary>
        /// Reloads the analyze view for SelectedMember. It falls back to PreSelectedMember, or goes
        /// Home if neither has an id, and then asks the server for the member's activities. REST
        /// callbacks can arrive off the UI thread, so each UI change goes through
        /// Dispatcher.Invoke. An empty history removes the analyze entry and returns Home.
        /// Otherwise the first activity's full analysis and the activity list are loaded. NotFound
        /// returns Home, and other failures show the connection error page.
        /// </summary>
        public void SelectedMemberChanged()
        {
            if (SelectedMember == null || SelectedMember.MemberId == null)
            {
                if (PreSelectedMember != null && PreSelectedMember.MemberId != null)
                {
                    SelectedMember = PreSelectedMember;
                }
                else
                {
                    LeftNavigationList.SelectedIndex = 0;
                    LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
                    return;
                }
            } 
            try
            {
                var _restClient = ((App)Application.Current).BraledorRestClient;
                _restClient.Analysis.Activities(SelectedMember.MemberId, null, (response, handle) =>
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var activities = response.Data;
                        gGLOBAL_VAR.Set_FirstLoadToDatabase(false);
                        Logger.Instance.WriteLogInfo("SelectedMemberChanged", "HttpStatusCode.OK/ ActivityList.Count:" + activities.ActivityList.Count.ToString());
                        // A member with no measurements cannot be shown, so the analyze entry is
                        // removed and a member list reload requested before routing back to Home.
                        if (activities.ActivityList.Count <= 0)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                Logger.Instance.WriteLogInfo("SelectedMemberChanged", "<== 0");
                                try
                                {
                                    IsReloadMemberList = true;
                                    LeftNavigationList.Items.RemoveAt(Page.Analyze);
                                }
                                catch
                                {
                                    Logger.Instance.WriteLogInfo("SelectedMemberChanged", "<== 0 Error");
                                }
                                Logger.Instance.WriteLogInfo("SelectedMemberChanged", "<== 1");
                                LeftNavigationList.SelectedIndex = Page.Home;
                                Logger.Instance.WriteLogInfo("SelectedMemberChanged", "<== 2");
                                LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
                                Logger.Instance.WriteLogInfo("SelectedMemberChanged", "<== 3");
                            });
                            return;
                        }

                        // Loads the full analysis of the first activity in a separate request. Its
                        // callback fills MemberDetail.Analysis independently of the list built
                        // below.
                        _restClient.Analysis.Find(SelectedMember.MemberId, activities.ActivityList.First().StdDate, (restResponse, asyncHandle) =>
                        {
                            if (restResponse.StatusCode == HttpStatusCode.OK)
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    try
                                    {
                                        var analysis = restResponse.Data;
                                        MemberDetail.Analysis = analysis;
                                        // Value throws when the analysis has no weight; the catch
                                        // logs it and leaves the error page as it was.
                                        SelectedMember.Weight = analysis.Weight.Value;
                                        ConnectErrorPage.Visibility = Visibility.Hidden;
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Instance.WriteLogInfo("SelectedMemberChanged", ex.ToString());
                                    }
                                });
                            }
                            else
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    ConnectErrorPage.Visibility = Visibility.Visible;
                                });
                            }
                        });

                        Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                // The flag is raised while the list is rebuilt and lowered in the
                                // next Invoke, just before the first entry is selected.
                                MemberDetail.SelectedIndexNotUse = true;
                                ConnectErrorPage.Visibility = Visibility.Hidden;
                                MemberDetail.Analyses = activities.ActivityList.Select(a => a.StdDate).ToList();
                                MemberDetail.Member = _restClient.Member.Find(SelectedMember.MemberId).Data;
                                MemberDetail.Activities.Clear();
                                foreach (var activity in activities.ActivityList)
                                {
                                    try
                                    {
                                        // Analysis dates are stored as yyyyMMddHHmm; a value that
                                        // does not parse leaves DateTime.MinValue.
                                        DateTime.TryParseExact(activity.AnalysisDate, "yyyyMMddHHmm",
                                        CultureInfo.InvariantCulture,
                                        DateTimeStyles.AssumeLocal, out var dateAnalyze);

                                        // Each value is converted from the record's own unit to
                                        // the display unit, printed with the current culture,
                                        // parsed back and shown with one decimal, e.g. 23.456
                                        // becomes "23.5". A row that fails any step is logged and
                                        // left out.
                                        var isKgLb = activity.IsKgLb;
                                        string bodyFatMass = Common
                                            .ConvertKgLb(activity.BodyFatMass, isKgLb, Settings.Default.Unit).ToString(
                                                CultureInfo.CurrentCulture);

                                        string muscleMass = Common
                                            .ConvertKgLb(activity.MuscleMass, isKgLb, Settings.Default.Unit).ToString(
                                                CultureInfo.CurrentCulture);
                                        string weightValue = Common
                                            .ConvertKgLb(activity.Weight, isKgLb, Settings.Default.Unit).ToString(
                                                CultureInfo.CurrentCulture);

                                        MemberDetail.Activities.Add(new MemberActivityViewModel
                                        {
                                            IsSelected = true,
                                            AnalysisID = activity.StdDate,
                                            BodyFatPercent = string.Format("{0:##0.0}", float.Parse(bodyFatMass)),
                                            DateAnalyze = Common.GetDateFormatFromLang(dateAnalyze, string.Empty,
                                                Settings.Default.LanguageTag, false),
                                            MuscleMassPercent = string.Format("{0:##0.0}", float.Parse(muscleMass)),
                                            Weight = string.Format("{0:##0.0}", float.Parse(weightValue))
                                        });
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Instance.WriteLogInfo(
                                            "SelectedMemberChanged MemberDetail.Activities.Add(new MemberActivityViewModel)",
                                            ex.ToString());
                                    }
                                }

                                // Join dates use yyyyMMddHHmmss. The join row is appended after
                                // all measurements, unselected and with its data columns
                                // collapsed.
                                DateTime.TryParseExact(activities.JoinDate, "yyyyMMddHHmmss",
                                    CultureInfo.InvariantCulture,
                                    DateTimeStyles.AssumeLocal, out var dateJoin);

                                MemberDetail.Activities.Add(new MemberActivityViewModel
                                {
                                    IsSelected = false,
                                    DateAnalyze = Common.GetDateFormatFromLang(dateJoin, string.Empty,
                                        Settings.Default.LanguageTag, false),
                                    DataVisibility = Visibility.Collapsed,
                                    Title = Properties.Resources.MemberJoin
                                });
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.WriteLogInfo("SelectedMemberChanged Dispatcher.Invoke",
                                    ex.ToString());
                            }
                        });

                        // Runs after the list is complete; index 0 is the first measurement added.
                        Dispatcher.Invoke(() =>
                        {
                            MemberDetail.SelectedIndexNotUse = false; 
                            MemberDetail.ActivityListBox.SelectedIndex = 0;
                        });
                    }
                    else if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        // NotFound means the member no longer exists, so the view returns Home
                        // with both panels hidden.
                        Dispatcher.Invoke(() =>
                        {
                            LeftNavigationList.SelectedIndex = 0;
                            MemberNavigationPanel.Visibility = Visibility.Hidden;
                            ConnectErrorPage.Visibility = Visibility.Hidden;
                            LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
                        });
                        Logger.Instance.WriteLogInfo("SelectedMemberChanged", "HttpStatusCode.NotFound");
                    }
                    else
                    {
                        Dispatcher.Invoke(() =>
                        {
                            ConnectErrorPage.Visibility = Visibility.Visible;
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("SelectedMemberChanged", ex.ToString());
            }
        }

        public void NextMember()
        {
        }

        public void PreviousMember()
        {
        }

        /// <summary>
        /// Decides whether measurement can start. With search results shown, at least one must be
        /// checked. On Home outside settings, at least one home row must be checked. On Analyze it
        /// is always allowed, and elsewhere never. The second block then forces false whenever the
        /// serial link is down.
        /// </summary>
        public void SetPlayAnalyzeButtonIsEnable()
        {
            try
            {
                if (SearchControl.IsVisible)
                {
                    PlayAnalyzeButton.IsEnable = (SearchControl.GetCheckedItemList().Count > 0 ? true : false);
                }
                else if (LeftNavigationList.SelectedIndex == (int)Page.Home)
                {
                    if (MainContent.Content is SettingView)
                    {
                        PlayAnalyzeButton.IsEnable = false;
                    }
                    else
                    {
                        PlayAnalyzeButton.IsEnable = (MainPageContent.GetCheckedItemList().Count > 0 ? true : false);
                    }
                }
                else if (LeftNavigationList.SelectedIndex == (int)Page.Analyze)
                {
                    PlayAnalyzeButton.IsEnable = true;
                }
                else
                {
                    PlayAnalyzeButton.IsEnable = false;
                }
            }
            catch(Exception ex)
            {
                Logger.Instance.WriteLogInfo("SetPlayAnalyzeButtonIsEnable 1", ex.ToString());
            }

            try
            { 
                if(((App)Application.Current).SerialManager.IsConnected == false)
                {
                    PlayAnalyzeButton.IsEnable = false;
                }
            }
            catch(Exception ex)
            {
                Logger.Instance.WriteLogInfo("SetPlayAnalyzeButtonIsEnable 2", ex.ToString());
            }
        }

        /// <summary>
        /// Enables the button only when asked to and the serial link is up; passing false always
        /// disables it. Errors are logged and leave the previous state.
        /// </summary>
        public void SetPlayAnalyzeButtonIsEnableTrue(bool IsEnable)
        {       
            try
            {
                if(IsEnable == true)
                {
                    if(((App)Application.Current).SerialManager.IsConnected == false)
                    {
                        PlayAnalyzeButton.IsEnable = false;
                    }
                    else
                    {
                        PlayAnalyzeButton.IsEnable = true;
                    }
                }
                else
                {
                    PlayAnalyzeButton.IsEnable = false;
                }
            }
            catch(Exception ex)
            {
                Logger.Instance.WriteLogInfo("SetPlayAnalyzeButtonIsEnableTrue", ex.ToString());
            }
        }

        /// <summary>
        /// Opens the member dialog in one of three modes and, after it closes, refreshes what
        /// depends on it. The group list always starts with the manual input entry, followed by the
        /// centre's groups when the server answers OK. A null member opens an empty form, bIsNew
        /// opens a prefilled new-member form, and any other member opens the edit form without
        /// next, save or measure controls.
        /// </summary>
        public void MemberViewDialog(Member member = null, bool bIsNew = false)
        {
            BraledorApi client = ((App)Application.Current).BraledorRestClient;
            List<string> groups = new List<string>();
            groups.Add(Properties.Resources.ManualInput);
            var resPostCenterGroup = client.Center.Groups(Account.CenterId);
            if (resPostCenterGroup.StatusCode == HttpStatusCode.OK)
            {
                // The response body is a JSON array of group names, deserialised with RestSharp's
                // JsonDeserializer.
                List<string> rGroups = new JsonDeserializer().Deserialize<List<string>>(resPostCenterGroup);
                groups.AddRange(rGroups);
            }

            var memberView = new MemberView
            {
                CurrentMemberInfo = member,
                Groups = groups,
                ParentWindow = this
            };
            if (member == null)
            {
                memberView.MemberViewOkStackPanel.Visibility = Visibility.Hidden;
            }
            else if (bIsNew)
            {
                memberView.MemberViewOkStackPanel.Visibility = Visibility.Hidden;
                memberView.Member = member;
                (memberView.DataContext as MemberInfoViewModel)?.Initailze(member);
            }
            else
            {
                memberView.MemberViewNextStackPanel.Visibility = Visibility.Hidden;
                memberView.MemberViewSaveStackPanel.Visibility = Visibility.Hidden;
                memberView.MeasureButton.Visibility = Visibility.Hidden;
                memberView.Member = member;
                (memberView.DataContext as MemberInfoViewModel)?.Initailze(member);
            }

            // Reset before the modal dialog, so only a reload requested while the dialog was open
            // triggers the refresh below.
            IsReloadResultSheet = false;
            IsEnabled = false;
            memberView.ShowDialog();
            IsEnabled = true;
            if (IsReloadResultSheet)
            {
                try
                {
                    AnalyzePage.AnalyzePage analyzePage = _titleResult.Content as AnalyzePage.AnalyzePage;
                    // The result sheet is reloaded only when the analyze page is on tab 2.
                    // Otherwise an open search is re-run so edited members show up.
                    if (analyzePage != null && (analyzePage.AnalyzePageTabMenu as TabControl).SelectedIndex == 2)
                    {
                        analyzePage.IsReloadResultSheet = true;

                        if (MainContent.Content is AnalyzePage.AnalyzePage)
                        {
                            MemberDetail.ActivityListBox_SelectionChanged(this.MemberDetail.ActivityListBox, null);
                        }
                    }
                    else if (SearchControl.IsVisible)
                    {
                        resetSearchControlMember();
                    }
                }
                finally
                {
                    IsReloadResultSheet = false;
                }
            }
        }

        /// <summary>
        /// Makes sure the home page is the content, optionally re-reads members, and shows the
        /// empty message when the page holds no rows. This method only ever shows that message; it
        /// never hides it.
        /// </summary>
        public void SetMainPageReload(bool readMember = true)
        {
            var mainPage = MainContent.Content as MainPage.MainPage;
            if (mainPage == null)
            {
                mainPage = new MainPage.MainPage();
                MainContent.Content = mainPage;
            }

            if (readMember)
                mainPage.ReadMember(false);

            Dispatcher.Invoke(() =>
            {
				try
				{ 
                    if (mainPage.MainPageViewModel.CurrentCount <= 0)
                    {
                        mainPage.MemberEmptyMessege.Visibility = Visibility.Visible;
                        mainPage.MemberListGrid.Visibility = Visibility.Hidden;
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// Clears the search, routes Home through the handler, and then reloads the member list
        /// once more, so the list is re-read even when the handler skipped its own reload.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            SetSearchtextEmpty();
            LeftNavigationList.SelectedIndex = 0;
            LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
            SetMainPageReload();
        }

        /// <summary>
        /// Opens the profile popup once and fills its model from the account, taking the logo from
        /// settings. A model of another type leaves the popup open but unfilled.
        /// </summary>
        private void CenterProfileOnClick(object sender, RoutedEventArgs e)
        {
            if (ProfileOpened) 
                return;
            ProfileOpened = true;
            ProfilePopup.IsOpen = true;

            if (!(ProfileView.DataContext is ProfileViewModel model)) return;
            model.CenterName = _account.CenterName;
            model.CenterEmail = _account.CenterEmail;
            model.CenterLogoImgSrc = Settings.Default.CenterLogoPath;
        }

        private void ProfilePopup_OnClosed(object sender, EventArgs e)
        {
            ProfileOpened = false;
        }

        /// <summary>
        /// Closing, laying out and reopening makes an open drop-down redraw with the current items;
        /// a closed drop-down stays closed.
        /// </summary>
        private void SearchDropdownRedraw()
        {
            if (SearchComboBox.IsDropDownOpen)
            {
                // Close and re-open the combobox
                SearchComboBox.IsDropDownOpen = false;
                SearchComboBox.UpdateLayout();
                SearchComboBox.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// Re-runs the search with the text of the combobox's inner editable TextBox and closes the
        /// drop-down. On the analyze page the member panel is visible only while that text is
        /// empty, and a non-empty text reinitialises the search results.
        /// </summary>
        private void resetSearchControlMember()
        {
            // FindVisualChild returns the first TextBox in the combobox template; before the
            // template is applied there is none, and nothing happens.
            var searchBox = FindVisualChild<TextBox>(SearchComboBox);
            if (searchBox != null)
            {
                SearchComboBox.Text = searchBox.Text;
                SearchTextChanged(searchBox.Text);

                if (searchBox.Text.Equals(string.Empty))
                {
                    SearchComboBox.IsDropDownOpen = false;
                }
                else
                {
                    SearchComboBox.IsDropDownOpen = false;
                }

                if (IsAnalysisPage())
                {
                    MemberNavigationPanel.Visibility = searchBox.Text.Equals(string.Empty) ? Visibility.Visible : Visibility.Collapsed;
                    SearchDropdownRedraw();
                }

                if (!NuGet.EnumerableExtensions.IsEmpty(SearchComboBox.Text))
                {
                    SearchControl.InitMembers();
                }
            }
        }

        /// <summary>
        /// Resets the shared progress dialog for a new run: title, maximum, value 0, percentage "0"
        /// and a visible cancel button.
        /// </summary>
        private void InitProgressBar(string title, int nMaxValue)
        {
            _downloadProgressBar.TiTleTextBlock.Text = title;
            _downloadProgressBar.ProgressBar.Maximum = nMaxValue;

            _downloadProgressBar.ProgressTitleTextBlock.Text = title + " (";
            _downloadProgressBar.ProgressBar.Value = 0;
            _downloadProgressBar.ProgressPercentage.Text = "0";
            _downloadProgressBar.SetCancelButtonView(true);
        }

        /// <summary>
        /// The percentage uses the bar's double Maximum and is truncated, e.g. value 3 of 8 gives
        /// 37. The UI update is a synchronous Invoke at Background priority.
        /// </summary>
        private void UpdateProgressBar(int barValue)
        {
            int percentage = (int)((barValue / _downloadProgressBar.ProgressBar.Maximum) * 100);

            Dispatcher.Invoke(() =>
            {
                _downloadProgressBar.ProgressBar.Value = barValue;
                _downloadProgressBar.ProgressPercentage.Text = $"{percentage}";
            }, DispatcherPriority.Background);
        }

        /// <summary>
        /// Three-second poll that drives the CSV import. State 1, set by WndProc on a volume
        /// arrival, moves to 2 at once so later ticks do not prompt again while the dialog is
        /// awaited. It then looks for import files and either prompts or falls back to 0. In state
        /// 0, any leftover single-file path is cleared and the timer is kept running. In state 2 it
        /// waits for the import handler or a volume removal to reset the state.
        /// </summary>
        private async void resetSearchControlBCAData_Tick(object sender, EventArgs e)
        {
            try
            {
                // Only writes the RFID port state to the console; it has no effect on the import.
                if(gGLOBAL_VAR.Get_RfidPortOpen() == true)
                {
                    Console.WriteLine("======================= RFID OPEN, port no : ");
                }
                else
                {
                    Console.WriteLine("======================= RFID close");
                }

                if (nBcaDataRead == 1)
                {
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@@@@@@@@ # 1 nBcaDataRead : ", nBcaDataRead.ToString());
                    nBcaDataRead = 2;
                    string[] arsFileName;
                    // An explicit file in sBcaDataReadFile takes precedence over scanning
                    // removable drives.
                    if(sBcaDataReadFile.Equals(string.Empty))
                    { 
                        arsFileName = GetBCADataDrive();
                    }
                    else
                    { 
                        arsFileName = new string[1];
                        arsFileName[0] = sBcaDataReadFile;
                    }

                    if (arsFileName.Length > 0)
                    {
                        // All three branches show the same prompt with OK carrying "IMPORT"; the
                        // closing handler only checks that the parameter is not "Cancel".
                        if (((App)Application.Current).IsBraledorManagerPlus == 0)
                        {
                            if (((App)Application.Current).BraledorWindowController.CheckAuthenticationKey())
                            {
                                var alert = new Alert(Properties.Resources.Import, string.Format(Properties.Resources.ImportMessage, arsFileName[0]));
                                alert.ButtonOkEnable(true);
                                alert.btnOK.CommandParameter = "IMPORT";
                                alert.ButtonCancelEnable(true);

                                await DialogHost.Show(alert, "RootDialog", DialogClosingEventHandler);
                            }
                            else
                            {
                                var alert = new Alert(Properties.Resources.Import, string.Format(Properties.Resources.ImportMessage, arsFileName[0]));
                                alert.ButtonOkEnable(true);
                                alert.btnOK.CommandParameter = "IMPORT";
                                alert.ButtonCancelEnable(true);

                                await DialogHost.Show(alert, "RootDialog", DialogClosingEventHandler);
                            }
                        }
                        else
                        {
                            var alert = new Alert(Properties.Resources.Import, string.Format(Properties.Resources.ImportMessage, arsFileName[0]));
                            alert.ButtonOkEnable(true);
                            alert.btnOK.CommandParameter = "IMPORT";
                            alert.ButtonCancelEnable(true);
                            await DialogHost.Show(alert, "RootDialog", DialogClosingEventHandler);
                        }
                    }
                    else
                    {
                        Logger.Instance.WriteLogInfo("@@@@@@@@@@@@@@@@@@ # 2 nBcaDataRead : ", nBcaDataRead.ToString());
                        // Nothing to import, so the state goes back to idle.
                        nBcaDataRead = 0;
                        IsInterfaceFileNotCreate = false;
                    }
                }
                else if (nBcaDataRead == 0)
                {
                    sBcaDataReadFile = string.Empty;
                    if (!_searchBCADataInputTimer.IsEnabled)
                    {
                        _searchBCADataInputTimer.Start();
                    }
                }
            } catch(Exception ex)
            {
                Logger.Instance.WriteLogInfo("resetSearchControlBCAData_Tick", ex.ToString());
            }
        }

        /// <summary>
        /// Runs when the import prompt closes. Any parameter other than "Cancel" starts the import.
        /// A null or "Cancel" parameter returns at once and leaves nBcaDataRead at 2 until the
        /// volume is removed, so no new prompt appears for that volume. The import takes a database
        /// restore point and a file copy, feeds every row of every file to the controller as a
        /// measurement, and then commits, reports a failure or restores.
        /// </summary>
        private async void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            int lResult = 0;

            string[] arsFileName = new string[0];
            string[] arsData = new string[0];

            if (eventArgs.Parameter != null)
            {
                if (!eventArgs.Parameter.ToString().Equals("Cancel"))
                {
                    BraledorWindow window = Window.GetWindow(this) as BraledorWindow;
                    BraledorApi _restClient = ((App)Application.Current).BraledorRestClient;
                    // The prompt is closed so the progress dialog can take the root dialog host.
                    window.RootDialogHost.IsOpen = false;

                    ((App)Application.Current).DatabaseRevertBackup();
                    // Besides the restore point, the database file is copied into BackupPath with
                    // a yyyyMMddHHmm suffix. A failed copy is logged and the import continues.
                    try
                    {
                        DateTime msg = DateTime.Now;
                        Directory.CreateDirectory(Settings.Default.BackupPath);
                        File.Copy(@Settings.Default.LocalAppDataPath + "\\BRALEDORDB.FDB", @Settings.Default.BackupPath + "\\BRALEDORDB_" + msg.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture) + ".FDB");
                    }
                    catch (Exception exBackup)
                    {
                        Logger.Instance.WriteLogInfo("DialogClosingEventHandler Backup", exBackup.ToString());
                    }
                    
                    { 
                        try
                        {
                            IsBCAImport = false;
                            if(sBcaDataReadFile.Equals(string.Empty))
                            { 
                                arsFileName = GetBCADataDrive();
                            }
                            else
                            { 
                                arsFileName = new string[1];
                                arsFileName[0] = sBcaDataReadFile;
                            }

                            // The bar first counts files; each file then resets it to its own row
                            // count below.
                            InitProgressBar(Properties.Resources.Import + "  (0/" + arsFileName.Length + ")", arsFileName.Length);
                            await DialogHost.Show(_downloadProgressBar, "RootDialog");

                            // No files at all is recorded as failure code 1 and stops the import.
                            if (arsFileName.Length == 0)
                            {
                                gGLOBAL_VAR.Set_interfaceFileFlag(false);

                                _BCAFileName = string.Empty;

                                IsBCAImport = true;
                                lResult = 1;
                            }
                        }
                        catch(Exception ex)
                        {
                            Logger.Instance.WriteLogInfo("arsFileName GetBCADataDrive()", ex.ToString());
                            gGLOBAL_VAR.Set_interfaceFileFlag(false);
                        }
                        for (int j = 0; j < arsFileName.Length; j++)
                        {
                            _BCAFileName = arsFileName[j];
                            try
                            {
                                arsData = GetBCADataFileData(arsFileName[j]);
                            }
                            catch(Exception ex)
                            {
                                Logger.Instance.WriteLogInfo("GetBCADataFileData(arsFileName[j])", ex.ToString());
                                gGLOBAL_VAR.Set_interfaceFileFlag(false);
                            }
                            InitProgressBar(Properties.Resources.Import + "  (" + (j + 1) + "/" + arsFileName.Length + ")", arsData.Length);

                            // A file that no longer exists is recorded as failure 1, and its rows
                            // are skipped.
                            if (!File.Exists(_BCAFileName))
                            {
                                _BCAFileName = string.Empty;
                                IsBCAImport = true;
                                lResult = 1;
                                gGLOBAL_VAR.Set_interfaceFileFlag(false);
                            }

                            if (_BCAFileName != string.Empty)
                            {
                                Member member = new Member();
                                
                                bool bIsAge = false;
                                // The Age setting "AgeFull" makes GetMemberAgeToBirthday run with
                                // false; any other setting passes true.
                                if (Settings.Default.Age.Equals("AgeFull"))
                                {
                                    bIsAge = false;
                                }
                                else
                                { 
                                    bIsAge = true;
                                }

                                
                                if (!window.RootDialogHost.IsOpen)
                                {
                                    window.RootDialogHost.IsOpen = true;
                                }

                                // The file is read a second time here, and this result is what the
                                // rows below use.
                                arsData = GetBCADataFileData(_BCAFileName);

                                int nUnit = Settings.Default.Unit;
                                bool bErrorUnit = false;
                                
                                try
                                { 
                                    // Every row except the last is checked in column 410. A value
                                    // above 3, or one whose parity differs from the display unit,
                                    // aborts the file with failure code 2. E.g. with Unit 0, a
                                    // value of 1 gives 1 % 2 = 1 and fails, while a value of 2
                                    // passes. Rows where the column is not a number are not
                                    // checked.
                                    for (int i = 0; i < arsData.Length - 1; i++)
                                    {
                                        if (int.TryParse(arsData[i].Split(',')[410], out nUnit))
                                        {
                                            if ((nUnit > 3) || ((nUnit % 2) != Settings.Default.Unit))
                                            {
                                                bErrorUnit = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (bErrorUnit == true)
                                    {
                                        Logger.Instance.WriteLogInfo("DialogClosingEventHandler Error", "if (!(arsData[arsData.Length - 1].Split(',')[UnitIndex].Equals(Unit.ToString())))");
                                        IsBCAImport = true;
                                        lResult = 2;
                                        arsData = new string[0];
                                    }
                                }
                                catch (Exception exUnit)
                                {
                                    Logger.Instance.WriteLogInfo("DialogClosingEventHandler Error", exUnit.ToString());
                                    IsBCAImport = true;
                                    lResult = 1;
                                    arsData = new string[0];
                                    gGLOBAL_VAR.Set_interfaceFileFlag(false);
                                }

                                // Each row becomes one measurement. '*' is replaced with spaces
                                // and the row is split on commas. Column 3 is the member id and
                                // column 410 modulo 2 the unit. Column 477, when present and valid
                                // as yyyyMMdd, is the birthday; otherwise the birthday is derived
                                // from the age in column 5.
                                for (int i = 0; i < arsData.Length; i++)
                                {
                                    UpdateProgressBar(i + 1);
                                    try
                                    {
                                        arsData[i] = arsData[i].Replace("*", " ");
                                        var tmpsTemp = arsData[i].Split(',');

                                        member = _restClient.Member.Find(string.Empty, tmpsTemp[3].Trim()).Data;

                                        nUnit = int.Parse(tmpsTemp[410]) % 2;

                                        DateTime dtConvertBirthday;
                                        string sBirthday = string.Empty;
                                        if (tmpsTemp.Length > 477)
                                        {
                                            if (DateTime.TryParseExact(tmpsTemp[477].Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtConvertBirthday))
                                            {
                                                sBirthday = tmpsTemp[477].Trim();
                                            }
                                            else
                                            {
                                                sBirthday = Common.GetMemberAgeToBirthday(Int32.Parse(tmpsTemp[5]), "0101", bIsAge);
                                            }
                                        }
                                        else
                                        {
                                            sBirthday = Common.GetMemberAgeToBirthday(Int32.Parse(tmpsTemp[5]), "0101", bIsAge);
                                        }

                                        // Unknown ids create a member with a placeholder name.
                                        // Columns 6 and 7 hold height and weight in tenths, e.g.
                                        // "1755" becomes 175.5.
                                        if (member == null)
                                        {
                                            member = new Member
                                            {
                                                IdNumber = tmpsTemp[3].Trim(),
                                                Name = Properties.Resources.NoName,
                                                Birthday = sBirthday,
                                                Sex = (tmpsTemp[4]),
                                                Height = decimal.Parse(tmpsTemp[6]) / 10,
                                                GroupName = string.Empty,
                                                Email = string.Empty,
                                                Phone = string.Empty,
                                                StandardWeight = 0,
                                                Weight = decimal.Parse(tmpsTemp[7]) / 10,
                                                GoalWeight = 0,
                                                GoalDate = string.Empty,
                                                Priority = "0",
                                                JoinDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                                UpdateDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                                IsKgLb = nUnit.ToString()
                                            };
                                            string memberId = BCADataAddMember(member, nUnit);
                                            member.MemberId = memberId;
                                        }

                                        // The raw row is wrapped as STX, its ASCII bytes, ETX and
                                        // a trailing zero, and this frame is handed to
                                        // MeasureCompleted.
                                        List<byte> list = new List<byte> { Common.STX };
                                        list.AddRange(Encoding.ASCII.GetBytes(arsData[i]));
                                        list.Add(Common.ETX);
                                        list.Add(0);

                                        var device = ((App)Application.Current).BraledorWindowController;
                                        // The member is made current and the interface-file flag
                                        // raised before the row is submitted with false as the
                                        // second argument.
                                        device?.SetCurrentMember(member);// 인터페이스 파일에 의헤서 자동 실행됨.
                                        gGLOBAL_VAR.Set_interfaceFileFlag(true);

                                        device?.MeasureCompleted(list.ToArray(), false);
                                        // A stop request raised while a row was processed ends
                                        // this file's loop; the outer loop checks the flag again
                                        // below.
                                        if(IsBCAImport == true)
                                        {
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Instance.WriteLogInfo("DialogClosingEventHandler", ex.ToString());
                                        gGLOBAL_VAR.Set_interfaceFileFlag(false);
                                    }
                                }
                            }

                            _BCAFileName = string.Empty;
                            if (IsBCAImport == true)
                            {
                                break;
                            }
                        }
                    }
                    
                    // A run that was never stopped shows the completion alert and commits the
                    // restore point.
                    if (IsBCAImport == false)
                    {
                        if (window.RootDialogHost.IsOpen)
                        {
                            window.RootDialogHost.IsOpen = false;
                        }
                        var alert = new Alert
                        {
                            Title = { Text = Properties.Resources.Import },
                            Message = { Text = Properties.Resources.MessageImportComplete }
                        };

                        await DialogHost.Show(alert, "RootDialog");

                        ((App)Application.Current).DatabaseRevertCommit();
                        gGLOBAL_VAR.Set_interfaceFileFlag(false);
                    }
                    else
                    {
                        // Code 1 (missing files or unreadable unit data) and code 2 (unit
                        // mismatch) only report the failure.
                        if (lResult == 1)
                        {
                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }
                            var alert = new Alert
                            {
                                Title = { Text = Properties.Resources.Import },
                                Message = { Text = Properties.Resources.DataSaveFailed }
                            };

                            await DialogHost.Show(alert, "RootDialog");

                            gGLOBAL_VAR.Set_interfaceFileFlag(false);
                        }
                        else if (lResult == 2)
                        {
                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }
                            var alert = new Alert
                            {
                                Title = { Text = Properties.Resources.Import },
                                Message = { Text = Properties.Resources.MessageDataSaveFailed }
                            };

                            await DialogHost.Show(alert, "RootDialog");

                            gGLOBAL_VAR.Set_interfaceFileFlag(false);
                        }
                        else
                        {
                            // Stopped without an error code counts as cancelled. The progress
                            // dialog is reused for the restore with a fixed maximum of 40,
                            // UpdateProgressBar is hooked to the App's update event only while
                            // DatabaseRevertRestore runs, and the dialog is closed afterwards.
                            _downloadProgressBar.TiTleTextBlock.Text = Properties.Resources.Cancel;
                            _downloadProgressBar.ProgressTitleTextBlock.Text = Properties.Resources.MessageImportCancel + " (";
                            _downloadProgressBar.ProgressBar.Maximum = 40;
                            _downloadProgressBar.ProgressBar.Value = 0;
                            _downloadProgressBar.ProgressPercentage.Text = "0";
                            _downloadProgressBar.SetCancelButtonView(false);

                            if (!window.RootDialogHost.IsOpen)
                            {
                                 window.RootDialogHost.IsOpen = true;
                            }

                            // UpdateProgressBar is first detached from the exporter's handler, so
                            // only the restore drives the bar.
                            ExcelExporter.Instance.UpdateHandler -= UpdateProgressBar;
                            ((App)Application.Current).UpdateHandler += UpdateProgressBar;

                            ((App)Application.Current).DatabaseRevertRestore((int)_downloadProgressBar.ProgressBar.Maximum);

                            ((App)Application.Current).UpdateHandler -= UpdateProgressBar;

                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }

                            gGLOBAL_VAR.Set_interfaceFileFlag(false);
                        }
                    }

                    try
                    {
                        Logger.Instance.WriteLogInfo("@@@@@@@@@@@@@@@@@@ # 3 nBcaDataRead : ", nBcaDataRead.ToString());
                        // Back to idle and Home, whatever the outcome.
                        nBcaDataRead = 0;
                        SetSearchtextEmpty();
                        LeftNavigationList.SelectedIndex = 0;
                        LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
                    }
                    catch 
                    {
                        gGLOBAL_VAR.Set_interfaceFileFlag(false);
                    }

                }
            }
        }

        /// <summary>
        /// Returns the BCAData*.csv files from the first removable drive that has any, searching
        /// only the drive's root. Drives that throw, for example because they are not ready, are
        /// skipped; no match gives an empty array.
        /// </summary>
        private string[] GetBCADataDrive()
        {
            string[] arsFileName = new string[] { };
            try
            {
                foreach(DriveInfo di in DriveInfo.GetDrives())
                {
                    if(di.DriveType == DriveType.Removable)
                    {
                        try
                        {
                            arsFileName = Directory.GetFiles(di.ToString(), "BCAData*.csv");
                            if(arsFileName.Length > 0)
                            {
                                break;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("GetBCADataDrive", ex.ToString());
            }

            return arsFileName;
        }

        /// <summary>
        /// Despite its name it decrypts: each line goes through Common.DESDecrypt with a fixed key,
        /// giving an array of the same length.
        /// </summary>
        private string[] GetEncrypt(string[] sSource)
        {
            string[] arsData = new string[sSource.Length];
            for (int i = 0; i < sSource.Length; i++)
            {
                arsData[i] = Common.DESDecrypt(sSource[i], "#$&*#$&*");
            }

            return arsData;
        }

        /// <summary>
        /// Reads an import file into lines; ".cont" files are decrypted line by line, other
        /// extensions are used as read. The file is first read as UTF-16. If its first line does
        /// not split into more than four fields by ';', ',' or '|', it is read again with
        /// Encoding.Default and tested again. E.g. "a;b;c;d;e" gives five fields and is accepted.
        /// An empty file, or one that fails both tests, yields an empty array.
        /// </summary>
        public string[] GetBCADataFileData(string sFileName)
        {
            string[] arsData = new string[] { };
            string[] arsTemp = new string[] { };
            bool bEncode = false;
            if (Path.GetExtension(sFileName).ToLower().Equals(".cont"))
            {
                bEncode = true;
            }
            else if (Path.GetExtension(sFileName).ToLower().Equals(".bp"))
            {
                bEncode = false;
            }
            else
            {
                bEncode = false;
            }

            Encoding encoding = Encoding.Unicode;
            arsTemp = File.ReadAllLines(sFileName, encoding);
            if (arsTemp.Length == 0)
            {
                return arsData;
            }
            if (bEncode == true)
            {
                arsTemp = GetEncrypt(arsTemp);
            }
            if (arsTemp[0].Split(';').Length > 4)
            {
                arsData = arsTemp;
            }
            else if (arsTemp[0].Split(',').Length > 4)
            {
                arsData = arsTemp;
            }
            else if (arsTemp[0].Split('|').Length > 4)
            {
                arsData = arsTemp;
            }
            else
            {
                arsTemp = File.ReadAllLines(sFileName, Encoding.Default);
                if (bEncode == true)
                {
                    arsTemp = GetEncrypt(arsTemp);
                }
                if (arsTemp[0].Split(';').Length > 4)
                {
                    arsData = arsTemp;
                }
                else if (arsTemp[0].Split(',').Length > 4)
                {
                    arsData = arsTemp;
                }
                else if (arsTemp[0].Split('|').Length > 4)
                {
                    arsData = arsTemp;
                }
            }

            return arsData;
        }

        /// <summary>
        /// Returns the first element in document order whose local name matches, ignoring
        /// namespaces; null when there is none.
        /// </summary>
        private XElement GetElement(XDocument doc, string elementName)
        {
            foreach (XNode node in doc.DescendantNodes())
            {
                if (node is XElement element)
                {
                    if (element.Name.LocalName.Equals(elementName))
                    {
                        return element;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Reduces an XML file to one line of the form "id|name|gender|birthday|height". Any
        /// missing element throws, and the method then returns an empty array.
        /// </summary>
        public string[] GetBCAXmlDataFileData(string sFileName)
        {            
            string[] arsData = new string[1];

            try
            {
                var doc = XDocument.Load(new MemoryStream(File.ReadAllBytes(sFileName)));

                arsData[0] /*ID*/ = GetElement(doc, "id").Value + "|" + GetElement(doc, "name").Value + "|" + GetElement(doc, "gender").Value + "|" + GetElement(doc, "birthday").Value + "|" + GetElement(doc, "height").Value;
            }
            catch (Exception)
            {
                arsData = new string[] { };
            }

            
            return arsData;
        }

        /// <summary>
        /// -1 means the unit is taken from settings.
        /// </summary>
        public string BCADataAddMember(Member member)
        {
            return BCADataAddMember(member, -1);
        }

        /// <summary>
        /// Creates the member on the server when no member has the same IdNumber, and returns the
        /// response body. For an existing member only the ja-JP build updates it and returns the
        /// update's body. Every other outcome returns an empty string. A successful call sets the
        /// member-list reload flag and increments MemberAutoIncreaseID.
        /// </summary>
        public string BCADataAddMember(Member member, int nUnit)
        {
            // Without a hosting window the method returns empty before changing the member.
            BraledorWindow window = Window.GetWindow(this) as BraledorWindow;
            if (window == null)
            {
                return string.Empty;
            }

            // JoinDate is set to today in yyyyMMdd on every call, including the update path where
            // it is not sent.
            member.JoinDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);

            if (nUnit < 0)
            {
                member.IsKgLb = Settings.Default.Unit.ToString();
            }
            else
            { 
                member.IsKgLb = nUnit.ToString();
            }

            BraledorApi _restClient = ((App)Application.Current).BraledorRestClient;
            var findMember = _restClient.Member.Find(string.Empty, member.IdNumber).Data;
            if(findMember == null)
            { 
                var res = _restClient.Member.Create(window.Account.CenterId,
                            new Dictionary<string, object>()
                            {
                                { "idNumber", member.IdNumber },
                                { "name", member.Name },
                                { "birthday", member.Birthday },
                                { "sex", member.Sex },
                                { "height", member.Height },
                                { "groupName", member.GroupName },
                                { "email", member.Email },
                                { "phone", member.Phone },
                                { "weight", member.Weight },
                                { "goalWeight", member.GoalWeight },
                                { "goalDate", member.GoalDate },
                                { "priority", member.Priority },
                                { "isKgLb", member.IsKgLb },

                                { "neis_hakyunyear", member.neis_hakyunyear },
                                { "neis_gwajungname", member.neis_gwajungname },
                                { "neis_gyeyualname", member.neis_gyeyualname },
                                { "neis_hakyun", member.neis_hakyun },
                                { "neis_hakgwaname", member.neis_hakgwaname },
                                { "neis_banname", member.neis_banname },
                                { "neis_bancode", member.neis_bancode },
                                { "neis_hakbunnumber", member.neis_hakbunnumber },
                                { "user_activity", member.user_activity},
                                { "ACCESSIONNUMBER", member.ACCESSIONNUMBER }
                    });

                if (res.StatusCode == HttpStatusCode.OK)
                {
                    IsReloadMemberList = true;
                    Properties.Settings.Default.MemberAutoIncreaseID++;
                    Properties.Settings.Default.Save();
                    return res.Content;
                }
            }
            else
            { 
                // 일본버전만 재측정처리
                if (Settings.Default.LanguageTag.Equals("ja-JP"))
                {
                    var updateRes = _restClient.Member.Update(findMember.MemberId,
                            new Dictionary<string, object>()
                            {
                                { "name", member.Name },
                                { "birthday", member.Birthday },
                                { "sex", member.Sex },
                                { "height", member.Height },
                                { "groupName", member.GroupName },
                                { "email", member.Email },
                                { "phone", member.Phone },
                                { "weight", member.Weight },
                                { "user_activity", member.user_activity}
                        });

                    if (updateRes.StatusCode == HttpStatusCode.OK)
                    {
                        IsReloadMemberList = true;
                        Properties.Settings.Default.MemberAutoIncreaseID++;
                        Properties.Settings.Default.Save();
                        return updateRes.Content;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Synchronously invokes an empty delegate at Background priority, so all queued work of
        /// higher priority, such as rendering and input, runs before it returns.
        /// </summary>
        public static void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of type TChild, checking each child
        /// before its own descendants; a null input or no match returns default.
        /// </summary>
        public static TChild FindVisualChild<TChild>(DependencyObject obj) where TChild : DependencyObject
        {
            if (obj == null) return default;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is TChild item) return item;

                var childOfChild = FindVisualChild<TChild>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return default;
        }

        #region Searching

        private void EditableTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Leaving Handled false lets the text change keep routing to outer handlers.
            e.Handled = false;
        }

        /// <summary>
        /// Shows or hides the search result control for the text and publishes the text through the
        /// shared DataHandler as a SearchTextModel. Empty or null text hides the control. The
        /// measure button is re-evaluated only in the branches that set visibility.
        /// </summary>
        public void SearchTextChanged(string searchString)
        {
            if (searchString == null || searchString.Equals(string.Empty))
            {
                SearchControl.Visibility = Visibility.Hidden;
                SetPlayAnalyzeButtonIsEnable();
            }
            else if (SearchControl.Visibility != Visibility.Visible)
            {
                SearchControl.Visibility = Visibility.Visible;
                SetPlayAnalyzeButtonIsEnable();
            }

            SearchTextModel textModel = new SearchTextModel
            {
                SearchStr = searchString
            };

            var searchTextViewModel = Application.Current.Resources["UserApplicationContext"] as ApplicationContext;
            if (searchTextViewModel != null)
            {
                // Only published when the "UserApplicationContext" resource is an
                // ApplicationContext.
                searchTextViewModel.DataHandlerInstance.OnUpdate(textModel);
            }
        }

        /// <summary>
        /// Closes the search and reloads home. SelectedIndex is set without running the navigation
        /// handler; SetMainPageReload does the member reload.
        /// </summary>
        private void SearchCloseButton_Click(object sender, RoutedEventArgs e)
        {
            SetSearchtextEmpty();
            LeftNavigationList.SelectedIndex = 0;
            if (IsAnalysisPage())
            {
                MemberNavigationPanel.Visibility = Visibility.Visible;
                SearchDropdownRedraw();
            }
            SetMainPageReload();
            SearchComboBox.IsDropDownOpen = false;
        }

        private void SearchComboBox_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void SearchComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A picked history entry becomes the search text, and the search is re-run with it.
            if (sender is ComboBox cmb)
            {
                if (cmb.SelectedItem is string selected)
                {
                    SearchTextChanged(selected);
                    if (IsAnalysisPage())
                    {
                        MemberNavigationPanel.Visibility = Visibility.Hidden;
                    }
                    SearchComboBox.IsDropDownOpen = false;
                    SearchComboBox.Text = selected;
                    resetSearchControlMember();
                }
            }
        }

        private void SearchComboBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetDropboxOpen();
        }

        private void EditableTextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetDropboxOpen();
        }

        private void SetDropboxOpen()
        {
            // Opens the drop-down only when there is at least one history entry.
            if (SearchComboBox.ItemsSource is IEnumerable<string> searchHistory && searchHistory.Any()) SearchComboBox.IsDropDownOpen = true;
        }

        private bool IsAnalysisPage()
        {
            if (LeftNavigationList.SelectedIndex == (int)Page.Analyze)
            {
                return true;
            }

            return false;
        }

        private void SetSearchtextEmpty()
        {
            // Clearing the text also hides the search control through SearchTextChanged.
            SearchComboBox.Text = string.Empty;
            SearchTextChanged(SearchComboBox.Text);
        }

        #endregion

        private void MagnifyIcon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            // The current machine code, if any, is saved as the last connected machine before the
            // user configuration is written and the window closes.
            if (!NuGet.EnumerableExtensions.IsEmpty(gGLOBAL_VAR.Get_MachineCode()))
            {
                Settings.Default.ConnectMachine = gGLOBAL_VAR.Get_MachineCode();
                Settings.Default.Save();
            }

            ManagerCommon.ConfigurationUserFile(0);
            Close();
        }

        private void OnMinimizeButtonClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void OnMaximizeButtonClick(object sender, RoutedEventArgs e)
        {
            // Toggles between normal and maximised and swaps the icon and tooltip; a minimised
            // state is left unchanged.
            if (WindowState == WindowState.Normal)
            {
                
                WindowMaximizeButtonIcon.Kind = PackIconKind.WindowRestore;
                WindowMaximizeButton.ToolTip = Properties.Resources.WindowRestore;
                WindowState = WindowState.Maximized;
            }
            else if (WindowState == WindowState.Maximized)
            {
                WindowMaximizeButtonIcon.Kind = PackIconKind.WindowMaximize;
                WindowMaximizeButton.ToolTip = Properties.Resources.WindowMaximize;
                WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Interrupts a running result sheet drawing and re-enables the controls it had disabled.
        /// It then opens the last settings item and clears the navigation selection.
        /// </summary>
        private void OnHelpButtonClick(object sender, RoutedEventArgs e)
        {
            var analyzePage = _titleResult.Content as AnalyzePage.AnalyzePage;
            if (analyzePage?.ResultSheetDrawThread != null)
            {
                analyzePage.ResultSheetDrawThread.Interrupt();
                LogoButton.IsEnabled = true;
                LeftNavigationList.IsEnabled = true;
                LoadingPanel.Visibility = Visibility.Hidden;
            }
            ShowSettingView();
            if (!(MainContent.Content is SettingView settingView)) return;
            settingView.ItemListBox.SelectedIndex = settingView.ItemListBox.Items.Count - 1;
            settingView.ItemListBox.ScrollIntoView(settingView.ItemListBox.SelectedItem);
            var leftNavigation = LeftNavigationList;
            if (leftNavigation != null) leftNavigation.SelectedIndex = -1;
        }

        #region Toolbar Hover Event Eidtor
        private void EditableTextBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Return re-runs the search with the typed text.
            if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Return))
            {
                resetSearchControlMember();
            }
        }
        #endregion

        private void SearchComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
            }
            else if (e.Key.Equals(Key.Return))
            {

            }
        }
        /// <summary>
        /// The tooltip text depends on the pointer's vertical position in the list: below 100 Home,
        /// below 204 member addition, below 308 measure start, below 414 device connection, below
        /// 500 result view. E.g. Y = 250 shows measure start. At 500 and beyond the previous text
        /// stays. The tooltip sits 10 pixels right of and below the pointer.
        /// </summary>
        private void ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            ListBoxToolTip.Placement = PlacementMode.Relative;
            ListBoxToolTip.HorizontalOffset = e.GetPosition((ListBox)sender).X + 10;
            ListBoxToolTip.VerticalOffset = e.GetPosition((ListBox)sender).Y + 10;

            var positionY = e.GetPosition((ListBox)sender).Y;
            if (positionY < 100)
            {
                ListBoxToolTip.Content = Properties.Resources.Home;
            }
            else if (positionY < 204)
            {
                ListBoxToolTip.Content = Properties.Resources.MemberAddition;
            }
            else if (positionY < 308)
            {
                ListBoxToolTip.Content = Properties.Resources.MeasureStart;
            }
            else if (positionY < 414)
            {
                ListBoxToolTip.Content = Properties.Resources.DeviceConnection;
            }
            else if (positionY < 500)
            {
                ListBoxToolTip.Content = Properties.Resources.MemberMesureResultView;
            }

            if (!ListBoxToolTip.IsOpen)
            {
                ListBoxToolTip.PlacementTarget = LeftNavigationList;
                ListBoxToolTip.IsOpen = true;
            }
        }

        private void ListBox_MouseLeave(object sender, MouseEventArgs e)
        {
            if (ListBoxToolTip.IsOpen)
            {
                ListBoxToolTip.IsOpen = false;
            }
        }
        private void MetroWindow_LocationChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the subtitle on each activation from the external mode or the assembly version,
        /// checks the library define, and appends " (ADMIN)" for the two admin values. Any
        /// exception is ignored.
        /// </summary>
        private void MetroWindow_Activated(object sender, EventArgs e)
        {
            try
            {
                string sVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                if (Braledor.Manager.Properties.Settings.Default.IsExternalEgymMode == 1)
                {
                    CenterSubModel.Text = "(EGYM)";
                }

                // This chain sets "(EGYM2)", "(MILON)", "(LVK)" for one specific assembly version,
                // or clears the text.
                if (Braledor.Manager.Properties.Settings.Default.IsExternalEgym20Mode == 1)
                {
                    CenterSubModel.Text = "(EGYM2)";
                }
                else if (Braledor.Manager.Properties.Settings.Default.IsExternalMilonMode == 1)
                {
                    CenterSubModel.Text = "(MILON)";
                }
                else if(sVersion.Equals("0.8.0.60018"))
                {
                    CenterSubModel.Text = "(LVK)";
                }
                else
                {
                    CenterSubModel.Text = string.Empty;
                }

                // CheckLibraryVersionPopup is async void and is not awaited.
                CheckLibraryVersionPopup();
                BraledorWindowController tmpacuiqWindow = ((App)Application.Current).BraledorWindowController;
                if (tmpacuiqWindow.sAdminModePwd.Equals("3478") || tmpacuiqWindow.sAdminModePwd.Equals("3875"))
                {
                    CenterSubModel.Text += " (ADMIN)";
                }
            }
            catch
            {

            }
        }

        private async void CheckLibraryVersionPopup()
        {
            // Shows an error whenever RemoteDbApi.DEFINE is not empty and no dialog is open.
            // Because it runs on every activation, the alert comes back until the define is empty.
            if (RemoteDbApi.DEFINE != string.Empty && !RootDialogHost.IsOpen)
            {
                var alert = new Alert("ERROR", "Please check Braledor.Api Library Define");
                alert.ButtonOkEnable(true);
                await DialogHost.Show(alert, "RootDialog");
            }
        }
        private void MetroWindow_Deactivated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds both eGymApi clients from settings. The identifier is the Base64 of "EVDEREL_",
        /// the centre id, ":" and the stored credential. Neither client is built for a BC721M
        /// device.
        /// </summary>
        public void CreateEGym()
        {
            if (eGymClient != null)
            {
                eGymClient = null;
            }
            if(eGymTotpClient != null)
            {
                eGymTotpClient = null;
            }

            string vendorGymIdentifier = Settings.Default.CenterId;
            DeviceVersion model = ((App)Application.Current).SerialManager.DeviceVersion;
            string restBaseUrl = Settings.Default.CenterEgymURL;
            string resrApiBasePath = "/equipment/evderel/v1";

            vendorGymIdentifier = Common.Base64Encoding("EVDEREL_" + Settings.Default.CenterId + ":" + Settings.Default.CenterBasicAuth);
            Logger.Instance.WriteLogInfo("vendorGymIdentifier", string.IsNullOrEmpty(vendorGymIdentifier) ? "empty" : "set");

            string restBaseUrlTotp = restBaseUrl;
            string resrApiBasePathTotp = resrApiBasePath;
            if (vendorGymIdentifier != string.Empty && model != DeviceVersion.BC721M)
            {
                eGymClient = new eGymApi(restBaseUrl, resrApiBasePath, vendorGymIdentifier, model.ToString());
            }
            if (vendorGymIdentifier != string.Empty && model != DeviceVersion.BC721M)
            {
                eGymTotpClient =
                    new eGymApi(restBaseUrlTotp, resrApiBasePathTotp, vendorGymIdentifier, model.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the eGym20Api client. Its identifier is the Base64 of the centre id, ":" and
        /// the credential, and it is built only when the device version text is not
        /// "VersionUnknow".
        /// </summary>
        public void CreateEGym20()
        {
            if (eGym20Client != null)
            {
                eGym20Client = null;
            }

            string restBaseUrl = Settings.Default.CenterEgymURL;
            string resrApiBasePath = "/api/v1";
            string vendorGymIdentifier = Common.Base64Encoding(Settings.Default.CenterId + ":" + Settings.Default.CenterBasicAuth);
            string vendorIdentification = "RFID";
            string softwareName = ((App)Application.Current).SerialManager.DeviceVersion.ToString();
            string softwareVersion = "braledor-device";

            if(vendorGymIdentifier != string.Empty && softwareName != "VersionUnknow")
            {
                eGym20Client = new eGym20Api(restBaseUrl, resrApiBasePath, vendorGymIdentifier, vendorIdentification, softwareName, softwareVersion);
            }
        }

        /// <summary>
        /// Opens the card reader for the external modes: a new CardNative with insert and remove
        /// handlers, then card events on the first reader whose name contains RFID_READER_NAME. An
        /// existing card object is unpowered first. On the first call with no matching reader,
        /// CardNameIndex is still -1, indexing with it throws, and the error goes to the console,
        /// so no card events start.
        /// </summary>
        private void SelectICard()
        {

            try
            {
                if (m_iCard != null)
                {
                    m_iCard.Disconnect(GemCard.DISCONNECT.Unpower);
                }

                m_iCard = new GemCard.CardNative();

                m_iCard.OnCardInserted += new GemCard.CardInsertedEventHandler(m_iCard_OnCardInserted);
                m_iCard.OnCardRemoved += new GemCard.CardRemovedEventHandler(m_iCard_OnCardRemoved);

                CardReaders = m_iCard.ListReaders();

                for (int i = 0; i < CardReaders.Length; i++)
                {
                    if (CardReaders[i].IndexOf(RFID_READER_NAME) > -1)
                    {
                        Logger.Instance.WriteLogInfo("Fun::SelectICard", (RFID_READER_NAME).ToString());
                        CardNameIndex = i;
                        break;
                    }
                }

                m_iCard.StopCardEvents();
                m_iCard.StartCardEvents(CardReaders[CardNameIndex]);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        private void m_iCard_OnCardRemoved(string reader)
        {
        }

        /// <summary>
        /// Runs on each card insert. With a matched reader and at least one external client, it
        /// connects, reads the card id and starts the lookup for the active mode; otherwise it
        /// shows the external-service failure alert. Any failure while reading is logged.
        /// </summary>
        private void m_iCard_OnCardInserted(string reader)
        {
            string sTempRfidID = string.Empty;

                if (CardNameIndex > -1 && reader.Equals(RFID_READER_NAME) && 
                    ((eGymClient != null && eGymClient.eGymRestApi != null) || (eGym20Client != null && eGym20Client.eGymRestApi != null) || (MilonClient != null && MilonClient.DalrarelRestApi != null)))
                {
                    GemCard.APDUParam param = new GemCard.APDUParam();

                    try
                    {
                        m_iCard.Connect(CardReaders[CardNameIndex], GemCard.SHARE.Shared, GemCard.PROTOCOL.T0orT1);

                        apduReadAuth.Update(param);

                        apduResp = m_iCard.Transmit(apduReadUID);

                        // A failure status throws into the logging catch, which also skips the
                        // Disconnect below.
                        if (apduResp.Status != SC_OK && apduResp.SW1 != SC_PENDING)
                        {
                            throw new Exception("Select command failed 0: " + apduResp.ToString());
                        }
                        if (apduResp.Status == SC_OK && apduResp.Data != null)
                        {
                            StringBuilder id = new StringBuilder(apduResp.Data.Length * 2);
                            for (int i = 0; i < apduResp.Data.Length; i++)
                            {
                                id.AppendFormat("{0:X02}", apduResp.Data[i]);
                            }

                            byte[] rfidUid = new byte[4];
                            // 가이드 Id 필드에 4바이트 정수로 기입됩니다.
                            // Hex : 23453413
                            // Dec : 0594063667
                            // 변환 : 0x19C0D5B3
                            rfidUid[0] = apduResp.Data[3];
                            // For the two eGym-named modes the id bytes are reversed before hex
                            // formatting, e.g. Data 01 02 03 04 becomes "0x04030201".
                            rfidUid[1] = apduResp.Data[2];
                            rfidUid[2] = apduResp.Data[1];
                            rfidUid[3] = apduResp.Data[0];

                            if (Braledor.Manager.Properties.Settings.Default.IsExternalEgymMode == 1)
                            {
                                sTempRfidID = "0x" + ByteArrayToString(rfidUid);

                                // The id is stored on the UI thread. The thread started next only
                                // posts GetEGymMember to the UI thread, where it is skipped when
                                // the window is disabled or a dialog is open.
                                Dispatcher.Invoke(() => { eGymRfidID = sTempRfidID; });
                                Thread thread = new Thread(() =>
                                {
                                    try
                                    {
                                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                        {
                                            if (!this.IsEnabled)
                                            {
                                                return;
                                            }
                                            if (this.RootDialogHost.IsOpen == true)
                                            {
                                                return;
                                            }

                                            GetEGymMember(sTempRfidID);
                                        });
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.Write(ex.ToString());
                                    }
                                });
                                thread.Start();
                            }
                            else if (Braledor.Manager.Properties.Settings.Default.IsExternalEgym20Mode == 1)
                            {
                                sTempRfidID = "0x" + ByteArrayToString(rfidUid);

                                Logger.Instance.WriteLogInfo("fun::m_iCard_OnCardInserted ACR1281U", "sTempRfidID : " + sTempRfidID);

                                Dispatcher.Invoke(() => { eGymRfidID = sTempRfidID; });
                                Thread thread = new Thread(() =>
                                {
                                    try
                                    {
                                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                        {
                                            if (!this.IsEnabled)
                                            {
                                                return;
                                            }
                                            if (this.RootDialogHost.IsOpen == true)
                                            {
                                                return;
                                            }
                                            GetEGym20Member(sTempRfidID);
                                        });
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.Write(ex.ToString());
                                    }
                                });
                                thread.Start();
                            }
                            else if (Braledor.Manager.Properties.Settings.Default.IsExternalMilonMode == 1)
                            {
                                // The IsExternalMilonMode path keeps the bytes in read order and
                                // lowercases them, e.g. 01 02 03 04 becomes "desfire-01020304".
                                rfidUid[0] = apduResp.Data[0];
                                rfidUid[1] = apduResp.Data[1];
                                rfidUid[2] = apduResp.Data[2];
                                rfidUid[3] = apduResp.Data[3];

                                sTempRfidID = "desfire-" + ByteArrayToString(rfidUid).ToLower();

                                Dispatcher.Invoke(() => { MilonRfidID = sTempRfidID; });
                                Thread thread = new Thread(() =>
                                {
                                    try
                                    {
                                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                        {
                                            if (!this.IsEnabled)
                                            {
                                                return;
                                            }
                                            if (this.RootDialogHost.IsOpen == true)
                                            {
                                                return;
                                            }
                                            GetMilonMember(sTempRfidID);
                                        });
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.Write(ex.ToString());
                                    }
                                });
                                thread.Start();
                            }
                        }

                        m_iCard.Disconnect(GemCard.DISCONNECT.Unpower);
                    }
                    catch (Exception tmp)
                    {
                        Logger.Instance.WriteLogInfo("m_iCard_OnCardInserted", tmp.ToString());
                    }
                }
                else
                {
                    // Reached when no reader was matched, when the event came from a reader with
                    // another name, or when no external client exists.
                    Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            var alert = new Alert
                            {
                                Title = { Text = Properties.Resources.Warning },
                                Message = { Text = Properties.Resources.ErrorMessageEGymFailed }
                            };

                            if (!((BraledorWindow)Application.Current.MainWindow).RootDialogHost.IsOpen)
                            {
                                DialogHost.Show(alert, "RootDialog");
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.WriteLogInfo("ShowResultSheetErrorPage", ex.ToString());
                        }
                    });
                }
        }
        /// <summary>
        /// Formats each byte as two upper-case hex digits, e.g. {0x0A, 0xFF} gives "0AFF"; null
        /// gives an empty string.
        /// </summary>
        private static string ByteArrayToString(byte[] data)
        {
            StringBuilder id;
            if (data != null)
            {
                id = new StringBuilder(data.Length * 2);
                for (int i = 0; i < data.Length; i++)
                {
                    id.AppendFormat("{0:X02}", data[i]);
                }
            }
            else
            {
                id = new StringBuilder();
            }

            return id.ToString();
        }
        /// <summary>
        /// Resolves a card id to a local member through eGymClient and starts measuring that
        /// member. A missing client, an unknown user or a non-OK status each show the
        /// not-registered alert and stop. A user unknown locally is created directly when id, sex,
        /// name, birthday and height are all present; otherwise it is offered in the prefilled
        /// member dialog. The final step looks the member up again, records CheckInMemberId and
        /// runs the analysis.
        /// </summary>
        public void GetEGymMember(string sRfidCardId)
        {
            string sRfidID = sRfidCardId;
            string sRfidFormat = eGymRfidType;

            if ((eGymClient == null || eGymClient.eGymRestApi == null))
            {
                try
                {
                    Dispatcher.Invoke(() =>
                    {
                        BraledorWindow window = (BraledorWindow)Application.Current.MainWindow;
                        if (window.RootDialogHost.IsOpen)
                        {
                            window.RootDialogHost.IsOpen = false;
                        }

                        var alert = new Alert
                        {
                            Title = { Text = Properties.Resources.Info },
                            Message = { Text = Properties.Resources.NotRegisterMember }
                        };

                        alert.ButtonOkEnable(true);
                        alert.ButtonCancelEnable(false);
                        DialogHost.Show(alert, "RootDialog");
                    });
                    Logger.Instance.WriteLogInfo("MeasureCompleted eGym", "eGymClient == null || eGymClient.eGymRestApi == null || sRfidID.Length == 0");
                }
                catch (Exception ex)
                {
                    Console.Write(ex.ToString());
                }
                return;
            }

            Dictionary<string, object> entityBody = new Dictionary<string, object>();
            entityBody.Clear();
            entityBody.Add("rfid", sRfidID);
            entityBody.Add("rfidFormat", sRfidFormat);

                // The lookup sends the card id and eGymRfidType. When called from the card handler
                // this runs on the UI thread, where the Dispatcher.Invoke calls below execute
                // their delegates directly.
                var member = eGymClient.eGymRestApi.Find("user", string.Empty, entityBody);

                if ((member == null) || (member.Data == null))
                {
                    try
                    {
                        Dispatcher.Invoke(() =>
                        {
                            BraledorWindow window = (BraledorWindow)Application.Current.MainWindow;
                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }

                            var alert = new Alert
                            {
                                Title = { Text = Properties.Resources.Info },
                                Message = { Text = Properties.Resources.NotRegisterMember }
                            };

                            alert.ButtonOkEnable(true);
                            alert.ButtonCancelEnable(false);
                            DialogHost.Show(alert, "RootDialog");
                        });
                        Logger.Instance.WriteLogInfo("MeasureCompleted eGym", "(member == null) || (member.Data == null)");
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.ToString());
                    }
                    return;
                }
                else
                {
                    // The local IdNumber is the card hex without "0x", e.g. "0x04030201" is stored
                    // as "04030201".
                    if (sRfidID.Substring(0, 2).Equals("0x"))
                    {
                        member.Data.userId = sRfidID.Substring(2, sRfidID.Length - 2);
                    }
                    else
                    {
                        member.Data.userId = sRfidID;
                    }
                }

                Logger.Instance.WriteLogInfo("GetEGymMember eGym", member.Content.ToString());

                if (member.StatusCode != HttpStatusCode.OK)
                {
                    try
                    {
                        Dispatcher.Invoke(() =>
                        {
                            BraledorWindow window = (BraledorWindow)Application.Current.MainWindow;
                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }

                            var alert = new Alert
                            {
                                Title = { Text = Properties.Resources.Info },
                                Message = { Text = Properties.Resources.NotRegisterMember }
                            };

                            alert.ButtonOkEnable(true);
                            alert.ButtonCancelEnable(false);
                            DialogHost.Show(alert, "RootDialog");
                        });
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.ToString());
                    }
                    return;
                }

                BraledorApi _restClient = ((App)Application.Current).BraledorRestClient;
                var findData = _restClient.Member.Find(string.Empty, member.Data.userId);
                if (findData.Data == null)
                {
                    string name = string.Empty;
                    string birthday = string.Empty;
                    decimal height = 0;

                    string tempIdNumber = member.Data.userId;
                    // Only "MALE" maps to "1"; any other value, including null, maps to "2".
                    string tempSex = member.Data.gender == "MALE" ? "1" : "2";

                    if (member.Data.firstName != null)
                    {
                        name = member.Data.firstName + " " + member.Data.lastName;
                    }
                    if (member.Data.dateOfBirth != null)
                    {
                        // Hyphens are removed, so a yyyy-MM-dd birth date becomes yyyyMMdd.
                        birthday = member.Data.dateOfBirth.Replace("-", string.Empty);
                    }
                    if (member.Data.height != 0)
                    {
                        height = (decimal)(float)member.Data.height;
                    }

                    // A missing id, sex, name or birthday, or a zero height, sends the user to the
                    // member dialog instead of creating the record directly.
                    if (tempIdNumber.Trim().Equals(string.Empty) || tempSex.Trim().Equals(string.Empty) || name.Trim().Equals(string.Empty) || birthday.Trim().Equals(string.Empty) || height == 0)
                    {
                        // 새로운 회원 등록창 띄우기
                        Dispatcher.Invoke(() =>
                        {
                            SetSearchtextEmpty();
                            MemberNavigationPanel.Visibility = Visibility.Hidden;
                        });

                        var tmpmember = new Member()
                        {
                            MemberId = string.Empty,
                            IdNumber = tempIdNumber,
                            Name = name,
                            Birthday = birthday,
                            Sex = tempSex,
                            Height = height,
                            GroupName = string.Empty,
                            Email = member.Data.email,
                            Phone = string.Empty,
                            StandardWeight = 0,
                            Weight = member.Data.weight,
                            GoalWeight = 0,
                            GoalDate = string.Empty,
                            Priority = "0",
                            JoinDate = string.Empty,
                            UpdateDate = string.Empty,
                            RecentActivity = null,
                            PlayerGroup = string.Empty,
                            PlayerNumber = string.Empty,
                            PlayerPosition = string.Empty,

                            neis_hakyunyear = string.Empty,
                            neis_gwajungname = string.Empty,
                            neis_gyeyualname = string.Empty,
                            neis_hakyun = string.Empty,
                            neis_hakgwaname = string.Empty,
                            neis_banname = string.Empty,
                            neis_bancode = string.Empty,
                            neis_hakbunnumber = string.Empty,

                            user_activity = 2,
                            ACCESSIONNUMBER = string.Empty,

                            IsKgLb = Settings.Default.Unit.ToString()
                        };
                        Dispatcher.Invoke(() =>
                        {
                            // 멤버 생성에 필요한 필수 요소가 부족합니다.\n회원을 새롭게 등록하시겠습니까?
                            MemberViewDialog(tmpmember, true);
                            LeftNavigationList.SelectedIndex = 0;
                            LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
                        });
                    }
                    else
                    {
                        findData = _restClient.Member.Create(Account.CenterId,
                            new Dictionary<string, object>()
                            {
                                { "idNumber", tempIdNumber },
                                { "name", name },
                                { "birthday", birthday },
                                { "sex", tempSex },
                                { "height", height },
                                { "groupName", string.Empty },
                                { "email", member.Data.email },
                                { "phone", string.Empty },
                                { "weight", member.Data.weight },
                                { "goalWeight", 0m },
                                { "goalDate", string.Empty },
                                { "priority", "0" },
                                { "isKgLb", Settings.Default.Unit.ToString() },

                                { "neis_hakyunyear", string.Empty },
                                { "neis_gwajungname", string.Empty },
                                { "neis_gyeyualname", string.Empty },
                                { "neis_hakyun", string.Empty },
                                { "neis_hakgwaname", string.Empty },
                                { "neis_banname", string.Empty },
                                { "neis_bancode", string.Empty },
                                { "neis_hakbunnumber", string.Empty },

                                { "user_activity", 2},
                                { "ACCESSIONNUMBER", string.Empty}
                        });
                    }
                }

            // Runs after either branch. When no local member exists at this point, the list holds
            // null and CheckInMemberId is null. The selection moves to Home without running the
            // navigation handler.
            Dispatcher.Invoke(() =>
            {
                var memberList = new List<Member>();
                var findMember = _restClient.Member.Find(string.Empty, member.Data.userId);
                memberList.Add(findMember.Data);
                CheckInMemberId = findMember.Data?.MemberId;

                ((App)Application.Current).BraledorWindowController?.RunAnalysis(memberList);
                LeftNavigationList.SelectedIndex = (int)Page.Home;
            });
        }

        /// <summary>
        /// Same flow as GetEGymMember but through eGym20Client. The card id is first exchanged for
        /// an access token, and the user is then fetched with that token. A missing client or a
        /// failed token request shows an alert naming the service URL.
        /// </summary>
        public void GetEGym20Member(string sRfidCardId)
        {
            string sRfidID = sRfidCardId;
            string sRfidFormat = eGymRfidType;
            if ((eGym20Client == null || eGym20Client.eGymRestApi == null))
            {
                try
                {
                    Dispatcher.Invoke(() =>
                    {
                        BraledorWindow window = (BraledorWindow)Application.Current.MainWindow;
                        if (window.RootDialogHost.IsOpen)
                        {
                            window.RootDialogHost.IsOpen = false;
                        }

                        var alert = new Alert
                        {
                            Title = { Text = Properties.Resources.Info },
                            Message = { Text = _account.CenterEgymURL.ToString() + " => Can't connect. # 1" }
                        };

                        alert.ButtonOkEnable(true);
                        alert.ButtonCancelEnable(false);
                        DialogHost.Show(alert, "RootDialog");
                    });
                    Logger.Instance.WriteLogInfo("MeasureCompleted eGym", "eGymClient == null || eGymClient.eGymRestApi == null || sRfidID.Length == 0");
                    Logger.Instance.WriteLogInfo("MeasureCompleted eGym", _account.CenterEgymURL.ToString() + " => Can't connect. # 1");
                }
                catch (Exception ex)
                {
                    Console.Write(ex.ToString());
                }
                return;
            }

            Dictionary<string, object> entityBody = new Dictionary<string, object>();
            entityBody.Clear();
            entityBody.Add("rfid", sRfidID);
            entityBody.Add("rfid_format", sRfidFormat);

                Logger.Instance.WriteLogInfo("TokenFind eGym", "rfid = " + sRfidID.ToString());
                Logger.Instance.WriteLogInfo("TokenFind eGym", "rfid_format = " + sRfidFormat.ToString());

                // The token request posts rfid and rfid_format. Its outcome and the process's
                // ServicePointManager protocols are logged for diagnosis.
                var token = eGym20Client.eGymRestApi.TokenFind("oauth/token", entityBody);

                Logger.Instance.WriteLogInfo("TokenFind eGym", "token ==========================");
                Logger.Instance.WriteLogInfo("TokenFind eGym", "ServicePointManager.SecurityProtocol info : " + ServicePointManager.SecurityProtocol.ToString());
                if (token.Data != null)
                {
                    Logger.Instance.WriteLogInfo("TokenFind eGym", "access_token received");
                    Logger.Instance.WriteLogInfo("TokenFind eGym", "ResponseStatus.AbsoluteUri " + token.ResponseUri.AbsoluteUri.ToString());
                }
                if (token.ErrorException != null)
                {
                    Logger.Instance.WriteLogInfo("TokenFind eGym", "errorException = " + token.ErrorException.ToString());
                    Logger.Instance.WriteLogInfo("TokenFind eGym", "errorMessage = " + token.ErrorMessage.ToString());
                }

                // Without a token the alert shows the URL, the error message and the enabled
                // security protocols.
                if (token.Data == null)
                {
                    try
                    {
                        Dispatcher.Invoke(() =>
                        {
                            BraledorWindow window = (BraledorWindow)Application.Current.MainWindow;
                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }

                            var alert = new Alert
                            {
                                Title = { Text = Properties.Resources.Info },
                                Message = { Text = _account.CenterEgymURL.ToString() + Environment.NewLine + " => Can't connect. # 2" + Environment.NewLine + token.ErrorMessage + Environment.NewLine + "ServicePointManager.SecurityProtocol info : " + ServicePointManager.SecurityProtocol.ToString() }
                            };

                            alert.ButtonOkEnable(true);
                            alert.ButtonCancelEnable(false);
                            DialogHost.Show(alert, "RootDialog");
                        });

                        Logger.Instance.WriteLogInfo("eGym server error", "token.Data == NULL" + _account.CenterEgymURL.ToString() + " => Can't connect.");
                        Logger.Instance.WriteLogInfo("eGym server error", _account.CenterEgymURL.ToString() + " => Can't connect. # 2" + Environment.NewLine + token.ErrorMessage);
                }
                    catch (Exception ex)
                    {
                        Console.Write(ex.ToString());
                    }
                    return;
                }

                IRestResponse<Braledor.eGym20.Model.eGym20ModelMember> member = null;
                // A failing user request is swallowed and then handled like an unknown user.
                try
                {
                    member = eGym20Client.eGymRestApi.Find("users", token.Data.access_token);
                }
                catch
                {

                }

                if ((member == null) || (member.Data == null))
                {
                    try
                    {
                        Dispatcher.Invoke(() =>
                        {
                            BraledorWindow window = (BraledorWindow)Application.Current.MainWindow;
                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }

                            var alert = new Alert
                            {
                                Title = { Text = Properties.Resources.Info },
                                Message = { Text = Properties.Resources.NotRegisterMember }
                            };

                            alert.ButtonOkEnable(true);
                            alert.ButtonCancelEnable(false);
                            DialogHost.Show(alert, "RootDialog");
                        });
                        Logger.Instance.WriteLogInfo("MeasureCompleted eGym", "(member == null) || (member.Data == null)");
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.ToString());
                    }
                    return;
                }

                Logger.Instance.WriteLogInfo("GetEGymMember eGym", member.Content.ToString());

                if (member.StatusCode != HttpStatusCode.OK)
                {
                    try
                    {
                        Dispatcher.Invoke(() =>
                        {
                            BraledorWindow window = (BraledorWindow)Application.Current.MainWindow;
                            if (window.RootDialogHost.IsOpen)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }

                            var alert = new Alert
                            {
                                Title = { Text = Properties.Resources.Info },
                                Message = { Text = Properties.Resources.NotRegisterMember }
                            };

                            alert.ButtonOkEnable(true);
                            alert.ButtonCancelEnable(false);
                            DialogHost.Show(alert, "RootDialog");
                        });
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.ToString());
                    }
                    return;
                }

                BraledorApi _restClient = ((App)Application.Current).BraledorRestClient;
                var findData = _restClient.Member.Find(string.Empty, member.Data.userId);
                if (findData.Data == null)
                {
                    string name = string.Empty;
                    string birthday = string.Empty;
                    decimal height = 0;

                    string tempIdNumber = member.Data.userId;
                    // Unlike GetEGymMember, only lower-case "male" maps to "1".
                    string tempSex = member.Data.gender == "male" ? "1" : "2";

                    if (member.Data.firstName != null)
                    {
                        name = member.Data.firstName + " " + member.Data.lastName;
                    }
                    if (member.Data.dateOfBirth != null)
                    {
                        birthday = member.Data.dateOfBirth.Replace("-", string.Empty);
                    }
                    if (member.Data.height != 0)
                    {
                        height = (decimal)(float)member.Data.height;
                    }

                    if (tempIdNumber.Trim().Equals(string.Empty) || tempSex.Trim().Equals(string.Empty) || name.Trim().Equals(string.Empty) || birthday.Trim().Equals(string.Empty) || height == 0)
                    {
                        // 새로운 회원 등록창 띄우기
                        Dispatcher.Invoke(() =>
                        {
                            SetSearchtextEmpty();
                            MemberNavigationPanel.Visibility = Visibility.Hidden;
                        });

                        var tmpmember = new Member()
                        {
                            MemberId = string.Empty,
                            IdNumber = tempIdNumber,
                            Name = name,
                            Birthday = birthday,
                            Sex = tempSex,
                            Height = height,
                            GroupName = string.Empty,
                            Email = member.Data.email,
                            Phone = string.Empty,
                            StandardWeight = 0,
                            Weight = member.Data.weight,
                            GoalWeight = 0,
                            GoalDate = string.Empty,
                            Priority = "0",
                            JoinDate = string.Empty,
                            UpdateDate = string.Empty,
                            RecentActivity = null,
                            PlayerGroup = string.Empty,
                            PlayerNumber = string.Empty,
                            PlayerPosition = string.Empty,

                            neis_hakyunyear = string.Empty,
                            neis_gwajungname = string.Empty,
                            neis_gyeyualname = string.Empty,
                            neis_hakyun = string.Empty,
                            neis_hakgwaname = string.Empty,
                            neis_banname = string.Empty,
                            neis_bancode = string.Empty,
                            neis_hakbunnumber = string.Empty,

                            user_activity = 2,
                            ACCESSIONNUMBER = string.Empty,

                            IsKgLb = Settings.Default.Unit.ToString()
                        };
                        Dispatcher.Invoke(() =>
                        {
                        // 멤버 생성에 필요한 필수 요소가 부족합니다.\n회원을 새롭게 등록하시겠습니까?
                        MemberViewDialog(tmpmember, true);
                            LeftNavigationList.SelectedIndex = 0;
                            LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
                        });
                    }
                    else
                    {
                        findData = _restClient.Member.Create(Account.CenterId,
                            new Dictionary<string, object>()
                            {
                                { "idNumber", tempIdNumber },
                                { "name", name },
                                { "birthday", birthday },
                                { "sex", tempSex },
                                { "height", height },
                                { "groupName", string.Empty },
                                { "email", member.Data.email },
                                { "phone", string.Empty },
                                { "weight", member.Data.weight },
                                { "goalWeight", 0m },
                                { "goalDate", string.Empty },
                                { "priority", "0" },
                                { "isKgLb", Settings.Default.Unit.ToString() },

                                { "neis_hakyunyear", string.Empty },
                                { "neis_gwajungname", string.Empty },
                                { "neis_gyeyualname", string.Empty },
                                { "neis_hakyun", string.Empty },
                                { "neis_hakgwaname", string.Empty },
                                { "neis_banname", string.Empty },
                                { "neis_bancode", string.Empty },
                                { "neis_hakbunnumber", string.Empty },

                                { "user_activity", 2},
                                { "ACCESSIONNUMBER", string.Empty}
                        });
                    }
                }

            // Same closing step as GetEGymMember: look up again, record CheckInMemberId, run the
            // analysis and select Home.
            Dispatcher.Invoke(() =>
            {
                var memberList = new List<Member>();
                var findMember = _restClient.Member.Find(string.Empty, member.Data.userId);
                memberList.Add(findMember.Data);
                CheckInMemberId = findMember.Data?.MemberId;

                ((App)Application.Current).BraledorWindowController?.RunAnalysis(memberList);
                LeftNavigationList.SelectedIndex = (int)Page.Home;
            });
        }

        /// <summary>
        /// Rebuilds MilonClient with the "/vitalapi" path and copies the stored credential into
        /// MilonApiKey. The client is not built without a centre id or for a BC721M device.
        /// </summary>
        public void CreateMilon()
        {
            if (MilonClient != null)
            {
                MilonClient = null;
            }

            string vendorGymIdentifier = Settings.Default.CenterId;
            DeviceVersion model = ((App)Application.Current).SerialManager.DeviceVersion;
            string restBaseUrl = Settings.Default.CenterEgymURL;
            string resrApiBasePath = "/vitalapi";

            MilonApiKey = Settings.Default.CenterBasicAuth;

            if (vendorGymIdentifier != string.Empty && model != DeviceVersion.BC721M)
            {
                MilonClient = new DalrarelApi(restBaseUrl, resrApiBasePath, vendorGymIdentifier, model.ToString());
            }
        }

        /// <summary>
        /// Performs a GET with a JSON content type, identity encoding and the key in the
        /// MILON-API-KEY header, and returns the body. Any failure, including an HTTP error status,
        /// which WebClient raises as an exception, returns an empty string.
        /// </summary>
        public string callWebClientMilon(string targetURL, string key)
        {
            string returnValue = "";
            try
            {
                System.Net.WebClient web = new System.Net.WebClient();
                web.Headers.Add("Content-Type", "application/json");
                web.Headers.Add("Accept-Encoding", "identity");
                web.Headers.Add("MILON-API-KEY", key);
                using (Stream stream = web.OpenRead(targetURL))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        returnValue = reader.ReadToEnd();
                        reader.Close();
                        stream.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// Resolves a card id to a local member through the service's user endpoint. The URL is
        /// CenterEgymURL followed by "vitalapi/t/", the card id and "/user", so the base URL must
        /// end with a slash. An empty reply or an empty "id" shows the not-registered alert.
        /// Otherwise the JSON fields fill a new local member when needed, and that member is
        /// measured with CheckInMemberId set.
        /// </summary>
        public void GetMilonMember(string sRfidCardId)
        {
            string connectString = Settings.Default.CenterEgymURL + "vitalapi/t/" + sRfidCardId + "/user";
            string UserCid = callWebClientMilon(connectString, Settings.Default.CenterBasicAuth);
            MilonClient.DalrarelRestApi.Find(sRfidCardId, MilonApiKey);
            if ((MilonClient == null || MilonClient.DalrarelRestApi == null) || (UserCid.Equals("")))
            {
                try
                {
                    Dispatcher.Invoke(() =>
                    {
                        BraledorWindow window = (BraledorWindow)Application.Current.MainWindow;
                        if (window.RootDialogHost.IsOpen)
                        {
                            window.RootDialogHost.IsOpen = false;
                        }

                        var alert = new Alert
                        {
                            Title = { Text = Properties.Resources.Info },
                            Message = { Text = Properties.Resources.NotRegisterMember }
                        };

                        alert.ButtonOkEnable(true);
                        alert.ButtonCancelEnable(false);
                        DialogHost.Show(alert, "RootDialog");
                    });
                    Logger.Instance.WriteLogInfo("GetMilonMember Milon (cid)", "MilonClient == null || MilonClient.MilonRestApi == null || sRfidID.Length == 0");
                }
                catch (Exception ex)
                {
                    Console.Write(ex.ToString());
                }
                return;
            }

            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(UserCid);
            if ((jsonObj["id"]).ToString().Equals(""))
            {
                try
                {
                    Dispatcher.Invoke(() =>
                    {
                        BraledorWindow window = (BraledorWindow)Application.Current.MainWindow;
                        if (window.RootDialogHost.IsOpen)
                        {
                            window.RootDialogHost.IsOpen = false;
                        }

                        var alert = new Alert
                        {
                            Title = { Text = Properties.Resources.Info },
                            Message = { Text = Properties.Resources.NotRegisterMember }
                        };

                        alert.ButtonOkEnable(true);
                        alert.ButtonCancelEnable(false);
                        DialogHost.Show(alert, "RootDialog");
                    });
                    Logger.Instance.WriteLogInfo("GetMilonMember Milon (cid)", "MilonClient == null || MilonClient.MilonRestApi == null || sRfidID.Length == 0");
                }
                catch (Exception ex)
                {
                    Console.Write(ex.ToString());
                }

                    return;
                
            }

            BraledorApi _restClient = ((App)Application.Current).BraledorRestClient;
            var findData = _restClient.Member.Find(string.Empty, (jsonObj["id"]).ToString());
            if (findData.Data == null)
            {
                string name = string.Empty;
                string birthday = string.Empty;
                decimal height = 0;
                decimal weight = 0;

                string tempIdNumber = (jsonObj["id"]).ToString();
                // Gender "M" in any case maps to "1"; anything else, including a missing field,
                // maps to "2".
                string tempSex = Convert.ToString(jsonObj["gender"]).ToUpper() == "M" ? "1" : "2";

                if (jsonObj["firstname"] != null)
                {
                    name = (jsonObj["firstname"]).ToString() + " " + Convert.ToString(jsonObj["lastname"]);
                }
                if (jsonObj["birthday"] != null)
                {
                    birthday = (jsonObj["birthday"]).ToString().Replace("-", string.Empty);
                }
                // Height and weight are read as nullable decimals. Missing or zero values stay 0,
                // and a zero height routes to the member dialog.
                if (((decimal?)jsonObj["height"] ?? 0) != 0)
                {
                    height = (decimal)jsonObj["height"];
                }
                if (((decimal?)jsonObj["weight"] ?? 0) != 0)
                {
                    weight = (decimal)jsonObj["weight"];
                }

                if (tempIdNumber.Trim().Equals(string.Empty) || tempSex.Trim().Equals(string.Empty) || name.Trim().Equals(string.Empty) || birthday.Trim().Equals(string.Empty) || height == 0)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // 새로운 회원 등록창 띄우기
                        SetSearchtextEmpty();

                        MemberNavigationPanel.Visibility = Visibility.Hidden;
                    });

                    var tmpmember = new Member()
                    {
                        MemberId = string.Empty,
                        IdNumber = tempIdNumber,
                        Name = name,
                        Birthday = birthday,
                        Sex = tempSex,
                        Height = height,
                        GroupName = string.Empty,
                        Email = (jsonObj["email"]).ToString(),
                        Phone = string.Empty,
                        StandardWeight = 0,
                        Weight = weight,
                        GoalWeight = 0,
                        GoalDate = string.Empty,
                        Priority = "0",
                        JoinDate = string.Empty,
                        UpdateDate = string.Empty,
                        RecentActivity = null,
                        PlayerGroup = string.Empty,
                        PlayerNumber = string.Empty,
                        PlayerPosition = string.Empty,

                        neis_hakyunyear = string.Empty,
                        neis_gwajungname = string.Empty,
                        neis_gyeyualname = string.Empty,
                        neis_hakyun = string.Empty,
                        neis_hakgwaname = string.Empty,
                        neis_banname = string.Empty,
                        neis_bancode = string.Empty,
                        neis_hakbunnumber = string.Empty,

                        user_activity = 2,
                        ACCESSIONNUMBER = string.Empty,

                        IsKgLb = Settings.Default.Unit.ToString()
                    };
                    Dispatcher.Invoke(() =>
                    {
                        // 멤버 생성에 필요한 필수 요소가 부족합니다.\n회원을 새롭게 등록하시겠습니까?
                        MemberViewDialog(tmpmember, true);
                        LeftNavigationList.SelectedIndex = 0;
                        LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
                    });
                }
                else
                {
                    var res = _restClient.Member.Create(Account.CenterId,
                        new Dictionary<string, object>()
                        {
                            { "idNumber", tempIdNumber },
                            { "name", name },
                            { "birthday", birthday },
                            { "sex", tempSex },
                            { "height", height },
                            { "groupName", string.Empty },
                            { "email", (jsonObj["email"]).ToString() },
                            { "phone", string.Empty },
                            { "weight", weight },
                            { "goalWeight", 0m },
                            { "goalDate", string.Empty },
                            { "priority", "0" },
                            { "isKgLb", Settings.Default.Unit.ToString() },

                            { "neis_hakyunyear", string.Empty },
                            { "neis_gwajungname", string.Empty },
                            { "neis_gyeyualname", string.Empty },
                            { "neis_hakyun", string.Empty },
                            { "neis_hakgwaname", string.Empty },
                            { "neis_banname", string.Empty },
                            { "neis_bancode", string.Empty },
                            { "neis_hakbunnumber", string.Empty },

                            { "user_activity", 2},
                            { "ACCESSIONNUMBER", string.Empty}
                    });
                }
            }

            // Looks the member up by the service id again, records CheckInMemberId, runs the
            // analysis and selects index 0.
            Dispatcher.Invoke(() =>
            {
                var memberList = new List<Member>();
                var member = _restClient.Member.Find(string.Empty, (jsonObj["id"]).ToString());
                memberList.Add(member.Data);
                CheckInMemberId = member.Data?.MemberId;

                ((App)Application.Current).BraledorWindowController?.RunAnalysis(memberList);
                LeftNavigationList.SelectedIndex = 0;
            });
        }

        /// <summary>
        /// Asks whether to import from the configured DICOM server's AE title; the closing handler
        /// performs the worklist import.
        /// </summary>
        public async void GetPacsWorkList()
        {
            var alert = new Alert(Properties.Resources.Import, string.Format(Properties.Resources.ImportMessage, Properties.Settings.Default.DicomServerAETitle));
            alert.ButtonOkEnable(true);
            alert.btnOK.CommandParameter = "IMPORT";
            alert.ButtonCancelEnable(true);
            await DialogHost.Show(alert, "RootDialog", DialogClosingWorkListEventHandler);
        }

        /// <summary>
        /// Imports patients from the DICOM modality worklist as members, with the same restore
        /// point, progress dialog and commit or restore ending as the CSV import. Error code 3
        /// means the worklist came back empty.
        /// </summary>
        private async void DialogClosingWorkListEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            IsBCAImport = false;
            int nErrorFileType = 0;// 0:정상 처리, 1:첫번째 데이터 에러(Unit 단위 및 파일 오류시), 2:가져오기 실패
            if (eventArgs.Parameter == null)
            {
                return;
            }

            if (eventArgs.Parameter.ToString().Equals("Cancel"))
            {
                return;
            }

            int nDuplicateCount = 0;

            // Turns the wait cursor on; each later finally block and the last line reset it.
            gGLOBAL_VAR.Set_MouseOverrideCursor(1);

            BraledorWindow window = Application.Current.MainWindow as BraledorWindow;
            BraledorApi _restClient = ((App)Application.Current).BraledorRestClient;
            window.RootDialogHost.IsOpen = false;

            ((App)Application.Current).DatabaseRevertBackup();
            try
            {
                DateTime msg = DateTime.Now;
                Directory.CreateDirectory(Properties.Settings.Default.BackupPath);
                File.Copy(@Properties.Settings.Default.LocalAppDataPath + "\\BRALEDORDB.FDB", @Properties.Settings.Default.BackupPath + "\\BRALEDORDB_" + msg.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture) + ".FDB");
            }
            catch(Exception exBackup)
            {
                Logger.Instance.WriteLogInfo("DialogClosingWorkListEventHandler Backup", exBackup.ToString());
            }

            UserDicomData dicomInfo = new UserDicomData();
            List<Util.DICOMtoPACS.UserWorkList> userWorkList = null;
            try
            {
                dicomInfo.DicomServerIP = Properties.Settings.Default.DicomWorkListIP;
                string sTemp = Properties.Settings.Default.DicomWorkListPort;
                // An empty port setting leaves UserDicomData's default port, and a non-numeric one
                // throws, which becomes error 2.
                if(!sTemp.Equals(string.Empty))
                { 
                    dicomInfo.DicomServerPort = Int32.Parse(sTemp);
                }

                dicomInfo.DicomServerAETitle = Properties.Settings.Default.DicomWorkListAETitle;
                dicomInfo.DicomServerCall = Properties.Settings.Default.DicomWorkListCall;

                userWorkList = Util.DICOMtoPACS.FindOnDicomWorkList(dicomInfo);
                
                if (userWorkList.Count == 0)
                {
                    IsBCAImport = true;
                    nErrorFileType = 3;

                    Logger.Instance.WriteLogInfo("Get work List", "userWorkList.Count : " + userWorkList.Count);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("Get work List", ex.ToString());
                IsBCAImport = true;
                nErrorFileType = 2;
                userWorkList = new List<Util.DICOMtoPACS.UserWorkList>();
            }
            finally
            {
                gGLOBAL_VAR.Set_MouseOverrideCursor(0);
            }

            InitProgressBar(Properties.Resources.Import, userWorkList.Count);

            await DialogHost.Show(_downloadProgressBar, "RootDialog");

            if (!window.RootDialogHost.IsOpen)
            {
                window.RootDialogHost.IsOpen = true;
            }

            // Each entry is looked up by patient id. Unknown patients become members through
            // BCADataAddMember, known ones are counted as duplicates, and each one is made current
            // in turn.
            for (int i = 0; i < userWorkList.Count; i++)
            {
                UpdateProgressBar(i + 1);

                try
                { 
                    var tmpMember = _restClient.Member.Find(string.Empty, userWorkList[i].patientId).Data;
                    if (tmpMember == null)
                    {
                        // Sex is the first character of the DICOM value, with "M" meaning male.
                        // The name's '^' component separators become spaces, e.g. "A^B" becomes "A
                        // B".
                        string sSex = userWorkList[i].patientSex.Substring(0, 1);
                        string sBirthDate = Common.Call_StringReplace(userWorkList[i].patientBirthDate.ToString());

                        Member tmpnewMember = new Member()
                        {
                            IdNumber = userWorkList[i].patientId.Trim(),
                            Name = userWorkList[i].patientName.Replace("^", " ").Trim(),
                            Birthday = sBirthDate,
                            Sex = sSex == "M" ? "1" : "2",
                            Height = 0,
                            GroupName = string.Empty,
                            Email = string.Empty,
                            Phone = userWorkList[i].patientTelecomInformation.Trim(),
                            StandardWeight = 0,
                            Weight = 0,
                            GoalWeight = 0,
                            GoalDate = string.Empty,
                            Priority = "0",
                            JoinDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                            UpdateDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                            ACCESSIONNUMBER = userWorkList[i].accessionnumber,

                            IsKgLb = Settings.Default.Unit.ToString(),
                        };
                        string memberId = BCADataAddMember(tmpnewMember, Settings.Default.Unit);
                        tmpnewMember.MemberId = memberId;
                        tmpMember = tmpnewMember;
                    }
                    else
                    {
                        // 중복회원 체크
                        nDuplicateCount++;
                    }

                    ((App)Application.Current).BraledorWindowController?.SetCurrentMember(tmpMember);
                    if (IsBCAImport == true)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteLogInfo("DialogClosingWorkListEventHandler", ex.ToString());
                }
                finally
                {
                    gGLOBAL_VAR.Set_MouseOverrideCursor(0);
                }
            }

            if (IsBCAImport == false)
            {
                if (window.RootDialogHost.IsOpen)
                {
                    window.RootDialogHost.IsOpen = false;
                }

                string sMessage = string.Empty;
                // E.g. 10 entries with 3 already known fill MessageImportCompleteDuplicate with 10
                // and 3; without duplicates only the count goes into the success message.
                if(nDuplicateCount > 0)
                {
                    sMessage = "\n(" + string.Format(Properties.Resources.MessageImportCompleteDuplicate, userWorkList.Count, nDuplicateCount) + ")";
                }
                else
                { 
                    sMessage = "\n(" + string.Format(Properties.Resources.MessageImportCompleteSuccess, userWorkList.Count) + ")";
                }

                var alert = new Alert
                {
                    Title = { Text = Properties.Resources.Import },
                    Message = { Text = Properties.Resources.MessageImportComplete + sMessage }
                };

                alert.ButtonOkEnable(true);

                await DialogHost.Show(alert, "RootDialog");

                ((App)Application.Current).DatabaseRevertCommit();
            }
            else
            {
                if (nErrorFileType == 2)
                {
                    if (window.RootDialogHost.IsOpen)
                    {
                        window.RootDialogHost.IsOpen = false;
                    }
                    var alert = new Alert
                    {
                        Title = { Text = Properties.Resources.Import },
                        Message = { Text = Properties.Resources.MessageDataSaveFailed }
                    };

                    await DialogHost.Show(alert, "RootDialog");
                }
                else if (nErrorFileType == 3)
                {
                    if (window.RootDialogHost.IsOpen)
                    {
                        window.RootDialogHost.IsOpen = false;
                    }
                    var alert = new Alert
                    {
                        Title = { Text = Properties.Resources.Import },
                        Message = { Text = Properties.Resources.MessageImportNotFound }
                    };

                    await DialogHost.Show(alert, "RootDialog");
                }
                else
                {
                    // Stopped without an error code counts as a cancel, and the database is
                    // restored exactly as in the CSV import.
                    _downloadProgressBar.TiTleTextBlock.Text = Properties.Resources.Cancel;
                    _downloadProgressBar.ProgressTitleTextBlock.Text = Properties.Resources.MessageImportCancel + " (";
                    _downloadProgressBar.ProgressBar.Maximum = 40;
                    _downloadProgressBar.ProgressBar.Value = 0;
                    _downloadProgressBar.ProgressPercentage.Text = "0";
                    _downloadProgressBar.SetCancelButtonView(false);

                    if (!window.RootDialogHost.IsOpen)
                    {
                        window.RootDialogHost.IsOpen = true;
                    }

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

            try
            {
                Logger.Instance.WriteLogInfo("@@@@@@@@@@@@@@@@@@ # 4 nBcaDataRead : ", nBcaDataRead.ToString());
                // Back to idle and Home, whatever the outcome.
                nBcaDataRead = 0;
                SetSearchtextEmpty();
                LeftNavigationList.SelectedIndex = 0;
                LeftNavigationList_MouseLeftButtonUp(LeftNavigationList, null);
            }
            catch
            {

            }
            finally
            {
                gGLOBAL_VAR.Set_MouseOverrideCursor(0);
            }
            gGLOBAL_VAR.Set_MouseOverrideCursor(0);
        }

        #region HotKey

        /// <summary>
        /// The hook needs the window handle, which first exists when SourceInitialized fires. From
        /// then on every message to this window passes through WndProc.
        /// </summary>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);

            System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;

            source.AddHook(new HwndSourceHook(WndProc));
        }

        /// <summary>
        /// Win32 values for the WM_DEVICECHANGE message, the volume and port device types, and the
        /// arrival and removal-complete events carried in wParam.
        /// </summary>
        public const uint WM_DEVICECHANGE = 0x0219;
        public const uint DBT_DEVTUP_VOLUME = 0x00000002;
        public const uint DBT_DEVTYP_PORT = 0x00000003;
        public const uint DBT_DEVICEARRIVAL = 0x8000;
        public const uint DBT_DEVICEREMOVECOMPLETE = 0x8004;

        /// <summary>
        /// Watches WM_DEVICECHANGE for volumes. Arrival sets nBcaDataRead to 1 for the next timer
        /// tick, and removal resets it to 0 and clears the interface-file flag. Port devices are
        /// recognised but ignored. Messages are never marked handled and zero is returned, so
        /// normal processing continues.
        /// </summary>
        private System.IntPtr WndProc(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DEVICECHANGE)
            {
                if (wParam.ToInt32() == DBT_DEVICEARRIVAL)
                {
                    // lParam points to a DEV_BROADCAST_HDR, whose device-type field follows the
                    // 4-byte size field, hence offset 4.
                    int devType = Marshal.ReadInt32(lParam, 4);
                    if (devType == DBT_DEVTUP_VOLUME)
                    {
                        Logger.Instance.WriteLogInfo("@@@@@@@@@@@@@@@@@@ # 5 nBcaDataRead : ", nBcaDataRead.ToString());
                        nBcaDataRead = 1;
                    }
                    else if (devType == DBT_DEVTYP_PORT)
                    {
                    }
                }
                else if (wParam.ToInt32() == DBT_DEVICEREMOVECOMPLETE)
                {
                    int devType = Marshal.ReadInt32(lParam, 4);
                    if (devType == DBT_DEVTUP_VOLUME)
                    {
                        Logger.Instance.WriteLogInfo("@@@@@@@@@@@@@@@@@@ # 6 nBcaDataRead : ", nBcaDataRead.ToString());
                        nBcaDataRead = 0;
                        gGLOBAL_VAR.Set_interfaceFileFlag(false);
                    }
                    else if (devType == DBT_DEVTYP_PORT)
                    {

                    }
                }
            }

            return System.IntPtr.Zero;
        }

        #endregion
    }
}
