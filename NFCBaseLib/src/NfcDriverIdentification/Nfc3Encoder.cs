/*
 * Decodes 8 bytes read from address 0x1C: byte 0 as hardware, byte 1 as firmware and bytes 2–7 as
 * a little-endian GTIN. ReadData must run before Decode.
 */
using NFCBaseLib.NfcReader;
using NFCBaseLib.NfcDataTypes;

namespace NfcDriverIdentification
{
    class Nfc3Encoder : INfcEncoder
    {
        ByteArray _data;

        public DriverInfo Decode()
        {
            var gtin = GetGtin(_data).ToString();
            var fw = _data[1].ToString();
            var hw = _data[0].ToString();
            return new DriverInfo(gtin, fw, hw);
        }

        private object GetGtin(ByteArray data)
        {
            long number = 0;
            for (var i = 0; i < 6; i++)
            {
                // Byte 2 is the least significant: bytes 2–7 reading 02 01 00 00 00 00 give 258.
                number += (long)data[i + 2] << (i * 8);
            }
            return number;
        }

        internal void ReadData(NfcReader reader)
        {
            _data = reader.Read(0x1c, 8);
        }
    }
}
