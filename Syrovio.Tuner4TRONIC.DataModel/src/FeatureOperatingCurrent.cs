namespace Syrovio.Tuner4TRONIC.DataModel
{
    #region Using Directives
    using Common;
    using Common.Helpers;
    using Resources;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Media;
    using System.Text.RegularExpressions;

    #endregion //Using Directives


    /// <summary>
    /// Feature of TPM - Operating Current.
    /// </summary>
    [Serializable]
    public class FeatureOperatingCurrent : FeatureBase
    {
        private FeatureDimmingMode featureDimmingMode;
        private FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced;

        #region Needed for GUI alert

        /// <summary>
        /// Group boxes are cached per instance and mutated by every validation. Each UI group is
        /// bound to one stable object whose alert state is refreshed in place.
        /// </summary>
        CustomGroupBoxDM ledSet2ModeGrpBox = new CustomGroupBoxDM();
        CustomGroupBoxDM customGrpboxfixedCurrent = new CustomGroupBoxDM();
        CustomGroupBoxDM customGrpSoftSwitch = new CustomGroupBoxDM();

        CustomGroupBoxDM customGrpWarmLight = new CustomGroupBoxDM();
        CustomGroupBoxDM customGrpCoolLight = new CustomGroupBoxDM();

        #endregion //Needed for GUI alert

        #region " Constructors "

        /// <summary>
        /// Leaves both linked features null. Every lookup that depends on the dimming mode then
        /// yields empty, false or mode 0.
        /// </summary>
        public FeatureOperatingCurrent()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureOperatingCurrent" /> class.
        /// </summary>
        /// <param name="featureDimmingMode">The feature dimming mode.</param>
        public FeatureOperatingCurrent(FeatureDimmingMode featureDimmingMode)
        {
            this.featureDimmingMode = featureDimmingMode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureOperatingCurrent" /> class.
        /// </summary>
        /// <param name="featureDimmingMode">The feature dimming mode.</param>
        /// <param name="featureTunableWhiteAdvanced">The feature tunable white advanced.</param>
        public FeatureOperatingCurrent(FeatureDimmingMode featureDimmingMode, FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced)
        {
            this.featureDimmingMode = featureDimmingMode;
            this.featureTunableWhiteAdvanced = featureTunableWhiteAdvanced;
        }
        #endregion // Constructors
        #region " Properties "

        /// <summary>
        /// Gets a value indicating whether [display in summary].
        /// </summary>
        /// <value>
        /// <c>true</c> if [display in summary]; otherwise, <c>false</c>.
        /// </value>
        public override bool DisplayInSummary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the order number of this feature.
        /// 
        /// This value is used for ordering the list of features.
        /// </summary>
        /// <value>
        /// The order number of this feature.
        /// </value>
        public override int FeatureOrder
        {
            get
            {
                // Position 3 in the ordered feature list.
                return 3;
            }
        }

        public string MultipleChannelGroup1Name
        {
            get
            {
                if (featureDimmingMode != null)
                {
                    // Instance 0 is the first channel group. The name is empty when there is no
                    // dimming mode feature, and summaries then fall back to the plain label.
                    return DataModelHelper.Instance.GetGroupNameToBeDisplayedBasedonInstance(featureDimmingMode, 0);
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public override bool IsMultipleChannelModeEnabledForSelectedOperatingMode
        {
            get
            {
                // False without a dimming mode feature, which makes GetPhysicalMinLevel take the
                // single-instance path.
                if (featureDimmingMode != null && DataModelHelper.Instance.CheckIfFeatureSupportsMultipleInstanceBasedonSelectedOperatingMode(featureDimmingMode))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// OCP OpsCur2 Mode=Multiple channel mode
        /// <remarks>
        /// the source of the OperatingCurrent parameters from Tunable White either 
        /// multiple instance or advanced parameter settings 
        /// </remarks>
        /// </summary>
        public bool IsMaxCurrentValueFromMaxCurrentProperty
        {
            get
            {
                // The setting is read as a string and compared as text. Mode "1" or "2" means the
                // channel currents are capped by MaxCurrentFromTunableWhiteForTwoChannels, and any
                // other value, including null or "3", does not apply the cap.
                if (String.Equals(DataModelHelper.Instance.GetFeatureModuleAndSettingValueBasedonSelectedOperatingMode(featureDimmingMode, "OpsCur2:Mode"), "2") ||
                    String.Equals(DataModelHelper.Instance.GetFeatureModuleAndSettingValueBasedonSelectedOperatingMode(featureDimmingMode, "OpsCur2:Mode"), "1"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the name of the multiple channel group2.
        /// </summary>
        /// <value>
        /// The name of the multiple channel group2.
        /// </value>
        public string MultipleChannelGroup2Name
        {
            get
            {
                if (featureDimmingMode != null)
                {
                    // Instance 1 is the second channel group.
                    return DataModelHelper.Instance.GetGroupNameToBeDisplayedBasedonInstance(featureDimmingMode, 1);
                }
                else
                {
                    return String.Empty;
                }
            }
        }


        /// <summary>
        /// OCP OpsCur2 Mode=Multiple channel mode
        /// <remarks>
        /// At the moment, we are restricting only to 2 channels
        /// MaxMixedCurrent = 3    // OPERATING MODE
        ///                        // ...
        ///                        // Tunable White, Advanced
        ///                        // this is a tunable white where each of the channel is at minimum the operating current and adding both
        ///                        // up to twice the operating current, it can vary so that maximum brightness is reached independent from 
        ///                        // the amount of current in warm white and cool white (or any other 2 channel)
        /// 
        /// 
        /// </remarks>
        /// </summary>
        public bool IsOpertingCurrentParametersExtractedFromTW
        {
            get
            {
                // The TWA-0 program name selects the tunable-white advanced path throughout this
                // class: the PML source, the summary layout and the mode-based visibility.
                if (String.Equals(PgmName, "TWA-0"))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
        }


        /// <summary>
        /// Calculate this feature visbility
        /// </summary>
        public override bool IsFeatureDisplayedInUI
        {
            get
            {
                // If this condition TRUE, then it will be displayed. else ocp feature will be displayed
                // based on tw instance modes.
                if (!String.Equals(PgmName, "TWA-0"))
                {
                    return true;
                }
                else
                {
                    // If this is not none LEDSET2 mode then only it will display UI.
                    return DataModelHelper.Instance.IsFeatureDisplyedInUI(featureDimmingMode, "OpsCur2:Mode");
                }
            }
        }

        /// <summary>
        /// Display operating current warning message based on mixed current selection.
        /// </summary>
        public bool DisplayOperatingCurrentWarningMessage
        {
            get
            {
                int opscurMode = 0;
                if (IsOpertingCurrentParametersExtractedFromTW)
                {
                    // get the module value.
                    if (featureDimmingMode != null)
                    {
                        // Unparsable or missing mode text leaves opscurMode at 0, so no warning is
                        // shown.
                        if (Int32.TryParse(DataModelHelper.Instance.GetFeatureModuleAndSettingValueBasedonSelectedOperatingMode(featureDimmingMode, "OpsCur2:Mode"), out opscurMode))
                        {
                            // Mode 2 alone triggers the mixed-current warning.
                            if (opscurMode == 2)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Gets a value indicating whether [atleast one instance].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [atleast one instance]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSingleInstanceSupports
        {
            get
            {
                // <Module Name="OCP" PgmAddr="1"> //Operating Current primary target - operating current of primary output means the 
                // total output current of all instances
                // maxMixedCurrent 
                int opscurMode = 0;
                if (IsOpertingCurrentParametersExtractedFromTW)
                {
                    // get the module value.
                    if (featureDimmingMode != null)
                    {
                        if (Int32.TryParse(DataModelHelper.Instance.GetFeatureModuleAndSettingValueBasedonSelectedOperatingMode(featureDimmingMode, "OpsCur2:Mode"), out opscurMode))
                        {
                            // Mode 3 means only channel 1 exists. The advanced summary then omits
                            // the channel 2 group.
                            if (opscurMode == 3)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }
        #region " presented properties "

        /// <summary>
        /// Max_Current from tunable white for two channels.
        /// </summary>
        /// <value>
        /// The max_ current from tunable white for two channels.
        /// </value>
        public int MaxCurrentFromTunableWhiteForTwoChannels
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the interface.
        /// </summary>
        /// <value>
        /// The type of the interface.
        /// </value>
        public OperatingInterfaceType InterfaceType
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the ledset protection enabled.
        /// </summary>
        /// <value>
        /// The ledset protection enabled.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> LedSet2Mode { get; set; }

        /// <summary>
        /// Gets or sets the ledset protection enabled.
        /// </summary>
        /// <value>
        /// The ledset protection enabled.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> LedSetProtectionEnabled { get; set; }

        /// <summary>
        /// Gets or sets the max operating current.
        /// </summary>
        /// <value>
        /// The max operating current.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> MaxOperatingCurrent { get; set; }

        /// <summary>
        /// Gets or sets the minimum rated dimming level.
        /// </summary>
        /// <value>
        /// The minimum rated dimming level.
        /// </value>
        public double MinimumRatedDimmingLevel { get; set; }

        /// <summary>
        /// Gets or sets the minimum rated dimming level extracted from tw subdevice.
        /// </summary>
        /// <value>
        /// The minimum rated dimming level from tw subdevice.
        /// </value>
        public double MinimumRatedDimmingLevelFromTWSubdevice { get; set; }
        /// <summary>
        /// Gets or sets the rated nominal current.
        /// </summary>
        /// <value>
        /// The rated nominal current.
        /// </value>
        public PropertyBase<int> RatedNominalCurrent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is physical minimum level fixed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is physical minimum level fixed; otherwise, <c>false</c>.
        /// </value>
        public bool IsPMLFixed { get; set; }
        /// <summary>
        /// Gets or sets the physical minimum level.
        /// </summary>
        /// <value>
        /// The physical minimum level.
        /// </value>
        public double PhysicalMinLevel
        {
            get
            {
                return this.GetPhysicalMinLevel();
            }
        }
        /// <summary>
        /// Gets or sets the PML.
        /// </summary>
        /// <value>
        /// The PML.
        /// </value>
        public double PhysicalMinLevel2DIM { get; set; }

        public double RealMinimumOutputCurrent { get; set; }


        /// <summary>
        /// Gets or sets the real minimum output current extracted from tw subdevice.
        /// </summary>
        /// <value>
        /// The real minimum output current from tw subdevice.
        /// </value>
        public double RealMinimumOutputCurrentFromTWSubdevice { get; set; }

        /// <summary>
        /// Gets or sets the tuning factor.
        /// </summary>
        /// <value>
        /// The tuning factor.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TuningFactor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [tuning factor supported].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [tuning factor supported]; otherwise, <c>false</c>.
        /// </value>
        public bool TuningFactorSupported { get; set; }

        /// <summary>
        /// Gets or sets the soft switch off.
        /// </summary>
        /// <value>
        /// The soft switch off.
        /// </value>
        [ProgrammableDLLParameter]
        public PropertyBase<int> SoftSwitchOff { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [soft switch off enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [soft switch off enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool SoftSwitchOffEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [soft switch off supported].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [soft switch off supported]; otherwise, <c>false</c>.
        /// </value>
        public bool SoftSwitchOffSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [dim to dark enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [dim to dark enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool IsDimToDarkEnabled { get; set; }

        /// <summary>
        /// Gets or sets the rated current of each LED channel (Warm Light  / Cool Light)
        /// This property used to refer RatedCurrentLEDCH1 of TW Advanced Features while non 
        /// advanced feature it refers to its own properties.
        /// </summary>
        /// <value>
        /// The rated current of each LED channel (Warm Light  / Cool Light).
        /// </value>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> RatedCurrentLEDCH1 { get; set; }

        /// <summary>
        /// Gets or sets the rated current of each LED channel (Warm Light  / Cool Light)
        /// This property used to refer RatedCurrentLEDCH1 of TW Advanced Features while non 
        /// advanced feature it refers to its own properties.
        /// </summary>
        /// <value>
        /// The rated current of each LED channel (Warm Light  / Cool Light).
        /// </value>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> RatedCurrentLEDCH2 { get; set; }
        #endregion // presented properties
        #endregion // Properties
        #region " Methods "

        /// <summary>
        /// Gets the physical minimum level.
        /// </summary>
        /// <returns></returns>
        public double GetPhysicalMinLevel()
        {
            // A fixed PML bypasses all calculation and uses the stored PhysicalMinLevel2DIM value.
            if (!IsPMLFixed)
            {
                // while extracting RoperatingCurrent from TW advanced parameter then we need
                // to use  properties (MinimumRatedDimmingLevelFromTWSubdevice, RealMinimumOutputCurrentFromTWSubdevice).
                if (IsOpertingCurrentParametersExtractedFromTW)
                {
                    PropertyBase<int> ratedCurrentLedCh1 = null;
                    PropertyBase<int> ratedCurrentLedCh2 = null;

                    // Prefer advanced model iff it is enabled
                    if (featureTunableWhiteAdvanced != null && featureTunableWhiteAdvanced.IsFeatureDisplayedInUI)
                    {
                        ratedCurrentLedCh1 = featureTunableWhiteAdvanced.RatedCurrentLEDCH1;
                        ratedCurrentLedCh2 = featureTunableWhiteAdvanced.RatedCurrentLEDCH2;
                    }
                    else
                    {
                        ratedCurrentLedCh1 = this.RatedCurrentLEDCH1;
                        ratedCurrentLedCh2 = this.RatedCurrentLEDCH2;
                    }

                    if (IsMultipleChannelModeEnabledForSelectedOperatingMode)
                    {
                        // The channel properties are dereferenced without null checks, so both
                        // must be set whenever the TWA-0 program runs in multiple channel mode.
                        return DataModelHelper.Instance.CalculatePhysicalMinLevelForMultipleInstance(MinimumRatedDimmingLevelFromTWSubdevice, RealMinimumOutputCurrentFromTWSubdevice, ratedCurrentLedCh1.Value, ratedCurrentLedCh2.Value, IsDimToDarkEnabled);
                    }
                    else
                    {
                        // The single-instance case uses channel 1's rated current as the operating
                        // current.
                        return this.CalculatePhysicalMinLevelForSingleInstance(MinimumRatedDimmingLevelFromTWSubdevice, RealMinimumOutputCurrentFromTWSubdevice, ratedCurrentLedCh1);
                    }
                }
                else
                {
                    // Outside TWA-0 the device-level dimming level, real minimum current and
                    // MaxOperatingCurrent are used.
                    return this.CalculatePhysicalMinLevelForSingleInstance(MinimumRatedDimmingLevel, RealMinimumOutputCurrent, MaxOperatingCurrent);
                }
            }
            else
            {
                return PhysicalMinLevel2DIM;
            }
        }

        /// <summary>
        /// Calculates the physical minimum level for single instance.
        /// </summary>
        /// <param name="minimumRatedDimmingLevel">Minimum rated dimming level.</param>
        /// <param name="realMinimumOutputCurrent">Real minimum output current.</param>
        /// <param name="operatingcurrentProperty">The operatingcurrent.</param>
        /// <returns></returns>
        private double CalculatePhysicalMinLevelForSingleInstance(double minimumRatedDimmingLevel, double realMinimumOutputCurrent, PropertyBase<int> operatingcurrentProperty)
        {
            // In LEDSet2 mode 1 the current is set externally, so the PML is computed against the
            // property's maximum possible current. In fixed current mode the configured value is
            // used. Here operatingcurrentProperty is used without a null check, unlike the LEDSet
            // branch.
            if (this.InterfaceType == OperatingInterfaceType.LEDSet2)
            {
                if (LedSet2Mode != null && LedSet2Mode.Value == 1)
                {
                    return DataModelHelper.Instance.CalculatePhysicalMinLevel(minimumRatedDimmingLevel, realMinimumOutputCurrent, operatingcurrentProperty.MaxValue, this.IsDimToDarkEnabled);
                }
                else
                {
                    return DataModelHelper.Instance.CalculatePhysicalMinLevel(minimumRatedDimmingLevel, realMinimumOutputCurrent, operatingcurrentProperty.Value, this.IsDimToDarkEnabled);
                }
            }
            else if (this.InterfaceType == OperatingInterfaceType.LEDSet || this.InterfaceType == OperatingInterfaceType.None)
            {
                if (operatingcurrentProperty != null)
                {
                    return DataModelHelper.Instance.CalculatePhysicalMinLevel(minimumRatedDimmingLevel, realMinimumOutputCurrent, operatingcurrentProperty.Value, this.IsDimToDarkEnabled);
                }
            }
            // Other interface types, or a null current property under LEDSet/None, give a PML of
            // 0.
            return 0;
        }

        /// <summary>
        /// Operatings the current advanced parameters summary.
        /// </summary>
        /// <returns></returns>
        private FeatureSummary OperatingCurrentAdvancedParametersSummary()
        {
            var result = new FeatureSummary(LanguageHandler.GetValue("IDS_OperatingCurrent"), DisplayInSummary, Programming, this.IsFeatureDisplayedInUI);


            var groupWarmLightCH1 = new FeatureSummaryGroup("WarmLightCH1");
            var groupCoolLightCH2 = new FeatureSummaryGroup("CoolLightCH2");

            result.Groups.Add(groupWarmLightCH1);
            result.Groups.Add(groupCoolLightCH2);

            groupWarmLightCH1.Properties = new List<FeatureSummaryProperty>();

            // If this is not FeatureTW feature and group is not multiple channel then this group string will be empty
            // based on this reporter will avoid appending group names 
            groupWarmLightCH1.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary,
                string.IsNullOrEmpty(MultipleChannelGroup1Name) ? LanguageHandler.GetValue("IDS_OperatingCurrent") : Regex.Replace(MultipleChannelGroup1Name, @"\s+", "_") + "." + LanguageHandler.GetValue("IDS_OperatingCurrent"),
                        this.RatedCurrentLEDCH1.Value, this.RatedCurrentLEDCH1.DefaultValue, this.RatedCurrentLEDCH1.Value + "mA", this.RatedCurrentLEDCH1.DefaultValue + "mA", this.RatedCurrentLEDCH1.PropertyPgmName));


            // for single instance supports we are not adding this group because it have only LEDCH1.
            if (!IsSingleInstanceSupports)
            {
                groupCoolLightCH2.Properties = new List<FeatureSummaryProperty>();
                groupCoolLightCH2.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary,
                                    string.IsNullOrEmpty(MultipleChannelGroup1Name) ? LanguageHandler.GetValue("IDS_OperatingCurrent") : Regex.Replace(MultipleChannelGroup2Name, @"\s+", "_") + "." + LanguageHandler.GetValue("IDS_OperatingCurrent"),
                        this.RatedCurrentLEDCH2.Value, this.RatedCurrentLEDCH2.DefaultValue, this.RatedCurrentLEDCH2.Value + "mA", this.RatedCurrentLEDCH2.DefaultValue + "mA", this.RatedCurrentLEDCH2.PropertyPgmName));
            }
            return result;
        }

        /// <summary>
        /// Validation for WarmLight.
        /// </summary>
        /// <param name="customGrpWarmLight">The cust DM.</param>
        /// <returns></returns>
        private CustomGroupBoxDM WarmLightGroupValidation(ref CustomGroupBoxDM customGrpWarmLight)
        {
            // In OpsCur2 modes 1 and 2 the channel sum is checked first. If it exceeds capacity,
            // that error is kept and the per-channel range check is skipped, so only one message
            // shows.
            if (IsMaxCurrentValueFromMaxCurrentProperty && MaxOperatingCurrentValidationForTwoChannels(ref customGrpWarmLight).AlertStatus == AlertStatus.Error)
            {
                return customGrpWarmLight;
            }
            else
            {
                // Reached when the sum check passed or did not apply. This overwrites the None
                // that the sum check may have set on the same box.
                if (RatedCurrentLEDCH1.Value < RatedCurrentLEDCH1.MinValue || RatedCurrentLEDCH1.Value > RatedCurrentLEDCH1.MaxValue)
                {
                    customGrpWarmLight.AlertStatus = AlertStatus.Error;
                    customGrpWarmLight.Tooltip = String.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, RatedCurrentLEDCH1.Value);
                }
                else
                {
                    customGrpWarmLight.AlertStatus = AlertStatus.None;
                    customGrpWarmLight.Tooltip = String.Empty;
                }
            }
            return customGrpWarmLight;
        }

        /// <summary>
        /// Maximums the operating current validation for two channels.
        /// </summary>
        /// <param name="customGrpMaxCurrentValidation">The CUS DM MAX CURRENT.</param>
        /// <returns></returns>
        private CustomGroupBoxDM MaxOperatingCurrentValidationForTwoChannels(ref CustomGroupBoxDM customGrpMaxCurrentValidation)
        {
            if (RatedCurrentLEDCH1 != null && RatedCurrentLEDCH2 != null)
            {
                // The limit is the sum of both channels, not each channel alone. For example, 700
                // + 500 = 1200 mA against a capacity of 1000 mA is an error even if each channel
                // is within its own range.
                if ((RatedCurrentLEDCH1.Value + RatedCurrentLEDCH2.Value) > MaxCurrentFromTunableWhiteForTwoChannels)
                {
                    customGrpMaxCurrentValidation.AlertStatus = AlertStatus.Error;
                    customGrpMaxCurrentValidation.Tooltip = String.Format("{0}{1}{2}", "The sum of all output currents is exceeding the device capacity of ",
                        MaxCurrentFromTunableWhiteForTwoChannels, " mA");
                }
                else
                {
                    customGrpMaxCurrentValidation.AlertStatus = AlertStatus.None;
                    customGrpMaxCurrentValidation.Tooltip = String.Empty;
                }
            }
            else
            {
                customGrpMaxCurrentValidation.AlertStatus = AlertStatus.None;
                customGrpMaxCurrentValidation.Tooltip = String.Empty;
            }

            return customGrpMaxCurrentValidation;
        }

        /// <summary>
        /// Validation for cool light.
        /// </summary>
        /// <param name="customGrpCoolLight">The cust DM.</param>
        /// <returns></returns>
        private CustomGroupBoxDM CoolLightGroupValidation(ref CustomGroupBoxDM customGrpCoolLight)
        {
            // Mirrors WarmLightGroupValidation. Both channel boxes show the same sum error when
            // the total exceeds capacity.
            if (IsMaxCurrentValueFromMaxCurrentProperty && MaxOperatingCurrentValidationForTwoChannels(ref customGrpCoolLight).AlertStatus == AlertStatus.Error)
            {
                return customGrpCoolLight;
            }
            else
            {

                if (RatedCurrentLEDCH2.Value < RatedCurrentLEDCH2.MinValue || RatedCurrentLEDCH2.Value > RatedCurrentLEDCH2.MaxValue)
                {
                    customGrpCoolLight.AlertStatus = AlertStatus.Error;
                    customGrpCoolLight.Tooltip = String.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, RatedCurrentLEDCH2.Value);
                }
                else
                {
                    customGrpCoolLight.AlertStatus = AlertStatus.None;
                    customGrpCoolLight.Tooltip = String.Empty;
                }
            }
            return customGrpCoolLight;
        }
        /// <summary>
        /// Operatings the current validation.
        /// Since "MaximumOperatingCurrent" and "RatedNominalCurrent" calculated from constants they will not change 
        /// at any of the class instance. 
        /// So, we need not to calculate again and again here.
        /// </summary>
        /// <param name="operatingCurrent">The operating current.</param>
        /// <returns></returns>
        private PropertyStates OperatingCurrentValidation(int operatingCurrent)
        {
            // LedSet2Mode set means a LEDSet2-capable device. In mode 0 (fixed current) the
            // current is range-checked against the rated nominal limits. In any other mode the
            // current is not user-set, so it is greyed out.
            if (LedSet2Mode != null)
            {
                if (LedSet2Mode.Value == 0)
                {
                    if (RatedNominalCurrent != null)
                    {
                        // Red here is a soft warning: FixedCurrentGroupValidation maps it to
                        // Warning, not Error. Hard limits are the property's own Min/MaxValue.
                        if (operatingCurrent < RatedNominalCurrent.MinValue || operatingCurrent > RatedNominalCurrent.MaxValue)
                        {
                            return PropertyStates.Red;
                        }
                    }
                }
                else
                {
                    return PropertyStates.Gray;
                }
            }
            else // for DIM2+TPM system
            {
                if (RatedNominalCurrent != null)
                {
                    if (operatingCurrent < RatedNominalCurrent.MinValue || operatingCurrent > RatedNominalCurrent.MaxValue)
                    {
                        return PropertyStates.Red;
                    }
                }
            }
            return PropertyStates.Black;
        }
        /// <summary>
        /// Tunings the factor validation.
        /// </summary>
        /// <param name="tuningFactor">The tuning factor.</param>
        /// <returns></returns>
        private PropertyStates TuningFactorValidation(int tuningFactor, int ledset2Mode)
        {
            // Uses the LedSet2Mode property, not the ledset2Mode parameter. Throws if LedSet2Mode
            // is null; GetPropertyState checks it first.
            if (LedSet2Mode.Value == 1)
            {
                // Tuning above 100 % is flagged. Only the upper side is checked here, because the
                // range is checked in LedSet2ModeGroupValidation.
                if (tuningFactor > 100)
                {
                    return PropertyStates.Red;
                }
            }
            else
            {
                return PropertyStates.Gray;
            }
            return PropertyStates.Black;
        }

        /// <summary>
        /// LEDSet2s the mode group validation.
        /// </summary>
        /// <param name="ledSet2Mode">The led set2 mode.</param>
        /// <param name="custDM">The cust DM.</param>
        /// <returns></returns>
        private CustomGroupBoxDM LedSet2ModeGroupValidation(int ledSet2Mode, ref CustomGroupBoxDM custDM)
        {
            // On TPM-capable devices the mode box only shows a note. In mode 0 LEDSet is disabled
            // (Info), and any other mode warns that LEDSet2 and TPM conflict. Tuning is not
            // validated there.
            if (DeviceInterfaceTypes != null && DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.TPM))
            {
                if (ledSet2Mode == 0)
                {
                    custDM.AlertStatus = AlertStatus.Info;
                    custDM.Tooltip = Resources.Properties.Resources.IDS_NoteLedSetDisabled;
                }
                else
                {
                    custDM.AlertStatus = AlertStatus.Warning;
                    custDM.Tooltip = Resources.Properties.Resources.IDS_Tooltip2DIM_LedSet2andTPMDisable;
                }
            }
            else
            {
                if (TuningFactorSupported)
                {
                    // An out-of-range tuning value is an error and returns at once, so the
                    // above-100 warning below never overrides it.
                    if ((TuningFactor.Value < TuningFactor.MinValue) || (TuningFactor.Value > TuningFactor.MaxValue))
                    {
                        custDM.AlertStatus = AlertStatus.Error;
                        custDM.Tooltip = String.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, TuningFactor.Value);

                        return custDM;
                    }
                }

                // A value inside the allowed range but above 100 % only warns. For example, with
                // MaxValue 120, 110 gives a Warning and 130 gives an Error.
                if (TuningFactorSupported && (TuningFactor.Value > 100))
                {
                    custDM.AlertStatus = AlertStatus.Warning;
                    custDM.Tooltip = String.Format(Resources.Properties.Resources.IDS_WarningLedset2Tuning, 100);
                }
                else
                {
                    custDM.AlertStatus = AlertStatus.None;
                    custDM.Tooltip = String.Empty;
                }
            }
            return custDM;
        }

        /// <summary>
        /// Fixeds the current group validation.
        /// </summary>
        /// <param name="fixedcurrent">The fixedcurrent.</param>
        /// <param name="customGrpboxfixedCurrent">The customGrpboxfixedCurrent.</param>
        private CustomGroupBoxDM FixedCurrentGroupValidation(PropertyBase<int> fixedcurrent, ref CustomGroupBoxDM customGrpboxfixedCurrent)
        {
            // The hard range check wins over the nominal-current check. Only an in-range value can
            // get the softer Warning.
            if ((fixedcurrent.Value < fixedcurrent.MinValue) || (fixedcurrent.Value > fixedcurrent.MaxValue))
            {
                customGrpboxfixedCurrent.AlertStatus = AlertStatus.Error;
                customGrpboxfixedCurrent.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, fixedcurrent.Value);
            }
            else if (OperatingCurrentValidation(fixedcurrent.Value) == PropertyStates.Red)
            {
                customGrpboxfixedCurrent.AlertStatus = AlertStatus.Warning;
                // The tooltip quotes only the nominal minimum, even when the value exceeds the
                // nominal maximum. RatedNominalCurrent is non-null here, because
                // OperatingCurrentValidation returns Red only when it is set.
                customGrpboxfixedCurrent.Tooltip = String.Format(Resources.Properties.Resources.IDS_WarningTooltip, RatedNominalCurrent.MinValue);
            }
            else
            {
                customGrpboxfixedCurrent.AlertStatus = AlertStatus.None;
                customGrpboxfixedCurrent.Tooltip = String.Empty;
            }
            return customGrpboxfixedCurrent;
        }

        /// <summary>
        /// Softs the switch group validation.
        /// </summary>
        /// <param name="customGrpSoftSwitch">The customGrpSoftSwitch.</param>
        private CustomGroupBoxDM SoftSwitchGroupValidation(ref CustomGroupBoxDM customGrpSoftSwitch)
        {
            // Value getting zero is an invalid value need to be notify as error
            // value is 0 and feature is enabled then it is an error 
            // value is 0 and feature is disabled the it is valid
            KeyValuePair<int, string> selectedSoftOffSwitch = ConstantListValues.Instance.RangeValues(SoftSwitchOff.MinValue, SoftSwitchOff.MaxValue, ConstantListValues.Instance.LoadSoftSwitchOffList()).Find(x => x.Key == SoftSwitchOff.Value);
            // SoftSwitchOff is dereferenced one line earlier for the lookup, so a null
            // SoftSwitchOff throws before these null checks run. In practice GetGroupState only
            // calls this when it is non-null.
            if (SoftSwitchOff != null && SoftSwitchOff.Value == 0 && !SoftSwitchOffEnabled)
            {
                customGrpSoftSwitch.AlertStatus = AlertStatus.None;
                customGrpSoftSwitch.Tooltip = string.Empty;
            }
            else if (SoftSwitchOff != null && SoftSwitchOff.Value == 0 && SoftSwitchOffEnabled)
            {
                customGrpSoftSwitch.AlertStatus = AlertStatus.Error;
                customGrpSoftSwitch.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else if (selectedSoftOffSwitch.Value == null)
            {
                customGrpSoftSwitch.AlertStatus = AlertStatus.Error;
                customGrpSoftSwitch.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else
            {
                customGrpSoftSwitch.AlertStatus = AlertStatus.None;
                customGrpSoftSwitch.Tooltip = string.Empty;
            }
            return customGrpSoftSwitch;
        }

        /// <summary>
        /// Operatings the current summary.
        /// </summary>
        /// <returns></returns>
        private FeatureSummary OperatingCurrentSummary()
        {
            var result = new FeatureSummary(LanguageHandler.GetValue("IDS_OperatingCurrent"), DisplayInSummary, Programming, this.IsFeatureDisplayedInUI);

            var group = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_OperatingCurrent"));
            result.Groups.Add(group);

            group.Properties = new List<FeatureSummaryProperty>();

            // Plain LEDSet drivers and drivers without an interface show the fixed operating
            // current. LEDSet additionally shows the protection flag.
            if (this.InterfaceType == OperatingInterfaceType.LEDSet)
            {
                // Inverted mapping: a stored 0 means protection is enabled. For example, Value 0
                // prints "Yes" and Value 1 prints "No".
                string defaultLedSetProtectionEnabeldValue = LedSetProtectionEnabled.DefaultValue == 0 ? "Yes" : "No";
                string ledSetProtectionEnabeldValue = LedSetProtectionEnabled.Value == 0 ? "Yes" : "No";
                group.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_LEDSetProtectionEnabled"), LedSetProtectionEnabled.Value, LedSetProtectionEnabled.DefaultValue, ledSetProtectionEnabeldValue, defaultLedSetProtectionEnabeldValue, ""));

                string defaultMaxOperationCurrent = string.Format("{0} mA", MaxOperatingCurrent.DefaultValue);
                string CurrentMaxOperationCurrent = string.Format("{0} mA", this.MaxOperatingCurrent.Value);
                group.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.OperatingCurrentValidation(this.MaxOperatingCurrent.Value)), DisplayInSummary, LanguageHandler.GetValue("IDS_OperatingCurrent"), this.MaxOperatingCurrent.Value, this.MaxOperatingCurrent.DefaultValue, CurrentMaxOperationCurrent, defaultMaxOperationCurrent, ""));

                return result;
            }
            else if (this.InterfaceType == OperatingInterfaceType.None)
            {
                string defaultMaxOperationCurrent = string.Format("{0} mA", MaxOperatingCurrent.DefaultValue);
                string CurrentMaxOperationCurrent = string.Format("{0} mA", this.MaxOperatingCurrent.Value);
                group.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.OperatingCurrentValidation(this.MaxOperatingCurrent.Value)), DisplayInSummary, LanguageHandler.GetValue("IDS_OperatingCurrent"), this.MaxOperatingCurrent.Value, this.MaxOperatingCurrent.DefaultValue, CurrentMaxOperationCurrent, defaultMaxOperationCurrent, ""));

                return result;
            }
            else
            {
                // LEDSet2 with tuning: in LEDSet2 mode (1) the tuning factor is shown, and in
                // Fixed Current mode (0) the operating current is shown instead.
                if (this.TuningFactorSupported)
                {
                    // Only the value 1 is labelled LEDSet2. Every other value, including
                    // unexpected ones, prints as Fixed Current.
                    string defaultledSet2Mode = LedSet2Mode.DefaultValue == 1 ? "LEDSet2" : "Fixed Current";
                    string ledSet2Mode = LedSet2Mode.Value == 1 ? "LEDSet2" : "Fixed Current";

                    if (this.LedSet2Mode.Value == 1)
                    {
                        group.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_Mode"), LedSet2Mode.Value, LedSet2Mode.DefaultValue, ledSet2Mode, defaultledSet2Mode, ""));

                        // Always true here, because the enclosing branch already required
                        // TuningFactorSupported.
                        if (this.TuningFactorSupported)
                        {
                            string defaultTuningFactor = string.Format("{0} %", this.TuningFactor.DefaultValue);
                            string currentTuningFactor = string.Format("{0} %", this.TuningFactor.Value);
                            group.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.TuningFactorValidation(this.TuningFactor.Value, this.LedSet2Mode.Value)), DisplayInSummary, LanguageHandler.GetValue("IDS_TuningFactor"), this.TuningFactor.Value, this.TuningFactor.DefaultValue, currentTuningFactor, defaultTuningFactor, ""));
                        }

                        return result;
                    }
                    else
                    {
                        group.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_Mode"), LedSet2Mode.Value, LedSet2Mode.DefaultValue, ledSet2Mode, defaultledSet2Mode, ""));
                        string defaultMaxOperationCurrent = string.Format("{0} mA", MaxOperatingCurrent.DefaultValue);
                        string currentMaxOperationCurrent = string.Format("{0} mA", this.MaxOperatingCurrent.Value);
                        group.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.OperatingCurrentValidation(this.MaxOperatingCurrent.Value)), DisplayInSummary, LanguageHandler.GetValue("IDS_OperatingCurrent"), this.MaxOperatingCurrent.Value, this.MaxOperatingCurrent.DefaultValue, currentMaxOperationCurrent, defaultMaxOperationCurrent, ""));                        

                        return result;
                    }
                }
                else if (this.IsPMLFixed)
                {
                    if (this.LedSet2Mode != null)
                    {
                        string defaultledSet2Mode = LedSet2Mode.DefaultValue == 1 ? "LEDSet2" : "Fixed Current";
                        string ledSet2Mode = LedSet2Mode.Value == 1 ? "LEDSet2" : "Fixed Current";

                        group.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_Mode"), LedSet2Mode.Value, LedSet2Mode.DefaultValue, ledSet2Mode, defaultledSet2Mode, ""));

                        // max operation current is editable only in Fixed Current mode.
                        if (this.LedSet2Mode.Value == 0)
                        {
                            string defaultMaxOperationCurrent = string.Format("{0} mA", MaxOperatingCurrent.DefaultValue);
                            string currentMaxOperationCurrent = string.Format("{0} mA", this.MaxOperatingCurrent.Value);
                            group.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.OperatingCurrentValidation(this.MaxOperatingCurrent.Value)), DisplayInSummary, LanguageHandler.GetValue("IDS_OperatingCurrent"), this.MaxOperatingCurrent.Value, this.MaxOperatingCurrent.DefaultValue, currentMaxOperationCurrent, defaultMaxOperationCurrent, ""));
                            return result;
                        }
                    }
                }
                else if (this.LedSet2Mode != null)
                {
                    string defaultledSet2Mode = LedSet2Mode.DefaultValue == 1 ? "LEDSet2" : "Fixed Current";
                    string ledSet2Mode = LedSet2Mode.Value == 1 ? "LEDSet2" : "Fixed Current";

                    group.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_Mode"), LedSet2Mode.Value, LedSet2Mode.DefaultValue, ledSet2Mode, defaultledSet2Mode, ""));

                    // max operation current is editable only in Fixed Current mode.
                    if (this.LedSet2Mode.Value == 0)
                    {
                        string defaultMaxOperationCurrent = string.Format("{0} mA", this.MaxOperatingCurrent.DefaultValue);
                        string currentMaxOperationCurrent = string.Format("{0} mA", this.MaxOperatingCurrent.Value);
                        group.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.OperatingCurrentValidation(this.MaxOperatingCurrent.Value)), DisplayInSummary, LanguageHandler.GetValue("IDS_OperatingCurrent"), this.MaxOperatingCurrent.Value, this.MaxOperatingCurrent.DefaultValue, currentMaxOperationCurrent, defaultMaxOperationCurrent, ""));
                        return result;
                    }
                }
                else
                {
                    string defaultMaxOperationCurrent = string.Format("{0} mA", this.MaxOperatingCurrent.DefaultValue);
                    string CurrentMaxOperationCurrent = string.Format("{0} mA", this.MaxOperatingCurrent.Value);
                    group.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.OperatingCurrentValidation(this.MaxOperatingCurrent.Value)), DisplayInSummary, LanguageHandler.GetValue("IDS_OperatingCurrent"), this.MaxOperatingCurrent.Value, this.MaxOperatingCurrent.DefaultValue, CurrentMaxOperationCurrent, defaultMaxOperationCurrent, ""));
                }
            }

            return result;
        }

        /// <summary>
        /// Soft switch off summary.
        /// </summary>
        /// <returns></returns>
        private FeatureSummary SoftSwitchOffSummary()
        {
            var result = new FeatureSummary(LanguageHandler.GetValue("IDS_Options"), DisplayInSummary, Programming, this.IsFeatureDisplayedInUI);

            var group = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_SoftSwitchOff"));
            result.Groups.Add(group);

            group.Properties = new List<FeatureSummaryProperty>();
            // The same flag is tested twice, so only SoftSwitchOffSupported gates this section.
            // SoftSwitchOffEnabled is not consulted.
            if (this.SoftSwitchOffSupported && this.SoftSwitchOffSupported)
            {
                string defaultSofteOffDelayTime = string.Format("{0}", "0");
                if (this.SoftSwitchOff.DefaultValue > 0)
                {
                    // Zero means no soft switch-off, so the list lookup is done only for positive
                    // keys. A key missing from the list prints " s" with an empty number.
                    KeyValuePair<int, string> defaultSoftOffTime = ConstantListValues.Instance.RangeValues(SoftSwitchOff.MinValue, SoftSwitchOff.MaxValue, ConstantListValues.Instance.LoadSoftSwitchOffList()).Find(x => x.Key == SoftSwitchOff.DefaultValue);
                    defaultSofteOffDelayTime = string.Format("{0} s", defaultSoftOffTime.Value);

                }

                string currentSofteOffDelayTime = string.Format("{0}", "0");
                if (this.SoftSwitchOff.Value > 0)
                {
                    KeyValuePair<int, string> currentSoftOffTime = ConstantListValues.Instance.RangeValues(SoftSwitchOff.MinValue, SoftSwitchOff.MaxValue, ConstantListValues.Instance.LoadSoftSwitchOffList()).Find(x => x.Key == SoftSwitchOff.Value);
                    currentSofteOffDelayTime = string.Format("{0} s", currentSoftOffTime.Value);
                }

                // Active is derived from the value being positive, not from SoftSwitchOffEnabled.
                string defaultSoftOffSwitchActive = this.SoftSwitchOff.DefaultValue > 0 ? "Yes" : "No";
                string currentSoftOffSwitchActive = this.SoftSwitchOff.Value > 0 ? "Yes" : "No";
                group.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_SoftSwitchOffActive"), currentSoftOffSwitchActive, defaultSoftOffSwitchActive, currentSoftOffSwitchActive, defaultSoftOffSwitchActive, ""));

                // The time row is omitted when soft switch-off is inactive (value 0). The raw
                // values are shown as "0.0" formatted keys, and the text columns carry the list's
                // seconds label.
                if (this.SoftSwitchOff.Value != 0)
                {
                    group.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_SoftSwitchOffTime"), this.SoftSwitchOff.Value.ToString("0.0"), this.SoftSwitchOff.DefaultValue.ToString("0.0"), currentSofteOffDelayTime, defaultSofteOffDelayTime, ""));
                }
            }
            return result;
        }


          #endregion " OperatingCurrent Methods "

        #region " Override Methods "

        /// <summary>
        /// Converts to summary.
        /// </summary>
        /// <returns></returns>
        public override FeatureSummary ToSummary()
        {
            // The parameterless overload always uses the plain summary, even for TWA-0, unlike
            // ToSummary(FeatureType).
            return this.OperatingCurrentSummary();
        }

        /// <summary>
        /// Converts the feature details to FeatureSummary.
        /// </summary>
        /// <returns>
        /// A FeatureSummary with the feature background.
        /// </returns>
        public override FeatureSummary ToSummary(FeatureBase.FeatureType featureType)
        {
            switch (featureType)
            {
                case FeatureType.OperatingCurrent:
                    // In the TWA-0 program the per-channel summary (warm/cool) replaces the single
                    // operating current summary.
                    if (IsOpertingCurrentParametersExtractedFromTW)
                        return this.OperatingCurrentAdvancedParametersSummary();
                    else
                        return this.OperatingCurrentSummary();

                case FeatureType.SoftSwitchOff:
                    return this.SoftSwitchOffSummary();
                default:
                    // Callers must handle null for any feature type this class does not summarize.
                    return null;
            }
        }

        /// <summary>
        /// Gets the state of the property.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            // Only a plain member access such as () => this.TuningFactor yields a name. Any other
            // expression leaves the name empty, which falls to the default case.
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }

            switch (propertyName)
            {
                // The case label is "OperatingCurrent", which is not the name of any property on
                // this class. A lambda naming MaxOperatingCurrent therefore lands in the default
                // case and gets Black.
                case "OperatingCurrent":
                    if (MaxOperatingCurrent != null)
                        return OperatingCurrentValidation(MaxOperatingCurrent.Value);

                    break;

                case "TuningFactor":

                    if (TuningFactor != null && LedSet2Mode != null)
                        return TuningFactorValidation(TuningFactor.Value, LedSet2Mode.Value);

                    break;
                default:
                    return PropertyStates.Black;
            }

            return PropertyStates.Black;

        }

        /// <summary>
        /// Gets the group state.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            // The name comes from the expression's member, so it must match the case labels in
            // GetGroupState exactly (for example "LedSet2Mode", "SelectedSoftSwitchOff").
            return GetGroupState(propertyName);

        }

        /// <summary>
        /// Maps a UI property name to its cached group box and refreshes that box's alert in place.
        /// The box instance is reused across calls, so callers holding an earlier result see it
        /// change.
        /// </summary>
        public CustomGroupBoxDM GetGroupState(string propertyName)
        {
            switch (propertyName)
            {
                case "LedSet2Mode":
                    if (LedSet2Mode != null)
                        return LedSet2ModeGroupValidation(LedSet2Mode.Value, ref ledSet2ModeGrpBox);

                    break;

                case "OperatingCurrent":

                    if (MaxOperatingCurrent != null)
                        return FixedCurrentGroupValidation(MaxOperatingCurrent, ref customGrpboxfixedCurrent);

                    break;

                case "SelectedSoftSwitchOff":
                    if (SoftSwitchOff != null)
                        return SoftSwitchGroupValidation(ref customGrpSoftSwitch);

                    // When SoftSwitchOff is null, the group box is returned unchanged, so it keeps
                    // whatever alert state the last validation left on it.
                    return customGrpSoftSwitch;

                case "RatedCurrentCH1":
                    if (RatedCurrentLEDCH1 != null)
                        return WarmLightGroupValidation(ref customGrpWarmLight);

                    return customGrpWarmLight;

                case "RatedCurrentCH2":
                    if (RatedCurrentLEDCH2 != null)
                        return CoolLightGroupValidation(ref customGrpCoolLight);
                    // When RatedCurrentLEDCH2 is null, this case returns the warm-light group box,
                    // not the cool-light one, so the caller gets the channel 1 alert state for a
                    // channel 2 query.
                    return customGrpWarmLight;

                default:
                    // Any unknown property name gets the shared LEDSet2 mode group box. Callers
                    // cannot tell "no such group" from a real LEDSet2 result.
                    return ledSet2ModeGrpBox;

            }
            // Reached only when a case above breaks because its property is null. Each of those
            // cases then falls back to the LEDSet2 mode group box, not its own.
            return ledSet2ModeGrpBox;
        }

        /// <summary>
        /// Gets the state of the groups.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <returns></returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (string propertyName in propertyList)
            {
                // Lazy: each group box is validated only when the caller enumerates this far. The
                // yielded instances are the shared fields, not copies.
                yield return GetGroupState(propertyName);
            }
        }

        #endregion // Methods


    }
}
