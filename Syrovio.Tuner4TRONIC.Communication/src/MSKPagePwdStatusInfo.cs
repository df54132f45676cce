namespace Syrovio.Tuner4TRONIC.Communication
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Event args carrying the password state read from the device. ToString reports only PWdSet;
    /// Unused is left out of the text form.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. This class is part for Password1 memory bank hence added to same class file.")]
    public class MSKPagePwdStatusInfo : System.EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether password is set or not
        /// </summary>
        public bool PWdSet { get; set; }

        /// <summary>
        /// Gets or sets the uninitialized data byte
        /// </summary>
        public bool Unused { get; set; }

        /// <summary>
        /// Converts the class properties to a human-readable string form
        /// </summary>
        /// <returns>A string that represents the current class</returns>
        public override string ToString()
        {
            // Only the password flag is formatted, so two instances that differ in Unused print
            // the same.
            return string.Format("PwdSet = {0}", this.PWdSet);
        }
    }
}
