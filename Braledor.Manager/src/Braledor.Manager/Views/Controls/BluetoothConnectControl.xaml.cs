/*
 * Lists Bluetooth devices found by the app's SerialManager scan and lets the user pick one and
 * connect. On success it stores the device's address and name, and the external Bluetooth
 * connection kind, in the settings. _devices backs the list control: a scan replaces its contents,
 * and SetConnectedDevice adds or selects a single entry. The scan and connect callbacks are
 * marshalled with Dispatcher.Invoke before they touch the collection, the settings or the dialog.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Popup.Alert;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.Controls
{
    /// <summary>
    /// 블루투스 장비 연결 목록 (외부 블루투스 어댑터로 찾은 장비, 연결하면 설정에 저장).
    /// </summary>
    public partial class BluetoothConnectControl : UserControl
    {
        /// <summary>
        /// Set as ItemsSource in the constructor, so it is changed in place rather than replaced.
        /// </summary>
        private readonly ObservableCollection<BluetoothInfo> _devices = new ObservableCollection<BluetoothInfo>();

        public DialogHost ParentDialogHost { get; set; }

        public string ParentDialogIdentifier { get; set; }

        public BluetoothConnectControl()
        {
            InitializeComponent();
            BluetoothDevices.ItemsSource = _devices;
        }

        /// <summary>
        /// 연결된 장비를 목록에서 선택해 보인다
        /// </summary>
        public void SetConnectedDevice(string address, string name)
        {
            // Matches by address only; a device already listed keeps its stored name even if the
            // name passed in differs.
            BluetoothInfo device = _devices.FirstOrDefault(d => d.DeviceAddress == address);
            if (device == null)
            {
                device = new BluetoothInfo { DeviceAddress = address, DeviceName = name };
                _devices.Add(device);
            }
            BluetoothDevices.SelectedItem = device;
        }

        private void ScanButton_OnClick(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SerialManager.ScanBluetoothExternalAsync((isScanned, bluetoothInfos) => Dispatcher.Invoke(() =>
            {
                // Clears and refills the same collection, so the list control stays bound to it;
                // the list passed to the callback is shown whatever isScanned says.
                _devices.Clear();
                foreach (BluetoothInfo info in bluetoothInfos)
                {
                    _devices.Add(info);
                }
            }));
        }

        private void ConnectButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Without a selected BluetoothInfo nothing is sent.
            if (!(BluetoothDevices.SelectedItem is BluetoothInfo device))
            {
                return;
            }

            ((App)Application.Current).SerialManager.ConnectBluetoothExternalAsync(device.DeviceAddress, isConnected => Dispatcher.Invoke(async () =>
            {
                if (isConnected)
                {
                    Settings.Default.BluetoothAddress = device.DeviceAddress;
                    Settings.Default.BluetoothName = device.DeviceName;
                    Settings.Default.ConnectionDevice = (int)ConnectionDevice.BluetoothExternal;
                    Settings.Default.Save();
                }

                // When the parent dialog host is already open the result alert is skipped, but the
                // settings above are still saved.
                if (ParentDialogHost != null && ParentDialogHost.IsOpen)
                {
                    return;
                }

                var alert = new Alert(Properties.Resources.Bluetooth, isConnected ? Properties.Resources.BluetoothConnection : Properties.Resources.BluetoothConnectionFail);
                alert.ButtonOkEnable(true);
                // The alert opens in the dialog host named by ParentDialogIdentifier and is
                // awaited until closed.
                await DialogHost.Show(alert, ParentDialogIdentifier);
            }));
        }
    }
}
