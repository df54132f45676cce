namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Newtonsoft.Json;

    /// <summary>
    /// Programming Data API Parameters.
    /// </summary>
    public class ProgrammingDataAPIParameters
    {
        /// <summary>
        /// The multiplicity values
        /// </summary>
        private string[] multiplicityValues = new string[2];

        /// <summary>
        /// The GTIN values
        /// </summary>
        private string[] gtinValues = new string[2];

        /// <summary>
        /// The firmware version values
        /// </summary>
        private string[] firmwareVersionValues = new string[2];

        /// <summary>
        /// The programmed data values
        /// </summary>
        private List<Dictionary<string, string>> programDataValues = new
            List<Dictionary<string, string>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgrammingDataAPIParameters"/> class.
        /// </summary>
        /// <param name="luminaire">The luminaire. <see cref="ILuminaire"/></param>
        /// <param name="programmerTool">The programmer tool. <see cref="string"/></param>
        /// <param name="programmerVersion">The programmer version.<see cref="string"/> </param>
        public ProgrammingDataAPIParameters(ILuminaire luminaire, string programmerTool, string programmerVersion)
        {
            // Get Programmed Data segregated into ECG values.
            this.programDataValues.Add(new Dictionary<string, string>());
            // There are two fixed slots, index 0 and index 1, in step with the two-element arrays
            // above. An ECG index of 2 or higher would throw on these arrays.
            this.programDataValues.Add(new Dictionary<string, string>());
            luminaire?.ECGDescriptions?.FirstOrDefault()?.Features?.ToSummary();
            // Defaults to empty strings so these fields are sent as "" rather than null when the
            // luminaire supplies nothing.
            this.Tool_version = string.Empty;
            this.Tool_id = string.Empty;
            this.Created = string.Empty;
            this.ProgrammerTool = string.Empty;
            this.ProgrammerVersion = string.Empty;

            // A null argument keeps the empty-string default.
            if (programmerTool != null)
            {
                this.ProgrammerTool = programmerTool;
            }

            if (programmerVersion != null)
            {
                this.ProgrammerVersion = programmerVersion;
            }

            this.UpdateValuesFromLuminaire(luminaire);
        }
       
        /// <summary>
        /// Gets or sets the host identifier.
        /// </summary>
        /// <value>
        /// The host identifier.
        /// </value>
        [JsonProperty("hostid")]
        public string Hostid { get; set; }

        /// <summary>
        /// Gets or sets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        [JsonProperty("companyid")]
        public string CompanyID { get; set; }

        /// <summary>
        /// Gets or sets the name of the tool.
        /// </summary>
        /// <value>
        /// The name of the tool.
        /// </value>
        [JsonProperty("tool_name")]
        public string Tool_name { get; set; }

        /// <summary>
        /// Gets or sets the tool version.
        /// </summary>
        /// <value>
        /// The tool version.
        /// </value>
        [JsonProperty("tool_version")]
        public string Tool_version { get; set; }

        /// <summary>
        /// Gets or sets the tool identifier.
        /// </summary>
        /// <value>
        /// The tool identifier.
        /// </value>
        [JsonProperty("tool_id")]
        public string Tool_id { get; set; }

        /// <summary>
        /// Gets or sets the created.
        /// </summary>
        /// <value>
        /// The created.
        /// </value>
        [JsonProperty("created")]
        public string Created { get; set; }

        /// <summary>
        /// Gets the multiplicity ecg0.
        /// </summary>
        /// <value>
        /// The multiplicity ecg0.
        /// </value>
        [JsonProperty("drvcnt0")]
        public string MultiplicityECG0
        {
            get
            {
                // The slot is null unless the ECG at index 0 was programmed.
                if (this.multiplicityValues[0] != null)
                {
                    return this.multiplicityValues[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the multiplicity ecg1.
        /// </summary>
        /// <value>
        /// The multiplicity ecg1.
        /// </value>
        [JsonProperty("drvcnt1")]
        public string MultiplicityECG1
        {
            get
            {
                if (this.multiplicityValues[1] != null)
                {
                    return this.multiplicityValues[1];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the model identifier.
        /// </summary>
        /// <value>
        /// The model identifier.
        /// </value>
        [JsonProperty("modelid0")]
        public string ModelID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the GTIN ecg0.
        /// </summary>
        /// <value>
        /// The GTIN ecg0.
        /// </value>
        [JsonProperty("gtin0")]
        public string GTINECG0
        {
            get
            {
                if (this.gtinValues[0] != null)
                {
                    return this.gtinValues[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the GTIN ecg1.
        /// </summary>
        /// <value>
        /// The GTIN ecg1.
        /// </value>
        [JsonProperty("gtin1")]
        public string GTINECG1
        {
            get
            {
                if (this.gtinValues[1] != null)
                {
                    return this.gtinValues[1];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the tool ecg 0.
        /// </summary>
        /// <value>
        /// The tool ecg0.
        /// </value>
        [JsonProperty("fw0")]
        public string FirmwareVersionECG0
        {
            get
            {
                if (this.firmwareVersionValues[0] != null)
                {
                    return this.firmwareVersionValues[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the firmware version ecg1.
        /// </summary>
        /// <value>
        /// The firmware version ecg1.
        /// </value>
        [JsonProperty("fw1")]
        public string FirmwareVersionECG1
        {
            get
            {
                if (this.firmwareVersionValues[1] != null)
                {
                    return this.firmwareVersionValues[1];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the programmed data ecg0.
        /// </summary>
        /// <value>
        /// The programmed data ecg0.
        /// </value>
        [JsonProperty("data0")]
        public Dictionary<string, string> ProgrammedDataECG0
        {
            get
            {
                if (this.programDataValues[0] != null)
                {
                    return this.programDataValues[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the programmed data ecg1.
        /// </summary>
        /// <value>
        /// The programmed data ecg1.
        /// </value>
        [JsonProperty("data1")]
        public Dictionary<string, string> ProgrammedDataECG1
        {
            get
            {
                if (this.programDataValues[1] != null)
                {
                    return this.programDataValues[1];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is luminaire locked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is luminaire locked; otherwise, <c>false</c>.
        /// </value>
        [JsonProperty("lum_locked")]
        public bool IsLuminaireLocked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is single luminaire].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is single luminaire]; otherwise, <c>false</c>.
        /// </value>
        [JsonProperty("lum_single")]
        public bool IsSingleLuminaire { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disable family programming.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is disable family programming; otherwise, <c>false</c>.
        /// </value>
        [JsonProperty("disable_fam")]
        public bool IsDisableFamilyProgramming { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is verify programming.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is verify programming; otherwise, <c>false</c>.
        /// </value>
        [JsonProperty("verify")]
        public bool IsVerifyProgramming { get; set; }

        /// <summary>
        /// Gets or sets the programmer tool.
        /// </summary>
        /// <value>
        /// The programmer tool.
        /// </value>
        [JsonProperty("programmer_tool")]
        public string ProgrammerTool { get; set; }

        /// <summary>
        /// Gets or sets the programmer version.
        /// </summary>
        /// <value>
        /// The programmer version.
        /// </value>
        [JsonProperty("programmer_version")]
        public string ProgrammerVersion { get; set; }

        /// <summary>
        /// Updates the values from luminaire.
        /// </summary>
        /// <param name="luminaire">The luminaire. <see cref="ILuminaire"/></param>
        private void UpdateValuesFromLuminaire(ILuminaire luminaire)
        {
            try
            {
                if (luminaire != null)
                {
                    // The machine id is reported as the host id for this record.
                    this.Hostid = Syrovio.Tuner4TRONIC.Common.ApplicationHelper.GetMachineId();

                    if (luminaire is LuminaireConfiguration)
                    {
                        // For LuminaireDescription, the non-null ToolID set just below overrides
                        // this value.
                        this.Tool_id = ((LuminaireConfiguration)luminaire).ToolID;
                    }

                    this.CompanyID = ApplicationVariables.CloudAPISettings.CompanyID;
                    if (luminaire is LuminaireDescription)
                    {
                        this.Tool_name = ((LuminaireDescription)luminaire).ToolName;
                        if (((LuminaireDescription)luminaire).ToolVersion != null)
                        {
                            this.Tool_version = ((LuminaireDescription)luminaire).ToolVersion;
                        }

                        if (((LuminaireDescription)luminaire).ToolID != null)
                        {
                            this.Tool_id = ((LuminaireDescription)luminaire).ToolID;
                        }

                        if (((LuminaireDescription)luminaire).Created != null)
                        {
                            this.Created = ((LuminaireDescription)luminaire).Created;
                        }
                    }

                    // Stores the host id in the shared settings, so the programming result record
                    // reports the same host id.
                    ApplicationVariables.CloudAPISettings.HostID = this.Hostid;
                    for (int intCount = 0; intCount < luminaire.ECGDescriptions.Count; intCount++)
                    {
                        if (luminaire.ECGDescriptions[intCount] != null)
                        {
                            // Only ECGs that have metadata and are marked for programming fill
                            // their slot. The other slots stay null, and their JSON fields
                            // serialize as null.
                            if (luminaire.ECGDescriptions[intCount].MetaData != null &&
                                luminaire.ECGDescriptions[intCount].IsProgramming)
                            {
                                this.multiplicityValues[intCount] =
                                    luminaire.ECGDescriptions[intCount].MetaData.Multiplicity;
                                this.gtinValues[intCount] =
                                    luminaire.ECGDescriptions[intCount].MetaData.GTIN.ToString();
                                this.firmwareVersionValues[intCount] =
                                    luminaire.ECGDescriptions[intCount].MetaData.FW_Major.ToString();
                                this.programDataValues[intCount] =
                                    this.GetProgrammedDataValues(luminaire.ECGDescriptions[intCount]);

                                if (
                                    luminaire.ECGDescriptions[intCount].MetaData.InterfaceTypes.Contains(
                                        ApplicationConstants.ProgInterfaceType.DALI2))
                                {
                                    this.ModelID = luminaire.ECGDescriptions[intCount].MetaData.ModelID.ToString();
                                }
                            }
                        }
                    }

                    // LuminaireMetaData must be non-null here, because this line dereferences it
                    // without a check.
                    this.IsLuminaireLocked = luminaire.MetaData.LockSettings;
                    this.IsSingleLuminaire = luminaire.MetaData.IsEnableSingleProgramming;
                    // The flag is inverted, so "disable_fam" is true when family programming is
                    // off.
                    this.IsDisableFamilyProgramming = !luminaire.MetaData.FamilyProgramming;
                    this.IsVerifyProgramming = luminaire.MetaData.VerifyParameters;
                }
            }
            catch (Exception ex)
            {
                // Writes the error to the console and rethrows, so construction fails and the
                // caller sees the original exception.
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the programmed data values.
        /// </summary>
        /// <param name="ecgDescription">The Device description.</param>
        /// <returns>Programmed Data Values as Dictionary<string, string></returns>
        private Dictionary<string, string> GetProgrammedDataValues(ECGDescription ecgDescription)
        {
            // Returns null when there are no features, which replaces the empty dictionary created
            // in the constructor.
            if (ecgDescription.Features != null)
            {
                return
                    ConvertStringToJSONFormat(
                        SummaryDataInCSV(
                            ecgDescription.Features.ToSummary()
                                .Where(x => x.FeaturetobeProgrammed).ToList()));
            }

            return null;
        }

        /// <summary>
        /// Converts the string to json format.
        /// </summary>
        /// <param name="dataToBeParsed">The data to be parsed.</param>
        /// <returns>Programmed data as Dictionary<string,string>.</returns>
        private static Dictionary<string, string> ConvertStringToJSONFormat(
            List<FeatureCollectionWithValues<string, string, string>> dataToBeParsed)
        {
            Dictionary<string, string> finalData = new Dictionary<string, string>();

            //remove colon and space from Property names and Feature
            if (dataToBeParsed != null && !string.IsNullOrWhiteSpace(dataToBeParsed.ToString()))
            {
                foreach (var data in dataToBeParsed)
                {
                    // This mutates the summary items in place. Example: the property "Dim Level:
                    // Min" becomes "Dim_Level__Min". Colons are replaced only in property names,
                    // not in feature names.
                    if (data.PropertyName.ToString().Contains(":"))
                    {
                        data.PropertyName = data.PropertyName.ToString().Replace(":", "_");
                    }

                    if (data.PropertyName.ToString().Contains(" "))
                    {
                        data.PropertyName = data.PropertyName.ToString().Replace(" ", "_");
                    }

                    if (data.FeatureName.ToString().Contains(" "))
                    {
                        data.FeatureName = data.FeatureName.ToString().Replace(" ", "_");
                    }

                    // The key is "Feature.Property". Dictionary.Add throws on a duplicate key, for
                    // example when two titles differ only by a space versus an underscore.
                    finalData.Add(
                        data.FeatureName.ToString() + "." + data.PropertyName.ToString(),
                        data.Value.ToString());
                }

                return finalData;
            }

            return null;
        }

        /// <summary>
        /// Summaries the data in CSV.
        /// </summary>
        /// <param name="summaryData">The summary data. <see cref="List{FeatureSummary}"/></param>
        /// <returns>Formatted Summary Data.</returns>
        private static List<FeatureCollectionWithValues<string, string, string>> SummaryDataInCSV(
            List<FeatureSummary> summaryData)
        {
            List<FeatureCollectionWithValues<string, string, string>> summaryValues =
                new List<FeatureCollectionWithValues<string, string, string>>();

            for (int i = 0; i < summaryData.Count; i++)
            {
                for (int j = 0; j < summaryData[i].Groups.Count; j++)
                {
                    for (int p = 0; p < summaryData[i].Groups[j].Properties.Count; p++)
                    {
                        // Properties with a blank title are skipped, so they never appear in the
                        // uploaded data.
                        if (!string.IsNullOrWhiteSpace(summaryData[i].Groups[j].Properties[p].CurrentLuminairePropInfo.Title))
                        {
                            summaryValues.Add(
                                new FeatureCollectionWithValues<string, string, string>(
                                    summaryData[i].Name,
                                    summaryData[i].Groups[j].Properties[p].CurrentLuminairePropInfo.Title,
                                    summaryData[i].Groups[j].Properties[p].CurrentLuminairePropInfo.SetValueDisplay.ToString()));
                        }
                    }
                }
            }

            return summaryValues;
        }
    }
}
