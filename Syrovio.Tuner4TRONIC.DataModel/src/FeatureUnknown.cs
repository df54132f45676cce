/*
 * Builds a report summary for a sub-device whose feature type has no dedicated class, so it is
 * shown at the bottom of the device summary. The constructor stores the sub-device, and
 * PropertyList must be assigned before ToSummary runs because every property lookup reads it.
 * ToSummary walks the sub-device's MPC properties, matches each one to a PropertyList entry by
 * programming name, and formats its value and default as text. All matched properties go into one
 * summary group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Class to describe features not defined in relase one of the software
    /// 
    /// </summary>
    public class FeatureUnknown : FeatureBase
    {
        /// <summary>
        /// Inherited abstract property
        /// Defines the expected order of the feature within a device
        /// </summary>
        public override int FeatureOrder
        {
            // display "unknown features" at the bottom of the device summary
            get { return 31; }
        }

        /// <summary>
        /// Inherits abstract property from base class
        /// </summary>
        public override bool DisplayInSummary
        {
            // Always true, and this value is passed into the FeatureSummary built by ToSummary.
            get { return true; }
        }

        /// <summary>
        /// Get summary for unknown feature
        /// </summary>
        /// <returns></returns>
        public override FeatureSummary ToSummary()
        {
            // The summary's name and programming data come from the stored sub-device, so the
            // constructor must have received a non-null sub-device.
            FeatureSummary summary = new FeatureSummary(
                this.unknownSubDevice.ReportName,
                DisplayInSummary,
                this.unknownSubDevice.Programming,
                true
                );

            // Every property of this feature goes into this one group, because the sub-device
            // carries no grouping information of its own.
            FeatureSummaryGroup summaryGroup = new FeatureSummaryGroup("UnKnownGroup");
            summaryGroup.Properties = new List<FeatureSummaryProperty>();

            foreach (MPCProperty mpcProperty in this.unknownSubDevice.PropertyList)
            {
                // A property is skipped unless it is flagged for the report and its full
                // Format.Scale chain, including Default and SetValue, is present. Both are
                // required even though only the boolean branch reads them.
                if (mpcProperty.IsMPCPropertyToBeDisplayedInReport &&
                    mpcProperty.Format != null &&
                    mpcProperty.Format.Scale != null &&
                    mpcProperty.Format.Scale.Default != null &&
                    mpcProperty.Format.Scale.SetValue != null)
                {
                    // Matching is by programming name. If PropertyList holds duplicates, the first
                    // match wins.
                    var propertyInList = PropertyList.FirstOrDefault(x => x.PropertyPgmName == mpcProperty.PgmName);

                    // MPC properties with no matching PropertyList entry are left out of the
                    // summary without any error.
                    if (propertyInList != null)
                    {
                        // Uses the first localized name entry, or an empty string if there is
                        // none.
                        string propertyDisplayName = mpcProperty.Display != null && mpcProperty.Display.Name != null && mpcProperty.Display.Name.Count > 0 && mpcProperty.Display.Name[0].Value != null
                            ? mpcProperty.Display.Name[0].Value
                            : string.Empty;

                        string propertyValue;
                        string propertyDefault;

                        // For a non-boolean property with Value 50 and first unit "%", the value
                        // shows as "50 %". Without a unit it shows as just "50".
                        if (mpcProperty.Format.Scale.TypeField != "xsd:boolean")
                        {
                            propertyValue = ((mpcProperty.Display == null ||
                                              mpcProperty.Display.Unit == null ||
                                              mpcProperty.Display.Unit.Count <= 0 ||
                                              mpcProperty.Display.Unit[0].Value == null)
                                ? propertyInList.Value.ToString()
                                : string.Format("{0} {1}", propertyInList.Value.ToString(), mpcProperty.Display.Unit[0].Value));

                            propertyDefault = ((mpcProperty.Display == null ||
                                                mpcProperty.Display.Unit == null ||
                                                mpcProperty.Display.Unit.Count <= 0 ||
                                                mpcProperty.Display.Unit[0].Value == null)
                                ? propertyInList.DefaultValue.ToString()
                                : string.Format("{0} {1}", propertyInList.DefaultValue.ToString(), mpcProperty.Display.Unit[0].Value));
                        }
                        else // property.Scale.TypeField == "xsd:boolean"
                        {
                            // For boolean properties the display name gets the ".Active" suffix,
                            // or stays empty if there is no name.
                            propertyDisplayName = mpcProperty.Display != null && 
                                                  mpcProperty.Display.Name != null &&
                                                  mpcProperty.Display.Name.Count > 0 &&
                                                  mpcProperty.Display.Name[0].Value != null
                                ? mpcProperty.Display.Name[0].Value + ".Active"
                                : string.Empty;

                            // The value comes from Format.Scale.SetValue and the default from
                            // Format.Scale.Default: "0" gives "No", any other string gives "Yes".
                            propertyValue = (mpcProperty.Format.Scale.SetValue == "0" ? "No" : "Yes");
                            propertyDefault = (mpcProperty.Format.Scale.Default == "0" ? "No" : "Yes");
                        }
                        // The raw Value and DefaultValue strings are passed alongside the
                        // formatted text. The sub-device and property programming names identify
                        // which property the entry belongs to.
                        summaryGroup.Properties.Add(new FeatureSummaryProperty(
                            unknownSubDevice.PgmName,
                            Brushes.Black,
                            true,
                            propertyDisplayName,
                            propertyInList.Value.ToString(),
                            propertyInList.DefaultValue.ToString(),
                            propertyValue,
                            propertyDefault,
                            mpcProperty.PgmName
                            ));
                    }
                }
            }

            // The group is added even when no property qualified, so the summary always has
            // exactly one group.
            summary.Groups.Add(summaryGroup);

            return summary;
        }

        /// <summary>
        /// PropertyList is not set here; the caller assigns it separately.
        /// </summary>
        public FeatureUnknown(SubDevice subDevice)
        {
            this.unknownSubDevice = subDevice;
        }

        /// <summary>
        /// Holds the current property values and defaults that ToSummary matches against the
        /// sub-device's MPC properties by PgmName.
        /// </summary>
        public List<PropertyBase<object>> PropertyList { get; set; }

        private SubDevice unknownSubDevice;
    }
}
