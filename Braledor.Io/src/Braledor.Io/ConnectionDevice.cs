/*
 * Lists three connection device kinds, numbered zero through two.
 */
namespace Braledor.Io
{
    public enum ConnectionDevice
    {
        USBSerial = 0,
        BluetoothInternal,
        BluetoothExternal
    }
}
