namespace Syrovio.Tuner4TRONIC.DataModel
{
    using Syrovio.Tuner4TRONIC.Common.Helper;

    /// <summary>
    /// State of a group box in a feature screen: its alert level and tooltip.
    /// </summary>
    public class CustomGroupBoxDM : NotificationObject
    {
        private AlertStatus alertStatus;

        private string tooltip;

        /// <summary>
        /// Gets or sets the alert status of the group.
        /// </summary>
        public AlertStatus AlertStatus
        {
            get { return this.alertStatus; }
            set
            {
                this.alertStatus = value;
                this.RaisePropertyChanged(() => this.AlertStatus);
            }
        }

        /// <summary>
        /// Gets or sets the tooltip of the group.
        /// </summary>
        public string Tooltip
        {
            get { return this.tooltip; }
            set
            {
                this.tooltip = value;
                this.RaisePropertyChanged(() => this.Tooltip);
            }
        }
    }
}
