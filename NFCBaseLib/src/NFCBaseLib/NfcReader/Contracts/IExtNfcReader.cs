/*
 * Extends the basic reader contract with connecting by device ID, disconnecting, tag detection,
 * error codes and descriptive properties such as name, status and tag type.
 */
namespace NFCBaseLib.NfcReader.Contracts
{
    public interface IExtNfcReader : INfcReader
    {
        bool Connected { get; }
        string ReaderName { get; set; }
        string DeviceId { get; set; }
        string Status { get; set; }
        string NfcTagSerial { get; }
        string NfcTagType { get; set; }
        int RetryCount { get; set; }
        bool Connect(int deviceId);
        void Disconnect();
        bool DetectTag();
        int GetLastError();
    }
}
