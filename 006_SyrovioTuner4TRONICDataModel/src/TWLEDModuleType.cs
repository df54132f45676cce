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
        AdvancedMode = 6
    }
}
