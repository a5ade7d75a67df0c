// Stand-in for MaterialDesignThemes.Wpf HintAssist and TextFieldAssist: the attached Hint and SuffixText that
// the program's text boxes and combo boxes carry. A box that has either gets an adorner that draws the hint in
// grey while the box is empty (it is the box's only label) and the suffix (a unit) at its right end.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// HintAssist.Hint and TextFieldAssist.SuffixText draw themselves on any Control as soon as
    /// they are set, through FieldAdorner, whatever the box's style. In MaterialDesignThemes these
    /// attached properties only carry values, and the hint and suffix are shown by the templates of
    /// its own styles. The hint here never floats above the text: it only shows in grey while the
    /// box is empty and is gone once it has text or a selection.
    /// </summary>
    public static class HintAssist
    {
        public static readonly DependencyProperty HintProperty = DependencyProperty.RegisterAttached(
            "Hint", typeof(object), typeof(HintAssist), new PropertyMetadata(null, FieldAdorner.OnAssistChanged));

        public static void SetHint(DependencyObject element, object value)
        {
            element.SetValue(HintProperty, value);
        }

        public static object GetHint(DependencyObject element)
        {
            return element.GetValue(HintProperty);
        }
    }

    public static class TextFieldAssist
    {
        public static readonly DependencyProperty SuffixTextProperty = DependencyProperty.RegisterAttached(
            "SuffixText", typeof(string), typeof(TextFieldAssist), new PropertyMetadata(null, FieldAdorner.OnAssistChanged));

        public static void SetSuffixText(DependencyObject element, string value)
        {
            element.SetValue(SuffixTextProperty, value);
        }

        public static string GetSuffixText(DependencyObject element)
        {
            return (string)element.GetValue(SuffixTextProperty);
        }
    }

    internal sealed class FieldAdorner : Adorner
    {
        private readonly Control _box;

        private FieldAdorner(Control box) : base(box)
        {
            _box = box;
            IsHitTestVisible = false;
        }

        internal static void OnAssistChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Control box)) return;
            if (box.IsLoaded) Attach(box);
            else box.Loaded += (sender, args) => Attach(box);
        }

        private static void Attach(Control box)
        {
            var layer = AdornerLayer.GetAdornerLayer(box);
            if (layer == null) return;
            var adorners = layer.GetAdorners(box);
            if (adorners != null)
            {
                foreach (var adorner in adorners) adorner.InvalidateVisual();
                return;
            }

            var added = new FieldAdorner(box);
            layer.Add(added);
            RoutedEventHandler redraw = (sender, args) => added.InvalidateVisual();
            box.AddHandler(TextBoxBase.TextChangedEvent, redraw);
            box.AddHandler(Selector.SelectionChangedEvent, redraw);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var left = _box.BorderThickness.Left + _box.Padding.Left + 2;
            var right = _box.ActualWidth - _box.BorderThickness.Right - _box.Padding.Right - 2;

            var hint = HintAssist.GetHint(_box);
            bool empty = _box is TextBox textBox ? string.IsNullOrEmpty(textBox.Text)
                : _box is ComboBox comboBox && comboBox.SelectedItem == null && string.IsNullOrEmpty(comboBox.Text);
            if (hint != null && empty)
            {
                var text = Format(hint.ToString());
                drawingContext.DrawText(text, new Point(left, (_box.ActualHeight - text.Height) / 2));
            }

            var suffix = TextFieldAssist.GetSuffixText(_box);
            if (!string.IsNullOrEmpty(suffix))
            {
                var text = Format(suffix);
                drawingContext.DrawText(text, new Point(right - text.Width, (_box.ActualHeight - text.Height) / 2));
            }
        }

        private FormattedText Format(string text)
        {
            return new FormattedText(text, CultureInfo.CurrentUICulture, _box.FlowDirection,
                new Typeface(_box.FontFamily, _box.FontStyle, _box.FontWeight, _box.FontStretch), _box.FontSize,
                Brushes.Gray, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }
    }
}
