/*
 * Backs a luminaire-information feature page. Each editable field, its enable checkbox, its bounds
 * and its off value sit in backing fields that mirror properties of a FeatureLuminaireInfoType01
 * model. BindDataModelToUI fills those fields straight from the model without using the setters,
 * then calls RefreshUI once; the constructor does this only when it gets a non-null type-01 model.
 * After that, each value setter writes the model, raises notifications, recomputes one of two
 * group-box states and ends in RefreshUI. Each checkbox setter goes through the matching value
 * setter and then overwrites the model value, and GTIN and the identification number are also
 * copied into a second FeatureLuminaireInfo object.
 */
namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents the VM for luminaire Information - vendor specific 
    /// </summary>
    public class LuminaireInfoType01VM : LuminiaireInfoTypeBaseVM
    {
        #region Private Fields
        /// <summary>
        /// indicates the feature luminaire info type 1
        /// </summary>
        private FeatureLuminaireInfoType01 featureLuminaireInfoType1;
        /// <summary>
        /// Holds the GTIN exactly as typed, including text that fails parsing or the range check.
        /// The model only receives the parsed number when it is valid, so this text and
        /// OemGTIN.Value can differ until the next bind.
        /// </summary>
        private string gtin;
        /// <summary>
        /// Like gtin, this keeps the raw typed text; the model gets a ulong only when the text
        /// parses and lies within the OemIdentification bounds.
        /// </summary>
        private string identificationNumber;
        private string additionalLuminaireInformation;
        /// <summary>
        /// These int fields hold the last value pushed through each setter or copied in
        /// BindDataModelToUI. The setters write the model right after storing here, so the two
        /// normally agree, but the checkbox setters overwrite the model afterwards and can leave
        /// them different.
        /// </summary>
        private int nominalInputPower;
        private int initialLuminousFlux;
        private int correlatedColorTemperature;
        private int distributionType;
        private int inputPowerError;
        private int inputPowerAtPhysicalLevel;
        private int minInputACVoltage;
        private int maxInputACVoltage;
        private int daliDimLevelAtPFLevelAtPF9;
        private int daliDimLevelAtPFLevelAtPF8;
        private int daliDimLevelAtPFLevelAtPF7;
        /// <summary>
        /// Checkbox states. BindDataModelToUI derives them from the model, and each checkbox setter
        /// passes its flag to both helpers to choose what the UI shows and what the model stores.
        /// </summary>
        private bool isGTINCheked;
        private bool isIdentificationNumChecked;
        private bool isAdditionalInfoChecked;
        private bool isMaximumNominalInputPowerChecked;
        private bool isInitialLuminousFluxChecked;
        private bool isCorrelatedTemperatureChecked;
        private bool isDistributionTypeChecked;
        private bool isInputPowerErrorAtInputPowerChecked;
        private bool isInputPowerErrorAtPhysicalLevelChecked;
        private bool isMinINputACVolatgeChecked;
        private bool isMaxACVoltageChecked;
        private bool isDaliDimLevelAtPF9Checked;
        private bool isDaliDimLevelAtPF8Checked;
        private bool isDaliDimLevelAtPF7Checked;
        /// <summary>
        /// These two flags map to LuminaireConfiguration0 and LuminaireConfiguration1. They are
        /// read as non-zero in BindDataModelToUI and written back as 1 or 0 by their setters.
        /// </summary>
        private bool isIndependentOccupancySensorChecked;
        private bool isLSIDevicePresentChecked;
        /// <summary>
        /// Bounds copied from MaxValue and MinValue of each model property in BindDataModelToUI and
        /// nowhere else. They change only when that method runs again, for instance after a
        /// successful ResettoDefaultValue.
        /// </summary>
        private int nominalInputPowerMaximalValue;
        private int nominalInputPowerMinimalValue;
        private int initialLuminousFluxMaximalValue;
        private int initialLuminousFluxMinimalValue;
        private int correlatedColorTemperatureMaximalValue;
        private int correlatedColorTemperatureMinimalValue;
        private int distributionTypeMaximalValue;
        private int distributionTypeMinimalValue;
        private int inputPowerErrorMaximalValue;
        private int inputPowerErrorMinimalValue;
        private int inputPowerAtPhysicalLevelMaximalValue;
        private int inputPowerAtPhysicalLevelMinimalValue;
        private int minInputACVoltageMaximalValue;
        private int minInputACVoltageMinimalValue;
        private int maxInputACVoltageMaximalValue;
        private int maxInputACVoltageMinimalValue;
        private int daliDimLevelAtPF9MaximalValue;
        private int daliDimLevelAtPF9MinimalValue;
        private int daliDimLevelAtPF8MaximalValue;
        private int daliDimLevelAtPF8MinimalValue;
        private int daliDimLevelAtPF7MaximalValue;
        private int daliDimLevelAtPF7MinimalValue;
        /// <summary>
        /// Off values, and the off-support flags below them, are snapshots taken in
        /// BindDataModelToUI. The display getters read Off and IsOffSupported from the model
        /// directly, not from these fields.
        /// </summary>
        private long gtinOffValue;
        private ulong identificationNumberOffValue;
        private int nominalInputPowerOffValue;
        private int initialLuminousFluxOffValue;
        private int correlatedColorTemperatureOffValue;
        private int distributionTypeOffValue;
        private int inputPowerErrorOffValue;
        private int inputPowerAtPhysicalLevelOffValue;
        private int minInputACVoltageOffValue;
        private int maxInputACVoltageOffValue;
        private int daliDimLevelAtPF9OffValue;
        private int daliDimLevelAtPF8OffValue;
        private int daliDimLevelAtPF7OffValue;
        private bool isNominalInputPowerOffSupported;
        private bool isGTINOffSupported;
        private bool isIdentificationNumberOffSupported;
        private bool isInitialLuminousFluxOffSupported;
        private bool isCorrelatedColorTemperatureOffSupported;
        private bool isDistributionTypeOffSupported;
        private bool isInputPowerErrorOffSupported;
        private bool isInputPowerAtPhysicalLevelOffSupported;
        private bool isMinInputACVoltageOffSupported;
        private bool isMaxInputACVoltageOffSupported;
        private bool isDaliDimLevelAtPF9OffSupported;
        private bool isDaliDimLevelAtPF8OffSupported;
        private bool isDaliDimLevelAtPF7OffSupported;
        /// <summary>
        /// Written by the matching display setters; the display getters build their text from the
        /// model each time instead of reading these.
        /// </summary>
        private string nominalInputPowerDisplayValue;
        private string initialLuminousFluxDisplayValue;
        private string colorTemperatureDisplayValue;
        private string distributionTypeDisplayValue;
        private string inputPowerErrorDisplayValue;
        private string inputPowerErrorAtPhysicalMinLevelDisplayValue;
        private string minInputACVoltageDisplayValue;
        private string maxInputACVoltageDisplayValue;
        private string daliDimLevelAtPF9DisplayValue;
        private string daliDimLevelAtPF8DisplayValue;
        private string daliDimLevelAtPF7DisplayValue;
        /// <summary>
        /// Second model that receives copies of the GTIN and identification number. It is stored
        /// only when the type-01 model passed to the constructor is non-null.
        /// </summary>
        private FeatureLuminaireInfo featureLuminaireInfo;
        #endregion

        #region Custom Group Box Display Color Variables
        /// <summary>
        /// Indicates luminaire basic info groupbox
        /// </summary>
        private CustomGroupBoxDM luminaireBasicInfoGroupBoxStatus = new CustomGroupBoxDM();
        /// <summary>
        /// Indicates alert criteria groupbox
        /// </summary>
        private CustomGroupBoxDM alertCriteriaGroupBoxStatus = new CustomGroupBoxDM();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LuminaireInfoType01VM"/> class.
        /// </summary>
        /// <param name="featureLuminaireInfo">The feature luminaire info.</param>
        /// <param name="featureLuminaireInfoType1">The feature luminaire info type1.</param>
        public LuminaireInfoType01VM(FeatureLuminaireInfo featureLuminaireInfo, FeatureLuminaireInfoType01 featureLuminaireInfoType1)
        {
            // With a null type-01 model nothing is stored and no binding happens, so every field
            // keeps its default. The GUI getters and RefreshUI test for null, but the value
            // setters require a model, so they must not be used on such an instance.
            if (featureLuminaireInfoType1 != null)
            {
                this.featureLuminaireInfo = featureLuminaireInfo;
                this.featureLuminaireInfoType1 = featureLuminaireInfoType1;
                // Binding runs last, after both models are stored, because it reads
                // featureLuminaireInfoType1 and ends in RefreshUI, which raises every bound
                // property.
                this.BindDataModelToUI();
            }
        }
        #endregion

        #region GUI Related Public Properties

        /// <summary>
        /// Gets the luminare info text fore ground.
        /// </summary>
        /// <value>
        /// The luminare info text fore ground.
        /// </value>
        public PropertyStates LuminareInfoTextForeGround
        {
            get
            {
                // Gray when a model exists but is not in programming mode, or whenever the view
                // model is disabled; with a null model and IsEnabled true the text is Black.
                // Example: Programming false and IsEnabled true gives Gray; Programming true and
                // IsEnabled false also gives Gray; only Programming true with IsEnabled true gives
                // Black.
                if ((this.featureLuminaireInfoType1 != null && !this.featureLuminaireInfoType1.Programming) || !this.IsEnabled)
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
        /// Gets the luminaire basic info group box status.
        /// </summary>
        /// <value>
        /// The luminaire basic info group box status.
        /// </value>
        public CustomGroupBoxDM LuminaireBasicInfoGroupBoxStatus
        {
            get
            {
                // In programming mode the cached status from the last GetGroupState call is
                // returned unchanged.
                if ((this.featureLuminaireInfoType1 != null) && this.featureLuminaireInfoType1.Programming)
                {
                    return this.luminaireBasicInfoGroupBoxStatus;
                }

                // Otherwise the cached object is cleared in place, so no alert or tooltip shows
                // outside programming mode. Because the same instance is returned, anything
                // holding it sees the cleared values too.
                this.luminaireBasicInfoGroupBoxStatus.AlertStatus = AlertStatus.None;
                this.luminaireBasicInfoGroupBoxStatus.Tooltip = string.Empty;
                return this.luminaireBasicInfoGroupBoxStatus;
            }
        }

        /// <summary>
        /// Gets the state of the alert criteria group box.
        /// </summary>
        /// <value>
        /// The state of the alert criteria group box.
        /// </value>
        public CustomGroupBoxDM AlertCriteriaGroupBoxStatus
        {
            get
            {
                // Same rule as the basic-info box: the cached alert-criteria status is shown only
                // in programming mode and is cleared in place otherwise.
                if ((this.featureLuminaireInfoType1 != null) && this.featureLuminaireInfoType1.Programming)
                {
                    return this.alertCriteriaGroupBoxStatus;
                }

                this.alertCriteriaGroupBoxStatus.AlertStatus = AlertStatus.None;
                this.alertCriteriaGroupBoxStatus.Tooltip = string.Empty;
                return this.alertCriteriaGroupBoxStatus;
            }
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Sets and gets the GTIN.
        /// </summary>
        public string GTIN
        {
            get
            {
                return this.gtin;
            }

            set
            {
                // The text is kept even when invalid, so the text box keeps showing what the user
                // typed.
                this.gtin = value;
                long outValue;
                // Only text that parses as a long and lies within GTINMin..GTINMax inclusive
                // reaches the models. Example with bounds 0..999: "42" updates both models; "1000"
                // or "abc" leaves both unchanged while the text still shows the input.
                if (long.TryParse(value, out outValue))
                {
                    if (outValue >= this.GTINMin && outValue <= this.GTINMax)
                    {
                        this.featureLuminaireInfoType1.OemGTIN.Value = outValue;
                        // Both models get the same number, so the second model stays in step with
                        // the type-01 model.
                        this.featureLuminaireInfo.OemGTIN.Value = outValue;
                    }
                }

                this.RaisePropertyChanged(() => this.GTIN);

                // Group state is recomputed after the model write, so it reflects the new value.
                // RefreshUI at the end recomputes it again keyed on GTIN, and that later result is
                // what remains in the field.
                this.luminaireBasicInfoGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.GTIN);
                this.RaisePropertyChanged(() => this.LuminaireBasicInfoGroupBoxStatus);

                // Every value setter ends with these two calls in this order. RefreshUI re-raises
                // notifications for all properties, recomputes both group states and refreshes the
                // main view.
                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the GTIN on property minimum
        /// </summary>
        public long GTINMin
        {
            get
            {
                // Read live from the model on each access, unlike the int bounds further down,
                // which are bind-time snapshots.
                return this.featureLuminaireInfoType1.OemGTIN.MinValue;
            }
        }

        /// <summary>
        /// Gets the GTIN on property maximum
        /// </summary>
        public long GTINMax
        {
            get
            {
                return this.featureLuminaireInfoType1.OemGTIN.MaxValue;
            }
        }

        /// <summary>
        /// Sets and gets the Identification Number 
        /// </summary>
        public string IdentificationNumber
        {
            get
            {
                return this.identificationNumber;
            }

            set
            {
                this.identificationNumber = value;
                ulong outValue;
                // ulong.TryParse rejects negative and non-numeric text, so "-5" or "12a" leaves
                // both models unchanged while the text is kept.
                if (ulong.TryParse(value, out outValue))
                {
                    if (outValue >= this.IdentificationNumberMin && outValue <= this.IdentificationNumberMax)
                    {
                        this.featureLuminaireInfoType1.OemIdentification.Value = outValue;
                        // The second model copies the type-01 model's value after the assignment,
                        // not outValue, so both end with whatever the type-01 model holds.
                        this.featureLuminaireInfo.OemIdentification.Value = this.featureLuminaireInfoType1.OemIdentification.Value;
                    }
                }

                this.RaisePropertyChanged(() => this.IdentificationNumber);
                
                this.luminaireBasicInfoGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.IdentificationNumber);
                this.RaisePropertyChanged(() => this.LuminaireBasicInfoGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the Identification Number on property minimum
        /// </summary>
        public ulong IdentificationNumberMin
        {
            get
            {
                return this.featureLuminaireInfoType1.OemIdentification.MinValue;
            }
        }

        /// <summary>
        /// Gets the Identification Number on property maximum
        /// </summary>
        public ulong IdentificationNumberMax
        {
            get
            {
                return this.featureLuminaireInfoType1.OemIdentification.MaxValue;
            }
        }

        /// <summary>
        /// Sets and gets the Additional Luminaire Information 
        /// </summary>
        public string AdditionalLuminaireInformation
        {
            get
            {
                return this.additionalLuminaireInformation;
            }

            set
            {
                this.additionalLuminaireInformation = value;

                // No parsing or length check happens here: the raw string goes to the model. Only
                // the type-01 model is updated, unlike GTIN and IdentificationNumber, which are
                // mirrored into the second model.
                this.featureLuminaireInfoType1.AdditionalLuminaireInfo.Value = this.additionalLuminaireInformation;
                this.RaisePropertyChanged(() => this.AdditionalLuminaireInformation);
                this.luminaireBasicInfoGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.AdditionalLuminaireInformation);
                this.RaisePropertyChanged(() => this.LuminaireBasicInfoGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Sets and gets the Nominal Input Power
        /// </summary>
        public int NominalInputPower
        {
            get
            {
               return this.nominalInputPower;
            }

            set
            {
                this.nominalInputPower = value;
                // No range check happens in the view model; the value is written to the model as
                // given, and the Minimal and Maximal properties below are not consulted here.
                this.featureLuminaireInfoType1.NominalInputPower.Value = this.nominalInputPower;

               this.RaisePropertyChanged(() => this.NominalInputPower);
                // The display text is computed from the model, so it is raised after the write to
                // pick up the new value.
                this.RaisePropertyChanged(() => this.NominalInputPowerDisplayValue);
                this.luminaireBasicInfoGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.NominalInputPower);
                this.RaisePropertyChanged(() => this.LuminaireBasicInfoGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
               this.RefreshUI();
            }
        }

        public string NominalInputPowerDisplayValue
        {
            get
            {
                // Empty text is shown only when all three hold: off is supported, the model value
                // equals Off, and the checkbox is unchecked. Example: with Off 1000 and Value
                // 1000, an unchecked box shows an empty field and a checked box shows "1000"; with
                // Value 500 it shows "500" either way.
                if (this.featureLuminaireInfoType1.NominalInputPower != null &&
                    this.featureLuminaireInfoType1.NominalInputPower.IsOffSupported &&
                    this.featureLuminaireInfoType1.NominalInputPower.Value == this.featureLuminaireInfoType1.NominalInputPower.Off)
                {
                    if (this.IsMaximumNominalInputPowerChecked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.NominalInputPower.Value.ToString();
            }

            set
            {
                // The assigned value is ignored. The setter copies the model value as text into
                // the backing field and raises the notification, so bindings re-read the getter.
                this.nominalInputPowerDisplayValue = this.featureLuminaireInfoType1.NominalInputPower.Value.ToString();
                this.RaisePropertyChanged(() => this.NominalInputPowerDisplayValue);
            }
        }

        /// <summary>
        /// Sets and gets the Initial Luminous Flux
        /// </summary>
        public int InitialLuminousFlux
        {
            get
            {
                return this.initialLuminousFlux;
            }

            set
            {
                this.initialLuminousFlux = value;
                // The flux is stored in the model's LightOutput property; as with the other int
                // setters, no bounds check happens here.
                this.featureLuminaireInfoType1.LightOutput.Value = this.initialLuminousFlux;

                this.RaisePropertyChanged(() => this.InitialLuminousFlux);
                this.RaisePropertyChanged(() => this.InitialLuminousFluxDisplayValue);
                this.luminaireBasicInfoGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.InitialLuminousFlux);
                this.RaisePropertyChanged(() => this.LuminaireBasicInfoGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        public string InitialLuminousFluxDisplayValue
        {
            get
            {
                // Same three-part test as the power display: empty only for a supported off value
                // with the flux box unchecked, otherwise LightOutput.Value as text.
                if (this.featureLuminaireInfoType1.LightOutput != null &&
                    this.featureLuminaireInfoType1.LightOutput.IsOffSupported &&
                    this.featureLuminaireInfoType1.LightOutput.Value == this.featureLuminaireInfoType1.LightOutput.Off)
                {
                    if (this.IsInitialLuminousFluxChecked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.LightOutput.Value.ToString();
            }

            set
            {
                // Ignores the incoming value; it records the model value as text and raises the
                // notification so the getter is read again.
                this.initialLuminousFluxDisplayValue = this.featureLuminaireInfoType1.LightOutput.Value.ToString();
                this.RaisePropertyChanged(() => this.InitialLuminousFluxDisplayValue);
            }
        }

        /// <summary>
        /// Sets and gets the Correlated Color Temperature
        /// </summary>
        public int CorrelatedColorTemperature
        {
            get
            {
               return this.correlatedColorTemperature;
            }

            set
            {
                this.correlatedColorTemperature = value;
                // Written to the model's ColorTemperature property without any bounds check.
                this.featureLuminaireInfoType1.ColorTemperature.Value = this.correlatedColorTemperature;

                this.RaisePropertyChanged(() => this.CorrelatedColorTemperature);
                this.RaisePropertyChanged(() => this.ColorTemperatureDisplayValue);
                this.luminaireBasicInfoGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.CorrelatedColorTemperature);
                this.RaisePropertyChanged(() => this.LuminaireBasicInfoGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
               this.RefreshUI();
            }
        }

        public string ColorTemperatureDisplayValue
        {
            get
            {
                // Returns empty only for the off value with the box unchecked. With the box
                // checked, the off value itself is shown as a number.
                if (this.featureLuminaireInfoType1.ColorTemperature != null && 
                    this.featureLuminaireInfoType1.ColorTemperature.IsOffSupported &&
                    this.featureLuminaireInfoType1.ColorTemperature.Value == this.featureLuminaireInfoType1.ColorTemperature.Off)
                {
                    if (this.IsCorrelatedTemperatureChecked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.ColorTemperature.Value.ToString();
            }

            set
            {
                // Like the other display setters, this ignores the assigned value and only
                // re-raises the notification from the model's current value.
                this.colorTemperatureDisplayValue = this.featureLuminaireInfoType1.ColorTemperature.Value.ToString();
                this.RaisePropertyChanged(() => this.ColorTemperatureDisplayValue);
            }
        }

        /// <summary>
        /// Sets and gets the Distribution type
        /// </summary>
        public int DistributionType
        {
            get
            {
               return this.distributionType;
            }

            set
            {
                this.distributionType = value;
                // Written to the model's DistributionType property. This setter and the four value
                // setters before it refresh the basic-info group box.
                this.featureLuminaireInfoType1.DistributionType.Value = this.distributionType;

                this.RaisePropertyChanged(() => this.DistributionType);
                this.RaisePropertyChanged(() => this.DistributionTypeDisplayValue);
                this.luminaireBasicInfoGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.DistributionType);
                this.RaisePropertyChanged(() => this.LuminaireBasicInfoGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        public string DistributionTypeDisplayValue
        {
            get
            {
                // Empty only when off is supported, Value equals Off and IsDistributionTypeChecked
                // is false; in every other case the number is shown.
                if (this.featureLuminaireInfoType1.DistributionType != null && 
                    this.featureLuminaireInfoType1.DistributionType.IsOffSupported &&
                    this.featureLuminaireInfoType1.DistributionType.Value == this.featureLuminaireInfoType1.DistributionType.Off)
                {
                    if (this.IsDistributionTypeChecked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.DistributionType.Value.ToString();
            }

            set
            {
                this.distributionTypeDisplayValue = this.featureLuminaireInfoType1.DistributionType.Value.ToString();
                this.RaisePropertyChanged(() => this.DistributionTypeDisplayValue);
            }
        }

        /// <summary>
        /// Sets and gets the Input Power Error At Input Power
        /// </summary>
        public int InputPowerError
        {
            get
            {
               return this.inputPowerError;
            }

            set
            {
                this.inputPowerError = value;
                // From here on, the value setters write alert-criteria model properties and
                // recompute alertCriteriaGroupBoxStatus instead of the basic-info box.
                // InputPowerError maps to InputErrorNominal.
                this.featureLuminaireInfoType1.InputErrorNominal.Value = this.inputPowerError;

                this.RaisePropertyChanged(() => this.InputPowerError);
                this.RaisePropertyChanged(() => this.InputPowerErrorDisplayValue);
                // The alert-criteria status is replaced with the state for this property and
                // raised. RefreshUI then recomputes it keyed on InputPowerError.
                this.alertCriteriaGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.InputPowerError);
                this.RaisePropertyChanged(() => this.AlertCriteriaGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
               this.RefreshUI();
            }
        }

        public string InputPowerErrorDisplayValue
        {
            get
            {
                // The blank-for-off rule uses IsInputPowerErrorAtInputPoweChecked, the checkbox
                // paired with InputErrorNominal.
                if (this.featureLuminaireInfoType1.InputErrorNominal != null &&
                    this.featureLuminaireInfoType1.InputErrorNominal.IsOffSupported &&
                    this.featureLuminaireInfoType1.InputErrorNominal.Value == this.featureLuminaireInfoType1.InputErrorNominal.Off)
                {
                    if (this.IsInputPowerErrorAtInputPoweChecked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.InputErrorNominal.Value.ToString();
            }

            set
            {
                this.inputPowerErrorDisplayValue = this.featureLuminaireInfoType1.InputErrorNominal.Value.ToString();
                this.RaisePropertyChanged(() => this.InputPowerErrorDisplayValue);
            }
        }

        /// <summary>
        /// Sets and gets the Input Power At Physical level
        /// </summary>
        public int InputPowerAtPhysicalLevel
        {
            get
            {
               return this.inputPowerAtPhysicalLevel;
            }

            set
            {
                this.inputPowerAtPhysicalLevel = value;
                // The physical-level value is written to the model's InputErrorPhysicalMin
                // property.
                this.featureLuminaireInfoType1.InputErrorPhysicalMin.Value = this.inputPowerAtPhysicalLevel;

                this.RaisePropertyChanged(() => this.InputPowerAtPhysicalLevel);
                // The matching display text is raised too, since its getter reads the model value
                // written above.
                this.RaisePropertyChanged(() => this.InputPowerErrorAtPhysicalMinLevelDisplayValue);
                this.alertCriteriaGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.InputPowerAtPhysicalLevel);
                this.RaisePropertyChanged(() => this.AlertCriteriaGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
               this.RefreshUI();
            }
        }

        public string InputPowerErrorAtPhysicalMinLevelDisplayValue
        {
            get
            {
                // Empty only for a supported off value with
                // IsInputPowerErrorAtPhysicalLevelChecked false; otherwise
                // InputErrorPhysicalMin.Value as text.
                if (this.featureLuminaireInfoType1.InputErrorPhysicalMin != null &&
                    this.featureLuminaireInfoType1.InputErrorPhysicalMin.IsOffSupported &&
                    this.featureLuminaireInfoType1.InputErrorPhysicalMin.Value == this.featureLuminaireInfoType1.InputErrorPhysicalMin.Off)
                {
                    if (this.IsInputPowerErrorAtPhysicalLevelChecked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.InputErrorPhysicalMin.Value.ToString();
            }

            set
            {
                this.inputPowerErrorAtPhysicalMinLevelDisplayValue = this.featureLuminaireInfoType1.InputErrorPhysicalMin.Value.ToString();
                this.RaisePropertyChanged(() => this.InputPowerErrorAtPhysicalMinLevelDisplayValue);
            }
        }

        /// <summary>
        /// Sets and gets the Minimum AC mains voltage
        /// </summary>
        public int MinInputACVoltage
        {
            get
            {
               return this.minInputACVoltage;
            }

            set
            {
                this.minInputACVoltage = value;
                // Written to MinimumACMainsVoltage and followed by the alert-criteria group state
                // update.
                this.featureLuminaireInfoType1.MinimumACMainsVoltage.Value = this.minInputACVoltage;

                this.RaisePropertyChanged(() => this.MinInputACVoltage);
                this.RaisePropertyChanged(() => this.MinInputACVoltageDisplayValue);
                this.alertCriteriaGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.MinInputACVoltage);
                this.RaisePropertyChanged(() => this.AlertCriteriaGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
               this.RefreshUI();
            }
        }

        public string MinInputACVoltageDisplayValue
        {
            get
            {
                // This getter reads MinimumACMainsVoltage without a null test, so it requires that
                // model property to exist. The blank-for-off rule is otherwise the same as above.
                if (this.featureLuminaireInfoType1.MinimumACMainsVoltage.IsOffSupported && 
                    this.featureLuminaireInfoType1.MinimumACMainsVoltage.Value == this.featureLuminaireInfoType1.MinimumACMainsVoltage.Off)
                {
                    if (this.IsMinINputACVolatgeChecked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.MinimumACMainsVoltage.Value.ToString();
            }

            set
            {
                this.minInputACVoltageDisplayValue = this.featureLuminaireInfoType1.MinimumACMainsVoltage.Value.ToString();
                this.RaisePropertyChanged(() => this.MinInputACVoltageDisplayValue);
            }
        }

        /// <summary>
        /// Sets and gets the Maximum AC Mains Voltage
        /// </summary>
        public int MaxInputACVoltage
        {
            get
            {
               return this.maxInputACVoltage;
            }

            set
            {
                this.maxInputACVoltage = value;
                // Written to MaximumACMainsVoltage; no cross-check against the minimum voltage
                // happens in this view model.
                this.featureLuminaireInfoType1.MaximumACMainsVoltage.Value = this.maxInputACVoltage;

                this.RaisePropertyChanged(() => this.MaxInputACVoltage);
                this.RaisePropertyChanged(() => this.MaxInputACVoltageDisplayValue);
                this.alertCriteriaGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.MaxInputACVoltage);
                this.RaisePropertyChanged(() => this.AlertCriteriaGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        public string MaxInputACVoltageDisplayValue
        {
            get
            {
                // Like the minimum-voltage getter, this one requires MaximumACMainsVoltage to be
                // non-null and blanks only a supported off value while IsMaxACVoltageChecked is
                // false.
                if (this.featureLuminaireInfoType1.MaximumACMainsVoltage.IsOffSupported &&
                    this.featureLuminaireInfoType1.MaximumACMainsVoltage.Value == this.featureLuminaireInfoType1.MaximumACMainsVoltage.Off)
                {
                    if (this.IsMaxACVoltageChecked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.MaximumACMainsVoltage.Value.ToString();
            }

            set
            {
                this.maxInputACVoltageDisplayValue = this.featureLuminaireInfoType1.MaximumACMainsVoltage.Value.ToString();
                this.RaisePropertyChanged(() => this.MaxInputACVoltageDisplayValue);
            }
        }

        /// <summary>
        /// Sets and gets the Dali Dim Level At PF 9
        /// </summary>
        public int DaliDimLevelAtPF9
        {
            get
            {
                return this.daliDimLevelAtPFLevelAtPF9;
            }

            set
            {
                this.daliDimLevelAtPFLevelAtPF9 = value;
                // DaliDimLevelAtPF9 maps to the model's DimAtPF9. The PF8 and PF7 setters below
                // follow the same path with DimAtPF8 and DimAtPF7, all updating the alert-criteria
                // box.
                this.featureLuminaireInfoType1.DimAtPF9.Value = this.daliDimLevelAtPFLevelAtPF9;

                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF9);
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF9DisplayValue);
                this.alertCriteriaGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.DaliDimLevelAtPF9);
                this.RaisePropertyChanged(() => this.AlertCriteriaGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
                this.RefreshUI();
            }
        }

        public string DaliDimLevelAtPF9DisplayValue
        {
            get
            {
                // Blank only for a supported off value with the PF9 box unchecked. This getter
                // also requires DimAtPF9 to exist.
                if (this.featureLuminaireInfoType1.DimAtPF9.IsOffSupported && 
                    this.featureLuminaireInfoType1.DimAtPF9.Value == this.featureLuminaireInfoType1.DimAtPF9.Off)
                {
                    if (this.IsDaliDimLevelAtPF9Checked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.DimAtPF9.Value.ToString();
            }

            set
            {
                this.daliDimLevelAtPF9DisplayValue = this.featureLuminaireInfoType1.DimAtPF9.Value.ToString();
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF9DisplayValue);
            }
        }

        /// <summary>
        /// Sets and gets the Dali Dim Level At PF 8
        /// </summary>
        public int DaliDimLevelAtPF8
        {
            get
            {
               return this.daliDimLevelAtPFLevelAtPF8;
            }

            set
            {
                this.daliDimLevelAtPFLevelAtPF8 = value;
                // Written to DimAtPF8, then raised along with its display text and the
                // alert-criteria status.
                this.featureLuminaireInfoType1.DimAtPF8.Value = this.daliDimLevelAtPFLevelAtPF8;

                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF8);
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF8DisplayValue);
                this.alertCriteriaGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.DaliDimLevelAtPF8);
                this.RaisePropertyChanged(() => this.AlertCriteriaGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
               this.RefreshUI();
            }
        }

        public string DaliDimLevelAtPF8DisplayValue
        {
            get
            {
                // Same blank-for-off rule, checked against IsDaliDimLevelAtPF8Checked.
                if (this.featureLuminaireInfoType1.DimAtPF8.IsOffSupported &&
                    this.featureLuminaireInfoType1.DimAtPF8.Value == this.featureLuminaireInfoType1.DimAtPF8.Off)
                {
                    if (this.IsDaliDimLevelAtPF8Checked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.DimAtPF8.Value.ToString();
            }

            set
            {
                this.daliDimLevelAtPF8DisplayValue = this.featureLuminaireInfoType1.DimAtPF8.Value.ToString();
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF8DisplayValue);
            }
        }

        /// <summary>
        /// Sets and gets the Dali Dim Level At PF 7
        /// </summary>
        public int DaliDimLevelAtPF7
        {
            get
            {
               return this.daliDimLevelAtPFLevelAtPF7;
            }

            set
            {
                this.daliDimLevelAtPFLevelAtPF7 = value;
                // Written to DimAtPF7, then raised along with its display text and the
                // alert-criteria status.
                this.featureLuminaireInfoType1.DimAtPF7.Value = this.daliDimLevelAtPFLevelAtPF7;

                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF7);
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF7DisplayValue);
                this.alertCriteriaGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.DaliDimLevelAtPF7);
                this.RaisePropertyChanged(() => this.AlertCriteriaGroupBoxStatus);

                this.RaiseUpdateVendorSpecificContent();
               this.RefreshUI();
            }
        }

        public string DaliDimLevelAtPF7DisplayValue
        {
            get
            {
                // Same blank-for-off rule, checked against IsDaliDimLevelAtPF7Checked.
                if (this.featureLuminaireInfoType1.DimAtPF7.IsOffSupported &&
                    this.featureLuminaireInfoType1.DimAtPF7.Value == this.featureLuminaireInfoType1.DimAtPF7.Off)
                {
                    if (this.IsDaliDimLevelAtPF7Checked == false)
                    {
                        return string.Empty;
                    }
                }

                return this.featureLuminaireInfoType1.DimAtPF7.Value.ToString();
            }

            set
            {
                this.daliDimLevelAtPF7DisplayValue = this.featureLuminaireInfoType1.DimAtPF7.Value.ToString();
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF7DisplayValue);
            }
        }

        public bool IsGTINChecked
        {
            get
            {
                return this.isGTINCheked;
            }

            set
            {
                // Order matters: the flag is stored first because both helpers receive it. GTIN is
                // then set through its full setter (parse, model write, notifications, RefreshUI),
                // and only afterwards is the model value overwritten with the second helper's
                // result, so the model ends with that result rather than the displayed text.
                this.isGTINCheked = value;
                this.GTIN = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.OemGTIN, this.isGTINCheked);
                // The overwrite and the copy to the second model run only when OemGTIN exists.
                if (this.featureLuminaireInfoType1.OemGTIN != null)
                {
                    this.featureLuminaireInfoType1.OemGTIN.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.OemGTIN, this.isGTINCheked);
                    this.featureLuminaireInfo.OemGTIN.Value = this.featureLuminaireInfoType1.OemGTIN.Value;
                }

                // No direct notification for IsGTINChecked is raised here; RefreshUI raises it
                // along with every other bound property.
                RefreshUI();
            }
        }

        public bool IsIdentificationNumChecked
        {
            get
            {
                return this.isIdentificationNumChecked;
            }

            set
            {
                this.isIdentificationNumChecked = value;
                // Same order as IsGTINChecked: the IdentificationNumber setter runs first, then
                // the helper result replaces the model value.
                this.IdentificationNumber = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.OemIdentification, this.isIdentificationNumChecked);
                this.featureLuminaireInfoType1.OemIdentification.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.OemIdentification, this.isIdentificationNumChecked);
                // The helper result is copied to featureLuminaireInfo, so both models agree after
                // the toggle.
                this.featureLuminaireInfo.OemIdentification.Value = this.featureLuminaireInfoType1.OemIdentification.Value;

                this.RaisePropertyChanged(() => this.IsIdentificationNumChecked);
                RefreshUI();
            }
        }

        public bool IsAdditionalInfoChecked
        {
            get
            {
                return this.isAdditionalInfoChecked;
            }

            set
            {
                this.isAdditionalInfoChecked = value;
                // This goes through AdditionalLuminaireInformation so the model and group box
                // update, then overwrites the model value. The text is not mirrored to
                // featureLuminaireInfo.
                this.AdditionalLuminaireInformation = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.AdditionalLuminaireInfo, this.isAdditionalInfoChecked);
                this.featureLuminaireInfoType1.AdditionalLuminaireInfo.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.AdditionalLuminaireInfo, this.isAdditionalInfoChecked);

                this.RaisePropertyChanged(() => this.IsAdditionalInfoChecked);
                RefreshUI();
            }
        }

        public bool IsMaximumNominalInputPowerChecked
        {
            get
            {
                return this.isMaximumNominalInputPowerChecked;
            }

            set
            {
                this.isMaximumNominalInputPowerChecked = value;
                // The first helper chooses the number shown. The NominalInputPower setter writes
                // it to the model and raises the display text, whose getter already sees the new
                // flag stored above. The second helper's result then replaces the model value,
                // after that display notification; RefreshUI does not raise the display text
                // again.
                this.NominalInputPower = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.NominalInputPower, this.isMaximumNominalInputPowerChecked);
                this.featureLuminaireInfoType1.NominalInputPower.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.NominalInputPower, this.isMaximumNominalInputPowerChecked);

                this.RaisePropertyChanged(() => this.IsMaximumNominalInputPowerChecked);
                RefreshUI();
            }
        }

        public bool IsInitialLuminousFluxChecked
        {
            get
            {
                return this.isInitialLuminousFluxChecked;
            }

            set
            {
                this.isInitialLuminousFluxChecked = value;
                // Same two-step pattern for LightOutput: the displayed flux goes through the
                // InitialLuminousFlux setter, then the model value is replaced by the second
                // helper's result.
                this.InitialLuminousFlux = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.LightOutput, this.isInitialLuminousFluxChecked);
                this.featureLuminaireInfoType1.LightOutput.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.LightOutput, this.isInitialLuminousFluxChecked);

                this.RaisePropertyChanged(() => this.IsInitialLuminousFluxChecked);
                RefreshUI();
            }
        }

        public bool IsCorrelatedTemperatureChecked
        {
            get
            {
                return this.isCorrelatedTemperatureChecked;
            }

            set
            {
                this.isCorrelatedTemperatureChecked = value;
                // Same two-step pattern for ColorTemperature, going through
                // CorrelatedColorTemperature so the basic-info box is recomputed.
                this.CorrelatedColorTemperature = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.ColorTemperature, this.isCorrelatedTemperatureChecked);
                this.featureLuminaireInfoType1.ColorTemperature.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.ColorTemperature, this.isCorrelatedTemperatureChecked);

                this.RaisePropertyChanged(() => this.IsCorrelatedTemperatureChecked);
                RefreshUI();
            }
        }

        public bool IsDistributionTypeChecked
        {
            get
            {
                return this.isDistributionTypeChecked;
            }

            set
            {
                this.isDistributionTypeChecked = value;
                // Same two-step pattern for DistributionType; the flag is stored before either
                // helper runs.
                this.DistributionType = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.DistributionType, this.isDistributionTypeChecked);
                this.featureLuminaireInfoType1.DistributionType.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.DistributionType, this.isDistributionTypeChecked);

                this.RaisePropertyChanged(() => this.IsDistributionTypeChecked);
                RefreshUI();
            }
        }

        public bool IsInputPowerErrorAtInputPoweChecked
        {
            get
            {
                return this.isInputPowerErrorAtInputPowerChecked;
            }

            set
            {
                this.isInputPowerErrorAtInputPowerChecked = value;
                // Same two-step pattern for InputErrorNominal, going through InputPowerError so
                // the alert-criteria box is recomputed.
                this.InputPowerError = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.InputErrorNominal, this.isInputPowerErrorAtInputPowerChecked);
                this.featureLuminaireInfoType1.InputErrorNominal.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.InputErrorNominal, this.isInputPowerErrorAtInputPowerChecked);

                this.RaisePropertyChanged(() => this.IsInputPowerErrorAtInputPoweChecked);
                RefreshUI();
            }
        }

        public bool IsInputPowerErrorAtPhysicalLevelChecked
        {
            get
            {
                return this.isInputPowerErrorAtPhysicalLevelChecked;
            }

            set
            {
                this.isInputPowerErrorAtPhysicalLevelChecked = value;
                // Same two-step pattern for InputErrorPhysicalMin, going through
                // InputPowerAtPhysicalLevel.
                this.InputPowerAtPhysicalLevel = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.InputErrorPhysicalMin, this.isInputPowerErrorAtPhysicalLevelChecked);
                this.featureLuminaireInfoType1.InputErrorPhysicalMin.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.InputErrorPhysicalMin, this.isInputPowerErrorAtPhysicalLevelChecked);

                this.RaisePropertyChanged(() => this.IsInputPowerErrorAtPhysicalLevelChecked);
                RefreshUI();
            }
        }

        public bool IsMinINputACVolatgeChecked
        {
            get
            {
                return this.isMinINputACVolatgeChecked;
            }

            set
            {
                this.isMinINputACVolatgeChecked = value;
                // Same two-step pattern for MinimumACMainsVoltage; the helpers get the model
                // property directly and the flag stored just above.
                this.MinInputACVoltage = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.MinimumACMainsVoltage, this.isMinINputACVolatgeChecked);
                this.featureLuminaireInfoType1.MinimumACMainsVoltage.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.MinimumACMainsVoltage, this.isMinINputACVolatgeChecked);

                this.RaisePropertyChanged(() => this.IsMinINputACVolatgeChecked);
                RefreshUI();
            }
        }

        public bool IsMaxACVoltageChecked
        {
            get
            {
                return this.isMaxACVoltageChecked;
            }

            set
            {
                this.isMaxACVoltageChecked = value;
                // Same two-step pattern for MaximumACMainsVoltage.
                this.MaxInputACVoltage = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.MaximumACMainsVoltage, this.isMaxACVoltageChecked);
                this.featureLuminaireInfoType1.MaximumACMainsVoltage.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.MaximumACMainsVoltage, this.isMaxACVoltageChecked);

                this.RaisePropertyChanged(() => this.IsMaxACVoltageChecked);
                RefreshUI();
            }
        }

        public bool IsDaliDimLevelAtPF9Checked
        {
            get
            {
                return this.isDaliDimLevelAtPF9Checked;
            }

            set
            {
                this.isDaliDimLevelAtPF9Checked = value;
                // Same two-step pattern for DimAtPF9, going through DaliDimLevelAtPF9 so the
                // alert-criteria box is recomputed.
                this.DaliDimLevelAtPF9 = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.DimAtPF9, this.isDaliDimLevelAtPF9Checked);
                this.featureLuminaireInfoType1.DimAtPF9.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.DimAtPF9, this.isDaliDimLevelAtPF9Checked);

                this.RaisePropertyChanged(() => this.IsDaliDimLevelAtPF9Checked);
                RefreshUI();
            }
        }

   
        public bool IsDaliDimLevelAtPF8Checked
        {
            get
            {
                return this.isDaliDimLevelAtPF8Checked;
            }

            set
            {
                this.isDaliDimLevelAtPF8Checked = value;
                // Same two-step pattern for DimAtPF8.
                this.DaliDimLevelAtPF8 = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.DimAtPF8, this.isDaliDimLevelAtPF8Checked);
                this.featureLuminaireInfoType1.DimAtPF8.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.DimAtPF8, this.isDaliDimLevelAtPF8Checked);

                this.RaisePropertyChanged(() => this.IsDaliDimLevelAtPF8Checked);
                RefreshUI();
            }
        }

        public bool IsDaliDimLevelAtPF7Checked
        {
            get
            {
                return this.isDaliDimLevelAtPF7Checked;
            }

            set
            {
                this.isDaliDimLevelAtPF7Checked = value;
                // Same two-step pattern for DimAtPF7.
                this.DaliDimLevelAtPF7 = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(this.featureLuminaireInfoType1.DimAtPF7, this.isDaliDimLevelAtPF7Checked);
                this.featureLuminaireInfoType1.DimAtPF7.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(this.featureLuminaireInfoType1.DimAtPF7, this.isDaliDimLevelAtPF7Checked);

                this.RaisePropertyChanged(() => this.IsDaliDimLevelAtPF7Checked);
                RefreshUI();
            }
        }

        public bool IsIndependentOccupancySensorChecked
        {
            get
            {
                return this.isIndependentOccupancySensorChecked;
            }

            set
            {
                this.isIndependentOccupancySensorChecked = value;
                // Stores 1 when checked and 0 when not. BindDataModelToUI treats any non-zero
                // value as checked, so a stored 2 reads as checked but is written back as 1 once
                // the box is toggled off and on.
                this.featureLuminaireInfoType1.LuminaireConfiguration0.Value = this.isIndependentOccupancySensorChecked ? 1 : 0;
                this.RaisePropertyChanged(() => this.IsIndependentOccupancySensorChecked);
                RefreshUI();
            }
        }

        public bool IsLSIDevicePresentChecked
        {
            get
            {
                return this.isLSIDevicePresentChecked;
            }

            set
            {
                this.isLSIDevicePresentChecked = value;
                // Same 1 or 0 mapping onto LuminaireConfiguration1; there is no group-box update
                // for either configuration flag.
                this.featureLuminaireInfoType1.LuminaireConfiguration1.Value = this.isLSIDevicePresentChecked ? 1 : 0;
                this.RaisePropertyChanged(() => this.IsLSIDevicePresentChecked);
                RefreshUI();
            }
        }


        /// <summary>
        /// Gets NominalInputPowerMaximalValue property
        /// </summary>
        public int NominalInputPowerMaximalValue
        {
            get
            {
                // Returns the snapshot taken in BindDataModelToUI, not the model's current
                // MaxValue; the other Maximal and Minimal properties below work the same way.
                return this.nominalInputPowerMaximalValue;
            }
        }

        /// <summary>
        /// Gets NominalInputPowerMinimalValue property
        /// </summary>
        public int NominalInputPowerMinimalValue
        {
            get
            {
                return this.nominalInputPowerMinimalValue;
            }
        }

        /// <summary>
        /// Gets InitialLuminousFluxMaximalValue property
        /// </summary>
        public int InitialLuminousFluxMaximalValue
        {
            get
            {
                return this.initialLuminousFluxMaximalValue;
            }
        }

        /// <summary>
        /// Gets InitialLuminousFluxMinimalValue property
        /// </summary>
        public int InitialLuminousFluxMinimalValue
        {
            get
            {
                return this.initialLuminousFluxMinimalValue;
            }
        }

        /// <summary>
        /// Gets CorrelatedColorTemperatureMaximalValue property
        /// </summary>
        public int CorrelatedColorTemperatureMaximalValue
        {
            get
            {
                return this.correlatedColorTemperatureMaximalValue;
            }
        }

        /// <summary>
        /// Gets CorrelatedColorTemperatureMinimalValue property
        /// </summary>
        public int CorrelatedColorTemperatureMinimalValue
        {
            get
            {
                return this.correlatedColorTemperatureMinimalValue;
            }
        }

        /// <summary>
        /// Gets DistributionTypeMaximalValue property
        /// </summary>
        public int DistributionTypeMaximalValue
        {
            get
            {
                return this.distributionTypeMaximalValue;
            }
        }

        /// <summary>
        /// Gets DistributionTypeMinimalValue property
        /// </summary>
        public int DistributionTypeMinimalValue
        {
            get
            {
                return this.distributionTypeMinimalValue;
            }
        }

        /// <summary>
        /// Gets InputPowerErrorMaximalValue property
        /// </summary>
        public int InputPowerErrorMaximalValue
        {
            get
            {
                return this.inputPowerErrorMaximalValue;
            }
        }

        /// <summary>
        /// Gets InputPowerErrorMinimalValue property
        /// </summary>
        public int InputPowerErrorMinimalValue
        {
            get
            {
                return this.inputPowerErrorMinimalValue;
            }
        }

        /// <summary>
        /// Gets InputPowerAtPhysicalLevelMaximalValue property
        /// </summary>
        public int InputPowerAtPhysicalLevelMaximalValue
        {
            get
            {
                return this.inputPowerAtPhysicalLevelMaximalValue;
            }
        }

        /// <summary>
        /// Gets InputPowerAtPhysicalLevelMinimalValue property
        /// </summary>
        public int InputPowerAtPhysicalLevelMinimalValue
        {
            get
            {
                return this.inputPowerAtPhysicalLevelMinimalValue;
            }
        }

        /// <summary>
        /// Gets MinInputACVoltageMaximalValue property
        /// </summary>
        public int MinInputACVoltageMaximalValue
        {
            get
            {
                return this.minInputACVoltageMaximalValue;
            }
        }

        /// <summary>
        /// Gets MinInputACVoltageMinimalValue property
        /// </summary>
        public int MinInputACVoltageMinimalValue
        {
            get
            {
                return this.minInputACVoltageMinimalValue;
            }
        }

        /// <summary>
        /// Gets MaxInputACVoltageMaximalValue property
        /// </summary>
        public int MaxInputACVoltageMaximalValue
        {
            get
            {
                return this.maxInputACVoltageMaximalValue;
            }
        }

        /// <summary>
        /// Gets MaxInputACVoltageMinimalValue property
        /// </summary>
        public int MaxInputACVoltageMinimalValue
        {
            get
            {
                return this.maxInputACVoltageMinimalValue;
            }
        }

        /// <summary>
        /// Gets DaliDimLevelAtPF9MaximalValue property
        /// </summary>
        public int DaliDimLevelAtPF9MaximalValue
        {
            get
            {
                return this.daliDimLevelAtPF9MaximalValue;
            }
        }

        /// <summary>
        /// Gets DaliDimLevelAtPF9MinimalValue property
        /// </summary>
        public int DaliDimLevelAtPF9MinimalValue
        {
            get
            {
                return this.daliDimLevelAtPF9MinimalValue;
            }
        }

        /// <summary>
        /// Gets DaliDimLevelAtPF8MaximalValue property
        /// </summary>
        public int DaliDimLevelAtPF8MaximalValue
        {
            get
            {
                return this.daliDimLevelAtPF8MaximalValue;
            }
        }

        /// <summary>
        /// Gets DaliDimLevelAtPF8MinimalValue property
        /// </summary>
        public int DaliDimLevelAtPF8MinimalValue
        {
            get
            {
                return this.daliDimLevelAtPF8MinimalValue;
            }
        }

        /// <summary>
        /// Gets DaliDimLevelAtPF7MaximalValue property
        /// </summary>
        public int DaliDimLevelAtPF7MaximalValue
        {
            get
            {
                return this.daliDimLevelAtPF7MaximalValue;
            }
        }

        /// <summary>
        /// Gets DaliDimLevelAtPF7MinimalValue property
        /// </summary>
        public int DaliDimLevelAtPF7MinimalValue
        {
            get
            {
                return this.daliDimLevelAtPF7MinimalValue;
            }
        }

        public long GTINOffValue
        {
            get
            {
                // Snapshot of OemGTIN.Off taken only when OemGTIN existed at bind time; otherwise
                // it keeps the long default.
                return this.gtinOffValue; 
            }
        }

        public ulong IdentificationNumberOffValue
        {
            get
            {
                return this.identificationNumberOffValue;
            }
        }

        public int NominalInputPowerOffValue
        {
            get
            {
                return this.nominalInputPowerOffValue;
            }
        }

        public int InitialLuminousFluxOffValue
        {
            get
            {
                return this.initialLuminousFluxOffValue;
            }
        }

        public int CorrelatedColorTemperatureOffValue
        {
            get
            {
                return this.correlatedColorTemperatureOffValue;
            }
        }

        public int DistributionTypeOffValue
        {
            get
            {
                return this.distributionTypeOffValue;
            }
        }

        public int InputPowerErrorOffValue
        {
            get
            {
                return this.inputPowerErrorOffValue;
            }
        }

        public int InputPowerAtPhysicalLevelOffValue
        {
            get
            {
                return this.inputPowerAtPhysicalLevelOffValue;
            }
        }


        public int MinInputACVoltageOffValue
        {
            get
            {
                return this.minInputACVoltageOffValue;
            }
        }
        public int MaxInputACVoltageOffValue
        {
            get
            {
                return this.maxInputACVoltageOffValue;
            }
        }

        public int DaliDimLevelAtPF9OffValue
        {
            get
            {
                return this.daliDimLevelAtPF9OffValue;
            }
        }

        public int DaliDimLevelAtPF8OffValue
        {
            get
            {
                return this.daliDimLevelAtPF8OffValue;
            }
        }

        public int DaliDimLevelAtPF7OffValue
        {
            get
            {
                return this.daliDimLevelAtPF7OffValue;
            }
        }

        public bool IsGTINOffSupported
        {
            get
            {
                // Bind-time snapshot of OemGTIN.IsOffSupported. BindDataModelToUI does not use it
                // to pick the GTIN checkbox, which comes from
                // GetUICheckBoxOptionValueBasedonDataModelProperty.
                return this.isGTINOffSupported;
            }
        }

        public bool IsIdentificationNumberOffSupported
        {
            get
            {
                // Unlike GTIN, the identification checkbox depends directly on this flag in
                // BindDataModelToUI: without off support it is always bound unchecked.
                return this.isIdentificationNumberOffSupported;
            }
        }

        public bool IsNominalInputPowerOffSupported
        {
            get
            {
                return this.isNominalInputPowerOffSupported;
            }
        }

        public bool IsInitialLuminousFluxOffSupported
        {
            get
            {
                return this.isInitialLuminousFluxOffSupported; 
            }
        }

        public bool IsCorrelatedColorTemperatureOffSupported
        {
            get
            {
                return this.isCorrelatedColorTemperatureOffSupported; 
            }
        }

        public bool IsDistributionTypeOffSupported
        {
            get
            {
                return this.isDistributionTypeOffSupported; 
            }
        }

        public bool IsInputPowerErrorOffSupported
        {
            get
            {
                return this.isInputPowerErrorOffSupported; 
            }
        }

        public bool IsInputPowerAtPhysicalLevelOffSupported
        {
            get
            {
                return this.isInputPowerAtPhysicalLevelOffSupported; 
            }
        }

        public bool IsMinInputACVoltageOffSupported
        {
            get
            {
                return this.isMinInputACVoltageOffSupported; 
            }
        }

        public bool IsMaxInputACVoltageOffSupported
        {
            get
            {
                return this.isMaxInputACVoltageOffSupported; 
            }
        }

        public bool IsDaliDimLevelAtPF9OffSupported
        {
            get
            {
                return this.isDaliDimLevelAtPF9OffSupported; 
            }
        }

        public bool IsDaliDimLevelAtPF8OffSupported
        {
            get
            {
                return this.isDaliDimLevelAtPF8OffSupported;
            }
        }

        public bool IsDaliDimLevelAtPF7OffSupported
        {
            get
            {
               return this.isDaliDimLevelAtPF7OffSupported;
            }

        }
       
        /// <summary>
        /// Gets additionalLuminaireInformationMaxLength property
        /// </summary>
        public int AdditionalLuminaireInformationMaxLength
        {
            get
            {
                // Length is returned only when the model and its AdditionalLuminaireInfo both
                // exist and IsLengthSupported is set; every other case yields 0.
                if (this.featureLuminaireInfoType1 != null && this.featureLuminaireInfoType1.AdditionalLuminaireInfo != null && this.featureLuminaireInfoType1.AdditionalLuminaireInfo.IsLengthSupported)
                {
                    return this.featureLuminaireInfoType1.AdditionalLuminaireInfo.Length;
                }

                return 0;
            }
        }
        #endregion
        /// <summary>
        /// Refreshes the USER interface.
        /// </summary>
        public override void RefreshUI()
        {
            // Skipped entirely without a model, so an unbound instance raises nothing, not even
            // RaiseRefreshMainView. This method only raises notifications and recomputes group
            // states; it calls no setter of this class.
            if (this.featureLuminaireInfoType1 != null)
            {
                // GTIN
                this.RaisePropertyChanged(() => this.GTIN);
                // The GTIN bounds are live model reads, so raising them lets the view pick up
                // limits changed in the model.
                this.RaisePropertyChanged(() => this.GTINMin);
                this.RaisePropertyChanged(() => this.GTINMax);
                this.RaisePropertyChanged(() => this.IsGTINChecked);
                // Identification Number
                this.RaisePropertyChanged(() => this.IdentificationNumber);
                this.RaisePropertyChanged(() => this.IdentificationNumberMin);
                this.RaisePropertyChanged(() => this.IdentificationNumberMax);
                this.RaisePropertyChanged(() => this.IsIdentificationNumChecked);

                // Additional Luminaire Information
                this.RaisePropertyChanged(() => this.AdditionalLuminaireInformation);
                this.RaisePropertyChanged(() => this.IsAdditionalInfoChecked);
                
                // Nominal Input Power
                this.RaisePropertyChanged(() => this.NominalInputPower);
                this.RaisePropertyChanged(() => this.IsMaximumNominalInputPowerChecked);
               
                // Light Output
                this.RaisePropertyChanged(() => this.InitialLuminousFlux);
                this.RaisePropertyChanged(() => this.IsInitialLuminousFluxChecked);
               
                // Color Temperature
                this.RaisePropertyChanged(() => this.CorrelatedColorTemperature);
               this.RaisePropertyChanged(() => this.IsCorrelatedTemperatureChecked);
                
                // Distribution Type
                this.RaisePropertyChanged(() => this.DistributionType);
               this.RaisePropertyChanged(() => this.IsDistributionTypeChecked);
                
                // Input Error Nominal
                this.RaisePropertyChanged(() => this.InputPowerError);
               this.RaisePropertyChanged(() => this.IsInputPowerErrorAtInputPoweChecked);
                
                // Input Error Physical Minimum
                this.RaisePropertyChanged(() => this.InputPowerAtPhysicalLevel);
               this.RaisePropertyChanged(() => this.IsInputPowerErrorAtPhysicalLevelChecked);
                
                // Minimum AC Mains Voltage
                this.RaisePropertyChanged(() => this.MinInputACVoltage);
               this.RaisePropertyChanged(() => this.IsMinINputACVolatgeChecked);
                
                // Maximum AC Mains Voltage
                this.RaisePropertyChanged(() => this.MaxInputACVoltage);
                this.RaisePropertyChanged(() => this.IsMaxACVoltageChecked);
               
                // Tunable White DImming level at PF = 7
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF7);
               this.RaisePropertyChanged(() => this.IsDaliDimLevelAtPF7Checked);
                
                // Tunable White DImming level at PF = 8
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF8);
               this.RaisePropertyChanged(() => this.IsDaliDimLevelAtPF8Checked);
                
                // Tunable White DImming level at PF = 9
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF9);
               this.RaisePropertyChanged(() => this.IsDaliDimLevelAtPF9Checked);

                // LuminaireConfiguration
                this.RaisePropertyChanged(() => this.IsIndependentOccupancySensorChecked); 
               
                // LuminaireConfiguration
                this.RaisePropertyChanged(() => this.IsLSIDevicePresentChecked); 

                // NominalInputPowerMaximalValue
                this.RaisePropertyChanged(() => this.NominalInputPowerMaximalValue);

                // NominalInputPowerMinimalValue
                this.RaisePropertyChanged(() => this.NominalInputPowerMinimalValue);

                // InitialLuminousFluxMaximalValue
                this.RaisePropertyChanged(() => this.InitialLuminousFluxMaximalValue);

                // InitialLuminousFluxMinimalValue
                this.RaisePropertyChanged(() => this.InitialLuminousFluxMinimalValue);

                // CorrelatedColorTemperatureMaximalValue
                this.RaisePropertyChanged(() => this.CorrelatedColorTemperatureMaximalValue);

                // CorrelatedColorTemperatureMinimalValue
                this.RaisePropertyChanged(() => this.CorrelatedColorTemperatureMinimalValue);

                // DistributionTypeMaximalValue
                this.RaisePropertyChanged(() => this.DistributionTypeMaximalValue);

                // DistributionTypeMinimalValue
                this.RaisePropertyChanged(() => this.DistributionTypeMinimalValue);

                // InputPowerErrorMaximalValue
                this.RaisePropertyChanged(() => this.InputPowerErrorMaximalValue);

                // InputPowerErrorMinimalValue
                this.RaisePropertyChanged(() => this.InputPowerErrorMinimalValue);

                // InputPowerAtPhysicalLevelMaximalValue
                this.RaisePropertyChanged(() => this.InputPowerAtPhysicalLevelMaximalValue);

                // InputPowerAtPhysicalLevelMinimalValue
                this.RaisePropertyChanged(() => this.InputPowerAtPhysicalLevelMinimalValue);

                // MinInputACVoltageMaximalValue
                this.RaisePropertyChanged(() => this.MinInputACVoltageMaximalValue);

                // MinInputACVoltageMinimalValue
                this.RaisePropertyChanged(() => this.MinInputACVoltageMinimalValue);

                // MaxInputACVoltageMaximalValue
                this.RaisePropertyChanged(() => this.MaxInputACVoltageMaximalValue);

                // MaxInputACVoltageMinimalValue
                this.RaisePropertyChanged(() => this.MaxInputACVoltageMinimalValue);

                // DaliDimLevelAtPF9MaximalValue
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF9MaximalValue);

                // DaliDimLevelAtPF9MinimalValue
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF9MinimalValue);

                // DaliDimLevelAtPF8MaximalValue
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF8MaximalValue);

                // DaliDimLevelAtPF8MinimalValue
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF8MinimalValue);

                // DaliDimLevelAtPF7MaximalValue
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF7MaximalValue);

                // DaliDimLevelAtPF7MinimalValue
                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF7MinimalValue);


                // Off values and support flags are raised too, though their fields change only
                // when BindDataModelToUI runs. The DisplayValue properties are not in this list;
                // the value setters raise them.
                this.RaisePropertyChanged(() => this.GTINOffValue);


                this.RaisePropertyChanged(() => this.IdentificationNumberOffValue);


                this.RaisePropertyChanged(() => this.NominalInputPowerOffValue);

                this.RaisePropertyChanged(() => this.InitialLuminousFluxOffValue);

                this.RaisePropertyChanged(() => this.CorrelatedColorTemperatureOffValue);

                this.RaisePropertyChanged(() => this.DistributionTypeOffValue);

                this.RaisePropertyChanged(() => this.InputPowerErrorOffValue);

                this.RaisePropertyChanged(() => this.InputPowerAtPhysicalLevelOffValue);

                this.RaisePropertyChanged(() => this.MinInputACVoltageOffValue);

                this.RaisePropertyChanged(() => this.MaxInputACVoltageOffValue);

                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF9OffValue);

                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF8OffValue);

                this.RaisePropertyChanged(() => this.DaliDimLevelAtPF7OffValue);

                this.RaisePropertyChanged(() => this.IsGTINOffSupported);

                this.RaisePropertyChanged(() => this.IsIdentificationNumberOffSupported);

                this.RaisePropertyChanged(() => this.IsNominalInputPowerOffSupported);

                this.RaisePropertyChanged(() => this.IsInitialLuminousFluxOffSupported);

                this.RaisePropertyChanged(() => this.IsCorrelatedColorTemperatureOffSupported);

                this.RaisePropertyChanged(() => this.IsDistributionTypeOffSupported);

                this.RaisePropertyChanged(() => this.IsInputPowerErrorOffSupported);

                this.RaisePropertyChanged(() => this.IsInputPowerAtPhysicalLevelOffSupported);

                this.RaisePropertyChanged(() => this.IsMinInputACVoltageOffSupported);

                this.RaisePropertyChanged(() => this.IsMaxInputACVoltageOffSupported);

                this.RaisePropertyChanged(() => this.IsDaliDimLevelAtPF9OffSupported);

                this.RaisePropertyChanged(() => this.IsDaliDimLevelAtPF8OffSupported);

                this.RaisePropertyChanged(() => this.IsDaliDimLevelAtPF7OffSupported);



                // Both group states are recomputed from fixed keys, GTIN for the basic box and
                // InputPowerError for the alert box, replacing whatever the calling setter stored.
                this.luminaireBasicInfoGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.GTIN);
                this.alertCriteriaGroupBoxStatus = this.featureLuminaireInfoType1.GetGroupState(() => this.InputPowerError);

                this.RaisePropertyChanged(() => this.LuminaireBasicInfoGroupBoxStatus);
                this.RaisePropertyChanged(() => this.AlertCriteriaGroupBoxStatus);

                // The foreground is raised after the group boxes because it also depends on
                // Programming, which the group-box getters test.
                this.RaisePropertyChanged(() => this.LuminareInfoTextForeGround);

                // The main view is told to refresh last, after all properties of this page have
                // been raised.
                this.RaiseRefreshMainView();
            }
        }

        /// <summary>
        /// Initializes the UI in View.
        /// </summary>
        public override void BindDataModelToUI()
        {
            // Fields are written directly, not through the setters, so nothing is written back to
            // the model and no notification fires until the single RefreshUI at the end. Each
            // block runs only when its model property is non-null; a skipped block leaves the
            // fields' earlier values in place.
            if (this.featureLuminaireInfoType1 != null)
            {
                if (this.featureLuminaireInfoType1.OemGTIN != null)
                {
                    this.isGTINCheked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.OemGTIN);
                    this.gtinOffValue = this.featureLuminaireInfoType1.OemGTIN.Off;
                    this.isGTINOffSupported = this.featureLuminaireInfoType1.OemGTIN.IsOffSupported;
                    // The GTIN text is the model value only when the checkbox helper says checked;
                    // otherwise the box starts empty.
                    this.gtin = this.isGTINCheked ? Convert.ToString(this.featureLuminaireInfoType1.OemGTIN.Value) : string.Empty;
                }


                if (this.featureLuminaireInfoType1.OemIdentification != null)
                {
                    this.identificationNumber = this.featureLuminaireInfoType1.OemIdentification.Value.ToString();
                    this.identificationNumberOffValue = this.featureLuminaireInfoType1.OemIdentification.Off;
                    this.isIdentificationNumberOffSupported = this.featureLuminaireInfoType1.OemIdentification.IsOffSupported;
                    // Checked only if off is supported and the value text differs from the Off
                    // text. Example: with Off 7 and Value 7 the box is unchecked and empty; with
                    // Value 123 it is checked and shows "123"; without off support it is always
                    // unchecked and empty.
                    if (this.featureLuminaireInfoType1.OemIdentification.IsOffSupported && this.identificationNumber != this.featureLuminaireInfoType1.OemIdentification.Off.ToString())
                    {
                        this.isIdentificationNumChecked = true;
                    }
                    else
                    {
                        this.isIdentificationNumChecked = false;
                        this.identificationNumber = string.Empty;
                    }
                }


                if (this.featureLuminaireInfoType1.AdditionalLuminaireInfo != null)
                {
                    this.additionalLuminaireInformation = this.featureLuminaireInfoType1.AdditionalLuminaireInfo.Value;
                    // Same rule for the additional text, compared as strings against Off. When
                    // checked, the shown text is the model value passed through
                    // ApplicationConstants.GetInvalidAdditionalLuminaireInfo rather than the raw
                    // value.
                    if (this.featureLuminaireInfoType1.AdditionalLuminaireInfo.IsOffSupported && this.additionalLuminaireInformation != this.featureLuminaireInfoType1.AdditionalLuminaireInfo.Off)
                    {
                        this.isAdditionalInfoChecked = true;
                        this.additionalLuminaireInformation = ApplicationConstants.GetInvalidAdditionalLuminaireInfo(this.featureLuminaireInfoType1.AdditionalLuminaireInfo.Value);
                    }
                    else
                    {
                        this.isAdditionalInfoChecked = false;

                        this.additionalLuminaireInformation = string.Empty;
                    }
                }


                if (this.featureLuminaireInfoType1.NominalInputPower != null)
                {
                    this.nominalInputPower = this.featureLuminaireInfoType1.NominalInputPower.Value;
                    this.nominalInputPowerOffValue = this.featureLuminaireInfoType1.NominalInputPower.Off;
                    this.isNominalInputPowerOffSupported = this.featureLuminaireInfoType1.NominalInputPower.IsOffSupported;
                    this.nominalInputPowerMaximalValue = this.featureLuminaireInfoType1.NominalInputPower.MaxValue;
                    this.nominalInputPowerMinimalValue = this.featureLuminaireInfoType1.NominalInputPower.MinValue;
                    // The numeric blocks copy value, off value, off support and bounds, then ask
                    // the base helper for the checkbox state; the display getters later combine
                    // that state with the model to decide on blank text.
                    this.isMaximumNominalInputPowerChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.NominalInputPower);
                }

                if (this.featureLuminaireInfoType1.LightOutput != null)
                {
                    this.initialLuminousFlux = this.featureLuminaireInfoType1.LightOutput.Value;
                    this.initialLuminousFluxOffValue = this.featureLuminaireInfoType1.LightOutput.Off;
                    this.isInitialLuminousFluxOffSupported = this.featureLuminaireInfoType1.LightOutput.IsOffSupported;
                    this.initialLuminousFluxMaximalValue = this.featureLuminaireInfoType1.LightOutput.MaxValue;
                    this.initialLuminousFluxMinimalValue = this.featureLuminaireInfoType1.LightOutput.MinValue;
                    this.isInitialLuminousFluxChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.LightOutput);
                }

                if (this.featureLuminaireInfoType1.ColorTemperature != null)
                {
                    this.correlatedColorTemperature = this.featureLuminaireInfoType1.ColorTemperature.Value;
                    this.correlatedColorTemperatureOffValue = this.featureLuminaireInfoType1.ColorTemperature.Off;
                    this.isCorrelatedColorTemperatureOffSupported = this.featureLuminaireInfoType1.ColorTemperature.IsOffSupported;
                    this.correlatedColorTemperatureMaximalValue = this.featureLuminaireInfoType1.ColorTemperature.MaxValue;
                    this.correlatedColorTemperatureMinimalValue = this.featureLuminaireInfoType1.ColorTemperature.MinValue;
                    this.isCorrelatedTemperatureChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.ColorTemperature);
                }

                if (this.featureLuminaireInfoType1.DistributionType != null)
                {
                    this.distributionType = this.featureLuminaireInfoType1.DistributionType.Value;
                    this.distributionTypeOffValue = this.featureLuminaireInfoType1.DistributionType.Off;
                    this.isDistributionTypeOffSupported = this.featureLuminaireInfoType1.DistributionType.IsOffSupported;
                    this.distributionTypeMaximalValue = this.featureLuminaireInfoType1.DistributionType.MaxValue;
                    this.distributionTypeMinimalValue = this.featureLuminaireInfoType1.DistributionType.MinValue;
                    this.isDistributionTypeChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.DistributionType);
                }

                if (this.featureLuminaireInfoType1.InputErrorNominal != null)
                {
                    this.inputPowerError = this.featureLuminaireInfoType1.InputErrorNominal.Value;
                    this.inputPowerErrorOffValue = this.featureLuminaireInfoType1.InputErrorNominal.Off;
                    this.isInputPowerErrorOffSupported = this.featureLuminaireInfoType1.InputErrorNominal.IsOffSupported;
                    this.inputPowerErrorMaximalValue = this.featureLuminaireInfoType1.InputErrorNominal.MaxValue;
                    this.inputPowerErrorMinimalValue = this.featureLuminaireInfoType1.InputErrorNominal.MinValue;
                    this.isInputPowerErrorAtInputPowerChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.InputErrorNominal);
                }

                if (this.featureLuminaireInfoType1.InputErrorPhysicalMin != null)
                {
                    this.inputPowerAtPhysicalLevel = this.featureLuminaireInfoType1.InputErrorPhysicalMin.Value;
                    this.inputPowerAtPhysicalLevelOffValue = this.featureLuminaireInfoType1.InputErrorPhysicalMin.Off;
                    this.isInputPowerAtPhysicalLevelOffSupported = this.featureLuminaireInfoType1.InputErrorPhysicalMin.IsOffSupported;
                    this.inputPowerAtPhysicalLevelMaximalValue = this.featureLuminaireInfoType1.InputErrorPhysicalMin.MaxValue;
                    this.inputPowerAtPhysicalLevelMinimalValue = this.featureLuminaireInfoType1.InputErrorPhysicalMin.MinValue;
                    this.isInputPowerErrorAtPhysicalLevelChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.InputErrorPhysicalMin);
                }

                if (this.featureLuminaireInfoType1.MinimumACMainsVoltage != null)
                {
                    this.minInputACVoltage = this.featureLuminaireInfoType1.MinimumACMainsVoltage.Value;
                    this.minInputACVoltageOffValue = this.featureLuminaireInfoType1.MinimumACMainsVoltage.Off;
                    this.isMinInputACVoltageOffSupported = this.featureLuminaireInfoType1.MinimumACMainsVoltage.IsOffSupported;
                    this.minInputACVoltageMaximalValue = this.featureLuminaireInfoType1.MinimumACMainsVoltage.MaxValue;
                    this.minInputACVoltageMinimalValue = this.featureLuminaireInfoType1.MinimumACMainsVoltage.MinValue;
                    this.isMinINputACVolatgeChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.MinimumACMainsVoltage);
                }

                if (this.featureLuminaireInfoType1.MaximumACMainsVoltage != null)
                {
                    this.maxInputACVoltage = this.featureLuminaireInfoType1.MaximumACMainsVoltage.Value;
                    this.maxInputACVoltageOffValue = this.featureLuminaireInfoType1.MaximumACMainsVoltage.Off;
                    this.isMaxInputACVoltageOffSupported = this.featureLuminaireInfoType1.MaximumACMainsVoltage.IsOffSupported;
                    this.maxInputACVoltageMaximalValue = this.featureLuminaireInfoType1.MaximumACMainsVoltage.MaxValue;
                    this.maxInputACVoltageMinimalValue = this.featureLuminaireInfoType1.MaximumACMainsVoltage.MinValue;
                    this.isMaxACVoltageChecked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.MaximumACMainsVoltage);
                }


                if (this.featureLuminaireInfoType1.DimAtPF7 != null)
                {
                    this.daliDimLevelAtPFLevelAtPF7 = this.featureLuminaireInfoType1.DimAtPF7.Value;
                    this.daliDimLevelAtPF7OffValue = this.featureLuminaireInfoType1.DimAtPF7.Off;
                    this.isDaliDimLevelAtPF7OffSupported = this.featureLuminaireInfoType1.DimAtPF7.IsOffSupported;
                    this.daliDimLevelAtPF7MaximalValue = this.featureLuminaireInfoType1.DimAtPF7.MaxValue;
                    this.daliDimLevelAtPF7MinimalValue = this.featureLuminaireInfoType1.DimAtPF7.MinValue;
                    this.isDaliDimLevelAtPF7Checked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.DimAtPF7);
                }

                if (this.featureLuminaireInfoType1.DimAtPF8 != null)
                {
                    this.daliDimLevelAtPFLevelAtPF8 = this.featureLuminaireInfoType1.DimAtPF8.Value;
                    this.daliDimLevelAtPF8OffValue = this.featureLuminaireInfoType1.DimAtPF8.Off;
                    this.isDaliDimLevelAtPF8OffSupported = this.featureLuminaireInfoType1.DimAtPF8.IsOffSupported;
                    this.daliDimLevelAtPF8MaximalValue = this.featureLuminaireInfoType1.DimAtPF8.MaxValue;
                    this.daliDimLevelAtPF8MinimalValue = this.featureLuminaireInfoType1.DimAtPF8.MinValue;
                    this.isDaliDimLevelAtPF8Checked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.DimAtPF8);
                }

                if (this.featureLuminaireInfoType1.DimAtPF9 != null)
                {
                    this.daliDimLevelAtPFLevelAtPF9 = this.featureLuminaireInfoType1.DimAtPF9.Value;
                    this.daliDimLevelAtPF9OffValue = this.featureLuminaireInfoType1.DimAtPF9.Off;
                    this.isDaliDimLevelAtPF9OffSupported = this.featureLuminaireInfoType1.DimAtPF9.IsOffSupported;
                    this.daliDimLevelAtPF9MaximalValue = this.featureLuminaireInfoType1.DimAtPF9.MaxValue;
                    this.daliDimLevelAtPF9MinimalValue = this.featureLuminaireInfoType1.DimAtPF9.MinValue;
                    this.isDaliDimLevelAtPF9Checked = this.GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType1.DimAtPF9);
                }

                if (this.featureLuminaireInfoType1.LuminaireConfiguration0 != null)
                {
                    // Any non-zero configuration value binds as checked; only 0 binds as
                    // unchecked.
                    this.isIndependentOccupancySensorChecked = this.featureLuminaireInfoType1.LuminaireConfiguration0.Value == 0 ? false : true;
                }

                if (this.featureLuminaireInfoType1.LuminaireConfiguration1 != null)
                {
                    this.isLSIDevicePresentChecked = this.featureLuminaireInfoType1.LuminaireConfiguration1.Value == 0 ? false : true;
                }
                // One RefreshUI publishes all fields set above and recomputes both group states.
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Determines whether this instance [can show reset warning].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can show reset warning]; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanShowResetWarning()
        {
            // False when there is no model; otherwise the model's CanResetToDefault decides.
            return this.featureLuminaireInfoType1 != null && this.featureLuminaireInfoType1.CanResetToDefault();
        }

        /// <summary>
        /// Gets the latest.
        /// </summary>
        public override void GetLatest()
        {
            // Only re-raises notifications from the current backing fields; it does not re-read
            // them from the model, which only BindDataModelToUI does.
            this.RefreshUI();
        }

        /// <summary>
        /// Gets the state of the feature.
        /// </summary>
        /// <returns>
        /// An enumeration that represents feature state.
        /// </returns>
        public override AlertStatus GetFeatureState()
        {
            // Starts at None, which is also the result when there is no model or it is not in
            // programming mode.
            AlertStatus featureAlertStatus = AlertStatus.None;
            List<string> properties = new List<string>()
                                          {
                                              "GTIN",
                                              "IdentificationNumber",
                                              "AdditionalLuminaireInformation",
                                              "NominalInputPower",
                                              "CorrelatedColorTemperature",
                                              "DistrubutionType",
                                              "InputPowerError",
                                              "InputPowerAtPhysicalLevel",
                                              "MinInputACVoltage",
                                              "MaxInputACVoltage",
                                              "DaliDimLevelAtPF7",
                                              "DaliDimLevelAtPF8",
                                              "DaliDimLevelAtPF9"
                                          };
            if (this.featureLuminaireInfoType1 != null)
            {
                // The names above are handed to the model's GetGroupStateList, which yields one
                // status per group; ToList materializes them before the programming check.
                var grpAlarmStatusLst = this.featureLuminaireInfoType1.GetGroupStateList(properties).ToList();

                if (this.featureLuminaireInfoType1.Programming)
                {
                    foreach (var grpStatus in grpAlarmStatusLst)
                    {
                        // Keeps the highest AlertStatus by enum value. Example: if the list holds
                        // None and one higher status, the higher one is returned; an empty list
                        // leaves None.
                        if (grpStatus.AlertStatus > featureAlertStatus)
                        {
                            featureAlertStatus = grpStatus.AlertStatus;
                        }
                    }
                }
                else
                {
                    // Outside programming mode the alerts are suppressed, matching the group-box
                    // getters that clear their status.
                    featureAlertStatus = AlertStatus.None;
                }
            }

            return featureAlertStatus;
        }

        /// <summary>
        /// Reset to default value in Vm and Model
        /// </summary>
        /// <returns>boolean to indicate the save is success or not</returns>
        public override bool ResettoDefaultValue()
        {
            // Without a model nothing can be reset, so false is returned.
            if (this.featureLuminaireInfoType1 == null)
            {
                return false;
            }

            // Fields are rebound only when the model reports a successful reset, which also
            // refreshes the snapshot bounds and off values.
            if (this.featureLuminaireInfoType1.ResetDefault())
            {
                this.BindDataModelToUI();
            }

            // True is returned whenever a model exists, even when ResetDefault returned false and
            // nothing was rebound.
            return true;
        }

        /// <summary>
        /// busy status notify changed event
        /// </summary>
        /// <param name="sender">object instance</param>
        /// <param name="e">FeatureEventArgs instance</param>
        public override void BusyStatus_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // The sender must be a boxed bool; any other object makes the cast throw
            // InvalidCastException.
            this.IsEnabled = (bool)sender;
            this.RaisePropertyChanged(() => this.IsEnabled);
            // The foreground is raised with IsEnabled because its getter turns Gray whenever
            // IsEnabled is false.
            this.RaisePropertyChanged(() => this.LuminareInfoTextForeGround);
        }

    }
}
