/*
 * Turns one Analysis record into the display values of a comprehensive-evaluation panel, as a view
 * model whose setters raise change notifications for bound views. Assigning Analysis drives
 * everything: it formats body age, copies metabolic rate and intake, converts weights to the
 * configured unit as signed one-decimal text, and sets the visibility flags. It then decides
 * whether a total score is shown and picks one of two body-type routines, FatTypeKikoStringUpdate
 * for records ManagerCommon.IsKid accepts and FatTypeStringUpdate for the rest. Both routines read
 * the _analysis field, so it must be stored first. CalculateTotalScore and UpdateScoreDesciption
 * form a separate scoring path that shares three weight fields.
 */
using CCaption = Braledor.Manager.Properties.Resources;
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows;
using Braledor.Api.Model;
using Braledor.Util;
using GalaSoft.MvvmLight;
using Braledor.Manager.Properties;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// There is no constructor logic, so before the first Analysis is assigned every string
    /// property is null and every number is zero. Every Visibility property is Visible, because
    /// that is the enum's default value. The three IsVisible flags are true. A view bound early
    /// therefore shows all rows with empty content until a record arrives.
    /// </summary>
    internal class ComprehensiveEvaluationViewModel : ViewModelBase
    {
        #region << Private Field >>

        /// <summary>
        /// These three flags change only through their IsVisible properties, whose setters skip the
        /// notification when the value is unchanged. Nothing in this class sets them to false, so
        /// they stay true unless outside code changes them.
        /// </summary>
        private bool _isVisibleBodyFatRateWeightDescription = true; // 表示最初の採点内訳は表示する。
        private bool _isVisibleMuscleMassWeightDescription = true; // 同上
        private bool _isVisibleAgeWeightDescription = true; // 同上

        /// <summary>
        /// Starting point of CalculateTotalScore. The three weights are added to it before
        /// rounding, so a record whose weights are all zero scores exactly 80.
        /// </summary>
        private const int _baseScore = 80;

        private string _bodyAge;
        private int _basalMetabolicRate;
        private int _calory;
        private decimal _weightStandard;
        private string _weightControlValue;
        private string _muscleControlValue;
        private string _bodyFatMassControlValue;
        private string _fatTypeString;
        private string _fatTypeComment;
        private BitmapImage _fatTypeImage;
        /// <summary>
        /// The three weight fields are written by CalculateTotalScore and read by
        /// UpdateScoreDesciption, which must run after them. They have no public properties. They
        /// keep their last values until the next calculation, so _ageWeight is explicitly reset
        /// there.
        /// </summary>
        private decimal _bodyFatRateWeight;
        private decimal _muscleMassWeight;
        private decimal _ageWeight;
        private string _bodyFatRateWeightDescription;
        private string _muscleMassWeightDescription;
        private string _ageWeightDescription;
        private string _totalScore;
        /// <summary>
        /// Each visibility field is written only through its property, so the view is notified. The
        /// default Visibility value is Visible, so every item shows until the Analysis setter
        /// decides otherwise.
        /// </summary>
        private Visibility _visibilityBodyAge;
        private Visibility _visibilityBasalMetabolicRate;
        private Visibility _visibilityCalory;
        private Visibility _visibilityWeightStandard;
        private Visibility _visibilityWeightControlValue;
        private Visibility _visibilityMuscleControlValue;
        private Visibility _visibilityBodyFatMassControlValue;

        #region -- All Member --

        /// <summary>
        /// Stays null until the first assignment. Both body-type routines and CalculateTotalScore's
        /// description step read this field or values derived from it, so they can only run
        /// meaningfully after the setter has stored a record.
        /// </summary>
        private Analysis _analysis;
        /// <summary>
        /// Analysis From DataBase
        /// </summary>
        public Analysis Analysis
        {
            get { return _analysis; }
            set
            {
                // A record is processed only when nothing is stored yet, or when MEMBERID or
                // STDDATE differs from the stored one. Assigning another object with the same pair
                // is ignored entirely, so edits inside such an object never reach the display. The
                // comparison reads value.MEMBERID, so callers must pass a non-null record.
                if (_analysis == null || _analysis.MEMBERID != value.MEMBERID || _analysis.STDDATE != value.STDDATE)
                {
                    // The record is stored before anything else because every later step,
                    // including both body-type routines, reads _analysis rather than value.
                    _analysis = value;

                    // The resource supplies the text around the age number. BodyAge is a string,
                    // so the view shows the formatted result as it is, without further formatting.
                    string stringFormatBodyAge = CCaption.StringFormatBodyAge;
                    BodyAge = string.Format(stringFormatBodyAge, _analysis.BodyAge);

                    // Metabolic rate and energy intake are copied as integers with no unit
                    // conversion. Only the weight-like values below go through ConvertKgLb.
                    BasalMetabolicRate = _analysis.BasalMetabolicRate;
                    Calory = _analysis.Calory;

                    // ConvertKgLb receives the stored weight, the measuring machine's IsKgLb flag
                    // and the user's Settings.Default.Unit. The standard weight therefore follows
                    // the user's unit setting rather than the machine's own unit. UnitKgLb reads
                    // the same setting to label it.
                    WeightStandard = Common.ConvertKgLb(_analysis.Weight.WeightRecommend,
                        _analysis.Machine.IsKgLb, Settings.Default.Unit);

                    // Each control value is converted the same way and then passed through
                    // ConvertSignedString, so the view receives finished text. A gain of 1.24
                    // shows as "+1.2", a loss of 1.26 as "-1.3", and zero as "+0.0".
                    WeightControlValue = ConvertSignedString(Common.ConvertKgLb(_analysis.Weight.ControlValue,
                        _analysis.Machine.IsKgLb, Settings.Default.Unit));

                    MuscleControlValue = ConvertSignedString(Common.ConvertKgLb(_analysis.MuscleMass.ControlValue,
                        _analysis.Machine.IsKgLb, Settings.Default.Unit));

                    BodyFatMassControlValue = ConvertSignedString(Common.ConvertKgLb(_analysis.BodyFatMass.ControlValue,
                        _analysis.Machine.IsKgLb, Settings.Default.Unit));

                    // Items whose value is zero or negative are collapsed instead of showing a
                    // bare 0. For example, a record with BodyAge 0 hides the body-age row even
                    // though its text was still formatted above.
                    if (_analysis.BodyAge > 0)
                        VisibilityBodyAge = Visibility.Visible;
                    else
                        VisibilityBodyAge = Visibility.Collapsed;

                    if (_analysis.BasalMetabolicRate > 0)
                        VisibilityBasalMetabolicRate = Visibility.Visible;
                    else
                        VisibilityBasalMetabolicRate = Visibility.Collapsed;

                    if (_analysis.Calory > 0)
                        VisibilityCalory = Visibility.Visible;
                    else
                        VisibilityCalory = Visibility.Collapsed;

                    // Standard-weight visibility is tested on the stored kilogram-or-pound value
                    // before conversion, not on the converted WeightStandard. Either way, a
                    // positive value stays positive.
                    if (_analysis.Weight.WeightRecommend > 0)
                        VisibilityWeightStandard = Visibility.Visible;
                    else
                        VisibilityWeightStandard = Visibility.Collapsed;

                    // All three control rows are made visible first and hidden afterwards only for
                    // the grid models. The reset is needed because the flags persist from the
                    // previous record. Without it, a row hidden for an XT measurement would stay
                    // hidden for the next record from another model.
                    VisibilityWeightControlValue = Visibility.Visible;
                    VisibilityMuscleControlValue = Visibility.Visible;
                    VisibilityBodyFatMassControlValue = Visibility.Visible;
                    // For machine codes XT, X7 and I3 no total score is shown and the three
                    // control values are collapsed. string.Equals is an ordinal, case-sensitive
                    // comparison, so a code such as "xt" takes the other branch.
                    if (_analysis.Machine.MachineCode.Equals("XT") || _analysis.Machine.MachineCode.Equals("X7") || _analysis.Machine.MachineCode.Equals("I3"))
                    {
                        TotalScore = "";
                        VisibilityWeightControlValue = Visibility.Collapsed;
                        VisibilityMuscleControlValue = Visibility.Collapsed;
                        VisibilityBodyFatMassControlValue = Visibility.Collapsed;
                    }
                    else
                    {
                        // Other machines show the stored score as text. The version test below
                        // blanks a zero score unless ApVersion begins with "JP". So a "JP..." unit
                        // shows "0", while a "CN0112" unit with score 0 shows nothing.
                        TotalScore = _analysis.TotalScore.ToString();
                        // Substring(0, 2) throws when ApVersion is shorter than two characters or
                        // null. The empty catch swallows that and leaves the text already set, so
                        // in that case a zero score is displayed as "0".
                        try
                        {
                            if (!_analysis.Machine.ApVersion.Substring(0, 2).Equals("JP"))
                            {
                                if (_analysis.TotalScore == 0)
                                {
                                    TotalScore = "";
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // For machine code "Md" the stored record's KikoKidsState is overwritten with
                    // 1 before the kid test and before either body-type routine runs. As a result,
                    // FatTypeStringUpdate's Smart-label test, which needs state 3, does not match
                    // Md records.
                    if(_analysis.Machine.MachineCode.Equals("Md"))
                    {
                        _analysis.KikoKidsState = 1; // Kids中国. 0:KIKO10 じゃない, 1:Kids中国, 2:Kids日本 Normal 3:Kids日本 Smart . 
                    }

                    // ManagerCommon.IsKid is the only switch between the two body-type routines.
                    // The kid routine takes its type from the XY string, and the other takes it
                    // from FatType.
                    if (ManagerCommon.IsKid(_analysis))
                    {
                        // The kid type number comes from the last character of KikoFatXy, not from
                        // FatType. 999 is the fallback when that character is missing or not a
                        // digit. It lands in the default case of both kid switches, which clears
                        // the texts and assigns an image with no source. Example: KikoFatXy "473"
                        // gives type 3.
                        int sApVersionFlag = 999;
                        try
                        {
                            // Last() throws on an empty string and on a null reference, and
                            // int.Parse throws on a non-digit such as ':'. All of these are caught
                            // below and turned into 999.
                            sApVersionFlag = int.Parse(_analysis.KikoFatXy.Last().ToString() ?? "");
                        }
                        catch 
                        {
                            sApVersionFlag = 999;
                        }

                        // The routine checks for the I3 model through
                        // _analysis.Machine.MachineCode. It uses ApVersion to pick between two
                        // label sets and KikoFatXy for the I3 grid.
                        FatTypeKikoStringUpdate(_analysis.Machine.MachineCode, sApVersionFlag, _analysis.KikoFatXy, _analysis.Machine.ApVersion);

                        //
                        // KIKO I3 
                        if (_analysis.Machine.MachineCode.Equals("I3"))
                        {
                            // An I3 kid record keeps an empty score, the same result the XT/X7/I3
                            // branch above already set. The return ends the setter at this point.
                            TotalScore = "";
                            return;
                        }
                    }
                    else
                    {
                        // Non-kid records use the stored FatType and FatXY. For XT, X7 and I3
                        // machines the routine may then replace the chosen label with a grid
                        // label.
                        FatTypeStringUpdate(_analysis.Machine.MachineCode, _analysis.FatType, _analysis.FatXY, _analysis.Machine.ApVersion);
                    }
                }
            }
        }

        /// <summary>
        /// 体年齢
        /// </summary>
        public string BodyAge
        {
            get { return _bodyAge; }
            // Calling ToString on a string returns the same text, so the setter stores what it is
            // given. A null value would throw a NullReferenceException here. Inside this class it
            // is only fed the result of string.Format, which is never null.
            set { _bodyAge = value.ToString(); RaisePropertyChanged("BodyAge"); }
        }

        /// <summary>
        /// 基礎代謝量
        /// </summary>
        public int BasalMetabolicRate
        {
            get { return _basalMetabolicRate; }
            // Like the other plain properties in this class, this setter raises PropertyChanged on
            // every assignment, even when the value is unchanged. Only the IsVisible properties
            // compare before notifying.
            set { _basalMetabolicRate = value; RaisePropertyChanged("BasalMetabolicRate"); }
        }

        /// <summary>
        /// エネルギー摂取量
        /// </summary>
        public int Calory
        {
            get { return _calory; }
            set { _calory = value; RaisePropertyChanged("Calory"); }
        }

        /// <summary>
        /// 標準体重
        /// </summary>
        public decimal WeightStandard
        {
            get { return _weightStandard; }
            set { _weightStandard = value; RaisePropertyChanged("WeightStandard"); }
        }

        /// <summary>
        /// 維持管理コントロール値
        /// </summary>
        public string WeightControlValue
        {
            // The three control-value properties hold signed text already formatted by
            // ConvertSignedString with one decimal place. WeightStandard, by contrast, keeps the
            // converted decimal and leaves its presentation to the view.
            get { return _weightControlValue; }
            set { _weightControlValue = value; RaisePropertyChanged("WeightControlValue"); }
        }

        /// <summary>
        /// 維持管理コントロール値
        /// </summary>
        public string MuscleControlValue
        {
            get { return _muscleControlValue; }
            set { _muscleControlValue = value; RaisePropertyChanged("MuscleControlValue"); }
        }

        /// <summary>
        /// 維持管理コントロール値
        /// </summary>
        public string BodyFatMassControlValue
        {
            get { return _bodyFatMassControlValue; }
            set { _bodyFatMassControlValue = value; RaisePropertyChanged("BodyFatMassControlValue"); }
        }

        /// <summary>
        /// fat_type文字列
        /// </summary>
        public string FatTypeString
        {
            // Written by both body-type routines. In the grid branches the label chosen by the
            // type switch can be replaced, cleared, or swapped for BodyFatRate3Less.
            get { return _fatTypeString; }
            set { _fatTypeString = value; RaisePropertyChanged("FatTypeString"); }
        }

        /// <summary>
        /// fat_typeコメント
        /// </summary>
        public string FatTypeComment
        {
            // For the adult type lists this holds a resource template with the label plus one
            // space inserted at {0}. It is emptied whenever a grid label or BodyFatRate3Less
            // replaces the type label.
            get { return _fatTypeComment; }
            set { _fatTypeComment = value; RaisePropertyChanged("FatTypeComment"); }
        }

        /// <summary>
        /// fat_type図
        /// </summary>
        public BitmapImage FatTypeImage
        {
            // Each assignment in the routines builds a new BitmapImage from a pack URI under
            // /Resources. An unknown kid type assigns a BitmapImage created without any source.
            // The grid branches never touch the image, so it stays as the type switch left it.
            get { return _fatTypeImage; }
            set { _fatTypeImage = value; RaisePropertyChanged("FatTypeImage"); }
        }

        /// <summary>
        /// 総合評価採点
        /// </summary>
        public string TotalScore
        {
            // Kept as text so that an empty string can mean no score is shown. Both the Analysis
            // setter and CalculateTotalScore write it.
            get { return _totalScore; }
            set { _totalScore = value; RaisePropertyChanged("TotalScore"); }
        }

        /// <summary>
        /// 体脂肪率加点減点（-1で表示）
        /// </summary>
        public bool IsVisibleBodyFatRateWeightDescription
        {
            get { return _isVisibleBodyFatRateWeightDescription; }
            set
            {
                // The equality check suppresses the notification when the value does not change,
                // so repeated assignments of the same flag do not make bound views refresh.
                if (_isVisibleBodyFatRateWeightDescription == value)
                    return;

                _isVisibleBodyFatRateWeightDescription = value; 
                RaisePropertyChanged("IsVisibleBodyFatRateWeightDescription");
            }
        }

        /// <summary>
        /// 筋肉量加点減点（-1で表示）
        /// </summary>
        public bool IsVisibleMuscleMassWeightDescription
        {
            get { return _isVisibleMuscleMassWeightDescription; }
            set
            {
                if (_isVisibleMuscleMassWeightDescription == value)
                    return;

                _isVisibleMuscleMassWeightDescription = value;
                RaisePropertyChanged("IsVisibleMuscleMassWeightDescription");
            }
        }

        /// <summary>
        /// 年齢加点減点（-1で表示）
        /// </summary>
        public bool IsVisibleAgeWeightDescription
        {
            get { return _isVisibleAgeWeightDescription; }
            set
            {
                if (_isVisibleAgeWeightDescription == value)
                    return;

                _isVisibleAgeWeightDescription = value;
                RaisePropertyChanged("IsVisibleAgeWeightDescription");
            }
        }

        /// <summary>
        /// 体脂肪率加点減点説明文
        /// </summary>
        public string BodyFatRateWeightDescription
        {
            // Filled only by UpdateScoreDesciption from the BodyFatRateWeightDescription template.
            // It stays null until a score has been calculated.
            get { return _bodyFatRateWeightDescription; }
            set { _bodyFatRateWeightDescription = value; RaisePropertyChanged("BodyFatRateWeightDescription"); }
        }

        /// <summary>
        /// 筋肉量加点減点説明文
        /// </summary>
        public string MuscleMassWeightDescription
        {
            get { return _muscleMassWeightDescription; }
            set { _muscleMassWeightDescription = value; RaisePropertyChanged("MuscleMassWeightDescription"); }
        }

        /// <summary>
        /// 年齢加点減点説明文
        /// </summary>
        public string AgeWeightDescription
        {
            // Holds the text from whichever of the three age templates matched the age weight.
            // Before any calculation it is null.
            get { return _ageWeightDescription; }
            set { _ageWeightDescription = value; RaisePropertyChanged("AgeWeightDescription"); }
        }

        #endregion

        #endregion

        #region << Instance Method >>

        /// <summary>
        /// 単位を返す 
        /// </summary>
        public string UnitKgLb
        {
            get
            {
                // A Unit setting of 1 selects the pound caption. Any other value, including 0 or
                // an unexpected number, falls back to kilograms, the same setting ConvertKgLb
                // receives. Nothing in this class raises a notification for UnitKgLb, so a view
                // reads it when binding and does not see later setting changes.
                if (Settings.Default.Unit == 1)
                    return Braledor.Manager.Properties.Resources.Lb;
                else
                    return Braledor.Manager.Properties.Resources.Kg;
            }
        }

        /// <summary>
        /// 符号付の文字列を作る
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string ConvertSignedString(decimal value)
        {
            // Non-negative values get an explicit plus sign, and negative ones already carry their
            // minus from formatting. F1 keeps one decimal place: 3 becomes "+3.0", 0.04 becomes
            // "+0.0", and -2.57 becomes "-2.6". The decimal separator follows the current culture.
            if (value >= 0)
                return String.Format("+{0:F1}", value);
            else
                return String.Format("{0:F1}", value);
        }

        /// <summary>
        /// タイプ文字列、コメント文字列とタイプ図を更新する
        /// </summary>
        /// <param name="fatType">fat_type</param>
        private void FatTypeKikoStringUpdate(string machineCode, int fatType, string fatKikoXY, string sApVersion)
        {
            // X and Y stay 0 except on the I3 path, where the two-character XY code fills them.
            // The grid switch that reads them is also reached only for I3.
            int X = 0;
            int Y = 0;
            int APV = 0;
            int APV_SUB = 0;
            try
            {
                // The first two characters of ApVersion are skipped. Characters 2-3 give APV and
                // 4-5 give APV_SUB, so "JP0203" yields APV 2 and APV_SUB 3. A string shorter than
                // six characters, a null reference, or non-digits there throws. The catch then
                // sets both to 0, even if APV had already parsed, so such versions get the older
                // label set.
                APV = int.Parse(sApVersion.Substring(2, 2));
                APV_SUB = int.Parse(sApVersion.Substring(4, 2));
            }
            catch (Exception ex)
            {
                APV = 0;
                APV_SUB = 0;
            }

            //
            // 判定方法特別対応　v2.1.3 以上　管理画面のKIKO Kids Edition_v2.1.3_01（20230804_175000）.pdf のメニュー
            //

            if (APV_SUB >= 2 || APV >= 3)
            { 
                // The Kiko12 labels are used when APV_SUB is 2 or more or APV is 3 or more.
                // "JP0202" and "JP0300" qualify, but "JP0201" does not. APV need not be 2, so
                // "JP0102" also qualifies through APV_SUB. Both branches share the comment
                // resources and the image for each type, so only FatTypeString differs between
                // them.
                switch (fatType)
                {
                    // Types 0, 3 and 6 share result_graph_01, while types 1, 2, 4, 5, 7 and 8 each
                    // have their own image. Only types 0 to 8 have content.
                    case 0:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko12FatType0;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment0;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 1:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko12FatType1;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment1;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                        break;
                    case 2:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko12FatType2;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment2;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_08.png"));
                        break;
                    case 3:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko12FatType3;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment3;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 4:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko12FatType4;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment4;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_02.png"));
                        break;
                    case 5:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko12FatType5;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment5; 
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_07.png"));
                        break;
                    case 6:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko12FatType6;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment6;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 7:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko12FatType7;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment7;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                        break;
                    case 8:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko12FatType8;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment8;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                        break;
                    // Any other value falls here and clears both texts, including the setter's 999
                    // fallback and a last XY digit of 9.
                    default:
                        this.FatTypeString = String.Empty;
                        this.FatTypeComment = String.Empty;
                        this.FatTypeImage = new BitmapImage();
                        break;
                }
            }
            else
            {
                //
                // 判定方法 旧Typeを使う　（～2.1.2 AP当時）
                //
                switch (fatType)
                {
                    // Versions whose parse failed land in this branch, because APV and APV_SUB are
                    // then both 0. It uses the same type numbers, comments and images as the
                    // Kiko12 branch and differs only in the KikoFatType label resources.
                    case 0:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.KikoFatType0;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment0;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 1:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.KikoFatType1;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment1;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                        break;
                    case 2:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.KikoFatType2;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment2;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_08.png"));
                        break;
                    case 3:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.KikoFatType3;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment3;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 4:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.KikoFatType4;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment4;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_02.png"));
                        break;
                    case 5:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.KikoFatType5;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment5;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_07.png"));
                        break;
                    case 6:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.KikoFatType6;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment6;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 7:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.KikoFatType7;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment7;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                        break;
                    case 8:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.KikoFatType8;
                        this.FatTypeComment = Braledor.Manager.Properties.Resources.KikoFatTypeComment8;
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                        break;
                    default:
                        this.FatTypeString = String.Empty;
                        this.FatTypeComment = String.Empty;
                        this.FatTypeImage = new BitmapImage();
                        break;
                }
            }

            //
            // 以下　補足説明文言　I3対応
            //

            if (_analysis.Machine.MachineCode.Equals("I3"))
            {
                // For I3, the type-switch result is only a starting point. An XY code shorter than
                // two characters clears both texts and returns, leaving in place the image chosen
                // above.
                if (fatKikoXY.Equals(String.Empty) || fatKikoXY.Length < 2)
                {
                    this.FatTypeComment = String.Empty;
                    this.FatTypeString = String.Empty;
                    return;
                }

                // A record with no protein value, no mineral value and a body fat rate under 3
                // gets the BodyFatRate3Less label instead of a grid label, and its comment is
                // cleared. All three conditions must hold. For example, BodyFatRate 2.5 with
                // Protein 4.1 still goes on to the grid.
                if (_analysis.Protein.Value <= 0 && _analysis.Mineral.Value <= 0 && _analysis.BodyFatRate.Value < 3)
                {
                    this.FatTypeComment = String.Empty;
                    this.FatTypeString = Braledor.Manager.Properties.Resources.BodyFatRate3Less;
                    return;
                }

                // The first character is X. Both ':' and ';' map to 10, the only value above 9.
                // Any other non-digit leaves X at 0 because TryParse fails, so X ends in the range
                // 0 to 10.
                if (fatKikoXY.Substring(0, 1).Equals(":") || fatKikoXY.Substring(0, 1).Equals(";"))
                {
                    X = 10;
                }
                else
                {
                    int.TryParse(fatKikoXY.Substring(0, 1), out X);
                }

                // The second character is Y, and a non-digit gives 0, so Y is 0 to 9. Later
                // characters are ignored here, although the setter took the type number from the
                // last one. For "523", X is 5, Y is 2 and the type is 3.
                int.TryParse(fatKikoXY.Substring(1, 1), out Y);
            }
            //
            // fat type別　補足説明文言
            // I3対応
            //
            if (_analysis.Machine.MachineCode.Equals("I3"))
            {
                // The grid replaces the type label and clears the comment, while the image from
                // the type switch stays. Y bands 0-1, 2-3, 4 and 5-9 form rows, and X bands 0-2,
                // 3-7 and 8-10 form columns. Rows Y=4 and Y=5-9 give identical labels. Example: X
                // 5, Y 2 selects Kiko2FatType4, and X 10, Y 7 selects Kiko2FatType8.
                this.FatTypeComment = String.Empty;
                switch (Y)
                {
                    case 0:
                    case 1:
                        switch (X)
                        {
                            case 0:
                            case 1:
                            case 2:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType0;
                                break;
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType1;
                                break;
                            case 8:
                            case 9:
                            case 10:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType2;
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 2:
                    case 3:
                        switch (X)
                        {
                            case 0:
                            case 1:
                            case 2:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType3;
                                break;
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType4;
                                break;
                            case 8:
                            case 9:
                            case 10:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType5;
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 4:
                        switch (X)
                        {
                            case 0:
                            case 1:
                            case 2:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType6;
                                break;
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType7;
                                break;
                            case 8:
                            case 9:
                            case 10:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType8;
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        switch (X)
                        {
                            case 0:
                            case 1:
                            case 2:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType6;
                                break;
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType7;
                                break;
                            case 8:
                            case 9:
                            case 10:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.Kiko2FatType8;
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    default:
                        this.FatTypeString = String.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// タイプ文字列、コメント文字列とタイプ図を更新する
        /// </summary>
        /// <param name="fatType">fat_type</param>
        private void FatTypeStringUpdate(string machineCode, int fatType, string fatXY, string sApVersionCode)
        {
            // X and Y start at 0 and are set only for the XT, X7 and I3 models. Each of these
            // models also takes one of the grid switches at the end of the routine.
            int X = 0;
            int Y = 0;
            int APV = 0;
            int APV_SUB = 0;
            try
            {
                // Same parsing as the kid routine: characters 2-3 go into APV and 4-5 into
                // APV_SUB, with both set to 0 on any failure. "CN0110" would give APV 1 and
                // APV_SUB 10, but the exact-match branch below takes that version first.
                APV = int.Parse(sApVersionCode.Substring(2, 2));
                APV_SUB = int.Parse(sApVersionCode.Substring(4, 2));
            }
            catch (Exception ex)
            {
                APV = 0;
                APV_SUB = 0;
            }

            //
            // fat_type別　補足説明文言
            // I3以外は機種別で同じ文言を使用しています。
            // PU以降の場合は、新しいfat_typeで出力する事とします。
            // そのため、どの種別で判定するかはif文を利用しています。
            //
            if (_analysis.Machine.ApVersion.Equals("CN0110") || _analysis.Machine.ApVersion.Equals("CN0112"))
            {
                // Exactly "CN0110" and "CN0112" use the original twenty-type list, whatever the
                // zone or BODY_TYPE_27. The match is exact and case-sensitive, so "CN0111" goes to
                // the version rules instead. There is no default case, so a type outside 1-20
                // leaves the text, comment and image from the previous record showing.
                switch (fatType)
                { 
                    // Each comment resource is a format template whose {0} receives the label just
                    // assigned plus one trailing space. That is why FatTypeString must be set
                    // before FatTypeComment in every case of every adult list.
                    case 1:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString1;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment1, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 2:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString2;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment2, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 3:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString3;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment3, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                        break;
                    case 4:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString4;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment4, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 5:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString5;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment5, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 6:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString6;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment6, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                        break;
                    case 7:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString7;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment7, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_02.png"));
                        break;
                    case 8:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString8;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment8, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                        break;
                    case 9:
                        // Types 9 and 13 show the Smart label when the UI LanguageTag is exactly
                        // "ja-JP" and the record's KikoKidsState is 3. The comment template still
                        // follows the type number, so type 9 formats FatTypeComment9 with the
                        // Smart label inserted.
                        if (Braledor.Manager.Properties.Settings.Default.LanguageTag.Equals("ja-JP") && _analysis.KikoKidsState == 3)
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString13_Smart;
                        else
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString9;

                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment9, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                        break;
                    case 10:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString10;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment10, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                        break;
                    case 11:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString11;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment11, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_07.png"));
                        break;
                    case 12:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString12;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment12, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                        break;
                    case 13:
                        if (Braledor.Manager.Properties.Settings.Default.LanguageTag.Equals("ja-JP") && _analysis.KikoKidsState == 3)
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString13_Smart;
                        else
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString13;

                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment13, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                        break;
                    case 14:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString14;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment14, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                        break;
                    case 15:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString15;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment15, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                        break;
                    case 16:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString16;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment16, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                        break;
                    case 17:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString17;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment17, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                        break;
                    case 18:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString18;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment18, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                        break;
                    case 19:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString19;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment19, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                        break;
                    case 20:
                        this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString20;
                        this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment20, FatTypeString + " ");
                        this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_08.png"));
                        break;
                }
            }
            else
            {
                //
                // 全種別で指定判定が出来るように変更します。
                // PU以上なら新Typeが出力されます。 
                int prgZoneCode = Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode();
                // The 27-type list applies when the program zone code is 3 or APV is 3 or more,
                // and only if the record has a positive BODY_TYPE_27. "JP0300" with BODY_TYPE_27
                // of 0 therefore falls through to the APV_SUB test and, with APV_SUB 0, ends on
                // the old list.
                if ((prgZoneCode.Equals(3) || APV >= 3) && _analysis.BODY_TYPE_27 > 0)
                {
                    // Convert.ToInt32 turns the stored body type into a case label. A value above
                    // 27 matches no case and, with no default, leaves the previous record's text,
                    // comment and image showing. Each comment comes from the matching
                    // FatTypeString27_NNComment template, with the label plus a space at {0}.
                    switch (Convert.ToInt32(_analysis.BODY_TYPE_27))
                    {
                        // Images repeat across the 27 types. Types 1 and 2 use result_graph_01,
                        // while types 3, 4, 5, 10 and 11 use result_graph_02, so the picture alone
                        // does not identify the type.
                        case 1:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_01;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_01Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 2:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_02;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_02Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 3:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_03;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_03Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_02.png"));
                            break;
                        case 4:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_04;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_04Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_02.png"));
                            break;
                        case 5:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_05;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_05Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_02.png"));
                            break;
                        case 6:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_06;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_06Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 7:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_07;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_07Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                            break;
                        case 8:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_08;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_08Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                            break;
                        case 9:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_09;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_09Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 10:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_10;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_10Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_02.png"));
                            break;
                        case 11:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_11;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_11Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_02.png"));
                            break;
                        case 12:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_12;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_12Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 13:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_13;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_13Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                            break;
                        case 14:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_14;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_14Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 15:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_15;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_15Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 16:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_16;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_16Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_07.png"));
                            break;
                        case 17:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_17;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_17Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_07.png"));
                            break;
                        case 18:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_18;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_18Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_08.png"));
                            break;
                        case 19:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_19;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_19Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 20:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_20;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_20Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 21:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_21;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_21Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 22:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_22;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_22Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_07.png"));
                            break;
                        case 23:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_23;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_23Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 24:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_24;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_24Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                            break;
                        case 25:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_25;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_25Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_07.png"));
                            break;
                        case 26:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_26;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_26Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_08.png"));
                            break;
                        case 27:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString27_27;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeString27_27Comment, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                            break;
                    }
                }
                //
                // KIKO12のtypeを変えたKIKO12として製造するために作成。
                // v2.2 AP 以上対応
                // 値は変わりますが、判定結果が1世代前のロジックになります。
                //
                else if (APV_SUB >= 2)
                {
                    // Reached when the 27-type list did not apply and APV_SUB is 2 or more, for
                    // example "JP0202" outside zone 3. It keeps the old type numbers, comment
                    // templates and images and swaps only the labels for the FatType12String set.
                    // Unlike the old list, it has no ja-JP Smart substitution for types 9 and 13.
                    switch (fatType)
                    {
                        case 1:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String1;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment1, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 2:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String2;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment2, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 3:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String3;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment3, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                            break;
                        case 4:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String4;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment4, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 5:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String5;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment5, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 6:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String6;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment6, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                            break;
                        case 7:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String7;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment7, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_02.png"));
                            break;
                        case 8:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String8;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment8, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 9:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String9;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment9, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 10:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String10;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment10, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 11:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String11;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment11, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_07.png"));
                            break;
                        case 12:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String12;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment12, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 13:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String13;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment13, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 14:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String14;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment14, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 15:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String15;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment15, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                            break;
                        case 16:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String16;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment16, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                            break;
                        case 17:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String17;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment17, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                            break;
                        case 18:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String18;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment18, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 19:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String19;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment19, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 20:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatType12String20;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment20, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_08.png"));
                            break;
                    }
                }
                else
                {
                    //
                    // 判定方法 旧Typeを使う　（～2.1.2 AP当時）
                    //
                    switch (fatType)
                    {
                        // Fallback for records that did not qualify for the 27-type list and have
                        // an APV_SUB under 2, including every ApVersion that failed to parse. It
                        // repeats the exact-match list case for case, including the Smart-label
                        // rule for types 9 and 13.
                        case 1:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString1;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment1, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 2:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString2;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment2, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 3:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString3;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment3, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                            break;
                        case 4:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString4;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment4, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 5:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString5;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment5, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 6:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString6;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment6, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_06.png"));
                            break;
                        case 7:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString7;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment7, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_02.png"));
                            break;
                        case 8:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString8;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment8, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 9:
                            if (Braledor.Manager.Properties.Settings.Default.LanguageTag.Equals("ja-JP") && _analysis.KikoKidsState == 3)
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString13_Smart;
                            else
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString9;

                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment9, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 10:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString10;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment10, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_01.png"));
                            break;
                        case 11:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString11;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment11, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_07.png"));
                            break;
                        case 12:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString12;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment12, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 13:
                            if (Braledor.Manager.Properties.Settings.Default.LanguageTag.Equals("ja-JP") && _analysis.KikoKidsState == 3)
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString13_Smart;
                            else
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString13;

                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment13, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 14:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString14;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment14, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 15:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString15;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment15, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                            break;
                        case 16:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString16;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment16, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                            break;
                        case 17:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString17;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment17, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_05.png"));
                            break;
                        case 18:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString18;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment18, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_04.png"));
                            break;
                        case 19:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString19;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment19, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_03.png"));
                            break;
                        case 20:
                            this.FatTypeString = Braledor.Manager.Properties.Resources.FatTypeString20;
                            this.FatTypeComment = String.Format(Braledor.Manager.Properties.Resources.FatTypeComment20, FatTypeString + " ");
                            this.FatTypeImage = new BitmapImage(new Uri("pack://application:,,,/Resources/result_graph_08.png"));
                            break;
                    }
                }
            }


            //
            // 以下　補足説明文言　XT対応
            //

            if (_analysis.Machine.MachineCode.Equals("XT") || _analysis.Machine.MachineCode.Equals("X7") || _analysis.Machine.MachineCode.Equals("I3"))
            {
                // For the three grid models the label chosen above is provisional. An XY code
                // shorter than two characters clears both texts and returns, and the image from
                // the type switch is left as it was.
                if (fatXY.Equals(String.Empty) || fatXY.Length < 2)
                {
                    this.FatTypeComment = String.Empty;
                    this.FatTypeString = String.Empty;
                    return;
                }

                // With no protein value, no mineral value and a body fat rate under 3, the
                // BodyFatRate3Less label replaces any grid label. All three conditions are needed,
                // and the method returns before X and Y are parsed.
                if (_analysis.Protein.Value <= 0 && _analysis.Mineral.Value <= 0 && _analysis.BodyFatRate.Value < 3)
                {
                    this.FatTypeComment = String.Empty;
                    this.FatTypeString = Braledor.Manager.Properties.Resources.BodyFatRate3Less;
                    return;
                }

                // Both ':' and ';' give X the value 10, and other non-digits give 0 through the
                // failed TryParse. Y comes from the second character only and is 0 to 9. Example:
                // ";4" yields X 10 and Y 4.
                if (fatXY.Substring(0, 1).Equals(":") || fatXY.Substring(0, 1).Equals(";"))
                {
                    X = 10;
                }
                else
                {
                    int.TryParse(fatXY.Substring(0, 1), out X);
                }

                int.TryParse(fatXY.Substring(1, 1), out Y);
            }
            //
            // fat type別　補足説明文言
            // XT対応
            //
            if (_analysis.Machine.MachineCode.Equals("XT"))
            {
                // XT uses X bands 0-2, 3-7 and 8-9 with Y pairs 0-1, 2-3, 4-5, 6-7 and 8-9, giving
                // FatType3String1 to 15 in row order. X 10 uses different Y bands and runs the
                // resources downward from 20 to 16. Example: X 4, Y 7 selects FatType3String9, and
                // X 10, Y 5 selects FatType3String18. The comment is cleared in every case.
                this.FatTypeComment = String.Empty;
                switch (X)
                {
                    case 0:
                    case 1:
                    case 2:
                        switch (Y)
                        {
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String1;//type1：脂肪
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String2;//type2：骨量
                                break;
                            case 4:
                            case 5:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String3;//type3：筋肉
                                break;
                            case 6:
                            case 7:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String4;//type4：バランス
                                break;
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String5;//type5：潜在的肥満
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        switch (Y)
                        {
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String6;//type1：脂肪
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String7;//type2：骨量
                                break;
                            case 4:
                            case 5:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String8;//type3：筋肉
                                break;
                            case 6:
                            case 7:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String9;//type4：バランス
                                break;
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String10;//type5：潜在的肥満
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 8:
                    case 9:
                        switch (Y)
                        {
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String11;//type1：脂肪
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String12;//type2：骨量
                                break;
                            case 4:
                            case 5:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String13;//type3：筋肉
                                break;
                            case 6:
                            case 7:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String14;//type4：バランス
                                break;
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String15;//type5：潜在的肥満
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 10:
                        switch (Y)
                        {
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String20;//type10：脂肪
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String19;//type11：骨量
                                break;
                            case 4:
                            case 5:
                            case 6:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String18;//type12：筋肉
                                break;
                            case 7:
                            case 8:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String17;//type13：バランス
                                break;
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType3String16;//type16：潜在的肥満
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    default:
                        this.FatTypeString = String.Empty;
                        break;
                }
            }
            else if (_analysis.Machine.MachineCode.Equals("X7"))
            {
                // X7 maps several cells to the same label. For X 0 to 7, any Y of 4 or more gives
                // FatType4String5. For Y 0-3, X 0 gives FatType4String1 and X 1-2 give
                // FatType4String2. Example: X 2, Y 3 gives FatType4String2, and X 8, Y 5 gives
                // FatType4String7.
                this.FatTypeComment = String.Empty;
                switch (X)
                {
                    case 0:
                        switch (Y)
                        {
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String1;//type1：ポテンシャルスリム
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String1;//type2：ポテンシャルスリム
                                break;
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String5;//type3～8：スリム
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 1:
                    case 2:
                        switch (Y)
                        {
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String2;//type9：ポテンシャルグッド
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String2;//type10：ポテンシャルグッド
                                break;
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String5;//type11～16：グッド
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        switch (Y)
                        {
                            // At X 3 to 7 the two lowest Y pairs differ: Y 0-1 gives
                            // FatType4String4 and Y 2-3 gives FatType4String3. Higher Y still
                            // falls to FatType4String5.
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String4;//type17：低フィット
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String3;//type18：標準体型
                                break;
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String5;//type19～24：グッド
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 8://高い
                        switch (Y)
                        {
                            case 0://高い＆低い
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String6;//type25：高い＆低い
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String10;//type26：潜在的高い＆低い
                                break;
                            case 4:
                            case 5:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String7;//type27：高い＆高い
                                break;
                            case 6:
                            case 7:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String8;//type28：高さはあるが歪み
                                break;
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String9;//type29：要注意ゾーン
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    // X 9 and 10 match the X 8 row except that Y 4 to 7 all give FatType4String8,
                    // so FatType4String7 appears only at X 8.
                    case 9:
                    case 10:
                        switch (Y)
                        {
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String6;//type30：高い＆低い
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String10;//type31：潜在的高い＆低い
                                break;
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String8;//type32：高さはあるが歪み
                                break;
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType4String9;//type33：要注意ゾーン
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    default:
                        this.FatTypeString = String.Empty;
                        break;
                }
            }
            else if (_analysis.Machine.MachineCode.Equals("I3"))
            {
                // I3 here uses the same X bands as the kid grid, 0-2, 3-7 and 8-10, but Y bands
                // 0-1, 2-3 and 4-9. It takes the FatType2String resources in descending order
                // within each column. Example: X 9, Y 0 selects FatType2String9, and X 1, Y 6
                // selects FatType2String1.
                this.FatTypeComment = String.Empty;
                switch (X)
                {
                    case 0:
                    case 1:
                    case 2:
                        switch (Y)
                        {
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType2String3;//type1：水分不足
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType2String2;//type2：タンパク不足
                                break;
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType2String1;//type3～17：コントロールバランス
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        switch (Y)
                        {
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType2String6;//type18：ミネラル不足
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType2String5;//type19：タンパク不足
                                break;
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType2String4;//type20～34：トレーニング
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    case 8:
                    case 9:
                    case 10:
                        switch (Y)
                        {
                            case 0:
                            case 1:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType2String9;//type35：低体脂肪
                                break;
                            case 2:
                            case 3:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType2String8;//type36：高体脂肪
                                break;
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                                this.FatTypeString = Braledor.Manager.Properties.Resources.FatType2String7;//type37～51：生活習慣
                                break;
                            default:
                                this.FatTypeString = String.Empty;
                                break;
                        }
                        break;
                    default:
                        this.FatTypeString = String.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// 総合評価採点を算出する
        /// </summary>
        /// <param name="analysis"></param>
        private void CalculateTotalScore(Analysis analysis)
        {
            // The reference body fat rate is 17.5 when IoCommon.IsMale reports male and 25
            // otherwise. The fat weight is that reference minus the measured rate, so each point
            // below the reference adds a point and each point above subtracts one. A male at 20.0
            // gets -2.5.
            decimal mVariable = new decimal(Braledor.Io.IoCommon.IsMale(analysis.Gender) ? 17.5 : 25);
            _bodyFatRateWeight = mVariable - analysis.BodyFatRate.Value;
            // The muscle weight is the measured muscle mass minus its BoundaryStandard and is
            // positive when the mass is above it, so 55.3 against 52.0 gives +3.3. It is not
            // scaled, so the muscle value's units feed directly into the score.
            _muscleMassWeight = analysis.MuscleMass.Value - analysis.MuscleMass.BoundaryStandard;
            //
            // 筋肉量の加点が0より大きい場合、体脂肪率が男性：22％超、女性：32％超である場合には加点不可
            //
            if ((Braledor.Io.IoCommon.IsMale(analysis.Gender) && analysis.BodyFatRate.Value > 22)
                || (!Braledor.Io.IoCommon.IsMale(analysis.Gender) && analysis.BodyFatRate.Value > 32))
            {
                // Above 22 percent fat for males or 32 for others, a positive muscle weight is cut
                // to 0 while a negative one is kept. High fat can therefore lose points for low
                // muscle but never gain them for high muscle. Exactly 22 or 32 does not trigger
                // this.
                if (_muscleMassWeight > 0)
                    _muscleMassWeight = 0;
            }

            // Age adds a fixed bonus: 0 below 40, 3 from 40 through 59, and 6 from 60 upward. The
            // reset is needed because the field keeps the previous call's value. The single &
            // evaluates both comparisons but acts as a logical and.
            _ageWeight = 0;
            if (40 <= analysis.Age & analysis.Age < 60)
            {
                _ageWeight = new decimal(3);
            }
            else if (60 <= analysis.Age)
            {
                _ageWeight = new decimal(6);
            }

            // Math.Round on a decimal rounds halves to the nearest even integer. Continuing the
            // example for a 45-year-old male: 80 - 2.5 + 3.3 + 3 = 83.8, shown as "84". A sum of
            // exactly 80.5 would show "80". The total has no upper or lower bound.
            decimal point = Math.Round(_baseScore + _bodyFatRateWeight + _muscleMassWeight + _ageWeight);

            TotalScore = point.ToString();

            // The descriptions read the three weight fields, so they must be built after those
            // fields are set, as here.
            UpdateScoreDesciption();
        }

        /// <summary>
        /// 総合評価採点の内訳説明文を作る
        /// </summary>
        private void UpdateScoreDesciption()
        {
            // Each template receives three values: the weight as text, its absolute value, and a
            // caption saying whether the measurement lies over or under the standard. A zero
            // weight uses plain ToString instead of ConvertSignedString, so it carries no plus
            // sign. For fat, a negative weight means the rate exceeds the reference and selects
            // StandardOver1Line; -2.5 gives "-2.5", 2.5 and the over caption.
            BodyFatRateWeightDescription = string.Format(CCaption.BodyFatRateWeightDescription,
                (_bodyFatRateWeight == 0 ? _bodyFatRateWeight.ToString() : ConvertSignedString(_bodyFatRateWeight)),
                Math.Abs(_bodyFatRateWeight),
                (_bodyFatRateWeight < 0) ? CCaption.StandardOver1Line : CCaption.StandardUnder1Line);

            // Muscle reads the opposite way. A positive weight means mass above BoundaryStandard
            // and selects StandardOver1Line, while zero and negative weights select
            // StandardUnder1Line. A weight cut to 0 by the high-fat rule is therefore described as
            // under the standard.
            MuscleMassWeightDescription = string.Format(CCaption.MuscleMassWeightDescription,
                (_muscleMassWeight == 0 ? _muscleMassWeight.ToString() : ConvertSignedString(_muscleMassWeight)),
                Math.Abs(_muscleMassWeight),
                (_muscleMassWeight > 0) ? CCaption.StandardOver1Line : CCaption.StandardUnder1Line);

            // After CalculateTotalScore the age weight can only be 0, 3 or 6, so exactly one of
            // these three branches runs. A weight of 0 fills the plain template with the number.
            // Weights 3 and 6 use their own templates with "+3.0" and "+6.0" from
            // ConvertSignedString.
            if (_ageWeight == 0)
            {
                AgeWeightDescription = string.Format(CCaption.AgeWeightDescription, _ageWeight);
            }

            if (_ageWeight == new decimal(3))
            {
                AgeWeightDescription = string.Format(CCaption.AgeWeightDescription1,
                    ConvertSignedString(_ageWeight));
            }

            if (_ageWeight == new decimal(6))
            {
                AgeWeightDescription = AgeWeightDescription = string.Format(CCaption.AgeWeightDescription2,
                    ConvertSignedString(_ageWeight));
            }
        }

        #endregion

        #region
        /// <summary>
        /// 体年齢表示非表示
        /// </summary>
        public Visibility VisibilityBodyAge
        {
            // The Analysis setter assigns these visibility properties for each new record. Like
            // the plain value properties, they notify on every assignment.
            get { return _visibilityBodyAge; }
            set { _visibilityBodyAge = value; RaisePropertyChanged("VisibilityBodyAge"); }
        }

        /// <summary>
        /// 基礎代謝量表示非表示
        /// </summary>
        public Visibility VisibilityBasalMetabolicRate
        {
            get { return _visibilityBasalMetabolicRate; }
            set { _visibilityBasalMetabolicRate = value; RaisePropertyChanged("VisibilityBasalMetabolicRate"); }
        }

        /// <summary>
        /// エネルギー摂取量表示非表示
        /// </summary>
        public Visibility VisibilityCalory
        {
            get { return _visibilityCalory; }
            set { _visibilityCalory = value; RaisePropertyChanged("VisibilityCalory"); }
        }

        /// <summary>
        /// 標準体重表示非表示
        /// </summary>
        public Visibility VisibilityWeightStandard
        {
            get { return _visibilityWeightStandard; }
            set { _visibilityWeightStandard = value; RaisePropertyChanged("VisibilityWeightStandard"); }
        }

        /// <summary>
        /// 維持管理コントロール値表示非表示
        /// </summary>
        public Visibility VisibilityWeightControlValue
        {
            get { return _visibilityWeightControlValue; }
            set { _visibilityWeightControlValue = value; RaisePropertyChanged("VisibilityWeightControlValue"); }
        }

        /// <summary>
        /// 筋肉量コントロール値表示非表示
        /// </summary>
        public Visibility VisibilityMuscleControlValue
        {
            get { return _visibilityMuscleControlValue; }
            set { _visibilityMuscleControlValue = value; RaisePropertyChanged("VisibilityMuscleControlValue"); }
        }

        /// <summary>
        /// 体脂肪量コントロール値表示非表示
        /// </summary>
        public Visibility VisibilityBodyFatMassControlValue
        {
            get { return _visibilityBodyFatMassControlValue; }
            set { _visibilityBodyFatMassControlValue = value; RaisePropertyChanged("VisibilityBodyFatMassControlValue"); }
        }
        #endregion
    }
}
