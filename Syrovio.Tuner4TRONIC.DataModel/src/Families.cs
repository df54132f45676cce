/*
 * Maps a Families element holding repeated Family elements, each with a Name attribute and
 * repeated Generation children, onto lists for XML serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [System.Serializable]
    public class Families
    {
       
        [XmlElement("Family")]
        public List<Family> ListofFamily { get; set; }
    }

    [System.Serializable]
    public  class Family
    {
        [XmlAttribute("Name")]
        public string FamilyName { get; set; }

        [XmlElement("Generation")]
        public List<Generation> ListofGeneration { get; set; }
    }
}
