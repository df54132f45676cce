/*
 * Drives a USB NFC reader through the _feigReader object. Connect opens and configures the reader.
 * DetectTag runs an inventory, stores the first tag's serial and type, and identifies the chip,
 * which hands the UID to the command builder and picks the addressing flags used by later
 * commands. Read and Write map byte ranges onto 4-byte blocks; Write reads partial edge blocks
 * first so that neighbouring bytes are kept. Every tag command goes through SendTransparent, which
 * retries with growing delays, and the Status, ErrorCount and last error code it leaves behind are
 * shared with the other methods.
 */
using log4net;
using NFCBaseLib.NfcDataTypes;
using NFCBaseLib.NfcReader.Contracts;
using NFCBaseLib.NfcReader.Exceptions;
using LORNEBEX;
using System;
using System.Reflection;
using System.Threading;

namespace NFCBaseLib.NfcReader {
  /// <summary>
  /// Reader wrapper over the LORNEBEX FEIG reader. It finds tags, identifies the chip and maps
  /// byte-addressed reads and writes onto 4-byte blocks.
  /// </summary>
  public class NfcReader : IExtNfcReader, INfcReader, ITransparentSend {

    private const byte CmdRfReset = 0x69;
    private const byte CmdRfOnOff = 0x6A;
    private const byte CmdIsoHostCommand = 0xB0;
    private const byte CmdTransparent = 0xBF;

    private const int StatusOk = 0x00;
    private const int StatusMoreData = 0x94;
    private const int StatusIsoError = 0x95;

    private FedmIscReader _feigReader = new FedmIscReader();
    private CmdExecuter _cmdExecuter;
    private int _lastErrorCode = 0;
    private bool _doNotUseExtAddressing = false;
    private bool _doNotUseProtocolExtensionFlag = false;

    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Passing this as the sender routes every command built by the executer back through
    /// SendTransparent.
    /// </summary>
    public NfcReader() {
      _cmdExecuter = new CmdExecuter(this, BlockSize);
    }

    /// <summary>
    /// Decodes the transponder type reported by the reader
    /// </summary>
    /// <param name="internalTagType">As specified for Vicinity protocol</param>
    /// <returns>Transponder type text</returns>
    private string DecodeTagType(string internalTagType) {

      // The code is compared as text, and any value not listed falls through to the generic
      // unknown-type text.
      if (internalTagType.Equals("00")) return "Philips I-Code1";
      if (internalTagType.Equals("01")) return "Texas Instruments Tag-it HF";
      if (internalTagType.Equals("03")) return "ISO15693 Transponder";
      if (internalTagType.Equals("04")) return "14443A";
      if (internalTagType.Equals("05")) return "14443B";
      if (internalTagType.Equals("06")) return "EPC";
      return "Unkown tag type";
    }

    private string DecodeTagIcCode(byte Mfg, byte icCode) {
      string tag;

      // Both flags are cleared first so that settings from a previously identified chip do not
      // carry over. Only the listed chips set them, and NfcProtocol is assigned only for those, so
      // an unknown chip leaves it unchanged.
      _doNotUseExtAddressing = false;
      _doNotUseProtocolExtensionFlag = false;

      switch (Mfg) {
        case 0x02://STMicroelectronics
          switch (icCode) {
            case 0x38: _doNotUseExtAddressing = true; _doNotUseProtocolExtensionFlag = true; NfcProtocol = "NFC2"; tag = "ST25DV02K-W1 (PWM)"; break;
            case 0x4D: NfcProtocol = "NFC2"; tag = "M24LR16E-R (old)"; break;
            case 0x4E: NfcProtocol = "NFC2"; tag = "M24LR16E-R"; break;

            default: tag = "Unknown chip"; break;
          };
          break;
        case 0x05:
          switch (icCode) {
            case 0xB8: _doNotUseExtAddressing = true; _doNotUseProtocolExtensionFlag = true; NfcProtocol = "NFC3"; tag = "NML0011"; break;
            case 0xB9: _doNotUseExtAddressing = true; _doNotUseProtocolExtensionFlag = true; NfcProtocol = "NFC3"; tag = "NML0011"; break;

            default: tag = "Unknown chip"; break;
          };
          break;
        default: tag = "Unknown chip"; break;
      };
      return tag;
    }

