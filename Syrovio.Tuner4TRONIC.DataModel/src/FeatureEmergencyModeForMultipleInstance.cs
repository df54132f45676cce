#region

using System.Collections.Generic;
using System.Linq;

#endregion

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Emergency feature covering the values of all instances
    /// </summary>
    public class FeatureEmergencyModeForMultipleInstance : FeatureBase
    {
        /// <summary>
        /// Overriding the order of the features to display the Emergency feature 
        /// </summary>
        public override int FeatureOrder => 23;

        /// <summary>
        /// Overriding the base class property to determine whether the feature is to be displayed in summary or not
        /// </summary>
        public override bool DisplayInSummary => true;

        /// <summary>
        /// Emergency feature values sets for all instances.
        /// </summary>
        public List<FeatureEmergencyMode> FeatureEmergencyModeValuesofAllInstance { get; set; }

        /// <summary>
        /// Summary to Display in Summary Tab.
        /// </summary>
        /// <returns>FeatureSummary</returns>
        public override FeatureSummary ToSummary()
        {
            // A single instance, or any instance without multi-channel mode for the selected
            // operating mode, shows only the first instance's summary. An empty list reaches the
            // index and throws.
            if (FeatureEmergencyModeValuesofAllInstance != null && (FeatureEmergencyModeValuesofAllInstance.Count == 1 ||
                (!FeatureEmergencyModeValuesofAllInstance.All(x =>  x.IsMultipleChannelModeEnabledForSelectedOperatingMode))))
            {
                return FeatureEmergencyModeValuesofAllInstance[0].ToSummary();
            }
            else if (FeatureEmergencyModeValuesofAllInstance != null && FeatureEmergencyModeValuesofAllInstance.Count > 1)
            {
                FeatureSummary currentFeatureSummary = null;
                foreach (FeatureEmergencyMode currentObjectSummary in FeatureEmergencyModeValuesofAllInstance)
                {
                    FeatureSummary summaryofCurrentObject = currentObjectSummary.ToSummary();
                    if (currentFeatureSummary == null)
                    {
                        // The first summary object is reused as the result, and the later
                        // instances' groups are appended to it in place.
                        currentFeatureSummary = summaryofCurrentObject;
                    }
                    else
                    {
                        currentFeatureSummary.Groups.AddRange(summaryofCurrentObject.Groups);
                    }
                }
                return currentFeatureSummary;
            }
            // A null list produces no summary.
            return null;
        }
    }
}
