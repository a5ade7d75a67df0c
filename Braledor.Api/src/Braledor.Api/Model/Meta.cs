/*
 * Plain data holder for the summary fields of one measurement record. It has no behavior or
 * mapping configuration, so each property keeps its type default until set.
 */
namespace Braledor.Api.Model
{
    /// <summary>
    /// 측정 기록 간략 정보 (aany 기본 항목)
    /// </summary>
    public class Meta
    {
        public string MemberId { get; set; }
        /// <summary>
        /// StdDate and AnalysisDate are strings, so their format is whatever the code filling them
        /// writes.
        /// </summary>
        public string StdDate { get; set; }
        public string AnalysisDate { get; set; }
        public string IdNumber { get; set; }
        public string Gender { get; set; }
        public int Age { get; set; }
        public decimal Height { get; set; }
        /// <summary>
        /// Fat comes with a FatLow and FatTop pair, all three decimals.
        /// </summary>
        public decimal Fat { get; set; }
        public decimal FatLow { get; set; }
        public decimal FatTop { get; set; }
        public int BasalMetabolicRate { get; set; }
        public int ImpedanceQuantity { get; set; }
        public decimal PhaseangleQuantity { get; set; }
        public int FatType { get; set; }
        public string FatXY { get; set; }
        public int BodyAge { get; set; }
        public int Calory { get; set; }
        public decimal BeautyWeight { get; set; }
        public int ControlGuideForMe { get; set; }
        public int WeekTimeForCalory { get; set; }
        public decimal WaistMeasurement { get; set; }
        /// <summary>
        /// Vfa and Bmr each come as four ints suffixed 05, 10, 15 and 20 Year, one number per
        /// suffix.
        /// </summary>
        public int Vfa05Year { get; set; }
        public int Vfa10Year { get; set; }
        public int Vfa15Year { get; set; }
        public int Vfa20Year { get; set; }
        public int Bmr05Year { get; set; }
        public int Bmr10Year { get; set; }
        public int Bmr15Year { get; set; }
        public int Bmr20Year { get; set; }
        public int TotalScore { get; set; }
        /// <summary>
        /// When this value is passed to gGLOBAL_VAR.Get_Instance_ResultKind, any positive value
        /// selects kind 3 and zero or less selects kind 1.
        /// </summary>
        public int KikoKidsState { get; set; }
        public string KikoFatXy { get; set; }
        public int WeightForKiko { get; set; }
        public int HeightForKiko { get; set; }
        public decimal TargetToControl { get; set; }
    }
}
