/*
 * Maps a source device description that has a "Pwd1-1" password subdevice onto a target that has
 * an "MSK-0" subdevice. It copies the programming flag and converts the two-byte password into the
 * target's master password through a shared conversion helper. A source whose "MSK-0" is
 * programmed cannot go to a target that only has "Pwd1-1": the mapping is refused and the key is
 * recorded in AutocorrectedProperties. When the password is mapped, a helper sets both permission
 * values from it and clears the service command password. The target description is changed in
 * place and then returned.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class FamilyProgrammingMappingBL : CopyFeaturesBL
    {
        /// <summary>
        /// The target is always returned; mapConfigurationStatus stays None when neither the
        /// refusal case nor a programmed "Pwd1-1" source applies.
        /// </summary>
        private ECGDescription MapPassword1SubdeviceToMSKSubdevice(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus mapConfigurationStatus)
        {
            mapConfigurationStatus = MappingConfigurationStatus.None;

            IConfigurationLock configurationLock = new MPCConfigurationLock();

            // This refusal check runs before any copying, so a refused target comes back
            // untouched.
            if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "MSK-0"))
            {
                if(sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "MSK-0").Programming)
                {
                    if (targetECGDescription.SubDevices.Any(x => x.PgmName == "Pwd1-1"))
                    {
                        mapConfigurationStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported; 
                        // The ContainsKey check keeps repeated calls from adding the same key a
                        // second time.
                        if(!AutocorrectedProperties.ContainsKey("MSK-0"))
                        AutocorrectedProperties.Add("MSK-0", "MSK-0");
                        return targetECGDescription;
                    }
                }
            }

            if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "Pwd1-1"))
            {
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == "MSK-0"))
                {
                    // The flag is copied even when it is false; the FirstOrDefault calls cannot
                    // return null here because the Any checks above found both subdevices.
                    targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "MSK-0").Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Pwd1-1").Programming;
                    SubDevice targetMSKSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "MSK-0");
                    if (targetMSKSubDevice != null)
                    {
                        MPCProperty targetMSKMasterPWDMPCProperty = targetMSKSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == configurationLock.ConfigurationLockMasterPWD);

                        // A master password stored as "0" is rewritten in eight-digit hex form.
                        // This happens whether or not the source is programmed.
                        if (targetMSKMasterPWDMPCProperty != null && targetMSKMasterPWDMPCProperty.Format != null && targetMSKMasterPWDMPCProperty.Format.Scale != null && targetMSKMasterPWDMPCProperty.Format.Scale.SetValue == "0")
                        {
                            targetMSKMasterPWDMPCProperty.Format.Scale.SetValue = "0x00000000";
                        }
                    }

                    if (sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Pwd1-1").Programming)
                    {
                        MPCProperty sourcePWD1MPCProperty = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Pwd1-1").PropertyList.FirstOrDefault(x => x.PgmName == "Pwd1-1:Password");

                        // targetMSKSubDevice is non-null here because the Any check on the target
                        // found "MSK-0".
                        MPCProperty targetMSKMasterPWDMPCProperty = targetMSKSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == configurationLock.ConfigurationLockMasterPWD);
                        if (targetMSKMasterPWDMPCProperty != null && targetMSKMasterPWDMPCProperty.Format != null && targetMSKMasterPWDMPCProperty.Format.Scale != null && sourcePWD1MPCProperty != null && sourcePWD1MPCProperty.Format != null && sourcePWD1MPCProperty.Format.Scale != null)
                        {
                            targetMSKMasterPWDMPCProperty.Format.Scale.SetValue = Common.ApplicationConstants.Convert2BytePWDInto4ByteValue(sourcePWD1MPCProperty.Format.Scale.SetValue);
                            // The helper is reached only after the source Format and Scale were
                            // checked, so it reads the source SetValue without its own null
                            // checks.
                            UpdateMSKSubdeviceProperties(targetMSKMasterPWDMPCProperty, sourcePWD1MPCProperty, targetMSKSubDevice);
                        }
                        // Success is reported once the source is programmed, even if one of the
                        // properties was missing and nothing was written.
                        mapConfigurationStatus = MappingConfigurationStatus.Success;
                    }
                }
            }

             return targetECGDescription;
        }

        private void UpdateMSKSubdeviceProperties(MPCProperty targetMSKMasterPWDMPCProperty, MPCProperty sourcePWD1MPCProperty, SubDevice targetSubDevice )
        {
            IConfigurationLock configurationLock = new MPCConfigurationLock();
            MPCProperty targetMSKMasterPWDPermMPCProperty = targetSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == configurationLock.ConfiguruationLockPermUser);
            MPCProperty targetMSKServicePWDPermMPCProperty = targetSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == configurationLock.ConfiguruationLockPermService  );
            // A source password of "0000" or "0" counts as no password. For example, "1234" sets
            // both permissions to "0", while "0000" sets both to 4294967295.
            if (sourcePWD1MPCProperty.Format.Scale.SetValue != "0000" && sourcePWD1MPCProperty.Format.Scale.SetValue != "0" )
            {
                if (targetMSKMasterPWDPermMPCProperty != null && targetMSKMasterPWDPermMPCProperty.Format != null && targetMSKMasterPWDPermMPCProperty.Format.Scale != null)
                {
                    targetMSKMasterPWDPermMPCProperty.Format.Scale.SetValue = "0";
                }
                if(targetMSKServicePWDPermMPCProperty != null && targetMSKServicePWDPermMPCProperty.Format !=null && targetMSKServicePWDPermMPCProperty.Format.Scale !=null)
                {
                    targetMSKServicePWDPermMPCProperty.Format.Scale.SetValue = "0";
                }
            }
            else
            {
                if (targetMSKMasterPWDPermMPCProperty != null && targetMSKMasterPWDPermMPCProperty.Format != null && targetMSKMasterPWDPermMPCProperty.Format.Scale != null)
                {
                    // 4294967295 is 2^32 − 1, the value with all 32 bits set.
                    targetMSKMasterPWDPermMPCProperty.Format.Scale.SetValue = "4294967295";
                }
                if (targetMSKServicePWDPermMPCProperty != null && targetMSKServicePWDPermMPCProperty.Format != null && targetMSKServicePWDPermMPCProperty.Format.Scale != null)
                {
                    targetMSKServicePWDPermMPCProperty.Format.Scale.SetValue = "4294967295";
                }
            }

            // The service command password is cleared in both branches, after the permissions are
            // set.
            MPCProperty targetMSKServiceCommandPWDMPCProperty = targetSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == configurationLock.ConfiguruationLockServicePwd);
            if(targetMSKServiceCommandPWDMPCProperty !=null && targetMSKServiceCommandPWDMPCProperty.Format != null && targetMSKServiceCommandPWDMPCProperty.Format.Scale !=null )
            {
                targetMSKServiceCommandPWDMPCProperty.Format.Scale.SetValue = "0x00000000";
            }
        }
    }
}
