/*
 * Outcome of an NFC read or program step: success, general error, RF password mismatch or CRC
 * error.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum NFCECGProgrammingAndReadingStatus
    {
        Ok,
        Error,
        RFPasswordMismatch,
        CRCError
    }
}
