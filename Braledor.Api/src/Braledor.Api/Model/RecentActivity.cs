/*
 * Plain data class, not derived from Entity, holding one recent-activity row keyed by Id and tied
 * to a MemberId; its measurements are decimals, while StdDate and IsKgLb are strings.
 */
namespace Braledor.Api.Model
{
    public class RecentActivity
    {
        public long Id { get; set; }
        public string MemberId { get; set; }
        public string StdDate { get; set; }
        public string ShortMemo { get; set; }
        public decimal SkeletalMuscleMass { get; set; }
        public decimal MuscleMass { get; set; }
        public decimal LeanBodyMass { get; set; }
        public decimal TotalBodyWater { get; set; }
        public decimal WeightRecommend { get; set; }
        public decimal AnalysisCount { get; set; }
        public string IsKgLb { get; set; }
    }
}
