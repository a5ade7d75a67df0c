namespace Braledor.Manager.Views.Popup.Measurement
{
    /// <summary>
    /// 측정 모드 enum
    /// </summary>
    public enum MeasureMode
    {
        MeasureReady,
        Measuring,
        MeasureFail,
        MeasureCompleted,
        None,
    }
}
