/*
 * Models the emergency-mode feature of a device: it holds an emergency DALI level and two lock
 * flags as PropertyBase<int> values, derives warning thresholds from them, renders them into a
 * feature summary and sets alert states on group boxes. The constructors receive the
 * operating-current feature and, optionally, the dimming-mode feature and a channel instance,
 * while the DALI settings feature is assigned later through FeatureDalisettings. The physical
 * minimum comes from a level table looked up against the operating current's PhysicalMinLevel,
 * using the linear or logarithmic column chosen by the DALI settings' DimmingCurve.
 * MinWarningDaliLevel feeds GetPropertyState, which colours the level row in ToSummary.
 * GetGroupState and GetGroupStateList write their results into two group-box fields that are
 * reused and returned on every call. Lock flags move between a single 0/2/4/6 code and two 0/1
 * values through GetEmergencyLockSettings and SetEmergencyLockLightLevel.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using ResourceProperty = Syrovio.Tuner4TRONIC.Resources.Properties.Resources;
using ResourceLanguage = Syrovio.Tuner4TRONIC.Resources.LanguageHandler;
using System.Windows.Media;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Defines a class for FeatureEmergencyMode.
    /// </summary>
    [Serializable]
    public class FeatureEmergencyMode : FeatureBase
    {
        /// <summary>
        /// Operating Current reference.
        /// </summary>
        FeatureOperatingCurrent featureOperatingCurrent;

        /// <summary>
        /// DALI Settings reference.
        /// </summary>
        FeatureDaliSettings featureDalisettings;

        #region Private Member Variables

        /// <summary>
        /// DaliLevel field.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> dalilevel;

        /// <summary>
        /// IsDcMainSelectedFor_Dalilevel field.
        /// </summary>
        private int isDcmainselectedforDalilevel;

        /// <summary>
        /// LockDali field.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> lockdali;

        /// <summary>
        /// LockLight field.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> lockLight;

        /// <summary>
        /// The min warning dali level value.
        /// </summary>
        private int minWarningDaliLevelValue;

        /// <summary>
        /// The min warning dali level value physics
        /// </summary>
        private int phyminWarningDaliLevelValue;

        /// <summary>
        /// The min warning dali level value physics
        /// </summary>
        private int phyminWarningDaliLevelValueLinear;

        /// <summary>
        /// The max warning dali level value.
        /// </summary>
        private int maxWarningDaliLevelValue;

        /// <summary>
        /// GroupBox to Dali level
        /// </summary>
        private CustomGroupBoxDM daliGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// GroupBox for CustomGrp
        /// </summary>
        private CustomGroupBoxDM customGrpBoxOtherSettings = new CustomGroupBoxDM();

        #endregion

        #region -Initialization
        /// <summary>
        /// Constructor for FeatureEmergencyMode class.
        /// </summary>
        public FeatureEmergencyMode() { }

        /// <summary>
        /// Constructor for FeatureEmergencyMode class.
        /// FeatureEmergencyMode
        /// </summary>
        /// <param name="featureOperatingCurrent">The feature operating current.</param>
        public FeatureEmergencyMode(FeatureOperatingCurrent featureOperatingCurrent) : base()
        {
            // With only this constructor, featureDimmingMode stays null, so
            // GroupNameToBeDisplayedForEachInstance returns null and
            // IsMultipleChannelModeEnabledForSelectedOperatingMode is false; summary labels are
            // then shown without a group prefix.
            this.featureOperatingCurrent = featureOperatingCurrent;

        }

        /// <summary>
        /// Used only to derive the per-instance group name and to ask whether the selected
        /// operating mode supports multiple instances; when null, both features are off.
        /// </summary>
        FeatureDimmingMode featureDimmingMode;

        /// <summary>
        /// Channel instance index passed with featureDimmingMode to the helper that builds the
        /// group name for this instance.
        /// </summary>
        private int channelinstanceValue;

        /// <summary>
        /// Constructor for FeatureEmergencyMode class.
        /// FeatureEmergencyMode
        /// </summary>
        /// <param name="featureOperatingCurrent">The feature operating current.</param>
        public FeatureEmergencyMode(FeatureOperatingCurrent featureOperatingCurrent,FeatureDimmingMode featureDimmingMode,int channelinstanceValue) : base()
        {
            // All three references are kept for the object's lifetime; featureDalisettings is
            // still null here and must be assigned through FeatureDalisettings before the
            // curve-based thresholds take effect.
            this.channelinstanceValue = channelinstanceValue;
            this.featureOperatingCurrent = featureOperatingCurrent;
            this.featureDimmingMode = featureDimmingMode;
        }

        #endregion

        #region -Public Properties


        /// <summary>
        /// Gets or sets DALIlevel 
        /// A DALI Level to be dimmed to when the defined event occurs. 
        /// Range and default value depend on setting of input "Limit default DALI Level to nominal Current"
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> Dalilevel
        {
            // Null until assigned. MinWarningDaliLevel and GetPropertyState read Dalilevel.Value
            // without a null check, so this property must be set before they are used; ToSummary
            // and GetGroupState check for null themselves.
            get { return dalilevel; }
            set
            {
                dalilevel = value;
                this.RaisePropertyChanged(() => this.Dalilevel);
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
            // Always true, and the value is passed to the FeatureSummary and to every summary row
            // this class creates.
            get { return true; }
        }

        /// <summary>
        /// Gets FeatureOrder in Summary
        /// </summary>
        public override int FeatureOrder
        {
            get { return 23; }
        }

        /// <summary>
        /// Gets or sets the DC main selection value for the DALI level.
        /// </summary>
        public int IsDcmainselectedfor_Dalilevel
        {
            get { return isDcmainselectedforDalilevel; }
            set
            {
                isDcmainselectedforDalilevel = value;
                this.RaisePropertyChanged(() => this.IsDcmainselectedfor_Dalilevel);
            }
        }


        /// <summary>
        /// Gets or sets LockDali
        /// Locks all DALI Parameters for change
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> LockDali
        {
            get { return lockdali; }
            set
            {
                lockdali = value;
                this.RaisePropertyChanged(() => this.LockDali);
            }
        }



        /// <summary>
        /// Gets or sets lockLight
        /// Locks the DC light level for change
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> LockLight
        {
            get { return lockLight; }
            set
            {
                lockLight = value;
                this.RaisePropertyChanged(() => this.LockLight);
            }
        }

        /// <summary>
        /// Gets or sets MinWarningDaliLevelValue property
        /// </summary>
        public int MinWarningDaliLevelValue
        {
            // Plain lower bound set from outside; MinWarningDaliLevel may raise it to the physical
            // minimum, depending on the dimming curve and the current DALI level.
            get { return minWarningDaliLevelValue; }
            set
            {
                minWarningDaliLevelValue = value;
                this.RaisePropertyChanged(() => this.MinWarningDaliLevelValue);
            }
        }

        /// <summary>
        /// Gets or sets PhyminWarningDaliLevelValue property
        /// </summary>
        public int PhyminWarningDaliLevelValue
        {
            get
            {
                if (featureOperatingCurrent != null)
                {
                    // Whenever an operating current is present, the stored field is ignored. The
                    // level table for DALI levels 1 to 255 is sorted by Dali, and the first entry
                    // whose logarithmic output reaches the operating current's PhysicalMinLevel is
                    // taken. The result is the lowest DALI level that is not below the physical
                    // minimum on the logarithmic curve.
                    return DataModelHelper.Instance.LoadLevelValues(1d, 255d)
                .OrderBy(y => y.Dali)
                .Where(x => (Convert.ToDouble(x.LogOutput) >= Convert.ToDouble(featureOperatingCurrent.PhysicalMinLevel)))
                .FirstOrDefault().Dali;
                }

                // The stored value is used only when no operating current was supplied, so the
                // setter has no visible effect on the getter while featureOperatingCurrent is set.
                return phyminWarningDaliLevelValue;
            }
            set
            {
                phyminWarningDaliLevelValue = value;
                this.RaisePropertyChanged(() => this.PhyminWarningDaliLevelValue);
            }
        }

        /// <summary>
        /// Gets or sets PhyminWarningDaliLevelValueLinear property
        /// </summary>
        public int PhyminWarningDaliLevelValueLinear
        {
            get
            {
                if (featureOperatingCurrent != null)
                {
                    // Same lookup as PhyminWarningDaliLevelValue but against the LinearOutput
                    // column; this value is used when the dimming curve is 1.
                    return DataModelHelper.Instance.LoadLevelValues(1d, 255d)
                .OrderBy(y => y.Dali)
                .Where(x => (Convert.ToDouble(x.LinearOutput) >= Convert.ToDouble(featureOperatingCurrent.PhysicalMinLevel)))
                .FirstOrDefault().Dali;

                }

                // Fallback to the value from the setter, which is reached only when
                // featureOperatingCurrent is null.
                return phyminWarningDaliLevelValueLinear;
            }
            set
            {
                phyminWarningDaliLevelValueLinear = value;
                this.RaisePropertyChanged(() => this.PhyminWarningDaliLevelValueLinear);
            }
        }

        /// <summary>
        /// Gets or sets MaxWarningDALILevelValue property
        /// </summary>
        public int MaxWarningDaliLevelValue
        {
            get { return maxWarningDaliLevelValue; }
            set
            {
                maxWarningDaliLevelValue = value;
                this.RaisePropertyChanged(() => this.MaxWarningDaliLevelValue);
            }
        }

        /// <summary>
        /// Get the Physical Min Level value
        /// </summary>
        public double PhysicalMinLevel
        {
            get
            {
                if (featureOperatingCurrent != null)
                {
                    return featureOperatingCurrent.PhysicalMinLevel;
                }

                // With no operating current, the physical minimum reads as 0.
                return 0;
            }
        }


        /// <summary>
        /// Gets or sets featureDalisettings 
        /// </summary>
        public FeatureDaliSettings FeatureDalisettings
        {
            // The constructors do not set this. Until it is set, MinWarningDaliLevel returns
            // MinWarningDaliLevelValue and GetPhysicalMinLevelBasedOnDimmingCurve returns 0.
            get { return featureDalisettings; }
            set
            {
                featureDalisettings = value;
                this.RaisePropertyChanged(() => this.FeatureDalisettings);
            }
        }

        /// <summary>
        /// Gets or sets MinWarningDaliLevel property
        /// </summary>
        public int MinWarningDaliLevel
        {
            get
            {
                // Curve 1 uses the linear physical minimum. The raised bound max(min, phymin) is
                // returned only when it is at or above the current DALI level; otherwise the plain
                // minimum is returned. Example: min 1, linear phymin 85. A level of 50 gives 85,
                // so 50 falls below the bound and turns Red. A level of 120 gives 1, so it stays
                // within the bound.
                if (featureDalisettings != null && featureDalisettings.DimmingCurve != null && featureDalisettings.DimmingCurve.Value == 1)
                {
                    if (Math.Max(this.MinWarningDaliLevelValue, this.PhyminWarningDaliLevelValueLinear) >= this.Dalilevel.Value)
                    {
                        return Convert.ToInt32(Math.Max(this.MinWarningDaliLevelValue, this.PhyminWarningDaliLevelValueLinear));
                    }
                    else
                    {
                        return this.MinWarningDaliLevelValue;
                    }
                }

                // Curve 0 applies the same rule with the logarithmic physical minimum.
                if (featureDalisettings != null && featureDalisettings.DimmingCurve != null && featureDalisettings.DimmingCurve.Value == 0)
                {
                    if (Math.Max(this.MinWarningDaliLevelValue, this.PhyminWarningDaliLevelValue) >= this.Dalilevel.Value)
                    {
                        return Convert.ToInt32(Math.Max(this.MinWarningDaliLevelValue, this.PhyminWarningDaliLevelValue));
                    }
                    else
                    {
                        return this.MinWarningDaliLevelValue;
                    }
                }

                // When the DALI settings have no DimmingCurve property, their own PhysicalMinLevel
                // is used directly as the lower bound.
                if (featureDalisettings != null && featureDalisettings.DimmingCurve == null)
                {
                    return featureDalisettings.PhysicalMinLevel;
                }

                // Reached when there are no DALI settings or when the curve value is neither 0 nor
                // 1.
                return this.MinWarningDaliLevelValue;
            }
        }

        public override string GroupNameToBeDisplayedForEachInstance
        {
            get
            {
                if (featureDimmingMode != null)
                {
                    // Only the dimming mode and the channel instance are passed to the helper; the
                    // group name is recomputed on each read.
                    return DataModelHelper.Instance.GetGroupNameToBeDisplayedBasedonInstance(featureDimmingMode, channelinstanceValue);
                }

                return null;
            }

        }
        public override bool IsMultipleChannelModeEnabledForSelectedOperatingMode
        {
            get
            {
                // Short-circuits, so the helper is never called with a null dimming mode.
                return (featureDimmingMode != null && DataModelHelper.Instance.CheckIfFeatureSupportsMultipleInstanceBasedonSelectedOperatingMode(featureDimmingMode));
            }
        }
        #endregion -Public Properties

        #region -Public Methods

        /// <summary>
        /// Gets the emergency lock settings.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="daliParameter">The dali parameter.</param>
        /// <param name="lockLight">The lock light.</param>
        public void GetEmergencyLockSettings(int value, out int daliParameter, out int lockLight)
        {
            // Decodes a combined lock code: 2 sets only the DALI lock, 4 only the light lock and 6
            // both. Every other value, including odd values such as 1 or 3, clears both. For
            // example, 4 gives daliParameter 0 and lockLight 1. This is the inverse of
            // SetEmergencyLockLightLevel for the four listed codes.
            switch (value)
            {
                case 0:
                    daliParameter = 0;
                    lockLight = 0;
                    break;
                case 2:
                    daliParameter = 1;
                    lockLight = 0;
                    break;
                case 4:
                    daliParameter = 0;
                    lockLight = 1;
                    break;
                case 6:
                    daliParameter = 1;
                    lockLight = 1;
                    break;
                default:
                    daliParameter = 0;
                    lockLight = 0;
                    break;
            }
        }

        /// <summary>
        /// Sets the emergency lock light level.
        /// </summary>
        /// <param name="lockDali">The lock dali.</param>
        /// <param name="lockLight">The lock light.</param>
        public int SetEmergencyLockLightLevel(int lockDali, int lockLight)
        {
            // Encodes the two 0/1 flags as lockDali*2 + lockLight*4, so (1,0) gives 2 and (1,1)
            // gives 6. Any flag outside 0 or 1 yields 0, the same as both unlocked.
            if (lockDali == 0 && lockLight == 0)
            {
                return 0;
            }
            else if (lockDali == 1 && lockLight == 0)
            {
                return 2;
            }
            else if (lockDali == 0 && lockLight == 1)
            {
                return 4;
            }
            else if (lockDali == 1 && lockLight == 1)
            {
                return 6;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates the summary.
        /// </summary>
        public override FeatureSummary ToSummary()
        {
            // The summary always has two groups in this order, detection enabled and then other
            // settings; a group stays empty when the properties it shows are null.
            FeatureSummary tempFeatureSummary = new FeatureSummary(ResourceLanguage.GetValue("IDS_Emergency"), this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            FeatureSummaryGroup groupDetectionEnabled = new FeatureSummaryGroup(ResourceLanguage.GetValue("IDS_DetectionEnabled"));
            FeatureSummaryGroup groupOtherSettings = new FeatureSummaryGroup(ResourceLanguage.GetValue("IDS_OtherSettings"));
            tempFeatureSummary.Groups = new List<FeatureSummaryGroup>();
            tempFeatureSummary.Groups.Add(groupDetectionEnabled);
            tempFeatureSummary.Groups.Add(groupOtherSettings);

            groupDetectionEnabled.Properties = new List<FeatureSummaryProperty>();
            groupOtherSettings.Properties = new List<FeatureSummaryProperty>();
            // The two branches differ only in the default columns of the Active row: a default of
            // 255 shows the default as "No", and any other default shows "Yes". In both branches
            // an actual value of 255 is shown as inactive with no level row.
            if (this.Dalilevel != null && this.Dalilevel.DefaultValue == 255)
            {
                // The group name and a dot are prefixed only when the name is non-empty and
                // multi-channel mode is enabled; otherwise the bare resource text is used.
                string activeToBeDisplayed = ((this.GroupNameToBeDisplayedForEachInstance != null) && (!string.IsNullOrEmpty(this.GroupNameToBeDisplayedForEachInstance)) && this.IsMultipleChannelModeEnabledForSelectedOperatingMode) ? this.GroupNameToBeDisplayedForEachInstance + "." + ResourceLanguage.GetValue("IDS_Active") : ResourceLanguage.GetValue("IDS_Active");
                string DALILeveltoBeDispliayed = ((this.GroupNameToBeDisplayedForEachInstance != null) && (!string.IsNullOrEmpty(this.GroupNameToBeDisplayedForEachInstance)) && this.IsMultipleChannelModeEnabledForSelectedOperatingMode) ? this.GroupNameToBeDisplayedForEachInstance + "." + ResourceLanguage.GetValue("IDS_DALILevelValue") : ResourceLanguage.GetValue("IDS_DALILevelValue");
                if (this.Dalilevel.Value == 255)
                {
                    groupDetectionEnabled.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, this.DisplayInSummary, activeToBeDisplayed, "No", "No", "No", "No", Dalilevel.PropertyPgmName));
                }
                else
                {
                    groupDetectionEnabled.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, this.DisplayInSummary, activeToBeDisplayed, "Yes", "No", "Yes", "No", Dalilevel.PropertyPgmName));
                    // The level row's colour comes from GetPropertyState(() => Dalilevel), which
                    // compares the value against MinWarningDaliLevel and MaxWarningDaliLevelValue.
                    groupDetectionEnabled.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => Dalilevel)), this.DisplayInSummary, DALILeveltoBeDispliayed, this.Dalilevel.Value, this.Dalilevel.DefaultValue, this.Dalilevel.Value, this.Dalilevel.DefaultValue, Dalilevel.PropertyPgmName));
                }
            }
            else if (Dalilevel != null)
            {
                string activeToBeDisplayed = ((this.GroupNameToBeDisplayedForEachInstance != null) && (!string.IsNullOrEmpty(this.GroupNameToBeDisplayedForEachInstance)) && this.IsMultipleChannelModeEnabledForSelectedOperatingMode) ? this.GroupNameToBeDisplayedForEachInstance + "." + ResourceLanguage.GetValue("IDS_Active") : ResourceLanguage.GetValue("IDS_Active");
                string DALILeveltoBeDispliayed = ((this.GroupNameToBeDisplayedForEachInstance != null) && (!string.IsNullOrEmpty(this.GroupNameToBeDisplayedForEachInstance)) && this.IsMultipleChannelModeEnabledForSelectedOperatingMode) ? this.GroupNameToBeDisplayedForEachInstance + "." + ResourceLanguage.GetValue("IDS_DALILevelValue") : ResourceLanguage.GetValue("IDS_DALILevelValue");
                if (this.Dalilevel.Value == 255)
                {
                    groupDetectionEnabled.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, this.DisplayInSummary, activeToBeDisplayed, "No", "Yes", "No", "Yes", Dalilevel.PropertyPgmName));
                }
                else
                {
                    groupDetectionEnabled.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, this.DisplayInSummary, activeToBeDisplayed, "Yes", "Yes", "Yes", "Yes", Dalilevel.PropertyPgmName));
                    // Same level row as in the default-255 branch; only the Active row's default
                    // texts above differ.
                    groupDetectionEnabled.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => Dalilevel)), this.DisplayInSummary, DALILeveltoBeDispliayed, this.Dalilevel.Value, this.Dalilevel.DefaultValue, this.Dalilevel.Value, this.Dalilevel.DefaultValue, Dalilevel.PropertyPgmName));
                }
            }

            // The row carries both the raw numbers and Yes/No texts; only a value of exactly 1
            // reads as "Yes".
            if (LockLight != null)
            {
                string lockDalilightToBeDispliayed = ((this.GroupNameToBeDisplayedForEachInstance != null) && (!string.IsNullOrEmpty(this.GroupNameToBeDisplayedForEachInstance)) && this.IsMultipleChannelModeEnabledForSelectedOperatingMode) ? this.GroupNameToBeDisplayedForEachInstance + "." + ResourceLanguage.GetValue("IDS_LockDCLightLevel") : ResourceLanguage.GetValue("IDS_LockDCLightLevel");
                string defaultlockLight = LockLight.DefaultValue == 1 ? "Yes" : "No";
                string actualValueLockLight = LockLight.Value == 1 ? "Yes" : "No";
                groupOtherSettings.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, this.DisplayInSummary, lockDalilightToBeDispliayed, LockLight.Value, LockLight.DefaultValue, actualValueLockLight, defaultlockLight, LockLight.PropertyPgmName));
            }

            // Built like the LockLight row, and added after it in the other-settings group.
            if (LockDali != null)
            {
                string lockDalitToBeDispliayed = ((this.GroupNameToBeDisplayedForEachInstance != null) && (!string.IsNullOrEmpty(this.GroupNameToBeDisplayedForEachInstance)) && this.IsMultipleChannelModeEnabledForSelectedOperatingMode) ? this.GroupNameToBeDisplayedForEachInstance + "." + ResourceLanguage.GetValue("IDS_LockDALIParameter") : ResourceLanguage.GetValue("IDS_LockDALIParameter");
                string defaultlockDali = LockDali.DefaultValue == 1 ? "Yes" : "No";
                string actualValueLockDali = LockDali.Value == 1 ? "Yes" : "No";
                groupOtherSettings.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, this.DisplayInSummary, lockDalitToBeDispliayed, LockDali.Value, LockDali.DefaultValue, actualValueLockDali, defaultlockDali, LockDali.PropertyPgmName));
            }
            return tempFeatureSummary;
        }


        /// <summary>
        /// Get the Property State 
        /// </summary>
        public override PropertyStates GetPropertyState<T>(System.Linq.Expressions.Expression<Func<T>> action)
        {
            // The property name is taken from the lambda body; any body that is not a member
            // access leaves the name empty, and the result falls to Black.
            string propertyName = string.Empty;
            if (action.Body is System.Linq.Expressions.MemberExpression)
            {
                propertyName = (action.Body as System.Linq.Expressions.MemberExpression).Member.Name;
            }

            switch (propertyName)
            {
                // Both spellings are accepted and map to the same state computed from the current
                // DALI level.
                case "Dalilevel":
                    return GetPropertystatesBasedonDaliLevelValue(Dalilevel.Value);

                case "DaliLevel":
                    return GetPropertystatesBasedonDaliLevelValue(Dalilevel.Value);
                default:
                    return PropertyStates.Black;
            }
        }

        /// <summary>
        /// Gets the state of the group.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns>
        /// Returns Group States
        /// </returns>
        public override CustomGroupBoxDM GetGroupState<T>(System.Linq.Expressions.Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is System.Linq.Expressions.MemberExpression)
            {
                propertyName = (action.Body as System.Linq.Expressions.MemberExpression).Member.Name;
            }

            // The cast holds because every path of GetGroupState(string) returns one of the two
            // CustomGroupBoxDM fields.
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }

        /// <summary>
        /// Gets the group state.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public object GetGroupState(string propertyName)
        {
            switch (propertyName)
            {
                // Both spellings resolve to the same validation, since callers pass either the
                // property name "Dalilevel" or the "DaliLevel" key.
                case "Dalilevel":
                case "DaliLevel":
                    if (Dalilevel != null)
                    {
                        // The field is passed by ref and the same instance is mutated and
                        // returned, so all callers share one group-box object whose state reflects
                        // the last validation.
                        return GroupstatesValidationDaliLevelValue(Dalilevel, ref daliGrpBox);
                    }

                    break;
                // Maps the "LockDaliLevel" key to the LockDali property and its other-settings
                // group box.
                case "LockDaliLevel":
                    if (LockDali != null)
                    {
                        return GroupStatesValidationLockDali(LockDali.Value, ref customGrpBoxOtherSettings);
                    }

                    break;
                default:
                    // Unknown names return the DALI group box unchanged, keeping whatever state it
                    // held after its last validation.
                    return daliGrpBox;
            }

            // Reached when the requested property is null; the DALI group box is returned without
            // being revalidated.
            return daliGrpBox;
        }

        /// <summary>
        /// Gets the state of the group.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <returns>Returns List Of Group States</returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // Evaluated lazily: validation runs only as the caller enumerates, yielding one result
            // per name in list order, so a duplicated name yields the same shared instance twice.
            foreach (var prop in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(prop);
            }
        }

        #endregion -Public Methods

        #region -Private Methods

        /// <summary>
        /// Group State Validation for DALI level
        /// </summary>
        private CustomGroupBoxDM GroupstatesValidationDaliLevelValue(PropertyBase<int> dalivalue, ref CustomGroupBoxDM custDM)
        {
            // Checks run in order: the range error first, then 0 and 255 as values that raise no
            // alert, and only then the physical-minimum warning. Example: range 0 to 255, physical
            // minimum 85. A value of 40 gives Warning with 85 in the tooltip, while 0 gives no
            // alert even though it is below 85.
            int phyminvalue = GetPhysicalMinLevelBasedOnDimmingCurve();
            if (dalivalue.Value < dalivalue.MinValue || dalivalue.Value > dalivalue.MaxValue)
            {
                custDM.AlertStatus = AlertStatus.Error;
                custDM.Tooltip = string.Format(ResourceProperty.IDS_ValueOutOfRange, dalivalue.Value);
            }
            else if (dalivalue.Value == 0)
            {
                custDM.AlertStatus = AlertStatus.None;
                custDM.Tooltip = string.Empty;
            }
            else if (dalivalue.Value == 255)
            {
                custDM.AlertStatus = AlertStatus.None;
                custDM.Tooltip = string.Empty;
            }
            else if (dalilevel.Value < phyminvalue)
            {
                custDM.AlertStatus = AlertStatus.Warning;
                custDM.Tooltip = string.Format(ResourceProperty.IDS_OutOfRange, phyminvalue); 
            }
            else
            {
                custDM.AlertStatus = AlertStatus.None;
                custDM.Tooltip = string.Empty;
            }

            return custDM;
        }



        /// <summary>
        /// Group State Validation for LockDali
        /// </summary>
        private CustomGroupBoxDM GroupStatesValidationLockDali(int lockdali, ref CustomGroupBoxDM customGrpOtherSettings)
        {
            // Only a value of exactly 1 counts as locked and raises the warning; any other value
            // clears the alert.
            if (lockdali == 1)
            {
                customGrpOtherSettings.AlertStatus = AlertStatus.Warning;
                customGrpOtherSettings.Tooltip = ResourceProperty.IDS_LockedDaliParametersWarning;
            }
            else
            {
                customGrpOtherSettings.AlertStatus = AlertStatus.None;
                customGrpOtherSettings.Tooltip = string.Empty;
            }

            return customGrpOtherSettings;
        }


        /// <summary>
        /// Get The Current PropertyState depending upon Dali Level Value given.
        /// </summary>
        /// <param name="dalivalue">Gets DALIValue</param>
        /// <returns>Returns the Property State</returns>
        
        private PropertyStates GetPropertystatesBasedonDaliLevelValue(int dalivalue)
        {
            // Zero is treated as Black before the range test, so it is never Red even when the
            // lower bound is above 0. Values outside [MinWarningDaliLevel,
            // MaxWarningDaliLevelValue] are Red, and all others are Black.
            if (dalivalue == 0 )
            {
                return PropertyStates.Black;
            }
            else if (dalivalue < MinWarningDaliLevel || dalivalue > MaxWarningDaliLevelValue)
            {
                return PropertyStates.Red;
            }
            else if (dalivalue == 255)
            {
                return PropertyStates.Black;
            }

            return PropertyStates.Black;
        }

        /// <summary>
        /// Chooses the physical minimum by dimming curve, like MinWarningDaliLevel, but without
        /// combining it with MinWarningDaliLevelValue. It returns 0 when there are no DALI settings
        /// or the curve is neither 0 nor 1, and then the below-minimum warning is never raised for
        /// non-negative levels.
        /// </summary>
        private int GetPhysicalMinLevelBasedOnDimmingCurve()
        {
            int phypminvalue = 0;

            if (featureDalisettings != null && featureDalisettings.DimmingCurve != null && featureDalisettings.DimmingCurve.Value == 1)
            {
                phypminvalue = PhyminWarningDaliLevelValueLinear;
            }
            else if (featureDalisettings != null && featureDalisettings.DimmingCurve != null && featureDalisettings.DimmingCurve.Value == 0)
            {
                phypminvalue = PhyminWarningDaliLevelValue;
            }
            else if (featureDalisettings != null && featureDalisettings.DimmingCurve == null)
            {
                phypminvalue = featureDalisettings.PhysicalMinLevel;
            }
          return phypminvalue;

        }

        #endregion -Private Methods
    }
}