    public int ErrorCount { get; set; }

    const int BlockSize = 4;
    public int RetryCount { get; set; } = 4;

    /// <summary>
    /// All commands pass this point.
    /// </summary>
    public ByteArray SendTransparent(ByteArray cmd) {

      // The delay grows by 20 ms before each attempt. With RetryCount 4 there are 5 attempts,
      // preceded by waits of 0, 0, 20, 40 and 60 ms.
      bool decodeFlag = false;
      ByteArray data = new ByteArray();
      string feigCmd = cmd.FormatToString(256,false).Replace(" ", "");
      int waitTime = -20;

      for (int i = 0; i < RetryCount + 1; i++) {
        try {
          decodeFlag = false;
          if (waitTime > 0) {
            Thread.Sleep(waitTime);
          }
          waitTime += 20;

          _lastErrorCode = _feigReader.SendProtocol(CmdTransparent, feigCmd, out string rsp);
          if (rsp != null) {
            ByteArray rspBytes = ByteArray.FromString(rsp);
            // A 4-byte reply with the low bit of its first byte set is treated as a tag error: its
            // second byte is collected and the loop retries. Any other reply of 3 or more bytes is
            // returned if the reader status was OK.
            if (rspBytes.Count >= 3) {
              if ((rspBytes[0] & 0x01) == 0x01 && rspBytes.Count == 4) {
                decodeFlag = true;
                data.Add(rspBytes[1]);
              } else {
                if (_lastErrorCode == StatusOk) {
                  return rspBytes;
                }
              }
            }
          }
          // Reached on a tag error, a non-OK status, or a reply that is too short or null.
          // Exceptions skip this, so they leave ErrorCount unchanged but set the last error code
          // to -1.
          ErrorCount++;
          ReportError(_lastErrorCode);
        } catch (Exception e) {
          log.Error(e);
          _lastErrorCode = -1;
        }
      }
      // The message reflects only the last attempt's decodeFlag. When it is set, it names byte 6
      // of the command and the first error byte collected, data[0].
      throw new NfcReaderException(decodeFlag ? $"Tag Error: Command 0x{cmd[6]:X} / Error Byte 0x{data[0]:X}" : "NFC Reader Error!");
    }

    private ByteArray ReadDataBlocks(int dataBlockStart, int dataBlockCount, int blockSize) {
      ByteArray data = new ByteArray(dataBlockCount * blockSize);
      ByteArray singleBlockData = new ByteArray(blockSize);

      try {
        log.Info($"Reading {dataBlockCount} blocks starting with block address {dataBlockStart}");
        for (int bl = 0; bl < dataBlockCount; bl++) {
          // Blocks are read one command at a time in order. A failure on any block throws out of
          // the loop, so no partial data is returned.
          singleBlockData = _cmdExecuter.ReadSingleBlock(dataBlockStart + bl, blockSize, _doNotUseExtAddressing, _doNotUseProtocolExtensionFlag);
          data.AddRange(singleBlockData);
        }

        Status = _feigReader.GetStatusText((byte)_feigReader.GetLastStatus());

        return data;
      } catch (NfcReaderException e) { log.Error(e); throw; } 
      catch (Exception e) { log.Error(e); throw new NfcReaderException(e.Message, e); }
    }

    /// <summary>
    /// Aligned ranges use a plain division. Otherwise the count spans from the first to the last
    /// touched block, found from the address of the last byte. For example,
    /// start 2 with length 6 gives (7/4) - 0 + 1 = 2 blocks.
    /// </summary>
    private int CalcBlockCount(int len, int startAddress, int blockSize) {
      // Length 0 at an aligned start gives 0 blocks, but at start 2 it gives (1/4) - 0 + 1 = 1
      // block.
      if (startAddress % blockSize == 0 && len % blockSize == 0) {
        return len / blockSize;
      } else {
        return (startAddress + len - 1) / blockSize - startAddress / blockSize + 1;
      }
    }

