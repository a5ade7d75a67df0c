/*
 * Draws a vertical bar chart for one value or for a set of bar lines, mapping each bar's value
 * piecewise onto equal-height grid rows split at Boundary.Min, Low, Top and Max, with values
 * beyond Max growing by a fraction of row 0's height until a cap. CommaFormat chooses two or three
 * decimal places for the boundary labels and tooltips and also sets the small offset used inside
 * the height formula. Loaded reads the row sizes from ChartView and builds the bars from BarLines
 * or from BarValue and BarColor; later changes to BarValue, CommaFormat or an observable BarLines
 * collection recompute those existing bars through CalculateChangeableValues.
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
    /// Interaction logic for VisceralFatWhrGraph.xaml
    /// </summary>
    public partial class VisceralFatWhrGraph : UserControl
    {
        /// <summary>
        /// Registered without a default value, so CommaFormat starts at 0. Only the value 2 selects
        /// two decimals; 0 and every other value select three.
        /// </summary>
        public static readonly DependencyProperty CommaFormatProperty =
           DependencyProperty.Register("CommaFormat", typeof(int), typeof(VisceralFatWhrGraph), new PropertyMetadata(OnBarCommaChanged));

        public int CommaFormat
        {
            get { return (int)GetValue(CommaFormatProperty); }
            set { SetValue(CommaFormatProperty, value); }
        }

        #region Bar properties
        public static readonly DependencyProperty BarValueProperty =
            DependencyProperty.Register("BarValue", typeof(double), typeof(VisceralFatWhrGraph), new PropertyMetadata(OnBarValueChanged));

        public double BarValue
        {
            get { return (double)GetValue(BarValueProperty); }
            set { SetValue(BarValueProperty, value); }
        }

        /// <summary>
        /// Commaフォーマットが変更された際のイベントハンドラ
        /// </summary>
        private static void OnBarCommaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var graph = (VisceralFatWhrGraph)d;
            // Passes 0 as the old value and the current BarValue as the new one, because a format
            // change needs the bar recomputed from its value, not from the format numbers.
            var oldValue = 0;
            var newValue = graph.BarValue;
            graph.OnBarCommaChanged(oldValue, newValue);
        }

        /// <summary>
        /// Commaフォーマットが変更された際の処理
        /// </summary>
        /// <param name="oldValue">未使用（常に0）</param>
        /// <param name="newValue">現在のBarValue</param>
        protected virtual void OnBarCommaChanged(double oldValue, double newValue)
        {
            // Ignored before Loaded, when no bars exist. Only the first bar is recomputed, so with
            // several bar lines the other tooltips keep the previous number of decimals until
            // another update reaches them; the shared boundary labels do switch.
            if (IsLoaded)
            {
                var bar = BarStackPanel.Children[0] as CustomBar;
                CalculateChangeableValues(bar, newValue);
                DrawAnimation();
            }
        }

        /// <summary>
        /// BarValueが変更された際のイベントハンドラ
        /// </summary>
        private static void OnBarValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var graph = (VisceralFatWhrGraph)d;
            var oldValue = (double)e.OldValue;
            var newValue = graph.BarValue;
            // Forwards to the overridable instance method with the value the property now holds.
            graph.OnBarValueChanged(oldValue, newValue);
        }

        /// <summary>
        /// BarValueが変更された際の処理
        /// </summary>
        /// <param name="oldValue">元BarValue</param>
        /// <param name="newValue">新BarValue</param>
        protected virtual void OnBarValueChanged(double oldValue, double newValue)
        {
            // As with a format change, nothing happens before Loaded, which draws the current
            // value itself, and only the first bar follows BarValue.
            if (IsLoaded)
            {
                var bar = BarStackPanel.Children[0] as CustomBar;
                CalculateChangeableValues(bar, newValue);
                DrawAnimation();
            }
        }

        public static readonly DependencyProperty BarLinesProperty =
            DependencyProperty.Register("BarLines", typeof(IEnumerable<CustomBarLine>), typeof(VisceralFatWhrGraph), new FrameworkPropertyMetadata(null, OnBarLinesChanged));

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
            var graph = (VisceralFatWhrGraph)d;
            var oldValue = (IEnumerable<CustomBarLine>)e.OldValue;
            var newValue = graph.BarLines;
            // Detaches from the previous collection and attaches to the new one, so only the
            // current collection's edits trigger recomputation; a plain enumerable is accepted but
            // never reports edits.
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
            // Bars are neither added nor removed here, so recomputation runs only while item and
            // bar counts agree; after an add or remove the bars keep their heights until Loaded
            // rebuilds them. Items pair with bars by index, each under the current CommaFormat.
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
            // Requests a re-render only; a replacement collection's values reach the bars through
            // a matching CollectionChanged or the next Loaded.
            InvalidateVisual();
        }

        public static readonly DependencyProperty BarTextProperty =
            DependencyProperty.Register("BarText", typeof(string), typeof(VisceralFatWhrGraph), new PropertyMetadata(null));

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
            DependencyProperty.Register("StandardValue", typeof(double), typeof(VisceralFatWhrGraph), new PropertyMetadata(0.0));

        /// <summary>
        /// StandardValueプロパティ
        /// </summary>
        public double StandardValue
        {
            get { return (double)GetValue(StandardValueProperty); }
            set { SetValue(StandardValueProperty, value); }
        }

        public static readonly DependencyProperty IsShowStandardRangeProperty =
            DependencyProperty.Register("IsShowStandardRange", typeof(bool), typeof(VisceralFatWhrGraph), new PropertyMetadata(false));

        /// <summary>
        /// IsShowStandardRangeプロパティ
        /// </summary>
        public bool IsShowStandardRange
        {
            get { return (bool)GetValue(IsShowStandardRangeProperty); }
            set { SetValue(IsShowStandardRangeProperty, value); }
        }

        public static readonly DependencyProperty IsShowGradationTextProperty =
            DependencyProperty.Register("IsShowGradationText", typeof(bool), typeof(VisceralFatWhrGraph), new PropertyMetadata(true));

        /// <summary>
        /// IsShowGradationTextプロパティ
        /// </summary>
        public bool IsShowGradationText
        {
            get { return (bool)GetValue(IsShowGradationTextProperty); }
            set { SetValue(IsShowGradationTextProperty, value); }
        }

        public static readonly DependencyProperty BoundaryProperty =
            DependencyProperty.Register("Boundary", typeof(Boundary), typeof(VisceralFatWhrGraph), new PropertyMetadata(null));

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
           DependencyProperty.Register("BarColor", typeof(Color), typeof(VisceralFatWhrGraph), new PropertyMetadata(Color.FromRgb(152, 100, 224)));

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
        public VisceralFatWhrGraph()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gap in pixels between a bar's top and its tooltip.
        /// </summary>
        private double _tooltipMarginBottom = 4;
        /// <summary>
        /// Height of one grid row, read from row 1 on Loaded and zero before it; each band below
        /// Max spans one such row.
        /// </summary>
        private double _rowHeight;
        /// <summary>
        /// Cap on any bar's height: the chart height minus two rows.
        /// </summary>
        private double _rowLimitHeight;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Row sizes are known only after layout. Example: a 300-pixel chart with 40-pixel rows
            // gives _rowHeight 40 and a cap of 220; row 0's own height is read separately for
            // values above Max.
            _rowHeight = ChartView.RowDefinitions[1].ActualHeight;
            _rowLimitHeight = ChartView.ActualHeight - (_rowHeight * 2);

            BarTextBlock.Text = BarText;
            if (IsShowStandardRange)
            {
                StandardRangeMark.Visibility = Visibility.Visible;
            }
            // Clearing first keeps a repeated Loaded from appending a second set of bars.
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
                // No Boundary means no band limits, so the bar, labels and tooltip keep whatever
                // they last showed.
                if (Boundary == null) return;
                // 棒バーの高さを計算
                var tempValue = 0.001f;
                // The offset is one step of the shown precision, 0.01 for two decimals and 0.001
                // otherwise. Each band's lower limit is lowered by it, and the first band
                // subtracts it from the height; as a float it widens to a double slightly
                // different from the decimal value, far below a pixel.
                if (CommaFormat == 2)
                {
                    tempValue = 0.01f;
                }
                else
                {
                    tempValue = 0.001f;
                }
                if (barValue <= 0)
                {
                    customBar.Bar.Height = 0; 

                }
                else if (barValue < (double)Boundary.Min)
                {
                    // Below Min the value fills row 0 proportionally. Example: rowHeight 30, Min
                    // 0.7, three decimals and a value of 0.35 give 0.35 * 30 / 0.7 - 0.001 =
                    // 14.999.
                    customBar.Bar.Height = barValue*_rowHeight/(double)Boundary.Min - tempValue;
                }
                else if (barValue < (double)Boundary.Low)
                {
                    customBar.Bar.Height = _rowHeight + ((barValue - ((double)Boundary.Min - tempValue))*_rowHeight)/((double)Boundary.Low - (double)Boundary.Min);
                }
                else if (barValue < (double)Boundary.Top)
                {
                    // Example: rowHeight 30, Low 0.8, Top 0.9, three decimals and a value of 0.85
                    // give 60 + (0.85 - 0.799) * 30 / 0.1 = 75.3; the offset lifts a value at the
                    // lower limit by 0.3 pixels here.
                    customBar.Bar.Height = _rowHeight*2 + ((barValue - ((double)Boundary.Low - tempValue))*_rowHeight)/((double)Boundary.Top - (double)Boundary.Low);
                }
                else if (barValue < (double)Boundary.Max)
                {
                    // Between Top and Max the band again spans one row, so Max takes the place of
                    // the fixed limits a plain scale would need.
                    customBar.Bar.Height = _rowHeight*3 + ((barValue - ((double)Boundary.Top - tempValue))*_rowHeight)/((double)Boundary.Max - (double)Boundary.Top);
                }
                else
                {
                    // Past Max there is no upper limit: height grows by a fifth of row 0's height
                    // per unit above Max minus the offset, and only the cap below stops it.
                    // Example: Max 1.0, row 0 of 50 pixels, rowHeight 30, three decimals and a
                    // value of 1.2 give 120 + (1.2 - 0.999) * 50 / 5 = 122.01.
                    customBar.Bar.Height = _rowHeight*4 + ((barValue - ((double)Boundary.Max - tempValue))* ChartView.RowDefinitions[0].ActualHeight / 5);
                }

                // 棒の高さが範囲を超えた場合はバー全体の高さがオーバーする場合
                if (customBar.Bar.Height > _rowLimitHeight)
                {
                    // The cap is what bounds the open-ended band above Max.
                    customBar.Bar.Height = _rowLimitHeight;
                }

                // Labels and tooltip share the precision chosen by CommaFormat, always two or
                // three fixed decimals.
                if (CommaFormat == 2)
                {
                    BoundaryLow.Text = Boundary.Low.ToString("F2");
                    BoundaryTop.Text = Boundary.Top.ToString("F2");
                    customBar.BarToolTipTextBlock.Text = barValue.ToString("F2");
                }
                else
                {
                    BoundaryLow.Text = Boundary.Low.ToString("F3");
                    BoundaryTop.Text = Boundary.Top.ToString("F3");
                    customBar.BarToolTipTextBlock.Text = barValue.ToString("F3");
                }
                // Computed after the clamp, so a capped bar's tooltip sits 4 pixels above the cap
                // rather than above the unclamped height.
                var tooltipMarginBottom = customBar.Bar.Margin.Bottom + customBar.Bar.Height + _tooltipMarginBottom;
                customBar.BarToolTipGrid.Margin = new Thickness(0, 0, 0, tooltipMarginBottom);
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed; assignments made before it stay in place
                // and the caller continues unaware.
                Io.Logger.Instance.WriteLogInfo("CalculateChangeableValues", ex.ToString());
            }
        }

        private void BarGrid_Loaded(object sender, RoutedEventArgs e)
        {
            DrawAnimation();
        }
    }
}
