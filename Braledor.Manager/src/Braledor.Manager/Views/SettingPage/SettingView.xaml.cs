/*
 * The settings screen: a list box of SettingsItem entries, each pairing a page control with a
 * localized name. ConfigurationListItem builds every page once when the screen is created and
 * keeps the device manager page in a public property. The version entry gets notification images
 * when the main window reports an update.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Home;
using Braledor.Api.Model;

namespace Braledor.Manager.Views.SettingPage
{
    /// <summary>
    /// SettingView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingView
    {
        public SettingDeviceManagerView SettingDeviceManagerView { get; set; }


        public SettingView()
        {
            InitializeComponent();
            ItemListBox.ItemsSource = ConfigurationListItem();
            ItemListBox.SelectionChanged += (sender, args) =>
            {
                if (!(sender is ListBox listBox)) return;
                var item =listBox.SelectedItem as SettingsItem;
                if (item == null) return;
            };
        }

        /// <summary>
        /// Does nothing when the control is not hosted in a BraledorWindow.
        /// </summary>
        private void HomeButtonOnClick(object sender, RoutedEventArgs e)
        {
            (Window.GetWindow(this) as BraledorWindow)?.ShowHomeView();
        }
       
        private IEnumerable<SettingsItem> ConfigurationListItem()
        {
            // The main window must be a BraledorWindow; otherwise the cast gives null and reading
            // UpdateNotiVisible throws.
            var isNewSoftwareVersion = (Application.Current.MainWindow as BraledorWindow).UpdateNotiVisible;
            // Built before the list so the same instance is both listed and reachable through the
            // property.
            SettingDeviceManagerView = new SettingDeviceManagerView();
            // Creating SettingVersionView here starts its version request as soon as the settings
            // screen is built; the four notification images on its entry come from one flag and
            // stay null when no update is flagged.
            var configurationListItem = new List<SettingsItem>
            {
                new SettingsItem { Content = new SettingGeneralView(), Name = Properties.Resources.Common},
                new SettingsItem { Content = SettingDeviceManagerView, Name = Properties.Resources.SettingsContentDevice},
                new SettingsItem { Content = new SettingDataManagerView(), Name = Properties.Resources.DataManagement},
                new SettingsItem
                {
                    Content = new SettingVersionView(),
                    Name = Properties.Resources.SettingsContentVersion,

                    NormalNotiImage = isNewSoftwareVersion ? new Uri("pack://application:,,,/Resources/list_noti_n.png") : null,
                    OverNotiImage = isNewSoftwareVersion ? new Uri("pack://application:,,,/Resources/list_noti_o.png") : null,
                    PressedNotiImage = isNewSoftwareVersion ? new Uri("pack://application:,,,/Resources/list_noti_p.png") : null,
                    SelectedNotiImage = isNewSoftwareVersion ? new Uri("pack://application:,,,/Resources/list_noti_s.png") : null,
                },
                new SettingsItem { Content = new SettingTermsOfService(), Name = Properties.Resources.TermsOfService},
                new SettingsItem { Content = new SettingHelperView(), Name = Properties.Resources.SettingsContentHelp}
            };

            return configurationListItem;
        }
    }
}
