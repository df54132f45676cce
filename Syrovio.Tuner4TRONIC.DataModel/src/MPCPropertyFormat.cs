using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.Common.Helper;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Property format class
    /// </summary>
    [System.Serializable]
    public class MPCPropertyFormat
    {
        /// <summary>
        /// Member instance.
        /// </summary>
        private int instance;
        private List<MPCScale> scaleValues;
        private List<MPCEnumValues> mpcEnumValues;
        private List<MPCHexBytes> mpcHexBytes;
        private List<MPCExpValues> mpcExpValues;
        private List<MPCEnum> mpcEnum;

        /// <summary>
        /// Gets or sets the default value - "Default".
        /// </summary>
        [XmlAttribute]
        public string Default { get; set; }

        /// <summary>
        /// Gets used for indexing the values under the key 'enum' irrespective of LED or Controlgear, Module or Front interface.
        /// To get the respective enum values irrespective of LED or Controlgear, Module or Front interface. 
        /// ListOfEnumValues[1] is still available.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlIgnore]
        public MPCEnum Enum
        {
            get
            {
                if (this.ListOfEnums != null)
                {
                    if (this.ListOfEnums.Count == 1)
                    {
                        return this.ListOfEnums[0];
                    }
                    else
                    {
                        // With several enums the one whose Channel equals this format's Instance
                        // is chosen; with exactly one, it is used for every instance.
                        MPCEnum mpcEnumValue = this.ListOfEnums.FirstOrDefault(x => x.Channel == this.Instance);
                        if (mpcEnumValue != null)
                        {
                            return mpcEnumValue;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the enum value - "Enum".
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlElement("Enum")]
        public List<MPCEnum> ListOfEnums
        {
            get
            {
                if (this.mpcEnum != null && this.mpcEnum.Any())
                {
                    if (this.mpcEnum.Count == 1)
                    {
                        return this.mpcEnum;
                    }
                    else
                    {
                        // OrderBy returns a new list on every get, so Add or Remove on the result
                        // does not change the stored enums.
                        return this.mpcEnum.OrderBy(x => x.Channel).ToList();
                    }
                }

                return this.mpcEnum;
            }

            set
            {
                this.mpcEnum = value;
            }
        }

        /// <summary>
        /// Gets used for indexing the values under the key 'ExpValues' irrespective of LED or Controlgear, Module or Front interface.
        /// To get the respective ExpValues irrespective of LED or Controlgear, Module or Front interface. 
        /// ListOfExpValues[1] is still available.
        /// </summary>
        [XmlIgnore]
        public MPCExpValues ExpValues
        {
            get
            {
                if (this.ListOfExpValues != null)
                {
                    if (this.ListOfExpValues.Count == 1)
                    {
                        return this.ListOfExpValues[0];
                    }
                    else
                    {
                        // With several entries and none matching Instance this returns null, not a
                        // fallback entry.
                        MPCExpValues mpcExpValues = this.ListOfExpValues.FirstOrDefault(x => x.Channel == this.Instance);
                        if (mpcExpValues != null)
                        {
                            return mpcExpValues;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the ExpValues value - "ExpValues".
        /// </summary>
        [XmlElement("ExpValues")]
        public List<MPCExpValues> ListOfExpValues
        {
            get
            {
                if (this.mpcExpValues != null && this.mpcExpValues.Any())
                {
                    if (this.mpcExpValues.Count == 1)
                    {
                        return this.mpcExpValues;
                    }
                    else
                    {
                        // Each call returns a fresh sorted copy; the elements are shared, but
                        // changes to the list itself are lost.
                        return this.mpcExpValues.OrderBy(x => x.Channel).ToList();
                    }
                }

                return this.mpcExpValues;
            }

            set
            {
                this.mpcExpValues = value;
            }
        }

        /// <summary>
        /// Gets used for indexing the values under the key 'scale' irrespective of LED or Controlgear, Module or Front interface.
        /// To get the respective scales irrespective of LED or Controlgear, Module or Front interface. ScaleValues[1] is still available.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlIgnore]
        public MPCScale Scale
        {
            get
            {
                if (this.ScaleValues != null)
                {
                    if (this.ScaleValues.Count == 1)
                    {
                        return this.ScaleValues[0];
                    }
                    else
                    {
                        // An instance with no Scale of its own gets null unless the format has
                        // only one Scale.
                        MPCScale mpcScaleValue = this.ScaleValues.FirstOrDefault(x => x.Channel == this.Instance);
                        if (mpcScaleValue != null)
                        {
                            return mpcScaleValue;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the Instance value of the PropertyFormat.
        /// </summary>
        [XmlIgnore]
        public int Instance
        {
            get
            {
                return this.instance;
            }

            private set
            {
                this.instance = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of scale for different Interface type- "Scale".
        /// </summary>
        [XmlElement("Scale")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public List<MPCScale> ScaleValues
        {
            get
            {
                if (this.scaleValues != null && this.scaleValues.Any())
                {
                    if (this.scaleValues.Count == 1)
                    {
                        return this.scaleValues;
                    }
                    else
                    {
                        // Sorting by Channel means indexing the result follows channel order, not
                        // the order in the XML file.
                        return this.scaleValues.OrderBy(x => x.Channel).ToList();
                    }
                }

                return this.scaleValues;
            }

            set
            {
                this.scaleValues = value;
            }
        }

        /// <summary>
        /// Gets used for indexing the values under the key 'HexBytes' irrespective of LED or Controlgear, Module or Front interface.
        /// To get the respective HexBytes irrespective of LED or Controlgear, Module or Front interface. 
        /// ListofHexBytes[1] is still available.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlIgnore]
        public MPCHexBytes HexBytes
        {
            get
            {
                if (this.ListofHexBytes != null)
                {
                    if (this.ListofHexBytes.Count == 1)
                    {
                        return this.ListofHexBytes[0];
                    }
                    else
                    {
                        MPCHexBytes mpcHexBytes = this.ListofHexBytes.FirstOrDefault(x => x.Channel == this.Instance);
                        if (mpcHexBytes != null)
                        {
                            return mpcHexBytes;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the Hexbytes value - "HexBytes".
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlElement("HexBytes")]
        public List<MPCHexBytes> ListofHexBytes
        {
            get
            {
                if (this.mpcHexBytes != null && this.mpcHexBytes.Any())
                {
                    // Unlike the other lists, even a single entry is copied into a new list here.
                    return this.mpcHexBytes.OrderBy(x => x.Channel).ToList();
                }

                return this.mpcHexBytes;
            }

            set
            {
                this.mpcHexBytes = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of ActiveRef for different Interface type- "ActiveRef".
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlElement("ActiveRef")]
        [Trackable(true)]
        public List<MPC.ActiveRef> ListOfActiveRef { get; set; }

        /// <summary>
        /// Gets used for indexing the values under the key 'enumvalues' irrespective of LED or Controlgear, Module or Front interface.
        /// To get the respective enumvalues irrespective of LED or Controlgear, Module or Front interface. 
        /// ListOfEnumValues[1] is still available.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlIgnore]
        public MPCEnumValues EnumValues
        {
            get
            {
                if (this.ListOfEnumValues != null)
                {
                    if (this.ListOfEnumValues.Count == 1)
                    {
                        return this.ListOfEnumValues[0];
                    }
                    else
                    {
                        // With several enum value sets, only one whose Channel equals Instance is
                        // returned.
                        MPCEnumValues mpcEnumValues = this.ListOfEnumValues.FirstOrDefault(x => x.Channel == this.Instance);
                        if (mpcEnumValues != null)
                        {
                            return mpcEnumValues;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the string value - "EnumValues".
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlElement("EnumValues")]
        public List<MPCEnumValues> ListOfEnumValues
        {
            get
            {
                if (this.mpcEnumValues != null && this.mpcEnumValues.Any())
                {
                    if (this.mpcEnumValues.Count == 1)
                    {
                        return this.mpcEnumValues;
                    }
                    else
                    {
                        // A sorted copy is returned, so list changes must go through the setter.
                        return this.mpcEnumValues.OrderBy(x => x.Channel).ToList();
                    }
                }

                return this.mpcEnumValues;
            }

            set
            {
                this.mpcEnumValues = value;
            }
        }

        /// <summary>
        /// Gets or sets the unit value - "Unit".
        /// </summary>
        [XmlElement]
        public List<LangString> Unit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ActiveRef which determines whether the property is displayed or not - "ActiveRef".
        /// </summary>
        [XmlAttribute("ActiveRef")]
        public bool ActiveRef { get; set; }

        #region Public methods

        /// <summary>
        /// Sets the instance value.
        /// </summary>
        /// <param name="instanceValue">Instance value of the propertyFormat.</param>
        public void SetInstanceValue(int instanceValue)
        {
            // Instance is set only here and is never loaded from XML; until this is called it is
            // 0, so multi-entry lookups match Channel 0.
            this.instance = instanceValue;
        }
        #endregion
    }
}
