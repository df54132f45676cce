/*
 * Immutable holder for a GTIN, a firmware version and a hardware version. ToString joins them with
 * hyphens, for example "258-3-1".
 */
namespace NfcDriverIdentification
{
    public class DriverInfo
    {
        public DriverInfo(string gtin, string fwVersion, string hwVersion)
        {
            Gtin = gtin;
            FWVersion = fwVersion;
            HWVersion = hwVersion;
        }
        
        public string Gtin { get; }
        public string FWVersion { get; }
        public string HWVersion { get; }

        public override string ToString()
        {
            return Gtin + "-" + FWVersion + "-" + HWVersion;
        }
    }
}
