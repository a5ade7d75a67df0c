using System.Windows;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 회원 상세(MemberDetail) 측정 목록의 한 줄: 측정 하나 또는 가입일 줄.
    /// </summary>
    public class MemberActivityViewModel
    {
        /// <summary>
        /// IsSelected and the other properties raise no change notification; set them before the
        /// row is shown.
        /// </summary>
        public bool IsSelected { get; set; }
        /// <summary>측정 stdDate (가입일 줄은 null)</summary>
        public string AnalysisID { get; set; }
        public string DateAnalyze { get; set; }
        public string Weight { get; set; }
        public string MuscleMassPercent { get; set; }
        public string BodyFatPercent { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Rows are visible by default; a row shows its data hidden only when this is set
        /// otherwise.
        /// </summary>
        public Visibility DataVisibility { get; set; } = Visibility.Visible;
    }
}
