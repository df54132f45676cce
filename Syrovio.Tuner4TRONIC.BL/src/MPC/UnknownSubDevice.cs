/*
 * Adds a FeatureUnknown to the ECG description for a sub-device that is marked for programming and
 * has a ReportName. The feature gets the sub-device's PgmName and one scale-resolved property,
 * multiplier included, for each MPC property.
 */
using System.Collections.Generic;
using DM = Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL.MPC
{
    class UnknownSubDevice
    {
        internal static void ExtractUnknownSubDevice(DM.SubDevice unknownSubDevice, DM.ECGDescription ecgInstance)
        {
            if (unknownSubDevice.Programming && unknownSubDevice.ReportName != null)
            {
                var newUnknownFeature = ecgInstance.Features.AddFeature(typeof(DM.FeatureUnknown), unknownSubDevice, unknownSubDevice.PgmName) as DM.FeatureUnknown;
                newUnknownFeature.PgmName = unknownSubDevice.PgmName;
                newUnknownFeature.PropertyList = new List<DM.PropertyBase<object>>();
                foreach (DM.MPCProperty mpcProperty in unknownSubDevice.PropertyList)
                {
                    // Each property is fetched again by its PgmName, so the new list follows the
                    // order of PropertyList.
                    newUnknownFeature.PropertyList.Add(MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<object>(unknownSubDevice, mpcProperty.PgmName));
                }
            }
        }
    }
}
