namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Sizes in the NFCv2 tag memory.
    /// </summary>
    public static class NFCDataConstants
    {
        /// <summary>
        /// A table of content or a memory bank is followed by a CRC16 of 2 bytes.
        /// </summary>
        public const int CRC16Length = 2;
    }

    /// <summary>
    /// Attribute of a memory bank in the table of content of a NFCv2 tag.
    /// </summary>
    public enum NFCMemoryBankAttribute : byte
    {
        /// <summary>Read and written freely.</summary>
        ReadWrite = 0,

        /// <summary>Read only, without CRC.</summary>
        StaticRead = 1,

        /// <summary>Read only after the RF password was presented.</summary>
        ConditionalReadRequireRFPWD = 2
    }

    /// <summary>
    /// Password slots of the tag.
    /// </summary>
    public enum NFCPasswordType : byte
    {
        ApplicationPassword = 2
    }
}
