/*
 * Decodes the 4-byte NFCv2 status register. Byte 0 carries both the power-on state (high nibble)
 * and an error code (low nibble), and byte 1 is kept as Reserved. Bytes 2-3 are described as a CRC
 * but are not read here.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class NFCv2StatusRegister : StatusRegister
    {
        public NFCv2StatusRegister()
        {
        }

        public NFCv2StatusRegister(ByteArray data)
            : base(data)
        {
            InterpretData(data);
        }

        public int StatusRegisterSize => 4;

        public byte Reserved { get; private set; }

        protected override NFCPredefinedMemoryInfo EcgPowerOnStatusMemoryInfo => new NFCPredefinedMemoryInfo(0, 1);

        protected override NFCPredefinedMemoryInfo ErrorMemoryInfo => new NFCPredefinedMemoryInfo(0, 1);

        protected NFCPredefinedMemoryInfo ReservedMemoryInfo => new NFCPredefinedMemoryInfo(1, 1);

        protected NFCPredefinedMemoryInfo CRCAddressMemoryInfo => new NFCPredefinedMemoryInfo(2, 2);

        protected sealed override void InterpretData(ByteArray data)
        {
            EcgPowerOnStatus = GetEcgPowerOnStatus(data[0]);
            Error = GetEcgError(data[0]);
            Reserved = data[1];
        }

        /// <summary>
        /// High nibble 0xA or 0x5 means on, 0x0 means off, and any other is invalid: 0xA3 is on,
        /// 0x12 is invalid.
        /// </summary>
        protected override EcgPowerOnState GetEcgPowerOnStatus(byte status)
        {
            if ((status & 0xf0) == 0xa0 || (status & 0xf0) == 0x50)
            {
                return EcgPowerOnState.EcgOn;
            }

            if ((status & 0xf0) == 0x00)
            {
                return EcgPowerOnState.EcgOff;
            }

            return EcgPowerOnState.InvalidState;
        }

        /// <summary>
        /// Keeps only the low nibble, so 0xA3 gives error 3.
        /// </summary>
        protected override byte GetEcgError(byte status)
        {
            return (byte)(status & 0x0f);
        }
    }
}
