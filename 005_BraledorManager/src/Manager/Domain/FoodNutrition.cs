namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 음식 한 가지(또는 합계)의 영양 성분.
    /// </summary>
    public class FoodNutrition
    {
    }
}
