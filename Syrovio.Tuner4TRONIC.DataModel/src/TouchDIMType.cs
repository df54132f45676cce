using System;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Identifies the type of TouchDIM.
    /// </summary>
    public enum TouchDIMType
    {
        /// <summary>
        /// TouchDIM with Single instance without CCT mode
       /// </summary>
        SingleInstanceWithoutCCTMode,

        /// <summary>
        /// TouchDIM with Single instance with CCT mode
        /// </summary>
        SingleInstanceWithCCTMode,

        /// <summary>
        /// TouchDIM with Multiple instance without CCT mode
        /// </summary>
        MultipleInstanceWithoutCCTMode,

        // Other names: the CCT (colour) mode and the second-channel mode.
        TouchDIM = SingleInstanceWithCCTMode,
        Channel2 = MultipleInstanceWithoutCCTMode
    }
}
