// Stand-in for the reader SDK's FedmIscReader: the host side of one simulated USB reader (see FeUsb)
// with its data store, configuration, transponder table and protocol commands. Tag commands act on
// the SimulatedTag read from the file named by NFC_TAG_FILE.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORNEBEX
{
    public class FedmIscReader
    {
        public const int ErrorNotConnected = -1;
        public const int ErrorNoDevice = -2;
        public const int ErrorUnknownParameter = -3;
        public const int ErrorTableIndex = -4;

        private const byte StatusOk = 0x00;
        private const byte StatusNoTransponder = 0x01;
        private const byte StatusUnknownCommand = 0x80;
        private const byte StatusIsoError = 0x95;

        private const string IdHostCommand = "03 10 08 00 01 00 00";
        private const string IdRfOn = "03 10 01 01 01 00 00";
        private const string IdUid = "03 10 110 00 96 00 00";
        private const string IdBlockAddress = "03 10 09 02 02 00 00";
        private const string IdBlockAddressShort = "03 10 09 03 01 00 00";
        private const string IdBlockCount = "03 10 09 04 01 00 00";
        private const string IdIsoError = "03 10 11 25 01 00 00";

        private static readonly Dictionary<string, long> DefaultConfig = new Dictionary<string, long>
        {
            { "OperatingMode.Mode", 0 },
            { "Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", 1 },
            { "Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", 16 },
            { "DigitalIO.Signaler.Buzzer.ActiveState", 1 },
            { "DigitalIO.Signaler.Buzzer.IdleState", 2 },
        };

        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();
        private readonly List<FedmIsoTableItem> _isoTable = new List<FedmIsoTableItem>();
        private Dictionary<string, long> _config = new Dictionary<string, long>(DefaultConfig);
        private FeUsb.Device _device;
        private SimulatedTag _tag;
        private bool _rfOn;
        private int _lastStatus;
        private int _isoTableSize = 1;

        public bool Connected => _device != null;

        /// <summary>
        /// Only the table size is kept in this stub. The table ID and the receive and transmit
        /// block layout are ignored, whereas the SDK sizes its data buffers from them.
        /// </summary>
        public void SetTableSize(int tableID, int size, int rxDbBlocks, int rxDbBlockSize, int txDbBlocks, int txDbBlockSize)
        {
            _isoTableSize = size;
        }

        /// <summary>
        /// Device ID 0 opens the first reader found on the bus.
        /// </summary>
        public void ConnectUSB(int deviceID)
        {
            _device = FeUsb.Devices.FirstOrDefault(d => deviceID == 0 || d.Id == (uint)deviceID)
                ?? throw new FePortDriverException(GetErrorText(ErrorNoDevice));
            _rfOn = true;
        }

        /// <summary>
        /// The simulation has no reader on a serial port.
        /// </summary>
        public void ConnectCOMM(int portNumber, bool openPort)
        {
            throw new FePortDriverException("COM" + portNumber + ": " + GetErrorText(ErrorNoDevice));
        }

        public void DisConnect()
        {
            _device = null;
            _tag = null;
        }

        public string GetPortPara(string para)
        {
            return para == "Device-ID" ? _device?.Id.ToString("X8") : null;
        }

        public string GetReaderName()
        {
            return _device?.Name;
        }

        public FedmIscReaderInfo ReadReaderInfo()
        {
            if (!Connected)
            {
                throw new FedmException(GetErrorText(ErrorNotConnected));
            }
            return new FedmIscReaderInfo(_device);
        }

        public int GetLastStatus()
        {
            return _lastStatus;
        }

        public string GetStatusText(byte status)
        {
            switch (status)
            {
                case StatusOk: return "OK";
                case StatusNoTransponder: return "No Transponder";
                case StatusUnknownCommand: return "Unknown Command";
                case StatusIsoError: return "ISO 15693 Error";
                default: return $"Status 0x{status:X2}";
            }
        }

        public string GetErrorText(int error)
        {
            switch (error)
            {
                case ErrorNotConnected: return "No reader connected";
                case ErrorNoDevice: return "No reader found with this device ID";
                case ErrorUnknownParameter: return "Parameter not supported by this reader";
                case ErrorTableIndex: return "Table index out of range";
                default: return "Error " + error;
            }
        }

        #region Data store

        public int SetData(string id, byte data) => Store(id, data);
        public int SetData(string id, long data) => Store(id, data);
        public int SetData(string id, bool data) => Store(id, data ? 1 : 0);
        public int SetData(string id, string data) => Store(id, data);

        public int GetData(string id, out byte data)
        {
            data = _data.TryGetValue(id, out object value) && value is long number ? (byte)number : (byte)0;
            return value == null ? ErrorUnknownParameter : 0;
        }

        private int Store(string id, object value)
        {
            _data[id] = value is string ? value : Convert.ToInt64(value);
            return 0;
        }

        private long Number(string id) => _data.TryGetValue(id, out object value) && value is long number ? number : 0;

        #endregion

        #region Configuration

        public int ResetCompleteConfiguration(bool eeprom = false)
        {
            _config = new Dictionary<string, long>(DefaultConfig);
            return Connected ? 0 : ErrorNotConnected;
        }

        /// <summary>
        /// This stub reads nothing and only reports whether a reader is connected. The SDK reads
        /// the reader's configuration into its memory.
        /// </summary>
        public int ReadCompleteConfiguration(bool eeprom = false) => Connected ? 0 : ErrorNotConnected;

        public int ApplyConfiguration(bool eeprom = false) => Connected ? 0 : ErrorNotConnected;

        public int TestConfigPara(string id) => _config.ContainsKey(id) ? 0 : ErrorUnknownParameter;

        public int GetConfigPara(string id, out uint data, bool eeprom = false)
        {
            int error = GetConfig(id, out long value);
            data = (uint)value;
            return error;
        }

        public int GetConfigPara(string id, out byte data, bool eeprom = false)
        {
            int error = GetConfig(id, out long value);
            data = (byte)value;
            return error;
        }

        public int SetConfigPara(string id, uint data, bool eeprom = false) => SetConfig(id, data);
        public int SetConfigPara(string id, byte data, bool eeprom = false) => SetConfig(id, data);
        public int SetConfigPara(string id, int data, bool eeprom = false) => SetConfig(id, data);
        public int SetConfigPara(string id, long data, bool eeprom = false) => SetConfig(id, data);

        private int GetConfig(string id, out long value)
        {
            value = 0;
            return !Connected ? ErrorNotConnected : _config.TryGetValue(id, out value) ? 0 : ErrorUnknownParameter;
        }

        private int SetConfig(string id, long value)
        {
            int error = !Connected ? ErrorNotConnected : TestConfigPara(id);
            if (error == 0)
            {
                _config[id] = value;
            }
            return error;
        }

        #endregion

        #region Transponder table

        public void ResetTable(int tableID)
        {
            _isoTable.Clear();
        }

        public int GetTableLength(int tableID) => _isoTable.Count;

        public FedmTableItem GetTableItem(int idx, int tableID)
        {
            if (idx < 0 || idx >= _isoTable.Count)
            {
                throw new FedmException(GetErrorText(ErrorTableIndex));
            }
            return _isoTable[idx];
        }

        public int FindTableIndex(int startIdx, int tableID, long dataID, string value)
        {
            return _isoTable.FindIndex(startIdx, item => item.GetData(dataID, out string data) == 0 && string.Equals(data, value, StringComparison.OrdinalIgnoreCase));
        }

        public int GetTableData(int idx, int tableID, long dataID, out string data)
        {
            data = null;
            return idx < 0 || idx >= _isoTable.Count ? ErrorTableIndex : _isoTable[idx].GetData(dataID, out data);
        }

        public int GetTableData(int idx, int tableID, long dataID, out byte data)
        {
            data = 0;
            return idx < 0 || idx >= _isoTable.Count ? ErrorTableIndex : _isoTable[idx].GetData(dataID, out data);
        }

        public int SetTableData(int idx, int tableID, long dataID, int blockAdr, int blockCount, int blockSize, byte[] data)
        {
            if (idx < 0 || idx >= _isoTable.Count)
            {
                return ErrorTableIndex;
            }
            for (int i = 0; i < blockCount; i++)
            {
                _isoTable[idx].SetData(dataID, blockAdr + i, data.Skip(i * blockSize).Take(blockSize).ToArray());
            }
            return 0;
        }

        #endregion

        #region Protocols

        /// <summary>
        /// 0x69 RF reset, 0x6A RF field on/off, 0xB0 ISO 15693 host command (Inventory, Read/Write
        /// Multiple Blocks, Get System Information), 0xB1 transponder security command. Returns the
        /// reader status, or a negative error when no reader is connected.
        /// </summary>
        public int SendProtocol(byte cmd)
        {
            if (!Connected)
            {
                return ErrorNotConnected;
            }
            _tag = _tag ?? SimulatedTag.Load();
            switch (cmd)
            {
                case 0x69:
                    _rfOn = true;
                    return _lastStatus = StatusOk;
                case 0x6A:
                    _rfOn = (Number(IdRfOn) & 1) != 0;
                    return _lastStatus = StatusOk;
                case 0xB0:
                    return _lastStatus = HostCommand((byte)Number(IdHostCommand));
                case 0xB1:
                    // The simulated tag has no protected sectors, so a presented password opens nothing
                    // and is accepted.
                    return _lastStatus = TagInField() ? StatusOk : StatusNoTransponder;
                default:
                    return _lastStatus = StatusUnknownCommand;
            }
        }

        /// <summary>
        /// 0xBF transparent command: the ISO 15693 request frame starts after five bytes of radio
        /// settings (mode, response length, timing). rsp is the tag's answer with CRC in hex.
        /// </summary>
        public int SendProtocol(byte cmd, string data, out string rsp)
        {
            rsp = string.Empty;
            if (!Connected)
            {
                return ErrorNotConnected;
            }
            _tag = _tag ?? SimulatedTag.Load();
            if (cmd != 0xBF)
            {
                return _lastStatus = StatusUnknownCommand;
            }
            byte[] answer = TagInField() ? _tag.Execute(Convert.FromHexString(data).Skip(5).ToArray()) : null;
            if (answer == null)
            {
                return _lastStatus = StatusNoTransponder;
            }
            rsp = Convert.ToHexString(SimulatedTag.AppendCrc(answer));
            return _lastStatus = StatusOk;
        }

        private bool TagInField() => _rfOn && _tag != null;

        private byte HostCommand(byte isoCmd)
        {
            if (!TagInField())
            {
                return StatusNoTransponder;
            }
            string uid = Convert.ToHexString(_tag.Uid);
            if (isoCmd == 0x01)
            {
                _isoTable.Clear();
                if (_isoTableSize > 0)
                {
                    _isoTable.Add(new FedmIsoTableItem(uid));
                }
                return StatusOk;
            }
            int idx = FindTableIndex(0, 2, FedmTableItem.Snr, _data.TryGetValue(IdUid, out object selected) ? selected as string : uid);
            if (idx < 0)
            {
                return StatusNoTransponder;
            }
            FedmIsoTableItem item = _isoTable[idx];
            int block = (int)(_data.ContainsKey(IdBlockAddress) ? Number(IdBlockAddress) : Number(IdBlockAddressShort));
            int count = (int)Number(IdBlockCount);
            switch (isoCmd)
            {
                case 0x23:
                case 0x24:
                    if (block + count > _tag.BlockCount)
                    {
                        // ISO error 0x10: block not available.
                        _data[IdIsoError] = 0x10L;
                        return StatusIsoError;
                    }
                    for (int i = block; i < block + count; i++)
                    {
                        if (isoCmd == 0x23)
                        {
                            item.RxDB[i] = _tag.ReadBlocks(i, 1);
                        }
                        else
                        {
                            _tag.WriteBlocks(i, item.TxDB.TryGetValue(i, out byte[] data) ? data : new byte[SimulatedTag.BlockSize]);
                        }
                    }
                    return StatusOk;
                case 0x2B:
                    item.IcRef = _tag.IcRef;
                    return StatusOk;
                default:
                    return StatusUnknownCommand;
            }
        }

        #endregion
    }
}
