/*
 * Renders result-sheet pages on a background thread and hands them either to the result tab as
 * frozen WPF images or to disk as JPG files. Both DrawResultSheet overloads go through
 * StartDrawing, which copies the input properties and starts a thread that runs DrawPages.
 * DrawPages fetches each history measurement from the REST client, chooses a sheet renderer and
 * template by region and kids state, then prints the chosen page numbers. The callback receives
 * the GDI+ pages, which are disposed right after it returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Views.AnalyzePage;
using Braledor.Manager.Views.Popup.Print;
using GalaSoft.MvvmLight;
using RestSharp;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 결과지 탭(ResultSheet)의 뷰 모델: 결과지 그림을 그린다.
    /// 인쇄 화면(PrintView)과 같은 결과지(일본 기기는 SheetJP, 그 밖은 Sheet2)와 같은 쪽을 백그라운드 스레드에서 그린다.
    /// </summary>
    public class ResultSheetViewModel : ViewModelBase
    {
        private BitmapImage _resultSheetBitmapImage1;
        private BitmapImage _resultSheetBitmapImage2;

        public Analysis Analysis { get; set; }

        /// <summary>결과지에 함께 그릴 측정 일시들 (첫째가 이 측정)</summary>
        public string[] History { get; set; }

        public Machine Machine { get; set; }

        public string PrintFormat { get; set; }

        /// <summary>그리는 중인 스레드 (다 그리면 null)</summary>
        public Thread ThreadDrawSheet { get; private set; }

        public BitmapImage ResultSheetBitmapImage1
        {
            get { return _resultSheetBitmapImage1; }
            set
            {
                _resultSheetBitmapImage1 = value;
                RaisePropertyChanged("ResultSheetBitmapImage1");
            }
        }

        public BitmapImage ResultSheetBitmapImage2
        {
            get { return _resultSheetBitmapImage2; }
            set
            {
                _resultSheetBitmapImage2 = value;
                RaisePropertyChanged("ResultSheetBitmapImage2");
            }
        }

        /// <summary>
        /// 결과지 탭: 첫째·둘째 쪽을 ResultSheetBitmapImage1/2 에 넣는다.
        /// </summary>
        public void DrawResultSheet()
        {
            StartDrawing(pages =>
            {
                // A sheet with fewer pages sets the missing slot to null, so a one-page sheet
                // clears image 2.
                ResultSheetBitmapImage1 = pages.Count > 0 ? ToBitmapImage(pages[0]) : null;
                ResultSheetBitmapImage2 = pages.Count > 1 ? ToBitmapImage(pages[1]) : null;
            });
        }

        /// <summary>
        /// 인터페이스 파일: 그린 쪽을 차례로 fileNames 의 경로에 JPG 로 저장한다.
        /// </summary>
        public void DrawResultSheet(List<string> fileNames)
        {
            StartDrawing(pages =>
            {
                // Saves as many files as the smaller of the page count and the name count; extra
                // names or pages are ignored.
                for (int i = 0; i < pages.Count && i < fileNames.Count; i++)
                {
                    pages[i].Save(fileNames[i], ImageFormat.Jpeg);
                }
            });
        }

        private void StartDrawing(Action<List<Image>> drawn)
        {
            // The properties are copied into locals before the thread starts, so changing
            // Analysis, History, Machine or PrintFormat later does not affect a drawing already
            // running. A null Machine falls back to the analysis's own machine.
            Analysis analysis = Analysis;
            string[] history = History;
            Machine machine = Machine ?? analysis.Machine;
            string printFormat = PrintFormat;

            // Declared before assignment so the lambda can compare itself with ThreadDrawSheet in
            // its finally block.
            Thread thread = null;
            thread = new Thread(() =>
            {
                try
                {
                    List<Image> pages = DrawPages(analysis, history, machine, printFormat);
                    drawn(pages);
                    // Disposal comes only after drawn returns, so the callback must be finished
                    // with each Image by then.
                    pages.ForEach(page => page.Dispose());
                }
                catch (Exception e)
                {
                    // Any failure, including REST or rendering exceptions and a null History, is
                    // logged. The main window is then asked, through the dispatcher, to show its
                    // result-sheet error page.
                    Logger.Instance.WriteLogInfo("DrawResultSheet", e.ToString());
                    // 결과지를 그리지 못함: 빈 탭 대신 오류 안내
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => (Application.Current.MainWindow as Views.Home.BraledorWindow)?.ShowResultSheetErrorPage()));
                }
                finally
                {
                    // The field is cleared only if no newer drawing has replaced it, so an older
                    // thread that finishes late cannot null out a newer running one.
                    if (ThreadDrawSheet == thread)
                    {
                        ThreadDrawSheet = null;
                    }
                }
            })
            { IsBackground = true };

            // Assigned before Start, so the field already holds this thread when its finally block
            // runs.
            ThreadDrawSheet = thread;
            thread.Start();
        }

        private static List<Image> DrawPages(Analysis analysis, string[] history, Machine machine, string printFormat)
        {
            BraledorApi client = ((App)Application.Current).BraledorRestClient;
            var analyses = new List<Analysis>();
            // Every date is looked up for the same member. Non-OK responses are skipped, so the
            // list can be shorter than History, or empty.
            foreach (string date in history)
            {
                IRestResponse<Analysis> response = client.Analysis.Find(analysis.MEMBERID, date);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    analyses.Add(response.Data);
                }
            }

            Image qrCode = PrintView.QRCode(analysis);
            bool isKid = ManagerCommon.IsKid(analysis);
            // Kids state 3 forces the SMART template whatever PrintFormat says.
            string type = analysis.KikoKidsState != 3 ? printFormat : "SMART";
            string template;
            Bitmap background;
            ManagerCommon.GetSheetResource(machine, analysis.IS_APBOARD, type, out template, out background, isKid);
            var templateStream = new MemoryStream(Encoding.UTF8.GetBytes(template));

            // Region is the first two characters of ApVersion, but only when ApVersion is longer
            // than two characters: "JP0301" gives "JP", while "JP" alone gives an empty string.
            string region = analysis.Machine.ApVersion.Length > 2 ? analysis.Machine.ApVersion.Substring(0, 2) : string.Empty;
            Func<int, Image> print;
            // SheetJP is used for region JP with a zone code of 2 or less, or for ApVersion
            // "JP0301" with kids state 3. Every other case uses Sheet2, with the same background,
            // QR code and template stream.
            if ((region.Equals("JP") && Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() <= 2) || (analysis.Machine.ApVersion.Equals("JP0301") && analysis.KikoKidsState.Equals(3)))
            {
                print = new SheetJP(analyses, templateStream) { BackgroundBitmap = background, QRCodeImage = qrCode }.Print;
            }
            else
            {
                print = new Sheet2(analyses, templateStream) { BackgroundBitmap = background, QRCodeImage = qrCode }.Print;
            }

            // PrintView 와 같은 쪽: 키코(SMART)는 1쪽, IsSecondPage 가 0 이면 1·2쪽, 아니면 그 쪽 하나
            int[] pageNumbers = analysis.KikoKidsState == 3 ? new[] { 1 }
                : analysis.Machine.IsSecondPage == 0 ? new[] { 1, 2 }
                : new[] { analysis.Machine.IsSecondPage };

            var pages = new List<Image>();
            foreach (int pageNumber in pageNumbers)
            {
                Image page = print(pageNumber);
                // A null page stops the loop and later page numbers are not tried. For example,
                // with pages {1, 2}, if page 2 returns null, one page is returned.
                if (page == null)
                {
                    break;
                }
                pages.Add(page);
            }
            return pages;
        }

        /// <summary>
        /// Converts a GDI+ image to a WPF BitmapImage by encoding it as PNG into a memory stream.
        /// </summary>
        private static BitmapImage ToBitmapImage(Image page)
        {
            var stream = new MemoryStream();
            page.Save(stream, ImageFormat.Png);
            stream.Position = 0;

            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = stream;
            // OnLoad decodes the stream during EndInit, so the image does not keep needing the
            // stream. Freeze then lets threads other than this worker use the image.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            return bitmapImage;
        }
    }
}
