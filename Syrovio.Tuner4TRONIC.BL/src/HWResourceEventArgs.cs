using System;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Tells the listeners of a hardware port which subdevice of which ECG description now uses
    /// the port or released it.
    /// </summary>
    public class HWResourceEventArgs : EventArgs
    {
        public HWResourceEventArgs(string subdeviceName, bool portUsageValue, Guid ecgDescriptionGUID)
        {
            this.SubdeviceName = subdeviceName;
            this.PortUsageValue = portUsageValue;
            this.ECGDescriptionGUID = ecgDescriptionGUID;
        }

        public string SubdeviceName { get; private set; }

        public bool PortUsageValue { get; private set; }

        public Guid ECGDescriptionGUID { get; private set; }
    }
}
