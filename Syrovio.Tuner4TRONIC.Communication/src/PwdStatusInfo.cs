namespace Syrovio.Tuner4TRONIC.Communication
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// PwdStatusInfo Class contains Password Status
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. This class is part for Password1 memory bank hence added to same class file.")]
    public class PwdStatusInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether pwd locked.
        /// </summary>
        /// <value>
        /// <c>true</c> if [PWD locked]; otherwise, <c>false</c>.
        /// </value>
        public bool PwdLocked
        {
            // Set when the flag read from the PWD1 status byte was non-zero; defaults to false if
            // that flag property is absent.
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether Pwd Set.
        /// </summary>
        /// <value>
        /// <c>true</c> if [Pwd Set]; otherwise, <c>false</c>.
        /// </value>
        public bool PWdSet
        {
            // Capitalisation of this name is part of the public surface; callers bind to PWdSet as
            // spelled.
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether Time Lock.
        /// </summary>
        /// <value>
        /// <c>true</c> if [Time Lock]; otherwise, <c>false</c>.
        /// </value>
        public bool TimeLock
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether Unused.
        /// </summary>
        /// <value>
        /// <c>true</c> if [Unused]; otherwise, <c>false</c>.
        /// </value>
        public bool Unused
        {
            // Filled like the other flags from the status reply but never shown by ToString.
            get; set;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Unused is left out of the text, so two instances that differ only in it print the
            // same.
            return string.Format("PwdLocked = {0}, PwdSet = {1}, TimeLock = {2}", this.PwdLocked, this.PWdSet, this.TimeLock);
        }
    }
}
