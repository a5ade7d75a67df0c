// Stand-in for MaterialDesignThemes.Wpf PackIcon and PackIconKind: draws the Material Design icon of its Kind
// (outline data from the Material.Icons package) in its Foreground. PackIconKind holds the kinds the program uses.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Material.Icons;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Keeps one enum kind per icon the program draws, matched by name to a Material.Icons kind;
    /// whenever Kind changes, and once at construction, the control parses that kind's outline into
    /// its read-only Data geometry.
    /// </summary>
    public enum PackIconKind
    {
        AccountCircle,
        ChevronLeft,
        ChevronRight,
        Close,
        Delete,
        Download,
        FileExport,
        HelpCircleOutline,
        Logout,
        Magnify,
        Pencil,
        Play,
        Refresh,
        WindowClose,
        WindowMaximize,
        WindowMinimize,
        WindowRestore,
    }

    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(PackIconKind), typeof(PackIcon),
            new PropertyMetadata(default(PackIconKind), (d, e) => ((PackIcon)d).UpdateData()));

        private static readonly DependencyPropertyKey DataPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Data), typeof(Geometry), typeof(PackIcon), new PropertyMetadata(null));

        public static readonly DependencyProperty DataProperty = DataPropertyKey.DependencyProperty;

        static PackIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PackIcon), new FrameworkPropertyMetadata(typeof(PackIcon)));
        }

        public PackIcon()
        {
            UpdateData();
        }

        public PackIconKind Kind
        {
            get { return (PackIconKind)GetValue(KindProperty); }
            set { SetValue(KindProperty, value); }
        }

        /// <summary>The icon outline in a 24x24 box.</summary>
        public Geometry Data
        {
            get { return (Geometry)GetValue(DataProperty); }
        }

        private void UpdateData()
        {
            var kind = (MaterialIconKind)Enum.Parse(typeof(MaterialIconKind), Kind.ToString());
            SetValue(DataPropertyKey, Geometry.Parse(MaterialIconDataProvider.GetData(kind)));
        }
    }
}
