namespace Braledor.Manager.Views.Popup.Measurement
{
    /// <summary>
    /// 측정 모드 enum
    /// </summary>
    public enum MeasureMode
    {
        /// <summary>
        /// MeasureReady is the first member, so it has the value 0 and is the default of this enum.
        /// </summary>
        MeasureReady,
        Measuring,
        MeasureFail,
        MeasureCompleted,
        /// <summary>
        /// None is an alias with the same value as MeasureReady, so the two compare equal and a
        /// switch cannot tell them apart.
        /// </summary>
        None = MeasureReady,   // 아직 측정 전 (HomeProcess.ThirdButton_Click)
    }
}
