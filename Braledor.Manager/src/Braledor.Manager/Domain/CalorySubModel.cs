using System;
using Braledor.Api.Model;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 식단 화면의 칼로리 처방(목표 칼로리, 섭취/운동 조절량) 계산.
    /// 지도 판정(ControlGuideForMe): 1 = 체지방 감량, 2 = 근육 증량, 그 밖 = 유지.
    /// 하루 조절량 = 한 주 목표(kg, USERONEWEEKCONTROL) × 7700kcal / 7일, 그중 60% 를 운동으로, 나머지를 식사로 조절한다
    /// (결과지 SheetJP 의 0.5kg → 550kcal 중 운동 330kcal, 0.4kg → 440kcal 중 운동 264kcal 와 같은 규칙).
    /// </summary>
    public class CalorySubModel
    {
        /// <summary>체지방 1kg 의 열량 (kcal)</summary>
        private const int KcalPerKg = 7700;
        /// <summary>하루 조절량 중 운동으로 소비하는 몫</summary>
        private const double ExerciseShare = 0.6;
        /// <summary>활동 수준을 고르지 않았을 때 (보통: ManagerCommon.GetActivityClassList 의 세 번째)</summary>
        private const decimal DefaultActivityValue = 1.54M;

        public int nCalory;                     // 그대로 섭취할 칼로리 (기초대사량 × 활동 계수)
        public int nOneDayControl;              // 하루 조절 칼로리
        public int nTargetCalory;               // 목표 섭취 칼로리
        public int nExerciseControl;            // 운동으로 조절할 칼로리
        public int nExercisePrescriptionCalory; // 운동 처방 칼로리
        public int nEatControl;                 // 식사로 조절할 칼로리
        public int nEatPrescriptionCalory;      // 섭취 처방 칼로리 (유지면 0: 그대로 섭취)
        public int nControlPeriod;              // 조절에 드는 기간 (주)
        public int nControlGuideCalc;           // 체지방·근육 체형 (1~6, Get_exerciseImageLoad)

        public string sOneDayControl;
        public string sTargetCalory;
        public string sExerciseControl;
        public string sExercisePrescriptionCalory;
        public string sEatControl;
        public string sEatPrescriptionCalory;
        public string sTargetWeight;
        public string sControlPeriod;
        public string sWeightControl;
        public string sBodyFatMassControl;
        public string sMuscleMassControl;
        public string sBasalMetabolicRate;

        private readonly int _fatLevel;         // 1 = 표준 이상, 2 = 표준, 3 = 표준 이하

        public CalorySubModel(Analysis analysis)
        {
            // A zero or negative activity value means none was chosen, so the default multiplier
            // 1.54 is used instead.
            decimal activity = analysis.USERACTIVITYVALUE > 0 ? analysis.USERACTIVITYVALUE : DefaultActivityValue;
            nCalory = (int)Math.Round(analysis.BasalMetabolicRate * activity);

            int guide = analysis.ControlGuideForMe;
            if (guide == 1 || guide == 2)
            {
                // Example: a weekly goal of 0.5 kg gives 0.5 × 7700 / 7 = 550 kcal per day.
                nOneDayControl = (int)Math.Round(analysis.USERONEWEEKCONTROL * KcalPerKg / 7);
                // Example: 550 × 0.6 = 330 kcal by exercise. Math.Round rounds exact halves to the
                // even neighbour.
                nExerciseControl = (int)Math.Round(nOneDayControl * ExerciseShare);
                nExercisePrescriptionCalory = nExerciseControl;
                // For loss (1) eating drops by the rest, 550 − 330 = 220. For gain (2) eating
                // rises by 550 + 330 = 880 to cover the extra exercise.
                nEatControl = guide == 1 ? nOneDayControl - nExerciseControl : nOneDayControl + nExerciseControl;
                // Example for loss: with nCalory 2000, eating is prescribed at 2000 − 220 = 1780.
                nEatPrescriptionCalory = guide == 1 ? nCalory - nEatControl : nCalory + nEatControl;
                nTargetCalory = guide == 1 ? nCalory - nOneDayControl : nCalory + nOneDayControl;
            }
            else
            {
                // For maintenance every control value stays 0, including the eating prescription.
                nTargetCalory = nCalory;
            }

            decimal weightControl = analysis.Weight.ControlValue;
            // Weeks are rounded up: 2.1 kg at 0.5 kg a week is 4.2, which gives 5. The result is 0
            // when there is no weekly goal or no weight change, so there is never a division by
            // zero.
            nControlPeriod = analysis.USERONEWEEKCONTROL > 0 && weightControl != 0
                ? (int)Math.Ceiling(Math.Abs(weightControl) / analysis.USERONEWEEKCONTROL)
                : 0;

            // 체지방률로 세 단계, 근육량이 표준 위인지로 나눈 체형
            _fatLevel = analysis.Fat > analysis.FatTop ? 1 : analysis.Fat < analysis.FatLow ? 3 : 2;
            // Muscle exactly at BoundaryTop counts as not muscular. Likewise, fat exactly at
            // FatTop or FatLow counts as standard.
            bool isMuscular = analysis.MuscleMass.Value > analysis.MuscleMass.BoundaryTop;
            switch (_fatLevel)
            {
                // Odd code is not muscular. Above standard gives 1/2, standard gives 3/5, below
                // standard gives 4/6.
                case 1: nControlGuideCalc = isMuscular ? 2 : 1; break;
                case 2: nControlGuideCalc = isMuscular ? 5 : 3; break;
                default: nControlGuideCalc = isMuscular ? 6 : 4; break;
            }

            sOneDayControl = nOneDayControl.ToString();
            sTargetCalory = nTargetCalory.ToString();
            sExerciseControl = nExerciseControl.ToString();
            sExercisePrescriptionCalory = nExercisePrescriptionCalory.ToString();
            sEatControl = nEatControl.ToString();
            sEatPrescriptionCalory = nEatPrescriptionCalory.ToString();
            // The target weight is the current weight plus the signed control value, so a negative
            // control value lowers it.
            sTargetWeight = string.Format("{0:##0.0}", analysis.Weight.Value + weightControl);
            sControlPeriod = nControlPeriod.ToString();
            // This is a three-section format. Positive values get "+", negative values get "-"
            // from their own section, and zero shows "0.0".
            sWeightControl = string.Format("{0:+##0.0;-##0.0;0.0}", weightControl);
            sBodyFatMassControl = string.Format("{0:+##0.0;-##0.0;0.0}", analysis.BodyFatMass.ControlValue);
            sMuscleMassControl = string.Format("{0:+##0.0;-##0.0;0.0}", analysis.MuscleMass.ControlValue);
            sBasalMetabolicRate = analysis.BasalMetabolicRate.ToString();
        }

        /// <summary>체형 제목: 표준 이상 / 표준 / 표준 이하</summary>
        public string sControlTitle
        {
            get
            {
                switch (_fatLevel)
                {
                    case 1: return Properties.Resources.CALORY_MbfSlmBaseType1;
                    case 2: return Properties.Resources.CALORY_MbfSlmBaseType2;
                    default: return Properties.Resources.CALORY_MbfSlmBaseType3;
                }
            }
        }

        /// <summary>체형에 맞는 조언</summary>
        public string sControlComment
        {
            get
            {
                // Comments are shared by body type: 1 and 2 use comment 1, and 4, 6 and any other
                // value use comment 4.
                switch (nControlGuideCalc)
                {
                    case 1:
                    case 2: return Properties.Resources.CALORY_strComment1;
                    case 3: return Properties.Resources.CALORY_strComment3;
                    case 5: return Properties.Resources.CALORY_strComment2;
                    default: return Properties.Resources.CALORY_strComment4;
                }
            }
        }
    }
}
