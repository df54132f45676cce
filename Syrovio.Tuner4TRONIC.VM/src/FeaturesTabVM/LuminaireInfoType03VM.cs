namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    using Common;
    using DataModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// LuminaireInfoType3 VM class to handle the UI operation for LuminaireInfoType3 Feature
    /// </summary>
    /// <seealso cref="Syrovio.Tuner4TRONIC.VM.FeaturesTabVM.LuminiaireInfoTypeBaseVM" />
    public class LuminaireInfoType03VM : LuminiaireInfoTypeBaseVM
    {
        #region Private Members

        /// <summary>
        /// LuminaireInfoType3 feature DM
        /// </summary>
        private readonly FeatureLuminaireInfoType03 featureLuminaireInfoType3 = null;

        /// <summary>
        /// To get the color codes for LuminaireDetails
        /// </summary>
        private CustomGroupBoxDM luminaireGeneralGroupBoxStatus;

        /// <summary>
        /// To get the color codes for LuminaireDetails
        /// </summary>
        private CustomGroupBoxDM luminaireParameterGroupBoxStatus;

        /// <summary>
        /// GTIN Number
        /// </summary>
        private string gtin;

        /// <summary>
        /// GTIN Number Off Value
        /// </summary>
        private long gtinNumberOffValue;

        /// <summary>
        /// True if the Remote OFF is supported for this parameter.
        /// </summary>
        private bool isGTINNumberOffSupported;

        /// <summary>
        /// Defines whether GTIN number input is enabled or not.
        /// </summary>
        private bool isGTINChecked;

        /// <summary>
        /// Identification Number
        /// </summary>
        private string identificationNumber;

        /// <summary>
        /// Identification Number Off Value
        /// </summary>
        private string identificationNumberOffValue;

        /// <summary>
        /// True if the Remote OFF is supported for this parameter.
        /// </summary>
        private bool isidentificationNumberOffSupported;

        /// <summary>
        /// Identification Number
        /// </summary>
        private bool isIdentificationNumChecked;

        /// <summary>
        /// Generate Serial Number.
        /// </summary>
        private bool isGenerateSerialNumSelected;

        /// <summary>
        /// Nominal Input Power
        /// </summary>
        private int nominalInputPower;

        /// <summary>
        /// Nominal Input Power display value
        /// </summary>
        private string nominalInputPowerDisplayValue;

        /// <summary>
        /// Nominal Input Power Minimal Value
        /// </summary>
        private int nominalInputPowerMinimalValue;

        /// <summary>
        /// Nominal Input Power Off Value
        /// </summary>
        private int nominalInputPowerOffValue;

        /// <summary>
        /// Nominal Input Power Maximal Value
        /// </summary>
        private int nominalInputPowerMaximalValue;

        /// <summary>
        /// Defines Whether the Nominal Input Power contains Off value or not
        /// </summary>
        private bool isNominalInputPowerOffSupported;

        /// <summary>
        /// Defines whether Nomianl Input Power is enabled or not.
        /// </summary>
        private bool isNominalInputPowerChecked;

        /// <summary>
        /// Power at Minimum Dim Level.
        /// </summary>
        private int powerAtMinimumDimLevel;

        /// <summary>
        /// Power at Minimum Dim Level Display Value
        /// </summary>
        private string powerAtMinimumDimLevelDisplayValue;

        /// <summary>
        /// Power at Minimum Dim Level Maximal Value
        /// </summary>
        private int powerAtMinimumDimLevelMaximalValue;

        /// <summary>
        /// Power at Minimum Dim Level Minimal Value
        /// </summary>
        private int powerAtMinimumDimLevelMinimalValue;

        /// <summary>
        /// Power at Minimum Dim Level Off Value
        /// </summary>
        private int powerAtMinimumDimLevelOffValue;

        /// <summary>
        /// Defines Whether the Power At Minimum Dim Level contains Off value or not
        /// </summary>
        private bool isPowerAtMinimumDimLevelOffSupported;

        /// <summary>
        /// Defines whether Power At Minimum Dim Level is enabled or not.
        /// </summary>
        private bool isPowerAtMinimumDimLevelChecked;

        /// <summary>
        /// Nominal Minimum AC Mains Voltage.
        /// </summary>
        private int nominalMinimumAcMainsVoltage;

        /// <summary>
        /// Nominal Minimum AC Mains Voltage Display Value
        /// </summary>
        private string nominalMinimumAcMainsVoltageDisplayValue;

        /// <summary>
        /// Nominal Minimum AC Mains Voltage Maximal Value
        /// </summary>
        private int nominalMinimumAcMainsVoltageMaximalValue;

        /// <summary>
        /// Nominal Minimum AC Mains Voltage Minimal Value
        /// </summary>
        private int nominalMinimumAcMainsVoltageMinimalValue;

        /// <summary>
        /// Nominal Minimum AC Mains Voltage Off Value
        /// </summary>
        private int nominalMinimumAcMainsVoltageOffValue;

        /// <summary>
        /// Defines whether Nominal Minimum AC Mains Voltage supports the Off value.
        /// </summary>
        private bool isNominalMinimumAcMainsVoltageOffSupported;

        /// <summary>
        /// Defines whether Nominal Minimum AC Mains Voltage is enabled or not.
        /// </summary>
        private bool isNominalMinimumAcMainsVoltageChecked;

        /// <summary>
        /// Nominal Maximum AC Mains Voltage
        /// </summary>
        private int nominalMaximumACMainsVoltage;

        /// <summary>
        /// Nominal Maximum AC Mains Voltage Display Value
        /// </summary>
        private string nominalMaximumACMainsVoltageDisplayValue;

        /// <summary>
        /// Nominal Maximum AC Mains Voltage Maximal Value
        /// </summary>
        private int nominalMaximumACMainsVoltageMaximalValue;

        /// <summary>
        /// Nominal Maximum AC Mains Voltage Minimal Value
        /// </summary>
        private int nominalMaximumACMainsVoltageMinimalValue;

        /// <summary>
        /// Nominal Maximum AC Mains Voltage Off Value
        /// </summary>
        private int nominalMaximumACMainsVoltageOffValue;

        /// <summary>
        /// Defines whether Nominal Maximum AC Mains Voltage supports the Off value.
        /// </summary>
        private bool isNominalMaximumACMainsVoltageOffSupported;

        /// <summary>
        /// Defines whether Nominal Maximum AC Mains Voltage is enabled or not.
        /// </summary>
        private bool isNominalMaximumACMainsVoltageChecked;

        /// <summary>
        /// Nominal Light Output.
        /// </summary>
        private int nominalLightOutput;

        /// <summary>
        /// Nominal Light Output Display Value
        /// </summary>
        private string nominalLightOutputDisplayValue;

        /// <summary>
        /// Nominal Light Output Maximal Value
        /// </summary>
        private int nominalLightOutputMaximalValue;

        /// <summary>
        /// Nominal Light Output Minimal Value
        /// </summary>
        private int nominalLightOutputMinimalValue;

        /// <summary>
        /// Nominal Light Output Off Value
        /// </summary>
        private int nominalLightOutputOffValue;

        /// <summary>
        /// Defines whether Nominal Light Output supports the Off value.
        /// </summary>
        private bool isNominalLightOutputOffSupported;

        /// <summary>
        /// Defines whether Nominal Light Output is enabled or not.
        /// </summary>
        private bool isNominalLightOutputChecked;

        /// <summary>
        /// Color Rendering Index.
        /// </summary>
        private int colorRenderingIndex;

        /// <summary>
        /// Color Rendering Index Display Value
        /// </summary>
        private string colorRenderingIndexDisplayValue;

        /// <summary>
        /// Color Rendering Index Maximal Value
        /// </summary>
        private int colorRenderingIndexMaximalValue;

        /// <summary>
        /// Color Rendering Index Minimal Value
        /// </summary>
        private int colorRenderingIndexMinimalValue;

        /// <summary>
        /// Color Rendering Index Off Value
        /// </summary>
        private int colorRenderingIndexOffValue;

        /// <summary>
        /// Defines whether Color Rendering Index supports the Off value.
        /// </summary>
        private bool isColorRenderingIndexOffSupported;

        /// <summary>
        /// Defines whether Color Rendering Index is enabled or not.
        /// </summary>
        private bool isColorRenderingIndexChecked;

        /// <summary>
        /// Correlated Color Temperature
        /// </summary>
        private int correlatedColorTemperature;

        /// <summary>
        /// Correlated Color Temperature Display Value
        /// </summary>
        private string correlatedColorTemperatureDisplayValue;

        /// <summary>
        /// Correlated Color Temperature Maximal Value
        /// </summary>
        private int correlatedColorTemperatureMaximalValue;

        /// <summary>
        /// Correlated Color Temperature Minimal Value
        /// </summary>
        private int correlatedColorTemperatureMinimalValue;

        /// <summary>
        /// Correlated Color Temperature Off Value
        /// </summary>
        private int correlatedColorTemperatureOffValue;

        /// <summary>
        /// Defines whether Correlated Color Temperature supports the Off value.
        /// </summary>
        private bool isCorrelatedColorTemperatureOffSupported;

        /// <summary>
        /// Defines whether Correlated Color Temperature is enabled or not.
        /// </summary>
        private bool isCorrelatedColorTemperatureChecked;

        /// <summary>
        /// To get and set luminaire color text
        /// </summary>
        private string luminaireColor;

        /// <summary>
        /// To get and set luminaire color off value
        /// </summary>
        private string luminaireColorOffValue;

        /// <summary>
        /// Defines whether Luminaire Color supports the Off value.
        /// </summary>
        private bool isLuminaireColorOffSupported;

        /// <summary>
        /// Defines whether Luminaire Color is enabled or not.
        /// </summary>
        private bool isLuminaireColorChecked;

        /// <summary>
        /// to get and set additional luminaire information
        /// </summary>
        private string additionalLuminaireInformation;

        /// <summary>
        /// to get and set additional luminaire information off value
        /// </summary>
        private string additionalLuminaireInformationOffValue;

        /// <summary>
        /// Defines whether Additional Luminaire Infromation supports the Off value.
        /// </summary>
        private bool isAdditionalLuminaireInformationOffSupported;

        /// <summary>
        /// Defines whether Additional Luminaire Infromation is enabled or not.
        /// </summary>
        private bool isAdditionalLuminaireInformationChecked;

        /// <summary>
        /// To get and set light distribution type
        /// </summary>
        private int lightDistribuitionType;

        /// <summary>
        /// To get and set light distribution type display value
        /// </summary>
        private string lightDistribuitionTypeDisplayValue;

        /// <summary>
        /// To get and set light distribution type min value
        /// </summary>
        private int lightDistribuitionTypeMinimalValue;

        /// <summary>
        /// To get and set light distribution type max value
        /// </summary>
        private int lightDistribuitionTypeMaximalValue;

        /// <summary>
        /// Light distribuition type off value
        /// </summary>
        private int lightDistribuitionTypeOffValue;

        /// <summary>
        /// Defines whether Light distribution type supports the Off value.
        /// </summary>
        private bool isLightDistribuitionTypeOffSupported;

        /// <summary>
        /// Defines whether Light distribution type is enabled or not.
        /// </summary>
        private bool isLightDistribuitionTypeChecked;

        /// <summary>
        /// Luminaire week of Manufacture
        /// </summary>
        private int luminaireWeekOfManufacture;

        /// <summary>
        /// Luminaire week of Manufacture Display Value
        /// </summary>
        private string luminaireWeekOfManufactureDisplayValue;

        /// <summary>
        /// Luminaire week of Manufacture Off Value
        /// </summary>
        private int luminaireWeekOfManufactureOffValue;

        /// <summary>
        /// Defines whether Luminaire Week of manufacture supports the Off value.
        /// </summary>
        private bool isLuminaireWeekOfManufactureOffSupported;

        /// <summary>
        /// Luminaire year of Manufacture
        /// </summary>
        private int luminaireYearOfManufacture;

        /// <summary>
        /// Luminaire year of Manufacture Display Value
        /// </summary>
        private string luminaireYearOfManufactureDisplayValue;

        /// <summary>
        /// Luminaire Year of Manufacture Off Value
        /// </summary>
        private int luminaireYearOfManufactureOffValue;

        /// <summary>
        /// Defines whether Luminaire Year of Manufacture supports the Off value.
        /// </summary>
        private bool isLuminaireYearOfManufactureOffSupported;

        /// <summary>
        /// Defines whether Luminaire date of manufacture is enabled or not.
        /// </summary>
        private bool isLuminaireDateOfManufactureChecked;

        /// <summary>
        /// Defines whether use programming date is enabled or not.
        /// </summary>
        private bool isUseProgrammingDateToBeChecked;

        /// <summary>
        /// To get and set the Rated Median Useful Life of Luminaire.
        /// </summary>
        private int ratedMedianUsefulLifeofLuminaire;

        /// <summary>
        /// To display the RatedMedianUsefulLifeofLuminaire Display Value
        /// </summary>
        private string ratedMedianUsefulLifeofLuminaireDisplayValue;

        /// <summary>
        /// Rated Median Useful Life of Luminaire Minimal Value
        /// </summary>
        private int ratedMedianUsefulLifeofLuminaireMinimalValue;

        /// <summary>
        /// Rated Median Useful Life of Luminaire Off Value
        /// </summary>
        private int ratedMedianUsefulLifeofLuminaireOffValue;

        /// <summary>
        /// Rated Median Useful Life of Luminaire Maximal Value
        /// </summary>
        private int ratedMedianUsefulLifeofLuminaireMaximalValue;

        /// <summary>
        /// To get and set whether the RatedMedianUsefulLifeofLuminaire is supported for Off value.
        /// </summary>
        private bool isRatedMedianUsefulLifeofLuminaireOffSupported;

        /// <summary>
        /// To set whether the Rated Median Useful Life of Luminaire is Enabled or not.
        /// </summary>
        private bool isRatedMedianUsefulLifeofLuminaireChecked;

        /// <summary>
        /// To get and set the internal Control Gear Reference Temperature.
        /// </summary>
        private int internalControlGearReferenceTemperature;

        /// <summary>
        /// To display the Internal Control Gear Reference TemperatureDisplay Value
        /// </summary>
        private string internalControlGearReferenceTemperatureDisplayValue;

        /// <summary>
        /// Internal Control Gear Reference Temperature Minimal Value
        /// </summary>
        private int internalControlGearReferenceTemperatureMinimalValue;

        /// <summary>
        /// Internal Control Gear Reference Temperature Off Value
        /// </summary>
        private int internalControlGearReferenceTemperatureOffValue;

        /// <summary>
        /// Internal Control Gear Reference Temperature Maximal Value
        /// </summary>
        private int internalControlGearReferenceTemperatureMaximalValue;

        /// <summary>
        /// To get and set whether the Internal Control Gear Reference Temperature is supported for Off value.
        /// </summary>
        private bool isInternalControlGearReferenceTemperatureOffSupported;

        /// <summary>
        /// To set whether the Internal Control Gear Reference Temperature is Enabled or not.
        /// </summary>
        private bool isInternalControlGearReferenceTemperatureChecked;

        /// <summary>
        /// To get and set the Rated Median Useful Light Source Starts.
        /// </summary>
        private int ratedMedianUsefulLightSourceStarts;

        /// <summary>
        /// To display the Rated Median Useful Light Source StartsDisplay Value
        /// </summary>
        private string ratedMedianUsefulLightSourceStartsDisplayValue;

        /// <summary>
        /// Rated Median Useful Light Source Starts Minimal Value
        /// </summary>
        private int ratedMedianUsefulLightSourceStartsMinimalValue;

        /// <summary>
        /// Rated Median Useful Light Source Starts Off Value
        /// </summary>
        private int ratedMedianUsefulLightSourceStartsOffValue;

        /// <summary>
        /// Rated Median Useful Light Source Starts Maximal Value
        /// </summary>
        private int ratedMedianUsefulLightSourceStartsMaximalValue;

        /// <summary>
        /// To get and set whether the Rated Median Useful Light Source Starts is supported for Off value.
        /// </summary>
        private bool isRatedMedianUsefulLightSourceStartsOffSupported;

        /// <summary>
        /// To set whether the Rated Median Useful Light Source Starts is Enabled or not.
        /// </summary>
        private bool isRatedMedianUsefulLightSourceStartsChecked;

        /// <summary>
        /// The feature luminaire information
        /// </summary>
        private FeatureLuminaireInfo featureLuminiaireInfo;

        #endregion

        #region Public Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LuminaireInfoType03VM" /> class.
        /// </summary>
        /// <param name="featureLuminiaireInfo">The Base Luminaire Info</param>
        /// <param name="featureLuminaireInfoType3">The featureLuminaireInfoType3 value.</param>
        public LuminaireInfoType03VM(FeatureLuminaireInfo featureLuminiaireInfo, FeatureLuminaireInfoType03 featureLuminaireInfoType3)
        {
            // With a null type-3 model nothing is initialised, including both group-box status
            // objects, so their getters return null and most members become no-ops or empty text.
            if (featureLuminaireInfoType3 != null)
            {
                this.featureLuminiaireInfo = featureLuminiaireInfo;
                this.featureLuminaireInfoType3 = featureLuminaireInfoType3;
                this.luminaireGeneralGroupBoxStatus = new CustomGroupBoxDM();
                this.luminaireParameterGroupBoxStatus = new CustomGroupBoxDM();
                this.BindDataModelToUI();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Text Foreground
        /// </summary>
        /// <value>
        /// The text foreground.
        /// </value>
        public PropertyStates LuminareInfoTextForeGround
        {
            get
            {
                // Text shows as disabled when the feature is not being programmed or the view is
                // busy. With a null data model only the busy flag decides.
                if ((this.featureLuminaireInfoType3 != null && !this.featureLuminaireInfoType3.Programming) || !this.IsEnabled)
                {
                    return PropertyStates.Gray;
                }
                else
                {
                    return PropertyStates.Black;
                }
            }
        }

        /// <summary>
        /// Gets the luminaire general group box status.
        /// </summary>
        /// <value>
        /// The luminaire general group box status.
        /// </value>
        public CustomGroupBoxDM LuminaireGeneralGroupBoxStatus
        {
            get
            {
                // When the feature is not being programmed, the shared status object is reset to
                // success with no tooltip on every read. The object is mutated in place, so the
                // next group-state assignment replaces it.
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.Programming)
                {
                    return this.luminaireGeneralGroupBoxStatus;
                }
                else if (this.luminaireGeneralGroupBoxStatus != null)
                {
                    this.luminaireGeneralGroupBoxStatus.AlertStatus = AlertStatus.None;
                    this.luminaireGeneralGroupBoxStatus.Tooltip = string.Empty;
                }

                return this.luminaireGeneralGroupBoxStatus;
            }
        }

        /// <summary>
        /// Gets the luminaire parameter group box status.
        /// </summary>
        /// <value>
        /// The luminaire parameter group box status.
        /// </value>
        public CustomGroupBoxDM LuminaireParameterGroupBoxStatus
        {
            get
            {
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.Programming)
                {
                    return this.luminaireParameterGroupBoxStatus;
                }
                else if (this.luminaireParameterGroupBoxStatus != null)
                {
                    this.luminaireParameterGroupBoxStatus.AlertStatus = AlertStatus.None;
                    this.luminaireParameterGroupBoxStatus.Tooltip = string.Empty;
                }

                return this.luminaireParameterGroupBoxStatus;
            }
        }

        /// <summary>
        /// Gets or sets the GTIN.
        /// </summary>
        /// <value>
        /// The GTIN.
        /// </value>
        public string GTIN
        {
            get
            {
                return this.gtin;
            }

            set
            {
                this.gtin = value;
                long gtinConvertedValue;
                // Text that does not parse as a long or falls outside the data model's range stays
                // in the text box but is never written to the data model, so the group state
                // computed below reflects the text rather than a stored number.
                if (long.TryParse(value, out gtinConvertedValue) && gtinConvertedValue >= this.GTINMin && gtinConvertedValue <= this.GTINMax)
                {
                    this.featureLuminaireInfoType3.OemGTIN.Value = gtinConvertedValue;
                    // The base luminaire info carries its own GTIN that must mirror the type-3
                    // value; every write to the type-3 GTIN in this class is followed by this
                    // copy.
                    this.featureLuminiaireInfo.OemGTIN.Value = this.featureLuminaireInfoType3.OemGTIN.Value;
                }

                this.RaisePropertyChanged(() => this.GTIN);
                this.luminaireGeneralGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.GTIN);
                this.RaisePropertyChanged(() => this.LuminaireGeneralGroupBoxStatus);
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the gtin minimum.
        /// </summary>
        /// <value>
        /// The gtin minimum.
        /// </value>
        public long GTINMin
        {
            get
            {
                if (this.featureLuminaireInfoType3 != null)
                {
                    return this.featureLuminaireInfoType3.OemGTIN.MinValue;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the gtin maximum.
        /// </summary>
        /// <value>
        /// The gtin maximum.
        /// </value>
        public long GTINMax
        {
            get
            {
                if (this.featureLuminaireInfoType3 != null)
                {
                    return this.featureLuminaireInfoType3.OemGTIN.MaxValue;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the GTIN number off value.
        /// </summary>
        /// <value>
        /// The GTIN number off value.
        /// </value>
        public long GTINNumberOffValue
        {
            get
            {
                return this.gtinNumberOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is GTIN number off value is supported or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is GTIN number off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsGTINNumberOffSupported
        {
            get
            {
                return this.isGTINNumberOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is GTIN checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is GTIN checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsGTINChecked
        {
            get
            {
                return this.isGTINChecked;
            }

            set
            {
                this.isGTINChecked = value;
                // The property setter is used so that parsing and validation run on the displayed
                // text; the data model value is then set explicitly because the display text for a
                // disabled field may not parse.
                this.GTIN = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.OemGTIN, this.isGTINChecked);
                if (this.featureLuminaireInfoType3.OemGTIN != null)
                {
                    this.featureLuminaireInfoType3.OemGTIN.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.OemGTIN, this.isGTINChecked);
                    this.featureLuminiaireInfo.OemGTIN.Value = this.featureLuminaireInfoType3.OemGTIN.Value;
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the IdentificationNumber.
        /// </summary>
        /// <value>
        /// The IdentificationNumber.
        /// </value>
        public string IdentificationNumber
        {
            get
            {
                return this.identificationNumber;
            }

            set
            {
                this.identificationNumber = value;
                ulong identificationNumberConvertedValue;
                // Same rule as for the GTIN: only text that parses as an unsigned 64-bit number
                // within the model's range is stored, and both data models are kept equal.
                if (ulong.TryParse(value, out identificationNumberConvertedValue) && identificationNumberConvertedValue >= this.IdentificationNumberMin && identificationNumberConvertedValue <= this.IdentificationNumberMax)
                {
                    this.featureLuminaireInfoType3.OemIdentification.Value = identificationNumberConvertedValue;
                    this.featureLuminiaireInfo.OemIdentification.Value = this.featureLuminaireInfoType3.OemIdentification.Value;
                }

                this.RaisePropertyChanged(() => this.IdentificationNumber);
                this.luminaireGeneralGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.IdentificationNumber);
                this.RaisePropertyChanged(() => this.LuminaireGeneralGroupBoxStatus);
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is generate serial number selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is generate serial number selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsGenerateSerialNumSelected
        {
            get
            {
                return this.isGenerateSerialNumSelected;
            }

            set
            {
                this.isGenerateSerialNumSelected = value;
                if (this.featureLuminiaireInfo != null && this.featureLuminiaireInfo.FeatureLuminaireInfoType03 != null)
                {
                    // The flag is written through the base luminaire info's own type-3 reference
                    // rather than this instance's field, and only when both exist, so a base info
                    // without a type-3 part is left untouched.
                    this.featureLuminiaireInfo.FeatureLuminaireInfoType03.GenerateSerialNumber.Value = this.isGenerateSerialNumSelected;
                }

                // The enabled flag is inverted here: selecting serial generation writes the data
                // model as if the identification number were switched off, and deselecting it
                // restores the enabled value.
                this.featureLuminaireInfoType3.OemIdentification.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.OemIdentification, !this.isGenerateSerialNumSelected);
                this.featureLuminiaireInfo.OemIdentification.Value = this.featureLuminaireInfoType3.OemIdentification.Value;
                // The text box is blanked while serial generation is on or the identification
                // option is off, so a generated or disabled number never shows a stale value.
                this.identificationNumber = this.isGenerateSerialNumSelected || !this.IsIdentificationNumChecked ? string.Empty : this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.OemIdentification, !this.isGenerateSerialNumSelected);
                this.RaisePropertyChanged(() => this.IdentificationNumber);
                this.RaisePropertyChanged(() => this.IsGenerateSerialNumSelected);
                this.RaisePropertyChanged(() => this.IsIdentificationNumberInputFieldEnabled);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is identification number input field enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is identification number input field enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsIdentificationNumberInputFieldEnabled
        {
            get
            {
                // Manual entry is possible only when identification is enabled and no serial
                // number is being generated.
                if (!this.IsIdentificationNumChecked || this.IsGenerateSerialNumSelected)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the identification number minimum.
        /// </summary>
        /// <value>
        /// The identification number minimum.
        /// </value>
        public ulong IdentificationNumberMin
        {
            get
            {
                if (this.featureLuminaireInfoType3 != null)
                {
                    return this.featureLuminaireInfoType3.OemIdentification.MinValue;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the identification number maximum.
        /// </summary>
        /// <value>
        /// The identification number maximum.
        /// </value>
        public ulong IdentificationNumberMax
        {
            get
            {
                if (this.featureLuminaireInfoType3 != null)
                {
                    return this.featureLuminaireInfoType3.OemIdentification.MaxValue;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the identification number off value.
        /// </summary>
        /// <value>
        /// The off value.
        /// </value>
        public string IdentificationNumberOffValue
        {
            get
            {
                return this.identificationNumberOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is off supported].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is off supported]; otherwise, <c>false</c>.
        /// </value>
        public bool IsidentificationNumberOffSupported
        {
            get
            {
                return this.isidentificationNumberOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is identification num checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is identification num checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsIdentificationNumChecked
        {
            get
            {
                return this.isIdentificationNumChecked;
            }

            set
            {
                this.isIdentificationNumChecked = value;
                if (!this.isIdentificationNumChecked)
                {
                    // Turning identification off also turns serial generation off first, so the
                    // generated-serial flag can never stay set while the number itself is
                    // disabled.
                    this.IsGenerateSerialNumSelected = false;
                }

                // Assigning through the property, not the field, reruns parsing, the general group
                // box state and the vendor-specific update. The data model is then overwritten
                // again with the value chosen for the checkbox state.
                this.IdentificationNumber = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.OemIdentification, this.isIdentificationNumChecked);
                if (this.featureLuminaireInfoType3.OemIdentification != null)
                {
                    this.featureLuminaireInfoType3.OemIdentification.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.OemIdentification, this.isIdentificationNumChecked);
                    this.featureLuminiaireInfo.OemIdentification.Value = this.featureLuminaireInfoType3.OemIdentification.Value;
                }

                this.RaisePropertyChanged(() => this.IsGenerateSerialNumSelected);
                this.RaisePropertyChanged(() => this.IsIdentificationNumberInputFieldEnabled);
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the nominal input power.
        /// </summary>
        /// <value>
        /// The nominal input power.
        /// </value>
        public int NominalInputPower
        {
            get
            {
                return this.nominalInputPower;
            }

            set
            {
                this.nominalInputPower = value;
                this.featureLuminaireInfoType3.NominalInputPower.Value = this.nominalInputPower;
                this.RaisePropertyChanged(() => this.NominalInputPower);
                this.RaisePropertyChanged(() => this.NominalInputPowerDisplayValue);
                this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.NominalInputPower);
                this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);
                this.GetFeatureState();
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the nominal input power display value.
        /// </summary>
        /// <value>
        /// The nominal input power display value.
        /// </value>
        public string NominalInputPowerDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                // A disabled field whose model holds the off value shows empty text instead of the
                // raw off number; an enabled field always shows the stored number, even if it
                // equals the off value.
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.NominalInputPower != null && (this.featureLuminaireInfoType3.NominalInputPower.IsOffSupported && !this.IsNominalInputPowerChecked &&
                    this.featureLuminaireInfoType3.NominalInputPower.Value == this.featureLuminaireInfoType3.NominalInputPower.Off))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.NominalInputPower.Value.ToString();
            }

            set
            {
                // The incoming text is ignored; the backing field is refreshed from the data
                // model, so this setter only re-raises change notification.
                this.nominalInputPowerDisplayValue = this.featureLuminaireInfoType3.NominalInputPower.Value.ToString();
                this.RaisePropertyChanged(() => this.NominalInputPowerDisplayValue);
            }
        }

        /// <summary>
        /// Gets the nominal input power maximal value.
        /// </summary>
        /// <value>
        /// The nominal input power maximal value.
        /// </value>
        public int NominalInputPowerMaximalValue
        {
            get
            {
                return this.nominalInputPowerMaximalValue;
            }
        }

        /// <summary>
        /// Gets the nominal input power minimal value.
        /// </summary>
        /// <value>
        /// The nominal input power minimal value.
        /// </value>
        public int NominalInputPowerMinimalValue
        {
            get
            {
                return this.nominalInputPowerMinimalValue;
            }
        }

        /// <summary>
        /// Gets the nominal input power off value.
        /// </summary>
        /// <value>
        /// The nominal input power off value.
        /// </value>
        public int NominalInputPowerOffValue
        {
            get
            {
                return this.nominalInputPowerOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is nominal input power Off supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is off supported; otherwise, <c>false</c>.
        /// </value>        
        public bool IsNominalInputPowerOffSupported
        {
            get
            {
                return this.isNominalInputPowerOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is nominal input power checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is nominal input power checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsNominalInputPowerChecked
        {
            get
            {
                return this.isNominalInputPowerChecked;
            }

            set
            {
                this.isNominalInputPowerChecked = value;
                this.NominalInputPower = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.NominalInputPower, this.isNominalInputPowerChecked);
                if (this.featureLuminaireInfoType3.NominalInputPower != null)
                {
                    this.featureLuminaireInfoType3.NominalInputPower.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.NominalInputPower, this.isNominalInputPowerChecked);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the power at minimum dim level.
        /// </summary>
        /// <value>
        /// The power at minimum dim level.
        /// </value>
        public int PowerAtMinimumDimLevel
        {
            get
            {
                return this.powerAtMinimumDimLevel;
            }

            set
            {
                this.powerAtMinimumDimLevel = value;
                this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.Value = this.powerAtMinimumDimLevel;
                this.RaisePropertyChanged(() => this.PowerAtMinimumDimLevel);
                this.RaisePropertyChanged(() => this.PowerAtMinimumDimLevelDisplayValue);
                this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.PowerAtMinimumDimLevel);
                this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);
                this.GetFeatureState();
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the power at minimum dim level display value.
        /// </summary>
        /// <value>
        /// The power at minimum dim level display value.
        /// </value>
        public string PowerAtMinimumDimLevelDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.PowerAtMinimumDimLevel != null && (this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.IsOffSupported && !this.IsPowerAtMinimumDimLevelChecked &&
                    this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.Value == this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.Off))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.Value.ToString();
            }

            set
            {
                this.powerAtMinimumDimLevelDisplayValue = this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.Value.ToString();
                this.RaisePropertyChanged(() => this.PowerAtMinimumDimLevelDisplayValue);
            }
        }

        /// <summary>
        /// Gets the power at minimum dim level maximal value.
        /// </summary>
        /// <value>
        /// The power at minimum dim level maximal value.
        /// </value>
        public int PowerAtMinimumDimLevelMaximalValue
        {
            get
            {
                return this.powerAtMinimumDimLevelMaximalValue;
            }
        }

        /// <summary>
        /// Gets the power at minimum dim level minimal value.
        /// </summary>
        /// <value>
        /// The power at minimum dim level minimal value.
        /// </value>
        public int PowerAtMinimumDimLevelMinimalValue
        {
            get
            {
                return this.powerAtMinimumDimLevelMinimalValue;
            }
        }

        /// <summary>
        /// Gets the power at minimum dim level off value.
        /// </summary>
        /// <value>
        /// The power at minimum dim level off value.
        /// </value>
        public int PowerAtMinimumDimLevelOffValue
        {
            get
            {
                return this.powerAtMinimumDimLevelOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is power at minimum dim level off supported.
        /// </summary>
        /// <value>
        ///  <c>true</c> if this instance is off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsPowerAtMinimumDimLevelOffSupported
        {
            get
            {
                return this.isPowerAtMinimumDimLevelOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is power at minimum dim level checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is power at minimum dim level checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsPowerAtMinimumDimLevelChecked
        {
            get
            {
                return this.isPowerAtMinimumDimLevelChecked;
            }

            set
            {
                this.isPowerAtMinimumDimLevelChecked = value;
                this.PowerAtMinimumDimLevel = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.PowerAtMinimumDimLevel, this.isPowerAtMinimumDimLevelChecked);
                if (this.featureLuminaireInfoType3.PowerAtMinimumDimLevel != null)
                {
                    this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.PowerAtMinimumDimLevel, this.isPowerAtMinimumDimLevelChecked);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the nominal minimum ac mains voltage.
        /// </summary>
        /// <value>
        /// The nominal minimum ac mains voltage.
        /// </value>
        public int NominalMinimumACMainsVoltage
        {
            get
            {
                return this.nominalMinimumAcMainsVoltage;
            }

            set
            {
                this.nominalMinimumAcMainsVoltage = value;
                this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.Value = this.nominalMinimumAcMainsVoltage;
                this.RaisePropertyChanged(() => this.NominalMinimumACMainsVoltage);
                this.RaisePropertyChanged(() => this.NominalMinimumACMainsVoltageDisplayValue);
                this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.NominalMinimumACMainsVoltage);
                this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);
                this.GetFeatureState();
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the nominal minimum ac mains voltage display value.
        /// </summary>
        /// <value>
        /// The nominal minimum ac mains voltage display value.
        /// </value>
        public string NominalMinimumACMainsVoltageDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage != null && (this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.IsOffSupported && !this.IsNominalMinimumACMainsVoltageChecked &&
                    this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.Value == this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.Off))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.Value.ToString();
            }

            set
            {
                this.nominalMinimumAcMainsVoltageDisplayValue = this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.Value.ToString();
                this.RaisePropertyChanged(() => this.NominalMinimumACMainsVoltageDisplayValue);
            }
        }

        /// <summary>
        /// Gets the nominal minimum ac mains voltage maximal value.
        /// </summary>
        /// <value>
        /// The nominal minimum ac mains voltage maximal value.
        /// </value>
        public int NominalMinimumACMainsVoltageMaximalValue
        {
            get
            {
                return this.nominalMinimumAcMainsVoltageMaximalValue;
            }
        }

        /// <summary>
        /// Gets the nominal minimum ac mains voltage minimal value.
        /// </summary>
        /// <value>
        /// The nominal minimum ac mains voltage minimal value.
        /// </value>
        public int NominalMinimumACMainsVoltageMinimalValue
        {
            get
            {
                return this.nominalMinimumAcMainsVoltageMinimalValue;
            }
        }

        /// <summary>
        /// Gets the nominal minimum ac mains voltage off value.
        /// </summary>
        /// <value>
        /// The nominal minimum ac mains voltage off value.
        /// </value>
        public int NominalMinimumACMainsVoltageOffValue
        {
            get
            {
                return this.nominalMinimumAcMainsVoltageOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is nominal minimum ac mains voltage off supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsNominalMinimumACMainsVoltageOffSupported
        {
            get
            {
                return this.isNominalMinimumAcMainsVoltageOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is nominal minimum ac mains voltage checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is nominal minimum ac mains voltage checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsNominalMinimumACMainsVoltageChecked
        {
            get
            {
                return this.isNominalMinimumAcMainsVoltageChecked;
            }

            set
            {
                this.isNominalMinimumAcMainsVoltageChecked = value;
                this.NominalMinimumACMainsVoltage = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage, this.isNominalMinimumAcMainsVoltageChecked);
                if (this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage != null)
                {
                    this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage, this.isNominalMinimumAcMainsVoltageChecked);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the nominal maximum ac mains voltage.
        /// </summary>
        /// <value>
        /// The nominal maximum ac mains voltage.
        /// </value>
        public int NominalMaximumACMainsVoltage
        {
            get
            {
                return this.nominalMaximumACMainsVoltage;
            }

            set
            {
                this.nominalMaximumACMainsVoltage = value;
                this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.Value = this.nominalMaximumACMainsVoltage;
                this.RaisePropertyChanged(() => this.NominalMaximumACMainsVoltage);
                this.RaisePropertyChanged(() => this.NominalMaximumACMainsVoltageDisplayValue);
                this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.NominalMaximumACMainsVoltage);
                this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);
                this.GetFeatureState();
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the nominal maximum ac mains voltage display value.
        /// </summary>
        /// <value>
        /// The nominal maximum ac mains voltage display value.
        /// </value>
        public string NominalMaximumACMainsVoltageDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage != null && (this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.IsOffSupported && !this.IsNominalMaximumACMainsVoltageChecked &&
                    this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.Value == this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.Off))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.Value.ToString();
            }

            set
            {
                this.nominalMaximumACMainsVoltageDisplayValue = this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.Value.ToString();
                this.RaisePropertyChanged(() => this.NominalMaximumACMainsVoltageDisplayValue);
            }
        }

        /// <summary>
        /// Gets the nominal maximum ac mains voltage maximal value.
        /// </summary>
        /// <value>
        /// The nominal maximum ac mains voltage maximal value.
        /// </value>
        public int NominalMaximumACMainsVoltageMaximalValue
        {
            get
            {
                return this.nominalMaximumACMainsVoltageMaximalValue;
            }
        }

        /// <summary>
        /// Gets the nominal maximum ac mains voltage minimal value.
        /// </summary>
        /// <value>
        /// The nominal maximum ac mains voltage minimal value.
        /// </value>
        public int NominalMaximumACMainsVoltageMinimalValue
        {
            get
            {
                return this.nominalMaximumACMainsVoltageMinimalValue;
            }
        }

        /// <summary>
        /// Gets the nominal maximum ac mains voltage off value.
        /// </summary>
        /// <value>
        /// The nominal maximum ac mains voltage off value.
        /// </value>
        public int NominalMaximumACMainsVoltageOffValue
        {
            get
            {
                return this.nominalMaximumACMainsVoltageOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is nominal maximum ac mains voltage off supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsNominalMaximumACMainsVoltageOffSupported
        {
            get
            {
                return this.isNominalMaximumACMainsVoltageOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is nominal maximum ac mains voltage checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is nominal maximum ac mains voltage checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsNominalMaximumACMainsVoltageChecked
        {
            get
            {
                return this.isNominalMaximumACMainsVoltageChecked;
            }

            set
            {
                this.isNominalMaximumACMainsVoltageChecked = value;
                this.NominalMaximumACMainsVoltage = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage, this.isNominalMaximumACMainsVoltageChecked);
                if (this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage != null)
                {
                    this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage, this.isNominalMaximumACMainsVoltageChecked);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the nominal light output.
        /// </summary>
        /// <value>
        /// The nominal light output.
        /// </value>
        public int NominalLightOutput
        {
            get
            {
                return this.nominalLightOutput;
            }

            set
            {
                this.nominalLightOutput = value;
                this.featureLuminaireInfoType3.NominalLightOutput.Value = this.nominalLightOutput;
                this.RaisePropertyChanged(() => this.NominalLightOutput);
                this.RaisePropertyChanged(() => this.NominalLightOutputDisplayValue);
                this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.NominalLightOutput);
                this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);
                this.GetFeatureState();
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the nominal light output display value.
        /// </summary>
        /// <value>
        /// The nominal light output display value.
        /// </value>
        public string NominalLightOutputDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.NominalLightOutput != null && (this.featureLuminaireInfoType3.NominalLightOutput.IsOffSupported && !this.IsNominalLightOutputChecked &&
                    this.featureLuminaireInfoType3.NominalLightOutput.Value == this.featureLuminaireInfoType3.NominalLightOutput.Off))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.NominalLightOutput.Value.ToString();
            }

            set
            {
                this.nominalLightOutputDisplayValue = this.featureLuminaireInfoType3.NominalLightOutput.Value.ToString();
                this.RaisePropertyChanged(() => this.NominalLightOutputDisplayValue);
            }
        }

        /// <summary>
        /// Gets the nominal light output maximal value.
        /// </summary>
        /// <value>
        /// The nominal light output maximal value.
        /// </value>
        public int NominalLightOutputMaximalValue
        {
            get
            {
                return this.nominalLightOutputMaximalValue;
            }
        }

        /// <summary>
        /// Gets the nominal light output minimal value.
        /// </summary>
        /// <value>
        /// The nominal light output minimal value.
        /// </value>
        public int NominalLightOutputMinimalValue
        {
            get
            {
                return this.nominalLightOutputMinimalValue;
            }
        }

        /// <summary>
        /// Gets the nominal light output off value.
        /// </summary>
        /// <value>
        /// The nominal light output off value.
        /// </value>
        public int NominalLightOutputOffValue
        {
            get
            {
                return this.nominalLightOutputOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is nominal light output off supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is nominal light output off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsNominalLightOutputOffSupported
        {
            get
            {
                return this.isNominalLightOutputOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is nominal light output checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is nominal light output checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsNominalLightOutputChecked
        {
            get
            {
                return this.isNominalLightOutputChecked;
            }

            set
            {
                this.isNominalLightOutputChecked = value;
                this.NominalLightOutput = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.NominalLightOutput, this.isNominalLightOutputChecked);
                if (this.featureLuminaireInfoType3.NominalLightOutput != null)
                {
                    this.featureLuminaireInfoType3.NominalLightOutput.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.NominalLightOutput, this.isNominalLightOutputChecked);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the color rendering index.
        /// </summary>
        /// <value>
        /// The color rendering index.
        /// </value>
        public int ColorRenderingIndex
        {
            get
            {
                return this.colorRenderingIndex;
            }

            set
            {
                this.colorRenderingIndex = value;
                this.featureLuminaireInfoType3.ColorRenderingIndex.Value = this.colorRenderingIndex;
                this.RaisePropertyChanged(() => this.ColorRenderingIndex);
                this.RaisePropertyChanged(() => this.ColorRenderingIndexDisplayValue);
                this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.ColorRenderingIndex);
                this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);
                this.GetFeatureState();
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the color rendering index display value.
        /// </summary>
        /// <value>
        /// The color rendering index display value.
        /// </value>
        public string ColorRenderingIndexDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.ColorRenderingIndex != null && (this.featureLuminaireInfoType3.ColorRenderingIndex.IsOffSupported && !this.IsColorRenderingIndexChecked &&
                    this.featureLuminaireInfoType3.ColorRenderingIndex.Value == this.featureLuminaireInfoType3.ColorRenderingIndex.Off))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.ColorRenderingIndex.Value.ToString();
            }

            set
            {
                this.colorRenderingIndexDisplayValue = this.featureLuminaireInfoType3.ColorRenderingIndex.Value.ToString();
                this.RaisePropertyChanged(() => this.ColorRenderingIndexDisplayValue);
            }
        }

        /// <summary>
        /// Gets the color rendering index maximal value.
        /// </summary>
        /// <value>
        /// The color rendering index maximal value.
        /// </value>
        public int ColorRenderingIndexMaximalValue
        {
            get
            {
                return this.colorRenderingIndexMaximalValue;
            }
        }

        /// <summary>
        /// Gets the color rendering index minimal value.
        /// </summary>
        /// <value>
        /// The color rendering index minimal value.
        /// </value>
        public int ColorRenderingIndexMinimalValue
        {
            get
            {
                return this.colorRenderingIndexMinimalValue;
            }
        }

        /// <summary>
        /// Gets the color rendering index off value.
        /// </summary>
        /// <value>
        /// The color rendering index off value.
        /// </value>
        public int ColorRenderingIndexOffValue
        {
            get
            {
                return this.colorRenderingIndexOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is color rendering index off supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is color rendering index off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsColorRenderingIndexOffSupported
        {
            get
            {
                return this.isColorRenderingIndexOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is color rendering index checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is color rendering index checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsColorRenderingIndexChecked
        {
            get
            {
                return this.isColorRenderingIndexChecked;
            }

            set
            {
                this.isColorRenderingIndexChecked = value;
                this.ColorRenderingIndex = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.ColorRenderingIndex, this.isColorRenderingIndexChecked);
                if (this.featureLuminaireInfoType3.ColorRenderingIndex != null)
                {
                    this.featureLuminaireInfoType3.ColorRenderingIndex.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.ColorRenderingIndex, this.isColorRenderingIndexChecked);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the correlated color temperature.
        /// </summary>
        /// <value>
        /// The correlated color temperature.
        /// </value>
        public int CorrelatedColorTemperature
        {
            get
            {
                return this.correlatedColorTemperature;
            }

            set
            {
                this.correlatedColorTemperature = value;
                this.featureLuminaireInfoType3.CorrelatedColorTemp.Value = this.correlatedColorTemperature;
                this.RaisePropertyChanged(() => this.CorrelatedColorTemperature);
                this.RaisePropertyChanged(() => this.CorrelatedColorTemperatureDisplayValue);
                this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.CorrelatedColorTemperature);
                this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);
                this.GetFeatureState();
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the correlated color temperature display value.
        /// </summary>
        /// <value>
        /// The correlated color temperature display value.
        /// </value>
        public string CorrelatedColorTemperatureDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.CorrelatedColorTemp != null && (this.featureLuminaireInfoType3.CorrelatedColorTemp.IsOffSupported && !this.IsCorrelatedColorTemperatureChecked &&
                    this.featureLuminaireInfoType3.CorrelatedColorTemp.Value == this.featureLuminaireInfoType3.CorrelatedColorTemp.Off))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.CorrelatedColorTemp.Value.ToString();
            }

            set
            {
                this.correlatedColorTemperatureDisplayValue = this.featureLuminaireInfoType3.CorrelatedColorTemp.Value.ToString();
                this.RaisePropertyChanged(() => this.CorrelatedColorTemperatureDisplayValue);
            }
        }

        /// <summary>
        /// Gets the correlated color temperature maximal value.
        /// </summary>
        /// <value>
        /// The correlated color temperature maximal value.
        /// </value>
        public int CorrelatedColorTemperatureMaximalValue
        {
            get
            {
                return this.correlatedColorTemperatureMaximalValue;
            }
        }

        /// <summary>
        /// Gets the correlated color temperature minimal value.
        /// </summary>
        /// <value>
        /// The correlated color temperature minimal value.
        /// </value>
        public int CorrelatedColorTemperatureMinimalValue
        {
            get
            {
                return this.correlatedColorTemperatureMinimalValue;
            }
        }

        /// <summary>
        /// Gets the correlated color temperature off value.
        /// </summary>
        /// <value>
        /// The correlated color temperature off value.
        /// </value>
        public int CorrelatedColorTemperatureOffValue
        {
            get
            {
                return this.correlatedColorTemperatureOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is correlated color temperature off supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is correlated color temperature off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsCorrelatedColorTemperatureOffSupported
        {
            get
            {
                return this.isCorrelatedColorTemperatureOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is correlated color temperature checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is correlated color temperature checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsCorrelatedColorTemperatureChecked
        {
            get
            {
                return this.isCorrelatedColorTemperatureChecked;
            }

            set
            {
                this.isCorrelatedColorTemperatureChecked = value;
                this.CorrelatedColorTemperature = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.CorrelatedColorTemp, this.isCorrelatedColorTemperatureChecked);
                if (this.featureLuminaireInfoType3.CorrelatedColorTemp != null)
                {
                    this.featureLuminaireInfoType3.CorrelatedColorTemp.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.CorrelatedColorTemp, this.isCorrelatedColorTemperatureChecked);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the luminaire color.
        /// </summary>
        /// <value>
        /// The luminaire color.
        /// </value>
        public string LuminaireColor
        {
            get
            {
                return this.luminaireColor;
            }

            set
            {
                this.luminaireColor = value;
                this.featureLuminaireInfoType3.LuminaireColor.Value = this.luminaireColor;
                this.RaisePropertyChanged(() => this.LuminaireColor);
                this.luminaireGeneralGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.LuminaireColor);
                this.RaisePropertyChanged(() => this.LuminaireGeneralGroupBoxStatus);
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the LuminaireColorMaxLength.
        /// </summary>
        public string LuminaireColorMaxLength
        {
            get
            {
                // The maximum length comes from the data model's Length and is exposed as text for
                // binding.
                return this.featureLuminaireInfoType3.LuminaireColor.Length.ToString();
            }
        }

        /// <summary>
        /// Gets the luminaire color off value.
        /// </summary>
        /// <value>
        /// The luminaire color off value.
        /// </value>
        public string LuminaireColorOffValue
        {
            get
            {
                return this.luminaireColorOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether luminaire color off is supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is luminaire color off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsLuminaireColorOffSupported
        {
            get
            {
                return this.isLuminaireColorOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is luminaire color checked].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is luminaire color checked]; otherwise, <c>false</c>.
        /// </value>
        public bool IsLuminaireColorChecked
        {
            get
            {
                return this.isLuminaireColorChecked;
            }

            set
            {
                this.isLuminaireColorChecked = value;
                this.LuminaireColor = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.LuminaireColor, this.isLuminaireColorChecked);
                if (this.featureLuminaireInfoType3.LuminaireColor != null)
                {
                    this.featureLuminaireInfoType3.LuminaireColor.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.LuminaireColor, this.isLuminaireColorChecked);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the additional luminaire information.
        /// </summary>
        /// <value>
        /// The additional luminaire information.
        /// </value>
        public string AdditionalLuminaireInformation
        {
            get
            {
                return this.additionalLuminaireInformation;
            }

            set
            {
                this.additionalLuminaireInformation = value;
                this.featureLuminaireInfoType3.AdditionalLuminaireInfo.Value = this.additionalLuminaireInformation;
                this.RaisePropertyChanged(() => this.AdditionalLuminaireInformation);
                this.luminaireGeneralGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.AdditionalLuminaireInformation);
                this.RaisePropertyChanged(() => this.LuminaireGeneralGroupBoxStatus);
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the AdditionalLuminaireInfoMaxLength.
        /// </summary>
        public string AdditionalLuminaireInfoMaxLength
        {
            get
            {
                return this.featureLuminaireInfoType3.AdditionalLuminaireInfo.Length.ToString();
            }
        }

        /// <summary>
        /// Gets the additional luminaire information off value.
        /// </summary>
        /// <value>
        /// The additional luminaire information off value.
        /// </value>
        public string AdditionalLuminaireInformationOffValue
        {
            get
            {
                return this.additionalLuminaireInformationOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether additional luminaire information off supported is supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is additional luminaire information off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsAdditionalLuminaireInformationOffSupported
        {
            get
            {
                return this.isAdditionalLuminaireInformationOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is additional luminaire information checked].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is additional luminaire information checked]; otherwise, <c>false</c>.
        /// </value>
        public bool IsAdditionalLuminaireInformationChecked
        {
            get
            {
                return this.isAdditionalLuminaireInformationChecked;
            }

            set
            {
                this.isAdditionalLuminaireInformationChecked = value;
                this.AdditionalLuminaireInformation = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.AdditionalLuminaireInfo, this.isAdditionalLuminaireInformationChecked);
                if (this.featureLuminaireInfoType3.AdditionalLuminaireInfo != null)
                {
                    this.featureLuminaireInfoType3.AdditionalLuminaireInfo.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.AdditionalLuminaireInfo, this.isAdditionalLuminaireInformationChecked);
                    this.featureLuminaireInfoType3.AdditionalLuminaireInfo.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.AdditionalLuminaireInfo, this.isAdditionalLuminaireInformationChecked);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the light distribution type.
        /// </summary>
        /// <value>
        /// The light distribution type.
        /// </value>
        public int LightDistributionType
        {
            get
            {
                return this.lightDistribuitionType;
            }

            set
            {
                this.lightDistribuitionType = value;
                this.featureLuminaireInfoType3.LightDistributionType.Value = this.lightDistribuitionType;
                this.RaisePropertyChanged(() => this.LightDistributionType);
                this.RaisePropertyChanged(() => this.LightDistributionTypeDisplayValue);
                this.luminaireGeneralGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.LightDistributionType);
                this.RaisePropertyChanged(() => this.LuminaireGeneralGroupBoxStatus);
                this.GetFeatureState();
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the light distribution type display value.
        /// </summary>
        /// <value>
        /// The light distribution type display value.
        /// </value>
        public string LightDistributionTypeDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.LightDistributionType != null && (this.featureLuminaireInfoType3.LightDistributionType.IsOffSupported && !this.IsLightDistributionTypeChecked &&
                    this.featureLuminaireInfoType3.LightDistributionType.Value == this.featureLuminaireInfoType3.LightDistributionType.Off))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.LightDistributionType.Value.ToString();
            }

            set
            {
                // Convert.ToInt32 throws on text that is not a number, and returns 0 for a null
                // string.
                this.featureLuminaireInfoType3.LightDistributionType.Value = Convert.ToInt32(value);
                this.lightDistribuitionTypeDisplayValue = this.featureLuminaireInfoType3.LightDistributionType.Value.ToString();
                this.luminaireGeneralGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.LightDistributionTypeDisplayValue);
                this.RaisePropertyChanged(() => this.LuminaireGeneralGroupBoxStatus);
                this.GetFeatureState();
                this.RaisePropertyChanged(() => this.LightDistributionTypeDisplayValue);
            }
        }

        /// <summary>
        /// Gets the supported list of light distribution types.
        /// </summary>
        /// <value>
        /// The supported list of light distribution types.
        /// </value>
        public List<string> SupportedListOfLightDistributionTypes
        {
            get
            {
                var lightDistribution = new List<string>();
                // Lists every integer from the model minimum to the maximum inclusive, as text.
                // For example, a range of 1 to 4 yields "1","2","3","4". An empty list results
                // when the minimum exceeds the maximum.
                for (int i = this.featureLuminaireInfoType3.LightDistributionType.MinValue; i <= this.featureLuminaireInfoType3.LightDistributionType.MaxValue; i++)
                {
                    lightDistribution.Add(i.ToString());
                }
                return lightDistribution;
            }
        }

        /// <summary>
        /// Gets the light distribution type off value.
        /// </summary>
        /// <value>
        /// The light distribution type off value.
        /// </value>
        public int LightDistributionTypeOffValue
        {
            get
            {
                return this.lightDistribuitionTypeOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether light distribution type off is supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if light distribution type off is supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsLightDistributionTypeOffSupported
        {
            get
            {
                return this.isLightDistribuitionTypeOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is light distribution type checked].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is light distribution type checked]; otherwise, <c>false</c>.
        /// </value>
        public bool IsLightDistributionTypeChecked
        {
            get
            {
                return this.isLightDistribuitionTypeChecked;
            }

            set
            {
                this.isLightDistribuitionTypeChecked = value;
                this.LightDistributionType = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.LightDistributionType, this.isLightDistribuitionTypeChecked);
                if (this.featureLuminaireInfoType3.LightDistributionType != null)
                {
                    this.featureLuminaireInfoType3.LightDistributionType.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.LightDistributionType, this.isLightDistribuitionTypeChecked);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the luminaire week of Manufacture.
        /// </summary>
        /// <value>
        /// The luminaire week of Manufacture.
        /// </value>
        public int LuminaireWeekOfManufacture
        {
            get
            {
                return this.luminaireWeekOfManufacture;
            }

            set
            {
                this.luminaireWeekOfManufacture = value;
                this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Value = this.luminaireWeekOfManufacture;
                this.RaisePropertyChanged(() => this.LuminaireWeekOfManufacture);
                this.RaisePropertyChanged(() => this.LuminaireWeekOfManufactureDisplayValue);
                this.luminaireGeneralGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.LuminaireWeekOfManufacture);
                this.RaisePropertyChanged(() => this.LuminaireGeneralGroupBoxStatus);
                this.GetFeatureState();
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the luminaire Week Of Manufacture display value.
        /// </summary>
        /// <value>
        /// The luminaire Week Of Manufacture display value.
        /// </value>
        public string LuminaireWeekOfManufactureDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.LuminaireWeekOfManufacture != null && (this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.IsOffSupported && !this.IsLuminaireDateOfManufactureChecked
                    && this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Value == this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Off))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Value.ToString();
            }

            set
            {
                // Unlike the numeric display setters, this one writes the parsed selection into
                // the data model before refreshing the display text.
                this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Value = Convert.ToInt32(value);
                this.luminaireWeekOfManufactureDisplayValue = this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Value.ToString();
                this.luminaireGeneralGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.LuminaireWeekOfManufactureDisplayValue);
                this.RaisePropertyChanged(() => this.LuminaireGeneralGroupBoxStatus);
                this.GetFeatureState();
                this.RaisePropertyChanged(() => this.LuminaireWeekOfManufactureDisplayValue);
            }
        }

        /// <summary>
        /// Gets the supported list of luminaire week of manufacture.
        /// </summary>
        /// <value>
        /// The supported list of luminaire week of manufacture.
        /// </value>
        public List<string> SupportedListOfLuminaireWeekOfManufacture
        {
            get
            {
                var manufactureWeek = new List<string>();
                for (int i = this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.MinValue; i <= this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.MaxValue; i++)
                {
                    manufactureWeek.Add(i.ToString());
                }

                return manufactureWeek;
            }
        }

        /// <summary>
        /// Gets the luminaire Week Of Manufacture off value.
        /// </summary>
        /// <value>
        /// The luminaire Week Of Manufacture off value.
        /// </value>
        public int LuminaireWeekOfManufactureOffValue
        {
            get
            {
                return this.luminaireWeekOfManufactureOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether luminaire Week Of Manufacture off is supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if luminaire Week Of Manufacture off is supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsLuminaireWeekOfManufactureOffSupported
        {
            get
            {
                return this.isLuminaireWeekOfManufactureOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets the luminaire year of Manufacture.
        /// </summary>
        /// <value>
        /// The luminaire year of Manufacture.
        /// </value>
        public int LuminaireYearOfManufacture
        {
            get
            {
                return this.luminaireYearOfManufacture;
            }

            set
            {
                this.luminaireYearOfManufacture = value;
                this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Value = this.luminaireYearOfManufacture;
                // This setter does not raise its own change notification or update the group
                // state; RefreshUI raises LuminaireYearOfManufacture and recomputes the general
                // group state from it.
                this.GetFeatureState();
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the luminaire year of Manufacture display value.
        /// </summary>
        /// <value>
        /// The luminaire year of Manufacture display value.
        /// </value>
        public string LuminaireYearOfManufactureDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.LuminaireYearOfManufacture != null && (this.featureLuminaireInfoType3.LuminaireYearOfManufacture.IsOffSupported && !this.IsLuminaireDateOfManufactureChecked
                    && this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Value == this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Off))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Value.ToString();
            }

            set
            {
                this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Value = Convert.ToInt32(value);
                this.luminaireYearOfManufactureDisplayValue = this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Value.ToString();
                this.luminaireGeneralGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.LuminaireYearOfManufactureDisplayValue);
                this.RaisePropertyChanged(() => this.LuminaireGeneralGroupBoxStatus);
                this.GetFeatureState();
                this.RaisePropertyChanged(() => this.LuminaireYearOfManufactureDisplayValue);
            }
        }

        /// <summary>
        /// Gets the supported list of luminaire year of manufacture.
        /// </summary>
        /// <value>
        /// The supported list of luminaire year of manufacture.
        /// </value>
        public List<string> SupportedListOfLuminaireYearOfManufacture
        {
            get
            {
                var manufactureYear = new List<string>();
                for (int i = this.featureLuminaireInfoType3.LuminaireYearOfManufacture.MinValue; i <= this.featureLuminaireInfoType3.LuminaireYearOfManufacture.MaxValue; i++)
                {
                    manufactureYear.Add(i.ToString());
                }

                return manufactureYear;
            }
        }

        /// <summary>
        /// Gets the luminaire year of Manufacture off value.
        /// </summary>
        /// <value>
        /// The luminaire year of Manufacture off value.
        /// </value>
        public int LuminaireYearOfManufactureOffValue
        {
            get
            {
                return this.luminaireYearOfManufactureOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether luminaire year of Manufacture off is supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if luminaire year of Manufacture off is supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsLuminaireYearOfManufactureOffSupported
        {
            get
            {
                return this.isLuminaireYearOfManufactureOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is luminaire date of Manufacture checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is luminaire date of Manufacture checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsLuminaireDateOfManufactureChecked
        {
            get
            {
                return this.isLuminaireDateOfManufactureChecked;
            }

            set
            {
                this.isLuminaireDateOfManufactureChecked = value;
                this.LuminaireWeekOfManufacture = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.LuminaireWeekOfManufacture, this.isLuminaireDateOfManufactureChecked);
                // Week and year share one checkbox, so both are set from the same flag. The data
                // model write below happens only when both properties exist.
                this.LuminaireYearOfManufacture = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.LuminaireYearOfManufacture, this.isLuminaireDateOfManufactureChecked);
                if (this.featureLuminaireInfoType3.LuminaireWeekOfManufacture != null && this.featureLuminaireInfoType3.LuminaireYearOfManufacture != null)
                {
                    this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.LuminaireWeekOfManufacture, this.isLuminaireDateOfManufactureChecked);
                    this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.LuminaireYearOfManufacture, this.isLuminaireDateOfManufactureChecked);
                }

                if (this.isLuminaireDateOfManufactureChecked == false)
                {
                    // Clearing the date-of-manufacture option also clears the programming-date
                    // option through its setter, so the data model's UseProgrammingDate flag is
                    // written false and the week and year are not left forced to their off values
                    // by a stale selection.
                    this.IsUseProgrammingDateToBeChecked = this.isLuminaireDateOfManufactureChecked;
                }
                this.RaisePropertyChanged(() => this.IsUseProgrammingDateToBeChecked);

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is use programming date to be checked].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is use programming date to be checked]; otherwise, <c>false</c>.
        /// </value>
        public bool IsUseProgrammingDateToBeChecked
        {
            get
            {
                return this.isUseProgrammingDateToBeChecked;
            }

            set
            {
                this.isUseProgrammingDateToBeChecked = value;
                // The programming-date option can only stay selected while the date-of-manufacture
                // option is selected; any attempt to set it otherwise is forced back to false
                // before it reaches the data model.
                if (this.IsLuminaireDateOfManufactureChecked == false)
                {
                    this.isUseProgrammingDateToBeChecked = this.IsLuminaireDateOfManufactureChecked;
                }

                this.featureLuminaireInfoType3.UseProgrammingDate.Value = this.isUseProgrammingDateToBeChecked;
                // This must run after the flag is stored, because the helper reads the backing
                // field to choose between writing the off values and writing the initial values.
                this.UpdateWeekAndYearBasedOnTheUseProgrammingDateSelection();
                this.RefreshUI();
                this.RaisePropertyChanged(() => this.IsUseProgrammingDateToBeChecked);
                // The week and year inputs are enabled only when the date option is on and the
                // programming date is not in use.
                this.RaisePropertyChanged(() => this.IsWeekAndYearParametersToBeEnabled);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [Is week and year parameters to be enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Is week and year parameters to be enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool IsWeekAndYearParametersToBeEnabled
        {
            get
            {
                if (!this.IsLuminaireDateOfManufactureChecked || this.IsUseProgrammingDateToBeChecked)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Rated Median Useful Life of Luminaire.
        /// </summary>
        /// <value>
        /// The Rated Median Useful Life of Luminaire.
        /// </value>
        public int RatedMedianUsefulLifeofLuminaire
        {
            get
            {
                return this.ratedMedianUsefulLifeofLuminaire;
            }

            set
            {
                // These three lifetime parameters can be absent from the data model, so their
                // setters silently do nothing when the property is null instead of throwing.
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire != null)
                {
                    this.ratedMedianUsefulLifeofLuminaire = value;
                    this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.Value = this.ratedMedianUsefulLifeofLuminaire;
                    this.RaisePropertyChanged(() => this.RatedMedianUsefulLifeofLuminaire);
                    this.RaisePropertyChanged(() => this.RatedMedianUsefulLifeofLuminaireDisplayValue);
                    this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.RatedMedianUsefulLifeofLuminaire);
                    this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);
                    this.GetFeatureState();
                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets the Rated Median Useful Life of Luminaire display value.
        /// </summary>
        /// <value>
        /// The Rated Median Useful Life of Luminaire display value.
        /// </value>
        public string RatedMedianUsefulLifeofLuminaireDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                // A missing lifetime property shows empty text; otherwise this follows the same
                // off-value rule as the other numeric fields.
                if (this.featureLuminaireInfoType3 != null && ((this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire != null && this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.IsOffSupported && !this.IsRatedMedianUsefulLifeofLuminaireChecked &&
                    this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.Value == this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.Off) || this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire == null))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.Value.ToString();
            }

            set
            {
                if (this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire != null)
                {
                    this.ratedMedianUsefulLifeofLuminaireDisplayValue = this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.Value.ToString();
                    this.RaisePropertyChanged(() => this.RatedMedianUsefulLifeofLuminaireDisplayValue);
                }
            }
        }

        /// <summary>
        /// Gets the Rated Median Useful Life of Luminaire maximal value.
        /// </summary>
        /// <value>
        /// The Rated Median Useful Life of Luminaire maximal value.
        /// </value>
        public int RatedMedianUsefulLifeofLuminaireMaximalValue
        {
            get
            {
                return this.ratedMedianUsefulLifeofLuminaireMaximalValue;
            }
        }

        /// <summary>
        /// Gets the Rated Median Useful Life of Luminaire minimal value.
        /// </summary>
        /// <value>
        /// The Rated Median Useful Life of Luminaire minimal value.
        /// </value>
        public int RatedMedianUsefulLifeofLuminaireMinimalValue
        {
            get
            {
                return this.ratedMedianUsefulLifeofLuminaireMinimalValue;
            }
        }

        /// <summary>
        /// Gets the Rated Median Useful Life of Luminaire off value.
        /// </summary>
        /// <value>
        /// The Rated Median Useful Life of Luminaire off value.
        /// </value>
        public int RatedMedianUsefulLifeofLuminaireOffValue
        {
            get
            {
                return this.ratedMedianUsefulLifeofLuminaireOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is Rated Median Useful Life of Luminaire off supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if if Rated Median Useful Life of Luminaire off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsRatedMedianUsefulLifeofLuminaireOffSupported
        {
            get
            {
                return this.isRatedMedianUsefulLifeofLuminaireOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Rated Median Useful Life of Luminaire checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is Is Rated Median Useful Life of Luminaire checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsRatedMedianUsefulLifeofLuminaireChecked
        {
            get
            {
                return this.isRatedMedianUsefulLifeofLuminaireChecked;
            }

            set
            {
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire != null)
                {
                    this.isRatedMedianUsefulLifeofLuminaireChecked = value;
                    this.RatedMedianUsefulLifeofLuminaire = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire, this.isRatedMedianUsefulLifeofLuminaireChecked);
                    this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire, this.isRatedMedianUsefulLifeofLuminaireChecked);
                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the internal Control Gear Reference Temperature.
        /// </summary>
        /// <value>
        /// The internal Control Gear Reference Temperature.
        /// </value>
        public int InternalControlGearReferenceTemperature
        {
            get
            {
                return this.internalControlGearReferenceTemperature;
            }

            set
            {
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature != null)
                {
                    this.internalControlGearReferenceTemperature = value;
                    this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.Value = this.internalControlGearReferenceTemperature;
                    this.RaisePropertyChanged(() => this.InternalControlGearReferenceTemperature);
                    this.RaisePropertyChanged(() => this.InternalControlGearReferenceTemperatureDisplayValue);
                    this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.InternalControlGearReferenceTemperature);
                    this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);
                    this.GetFeatureState();
                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets the internal Control Gear Reference Temperature display value.
        /// </summary>
        /// <value>
        /// The internal Control Gear Reference Temperature display value.
        /// </value>
        public string InternalControlGearReferenceTemperatureDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && ((this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature != null && this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.IsOffSupported && !this.IsInternalControlGearReferenceTemperatureChecked &&
                    this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.Value == this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.Off) || this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature == null))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.Value.ToString();
            }

            set
            {
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature != null)
                {
                    this.internalControlGearReferenceTemperatureDisplayValue = this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.Value.ToString();
                    this.RaisePropertyChanged(() => this.InternalControlGearReferenceTemperatureDisplayValue);
                }
            }
        }

        /// <summary>
        /// Gets the internal Control Gear Reference Temperature maximal value.
        /// </summary>
        /// <value>
        /// The internal Control Gear Reference Temperature maximal value.
        /// </value>
        public int InternalControlGearReferenceTemperatureMaximalValue
        {
            get
            {
                return this.internalControlGearReferenceTemperatureMaximalValue;
            }
        }

        /// <summary>
        /// Gets the internal Control Gear Reference Temperature minimal value.
        /// </summary>
        /// <value>
        /// The internal Control Gear Reference Temperature minimal value.
        /// </value>
        public int InternalControlGearReferenceTemperatureMinimalValue
        {
            get
            {
                return this.internalControlGearReferenceTemperatureMinimalValue;
            }
        }

        /// <summary>
        /// Gets the internal Control Gear Reference Temperature off value.
        /// </summary>
        /// <value>
        /// The internal Control Gear Reference Temperature off value.
        /// </value>
        public int InternalControlGearReferenceTemperatureOffValue
        {
            get
            {
                return this.internalControlGearReferenceTemperatureOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is internal Control Gear Reference Temperature off supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if if internal Control Gear Reference Temperature off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsInternalControlGearReferenceTemperatureOffSupported
        {
            get
            {
                return this.isInternalControlGearReferenceTemperatureOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is internal Control Gear Reference Temperature checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is Is internal Control Gear Reference Temperature checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsInternalControlGearReferenceTemperatureChecked
        {
            get
            {
                return this.isInternalControlGearReferenceTemperatureChecked;
            }

            set
            {
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature != null)
                {
                    this.isInternalControlGearReferenceTemperatureChecked = value;
                    this.InternalControlGearReferenceTemperature = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature, this.isInternalControlGearReferenceTemperatureChecked);
                    this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature, this.isInternalControlGearReferenceTemperatureChecked);
                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Rated Median Useful Light Source Starts.
        /// </summary>
        /// <value>
        /// The Rated Median Useful Light Source Starts.
        /// </value>
        public int RatedMedianUsefulLightSourceStarts
        {
            get
            {
                return this.ratedMedianUsefulLightSourceStarts;
            }

            set
            {
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts != null)
                {
                    this.ratedMedianUsefulLightSourceStarts = value;
                    this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.Value = this.ratedMedianUsefulLightSourceStarts;
                    this.RaisePropertyChanged(() => this.RatedMedianUsefulLightSourceStarts);
                    this.RaisePropertyChanged(() => this.RatedMedianUsefulLightSourceStartsDisplayValue);
                    this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.RatedMedianUsefulLightSourceStarts);
                    this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);
                    this.GetFeatureState();
                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets the Rated Median Useful Light Source Starts display value.
        /// </summary>
        /// <value>
        /// The Rated Median Useful Light Source Starts display value.
        /// </value>
        public string RatedMedianUsefulLightSourceStartsDisplayValue
        {
            get
            {
                if (this.featureLuminaireInfoType3 == null)
                {
                    return string.Empty;
                }

                if (this.featureLuminaireInfoType3 != null && ((this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts != null && this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.IsOffSupported && !this.IsRatedMedianUsefulLightSourceStartsChecked &&
                    this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.Value == this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.Off) || this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts == null))
                {
                    return string.Empty;
                }

                return this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.Value.ToString();
            }

            set
            {
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts != null)
                {
                    this.ratedMedianUsefulLightSourceStartsDisplayValue = this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.Value.ToString();
                    this.RaisePropertyChanged(() => this.RatedMedianUsefulLightSourceStartsDisplayValue);
                }
            }
        }

        /// <summary>
        /// Gets the Rated Median Useful Light Source Starts maximal value.
        /// </summary>
        /// <value>
        /// The Rated Median Useful Light Source Starts maximal value.
        /// </value>
        public int RatedMedianUsefulLightSourceStartsMaximalValue
        {
            get
            {
                return this.ratedMedianUsefulLightSourceStartsMaximalValue;
            }
        }

        /// <summary>
        /// Gets the Rated Median Useful Light Source Starts minimal value.
        /// </summary>
        /// <value>
        /// The Rated Median Useful Light Source Starts minimal value.
        /// </value>
        public int RatedMedianUsefulLightSourceStartsMinimalValue
        {
            get
            {
                return this.ratedMedianUsefulLightSourceStartsMinimalValue;
            }
        }

        /// <summary>
        /// Gets the Rated Median Useful Light Source Starts off value.
        /// </summary>
        /// <value>
        /// The Rated Median Useful Light Source Starts off value.
        /// </value>
        public int RatedMedianUsefulLightSourceStartsOffValue
        {
            get
            {
                return this.ratedMedianUsefulLightSourceStartsOffValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether Rated Median Useful Light Source Starts off supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if Rated Median Useful Light Source Starts off supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsRatedMedianUsefulLightSourceStartsOffSupported
        {
            get
            {
                return this.isRatedMedianUsefulLightSourceStartsOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Rated Median Useful Light Source Starts checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is Is Rated Median Useful Light Source Starts checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsRatedMedianUsefulLightSourceStartsChecked
        {
            get
            {
                return this.isRatedMedianUsefulLightSourceStartsChecked;
            }

            set
            {
                if (this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts != null)
                {
                    this.isRatedMedianUsefulLightSourceStartsChecked = value;
                    this.RatedMedianUsefulLightSourceStarts = this.GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts, this.isRatedMedianUsefulLightSourceStartsChecked);
                    this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.Value = this.GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts, this.isRatedMedianUsefulLightSourceStartsChecked);
                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is additional parameters are visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is additional parameters are visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsAdditionalParametersAreVisible
        {
            get
            {
                // The additional section is shown only when all three lifetime parameters exist;
                // one missing hides the whole group.
                if (this.featureLuminaireInfoType3 == null || this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire == null ||
                    this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature == null || this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts == null)
                {
                    return false;
                }

                return true;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// This method used to initialize all the public properties of LuminaireInfoType03VM.
        /// And no need to call RaisePropertyChanged before SetProperty.
        /// </summary>
        public override void BindDataModelToUI()
        {
            if (this.featureLuminaireInfoType3 != null)
            {
                if (this.featureLuminaireInfoType3.OemGTIN != null)
                {
                    // Fields are assigned directly rather than through the setters so that loading
                    // does not write back into the data model or raise per-property events; one
                    // RefreshUI at the end publishes everything.
                    this.isGTINChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.OemGTIN);
                    this.gtin = this.isGTINChecked ? Convert.ToString(this.featureLuminaireInfoType3.OemGTIN.Value) : string.Empty;
                    this.gtinNumberOffValue = this.featureLuminaireInfoType3.OemGTIN.Off;
                    this.isGTINNumberOffSupported = this.featureLuminaireInfoType3.OemGTIN.IsOffSupported;
                }

                if (this.featureLuminaireInfoType3.OemIdentification != null)
                {
                    this.identificationNumber = this.featureLuminaireInfoType3.OemIdentification.Value.ToString();
                    this.identificationNumberOffValue = Convert.ToString(this.featureLuminaireInfoType3.OemIdentification.Off);
                    this.isidentificationNumberOffSupported = this.featureLuminaireInfoType3.OemIdentification.IsOffSupported;

                    // The identification number counts as enabled only when off is supported and
                    // the stored value differs from the off value. When off is not supported, the
                    // option always starts unchecked and the text starts empty.
                    if (this.featureLuminaireInfoType3.OemIdentification.IsOffSupported && this.identificationNumber != this.featureLuminaireInfoType3.OemIdentification.Off.ToString())
                    {
                        this.isIdentificationNumChecked = true;
                    }
                    else
                    {
                        this.isIdentificationNumChecked = false;
                        this.identificationNumber = string.Empty;
                    }
                }

                if (this.featureLuminaireInfoType3.GenerateSerialNumber != null)
                {
                    this.isGenerateSerialNumSelected = this.featureLuminaireInfoType3.GenerateSerialNumber.Value;
                    // A stored request to generate the serial number forces the identification
                    // option to checked, so the two options never load as generation-on with
                    // identification-off.
                    if (this.featureLuminaireInfoType3.GenerateSerialNumber.Value == true)
                    {
                        this.isIdentificationNumChecked = true;
                    }
                }

                if (this.featureLuminaireInfoType3.LuminaireWeekOfManufacture != null)
                {
                    this.luminaireWeekOfManufacture = this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Value;
                    this.luminaireWeekOfManufactureOffValue = this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Off;
                    this.isLuminaireWeekOfManufactureOffSupported = this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.IsOffSupported;
                }

                if (this.featureLuminaireInfoType3.LuminaireYearOfManufacture != null)
                {
                    this.luminaireYearOfManufacture = this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Value;
                    this.luminaireYearOfManufactureOffValue = this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Off;
                    this.isLuminaireYearOfManufactureOffSupported = this.featureLuminaireInfoType3.LuminaireYearOfManufacture.IsOffSupported;
                    // When the programming date is in use the date option loads as checked even
                    // though week and year hold off values; otherwise it is checked only if the
                    // week and year properties indicate an enabled value together.
                    if (this.featureLuminaireInfoType3.UseProgrammingDate.Value == true)
                    {
                        this.isLuminaireDateOfManufactureChecked = true;
                    }
                    else
                    {
                        this.isLuminaireDateOfManufactureChecked = this.GetUICheckBoxOptionBasedOnMultipleDataModelProperties(this.featureLuminaireInfoType3.LuminaireWeekOfManufacture, this.featureLuminaireInfoType3.LuminaireYearOfManufacture);
                    }
                }
                // This reads UseProgrammingDate without a null check, so the data model is
                // expected to always supply that property whenever this method runs.
                this.isUseProgrammingDateToBeChecked = this.featureLuminaireInfoType3.UseProgrammingDate.Value;

                if (this.featureLuminaireInfoType3.NominalInputPower != null)
                {
                    this.nominalInputPower = this.featureLuminaireInfoType3.NominalInputPower.Value;
                    this.nominalInputPowerOffValue = this.featureLuminaireInfoType3.NominalInputPower.Off;
                    this.isNominalInputPowerOffSupported = this.featureLuminaireInfoType3.NominalInputPower.IsOffSupported;
                    this.nominalInputPowerMaximalValue = this.featureLuminaireInfoType3.NominalInputPower.MaxValue;
                    this.nominalInputPowerMinimalValue = this.featureLuminaireInfoType3.NominalInputPower.MinValue;
                    this.isNominalInputPowerChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.NominalInputPower);
                }

                if (this.featureLuminaireInfoType3.PowerAtMinimumDimLevel != null)
                {
                    this.powerAtMinimumDimLevel = this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.Value;
                    this.powerAtMinimumDimLevelOffValue = this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.Off;
                    this.isPowerAtMinimumDimLevelOffSupported = this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.IsOffSupported;
                    this.powerAtMinimumDimLevelMaximalValue = this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.MaxValue;
                    this.powerAtMinimumDimLevelMinimalValue = this.featureLuminaireInfoType3.PowerAtMinimumDimLevel.MinValue;
                    this.isPowerAtMinimumDimLevelChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.PowerAtMinimumDimLevel);
                }

                if (this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage != null)
                {
                    this.nominalMinimumAcMainsVoltage = this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.Value;
                    this.nominalMinimumAcMainsVoltageOffValue = this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.Off;
                    this.isNominalMinimumAcMainsVoltageOffSupported = this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.IsOffSupported;
                    this.nominalMinimumAcMainsVoltageMaximalValue = this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.MaxValue;
                    this.nominalMinimumAcMainsVoltageMinimalValue = this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage.MinValue;
                    this.isNominalMinimumAcMainsVoltageChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.NominalMinimumAcMainsVoltage);
                }

                if (this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage != null)
                {
                    this.nominalMaximumACMainsVoltage = this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.Value;
                    this.nominalMaximumACMainsVoltageOffValue = this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.Off;
                    this.isNominalMaximumACMainsVoltageOffSupported = this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.IsOffSupported;
                    this.nominalMaximumACMainsVoltageMaximalValue = this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.MaxValue;
                    this.nominalMaximumACMainsVoltageMinimalValue = this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage.MinValue;
                    this.isNominalMaximumACMainsVoltageChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.NominalMaximumAcMainsVoltage);
                }

                if (this.featureLuminaireInfoType3.NominalLightOutput != null)
                {
                    this.nominalLightOutput = this.featureLuminaireInfoType3.NominalLightOutput.Value;
                    this.nominalLightOutputOffValue = this.featureLuminaireInfoType3.NominalLightOutput.Off;
                    this.isNominalLightOutputOffSupported = this.featureLuminaireInfoType3.NominalLightOutput.IsOffSupported;
                    this.nominalLightOutputMaximalValue = this.featureLuminaireInfoType3.NominalLightOutput.MaxValue;
                    this.nominalLightOutputMinimalValue = this.featureLuminaireInfoType3.NominalLightOutput.MinValue;
                    this.isNominalLightOutputChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.NominalLightOutput);
                }

                if (this.featureLuminaireInfoType3.ColorRenderingIndex != null)
                {
                    this.colorRenderingIndex = this.featureLuminaireInfoType3.ColorRenderingIndex.Value;
                    this.colorRenderingIndexOffValue = this.featureLuminaireInfoType3.ColorRenderingIndex.Off;
                    this.isColorRenderingIndexOffSupported = this.featureLuminaireInfoType3.ColorRenderingIndex.IsOffSupported;
                    this.colorRenderingIndexMaximalValue = this.featureLuminaireInfoType3.ColorRenderingIndex.MaxValue;
                    this.colorRenderingIndexMinimalValue = this.featureLuminaireInfoType3.ColorRenderingIndex.MinValue;
                    this.isColorRenderingIndexChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.ColorRenderingIndex);
                }

                if (this.featureLuminaireInfoType3.CorrelatedColorTemp != null)
                {
                    this.correlatedColorTemperature = this.featureLuminaireInfoType3.CorrelatedColorTemp.Value;
                    this.correlatedColorTemperatureOffValue = this.featureLuminaireInfoType3.CorrelatedColorTemp.Off;
                    this.isCorrelatedColorTemperatureOffSupported = this.featureLuminaireInfoType3.CorrelatedColorTemp.IsOffSupported;
                    this.correlatedColorTemperatureMaximalValue = this.featureLuminaireInfoType3.CorrelatedColorTemp.MaxValue;
                    this.correlatedColorTemperatureMinimalValue = this.featureLuminaireInfoType3.CorrelatedColorTemp.MinValue;
                    this.isCorrelatedColorTemperatureChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.CorrelatedColorTemp);
                }

                if (this.featureLuminaireInfoType3.LightDistributionType != null)
                {
                    this.lightDistribuitionType = this.featureLuminaireInfoType3.LightDistributionType.Value;
                    this.lightDistribuitionTypeOffValue = this.featureLuminaireInfoType3.LightDistributionType.Off;
                    this.isLightDistribuitionTypeOffSupported = this.featureLuminaireInfoType3.LightDistributionType.IsOffSupported;
                    this.lightDistribuitionTypeMaximalValue = this.featureLuminaireInfoType3.LightDistributionType.MaxValue;
                    this.lightDistribuitionTypeMinimalValue = this.featureLuminaireInfoType3.LightDistributionType.MinValue;
                    this.isLightDistribuitionTypeChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.LightDistributionType);
                }

                if (this.featureLuminaireInfoType3.LuminaireColor != null)
                {
                    this.luminaireColor = this.featureLuminaireInfoType3.LuminaireColor.Value;
                    this.isLuminaireColorOffSupported = this.featureLuminaireInfoType3.LuminaireColor.IsOffSupported;
                    this.luminaireColorOffValue = this.featureLuminaireInfoType3.LuminaireColor.Off;
                    // As with the identification number, a colour string is treated as enabled
                    // only when off is supported and the stored text differs from the off text;
                    // the enabled text is then passed through the application's invalid-character
                    // helper before display.
                    if (this.featureLuminaireInfoType3.LuminaireColor.IsOffSupported && this.luminaireColor != this.featureLuminaireInfoType3.LuminaireColor.Off)
                    {
                        this.isLuminaireColorChecked = true;
                        this.luminaireColor = ApplicationConstants.GetInvalidCharacters(this.featureLuminaireInfoType3.LuminaireColor.Value);
                    }
                    else
                    {
                        this.isLuminaireColorChecked = false;
                        this.luminaireColor = string.Empty;
                    }
                }

                if (this.featureLuminaireInfoType3.AdditionalLuminaireInfo != null)
                {
                    this.additionalLuminaireInformation = this.featureLuminaireInfoType3.AdditionalLuminaireInfo.Value;
                    this.isAdditionalLuminaireInformationOffSupported = this.featureLuminaireInfoType3.AdditionalLuminaireInfo.IsOffSupported;
                    this.additionalLuminaireInformationOffValue = this.featureLuminaireInfoType3.AdditionalLuminaireInfo.Off;
                    // Same rule as the luminaire colour: enabled only when off is supported and
                    // the stored text is not the off text.
                    if (this.featureLuminaireInfoType3.AdditionalLuminaireInfo.IsOffSupported && this.additionalLuminaireInformation != this.featureLuminaireInfoType3.AdditionalLuminaireInfo.Off)
                    {
                        this.isAdditionalLuminaireInformationChecked = true;
                        this.additionalLuminaireInformation = ApplicationConstants.GetInvalidCharacters(this.featureLuminaireInfoType3.AdditionalLuminaireInfo.Value);
                    }
                    else
                    {
                        this.isAdditionalLuminaireInformationChecked = false;
                        this.additionalLuminaireInformation = string.Empty;
                    }
                }

                if (this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire != null)
                {
                    this.ratedMedianUsefulLifeofLuminaire = this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.Value;
                    this.ratedMedianUsefulLifeofLuminaireOffValue = this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.Off;
                    this.isRatedMedianUsefulLifeofLuminaireOffSupported = this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.IsOffSupported;
                    this.ratedMedianUsefulLifeofLuminaireMaximalValue = this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.MaxValue;
                    this.ratedMedianUsefulLifeofLuminaireMinimalValue = this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire.MinValue;
                    this.isRatedMedianUsefulLifeofLuminaireChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire);
                }

                if (this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature != null)
                {
                    this.internalControlGearReferenceTemperature = this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.Value;
                    this.internalControlGearReferenceTemperatureOffValue = this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.Off;
                    this.isInternalControlGearReferenceTemperatureOffSupported = this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.IsOffSupported;
                    this.internalControlGearReferenceTemperatureMaximalValue = this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.MaxValue;
                    this.internalControlGearReferenceTemperatureMinimalValue = this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature.MinValue;
                    this.isInternalControlGearReferenceTemperatureChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.InternalControlGearReferenceTemperature);
                }

                if (this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts != null)
                {
                    this.ratedMedianUsefulLightSourceStarts = this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.Value;
                    this.ratedMedianUsefulLightSourceStartsOffValue = this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.Off;
                    this.isRatedMedianUsefulLightSourceStartsOffSupported = this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.IsOffSupported;
                    this.ratedMedianUsefulLightSourceStartsMaximalValue = this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.MaxValue;
                    this.ratedMedianUsefulLightSourceStartsMinimalValue = this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts.MinValue;
                    this.isRatedMedianUsefulLightSourceStartsChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(this.featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts);
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the feature state method.
        /// </summary>
        /// <returns>
        /// returns the AlertStatus.
        /// </returns>
        public override AlertStatus GetFeatureState()
        {
            // Alert status of default.
            AlertStatus alertStatus = AlertStatus.None;

            // These strings must match public property names of this class exactly, because they
            // are handed to the data model as property names for group-state lookup. Renaming a
            // property without updating this list silently drops it from the feature state.
            List<string> propertyNames = new List<string>();
            propertyNames.Add("GTIN");
            propertyNames.Add("IdentificationNumber");
            propertyNames.Add("LuminaireYearOfManufactureDisplayValue");
            propertyNames.Add("LuminaireWeekOfManufactureDisplayValue");
            propertyNames.Add("NominalInputPower");
            propertyNames.Add("PowerAtMinimumDimLevel");
            propertyNames.Add("NominalMinimumACMainsVoltage");
            propertyNames.Add("NominalMaximumACMainsVoltage");
            propertyNames.Add("NominalLightOutput");
            propertyNames.Add("ColorRenderingIndex");
            propertyNames.Add("CorrelatedColorTemperature");
            propertyNames.Add("LightDistributionTypeDisplayValue");
            propertyNames.Add("LuminaireColor");
            propertyNames.Add("AdditionalLuminaireInfo");
            propertyNames.Add("RatedMedianUsefulLifeofLuminaire");
            propertyNames.Add("InternalControlGearReferenceTemperature");
            propertyNames.Add("RatedMedianUsefulLightSourceStarts");

            if (this.featureLuminaireInfoType3 != null)
            {
                var groupBoxDMList = this.featureLuminaireInfoType3.GetGroupStateList(propertyNames).ToList();
                // Outside programming mode the feature always reports success, whatever individual
                // groups say.
                if (this.featureLuminaireInfoType3.Programming)
                {
                    foreach (var group in groupBoxDMList)
                    {
                        // This relies on AlertStatus being ordered by severity, so the highest
                        // enum value among the groups becomes the feature state.
                        if (group.AlertStatus > alertStatus)
                        {
                            alertStatus = group.AlertStatus;
                        }
                    }
                }
                else
                {
                    alertStatus = AlertStatus.None;
                }
            }

            return alertStatus;
        }

        /// <summary>
        /// Updates the DM properties to UI.
        /// </summary>
        public override void GetLatest()
        {
            this.RefreshUI();
        }

        /// <summary>
        /// Refresh the UI objects and re-sync with DM.
        /// </summary>
        public override void RefreshUI()
        {
            if (this.featureLuminaireInfoType3 != null)
            {
                this.RaisePropertyChanged(() => this.GTIN);
                this.RaisePropertyChanged(() => this.GTINMin);
                this.RaisePropertyChanged(() => this.GTINMax);
                this.RaisePropertyChanged(() => this.IsGTINChecked);
                this.RaisePropertyChanged(() => this.GTINNumberOffValue);
                this.RaisePropertyChanged(() => this.IsGTINNumberOffSupported);
                this.RaisePropertyChanged(() => this.IdentificationNumber);
                this.RaisePropertyChanged(() => this.IdentificationNumberMin);
                this.RaisePropertyChanged(() => this.IdentificationNumberMax);
                this.RaisePropertyChanged(() => this.IsIdentificationNumChecked);
                this.RaisePropertyChanged(() => this.IdentificationNumberOffValue);
                this.RaisePropertyChanged(() => this.IsidentificationNumberOffSupported);
                this.RaisePropertyChanged(() => this.IsGenerateSerialNumSelected);
                this.RaisePropertyChanged(() => this.IsIdentificationNumberInputFieldEnabled);
                this.RaisePropertyChanged(() => this.LuminaireWeekOfManufacture);
                this.RaisePropertyChanged(() => this.SupportedListOfLuminaireWeekOfManufacture);
                this.RaisePropertyChanged(() => this.LuminaireWeekOfManufactureOffValue);
                this.RaisePropertyChanged(() => this.IsLuminaireWeekOfManufactureOffSupported);
                this.RaisePropertyChanged(() => this.LuminaireYearOfManufacture);
                this.RaisePropertyChanged(() => this.SupportedListOfLuminaireYearOfManufacture);
                this.RaisePropertyChanged(() => this.LuminaireYearOfManufactureOffValue);
                this.RaisePropertyChanged(() => this.IsLuminaireYearOfManufactureOffSupported);
                this.RaisePropertyChanged(() => this.IsLuminaireDateOfManufactureChecked);
                this.RaisePropertyChanged(() => this.IsUseProgrammingDateToBeChecked);
                this.RaisePropertyChanged(() => this.IsWeekAndYearParametersToBeEnabled);
                this.RaisePropertyChanged(() => this.NominalInputPower);
                this.RaisePropertyChanged(() => this.NominalInputPowerMinimalValue);
                this.RaisePropertyChanged(() => this.NominalInputPowerMaximalValue);
                this.RaisePropertyChanged(() => this.IsNominalInputPowerChecked);
                this.RaisePropertyChanged(() => this.NominalInputPowerOffValue);
                this.RaisePropertyChanged(() => this.IsNominalInputPowerOffSupported);
                this.RaisePropertyChanged(() => this.PowerAtMinimumDimLevel);
                this.RaisePropertyChanged(() => this.PowerAtMinimumDimLevelMinimalValue);
                this.RaisePropertyChanged(() => this.PowerAtMinimumDimLevelMaximalValue);
                this.RaisePropertyChanged(() => this.PowerAtMinimumDimLevelOffValue);
                this.RaisePropertyChanged(() => this.IsPowerAtMinimumDimLevelChecked);
                this.RaisePropertyChanged(() => this.IsPowerAtMinimumDimLevelOffSupported);
                this.RaisePropertyChanged(() => this.NominalMinimumACMainsVoltage);
                this.RaisePropertyChanged(() => this.NominalMinimumACMainsVoltageMinimalValue);
                this.RaisePropertyChanged(() => this.NominalMinimumACMainsVoltageMaximalValue);
                this.RaisePropertyChanged(() => this.NominalMinimumACMainsVoltageOffValue);
                this.RaisePropertyChanged(() => this.IsNominalMinimumACMainsVoltageChecked);
                this.RaisePropertyChanged(() => this.IsNominalMinimumACMainsVoltageOffSupported);
                this.RaisePropertyChanged(() => this.NominalMaximumACMainsVoltage);
                this.RaisePropertyChanged(() => this.NominalMaximumACMainsVoltageMinimalValue);
                this.RaisePropertyChanged(() => this.NominalMaximumACMainsVoltageMaximalValue);
                this.RaisePropertyChanged(() => this.NominalMaximumACMainsVoltageOffValue);
                this.RaisePropertyChanged(() => this.IsNominalMaximumACMainsVoltageChecked);
                this.RaisePropertyChanged(() => this.IsNominalMaximumACMainsVoltageOffSupported);
                this.RaisePropertyChanged(() => this.NominalLightOutput);
                this.RaisePropertyChanged(() => this.NominalLightOutputMinimalValue);
                this.RaisePropertyChanged(() => this.NominalLightOutputMaximalValue);
                this.RaisePropertyChanged(() => this.NominalLightOutputOffValue);
                this.RaisePropertyChanged(() => this.IsNominalLightOutputChecked);
                this.RaisePropertyChanged(() => this.IsNominalLightOutputOffSupported);
                this.RaisePropertyChanged(() => this.ColorRenderingIndex);
                this.RaisePropertyChanged(() => this.ColorRenderingIndexMinimalValue);
                this.RaisePropertyChanged(() => this.ColorRenderingIndexMaximalValue);
                this.RaisePropertyChanged(() => this.ColorRenderingIndexOffValue);
                this.RaisePropertyChanged(() => this.IsColorRenderingIndexChecked);
                this.RaisePropertyChanged(() => this.IsColorRenderingIndexOffSupported);
                this.RaisePropertyChanged(() => this.CorrelatedColorTemperature);
                this.RaisePropertyChanged(() => this.CorrelatedColorTemperatureMinimalValue);
                this.RaisePropertyChanged(() => this.CorrelatedColorTemperatureMaximalValue);
                this.RaisePropertyChanged(() => this.CorrelatedColorTemperatureOffValue);
                this.RaisePropertyChanged(() => this.IsCorrelatedColorTemperatureChecked);
                this.RaisePropertyChanged(() => this.IsCorrelatedColorTemperatureOffSupported);
                this.RaisePropertyChanged(() => this.LightDistributionType);
                this.RaisePropertyChanged(() => this.SupportedListOfLightDistributionTypes);
                this.RaisePropertyChanged(() => this.IsLightDistributionTypeOffSupported);
                this.RaisePropertyChanged(() => this.LightDistributionTypeOffValue);
                this.RaisePropertyChanged(() => this.IsLightDistributionTypeChecked);
                this.RaisePropertyChanged(() => this.LuminaireColor);
                this.RaisePropertyChanged(() => this.LuminaireColorOffValue);
                this.RaisePropertyChanged(() => this.IsLuminaireColorOffSupported);
                this.RaisePropertyChanged(() => this.IsLuminaireColorChecked);
                this.RaisePropertyChanged(() => this.AdditionalLuminaireInformation);
                this.RaisePropertyChanged(() => this.AdditionalLuminaireInformationOffValue);
                this.RaisePropertyChanged(() => this.IsAdditionalLuminaireInformationOffSupported);
                this.RaisePropertyChanged(() => this.IsAdditionalLuminaireInformationChecked);
                this.RaisePropertyChanged(() => this.RatedMedianUsefulLifeofLuminaire);
                this.RaisePropertyChanged(() => this.RatedMedianUsefulLifeofLuminaireMinimalValue);
                this.RaisePropertyChanged(() => this.RatedMedianUsefulLifeofLuminaireMaximalValue);
                this.RaisePropertyChanged(() => this.RatedMedianUsefulLifeofLuminaireOffValue);
                this.RaisePropertyChanged(() => this.IsRatedMedianUsefulLifeofLuminaireChecked);
                this.RaisePropertyChanged(() => this.IsRatedMedianUsefulLifeofLuminaireOffSupported);
                this.RaisePropertyChanged(() => this.InternalControlGearReferenceTemperature);
                this.RaisePropertyChanged(() => this.InternalControlGearReferenceTemperatureMinimalValue);
                this.RaisePropertyChanged(() => this.InternalControlGearReferenceTemperatureMaximalValue);
                this.RaisePropertyChanged(() => this.InternalControlGearReferenceTemperatureOffValue);
                this.RaisePropertyChanged(() => this.IsInternalControlGearReferenceTemperatureChecked);
                this.RaisePropertyChanged(() => this.IsInternalControlGearReferenceTemperatureOffSupported);
                this.RaisePropertyChanged(() => this.RatedMedianUsefulLightSourceStarts);
                this.RaisePropertyChanged(() => this.RatedMedianUsefulLightSourceStartsMinimalValue);
                this.RaisePropertyChanged(() => this.RatedMedianUsefulLightSourceStartsMaximalValue);
                this.RaisePropertyChanged(() => this.RatedMedianUsefulLightSourceStartsOffValue);
                this.RaisePropertyChanged(() => this.IsRatedMedianUsefulLightSourceStartsChecked);
                this.RaisePropertyChanged(() => this.IsRatedMedianUsefulLightSourceStartsOffSupported);

                this.RaisePropertyChanged(() => this.LuminaireYearOfManufactureDisplayValue);
                this.RaisePropertyChanged(() => this.LuminaireWeekOfManufactureDisplayValue);
                this.RaisePropertyChanged(() => this.LightDistributionTypeDisplayValue);

                // Each group state is recomputed from one representative property of its group,
                // presumably giving the status of the whole group.
                this.luminaireGeneralGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.LuminaireYearOfManufacture);
                this.luminaireParameterGroupBoxStatus = this.featureLuminaireInfoType3.GetGroupState(() => this.NominalInputPower);
                this.RaisePropertyChanged(() => this.LuminaireGeneralGroupBoxStatus);
                this.RaisePropertyChanged(() => this.LuminaireParameterGroupBoxStatus);

                this.RaisePropertyChanged(() => this.LuminareInfoTextForeGround);
                this.RaiseRefreshMainView();
            }
        }

        /// <summary>
        /// Resets to default value.
        /// </summary>
        /// <returns> returns the sucess message on default value reset.</returns>
        public override bool ResettoDefaultValue()
        {
            if (this.featureLuminaireInfoType3 == null)
            {
                return false;
            }

            // The view is reloaded only when the data model reports a successful reset, yet true
            // is returned either way once a data model exists.
            if (this.featureLuminaireInfoType3.ResetDefault())
            {
                this.BindDataModelToUI();
            }

            return true;
        }

        /// <summary>
        /// Returns whether to show reset warning or not based on the current property values.
        /// </summary>
        /// <returns>
        /// Returns true to show Reset warning else false.
        /// </returns>
        public override bool CanShowResetWarning()
        {
            return this.featureLuminaireInfoType3 != null && this.featureLuminaireInfoType3.CanResetToDefault();
        }

        /// <summary>
        /// Indicates the busy status of the feature and updates the IsEnabled property and controls based on the status.
        /// </summary>
        /// <param name="sender">Object that wants to update the IsEnabled property.</param>
        /// <param name="e">Event Args.</param>
        public override void BusyStatus_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // The sender is unboxed as the new enabled flag, so callers must pass a boxed bool;
            // anything else throws an invalid cast.
            this.IsEnabled = (bool)sender;
            this.RaisePropertyChanged(() => this.IsEnabled);
            this.RaisePropertyChanged(() => this.LuminareInfoTextForeGround);
        }

        /// <summary>
        /// Updates the week and year based on the use programming date selection.
        /// </summary>
        private void UpdateWeekAndYearBasedOnTheUseProgrammingDateSelection()
        {
            // With the programming date in use, week and year are written as their off values, so
            // the display-value getters show empty text while the date option is unchecked.
            // Otherwise the initial values are written only when the date option is checked, and a
            // cleared date keeps whatever the checkbox setter already wrote.
            if (this.isUseProgrammingDateToBeChecked)
            {
                //// When programming date is selected set off the values week and year values with off values
                this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Value = this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Off;
                this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Value = this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Off;
                this.RaisePropertyChanged(() => this.LuminaireYearOfManufactureDisplayValue);
                this.RaisePropertyChanged(() => this.LuminaireWeekOfManufactureDisplayValue);
            }
            else if (this.IsLuminaireDateOfManufactureChecked)
            {
                //// When programming date is de-selected set the week and year to initial values if luminaire date of manufacture is selected
                this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Value = this.featureLuminaireInfoType3.LuminaireYearOfManufacture.Initial;
                this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Value = this.featureLuminaireInfoType3.LuminaireWeekOfManufacture.Initial;
                this.RaisePropertyChanged(() => this.LuminaireYearOfManufactureDisplayValue);
                this.RaisePropertyChanged(() => this.LuminaireWeekOfManufactureDisplayValue);
            }
        }
        #endregion
        #endregion
    }
}
