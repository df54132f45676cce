namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Defines constant values for the NFC tag
    /// </summary>
    public static class NFCPredefinedMemoryConstants
    {
        /// <summary>
        /// Each block is 4 bytes long.
        /// </summary>
        public const short BytesPerBlock         = 4;
    }
}
