/*
 * Drives a margin preview. When a slider's value changes, its handler moves the matching guide
 * line by setting that line's Margin, on one side only, to 0.7 times the slider value, and hides
 * the line when the value is zero. The constructor only sets the title font sizes and a step of 1
 * for the four sliders. The handlers share no state besides the named controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace Braledor.Manager.Views.Popup.Print
{
    public partial class UserMarginSetting : UserControl
    {
        public UserMarginSetting()
        {
            // Named controls exist only after InitializeComponent, so the settings below must
            // follow it.
            InitializeComponent();

            topTitle.FontSize = 14;
            heightTitle.FontSize = 14;
            leftTitle.FontSize = 14;
            widthTitle.FontSize = 14;

            // A SmallChange of 1 makes each arrow-key step change the margin by one unit, which
            // moves the guide line by 0.7.
            MarginTopSlider.SmallChange = 1;
            MarginBottomSlider.SmallChange = 1;
            MarginLeftSlider.SmallChange = 1;
            MarginRightSlider.SmallChange = 1;
        }

        private void MarginTopSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            // A zero value hides the line instead of drawing it at the edge; Hidden keeps the
            // line's layout space, unlike Collapsed.
            if (slider.Value == 0)
            {
                this.TopLine.Visibility = Visibility.Hidden;
            }
            else
            {
                if(slider.Value > slider.Maximum)
                {
                    slider.Value = slider.Maximum;
                }
                else if(slider.Value < slider.Minimum)
                {
                    slider.Value = slider.Minimum;
                }
                this.TopLine.Visibility   = Visibility.Visible;
                // The 0.7 factor scales the slider value into the preview: a value of 20 gives a
                // top offset of 14.
                this.TopLine.Margin = new Thickness(0, slider.Value * 0.7, 0, 0);
            }
        }

        private void MarginBottomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            if (slider.Value == 0)
            {
                this.BottomLine.Visibility = Visibility.Hidden;
            }
            else
            {
                if(slider.Value > slider.Maximum)
                {
                    slider.Value = slider.Maximum;
                }
                else if(slider.Value < slider.Minimum)
                {
                    slider.Value = slider.Minimum;
                }
                this.BottomLine.Visibility   = Visibility.Visible;
                // The bottom offset is negated, so a value of 20 sets the bottom thickness to -14,
                // unlike the positive top offset.
                this.BottomLine.Margin = new Thickness(0, 0, 0, slider.Value * 0.7 * -1);
            }
        }

        private void MarginLeftSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            if (slider.Value == 0)
            {
                this.LeftLine.Visibility = Visibility.Hidden;
            }
            else
            {
                if(slider.Value > slider.Maximum)
                {
                    slider.Value = slider.Maximum;
                }
                else if(slider.Value < slider.Minimum)
                {
                    slider.Value = slider.Minimum;
                }
                this.LeftLine.Visibility   = Visibility.Visible;
                // Left uses the same scaling as top: a value of 10 gives a left offset of 7.
                this.LeftLine.Margin = new Thickness(slider.Value * 0.7, 0, 0, 0);
            }
        }

        private void MarginRightSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            if (slider.Value == 0)
            {
                this.RightLine.Visibility = Visibility.Hidden;
            }
            else
            {
                if(slider.Value > slider.Maximum)
                {
                    slider.Value = slider.Maximum;
                }
                else if(slider.Value < slider.Minimum)
                {
                    slider.Value = slider.Minimum;
                }
                this.RightLine.Visibility   = Visibility.Visible;
                // Right mirrors bottom with a negated right thickness: a value of 10 gives -7.
                this.RightLine.Margin = new Thickness(0, 0, slider.Value * 0.7 * -1, 0);
            }
        }
    }
}
