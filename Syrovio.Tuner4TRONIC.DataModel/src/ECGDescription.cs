namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Common.Helper;
    using Syrovio.Tuner4TRONIC.DataModel.MPC;
    using Resources = Syrovio.Tuner4TRONIC.Resources.Properties.Resources;

    /// <summary>
    /// Description of one driver (ECG): its meta data, the sub devices (memory banks) with their
    /// MPC properties, the DALI settings, operating modes, DALI command sequences and permissions
    /// as read from and written to the device description XML, and the features mapped from them.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "ECGDescription")]
    public class ECGDescription : NotificationObject
    {
        /// <summary>
        /// Features mapped from the sub devices; they are not part of the XML.
        /// </summary>
        private FeaturesCollection features = new FeaturesCollection();

        /// <summary>
        /// Result of <see cref="VerifyWhetherECGDescriptionIsValid"/>; 0 means valid.
        /// </summary>
        public enum ValidationStatus
        {
            Valid = 0,
            InvalidMaxInstance,
            InvalidDaliProperties
        }

        #region XML properties

        /// <summary>
        /// Gets or sets the version of the description file format.
        /// </summary>
        [XmlAttribute]
        public int Version { get; set; }

        /// <summary>
        /// Gets or sets the serial number of the description; a higher serial is a newer description.
        /// </summary>
        [XmlAttribute]
        public int Serial { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the driver is an engineering sample.
        /// </summary>
        [XmlAttribute("EngineeringSample")]
        public bool IsEngineeringSample { get; set; }

        /// <summary>
        /// Gets or sets the meta data.
        /// </summary>
        [XmlElement]
        public ECGDescriptionMetaData MetaData { get; set; }

        /// <summary>
        /// Gets or sets the sub devices (memory banks).
        /// </summary>
        [XmlElement("SubDevice")]
        public List<SubDevice> SubDevices { get; set; }

        /// <summary>
        /// Gets or sets the DALI settings.
        /// </summary>
        [XmlElement]
        public DaliProperties DaliProperties { get; set; }

        /// <summary>
        /// Gets or sets the operating modes.
        /// </summary>
        [XmlElement]
        public OperatingModes OperatingModes { get; set; }

        /// <summary>
        /// Gets or sets the DALI command sequences run before and after programming.
        /// </summary>
        [XmlElement("DaliCommands")]
        public List<DaliCommandSet> DaliCommands { get; set; }

        /// <summary>
        /// Gets or sets the write permissions of the parameters.
        /// </summary>
        [XmlElement("Permissions")]
        public Permissions Permission { get; set; }

        /// <summary>
        /// Gets or sets the LED module of the tunable white advanced feature.
        /// </summary>
        [XmlElement("LEDModule")]
        public TWLEDModule TWLEDModule { get; set; }

        #endregion

        #region Runtime properties

        /// <summary>
        /// Gets or sets the features mapped from the sub devices. A change in a tracked feature
        /// is reported as a change of this property.
        /// </summary>
        [XmlIgnore]
        [Trackable(true)]
        public FeaturesCollection Features
        {
            get { return this.features; }
            set { this.features = value; }
        }

        /// <summary>
        /// Gets or sets the monitoring data read from the driver.
        /// </summary>
        [XmlIgnore]
        public FeatureMonitoringData MonitoringDataFeature { get; set; }

        /// <summary>
        /// Gets or sets the LED module copied from another description.
        /// </summary>
        [XmlIgnore]
        public TWLEDModuleBaseType TWLEDModuleCopy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the parameters have to be mapped to the connected driver generation before programming.
        /// </summary>
        [XmlIgnore]
        public bool IsRequiredToMapProgrammingParameters { get; set; }

        /// <summary>
        /// Gets a value indicating whether any bank, the DALI settings or the operating mode is to be programmed.
        /// </summary>
        [XmlIgnore]
        public bool IsProgramming
        {
            get
            {
                return this.AllSubDevices().Any(x => x.Programming) || (this.OperatingModes != null && this.OperatingModes.Programming);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the driver has a password protected bank that can be locked.
        /// </summary>
        [XmlIgnore]
        public bool IsLockable
        {
            get { return this.SubDevices != null && this.SubDevices.Any(x => x.PWDProtected != PWDProtected.None && x.Lockable); }
        }

        /// <summary>
        /// Gets a value indicating whether DALI commands are to be run before programming.
        /// </summary>
        [XmlIgnore]
        public bool IsDaliPreProcessingCommandsSupportedInConfiguration
        {
            get { return this.HasDaliCommands("pre"); }
        }

        /// <summary>
        /// Gets a value indicating whether DALI commands are to be run after programming.
        /// </summary>
        [XmlIgnore]
        public bool IsDaliPostProcessingCommandsSupportedInConfiguration
        {
            get { return this.HasDaliCommands("post"); }
        }

        #endregion

        #region Sub device operations

        /// <summary>
        /// Sets the programming interface on every sub device and DALI property.
        /// </summary>
        public void SetIntefaceType(ApplicationConstants.ProgInterfaceType interfaceType)
        {
            foreach (SubDevice subDevice in this.AllSubDevices())
            {
                subDevice.SetIntefaceType(interfaceType);
            }
        }

        /// <summary>
        /// Selects the channel (instance) on every sub device and DALI property.
        /// </summary>
        public void SetInstanceValue(int instanceValue)
        {
            foreach (SubDevice subDevice in this.AllSubDevices())
            {
                subDevice.SetInstanceValue(instanceValue);
            }
        }

        /// <summary>
        /// Marks the properties whose write permission is in the given list as not permitted; with no list all are permitted.
        /// </summary>
        public void SetIsProgrammableValueofEachMPCProperty(List<string> listofInSufficientPermissionValueofECGDescription = null)
        {
            foreach (SubDevice subDevice in this.AllSubDevices())
            {
                subDevice.SetIsPermittedToProgramValueofEachMPCProperty(listofInSufficientPermissionValueofECGDescription);
            }
        }

        /// <summary>
        /// Makes every property programmable again.
        /// </summary>
        public void ResetMPCPropertyIsProgrammableValue()
        {
            foreach (SubDevice subDevice in this.AllSubDevices())
            {
                subDevice.ResetIsPermittedToProgramAndIsDependentSubDeviceProgrammableValueofEachMPCProperty();
            }
        }

        /// <summary>
        /// Sets the banks that are not to be programmed back to their factory defaults. The
        /// properties the operating modes refer to are only reset when resetOperatingModeValue is true.
        /// </summary>
        public void ResetNonProgrammingBankToFactoryDefaults(bool resetOperatingModeValue)
        {
            List<string> operatingModeReferences = this.OperatingModes == null || this.OperatingModes.OperatingModesList == null ? new List<string>()
                : this.OperatingModes.OperatingModesList.Where(x => x.Settings != null).SelectMany(x => x.Settings).Select(x => x.Ref).ToList();

            foreach (SubDevice subDevice in this.AllSubDevices().Where(x => !x.Programming && x.PropertyList != null))
            {
                foreach (MPCProperty property in subDevice.PropertyList.Where(x => x.Format != null && (resetOperatingModeValue || !operatingModeReferences.Contains(x.PgmName))))
                {
                    property.Format.ScaleValues?.ForEach(x => x.SetValue = x.Default);
                    property.Format.ListOfEnums?.ForEach(x => x.SetValue = x.Default);
                    property.Format.ListOfEnumValues?.ForEach(x => x.SetValue = x.Default);
                    property.Format.ListOfExpValues?.ForEach(x => x.SetValue = x.Default);
                    property.Format.ListofHexBytes?.ForEach(x => x.SetValue = x.Default);
                }
            }
        }

        /// <summary>
        /// In rework mode every bank, the DALI settings and the operating mode are programmed.
        /// </summary>
        public void ResetNonProgrammingBankToProgrammingForReworkMode()
        {
            foreach (SubDevice subDevice in this.AllSubDevices().Where(x => !x.Programming))
            {
                subDevice.Programming = true;
            }

            if (this.OperatingModes != null)
            {
                this.OperatingModes.Programming = true;
            }
        }

        #endregion

        #region Operating modes

        /// <summary>
        /// Gets the names of the operating modes.
        /// </summary>
        public List<string> GetOperatingModeList()
        {
            return this.OperatingModes == null || this.OperatingModes.OperatingModesList == null ? null : this.OperatingModes.OperatingModesList.Select(x => x.Name).ToList();
        }

        /// <summary>
        /// Gets the operating modes with the given name.
        /// </summary>
        public List<MPCMode> GetOperatingModeSetting(string operatingModeName)
        {
            return this.OperatingModes == null || this.OperatingModes.OperatingModesList == null ? null : this.OperatingModes.OperatingModesList.Where(x => x.Name == operatingModeName).ToList();
        }

        /// <summary>
        /// Whether the selected operating mode uses more than one instance ("Global:Instances").
        /// </summary>
        public bool IsProgrammingInMultipleInstanceMode()
        {
            int instances;
            return int.TryParse(this.GetSelectedOperatingModeModule("Global:Instances"), out instances) && instances > 1;
        }

        /// <summary>
        /// Whether the selected operating mode runs two DT6 instances ("DaliSet:Mode" 3). In that
        /// mode DALI settings with per channel values are handled as multiple instance settings.
        /// </summary>
        public bool IsECGConfiguraionIsIn2xDT6ModeAndUpdateDaliSettingsProperty()
        {
            bool isIn2xDT6Mode = this.GetSelectedOperatingModeModule("DaliSet:Mode") == "3";
            if (isIn2xDT6Mode && this.DaliProperties != null && this.DaliProperties.MaxNumberofChannelsSupported >= 1)
            {
                this.DaliProperties.IsMultipleInstanceSupported = true;
            }

            return isIn2xDT6Mode;
        }

        #endregion

        #region Data source (active references)

        /// <summary>
        /// Builds the active references to the given properties, with display name and data source.
        /// </summary>
        public List<ActiveRef> UpdateActiveRefDataForTheMCPProperty(List<MPCProperty> mpcProperties)
        {
            Dictionary<string, string> ids = DataModelHelper.Instance.MPCPropertyAndActiveRefID;
            Dictionary<string, string> sourceTypes = DataModelHelper.Instance.MPCPropertyAndActiveRefSourceType;
            return mpcProperties.Where(x => ids.ContainsKey(x.PgmName))
                .Select(x => new ActiveRef { Ref = x.PgmName, ID = ids[x.PgmName], SourceType = sourceTypes[x.PgmName] }).ToList();
        }

        /// <summary>
        /// Refreshes the display names and data sources of the active references of the given description.
        /// </summary>
        public void UpdateDataSourceInTheConfiguration(ECGDescription ecgDescription)
        {
            foreach (MPCProperty property in ecgDescription.ActiveRefProperties())
            {
                List<MPCProperty> references = property.Format.ListOfActiveRef.Select(x => new MPCProperty { PgmName = x.Ref }).ToList();
                property.Format.ListOfActiveRef = this.UpdateActiveRefDataForTheMCPProperty(references);
            }
        }

        /// <summary>
        /// Writes the current values of the data sources into the referenced properties: year and
        /// week of the system date, or date, time and machine for the identification number.
        /// </summary>
        public void UpdateTheSetValueOfMPCPropertyBasedOnDataSource(ECGDescription ecgDescription)
        {
            List<MPCProperty> allProperties = ecgDescription.AllSubDevices().Where(x => x.PropertyList != null).SelectMany(x => x.PropertyList).ToList();
            foreach (ActiveRef activeRef in ecgDescription.ActiveRefProperties().SelectMany(x => x.Format.ListOfActiveRef).ToList())
            {
                MPCProperty target = allProperties.FirstOrDefault(x => x.PgmName == activeRef.Ref);
                if (target == null || target.Format == null || target.Format.Scale == null)
                {
                    continue;
                }

                int currentYear, currentWeek;
                DataModelHelper.Instance.GetCurrentDateOfTheSystem(out currentYear, out currentWeek);
                if (activeRef.Ref == MPCDefinitionConstants.MPCLuminaireInfoType3.PropLumInfo3LuminaireYearOfManufacture)
                {
                    target.Format.Scale.SetValue = currentYear.ToString();
                }
                else if (activeRef.Ref == MPCDefinitionConstants.MPCLuminaireInfoType3.PropLumInfo3LuminaireWeekOfManufacture)
                {
                    target.Format.Scale.SetValue = currentWeek.ToString();
                }
                else
                {
                    target.Format.Scale.SetValue = DataModelHelper.Instance.GetCurrentDateAndTime() + DataModelHelper.Instance.GetSumOfMachineID(ApplicationHelper.GetMachineId());
                }
            }
        }

        #endregion

        #region Copy, validation and tracking

        /// <summary>
        /// Deep copy of an object through its XML form; members not written to XML keep their defaults.
        /// </summary>
        public object SerializePlainFile(object objectToSerialize)
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());

            StringBuilder output = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(output, new XmlWriterSettings { Indent = true, IndentChars = "\t" }))
            {
                serializer.Serialize(writer, objectToSerialize, namespaces);
            }

            using (StringReader reader = new StringReader(output.ToString()))
            {
                return serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Copy of the description that holds only the monitoring data (ValData) sub devices.
        /// </summary>
        public ECGDescription GetOnlyMonitoringDataFromEcgDescription(ECGDescription ecgDescription)
        {
            ECGDescription monitoringData = (ECGDescription)this.SerializePlainFile(ecgDescription);
            monitoringData.SubDevices = (monitoringData.SubDevices ?? new List<SubDevice>())
                .Where(x => x.PropertyList != null && x.PropertyList.Any(y => y.PgmName != null && y.PgmName.Contains(MPCDefinitionConstants.ValData.ValData0SubDeviceName))).ToList();
            monitoringData.DaliProperties = null;
            monitoringData.OperatingModes = null;
            monitoringData.MonitoringDataFeature = ecgDescription.MonitoringDataFeature;
            return monitoringData;
        }

        /// <summary>
        /// Checks the parts of the description that later steps rely on; statusMessage names the first fault.
        /// </summary>
        public ValidationStatus VerifyWhetherECGDescriptionIsValid(ECGDescription ecgDescription, ref string statusMessage)
        {
            int maxInstance;
            if (ecgDescription.MetaData != null && !string.IsNullOrWhiteSpace(ecgDescription.MetaData.MaxInstance) && !int.TryParse(ecgDescription.MetaData.MaxInstance, out maxInstance))
            {
                statusMessage = Resources.IDS_InvalidMaxInstance;
                return ValidationStatus.InvalidMaxInstance;
            }

            if (ecgDescription.DaliProperties != null && ecgDescription.DaliProperties.PropertyList != null
                && ecgDescription.DaliProperties.PropertyList.Any(x => string.IsNullOrEmpty(x.PgmName) || x.Format == null))
            {
                statusMessage = Resources.IDS_InvalidDaliPropertiesInConfiguration;
                return ValidationStatus.InvalidDaliProperties;
            }

            return ValidationStatus.Valid;
        }

        /// <summary>
        /// Starts, stops or resets the change tracking of this description, its features and
        /// their data objects; a change in any of them is reported by this description.
        /// </summary>
        public void ProcessTracking(ApplicationConstants.Tracking track)
        {
            foreach (NotificationObject item in new NotificationObject[] { this }.Concat(this.TrackedFeatureObjects()))
            {
                if (item != this)
                {
                    item.ChangeDetected -= this.FeatureChangeDetected;
                    item.ChangeDetected += this.FeatureChangeDetected;
                }

                if (track == ApplicationConstants.Tracking.Start)
                {
                    item.StartTracking();
                }
                else if (track == ApplicationConstants.Tracking.Stop)
                {
                    item.StopTracking();
                }
                else if (track == ApplicationConstants.Tracking.Reset)
                {
                    item.Reset();
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The sub devices followed by the DALI settings block.
        /// </summary>
        private IEnumerable<SubDevice> AllSubDevices()
        {
            IEnumerable<SubDevice> subDevices = this.SubDevices ?? Enumerable.Empty<SubDevice>();
            return this.DaliProperties == null ? subDevices : subDevices.Concat(new SubDevice[] { this.DaliProperties });
        }

        /// <summary>
        /// The properties with active references.
        /// </summary>
        private IEnumerable<MPCProperty> ActiveRefProperties()
        {
            return this.AllSubDevices().Where(x => x.PropertyList != null).SelectMany(x => x.PropertyList)
                .Where(x => x.Format != null && x.Format.ActiveRef && x.Format.ListOfActiveRef != null);
        }

        /// <summary>
        /// Whether a DALI command sequence with the given order exists.
        /// </summary>
        private bool HasDaliCommands(string order)
        {
            return this.DaliCommands != null && this.DaliCommands.Any(x => string.Compare(x.Order, order, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Value of a module of the operating mode whose settings match the set values of the properties.
        /// </summary>
        private string GetSelectedOperatingModeModule(string moduleRef)
        {
            if (this.OperatingModes == null || this.OperatingModes.OperatingModesList == null)
            {
                return null;
            }

            List<MPCProperty> properties = this.AllSubDevices().Where(x => x.PropertyList != null).SelectMany(x => x.PropertyList).ToList();
            MPCMode selectedMode = this.OperatingModes.OperatingModesList.FirstOrDefault(mode => mode.Settings != null
                && mode.Settings.All(setting => IsSetValueMatching(properties.FirstOrDefault(x => x.PgmName == setting.Ref), setting.Value)));
            MPCModeSetting module = selectedMode == null || selectedMode.Modules == null ? null : selectedMode.Modules.FirstOrDefault(x => x.Ref == moduleRef);
            return module == null ? null : module.Value;
        }

        /// <summary>
        /// Whether the set value of the property equals the value of an operating mode setting.
        /// </summary>
        private static bool IsSetValueMatching(MPCProperty property, string value)
        {
            if (property == null || property.Format == null)
            {
                return false;
            }

            if (property.Format.Scale != null)
            {
                return property.Format.Scale.SetValue == value;
            }

            if (property.Format.Enum != null)
            {
                return property.Format.Enum.SetValue.ToString() == value;
            }

            return property.Format.EnumValues == null || property.Format.EnumValues.SetValue.ToString() == value;
        }

        /// <summary>
        /// The features and the data objects they hold directly or in lists.
        /// </summary>
        private IEnumerable<NotificationObject> TrackedFeatureObjects()
        {
            foreach (FeatureBase feature in this.Features ?? new FeaturesCollection())
            {
                yield return feature;
                foreach (PropertyInfo property in feature.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.GetIndexParameters().Length == 0))
                {
                    if (typeof(NotificationObject).IsAssignableFrom(property.PropertyType) && property.GetValue(feature, null) is NotificationObject item)
                    {
                        yield return item;
                    }
                    else if (typeof(IEnumerable<NotificationObject>).IsAssignableFrom(property.PropertyType) && property.GetValue(feature, null) is IEnumerable<NotificationObject> items)
                    {
                        foreach (NotificationObject listItem in items.Where(x => x != null))
                        {
                            yield return listItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A tracked feature object changed.
        /// </summary>
        private void FeatureChangeDetected()
        {
            this.RaisePropertyChanged(() => this.Features);
        }

        #endregion
    }
}
