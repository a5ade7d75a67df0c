using Braledor.Api.Model;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 식단 화면의 칼로리 처방(목표 칼로리, 섭취/운동 조절량) 계산.
    /// </summary>
    public class CalorySubModel
    {
        public CalorySubModel(Analysis analysis)
        {
        }
    }
}
