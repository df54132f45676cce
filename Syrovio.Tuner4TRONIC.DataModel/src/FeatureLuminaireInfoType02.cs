/*
 * Holds the luminaire information settings as nullable property objects, turns them into a
 * localized feature summary, and reports a validation state for the two group boxes that show
 * them. ToSummary builds up to three groups (content format, general, parameters). It sends each
 * int or string property through a DisplayParameterDetailsInSummary overload. That overload prints
 * either the value with its unit, or an active/not-active text when the value equals its Off
 * marker. GetGroupState maps a property name to one of two group boxes kept as fields and
 * revalidates that box in place. Repeated calls therefore return the same instances with updated
 * AlertStatus and Tooltip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Both group box fields are created once per instance and only mutated by validation, never
    /// replaced, so a caller that kept a box returned earlier sees later state changes.
    /// </summary>
    public class FeatureLuminaireInfoType02 : FeatureLuminareInfoTypeBase
    {
        /// <summary>
        /// Holds the General module which has Feature Luminaire Info Type02 and the positioning of its corresponding controls
        /// </summary>
        private CustomGroupBoxDM customGrpLuminaireGeneral = new CustomGroupBoxDM();

        /// <summary>
        /// Holds the parameter module which has Feature Luminaire Info Type02 and the positioning of its corresponding controls
        /// </summary>
        private CustomGroupBoxDM customGrpParameter = new CustomGroupBoxDM();

        /// <summary>
        /// Sets nothing, so every property starts as null. Each consumer in this class null-checks
        /// a property before reading Value, Off, MinValue or MaxValue, so an unset property is left
        /// out of the summary and counts as valid.
        /// </summary>
        public FeatureLuminaireInfoType02()
        {
        }

        /// <summary>
        /// Oem GTIN
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<long> OemGTIN
        {
            // Checked in the general group validation against MinValue and MaxValue unless the
            // value equals Off; in the summary it is printed with no unit.
            get;
            set;
        }

        /// <summary>
        /// Oem Identification
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<ulong> OemIdentification
        {
            get;
            set;
        }

        /// <summary>
        /// Max Input Power
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> MaxInputPower
        {
            get;
            set;
        }

        /// <summary>
        /// Initial Luminious Flux
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> InitialLuminiousFlux
        {
            get;
            set;
        }

        /// <summary>
        /// Correlated Color Temp
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CorrelatedColorTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Color Rendering Index
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ColorRenderingIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Expected Light Source Life Time
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ExpectedLightSourceLifeTime
        {
            get;
            set;
        }

        /// <summary>
        /// Expected Ballast Life Time
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ExpectedBallastLifeTime
        {
            get;
            set;
        }

        /// <summary>
        /// Max Light Source Switching Dimming
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> MaxLightSourceSwitchingDimming
        {
            get;
            set;
        }

        /// <summary>
        /// Input Power Error
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> InputPowerError
        {
            get;
            set;
        }

        /// <summary>
        /// Min Input AC Voltage
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> MinInputACVoltage
        {
            get;
            set;
        }

        /// <summary>
        /// Max Input AC Voltage
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> MaxInputACVoltage
        {
            get;
            set;
        }

        /// <summary>
        /// Additional Luminaire Info
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<string> AdditionalLuminaireInfo
        {
            // A value longer than 25 characters that does not equal Off marks the general group as
            // an error. Its summary text has braces doubled before formatting.
            get;
            set;
        }

        /// <summary>
        /// Max Allowed Driver Temp
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> MaxAllowedDriverTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Optional Byte
        /// </summary>
        [Resetable(true)]
        public PropertyBase<int> Optional
        {
            get;
            set;
        }

        /// <summary>
        /// Converts the Luminaire Information Feature to a Feature Summary
        /// </summary>
        public override FeatureSummary ToSummary()
        {
            // The summary header comes from the IDS_LuminaireInfo resource and carries this
            // feature's display, programming and UI flags.
            FeatureSummary featureSummary = new FeatureSummary(
                LanguageHandler.GetValue("IDS_LuminaireInfo"),
                this.DisplayInSummary,
                this.Programming,
                this.IsFeatureDisplayedInUI);

            // The content format group is added only when ContentFormatVersion is set.
            if (this.ContentFormatVersion != null)
            {
                FeatureSummaryGroup contentFormatSummaryGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_ContentFormatID"));
                contentFormatSummaryGroup.Properties = new List<FeatureSummaryProperty>();
                // The value is shown as text with a prefix, e.g. a value of 2 is shown as "Type
                // 2", and the default is shown the same way.
                contentFormatSummaryGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_ContentFormatID"), this.ContentFormatVersion.Value, this.ContentFormatVersion.DefaultValue, string.Format("{0}", "Type " + this.ContentFormatVersion.Value), string.Format("{0}", "Type " + this.ContentFormatVersion.DefaultValue), string.Empty));
                featureSummary.Groups.Add(contentFormatSummaryGroup);
            }

            // Already holds the GTIN and identification rows when returned; the string and int
            // rows below are appended to it afterwards.
            FeatureSummaryGroup featureSummaryGroup = this.GetCommonLuminiareInforTypeParameters();

            // Groups are added in display order: content format, general, then parameters.
            featureSummary.Groups.Add(featureSummaryGroup);

            // The string overload is used here, so this row gets no unit. The remaining rows use
            // the int overload with the unit shown after the value.
            this.DisplayParameterDetailsInSummary(this.AdditionalLuminaireInfo, featureSummaryGroup, "IDS_AdditionalLuminaireInfo", "IDS_AdditionalLuminaireInfo_Active");
            this.DisplayParameterDetailsInSummary(this.MaxInputPower, featureSummaryGroup, "IDS_MaximumNominalInputPower", "IDS_MaximumNominalInoutPower_Active", "W");
            this.DisplayParameterDetailsInSummary(this.InitialLuminiousFlux, featureSummaryGroup, "IDS_InitialLuminousFlux", "IDS_InitialLuminousFlux_Active", "lm");
            this.DisplayParameterDetailsInSummary(this.CorrelatedColorTemp, featureSummaryGroup, "IDS_CorrelatedColorTemperature", "IDS_CorrelatedColorTemp_Active", "K");
            // An empty unit leaves the rendered value followed by a single space, e.g. 80 becomes
            // "80 ".
            this.DisplayParameterDetailsInSummary(this.ColorRenderingIndex, featureSummaryGroup, "IDS_ColorRenderingIndex", "IDS_ColorRenderingIndex_Active", string.Empty);

            FeatureSummaryGroup luminaireInfoParameters = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_LuminaireInfoParameter"));

            featureSummary.Groups.Add(luminaireInfoParameters);
            // Properties must be set before the calls below, which add to this list without
            // checking for null.
            luminaireInfoParameters.Properties = new List<FeatureSummaryProperty>();

            this.DisplayParameterDetailsInSummary(this.ExpectedLightSourceLifeTime, luminaireInfoParameters, "IDS_ExpectedLifeLamps", "IDS_ExpectedLifeLamps_Active", "khrs");
            this.DisplayParameterDetailsInSummary(this.ExpectedBallastLifeTime, luminaireInfoParameters, "IDS_RatedMedianUsefulLifeOfLuminaire", "IDS_RatedMedianUsefulLifeOfLuminaire_Active", "khrs");
            this.DisplayParameterDetailsInSummary(this.MaxLightSourceSwitchingDimming, luminaireInfoParameters, "IDS_MaximumLampSwitching", "IDS_MaximumLampSwitching_Active", "kcycle");
            this.DisplayParameterDetailsInSummary(this.InputPowerError, luminaireInfoParameters, "IDS_InputPowerErrorAtNominalInputPower", "IDS_InputPowerError_Active", "%");
            this.DisplayParameterDetailsInSummary(this.MinInputACVoltage, luminaireInfoParameters, "IDS_MinimumInputACVoltage", "IDS_MinimumInputACVoltage_Active", "V");
            this.DisplayParameterDetailsInSummary(this.MaxInputACVoltage, luminaireInfoParameters, "IDS_MaximumInputACVoltage", "IDS_MaximumInputACVoltage_Active", "V");

            // Rows appear in the order of these calls, so the temperature row is the last in the
            // parameter group.
            this.DisplayParameterDetailsInSummary(this.MaxAllowedDriverTemp, luminaireInfoParameters, "IDS_InternalDriverReferenceTemperature", "IDS_InternalDriverReferenceTemperature_Active", "°C");

            return featureSummary;
        }

        /// <summary>
        /// Finds the module corresponding to the feature luminaire info type02
        /// </summary>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            // Stays empty when the lambda body is not a plain member access, e.g. a method call;
            // an empty name falls through to the default branch of the string overload.
            string propertyName = string.Empty;

            if (action.Body is MemberExpression)
            {
                // For a lambda such as () => this.OemGTIN the name is the member's own name,
                // OemGTIN, which is then matched against the case labels exactly as written.
                propertyName = ((MemberExpression)(action.Body)).Member.Name;
            }

            return this.GetGroupState(propertyName);
        }

        /// <summary>
        /// Finds the module corresponding to the feature luminaire info type02
        /// </summary>
        public CustomGroupBoxDM GetGroupState(string propertyName)
        {
            // Matching is exact and case-sensitive on the listed names. Each case revalidates its
            // group box before returning it.
            switch (propertyName)
            {
               // Luminaire's general
                case "GTIN":
                case "IdentificationNumber":
                case "AdditionalLuminaireInformation":
                case "NominalInputPower":
                case "InitialLuminouFlux":
                case "CorrelatedColorTemperature":
                case "ColorRenderingIndex":
                    // Passed by ref, but the validator only sets fields on the existing box and
                    // returns it, so the field keeps the same instance.
                    return this.ValidateLuminaireGeneralGroup(ref this.customGrpLuminaireGeneral);

                // Luminaire's parameter
                case "ExpectedLifeTimeLamps":
                case "ExpectedLifeTimeLuminaireBallast":
                case "LampSwitching":
                case "InputPowerError":
                case "MinInputACVoltage":
                case "MaxInputACVoltage":
                case "AllowedDriverTemperature":
                    // Same in-place revalidation for the parameter box.
                    return this.ValidateParameterGroup(ref this.customGrpParameter);
            }

            // Any unmatched name, including an empty one, returns the general group box as it is,
            // without running validation.
            return this.customGrpLuminaireGeneral;
        }

        /// <summary>
        /// Gets the feature luminaire info type02 modules
        /// </summary>
        /// <param name="propertyList">The list of properties</param>
        /// <returns>Returns the list of modules corresponding to the feature luminaire info type02</returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // Evaluated lazily: nothing is validated until the caller enumerates. Each name yields
            // one box in list order, so duplicates, or several names from one group, yield the
            // same instance more than once.
            foreach (string property in propertyList)
            {
                yield return this.GetGroupState(property);
            }

            yield break;
        }

        /// <summary>
        /// Displays the parameter details in the summary
        /// </summary>
        /// <param name="parameterToBeDisplayed">The parameter to be displayed out of (IZhaga nominal input power, initial luminous flux, correlated color temp, color rendering index, expected light source life time,expected ballast life time, max light source switching dimming,input power error,Min input ac voltage,Max input ac voltage, Max allowed driver temperature )</param>
        /// <param name="featureSummaryGroup">The feature summary group</param>
        /// <param name="parameterNameActiveState">Name of the parameter in the active state</param>
        /// <param name="parameterNameInActiveState">Name of the parameter in the in active state</param>
        /// <param name="unit">The unit of the value</param>
        private void DisplayParameterDetailsInSummary(PropertyBase<int> parameterToBeDisplayed, FeatureSummaryGroup featureSummaryGroup, string parameterNameActiveState, string parameterNameInActiveState, string unit)
        {
            if (parameterToBeDisplayed != null)
            {
                // A value equal to Off means the parameter is not active; the row then shows a
                // localized text instead of a number.
                if (parameterToBeDisplayed.Value == parameterToBeDisplayed.Off)
                {
                    // Describes the default: not active if the default is also Off, otherwise
                    // available.
                    string pgmValueStr = parameterToBeDisplayed.DefaultValue == parameterToBeDisplayed.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    // Inside this branch Value always equals Off, so this always resolves to the
                    // not-active text.
                    string pgmOffValueStr = parameterToBeDisplayed.Value == parameterToBeDisplayed.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");

                    // The label here is the key passed as parameterNameInActiveState, which the
                    // callers fill with the "_Active" resource keys.
                    featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue(parameterNameInActiveState), parameterToBeDisplayed.Value, parameterToBeDisplayed.DefaultValue, pgmOffValueStr, pgmValueStr, string.Empty));
                }
                else
                {
                    // The value and unit are joined into the format string itself. With units such
                    // as W or khrs, which hold no braces, a value of 35 formats to "35 W", and the
                    // default is shown the same way.
                    featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue(parameterNameActiveState), parameterToBeDisplayed.Value, parameterToBeDisplayed.DefaultValue, string.Format(parameterToBeDisplayed.Value + " " + unit), string.Format(parameterToBeDisplayed.DefaultValue + " " + unit), string.Empty));
                }
            }
        }

        /// <summary>
        /// Displays the parameter details in the summary
        /// </summary>
        /// <param name="parameterToBeDisplayed">The parameter to be displayed</param>
        /// <param name="featureSummaryGroup">The feature summary group</param>
        /// <param name="parameterNameActiveState">Name of the parameter in the active state</param>
        /// <param name="parameterNameInActiveState">Name of the parameter in the in active state</param>
        private void DisplayParameterDetailsInSummary(PropertyBase<string> parameterToBeDisplayed, FeatureSummaryGroup featureSummaryGroup, string parameterNameActiveState, string parameterNameInActiveState)
        {
            // A missing string property adds no row.
            if (parameterToBeDisplayed == null)
            {
                return;
            }

            // Same Off handling as the int overload: the row uses the inactive label key and
            // status texts.
            if (parameterToBeDisplayed.Value == parameterToBeDisplayed.Off)
            {
                string pgmValueStr = parameterToBeDisplayed.DefaultValue == parameterToBeDisplayed.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                string pgmOffValueStr = parameterToBeDisplayed.Value == parameterToBeDisplayed.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");

                featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue(parameterNameInActiveState), parameterToBeDisplayed.Value, parameterToBeDisplayed.DefaultValue, pgmOffValueStr, pgmValueStr, string.Empty));
            }
            else
            {
                // A null value becomes empty so the replacements below cannot throw.
                string parameterToBeDisplayedVal = parameterToBeDisplayed.Value ?? string.Empty;
                // Braces are doubled because the text is used as a format string in the call
                // below. For example, "A{1}" becomes "A{{1}}", which formats back to "A{1}"
                // instead of throwing a FormatException for a missing argument.
                parameterToBeDisplayedVal = parameterToBeDisplayedVal.Replace("{", "{{");
                parameterToBeDisplayedVal = parameterToBeDisplayedVal.Replace("}", "}}");

                // The default is passed as an argument to "{0}", so it needs no escaping.
                featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue(parameterNameActiveState), parameterToBeDisplayed.Value, parameterToBeDisplayed.DefaultValue,string.Format(parameterToBeDisplayedVal), string.Format("{0}", parameterToBeDisplayed.DefaultValue), string.Empty));
            }
        }

        /// <summary>
        /// Get latest validated and formatted value of parameters  
        /// </summary>
        /// <returns>Returns the list</returns>
        private FeatureSummaryGroup GetCommonLuminiareInforTypeParameters()
        {
            // Builds the general group holding only the GTIN and identification rows; ToSummary
            // appends the remaining general rows afterwards.
            FeatureSummaryGroup featureSummaryGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_General_Text"));
            featureSummaryGroup.Properties = new List<FeatureSummaryProperty>();

            if (this.OemGTIN != null)
            {
                // When the value equals Off, the row uses the IDS_GTIN_Active label and the
                // not-active/available status texts, as in the overloads above.
                if (this.OemGTIN.Value == this.OemGTIN.Off)
                {
                    string pgmValueStr = this.OemGTIN.DefaultValue == this.OemGTIN.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string pgmOffValueStr = this.OemGTIN.Value == this.OemGTIN.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");

                    featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_GTIN_Active"), this.OemGTIN.Value, this.OemGTIN.DefaultValue, pgmOffValueStr, pgmValueStr, string.Empty));                    
                }
                else
                {
                    // Shown without a unit; formatting through "{0}" prints the number as is.
                    featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_GTIN"), this.OemGTIN.Value, this.OemGTIN.DefaultValue, string.Format("{0}", this.OemGTIN.Value), string.Format("{0}", this.OemGTIN.DefaultValue), string.Empty));
                }
            }

            if (this.OemIdentification != null)
            {
                // Same Off handling as the GTIN row, with the identification label keys.
                if (this.OemIdentification.Value == this.OemIdentification.Off)
                {
                    string pgmValueStr = this.OemIdentification.DefaultValue == this.OemIdentification.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string pgmOffValueStr = this.OemIdentification.Value == this.OemIdentification.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");

                    featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_IdentificationNumber_Active"), this.OemIdentification.Value, this.OemIdentification.DefaultValue, pgmOffValueStr, pgmValueStr, string.Empty));
                }
                else
                {
                    featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_IdentificationNumber"), this.OemIdentification.Value, this.OemIdentification.DefaultValue, string.Format("{0}", this.OemIdentification.Value), string.Format("{0}", this.OemIdentification.DefaultValue), string.Empty));
                }
            }

            return featureSummaryGroup;
        }

        /// <summary>
        /// Validates the Luminaire General GroupBox 
        /// </summary>
        /// <param name="customGrpLuminaireBasicInfo"> Luminaire general information of Feature Luminaire Info Type02 object</param>
        /// <returns>Returns the validated Luminaire General GroupBox</returns>
        private CustomGroupBoxDM ValidateLuminaireGeneralGroup(ref CustomGroupBoxDM customGrpLuminaireBasicInfo)
        {
            // Sets Error if any general field is out of bounds and does not equal its Off value.
            // This covers additional info over 25 characters (26 fails, 25 passes), identification
            // or GTIN outside MinValue..MaxValue, and any of the four int parameters failing the
            // range check.
            if ((this.AdditionalLuminaireInfo != null && this.AdditionalLuminaireInfo.Value != null && this.AdditionalLuminaireInfo.Value.Length > 25 && this.AdditionalLuminaireInfo.Value != this.AdditionalLuminaireInfo.Off) ||
                (this.OemIdentification != null && (this.OemIdentification.MinValue > this.OemIdentification.Value || this.OemIdentification.Value > this.OemIdentification.MaxValue) && this.OemIdentification.Value != this.OemIdentification.Off) ||
                (this.OemGTIN != null && (this.OemGTIN.MinValue > this.OemGTIN.Value || this.OemGTIN.Value > this.OemGTIN.MaxValue) && this.OemGTIN.Value != this.OemGTIN.Off) ||
                !this.IsLuminareInfoTypePropertyInRange(this.MaxInputPower) ||
                !this.IsLuminareInfoTypePropertyInRange(this.InitialLuminiousFlux) ||
                !this.IsLuminareInfoTypePropertyInRange(this.CorrelatedColorTemp) ||
                !this.IsLuminareInfoTypePropertyInRange(this.ColorRenderingIndex))
            {
                customGrpLuminaireBasicInfo.AlertStatus = AlertStatus.Error;
                customGrpLuminaireBasicInfo.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else if (this.AdditionalLuminaireInfo != null && this.AdditionalLuminaireInfo.Value != null && ApplicationConstants.GetInvalidCharacters(this.AdditionalLuminaireInfo.Value).Contains("●"))
            {
                customGrpLuminaireBasicInfo.AlertStatus = AlertStatus.Warning;
                customGrpLuminaireBasicInfo.Tooltip = "Field contains non-printable characters";
            }
            else
            {
                // Clearing both fields is needed because the same box is reused across calls and
                // would otherwise keep an earlier error or warning.
                customGrpLuminaireBasicInfo.AlertStatus = AlertStatus.None;
                customGrpLuminaireBasicInfo.Tooltip = string.Empty;
            }

            // Returns the same box instance that was passed in, now carrying the new state.
            return customGrpLuminaireBasicInfo;
        }

        /// <summary>
        /// Checks whether the luminaire info type property exceeds the maximum or minimum limits.
        /// </summary>
        /// <param name="propertyBase">the luminaire info type property base</param>
        /// <returns>returns true if the luminaire info type property is in valid limits</returns>
        private bool IsLuminareInfoTypePropertyInRange(PropertyBase<int> propertyBase)
        {
            // A null property counts as in range, so unset properties never raise an error.
            if (propertyBase != null)
            {
                // Bounds are inclusive: with MinValue 0 and MaxValue 100, both 0 and 100 pass and
                // 101 fails.
                if (propertyBase.MinValue > propertyBase.Value || propertyBase.Value > propertyBase.MaxValue)
                {
                    // An out-of-range value is still accepted when it equals Off, so an Off marker
                    // outside the bounds does not count as an error.
                    if (propertyBase.Value != propertyBase.Off)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the Parameter GroupBox
        /// </summary>
        /// <param name="customGrpParameter"> Parameter of Feature Luminaire Info Type02 object</param>
        /// <returns>Returns the validated Parameter GroupBox</returns>
        private CustomGroupBoxDM ValidateParameterGroup(ref CustomGroupBoxDM customGrpParameter)
        {
            // Only range checks apply to this group, so unlike the general group it has no warning
            // state.
            if (
               !this.IsLuminareInfoTypePropertyInRange(this.ExpectedLightSourceLifeTime) ||
               !this.IsLuminareInfoTypePropertyInRange(this.MaxInputACVoltage) ||
               !this.IsLuminareInfoTypePropertyInRange(this.MaxLightSourceSwitchingDimming) ||
               !this.IsLuminareInfoTypePropertyInRange(this.ExpectedBallastLifeTime) ||
               !this.IsLuminareInfoTypePropertyInRange(this.MinInputACVoltage) ||
               !this.IsLuminareInfoTypePropertyInRange(this.InputPowerError) ||
               !this.IsLuminareInfoTypePropertyInRange(this.MaxAllowedDriverTemp))
            {
                customGrpParameter.AlertStatus = AlertStatus.Error;
                customGrpParameter.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else
            {
                // Reset for the same reason as the general group, since this box is also reused
                // between calls.
                customGrpParameter.AlertStatus = AlertStatus.None;
                customGrpParameter.Tooltip = string.Empty;
            }

            return customGrpParameter;
        }
    }
}
