/*
 * Models an OEM lock feature: a password code, a lock flag, a partial-or-all selection and two
 * string lists, with each setter raising a property-change notification. ToSummary turns the code
 * into an active flag, an optional mode row and an optional password row for display. Group-state
 * queries resolve a property name and run code validation only for "OEMCode". Validation writes
 * its alert level and tooltip into one shared group-box object, which every query returns.
 */
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Media;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [System.Serializable]
    public class FeatureOEM : FeatureBase
    {
        /// <summary>
        /// Marked NonSerialized, so binary serialization of the feature leaves the code out.
        /// </summary>
        [System.NonSerialized]
        private PropertyBase<string> code;
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<string> Code
        {
            get { return code; }
            set
            {
                code = value;
                RaisePropertyChanged<PropertyBase<string>>(() => Code);
            }
        }

        private int oemLock;

        [XmlIgnore]
        public int OemLock
        {
            get { return oemLock; }
            set
            {
                oemLock = value;
                RaisePropertyChanged<int>(() => OemLock);
            }
        }

        [XmlIgnore]
        public bool IsOEMupdated { get; set; }

        /// <summary>
        /// Always true, so this feature is included in summaries whatever its state.
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                return true;
            }
        }

        [System.NonSerialized]
        private PropertyBase<bool> selectedPartial = new PropertyBase<bool>();

        List<string> featureAndLock;

        public List<string> FeatureAndLock
        {
            get { return featureAndLock; }
            set
            {
                featureAndLock = value;
                RaisePropertyChanged<List<string>>(() => FeatureAndLock);
            }
        }

        /// <summary>
        /// Selected Partial
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<bool> SelectedPartial
        {
            get { return selectedPartial; }
            set
            {
                selectedPartial = value;
                RaisePropertyChanged<PropertyBase<bool>>(() => SelectedPartial);
            }
        }

        List<string> featureAndLockAll;

        public List<string> FeatureAndLockAll
        {
            get { return featureAndLockAll; }
            set
            {
                featureAndLockAll = value;
                RaisePropertyChanged<List<string>>(() => FeatureAndLockAll);
            }
        }

        public override int FeatureOrder
        {
            get { return 26; }
        }

        public override FeatureSummary ToSummary()
        {
            FeatureSummary res = new FeatureSummary(LanguageHandler.GetValue("IDS_OEMCode"), this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            FeatureSummaryGroup group = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_LockCheck"));
            res.Groups = new List<FeatureSummaryGroup>();
            res.Groups.Add(group);
            group.Properties = new List<FeatureSummaryProperty>();
            // A code of "0" is shown as "0000", and "0000" counts as no password. For example, a
            // value of "0" gives Pwd "0000" and currentActive "No".
            string Pwd = code.Value == "0" ? "0000" : code.Value;
            string DefaultPwd = Code.DefaultValue == "0" ? "0000" : Code.DefaultValue;
            string defaultActive = DefaultPwd == "0000" ? "No" : "Yes";
            string currentActive = (Pwd == "0000") ? "No" : "Yes";
            group.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_Active"), Pwd, DefaultPwd, currentActive, defaultActive));
            var check = SelectedPartial.DefaultValue;
            string selectedMode = (SelectedPartial.Value) ? "Partial" : "All";
            // The mode row appears only when a password is set and the programming name is
            // "Pwd1-1". Its default is passed as true, and its current and default texts are both
            // the current mode.
            if (Pwd != "0000" && PgmName == "Pwd1-1")
            {
                group.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, this.DisplayInSummary, "Mode", SelectedPartial.Value, true, selectedMode, selectedMode));
            }
            if (Pwd != "0000")
            {
                group.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, this.DisplayInSummary, "Password", Pwd, DefaultPwd, Pwd, DefaultPwd));
            }
           
            return res;
        }
        /// <summary>
        /// A single instance that every GetGroupState call either returns unchanged or mutates
        /// through GroupValidation, so all callers share the same alert state.
        /// </summary>
        private CustomGroupBoxDM customGrpBox = new CustomGroupBoxDM();
        public override CustomGroupBoxDM GetGroupState<T>(Expression<System.Func<T>> action)
        {
            string propertyName = string.Empty;
            // If the lambda body is not a member access, the name stays empty and the unvalidated
            // shared box is returned.
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }

            return (CustomGroupBoxDM)GetGroupState(propertyName);

        }
        public object GetGroupState(string propertyName)
        {
            // Only this exact name triggers validation. Any other name returns the box as the last
            // validation left it.
            if (propertyName == "OEMCode")
                return GroupValidation(code.Value, ref customGrpBox);
            else
                return customGrpBox;

        }

        /// <summary>
        /// Items are yielded lazily, so validation runs only as the caller enumerates. Every item
        /// yields the same object.
        /// </summary>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (var item in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(item);
            }
        }

        /// <summary>
        /// Normalizes "0" to "0000", then checks in order. Error applies to codes of three or fewer
        /// characters, or to "0000" while OemLock is 1. Info applies to a four-character code when
        /// Code.Value is not "0000" and IsOEMupdated is set. Everything else, including codes
        /// longer than four characters, gets no alert. For example, "12" gives Error, while "1234"
        /// after an update gives Info.
        /// </summary>
        private CustomGroupBoxDM GroupValidation(string code, ref CustomGroupBoxDM custDM)
        {
            code = code == "0" ? "0000" : code;
            if ((code.Length <= 3) || ((OemLock == 1) && (code == "0000")))
            {
                custDM.AlertStatus = AlertStatus.Error;
                custDM.Tooltip = Tuner4TRONIC.Resources.Properties.Resources.IDS_OEMTooltip;
            }

            else
            {
                // This test reads Code.Value directly rather than the normalized parameter, so a
                // stored "0" passes it.
                if ((code.Length == 4) && (Code.Value != "0000") && IsOEMupdated)
                {
                    custDM.AlertStatus = AlertStatus.Info;
                    custDM.Tooltip = "The OEM key shall be the same for both ECGs";
                }

                else
                {
                    custDM.AlertStatus = AlertStatus.None;
                    custDM.Tooltip = string.Empty;
                }


            }
            return custDM;
        }
    }
}
