namespace Syrovio.Tuner4TRONIC.Communication.DSPatch
{
    using Syrovio.Tuner4TRONIC.Common;

    /// <summary>
    /// Password types as the production file stores them (OEM.PasswordType holds the number as
    /// text).
    /// </summary>
    public enum PasswordType
    {
        /// <summary>
        /// The master/service key lock, programmed with a 32-bit password while the driver is
        /// powered; the type with several programming modes.
        /// </summary>
        PWT_POWERED = (int)ApplicationConstants.PassWordType.Nomal
    }
}
