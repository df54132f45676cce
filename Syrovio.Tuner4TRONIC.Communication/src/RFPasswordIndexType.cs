using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Memory area whose password is presented; None selects no area.
    /// </summary>
    public enum RFPasswordIndexType
    {
        /// <summary>
        /// to select password based on password index
        /// </summary>
        None,
        /// <summary>
        /// to select password based on password index Table of contents
        /// </summary>
        TOC,
        /// <summary>
        /// to select password based on password index Status Register 
        /// </summary>
        StatusRegister,
        /// <summary>
        /// to select password based on password index Control Register 
        /// </summary>
        ControlRegister,
        /// <summary>
        /// to select password based on password index Memory Banks 
        /// </summary>
        MemoryBanks
        
    }
}