    private int CalcStartBlock(int startAddress, int blockSize) {
      return startAddress / blockSize;
    }

    /// <summary>
    /// Example: start 6, length 3 reads blocks 1 and 2 (bytes 4 to 11), then takes 3 bytes from
    /// offset 6 % 4 = 2, which are bytes 6 to 8.
    /// </summary>
    public ByteArray Read(int startAddress, int len) {
      log.Info($"Read from address {startAddress:X4} {len} bytes.");

      int dataBlockStart = CalcStartBlock(startAddress, BlockSize);
      int dataBlockCount = CalcBlockCount(len, startAddress, BlockSize);

      var data = ReadDataBlocks(dataBlockStart, dataBlockCount, BlockSize);

      return data.Mid(startAddress % BlockSize, len);
    }

    /// <summary>
    /// The block range is computed as in Read, then the data is padded to whole blocks before any
    /// block is written.
    /// </summary>
    public void Write(int startAddress, ByteArray data) {

      try {
        log.Info($"Write to address {startAddress:X4} {data.Count} bytes.");

        int dataBlockStart = CalcStartBlock(startAddress, BlockSize);
        int dataBlockCount = CalcBlockCount(data.Count, startAddress, BlockSize);

        ByteArray dataAligned = GetBlockAlignedData(dataBlockStart, dataBlockCount, startAddress, data);

        WriteDataBlocks(dataBlockStart, dataAligned, BlockSize);
        Status = _feigReader.GetStatusText((byte)_feigReader.GetLastStatus());
      } catch (NfcReaderException e) { log.Error(e); throw; }
      catch (Exception e) { log.Error(e); throw new NfcReaderException(e.Message, e); }
    }

    /// <summary>
    /// Example: start 6 with 3 bytes. Bytes 0 and 1 of block 1 are read and put in front, and
    /// (6+3-1) % 4 = 0, so bytes 1 to 3 of block 2 are read and appended. That gives 2 + 3 + 3 = 8
    /// bytes, two whole blocks. When the data fits inside one block, that block is read twice.
    /// </summary>
    private ByteArray GetBlockAlignedData(int dataBlockStart, int dataBlockCount, int startAddress, ByteArray data) {
      if (IsDataBlockAligned(startAddress, data)) {
        return data;
      }

      ByteArray dataAligned = new ByteArray(dataBlockCount * BlockSize);

      //Data before start address in first block
      int backLen = startAddress % BlockSize;
      // No read is needed when the start is aligned, even if the length is not.
      if (backLen != 0) {
        ByteArray firstBlockData = ReadDataBlocks(dataBlockStart, 1, BlockSize);
        for (int at = 0; at < backLen; at++) dataAligned.Add(firstBlockData[at]);
      }

      dataAligned.AddRange(data);

      //Data after end address
      int forwardStartAddress = (startAddress + data.Count - 1) % BlockSize;
      // forwardStartAddress is the offset of the last new byte within its block. Only when it is
      // before the block's final byte is the rest of that block fetched.
      if (forwardStartAddress < (BlockSize - 1)) {
        ByteArray lastBlockData = ReadDataBlocks(dataBlockStart + dataBlockCount - 1, 1, BlockSize);
        for (int at = forwardStartAddress + 1; at < BlockSize; at++) dataAligned.Add(lastBlockData[at]);
      }
      return dataAligned;
    }

    private void WriteDataBlocks(int dataBlockStart, ByteArray data, int dataBlockSize) {
      // Integer division, so the data is expected to be a whole number of blocks;
      // GetBlockAlignedData provides that.
      int dataBlockCount = data.Count / dataBlockSize;
      log.Info($"Writing {dataBlockCount} blocks starting with block address {dataBlockStart}");
      for (int bl = 0; bl < dataBlockCount; bl++) {
        _cmdExecuter.WriteSingleBlock(dataBlockStart + bl, data.Mid(bl * dataBlockSize, dataBlockSize), _doNotUseExtAddressing, _doNotUseProtocolExtensionFlag);
      }
      log.Info(data.ToString());
    }

