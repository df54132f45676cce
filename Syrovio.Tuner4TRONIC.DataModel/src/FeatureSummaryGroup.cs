using System.Collections.Generic;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// A named set of summary entries for one feature section.
    /// </summary>
    public class FeatureSummaryGroup
    {
        #region Properties

        private string name = string.Empty;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// List of configurable Properties in the group
        /// </summary>
        public List<FeatureSummaryProperty> Properties { get; set; }
        /// <summary>
        /// List of connected Luminaire's info Properties in the group
        /// </summary>
        public List<FeatureSummaryProperty> ConnectedLuminaireProperties { get; set; }

        #endregion Properties

        /// <summary>
        /// Parameterized FeatureSummaryGroup constructor to create a group of properties
        /// </summary>
        /// <param name="name">Group name</param>
        public FeatureSummaryGroup(string name)
        {
            // constructor to intialize name property from properties
            this.name = name;
            // Properties starts empty so callers can add to it at once;
            // ConnectedLuminaireProperties stays null until assigned.
            this.Properties = new List<FeatureSummaryProperty>();
        }

        /// <summary>
        /// Leaves Properties null, unlike the public constructor.
        /// </summary>
        private FeatureSummaryGroup()
        {
        }
    }
}
