/*
 * Exposes a FeatureDimming model to the features tab: a selection flag, a choice between a
 * logarithmic and a linear dimming curve, and a minimum dimming level shown as a rounded output
 * value. Levels are stored in the model as DALI values and converted through the
 * DataModelHelper.T4TLevelValues table, reading the LogOutput column when DimmingCurve is 0 and
 * LinearOutput otherwise. BindDataModelToUI loads model values into fields, the setters push UI
 * edits back into the model, and RefreshUI re-raises notifications and recomputes the settings
 * group box state and the feature icon. Changing the curve re-converts the current level so it
 * lands on a table entry of the new curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.ProductionSettings;
using Syrovio.Tools;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public class DimmingVM : BaseFeatureVM
    {
        #region private model obj/private members
        private FeatureDimming featureDimming;
        private bool available = true;
        private string featureStateIcon;
        private bool selected;
        private Guid guid;
        private DuplexCommunicator duplexCommunicator;
        private DuplexCommunicator duplexCommunicatortoBroadcast;
        private bool dimmingCurve;
        private double minimumDimmingLevel;
        private CustomGroupBoxDM grpSettings;
        private List<double> minimumDimmingLevelValues;
        #endregion //private model obj

        #region Constructor/destructor
        /// <summary>
        /// A null model leaves the view-model marked unavailable, with no communicators, guid or
        /// bound values.
        /// </summary>
        public DimmingVM(FeatureDimming featureDimming, Guid guid)
        {
            if (featureDimming == null)
            {
                this.Available = false;
                return;
            }
            this.featureDimming = featureDimming;
            duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            duplexCommunicator = new DuplexCommunicator(guid, "DimmingVM");
            this.Available = true;
            this.guid = guid;
            BindDataModelToUI();
        }

        #endregion

        #region public properties

        public sealed override bool Available
        {
            get
            {
                return available;
            }
            set
            {
                available = value;
            }
        }

        public override bool Enabled
        {
            get
            {
                return (this.featureDimming == null) || (this.featureDimming.Programming && IsCurrentECGSelectedForProgramming);
            }
        }

        public override string FeatureStateIcon
        {
            get
            {
                return this.featureStateIcon;
            }
            set
            {
                this.featureStateIcon = value;
                RaisePropertyChanged(() => this.FeatureStateIcon);
            }
        }

        public override string FeatureName
        {
            get
            {
                return "DimmingVM";
            }
        }

        public override string Title
        {
            get
            {
                return Resources.Properties.Resources.IDS_Dimming;
            }
        }

        public override bool Selected
        {
            get
            {
                // Reads false while the current ECG is not selected, even if the model has
                // Programming set.
                return (IsCurrentECGSelectedForProgramming && selected);
            }
            set
            {
                featureDimming.Programming = value;
                selected = value;
                // The four-part message (source tag, program name, view-model name, value) goes to
                // a receiver list holding only this view-model's guid; nothing is sent while
                // IsBusy is set.
                if (!IsBusy)
                {
                    string source = "Selected";
                    string name = this.featureDimming.PgmName;
                    string vmName = "DimmingVM";
                    string valueToBeBroadcasted = value.ToString();
                    string[] msgToBroadcast = { source, name, vmName, valueToBeBroadcasted };

                    string[] lstReceiver = { guid.ToString() };
                    duplexCommunicatortoBroadcast.OnChanged(this.selected, MsgToBroadcast(msgToBroadcast, lstReceiver));
                }
                RaisePropertyChanged(() => this.CheckBoxIcon);
                RaisePropertyChanged(() => this.Selected);
                GetLatest();
            }
        }

        public bool DimmingCurve
        {
            get
            {
                return dimmingCurve;
            }
            // The new curve is stored as 0 or 1 and then the current level is carried across to
            // it, so only a curve that exists in the model triggers the conversion.
            set
            {
                dimmingCurve = value;
                if (featureDimming.DimmingCurve != null)
                {
                    featureDimming.DimmingCurve.Value = Convert.ToInt32(dimmingCurve);
                    if (featureDimming.DimmingCurve.Value == 0)
                    {
                        // Logarithmic curve: the displayed level is turned into a DALI value on
                        // the log scale, then mapped back through the table, so the displayed
                        // number becomes the rounded LogOutput of the DALI value that was actually
                        // stored.
                        featureDimming.DimmingLevel.Value = DataModelHelper.Instance.GetDALIValueFromLevel(minimumDimmingLevel);
                        // When no table row has that DALI value, the null-conditional read yields
                        // a null that converts to 0.
                        minimumDimmingLevel = Math.Round(Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == featureDimming.DimmingLevel.Value).FirstOrDefault()?.LogOutput));
                        MinimumDimmingLevelValues = GetMinimumDimmingLevelList(featureDimming.DimmingLevel.IsOffSupported, featureDimming.DimmingLevel.Off, featureDimming.DimmingLevel.MinValue, featureDimming.DimmingLevel.MaxValue, featureDimming.DimmingCurve.Value);
                    }
                    else
                    {
                        // Linear curve: the same round trip as above, but through the linear
                        // conversion and the LinearOutput column.
                        featureDimming.DimmingLevel.Value = DataModelHelper.Instance.GetDALIValueFromLevelForLinearDimmingCurve(minimumDimmingLevel);
                        minimumDimmingLevel = Math.Round(Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == featureDimming.DimmingLevel.Value).FirstOrDefault()?.LinearOutput));
                        MinimumDimmingLevelValues = GetMinimumDimmingLevelList(featureDimming.DimmingLevel.IsOffSupported, featureDimming.DimmingLevel.Off, featureDimming.DimmingLevel.MinValue, featureDimming.DimmingLevel.MaxValue, featureDimming.DimmingCurve.Value);
                    }
                }
                // The group box state is taken for this property, and RefreshUI below then
                // replaces it with the state for MinimumDimmingLevel.
                grpSettings = featureDimming.GetGroupState(() => this.DimmingCurve);
                RaisePropertyChanged(() => this.SettingsGroupStatus);
                RaisePropertyChanged(() => this.DimmingCurve);
                RaisePropertyChanged(() => MinimumDimmingLevel);
                RefreshUI();
                GetFeatureState(featureDimming);
            }
        }

        public double MinimumDimmingLevel
        {
            get
            {
                return minimumDimmingLevel;
            }
            // The entered level is stored as shown and converted to a DALI value with the
            // conversion of the current curve; without a curve in the model only the field
            // changes.
            set
            {
                minimumDimmingLevel = value;
                if (featureDimming.DimmingCurve != null)
                {
                    if (featureDimming.DimmingCurve.Value == 0)
                    {
                        featureDimming.DimmingLevel.Value = DataModelHelper.Instance.GetDALIValueFromLevel(minimumDimmingLevel);
                    }
                    else
                    {
                        featureDimming.DimmingLevel.Value = DataModelHelper.Instance.GetDALIValueFromLevelForLinearDimmingCurve(minimumDimmingLevel);
                    }
                }
                RaisePropertyChanged(() => this.MinimumDimmingLevel);
                grpSettings = featureDimming.GetGroupState(() => this.MinimumDimmingLevel);
                RaisePropertyChanged(() => this.SettingsGroupStatus);
                RefreshUI();
                GetFeatureState(featureDimming);
            }
        }

        /// <summary>
        /// The lowest selectable level, found by looking up the model's DALI MinValue in the table
        /// and rounding the output of the current curve.
        /// </summary>
        public double MinimumDimmingLevelMinValue
        {
            get
            {
                if (featureDimming.DimmingCurve.Value == 0)
                {
                    return Math.Round(Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == featureDimming.DimmingLevel.MinValue).FirstOrDefault().LogOutput));
                }
                return Math.Round(Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == featureDimming.DimmingLevel.MinValue).FirstOrDefault().LinearOutput));
            }
        }

        /// <summary>
        /// The highest selectable level, found the same way from the model's DALI MaxValue.
        /// </summary>
        public double MinimumDimmingLevelMaxValue
        {
            get
            {
                if (featureDimming.DimmingCurve.Value == 0)
                {
                    return Math.Round(Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == featureDimming.DimmingLevel.MaxValue).FirstOrDefault().LogOutput));
                }
                return Math.Round(Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == featureDimming.DimmingLevel.MaxValue).FirstOrDefault().LinearOutput));
            }
        }

        public CustomGroupBoxDM SettingsGroupStatus
        {
            get
            {
                // When the feature is not being programmed or the ECG is not selected, the alert
                // and tooltip are cleared on the stored group box object itself, so an inactive
                // feature shows no alert.
                if (!this.featureDimming.Programming || !IsCurrentECGSelectedForProgramming)
                {
                    grpSettings.AlertStatus = AlertStatus.None;
                    grpSettings.Tooltip = string.Empty;
                    return grpSettings;
                }
                return grpSettings;
            }

            set
            {
                grpSettings = value;
                RaisePropertyChanged(() => this.SettingsGroupStatus);
            }
        }

        public List<double> MinimumDimmingLevelValues
        {
            get
            {
                return minimumDimmingLevelValues;
            }
            set
            {
                minimumDimmingLevelValues = value;
                RaisePropertyChanged(() => this.MinimumDimmingLevelValues);
            }
        }

        #endregion /* Properities ends */

        #region public methods

        /// <summary>
        /// Fields are set directly here so that the DimmingCurve setter's conversion does not run,
        /// but MinimumDimmingLevel is assigned through its property, so its setter writes the
        /// rounded level back to the model as a DALI value and refreshes the UI.
        /// </summary>
        public override void BindDataModelToUI()
        {
            selected = featureDimming.Programming;
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => this.CheckBoxIcon);
            if (featureDimming.DimmingCurve != null)
            {
                // Curve value 0 means logarithmic (false); any other value reads as linear (true).
                dimmingCurve = featureDimming.DimmingCurve.Value == 0 ? false : true;
            }
            if (featureDimming.DimmingLevel != null && featureDimming.DimmingCurve != null)
            {
                if (featureDimming.DimmingCurve.Value == 0)
                {
                    // The model's DALI level is shown as the rounded output of the active curve,
                    // and the list of choices is rebuilt for that curve.
                    MinimumDimmingLevel = Math.Round(Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == featureDimming.DimmingLevel.Value).FirstOrDefault().LogOutput));
                    MinimumDimmingLevelValues = GetMinimumDimmingLevelList(featureDimming.DimmingLevel.IsOffSupported, featureDimming.DimmingLevel.Off, featureDimming.DimmingLevel.MinValue, featureDimming.DimmingLevel.MaxValue, featureDimming.DimmingCurve.Value);
                }
                else
                {
                    MinimumDimmingLevel = Math.Round(Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == featureDimming.DimmingLevel.Value).FirstOrDefault().LinearOutput));
                    MinimumDimmingLevelValues = GetMinimumDimmingLevelList(featureDimming.DimmingLevel.IsOffSupported, featureDimming.DimmingLevel.Off, featureDimming.DimmingLevel.MinValue, featureDimming.DimmingLevel.MaxValue, featureDimming.DimmingCurve.Value);
                }
                RaisePropertyChanged(() => this.MinimumDimmingLevel);
            }
            RefreshUI();
        }

        public override void GetLatest()
        {

            RefreshUI();
        }

        internal override bool CanShowResetWarning()
        {
            return this.featureDimming.CanResetToDefault();
        }

        /// <summary>
        /// Rebinds from the model only when the reset reports a change, and returns true in both
        /// cases.
        /// </summary>
        internal sealed override bool ResettoDefaultValue()
        {
            if (this.featureDimming != null && this.featureDimming.ResetDefault())
            {
                BindDataModelToUI();
            }
            return true;
        }

        internal override void RefreshUI()
        {
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => this.Enabled);
            RaisePropertyChanged(() => this.DimmingCurve);
            RaisePropertyChanged(() => this.MinimumDimmingLevel);
            // The group box state is always recomputed for MinimumDimmingLevel before
            // SettingsGroupStatus is raised, so the getter returns the latest state.
            grpSettings = featureDimming.GetGroupState(() => this.MinimumDimmingLevel);
            RaisePropertyChanged(() => this.SettingsGroupStatus);
            RaisePropertyChanged(() => this.MinimumDimmingLevelMinValue);
            RaisePropertyChanged(() => this.MinimumDimmingLevelMaxValue);
            GetFeatureState(featureDimming);
        }

        /// <summary>
        /// Sets FeatureStateIcon from the highest alert among the MinimumDimmingLevel and
        /// DimmingCurve group states, and reports None when the feature is inactive or the model is
        /// null.
        /// </summary>
        private AlertStatus GetFeatureState(FeatureDimming featureDimming)
        {
            AlertStatus state = AlertStatus.None;
            if (featureDimming != null)
            {
                List<string> propertyNames = new List<string>();
                propertyNames.Add("MinimumDimmingLevel");
                propertyNames.Add("DimmingCurve");
                if (!featureDimming.Programming || !IsCurrentECGSelectedForProgramming)
                {
                    state = AlertStatus.None;
                }
                else
                {
                    // Relies on the ordering of AlertStatus values; for example one Warning and
                    // one Error group give Error.
                    foreach (CustomGroupBoxDM grp in featureDimming.GetGroupStateList(propertyNames).ToList())
                    {
                        if (grp.AlertStatus > state)
                        {
                            state = grp.AlertStatus;
                        }
                    }
                }
            }
            // Only Warning and Error get an icon; None, Info and any other value clear it.
            switch (state)
            {
                case AlertStatus.None:
                    FeatureStateIcon = string.Empty;
                    break;
                case AlertStatus.Info:
                    FeatureStateIcon = string.Empty;
                    break;
                case AlertStatus.Warning:
                    FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
                    break;
                case AlertStatus.Error:
                    FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
                    break;
                default:
                    FeatureStateIcon = string.Empty;
                    break;
            }

            return state;
        }

        /// <summary>
        /// Builds the rounded output values a user can pick for DALI values between the minimum and
        /// maximum, using the column of the given curve; the off flag and off value are not read.
        /// </summary>
        private List<double> GetMinimumDimmingLevelList(bool offSupported, int offValue, double dimmingLevelMinValue, double dimmingLevelMaxValue, int dimmingCurve)
        {
            List<double> returnValues = new List<double>();      

            if (dimmingLevelMinValue < dimmingLevelMaxValue && dimmingLevelMinValue != dimmingLevelMaxValue)
            {
                // Example: with min 1, max 254 and curve 0, DALI 1 to 84 are left out and DALI 85
                // to 254 each add their rounded LogOutput; with a linear curve every DALI in range
                // adds its rounded LinearOutput.
                foreach (var val in DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali >= dimmingLevelMinValue && x.Dali <= dimmingLevelMaxValue).ToList())
                {
                    // DALI 0 always adds 0 and DALI 255 is skipped, whatever the curve.
                    if (val.Dali == 0)
                    {
                        returnValues.Add(0);
                    }
                    else if (val.Dali != 255)
                    {
                        if (dimmingCurve == 0)
                        {
                            if (val.Dali >= 85)
                            {
                                returnValues.Add(Math.Round(Convert.ToDouble(val.LogOutput)));
                            }
                        }
                        else
                        {
                            returnValues.Add(Math.Round(Convert.ToDouble(val.LinearOutput)));
                        }
                    }
                }
                // Rounding can make neighbouring DALI values give the same number, so repeats are
                // removed and first-seen order is kept.
                return returnValues.Distinct().ToList();
            }
            // When min is not below max, the list holds one formatted value, the output derived
            // from the minimum DALI value.
            returnValues.Add(DataModelHelper.Instance.GetFormattdValue(DataModelHelper.GetOutputValueFromDali(dimmingLevelMinValue)));
            return returnValues;
        }

        #endregion
    }
}
