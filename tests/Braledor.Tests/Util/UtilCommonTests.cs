using Braledor.Util;
using LiveCharts.Defaults;
using Xunit;

namespace Braledor.Tests
{
    /// <summary>Braledor.Util.Common's unit and age rules, and the accumulate chart points.</summary>
    public class UtilCommonTests
    {
        [Fact]
        public void UnitConversions()
        {
            // 70 kg is 154.3 lb. Back again, 154.3 lb is 69.99 kg, returned as 69.9, so the result
            // is cut to one decimal, not rounded.
            Assert.Equal(154.3m, Common.ConvertKgLb(70m, 0, 1));
            Assert.Equal(69.9m, Common.ConvertKgLb(154.3m, 1, 0));
            Assert.Equal(69.9m, Common.ConvertKgLb(154.3m, 1));            // machine in lb -> kg
            Assert.Equal(70m, Common.ConvertKgLb(70m, 0));

            // 170 cm is 66.93 in, kept as 66.9. That is 5 ft with 6.9 in left over, and 66.9 x
            // 2.54 = 169.926 gives 169.9 cm.
            decimal inch = Common.ConvertCmFt(170m, 0, 1);                 // the height sent to a device in ft/in
            Assert.Equal(66.9m, inch);
            Assert.Equal(5, Common.ConvertInchToValurFit(inch));
            Assert.Equal(6.9f, Common.ConvertInchToValurInch(inch), 3);
            Assert.Equal(169.9m, Common.ConvertInchToCm(inch, 1));

            Assert.Equal(69.9m, Common.ConvertKgLb(154.3m, 3, 0));         // 3 is lb as everywhere else
            Assert.Equal(154.3m, Common.ConvertKgLb(70m, 0, 3));
            // 72.0 in is exactly 6 ft, so the inch remainder is zero.
            Assert.Equal("0", Common.ConvertInchToValurInch(72.0m).ToString("0.#"));   // 6 ft 0 in, not "-0"
        }

        [Fact]
        public void GrowthCurvesAreThePercentilesTheSheetsName()
        {
            // a height curve lies z(p) x spread from the median (row 3): the ratio of two curves' distances is that of their z
            double Ratio(int[,,] table, int row, int other) => (double)(table[0, row, 9] - table[0, 3, 9]) / (table[0, other, 9] - table[0, 3, 9]);

            // z is 2.326 for the 1st and 99th percentiles and 1.282 for the 10th and 90th.
            Assert.Equal(2.326 / 1.282, Ratio(Common.HEIGHT_TABLE_KOR, 0, 1), 0.01);   // Korea: 1st / 10th
            Assert.Equal(2.326 / 1.282, Ratio(Common.HEIGHT_TABLE_KOR, 6, 5), 0.01);   // 99th / 90th
            // z is 1.881 for the 3rd and 97th percentiles and 1.036 for the 15th and 85th.
            Assert.Equal(1.036 / 1.881, Ratio(Common.HEIGHT_TABLE_ENG, 1, 0), 0.01);   // outside KR/JP/TW: 15th / 3rd
            Assert.Equal(1.036 / 1.881, Ratio(Common.HEIGHT_TABLE_ENG, 5, 6), 0.01);   // 85th / 97th
        }

        [Fact]
        public void Ages()
        {
            // Only full years count: born 31 Jan 1990, the member is 34 on 31 Jan 2024, but born
            // one day later the age is still 33.
            Assert.Equal(34, Common.GetRealAge("19900131", "202401311000"));
            Assert.Equal(33, Common.GetRealAge("19900201", "202401311000"));
            // 407 months is 33 years (396) plus 11.
            Assert.Equal(407, Common.GetRealMonth("19900201", "202401311000"));

            string birthday = Common.GetMemberAgeToBirthday(40, "0101", false);
            Assert.Equal(40, Common.GetRealAge(birthday));
            // With true the birthday is built for counting age, so GetAge returns 40, not
            // GetRealAge.
            Assert.Equal(40, Common.GetAge(Common.GetMemberAgeToBirthday(40, "0101", true)));   // counting age
        }

        [Fact]
        public void AccumulateChart_DiffFromStandard()
        {
            var chart = new AccumulateChartFunctions();

            XyzPoint point = chart.DiffPercentage(1, 55, 50);
            // 55 against a standard of 50 is (55 - 50) / 50 = 10 % above.
            Assert.Equal(10, point.Z, 3);

            XyzPoint range = chart.DiffRange(2, 45, 0, 40, 60);
            Assert.Equal((2d, 45d, 0d, 40d, 60d), (range.X, range.Y, range.Z, range.LowValue, range.TopValue));
        }
    }
}
