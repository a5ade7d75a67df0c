/*
 * Shows the device the app is connected to on the settings page. It reads the app's SerialManager
 * when the view is built, then on each of three one-second timer ticks. While connected, the saved
 * ConnectionDevice setting picks the display: for USB serial, the device version appears as the
 * only list entry; otherwise the saved Bluetooth address and name go to the Bluetooth control.
 * Every update ends by refreshing the serial-number authentication text. Mouse-wheel events pass
 * to the outer ScrollViewer once an inner list can scroll no further.
 */
using System.Windows.Threading;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Controls;
using Braledor.Manager.Views.Home;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Braledor.Manager.Views.SettingPage {

    public partial class SettingDeviceManagerView {

        /// <summary>
        /// Bound as ItemsSource of SerialDeviceItems, so Clear and Add show in the list at once;
        /// UpdateDeviceItem leaves it with at most one entry, the device version.
        /// </summary>
        public ObservableCollection<SerialDeviceListViewModel> SerialDeviceList;
        /// <summary>
        /// Checks the connection again on later ticks, so a device that connects after the view is
        /// built still appears.
        /// </summary>
        private DispatcherTimer _checkDeviceLoadtimer;
        /// <summary>
        /// Counts timer ticks; DeviceLoadChecker stops the timer once this passes 2.
        /// </summary>
        private int nDeviceLoadCount = 0;

        public SettingDeviceManagerView() {
            this.InitializeComponent();

            SerialDeviceList = new ObservableCollection<SerialDeviceListViewModel>();

            SerialDeviceItems.ItemsSource = SerialDeviceList;

            var mainWindow = Application.Current.MainWindow as BraledorWindow;
            // The main window is cast with as and used directly, so it must be a BraledorWindow;
            // the Bluetooth control gets its RootDialogHost and the "RootDialog" identifier.
            BluetoothConnectControlView.ParentDialogHost = mainWindow.RootDialogHost;
            BluetoothConnectControlView.ParentDialogIdentifier = "RootDialog";

            _checkDeviceLoadtimer = new DispatcherTimer();
            _checkDeviceLoadtimer.Interval = TimeSpan.FromSeconds(1);
            _checkDeviceLoadtimer.Tick += DeviceLoadChecker;

            SerialManager sm = ((App)Application.Current).SerialManager;
            // First check at construction; the timer repeats the same check on its later ticks.
            if (sm != null && sm.IsConnected==true)
            {
                ConnectionDevice connectionDevice = (ConnectionDevice)Settings.Default.ConnectionDevice;

                UpdateDeviceItem(connectionDevice, sm.IsConnected);
            }

            _checkDeviceLoadtimer.Start();

            // Only when IsBraledorManagerPlus is 0 is the authentication result visible;
            // SetSerialNumberAuth clears the text in the other case.
            if (((App)Application.Current).IsBraledorManagerPlus == 0) {
                txtSerialNumberCheck.Visibility = Visibility.Visible;
            } else {
                txtSerialNumberCheck.Visibility = Visibility.Hidden;
            }

            btnForceSendStatus.Visibility = Visibility.Hidden;
        }

        private void DeviceLoadChecker(object sender, EventArgs e) {

            try {
                // Ticks count 1, 2, 3; the third stops the timer but still runs the check below,
                // so there are three timer checks after the constructor's.
                nDeviceLoadCount++;
                if(nDeviceLoadCount > 2) {
                    _checkDeviceLoadtimer.Stop();
                }

                SerialManager sm = ((App)Application.Current).SerialManager;
                if (sm != null && sm.IsConnected == true) {
                    ConnectionDevice connectionDevice = (ConnectionDevice)Settings.Default.ConnectionDevice;

                    UpdateDeviceItem(connectionDevice, sm.IsConnected);
                }
            }
            catch (Exception ex) {
                // Any exception from the check is written to the console and not rethrown, so the
                // timer keeps its normal stop rule.
                Console.Write(ex.ToString());
            }            
        }
        
        public void UpdateDeviceItem(ConnectionDevice connectionDevice, bool isConnected) {

            SerialManager sm = ((App)Application.Current).SerialManager;

            if (connectionDevice == ConnectionDevice.USBSerial) {
                // The USB branch always clears first, so a call with isConnected false empties the
                // list; the Bluetooth branch below changes nothing when not connected.
                SerialDeviceList.Clear();
                if (isConnected == true) {                    
                    SerialDeviceList.Add(new SerialDeviceListViewModel {Content = sm.DeviceVersion.ToString()});                    
                }
            } else {

                if (isConnected == true) {
                    BluetoothConnectControlView.SetConnectedDevice(Settings.Default.BluetoothAddress, Settings.Default.BluetoothName);
                }
                
            }

            // Runs for both connection types, whatever isConnected is.
            SetSerialNumberAuth();
        }

        public void SetSerialNumberAuth() {

            if (((App)Application.Current).IsBraledorManagerPlus == 0) {                

                BraledorWindowController awc = ((App)Application.Current).BraledorWindowController;

                if (awc.CheckAuthenticationKey() == true) {
                    this.txtSerialNumberCheck.Text = Properties.Resources.SerialNumberAuthSuccess;
                } else {
                    this.txtSerialNumberCheck.Text = Properties.Resources.SerialNumberAuthFailed;
                }

                // The serial number goes into the title only when sAdminModePwd equals one of
                // these two fixed strings.
                if (awc.sAdminModePwd.Equals("3478") || awc.sAdminModePwd.Equals("3875")) {                

                    try {
                        string serialNumber = ((App)Application.Current).SerialManager.SerialNumber;

                        // A 14-character "AAAAAAAABBBBCC" becomes "AAAAAAAA-BBBB": characters past
                        // the twelfth are dropped, and shorter numbers are shown unchanged.
                        if (serialNumber.Length >= 12) {
                            serialNumber = serialNumber.Substring(0, 8) + "-" + serialNumber.Substring(8, 4);
                        }

                        // A null SerialManager or serial number throws here or above, and the
                        // empty catch leaves the title as it was.
                        this.txtTitleConnect.Text = Properties.Resources.Connection + " (" + serialNumber + ")";
                    } catch {

                    }
                }
            }
            else
            {
                this.txtSerialNumberCheck.Text = string.Empty;
            }

           
        }

        /// <summary>
        /// Empties the bound list, which also clears the visible device entry.
        /// </summary>
        public void InitializeDeviceList()
        {
            this.SerialDeviceList.Clear();
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {

            ScrollViewer listView = e.Source as ScrollViewer;

            var bluetoothControl = e.Source as BluetoothConnectControl;

            if (listView != null)
            {
                // A negative Delta means scrolling down; at the bottom, or at the top when
                // scrolling up, the outer viewer moves by the wheel amount instead, e.g. Delta
                // −120 raises its offset by 120.
                if (((e.Delta < 0 && listView.VerticalOffset >= listView.ScrollableHeight) || (e.Delta > 0 && listView.VerticalOffset <= 0)))
                {
                    var scrollViewer = (ScrollViewer)sender;
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
                }
            }
            

            if (bluetoothControl != null) {
                // Uses the first ScrollViewer inside the Bluetooth device list to learn whether
                // that list is at its top or bottom.
                var scrollViewer = FindVisualChild<ScrollViewer>(bluetoothControl.BluetoothDevices);

                if ((e.Delta < 0 && scrollViewer.VerticalOffset >= scrollViewer.ScrollableHeight) || (e.Delta > 0 && scrollViewer.VerticalOffset <= 0)) {
                    var scrollV = (ScrollViewer)sender;
                    scrollV.ScrollToVerticalOffset(scrollV.VerticalOffset - e.Delta);
                }
            }

        }

        private childItem FindVisualChild<childItem>(DependencyObject obj)
         where childItem : DependencyObject {
            // Depth-first search: each child's subtree is searched fully before the next sibling,
            // the first match returns, and null means there is none.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++) {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem) {
                    return (childItem)child;
                } else {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null) {
                        return childOfChild;
                    }
                }
            }
            return null;
        }

        private void btnForceSendStatus_Click(object sender, RoutedEventArgs e) {

        }
    }
}
