using System.Xml.Serialization;


namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// MPC exponential value
    /// </summary>
    [System.Serializable]
    public class MPCExpValue
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [XmlAttribute]
        public decimal Value { get; set; }
    }
}
