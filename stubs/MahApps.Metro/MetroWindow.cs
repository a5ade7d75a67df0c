// Stand-in for MahApps.Metro MetroWindow and WindowCommands: a window that shows its RightWindowCommands in a
// strip above its content. ShowTitleBar = false takes the window's title bar away (with its caption buttons,
// so ShowCloseButton = false holds then too); the program's such windows carry their own close buttons.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty RightWindowCommandsProperty = DependencyProperty.Register(
            nameof(RightWindowCommands), typeof(WindowCommands), typeof(MetroWindow));

        public static readonly DependencyProperty ShowTitleBarProperty = DependencyProperty.Register(
            nameof(ShowTitleBar), typeof(bool), typeof(MetroWindow),
            new PropertyMetadata(true, (d, e) => ((Window)d).WindowStyle = (bool)e.NewValue ? WindowStyle.SingleBorderWindow : WindowStyle.None));

        public static readonly DependencyProperty ShowCloseButtonProperty = DependencyProperty.Register(
            nameof(ShowCloseButton), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        static MetroWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MetroWindow), new FrameworkPropertyMetadata(typeof(MetroWindow)));
        }

        public WindowCommands RightWindowCommands
        {
            get { return (WindowCommands)GetValue(RightWindowCommandsProperty); }
            set { SetValue(RightWindowCommandsProperty, value); }
        }

        public bool ShowTitleBar
        {
            get { return (bool)GetValue(ShowTitleBarProperty); }
            set { SetValue(ShowTitleBarProperty, value); }
        }

        public bool ShowCloseButton
        {
            get { return (bool)GetValue(ShowCloseButtonProperty); }
            set { SetValue(ShowCloseButtonProperty, value); }
        }
    }

    /// <summary>Buttons in a row, for the window's title strip.</summary>
    public class WindowCommands : ItemsControl
    {
        static WindowCommands()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WindowCommands), new FrameworkPropertyMetadata(typeof(WindowCommands)));
        }
    }
}
