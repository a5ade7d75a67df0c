/*
 * Serial error codes where zero means no error and a second group starts at 100.
 */
namespace Braledor.Io
{
    public enum SerialErrorType
    {
        ErrorNone = 0,
        ErrorOpenException,
        ErrorCloseException,
        ErrorReadException,
        ErrorWriteException,
        ErrorSendDataNull,
        ErrorReceiveDataBcc,

        /// <summary>
        /// Explicit 100 separates this group, so ErrorUnknown comes out as 105.
        /// </summary>
        ErrorFrame = 100,
        ErrorOverRun,
        ErrorRxover,
        ErrorRxparity,
        ErrorTxfull,

        ErrorUnknown
    }
}
