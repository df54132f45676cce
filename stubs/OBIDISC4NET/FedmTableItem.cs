// Stand-in for the reader SDK's transponder table entries (FedmTableItem, FedmIsoTableItem), its
// reader information (FedmIscReaderInfo) and its exceptions (FedmException, FePortDriverException).
using System;
using System.Collections.Generic;

namespace LORNEBEX
{
    public class FedmTableItem
    {
        public const long TrType = 0x08000001;
        public const long Snr = 0x08000002;
        public const long IcRefId = 0x0800000E;
        public const long RxDb = 0x04000001;
        public const long TxDb = 0x04000002;
        public const long BlockSizeId = 0x04000004;

        internal readonly Dictionary<int, byte[]> RxDB = new Dictionary<int, byte[]>();
        internal readonly Dictionary<int, byte[]> TxDB = new Dictionary<int, byte[]>();
        internal string Uid;
        internal byte IcRef;
        internal byte BlockSize = SimulatedTag.BlockSize;

        /// <summary>
        /// Only the block size can be set as a single value.
        /// </summary>
        public int SetData(long dataID, long data)
        {
            if (dataID != BlockSizeId)
            {
                return FedmIscReader.ErrorUnknownParameter;
            }
            BlockSize = (byte)data;
            return 0;
        }

        public int SetData(long dataID, int blockNr, byte[] data)
        {
            (dataID == RxDb ? RxDB : TxDB)[blockNr] = (byte[])data.Clone();
            return 0;
        }

        /// <summary>
        /// The serial number (UID) comes as hex text, the transponder type 03 (ISO 15693) too.
        /// </summary>
        public int GetData(long dataID, out string data)
        {
            data = dataID == Snr ? Uid : dataID == TrType ? "03" : null;
            return data == null ? FedmIscReader.ErrorUnknownParameter : 0;
        }

        public int GetData(long dataID, out byte data)
        {
            data = dataID == TrType ? (byte)0x03 : dataID == IcRefId ? IcRef : dataID == BlockSizeId ? BlockSize : (byte)0;
            return dataID == TrType || dataID == IcRefId || dataID == BlockSizeId ? 0 : FedmIscReader.ErrorUnknownParameter;
        }

        /// <summary>
        /// A block that was not received gives an empty array.
        /// </summary>
        public int GetData(long dataID, int blockNr, out byte[] data)
        {
            data = (dataID == TxDb ? TxDB : RxDB).TryGetValue(blockNr, out byte[] block) ? (byte[])block.Clone() : new byte[0];
            return 0;
        }
    }

    public class FedmIsoTableItem : FedmTableItem
    {
        internal FedmIsoTableItem(string uid)
        {
            Uid = uid;
        }
    }

    public class FedmIscReaderInfo
    {
        private readonly uint _deviceID;

        internal FedmIscReaderInfo(FeUsb.Device device)
        {
            _deviceID = device.Id;
            ReaderType = device.ReaderType;
            RfcSwVer = device.FirmwareVersion;
        }

        public byte ReaderType { get; }

        /// <summary>
        /// Firmware version of the reader's RF controller: major, minor.
        /// </summary>
        public byte[] RfcSwVer { get; }

        public uint GetDeviceID() => _deviceID;
    }

    public class FedmException : Exception
    {
        public FedmException(string message) : base(message)
        {
        }
    }

    public class FePortDriverException : Exception
    {
        public FePortDriverException(string message) : base(message)
        {
        }
    }
}
