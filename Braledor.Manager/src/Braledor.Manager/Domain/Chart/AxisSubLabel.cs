using System.Windows.Media;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 차트 축 이름표 아래에 보이는 값 하나와 그 글자색.
    /// </summary>
    public class AxisSubLabel
    {
        public double Value { get; set; }
        /// <summary>
        /// Bindings must use this exact property name, Forground.
        /// </summary>
        public Brush Forground { get; set; }
    }
}
