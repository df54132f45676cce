/*
 * Moves the mains-DIM settings (start level, stop level, start voltage and stop voltage) between a
 * sub-device's MPC properties and a FeatureMainsDIM in the ECG description's feature collection.
 * Extraction adds the feature, links it to the existing dimming-mode feature, and records which
 * dimming modes allow mains-DIM to be enabled. Updating reverses this: it converts each feature
 * value back into a raw value on the property's single scale, dividing by the scale multiplier.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.BL
{
    public static class MainsDIM
    {
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // Adds the mains-DIM feature for this sub-device to the ECG's feature collection and
            // fills it.
            MapMainsDIMFeatureFromSubDevice(subDevice, ecgInstance);

        }
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // Uses the first FeatureMainsDIM in the collection and copies its Programming value
            // onto the sub-device before any property is written.
            FeatureMainsDIM mainsDim = (FeatureMainsDIM)ecgInstance.Features.FirstOrDefault(x => x is FeatureMainsDIM);
            subDevice.Programming = mainsDim.Programming;
            MPCProperty startlevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "MD-0:StartLevel");
            if (startlevel != null)
            {
                if (mainsDim.StartLevel != null)
                {
                    // StartLevel 100 with a multiplier of 2 is stored as "50"; a zero multiplier
                    // stores "0". Unlike the per-channel emergency properties, these write to the
                    // one Format.Scale.
                    decimal startvalue = startlevel.Format.Scale.Multiplier == 0 ? 0 : (decimal)mainsDim.StartLevel.Value / startlevel.Format.Scale.Multiplier;
                    startlevel.Format.Scale.SetValue = startvalue.ToString(CultureInfo.InvariantCulture);
                }
            }
            // Looked up under "MD:StopLevel", the same name the extraction path reads from.
            MPCProperty stoplevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "MD:StopLevel");
            if (stoplevel != null)
            {
                if (mainsDim.StopLevel != null)
                {
                    decimal stopvalue = stoplevel.Format.Scale.Multiplier == 0 ? 0 : (decimal)mainsDim.StopLevel.Value / stoplevel.Format.Scale.Multiplier;
                    stoplevel.Format.Scale.SetValue = stopvalue.ToString(CultureInfo.InvariantCulture);
                }
            }
            MPCProperty stopVoltage = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "MD-0:StopVoltage");
            if (stopVoltage != null)
            {
                if (mainsDim.StopVoltage != null)
                {
                    // Same conversion as the levels: the voltage is divided by the multiplier and
                    // written in invariant-culture text.
                    decimal stopVoltageValue = stopVoltage.Format.Scale.Multiplier == 0 ? 0 : (decimal)mainsDim.StopVoltage.Value / stopVoltage.Format.Scale.Multiplier;
                    stopVoltage.Format.Scale.SetValue = stopVoltageValue.ToString(CultureInfo.InvariantCulture);
                }
            }
            MPCProperty startVoltage = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "MD-0:StartVoltage");
            if (startVoltage != null)
            {
                if (mainsDim.StartVoltage != null)
                {
                    decimal startVoltageValue = startVoltage.Format.Scale.Multiplier == 0 ? 0 : (decimal)mainsDim.StartVoltage.Value / startVoltage.Format.Scale.Multiplier;
                    startVoltage.Format.Scale.SetValue = startVoltageValue.ToString(CultureInfo.InvariantCulture);
                }
            }
        }
        private static void MapMainsDIMFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance)
        {
            FeatureMainsDIM mainsDim = (FeatureMainsDIM)ecgInstance.Features.AddFeature(typeof(FeatureMainsDIM), subDevice.PgmName);
            // Nothing is copied if AddFeature gives back null.
            if (mainsDim != null)
            {
                mainsDim.Programming = subDevice.Programming;
                mainsDim.Locakable = subDevice.Lockable;
                mainsDim.PgmName = subDevice.PgmName;
                FeatureDimmingMode featureDimmingMode = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));
                // Without a dimming-mode feature, SupportedDimmingModes is neither created nor
                // filled, but the four values below are still read.
                if (featureDimmingMode != null)
                {
                    mainsDim.FeatureDimmingMode = featureDimmingMode;

                    // The list is only created when missing, so modes found here are added after
                    // any entries it already holds.
                    if (mainsDim.SupportedDimmingModes == null)
                        mainsDim.SupportedDimmingModes = new List<string>();

                    // The single condition asks for the dimming modes in which
                    // "MD-0:Control-MDEnable" takes the value "1".
                    List<DataModel.DimmingModesPropertyValuePair<string, string>> ValuesCondition = new List<DataModel.DimmingModesPropertyValuePair<string,string>>();
                    ValuesCondition.Add(new DataModel.DimmingModesPropertyValuePair<string, string>("MD-0:Control-MDEnable","1"));
                    List<string> dimmingmodeconstraits = DataModel.DataModelHelper.Instance.GetSupportedDimmingModesForFeature(mainsDim.FeatureDimmingMode.ModesCollection, ValuesCondition);
                    foreach (string mode in dimmingmodeconstraits)
                        mainsDim.SupportedDimmingModes.Add(mode);
                }
                // Each value is read as an int through its scale; UpdateSubdeviceFromFeatures
                // writes them back under the same four property names.
                mainsDim.StartLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "MD-0:StartLevel");
                mainsDim.StopLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "MD:StopLevel");
                mainsDim.StopVoltage = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "MD-0:StopVoltage");
                mainsDim.StartVoltage = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "MD-0:StartVoltage");
            }
        }
    }
}
