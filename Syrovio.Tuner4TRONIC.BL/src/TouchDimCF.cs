/*
 * Translates the touch-dimming / corridor-function settings of an ECG between its raw MPC property
 * lists and a FeatureTDCF object, in both directions. ExtractFeatures builds the feature: it
 * registers a FeatureTDCF in the ECG's feature collection and fills it by reading scale-resolved
 * values from the sub-device, the ECG-level DALI properties and a "DALI-DT6-0" sub-device.
 * UpdateSubdeviceFromFeatures does the reverse. It looks up that registered feature and writes
 * each non-null value back as a Scale.SetValue string, dividing by the property's multiplier. The
 * feature therefore has to be extracted before it can be written back; otherwise the update
 * returns without changing anything. The two public methods query a luminaire without touching any
 * feature, reading the "TDiCorridor-0" sub-device directly.
 */
using System;
using System.Globalization;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Holds no state of its own: every method works only on the objects passed in, and results are
    /// kept in the ECG's feature collection or in the MPC properties' SetValue strings.
    /// </summary>
    public static class TouchDimCF
    {
        #region Public Methods

        /// <summary>
        /// Answers whether any ECG of the luminaire exposes the three touch-dim control properties,
        /// whatever their values; IsTDCFActivated adds checks on the values themselves.
        /// </summary>
        public static bool IsTDCFEnabled(ILuminaire luminaireConfiguration)
        {
            foreach (ECGDescription ecgInstance in luminaireConfiguration.ECGDescriptions)
            {
                // The sub-device name is matched ignoring case, so "tdicorridor-0" also qualifies;
                // only the first match within each ECG is examined.
                var subDevice = ecgInstance.SubDevices.FirstOrDefault(x => string.Compare(x.PgmName, "TDiCorridor-0", StringComparison.OrdinalIgnoreCase) == 0);
                if (subDevice != null)
                {
                    // The property names are built for the fixed "TDiCorridor-0" sub-device here
                    // rather than taken from an ITouchDIM, because no ITouchDIM is available to
                    // the public entry points.
                    var prop = new MPCDefinitionConstants.MPCTouchDIM("TDiCorridor-0");
                    var tdCfEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, prop.TdControlOperativeEnabled);
                    var tdCfMode = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, prop.TdControlCFMode);
                    var tdTdMode = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, prop.TdControlTDMode);

                    // All three properties must resolve. If one is missing, the loop moves on to
                    // the next ECG instead of returning false, so a single fully equipped ECG is
                    // enough for true.
                    if (tdCfEnabled != null && tdCfMode != null && tdTdMode != null)
                    {
                        return true;
                    }
                }
            }

            // Reached when the luminaire has no ECGs, no ECG has the sub-device, or none of the
            // matching sub-devices carries all three properties.
            return false;
        }

        /// <summary>
        /// Same search as IsTDCFEnabled, but it returns true only when the operative-enabled value
        /// is 1 and at least one of the two modes is 1. Example: enabled 1, TD mode 0, CF mode 1
        /// gives true; enabled 0 with both modes 1 gives false.
        /// </summary>
        public static bool IsTDCFActivated(ILuminaire luminaireConfiguration)
        {
            foreach (ECGDescription ecgInstance in luminaireConfiguration.ECGDescriptions)
            {
                var subDevice = ecgInstance.SubDevices.FirstOrDefault(x => string.Compare(x.PgmName, "TDiCorridor-0", StringComparison.OrdinalIgnoreCase) == 0);
                if (subDevice != null)
                {
                    var prop = new MPCDefinitionConstants.MPCTouchDIM("TDiCorridor-0");
                    var tdCfEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, prop.TdControlOperativeEnabled);
                    var tdCfMode = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, prop.TdControlCFMode);
                    var tdTdMode = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, prop.TdControlTDMode);

                    // The value checks run only after the null checks, so a property that does not
                    // resolve counts as not activated rather than throwing.
                    if (tdCfEnabled != null && tdCfMode != null && tdTdMode != null && tdCfEnabled.Value==1)
                    {
                        // Either mode on its own is enough; the first ECG that passes ends the
                        // search.
                        if (tdTdMode.Value == 1 || tdCfMode.Value == 1)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Entry point for the read direction. It takes the sub-device, its ECG, the DALI property
        /// block and the property-name set, and everything is delegated to MapTdCfFromSubDevice.
        /// </summary>
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance, DaliProperties daliproperty, ITouchDIM itouchDIM)
        {
            MapTdCfFromSubDevice(subDevice, ecgInstance, daliproperty,itouchDIM);
        }

        /// <summary>
        /// Write direction: pushes the values held in the ECG's FeatureTDCF back into the MPC
        /// properties of subDevice, and for the minimum level into the ECG-level DALI block or the
        /// DT6 sub-device. A feature value or property that is null is skipped, leaving the current
        /// SetValue untouched.
        /// </summary>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, ITouchDIM itouchDIM)
        {
            // Only the first FeatureTDCF in the collection is used. If ExtractFeatures has not
            // registered one for this ECG, the method leaves everything as it is.
            var tdcffeature = (FeatureTDCF)ecgInstance.Features.FirstOrDefault(x => x is FeatureTDCF);
            if (tdcffeature == null)
            {
                return;
            }
            // The programming flag is copied back before any value, and it is copied even if no
            // property below matches.
            subDevice.Programming = tdcffeature.Programming;

            // Properties are found by exact PgmName equality with the names supplied by itouchDIM;
            // an unmatched name gives null and its block is skipped.
            var mpcProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdControlOperativeEnabled);
            var mpcCFProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdControlCFMode);
            var mpcTDProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdControlTDMode);

            // The enabled flag and the two mode flags are written only when the ECG contains a
            // sub-device named exactly "TDiCorridor-0". This Equals comparison is case-sensitive,
            // unlike the lookups in the public methods. All the properties after this block are
            // written regardless.
            if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("TDiCorridor-0")))
            {
                if (mpcProperty != null && tdcffeature.TDCFEnabled != null)
                {
                    // Converts the stored value back to the raw scale: stored value divided by the
                    // multiplier, written with the invariant culture so the decimal point is a
                    // dot. Example: value 50 with multiplier 10 gives SetValue "5". A multiplier
                    // of 0 writes "0" instead of dividing.
                    var decValue = mpcProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDCFEnabled.Value) / mpcProperty.Format.Scale.Multiplier;
                    mpcProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
                }

                if (mpcTDProperty != null && tdcffeature.TDControlTDMode != null)
                {
                    var decValue = mpcTDProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDControlTDMode.Value) / mpcTDProperty.Format.Scale.Multiplier;
                    mpcTDProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
                }

                if (mpcCFProperty != null && tdcffeature.TDControlCFMode != null)
                {
                    var decValue = mpcCFProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDControlCFMode.Value) / mpcCFProperty.Format.Scale.Multiplier;
                    mpcCFProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
                }
                            
            }

            // From here on, each block repeats the same pattern: find the property by name,
            // require both the property and the feature value to be non-null, divide by the
            // multiplier (0 gives "0"), and store the result as an invariant string.
            var mpcFreqProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdFrequency);
            if (mpcFreqProperty != null && tdcffeature.SelectedFrequency != null)
            {
                var decValue = mpcFreqProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.SelectedFrequency.Value) / mpcFreqProperty.Format.Scale.Multiplier;
                mpcFreqProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcConfigShortPushProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdConfigShortpush);
            if (mpcConfigShortPushProperty != null && tdcffeature.TDConfigShortPush != null)
            {
                var decValue = mpcConfigShortPushProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDConfigShortPush.Value) / mpcConfigShortPushProperty.Format.Scale.Multiplier;
                mpcConfigShortPushProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcConfigLongPushProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdConfigLongpush);
            if (mpcConfigLongPushProperty != null && tdcffeature.TDConfigLongPush != null)
            {
                var decValue = mpcConfigLongPushProperty.Format.Scale.Multiplier == 0
                    ? 0
                    : Convert.ToDecimal(tdcffeature.TDConfigLongPush.Value) / mpcConfigLongPushProperty.Format.Scale.Multiplier;
                mpcConfigLongPushProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcConfigDoublePushProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdConfigDoublePush);
            if (mpcConfigDoublePushProperty != null && tdcffeature.TDConfigDoublePush != null)
            {
                var decValue = mpcConfigDoublePushProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDConfigDoublePush.Value) / mpcConfigDoublePushProperty.Format.Scale.Multiplier;
                mpcConfigDoublePushProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcFadeUpTimeProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdFadeUpTime);
            if (mpcFadeUpTimeProperty != null && tdcffeature.FadeUpTime != null)
            {
                var decValue = mpcFadeUpTimeProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.FadeUpTime.Value) / mpcFadeUpTimeProperty.Format.Scale.Multiplier;
                mpcFadeUpTimeProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcFadeDownTimeProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdFadeDownTime);
            if (mpcFadeDownTimeProperty != null && tdcffeature.FadeDownTime != null)
            {
                var decValue = mpcFadeDownTimeProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.FadeDownTime.Value) / mpcFadeDownTimeProperty.Format.Scale.Multiplier;
                mpcFadeDownTimeProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcConfigPsEnabledProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdConfigPSEnabled);
            if (mpcConfigPsEnabledProperty != null && tdcffeature.TDConfigPSEnabled != null)
            {
                var decValue = mpcConfigPsEnabledProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDConfigPSEnabled.Value) / mpcConfigPsEnabledProperty.Format.Scale.Multiplier;
                mpcConfigPsEnabledProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcConfigLsEnabledProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdConfigLSEnabled);
            if (mpcConfigLsEnabledProperty != null && tdcffeature.TDConfigLSEnabled != null)
            {
                var decValue = mpcConfigLsEnabledProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDConfigLSEnabled.Value) / mpcConfigLsEnabledProperty.Format.Scale.Multiplier;
                mpcConfigLsEnabledProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcConfigAutoDisEnabledProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdConfigAutoDisPSEnabled);
            if (mpcConfigAutoDisEnabledProperty != null && tdcffeature.TDConfigAutoDisPSEnabled != null)
            {
                var decValue = mpcConfigAutoDisEnabledProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDConfigAutoDisPSEnabled.Value) / mpcConfigAutoDisEnabledProperty.Format.Scale.Multiplier;
                mpcConfigAutoDisEnabledProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcConfigHolidayModeEnabledProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdConfigHolidayEnabled);
            if (mpcConfigHolidayModeEnabledProperty != null && tdcffeature.TDConfigHolidayEnabled != null)
            {
                var decValue = mpcConfigHolidayModeEnabledProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDConfigHolidayEnabled.Value) / mpcConfigHolidayModeEnabledProperty.Format.Scale.Multiplier;
                mpcConfigHolidayModeEnabledProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcPowerOnLevelProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdPowerOnLevel);
            // The feature's TDMainsOnLevel value goes to the property named by TdPowerOnLevel; the
            // extraction step reads it from that same name.
            if (mpcPowerOnLevelProperty != null && tdcffeature.TDMainsOnLevel!=null)
            {
                var decValue = mpcPowerOnLevelProperty.Format.Scale.Multiplier==0 ? 0: Convert.ToDecimal(tdcffeature.TDMainsOnLevel.Value) / mpcPowerOnLevelProperty.Format.Scale.Multiplier;
                mpcPowerOnLevelProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var TDSwitchOnLevelProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TDSwitchOnLevel);
            if (TDSwitchOnLevelProperty != null && tdcffeature.TDSwitchOnLevel != null)
            {
                var decValue = TDSwitchOnLevelProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDSwitchOnLevel.Value) / TDSwitchOnLevelProperty.Format.Scale.Multiplier;
                TDSwitchOnLevelProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            // These two name sets give the names of the minimum-level and operating-mode
            // properties in the ECG-level DALI block and in the DT6 sub-device respectively.
            IDaliSettings daliSettingsMPCProperties = new MPCDefinitionConstants.MPCDaliSettings();
            IDaliSettings basicDT6MPCProperties = new MPCDefinitionConstants.MPCBaseDeviceTypeDT6();

            // The DT6 sub-device is looked up by exact name and may be absent; it is used only as
            // the fallback source for the minimum level.
            SubDevice subdeviceDT6 = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");

            MPCProperty mpcMinLevelProperty = null;

            // The ECG-level DALI block takes precedence. The DT6 sub-device is consulted only when
            // that block is null or lacks the minimum-level property, which matches the order used
            // when the value was extracted.
            if (ecgInstance.DaliProperties != null && ecgInstance.DaliProperties.PropertyList.Any(x => x.PgmName == daliSettingsMPCProperties.DaliMinLevel))
            {
                mpcMinLevelProperty = MPCPropertyMapper.GetDALIProperty(ecgInstance.DaliProperties.PropertyList, daliSettingsMPCProperties.DaliMinLevel);
            }
            else if (subdeviceDT6 != null && subdeviceDT6.PropertyList.Any(x => x.PgmName == basicDT6MPCProperties.DaliMinLevel))
            {
                mpcMinLevelProperty = MPCPropertyMapper.GetProperty(subdeviceDT6, basicDT6MPCProperties.DaliMinLevel);
            }
            // If neither source has the property, the minimum level is not written back even when
            // the feature holds a value.
            if (mpcMinLevelProperty != null && tdcffeature.TDDaliMinLevel != null)
            {
                // Unlike the other properties, the minimum level uses the first entry of
                // ScaleValues rather than Scale, so the format is assumed to carry at least one
                // scale entry.
                var decValue = mpcMinLevelProperty.Format.ScaleValues[0].Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDDaliMinLevel.Value) / mpcMinLevelProperty.Format.ScaleValues[0].Multiplier;
                mpcMinLevelProperty.Format.ScaleValues[0].SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcStandByTimeProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdStandByTime);
            if (mpcStandByTimeProperty != null && tdcffeature.TDStandByTime != null)
            {
                var decValue = mpcStandByTimeProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.TDStandByTime.Value) / mpcStandByTimeProperty.Format.Scale.Multiplier;
                mpcStandByTimeProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcPSTimeOutProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdPSTimeout);
            if (mpcPSTimeOutProperty != null && tdcffeature.PSTimeout != null)
            {
                var decValue = mpcPSTimeOutProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.PSTimeout.Value) / mpcPSTimeOutProperty.Format.Scale.Multiplier;
                mpcPSTimeOutProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcLSRegulationTimeConstProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdLSRegulationTimeConst);
            if (mpcLSRegulationTimeConstProperty != null && tdcffeature.TimeConstant != null)
            {
                // The time constant was extracted as a decimal, so the quotient is rounded to a
                // whole number. Math.Round on decimal uses banker's rounding by default: 25 / 10 =
                // 2.5 becomes "2", while 35 / 10 = 3.5 becomes "4".
                var decValue = mpcLSRegulationTimeConstProperty.Format.Scale.Multiplier == 0 ? 0 : Math.Round(Convert.ToDecimal(tdcffeature.TimeConstant.Value) / mpcLSRegulationTimeConstProperty.Format.Scale.Multiplier, 0);
                mpcLSRegulationTimeConstProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcPDReenableThresholdProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TdPDReEnableThreshold);
            if (mpcPDReenableThresholdProperty != null && tdcffeature.LightThreshold != null)
            {
                // Rounded the same way as the time constant, because the light threshold is also
                // held as a decimal in the feature.
                var decValue = mpcPDReenableThresholdProperty.Format.Scale.Multiplier == 0 ? 0 : Math.Round(Convert.ToDecimal(tdcffeature.LightThreshold.Value) / mpcPDReenableThresholdProperty.Format.Scale.Multiplier, 0);
                mpcPDReenableThresholdProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcCFLevel0Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.CFLevel0);
            if (mpcCFLevel0Property != null && tdcffeature.CFLevel0 != null)
            {
                var decValue = mpcCFLevel0Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.CFLevel0.Value) / mpcCFLevel0Property.Format.Scale.Multiplier;
                mpcCFLevel0Property.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcCFLevel1Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.CFLevel1);
            if (mpcCFLevel1Property != null && tdcffeature.CFLevel1 != null)
            {
                var decValue = mpcCFLevel1Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.CFLevel1.Value) / mpcCFLevel1Property.Format.Scale.Multiplier;
                mpcCFLevel1Property.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcCFLevel0HoldTProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.CFHoldTime0);
            if (mpcCFLevel0HoldTProperty != null && tdcffeature.CFHoldTime0 != null)
            {
                var decValue = mpcCFLevel0HoldTProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.CFHoldTime0.Value) / mpcCFLevel0HoldTProperty.Format.Scale.Multiplier;
                mpcCFLevel0HoldTProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcCFLevel1HoldTProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.CFHoldTime1);
            if (mpcCFLevel1HoldTProperty != null && tdcffeature.CFHoldTime1 != null)
            {
                var decValue = mpcCFLevel1HoldTProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.CFHoldTime1.Value) / mpcCFLevel1HoldTProperty.Format.Scale.Multiplier;
                mpcCFLevel1HoldTProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcCFFadeTime2Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.CFFadeTime2);
            if (mpcCFFadeTime2Property != null && tdcffeature.CFFadeTime2 != null)
            {
                var decValue = mpcCFFadeTime2Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.CFFadeTime2.Value) / mpcCFFadeTime2Property.Format.Scale.Multiplier;
                mpcCFFadeTime2Property.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcCFLevel2Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.CFLevel2);
            if (mpcCFLevel2Property != null && tdcffeature.CFLevel2 != null)
            {
                var decValue = mpcCFLevel2Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.CFLevel2.Value) / mpcCFLevel2Property.Format.Scale.Multiplier;
                mpcCFLevel2Property.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            var mpcCFLevel2HoldTProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.CFHoldTime2);
            if (mpcCFLevel2HoldTProperty != null && tdcffeature.CFHoldTime2 != null)
            {
                var decValue = mpcCFLevel2HoldTProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(tdcffeature.CFHoldTime2.Value) / mpcCFLevel2HoldTProperty.Format.Scale.Multiplier;
                mpcCFLevel2HoldTProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }

            // The colour, CCT-control and channel-2 values go through UpdateSetValue, which also
            // guards against a missing Format or Scale, which the blocks above do not check.
            UpdateCCTControlMPCProperties(subDevice, itouchDIM, tdcffeature);
            UpdateTouchDimColourMPCProperties(subDevice, itouchDIM, tdcffeature);
            UpdateTouchDimChannel2Values(subDevice, itouchDIM, tdcffeature);


        }

        #region TDCF features for Touch Dim features

        /// <summary>
        /// Writes back the two channel-2 levels that ExtractTDCH2Properties reads.
        /// </summary>
        private static void UpdateTouchDimChannel2Values(SubDevice subDevice, ITouchDIM itouchDIM, FeatureTDCF tdcffeature)
        {
            var mainsOnChannel2Value = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TDCH2PowerOnLevel);
            UpdateSetValue(tdcffeature.TDCH2PowerOnLevel, mainsOnChannel2Value);

            var switchOnChannel2Value = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TDCH2SwitchOnLevel);
            UpdateSetValue(tdcffeature.TDCH2SwitchOnLevel, switchOnChannel2Value);
        }
        /// <summary>
        /// Writes back the mains power-on and switch-on colour values that ExtractTDColourValues
        /// reads.
        /// </summary>
        private static void UpdateTouchDimColourMPCProperties(SubDevice subDevice, ITouchDIM itouchDIM, FeatureTDCF tdcffeature)
        {
            var tdPowerOnColour = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TDPowerONColour);
            UpdateSetValue(tdcffeature.MainsPowerONColour, tdPowerOnColour);

            var tdSwitchOnColor = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TDSwitchOnColour);
            UpdateSetValue(tdcffeature.TDSwitchOnColour, tdSwitchOnColor);
        }

        /// <summary>
        /// Writes back the short-, long- and double-push CCT control values that
        /// ExtractCCTControlProperties reads.
        /// </summary>
        private static void UpdateCCTControlMPCProperties(SubDevice subDevice, ITouchDIM itouchDIM, FeatureTDCF tdcffeature)
        {
            var cctControlShortPushProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TDCCTControlShortPush);
            UpdateSetValue(tdcffeature.CCTControlShortPush, cctControlShortPushProperty);

            var cctControlLongPushProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TDCCTControlLongPush);
            UpdateSetValue(tdcffeature.CCTControlLongPush, cctControlLongPushProperty);

            var cctControlDoublePushProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == itouchDIM.TDCCTControlDoublePush);
            UpdateSetValue(tdcffeature.CCTControlDoublePush, cctControlDoublePushProperty);
        }

        /// <summary>
        /// Shared write-back step. It does nothing unless the feature value, the property, its
        /// Format and its Scale are all present, so a missing property or format is skipped
        /// silently.
        /// </summary>
        private static void UpdateSetValue(PropertyBase<int> datamodelProperty, MPCProperty mpcProperty)
        {
            if (datamodelProperty != null && mpcProperty != null && mpcProperty.Format != null && mpcProperty.Format.Scale != null)
            {
                // Same conversion as the inline blocks: stored value divided by the multiplier,
                // written invariantly, and "0" when the multiplier is 0. Example: value 3 with
                // multiplier 1 gives "3".
                var decValue = mpcProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(datamodelProperty.Value) / mpcProperty.Format.Scale.Multiplier;
                mpcProperty.Format.Scale.SetValue = decValue.ToString(CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Reads the seven corridor-function levels, hold times and fade time. Each assignment
        /// overwrites the feature's field, with null when the property cannot be resolved.
        /// ecgInstance is not used here.
        /// </summary>
        private static void ExtractCFProperties(SubDevice subDevice, ECGDescription ecgInstance, FeatureTDCF featureTDCF, ITouchDIM itouchDIM)
        {
            featureTDCF.CFLevel0 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.CFLevel0);
            featureTDCF.CFHoldTime0 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.CFHoldTime0);
            featureTDCF.CFLevel1 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.CFLevel1);
            featureTDCF.CFHoldTime1 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.CFHoldTime1);
            featureTDCF.CFFadeTime2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.CFFadeTime2);
            featureTDCF.CFLevel2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.CFLevel2);
            featureTDCF.CFHoldTime2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.CFHoldTime2);
        }

        /// <summary>
        /// Reads the enabled and mode flags, frequency, the three push configurations and the fade
        /// times. These are the counterparts of the first values written back in
        /// UpdateSubdeviceFromFeatures.
        /// </summary>
        private static void ExtractTDCFCommonProperties(SubDevice subDevice, ECGDescription ecgInstance, FeatureTDCF featureTDCF, ITouchDIM itouchDIM)
        {
            featureTDCF.TDCFEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdControlOperativeEnabled);
            featureTDCF.TDControlCFMode = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdControlCFMode);
            featureTDCF.TDControlTDMode = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdControlTDMode);
            featureTDCF.SelectedFrequency = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdFrequency);
            featureTDCF.TDConfigDoublePush = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdConfigDoublePush);
            featureTDCF.TDConfigLongPush = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdConfigLongpush);
            featureTDCF.TDConfigShortPush = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdConfigShortpush);
            featureTDCF.FadeUpTime = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdFadeUpTime);
            featureTDCF.FadeDownTime = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdFadeDownTime);
        }

        /// <summary>
        /// Reads the touch-dim settings, including the minimum level and operating mode, which can
        /// live outside the touch-dim sub-device, and then the CCT, colour and channel-2 groups.
        /// </summary>
        private static void ExtractTDProperties(SubDevice subDevice, ECGDescription ecgInstance, FeatureTDCF featureTDCF,
            DaliProperties daliproperty,
             ITouchDIM itouchDIM)
        {
            featureTDCF.TDConfigPSEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdConfigPSEnabled);
            featureTDCF.TDConfigLSEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdConfigLSEnabled);
            featureTDCF.TDConfigAutoDisPSEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdConfigAutoDisPSEnabled);
            featureTDCF.TDConfigHolidayEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdConfigHolidayEnabled);
            // Read from the TdPowerOnLevel property but stored as TDMainsOnLevel; the write-back
            // uses the same pairing.
            featureTDCF.TDMainsOnLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdPowerOnLevel);
            featureTDCF.TDSwitchOnLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TDSwitchOnLevel);

            IDaliSettings daliSettingsMPCProperties = new MPCDefinitionConstants.MPCDaliSettings();
            IDaliSettings basicDT6MPCProperties = new MPCDefinitionConstants.MPCBaseDeviceTypeDT6();

            // Same DT6 fallback lookup as in the write direction, shared here by the minimum-level
            // and operating-mode reads.
            SubDevice subdeviceDT6 = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");

            // The presence test looks at ecgInstance.DaliProperties, but the value on the next
            // line is read from the daliproperty argument.
            if (ecgInstance.DaliProperties != null && ecgInstance.DaliProperties.PropertyList.Any(x => x.PgmName == daliSettingsMPCProperties.DaliMinLevel))
            {
                // If neither source has a minimum level, TDDaliMinLevel keeps whatever the feature
                // already held.
                featureTDCF.TDDaliMinLevel = MPCPropertyMapper.GetScaleResolvedDALIProperty<int>(daliproperty.PropertyList,daliSettingsMPCProperties.DaliMinLevel);
            }
            else if (subdeviceDT6 != null && subdeviceDT6.PropertyList.Any(x => x.PgmName == basicDT6MPCProperties.DaliMinLevel))
            {
                featureTDCF.TDDaliMinLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subdeviceDT6, basicDT6MPCProperties.DaliMinLevel);
            }

            featureTDCF.TDStandByTime = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdStandByTime);
            featureTDCF.PSTimeout = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TdPSTimeout);
            // The time constant and light threshold are resolved as decimals rather than ints,
            // which is why their write-back rounds to whole numbers.
            featureTDCF.TimeConstant = MPCPropertyMapper.GetScaleResolvedProperty<decimal>(subDevice, itouchDIM.TdLSRegulationTimeConst);
            featureTDCF.LightThreshold = MPCPropertyMapper.GetScaleResolvedProperty<decimal>(subDevice, itouchDIM.TdPDReEnableThreshold);
            
            // The operating mode follows the same precedence as the minimum level: ECG-level DALI
            // block first, then the DT6 sub-device.
            MPCProperty mpcOperatingModeProperty = null;
            if (ecgInstance.DaliProperties != null && ecgInstance.DaliProperties.PropertyList.Any(x => x.PgmName == daliSettingsMPCProperties.OperatingMode))
            {
                mpcOperatingModeProperty = MPCPropertyMapper.GetDALIProperty(daliproperty.PropertyList, daliSettingsMPCProperties.OperatingMode);
            }
            else if (subdeviceDT6 != null && subdeviceDT6.PropertyList.Any(x => x.PgmName == basicDT6MPCProperties.OperatingMode))
            {
                mpcOperatingModeProperty = MPCPropertyMapper.GetProperty(subdeviceDT6, basicDT6MPCProperties.OperatingMode);
            }
            if (mpcOperatingModeProperty != null)
            {
                // The operating mode is an enumerated format, so its default and set values are
                // resolved through the enum values rather than a scale; the property's PgmName is
                // passed for both name arguments.
                var enumValues = MPCFormatResolver.ResolveEnumValues(mpcOperatingModeProperty.Format.EnumValues, mpcOperatingModeProperty.PgmName, mpcOperatingModeProperty.PgmName);
                featureTDCF.OperatingMode = new PropertyBase<int>(mpcOperatingModeProperty.PgmName, mpcOperatingModeProperty.PgmName)
                {
                    DefaultValue = enumValues.DefaultValue,
                    Value = enumValues.SetValue
                };
            }

            // The CCT, colour and channel-2 groups are read last; each of them is written back by
            // a matching Update method.
            ExtractCCTControlProperties(subDevice, featureTDCF, itouchDIM);
            ExtractTDColourValues(subDevice, featureTDCF, itouchDIM);
            ExtractTDCH2Properties(subDevice, featureTDCF, itouchDIM);


        }

        /// <summary>
        /// Reads the channel-2 power-on and switch-on levels; unresolved properties leave null in
        /// the feature.
        /// </summary>
        private static void ExtractTDCH2Properties(SubDevice subDevice, FeatureTDCF featureTDCF, ITouchDIM itouchDIM)
        {
            featureTDCF.TDCH2PowerOnLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TDCH2PowerOnLevel);
            featureTDCF.TDCH2SwitchOnLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TDCH2SwitchOnLevel);
        }

        /// <summary>
        /// Reads the mains power-on colour and switch-on colour values.
        /// </summary>
        private static void ExtractTDColourValues(SubDevice subDevice, FeatureTDCF featureTDCF, ITouchDIM itouchDIM)
        {
            featureTDCF.MainsPowerONColour = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TDPowerONColour);
            featureTDCF.TDSwitchOnColour = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TDSwitchOnColour);
        }

        /// <summary>
        /// Reads the CCT control settings for the short, long and double push.
        /// </summary>
        private static void ExtractCCTControlProperties(SubDevice subDevice, FeatureTDCF featureTDCF, ITouchDIM itouchDIM)
        {
            featureTDCF.CCTControlShortPush = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TDCCTControlShortPush);
            featureTDCF.CCTControlLongPush = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TDCCTControlLongPush);
            featureTDCF.CCTControlDoublePush = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, itouchDIM.TDCCTControlDoublePush);
        }

        #endregion

        #endregion
        /// <summary>
        /// Creates and fills the FeatureTDCF for one sub-device. It registers the feature first,
        /// then copies the sub-device flags and ECG metadata, converts the rated dimming range to
        /// DALI levels, and finally reads the property groups in the order common, TD, CF.
        /// </summary>
        private static void MapTdCfFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance, DaliProperties daliproperty,ITouchDIM itouchDIM)
        {
                // The dimming-mode feature is optional; when it exists it is passed to AddFeature
                // together with the sub-device name, otherwise only the name is passed.
                var dimmingModeFeature = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));
                FeatureTDCF featureT4TTDCF = null;
                if (dimmingModeFeature != null)
                    featureT4TTDCF = (FeatureTDCF)ecgInstance.Features.AddFeature(typeof(FeatureTDCF), dimmingModeFeature, subDevice.PgmName);
                else
                    featureT4TTDCF = (FeatureTDCF)ecgInstance.Features.AddFeature(typeof(FeatureTDCF), subDevice.PgmName);

                // May be null when the ECG has no DALI settings feature; the new feature then
                // holds a null reference.
                var featureDaliSettings = (FeatureDaliSettings)ecgInstance.Features.FirstOrDefault(x => x is FeatureDaliSettings);

                // The rest runs only if AddFeature returned a feature; otherwise nothing is
                // extracted.
                if (featureT4TTDCF != null)
                {
                     featureT4TTDCF.FeatureDaliSettings = featureDaliSettings;
                    // Programming and lockable state are taken from the sub-device, so the
                    // write-back can copy Programming back unchanged.
                    featureT4TTDCF.Programming = subDevice.Programming;
                    featureT4TTDCF.Locakable = subDevice.Lockable;
                    featureT4TTDCF.PgmName = subDevice.PgmName;
                    featureT4TTDCF.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
                    // The range starts with no bounds; each bound is filled only if the metadata
                    // has a rated range and a matching level is found.
                    featureT4TTDCF.RatedDimmingRange = new PropertyBase<double>(null, null);

                    if (ecgInstance.MetaData.RatedDimmingRange != null)
                    {
                        // Finds the lowest DALI level, out of levels 1 to 255 sorted by their Dali
                        // value, whose LogOutput is at least the rated minimum, and uses it as
                        // MinValue. If no level reaches that value, MinValue stays unset.
                        var highTLevelValue = DataModelHelper.Instance.LoadLevelValues(1, 255).OrderBy(y => y.Dali).FirstOrDefault(x => Convert.ToDouble(x.LogOutput) >= Convert.ToDouble(ecgInstance.MetaData.RatedDimmingRange.Min));
                        if (highTLevelValue != null)
                        {
                            featureT4TTDCF.RatedDimmingRange.MinValue = highTLevelValue.Dali;
                        }

                        // Same search against the rated maximum, giving MaxValue: the first DALI
                        // level whose LogOutput reaches it, or no bound if none does.
                        var lowTLevelValue = DataModelHelper.Instance.LoadLevelValues(1, 255).OrderBy(y => y.Dali).FirstOrDefault(x => Convert.ToDouble(x.LogOutput) >= Convert.ToDouble(ecgInstance.MetaData.RatedDimmingRange.Max));
                        if (lowTLevelValue != null)
                        {
                            featureT4TTDCF.RatedDimmingRange.MaxValue = lowTLevelValue.Dali;
                        }
                    }

                    // The common group is read first, then the TD group with its DALI and DT6
                    // fallbacks, then the CF group. The groups assign disjoint fields, so their
                    // order does not change the result.
                    ExtractTDCFCommonProperties(subDevice, ecgInstance, featureT4TTDCF,itouchDIM);
                    ExtractTDProperties(subDevice, ecgInstance, featureT4TTDCF, daliproperty,itouchDIM);
                    ExtractCFProperties(subDevice, ecgInstance, featureT4TTDCF,itouchDIM);
                }
        }
    }
}
