/*
 * Abstract base for a device identification register: it holds the decoded identity fields, and
 * each subclass supplies the memory locations of those fields plus an InterpretData that fills
 * them. The byte constructor passes the data to CrcValidator, and subclasses parse it afterwards.
 * Two helpers turn a run of bytes into a GTIN, one for each byte order.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "May impact calculations")]
    public abstract class DeviceIdentificationRegister : CrcValidator
    {
        protected abstract void InterpretData(ByteArray data);

        public DeviceIdentificationRegister()
        {
        }

        public DeviceIdentificationRegister(ByteArray data)
            : base(data)
        {
        }

        public ulong GTIN { get; set; }

        public byte FWMajorVersion { get; set; }

        public byte FWMinorVersion { get; set; }

        public byte HWMajorVersion { get; set; }

        public byte NFCMajorVersion { get; set; }

        public ulong SerialNumber { get; set; }

        public abstract NFCPredefinedMemoryInfo DeviceIdentificationRegisterMemoryInfo { get; }

        protected abstract NFCPredefinedMemoryInfo GTINMemoryInfo { get; }

        protected abstract NFCPredefinedMemoryInfo FWMajorVersionMemoryInfo { get; }

        protected abstract NFCPredefinedMemoryInfo HWMajorVersionMemoryInfo { get; }

        protected abstract NFCPredefinedMemoryInfo NFCMajorVersionMemoryInfo { get; }

        /// <summary>
        /// Most significant byte first: 00 00 00 01 02 03 gives 0x010203 = 66051; up to 8 bytes fit
        /// in the ulong.
        /// </summary>
        protected ulong GetGtin(ByteArray data)
        {
            ulong gtin = 0;
            for (var i = 0; i < data.Count; i++)
            {
                gtin = (gtin * 0x100) + data[i];
            }

            return gtin;
        }

        /// <summary>
        /// Least significant byte first: 03 02 01 gives 0x010203, the same value GetGtin gets from
        /// 01 02 03.
        /// </summary>
        protected ulong GetGtinLSBFirst(ByteArray data)
        {
            ulong gtin = 0;
            for (var i = 0; i < data.Count; i++)
            {
                gtin += (ulong)data[i] << (i * 8);
            }

            return gtin;
        }
    }
}
