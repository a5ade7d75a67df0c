namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 음식 한 가지(또는 합계)의 영양 성분.
    /// </summary>
    public class FoodNutrition
    {
        /// <summary>
        /// Calories are whole kcal and the only int field; every other amount is a float.
        /// </summary>
        public int intCalory;               // 칼로리 (kcal)
        public float sngProtein;            // 단백질 (g)
        public float sngFat;                // 지방 (g)
        public float sngCarbohydrate;       // 탄수화물 (g)
        public float sngCholesterol;        // 콜레스테롤 (mg)
        public float sngCalcium;            // 칼슘 (mg)
        public float sngIron;               // 철 (mg)
        public float sngKalium;             // 칼륨 (mg)
        public float sngVitaminsA;          // 비타민 A
        public float sngVitaminsB1;         // 비타민 B1
        public float sngVitaminsB2;         // 비타민 B2
        public float sngVitaminsC;          // 비타민 C
        public float sngSalt;               // 염분 (g)
        public float sngVegetableFiber;     // 식이섬유 (g)
        /// <summary>
        /// The three Sum* fields are energy shares in percent, not gram or milligram amounts like
        /// the fields above.
        /// </summary>
        public float sngSumProtein;         // 단백질 에너지 비율 (%)
        public float sngSumFat;             // 지방 에너지 비율 (%)
        public float sngSumCarbohydrate;    // 탄수화물 에너지 비율 (%)
    }
}
