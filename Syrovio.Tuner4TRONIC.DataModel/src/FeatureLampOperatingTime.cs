using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Class repesents the feature lamp oeprating time
    /// </summary>
    [Serializable]
    public class FeatureLampOperatingTime : FeatureBase
    {
        /// <summary>
        /// Sets the Lamp operating Lamp group.
        /// </summary>
        /// <value>
        /// The lamp operating modes.
        /// </value>
        private CustomGroupBoxDM grpLampOperatingTime = new CustomGroupBoxDM();

        /// <summary>
        /// Dimming mode feature details
        /// </summary>
        private FeatureDimmingMode featureDimmingMode;

        /// <summary>
        /// Containes channel instance value
        /// </summary>
        private int channelinstanceValue;
       

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureLampOperatingTime"/> class.
        /// </summary>
        public FeatureLampOperatingTime()
        {
        }

        /// <summary>
        /// feature lampoperating time class constructor
        /// </summary>
        /// <param name="featureDimmingMode">dimming mode details</param>
        /// <param name="channelinstanceValue">channel instance value</param>
        public FeatureLampOperatingTime(FeatureDimmingMode featureDimmingMode, int channelinstanceValue)
        {
            // Both values are used only to name the group and to decide multi-channel support. The
            // parameterless constructor leaves featureDimmingMode null, which yields the default
            // group name.
            this.featureDimmingMode = featureDimmingMode;
            this.channelinstanceValue = channelinstanceValue;
        }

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
        /// Gets the feature order.
        /// </summary>
        /// <value>
        /// The feature order.
        /// </value>
        public override int FeatureOrder
        {
            get
            {
                return 9;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is multiple channel mode enabled for selected operating mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is multiple channel mode enabled for selected operating mode; otherwise, <c>false</c>.
        /// </value>
        public override bool IsMultipleChannelModeEnabledForSelectedOperatingMode
        {
            get
            {
                // Returns false whenever no dimming mode was supplied, without consulting the
                // helper.
                return featureDimmingMode != null && DataModelHelper.Instance.CheckIfFeatureSupportsMultipleInstanceBasedonSelectedOperatingMode(featureDimmingMode);
                }
        }

        /// <summary>
        /// Gets or sets the lamp operating time.
        /// </summary>
        /// <value>
        /// The lamp operating time.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> LampOperatingTime { get; set; }

        /// <summary>
        /// Gets the name of the group to be displayed for each instance.
        /// </summary>
        /// <value>
        /// The name of the group to be displayed for each instance.
        /// </value>
        public override string GroupNameToBeDisplayedForEachInstance
        {
            get
            {
                if (featureDimmingMode != null)
                {
                    // An empty name from the helper falls back to the resource text, so the label
                    // is never empty for a non-empty resource.
                    if (DataModelHelper.Instance.GetGroupNameToBeDisplayedBasedonInstance(featureDimmingMode, this.channelinstanceValue) != string.Empty)
                        return DataModelHelper.Instance.GetGroupNameToBeDisplayedBasedonInstance(featureDimmingMode, this.channelinstanceValue);
                    else
                        return Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_LampOperatingTime;
                }
                else
                    return Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_LampOperatingTime;
            }
        }

        /// <summary>
        /// Convert the device setttings to summary.
        /// </summary>
        /// <returns>
        /// returns the summary.
        /// </returns>
        public override FeatureSummary ToSummary()
        {
            FeatureSummary lampoperatingTimesSummary = new FeatureSummary(LanguageHandler.GetValue("IDS_LampOperatingTime"), this.DisplayInSummary,Programming, IsFeatureDisplayedInUI);
            FeatureSummaryGroup grpLampOperatingTimeSummary = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_LampOperatingTime"));
            lampoperatingTimesSummary.Groups = new List<FeatureSummaryGroup>();
            lampoperatingTimesSummary.Groups.Add(grpLampOperatingTimeSummary);
            grpLampOperatingTimeSummary.Properties = new List<FeatureSummaryProperty>();
            // The time is stored in minutes and shown in kh. The converted integers are also
            // passed as the numeric current and default values, so the summary compares kh, not
            // minutes.
            string defValue = DataModelHelper.Instance.ConvertLOTMinToKh(this.LampOperatingTime.DefaultValue) + " kh";
            string curValue = DataModelHelper.Instance.ConvertLOTMinToKh(this.LampOperatingTime.Value) + " kh";
            int decDefValue = DataModelHelper.Instance.ConvertLOTMinToKh(this.LampOperatingTime.DefaultValue);
            int expDecValue = DataModelHelper.Instance.ConvertLOTMinToKh(this.LampOperatingTime.Value);
            // The row is labelled with the per-instance group name, so each channel instance gets
            // its own label. This feature passes PropertyPgmName where the others pass an empty
            // string.
            grpLampOperatingTimeSummary.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => LampOperatingTime)), this.DisplayInSummary, this.GroupNameToBeDisplayedForEachInstance.ToString(), expDecValue, decDefValue, curValue, defValue, this.LampOperatingTime.PropertyPgmName));
            return lampoperatingTimesSummary;
        }

        /// <summary>
        /// Gets the property state.
        /// </summary>
        /// <typeparam name="T">retuen type</typeparam>
        /// <param name="action">action to be performed</param>
        /// <returns>property state</returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
                    if (action.Body is MemberExpression)
                    {
                        propertyName = ((MemberExpression)action.Body).Member.Name;
                    }
               // The extracted name is not used; every property of this feature shows black.
               return PropertyStates.Black;

        }

        /// <summary>
        /// Gets the Group state.
        /// </summary>
        /// <typeparam name="T">Customgroupbox object</typeparam>
        /// <param name="action">action to be performed</param>
        /// <returns>grp box state</returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
           
            string propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }
        
        /// <summary>
        /// Gets the group state.
        /// </summary>
        /// <param name="propertyName">property name to get the grp state</param>
        /// <returns>group state</returns>
        public Object GetGroupState(string propertyName)
        {
    
            // Only "LampOperatingTime" triggers validation. Any other name returns the box in
            // whatever state it last held.
            switch (propertyName)
            {
                case "LampOperatingTime":
                    // LampOperatingTime is an auto-property with no initial value, so it is null
                    // until assigned.
                    if (LampOperatingTime != null)
                    {
                        return GroupstatesValidationLampOperatingTime(ref grpLampOperatingTime);
                    }
                    else
                        return grpLampOperatingTime;
                default:
                    return grpLampOperatingTime;
            }

        } 

        /// <summary>
        /// Gets the group state list.
        /// </summary>
        /// <param name="propertyList">List of property names</param>
        /// <returns>
        /// enumeration CustomGroupBoxDM
        /// </returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (string property in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(property);
            }
        } 

        /// <summary>
        /// Resets all properties of the Device Models to its default values except the list of reset exempted properties.
        /// </summary>
        /// <returns>
        /// returns value to Reset all the controls in the class
        /// </returns>
        public override bool ResetDefault()
        {
            // Reset relies entirely on the base class; the Resetable attribute is what includes
            // LampOperatingTime.
            return base.ResetDefault();
        }

        #region DataValidation

        /// <summary>
        /// Method to get the state of LampOperatingTime group.
        /// </summary>
        /// <param name="grpLampOperatingTime">Lamp operating time Custom group</param>
        /// <returns>Customgroup state</returns>
        private object GroupstatesValidationLampOperatingTime(ref CustomGroupBoxDM grpLampOperatingTime)
        {
            if (LampOperatingTime != null)
            {
                // Both bounds are inclusive, and the check uses the raw minutes. The tooltip shows
                // the offending value converted to kh, matching the summary units.
                if ((LampOperatingTime.Value < LampOperatingTime.MinValue || LampOperatingTime.Value > LampOperatingTime.MaxValue))
                {
                    grpLampOperatingTime.AlertStatus = AlertStatus.Error;
                    grpLampOperatingTime.Tooltip = string.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_ValueOutOfRange, DataModelHelper.Instance.ConvertLOTMinToKh(this.LampOperatingTime.Value));
                }
                else
                {
                    grpLampOperatingTime.AlertStatus = AlertStatus.None;
                    grpLampOperatingTime.Tooltip = string.Empty;
                }
            }
            else
            {
                // A null property clears the error rather than keeping a stale one.
                grpLampOperatingTime.AlertStatus = AlertStatus.None;
                grpLampOperatingTime.Tooltip = string.Empty;
            }
            return grpLampOperatingTime;
        }

        #endregion
    }
}
