namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// An <see cref="ECGDescriptionEventArgs"/> has the <seealso cref="ECGDescription"/> containing ECG Configuration values.
    /// </summary>
    public class ECGDescriptionEventArgs : System.EventArgs
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ECGDescriptionEventArgs"/> class.
        /// </summary>
        /// <param name="ecgDescription">The ecg dscription value.</param>
        public ECGDescriptionEventArgs(ECGDescription ecgDescription)
        {
            // The reference is stored as is, so later changes the receiver makes to the
            // description are visible to the sender. A null argument is accepted without any
            // check.
            this.EcgDescription = ecgDescription;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ECGDescriptionEventArgs"/> class from being created.
        /// </summary>
        private ECGDescriptionEventArgs()
        {
        }
        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets the ECG Description.
        /// </summary>
        public ECGDescription EcgDescription { get; set; }

        #endregion
    }
}
