/*
 * Declares the core reader operations: memory reads and writes by address, sector password
 * presentation and writing, configuration register access and serial number retrieval, exchanging
 * bytes as ByteArray.
 */
using NFCBaseLib.NfcDataTypes;

namespace NFCBaseLib.NfcReader.Contracts
{
    public interface INfcReader
    {
        ByteArray Read(int startAddress, int len);
        void Write(int startAddress, ByteArray data);
        bool PresentSectorPassword(int passwordIndex, string password);
        bool WriteSectorPassword(int passwordIndex, string password);
        int ReadConfiguration(int registerAddress);
        int WriteConfiguration(int registerAddress, byte registerValue);
        ByteArray GetSerialNumber();
    }
}
