/*
 * Exposes reference-schedule output levels 3 to 5 and switch times 2 to 4 of the astro-dim view
 * model, each backed by whichever feature object is present. A 3-dim object stores codes that are
 * translated through the DataModelHelper level table by matching Dali and reading LogOutput. A
 * 4-dim object's values are used directly. Level getters refresh their cached field and
 * NominalLevel on each read. Setters log changed input, validate the value, push it into the 4-dim
 * model or the data model, mirror levels into the schedule outputs, recompute the
 * reference-schedule group state and then refresh the scheduler and the daylight-saving
 * calculation.
 */
#region Imports
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
#endregion Imports

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Define the AstroDimVM the callback for Astro Dim Feature
    /// </summary>
    public sealed partial class AstroDimVM : BaseFeatureVM
    {
        #region Interfaces

        /// <summary>
        /// Gets the max value of reference schedule output level3.
        /// </summary>
        public double RSOutputLevel3Max
        {
            get
            {
                // For a 3-dim device, the maximum code of DimLevel2_lanviDor is looked up by Dali
                // and its LogOutput is converted; -1 stands for a code with no table row. A 4-dim
                // device reports DimLevel2.MaxValue unchanged. The lookup runs twice, once for the
                // null test and once for the value.
                return !Is4DIMType ? Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == objfeatureAstroDim3Dim.DimLevel2_lanviDor.MaxValue).FirstOrDefault() == null ? -1 : Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == objfeatureAstroDim3Dim.DimLevel2_lanviDor.MaxValue).FirstOrDefault().LogOutput))
                    : objfeatureAstroDim4Dim.DimLevel2.MaxValue;
            }
        }

        /// <summary>
        /// Specifies the property state for the rs output level3.
        /// </summary>
        public PropertyStates RSOutputLevel3Foreground
        {
            get
            {
                PropertyStates rSOutputLevel3State;
                if (Is4DIMType)
                {
                    // Both device kinds return default(PropertyStates) unless the feature is in
                    // programming mode and the current ECG is selected for programming.
                    if (!objfeatureAstroDim4Dim.Programming || !IsCurrentECGSelectedForProgramming)
                    {
                        rSOutputLevel3State = default(PropertyStates);
                        return rSOutputLevel3State;
                    }

                    rSOutputLevel3State = objfeatureAstroDim4Dim.GetPropertyState(() => RSOutputLevel3);
                    return rSOutputLevel3State;
                }

                if (!objfeatureAstroDim3Dim.Programming || !IsCurrentECGSelectedForProgramming)
                {
                    rSOutputLevel3State = default(PropertyStates);
                    return rSOutputLevel3State;
                }

                // The 3-dim path adds a third condition: the Astro feature tab must be enabled for
                // editing, otherwise the default state is returned even while programming.
                rSOutputLevel3State = objfeatureAstroDim3Dim.IsFeatureTabEnabledForEditing(FeatureBase.FeatureType.FeatureAstro) ? objfeatureAstroDim3Dim.GetPropertyState(() => RSOutputLevel3) : default(PropertyStates);
                return rSOutputLevel3State;
            }
        }

        /// <summary>
        /// Gets or sets the rs output level4.
        /// </summary>
        public double RSOutputLevel4
        {
            get
            {
                // The 3-dim object is checked first, so it wins when both objects exist, whatever
                // Is4DIMType says. When neither branch applies, the last cached rsoutputLevel4 is
                // returned.
                if (objfeatureAstroDim3Dim != null && objfeatureAstroDim3Dim.DimLevel1_lanviDor != null)
                {
                    // Reading the level also refreshes NominalLevel as a side effect and raises
                    // its change. It becomes the translated fixed PML code when IsPMLFixed is set,
                    // otherwise the physical minimum.
                    if (objfeatureAstroDim3Dim.IsPMLFixed)
                    {
                        nominalLevel = Convert.ToDouble
                        (DataModelHelper.Instance.T4TLevelValues.Where
                        (x => x.Dali == objfeatureAstroDim3Dim.PMLFixedValue).FirstOrDefault().LogOutput);
                    }
                    else
                    {
                        nominalLevel = objfeatureAstroDim3Dim.PhysicalMinValue;
                    }

                    RaisePropertyChanged(() => NominalLevel);

                    this.rsoutputLevel4 = Convert.ToDouble(
                        (objfeatureAstroDim3Dim.DimLevel1_lanviDor.Value == 0) ? "0" :
                        DataModelHelper.Instance.T4TLevelValues.Where(
                            x => x.Dali == objfeatureAstroDim3Dim.DimLevel1_lanviDor.Value).FirstOrDefault() == null ? "-1" :
                        DataModelHelper.Instance.T4TLevelValues.Where(
                            x => x.Dali == objfeatureAstroDim3Dim.DimLevel1_lanviDor.Value).FirstOrDefault().LogOutput);
                }
                else if (objfeatureAstroDim4Dim != null && objfeatureAstroDim4Dim.DimLevel3 != null)
                {
                    // 4-dim values need no translation; DimLevel3.Value is used as the output
                    // level directly.
                    nominalLevel = objfeatureAstroDim4Dim.PhysicalMinValue;
                    RaisePropertyChanged(() => NominalLevel);
                    rsoutputLevel4 = objfeatureAstroDim4Dim.DimLevel3.Value;
                }

                return rsoutputLevel4;
            }

            set
            {
                // Only a changed value is logged, but validation and all notifications below run
                // on every assignment, including a repeat of the current value.
                if (rsoutputLevel4 != value)
                {
                    LogBook.Add(
                        LogCategory.UserInput,
                        LogType.Information,
                        string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "RSOutputLevel4", value));
                }

                // ValidateRangeOutputLevel receives the level-4 off-support flag and off value
                // plus MinLevel4 and MaxRSOutputLevel4. The stored value may therefore differ from
                // what was entered, and everything below uses the validated value.
                rsoutputLevel4 = ValidateRangeOutputLevel(value, Is4DIMType, OffSupportedOutputLevel4, OffValueOutputLevel4, MinLevel4, MaxRSOutputLevel4);
                if (Is4DIMType)
                {
                    // Only the 4-dim model receives the value here. After DimLevel3 is written,
                    // the group state is recomputed through RSOutputLevel1 and the feature state
                    // is refreshed before ReferenceScheduleGroupStatus is raised.
                    objfeatureAstroDim4Dim.DimLevel3.Value = rsoutputLevel4;
                    grpBoxReferenceSchedule = objfeatureAstroDim4Dim.GetGroupState<double>(() => RSOutputLevel1);
                    GetFeatureState(objfeatureAstroDim4Dim);
                    RaisePropertyChanged(() => ReferenceScheduleGroupStatus);
                }

                RaisePropertyChanged(() => RSOutputLevel4);

                // The reference level is copied into schedule output level 4 so both stay equal,
                // and the scheduler is then recalculated for the selected date and month.
                soutputLevel4 = rsoutputLevel4;
                RaisePropertyChanged(() => SOutputLevel4);

                RaisePropertyChanged(() => RSOutputLevel4Foreground);
                SetSchedulerValue(selectedDate, selectedMonth);
                RaisePropertyChanged(() => CalculateDayLightSaving);
            }
        }

        /// <summary>
        /// Gets the max value of reference schedule output level4.
        /// </summary>
        public double RSOutputLevel4Max
        {
            get
            {
                // A 3-dim device takes its range from DimLevel1_lanviDor, translated like the value;
                // -1 marks an unknown code.
                return Is4DIMType ? objfeatureAstroDim4Dim.DimLevel3.MaxValue :
                    Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(
                        x => x.Dali == objfeatureAstroDim3Dim.DimLevel1_lanviDor.MaxValue).FirstOrDefault() == null ? -1 :
                    Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(
                        x => x.Dali == objfeatureAstroDim3Dim.DimLevel1_lanviDor.MaxValue).FirstOrDefault().LogOutput));
            }
        }

        /// <summary>
        /// Gets the min value of reference schedule output level4.
        /// </summary>
        public double RSOutputLevel4Min
        {
            get
            {
                // This is the same lookup as the maximum, keyed on DimLevel1_lanviDor.MinValue; a
                // code with no table row yields -1.
                return Is4DIMType ? objfeatureAstroDim4Dim.DimLevel3.MinValue :
                    Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(
                        x => x.Dali == objfeatureAstroDim3Dim.DimLevel1_lanviDor.MinValue).FirstOrDefault() == null ? -1 :
                    Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(
                        x => x.Dali == objfeatureAstroDim3Dim.DimLevel1_lanviDor.MinValue).FirstOrDefault().LogOutput));
            }
        }

        /// <summary>
        /// Specifies the property state for rs output level4.
        /// </summary>
        public PropertyStates RSOutputLevel4Foreground
        {
            get
            {
                PropertyStates rSOutputLevel4State;
                if (Is4DIMType)
                {
                    if (!objfeatureAstroDim4Dim.Programming || !IsCurrentECGSelectedForProgramming)
                    {
                        rSOutputLevel4State = default(PropertyStates);
                        return rSOutputLevel4State;
                    }

                    rSOutputLevel4State = objfeatureAstroDim4Dim.GetPropertyState(() => RSOutputLevel4);
                    return rSOutputLevel4State;
                }

                // A 3-dim device always gets the default state for level 4; only the 4-dim path
                // consults GetPropertyState.
                rSOutputLevel4State = default(PropertyStates);
                return rSOutputLevel4State;
            }
        }

        /// <summary>
        /// Gets or sets the RS-O5 value.
        /// </summary>
        public double RSOutputLevel5
        {
            get
            {
                // Level 5 follows the level 4 pattern, but the 3-dim source is PowerOnLevel and
                // the 4-dim source is DimLevel4. The 3-dim check comes first, so it wins when both
                // objects exist.
                if (objfeatureAstroDim3Dim != null && objfeatureAstroDim3Dim.PowerOnLevel != null)
                {
                    if (objfeatureAstroDim3Dim.IsPMLFixed)
                    {
                        nominalLevel = Convert.ToDouble(
                            DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == objfeatureAstroDim3Dim.PMLFixedValue).FirstOrDefault().LogOutput);
                    }
                    else
                    {
                        nominalLevel = objfeatureAstroDim3Dim.PhysicalMinValue;
                    }

                    RaisePropertyChanged(() => NominalLevel);

                    this.rsoutputLevel5 = Convert.ToDouble((objfeatureAstroDim3Dim.PowerOnLevel.Value == 0) ? "0" :
                        DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == objfeatureAstroDim3Dim.PowerOnLevel.Value).FirstOrDefault()
                        .LogOutput);
                }
                else if (objfeatureAstroDim4Dim != null && objfeatureAstroDim4Dim.DimLevel4 != null)
                {
                    nominalLevel = objfeatureAstroDim4Dim.PhysicalMinValue;
                    RaisePropertyChanged(() => NominalLevel);
                    rsoutputLevel5 = objfeatureAstroDim4Dim.DimLevel4.Value;
                }

                // Each read raises RSOutputLevel5Foreground, so a binding that reads the level
                // also re-evaluates its state.
                RaisePropertyChanged(() => RSOutputLevel5Foreground);
                return rsoutputLevel5;
            }

            set
            {
                if (rsoutputLevel5 != value)
                {
                    LogBook.Add(
                        LogCategory.UserInput,
                        LogType.Information,
                        string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "RSOutputLevel5", value));
                }

                // The value is validated against the level-5 off-support settings, MinLevel5 and
                // MaxRSOutputLevel5 before any further use.
                rsoutputLevel5 = ValidateRangeOutputLevel(value, Is4DIMType, OffSupportedOutputLevel5, OffValueOutputLevel5, MinLevel5, MaxRSOutputLevel5);

                if (Is4DIMType)
                {
                    // As with level 4, only the 4-dim model is written. DimLevel4 gets the new
                    // value before the group and feature states are recomputed.
                    objfeatureAstroDim4Dim.DimLevel4.Value = rsoutputLevel5;
                    grpBoxReferenceSchedule = objfeatureAstroDim4Dim.GetGroupState<double>(() => RSOutputLevel1);
                    GetFeatureState(objfeatureAstroDim4Dim);
                    RaisePropertyChanged(() => ReferenceScheduleGroupStatus);
                }

                RaisePropertyChanged(() => RSOutputLevel5);

                // The reference value is copied into schedule output level 5. No foreground change
                // is raised in this setter, although the getter raises one.
                soutputLevel5 = rsoutputLevel5;
                RaisePropertyChanged(() => SOutputLevel5);

                SetSchedulerValue(selectedDate, selectedMonth);
                RaisePropertyChanged(() => CalculateDayLightSaving);
            }
        }

        /// <summary>
        /// Gets the min value of reference schedule output level5.
        /// </summary>
        public double RSOutputLevel5Min
        {
            get
            {
                // A 3-dim device takes its range from PowerOnLevel.MinValue translated through the
                // table, or -1 when no row matches; a 4-dim device uses DimLevel4.MinValue
                // directly.
                return Is4DIMType ? objfeatureAstroDim4Dim.DimLevel4.MinValue :
                    Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(
                        x => x.Dali == objfeatureAstroDim3Dim.PowerOnLevel.MinValue).FirstOrDefault() == null ? -1 :
                    Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(
                        x => x.Dali == objfeatureAstroDim3Dim.PowerOnLevel.MinValue).FirstOrDefault().LogOutput));
            }
        }

        /// <summary>
        /// Gets the max value of reference schedule output level5.
        /// </summary>
        public double RSOutputLevel5Max
        {
            get
            {
                // This is the same lookup as the minimum, keyed on PowerOnLevel.MaxValue for 3-dim
                // and DimLevel4.MaxValue for 4-dim.
                return Is4DIMType ? objfeatureAstroDim4Dim.DimLevel4.MaxValue :
                    Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(
                        x => x.Dali == objfeatureAstroDim3Dim.PowerOnLevel.MaxValue).FirstOrDefault() == null ? -1 :
                    Convert.ToDouble(DataModelHelper.Instance.T4TLevelValues.Where(
                        x => x.Dali == objfeatureAstroDim3Dim.PowerOnLevel.MaxValue).FirstOrDefault().LogOutput));
            }
        }

        /// <summary>
        /// Specifies the property state for the rs output level5.
        /// </summary>
        public PropertyStates RSOutputLevel5Foreground
        {
            get
            {
                PropertyStates rSOutputLevel5State;
                if (Is4DIMType)
                {
                    if (!objfeatureAstroDim4Dim.Programming || !IsCurrentECGSelectedForProgramming)
                    {
                        rSOutputLevel5State = default(PropertyStates);
                        return rSOutputLevel5State;
                    }

                    rSOutputLevel5State = objfeatureAstroDim4Dim.GetPropertyState(() => RSOutputLevel5);
                    return rSOutputLevel5State;
                }

                // A 3-dim device always gets the default state for level 5.
                rSOutputLevel5State = default(PropertyStates);
                return rSOutputLevel5State;
            }
        }

        /// <summary>
        /// Gets or sets the RS-T2 value.
        /// </summary>
        public DateTime RSTime2
        {
            get
            {
                return rstime2;
            }

            set
            {
                // Logging is separate from acceptance, so a logged value may still be rejected by
                // the checks below.
                if (rstime2 != value)
                {
                    LogBook.Add(
                        LogCategory.UserInput,
                        LogType.Information,
                        string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "RSTime2", value));
                }

                // T2 must come before T3. If it does not, rstime2 stays as it was and neither
                // RSTime2 nor IsValidRSTime2 is raised; only CalculateDayLightSaving is raised at
                // the end.
                if (DataModelHelper.Instance.ValidateTimeInIncreasingOrder(value, RSTime3))
                {
                    // The step-2 check is given a fixed 12:00 reference as the lower bound,
                    // RSTime3 as the upper neighbour and the current rstime2 as fallback. Its
                    // result is the candidate that the branches below accept or reject.
                    var validateTimeValue = DataModelHelper.Instance.ValidateTimeStep2Increment(MinimumDiffrencesInTime, value, DateTime.Parse("12:00"), RSTime3, rstime2);
                    if (!Is4DIMType)
                    {
                        // On a 3-dim device the candidate is kept only if
                        // ValidateDimLengthandshiftValues accepts the span from it to RSTime5 with
                        // the location's midnight shift; otherwise the old T2 stays. The data
                        // model is updated either way.
                        rstime2 = DataModelHelper.Instance.ValidateDimLengthandshiftValues(validateTimeValue, RSTime5, this.ECGLocation.Midnightshift) ? validateTimeValue : rstime2;
                        UpDate3DimRSParametersInDataModel();
                        grpBoxReferenceSchedule = objfeatureAstroDim3Dim.GetGroupState<double>(() => RSOutputLevel1);
                    }
                    else
                    {
                        // When Is2DimDeviceSameAs4Dim is set, the candidate is also checked
                        // together with RSTime3 against the largest allowed DimDuration1.
                        // Otherwise the 4-dim path accepts the candidate as it is.
                        if (objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim && (objfeatureAstroDim4Dim != null) && (objfeatureAstroDim4Dim.DimDuration1 != null))
                        {
                            int d1 = objfeatureAstroDim4Dim.DimDuration1.MaxValue;
                            rstime2 = ValidateDimDurationForT2AndT5(validateTimeValue, RSTime3, d1) ? validateTimeValue : rstime2;
                        }
                        else
                        {
                            rstime2 = validateTimeValue;
                        }

                        UpdateDimDurationToDataModel();
                        grpBoxReferenceSchedule = objfeatureAstroDim4Dim.GetGroupState<double>(() => RSOutputLevel1);
                    }

                    RaisePropertyChanged(() => RSTime2);

                    // The validity flag is set whenever the order check passed, even if a later
                    // check kept the previous time.
                    isValidRSTime2 = true;
                    RaisePropertyChanged(() => IsValidRSTime2);
                    RaisePropertyChanged(() => ReferenceScheduleGroupStatus);
                }

                // This is raised on every assignment, including ones whose order check failed.
                RaisePropertyChanged(() => CalculateDayLightSaving);
            }
        }

        /// <summary>
        /// Gets or sets the RS-T3 value.
        /// </summary>
        public DateTime RSTime3
        {
            get
            {
                return rstime3;
            }

            set
            {
                if (rstime3 != value)
                {
                    LogBook.Add(
                        LogCategory.UserInput,
                        LogType.Information,
                        string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "RSTime3", value));
                }

                // T3 must lie between RSTime2 and RSTime4, and the step check uses those same
                // neighbours with the current rstime3 as fallback.
                if (DataModelHelper.Instance.ValidateTimeInIncreasingOrder(value, RSTime2, RSTime4))
                {
                    var validateTimeValue = DataModelHelper.Instance.ValidateTimeStepIncrement(MinimumDiffrencesInTime, value, RSTime2, RSTime4, rstime3);
                    if (!Is4DIMType)
                    {
                        // The 3-dim check pairs the new T3 with T4, while the RSTime2 setter pairs
                        // T2 with T5, so both nested spans pass through
                        // ValidateDimLengthandshiftValues.
                        rstime3 = DataModelHelper.Instance.ValidateDimLengthandshiftValues(validateTimeValue, rstime4, this.ECGLocation.Midnightshift) ? validateTimeValue : rstime3;
                        UpDate3DimRSParametersInDataModel();
                        grpBoxReferenceSchedule = objfeatureAstroDim3Dim.GetGroupState<double>(() => RSOutputLevel1);
                    }
                    else
                    {
                        // When Is2DimDeviceSameAs4Dim is set, ValidateDimDurationForT3AndT4 checks
                        // the candidate with neighbours T2 and T4 against the maxima of
                        // DimDuration1 and DimDuration2.
                        if (objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim && (objfeatureAstroDim4Dim != null) && (objfeatureAstroDim4Dim.DimDuration1 != null) && (objfeatureAstroDim4Dim.DimDuration2 != null))
                        {
                            int d1 = objfeatureAstroDim4Dim.DimDuration1.MaxValue;
                            int d2 = objfeatureAstroDim4Dim.DimDuration2.MaxValue;
                            rstime3 = ValidateDimDurationForT3AndT4(validateTimeValue, RSTime2, RSTime4, d1, d2) ? validateTimeValue : rstime3;
                        }
                        else
                        {
                            rstime3 = validateTimeValue;
                        }

                        UpdateDimDurationToDataModel();
                        grpBoxReferenceSchedule = objfeatureAstroDim4Dim.GetGroupState<double>(() => RSOutputLevel1);
                    }

                    RaisePropertyChanged(() => RSTime3);

                    isValidRSTime3 = true;
                    RaisePropertyChanged(() => IsValidRSTime3);
                    RaisePropertyChanged(() => ReferenceScheduleGroupStatus);
                }

                RaisePropertyChanged(() => CalculateDayLightSaving);
            }
        }

        /// <summary>
        /// Gets or sets the RS time4 value.
        /// </summary>
        public DateTime RSTime4
        {
            get
            {
                return rstime4;
            }

            set
            {
                if (rstime4 != value)
                {
                    LogBook.Add(
                        LogCategory.UserInput,
                        LogType.Information,
                        string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "RSTime4", value));
                }

                // T4 must lie between RSTime3 and RSTime5, and the same step check as for T3 is
                // applied with those neighbours.
                if (DataModelHelper.Instance.ValidateTimeInIncreasingOrder(value, RSTime3, RSTime5))
                {
                    var validateTimeValue = DataModelHelper.Instance.ValidateTimeStepIncrement(MinimumDiffrencesInTime, value, RSTime3, RSTime5, rstime4);
                    if (!Is4DIMType)
                    {
                        // The arguments are in start-then-end order, current T3 first and
                        // candidate T4 second. The span checked is therefore the same T3-to-T4
                        // span as in the RSTime3 setter.
                        rstime4 = DataModelHelper.Instance.ValidateDimLengthandshiftValues(rstime3, validateTimeValue, this.ECGLocation.Midnightshift) ? validateTimeValue : rstime4;
                        UpDate3DimRSParametersInDataModel();
                        grpBoxReferenceSchedule = objfeatureAstroDim3Dim.GetGroupState<double>(() => RSOutputLevel1);
                    }
                    else
                    {
                        // This reuses the T3/T4 duration helper with T3 and T5 as neighbours and
                        // the maxima of DimDuration2 and DimDuration3, one duration pair later
                        // than the RSTime3 setter.
                        if (objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim && (objfeatureAstroDim4Dim != null) && (objfeatureAstroDim4Dim.DimDuration2 != null) && (this.objfeatureAstroDim4Dim.DimDuration3 != null))
                        {
                            int d2 = objfeatureAstroDim4Dim.DimDuration2.MaxValue;
                            int d3 = objfeatureAstroDim4Dim.DimDuration3.MaxValue;
                            rstime4 = ValidateDimDurationForT3AndT4(validateTimeValue, RSTime3, RSTime5, d2, d3) ? validateTimeValue : rstime4;
                        }
                        else
                        {
                            rstime4 = validateTimeValue;
                        }

                        // UpdateDimDurationToDataModel runs even when the candidate was rejected,
                        // so it receives whatever value rstime4 now holds.
                        UpdateDimDurationToDataModel();
                        this.grpBoxReferenceSchedule = objfeatureAstroDim4Dim.GetGroupState<double>(() => RSOutputLevel1);
                    }

                    RaisePropertyChanged(() => RSTime4);

                    isValidRSTime4 = true;
                    RaisePropertyChanged(() => IsValidRSTime4);
                    RaisePropertyChanged(() => ReferenceScheduleGroupStatus);
                }

                RaisePropertyChanged(() => CalculateDayLightSaving);
            }
        }

        #endregion Interfaces
    }
}
