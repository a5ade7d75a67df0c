/*
 * Checks CalorySubModel's calorie prescription and the grades of
 * SkeletalMuscleBodyFatObesityAnalysisViewModel. All cases start from the one Analysis that
 * NewAnalysis fills with fixed values. Only the guide, weekly kilograms, activity factor and
 * weight control vary between cases. The expected numbers follow from a basal rate of 1500, a
 * weight of 80 kg and a -7 kg control.
 */
using Braledor.Api.Model;
using Braledor.Manager;
using Braledor.Manager.Domain;
using Xunit;
using Settings = Braledor.Manager.Properties.Settings;

namespace Braledor.Tests
{
    // The analysis page's own rules that load without WPF: the calorie prescription of the diet/exercise plan
    // (CalorySubModel, used by FoodJapanViewModel and FoodKoreaViewModel) and the grades of the muscle-fat card.
    public class AnalyzeRulesTests
    {
        /// <summary>
        /// Fat 30 against a 15–25 range is over, and muscle 50 against 45–55 is standard; the
        /// theory below moves these values across those bounds.
        /// </summary>
        private static Analysis NewAnalysis(int guide, decimal weekKg, decimal activity, decimal weightControl = -7m)
        {
            return new Analysis
            {
                MEMBERID = "M1",
                STDDATE = "20240101120000",
                BasalMetabolicRate = 1500,
                USERACTIVITYVALUE = activity,
                USERONEWEEKCONTROL = weekKg,
                ControlGuideForMe = guide,
                Fat = 30m, FatLow = 15m, FatTop = 25m,
                Machine = new Machine { IsKgLb = 0 },
                Weight = new Weight { Value = 80m, ControlValue = weightControl, BoundaryLow = 55m, BoundaryTop = 70m },
                BodyFatMass = new BodyFatMass { Value = 24m, ControlValue = -6m, BoundaryLow = 8m, BoundaryTop = 16m },
                MuscleMass = new MuscleMass { Value = 50m, ControlValue = 1m, BoundaryLow = 45m, BoundaryTop = 55m },
                SkelMusMass = new SkeletalMuscleMass { Value = 30m, BoundaryLow = 28m, BoundaryTop = 34m },
                BodyMassIdx = new BodyMassIndex { Value = 26m, BoundaryLow = 18.5m, BoundaryTop = 25m },
                BodyFatRate = new BodyFatRate { Value = 30m, BoundaryLow = 15m, BoundaryTop = 25m },
            };
        }

        [Fact]
        public void Fat_loss_plan_takes_the_weekly_goal_sixty_percent_by_exercise_and_the_rest_off_the_diet()
        {
            var plan = new CalorySubModel(NewAnalysis(guide: 1, weekKg: 0.5m, activity: 1.32m));

            Assert.Equal(1980, plan.nCalory);                    // 1500 x 1.32
            Assert.Equal(550, plan.nOneDayControl);              // 0.5 kg x 7700 / 7
            // 60% of the 550 daily control goes to exercise (330) and the remaining 40% (220)
            // comes off the diet. That leaves 1980 - 220 = 1760 to eat and a target of 1760 - 330
            // = 1430.
            Assert.Equal(330, plan.nExercisePrescriptionCalory);
            Assert.Equal(220, plan.nEatControl);
            Assert.Equal(1760, plan.nEatPrescriptionCalory);
            Assert.Equal(1430, plan.nTargetCalory);
            Assert.Equal(14, plan.nControlPeriod);               // 7 kg at 0.5 kg a week
            // 80 kg plus the -7 kg weight control gives 73.0.
            Assert.Equal("73.0", plan.sTargetWeight);
        }

        [Fact]
        public void Muscle_gain_adds_to_the_intake_and_keeping_weight_prescribes_nothing()
        {
            var gain = new CalorySubModel(NewAnalysis(guide: 2, weekKg: 0.4m, activity: 1.32m));
            // 0.4 kg x 7700 / 7 = 440 a day. Exercise takes 60% of that (264), and the intake
            // rises by 440 + 264 = 704 to cover both.
            Assert.Equal(440, gain.nOneDayControl);
            Assert.Equal(264, gain.nExercisePrescriptionCalory);
            Assert.Equal(704, gain.nEatControl);
            Assert.Equal(1980 + 704, gain.nEatPrescriptionCalory);

            // no activity level chosen yet: the moderate one (1.54); no weight to control: no period
            var keep = new CalorySubModel(NewAnalysis(guide: 3, weekKg: 0.5m, activity: 0m, weightControl: 0m));
            // An activity of 0 falls back to 1.54: 1500 x 1.54 = 2310, which stays the target
            // because nothing is prescribed.
            Assert.Equal(2310, keep.nCalory);
            Assert.Equal(0, keep.nEatPrescriptionCalory);
            Assert.Equal(0, keep.nExercisePrescriptionCalory);
            Assert.Equal(2310, keep.nTargetCalory);
            Assert.Equal(0, keep.nControlPeriod);
        }

        /// <summary>
        /// Fat 10, 20 and 30 fall under, inside and over the 15–25 range. Muscle 50 lies inside
        /// 45–55 and 60 lies above it.
        /// </summary>
        [Theory]
        [InlineData(30, 50, 1)]   // body fat over, muscle standard
        [InlineData(30, 60, 2)]   // body fat over, muscular
        [InlineData(20, 50, 3)]   // standard
        [InlineData(10, 50, 4)]   // body fat under
        [InlineData(20, 60, 5)]   // standard, muscular
        [InlineData(10, 60, 6)]   // body fat under, muscular
        public void Body_type_for_the_exercise_plan_comes_from_body_fat_rate_and_muscle_mass(int fat, int muscle, int expected)
        {
            var analysis = NewAnalysis(guide: 1, weekKg: 0.5m, activity: 1.32m);
            analysis.Fat = fat;
            analysis.MuscleMass.Value = muscle;

            Assert.Equal(expected, new CalorySubModel(analysis).nControlGuideCalc);
        }

        [Fact]
        public void Muscle_fat_card_grades_each_value_against_its_range_in_the_display_unit()
        {
            // Settings.Default is shared by every test, so the unit is saved here and restored in
            // finally whatever the assertions do.
            int unit = Settings.Default.Unit;
            try
            {
                Settings.Default.Unit = 1; // lb
                var card = new SkeletalMuscleBodyFatObesityAnalysisViewModel { Analysis = NewAnalysis(1, 0.5m, 1.32m) };

                // With Unit 1 the card shows weights in lb: 80 kg as 176.3, and the 70 kg upper
                // bound as 154.3.
                Assert.Equal(176.3m, card.WeightValue);          // 80 kg
                Assert.Equal(154.3m, card.WeightBoundary.Top);   // 70 kg
                Assert.Equal(Grd.Good, card.WeightGrade);
                Assert.Equal(Grd.Normal, card.SkeletalMuscleMassGrade);
                Assert.Equal(Grd.Good, card.BodyFatMassGrade);
                Assert.Equal(26m, card.BodyMassIndexValue);      // no unit
                Assert.Equal(Grd.Good, card.BodyMassIndexGrade);

                var thin = NewAnalysis(1, 0.5m, 1.32m);
                // The replacement Analysis carries a different STDDATE from the first before it is
                // assigned to the card.
                thin.STDDATE = "20240201120000";
                thin.Weight.Value = 50m;
                card.Analysis = thin;
                // 50 kg is below the 55 kg lower bound.
                Assert.Equal(Grd.Under, card.WeightGrade);
            }
            finally
            {
                Settings.Default.Unit = unit;
            }
        }
    }
}
