/*
 * Transmit states numbered from zero in declaration order, covering member information, measure
 * data, and time and serial number writes.
 */
namespace Braledor.Io
{
    public enum TransmitState
    {
        StateTransmitMemberInformation = 0,
        StateTransmitPreviousMemberInformation,
        StateTransmitPreviousMemberInformationKid,
        StateTransmitMemberInformationCompleted,
        StateTransmitMemberInformationFailed,
        StateTransmitReceivedMeasureData,
        StateTransmitReceivedMeasureEmptyData,

        /// <summary>
        /// Continues at seven; the blank line above does not reset numbering.
        /// </summary>
        StateTransmitTimeWriteCompleted,
        StateTransmitTimeWriteFailed,
        StateTransmitSerialNumberWriteCompleted,
        StateTransmitSerialNumberWriteFailed,
        StateTransmitMemberPersonOnEquipmentFailed,
        StateTransmitUnknown,
        /// <summary>
        /// Value thirteen, placed after StateTransmitUnknown rather than before it.
        /// </summary>
        DataReceiveFailed
    }
}
