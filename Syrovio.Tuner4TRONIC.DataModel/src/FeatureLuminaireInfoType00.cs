/*
 * Holds the fields of the type 00 luminaire information content (GTIN, identification number and
 * free-text additional information). It turns them into a product summary and computes the alert
 * state of the shared group box that displays them. ToSummary builds a content-format group, then
 * a general group through GetCommonLuminiareInforTypeParameters. The GetGroupState overloads and
 * GetGroupStateList all funnel into ValidateLuminaireBasicInfoGroup, which rewrites one
 * CustomGroupBoxDM instance held by the object. Every caller therefore receives that same
 * instance.
 */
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
    public class FeatureLuminaireInfoType00:FeatureLuminareInfoTypeBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureLuminaireInfoType00"/> class.
        /// </summary>
        public FeatureLuminaireInfoType00()
        {

        }
        #endregion

        #region Public Properties

        /// <summary>
        ///  Gets or sets GTIN
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<long> OemGTIN { get; set; }

        /// <summary>
        /// Gets or sets Identification Number
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<ulong> OemIdentification { get; set; }

        /// <summary>
        /// Gets or sets additional LuminaireInfor
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<string> AdditionalLuminaireInfo { get; set; }

        /// <summary>
        /// Single group-box state shared by the three property names handled in GetGroupState. Each
        /// validation overwrites its AlertStatus and Tooltip in place.
        /// </summary>
        CustomGroupBoxDM customGrpGeneralInfo = new CustomGroupBoxDM();

        #endregion

        #region Public method

        /// <summary>
        /// To get the Summary
        /// </summary>
        /// <returns>Summary</returns>
        public override FeatureSummary ToSummary()
        {
            FeatureSummary rboLuminairoInfoSummary = new FeatureSummary(LanguageHandler.GetValue("IDS_LuminaireInfo"), this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);

            // Without ContentFormatVersion, the summary has no content-format group and starts
            // with the general group.
            if (this.ContentFormatVersion != null)
            {
                FeatureSummaryGroup rboContentFormatIDGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_ContentFormatID"));
                rboContentFormatIDGroup.Properties = new List<FeatureSummaryProperty>();

                // The text is the word Type plus the number, e.g. a DefaultValue of 0 gives "Type
                // 0".
                string defaultValue = string.Format("{0}", "Type " + this.ContentFormatVersion.DefaultValue);
                string configurationValue = string.Format("{0}", "Type " + this.ContentFormatVersion.Value);

                rboContentFormatIDGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_ContentFormatID"), ContentFormatVersion.Value, ContentFormatVersion.DefaultValue, configurationValue, defaultValue, ""));
                rboLuminairoInfoSummary.Groups.Add(rboContentFormatIDGroup);
            }

            // The general group is always built, but it is added to the summary only when
            // AdditionalLuminaireInfo exists. So GTIN and identification rows appear only in that
            // case.
            FeatureSummaryGroup commonLuminaireInforTypeGroup = this.GetCommonLuminiareInforTypeParameters();

            if (this.AdditionalLuminaireInfo != null)
            {
                rboLuminairoInfoSummary.Groups.Add(commonLuminaireInforTypeGroup);

                // When the text equals its Off value, the row shows active state rather than the
                // text. Within this branch the configuration text always resolves to
                // IDS_Not_Active.
                if (this.AdditionalLuminaireInfo.Value == this.AdditionalLuminaireInfo.Off)
                {
                    string defaultValue = this.AdditionalLuminaireInfo.DefaultValue == this.AdditionalLuminaireInfo.Off ?
                                                            LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string configurationValue = this.AdditionalLuminaireInfo.Value == this.AdditionalLuminaireInfo.Off ?
                                                            LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");

                    commonLuminaireInforTypeGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_AdditionalLuminaireInfo_Active"), AdditionalLuminaireInfo.Value, AdditionalLuminaireInfo.DefaultValue, configurationValue, defaultValue, ""));
                }
                else
                {
                    // Braces are doubled as in composite format strings, e.g. "a{b}" becomes
                    // "a{{b}}". Only the display text is escaped; Value and DefaultValue are
                    // passed unchanged.
                    var addInfoValue = AdditionalLuminaireInfo.Value;
                    addInfoValue = addInfoValue.Replace("{", "{{");
                    addInfoValue = addInfoValue.Replace("}", "}}");
                    commonLuminaireInforTypeGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_AdditionalLuminaireInfo"), AdditionalLuminaireInfo.Value, AdditionalLuminaireInfo.DefaultValue, addInfoValue, AdditionalLuminaireInfo.DefaultValue, ""));
                }
            }
            return rboLuminairoInfoSummary;
        }

        /// <summary>
        /// Get state for Group Box Control
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <returns>Custom Group Box Control State</returns>
        public CustomGroupBoxDM GetGroupState(string propertyName)
        {
            // Only these three names trigger validation. Any other name, including an empty one,
            // returns the last computed state unchanged.
            if (propertyName == "GTIN" || propertyName == "IdentificationNumber" || propertyName == "AdditionalLuminaireInformation")
            {
                return ValidateLuminaireBasicInfoGroup(ref customGrpGeneralInfo);
            }
            return customGrpGeneralInfo;
        }

        /// <summary>
        /// Base method to get group box validation
        /// </summary>
        /// <typeparam name="T">Property Type</typeparam>
        /// <param name="action">Lambda Expression</param>
        /// <returns>Group object</returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            // The lambda body is expected to be a property access, such as () => SomeProperty. Any
            // other expression leaves the name empty.
            var expression = action.Body;
            string property = string.Empty;

            if (expression is System.Linq.Expressions.MemberExpression)
            {
                property = ((MemberExpression)expression).Member.Name;
            }

            return this.GetGroupState(property);
        }

        /// <summary>
        /// Get state for Group Box Control List
        /// </summary>
        /// <param name="propertyList">Property Names</param>
        /// <returns>Custom Group Box Control State</returns>

        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // The list is evaluated lazily, on enumeration. Each item returns the same shared
            // object, so all yielded entries end up showing the state set by the last matching
            // name.
            foreach (var item in propertyList)
            {
                yield return GetGroupState(item);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Validates the luminaire basic information group control.
        /// </summary>      
        private CustomGroupBoxDM ValidateLuminaireBasicInfoGroup(ref CustomGroupBoxDM customGrpLuminaireBasicInfo)
        {
            // Error when the additional text is longer than its allowed Length. It is also an
            // error when the identification number or GTIN lies outside its MinValue..MaxValue
            // range, unless it equals its Off value. For example, with range 1..99 and Off 0, a
            // value of 0 passes while 100 fails. Null properties are ignored.
            if ((this.AdditionalLuminaireInfo != null && this.AdditionalLuminaireInfo.Value != null && ((this.AdditionalLuminaireInfo.Value.Length > this.AdditionalLuminaireInfo.Length) || (this.AdditionalLuminaireInfo.Value.Length > this.AdditionalLuminaireInfo.Length && this.AdditionalLuminaireInfo.Value != this.AdditionalLuminaireInfo.Off))) || (
            (this.OemIdentification != null && (this.OemIdentification.MinValue > this.OemIdentification.Value ||
                                   this.OemIdentification.Value > this.OemIdentification.MaxValue) && (this.OemIdentification.Value != this.OemIdentification.Off)) ||
            (this.OemGTIN != null && (this.OemGTIN.MinValue > this.OemGTIN.Value ||
                                   this.OemGTIN.Value > this.OemGTIN.MaxValue) && this.OemGTIN.Value != this.OemGTIN.Off)))
            {
                customGrpLuminaireBasicInfo.AlertStatus = AlertStatus.Error;
                customGrpLuminaireBasicInfo.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else if (this.AdditionalLuminaireInfo != null && this.AdditionalLuminaireInfo.Value != null && ApplicationConstants.GetInvalidCharacters(this.AdditionalLuminaireInfo.Value).Contains("●"))
            {
                customGrpLuminaireBasicInfo.AlertStatus = AlertStatus.Warning;
                customGrpLuminaireBasicInfo.Tooltip = "Field contains non-printable characters";
            }
            else
            {
                // Every check passed, so any earlier alert and tooltip on the shared object are
                // cleared.
                customGrpLuminaireBasicInfo.AlertStatus = AlertStatus.None;
                customGrpLuminaireBasicInfo.Tooltip = string.Empty;
            }

            return customGrpLuminaireBasicInfo;
        }

        /// <summary>
        /// Get FeatureSummaryGroup for common Luminaire info parameters
        /// </summary>
        /// <returns>FeatureSummaryGroup</returns>
        private FeatureSummaryGroup GetCommonLuminiareInforTypeParameters()
        {
            // Properties are added only for fields that exist, so with GTIN and identification
            // both null the group is empty.
            FeatureSummaryGroup commonLuminaireInforTypeGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_General_Text"));
            commonLuminaireInforTypeGroup.Properties = new List<FeatureSummaryProperty>();

            if (this.OemGTIN != null)
            {
                // An Off value is shown as an active or not-active row; any other value is shown
                // as the number itself.
                if (this.OemGTIN.Value == this.OemGTIN.Off)
                {
                    string defaultValue = this.OemGTIN.DefaultValue == this.OemGTIN.Off ?
                                                            LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    // Inside this branch Value equals Off, so the configuration text is always
                    // IDS_Not_Active. Only the default text can read IDS_Available.
                    string configurationValue = this.OemGTIN.Value == this.OemGTIN.Off ?
                                                            LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");

                    commonLuminaireInforTypeGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_GTIN_Active"), OemGTIN.Value, OemGTIN.DefaultValue, configurationValue, defaultValue, ""));
                }
                else
                {

                    // Both numbers are turned into text with the default string.Format conversion,
                    // e.g. a GTIN of 4012345678901 is shown as those digits.
                    commonLuminaireInforTypeGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_GTIN"), OemGTIN.Value, OemGTIN.DefaultValue, string.Format("{0}", OemGTIN.Value), string.Format("{0}", OemGTIN.DefaultValue), ""));
                }
            }
            // The identification number follows the same Off-versus-value rule as the GTIN above.
            if (this.OemIdentification != null)
            {
                if (this.OemIdentification.Value == this.OemIdentification.Off)
                {
                    string defaultValue = this.OemIdentification.DefaultValue == this.OemIdentification.Off ?
                                                            LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string configurationValue = this.OemIdentification.Value == this.OemIdentification.Off ?
                                                            LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    commonLuminaireInforTypeGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_IdentificationNumber_Active"), OemIdentification.Value, OemIdentification.DefaultValue, configurationValue, defaultValue, ""));
                }
                else
                {
                    commonLuminaireInforTypeGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_IdentificationNumber"), OemIdentification.Value, OemIdentification.DefaultValue, string.Format("{0}", OemIdentification.Value), string.Format("{0}", OemIdentification.DefaultValue), ""));
                }
            }
            return commonLuminaireInforTypeGroup;
        }



        #endregion
    }
}
