using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Identifies the LEDModule types.
    /// </summary>
    public enum TWLEDModuleType
    {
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
