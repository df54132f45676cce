/*
 * Edits the type-0 luminaire information: a GTIN, an identification number and a free-text field,
 * each paired with a checkbox that switches it between a real value and its off value.
 * BindDataModelToUI reads the model into the text fields and derives the checkbox states from
 * whether each value equals its off value. It then calls RefreshUI, which re-raises every
 * notification, recomputes the cached group box status and asks the main view to refresh. The GTIN
 * and identification setters accept text, parse it and range-check it, and write accepted numbers
 * to both the type-0 model and the parent FeatureLuminaireInfo. GetFeatureState reduces the
 * per-property group states to the highest AlertStatus.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public class LuminaireInfoType00VM : LuminiaireInfoTypeBaseVM
    {
        //Local members 
        private FeatureLuminaireInfoType00 featureLuminaireInfoType0 = null;

        /// <summary>
        /// Keeps whatever the user typed, including non-numeric or out-of-range text; the model
        /// changes only when the text parses within range.
        /// </summary>
        private String gtin;
        private bool isGTINCheked;
        private Int64 gtinOffValue;
        private bool isGTINOffSupported;

        private String identificationNumber;
        private bool isIdentificationNumChecked;
        private ulong identificationNumberOffValue;
        private bool isIdentificationNumberOffSupported;

        private String additionalLuminaireInformation;
        private bool isAdditionalInfoChecked;

        /// <summary>
        /// Cached group state shown in the UI; it is replaced in the setters and RefreshUI, and its
        /// getter blanks the alert and tooltip when not programming.
        /// </summary>
        CustomGroupBoxDM luminaireGeneralGroupBoxStatus = new CustomGroupBoxDM();
        /// <summary>
        /// Parent model that receives the GTIN and identification values alongside the type-0
        /// model; the additional information text is not copied here.
        /// </summary>
        private FeatureLuminaireInfo featureLuminaireInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="LuminaireInfoType00VM"/> class.
        /// </summary>
        /// <param name="featureLuminaireInfoType0">The feature luminaire information type0.</param>
        public LuminaireInfoType00VM(FeatureLuminaireInfo featureLuminaireInfo, FeatureLuminaireInfoType00 featureLuminaireInfoType0)
        {
            // With a null type-0 model the parent is not stored either and no binding happens.
            if (featureLuminaireInfoType0 != null)
            {
                this.featureLuminaireInfo = featureLuminaireInfo;
                //Save the reference 
                this.featureLuminaireInfoType0 = featureLuminaireInfoType0;
                BindDataModelToUI();
            }
        }

        #region Public members
        /// <summary>
        /// Gets or sets the gtin.
        /// </summary>
        /// <value>The gtin.</value>
        public String GTIN
        {
            get { return gtin; }
            set
            {
                gtin = value;

                Int64 tempgtin;
                //Store the values only if its within range
                if (Int64.TryParse(value, out tempgtin) && tempgtin >= this.GTINMin && tempgtin <= this.GTINMax)
                {
                    featureLuminaireInfoType0.OemGTIN.Value = tempgtin;
                    featureLuminaireInfo.OemGTIN.Value = tempgtin;
                }

                RaisePropertyChanged(() => GTIN);

                // Computed after the model write, so the group state reflects the accepted value,
                // or the old one if the input was rejected.
                luminaireGeneralGroupBoxStatus = featureLuminaireInfoType0.GetGroupState(() => GTIN);
                RaisePropertyChanged(() => LuminaireGeneralGroupBoxStatus);
                RaiseUpdateVendorSpecificContent();
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets the gtin min value.
        /// </summary>
        public Int64 GTINMin
        {
            get { return featureLuminaireInfoType0.OemGTIN.MinValue; }
        }

        /// <summary>
        /// Gets the gtin max value.
        /// </summary>
        public Int64 GTINMax
        {
            get { return featureLuminaireInfoType0.OemGTIN.MaxValue; }
        }


        /// <summary>
        /// Gets or sets the gtin checked state.
        /// </summary>
        /// <value>The gtin checked state.</value>
        public bool IsGTINChecked
        {
            get { return isGTINCheked; }
            set
            {
                isGTINCheked = value;
                // Assigning through the GTIN setter parses the display text and may write the
                // model. The next lines then overwrite the model with the value chosen for the
                // checked state, so the checkbox decides the final model value.
                this.GTIN = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(featureLuminaireInfoType0.OemGTIN, isGTINCheked);
                // Only the type-0 GTIN is null-checked; the parent's OemGTIN is assumed present
                // whenever it is.
                if (featureLuminaireInfoType0.OemGTIN != null)
                {
                    featureLuminaireInfoType0.OemGTIN.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(featureLuminaireInfoType0.OemGTIN, isGTINCheked);
                    featureLuminaireInfo.OemGTIN.Value = featureLuminaireInfoType0.OemGTIN.Value;
                }

                RefreshUI();
            }
        }

        /// <summary>
        /// Gets the gtin off value.
        /// </summary>
        public Int64 GTINOffValue
        {
            get { return gtinOffValue; }
        }

        /// <summary>
        /// Gets a value indicating whether is gtin off supported.
        /// </summary>
        public bool IsGTINOffSupported
        {
            get { return isGTINOffSupported; }
        }


        /// <summary>
        /// Gets or sets the Identification Number
        /// </summary>
        /// <value>The Identification Number</value>
        public String IdentificationNumber
        {
            get { return identificationNumber; }
            set
            {
                identificationNumber = value;

                ulong tempidentificationNumber;
                //Store the values only if its within range
                if (ulong.TryParse(value, out tempidentificationNumber) && tempidentificationNumber >= this.IdentificationNumberMin && tempidentificationNumber <= this.IdentificationNumberMax)
                {
                    featureLuminaireInfoType0.OemIdentification.Value = tempidentificationNumber;
                    featureLuminaireInfo.OemIdentification.Value = featureLuminaireInfoType0.OemIdentification.Value;
                }

                RaisePropertyChanged(() => IdentificationNumber);

                luminaireGeneralGroupBoxStatus = featureLuminaireInfoType0.GetGroupState(() => IdentificationNumber);
                RaisePropertyChanged(() => LuminaireGeneralGroupBoxStatus);

                RaiseUpdateVendorSpecificContent();
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets the Identification Number min value.
        /// </summary>
        public ulong IdentificationNumberMin
        {
            get { return featureLuminaireInfoType0.OemIdentification.MinValue; }
        }

        /// <summary>
        /// Gets the Identification Number max value.
        /// </summary>
        public ulong IdentificationNumberMax
        {
            get { return featureLuminaireInfoType0.OemIdentification.MaxValue; }
        }


        /// <summary>
        /// Gets or sets the Identification Number checked state.
        /// </summary>
        /// <value>The Identification Number checked state.</value>
        public bool IsIdentificationNumChecked
        {
            get { return isIdentificationNumChecked; }
            set
            {
                isIdentificationNumChecked = value;
                // Same order as IsGTINChecked, but with no null check: OemIdentification must
                // exist on both models.
                this.IdentificationNumber = GetValueToBeDisplayedInUIBasedOnIsEnabledOption(featureLuminaireInfoType0.OemIdentification, isIdentificationNumChecked);
                featureLuminaireInfoType0.OemIdentification.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(featureLuminaireInfoType0.OemIdentification, isIdentificationNumChecked);
                featureLuminaireInfo.OemIdentification.Value = featureLuminaireInfoType0.OemIdentification.Value;

                RaisePropertyChanged(() => IsIdentificationNumChecked);
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets the Identification Number off value.
        /// </summary>
        public ulong IdentificationNumberOffValue
        {
            get { return identificationNumberOffValue; }
        }

        /// <summary>
        /// Gets a value indicating whether is Identification Number off supported.
        /// </summary>
        public bool IsIdentificationNumberOffSupported
        {
            get { return isIdentificationNumberOffSupported; }
        }
        /// <summary>
        /// Gets or sets the AdditionalLuminaireInformation.
        /// </summary>
        /// <value>The AdditionalLuminaireInformation.</value>
        public String AdditionalLuminaireInformation
        {
            get { return additionalLuminaireInformation; }
            set
            {
                additionalLuminaireInformation = value;
                featureLuminaireInfoType0.AdditionalLuminaireInfo.Value = value;
                RaisePropertyChanged(() => AdditionalLuminaireInformation);
                RefreshUI();
                //Raise an event to update Vendor Specific tab content
                RaiseUpdateVendorSpecificContent();
            }
        }

        /// <summary>
        /// Gets Luminaire GenericGroupBox status.
        /// </summary>
        public CustomGroupBoxDM LuminaireGeneralGroupBoxStatus
        {
            get
            {
                // Mutates the shared cached object, so a status computed while programming was on
                // is wiped as soon as it is read with programming off.
                if (featureLuminaireInfoType0 == null || featureLuminaireInfoType0.Programming == false)
                {
                    luminaireGeneralGroupBoxStatus.AlertStatus = AlertStatus.None;
                    luminaireGeneralGroupBoxStatus.Tooltip = string.Empty;
                }

                return luminaireGeneralGroupBoxStatus;
            }
        }

        /// <summary>
        /// Gets or sets the additional information checked state.
        /// </summary>
        /// <value>The additional information checked state.</value>
        public bool IsAdditionalInfoChecked
        {
            get { return isAdditionalInfoChecked; }
            set
            {
                isAdditionalInfoChecked = value;
                // Sets the field rather than the property, so the setter's model write and
                // notifications are skipped. GetInvalidCharacters filters only the displayed text,
                // while the next line writes the unfiltered checked-state value to the type-0
                // model.
                this.additionalLuminaireInformation = Common.ApplicationConstants.GetInvalidCharacters(GetValueToBeDisplayedInUIBasedOnIsEnabledOption(featureLuminaireInfoType0.AdditionalLuminaireInfo, isAdditionalInfoChecked));
                featureLuminaireInfoType0.AdditionalLuminaireInfo.Value = GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(featureLuminaireInfoType0.AdditionalLuminaireInfo, isAdditionalInfoChecked);

                RaisePropertyChanged(() => IsAdditionalInfoChecked);
                RaisePropertyChanged(() => AdditionalLuminaireInformation);
                RefreshUI();
                RaiseUpdateVendorSpecificContent();
            }
        }
        /// <summary>
        /// updates the text box foregound color based on the check box status
        /// </summary>
        public PropertyStates LuminareInfoTextForeGround
        {
            get
            {
                // With a null model only IsEnabled matters; with a model, turning off programming
                // alone grays the text.
                if (((featureLuminaireInfoType0 != null) && !featureLuminaireInfoType0.Programming) || IsEnabled == false)
                    return PropertyStates.Gray;
                else
                    return PropertyStates.Black;
            }
        }

        /// <summary>
        /// return LuminareInfo Additional Info Max Length
        /// </summary>
        public int AdditionalLuminaireInformationMaxLength
        {
            get
            {
                // Returns 0 when there is no model, no field, or the field has no length limit.
                if (featureLuminaireInfoType0 != null && featureLuminaireInfoType0.AdditionalLuminaireInfo != null && featureLuminaireInfoType0.AdditionalLuminaireInfo.IsLengthSupported == true)
                    return featureLuminaireInfoType0.AdditionalLuminaireInfo.Length;
                else
                    return 0;

            }
        }
        #endregion

        public override bool ResettoDefaultValue()
        {
            if (featureLuminaireInfoType0 == null)
            {
                return false;
            }
            else
            {
                // Passes through the model's own reset result; false only when there is no model.
                return featureLuminaireInfoType0.ResetDefault();
            }
        }

        public override AlertStatus GetFeatureState()
        {
            AlertStatus groupBoxStatus = AlertStatus.None;

            // These strings must match the property names the model uses for its group states, the
            // same names the setters pass as lambdas.
            List<String> propertyNameList = new List<String>();
            propertyNameList.Add("GTIN");
            propertyNameList.Add("IdentificationNumber");
            propertyNameList.Add("AdditionalLuminaireInformation");

            if (featureLuminaireInfoType0 != null)
            {
                // The list is built even when not programming, but it is used only in the
                // programming branch below.
                List<CustomGroupBoxDM> customGroupBoxDMList = featureLuminaireInfoType0.GetGroupStateList(propertyNameList).ToList();
                if ((featureLuminaireInfoType0 != null) && featureLuminaireInfoType0.Programming)
                {
                    foreach (CustomGroupBoxDM customGroupBox in customGroupBoxDMList)
                    {
                        // Keeps the greatest AlertStatus by enum order, so one high-severity entry
                        // outweighs any number of lower ones.
                        if (customGroupBox.AlertStatus > groupBoxStatus)
                            groupBoxStatus = customGroupBox.AlertStatus;
                    }
                }
                else
                    groupBoxStatus = AlertStatus.None;
            }

            return groupBoxStatus;
        }

        public override void RefreshUI()
        {
            //Refresh all the UI elements
            RaisePropertyChanged(() => GTIN);
            RaisePropertyChanged(() => GTINMin);
            RaisePropertyChanged(() => GTINMax);
            RaisePropertyChanged(() => IsGTINChecked);
            RaisePropertyChanged(() => GTINOffValue);
            RaisePropertyChanged(() => IsGTINOffSupported);

            RaisePropertyChanged(() => IsAdditionalInfoChecked);

            RaisePropertyChanged(() => AdditionalLuminaireInformation);
            RaisePropertyChanged(() => LuminareInfoTextForeGround);

            // The second assignment replaces the first, so the cached status ends as the
            // additional-information group state.
            this.luminaireGeneralGroupBoxStatus = featureLuminaireInfoType0.GetGroupState(() => GTIN);
            this.luminaireGeneralGroupBoxStatus = featureLuminaireInfoType0.GetGroupState(() => AdditionalLuminaireInformation);
            RaisePropertyChanged(() => LuminaireGeneralGroupBoxStatus);

            // Its return value is not used here; the call only evaluates the group states.
            this.GetFeatureState();

            this.RaiseRefreshMainView();
        }

        public override void GetLatest()
        {
            RefreshUI();
        }

        public override bool CanShowResetWarning()
        {
            // Assumes a non-null type-0 model, unlike ResettoDefaultValue.
            return featureLuminaireInfoType0.CanResetToDefault();
        }

        public override void BindDataModelToUI()
        {
            if (featureLuminaireInfoType0 != null)
            {
                if (featureLuminaireInfoType0.OemGTIN != null)
                {
                    // Assigns fields rather than properties so binding does not write back to the
                    // models or trigger the setters' refresh chain.
                    this.isGTINCheked = GetUICheckBoxOptionValueBasedonDataModelProperty(featureLuminaireInfoType0.OemGTIN);
                    this.gtinOffValue = featureLuminaireInfoType0.OemGTIN.Off;
                    this.isGTINOffSupported = featureLuminaireInfoType0.OemGTIN.IsOffSupported;
                    // An unchecked GTIN shows empty text rather than the stored off value.
                    this.gtin = isGTINCheked == true ? Convert.ToString(featureLuminaireInfoType0.OemGTIN.Value) : string.Empty;
                }

                if (featureLuminaireInfoType0.OemIdentification != null)
                {
                    this.identificationNumber = featureLuminaireInfoType0.OemIdentification.Value.ToString();
                    this.identificationNumberOffValue = featureLuminaireInfoType0.OemIdentification.Off;
                    this.isIdentificationNumberOffSupported = featureLuminaireInfoType0.OemIdentification.IsOffSupported;

                    if (featureLuminaireInfoType0.OemIdentification.IsOffSupported == true)
                    {
                        // Compares as strings. Example: with Off 0 and a stored value 0, the
                        // checkbox is unchecked and the text cleared; with a value of 5 it is
                        // checked and shows "5".
                        if (this.identificationNumber != featureLuminaireInfoType0.OemIdentification.Off.ToString())
                            this.isIdentificationNumChecked = true;
                        else
                        {
                            this.isIdentificationNumChecked = false;
                            this.identificationNumber = string.Empty;
                        }
                    }
                    else
                    {
                        // Without off support the identification is always shown unchecked and
                        // empty, whatever the stored value.
                        this.isIdentificationNumChecked = false;
                        this.identificationNumber = string.Empty;
                    }



                }

                if (featureLuminaireInfoType0.AdditionalLuminaireInfo != null)
                {
                    this.additionalLuminaireInformation = featureLuminaireInfoType0.AdditionalLuminaireInfo.Value;
                    // Checked only when off is supported and the stored text differs from the off
                    // text; the shown text is then filtered through GetInvalidCharacters.
                    if (featureLuminaireInfoType0.AdditionalLuminaireInfo.IsOffSupported && this.additionalLuminaireInformation != featureLuminaireInfoType0.AdditionalLuminaireInfo.Off)
                    {
                        this.isAdditionalInfoChecked = true;
                        this.additionalLuminaireInformation = Common.ApplicationConstants.GetInvalidCharacters(featureLuminaireInfoType0.AdditionalLuminaireInfo.Value);
                    }
                    else
                    {
                        this.isAdditionalInfoChecked = false;
                        this.additionalLuminaireInformation = string.Empty;
                    }
                }

                //Raise event to update the UI 
                RefreshUI();
            }
        }


        public override void BusyStatus_NotifyChanged(Object sender, FeatureEventArgs e)
        {
            // The sender must be a boxed bool; any other object makes this cast throw
            // InvalidCastException.
            this.IsEnabled = (bool)sender;
            RaisePropertyChanged(() => IsEnabled);
            RaisePropertyChanged(() => LuminareInfoTextForeGround);
        }
    }
}
