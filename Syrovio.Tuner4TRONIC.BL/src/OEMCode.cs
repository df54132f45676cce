/*
 * Builds an OEM lock feature from a password-protected sub device and later writes the user's
 * choices back. ExtractFeatures hands off to MapOEMFromSubDevice. That method adds a FeatureOEM to
 * the ECG's feature list and collects feature names for the Password1 and Password2 sub devices
 * from DataModelHelper's sub-device feature table. It also seeds the code and the partial-lock
 * flag from the luminaire's OEM metadata. UpdateSubdeviceFromFeatures reads that FeatureOEM back,
 * pushes its programming flag and code into the Pwd1-1 and Pwd2-1 sub devices, and stores the code
 * and lock choice in the metadata. The ECG feature list and lumConfiguration.MetaData.OEM are the
 * state shared between the two passes.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    public static class OEMCode
    {

        #region
        /// <summary>
        /// Extracts the features.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="ecgInstance">The ecg instance.</param>
        /// <param name="lumConfiguration">The lum configuration.</param>
        internal static void ExtractFeatures(SubDevice subDevice, 
                                       ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            MapOEMFromSubDevice(subDevice, ecgInstance, lumConfiguration);
        }

        /// <summary>
        /// Updates the subdevice from features.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="ecgInstance">The ecg instance.</param>
        /// <param name="lumConfiguration">The lum configuration.</param>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, 
                                       ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            // Only the first FeatureOEM in the list is used; if none has been added yet, the whole
            // method does nothing.
            var featureOEM = (FeatureOEM)ecgInstance.Features.FirstOrDefault(x => x is FeatureOEM);

            if (featureOEM != null)
            {              
                // A null sub device skips only the Pwd1 update; the Pwd2-1 sub device and the
                // metadata are still written below.
                if (subDevice != null)
                {
                    // Update selected sub device to be programmed
                    subDevice.Programming = featureOEM.Programming;
                    // Update selected sub device Password
                    var propertyValue = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Pwd1-1:Password");
                    // Without a Pwd1-1:Password property, the code is not written to this sub
                    // device, but its Programming flag has already been set.
                    if (propertyValue != null)
                        propertyValue.Format.Scale.SetValue = featureOEM.Code.Value;
                }

                // With partial lock selected, Pwd2-1 gets the fixed value "0000" instead of the
                // OEM code; otherwise it gets the same code as Pwd1. In both cases its Programming
                // flag follows the OEM feature.
                if (featureOEM.SelectedPartial != null && featureOEM.SelectedPartial.Value)//Partial Lock
                {
                    var otSubdevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "Pwd2-1");
                    if (otSubdevice != null)
                    {
                        var passwordPropertyOT = otSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == "Pwd2-1:Password");
                        passwordPropertyOT.Format.Scale.SetValue = "0000";
                        otSubdevice.Programming = featureOEM.Programming;
                    }
                }
                else
                {
                    var otSubdevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "Pwd2-1");
                    if (otSubdevice != null)
                    {
                        var passwordPropertyOT = otSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == "Pwd2-1:Password");
                        passwordPropertyOT.Format.Scale.SetValue = featureOEM.Code.Value;
                        otSubdevice.Programming = featureOEM.Programming;
                    }
                }
                
                // Store partial lock selection
                lumConfiguration.MetaData.OEM.LockPartial = featureOEM.SelectedPartial.Value;
                // Store OEM code
                lumConfiguration.MetaData.OEM.Code = featureOEM.Code.Value;

            }
        }

        /// <summary>
        /// Maps the oem from sub device.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="ecgInstance">The ecg instance.</param>
        /// <param name="lumConfiguration">The lum configuration.</param>
        private static void MapOEMFromSubDevice(SubDevice subDevice,ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            // The feature is registered under the sub device's PgmName, so
            // UpdateSubdeviceFromFeatures can find it later by type.
            var featureOEM = (FeatureOEM)ecgInstance.Features.AddFeature(typeof(FeatureOEM), subDevice.PgmName);

            List<Tuple<string, int>> listofOrderedlockablefeatures = new List<Tuple<string, int>>();
            List<string> featurePwd1Softswitch = new List<string>();
            // Password1 sub devices feed the lockable list and Password2 sub devices feed the
            // lock-all list.
            var lockablefeatures = ListofLockableFeaturesPassword1(ecgInstance.SubDevices.Where(x => x.PWDProtected == PWDProtected.Password1).ToList());
            var lockallfeatures = ListofFeaturesProtectedByPwd2(ecgInstance.SubDevices.Where(x =>  x.PWDProtected == PWDProtected.Password2).ToList());
           
            // FeatureAndLock holds the Password1 names only, ordered by FeatureOrder; OrderBy is
            // stable, so entries with equal order keep their insertion order.
            var lockablefeatureslist = lockablefeatures.OrderBy(x => x.Item2).Select(x => x.Item1).ToList();
            
                foreach (var item in lockablefeatures)
                {
                    listofOrderedlockablefeatures.Add(item);
                }

                foreach (var item in lockallfeatures)
                {
                    listofOrderedlockablefeatures.Add(item);
                }

                // FeatureAndLockAll merges both lists and sorts them by order. For example,
                // Password1 entries (A,2),(Options,3) plus Password2 entry (B,1) give B, A,
                // Options.
                featurePwd1Softswitch = listofOrderedlockablefeatures.OrderBy(x => x.Item2).Select(x => x.Item1).ToList();
           
           
            featureOEM.Programming = subDevice.Programming;
            featureOEM.Locakable = subDevice.Lockable;
            featureOEM.PgmName = subDevice.PgmName;
            featureOEM.FeatureAndLock = lockablefeatureslist;
            featureOEM.FeatureAndLockAll = featurePwd1Softswitch;
            // The initial code comes from the sub device's scale-resolved Pwd1-1:Password
            // property.
            featureOEM.Code = ((MPCPropertyMapper.GetScaleResolvedProperty<string>(subDevice, "Pwd1-1:Password")));

            // Metadata seen for the first time starts with code "0000" and the default LockPartial
            // value.
            if(lumConfiguration.MetaData.OEM == null)
            {
                lumConfiguration.MetaData.OEM = new OEM() { Code = "0000"};
            }

            // The stored metadata code replaces the device code only when the device reports a
            // non-empty code other than "0000" or "0". For example, device "1234" with metadata
            // "5678" shows "5678", while device "0000" keeps "0000". A null metadata code leaves
            // the device value in place.
            if (lumConfiguration.MetaData.OEM.Code != null && !string.IsNullOrEmpty(featureOEM.Code.Value) && featureOEM.Code.Value != "0000" && featureOEM.Code.Value != "0") 
            {
                featureOEM.Code.Value = lumConfiguration.MetaData.OEM.Code;
            } 
            
            //Sub Device to be Programmed
            lumConfiguration.MetaData.OEM.ToBeProgrammed = subDevice.Programming;
            // SelectedPartial is rebuilt on every extraction, so its value always comes from the
            // metadata and not from an earlier feature object.
            featureOEM.SelectedPartial = new PropertyBase<bool>(string.Empty, string.Empty);
            featureOEM.SelectedPartial.Value = lumConfiguration.MetaData.OEM.LockPartial;
        }

        /// <summary>
        /// Listofs the features protected by password2.
        /// </summary>
        /// <param name="lockallfeatures">The lockallfeatures.</param>
        /// <returns></returns>
        private static List<Tuple<string, int>> ListofFeaturesProtectedByPwd2(List<SubDevice> lockallfeatures)
        {
            List<Tuple<string, int>> featureandlockall = new List<Tuple<string, int>>();

            foreach (var item in lockallfeatures)
            {
                var feature = item;
                // Each sub device is matched to every row in SubdeviceFeatureNameList with its
                // PgmName. Sub devices without rows add nothing, and repeated rows add repeated
                // entries.
                var featureslist = DataModelHelper.Instance.SubdeviceFeatureNameList.Where(x => x.SubdeviceName == feature.PgmName).ToList();

                foreach (var featureitem in featureslist)
                {
                    featureandlockall.Add(new Tuple<string, int>(featureitem.FeatureName, featureitem.FeatureOrder));
                }
            }
            return featureandlockall;
        }

        /// <summary>
        /// Listofs the lockable features password1.
        /// </summary>
        /// <param name="listoflockablefeatures">The listoflockablefeatures.</param>
        /// <returns></returns>
        private static List<Tuple<string, int>> ListofLockableFeaturesPassword1(List<SubDevice> listoflockablefeatures)
        {
            List<Tuple<string, int>> featureandlockitems = new List<Tuple<string, int>>();
          
                foreach (var item in listoflockablefeatures)
                {

                    var feature = item;
                    var featureslist = DataModelHelper.Instance.SubdeviceFeatureNameList.Where(x => x.SubdeviceName == feature.PgmName).ToList();

                    foreach (var featureitem in featureslist)
                    {
                        // OTConfig-1 and OTConfig-2 rows are added like any other row. In
                        // addition, if the sub device has any property whose name contains
                        // SoftSwitchOff, an Options entry with order 3 is added once per matching
                        // row.
                        if(featureitem.SubdeviceName =="OTConfig-1" || featureitem.SubdeviceName == "OTConfig-2")
                        {
                            featureandlockitems.Add(new Tuple<string, int>(featureitem.FeatureName, featureitem.FeatureOrder));

                            if (feature.PropertyList.Where(x => x.PgmName.Contains("SoftSwitchOff")).Any())
                            { featureandlockitems.Add(new Tuple<string, int>(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_Options,3)); }
                        }
                        else
                        {
                            featureandlockitems.Add(new Tuple<string, int>(featureitem.FeatureName, featureitem.FeatureOrder));
                        }
                    }
                }
           
            return featureandlockitems;
        }
#endregion
    }
}
