/*
 * Builds the byte commands that are sent to a tag through the reader's transparent channel. Each
 * command kind has one template buffer, built once in the constructor and reused for every call.
 * Assigning NfcTagUidReverse writes the tag UID, and for four templates the byte at index 6 of
 * that array, into every template, so it must be assigned before any command for that tag is
 * built. Each builder method then overwrites only its own parameter bytes and returns the shared
 * buffer itself. A later call of the same kind therefore changes a buffer a caller may still hold.
 */
using log4net;
using NFCBaseLib.NfcDataTypes;
using System.Reflection;

namespace NFCBaseLib.NfcReader {
  public class CmdBuilder {
    /// <summary>
    /// UID in reversed byte order, kept so that every template can be restamped when a new tag is
    /// selected.
    /// </summary>
    private ByteArray nfcTagUidReverse;

    private ByteArray cmdReadSingleBlockShortAddressing;
    private ByteArray cmdReadSingleBlockLongAddressing;
    private ByteArray cmdWriteSingleBlockShortAddressing;
    private ByteArray cmdWriteSingleBlockLongAddressing;
    private ByteArray cmdReadConfiguration;
    private ByteArray cmdWriteConfiguration;
    private ByteArray cmdPresentSectorPassword;
    private ByteArray cmdWriteSectorPassword;
    private ByteArray cmdGetSystemInformationIcCode;
    private ByteArray cmdWriteSingleByte;

    public ByteArray NfcTagUidReverse {
      get { return nfcTagUidReverse; }
      // The UID is copied before the manufacturer byte is written, and that byte is read from
      // index 6, so the array needs at least 7 bytes. For an 8-byte UID, index 6 of the reversed
      // array is byte 1 of the original, the same byte IdentifyIc in NfcReader treats as the
      // manufacturer code.
      set {
        nfcTagUidReverse = value;
        UpdateCommandWithUid();
        UpdateCommandWithMfgCode(nfcTagUidReverse[6]);
      }
    }

    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// blockSize sets the room reserved for block data in the two write templates: two "00"
    /// characters per byte, so blockSize 4 appends "00000000". WriteSingleBlock later copies the
    /// caller's data over this area at offset 16 or 17.
    /// </summary>
    public CmdBuilder(int blockSize) {
      string blockDataPlaceholder = string.Empty;
      for (int i = 0; i < blockSize; i++) {
        blockDataPlaceholder += "00";
      }

      cmdReadSingleBlockShortAddressing = ByteArray.FromString("010038021F0020000000000000000000");
      cmdReadSingleBlockLongAddressing = ByteArray.FromString("010038021F002000000000000000000000");
      cmdWriteSingleBlockShortAddressing = ByteArray.FromString("020018021F0021000000000000000000" + blockDataPlaceholder);
      cmdWriteSingleBlockLongAddressing = ByteArray.FromString("020018021F002100000000000000000000" + blockDataPlaceholder);
      cmdReadConfiguration = ByteArray.FromString("010020021F22A000000000000000000000");
      cmdWriteConfiguration = ByteArray.FromString("020018021F22A10000000000000000000000");
      cmdPresentSectorPassword = ByteArray.FromString("020018021F22B30000000000000000000000000000");
      cmdWriteSectorPassword = ByteArray.FromString("020018021F22B10000000000000000000000000000");
      cmdGetSystemInformationIcCode = ByteArray.FromString("010000021F222B0000000000000000");
      cmdWriteSingleByte = ByteArray.FromString("020018021F22A00500000000000000009000000000");
    }

    /// <summary>
    /// Templates whose byte 7 holds the manufacturer code, and the single-byte write, take the UID
    /// from offset 8. The others take it from offset 7. Bytes before these offsets are left as in
    /// the template.
    /// </summary>
    private void UpdateCommandWithUid() {      
      cmdReadSingleBlockShortAddressing.Copy(7, NfcTagUidReverse);
      cmdReadSingleBlockLongAddressing.Copy(7, NfcTagUidReverse);
      cmdWriteSingleBlockShortAddressing.Copy(7, NfcTagUidReverse);
      cmdWriteSingleBlockLongAddressing.Copy(7, NfcTagUidReverse);
      cmdReadConfiguration.Copy(8, NfcTagUidReverse);
      cmdWriteConfiguration.Copy(8, NfcTagUidReverse);
      cmdPresentSectorPassword.Copy(8, NfcTagUidReverse);
      cmdWriteSectorPassword.Copy(8, NfcTagUidReverse);
      cmdGetSystemInformationIcCode.Copy(7, NfcTagUidReverse);
      cmdWriteSingleByte.Copy(8, NfcTagUidReverse);
    }

    private void UpdateCommandWithMfgCode(byte nfcTagMfgCode) {
      cmdReadConfiguration[7] = nfcTagMfgCode;
      cmdWriteConfiguration[7] = nfcTagMfgCode;
      cmdPresentSectorPassword[7] = nfcTagMfgCode;
      cmdWriteSectorPassword[7] = nfcTagMfgCode;
    }

    /// <summary>
    /// Each call sets byte 5 of the given template to one of two values. The flag from the most
    /// recent call is what the shared buffer carries.
    /// </summary>
    private void ProtocolExtensionFlag(ref ByteArray cmd, bool doNotUseProtocolExtensionFlag) {
      if (doNotUseProtocolExtensionFlag) {
        cmd[5] = 0x22;
      } else {
        cmd[5] = 0x2A;        
      }
    }

