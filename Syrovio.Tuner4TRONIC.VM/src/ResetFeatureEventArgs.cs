namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// An <see cref="ResetFeatureEventArgs"/> is used to intimate trigger to the child view models in feature settings
    /// whether this is the last click in reset click event.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "Reviewed.All the Events are in same class.")]
    public class ResetFeatureEventArgs : System.EventArgs
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ResetFeatureEventArgs"/> class.
        /// </summary>
        /// <param name="resetallfeatures">if set to <c>true</c> [resetallfeatures].</param>
        public ResetFeatureEventArgs(bool resetallfeatures)
        {
            // The single flag lets child view models tell whether this event is the final one of a
            // reset, so work such as a full refresh runs only once. The property has a public
            // setter, so a handler can change it for the handlers that run after it.
            this.ResetAllFeatures = resetallfeatures;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ResetFeatureEventArgs" /> class from being created.
        /// </summary>
        private ResetFeatureEventArgs()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether [reset all features].
        /// </summary>
        /// <value>
        /// <c>true</c> if [reset all features]; otherwise, <c>false</c>.
        /// </value>
        public bool ResetAllFeatures { get; set; }
        #endregion
    }
}
