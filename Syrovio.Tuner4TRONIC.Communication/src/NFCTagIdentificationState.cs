namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum NFCTagIdentificationState
    {
        /// <summary>
        /// valid nfc tag 
        /// </summary>
        ValidNFCTag,

        /// <summary>
        /// nfc tag not valid
        /// </summary>
        InvalidNFCTag    
    }
}