    /// <summary>
    /// Left-pads with '0' to 8 characters, so "1234" becomes "00001234". Strings of 8 or more
    /// characters pass through unchanged. A null password throws at password.Length.
    /// </summary>
    private string FixPassword(string password) {
      if (password.Length < 8) {
        return password.Insert(0, new string('0', 8 - password.Length));
      } else {
        return password;
      }
    }

    /// <summary>
    /// The returned ByteArray is the shared template, not a copy. The block address is written at
    /// offset 15, plus offset 16 in the long form.
    /// </summary>
    public ByteArray ReadSingleBlock(int blockAddress, bool doNotUseExtAddressing, bool doNotUseProtocolExtensionFlag) {
      log.Info($"ReadSingleBlock at BlockAddress = {blockAddress}");

      if (doNotUseExtAddressing) {
        ProtocolExtensionFlag(ref cmdReadSingleBlockShortAddressing, doNotUseProtocolExtensionFlag);
        // The cast keeps only the low 8 bits, so block 300 becomes 44 in the short form.
        cmdReadSingleBlockShortAddressing[15] = (byte)blockAddress;
        return cmdReadSingleBlockShortAddressing;
      } else {
        ProtocolExtensionFlag(ref cmdReadSingleBlockLongAddressing, doNotUseProtocolExtensionFlag);
        // Low byte first: block 0x0123 gives byte 15 = 0x23 and byte 16 = 0x01. Bits above 16 are
        // dropped.
        cmdReadSingleBlockLongAddressing[15] = (byte)(blockAddress & 0xFF);
        cmdReadSingleBlockLongAddressing[16] = (byte)(blockAddress >> 8 & 0xFF);
        return cmdReadSingleBlockLongAddressing;
      }
    }

    /// <summary>
    /// Same address layout as ReadSingleBlock. The block data follows the address, at offset 16 in
    /// the short form and 17 in the long form.
    /// </summary>
    public ByteArray WriteSingleBlock(int blockAddress, ByteArray blockData, bool doNotUseExtAddressing, bool doNotUseProtocolExtensionFlag) {
      log.Info($"WriteSingleBlock at BlockAddress = {blockAddress}");
     
      if (doNotUseExtAddressing) {
        ProtocolExtensionFlag(ref cmdWriteSingleBlockShortAddressing, doNotUseProtocolExtensionFlag);

        cmdWriteSingleBlockShortAddressing[15] = (byte)blockAddress;
        cmdWriteSingleBlockShortAddressing.Copy(16, blockData);

        return cmdWriteSingleBlockShortAddressing;
      } else {
        ProtocolExtensionFlag(ref cmdWriteSingleBlockLongAddressing, doNotUseProtocolExtensionFlag);

        cmdWriteSingleBlockLongAddressing[15] = (byte)(blockAddress & 0xFF);
        cmdWriteSingleBlockLongAddressing[16] = (byte)(blockAddress >> 8 & 0xFF);
        cmdWriteSingleBlockLongAddressing.Copy(17, blockData);

        return cmdWriteSingleBlockLongAddressing;
      }
    }

    public ByteArray ReadConfiguration(int registerAddress) {
      log.Info($"ReadConfiguration");

      // Only the low byte of registerAddress reaches offset 16. The UID and manufacturer bytes
      // come from the last UID assignment.
      cmdReadConfiguration[16] = (byte)registerAddress;

      return cmdReadConfiguration;
    }

    public ByteArray WriteConfiguration(int registerAddress, byte registerValue) {
      log.Info($"WriteConfiguration");

      // Register address at offset 16 and value at offset 17, both one byte.
      cmdWriteConfiguration[16] = (byte)registerAddress;
      cmdWriteConfiguration[17] = registerValue;

      return cmdWriteConfiguration;
    }

    public ByteArray PresentSectorPassword(int passwordIndex, string password) {
      log.Info($"PresentSectorPassword");

      // Index at offset 16. The padded password text is converted with ByteArray.FromString and
      // copied from offset 17.
      cmdPresentSectorPassword[16] = (byte)passwordIndex;
      password = FixPassword(password);
      cmdPresentSectorPassword.Copy(17, ByteArray.FromString(password));

      return cmdPresentSectorPassword;
    }

    public ByteArray WriteSectorPassword(int passwordIndex, string password) {
      log.Info($"WriteSectorPassword");

      // Same layout as PresentSectorPassword, written into its own template.
      cmdWriteSectorPassword[16] = (byte)passwordIndex;      
      password = FixPassword(password);
      cmdWriteSectorPassword.Copy(17, ByteArray.FromString(password));

      return cmdWriteSectorPassword;
    }

    public ByteArray GetSystemInformationIcCode(byte rspLength) {
      log.Info($"GetSystemInformation");

      // The requested response length goes into byte 2, the only byte this call changes.
      cmdGetSystemInformationIcCode[2] = rspLength;

      return cmdGetSystemInformationIcCode;
    }

    public ByteArray WriteSingleByte(int blockAddress, int byteAddressInBlock, byte data) {
      log.Info($"WriteSingleByte at BlockAddress = {blockAddress} / ByteAddressInBlock = {byteAddressInBlock}");

      // Block address at 17, byte offset within the block at 19, value at 20. Byte 18 keeps its
      // template value, and each address is cut to its low 8 bits.
      cmdWriteSingleByte[17] = (byte)blockAddress;
      cmdWriteSingleByte[19] = (byte)byteAddressInBlock;
      cmdWriteSingleByte[20] = data;

      return cmdWriteSingleByte;
    }
  }
}
