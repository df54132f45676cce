namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum NFCInventoryResult
    {
        /// <summary>
        /// Outcome of a tag inventory; only TagFound and MultipleTagFound come with tags.
        /// </summary>
        ReaderDisconneted,

        TagFound,

        NoTagFound,

        MultipleTagFound,

        ResponseTimeOut,

        Error,

        /// <summary>
        /// When ever cancel button is clicked, NFC scan state should be change to cancellation
        /// </summary>
        Cancelled
    }
}
