/*
 * Device states numbered from zero, so StateOnReady is the default value.
 */
namespace Braledor.Io
{
    public enum DeviceOnState
    {
        StateOnReady = 0,
        StateOnMeasuringWeight,
        StateOnInputMemberInformation,
        StateOnMeasuringBodyComposition,
        StateOnPrinting,
        StateOnCompleteDisplay,
        StateOnMeasureNoResult,
        StateOnSetting,
        StateGravityCalibration, // 중력가속도 ( V1.8 )
        /// <summary>
        /// Value nine; adding a member above it renumbers it.
        /// </summary>
        StateOnUnknown
    }
}
