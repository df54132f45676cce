/*
 * Builds a dim-to-warm feature from a sub device and writes its values back. ExtractFeatures
 * attaches a FeatureDimtoWarm to the ECG description, fills it with four dim levels and four
 * colour-temperature levels read through MPCPropertyMapper, then clears every entry after the
 * first zero dim level. UpdateSubdeviceFromFeatures reverses the path: it matches each feature
 * entry to a sub-device property by the same fixed names ("D2W-0:DimLevel0..3",
 * "D2W-0:CCTLevel0..3"), divides by the scale multiplier and stores the result as an
 * invariant-culture string. Extraction must run before update, because the update step only reads
 * a feature that is already present in ecgInstance.Features.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrovio.Tuner4TRONIC.DataModel;
    using Syrovio.Tools.Logging;
    /// <summary>
    /// Class is used for Dimtowarm feature.
    /// </summary>
    internal class DimtoWarm
    {
        /// <summary>
        /// Extracts the dimto warm features.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="ecgInstance">The ecg instance.</param>
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            FeatureDimtoWarm featureDimtoWarm = null;
            // When a dimming-mode feature already exists it is handed to the AddFeature overload
            // that also takes it. Otherwise the plain overload is used.
            FeatureDimmingMode featureDimmingMode = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));
            if (featureDimmingMode != null)
            {
                featureDimtoWarm = (FeatureDimtoWarm)ecgInstance.Features.AddFeature(typeof(FeatureDimtoWarm), featureDimmingMode, subDevice.PgmName);
            }
            else
            {
                featureDimtoWarm = (FeatureDimtoWarm)ecgInstance.Features.AddFeature(typeof(FeatureDimtoWarm), subDevice.PgmName);
            }

            // If AddFeature returns null, nothing is populated and no validation runs.
            if (featureDimtoWarm != null)
            {
                // Lockable and Programming fall back to false when the sub device is null.
                featureDimtoWarm.Locakable = subDevice?.Lockable ?? false;
                featureDimtoWarm.Programming = subDevice?.Programming ?? false;
                featureDimtoWarm.PgmName = subDevice?.PgmName;
                featureDimtoWarm.DeviceInterfaceTypes = ecgInstance?.MetaData?.InterfaceTypes;
                // Derive Data
                // Dim VS Level for Channels
                featureDimtoWarm.DimLevel = ExtractDimttoWarmFeatureDimLevels(subDevice, featureDimtoWarm);
                // Dim Table Values for CCT Values
                featureDimtoWarm.ColourTemperature = ExtractDimttoWarmFeatureColourTemperature(subDevice, featureDimtoWarm);
                // This has to come after both lists are filled, because the validation reads both
                // of them by index.
                ValidateDimtoWarmTable(featureDimtoWarm);
            }
        }

        /// <summary>
        /// Updates the sub device from the dimto warm feature.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="ecgInstance">The ecg instance.</param>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // Any exception is logged with its message only and then swallowed, so the sub device
            // may be left partly updated.
            try
            {
                // Only the first FeatureDimtoWarm in the collection is written back.
                FeatureDimtoWarm featureDimtoWarm = (FeatureDimtoWarm)ecgInstance.Features.FirstOrDefault(x => x is FeatureDimtoWarm);
                if (featureDimtoWarm != null && subDevice != null)
                {
                    subDevice.Programming = featureDimtoWarm.Programming;
                    // Entries are found by PropertyPgmName rather than by position, so the list
                    // order does not matter here. A missing entry yields null, and
                    // UpdatempcProperty then skips that property.
                    if (featureDimtoWarm.DimLevel != null)
                    {
                        var d2wdl0 = featureDimtoWarm.DimLevel.FirstOrDefault(x => x != null && x.PropertyPgmName == "D2W-0:DimLevel0");
                        UpdatempcProperty("D2W-0:DimLevel0", subDevice, d2wdl0);
                        var d2wdl1 = featureDimtoWarm.DimLevel.FirstOrDefault(x => x != null && x.PropertyPgmName == "D2W-0:DimLevel1");
                        UpdatempcProperty("D2W-0:DimLevel1", subDevice, d2wdl1);
                        var d2wdl2 = featureDimtoWarm.DimLevel.FirstOrDefault(x => x != null && x.PropertyPgmName == "D2W-0:DimLevel2");
                        UpdatempcProperty("D2W-0:DimLevel2", subDevice, d2wdl2);
                        var d2wdl3 = featureDimtoWarm.DimLevel.FirstOrDefault(x => x != null && x.PropertyPgmName == "D2W-0:DimLevel3");
                        UpdatempcProperty("D2W-0:DimLevel3", subDevice, d2wdl3);
                    }

                    // The colour-temperature levels are written back the same way as the dim
                    // levels, one fixed name at a time.
                    if (featureDimtoWarm.ColourTemperature != null)
                    {
                        var d2wcctl0 = featureDimtoWarm.ColourTemperature.FirstOrDefault(x => x != null && x.PropertyPgmName == "D2W-0:CCTLevel0");
                        UpdatempcProperty("D2W-0:CCTLevel0", subDevice, d2wcctl0);
                        var d2wcctl1 = featureDimtoWarm.ColourTemperature.FirstOrDefault(x => x != null && x.PropertyPgmName == "D2W-0:CCTLevel1");
                        UpdatempcProperty("D2W-0:CCTLevel1", subDevice, d2wcctl1);
                        var d2wcctl2 = featureDimtoWarm.ColourTemperature.FirstOrDefault(x => x != null && x.PropertyPgmName == "D2W-0:CCTLevel2");
                        UpdatempcProperty("D2W-0:CCTLevel2", subDevice, d2wcctl2);
                        var d2wcctl3 = featureDimtoWarm.ColourTemperature.FirstOrDefault(x => x != null && x.PropertyPgmName == "D2W-0:CCTLevel3");
                        UpdatempcProperty("D2W-0:CCTLevel3", subDevice, d2wcctl3);
                    }
                }
            }
            catch (Exception e)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, $"{e.Message}");
            }
        }

        /// <summary>
        /// Updates the MCP property from feature.
        /// </summary>
        /// <param name="mpcpropertypgmname">The mpcpropertypgmname.</param>
        /// <param name="dimtowarmSubdevice">The subdevice.</param>
        /// <param name="datamodelProperty">The datamodelProperty.</param>
        private static void UpdatempcProperty(string mpcpropertypgmname, SubDevice dimtowarmSubdevice, PropertyBase<int> datamodelProperty)
        {
            // Takes the first property with the given PgmName. A null sub device or a null
            // property list gives null here, which turns the call into a no-op.
            var configProperty = dimtowarmSubdevice?.PropertyList?.FirstOrDefault(x => x.PgmName == mpcpropertypgmname);
            // A write happens only when there is a feature value and a format that has at least
            // one scale value.
            if (datamodelProperty != null && configProperty != null && configProperty.Format != null && configProperty.Format.ScaleValues != null && configProperty.Format.ScaleValues.Count > 0)
            {
                // Only ScaleValues[0] is used. The feature value is divided by its multiplier, and
                // a zero multiplier stores 0 instead of dividing. For example, a value of 3000
                // with a multiplier of 10 is stored as "300".
                decimal scaledValue = configProperty.Format.ScaleValues[0].Multiplier == 0 ? 0 : (decimal)datamodelProperty.Value / configProperty.Format.ScaleValues[0].Multiplier;
                // The invariant culture keeps "." as the decimal separator whatever the machine
                // locale is.
                configProperty.Format.ScaleValues[0].SetValue = scaledValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Validates the dimto warm table update values.
        /// </summary>
        /// <param name="featureDimtoWarm">The featureDimtoWarm.</param>
        private static void ValidateDimtoWarmTable(FeatureDimtoWarm featureDimtoWarm)
        {
            // Validation is skipped when either list is null. Both lists are expected to share
            // positions, so index i in one list corresponds to index i in the other.
            if (featureDimtoWarm.DimLevel != null && featureDimtoWarm.ColourTemperature != null)
            {
                // Validate Dim table values. After the first dim level of 0, the following dim and CCT values are set to off.
                var dtmwZeroList = featureDimtoWarm.DimLevel.Select((s, i) => new { i, s }).Where(x => x.s != null && x.s.Value == 0);
                if (dtmwZeroList.Any())
                {
                    // The loop starts one past the first zero. For example, dim values [100, 0,
                    // 40, 20] give a first zero at index 1, so indices 2 and 3 have both their dim
                    // and CCT values set to Off. If there is no zero, nothing changes.
                    for (int i = dtmwZeroList.Select(x => x.i).FirstOrDefault() + 1; i < featureDimtoWarm.DimLevel.Count; i++)
                    {
                        // Null entries are left as they are, since they have no Off value to copy.
                        if (featureDimtoWarm.DimLevel[i] != null)
                        {
                            featureDimtoWarm.DimLevel[i].Value = featureDimtoWarm.DimLevel[i].Off;
                        }

                        if (featureDimtoWarm.ColourTemperature[i] != null)
                        {
                            featureDimtoWarm.ColourTemperature[i].Value = featureDimtoWarm.ColourTemperature[i].Off;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extracts the dimto warm feature for colour temperature.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="featureDimtoWarm">The featureDimtoWarm.</param>
        /// <returns>List of properties.</returns>
        private static List<PropertyBase<int>> ExtractDimttoWarmFeatureColourTemperature(SubDevice subDevice, FeatureDimtoWarm featureDimtoWarm)
        {
            List<PropertyBase<int>> dimtoWarmCCTLevels = null;
            try
            {
                // Entries are added in level order 0 to 3. A level that cannot be resolved still
                // takes its slot, which keeps the positions aligned with the dim-level list.
                dimtoWarmCCTLevels = new List<PropertyBase<int>>();
                // CCT Value for Level 0 , D2W-0:CCTLevel0
                PropertyBase<int> sod2wDimLevel0 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "D2W-0:CCTLevel0");
                dimtoWarmCCTLevels.Add(sod2wDimLevel0);

                // CCT Value for Level 1 , D2W-0:CCTLevel1
                PropertyBase<int> sod2wDimLevel1 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "D2W-0:CCTLevel1");
                dimtoWarmCCTLevels.Add(sod2wDimLevel1);

                // CCT Value for Level 2 , D2W-0:CCTLevel2
                PropertyBase<int> sod2wDimLevel2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "D2W-0:CCTLevel2");
                dimtoWarmCCTLevels.Add(sod2wDimLevel2);

                // CCT Value for Level 3 , D2W-0:CCTLevel3
                PropertyBase<int> sod2wDimLevel3 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "D2W-0:CCTLevel3");
                dimtoWarmCCTLevels.Add(sod2wDimLevel3);
            }
            catch (Exception e)
            {
                // If a read throws, the error is logged and the list is returned with only the
                // levels added before the failure. That can leave it shorter than the dim-level
                // list.
                LogBook.Add(LogCategory.Application, LogType.Error, e.Message);
            }

            // The result becomes featureDimtoWarm.ColourTemperature and is later checked index by
            // index against DimLevel.
            return dimtoWarmCCTLevels;
        }

        /// <summary>
        /// Extracts the dimto warm feature for dim levels.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="featureDimtoWarm">The featureDimtoWarm.</param>
        /// <returns>List of properties.</returns>
        private static List<PropertyBase<int>> ExtractDimttoWarmFeatureDimLevels(SubDevice subDevice, FeatureDimtoWarm featureDimtoWarm)
        {
            List<PropertyBase<int>> dimtoWarmDimLevels = null;
            try
            {
                // The four dim levels are read in the same order and with the same index meaning
                // as the CCT levels, so that ValidateDimtoWarmTable can pair them.
                dimtoWarmDimLevels = new List<PropertyBase<int>>();
                // Dim VS Level for Channel 0 , D2W-0:DimLevel0
                PropertyBase<int> sod2wDimLevel0 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "D2W-0:DimLevel0");
                dimtoWarmDimLevels.Add(sod2wDimLevel0);

                // Dim VS Level for Channel 1 , D2W-0:DimLevel1
                PropertyBase<int> sod2wDimLevel1 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "D2W-0:DimLevel1");
                dimtoWarmDimLevels.Add(sod2wDimLevel1);

                // Dim VS Level for Channel 2 , D2W-0:DimLevel2
                PropertyBase<int> sod2wDimLevel2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "D2W-0:DimLevel2");
                dimtoWarmDimLevels.Add(sod2wDimLevel2);

                // Dim VS Level for Channel 3 , D2W-0:DimLevel3
                PropertyBase<int> sod2wDimLevel3 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "D2W-0:DimLevel3");
                dimtoWarmDimLevels.Add(sod2wDimLevel3);
            }
            catch (Exception e)
            {
                // A failed read is logged, and the partly filled list is still returned rather
                // than null.
                LogBook.Add(LogCategory.Application, LogType.Error, e.Message);
            }

            // The result becomes featureDimtoWarm.DimLevel. Its first zero entry decides which
            // later dim and CCT entries are reset to Off.
            return dimtoWarmDimLevels;
        }
    }
}
