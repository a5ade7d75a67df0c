/*
 * Draws a vertical bar chart for one value or for a set of bar lines, mapping each bar's value
 * piecewise onto equal-height grid rows split at Boundary.Min, Boundary.Low, Boundary.Top and the
 * fixed values 150 and 200. When the control loads, it reads the row height and height cap from
 * the laid-out ChartView, sets the label and standard-range mark, and builds one CustomBar per
 * BarLines item, or a single bar from BarValue and BarColor when BarLines is null. Later changes
 * to BarValue or to an observable BarLines collection only recompute bars already built, and every
 * height, label and tooltip position comes from CalculateChangeableValues.
 */
using Braledor.Api.Model;
using Braledor.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// Interaction logic for VisceralFatGraph.xaml
    /// </summary>
    public partial class VisceralFatGraph : UserControl
    {
        #region Bar properties
        public static readonly DependencyProperty BarValueProperty =
            DependencyProperty.Register("BarValue", typeof(double), typeof(VisceralFatGraph), new PropertyMetadata(OnBarValueChanged));

        public double BarValue
        {
            get { return (double)GetValue(BarValueProperty); }
            set { SetValue(BarValueProperty, value); }
        }

        /// <summary>
        /// BarValueが変更された際のイベントハンドラ
        /// </summary>
        private static void OnBarValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var graph = (VisceralFatGraph)d;
            var oldValue = (double)e.OldValue;
            // Forwards to the overridable instance method; the new value is read back from the
            // property, which already holds it when this callback runs.
            var newValue = graph.BarValue;
            graph.OnBarValueChanged(oldValue, newValue);
        }

        /// <summary>
        /// BarValueが変更された際の処理
        /// </summary>
        /// <param name="oldValue">元BarValue</param>
        /// <param name="newValue">新BarValue</param>
        protected virtual void OnBarValueChanged(double oldValue, double newValue)
        {
            // Before Loaded there are no bars and the row sizes are still zero, so the change is
            // dropped here and Loaded later draws the current BarValue. Only the first bar is
            // recomputed: that is the single bar built when BarLines is null, and with several bar
            // lines BarValue affects the first one only.
            if (IsLoaded)
            {
                var bar = BarStackPanel.Children[0] as CustomBar;
                CalculateChangeableValues(bar, newValue);
                DrawAnimation();
            }
        }

        public static readonly DependencyProperty BarLinesProperty =
            DependencyProperty.Register("BarLines", typeof(IEnumerable<CustomBarLine>), typeof(VisceralFatGraph), new FrameworkPropertyMetadata(null, OnBarLinesChanged));

        public IEnumerable<CustomBarLine> BarLines
        {
            get { return (IEnumerable<CustomBarLine>)GetValue(BarLinesProperty); }
            set { SetValue(BarLinesProperty, value); }
        }

        /// <summary>
        /// BarLinesが変更された際のイベントハンドラ
        /// </summary>
        private static void OnBarLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var graph = (VisceralFatGraph)d;
            var oldValue = (IEnumerable<CustomBarLine>)e.OldValue;
            var newValue = graph.BarLines;
            // Moves the CollectionChanged subscription from the old collection to the new one, so
            // edits to a replaced collection no longer reach this control. A collection without
            // INotifyCollectionChanged is still accepted, but its later edits are not seen.
            var oldValueINotifyCollectionChange = (e.OldValue as IEnumerable) as INotifyCollectionChanged;
            if (oldValueINotifyCollectionChange != null)
            {
                oldValueINotifyCollectionChange.CollectionChanged -= graph.BarLinesCollectionChanged;
            }

            var newValueINotifyCollectionChange = (e.NewValue as IEnumerable) as INotifyCollectionChanged;
            if (newValueINotifyCollectionChange != null)
            {
                newValueINotifyCollectionChange.CollectionChanged += graph.BarLinesCollectionChanged;
            }
            graph.OnBarLinesChanged(oldValue, newValue);
        }

        /// <summary>
        /// BarLinesが変更された際のイベントハンドラ
        /// </summary>
        private void BarLinesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Recomputes only when the collection holds exactly as many items as there are bars,
            // because no bars are added or removed here; after an add or remove the counts differ
            // and every bar keeps its old height until Loaded rebuilds them. Items are matched to
            // bars by index, and ElementAt walks BarLines again for each one.
            if (BarLines.Count() == BarStackPanel.Children.Count)
            {
                for (var i = 0; i < BarStackPanel.Children.Count; i++)
                {
                    var bar = BarStackPanel.Children[i] as CustomBar;
                    CalculateChangeableValues(bar, BarLines.ElementAt(i).BarValue);
                }

                DrawAnimation();
            }
        }

        /// <summary>
        /// BarLinesが変更された際の処理
        /// </summary>
        /// <param name="oldBarLines">元BarLines</param>
        /// <param name="newBarLines">新BarLines</param>
        protected virtual void OnBarLinesChanged(IEnumerable<CustomBarLine> oldBarLines, IEnumerable<CustomBarLine> newBarLines)
        {
            // Only schedules a re-render; bars are not rebuilt for a replacement collection, so
            // its values reach the bars through a later CollectionChanged with a matching count or
            // through Loaded.
            InvalidateVisual();
        }

        public static readonly DependencyProperty BarTextProperty =
            DependencyProperty.Register("BarText", typeof(string), typeof(VisceralFatGraph), new PropertyMetadata(null));

        /// <summary>
        /// BarTextプロパティ
        /// </summary>
        public string BarText
        {
            get { return (string)GetValue(BarTextProperty); }
            set { SetValue(BarTextProperty, value); }
        }
        #endregion Bar properties

        #region StandardRange properties

        public static readonly DependencyProperty StandardValueProperty =
            DependencyProperty.Register("StandardValue", typeof(double), typeof(VisceralFatGraph), new PropertyMetadata(0.0));

        /// <summary>
        /// StandardValueプロパティ
        /// </summary>
        public double StandardValue
        {
            get { return (double)GetValue(StandardValueProperty); }
            set { SetValue(StandardValueProperty, value); }
        }

        public static readonly DependencyProperty IsShowStandardRangeProperty =
            DependencyProperty.Register("IsShowStandardRange", typeof(bool), typeof(VisceralFatGraph), new PropertyMetadata(false));

        /// <summary>
        /// IsShowStandardRangeプロパティ
        /// </summary>
        public bool IsShowStandardRange
        {
            get { return (bool)GetValue(IsShowStandardRangeProperty); }
            set { SetValue(IsShowStandardRangeProperty, value); }
        }

        public static readonly DependencyProperty IsShowGradationTextProperty =
            DependencyProperty.Register("IsShowGradationText", typeof(bool), typeof(VisceralFatGraph), new PropertyMetadata(true));

        /// <summary>
        /// IsShowGradationTextプロパティ
        /// </summary>
        public bool IsShowGradationText
        {
            get { return (bool)GetValue(IsShowGradationTextProperty); }
            set { SetValue(IsShowGradationTextProperty, value); }
        }

        public static readonly DependencyProperty BoundaryProperty =
            DependencyProperty.Register("Boundary", typeof(Boundary), typeof(VisceralFatGraph), new PropertyMetadata(null));

        /// <summary>
        /// Boundaryプロパティ
        /// </summary>
        public Boundary Boundary
        {
            get { return (Boundary)GetValue(BoundaryProperty); }
            set { SetValue(BoundaryProperty, value); }
        }


        #endregion StandardRange properties

        public static readonly DependencyProperty BarColorProperty =
           DependencyProperty.Register("BarColor", typeof(Color), typeof(VisceralFatGraph), new PropertyMetadata(Color.FromRgb(152, 100, 224)));

        /// <summary>
        /// BarColorプロパティ
        /// </summary>
        public Color BarColor
        {
            get { return (Color)GetValue(BarColorProperty); }
            set { SetValue(BarColorProperty, value); }
        }

        private void DrawAnimation()
        {
          
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public VisceralFatGraph()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gap in pixels left between the top of a bar and its tooltip.
        /// </summary>
        private double _tooltipMarginBottom = 4;
        /// <summary>
        /// Height of one grid row, read from row 1 on Loaded; every value band in the height
        /// mapping spans one such row. It stays zero until Loaded.
        /// </summary>
        private double _rowHeight;
        /// <summary>
        /// Tallest height any bar may take: the chart height minus two rows.
        /// </summary>
        private double _rowLimitHeight;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Actual sizes exist only after layout, hence reading them here instead of in the
            // constructor. Example: a 300-pixel chart whose row 1 is 40 pixels tall gives a cap of
            // 300 - 80 = 220.
            _rowHeight = ChartView.RowDefinitions[1].ActualHeight;
            _rowLimitHeight = ChartView.ActualHeight - (_rowHeight * 2);

            BarTextBlock.Text = BarText;
            if (IsShowStandardRange)
            {
                StandardRangeMark.Visibility = Visibility.Visible;
            }
            // Clearing first stops a repeated Loaded, such as after the control is put back into
            // the visual tree, from stacking a second set of bars.
            BarStackPanel.Children.Clear();
            if (BarLines != null)
            {
                foreach (var barLine in BarLines)
                {
                    AddCustomBar(barLine.BarValue, barLine.BarColor);
                }
            }
            else
            {
                AddCustomBar(BarValue, BarColor);
            }
        }

        /// <summary>
        /// BarLineを新規追加
        /// </summary>
        /// <param name="barValue">棒の値</param>
        /// <param name="barColor">棒の色</param>
        private void AddCustomBar(double barValue, Color barColor)
        {
            var bar = new CustomBar
            {
                Bar =
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Fill = new SolidColorBrush(barColor)
                }
            };
            // The height is set before the bar joins the panel, so it is added already sized.
            CalculateChangeableValues(bar, barValue);
            BarStackPanel.Children.Add(bar);
        }

        /// <summary>
        /// CustomBarのが変更される際の処理を記述します
        /// </summary>
        /// <param name="customBar">target bar model</param>
        /// <param name="barValue">barValue value</param>
        private void CalculateChangeableValues(CustomBar customBar, double barValue)
        {
            try
            {
                // With no Boundary there are no band limits, so nothing changes: the bar keeps its
                // current height and the labels and tooltip keep their previous contents.
                if (Boundary == null) return;
                // 棒バーの高さを計算
                if (barValue <= 0)
                {
                    // Zero and negative values draw no bar.
                    customBar.Bar.Height = 0; 

                }
                else if (barValue < (double)Boundary.Min)
                {
                    // Below Min the value fills row 0 in proportion. Example: rowHeight 30 and Min
                    // 10 give a value of 5 a height of 5 * 30 / 10 - 1 = 14.
                    customBar.Bar.Height = barValue*_rowHeight/(double)Boundary.Min - 1;
                }
                else if (barValue < (double)Boundary.Low)
                {
                    // Each later band starts one row higher and spreads its value range over one
                    // row, measured from one unit below the band's lower limit. Example: rowHeight
                    // 30, Min 10, Low 20 and a value of 15 give 30 + (15 - 9) * 30 / 10 = 48; a
                    // value of exactly 10 gives 33 instead of 30.
                    customBar.Bar.Height = _rowHeight + ((barValue - ((double)Boundary.Min - 1))*_rowHeight)/((double)Boundary.Low - (double)Boundary.Min);
                }
                else if (barValue < (double)Boundary.Top)
                {
                    customBar.Bar.Height = _rowHeight*2 + ((barValue - ((double)Boundary.Low - 1))*_rowHeight)/((double)Boundary.Top - (double)Boundary.Low);
                }
                else if (barValue < 150)
                {
                    // Past Top the upper band limits come from the fixed values 150 and then 200
                    // rather than from Boundary.
                    customBar.Bar.Height = _rowHeight*3 + ((barValue - ((double)Boundary.Top - 1))*_rowHeight)/(150 - (double)Boundary.Top);
                }
                else if (barValue < 200)
                {
                    customBar.Bar.Height = _rowHeight*4 + ((barValue - (150 - 1))*_rowHeight)/50;
                }
                else
                {
                    // Values of 200 or more pin the bar at the cap.
                    customBar.Bar.Height = _rowLimitHeight;
                }

                // 棒の高さが範囲を超えた場合はバー全体の高さがオーバーする場合
                if (customBar.Bar.Height > _rowLimitHeight)
                {
                    // Whether a band's result exceeds the cap depends on how many rows ChartView
                    // has, so the result is limited here.
                    customBar.Bar.Height = _rowLimitHeight;
                }

                // Boundary labels are rewritten with no decimals on each call, though their text
                // does not depend on the bar being computed.
                BoundaryLow.Text = Boundary.Low.ToString("F0");
                BoundaryTop.Text = Boundary.Top.ToString("F0");
                // Places the tooltip just above the bar's top: with a zero bottom margin and a
                // height of 48, its bottom margin becomes 48 + 4 = 52.
                var tooltipMarginBottom = customBar.Bar.Margin.Bottom + customBar.Bar.Height + _tooltipMarginBottom;
                customBar.BarToolTipGrid.Margin = new Thickness(0, 0, 0, tooltipMarginBottom);
                // Uses default number formatting, unlike the whole-number boundary labels.
                customBar.BarToolTipTextBlock.Text = barValue.ToString();
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so assignments made before the failure
                // stay in place and the caller carries on as if the update succeeded.
                Io.Logger.Instance.WriteLogInfo("CalculateChangeableValues", ex.ToString());
            }
        }

        private void BarGrid_Loaded(object sender, RoutedEventArgs e)
        {
            DrawAnimation();
        }
    }
}
