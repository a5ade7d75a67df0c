/*
 * Renders one page of an analysis result sheet as a bitmap by walking an XML layout that has been
 * checked against an embedded schema. The constructor validates and loads the layout and loads an
 * optional logo from settings; Print creates a canvas, opens a Graphics that the parse methods
 * share through _drawGraphics, and hands the chosen page element to ParseDocument. ParseDocument
 * paints the background and recurses through ParseXmlNodeList and PraseXmlNode, which pass each
 * element by name to a handler that reads position, font and alignment attributes and draws text
 * or images from the first analysis record. Handlers draw only while Print holds the Graphics
 * open, so they must not be called outside it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Resources;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using Point = System.Drawing.Point;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet_ALL
    {
        /// <summary>
        /// Records handed in by the caller; the first one is also kept in _analysis and is the
        /// source of every value drawn here.
        /// </summary>
        private readonly List<Analysis> _recordAnalysis;
        /// <summary>
        /// Layout after schema validation; the children of its first node are the pages, addressed
        /// by Print with 1-based numbers.
        /// </summary>
        private readonly XmlDocument _xmlReader;
        private const int MaxNameSize = 34;
        /// <summary>
        /// Set to the first record in the constructor, so an empty list makes First throw before
        /// any layout is read.
        /// </summary>
        private Analysis _analysis;
        /// <summary>
        /// Valid only inside Print's using block; it is disposed when Print returns, so every
        /// handler relies on being reached from Print.
        /// </summary>
        private Graphics _drawGraphics;
        /// <summary>
        /// Holds the page number of the current Print call for handlers that need to know which
        /// page they are drawing.
        /// </summary>
        private int _pageNumber;
        private bool _isDedicatedPaper;

        public Image QRCodeImage { get; set; }
        public Image Logo { get; set; }
        /// <summary>
        /// Print takes the canvas size and resolution from this image, so it must be set before the
        /// first Print; ParseDocument then replaces it with the background named by the page being
        /// drawn.
        /// </summary>
        public Image BackgroundBitmap { get; set; }
        /// <summary>
        /// When true, ParseDocument paints the plain white paper resource instead of the background
        /// image, at the background's size.
        /// </summary>
        public bool IsDedicatedPaper
        {
            get { return _isDedicatedPaper; }
            set { _isDedicatedPaper = value; }
        }

        /// <summary>
        /// Validates the layout stream before keeping it: any schema validation event throws out of
        /// the constructor, so an object is only built from a layout that passed.
        /// </summary>
        public Sheet_ALL(List<Analysis> recordAnalysis, Stream xmlStream)
        {
            _recordAnalysis = recordAnalysis;
            _analysis = recordAnalysis.First();

            // The schema comes from an embedded resource string and is turned into a UTF-8 stream
            // so XmlSchemaSet can read it with a reader.
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(global::Braledor.Manager.Properties.Resources.sheet_xsd));
            XmlSchemaSet set = new XmlSchemaSet();
            set.Add("http://schema.telvoza.com/application/resource/healthcare",
                new XmlTextReader(memoryStream));

            XDocument xml = XDocument.Load(xmlStream);
            // The handler rethrows every event it gets, warnings included, so none is silently
            // ignored.
            xml.Validate(set, (o, e) =>
            {
                throw e.Exception;
            });

            // The validated XDocument is copied into an XmlDocument through CreateReader, because
            // the page walkers use the XmlNode API (ChildNodes, Attributes).
            _xmlReader = new XmlDocument();
            _xmlReader.Load(xml.CreateReader());

            // A missing logo file is not an error; Logo stays null and image elements then draw
            // nothing.
            string logo = Settings.Default.CenterLogoPath;
            if (File.Exists(logo))
            {
                try
                {
                    Logo = Image.FromFile(logo);
                }
                catch (OutOfMemoryException)
                {
                }
            }
        }

        /// <summary>
        /// Draws page pageNumber (1-based) onto a new bitmap and returns it; a null result means
        /// the number is past the last page.
        /// </summary>
        public Image Print(int pageNumber)
        {
            // With three page elements, pageNumber 3 passes this check and reads index 2 below,
            // while 4 returns null.
            if (_xmlReader.FirstChild.ChildNodes.Count < pageNumber)
            {
                return null;
            }
            // The canvas copies the size and dpi of the current BackgroundBitmap, so every page of
            // one layout is assumed to share the same background dimensions.
            Bitmap image = new Bitmap(BackgroundBitmap.Width, BackgroundBitmap.Height);
            image.SetResolution(BackgroundBitmap.HorizontalResolution, BackgroundBitmap.VerticalResolution);
            using (_drawGraphics = Graphics.FromImage(image))
            {
                // Quality settings are applied before any handler runs, so all text and images on
                // the page share the same antialiasing and interpolation.
                _drawGraphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                _drawGraphics.SmoothingMode = SmoothingMode.HighQuality;
                _drawGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                _drawGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                _drawGraphics.CompositingQuality = CompositingQuality.HighQuality;

                _pageNumber = pageNumber;
                // The page number is stored before parsing so that handlers reading _pageNumber
                // see the page being drawn.
                ParseDocument(_xmlReader.FirstChild.ChildNodes[pageNumber-1]);
            }
            return image;
        }

        /// <summary>
        /// Cuts the decimal text to roundOff fractional digits toward zero, without rounding:
        /// "3.14159" with roundOff 2 keeps 3, takes 0.14159 × 100 = 14.159, truncates to 14 and
        /// scales by 0.01, giving 3.14.
        /// </summary>
        private static decimal ConvertFloatingPointData(string formula, double roundOff)
        {
            decimal number = decimal.Parse(formula);
            decimal temp = Math.Truncate(number); //여기까지는 정수 부문저장
            decimal temp2 = number - temp;   //여기는 소수점이하만 고려

            // Because both parts truncate toward zero, negatives shrink in size: "-2.567" with
            // roundOff 1 gives -2 + (-5 × 0.1) = -2.5.
            return temp + Math.Truncate(temp2 * (decimal)(Math.Pow(10, roundOff))) * (decimal)Math.Pow(0.1, roundOff);
        }

        /// <summary>
        /// Returns the start point for DrawString so the text lines up with x on the requested
        /// side; y is returned unchanged and any alignment name other than the three listed keeps
        /// x.
        /// </summary>
        private PointF MeasureString(float x, float y, string text, string align, Font font)
        {
            PointF point = new PointF(x, y);
            switch (align)
            {
                case "ALIGN_LEFT":
                    point.X = x;
                    break;
                case "ALIGN_RIGHT":
                    // For right alignment the measured width is subtracted, so the text ends at x:
                    // a 120-pixel-wide string at x = 500 starts at 380.
                    point.X = x - _drawGraphics.MeasureString(text, font).Width;
                    break;
                case "CENTER":
                    // Centering moves the start back by half the measured width, so the same
                    // 120-pixel string at x = 500 starts at 440.
                    point.X = x - _drawGraphics.MeasureString(text, font).Width / 2;
                    break;
            }
            return point;
        }

        /// <summary>
        /// Paints the page background and then all page content; a page without attributes, or
        /// whose background resource cannot be found, draws nothing more and Print returns the
        /// blank canvas.
        /// </summary>
        private void ParseDocument(XmlNode rootNode)
        {
            if (rootNode?.Attributes == null)
            {
                return;
            }

            string background = rootNode.Attributes["background"].Value;

            // The background attribute names an image resource, looked up with "_png" appended.
            BackgroundBitmap = ResultResources.GetResultImage(background + "_png");

            if (BackgroundBitmap == null)
            {
                return;
            }

            // Either image is stretched to the background's size, so dedicated paper still keeps
            // the same coordinate space for the elements drawn on top.
            if (IsDedicatedPaper)
                _drawGraphics.DrawImage(global::Braledor.Manager.Properties.Resources.white_paper, 0, 0, BackgroundBitmap.Width, BackgroundBitmap.Height);
            else
                _drawGraphics.DrawImage(BackgroundBitmap, 0, 0, BackgroundBitmap.Width, BackgroundBitmap.Height);

            ParseXmlNodeList(rootNode.ChildNodes);
        }

        /// <summary>
        /// Draws each element in document order, so later elements paint over earlier ones where
        /// they overlap.
        /// </summary>
        private void ParseXmlNodeList(XmlNodeList childNodeList)
        {
            if (childNodeList == null)
            {
                return;
            }

            foreach (XmlNode node in childNodeList)
            {
                // Each element is guarded on its own: an exception is logged with the node and
                // skipped, and the remaining siblings are still drawn.
                try
                {
                    PraseXmlNode(node);
                }
                catch (Exception e)
                {
                    Logger.Instance.WriteLogInfo("ParseXmlNodeList", node +":"+ e);
                }
                
            }
        }

        /// <summary>
        /// Applies 0.9636 × (value / divisor) − 0.0327 and keeps the first five characters of the
        /// float's text: "400" with divisor 1000 gives 0.38544 − 0.0327 = 0.35274, shown as
        /// "0.352".
        /// </summary>
        private string GetEdemaFluid(string strEdemaValue, float sngDivide)
        {
            float fltTemp = 0.9636f * (float.Parse(strEdemaValue) / sngDivide) - 0.0327f;

            return fltTemp.ToString().Substring(0, 5);
        }

        /// <summary>
        /// Sends each element to its handler by element name; names with no case are ignored and
        /// draw nothing, and the container names recurse into their children.
        /// </summary>
        private void PraseXmlNode(XmlNode node)
        {
            String nodeName = node.Name;

            switch (nodeName)
            {
                // page, header and body only group elements, so their children are drawn as if
                // they appeared directly under their parent.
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
                case "graph":
                    ParseNodeGraph(node);
                    break;
                case "graph_balance":
                    ParseNodeGraphBalance(node);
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
                    // Reactance is drawn by one of three handlers, chosen by the machine code of
                    // the first record: "Mc", "Md", or any other code.
                    if (_analysis.Machine.MachineCode.Equals("Mc"))
                    {
                        ParseNodeReactance_BC560M(node);
                    }
                    else if (_analysis.Machine.MachineCode.Equals("Md"))
                    {
                        ParseNodeReactance_BC560C(node);
                    }
                    else
                    {
                        ParseNodeReactance(node);
                    }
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
                case "graph_accumulate_vertical_ratescale":
                    ParseNodeAccumulateVertical_RateScale(node);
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
            }
        }


        /// <summary>
        /// Draws the loaded logo scaled to the element's box at its margins; the four attributes
        /// are parsed first, so a missing or non-numeric one throws even when no logo is loaded.
        /// </summary>
        private void ParseNodeImage(XmlNode imageNode)
        {
            XmlAttributeCollection attributes = imageNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            int width = int.Parse(attributes["width"].Value);
            int height = int.Parse(attributes["height"].Value);


            if (Logo != null)
            {
                // The logo is first drawn into an intermediate bitmap of exactly width × height so
                // that any source image ends up at the box size.
                Bitmap logo = new Bitmap(width, height);
                // DrawImage with a Point draws an image at its physical size, which comes from its
                // resolution, so this fixed 96 dpi decides how large the box appears on the
                // canvas.
                logo.SetResolution(96, 96);
                using (Graphics graph = Graphics.FromImage(logo))
                {
                    graph.DrawImage(Logo, 0, 0, width, height);
                    _drawGraphics.DrawImage(logo, new Point(marginLeft, marginTop));
                }
            }
        }



        /// <summary>
        /// Draws one line with the height and weight percentiles of a child, read from
        /// HeightForKiko and WeightForKiko in tenths of a percentile; adults and records with
        /// non-positive values draw nothing.
        /// </summary>
        private void ParseNodeChildPercentile(XmlNode childPercentileNode)
        {
            XmlAttributeCollection attributes = childPercentileNode.Attributes;
            if (attributes == null)
            {
                return;
            }

            // The language code is taken from the machine's ApVersion with the configured tag as
            // the second input; it picks both the thresholds and the resource keys below.
            string strLanguageTag = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

            int nMax = 0;
            int nMin = 0;

            // Thresholds are in tenths: for KR values of 990 or more and below 10 are shown as
            // out-of-range text, for every other code 970 and 30 are used.
            if (strLanguageTag.Equals("KR"))
            {
                nMax = 990;
                nMin = 10;
            }
            else
            {
                nMax = 970;
                nMin = 30;
            }

            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                return;

            int nHeightForKiko = _analysis.HeightForKiko;
            int nWeightForKiko = _analysis.WeightForKiko;

            if (nHeightForKiko <= 0 || nWeightForKiko <= 0)
                return;

            string szHeight = string.Empty;
            string szWeight = string.Empty;
            // The same Over97th and LessThan3rd resource keys are used for both threshold sets;
            // ResourceManager.GetString returns null for a missing key, which string.Format then
            // inserts as empty text.
            if (nHeightForKiko >= nMax)
            {
                szHeight = global::Braledor.Manager.Properties.Resources.ResourceManager.GetString(string.Format("ChildPercentileOver97th_{0}", strLanguageTag));
            }
            else if (nHeightForKiko < nMin)
            {
                szHeight = global::Braledor.Manager.Properties.Resources.ResourceManager.GetString(string.Format("ChildPercentileLessThan3rd_{0}", strLanguageTag));
            }
            else
            {
                // In range, integer division turns tenths into whole percentiles: 455 becomes 45,
                // and 459 also becomes 45.
                nHeightForKiko = nHeightForKiko / 10;
                // Each supported language has its own format resource for the number; TH and any
                // code not listed use the plain ChildPercentileNUnit format.
                if (strLanguageTag.Equals("DE"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_DE, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("KR"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_KR, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("CN"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_CN, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("RU"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_RU, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("TR"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_TR, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("IT"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_IT, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("PL"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_PL, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("CZ"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_CZ, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("NO"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_NO, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("DK"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_DK, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("SE"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_SE, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("SA"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_SA, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("FI"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_FI, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("FR"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_FR, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("VN"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_VN, nHeightForKiko);
                }
                else if (strLanguageTag.Equals("TH"))
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit, nHeightForKiko);
                }
                else
                {
                    szHeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit, nHeightForKiko);
                }
            }

            // Weight goes through the same thresholds and formats as height, so the two halves of
            // the line always use one language.
            if (nWeightForKiko >= nMax)
            {
                szWeight = global::Braledor.Manager.Properties.Resources.ResourceManager.GetString(string.Format("ChildPercentileOver97th_{0}", strLanguageTag));
            }
            else if (nWeightForKiko < nMin)
            {
                szWeight = global::Braledor.Manager.Properties.Resources.ResourceManager.GetString(string.Format("ChildPercentileLessThan3rd_{0}", strLanguageTag));
            }
            else
            {
                nWeightForKiko = nWeightForKiko / 10;
                if (strLanguageTag == "DE")
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_DE, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("KR"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_KR, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("CN"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_CN, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("RU"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_RU, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("TR"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_TR, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("IT"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_IT, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("PL"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_PL, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("CZ"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_CZ, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("NO"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_NO, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("DK"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_DK, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("SE"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_SE, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("SA"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_SA, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("FI"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_FI, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("FR"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_FR, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("VN"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit_VN, nWeightForKiko);
                }
                else if (strLanguageTag.Equals("TH"))
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit, nWeightForKiko);
                }
                else
                {
                    szWeight = string.Format(global::Braledor.Manager.Properties.Resources.ChildPercentileNUnit, nWeightForKiko);
                }
            }

            string szHeightPercentile = global::Braledor.Manager.Properties.Resources.ResourceManager.GetString(string.Format("ChildHeightPercentile_{0}", strLanguageTag));
            string szWeightPercentile = global::Braledor.Manager.Properties.Resources.ResourceManager.GetString(string.Format("ChildWeightPercentile_{0}", strLanguageTag));

            // Height and weight are joined on one line with fixed runs of spaces between the
            // label-value pairs.
            string szChildPercentile = string.Format("{0}:  {1}        {2}:  {3}", szHeightPercentile, szHeight, szWeightPercentile, szWeight);

            Font fontText = CreateFont(attributes["font"].Value
                , attributes["textSize"].Value, attributes["textStyle"].Value);
            // The text is always black, whatever the layout says.
            SolidBrush brush = new SolidBrush(Color.Black);
            PointF point = MeasureString(float.Parse(attributes["marginLeft"].Value)
                , float.Parse(attributes["marginTop"].Value), szChildPercentile
                , attributes["textAlignment"].Value, fontText);

            _drawGraphics.DrawString(szChildPercentile, fontText, brush, point);
        }

        /// <summary>
        /// Draws one growth percentile value, read through ValueToString in tenths of a percentile,
        /// formatted according to the optional viewtype attribute.
        /// </summary>
        private void ParseNodeTextGrowth(XmlNode textGrowthNode)
        {
            XmlAttributeCollection attributes = textGrowthNode.Attributes;
            if (attributes == null)
            {
                return;
            }

            string strTemp = attributes["value"].Value;

            // The format string doubles the braces around the attribute: a value attribute of abc
            // becomes the text {{abc}}, which ValueToString resolves and float.Parse must then
            // accept as a number.
            float fltTemp = float.Parse((ValueToString(string.Format("{{{{{0}}}}}", strTemp))));
            string szPercentile = string.Empty;
            string szAttrubute = "default";

            // A missing viewtype attribute makes the indexer return null and .Value throw; that
            // exception is caught so the format stays "default".
            try
            {
                szAttrubute = attributes["viewtype"].Value;
            }
            catch (NullReferenceException)
            {
            }

            // For adults only the "onedecimalbracket" format continues, and its text is replaced
            // by "(0.0%)" further down, so adults never see a computed percentile.
            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
            {
                if (!szAttrubute.Equals("onedecimalbracket"))
                {
                    return;
                }
            }

            string strLanguageTag = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

            // The executing assembly's version is compared below as text, so the full four-part
            // string must match exactly.
            string szVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            int nMax = 0;
            int nMin = 0;

            // Same tenths-based thresholds as the child percentile line: 990/10 for KR, 970/30
            // otherwise.
            if (strLanguageTag.Equals("KR"))
            {
                nMax = 990;
                nMin = 10;
            }
            else
            {
                nMax = 970;
                nMin = 30;
            }

            
            // When the assembly version equals that exact string and the zone code is 3, the
            // out-of-range checks are skipped and every value is formatted as a number; in all
            // other cases out-of-range values get the fixed texts below.
            if (!szVersion.Equals("0.7.45.60035") ||
    Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() != 3)
            {
                // With a non-KR tag, 985 is at least 970 and gets the over-range text for the
                // current format; the resource fallback is used only for "default".
                if (fltTemp >= nMax)
                {
                    if (szAttrubute.Equals("onedecimal"))
                    {
                        // The three named formats use fixed literal texts for out-of-range values,
                        // the same in every language; only "default" looks up a per-language
                        // resource.
                        szPercentile = "99.0% 이상";
                    }
                    else if (szAttrubute.Equals("onedecimalbracket"))
                    {
                        szPercentile = "(99.0% 이상)";
                    }
                    else if (szAttrubute.Equals("integer"))
                    {
                        szPercentile = "99";
                    }
                    else
                    {
                        szPercentile = global::Braledor.Manager.Properties.Resources.ResourceManager.GetString(string.Format("ChildGrowth97PercentOver_{0}", strLanguageTag));
                    }
                }
                else if (fltTemp < nMin)
                {
                    if (szAttrubute.Equals("onedecimal"))
                    {
                        szPercentile = "1.0% 미만";
                    }
                    else if (szAttrubute.Equals("onedecimalbracket"))
                    {
                        szPercentile = "(1.0% 미만)";
                    }
                    else if (szAttrubute.Equals("integer"))
                    {
                        szPercentile = "1";
                    }
                    else
                    {
                        szPercentile = global::Braledor.Manager.Properties.Resources.ResourceManager.GetString(string.Format("ChildGrowth3PercentUnder_{0}", strLanguageTag));
                    }
                }
                else
                {
                    if (szAttrubute.Equals("onedecimal"))
                    {
                        // In range, "onedecimal" keeps one decimal of the percentile: 455 becomes
                        // 45.5 and prints as "45.5%".
                        fltTemp = fltTemp / 10;
                        szPercentile = string.Format("{0:#0.0}%", fltTemp);
                    }
                    else if (szAttrubute.Equals("onedecimalbracket"))
                    {
                        fltTemp = fltTemp / 10;
                        szPercentile = "(" + string.Format("{0:#0.0}%", fltTemp) + ")";
                    }
                    else if (szAttrubute.Equals("integer"))
                    {
                        // "integer" truncates before printing: 459 becomes 45 and prints as "45"
                        // with no percent sign.
                        fltTemp = (int)(fltTemp / 10);
                        szPercentile = string.Format("{0:#0}", fltTemp);
                    }
                    else
                    {
                        fltTemp = (int)(fltTemp / 10);

                        // The per-language description format is used when present; a null lookup
                        // falls back to the shared ChildGrowthDescriptionNth format.
                        string strTemp1 = global::Braledor.Manager.Properties.Resources.ResourceManager.GetString(string.Format("ChildGrowthDescriptionNth_{0}", strLanguageTag));
                        if (strTemp1 == null)
                        {
                            strTemp1 = global::Braledor.Manager.Properties.Resources.ChildGrowthDescriptionNth;
                        }
                        szPercentile = string.Format(strTemp1, fltTemp);
                    }
                }
            }
            else
            {
                // This branch formats exactly as the in-range branch above, with no lower or upper
                // limit applied.
                if (szAttrubute.Equals("onedecimal"))
                {
                    fltTemp = fltTemp / 10;
                    szPercentile = string.Format("{0:#0.0}%", fltTemp);
                }
                else if (szAttrubute.Equals("onedecimalbracket"))
                {
                    fltTemp = fltTemp / 10;
                    szPercentile = "(" + string.Format("{0:#0.0}%", fltTemp) + ")";
                }
                else if (szAttrubute.Equals("integer"))
                {
                    fltTemp = (int)(fltTemp / 10);
                    szPercentile = string.Format("{0:#0}", fltTemp);
                }
                else
                {
                    fltTemp = (int)(fltTemp / 10);

                    string strTemp1 = global::Braledor.Manager.Properties.Resources.ResourceManager.GetString(string.Format("ChildGrowthDescriptionNth_{0}", strLanguageTag));
                    if (strTemp1 == null)
                    {
                        strTemp1 = global::Braledor.Manager.Properties.Resources.ChildGrowthDescriptionNth;
                    }
                    szPercentile = string.Format(strTemp1, fltTemp);
                }
            }

            // Reached for adults only with "onedecimalbracket", so the value computed above is
            // always replaced by this fixed text.
            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
            {
                if (szAttrubute.Equals("onedecimalbracket"))
                {
                    szPercentile = "(0.0%)";
                }
            }

            Font fontText = CreateFont(attributes["font"].Value
                , attributes["textSize"].Value, attributes["textStyle"].Value);
            SolidBrush brush = new SolidBrush(Color.Black);
            PointF point = MeasureString(float.Parse(attributes["marginLeft"].Value)
                , float.Parse(attributes["marginTop"].Value), szPercentile
                , attributes["textAlignment"].Value, fontText);

            _drawGraphics.DrawString(szPercentile, fontText, brush, point);

        }


        /// <summary>
        /// Chooses one of nine descriptive texts from whether weight and height percentiles are
        /// below, within or at/above the range, then appends the standard description; adults draw
        /// nothing.
        /// </summary>
        private void ParseNodeTextGrowthDescription(XmlNode textGrowthNode)
        {
            XmlAttributeCollection attributes = textGrowthNode.Attributes;
            if (attributes == null)
            {
                return;
            }

            string strLanguageTag = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

            int nMax = 0;
            int nMin = 0;
            // Both values are parsed before the adult check, so an attribute that does not resolve
            // to an integer throws for adults as well.
            int nWeight = int.Parse(ValueToString(attributes["weight"].Value));
            int nHeight = int.Parse(ValueToString(attributes["height"].Value));
            
            if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                return;

            // Here the limits are whole percentiles: KR machines whose ApVersion has "0104" from
            // index 2 onward use 97 and 3, other KR machines 99 and 1, and every other language 97
            // and 3.
            if (strLanguageTag.Equals("KR"))
            {
                if (_analysis.Machine.ApVersion.Substring(2).Equals("0104"))
                {
                    nMax = 97;
                    nMin = 3;
                }
                else
                {
                    nMax = 99;
                    nMin = 1;
                }
            }
            else
            {
                nMax = 97;
                nMin = 3;
            }

            // Integer division turns tenths into whole percentiles, so 969 becomes 96 and still
            // counts as within a 97 upper limit.
            nWeight = nWeight / 10;
            nHeight = nHeight / 10;

            ResourceManager resManager = global::Braledor.Manager.Properties.Resources.ResourceManager;
            string strPercentile = string.Empty;
            // The branches cover each pair of bands for weight (below nMin, within, at or above
            // nMax) and height once, and the final else is the remaining pair: weight within and
            // height at or above nMax.
            if (nWeight < nMin && nMin <= nHeight && nHeight < nMax)
            {
                // Only some descriptions take numbers: Sheet1 and Sheet_ALL show the height
                // percentile, Sheet3 shows height then weight, Sheet6 and Sheet9 show weight, and
                // the rest take none.
                strPercentile = string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet1_{0}", strLanguageTag)), nHeight) + "\n";
                strPercentile += resManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageTag));
            }
            else if (nMax <= nWeight && nMin <= nHeight && nHeight < nMax)
            {
                strPercentile = string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet_ALL_{0}", strLanguageTag)), nHeight) + "\n";
                strPercentile += resManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageTag));
            }
            else if (nMin <= nWeight && nWeight < nMax && nMin <= nHeight && nHeight < nMax)
            {
                // Example with non-KR limits: weight 955 and height 500 become 95 and 50, both
                // within 3..96, so Sheet3 is used with 50 and 95.
                strPercentile = string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet3_{0}", strLanguageTag)), nHeight, nWeight) + "\n";
                strPercentile += resManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageTag));
            }
            else if (nWeight < nMin && nHeight < nMin)
            {
                strPercentile = string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet4_{0}", strLanguageTag))) + "\n";
                strPercentile += resManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageTag));
            }
            else if (nMax <= nWeight && nHeight < nMin)
            {
                strPercentile = string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet5_{0}", strLanguageTag))) + "\n";
                strPercentile += resManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageTag));
            }
            else if (nMin <= nWeight && nWeight < nMax && nHeight < nMin)
            {
                strPercentile = string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet6_{0}", strLanguageTag)), nWeight) + "\n";
                strPercentile += resManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageTag));
            }
            else if (nWeight < nMin && nMax <= nHeight)
            {
                strPercentile = string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet7_{0}", strLanguageTag))) + "\n";
                strPercentile += resManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageTag));
            }
            else if (nMax <= nWeight && nMax <= nHeight)
            {
                strPercentile = string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet8_{0}", strLanguageTag))) + "\n";
                strPercentile += resManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageTag));
            }
            else
            {
                strPercentile = string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet9_{0}", strLanguageTag)), nWeight) + "\n";
                strPercentile += resManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", strLanguageTag));
            }

            Font fontText = CreateFont(attributes["font"].Value
                , attributes["textSize"].Value, attributes["textStyle"].Value);
            SolidBrush brush = new SolidBrush(Color.Black);
            PointF point = MeasureString(float.Parse(attributes["marginLeft"].Value)
                , float.Parse(attributes["marginTop"].Value), strPercentile
                , attributes["textAlignment"].Value, fontText);

            // DrawStringArab receives the raw margins and alignment name and places the multi-line
            // text itself.
            DrawStringArab(strPercentile, fontText, brush, float.Parse(attributes["marginLeft"].Value)
                , float.Parse(attributes["marginTop"].Value), attributes["textAlignment"].Value);
        }
    }
}
