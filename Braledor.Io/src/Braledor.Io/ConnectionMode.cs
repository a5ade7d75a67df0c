/*
 * Two modes; DataTransmitReceive equals zero, so it is the default.
 */
namespace Braledor.Io
{
    public enum ConnectionMode
    {
        DataTransmitReceive = 0,
        BluetoothATCommandReady
    }
}
