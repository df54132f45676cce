/*
 * Models an auxiliary-output feature whose selected and default values are integer keys into
 * AuxOutputCollection, a list of key and display-text pairs. SelectedAuxOutputValue and ToSummary
 * turn keys into text through GetSelectedAuxOutputValue. ToSummary builds a summary with one
 * Settings group holding a single Output property that carries both keys, their texts and a colour
 * from the property's state.
 */
#region Using directives
using Syrovio.Tuner4TRONIC.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.Resources;
#endregion

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    public class FeatureAuxiliaryOutput : FeatureBase
    {
        #region Constructor
        /// <summary>
        /// 
        /// </summary>
        public FeatureAuxiliaryOutput()
        {

        }

        /// <summary>
        /// Indicates whether current feature visible in summary or not
        /// </summary>
        public override bool DisplayInSummary
        {
            get { return true; }
        }

        public override int FeatureOrder
        {
            get
            {
                return 28;
            }
        }
        #endregion Constructor  
        /// <summary>
        /// Key and display-text pairs; SelectedAuxOutput's value and default are keys into this
        /// list.
        /// </summary>
        public List<KeyValuePair<int, string>> AuxOutputCollection { get; set; }
     
        [Resetable(true), ProgrammableDLLParameter]
        public PropertyBase<int> SelectedAuxOutput { get; set; }

        public string SelectedAuxOutputValue
        {
            get 
            {
                // Empty when nothing is selected; otherwise the text stored for the current key.
                return (SelectedAuxOutput != null) ? GetSelectedAuxOutputValue(SelectedAuxOutput.Value) : string.Empty; 
            }
        }

        public string GetSelectedAuxOutputValue(int auxValue)
        {
            if (AuxOutputCollection != null)
            {
                // Find returns a default pair when no key matches, so an unknown key yields null
                // rather than an empty string.
                return AuxOutputCollection.Find(x => x.Key == auxValue).Value;
            }
            return string.Empty;
        }


        #region ToSummary
        /// <summary>
        /// Coverts the feature class to easily understandable feature summary class
        /// </summary>
        /// <returns>Feature summary of the feature class</returns>
        public override FeatureSummary ToSummary()
        {          
            // DisplayInSummary is always true for this feature, so the summary is marked visible.
            FeatureSummary featureSummary = new FeatureSummary(LanguageHandler.GetValue("IDS_AuxOutput"), DisplayInSummary, Programming, IsFeatureDisplayedInUI);

            FeatureSummaryGroup settingsGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_Settings"));
            featureSummary.Groups = new List<FeatureSummaryGroup>();
            featureSummary.Groups.Add(settingsGroup);

            // The group is already referenced from Groups, so filling its Properties afterwards
            // still shows in featureSummary.
            settingsGroup.Properties = new List<FeatureSummaryProperty>();
            
            string defaultValue = GetSelectedAuxOutputValue(SelectedAuxOutput.DefaultValue);
            string currentValue = GetSelectedAuxOutputValue(SelectedAuxOutput.Value);

            // Passes the current key, then the default key, then their texts in the same order;
            // the colour follows the state GetPropertyState reports for SelectedAuxOutput.
            settingsGroup.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => SelectedAuxOutput)),DisplayInSummary, LanguageHandler.GetValue("IDS_Output"), SelectedAuxOutput.Value, SelectedAuxOutput.DefaultValue, GetSelectedAuxOutputValue(SelectedAuxOutput.Value), GetSelectedAuxOutputValue(SelectedAuxOutput.DefaultValue), string.Empty));
            
            return featureSummary;
        }
        #endregion //ToSummary
    }
}
