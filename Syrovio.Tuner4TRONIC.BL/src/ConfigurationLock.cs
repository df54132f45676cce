/*
 * Copies configuration-lock settings in both directions between a sub device's property list and a
 * FeatureConfigurationLock held in the ECG description's feature list. ExtractFeatures adds the
 * feature and fills it from the sub device, and UpdateSubdeviceFromFeatures later writes the
 * feature's values back onto the matching properties. Master and service keys are also mirrored
 * into the luminaire metadata's OEM and ServiceKey codes, which extraction reads as the key
 * values, so the two directions stay in step through that metadata. Exceptions in either direction
 * are logged and not rethrown.
 */
using System;
using System.Linq;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    public static class ConfigurationLock
    {
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgDescriptionInstance, IConfigurationLock configurationLock, ILuminaire lumConfiguration)
        {
            MapConfigurationLockFeatureFromSubDevice(subDevice, ecgDescriptionInstance, configurationLock, lumConfiguration);
        }

        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgDescriptionInstance, IConfigurationLock configurationLock, ILuminaire lumConfiguration)
        {
            // Only the first configuration-lock feature is used; with none present the sub device
            // is left untouched.
            FeatureConfigurationLock feature = ecgDescriptionInstance.Features.FirstOrDefault(x => x is FeatureConfigurationLock) as FeatureConfigurationLock;
            if (feature == null)
            {
                return;
            }
            try
            {
                subDevice.Programming = feature.Programming;
                // Properties are matched by PgmName against the names held by configurationLock; a
                // property that is absent or lacks a format scale is skipped.
                MPCProperty masterKey = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == configurationLock.ConfigurationLockMasterPWD);
                if (masterKey != null && masterKey.Format != null && masterKey.Format.Scale != null && feature.MasterKey != null)
                {
                    // The master key is written both to the property and to the OEM code, because
                    // extraction takes the master key value from the OEM code rather than from the
                    // property.
                    masterKey.Format.Scale.SetValue = feature.MasterKey.Value;

                    if (lumConfiguration != null && lumConfiguration.MetaData != null && lumConfiguration.MetaData.OEM != null)
                    {
                        lumConfiguration.MetaData.OEM.Code = feature.MasterKey.Value;
                    }
                }
                MPCProperty serviceKey = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == configurationLock.ConfiguruationLockServicePwd);
                if (serviceKey != null && serviceKey.Format != null && serviceKey.Format.Scale != null && feature.ServiceKey != null)
                {
                    serviceKey.Format.Scale.SetValue = feature.ServiceKey.Value;

                    if (lumConfiguration != null && lumConfiguration.MetaData != null && lumConfiguration.MetaData.ServiceKey != null)
                    {
                        lumConfiguration.MetaData.ServiceKey.Code = feature.ServiceKey.Value;
                    }
                }
                MPCProperty permissionUser = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == configurationLock.ConfiguruationLockPermUser);
                if (permissionUser != null && permissionUser.Format != null && permissionUser.Format.Scale != null)
                {
                    // Permissions are held as long values in the feature but stored on the
                    // property scale as text, so 5 becomes "5".
                    permissionUser.Format.Scale.SetValue = feature.PermissionUser.Value.ToString();
                }
                MPCProperty permissionService = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == configurationLock.ConfiguruationLockPermService);
                if (permissionService != null && permissionService.Format != null && permissionService.Format.Scale != null)
                {
                    permissionService.Format.Scale.SetValue = feature.PermissionService.Value.ToString();
                }
            }
            catch (Exception ex)
            {
                // Any assignments made before the exception stay applied, since nothing is rolled
                // back.
                LogBook.Add(LogType.Error, ex);
                LogBook.Add(LogCategory.GenericError, LogType.Error, "Failed to update the MSK sub device from configuration lock feature.");
            }
        }

        private static void MapConfigurationLockFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgDescriptionInstance, IConfigurationLock configurationLock, ILuminaire lumConfiguration)
        {
            // The feature is registered under the sub device's PgmName, and a null result ends
            // extraction with nothing mapped.
            FeatureConfigurationLock feature = ecgDescriptionInstance.Features.AddFeature(typeof(FeatureConfigurationLock), subDevice.PgmName) as FeatureConfigurationLock;
            if (feature == null)
            {
                return;
            }
            try
            {
                feature.DeviceInterfaceTypes = ecgDescriptionInstance.MetaData.InterfaceTypes;
                feature.Programming = subDevice.Programming;
                feature.PgmName = subDevice.PgmName;
                feature.Locakable = subDevice.Lockable;

                // Keys are resolved as strings and permissions as long values, matching how
                // UpdateSubdeviceFromFeatures writes them back.
                feature.MasterKey = MPCPropertyMapper.GetScaleResolvedProperty<string>(subDevice, configurationLock.ConfigurationLockMasterPWD);
                feature.ServiceKey = MPCPropertyMapper.GetScaleResolvedProperty<string>(subDevice, configurationLock.ConfiguruationLockServicePwd);
                feature.PermissionUser = MPCPropertyMapper.GetScaleResolvedProperty<long>(subDevice, configurationLock.ConfiguruationLockPermUser);
                feature.PermissionService = MPCPropertyMapper.GetScaleResolvedProperty<long>(subDevice, configurationLock.ConfiguruationLockPermService);

                if (lumConfiguration != null && lumConfiguration.MetaData != null)
                {
                    if (lumConfiguration.MetaData.OEM == null)
                    {
                        // A missing OEM entry is created with an all-zero code, so the master key
                        // below becomes "0x00000000" and the zero check further down then resets
                        // the permissions.
                        lumConfiguration.MetaData.OEM = new OEM { Code = "0x00000000" };
                    }

                    // When luminaire metadata exists, its OEM code replaces the key read from the
                    // sub device, and the default is normalised to the same eight-character form.
                    feature.MasterKey.Value = ConvertMasterKeyAndServiceKeyin4BytesValue(lumConfiguration.MetaData.OEM.Code);
                    feature.MasterKey.DefaultValue = ConvertMasterKeyAndServiceKeyin4BytesValue(feature.MasterKey.DefaultValue);

                    if (feature.ServiceKey != null)
                    {
                        if (lumConfiguration.MetaData.ServiceKey == null)
                        {
                            lumConfiguration.MetaData.ServiceKey = new ServiceKey { Code = "0x00000000" };
                        }

                        // The password type is set every time a service key is mapped, whether the
                        // ServiceKey entry was just created or already existed.
                        lumConfiguration.MetaData.ServiceKey.PasswordType = "2";
                        feature.ServiceKey.Value = ConvertMasterKeyAndServiceKeyin4BytesValue(lumConfiguration.MetaData.ServiceKey.Code);
                        feature.ServiceKey.DefaultValue = ConvertMasterKeyAndServiceKeyin4BytesValue(feature.ServiceKey.DefaultValue);
                    }
                }

                string masterKeyValue = string.Empty;
                if (feature.MasterKey != null)
                {
                    masterKeyValue = feature.MasterKey.Value.Replace("0x", string.Empty);
                }
                long result;
                // The key is parsed as a decimal number after removing "0x", so "0x00000000" gives
                // 0 and resets both permissions to their defaults, while a key containing hex
                // letters such as "0x1A000000" fails to parse and leaves them as read.
                if (feature != null && feature.MasterKey != null && long.TryParse(masterKeyValue, out result) && result == 0)
                {
                    if (feature.PermissionUser != null)
                    {
                        feature.PermissionUser.Value = feature.PermissionUser.DefaultValue;
                    }

                    if (feature.PermissionService != null)
                    {
                        feature.PermissionService.Value = feature.PermissionService.DefaultValue;
                    }
                }

                if (ecgDescriptionInstance != null && ecgDescriptionInstance.Permission != null)
                {
                    // The permission write list is taken from the ECG description only when it has
                    // permission data.
                    feature.ListofParameterWithPermissionValue = ecgDescriptionInstance.Permission.PermissionWrite;
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
                LogBook.Add(LogCategory.GenericError, LogType.Error, "Failed to extract the MSK sub device.");
            }
        }
        
        /// <summary>
        /// Normalises a key to "0x" plus exactly eight characters: every "0x" is removed, the rest
        /// is padded with zeros on the right or cut to its first eight characters, then the prefix
        /// is restored. For example, "0x1234" becomes "0x12340000" and "0xABCDEF0123" becomes
        /// "0xABCDEF01".
        /// </summary>
        private static string ConvertMasterKeyAndServiceKeyin4BytesValue(string masterorserviceKey)
        {
            if (!string.IsNullOrEmpty(masterorserviceKey) && masterorserviceKey.Contains("0x"))
            {
                masterorserviceKey = masterorserviceKey.Replace("0x", string.Empty);
            }
            // Padding goes on the right, so the existing characters keep their positions, as the
            // example above shows.
            if (masterorserviceKey.Length < 8)
            {
                for (int i = masterorserviceKey.Length; i < 8; i++)
                {
                    masterorserviceKey = masterorserviceKey + "0";
                }
            }
            if (masterorserviceKey.Length > 8)
            {
                masterorserviceKey = masterorserviceKey.Substring(0, 8);
            }
            return "0x" + masterorserviceKey;
        }
    }
}
