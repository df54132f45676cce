/*
 * Upgrades a thermal-protection sub-device from an older configuration layout by copying values
 * from each old "ThermProt" sub-device into the properties of the new one. UpgradeTP2SubDevice
 * first finds every target property on the new sub-device by name, then reads the matching source
 * properties for each old match and writes each target's Format.Scale.SetValue. Most values are
 * copied unchanged. The temperature-measure enable is inverted, and the shutdown temperature,
 * final reduction level and shutoff resistance are chosen from old flags. The shutoff-resistance
 * step reads the shutdown temperature already written, so those two steps must keep their order.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using System.Linq;

    using Syrovio.Tuner4TRONIC.DataModel;

    public partial class UpgradeConfigFile
    {
      
        private DeviceDescriptionBL devicedescriptionbl = DeviceDescriptionBL.Instance;

        /// <summary>
        /// item is the new sub-device whose SetValue strings are overwritten; oldEcgDescriptions
        /// supplies the source values through its sub-devices.
        /// </summary>
        private void UpgradeTP2SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {

            // First throws InvalidOperationException when no element matches, so every name listed
            // here must exist on item. The new names mostly carry a "ThermProt-2:" prefix, while
            // the matching old names below mostly lack it.
            MPCProperty propertyForTPMEna = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:Command-TPMEnable").First();
            MPCProperty propertyForTMEna = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:Command-TempMeasureEnable").First();
            MPCProperty propertyPwrRedStartTemp = item.PropertyList.Where(x => x.PgmName == "PowerReductionStartTemperature").First();
            MPCProperty propertyPwrRedEndTemp = item.PropertyList.Where(x => x.PgmName == "PowerReductionEndTemperature").First();
            MPCProperty propertyPwrShtDwnTemp = item.PropertyList.Where(x => x.PgmName == "ShutDownTemperature").First();
            MPCProperty propertySensorType = item.PropertyList.Where(x => x.PgmName == "SensorType").First();
            MPCProperty propertyFinalPwrRedLvl = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:FinalPowerReductionLevel").First();
            MPCProperty propertyLvl25 = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:SensorLevel25").First();
            MPCProperty propertyLvl40 = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:SensorLevel40").First();
            MPCProperty propertyLvl55 = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:SensorLevel55").First();
            MPCProperty propertyLvl70 = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:SensorLevel70").First();
            MPCProperty propertyLvl85 = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:SensorLevel85").First();
            MPCProperty propertyLvl100 = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:SensorLevel100").First();
            MPCProperty propertyStartderateRes = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:StartDeratingResistance").First();
            MPCProperty propertyEndderateRes = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:EndDeratingResistance").First();
            MPCProperty PropertyShutoffRes = item.PropertyList.Where(x => x.PgmName == "ThermProt-2:ShutOffResistance").First();

            // Every old sub-device named "ThermProt" is processed. If there are several, each pass
            // overwrites the same targets and the last one wins.
            foreach (SubDevice olditem in oldEcgDescriptions.SubDevices)
            {
                if (olditem.PgmName == "ThermProt")
                {
                    // Each of these old names must also exist on the old sub-device, or First
                    // throws. The last three (FinalPercentageLevel, ResistorShutOff and
                    // TempShutOff) have no target of their own and only steer the choices below.
                    MPCProperty oldpropertyTPEna = olditem.PropertyList.Where(q => q.PgmName == "ThermProt:Enable").First();
                    MPCProperty oldpropertyTPTempEna = olditem.PropertyList.Where(q => q.PgmName == "ThermProt:ConstantThreshold:Enable").First();
                    MPCProperty oldpropertyPwrRedStartTemp = olditem.PropertyList.Where(q => q.PgmName == "PowerReductionStartTemperature").First();
                    MPCProperty oldpropertyPwrRedEndTemp = olditem.PropertyList.Where(q => q.PgmName == "PowerReductionEndTemperature").First();
                    MPCProperty oldpropertyPwrShtDwnTemp = olditem.PropertyList.Where(q => q.PgmName == "ShutDownTemperature").First();
                    MPCProperty oldpropertySensorType = olditem.PropertyList.Where(q => q.PgmName == "ThermProt:SensorType").First();
                    MPCProperty oldpropertyFinalPwrRedLvl = olditem.PropertyList.Where(q => q.PgmName == "FinalPowerReductionLevel").First();
                    MPCProperty oldpropertyLvl25 = olditem.PropertyList.Where(q => q.PgmName == "SensorLevel25").First();
                    MPCProperty oldpropertyLvl40 = olditem.PropertyList.Where(q => q.PgmName == "SensorLevel40").First();
                    MPCProperty oldpropertyLvl55 = olditem.PropertyList.Where(q => q.PgmName == "SensorLevel55").First();
                    MPCProperty oldpropertyLvl70 = olditem.PropertyList.Where(q => q.PgmName == "SensorLevel70").First();
                    MPCProperty oldpropertyLvl85 = olditem.PropertyList.Where(q => q.PgmName == "SensorLevel85").First();
                    MPCProperty oldpropertyLvl100 = olditem.PropertyList.Where(q => q.PgmName == "SensorLevel100").First();
                    MPCProperty oldpropertyStartderateRes = olditem.PropertyList.Where(x => x.PgmName == "StartDeratingResistance").First();
                    MPCProperty oldpropertyEndderateRes = olditem.PropertyList.Where(x => x.PgmName == "EndDeratingResistance").First();
                    MPCProperty oldpropertyShutoffRes = olditem.PropertyList.Where(x => x.PgmName == "ShutOffResistance").First();
                    MPCProperty oldpropertyShutoffPerLvl = olditem.PropertyList.Where(x => x.PgmName == "FinalPercentageLevel").First();
                    MPCProperty oldpropertyRShutOff = olditem.PropertyList.Where(x => x.PgmName == "ThermProt:ResistorShutOff").First();
                    MPCProperty oldpropertyTempShutOff = olditem.PropertyList.Where(x => x.PgmName == "ThermProt:TempShutOff").First();

                    if (oldpropertyTPEna != null && propertyForTPMEna != null)
                    {
                        // The enable value is copied as the raw string, with no translation.
                        propertyForTPMEna.Format.Scale.SetValue = oldpropertyTPEna.Format.Scale.SetValue;
                    }

                    if (oldpropertyTPTempEna != null && propertyForTMEna != null)
                    {
                        // The old constant-threshold enable is inverted: "0" becomes "1", and any
                        // other string, including "1", becomes "0".
                        if (oldpropertyTPTempEna.Format.Scale.SetValue == "0")
                        {
                            propertyForTMEna.Format.Scale.SetValue = "1";
                        }
                        else
                        {
                            propertyForTMEna.Format.Scale.SetValue = "0";
                        }
                    }

                    // The start and end temperatures of power reduction keep the same names in
                    // both layouts and are copied as they are.
                    if (oldpropertyPwrRedStartTemp != null && propertyPwrRedStartTemp != null)
                    {
                       propertyPwrRedStartTemp.Format.Scale.SetValue = oldpropertyPwrRedStartTemp.Format.Scale.SetValue;
                    }

                    if (oldpropertyPwrRedEndTemp != null && propertyPwrRedEndTemp != null)
                    {
                        propertyPwrRedEndTemp.Format.Scale.SetValue = oldpropertyPwrRedEndTemp.Format.Scale.SetValue;
                    }

                    if (oldpropertyPwrShtDwnTemp != null && propertyPwrShtDwnTemp != null)
                    {
                        // The old shutdown temperature is kept only when the old TempShutOff flag
                        // is exactly "1"; otherwise 65535 is written. For example, TempShutOff "0"
                        // with an old temperature of "90" gives "65535", which the
                        // shutoff-resistance step below then reads.
                        if (oldpropertyTempShutOff.Format.Scale.SetValue == "1")
                        {
                            propertyPwrShtDwnTemp.Format.Scale.SetValue = oldpropertyPwrShtDwnTemp.Format.Scale.SetValue;
                        }
                        else
                        {
                            propertyPwrShtDwnTemp.Format.Scale.SetValue = "65535";
                        }
                    }

                    // The old name has a "ThermProt:" prefix and the new one has none, but the
                    // value itself is copied unchanged.
                    if (oldpropertySensorType != null && propertySensorType != null)
                    {
                        propertySensorType.Format.Scale.SetValue = oldpropertySensorType.Format.Scale.SetValue;
                    }

                    if (oldpropertyFinalPwrRedLvl != null && propertyFinalPwrRedLvl != null)
                    {
                        // When the old constant-threshold enable is "1", the final level is taken
                        // from the old FinalPercentageLevel property instead of
                        // FinalPowerReductionLevel. Any other enable value keeps the old
                        // FinalPowerReductionLevel.
                        if (oldpropertyTPTempEna.Format.Scale.SetValue == "1")
                        {
                            propertyFinalPwrRedLvl.Format.Scale.SetValue = oldpropertyShutoffPerLvl.Format.Scale.SetValue;
                        }
                        else
                        {
                            propertyFinalPwrRedLvl.Format.Scale.SetValue = oldpropertyFinalPwrRedLvl.Format.Scale.SetValue;
                        }
                    }

                    // The six sensor levels, from 25 to 100, are plain copies between properties
                    // that differ only by the new prefix.
                    if (oldpropertyLvl25 != null && propertyLvl25 != null)
                    {
                        propertyLvl25.Format.Scale.SetValue = oldpropertyLvl25.Format.Scale.SetValue;
                    }

                    if (oldpropertyLvl40 != null && propertyLvl40 != null)
                    {
                        propertyLvl40.Format.Scale.SetValue = oldpropertyLvl40.Format.Scale.SetValue;
                    }

                    if (oldpropertyLvl55 != null && propertyLvl55 != null)
                    {
                        propertyLvl55.Format.Scale.SetValue = oldpropertyLvl55.Format.Scale.SetValue;
                    }

                    if (oldpropertyLvl70 != null && propertyLvl70 != null)
                    {
                        propertyLvl70.Format.Scale.SetValue = oldpropertyLvl70.Format.Scale.SetValue;
                    }

                    if (oldpropertyLvl85 != null && propertyLvl85 != null)
                    {
                        propertyLvl85.Format.Scale.SetValue = oldpropertyLvl85.Format.Scale.SetValue;
                    }

                    if (oldpropertyLvl100 != null && propertyLvl100 != null)
                    {
                        propertyLvl100.Format.Scale.SetValue = oldpropertyLvl100.Format.Scale.SetValue;
                    }

                    // The start and end derating resistances are plain copies. Only the shutoff
                    // resistance below depends on other settings.
                    if (oldpropertyStartderateRes != null && propertyStartderateRes != null)
                    {
                        propertyStartderateRes.Format.Scale.SetValue = oldpropertyStartderateRes.Format.Scale.SetValue;
                    }

                    if (oldpropertyEndderateRes != null && propertyEndderateRes != null)
                    {
                        propertyEndderateRes.Format.Scale.SetValue = oldpropertyEndderateRes.Format.Scale.SetValue;
                    }

                    if (oldpropertyShutoffRes != null && PropertyShutoffRes != null)
                    {
                        // The shutoff resistance depends first on the old constant-threshold
                        // enable. When that enable is "0", the new shutdown temperature written
                        // above decides: any value but "65535" copies the old resistance, and
                        // "65535" writes 65535 here too. So an old TempShutOff of "0" also ends
                        // with 65535 here. An old shutdown temperature that was itself "65535"
                        // with TempShutOff "1" gives the same result.
                        if (oldpropertyTPTempEna.Format.Scale.SetValue == "0")
                        {
                            if (propertyPwrShtDwnTemp.Format.Scale.SetValue != "65535")
                            {
                                PropertyShutoffRes.Format.Scale.SetValue = oldpropertyShutoffRes.Format.Scale.SetValue;
                            }
                            else
                            {
                                PropertyShutoffRes.Format.Scale.SetValue = "65535";
                            }
                        }
                        else
                        {
                            // With any other enable value, the old ResistorShutOff flag decides
                            // instead. "1" copies the old resistance; any other value writes
                            // 65535.
                            if (oldpropertyRShutOff.Format.Scale.SetValue == "1")
                            {
                                PropertyShutoffRes.Format.Scale.SetValue = oldpropertyShutoffRes.Format.Scale.SetValue;
                            }
                            else
                            {
                                PropertyShutoffRes.Format.Scale.SetValue = "65535";
                            }
                        }
                    }
                }
            }
        }
    }
}
