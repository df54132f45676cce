/*
 * Collects shared constants: sub-device program names as strings, the integers 0, 1 and 2 with a
 * helper that turns an int into text in the current culture, and an enum whose three members carry
 * the same numbers 0, 1 and 2. The string and int fields are const, so their values are copied
 * into each caller at compile time, and changing one means rebuilding the code that uses it.
 */
using System.Globalization;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Program names of the sub-devices that the feature mapper knows.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Unlike most names here, this one has no dash-number suffix; the two bank names below
        /// also carry their number directly in the name.
        /// </summary>
        public const string SDIM = "LANVIDOR";
        public const string ASTRO3DIM = "Astro-0";
        public const string ASTRO4DIM = "Astro-1";
        public const string ASTRO24DIM = "Astro-2";
        public const string ASTRO2DIM = "AstroA-0";
        public const string OTCONFIG = "OTConfig-0";
        public const string OTCONFIG1 = "OTConfig-1";
        public const string OTCONFIG2 = "OTConfig-2";
        public const string OTCONFIG3 = "OTConfig-3";
        public const string OPSCUR = "OpsCur-0";
        public const string QTICONFIG = "QTiConfig-0";
        public const string EMERGENCY = "Emergency-0";
        public const string MAINDIM = "MD-0";
        public const string PWD = "Pwd1-1";
        public const string EOL = "EOL-0";
        public const string EOLA = "EOLA-0";
        public const string PresenceDetection = "PD-0";
        public const string TERMALPROT3DIM = "ThermProt-1";
        public const string TERMALPROT4DIM = "ThermProt-2";
        public const string TERMALPROT2DIM = "ThermProtA-0";
        public const string TERMALPROTDEXAL = "ThermProtA-1";
        public const string CONSTANTLUMEN = "ConstLum-0";
        public const string CONSTANTLUMEN2DIM = "ConstLumA-0";
        public const string InfoPage = "Info-0";
        /// <summary>
        /// SD0 and SD1 share one base name and differ only in the suffix, as do the OTConfig,
        /// TDiCorridor, GFM and ThermProt entries; each suffix is its own name, so a new variant
        /// needs a new constant.
        /// </summary>
        public const string SD0 = "SD-0";
        public const string SD1 = "SD-1";
        public const string TDICORRIDOR = "TDiCorridor-0";
        public const string TDICORRIDOR1 = "TDiCorridor-1";
        public const string TDICORRIDOR5 = "TDiCorridor-5";
        public const string ZEROTOTEN0 = "ZeroToTen-0";
        public const string VAUX = "Vaux-0";
        public const string DRIVERGUARD = "DG-0";
        public const string BANK1 = "Bank1";
        public const string BANK207 = "Bank207";
        public const string MODELINFO = "ModelInfo-0";
        public const string TUNINGFACTOR = "TF-0";
        public const string CONFIGLOCK = "MSK-0";
        public const string DIM2DARK = "D2D-0";
        public const string GFM0 = "GFM-0";
        public const string GFM1 = "GFM-1";
        public const string ValData = "ValData-0";
        public const string ValData202 = "ValData202-0";
        public const string ValData203 = "ValData203-0";
        public const string ValData204 = "ValData204-0";
        public const string ValData205 = "ValData205-0";
        public const string ValData206 = "ValData206-0";
        public const string TWA = "TWA-0";
        public const string DALI_DT6_GENERIC = "DALI-DT6-0";
        public const string DT8TWPgmName = "DALI-DT8TW-0";
        public const string DIMMINGA0 = "DimmingA-0";
        public const string DEXALPSUA0 = "DexalA-0";
        public const string DEXALPSU = "DexalPSU-0";
        public const string PWMCONFIG = "PwmConfig-0";
        public const string D2W = "D2W-0";
    }

    /// <summary>
    /// DALI device type numbers as the device type attribute of a DALI property holds them.
    /// </summary>
    public static class IntegerConstants
    {
        /// <summary>
        /// Same numbers as the three MPCPropertyDeviceType members, so
        /// (int)MPCPropertyDeviceType.Tc equals Two.
        /// </summary>
        public const int Zero = 0;
        public const int One = 1;
        public const int Two = 2;

        /// <summary>
        /// The number as text in the current culture.
        /// </summary>
        public static string ToStringCC(this int value)
        {
            // Formats in the current culture, while ReadAttrInt in XmlTextReaderEx parses in the
            // invariant culture; for non-negative values both use the same digits, so 2 becomes
            // "2" either way.
            return value.ToString(CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Device type attribute of a DALI property: 0 for the general DALI settings, 1 for the
    /// settings of the LED device type, 2 for the tunable colour temperature settings.
    /// </summary>
    public enum MPCPropertyDeviceType
    {
        /// <summary>
        /// The explicit values keep each member equal to its IntegerConstants counterpart;
        /// renumbering a member would break that match.
        /// </summary>
        Normal = 0,
        Fixed = 1,
        Tc = 2
    }
}
