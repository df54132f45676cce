using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Feature model for soft switch-off: builds its summary group and validates the soft
    /// switch-off group boxes, optionally against the operating mode chosen in the dimming-mode
    /// feature.
    /// </summary>
    public class FeatureGeneralFeaturesModule : FeatureBase
    {
        /// <summary>
        /// Instance of FeatureDimmingMode
        /// </summary>
        private FeatureDimmingMode featureDimmingMode;

        /// <summary>
        /// Soft switch selected custom group control.
        /// </summary>
        private CustomGroupBoxDM customGrpSoftSwitch = new CustomGroupBoxDM();

        /// <summary>
        /// Soft switch allowed custom group control.
        /// </summary>
        private CustomGroupBoxDM customGrpSoftSwitchAllowed = new CustomGroupBoxDM();

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureGeneralFeaturesModule"/> class.
        /// </summary>        
        public FeatureGeneralFeaturesModule(FeatureDimmingMode featureDimmingMode)
        {
            // Kept so the allowed-group check can read the selected operating mode; with the
            // parameterless constructor it stays null and no operating-mode hint is produced.
            this.featureDimmingMode = featureDimmingMode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureGeneralFeaturesModule"/> class.
        /// </summary>       
        public FeatureGeneralFeaturesModule()
        {

        }

        /// <summary>
        /// Gets a value indicating whether feature has to be displayed in summary
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value for Feature's display order.
        /// </summary>   
        public override int FeatureOrder
        {
            get
            {
                return 5;
            }
        }


        /// <summary>
        /// Gets or sets SoftSwitchOff
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> SoftSwitchOff { get; set; }         

        /// <summary>
        /// Gets or sets Is SoftSwitchOff Enabled
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> IsSoftSwitchOffEnabled { get; set; }

        /// <summary>
        /// Gets or sets Is SoftSwitchOff Allowed
        /// </summary>
        [ProgrammableDLLParameter]
        public PropertyBase<int> IsSoftSwitchOffAllowed { get; set; }

        /// <summary>
        ///  Gets summary of Feature to display in Product summary
        /// </summary>        
        public override FeatureSummary ToSummary()
        {
            FeatureSummary generalFeaturesModuleSummary = new FeatureSummary(LanguageHandler.GetValue("IDS_Options"), this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            FeatureSummaryGroup groupSSO = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_SoftSwitchOff"));
            generalFeaturesModuleSummary.Groups.Add(groupSSO);
            groupSSO.Properties = new List<FeatureSummaryProperty>();

            // Zero and negative defaults both show as "0"; only positive values are looked up in
            // the soft switch-off list.
            string defConfSSOString = string.Format("{0}", "0");
            if (SoftSwitchOff.DefaultValue > 0)
            {
                // If the default is not in the ranged list, Find returns default(KeyValuePair), so
                // the text becomes " s" with an empty value.
                KeyValuePair<int, string> defSSOValue = ConstantListValues.Instance.RangeValues(SoftSwitchOff.MinValue, SoftSwitchOff.MaxValue, ConstantListValues.Instance.LoadSoftSwitchOffList()).Find(x => x.Key == SoftSwitchOff.DefaultValue);
                defConfSSOString = string.Format("{0} s", defSSOValue.Value);
            }
            string confSSOString = string.Format("{0}", "0");
            // Same lookup as for the default, applied to the configured value; a value of -1 stays
            // "0".
            if (SoftSwitchOff.Value > 0)
            {
                KeyValuePair<int, string> ssoValue = ConstantListValues.Instance.RangeValues(SoftSwitchOff.MinValue, SoftSwitchOff.MaxValue, ConstantListValues.Instance.LoadSoftSwitchOffList()).Find(x => x.Key == SoftSwitchOff.Value);
                confSSOString = string.Format("{0} s", ssoValue.Value);
            }

            // Active means strictly positive, so -1 and 0 both read as "No".
            string defActive = SoftSwitchOff.DefaultValue > 0 ? "Yes" : "No";
            string active = SoftSwitchOff.Value > 0 ? "Yes" : "No";
            groupSSO.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_SoftSwitchOffActive"), SoftSwitchOff.Value, SoftSwitchOff.DefaultValue, active, defActive, ""));
            // The time row is added for any non-zero value, including -1, even though the active
            // row then says "No".
            if (SoftSwitchOff.Value != 0)
            {
                groupSSO.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_SoftSwitchOffTime"), SoftSwitchOff.Value.ToString("0.0"), SoftSwitchOff.DefaultValue.ToString("0.0"), confSSOString, defConfSSOString, ""));
            }
            return generalFeaturesModuleSummary;
        }      


        /// <summary>
        /// Base method to get group box validation
        /// </summary>
        /// <typeparam name="T">Property Type</typeparam>
        /// <param name="action">Lambda Expression</param>
        /// <returns>Group object</returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            // Only a plain member access such as () => SoftSwitchOff yields a name; any other
            // lambda body falls through with an empty name to the default case.
            var expression = action.Body;
            string property = string.Empty;
            if (expression is MemberExpression)
            {
                property = ((MemberExpression)expression).Member.Name;
            }

            return GetGroupState(property);
        }


        /// <summary>
        /// Get state for Group Box Control
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <returns>Custom Group Box Control State</returns>
        public CustomGroupBoxDM GetGroupState(string propertyName)
        {
            switch (propertyName)
            {               
                // The group key names differ from the property names; "SelectedSoftSwitchOff"
                // validates the enabled flag together with SoftSwitchOff.
                case "SelectedSoftSwitchOff":
                    if (SoftSwitchOff != null)
                    {
                        return SoftSwitchGroupValidation(IsSoftSwitchOffEnabled, ref customGrpSoftSwitch);
                    }

                    // Reached only when SoftSwitchOff is null; the cached group is returned
                    // without being revalidated.
                    break;
                case "IsSoftSwitchOffAllowed":
                    if (IsSoftSwitchOffAllowed != null)
                    {
                        return SoftSwitchAllowedGroupValidation(IsSoftSwitchOffAllowed, ref customGrpSoftSwitchAllowed);
                    }

                    // With no allowed property the last cached state is returned unchanged.
                    return customGrpSoftSwitchAllowed;
                
                default:
                    return customGrpSoftSwitch;
            }

            return customGrpSoftSwitch;
        }

        /// <summary>
        /// Get state for Group Box Control List
        /// </summary>
        /// <param name="propertyList">Property Names</param>
        /// <returns>Custom Group Box Control State</returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // Lazily evaluated: each group is validated only when the caller enumerates it, so
            // results reflect the values at enumeration time.
            foreach (var item in propertyList)
            {
                yield return GetGroupState(item);
            }
        }

        /// <summary>
        /// Method to check if Soft Switch off group box should be enabled or not based on currently selected operating mode.
        /// </summary>
        public bool? IsSoftSwitchOffGroupToBeEnabledBasedOnSelectedOperatingMode()
        {
            // Returns null when there is no dimming-mode feature, no matching mode, no allowed
            // property, or the mode has no setting for it; callers treat null as "no
            // operating-mode constraint".
            if (featureDimmingMode != null)
            {
                // Modes are matched by Value against the selected dimming mode; the first match
                // wins if several share a value.
                CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> selectedOperatingMode = featureDimmingMode.ModesCollection.FirstOrDefault(x => x.Value == featureDimmingMode.SelectedDimmingMode.Value);
                if (selectedOperatingMode != null && IsSoftSwitchOffAllowed != null)
                {
                    MPCModeSetting selectedOperatingModeSetting = selectedOperatingMode.Settings.FirstOrDefault(x => x.Ref == this.IsSoftSwitchOffAllowed.PropertyPgmName);
                    if(selectedOperatingModeSetting != null)
                    {
                        // Only the exact string "1" counts as enabled; any other setting value
                        // gives false.
                        return selectedOperatingModeSetting.Value == "1" ? true : false;
                    }
                }
            }

            return null;                      
        }

        /// <summary>
        /// Validates the value of the Custom Group for Soft Switch off.
        /// </summary>
        private CustomGroupBoxDM SoftSwitchGroupValidation(PropertyBase<int> isSoftSwitchOffEnabled, ref CustomGroupBoxDM customGrpSoftSwitch)
        {
            return ValidateSoftSwitchOffEnabledGroup(isSoftSwitchOffEnabled, customGrpSoftSwitch);
        }

        /// <summary>
        /// Validates the value for Soft Switch off Enabled group control.
        /// </summary>
        private CustomGroupBoxDM ValidateSoftSwitchOffEnabledGroup(PropertyBase<int> isSoftSwitchOffEnabled, CustomGroupBoxDM customGrpSoftSwitch)
        {
            // Error when soft switch-off is -1 while enabled is 1, or when either value lies
            // outside its Min/Max range; the range part dereferences SoftSwitchOff even though the
            // first part checks it for null.
            if ((this.SoftSwitchOff != null
                && this.SoftSwitchOff.Value == -1
                && isSoftSwitchOffEnabled.Value == 1)
            || (isSoftSwitchOffEnabled.MinValue > isSoftSwitchOffEnabled.Value
                || isSoftSwitchOffEnabled.Value > isSoftSwitchOffEnabled.MaxValue
                || this.SoftSwitchOff.MinValue > this.SoftSwitchOff.Value
                || this.SoftSwitchOff.Value > this.SoftSwitchOff.MaxValue))
            {
                customGrpSoftSwitch.AlertStatus = AlertStatus.Error;
                // Both outcomes overwrite status and tooltip, so the shared group object always
                // reflects the latest check.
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
        ///  Validates the value for Soft Switch off Allowed group control.
        /// </summary>
        private CustomGroupBoxDM SoftSwitchAllowedGroupValidation(PropertyBase<int> isSoftSwitchOffAllowed, ref CustomGroupBoxDM customGrpSoftSwitchAllowed)
        {
            // Evaluated before the range check so the mode lookup runs on every validation.
            bool? isSSOGroupToBeEnabledDependendingOnOperatingModeSelected = IsSoftSwitchOffGroupToBeEnabledBasedOnSelectedOperatingMode();

            // A range error on the allowed value takes precedence over the operating-mode hint.
            if ((isSoftSwitchOffAllowed.MinValue > isSoftSwitchOffAllowed.Value
                || isSoftSwitchOffAllowed.Value > isSoftSwitchOffAllowed.MaxValue))
            {
                customGrpSoftSwitchAllowed.AlertStatus = AlertStatus.Error;
                customGrpSoftSwitchAllowed.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else if ((isSSOGroupToBeEnabledDependendingOnOperatingModeSelected.HasValue) &&             
                !Convert.ToBoolean(isSSOGroupToBeEnabledDependendingOnOperatingModeSelected) && (ValidateSoftSwitchOffEnabledGroup(IsSoftSwitchOffEnabled, customGrpSoftSwitch).AlertStatus != AlertStatus.Error))
            {
                customGrpSoftSwitchAllowed.AlertStatus = AlertStatus.Info;
                customGrpSoftSwitchAllowed.Tooltip = Resources.Properties.Resources.IDS_SSOOperatingModeToolTip;
            }
            else
            {
                customGrpSoftSwitchAllowed.AlertStatus = AlertStatus.None;
                customGrpSoftSwitchAllowed.Tooltip = string.Empty;
            }

            return customGrpSoftSwitchAllowed;
        }
    }
}
