namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// An <see cref="DummyECGEventArgs"/> has the ECG description details to be saved under VirtualECGs folder.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "Reviewed.All the Events are in same class.")]
    public class DummyECGEventArgs : System.EventArgs
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DummyECGEventArgs"/> class.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="gtin">The gtin.</param>
        /// <param name="vendor">The vendor.</param>
        /// <param name="description">The description.</param>
        public DummyECGEventArgs(string deviceName, string deviceType, ulong gtin, string vendor, string description)
        {
            // The strings are stored without null or empty checks, and a handler that builds a
            // name from DeviceName must be able to cope with either.
            this.DeviceName = deviceName;
            this.DeviceType = deviceType;
            // GTIN is an unsigned 64-bit value, so negative numbers cannot be stored. No check is
            // made on digit count or check digit, and 0 is accepted.
            this.GTIN = gtin;
            // Vendor and description arrive exactly as supplied, and the setters are public, so a
            // handler can change them after construction.
            this.Vendor = vendor;
            this.Description = description;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="DummyECGEventArgs"/> class from being created.
        /// </summary>
        private DummyECGEventArgs()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        /// <value>
        /// The name of the device.
        /// </value>
        public string DeviceName { get; set; }

        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        public string DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the gtin.
        /// </summary>
        /// <value>
        /// The gtin.
        /// </value>
        public ulong GTIN { get; set; }

        /// <summary>
        /// Gets or sets the vendor.
        /// </summary>
        /// <value>
        /// The vendor.
        /// </value>
        public string Vendor { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }
 
        #endregion
    }
}
