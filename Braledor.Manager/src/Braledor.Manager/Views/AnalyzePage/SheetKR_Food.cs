/*
 * Renders the pages of a food-plan report sheet as 150 DPI bitmaps, one page per call, from the
 * first analysis record in the list. Print loads a background image for the analysis machine and
 * requested page, draws it, and then hands the shared `_drawGraphics` field to ParseDocument,
 * which overlays text at fixed pixel positions. Every page gets the same header: ID and name, test
 * date and time, height, age, gender and an optional center logo. Page 1 fills meal menus and
 * calories for days 1 to 5, page 2 does the same for days 6 to 10 with identical coordinates, and
 * page 3 fills an exercise grid and two comment blocks. MeasureStringWidth shortens the member
 * name with a trailing "..." until the header line fits its width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Util;
using Newtonsoft.Json;
using Braledor.Api.Model;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Drawing.Printing;
using Braledor.Api;
using System.IO.Compression;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Settings = Braledor.Manager.Properties.Settings;
using System.Windows.Controls.Primitives;

namespace Braledor.Manager.Views.AnalyzePage
{
	using Resources = Braledor.Manager.Properties.Resources;
	/// <summary>
	/// Draws one sheet page per Print call, so a caller asks for pages 1, 2, 3 in turn. Each call
	/// creates its own Graphics and output bitmap, but `_drawGraphics`, `_pageNumber` and
	/// BackgroundBitmap are instance fields overwritten on every call, so one instance should not
	/// draw two pages at the same time.
	/// </summary>
	public class SheetKR_Food
    {
        /// <summary>
        /// Every record passed to the constructor is kept here, but the drawing code reads only the
        /// first one, through `_analysis`.
        /// </summary>
        private readonly List<Analysis> _recordAnalysis;
        // 출력용 분석 자료.
        private Analysis _analysis;
        /// <summary>
        /// Set by Print just before ParseDocument runs, and disposed when Print's using block ends.
        /// ParseDocument and every SheetSub call draw through this field, so it is valid only while
        /// Print is running.
        /// </summary>
        private Graphics _drawGraphics = null;
        /// <summary>
        /// Page number of the Print call in progress, copied from its argument before ParseDocument
        /// is called with it.
        /// </summary>
        private int _pageNumber;

        private const int MaxNameSize = 34;

        #region Properties

        /// <summary>
        /// Center logo, loaded by the constructor when the configured file exists and holds a
        /// readable image, otherwise left null. Because the setter is public, a caller can replace
        /// or clear it before calling Print. ParseDocument draws it only when it is not null.
        /// </summary>
        public Image Logo { get; set; }

        /// <summary>
        /// Background of the most recent page. Print replaces it on every call with the resource
        /// for the machine and page, including null when none exists.
        /// </summary>
        public Image BackgroundBitmap { get; set; }

        #endregion

        #region 백그라운드 출력

        /// <summary>
        /// Builds a printer for a non-empty list of analyses. It also loads the sheet schema from
        /// resources and tries to load the center logo from the path in user settings.
        /// </summary>
        public SheetKR_Food(List<Analysis> recordAnalysis)
        {
            // The next statement calls First() on the list, so an empty list throws
            // InvalidOperationException here and no printer is created.
            _recordAnalysis = recordAnalysis;
            // 모든 분석 데이타의 InBody Eval Data 및 Member Data가 동일하므로 하나만 출력함.
            _analysis = _recordAnalysis.First();

            // Load Sheet XSD.
            var xsd = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Braledor.Manager.Properties.Resources.sheet_xsd));
            // If the embedded sheet_xsd text is not a valid schema, adding it to the set throws,
            // and the constructor fails before the logo is loaded.
            XmlSchemaSet set = new XmlSchemaSet();
            set.Add("http://schema.healthcare.example/application/resource/healthcare", new XmlTextReader(xsd));

            // Load Center Logo BMP from Resource Folder.
            string managerLogoPath = Settings.Default.CenterLogoPath;
            // Checking for the file first means a missing or empty logo path simply leaves Logo
            // null, without going through an exception.
            if (File.Exists(managerLogoPath))
            {
                // GDI+ reports a file that is not a valid image as OutOfMemoryException, so only
                // that case is caught and Logo stays null. Other exceptions from reading the file,
                // such as a sharing or access error, still reach the caller.
                try
                {
                    Logo = Image.FromFile(managerLogoPath);
                }
                catch (OutOfMemoryException)
                {
                    // Ignore bad logo image.
                }
            }
        }

        /// <summary>
        /// 페이지 번호에 해당되는 출력 결과.
        /// </summary>
        /// <param name="pageNumber">출력 페이지 번호 (1부터 시작함).</param>
        /// <returns>그리기를 완료한 비트맵.</returns>
        public Image Print(int pageNumber)        
        {
            // ManagerCommon picks the background image by machine and page number and returns it
            // through the out parameter. When it returns null, the page does not exist for this
            // machine.
            Bitmap bitmap;
            ManagerCommon.GetSheetFoodResource(_analysis.Machine, pageNumber, out bitmap);

            this.BackgroundBitmap = bitmap;

            // A missing background means nothing is drawn and the caller gets null rather than a
            // blank page, so it can use null to tell that the page number is past the end of the
            // sheet.
            if (BackgroundBitmap == null) return null;

            // The output bitmap has the same pixel size as the background, so every hard-coded
            // coordinate in ParseDocument is a pixel position on that background.
            var imgBitmap = new Bitmap(BackgroundBitmap.Width, BackgroundBitmap.Height);
            // 150 DPI is also the resolution MeasureStringWidth measures at, so point-sized fonts
            // come out the same pixel width in the measurement as on the page.
            imgBitmap.SetResolution(150, 150);

            // The Graphics is stored in the field rather than a local because ParseDocument draws
            // through `_drawGraphics`. It must be assigned before ParseDocument is called, and it
            // is disposed once the block ends.
            using (_drawGraphics = Graphics.FromImage(imgBitmap))      //디바이스와 일치하는 그래픽 그리기
            {
                // The text, smoothing, interpolation, pixel-offset and compositing settings all
                // apply to this Graphics alone, so they affect the background, the logo and every
                // text call made on this page.
                _drawGraphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                _drawGraphics.SmoothingMode = SmoothingMode.HighQuality;
                _drawGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                _drawGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                _drawGraphics.CompositingQuality = CompositingQuality.HighQuality;

                // `_pageNumber` is assigned before any drawing, and ParseDocument receives the
                // same value as its argument.
                _pageNumber = pageNumber;

                // 백그라운드부터 먼저 그림.
                _drawGraphics.DrawImage(BackgroundBitmap, 0, 0, BackgroundBitmap.Width, BackgroundBitmap.Height);
                // The text is drawn after the background so it stays on top. Reversing the order
                // would cover the text with the background image.
                ParseDocument(_pageNumber);
            }
            // The caller owns the returned bitmap. BackgroundBitmap still refers to the resource
            // image used for this page.
            return imgBitmap;
        }

        #endregion

        #region 출력 처리

        /// <summary>
        /// 출력할 수 있도록 XML 파싱.
        /// </summary>
        private void ParseDocument(int nPageIndex)        
        {
            // The three fonts are Arial at 9 pt bold (bold12), 8 pt bold (bold10) and 6 pt regular
            // (normal8). bold12 is used for the header, bold10 for day totals and page 3, and
            // normal8 for menu text and per-meal calories.
            Font bold12 = new Font("Arial", 9, FontStyle.Bold);
            Font bold10 = new Font("Arial", 8, FontStyle.Bold);
            Font normal8 = new Font("Arial", 6);


            SolidBrush blackBrush = new SolidBrush(Color.Black);

            // The language code is derived from the machine's ApVersion together with the
            // LanguageTag setting, and is appended to resource keys such as "Male_" to pick
            // localized text.
            var languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

            // AnalysisDate must be exactly 12 digits: four for the year, then two each for month,
            // day, hour and minute. Any other text throws FormatException here, before anything
            // has been drawn except the background.
            DateTime dtTestDate = DateTime.ParseExact(_analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);

            // The culture built from the LanguageTag setting formats only the short date. The time
            // that follows uses the fixed "HH:mm" pattern.
            CultureInfo languageCI = App.GetCultureInfo(Settings.Default.LanguageTag);

            // sngCurrentX and sngCurrentY are static on SheetSub and are shared by every sheet
            // that uses it. They are reset for the header here, and each page block sets its own
            // values again before drawing, so values from an earlier page or sheet do not carry
            // over.
            SheetSub.sngCurrentX = 0;
            SheetSub.sngCurrentY = 0;

            string szData1 = String.Empty;
            string sGender = String.Empty;

            // The comparison is ordinal and case-sensitive, so only the exact string "male"
            // selects the male label. "Male", an empty string or any other value selects the
            // female label, and a null Gender throws NullReferenceException.
            if (_analysis.Gender.Equals("male"))
            {
                sGender = Resources.ResourceManager.GetString("Male_" + languageCode);
            }
            else
            {
                sGender = Resources.ResourceManager.GetString("Female_" + languageCode);
            }

            // The order of the list matters: index 0 (IdNumber) goes into {0} of the format and
            // index 1 (Name) into {1}. Passing 1 as nNameIndex below marks the name as the part
            // that gets shortened.
            List<string> arguments = new List<string>();
            arguments.Add(_analysis.Member.IdNumber);
            arguments.Add(_analysis.Member.Name);
            // The header allows 520 units for "ID  /  Name". If the full text does not fit,
            // letters are removed from the end of the name and "..." is added, and the ID is never
            // shortened.
            szData1 = MeasureStringWidth("{0}  /  {1}", arguments, 1, bold12, 520, StringFormat.GenericTypographic);


            // Left-aligned and vertically centered on y 131, starting at x 170. The 520 limit
            // above keeps the text clear of whatever lies to its right on the background.
            SheetSub.fuDrawTxtData(_drawGraphics, new Point(170,131), bold12, blackBrush, szData1, enm_Align.Left, enm_Align.Middle);
            // Short date in the chosen culture, four spaces, then the 24-hour time from the
            // analysis timestamp.
            SheetSub.fuDrawTxtData(_drawGraphics, new Point(570, 169), bold12, blackBrush, dtTestDate.ToString("d", languageCI) + "    " + dtTestDate.ToString("HH:mm"), enm_Align.Left, enm_Align.Middle);
            // "##0.0" always shows one decimal and at least one whole digit: a height of 172.46
            // prints as "172.5" and 0.04 prints as "0.0".
            SheetSub.fuDrawTxtData(_drawGraphics, new Point(130, 169), bold12, blackBrush, String.Format("{0:##0.0}", _analysis.Member.Height) , enm_Align.Center, enm_Align.Middle);
            // "#0" prints a whole number with at least one digit, so an age of 0 prints "0"
            // instead of an empty cell.
            SheetSub.fuDrawTxtData(_drawGraphics, new Point(290, 169), bold12, blackBrush, String.Format("{0:#0}", _analysis.Age), enm_Align.Center, enm_Align.Middle);
            // Height, age and gender share the 169 baseline with the date and are centered on x
            // 130, 290 and 440.
            SheetSub.fuDrawTxtData(_drawGraphics, new Point(440, 169), bold12, blackBrush, sGender, enm_Align.Center, enm_Align.Middle);


            // The logo is drawn only when the constructor or a caller has set it. Otherwise the
            // logo area on the background stays as it is.
            if (Logo != null)
            {
                // 로고를 통째로 그리면 색감이 옅어지므로 원본 그대로 그리기 위해 210 x 50 이미지로 변환
                var logoBitmap = new Bitmap(210, 50);
                // The logo is stretched to exactly 210 by 50 pixels whatever its own size or
                // aspect ratio. Only this copy is drawn on the page, at its natural size, with its
                // top-left corner at (852, 110).
                var logoGraphics = Graphics.FromImage(logoBitmap);
                logoGraphics.DrawImage(Logo, 0, 0, 210, 50);
                _drawGraphics.DrawImage(logoBitmap, new Point(852, 110));
            }

            // The view model computes the menu, calorie, exercise and comment strings read below.
            // Its Analysis has to be assigned before GetFoodMenu runs, because the menu is built
            // from that analysis.
            FoodKoreaViewModel food = new FoodKoreaViewModel();
            
            food.Analysis = _analysis;

            // Each page number chooses its own block. Page numbers other than 1, 2 or 3 leave only
            // the header and logo on the background.
            if (nPageIndex == 1)
            {
                // -1 is passed unchanged to GetFoodMenu, and pages 1 and 2 both call it before
                // reading any sNNDay properties.
                food.GetFoodMenu((int)-1);

                int nTatalCalory = 0;
                if (food.nEatPrescriptionCalory == 0)
                {
                    nTatalCalory = int.Parse(food.Calory);
                }
                else
                {
                    nTatalCalory = food.nEatPrescriptionCalory;
                }

                // SheetSub.sngCurrentY is set to 7 for the menu text on pages 1 and 2. Page 3 sets
                // 10 before its own text.
                SheetSub.sngCurrentX = 0;
                SheetSub.sngCurrentY = 7;

                // Each day is one row of five meal cells, M, S1, L, S2 and D, at x 170, 370, 510,
                // 710 and 850 with widths 170, 120, 170, 120 and 170. Rows for days 1 to 5 start
                // at y 370, 645, 905, 1165 and 1423, and the width is passed as the number after
                // the text.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(170, 370), normal8, blackBrush, food.s01Day_M, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(370, 370), normal8, blackBrush, food.s01Day_S1, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(510, 370), normal8, blackBrush, food.s01Day_L, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(710, 370), normal8, blackBrush, food.s01Day_S2, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(850, 370), normal8, blackBrush, food.s01Day_D, 170, enm_Align.Left, enm_Align.Top);

                // Day 2 row: same columns and widths as day 1, starting 275 pixels lower. The row
                // spacing is not uniform (275, 260, 260, 258), because the positions follow the
                // background image.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(170, 645), normal8, blackBrush, food.s02Day_M, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(370, 645), normal8, blackBrush, food.s02Day_S1, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(510, 645), normal8, blackBrush, food.s02Day_L, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(710, 645), normal8, blackBrush, food.s02Day_S2, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(850, 645), normal8, blackBrush, food.s02Day_D, 170, enm_Align.Left, enm_Align.Top);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(170, 905), normal8, blackBrush, food.s03Day_M, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(370, 905), normal8, blackBrush, food.s03Day_S1, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(510, 905), normal8, blackBrush, food.s03Day_L, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(710, 905), normal8, blackBrush, food.s03Day_S2, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(850, 905), normal8, blackBrush, food.s03Day_D, 170, enm_Align.Left, enm_Align.Top);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(170, 1165), normal8, blackBrush, food.s04Day_M, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(370, 1165), normal8, blackBrush, food.s04Day_S1, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(510, 1165), normal8, blackBrush, food.s04Day_L, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(710, 1165), normal8, blackBrush, food.s04Day_S2, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(850, 1165), normal8, blackBrush, food.s04Day_D, 170, enm_Align.Left, enm_Align.Top);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(170, 1423), normal8, blackBrush, food.s05Day_M, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(370, 1423), normal8, blackBrush, food.s05Day_S1, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(510, 1423), normal8, blackBrush, food.s05Day_L, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(710, 1423), normal8, blackBrush, food.s05Day_S2, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(850, 1423), normal8, blackBrush, food.s05Day_D, 170, enm_Align.Left, enm_Align.Top);


                // The per-meal calories are right-aligned and their anchors sit near the right
                // edge of each meal cell: x 350, 490, 688, 838 and 1025. For day 1 that is at y
                // 610, below the menu text that starts at y 370.
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(350, 610), normal8, blackBrush, food.s01DayCalory_M, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(490, 610), normal8, blackBrush, food.s01DayCalory_S1, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(688, 610), normal8, blackBrush, food.s01DayCalory_L, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(838, 610), normal8, blackBrush, food.s01DayCalory_S2, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1025, 610), normal8, blackBrush, food.s01DayCalory_D, enm_Align.Right, enm_Align.Top);

                // Day 2 calories at y 862, with the same right-aligned x anchors as day 1.
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(350, 862), normal8, blackBrush, food.s02DayCalory_M, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(490, 862), normal8, blackBrush, food.s02DayCalory_S1, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(688, 862), normal8, blackBrush, food.s02DayCalory_L, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(838, 862), normal8, blackBrush, food.s02DayCalory_S2, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1025, 862), normal8, blackBrush, food.s02DayCalory_D, enm_Align.Right, enm_Align.Top);

                SheetSub.fuDrawTxtData(_drawGraphics, new Point(350, 1120), normal8, blackBrush, food.s03DayCalory_M, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(490, 1120), normal8, blackBrush, food.s03DayCalory_S1, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(688, 1120), normal8, blackBrush, food.s03DayCalory_L, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(838, 1120), normal8, blackBrush, food.s03DayCalory_S2, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1025, 1120), normal8, blackBrush, food.s03DayCalory_D, enm_Align.Right, enm_Align.Top);

                SheetSub.fuDrawTxtData(_drawGraphics, new Point(350, 1380), normal8, blackBrush, food.s04DayCalory_M, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(490, 1380), normal8, blackBrush, food.s04DayCalory_S1, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(688, 1380), normal8, blackBrush, food.s04DayCalory_L, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(838, 1380), normal8, blackBrush, food.s04DayCalory_S2, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1025, 1380), normal8, blackBrush, food.s04DayCalory_D, enm_Align.Right, enm_Align.Top);

                SheetSub.fuDrawTxtData(_drawGraphics, new Point(350, 1635), normal8, blackBrush, food.s05DayCalory_M, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(490, 1635), normal8, blackBrush, food.s05DayCalory_S1, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(688, 1635), normal8, blackBrush, food.s05DayCalory_L, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(838, 1635), normal8, blackBrush, food.s05DayCalory_S2, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1025, 1635), normal8, blackBrush, food.s05DayCalory_D, enm_Align.Right, enm_Align.Top);


                // Daily totals get a "kcal" suffix appended here, so the view model's sNNDay_T
                // values are plain numbers. They are right-aligned on x 1140, one per day at y
                // 470, 740, 1000, 1260 and 1520.
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 470), bold10, blackBrush, food.s01Day_T + "kcal", enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 740), bold10, blackBrush, food.s02Day_T + "kcal", enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 1000), bold10, blackBrush, food.s03Day_T + "kcal", enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 1260), bold10, blackBrush, food.s04Day_T + "kcal", enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 1520), bold10, blackBrush, food.s05Day_T + "kcal", enm_Align.Right, enm_Align.Top);
            }
            // Page 2 repeats page 1's coordinates exactly for days 6 to 10. A layout change on one
            // page has to be made on the other as well, or the two pages will no longer line up
            // with their backgrounds.
            if (nPageIndex == 2)
            {
                // The menu is computed again for this page, because each ParseDocument call builds
                // a new view model.
                food.GetFoodMenu((int)-1);

                SheetSub.sngCurrentX = 0;
                SheetSub.sngCurrentY = 7;

                // Days 6 to 10 use the same five rows (y 370 to 1423) and the same five meal
                // columns as days 1 to 5 on page 1.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(170, 370), normal8, blackBrush, food.s06Day_M, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(370, 370), normal8, blackBrush, food.s06Day_S1, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(510, 370), normal8, blackBrush, food.s06Day_L, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(710, 370), normal8, blackBrush, food.s06Day_S2, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(850, 370), normal8, blackBrush, food.s06Day_D, 170, enm_Align.Left, enm_Align.Top);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(170, 645), normal8, blackBrush, food.s07Day_M, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(370, 645), normal8, blackBrush, food.s07Day_S1, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(510, 645), normal8, blackBrush, food.s07Day_L, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(710, 645), normal8, blackBrush, food.s07Day_S2, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(850, 645), normal8, blackBrush, food.s07Day_D, 170, enm_Align.Left, enm_Align.Top);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(170, 905), normal8, blackBrush, food.s08Day_M, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(370, 905), normal8, blackBrush, food.s08Day_S1, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(510, 905), normal8, blackBrush, food.s08Day_L, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(710, 905), normal8, blackBrush, food.s08Day_S2, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(850, 905), normal8, blackBrush, food.s08Day_D, 170, enm_Align.Left, enm_Align.Top);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(170, 1165), normal8, blackBrush, food.s09Day_M, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(370, 1165), normal8, blackBrush, food.s09Day_S1, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(510, 1165), normal8, blackBrush, food.s09Day_L, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(710, 1165), normal8, blackBrush, food.s09Day_S2, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(850, 1165), normal8, blackBrush, food.s09Day_D, 170, enm_Align.Left, enm_Align.Top);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(170, 1423), normal8, blackBrush, food.s10Day_M, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(370, 1423), normal8, blackBrush, food.s10Day_S1, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(510, 1423), normal8, blackBrush, food.s10Day_L, 170, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(710, 1423), normal8, blackBrush, food.s10Day_S2, 120, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(850, 1423), normal8, blackBrush, food.s10Day_D, 170, enm_Align.Left, enm_Align.Top);


                // Per-meal calories for days 6 to 10, at the same right-aligned anchors and rows
                // as on page 1.
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(350, 610), normal8, blackBrush, food.s06DayCalory_M, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(490, 610), normal8, blackBrush, food.s06DayCalory_S1, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(688, 610), normal8, blackBrush, food.s06DayCalory_L, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(838, 610), normal8, blackBrush, food.s06DayCalory_S2, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1025, 610), normal8, blackBrush, food.s06DayCalory_D, enm_Align.Right, enm_Align.Top);

                SheetSub.fuDrawTxtData(_drawGraphics, new Point(350, 862), normal8, blackBrush, food.s07DayCalory_M, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(490, 862), normal8, blackBrush, food.s07DayCalory_S1, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(688, 862), normal8, blackBrush, food.s07DayCalory_L, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(838, 862), normal8, blackBrush, food.s07DayCalory_S2, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1025, 862), normal8, blackBrush, food.s07DayCalory_D, enm_Align.Right, enm_Align.Top);

                SheetSub.fuDrawTxtData(_drawGraphics, new Point(350, 1120), normal8, blackBrush, food.s08DayCalory_M, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(490, 1120), normal8, blackBrush, food.s08DayCalory_S1, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(688, 1120), normal8, blackBrush, food.s08DayCalory_L, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(838, 1120), normal8, blackBrush, food.s08DayCalory_S2, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1025, 1120), normal8, blackBrush, food.s08DayCalory_D, enm_Align.Right, enm_Align.Top);

                SheetSub.fuDrawTxtData(_drawGraphics, new Point(350, 1380), normal8, blackBrush, food.s09DayCalory_M, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(490, 1380), normal8, blackBrush, food.s09DayCalory_S1, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(688, 1380), normal8, blackBrush, food.s09DayCalory_L, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(838, 1380), normal8, blackBrush, food.s09DayCalory_S2, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1025, 1380), normal8, blackBrush, food.s09DayCalory_D, enm_Align.Right, enm_Align.Top);

                SheetSub.fuDrawTxtData(_drawGraphics, new Point(350, 1635), normal8, blackBrush, food.s10DayCalory_M, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(490, 1635), normal8, blackBrush, food.s10DayCalory_S1, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(688, 1635), normal8, blackBrush, food.s10DayCalory_L, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(838, 1635), normal8, blackBrush, food.s10DayCalory_S2, enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1025, 1635), normal8, blackBrush, food.s10DayCalory_D, enm_Align.Right, enm_Align.Top);


                // Totals for days 6 to 10 with "kcal", in the same right-aligned column at x 1140
                // as on page 1.
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 470), bold10, blackBrush, food.s06Day_T + "kcal", enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 740), bold10, blackBrush, food.s07Day_T + "kcal", enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 1000), bold10, blackBrush, food.s08Day_T + "kcal", enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 1260), bold10, blackBrush, food.s09Day_T + "kcal", enm_Align.Right, enm_Align.Top);
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 1520), bold10, blackBrush, food.s10Day_T + "kcal", enm_Align.Right, enm_Align.Top);
            }

            // Page 3 reads exercise, minute, comment and pulse properties from the view model
            // without calling GetFoodMenu first.
            if (nPageIndex == 3)
            {
                SheetSub.sngCurrentX = 0;
                // SheetSub.sngCurrentY is set to 10 for page 3, not the 7 used on the menu pages.
                SheetSub.sngCurrentY = 10;

                // The exercise grid has five blocks of two rows each. Block k (counting from 0)
                // shows exercise_(6k+1) to exercise_(6k+6) and minute_(8k+1) to minute_(8k+8). For
                // k = 0: the upper row at y 650 holds exercises 1, 3, 5 with minutes 1, 3, 5, and
                // the lower row at y 690 holds exercises 2, 4, 6 with minutes 2, 4, 6.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 650), bold10, blackBrush, food.exercise_1, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 650), bold10, blackBrush, food.minute_1, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 650), bold10, blackBrush, food.exercise_3, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 650), bold10, blackBrush, food.minute_3, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 650), bold10, blackBrush, food.exercise_5, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 650), bold10, blackBrush, food.minute_5, 60, enm_Align.Center, enm_Align.Middle);
                // minute_(8k+7) and minute_(8k+8) appear once per block, at x 960 and 1110, 20
                // pixels below the upper row. That puts them vertically between the block's two
                // rows, which suggests each spans both rows on the background. For k = 0 these are
                // minute_7 and minute_8 at y 670.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(960, 670), bold10, blackBrush, food.minute_7, 145, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1110, 670), bold10, blackBrush, food.minute_8, 145, enm_Align.Center, enm_Align.Middle);

                // Lower row of block 0. The columns are the same for every row: exercises at x
                // 175, 373 and 695 with widths 140, 280 and 145, and centered minutes at x 340,
                // 660 and 860 with width 60.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 690), bold10, blackBrush, food.exercise_2, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 690), bold10, blackBrush, food.minute_2, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 690), bold10, blackBrush, food.exercise_4, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 690), bold10, blackBrush, food.minute_4, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 690), bold10, blackBrush, food.exercise_6, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 690), bold10, blackBrush, food.minute_6, 60, enm_Align.Center, enm_Align.Middle);

                // Block 1 (k = 1) starts 100 pixels below block 0. Upper row at y 750 holds
                // exercises 7, 9, 11 with minutes 9, 11, 13, and minute_15 and minute_16 sit at y
                // 770. Blocks 2 to 4 follow every 100 pixels down to y 1050 and 1090.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 750), bold10, blackBrush, food.exercise_7, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 750), bold10, blackBrush, food.minute_9, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 750), bold10, blackBrush, food.exercise_9, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 750), bold10, blackBrush, food.minute_11, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 750), bold10, blackBrush, food.exercise_11, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 750), bold10, blackBrush, food.minute_13, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(960, 770), bold10, blackBrush, food.minute_15, 145, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1110, 770), bold10, blackBrush, food.minute_16, 145, enm_Align.Center, enm_Align.Middle);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 790), bold10, blackBrush, food.exercise_8, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 790), bold10, blackBrush, food.minute_10, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 790), bold10, blackBrush, food.exercise_10, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 790), bold10, blackBrush, food.minute_12, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 790), bold10, blackBrush, food.exercise_12, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 790), bold10, blackBrush, food.minute_14, 60, enm_Align.Center, enm_Align.Middle);

                // Block 2 (k = 2): exercises 13, 15, 17 with minutes 17, 19, 21 at y 850,
                // exercises 14, 16, 18 with minutes 18, 20, 22 at y 890, and minute_23 and
                // minute_24 at y 870.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 850), bold10, blackBrush, food.exercise_13, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 850), bold10, blackBrush, food.minute_17, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 850), bold10, blackBrush, food.exercise_15, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 850), bold10, blackBrush, food.minute_19, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 850), bold10, blackBrush, food.exercise_17, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 850), bold10, blackBrush, food.minute_21, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(960, 870), bold10, blackBrush, food.minute_23, 145, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1110, 870), bold10, blackBrush, food.minute_24, 145, enm_Align.Center, enm_Align.Middle);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 890), bold10, blackBrush, food.exercise_14, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 890), bold10, blackBrush, food.minute_18, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 890), bold10, blackBrush, food.exercise_16, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 890), bold10, blackBrush, food.minute_20, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 890), bold10, blackBrush, food.exercise_18, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 890), bold10, blackBrush, food.minute_22, 60, enm_Align.Center, enm_Align.Middle);

                // Block 3 (k = 3): exercises 19 to 24 and minutes 25 to 32, at y 950 and 990 with
                // the shared cells at y 970.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 950), bold10, blackBrush, food.exercise_19, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 950), bold10, blackBrush, food.minute_25, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 950), bold10, blackBrush, food.exercise_21, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 950), bold10, blackBrush, food.minute_27, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 950), bold10, blackBrush, food.exercise_23, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 950), bold10, blackBrush, food.minute_29, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(960, 970), bold10, blackBrush, food.minute_31, 145, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1110, 970), bold10, blackBrush, food.minute_32, 145, enm_Align.Center, enm_Align.Middle);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 990), bold10, blackBrush, food.exercise_20, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 990), bold10, blackBrush, food.minute_26, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 990), bold10, blackBrush, food.exercise_22, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 990), bold10, blackBrush, food.minute_28, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 990), bold10, blackBrush, food.exercise_24, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 990), bold10, blackBrush, food.minute_30, 60, enm_Align.Center, enm_Align.Middle);

                // Block 4 (k = 4), the last one: exercises 25 to 30 and minutes 33 to 40, at y
                // 1050 and 1090 with the shared cells at y 1070.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 1050), bold10, blackBrush, food.exercise_25, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 1050), bold10, blackBrush, food.minute_33, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 1050), bold10, blackBrush, food.exercise_27, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 1050), bold10, blackBrush, food.minute_35, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 1050), bold10, blackBrush, food.exercise_29, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 1050), bold10, blackBrush, food.minute_37, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(960, 1070), bold10, blackBrush, food.minute_39, 145, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1110, 1070), bold10, blackBrush, food.minute_40, 145, enm_Align.Center, enm_Align.Middle);

                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 1090), bold10, blackBrush, food.exercise_26, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 1090), bold10, blackBrush, food.minute_34, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 1090), bold10, blackBrush, food.exercise_28, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 1090), bold10, blackBrush, food.minute_36, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 1090), bold10, blackBrush, food.exercise_30, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 1090), bold10, blackBrush, food.minute_38, 60, enm_Align.Center, enm_Align.Middle);

                // The upper and lower comment blocks both start at x 90 and use a width of 1073.
                // The upper one is above the grid at y 290 and the lower one below it at y 1215.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(90, 290), bold10, blackBrush, food.CommentTextBlock, 1073, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(90, 1215), bold10, blackBrush, food.CommentTextBootomBlock, 1073, enm_Align.Left, enm_Align.Top);
                // The target pulse text is centered in a 300-wide area at (1055, 462) and uses the
                // 9 pt bold header font.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1055, 462), bold12, blackBrush, food.TitleTargetPulseValue, 300, enm_Align.Center, enm_Align.Top);

                // The marker image is looked up by resource name. If no bitmap has that name, the
                // cast gives null and the DrawImage call below throws.
                Bitmap bmp = global::Braledor.Manager.Properties.Resources.ResourceManager.GetObject("FOOD_EXERCISE_JP_POINT") as Bitmap;
                // The marker is drawn last at (487, 470), scaled to 20 by 20 pixels, so it sits on
                // top of anything drawn in that area.
                _drawGraphics.DrawImage(bmp, 487, 470, 20, 20);
            }
        }

        /// <summary>
        /// 주어진 규격 만큼 문자열을 자동으로 줄여서 출력 가능한 문자열로 출력
        /// 출력할 문자열을 정하고 출력 스트링을 측정하여 문자열의 길이가 오버하면
        /// 길이 만큼 Substring 하여 출력 값이랑 측정 값을 바꾼다
        /// 그리고 다시 측정하기 때문에 출력 길이가 지정 길이 보다 작거나 같게 출력된다
        /// 정확도는 이름 + Format 값 삭제를 여러번 해야되기 때문에 정확도는 보장, 대신 감소의 값이 1일때 속도가 느림
        /// </summary>
        /// <param name="sFormat">출력 포멧</param>
        /// <param name="arguments">string 인자</param>
        /// <param name="nNameIndex">포멧 변수에서 이름의 위치</param>
        /// <param name="font">폰트</param>
        /// <param name="sngMaxLength">출력 가능한 길이</param>
        /// <param name="strFormat">문자열 포멧</param>
        /// <returns>출력 규격에 따는 문자열</returns>
        private string MeasureStringWidth(string sFormat, List<string> arguments, int nNameIndex, Font font, float sngMaxLength, StringFormat strFormat)
        {
            // nCount counts the letters removed from the shortened argument so far. While it is 0
            // the text is used as given, and from then on "..." is appended to the shortened part.
            int nCount = 0;

            string arg0;
            string arg1;

            // arg0 is always the part that gets shortened. For nNameIndex 0 it is arguments[0],
            // and for any other value it is arguments[1]. arguments needs at least two entries, or
            // the indexing throws before the loop is reached.
            if (nNameIndex == 0)
            {
                arg0 = arguments[0];
                arg1 = arguments[1];
            }
            else
            {
                arg0 = arguments[1];
                arg1 = arguments[0];
            }

            // Returned as is only if the first pass of the loop throws before building its own
            // text. Otherwise the first pass replaces it, putting the arguments back in their
            // original order.
            string sResult = String.Format(sFormat, arg0, arg1);
            
            // Each pass measures the current text and either stops or removes one letter. A text
            // that needs n letters removed takes n + 1 measurements.
            while (true)
            {
                try
                {
                    using Bitmap bmt = new Bitmap(1, 1);
                    // The 1 by 1 bitmap is used only for measuring. It gets the same 150 DPI as
                    // the sheet bitmap so the point-sized font measures the same pixel width it
                    // will have on the page.
                    bmt.SetResolution(150, 150);
                    using Graphics gr = Graphics.FromImage(bmt);
                    Brush blackBrush = Brushes.Black;
                    SizeF size = new SizeF();
                    // On the first pass both arguments are used in full. From the second pass on,
                    // the shortened argument gets "..." added, so the result always shows that
                    // text was cut.
                    if (nCount == 0)
                    {
                        if (nNameIndex == 0)
                        {
                            sResult = String.Format(sFormat, arg0, arg1);
                        }
                        else
                        {
                            sResult = String.Format(sFormat, arg1, arg0);
                        }
                    }
                    else
                    {
                        // For nNameIndex 1, arg1 (arguments[0]) stays in {0} and the shortened
                        // arg0 (arguments[1]) goes into {1}. So "ID  /  Name" becomes "ID  /
                        // Nam...".
                        if (nNameIndex == 0)
                        {
                            sResult = String.Format(sFormat, arg0 + "...", arg1);
                        }
                        else
                        {
                            sResult = String.Format(sFormat, arg1, arg0 + "...");
                        }
                    }
                    gr.DrawString(sResult, font, blackBrush, new PointF(0, 0), strFormat);
                    // The width is measured without strFormat, so it includes the default GDI+
                    // padding that GenericTypographic would leave out. The result is therefore
                    // slightly wider than the same text drawn typographically.
                    size = gr.MeasureString(sResult, font);
                    // The text has to leave more than 10 units spare. With a limit of 520, a width
                    // of 505 passes (520 > 515), but 515 fails (520 > 525 is false) and one more
                    // letter is removed.
                    if (sngMaxLength > size.Width + 10)
                    {
                        // 원하는 출력 가능한 규격이면 그 결과 리턴
                        break;
                    }
                    else
                    {
                        // 문자열 하나 삭제
                        arg0 = arg0.Substring(0, arg0.Length - 1);
                    }
                    // Runs only after a letter has been removed, so from the next pass on "..." is
                    // appended.
                    nCount++;
                }
                catch
                {
                    // Any exception ends the loop and the last text built is returned. Once arg0
                    // is empty and the text is still too wide, Substring(0, -1) throws, so for the
                    // header the result is the ID followed by "  /  ...".
                    break;
                }
            }
            // 실패한 결과라도 리턴
            return sResult;
        }

        #endregion

    }
}
