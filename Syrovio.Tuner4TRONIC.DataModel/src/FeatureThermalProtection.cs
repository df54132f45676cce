namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Media;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Common.Helper;
    using Syrovio.Tuner4TRONIC.Common.Helpers;
    using ResourceLanguage = Syrovio.Tuner4TRONIC.Resources.LanguageHandler;
    using ResourceProperty = Syrovio.Tuner4TRONIC.Resources.Properties.Resources;

    /// <summary>
    /// Contains all parameters related to the feature Thermal Protection.
    /// </summary>
    [Serializable]
    public class FeatureThermalProtection : FeatureBase
    {
        /// <summary>
        /// Values of the thermal protection enable property.
        /// </summary>
        public enum ThermalProtEnableValue
        {
            Disable = 0,
            Enable = 1
        }

        /// <summary>
        /// To have reference of current parameters
        /// </summary>
        private FeatureOperatingCurrent featureOperatingCurrent;

        /// <summary>
        /// The resistor derating level.
        /// </summary>
        /// <remarks>Not exposed to file</remarks>
        [NonSerializedAttribute]
        private PropertyBase<int> resistorDeratingLevel;

        /// <summary>
        /// The type of sensor.
        /// </summary>
        /// <remarks>Not exposed to file</remarks>
        [NonSerializedAttribute]
        private PropertyBase<int> sensorType;

        /// <summary>
        /// The Temperature Derating Level Feature
        /// </summary>
        /// <remarks>Not exposed to file</remarks>
        [NonSerializedAttribute]
        private PropertyBase<int> temperatureDeratingLevel;

        /// <summary>
        /// Enable group box instance.
        /// </summary>
        private CustomGroupBoxDM enableGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// deratingGrpBox instance.
        /// </summary>
        private CustomGroupBoxDM customGrpBoxDeratingLevel = new CustomGroupBoxDM();

        /// <summary>
        /// Temperature Derating group instance.
        /// </summary>
        private CustomGroupBoxDM customGrpBoxTempDeratingLevel = new CustomGroupBoxDM();

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureThermalProtection"/> class.
        /// </summary>
        public FeatureThermalProtection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureThermalProtection"/> class.
        /// </summary>
        /// <param name="featureOperatingCurrent">Initializes a new instance of featureoperatingCurrent variable.</param>
        public FeatureThermalProtection(FeatureOperatingCurrent featureOperatingCurrent)
        {
            // The operating current feature supplies PhysicalMinLevel and the LED Set 2 interface
            // check. With the parameterless constructor this reference stays null.
            this.featureOperatingCurrent = featureOperatingCurrent;
        }

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this feature has to be shown in file summary or not.
        /// </summary>
        /// <c>true</c> if [display in summary]; otherwise, <c>false</c>.
        public override bool DisplayInSummary { get; set; }

        /// <summary>
        /// Gets or sets the resistor based reduce current until level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> EndDeratingResistance { get; set; }

        /// <summary>
        /// Gets the order of the feature in the grid.
        /// </summary>
        /// <value>The feature order.</value>
        public override int FeatureOrder
        {
            get
            {
                // This is the fixed position of the feature in the grid, relative to the other
                // features' FeatureOrder values.
                return 12;
            }
        }

        /// <summary>
        /// Gets or sets the final percentage level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> FinalPercentageLevel
        {
            get
            {
                return this.resistorDeratingLevel;
            }

            set
            {
                this.resistorDeratingLevel = value;
            }
        }

        /// <summary>
        /// Fetch the minimum level supported by this feature
        /// </summary>
        /// <value>
        /// The physical minimum level.
        /// </value>
        public double PhysicalMinLevel
        {
            get
            {
                // Without an operating current feature the physical minimum falls back to 0, so
                // only RatedDimmingRange.MinValue limits the level.
                if (this.featureOperatingCurrent != null)
                {
                    return this.featureOperatingCurrent.PhysicalMinLevel;
                }

                // If all fails pass 0
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the final power reduction level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> FinalPowerReductionLevel
        {
            get
            {
                return this.temperatureDeratingLevel;
            }

            set
            {
                this.temperatureDeratingLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the temperature based power reduction end temperature.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PowerReductionEndTemperature { get; set; }

        /// <summary>
        /// Gets or sets the temperature based power reduction start temperature.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PowerReductionStartTemperature { get; set; }

        /// <summary>
        /// Gets or sets the resistor based shut off.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ResistorShutOff { get; set; }

        /// <summary>
        /// Gets or sets the sensor data.
        /// </summary>
        public Sensor SensorData { get; set; }

        /// <summary>
        /// Gets or sets the sensor level100.
        /// </summary>
        public PropertyBase<int> SensorLevel100 { get; set; }

        /// <summary>
        /// Gets or sets the sensor level25.
        /// </summary>
        public PropertyBase<int> SensorLevel25 { get; set; }

        /// <summary>
        /// Gets or sets the sensor level40.
        /// </summary>
        public PropertyBase<int> SensorLevel40 { get; set; }

        /// <summary>
        /// Gets or sets the sensor level55.
        /// </summary>
        public PropertyBase<int> SensorLevel55 { get; set; }

        /// <summary>
        /// Gets or sets the sensor level70.
        /// </summary>
        public PropertyBase<int> SensorLevel70 { get; set; }

        /// <summary>
        /// Gets or sets the sensor level85.
        /// </summary>
        public PropertyBase<int> SensorLevel85 { get; set; }

        /// <summary>
        /// Gets or sets the type of the sensor.
        /// </summary>
        [Trackable(true)]
        [Resetable(true)]
        public PropertyBase<int> SensorType
        {
            get
            {
                return this.sensorType;
            }

            set
            {
                this.sensorType = value;

                if (this.sensorType != null)
                {
                    // Assigning the sensor type recalculates all SensorLevel values. SensorData
                    // and TPMVersion must already be set for that to work. If SensorData is null,
                    // the levels are left unchanged.
                    this.UpdateSensorValues(this.sensorType.Value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the temperature shut down.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ShutDownTemperature { get; set; }

        /// <summary>
        /// Gets or sets the sensor shut down.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ShutOffResistance { get; set; }

        /// <summary>
        /// Gets or sets the resistor based restore current from level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> StartDeratingResistance { get; set; }

        /// <summary>
        /// Gets or sets the temperature based shut off.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TempShutOff { get; set; }

        /// <summary>
        /// Gets or sets the thermal protection mode.
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> ThermalConstantThresholdEnable { get; set; }

        /// <summary>
        /// Gets or sets whether thermal protection is enabled.
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> ThermalProtectionEnable { get; set; }

        /// <summary>
        /// Gets or sets the TPM version.
        /// </summary>
        public ThermalProtectionVersionType TPMVersion { get; set; }

        /// <summary>
        /// Gets or sets the OTP feature.
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> OtpFeature { get; set; }

        /// <summary>
        /// Calculates the minimum level to be displayed when level changes in resistor based trigger mode.
        /// </summary>
        /// <value>
        /// The minimum warning resistor derating level.
        /// </value>
        public double MinWarningResistorDeratingLevel
        {
            get
            {
                if (this.RatedDimmingRange != null && this.FinalPercentageLevel != null)
                {
                    // If physical minimum is greater than or equal to current property value then display warning message
                    if (Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel) >= this.FinalPercentageLevel.Value)
                    {
                        return Convert.ToDouble(Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel));
                    }
                    else
                    {
                        return this.RatedDimmingRange.MinValue;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Calculates the minimum level to be displayed when level changes in temperature based trigger mdoe.
        /// </summary>
        /// <value>
        /// The minimum warning temperature derating level.
        /// </value>
        public double MinWarningTemperatureDeratingLevel
        {
            get
            {
                if (this.RatedDimmingRange != null && this.FinalPowerReductionLevel != null)
                {
                    // If physical minimum is greater than or equal to current property value then display warning message
                    if (Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel) >= this.FinalPowerReductionLevel.Value)
                    {
                        return Convert.ToDouble(Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel));
                    }
                    else
                    {
                        return this.RatedDimmingRange.MinValue;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the shut off resistance is editable.
        /// </summary>
        /// <value>
        /// The shut off resistance property.
        /// </value>
        public bool IsShutOffResistanceEditable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the shut off temperature is editable.
        /// </summary>
        /// <value>
        /// The shut off temperature property.
        /// </value>
        public bool IsShutOffTemperatureEditable { get; set; }

        #endregion

        #region Private functions

        /// <summary>
        /// Calculates the NTC value.
        /// </summary>
        /// <param name="selectedSensor">The selected sensor.</param>
        /// <param name="temperature">The temperature.</param>
        /// <param name="tpmVersion">TPM Version</param>
        /// <returns>calculated NTC value</returns>
        [SuppressMessage(
            "StyleCop.CSharp.MaintainabilityRules",
            "SA1407:ArithmeticExpressionsMustDeclarePrecedence",
            Justification = "Reviewed. This calculation is implemented from Phase 1 and tested. Hence not modifying.")]
        public int CalculateNTCValue(SensorParameters selectedSensor, int temperature, ThermalProtectionVersionType tpmVersion)
        {
            try
            {
                double convertedValue = 0;
                // Beta-model NTC resistance plus a series resistance: R = NTCResistance * exp(B *
                // (1/T - 1/T0)) + Resistance, with both temperatures in kelvin (+273.15). At the
                // reference temperature the exponent is 0, so the result is NTCResistance +
                // Resistance. Higher temperatures give a lower resistance.
                double resistance = (selectedSensor.NTCResistance * Math.Exp(selectedSensor.NTCParameter *
                    ((1 / (temperature + 273.15)) - (1 / (selectedSensor.ReferenceTemperature + 273.15))))) + selectedSensor.Resistance;

                if (tpmVersion == ThermalProtectionVersionType.TPMv1)
                {
                    // TPMv1 stores the resistance on a 0..256 scale rather than in ohms. For
                    // example, a resistance of 4700 gives 256 * 4700 / 9400 = 128. Any positive
                    // resistance stays below 256.
                    convertedValue = 256 * resistance / (resistance + 4700);
                }
                else if (tpmVersion == ThermalProtectionVersionType.TPMv2)
                {
                    // TPMv2 stores the resistance itself in ohms.
                    convertedValue = resistance;
                }

                // For any other version convertedValue stays 0. Convert.ToInt32 rounds half to
                // even, so 127.5 becomes 128. A null sensor or an out-of-range result throws, and
                // the catch below turns that into 0.
                return Convert.ToInt32(convertedValue);
            }
            catch (Exception)
            {
            }

            // 0 is the common result for every failure, so callers cannot tell a failed conversion
            // from a real zero.
            return 0;
        }

        /// <summary>
        /// Gets the temperature value from NTC.
        /// </summary>
        /// <param name="selectedSensor">The selected sensor.</param>
        /// <param name="resistance">The resistance.</param>
        /// <returns>Temperature value in degree celsius</returns>
        public int GetTemperatureValueFromNTC(SensorParameters selectedSensor, int resistance)
        {
            if (selectedSensor != null)
            {
                double res = (double)resistance;

                // This inverts the beta formula used in CalculateNTCValue: T = B * T0 / (T0 *
                // ln((R - Resistance) / NTCResistance) + B) - 273.15. The resistance must be
                // greater than selectedSensor.Resistance. Otherwise the logarithm yields NaN or
                // -Infinity and Convert.ToInt32 throws, because nothing here catches it. Example:
                // R = NTCResistance + Resistance gives ln(1) = 0, so the result is the reference
                // temperature.
                return Convert.ToInt32((selectedSensor.NTCParameter * (selectedSensor.ReferenceTemperature + 273.15) /
                    (((selectedSensor.ReferenceTemperature + 273.15) * Math.Log((res - selectedSensor.Resistance) /
                    selectedSensor.NTCResistance)) + selectedSensor.NTCParameter)) - 273.15);
            }

            // A null sensor gives 0 °C.
            return 0;
        }

        /// <summary>
        /// RC- Auto correction for resistance
        /// </summary>
        /// <param name="resistance">Resistance value</param>
        /// <returns>calculates the resistance value </returns>
        public int AutoCorrectionFor2DIM(double resistance)
        {
            // Zero is returned at once because the ThermProtA-0 formulas divide by the resistance.
            if (resistance != 0)
            {
                // The resistance goes to the device value and back, so the returned ohms are what
                // the device encoding can actually reproduce. Rounding at both steps can move the
                // value by a few ohms.
                double val = this.CalculateResistanceValueFor2DIM(resistance, this.PgmName);
                // When the device value equals 65535 for ThermProtA-1, the reverse formula divides
                // by zero and gives Infinity, and Convert.ToInt32 throws on it.
                return Convert.ToInt32(this.ReverseCalculateResistanceValueFor2DIM(val, this.PgmName));
            }

            return 0;
        }

        /// <summary>
        /// Calculate Resistance value For 2DIM
        /// </summary>
        /// <param name="resistance">resistance value</param>
        /// <param name="subDeviceName">Subdevice name</param>
        /// <returns>calcultes the resistance value for 2DIM</returns>
        [SuppressMessage(
            "StyleCop.CSharp.MaintainabilityRules",
            "SA1119:StatementMustNotUseUnnecessaryParenthesis",
            Justification = "Reviewed. This calculation is implemented from Phase 1 and tested. Hence not modifying.")]
        public int CalculateResistanceValueFor2DIM(double resistance, string subDeviceName)
        {
            double convertedValue = 0;
            if (resistance != 0)
            {
                // The sub-device is chosen by exact match on PgmName. Any other name passes the
                // value through unchanged.
                if (subDeviceName == "ThermProtA-0")
                {
                    // The 5 / resistance term is rounded to 13 decimals before scaling to the
                    // 16-bit range. The reverse formula in ReverseCalculateResistanceValueFor2DIM
                    // must keep the same constants.
                    convertedValue = 1500 * (0.000338 + Math.Round(5 / resistance, 13)) / 14.592 * 65535;
                }
                else if (subDeviceName == "ThermProtA-1")
                {
                    // Voltage-divider ratio against 10000 ohms, scaled to 16 bits. For example,
                    // 10000 ohms gives 0.5 * 65535 = 32767.5, which Math.Round (half to even)
                    // makes 32768.
                    convertedValue = Math.Round((resistance / (resistance + 10000)) * 65535, 0);
                }
                else
                {
                    // Unknown sub-devices store the ohm value as is.
                    convertedValue = (double)resistance;
                }
            }

            // Zero resistance stays 0 rather than producing a division by zero.
            return Convert.ToInt32(convertedValue);
        }

        /// <summary>
        /// Calculates the derating level.
        /// </summary>
        /// <param name="derating">The derating to update.</param>
        /// <param name="subDeviceName">Subdevice name</param>
        /// <returns>calculates the derating level for ratio</returns>
        public int CalculateDeratingLevelSetValueFor2DIM(double derating, string subDeviceName)
        {
            double value = 0;

            // This is the inverse of ReverseCalculateDeratingLevelDisplayValueFor2DIM, so both
            // must use the same scale per sub-device.
            if (subDeviceName == "ThermProtA-0")
            {
                // Percent to a 32768 full scale. For example, 50 % gives 16384.
                value = (32768 * derating) / 100;
            }
            else if (subDeviceName == "ThermProtA-1")
            {
                // Percent to a 1023 full scale. For example, 50 % gives 511.5, which rounds half
                // to even to 512.
                value = (derating / 100) * 1023;
            }
            else
            {
                value = derating;
            }

            // Math.Round uses half to even, so x.5 results go to the even neighbour.
            value = Math.Round(value);

            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Calculate Resistance value from 2DIM
        /// </summary>
        /// <param name="resistance">resistance value</param>
        /// <param name="subDeviceName">Subdevice Name</param>
        /// <returns>
        /// calculates resistance value
        /// </returns>
        public double ReverseCalculateResistanceValueFor2DIM(double resistance, string subDeviceName)
        {
            double current = 0;

            if (subDeviceName == "ThermProtA-0")
            {
                // Inverse of the ThermProtA-0 formula in CalculateResistanceValueFor2DIM. The
                // divisor becomes 0 or negative when the device value is small enough that (value
                // / 65535) * 14.592 / 1500 <= 0.000338. In that case the result is Infinity or
                // negative.
                current = 5 / (((resistance / 65535) * 14.592 / 1500) - 0.000338);
            }
            else if (subDeviceName == "ThermProtA-1")
            {
                // Inverse of the divider ratio. For example, 32768 gives 327680000 / 32767, about
                // 10000.3, which rounds to 10000. A device value of 65535 divides by zero and
                // gives Infinity.
                current = (resistance * 10000) / (65535 - resistance);
            }
            else
            {
                current = resistance;
            }

            // Rounded to whole ohms, but kept as a double so callers can still see Infinity or
            // NaN.
            current = Math.Round(current, 0);
            return current;
        }

        /// <summary>
        /// Calculates the derating display level
        /// </summary>
        /// <param name="derating">derating to update</param>
        /// <param name="subDeviceName">Subdevice name</param>
        /// <returns>calculates derating level</returns>
        public double ReverseCalculateDeratingLevelDisplayValueFor2DIM(double derating, string subDeviceName)
        {
            double convertedValue = 0;

            if (subDeviceName == "ThermProtA-0")
            {
                // Inverse of the 32768 scale. For example, 16384 gives 50.
                convertedValue = (derating * 100) / 32768;
            }
            else if (subDeviceName == "ThermProtA-1")
            {
                // Inverse of the 1023 scale. For example, 512 gives about 50.05, which shows as
                // 50.
                convertedValue = (derating / 1023) * 100;
            }
            else
            {
                convertedValue = derating;
            }

            // The result is rounded to a whole percent but returned as a double. Convert.ToInt32
            // rounds half to even.
            convertedValue = Convert.ToInt32(convertedValue);

            return convertedValue;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the feature summary.
        /// </summary>
        /// <returns>Returns the Summary.</returns>
        public override FeatureSummary ToSummary()
        {
            // Create Thermal Protection Main Node
            FeatureSummary summary = new FeatureSummary(ResourceLanguage.GetValue("IDS_ThermalProtection"), this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);

            FeatureSummaryGroup featureGroup = new FeatureSummaryGroup(ResourceLanguage.GetValue("IDS_ThermalProtection"));
            FeatureSummaryGroup featureMode = new FeatureSummaryGroup(ResourceLanguage.GetValue("IDS_Mode"));
            FeatureSummaryGroup featureSettings = new FeatureSummaryGroup(ResourceLanguage.GetValue("IDS_Settings"));

            summary.Groups = new List<FeatureSummaryGroup>();
            summary.Groups.Add(featureGroup);

            featureGroup.Properties = new List<FeatureSummaryProperty>();

            // ThermalProtectionEnable must be non-null here. Only 1 counts as Yes.
            string defaultValue = this.ThermalProtectionEnable.DefaultValue == 1 ? "Yes" : "No";
            string value = this.ThermalProtectionEnable.Value == 1 ? "Yes" : "No";
            featureGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.ThermalProtectionEnable)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_Active"), this.ThermalProtectionEnable.Value, this.ThermalProtectionEnable.DefaultValue, value, defaultValue, string.Empty));

            // For these programming interfaces, the mode and settings groups appear only while the
            // feature is enabled. Every other interface always gets both groups.
            if (this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.PCS) || this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTP) ||
                    this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.BLUETOOTH) || this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.UART))
            {
                if (this.ThermalProtectionEnable.Value == 1)
                {
                    summary.Groups.Add(featureMode);
                    summary.Groups.Add(featureSettings);

                    featureMode.Properties = new List<FeatureSummaryProperty>();
                    featureSettings.Properties = new List<FeatureSummaryProperty>();

                    // ThermalConstantThresholdEnable 0 selects resistor-based mode. Any other
                    // value selects temperature-based mode.
                    if (this.ThermalConstantThresholdEnable.Value == 0)
                    {
                        this.ResistorBasedMode_Summary(featureMode, featureSettings);
                    }
                    else
                    {
                        this.TemperatureBasedMode_Summary(featureMode, featureSettings);
                    }
                }
            }
            else
            {
                summary.Groups.Add(featureMode);
                summary.Groups.Add(featureSettings);

                featureMode.Properties = new List<FeatureSummaryProperty>();
                featureSettings.Properties = new List<FeatureSummaryProperty>();

                if (this.ThermalConstantThresholdEnable.Value == 0)
                {
                    this.ResistorBasedMode_Summary(featureMode, featureSettings);
                }
                else
                {
                    this.TemperatureBasedMode_Summary(featureMode, featureSettings);
                }
            }

            return summary;
        }

        /// <summary>
        /// Gets group box state.
        /// </summary>
        /// <typeparam name="T">
        /// generic type parameter
        /// </typeparam>
        /// <param name="action">
        /// expression parameter.
        /// </param>
        /// <returns>
        /// returns warning property
        /// </returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string bindString = string.Empty;
            // Anything that is not a plain member access gives an empty name, which falls to the
            // default case and returns the enable group box.
            if (action.Body is MemberExpression)
            {
                bindString = ((MemberExpression)action.Body).Member.Name;
            }

            return (CustomGroupBoxDM)this.GetGroupState(bindString);
        }

        /// <summary>
        /// changes to tooltip value and image source based on PropertyStatus enumeration and notify to view
        /// </summary>
        /// <param name="propertyName">
        /// The property Name.
        /// </param>
        /// <returns>
        /// returns GroupBoxDM, tool tip and ImageSource.
        /// </returns>
        public object GetGroupState(string propertyName)
        {
            // The names here are UI binding names, not property names of this class. The strings
            // must match the view exactly.
            switch (propertyName)
            {
                case "ThermalProtectionEnabled":

                    if (this.ThermalProtectionEnable != null)
                    {
                        // The ref field is passed so the validator updates the stored group box
                        // instance that the view already holds.
                        return this.TPMEnableGroupValidation(this.ThermalProtectionEnable, ref this.enableGrpBox);
                    }

                    // A null enable property falls through and returns the enable group box in its
                    // previous state.
                    break;

                case "TemperatureDeratingLevel":
                    return this.TemperatureGroupStateValidation(ref this.customGrpBoxTempDeratingLevel);

                case "ResistorDeratingLevel":
                    return this.ResistorBasedGroupStateValidation(ref this.customGrpBoxDeratingLevel);

            default:
                return this.enableGrpBox;
            }

            return this.enableGrpBox;
        }

        /// <summary>
        /// Gets a list of GroupBox properties.
        /// </summary>
        /// <param name="propertyList">
        /// The property list.
        /// </param>
        /// <returns>
        /// Returns List of ImageSources .
        /// </returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // This is an iterator, so each group state is computed only when the caller enumerates
            // it. The states are not computed when this method is called.
            foreach (string item in propertyList)
            {
                yield return (CustomGroupBoxDM)this.GetGroupState(item);
            }
        }

        /// <summary>
        /// changes to tooltip value and image source based on PropertyStatus enumeration and notify to view
        /// </summary>
        /// <typeparam name="T">generic type parameter</typeparam>
        /// <param name="action">
        /// expression naming the property.
        /// </param>
        /// <returns>
        /// returns comparison result of property.
        /// </returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string bindString = string.Empty;
            if (action.Body is MemberExpression)
            {
                bindString = ((MemberExpression)action.Body).Member.Name;
            }

            // The cases are binding names. Several of them are aliases of real properties, such as
            // ResistorDeratingLevel for FinalPercentageLevel.
            switch (bindString)
            {
                case "TemperatureForegroundColour":

                    if (this.ThermalProtectionEnable != null)
                    {
                        return this.TemperatureBasedForegroundValidation(this.ThermalProtectionEnable.Value);
                    }

                    break;

                case "ResistorBasedForegroundColour":
                    return this.ResistorBasedForegroundValidation();

                case "ResistorBasedShutOffForegroundColour":
                    return this.ResistorBasedShutOffForegroundValidation();

                case "TemperatureBasedShutOffForegroundColour":

                    if (this.ThermalProtectionEnable != null)
                    {
                        return this.TemperatureBasedShutOffForegroundValidation(this.ThermalProtectionEnable.Value);
                    }

                    break;

                case "FinalPercentageLevel":

                    if (this.FinalPercentageLevel != null)
                    {
                        return this.GetPropertyStatesbasedonValue(this.FinalPercentageLevel.Value, this.MinWarningResistorDeratingLevel);
                    }

                    break;

                case "FinalPowerReductionLevel":

                    if (this.FinalPowerReductionLevel != null)
                    {
                        return this.GetPropertyStatesbasedonValue(this.FinalPowerReductionLevel.Value, this.MinWarningTemperatureDeratingLevel);
                    }

                    break;

                // TemperatureDeratingLevel and FinalPowerReductionLevel share the same backing
                // value, so they must give the same state.
                case "TemperatureDeratingLevel":

                    if (this.FinalPowerReductionLevel != null)
                    {
                        return this.GetPropertyStatesbasedonValue(this.FinalPowerReductionLevel.Value, this.MinWarningTemperatureDeratingLevel);
                    }

                    break;

                // ResistorDeratingLevel is the binding alias of FinalPercentageLevel.
                case "ResistorDeratingLevel":

                    if (this.FinalPercentageLevel != null)
                    {
                        return this.GetPropertyStatesbasedonValue(this.FinalPercentageLevel.Value, this.MinWarningResistorDeratingLevel);
                    }

                    break;

                default:
                    // Unknown names and null properties give the normal colour, never an error
                    // colour.
                    return PropertyStates.Black;
            }

            return PropertyStates.Black;
        }

        /// <summary>
        /// Determines whether Start Derating temperature is valid or not
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is start derating temperature valid] [the specified check poperty]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsStartDeratingTemperatureValid()
        {
            // Only TPMv2 checks the temperatures as converted device resistances. Other versions
            // always report them as valid. Because an NTC's resistance falls as temperature rises,
            // a lower start temperature must give a resistance strictly above the end value.
            if (this.TPMVersion == ThermalProtectionVersionType.TPMv2)
            {
                int startDeratingResistanceBasedOnSensorType;
                int endDeratingResistanceBasedOnSensorType;
                int shutOffResistanceResistanceBasedOnSensorType;
                this.ValidateResistorBasedValuesBasedOnTempMode(out startDeratingResistanceBasedOnSensorType, out endDeratingResistanceBasedOnSensorType, out shutOffResistanceResistanceBasedOnSensorType);

                // Update the error message
                if (startDeratingResistanceBasedOnSensorType < this.StartDeratingResistance.MinValue || startDeratingResistanceBasedOnSensorType > this.StartDeratingResistance.MaxValue || startDeratingResistanceBasedOnSensorType <= endDeratingResistanceBasedOnSensorType)
                {
                    return false;
                }
            }
            else
            {
                return true;
            }

            return true;
        }

        /// <summary>
        /// Determines whether End Derating temperature is valid or not.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is end derating temperature valid] [the specified check poperty]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEndDeratingTemperatureValid()
        {
            if (this.TPMVersion == ThermalProtectionVersionType.TPMv2)
            {
                int startDeratingResistanceBasedOnSensorType;
                int endDeratingResistanceBasedOnSensorType;
                int shutOffResistanceResistanceBasedOnSensorType;
                this.ValidateResistorBasedValuesBasedOnTempMode(out startDeratingResistanceBasedOnSensorType, out endDeratingResistanceBasedOnSensorType, out shutOffResistanceResistanceBasedOnSensorType);

                // The end value is checked only against its own range. The ordering against the
                // start value is checked in IsStartDeratingTemperatureValid.
                if (endDeratingResistanceBasedOnSensorType < this.EndDeratingResistance.MinValue || endDeratingResistanceBasedOnSensorType > this.EndDeratingResistance.MaxValue)
                {
                    return false;
                }
            }
            else
            {
                return true;
            }

            return true;
        }

        /// <summary>
        /// Determines whether Shut Off temperature is valid or not
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is shut off temperature valid] [the specified check poperty]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsShutOffTemperatureValid()
        {
            if (this.TPMVersion == ThermalProtectionVersionType.TPMv2)
            {
                int startDeratingResistanceBasedOnSensorType;
                int endDeratingResistanceBasedOnSensorType;
                int shutOffResistanceResistanceBasedOnSensorType;
                this.ValidateResistorBasedValuesBasedOnTempMode(out startDeratingResistanceBasedOnSensorType, out endDeratingResistanceBasedOnSensorType, out shutOffResistanceResistanceBasedOnSensorType);
                // The shut-off check applies only while temperature shut-off is on and both
                // shut-off properties exist.
                if (this.TempShutOff != null && this.TempShutOff.Value == 1 && this.ShutDownTemperature != null && this.ShutOffResistance != null)
                {
                    // The shut-off resistance must be strictly below the end derating resistance,
                    // which means a strictly higher shut-off temperature.
                    if (shutOffResistanceResistanceBasedOnSensorType < this.ShutOffResistance.MinValue || shutOffResistanceResistanceBasedOnSensorType > this.ShutOffResistance.MaxValue || shutOffResistanceResistanceBasedOnSensorType >= endDeratingResistanceBasedOnSensorType)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return true;
            }

            return true;
        }

        /// <summary>
        /// Determines whether [is start derating resistance valid].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is start derating resistance valid]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsStartDeratingResistanceValid()
        {
            if (this.StartDeratingResistance != null && this.EndDeratingResistance != null)
            {
                // The start resistance must lie within its own range and be strictly greater than
                // the end resistance. Equal values are invalid.
                if (this.StartDeratingResistance.Value < this.StartDeratingResistance.MinValue || this.StartDeratingResistance.Value <= this.EndDeratingResistance.Value || this.StartDeratingResistance.Value > this.StartDeratingResistance.MaxValue)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether [is end derating resistance valid].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is end derating resistance valid]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEndDeratingResistanceValid()
        {
            if (this.StartDeratingResistance != null && this.EndDeratingResistance != null && this.EndDeratingResistance != null && this.StartDeratingResistance != null)
            {
                // The rule kept here is start > end > shut-off. The shut-off comparison applies
                // only when resistor shut-off is 1.
                if (this.EndDeratingResistance.Value < this.EndDeratingResistance.MinValue || this.EndDeratingResistance.Value >= this.StartDeratingResistance.Value || (this.ShutOffResistance != null && this.EndDeratingResistance != null && this.ResistorShutOff != null && this.ResistorShutOff.Value == 1 && this.EndDeratingResistance.Value <= this.ShutOffResistance.Value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether [is shut off resistance valid].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is shut off resistance valid]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsShutOffResistanceValid()
        {
            // This only checks the ordering against the end derating value. The shut-off range is
            // checked in ValidateResistorBasedValues.
            if (this.ShutOffResistance != null && this.EndDeratingResistance != null && this.ResistorShutOff != null && this.ResistorShutOff.Value == 1 && this.EndDeratingResistance.Value <= this.ShutOffResistance.Value)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region UI Functionality

        /// <summary>
        /// Validate Resistor Based Values Based On Temperature Mode
        /// </summary>
        /// <param name="startDeratingResistanceBasedOnSensorType">startDeratingResistanceBasedOnSensorType variable</param>
        /// <param name="endDeratingResistanceBasedOnSensorType">endDeratingResistanceBasedOnSensorType variable</param>
        /// <param name="shutOffResistanceResistanceBasedOnSensorType">shutOffResistanceResistanceBasedOnSensorType variable</param>
        private void ValidateResistorBasedValuesBasedOnTempMode(out int startDeratingResistanceBasedOnSensorType, out int endDeratingResistanceBasedOnSensorType, out int shutOffResistanceResistanceBasedOnSensorType)
        {
            // Any value that cannot be computed is reported as 0. A 0 start and 0 end then fail
            // the strict start > end ordering.
            int startDeratingResistanceValue = 0;
            int endDeratingResistanceValue = 0;
            int shutOffResistanceValue = 0;

            if (this.SensorData != null && this.StartDeratingResistance != null && this.EndDeratingResistance != null)
            {
                if (this.PowerReductionStartTemperature != null && this.PowerReductionEndTemperature != null)
                {
                    // SensorType must be non-null here, and GetSensor's result is passed to
                    // CalculateNTCValue, which returns 0 for a null sensor.
                    startDeratingResistanceValue = this.CalculateNTCValue(this.SensorData.GetSensor(this.SensorType.Value), this.PowerReductionStartTemperature.Value, this.TPMVersion);
                    endDeratingResistanceValue = this.CalculateNTCValue(this.SensorData.GetSensor(this.SensorType.Value), this.PowerReductionEndTemperature.Value, this.TPMVersion);
                }

                // The shut-off value is computed only under the same condition that
                // IsShutOffTemperatureValid checks it.
                if (this.TempShutOff != null && this.TempShutOff.Value == 1 && this.ShutDownTemperature != null && this.ShutOffResistance != null)
                {
                    shutOffResistanceValue = this.CalculateNTCValue(this.SensorData.GetSensor(this.SensorType.Value), this.ShutDownTemperature.Value, this.TPMVersion);
                }
            }

            startDeratingResistanceBasedOnSensorType = startDeratingResistanceValue;
            endDeratingResistanceBasedOnSensorType = endDeratingResistanceValue;
            shutOffResistanceResistanceBasedOnSensorType = shutOffResistanceValue;
        }

        /// <summary>
        /// To update Temperature Based Mode summary data
        /// </summary>
        /// <param name="featureMode">The Thermal Protection Mode FeatureSummaryGroup</param>
        /// <param name="featureSettings">The Thermal Protection Settings FeatureSummaryGroup</param>
        private void TemperatureBasedMode_Summary(FeatureSummaryGroup featureMode, FeatureSummaryGroup featureSettings)
        {
            #region UI Group Mode settings

            featureMode.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, ResourceLanguage.GetValue("IDS_Mode"), "Temperature Based", "Resistor Based", "Temperature Based", "Resistor Based", string.Empty));

            // Thermal Protection – Sensor Type
            if (this.SensorData != null && this.SensorType != null)
            {
                // GetSensor must return a sensor for both the default and the current type,
                // otherwise SensorName throws.
                string defaultStr = this.SensorData.GetSensor(this.SensorType.DefaultValue).SensorName;
                string valueStr = this.SensorData.GetSensor(this.SensorType.Value).SensorName;
                featureMode.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.SensorType)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_SensorType"), this.SensorType.Value, this.SensorType.DefaultValue, valueStr, defaultStr, string.Empty));
            }

            #endregion

            #region UI Group Settings

            // Thermal Protection – Start Derating
            string defaultStr2 = string.Format("{0} " + "ᵒC", this.PowerReductionStartTemperature.DefaultValue);
            string valueStr2 = string.Format("{0} " + "ᵒC", this.PowerReductionStartTemperature.Value);
            featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.PowerReductionStartTemperature)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_StartDerating"), this.PowerReductionStartTemperature.Value, this.PowerReductionStartTemperature.DefaultValue, valueStr2, defaultStr2, string.Empty));

            // Thermal Protection – End Derating
            string defaultStr3 = string.Format("{0} " + "ᵒC", this.PowerReductionEndTemperature.DefaultValue);
            string valueStr3 = string.Format("{0} " + "ᵒC", this.PowerReductionEndTemperature.Value);
            featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.PowerReductionEndTemperature)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_EndDerating"), this.PowerReductionEndTemperature.Value, this.PowerReductionEndTemperature.DefaultValue, valueStr3, defaultStr3, string.Empty));

            // Thermal Protection – Shut Off
            string defaultStr6 = this.TempShutOff.Value == 1 ? "Yes" : "No";

            featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.TempShutOff)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_ShutOff"), this.TempShutOff.Value, this.TempShutOff.DefaultValue, defaultStr6, defaultStr6, string.Empty));

            // The shut-off temperature row is listed only when shut-off is on.
            if (this.TempShutOff.Value == 1)
            {
                // temperaturebased shut off
                string defaultStr7 = string.Format("{0} " + "ᵒC", this.ShutDownTemperature.DefaultValue);
                string valueStr7 = string.Format("{0} " + "ᵒC", this.ShutDownTemperature.Value);
                featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.ShutDownTemperature)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_ShutOFFValue"), this.ShutDownTemperature.Value, this.ShutDownTemperature.DefaultValue, valueStr7, defaultStr7, string.Empty));
            }

            // Thermal Protection – Final Power Reduction Level
            string defaultStr8 = string.Format("{0} " + "%", this.FinalPowerReductionLevel.DefaultValue);
            string valueStr8 = string.Format("{0} " + "%", this.FinalPowerReductionLevel.Value);

            featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FinalPowerReductionLevel)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_DeratingLevel"), this.FinalPowerReductionLevel.Value, this.FinalPowerReductionLevel.DefaultValue, valueStr8, defaultStr8, string.Empty));

            #endregion
        }

        /// <summary>
        /// To update Resistor Based Mode summary data
        /// </summary>
        /// <param name="featureMode">The Thermal Protection Mode FeatureSummaryGroup</param>
        /// <param name="featureSettings">The Thermal Protection Settings FeatureSummaryGroup</param>
        private void ResistorBasedMode_Summary(FeatureSummaryGroup featureMode, FeatureSummaryGroup featureSettings)
        {
            #region UI Group Mode settings

            featureMode.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, ResourceLanguage.GetValue("IDS_Mode"), "Resistor Based", "Resistor Based", "Resistor Based", "Resistor Based", string.Empty));

            #endregion

            #region UI Group Settings

            // Only these interfaces list the shut-off rows. Other interfaces show start, end and
            // level only.
            if (this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.PCS) || this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTP) ||
                    this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.BLUETOOTH) || this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.UART))
            {
                // Thermal Protection – Start Derating
                string defaultStr1 = string.Format("{0} " + "Ohm", this.StartDeratingResistance.DefaultValue);
                string valueStr1 = string.Format("{0} " + "Ohm", this.StartDeratingResistance.Value);
                featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.StartDeratingResistance)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_StartDerating"), this.StartDeratingResistance.Value, this.StartDeratingResistance.DefaultValue, valueStr1, defaultStr1, string.Empty));

                // Thermal Protection – End Derating
                string defaultStr2 = string.Format("{0} " + "Ohm", this.EndDeratingResistance.DefaultValue);
                string valueStr2 = string.Format("{0} " + "Ohm", this.EndDeratingResistance.Value);
                featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.EndDeratingResistance)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_EndDerating"), this.EndDeratingResistance.Value, this.EndDeratingResistance.DefaultValue, valueStr2, defaultStr2, string.Empty));

                // Thermal Protection – Shut Off
                if (this.ResistorShutOff != null)
                {
                    // A default of 0 shows as No, and any other default shows as Yes. The current
                    // value shows Yes only when it is exactly 1.
                    string defaultStr5 = this.ResistorShutOff.DefaultValue == 0 ? "No" : "Yes";
                    string valueStr5 = this.ResistorShutOff.Value == 1 ? "Yes" : "No";
                    featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.ResistorShutOff)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_ShutOff"), this.ResistorShutOff.Value, this.ResistorShutOff.DefaultValue, valueStr5, defaultStr5, string.Empty));

                    if (this.ResistorShutOff.Value == 1)
                    {
                        // ShutOffResistance must be non-null whenever resistor shut-off is 1.
                        string shutOffDefaultStr = string.Format("{0} " + "Ohm", this.ShutOffResistance.DefaultValue);
                        string shutOffValueStr = string.Format("{0} " + "Ohm", this.ShutOffResistance.Value);
                        featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.ShutOffResistance)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_ShutOFFValue"), this.ShutOffResistance.Value, this.ShutOffResistance.DefaultValue, shutOffValueStr, shutOffDefaultStr, string.Empty));
                    }
                }

                // Thermal Protection – Final Power Reduction Level
                string defaultStr7 = string.Format("{0} " + "%", this.FinalPercentageLevel.DefaultValue);
                string valueStr7 = string.Format("{0} " + "%", this.FinalPercentageLevel.Value);

                featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FinalPercentageLevel)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_DeratingLevel"), this.FinalPercentageLevel.Value, this.FinalPercentageLevel.DefaultValue, valueStr7, defaultStr7, string.Empty));
            }
            else
            {
                // Thermal Protection – Start Derating
                string defaultStr1 = string.Format("{0} " + "Ohm", this.StartDeratingResistance.DefaultValue);
                string valueStr1 = string.Format("{0} " + "Ohm", this.StartDeratingResistance.Value);
                featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.StartDeratingResistance)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_StartDerating"), this.StartDeratingResistance.Value, this.StartDeratingResistance.DefaultValue, valueStr1, defaultStr1, string.Empty));

                // Thermal Protection – End Derating
                string defaultStr2 = string.Format("{0} " + "Ohm", this.EndDeratingResistance.DefaultValue);
                string valueStr2 = string.Format("{0} " + "Ohm", this.EndDeratingResistance.Value);
                featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.EndDeratingResistance)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_EndDerating"), this.EndDeratingResistance.Value, this.EndDeratingResistance.DefaultValue, valueStr2, defaultStr2, string.Empty));

                // Thermal Protection – Final Power Reduction Level
                string defaultStr7 = string.Format("{0} " + "%", this.FinalPercentageLevel.DefaultValue);
                string valueStr7 = string.Format("{0} " + "%", this.FinalPercentageLevel.Value);

                featureSettings.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FinalPercentageLevel)), this.DisplayInSummary, ResourceLanguage.GetValue("IDS_DeratingLevel"), this.FinalPercentageLevel.Value, this.FinalPercentageLevel.DefaultValue, valueStr7, defaultStr7, string.Empty));
            }

            #endregion
        }

        /// <summary>
        /// changes to tooltip value and image source based on PropertyStatus enumeration and notify to view
        /// </summary>
        /// <param name="updatedUIValue">
        /// Updated UI value.
        /// </param>
        /// <param name="minwarningvalue">
        /// minimum warning value.
        /// </param>
        /// <returns>
        /// the discrete data stream out object.
        /// </returns>
        private PropertyStates GetPropertyStatesbasedonValue(int updatedUIValue, double minwarningvalue)
        {
            if (this.ThermalProtectionEnable != null)
            {
                // Both modes apply the same range rule. The mode only decides that the check runs
                // while the feature is enabled.
                if (this.ThermalProtectionEnable.Value == 1 && this.ThermalConstantThresholdEnable.Value == 1)
                {
                    if (this.RatedDimmingRange != null)
                    {
                        // The level is red below the minimum warning level or above the rated
                        // maximum. Without a rated range the level is never flagged.
                        if (updatedUIValue < minwarningvalue || updatedUIValue > this.RatedDimmingRange.MaxValue)
                        {
                            return PropertyStates.Red;
                        }
                        else if (updatedUIValue == 255)
                        {
                            return PropertyStates.Black;
                        }
                        else
                        {
                            return PropertyStates.Black;
                        }
                    }

                    return PropertyStates.Black;
                }
                else if (this.ThermalProtectionEnable.Value == 1 && this.ThermalConstantThresholdEnable.Value == 0)
                {
                    if (this.RatedDimmingRange != null)
                    {
                        if (updatedUIValue < minwarningvalue || updatedUIValue > this.RatedDimmingRange.MaxValue)
                        {
                            return PropertyStates.Red;
                        }
                        else if (updatedUIValue == 255)
                        {
                            return PropertyStates.Black;
                        }
                        else
                        {
                            return PropertyStates.Black;
                        }
                    }

                    return PropertyStates.Black;
                }
                else
                {
                    return PropertyStates.Black;
                }
            }

            return PropertyStates.Black;
        }

        /// <summary>
        /// Update the sensor type and its value based on its temperature
        /// </summary>
        /// <param name="sensorType">The sensor type</param>
        private void UpdateSensorValues(int sensorType)
        {
            if (this.SensorData == null)
            {
                return;
            }

            SensorParameters selectedSensor = this.SensorData.GetSensor(sensorType);

            if (selectedSensor != null)
            {
                if (this.SensorLevel25 != null)
                {
                    this.SensorLevel25.Value = this.CalculateNTCValue(selectedSensor, 25, this.TPMVersion);
                }

                if (this.SensorLevel40 != null)
                {
                    this.SensorLevel40.Value = this.CalculateNTCValue(selectedSensor, 40, this.TPMVersion);
                }

                if (this.SensorLevel55 != null)
                {
                    this.SensorLevel55.Value = this.CalculateNTCValue(selectedSensor, 55, this.TPMVersion);
                }

                if (this.SensorLevel70 != null)
                {
                    this.SensorLevel70.Value = this.CalculateNTCValue(selectedSensor, 70, this.TPMVersion);
                }

                if (this.SensorLevel85 != null)
                {
                    this.SensorLevel85.Value = this.CalculateNTCValue(selectedSensor, 85, this.TPMVersion);
                }

                if (this.SensorLevel100 != null)
                {
                    this.SensorLevel100.Value = this.CalculateNTCValue(selectedSensor, 100, this.TPMVersion);
                }
            }
        }

        /// <summary>
        ///  Checks whether TPM Enable is debox has a warning or error state.
        /// </summary>
        /// <param name="tpmEnable">TPM Enable property</param>
        /// <param name="custDM">object of CustomGroupBoxDM</param>
        /// <returns>
        /// CustomGroupBoxDM state of TPM enable dropbox
        /// </returns>
        private CustomGroupBoxDM TPMEnableGroupValidation(PropertyBase<int> tpmEnable, ref CustomGroupBoxDM custDM)
        {
            if (tpmEnable != null)
            {
                // An enable value outside its own range is an error. That takes priority over the
                // NFC warning and returns at once.
                if (tpmEnable.Value > tpmEnable.MaxValue || tpmEnable.Value < tpmEnable.MinValue)
                {
                    custDM.AlertStatus = AlertStatus.Error;

                    custDM.Tooltip = ResourceProperty.IDS_Invalid;
                    return custDM;
                }
            }

            // For non-NFC interfaces the group box keeps whatever state an earlier call left on
            // it.
            if (this.DeviceInterfaceTypes != null && this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.NFC))
            {
                // If its LED Set 2 and active thermal protection then show warning
                if (tpmEnable != null && tpmEnable.Value == 1 && this.featureOperatingCurrent != null && this.featureOperatingCurrent.InterfaceType == OperatingInterfaceType.LEDSet2)
                {
                    custDM.AlertStatus = AlertStatus.Warning;
                    custDM.Tooltip = ResourceProperty.IDS_EnableTPMToolTip;
                }
                else
                {
                    custDM.AlertStatus = AlertStatus.None;
                    custDM.Tooltip = string.Empty;
                }
            }

            return custDM;
        }

        /// <summary>
        /// Validates the group box state for resistor based mode.
        /// </summary>
        /// <param name="custGrpBoxresistorBasedValues">custGrpBoxresistorBasedValues parameter</param>
        /// <returns>
        /// warning message shown when invalid data is found
        /// </returns>
        private CustomGroupBoxDM ResistorBasedGroupStateValidation(ref CustomGroupBoxDM custGrpBoxresistorBasedValues)
        {
            // Resistor values are validated only for TPMv2 or NFC devices. Otherwise the group box
            // is cleared.
            if (this.TPMVersion == ThermalProtectionVersionType.TPMv2 || (this.DeviceInterfaceTypes != null && this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.NFC)))
            {
                this.ValidateResistorBasedValues(custGrpBoxresistorBasedValues);
            }
            else
            {
                custGrpBoxresistorBasedValues.AlertStatus = AlertStatus.None;
                custGrpBoxresistorBasedValues.Tooltip = string.Empty;
            }

            return custGrpBoxresistorBasedValues;
        }

        /// <summary>
        /// Validates the resistor based values.
        /// </summary>
        /// <param name="custGrpBoxresistorBasedValues">custGrpBoxresistorBasedValues parameter</param>
        private void ValidateResistorBasedValues(CustomGroupBoxDM custGrpBoxresistorBasedValues)
        {
            if (this.ThermalConstantThresholdEnable != null && this.ThermalConstantThresholdEnable.Value == 0)
            {
                // Errors are checked before the warning, so an invalid ordering or an out-of-range
                // level hides the physical-minimum warning.
                if (!this.IsStartDeratingResistanceValid() || !this.IsEndDeratingResistanceValid() || !this.IsShutOffResistanceValid() || (this.FinalPercentageLevel != null && this.GetAlertstatusBasedonValue(this.FinalPercentageLevel) == AlertStatus.Error))
                {
                    custGrpBoxresistorBasedValues.AlertStatus = AlertStatus.Error;
                    custGrpBoxresistorBasedValues.Tooltip = ResourceProperty.IDS_InvalidValueFromFile;
                }
                else if (this.ShutOffResistance != null && this.ResistorShutOff != null && this.ResistorShutOff.Value == 1 && this.GetAlertstatusBasedonValue(this.ShutOffResistance) == AlertStatus.Error)
                {
                    custGrpBoxresistorBasedValues.AlertStatus = AlertStatus.Error;
                    custGrpBoxresistorBasedValues.Tooltip = ResourceProperty.IDS_InvalidValueFromFile;
                }
                else if (this.FinalPercentageLevel != null && this.FinalPercentageLevel.Value < this.PhysicalMinLevel)
                {
                    custGrpBoxresistorBasedValues.AlertStatus = AlertStatus.Warning;
                    // The tooltip shows the physical minimum rounded to 2 decimals.
                    this.customGrpBoxDeratingLevel.Tooltip = string.Format(ResourceProperty.IDS_TDOutOfRange, Math.Round(this.PhysicalMinLevel, 2));
                }
                else
                {
                    this.customGrpBoxDeratingLevel.AlertStatus = AlertStatus.None;
                    this.customGrpBoxDeratingLevel.Tooltip = string.Empty;
                }
            }
            else
            {
                // In temperature-based mode the resistor group box is cleared, so stale resistor
                // errors do not show.
                this.customGrpBoxDeratingLevel.AlertStatus = AlertStatus.None;
                this.customGrpBoxDeratingLevel.Tooltip = string.Empty;
            }
        }

        /// <summary>
        /// Validates the group box state for temperature based mode
        /// </summary>
        /// <param name="custGrpBoxTemperature">custGrpBoxTemperature parameter instance</param>
        /// <returns>
        /// custom group box warning message
        /// </returns>
        private CustomGroupBoxDM TemperatureGroupStateValidation(ref CustomGroupBoxDM custGrpBoxTemperature)
        {
            // Temperature values are validated only while the feature is enabled and only for
            // these interfaces. In every other case the group box is cleared.
            if (this.ThermalProtectionEnable != null && this.ThermalProtectionEnable.Value == 1 && this.DeviceInterfaceTypes != null)
            {
                if (this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.PCS) || this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTP) ||
                    this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.BLUETOOTH) || this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.UART))
                {
                    this.ValidateTemperatureBasedValues(custGrpBoxTemperature);
                }
                else
                {
                    custGrpBoxTemperature.AlertStatus = AlertStatus.None;
                    custGrpBoxTemperature.Tooltip = string.Empty;
                }
            }
            else
            {
                custGrpBoxTemperature.AlertStatus = AlertStatus.None;
                custGrpBoxTemperature.Tooltip = string.Empty;
            }

            return custGrpBoxTemperature;
        }

        /// <summary>
        /// Validates the temperature based values.
        /// </summary>
        /// <param name="custGrpBoxTemperature">custGrpBoxTemperature parameter</param>
        private void ValidateTemperatureBasedValues(CustomGroupBoxDM custGrpBoxTemperature)
        {
            if (this.ThermalConstantThresholdEnable != null && this.ThermalConstantThresholdEnable.Value == 1)
            {
                // TPMv2 checks the temperatures as converted sensor resistances. Any failure shows
                // the sensor-type tooltip.
                if (this.TPMVersion == ThermalProtectionVersionType.TPMv2)
                {
                    if (this.IsEndDeratingTemperatureValid() && this.IsStartDeratingTemperatureValid() && this.IsShutOffTemperatureValid() && this.FinalPowerReductionLevel != null && this.GetAlertstatusBasedonValue(this.FinalPowerReductionLevel) == AlertStatus.None)
                    {
                        custGrpBoxTemperature.AlertStatus = AlertStatus.None;
                        custGrpBoxTemperature.Tooltip = string.Empty;
                    }
                    else
                    {
                        custGrpBoxTemperature.AlertStatus = AlertStatus.Error;
                        custGrpBoxTemperature.Tooltip = ResourceProperty.IDS_TPMInvalidSensorType;
                    }
                }
                else
                {
                    // Other versions compare the temperatures directly. Each must be in range, and
                    // start < end must hold. While shut-off is on, end < shut-down must also hold.
                    // Equal values are errors.
                    if ((this.PowerReductionStartTemperature != null && (this.PowerReductionStartTemperature.Value < this.PowerReductionStartTemperature.MinValue || (this.PowerReductionEndTemperature != null && this.PowerReductionStartTemperature.Value >= this.PowerReductionEndTemperature.Value) || this.PowerReductionStartTemperature.Value > this.PowerReductionStartTemperature.MaxValue)) ||

                         (this.PowerReductionEndTemperature != null && (this.PowerReductionEndTemperature.Value < this.PowerReductionEndTemperature.MinValue || (this.PowerReductionStartTemperature != null && this.PowerReductionEndTemperature.Value <= this.PowerReductionStartTemperature.Value) || (this.ShutDownTemperature != null && this.TempShutOff != null && this.TempShutOff.Value == 1 && this.PowerReductionEndTemperature.Value >= this.ShutDownTemperature.Value))) ||

                         (this.FinalPowerReductionLevel != null && this.GetAlertstatusBasedonValue(this.FinalPowerReductionLevel) == AlertStatus.Error))
                    {
                        custGrpBoxTemperature.AlertStatus = AlertStatus.Error;
                        custGrpBoxTemperature.Tooltip = ResourceProperty.IDS_InvalidValueFromFile;
                    }
                    else if (this.ShutDownTemperature != null && this.TempShutOff != null && this.TempShutOff.Value == 1 && this.GetAlertstatusBasedonValue(this.ShutDownTemperature) == AlertStatus.Error)
                    {
                        custGrpBoxTemperature.AlertStatus = AlertStatus.Error;
                        custGrpBoxTemperature.Tooltip = ResourceProperty.IDS_InvalidValueFromFile;
                    }
                    else if (this.PowerReductionStartTemperature != null && this.GetAlertstatusBasedonValue(this.PowerReductionStartTemperature) == AlertStatus.Error)
                    {
                        custGrpBoxTemperature.AlertStatus = AlertStatus.Error;
                        custGrpBoxTemperature.Tooltip = string.Format(ResourceProperty.IDS_ValueOutOfRange, this.PowerReductionStartTemperature.Value);
                    }
                    else if (this.PowerReductionEndTemperature != null && this.GetAlertstatusBasedonValue(this.PowerReductionEndTemperature) == AlertStatus.Error)
                    {
                        custGrpBoxTemperature.AlertStatus = AlertStatus.Error;
                        custGrpBoxTemperature.Tooltip = string.Format(ResourceProperty.IDS_ValueOutOfRange, this.PowerReductionEndTemperature.Value);
                    }
                    else if (this.ShutDownTemperature != null && this.GetAlertstatusBasedonValue(this.ShutDownTemperature) == AlertStatus.Error)
                    {
                        custGrpBoxTemperature.AlertStatus = AlertStatus.Error;
                        custGrpBoxTemperature.Tooltip = string.Format(ResourceProperty.IDS_ValueOutOfRange, this.ShutDownTemperature.Value);
                    }
                    else if (this.FinalPowerReductionLevel != null && this.GetAlertstatusBasedonValue(this.FinalPowerReductionLevel) == AlertStatus.Error)
                    {
                        custGrpBoxTemperature.AlertStatus = AlertStatus.Error;
                        custGrpBoxTemperature.Tooltip = string.Format(ResourceProperty.IDS_ValueOutOfRange, this.FinalPowerReductionLevel.Value);
                    }
                    else if (this.FinalPowerReductionLevel != null && this.FinalPowerReductionLevel.Value < this.PhysicalMinLevel)
                    {
                        custGrpBoxTemperature.AlertStatus = AlertStatus.Warning;
                        custGrpBoxTemperature.Tooltip = string.Format(ResourceProperty.IDS_TDOutOfRange, Math.Round(this.PhysicalMinLevel, 2));
                    }
                    else
                    {
                        custGrpBoxTemperature.AlertStatus = AlertStatus.None;
                        custGrpBoxTemperature.Tooltip = string.Empty;
                    }
                }
            }
            else
            {
                custGrpBoxTemperature.AlertStatus = AlertStatus.None;
                custGrpBoxTemperature.Tooltip = string.Empty;
            }
        }

        /// <summary>
        /// Validates the property value.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>
        /// gets the alert status message
        /// </returns>
        private AlertStatus GetAlertstatusBasedonValue(PropertyBase<int> property)
        {
            // Both bounds are inclusive, so MinValue and MaxValue themselves are valid. The
            // property must be non-null.
            if (property.Value > property.MaxValue || property.Value < property.MinValue)
            {
                return AlertStatus.Error;
            }

            return AlertStatus.None;
        }

        /// <summary>
        /// changes to color based on temperature
        /// triger mode.
        /// </summary>
        /// <param name="tpmEnable">
        /// The output current.
        /// </param>
        /// <returns>
        /// returns output current in discrete data stream.
        /// </returns>
        private PropertyStates TemperatureBasedForegroundValidation(int tpmEnable)
        {
            // A disabled feature greys out the temperature fields. Any other value shows them
            // normally.
            if (tpmEnable == 0)
            {
                return PropertyStates.Gray;
            }

            return PropertyStates.Black;
        }

        /// <summary>
        /// changes color based on temperature
        /// tigger mode.
        /// </summary>
        /// <param name="tpmEnable">
        /// The output current.
        /// </param>
        /// <returns>
        /// returns output current in discrete data stream.
        /// </returns>
        private PropertyStates TemperatureBasedShutOffForegroundValidation(int tpmEnable)
        {
            if (tpmEnable == 0)
            {
                return PropertyStates.Gray;
            }

            // The shut-off field also greys out when shut-off is off. A null TempShutOff keeps it
            // black.
            if (this.TempShutOff != null && this.TempShutOff.Value == 0)
            {
                return PropertyStates.Gray;
            }

            return PropertyStates.Black;
        }

        /// <summary>
        /// changes to color based on resistor
        /// triger mode.
        /// </summary>
        /// <returns>
        /// returns output current in discrete data stream.
        /// </returns>
        private PropertyStates ResistorBasedForegroundValidation()
        {
            // Resistor fields are active only for TPMv2 or NFC devices, and only while the feature
            // is enabled. Every other device always shows them grey. ThermalProtectionEnable and
            // DeviceInterfaceTypes must be non-null here.
            if (this.TPMVersion == ThermalProtectionVersionType.TPMv2)
            {
                if (this.ThermalProtectionEnable.Value == 0)
                {
                    return PropertyStates.Gray;
                }
                else
                {
                    return PropertyStates.Black;
                }
            }
            else if (this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.NFC))
            {
                if (this.ThermalProtectionEnable.Value == 0)
                {
                    return PropertyStates.Gray;
                }
                else
                {
                    return PropertyStates.Black;
                }
            }
            else
            {
                return PropertyStates.Gray;
            }
        }

        /// <summary>
        /// changes to color based on resistor
        /// triger mode.
        /// </summary>
        /// <returns>
        /// returns output current in discrete data stream.
        /// </returns>
        private PropertyStates ResistorBasedShutOffForegroundValidation()
        {
            if (this.TPMVersion == ThermalProtectionVersionType.TPMv2)
            {
                if (this.ThermalProtectionEnable.Value == 0)
                {
                    return PropertyStates.Gray;
                }
                else if (this.ResistorShutOff != null)
                {
                    if (this.ResistorShutOff.Value == 0)
                    {
                        return PropertyStates.Gray;
                    }
                    else
                    {
                        return PropertyStates.Black;
                    }
                }
                else
                {
                    return PropertyStates.Black;
                }
            }
            else if (this.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.NFC))
            {
                if (this.ThermalProtectionEnable.Value == 0)
                {
                    return PropertyStates.Gray;
                }
                else
                {
                    return PropertyStates.Black;
                }
            }
            else
            {
                return PropertyStates.Gray;
            }
        }
        #endregion
    }
}
