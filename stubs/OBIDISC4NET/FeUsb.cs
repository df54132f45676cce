// Stand-in for the reader SDK's USB bus access (FeUsb, FeUsbScanSearch) and hex helpers (FeHexConvert,
// FEDM.Core.Utility.HexConvert). The bus holds one simulated reader.
using System;
using System.Collections.Generic;

namespace LORNEBEX
{
    public class FeUsbScanSearch
    {
    }

    public class FeUsb
    {
        internal class Device
        {
            public uint Id;
            public string Name;
            public byte ReaderType;
            public byte[] FirmwareVersion;
        }

        /// <summary>
        /// The readers attached to the simulated bus: one reader of type 61.
        /// </summary>
        internal static readonly Device[] Devices =
        {
            new Device { Id = 0x0012D687, Name = "ID ISC.PRH101 (simulated)", ReaderType = 61, FirmwareVersion = new byte[] { 2, 1 } },
        };

        private readonly List<Device> _scanList = new List<Device>();

        public int ScanListSize => _scanList.Count;

        public void ClearScanList()
        {
            _scanList.Clear();
        }

        /// <summary>
        /// Adds the readers not yet in the scan list; the search criteria are not narrowed.
        /// </summary>
        public int Scan(int scanOption, FeUsbScanSearch search)
        {
            foreach (Device device in Devices)
            {
                if (!_scanList.Contains(device))
                {
                    _scanList.Add(device);
                }
            }
            return 0;
        }

        public string GetScanListPara(int index, string para)
        {
            Device device = _scanList[index];
            return para == "Device-ID" ? device.Id.ToString("X8") : para == "DeviceName" ? device.Name : string.Empty;
        }
    }

    public static class FeHexConvert
    {
        public static long HexStringToLong(string hex) => Convert.ToInt64(hex, 16);
    }
}

namespace FEDM.Core.Utility
{
    public static class HexConvert
    {
        public static byte[] HexStringToByteArray(string hex) => Convert.FromHexString(hex.Replace(" ", ""));

        public static string ByteArrayToHexString(byte[] data) => Convert.ToHexString(data);
    }
}
