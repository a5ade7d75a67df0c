/*
 * Plain holder for one Bluetooth device's address and display name.
 */
namespace Braledor.Io
{
    public class BluetoothInfo
    {
        public string DeviceAddress
        {
            get;
            set;
        }

        public string DeviceName
        {
            get;
            set;
        }
    }
}
