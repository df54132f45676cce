namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Outcome of adding a driver to an ECG description collection.
    /// </summary>
    public enum AddECGStatus
    {
        Success,
        InvalidECG,
        DupicateECG,
        MultipleSubDeviceMasterNotSupported
    }
}
