/*
 * Renders one page of an XML-described report sheet for a list of analyses into a bitmap. The
 * constructor validates the sheet XML against an embedded schema, keeps it as an XmlDocument,
 * takes the first analysis as the data source and tries to load a center logo. Print picks a page
 * node, creates a bitmap and stores its Graphics in _drawGraphics, then ParseDocument paints the
 * background and hands the page's children to ParseXmlNodeList, which sends each element through
 * PraseXmlNode to a handler chosen by element name. Every handler draws through the shared
 * _drawGraphics and reads values from _analysis, so handlers only work while Print is running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Resources;
using Braledor.Util;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using XmlDocument = System.Xml.XmlDocument;
// ReSharper disable StringIndexOfIsCultureSpecific.1

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2
    {
        /// <summary>
        /// The constructor reads only the first element of this list into _analysis, and First
        /// throws if the list is empty.
        /// </summary>
        private readonly List<Analysis> _recordAnalysis;
        /// <summary>
        /// The validated sheet. The children of its first node are the pages, and Print addresses
        /// them one-based.
        /// </summary>
        private readonly XmlDocument _xmlReader;
        private Analysis _analysis;
        /// <summary>
        /// Assigned by Print for the length of one page so that handlers can draw without taking a
        /// Graphics parameter. It is disposed when Print's using block ends.
        /// </summary>
        private Graphics _drawGraphics;
        private int _pageNumber;
        private bool _isDedicatedPaper;
        private const int MaxNameSize = 34;

        public Image QRCodeImage { set; get; }

        public Image Logo { set; get; }

        /// <summary>
        /// Print sizes its bitmap from this property as it stands before the call, and
        /// ParseDocument then replaces it with the background named by the page. It must therefore
        /// be set before the first Print.
        /// </summary>
        public Image BackgroundBitmap { set; get; }

        /// <summary>
        /// When true, ParseDocument paints the white_paper resource, stretched to the background's
        /// size, in place of the background image.
        /// </summary>
        public bool IsDedicatedPaper
        {
            get { return _isDedicatedPaper; }
            set { _isDedicatedPaper = value; }
        }

        public Sheet2(List<Analysis> recordAnalysis, Stream xmlStream)
        {
            _recordAnalysis = recordAnalysis;
            _analysis = recordAnalysis.First();
            // Turns the schema text resource into a UTF-8 byte stream so XmlTextReader can read it
            // into the schema set.
            var schemaStream = new MemoryStream(Encoding.UTF8.GetBytes(Properties.Resources.sheet_xsd));
            var set = new System.Xml.Schema.XmlSchemaSet();
            set.Add("http://schema.telvoza.com/application/resource/healthcare",
                new XmlTextReader(schemaStream));

            var rootDocument = XDocument.Load(xmlStream);

            // The handler rethrows the exception of every validation event, so any schema problem
            // aborts construction instead of being collected.
            rootDocument.Validate(set, (o, e) => { throw e.Exception; });

            // The validated XDocument is loaded again through a reader so the rest of the code can
            // use the XmlNode API.
            _xmlReader = new XmlDocument();
            _xmlReader.Load(rootDocument.CreateReader());

            // A missing logo file leaves Logo null. Image.FromFile throws OutOfMemoryException for
            // a file that is not a recognised image, and that case also leaves Logo null.
            // ParseNodeImage then draws nothing.
            var logoPath = Settings.Default.CenterLogoPath;
            if (File.Exists(logoPath))
            {
                try
                {
                    Logo = Image.FromFile(logoPath);
                }
                catch (OutOfMemoryException)
                {
                }
            }
        }

        public Image Print(int pageNumber)
        {
            // Returns null when pageNumber is past the page count. For a sheet with 3 pages,
            // Print(4) returns null and Print(3) reads ChildNodes[2].
            if (_xmlReader.FirstChild.ChildNodes.Count < pageNumber) return null;

            // The output bitmap copies both the pixel size and the DPI of the current background,
            // so the margins in the XML line up with the background image.
            var bitmap = new Bitmap(BackgroundBitmap.Width, BackgroundBitmap.Height);
            bitmap.SetResolution(BackgroundBitmap.HorizontalResolution, BackgroundBitmap.VerticalResolution);

            // The same Graphics is kept in _drawGraphics for the node handlers and disposed when
            // this block ends.
            using (var g = _drawGraphics = Graphics.FromImage(bitmap))
            {
                _drawGraphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                _drawGraphics.SmoothingMode = SmoothingMode.HighQuality;
                _drawGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                _drawGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                _drawGraphics.CompositingQuality = CompositingQuality.HighQuality;


                // Stored before parsing so that handlers can read which page they are drawing.
                _pageNumber = pageNumber;
                ParseDocument(_xmlReader.FirstChild.ChildNodes[pageNumber - 1]);
            }

            return bitmap;
        }

        /// <summary>
        /// Truncates toward zero to roundOff decimal places instead of rounding. "12.3456" with
        /// roundOff 2 gives 12 + trunc(0.3456*100)*0.01 = 12.34. "-1.27" with 1 gives -1 +
        /// trunc(-2.7)*0.1 = -1.2. decimal.Parse uses the current culture.
        /// </summary>
        private static decimal ConvertFloatingPointData(string formula, double roundOff)
        {
            var decimalValue = decimal.Parse(formula);
            var leftValue = Math.Truncate(decimalValue);
            var rightValue = Math.Truncate((decimalValue - leftValue) * (decimal)Math.Pow(10, roundOff)) * (decimal)Math.Pow(0.1, roundOff);
            return leftValue + rightValue;
        }

        /// <summary>
        /// Returns the drawing origin for text anchored at x. With a measured width of 40 and x =
        /// 200, ALIGN_RIGHT gives 160 and CENTER gives 180. ALIGN_LEFT and any other value leave x
        /// unchanged. y is never adjusted.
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
                    point.X = x - _drawGraphics.MeasureString(text, font).Width;
                    break;

                case "CENTER":
                    point.X = x - _drawGraphics.MeasureString(text, font).Width / 2;
                    break;
            }

            return point;
        }

        private void ParseDocument(XmlNode rootNode)
        {
            // A null node, or one without attributes, leaves the page bitmap blank.
            if (rootNode?.Attributes == null) return;

            // The background attribute is turned into a resource name by adding "_png". If the
            // attribute is missing, reading Value throws.
            var backgroundImageName = rootNode.Attributes["background"].Value;
            BackgroundBitmap = ResultResources.GetResultImage(backgroundImageName + "_png");

            // If no resource matches, nothing at all is drawn on this page and BackgroundBitmap
            // stays null.
            if (BackgroundBitmap == null) return;

            if (IsDedicatedPaper)
            {
                _drawGraphics.DrawImage(Properties.Resources.white_paper, 0, 0, BackgroundBitmap.Width, BackgroundBitmap.Height);
            }
            else
            {
                _drawGraphics.DrawImage(BackgroundBitmap, 0, 0, BackgroundBitmap.Width, BackgroundBitmap.Height);
            }

            // The background is painted before the child elements so that every element is drawn
            // on top of it.
            ParseXmlNodeList(rootNode.ChildNodes);
        }

        /// <summary>
        /// Each child is handled on its own. An exception from one element is logged with the
        /// element and the exception text, and the loop moves on, so a bad element leaves a gap
        /// instead of aborting the page. This method recurses through PraseXmlNode for container
        /// elements.
        /// </summary>
        private void ParseXmlNodeList(XmlNodeList childNodeList)
        {
            if (childNodeList != null)
                foreach (XmlNode child in childNodeList)
                {
                    try
                    {
                        PraseXmlNode(child);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.WriteLogInfo("ParseXmlNodeList", child.ToString() + ":" + ex.ToString());
                    }
                }
        }
        /// <summary>
        /// Applies the linear formula to the value divided by sngDivide, formats the float and
        /// keeps its first five characters, which cuts instead of rounding. "1.0" with divisor 1
        /// gives about 0.9309, which becomes "0.930". A result whose text is shorter than five
        /// characters makes Substring throw.
        /// </summary>
        private string GetEdemaFluid(string strEdemaValue, float sngDivide)
        {
            //Y = aX+b
            return (0.9636f * (float.Parse(strEdemaValue) / sngDivide) - 0.0327f).ToString().Substring(0, 5);
        }
        private void PraseXmlNode(XmlNode node)
        {
            // Element names with no matching case are ignored silently. The page, header and body
            // cases only recurse into their children.
            switch (node.Name)
            {
                case "result_image":
                    ParseNodeResultImage(node);
                    break;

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

                case "body_low_top_judge":
                    ParseNodeBodyJudge(node);
                    break;

                case "body_balance_type_Edema":

                    // The Edema_1 variant is used only for machine code "Md" with ApVersion
                    // "CN0112". Every other combination uses the general handler.
                    if (_analysis.Machine.MachineCode.Equals("Md") && _analysis.Machine.ApVersion.Equals("CN0112"))
                    {
                        ParseNodeBodyBalanceTypeEdema_1(node);
                    }
                    else
                    {
                        ParseNodeBodyBalanceTypeEdema(node);
                    }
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

                case "segmental_phase_angle":
                    ParseNodeSegmentalPhaseAngle(node);
                    break;

                case "reactance":
                    // The reactance handler is chosen by machine code: "Mc", "Md" and all others
                    // each have their own.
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
                    // Only "Md" takes the BC560C phase-angle handler. Every other machine code,
                    // not only "Mc", takes the BC560M one.
                    if (_analysis.Machine.MachineCode.Equals("Md"))
                        ParseNodePhaseAngle_BC560C(node);
                    else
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

                case "child_ParseNodeAccumulate":
                    child_ParseNodeAccumulate(node);
                    break;

                case "textVertical":
                    TextVerticalPrint(node);
                    break;

                case "graph_arrow":
                    ParseNodeGraph_Arrow(node);
                    break;

                case "BodyCompositionChart":
                    BodyCompositionChart(node);
                    break;

                case "graph_edema":
                    ParseNodeGraph_Edema(node, 10);
                    break;

                case "image_draw":
                    Image_Draw(node);
                    break;

                case "range_type_edema":
                    ParseNodeRangeTypeEdema(node);
                    break;

                case "graph_calculator":
                    Get_GraphInfo(node);
                    break;

                case "BodyCompositionRatioBC360":
                    ParseNodeBodyCompositionRatioBC360(node);
                    break;

            }
        }

        /// <summary>
        /// Draws a horizontal bar of width MaxValue split into water, protein, mineral and fat
        /// segments. Each of the first three takes its share of the bar from the midpoint of its
        /// low/top range divided by the weight midpoint, and fat fills the rest.
        /// </summary>
        private void ParseNodeBodyCompositionRatioBC360(XmlNode graphNode)
        {
            var attributes = graphNode.Attributes;

            if (attributes == null) return;
            var marginLeft = int.Parse(attributes["marginLeft"].Value);
            var marginTop = int.Parse(attributes["marginTop"].Value);

            // GraphHeight falls back to 15 when the attribute is missing or not an integer.
            var GraphHeight = 15;
            try
            {
                GraphHeight = int.Parse(attributes["GraphHeight"].Value);
            }
            catch
            {
                GraphHeight = 15;
            }

            var font = CreateFont(attributes["font"].Value, attributes["textSize"].Value,
                attributes["textStyle"].Value);
            int MaxValue = 0;

            string strValue = string.Empty;

            decimal WeightLowValue, WeightTopValue;
            decimal TotalWaterLowValue, TotalWaterTopValue;
            decimal ProteinLowValue, ProteinTopValue;
            decimal MineralLowValue, MineralTopValue;
            decimal BodyFatMassLowValue, BodyFatMassTopValue;

            string end = string.Empty;
            try
            {
                end = attributes["end"].Value;
            }
            catch (Exception e) { }

            var color = Color.Empty;
            try
            {
                switch (attributes["color"].Value)
                {
                    case "black":
                        color = Color.Black;
                        break;

                    case "gray":
                        color = Color.Gray;
                        break;

                    case "darkgray":
                        color = Color.DarkGray;
                        break;

                    case "white":
                        color = Color.White;
                        break;
                }
            }
            catch (NullReferenceException)
            {
            }

            string bmt = attributes["text"].Value;

            MaxValue = int.Parse(attributes["MaxValue"].Value);
            strValue = attributes["WeightLowValue"].Value;
            // The interpolated string wraps the attribute text in double braces, so X becomes
            // {{X}}. This is the placeholder form that other attributes carry directly, and
            // ValueToString resolves it.
            WeightLowValue = decimal.Parse(ValueToString($"{{{{{strValue}}}}}"));
            strValue = attributes["WeightTopValue"].Value;
            WeightTopValue = decimal.Parse(ValueToString($"{{{{{strValue}}}}}"));

            strValue = attributes["TotalWaterLowValue"].Value;
            TotalWaterLowValue = decimal.Parse(ValueToString($"{{{{{strValue}}}}}"));
            strValue = attributes["TotalWaterTopValue"].Value;
            TotalWaterTopValue = decimal.Parse(ValueToString($"{{{{{strValue}}}}}"));


            strValue = attributes["ProteinLowValue"].Value;
            ProteinLowValue = decimal.Parse(ValueToString($"{{{{{strValue}}}}}"));
            strValue = attributes["ProteinTopValue"].Value;
            ProteinTopValue = decimal.Parse(ValueToString($"{{{{{strValue}}}}}"));

            strValue = attributes["MineralLowValue"].Value;
            MineralLowValue = decimal.Parse(ValueToString($"{{{{{strValue}}}}}"));
            strValue = attributes["MineralTopValue"].Value;
            MineralTopValue = decimal.Parse(ValueToString($"{{{{{strValue}}}}}"));

            strValue = attributes["BodyFatMassLowValue"].Value;
            BodyFatMassLowValue = decimal.Parse(ValueToString($"{{{{{strValue}}}}}"));
            strValue = attributes["BodyFatMassTopValue"].Value;
            BodyFatMassTopValue = decimal.Parse(ValueToString($"{{{{{strValue}}}}}"));

            // Each range is reduced to its midpoint. With weight 65–75 the midpoint is 70, and
            // water 40–44 gives 42.
            float WeightAvg = ((float)WeightLowValue + (float)WeightTopValue) / 2;
            float TotalWaterAvg = ((float)TotalWaterLowValue + (float)TotalWaterTopValue) / 2;
            float ProteinAvg = ((float)ProteinLowValue + (float)ProteinTopValue) / 2;
            float MineralAvg = ((float)MineralLowValue + (float)MineralTopValue) / 2;
            float BodyFatMassAvg = ((float)BodyFatMassLowValue + (float)BodyFatMassTopValue) / 2;

            float totalWater_Rate = TotalWaterAvg / WeightAvg * 100;
            float protein_Rate = ProteinAvg / WeightAvg * 100;
            float mineral_Rate = MineralAvg / WeightAvg * 100;
            float bodyFatMass_Rate = BodyFatMassAvg / WeightAvg;

            // With MaxValue 300, weight 70, water 42, protein 11.2 and mineral 4.2, the rates are
            // 60%, 16% and 6%. The widths are 180, 48 and 18, and fat takes 300 - 246 = 54. The
            // casts drop fractions, and any lost pixels go to fat.
            int totalWaterDrawWidth = (int)(MaxValue * totalWater_Rate / 100);
            int proteinDrawWidth = (int)(MaxValue * protein_Rate / 100);
            int mineralDrawWidth = (int)(MaxValue * mineral_Rate / 100);
            int fatDrawWidth = MaxValue - (totalWaterDrawWidth + proteinDrawWidth + mineralDrawWidth);

            // When the running total passes MaxValue, the segment that crosses it is cut to fit
            // and the later segments become zero. For example, water at 320 of 300 becomes 300
            // with nothing after it.
            if (totalWaterDrawWidth - MaxValue > 0)
            {
                totalWaterDrawWidth = MaxValue;
                proteinDrawWidth = 0;
                mineralDrawWidth = 0;
                fatDrawWidth = 0;
            }
            else if (totalWaterDrawWidth + proteinDrawWidth - MaxValue > 0)
            {
                proteinDrawWidth = MaxValue - totalWaterDrawWidth;
                mineralDrawWidth = 0;
                fatDrawWidth = 0;
            }
            else if (totalWaterDrawWidth + proteinDrawWidth + mineralDrawWidth - MaxValue > 0)
            {
                mineralDrawWidth = MaxValue - totalWaterDrawWidth - proteinDrawWidth;
                fatDrawWidth = 0;
            }
            else if (totalWaterDrawWidth + proteinDrawWidth + mineralDrawWidth + fatDrawWidth - MaxValue > 0)
            {
                fatDrawWidth = MaxValue - (totalWaterDrawWidth + proteinDrawWidth + mineralDrawWidth);
            }


            float height = GraphHeight;
            // Each segment starts where the previous one ended. The fills alternate black, dark
            // gray, black and gray so that neighbouring segments stay distinct.
            Point drawPoint = new Point(marginLeft, marginTop);
            SizeF drawSize = new SizeF(totalWaterDrawWidth, height);
            _drawGraphics.FillRectangle(new SolidBrush(Color.Black), new RectangleF(drawPoint, drawSize));

            drawPoint = new Point(drawPoint.X + (int)drawSize.Width, marginTop);
            drawSize = new SizeF(proteinDrawWidth, height);
            _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), new RectangleF(drawPoint, drawSize));

            drawPoint = new Point(drawPoint.X + (int)drawSize.Width, marginTop);
            drawSize = new SizeF(mineralDrawWidth, height);
            _drawGraphics.FillRectangle(new SolidBrush(Color.Black), new RectangleF(drawPoint, drawSize));

            drawPoint = new Point(drawPoint.X + (int)drawSize.Width, marginTop);
            drawSize = new SizeF(fatDrawWidth, height);
            _drawGraphics.FillRectangle(new SolidBrush(Color.Gray), new RectangleF(drawPoint, drawSize));



            // For "Mg", "Mv" and "Mh" the label is placed 10 px to the right of the bar's end. For
            // other machines it sits 55 px inside the bar's right edge.
            if (_analysis.Machine.MachineCode.Equals("Mg") || _analysis.Machine.MachineCode.Equals("Mv") || _analysis.Machine.MachineCode.Equals("Mh"))
                _drawGraphics.DrawString(bmt, font, new SolidBrush(Color.Black), new Point(marginLeft + MaxValue + 10, marginTop - 5));
            else
                _drawGraphics.DrawString(bmt, font, new SolidBrush(Color.Black), new Point(marginLeft + MaxValue - 55, marginTop - 1));
        }

        /// <summary>
        /// Picks one of the under, standard, boundary or over texts by comparing the value with the
        /// low, top and topmax bounds, and draws it aligned at the margin.
        /// </summary>
        private void ParseNodeRangeTypeEdema(XmlNode rangeTypeNode)
        {
            var attributes = rangeTypeNode.Attributes;
            if (attributes == null) return;

            var grade = string.Empty;
            var gradeIndex = 0;
            decimal low = 0, top = 0, topmax = 0;

            try
            {
                var gradeValue = ValueToString(attributes["grade"].Value);
                if (attributes["gradeIndex"] != null)
                    gradeIndex = int.Parse(attributes["gradeIndex"].Value);
                grade = gradeValue.Substring(gradeIndex, 1);
            }
            catch (NullReferenceException)
            {
                grade = string.Empty;
            }

            var value = decimal.Parse(ValueToString(attributes["value"].Value));

            // A value of zero draws nothing.
            if ((float)value == (float)0)
                return;


            try
            {
                // When low and top are exactly these placeholders, "Fluid" is stripped off to
                // resolve the plain edema bounds. The bounds are then passed through GetEdemaFluid
                // with divisor 1, and topmax is treated the same way.
                if (attributes["low"].Value.Equals("{{Edema.BoundaryLowFluid}}") && attributes["top"].Value.Equals("{{Edema.BoundaryTopFluid}}"))
                {
                    low = decimal.Parse(GetEdemaFluid(ValueToString(attributes["low"].Value.Replace("Fluid", string.Empty)), 1f));
                    top = decimal.Parse(GetEdemaFluid(ValueToString(attributes["top"].Value.Replace("Fluid", string.Empty)), 1f));
                    topmax = decimal.Parse(GetEdemaFluid(ValueToString(attributes["topmax"].Value.Replace("Fluid", string.Empty)), 1f));

                }
                else
                {
                    low = decimal.Parse(ValueToString(attributes["low"].Value));
                    top = decimal.Parse(ValueToString(attributes["top"].Value));
                    topmax = decimal.Parse(ValueToString(attributes["topmax"].Value));
                }

                // Any bound above 100 is divided by 1000, so 380 becomes 0.38.
                if (low > 100)
                    low = low / 1000;

                if (top > 100)
                    top = top / 1000;

                if (topmax > 100)
                    topmax = topmax / 1000;

            }
            catch (NullReferenceException)
            {
            }

            // If a bound attribute is missing, the bounds not yet read stay 0. With topmax left at
            // 0, any positive value above top gets the over text.
            string textValue = string.Empty;

            // top and topmax are inclusive. With low 0.36, top 0.39 and topmax 0.40, the value
            // 0.35 is under, 0.38 is standard, 0.395 is boundary and 0.41 is over.
            if (value < low)
                textValue = attributes["under"].Value;
            else if (value <= top)
                textValue = attributes["standard"].Value;
            else if (value <= topmax)
                textValue = attributes["boundary"].Value;
            else
                textValue = attributes["over"].Value;

            var font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            var solidBrush = new SolidBrush(Color.Black);

            var point = MeasureString(float.Parse(attributes["marginLeft"].Value), float.Parse(attributes["marginTop"].Value),
                textValue, attributes["textAlignment"].Value, font);
            _drawGraphics.DrawString(textValue, font, solidBrush, point);
        }

        /// <summary>
        /// Draws the center logo scaled to width × height at the margins. Without a Logo the
        /// element draws nothing.
        /// </summary>
        private void ParseNodeImage(XmlNode imageNode)
        {
            var attributes = imageNode.Attributes;
            if (attributes == null) return;

            var marginLeft = int.Parse(attributes["marginLeft"].Value);
            var marginTop = int.Parse(attributes["marginTop"].Value);
            var width = int.Parse(attributes["width"].Value);
            var height = int.Parse(attributes["height"].Value);

            if (Logo != null)
            {
                var img = new Bitmap(width, height);

                // DrawImage with a point draws at the bitmap's physical size, so the 96 DPI set
                // here decides how large the logo appears on a page of another resolution.
                img.SetResolution(96, 96);
                Graphics.FromImage(img).DrawImage(Logo, 0, 0, width, height);
                _drawGraphics.DrawImage(img, new Point(marginLeft, marginTop));
            }
        }

        /// <summary>
        /// Builds the resource name by adding a suffix to fileName and then draws the image through
        /// Call_DrawImage. Names without "SLM" or "EDEMA" are used as they are.
        /// </summary>
        private void ParseNodeResultImage(XmlNode imageNode)
        {
            var attributes = imageNode.Attributes;
            if (attributes == null) return;

            int index = 0;

            string filename = string.Empty;
            string resourceImage = string.Empty;
            filename = attributes["fileName"].Value.ToString();

            // IndexOf > 0 needs the token after the first character, so a name that starts with
            // "SLM" or "EDEMA" does not match. The segment tests run in the order LA, RA, LL, RL,
            // and anything else counts as trunk.
            if (filename.IndexOf("SLM") > 0)
            {
                if (filename.IndexOf("LA") > 0)
                {
                    index = 0;
                }
                else if (filename.IndexOf("RA") > 0)
                {
                    index = 1;
                }
                else if (filename.IndexOf("LL") > 0)
                {
                    index = 2;
                }
                else if (filename.IndexOf("RL") > 0)
                {
                    index = 3;
                }
                else
                {
                    index = 4;
                }

                // The segment index picks one character of the muscle-mass grade. With grade
                // "23121", an RL name takes index 3 and gets "2" appended.
                resourceImage = _analysis.MuscleMass.Grade.ToString().Substring(index, 1);

                filename = attributes["fileName"].Value.ToString() + resourceImage;
            }
            else if (filename.IndexOf("EDEMA") > 0)
            {
                decimal sngVal = 0;

                decimal sngLow = _analysis.Edema.BoundaryLow;

                decimal sngTop = _analysis.Edema.BoundaryTop;

                if (filename.IndexOf("LA") > 0)
                {
                    sngVal = _analysis.Edema.ArmLeftValue;
                }
                else if (filename.IndexOf("RA") > 0)
                {
                    sngVal = _analysis.Edema.ArmRightValue;
                }
                else if (filename.IndexOf("LL") > 0)
                {
                    sngVal = _analysis.Edema.LegLeftValue;
                }
                else if (filename.IndexOf("RL") > 0)
                {
                    sngVal = _analysis.Edema.LegRightValue;
                }
                else
                {
                    sngVal = _analysis.Edema.TrunkValue;
                }

                // Below BoundaryLow adds 2, up to and including BoundaryTop adds 3, and above it
                // adds 4. With bounds 0.36 and 0.39, a value of 0.40 turns "EDEMA_LA" into
                // "EDEMA_LA4".
                if (sngVal < sngLow)
                {
                    index = 2;
                }
                else if (sngVal <= sngTop)
                {
                    index = 3;
                }
                else
                {
                    index = 4;
                }

                filename = attributes["fileName"].Value.ToString() + index.ToString();
            }
            Call_DrawImage(imageNode, filename);
        }

        /// <summary>
        /// Loads the named result image, scales it into a width × height bitmap and draws that at
        /// the margins. If no resource matches, DrawImage throws, and ParseXmlNodeList logs the
        /// exception.
        /// </summary>
        private void Call_DrawImage(XmlNode imageNode, string fileName)
        {
            var attributes = imageNode.Attributes;
            if (attributes == null) return;

            var marginLeft = int.Parse(attributes["marginLeft"].Value);
            var marginTop = int.Parse(attributes["marginTop"].Value);
            var width = int.Parse(attributes["width"].Value);
            var height = int.Parse(attributes["height"].Value);

            var resultImage = ResultResources.GetResultImage(fileName);

            var img = new Bitmap(width, height);

            Graphics.FromImage(img).DrawImage(resultImage, 0, 0, width, height);
            _drawGraphics.DrawImage(img, new Point(marginLeft, marginTop));
        }
    }
}
