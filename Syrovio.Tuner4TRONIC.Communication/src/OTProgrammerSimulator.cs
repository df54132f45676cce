namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using OBIDISC4NET;
    using Syrovio.Tuner4TRONIC.Common;

    /// <summary>
    /// Object to simulate the programmer
    /// </summary>
    public class OTProgrammerSimulator : OTProgrammer, IOTProgrammerSimulator
    {
        private readonly ECGDeviceOT ecgDevice;
        private readonly Luminaire luminaire;

        /// <summary>
        /// Initializes a new instance of the <see cref="OTProgrammerSimulator"/> class.
        /// </summary>
        /// <param name="programmer">The programmer.</param>
        /// <param name="portName">Name of the port.</param>
        public OTProgrammerSimulator(OTProgrammer programmer, string portName)
            : base(portName)
        {
            // The luminaire and the ECG device are both built around the programmer passed in. The
            // ECG device also receives this simulator.
            this.luminaire = new Luminaire(programmer);
            this.ecgDevice = new ECGDeviceOT(programmer, this);
        }

        /// <summary>
        /// Gets the ECG Device.
        /// </summary>
        /// <value>The ECG.</value>
        public IECGDevice ECGDevice
        {
            get
            {
                return this.ecgDevice;
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="OTProgrammerSimulator"/> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">If <c>true</c> release all the resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.ecgDevice != null)
                {
                    this.ecgDevice.Destroy();
                }

                if (this.luminaire != null)
                {
                    this.luminaire.Dispose();
                }
            }
        }
    }
}
