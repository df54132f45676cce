/*
 * Models the driver guard feature: an enable value plus thermal settings (prestart derating and
 * derating level) and a power setting (maximum power), each a PropertyBase<int> whose setter
 * raises a change notification. ToSummary always emits the enable row and adds the thermal and
 * power groups only when EnableDriverGuard holds 3, the value it shows as Yes. Group-state
 * requests are routed by property name to validators that overwrite and return one cached
 * CustomGroupBoxDM per group. Foreground states of the three settings turn gray when the enable
 * value is 0.
 */
using System;
using System.Collections.Generic;

using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System.Windows.Media;
using Syrovio.Tools;
using Syrovio.Tools.Logging;
using System.Windows;
using System.Linq.Expressions;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Harmonised feature - Driver Guard
    /// </summary>
    public class FeatureDriverGuard : FeatureBase
    {
        #region Private members

        /// <summary>
        /// Backing fields; each public setter stores the new object and raises a change
        /// notification for its property, so replacing a whole PropertyBase updates any binding to
        /// it.
        /// </summary>
        private PropertyBase<int> enableDriverGuard;
        private PropertyBase<int> prestartDerating;
        private PropertyBase<int> deratingLevel;
        private PropertyBase<int> maxPower;
        private PropertyBase<int> shutOff;
        private PropertyBase<int> ratedPower;

        /// <summary>
        /// One box per group, created once and reused: validators overwrite AlertStatus and Tooltip
        /// in place, so a caller holding an earlier result sees the latest state. The default box
        /// serves unknown names and is not modified by this class.
        /// </summary>
        private CustomGroupBoxDM customGrpBoxThermalSettings = new CustomGroupBoxDM();
        private CustomGroupBoxDM customGrpBoxPowerSettings = new CustomGroupBoxDM();
        private CustomGroupBoxDM customGrpBoxdefault = new CustomGroupBoxDM();
        private CustomGroupBoxDM customGrpBoxDriverGuard = new CustomGroupBoxDM();
        #endregion

        #region Public properties

        /// <summary>
        /// Enable Driver Guard
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> EnableDriverGuard
        {
            get { return enableDriverGuard; }
            set
            {
                enableDriverGuard = value;
                RaisePropertyChanged(() => EnableDriverGuard);
            }
        }

        /// <summary>
        /// Pre Start Derating 
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PrestartDerating
        {
            get { return prestartDerating; }
            set
            {
                prestartDerating = value;
                RaisePropertyChanged(() => PrestartDerating);
            }
        }

        /// <summary>
        ///Derating Level
        /// </summary>        
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DeratingLevel
        {
            get { return deratingLevel; }
            set
            {
                deratingLevel = value;
                RaisePropertyChanged(() => DeratingLevel);
            }
        }

        /// <summary>
        ///Max Power
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> MaxPower
        {
            get { return maxPower; }
            set
            {
                maxPower = value;
                RaisePropertyChanged(() => MaxPower);
            }
        }

        /// <summary>
        /// ShutOff
        /// </summary>
        public PropertyBase<int> ShutOff
        {
            // Unlike the four properties above, this property and RatedPower carry no Resetable or
            // ProgrammableDLLParameter attribute.
            get { return shutOff; }
            set
            {
                shutOff = value;
                RaisePropertyChanged(() => ShutOff);
            }
        }

        /// <summary>
        /// Rated Power
        /// </summary>
        public PropertyBase<int> RatedPower
        {
            get { return ratedPower; }
            set
            {
                ratedPower = value;
                RaisePropertyChanged(() => RatedPower);
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Current method is overriden as we want to display driver guard after calibration,but before emergency
        /// </summary>
        public override int FeatureOrder => 13;

        /// <summary>
        /// Program all Parameters
        /// </summary>
        public override bool DisplayInSummary => true;

        /// <summary>
        /// To Create Summary
        /// </summary>
        /// <returns>Feature Summary</returns>
        public override FeatureSummary ToSummary()
        {
            // EnableDriverGuard is read without a null check, so it must be set before a summary
            // is built.
            var summary = new FeatureSummary(LanguageHandler.GetValue("IDS_DriverGuard"), DisplayInSummary, Programming,IsFeatureDisplayedInUI);
            var groupDefault = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_DriverGuard"));
            summary.Groups = new List<FeatureSummaryGroup>();
            summary.Groups.Add(groupDefault);

            groupDefault.Properties = new List<FeatureSummaryProperty>();
            // For both the current and the default value, 3 is shown as Yes and any other value as
            // No.
            string defaultValue = EnableDriverGuard.DefaultValue == 3 ? "Yes" : "No";
            string currentValue = EnableDriverGuard.Value == 3 ? "Yes" : "No";
            groupDefault.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_Enabled"),  EnableDriverGuard.Value , EnableDriverGuard.DefaultValue, currentValue, defaultValue, ""));

            // The thermal and power groups appear only when the feature is enabled, and they are
            // added even if no row qualifies, which leaves an empty group.
            if (EnableDriverGuard.Value == 3)
            {
                var groupThermalSettings = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_ThermalSettings"));
                var groupPowerSettings = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_PowerSetting"));

                summary.Groups.Add(groupThermalSettings);
                summary.Groups.Add(groupPowerSettings);

                groupThermalSettings.Properties = new List<FeatureSummaryProperty>();
                groupPowerSettings.Properties = new List<FeatureSummaryProperty>();

                // Prestart derating is listed only when its range is adjustable; equal MinValue
                // and MaxValue mean a fixed value, and the row is left out. Example: a range of 0
                // to 0 hides the row, while 0 to 60 shows it.
                if (PrestartDerating != null && PrestartDerating.MinValue != PrestartDerating.MaxValue)
                {
                    // Display texts get a unit suffix from resources: degrees Celsius here, then
                    // percent and watt for the next two rows.
                    string prestartDeratingDefaultValue = PrestartDerating.DefaultValue + Resources.Properties.Resources.IDS_DegreeCelsius;
                    string prestartDeratingCurrValue = PrestartDerating.Value + Resources.Properties.Resources.IDS_DegreeCelsius;
                    groupThermalSettings.Properties.Add(new FeatureSummaryProperty
                                                            (
                                                             PgmName,
                                                             Brushes.Black,
                                                             DisplayInSummary,
                                                             LanguageHandler.GetValue("IDS_PrestartDerating"),                                                                                                                   
                                                             PrestartDerating.Value,                                                            
                                                             PrestartDerating.DefaultValue,
                                                             prestartDeratingCurrValue,                                                            
                                                             prestartDeratingDefaultValue,
                                                             ""

                                                             ));
                }
                if (DeratingLevel != null && DeratingLevel.MinValue != DeratingLevel.MaxValue)
                {
                    string deratingLevelDefaultValue = DeratingLevel.DefaultValue + Resources.Properties.Resources.IDS_Percentage;
                    string deratingLevelCurrValue = DeratingLevel.Value + Resources.Properties.Resources.IDS_Percentage;
                    groupThermalSettings.Properties.Add(new FeatureSummaryProperty
                                                            (
                                                             PgmName,
                                                             Brushes.Black,
                                                             DisplayInSummary,
                                                             LanguageHandler.GetValue("IDS_DeratingLevel"),                                                                                                                    
                                                              DeratingLevel.Value,                                                              
                                                              DeratingLevel.DefaultValue,
                                                             
                                                             deratingLevelCurrValue,                                                            
                                                             deratingLevelDefaultValue,
                                                             ""

                                                             ));
                }
                // Maximum power has no fixed-range test and is listed whenever the property is
                // set.
                if (MaxPower != null)
                {
                    string maxPowerDefaultValue = MaxPower.DefaultValue + Resources.Properties.Resources.IDS_Watt;
                    string maxPowerCurrentValue = MaxPower.Value + Resources.Properties.Resources.IDS_Watt;
                    groupPowerSettings.Properties.Add(new FeatureSummaryProperty
                                                                 (
                                                                     PgmName,
                                                                     Brushes.Black,
                                                                     DisplayInSummary,
                                                                     LanguageHandler.GetValue("IDS_MaxPower"),                                                                      
                                                                     MaxPower.Value,                                                                     
                                                                     MaxPower.DefaultValue,
                                                                     maxPowerCurrentValue,                                                                    
                                                                     maxPowerDefaultValue,
                                                                     ""
                                                                  ));

                }
            }
            return summary;
        }

        /// <summary>
        /// To get Property state based on given property.
        /// </summary>
        /// <param name="property">property</param>
        /// <returns>property state</returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            // Takes the member name from the lambda body; a body that is not a member access gives
            // an empty name, which falls to Black.
            var propertyName = string.Empty;
            if (action.Body is MemberExpression memberExpression)
            {
                propertyName = memberExpression.Member.Name;
            }
            switch (propertyName)
            {
                // All three foreground names share one rule based on the enable value; any other
                // name is Black.
                case "PrestartDeratingForegroundColour":
                    return GetPropertystatesBasedOnEnableDriverGuardValue();
                case "DeratingLevelForegroundColour":
                    return GetPropertystatesBasedOnEnableDriverGuardValue();
                case "MaxPowerForegroundColour":
                    return GetPropertystatesBasedOnEnableDriverGuardValue();
                default:
                    return PropertyStates.Black;
            }
        }

        /// <summary>
        /// To get Group state based on given property.
        /// </summary>
        /// <param name="property">property</param>
        /// <returns>Group state</returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            var propertyName = string.Empty;
            if (action.Body is MemberExpression memberExpression)
            {
                propertyName = memberExpression.Member.Name;
            }
            // An empty or unknown name returns the shared default box.
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }

        /// <summary>
        /// To get Group state based on given property.
        /// </summary>
        /// <param name="propertyName">propertyName</param>
        /// <returns>Group state</returns>
        public object GetGroupState(string propertyName)
        {
            // Prestart derating and derating level both map to the thermal validator and the same
            // box, so a request for either property reflects both values.
            switch (propertyName)
            {
                case "IsDriverGuardEnabled":
                    // The field itself is passed by ref, so the validator's changes land on the
                    // cached box that is returned.
                    return DriverGuardGroupValidation(ref customGrpBoxDriverGuard);
                case nameof(PrestartDerating):
                    return ThermalSettingsGroupValidation(ref customGrpBoxThermalSettings);
                case nameof(DeratingLevel):
                    return ThermalSettingsGroupValidation(ref customGrpBoxThermalSettings);
                case nameof(MaxPower):
                    return PowerSettingsGroupStateValidation(ref customGrpBoxPowerSettings);
                default:
                    return customGrpBoxdefault;
            }
        }

        /// <summary>
        /// To get Group state based on given property.
        /// </summary>
        /// <param name="propertyList">propertylist</param>
        /// <returns>Group state</returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // Deferred iterator: validation runs as the caller enumerates, and because boxes are
            // shared, two requests for the same group yield the same object.
            foreach (string propertyName in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(propertyName);
            }
        }

        /// <summary>
        /// To return PropertyState based on EnableDriverGuard value
        /// </summary>
        /// <returns></returns>
        private PropertyStates GetPropertystatesBasedOnEnableDriverGuardValue()
        {
            // Only 0 grays the rows; 3 or any other value leaves them black. EnableDriverGuard
            // must be non-null here.
            if (EnableDriverGuard.Value == 0)
            {
                return PropertyStates.Gray;
            }
            return PropertyStates.Black;
        }

        /// <summary>
        /// To Validate Driver guard and update GroupState
        /// </summary>
        /// <returns>CustomGroupBoxDM object</returns>
        private CustomGroupBoxDM DriverGuardGroupValidation(ref CustomGroupBoxDM customGrpBoxDriverGuard)
        {
            if (EnableDriverGuard!=null)
            {
                // Only 0 and 3 are accepted; a missing property or any other value, such as 1,
                // becomes an error with the invalid-value tooltip.
                if (EnableDriverGuard.Value == 3 || EnableDriverGuard.Value == 0)
                {
                    customGrpBoxDriverGuard.AlertStatus = AlertStatus.None;
                    customGrpBoxDriverGuard.Tooltip = string.Empty;
                    return customGrpBoxDriverGuard;
                }
            }
            customGrpBoxDriverGuard.AlertStatus = AlertStatus.Error;
            customGrpBoxDriverGuard.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            return customGrpBoxDriverGuard;
        }

        /// <summary>
        /// To Validate thermalsettings group and returns the Group state
        /// </summary>
        /// <returns>CustomGroupBoxDM</returns>
        private CustomGroupBoxDM ThermalSettingsGroupValidation(ref CustomGroupBoxDM customGrpBoxThermalSettings)
        {
            // Range checks run only while the feature is enabled; otherwise the group is cleared
            // to no alert, whatever the values are.
            if (EnableDriverGuard!=null && EnableDriverGuard.Value == 3)
            {
                // Checks run in priority order and stop at the first hit: first both thermal
                // values out of range, then prestart derating alone, then derating level alone.
                // Example: prestart range 0–60 with value 70 and derating range 10–100 with value
                // 5 gives the invalid-value message; with derating 50 it gives the out-of-range
                // message with 70 filled in.
                if (PrestartDerating != null && PrestartDerating.MinValue != PrestartDerating.MaxValue)
                {
                    if (PrestartDerating.Value > PrestartDerating.MaxValue || PrestartDerating.Value < PrestartDerating.MinValue )
                    {
                        if (DeratingLevel != null && DeratingLevel.MinValue != DeratingLevel.MaxValue)
                        {
                            if (DeratingLevel.Value > DeratingLevel.MaxValue || DeratingLevel.Value < DeratingLevel.MinValue)
                            {
                                customGrpBoxThermalSettings.AlertStatus = AlertStatus.Error;
                                customGrpBoxThermalSettings.Tooltip = string.Format(Resources.Properties.Resources.IDS_InvalidValueFromFile, PrestartDerating.Value);
                                return customGrpBoxThermalSettings;
                            }
                        }
                    }
                }
                if (PrestartDerating != null && PrestartDerating.MinValue != PrestartDerating.MaxValue)
                {
                    if (PrestartDerating.Value > PrestartDerating.MaxValue || PrestartDerating.Value < PrestartDerating.MinValue )
                    {
                        customGrpBoxThermalSettings.AlertStatus = AlertStatus.Error;
                        customGrpBoxThermalSettings.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, PrestartDerating.Value);
                        return customGrpBoxThermalSettings;
                    }
                }
                // A fixed range (MinValue equal to MaxValue) is never range-checked, which matches
                // the summary hiding such rows.
                if (DeratingLevel != null && DeratingLevel.MinValue != DeratingLevel.MaxValue)
                {
                    if (DeratingLevel.Value > DeratingLevel.MaxValue || DeratingLevel.Value < DeratingLevel.MinValue)
                    {
                        customGrpBoxThermalSettings.AlertStatus = AlertStatus.Error;
                        customGrpBoxThermalSettings.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, DeratingLevel.Value);
                        return customGrpBoxThermalSettings;
                    }
                }
                // With no errors, an adjustable prestart derating gives an informational tooltip
                // instead of no alert.
                if (PrestartDerating != null && PrestartDerating.MinValue != PrestartDerating.MaxValue)
                {
                    customGrpBoxThermalSettings.AlertStatus = AlertStatus.Info;
                    customGrpBoxThermalSettings.Tooltip = Resources.Properties.Resources.IDS_DriverGuardThermalSettingsTooltip;
                }
                else
                {
                    customGrpBoxThermalSettings.AlertStatus =AlertStatus.None; 
                    customGrpBoxThermalSettings.Tooltip =string.Empty;
                }
            }
            else
            {
                customGrpBoxThermalSettings.AlertStatus = AlertStatus.None;
                customGrpBoxThermalSettings.Tooltip =  string.Empty;
            }
            return customGrpBoxThermalSettings;
        }

        /// <summary>
        /// Validate Power Settings group and update the Group status
        /// </summary>
        /// <returns>CustomGroupBoxDM object</returns>
        private CustomGroupBoxDM PowerSettingsGroupStateValidation(ref CustomGroupBoxDM customGrpBoxPowerSettings)
        {
            // Unlike the thermal checks, maximum power is range-checked without testing for a
            // fixed range, and the value must lie within MinValue..MaxValue inclusive. Example: a
            // range of 10 to 75 flags 80 but not 75.
            if (EnableDriverGuard != null && EnableDriverGuard.Value == 3)
            {
                if (MaxPower != null)
                {
                    if (MaxPower.Value > MaxPower.MaxValue || MaxPower.Value < MaxPower.MinValue)
                    {
                        customGrpBoxPowerSettings.AlertStatus = AlertStatus.Error;
                        customGrpBoxPowerSettings.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, MaxPower.Value);
                        return customGrpBoxPowerSettings;
                    }
                }
                // Reached when MaxPower is null or within range; any earlier error on the shared
                // box is cleared.
                customGrpBoxPowerSettings.AlertStatus = AlertStatus.None;
                customGrpBoxPowerSettings.Tooltip = string.Empty;
            }
            else
            {
                customGrpBoxPowerSettings.AlertStatus = AlertStatus.None;
                customGrpBoxPowerSettings.Tooltip = string.Empty;
            }
            return customGrpBoxPowerSettings;
        }
        #endregion
    }
}
