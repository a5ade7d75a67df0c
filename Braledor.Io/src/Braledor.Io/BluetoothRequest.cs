/*
 * Enumerates request kinds, numbered from zero in declaration order.
 */
namespace Braledor.Io
{
    public enum BluetoothRequest
    {
        RequestCheckDevice = 0,
        RequestScanDevice,
        RequestConnectDevice,
        RequestBypassState,
        RequestInitialize        
    }
}
