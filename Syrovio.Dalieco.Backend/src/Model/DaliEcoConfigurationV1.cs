/*
 * Holds a device configuration that XML serialization writes as a "DeParameters" element, with a
 * version attribute and two child sub-configurations, "Dependent" and "Independent". The
 * constructor creates both children and subscribes OnPropertyChanged to their PropertyChanged
 * events. Replacing a child through its property moves that subscription from the old object to
 * the new one, so changes inside the current children reach this model's listeners.
 */
using System;
using Syrovio.Tools;
using Syrovio.Tools.Mvvm;
using Syrovio.Dalieco.Protocol;
using System.Xml.Serialization;

namespace Syrovio.Dalieco.Backend.Model
{
    [Serializable]
    [XmlType("DeParameters")]
    public class DaliEcoConfigurationV1 : BaseModel
    {
        /// <summary>
        /// Stored as bytes 0 to 6, with NONE as the last value, 6.
        /// </summary>
        public enum Modes : byte
        {
            SINGLE_OFFICE = 0,
            OPEN_PLAN_OFFICE = 1,
            CORRIDOR = 2,
            MEETING_CLASS_ROOM = 3,
            SANITARY_ROOM = 4,
            STAIRCASE = 5,
            NONE = 6
        }

        private string _softwareVersion;

        public const string XmlElementMode = "Mode";
        public const string XmlElementControlID = "ControlID";

        /// <summary>
        /// Copied into Version by the constructor, so every new instance reports model version 1.
        /// </summary>
        private const uint ModelVersion = 1;


        #region Sub Configuration
        private DaliecoModeDependentV1 baseFunctions;

        private DaliecoModeIndependentV1 advancedFunctions;

        #endregion



        #region Constructors and Assignment
        public DaliEcoConfigurationV1()
            : this(Modes.NONE)
        {
        }

        public DaliEcoConfigurationV1(Modes defaultMode)// Constructor 
        {
            Version = ModelVersion;

            baseFunctions = new DaliecoModeDependentV1();
            // Mode is built from the bytes 0 (SINGLE_OFFICE), 5 (STAIRCASE) and the given default;
            // the parameterless constructor passes NONE, so the default argument is 6.
            baseFunctions.Mode = new Entity<byte>(Convert.ToByte(Modes.SINGLE_OFFICE), Convert.ToByte(Modes.STAIRCASE), Convert.ToByte(defaultMode));
            baseFunctions.PropertyChanged += OnPropertyChanged;



            advancedFunctions = new DaliecoModeIndependentV1();
            advancedFunctions.PropertyChanged += OnPropertyChanged;

        }
        #endregion

        #region Properties
        #region XML

        /// <summary>
        /// Written as an attribute on the "DeParameters" element rather than as a child element.
        /// </summary>
        [XmlAttribute]
        public string SoftwareVersion
        {
            get
            {
                return _softwareVersion;
            }

            set
            {
                _softwareVersion = value;
            }
        }
        #endregion

        [XmlElement("Dependent")]
        public DaliecoModeDependentV1 ModeDependent
        {
            get
            {
                return baseFunctions;
            }
            set
            {
                // Assigning the object already held is skipped, so the handler is not attached
                // twice.
                if (value != ModeDependent)
                {
                    // The handler is detached first, so the replaced object no longer raises
                    // changes on this model.
                    if (ModeDependent != null)
                        ModeDependent.PropertyChanged -= OnPropertyChanged;

                    baseFunctions = value;

                    ModeDependent.PropertyChanged += OnPropertyChanged;

                    RaisePropertyChanged("BaseFunctionConfiguration");
                }
            }
        }

        [XmlElement("Independent")]
        public DaliecoModeIndependentV1 ModeIndependent
        {
            get
            {
                return advancedFunctions;
            }
            set
            {
                if (value != ModeIndependent)
                {
                    // The handler is detached here for the same reason as in ModeDependent.
                    if (ModeIndependent != null)
                        ModeIndependent.PropertyChanged -= OnPropertyChanged;

                    advancedFunctions = value;

                    ModeIndependent.PropertyChanged += OnPropertyChanged;

                    RaisePropertyChanged("AdvancedFunctionConfiguration");
                }
            }
        }

        #endregion
    }
}
