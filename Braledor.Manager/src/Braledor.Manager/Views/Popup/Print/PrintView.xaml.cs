/*
 * Builds a print preview of analysis result sheets and either sends the pages to a printer or
 * writes them out as JPEG files. The constructors fetch sheet data on a background task. They
 * render each page image into a FlowDocument on the UI thread and save it to an XPS file in the
 * temp folder; that file's FixedDocumentSequence becomes Document, which is used for page counts.
 * Print_Button_Click either starts a System.Drawing PrintDocument job or, when the interface-file
 * entry is the selected printer, writes JPEG files. In a print job, PrintPageEventHandler rebuilds
 * the sheet and draws one page per call, from _currentPage up to ToPage. The margin, paper, colour
 * and copies controls all write into the shared _printDocument and _printMargins, and margin
 * choices are persisted in application settings.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using Braledor.Api;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows.Xps.Packaging;

using System.Diagnostics;
using Newtonsoft.Json.Linq;
using RestSharp;
using Braledor.Io;
using System.Net;

namespace Braledor.Manager.Views.Popup.Print
{
    /// <summary>
    /// PrintView.xaml の相互作用ロジック
    /// </summary>
    public partial class PrintView : UserControl
    {
        /// <summary>
        /// Item type for the paper-size combo box. PaperSize is bound as the SelectedValuePath and
        /// PaperName as the DisplayMemberPath, both set up in Printer_Names_SelectionChanged.
        /// </summary>
        public class PrinterPaperSizes
        {
            public System.Drawing.Printing.PaperSize PaperSize { get; set; }
            public string PaperName { get; set; }
            public string Get_PrintName { get; set; }
        }
        /// <summary>
        /// The analysis being printed. Its Machine (ApVersion, IsSecondPage, IsKgLb, MachineCode)
        /// and KikoKidsState decide the sheet class, the page range, the draw offsets and which
        /// margin setting applies.
        /// </summary>
        private readonly Api.Model.Analysis _analysis;
        /// <summary>
        /// Date keys of the member's history. Each one is fetched from the REST API by the sheet
        /// builders, and only the successful responses are passed to the sheet.
        /// </summary>
        private readonly string[] _history;
        /// <summary>
        /// True when at least one printer is installed. Printer_Names_SelectionChanged only copies
        /// the chosen name into _printDocument while this is set.
        /// </summary>
        private bool _isAvailablePrinter;
        /// <summary>
        /// Margins later assigned to _printDocument.DefaultPageSettings. Their values come from
        /// CentimeterToPixel, so they are centimetres scaled at 96 per inch.
        /// </summary>
        private System.Drawing.Printing.Margins _printMargins;
        /// <summary>
        /// The single print document shared by every handler. Printer name, paper size, colour and
        /// copies are set on it by UI events before Print runs on the print thread.
        /// </summary>
        private readonly System.Drawing.Printing.PrintDocument _printDocument = new System.Drawing.Printing.PrintDocument();
        /// <summary>
        /// Used in every centimetre conversion: one centimetre is 96 / 2.54 ≈ 37.8 units.
        /// </summary>
        private const int _defaultDPI = 96;
        /// <summary>
        /// Page the next PrintPage call will draw. It is set to FromPage just before Print and
        /// post-incremented after each page.
        /// </summary>
        private int _currentPage = 0;
        /// <summary>
        /// FromPage and ToPage form a 1-based inclusive range. A value of zero means no valid range
        /// has been entered, and Print_Button_Click refuses to start.
        /// </summary>
        private int FromPage { get; set; }
        private int ToPage { get; set; }
        /// <summary>
        /// First two characters of the machine ApVersion, taken only when the string is longer than
        /// two characters. Otherwise it stays empty and every JP/KR check falls to the default
        /// branch.
        /// </summary>
        private string ApVersionRegion = string.Empty;
        public ObservableCollection<PrinterPaperSizes> PaperSizeList { get; set; }
        /// <summary>
        /// Fixed pages read back from the temporary XPS file. Its paginator's PageCount gives
        /// ToPage for "all pages" and feeds the total-page label.
        /// </summary>
        public System.Windows.Documents.FixedDocumentSequence Document { get; set; }
        public Api.Model.Machine Machine { get; set; }
        /// <summary>
        /// Sheet type handed to GetSheetResource, except in KikoKidsState 3, where "SMART" is used
        /// instead.
        /// </summary>
        public string PrintFormat { get; set; }
        /// <summary>
        /// Worker that runs either the blocking PrintDocument.Print call or the JPEG export, so
        /// that the UI thread stays responsive.
        /// </summary>
        private Thread _printThread;
        /// <summary>
        /// User margins as read from settings and the margin dialog. They are multiplied by 0.1
        /// before conversion, so a value of 10 becomes 1 cm, which is 37 units.
        /// </summary>
        private double _marginTopSliderValue = 0, _marginBottomSliderValue = 0, _marginRightSliderValue = 0, _marginLeftSliderValue = 0;
        /// <summary>
        /// Dedicated-paper choice captured on the UI thread in Print_Button_Click, so that the
        /// print thread and PrintPageEventHandler can read it without touching the radio button.
        /// </summary>
        private bool DedicatedPaperPrintTypeValue;
        /// <summary>
        /// Set only by the three-argument constructor. It switches preview, printing and export to
        /// the food sheets.
        /// </summary>
        private bool IsFoodPrint = false;

        /// <summary>
        /// Builds no UI. It only records the installed printer count and the printer names in a new
        /// GLOBAL_VAR instance.
        /// </summary>
        public PrintView()
        {
           
            GLOBAL_VAR pv = new GLOBAL_VAR();
            pv.Set_GlobalPrinterCnt(System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count);
            
            System.Drawing.Printing.PrinterSettings printer = new System.Drawing.Printing.PrinterSettings();
            // The first pass registers the default printer so that it comes first. One
            // PrinterSettings object is reused, and setting PrinterName each time makes
            // IsDefaultPrinter refer to that printer.
            foreach (string sPrinter in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                printer.PrinterName = sPrinter;
                if (printer.IsDefaultPrinter)
                {
                    pv.Set_GlobalPrinterName(sPrinter);
                    Console.WriteLine("@@@@@@@ default printer name : " + sPrinter.ToString());
                }
            }

            // The second pass registers every non-default printer in installed order. With
            // printers A, B (default) and C, the names are registered as B, A, C.
            for (int i = 0; i < System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count; i++)
            {
                string sPrinter = System.Drawing.Printing.PrinterSettings.InstalledPrinters[i];
                printer.PrinterName = sPrinter;
                if (printer.IsDefaultPrinter == false)
                {
                    pv.Set_GlobalPrinterName(sPrinter);
                    Console.WriteLine("@@@@@@@ load printer name : " + sPrinter.ToString());
                }
            }

        }

        /// <summary>
        /// Standard result-sheet constructor. It stores the inputs, builds the controls, sets up
        /// the printer, margin and paper-type UI, and then renders the preview in the background.
        /// </summary>
        public PrintView(Api.Model.Analysis analysis, string[] history, Api.Model.Machine machine, string printFormat)
        {
            this.Machine = machine;
            this.PrintFormat = printFormat;

            _analysis = analysis;
            _history = history;

            InitializeComponent();
            // Kept disabled until the background task has filled Document, because
            // Print_Button_Click reads Document's page count.
            PrintButton.IsEnabled = false;
            // An existing printPreview.xps is removed so that the package opened later with
            // ReadWrite starts from a new file instead of an earlier preview.
            string tempFolder = Path.GetTempPath();
            if (File.Exists(tempFolder + "printPreview.xps"))
            {
                File.Delete(tempFolder + "printPreview.xps");
            }
            // Per-language layout tweaks. Japanese widens the range column to 200; several other
            // languages shrink specific title fonts to 14 so the labels fit.
            if (Properties.Settings.Default.LanguageTag.Equals("ja-JP"))
            {
                this.GridRangeColumn1.Width = new GridLength(200);
                this.GridRangeColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("es-ES"))
            {
                this.PrintPaperTypeTitle.FontSize = 14;
                this.PrintPageTitle.FontSize = 14;
                this.PrintPaperSizeTitle.FontSize = 14;
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("ru-RU"))
            {
                this.PrintPageTitle.FontSize = 14;
                this.DedicatedPaperPrintType.FontSize = 14;
                this.PrintPageRangeSelect.FontSize = 14;
                this.CopiesSliderTitle.FontSize = 14;
                this.MarginComboBoxTitle.FontSize = 14;
                this.PrintPaperSizeTitle.FontSize = 14;
                this.PrintColorTypeTitle.FontSize = 14;
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("pl-PL"))
            {
                this.DedicatedPaperPrintType.FontSize = 14;
                this.PrintPaperSizeTitle.FontSize = 14;
            }else if (Properties.Settings.Default.LanguageTag.Equals("it-IT"))
            {
                this.PrintPaperTypeTitle.FontSize = 14;
                this.PrintPageTitle.FontSize = 14;
                this.CopiesSliderTitle.FontSize = 14;
                this.PrintPaperSizeTitle.FontSize = 14;
            }else if (Properties.Settings.Default.LanguageTag.Equals("fr-FR")|| Properties.Settings.Default.LanguageTag.Equals("pt-PT"))
            {
                this.PrintPaperTypeTitle.FontSize = 14;
                this.PrintPageTitle.FontSize = 14;
                this.PrintPaperSizeTitle.FontSize = 14;
                this.PrintColorTypeTitle.FontSize = 14;
            }

            // The order matters. InitPrinterName fills the printer combo, whose selection change
            // loads paper sizes; InitPrintMargin sets the paper-type radio from settings;
            // InitPrintPaperType fills the margin combo according to that radio.
            InitPrinterName();
            InitPrintMargin();
            InitPrintPaperType();

            
            //コンテキストメニュー無効
            this.PreviewFlowDocumentPageView.ContextMenu = null;
            
            // Makes each copies-slider step one copy.
            this.CopiesSlider.SmallChange = 1;

            //プリンターの余白を設定
            SetMarginByMarginComboboxIndex(this.MarginComboBox.SelectedIndex);
            
            // Sheet building calls the REST API, so it runs off the UI thread. The FlowDocument,
            // the controls and the XPS writer are then used inside Dispatcher.Invoke on the UI
            // thread.
            Task.Run(() =>
            {
                // For example, "JP0301" gives "JP"; a string of exactly two characters leaves
                // ApVersionRegion empty.
                if (_analysis.Machine.ApVersion.Length > 2)
                {
                    ApVersionRegion = _analysis.Machine.ApVersion.Substring(0, 2);
                }

                // SheetJP is used when the region is JP and the zone code is at most 2, or when
                // ApVersion is exactly "JP0301" in KikoKidsState 3. Every other case, such as
                // "KR0100", uses Sheet2. PrintPageEventHandler mirrors this test through
                // isA4Sheet.
                if (!((ApVersionRegion.Equals("JP") && Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() <= 2) || (_analysis.Machine.ApVersion.Equals("JP0301") && _analysis.KikoKidsState.Equals(3))))
                {
                    // Fetched on the background thread, because GetSheet makes one REST call per
                    // history date plus the QR-code call.
                    AnalyzePage.Sheet2 sheet = GetSheet();
                    this.Dispatcher.Invoke(() =>
                    {
                        FlowDocument document = GetPrintPreview(sheet);
                        // One block or fewer means the preview has at most one page, so range
                        // selection and preview paging are switched off.
                        if (document.Blocks.Count <= 1)
                        {
                            this.PrintPageRangeSelect.IsEnabled = this.PreviewFlowDocumentPageView.IsEnabled = false;
                        }

                        this.PreviewFlowDocumentPageView.Document = document;
                        // Sizes the preview area to the document's page width so that the page
                        // image is not cropped or padded horizontally.
                        this.PreviewGrid.Width = document.PageWidth;
                        this.PreviewFlowDocumentPageView.Width = document.PageWidth;
                        // The paginated FlowDocument is written into the XPS package and read back
                        // as fixed pages. Document is taken before Close so that it reflects the
                        // written package.
                        XpsDocument doc = new XpsDocument(tempFolder + "printPreview.xps", FileAccess.ReadWrite);

                        XpsDocument.CreateXpsDocumentWriter(doc).Write(((IDocumentPaginatorSource)document).DocumentPaginator);
                        this.Document = doc.GetFixedDocumentSequence();
                        doc.Close();
                        PrintButton.IsEnabled = true;
                    });
                }
                else
                {
                    // Same rendering steps as the Sheet2 branch, using the Japanese sheet layout.
                    AnalyzePage.SheetJP sheet = GetSheetJP();
                    this.Dispatcher.Invoke(() =>
                    {
                        FlowDocument document = GetPrintPreview(sheet);
                        if (document.Blocks.Count <= 1)
                        {
                            this.PrintPageRangeSelect.IsEnabled = this.PreviewFlowDocumentPageView.IsEnabled = false;
                        }

                        this.PreviewFlowDocumentPageView.Document = document;
                        this.PreviewGrid.Width = document.PageWidth;
                        this.PreviewFlowDocumentPageView.Width = document.PageWidth;
                        XpsDocument doc = new XpsDocument(tempFolder + "printPreview.xps", FileAccess.ReadWrite);
                        XpsDocument.CreateXpsDocumentWriter(doc).Write(((IDocumentPaginatorSource)document).DocumentPaginator);
                        Document = doc.GetFixedDocumentSequence();
                        doc.Close();
                        PrintButton.IsEnabled = true;
                    });
                }
            });
        }

        /// <summary>
        /// Food-menu constructor. The format is fixed to A4, plain paper and preset margin 0, and
        /// the paper-type, copies, margin, paper-size and colour controls are locked.
        /// </summary>
        public PrintView(Api.Model.Analysis analysis, string[] history, Api.Model.Machine machine)
        {
            this.IsFoodPrint = true;
            this.Machine = machine;
            this.PrintFormat = "A4";

            _analysis = analysis;
            _history = history;

            InitializeComponent();

            string tempFolder = Path.GetTempPath();
            if (File.Exists(tempFolder + "printPreview.xps"))
            {
                File.Delete(tempFolder + "printPreview.xps");
            }


            // Per-language font and column adjustments. The Polish list here is longer than in the
            // other constructor.
            if (Properties.Settings.Default.LanguageTag.Equals("ja-JP"))
            {
                this.GridRangeColumn1.Width = new GridLength(200);
                this.GridRangeColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("es-ES"))
            {
                this.PrintPaperTypeTitle.FontSize = 14;
                this.PrintPageTitle.FontSize = 14;
                this.PrintPaperSizeTitle.FontSize = 14;
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("ru-RU"))
            {
                this.PrintPageTitle.FontSize = 14;
                this.DedicatedPaperPrintType.FontSize = 14;
                this.PrintPageRangeSelect.FontSize = 14;
                this.CopiesSliderTitle.FontSize = 14;
                this.MarginComboBoxTitle.FontSize = 14;
                this.PrintPaperSizeTitle.FontSize = 14;
                this.PrintColorTypeTitle.FontSize = 14;
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("pl-PL"))
            {
                this.PrintPageTitle.FontSize = 14;
                this.DedicatedPaperPrintType.FontSize = 14;
                this.PrintPageRangeSelect.FontSize = 14;
                this.CopiesSliderTitle.FontSize = 14;
                this.MarginComboBoxTitle.FontSize = 14;
                this.PrintPaperSizeTitle.FontSize = 14;
                this.PrintColorTypeTitle.FontSize = 14;
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("it-IT"))
            {
                this.PrintPaperTypeTitle.FontSize = 14;
                this.PrintPageTitle.FontSize = 14;
                this.CopiesSliderTitle.FontSize = 14;
                this.PrintPaperSizeTitle.FontSize = 14;
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("fr-FR"))
            {
                this.PrintPaperTypeTitle.FontSize = 14;
                this.PrintPageTitle.FontSize = 14;
                this.PrintPaperSizeTitle.FontSize = 14;
            }

            // Called in the same order as the other constructor: InitPrintMargin must set the
            // paper-type radio before InitPrintPaperType fills the margin combo from it.
            InitPrinterName();

            InitPrintMargin();
            InitPrintPaperType();


            //プレーン紙を固定
            this.PlainPaperPrintType.IsChecked = true;
            // With plain paper fixed, InitPrintPaperType has already loaded the plain presets, so
            // index 0 selects the first preset.
            this.DedicatedPaperPrintType.IsEnabled = false;
            this.PlainPaperPrintType.IsEnabled = false;

            //余白サイズ
            this.CopiesSlider.IsEnabled = false;
            this.MarginComboBox.IsEnabled = false;
            this.PrintPaperSize.IsEnabled = false;

            this.ColorRadioButton.IsEnabled = false;
            this.GrayColorRadioButton.IsEnabled = false;

            //コンテキストメニュー無効
            this.PreviewFlowDocumentPageView.ContextMenu = null;
            // Print_Button_Click reapplies preset 0 for food printing without saving it, so this
            // selection matches what is printed.
            MarginComboBox.SelectedIndex = 0;
            this.CopiesSlider.SmallChange = 1;

            // Only JP and KR regions build a food preview, using SheetJP_Food and SheetKR_Food
            // respectively.
            Task.Run(() =>
            {
                if (_analysis.Machine.ApVersion.Length > 2)
                {
                    ApVersionRegion = _analysis.Machine.ApVersion.Substring(0, 2);
                }

                if (ApVersionRegion.Equals("JP"))
                {
                    // Japanese food sheet. GetSheetJP_Food uses only the first history date.
                    AnalyzePage.SheetJP_Food sheet = GetSheetJP_Food();
                    this.Dispatcher.Invoke(() =>
                    {
                        FlowDocument document = GetPrintPreview(sheet);
                        this.PreviewFlowDocumentPageView.Document = document;
                        this.PreviewGrid.Width = document.PageWidth;
                        this.PreviewFlowDocumentPageView.Width = document.PageWidth;
                        XpsDocument doc = new XpsDocument(tempFolder + "printPreview.xps", FileAccess.ReadWrite);
                        XpsDocument.CreateXpsDocumentWriter(doc).Write(((IDocumentPaginatorSource)document).DocumentPaginator);
                        this.Document = doc.GetFixedDocumentSequence();
                        doc.Close();
                    });
                }
                else if (ApVersionRegion.Equals("KR"))
                {
                    AnalyzePage.SheetKR_Food sheet = GetSheetKR_Food();
                    this.Dispatcher.Invoke(() =>
                    {
                        FlowDocument document = GetPrintPreview(sheet);
                        this.PreviewFlowDocumentPageView.Document = document;
                        this.PreviewGrid.Width = document.PageWidth;
                        this.PreviewFlowDocumentPageView.Width = document.PageWidth;
                        XpsDocument doc = new XpsDocument(tempFolder + "printPreview.xps", FileAccess.ReadWrite);
                        XpsDocument.CreateXpsDocumentWriter(doc).Write(((IDocumentPaginatorSource)document).DocumentPaginator);
                        this.Document = doc.GetFixedDocumentSequence();
                        doc.Close();
                    });
                }
            });
        }

        #region "Print Preview related event/handler"
        /// <summary>
        /// Builds a FlowDocument from a Sheet_ALL. The page limit starts at 4 and is replaced by 2
        /// or 1 when Machine is set, with one page-broken section per page image.
        /// </summary>
        private FlowDocument GetPrintPreview_All(AnalyzePage.Sheet_ALL sheet)
        {
            int pageIndex = 1;
            int totalIndex = 4;

            FlowDocument document = new FlowDocument { PagePadding = new Thickness(0) };

            if (_analysis.Machine != null)
            {
                totalIndex = _analysis.Machine.IsSecondPage == 0 ? 2 : 1;
            }
            if (totalIndex > 1)
            {
                this.PrintPageRangeSelect.IsEnabled = this.PreviewFlowDocumentPageView.IsEnabled = true;
            }
            else
            {
                this.PreviewFlowDocumentPageView.IsEnabled = false;
            }
            SetPrintLocalizationUI(false, totalIndex);

            while (pageIndex <= totalIndex)
            {
                if (_analysis.KikoKidsState == 3)
                {
                    pageIndex = 1;
                    totalIndex = 4;
                }
                else
                {
                    if (_analysis.Machine.IsSecondPage != 0)
                    {
                        pageIndex = _analysis.Machine.IsSecondPage;
                    }
                }

                // Print returns null when the sheet has no such page. The loop then stops, so the
                // document only holds the pages that exist.
                System.Drawing.Image printImage = sheet.Print(pageIndex);
                pageIndex++;
                if (printImage is null)
                {
                    break;
                }

                // GDI+ image → redrawn Bitmap → PNG-backed BitmapImage usable by WPF. Each
                // intermediate is disposed as soon as the next one exists.
                var printBitmap = this.GetBitmapSource(printImage);
                printImage.Dispose();
                BitmapImage convertMedia = this.ConvertBitImage(printBitmap);
                printBitmap.Dispose();
                var imageControl = new System.Windows.Controls.Image
                {
                    Source = convertMedia,
                    Stretch = Stretch.Fill
                };

                // BreakPageBefore puts every image on its own paginated page. Zero margins and
                // padding, plus the near-zero line height on the paragraph, leave only the image
                // on the page.
                var section = new Section
                {
                    BreakPageBefore = true,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };

                var paragraphElement = new Paragraph
                {
                    Margin = new Thickness(0,0,0,0),
                    Padding = new Thickness(0),
                    LineHeight = 0.005,
                    BorderBrush = new SolidColorBrush(Colors.Transparent)
                };

                paragraphElement.Inlines.Add(imageControl);
                section.Blocks.Add(paragraphElement);
                document.Blocks.Add(section);
            }

            return document;
        }
        /// <summary>
        /// Builds the preview for Sheet2. IsSecondPage 0 gives pages 1 and 2. A non-zero
        /// IsSecondPage gives only that page: with 2, the loop sets pageIndex to 2, prints it, and
        /// stops at 3 &gt; 1. KikoKidsState 3 gives only page 1.
        /// </summary>
        private FlowDocument GetPrintPreview(AnalyzePage.Sheet2 sheet)
        {
            int pageIndex = 1;
            int totalIndex = 1;

            FlowDocument document = new FlowDocument { PagePadding = new Thickness(0) };

            if (_analysis.Machine != null)
            {
                totalIndex = _analysis.Machine.IsSecondPage == 0 ? 2 : 1;
            }
            if (totalIndex > 1)
            {
                this.PrintPageRangeSelect.IsEnabled = this.PreviewFlowDocumentPageView.IsEnabled = true;
            }
            else
            {
                this.PreviewFlowDocumentPageView.IsEnabled = false;
            }
            // Passing false keeps the page-range text box visible for this sheet type.
            SetPrintLocalizationUI(false, totalIndex);

            while (pageIndex <= totalIndex)
            {
                // The page index is rewritten inside the loop on each pass, so the state checks
                // override the counter from the first pass on.
                if (_analysis.KikoKidsState == 3)
                {
                    pageIndex = 1;
                    totalIndex = 1;
                }
                else
                {
                    if (_analysis.Machine.IsSecondPage != 0)
                    {
                        pageIndex = _analysis.Machine.IsSecondPage;
                    }
                }

                System.Drawing.Image printImage = sheet.Print(pageIndex);
                pageIndex++;
                if (printImage is null)
                {
                    break;
                }

                var printBitmap = this.GetBitmapSource(printImage);
                printImage.Dispose();
                BitmapImage convertMedia = this.ConvertBitImage(printBitmap);
                printBitmap.Dispose();
                var imageControl = new System.Windows.Controls.Image
                {
                    Source = convertMedia,
                    Stretch = Stretch.Fill
                };

                var section = new Section
                {
                    BreakPageBefore = true,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };

                var paragraphElement = new Paragraph
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0),
                    LineHeight = 0.005,
                    BorderBrush = new SolidColorBrush(Colors.Transparent)
                };

                paragraphElement.Inlines.Add(imageControl);
                section.Blocks.Add(paragraphElement);
                document.Blocks.Add(section);
            }

            return document;
        }

        /// <summary>
        /// Builds the preview for SheetJP. It uses the same page selection as the Sheet2 version
        /// but tells SetPrintLocalizationUI whether this is the smart sheet, which may hide the
        /// range text box.
        /// </summary>
        private FlowDocument GetPrintPreview(AnalyzePage.SheetJP sheet)
        {
            int pageIndex = 1;
            int totalIndex = 1;

            FlowDocument document = new FlowDocument { PagePadding = new Thickness(0) };

            if (_analysis.Machine != null)
            {
                totalIndex = _analysis.Machine.IsSecondPage == 0 ? 2 : 1;
            }
            SetPrintLocalizationUI((_analysis.KikoKidsState == 3) ? true : false, totalIndex);
            
            if (totalIndex > 1)
            {
                this.PrintPageRangeSelect.IsEnabled = this.PreviewFlowDocumentPageView.IsEnabled = true;
            }
            else
            {
                this.PreviewFlowDocumentPageView.IsEnabled = false;
            }

            while (pageIndex <= totalIndex)
            {
                if (_analysis.KikoKidsState == 3)
                {
                    pageIndex = 1;
                    totalIndex = 1;
                }
                else
                {
                    if (_analysis.Machine.IsSecondPage != 0)
                    {
                        pageIndex = _analysis.Machine.IsSecondPage;
                    }
                }

                System.Drawing.Image printImage = sheet.Print(pageIndex);
                pageIndex++;
                if (printImage is null)
                {
                    break;
                }

                var printBitmap = this.GetBitmapSource(printImage);
                printImage.Dispose();
                BitmapImage convertMedia = this.ConvertBitImage(printBitmap);
                printBitmap.Dispose();

                // The language code from the machine's ApVersion and the UI language, used for the
                // landscape smart-sheet case below.
                string sRegion = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);
                System.Windows.Controls.Image imageControl = null;
                // The "Mc" smart sheet in the JP region gets a shorter view and Uniform stretch so
                // that its page keeps its proportions. Print_Button_Click prints the same case in
                // landscape.
                if (_analysis.Machine.MachineCode.Equals("Mc") && _analysis.KikoKidsState == 3 && sRegion.Equals("JP"))
                {
                    PreviewFlowDocumentPageView.Height = 280d;   
                    imageControl = new System.Windows.Controls.Image
                    {
                        Source = convertMedia,
                        Stretch = Stretch.Uniform
                    };
                }
                else
                {
                    PreviewFlowDocumentPageView.Height = 480d;
                    imageControl = new System.Windows.Controls.Image
                    {
                        Source = convertMedia,
                        Stretch = Stretch.Fill
                    };
                }

                var section = new Section
                {
                    BreakPageBefore = true,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };

                var paragraphElement = new Paragraph
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0),
                    LineHeight = 0.005,
                    BorderBrush = new SolidColorBrush(Colors.Transparent)
                };

                paragraphElement.Inlines.Add(imageControl);
                section.Blocks.Add(paragraphElement);
                document.Blocks.Add(section);
            }

            return document;
        }

        /// <summary>
        /// Japanese food preview. Up to nine pages are requested, and the loop stops at the first
        /// page the sheet cannot produce.
        /// </summary>
        private FlowDocument GetPrintPreview(AnalyzePage.SheetJP_Food sheet)
        {
            int pageIndex = 1;
            int totalIndex = 1;

            FlowDocument document = new FlowDocument { PagePadding = new Thickness(0) };

            totalIndex = 9;
            this.PrintPageRangeSelect.IsEnabled = this.PreviewFlowDocumentPageView.IsEnabled = true;
            SetPrintLocalizationUI(false, totalIndex);
            while (pageIndex <= totalIndex)
            {
                System.Drawing.Image printImage = sheet.Print(pageIndex);
                pageIndex++;
                if (printImage is null)
                {
                    break;
                }

                var printBitmap = this.GetBitmapSource(printImage);
                printImage.Dispose();
                BitmapImage convertMedia = this.ConvertBitImage(printBitmap);
                printBitmap.Dispose();
                var imageControl = new System.Windows.Controls.Image
                {
                    Source = convertMedia,
                    Stretch = Stretch.Fill
                };

                var section = new Section
                {
                    BreakPageBefore = true,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };

                var paragraphElement = new Paragraph
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0),
                    LineHeight = 0.005,
                    BorderBrush = new SolidColorBrush(Colors.Transparent)
                };

                paragraphElement.Inlines.Add(imageControl);
                section.Blocks.Add(paragraphElement);
                document.Blocks.Add(section);
            }

            return document;
        }

        

        /// <summary>
        /// Korean food preview, limited to three pages and stopping at the first missing one.
        /// </summary>
        private FlowDocument GetPrintPreview(AnalyzePage.SheetKR_Food sheet)
        {
            int pageIndex = 1;
            int totalIndex = 1;

            FlowDocument document = new FlowDocument { PagePadding = new Thickness(0) };

            totalIndex = 3;
            this.PrintPageRangeSelect.IsEnabled = this.PreviewFlowDocumentPageView.IsEnabled = true;
            SetPrintLocalizationUI(false, totalIndex);
            while (pageIndex <= totalIndex)
            {
                System.Drawing.Image printImage = sheet.Print(pageIndex);
                pageIndex++;
                if (printImage is null)
                {
                    break;
                }

                var printBitmap = this.GetBitmapSource(printImage);
                printImage.Dispose();
                BitmapImage convertMedia = this.ConvertBitImage(printBitmap);
                printBitmap.Dispose();
                var imageControl = new System.Windows.Controls.Image
                {
                    Source = convertMedia,
                    Stretch = Stretch.Fill
                };

                var section = new Section
                {
                    BreakPageBefore = true,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };

                var paragraphElement = new Paragraph
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0),
                    LineHeight = 0.005,
                    BorderBrush = new SolidColorBrush(Colors.Transparent)
                };

                paragraphElement.Inlines.Add(imageControl);
                section.Blocks.Add(paragraphElement);
                document.Blocks.Add(section);
            }

            return document;
        }

        //Localization printing
        #region Can you leave page range printing to your smart page?

        /// <summary>
        /// Controlling the UI according to the localization information of the smart page
        /// </summary>
        /// <param name="IsJapanSmartPageProc"></param>
        /// <param name="maxPageNum"></param>
        private void SetPrintLocalizationUI(bool IsJapanSmartPageProc, int maxPageNum)
        {
            //Check that the LanguageTag is a Japanese version
            if (((Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag).Equals("JP")) &&
                (Properties.Settings.Default.LanguageTag.Equals("ja-JP"))) && IsJapanSmartPageProc && maxPageNum > 1)
            {
                //Set the page range button visibility in the UI
                this.PrintRangeFieldTextBox.Visibility = Visibility.Collapsed;
            }
            else
            {
                //Set the page range button visibility in the UI
                this.PrintRangeFieldTextBox.Visibility = Visibility.Visible;
            }
        }
        #endregion

        /// <summary>
        /// Restores the paper type from the PrintExclusivePaper setting (1 means dedicated). It
        /// then loads the matching margin string and converts it into _printMargins.
        /// </summary>
        private void InitPrintMargin()
        {
            if (Properties.Settings.Default.PrintExclusivePaper == 1) this.DedicatedPaperPrintType.IsChecked = true;
            else this.PlainPaperPrintType.IsChecked = true;

            string[] marginArray;
            // Dedicated paper keeps separate margins for smart, kid and regular sheets; plain
            // paper has a single user margin string.
            if (DedicatedPaperPrintType.IsChecked.Value)
            {
                if (_analysis.KikoKidsState == 3)
                {
                    //smart
                    marginArray = Braledor.Manager.Properties.Settings.Default.DedicatedPrintMarginSmart.Split(',');
                }
                else if(ManagerCommon.IsKid(_analysis))
                {
                    marginArray = Braledor.Manager.Properties.Settings.Default.DedicatedPrintMarginKid.Split(',');
                }
                else
                {
                    marginArray = Braledor.Manager.Properties.Settings.Default.DedicatedPrintMargin.Split(',');
                }
            }
            else
            {
                marginArray = Braledor.Manager.Properties.Settings.Default.PlainPrintMargin.Split(',');
            }
            // Entries are ordered left, top, right, bottom and parsed with the current culture, so
            // the string needs four comma-separated numbers. For example, "50,60,50,60" gives 50 →
            // 0.5 cm → 18.
            _marginLeftSliderValue = double.Parse(marginArray[0]);
            _marginTopSliderValue = double.Parse(marginArray[1]);
            _marginRightSliderValue = double.Parse(marginArray[2]);
            _marginBottomSliderValue = double.Parse(marginArray[3]);

            this._printMargins = new System.Drawing.Printing.Margins();
            this._printMargins.Left = CentimeterToPixel(_marginLeftSliderValue * 0.1);
            this._printMargins.Top = CentimeterToPixel(_marginTopSliderValue * 0.1);
            this._printMargins.Right = CentimeterToPixel(_marginRightSliderValue * 0.1);
            this._printMargins.Bottom = CentimeterToPixel(_marginBottomSliderValue * 0.1);

        }

        /// <summary>
        /// プリンタ名エリア初期化処理
        /// </summary>
        private void InitPrinterName()
        {
            // Any failure while enumerating printers is only written to the console, leaving the
            // printer combo as far as it got.
            try
            {
                _isAvailablePrinter = System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count > 0;
                if (_isAvailablePrinter)
                {
                    AddAvailablePrinters();
                }
                else
                {
                    AddNoAvailablePrinter();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Must run after the paper-type radio is set. It loads either the single dedicated-paper
        /// entry or the four plain presets into the margin combo.
        /// </summary>
        private void InitPrintPaperType()
        {
            if (DedicatedPaperPrintType.IsChecked.Value) AddDedicatedPaperPrint();
            else AddPlainPrintMargin();
        }

        /// <summary>
        /// Lists the default printer first, then the others, then (for Japanese UI) the JPEG-output
        /// entry, then an add-printer button as the last item. Selecting index 0 raises
        /// Printer_Names_SelectionChanged for the first entry.
        /// </summary>
        private void AddAvailablePrinters()
        {
            System.Drawing.Printing.PrinterSettings printer = new System.Drawing.Printing.PrinterSettings();

            //プリンターが設定されているかチェック
            foreach (string sPrinter in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                printer.PrinterName = sPrinter;
                if (printer.IsDefaultPrinter)
                {
                    this.Printer_Names.Items.Add(sPrinter);
                }
            }

            for (int i = 0; i < System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count; i++)
            {
                string sPrinter = System.Drawing.Printing.PrinterSettings.InstalledPrinters[i];
                printer.PrinterName = sPrinter;
                if (printer.IsDefaultPrinter == false)
                {
                    this.Printer_Names.Items.Add(sPrinter);
                }
            }

            // The text of this entry is what Print_Button_Click compares PrinterName against to
            // switch from printing to JPEG file output.
            if (Properties.Settings.Default.LanguageTag.Equals("ja-JP"))
            {
                this.Printer_Names.Items.Add(Properties.Resources.InterfaceJpgFile);
            }

            // The button is itself a combo item, so it appears at the end of the printer list.
            Button addPrinterBtn = new Button
            {
                Content = $"+ {Properties.Resources.AddPrinter}",
                Style = (Style)this.FindResource("MaterialDesignToolButton"),
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 140, 140))
            };
            addPrinterBtn.Click += AddPrinter_Button_Click;
            this.Printer_Names.Items.Add(addPrinterBtn);

            this.Printer_Names.SelectedIndex = 0;
        }

        /// <summary>
        /// Fallback when no printer is installed: a message item and a large add-printer button
        /// with an icon. _isAvailablePrinter is false here, so selection changes do not touch
        /// _printDocument.
        /// </summary>
        private void AddNoAvailablePrinter()
        {
            //"プリンターが接続されていません"の文言を表示
            this.Printer_Names.Items.Add(Properties.Resources.NoConnectPrinterComment);

            StackPanel stack = new StackPanel();
            var img = new System.Windows.Controls.Image
            {
                Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/ic_noprinter.png")),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Width = 36,
                Height = 36,
                Margin = new Thickness(0, 0, 0, 10)
            };
            stack.Children.Add(img);
            TextBlock textBlock = new TextBlock
            {
                Text = $"+ {Properties.Resources.AddPrinter}",
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 140, 140)),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Height = 38,
                Margin = new Thickness(0, 10, 0, 0)
            };
            stack.Children.Add(textBlock);

            Button addPrinterBtn = new Button
            {
                Content = stack,
                Style = (Style)this.FindResource("MaterialDesignToolButton"),
                Height = 94
            };
            addPrinterBtn.Click += AddPrinter_Button_Click;

            this.Printer_Names.Items.Add(addPrinterBtn);
            this.Printer_Names.SelectedIndex = 0;
        }

        /// <summary>
        /// Opens the Windows Add Printer wizard through rundll32 and shell32.
        /// </summary>
        private void AddPrinter_Button_Click(object sender, RoutedEventArgs e)
        {
            // Add Printer
            Process.Start(new ProcessStartInfo
            {
                FileName = "rundll32.exe",
                CreateNoWindow = true,
                Arguments = "shell32.dll,SHHelpShortcuts_RunDLL AddPrinter",
                UseShellExecute = true
            });
        }

        /// <summary>
        /// For the main thread and the main QRCode conversion
        /// </summary>
        internal static System.Drawing.Image QRCode(Api.Model.Analysis analysis)
        {
            // A non-zero IsQrcode means no QR code, and the method returns null. Otherwise it
            // fetches "MEMBERID/STDDATE/qrcode" and encodes the QRCodeAddress resource followed by
            // the bcadata text.
            if (analysis.Machine.IsQrcode != 0)
            {
                return null;
            }

            var braledorRestClient = ((App)Application.Current).BraledorRestClient;
            // Any status other than OK returns null, so the sheet is then built without a QR
            // image.
            IRestResponse<Api.Model.Analysis> analysisRes = braledorRestClient.Analysis.Find(analysis.MEMBERID + "/" + analysis.STDDATE + "/qrcode", null);
            if (analysisRes.StatusCode == System.Net.HttpStatusCode.OK)
            {
                string qrCodeAddress = Properties.Resources.QRCodeAddress;
                var json = JObject.Parse(analysisRes.Content);
                // The field is read from the raw response content, not the typed Data. A response
                // without "bcadata" throws here, and the calling sheet builder logs it and returns
                // a null sheet.
                var bcadata = json["bcadata"];
                string bcaText = bcadata.ToString();
                //For some reason there is a space instead of an asterisk when retrieving from the API.
                bcaText = bcaText.Replace(" ", "*");

                ZXing.BarcodeWriter mBarcodeWriter = new ZXing.BarcodeWriter();
                mBarcodeWriter.Format = ZXing.BarcodeFormat.QR_CODE;
                // Produces a 200 x 200 image with no quiet-zone margin.
                mBarcodeWriter.Options = new ZXing.Common.EncodingOptions { Height = 200, Width = 200, Margin = 0 };

                System.Drawing.Image qaCodeImage = mBarcodeWriter.Write(qrCodeAddress + bcaText);
                return qaCodeImage;
            }
            return null;
        }

        /// <summary>
        /// Sheetオブジェクトを取得します。
        /// </summary>
        /// <param name="isDedicatedPaper"></param>
        /// <returns></returns>
        private AnalyzePage.Sheet2 GetSheet(bool isDedicatedPaper = false)
        {
            // Collects one Analysis per history date, keeping only OK responses, so the list can
            // be shorter than _history. It then builds the QR code and loads the template and
            // background for the sheet type, kid flag and paper type. Any exception is logged and
            // gives null.
            AnalyzePage.Sheet2 sheet = null;
            try
            {
                var braledorRestClient = ((App)Application.Current).BraledorRestClient;
                var analysisArray = new List<Api.Model.Analysis>();
                foreach (string date in _history)
                {
                    IRestResponse<Api.Model.Analysis> analysisRes = braledorRestClient.Analysis.Find(this._analysis.MEMBERID, date);
                    if (analysisRes.StatusCode == HttpStatusCode.OK)
                    {
                        Api.Model.Analysis data = analysisRes.Data;
                        analysisArray.Add(data);
                    }
                }
                var qrCode = QRCode(_analysis);

                //Determine if kid(15 or 17yar old rule) 
                bool isKid = ManagerCommon.IsKid(_analysis);

                // KikoKidsState 3 always uses the "SMART" resources, whatever PrintFormat holds.
                string type = _analysis.KikoKidsState != 3 ? this.PrintFormat : "SMART";
                string template; Bitmap background;
                ManagerCommon.GetSheetResource(this.Machine, _analysis.IS_APBOARD, type, out template, out background, isKid, isDedicatedPaper);
                // The template text is handed to the sheet as a UTF-8 stream.
                sheet = new AnalyzePage.Sheet2(analysisArray, new MemoryStream(System.Text.Encoding.UTF8.GetBytes(template)))
                {
                    BackgroundBitmap = background,
                    QRCodeImage = qrCode,
                    IsDedicatedPaper = isDedicatedPaper
                };
            }
            catch (Exception e)
            {
                Logger.Instance.WriteLogInfo("GetSheet", e.ToString());
                sheet = null;
            }
            return sheet;
        }

        /// <summary>
        /// Same steps as GetSheet, producing a Sheet_ALL.
        /// </summary>
        private AnalyzePage.Sheet_ALL GetSheet_ALL(bool isDedicatedPaper = false)
        {
            AnalyzePage.Sheet_ALL sheet = null;
            try
            {
                var braledorRestClient = ((App)Application.Current).BraledorRestClient;
                var analysisArray = new List<Api.Model.Analysis>();
                foreach (string date in _history)
                {
                    IRestResponse<Api.Model.Analysis> analysisRes = braledorRestClient.Analysis.Find(this._analysis.MEMBERID, date);
                    if (analysisRes.StatusCode == HttpStatusCode.OK)
                    {
                        Api.Model.Analysis data = analysisRes.Data;
                        analysisArray.Add(data);
                    }
                }
                var qrCode = QRCode(_analysis);

                //Determine if kid(15 or 17yar old rule) 
                bool isKid = ManagerCommon.IsKid(_analysis);

                string type = _analysis.KikoKidsState != 3 ? this.PrintFormat : "SMART";
                string template; Bitmap background;
                ManagerCommon.GetSheetResource(this.Machine, _analysis.IS_APBOARD, type, out template, out background, isKid, isDedicatedPaper);
                sheet = new AnalyzePage.Sheet_ALL(analysisArray, new MemoryStream(System.Text.Encoding.UTF8.GetBytes(template)))
                {
                    BackgroundBitmap = background,
                    QRCodeImage = qrCode,
                    IsDedicatedPaper = isDedicatedPaper
                };
            }
            catch (Exception e)
            {
                Logger.Instance.WriteLogInfo("GetSheet_ALL", e.ToString());
                sheet = null;
            }
            return sheet;
        }

        /// <summary>
        /// Same steps as GetSheet for the Japanese layout. The REST client is obtained before the
        /// try, so only the fetch and build steps are covered by the catch.
        /// </summary>
        private AnalyzePage.SheetJP GetSheetJP(bool isDedicatedPaper = false)
        {
            var braledorRestClient = ((App)Application.Current).BraledorRestClient;
            var analysisArray = new List<Api.Model.Analysis>();
            AnalyzePage.SheetJP sheet = null;
            try
            {
                foreach (string date in _history)
                {
                    IRestResponse<Api.Model.Analysis> analysisRes = braledorRestClient.Analysis.Find(this._analysis.MEMBERID, date);
                    if (analysisRes.StatusCode == HttpStatusCode.OK)
                    {
                        Api.Model.Analysis data = analysisRes.Data;
                        analysisArray.Add(data);
                    }
                }
                var qrCode = QRCode(_analysis);

                //Determine if kid(15 or 17 yar old rule) 
                bool isKid = ManagerCommon.IsKid(_analysis);

                string type = _analysis.KikoKidsState != 3 ? this.PrintFormat : "SMART";
                string template; Bitmap background;
                ManagerCommon.GetSheetResource(this.Machine, _analysis.IS_APBOARD, type, out template, out background, isKid, isDedicatedPaper);
                sheet = new AnalyzePage.SheetJP(analysisArray, new MemoryStream(System.Text.Encoding.UTF8.GetBytes(template)))
                {
                    BackgroundBitmap = background,
                    QRCodeImage = qrCode,
                    IsDedicatedPaper = isDedicatedPaper
                };
            }
            catch (Exception e)
            {
                Logger.Instance.WriteLogInfo("GetSheetJP", e.ToString());
                sheet = null;
            }
            return sheet;
        }

        /// <summary>
        /// Builds the Japanese food sheet without a QR code or template. The background comes from
        /// GetSheetFoodResource with 1 as its second argument.
        /// </summary>
        private AnalyzePage.SheetJP_Food GetSheetJP_Food()
        {
            var braledorRestClient = ((App)Application.Current).BraledorRestClient;
            var analysisArray = new List<Api.Model.Analysis>();
            AnalyzePage.SheetJP_Food sheet = null;
            try
            {
                foreach (string date in _history)
                {
                    IRestResponse<Api.Model.Analysis> analysisRes = braledorRestClient.Analysis.Find(this._analysis.MEMBERID, date);
                    if (analysisRes.StatusCode == HttpStatusCode.OK)
                    {
                        Api.Model.Analysis data = analysisRes.Data;
                        analysisArray.Add(data);
                    }
                    // Leaves the loop after the first history date, so at most one Analysis, from
                    // the first date, reaches the food sheet.
                    break;
                }
                Bitmap background;
                ManagerCommon.GetSheetFoodResource(this.Machine, 1, out background);

                sheet = new AnalyzePage.SheetJP_Food(analysisArray)
                {
                    BackgroundBitmap = background
                };
            }
            catch (Exception e)
            {
                Logger.Instance.WriteLogInfo("GetSheetJP_Food", e.ToString());
                sheet = null;
            }
            return sheet;
        }

        /// <summary>
        /// Korean counterpart of GetSheetJP_Food, also limited to the first history date.
        /// </summary>
        private AnalyzePage.SheetKR_Food GetSheetKR_Food()
        {
            var braledorRestClient = ((App)Application.Current).BraledorRestClient;
            var analysisArray = new List<Api.Model.Analysis>();
            AnalyzePage.SheetKR_Food sheet = null;
            try
            {
                foreach (string date in _history)
                {
                    IRestResponse<Api.Model.Analysis> analysisRes = braledorRestClient.Analysis.Find(this._analysis.MEMBERID, date);
                    if (analysisRes.StatusCode == HttpStatusCode.OK)
                    {
                        Api.Model.Analysis data = analysisRes.Data;
                        analysisArray.Add(data);
                    }
                    break;
                }
                Bitmap background;
                ManagerCommon.GetSheetFoodResource(this.Machine, 1, out background);

                sheet = new AnalyzePage.SheetKR_Food(analysisArray)
                {
                    BackgroundBitmap = background
                };
            }
            catch (Exception e)
            {
                Logger.Instance.WriteLogInfo("GetSheetKR_Food", e.ToString());
                sheet = null;
            }
            return sheet;
        }

        /// <summary>
        /// If either size is zero, the source image's own size is used. The image is redrawn into a
        /// new Bitmap with high-quality settings, and the caller owns and must dispose the result.
        /// </summary>
        private Bitmap GetBitmapSource(System.Drawing.Image printImage, int width = 0, int height = 0)
        {
            if (width == 0 || height == 0)
            {
                width = printImage.Width;
                height = printImage.Height;
            }
            //System.Drawing.Image画像から、描画のためのBitmapImage画像に変換する
            System.Drawing.Bitmap bitmapSource = new System.Drawing.Bitmap(width, height);
            using (var g = System.Drawing.Graphics.FromImage(bitmapSource))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.DrawImage(printImage, 0, 0, width, height);
            }
            return bitmapSource;
        }

        /// <summary>
        /// Encodes the bitmap as PNG into a memory stream that becomes the BitmapImage source. The
        /// input bitmap is disposed here, so callers must not use it afterwards.
        /// </summary>
        private BitmapImage ConvertBitImage(Bitmap bitmapSource)
        {
            MemoryStream stream = new MemoryStream();
            bitmapSource.Save(stream, System.Drawing.Imaging.ImageFormat.Png);

            BitmapImage convertBitmap = new BitmapImage();
            convertBitmap.BeginInit();
            convertBitmap.StreamSource = stream;
            convertBitmap.EndInit();

            bitmapSource.Dispose();

            return convertBitmap;
        }

        #endregion

        #region "Print order related functions"

        #region "Print  related event/handler"

        /// <summary>
        /// Printing Events
        /// </summary>
        public void Print_Button_Click(object sender, RoutedEventArgs e)
        {
            // The main window is captured so that the worker thread can close its dialog host when
            // it finishes.
            Braledor.Manager.Views.Home.BraledorWindow window = Application.Current.MainWindow as Views.Home.BraledorWindow;
            // Disabled for the length of the job. It is only re-enabled here when the page range
            // is invalid.
            this.PrintButton.IsEnabled = false;

            //Perform a process of issue all button is selected
            if (PrintPageRangeAll.IsChecked.Value)
            {
                // For "all pages", FromPage was already set to 1 by PrintPageRangeAll_Checked and
                // ToPage becomes the XPS page count.
                this.ToPage = this.Document.DocumentPaginator.PageCount;
            }

            //If the printable page is wrong return
            if (this.FromPage <= 0 || this.ToPage <= 0)
            {
                // A zero in either bound means blank or rejected range text, so nothing starts and
                // the button becomes usable again.
                this.PrintButton.IsEnabled = true;
                return;
            }

            // Region derived from ApVersion and the UI language. It steers the landscape choice
            // and the JPEG export, while PrintPageEventHandler uses ApVersionRegion instead.
            string sRegion = ((Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag)));


            // Any real printer name leads to a print job; the interface-file entry leads to JPEG
            // export.
            if (_printDocument.PrinterSettings.PrinterName.Equals(Properties.Resources.InterfaceJpgFile) == false)
            {
                //Manage Back Button from Print screen (HasMorePage causes printing repeatedly.)
                if (_analysis.Machine.MachineCode.Equals("Mc") && _analysis.KikoKidsState == 3 && sRegion.Equals("JP") && IsFoodPrint == false)
                {
                    // Landscape is set on both the printer's default page settings and the
                    // document's, matching the Uniform preview of the "Mc" smart sheet.
                    _printDocument.PrinterSettings.DefaultPageSettings.Landscape = true;
                    _printDocument.DefaultPageSettings.Landscape = true;
                }
                else
                {
                    _printDocument.PrinterSettings.DefaultPageSettings.Landscape = false;
                    _printDocument.DefaultPageSettings.Landscape = false;
                }

                // Subscribed for each job and removed again in the thread's finally block, so a
                // later click does not attach a second copy.
                _printDocument.PrintPage += this.PrintPageEventHandler;
                if (_printThread != null)
                {
                    if (_printThread.IsAlive) _printThread.Interrupt();   // .NET 10 에는 Thread.Abort 가 없다 (PlatformNotSupportedException)
                }

                // The choice is captured for the print thread and saved as PrintExclusivePaper,
                // which InitPrintMargin reads the next time the view opens.
                if (this.DedicatedPaperPrintType.IsChecked.Value)
                {
                    DedicatedPaperPrintTypeValue = true;
                    Properties.Settings.Default.PrintExclusivePaper = 1;
                }
                else
                {
                    DedicatedPaperPrintTypeValue = false;
                    Properties.Settings.Default.PrintExclusivePaper = 0;
                }
                Properties.Settings.Default.Save();

                // A Thread is used instead of Task.Run() because a previous print thread
                // may never return from Print() and has to be abortable.
                _printThread = new Thread(() =>
                {

                    // Non-default printers and dedicated paper use _printMargins. The default
                    // printer on plain paper gets fixed margins of 84 left/right and 124
                    // top/bottom.
                    if (!_printDocument.DefaultPageSettings.PrinterSettings.IsDefaultPrinter || DedicatedPaperPrintTypeValue)
                    {
                        if (!IsFoodPrint)
                        {
                            this._printDocument.DefaultPageSettings.Margins = this._printMargins;
                        }
                        else
                        {
                            // Food printing reapplies preset 0 (zero margins when IsKgLb is 0,
                            // otherwise 0.64 cm left and top) without saving it, so the stored
                            // plain-paper preset is kept.
                            SetMarginByMarginComboboxIndex(0, false);
                            this._printDocument.DefaultPageSettings.Margins = this._printMargins;
                        }
                    }
                    else
                    {
                        var _printMargin = new System.Drawing.Printing.Margins();
                        _printMargin.Left = 84;
                        _printMargin.Right = 84;
                        _printMargin.Top = 124;
                        _printMargin.Bottom = 124;
                        this._printDocument.DefaultPageSettings.Margins = _printMargin;
                    }

                    // Fixed from left upper
                    this._printDocument.OriginAtMargins = true;

                    try
                    {
                        // Print raises PrintPage repeatedly while the handler sets HasMorePages,
                        // blocking this thread until the job is spooled.
                        this._currentPage = this.FromPage; //'FromPage' is the number of printed paper calculated in this apps
                        this._printDocument.Print();

                    }
                    catch (System.Exception ex)
                    {
                        // Errors are logged and shown. The finally block still detaches the
                        // handler and closes the dialog.
                        Logger.Instance.WriteLogInfo("RestructureGraph Print_Button_Click", ex.ToString());
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        // The dialog host belongs to the UI thread, hence the Dispatcher call.
                        this._printDocument.PrintPage -= this.PrintPageEventHandler;

                        // dialog close
                        this.Dispatcher.Invoke(() =>
                        {
                            if (window != null)
                                window.RootDialogHost.IsOpen = false;
                        });
                    }
                });
                _printThread.Start();
            }
            else
            {
                // JPEG export goes into a MENU folder under InterfaceWritePath, which is created
                // if missing.
                string defaultMenuDir = Properties.Settings.Default.InterfaceWritePath + "\\MENU\\";
                if (!Directory.Exists(defaultMenuDir))
                {
                    Directory.CreateDirectory(defaultMenuDir);
                }
                // The name pattern comes from the configured separator, with {date}, {time},
                // {idnumber}, {membername} and {ext} placeholders.
                string jpgFileName = ManagerCommon.GetInterfaceFileName(window.lstInterfaceSep[Braledor.Manager.Properties.Settings.Default.InterfaceFileNameSeparationMark]);

                // AnalysisDate must match yyyyMMddHHmm exactly. Because the source has no seconds,
                // the {time} value always ends in 00.
                DateTime ap_date = DateTime.ParseExact(_analysis.AnalysisDate, "yyyyMMddHHmm",System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal);
                string ap_Y_date = ap_date.ToString("yyyyMMdd");
                string ap_sec = ap_date.ToString("HHmmss");
                string ap_name = _analysis.Member.Name;
                string ap_idnumber = _analysis.Member.IdNumber;
                jpgFileName = jpgFileName.Replace("{date}", ap_Y_date);
                jpgFileName = jpgFileName.Replace("{time}", ap_sec);
                jpgFileName = jpgFileName.Replace("{idnumber}", ap_idnumber);
                jpgFileName = jpgFileName.Replace("{membername}", ap_name);
                // Paths for pages 1 to 10 are built up front, so page n is written to index n - 1.
                // For example, "X.{ext}" becomes "X_3.jpg" for page 3, and food files get a
                // "FOOD-" prefix.
                List<string> lstJpgFileName = new List<string>();
                List<string> lstFoodJpgFileName = new List<string>();

                //Output in file 1 ~ 10 sheets (It is output only in the data sheet, not the pre-sheet.)
                for (int sheetNum = 1; sheetNum <= 10; sheetNum++)
                {
                    lstJpgFileName.Add(defaultMenuDir + "\\" + jpgFileName.Replace(".{ext}", "_" + sheetNum.ToString() + ".jpg"));
                    lstFoodJpgFileName.Add(defaultMenuDir + "\\FOOD-" + jpgFileName.Replace(".{ext}", "_" + sheetNum.ToString() + ".jpg"));
                }
                // The export runs on the same worker field as printing, so PrintThreadAbort can
                // interrupt it too.
                _printThread = new Thread(() =>
                {
                    try
                    {
                        if (sRegion.Equals("JP"))
                        {
                            if (!this.IsFoodPrint)
                            {
                                // In KikoKidsState 3, ToPage is cut to 1. A non-zero IsSecondPage
                                // sets ToPage to that page. The loop still starts at FromPage, so
                                // with FromPage 1 and state 3 only page 1 is written.
                                AnalyzePage.SheetJP sheetJP = this.GetSheetJP();
                                if (this._analysis.KikoKidsState == 3)
                                {
                                    this._currentPage = 1;
                                    this.ToPage = 1;
                                }
                                else
                                {
                                    if (this._analysis.Machine.IsSecondPage != 0)
                                    {
                                        this._currentPage = this._analysis.Machine.IsSecondPage;
                                        this.ToPage = this._analysis.Machine.IsSecondPage;
                                    }
                                }

                                for (int currentPage = this.FromPage; currentPage <= this.ToPage; currentPage++)
                                {
                                    //Handle multiple perceptrons & qr codes
                                    var printBitmap = this.GetBitmapSource(sheetJP.Print(currentPage));

                                    // If the sheet returns null for a page, GetBitmapSource
                                    // throws, and the catch below ends the export.
                                    printBitmap.Save(lstJpgFileName[currentPage - 1], System.Drawing.Imaging.ImageFormat.Jpeg);
                                }
                            }
                            else
                            {
                                // Food export writes each requested page of the Japanese food
                                // sheet to the FOOD- file names.
                                AnalyzePage.SheetJP_Food sheetJP = this.GetSheetJP_Food();
                                for (int currentPage = this.FromPage; currentPage <= this.ToPage; currentPage++)
                                {
                                    var printBitmap = this.GetBitmapSource(sheetJP.Print(currentPage));
                                    printBitmap.Save(lstFoodJpgFileName[currentPage - 1], System.Drawing.Imaging.ImageFormat.Jpeg);
                                }
                            }

                        }
                        else if (sRegion.Equals("KR"))
                        {
                            // Korean non-food export uses Sheet2 with the same page-limit rules as
                            // the Japanese branch.
                            if (!this.IsFoodPrint)
                            {
                                AnalyzePage.Sheet2 sheet = this.GetSheet();
                                if (this._analysis.KikoKidsState == 3)
                                {
                                    this._currentPage = 1;
                                    this.ToPage = 1;
                                }
                                else
                                {
                                    if (this._analysis.Machine.IsSecondPage != 0)
                                    {
                                        this._currentPage = this._analysis.Machine.IsSecondPage;
                                        this.ToPage = this._analysis.Machine.IsSecondPage;
                                    }
                                }

                                for (int currentPage = this.FromPage; currentPage <= this.ToPage; currentPage++)
                                {
                                    //Handle multiple perceptrons & qr codes
                                    var printBitmap = this.GetBitmapSource(sheet.Print(currentPage));

                                    printBitmap.Save(lstJpgFileName[currentPage - 1], System.Drawing.Imaging.ImageFormat.Jpeg);
                                }
                            }
                            else
                            {
                                AnalyzePage.SheetKR_Food sheetKR = this.GetSheetKR_Food();
                                for (int currentPage = this.FromPage; currentPage <= this.ToPage; currentPage++)
                                {
                                    var printBitmap = this.GetBitmapSource(sheetKR.Print(currentPage));
                                    printBitmap.Save(lstFoodJpgFileName[currentPage - 1], System.Drawing.Imaging.ImageFormat.Jpeg);
                                }
                            }
                        }
                        else
                        {
                            // Other regions always export Sheet2, with no food variant and no
                            // page-limit override.
                            AnalyzePage.Sheet2 sheet = this.GetSheet();
                            for (int currentPage = this.FromPage; currentPage <= this.ToPage; currentPage++)
                            {
                                //Handle multiple perceptrons & qr codes
                                var printBitmap = this.GetBitmapSource(sheet.Print(currentPage));

                                printBitmap.Save(lstJpgFileName[currentPage - 1], System.Drawing.Imaging.ImageFormat.Jpeg);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.WriteLogInfo("RestructureGraph Print_Button_Click", ex.ToString());
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        // dialog close
                        this.Dispatcher.Invoke(() =>
                        {
                            if (window != null)
                                window.RootDialogHost.IsOpen = false;
                        });
                    }
                });
                _printThread.Start();
            }
        }

        #endregion

        /// <summary>
        /// Printing Start Event Handler
        /// </summary>
        private void PrintPageEventHandler(object s, PrintPageEventArgs args)
        {
            // Runs on the print thread once per page. The radio button is read through the
            // Dispatcher because it is a WPF control.
            bool isChecked = false;
            this.Dispatcher.Invoke(() =>
            {
                if (this.DedicatedPaperPrintType.IsChecked != null)
                {
                    isChecked = this.DedicatedPaperPrintType.IsChecked.Value;
                }
            });

            AnalyzePage.Sheet2 sheet = null;
            AnalyzePage.SheetJP sheetJp = null;
            AnalyzePage.SheetJP_Food sheetJp_Food = null;
            AnalyzePage.SheetKR_Food sheetKr_Food = null;

            //compatible with smart page etc.
            bool isA4Sheet = this.ApVersionRegion.Equals("JP") && !((Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() <= 2) || (_analysis.Machine.ApVersion.Equals("JP0301") && _analysis.KikoKidsState.Equals(3)));

            if (this.ApVersionRegion.Equals("JP"))
            {
                if (isA4Sheet)
                {
                    //A4 paper format
                    if (!this.IsFoodPrint)
                    {
                        // The sheet is rebuilt, including its REST calls, on every page, with the
                        // dedicated-paper flag passed through to the template choice.
                        sheet = this.GetSheet(isChecked);
                        // Smart state and IsSecondPage reset both _currentPage and ToPage to one
                        // page on each call. For example, IsSecondPage 2 draws page 2, then 2 < 2
                        // ends the job.
                        if (this._analysis.KikoKidsState == 3)
                        {
                            this._currentPage = 1;
                            this.ToPage = 1;
                        }
                        else
                        {
                            if (this._analysis.Machine.IsSecondPage != 0)
                            {
                                this._currentPage = this._analysis.Machine.IsSecondPage;
                                this.ToPage = this._analysis.Machine.IsSecondPage;
                            }
                        }
                    }
                    else
                    {
                        //Japan food menu
                        sheetJp_Food = this.GetSheetJP_Food();
                    }
                }
                else
                {
                    //compatible with smart page & Multicheck & Dr Menu
                    if (!this.IsFoodPrint)
                    {
                        // The Japanese multi-layout sheet uses the same single-page rules as
                        // Sheet2.
                        sheetJp = this.GetSheetJP(isChecked);
                        if (this._analysis.KikoKidsState == 3)
                        {
                            this._currentPage = 1;
                            this.ToPage = 1;
                        }
                        else
                        {
                            if (this._analysis.Machine.IsSecondPage != 0)
                            {
                                this._currentPage = this._analysis.Machine.IsSecondPage;
                                this.ToPage = this._analysis.Machine.IsSecondPage;
                            }
                        }
                    }
                    else
                    {
                        //Japan food menu
                        sheetJp_Food = this.GetSheetJP_Food();
                    }
                }
            }
            else if (this.ApVersionRegion.Equals("KR"))
            {
                if (!this.IsFoodPrint)
                {
                    // The Korean non-food branch builds the same Sheet2 and applies the same page
                    // rules as the A4 JP branch.
                    sheet = this.GetSheet(isChecked);
                    if (this._analysis.KikoKidsState == 3)
                    {
                        this._currentPage = 1;
                        this.ToPage = 1;
                    }
                    else
                    {
                        if (this._analysis.Machine.IsSecondPage != 0)
                        {
                            this._currentPage = this._analysis.Machine.IsSecondPage;
                            this.ToPage = this._analysis.Machine.IsSecondPage;
                        }
                    }
                }
                else
                {
                    //Korea food menu
                    sheetKr_Food = this.GetSheetKR_Food();
                }
            }
            else if (!this.IsFoodPrint)
            {
                // Every other region prints Sheet2 with the same page rules.
                sheet = this.GetSheet(isChecked);
                if (this._analysis.KikoKidsState == 3)
                {
                    this._currentPage = 1;
                    this.ToPage = 1;
                }
                else
                {
                    if (this._analysis.Machine.IsSecondPage != 0)
                    {
                        this._currentPage = this._analysis.Machine.IsSecondPage;
                        this.ToPage = this._analysis.Machine.IsSecondPage;
                    }
                }
            }

            // OriginAtMargins is set before Print, so the drawing area is MarginBounds. The
            // printable-area branch swaps width and height for landscape.
            System.Drawing.Rectangle marginBounds = args.MarginBounds;
            RectangleF printableArea = args.PageSettings.PrintableArea;

            int pageWidth = (int)Math.Floor(_printDocument.OriginAtMargins ? (double)marginBounds.Width : (double)(args.PageSettings.Landscape ? printableArea.Height : printableArea.Width));
            int pageHeight = (int)Math.Floor(_printDocument.OriginAtMargins ? (double)marginBounds.Height : (double)(args.PageSettings.Landscape ? printableArea.Width : printableArea.Height));

            // Smoothing is set on the printer's Graphics before any image is drawn on it.
            Graphics graphics = args.Graphics;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            //Compatible with smart page etc.
            System.Drawing.Image printImage = null;
            if (this.ApVersionRegion.Equals("JP"))
            {
                if (isA4Sheet)
                {
                    //A4 paper format
                    if (!this.IsFoodPrint)
                    {
                        // Each branch must match the sheet object built for the same region and
                        // mode above.
                        printImage = sheet.Print(this._currentPage);
                    }
                    else
                    {
                        printImage = sheetJp_Food.Print(this._currentPage);
                    }
                }
                else
                {
                    //compatible with smart page & Multicheck & Dr Menu
                    if (!this.IsFoodPrint)
                    {
                        printImage = sheetJp.Print(this._currentPage);
                    }
                    else
                    {
                        printImage = sheetJp_Food.Print(this._currentPage);
                    }
                }
            }
            else if (this.ApVersionRegion.Equals("KR"))
            {
                if (!this.IsFoodPrint)
                {
                    printImage = sheet.Print(this._currentPage);
                }
                else
                {
                    printImage = sheetKr_Food.Print(this._currentPage);
                }
            }
            else
            {
                printImage = sheet.Print(this._currentPage);
            }

            // A missing page draws nothing, but the counter still advances. For example,
            // _currentPage 1 with ToPage 2 continues to page 2.
            if (printImage is null)
            {
                args.HasMorePages = this._currentPage++ < this.ToPage;
                return;
            }
            else
            {
                // Dedicated paper offsets and enlarges the image using the user margins, with
                // negatives allowed. For example, a left value of 50 gives 0.5 cm → 18, so x = 18
                // - 97 = -79.
                if (DedicatedPaperPrintTypeValue)
                {
                    graphics.DrawImage(printImage,
                    this.CentimeterToPixelMinus(_marginLeftSliderValue * 0.1f) - 97,
                    this.CentimeterToPixelMinus(_marginTopSliderValue * 0.1f) - 109,
                    pageWidth - 1 + CentimeterToPixelMinus(_marginRightSliderValue * 0.1f) + 201,
                    pageHeight - 1 + CentimeterToPixelMinus(_marginBottomSliderValue * 0.1f) + 196);
                }
                else
                {
                    // Food sheets are shifted by IsKgLb: 0 draws at the origin, and 1 or 3 draws
                    // at -18, -5. Any other value draws nothing for the page.
                    if (IsFoodPrint)
                    {
                        if (this._analysis.Machine.IsKgLb == 0)
                        {
                            graphics.DrawImage(printImage, 0, 0, pageWidth - 1, pageHeight - 1);
                        }
                        else if (this._analysis.Machine.IsKgLb == 1 || this._analysis.Machine.IsKgLb == 3)
                        {
                            graphics.DrawImage(printImage, -18, -5, pageWidth - 1, pageHeight - 1);
                        }
                    }
                    else
                    {
                        // Plain presets 0 to 2 scale the image to the drawing area with small
                        // IsKgLb and kid shifts. The user preset and any other index use the
                        // slider-based offsets.
                        if(Properties.Settings.Default.PlainPrintMarginComboboxSetting == 0 || Properties.Settings.Default.PlainPrintMarginComboboxSetting == 1 || Properties.Settings.Default.PlainPrintMarginComboboxSetting == 2)
                        {
                            if (this._analysis.Machine.IsKgLb == 0)
                            {
                                if (ManagerCommon.IsKid(this._analysis))
                                {
                                    graphics.DrawImage(printImage, 0, -3, pageWidth - 1, pageHeight - 1);
                                }
                                else
                                {
                                    graphics.DrawImage(printImage, 0, 0, pageWidth - 1, pageHeight - 1);
                                }
                            }
                            else if (this._analysis.Machine.IsKgLb == 1 || this._analysis.Machine.IsKgLb == 3)
                            {
                                if (ManagerCommon.IsKid(this._analysis))
                                {
                                    graphics.DrawImage(printImage, 0, 0, pageWidth - 1, pageHeight - 1);
                                }
                                else
                                {
                                    graphics.DrawImage(printImage, -18, -5, pageWidth - 1, pageHeight - 1);
                                }
                            }
                        }
                        else
                        {
                            graphics.DrawImage(printImage,
                        this.CentimeterToPixelMinus(_marginLeftSliderValue * 0.1f) - 97,
                        this.CentimeterToPixelMinus(_marginTopSliderValue * 0.1f) - 109,
                        pageWidth - 1 + CentimeterToPixelMinus(_marginRightSliderValue * 0.1f) + 201,
                        pageHeight - 1 + CentimeterToPixelMinus(_marginBottomSliderValue * 0.1f) + 196);
                        }
                    }
                }
                // The post-increment compares the page just drawn with ToPage and then moves on.
                // With _currentPage 3 and ToPage 3 the job ends.
                printImage.Dispose();
                args.HasMorePages = this._currentPage++ < this.ToPage;
            }
        }

        /// <summary>
        /// ToPage is filled in from Document at print time, so only FromPage is set here. The null
        /// check covers the text box not yet existing during component initialisation.
        /// </summary>
        private void PrintPageRangeAll_Checked(object sender, RoutedEventArgs e)
        {
            if (this.PrintRangeFieldTextBox != null)
            {
                this.PrintRangeFieldTextBox.IsEnabled = false;
                this.PrintRangeFieldTextBox.Clear();
            }
            this.FromPage = 1;
        }

        /// <summary>
        /// Both bounds are zeroed so that printing stays blocked until the range text yields valid
        /// numbers.
        /// </summary>
        private void PrintPageRangeSelect_Checked(object sender, RoutedEventArgs e)
        {
            if (this.PrintRangeFieldTextBox != null)
            {
                this.PrintRangeFieldTextBox.IsEnabled = true;
            }
            this.FromPage = 0;
            this.ToPage = 0;
        }

        private void PrintPageSmartSelect_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// page validation of letter.
        /// </summary>
        /// <param name="letter"></param>
        /// <returns></returns>
        private bool CheckPageNumber(string letter, int nMaxCount)
        {
            // The limit is clamped to 1..9 because the pattern is a single digit class. Length 1
            // needs "n", length 2 needs "n-", and longer text needs to end in "n-m". With a limit
            // of 2, "1-2" passes and "3" fails.
            bool isType = false;
            if (nMaxCount <= 1)
            {
                nMaxCount = 1;
            }
            else if (nMaxCount > 9)
            {
                nMaxCount = 9;
            }

            // The patterns are anchored only at the end; the length checks below decide which
            // pattern applies.
            Regex regex1 = new Regex(@"[1-" + nMaxCount + "]{1}$");
            Regex regex2 = new Regex(@"[1-" + nMaxCount + @"]{1}-$");
            Regex regex3 = new Regex(@"[1-" + nMaxCount + @"]{1}-[1-" + nMaxCount + "]{1}$");

            bool isMach1 = regex1.IsMatch(letter);
            bool isMach2 = regex2.IsMatch(letter);
            bool isMach3 = regex3.IsMatch(letter);

            if (letter.Length == 1 & isMach1)
            {
                isType = true;
            }
            else if (letter.Length == 2 & isMach2)
            {
                isType = true;
            }
            else if (letter.Length > 2 & isMach3)
            {
                isType = true;
            }
            else
            {
                isType = false;
            }
            return isType;
        }

        /// <summary>
        /// Events that occur when a string in the print is selected
        /// </summary>
        private void PrintRangeFieldTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Also fires on caret moves. Text longer than three characters loses its last
            // character, and the range is re-parsed on every change.
            string input = PrintRangeFieldTextBox.Text;
            if (input.Length > 3)
            {
                PrintRangeFieldTextBox.Text = input.Substring(0, input.Length - 1);
                PrintRangeFieldTextBox.Select(PrintRangeFieldTextBox.Text.Length, 0);
                return;
            }
            //Exception handling if the wrong number of characters is entered
            if (input.Length > 0)
            {
                // Input that fails validation loses its last character, so the text is trimmed
                // back one keystroke at a time.
                if (!CheckPageNumber(input, this.PreviewFlowDocumentPageView.PageCount))
                {
                    PrintRangeFieldTextBox.Text = input.Substring(0, input.Length - 1);
                    PrintRangeFieldTextBox.Select(PrintRangeFieldTextBox.Text.Length, 0);
                    return;
                }
            }

            // "2-" gives From 2 and To 0 (empty parse). The swap below then makes From 0 and To 2,
            // and the text is left alone, so printing stays blocked until a second number is
            // typed.
            string[] printRange = PrintRangeFieldTextBox.Text.Split('-');
            if (printRange.Length > 0)
            {
                FromPage = int.TryParse(printRange[0], out int pageNumFrom) ? pageNumFrom : 0;
            }
            if (printRange.Length > 1)
            {
                ToPage = int.TryParse(printRange[1], out int pageNumTo) ? pageNumTo : 0;
            }
            else
            {
                ToPage = FromPage;
            }

            // Both bounds are clamped to the preview's page count.
            int pageCount = this.PreviewFlowDocumentPageView.PageCount;
            if (ToPage > pageCount)
            {
                this.ToPage = pageCount;
            }
            if (FromPage > pageCount)
            {
                this.FromPage = pageCount;
            }

            // A reversed range is swapped and, when both ends are positive, rewritten. With two
            // pages, "2-1" becomes "1-2".
            if (FromPage > ToPage)
            {
                int temp = FromPage;
                FromPage = ToPage;
                ToPage = temp;
                if (FromPage > 0 && ToPage > 0)
                {
                    PrintRangeFieldTextBox.Text = $"{FromPage}-{ToPage}";
                    PrintRangeFieldTextBox.Select(PrintRangeFieldTextBox.Text.Length, 0);
                }
            }
        }

        #region "Handle related events of printing paper types, fields, margins, colors, and paper types"

        /// <summary>
        /// Copies slider event
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The minus and plus buttons are looked up by name inside the slider template and
            // disabled at the slider's limits.
            Slider slider = sender as Slider;
            RepeatButton DownButton = (RepeatButton)AnalyzePage.UIChildFinder.FindChild(CopiesSlider, "MinusButton", typeof(RepeatButton));
            RepeatButton UpButton = (RepeatButton)AnalyzePage.UIChildFinder.FindChild(CopiesSlider, "PlusButton", typeof(RepeatButton));


            if (slider != null)
            {
                short pageCopies = (short)slider.Value;

                if (DownButton != null)
                {
                    DownButton.IsEnabled = !(this.CopiesSlider.Minimum == slider.Value);
                }
                if (UpButton != null)
                {
                    UpButton.IsEnabled = !(this.CopiesSlider.Maximum == slider.Value);
                }
                // The slider value is truncated to a whole number of copies.
                this._printDocument.PrinterSettings.Copies = pageCopies;
            }
        }

        private void Printer_Names_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the chosen entry's text into PrinterName, then rebuilds the paper list for
            // that printer with each size shown divided by 96/2.54 and rounded to one decimal.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null && this._isAvailablePrinter)
            {
                //初期化
                this._printDocument.PrinterSettings.PrinterName = comboBox.SelectedItem.ToString();
                var baseSheet = this._printDocument.PrinterSettings.DefaultPageSettings.PaperSize;

                //Get paper size list for selected printer
                this.PaperSizeList = new ObservableCollection<PrinterPaperSizes>();

                PrinterPaperSizes selectedPaperSize = null;
                PrinterPaperSizes defaultPaperSize = null;
                foreach (System.Drawing.Printing.PaperSize papaerSize in this._printDocument.DefaultPageSettings.PrinterSettings.PaperSizes)
                {
                    //There is no paper name. It is the setting right value of a printer and it deletes.
                    if (papaerSize.PaperName.Length > 0)
                    {
                        double paperWidth = Math.Round(papaerSize.Width / (_defaultDPI / 2.54), 1);
                        double paperHeight = Math.Round(papaerSize.Height / (_defaultDPI / 2.54), 1);

                        PrinterPaperSizes paperSizeName = new PrinterPaperSizes
                        {
                            PaperSize = papaerSize,
                            PaperName = papaerSize.PaperName + string.Format(" ({0}cm X {1}cm)", paperWidth, paperHeight)
                        };
                        // The printer's own default paper kind is remembered as the fallback
                        // selection.
                        if (baseSheet.Kind == papaerSize.Kind)
                        {
                            defaultPaperSize = paperSizeName;
                        }
                        //default selected value (A4 <-> Letter)
                        if (_analysis.Machine.IsKgLb == 0 && paperSizeName.PaperSize.Kind == System.Drawing.Printing.PaperKind.A4)
                        {
                            selectedPaperSize = paperSizeName;
                        }
                        else if (_analysis.Machine.IsKgLb == 1 && paperSizeName.PaperSize.Kind == System.Drawing.Printing.PaperKind.Letter)
                        {
                            selectedPaperSize = paperSizeName;
                        }
                        else if (_analysis.Machine.IsKgLb == 3 && paperSizeName.PaperSize.Kind == System.Drawing.Printing.PaperKind.A4)
                        {
                            selectedPaperSize = paperSizeName;
                        }
                        this.PaperSizeList.Add(paperSizeName);
                    }
                }

                // Without a preferred match the printer's default is used; this stays null if
                // neither exists.
                if (selectedPaperSize == null)
                {
                    //Default value
                    selectedPaperSize = defaultPaperSize;
                }

                this.PrintPaperSize.ItemsSource = this.PaperSizeList;
                this.PrintPaperSize.SelectedValuePath = "PaperSize";
                this.PrintPaperSize.DisplayMemberPath = "PaperName";

                // Setting SelectedItem raises PrintPaperSize_SelectionChanged, which copies the
                // size into _printDocument.
                this.PrintPaperSize.SelectedItem = selectedPaperSize;

                // The colour radio follows the printer default, and its Checked handlers write
                // DefaultPageSettings.Color.
                if (this._printDocument.PrinterSettings.DefaultPageSettings.Color)
                    this.ColorRadioButton.IsChecked = true;
                else
                    this.GrayColorRadioButton.IsChecked = true;
            }
        }

        /// <summary>
        /// ペーパーサイズが選
        /// </summary>
        private void PrintPaperSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Writes the chosen size to both the printer's default page settings and the
            // document's page settings, so both agree during printing.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                if (comboBox.Items.Count > 0)
                {
                    var paperSize = (System.Drawing.Printing.PaperSize)comboBox.SelectedValue;
                    this._printDocument.PrinterSettings.DefaultPageSettings.PaperSize = paperSize;
                    this._printDocument.DefaultPageSettings.PaperSize = paperSize;
                }
                else
                {
                    comboBox.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Colour mode takes effect for the next Print call through the document's page settings.
        /// </summary>
        private void PrintColor_Checked(object sender, RoutedEventArgs e)
        {
            this._printDocument.DefaultPageSettings.Color = true;
        }

        private void PrintGrayColor_Checked(object sender, RoutedEventArgs e)
        {
            this._printDocument.DefaultPageSettings.Color = false;
        }

        #endregion

        #region "Print preview related event/handler"

        /// <summary>
        /// Print preview event
        /// </summary>
        private void DocumentPageView_PageConnected(object sender, EventArgs e)
        {
            // PageNumber is zero-based, hence the +1. The total comes from the XPS Document, not
            // from the flow view.
            DocumentPageView documentPageView = sender as DocumentPageView;
            if (documentPageView != null)
            {
                PreviewCurrentPageLabel.Content = documentPageView.PageNumber + 1;
                PreviewTotalPageLabel.Content = this.Document.DocumentPaginator.PageCount;
            }
        }

        /// <summary>
        /// Print preview left button click event
        /// </summary>
        private void Preview_Left_Button_Click(object sender, RoutedEventArgs e)
        {
            // Paging is only attempted when the view reports a previous page.
            if (this.PreviewFlowDocumentPageView != null)
            {
                if (PreviewFlowDocumentPageView.CanGoToPreviousPage)
                {
                    PreviewFlowDocumentPageView.PreviousPage();
                }
            }

        }

        /// <summary>
        /// Print preview right button click event
        /// </summary>
        private void Preview_Right_Button_Click(object sender, RoutedEventArgs e)
        {
            // Paging is only attempted when the view reports a next page.
            if (this.PreviewFlowDocumentPageView != null)
            {
                if (PreviewFlowDocumentPageView.CanGoToNextPage)
                {
                    PreviewFlowDocumentPageView.NextPage();
                }
            }
        }

        #endregion


        /// <summary>
        /// Functions to convert centimeters to pixels
        /// </summary>
        /// <param name="centimeter"></param>
        /// <returns></returns>
        private int CentimeterToPixel(double centimeter)
        {
            // dpi 96 0.1mm = 0.38px
            double c2p = centimeter * _defaultDPI / 2.54;
            // Truncates cm × 96 / 2.54 and clamps negatives to 0. For example, 2.54 → 96, 1.78 →
            // 67 and 1.91 → 72.
            if ((int)c2p < 0)
            {
                return 0;
            }
            return (int)c2p;
        }

        /// <summary>
        /// Same conversion without the clamp, for draw offsets. Truncation goes toward zero, so
        /// -0.5 cm gives -18.
        /// </summary>
        private int CentimeterToPixelMinus(double centimeter)
        {
            // dpi 96 0.1mm = 0.38px
            double c2p = centimeter * _defaultDPI / 2.54;
            return (int)c2p;
        }

        private void MarginComboBox_DropDownClosed(object sender, EventArgs e)
        {

            // A negative index means nothing is selected, so there is nothing to apply.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox.SelectedIndex < 0)
            {
                return;
            }
            
            // For dedicated paper, the slider values are reloaded from the smart, kid or regular
            // setting and _printMargins is zeroed. It stays zero unless the dialog below is
            // confirmed.
            if (this.DedicatedPaperPrintType.IsChecked.Value)
            {
                string[] marginArray;
                if (_analysis.KikoKidsState == 3)
                {
                    //smart
                    marginArray = Braledor.Manager.Properties.Settings.Default.DedicatedPrintMarginSmart.Split(',');
                }
                else if (ManagerCommon.IsKid(_analysis))
                {
                    marginArray = Braledor.Manager.Properties.Settings.Default.DedicatedPrintMarginKid.Split(',');
                }
                else
                {
                    marginArray = Braledor.Manager.Properties.Settings.Default.DedicatedPrintMargin.Split(',');
                }

                _printMargins.Left = 0;
                _printMargins.Top = 0;
                _printMargins.Right = 0;
                _printMargins.Bottom = 0;
                _marginLeftSliderValue = double.Parse(marginArray[0]);
                _marginTopSliderValue = double.Parse(marginArray[1]);
                _marginRightSliderValue = double.Parse(marginArray[2]);
                _marginBottomSliderValue = double.Parse(marginArray[3]);
            }
            else
            {
                SetMarginByMarginComboboxIndex(comboBox.SelectedIndex);
            }
            // Opens the margin dialog only when the user-setting entry is selected.
            ShowUserMarginSettingView();
        }
        
        /// <summary>
        /// Interrupts a still-running print or export worker.
        /// </summary>
        public void PrintThreadAbort()
        {
            if (this._printThread != null)
            {
                if (this._printThread.IsAlive) _printThread.Interrupt();   // .NET 10 에는 Thread.Abort 가 없다 (PlatformNotSupportedException)
            }
        }

        /// <summary>
        /// IsLoaded skips the Checked event raised when InitPrintMargin sets the radio during
        /// construction, since that method already loads the margins itself.
        /// </summary>
        private void DedicatedPaperPrintType_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                AddDedicatedPaperPrint();

                // Uses the same precedence as InitPrintMargin: smart state first, then kid, then
                // regular dedicated margins.
                string[] marginArray = (_analysis.KikoKidsState == 3 ? Braledor.Manager.Properties.Settings.Default.DedicatedPrintMarginSmart : ManagerCommon.IsKid(_analysis) ? Braledor.Manager.Properties.Settings.Default.DedicatedPrintMarginKid : Braledor.Manager.Properties.Settings.Default.DedicatedPrintMargin).Split(',');
                _marginLeftSliderValue = double.Parse(marginArray[0]);
                _marginTopSliderValue = double.Parse(marginArray[1]);
                _marginRightSliderValue = double.Parse(marginArray[2]);
                _marginBottomSliderValue = double.Parse(marginArray[3]);

                this._printMargins.Left = CentimeterToPixel(_marginLeftSliderValue * 0.1);
                this._printMargins.Top = CentimeterToPixel(_marginTopSliderValue * 0.1);
                this._printMargins.Right = CentimeterToPixel(_marginRightSliderValue * 0.1);
                this._printMargins.Bottom = CentimeterToPixel(_marginBottomSliderValue * 0.1);
            }
        }

        /// <summary>
        /// Switches the margin combo back to the plain presets and applies the remembered preset
        /// index.
        /// </summary>
        private void PlainPaperPrintType_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                AddPlainPrintMargin();
                SetMarginByMarginComboboxIndex(MarginComboBox.SelectedIndex);
            }
        }

        /// <summary>
        /// Applies a plain-paper preset and saves its index.
        /// </summary>
        private void SetMarginByMarginComboboxIndex(int index)
        {
            SetMarginByMarginComboboxIndex(index, true);
        }

        /// <summary>
        /// Presets: 0 narrow, 1 normal (67 / 72), 2 wide (96 on every side), 3 user values from
        /// PlainPrintMargin, and 4 or any other index zero. IsSave controls whether the index is
        /// persisted.
        /// </summary>
        private void SetMarginByMarginComboboxIndex(int index, bool IsSave)
        {
            switch (index)
            {
                case 0:
                    if (this._analysis.Machine.IsKgLb == 0)
                    {
                        this._printMargins.Left = 0;
                        this._printMargins.Top = 0;
                        this._printMargins.Right = 0;
                        this._printMargins.Bottom = 0;
                    }
                    else
                    {
                        // Non-metric machines get 0.64 cm → 24 on the left and top only.
                        this._printMargins.Left = CentimeterToPixel(0.64);
                        this._printMargins.Top = CentimeterToPixel(0.64);
                        this._printMargins.Right = 0;
                        this._printMargins.Bottom = 0;
                    }
                    break;
                case 1:
                    this._printMargins.Left = CentimeterToPixel(1.78);
                    this._printMargins.Top = CentimeterToPixel(1.91);
                    this._printMargins.Right = CentimeterToPixel(1.78);
                    this._printMargins.Bottom = CentimeterToPixel(1.91);
                    break;
                case 2:
                    this._printMargins.Left = CentimeterToPixel(2.54);
                    this._printMargins.Top = CentimeterToPixel(2.54);
                    this._printMargins.Right = CentimeterToPixel(2.54);
                    this._printMargins.Bottom = CentimeterToPixel(2.54);
                    break;
                case 3:
                    string[] marginArray = Braledor.Manager.Properties.Settings.Default.PlainPrintMargin.Split(',');
                    _marginLeftSliderValue = double.Parse(marginArray[0]);
                    _marginTopSliderValue = double.Parse(marginArray[1]);
                    _marginRightSliderValue = double.Parse(marginArray[2]);
                    _marginBottomSliderValue = double.Parse(marginArray[3]);

                    this._printMargins.Left = CentimeterToPixel(_marginLeftSliderValue * 0.1);
                    this._printMargins.Top = CentimeterToPixel(_marginTopSliderValue * 0.1);
                    this._printMargins.Right = CentimeterToPixel(_marginRightSliderValue * 0.1);
                    this._printMargins.Bottom = CentimeterToPixel(_marginBottomSliderValue * 0.1);
                    break;
                case 4:
                default:
                    this._printMargins.Left = 0;
                    this._printMargins.Top = 0;
                    this._printMargins.Right = 0;
                    this._printMargins.Bottom = 0;
                    break;
            }

            // The saved index is reselected by AddPlainPrintMargin and read by
            // PrintPageEventHandler to choose the draw formula.
            if (IsSave)
            {
                Braledor.Manager.Properties.Settings.Default.PlainPrintMarginComboboxSetting = index;
                Braledor.Manager.Properties.Settings.Default.Save();
            }
        }
        /// <summary>
        /// Dedicated paper only offers the user-setting entry, and selecting it applies the stored
        /// dedicated margins.
        /// </summary>
        private void AddDedicatedPaperPrint()
        {
            this.MarginComboBox.Items.Clear();
            this.MarginComboBox.Items.Add(this.UserSetting);
            this.MarginComboBox.SelectedIndex = 0;

        }

        /// <summary>
        /// The item order must match the preset indices 0 to 3 used by
        /// SetMarginByMarginComboboxIndex and the saved setting.
        /// </summary>
        private void AddPlainPrintMargin()
        {
            this.MarginComboBox.Items.Clear();
            this.MarginComboBox.Items.Add(this.ComboItemMargineNarrow);
            this.MarginComboBox.Items.Add(this.ComboItemMargineNormal);
            this.MarginComboBox.Items.Add(this.ComboItemMargineWidely);
            this.MarginComboBox.Items.Add(this.UserSetting);

            this.MarginComboBox.SelectedIndex = Braledor.Manager.Properties.Settings.Default.PlainPrintMarginComboboxSetting;
        }

        /// <summary>
        /// Shows the margin dialog on the "PrintDialog" host with the current values. On
        /// confirmation it updates the sliders' fields, _printMargins and the setting for the
        /// current paper type.
        /// </summary>
        private async void ShowUserMarginSettingView()
        {
            if (UserSetting.IsSelected)
            {

                UserMarginSetting view = new UserMarginSetting
                {
                    MarginTopSlider = { Value = this._marginTopSliderValue },
                    MarginBottomSlider = { Value = this._marginBottomSliderValue },
                    MarginLeftSlider = { Value = this._marginLeftSliderValue },
                    MarginRightSlider = { Value = this._marginRightSliderValue }
                };

                await MaterialDesignThemes.Wpf.DialogHost.Show(view, "PrintDialog");

                // Confirmation is detected by whether the OK button holds focus after the dialog
                // closes.
                if(view.btnOK.IsFocused)
                {
                    this._marginTopSliderValue = view.MarginTopSlider.Value;
                    this._marginBottomSliderValue = view.MarginBottomSlider.Value;
                    this._marginLeftSliderValue = view.MarginLeftSlider.Value;
                    this._marginRightSliderValue = view.MarginRightSlider.Value;

                    // The dialog values use the same tenths-of-a-centimetre scale as the settings,
                    // hence × 0.1 before conversion.
                    this._printMargins.Top = CentimeterToPixel(view.MarginTopSlider.Value * 0.1);
                    this._printMargins.Bottom = CentimeterToPixel(view.MarginBottomSlider.Value * 0.1);
                    this._printMargins.Left = CentimeterToPixel(view.MarginLeftSlider.Value * 0.1);
                    this._printMargins.Right = CentimeterToPixel(view.MarginRightSlider.Value * 0.1);

                    //save 
                    if (this.DedicatedPaperPrintType.IsChecked.Value)
                    {

                        if (_analysis.KikoKidsState == 3)
                        {
                            // Saved as "left,top,right,bottom", using the current culture's number
                            // format, which InitPrintMargin parses back.
                            Braledor.Manager.Properties.Settings.Default.DedicatedPrintMarginSmart = _marginLeftSliderValue + "," + _marginTopSliderValue + "," + _marginRightSliderValue + "," + _marginBottomSliderValue;
                        }
                        else if (ManagerCommon.IsKid(_analysis))
                        {
                            Braledor.Manager.Properties.Settings.Default.DedicatedPrintMarginKid = _marginLeftSliderValue + "," + _marginTopSliderValue + "," + _marginRightSliderValue + "," + _marginBottomSliderValue;
                        }
                        else
                        {
                            Braledor.Manager.Properties.Settings.Default.DedicatedPrintMargin = _marginLeftSliderValue + "," + _marginTopSliderValue + "," + _marginRightSliderValue + "," + _marginBottomSliderValue;
                        }


                    }
                    else
                    {
                        Braledor.Manager.Properties.Settings.Default.PlainPrintMargin = _marginLeftSliderValue + "," + _marginTopSliderValue + "," + _marginRightSliderValue + "," + _marginBottomSliderValue;
                    }
                    Braledor.Manager.Properties.Settings.Default.Save();
                }
            }
        }
        #endregion

        private void Print_Button_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
    }
}
