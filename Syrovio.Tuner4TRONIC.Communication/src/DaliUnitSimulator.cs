namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// A DALI unit that is not connected to a bus. Its ECG device is built on this simulator, so
    /// the DALI sequences of a programming or reading run are only queued (see
    /// ControlGearBase.StartSequence) and can be taken from ECGDevice.DaliSequenceQueue, e.g. to
    /// export the command stream to a file.
    /// </summary>
    public class DaliUnitSimulator : DaliUnit, IDaliUnitSimulator
    {
        private readonly ECGDevice ecgDevice;

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliUnitSimulator"/> class.
        /// </summary>
        public DaliUnitSimulator()
        {
            this.ecgDevice = new ECGDevice(this);
        }

        /// <summary>
        /// Gets the ECG device that records the sequences.
        /// </summary>
        public IECGDevice ECGDevice
        {
            get
            {
                return this.ecgDevice;
            }
        }

        /// <summary>
        /// Releases the ECG device and then the unit.
        /// </summary>
        /// <param name="bDisposing">If <c>true</c> release all the resources.</param>
        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing && this.ecgDevice != null)
            {
                this.ecgDevice.Destroy();
            }

            base.Dispose(bDisposing);
        }
    }
}
