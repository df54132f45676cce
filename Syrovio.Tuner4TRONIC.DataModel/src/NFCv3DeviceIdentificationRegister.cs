/*
 * Describes an 8-byte identification window at address 0x1C holding the hardware major version,
 * the firmware major version and a 6-byte GTIN at successive addresses. The address properties and
 * InterpretData describe the same layout, with InterpretData reading offsets relative to 0x1C.
 */
using Syrovio.Tools;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class NFCv3DeviceIdentificationRegister : DeviceIdentificationRegister
    {
        public NFCv3DeviceIdentificationRegister ()
        {
        }

        public NFCv3DeviceIdentificationRegister (ByteArray data) : base (data)
        {
            InterpretData (data);
        }

        public override NFCPredefinedMemoryInfo DeviceIdentificationRegisterMemoryInfo
        {
            get
            {               
                return new NFCPredefinedMemoryInfo(0x1C, 8);
            }
        }
                
        protected override NFCPredefinedMemoryInfo GTINMemoryInfo 
        { 
            get
            {
                return new NFCPredefinedMemoryInfo(0x1E, 6);
            }
        }
        
        
        protected override NFCPredefinedMemoryInfo FWMajorVersionMemoryInfo 
        { 
            get
            {
                return new NFCPredefinedMemoryInfo(0x1D, 1);
            }
        }
        
        
        
        protected override NFCPredefinedMemoryInfo HWMajorVersionMemoryInfo 
        { 
            get
            {
                return new NFCPredefinedMemoryInfo(0x1C, 1);
            }
        }

        
        protected override NFCPredefinedMemoryInfo NFCMajorVersionMemoryInfo 
        { 
            get
            {
                // Zero address and length: this layout has no NFC major version field.
                return new NFCPredefinedMemoryInfo(0, 0);
            }
        }

        protected sealed override void InterpretData (ByteArray data)
        {
            // Offsets are relative to window start 0x1C: byte 0 is 0x1C (hardware), byte 1 is 0x1D
            // (firmware), and bytes 2-7 are 0x1E-0x23 (GTIN).
            GTIN = GetGtinLSBFirst (data.Mid (2, 6));

            FWMajorVersion = data [1];
            HWMajorVersion = data [0];
        }
    }
}
