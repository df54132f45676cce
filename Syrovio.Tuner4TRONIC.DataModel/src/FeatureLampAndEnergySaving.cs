using Syrovio.Tuner4TRONIC.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.DataModel.Helper;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Class represents Lamp and energy saving
    /// </summary>
    [Serializable]
    public class FeatureLampAndEnergySaving : FeatureBase
    {
        /// <summary>
        /// Sets the Activate Burn in group state.
        /// </summary>
        /// <value>
        /// The custom grp box activate burn in.
        /// </value>
        private CustomGroupBoxDM customGrpBoxActivateBurnIn = new CustomGroupBoxDM();

      
        /// <summary>
        /// Gets or sets the activate burn in enabled.
        /// </summary>
        /// <value>
        /// The activate burn in enabled.
        /// </value>
        [NonSerialized]
        PropertyBase<int> activateBurnInEnabled;

        /// <summary>
        /// Gets or sets the activate burn in enabled.
        /// </summary>
        /// <value>
        /// The activate burn in enabled.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ActivateBurnInEnabled
        {
            get
            {
                return activateBurnInEnabled;
            }
            set
            {
                activateBurnInEnabled = value;
                // Passing the property through a lambda keeps the notification name in step with
                // the property name if it is renamed.
                RaisePropertyChanged(() => ActivateBurnInEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the burn in time.
        /// </summary>
        /// <value>
        /// The burn in time.
        /// </value>
        [NonSerialized]
        PropertyBase<int> burnInTime;

        /// <summary>
        /// Gets or sets the burn in time.
        /// </summary>
        /// <value>
        /// The burn in time.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> BurnInTime
        {
            get
            {
                return burnInTime;
            }
            set
            {
                burnInTime = value;
                RaisePropertyChanged(() => BurnInTime);
            }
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
        /// Gets the feature Order.
        /// </summary>
        /// <value>
        /// The feature order.
        /// </value>
        public override int FeatureOrder
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// Gets or sets the LampOperationMode
        /// </summary>
        /// <value>
        /// The Lamp operation mode.
        /// </value>
        [NonSerialized]
        PropertyBase<int> lampOperationMode;

        /// <summary>
        /// Gets or sets the LampOperationMode
        /// </summary>
        /// <value>
        /// The Lamp operation mode.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> LampOperationMode
        {
            get
            {
                return lampOperationMode;
            }
            set
            {
                lampOperationMode = value;
                RaisePropertyChanged(() => LampOperationMode);
            }
        }


        /// <summary>
        /// return appropriate state by comparing Physical value with Nominal value
        /// </summary>
        /// <typeparam name="T">generic type</typeparam>
        /// <param name="action"> Indirect use of reflection</param>
        /// <returns>
        /// returns black for appropriate values else it displays as red
        /// </returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            // Only a plain member access such as () => BurnInTime yields a name. Any other
            // expression leaves the name empty and falls through to black.
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            switch (propertyName)
            {
                // The match is on the public property name, so the lambda must reference
                // BurnInTime and not its backing field.
                case "BurnInTime":
                    return GetPropertystatesBurnInTime(BurnInTime.Value);
            }
            // Every other property, including LampOperationMode and ActivateBurnInEnabled, is
            // always shown black.
            return PropertyStates.Black;
        }

        /// <summary>
        /// Get Burnintime in Hours
        /// </summary>
        /// <param name="burninTime">Burnin Time value</param>
        /// <returns>Calculated Burnin hours</returns>
        public int BurninTimeHours(int burninTime)
        {
            // Integer division truncates toward zero, so 150 gives 2 and 59 gives 0. The outer
            // conversion leaves the value unchanged.
            return Convert.ToInt32( Convert.ToInt32(burninTime)/ 60);
        }

        /// <summary>
        /// Get Burnintime in Minutes
        /// </summary>
        /// <param name="burninTime">Burnin Time value</param>
        /// <returns>Calculated Burnin Minutes</returns>
        public int BurninTimeMinutes(int burninTime)
        {
            // Multiplies by 60 with no overflow check; under the default unchecked arithmetic, any
            // input above about 35.7 million wraps to a wrong value.
            return Convert.ToInt32(burninTime*60);
        }
      
        /// <summary>
        /// Convert the device setttings to summary.
        /// </summary>
        /// <returns>
        /// returns the summary.
        /// </returns>
        public override FeatureSummary ToSummary()
        {
            FeatureSummary lampSummary = new FeatureSummary("Lamp and Energy Saving", this.DisplayInSummary,Programming, IsFeatureDisplayedInUI);
            FeatureSummaryGroup grpLampOperatingMode = new FeatureSummaryGroup("Lamp Operation Mode");
            FeatureSummaryGroup grpActivateBurnin = new FeatureSummaryGroup("Activate Burn in");
            lampSummary.Groups = new List<FeatureSummaryGroup>();
            lampSummary.Groups.Add(grpLampOperatingMode);
            lampSummary.Groups.Add(grpActivateBurnin);

            grpLampOperatingMode.Properties = new List<FeatureSummaryProperty>();
            grpActivateBurnin.Properties = new List<FeatureSummaryProperty>();

            // The one mode value is shown as two rows. "BOOST" reads Yes when the value is 0, and
            // "Lamp and Energy Saving" reads Yes when it is 1. Any other value shows No on both
            // rows.
            string inputDefault = LampOperationMode.Value == 0 ? "Yes" : "No";
            string defValue = LampOperationMode.DefaultValue == 0 ? "Yes" : "No";
            // The second row's default text is the inverse of the first row's. A default of 0
            // gives "Yes" for BOOST and "No" here; any other default gives the opposite.
            string bw = LampOperationMode.DefaultValue == 0 ? "No" : "Yes";
            string inputValue = LampOperationMode.Value == 1 ? "Yes" : "No";
            if (LampOperationMode.Value == 0)
            {
                grpLampOperatingMode.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => LampOperationMode)), this.DisplayInSummary, "BOOST", LampOperationMode.Value, LampOperationMode.DefaultValue, inputDefault, defValue, string.Empty));
                grpLampOperatingMode.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => LampOperationMode)), this.DisplayInSummary, "Lamp and Energy Saving", LampOperationMode.Value, LampOperationMode.DefaultValue, inputValue, bw, string.Empty));
            }
            else
            {
                grpLampOperatingMode.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => LampOperationMode)), this.DisplayInSummary, "BOOST", LampOperationMode.Value, LampOperationMode.DefaultValue, inputDefault, defValue, string.Empty));
                grpLampOperatingMode.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => LampOperationMode)), this.DisplayInSummary, "Lamp and Energy Saving", LampOperationMode.Value, LampOperationMode.DefaultValue, inputValue, bw, string.Empty));


            }
            // Burn in counts as active only when the value is exactly 1; any other value shows
            // "No".
            string defValueactiBurnIn = ActivateBurnInEnabled.DefaultValue == 1 ? "Yes" : "No";
            string currentValueBurnIn = ActivateBurnInEnabled.Value == 1 ? "Yes" : "No";
            grpActivateBurnin.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => ActivateBurnInEnabled)), this.DisplayInSummary, "Active", ActivateBurnInEnabled.Value, ActivateBurnInEnabled.DefaultValue, currentValueBurnIn, defValueactiBurnIn, string.Empty));
            // The burn-in time row is added only while burn in is active, so the group holds one
            // row when inactive and two when active.
            if (ActivateBurnInEnabled.Value == 1)
            {
                // Times are shown in whole hours through BurninTimeHours; a stored 150 is
                // displayed as "2 h".
                string defVlaueburnintime = this.BurninTimeHours(BurnInTime.DefaultValue) + " h";
                string currentValueburnintime = this.BurninTimeHours(BurnInTime.Value) + " h";
                grpActivateBurnin.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => BurnInTime)), this.DisplayInSummary, "Burn in Time", BurnInTime.Value, BurnInTime.DefaultValue, currentValueburnintime, defVlaueburnintime, string.Empty));
                
            }

            return lampSummary;
        }

        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            // A non-member expression gives an empty name, which maps to the burn-in group box
            // without validation.
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }

        /// <summary>
        /// Gets the group state.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>state value</returns>
        public Object GetGroupState(string propertyName)
        {
            // Every name maps to the same burn-in group box. Only "BurnInTime" re-validates it
            // first; other names get whatever state it last held.
            switch (propertyName)
            {
                case "BurnInTime":
                    // The backing field is not serialized, so BurnInTime can be null after
                    // deserialization until it is reassigned. The box is then returned unchanged.
                    if (BurnInTime != null)
                    {
                        return ActivateBurnInGroupstatesValidation(ref customGrpBoxActivateBurnIn);
                    }
                    else
                        return customGrpBoxActivateBurnIn;
                    default:
                    return customGrpBoxActivateBurnIn;
            }
        }

        /// <summary>
        ///  Get grp state by the property list passed to method
        /// </summary>
        /// <param name="propertyList">list of properties to handle grp state value</param>
        /// <returns>objects of type CustomGroupBoxDM list</returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // The sequence is lazy, so each group is validated only as the caller enumerates it.
            // The same box instance may appear several times.
            foreach (var property in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(property);
            }
        }

        #region Private Method
        /// <summary>
        /// Method to get the property state of the burn in time.
        /// It is gray when burn in is not activated, otherwise black.
        /// </summary>
        /// <param name="burninTime">burn in time value </param>
        /// <returns>
        /// returns gray when burn in is inactive else black
        /// </returns>
        private PropertyStates GetPropertystatesBurnInTime(int burninTime)
        {
            // Only the value 0 grays the time out; any other value, not just 1, leaves it black.
            if (ActivateBurnInEnabled.Value == 0)
            {
                return PropertyStates.Gray;
            }
            return PropertyStates.Black;
        }
        #endregion

        #region DataValidation
        /// <summary>
        /// Method to get the group state based on the burn in time range. 
        /// </summary>
        /// <param name="customGrpBoxActivateBurnIn">object to hold the state and tool tip</param>
        /// <returns>object with alert status and tooltip text</returns>
        private CustomGroupBoxDM ActivateBurnInGroupstatesValidation(ref CustomGroupBoxDM customGrpBoxActivateBurnIn)
        {
            // Both bounds are inclusive, so MinValue and MaxValue themselves are valid. The box is
            // changed in place, so every holder of this instance sees the new state.
            if (BurnInTime.Value < BurnInTime.MinValue || BurnInTime.Value > BurnInTime.MaxValue)
            {
                customGrpBoxActivateBurnIn.AlertStatus = AlertStatus.Error;
                customGrpBoxActivateBurnIn.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_Invalid;
            }
            else
            {
                customGrpBoxActivateBurnIn.AlertStatus = AlertStatus.None;
                customGrpBoxActivateBurnIn.Tooltip = string.Empty;
            }
            return customGrpBoxActivateBurnIn;
        }
        #endregion



    }
}
