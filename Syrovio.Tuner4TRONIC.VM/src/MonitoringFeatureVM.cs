using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// View model of the monitoring data of an ECG, with the automatic log that reads it
    /// repeatedly.
    /// </summary>
    public class MonitoringFeatureVM : BaseVM
    {
        private bool isAutomaticLogInProgress;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitoringFeatureVM"/> class.
        /// </summary>
        /// <param name="monitoringDataFeature">the monitoring data of the ECG</param>
        public MonitoringFeatureVM(FeatureMonitoringData monitoringDataFeature)
        {
            this.MonitoringDataFeature = monitoringDataFeature;
        }

        /// <summary>
        /// Gets the monitoring data of the ECG.
        /// </summary>
        public FeatureMonitoringData MonitoringDataFeature { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the automatic log is running.
        /// </summary>
        public bool IsAutomaticLogInProgress
        {
            get { return this.isAutomaticLogInProgress; }
        }

        /// <summary>
        /// Stops the automatic log.
        /// </summary>
        public void StopAutomaticLog()
        {
            this.isAutomaticLogInProgress = false;
            this.RaisePropertyChanged(() => this.IsAutomaticLogInProgress);
        }
    }
}
