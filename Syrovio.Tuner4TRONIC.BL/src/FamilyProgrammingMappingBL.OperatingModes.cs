/*
 * Reports whether the target device's current configuration matches any operating mode that its
 * description defines. For each mode, every setting is looked up by reference name, first among
 * the sub-device properties and then among the DALI properties. The value read is compared as text
 * with the value the setting expects. The first mode whose settings all match ends the search with
 * true.
 */
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class FamilyProgrammingMappingBL : CopyFeaturesBL
    {
        private bool IsOperatingModesSupportedInTarget(ECGDescription targetECGDescription)
        {
            // One list is reused for every mode, so it is cleared at the start of each mode's
            // loop; otherwise an earlier mode's results would mix in.
            List<bool> mpcModeMatched = new List<bool>();
            foreach (var item in targetECGDescription.OperatingModes.OperatingModesList)
            {
                mpcModeMatched.Clear();

                foreach (var opModeSettings in item.Settings)
                {
                    // Sub-device properties are searched before DALI properties, so if both hold
                    // the same reference name, the sub-device value decides.
                    if (targetECGDescription.SubDevices.Any(x => x.PropertyList.Any(y => y.PgmName == opModeSettings.Ref)))
                    {
                        dynamic mpcPropertyValue = GetMPCPropertyValue(targetECGDescription.SubDevices.SelectMany(x => x.PropertyList).FirstOrDefault(x => x.PgmName == opModeSettings.Ref), 0);
                        // The match is by string, so a value of 5 matches an expected "5".
                        if (mpcPropertyValue.ToString() == opModeSettings.Value)
                        {
                            mpcModeMatched.Add(true);
                            continue;
                        }
                        else
                        {
                            mpcModeMatched.Add(false);
                            // The first mismatch stops this mode, leaving its later settings
                            // unchecked.
                            break;
                        }
                    }
                    else if (targetECGDescription.DaliProperties.PropertyList.Any(x => x.PgmName == opModeSettings.Ref))
                    {
                        dynamic mpcPropertyValue = GetMPCPropertyValue(targetECGDescription.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == opModeSettings.Ref), 0);
                        if (mpcPropertyValue.ToString() == opModeSettings.Value)
                        {
                            mpcModeMatched.Add(true);
                            continue;
                        }
                        else
                        {
                            mpcModeMatched.Add(false);
                            break;
                        }
                    }
                    else
                    {
                        // A reference that neither list contains counts as a mismatch.
                        mpcModeMatched.Add(false);
                        break;
                    }
                }
                
                // A mode with no settings leaves the list empty and never matches, because All on
                // an empty list would give true.
                if (mpcModeMatched.Count > 0)
                {
                    if (mpcModeMatched.All(x => x))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
