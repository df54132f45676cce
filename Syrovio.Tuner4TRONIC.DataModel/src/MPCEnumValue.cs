/*
 * XML-serializable pair mapping one numeric enumeration value to its display label.
 */
using System;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [Serializable]
    public class MPCEnumValue
    {
        [XmlAttribute]
        public int Value { get; set; }

        [XmlAttribute]
        public string Label { get; set; }
    }
}
