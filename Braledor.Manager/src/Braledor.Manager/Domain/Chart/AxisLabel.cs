/*
 * Holds the fixed settings for one caption on a radar chart axis; the constructor sets every value
 * once and the properties only read them back.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 방사형(스파이더) 차트 축 하나의 이름표: 축 이름과 그 아래 값들(AxisSubLabel), 배치와 값 형식.
    /// </summary>
    public class AxisLabel
    {
        public AxisLabel(string label, IEnumerable<AxisSubLabel> subLabels, Orientation orientation,
            HorizontalAlignment horizontalAlignment, string numberFormat, Thickness margin)
        {
            Label = label;
            // Copies the incoming sequence into a new list, so later changes to the caller's
            // collection do not reach this label; a null sequence throws.
            SubLabels = new List<AxisSubLabel>(subLabels);
            Orientation = orientation;
            HorizontalAlignment = horizontalAlignment;
            NumberFormat = numberFormat;
            Margin = margin;
        }

        public string Label { get; }
        public List<AxisSubLabel> SubLabels { get; }
        public Orientation Orientation { get; }
        public HorizontalAlignment HorizontalAlignment { get; }
        public string NumberFormat { get; }
        public Thickness Margin { get; }
    }
}
