using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Media;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Luminaire information feature; the summary comes from the selected content-format type
    /// unless the content format is Off.
    /// </summary>
    public class FeatureLuminaireInfo : FeatureBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureLuminaireInfo"/> class.
        /// </summary>    
        public FeatureLuminaireInfo()
        {

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether feature has to be displayed in summary.
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        ///  Gets a value for Feature's display order.
        /// </summary>
        public override int FeatureOrder
        {
            get
            {
                return 29;
            }
        }

        /// <summary>
        ///  Gets or sets GTIN
        /// </summary>
        [Resetable(true)]
        public PropertyBase<long> OemGTIN { get; set; }

        /// <summary>
        /// Gets or sets Identification Number
        /// </summary>
        [Resetable(true)]
        public PropertyBase<ulong> OemIdentification { get; set; }

        /// <summary>
        /// Gets or sets content format identifier type.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ContentFormatVersion { get; set; }        

        /// <summary>
        /// Gets or sets vendor specific content.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<string> VendorSpecificContent { get; set; }

        /// <summary>
        /// Gets or sets content format type 00 instance.
        /// </summary>
        public FeatureLuminaireInfoType00 FeatureLuminaireInfoType00 { get; set; }

        /// <summary>
        /// Gets or sets content format type 02 instance.
        /// </summary>
        public FeatureLuminaireInfoType02 FeatureLuminaireInfoType02 { get; set; }

        /// <summary>
        /// Gets or sets content format type 03 instance.
        /// </summary>
        public FeatureLuminaireInfoType03 FeatureLuminaireInfoType03 { get; set; }

        /// <summary>
        /// Gets or sets  SelectedFeatureLuminareInfoType 
        /// </summary>
        public FeatureLuminareInfoTypeBase SelectedFeatureLuminareInfoType { get; set; }

        /// <summary>
        /// Gets or sets supported luminaire types [Extension Board Type Supported List]
        /// </summary>
        public List<ApplicationConstants.LuminaireInfoType> SupportedLuminaireTypes { get; set; }

        #endregion 

        #region Public method

        /// <summary>
        /// To get the Summary
        /// </summary>
        /// <returns>Summary</returns>
        public override FeatureSummary ToSummary()
        {
            // ContentFormatVersion may be null; that case goes to the fallback below.
            if (this.SelectedFeatureLuminareInfoType!= null && this.ContentFormatVersion != null && this.ContentFormatVersion.Value!=this.ContentFormatVersion.Off)
            {
                return this.SelectedFeatureLuminareInfoType.ToSummary();
            }                        

            // Used when no type is selected or the content format is Off; shows only the content
            // format row.
            return GetCommonLuminiareInfoUnknownContentTypeParameters();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Get FeatureSummaryGroup for common Luminaire info parameters
        /// </summary>    
        /// <returns>FeatureSummaryGroup</returns>
        private FeatureSummary GetCommonLuminiareInfoUnknownContentTypeParameters()
        {
            FeatureSummary rboLuminairoInfoSummary = new FeatureSummary(LanguageHandler.GetValue("IDS_LuminaireInfo"), this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            if (this.ContentFormatVersion != null)
            {
                FeatureSummaryGroup rboContentFormatIDGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_ContentFormatID"));
                rboContentFormatIDGroup.Properties = new List<FeatureSummaryProperty>();

                // Stays "Unknown" when a value is set but no type model is selected.
                var configurationValue = "Unknown";
                var defaultValue = "Unknown";

                if (this.ContentFormatVersion.Value== this.ContentFormatVersion.Off)
                {
                    configurationValue = ApplicationConstants.LuminaireInfoType.NoLuminaireInfoStored.ToString();
                    defaultValue = ApplicationConstants.LuminaireInfoType.NoLuminaireInfoStored.ToString();
                }

                // The configured and default text are passed in reverse order compared with the
                // other summary rows in these files.
                rboContentFormatIDGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_ContentFormatID"), ContentFormatVersion.Value, ContentFormatVersion.DefaultValue, defaultValue, configurationValue, ""));
                rboLuminairoInfoSummary.Groups.Add(rboContentFormatIDGroup);
            }
            return rboLuminairoInfoSummary;
        }
        #endregion
    }
}
