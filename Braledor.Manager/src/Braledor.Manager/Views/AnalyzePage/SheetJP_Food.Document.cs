/*
 * Draws one page of the Japanese diet and exercise prescription sheet onto _drawGraphics. Every
 * page gets the same header: member ID and name, test date and time, height, age, gender and, when
 * Logo is set, the logo. A FoodJapanViewModel is then filled from _analysis and GetCalory, and
 * nPageIndex chooses the body; any index outside 1 to 9 leaves only the header. The menu pages
 * read view-model properties by building their names and looking them up through reflection.
 * SheetSub's sngCurrentX and sngCurrentY are set here before its drawing helpers run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Util;

namespace Braledor.Manager.Views.AnalyzePage
{
    using Resources = Braledor.Manager.Properties.Resources;

    public partial class SheetJP_Food
    {
        /// <summary>
        /// 일본 식단·운동 처방지 한 쪽을 그린다 (SheetKR_Food.ParseDocument 와 같은 머리말).
        /// 1쪽: 칼로리 처방, 2~8쪽: 1~7일째 식단(FoodJapanViewModel.GetFoodMenu), 9쪽: 운동 처방.
        /// </summary>
        private void ParseDocument(int nPageIndex)
        {
            // Arial at 9 pt bold, 8 pt bold and 6 pt regular; the two bold fonts serve the header,
            // values and exercise grid, and the smallest serves the menu cells.
            Font bold12 = new Font("Arial", 9, FontStyle.Bold);
            Font bold10 = new Font("Arial", 8, FontStyle.Bold);
            Font normal8 = new Font("Arial", 6);


            SolidBrush blackBrush = new SolidBrush(Color.Black);

            // Picks the language suffix for resource keys from the machine's ApVersion and the
            // configured LanguageTag; it becomes part of keys such as "Male_" plus that code.
            var languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

            // AnalysisDate must be 12 digits: four for the year, then two each for month, day,
            // hour and minute. Any other shape makes ParseExact throw FormatException.
            DateTime dtTestDate = DateTime.ParseExact(_analysis.AnalysisDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);

            // The short date is printed in the culture of the configured LanguageTag, while the
            // HH:mm part below uses the current culture.
            CultureInfo languageCI = App.GetCultureInfo(Settings.Default.LanguageTag);

            // SheetSub's sngCurrentX and sngCurrentY are set to 0 and 0 at the start of every
            // page. They are changed again before the menu body (0, 7) and the exercise body (0,
            // 10), and the drawing helpers run with whatever they hold.
            SheetSub.sngCurrentX = 0;
            SheetSub.sngCurrentY = 0;

            string szData1 = String.Empty;
            string sGender = String.Empty;

            // Only the exact lowercase "male" selects the male label; any other Gender text,
            // including "Male", gets the female label, and a null Gender throws
            // NullReferenceException.
            if (_analysis.Gender.Equals("male"))
            {
                sGender = Resources.ResourceManager.GetString("Male_" + languageCode);
            }
            else
            {
                sGender = Resources.ResourceManager.GetString("Female_" + languageCode);
            }

            List<string> arguments = new List<string>();
            arguments.Add(_analysis.Member.IdNumber);
            arguments.Add(_analysis.Member.Name);
            // ID number and name are formatted as "ID  /  name" through MeasureStringWidth, with
            // the 520 width and the typographic string format, before being drawn at (170, 131).
            szData1 = MeasureStringWidth("{0}  /  {1}", arguments, 1, bold12, 520, StringFormat.GenericTypographic);


            SheetSub.fuDrawTxtData(_drawGraphics, new Point(170,131), bold12, blackBrush, szData1, enm_Align.Left, enm_Align.Middle);
            // Row y 169 holds, left to right, height at 130, age at 290, gender at 440 and test
            // date and time at 570.
            SheetSub.fuDrawTxtData(_drawGraphics, new Point(570, 169), bold12, blackBrush, dtTestDate.ToString("d", languageCI) + "    " + dtTestDate.ToString("HH:mm"), enm_Align.Left, enm_Align.Middle);
            // Height keeps one decimal and age none, e.g. 172.46 prints as "172.5" and 7 as "7".
            SheetSub.fuDrawTxtData(_drawGraphics, new Point(130, 169), bold12, blackBrush, String.Format("{0:##0.0}", _analysis.Member.Height) , enm_Align.Center, enm_Align.Middle);
            SheetSub.fuDrawTxtData(_drawGraphics, new Point(290, 169), bold12, blackBrush, String.Format("{0:#0}", _analysis.Age), enm_Align.Center, enm_Align.Middle);
            SheetSub.fuDrawTxtData(_drawGraphics, new Point(440, 169), bold12, blackBrush, sGender, enm_Align.Center, enm_Align.Middle);


            if (Logo != null)
            {
                // 로고를 통째로 그리면 색감이 옅어지므로 원본 그대로 그리기 위해 210 x 50 이미지로 변환
                var logoBitmap = new Bitmap(210, 50);
                var logoGraphics = Graphics.FromImage(logoBitmap);
                // The logo is scaled into the 210 x 50 bitmap, and that bitmap is drawn unscaled
                // at (852, 110) whatever the logo's own size.
                logoGraphics.DrawImage(Logo, 0, 0, 210, 50);
                _drawGraphics.DrawImage(logoBitmap, new Point(852, 110));
            }

            FoodJapanViewModel food = new FoodJapanViewModel();

            food.Analysis = _analysis;
            // Analysis is assigned first, and GetCalory is called on every page whichever body
            // follows.
            food.GetCalory();

            // Pages 1 and 2 to 8 form an if/else-if chain, and page 9 is a separate check below;
            // the three ranges do not overlap, so at most one body is drawn.
            if (nPageIndex == 1)
            {
                // 현재 체성분과 조절 목표, 기초대사·섭취·운동 칼로리 (왼쪽·오른쪽 두 줄씩)
                string[] values =
                {
                    food.Weight, food.WeightControl, food.BodyFatMass, food.BodyFatMassControl, food.MuscleMass, food.MuscleMassControl,
                    food.TargetWeight, food.ControlPeriod, food.BasalMetabolicRate, food.Calory, food.OneDayControl, food.TargetCalory,
                    food.EatControl, food.EatPrescriptionCalory, food.ExerciseControl, food.ExercisePrescriptionCalory
                };
                // Even indexes go to the left column at x 500 and odd ones to the right at x 1100,
                // two values per 60-unit row from y 330. For example, i 5 (MuscleMassControl)
                // lands at (1100, 450) and i 15 at (1100, 750); all are right-aligned to those x
                // positions.
                for (int i = 0; i < values.Length; i++)
                {
                    SheetSub.fuDrawTxtData(_drawGraphics, new Point(i % 2 == 0 ? 500 : 1100, 330 + (i / 2) * 60), bold12, blackBrush, values[i], enm_Align.Right, enm_Align.Middle);
                }

                // Title and comment share a 1073-wide text area starting at x 90, at y 850 and
                // 900.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(90, 850), bold10, blackBrush, food.ControlTitle, 1073, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(90, 900), bold10, blackBrush, food.ControlComment, 1073, enm_Align.Left, enm_Align.Top);
            }
            else if (nPageIndex >= 2 && nPageIndex <= 8)
            {
                // 아침(m)·점심(l)·저녁(d)의 주식·주찬·부찬·우유·과일 (한 칸에 3가지까지)과 줄마다 합계
                food.GetFoodMenu(nPageIndex - 2);

                SheetSub.sngCurrentX = 0;
                SheetSub.sngCurrentY = 7;

                // StrDayIndex is read after GetFoodMenu has loaded the day, which is zero-based:
                // page 2 asks for day 0 and page 8 for day 6.
                SheetSub.fuDrawTxtData(_drawGraphics, new Point(90, 250), bold12, blackBrush, food.StrDayIndex, enm_Align.Left, enm_Align.Middle);

                // dishes give the five rows and meals the three columns, and property names are
                // built from both; e.g. row 1 in the dinner column reads d_SideDish1_1,
                // d_SideDish1_2 and d_SideDish1_3.
                string[] dishes = { "Staple", "SideDish1", "SideDish2", "Milk", "Fruit" };
                string[] meals = { "m", "l", "d" };
                for (int row = 0; row < dishes.Length; row++)
                {
                    for (int meal = 0; meal < meals.Length; meal++)
                    {
                        // Each name is looked up at run time. A missing property makes GetProperty
                        // return null and GetValue throw NullReferenceException, and a non-string
                        // value becomes null through as. Null or empty names are dropped before
                        // the rest are joined one per line.
                        var names = Enumerable.Range(1, 3)
                            .Select(n => food.GetType().GetProperty(meals[meal] + "_" + dishes[row] + "_" + n).GetValue(food) as string)
                            .Where(name => !string.IsNullOrEmpty(name));
                        // Cells are 290 apart across and 260 apart down from (250, 370), each 270
                        // wide; e.g. lunch Milk (meal 1, row 3) starts at (540, 1150).
                        SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(250 + meal * 290, 370 + row * 260), normal8, blackBrush, string.Join(Environment.NewLine, names), 270, enm_Align.Left, enm_Align.Top);
                    }

                    // Each dish row has one total, t_total_1 to t_total_5, right-aligned at x 1140
                    // on the row's top line.
                    string total = food.GetType().GetProperty("t_total_" + (row + 1)).GetValue(food) as string;
                    SheetSub.fuDrawTxtData(_drawGraphics, new Point(1140, 370 + row * 260), bold10, blackBrush, total, enm_Align.Right, enm_Align.Top);
                }
            }

            if (nPageIndex == 9)
            {
                SheetSub.sngCurrentX = 0;
                SheetSub.sngCurrentY = 10;

                // The exercise grid is five blocks 100 apart from y 650. Each block has two rows
                // 40 apart, each with three exercise/minute column pairs at x 175/340, 373/660 and
                // 695/860. Each block also has two minute cells at x 960 and 1110, drawn 20 lower,
                // halfway between its rows. Block g (0 to 4) uses exercise_(6g+1) to
                // exercise_(6g+6) and minute_(8g+1) to minute_(8g+8).
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 650), bold10, blackBrush, food.exercise_1, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 650), bold10, blackBrush, food.minute_1, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 650), bold10, blackBrush, food.exercise_3, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 650), bold10, blackBrush, food.minute_3, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 650), bold10, blackBrush, food.exercise_5, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 650), bold10, blackBrush, food.minute_5, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(960, 670), bold10, blackBrush, food.minute_7, 145, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1110, 670), bold10, blackBrush, food.minute_8, 145, enm_Align.Center, enm_Align.Middle);

                // The second row of the first block holds the even exercise numbers 2, 4 and 6
                // with minute_2, minute_4 and minute_6.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 690), bold10, blackBrush, food.exercise_2, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 690), bold10, blackBrush, food.minute_2, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 690), bold10, blackBrush, food.exercise_4, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 690), bold10, blackBrush, food.minute_4, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 690), bold10, blackBrush, food.exercise_6, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 690), bold10, blackBrush, food.minute_6, 60, enm_Align.Center, enm_Align.Middle);

                // Block 1 at y 750 holds exercise_7, _9 and _11 with minute_9, _11 and _13, and
                // minute_15 and _16 sit between the rows at y 770.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 750), bold10, blackBrush, food.exercise_7, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 750), bold10, blackBrush, food.minute_9, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 750), bold10, blackBrush, food.exercise_9, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 750), bold10, blackBrush, food.minute_11, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 750), bold10, blackBrush, food.exercise_11, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 750), bold10, blackBrush, food.minute_13, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(960, 770), bold10, blackBrush, food.minute_15, 145, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1110, 770), bold10, blackBrush, food.minute_16, 145, enm_Align.Center, enm_Align.Middle);

                // The second row of block 1 uses exercise_8, _10 and _12 and minute_10, _12 and
                // _14.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 790), bold10, blackBrush, food.exercise_8, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 790), bold10, blackBrush, food.minute_10, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 790), bold10, blackBrush, food.exercise_10, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 790), bold10, blackBrush, food.minute_12, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 790), bold10, blackBrush, food.exercise_12, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 790), bold10, blackBrush, food.minute_14, 60, enm_Align.Center, enm_Align.Middle);

                // Block 2 at y 850 follows the same numbering: exercise 13 to 18 and minute 17 to
                // 24.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 850), bold10, blackBrush, food.exercise_13, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 850), bold10, blackBrush, food.minute_17, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 850), bold10, blackBrush, food.exercise_15, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 850), bold10, blackBrush, food.minute_19, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 850), bold10, blackBrush, food.exercise_17, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 850), bold10, blackBrush, food.minute_21, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(960, 870), bold10, blackBrush, food.minute_23, 145, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1110, 870), bold10, blackBrush, food.minute_24, 145, enm_Align.Center, enm_Align.Middle);

                // The even-numbered partners of the row above, 40 lower.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 890), bold10, blackBrush, food.exercise_14, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 890), bold10, blackBrush, food.minute_18, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 890), bold10, blackBrush, food.exercise_16, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 890), bold10, blackBrush, food.minute_20, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 890), bold10, blackBrush, food.exercise_18, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 890), bold10, blackBrush, food.minute_22, 60, enm_Align.Center, enm_Align.Middle);

                // Block 3 at y 950 holds exercise 19 to 24 and minute 25 to 32.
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

                // Block 4 at y 1050, the last, holds exercise 25 to 30 and minute 33 to 40.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 1050), bold10, blackBrush, food.exercise_25, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 1050), bold10, blackBrush, food.minute_33, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 1050), bold10, blackBrush, food.exercise_27, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 1050), bold10, blackBrush, food.minute_35, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 1050), bold10, blackBrush, food.exercise_29, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 1050), bold10, blackBrush, food.minute_37, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(960, 1070), bold10, blackBrush, food.minute_39, 145, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1110, 1070), bold10, blackBrush, food.minute_40, 145, enm_Align.Center, enm_Align.Middle);

                // The closing row of the grid, 40 below the previous one; exercise_30 is the
                // highest exercise index drawn.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(175, 1090), bold10, blackBrush, food.exercise_26, 140, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(340, 1090), bold10, blackBrush, food.minute_34, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(373, 1090), bold10, blackBrush, food.exercise_28, 280, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(660, 1090), bold10, blackBrush, food.minute_36, 60, enm_Align.Center, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(695, 1090), bold10, blackBrush, food.exercise_30, 145, enm_Align.Left, enm_Align.Middle);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(860, 1090), bold10, blackBrush, food.minute_38, 60, enm_Align.Center, enm_Align.Middle);

                // The top and bottom comment blocks use the same 1073-wide area at x 90 as page
                // 1's control text, at y 290 and 1215.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(90, 290), bold10, blackBrush, food.CommentTextBlock, 1073, enm_Align.Left, enm_Align.Top);
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(90, 1215), bold10, blackBrush, food.CommentTextBootomBlock, 1073, enm_Align.Left, enm_Align.Top);
                // The target pulse title is centred in a 300-wide area at (1055, 462) in the
                // larger bold font.
                SheetSub.fuDrawTxtData_Area(_drawGraphics, new Point(1055, 462), bold12, blackBrush, food.TitleTargetPulseValue, 300, enm_Align.Center, enm_Align.Top);

                // The point marker is loaded by resource name and scaled to 20 x 20 at (487, 470).
                // If the resource is missing or not a Bitmap, as yields null and DrawImage throws
                // ArgumentNullException.
                Bitmap bmp = global::Braledor.Manager.Properties.Resources.ResourceManager.GetObject("FOOD_EXERCISE_JP_POINT") as Bitmap;
                _drawGraphics.DrawImage(bmp, 487, 470, 20, 20);
            }
        }
    }
}
