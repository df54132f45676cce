using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Steps of the addressing run in order 0x00 to 0x0A, with DeleteShortAddress at 0xFF and
    /// SaveConfigurationParameters at 0x22 placed outside that range.
    /// </summary>
    public enum TypeAddressingState : byte
    {
        Nothing = 0x00,
        AnyExist = 0x01,
        QueryRandomAddress = 0x02,
        Initialise = 0x03,
        Random = 0x04,
        RandomAndQueryRandomAddress = 0x05,
        Search = 0x06,
        QueryShortAddress = 0x07,
        SetShortAddress = 0x08,
		/// <summary>
		/// Replacing driver
		/// </summary>
		Withdraw = 0x09,
        Terminate = 0x0A, //10
        /// <summary>
        /// Only used for D-TE ELV+ KNX Programming 
        /// </summary>
        DeleteShortAddress = 0xFF, //255
        /// <summary>
        /// New mode of programming
        /// </summary>
        SaveConfigurationParameters = 0x22 //34
    }
}
