namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Kind of transfer an ECG is busy with; None means nothing is being sent.
    /// </summary>
    public enum ProgrammingState
    {
        /// <summary>
        ///Monitoring data.
        /// </summary>
        Write,

        /// <summary>
        ///monitoring data and write properties.
        /// </summary>
        WriteProperty,

        /// <summary>
        /// called when user updates value in the monitoring data sub ecgs
        /// </summary>
        WriteMonitoringDataParameter,

        /// <summary>
        ///When reading configs, should be same for configuration and monitoring data.
        /// </summary>
        Read,

        /// <summary>
        /// To fetch Monitoring data
        /// </summary>
        ReadMonitoringData,

        /// <summary>
        ///Properties.
        /// </summary>
        ReadProperty,

        /// <summary>
        /// called when user resets the failure counters in the monitoring data
        /// </summary>
        ResetMonitoringDataFailureCounter,
       
        /// <summary>
        ///If nothing is sent to ecg.
        /// </summary>
        None
    }
}
