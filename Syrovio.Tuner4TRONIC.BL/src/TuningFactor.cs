/*
 * Converts tuning-factor settings between an MPC sub-device's properties and a FeatureTuningFactor
 * on the ECG description. Property names come from an ITuningFactorInterface, so one code path
 * serves any naming set that implements it. ExtractFeatures adds the feature and fills its five
 * int values by scale-resolving the matching sub-device properties. UpdateSubdeviceFromFeatures
 * goes the other way: it divides each feature value by the property's scale multiplier and stores
 * the result as invariant text in Scale.SetValue. An update changes nothing unless a
 * FeatureTuningFactor, such as the one extraction adds, is already in ecgInstance.Features.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// This class contain functions for converting MPC properties into features
    /// and converting features into MPC properties 
    /// </summary>
    public class TuningFactor
    {
        /// <summary>
        /// Thin entry point kept alongside UpdateSubdeviceFromFeatures; all mapping happens in
        /// MapTuningFactorFeatureFromSubDevice.
        /// </summary>
        internal static void ExtractFeatures(SubDevice tuningFactorSubdevice, ECGDescription ecgInstance, ITuningFactorInterface tuningFactorPgmNames)
        {
            MapTuningFactorFeatureFromSubDevice(tuningFactorSubdevice, ecgInstance,tuningFactorPgmNames);
        }

        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, ITuningFactorInterface tuningFactorPgmNames)
        {
            // The first FeatureTuningFactor in the collection is used. If there is none, or
            // subDevice is null, nothing is changed. ecgInstance itself must be non-null.
            FeatureTuningFactor activateonFeatureTuningFactor = (FeatureTuningFactor)ecgInstance.Features.FirstOrDefault(x => x is FeatureTuningFactor);

             if (activateonFeatureTuningFactor != null && subDevice != null)
             {
                 // The Programming flag is copied back so the sub-device reflects the feature's
                 // state.
                 subDevice.Programming = activateonFeatureTuningFactor.Programming;

                // Each of the five blocks follows one pattern: look up the property by PgmName,
                // then skip it if the property, its Format, its Scale or the feature value is
                // null.
                MPCProperty tuningFactorEnabled = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == tuningFactorPgmNames.TuningFactorEnabled);
                if (tuningFactorEnabled != null && tuningFactorEnabled.Format != null && tuningFactorEnabled.Format.Scale != null && activateonFeatureTuningFactor.IsTuningFactorFeatureEnabled != null)
                 {
                     decimal multiplier = tuningFactorEnabled.Format.Scale.Multiplier;
                     // Dividing by the multiplier converts the feature value back to the raw set
                     // value; 80 with multiplier 0.1 stores 800. A zero multiplier stores 0
                     // instead of throwing DivideByZeroException.
                     decimal setValue = multiplier == 0 ? (decimal)0 : ((decimal)activateonFeatureTuningFactor.IsTuningFactorFeatureEnabled.Value / multiplier);
                     tuningFactorEnabled.Format.Scale.SetValue = setValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                 }

                 // The maximum limit is converted with the same divide-by-multiplier rule as the
                 // enable flag.
                 MPCProperty tuningFactorMaximumLimit  = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == tuningFactorPgmNames.TuningfactorMaximumLimit);
                if (tuningFactorMaximumLimit != null && tuningFactorMaximumLimit.Format != null && tuningFactorMaximumLimit.Format.Scale != null && activateonFeatureTuningFactor.MaximumLimitTuningFactor != null)
                 {
                     decimal multiplier = tuningFactorMaximumLimit.Format.Scale.Multiplier;
                     decimal setValue = multiplier == 0 ? (decimal)0 : ((decimal)activateonFeatureTuningFactor.MaximumLimitTuningFactor.Value / multiplier);
                     tuningFactorMaximumLimit.Format.Scale.SetValue = setValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                 }

                 // The minimum limit is converted with the same divide-by-multiplier rule.
                 MPCProperty tuningFactorMinimumLimit = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == tuningFactorPgmNames.TuningFactorMinimumLimit);
                if (tuningFactorMinimumLimit != null && tuningFactorMinimumLimit.Format != null && tuningFactorMinimumLimit.Format.Scale != null && activateonFeatureTuningFactor.MinimumLimitTuningfactor != null)
                 {
                     decimal multiplier = tuningFactorMinimumLimit.Format.Scale.Multiplier;
                     decimal setValue = multiplier == 0 ? (decimal)0 : ((decimal)activateonFeatureTuningFactor.MinimumLimitTuningfactor.Value / multiplier);
                     tuningFactorMinimumLimit.Format.Scale.SetValue = setValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                 }

                 // The tuning factor value itself is converted with the same divide-by-multiplier
                 // rule.
                 MPCProperty tuningFactorMPCProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == tuningFactorPgmNames.TuningFactorMPCProperty);
                if (tuningFactorMPCProperty != null && tuningFactorMPCProperty.Format != null && tuningFactorMPCProperty.Format.Scale != null && activateonFeatureTuningFactor.TuningFactor != null)
                {
                    decimal multiplier = tuningFactorMPCProperty.Format.Scale.Multiplier;
                    decimal setValue = multiplier == 0 ? (decimal)0 : ((decimal)activateonFeatureTuningFactor.TuningFactor.Value / multiplier);
                    tuningFactorMPCProperty.Format.Scale.SetValue = setValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The reference lumen output is converted with the same divide-by-multiplier rule
                // and zero-multiplier fallback.
                MPCProperty tuningFactorReferenceLumenOutput = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == tuningFactorPgmNames.TuningFactorReferenceLumenOutput);
                if (tuningFactorReferenceLumenOutput != null && tuningFactorReferenceLumenOutput.Format != null && tuningFactorReferenceLumenOutput.Format.Scale != null && activateonFeatureTuningFactor.ReferenceLumenOutput != null)
                {
                    decimal multiplier = tuningFactorReferenceLumenOutput.Format.Scale.Multiplier;
                    decimal setValue = multiplier == 0 ? (decimal)0 : ((decimal)activateonFeatureTuningFactor.ReferenceLumenOutput.Value / multiplier);
                    tuningFactorReferenceLumenOutput.Format.Scale.SetValue = setValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
             }
        }

        #region private functions
        /// <summary>
        /// Does nothing when ecgInstance is null. The feature is registered under the sub-device's
        /// PgmName, which is read before the sub-device null check below.
        /// </summary>
        private static void MapTuningFactorFeatureFromSubDevice(SubDevice tuningFactorSubdevice, ECGDescription ecgInstance, ITuningFactorInterface tuningFactorPgmNames)
        {
            if(ecgInstance != null)
            {
                FeatureTuningFactor tuningFactor = (FeatureTuningFactor)ecgInstance.Features.AddFeature(typeof(FeatureTuningFactor), tuningFactorSubdevice.PgmName);
                // If AddFeature returns null, the feature is left unfilled.
                if(tuningFactor != null && tuningFactorSubdevice != null)
                {
                    tuningFactor.Locakable = tuningFactorSubdevice.Lockable;
                    tuningFactor.Programming = tuningFactorSubdevice.Programming;
                    tuningFactor.PgmName = tuningFactorSubdevice.PgmName;
                    // All five values are read through the same PgmNames that
                    // UpdateSubdeviceFromFeatures later writes back to, so both directions touch
                    // the same properties.
                    tuningFactor.IsTuningFactorFeatureEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(tuningFactorSubdevice, tuningFactorPgmNames.TuningFactorEnabled);
                    tuningFactor.MinimumLimitTuningfactor = MPCPropertyMapper.GetScaleResolvedProperty<int>(tuningFactorSubdevice, tuningFactorPgmNames.TuningFactorMinimumLimit);
                    tuningFactor.MaximumLimitTuningFactor = MPCPropertyMapper.GetScaleResolvedProperty<int>(tuningFactorSubdevice, tuningFactorPgmNames.TuningfactorMaximumLimit);
                    tuningFactor.TuningFactor = MPCPropertyMapper.GetScaleResolvedProperty<int>(tuningFactorSubdevice, tuningFactorPgmNames.TuningFactorMPCProperty);
                    tuningFactor.ReferenceLumenOutput = MPCPropertyMapper.GetScaleResolvedProperty<int>(tuningFactorSubdevice, tuningFactorPgmNames.TuningFactorReferenceLumenOutput);
                }
            }
        }
        #endregion
    }
}
