/*
 * Draws one or more vertical bars for visceral fat level values on the ChartView grid, turning
 * each value into a banded height measured in chart rows. The Loaded handler reads the row heights
 * from the laid-out grid, shows the bar text and the optional standard range mark, and builds one
 * CustomBar per BarLines entry, or a single bar from BarValue and BarColor when BarLines is null.
 * After loading, a new BarValue, or a change event from an observable BarLines collection,
 * recalculates the heights of the existing bars in place. The row height and height limit are set
 * only when the control loads, so every height calculation depends on layout having finished
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Braledor.Api.Model;
using Braledor.Util;
using System.Windows.Controls;
using Braledor.Manager.Properties;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    ///     VisceralFatLevelGraph.xaml の相互作用ロジック
    /// </summary>
    public partial class VisceralFatLevelGraph : UserControl
    {
        // Using a DependencyProperty as the backing store for BarValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BarValueProperty = DependencyProperty.Register("BarValue", typeof(double),
            typeof(VisceralFatLevelGraph),
            new PropertyMetadata(OnBarValueChanged));

        // Using a DependencyProperty as the backing store for BarLines.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BarLinesProperty = DependencyProperty.Register("BarLines", typeof(IEnumerable<CustomBarLine>),
            typeof(VisceralFatLevelGraph),
            new FrameworkPropertyMetadata(null, OnBarLinesChanged));

        // Using a DependencyProperty as the backing store for BarText.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BarTextProperty = DependencyProperty.Register("BarText", typeof(string),
            typeof(VisceralFatLevelGraph), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for StandardValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StandardValueProperty = DependencyProperty.Register("StandardValue", typeof(double),
            typeof(VisceralFatLevelGraph), new PropertyMetadata(0.0));

        // Using a DependencyProperty as the backing store for IsShowStandardRange.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsShowStandardRangeProperty = DependencyProperty.Register("IsShowStandardRange", typeof(bool),
            typeof(VisceralFatLevelGraph),
            new PropertyMetadata(false));

        // Using a DependencyProperty as the backing store for IsShowGradationText.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsShowGradationTextProperty = DependencyProperty.Register("IsShowGradationText", typeof(bool),
            typeof(VisceralFatLevelGraph),
            new PropertyMetadata(true));

        // Using a DependencyProperty as the backing store for Boundary.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BoundaryProperty = DependencyProperty.Register("Boundary", typeof(Boundary),
            typeof(VisceralFatLevelGraph), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for BarColor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BarColorProperty = DependencyProperty.Register("BarColor", typeof(Color),
            typeof(VisceralFatLevelGraph), new PropertyMetadata(Color.FromRgb(152, 100, 224)));

        /// <summary>
        /// Height of ChartView row 1, taken as the height of one band of the scale; it stays 0
        /// until UserControl_Loaded runs.
        /// </summary>
        private double _rowHeight;
        /// <summary>
        /// Tallest a bar may be: the chart height minus two rows, e.g. chart 300 and row 40 give
        /// 220.
        /// </summary>
        private double _rowLimitHeight;
        /// <summary>
        /// Gap between the top of a bar and the bottom of its tooltip.
        /// </summary>
        private double _tooltipMarginBottom = 4;

        public VisceralFatLevelGraph()
        {
            InitializeComponent();

            //Special for Polish language which has very long words on titles
            if (Settings.Default.LanguageTag == "pl-PL")
            {
                TitleMvfType2.FontSize = 12;
            }
        }

        public double BarValue
        {
            get { return (double)GetValue(BarValueProperty); }
            set { SetValue(BarValueProperty, value); }
        }

        private static void OnBarValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var controller = (VisceralFatLevelGraph)d;
            var oldValue = (double)e.OldValue;
            var newValue = controller.BarValue;
            controller.OnBarValueChanged(oldValue, newValue);
        }

        /// <summary>
        /// Before the control has loaded there are no bars and no row height, so the value is only
        /// stored; UserControl_Loaded then builds the bar from it. After loading, only the first
        /// bar in BarStackPanel is updated, which matches the single-bar layout that BarValue
        /// produces.
        /// </summary>
        protected virtual void OnBarValueChanged(double oldValue, double newValue)
        {
            if (IsLoaded)
            {
                var customBar = BarStackPanel.Children[0] as CustomBar;
                CalculateChangeableValues(customBar, newValue);
                DrawAnimation();
            }
        }

        /// <summary>
        /// If we used this BarLines property we must NOT use BarValue property
        /// </summary>
        public IEnumerable<CustomBarLine> BarLines
        {
            get { return (IEnumerable<CustomBarLine>)GetValue(BarLinesProperty); }
            set { SetValue(BarLinesProperty, value); }
        }

        private static void OnBarLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var controller = (VisceralFatLevelGraph)d;
            var oldValue = (IEnumerable<CustomBarLine>)e.OldValue;
            var newValue = controller.BarLines;

            // Only collections that raise change events get a subscription; for a plain
            // IEnumerable, item changes made after assignment do not reach the bars.
            var oldValueINotifyCollectionChanged = e.OldValue as IEnumerable as INotifyCollectionChanged;
            if (oldValueINotifyCollectionChanged != null)
            {
                // Removing the handler from the replaced collection stops its later changes from
                // resizing this control's bars.
                oldValueINotifyCollectionChanged.CollectionChanged -= controller.BarLinesCollectionChanged;
            }

            var newValueINotifyCollectionChanged = e.NewValue as IEnumerable as INotifyCollectionChanged;
            if (newValueINotifyCollectionChanged != null)
            {
                newValueINotifyCollectionChanged.CollectionChanged += controller.BarLinesCollectionChanged;
            }

            controller.OnBarLinesChanged(oldValue, newValue);
        }

        private void BarLinesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Heights are updated by index, so this runs only while the collection and the bars
            // have the same count; adding or removing an item changes the count, and no bar is
            // added, removed or resized.
            if (BarLines.Count() == BarStackPanel.Children.Count)
            {
                for (int i = 0; i < BarStackPanel.Children.Count; i++)
                {
                    var customBar = BarStackPanel.Children[i] as CustomBar;
                    CalculateChangeableValues(customBar, BarLines.ElementAt(i).BarValue);
                }
                DrawAnimation();
            }
        }

        /// <summary>
        /// Requests a re-render only; CustomBar children are created only in UserControl_Loaded, so
        /// the number of bars does not follow a newly assigned collection here.
        /// </summary>
        protected virtual void OnBarLinesChanged(IEnumerable<CustomBarLine> oldBarLines, IEnumerable<CustomBarLine> newBarLines)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Copied into BarTextBlock once, on load; the property has no change callback, so later
        /// values are not shown.
        /// </summary>
        public String BarText
        {
            get { return (string)GetValue(BarTextProperty); }
            set { SetValue(BarTextProperty, value); }
        }

        public double StandardValue
        {
            get { return (double)GetValue(StandardValueProperty); }
            set { SetValue(StandardValueProperty, value); }
        }

        public bool IsShowStandardRange
        {
            get { return (bool)GetValue(IsShowStandardRangeProperty); }
            set { SetValue(IsShowStandardRangeProperty, value); }
        }

        public bool IsShowGradationText
        {
            get { return (bool)GetValue(IsShowGradationTextProperty); }
            set { SetValue(IsShowGradationTextProperty, value); }
        }

        public Boundary Boundary
        {
            get { return (Boundary)GetValue(BoundaryProperty); }
            set { SetValue(BoundaryProperty, value); }
        }

        public Color BarColor
        {
            get { return (Color)GetValue(BarColorProperty); }
            set { SetValue(BarColorProperty, value); }
        }

        private void DrawAnimation()
        {

        }

        #region Events

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Row heights are only valid after layout, which is why they are read here and not in
            // the constructor.
            _rowHeight = ChartView.RowDefinitions[1].ActualHeight;
            _rowLimitHeight = ChartView.ActualHeight - _rowHeight * 2;
            BarTextBlock.Text = BarText;

            // The mark is only made visible here, never hidden, so IsShowStandardRange is
            // effectively read once at load.
            if (IsShowStandardRange)
            {
                StandardRangeMark.Visibility = Visibility.Visible;
            }
            // Clearing first keeps a repeated Loaded event from stacking a second set of bars on
            // top of the first.
            BarStackPanel.Children.Clear();
            if (BarLines != null)
            {
                foreach (CustomBarLine customBarLine in BarLines)
                {
                    AddCustomBar(customBarLine.BarValue, customBarLine.BarColor);
                }
            }
            else
            {
                AddCustomBar(BarValue, BarColor);
            }

        }

        /// <summary>
        /// Creates one bar with a zero margin, sizes it, and adds it to the panel. The zero bottom
        /// margin matters because CalculateChangeableValues places the tooltip above
        /// Bar.Margin.Bottom plus the bar height.
        /// </summary>
        private void AddCustomBar(double barValue, Color barColor)
        {
            var customBar = new CustomBar
            {
                Bar = { Margin = new Thickness(0, 0, 0, 0), Fill = new SolidColorBrush(barColor) }
            };
            CalculateChangeableValues(customBar, barValue);
            BarStackPanel.Children.Add(customBar);
        }

        /// <summary>
        /// Maps a value to a height across five bands, each a whole number of rows tall, and then
        /// clamps the result. With a row height of 40: value 3 gives 3*40/4 = 30; 6 gives 40 +
        /// 2*40/4 = 60; 10 gives 80 + 2*40/2 = 120; 12 gives 120 + 2*40/5 = 136. A negative value
        /// gives a height of 0.
        /// </summary>
        private void CalculateChangeableValues(CustomBar customBar, double barValue)
        {
            if (barValue < 0)
            {
                customBar.Bar.Height = 0;
            }
            else if (barValue < 5)
            {
                customBar.Bar.Height = barValue * _rowHeight / 4;
            }
            else if (barValue < 9)
            {
                customBar.Bar.Height = _rowHeight + (barValue - 4) * _rowHeight / 4;
            }
            else if (barValue < 11)
            {
                customBar.Bar.Height = _rowHeight * 2 + (barValue - 8) * _rowHeight / 2;
            }
            else if (barValue < 16)
            {
                customBar.Bar.Height = _rowHeight * 3 + (barValue - 10) * _rowHeight / 5;
            }
            else
            {
                // From 16 upward the band is scaled by the height of row 0 instead of _rowHeight;
                // e.g. value 20 with a row height of 40 gives 160 plus the full height of row 0.
                customBar.Bar.Height = _rowHeight * 4 + (barValue - 15) * ChartView.RowDefinitions[0].ActualHeight / 5;
            }

            // Keeps large values from drawing past the chart, e.g. a computed 300 is cut to a
            // limit of 220.
            if (customBar.Bar.Height > _rowLimitHeight)
            {
                customBar.Bar.Height = _rowLimitHeight;
            }

            // Raises the tooltip to sit just above the top of the bar, e.g. a bar height of 60
            // gives a bottom margin of 0 + 60 + 4 = 64.
            var tooltipMarginBottom = customBar.Bar.Margin.Bottom + customBar.Bar.Height +
                                      _tooltipMarginBottom;
            customBar.BarToolTipGrid.Margin = new Thickness(0, 0, 0, tooltipMarginBottom);
            // The tooltip shows the raw value, not the clamped height, so values above the top of
            // the scale are still readable.
            customBar.BarToolTipTextBlock.Text = barValue.ToString();
        }

        private void BarGrid_Loaded(object sender, RoutedEventArgs e)
        {
            DrawAnimation();
        }
        #endregion
    }
}
