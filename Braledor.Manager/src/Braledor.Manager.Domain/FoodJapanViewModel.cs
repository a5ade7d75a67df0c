/*
 * Backs a food and exercise guidance screen for one body-composition analysis record. Assigning
 * Analysis or AnalysisSet runs SetCardVisibiliry, which derives a language code from the record's
 * machine and, for "kr" or "jp", shows that country's cards and runs GetCalory. GetCalory copies
 * calorie targets and texts out of a CalorySubModel, picks a calorie chart image, reloads the food
 * menu for the last viewed day through GetFoodMenu, sets the pulse titles and rebuilds the
 * exercise plan through Get_exerciseImageLoad. GetFoodMenu reads menus from the shared REST
 * client, first saving a seven-day default week from the static tables when none exists, and
 * totals nutrients per meal and per day from the food catalogue. The fields _analysis, _nCalory,
 * _nEatPrescriptionCalory, _nExercisePrescriptionCalory and _nControlGuideCalc must be filled by
 * GetCalory before the menu and exercise steps read them, and results reach the view only through
 * properties that raise PropertyChanged by name.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Braledor.Api;
using Braledor.Api.Model;
using System.Windows;
using System.Windows.Controls;
using Braledor.Manager.Properties;
using System.Windows.Media.Imaging;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// Derives from MvvmLight's ViewModelBase so every setter can call RaisePropertyChanged with a
    /// property name; that string must match the property's name exactly, or a bound view element
    /// will not refresh when the value changes.
    /// </summary>
    class FoodJapanViewModel : ViewModelBase
    {
        // 解析データ
        private Analysis _analysis;
        /// <summary>
        /// Rebuilt from _analysis at the start of every GetCalory run; all calorie numbers and
        /// guide texts shown on the screen are copied out of this object in that method, so its
        /// values only reach the view through that copy.
        /// </summary>
        private CalorySubModel CaloryModel;
        #region WPF/Binding用変数
        /// <summary>
        /// Backing values for the seven card visibilities. They start as default(Visibility), which
        /// is Visible, so every card shows until an Analysis is assigned and SetCardVisibiliry sets
        /// them explicitly.
        /// </summary>
        private Visibility _visibilityCardJapanFoodPegTop;
        private Visibility _visibilityCardJapanFoodCalory;
        private Visibility _visibilityCardJapanFoodList;
        private Visibility _visibilityCardJapanExercise;
        private Visibility _visibilityCardKoreaFoodCalory;
        private Visibility _visibilityCardKoreaFoodList;
        private Visibility _visibilityCardKoreaExercise;
        /// <summary>
        /// Integer calorie values copied from CalorySubModel in GetCalory. _nCalory and
        /// _nEatPrescriptionCalory choose the chart image and the default menu tier, and
        /// _nExercisePrescriptionCalory sizes every block of the exercise plan.
        /// </summary>
        private int _nCalory = 0;                   // 定義摂取カロリー
        private int _nOneDayControl = 0;            // 1日が単位
        private int _nTargetCalory = 0;
        private int _nExerciseControl = 0;
        private int _nExercisePrescriptionCalory = 0;
        private int _nEatControl = 0;
        private int _nEatPrescriptionCalory = 0;
        private int _nControlPeriod = 0;
        /// <summary>
        /// Display texts for the calorie and body-composition panels; GetCalory writes them through
        /// their properties so each change is announced to the view.
        /// </summary>
        private string _sOneDayControl;
        private string _sTargetCalory;
        private string _sExerciseControl;
        private string _sExercisePrescriptionCalory;
        private string _sEatControl;
        private string _sEatPrescriptionCalory;
        private string _sTargetWeight;
        private string _sControlPeriod;
        private string _sWeightControl;
        private string _sBodyFatMassControl;
        private string _sMuscleMassControl;
        private string _sBasalMetabolicRate;
        private string _sControlTitle;
        private string _sControlComment;
        /// <summary>
        /// GetCalory copies this category code from CalorySubModel and passes it to
        /// Get_exerciseImageLoad, where codes 1 to 6 select a notice text and plan and any other
        /// value leaves the plan and comments as they were.
        /// </summary>
        private int _nControlGuideCalc = 0;         // コントロールガイド算出
        private string _sWeight;
        private string _sBodyFatMass;
        private string _sMuscleMass;
        /// <summary>
        /// Filled once in the constructor with the strText of each activity class, in the order
        /// ManagerCommon returns them.
        /// </summary>
        private List<string> _ActivityStatus = new List<string>();
        /// <summary>
        /// Public field that the constructor replaces with ManagerCommon's one-week control list;
        /// the OneWeekControl property hands out this same list instance.
        /// </summary>
        public List<string> _OneWeekControl = new List<string>();
        // 最後にみたぺージ、そのままこのぺージにいくために記録する
        int _nPrevDayIndex = 0;
        // 食メニュー
        private string[,] strFoodMenuIndex = new string[5, 10];
        /// <summary>
        /// strFoodMenuIndex above holds dish IDs as text and this grid holds the matching dish
        /// names, both 5 rows (staple, side dish 1, side dish 2, milk, fruit) by 10 columns;
        /// columns 0–2, 3–5 and 6–8 are the three slots of the morning, lunch and dinner meals, and
        /// column 9 of this grid carries the day's serving total for that row.
        /// </summary>
        private string[,] strFoodMenuName = new string[5, 10];
        // 食材料カロリーを格納
        private List<FoodNutrition> typeFoodNutrition = new List<FoodNutrition>();
        /// <summary>
        /// Dish names per slot: prefix m, l or d is the morning, lunch or dinner meal, the middle
        /// word is the menu row and the suffix 1–3 is the slot within that meal, so _l_SideDish1_2
        /// mirrors strFoodMenuName[1, 4].
        /// </summary>
        private string _m_Staple_1;
        private string _m_SideDish1_1;
        private string _m_SideDish2_1;
        private string _m_Milk_1;
        private string _m_Fruit_1;
        private string _m_Staple_2;
        private string _m_SideDish1_2;
        private string _m_SideDish2_2;
        private string _m_Milk_2;
        private string _m_Fruit_2;
        private string _m_Staple_3;
        private string _m_SideDish1_3;
        private string _m_SideDish2_3;
        private string _m_Milk_3;
        private string _m_Fruit_3;
        private string _l_Staple_1;
        private string _l_SideDish1_1;
        private string _l_SideDish2_1;
        private string _l_Milk_1;
        private string _l_Fruit_1;
        private string _l_Staple_2;
        private string _l_SideDish1_2;
        private string _l_SideDish2_2;
        private string _l_Milk_2;
        private string _l_Fruit_2;
        private string _l_Staple_3;
        private string _l_SideDish1_3;
        private string _l_SideDish2_3;
        private string _l_Milk_3;
        private string _l_Fruit_3;
        private string _d_Staple_1;
        private string _d_SideDish1_1;
        private string _d_SideDish2_1;
        private string _d_Milk_1;
        private string _d_Fruit_1;
        private string _d_Staple_2;
        private string _d_SideDish1_2;
        private string _d_SideDish2_2;
        private string _d_Milk_2;
        private string _d_Fruit_2;
        private string _d_Staple_3;
        private string _d_SideDish1_3;
        private string _d_SideDish2_3;
        private string _d_Milk_3;
        private string _d_Fruit_3;
        /// <summary>
        /// Per-row serving totals for the whole day, copied from column 9 of strFoodMenuName:
        /// t_total_1 is the staple row and t_total_5 the fruit row.
        /// </summary>
        private string _t_total_1;
        private string _t_total_2;
        private string _t_total_3;
        private string _t_total_4;
        private string _t_total_5;
        /// <summary>
        /// Formatted nutrient figures: Moning, Lunch and Dinner read typeFoodNutrition entries 0, 1
        /// and 2 and Sum reads entry 3; suffix 0 is calories, 1 to 13 run from protein to vegetable
        /// fiber in the order GetFoodMenu writes them, and 14 to 16 are the protein, fat and
        /// carbohydrate energy shares.
        /// </summary>
        private string _FoodNutritionMoning_0;
        private string _FoodNutritionLunch_0;
        private string _FoodNutritionDinner_0;
        private string _FoodNutritionSum_0;
        private string _FoodNutritionMoning_1;
        private string _FoodNutritionLunch_1;
        private string _FoodNutritionDinner_1;
        private string _FoodNutritionSum_1;
        private string _FoodNutritionMoning_2;
        private string _FoodNutritionLunch_2;
        private string _FoodNutritionDinner_2;
        private string _FoodNutritionSum_2;
        private string _FoodNutritionMoning_3;
        private string _FoodNutritionLunch_3;
        private string _FoodNutritionDinner_3;
        private string _FoodNutritionSum_3;
        private string _FoodNutritionMoning_4;
        private string _FoodNutritionLunch_4;
        private string _FoodNutritionDinner_4;
        private string _FoodNutritionSum_4;
        private string _FoodNutritionMoning_5;
        private string _FoodNutritionLunch_5;
        private string _FoodNutritionDinner_5;
        private string _FoodNutritionSum_5;
        private string _FoodNutritionMoning_6;
        private string _FoodNutritionLunch_6;
        private string _FoodNutritionDinner_6;
        private string _FoodNutritionSum_6;
        private string _FoodNutritionMoning_7;
        private string _FoodNutritionLunch_7;
        private string _FoodNutritionDinner_7;
        private string _FoodNutritionSum_7;
        private string _FoodNutritionMoning_8;
        private string _FoodNutritionLunch_8;
        private string _FoodNutritionDinner_8;
        private string _FoodNutritionSum_8;
        private string _FoodNutritionMoning_9;
        private string _FoodNutritionLunch_9;
        private string _FoodNutritionDinner_9;
        private string _FoodNutritionSum_9;
        private string _FoodNutritionMoning_10;
        private string _FoodNutritionLunch_10;
        private string _FoodNutritionDinner_10;
        private string _FoodNutritionSum_10;
        private string _FoodNutritionMoning_11;
        private string _FoodNutritionLunch_11;
        private string _FoodNutritionDinner_11;
        private string _FoodNutritionSum_11;
        private string _FoodNutritionMoning_12;
        private string _FoodNutritionLunch_12;
        private string _FoodNutritionDinner_12;
        private string _FoodNutritionSum_12;
        private string _FoodNutritionMoning_13;
        private string _FoodNutritionLunch_13;
        private string _FoodNutritionDinner_13;
        private string _FoodNutritionSum_13;
        private string _FoodNutritionMoning_14;
        private string _FoodNutritionLunch_14;
        private string _FoodNutritionDinner_14;
        private string _FoodNutritionSum_14;
        private string _FoodNutritionMoning_15;
        private string _FoodNutritionLunch_15;
        private string _FoodNutritionDinner_15;
        private string _FoodNutritionSum_15;
        private string _FoodNutritionMoning_16;
        private string _FoodNutritionLunch_16;
        private string _FoodNutritionDinner_16;
        private string _FoodNutritionSum_16;
        /// <summary>
        /// Label of the day currently shown, taken from arrDayIndex at the start of GetFoodMenu.
        /// </summary>
        private string _StrDayIndex;
        /// <summary>
        /// Images bound by the view; the constructor loads both defaults and GetCalory replaces
        /// _caloryImg according to the calorie tier.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage _pegtopImg;
        private System.Windows.Media.Imaging.BitmapImage _caloryImg;
        /// <summary>
        /// CommentTextBlock gets one of two bottom comments chosen by category pair,
        /// CommentTextBootomBlock the popup text chosen by the category code alone; both are
        /// written in Get_exerciseImageLoad.
        /// </summary>
        private string _CommentTextBlock;
        private string _CommentTextBootomBlock;
        /// <summary>
        /// Thirty lines of exercise notice text, filled in order from the '@'-separated resource
        /// that Get_exerciseImageLoad picks by sex and category.
        /// </summary>
        private string _exercise_1;
        private string _exercise_2;
        private string _exercise_3;
        private string _exercise_4;
        private string _exercise_5;
        private string _exercise_6;
        private string _exercise_7;
        private string _exercise_8;
        private string _exercise_9;
        private string _exercise_10;
        private string _exercise_11;
        private string _exercise_12;
        private string _exercise_13;
        private string _exercise_14;
        private string _exercise_15;
        private string _exercise_16;
        private string _exercise_17;
        private string _exercise_18;
        private string _exercise_19;
        private string _exercise_20;
        private string _exercise_21;
        private string _exercise_22;
        private string _exercise_23;
        private string _exercise_24;
        private string _exercise_25;
        private string _exercise_26;
        private string _exercise_27;
        private string _exercise_28;
        private string _exercise_29;
        private string _exercise_30;
        /// <summary>
        /// Exercise plan figures in five blocks of eight: within block b (0 to 4), minute_(8b+1) to
        /// minute_(8b+6) hold the six activity minutes, minute_(8b+7) the total minutes and
        /// minute_(8b+8) the total calories with a "kcal" suffix.
        /// </summary>
        private string _minute_1;
        private string _minute_2;
        private string _minute_3;
        private string _minute_4;
        private string _minute_5;
        private string _minute_6;
        private string _minute_7;
        private string _minute_8;
        private string _minute_9;
        private string _minute_10;
        private string _minute_11;
        private string _minute_12;
        private string _minute_13;
        private string _minute_14;
        private string _minute_15;
        private string _minute_16;
        private string _minute_17;
        private string _minute_18;
        private string _minute_19;
        private string _minute_20;
        private string _minute_21;
        private string _minute_22;
        private string _minute_23;
        private string _minute_24;
        private string _minute_25;
        private string _minute_26;
        private string _minute_27;
        private string _minute_28;
        private string _minute_29;
        private string _minute_30;
        private string _minute_31;
        private string _minute_32;
        private string _minute_33;
        private string _minute_34;
        private string _minute_35;
        private string _minute_36;
        private string _minute_37;
        private string _minute_38;
        private string _minute_39;
        private string _minute_40;
        #endregion
        // 日目の表示名
        private string[] arrDayIndex = new string[] { Properties.Resources.EXERCISE_FirstDay, Properties.Resources.EXERCISE_SecondDay,
            Properties.Resources.EXERCISE_ThirdDay, Properties.Resources.EXERCISE_FourthDay,Properties.Resources.EXERCISE_FifthDay,
            Properties.Resources.EXERCISE_SixthDay, Properties.Resources.EXERCISE_SeventhDay };

			/// <summary>
			/// Both start as "0" so the title getters have text before GetCalory runs; the
			/// TitleMaxPulse getter int.Parses _sMaxPulse, while _sTargetPulse is inserted as plain
			/// text.
			/// </summary>
			private string _sMaxPulse = "0";
			private string _sTargetPulse = "0";

        // デフォルトの食事メニュー（日ごとに 主食,副菜1,副菜2,牛乳,果物 の行、各行は朝3,昼3,夕3 の料理ID）
        private static readonly string[][] arrDefFoodMenu1600 = new string[][]
        {
            new string[] { "19,,,32,,,4,,", "51,,,51,,,39,48,", "99,,,,,,78,,", "106,,,106,,,,,", "110,,,,,,111,," },
            new string[] { "24,,,7,,,4,,", "49,38,,46,,,72,62,", ",,,,,,92,,", "108,,,,,,,,", "112,,,,,,109,," },
            new string[] { "21,,,10,,,4,,", ",,,51,47,,46,41,", ",,,,,,89,,", "108,,,,,,,,", "111,,,,,,111,," },
            new string[] { "31,,,4,,,4,,", ",,,49,46,,62,43,", ",,,97,,,91,,", ",,,,,,,,", "109,,,,,,111,," },
            new string[] { "26,,,34,,,4,,", "50,,,,,,54,41,62", ",,,,,,86,,", "106,,,,,,,,", "110,,,,,,111,," },
            new string[] { "4,,,30,,,4,,", "54,62,,,,,49,51,", "103,,,,,,83,,", "106,,,,,,106,,", "110,,,,,,111,," },
            new string[] { "4,,,29,,,4,,", "71,,,,,,72,,", "103,99,,,,,79,,", "106,,,,,,107,,", "111,,,,,,113,," },
        };
        /// <summary>
        /// GetDefFoodMenu picks a table by calorie: below 2000 the 1600 table, 2000 up to 2399 this
        /// 2000 table, 2400 and above the 2400 table. Every string must split on commas into at
        /// least nine parts, because GetDefFoodMenu copies exactly nine cells per row.
        /// </summary>
        private static readonly string[][] arrDefFoodMenu2000 = new string[][]
        {
            new string[] { "17,,,15,,,5,,", "66,,,51,,,70,44,46", ",,,,,,96,,", "108,,,,,,,,", "111,,,,,,110,," },
            new string[] { "26,,,8,,,5,,", ",,,46,,,62,60,", ",,,,,,91,,", "106,,,,,,,,", "111,,,,,,110,," },
            new string[] { "22,,,14,,,5,,", "56,,,49,,,51,41,", "99,,,,,,105,,", "106,,,106,,,,,", "111,,,,,,110,," },
            new string[] { "3,,,5,,,5,,", ",,,62,49,,58,,", ",,,76,,,75,102,", "106,,,,,,107,,", "113,,,,,,110,," },
            new string[] { "5,,,28,,,5,,", "72,46,,,,,57,54,", "103,,,77,,,86,,", "106,,,107,,,,,", "111,,,,,,110,," },
            new string[] { "19,,,9,,,5,,", "66,51,,46,,,59,62,", "101,,,,,,94,,", "108,,,,,,,,", "111,,,,,,110,," },
            new string[] { "5,,,30,,,5,,", "51,,,41,,,60,62,", "99,103,,,,,104,98,", "106,,,,,,106,,", "111,,,,,,110,," },
        };
        /// <summary>
        /// Holds eight day entries where the other tables hold seven; GetDefFoodMenu accepts any
        /// day index below a table's length, while the default-week loop in GetFoodMenu asks for
        /// days 0 to 6.
        /// </summary>
        private static readonly string[][] arrDefFoodMenu2400 = new string[][]
        {
            new string[] { "12,,,32,,,5,,", "66,70,,49,51,,40,51,", ",,,,,,82,,", "107,,,,,,107,,", "111,,,,,,110,," },
            new string[] { "30,,,10,,,5,,", ",,,51,,,41,46,", ",,,,,,85,,", "106,,,106,,,,,", "110,,,109,,,111,," },
            new string[] { "5,,,15,,,5,,", "41,44,,62,,,39,54,46", "103,,,,,,93,,", "106,,,106,,,106,,", "111,,,,,,110,," },
            new string[] { "5,,,14,,,5,,", "51,,,49,,,45,72,", "99,73,,,,,87,,", "106,,,106,,,106,,", "109,,,110,,,111,," },
            new string[] { "5,,,35,,,5,,", "54,62,,,,,39,59,69", "103,102,,,,,97,,", "106,,,,,,106,,", "111,,,,,,110,," },
            new string[] { "5,,,32,,,5,,", "55,62,,71,51,,66,46,", "89,,,,,,78,98,", "106,,,106,,,107,,", "111,,,110,,,113,," },
            new string[] { "30,,,5,,,5,,", ",,,66,51,,54,45,57", "98,,,76,,,86,,", ",,,106,,,107,,", "111,,,112,,,113,," },
            new string[] { "19,,,32,,,5,,", "51,,,38,49,,57,39,", "99,,,,,,92,102,", "106,,,108,,,,,", "110,,,,,,110,," },
        };

        /// <summary>
        /// Prepares the two pick lists and the default images; no Analysis exists yet, so calorie,
        /// menu and exercise texts stay null until Analysis or AnalysisSet is assigned.
        /// </summary>
        public FoodJapanViewModel()
        {
            // Only each activity class's strText is kept, in list order, to feed the
            // ActivityStatus list.
            List<ManagerCommon.ActivityClass> sbActcls = ManagerCommon.GetActivityClassList();
            for (int i = 0; i < sbActcls.Count; i++)
            {
                _ActivityStatus.Add(sbActcls[i].strText);
            }
            // Replaces the list created at the field's declaration; callers holding the old
            // instance would not see the new items.
            _OneWeekControl = ManagerCommon.GetOneWeekControlList();
						// Pack URIs load images compiled into the application's resources; the
						// calorie chart starts at the 1600 tier, the same image GetCalory picks
						// for an intake below 2000.
						_pegtopImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/PegTop.png"));
						_caloryImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/FOOD_CALORY_JP_1600.png"));
        }
        /// <summary>
        /// Assigning a record recalculates the screen only when there was none before or its member
        /// ID or standard date differs, so reassigning the same record does nothing. The value must
        /// be non-null, since its MEMBERID is read here or SetCardVisibiliry dereferences it.
        /// </summary>
        public Analysis Analysis
        {
            get { return _analysis; }
            set
            {
                // The null test on the previous record runs first, so the first assignment never
                // reads _analysis.MEMBERID from a null record.
                if (_analysis == null || _analysis.MEMBERID != value.MEMBERID || _analysis.STDDATE != value.STDDATE)
                {
                    _analysis = value;
                    // Only a changed record reaches SetCardVisibiliry, which for "kr" and "jp"
                    // runs the whole GetCalory chain, including its REST calls.
                    SetCardVisibiliry();
                }
            }
        }
        /// <summary>
        /// Write-only counterpart that always replaces the record and reruns SetCardVisibiliry,
        /// even for the same member and date, so a caller can force a full recalculation of an
        /// unchanged record.
        /// </summary>
        public Analysis AnalysisSet
        {
            set
            {
                _analysis = value;
                SetCardVisibiliry();
            }
        }
        // 表示切り替え
        private void SetCardVisibiliry()
        {
            // The code comes from Braledor.Util.Common.LanguageCodeFromApVersion using the
            // measuring machine's ApVersion and the LanguageTag setting, and is lower-cased so
            // "KR" and "kr" match alike. _analysis.Machine must be present, as it is dereferenced
            // here.
            string strSex = Braledor.Util.Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag).ToLower();
            // Korean records show the three Korea cards and hide the four Japan cards; GetCalory
            // still runs in full, so the Japanese menu and exercise properties are recalculated
            // here as well.
            if (strSex.Equals("kr") == true)
            {
                VisibilityCardJapanFoodPegTop = Visibility.Collapsed;
                VisibilityCardJapanFoodCalory = Visibility.Collapsed;
                VisibilityCardJapanFoodList = Visibility.Collapsed;
                VisibilityCardJapanExercise = Visibility.Collapsed;
                VisibilityCardKoreaFoodCalory = Visibility.Visible;
                VisibilityCardKoreaFoodList = Visibility.Visible;
                VisibilityCardKoreaExercise = Visibility.Visible;
                GetCalory();
            }
            else if (strSex.Equals("jp") == true)
            {
                // Japanese records show the four Japan cards, including the PegTop card that has
                // no Korean counterpart, and hide the three Korea cards.
                VisibilityCardJapanFoodPegTop = Visibility.Visible;
                VisibilityCardJapanFoodCalory = Visibility.Visible;
                VisibilityCardJapanFoodList = Visibility.Visible;
                VisibilityCardJapanExercise = Visibility.Visible;
                VisibilityCardKoreaFoodCalory = Visibility.Collapsed;
                VisibilityCardKoreaFoodList = Visibility.Collapsed;
                VisibilityCardKoreaExercise = Visibility.Collapsed;
                GetCalory();
            }
            else
            {
            // Any other language code hides every card and skips GetCalory, so the calorie, menu
            // and exercise properties keep whatever the previous record left in them.
            VisibilityCardJapanFoodPegTop = Visibility.Collapsed;
            VisibilityCardJapanFoodCalory = Visibility.Collapsed;
            VisibilityCardJapanFoodList = Visibility.Collapsed;
            VisibilityCardJapanExercise = Visibility.Collapsed;
            VisibilityCardKoreaFoodCalory = Visibility.Collapsed;
            VisibilityCardKoreaFoodList = Visibility.Collapsed;
            VisibilityCardKoreaExercise = Visibility.Collapsed;
            }
        }
        // 日本食　
        public Visibility VisibilityCardJapanFoodPegTop
        {
            get { return _visibilityCardJapanFoodPegTop; }
            // The setter is private and raises PropertyChanged only on a real change, so
            // SetCardVisibiliry can assign all seven cards on every run without redundant
            // notifications; the other six card properties follow the same pattern.
            private set
            {
                if (_visibilityCardJapanFoodPegTop != value)
                {
                    _visibilityCardJapanFoodPegTop = value;
                    RaisePropertyChanged("VisibilityCardJapanFoodPegTop");
                }
            }
        }
        // カロリーリコメンド
        public Visibility VisibilityCardJapanFoodCalory
        {
            // Japan calorie card; visible only for the "jp" code, alongside the PegTop, list and
            // exercise cards.
            get { return _visibilityCardJapanFoodCalory; }
            private set
            {
                if (_visibilityCardJapanFoodCalory != value)
                {
                    _visibilityCardJapanFoodCalory = value;
                    RaisePropertyChanged("VisibilityCardJapanFoodCalory");
                }
            }
        }
        // リコメンドメニュー
        public Visibility VisibilityCardJapanFoodList
        {
            // Japan menu list card, bound next to the m_, l_ and d_ slot properties that
            // GetFoodMenu fills.
            get { return _visibilityCardJapanFoodList; }
            private set
            {
                if (_visibilityCardJapanFoodList != value)
                {
                    _visibilityCardJapanFoodList = value;
                    RaisePropertyChanged("VisibilityCardJapanFoodList");
                }
            }
        }
        // 運動指導
        public Visibility VisibilityCardJapanExercise
        {
            // Japan exercise card, showing the notice lines and minute blocks written by
            // Get_exerciseImageLoad.
            get { return _visibilityCardJapanExercise; }
            private set
            {
                if (_visibilityCardJapanExercise != value)
                {
                    _visibilityCardJapanExercise = value;
                    RaisePropertyChanged("VisibilityCardJapanExercise");
                }
            }
        }
        // カロリーリコメンド
        public Visibility VisibilityCardKoreaFoodCalory
        {
            // Korea calorie card; together with the Korea list and exercise cards it is shown only
            // for the "kr" code and hidden for every other code.
            get { return _visibilityCardKoreaFoodCalory; }
            private set
            {
                if (_visibilityCardKoreaFoodCalory != value)
                {
                    _visibilityCardKoreaFoodCalory = value;
                    RaisePropertyChanged("VisibilityCardKoreaFoodCalory");
                }
            }
        }
        // リコメンドメニュー
        public Visibility VisibilityCardKoreaFoodList
        {
            // Korea menu list card; hidden for "jp" and for unknown codes.
            get { return _visibilityCardKoreaFoodList; }
            private set
            {
                if (_visibilityCardKoreaFoodList != value)
                {
                    _visibilityCardKoreaFoodList = value;
                    RaisePropertyChanged("VisibilityCardKoreaFoodList");
                }
            }
        }
        // 運動指導
        public Visibility VisibilityCardKoreaExercise
        {
            // Korea exercise card; hidden for "jp" and for unknown codes.
            get { return _visibilityCardKoreaExercise; }
            private set
            {
                if (_visibilityCardKoreaExercise != value)
                {
                    _visibilityCardKoreaExercise = value;
                    RaisePropertyChanged("VisibilityCardKoreaExercise");
                }
            }
        }
        #region WPF/Binding用プロパティ
        /// <summary>
        /// Plain pass-through properties: each setter stores the text as given and always raises
        /// PropertyChanged, even for an unchanged value; GetCalory fills them from CalorySubModel.
        /// </summary>
        public string OneDayControl        // 1日が単位
        {
            get { return _sOneDayControl; }
            set
            {
                _sOneDayControl = value;
                RaisePropertyChanged("OneDayControl");
            }
        }
        /// <summary>
        /// Target calorie text copied unchanged from CalorySubModel's sTargetCalory on each
        /// GetCalory run.
        /// </summary>
        public string TargetCalory
        {
            get { return _sTargetCalory; }
            set
            {
                _sTargetCalory = value;
                RaisePropertyChanged("TargetCalory");
            }
        }
        public string ExerciseControl
        {
            get { return _sExerciseControl; }
            set
            {
                _sExerciseControl = value;
                RaisePropertyChanged("ExerciseControl");
            }
        }
        /// <summary>
        /// Shares its backing field with the TitleExercisePrescriptionCalory setter, and
        /// Get_exerciseImageLoad puts this text into the %CALORY% slot of the bottom comment, so it
        /// must be set before that method runs.
        /// </summary>
        public string ExercisePrescriptionCalory
        {
            get { return _sExercisePrescriptionCalory; }
            set
            {
                _sExercisePrescriptionCalory = value;
                RaisePropertyChanged("ExercisePrescriptionCalory");
            }
        }
        /// <summary>
        /// Eat control text; the related integer _nEatPrescriptionCalory, not this text, decides
        /// the chart image and the default menu tier.
        /// </summary>
        public string EatControl
        {
            get { return _sEatControl; }
            set
            {
                _sEatControl = value;
                RaisePropertyChanged("EatControl");
            }
        }
        public string EatPrescriptionCalory
        {
            get { return _sEatPrescriptionCalory; }
            set
            {
                _sEatPrescriptionCalory = value;
                RaisePropertyChanged("EatPrescriptionCalory");
            }
        }
        /// <summary>
        /// Read from settings on every get and never announced through PropertyChanged, so a bound
        /// view shows a unit change only when the binding is evaluated again; a Unit of 1 gives the
        /// pound bracket text, any other value the kilogram text.
        /// </summary>
        public string UnitKgLb
        {
            get
            {
                if (Properties.Settings.Default.Unit == 1)
                {
                    return Braledor.Manager.Properties.Resources.BracketLb;
                }
                else
                {
                    return Braledor.Manager.Properties.Resources.BracketKg;
                }
            }
        }
        /// <summary>
        /// Target weight text copied from CalorySubModel; the number shown beside it in the view
        /// depends on UnitKgLb for its unit label.
        /// </summary>
        public string TargetWeight
        {
            get { return _sTargetWeight; }
            set
            {
                _sTargetWeight = value;
                RaisePropertyChanged("TargetWeight");
            }
        }
        /// <summary>
        /// Read-only view of the list built in the constructor; it is a plain List, so items added
        /// after binding would not notify the view.
        /// </summary>
        public List<string> ActivityStatus
        {
            get { return _ActivityStatus; }
        }
        /// <summary>
        /// Control period text; the integer _nControlPeriod is copied alongside it in GetCalory.
        /// </summary>
        public string ControlPeriod
        {
            get { return _sControlPeriod; }
            set
            {
                _sControlPeriod = value;
                RaisePropertyChanged("ControlPeriod");
            }
        }
        /// <summary>
        /// Read-only view of _OneWeekControl as it stands after the constructor replaced it.
        /// </summary>
        public List<string> OneWeekControl
        {
            get { return _OneWeekControl; }
        }
        /// <summary>
        /// Set by GetCalory from _analysis.Weight.Value with exactly one decimal place.
        /// </summary>
        public string Weight        // 現在の体重
        {
            get { return _sWeight; }
            set
            {
                _sWeight = value;
                RaisePropertyChanged("Weight");
            }
        }
        /// <summary>
        /// Set by GetCalory from _analysis.BodyFatMass.Value in the same one-decimal format as
        /// Weight.
        /// </summary>
        public string BodyFatMass        // 現在の体脂肪量
        {
            get { return _sBodyFatMass; }
            set
            {
                _sBodyFatMass = value;
                RaisePropertyChanged("BodyFatMass");
            }
        }
        /// <summary>
        /// Set by GetCalory from _analysis.MuscleMass.Value in the same one-decimal format as
        /// Weight.
        /// </summary>
        public string MuscleMass        //現在の筋肉量
        {
            get { return _sMuscleMass; }
            set
            {
                _sMuscleMass = value;
                RaisePropertyChanged("MuscleMass");
            }
        }
        /// <summary>
        /// Weight, fat and muscle guide texts are copied as given from CalorySubModel; no
        /// formatting is applied here.
        /// </summary>
        public string WeightControl        // 体重のコントロールガイド
        {
            get { return _sWeightControl; }
            set
            {
                _sWeightControl = value;
                RaisePropertyChanged("WeightControl");
            }
        }
        public string BodyFatMassControl      // 体脂肪のコントロールガイド
        {
            get { return _sBodyFatMassControl; }
            set
            {
                _sBodyFatMassControl = value;
                RaisePropertyChanged("BodyFatMassControl");
            }
        }
        public string MuscleMassControl        // 筋肉のコントロールガイド
        {
            get { return _sMuscleMassControl; }
            set
            {
                _sMuscleMassControl = value;
                RaisePropertyChanged("MuscleMassControl");
            }
        }
        /// <summary>
        /// Basal metabolic rate text copied from CalorySubModel on each GetCalory run.
        /// </summary>
        public string BasalMetabolicRate        // 基礎代謝
        {
            get { return _sBasalMetabolicRate; }
            set
            {
                _sBasalMetabolicRate = value;
                RaisePropertyChanged("BasalMetabolicRate");
            }
        }
        // そのまま摂取するカロリー
        public string Calory
        {
            // Backed by the int _nCalory rather than a string, so the number GetCalory stores here
            // also drives the chart-image fallback and the default menu tier.
            get { return _nCalory.ToString(); }
            set
            {
                // The text must parse as an int, or int.Parse throws and _nCalory keeps its old
                // value; the getter returns the plain number text, so "1800" round-trips while
                // "1,800" throws.
                _nCalory = int.Parse(value);
                RaisePropertyChanged("Calory");
            }
        }
        /// <summary>
        /// Title and comment texts for the control guide, copied from CalorySubModel in GetCalory.
        /// </summary>
        public string ControlTitle
        {
            get { return _sControlTitle; }
            set
            {
                _sControlTitle = value;
                RaisePropertyChanged("ControlTitle");
            }
        }
        public string ControlComment
        {
            get { return _sControlComment; }
            set
            {
                _sControlComment = value;
                RaisePropertyChanged("ControlComment");
            }
        }
        /// <summary>
        /// Exposes the eat prescription value as an int; GetCalory writes _nEatPrescriptionCalory
        /// directly, so a recalculation does not raise this property's notification.
        /// </summary>
        public int nEatPrescriptionCalory
        {
            get { return _nEatPrescriptionCalory; }
            set
            {
                _nEatPrescriptionCalory = value;
                RaisePropertyChanged("nEatPrescriptionCalory");
            }
        }
        #endregion
        /// <summary>
        /// Central recalculation for the current _analysis: copies CalorySubModel's results,
        /// formats body figures, chooses the calorie chart, reloads the remembered day's menu, sets
        /// the pulse titles and rebuilds the exercise plan. _analysis must be set, since every step
        /// reads it, and the steps run in this order because later ones read values the earlier
        /// ones store.
        /// </summary>
        public void GetCalory()
        {
            CaloryModel = new CalorySubModel(_analysis);
            // Integer values go straight into backing fields without notifications; they feed the
            // image, menu and exercise steps below rather than the view.
            _nOneDayControl = CaloryModel.nOneDayControl;
            _nTargetCalory = CaloryModel.nTargetCalory;
            _nExerciseControl = CaloryModel.nExerciseControl;
            _nExercisePrescriptionCalory = CaloryModel.nExercisePrescriptionCalory;
            _nEatControl = CaloryModel.nEatControl;
            _nEatPrescriptionCalory = CaloryModel.nEatPrescriptionCalory;
            _nControlPeriod = CaloryModel.nControlPeriod;
            // Calory goes through its property, so the int is turned into text here and parsed
            // back into _nCalory by the setter.
            Calory = CaloryModel.nCalory.ToString();
            OneDayControl = CaloryModel.sOneDayControl;
            TargetCalory = CaloryModel.sTargetCalory;
            ExerciseControl = CaloryModel.sExerciseControl;
            ExercisePrescriptionCalory = CaloryModel.sExercisePrescriptionCalory;
            EatControl = CaloryModel.sEatControl;
            EatPrescriptionCalory = CaloryModel.sEatPrescriptionCalory;
            TargetWeight = CaloryModel.sTargetWeight;
            ControlPeriod = CaloryModel.sControlPeriod;
            WeightControl = CaloryModel.sWeightControl;
            BodyFatMassControl = CaloryModel.sBodyFatMassControl;
            MuscleMassControl = CaloryModel.sMuscleMassControl;
            BasalMetabolicRate = CaloryModel.sBasalMetabolicRate;
            ControlTitle = CaloryModel.sControlTitle;
            ControlComment = CaloryModel.sControlComment;
            // Category code later passed to Get_exerciseImageLoad to pick the notice text,
            // comments and plan coefficients.
            _nControlGuideCalc = CaloryModel.nControlGuideCalc;
            // Body figures use one decimal place with the "##0.0" pattern, e.g. a weight of 65.24
            // shows as "65.2" and 7 shows as "7.0".
            Weight = string.Format("{0:##0.0}", _analysis.Weight.Value);
            BodyFatMass = string.Format("{0:##0.0}", _analysis.BodyFatMass.Value);
            MuscleMass = string.Format("{0:##0.0}", _analysis.MuscleMass.Value);
            // The chart tier follows the eat prescription when it is positive, otherwise _nCalory;
            // below 2000 gives the 1600 chart, below 2400 the 2000 chart, else the 2400 chart.
            // Example: prescription 0 with intake 2100 gives the 2000 chart, while prescription
            // 2450 gives the 2400 chart whatever the intake. GetEatCaloryType and GetDefFoodMenu
            // use the same cut points.
            if (_nEatPrescriptionCalory > 0)
            {
                if (_nEatPrescriptionCalory < 2000)
                {
                    CaloryImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/FOOD_CALORY_JP_1600.png"));
                }
                else if (_nEatPrescriptionCalory < 2400)
                {
                    CaloryImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/FOOD_CALORY_JP_2000.png"));
                }
                else
                {
                    CaloryImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/FOOD_CALORY_JP_2400.png"));
                }
            }
            else
            {
                if (_nCalory < 2000)
                {
                    CaloryImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/FOOD_CALORY_JP_1600.png"));
                }
                else if (_nCalory < 2400)
                {
                    CaloryImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/FOOD_CALORY_JP_2000.png"));
                }
                else
                {
                    CaloryImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/FOOD_CALORY_JP_2400.png"));
                }
            }
            // Reloads the menu for the day last shown, so changing records keeps the viewer on the
            // same day; it must follow the calorie copy because a missing week is seeded from
            // _nEatPrescriptionCalory or _nCalory.
            GetFoodMenu(_nPrevDayIndex);

						// Assigns the shared backing text back to itself, which only raises this
						// title's notification; the title's getter formats
						// _nExercisePrescriptionCalory rather than this text.
						TitleExercisePrescriptionCalory = _sExercisePrescriptionCalory;
						// Maximum pulse is 220 minus the age, e.g. 180 at age 40.
						TitleMaxPulse = (220 - _analysis.Age).ToString();
						// Target pulse runs from 60% to 75% of that maximum, each end truncated by
						// its int cast: age 35 gives 185 × 0.6 = 111 and 185 × 0.75 = 138.75 →
						// 138, so "111~138".
						TitleTargetPulse = (((int)((220 - _analysis.Age) * 0.6f)).ToString() + "~" + ((int)((220 - _analysis.Age) * 0.75f)).ToString());

            // Runs last because it reads _sExercisePrescriptionCalory and
            // _nExercisePrescriptionCalory, both set above, and _analysis's weight and member sex.
            Get_exerciseImageLoad(_nControlGuideCalc);
        }

        // 摂取カロリーの区分を取得
        public int GetEatCaloryType(int nEatPrescriptionCalory, int nCalory)
        {
            // Starts at tier 1. Examples: (0, 2100) falls back to nCalory and returns 2; (1999,
            // 3000) uses the prescription and returns 1; (2400, 0) returns 3.
            int index =1;
            // A positive prescription decides the tier; zero or a negative value falls back to
            // nCalory, matching the chart-image choice in GetCalory.
            if (nEatPrescriptionCalory > 0)
            {
                if (nEatPrescriptionCalory < 2000)
                {
                    index = 1;
                }
                else if (nEatPrescriptionCalory < 2400)
                {
                    index = 2;
                }
                else
                {
                    index = 3;
                }
            }
            else
            {
                if (nCalory < 2000)
                {
                    index = 1;
                }
                else if (nCalory < 2400)
                {
                    index = 2;
                }
                else
                {
                    index = 3;
                }
            }
            return index;
        }
        // 食事メニューの文字列を料理IDの配列に変換する
        public string[,] GetFoodMenuToStrFoodMenu(FoodMenu foodMenu)
        {
            // The grid is pre-filled with empty strings, so column 9 and any slot the menu text
            // leaves out read as "" rather than null, which the empty checks in GetFoodMenu rely
            // on.
            string[,] strFoodMenu = new string[5, 10];
            for (int i = 0; i < strFoodMenu.GetLength(0); i++)
            {
                for (int j = 0; j < strFoodMenu.GetLength(1); j++)
                {
                    strFoodMenu[i, j] = string.Empty;
                }
            }
            // Rows follow the grid order staple, side dish 1, side dish 2, milk, fruit and columns
            // the meals morning, lunch, dinner; every field must be non-null, because Split is
            // called on each one.
            string[,] strMenuText = new string[,]
            {
                { foodMenu.m_Staple, foodMenu.l_Staple, foodMenu.d_Staple },
                { foodMenu.m_SideDish1, foodMenu.l_SideDish1, foodMenu.d_SideDish1 },
                { foodMenu.m_SideDish2, foodMenu.l_SideDish2, foodMenu.d_SideDish2 },
                { foodMenu.m_Milk, foodMenu.l_Milk, foodMenu.d_Milk },
                { foodMenu.m_Fruit, foodMenu.l_Fruit, foodMenu.d_Fruit },
            };
            for (int i = 0; i < 5; i++)
            {
                for (int nMeal = 0; nMeal < 3; nMeal++)
                {
                    // Each field is a comma list of up to three dish IDs placed at columns nMeal *
                    // 3 + k. Example: lunch (nMeal 1) side dish 1 "38,44" fills [1,3] = "38" and
                    // [1,4] = "44" and leaves [1,5] empty; IDs past the third are ignored.
                    string[] strIds = strMenuText[i, nMeal].Split(',');
                    for (int k = 0; k < 3 && k < strIds.Length; k++)
                    {
                        strFoodMenu[i, nMeal * 3 + k] = strIds[k];
                    }
                }
            }
            return strFoodMenu;
        }
        // 摂取カロリーと日付からデフォルトの食事メニューを取得する
        private string[,] GetDefFoodMenu(int nEatPrescriptionCaloryTemp, int nDate)
        {
            // Returned untouched, full of nulls rather than empty strings, when nDate is outside
            // the chosen table.
            string[,] strFoodMenu = new string[5, 10];
            string[][] arrDefFoodMenu;
            // Same cut points as the chart image: 1999 picks the 1600 table, 2000 and 2399 the
            // 2000 table, 2400 and above the 2400 table.
            if (nEatPrescriptionCaloryTemp < 2000)
            {
                arrDefFoodMenu = arrDefFoodMenu1600;
            }
            else if (nEatPrescriptionCaloryTemp < 2400)
            {
                arrDefFoodMenu = arrDefFoodMenu2000;
            }
            else
            {
                arrDefFoodMenu = arrDefFoodMenu2400;
            }
            // Days run from 0 up to the table's length minus one: 0 to 6 for the 1600 and 2000
            // tables and 0 to 7 for the 2400 table.
            if (nDate < 0 || nDate >= arrDefFoodMenu.Length)
            {
                return strFoodMenu;
            }
            for (int i = 0; i < 5; i++)
            {
                // Each row string splits into nine IDs, three per meal. Example: "19,,,32,,,4,,"
                // gives [i,0] = "19", [i,3] = "32", [i,6] = "4" and "" in the other six; column 9
                // is never set here and stays null.
                string[] strIds = arrDefFoodMenu[nDate][i].Split(',');
                for (int j = 0; j < 9; j++)
                {
                    strFoodMenu[i, j] = strIds[j];
                }
            }
            return strFoodMenu;
        }
        // 指定日の食事メニューを取得する
        public void GetFoodMenu(int nDayIndex)
        {
            // Loads, seeds if needed, and totals the menu for one day of the current record. The
            // REST client is taken from the running App instance, so Application.Current must be
            // the Braledor App; every service call below goes through it.
            BraledorApi BraledorRestClient = ((App)Application.Current).BraledorRestClient;
            // Day 0 is fetched only as a presence check: no day-0 menu for this member and date is
            // taken to mean no week is stored, and a default week is saved before the requested
            // day is read.
            FoodMenu FoodMenuresult = BraledorRestClient.Food.GetFoodMenu(_analysis.MEMBERID, _analysis.STDDATE, 0);
            // 食事メニュー名 表示
            StrDayIndex = arrDayIndex[nDayIndex];
            // Remembered before the missing-menu check below, so even a day with no stored menu
            // becomes the one GetCalory reopens next time.
            _nPrevDayIndex = nDayIndex;
            // 食事メニューも料理表から取る。データがない場合、新規で保存する
            if (FoodMenuresult == null)
            {
                List<FoodMenu> TmpFoodMenuList = new List<FoodMenu>();
                int nEatPrescriptionCaloryTemp = 0;
                // The default tier uses the eat prescription unless it is exactly zero, then the
                // plain intake; e.g. prescription 0 and intake 2300 seed the week from the 2000
                // table.
                if (_nEatPrescriptionCalory == 0)
                {
                    nEatPrescriptionCaloryTemp = _nCalory;
                }
                else
                {
                    nEatPrescriptionCaloryTemp = _nEatPrescriptionCalory;
                }
                // デフォルトの食事メニューを取得
                for (int d = 0; d < 7; d++) {
                    string[,] strFoodMenuTemp = GetDefFoodMenu(nEatPrescriptionCaloryTemp, d);
                    TmpFoodMenuList.Add(new FoodMenu()
                    {
                        F_MemberId = _analysis.MEMBERID,
                        F_StdDate = _analysis.STDDATE,
                        F_DayIndex = d,
                        m_Staple = strFoodMenuTemp[0, 0] + "," + strFoodMenuTemp[0, 1] + "," + strFoodMenuTemp[0, 2],
                        m_SideDish1 = strFoodMenuTemp[1, 0] + "," + strFoodMenuTemp[1, 1] + "," + strFoodMenuTemp[1, 2],
                        m_SideDish2 = strFoodMenuTemp[2, 0] + "," + strFoodMenuTemp[2, 1] + "," + strFoodMenuTemp[2, 2],
                        m_Milk = strFoodMenuTemp[3, 0] + "," + strFoodMenuTemp[3, 1] + "," + strFoodMenuTemp[3, 2],
                        m_Fruit = strFoodMenuTemp[4, 0] + "," + strFoodMenuTemp[4, 1] + "," + strFoodMenuTemp[4, 2],

                        l_Staple = strFoodMenuTemp[0, 3] + "," + strFoodMenuTemp[0, 4] + "," + strFoodMenuTemp[0, 5],
                        l_SideDish1 = strFoodMenuTemp[1, 3] + "," + strFoodMenuTemp[1, 4] + "," + strFoodMenuTemp[1, 5],
                        l_SideDish2 = strFoodMenuTemp[2, 3] + "," + strFoodMenuTemp[2, 4] + "," + strFoodMenuTemp[2, 5],
                        l_Milk = strFoodMenuTemp[3, 3] + "," + strFoodMenuTemp[3, 4] + "," + strFoodMenuTemp[3, 5],
                        l_Fruit = strFoodMenuTemp[4, 3] + "," + strFoodMenuTemp[4, 4] + "," + strFoodMenuTemp[4, 5],

                        d_Staple = strFoodMenuTemp[0, 6] + "," + strFoodMenuTemp[0, 7] + "," + strFoodMenuTemp[0, 8],
                        d_SideDish1 = strFoodMenuTemp[1, 6] + "," + strFoodMenuTemp[1, 7] + "," + strFoodMenuTemp[1, 8],
                        d_SideDish2 = strFoodMenuTemp[2, 6] + "," + strFoodMenuTemp[2, 7] + "," + strFoodMenuTemp[2, 8],
                        d_Milk = strFoodMenuTemp[3, 6] + "," + strFoodMenuTemp[3, 7] + "," + strFoodMenuTemp[3, 8],
                        d_Fruit = strFoodMenuTemp[4, 6] + "," + strFoodMenuTemp[4, 7] + "," + strFoodMenuTemp[4, 8],
                        F_Comment = string.Empty,
                    });
                }
                // The whole week is saved in one call; the requested day is then read back from
                // the service rather than taken from this in-memory list.
                BraledorRestClient.Food.SaveDefFoodMenuList(TmpFoodMenuList);
            }
            // If the service still has no menu for this day the method returns early, leaving the
            // previous day's names and nutrient figures on screen while StrDayIndex already names
            // the new day.
            FoodMenu TmpFoodMenu = BraledorRestClient.Food.GetFoodMenu(_analysis.MEMBERID, _analysis.STDDATE, nDayIndex);
            if (TmpFoodMenu == null)
            {
                return;
            }
            // Parses the stored text into the 5×10 ID grid; the name grid is then cleared so slots
            // whose ID has no catalogue match show empty instead of a stale name.
            strFoodMenuIndex = GetFoodMenuToStrFoodMenu(TmpFoodMenu);

            for (int i = 0; i < strFoodMenuName.GetLength(0); i++)
            {
                for (int j = 0; j < strFoodMenuName.GetLength(1); j++)
                {
                    strFoodMenuName[i, j] = string.Empty;
                }
            }
            // 食材料カロリー一覧
            List<FoodList> sbFoodListCals = BraledorRestClient.Food.GetFoodTotalList();
            // Four fresh accumulators replace the previous day's: 0 morning, 1 lunch, 2 dinner and
            // 3 the whole day, each starting from FoodNutrition's initial values.
            typeFoodNutrition.Clear();
            typeFoodNutrition.Add(new FoodNutrition());
            typeFoodNutrition.Add(new FoodNutrition());
            typeFoodNutrition.Add(new FoodNutrition());
            typeFoodNutrition.Add(new FoodNutrition());
            //カロリーの計算
            for (int i = 0; i < 5; i++)
            {
                // k stays 1, so all nine meal columns are visited; both branches compute the meal
                // as j / 3, giving 0 for columns 0–2, 1 for 3–5 and 2 for 6–8, and column 9 is
                // never read.
                int k = 1;
                for (int j = 0; j < 9; j += k)
                {
                    int nDataType = 0;
                    if (k == 3)
                    {
                        nDataType = (int)(j / 3);
                    }
                    else
                    {
                        nDataType = (int)(j / 3);
                    }
                    // Linear search of the catalogue for each slot. A non-empty slot must hold
                    // numeric text, since long.Parse throws otherwise; each match adds the food's
                    // nutrients once to its meal and once to the day total in entry 3.
                    for (int n = 0; n < sbFoodListCals.Count; n++)
                    {
                        // The empty test comes first, so unfilled slots are skipped without
                        // reaching long.Parse.
                        if (strFoodMenuIndex[i, j] != "" && long.Parse(strFoodMenuIndex[i, j]) == sbFoodListCals[n].Id)
                        {
                            typeFoodNutrition[nDataType].intCalory += (int)sbFoodListCals[n].Calory;
                            typeFoodNutrition[nDataType].sngProtein += (float)sbFoodListCals[n].Protein;
                            typeFoodNutrition[nDataType].sngFat += (float)sbFoodListCals[n].Fat;
                            typeFoodNutrition[nDataType].sngCarbohydrate += (float)sbFoodListCals[n].Carbohydrate;
                            typeFoodNutrition[nDataType].sngCholesterol += (float)sbFoodListCals[n].Cholesterol;
                            typeFoodNutrition[nDataType].sngCalcium += (float)sbFoodListCals[n].Calcium;
                            typeFoodNutrition[nDataType].sngIron += (float)sbFoodListCals[n].Iron;
                            typeFoodNutrition[nDataType].sngKalium += (float)sbFoodListCals[n].Kalium;
                            typeFoodNutrition[nDataType].sngVitaminsA += (float)sbFoodListCals[n].VitaminsA;
                            typeFoodNutrition[nDataType].sngVitaminsB1 += (float)sbFoodListCals[n].VitaminsB1;
                            typeFoodNutrition[nDataType].sngVitaminsB2 += (float)sbFoodListCals[n].VitaminsB2;
                            typeFoodNutrition[nDataType].sngVitaminsC += (float)sbFoodListCals[n].VitaminsC;
                            typeFoodNutrition[nDataType].sngSalt += (float)sbFoodListCals[n].Salt;
                            typeFoodNutrition[nDataType].sngVegetableFiber += (float)sbFoodListCals[n].VegetableFiber;

                            typeFoodNutrition[3].intCalory += (int)sbFoodListCals[n].Calory;
                            typeFoodNutrition[3].sngProtein += (float)sbFoodListCals[n].Protein;
                            typeFoodNutrition[3].sngFat += (float)sbFoodListCals[n].Fat;
                            typeFoodNutrition[3].sngCarbohydrate += (float)sbFoodListCals[n].Carbohydrate;
                            typeFoodNutrition[3].sngCholesterol += (float)sbFoodListCals[n].Cholesterol;
                            typeFoodNutrition[3].sngCalcium += (float)sbFoodListCals[n].Calcium;
                            typeFoodNutrition[3].sngIron += (float)sbFoodListCals[n].Iron;
                            typeFoodNutrition[3].sngKalium += (float)sbFoodListCals[n].Kalium;
                            typeFoodNutrition[3].sngVitaminsA += (float)sbFoodListCals[n].VitaminsA;
                            typeFoodNutrition[3].sngVitaminsB1 += (float)sbFoodListCals[n].VitaminsB1; ;
                            typeFoodNutrition[3].sngVitaminsB2 += (float)sbFoodListCals[n].VitaminsB2;
                            typeFoodNutrition[3].sngVitaminsC += (float)sbFoodListCals[n].VitaminsC;
                            typeFoodNutrition[3].sngSalt += (float)sbFoodListCals[n].Salt;
                            typeFoodNutrition[3].sngVegetableFiber += (float)sbFoodListCals[n].VegetableFiber;
                            // Setting n past Count ends the search, so when the catalogue lists
                            // the same ID twice only its first entry is counted.
                            n = sbFoodListCals.Count + 1;
                        }
                    }
                }
            }
            // Energy shares use 4 kcal per gram for protein and carbohydrate and 9 for fat,
            // truncated to whole percent. Example: 400 kcal with 20 g protein, 10 g fat and 60 g
            // carbohydrate gives 80/400 → 20, 90/400 → 22.5 → 22, and 240/400 → 60. A meal with
            // zero calories gets 0 for all three, so no division by zero occurs.
            for (int Count = 0; Count < 4; Count++)
            {
                if (typeFoodNutrition[Count].intCalory > 0)
                {
                    typeFoodNutrition[Count].sngSumProtein = (int)((typeFoodNutrition[Count].sngProtein * 4) / typeFoodNutrition[Count].intCalory * 100);
                    typeFoodNutrition[Count].sngSumFat = (int)((typeFoodNutrition[Count].sngFat * 9) / typeFoodNutrition[Count].intCalory * 100);
                    typeFoodNutrition[Count].sngSumCarbohydrate = (int)((typeFoodNutrition[Count].sngCarbohydrate * 4) / typeFoodNutrition[Count].intCalory * 100);
                }
                else
                {
                    typeFoodNutrition[Count].sngSumProtein = 0;
                    typeFoodNutrition[Count].sngSumFat = 0;
                    typeFoodNutrition[Count].sngSumCarbohydrate = 0;
                }
            }
            // Serving counts are summed over the whole day, not per meal, and end up in column 9
            // of the name grid.
            float sngTotalStaple, sngTotalSideDish1, sngTotalSideDish2, sngTotalMilk, sngTotalFruit;
            sngTotalStaple = 0;
            sngTotalSideDish1 = 0;
            sngTotalSideDish2 = 0;
            sngTotalMilk = 0;
            sngTotalFruit = 0;
            // Same nine-column walk as the nutrient pass; this second pass fills the dish names
            // and the day's serving totals.
            for (int i = 0; i < 5; i++)
            {
                int k = 1;
                for (int j = 0; j < 9; j += k)
                {
                    for (int n = 0; n < sbFoodListCals.Count; n++)
                    {
                        // Matches by comparing the slot text with the catalogue ID's text, so an
                        // empty slot never matches; a matched food adds all five of its serving
                        // values to the five totals, whichever row the dish sits in.
                        if (strFoodMenuIndex[i, j] == sbFoodListCals[n].Id.ToString())
                        {
                            strFoodMenuName[i, j] = sbFoodListCals[n].FoodName;
                            sngTotalStaple += (float)sbFoodListCals[n].Staple;
                            sngTotalSideDish1 += (float)sbFoodListCals[n].SideDish1;
                            sngTotalSideDish2 += (float)sbFoodListCals[n].SideDish2;
                            sngTotalMilk += (float)sbFoodListCals[n].Milk;
                            sngTotalFruit += (float)sbFoodListCals[n].Fruit;
                            // Stops at the first catalogue entry with the same ID text.
                            n = sbFoodListCals.Count + 1;
                        }
                    }
                }
            }
            // Totals are written with float's default ToString, so 2.5 servings show as "2.5" and
            // 3 as "3".
            strFoodMenuName[0, 9] = sngTotalStaple.ToString();
            strFoodMenuName[1, 9] = sngTotalSideDish1.ToString();
            strFoodMenuName[2, 9] = sngTotalSideDish2.ToString();
            strFoodMenuName[3, 9] = sngTotalMilk.ToString();
            strFoodMenuName[4, 9] = sngTotalFruit.ToString();
            // Copies the name grid into the bound properties: the row selects the menu group and
            // columns 0–2, 3–5 and 6–8 give slots 1–3 of the morning, lunch and dinner meals.
            m_Staple_1 = strFoodMenuName[0, 0];
            m_SideDish1_1 = strFoodMenuName[1, 0];
            m_SideDish2_1 = strFoodMenuName[2, 0];
            m_Milk_1 = strFoodMenuName[3, 0];
            m_Fruit_1 = strFoodMenuName[4, 0];
            m_Staple_2 = strFoodMenuName[0, 1];
            m_SideDish1_2 = strFoodMenuName[1, 1];
            m_SideDish2_2 = strFoodMenuName[2, 1];
            m_Milk_2 = strFoodMenuName[3, 1];
            m_Fruit_2 = strFoodMenuName[4, 1];
            m_Staple_3 = strFoodMenuName[0, 2];
            m_SideDish1_3 = strFoodMenuName[1, 2];
            m_SideDish2_3 = strFoodMenuName[2, 2];
            m_Milk_3 = strFoodMenuName[3, 2];
            m_Fruit_3 = strFoodMenuName[4, 2];
            l_Staple_1 = strFoodMenuName[0, 3];
            l_SideDish1_1 = strFoodMenuName[1, 3];
            l_SideDish2_1 = strFoodMenuName[2, 3];
            l_Milk_1 = strFoodMenuName[3, 3];
            l_Fruit_1 = strFoodMenuName[4, 3];
            l_Staple_2 = strFoodMenuName[0, 4];
            l_SideDish1_2 = strFoodMenuName[1, 4];
            l_SideDish2_2 = strFoodMenuName[2, 4];
            l_Milk_2 = strFoodMenuName[3, 4];
            l_Fruit_2 = strFoodMenuName[4, 4];
            l_Staple_3 = strFoodMenuName[0, 5];
            l_SideDish1_3 = strFoodMenuName[1, 5];
            l_SideDish2_3 = strFoodMenuName[2, 5];
            l_Milk_3 = strFoodMenuName[3, 5];
            l_Fruit_3 = strFoodMenuName[4, 5];
            d_Staple_1 = strFoodMenuName[0, 6];
            d_SideDish1_1 = strFoodMenuName[1, 6];
            d_SideDish2_1 = strFoodMenuName[2, 6];
            d_Milk_1 = strFoodMenuName[3, 6];
            d_Fruit_1 = strFoodMenuName[4, 6];
            d_Staple_2 = strFoodMenuName[0, 7];
            d_SideDish1_2 = strFoodMenuName[1, 7];
            d_SideDish2_2 = strFoodMenuName[2, 7];
            d_Milk_2 = strFoodMenuName[3, 7];
            d_Fruit_2 = strFoodMenuName[4, 7];
            d_Staple_3 = strFoodMenuName[0, 8];
            d_SideDish1_3 = strFoodMenuName[1, 8];
            d_SideDish2_3 = strFoodMenuName[2, 8];
            d_Milk_3 = strFoodMenuName[3, 8];
            d_Fruit_3 = strFoodMenuName[4, 8];
            // Column 9 of each row becomes the matching total property, staple first and fruit
            // last.
            t_total_1 = strFoodMenuName[0, 9];
            t_total_2 = strFoodMenuName[1, 9];
            t_total_3 = strFoodMenuName[2, 9];
            t_total_4 = strFoodMenuName[3, 9];
            t_total_5 = strFoodMenuName[4, 9];
            // "###0.#" keeps at most one decimal and drops a trailing zero, e.g. 12.34 → "12.3"
            // and 3.0 → "3"; the integer calorie count prints as a whole number.
            FoodNutritionMoning_0 = string.Format("{0:###0.#}", typeFoodNutrition[0].intCalory);
            FoodNutritionMoning_1 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngProtein);
            FoodNutritionMoning_2 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngFat);
            FoodNutritionMoning_3 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngCarbohydrate);
            FoodNutritionMoning_4 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngCholesterol);
            FoodNutritionMoning_5 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngCalcium);
            FoodNutritionMoning_6 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngIron);
            FoodNutritionMoning_7 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngKalium);
            FoodNutritionMoning_8 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngVitaminsA);
            // Vitamins B1 and B2 use "###0.##", keeping two decimals, e.g. 0.456 → "0.46".
            FoodNutritionMoning_9 = string.Format("{0:###0.##}", typeFoodNutrition[0].sngVitaminsB1);
            FoodNutritionMoning_10 = string.Format("{0:###0.##}", typeFoodNutrition[0].sngVitaminsB2);
            FoodNutritionMoning_11 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngVitaminsC);
            FoodNutritionMoning_12 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngSalt);
            FoodNutritionMoning_13 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngVegetableFiber);
            FoodNutritionMoning_14 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngSumProtein);
            FoodNutritionMoning_15 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngSumFat);
            FoodNutritionMoning_16 = string.Format("{0:###0.#}", typeFoodNutrition[0].sngSumCarbohydrate);
            // Lunch figures read typeFoodNutrition[1], in the same suffix order and formats as the
            // morning block.
            FoodNutritionLunch_0 = string.Format("{0:###0.#}", typeFoodNutrition[1].intCalory);
            FoodNutritionLunch_1 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngProtein);
            FoodNutritionLunch_2 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngFat);
            FoodNutritionLunch_3 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngCarbohydrate);
            FoodNutritionLunch_4 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngCholesterol);
            FoodNutritionLunch_5 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngCalcium);
            FoodNutritionLunch_6 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngIron);
            FoodNutritionLunch_7 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngKalium);
            FoodNutritionLunch_8 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngVitaminsA);
            FoodNutritionLunch_9 = string.Format("{0:###0.##}", typeFoodNutrition[1].sngVitaminsB1);
            FoodNutritionLunch_10 = string.Format("{0:###0.##}", typeFoodNutrition[1].sngVitaminsB2);
            FoodNutritionLunch_11 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngVitaminsC);
            FoodNutritionLunch_12 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngSalt);
            FoodNutritionLunch_13 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngVegetableFiber);
            FoodNutritionLunch_14 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngSumProtein);
            FoodNutritionLunch_15 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngSumFat);
            FoodNutritionLunch_16 = string.Format("{0:###0.#}", typeFoodNutrition[1].sngSumCarbohydrate);
            // Dinner figures read typeFoodNutrition[2], in the same suffix order and formats.
            FoodNutritionDinner_0 = string.Format("{0:###0.#}", typeFoodNutrition[2].intCalory);
            FoodNutritionDinner_1 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngProtein);
            FoodNutritionDinner_2 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngFat);
            FoodNutritionDinner_3 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngCarbohydrate);
            FoodNutritionDinner_4 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngCholesterol);
            FoodNutritionDinner_5 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngCalcium);
            FoodNutritionDinner_6 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngIron);
            FoodNutritionDinner_7 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngKalium);
            FoodNutritionDinner_8 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngVitaminsA);
            FoodNutritionDinner_9 = string.Format("{0:###0.##}", typeFoodNutrition[2].sngVitaminsB1);
            FoodNutritionDinner_10 = string.Format("{0:###0.##}", typeFoodNutrition[2].sngVitaminsB2);
            FoodNutritionDinner_11 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngVitaminsC);
            FoodNutritionDinner_12 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngSalt);
            FoodNutritionDinner_13 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngVegetableFiber);
            FoodNutritionDinner_14 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngSumProtein);
            FoodNutritionDinner_15 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngSumFat);
            FoodNutritionDinner_16 = string.Format("{0:###0.#}", typeFoodNutrition[2].sngSumCarbohydrate);
            // The day column reads entry 3, which the first pass filled together with each meal,
            // so each nutrient equals morning plus lunch plus dinner; its energy shares are
            // computed from the day totals, not averaged from the meals.
            FoodNutritionSum_0 = string.Format("{0:###0.#}", typeFoodNutrition[3].intCalory);
            FoodNutritionSum_1 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngProtein);
            FoodNutritionSum_2 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngFat);
            FoodNutritionSum_3 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngCarbohydrate);
            FoodNutritionSum_4 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngCholesterol);
            FoodNutritionSum_5 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngCalcium);
            FoodNutritionSum_6 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngIron);
            FoodNutritionSum_7 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngKalium);
            FoodNutritionSum_8 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngVitaminsA);
            FoodNutritionSum_9 = string.Format("{0:###0.##}", typeFoodNutrition[3].sngVitaminsB1);
            FoodNutritionSum_10 = string.Format("{0:###0.##}", typeFoodNutrition[3].sngVitaminsB2);
            FoodNutritionSum_11 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngVitaminsC);
            FoodNutritionSum_12 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngSalt);
            FoodNutritionSum_13 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngVegetableFiber);
            FoodNutritionSum_14 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngSumProtein);
            FoodNutritionSum_15 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngSumFat);
            FoodNutritionSum_16 = string.Format("{0:###0.#}", typeFoodNutrition[3].sngSumCarbohydrate);
        }

        #region WPF/Binding用プロパティ
        /// <summary>
        /// Image properties always notify on set; GetCalory replaces CaloryImg with a new
        /// BitmapImage on every run.
        /// </summary>
        public BitmapImage PegtopImg
        {
            get { return _pegtopImg; }
            set
            {
                _pegtopImg = value;
                RaisePropertyChanged("PegtopImg");
            }
        }
        public BitmapImage CaloryImg
        {
            get { return _caloryImg; }
            set
            {
                _caloryImg = value;
                RaisePropertyChanged("CaloryImg");
            }
        }

        /// <summary>
        /// Morning slot properties; GetFoodMenu sets all fifteen from columns 0–2 of
        /// strFoodMenuName, and each set always raises PropertyChanged, even when the name is
        /// unchanged.
        /// </summary>
        public string m_Staple_1
        {
            get { return _m_Staple_1; }
            set
            {
                _m_Staple_1 = value;
                RaisePropertyChanged("m_Staple_1");
            }
        }
        public string m_SideDish1_1
        {
            get { return _m_SideDish1_1; }
            set
            {
                _m_SideDish1_1 = value;
                RaisePropertyChanged("m_SideDish1_1");
            }
        }
        public string m_SideDish2_1
        {
            get { return _m_SideDish2_1; }
            set
            {
                _m_SideDish2_1 = value;
                RaisePropertyChanged("m_SideDish2_1");
            }
        }
        public string m_Milk_1
        {
            get { return _m_Milk_1; }
            set
            {
                _m_Milk_1 = value;
                RaisePropertyChanged("m_Milk_1");
            }
        }
        public string m_Fruit_1
        {
            get { return _m_Fruit_1; }
            set
            {
                _m_Fruit_1 = value;
                RaisePropertyChanged("m_Fruit_1");
            }
        }
        public string m_Staple_2
        {
            get { return _m_Staple_2; }
            set
            {
                _m_Staple_2 = value;
                RaisePropertyChanged("m_Staple_2");
            }
        }
        public string m_SideDish1_2
        {
            get { return _m_SideDish1_2; }
            set
            {
                _m_SideDish1_2 = value;
                RaisePropertyChanged("m_SideDish1_2");
            }
        }
        public string m_SideDish2_2
        {
            get { return _m_SideDish2_2; }
            set
            {
                _m_SideDish2_2 = value;
                RaisePropertyChanged("m_SideDish2_2");
            }
        }
        public string m_Milk_2
        {
            get { return _m_Milk_2; }
            set
            {
                _m_Milk_2 = value;
                RaisePropertyChanged("m_Milk_2");
            }
        }
        public string m_Fruit_2
        {
            get { return _m_Fruit_2; }
            set
            {
                _m_Fruit_2 = value;
                RaisePropertyChanged("m_Fruit_2");
            }
        }
        public string m_Staple_3
        {
            get { return _m_Staple_3; }
            set
            {
                _m_Staple_3 = value;
                RaisePropertyChanged("m_Staple_3");
            }
        }
        public string m_SideDish1_3
        {
            get { return _m_SideDish1_3; }
            set
            {
                _m_SideDish1_3 = value;
                RaisePropertyChanged("m_SideDish1_3");
            }
        }
        public string m_SideDish2_3
        {
            get { return _m_SideDish2_3; }
            set
            {
                _m_SideDish2_3 = value;
                RaisePropertyChanged("m_SideDish2_3");
            }
        }
        public string m_Milk_3
        {
            get { return _m_Milk_3; }
            set
            {
                _m_Milk_3 = value;
                RaisePropertyChanged("m_Milk_3");
            }
        }
        public string m_Fruit_3
        {
            get { return _m_Fruit_3; }
            set
            {
                _m_Fruit_3 = value;
                RaisePropertyChanged("m_Fruit_3");
            }
        }
        /// <summary>
        /// Lunch slot properties, fed from columns 3–5 of the name grid; an empty string means the
        /// slot has no dish or no catalogue match.
        /// </summary>
        public string l_Staple_1
        {
            get { return _l_Staple_1; }
            set
            {
                _l_Staple_1 = value;
                RaisePropertyChanged("l_Staple_1");
            }
        }
        public string l_SideDish1_1
        {
            get { return _l_SideDish1_1; }
            set
            {
                _l_SideDish1_1 = value;
                RaisePropertyChanged("l_SideDish1_1");
            }
        }
        public string l_SideDish2_1
        {
            get { return _l_SideDish2_1; }
            set
            {
                _l_SideDish2_1 = value;
                RaisePropertyChanged("l_SideDish2_1");
            }
        }
        public string l_Milk_1
        {
            get { return _l_Milk_1; }
            set
            {
                _l_Milk_1 = value;
                RaisePropertyChanged("l_Milk_1");
            }
        }
        public string l_Fruit_1
        {
            get { return _l_Fruit_1; }
            set
            {
                _l_Fruit_1 = value;
                RaisePropertyChanged("l_Fruit_1");
            }
        }
        public string l_Staple_2
        {
            get { return _l_Staple_2; }
            set
            {
                _l_Staple_2 = value;
                RaisePropertyChanged("l_Staple_2");
            }
        }
        public string l_SideDish1_2
        {
            get { return _l_SideDish1_2; }
            set
            {
                _l_SideDish1_2 = value;
                RaisePropertyChanged("l_SideDish1_2");
            }
        }
        public string l_SideDish2_2
        {
            get { return _l_SideDish2_2; }
            set
            {
                _l_SideDish2_2 = value;
                RaisePropertyChanged("l_SideDish2_2");
            }
        }
        public string l_Milk_2
        {
            get { return _l_Milk_2; }
            set
            {
                _l_Milk_2 = value;
                RaisePropertyChanged("l_Milk_2");
            }
        }
        public string l_Fruit_2
        {
            get { return _l_Fruit_2; }
            set
            {
                _l_Fruit_2 = value;
                RaisePropertyChanged("l_Fruit_2");
            }
        }
        public string l_Staple_3
        {
            get { return _l_Staple_3; }
            set
            {
                _l_Staple_3 = value;
                RaisePropertyChanged("l_Staple_3");
            }
        }
        public string l_SideDish1_3
        {
            get { return _l_SideDish1_3; }
            set
            {
                _l_SideDish1_3 = value;
                RaisePropertyChanged("l_SideDish1_3");
            }
        }
        public string l_SideDish2_3
        {
            get { return _l_SideDish2_3; }
            set
            {
                _l_SideDish2_3 = value;
                RaisePropertyChanged("l_SideDish2_3");
            }
        }
        public string l_Milk_3
        {
            get { return _l_Milk_3; }
            set
            {
                _l_Milk_3 = value;
                RaisePropertyChanged("l_Milk_3");
            }
        }
        public string l_Fruit_3
        {
            get { return _l_Fruit_3; }
            set
            {
                _l_Fruit_3 = value;
                RaisePropertyChanged("l_Fruit_3");
            }
        }
        /// <summary>
        /// Dinner slot properties, fed from columns 6–8 of the name grid, with the same
        /// empty-string meaning as the other meals.
        /// </summary>
        public string d_Staple_1
        {
            get { return _d_Staple_1; }
            set
            {
                _d_Staple_1 = value;
                RaisePropertyChanged("d_Staple_1");
            }
        }
        public string d_SideDish1_1
        {
            get { return _d_SideDish1_1; }
            set
            {
                _d_SideDish1_1 = value;
                RaisePropertyChanged("d_SideDish1_1");
            }
        }
        public string d_SideDish2_1
        {
            get { return _d_SideDish2_1; }
            set
            {
                _d_SideDish2_1 = value;
                RaisePropertyChanged("d_SideDish2_1");
            }
        }
        public string d_Milk_1
        {
            get { return _d_Milk_1; }
            set
            {
                _d_Milk_1 = value;
                RaisePropertyChanged("d_Milk_1");
            }
        }
        public string d_Fruit_1
        {
            get { return _d_Fruit_1; }
            set
            {
                _d_Fruit_1 = value;
                RaisePropertyChanged("d_Fruit_1");
            }
        }
        public string d_Staple_2
        {
            get { return _d_Staple_2; }
            set
            {
                _d_Staple_2 = value;
                RaisePropertyChanged("d_Staple_2");
            }
        }
        public string d_SideDish1_2
        {
            get { return _d_SideDish1_2; }
            set
            {
                _d_SideDish1_2 = value;
                RaisePropertyChanged("d_SideDish1_2");
            }
        }
        public string d_SideDish2_2
        {
            get { return _d_SideDish2_2; }
            set
            {
                _d_SideDish2_2 = value;
                RaisePropertyChanged("d_SideDish2_2");
            }
        }
        public string d_Milk_2
        {
            get { return _d_Milk_2; }
            set
            {
                _d_Milk_2 = value;
                RaisePropertyChanged("d_Milk_2");
            }
        }
        public string d_Fruit_2
        {
            get { return _d_Fruit_2; }
            set
            {
                _d_Fruit_2 = value;
                RaisePropertyChanged("d_Fruit_2");
            }
        }
        public string d_Staple_3
        {
            get { return _d_Staple_3; }
            set
            {
                _d_Staple_3 = value;
                RaisePropertyChanged("d_Staple_3");
            }
        }
        public string d_SideDish1_3
        {
            get { return _d_SideDish1_3; }
            set
            {
                _d_SideDish1_3 = value;
                RaisePropertyChanged("d_SideDish1_3");
            }
        }
        public string d_SideDish2_3
        {
            get { return _d_SideDish2_3; }
            set
            {
                _d_SideDish2_3 = value;
                RaisePropertyChanged("d_SideDish2_3");
            }
        }
        public string d_Milk_3
        {
            get { return _d_Milk_3; }
            set
            {
                _d_Milk_3 = value;
                RaisePropertyChanged("d_Milk_3");
            }
        }
        public string d_Fruit_3
        {
            get { return _d_Fruit_3; }
            set
            {
                _d_Fruit_3 = value;
                RaisePropertyChanged("d_Fruit_3");
            }
        }
        /// <summary>
        /// Holds float.ToString text from column 9, so after a completed GetFoodMenu pass it reads
        /// "0" rather than empty when the day has no staple servings.
        /// </summary>
        public string t_total_1
        {
            get { return _t_total_1; }
            set
            {
                _t_total_1 = value;
                RaisePropertyChanged("t_total_1");
            }
        }
        public string t_total_2
        {
            get { return _t_total_2; }
            set
            {
                _t_total_2 = value;
                RaisePropertyChanged("t_total_2");
            }
        }
        public string t_total_3
        {
            get { return _t_total_3; }
            set
            {
                _t_total_3 = value;
                RaisePropertyChanged("t_total_3");
            }
        }
        public string t_total_4
        {
            get { return _t_total_4; }
            set
            {
                _t_total_4 = value;
                RaisePropertyChanged("t_total_4");
            }
        }
        public string t_total_5
        {
            get { return _t_total_5; }
            set
            {
                _t_total_5 = value;
                RaisePropertyChanged("t_total_5");
            }
        }
        /// <summary>
        /// Morning calorie text; the four properties sharing a suffix form one nutrient row across
        /// morning, lunch, dinner and the day sum.
        /// </summary>
        public string FoodNutritionMoning_0
        {
            get { return _FoodNutritionMoning_0; }
            set
            {
                _FoodNutritionMoning_0 = value;
                RaisePropertyChanged("FoodNutritionMoning_0");
            }
        }
        public string FoodNutritionLunch_0
        {
            get { return _FoodNutritionLunch_0; }
            set
            {
                _FoodNutritionLunch_0 = value;
                RaisePropertyChanged("FoodNutritionLunch_0");
            }
        }
        public string FoodNutritionDinner_0
        {
            get { return _FoodNutritionDinner_0; }
            set
            {
                _FoodNutritionDinner_0 = value;
                RaisePropertyChanged("FoodNutritionDinner_0");
            }
        }
        public string FoodNutritionSum_0
        {
            get { return _FoodNutritionSum_0; }
            set
            {
                _FoodNutritionSum_0 = value;
                RaisePropertyChanged("FoodNutritionSum_0");
            }
        }
        /// <summary>
        /// Suffix 1 is protein grams, formatted with at most one decimal.
        /// </summary>
        public string FoodNutritionMoning_1
        {
            get { return _FoodNutritionMoning_1; }
            set
            {
                _FoodNutritionMoning_1 = value;
                RaisePropertyChanged("FoodNutritionMoning_1");
            }
        }
        public string FoodNutritionLunch_1
        {
            get { return _FoodNutritionLunch_1; }
            set
            {
                _FoodNutritionLunch_1 = value;
                RaisePropertyChanged("FoodNutritionLunch_1");
            }
        }
        public string FoodNutritionDinner_1
        {
            get { return _FoodNutritionDinner_1; }
            set
            {
                _FoodNutritionDinner_1 = value;
                RaisePropertyChanged("FoodNutritionDinner_1");
            }
        }
        public string FoodNutritionSum_1
        {
            get { return _FoodNutritionSum_1; }
            set
            {
                _FoodNutritionSum_1 = value;
                RaisePropertyChanged("FoodNutritionSum_1");
            }
        }
        /// <summary>
        /// Suffix 2 is fat grams; it also feeds the fat energy share in suffix 15 through the
        /// factor of 9.
        /// </summary>
        public string FoodNutritionMoning_2
        {
            get { return _FoodNutritionMoning_2; }
            set
            {
                _FoodNutritionMoning_2 = value;
                RaisePropertyChanged("FoodNutritionMoning_2");
            }
        }
        public string FoodNutritionLunch_2
        {
            get { return _FoodNutritionLunch_2; }
            set
            {
                _FoodNutritionLunch_2 = value;
                RaisePropertyChanged("FoodNutritionLunch_2");
            }
        }
        public string FoodNutritionDinner_2
        {
            get { return _FoodNutritionDinner_2; }
            set
            {
                _FoodNutritionDinner_2 = value;
                RaisePropertyChanged("FoodNutritionDinner_2");
            }
        }
        public string FoodNutritionSum_2
        {
            get { return _FoodNutritionSum_2; }
            set
            {
                _FoodNutritionSum_2 = value;
                RaisePropertyChanged("FoodNutritionSum_2");
            }
        }
        /// <summary>
        /// Suffix 3 is carbohydrate grams, feeding the carbohydrate share in suffix 16.
        /// </summary>
        public string FoodNutritionMoning_3
        {
            get { return _FoodNutritionMoning_3; }
            set
            {
                _FoodNutritionMoning_3 = value;
                RaisePropertyChanged("FoodNutritionMoning_3");
            }
        }
        public string FoodNutritionLunch_3
        {
            get { return _FoodNutritionLunch_3; }
            set
            {
                _FoodNutritionLunch_3 = value;
                RaisePropertyChanged("FoodNutritionLunch_3");
            }
        }
        public string FoodNutritionDinner_3
        {
            get { return _FoodNutritionDinner_3; }
            set
            {
                _FoodNutritionDinner_3 = value;
                RaisePropertyChanged("FoodNutritionDinner_3");
            }
        }
        public string FoodNutritionSum_3
        {
            get { return _FoodNutritionSum_3; }
            set
            {
                _FoodNutritionSum_3 = value;
                RaisePropertyChanged("FoodNutritionSum_3");
            }
        }
        /// <summary>
        /// Suffixes 4 to 8 carry cholesterol, calcium, iron, kalium and vitamin A, in that order.
        /// </summary>
        public string FoodNutritionMoning_4
        {
            get { return _FoodNutritionMoning_4; }
            set
            {
                _FoodNutritionMoning_4 = value;
                RaisePropertyChanged("FoodNutritionMoning_4");
            }
        }
        public string FoodNutritionLunch_4
        {
            get { return _FoodNutritionLunch_4; }
            set
            {
                _FoodNutritionLunch_4 = value;
                RaisePropertyChanged("FoodNutritionLunch_4");
            }
        }
        public string FoodNutritionDinner_4
        {
            get { return _FoodNutritionDinner_4; }
            set
            {
                _FoodNutritionDinner_4 = value;
                RaisePropertyChanged("FoodNutritionDinner_4");
            }
        }
        public string FoodNutritionSum_4
        {
            get { return _FoodNutritionSum_4; }
            set
            {
                _FoodNutritionSum_4 = value;
                RaisePropertyChanged("FoodNutritionSum_4");
            }
        }
        public string FoodNutritionMoning_5
        {
            get { return _FoodNutritionMoning_5; }
            set
            {
                _FoodNutritionMoning_5 = value;
                RaisePropertyChanged("FoodNutritionMoning_5");
            }
        }
        public string FoodNutritionLunch_5
        {
            get { return _FoodNutritionLunch_5; }
            set
            {
                _FoodNutritionLunch_5 = value;
                RaisePropertyChanged("FoodNutritionLunch_5");
            }
        }
        public string FoodNutritionDinner_5
        {
            get { return _FoodNutritionDinner_5; }
            set
            {
                _FoodNutritionDinner_5 = value;
                RaisePropertyChanged("FoodNutritionDinner_5");
            }
        }
        public string FoodNutritionSum_5
        {
            get { return _FoodNutritionSum_5; }
            set
            {
                _FoodNutritionSum_5 = value;
                RaisePropertyChanged("FoodNutritionSum_5");
            }
        }
        public string FoodNutritionMoning_6
        {
            get { return _FoodNutritionMoning_6; }
            set
            {
                _FoodNutritionMoning_6 = value;
                RaisePropertyChanged("FoodNutritionMoning_6");
            }
        }
        public string FoodNutritionLunch_6
        {
            get { return _FoodNutritionLunch_6; }
            set
            {
                _FoodNutritionLunch_6 = value;
                RaisePropertyChanged("FoodNutritionLunch_6");
            }
        }
        public string FoodNutritionDinner_6
        {
            get { return _FoodNutritionDinner_6; }
            set
            {
                _FoodNutritionDinner_6 = value;
                RaisePropertyChanged("FoodNutritionDinner_6");
            }
        }
        public string FoodNutritionSum_6
        {
            get { return _FoodNutritionSum_6; }
            set
            {
                _FoodNutritionSum_6 = value;
                RaisePropertyChanged("FoodNutritionSum_6");
            }
        }
        public string FoodNutritionMoning_7
        {
            get { return _FoodNutritionMoning_7; }
            set
            {
                _FoodNutritionMoning_7 = value;
                RaisePropertyChanged("FoodNutritionMoning_7");
            }
        }
        public string FoodNutritionLunch_7
        {
            get { return _FoodNutritionLunch_7; }
            set
            {
                _FoodNutritionLunch_7 = value;
                RaisePropertyChanged("FoodNutritionLunch_7");
            }
        }
        public string FoodNutritionDinner_7
        {
            get { return _FoodNutritionDinner_7; }
            set
            {
                _FoodNutritionDinner_7 = value;
                RaisePropertyChanged("FoodNutritionDinner_7");
            }
        }
        public string FoodNutritionSum_7
        {
            get { return _FoodNutritionSum_7; }
            set
            {
                _FoodNutritionSum_7 = value;
                RaisePropertyChanged("FoodNutritionSum_7");
            }
        }
        public string FoodNutritionMoning_8
        {
            get { return _FoodNutritionMoning_8; }
            set
            {
                _FoodNutritionMoning_8 = value;
                RaisePropertyChanged("FoodNutritionMoning_8");
            }
        }
        public string FoodNutritionLunch_8
        {
            get { return _FoodNutritionLunch_8; }
            set
            {
                _FoodNutritionLunch_8 = value;
                RaisePropertyChanged("FoodNutritionLunch_8");
            }
        }
        public string FoodNutritionDinner_8
        {
            get { return _FoodNutritionDinner_8; }
            set
            {
                _FoodNutritionDinner_8 = value;
                RaisePropertyChanged("FoodNutritionDinner_8");
            }
        }
        public string FoodNutritionSum_8
        {
            get { return _FoodNutritionSum_8; }
            set
            {
                _FoodNutritionSum_8 = value;
                RaisePropertyChanged("FoodNutritionSum_8");
            }
        }
        /// <summary>
        /// Suffixes 9 and 10 are vitamins B1 and B2, the only rows shown with two decimals.
        /// </summary>
        public string FoodNutritionMoning_9
        {
            get { return _FoodNutritionMoning_9; }
            set
            {
                _FoodNutritionMoning_9 = value;
                RaisePropertyChanged("FoodNutritionMoning_9");
            }
        }
        public string FoodNutritionLunch_9
        {
            get { return _FoodNutritionLunch_9; }
            set
            {
                _FoodNutritionLunch_9 = value;
                RaisePropertyChanged("FoodNutritionLunch_9");
            }
        }
        public string FoodNutritionDinner_9
        {
            get { return _FoodNutritionDinner_9; }
            set
            {
                _FoodNutritionDinner_9 = value;
                RaisePropertyChanged("FoodNutritionDinner_9");
            }
        }
        public string FoodNutritionSum_9
        {
            get { return _FoodNutritionSum_9; }
            set
            {
                _FoodNutritionSum_9 = value;
                RaisePropertyChanged("FoodNutritionSum_9");
            }
        }
        public string FoodNutritionMoning_10
        {
            get { return _FoodNutritionMoning_10; }
            set
            {
                _FoodNutritionMoning_10 = value;
                RaisePropertyChanged("FoodNutritionMoning_10");
            }
        }
        public string FoodNutritionLunch_10
        {
            get { return _FoodNutritionLunch_10; }
            set
            {
                _FoodNutritionLunch_10 = value;
                RaisePropertyChanged("FoodNutritionLunch_10");
            }
        }
        public string FoodNutritionDinner_10
        {
            get { return _FoodNutritionDinner_10; }
            set
            {
                _FoodNutritionDinner_10 = value;
                RaisePropertyChanged("FoodNutritionDinner_10");
            }
        }
        public string FoodNutritionSum_10
        {
            get { return _FoodNutritionSum_10; }
            set
            {
                _FoodNutritionSum_10 = value;
                RaisePropertyChanged("FoodNutritionSum_10");
            }
        }
        /// <summary>
        /// Suffixes 11 to 13 carry vitamin C, salt and vegetable fiber, in that order.
        /// </summary>
        public string FoodNutritionMoning_11
        {
            get { return _FoodNutritionMoning_11; }
            set
            {
                _FoodNutritionMoning_11 = value;
                RaisePropertyChanged("FoodNutritionMoning_11");
            }
        }
        public string FoodNutritionLunch_11
        {
            get { return _FoodNutritionLunch_11; }
            set
            {
                _FoodNutritionLunch_11 = value;
                RaisePropertyChanged("FoodNutritionLunch_11");
            }
        }
        public string FoodNutritionDinner_11
        {
            get { return _FoodNutritionDinner_11; }
            set
            {
                _FoodNutritionDinner_11 = value;
                RaisePropertyChanged("FoodNutritionDinner_11");
            }
        }
        public string FoodNutritionSum_11
        {
            get { return _FoodNutritionSum_11; }
            set
            {
                _FoodNutritionSum_11 = value;
                RaisePropertyChanged("FoodNutritionSum_11");
            }
        }
        public string FoodNutritionMoning_12
        {
            get { return _FoodNutritionMoning_12; }
            set
            {
                _FoodNutritionMoning_12 = value;
                RaisePropertyChanged("FoodNutritionMoning_12");
            }
        }
        public string FoodNutritionLunch_12
        {
            get { return _FoodNutritionLunch_12; }
            set
            {
                _FoodNutritionLunch_12 = value;
                RaisePropertyChanged("FoodNutritionLunch_12");
            }
        }
        public string FoodNutritionDinner_12
        {
            get { return _FoodNutritionDinner_12; }
            set
            {
                _FoodNutritionDinner_12 = value;
                RaisePropertyChanged("FoodNutritionDinner_12");
            }
        }
        public string FoodNutritionSum_12
        {
            get { return _FoodNutritionSum_12; }
            set
            {
                _FoodNutritionSum_12 = value;
                RaisePropertyChanged("FoodNutritionSum_12");
            }
        }
        public string FoodNutritionMoning_13
        {
            get { return _FoodNutritionMoning_13; }
            set
            {
                _FoodNutritionMoning_13 = value;
                RaisePropertyChanged("FoodNutritionMoning_13");
            }
        }
        public string FoodNutritionLunch_13
        {
            get { return _FoodNutritionLunch_13; }
            set
            {
                _FoodNutritionLunch_13 = value;
                RaisePropertyChanged("FoodNutritionLunch_13");
            }
        }
        public string FoodNutritionDinner_13
        {
            get { return _FoodNutritionDinner_13; }
            set
            {
                _FoodNutritionDinner_13 = value;
                RaisePropertyChanged("FoodNutritionDinner_13");
            }
        }
        public string FoodNutritionSum_13
        {
            get { return _FoodNutritionSum_13; }
            set
            {
                _FoodNutritionSum_13 = value;
                RaisePropertyChanged("FoodNutritionSum_13");
            }
        }
        /// <summary>
        /// Suffixes 14 to 16 hold the protein, fat and carbohydrate energy shares as whole
        /// percentages; a meal with no calories shows "0" for each.
        /// </summary>
        public string FoodNutritionMoning_14
        {
            get { return _FoodNutritionMoning_14; }
            set
            {
                _FoodNutritionMoning_14 = value;
                RaisePropertyChanged("FoodNutritionMoning_14");
            }
        }
        public string FoodNutritionLunch_14
        {
            get { return _FoodNutritionLunch_14; }
            set
            {
                _FoodNutritionLunch_14 = value;
                RaisePropertyChanged("FoodNutritionLunch_14");
            }
        }
        public string FoodNutritionDinner_14
        {
            get { return _FoodNutritionDinner_14; }
            set
            {
                _FoodNutritionDinner_14 = value;
                RaisePropertyChanged("FoodNutritionDinner_14");
            }
        }
        public string FoodNutritionSum_14
        {
            get { return _FoodNutritionSum_14; }
            set
            {
                _FoodNutritionSum_14 = value;
                RaisePropertyChanged("FoodNutritionSum_14");
            }
        }
        public string FoodNutritionMoning_15
        {
            get { return _FoodNutritionMoning_15; }
            set
            {
                _FoodNutritionMoning_15 = value;
                RaisePropertyChanged("FoodNutritionMoning_15");
            }
        }
        public string FoodNutritionLunch_15
        {
            get { return _FoodNutritionLunch_15; }
            set
            {
                _FoodNutritionLunch_15 = value;
                RaisePropertyChanged("FoodNutritionLunch_15");
            }
        }
        public string FoodNutritionDinner_15
        {
            get { return _FoodNutritionDinner_15; }
            set
            {
                _FoodNutritionDinner_15 = value;
                RaisePropertyChanged("FoodNutritionDinner_15");
            }
        }
        public string FoodNutritionSum_15
        {
            get { return _FoodNutritionSum_15; }
            set
            {
                _FoodNutritionSum_15 = value;
                RaisePropertyChanged("FoodNutritionSum_15");
            }
        }
        public string FoodNutritionMoning_16
        {
            get { return _FoodNutritionMoning_16; }
            set
            {
                _FoodNutritionMoning_16 = value;
                RaisePropertyChanged("FoodNutritionMoning_16");
            }
        }
        public string FoodNutritionLunch_16
        {
            get { return _FoodNutritionLunch_16; }
            set
            {
                _FoodNutritionLunch_16 = value;
                RaisePropertyChanged("FoodNutritionLunch_16");
            }
        }
        public string FoodNutritionDinner_16
        {
            get { return _FoodNutritionDinner_16; }
            set
            {
                _FoodNutritionDinner_16 = value;
                RaisePropertyChanged("FoodNutritionDinner_16");
            }
        }
        public string FoodNutritionSum_16
        {
            get { return _FoodNutritionSum_16; }
            set
            {
                _FoodNutritionSum_16 = value;
                RaisePropertyChanged("FoodNutritionSum_16");
            }
        }
        /// <summary>
        /// Set at the start of GetFoodMenu, before the menu is fetched, so it changes even when
        /// that day's menu turns out to be missing.
        /// </summary>
        public string StrDayIndex
        {
            get { return _StrDayIndex; }
            set
            {
                _StrDayIndex = value;
                RaisePropertyChanged("StrDayIndex");
            }
        }
        #endregion
        /// <summary>
        /// Fills the exercise panel for a category code: sex and code pick the notice resource, the
        /// bottom comment and five plan blocks sized by _nExercisePrescriptionCalory and body
        /// weight, while the code alone picks the popup comment. Codes outside 1 to 6 set the
        /// thirty notice lines to null and leave comments and minutes unchanged.
        /// </summary>
        public void Get_exerciseImageLoad(int nMbfSlmBaseType)
        {
            string strTemp;
            // Starts as thirty nulls and is replaced by a split resource only when the code
            // matches a branch; each resource must split into at least thirty parts, or the
            // copying below throws.
            string[] strGetExerciseNotice = new string[30];
            strTemp = Properties.Resources.EXERCISE_BottomComment1;
            // Used by the codes 3 and 5 branches, with %CALORY% replaced by the exercise
            // prescription text, e.g. "300".
            string sAfterComment = Properties.Resources.EXERCISE_BottomComment2.Replace("%CALORY%", _sExercisePrescriptionCalory);
            
            // Weight divides every minute calculation, so a zero weight gives no meaningful
            // minutes.
            float nWeight = (float)_analysis.Weight.Value;
            //男性
            if (_analysis.Member.Sex.Equals("1"))
                {
                    // Sex "1" takes this branch and any other value takes the female branch below.
                    // Codes pair up as 1/2, 3/5 and 4/6, each pair sharing one notice text,
                    // comment and plan.
                    if ((nMbfSlmBaseType == 1) || (nMbfSlmBaseType == 2))
                    {
                        strGetExerciseNotice = Properties.Resources.EXERCISE_MaleOver.Split('@');
                        CommentTextBlock = strTemp;
                        // Each call fills one block of eight minute fields, chosen by the offset
                        // 0, 8, 16, 24 or 32. In every call the shares p1 to p6 add to 1.0 (four
                        // times 0.05 plus 0.6 and 0.2, 0.5 and 0.3, or 0.4 and 0.4), so each block
                        // spends the whole prescription; c1 to c6 act as calories per kilogram per
                        // minute.
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, nWeight, 0.05f, 0.05f, 0.6f, 0.2f, 0.05f, 0.05f, 0.06f, 0.067f, 0.122f, 0.11f, 0.076f, 0.067f);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.223, 0.223, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, nWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.161, 0.161, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.223, 0.223, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, nWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.11, 0.101, 0.06, 0.067);
                    }
                    else if ((nMbfSlmBaseType == 3) || (nMbfSlmBaseType == 5))
                    {
                        // Codes 3 and 5 show the calorie-bearing bottom comment instead of the
                        // plain one used by the other pairs.
                        strGetExerciseNotice = Properties.Resources.EXERCISE_MaleOptimal.Split('@');
                        CommentTextBlock = sAfterComment;
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.223, 0.223, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, nWeight, 0.05, 0.05, 0.5, 0.3, 0.05, 0.05, 0.06, 0.067, 0.161, 0.122, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.19, 0.19, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, nWeight, 0.05, 0.05, 0.5, 0.3, 0.05, 0.05, 0.06, 0.067, 0.11, 0.101, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.174, 0.223, 0.06, 0.067);
                    }
                    else if ((nMbfSlmBaseType == 4) || (nMbfSlmBaseType == 6))
                    {
                        strGetExerciseNotice = Properties.Resources.EXERCISE_MaleLess.Split('@');
                        // Codes 4 and 6 use the plain bottom comment, as codes 1 and 2 do.
                        CommentTextBlock = strTemp;
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.223, 0.223, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, nWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.06, 0.067, 0.084, 0.126, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.223, 0.126, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, nWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.161, 0.11, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.154, 0.154, 0.076, 0.067);
                    }
                }
                else//女性
                {
                    // Mirrors the male branch with its own notice resources and coefficients; the
                    // share pattern per block is the same, except that the codes 4/6 block at
                    // offset 24 splits 0.5 and 0.3 where the male one uses 0.6 and 0.2.
                    if ((nMbfSlmBaseType == 1) || (nMbfSlmBaseType == 2))
                    {
                        strGetExerciseNotice = Properties.Resources.EXERCISE_FemaleOver.Split('@');
                        CommentTextBlock = strTemp;
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, nWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.134, 0.161, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.19, 0.101, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, nWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.161, 0.11, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.154, 0.154, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, nWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.11, 0.101, 0.06, 0.067);
                    }
                    else if ((nMbfSlmBaseType == 3) || (nMbfSlmBaseType == 5))
                    {
                        strGetExerciseNotice = Properties.Resources.EXERCISE_FemaleOptimal.Split('@');
                        CommentTextBlock = sAfterComment;
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.126, 0.223, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, nWeight, 0.05, 0.05, 0.5, 0.3, 0.05, 0.05, 0.06, 0.067, 0.161, 0.122, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.223, 0.223, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, nWeight, 0.05, 0.05, 0.5, 0.3, 0.05, 0.05, 0.06, 0.067, 0.11, 0.101, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.154, 0.154, 0.06, 0.067);
                }
                else if ((nMbfSlmBaseType == 4) || (nMbfSlmBaseType == 6))
                    {
                        strGetExerciseNotice = Properties.Resources.EXERCISE_FemaleLess.Split('@');
                        CommentTextBlock = strTemp;
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.126, 0.223, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, nWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.084, 0.126, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.19, 0.19, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, nWeight, 0.05, 0.05, 0.5, 0.3, 0.05, 0.05, 0.076, 0.067, 0.1, 0.1, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, nWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.223, 0.223, 0.06, 0.067);
                    }
                }
                // Copies the first thirty parts in order to exercise_1 to exercise_30; any parts
                // beyond thirty are ignored.
                int nIdx = 0;
                exercise_1 = strGetExerciseNotice[nIdx++];
                exercise_2 = strGetExerciseNotice[nIdx++];
                exercise_3 = strGetExerciseNotice[nIdx++];
                exercise_4 = strGetExerciseNotice[nIdx++];
                exercise_5 = strGetExerciseNotice[nIdx++];
                exercise_6 = strGetExerciseNotice[nIdx++];
                exercise_7 = strGetExerciseNotice[nIdx++];
                exercise_8 = strGetExerciseNotice[nIdx++];
                exercise_9 = strGetExerciseNotice[nIdx++];
                exercise_10 = strGetExerciseNotice[nIdx++];
                exercise_11 = strGetExerciseNotice[nIdx++];
                exercise_12 = strGetExerciseNotice[nIdx++];
                exercise_13 = strGetExerciseNotice[nIdx++];
                exercise_14 = strGetExerciseNotice[nIdx++];
                exercise_15 = strGetExerciseNotice[nIdx++];
                exercise_16 = strGetExerciseNotice[nIdx++];
                exercise_17 = strGetExerciseNotice[nIdx++];
                exercise_18 = strGetExerciseNotice[nIdx++];
                exercise_19 = strGetExerciseNotice[nIdx++];
                exercise_20 = strGetExerciseNotice[nIdx++];
                exercise_21 = strGetExerciseNotice[nIdx++];
                exercise_22 = strGetExerciseNotice[nIdx++];
                exercise_23 = strGetExerciseNotice[nIdx++];
                exercise_24 = strGetExerciseNotice[nIdx++];
                exercise_25 = strGetExerciseNotice[nIdx++];
                exercise_26 = strGetExerciseNotice[nIdx++];
                exercise_27 = strGetExerciseNotice[nIdx++];
                exercise_28 = strGetExerciseNotice[nIdx++];
                exercise_29 = strGetExerciseNotice[nIdx++];
                exercise_30 = strGetExerciseNotice[nIdx++];
                // The popup text depends only on the code, not on sex; a code outside 1 to 6 keeps
                // the previous popup text.
                switch (nMbfSlmBaseType)
                {
                    case 1:
                        CommentTextBootomBlock = Braledor.Manager.Properties.Resources.EXERCISE_PopupComment1;
                        break;
                    case 2:
                        CommentTextBootomBlock = Braledor.Manager.Properties.Resources.EXERCISE_PopupComment2;
                        break;
                    case 3:
                        CommentTextBootomBlock = Braledor.Manager.Properties.Resources.EXERCISE_PopupComment3;
                        break;
                    case 4:
                        CommentTextBootomBlock = Braledor.Manager.Properties.Resources.EXERCISE_PopupComment4;
                        break;
                    case 5:
                        CommentTextBootomBlock = Braledor.Manager.Properties.Resources.EXERCISE_PopupComment5;
                        break;
                    case 6:
                        CommentTextBootomBlock = Braledor.Manager.Properties.Resources.EXERCISE_PopupComment6;
                        break;
                    default:
                        break;
                }
        }
        /// <summary>
        /// For each of six activities, minutes = round(share × calories ÷ (coefficient × weight))
        /// and burned kcal = minutes × coefficient × weight, written to the eight fields picked by
        /// cnt. Example with 300 kcal, 60 kg and the male codes 1/2 first block: activity 3 gets
        /// 0.6 × 300 ÷ (0.122 × 60) = 24.6 → 25 minutes and 183.0 kcal; all six give 4, 4, 25, 9,
        /// 3, 4 = 49 minutes and 302.64 kcal, shown as "303kcal".
        /// </summary>
        private void Get_exerMethodBaseCalculateTest(int exerMethod, int cnt, float Weight, double p1, double p2, double p3, double p4, double p5, double p6, double c1, double c2, double c3, double c4, double c5, double c6)
        {
            int[] kTime = new int[6];
            double[] kKal = new double[6];
            double nTotalTime = 0;
            double kTotalKal = 0;
            // Calories of zero or less clear all forty minute fields, not only this block's; every
            // block in one Get_exerciseImageLoad run gets the same calories, so either all five
            // blocks fill or all are blank.
            if (exerMethod > 0)
            {
                // Any exception inside is swallowed, leaving this block's fields as they were
                // before the failing step.
                try
                {
                    // Adding 0.5 before the int cast rounds positive values to the nearest minute,
                    // e.g. 4.17 → 4 and 24.59 → 25; kcal is computed from the rounded minutes, so
                    // a block's total can differ slightly from the prescription.
                    kTime[0] = (int)((p1 * exerMethod) / (c1 * Weight) + 0.5);
                    kKal[0] = kTime[0] * c1 * Weight;
                    kTime[1] = (int)((p2 * exerMethod) / (c2 * Weight) + 0.5);
                    kKal[1] = kTime[1] * c2 * Weight;
                    kTime[2] = (int)((p3 * exerMethod) / (c3 * Weight) + 0.5);
                    kKal[2] = kTime[2] * c3 * Weight;
                    kTime[3] = (int)((p4 * exerMethod) / (c4 * Weight) + 0.5);
                    kKal[3] = kTime[3] * c4 * Weight;
                    kTime[4] = (int)((p5 * exerMethod) / (c5 * Weight) + 0.5);
                    kKal[4] = kTime[4] * c5 * Weight;
                    kTime[5] = (int)((p6 * exerMethod) / (c6 * Weight) + 0.5);
                    kKal[5] = kTime[5] * c6 * Weight;

                    int nIdx = 0;
                    // cnt must be 0, 8, 16, 24 or 32; any other value computes the minutes but
                    // writes nothing.
                    if (cnt == 0)
                    {
                        minute_1 = kTime[nIdx++].ToString();
                        minute_2 = kTime[nIdx++].ToString();
                        minute_3 = kTime[nIdx++].ToString();
                        minute_4 = kTime[nIdx++].ToString();
                        minute_5 = kTime[nIdx++].ToString();
                        minute_6 = kTime[nIdx++].ToString();

                        // Total minutes are summed as ints and shown without decimals; total kcal
                        // is rounded half up and given a "kcal" suffix.
                        nTotalTime = kTime[0] + kTime[1] + kTime[2] + kTime[3] + kTime[4] + kTime[5];
                        kTotalKal = kKal[0] + kKal[1] + kKal[2] + kKal[3] + kKal[4] + kKal[5];
                        minute_7 = nTotalTime.ToString();
                        minute_8 = ((int)(kTotalKal + 0.5)).ToString() + "kcal";
                    }
                    else if (cnt == 8)
                    {
                        minute_9 = kTime[nIdx++].ToString();
                        minute_10 = kTime[nIdx++].ToString();
                        minute_11 = kTime[nIdx++].ToString();
                        minute_12 = kTime[nIdx++].ToString();
                        minute_13 = kTime[nIdx++].ToString();
                        minute_14 = kTime[nIdx++].ToString();

                        nTotalTime = kTime[0] + kTime[1] + kTime[2] + kTime[3] + kTime[4] + kTime[5];
                        kTotalKal = kKal[0] + kKal[1] + kKal[2] + kKal[3] + kKal[4] + kKal[5];
                        minute_15 = nTotalTime.ToString();
                        minute_16 = ((int)(kTotalKal + 0.5)).ToString() + "kcal";
                    }
                    else if (cnt == 16)
                    {
                        minute_17 = kTime[nIdx++].ToString();
                        minute_18 = kTime[nIdx++].ToString();
                        minute_19 = kTime[nIdx++].ToString();
                        minute_20 = kTime[nIdx++].ToString();
                        minute_21 = kTime[nIdx++].ToString();
                        minute_22 = kTime[nIdx++].ToString();

                        nTotalTime = kTime[0] + kTime[1] + kTime[2] + kTime[3] + kTime[4] + kTime[5];
                        kTotalKal = kKal[0] + kKal[1] + kKal[2] + kKal[3] + kKal[4] + kKal[5];
                        minute_23 = nTotalTime.ToString();
                        minute_24 = ((int)(kTotalKal + 0.5)).ToString() + "kcal";
                    }
                    else if (cnt == 24)
                    {
                        minute_25 = kTime[nIdx++].ToString();
                        minute_26 = kTime[nIdx++].ToString();
                        minute_27 = kTime[nIdx++].ToString();
                        minute_28 = kTime[nIdx++].ToString();
                        minute_29 = kTime[nIdx++].ToString();
                        minute_30 = kTime[nIdx++].ToString();

                        nTotalTime = kTime[0] + kTime[1] + kTime[2] + kTime[3] + kTime[4] + kTime[5];
                        kTotalKal = kKal[0] + kKal[1] + kKal[2] + kKal[3] + kKal[4] + kKal[5];
                        minute_31 = nTotalTime.ToString();
                        minute_32 = ((int)(kTotalKal + 0.5)).ToString() + "kcal";
                    }
                    else if (cnt == 32)
                    {
                        minute_33 = kTime[nIdx++].ToString();
                        minute_34 = kTime[nIdx++].ToString();
                        minute_35 = kTime[nIdx++].ToString();
                        minute_36 = kTime[nIdx++].ToString();
                        minute_37 = kTime[nIdx++].ToString();
                        minute_38 = kTime[nIdx++].ToString();

                        nTotalTime = kTime[0] + kTime[1] + kTime[2] + kTime[3] + kTime[4] + kTime[5];
                        kTotalKal = kKal[0] + kKal[1] + kKal[2] + kKal[3] + kKal[4] + kKal[5];
                        minute_39 = nTotalTime.ToString();
                        minute_40 = ((int)(kTotalKal + 0.5)).ToString() + "kcal";
                    }
                }
                catch
                {
                }
            }
            else
            {
                // Empty strings, not "0", are written so the view shows blank cells instead of
                // numbers from a previous record.
                minute_1 = string.Empty;
                minute_2 = string.Empty;
                minute_3 = string.Empty;
                minute_4 = string.Empty;
                minute_5 = string.Empty;
                minute_6 = string.Empty;
                minute_7 = string.Empty;
                minute_8 = string.Empty;
                minute_9 = string.Empty;
                minute_10 = string.Empty;
                minute_11 = string.Empty;
                minute_12 = string.Empty;
                minute_13 = string.Empty;
                minute_14 = string.Empty;
                minute_15 = string.Empty;
                minute_16 = string.Empty;
                minute_17 = string.Empty;
                minute_18 = string.Empty;
                minute_19 = string.Empty;
                minute_20 = string.Empty;
                minute_21 = string.Empty;
                minute_22 = string.Empty;
                minute_23 = string.Empty;
                minute_24 = string.Empty;
                minute_25 = string.Empty;
                minute_26 = string.Empty;
                minute_27 = string.Empty;
                minute_28 = string.Empty;
                minute_29 = string.Empty;
                minute_30 = string.Empty;
                minute_31 = string.Empty;
                minute_32 = string.Empty;
                minute_33 = string.Empty;
                minute_34 = string.Empty;
                minute_35 = string.Empty;
                minute_36 = string.Empty;
                minute_37 = string.Empty;
                minute_38 = string.Empty;
                minute_39 = string.Empty;
                minute_40 = string.Empty;
            }
        }
			#region WPF/Binding用プロパティ
			/// <summary>
			/// The getter formats _nExercisePrescriptionCalory into the resource text, while the
			/// setter stores into _sExercisePrescriptionCalory, the same field
			/// ExercisePrescriptionCalory uses; setting either property announces only its own
			/// name.
			/// </summary>
			public string TitleExercisePrescriptionCalory
			{
				get { return string.Format(Braledor.Manager.Properties.Resources.EXERCISE_Prescription_Calorie, _nExercisePrescriptionCalory); }
				set
				{
					_sExercisePrescriptionCalory = value;
					RaisePropertyChanged("TitleExercisePrescriptionCalory");
				}
			}
			/// <summary>
			/// Stores the text and int.Parses it on every read; the stored text must be an integer,
			/// which both the initial "0" and GetCalory's 220 minus age are.
			/// </summary>
			public string TitleMaxPulse
			{
				get { return string.Format(Braledor.Manager.Properties.Resources.EXERCISE_Maximum_Heart, int.Parse(_sMaxPulse)); }
				set
				{
					_sMaxPulse = value;
					RaisePropertyChanged("TitleMaxPulse");
				}
			}
			/// <summary>
			/// Inserts the stored range text, such as "108~135", by a plain Replace of "{0}", so no
			/// other format braces in the resource are interpreted.
			/// </summary>
			public string TitleTargetPulse
			{
				get { return Braledor.Manager.Properties.Resources.EXERCISE_Target_Heart.Replace("{0}", _sTargetPulse); }
				set
				{
					_sTargetPulse = value;
					RaisePropertyChanged("TitleTargetPulse");
				}
			}
			/// <summary>
			/// Returns the bare range text; it raises no notification of its own, so a binding to
			/// it does not refresh when TitleTargetPulse is set.
			/// </summary>
			public string TitleTargetPulseValue
			{
				get { return _sTargetPulse; }
			}
			/// <summary>
			/// Both comment properties always notify on set; Get_exerciseImageLoad writes this one
			/// only for codes 1 to 6.
			/// </summary>
			public string CommentTextBlock
			{
				get { return _CommentTextBlock; }
				set
				{
					_CommentTextBlock = value;
					RaisePropertyChanged("CommentTextBlock");
				}
			}
			/// <summary>
			/// Popup comment chosen purely by the category code in the switch at the end of
			/// Get_exerciseImageLoad.
			/// </summary>
			public string CommentTextBootomBlock
			{
				get { return _CommentTextBootomBlock; }
				set
				{
					_CommentTextBootomBlock = value;
					RaisePropertyChanged("CommentTextBootomBlock");
				}
			}
			public string exercise_1
			{
				get { return _exercise_1; }
				set
				{
					_exercise_1 = value;
					RaisePropertyChanged("exercise_1");
				}
			}
			public string exercise_2
			{
				get { return _exercise_2; }
				set
				{
					_exercise_2 = value;
					RaisePropertyChanged("exercise_2");
				}
			}
			public string exercise_3
			{
				get { return _exercise_3; }
				set
				{
					_exercise_3 = value;
					RaisePropertyChanged("exercise_3");
				}
			}
			public string exercise_4
			{
				get { return _exercise_4; }
				set
				{
					_exercise_4 = value;
					RaisePropertyChanged("exercise_4");
				}
			}
			public string exercise_5
			{
				get { return _exercise_5; }
				set
				{
					_exercise_5 = value;
					RaisePropertyChanged("exercise_5");
				}
			}
			public string exercise_6
			{
				get { return _exercise_6; }
				set
				{
					_exercise_6 = value;
					RaisePropertyChanged("exercise_6");
				}
			}
			public string exercise_7
			{
				get { return _exercise_7; }
				set
				{
					_exercise_7 = value;
					RaisePropertyChanged("exercise_7");
				}
			}
			public string exercise_8
			{
				get { return _exercise_8; }
				set
				{
					_exercise_8 = value;
					RaisePropertyChanged("exercise_8");
				}
			}
			public string exercise_9
			{
				get { return _exercise_9; }
				set
				{
					_exercise_9 = value;
					RaisePropertyChanged("exercise_9");
				}
			}
			public string exercise_10
			{
				get { return _exercise_10; }
				set
				{
					_exercise_10 = value;
					RaisePropertyChanged("exercise_10");
				}
			}
			public string exercise_11
			{
				get { return _exercise_11; }
				set
				{
					_exercise_11 = value;
					RaisePropertyChanged("exercise_11");
				}
			}
			public string exercise_12
			{
				get { return _exercise_12; }
				set
				{
					_exercise_12 = value;
					RaisePropertyChanged("exercise_12");
				}
			}
			public string exercise_13
			{
				get { return _exercise_13; }
				set
				{
					_exercise_13 = value;
					RaisePropertyChanged("exercise_13");
				}
			}
			public string exercise_14
			{
				get { return _exercise_14; }
				set
				{
					_exercise_14 = value;
					RaisePropertyChanged("exercise_14");
				}
			}
			public string exercise_15
			{
				get { return _exercise_15; }
				set
				{
					_exercise_15 = value;
					RaisePropertyChanged("exercise_15");
				}
			}
			public string exercise_16
			{
				get { return _exercise_16; }
				set
				{
					_exercise_16 = value;
					RaisePropertyChanged("exercise_16");
				}
			}
			public string exercise_17
			{
				get { return _exercise_17; }
				set
				{
					_exercise_17 = value;
					RaisePropertyChanged("exercise_17");
				}
			}
			public string exercise_18
			{
				get { return _exercise_18; }
				set
				{
					_exercise_18 = value;
					RaisePropertyChanged("exercise_18");
				}
			}
			public string exercise_19
			{
				get { return _exercise_19; }
				set
				{
					_exercise_19 = value;
					RaisePropertyChanged("exercise_19");
				}
			}
			public string exercise_20
			{
				get { return _exercise_20; }
				set
				{
					_exercise_20 = value;
					RaisePropertyChanged("exercise_20");
				}
			}
			public string exercise_21
			{
				get { return _exercise_21; }
				set
				{
					_exercise_21 = value;
					RaisePropertyChanged("exercise_21");
				}
			}
			public string exercise_22
			{
				get { return _exercise_22; }
				set
				{
					_exercise_22 = value;
					RaisePropertyChanged("exercise_22");
				}
			}
			public string exercise_23
			{
				get { return _exercise_23; }
				set
				{
					_exercise_23 = value;
					RaisePropertyChanged("exercise_23");
				}
			}
			public string exercise_24
			{
				get { return _exercise_24; }
				set
				{
					_exercise_24 = value;
					RaisePropertyChanged("exercise_24");
				}
			}
			public string exercise_25
			{
				get { return _exercise_25; }
				set
				{
					_exercise_25 = value;
					RaisePropertyChanged("exercise_25");
				}
			}
			public string exercise_26
			{
				get { return _exercise_26; }
				set
				{
					_exercise_26 = value;
					RaisePropertyChanged("exercise_26");
				}
			}
			public string exercise_27
			{
				get { return _exercise_27; }
				set
				{
					_exercise_27 = value;
					RaisePropertyChanged("exercise_27");
				}
			}
			public string exercise_28
			{
				get { return _exercise_28; }
				set
				{
					_exercise_28 = value;
					RaisePropertyChanged("exercise_28");
				}
			}
			public string exercise_29
			{
				get { return _exercise_29; }
				set
				{
					_exercise_29 = value;
					RaisePropertyChanged("exercise_29");
				}
			}
			public string exercise_30
			{
				get { return _exercise_30; }
				set
				{
					_exercise_30 = value;
					RaisePropertyChanged("exercise_30");
				}
			}
			/// <summary>
			/// Block 1, written by the offset-0 call: minute_1 to minute_6 are the six activity
			/// minutes.
			/// </summary>
			public string minute_1
			{
				get { return _minute_1; }
				set
				{
					_minute_1 = value;
					RaisePropertyChanged("minute_1");
				}
			}
			public string minute_2
			{
				get { return _minute_2; }
				set
				{
					_minute_2 = value;
					RaisePropertyChanged("minute_2");
				}
			}
			public string minute_3
			{
				get { return _minute_3; }
				set
				{
					_minute_3 = value;
					RaisePropertyChanged("minute_3");
				}
			}
			public string minute_4
			{
				get { return _minute_4; }
				set
				{
					_minute_4 = value;
					RaisePropertyChanged("minute_4");
				}
			}
			public string minute_5
			{
				get { return _minute_5; }
				set
				{
					_minute_5 = value;
					RaisePropertyChanged("minute_5");
				}
			}
			public string minute_6
			{
				get { return _minute_6; }
				set
				{
					_minute_6 = value;
					RaisePropertyChanged("minute_6");
				}
			}
			/// <summary>
			/// Block totals: minute_7 is the total minutes and minute_8 the rounded kcal text; the
			/// same two positions close every block (15/16, 23/24, 31/32, 39/40).
			/// </summary>
			public string minute_7
			{
				get { return _minute_7; }
				set
				{
					_minute_7 = value;
					RaisePropertyChanged("minute_7");
				}
			}
			public string minute_8
			{
				get { return _minute_8; }
				set
				{
					_minute_8 = value;
					RaisePropertyChanged("minute_8");
				}
			}
			/// <summary>
			/// Block 2, written by the offset-8 call, with minute_15 and minute_16 as its totals.
			/// </summary>
			public string minute_9
			{
				get { return _minute_9; }
				set
				{
					_minute_9 = value;
					RaisePropertyChanged("minute_9");
				}
			}
			public string minute_10
			{
				get { return _minute_10; }
				set
				{
					_minute_10 = value;
					RaisePropertyChanged("minute_10");
				}
			}
			public string minute_11
			{
				get { return _minute_11; }
				set
				{
					_minute_11 = value;
					RaisePropertyChanged("minute_11");
				}
			}
			public string minute_12
			{
				get { return _minute_12; }
				set
				{
					_minute_12 = value;
					RaisePropertyChanged("minute_12");
				}
			}
			public string minute_13
			{
				get { return _minute_13; }
				set
				{
					_minute_13 = value;
					RaisePropertyChanged("minute_13");
				}
			}
			public string minute_14
			{
				get { return _minute_14; }
				set
				{
					_minute_14 = value;
					RaisePropertyChanged("minute_14");
				}
			}
			public string minute_15
			{
				get { return _minute_15; }
				set
				{
					_minute_15 = value;
					RaisePropertyChanged("minute_15");
				}
			}
			public string minute_16
			{
				get { return _minute_16; }
				set
				{
					_minute_16 = value;
					RaisePropertyChanged("minute_16");
				}
			}
			/// <summary>
			/// Block 3, written by the offset-16 call, with minute_23 and minute_24 as its totals.
			/// </summary>
			public string minute_17
			{
				get { return _minute_17; }
				set
				{
					_minute_17 = value;
					RaisePropertyChanged("minute_17");
				}
			}
			public string minute_18
			{
				get { return _minute_18; }
				set
				{
					_minute_18 = value;
					RaisePropertyChanged("minute_18");
				}
			}
			public string minute_19
			{
				get { return _minute_19; }
				set
				{
					_minute_19 = value;
					RaisePropertyChanged("minute_19");
				}
			}
			public string minute_20
			{
				get { return _minute_20; }
				set
				{
					_minute_20 = value;
					RaisePropertyChanged("minute_20");
				}
			}
			public string minute_21
			{
				get { return _minute_21; }
				set
				{
					_minute_21 = value;
					RaisePropertyChanged("minute_21");
				}
			}
			public string minute_22
			{
				get { return _minute_22; }
				set
				{
					_minute_22 = value;
					RaisePropertyChanged("minute_22");
				}
			}
			public string minute_23
			{
				get { return _minute_23; }
				set
				{
					_minute_23 = value;
					RaisePropertyChanged("minute_23");
				}
			}
			public string minute_24
			{
				get { return _minute_24; }
				set
				{
					_minute_24 = value;
					RaisePropertyChanged("minute_24");
				}
			}
			/// <summary>
			/// Block 4, written by the offset-24 call, with minute_31 and minute_32 as its totals.
			/// </summary>
			public string minute_25
			{
				get { return _minute_25; }
				set
				{
					_minute_25 = value;
					RaisePropertyChanged("minute_25");
				}
			}
			public string minute_26
			{
				get { return _minute_26; }
				set
				{
					_minute_26 = value;
					RaisePropertyChanged("minute_26");
				}
			}
			public string minute_27
			{
				get { return _minute_27; }
				set
				{
					_minute_27 = value;
					RaisePropertyChanged("minute_27");
				}
			}
			public string minute_28
			{
				get { return _minute_28; }
				set
				{
					_minute_28 = value;
					RaisePropertyChanged("minute_28");
				}
			}
			public string minute_29
			{
				get { return _minute_29; }
				set
				{
					_minute_29 = value;
					RaisePropertyChanged("minute_29");
				}
			}
			public string minute_30
			{
				get { return _minute_30; }
				set
				{
					_minute_30 = value;
					RaisePropertyChanged("minute_30");
				}
			}
			public string minute_31
			{
				get { return _minute_31; }
				set
				{
					_minute_31 = value;
					RaisePropertyChanged("minute_31");
				}
			}
			public string minute_32
			{
				get { return _minute_32; }
				set
				{
					_minute_32 = value;
					RaisePropertyChanged("minute_32");
				}
			}
			/// <summary>
			/// Block 5, written by the offset-32 call, with minute_39 and minute_40 as its totals.
			/// </summary>
			public string minute_33
			{
				get { return _minute_33; }
				set
				{
					_minute_33 = value;
					RaisePropertyChanged("minute_33");
				}
			}
			public string minute_34
			{
				get { return _minute_34; }
				set
				{
					_minute_34 = value;
					RaisePropertyChanged("minute_34");
				}
			}
			public string minute_35
			{
				get { return _minute_35; }
				set
				{
					_minute_35 = value;
					RaisePropertyChanged("minute_35");
				}
			}
			public string minute_36
			{
				get { return _minute_36; }
				set
				{
					_minute_36 = value;
					RaisePropertyChanged("minute_36");
				}
			}
			public string minute_37
			{
				get { return _minute_37; }
				set
				{
					_minute_37 = value;
					RaisePropertyChanged("minute_37");
				}
			}
			public string minute_38
			{
				get { return _minute_38; }
				set
				{
					_minute_38 = value;
					RaisePropertyChanged("minute_38");
				}
			}
			public string minute_39
			{
				get { return _minute_39; }
				set
				{
					_minute_39 = value;
					RaisePropertyChanged("minute_39");
				}
			}
			/// <summary>
			/// Last field of block 5: total kcal text such as "303kcal", or empty when the exercise
			/// prescription is not positive.
			/// </summary>
			public string minute_40
			{
				get { return _minute_40; }
				set
				{
					_minute_40 = value;
					RaisePropertyChanged("minute_40");
				}
			}
			#endregion
    }
}
