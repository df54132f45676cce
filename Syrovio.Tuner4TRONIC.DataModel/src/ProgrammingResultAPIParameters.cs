namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// Programming Result API Parameters.
    /// </summary>
    public class ProgrammingResultAPIParameters
    {
        /// <summary>
        /// Device underwent programming.
        /// </summary>
        private ECGDetails programmedECGDetails;

        /// <summary>
        /// Gets the host identifier.
        /// </summary>
        /// <value>
        /// The host identifier.
        /// </value>
        [JsonProperty("hostid")]
        public string HostID
        {
            get
            {
                // These getters read the shared cloud settings at serialization time, not when
                // this object is built.
                return Common.ApplicationVariables.CloudAPISettings.HostID;
            }
        }

        /// <summary>
        /// Gets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        [JsonProperty("companyid")]
        public string CompanyID
        {
            get
            {
                // A blank or whitespace company id is sent as null rather than as an empty string.
                if (!string.IsNullOrWhiteSpace(Common.ApplicationVariables.CloudAPISettings.CompanyID))
                {
                    return Common.ApplicationVariables.CloudAPISettings.CompanyID;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the session identifier.
        /// </summary>
        /// <value>
        /// The session identifier.
        /// </value>
        [JsonProperty("sessionid")]
        public string SessionID
        {
            get
            {
                // A blank or whitespace session id is sent as null.
                if (!string.IsNullOrWhiteSpace(Common.ApplicationVariables.CloudAPISettings.SessionID))
                {
                    return Common.ApplicationVariables.CloudAPISettings.SessionID;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the program date.
        /// </summary>
        /// <value>
        /// The program date.
        /// </value>
        [JsonProperty("progdate")]
        public string ProgramDate
        {
            get
            {
                // A new UTC timestamp is produced on every read, so each serialization gets its
                // own time. The format uses 7 fractional digits with no zone suffix, and the
                // escaped colons are literal.
                return DateTime.UtcNow.ToString("yyyy-MM-ddTHH\\:mm\\:ss.fffffff");
            }
        }

        /// <summary>
        /// Gets the GTIN.
        /// </summary>
        /// <value>
        /// The GTIN.
        /// </value>
        [JsonProperty("gtin")]
        public string GTIN
        {
            get
            {
                // The GTIN is sent only for non-DALI2 interfaces, while ModelID is sent only for
                // DALI2. A programmed device therefore reports exactly one of the two.
                if (this.programmedECGDetails != null && this.programmedECGDetails.InterfaceType != Common.ApplicationConstants.ProgInterfaceType.DALI2)
                {
                    return this.programmedECGDetails.GTIN.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the FW version.
        /// </summary>
        /// <value>
        /// The FW version.
        /// </value>
        [JsonProperty("fw")]
        public string FWVersion
        {
            get
            {
                if (this.programmedECGDetails != null)
                {
                    return this.programmedECGDetails.FWVersion.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the HW version.
        /// </summary>
        /// <value>
        /// The HW version.
        /// </value>
        [JsonProperty("hw")]
        public string HWVersion
        {
            get
            {
                if (this.programmedECGDetails != null)
                {
                    return this.programmedECGDetails.HWVersion.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the model identifier.
        /// </summary>
        /// <value>
        /// The model identifier.
        /// </value>
        [JsonProperty("modelid")]
        public string ModelID
        {
            get
            {
                // Filled only for DALI2, which is the complement of the GTIN condition.
                if (this.programmedECGDetails != null && this.programmedECGDetails.InterfaceType == Common.ApplicationConstants.ProgInterfaceType.DALI2)
                {
                    return this.programmedECGDetails.ModelID.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        [JsonProperty("serial")]
        public string SerialNumber
        {
            get
            {
                if (this.programmedECGDetails != null)
                {
                    return this.programmedECGDetails.SerialNumber.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        [JsonProperty("config")]
        public string Config { get; set; }

        /// <summary>
        /// Gets the programmed count in current session.
        /// </summary>
        /// <value>
        /// The programmed count in current session.
        /// </value>
        [JsonProperty("counter")]
        public string ProgrammedCountInCurrentSession
        {
            get
            {
                // Sent as text, for example "3". The integer itself is excluded from the JSON.
                return this.ProgramCounter.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the program result.
        /// </summary>
        /// <value>
        /// The program result.
        /// </value>
        [JsonProperty("result")]
        public string ProgramResult { get; set; }

        /// <summary>
        /// Gets or sets the program counter.
        /// </summary>
        /// <value>
        /// The program counter.
        /// </value>
        [JsonIgnore]
        public int ProgramCounter { get; set; }

        /// <summary>
        /// Gets the programming inter face type.
        /// </summary>
        /// <value>
        /// The programming inter face type.
        /// </value>
        [JsonProperty("prog_if")]
        public int ProgrammingInterFaceType
        {
            get
            {
                if (this.programmedECGDetails != null)
                {
                    return (int)this.programmedECGDetails.InterfaceType;
                }

               // 0 stands for "no device set", because no ECG details were supplied before
               // serialization.
               return 0;
            }
        }

        /// <summary>
        /// Initializes the programming result API parameters with programmed ecg details.
        /// </summary>
        /// <param name="programResult">The programmed Device.</param>
        public void InitilizeProgrammingResultAPIParametersWithProgrammedECGDetails(ECGDetails programResult)
        {
            // Every device-derived field reads from this reference when serialized, and stays null
            // or 0 until it is set.
            this.programmedECGDetails = programResult;
        }
    }
}
