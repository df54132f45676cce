/*
 * Holds one feature property as two LuminairePropertyInfo records, one for the current project and
 * one for the connected project, and derives comparison flags from their set values. The
 * constructor fills only the current record from its arguments; the connected record starts as a
 * fresh, unfilled instance until a caller assigns or fills it. IsDifferent and DisplayInfoIcon
 * re-read both records on every get, so they reflect whatever was last assigned.
 */
using System.Windows.Media;
using Syrovio.Tuner4TRONIC.Resources;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class FeatureSummaryProperty
    {
        #region Ctor

        public FeatureSummaryProperty(string pgmName,  Brush foregroundcolorforpropertyvalues, bool featurepropertiestobecompared, string title, 
            object setValue, object defaultValue, object setValueDisplay, object defaultValueDisplay, string propertyPgmName = "")
        {
            // The connected record is created here so that both flags can reach their value
            // comparison without a null check failing.
            ConnectedLuminairePropInfo = new LuminairePropertyInfo();
            CurrentLuminairePropInfo = new LuminairePropertyInfo();

            CurrentLuminairePropInfo.DisplayValueColor = foregroundcolorforpropertyvalues;

            CurrentLuminairePropInfo.PgmName = pgmName;
            CurrentLuminairePropInfo.Title = title;

            CurrentLuminairePropInfo.SetValueDisplay = setValueDisplay;
            CurrentLuminairePropInfo.DefaultValueDisplay = defaultValueDisplay;

            CurrentLuminairePropInfo.SetValue = setValue;
            CurrentLuminairePropInfo.DefaultValue = defaultValue;

            CurrentLuminairePropInfo.FeaturePropertytobeCompared = featurepropertiestobecompared;

            CurrentLuminairePropInfo.PropertyPgmName = propertyPgmName;
        }

        /// <summary>
        /// Leaves both records null, in which case IsDifferent and DisplayInfoIcon both return
        /// false through their null checks.
        /// </summary>
        private FeatureSummaryProperty()
        {

        }
        #endregion

        #region LuminairePropertyInfo

        /// <summary>
        /// PropertyInfo of CurrentProject
        /// </summary>
        public LuminairePropertyInfo CurrentLuminairePropInfo
        {
            get;
            set;
        }
        
        /// <summary>
        /// PropertInfo of ConnectedProject
        /// </summary>
        public LuminairePropertyInfo ConnectedLuminairePropInfo
        {
            get;
            set;
        }

        public bool DisplayInfoIcon
        {
            get
            {
                // The icon applies only to the minimum-level property, matched by comparing both
                // titles with the localized IDS_MinLevel text, so a title in another language or a
                // renamed property yields false.
                if (ConnectedLuminairePropInfo != null && CurrentLuminairePropInfo != null
                    && ConnectedLuminairePropInfo.Title == LanguageHandler.GetValue("IDS_MinLevel")
                    && CurrentLuminairePropInfo.Title == LanguageHandler.GetValue("IDS_MinLevel"))
                {
                    // object.Equals compares boxed values by value, so boxed 10 against boxed 10
                    // gives false, while 10 against 20 gives true.
                    return !object.Equals(ConnectedLuminairePropInfo.SetValue, CurrentLuminairePropInfo.SetValue);
                }

                return false;
            }
        }

        public string DaliMinLevelMisMatchText
        {
            get
            {
                return Resources.Properties.Resources.IDS_DaliMisMatchText;
            }
        }

        public bool IsDifferent
        {
            get
            {
                // Missing records count as "not different".
                if (ConnectedLuminairePropInfo != null && CurrentLuminairePropInfo != null)
                {
                    // When both values are present, boxed 5 against boxed 5 gives false. When
                    // exactly one is null, the next two checks return true. When both are null,
                    // the final return gives false.
                    if (ConnectedLuminairePropInfo.SetValue != null && CurrentLuminairePropInfo.SetValue != null)
                    {
                        return !object.Equals(CurrentLuminairePropInfo.SetValue, ConnectedLuminairePropInfo.SetValue);
                    }

                    if (ConnectedLuminairePropInfo.SetValue == null && CurrentLuminairePropInfo.SetValue != null)
                    {
                        return true;
                    }

                    if (ConnectedLuminairePropInfo.SetValue != null && CurrentLuminairePropInfo.SetValue == null)
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }
        }
        #endregion
    }
}
