/*
 * Decodes the CRC-checked block from address 0 that the caller passes in: bytes 1–6 as a
 * big-endian GTIN, byte 7 as firmware and byte 9 as hardware, all in decimal.
 */
using NFCBaseLib.NfcDataTypes;

namespace NfcDriverIdentification
{
    class Nfc2Encoder : INfcEncoder
    {
        ByteArray _data;

        public Nfc2Encoder(ByteArray data)
        {
            _data = data;
        }

        public DriverInfo Decode()
        {
            var gtin = GetGtin(_data).ToString();
            var fw = _data[7].ToString();
            var hw = _data[9].ToString();
            return new DriverInfo(gtin, fw, hw);
        }

        private long GetGtin(ByteArray data)
        {
            var number = (long)0;
            for (var i = 1; i <= 6; i++)
            {
                // Byte 0 is skipped; bytes 1–6 reading 00 00 00 00 01 02 give 258.
                number = (number * 256) + data[i];
            }
            return number;
        }
    }
}
