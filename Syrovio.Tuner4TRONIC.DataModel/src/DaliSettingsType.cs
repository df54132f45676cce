using System;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Enum to identify DALI settings type
    /// </summary>
    public enum DaliSettingsType
    {
        /// <summary>
        /// Members carry implicit values from 0 upward in declaration order, so inserting or
        /// reordering members changes the numbers of every member after it.
        /// </summary>
        NotSupported,
        Basic,
        SingleInstanceWithCCTMode,
  
        /// <summary>
        /// Tw module is referred in modes other than OT option and still not aligned in Operating modes.
        /// </summary>
        MultipleInstanceWithoutCCTMode,

        /// <summary>
        /// Tw module is referred in OT option alone.
        /// </summary>
        Invalid,
        /// <summary>
        /// Added after Invalid, so it takes the next implicit value; new members belong after it to
        /// keep existing numbers stable.
        /// </summary>
        ModuleNotReferredInOperatingModes
    }
}
