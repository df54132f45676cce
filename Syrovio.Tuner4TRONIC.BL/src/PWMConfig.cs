/*
 * Converts between a PWM subdevice's programming properties and an ECG description's feature
 * model, in both directions. Each static method first hands the subdevice to the OTConfig,
 * TuningFactor and ConfigurationLock helpers, in that order, each with a fresh PWM-specific
 * definition object. It then recomputes the pulse-width property on the ECG's "PwmOut-0" subdevice
 * from two properties of the passed subdevice. No state is kept between calls.
 */
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;

namespace Syrovio.Tuner4TRONIC.BL
{
    public class PWMConfig
    {
        /// <summary>
        /// Reads the PWM subdevice into the ECG features, then refreshes the derived pulse width so
        /// it matches the nominal-current and tuning-factor properties.
        /// </summary>
        internal static void ExtractFeatures(SubDevice pwmSubdevice, ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            // The definition objects supply the PWM-specific MPC property names the shared helpers
            // look up.
            OTConfig.ExtractFeatures(
                pwmSubdevice,
                ecgInstance,
                new MPCPWMOTConfig(),
                lumConfiguration
            );

            TuningFactor.ExtractFeatures(
                pwmSubdevice,
                ecgInstance,
                new MPCPWMTuningFactor()
            );

            ConfigurationLock.ExtractFeatures(
                pwmSubdevice,
                ecgInstance,
                new MPCPWMConfigurationLock(),
                lumConfiguration
            );

            FeatureOperatingCurrent feature = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
            FeatureTuningFactor tuningfactorFeature = (FeatureTuningFactor)ecgInstance.Features.GetFeature(typeof(FeatureTuningFactor));
            FeatureConfigurationLock configurationLockfeature = (FeatureConfigurationLock)ecgInstance.Features.GetFeature(typeof(FeatureConfigurationLock));

            // Guards only the pulse-width step: without a subdevice list there is nothing to
            // recompute.
            if (ecgInstance != null && ecgInstance.SubDevices != null)
            {
                // The pulse width lives on a separate subdevice found by name. If several share
                // the name, FirstOrDefault picks the first.
                bool existSubDevice = ecgInstance.SubDevices.Any(x => x.PgmName == "PwmOut-0");
                if (existSubDevice)
                {
                    SubDevice temp_subdevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "PwmOut-0");

                    if (temp_subdevice.PropertyList != null)
                    {
                        // Skips the recalculation quietly when the target subdevice lacks the
                        // pulse-width property.
                        var existsPWMProperty = temp_subdevice.PropertyList.Any(x => x.PgmName == "PwmOut-0:PwmPulsWidth");
                        if (existsPWMProperty)
                        {
                            // Created only to read their property-name members for the lookups
                            // below.
                            IOTConfig otconfig = new MPCPWMOTConfig();
                            ITuningFactorInterface tuningFactor = new MPCPWMTuningFactor();
                          
                            MPCProperty pwm_pw = temp_subdevice.PropertyList.FirstOrDefault(y => y.PgmName == "PwmOut-0:PwmPulsWidth");
                            // Both inputs come from the passed subdevice, not from "PwmOut-0".
                            // FirstOrDefault yields null for a property that is not in its list.
                            MPCProperty csmprop = pwmSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmNominalCurrent);
                            MPCProperty matchprop = pwmSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == tuningFactor.TuningFactorMPCProperty);
                            // The computed width is stored as text in the scale's set value,
                            // overwriting whatever was there.
                            pwm_pw.Format.Scale.SetValue = DataModelHelper.Instance.CalculatePWMPulseWidth(csmprop, matchprop).ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverse direction: writes the ECG features back into the PWM subdevice through the same
        /// three helpers, then recomputes the pulse width.
        /// </summary>
        internal static void UpdateSubdeviceFromFeatures(SubDevice pwmSubdevice, ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            // Helper order matches ExtractFeatures. The pulse-width step comes after all three
            // calls.
            OTConfig.UpdateSubdeviceFromFeatures(
                pwmSubdevice,
                ecgInstance,
                new MPCPWMOTConfig(),
                lumConfiguration
            );

            TuningFactor.UpdateSubdeviceFromFeatures(
                pwmSubdevice,
                ecgInstance,
                new MPCPWMTuningFactor()
            );

            ConfigurationLock.UpdateSubdeviceFromFeatures(
                pwmSubdevice,
                ecgInstance,
                new MPCPWMConfigurationLock(),
                lumConfiguration
            );

            FeatureOperatingCurrent feature = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
            FeatureTuningFactor tuningfactorFeature = (FeatureTuningFactor)ecgInstance.Features.GetFeature(typeof(FeatureTuningFactor));

            if (ecgInstance != null && ecgInstance.SubDevices != null)
            {
                bool existSubDevice = ecgInstance.SubDevices.Any(x => x.PgmName == "PwmOut-0");
                if (existSubDevice)
                {
                    SubDevice temp_subdevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "PwmOut-0");
                    temp_subdevice.Programming = temp_subdevice.Programming;

                    if (temp_subdevice.PropertyList != null)
                    {
                        var existsPWMProperty = temp_subdevice.PropertyList.Any(x => x.PgmName == "PwmOut-0:PwmPulsWidth");
                        if (existsPWMProperty)
                        {
                            IOTConfig otconfig = new MPCPWMOTConfig();
                            ITuningFactorInterface tuningFactor = new MPCPWMTuningFactor();
                            // Same lookup as in ExtractFeatures: the target property is on
                            // "PwmOut-0", the inputs are on the passed subdevice.
                            MPCProperty pwm_pw = temp_subdevice.PropertyList.FirstOrDefault(y => y.PgmName == "PwmOut-0:PwmPulsWidth");
                            MPCProperty csmprop = pwmSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmNominalCurrent);
                            MPCProperty matchprop = pwmSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == tuningFactor.TuningFactorMPCProperty);
                            // Recomputed after the helper calls, so it uses whatever values those
                            // calls left on the passed subdevice's properties.
                            pwm_pw.Format.Scale.SetValue = DataModelHelper.Instance.CalculatePWMPulseWidth(csmprop, matchprop).ToString();
                        }
                    }
                }
            }
        }
    }
}
