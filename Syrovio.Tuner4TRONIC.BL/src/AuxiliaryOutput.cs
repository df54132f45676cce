using System;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Static class to convert the data from SubDevices (Xml) to Features (Web UI) and back
    /// </summary>
    public static class AuxiliaryOutput
    {
        /// <summary>
        /// Method to map the SubDevice (Xml) values to the corresponding Feature values (Web UI)
        /// </summary>
        /// <param name="subDevice">Object with SubDevice (Xml) values</param>
        /// <param name="ecgInstance">The current edited ECG</param>
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            MapAuxiliaryOutputFeatureFromSubDevice(subDevice, ecgInstance);
        }

        /// <summary>
        /// Method to map the Feature values (Web UI) to the corresponding SubDevice (Xml) values 
        /// </summary>
        /// <param name="subDevice">Object with SubDevice (Xml) values</param>
        /// <param name="ecgInstance">The current edited ECG</param>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // The write-back runs only when ExtractFeatures has already added this feature;
            // otherwise the sub-device keeps its stored value.
            if (ecgInstance.Features.Any(x => x is FeatureAuxiliaryOutput))
            {
                var feature = (FeatureAuxiliaryOutput)ecgInstance.Features.FirstOrDefault(x => x is FeatureAuxiliaryOutput);
                if (feature != null)
                {

                    // Reassigning Programming to itself is intentional: the existing comment says
                    // it only refreshes the associations, so removing this line as a no-op would
                    // skip that refresh.
                    feature.Programming = feature.Programming; // wir brauchen nichts zu tun, nur die Associationen zu refreshen

                    var foundProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Vaux-0:AuxiliaryOutputVoltage");

                    // If the sub-device has no auxiliary-voltage property or no value was ever
                    // selected, the description is left untouched rather than cleared.
                    if (foundProperty != null && feature.SelectedAuxOutput != null)
                    {
                        // The selected int is narrowed to byte, so only values 0 to 255 are
                        // written unchanged; larger values wrap silently.
                        foundProperty.Format.EnumValues.SetValue = (byte)feature.SelectedAuxOutput.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Method to map the SubDevice (Xml) values to the corresponding Feature values (Web UI)
        /// </summary>
        /// <param name="subDevice">Object with SubDevice (Xml) values</param>
        /// <param name="ecgInstance">The current edited ECG</param>
        private static void MapAuxiliaryOutputFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // AddFeature may return null, and then nothing is mapped, so
            // UpdateSubdeviceFromFeatures later finds no feature and writes nothing.
            var afFeature = (FeatureAuxiliaryOutput)ecgInstance.Features.AddFeature(typeof(FeatureAuxiliaryOutput), subDevice.PgmName);
            if (afFeature != null)
            {
                afFeature.Programming = subDevice.Programming;
                afFeature.Locakable = subDevice.Lockable;
                afFeature.DisplayInSummary = true;

                MPCProperty auxOutput = MPCPropertyMapper.GetProperty(subDevice, "Vaux-0:AuxiliaryOutputVoltage");

                if (auxOutput != null)
                {
                    // get data context
                    var res = MPCFormatResolver.ResolveEnumValues(auxOutput.Format.EnumValues, auxOutput.PgmName, auxOutput.PgmName);

                    // The choices list is set before the selection so the selected value has a
                    // matching entry to show.
                    afFeature.AuxOutputCollection = res.DataContext;
                    // and set value
                    afFeature.SelectedAuxOutput = new PropertyBase<int>(auxOutput.PgmName, auxOutput.PgmName) { DefaultValue = res.DefaultValue, Value = res.SetValue };
                }
            }
        }
    }
}
