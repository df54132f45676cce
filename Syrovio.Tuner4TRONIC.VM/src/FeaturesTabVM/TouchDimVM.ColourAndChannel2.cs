/*
 * Exposes the colour-temperature settings (mains power-on colour and operative switch-on colour)
 * and the channel-2 light levels and push-button switches as bindable properties over the data
 * model object featureTDCF. Each value setter stores the value in a backing field shared with the
 * rest of the partial class and writes it into the matching featureTDCF item when that item
 * exists. It then raises change notifications for the value and the properties derived from it,
 * and calls GetFeatureState; some setters also recompute a group-box state, report to the master
 * or refresh the chart. Min, max and off getters read the data model item and fall back to 0 when
 * it is absent. Checkbox setters compute a new value and assign it through the value setter, so
 * they follow the same update path.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// ViewModel for TD_CF UserControl
    /// </summary>
    public partial class TouchDimVM : BaseFeatureVM, ITDCFVM
    {
        #region Mains power on colour

        /// <summary>
        /// Get or Set MainsPowerOnColourValue
        /// </summary>
        public int MainsPowerOnColourValue
        {
            get
            {
                // Returns the backing field, which holds the last value set through this property,
                // not a fresh read of featureTDCF.MainsPowerONColour.Value.
                return mainsPowerOnColourValue;
            }
            set
            {
                // The field is updated before the null check, so the view model keeps the value
                // even when no data model item exists to receive it.
                mainsPowerOnColourValue = value;
                if (featureTDCF != null && featureTDCF.MainsPowerONColour != null)
                {
                    featureTDCF.MainsPowerONColour.Value = value;
                }

                RaisePropertyChanged(() => MainsPowerOnColourValue);
                // The display text and the foreground are computed from the data model value just
                // written, so both must be re-read by the view.
                RaisePropertyChanged(() => MainsPowerOnColourDisplayValue);
                RaisePropertyChanged(() => MainsPowerOnColourForeground);
                // grpBoxMainsOnOutputValue is also written by the SelectedMainsPowerOnDaliLevelCH2
                // setter. Whichever of the two was set last decides
                // MainsOnOutputlevelGroupBoxStatus.
                grpBoxMainsOnOutputValue = featureTDCF.GetGroupState(() => MainsPowerOnColourValue);
                RaisePropertyChanged(() => MainsOnOutputlevelGroupBoxStatus);
                // The feature state is recomputed from featureTDCF first, and
                // RaiseFeatureStateResultToMaster runs afterwards, once the new value is already
                // in the model.
                GetFeatureState(featureTDCF);
                RaiseFeatureStateResultToMaster();
            }
        }

        /// <summary>
        /// Gets or sets the Mains power on colour display value
        /// </summary>
        public string MainsPowerOnColourDisplayValue
        {
            get
            {
                // The getter never reads mainsPowerOnColourDisplayValue. It always derives the
                // text from the data model, and gives an empty string when the item is missing or
                // holds its off value.
                if (featureTDCF != null && featureTDCF.MainsPowerONColour != null)
                {
                    if (IsValueEqualsToOffValue(featureTDCF.MainsPowerONColour))
                    {
                        return string.Empty;
                    }

                    // The stored value is turned into text, converted by
                    // ConvertColourTemperatureValues and passed through Convert.ToInt32, so the
                    // user sees a whole number in colour-temperature form rather than the raw
                    // stored value.
                    return Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(featureTDCF.MainsPowerONColour.Value.ToString())).ToString();
                }

                return string.Empty;
            }

            set
            {
                // The setter only stores the field and notifies. The binding then re-reads the
                // getter, which ignores the field and recomputes from the model.
                mainsPowerOnColourDisplayValue = value;
                RaisePropertyChanged(() => MainsPowerOnColourDisplayValue);
            }
        }

        /// <summary>
        /// Gets the visibility of Mains power on colour off checkbox
        /// </summary>
        public bool IsMainsPowerOnColourOffSupported
        {
            get
            {
                // This is true only when featureTDCF and its MainsPowerONColour item both exist
                // and the item reports off support. MainsPowerOnColourOffValue depends on this
                // check.
                return featureTDCF != null && featureTDCF.MainsPowerONColour != null && featureTDCF.MainsPowerONColour.IsOffSupported;
            }
        }

        /// <summary>
        /// Gets the Mains power on colour minimum value
        /// </summary>
        public int MainsPowerOnColourMin
        {
            get
            {
                if (featureTDCF != null && featureTDCF.MainsPowerONColour != null)
                {
                    return featureTDCF.MainsPowerONColour.MinValue;
                }
                // With no data model item, both min and max fall back to 0, so a bound range
                // collapses to 0..0.
                return default(int);
            }
        }

        /// <summary>
        /// Gets the Mains power on colour max value
        /// </summary>
        public int MainsPowerOnColourMax
        {
            get
            {
                if (featureTDCF != null && featureTDCF.MainsPowerONColour != null)
                    return featureTDCF.MainsPowerONColour.MaxValue;
                return default(int);
            }
        }

        /// <summary>
        /// Gets or Sets Mains Power On Colour Checked 
        /// </summary>
        public bool IsMainsPowerOnColourChecked
        {
            get
            {
                return isMainsPowerOnColourChecked;
            }
            set
            {
                // The field is stored before the new value is computed. The helper receives the
                // checked state explicitly as an argument.
                isMainsPowerOnColourChecked = value;
                if (featureTDCF != null)
                {
                    // The helper picks the value from the current value, the new checked state and
                    // the data model item. Assigning through MainsPowerOnColourValue sends the
                    // result through the full setter path: data model write, notifications, group
                    // state and feature state. Only featureTDCF is null-checked here, so a missing
                    // MainsPowerONColour item is passed to the helper as null.
                    MainsPowerOnColourValue = GetValueToBeUpdatedInDataModelWhenlastStoredOptionIsChecked(MainsPowerOnColourValue, isMainsPowerOnColourChecked, featureTDCF.MainsPowerONColour);
                }
                RaisePropertyChanged(() => IsMainsPowerOnColourChecked);
            }
        }

        /// <summary>
        /// Gets Mains Power On Colour Off Value
        /// </summary>
        public int MainsPowerOnColourOffValue
        {
            get
            {
                // IsMainsPowerOnColourOffSupported already checks featureTDCF and
                // MainsPowerONColour for null, so the direct access below only runs when both
                // exist.
                if (IsMainsPowerOnColourOffSupported)
                {
                    return featureTDCF.MainsPowerONColour.Off;
                }
                return default(int);
            }
        }

        /// <summary>
        /// Get the visibility of Mains power on colour on status
        /// </summary>        
        public PropertyStates MainsPowerOnColourForeground
        {
            get
            {
                // A state other than Gray comes from the model only while programming is active,
                // this ECG is selected and the licence check passes. For the Channel2 type that
                // licence check always yields true.
                if (featureTDCF != null && featureTDCF.Programming && IsCurrentECGSelectedForProgramming && IsTunableWhitePremiumLicenseIsAvailable)
                {
                    return featureTDCF.GetPropertyState(() => MainsPowerOnColourValue);
                }
                return PropertyStates.Gray;
            }
        }
        #endregion

        #region Operative settings colour

        /// <summary>
        /// Get or Set OperativeSettingsColourValue
        /// </summary>
        public int OperativeSettingsColourValue
        {
            get
            {
                return operativeSettingsColourValue;
            }
            set
            {
                // This mirrors the mains power-on colour setter but targets TDSwitchOnColour. It
                // has no equality guard, so assigning an unchanged value still notifies and
                // recomputes state.
                operativeSettingsColourValue = value;

                if (featureTDCF != null && featureTDCF.TDSwitchOnColour != null)
                {
                    featureTDCF.TDSwitchOnColour.Value = value;
                }

                RaisePropertyChanged(() => OperativeSettingsColourValue);
                RaisePropertyChanged(() => OperativeSettingsColourDisplayValue);
                RaisePropertyChanged(() => OperativeSettingsColourForeground);

                // grpBoxOperativeDaliValue is shared with the SelectedOperativeDaliLevelCH2
                // setter, so OperativeDaliGroupStatus reflects whichever of the two was set last.
                grpBoxOperativeDaliValue = featureTDCF.GetGroupState(() => OperativeSettingsColourValue);

                RaisePropertyChanged(() => OperativeDaliGroupStatus);
                GetFeatureState(featureTDCF);
                RaiseFeatureStateResultToMaster();
            }
        }

        /// <summary>
        /// Gets or sets the Operative settings colour Display Value
        /// </summary>
        public string OperativeSettingsColourDisplayValue
        {

            get
            {

                // The text is derived from TDSwitchOnColour, not from
                // operativeSettingsColourDisplayValue. It is empty when the item is missing or
                // holds its off value.
                if (featureTDCF != null && featureTDCF.TDSwitchOnColour != null)
                {

                    if (IsValueEqualsToOffValue(featureTDCF.TDSwitchOnColour))
                    {
                        return string.Empty;
                    }

                    // Goes through the same colour-temperature conversion and whole-number
                    // formatting as the mains power-on colour text.
                    return Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(featureTDCF.TDSwitchOnColour.Value.ToString())).ToString();
                }

                return string.Empty;
            }

            set
            {
                operativeSettingsColourDisplayValue = value;
                RaisePropertyChanged(() => OperativeSettingsColourDisplayValue);
            }
        }

        /// <summary>
        /// Gets the visibility of Operative settings colour off checkbox
        /// </summary>
        public bool IsOperativeSettingsColourOffSupported
        {
            get
            {
                // This gates OperativeSettingsColourOffValue, which reads TDSwitchOnColour.Off
                // only when this check is true.
                return featureTDCF != null && featureTDCF.TDSwitchOnColour != null && featureTDCF.TDSwitchOnColour.IsOffSupported;
            }
        }

        /// <summary>
        /// Gets the Operative settings colour minimum Value
        /// </summary>
        public int OperativeSettingsColourMin
        {
            get
            {
                if (featureTDCF != null && featureTDCF.TDSwitchOnColour != null)
                {
                    return featureTDCF.TDSwitchOnColour.MinValue;
                }
                // Falls back to 0 when featureTDCF or TDSwitchOnColour is null.
                return default(int);
            }
        }

        /// <summary>
        /// Gets the Operative settings colour maximum Value
        /// </summary>
        public int OperativeSettingsColourMax
        {
            get
            {
                if (featureTDCF != null && featureTDCF.TDSwitchOnColour != null)
                {
                    return featureTDCF.TDSwitchOnColour.MaxValue;
                }
                return default(int);
            }
        }

        /// <summary>
        /// Gets or Sets OperativeSettingsColourChecked 
        /// </summary>
        public bool IsOperativeSettingsColourChecked
        {
            get
            {
                return isOperativeSettingsColourChecked;
            }
            set
            {
                isOperativeSettingsColourChecked = value;
                if (featureTDCF != null)
                {
                    // Routing the result through OperativeSettingsColourValue means a checkbox
                    // change writes the data model and refreshes the operative group state just as
                    // a direct value edit does.
                    OperativeSettingsColourValue = GetValueToBeUpdatedInDataModelWhenlastStoredOptionIsChecked(OperativeSettingsColourValue, isOperativeSettingsColourChecked, featureTDCF.TDSwitchOnColour);
                }
                RaisePropertyChanged(() => IsOperativeSettingsColourChecked);
            }
        }

        /// <summary>
        /// Gets Operative Settings Colour Off Value
        /// </summary>
        public int OperativeSettingsColourOffValue
        {
            get
            {
                // The off-support check covers the null checks for featureTDCF and
                // TDSwitchOnColour.
                if (IsOperativeSettingsColourOffSupported)
                {
                    return featureTDCF.TDSwitchOnColour.Off;
                }
                return default(int);
            }
        }

        /// <summary>
        /// Gets the visibility of Operative settings colour on status
        /// </summary>        
        public PropertyStates OperativeSettingsColourForeground
        {
            get
            {
                // Uses the same programming, selection and licence conditions as the mains colour
                // foreground, and is Gray otherwise.
                if (featureTDCF != null && featureTDCF.Programming && IsCurrentECGSelectedForProgramming && IsTunableWhitePremiumLicenseIsAvailable)
                {
                    return featureTDCF.GetPropertyState(() => OperativeSettingsColourValue);
                }
                return PropertyStates.Gray;
            }
        }
        #endregion

        #region TouchDIM and Channel 2

        /// <summary>
        /// Gets IsColourValuesToBeDisplayedInUI
        /// </summary>
        public bool IsColourValuesToBeDisplayedInUI
        {
            get
            {
                // Colour values are shown only for the TouchDIM type, and only while
                // IsFeatureDisplayedInUI is true.
                if (featureTDCF != null && featureTDCF.TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.TouchDIM && IsFeatureDisplayedInUI)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets IsChannel2ValuesToBeDisplayedInUI
        /// </summary>
        public bool IsChannel2ValuesToBeDisplayedInUI
        {
            get
            {
                // Unlike the colour flag, this does not check IsFeatureDisplayedInUI; only the
                // display type is compared.
                if (featureTDCF != null && featureTDCF.TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.Channel2)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets SelectedMainsPowerOnDaliLevel
        /// </summary>

        public int SelectedMainsPowerOnDaliLevelCH2
        {

            get
            {
                return selectedMainsPowerOnDaliLevelCH2;
            }
            set
            {

                // Assigning the current value does nothing at all, so a checkbox change that
                // leaves the level unchanged raises no notifications and no state update.
                if (selectedMainsPowerOnDaliLevelCH2 != value)
                {
                    selectedMainsPowerOnDaliLevelCH2 = value;
                    if (featureTDCF != null && featureTDCF.TDCH2PowerOnLevel != null)
                    {
                        // value is already an int, so Convert.ToInt32 passes it through unchanged.
                        featureTDCF.TDCH2PowerOnLevel.Value = Convert.ToInt32(value);
                    }

                    RaisePropertyChanged(() => SelectedMainsPowerOnDaliLevelCH2);
                    RaisePropertyChanged(() => SelectedMainsOnOutputLevelForCH2);
                    RaisePropertyChanged(() => SelectedMainsPowerOnDaliLevelForegroundForCH2);

                    // This writes the same group-box field as the mains power-on colour setter.
                    grpBoxMainsOnOutputValue = featureTDCF.GetGroupState(() => SelectedMainsPowerOnDaliLevelCH2);
                    RaisePropertyChanged(() => MainsOnOutputlevelGroupBoxStatus);
                    RaisePropertyChanged(() => SelectedMainsPowerOnDaliLevelDisplayValueOfCH2);
                    // Unlike the colour setters, this recomputes the feature state but does not
                    // call RaiseFeatureStateResultToMaster.
                    GetFeatureState(featureTDCF);
                }
            }
        }

        /// <summary>
        /// Gets Mains on output level for CH2 
        /// </summary>
        public string SelectedMainsOnOutputLevelForCH2
        {

            get
            {
                // The output-level text is derived from the CH2 DALI level by the shared helper,
                // so it changes whenever SelectedMainsPowerOnDaliLevelCH2 changes.
                return GetOutputLevelToBeDisplayedBasedonPowerONSettingsValue(SelectedMainsPowerOnDaliLevelCH2);
            }
        }

        /// <summary>
        /// Gets the visibility of SelectedMainsPowerOnDaliLevelForegroundForCH2 on status
        /// </summary>        
        public PropertyStates SelectedMainsPowerOnDaliLevelForegroundForCH2
        {
            get
            {
                // The CH2 foreground needs only programming mode and ECG selection, with no
                // licence check.
                if (featureTDCF != null && featureTDCF.Programming && IsCurrentECGSelectedForProgramming)
                {
                    return featureTDCF.GetPropertyState(() => SelectedMainsPowerOnDaliLevelCH2);
                }
                return PropertyStates.Gray;
            }
        }

        /// <summary>
        /// Gets or sets the mains power on dali level display value of CH2 
        /// </summary>
        public string SelectedMainsPowerOnDaliLevelDisplayValueOfCH2
        {

            get
            {
                if (featureTDCF != null && featureTDCF.TDCH2PowerOnLevel != null)
                {
                    // The text is empty when the stored level equals the item's off value, so the
                    // off state shows as a blank field.
                    if (IsValueEqualsToOffValue(featureTDCF.TDCH2PowerOnLevel))
                    {
                        return string.Empty;
                    }

                    // CH2 levels are shown as the raw stored number, with no colour-temperature
                    // conversion.
                    return featureTDCF.TDCH2PowerOnLevel.Value.ToString();
                }

                return string.Empty;
            }

            set
            {
                selectedMainsPowerOnDaliLevelDisplayValueOfCH2 = value;
                RaisePropertyChanged(() => SelectedMainsPowerOnDaliLevelDisplayValueOfCH2);
            }
        }

        /// <summary>
        /// Gets the MainsPowerOnDaliLevelOffValueofCH2
        /// </summary>
        public int MainsPowerOnDaliLevelOffValueofCH2
        {
            get
            {
                if (IsMainsPowerOnDaliLevelCH2OffSupported)
                {
                    // Reached only after IsMainsPowerOnDaliLevelCH2OffSupported has confirmed that
                    // featureTDCF and TDCH2PowerOnLevel are non-null.
                    return featureTDCF.TDCH2PowerOnLevel.Off;
                }
                return default(int);
            }
        }

        /// <summary>
        /// Gets IsMainsPowerOnDaliLevelOffSupportedofCH2
        /// </summary>
        public bool IsMainsPowerOnDaliLevelCH2OffSupported
        {
            get
            {
                // This is true only when both objects exist and the item declares off support.
                return featureTDCF != null && featureTDCF.TDCH2PowerOnLevel != null && featureTDCF.TDCH2PowerOnLevel.IsOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets IsMainsPowerONDALILightLevelCH2Checked 
        /// </summary>
        public bool IsMainsPowerONDALILightLevelCH2Checked
        {
            get
            {
                return isMainsPowerONDALILightLevelCH2Checked;
            }
            set
            {
                isMainsPowerONDALILightLevelCH2Checked = value;
                // Unlike the colour checkboxes, this also requires the TDCH2PowerOnLevel item
                // before the helper is called.
                if (featureTDCF != null && featureTDCF.TDCH2PowerOnLevel != null)
                {
                    // The result goes through the guarded setter, so it takes effect only if it
                    // differs from the current CH2 mains level.
                    SelectedMainsPowerOnDaliLevelCH2 = GetValueToBeUpdatedInDataModelWhenlastStoredOptionIsChecked(SelectedMainsPowerOnDaliLevelCH2, isMainsPowerONDALILightLevelCH2Checked, featureTDCF.TDCH2PowerOnLevel);
                }
                RaisePropertyChanged(() => IsMainsPowerONDALILightLevelCH2Checked);
            }
        }

        /// <summary>
        /// Gets the MainsPowerOnDaliLevelofCH2MaxValue
        /// </summary>
        public int MainsPowerOnDaliLevelofCH2MaxValue
        {
            get
            {
                if (featureTDCF != null && featureTDCF.TDCH2PowerOnLevel != null)
                {
                    return featureTDCF.TDCH2PowerOnLevel.MaxValue;
                }
                // Falls back to 0 when the TDCH2PowerOnLevel item is missing.
                return default(int);
            }
        }

        /// <summary>
        /// Gets the MainsPowerOnDaliLevelofCH2MinValue
        /// </summary>
        public int MainsPowerOnDaliLevelofCH2MinValue
        {
            get
            {
                if (featureTDCF != null && featureTDCF.TDCH2PowerOnLevel != null)
                {
                    return featureTDCF.TDCH2PowerOnLevel.MinValue;
                }
                return default(int);
            }
        }

        /// <summary>
        /// Gets or sets SelectedOperativeDaliLevel
        /// </summary>
        public int SelectedOperativeDaliLevelCH2
        {
            get
            {
                return selectedOperativeDaliLevelCH2;
            }
            set
            {
                // With the equality guard, repeated assignments of the same level skip the data
                // model write and the chart refresh.
                if (selectedOperativeDaliLevelCH2 != value)
                {
                    if (featureTDCF != null && featureTDCF.TDCH2SwitchOnLevel != null)
                    {
                        // Here the data model is written before the backing field. Both updates
                        // finish before any notification is raised.
                        featureTDCF.TDCH2SwitchOnLevel.Value = value;
                    }

                    selectedOperativeDaliLevelCH2 = value;
                    RaisePropertyChanged(() => SelectedOperativeDaliLevelCH2);
                    RaisePropertyChanged(() => SelectedOperativeOutputLevelForCH2);
                    RaisePropertyChanged(() => SelectedOperativeDaliLevelForegroundForCH2);

                    // Shared with the operative colour setter; the last of the two to run decides
                    // OperativeDaliGroupStatus.
                    grpBoxOperativeDaliValue = featureTDCF.GetGroupState(() => SelectedOperativeDaliLevelCH2);
                    RaisePropertyChanged(() => OperativeDaliGroupStatus);

                    GetFeatureState(featureTDCF);
                    // This is the only setter here that refreshes the chart, and it does so after
                    // the feature state has been recomputed.
                    UpdateChartDataWithDispatcher();
                }
            }
        }

        /// <summary>
        /// Gets Operative output level for CH2 
        /// </summary>
        public string SelectedOperativeOutputLevelForCH2
        {
            get
            {
                // Derived from SelectedOperativeDaliLevelCH2 by the same helper used for the mains
                // level text.
                return GetOutputLevelToBeDisplayedBasedonPowerONSettingsValue(SelectedOperativeDaliLevelCH2);
            }
        }

        /// <summary>
        /// Gets the visibility of SelectedOperativeDaliLevelForegroundForCH2 on status
        /// </summary>        
        public PropertyStates SelectedOperativeDaliLevelForegroundForCH2
        {
            get
            {
                // As with the mains CH2 foreground, there is no licence condition, and the result
                // is Gray outside programming or selection.
                if (featureTDCF != null && featureTDCF.Programming && IsCurrentECGSelectedForProgramming)
                {
                    return featureTDCF.GetPropertyState(() => SelectedOperativeDaliLevelCH2);
                }
                return PropertyStates.Gray;
            }
        }

        /// <summary>
        /// Gets or sets the operative dali level display value of CH2 
        /// </summary>
        public string SelectedOperativeDaliLevelDisplayValueOfCH2
        {

            get
            {
                if (featureTDCF != null && featureTDCF.TDCH2SwitchOnLevel != null)
                {
                    // An operative CH2 level equal to the off value is shown as an empty string.
                    if (IsValueEqualsToOffValue(featureTDCF.TDCH2SwitchOnLevel))
                    {
                        return string.Empty;
                    }

                    return featureTDCF.TDCH2SwitchOnLevel.Value.ToString();
                }

                return string.Empty;
            }

            set
            {
                selectedOperativeDaliLevelDisplayValueOfCH2 = value;
                RaisePropertyChanged(() => SelectedOperativeDaliLevelDisplayValueOfCH2);
            }
        }

        /// <summary>
        /// Gets the OperativeDaliLevelOffValueofCH2
        /// </summary>
        public int OperativeDaliLevelOffValueofCH2
        {
            get
            {
                if (IsOperativeDaliLevelCH2OffSupported)
                {
                    // Only reached when IsOperativeDaliLevelCH2OffSupported is true, which implies
                    // both objects are non-null.
                    return featureTDCF.TDCH2SwitchOnLevel.Off;
                }
                return default(int);
            }
        }

        /// <summary>
        /// Gets IsOperativeDaliLevelOffSupportedofCH2
        /// </summary>
        public bool IsOperativeDaliLevelCH2OffSupported
        {
            get
            {
                return featureTDCF != null && featureTDCF.TDCH2SwitchOnLevel != null && featureTDCF.TDCH2SwitchOnLevel.IsOffSupported;
            }
        }

        /// <summary>
        /// Gets or sets IsOperativeDALILightLevelCH2Checked 
        /// </summary>
        public bool IsOperativeDALILightLevelCH2Checked
        {
            get
            {
                return isOperativeDALILightLevelCH2Checked;
            }
            set
            {
                isOperativeDALILightLevelCH2Checked = value;
                // The helper runs only when the TDCH2SwitchOnLevel item exists. The checked flag
                // is still stored and notified either way.
                if (featureTDCF != null && featureTDCF.TDCH2SwitchOnLevel != null)
                {
                    SelectedOperativeDaliLevelCH2 = GetValueToBeUpdatedInDataModelWhenlastStoredOptionIsChecked(SelectedOperativeDaliLevelCH2, isOperativeDALILightLevelCH2Checked, featureTDCF.TDCH2SwitchOnLevel);
                }
                RaisePropertyChanged(() => IsOperativeDALILightLevelCH2Checked);
            }
        }

        /// <summary>
        /// Gets the OperativeDaliLevelofCH2MaxValue
        /// </summary>
        public int OperativeDaliLevelofCH2MaxValue
        {
            get
            {
                if (featureTDCF != null && featureTDCF.TDCH2SwitchOnLevel != null)
                {
                    return featureTDCF.TDCH2SwitchOnLevel.MaxValue;
                }
                // Falls back to 0 without a TDCH2SwitchOnLevel item.
                return default(int);
            }
        }

        /// <summary>
        /// Gets the OperativeDaliLevelofCH2MinValue
        /// </summary>
        public int OperativeDaliLevelofCH2MinValue
        {
            get
            {
                if (featureTDCF != null && featureTDCF.TDCH2SwitchOnLevel != null)
                {
                    return featureTDCF.TDCH2SwitchOnLevel.MinValue;
                }
                return default(int);
            }
        }

        /// <summary>
        /// Gets or sets ShortPushEnabledofCH2
        /// </summary>
        public bool ShortPushEnabledofCH2
        {
            get
            {
                return shortPushEnabledofCH2;
            }
            set
            {
                // There is no equality guard, so every assignment writes the model, refreshes
                // CCTControlEnabledGroupState and recomputes the feature state.
                shortPushEnabledofCH2 = value;
                //call dataModel
                if (featureTDCF != null && featureTDCF.CCTControlShortPush != null)
                {
                    // The bool is stored as an int: true becomes 1 and false becomes 0.
                    featureTDCF.CCTControlShortPush.Value = Convert.ToInt32(value);
                }
                RaisePropertyChanged(() => ShortPushEnabledofCH2);
                RaisePropertyChanged(() => CCTControlEnabledGroupState);
                GetFeatureState(featureTDCF);
            }
        }

        /// <summary>
        /// Gets or sets LongPushEnabledofCH2
        /// </summary>
        public bool LongPushEnabledofCH2
        {
            get
            {
                return longPushEnabledofCH2;
            }
            set
            {
                longPushEnabledofCH2 = value;
                //call dataModel
                if (featureTDCF != null && featureTDCF.CCTControlLongPush != null)
                {
                    // Stored the same way as the short push: 1 when enabled, 0 when disabled.
                    featureTDCF.CCTControlLongPush.Value = Convert.ToInt32(value);
                }
                // The group state is raised before the value itself. Both notifications happen
                // after the model write, so the order does not change what is read.
                RaisePropertyChanged(() => CCTControlEnabledGroupState);
                RaisePropertyChanged(() => LongPushEnabledofCH2);
                GetFeatureState(featureTDCF);
            }
        }

        /// <summary>
        /// Gets or sets DoublePushEnabledofCH2
        /// </summary>
        public bool DoublePushEnabledofCH2
        {
            get
            {
                return doublePushEnabledofCH2;
            }
            set
            {
                doublePushEnabledofCH2 = value;
                //call dataModel
                if (featureTDCF != null && featureTDCF.CCTControlDoublePush != null)
                {
                    // Enabled is written to the data model as 1 and disabled as 0.
                    featureTDCF.CCTControlDoublePush.Value = Convert.ToInt32(value);
                }
                RaisePropertyChanged(() => CCTControlEnabledGroupState);
                RaisePropertyChanged(() => DoublePushEnabledofCH2);
                GetFeatureState(featureTDCF);
            }
        }

        /// <summary>
        /// Get the MainsPowerOnLevelCH1TitleToBedisplayedBasedonSelectedOperatingMode based on selected operating mode
        /// </summary>
        public string MainsPowerOnLevelCH1TitleToBedisplayedBasedonSelectedOperatingMode
        {
            get
            {
                if(featureTDCF != null)
                return featureTDCF.GetMainsPowerOnLevelCH1TitleToBedisplayedBasedonSelectedOperatingMode();
                // Without featureTDCF, the generic power-on DALI level resource text is shown.
                return Resources.Properties.Resources.IDS_TDPowerOnDALILevel;
            }
        }

        /// <summary>
        /// Get the OperativeSettingsCH1TitleToBedisplayedBasedonSelectedOperatingMode based on selected operating mode
        /// </summary>
        public string OperativeSettingsCH1TitleToBedisplayedBasedonSelectedOperatingMode
        {
            get
            {
                if (featureTDCF != null)
                {
                    return featureTDCF.GetOperativeSettingsCH1TitleToBedisplayedBasedonSelectedOperatingMode();
                }
                // This falls back to the same IDS_TDPowerOnDALILevel resource that the mains title
                // uses.
                return Resources.Properties.Resources.IDS_TDPowerOnDALILevel;
            }
        }

        /// <summary>
        /// Get IsTunableWhitePremiumLicenseIsAvailable
        /// </summary>
        public bool IsTunableWhitePremiumLicenseIsAvailable
        {
            get
            {
                // When featureTDCF is null, the null-conditional comparison is false and the
                // result is true, as it is for the Channel2 type. The licence is checked only when
                // the type is TouchDIM.
                return (featureTDCF?.TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.TouchDIM) ? DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.SupportedCLOFeature) : true;
            }
        }
        #endregion

    }
}
