using System;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Base of the luminaire info features
    /// </summary>
    public abstract class FeatureLuminareInfoTypeBase: FeatureBase
    {
        #region Properties

        /// <summary>
        /// Content Format Version
        /// </summary>
        public PropertyBase<int> ContentFormatVersion { get; set; }

        #endregion

        #region Override Methods

        /// <summary>
        /// Displayed this feature in Summary
        /// </summary>
        public override bool DisplayInSummary
        {
            // Luminaire info features always appear in the summary.
            get { return true; }
        }

        /// <summary>
        /// Order of the feature on the device configuration
        /// </summary>
        public override int FeatureOrder
        {
            get
            {
                // Fixed position 29 in the device configuration order for all luminaire info
                // types.
                return 29;
            }
        }
        #endregion
    }
}
