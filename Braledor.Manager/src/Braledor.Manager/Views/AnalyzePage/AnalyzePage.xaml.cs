/*
 * Drives a page that shows one selected analysis record of a member in tabbed views and acts on
 * it. ActivityList_SelectionChanged is the entry point: it stores the record and its STDDATE
 * history in _analysis and _history and copies them into the shared AnalyzeViewModel. It then sets
 * which tabs, cards and buttons are available for the record's machine, and sets graph notes and
 * checkbox titles from the language and region settings. The result sheet on tab 2 is drawn in the
 * background by ResultSheetViewModel.DrawResultSheet. The tab handler, the selection handler and
 * the email button each redraw it only when ResultSheetBitmapImage1 is null, and
 * ActivityList_ResultSheet_Clear nulls that image to force a redraw. The delete, print, email and
 * memo handlers all read the same stored record, and a nested Monitor subscribed to the
 * application's DataHandler keeps the shown member's name current.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Printing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Popup.Memo;
using Braledor.Manager.Views.Popup.QRCode;
using Braledor.Util;
using Outlook = Microsoft.Office.Interop.Outlook;
using RestSharp;
using Resources = Braledor.Manager.Properties.Resources;
using System.Windows.Threading;
using Braledor.Manager.Views.Popup.Print;
using MaterialDesignThemes.Wpf;
using Application = System.Windows.Application;
using System.Drawing;
using Color = System.Windows.Media.Color;
using Pen = System.Drawing.Pen;
using Size = System.Drawing.Size;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// AnalyzePage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AnalyzePage
    {
        // Resources.X 는 UserControl.Resources 가 아니라 문자열 리소스(Properties.Resources)를 가리킨다.
        private class Resources : Properties.Resources { }

        /// <summary>
        /// Analysis currently shown. It is set only by ActivityList_SelectionChanged, which also
        /// stores the same object in _viewModel.CurrentAnalysis, so both refer to one record.
        /// Machine, PrintFormat, tab visibility and the print and email sheets are all derived from
        /// it.
        /// </summary>
        private Analysis _analysis;

        /// <summary>
        /// STDDATE keys passed in with the selection. The food sheets fetch analyses by these keys,
        /// and the result sheet and PrintView receive the array as their history.
        /// </summary>
        private string[] _history;

        /// <summary>
        /// Polling timer used by EmailButton_OnClick while the result sheet is still being drawn.
        /// Work disposes it once the first sheet image exists, and a new click disposes any earlier
        /// timer before replacing it.
        /// </summary>
        private System.Threading.Timer tResultSheetLoad;

        /// <summary>
        /// Machine of the shown analysis, refreshed on each selection; passed to PrintView and used
        /// to fetch the food sheet background.
        /// </summary>
        public Machine Machine { get; set; }

        // 2019.04.22 updated for Print layout
        public String PrintFormat { get; set; }

        /// <summary>
        /// Read through the view model on every access rather than cached in the page.
        /// </summary>
        public Thread ResultSheetDrawThread
        {
            get { return _viewModel.ResultSheetViewModel.ThreadDrawSheet; }
        }

        /// <summary>
        /// Set true after a successful deletion and when the tab control loads.
        /// ActivityList_SelectionChanged hands the value to the view model and then resets it to
        /// false, so the flag applies to the next selection only.
        /// </summary>
        public bool IsReceivedData { get; set; }
        /// <summary>
        /// When true, the next ActivityList_SelectionChanged redraws the result sheet even if tab 2
        /// is closed and the same STDDATE is already drawn. A finally block resets it, so it
        /// applies once even if the drawing throws.
        /// </summary>
        public bool IsReloadResultSheet { get; set; }

        /// <summary>
        /// Data context of the page and holder of every card's view model; cleanup, sheet drawing
        /// and graph texts all go through it.
        /// </summary>
        private AnalyzeViewModel _viewModel;
        /// <summary>
        /// Keeps the data-handler subscription for the page's lifetime and receives the delete
        /// notice sent after a successful removal.
        /// </summary>
        private AnalyzePage.Monitor _monitor;

        public AnalyzePage()
        {
            Logger.Instance.WriteLogInfo("AnalyzePage", "RUN_S");
            this.InitializeComponent();
            // The view model loads its contents before it gets the dispatcher and before it
            // becomes the DataContext, so bindings attach to an already loaded model.
            this._viewModel = new AnalyzeViewModel();
            this._viewModel.LoadAnalyzeContents();
            this._viewModel.Dispatcher = base.Dispatcher;
            base.DataContext = this._viewModel;
            // The application context is looked up in the application resources under the key
            // UserApplicationContext. If it is missing, the monitor is handed a null handler.
            ApplicationContext current = System.Windows.Application.Current.Resources["UserApplicationContext"] as ApplicationContext;
            // The monitor subscribes inside its constructor, so member edits reach the page from
            // construction on.
            this._monitor = new AnalyzePage.Monitor(current?.DataHandlerInstance, this);
            Logger.Instance.WriteLogInfo("AnalyzePage", "RUN_E");
        }

        public delegate void RefreshData();

        public enum LeftPanelVisibleType
        {
            MemberInfo,
            Activity
        }

        /// <summary>
        /// “수정 재측정”버튼클릭했을
        /// 현재 선택되여있는 내담자의 측정을 진행한다.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">object</param>
        public void Remeasure_Button_Click(object sender, RoutedEventArgs e)
        {
            // Remeasures the member shown in the main window's member detail. The member is copied
            // into the view model first and then handed to the window controller as a one-element
            // list.
            BraledorWindowController controller = ((App)Application.Current).BraledorWindowController;
            BraledorWindow mainWindow = Window.GetWindow(this) as BraledorWindow;
            _viewModel.Member = mainWindow.MemberDetail.Member;
            if (controller == null) return;
            controller.RunAnalysis(new List<Member> { _viewModel.Member });
        }

        private async void Activity_Delete_Button_Click(object sender, RoutedEventArgs e)
        {
            // STDDATE holds a 14-digit yyyyMMddHHmmss stamp. Only its six-digit yyMMdd form
            // replaces the {0} placeholder of MessageRemove in the confirmation text.
            DateTime stdDateStr = DateTime.ParseExact(_viewModel.CurrentAnalysis.STDDATE, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
            string message = Resources.MessageRemove.Replace("{0}", stdDateStr.ToString("yyMMdd"));

            Alert alert = new Alert(Resources.MesureResultRemove, message);
            alert.ButtonOkEnable(true);
            alert.ButtonCancelEnable(true);
            // The deletion request is sent only from the OK button of the confirmation dialog;
            // cancelling just closes the dialog.
            alert.btnOK.Click += (o, args) =>
            {
                BraledorApi api = ((App)Application.Current).BraledorRestClient;

                api.Analysis.Delete(
                    _viewModel.CurrentAnalysis.MEMBERID,
                    _viewModel.CurrentAnalysis.STDDATE,
                    (response, handle) =>
                    {
                        // Any status other than 200 OK ends the callback without touching the page
                        // or the member detail.
                        if (response.StatusCode != HttpStatusCode.OK) return;

                        // Marks the next selection as following fresh data;
                        // ActivityList_SelectionChanged passes this flag on and clears it.
                        IsReceivedData = true;

                        _monitor.OnDelete(_viewModel.CurrentAnalysis);

                        try
                        {
                            // A failing member-info refresh is swallowed so that the local removal
                            // below still runs.
                            api.Analysis.UpdateMemberInfo(_viewModel.CurrentAnalysis.MEMBERID);
                        }
                        catch
                        {
                            // ignored
                        }

                        // UI elements are reached through Dispatcher.Invoke so this code can run
                        // from the REST response callback. _analysis and CurrentAnalysis are the
                        // same object because both are set from one argument on selection.
                        Dispatcher.Invoke(() =>
                        {
                            BraledorWindow window = Window.GetWindow(this) as BraledorWindow;
                            // Removes the deleted analysis from the member detail panel, using the
                            // member attached to it.
                            window.MemberDetail.DeleteAnalyze(_analysis, _analysis.Member);
                        });
                    });
            };

            // The alert is hosted in RootDialog. The await ends when the dialog closes, not when
            // the deletion callback finishes.
            await MaterialDesignThemes.Wpf.DialogHost.Show(alert, "RootDialog");
        }

        private async void EmailButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The Outlook ProgID is checked before any sheet work, so a missing client shows a
            // notice instead of building images.
            if (Type.GetTypeFromProgID("Outlook.Application") == null)
            {
                await MaterialDesignThemes.Wpf.DialogHost.Show(
                new Alert(Resources.Notification, Resources.MessageNotInstalledOutlook),
                    "RootDialog");

                return;
            }

            try
            {
                // Tab 3 is the food tab; every other tab emails the main result sheet.
                if (AnalyzePageTabMenu.SelectedIndex == 3)
                {
                    // 2017.03.27 modified for print food sheet
                    string sApVersion = string.Empty;
                    // The first two characters of ApVersion choose the food layout. A version of
                    // two characters or fewer leaves the prefix empty, so neither branch runs and
                    // nothing is sent. For example, a version beginning with "KR" builds the
                    // three-page layout.
                    if (_analysis.Machine.ApVersion.Length > 2)
                    {
                        sApVersion = _analysis.Machine.ApVersion.Substring(0, 2);
                    }

                    // 2018.5.29 modified for print food sheet
                    if(sApVersion.Equals("JP"))
                    {
                        // Each food page is rendered and rescaled by GetBitmapSource to the
                        // default 1240 by 1755 size; this layout yields nine pages. If
                        // GetSheetJP_Food returned null, the Print call throws and the outer catch
                        // logs it.
                        SheetJP_Food printSheetFood = GetSheetJP_Food();

                        Bitmap printMain1 = GetBitmapSource(printSheetFood.Print(1));
                        Bitmap printMain2 = GetBitmapSource(printSheetFood.Print(2));
                        Bitmap printMain3 = GetBitmapSource(printSheetFood.Print(3));
                        Bitmap printMain4 = GetBitmapSource(printSheetFood.Print(4));
                        Bitmap printMain5 = GetBitmapSource(printSheetFood.Print(5));
                        Bitmap printMain6 = GetBitmapSource(printSheetFood.Print(6));
                        Bitmap printMain7 = GetBitmapSource(printSheetFood.Print(7));
                        Bitmap printMain8 = GetBitmapSource(printSheetFood.Print(8));
                        Bitmap printMain9 = GetBitmapSource(printSheetFood.Print(9));

                        OutlookEnableForSendEmailFood(printMain1, printMain2, printMain3, printMain4, printMain5, printMain6, printMain7, printMain8, printMain9);
                    }
                    else if (sApVersion.Equals("KR"))
                    {
                        SheetKR_Food printSheetKRFood = GetSheetKR_Food();

                        Bitmap printMain1 = GetBitmapSource(printSheetKRFood.Print(1));
                        Bitmap printMain2 = GetBitmapSource(printSheetKRFood.Print(2));
                        Bitmap printMain3 = GetBitmapSource(printSheetKRFood.Print(3));

                        // This layout has three pages, so the six remaining slots are null and the
                        // attachment code skips them.
                        OutlookEnableForSendEmailFood(printMain1, printMain2, printMain3, null, null, null, null, null, null);
                    }
                }
                else
                {
                    // With no drawn sheet, drawing starts and a timer polls for the image, because
                    // it appears asynchronously. With a drawn sheet, the existing images are
                    // attached at once.
                    if (_viewModel.ResultSheetViewModel.ResultSheetBitmapImage1 == null)
                    {
                        _viewModel.ResultSheetViewModel.History = _history;
                        _viewModel.ResultSheetViewModel.Analysis = _analysis;

                        _viewModel.ResultSheetViewModel.DrawResultSheet();

                        // Disposes any timer left from an earlier click so that only one poll
                        // runs.
                        tResultSheetLoad?.Dispose();
                        tResultSheetLoad = new System.Threading.Timer(CallBack);
                        // A due time of 0 and a period of 400 ms make the callback fire at once
                        // and then every 400 ms, until Work finds the first image and disposes the
                        // timer.
                        tResultSheetLoad.Change(0, 400);
                    }
                    else
                    {
                        OutlookEnableForSendEmail();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("EmailButton_OnClick", ex.ToString());
            }
        }

        /// <summary>
        /// Alternative mail path that opens a web mail compose page instead of Outlook. A URL
        /// cannot carry attachments, so the method saves the sheet images to the temp folder, lists
        /// their paths in the body, opens that folder in Explorer and then shows a reminder to
        /// attach them.
        /// </summary>
        private async void SendEmailWithBrowserAndAttachment()
        {
            try
            {
                // 사용할 브라우저 선택: "Chrome", "Edge", "Firefox", "기본 브라우저" 중 택1
                String selectedBrowser = "Chrome";

                // Each URL part is escaped with EscapeDataString so that spaces, line breaks or
                // '&' cannot break the query string. A null email becomes an empty recipient.
                String toAddress = System.Uri.EscapeDataString(_viewModel.CurrentAnalysis.Member.Email ?? String.Empty);
                String subject = System.Uri.EscapeDataString(Resources.EmailSubject);

                // 1) 결과화면을 파일(png)로 저장 — 사용자가 직접 첨부할 수 있도록 안내
                String tempDir = Path.GetTempPath();
                String attachmentPath1 = null;
                String attachmentPath2 = null;

                if (_viewModel.ResultSheetViewModel.ResultSheetBitmapImage1 != null)
                {
                    // The file names in the temp folder are fixed, so each call overwrites the
                    // images of the previous one.
                    attachmentPath1 = Path.Combine(tempDir, "Sheet1.png");
                    BitmapImage2Bitmap(_viewModel.ResultSheetViewModel.ResultSheetBitmapImage1).Save(attachmentPath1);
                }
                if (_viewModel.ResultSheetViewModel.ResultSheetBitmapImage2 != null)
                {
                    attachmentPath2 = Path.Combine(tempDir, "Sheet2.png");
                    BitmapImage2Bitmap(_viewModel.ResultSheetViewModel.ResultSheetBitmapImage2).Save(attachmentPath2);
                }

                String attachmentHintBody = "";
                // The hint is appended only when at least one image was saved; with both images
                // saved, the body ends with two path lines.
                if (attachmentPath1 != null || attachmentPath2 != null)
                {
                    attachmentHintBody = "\r\n\r\n※ 아래 파일을 직접 첨부해 주세요.\r\n";
                    if (attachmentPath1 != null) attachmentHintBody += attachmentPath1 + "\r\n";
                    if (attachmentPath2 != null) attachmentHintBody += attachmentPath2 + "\r\n";
                }

                // EmailBody's {0} receives the member name. The hint is appended after formatting,
                // so braces in the paths are never read as format items.
                String bodyText = String.Format(Resources.EmailBody, _viewModel.CurrentAnalysis.Member.Name) + attachmentHintBody;
                String bodyEncoded = System.Uri.EscapeDataString(bodyText);

                // 2) 웹메일(Gmail) 새 메일 작성 URL 구성
                String mailUrl = String.Format(
                    "https://mail.google.com/mail/?view=cm&fs=1&to={0}&su={1}&body={2}",
                    toAddress, subject, bodyEncoded);

                // 3) 선택한 브라우저로 URL 열기
                String browserExe = null;
                // selectedBrowser is a fixed string, so only its case runs. An unknown value
                // leaves browserExe null and takes the shell-execute path, the same as the
                // default-browser case.
                switch (selectedBrowser)
                {
                    case "Chrome":
                        browserExe = @"C:\Program Files\Google\Chrome\Application\chrome.exe";
                        break;
                    case "Edge":
                        browserExe = @"C:\Program Files (x86)\Microsoft\Edge\Application\msedge.exe";
                        break;
                    case "Firefox":
                        browserExe = @"C:\Program Files\Mozilla Firefox\firefox.exe";
                        break;
                    case "기본 브라우저":
                        browserExe = null; // ShellExecute로 기본 브라우저 사용
                        break;
                }

                // 4) 첨부용 폴더를 탐색기로 먼저 열어 사용자가 바로 드래그앤드롭할 수 있게 함
                String folder = Path.GetDirectoryName(attachmentPath1);
                // Explorer opens on the folder of the first saved image so the user can drag the
                // files into the mail.
                System.Diagnostics.Process.Start("explorer.exe", folder);

                // 5) 메일 작성 창 열기
                if (browserExe == null)
                {
                    // UseShellExecute lets Windows open the URL with its default handler, since a
                    // URL is not an executable.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(mailUrl) { UseShellExecute = true });   // ShellExecute
                }
                else
                {
                    // The compose URL is passed as the browser's command-line argument.
                    System.Diagnostics.Process.Start(browserExe, mailUrl);
                }

                // The reminder appears only when files were written, after the browser and
                // Explorer have been started.
                if (attachmentPath1 != null || attachmentPath2 != null)
                {
                    await MaterialDesignThemes.Wpf.DialogHost.Show(
                        new Alert(Resources.Notification, "메일 창이 열리면 안내된 파일을 반드시 첨부해 주세요."),
                        "RootDialog");
                }
            }
            catch (Exception ex)
            {
                // Any failure, from saving files to starting processes, is logged and reported
                // with one generic notice.
                Logger.Instance.WriteLogInfo("SendEmailWithBrowserAndAttachment", ex.ToString());

                await MaterialDesignThemes.Wpf.DialogHost.Show(
                    new Alert(Resources.Notification, "메일 작성 창을 여는 데 실패했습니다."),
                    "RootDialog");
            }
        }

        //2018.03.21 modified for get three print images
        private SheetJP_Food GetSheetJP_Food()
        {
            // Builds the JP food sheet from the shown member's analyses. The loop breaks after its
            // first pass, so only the analysis for the first _history entry is fetched. A non-OK
            // response leaves the list empty, but the sheet is still built from it.
            var Client = ((App)Application.Current).BraledorRestClient;

            List<Analysis> analyses = new List<Analysis>();
            SheetJP_Food sheetJP_Food = null;

            try
            {
                Bitmap backbmp;

                foreach (string stdDate in _history)
                {

                    // Find is called synchronously; its Data holds the analysis for this member ID
                    // and STDDATE.
                    var response = Client.Analysis.Find(_analysis.MEMBERID, stdDate);
                    if (response.StatusCode != HttpStatusCode.OK)
                        break;

                    Analysis analysis = response.Data;

                    // add Set Food Model
                    analyses.Add(analysis);
                    break;

                }

                // The background bitmap comes from ManagerCommon.GetSheetFoodResource for the
                // current Machine with argument 1, and it is set on the sheet before the sheet is
                // returned.
                ManagerCommon.GetSheetFoodResource(Machine, 1, out backbmp);
                sheetJP_Food = new SheetJP_Food(analyses) { BackgroundBitmap = backbmp };
            }
            catch (Exception ex)
            {
                // Any exception from the fetch or the sheet construction is logged and the method
                // returns null, so callers have to handle a null sheet.
                Logger.Instance.WriteLogInfo("GetSheetJP_Food", ex.ToString());

                sheetJP_Food = null;
            }

            return sheetJP_Food;
        }

        //2018.03.21 modified for get three print images
        private SheetKR_Food GetSheetKR_Food()
        {
            // Same flow as GetSheetJP_Food, but it builds SheetKR_Food: only the first _history
            // entry is fetched, and an exception yields null.
            var Client = ((App)Application.Current).BraledorRestClient;

            List<Analysis> analyses = new List<Analysis>();
            SheetKR_Food sheetKR_Food = null;

            try
            {
                Bitmap backbmp;

                foreach (string stdDate in _history)
                {

                    var response = Client.Analysis.Find(_analysis.MEMBERID, stdDate);
                    if (response.StatusCode != HttpStatusCode.OK)
                        break;

                    Analysis analysis = response.Data;

                    // add Set Food Model
                    analyses.Add(analysis);
                    break;

                }

                ManagerCommon.GetSheetFoodResource(Machine, 1, out backbmp);
                sheetKR_Food = new SheetKR_Food(analyses) { BackgroundBitmap = backbmp };
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("SheetKR_Food", ex.ToString());

                sheetKR_Food = null;
            }

            return sheetKR_Food;
        }

        // 본측정 결과 출력물에서 해당 부분만 스크린샷 기능으로 Email전송받을수 있도록 하는 기능추가
        private Bitmap GetBitmapSource(System.Drawing.Image printImage, int width = 0, int height = 0)
        {
            // If either dimension is 0, both are reset to the default 1240 by 1755. For example,
            // width 800 with height 0 gives a 1240 by 1755 bitmap, not one 800 wide.
            if (width == 0 || height == 0)
            {
                width = 1240;
                height = 1755;
            }

            // 비트맵타입 및 해상도 조절
            System.Drawing.Bitmap resizedBitmap = new System.Drawing.Bitmap(width, height);
            // The source image is stretched over the whole target, so a page with another aspect
            // ratio is distorted, not letterboxed. The high-quality settings keep text and lines
            // smooth after scaling.
            using (Graphics g = Graphics.FromImage(resizedBitmap))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.DrawImage(printImage, 0, 0, width, height);
            }
            // The caller owns the returned bitmap; the source image is not disposed here.
            return resizedBitmap;
        }

        private async void OutlookEnableForSendEmail()
        {
            Object outlookApp;
            String tempPath;

            try
            {
                // The check is repeated here because Work calls this method directly from the
                // timer path, bypassing the button's check.
                if (Type.GetTypeFromProgID("Outlook.Application") == null)
                {
                    await MaterialDesignThemes.Wpf.DialogHost.Show(
                    new Alert(Resources.Notification, Resources.MessageNotInstalledOutlook),
                    "RootDialog");
                    return;
                }

                // A COM instance is created from the class id and cast to Outlook.Application to
                // create a mail item. The item is held as dynamic, so its property and method
                // calls bind at run time.
                outlookApp = Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));

                dynamic mailItem = ((Outlook.Application)outlookApp).CreateItem(Outlook.OlItemType.olMailItem);

                mailItem.Subject = Resources.EmailSubject;
                // The recipient, and the name filling EmailBody's {0}, come from the member
                // attached to CurrentAnalysis in ActivityList_SelectionChanged.
                mailItem.To = _viewModel.CurrentAnalysis.Member.Email;
                mailItem.Body = String.Format(Resources.EmailBody, _viewModel.CurrentAnalysis.Member.Name);
                mailItem.Importance = Outlook.OlImportance.olImportanceLow;

                tempPath = Path.GetTempPath();

                // Each sheet image present is converted to a GDI+ bitmap, saved under a .png name
                // in the temp folder and attached. GetTempPath returns a path ending in a
                // separator, so plain concatenation forms a valid file path.
                if (_viewModel.ResultSheetViewModel.ResultSheetBitmapImage1 != null)
                {
                    String attachmentPath = tempPath + "Sheet1.png";
                    BitmapImage2Bitmap(_viewModel.ResultSheetViewModel.ResultSheetBitmapImage1).Save(attachmentPath);

                    // olByValue copies the file into the item, and 1 is the Position argument of
                    // Attachments.Add.
                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                if (_viewModel.ResultSheetViewModel.ResultSheetBitmapImage2 != null)
                {
                    String attachmentPath = tempPath + "Sheet2.png";
                    BitmapImage2Bitmap(_viewModel.ResultSheetViewModel.ResultSheetBitmapImage2).Save(attachmentPath);

                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                // Display(false) opens the draft without blocking, leaving the user to edit and
                // send it in Outlook; nothing is sent automatically.
                mailItem.Display(false);
            }
            catch (Exception ex)
            {
                // Creation and attachment failures are logged under this method's name and
                // reported as a client launch failure.
                Logger.Instance.WriteLogInfo("OutlookEnableForSendEmail", ex.ToString());

                await MaterialDesignThemes.Wpf.DialogHost.Show(
                new Alert(Resources.Notification, Resources.EmailClientNotLaunch),
                    "RootDialog");
            }
        }

        /// <summary>
        /// Same Outlook flow as OutlookEnableForSendEmail, but for up to nine food pages. Each
        /// non-null bitmap is saved as FoodN.png, where N is its parameter position, and attached
        /// in that order. Null slots are skipped, so the KR layout attaches Food1 to Food3 only.
        /// </summary>
        private async void OutlookEnableForSendEmailFood(Bitmap food1, Bitmap food2, Bitmap food3, Bitmap food4, Bitmap food5, Bitmap food6, Bitmap food7, Bitmap food8, Bitmap food9)
        {
            Object outlookApp;
            String tempPath;

            try
            {
                if (Type.GetTypeFromProgID("Outlook.Application") == null)
                {
                    await MaterialDesignThemes.Wpf.DialogHost.Show(
                    new Alert(Resources.Notification, Resources.MessageNotInstalledOutlook),
                        "RootDialog");
                    return;
                }

                outlookApp = Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));

                dynamic mailItem = ((Outlook.Application)outlookApp).CreateItem(Outlook.OlItemType.olMailItem);

                mailItem.Subject = Resources.EmailSubject;
                mailItem.To = _viewModel.CurrentAnalysis.Member.Email;
                mailItem.Body = String.Format(Resources.EmailBody, _viewModel.CurrentAnalysis.Member.Name);
                mailItem.Importance = Outlook.OlImportance.olImportanceLow;

                tempPath = Path.GetTempPath();

                // 2018.06.26 modified for attachment sheet
                if (food1 != null)
                {
                    String attachmentPath = tempPath + "Food1.png";
                    food1.Save(attachmentPath);

                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                if (food2 != null)
                {
                    String attachmentPath = tempPath + "Food2.png";
                    food2.Save(attachmentPath);

                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                if (food3 != null)
                {
                    String attachmentPath = tempPath + "Food3.png";
                    food3.Save(attachmentPath);

                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                if (food4 != null)
                {
                    String attachmentPath = tempPath + "Food4.png";
                    food4.Save(attachmentPath);

                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                if (food5 != null)
                {
                    String attachmentPath = tempPath + "Food5.png";
                    food5.Save(attachmentPath);

                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                if (food6 != null)
                {
                    String attachmentPath = tempPath + "Food6.png";
                    food6.Save(attachmentPath);

                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                if (food7 != null)
                {
                    String attachmentPath = tempPath + "Food7.png";
                    food7.Save(attachmentPath);

                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                if (food8 != null)
                {
                    String attachmentPath = tempPath + "Food8.png";
                    food8.Save(attachmentPath);

                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                if (food9 != null)
                {
                    String attachmentPath = tempPath + "Food9.png";
                    food9.Save(attachmentPath);

                    mailItem.Attachments.Add(attachmentPath, Outlook.OlAttachmentType.olByValue, 1, "");
                }

                mailItem.Display(false);
            }
            catch (Exception ex)
            {
                // Logs under the same label as OutlookEnableForSendEmail, so both mail paths share
                // one log tag.
                Logger.Instance.WriteLogInfo("OutlookEnableForSendEmail", ex.ToString());

                await MaterialDesignThemes.Wpf.DialogHost.Show(
                new Alert(Resources.Notification, Resources.EmailClientNotLaunch),
                    "RootDialog");
            }
        }

        /// <summary>
        /// Converts a WPF BitmapImage to a GDI+ bitmap by encoding it as BMP into memory and
        /// decoding that stream.
        /// </summary>
        private System.Drawing.Bitmap BitmapImage2Bitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();

                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);

                // The outer Bitmap(Image) constructor builds a separate bitmap from the decoded
                // one. The result therefore stays usable after the using block disposes the stream
                // that the inner bitmap was read from.
                return new System.Drawing.Bitmap(new System.Drawing.Bitmap(outStream));
            }
        }

        /// <summary>
        /// The timer runs this on a thread-pool thread, so it only queues Work on the page's
        /// dispatcher, where the view model and the Outlook call are used.
        /// </summary>
        private void CallBack(Object state)
        {
            Dispatcher.BeginInvoke(new TimerEventFiredDelegate(Work));
        }

        private void Work()
        {
            // Each tick does nothing until the background draw has produced the first image. The
            // first tick that finds it disposes the timer and opens the mail.
            if (_viewModel.ResultSheetViewModel.ResultSheetBitmapImage1 != null)
            {
                tResultSheetLoad.Dispose();
                OutlookEnableForSendEmail();
            }
        }

        private delegate void TimerEventFiredDelegate();

        private async void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            //2018.03.21 modified for Andoroid food sheet
            if (AnalyzePageTabMenu.SelectedIndex == 3)
            {
                // On the food tab, the print dialog opens only when food or exercise results are
                // enabled in settings; otherwise the click does nothing.
                if (Settings.Default.ResultFood || Settings.Default.ResultExercise)
                {
                    // This overload takes no PrintFormat, unlike the path for the other tabs
                    // below.
                    PrintView dialogContent = new PrintView(_analysis, _history, Machine);

                    // show the dialog
                    await MaterialDesignThemes.Wpf.DialogHost.Show(dialogContent, "RootDialog");

                    // Show returns when the dialog closes, and the print thread is then stopped so
                    // it does not outlive the dialog.
                    dialogContent.PrintThreadAbort();
                }
            }
            else
            {
                // PrintFormat is the value read from the selected analysis on selection.
                PrintView dialogContent = new PrintView(_analysis, _history, Machine, PrintFormat);

                await MaterialDesignThemes.Wpf.DialogHost.Show(dialogContent, "RootDialog");

                dialogContent.PrintThreadAbort();
            }
        }

        private void MemoButton_OnClick(object sender, RoutedEventArgs e)
        {
            BraledorWindow window = Window.GetWindow(this) as BraledorWindow;
            if (window == null) return;

            // The memo window gets the main window as ParentWindow and is shown modeless while the
            // main window is disabled. This method does not enable the main window again.
            Memo memo = new Memo(_viewModel.CurrentAnalysis) { ParentWindow = window };
            memo.Show();

            window.IsEnabled = false;
        }

        private async void QRCodeButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The QR dialog receives the shown analysis, and the await lasts until it closes.
            await MaterialDesignThemes.Wpf.DialogHost.Show(new QRCode(_analysis), "RootDialog");
        }

        private void HomeButton_Click(object sender, RoutedEventArgs e)
        {
            // Selecting index 0 of the left navigation list returns the main window to its first
            // page.
            BraledorWindow window = Window.GetWindow(this) as BraledorWindow;
            window.LeftNavigationList.SelectedIndex = 0;
        }

        /// <summary>
        /// Drops both result sheet images and calls Cleanup on each card view model and then on the
        /// page view model. Nulling ResultSheetBitmapImage1 is what makes the tab, selection and
        /// email handlers redraw the sheet next time. An exception is only written to the console,
        /// and it ends the sequence at the failing card.
        /// </summary>
        public void ActivityList_ResultSheet_Clear()
        {
            try
            {
                if (_viewModel != null)
                {
                    _viewModel.ResultSheetViewModel.ResultSheetBitmapImage1 = null;
                    _viewModel.ResultSheetViewModel.ResultSheetBitmapImage2 = null;

                    _viewModel.ComprehensiveEvaluationViewModel.Cleanup();
                    _viewModel.SkeletalMuscleBodyFatObesityAnalysisViewModel.Cleanup();
                    _viewModel.SkeletalMuscleBodyFatObesityAnalysisUFCViewModel.Cleanup();
                    _viewModel.SkeletalMuscleBodyFatObesityAnalysisColorViewModel.Cleanup();
                    this._viewModel.BodyCompositionViewModel.Cleanup();
                    this._viewModel.VisceralFatViewModel.Cleanup();
                    this._viewModel.PartMuscleBodyFatViewModel.Cleanup();
                    this._viewModel.BodyWaterViewModel.Cleanup();
                    this._viewModel.BloodPressureViewModel.Cleanup();
                    this._viewModel.ChildGrowthViewModel.Cleanup();
                    this._viewModel.AccumulateGraphViewModel.Cleanup();
                    this._viewModel.ResultSheetViewModel.Cleanup();
                    this._viewModel.FoodJapanViewModel.Cleanup();
                    this._viewModel.FoodKoreaViewModel.Cleanup();
                    this._viewModel.Cleanup();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Entry point for a new selection from the activity list. It stores the record, derives
        /// tab state and passes the data to the view model. It then redraws the result sheet when
        /// needed, sets food-card inputs and graph notes by the UI language tag, and sets checkbox
        /// titles by region code. The inner steps log their failures under separate labels, so a
        /// failing food card does not stop the region step.
        /// </summary>
        public void ActivityList_SelectionChanged(Member member, Analysis analysis, string[] history)
        {
            try
            {
                _analysis = analysis;
                _history = history;

                // Runs after _analysis is stored, because tab visibility is computed from
                // _analysis.Machine.
                this.SetAnalyzePageTabEnabled();

                Machine = _analysis.Machine;

                // 2019.04.22 updated for Print layout
                PrintFormat = _analysis.PrintFormat;

                // IsReceivedData is handed over once and then cleared, so only this selection sees
                // a flag set by a delete or by page load.
                _viewModel.Member = member;
                _viewModel.IsReceivedData = IsReceivedData;
                IsReceivedData = false;

                // The member passed in is attached to the analysis object itself. The Outlook mail
                // and the monitor later read it back through CurrentAnalysis.Member and
                // _analysis.Member.
                _viewModel.CurrentAnalysis = analysis;
                _viewModel.CurrentAnalysis.Member = member;

                // The sheet is prepared only when tab 2 is open or a reload was requested;
                // otherwise the tab handler draws it when tab 2 is opened.
                if (AnalyzePageTabMenu.SelectedIndex == 2 || IsReloadResultSheet == true)
                {
                    try
                    {
                        _viewModel.ResultSheetViewModel.History = history;

                        // Redraws when a reload is forced, nothing is drawn yet, another STDDATE
                        // is selected, or the same STDDATE is selected with its first image
                        // missing. For example, reselecting the shown record while image 1 exists
                        // skips drawing and only reassigns Analysis.
                        if (IsReloadResultSheet == true
                            || _viewModel.ResultSheetViewModel.Analysis == null
                            || !_viewModel.ResultSheetViewModel.Analysis.STDDATE.Equals(analysis.STDDATE)
                            || (_viewModel.ResultSheetViewModel.Analysis.STDDATE.Equals(analysis.STDDATE) && _viewModel.ResultSheetViewModel.ResultSheetBitmapImage1 == null))
                        {
                            _viewModel.ResultSheetViewModel.Analysis = analysis;
                            _viewModel.ResultSheetViewModel.DrawResultSheet();
                        }
                        // Analysis is also set after the conditional, so the view model points at
                        // the current record even when no redraw happened.
                        _viewModel.ResultSheetViewModel.Analysis = analysis;
                    }
                    finally
                    {
                        IsReloadResultSheet = false;
                    }
                }

                if (Settings.Default.LanguageTag.Equals("ja-JP"))
                {
                    try
                    {
                        // Index 2 is the default activity level. The loop has no break, so it
                        // keeps the last list index whose value equals the analysis activity value
                        // compared as Single.
                        int nDefaultActivity = 2;
                        List<ManagerCommon.ActivityClass> ActivityClassList = ManagerCommon.GetActivityClassList();
                        for (int i = 0; i < ActivityClassList.Count; i++)
                        {
                            if (ActivityClassList[i].sngValue == (Single)_analysis.USERACTIVITYVALUE)
                            {
                                nDefaultActivity = i;
                            }
                        }
                        this.CardJapanFoodCalory.cmbActivity.SelectedIndex = nDefaultActivity;
                        // The weekly value is formatted with one decimal, for example 0.5 as "0.5"
                        // and 1 as "1.0", and then looked up among the combo items. No match gives
                        // -1, which clears the selection.
                        this.CardJapanFoodCalory.cmbOneWeekControl.SelectedIndex = this.CardJapanFoodCalory.cmbOneWeekControl.Items.IndexOf(string.Format("{0:0.0}", _analysis.USERONEWEEKCONTROL));
                        // Calling the card's measure handler directly recomputes the card from the
                        // inputs just set.
                        CardJapanFoodCalory.MeasureButton_Click(CardJapanFoodCalory.MeasureButton, null);

                        // Only ja-JP shows the visceral fat ratio column and graph; ko-KR and
                        // every other tag collapse them.
                        _viewModel.AccumulateGraphViewModel.VisibilityVisceralFatRatioGridColumn = Visibility.Visible;
                        _viewModel.AccumulateGraphViewModel.VisibilityVisceralFatRatio = Visibility.Visible;
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.WriteLogInfo("ActivityList_SelectionChanged 1", ex.ToString());
                    }
                    
                    // Without a serial manager, the else branch below clears all three graph
                    // notes.
                    if (((App)Application.Current).SerialManager != null)
                    {
                        // The connected device name is preferred. An empty name falls back to the
                        // analysis machine code through the two tables below.
                        String deviceVersion = IoCommon.GetDeviceName(((App)Application.Current).SerialManager.DeviceVersion);

                        // The first table covers codes with a lowercase second letter. "Mt" is
                        // tested on its own before the else-if chain, and that chain cannot
                        // override it because none of its codes equal "Mt".
                        if (deviceVersion.Equals(String.Empty))
                        {
                            if (_analysis.Machine.MachineCode.Equals("Mt"))
                            {
                                deviceVersion = "TSP3";
                            }
                            if (_analysis.Machine.MachineCode.Equals("Mw"))
                            {
                                deviceVersion = "BC720";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("Mx"))
                            {
                                deviceVersion = "BC720M";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("Mg"))
                            {
                                deviceVersion = "BC380";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("Mh"))
                            {
                                deviceVersion = "BC381";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("Mv"))
                            {
                                deviceVersion = "BC380M";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("Mf"))
                            {
                                deviceVersion = "BC360";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("Ma"))
                            {
                                deviceVersion = "BC300";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("Mc"))
                            {
                                deviceVersion = "BC560M";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("Md"))
                            {
                                deviceVersion = "BC560";
                            }
                        }
                        // The second table covers uppercase codes and applies only if the first
                        // one left the name empty. For example, code "MB" misses the first table
                        // and gets "BC380" here, which for an adult member sets only the edema
                        // note.
                        if (deviceVersion.Equals(String.Empty))
                        {
                            if (_analysis.Machine.MachineCode.Equals("MW"))
                            {
                                deviceVersion = "BC720";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("MB"))
                            {
                                deviceVersion = "BC380";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("MF"))
                            {
                                deviceVersion = "BC360";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("MA"))
                            {
                                deviceVersion = "BC300";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("MC"))
                            {
                                deviceVersion = "BC560M";
                            }
                            else if (_analysis.Machine.MachineCode.Equals("MD"))
                            {
                                deviceVersion = "BC560";
                            }
                        }
                        // Names are compared upper-cased. For a kid, the first three groups show
                        // the kid VFA note only when VisFatArea is 0 and differ in the edema note.
                        // The next two show all three notes, and any other name shows the water
                        // and edema notes but no VFA note.
                        if (ManagerCommon.IsKid(analysis.AnalysisDate, analysis.Member.Birthday))
                        {
                            if (deviceVersion.ToUpper().Equals("BC720") || deviceVersion.ToUpper().Equals("BC720M") || deviceVersion.ToUpper().Equals("TSP3"))
                            {
                                // 20161207 modified for KIDE VFA
                                if (_analysis.VisFatArea.Value == 0)
                                {
                                    _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = Resources.GraphVfaViewCommentKide;
                                }
                                else
                                {
                                    _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                                }

                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = string.Empty;
                            }
                            else if (deviceVersion.ToUpper().Equals("BC380M") || deviceVersion.ToUpper().Equals("BC560M") || deviceVersion.ToUpper().Equals("BC560"))
                            {
                                // 20161207 modified for KIDE VFA
                                if (_analysis.VisFatArea.Value == 0)
                                {
                                    _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = Resources.GraphVfaViewCommentKide;
                                }
                                else
                                {
                                    _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                                }

                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = string.Empty;
                            }
                            else if (deviceVersion.ToUpper().Equals("BC380") || deviceVersion.ToUpper().Equals("BC381"))
                            {
                                // 20161207 modified for KIDE VFA
                                if (_analysis.VisFatArea.Value == 0)
                                {
                                    _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = Resources.GraphVfaViewCommentKide;
                                }
                                else
                                {
                                    _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                                }

                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = Resources.GraphEdemaViewComment;
                            }
                            else if (deviceVersion.ToUpper().Equals("BC360"))
                            {
                                _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = Resources.GraphVfaViewComment;
                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = Resources.GraphIcwEcwViewComment;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = Resources.GraphEdemaViewComment;
                            }
                            else if (deviceVersion.ToUpper().Equals("BC300"))
                            {
                                _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = Resources.GraphVfaViewComment;
                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = Resources.GraphIcwEcwViewComment;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = Resources.GraphEdemaViewComment;
                            }
                            else
                            {
                                _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = Resources.GraphIcwEcwViewComment;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = Resources.GraphEdemaViewComment;
                            }
                        }
                        else
                        {
                            // For adults, the first two groups clear all notes and the third shows
                            // only the edema note. The next two show all three notes, and any
                            // other name shows none.
                            if (deviceVersion.ToUpper().Equals("BC720") || deviceVersion.ToUpper().Equals("BC720M") || deviceVersion.ToUpper().Equals("TSP3"))
                            {
                                _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = string.Empty;
                            }
                            else if (deviceVersion.ToUpper().Equals("BC380M") || deviceVersion.ToUpper().Equals("BC560M") || deviceVersion.ToUpper().Equals("BC560"))
                            {
                                _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = string.Empty;
                            }
                            else if (deviceVersion.ToUpper().Equals("BC380") || deviceVersion.ToUpper().Equals("BC381"))
                            {
                                _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = Resources.GraphEdemaViewComment;
                            }
                            else if (deviceVersion.ToUpper().Equals("BC360"))
                            {
                                _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = Resources.GraphVfaViewComment;
                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = Resources.GraphIcwEcwViewComment;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = Resources.GraphEdemaViewComment;
                            }
                            else if (deviceVersion.ToUpper().Equals("BC300"))
                            {
                                _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = Resources.GraphVfaViewComment;
                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = Resources.GraphIcwEcwViewComment;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = Resources.GraphEdemaViewComment;
                            }
                            else
                            {
                                _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = string.Empty;
                                _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                        _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = string.Empty;
                        _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = string.Empty;
                    }
                }
                else if (Settings.Default.LanguageTag.Equals("ko-KR"))
                {
                    // ko-KR sets up the Korean food card the same way as the Japanese one. It then
                    // collapses the visceral fat ratio and clears all notes without checking the
                    // device.
                    try
                    {
                        int nDefaultActivity = 2;
                        List<ManagerCommon.ActivityClass> ActivityClassList = ManagerCommon.GetActivityClassList();
                        for (int i = 0; i < ActivityClassList.Count; i++)
                        {
                            if (ActivityClassList[i].sngValue == (Single)_analysis.USERACTIVITYVALUE)
                            {
                                nDefaultActivity = i;
                            }
                        }
                        this.CardKoreaFoodCalory.cmbActivity.SelectedIndex = nDefaultActivity;
                        this.CardKoreaFoodCalory.cmbOneWeekControl.SelectedIndex = this.CardKoreaFoodCalory.cmbOneWeekControl.Items.IndexOf(string.Format("{0:0.0}", _analysis.USERONEWEEKCONTROL));
                        CardKoreaFoodCalory.MeasureButton_Click(CardKoreaFoodCalory.MeasureButton, null);

                        _viewModel.AccumulateGraphViewModel.VisibilityVisceralFatRatioGridColumn = Visibility.Collapsed;
                        _viewModel.AccumulateGraphViewModel.VisibilityVisceralFatRatio = Visibility.Collapsed;
                        
                        _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                        _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = string.Empty;
                        _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.WriteLogInfo("ActivityList_SelectionChanged 10", ex.ToString());
                    }
                }
                else
                {
                    // Any other language only collapses the ratio column and clears the notes; the
                    // food cards are not touched.
                    try
                    {
                        _viewModel.AccumulateGraphViewModel.VisibilityVisceralFatRatioGridColumn = Visibility.Collapsed;
                        _viewModel.AccumulateGraphViewModel.VisibilityVisceralFatRatio = Visibility.Collapsed;

                        _viewModel.AccumulateGraphViewModel.GraphVfaViewCommentString = string.Empty;
                        _viewModel.AccumulateGraphViewModel.GraphIcwEcwViewCommentString = string.Empty;
                        _viewModel.AccumulateGraphViewModel.GraphEdemaViewCommentString = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.WriteLogInfo("ActivityList_SelectionChanged 11", ex.ToString());
                    }
                }

                //RegionCode
                if (Settings.Default.RegionCode.Equals("UFC"))
                {
                    // In the UFC region the TBW/LBM checkbox is forced on, its row is shown and
                    // the water checkboxes take the UFC titles. Other regions force it off and
                    // restore the standard titles. Exceptions from the checkbox setter are ignored
                    // so the titles are still applied.
                    try
                    {
                        if (_viewModel.AccumulateGraphViewModel.TbwLbmCheckBox == false)
                        {
                            _viewModel.AccumulateGraphViewModel.TbwLbmCheckBox = true;
                        }
                    }
                    catch
                    { }

                    _viewModel.AccumulateGraphViewModel.VisibilityUFCTbwLbm = Visibility.Visible;
                    _viewModel.AccumulateGraphViewModel.ExtraCellularWaterRateCheckBoxTitle = Resources.UFC_EcwTbwAccumulate;
                    _viewModel.AccumulateGraphViewModel.BodyWaterCheckBoxTitle = Resources.UFC_TbwAccumulate;
                }
                else
                {
                    try
                    {
                        if (_viewModel.AccumulateGraphViewModel.TbwLbmCheckBox == true)
                        {
                            _viewModel.AccumulateGraphViewModel.TbwLbmCheckBox = false;
                        }
                    }
                    catch
                    { }

                    _viewModel.AccumulateGraphViewModel.VisibilityUFCTbwLbm = Visibility.Collapsed;
                    _viewModel.AccumulateGraphViewModel.ExtraCellularWaterRateCheckBoxTitle = Resources.ExtraCellularWaterRate;
                    _viewModel.AccumulateGraphViewModel.BodyWaterCheckBoxTitle = Resources.BodyWater;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("ActivityList_SelectionChanged", ex.ToString());
            }
        }

        /// <summary>
        /// Tab selected before the current change. It starts at -1, so the first arrival on tab 2
        /// counts as a change.
        /// </summary>
        private int nPrevTabIndex = -1;
        private void AnalyzePageTabMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                TabControl tabControl = sender as TabControl;


                // Tab 2 is the result sheet. It is drawn only when arriving from another tab with
                // no first image, and the cards are cleaned up first so the draw starts from empty
                // state.
                if (tabControl?.SelectedIndex == 2)
                {
                    _viewModel.ResultSheetViewModel.History = _history;
                    if (nPrevTabIndex != tabControl?.SelectedIndex)
                    {
                        if (_viewModel.ResultSheetViewModel.ResultSheetBitmapImage1 == null)
                        {
                            this.ActivityList_ResultSheet_Clear();
                            _viewModel.ResultSheetViewModel.Analysis = _viewModel.CurrentAnalysis;
                            _viewModel.ResultSheetViewModel.DrawResultSheet();
                        }
                    }
                    // Analysis is reassigned on every tab-2 event, even without a redraw, as in
                    // the selection handler.
                    _viewModel.ResultSheetViewModel.Analysis = _viewModel.CurrentAnalysis;
                }

                // The previous index is updated only after the tab-2 check, so that check compares
                // against the tab the user came from.
                if (nPrevTabIndex != tabControl?.SelectedIndex)
                {
                    nPrevTabIndex = tabControl.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("AnalyzePageTabMenu_SelectionChanged", ex.ToString());
            }
        }

        /// <summary>
        /// Sets tab, card and button availability from _analysis.Machine and the language settings.
        /// A missing header or a null analysis raises an exception that one of the two empty
        /// catches absorbs. That ends the method at that point, so later steps such as the button
        /// states are skipped.
        /// </summary>
        private void SetAnalyzePageTabEnabled()
        {
            try
            {

                // Headers are taken in display order. The first three tabs are enabled, and the
                // food tab at index 3 starts disabled and hidden.
                this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[1].IsEnabled = true;
                this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[0].IsEnabled = true;
                this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[2].IsEnabled = true;

                this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[3].IsEnabled = false;
                this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[3].Visibility = Visibility.Hidden;

                // The food tab is shown only when three values agree: the language code from
                // ApVersion, the UI language tag, and a BC-series machine code. The accepted pairs
                // are JP with ja-JP and KR with ko-KR.
                if (Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag).Equals("JP")
                    && (Settings.Default.LanguageTag.Equals("ja-JP")
                    && IoCommon.IsBCSeriesType(_analysis.Machine.MachineCode)))
                {
                    this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[3].IsEnabled = true;
                    this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[3].Visibility = Visibility.Visible;
                }
                else if (Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag).Equals("KR")
                    && (Settings.Default.LanguageTag.Equals("ko-KR")
                    && IoCommon.IsBCSeriesType(_analysis.Machine.MachineCode)))
                {
                    this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[3].IsEnabled = true;
                    this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[3].Visibility = Visibility.Visible;
                }
                else
                {
                    this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[3].IsEnabled = false;
                    this.AnalyzePageTabMenu.GetOrderedHeaders().ToList()[3].Visibility = Visibility.Collapsed;
                    // If the food tab was open when it becomes unavailable, the selection moves to
                    // the first tab so no collapsed tab stays selected.
                    if (AnalyzePageTabMenu.SelectedIndex == 3)
                    {
                        AnalyzePageTabMenu.SelectedIndex = 0;
                    }
                }
                
                // For these machine codes the second part-muscle tab is hidden and the first one
                // selected; every other code shows the second tab.
                if (_analysis.Machine.MachineCode == "Ma" || _analysis.Machine.MachineCode == "Mf")
                {
                    this.CardPartMuscleBodyFat.TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Collapsed;
                    this.CardPartMuscleBodyFat.TabMenu.SelectedIndex = 0;
                }
                else if (_analysis.Machine.MachineCode.Equals("XT") || _analysis.Machine.MachineCode.Equals("X7") || _analysis.Machine.MachineCode.Equals("I3"))
                {
                    this.CardPartMuscleBodyFat.TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Collapsed;
                    this.CardPartMuscleBodyFat.TabMenu.SelectedIndex = 0;
                }
                else
                {
                    this.CardPartMuscleBodyFat.TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Visible;
                }

                //BC7 2018-05-02
                //===BC-7차 tbw ecw icw edema가 아닌 경우===
                //dsAnalysis.ICW예측부위별체수분부위별[0]/100 틀리는 경우(다를 수 있음을 인지하고 공지하였으므로 의사결정 필요 없으며, v3-ap에 의해 데이터가 결정됨, edema의 경우 항상 값이 없다고 보임)
                //일 경우 ICW 및 ECW가 아닌 경우라고 분류,
                //edema의 경우 데이터 없음(항상 기존값과 같다고 볼 수 있음)
                if (_analysis.Machine.MachineCode == "Mw" || _analysis.Machine.MachineCode == "Mx" || _analysis.Machine.MachineCode == "Mv" || _analysis.Machine.MachineCode == "Mt" || _analysis.Machine.MachineCode == "Mc" || _analysis.Machine.MachineCode == "Mi" || _analysis.Machine.MachineCode == "Mj" || _analysis.Machine.MachineCode == "Mk" || _analysis.Machine.MachineCode == "Md")
                {
                    // For this group of codes the body water card is shown with its three tabs.
                    // The ICW/ECW tab stays only when both trunk values are positive, and the
                    // edema tab only when the edema trunk value is positive. The last assignment
                    // selects the first tab whichever tabs remain.
                    this.CardBodyWater.Visibility = Visibility.Visible;
                    // BeginInit and EndInit bracket the visibility resets so the tab control takes
                    // them as one initialization batch.
                    this.CardBodyWater.TabMenu.BeginInit();
                    this.CardBodyWater.TabMenu.GetOrderedHeaders().ToList()[0].Visibility = Visibility.Visible;
                    this.CardBodyWater.TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Visible;
                    this.CardBodyWater.TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Visible;
                    this.CardBodyWater.TabMenu.EndInit();
                    if(_analysis.IntCellWater.TrunkValue > 0 && _analysis.ExtCellWater.TrunkValue > 0 )
                    {
                        this.CardBodyWater.TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Visible;
                        this.CardBodyWater.TabMenu.SelectedIndex = 1;
                    }
                    else
                    {
                        this.CardBodyWater.TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Collapsed;
                        this.CardBodyWater.TabMenu.SelectedIndex = 0;
                    }
                    if (_analysis.Edema.TrunkValue > 0 )
                    {
                        this.CardBodyWater.TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Visible;
                        this.CardBodyWater.TabMenu.SelectedIndex = 2;
                    }
                    else
                    {
                        this.CardBodyWater.TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Collapsed;
                        this.CardBodyWater.TabMenu.SelectedIndex = 0;
                    }
                    this.CardBodyWater.TabMenu.SelectedIndex = 0;
                }
                else if (_analysis.Machine.MachineCode.Equals("Mg") || _analysis.Machine.MachineCode.Equals("Mh")  || _analysis.Machine.MachineCode =="Mb")
                {
                    // For these codes the card is shown only when ApVersion maps to JP. The edema
                    // tab is always hidden, and the ICW/ECW tab needs both trunk values positive.
                    if (Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag).Equals("JP"))
                    {
                        this.CardBodyWater.Visibility = Visibility.Visible;
                        if (_analysis.IntCellWater.TrunkValue > 0 && _analysis.ExtCellWater.TrunkValue > 0)
                        {
                            this.CardBodyWater.TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.CardBodyWater.TabMenu.GetOrderedHeaders().ToList()[1].Visibility = Visibility.Collapsed;
                            this.CardBodyWater.TabMenu.SelectedIndex = 0;
                        }
                        this.CardBodyWater.TabMenu.GetOrderedHeaders().ToList()[2].Visibility = Visibility.Collapsed;

                    }
                    else
                    {
                        this.CardBodyWater.Visibility = Visibility.Collapsed;
                    }

                }
                else if (_analysis.Machine.MachineCode == "Mf")
                {
                    // Both language outcomes collapse the card for this code.
                    if (Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag).Equals("JP"))
                    {
                        this.CardBodyWater.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.CardBodyWater.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    this.CardBodyWater.Visibility = Visibility.Collapsed;
                }
                // Email and print are enabled only for BC-series machine codes. The QR button is
                // collapsed at the end in both cases, so it stays hidden for every machine.
                if (_analysis != null && _analysis.Machine != null)
                {
                    if (IoCommon.IsBCSeriesType(_analysis.Machine.MachineCode))
                    {
                        EmailButton.IsEnabled = true;
                        PrintButton.IsEnabled = true;
                        QRCodeButton.Visibility = Visibility.Visible;
                        QRCodeButton.IsEnabled = true;
                    }
                    else
                    {
                        EmailButton.IsEnabled = false;
                        PrintButton.IsEnabled = false;
                        QRCodeButton.IsEnabled = false;
                    }
                    QRCodeButton.Visibility = Visibility.Collapsed;
                }
            }
            catch (NullReferenceException)
            {
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }


        /// <summary>
        /// 정해진 화면의 스크린 샷 기능
        /// </summary>
        /// <param name="target"></param>
        /// <param name="dpiX"></param>
        /// <param name="dpiY"></param>
        /// <returns></returns>
        private static System.Windows.Media.Imaging.BitmapSource CaptureScreen(System.Windows.Media.Visual target, double dpiX, double dpiY)
        {
            // A null target gives null instead of a bitmap.
            if (target == null)
            {
                return null;
            }

            System.Windows.Rect bounds = System.Windows.Media.VisualTreeHelper.GetDescendantBounds(target);

            // Pixel size scales the bounds from 96 DPI; for example, bounds of 500 by 300 at 144
            // DPI give 750 by 450 pixels.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)(bounds.Width * dpiX / 96.0),
                                                            (int)(bounds.Height * dpiY / 96.0),
                                                            dpiX,
                                                            dpiY,
                                                            System.Windows.Media.PixelFormats.Pbgra32);

            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext ctx = dv.RenderOpen())
            {
                // The VisualBrush maps the visual's content onto a rectangle at the origin, so the
                // capture starts at (0,0) even when the bounds are offset.
                VisualBrush vb = new VisualBrush(target);
                ctx.DrawRectangle(vb, null, new System.Windows.Rect(new System.Windows.Point(), bounds.Size));
            }

            rtb.Render(dv);
            return rtb;
        }

        private Bitmap BitmapFromSource(System.Windows.Media.Imaging.BitmapSource bitmapsource)
        {
            // Encodes the WPF source as PNG into memory and decodes it as a GDI+ bitmap.
            Bitmap bitmap;
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new System.Windows.Media.Imaging.PngBitmapEncoder();
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                bitmap = new System.Drawing.Bitmap(outStream);
            }
            return bitmap;
        }

        private void AnalyzePageTabMenu_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Marks the next selection as fresh and applies tab state for whatever analysis is
            // stored. Remeasure stays enabled only while a serial manager exists and is connected.
            IsReceivedData = true;
            SetAnalyzePageTabEnabled();

            SerialManager serialManager = ((App)Application.Current).SerialManager;
            RemeasureButton.IsEnabled = serialManager != null && serialManager.IsConnected;
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Left through Key.Down is the contiguous range of the four arrow keys. Marking
            // them and Tab as handled stops further routing of these keys.
            if ((e.Key >= Key.Left && e.Key <= Key.Down) || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Observer of the application's DataHandler that keeps the page in step with member edits.
        /// It subscribes in its constructor, and the page calls its OnDelete directly after a
        /// successful removal.
        /// </summary>
        public class Monitor : ViewModelMonitor
        {
            private IDisposable _cancel;
            private readonly AnalyzePage _analyzePage;
            public Monitor(DataHandler handler, AnalyzePage analyzePage)
            {
                _analyzePage = analyzePage;
                Subscribe(handler);
            }

            public override void OnCompleted()
            {
            }

            public override void OnError(Exception error)
            {
            }

            public override void Subscribe(DataHandler provider)
            {
                // The subscription handle is kept so that Unsubscribe can dispose it.
                _cancel = provider.Subscribe(this);
            }

            public override void Unsubscribe()
            {
                _cancel.Dispose();
            }

            public override void OnInsert(object value)
            {
                
            }

            public override void OnUpdate(object value)
            {
                // Only Member updates are handled. For the member of the shown analysis, the view
                // model name and the analysis member are replaced; other members and other values
                // are ignored. The null-conditional chain covers the case where no analysis is
                // selected yet.
                Member item = value as Member;
                // 보고 있는 측정의 회원이 수정된 경우에만
                if (item != null && item.MemberId == _analyzePage._analysis?.Member?.MemberId)
                {
                    _analyzePage._viewModel.MemberName = item.Name;
                    _analyzePage._analysis.Member = item;
                }
            }

            public override void OnDelete(object value)
            {
                
            }
        }
    }
}
