/*
 * Runs one tag command end to end: CmdBuilder fills a template, the ITransparentSend sender
 * transmits it, and ResponseDecoder turns the reply into a result. NfcReader passes itself as the
 * sender, so every call goes through its retrying SendTransparent. DistributeUid must run first
 * for each tag, because the builder only places the UID in its templates when the UID is assigned.
 * The write methods do not look at the reply, so a failure surfaces only as an exception from the
 * sender.
 */
using log4net;
using NFCBaseLib.NfcDataTypes;
using NFCBaseLib.NfcReader.Contracts;
using System.Linq;
using System.Reflection;

namespace NFCBaseLib.NfcReader
{
    public class CmdExecuter
    {
        /// <summary>
        /// One builder and one decoder per executer. The builder's templates are shared by every
        /// call made through this instance.
        /// </summary>
        private CmdBuilder _cb;
        private ResponseDecoder _rd;
        private ITransparentSend _sender;

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public CmdExecuter(ITransparentSend sender, int blockSize) {
            _cb = new CmdBuilder(blockSize);
            _rd = new ResponseDecoder();
            _sender = sender;
        }

        /// <summary>
        /// Reverses the UID before handing it to the builder: bytes 01 02 … 08 become 08 07 … 01.
        /// Assigning the property rewrites every command template.
        /// </summary>
        public void DistributeUid(ByteArray Uid) {
            ByteArray nfcTagUidReverseLocal = new ByteArray();
            nfcTagUidReverseLocal.AddRange(Enumerable.Reverse(Uid));
            _cb.NfcTagUidReverse = nfcTagUidReverseLocal;
        }

        /// <summary>
        /// blockSize here goes only to the decoder. The builder's write-buffer size was fixed when
        /// this executer was constructed.
        /// </summary>
        public ByteArray ReadSingleBlock(int blockAddress, int blockSize, bool doNotUseExtAddressing, bool doNotUseProtocolExtensionFlag) {
            ByteArray cmd = _cb.ReadSingleBlock(blockAddress, doNotUseExtAddressing, doNotUseProtocolExtensionFlag);

            ByteArray rsp = _sender.SendTransparent(cmd);

            return _rd.ReadSingleBlockResponse(rsp, blockSize);
        }

        /// <summary>
        /// Any reply returned by the sender is discarded.
        /// </summary>
        public void WriteSingleBlock(int blockAddress, ByteArray blockData, bool doNotUseExtAddressing, bool doNotUseProtocolExtensionFlag) {
            ByteArray cmd = _cb.WriteSingleBlock(blockAddress, blockData, doNotUseExtAddressing, doNotUseProtocolExtensionFlag);

            _sender.SendTransparent(cmd);
        }

        public int ReadConfiguration(int registerAddress) {
            ByteArray cmd = _cb.ReadConfiguration(registerAddress);

            ByteArray rsp = _sender.SendTransparent(cmd);

            return _rd.ReadConfigurationResponse(rsp);
        }

        public int WriteConfiguration(int registerAddress, byte registerValue) {
            ByteArray cmd = _cb.WriteConfiguration(registerAddress, registerValue);

            ByteArray rsp = _sender.SendTransparent(cmd);

            return _rd.WriteConfigurationResponse(rsp);
        }

        /// <summary>
        /// The boolean comes from the decoder's reading of the reply. A transmission failure
        /// arrives as an exception, not as false.
        /// </summary>
        public bool PresentSectorPassword(int passwordIndex, string password) {
            ByteArray cmd = _cb.PresentSectorPassword(passwordIndex, password);

            ByteArray rsp = _sender.SendTransparent(cmd);

            return _rd.PresentSectorPasswordResponse(rsp);
        }

        public bool WriteSectorPassword(int passwordIndex, string password) {
            ByteArray cmd = _cb.WriteSectorPassword(passwordIndex, password);

            ByteArray rsp = _sender.SendTransparent(cmd);

            return _rd.WriteSectorPasswordResponse(rsp);
        }

        /// <summary>
        /// rspLength is written into the command and is not otherwise checked here.
        /// </summary>
        public byte GetSystemInformationIcCode(byte rspLength) {
            ByteArray cmd = _cb.GetSystemInformationIcCode(rspLength);

            ByteArray rsp = _sender.SendTransparent(cmd);

            return _rd.GetSystemInformationIcCodeResponse(rsp);
        }

        /// <summary>
        /// As with WriteSingleBlock, only an exception from the sender signals failure.
        /// </summary>
        public void WriteSingleByte(int blockAddress, int byteAddressInBlock, byte data) {
          ByteArray cmd = _cb.WriteSingleByte(blockAddress, byteAddressInBlock, data);

          _sender.SendTransparent(cmd);
        }

    }
}
