using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DAL
{
    /// <summary>
    /// Sequence of DALI command steps exported for production equipment.
    /// </summary>
    [XmlRoot(ElementName = "DALISequence", IsNullable = false)]
    public class DALISequence
    {
        public DALISequence()
        {
            DALIStep = new List<DALIStep>();
        }

        /// <summary>
        /// The steps in the order they are sent.
        /// </summary>
        [XmlElement("DALIStep")]
        public List<DALIStep> DALIStep { get; set; }
    }

    /// <summary>
    /// One command of a DALI sequence with the answer expected from the ECG.
    /// </summary>
    public class DALIStep
    {
        [XmlAttribute]
        public int StepAddress { get; set; }

        [XmlAttribute]
        public int NextStepAddress { get; set; }

        [XmlAttribute]
        public int FunctionNr { get; set; }

        [XmlAttribute]
        public int FirstParam { get; set; }

        [XmlAttribute]
        public int SecondParam { get; set; }

        /// <summary>
        /// First parameter as two upper-case hex digits, e.g. "A1" or "FF".
        /// </summary>
        [XmlIgnore]
        public string FirstParamHex
        {
            get
            {
                return FirstParam.ToString("X2");
            }
        }

        [XmlAttribute]
        public int MemAddress { get; set; }

        [XmlAttribute]
        public int DLL_Result { get; set; }

        [XmlAttribute]
        public int DALI_Result { get; set; }

        [XmlAttribute]
        public int BitMask { get; set; }

        [XmlAttribute]
        public string Comment { get; set; }

        [XmlAttribute]
        public string SubdeviceName { get; set; }
    }
}
