/*
 * Renders pages of a result sheet as bitmaps from an XML layout and fills them with values from
 * the first Analysis record. The constructor checks the layout against a schema held in resources,
 * keeps it as an XmlDocument and loads an optional center logo. Print(pageNumber) creates a
 * canvas, keeps its Graphics in _drawGraphics and hands the page node to ParseDocument.
 * ParseDocument paints the page base, then ParseXmlNodeList and PraseXmlNode walk the elements and
 * send each one by name to a drawing routine. Each routine reads its position and font attributes,
 * builds its text from language-keyed resources and places it with MeasureString. If one element
 * throws, the error is logged and the rest of the page still draws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Resources;
using Braledor.Util;
using ZXing;
using ZXing.QrCode;
using System.Resources;
using System.Security.Cryptography;

namespace Braledor.Manager.Views.AnalyzePage
{
    using Resources = Braledor.Manager.Properties.Resources;

    public partial class SheetJP
    {
        /// <summary>
        /// All records given to the constructor; the first of them becomes _analysis.
        /// </summary>
        private readonly List<Analysis> _recordAnalysis;

        /// <summary>
        /// Checked layout as a DOM: the children of its first node are the pages, which Print looks
        /// up by a 1-based number.
        /// </summary>
        private readonly XmlDocument _xmlReader;

        /// <summary>
        /// Record whose values fill the sheet; the language, machine and child-age checks all read
        /// from it.
        /// </summary>
        private Analysis _analysis;

        /// <summary>
        /// Canvas shared by every drawing routine. It is only valid inside the using block in
        /// Print, so the routines must run from Print.
        /// </summary>
        private Graphics _drawGraphics;

        private int _pageNumber;

        private bool _isDedicatedPaper;

        public Image QRCodeImage { get; set; }

        public Image Logo { get; set; }

        /// <summary>
        /// Replaced by ParseDocument with the current page's background. Print sizes the next
        /// canvas from whatever this holds on entry, so it must be non-null before the first Print.
        /// </summary>
        public Image BackgroundBitmap { get; set; }

        /// <summary>
        /// When true, ParseDocument paints the plain white paper resource at the background's size
        /// instead of the background artwork.
        /// </summary>
        public bool IsDedicatedPaper
        {
            get { return _isDedicatedPaper; }
            set { _isDedicatedPaper = value; }
        }

        /// <summary>
        /// 名字最大字节数量
        /// </summary>
        private const int MaxNameSize = 34;

        /// <summary>
        /// Takes the first record as the data source, and First throws on an empty list. It then
        /// checks the layout stream against the embedded schema and loads the logo if the file
        /// exists.
        /// </summary>
        public SheetJP(List<Analysis> recordAnalysis, Stream xmlStream)
        {
            _recordAnalysis = recordAnalysis;

            _analysis = recordAnalysis.First();

            // The schema text comes from resources and is wrapped as UTF-8 bytes so that an
            // XmlTextReader can read it.
            var schemaStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Resources.sheet_xsd));

            var schema = new XmlSchemaSet();

            schema.Add(@"http://schema.telvoza.com/application/resource/healthcare", new XmlTextReader(schemaStream));

            var resultXml = XDocument.Load(xmlStream);

            // The handler rethrows every validation event, warnings included, so any mismatch with
            // the schema stops construction instead of producing a partial sheet.
            resultXml.Validate(schema, (o, e) => { throw e.Exception; });

            _xmlReader = new XmlDocument();

            // The layout is loaded again as an XmlDocument because the drawing code walks XmlNode
            // children and XmlAttributeCollection.
            _xmlReader.Load(resultXml.CreateReader());

            var logoFilePath = Settings.Default.CenterLogoPath;

            // If the logo file is missing, Logo stays null and ParseNodeImage draws nothing for
            // image elements.
            if (File.Exists(logoFilePath))
            {
                try
                {
                    // Image.FromFile throws OutOfMemoryException for files GDI+ cannot decode.
                    // That case is swallowed, so Logo stays null.
                    Logo = Image.FromFile(logoFilePath);
                }
                catch (OutOfMemoryException)
                {
                }
            }
        }
        
        /// <summary>
        /// フォントを取得する
        /// </summary>
        /// <returns></returns>
        private string fuGetFontName()
        {
            // Starts from arial. The language code is built from the machine's ApVersion and the
            // configured language tag.
            string fontFamily = "arial";

            //中文の場合だけ Microsoft YaHei に変更する
            string langCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

            if (langCode.Equals("CN"))
            {
                fontFamily = "Microsoft YaHei";
            }
            else
            {
                fontFamily = "arial";
            }
            
            return fontFamily;
        }

        /// <summary>
        /// Renders one page into a new bitmap, or returns null when pageNumber is greater than the
        /// page count. For example, with 2 pages Print(3) returns null and Print(2) draws
        /// ChildNodes[1].
        /// </summary>
        public Image Print(int pageNumber)
        {
            //ページが無い場合はリターンnull
            if (_xmlReader.FirstChild.ChildNodes.Count < pageNumber)
            {
                return null;
            }

            // Size and DPI are taken from BackgroundBitmap before ParseDocument loads this page's
            // background. A page therefore gets the size of the background set before the call, or
            // of the page drawn last.
            var imageBitmap = new Bitmap(BackgroundBitmap.Width, BackgroundBitmap.Height);

            imageBitmap.SetResolution(BackgroundBitmap.HorizontalResolution, BackgroundBitmap.VerticalResolution);

            // The Graphics is stored in the field so that every Parse routine draws onto this
            // bitmap. It is disposed when the block ends.
            using (_drawGraphics = Graphics.FromImage(imageBitmap))
            {
                // These quality settings apply to every element drawn on the page, including text.
                _drawGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                _drawGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                _drawGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                _drawGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                _drawGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

                _pageNumber = pageNumber;

                // Page numbers start at 1, while ChildNodes is indexed from 0.
                this.ParseDocument(_xmlReader.FirstChild.ChildNodes[pageNumber - 1]);
            }

            return imageBitmap;
        }

        /// <summary>
        /// Truncates the parsed number toward zero to roundOff decimal places, with no rounding.
        /// For example, "12.3456" with 2 gives 12 + trunc(0.3456 × 100) × 0.01 = 12.34, and "-1.57"
        /// with 1 gives -1 + (-5) × 0.1 = -1.5.
        /// </summary>
        private decimal ConvertFloatingPointData(string formula, double roundOff)
        {
            var doubleNumber = decimal.Parse(formula);

            var intNumber = decimal.Truncate(doubleNumber);

            var floatNumber = doubleNumber - intNumber;

            // Only the fractional part is scaled and truncated; the integer part is added back
            // unchanged.
            return intNumber + decimal.Truncate(floatNumber * (decimal) Math.Pow(10.0, roundOff))
                   * (decimal) Math.Pow(0.1, roundOff);
        }

        /// <summary>
        /// Returns the top-left point for text anchored at x. ALIGN_RIGHT shifts left by the full
        /// measured width and CENTER by half of it; ALIGN_LEFT and any other value keep x. With x =
        /// 500 and text 120 wide, right gives 380 and center gives 440. The y value is never
        /// changed.
        /// </summary>
        private PointF MeasureString(float x, float y, string text, string align, Font font)
        {
            var point = new PointF(x, y);

            switch (align)
            {
                case "ALIGN_LEFT":
                    point.X = x;
                    break;
                case "ALIGN_RIGHT":
                    // Measuring needs _drawGraphics, so this only works while Print's Graphics is
                    // open.
                    point.X = x - _drawGraphics.MeasureString(text, font).Width;
                    break;
                case "CENTER":
                    point.X = x - _drawGraphics.MeasureString(text, font).Width / 2;
                    break;
            }

            return point;
        }

        /// <summary>
        /// Paints the page base, then draws the page's elements. A node without attributes, or a
        /// background name with no matching resource, leaves the canvas blank.
        /// </summary>
        private void ParseDocument(XmlNode rootNode)
        {
            if (rootNode?.Attributes == null)
            {
                return;
            }
            // The background attribute plus "_png" forms the resource key. The loaded image also
            // sets the canvas size for the next Print.
            var strbackground = rootNode.Attributes["background"].Value;
            BackgroundBitmap =
                ResultResources.GetResultImage(strbackground + "_png");

            if (BackgroundBitmap == null)
            {
                return;
            }

            if (IsDedicatedPaper)
            {
                // On dedicated paper, plain white is drawn at the background's size, so only the
                // data elements appear.
                _drawGraphics.DrawImage(Resources.white_paper, 0, 0, BackgroundBitmap.Width, BackgroundBitmap.Height);
            }
            else
            {
                _drawGraphics.DrawImage(BackgroundBitmap, 0, 0, BackgroundBitmap.Width, BackgroundBitmap.Height);
            }

            ParseXmlNodeList(rootNode.ChildNodes);
        }

        /// <summary>
        /// Draws the nodes in document order, so later elements paint over earlier ones.
        /// </summary>
        private void ParseXmlNodeList(XmlNodeList childNodeList)
        {
            if (childNodeList == null)
            {
                return;
            }
            foreach (XmlNode node in childNodeList)
            {
                try
                {
                    PraseXmlNode(node);
                }
                catch (Exception ex)
                {
                    // A failing element is logged with its node and exception, then skipped, so
                    // the rest of the page still draws.
                    Logger.Instance.WriteLogInfo("ParseXmlNodeList", node.ToString() + ":" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Applies a fixed linear formula to the value divided by sngDivide, then keeps the first
        /// five characters of the float's text. For example, "380" with divisor 1000 gives 0.9636 ×
        /// 0.38 − 0.0327 = 0.333468, which becomes "0.333" (cut, not rounded). Text shorter than
        /// five characters makes Substring throw.
        /// </summary>
        private string GetEdemaFluid(string strEdemaValue, float sngDivide)
        {
            return (0.9636f * (Convert.ToSingle(strEdemaValue) / sngDivide) - 0.0327f).ToString().Substring(0, 5);
        }

        /// <summary>
        /// Chooses a routine by element name. page, header and body are containers whose children
        /// are walked recursively, and any name not listed is ignored without logging.
        /// </summary>
        private void PraseXmlNode(XmlNode node)
        {
            switch (node.Name)
            {
                case "page":
                    ParseXmlNodeList(node.ChildNodes);
                    break;
                case "header":
                    ParseXmlNodeList(node.ChildNodes);
                    break;
                case "body":
                    ParseXmlNodeList(node.ChildNodes);
                    break;
                case "image":
                    ParseNodeImage(node);
                    break;
                case "text":
                    ParseNodeText(node);
                    break;
                case "text_whr_level":
                    ParseNodeTextWhrLevel(node);
                    break;
                case "text_clothweight":
                    // 体重に付属する着衣補正値の値を描画する
                    ParseNodeTextClothWeight(node);
                    break;
                case "text_clothweight_unit":
                    // 体重に付属する着衣重量の単位を描画する
                    ParseNodeTextClothWeightUnit(node);
                    break;
                case "dxa_mode":
                    ParseNodeTextDxaMode(node);
                    break;
                case "text_hemodialysis":
                    ParseNodeTextHemodialysis(node);
                    break;
                case "check_hemodialysis":
                    ParseNodeCheckHemodialysis(node);
                    break;
                case "child_percentile":
                    ParseNodeChildPercentile(node);
                    break;
                case "range_type":
                    ParseNodeRangeType(node);
                    break;
                case "range_type_edema":
                    ParseNodeRangeTypeEdema(node);
                    break;
                case "graph":
                    ParseNodeGraph(node);
                    break;
                case "graph_balance":
                    ParseNodeGraphBalance(node);
                    break;
                case "graph_balance_edema":
                    ParseNodeGraphBalanceEdema(node);
                    break;
                case "Nutritional_Assessment":
                    ParseNodeNutritionalAssessment(node);
                    break;
                case "body_balance":
                    ParseNodeBodyBalance(node);
                    break;
                case "body_balance_type2":
                    ParseNodeBodyBalanceType2(node);
                    break;
                case "body_balance_type_Edema":
                    ParseNodeBodyBalanceTypeEdema(node);
                    break;
                case "fat_grade":
                    ParseNodeFatGrade(node);
                    break;
                case "waist_measurement":
                    ParseNodeWaistMeasurement(node);
                    break;
                case "impedance":
                    ParseNodeImpedance(node);
                    break;
                case "reactance":
                    ParseNodeReactance_BC560M(node);
                    break;
                case "phaseangle":
                    ParseNodePhaseAngle_BC560M(node);
                    break;
                case "prediction":
                    ParseNodePrediction(node);
                    break;
                case "graph_accumulate":
                    ParseNodeAccumulate(node);
                    break;
                case "graph_accumulate_vertical":
                    ParseNodeAccumulateVertical(node);
                    break;
                case "graph_accumulate_vertical_ratescale":
                    ParseNodeAccumulateVertical_RateScale(node);
                    break;
                case "graph_vertical":
                    ParseNodeGraphVertical(node);
                    break;
                case "text_accumulate":
                    ParseNodeAccumulateText(node);
                    break;
                case "abdominal_fat_type":
                    ParseNodeAdominalFatType(node);
                    break;
                case "body_type":
                    ParseNodeBodyType(node);
                    break;
                case "blood_pressure":
                    ParseNodeBloodPressure(node);
                    break;
                case "qrcode":
                    ParseNodeQRCode(node);
                    break;
                case "graph_growth":
                    ParseNodeGraphGrowth(node);
                    break;
                case "text_growth":
                    ParseNodeTextGrowth(node);
                    break;
                case "text_growth_description":
                    ParseNodeTextGrowthDescription(node);
                    break;
                case "protein_type":
                    ParseNodeProteinType(node);
                    break;
                case "mineral_type":
                    ParseNodeMineralType(node);
                    break;
                case "fatty_type_type2":
                    ParseNodeFattyTypeType2(node);
                    break;
                case "spider_slm_mbf":
                    ParseNodeSpiderSLMType(node);
                    break;
                case "spider_slm_mbf_detail":
                    ParseNodeSpiderSLMTypeDetail(node);
                    break;
                case "control_guide":
                    ParseNodeControlGuide(node);
                    break;
                case "control_guide_met":
                    ParseNodeControlGuideForMet(node);
                    break;
                case "control_check":
                    ParseNodeControlCheck(node);
                    break;
                case "BodyCompositionRatio":
                    ParseNodeBodyCompositionRatio(node);
                    break;
                case "BodyCompositionRatioBC360":
                    ParseNodeBodyCompositionRatioBC360(node);
                    break;
                case "text_WaistHipRatio":
                    ParseNodeTextWaistHipRatio(node);
                    break;
                case "image_draw":
                    Image_Draw(node);
                    break;
            }
        }

        /// <summary>
        /// 画像を描画する
        /// </summary>
        /// <param name="imageNode"></param>
        private void Image_Draw(XmlNode imageNode)
        {
            // Draws only fat-type images. For any other kind the method returns before anything is
            // drawn.
            var attributes = imageNode.Attributes;

            if (attributes == null)
            {
                return;
            }
            int iType = 0;
            string imgUrl = string.Empty;
            string fileName1 = string.Empty;
            string fileName2 = string.Empty;
            string fileName3 = string.Empty;

            var marginLeft = int.Parse(attributes["marginLeft"].Value);

            var marginTop = int.Parse(attributes["marginTop"].Value);

            var width = int.Parse(attributes["width"].Value);

            var height = int.Parse(attributes["height"].Value);

            //[Manager]脂肪タイプ判定の描画でファイル名指定が誤っている。
            fileName1 = attributes["fileName1"].Value.ToString();
            fileName2 = attributes["fileName2"].Value.ToString();
            fileName3 = attributes["fileName3"].Value.ToString();
            string strKind = attributes["kind"].Value;

            if (strKind.Equals("FatTypeBaseImage") || strKind.Equals("FatTypeTitleImage"))
            {
                string strField = attributes["type"].Value;
                int type = 0;
                // The format wraps the type attribute in double braces, "{{" + name + "}}". That
                // string goes to ValueToString, and the result is parsed as an int.
                type = int.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributes["type"].Value)));//脂肪タイプ判定の値
                // Types 1–9 use fileName1, 10–18 use fileName2 and anything else uses fileName3.
                // iType is the position inside that group: type 14 gives fileName2 with iType 5,
                // and type 20 gives fileName3 with iType 2.
                if (type >= 1 && type <= 9)
                {
                    imgUrl = fileName1;
                    iType = type;
                }
                else
                {
                    if (type >= 10 && type <= 18)
                    {
                        imgUrl = fileName2;
                        iType = type - 9;
                    }
                    else
                    {
                        imgUrl = fileName3;
                        iType = type - 18;
                    }
                }
            }
            else
            {
                return;
            }
            Call_DrawImage(imageNode, imgUrl);

            // Only the base image gets a marker square; the title image is drawn on its own.
            if (strKind.Equals("FatTypeBaseImage"))
            {
                int[] arrX = new int[3];
                int[] arrY = new int[3];

                int intImagePoint = 0;
                int intYStart = 0;

                String str = "■";
                Font MyFont = CreateFont("arial", "12", "bold");
                SolidBrush myBi = new SolidBrush(Color.Black);

                // One specific ApVersion and MachineCode pair uses the first set of grid
                // coordinates; every other machine uses the second set.
                if (_analysis.Machine.ApVersion.Equals("JP0301") && _analysis.Machine.MachineCode.Equals("Mj"))
                {
                    arrX = new int[3] { 820, 945, 1065 };//X座標
                    arrY = new int[3] { 893, 1004, 1112 };//Y座標
                }
                else
                {
                    arrX = new int[3] { 800, 930, 1060 };//X座標
                    arrY = new int[3] { 330, 400, 470 };//Y座標
                }

                // iType selects a cell of a 3×3 grid. 1–3 share the first column, 4–6 the second
                // and 7–9 the third, and within a column the first, second and third value map to
                // arrY[2], arrY[1] and arrY[0]. For example, iType 5 gives (arrX[1], arrY[1]) and
                // iType 7 gives (arrX[2], arrY[2]). Values outside 1–9 fall to (arrX[0], arrY[0]).
                switch (iType)
                {
                    case 1:
                        intImagePoint = arrX[0];
                        intYStart = arrY[2];
                        break;

                    case 2:
                        intImagePoint = arrX[0];
                        intYStart = arrY[1];
                        break;

                    case 3:
                        intImagePoint = arrX[0];
                        intYStart = arrY[0];
                        break;

                    case 4:
                        intImagePoint = arrX[1];
                        intYStart = arrY[2];
                        break;

                    case 5:
                        intImagePoint = arrX[1];
                        intYStart = arrY[1];
                        break;

                    case 6:
                        intImagePoint = arrX[1];
                        intYStart = arrY[0];
                        break;

                    case 7:
                        intImagePoint = arrX[2];
                        intYStart = arrY[2];
                        break;

                    case 8:
                        intImagePoint = arrX[2];
                        intYStart = arrY[1];
                        break;

                    case 9:
                        intImagePoint = arrX[2];
                        intYStart = arrY[0];
                        break;

                    default:
                        intImagePoint = arrX[0];
                        intYStart = arrY[0];
                        break;
                }

                var pos = new PointF(intImagePoint, intYStart);
                // The square's top-left corner is placed at the cell point; it is not centered on
                // it.
                _drawGraphics.DrawString(str, MyFont, myBi, pos);
            }
        }

        /// <summary>
        /// 画像描画_簡潔
        /// </summary>
        /// <param name="imageNode"></param>
        /// <param name="fileName"></param>
        private void Call_DrawImage(XmlNode imageNode, string fileName)
        {
            // Scales the named result image into a width × height bitmap, then draws that bitmap
            // at the margin point without further scaling.
            var attributes = imageNode.Attributes;

            if (attributes == null)
            {
                return;
            }

            var marginLeft = int.Parse(attributes["marginLeft"].Value);

            var marginTop = int.Parse(attributes["marginTop"].Value);

            var width = int.Parse(attributes["width"].Value);

            var height = int.Parse(attributes["height"].Value);
            
            // The fileName value is used as the resource key exactly as given.
            var imgBitmap = ResultResources.GetResultImage(fileName);

            var imgOval = new Bitmap(width, height);

            var g = Graphics.FromImage(imgOval);

            g.DrawImage(imgBitmap, 0, 0, width, height);

            _drawGraphics.DrawImage(imgOval, new Point(marginLeft, marginTop));
        }

        /// <summary>
        /// Draws the center logo loaded by the constructor into the element's box. Without a logo
        /// the element is skipped without any message.
        /// </summary>
        private void ParseNodeImage(XmlNode imageNode)
        {
            var attributes = imageNode.Attributes;

            if (attributes == null)
            {
                return;
            }

            var marginLeft = int.Parse(attributes["marginLeft"].Value);

            var marginTop = int.Parse(attributes["marginTop"].Value);

            var width = int.Parse(attributes["width"].Value);

            var height = int.Parse(attributes["height"].Value);

            
            if (Logo != null)
            {
                var logoBitmap = new Bitmap(width,height);
                // The box bitmap is fixed at 96 DPI. DrawImage with only a point sizes an image by
                // its resolution, so its size on the canvas follows the canvas DPI.
                logoBitmap.SetResolution(96,96);
                var g = Graphics.FromImage(logoBitmap);

                g.DrawImage(Logo, 0, 0, width, height);

                _drawGraphics.DrawImage(logoBitmap, new Point(marginLeft, marginTop));
            }
        }

        /// <summary>
        /// 小児パーセンタイル
        /// </summary>
        /// <param name="childPercentileNode"></param>
        private void ParseNodeChildPercentile(XmlNode childPercentileNode)
        {
            // Draws a single line with the child's height and weight percentiles. English codes,
            // adults and non-positive values draw nothing.
            var attributes = childPercentileNode.Attributes;

            if (attributes == null)
            {
                return;
            }

            //【日本語版のみ】日本のマシンでは中国語版にしても、小児パーセンタイルは日本語表示になる
            string langCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag); 
            if (langCode.Equals("EN"))
            {
                return;
            }

            //18歳以上の方は表示しない
            if (!(ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday)))
            {
                return;
            }

            // Both values are in tenths of a percentile: 970 means the 97th and 30 means the 3rd.
            var height = _analysis.HeightForKiko;

            var weight = _analysis.WeightForKiko;

            if (height <= 0 || weight <= 0)
            {
                return;
            }

            //Bioの小児パーセンタイルは%表記です。
            string percentileHeight;
            // Bands: 970 or more uses the over-97 text, below 30 the under-3 text, exactly 30 the
            // fixed 3rd text, and anything else is divided by 10 into the N-th template, so 500
            // gives 50.
            if (height >= 970)
            {
                //97%以上
                percentileHeight = Resources.ResourceManager.GetString(string.Format("ChildPercentileOver97th_{0}", langCode));
            }
            else if (height < 30)
            {
                //3%未満
                percentileHeight = Resources.ResourceManager.GetString(string.Format("ChildPercentileLessThan3rd_{0}", langCode));
            }
            else if (height == 30)
            {
                //3％
                percentileHeight = Resources.ChildPercentile3rd;
            }
            else
            {
                height = height / 10;
                //ドイツ語版の小児パーセンタイルが％表記になりません。
                if (langCode == "DE")
                {
                    percentileHeight = string.Format(Resources.ChildPercentileNUnit_DE, height);
                }
                else
                {
                    percentileHeight = string.Format(Resources.ChildPercentileNUnit, height);
                }
            }

            // Weight uses the same bands and tenths scale as height.
            string percentileWeight;
            if (weight >= 970)
            {
                percentileWeight = Resources.ResourceManager.GetString(string.Format("ChildPercentileOver97th_{0}", langCode));
            }
            else if (weight < 30)
            {
                percentileWeight = Resources.ResourceManager.GetString(string.Format("ChildPercentileLessThan3rd_{0}", langCode));
            }
            else if (weight == 30)
            {
                percentileWeight = Resources.ChildPercentile3rd;
            }
            else
            {
                weight = weight / 10;
                //ドイツ語版の小児パーセンタイルが％表記になりません。
                if (langCode == "DE")
                {
                    percentileWeight = string.Format(Resources.ChildPercentileNUnit_DE, weight);
                }
                else
                {
                    percentileWeight = string.Format(Resources.ChildPercentileNUnit, weight);
                }
            }

            string description = Resources.ResourceManager.GetString(string.Format("ChildHeightPercentile_{0}", langCode));

            string description2 = Resources.ResourceManager.GetString(string.Format("ChildWeightPercentile_{0}", langCode));


            // Fixed spacing keeps the height pair and the weight pair apart on one line.
            string result = string.Format("{0}:    {1}        {2}:    {3}", description, percentileHeight, description2, percentileWeight);


            var font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);

            var brush = new SolidBrush(Color.Black);

            // The line is anchored at marginLeft according to textAlignment, through
            // MeasureString.
            var pointF = MeasureString(float.Parse(attributes["marginLeft"].Value),
                                       float.Parse(attributes["marginTop"].Value), result,
                                       attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(result, font, brush, pointF);
        }

        /// <summary>
        /// 子供の発育結果
        /// </summary>
        /// <param name="textGrowthNode"></param>
        private void ParseNodeTextGrowth(XmlNode textGrowthNode)
        {
            // Draws a single growth-percentile sentence, for children only.
            var attributes = textGrowthNode.Attributes;

            if (attributes == null)
            {
                return;
            }

            // The value attribute is wrapped in double braces before ValueToString. It is parsed
            // before the age check, so a bad value throws even for adults, and ParseXmlNodeList
            // logs it.
            var value = Int32.Parse(ValueToString(string.Format(@"{{{{{0}}}}}", attributes["value"].Value)));

            if (!(ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday)))
            {
                return;
            }
            string resultStr;
            ResourceManager resourceManager = Resources.ResourceManager;
            string strLanguageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

            // Uses the same tenths scale as the percentile line: 970 or more, below 30, or else
            // value / 10, so 456 gives 45. Here exactly 30 goes to the N-th template.
            if (value >= 970)
            {
                //97%以上発育

                resultStr = resourceManager.GetString(string.Format("ChildGrowth97PercentOver_{0}", strLanguageCode));
            }
            else if (value < 30)
            {
                //3％未満発育

                resultStr = resourceManager.GetString(string.Format("ChildGrowth3PercentUnder_{0}", strLanguageCode));
            }
            else
            {
                value = value / 10;

                string resultStrTemplate = resourceManager.GetString(string.Format("ChildGrowthDescriptionNth_{0}", strLanguageCode));
                // Only the N-th template has a fallback: a missing language key uses the generic
                // ChildGrowthDescriptionNth. The over-97 and under-3 keys get no fallback.
                if (resultStrTemplate == null)
                {
                    resultStrTemplate = Resources.ChildGrowthDescriptionNth;
                }
                resultStr = string.Format(resultStrTemplate, value);
            }

            var font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);

            var brush = new SolidBrush(Color.Black);

            var pointF = MeasureString(float.Parse(attributes["marginLeft"].Value),
                                       float.Parse(attributes["marginTop"].Value), resultStr,
                                       attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(resultStr, font, brush, pointF);
        }

        /// <summary>
        /// 子供の発育評価
        /// </summary>
        /// <param name="textGrowthNode"></param>
        private void ParseNodeTextGrowthDescription(XmlNode textGrowthNode)
        {
            // Picks one of nine descriptions from the weight and height percentile bands and adds
            // the standard explanation on a new line.
            var attributes = textGrowthNode.Attributes;

            if (attributes == null)
            {
                return;
            }

            //言語設定
            string strLanguageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

            // Unlike ParseNodeTextGrowth, the attribute text is passed to ValueToString as it
            // stands, with no braces added.
            var sw = Int32.Parse(ValueToString(attributes["weight"].Value));

            var sh = Int32.Parse(ValueToString(attributes["height"].Value));

            if (!(ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday)))
            {
                return;
            }

            // Division turns tenths into whole percentiles. For example, 29 becomes 2 (below 3)
            // and 969 becomes 96 (still inside 3–96).
            sw /= 10;
            sh /= 10;

            ResourceManager resourceManager = Resources.ResourceManager;
            string resultStr = string.Empty;


            // Each value falls in one of three bands: below 3, 3 to 96, or 97 and above. Cases 1–3
            // have height in the middle band with weight low, high or middle. Cases 4–6 have
            // height low. Cases 7–8 have height high with weight low or high, and the final else
            // is height high with weight middle. Templates 1 and 2 receive sh, 3 receives sh then
            // sw, 6 and 9 receive sw, and the rest take none. For example, sw 45 and sh 98 select
            // Sheet9 with 45.
            if (sw < 3 && sh >= 3 && sh < 97)
            {
                resultStr = string.Format(resourceManager.GetString(string.Format("ChildGrowthDescriptionSheet1_{0}", strLanguageCode)), sh) + "\n" + resourceManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageCode));
            }
            else if (sw >= 97 && sh >= 3 && sh < 97)
            {
                resultStr = string.Format(resourceManager.GetString(string.Format("ChildGrowthDescriptionSheet2_{0}", strLanguageCode)), sh) + "\n" + resourceManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageCode));
            }
            else if (sw >= 3 && sw < 97 && sh >= 3 && sh < 97)
            {
                resultStr = string.Format(resourceManager.GetString(string.Format("ChildGrowthDescriptionSheet3_{0}", strLanguageCode)), sh, sw) + "\n" + resourceManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageCode));
            }
            else if (sw < 3 && sh < 3)
            {
                resultStr = string.Format(resourceManager.GetString(string.Format("ChildGrowthDescriptionSheet4_{0}", strLanguageCode))) + "\n" + resourceManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageCode));
            }
            else if (sw >= 97 && sh < 3)
            {
                resultStr = string.Format(resourceManager.GetString(string.Format("ChildGrowthDescriptionSheet5_{0}", strLanguageCode))) + "\n" + resourceManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageCode));
            }
            else if (sw >= 3 && sw < 97 && sh < 3)
            {
                resultStr = string.Format(resourceManager.GetString(string.Format("ChildGrowthDescriptionSheet6_{0}", strLanguageCode)), sw) + "\n" + resourceManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageCode));
            }
            else if (sw < 3 && sh >= 97)
            {
                resultStr = string.Format(resourceManager.GetString(string.Format("ChildGrowthDescriptionSheet7_{0}", strLanguageCode))) + "\n" + resourceManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageCode));
            }
            else if (sw >= 97 && sh >= 97)
            {
                resultStr = string.Format(resourceManager.GetString(string.Format("ChildGrowthDescriptionSheet8_{0}", strLanguageCode))) + "\n" + resourceManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageCode));
            }
            else
            {
                resultStr = string.Format(resourceManager.GetString(string.Format("ChildGrowthDescriptionSheet9_{0}", strLanguageCode)), sw) + "\n" + resourceManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageCode));
            }



            // The two-line text uses the same placement. MeasureString measures the whole string,
            // so CENTER and ALIGN_RIGHT go by the wider line.
            var font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);

            var brush = new SolidBrush(Color.Black);

            var pointF = MeasureString(float.Parse(attributes["marginLeft"].Value),
                                       float.Parse(attributes["marginTop"].Value), resultStr,
                                       attributes["textAlignment"].Value, font);

            _drawGraphics.DrawString(resultStr, font, brush, pointF);
        }
        
    }
}
