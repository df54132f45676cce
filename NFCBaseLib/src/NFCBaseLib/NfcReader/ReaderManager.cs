/*
 * Lists attached USB readers through the FeUsb helper as name and device ID pairs. Scan replaces
 * the list, clears the helper's previous scan list, scans again, then reads each entry's
 * DeviceName and Device-ID. Any exception is swallowed, and whatever entries were added before it
 * remain in the list.
 */
using System;
using System.Collections.Generic;
using log4net;
using LORNEBEX;

namespace NFCBaseLib.NfcReader
{
    public class ReaderManager
    {
        private readonly FeUsb _usbHelper = new FeUsb();
        private List<FeigReaderInfo> _readerList = new List<FeigReaderInfo>();

        /// <summary>
        /// Returns the live list. A reference taken before a rescan keeps pointing at the old list.
        /// </summary>
        public List<FeigReaderInfo> ReaderList
        {
            get { return _readerList; }
        }

        public void Scan()
        {
            _readerList = new List<FeigReaderInfo>();
            try
            {
                _usbHelper.ClearScanList();
                _usbHelper.Scan(15, null);
                var cntFound = _usbHelper.ScanListSize;
                for (var i = 0; i < cntFound; i++)
                {
                    _readerList.Add(GetReaderInfo(i));
                }
            }
            catch (Exception)
            {
            }
        }

        private FeigReaderInfo GetReaderInfo(int scanIndex)
        {
            var info = new FeigReaderInfo();
            info.Name = _usbHelper.GetScanListPara(scanIndex, "DeviceName");
            // Device-ID is read as hex text: "1A2B" becomes 6699, and text that cannot be parsed
            // leaves 0.
            int.TryParse(_usbHelper.GetScanListPara(scanIndex, "Device-ID"), System.Globalization.NumberStyles.HexNumber, null, out info.DeviceId);
            return info;
        }

        public class FeigReaderInfo
        {
            public override string ToString()
            {
                // {1:X} prints the ID in unpadded hex, so 6699 prints as 1A2B.
                return string.Format("{0} {1:X}", Name, DeviceId);
            }
            
            public string Name;
            public int DeviceId;
        }
    }
}
