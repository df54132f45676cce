namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Specifies the NFC Data format version supported by the ECG
    /// </summary>
    public enum NFCDataFormatVersion
    {
        /// <summary>
        /// None means the ECG reports no supported NFC data format.
        /// </summary>
        None = 0,
        NFCv1 = 1,
        NFCv2 = 2,
        NFCv3 = 3

    }
}
