/*
 * Decodes 20 bytes read from address 0x100: bytes 0–5 as a big-endian GTIN, byte 6 as firmware and
 * byte 16 as hardware, all in decimal. ReadData must run before Decode.
 */
using NFCBaseLib.NfcReader;
using NFCBaseLib.NfcDataTypes;

namespace NfcDriverIdentification
{
    class Nfc1Encoder : INfcEncoder
    {
        ByteArray _data;

        public DriverInfo Decode()
        {
            var gtin = GetGtin(_data);
            var fw = _data[6].ToString();
            var hw = _data[16].ToString();
            return new DriverInfo(gtin, fw, hw);
        }

        private string GetGtin(ByteArray data)
        {
            var number = (long)0;
            for (var i = 0; i < 6; i++)
            {
                // For example, bytes 00 00 00 00 01 02 give 258.
                number = (number * 256) + data[i];
            }
            return number.ToString();
        }

        internal void ReadData(NfcReader reader)
        {
            _data = reader.Read(0x100, 20);
        }
    }
}
