namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 회원 목록에 보이는 회원의 최근 측정 요약 (Braledor.Api.Model.RecentActivity 에서 옮겨 담는다).
    /// </summary>
    public class MemberRecentActivity
    {
        public string MemberId { get; set; }
        public string StdDate { get; set; }
        public string ShortMemo { get; set; }
        /// <summary>
        /// Copied from RecentActivity without unit conversion; IsKgLb is carried along with the
        /// amounts.
        /// </summary>
        public decimal SkeletalMuscleMass { get; set; }
        public decimal MuscleMass { get; set; }
        public decimal LeanBodyMass { get; set; }
        public decimal TotalBodyWater { get; set; }
        public decimal WeightRecommend { get; set; }
        public decimal AnalysisCount { get; set; }
        public string IsKgLb { get; set; }
    }
}