    private bool IsDataBlockAligned(int startAddress, ByteArray data) {
      if (startAddress % BlockSize == 0 && data.Count % BlockSize == 0) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Sends one command per byte, with no read-back. Address 10 becomes block 10 / 4 = 2, byte 10
    /// % 4 = 2.
    /// </summary>
    private void WriteByteByByte(int startAddress, ByteArray data) {
      try {
        log.Info($"Write ByteByByte to address {startAddress:X4} {data.Count} bytes.");

        for (int ad = 0; ad < data.Count; ad++) {
          _cmdExecuter.WriteSingleByte((startAddress + ad) / BlockSize, (startAddress + ad) % BlockSize, data[ad]);
        }
        log.Info(data.ToString());
      }  catch (NfcReaderException e) { log.Error(e); throw; }
      catch (Exception e) { log.Error(e); throw new NfcReaderException(e.Message, e); }
    }

    public bool Connected {
      get {
        // Reports false rather than throwing when there is no reader object.
        return _feigReader?.Connected ?? false;
      }
    }

    public string ReaderName { get; set; }

    public string DeviceId { get; set; }

    /// <summary>
    /// Holds the code last set by SendTransparent or ReportError, -1 after an exception in
    /// SendTransparent.
    /// </summary>
    public int GetLastError() {
      return _lastErrorCode;
    }
    public string NfcTagSerial { get; private set; } = string.Empty;

    public string NfcTagIcCode { get; private set; }

    public string NfcTagType { get; set; }

    public string NfcProtocol { get; private set; }
    public string Status { get; set; } = "Reader not connected";

    /// <summary>
    /// The code is stored even when it is OK. Status always takes the reader's status text for the
    /// code cut to a byte, while negative codes use the reader's error text in the log only.
    /// </summary>
    private void ReportError(int errorCode, int blockAddress = -1) {      
        _lastErrorCode = errorCode;

      if (errorCode == StatusOk) {
        return;
      }

        Status = _feigReader.GetStatusText((byte)errorCode);

      // For ISO errors the tag's own error byte is appended to Status as hex.
      if (errorCode == StatusIsoError) {
        Status += GetIsoResponseError();
      }

      string reportErrorText = Status;

      if (errorCode < 0) {
            reportErrorText = _feigReader.GetErrorText(errorCode);
      } 

      if (blockAddress >= 0) {
        log.Error($"Error in block {blockAddress}: {errorCode:X} ({errorCode}) - {reportErrorText}");
      } else {
        log.Error($"Error 0x{errorCode:X} ({errorCode}) - {reportErrorText}");
      }
    }

    /// <summary>
    /// Retrieves error byte for Tag errors
    /// </summary>
    /// <returns>Error byte as hex text</returns>
    private string GetIsoResponseError() {
      byte isoRspCode = 0;
      // The byte is read from the reader's stored data under the key passed to GetData.
      _feigReader.GetData("03 10 11 25 01 00 00", out isoRspCode);
      return $" 0x{isoRspCode:X2}";
    }

    public bool Connect(int deviceId) {
      try {
        // An already connected reader is left as it is: it is not reconfigured and ErrorCount is
        // not reset, but the call still returns true.
        if (!_feigReader.Connected) {
          _feigReader.SetTableSize(2, 64, 512, 8, 512, 8);
          _feigReader.ConnectUSB(deviceId);
          if (!_feigReader.Connected) {
            return false;
          }
          ErrorCount = 0;
          Status = "Reader connected";
          // Configuration runs before the device ID and name are read. SetFeigReaderConfiguration
          // handles its own exceptions, so it does not end the connect.
          SetFeigReaderConfiguration();
          DeviceId = _feigReader.GetPortPara("Device-ID");
          ReaderName = _feigReader.GetReaderName();
        }
        log.Info("Connected to reader " + ReaderName);
        return true;
      } catch (Exception e) {
        log.Error(e);
        return false;
      }
    }

    public void Disconnect() {
      try {
        if (_feigReader != null && _feigReader.Connected) {
          // The field is switched off while the connection is still open. The tag and reader
          // strings are cleared afterwards so that stale values are not reported.
          TurnNfcFieldOnOrOff(false);

          _feigReader.DisConnect();
          DeviceId = string.Empty;
          ReaderName = string.Empty;
          NfcTagSerial = string.Empty;
          NfcTagType = string.Empty;
          NfcTagIcCode = string.Empty;
          NfcProtocol = string.Empty;
          Status = "Disconnected";
        }
      } catch (Exception e) {
        log.Error(e);
      }
    }

    public void TurnNfcFieldOnOrOff(bool on) {

      log.Info($"Reader turn NFC field {(on ? "on" : "off")}");
      // The on or off value is stored in the reader's data first, then the command that applies it
      // is sent.
      _feigReader.SetData("03 10 01 01 01 00 00", (byte)(on ? 1 : 0));
      _feigReader.SendProtocol(CmdRfOnOff);
    }

    /// <summary>        
    /// Reset and read configuration, set operating mode, persistence reset time,
    /// anticollision timeslots and buzzer
    /// </summary>
    private void SetFeigReaderConfiguration() {
      try {
        // err is overwritten by each call and never checked, except for the persistence test. Each
        // optional block has its own catch, so a failure in one does not stop the next.
        int err = 0;
        UInt32 operatingMode;
        err = _feigReader.ResetCompleteConfiguration(true);
        err = _feigReader.ReadCompleteConfiguration(true);
        err = _feigReader.GetConfigPara("OperatingMode.Mode", out operatingMode, true);
        err = _feigReader.SetConfigPara("OperatingMode.Mode", 0u, true);
        err = _feigReader.ApplyConfiguration(true);

        // The -150 sentinel stays in place if TestConfigPara throws, which skips the persistence
        // reset block.
        err = -150;
        try { err = _feigReader.TestConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime"); } catch (Exception) { }
        if (err == StatusOk) {
          UInt32 persistenceResetTime;
          err = _feigReader.GetConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", out persistenceResetTime, true);
          err = _feigReader.SetConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", 0u, true);
          err = _feigReader.ApplyConfiguration(true);
        }

        try { 
          err = _feigReader.GetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", out UInt32 noOfTimeslots, true); 
          err = _feigReader.SetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", (byte)1, true);  //1slot
          err = _feigReader.GetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", out noOfTimeslots, true);
          err = _feigReader.ApplyConfiguration(true);

        } catch (Exception ) {
        }

        try {
          if (_feigReader != null && _feigReader.Connected) {
            byte setBuzzer;
            err = _feigReader.GetConfigPara("DigitalIO.Signaler.Buzzer.ActiveState", out setBuzzer, true);
            err = _feigReader.SetConfigPara("DigitalIO.Signaler.Buzzer.ActiveState", 2, true);
            err = _feigReader.ApplyConfiguration(true);
          }
        } catch (Exception) {
        }

      } catch (Exception) {
      }
    }

    /// <summary>
    /// Returns the IC code from the system information
    /// </summary>
    /// <returns>IC code</returns>
    private byte GetSystemInformationIcCode() {
      try {
        // A second attempt asks for response length 136. If that one throws too, the exception
        // goes up to IdentifyIc and then to DetectTag's catch.
        return _cmdExecuter.GetSystemInformationIcCode(120);
      } catch (Exception e) {
        log.Error(e);
        return _cmdExecuter.GetSystemInformationIcCode(136);
      }
    }

    public bool DetectTag() {
      // The serial is cleared first, so a failed detection leaves it empty. Type and IC code keep
      // their earlier values until a tag is found.
      NfcTagSerial = string.Empty;
      _feigReader.SetData("03 10 08 00 01 00 00", (byte)1);
      _feigReader.SetData("03 10 08 01 01 00 00", (byte)0);
      try {
        _feigReader.ResetTable(2);
        _feigReader.SendProtocol(CmdRfReset);

        int inventoryStatus = _feigReader.SendProtocol(CmdIsoHostCommand);
        switch (inventoryStatus) {
          case StatusMoreData:
            break;
          case StatusOk:
            break;
          default:
            ReportError(inventoryStatus);
            return false;
        }

        // While the reader reports more data, the inventory is repeated with one data value
        // changed, until the status is no longer more-data.
        while (_feigReader.GetLastStatus() == StatusMoreData) {
          _feigReader.SetData("03 10 08 01 01 07 01", (byte)1);
          _feigReader.SendProtocol(CmdIsoHostCommand);
        }
        
        if (_feigReader.GetTableLength(2) <= 0) {
          log.Error("Wrong table length");
          return false;
        }
        // Only entry 0 of table 2 is used, so with several tags only the first is identified.
        _feigReader.GetTableData(0, 2, 0x08000002, out string blkData);

        NfcTagSerial = blkData;
        _feigReader.GetTableData(0, 2, 0x08000001, out blkData);
        NfcTagType = DecodeTagType(blkData);
        log.Info("NFC Tag found " + NfcTagSerial);

        // The serial must be stored before this call, because IdentifyIc sends commands built from
        // it.
        NfcTagIcCode = IdentifyIc(NfcTagSerial);
        Status = "Connected and Tag found";
        return true;
      } catch (Exception e) { log.Error(e); return false; }
    }

    private string IdentifyIc(string NfcTagSerial) {
      //Identify chip from Mfg code and chip ID
      ByteArray serialNumber = ByteArray.FromString(NfcTagSerial);
      // The UID must reach the command builder before any tag command is sent, including the
      // system-information request below.
      _cmdExecuter.DistributeUid(serialNumber);
      byte Mfg = serialNumber[1];
      // For manufacturer 0x05 the IC code is taken from serial byte 2 without a tag command. Other
      // manufacturers are queried over the air.
      if (Mfg == 0x05) {
        return DecodeTagIcCode(Mfg, serialNumber[2]);
      }
      return DecodeTagIcCode(Mfg, GetSystemInformationIcCode());
    }

    public ByteArray GetSerialNumber() {
      return ByteArray.FromString(NfcTagSerial);
    }

    /// <summary>
    /// Only NfcReaderException is turned into false. Any other exception propagates to the caller.
    /// </summary>
    public bool PresentSectorPassword(int passwordIndex, string password) {
      try {
        log.Info($"PresentSectorPassword: password index = {passwordIndex} ");
        return _cmdExecuter.PresentSectorPassword(passwordIndex, password);
      } catch (NfcReaderException e) { log.Error(e);
        return false;
      }      
    }

    public bool WriteSectorPassword(int passwordIndex, string password) {
      try {
        log.Info($"WriteSectorPassword: password index = {passwordIndex} ");
        return _cmdExecuter.WriteSectorPassword(passwordIndex, password);
      }catch (NfcReaderException e) { log.Error(e);
        return false;
      }      
    }

    /// <summary>
    /// -100 marks a reader failure, so callers have to tell it apart from a real register value.
    /// </summary>
    public int ReadConfiguration(int registerAddress) {
      try {
        log.Info($"ReadConfiguration: register address = {registerAddress} ");
        return _cmdExecuter.ReadConfiguration(registerAddress);
      }catch (NfcReaderException e) { log.Error(e);
        return -100;
      }     
    }

    /// <summary>
    /// Same -100 failure value as ReadConfiguration. Other results come from the decoder.
    /// </summary>
    public int WriteConfiguration(int registerAddress, byte registerValue) {
      try {
        log.Info($"WriteConfiguration: register address = {registerAddress} value = 0x{registerValue:X2}");
        return _cmdExecuter.WriteConfiguration(registerAddress, registerValue);
      } catch (NfcReaderException e) {
        log.Error(e);
        return -100;
      }      
    }
  }
}
