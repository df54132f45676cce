/*
 * Carries thermal-protection settings from an older device description into a newer sub-device
 * during a config upgrade. The method first finds each target property on the new sub-device by
 * its program name. It then walks the old description's sub-devices and, for each one named
 * "ThermProt", finds the matching source properties under their older names. For every pair
 * present on both sides, the set value is copied from the source scale to the target scale. A pair
 * missing on either side is skipped. The new sub-device is changed in place and nothing is
 * returned.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using System.Linq;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// Upgrade the config file
    /// </summary>
    public partial class UpgradeConfigFile
    {
        /// <summary>
        /// Reads from oldEcgDescriptions and writes only into item's properties. The old
        /// description itself is not modified.
        /// </summary>
        private void UpgradeTP1SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            // Targets are looked up once, before the loop, and reused for every matching old
            // sub-device. FirstOrDefault yields the first property with that name, or null if
            // there is none, which the checks below treat as "nothing to copy into". Most target
            // names carry the "ThermProt-1:" prefix, but sensor type, the three resistances and
            // FinalPercentageLevel use bare names.
            MPCProperty enablePropNew = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:Command-TPMEnable").FirstOrDefault();
            MPCProperty enablePropCon = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:Command-ConstThresholdEnable").FirstOrDefault();
            MPCProperty srtNew = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:StartTemperature").FirstOrDefault();
            MPCProperty edtNew = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:EndTemperature").FirstOrDefault();
            MPCProperty stdNew = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:ShutDownTemperature").FirstOrDefault();
            MPCProperty sensorTypeNew = item.PropertyList.Where(x => x.PgmName == "SensorType").FirstOrDefault();
            MPCProperty frplNew = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:FinalPowerReductionLevel").FirstOrDefault();
            MPCProperty sensorLevel25New = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:SensorLevel25").FirstOrDefault();
            MPCProperty sensorLevel40New = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:SensorLevel40").FirstOrDefault();
            MPCProperty sensorLevel55New = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:SensorLevel55").FirstOrDefault();
            MPCProperty sensorLevel70New = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:SensorLevel70").FirstOrDefault();
            MPCProperty sensorLevel85New = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:SensorLevel85").FirstOrDefault();
            MPCProperty sensorLevel100New = item.PropertyList.Where(x => x.PgmName == "ThermProt-1:SensorLevel100").FirstOrDefault();
            MPCProperty sdrNew = item.PropertyList.Where(x => x.PgmName == "StartDeratingResistance").FirstOrDefault();
            MPCProperty edrNew = item.PropertyList.Where(x => x.PgmName == "EndDeratingResistance").FirstOrDefault();
            MPCProperty sfrNew = item.PropertyList.Where(x => x.PgmName == "ShutOffResistance").FirstOrDefault();
            MPCProperty fplNew = item.PropertyList.Where(x => x.PgmName == "FinalPercentageLevel").FirstOrDefault();
                        
            // There is no break. If more than one old sub-device is named "ThermProt", each one
            // copies in turn, and the last one's value wins for any property they share.
            foreach (SubDevice oldSubdevice in oldEcgDescriptions.SubDevices)
            {
                // This is an exact, case-sensitive match, so differently spelled sub-devices are
                // ignored entirely.
                if (oldSubdevice.PgmName == "ThermProt")
                {
                    // Source names differ from the target names. For example, "ThermProt:Enable"
                    // feeds "ThermProt-1:Command-TPMEnable", and "PowerReductionStartTemperature"
                    // feeds "ThermProt-1:StartTemperature". These lookups are redone for each
                    // matching old sub-device.
                    MPCProperty enableProp = oldSubdevice.PropertyList.Where(q => q.PgmName == "ThermProt:Enable").FirstOrDefault();
                    MPCProperty enableConstant = oldSubdevice.PropertyList.Where(q => q.PgmName == "ThermProt:ConstantThreshold:Enable").FirstOrDefault();
                    MPCProperty powerReductionStartTemperature = oldSubdevice.PropertyList.Where(q => q.PgmName == "PowerReductionStartTemperature").FirstOrDefault();
                    MPCProperty powerReductionEndTemperature = oldSubdevice.PropertyList.Where(q => q.PgmName == "PowerReductionEndTemperature").FirstOrDefault();
                    MPCProperty shutDownTemperature = oldSubdevice.PropertyList.Where(q => q.PgmName == "ShutDownTemperature").FirstOrDefault();
                    MPCProperty sensorType = oldSubdevice.PropertyList.Where(q => q.PgmName == "ThermProt:SensorType").FirstOrDefault();
                    MPCProperty finalPowerReductionLevel = oldSubdevice.PropertyList.Where(q => q.PgmName == "FinalPowerReductionLevel").FirstOrDefault();
                    MPCProperty sensorLevel25 = oldSubdevice.PropertyList.Where(q => q.PgmName == "SensorLevel25").FirstOrDefault();
                    MPCProperty sensorLevel40 = oldSubdevice.PropertyList.Where(q => q.PgmName == "SensorLevel40").FirstOrDefault();
                    MPCProperty sensorLevel55 = oldSubdevice.PropertyList.Where(q => q.PgmName == "SensorLevel55").FirstOrDefault();
                    MPCProperty sensorLevel70 = oldSubdevice.PropertyList.Where(q => q.PgmName == "SensorLevel70").FirstOrDefault();
                    MPCProperty sensorLevel85 = oldSubdevice.PropertyList.Where(q => q.PgmName == "SensorLevel85").FirstOrDefault();
                    MPCProperty sensorLevel100 = oldSubdevice.PropertyList.Where(q => q.PgmName == "SensorLevel100").FirstOrDefault();
                    MPCProperty sdr = oldSubdevice.PropertyList.Where(q => q.PgmName == "StartDeratingResistance").FirstOrDefault();
                    MPCProperty edr = oldSubdevice.PropertyList.Where(q => q.PgmName == "EndDeratingResistance").FirstOrDefault();
                    MPCProperty sfr = oldSubdevice.PropertyList.Where(q => q.PgmName == "ShutOffResistance").FirstOrDefault();
                    MPCProperty fpl = oldSubdevice.PropertyList.Where(q => q.PgmName == "FinalPercentageLevel").FirstOrDefault();

                    // Every block follows the same rule: copy only when both source and target
                    // exist. Only Scale.SetValue is transferred, and no other part of the format
                    // is touched. Each block writes a different target property, so their order
                    // does not change the result.
                    if (enableConstant != null && enablePropCon != null)
                    {
                        enablePropCon.Format.Scale.SetValue = enableConstant.Format.Scale.SetValue;
                    }

                    // The general enable flag is copied separately from the constant-threshold
                    // flag above. Either can be copied without the other.
                    if (enableProp != null && enablePropNew != null)
                    {
                        enablePropNew.Format.Scale.SetValue = enableProp.Format.Scale.SetValue;
                    }

                    // The start, end and shutdown temperatures are copied as raw set values, with
                    // no check that they stay in any order relative to each other.
                    if (powerReductionStartTemperature != null && srtNew != null)
                    {
                        srtNew.Format.Scale.SetValue = powerReductionStartTemperature.Format.Scale.SetValue;
                    }

                    if (powerReductionEndTemperature != null && edtNew != null)
                    {
                        edtNew.Format.Scale.SetValue = powerReductionEndTemperature.Format.Scale.SetValue;
                    }

                    if (shutDownTemperature != null && stdNew != null)
                    {
                        stdNew.Format.Scale.SetValue = shutDownTemperature.Format.Scale.SetValue;
                    }

                    // Sensor type moves from the prefixed old name "ThermProt:SensorType" to the
                    // bare "SensorType" on the new side.
                    if (sensorType != null && sensorTypeNew != null)
                    {
                        sensorTypeNew.Format.Scale.SetValue = sensorType.Format.Scale.SetValue;
                    }

                    // "FinalPowerReductionLevel" gains the "ThermProt-1:" prefix. It is distinct
                    // from "FinalPercentageLevel", which is copied in the last block.
                    if (finalPowerReductionLevel != null && frplNew != null)
                    {
                        frplNew.Format.Scale.SetValue = finalPowerReductionLevel.Format.Scale.SetValue;
                    }

                    // Six sensor-level blocks follow, for 25, 40, 55, 70, 85 and 100. Each old
                    // level feeds only the new level with the same number, so an old SensorLevel40
                    // never lands in SensorLevel55.
                    if (sensorLevel25 != null && sensorLevel25New != null)
                    {
                        sensorLevel25New.Format.Scale.SetValue = sensorLevel25.Format.Scale.SetValue;
                    }

                    if (sensorLevel40 != null && sensorLevel40New != null)
                    {
                        sensorLevel40New.Format.Scale.SetValue = sensorLevel40.Format.Scale.SetValue;
                    }

                    if (sensorLevel55 != null && sensorLevel55New != null)
                    {
                        sensorLevel55New.Format.Scale.SetValue = sensorLevel55.Format.Scale.SetValue;
                    }

                    if (sensorLevel70 != null && sensorLevel70New != null)
                    {
                        sensorLevel70New.Format.Scale.SetValue = sensorLevel70.Format.Scale.SetValue;
                    }

                    if (sensorLevel85 != null && sensorLevel85New != null)
                    {
                        sensorLevel85New.Format.Scale.SetValue = sensorLevel85.Format.Scale.SetValue;
                    }

                    if (sensorLevel100 != null && sensorLevel100New != null)
                    {
                        sensorLevel100New.Format.Scale.SetValue = sensorLevel100.Format.Scale.SetValue;
                    }

                    // The three resistance properties keep identical names on both sides. They are
                    // still matched separately, because the old and new lists are different
                    // collections.
                    if (sdr != null && sdrNew != null)
                    {
                        sdrNew.Format.Scale.SetValue = sdr.Format.Scale.SetValue;
                    }

                    if (edr != null && edrNew != null)
                    {
                        edrNew.Format.Scale.SetValue = edr.Format.Scale.SetValue;
                    }

                    if (sfr != null && sfrNew != null)
                    {
                        sfrNew.Format.Scale.SetValue = sfr.Format.Scale.SetValue;
                    }

                    // This is the last copy for this old sub-device. The loop then moves on and
                    // may overwrite these values if another "ThermProt" sub-device follows.
                    if (fpl != null && fplNew != null)
                    {
                        fplNew.Format.Scale.SetValue = fpl.Format.Scale.SetValue;
                    }                    
                }
            }
        }
    }
}
