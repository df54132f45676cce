namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// An <see cref="TWEventArgs"/> has the <seealso cref="TWLEDModuleBaseType"/> containing LED Module details.
    /// and is_save_as flag 
    /// </summary>
    public class TWEventArgs : System.EventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TWEventArgs" /> class.
        /// </summary>
        /// <param name="ledModule">The led module for sending to ECG.</param>
        /// <param name="isSaveAsSelected">a flag indicating the selected action of the user.</param>
        public TWEventArgs(TWLEDModuleBaseType ledModule, bool isSaveAsSelected)
        {
            // This class has no private parameterless constructor, unlike the other event-args
            // classes, so the public constructor is the only one. The module is stored without a
            // null check.
            this.LEDModule = ledModule;
            // The flag separates "save as" from a plain save, and with false the handler writes to
            // the existing target.
            this.IsSaveAsSelected = isSaveAsSelected;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets the LED module.
        /// </summary>
        /// <value>
        /// The LED module.
        /// </value>
        public TWLEDModuleBaseType LEDModule { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is save as selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is save as selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSaveAsSelected { get; set; }

        #endregion
    }
}
