using System.Collections.Generic;
using System.Windows.Media;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 방사형(스파이더) 차트에 그리는 선 하나: 축 순서대로의 값, 선/채움 색, 굵기, 범례 이름.
    /// </summary>
    public class ChartLine
    {
        public string Name { get; set; }
        public Color LineColor { get; set; }
        public Color FillColor { get; set; }
        public double LineThickness { get; set; }
        /// <summary>
        /// There is one value per axis, in axis order. These setters raise no change notification.
        /// </summary>
        public List<double> PointDataSource { get; set; }
    }
}
