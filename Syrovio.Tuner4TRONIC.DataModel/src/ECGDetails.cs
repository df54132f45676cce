using System;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System.Collections.Generic;
    using Syrovio.Tuner4TRONIC.Common;
    using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;

    /// <summary>
    /// ECGDelails class holds attributes that uniquely identifies an ECG
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. This is generic class for constants.")]
    public class ECGDetails
    {
        public enum ProgrammingStatus
        {
            Pass,
            Fail,
            Unknown,

            /// <summary>
            /// Found and grouped, result not yet known.
            /// </summary>
            Programming,

            /// <summary>
            /// Left out of programming; gets no report row.
            /// </summary>
            Skipped,

            // Other names of the states above.
            Passed = Pass,
            Successful = Pass,
            ProgrammingSuccessful = Pass,
            Failed = Fail,
            FAILED = Fail,
            ProgrammingFailure = Fail,
            NONE = Unknown,
            WaitingForProgramming = Programming
        }

        #region Constructor
        /// <summary>
        /// Status starts at Unknown until a programming result is recorded.
        /// </summary>
        public ECGDetails()
        {
            Status = ProgrammingStatus.Unknown;
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Gets or sets the GroupID
        /// </summary>
        public Guid GroupID { get; set; }

        /// <summary>
        /// Gets or sets the DeviceType
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the FWVersion
        /// </summary>
        public float FWVersion { get; set; }

        /// <summary>
        /// Gets or sets the GTIN
        /// </summary>
        public ulong GTIN { get; set; }

        /// <summary>
        /// Gets or sets the HWVersion
        /// </summary>
        public float HWVersion { get; set; }
        
        /// <summary>
        /// Gets or sets the InterfaceType
        /// </summary>
        public ProgInterfaceType InterfaceType { get; set; }

        /// <summary>
        /// Gets or sets the ModelID
        /// </summary>
        public int ModelID { get; set; }

        /// <summary>
        /// Gets or sets the SerialNumber
        /// </summary>
        public ulong SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the Count
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the BasicCode
        /// </summary>
        public string BasicCode { get; set; }

        /// <summary>
        /// Gets or sets the ErrorCount
        /// </summary>
        public int ErrorCount { get; set; }

        /// <summary>
        /// OT drivers are identified by model ID, others by GTIN; this string follows that split.
        /// </summary>
        public string GTIN_NAED
        {
            get
            {
                if (this.InterfaceType == ProgInterfaceType.OT)
                {
                    return ModelID.ToString();
                }
                else
                {
                    return GTIN.ToString();
                }
            }
        }
        /// <summary>
        /// Gets or sets the Programming status of ECG. The programming status is used in programming History.
        /// </summary>
        public ProgrammingStatus Status { get; set; }

        /// <summary>
        /// Gets or sets th eECG's short address. This property is used while processing scan bus response.
        /// </summary>
        public byte ShortAddress { get; set; }

        #endregion Properties
        #region Methods


        /// <summary>
        /// DALI-type drivers match on GTIN and OT drivers on model ID, and both also need equal
        /// firmware and hardware versions; any other interface type is never equal. other must not
        /// be null.
        /// </summary>
        public bool Equals(ECGDetails other)
        {
            if (!ApplicationHelper.CompareInterfaceType(other.InterfaceType, this.InterfaceType))
            {
                return false;
            }

            if (this.InterfaceType == ProgInterfaceType.DALI ||
                this.InterfaceType == ProgInterfaceType.DALI2 ||
                this.InterfaceType == ProgInterfaceType.DALI_1ch_addr ||
                this.InterfaceType == ProgInterfaceType.DALI_2ch_input)
            {
                if (GTIN != other.GTIN)
                {
                    return false;
                }
                // Versions are floats compared exactly, so 1.0 and 1.00001 differ.
                if (GTIN == other.GTIN && FWVersion == other.FWVersion && HWVersion == other.HWVersion)
                {
                    return true;
                }
            }
            else if (this.InterfaceType == ProgInterfaceType.OT)
            {
                if (ModelID != other.ModelID)
                {
                    return false;
                }
                if (ModelID == other.ModelID && FWVersion == other.FWVersion && HWVersion == other.HWVersion)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// TouchDIM counts as DALI-type here but not in the overload above. For OT only the model
        /// ID is compared, with versions ignored.
        /// </summary>
        public bool Equals(ECGDescription other, bool checkisCompatibleWithFamilyProgrammingSection = true)
        {
            if (!ApplicationHelper.CompareInterfaceType(other.MetaData.InterfaceTypes, this.InterfaceType))
            {
                return false;
            }

            if (this.InterfaceType == ProgInterfaceType.DALI ||
                this.InterfaceType == ProgInterfaceType.DALI2 ||
                this.InterfaceType == ProgInterfaceType.DALI_1ch_addr ||
                this.InterfaceType == ProgInterfaceType.DALI_2ch_input 
                || this.InterfaceType == ProgInterfaceType.TouchDIM)
            {
                List<ECGDetails> ecgDetailsMatchFound;
                // A family-compatible match wins before the GTIN test, so a different GTIN can
                // still match; pass false to require an exact GTIN and version.
                if (checkisCompatibleWithFamilyProgrammingSection && DataModelHelper.Instance.IsCompatibleMatchFoundToProgramECG(other, this, ApplicationVariables.ProgramSettings.DisableFamilyProgrammingOptionIsSelected, out ecgDetailsMatchFound))
                {
                    return true;
                }

                if (GTIN != other.MetaData.GTIN)
                {
                    return false;
                }
                // Compares this driver's versions against the description's major versions only.
                if (GTIN == other.MetaData.GTIN && FWVersion == other.MetaData.FW_Major && HWVersion == other.MetaData.HW_Major)
                {
                    return true;
                }
            }
            else if (this.InterfaceType == ProgInterfaceType.OT)
            {
                if (ModelID != other.MetaData.ModelID)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is overriden to ToString method to display Group ID, FW Version and HW Version of device
        /// </summary>
        /// <returns>string representation of Group ID, FW Version and HW Version of device</returns>
        public override string ToString()
        {
            if (this.InterfaceType == ProgInterfaceType.OT)
            {
                return string.Format("OT Model ID: {0}, FW Version: {1}, HW Version: {2}", ModelID, FWVersion, HWVersion);
            }
            else
            {
                return string.Format("DALI GTIN ID: {0}, FW Version: {1}, HW Version: {2}", GTIN, FWVersion, HWVersion);
            }
        }
        #endregion Methods
    }
}
