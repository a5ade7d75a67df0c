/*
 * Draws an analysis sheet's weight-control guidance text and two kinds of segmented bar graphs
 * onto the shared _drawGraphics surface, using attributes of XML layout nodes. Each ParseNode
 * method reads position offsets, a font and placeholder-wrapped value names from its node,
 * resolves those names through ValueToString and draws text at fixed offsets from marginLeft and
 * marginTop. Before drawing, the guide methods turn the ControlGuideForMe mode into eating and
 * exercise calorie strings through a chain of helpers, where GetEatValue feeds both GetEatControl
 * and GetEatPrescriptionCalory. When _analysis.Machine.ApVersion equals "TW0103", the label
 * wording changes, and in the Met variant the summary layout changes too. The graph methods split
 * one width into five consecutive filled segments and can label the bar's right end.
 */
using System;
using System.Xml;
using System.Printing;
using System.Drawing;
using Braledor.Api.Model;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP
    {
        /// <summary>
        /// Returns the exercise calorie figure as text. Modes 1 and 2 give the integer from
        /// GetExerciseValue, and any other mode gives the literal "0". The mode is the node's
        /// ControlGuideForMe value after the caller has truncated it to int.
        /// </summary>
        private string GetExercisePrescriptionCalory(int ControlGuideForMe)
        {
            string ExercisePrescriptionCalory = string.Empty;

            // GetExerciseValue is called before the mode is checked, even for modes whose result
            // is thrown away, so it must accept every mode value that reaches this method.
            int exValue = this.GetExerciseValue(ControlGuideForMe);

            if (ControlGuideForMe == 1)
            {
                // Concatenating with an empty string turns the int into its decimal text, so 250
                // becomes "250". Mode 2 below gives exactly the same text.
                ExercisePrescriptionCalory = exValue + "";
            }
            else if (ControlGuideForMe == 2)
            {
                ExercisePrescriptionCalory = exValue + "";
            }
            else
            {
                ExercisePrescriptionCalory = "0";
            }
            return ExercisePrescriptionCalory;
        }

        /// <summary>
        /// Combines the daily figure with the exercise figure according to the mode. Mode 1
        /// subtracts, mode 2 adds, and any other mode returns 0 without using either input.
        /// Example: OneDayControl 500 and exercise 200 give 300 in mode 1 and 700 in mode 2.
        /// GetEatControl and GetEatPrescriptionCalory both call this method, so a change here moves
        /// two drawn values at once.
        /// </summary>
        private int GetEatValue(int ControlGuideForMe, int OneDayControl)
        {
            int EatValue = 0;

            int exValue = this.GetExerciseValue(ControlGuideForMe);
            if (ControlGuideForMe == 1)
            {
                EatValue = (OneDayControl - exValue);
            }
            else if (ControlGuideForMe == 2)
            {
                EatValue = (OneDayControl + exValue);
            }
            else
            {
                EatValue = 0;
            }
            return EatValue;
        }

        /// <summary>
        /// Builds the eating guidance text: the value from GetEatValue, then "kcal ", then a verb
        /// chosen by mode. Mode 1 appends the decrease verb, which is stored in moreEat, and mode 2
        /// appends the increase verb, which is stored in lessEat. Any other mode gets no verb, and
        /// because GetEatValue returns 0 there, the text is "0kcal". Example: mode 1 with
        /// OneDayControl 500 and exercise 200 gives "300kcal " followed by the decrease verb.
        /// </summary>
        private string GetEatControl(int ControlGuideForMe, int OneDayControl)
        {
            string EatControl = string.Empty;
            string moreEat = string.Empty;
            string lessEat = string.Empty;

            int EatValue = this.GetEatValue(ControlGuideForMe, OneDayControl);
            // Only an exact, case-sensitive match on "TW0103" selects the alternate verb pair, and
            // every other value gets the default pair. ApVersion must not be null, because Equals
            // is called on it.
            if (_analysis.Machine.ApVersion.Equals("TW0103"))
            {
                moreEat = "減少。";
                lessEat = "增加。";
            }
            else
            {
                moreEat = "減らす。";
                lessEat = "増やす。";
            }

            if (ControlGuideForMe == 1)
            {
                EatControl = EatValue + "kcal " + moreEat;
            }
            else if (ControlGuideForMe == 2)
            {
                EatControl = EatValue + "kcal " + lessEat;
            }
            else
            {
                //維持する。
                EatControl = EatValue + "kcal";
            }

            return EatControl;
        }

        /// <summary>
        /// Returns Calory adjusted by the eating value, as text. Mode 1 subtracts GetEatValue and
        /// mode 2 adds it; other modes return "0". Example: Calory 1000, OneDayControl 500 and
        /// exercise 200 give an eat value of 300 and the result "700" in mode 1, or an eat value of
        /// 700 and the result "1700" in mode 2. Calory arrives already truncated from decimal to
        /// int by the caller.
        /// </summary>
        private string GetEatPrescriptionCalory(int ControlGuideForMe, int Calory, int OneDayControl)
        {
            string EatPrescriptionCalory = string.Empty;

            int EatValue = this.GetEatValue(ControlGuideForMe, OneDayControl);
            if (ControlGuideForMe == 1)
            {
                EatPrescriptionCalory = (Calory - EatValue) + "";
            }
            else if (ControlGuideForMe == 2)
            {
                EatPrescriptionCalory = (Calory + EatValue) + "";
            }
            else
            {
                EatPrescriptionCalory = "0";
            }

            return EatPrescriptionCalory;
        }

        /// <summary>
        /// 肥満指導判定指導メッセージの描画 
        /// </summary>
        /// <param name="bodyBalanceNode"></param>
        private void ParseNodeControlGuide(XmlNode bodyBalanceNode)
        {
            // A node without an attribute collection draws nothing. Every attribute read below is
            // required: the collection's indexer returns null for a missing name, so reading
            // .Value throws, and a non-numeric value makes Parse throw.
            var attr = bodyBalanceNode.Attributes;
            if (attr == null)
            {
                return;
            }

            //初期位置
            var marginLeft = int.Parse(attr["marginLeft"].Value);
            var marginTop = int.Parse(attr["marginTop"].Value);
            //評価
            var Weight = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["Weight"].Value)));
            // The format string turns an attribute value such as "Calory" into "{{Calory}}",
            // because each doubled brace emits a single brace. Whatever ValueToString returns for
            // that text must then parse as a decimal. All five evaluated attributes here use the
            // same pattern.
            var Calory = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["Calory"].Value)));
            var ControlGuideForMe = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["ControlGuideForMe"].Value)));
            var WeekTimeForCalory = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["WeekTimeForCalory"].Value)));
            var Sex = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["Sex"].Value)));

            var valueFont = this.CreateFont(attr["font"].Value, attr["textSize"].Value, attr["textStyle"].Value);

            // Casting the decimal mode to int truncates toward zero, so 1.9 becomes mode 1. All
            // five helpers receive the same truncated mode, which keeps their eat and exercise
            // figures consistent with one another.
            int OneDayControl = this.GetOneDayControl((int)ControlGuideForMe);
            string ExerciseControl = this.GetExerciseControl((int)ControlGuideForMe);
            string ExercisePrescriptionCalory = this.GetExercisePrescriptionCalory((int)ControlGuideForMe);
            string EatControl = this.GetEatControl((int)ControlGuideForMe, OneDayControl);
            string EatPrescriptionCalory = this.GetEatPrescriptionCalory((int)ControlGuideForMe, (int)Calory, OneDayControl);

            //体脂肪燃焼シェイプアップに適した施設利用時間(分)
            int SuitTime = 0;
            float SuitRatio;
            // A Sex value of exactly 1 selects the larger multiplier, 3.5. Any other value,
            // including 0 or 2, selects 3.15.
            if (Sex == 1)
            {
                SuitRatio = 3.5f;
            }
            else
            {
                SuitRatio = 3.15f;
            }

            //Line1 行進(中程度)
            SuitTime = (int)(((4.3 * SuitRatio * (float)Weight) / 200) * 30);
            // Each activity value is ratio × SuitRatio × Weight / 200 × 30, computed in double and
            // truncated to int. Although the variable is named SuitTime, the value is drawn with a
            // "kcal" suffix. Example: ratio 4.3, Sex 1 and Weight 60 give 4.3 × 3.5 × 60 = 903,
            // then /200 = 4.515, then ×30 = 135.45, drawn as "135kcal". Row 1 is at marginTop+155,
            // with columns at +65, +205 and +350.
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 65, marginTop + 155);
            //Line1 やや速めに歩行
            SuitTime = (int)(((4.0 * SuitRatio * (float)Weight) / 200) * 30);
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 155);
            //Line1 エアロビクス
            SuitTime = (int)(((5.5 * SuitRatio * (float)Weight) / 200) * 30);
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 155);
            //Line2 階段登る
            SuitTime = (int)(((7.0 * SuitRatio * (float)Weight) / 200) * 30);
            // Row 2 reuses the three columns at marginTop+225 and uses the higher ratios 7.0, 7.5
            // and 8.0.
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 65, marginTop + 225);
            //Line2 ボールルーム
            SuitTime = (int)(((7.5 * SuitRatio * (float)Weight) / 200) * 30);
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 225);
            //Line2 水泳全般
            SuitTime = (int)(((8.0 * SuitRatio * (float)Weight) / 200) * 30);
            // After the six activity values, the summary values are drawn at fixed offsets, some
            // of them above marginTop through negative offsets. ExercisePrescriptionCalory is
            // drawn twice, at rows +46 and +85, both in column +337.
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 225);

            //目標消費カロリー
            _drawGraphics.DrawString(Calory.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + 167, marginTop - 25);
            //１日摂取カロリー
            _drawGraphics.DrawString(OneDayControl.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + 295, marginTop - 25);
            //施設利用回数
            _drawGraphics.DrawString(WeekTimeForCalory.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + -3, marginTop - 5);
            //食事での補うカロリー量
            _drawGraphics.DrawString(EatControl.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + 72, marginTop + 22);
            //食事での補うカロリー量
            _drawGraphics.DrawString(EatPrescriptionCalory.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + 337, marginTop + 22);
            //運動で消費する
            _drawGraphics.DrawString(ExerciseControl.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + 72, marginTop + 46);
            //消費カロリー
            _drawGraphics.DrawString(ExercisePrescriptionCalory.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + 337, marginTop + 46);
            //目標体重
            _drawGraphics.DrawString(Weight.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + 225, marginTop + 85);
            //上記目標を達成するために、運動で
            _drawGraphics.DrawString(ExercisePrescriptionCalory.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + 337, marginTop + 85);

        }

        /// <summary>
        /// 肥満診断指導メッセージの描画（Version2対応:Met対応） 
        /// </summary>
        /// <param name="bodyBalanceNode"></param>
        private void ParseNodeControlGuideForMet(XmlNode bodyBalanceNode)
        {
            // As in ParseNodeControlGuide, a node without attributes draws nothing and every
            // attribute read is required. MbfControl and SlmControl are also parsed for every
            // mode, so they must be present even when the chosen mode ignores them.
            var attr = bodyBalanceNode.Attributes;
            if (attr == null)
            {
                return;
            }

            //初期位置
            var marginLeft = int.Parse(attr["marginLeft"].Value);
            var marginTop = int.Parse(attr["marginTop"].Value);
            //評価
            var Weight = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["Weight"].Value)));
            var Calory = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["Calory"].Value)));
            var ControlGuideForMe = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["ControlGuideForMe"].Value)));
            var WeekTimeForCalory = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["WeekTimeForCalory"].Value)));
            var Sex = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["Sex"].Value)));

            var valueFont = this.CreateFont(attr["font"].Value, attr["textSize"].Value, attr["textStyle"].Value);
            // valueFont1 uses the node's font family at a fixed size of "5" and style "regular".
            // It is used only for activity names, sublabels and the Mets text; the kcal values
            // keep the node's configured font.
            var valueFont1 = this.CreateFont(attr["font"].Value, "5", "regular");

            // The mode is truncated to int once per helper call, exactly as in
            // ParseNodeControlGuide, so the summary strings match that method's for the same
            // inputs.
            int OneDayControl = this.GetOneDayControl((int)ControlGuideForMe);
            string ExerciseControl = this.GetExerciseControl((int)ControlGuideForMe);
            string ExercisePrescriptionCalory = this.GetExercisePrescriptionCalory((int)ControlGuideForMe);
            string EatControl = this.GetEatControl((int)ControlGuideForMe, OneDayControl);
            string EatPrescriptionCalory = this.GetEatPrescriptionCalory((int)ControlGuideForMe, (int)Calory, OneDayControl);

            //体脂肪燃焼シェイプアップに適した施設利用時間(分)
            int SuitTime = 0;
            float SuitRatio;
            // Sex equal to 1 gives 3.5, and anything else gives 3.15. This multiplier scales every
            // activity value drawn below.
            if (Sex == 1)
            {
                SuitRatio = 3.5f;
            }
            else
            {
                SuitRatio = 3.15f;
            }

            //説明
            string walk = "歩き";
            string gymnastics = "体操";
            string cycling = "自転車";
            string ropeJump = "縄跳び";
            string Dancing = "ダンス";
            string swimming = "水泳";
            // Under "TW0103" the six category names are replaced. These names are drawn on the
            // name line of each cell, at row offsets +120 and +195.
            if (_analysis.Machine.ApVersion.Equals("TW0103"))
            {
                walk = "散步";
                gymnastics = "體操";
                cycling = "騎腳踏車";
                ropeJump = "跳繩";
                Dancing = "跳舞";
                swimming = "游泳";
            }
            string walkTop = string.Empty;
            string gymnasticsTop = string.Empty;
            string cyclingTop = string.Empty;
            string cyclingButtom = string.Empty;
            string ropeJumpTop = string.Empty;
            string DancingTop = string.Empty;
            string DancingButtom = string.Empty;
            string swimmingTop = string.Empty;
            string swimmingButtom = string.Empty;

            // These ratios and the empty sublabels survive only when the mode is not 1, 2 or 3,
            // because each mode branch overwrites all six ratios. The default swimming ratio of
            // 5.3 matches none of the branches' swimming ratios.
            float walkRatio = 4.5f;
            float gymnasticsRatio = 4.0f;
            float cyclingRatio = 5.8f;
            float ropeJumpRatio = 7.0f;
            float DancingRatio = 5.0f;
            float swimmingRatio = 5.3f;

            //肥満度
            float MbfSlm;
            // In mode 1 the magnitude of MbfControl selects the intensity tier. SlmControl is read
            // into MbfSlm only in mode 2.
            decimal MbfControl = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["MbfControl"].Value)));
            decimal SlmControl = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["SlmControl"].Value)));
            decimal WeightControl = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["WeightControl"].Value)));

            // Mode 1 chooses one of three activity sets by the size of MbfControl, while modes 2
            // and 3 each use one fixed set. Mode 2's set is identical to mode 1's highest tier,
            // and mode 3's set is identical to mode 1's lowest tier, in both ratios and labels.
            if ((int)ControlGuideForMe == 1)
            {
                //体脂肪制御の強さ
                MbfSlm = (float)MbfControl;
                // Math.Abs makes the sign irrelevant, so -3 and 3 both fall into the first tier.
                // Tier bounds are exclusive at the top: 4.99 is tier one, exactly 5 is tier two,
                // and exactly 10 is tier three. Example: MbfControl -7.2 gives 7.2, so the ratios
                // become walk 6.5, cycling 8.0, rope 10.0, dancing 7.3 and swimming 5.8.
                if (Math.Abs(MbfSlm) < 5)
                {
                    walkTop = "行進(普通)";
                    walkRatio = 4.5f;

                    gymnasticsTop = string.Empty;
                    gymnasticsRatio = 4.0f;

                    cyclingTop = "時速15.1km";
                    cyclingButtom = string.Empty;
                    cyclingRatio = 5.8f;

                    ropeJumpTop = "遅く";
                    ropeJumpRatio = 7.0f;

                    DancingTop = "エアロビクス";
                    DancingButtom = "(low)";
                    DancingRatio = 5.0f;

                    swimmingTop = "ソフトボール";
                    swimmingButtom = "又は野球";
                    swimmingRatio = 5.0f;

                    // Within each tier, the "TW0103" block repeats the same ratios and only
                    // replaces the label text. A ratio change therefore has to be made in both
                    // assignments of that tier.
                    if (_analysis.Machine.ApVersion.Equals("TW0103"))
                    {
                        walkTop = "散步(中等)";
                        walkRatio = 4.5f;

                        gymnasticsTop = string.Empty;
                        gymnasticsRatio = 4.0f;

                        cyclingTop = "時速15.1km";
                        cyclingButtom = string.Empty;
                        cyclingRatio = 5.8f;

                        ropeJumpTop = "慢的";
                        ropeJumpRatio = 7.0f;

                        DancingTop = "有氧舞蹈";
                        DancingButtom = "(low)";
                        DancingRatio = 5.0f;

                        swimmingTop = "壘球,棒球";
                        swimmingButtom = "";
                        swimmingRatio = 5.0f;
                    }
                }
                else if (Math.Abs(MbfSlm) < 10)
                {

                    walkTop = "速めに歩く";
                    walkRatio = 6.5f;

                    gymnasticsTop = string.Empty;
                    gymnasticsRatio = 4.0f;

                    cyclingTop = "時速";
                    cyclingButtom = "19.3~22.4km";
                    cyclingRatio = 8.0f;

                    ropeJumpTop = "普通";
                    ropeJumpRatio = 10.0f;

                    DancingTop = "エアロビクス";
                    DancingButtom = "(high)";
                    DancingRatio = 7.3f;

                    // This tier never assigns swimmingButtom, so it keeps its initial empty string
                    // and only one swimming sublabel line appears.
                    swimmingTop = "ボートを漕ぐ";
                    swimmingRatio = 5.8f;

                    if (_analysis.Machine.ApVersion.Equals("TW0103"))
                    {
                        walkTop = "快走";
                        walkRatio = 6.5f;

                        gymnasticsTop = string.Empty;
                        gymnasticsRatio = 4.0f;

                        cyclingTop = "時速";
                        cyclingButtom = "19.3~22.4km";
                        cyclingRatio = 8.0f;

                        ropeJumpTop = "中等";
                        ropeJumpRatio = 10.0f;

                        DancingTop = "有氧舞蹈";
                        DancingButtom = "(high)";
                        DancingRatio = 7.3f;

                        swimmingTop = "划船";
                        swimmingRatio = 5.8f;
                    }

                }
                else
                {
                    walkTop = "階段登る";
                    walkRatio = 8.0f;

                    gymnasticsTop = string.Empty;
                    gymnasticsRatio = 4.0f;

                    cyclingTop = "時速";
                    cyclingButtom = "25.7~30.6km";
                    cyclingRatio = 12.0f;

                    ropeJumpTop = "速めに";
                    ropeJumpRatio = 12.0f;

                    DancingTop = "ボールルーム";
                    DancingButtom = "ダンス";
                    DancingRatio = 11.3f;

                    swimmingTop = "水泳全般";
                    swimmingRatio = 7.5f;

                    if (_analysis.Machine.ApVersion.Equals("TW0103"))
                    {
                        walkTop = "爬樓梯";
                        walkRatio = 8.0f;

                        gymnasticsTop = string.Empty;
                        gymnasticsRatio = 4.0f;

                        cyclingTop = "時速";
                        cyclingButtom = "25.7~30.6km";
                        cyclingRatio = 12.0f;

                        ropeJumpTop = "迅速";
                        ropeJumpRatio = 12.0f;

                        DancingTop = "交際舞";
                        DancingButtom = string.Empty;
                        DancingRatio = 11.3f;

                        swimmingTop = "游泳";
                        swimmingRatio = 7.5f;
                    }
                }
            }
            else if ((int)ControlGuideForMe == 2)
            {
                // Mode 2 ignores how large the control value is and always uses the
                // highest-intensity set.
                MbfSlm = (float)SlmControl;

                walkTop = "階段登る";
                walkRatio = 8.0f;

                gymnasticsTop = string.Empty;
                gymnasticsRatio = 4.0f;

                cyclingTop = "時速";
                cyclingButtom = "25.7~30.6km";
                cyclingRatio = 12.0f;

                ropeJumpTop = "速めに";
                ropeJumpRatio = 12.0f;

                DancingTop = "ボールルーム";
                DancingButtom = "ダンス";
                DancingRatio = 11.3f;

                swimmingTop = "水泳全般";
                swimmingRatio = 7.5f;

                if (_analysis.Machine.ApVersion.Equals("TW0103"))
                {
                    walkTop = "爬樓梯";
                    walkRatio = 8.0f;

                    gymnasticsTop = string.Empty;
                    gymnasticsRatio = 4.0f;

                    cyclingTop = "時速";
                    cyclingButtom = "25.7~30.6km";
                    cyclingRatio = 12.0f;

                    ropeJumpTop = "迅速";
                    ropeJumpRatio = 12.0f;

                    DancingTop = "交際舞";
                    DancingButtom = string.Empty;
                    DancingRatio = 11.3f;

                    swimmingTop = "游泳";
                    swimmingRatio = 7.5f;
                }
            }
            else if ((int)ControlGuideForMe == 3)
            {
                // Mode 3 always uses the lowest-intensity set, the same one mode 1 uses for
                // magnitudes below 5.
                MbfSlm = 0f;

                walkTop = "行進(普通)";
                walkRatio = 4.5f;

                gymnasticsTop = string.Empty;
                gymnasticsRatio = 4.0f;

                cyclingTop = "時速15.1km";
                cyclingRatio = 5.8f;

                ropeJumpTop = "遅く";
                ropeJumpRatio = 7.0f;

                DancingTop = "エアロビクス";
                DancingButtom = "(low)";
                DancingRatio = 5.0f;

                swimmingTop = "ソフトボール";
                swimmingButtom = "又は野球";
                swimmingRatio = 5.0f;

                if (_analysis.Machine.ApVersion.Equals("TW0103"))
                {
                    walkTop = "散步(中等)";
                    walkRatio = 4.5f;

                    gymnasticsTop = string.Empty;
                    gymnasticsRatio = 4.0f;

                    cyclingTop = "時速15.1km";
                    cyclingRatio = 5.8f;

                    ropeJumpTop = "慢的";
                    ropeJumpRatio = 7.0f;

                    DancingTop = "有氧舞蹈";
                    DancingButtom = "(low)";
                    DancingRatio = 5.0f;

                    swimmingTop = "壘球,棒球";
                    swimmingButtom = string.Empty;
                    swimmingRatio = 5.0f;
                }
            }

            //ExerciseControl
            SuitTime = (int)(((walkRatio * SuitRatio * (float)Weight) / 200) * 30);
            // The formula matches ParseNodeControlGuide but runs in float with the selected ratio.
            // Example: walkRatio 6.5, Sex 2 and Weight 70 give 6.5 × 3.15 × 70 = 1433.25, then
            // /200 = 7.166, then ×30 = 214.99, drawn as "214kcal". Each cell stacks the kcal value
            // at +165, the name at +120, the sublabel at +132 and the Mets text at +154.
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 65, marginTop + 165);
            _drawGraphics.DrawString(walk, valueFont1, new SolidBrush(Color.Black), marginLeft + 65, marginTop + 120);
            _drawGraphics.DrawString(walkTop, valueFont1, new SolidBrush(Color.Black), marginLeft + 65, marginTop + 132);
            // float.ToString uses the current culture, so 4.5 can print as "4,5" where the decimal
            // separator is a comma.
            _drawGraphics.DrawString("(" + walkRatio.ToString() + "Mets)", valueFont1, new SolidBrush(Color.Black), marginLeft + 68, marginTop + 154);

            SuitTime = (int)(((gymnasticsRatio * SuitRatio * (float)Weight) / 200) * 30);
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 165);
            _drawGraphics.DrawString(gymnastics, valueFont1, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 120);
            _drawGraphics.DrawString(gymnasticsTop, valueFont1, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 132);
            _drawGraphics.DrawString("(" + gymnasticsRatio.ToString() + "Mets)", valueFont1, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 154);

            SuitTime = (int)(((cyclingRatio * SuitRatio * (float)Weight) / 200) * 30);
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 165);
            _drawGraphics.DrawString(cycling, valueFont1, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 120);
            _drawGraphics.DrawString(cyclingTop, valueFont1, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 132);
            // Cycling, dancing and swimming have a second sublabel line at +142 or +217. When that
            // sublabel is an empty string, nothing visible is drawn there.
            _drawGraphics.DrawString(cyclingButtom, valueFont1, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 142);
            _drawGraphics.DrawString("(" + cyclingRatio.ToString() + "Mets)", valueFont1, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 154);

            SuitTime = (int)(((ropeJumpRatio * SuitRatio * (float)Weight) / 200) * 30);
            // The second row uses the same three columns, with every vertical offset moved down by
            // 75.
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 65, marginTop + 240);
            _drawGraphics.DrawString(ropeJump, valueFont1, new SolidBrush(Color.Black), marginLeft + 65, marginTop + 195);
            _drawGraphics.DrawString(ropeJumpTop, valueFont1, new SolidBrush(Color.Black), marginLeft + 65, marginTop + 207);
            _drawGraphics.DrawString("(" + ropeJumpRatio.ToString() + "Mets)", valueFont1, new SolidBrush(Color.Black), marginLeft + 65, marginTop + 229);

            SuitTime = (int)(((DancingRatio * SuitRatio * (float)Weight) / 200) * 30);
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 240);
            _drawGraphics.DrawString(Dancing, valueFont1, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 195);
            _drawGraphics.DrawString(DancingTop, valueFont1, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 207);
            _drawGraphics.DrawString(DancingButtom, valueFont1, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 217);
            _drawGraphics.DrawString("(" + DancingRatio.ToString() + "Mets)", valueFont1, new SolidBrush(Color.Black), marginLeft + 205, marginTop + 229);

            SuitTime = (int)(((swimmingRatio * SuitRatio * (float)Weight) / 200) * 30);
            _drawGraphics.DrawString(SuitTime.ToString() + "kcal", valueFont, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 240);
            _drawGraphics.DrawString(swimming, valueFont1, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 195);
            _drawGraphics.DrawString(swimmingTop, valueFont1, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 207);
            _drawGraphics.DrawString(swimmingButtom, valueFont1, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 217);
            _drawGraphics.DrawString("(" + swimmingRatio.ToString() + "Mets)", valueFont1, new SolidBrush(Color.Black), marginLeft + 350, marginTop + 229);

            // Each MetX_n/MetY_n pair is an offset added to marginLeft and marginTop for the n-th
            // summary value drawn below. There is no MetY_5, because the fifth value reuses MetY_4
            // and sits on the same row as the fourth.
            float MetX_1 = 0;
            float MetY_1 = 0;
            float MetX_2 = 0;
            float MetY_2 = 0;
            float MetX_3 = 0;
            float MetY_3 = 0;
            float MetX_4 = 0;
            float MetY_4 = 0;
            float MetX_5 = 0;
            float MetX_6 = 0;
            float MetY_6 = 0;
            float MetX_7 = 0;
            float MetY_7 = 0;
            float MetX_8 = 0;
            float MetY_8 = 0;
            float MetX_9 = 0;
            float MetY_9 = 0;

            // The two layouts share positions 4 through 7, and differ in positions 1 to 3 and 8 to
            // 9. The default layout places positions 1 to 3 close to where ParseNodeControlGuide
            // draws the same values.
            if (_analysis.Machine.ApVersion.Equals("TW0103"))
            {
                MetX_1 = 92;
                MetY_1 = -40;

                MetX_2 = 72;
                MetY_2 = -13;

                MetX_3 = 180;
                MetY_3 = -13;

                MetX_4 = 72;
                MetY_4 = 22;

                MetX_5 = 337;

                MetX_6 = 72;
                MetY_6 = 46;

                MetX_7 = 337;
                MetY_7 = 46;

                MetX_8 = 195;
                MetY_8 = 77;

                MetX_9 = 337;
                MetY_9 = 77;
            }
            else
            {
                MetX_1 = 167;
                MetY_1 = -29;

                MetX_2 = 295;
                MetY_2 = -29;

                MetX_3 = -3;
                MetY_3 = -8;

                MetX_4 = 72;
                MetY_4 = 22;

                MetX_5 = 337;

                MetX_6 = 72;
                MetY_6 = 46;

                MetX_7 = 337;
                MetY_7 = 46;

                MetX_8 = 225;
                MetY_8 = 85;

                MetX_9 = 337;
                MetY_9 = 85;
            }

            //目標消費カロリー
            _drawGraphics.DrawString(Calory.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + MetX_1, marginTop + MetY_1);
            //１日摂取カロリー
            _drawGraphics.DrawString(OneDayControl.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + MetX_2, marginTop + MetY_2);
            //施設利用回数
            _drawGraphics.DrawString(WeekTimeForCalory.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + MetX_3, marginTop + MetY_3);
            //食事での補うカロリー量
            _drawGraphics.DrawString(EatControl.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + MetX_4, marginTop + MetY_4);
            // EatPrescriptionCalory is placed at MetX_5 on row MetY_4, beside EatControl.
            _drawGraphics.DrawString(EatPrescriptionCalory.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + MetX_5, marginTop + MetY_4);
            //運動で消費する
            _drawGraphics.DrawString(ExerciseControl.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + MetX_6, marginTop + MetY_6);
            //消費カロリー
            if (!_analysis.Machine.ApVersion.Equals("TW0103"))
            {
                // Only the default layout draws the exercise value at position 7; under "TW0103"
                // that position stays empty. Next, the weight is drawn with "F1", which rounds to
                // one decimal in the current culture, so 62.37 becomes "62.4".
                _drawGraphics.DrawString(ExercisePrescriptionCalory.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + MetX_7, marginTop + MetY_7);
            }
            //目標体重
            _drawGraphics.DrawString(Weight.ToString("F1"), valueFont, new SolidBrush(Color.Black), marginLeft + MetX_8, marginTop + MetY_8);
            //上記目標を達成するために、運動で
            if (_analysis.Machine.ApVersion.Equals("TW0103"))
            {
                // The suffix is appended only after the position-7 draw has already run, so only
                // the position-9 text carries " kcal". Example: "250" becomes "250 kcal" under
                // "TW0103", while the default layout draws the bare "250" at both positions.
                ExercisePrescriptionCalory += " kcal";
            }
            _drawGraphics.DrawString(ExercisePrescriptionCalory.ToString(), valueFont, new SolidBrush(Color.Black), marginLeft + MetX_9, marginTop + MetY_9);
        }

        /// <summary>
        /// コントロール
        /// </summary>
        /// <param name="bodyBalanceNode"></param>
        private void ParseNodeControlCheck(XmlNode bodyBalanceNode)
        {
            // A node without attributes draws nothing. The position, value, font and text
            // attributes are all required.
            var attr = bodyBalanceNode.Attributes;
            if (attr == null)
            {
                return;
            }

            //初期位置
            var marginLeft = int.Parse(attr["marginLeft"].Value);
            var marginTop = int.Parse(attr["marginTop"].Value);
            //評価
            var Weight = Decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attr["value"].Value)));

            // The "value" attribute goes through the same placeholder resolution as in the guide
            // methods. Despite the local name Weight, only its sign is used.
            var valueFont = this.CreateFont(attr["font"].Value, attr["textSize"].Value, attr["textStyle"].Value);
            var text = attr["text"].Value;

            // The sign selects the horizontal shift: positive adds "increase", negative adds
            // "decrease", and zero returns before anything is drawn. Only the attribute needed for
            // the sign is read. Example: marginLeft 100, value 2.5 and increase 20 give an anchor
            // x of 120.
            if ((float)Weight > 0)
            {
                marginLeft += int.Parse(attr["increase"].Value);
            }
            else if ((float)Weight < 0)
            {
                marginLeft += int.Parse(attr["decrease"].Value);
            }
            else
            {
                return;
            }

            // The shifted anchor, the text and the node's textAlignment are passed to
            // MeasureString, and the point it returns is where the text is drawn.
            PointF p = this.MeasureString(marginLeft, marginTop, text, attr["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(text, valueFont, new SolidBrush(Color.Black), p);
        }

        /// <summary>
        /// グラフの描画
        /// </summary>
        /// <param name="location">塗りつぶし長方形を作成するときの初期位置</param>
        /// <param name="graphBoundary">塗りつぶし長方形をクラスにしたもの</param>
        /// <param name="height">塗りつぶし長方形の高さ</param>
        /// <param name="size">グラフが描画されるエリアの大きさ</param>
        /// <param name="end">値に追加される文字列</param>
        /// <param name="marginTop">marginTopの値</param>
        /// <param name="graphTop">graphTopの値</param>
        /// <param name="attr">属性</param>
        /// <param name="font">フォント</param>
        private void VflGraphDraw(PointF location, SheetJP.GraphBoundary graphBoundary, int height, SizeF size, string end, int marginTop, int graphTop, XmlAttributeCollection attr, Font font)
        {
            // Color.Empty means "no usable color attribute". A missing attribute makes the indexer
            // return null, so .Value throws a NullReferenceException, which is swallowed here. An
            // unrecognized name matches no case. In both situations the color stays Empty and the
            // default scheme below is used. Matching is case-sensitive, so "Black" is not
            // recognized.
            Color color = Color.Empty;

            try
            {
                switch (attr["color"].Value)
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

            // location and size are struct parameters, so advancing location.X and shrinking
            // size.Width affect only this call. The first segment's width is MinPosition itself,
            // and unlike the later segments it is not clamped to the available width.
            RectangleF minRect = new RectangleF(location, new SizeF((float)graphBoundary.MinPosition, height));
            location.X += minRect.Width;
            size.Width -= minRect.Width;

            RectangleF lowRect = new RectangleF(location, new SizeF((float)(graphBoundary.LowPosition - graphBoundary.MinPosition), height));
            // Each later segment is clamped: if it would use up or exceed the remaining width, it
            // takes exactly the remainder, which leaves 0 for the segments after it. Example:
            // width 200 with Min 30, Low 80, Standard 140 and Top 190 gives widths 30, 50, 60 and
            // 50, leaving 10 for max. With Top 260 the top segment would be 120, but only 60
            // remain, so it becomes 60 and max becomes 0.
            lowRect.Width = (size.Width - lowRect.Width <= 0) ? size.Width : lowRect.Width;
            location.X += lowRect.Width;
            size.Width -= lowRect.Width;

            RectangleF standardRect = new RectangleF(location, new SizeF((float)(graphBoundary.StandardPosition - graphBoundary.LowPosition), height));
            standardRect.Width = (size.Width - standardRect.Width <= 0) ? size.Width : standardRect.Width;
            location.X += standardRect.Width;
            size.Width -= standardRect.Width;

            RectangleF topRect = new RectangleF(location, new SizeF((float)(graphBoundary.TopPosition - graphBoundary.StandardPosition), height));
            topRect.Width = (size.Width - topRect.Width <= 0) ? size.Width : topRect.Width;
            location.X += topRect.Width;
            size.Width -= topRect.Width;

            // Every step adds a width to location.X and subtracts the same width from size.Width,
            // so their sum stays constant. As a result, maxRect's right edge always equals the
            // original location.X plus the original size.Width.
            RectangleF maxRect = new RectangleF(location, new SizeF(size.Width, height));

            //XMLにcolorに属性が存在しているか確認
            if (color == Color.Empty)
            {
                //枠塗りつぶし
                _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), minRect);
                _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), lowRect);
                _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), standardRect);
                _drawGraphics.FillRectangle(new SolidBrush(Color.Black), topRect);
                _drawGraphics.FillRectangle(new SolidBrush(Color.Black), maxRect);
            }
            else
            {
                //枠塗りつぶし
                _drawGraphics.FillRectangle(new SolidBrush(color), minRect);
                _drawGraphics.FillRectangle(new SolidBrush(color), lowRect);
                _drawGraphics.FillRectangle(new SolidBrush(color), standardRect);
                _drawGraphics.FillRectangle(new SolidBrush(color), topRect);
                _drawGraphics.FillRectangle(new SolidBrush(color), maxRect);
            }

            // The default is to draw the label. Any failure to read or parse the attribute,
            // whether it is missing or not an integer, falls back to 1. Only an explicit integer
            // other than 1 suppresses the label.
            int IsValueDrawText = 1;

            try
            {
                IsValueDrawText = int.Parse(attr["IsValueDrawText"].Value);
            }
            catch
            {
                IsValueDrawText = 1;
            }

            if (IsValueDrawText == 1)
            {
                //値描画
                string value = graphBoundary.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
                // The value is formatted with the current culture and then given the caller's
                // suffix. Example: Value 85.2 with end "cm" gives "85.2cm" in a culture that uses
                // a period.
                value += end;
                // The anchor is the bar's right edge, 6 units above marginTop + graphTop. It is
                // then adjusted by MeasureString according to textAlignment, which must be present
                // whenever the label is drawn.
                PointF p = this.MeasureString((maxRect.X + maxRect.Width), (marginTop + graphTop) - 6, value, attr["textAlignment"].Value, font);
                _drawGraphics.DrawString(value, font, new SolidBrush(Color.Black), p);
            }
        }

        /// <summary>
        /// グラフの描画
        /// </summary>
        /// <param name="location">塗りつぶし長方形を作成するときの初期位置</param>
        /// <param name="graphBoundary">塗りつぶし長方形をクラスにしたもの</param>
        /// <param name="height">塗りつぶし長方形の高さ</param>
        /// <param name="size">グラフが描画されるエリアの大きさ</param>
        /// <param name="end">値に追加される文字列</param>
        /// <param name="marginTop">marginTopの値</param>
        /// <param name="graphTop">graphTopの値</param>
        /// <param name="attr">属性</param>
        /// <param name="font">フォント</param>
        private void WaistGraphDraw(PointF location, SheetJP.GraphBoundary graphBoundary, int height, SizeF size, string end, int marginTop, int graphTop, XmlAttributeCollection attr, Font font)
        {
            // The segment layout, clamping, color lookup and value label are the same as in
            // VflGraphDraw. The only difference is the default scheme, which leaves the top
            // segment DarkGray so that only the max segment is black. Changes to the shared logic
            // must be made in both methods.
            Color color = Color.Empty;

            try
            {
                switch (attr["color"].Value)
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

            // The first segment is MinPosition wide and is not clamped. After each segment,
            // location.X advances and size.Width shrinks by the same amount, so the right end of
            // the bar never moves.
            RectangleF minRect = new RectangleF(location, new SizeF((float)graphBoundary.MinPosition, height));
            location.X += minRect.Width;
            size.Width -= minRect.Width;

            RectangleF lowRect = new RectangleF(location, new SizeF((float)(graphBoundary.LowPosition - graphBoundary.MinPosition), height));
            // When a segment would reach or pass the remaining width, it takes exactly the
            // remainder. Example: 60 remaining and a 120-wide segment give 60, and every later
            // segment gets 0.
            lowRect.Width = (size.Width - lowRect.Width <= 0) ? size.Width : lowRect.Width;
            location.X += lowRect.Width;
            size.Width -= lowRect.Width;

            RectangleF standardRect = new RectangleF(location, new SizeF((float)(graphBoundary.StandardPosition - graphBoundary.LowPosition), height));
            standardRect.Width = (size.Width - standardRect.Width <= 0) ? size.Width : standardRect.Width;
            location.X += standardRect.Width;
            size.Width -= standardRect.Width;

            RectangleF topRect = new RectangleF(location, new SizeF((float)(graphBoundary.TopPosition - graphBoundary.StandardPosition), height));
            topRect.Width = (size.Width - topRect.Width <= 0) ? size.Width : topRect.Width;
            location.X += topRect.Width;
            size.Width -= topRect.Width;

            RectangleF maxRect = new RectangleF(location, new SizeF(size.Width, height));

            //XMLにcolorに属性が存在しているか確認
            if (color == Color.Empty)
            {
                //枠塗りつぶし
                _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), minRect);
                // When no usable color attribute is present, the min, low, standard and top
                // segments are DarkGray and only the max segment is Black.
                _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), lowRect);
                _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), standardRect);
                _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), topRect);
                _drawGraphics.FillRectangle(new SolidBrush(Color.Black), maxRect);
            }
            else
            {
                //枠塗りつぶし
                _drawGraphics.FillRectangle(new SolidBrush(color), minRect);
                _drawGraphics.FillRectangle(new SolidBrush(color), lowRect);
                _drawGraphics.FillRectangle(new SolidBrush(color), standardRect);
                _drawGraphics.FillRectangle(new SolidBrush(color), topRect);
                _drawGraphics.FillRectangle(new SolidBrush(color), maxRect);
            }

            // A missing or non-integer IsValueDrawText attribute falls back to 1, so the label is
            // drawn unless the attribute is an integer other than 1.
            int IsValueDrawText = 1;

            try
            {
                IsValueDrawText = int.Parse(attr["IsValueDrawText"].Value);
            }
            catch
            {
                IsValueDrawText = 1;
            }

            if (IsValueDrawText == 1)
            {
                //値描画
                string value = graphBoundary.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
                value += end;
                // The label anchor is the bar's right edge, 6 units above marginTop + graphTop.
                // The textAlignment attribute is required here and is passed to MeasureString.
                PointF p = this.MeasureString((maxRect.X + maxRect.Width), (marginTop + graphTop) - 6, value, attr["textAlignment"].Value, font);
                _drawGraphics.DrawString(value, font, new SolidBrush(Color.Black), p);
            }
        }
    }
}
