/*
 * Sends one command ByteArray as given and returns the response bytes.
 */
using NFCBaseLib.NfcDataTypes;

namespace NFCBaseLib.NfcReader.Contracts
{
    public interface ITransparentSend
    {
        ByteArray SendTransparent(ByteArray cmd);
    }
}
