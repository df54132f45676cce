using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Identifies the LEDModule types.
    /// </summary>
    public enum TWLEDModuleType
    {
        /// <summary>
        /// Module type that is not valid.
        /// </summary>
        Invalid = -2,

        /// <summary>
        /// Module that carries its physical coolest and warmest colour temperatures.
        /// </summary>
        [XmlEnum("C")]
        Casambi = 8,

        /// <summary>
        /// default value.
        /// </summary>
        Undefined = -1,

        /// <summary>
        /// Basic mode of LEDModule
        /// </summary>
        [XmlEnum("B")]
        BasicMode    = 0,

        /// <summary>
        /// Premium mode of LEDModule
        /// </summary>
        [XmlEnum("P")]
        PremiumMode  = 2,

        /// <summary>
        /// Advanced mode of LEDModule
        /// </summary>
        [XmlEnum("A")]
        AdvancedMode = 6,

        // Module types the LED module files of the other versions name.
        CctTuning = 9,
        PWM = 10,
        IB = 11,
        TypeC = 12,
        Passive = 13,
        MultiChannel_2_0_45W = 14,
        MultiChannel_2_0_70W = 15,
        TunableWhiteModule = 16,
        DT8 = 17,
        RGBWA = 18,

        // Other names of the types above, with the same file letter (ToString may give either
        // name); the "Select existing LED Module" entry has no type.
        [XmlEnum("B")]
        Basic = BasicMode,
        [XmlEnum("A")]
        Advanced = AdvancedMode,
        [XmlEnum("P")]
        Advanced_Premium = PremiumMode,
        NONE = Undefined,
        CUSTOM = Undefined
    }
}
