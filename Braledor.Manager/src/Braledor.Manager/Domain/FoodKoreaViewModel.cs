/*
 * Turns one body-composition analysis into a diet and exercise screen for WPF binding: a ten-day
 * plan of three meals and two snacks per day, calorie targets, pulse ranges and minutes per
 * activity. Setting Analysis or AnalysisSet picks the Korean or Japanese card set from the
 * language code. For either of those two it runs GetCalory, which copies targets from
 * CalorySubModel and then calls GetFoodMenu and Get_exerciseImageLoad in that order. GetFoodMenu
 * either restores a plan stored through the FoodKor REST endpoint or builds one from the local
 * Access file, rounding the meal prescription to a 100 kcal band, and saves a built plan back.
 * Meal and snack rows pass through the strArr and sArrTot arrays, which must be filled before
 * SetBoundData slices them into per-day properties that SaveFoodUserData later joins with '@' and
 * ',' separators.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Windows;

using RestSharp;

using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Util;

using ManagerProperties = Braledor.Manager.Properties;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// View model behind the diet and exercise cards. Every public setter raises PropertyChanged
    /// through the MVVM Light base so bound controls refresh, and most setters raise it even when
    /// the value is unchanged. The REST and database calls run synchronously inside property
    /// setters and methods, so they block the calling thread until they return.
    /// </summary>
    class FoodKoreaViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// The analysis currently on screen, null until Analysis or AnalysisSet is first assigned.
        /// GetCalory, GetFoodMenu, SaveFoodUserData and Get_exerciseImageLoad all read member id,
        /// date, weight, age or sex from it, so none of them may run before it is set.
        /// </summary>
        private Analysis _analysis;

        /// <summary>
        /// Replaced by a fresh CalorySubModel on every GetCalory call. Its integer and string
        /// results are copied into the fields below at once and are not read from the model later.
        /// </summary>
        private CalorySubModel CaloryModel;

        /// <summary>
        /// Location of the Access food database, built from the application base directory. This
        /// path, _mdbFoodId and _mdbFoodPwd are handed unchanged to every
        /// AccessDB.AccessSelectQuery call in this class.
        /// </summary>
        private string _mdbFoodfile = AppDomain.CurrentDomain.BaseDirectory + @"\food.mdb";
        private string _mdbFoodId = "Admin";
        private string _mdbFoodPwd = string.Empty;

        /// <summary>
        /// Backing fields for the seven card visibilities. SetCardVisibiliry writes all seven
        /// together, so exactly one language's cards, or none, are visible at a time.
        /// </summary>
        private Visibility _visibilityCardJapanFoodPegTop;
        private Visibility _visibilityCardJapanFoodCalory;         
        private Visibility _visibilityCardJapanFoodList;
        private Visibility _visibilityCardJapanExercise;
        private Visibility _visibilityCardKoreaFoodCalory;
        private Visibility _visibilityCardKoreaFoodList;
        private Visibility _visibilityCardKoreaExercise;
        /// <summary>
        /// Integer behind the Calory property. The setter parses text into it, so it always holds a
        /// whole number even though the property is exposed as a string.
        /// </summary>
        private int _nCalory;
        private int _nOneDayControl = 0;       // 1일 톨(kcal)
        private int _nTargetCalory = 0;        // 목표 섭취 칼로리(kcal)
        private int _nExerciseControl = 0;     // 활동 에너지의 매일 컨트롤(kcal)
        /// <summary>
        /// Calorie total that Get_exerciseImageLoad splits across activities. A value of zero or
        /// less makes every minute cell empty instead.
        /// </summary>
        private int _nExercisePrescriptionCalory = 0; // 운동 처방(kcal)
        private int _nEatControl = 0;          // 식사 컨트롤
        /// <summary>
        /// Input to GetEatCaloryDivide, which rounds it to the 100 kcal band that selects menu
        /// rows; SaveFoodUserData also stores it as u_foodCal.
        /// </summary>
        private int _nEatPrescriptionCalory = 0; // 식사 처방(kcal)
        private int _nControlPeriod = 0;       // 컨트롤에 요하는 기간(일)
        private string _sOneDayControl;            // 1일 톨(kcal)
        private string _sTargetCalory;             // 목표 섭취 칼로리(kcal)
        private string _sExerciseControl;          // 활동 에너지의 매일 컨트롤(kcal)
        private string _sExercisePrescriptionCalory; // 운동 처방(kcal)
        private string _sEatControl;               // 식사 컨트롤
        private string _sEatPrescriptionCalory;    // 식사 처방(kcal)
        private string _sTargetWeight;              // 목표 체중(%1.f)
        private string _sControlPeriod;            // 컨트롤 조건
        private string _sWeightControl;
        private string _sBodyFatMassControl;
        private string _sMuscleMassControl;
        private string _sBasalMetabolicRate;       // 기초 대사량
        private string _sControlTitle;
        private string _sControlComment;           // 지도판정
        /// <summary>
        /// Filled once in the constructor with the display text of each activity class, in the
        /// order ManagerCommon returns them.
        /// </summary>
        private List<string> _ActivityStatus = new List<string>();
        /// <summary>
        /// Public field that the OneWeekControl property also returns. The constructor replaces its
        /// initial empty list with the one ManagerCommon builds.
        /// </summary>
        public List<string> _OneWeekControl = new List<string>();
        /// <summary>
        /// Body-type code taken from CalorySubModel. Get_exerciseImageLoad uses it to choose the
        /// activity labels, the comment texts and the minute shares, and its switches only handle
        /// the values 1 to 6.
        /// </summary>
        private int _nControlGuideCalc = 0;              // 지도판정 계산시 참조 필요한 값
        /// <summary>
        /// GetCalory sets this to -1 as a screen-entry marker before GetFoodMenu replaces it. It is
        /// stored as u_action and restored from there with int.Parse.
        /// </summary>
        private int _nFoodBtnIndex = 0;          // 식사 선택 콤보 인덱스(0:한식, 1:중화요리, 2:양식, 3:분식)
        /// <summary>
        /// Radio-button states kept in step by ButtonCheck, which leaves at most one of the four
        /// true.
        /// </summary>
        private bool _IsFoodKoreaChecked = false;
        private bool _IsFoodChinaChecked = false;
        private bool _IsFoodWestChecked = false;
        private bool _IsFoodSnakChecked = false;

        /// <summary>
        /// Option lists for swapping a dish, filled by Get_initDatabaseFoodChange or
        /// Get_initDatabaseBetweenMealsChange. They stay null until one of those runs, and each
        /// list begins with the Food_SelectFood prompt text.
        /// </summary>
        private List<string> _lstFoodChange0;
        private List<string> _lstFoodChange1;
        private List<string> _lstFoodChange2;
        private List<string> _lstFoodChange3;
        private List<string> _lstFoodChange4;
        private List<string> _lstFoodChange5;
        private List<string> _lstFoodChange6;
        private List<string> _lstFoodChange7;

        /// <summary>
        /// 체중
        /// </summary>
        private string _sWeight;

        /// <summary>
        /// 체지방량
        /// </summary>
        private string _sBodyFatMass;

        /// <summary>
        /// 근육량
        /// </summary>
        private string _sMuscleMass;

        /// <summary>
        /// Bound text of each day's slots. _M, _L and _D come from the meal array and _S1 and _S2
        /// from the snack array. _T is the day's calorie total as bare digits. Dish names inside
        /// one slot are separated by "\r\n" for display.
        /// </summary>
        private string _s01Day_M;          // Day1_MEAL
        private string _s01Day_S1;         // Day1_SNACK1
        private string _s01Day_L;          // Day1_LUNCH
        private string _s01Day_S2;         // Day1_SNACK2        
        private string _s01Day_D;          // Day1_DINNER        
        private string _s01Day_T;          // Day1_Total
        private string _s02Day_M;          // Day2_MEAL
        private string _s02Day_S1;         // Day2_SNACK1
        private string _s02Day_L;          // Day2_LUNCH
        private string _s02Day_S2;         // Day2_SNACK2        
        private string _s02Day_D;          // Day2_DINNER        
        private string _s02Day_T;          // Day2_Total
        private string _s03Day_M;          // Day3_MEAL
        private string _s03Day_S1;         // Day3_SNACK1
        private string _s03Day_L;          // Day3_LUNCH
        private string _s03Day_S2;         // Day3_SNACK2        
        private string _s03Day_D;          // Day3_DINNER        
        private string _s03Day_T;          // Day3_Total
        private string _s04Day_M;          // Day4_MEAL
        private string _s04Day_S1;         // Day4_SNACK1
        private string _s04Day_L;          // Day4_LUNCH
        private string _s04Day_S2;         // Day4_SNACK2        
        private string _s04Day_D;          // Day4_DINNER        
        private string _s04Day_T;          // Day4_Total
        private string _s05Day_M;          // Day5_MEAL
        private string _s05Day_S1;         // Day5_SNACK1
        private string _s05Day_L;          // Day5_LUNCH
        private string _s05Day_S2;         // Day5_SNACK2        
        private string _s05Day_D;          // Day5_DINNER        
        private string _s05Day_T;          // Day5_Total
        private string _s06Day_M;          // Day6_MEAL
        private string _s06Day_S1;         // Day6_SNACK1
        private string _s06Day_L;          // Day6_LUNCH
        private string _s06Day_S2;         // Day6_SNACK2        
        private string _s06Day_D;          // Day6_DINNER        
        private string _s06Day_T;          // Day6_Total
        private string _s07Day_M;          // Day7_MEAL
        private string _s07Day_S1;         // Day7_SNACK1
        private string _s07Day_L;          // Day7_LUNCH
        private string _s07Day_S2;         // Day7_SNACK2        
        private string _s07Day_D;          // Day7_DINNER        
        private string _s07Day_T;          // Day7_Total
        private string _s08Day_M;          // Day8_MEAL
        private string _s08Day_S1;         // Day8_SNACK1
        private string _s08Day_L;          // Day8_LUNCH
        private string _s08Day_S2;         // Day8_SNACK2        
        private string _s08Day_D;          // Day8_DINNER        
        private string _s08Day_T;          // Day8_Total
        private string _s09Day_M;          // Day9_MEAL
        private string _s09Day_S1;         // Day9_SNACK1
        private string _s09Day_L;          // Day9_LUNCH
        private string _s09Day_S2;         // Day9_SNACK2        
        private string _s09Day_D;          // Day9_DINNER        
        private string _s09Day_T;          // Day9_Total
        private string _s10Day_M;          // Day10_MEAL
        private string _s10Day_S1;         // Day10_SNACK1
        private string _s10Day_L;          // Day10_LUNCH
        private string _s10Day_S2;         // Day10_SNACK2        
        private string _s10Day_D;          // Day10_DINNER        
        private string _s10Day_T;          // Day10_Total

        /// <summary>
        /// Per-slot calorie text. Each value already carries the "kcal" suffix that the database
        /// readers append, for example "520kcal". This set has no per-day total.
        /// </summary>
        private string _s01DayCalory_M;          // Day1_MEAL
        private string _s01DayCalory_S1;         // Day1_SNACK1
        private string _s01DayCalory_L;          // Day1_LUNCH
        private string _s01DayCalory_S2;         // Day1_SNACK2        
        private string _s01DayCalory_D;          // Day1_DINNER        
        private string _s02DayCalory_M;          // Day2_MEAL
        private string _s02DayCalory_S1;         // Day2_SNACK1
        private string _s02DayCalory_L;          // Day2_LUNCH
        private string _s02DayCalory_S2;         // Day2_SNACK2        
        private string _s02DayCalory_D;          // Day2_DINNER        
        private string _s03DayCalory_M;          // Day3_MEAL
        private string _s03DayCalory_S1;         // Day3_SNACK1
        private string _s03DayCalory_L;          // Day3_LUNCH
        private string _s03DayCalory_S2;         // Day3_SNACK2        
        private string _s03DayCalory_D;          // Day3_DINNER        
        private string _s04DayCalory_M;          // Day4_MEAL
        private string _s04DayCalory_S1;         // Day4_SNACK1
        private string _s04DayCalory_L;          // Day4_LUNCH
        private string _s04DayCalory_S2;         // Day4_SNACK2        
        private string _s04DayCalory_D;          // Day4_DINNER        
        private string _s05DayCalory_M;          // Day5_MEAL
        private string _s05DayCalory_S1;         // Day5_SNACK1
        private string _s05DayCalory_L;          // Day5_LUNCH
        private string _s05DayCalory_S2;         // Day5_SNACK2        
        private string _s05DayCalory_D;          // Day5_DINNER        
        private string _s06DayCalory_M;          // Day6_MEAL
        private string _s06DayCalory_S1;         // Day6_SNACK1
        private string _s06DayCalory_L;          // Day6_LUNCH
        private string _s06DayCalory_S2;         // Day6_SNACK2        
        private string _s06DayCalory_D;          // Day6_DINNER        
        private string _s07DayCalory_M;          // Day7_MEAL
        private string _s07DayCalory_S1;         // Day7_SNACK1
        private string _s07DayCalory_L;          // Day7_LUNCH
        private string _s07DayCalory_S2;         // Day7_SNACK2        
        private string _s07DayCalory_D;          // Day7_DINNER        
        private string _s08DayCalory_M;          // Day8_MEAL
        private string _s08DayCalory_S1;         // Day8_SNACK1
        private string _s08DayCalory_L;          // Day8_LUNCH
        private string _s08DayCalory_S2;         // Day8_SNACK2        
        private string _s08DayCalory_D;          // Day8_DINNER        
        private string _s09DayCalory_M;          // Day9_MEAL
        private string _s09DayCalory_S1;         // Day9_SNACK1
        private string _s09DayCalory_L;          // Day9_LUNCH
        private string _s09DayCalory_S2;         // Day9_SNACK2        
        private string _s09DayCalory_D;          // Day9_DINNER        
        private string _s10DayCalory_M;          // Day10_MEAL
        private string _s10DayCalory_S1;         // Day10_SNACK1
        private string _s10DayCalory_L;          // Day10_LUNCH
        private string _s10DayCalory_S2;         // Day10_SNACK2        
        private string _s10DayCalory_D;          // Day10_DINNER        

        /// <summary>
        /// Two comment texts under the exercise card. The upper one depends on the body-type group
        /// and the lower one on the exact body type. Only Get_exerciseImageLoad sets them.
        /// </summary>
        private string _CommentTextBlock ;
        private string _CommentTextBootomBlock;
        /// <summary>
        /// Thirty activity labels, taken in order from one '@'-separated resource string chosen by
        /// sex and body type.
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
        /// Forty minute cells in five blocks of eight. In each block, cells 1 to 6 hold minutes for
        /// six activities, cell 7 their sum and cell 8 the rounded kcal with a "kcal" suffix. Block
        /// n starts at cell 8n+1 and is written by the call whose cnt is 8n.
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
        /// <summary>
        /// Working arrays between the readers (database or GetFoodUserData) and SetBoundData: 30
        /// meal texts, their 30 "kcal" strings and 10 daily sums. They start empty, so SetBoundData
        /// throws on its first index until something has filled them.
        /// </summary>
        private string[] strArrFood = new string[0];
        private string[] strArrFoodCalory = new string[0];
        private string[] sArrTotFoodSum = new string[0];

        /// <summary>
        /// Snack counterparts: 20 texts, 20 "kcal" strings and 10 daily sums, two snacks per day.
        /// </summary>
        private string[] strArrSnack = new string[0];
        private string[] strArrSnackCalory = new string[0];
        private string[] sArrTotSnackSum = new string[0];

        /// <summary>
        /// Kept as numeric text because the TitleMaxPulse getter parses it with int.Parse. The
        /// target pulse holds a range such as "108~135" and is only ever substituted as text.
        /// </summary>
        private string _sMaxPulse = "0";
        private string _sTargetPulse = "0";

        /// <summary>
        /// Only fetches the two lookup lists. No analysis is loaded, so every bound value stays
        /// null or zero until Analysis is assigned.
        /// </summary>
        public FoodKoreaViewModel() 
        {
            List<ManagerCommon.ActivityClass> lstActivityClass = ManagerCommon.GetActivityClassList();

            // Copies only the label of each activity class, keeping list order.
            for(int i = 0; i < lstActivityClass.Count; i++)
            {
                _ActivityStatus.Add(lstActivityClass[i].strText);
            }

            // Replaces the field's initial empty list, so the OneWeekControl getter returns
            // ManagerCommon's list instance.
            _OneWeekControl = ManagerCommon.GetOneWeekControlList();
        }

        /// <summary>
        /// Recomputes only when the member id or date differs from the current analysis, so
        /// rebinding the same record does not re-query the server or the database. The value must
        /// not be null: its MEMBERID is read whenever an analysis is already held, and on the first
        /// assignment it goes straight to SetCardVisibiliry, which dereferences it.
        /// </summary>
        public Analysis Analysis
        {
            get { return _analysis; }
            set
            {
                if (_analysis == null || _analysis.MEMBERID != value.MEMBERID || _analysis.STDDATE != value.STDDATE)
                {
                    // Stored before SetCardVisibiliry runs, because that method and everything it
                    // calls read _analysis.
                    _analysis = value;  

                    SetCardVisibiliry();
                }
            }
        }

        /// <summary>
        /// Write-only variant that always replaces the analysis and recomputes, even for the same
        /// member and date. Every assignment therefore repeats the REST lookup and, when a plan is
        /// rebuilt, the save.
        /// </summary>
        public Analysis AnalysisSet
        {
            set
            {
                // No comparison is made here, unlike the Analysis setter.
                _analysis = value;

                SetCardVisibiliry();
            }
        }

        /// <summary>
        /// The language code comes from the machine's ApVersion together with the LanguageTag
        /// setting and is lower-cased before comparing, so "KR" and "kr" match alike. Only "kr" and
        /// "jp" run GetCalory. For any other code every card is collapsed, and the calorie, menu
        /// and exercise values from the previous analysis stay in the properties.
        /// </summary>
        private void SetCardVisibiliry()
        {
            string lcc = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, ManagerProperties.Settings.Default.LanguageTag).ToLower();

            // Shows the Korean cards and collapses the Japanese ones. GetCalory then loads
            // targets, the plan and the exercise values, which includes REST calls and Access
            // queries.
            if (lcc.Equals("kr"))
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
            else if (lcc.Equals("jp"))
            {
                // Mirrors the Korean branch with the card sets swapped. The same GetCalory path
                // runs, so the food plan is still fetched or built and saved for this analysis.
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
                // Collapses all seven cards. GetCalory is skipped, so nothing is fetched, built or
                // saved.
                VisibilityCardJapanFoodPegTop = Visibility.Collapsed;
                VisibilityCardJapanFoodCalory = Visibility.Collapsed;
                VisibilityCardJapanFoodList = Visibility.Collapsed;
                VisibilityCardJapanExercise = Visibility.Collapsed;

                VisibilityCardKoreaFoodCalory = Visibility.Collapsed;
                VisibilityCardKoreaFoodList = Visibility.Collapsed;
                VisibilityCardKoreaExercise = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 목표 달성 & 건강 계획 설정
        /// </summary>
        public void GetCalory()
        {
            // The integer fields must be copied before GetFoodMenu and Get_exerciseImageLoad run.
            // The plan reads _nEatPrescriptionCalory, and the exercise split reads
            // _nExercisePrescriptionCalory and _sExercisePrescriptionCalory.
            CaloryModel = new CalorySubModel(_analysis);

            _nOneDayControl = CaloryModel.nOneDayControl;
            _nTargetCalory  = CaloryModel.nTargetCalory;
            _nExerciseControl = CaloryModel.nExerciseControl;

            _nExercisePrescriptionCalory = CaloryModel.nExercisePrescriptionCalory; // 운동처방 칼로리
            
            // These integers, not the display strings, drive the menu band and the exercise
            // minutes, and they are what SaveFoodUserData stores.
            _nEatControl = CaloryModel.nEatControl; // 식사 현재 칼로리                        
            _nEatPrescriptionCalory = CaloryModel.nEatPrescriptionCalory; // 섭취 처방 칼로리

            _nControlPeriod = CaloryModel.nControlPeriod; //컨트롤에 요하는 기간

            // Passes through text: the Calory setter parses the string back with int.Parse and
            // raises the change for bindings.
            Calory = CaloryModel.nCalory.ToString();
                
            // Display strings go through their properties so each raises its own change event.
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

            // Kept for the end of this method, where it selects the exercise tables and comments.
            _nControlGuideCalc = CaloryModel.nControlGuideCalc;

            // The "##0.0" format keeps one rounded decimal, so a weight of 72.46 shows as "72.5".
            Weight = string.Format("{0:##0.0}", _analysis.Weight.Value);
            BodyFatMass = string.Format("{0:##0.0}", _analysis.BodyFatMass.Value);
            MuscleMass = string.Format("{0:##0.0}", _analysis.MuscleMass.Value);

            // -1 marks screen entry. GetFoodMenu then restores the saved plan or, if the server
            // has none, builds and saves a plan for cuisine 0.
            nFoodBtnIndex = -1;
            GetFoodMenu(nFoodBtnIndex);

            // Top Card 최신 업로드 데이터로
            TitleExercisePrescriptionCalory = _sExercisePrescriptionCalory;
            // Maximum pulse as 220 minus age: age 40 gives "180". It is stored as text and parsed
            // again by the TitleMaxPulse getter.
            TitleMaxPulse = (220 - _analysis.Age).ToString();            
            // Range of 60% to 75% of that maximum, each bound truncated by the int cast. Age 40
            // gives 180 × 0.6 = 108 and 180 × 0.75 = 135, so "108~135". Age 35 gives 111 and
            // 138.75, which is cut to 138.
            TitleTargetPulse = ((int)((220 - _analysis.Age) * 0.6f)).ToString() + "~" + ((int)((220 - _analysis.Age) * 0.75f)).ToString();

            // 사진 불러오기 및 코멘트 설정
            Get_exerciseImageLoad(_nControlGuideCalc);
                      
        }

        /// <summary>
        /// The visibility setters are private, so only SetCardVisibiliry changes them. Unlike the
        /// other setters here, they raise PropertyChanged only when the value actually differs.
        /// </summary>
        public Visibility VisibilityCardJapanFoodPegTop
        {
            get { return _visibilityCardJapanFoodPegTop; }
            private set
            {
                if (_visibilityCardJapanFoodPegTop != value)
                {
                    _visibilityCardJapanFoodPegTop = value;
                    RaisePropertyChanged("VisibilityCardJapanFoodPegTop");
                }
            }
        }

        public Visibility VisibilityCardJapanFoodCalory
        {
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

        public Visibility VisibilityCardJapanFoodList
        {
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
        
        public Visibility VisibilityCardJapanExercise
        {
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

        public Visibility VisibilityCardKoreaFoodCalory
        {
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

        public Visibility VisibilityCardKoreaFoodList
        {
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
        public Visibility VisibilityCardKoreaExercise
        {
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

        /// <summary>
        /// Returns the list itself, so anything added to it changes what the view shows without a
        /// change event.
        /// </summary>
        public List<string> ActivityStatus
        {
            get { return _ActivityStatus; }
        }

        /// <summary>
        /// Same list instance as the public _OneWeekControl field. Replacing the field later raises
        /// no change event for this property.
        /// </summary>
        public List<string> OneWeekControl
        {
            get { return _OneWeekControl; }
        }

        /// <summary>
        /// 체중
        /// sWeight_ControlWeight
        /// </summary>
        public string Weight
        {
            get { return _sWeight; }
            // GetCalory sets this from the analysis weight formatted to one decimal. The change is
            // raised even for identical text.
            set
            {
                _sWeight = value;
                RaisePropertyChanged("Weight");
            }
        }

        /// <summary>
        /// 체지방량
        /// sBodyFat_ControlFat
        /// </summary>
        public string BodyFatMass
        {
            get { return _sBodyFatMass; }
            set
            {
                _sBodyFatMass = value;
                RaisePropertyChanged("BodyFatMass");
            }
        }

        /// <summary>
        /// 근육량
        /// sMusuleMass_ControlSloMass
        /// </summary>
        public string MuscleMass
        {
            get { return _sMuscleMass; }
            set
            {
                _sMuscleMass = value;
                RaisePropertyChanged("MuscleMass");
            }
        }

        /// <summary>
        /// 현재 체중(Weight) * 25
        /// 일일 섭취량
        /// sQuote25_OneDayControl
        /// </summary>
        public string OneDayControl
        {
            get { return _sOneDayControl; }
            set
            {
                _sOneDayControl = value;
                RaisePropertyChanged("OneDayControl");
            }
        }

        /// <summary>
        /// 기초대사량 * 1.2 + 운동처방 칼로리
        /// 적정 섭취량
        /// sQuote_TargetCalory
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

        /// <summary>
        /// 운동으로 소비한 칼로리
        /// ※일수를 나눈 평균 칼로리
        /// sExerciseCalory_ExerciseControl
        /// </summary>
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
        /// 기초대사량 * 0.3
        /// 운동 처방 칼로리
        /// sPrescriptionCalory_ExercisePrescriptionCalory
        /// </summary>
        public string ExercisePrescriptionCalory
        {
            get { return _sExercisePrescriptionCalory; }
            set
            {
                // Shares its backing field with the TitleExercisePrescriptionCalory setter.
                // Get_exerciseImageLoad also substitutes this text for %CALORY% in the calorie
                // comment.
                _sExercisePrescriptionCalory = value;
                RaisePropertyChanged("ExercisePrescriptionCalory");
            }
        }

        /// <summary>
        /// 지도판정에서 계산된 칼로리 값 
        /// 식사 설명 컨트롤
        /// sControlDiet_EatControl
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

        /// <summary>
        /// 적정섭취칼로리 - 운동 처방 칼로리
        /// 식사 처방 칼로리
        /// </summary>
        public string EatPrescriptionCalory
        {
            get { return _sEatPrescriptionCalory; }
            set
            {
                // Text only. The plan is built from the integer _nEatPrescriptionCalory, so
                // setting this string does not change the menu.
                _sEatPrescriptionCalory = value;
                RaisePropertyChanged("EatPrescriptionCalory");
            }
        }

        /// <summary>
        /// A Unit setting of 1 selects the pound label and any other value the kilogram label. The
        /// value is computed on each read with no change event, so a unit switch shows only when
        /// the binding reads it again.
        /// </summary>
        public string UnitKgLb
        {
            get
            {
                if (ManagerProperties.Settings.Default.Unit == 1) // unit - 0:kg, 1:lb
                {
                    return ManagerProperties.Resources.BracketLb;
                }
                else
                {
                    return ManagerProperties.Resources.BracketKg;
                }
            }
        }


        /// <summary>
        /// 체중 * 0.95
        /// 목표 체중
        /// sWeightTarget_TargetWeight
        /// </summary>
        public string TargetWeight
        {
            get
            {
                return _sTargetWeight;
            }
            set
            {
                _sTargetWeight = value;
                RaisePropertyChanged("TargetWeight");
            }

        }

        /// <summary>
        /// 지도판정 코멘트와 섭취칼로리 보정 코멘트 결합하여 표시  
        /// 컨트롤 조건
        /// _nControlPeriod == 0:2~5주간, 1:1~2주간, 2:1주간
        /// </summary>
        public string ControlPeriod
        {
            get { return _sControlPeriod; }
            set
            {
                // The text set here is what SaveFoodUserData stores as u_targetTerm.
                _sControlPeriod = value;
                RaisePropertyChanged("ControlPeriod");
            }
        }

        /// <summary>
        /// sWeight_ControlWeight
        /// </summary>
        public string WeightControl
        {
            get { return _sWeightControl; }
            set
            {
                _sWeightControl = value;
                RaisePropertyChanged("WeightControl");
            }
        }

        /// <summary>
        /// sBodyFat_ControlFat
        /// </summary>
        public string BodyFatMassControl
        {
            get { return _sBodyFatMassControl; }
            set
            {
                _sBodyFatMassControl = value;
                RaisePropertyChanged("BodyFatMassControl");
            }
        }

        /// <summary>
        /// sMusuleMass_ControlSloMass
        /// </summary>
        public string MuscleMassControl
        {
            get { return _sMuscleMassControl; }
            set
            {
                _sMuscleMassControl = value;
                RaisePropertyChanged("MuscleMassControl");
            }
        }

        /// <summary>
        /// sBasalMetabolism_BasalMetabolism
        /// </summary>
        public string BasalMetabolicRate
        {
            get { return _sBasalMetabolicRate; }
            set
            {
                _sBasalMetabolicRate = value;
                RaisePropertyChanged("BasalMetabolicRate");
            }
        }

        /// <summary>
        /// The getter returns the parsed integer as text, so "02100" reads back as "2100". The
        /// setter throws FormatException for text that is not a whole number, such as "2100.5".
        /// </summary>
        public string Calory
        {            
            get { return _nCalory.ToString(); }
            set
            {
                _nCalory = int.Parse(value);
                RaisePropertyChanged("Calory");
            }
        }

        /// <summary>
        /// sControlLevel_ControlTitle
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

        /// <summary>
        /// sControlLevel_ControlComment
        /// </summary>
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
        /// 저장된 음식 데이터를 불러오거나 새로 만든다
        /// </summary>
        /// <param name="nBtnIndex"></param>
        public void GetFoodMenu(int nBtnIndex)
        {
            // The application-wide REST client. Find always runs first, so the branch below can
            // tell whether a plan is stored for this member and date.
            BraledorApi braledorApi = ((App)App.Current).BraledorRestClient;
            IRestResponse<List<FoodKorUserData>> foodData;

            // foodData carries the HTTP status, and FoodResult is the decoded body. FoodResult is
            // indexed only when the status is something other than NotFound.
            List<FoodKorUserData> FoodResult = braledorApi.FoodKor.Find(_analysis.MEMBERID, _analysis.STDDATE, out foodData);

            // A negative index means screen entry: reuse the stored plan if there is one. A
            // non-negative index means a cuisine was picked, so the plan is always rebuilt from
            // the database and overwrites the stored one.
            if (nBtnIndex < 0)
            {
                // With no stored plan, -1 becomes cuisine 0 and a fresh plan is built and saved.
                if (foodData.StatusCode == HttpStatusCode.NotFound) // 음식 데이터가 없으면 새로 만들어준다
                {
                    if (nBtnIndex == -1)        // 화면 진입시
                    {
                        nBtnIndex = 0;       // 0:한식, 1: 중식 2: 양식 3:분식                                
                    }

                    // Stored before the build so that the record SaveFoodUserData writes names the
                    // cuisine actually shown in u_action.
                    nFoodBtnIndex = nBtnIndex;

                    // Builds the menu from the calorie band of the current meal prescription.
                    Get_foodDisp(nFoodBtnIndex, 1, 10);

                    // DB에 음식 데이터 저장
                    SaveFoodUserData();
                }
                else
                {
                    // Every status other than NotFound lands here, including server errors, so the
                    // response must hold at least one record. The cuisine index is parsed from
                    // u_action of the first record, and the stored text is shown as saved, even if
                    // the current meal prescription would now round to a different calorie band.
                    nFoodBtnIndex = int.Parse(FoodResult[0].u_action);

                    // 식사 처방 칼로리 맞는 데이터 가져오기
                    GetFoodUserData(FoodResult[0]);   // typeTempFood 
                }
            }
            else
            {
                // A picked cuisine always rebuilds and saves, replacing whatever plan was stored
                // for this date.
                nFoodBtnIndex = nBtnIndex;

                Get_foodDisp(nFoodBtnIndex, 1, 10);

                // DB에 음식 데이터 저장
                SaveFoodUserData();
            }

            // Runs on every path so the radio buttons match the cuisine actually shown.
            ButtonCheck(nFoodBtnIndex);
        }

        /// <summary>
        /// Sets all four flags on each call: exactly one is true for 0 to 3 and none for any other
        /// value, including -1.
        /// </summary>
        public void ButtonCheck(int nTempFoodBtnIndex)
        {            
            switch (nTempFoodBtnIndex)
            {
                case 0:     // 한식
                    IsFoodKoreaChecked = true;
                    IsFoodChinaChecked = false;
                    IsFoodWestChecked = false;
                    IsFoodSnakChecked = false;
                    break;
                case 1:     // 중화 요리
                    IsFoodKoreaChecked = false;
                    IsFoodChinaChecked = true;
                    IsFoodWestChecked = false;
                    IsFoodSnakChecked = false;
                    break;
                case 2:     // 양식
                    IsFoodKoreaChecked = false;
                    IsFoodChinaChecked = false;
                    IsFoodWestChecked = true;
                    IsFoodSnakChecked = false;
                    break;
                case 3:     // 분식
                    IsFoodKoreaChecked = false;
                    IsFoodChinaChecked = false;
                    IsFoodWestChecked = false;
                    IsFoodSnakChecked = true;
                    break;
                default:
                    IsFoodKoreaChecked = false;
                    IsFoodChinaChecked = false;
                    IsFoodWestChecked = false;
                    IsFoodSnakChecked = false;
                    break;
            }
        }


        /// <summary>
        /// flag1 picks the cuisine table (0 to 3). Both readers must fill the arrays before
        /// SetBoundData slices them. Any exception thrown here, including an index error from too
        /// few rows, is swallowed with no log, and the bound texts of the previous plan stay on
        /// screen.
        /// </summary>
        public void Get_foodDisp(int flag1, int flag2, int flag3)
        {
            int nGv_calory = 0;

            try
            {   
                // A meal prescription of 1723 kcal, for example, selects the 1700 rows.
                nGv_calory = GetEatCaloryDivide(_nEatPrescriptionCalory);
                // The bool each reader returns is discarded here. After a failed read, the ref
                // arrays hold either their previous contents or newly sized arrays filled up to
                // the failing row.
                Get_initDatabaseFood(flag1, flag2, flag3, nGv_calory, ref strArrFood, ref strArrFoodCalory, ref sArrTotFoodSum);
                Get_initDatabaseBetweenMeals(flag1, flag2, flag3, nGv_calory, ref strArrSnack, ref strArrSnackCalory, ref sArrTotSnackSum);
                
                // The readers catch their own errors, so this is reached even after a failed read
                // and binds whatever the arrays then hold.
                SetBoundData();
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Maps a calorie amount to the 100 kcal step used as the menu key, rounding to the nearest
        /// hundred with exact halves going down: 1150 gives 1100 and 1151 gives 1200. Anything from
        /// 0 to 1050 gives 1000, and anything from 2951 to 5000 gives 3000, so menu keys run from
        /// 1000 to 3000. Negative values and values above 5000 match no branch and return 0.
        /// </summary>
        public int GetEatCaloryDivide(int nEatPrescriptionCalory)     
        {        
            int nGv_calory = 0;

            if (nEatPrescriptionCalory >= 0 && nEatPrescriptionCalory <= 1050)
            {
                nGv_calory = 1000;
            }
            else if (nEatPrescriptionCalory > 1050 && nEatPrescriptionCalory <= 1150)
            {
                nGv_calory = 1100;
            }
            else if (nEatPrescriptionCalory > 1150 && nEatPrescriptionCalory <= 1250)
            {
                nGv_calory = 1200;
            }
            else if (nEatPrescriptionCalory > 1250 && nEatPrescriptionCalory <= 1350)
            {
                nGv_calory = 1300;
            }
            else if (nEatPrescriptionCalory > 1350 && nEatPrescriptionCalory <= 1450)
            {
                nGv_calory = 1400;
            }
            else if (nEatPrescriptionCalory > 1450 && nEatPrescriptionCalory <= 1550)
            {
                nGv_calory = 1500;
            }
            else if (nEatPrescriptionCalory > 1550 && nEatPrescriptionCalory <= 1650)
            {
                nGv_calory = 1600;
            }
            else if (nEatPrescriptionCalory > 1650 && nEatPrescriptionCalory <= 1750)
            {
                nGv_calory = 1700;
            }
            else if (nEatPrescriptionCalory > 1750 && nEatPrescriptionCalory <= 1850)
            {
                nGv_calory = 1800;
            }
            else if (nEatPrescriptionCalory > 1850 && nEatPrescriptionCalory <= 1950)
            {
                nGv_calory = 1900;
            }
            else if (nEatPrescriptionCalory > 1950 && nEatPrescriptionCalory <= 2050)
            {
                nGv_calory = 2000;
            }
            else if (nEatPrescriptionCalory > 2050 && nEatPrescriptionCalory <= 2150)
            {
                nGv_calory = 2100;
            }
            else if (nEatPrescriptionCalory > 2150 && nEatPrescriptionCalory <= 2250)
            {
                nGv_calory = 2200;
            }
            else if (nEatPrescriptionCalory > 2250 && nEatPrescriptionCalory <= 2350)
            {
                nGv_calory = 2300;
            }
            else if (nEatPrescriptionCalory > 2350 && nEatPrescriptionCalory <= 2450)
            {
                nGv_calory = 2400;
            }
            else if (nEatPrescriptionCalory > 2450 && nEatPrescriptionCalory <= 2550)
            {
                nGv_calory = 2500;
            }
            else if (nEatPrescriptionCalory > 2550 && nEatPrescriptionCalory <= 2650)
            {
                nGv_calory = 2600;
            }
            else if (nEatPrescriptionCalory > 2650 && nEatPrescriptionCalory <= 2750)
            {
                nGv_calory = 2700;
            }
            else if (nEatPrescriptionCalory > 2750 && nEatPrescriptionCalory <= 2850)
            {
                nGv_calory = 2800;
            }
            else if (nEatPrescriptionCalory > 2850 && nEatPrescriptionCalory <= 2950)
            {
                nGv_calory = 2900;
            }
            else if (nEatPrescriptionCalory > 2950 && nEatPrescriptionCalory <= 3000)
            {
                // This band and the next one both return 3000, the largest menu step.
                nGv_calory = 3000;
            }
            else if (nEatPrescriptionCalory > 3000 && nEatPrescriptionCalory <= 5000)
            {
                nGv_calory = 3000;
            }

            // Still 0 when no band matched, and 0 is then used as the calorie key in the queries.
            return nGv_calory;
        }

        /// <summary>
        /// Reads one cuisine's meal rows for a calorie step and fills the three ref arrays. Rows
        /// are ordered by day and then division, and every three consecutive rows are one day's
        /// meal, lunch and dinner, the order SetBoundData expects, so a complete menu is 30 rows.
        /// Returns false when the query, a column lookup or a calorie parse throws, leaving any
        /// arrays already reassigned as they are.
        /// </summary>
        private bool Get_initDatabaseFood(int flag1, int flag2, int flag3, int Gv_calory, ref string[] strArrDataRes, ref string[] strArrCaloryRes, ref string[] sArrTotSumRes)
        {
            bool bSucceed = false;
            try
            {                
                string[] sData;    
                string sSql = string.Empty, sData_data = string.Empty, sData_subCalory = string.Empty;
                string sValue;

                // Each cuisine has its own table and column prefix. The calorie step is an int, so
                // it is concatenated as plain digits. A flag outside 0 to 3 leaves the query text
                // and column names empty.
                switch (flag1)
                {
                    case 0: // 한식                    
                        sSql = "Select * From koreaFood Where k_calory = " + Gv_calory + " Order By k_day, k_division ASC";
                        sData_data = "k_data";
                        sData_subCalory = "k_subCalory";
                        break;
                    case 1: // 중화 요리
                        sSql = "Select * From chinaFood Where c_calory = " + Gv_calory + " Order By c_day, c_division ASC";
                        sData_data = "c_data";
                        sData_subCalory = "c_subCalory";
                        break;
                    case 2: // 양식
                        sSql = "Select * From englishFood Where e_calory = " + Gv_calory + " Order By e_day, e_division ASC";
                        sData_data = "e_data";
                        sData_subCalory = "e_subCalory";
                        break;
                    case 3: // 분식
                        sSql = "Select * From bunFood Where b_calory = " + Gv_calory + " Order By b_day, b_division ASC";
                        sData_data = "b_data";
                        sData_subCalory = "b_subCalory";
                        break;
                }

                // An empty result gives zero-length arrays, after which SetBoundData throws on its
                // first index.
                DataTable dx = AccessDB.AccessSelectQuery(_mdbFoodfile, _mdbFoodId, _mdbFoodPwd, sSql);

                // Uses integer division: with 31 rows the totals array has 10 entries, and the
                // last row's calories are summed but never stored.
                sArrTotSumRes = new string[dx.Rows.Count / 3];
                strArrDataRes = new string[dx.Rows.Count];
                strArrCaloryRes = new string[dx.Rows.Count];

                int j = 0;
                int nCalory = 0;
                for (int i = 0; i < dx.Rows.Count; i++)
                {
                    // Dish names are stored comma-separated and rejoined with "\r\n" so each dish
                    // shows on its own line; "rice,soup,kimchi" becomes three lines. Each entry
                    // starts null, and appending text to null in C# yields just the appended text.
                    sValue = dx.Rows[i][sData_data].ToString();

                    sData = sValue.Split(',');

                    for (int k = 0; k < sData.Length; k++)
                    {
                        strArrDataRes[i] += sData[k];

                        if (k != sData.Length - 1)
                        {
                            strArrDataRes[i] += "\r\n";
                        }
                    }

                    sValue = dx.Rows[i][sData_subCalory].ToString();

                    // The displayed calorie keeps the raw cell text plus "kcal". The same text
                    // must parse as an integer for the running sum; otherwise int.Parse throws and
                    // the method returns false.
                    strArrCaloryRes[i] = sValue + "kcal";

                    nCalory += int.Parse(sValue);

                    // After every third row the sum is stored as one day's total and reset. Rows
                    // of 520, 610 and 480 give "1610" for that day.
                    if ((i + 1) % 3 == 0)
                    {
                        sArrTotSumRes[j] = nCalory.ToString();
                        j++;
                        nCalory = 0;
                    }
                }

                bSucceed = true;
            }
            catch(Exception ex)
            {
                bSucceed = false;
            }
            return bSucceed;
        }


        /// <summary>
        /// Same pattern as the meal reader but on the between-meal tables, with two rows per day,
        /// so a complete menu is 20 rows and 10 totals.
        /// </summary>
        private bool Get_initDatabaseBetweenMeals(int flag1, int flag2, int flag3, int Gv_calory, ref string[] strArrDataRes, ref string[] strArrCaloryRes, ref string[] sArrTotSumRes)
        {
            bool bSucceed = false;

            try
            {                
                string[] sData;                
                string sSql = string.Empty, sData_data = string.Empty, sData_subCalory = string.Empty;
                string sValue;

                switch (flag1)
                {
                    case 0: // 한식                    
                        sSql = "Select * From betMealskor Where bk_calory  = " + Gv_calory + " Order By bk_day, bk_division ASC";
                        sData_data = "bk_data";
                        sData_subCalory = "bk_subCalory";
                        break;
                    case 1: // 중화 요리
                        sSql = "Select * From betMealsChi Where bc_calory  = " + Gv_calory + " Order By bc_day, bc_division ASC";
                        sData_data = "bc_data";
                        sData_subCalory = "bc_subCalory";
                        break;
                    case 2: // 양식
                        sSql = "Select * From betMealsEng Where be_calory  = " + Gv_calory + " Order By be_day, be_division ASC";
                        sData_data = "be_data";
                        sData_subCalory = "be_subCalory";
                        break;
                    case 3: // 분식
                        sSql = "Select * From betMealsBun Where bb_calory  = " + Gv_calory + " Order By bb_day, bb_division ASC";
                        sData_data = "bb_data";
                        sData_subCalory = "bb_subCalory";
                        break;
                }

                DataTable dx = AccessDB.AccessSelectQuery(_mdbFoodfile, _mdbFoodId, _mdbFoodPwd, sSql);

                // Half the row count: 21 rows give 10 totals, and the odd last row is never
                // stored.
                sArrTotSumRes = new string[dx.Rows.Count / 2];
                strArrDataRes = new string[dx.Rows.Count];
                strArrCaloryRes = new string[dx.Rows.Count];

                int j = 0;
                int nCalory = 0;
                for (int i = 0; i < dx.Rows.Count; i++)
                {
                    sValue = dx.Rows[i][sData_data].ToString();

                    sData = sValue.Split(',');

                    for (int k = 0; k < sData.Length; k++)
                    {                            
                        strArrDataRes[i] += sData[k];

                        if (k != sData.Length - 1)
                        {
                            strArrDataRes[i] += "\r\n";
                        }
                    }

                    sValue = dx.Rows[i][sData_subCalory].ToString();

                    strArrCaloryRes[i] = sValue + "kcal";

                    nCalory += int.Parse(sValue);

                    // After every second row the pair's sum becomes one day's snack total; 120 and
                    // 130 give "250".
                    if ((i + 1) % 2 == 0)
                    {
                        sArrTotSumRes[j] = nCalory.ToString();
                        j++;
                        nCalory = 0;
                    }
                }

                bSucceed = true;
            }
            catch (Exception ex)
            {
                bSucceed = false;
            }
            return bSucceed;
        }

        /// <summary>
        /// Loads swap options for one slot, identified by calorie step, day and division, from the
        /// cuisine's change table. Each data cell holds groups separated by '@', and each group is
        /// a comma list of dishes. Group k becomes lstFoodChange k with the Food_SelectFood prompt
        /// inserted first, so "a,b@c" gives lstFoodChange0 = prompt, a, b and lstFoodChange1 =
        /// prompt, c. There is no try/catch, so a failing query propagates to the caller.
        /// </summary>
        public void Get_initDatabaseFoodChange(int calory, int flag, int day, int division)
        {
            string[] sData;
            string sSql = string.Empty, sData_data = string.Empty;

            switch (flag)
            {
                case 0: // 한식                    
                    // Day and division narrow the rows to the options for one slot, on top of the
                    // calorie step.
                    sSql = "Select * From koreaFoodChange Where ck_calory = " + calory.ToString() + " And ck_day = " + day.ToString() + " And ck_division = " + division.ToString() + " Order By ck_day, ck_division ASC";
                    sData_data = "ck_data";
                    break;
                case 1: // 중화 요리
                    sSql = "Select * From chinaFoodChange Where cc_calory = " + calory.ToString() + " And cc_day = " + day.ToString() + " And cc_division = " + division.ToString() + " Order By cc_day, cc_division ASC";
                    sData_data = "cc_data";
                    break;
                case 2: // 양식
                    sSql = "Select * From englishFoodChange Where ce_calory = " + calory.ToString() + " And ce_day = " + day.ToString() + " And ce_division = " + division.ToString() + " Order By ce_day, ce_division ASC";
                    sData_data = "ce_data";
                    break;
                case 3: // 분식
                    sSql = "Select * From bunFoodChange Where cb_calory = " + calory.ToString() + " And cb_day = " + day.ToString() + " And cb_division = " + division.ToString() + " Order By cb_day, cb_division ASC";
                    sData_data = "cb_data";
                    break;
            }

            DataTable dx = AccessDB.AccessSelectQuery(_mdbFoodfile, _mdbFoodId, _mdbFoodPwd, sSql);                   
            
            // With no rows, all eight lists keep whatever they held before. Lists for groups
            // beyond those present in a row are not cleared either.
            if (dx.Rows.Count > 0)
            {                
                // If several rows match, each later row overwrites the lists written by the
                // earlier ones.
                for (int i = 0; i < dx.Rows.Count; i++)
                {
                    sData = dx.Rows[i][sData_data].ToString().Split('@');

                    for (int k = 0; k < sData.Length; k++)
                    {
                        // Commas split one group into its dishes. An empty group yields a list
                        // holding one empty string after the prompt.
                        List<string> lstChangeData = new List<string>(sData[k].Split(','));

                        // The prompt takes index 0, so selection index 1 is the first real dish.
                        lstChangeData.Insert(0, ManagerProperties.Resources.Food_SelectFood);

                        switch (k)
                        {
                            case 0:
                                lstFoodChange0 = lstChangeData;
                                break;
                            case 1:
                                lstFoodChange1 = lstChangeData;
                                break;
                            case 2:
                                lstFoodChange2 = lstChangeData;
                                break;
                            case 3:
                                lstFoodChange3 = lstChangeData;
                                break;
                            case 4:
                                lstFoodChange4 = lstChangeData;
                                break;
                            case 5:
                                lstFoodChange5 = lstChangeData;
                                break;
                            case 6:
                                lstFoodChange6 = lstChangeData;
                                break;
                            case 7:
                                lstFoodChange7 = lstChangeData;
                                break;
                            // A ninth or later group overwrites lstFoodChange0.
                            default:
                                lstFoodChange0 = lstChangeData;
                                break;
                        }                                                       
                    }
                }
            }
        }

        /// <summary>
        /// Snack counterpart of Get_initDatabaseFoodChange, with the same filter, the same '@' and
        /// ',' layout and the same eight target lists. Whichever of the two runs last decides what
        /// the lists show. It has no try/catch either, so query errors reach the caller.
        /// </summary>
        public void Get_initDatabaseBetweenMealsChange(int calory, int flag, int day, int division)
        {
            List<string[]> listData = new List<string[]>();
            string[] sData;
            string sSql = string.Empty, sData_data = string.Empty;

            switch (flag)
            {
                case 0: // 한식                    
                    sSql = "Select * From betMealsKorChange Where cbk_calory = " + calory.ToString() + " And cbk_day = " + day.ToString() + " And cbk_division = " + division.ToString() + " Order By cbk_day, cbk_division ASC";
                    sData_data = "cbk_data";
                    break;
                case 1: // 중화 요리
                    sSql = "Select * From betMealsChiChange Where cbc_calory = " + calory.ToString() + " And cbc_day = " + day.ToString() + " And cbc_division = " + division.ToString() + " Order By cbc_day, cbc_division ASC";
                    sData_data = "cbc_data";
                    break;
                case 2: // 양식
                    sSql = "Select * From betMealsEndChange Where cbe_calory = " + calory.ToString() + " And cbe_day = " + day.ToString() + " And cbe_division = " + division.ToString() + " Order By cbe_day, cbe_division ASC";
                    sData_data = "cbe_data";
                    break;
                case 3: // 분식
                    sSql = "Select * From betMealsBunChange Where cbb_calory = " + calory.ToString() + " And cbb_day = " + day.ToString() + " And cbb_division = " + division.ToString() + " Order By cbb_day, cbb_division ASC";
                    sData_data = "cbb_data";
                    break;
            }

            DataTable dx = AccessDB.AccessSelectQuery(_mdbFoodfile, _mdbFoodId, _mdbFoodPwd, sSql);

            if (dx.Rows.Count > 0)
            {
                for (int i = 0; i < dx.Rows.Count; i++)
                {
                    sData = dx.Rows[i][sData_data].ToString().Split('@');

                    for (int k = 0; k < sData.Length; k++)
                    {
                        List<string> lstChangeData = new List<string>(sData[k].Split(','));
                        
                        lstChangeData.Insert(0, ManagerProperties.Resources.Food_SelectFood);

                        switch (k)
                        {
                            case 0:
                                lstFoodChange0 = lstChangeData;
                                break;
                            case 1:
                                lstFoodChange1 = lstChangeData;
                                break;
                            case 2:
                                lstFoodChange2 = lstChangeData;
                                break;
                            case 3:
                                lstFoodChange3 = lstChangeData;
                                break;
                            case 4:
                                lstFoodChange4 = lstChangeData;
                                break;
                            case 5:
                                lstFoodChange5 = lstChangeData;
                                break;
                            case 6:
                                lstFoodChange6 = lstChangeData;
                                break;
                            case 7:
                                lstFoodChange7 = lstChangeData;
                                break;
                            default:
                                lstFoodChange0 = lstChangeData;
                                break;
                        }                                              
                    }
                }
            }
        }

        /// <summary>
        /// Slices the working arrays into the day properties. Day d (1 to 10) takes meal, lunch and
        /// dinner from strArrFood at 3(d-1), 3(d-1)+1 and 3(d-1)+2, snacks from strArrSnack at
        /// 2(d-1) and 2(d-1)+1, and its total from index d-1 of both sum arrays. Arrays that are
        /// too short throw IndexOutOfRangeException part way through, after the earlier days have
        /// already been updated.
        /// </summary>
        private void SetBoundData()
        {
            s01Day_M = strArrFood[0];          // Day1_MEAL
            s01Day_S1 = strArrSnack[0];         // Day1_SNACK1
            s01Day_L = strArrFood[1];          // Day1_LUNCH
            s01Day_S2 = strArrSnack[1];         // Day1_SNACK2    
            s01Day_D = strArrFood[2];          // Day1_DINNER    
            // The total adds the day's meal sum and snack sum: "1610" and "250" give "1860". After
            // GetFoodUserData the snack sum is "0", because the stored total already includes the
            // snacks.
            s01Day_T = (int.Parse(sArrTotFoodSum[0]) + int.Parse(sArrTotSnackSum[0])).ToString();   // Day1_Total

            s02Day_M = strArrFood[3];          // Day2_MEAL
            s02Day_S1 = strArrSnack[2];         // Day2_SNACK1
            s02Day_L = strArrFood[4];          // Day2_LUNCH
            s02Day_S2 = strArrSnack[3];         // Day2_SNACK2   
            s02Day_D = strArrFood[5];          // Day2_DINNER       
            s02Day_T = (int.Parse(sArrTotFoodSum[1]) + int.Parse(sArrTotSnackSum[1])).ToString();   // Day2_Total

            s03Day_M = strArrFood[6];          // Day3_MEAL
            s03Day_S1 = strArrSnack[4];         // Day3_SNACK1
            s03Day_L = strArrFood[7];          // Day3_LUNCH
            s03Day_S2 = strArrSnack[5];         // Day3_SNACK2    
            s03Day_D = strArrFood[8];          // Day3_DINNER     
            s03Day_T = (int.Parse(sArrTotFoodSum[2]) + int.Parse(sArrTotSnackSum[2])).ToString();   // Day3_Total

            s04Day_M = strArrFood[9];          // Day4_MEAL
            s04Day_S1 = strArrSnack[6];         // Day4_SNACK1
            s04Day_L = strArrFood[10];          // Day4_LUNCH
            s04Day_S2 = strArrSnack[7];         // Day4_SNACK2    
            s04Day_D = strArrFood[11];          // Day4_DINNER    
            s04Day_T = (int.Parse(sArrTotFoodSum[3]) + int.Parse(sArrTotSnackSum[3])).ToString();   // Day4_Total

            s05Day_M = strArrFood[12];          // Day5_MEAL
            s05Day_S1 = strArrSnack[8];         // Day5_SNACK1
            s05Day_L = strArrFood[13];          // Day5_LUNCH
            s05Day_S2 = strArrSnack[9];         // Day5_SNACK2    
            s05Day_D = strArrFood[14];          // Day5_DINNER      
            s05Day_T = (int.Parse(sArrTotFoodSum[4]) + int.Parse(sArrTotSnackSum[4])).ToString();   // Day5_Total

            s06Day_M = strArrFood[15];          // Day6_MEAL
            s06Day_S1 = strArrSnack[10];         // Day6_SNACK1
            s06Day_L = strArrFood[16];          // Day6_LUNCH
            s06Day_S2 = strArrSnack[11];         // Day6_SNACK2    
            s06Day_D = strArrFood[17];          // Day6_DINNER      
            s06Day_T = (int.Parse(sArrTotFoodSum[5]) + int.Parse(sArrTotSnackSum[5])).ToString();   // Day6_Total

            s07Day_M = strArrFood[18];          // Day7_MEAL
            s07Day_S1 = strArrSnack[12];         // Day7_SNACK1
            s07Day_L = strArrFood[19];          // Day7_LUNCH
            s07Day_S2 = strArrSnack[13];         // Day7_SNACK2    
            s07Day_D = strArrFood[20];          // Day7_DINNER    
            s07Day_T = (int.Parse(sArrTotFoodSum[6]) + int.Parse(sArrTotSnackSum[6])).ToString();   // Day7_Total

            s08Day_M = strArrFood[21];          // Day8_MEAL
            s08Day_S1 = strArrSnack[14];         // Day8_SNACK1
            s08Day_L = strArrFood[22];          // Day8_LUNCH
            s08Day_S2 = strArrSnack[15];         // Day8_SNACK2    
            s08Day_D = strArrFood[23];          // Day8_DINNER     
            s08Day_T = (int.Parse(sArrTotFoodSum[7]) + int.Parse(sArrTotSnackSum[7])).ToString();   // Day8_Total

            s09Day_M = strArrFood[24];          // Day9_MEAL
            s09Day_S1 = strArrSnack[16];         // Day9_SNACK1
            s09Day_L = strArrFood[25];          // Day9_LUNCH
            s09Day_S2 = strArrSnack[17];         // Day9_SNACK2    
            s09Day_D = strArrFood[26];          // Day9_DINNER      
            s09Day_T = (int.Parse(sArrTotFoodSum[8]) + int.Parse(sArrTotSnackSum[8])).ToString();   // Day9_Total

            s10Day_M = strArrFood[27];          // Day10_MEAL
            s10Day_S1 = strArrSnack[18];         // Day10_SNACK1
            s10Day_L = strArrFood[28];          // Day10_LUNCH
            s10Day_S2 = strArrSnack[19];         // Day10_SNACK2    
            s10Day_D = strArrFood[29];          // Day10_DINNER      
            s10Day_T = (int.Parse(sArrTotFoodSum[9]) + int.Parse(sArrTotSnackSum[9])).ToString();   // Day10_Total

            // Calorie texts follow the same index pattern as the dish texts and keep their "kcal"
            // suffix.
            s01DayCalory_M = strArrFoodCalory[0];          // Day1_MEAL
            s01DayCalory_S1 = strArrSnackCalory[0];         // Day1_SNACK1
            s01DayCalory_L = strArrFoodCalory[1];          // Day1_LUNCH
            s01DayCalory_S2 = strArrSnackCalory[1];         // Day1_SNACK2    
            s01DayCalory_D = strArrFoodCalory[2];          // Day1_DINNER    
            
            s02DayCalory_M = strArrFoodCalory[3];          // Day2_MEAL
            s02DayCalory_S1 = strArrSnackCalory[2];         // Day2_SNACK1
            s02DayCalory_L = strArrFoodCalory[4];          // Day2_LUNCH
            s02DayCalory_S2 = strArrSnackCalory[3];         // Day2_SNACK2   
            s02DayCalory_D = strArrFoodCalory[5];          // Day2_DINNER       
            
            s03DayCalory_M = strArrFoodCalory[6];          // Day3_MEAL
            s03DayCalory_S1 = strArrSnackCalory[4];         // Day3_SNACK1
            s03DayCalory_L = strArrFoodCalory[7];          // Day3_LUNCH
            s03DayCalory_S2 = strArrSnackCalory[5];         // Day3_SNACK2    
            s03DayCalory_D = strArrFoodCalory[8];          // Day3_DINNER      
            
            s04DayCalory_M = strArrFoodCalory[9];          // Day4_MEAL
            s04DayCalory_S1 = strArrSnackCalory[6];         // Day4_SNACK1
            s04DayCalory_L = strArrFoodCalory[10];          // Day4_LUNCH
            s04DayCalory_S2 = strArrSnackCalory[7];         // Day4_SNACK2    
            s04DayCalory_D = strArrFoodCalory[11];          // Day4_DINNER    
            
            s05DayCalory_M = strArrFoodCalory[12];          // Day5_MEAL
            s05DayCalory_S1 = strArrSnackCalory[8];         // Day5_SNACK1
            s05DayCalory_L = strArrFoodCalory[13];          // Day5_LUNCH
            s05DayCalory_S2 = strArrSnackCalory[9];         // Day5_SNACK2    
            s05DayCalory_D = strArrFoodCalory[14];          // Day5_DINNER       
            
            s06DayCalory_M = strArrFoodCalory[15];          // Day6_MEAL
            s06DayCalory_S1 = strArrSnackCalory[10];         // Day6_SNACK1
            s06DayCalory_L = strArrFoodCalory[16];          // Day6_LUNCH
            s06DayCalory_S2 = strArrSnackCalory[11];         // Day6_SNACK2    
            s06DayCalory_D = strArrFoodCalory[17];          // Day6_DINNER      
            
            s07DayCalory_M = strArrFoodCalory[18];          // Day7_MEAL
            s07DayCalory_S1 = strArrSnackCalory[12];         // Day7_SNACK1
            s07DayCalory_L = strArrFoodCalory[19];          // Day7_LUNCH
            s07DayCalory_S2 = strArrSnackCalory[13];         // Day7_SNACK2    
            s07DayCalory_D = strArrFoodCalory[20];          // Day7_DINNER    
            
            s08DayCalory_M = strArrFoodCalory[21];          // Day8_MEAL
            s08DayCalory_S1 = strArrSnackCalory[14];         // Day8_SNACK1
            s08DayCalory_L = strArrFoodCalory[22];          // Day8_LUNCH
            s08DayCalory_S2 = strArrSnackCalory[15];         // Day8_SNACK2    
            s08DayCalory_D = strArrFoodCalory[23];          // Day8_DINNER     
            
            s09DayCalory_M = strArrFoodCalory[24];          // Day9_MEAL
            s09DayCalory_S1 = strArrSnackCalory[16];         // Day9_SNACK1
            s09DayCalory_L = strArrFoodCalory[25];          // Day9_LUNCH
            s09DayCalory_S2 = strArrSnackCalory[17];         // Day9_SNACK2    
            s09DayCalory_D = strArrFoodCalory[26];          // Day9_DINNER      
            
            s10DayCalory_M = strArrFoodCalory[27];          // Day10_MEAL
            s10DayCalory_S1 = strArrSnackCalory[18];         // Day10_SNACK1
            s10DayCalory_L = strArrFoodCalory[28];          // Day10_LUNCH
            s10DayCalory_S2 = strArrSnackCalory[19];         // Day10_SNACK2    
            s10DayCalory_D = strArrFoodCalory[29];          // Day10_DINNER      
        }


        /// <summary>
        /// Joins the bound plan into strings and writes it through the FoodKor API, creating or
        /// updating the record for this member and date. It reads the day properties rather than
        /// the arrays, so it must run after SetBoundData. Any exception is logged under
        /// "SaveFoodUserData" and not rethrown, so the caller cannot tell whether the plan was
        /// stored.
        /// </summary>
        public void SaveFoodUserData()
        {
            string getData = string.Empty, getCalory = string.Empty, getTotCalory = string.Empty;
                        
            try
            {
                // The thirty meal slots come first, in day order as meal, lunch and dinner, each
                // followed by '@'. The twenty snacks appended below have no trailing '@'. As long
                // as no dish text contains '@', splitting the result on '@' gives exactly 50
                // entries, 0 to 29 meals and 30 to 49 snacks, the layout GetFoodUserData reads
                // back.
                getData += s01Day_M + "@" + s01Day_L + "@" + s01Day_D + "@" + s02Day_M + "@" + s02Day_L + "@" + s02Day_D + "@" + s03Day_M + "@" + s03Day_L + "@" + s03Day_D + "@" + s04Day_M + "@" + s04Day_L + "@" + s04Day_D + "@" + s05Day_M + "@" + s05Day_L + "@" + s05Day_D + "@" + s06Day_M + "@" + s06Day_L + "@" + s06Day_D + "@" + s07Day_M + "@" + s07Day_L + "@" + s07Day_D + "@" + s08Day_M + "@" + s08Day_L + "@" + s08Day_D + "@" + s09Day_M + "@" + s09Day_L + "@" + s09Day_D + "@" + s10Day_M + "@" + s10Day_L + "@" + s10Day_D + "@";
                // Display line breaks turn back into commas, the separator the database uses and
                // GetFoodUserData expects.
                getData = getData.Replace("\r\n", ",");

                // Calorie texts are stored with their "kcal" suffix, in the same 50-entry order as
                // the dishes.
                getCalory += s01DayCalory_M + "@" + s01DayCalory_L + "@" + s01DayCalory_D + "@" + s02DayCalory_M + "@" + s02DayCalory_L + "@" + s02DayCalory_D + "@" + s03DayCalory_M + "@" + s03DayCalory_L + "@" + s03DayCalory_D + "@" + s04DayCalory_M + "@" + s04DayCalory_L + "@" + s04DayCalory_D + "@" + s05DayCalory_M + "@" + s05DayCalory_L + "@" + s05DayCalory_D + "@" + s06DayCalory_M + "@" + s06DayCalory_L + "@" + s06DayCalory_D + "@" + s07DayCalory_M + "@" + s07DayCalory_L + "@" + s07DayCalory_D + "@" + s08DayCalory_M + "@" + s08DayCalory_L + "@" + s08DayCalory_D + "@" + s09DayCalory_M + "@" + s09DayCalory_L + "@" + s09DayCalory_D + "@" + s10DayCalory_M + "@" + s10DayCalory_L + "@" + s10DayCalory_D + "@";
                getCalory = getCalory.Replace("\r\n", ",");
                            
                getData += s01Day_S1 + "@" + s01Day_S2 + "@" + s02Day_S1 + "@" + s02Day_S2 + "@" + s03Day_S1 + "@" + s03Day_S2 + "@" + s04Day_S1 + "@" + s04Day_S2 + "@" + s05Day_S1 + "@" + s05Day_S2 + "@" + s06Day_S1 + "@" + s06Day_S2 + "@" + s07Day_S1 + "@" + s07Day_S2 + "@" + s08Day_S1 + "@" + s08Day_S2 + "@" + s09Day_S1 + "@" + s09Day_S2 + "@" + s10Day_S1 + "@" + s10Day_S2;
                getData = getData.Replace("\r\n", ",");

                getCalory += s01DayCalory_S1 + "@" + s01DayCalory_S2 + "@" + s02DayCalory_S1 + "@" + s02DayCalory_S2 + "@" + s03DayCalory_S1 + "@" + s03DayCalory_S2 + "@" + s04DayCalory_S1 + "@" + s04DayCalory_S2 + "@" + s05DayCalory_S1 + "@" + s05DayCalory_S2 + "@" + s06DayCalory_S1 + "@" + s06DayCalory_S2 + "@" + s07DayCalory_S1 + "@" + s07DayCalory_S2 + "@" + s08DayCalory_S1 + "@" + s08DayCalory_S2 + "@" + s09DayCalory_S1 + "@" + s09DayCalory_S2 + "@" + s10DayCalory_S1 + "@" + s10DayCalory_S2;
                getCalory = getCalory.Replace("\r\n", ",");

                // Ten day totals, which already include the snacks, joined by '@'.
                getTotCalory = s01Day_T + "@" + s02Day_T + "@" + s03Day_T + "@" + s04Day_T + "@" + s05Day_T + "@" + s06Day_T + "@" + s07Day_T + "@" + s08Day_T + "@" + s09Day_T + "@" + s10Day_T;

                // u_action holds the cuisine index that GetFoodMenu later parses with int.Parse,
                // and u_dayNeedCal holds the Calory text. u_targetTerm calls ToString on
                // _sControlPeriod, so a null period throws here and ends the save through the
                // catch below.
                Braledor.Api.Model.FoodKorUserData data = new FoodKorUserData {
                        u_memberid = _analysis.MEMBERID,
                        u_stddate = _analysis.STDDATE,
                        u_data = getData,
                        u_subCalory = getCalory,
                        u_totCalory = getTotCalory,
                        u_foodCal = _nEatPrescriptionCalory.ToString(),
                        u_actionValue = string.Empty,
                        u_dayNeedCal = Calory,
                        u_targetCtrl = string.Empty,
                        u_targetTerm = _sControlPeriod.ToString(),
                        u_exercise = _nExercisePrescriptionCalory.ToString(),  // 운동 처방 칼로리
                        u_food = _nEatControl.ToString(),     // 식사 컨트롤
                        u_targetCal = _nTargetCalory.ToString(),  // 적정 섭취량
                        u_action = _nFoodBtnIndex.ToString(),        // 0:한식, 1: 중식 2: 양식 3:분식
                        u_ctrlCalory = _nOneDayControl.ToString()    // 일일 섭취량
                    };

                BraledorApi braledorApi = ((App)App.Current).BraledorRestClient;

                IRestResponse<List<FoodKorUserData>> result;

                // A second lookup decides between Create and Update. Only NotFound means no
                // record; every other status, including server errors, goes to Update.
                braledorApi.FoodKor.Find(_analysis.MEMBERID, _analysis.STDDATE, out result);

                if (result.StatusCode == HttpStatusCode.NotFound)
                {
                    braledorApi.FoodKor.Create(data);
                }
                else
                {
                    braledorApi.FoodKor.Update(data);
                }
            }
            catch (Exception e1)
            {
                // The error is logged with its full text and swallowed.
                Logger.Instance.WriteLogInfo("SaveFoodUserData", e1.ToString());                
            }
        }

        /// <summary>
        /// Rebuilds the working arrays from a stored record and binds them. It needs at least 50
        /// '@'-separated entries in u_data and u_subCalory and 10 in u_totCalory. Fewer throw
        /// IndexOutOfRangeException, which is logged, leaving the arrays partly replaced and the
        /// bound properties unchanged.
        /// </summary>
        private void GetFoodUserData(FoodKorUserData typeTempFood)
        {
            int j = 0;

            string[] arrTempData = new string[0];
            string[] arrTempData_subCalory = new string[0];
            string[] arrTempData_totCalory = new string[0];

            try
            {
                // u_data and u_subCalory each hold 30 meal entries followed by 20 snack entries,
                // and u_totCalory holds 10 day totals, all in the order SaveFoodUserData writes
                // them.
                arrTempData = typeTempFood.u_data.Split('@');                // 음식, 코멘트 문장
                arrTempData_subCalory = typeTempFood.u_subCalory.Split('@'); // Day칼로리
                arrTempData_totCalory = typeTempFood.u_totCalory.Split('@'); // 총합                

                // 식사30 + 간식20 = 50개

                strArrFood = new string[30];
                strArrFoodCalory = new string[30];

                // Entries 0 to 29 are the meals, three per day in meal, lunch and dinner order.
                for (int i = 0; i < 30; i++)
                {
                    // Commas become "\r\n" again, reversing the conversion made when saving.
                    strArrFood[i] = arrTempData[i].Replace(",", "\r\n");
                    strArrFoodCalory[i] = arrTempData_subCalory[i];                    
                }

                j = 0;
                strArrSnack = new string[20];
                strArrSnackCalory = new string[20];

                for (int i = 30; i < 50; i++)
                {
                    // j counts snack slots 0 to 19 while i walks stored entries 30 to 49.
                    strArrSnack[j] = arrTempData[i].Replace(",", "\r\n");
                    strArrSnackCalory[j] = arrTempData_subCalory[i];
                    j++;
                }

                sArrTotFoodSum = new string[10];
                sArrTotSnackSum = new string[10];

                for (int i = 0; i < 10; i++)
                {
                    sArrTotFoodSum[i] = arrTempData_totCalory[i];
                    // Stored totals already include the snacks, so the snack sums are zeroed;
                    // SetBoundData's meal-plus-snack total then equals the saved figure.
                    sArrTotSnackSum[i] = "0";
                }

                SetBoundData();
            }            
            catch(Exception e)
            {
                Logger.Instance.WriteLogInfo("GetFoodUserData", e.ToString());
            }
        }

        /// <summary>
        /// Public access to the meal prescription. Get_foodDisp reads the backing field, so a new
        /// value takes effect on the next rebuild. GetCalory writes the field directly and does not
        /// raise this change.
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

        /// <summary>
        /// Cuisine index bound to the view. The setter raises the change even for the same value,
        /// and the index holds -1 briefly during GetCalory.
        /// </summary>
        public int nFoodBtnIndex
        {
            get { return _nFoodBtnIndex; }
            set
            {
                _nFoodBtnIndex = value;
                RaisePropertyChanged("nFoodBtnIndex");
            }
        }
        
        /// <summary>
        /// First of the per-day slot properties. Day 1 reads strArrFood 0 to 2, strArrSnack 0 and 1
        /// and index 0 of both sums. When saved, it becomes entries 0 to 2 and 30 to 31 of u_data.
        /// A view that edits any slot changes what the next save stores.
        /// </summary>
        public string s01Day_M
        {
            get { return _s01Day_M; }
            set
            {
                _s01Day_M = value;
                RaisePropertyChanged("s01Day_M");
            }
        }
        public string s01Day_S1
        {
            get { return _s01Day_S1; }
            set
            {
                _s01Day_S1 = value;
                RaisePropertyChanged("s01Day_S1");
            }
        }
        public string s01Day_L
        {
            get { return _s01Day_L; }
            set
            {
                _s01Day_L = value;
                RaisePropertyChanged("s01Day_L");
            }
        }
        public string s01Day_S2
        {
            get { return _s01Day_S2; }
            set
            {
                _s01Day_S2 = value;
                RaisePropertyChanged("s01Day_S2");
            }
        }
        public string s01Day_D
        {
            get { return _s01Day_D; }
            set
            {
                _s01Day_D = value;
                RaisePropertyChanged("s01Day_D");
            }
        }
        /// <summary>
        /// Day total as bare digits, produced by parsing both sums; SaveFoodUserData stores it as
        /// the first u_totCalory entry.
        /// </summary>
        public string s01Day_T
        {
            get { return _s01Day_T; }
            set
            {
                _s01Day_T = value;
                RaisePropertyChanged("s01Day_T");
            }
        }
        /// <summary>
        /// Day 2 reads strArrFood 3 to 5, strArrSnack 2 and 3 and index 1 of the sums, and is saved
        /// as u_data entries 3 to 5 and 32 to 33.
        /// </summary>
        public string s02Day_M
        {
            get { return _s02Day_M; }
            set
            {
                _s02Day_M = value;
                RaisePropertyChanged("s02Day_M");
            }
        }
        public string s02Day_S1
        {
            get { return _s02Day_S1; }
            set
            {
                _s02Day_S1 = value;
                RaisePropertyChanged("s02Day_S1");
            }
        }
        public string s02Day_L
        {
            get { return _s02Day_L; }
            set
            {
                _s02Day_L = value;
                RaisePropertyChanged("s02Day_L");
            }
        }
        public string s02Day_S2
        {
            get { return _s02Day_S2; }
            set
            {
                _s02Day_S2 = value;
                RaisePropertyChanged("s02Day_S2");
            }
        }
        public string s02Day_D
        {
            get { return _s02Day_D; }
            set
            {
                _s02Day_D = value;
                RaisePropertyChanged("s02Day_D");
            }
        }
        public string s02Day_T
        {
            get { return _s02Day_T; }
            set
            {
                _s02Day_T = value;
                RaisePropertyChanged("s02Day_T");
            }
        }
        /// <summary>
        /// Day 3 reads strArrFood 6 to 8, strArrSnack 4 and 5 and index 2 of the sums, and is saved
        /// as entries 6 to 8 and 34 to 35.
        /// </summary>
        public string s03Day_M
        {
            get { return _s03Day_M; }
            set
            {
                _s03Day_M = value;
                RaisePropertyChanged("s03Day_M");
            }
        }
        public string s03Day_S1
        {
            get { return _s03Day_S1; }
            set
            {
                _s03Day_S1 = value;
                RaisePropertyChanged("s03Day_S1");
            }
        }
        public string s03Day_L
        {
            get { return _s03Day_L; }
            set
            {
                _s03Day_L = value;
                RaisePropertyChanged("s03Day_L");
            }
        }
        public string s03Day_S2
        {
            get { return _s03Day_S2; }
            set
            {
                _s03Day_S2 = value;
                RaisePropertyChanged("s03Day_S2");
            }
        }
        public string s03Day_D
        {
            get { return _s03Day_D; }
            set
            {
                _s03Day_D = value;
                RaisePropertyChanged("s03Day_D");
            }
        }
        public string s03Day_T
        {
            get { return _s03Day_T; }
            set
            {
                _s03Day_T = value;
                RaisePropertyChanged("s03Day_T");
            }
        }
        /// <summary>
        /// Day 4 reads strArrFood 9 to 11, strArrSnack 6 and 7 and index 3 of the sums, and is
        /// saved as entries 9 to 11 and 36 to 37.
        /// </summary>
        public string s04Day_M
        {
            get { return _s04Day_M; }
            set
            {
                _s04Day_M = value;
                RaisePropertyChanged("s04Day_M");
            }
        }
        public string s04Day_S1
        {
            get { return _s04Day_S1; }
            set
            {
                _s04Day_S1 = value;
                RaisePropertyChanged("s04Day_S1");
            }
        }
        public string s04Day_L
        {
            get { return _s04Day_L; }
            set
            {
                _s04Day_L = value;
                RaisePropertyChanged("s04Day_L");
            }
        }
        public string s04Day_S2
        {
            get { return _s04Day_S2; }
            set
            {
                _s04Day_S2 = value;
                RaisePropertyChanged("s04Day_S2");
            }
        }
        public string s04Day_D
        {
            get { return _s04Day_D; }
            set
            {
                _s04Day_D = value;
                RaisePropertyChanged("s04Day_D");
            }
        }
        public string s04Day_T
        {
            get { return _s04Day_T; }
            set
            {
                _s04Day_T = value;
                RaisePropertyChanged("s04Day_T");
            }
        }
        /// <summary>
        /// Day 5 reads strArrFood 12 to 14, strArrSnack 8 and 9 and index 4 of the sums, and is
        /// saved as entries 12 to 14 and 38 to 39.
        /// </summary>
        public string s05Day_M
        {
            get { return _s05Day_M; }
            set
            {
                _s05Day_M = value;
                RaisePropertyChanged("s05Day_M");
            }
        }
        public string s05Day_S1
        {
            get { return _s05Day_S1; }
            set
            {
                _s05Day_S1 = value;
                RaisePropertyChanged("s05Day_S1");
            }
        }
        public string s05Day_L
        {
            get { return _s05Day_L; }
            set
            {
                _s05Day_L = value;
                RaisePropertyChanged("s05Day_L");
            }
        }
        public string s05Day_S2
        {
            get { return _s05Day_S2; }
            set
            {
                _s05Day_S2 = value;
                RaisePropertyChanged("s05Day_S2");
            }
        }
        public string s05Day_D
        {
            get { return _s05Day_D; }
            set
            {
                _s05Day_D = value;
                RaisePropertyChanged("s05Day_D");
            }
        }
        public string s05Day_T
        {
            get { return _s05Day_T; }
            set
            {
                _s05Day_T = value;
                RaisePropertyChanged("s05Day_T");
            }
        }
        /// <summary>
        /// Day 6 reads strArrFood 15 to 17, strArrSnack 10 and 11 and index 5 of the sums, and is
        /// saved as entries 15 to 17 and 40 to 41.
        /// </summary>
        public string s06Day_M
        {
            get { return _s06Day_M; }
            set
            {
                _s06Day_M = value;
                RaisePropertyChanged("s06Day_M");
            }
        }
        public string s06Day_S1
        {
            get { return _s06Day_S1; }
            set
            {
                _s06Day_S1 = value;
                RaisePropertyChanged("s06Day_S1");
            }
        }
        public string s06Day_L
        {
            get { return _s06Day_L; }
            set
            {
                _s06Day_L = value;
                RaisePropertyChanged("s06Day_L");
            }
        }
        public string s06Day_S2
        {
            get { return _s06Day_S2; }
            set
            {
                _s06Day_S2 = value;
                RaisePropertyChanged("s06Day_S2");
            }
        }
        public string s06Day_D
        {
            get { return _s06Day_D; }
            set
            {
                _s06Day_D = value;
                RaisePropertyChanged("s06Day_D");
            }
        }
        public string s06Day_T
        {
            get { return _s06Day_T; }
            set
            {
                _s06Day_T = value;
                RaisePropertyChanged("s06Day_T");
            }
        }
        /// <summary>
        /// Day 7 reads strArrFood 18 to 20, strArrSnack 12 and 13 and index 6 of the sums, and is
        /// saved as entries 18 to 20 and 42 to 43.
        /// </summary>
        public string s07Day_M
        {
            get { return _s07Day_M; }
            set
            {
                _s07Day_M = value;
                RaisePropertyChanged("s07Day_M");
            }
        }
        public string s07Day_S1
        {
            get { return _s07Day_S1; }
            set
            {
                _s07Day_S1 = value;
                RaisePropertyChanged("s07Day_S1");
            }
        }
        public string s07Day_L
        {
            get { return _s07Day_L; }
            set
            {
                _s07Day_L = value;
                RaisePropertyChanged("s07Day_L");
            }
        }
        public string s07Day_S2
        {
            get { return _s07Day_S2; }
            set
            {
                _s07Day_S2 = value;
                RaisePropertyChanged("s07Day_S2");
            }
        }
        public string s07Day_D
        {
            get { return _s07Day_D; }
            set
            {
                _s07Day_D = value;
                RaisePropertyChanged("s07Day_D");
            }
        }
        public string s07Day_T
        {
            get { return _s07Day_T; }
            set
            {
                _s07Day_T = value;
                RaisePropertyChanged("s07Day_T");
            }
        }
        /// <summary>
        /// Day 8 reads strArrFood 21 to 23, strArrSnack 14 and 15 and index 7 of the sums, and is
        /// saved as entries 21 to 23 and 44 to 45.
        /// </summary>
        public string s08Day_M
        {
            get { return _s08Day_M; }
            set
            {
                _s08Day_M = value;
                RaisePropertyChanged("s08Day_M");
            }
        }
        public string s08Day_S1
        {
            get { return _s08Day_S1; }
            set
            {
                _s08Day_S1 = value;
                RaisePropertyChanged("s08Day_S1");
            }
        }
        public string s08Day_L
        {
            get { return _s08Day_L; }
            set
            {
                _s08Day_L = value;
                RaisePropertyChanged("s08Day_L");
            }
        }
        public string s08Day_S2
        {
            get { return _s08Day_S2; }
            set
            {
                _s08Day_S2 = value;
                RaisePropertyChanged("s08Day_S2");
            }
        }
        public string s08Day_D
        {
            get { return _s08Day_D; }
            set
            {
                _s08Day_D = value;
                RaisePropertyChanged("s08Day_D");
            }
        }
        public string s08Day_T
        {
            get { return _s08Day_T; }
            set
            {
                _s08Day_T = value;
                RaisePropertyChanged("s08Day_T");
            }
        }
        /// <summary>
        /// Day 9 reads strArrFood 24 to 26, strArrSnack 16 and 17 and index 8 of the sums, and is
        /// saved as entries 24 to 26 and 46 to 47.
        /// </summary>
        public string s09Day_M
        {
            get { return _s09Day_M; }
            set
            {
                _s09Day_M = value;
                RaisePropertyChanged("s09Day_M");
            }
        }
        public string s09Day_S1
        {
            get { return _s09Day_S1; }
            set
            {
                _s09Day_S1 = value;
                RaisePropertyChanged("s09Day_S1");
            }
        }
        public string s09Day_L
        {
            get { return _s09Day_L; }
            set
            {
                _s09Day_L = value;
                RaisePropertyChanged("s09Day_L");
            }
        }
        public string s09Day_S2
        {
            get { return _s09Day_S2; }
            set
            {
                _s09Day_S2 = value;
                RaisePropertyChanged("s09Day_S2");
            }
        }
        public string s09Day_D
        {
            get { return _s09Day_D; }
            set
            {
                _s09Day_D = value;
                RaisePropertyChanged("s09Day_D");
            }
        }
        public string s09Day_T
        {
            get { return _s09Day_T; }
            set
            {
                _s09Day_T = value;
                RaisePropertyChanged("s09Day_T");
            }
        }
        /// <summary>
        /// Day 10 reads the last meal entries 27 to 29 and the last snack entries 18 and 19, and is
        /// saved as entries 27 to 29 and 48 to 49.
        /// </summary>
        public string s10Day_M
        {
            get { return _s10Day_M; }
            set
            {
                _s10Day_M = value;
                RaisePropertyChanged("s10Day_M");
            }
        }
        public string s10Day_S1
        {
            get { return _s10Day_S1; }
            set
            {
                _s10Day_S1 = value;
                RaisePropertyChanged("s10Day_S1");
            }
        }
        public string s10Day_L
        {
            get { return _s10Day_L; }
            set
            {
                _s10Day_L = value;
                RaisePropertyChanged("s10Day_L");
            }
        }
        public string s10Day_S2
        {
            get { return _s10Day_S2; }
            set
            {
                _s10Day_S2 = value;
                RaisePropertyChanged("s10Day_S2");
            }
        }
        public string s10Day_D
        {
            get { return _s10Day_D; }
            set
            {
                _s10Day_D = value;
                RaisePropertyChanged("s10Day_D");
            }
        }
        /// <summary>
        /// Last day total, stored as the tenth and final u_totCalory entry with no trailing
        /// separator.
        /// </summary>
        public string s10Day_T
        {
            get { return _s10Day_T; }
            set
            {
                _s10Day_T = value;
                RaisePropertyChanged("s10Day_T");
            }
        }

        /// <summary>
        /// Day 1 calorie texts come from strArrFoodCalory 0 to 2 and strArrSnackCalory 0 and 1.
        /// They are saved unchanged into u_subCalory at the same positions as the dishes in u_data.
        /// </summary>
        public string s01DayCalory_M
        {
            get { return _s01DayCalory_M; }
            set
            {
                _s01DayCalory_M = value;
                RaisePropertyChanged("s01DayCalory_M");
            }
        }
        public string s01DayCalory_S1
        {
            get { return _s01DayCalory_S1; }
            set
            {
                _s01DayCalory_S1 = value;
                RaisePropertyChanged("s01DayCalory_S1");
            }
        }
        public string s01DayCalory_L
        {
            get { return _s01DayCalory_L; }
            set
            {
                _s01DayCalory_L = value;
                RaisePropertyChanged("s01DayCalory_L");
            }
        }
        public string s01DayCalory_S2
        {
            get { return _s01DayCalory_S2; }
            set
            {
                _s01DayCalory_S2 = value;
                RaisePropertyChanged("s01DayCalory_S2");
            }
        }
        public string s01DayCalory_D
        {
            get { return _s01DayCalory_D; }
            set
            {
                _s01DayCalory_D = value;
                RaisePropertyChanged("s01DayCalory_D");
            }
        }

        /// <summary>
        /// Day 2 calorie texts use strArrFoodCalory 3 to 5 and strArrSnackCalory 2 and 3.
        /// </summary>
        public string s02DayCalory_M
        {
            get { return _s02DayCalory_M; }
            set
            {
                _s02DayCalory_M = value;
                RaisePropertyChanged("s02DayCalory_M");
            }
        }
        public string s02DayCalory_S1
        {
            get { return _s02DayCalory_S1; }
            set
            {
                _s02DayCalory_S1 = value;
                RaisePropertyChanged("s02DayCalory_S1");
            }
        }
        public string s02DayCalory_L
        {
            get { return _s02DayCalory_L; }
            set
            {
                _s02DayCalory_L = value;
                RaisePropertyChanged("s02DayCalory_L");
            }
        }
        public string s02DayCalory_S2
        {
            get { return _s02DayCalory_S2; }
            set
            {
                _s02DayCalory_S2 = value;
                RaisePropertyChanged("s02DayCalory_S2");
            }
        }
        public string s02DayCalory_D
        {
            get { return _s02DayCalory_D; }
            set
            {
                _s02DayCalory_D = value;
                RaisePropertyChanged("s02DayCalory_D");
            }
        }

        /// <summary>
        /// Day 3 calorie texts use strArrFoodCalory 6 to 8 and strArrSnackCalory 4 and 5.
        /// </summary>
        public string s03DayCalory_M
        {
            get { return _s03DayCalory_M; }
            set
            {
                _s03DayCalory_M = value;
                RaisePropertyChanged("s03DayCalory_M");
            }
        }
        public string s03DayCalory_S1
        {
            get { return _s03DayCalory_S1; }
            set
            {
                _s03DayCalory_S1 = value;
                RaisePropertyChanged("s03DayCalory_S1");
            }
        }
        public string s03DayCalory_L
        {
            get { return _s03DayCalory_L; }
            set
            {
                _s03DayCalory_L = value;
                RaisePropertyChanged("s03DayCalory_L");
            }
        }
        public string s03DayCalory_S2
        {
            get { return _s03DayCalory_S2; }
            set
            {
                _s03DayCalory_S2 = value;
                RaisePropertyChanged("s03DayCalory_S2");
            }
        }
        public string s03DayCalory_D
        {
            get { return _s03DayCalory_D; }
            set
            {
                _s03DayCalory_D = value;
                RaisePropertyChanged("s03DayCalory_D");
            }
        }

        /// <summary>
        /// Day 4 calorie texts use strArrFoodCalory 9 to 11 and strArrSnackCalory 6 and 7.
        /// </summary>
        public string s04DayCalory_M
        {
            get { return _s04DayCalory_M; }
            set
            {
                _s04DayCalory_M = value;
                RaisePropertyChanged("s04DayCalory_M");
            }
        }
        public string s04DayCalory_S1
        {
            get { return _s04DayCalory_S1; }
            set
            {
                _s04DayCalory_S1 = value;
                RaisePropertyChanged("s04DayCalory_S1");
            }
        }
        public string s04DayCalory_L
        {
            get { return _s04DayCalory_L; }
            set
            {
                _s04DayCalory_L = value;
                RaisePropertyChanged("s04DayCalory_L");
            }
        }
        public string s04DayCalory_S2
        {
            get { return _s04DayCalory_S2; }
            set
            {
                _s04DayCalory_S2 = value;
                RaisePropertyChanged("s04DayCalory_S2");
            }
        }
        public string s04DayCalory_D
        {
            get { return _s04DayCalory_D; }
            set
            {
                _s04DayCalory_D = value;
                RaisePropertyChanged("s04DayCalory_D");
            }
        }

        /// <summary>
        /// Day 5 calorie texts use strArrFoodCalory 12 to 14 and strArrSnackCalory 8 and 9.
        /// </summary>
        public string s05DayCalory_M
        {
            get { return _s05DayCalory_M; }
            set
            {
                _s05DayCalory_M = value;
                RaisePropertyChanged("s05DayCalory_M");
            }
        }
        public string s05DayCalory_S1
        {
            get { return _s05DayCalory_S1; }
            set
            {
                _s05DayCalory_S1 = value;
                RaisePropertyChanged("s05DayCalory_S1");
            }
        }
        public string s05DayCalory_L
        {
            get { return _s05DayCalory_L; }
            set
            {
                _s05DayCalory_L = value;
                RaisePropertyChanged("s05DayCalory_L");
            }
        }
        public string s05DayCalory_S2
        {
            get { return _s05DayCalory_S2; }
            set
            {
                _s05DayCalory_S2 = value;
                RaisePropertyChanged("s05DayCalory_S2");
            }
        }
        public string s05DayCalory_D
        {
            get { return _s05DayCalory_D; }
            set
            {
                _s05DayCalory_D = value;
                RaisePropertyChanged("s05DayCalory_D");
            }
        }

        /// <summary>
        /// Day 6 calorie texts use strArrFoodCalory 15 to 17 and strArrSnackCalory 10 and 11.
        /// </summary>
        public string s06DayCalory_M
        {
            get { return _s06DayCalory_M; }
            set
            {
                _s06DayCalory_M = value;
                RaisePropertyChanged("s06DayCalory_M");
            }
        }
        public string s06DayCalory_S1
        {
            get { return _s06DayCalory_S1; }
            set
            {
                _s06DayCalory_S1 = value;
                RaisePropertyChanged("s06DayCalory_S1");
            }
        }
        public string s06DayCalory_L
        {
            get { return _s06DayCalory_L; }
            set
            {
                _s06DayCalory_L = value;
                RaisePropertyChanged("s06DayCalory_L");
            }
        }
        public string s06DayCalory_S2
        {
            get { return _s06DayCalory_S2; }
            set
            {
                _s06DayCalory_S2 = value;
                RaisePropertyChanged("s06DayCalory_S2");
            }
        }
        public string s06DayCalory_D
        {
            get { return _s06DayCalory_D; }
            set
            {
                _s06DayCalory_D = value;
                RaisePropertyChanged("s06DayCalory_D");
            }
        }

        /// <summary>
        /// Day 7 calorie texts use strArrFoodCalory 18 to 20 and strArrSnackCalory 12 and 13.
        /// </summary>
        public string s07DayCalory_M
        {
            get { return _s07DayCalory_M; }
            set
            {
                _s07DayCalory_M = value;
                RaisePropertyChanged("s07DayCalory_M");
            }
        }
        public string s07DayCalory_S1
        {
            get { return _s07DayCalory_S1; }
            set
            {
                _s07DayCalory_S1 = value;
                RaisePropertyChanged("s07DayCalory_S1");
            }
        }
        public string s07DayCalory_L
        {
            get { return _s07DayCalory_L; }
            set
            {
                _s07DayCalory_L = value;
                RaisePropertyChanged("s07DayCalory_L");
            }
        }
        public string s07DayCalory_S2
        {
            get { return _s07DayCalory_S2; }
            set
            {
                _s07DayCalory_S2 = value;
                RaisePropertyChanged("s07DayCalory_S2");
            }
        }
        public string s07DayCalory_D
        {
            get { return _s07DayCalory_D; }
            set
            {
                _s07DayCalory_D = value;
                RaisePropertyChanged("s07DayCalory_D");
            }
        }

        /// <summary>
        /// Day 8 calorie texts use strArrFoodCalory 21 to 23 and strArrSnackCalory 14 and 15.
        /// </summary>
        public string s08DayCalory_M
        {
            get { return _s08DayCalory_M; }
            set
            {
                _s08DayCalory_M = value;
                RaisePropertyChanged("s08DayCalory_M");
            }
        }
        public string s08DayCalory_S1
        {
            get { return _s08DayCalory_S1; }
            set
            {
                _s08DayCalory_S1 = value;
                RaisePropertyChanged("s08DayCalory_S1");
            }
        }
        public string s08DayCalory_L
        {
            get { return _s08DayCalory_L; }
            set
            {
                _s08DayCalory_L = value;
                RaisePropertyChanged("s08DayCalory_L");
            }
        }
        public string s08DayCalory_S2
        {
            get { return _s08DayCalory_S2; }
            set
            {
                _s08DayCalory_S2 = value;
                RaisePropertyChanged("s08DayCalory_S2");
            }
        }
        public string s08DayCalory_D
        {
            get { return _s08DayCalory_D; }
            set
            {
                _s08DayCalory_D = value;
                RaisePropertyChanged("s08DayCalory_D");
            }
        }

        /// <summary>
        /// Day 9 calorie texts use strArrFoodCalory 24 to 26 and strArrSnackCalory 16 and 17.
        /// </summary>
        public string s09DayCalory_M
        {
            get { return _s09DayCalory_M; }
            set
            {
                _s09DayCalory_M = value;
                RaisePropertyChanged("s09DayCalory_M");
            }
        }
        public string s09DayCalory_S1
        {
            get { return _s09DayCalory_S1; }
            set
            {
                _s09DayCalory_S1 = value;
                RaisePropertyChanged("s09DayCalory_S1");
            }
        }
        public string s09DayCalory_L
        {
            get { return _s09DayCalory_L; }
            set
            {
                _s09DayCalory_L = value;
                RaisePropertyChanged("s09DayCalory_L");
            }
        }
        public string s09DayCalory_S2
        {
            get { return _s09DayCalory_S2; }
            set
            {
                _s09DayCalory_S2 = value;
                RaisePropertyChanged("s09DayCalory_S2");
            }
        }
        public string s09DayCalory_D
        {
            get { return _s09DayCalory_D; }
            set
            {
                _s09DayCalory_D = value;
                RaisePropertyChanged("s09DayCalory_D");
            }
        }

        /// <summary>
        /// Day 10 calorie texts use the last entries, strArrFoodCalory 27 to 29 and
        /// strArrSnackCalory 18 and 19.
        /// </summary>
        public string s10DayCalory_M
        {
            get { return _s10DayCalory_M; }
            set
            {
                _s10DayCalory_M = value;
                RaisePropertyChanged("s10DayCalory_M");
            }
        }
        public string s10DayCalory_S1
        {
            get { return _s10DayCalory_S1; }
            set
            {
                _s10DayCalory_S1 = value;
                RaisePropertyChanged("s10DayCalory_S1");
            }
        }
        public string s10DayCalory_L
        {
            get { return _s10DayCalory_L; }
            set
            {
                _s10DayCalory_L = value;
                RaisePropertyChanged("s10DayCalory_L");
            }
        }
        public string s10DayCalory_S2
        {
            get { return _s10DayCalory_S2; }
            set
            {
                _s10DayCalory_S2 = value;
                RaisePropertyChanged("s10DayCalory_S2");
            }
        }
        public string s10DayCalory_D
        {
            get { return _s10DayCalory_D; }
            set
            {
                _s10DayCalory_D = value;
                RaisePropertyChanged("s10DayCalory_D");
            }
        }


        /// <summary>
        /// Setting a flag only records it and raises the change. The plan follows a cuisine only
        /// through GetFoodMenu with a non-negative index, which then calls ButtonCheck to set all
        /// four flags.
        /// </summary>
        public bool IsFoodKoreaChecked
        {
            get { return _IsFoodKoreaChecked; }
            set
            {
                _IsFoodKoreaChecked = value;
                RaisePropertyChanged("IsFoodKoreaChecked");
            }
        }

        public bool IsFoodChinaChecked
        {
            get { return _IsFoodChinaChecked; }
            set
            {
                _IsFoodChinaChecked = value;
                RaisePropertyChanged("IsFoodChinaChecked");
            }
        }

        public bool IsFoodWestChecked
        {
            get { return _IsFoodWestChecked; }
            set
            {
                _IsFoodWestChecked = value;
                RaisePropertyChanged("IsFoodWestChecked");
            }
        }

        public bool IsFoodSnakChecked
        {
            get { return _IsFoodSnakChecked; }
            set
            {
                _IsFoodSnakChecked = value;
                RaisePropertyChanged("IsFoodSnakChecked");
            }
        }

        /// <summary>
        /// Options for group 0 of the last change query, with the prompt at index 0. A ninth or
        /// later group in the data also lands here.
        /// </summary>
        public List<string> lstFoodChange0
        {
            get { return _lstFoodChange0; }
            set
            {
                _lstFoodChange0 = value;
                RaisePropertyChanged("lstFoodChange0");
            }
        }

        /// <summary>
        /// Options for group 1 of the last change query. It stays null or keeps older options when
        /// the data holds fewer groups.
        /// </summary>
        public List<string> lstFoodChange1
        {
            get { return _lstFoodChange1; }
            set
            {
                _lstFoodChange1 = value;
                RaisePropertyChanged("lstFoodChange1");
            }
        }


        public List<string> lstFoodChange2
        {
            get { return _lstFoodChange2; }
            set
            {
                _lstFoodChange2 = value;
                RaisePropertyChanged("lstFoodChange2");
            }
         }

        public List<string> lstFoodChange3
        {
            get { return _lstFoodChange3; }
            set
            {
                _lstFoodChange3 = value;
                RaisePropertyChanged("lstFoodChange3");
            }
        }

        public List<string> lstFoodChange4
        {
            get { return _lstFoodChange4; }
            set
            {
                _lstFoodChange4 = value;
                RaisePropertyChanged("lstFoodChange4");
            }
        }

        public List<string> lstFoodChange5
        {
            get { return _lstFoodChange5; }
            set
            {
                _lstFoodChange5 = value;
                RaisePropertyChanged("lstFoodChange5");
            }
        }

        public List<string> lstFoodChange6
        {
            get { return _lstFoodChange6; }
            set
            {
                _lstFoodChange6 = value;
                RaisePropertyChanged("lstFoodChange6");
            }
        }

        public List<string> lstFoodChange7
        {
            get { return _lstFoodChange7; }
            set
            {
                _lstFoodChange7 = value;
                RaisePropertyChanged("lstFoodChange7");
            }
        }


        /// <summary>
        /// 운동의 이미지 및 코멘트 설정(_nExercisePrescriptionCalory 이미 계산되어 넘어왔음)
        /// </summary>
        /// <param name="nMbfSlmBaseType"></param>
        public void Get_exerciseImageLoad(int nMbfSlmBaseType)
        {
            // The upper comment is chosen per body-type group below. Types 3 and 5 get the
            // calorie-bearing second text; the other types get the first text unchanged.
            string sGv_exercise_comment;
            string sGv_eating_comment_Bottom;
            string[] getArrExerciseData = new string[30];

            string sSql = string.Empty;

            sGv_exercise_comment = ManagerProperties.Resources.EXERCISE_BottomComment1;
            sGv_eating_comment_Bottom = ManagerProperties.Resources.EXERCISE_BottomComment2;
                        
            // The token %CALORY% in the second text is replaced by _sExercisePrescriptionCalory,
            // which GetCalory has already set.
            sGv_eating_comment_Bottom = sGv_eating_comment_Bottom.Replace("%CALORY%", _sExercisePrescriptionCalory);

            // Weight is converted to float once and passed to every activity calculation. The
            // minutes scale inversely with it: double the weight gives roughly half the minutes.
            float fWeight = (float)_analysis.Weight.Value;

            // Sex code "1" selects the male tables, and every other value uses the female tables.
            if (_analysis.Member.Sex.Equals("1")) // 남자
            {
                // Body types pair up: 1 and 2 use the Over set, 3 and 5 the Optimal set, and 4 and
                // 6 the Less set. Each case fills the five minute blocks with cnt 0, 8, 16, 24 and
                // 32. In every call the six shares p1 to p6 add up to 1, so each block splits the
                // whole prescription across its six activities.
                switch (nMbfSlmBaseType)
                {
                    case 1: // 정상체중형
                    case 2: // 정상체중 근육형
                        getArrExerciseData = ManagerProperties.Resources.EXERCISE_MaleOver.Split('@');
                        CommentTextBlock = sGv_exercise_comment;                                                
                        // This first call passes float literals where the others pass doubles; the
                        // floats widen to double with tiny differences, since 0.6f is slightly
                        // above 0.6.
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, fWeight, 0.05f, 0.05f, 0.6f, 0.2f, 0.05f, 0.05f, 0.06f, 0.067f, 0.122f, 0.11f, 0.076f, 0.067f);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.223, 0.223, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, fWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.161, 0.161, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.223, 0.223, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, fWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.11, 0.101, 0.06, 0.067);
                        break;

                    case 3: // 표준형
                    case 5: // 표준근육형
                        getArrExerciseData = ManagerProperties.Resources.EXERCISE_MaleOptimal.Split('@');
                        CommentTextBlock = sGv_eating_comment_Bottom;                        
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.223, 0.223, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, fWeight, 0.05, 0.05, 0.5, 0.3, 0.05, 0.05, 0.06, 0.067, 0.161, 0.122, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.19, 0.19, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, fWeight, 0.05, 0.05, 0.5, 0.3, 0.05, 0.05, 0.06, 0.067, 0.11, 0.101, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.174, 0.223, 0.06, 0.067);
                        break;

                    case 4: // 저체중형
                    case 6: // 저체중 근육형
                        getArrExerciseData = ManagerProperties.Resources.EXERCISE_MaleLess.Split('@');
                        CommentTextBlock = sGv_exercise_comment;                        
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.223, 0.223, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, fWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.06, 0.067, 0.084, 0.126, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.223, 0.126, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, fWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.161, 0.11, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.154, 0.154, 0.076, 0.067);
                        break;
                }
            }
            else // 여자
            {
                // Same grouping and block order as the male branch, with different shares and
                // coefficients per block.
                switch (nMbfSlmBaseType)
                {
                    case 1: // 정상체중형
                    case 2: // 정상체중 근육형
                        getArrExerciseData = ManagerProperties.Resources.EXERCISE_FemaleOver.Split('@');
                        CommentTextBlock = sGv_exercise_comment;
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, fWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.134, 0.161, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.19, 0.101, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, fWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.161, 0.11, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.154, 0.154, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, fWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.11, 0.101, 0.06, 0.067);
                        break;

                    case 3: // 표준형
                    case 5: // 표준근육형
                        getArrExerciseData = ManagerProperties.Resources.EXERCISE_FemaleOptimal.Split('@');
                        CommentTextBlock = sGv_eating_comment_Bottom;                        
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.126, 0.223, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, fWeight, 0.05, 0.05, 0.5, 0.3, 0.05, 0.05, 0.06, 0.067, 0.161, 0.122, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.223, 0.223, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, fWeight, 0.05, 0.05, 0.5, 0.3, 0.05, 0.05, 0.06, 0.067, 0.11, 0.101, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.154, 0.154, 0.06, 0.067);
                        break;

                    case 4: // 저체중형
                    case 6: // 저체중 근육형
                        getArrExerciseData = ManagerProperties.Resources.EXERCISE_FemaleLess.Split('@');
                        CommentTextBlock = sGv_exercise_comment;                        
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 0, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.126, 0.223, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 8, fWeight, 0.05, 0.05, 0.6, 0.2, 0.05, 0.05, 0.076, 0.067, 0.084, 0.126, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 16, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.06, 0.067, 0.19, 0.19, 0.076, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 24, fWeight, 0.05, 0.05, 0.5, 0.3, 0.05, 0.05, 0.076, 0.067, 0.1, 0.1, 0.06, 0.067);
                        Get_exerMethodBaseCalculateTest(_nExercisePrescriptionCalory, 32, fWeight, 0.05, 0.05, 0.4, 0.4, 0.05, 0.05, 0.076, 0.067, 0.223, 0.223, 0.06, 0.067);
                        break;
                }
            }
                                    
            // For any body type outside 1 to 6, getArrExerciseData stays thirty nulls, so every
            // label becomes null while the comments and minutes keep their earlier values. A
            // chosen resource must split into at least 30 entries; fewer throw
            // IndexOutOfRangeException, which nothing here catches.
            int i = 0;
            exercise_1 = getArrExerciseData[i++];
            exercise_2 = getArrExerciseData[i++];
            exercise_3 = getArrExerciseData[i++];
            exercise_4 = getArrExerciseData[i++];
            exercise_5 = getArrExerciseData[i++];
            exercise_6 = getArrExerciseData[i++];
            exercise_7 = getArrExerciseData[i++];
            exercise_8 = getArrExerciseData[i++];
            exercise_9 = getArrExerciseData[i++];
            exercise_10 = getArrExerciseData[i++];
            exercise_11 = getArrExerciseData[i++];
            exercise_12 = getArrExerciseData[i++];
            exercise_13 = getArrExerciseData[i++];
            exercise_14 = getArrExerciseData[i++];
            exercise_15 = getArrExerciseData[i++];
            exercise_16 = getArrExerciseData[i++];
            exercise_17 = getArrExerciseData[i++];
            exercise_18 = getArrExerciseData[i++];
            exercise_19 = getArrExerciseData[i++];
            exercise_20 = getArrExerciseData[i++];
            exercise_21 = getArrExerciseData[i++];
            exercise_22 = getArrExerciseData[i++];
            exercise_23 = getArrExerciseData[i++];
            exercise_24 = getArrExerciseData[i++];
            exercise_25 = getArrExerciseData[i++];
            exercise_26 = getArrExerciseData[i++];
            exercise_27 = getArrExerciseData[i++];
            exercise_28 = getArrExerciseData[i++];
            exercise_29 = getArrExerciseData[i++];
            exercise_30 = getArrExerciseData[i++];
            
            /// 적정섭취/정상체중근육형/표준형/표준근육형
            switch (nMbfSlmBaseType)
            {
                // The lower comment follows the exact body type, one resource per value. Any other
                // value keeps the previous text.
                case 1: // 정상체중형
                    CommentTextBootomBlock = ManagerProperties.Resources.EXERCISE_PopupComment1;
                    break;
                case 2: // 정상체중 근육형
                    CommentTextBootomBlock = ManagerProperties.Resources.EXERCISE_PopupComment2;
                    break;
                case 3: // 표준형
                    CommentTextBootomBlock = ManagerProperties.Resources.EXERCISE_PopupComment3;
                    break;
                case 4: // 저체중형
                    CommentTextBootomBlock = ManagerProperties.Resources.EXERCISE_PopupComment4;
                    break;
                case 5: // 표준근육형
                    CommentTextBootomBlock = ManagerProperties.Resources.EXERCISE_PopupComment5;
                    break;
                case 6: // 저체중 근육형
                    CommentTextBootomBlock = ManagerProperties.Resources.EXERCISE_PopupComment6;
                    break;
            }
        }

        /// <summary>
        /// For each of six activities, minutes = round(p × exerMethod ÷ (c × Weight)) and kcal =
        /// minutes × c × Weight, so c × Weight acts as the burn per minute. With exerMethod 300,
        /// weight 60, p = 0.6 and c = 0.122: 180 ÷ 7.32 = 24.59, which rounds to 25 minutes and 183
        /// kcal. cnt picks which block of eight minute cells receives the six minutes, their sum
        /// and the rounded kcal. Any cnt other than 0, 8, 16, 24 or 32 computes values but writes
        /// nothing.
        /// </summary>
        private void Get_exerMethodBaseCalculateTest(int exerMethod, int cnt, float Weight, double p1, double p2, double p3, double p4, double p5, double p6,
            double c1, double c2, double c3, double c4, double c5, double c6)
        {   
            int[] arrayActivitySum = new int[6];
            double[] arrdouble = new double[6];
            double sum = 0;
            double sumPrice = 0;        
                            
            // With no positive prescription, all forty cells are cleared whatever block cnt names,
            // so each of the five calls in a case clears everything.
            if (exerMethod > 0)
            {
                try
                {
                    // Adding 0.5 before the int cast rounds half up for positive values: 4.17
                    // minutes becomes 4 and 24.59 becomes 25.
                    arrayActivitySum[0] = (int)(p1 * exerMethod / (c1 * Weight) + 0.5);
                    // kcal is recomputed from the rounded minutes, so a block total can differ
                    // from the share it came from; 25 minutes give 183 kcal for a 180 kcal share.
                    arrdouble[0] = (arrayActivitySum[0] * c1 * Weight);
                    arrayActivitySum[1] = (int)(p2 * exerMethod / (c2 * Weight) + 0.5);
                    arrdouble[1] = (arrayActivitySum[1] * c2 * Weight);
                    arrayActivitySum[2] = (int)(p3 * exerMethod / (c3 * Weight) + 0.5);
                    arrdouble[2] = (arrayActivitySum[2] * c3 * Weight);
                    arrayActivitySum[3] = (int)(p4 * exerMethod / (c4 * Weight) + 0.5);
                    arrdouble[3] = (arrayActivitySum[3] * c4 * Weight);
                    arrayActivitySum[4] = (int)(p5 * exerMethod / (c5 * Weight) + 0.5);
                    arrdouble[4] = (arrayActivitySum[4] * c5 * Weight);
                    arrayActivitySum[5] = (int)(p6 * exerMethod / (c6 * Weight) + 0.5);
                    arrdouble[5] = (arrayActivitySum[5] * c6 * Weight);
                    
                    int i = 0;
                    if (cnt == 0)
                    {
                        minute_1 = arrayActivitySum[i++].ToString();
                        minute_2 = arrayActivitySum[i++].ToString();
                        minute_3 = arrayActivitySum[i++].ToString();
                        minute_4 = arrayActivitySum[i++].ToString();
                        minute_5 = arrayActivitySum[i++].ToString();
                        minute_6 = arrayActivitySum[i++].ToString();

                        // sum is a double holding whole minutes, so ToString prints it without
                        // decimals, such as "45".
                        sum = (arrayActivitySum[0] + arrayActivitySum[1] + arrayActivitySum[2] + arrayActivitySum[3] + arrayActivitySum[4] + arrayActivitySum[5]);
                        sumPrice = (arrdouble[0] + arrdouble[1] + arrdouble[2] + arrdouble[3] + arrdouble[4] + arrdouble[5]);

                        minute_7 = sum.ToString();
                        // The block's kcal total is rounded half up and given the suffix, so 299.6
                        // becomes "300kcal".
                        minute_8 = ((int)(sumPrice + 0.5)).ToString() + "kcal";
                    }
                    else if (cnt == 8)
                    {
                        minute_9 = arrayActivitySum[i++].ToString();
                        minute_10 = arrayActivitySum[i++].ToString();
                        minute_11 = arrayActivitySum[i++].ToString();
                        minute_12 = arrayActivitySum[i++].ToString();
                        minute_13 = arrayActivitySum[i++].ToString();
                        minute_14 = arrayActivitySum[i++].ToString();

                        sum = (arrayActivitySum[0] + arrayActivitySum[1] + arrayActivitySum[2] + arrayActivitySum[3] + arrayActivitySum[4] + arrayActivitySum[5]);
                        sumPrice = (arrdouble[0] + arrdouble[1] + arrdouble[2] + arrdouble[3] + arrdouble[4] + arrdouble[5]);

                        minute_15 = sum.ToString();
                        minute_16 = ((int)(sumPrice + 0.5)).ToString() + "kcal";
                    }
                    else if (cnt == 16)
                    {
                        minute_17 = arrayActivitySum[i++].ToString();
                        minute_18 = arrayActivitySum[i++].ToString();
                        minute_19 = arrayActivitySum[i++].ToString();
                        minute_20 = arrayActivitySum[i++].ToString();
                        minute_21 = arrayActivitySum[i++].ToString();
                        minute_22 = arrayActivitySum[i++].ToString();

                        sum = (arrayActivitySum[0] + arrayActivitySum[1] + arrayActivitySum[2] + arrayActivitySum[3] + arrayActivitySum[4] + arrayActivitySum[5]);
                        sumPrice = (arrdouble[0] + arrdouble[1] + arrdouble[2] + arrdouble[3] + arrdouble[4] + arrdouble[5]);

                        minute_23 = sum.ToString();
                        minute_24 = ((int)(sumPrice + 0.5)).ToString() + "kcal";
                    }
                    else if (cnt == 24)
                    {
                        minute_25 = arrayActivitySum[i++].ToString();
                        minute_26 = arrayActivitySum[i++].ToString();
                        minute_27 = arrayActivitySum[i++].ToString();
                        minute_28 = arrayActivitySum[i++].ToString();
                        minute_29 = arrayActivitySum[i++].ToString();
                        minute_30 = arrayActivitySum[i++].ToString();

                        sum = (arrayActivitySum[0] + arrayActivitySum[1] + arrayActivitySum[2] + arrayActivitySum[3] + arrayActivitySum[4] + arrayActivitySum[5]);
                        sumPrice = (arrdouble[0] + arrdouble[1] + arrdouble[2] + arrdouble[3] + arrdouble[4] + arrdouble[5]);

                        minute_31 = sum.ToString();
                        minute_32 = ((int)(sumPrice + 0.5)).ToString() + "kcal";
                    }
                    else if (cnt == 32)
                    {
                        minute_33 = arrayActivitySum[i++].ToString();
                        minute_34 = arrayActivitySum[i++].ToString();
                        minute_35 = arrayActivitySum[i++].ToString();
                        minute_36 = arrayActivitySum[i++].ToString();
                        minute_37 = arrayActivitySum[i++].ToString();
                        minute_38 = arrayActivitySum[i++].ToString();

                        sum = (arrayActivitySum[0] + arrayActivitySum[1] + arrayActivitySum[2] + arrayActivitySum[3] + arrayActivitySum[4] + arrayActivitySum[5]);
                        sumPrice = (arrdouble[0] + arrdouble[1] + arrdouble[2] + arrdouble[3] + arrdouble[4] + arrdouble[5]);

                        minute_39 = sum.ToString();
                        minute_40 = ((int)(sumPrice + 0.5)).ToString() + "kcal";
                    }                    
                }
                catch
                {
                }
            }
            else
            {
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

        /// <summary>
        /// The getter formats the resource with _nExercisePrescriptionCalory, whatever string was
        /// last assigned. The setter stores into _sExercisePrescriptionCalory, which
        /// ExercisePrescriptionCalory also exposes, and raises the change so the title is read
        /// again.
        /// </summary>
        public string TitleExercisePrescriptionCalory
        {
            get { return string.Format(ManagerProperties.Resources.EXERCISE_Prescription_Calorie, _nExercisePrescriptionCalory); }
            set
            {
                _sExercisePrescriptionCalory = value;
                RaisePropertyChanged("TitleExercisePrescriptionCalory");
            }
        }

        /// <summary>
        /// The getter parses _sMaxPulse with int.Parse before formatting, so only integer text may
        /// be assigned. The initial "0" keeps the first read valid.
        /// </summary>
        public string TitleMaxPulse
        {
            get { return string.Format(ManagerProperties.Resources.EXERCISE_Maximum_Heart, int.Parse(_sMaxPulse)); }
            set
            {
                _sMaxPulse = value;
                RaisePropertyChanged("TitleMaxPulse");
            }
        }

        /// <summary>
        /// The stored value is a range such as "108~135", so it is inserted by replacing the
        /// literal "{0}" in the resource text rather than by string.Format with a number.
        /// </summary>
        public string TitleTargetPulse
        {
            get { return ManagerProperties.Resources.EXERCISE_Target_Heart.Replace("{0}", _sTargetPulse); }
            set
            {
                _sTargetPulse = value;
                RaisePropertyChanged("TitleTargetPulse");
            }
        }

        /// <summary>
        /// Raw range text without the resource wording. Nothing raises a change for this name, so a
        /// binding reads it only when something else makes it refresh.
        /// </summary>
        public string TitleTargetPulseValue
        {
            get { return _sTargetPulse; }
        }
        
        /// <summary>
        /// Set by Get_exerciseImageLoad from the body-type group: the plain exercise comment for
        /// types 1, 2, 4 and 6, and the calorie comment for types 3 and 5.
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
        /// Popup comment, one resource for each body type from 1 to 6.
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

        /// <summary>
        /// First of thirty activity labels; label n is entry n-1 of the chosen '@'-separated
        /// resource.
        /// </summary>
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
        /// First cell of block 1, written by the call with cnt 0 as the minutes of its first
        /// activity, or cleared when the prescription is not positive.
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
        /// Block 1 sum: total minutes of cells 1 to 6.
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
        /// <summary>
        /// Block 1 kcal with the "kcal" suffix, computed from the rounded minutes rather than the
        /// prescription share.
        /// </summary>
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
        /// First cell of block 2 (cells 9 to 16), written by the call with cnt 8.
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
        /// <summary>
        /// Block 2 sum: total minutes of cells 9 to 14.
        /// </summary>
        public string minute_15
        {
            get { return _minute_15; }
            set
            {
                _minute_15 = value;
                RaisePropertyChanged("minute_15");
            }
        }
        /// <summary>
        /// Block 2 kcal text, rounded half up, with the "kcal" suffix.
        /// </summary>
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
        /// First cell of block 3 (cells 17 to 24), written by the call with cnt 16.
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
        /// <summary>
        /// Block 3 sum: total minutes of cells 17 to 22.
        /// </summary>
        public string minute_23
        {
            get { return _minute_23; }
            set
            {
                _minute_23 = value;
                RaisePropertyChanged("minute_23");
            }
        }
        /// <summary>
        /// Block 3 kcal text, rounded half up, with the "kcal" suffix.
        /// </summary>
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
        /// First cell of block 4 (cells 25 to 32), written by the call with cnt 24.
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
        /// <summary>
        /// Block 4 sum: total minutes of cells 25 to 30.
        /// </summary>
        public string minute_31
        {
            get { return _minute_31; }
            set
            {
                _minute_31 = value;
                RaisePropertyChanged("minute_31");
            }
        }
        /// <summary>
        /// Block 4 kcal text, rounded half up, with the "kcal" suffix.
        /// </summary>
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
        /// First cell of block 5 (cells 33 to 40), written by the call with cnt 32.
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
        /// <summary>
        /// Block 5 sum: total minutes of cells 33 to 38.
        /// </summary>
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
        /// Last cell: block 5 kcal text, rounded half up, with the "kcal" suffix, or empty when the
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
    }
}
