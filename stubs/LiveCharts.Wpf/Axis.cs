// Stand-in for LiveCharts.Wpf 0.9 axes (Axis, AxisSection, SectionsCollection, Separator): they keep what the
// program sets on them; the stand-in chart does not draw them.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelsProperty = DependencyProperty.Register(
            nameof(Labels), typeof(IList<string>), typeof(Axis));

        public IList<string> Labels
        {
            get { return (IList<string>)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }

        public SectionsCollection Sections { get; set; }
        public Separator Separator { get; set; }
    }

    /// <summary>A band of an axis from FromValue to ToValue, with its label shown in LabelTextBlock.</summary>
    public class AxisSection
    {
        public string Label
        {
            get { return LabelTextBlock.Text; }
            set { LabelTextBlock.Text = value; }
        }

        public double FromValue { get; set; }
        public double ToValue { get; set; }
        public Brush Stroke { get; set; }
        public Brush Fill { get; set; }
        public TextBlock LabelTextBlock { get; } = new TextBlock();
    }

    public class SectionsCollection : Collection<AxisSection> { }

    /// <summary>The separator lines of an axis.</summary>
    public class Separator { }
}
