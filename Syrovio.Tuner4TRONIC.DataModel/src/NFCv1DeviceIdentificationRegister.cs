/*
 * Parses the 18-byte NFCv1 device identification register into the base fields. Within the passed
 * data, bytes 0-5 hold the GTIN, 6 and 7 firmware major and minor, 8-15 the serial number, and 16
 * and 17 hardware major and minor. Multi-byte fields are read most significant byte first.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class NFCv1DeviceIdentificationRegister : DeviceIdentificationRegister
    {
        public NFCv1DeviceIdentificationRegister()
        {
        }

        public NFCv1DeviceIdentificationRegister(ByteArray data)
            : base(data)
        {
            InterpretData(data);
        }

        public float HWMinorVersion { get; set; }

        /// <summary>
        /// The memory-info properties describe the same layout, but InterpretData uses literal
        /// offsets, so a layout change must be made in both.
        /// </summary>
        public override NFCPredefinedMemoryInfo DeviceIdentificationRegisterMemoryInfo => new NFCPredefinedMemoryInfo(0x100, 18);

        protected override NFCPredefinedMemoryInfo GTINMemoryInfo => new NFCPredefinedMemoryInfo(0x00, 6);

        protected override NFCPredefinedMemoryInfo FWMajorVersionMemoryInfo => new NFCPredefinedMemoryInfo(0x06, 1);

        protected NFCPredefinedMemoryInfo FWMinorVersionMemoryInfo => new NFCPredefinedMemoryInfo(0x07, 1);

        protected NFCPredefinedMemoryInfo SerialNumberMemoryInfo => new NFCPredefinedMemoryInfo(0x08, 8);

        protected override NFCPredefinedMemoryInfo HWMajorVersionMemoryInfo => new NFCPredefinedMemoryInfo(0x10, 1);

        protected NFCPredefinedMemoryInfo HWMinorVersionMemoryInfo => new NFCPredefinedMemoryInfo(0x11, 1);

        protected override NFCPredefinedMemoryInfo NFCMajorVersionMemoryInfo => new NFCPredefinedMemoryInfo(0x2, 1);

        /// <summary>
        /// data must start at the register's first byte and hold at least 18 bytes; shorter data
        /// makes the indexer throw.
        /// </summary>
        protected sealed override void InterpretData(ByteArray data)
        {
            GTIN = GetGtin(data.Mid(0, 6));
            FWMajorVersion = data[6];
            FWMinorVersion = data[7];
            SerialNumber = GetSerialNumber(data.Mid(8, 8));
            HWMajorVersion = data[16];
            HWMinorVersion = data[17];
        }

        /// <summary>
        /// Same big-endian fold as GetGtin: seven 00 bytes then 01 give 1, and 00 … 01 00 gives
        /// 256.
        /// </summary>
        private ulong GetSerialNumber(ByteArray data)
        {
            ulong serialNumber = 0;
            for (var i = 0; i < data.Count; i++)
            {
                serialNumber = (serialNumber * 0x100) + data[i];
            }

            return serialNumber;
        }
    }
}
