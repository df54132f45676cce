/*
 * Keeps the TD and CF parameters of one device as PropertyBase values and turns them into two
 * outputs. The first is a FeatureSummary for the requested FeatureType, where ToSummary hands off
 * to CFSummary or TDSummary. The second is a validation result: either a colour state per property
 * from GetPropertyState or an alert group box from GetGroupState. Both outputs depend on
 * IsFeatureDisplayedInUI and TouchDIMFeatureTypeToBeDisplayedInUI, which consult the optional
 * FeatureDimmingMode given to the constructor. Group checks change and return this instance's
 * CustomGroupBoxDM fields, so repeated calls hand back the same objects with updated alerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// This class holds all the properties that are related to Touch DIM Feature.
    /// </summary>
    [System.Serializable]
    public class FeatureTDCF : FeatureBase
    {
	    /// <summary>
	    /// These group boxes are reused across GetGroupState calls: each validator overwrites
	    /// AlertStatus and Tooltip on its own field and returns that field. standByGrpBox is also
	    /// the fallback result for unknown group names and for groups whose key property is null.
	    /// Those callers therefore receive whatever state the standby check last left in it.
	    /// </summary>
	    private CustomGroupBoxDM standByGrpBox = new CustomGroupBoxDM();
        /// <summary>
        /// Written by EnabledEventsValidation for the "ShortPushEnabled" group. If any of the five
        /// flags it reads is null, the box keeps the state from its previous evaluation.
        /// </summary>
        private CustomGroupBoxDM enabledEventGrpBox = new CustomGroupBoxDM();
        /// <summary>
        /// Shared by the three mains-on group names ("SelectedMainsOnDaliLevel",
        /// "MainsPowerOnColourValue" and "SelectedMainsPowerOnDaliLevelCH2"). All three therefore
        /// report one combined result from MainsOnOutputGroupLevel.
        /// </summary>
        private CustomGroupBoxDM customGrpBoxMainsOnOutput = new CustomGroupBoxDM();
        /// <summary>
        /// Shared by the three operative group names ("OperativeDaliLevel",
        /// "OperativeSettingsColourValue" and "SelectedOperativeDaliLevelCH2"). All three report
        /// one combined result from OperativeGroupStatus.
        /// </summary>
        private CustomGroupBoxDM customGrpBoxOperative = new CustomGroupBoxDM();
        private CustomGroupBoxDM customGrpBoxCFoperative = new CustomGroupBoxDM();
        private CustomGroupBoxDM customGrpBoxCFStandBy1 = new CustomGroupBoxDM();
        private CustomGroupBoxDM customGrpBoxCFStandBy2 = new CustomGroupBoxDM();
        private CustomGroupBoxDM customGrpCFEnabledEvents = new CustomGroupBoxDM();
        private CustomGroupBoxDM customGrpMainsFrequency = new CustomGroupBoxDM();
        /// <summary>
        /// Scratch box filled by TDDropDownValidation during the standby and operative checks; only
        /// its AlertStatus is read afterwards. Both callers pass this same field, so its state
        /// reflects whichever check ran last.
        /// </summary>
        private CustomGroupBoxDM customGrpTDDropDown = new CustomGroupBoxDM();
        /// <summary>
        /// Scratch box for CFDropDownValidation in the three CF level checks. It is also used for
        /// the CFFadeTime2 step in OperativeGroupStatus, which passes it to TDDropDownValidation.
        /// </summary>
        private CustomGroupBoxDM customGrpCFDropDown = new CustomGroupBoxDM();
        private CustomGroupBoxDM customGrpSensors = new CustomGroupBoxDM();
        /// <summary>
        /// Stays null when the parameterless constructor is used. In that case
        /// IsFeatureDisplayedInUI yields true and the TD layout falls back to
        /// SingleInstanceWithoutCCTMode.
        /// </summary>
        private FeatureDimmingMode featureDimmingMode;

	    /// <summary>
        /// Initializes a new instance of the <see cref="FeatureTDCF"/> class.
        /// </summary>
        public FeatureTDCF()
		{
        }

        /// <summary>
        /// The only way to set featureDimmingMode. Every PropertyBase property is still null
        /// afterwards. The summaries read most of them directly, so they need to be assigned before
        /// a summary is built.
        /// </summary>
        public FeatureTDCF(FeatureDimmingMode featureDimmingMode)
        {
            this.featureDimmingMode = featureDimmingMode;
        }

        /// <summary>
        /// CF Fade Time param.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CFFadeTime2 { get; set; }

        /// <summary>
        /// TDCF Hold Time 0 option.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CFHoldTime0 { get; set; }

        /// <summary>
        /// TDCF Stand by 1 Time.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CFHoldTime1 { get; set; }

        /// <summary>
        /// TDCF Hold Time 2.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CFHoldTime2 { get; set; }

        /// <summary>
        /// TDCF Operative Level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CFLevel0 { get; set; }

        /// <summary>
        /// TDCF Stand by 1 Level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CFLevel1 { get; set; }

        /// <summary>
        /// TDCF Stand by 2 level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CFLevel2 { get; set; }

        /// <summary>
        /// Display in Summary.
        /// </summary>
        public override bool DisplayInSummary => true;

        /// <summary>
        /// FadeDownTime.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> FadeDownTime { get; set; }

        /// <summary>
        /// FadeUpTime.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> FadeUpTime { get; set; }

        /// <summary>
        /// Gets the feature order.
        /// </summary>
        /// <value>The feature order.</value>
        public override int FeatureOrder => 18;

        /// <summary>
        /// Light threshold.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<decimal> LightThreshold { get; set; }

        /// <summary>
        /// Gets or sets the FeatureDaliSettings instance.
        /// </summary>
        public FeatureDaliSettings FeatureDaliSettings
        {
            get; set;
        }

        /// <summary>
        /// Supplies the configured and physical colour temperature limits. These are used by
        /// ColourTemperatureValidation and by the colour steps of the mains-on and operative group
        /// checks. ColourTemperatureValidation treats a null instance as having no limits and
        /// returns Black.
        /// </summary>
        public FeatureTunableWhite FeatureTunableWhite { get; set; }

        /// <summary>
        /// Presence sensor timeout (operative hold time).
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PSTimeout { get; set; }

        /// <summary>
        /// Frequency.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> SelectedFrequency { get; set; }

        /// <summary>
        /// TDCF Enabled.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDCFEnabled { get; set; }

        /// <summary>
        /// Auto disable sensor enabled Flag.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDConfigAutoDisPSEnabled { get; set; }
        /// <summary>
        /// Double Push Flag.
        /// </summary>

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDConfigDoublePush { get; set; }

        /// <summary>
        /// Holiday Mode Enabled Flag.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDConfigHolidayEnabled { get; set; }

        /// <summary>
        /// Long Push Flag.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDConfigLongPush { get; set; }

        /// <summary>
        /// LS Enabled Flag.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDConfigLSEnabled { get; set; }

        /// <summary>
        /// PS Enabled Flag.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDConfigPSEnabled { get; set; }

        /// <summary>
        /// Short Push Flag.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDConfigShortPush { get; set; }

        /// <summary>
        /// Gets or sets TDControl CF Mode.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDControlCFMode { get; set; }

        /// <summary>
        /// Gets or sets TDControl TD Mode.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDControlTDMode { get; set; }

        /// <summary>
        /// TD Dali Min-Level value.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDDaliMinLevel { get; set; }

        public PropertyBase<int> OperatingMode { get; set; }

        /// <summary>
        /// TD Mains On Level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDMainsOnLevel { get; set; }

        /// <summary>
        /// TD Stand by Time.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDStandByTime { get; set; }

        /// <summary>
        /// TD Switch On Level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDSwitchOnLevel { get; set; }

        /// <summary>
        /// Time Constant.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<decimal> TimeConstant { get; set; }

        /// <summary>
        /// TDMode CCT Control - Short Push.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CCTControlShortPush { get; set; }

        /// <summary>
        /// TDMode CCT Control - Long Push.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CCTControlLongPush { get; set; }

        /// <summary>
        /// TDMode CCT Control - Double Push.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CCTControlDoublePush { get; set; }

        /// <summary>
        /// Mains power ON colour temperature level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> MainsPowerONColour { get; set; }

        /// <summary>
        /// Switch on colour temperature level.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDSwitchOnColour { get; set; }

        /// <summary>
        /// Mains ON output for CH2
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDCH2PowerOnLevel { get; set; }

        /// <summary>
        /// ON level for CH2
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> TDCH2SwitchOnLevel { get; set; }

        /// <summary>
        /// The MinWarning values are recomputed on each read from the current RatedDimmingRange,
        /// FeatureDaliSettings and the given level. They serve as the lower red threshold passed to
        /// the GetPropertyState helpers; see GetMinWarningLevel for how the threshold follows the
        /// value.
        /// </summary>
        public double MinWarningMainsOnOutputLevel => GetMinWarningLevel(TDMainsOnLevel);

        public double MinWarningOperativeDaliLevel => GetMinWarningLevel(TDSwitchOnLevel);

        public double MinWarningStandbyDaliLevel => GetMinWarningLevel(TDDaliMinLevel);

        /// <summary>
        /// CF counterparts for the operative, standby 1 and standby 2 levels. They feed both the
        /// CFLevel0/1/2 cases and the Selected... UI names in GetPropertyState.
        /// </summary>
        public double MinWarningCFOperativeDaliLevel => GetMinWarningLevel(CFLevel0);

        public double MinWarningCFStandby1DaliLevel => GetMinWarningLevel(CFLevel1);

        public double MinWarningCFStandby2DaliLevel => GetMinWarningLevel(CFLevel2);

        /// <summary>
        /// True when no dimming mode is attached, or when none of its modes has a module with Ref
        /// "TDCF:Mode". Otherwise the decision is delegated to DataModelHelper for that module.
        /// Every group validator resets its box to no alert when this is false, and both summaries
        /// pass the value on to FeatureSummary.
        /// </summary>
        public override bool IsFeatureDisplayedInUI
        {
            get
            {
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection.Any(x => x.Modules != null &&  x.Modules.Any(y=>y.Ref == "TDCF:Mode")))
                {
                    return DataModelHelper.Instance.IsFeatureDisplyedInUI(featureDimmingMode,"TDCF:Mode");
                }
                return true;
            }
        }

        /// <summary>
        /// Picks the layout variant that decides which CH2, colour and Button 2 rows and checks
        /// apply. The same "TDCF:Mode" module search as IsFeatureDisplayedInUI runs on every read,
        /// and the summaries and validators read this property several times per call. Without a
        /// matching module, the single-instance layout without CCT is assumed, which turns off
        /// every CH2 and colour branch.
        /// </summary>
        public TouchDIMType TouchDIMFeatureTypeToBeDisplayedInUI
        {
            get
            {
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection.Any(x => x.Modules != null && x.Modules.Any(y => y.Ref == "TDCF:Mode")))
                {
                    return DataModelHelper.Instance.GetTouchDIMTypeToBeDisplayedInUIBasedOnSelectedOperatingMode(featureDimmingMode, "TDCF:Mode");
                }
                return TouchDIMType.SingleInstanceWithoutCCTMode;
            }
        }

        /// <summary>
        /// Channel 2 thresholds, used by the TDCH2PowerOnLevel and TDCH2SwitchOnLevel cases in
        /// GetPropertyState and their UI-name aliases.
        /// </summary>
        public double MinWarningMainsOnOutputLevelCH2 => GetMinWarningLevel(TDCH2PowerOnLevel);

        public double MinWarningOperativeDaliLevelCH2 => GetMinWarningLevel(TDCH2SwitchOnLevel);

        /// <summary>
        /// Updates the mode based on the mode selected.
        /// </summary>
        /// <param name="mode">The mode selected.</param>
        public void UpdateTDCFMode(ApplicationConstants.TDCFModes mode)
        {
            // Encodes the mode as the (TDControlTDMode, TDControlCFMode) pair that both summaries
            // decode back. None gives (0,0), shown as DALI; TDMode gives (1,0), shown as TD;
            // CFMode gives (1,1), shown as CF. TDCFEnabled is set to 1 for TD and CF but left
            // unchanged for None. Null properties are skipped, and any other enum value changes
            // nothing.
            switch (mode)
            {
                case ApplicationConstants.TDCFModes.None:
                    if (TDControlCFMode != null) TDControlCFMode.Value = 0;
                    if (TDControlTDMode != null) TDControlTDMode.Value = 0;
                    break;
                case ApplicationConstants.TDCFModes.TDMode:
                    if (TDCFEnabled != null) TDCFEnabled.Value = 1;
                    if (TDControlCFMode != null) TDControlCFMode.Value = 0;
                    if (TDControlTDMode != null) TDControlTDMode.Value = 1;
                    break;
                case ApplicationConstants.TDCFModes.CFMode:
                    if (TDCFEnabled != null) TDCFEnabled.Value = 1;
                    if (TDControlCFMode != null) TDControlCFMode.Value = 1;
                    if (TDControlTDMode != null) TDControlTDMode.Value = 1;
                    break;
            }
        }

        /// <summary>
        /// Turns a stored fade-time key into its list text. With a DALI programming interface it
        /// searches TDCFFadeTimeDaliEd2; List.Find returns a default pair with a null Value when
        /// the key is missing. That null becomes the "????" marker, which the summaries test for
        /// before formatting. Without DALI it returns the TDCFFadeTime Value directly, so a missing
        /// key yields null rather than "????", and an absent list yields an empty string.
        /// </summary>
        public string CFStandByFadeTime(int fadetime)
        {
            if (DeviceInterfaceTypes.Contains(ProgInterfaceType.DALI))
            {
                KeyValuePair<int, string> fadeTime =
                    ConstantListValues.Instance.TDCFFadeTimeDaliEd2.Find(x => x.Key == fadetime);

                if (fadeTime.Value != null)
                {
                    return fadeTime.Value;
                }
                // The marker text is compared literally by every summary caller, so changing it
                // here means changing those comparisons too.
                return "????";
            }
            if (ConstantListValues.Instance.TDCFFadeTime != null)
            {
                return ConstantListValues.Instance.TDCFFadeTime.Find(x => x.Key == fadetime).Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the CF summary. It starts with an optional mode group (only when TDControlTDMode
        /// exists), followed by mains frequency, enabled events, operative, standby 1 and standby 2
        /// groups. Each row carries current and default raw values plus their display texts. Row
        /// colours come from GetPropertyState; names without a case there, such as TDCFEnabled or
        /// the push flags, come out Black.
        /// </summary>
        public FeatureSummary CFSummary()
        {
            FeatureSummary summary = new FeatureSummary(LanguageHandler.GetValue("IDS_CorridorFunctionality"),
                DisplayInSummary, Programming, IsFeatureDisplayedInUI);
            // Guarantees a list for the Add calls below when the mode block is skipped.
            summary.Groups = summary.Groups ?? new List<FeatureSummaryGroup>();
            if (TDControlTDMode != null)
            {
                FeatureSummaryGroup summaryGroupMode = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_TDCFMode"));
                // Groups is created again inside this block, so the mode group is added first.
                summary.Groups = new List<FeatureSummaryGroup>();
                summary.Groups.Add(summaryGroupMode);
                summaryGroupMode.Properties = new List<FeatureSummaryProperty>();
                // Flags are shown as "No" for 0 and "Yes" for any other value, for both the
                // current and the default value.
                string defaultEnabled = TDCFEnabled.DefaultValue == 0 ? "No" : "Yes";
                string enabled = TDCFEnabled.Value == 0 ? "No" : "Yes";
                summaryGroupMode.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDCFEnabled)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_TDCFEnabled"),
                    TDCFEnabled.Value,
                    TDCFEnabled.DefaultValue,
                    enabled,
                    defaultEnabled));
                // The default pair is decoded into text for the default column. A default pair
                // that matches none of the three combinations, such as (0,1), leaves this null.
                string modevalue = null;
                if (TDControlTDMode != null)
                {
                    if (TDControlTDMode.DefaultValue == 0 && TDControlCFMode.DefaultValue == 0)
                    {
                        modevalue = "DALI";
                    }
                    else if (TDControlTDMode.DefaultValue == 1 && TDControlCFMode.DefaultValue == 0)
                    {
                        modevalue = "TD";
                    }
                    else if (TDControlTDMode.DefaultValue == 1 && TDControlCFMode.DefaultValue == 1)
                    {
                        modevalue = "CF";
                    }

                    // The current pair picks the shown value. Unlike TDSummary, a current pair
                    // outside the three known combinations adds no start-up mode row here at all.
                    // The raw and default columns receive the same strings as the display columns.
                    // GetPropertyState has no case for TDControlCFMode, so the row is Black.
                    if (TDControlTDMode.Value == 0 && TDControlCFMode.Value == 0)
                    {
                        summaryGroupMode.Properties.Add(new FeatureSummaryProperty(PgmName,
                            DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDControlCFMode)),
                            DisplayInSummary, LanguageHandler.GetValue("IDS_StartUpMode"), "DALI", modevalue, "DALI",
                            modevalue));
                    }
                    else if (TDControlTDMode.Value == 1 && TDControlCFMode.Value == 0)
                    {
                        summaryGroupMode.Properties.Add(new FeatureSummaryProperty(PgmName,
                            DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDControlCFMode)),
                            DisplayInSummary, LanguageHandler.GetValue("IDS_StartUpMode"), "TD", modevalue, "TD",
                            modevalue));
                    }
                    else if (TDControlTDMode.Value == 1 && TDControlCFMode.Value == 1)
                    {
                        summaryGroupMode.Properties.Add(new FeatureSummaryProperty(PgmName,
                            DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDControlCFMode)),
                            DisplayInSummary, LanguageHandler.GetValue("IDS_StartUpMode"), "CF", modevalue, "CF",
                            modevalue));
                    }
                }
            }

            FeatureSummaryGroup summaryGroupFrequency = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_MainsFrequency"));
            summary.Groups.Add(summaryGroupFrequency);
            summaryGroupFrequency.Properties = new List<FeatureSummaryProperty>();
            // Frequency texts are the raw number followed by " Hz"; for example, a value of 50
            // gives "50 Hz".
            string defaultFrequency = SelectedFrequency.DefaultValue + " Hz";
            string displayValueFrequency = SelectedFrequency.Value + " Hz";
            summaryGroupFrequency.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => SelectedFrequency)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_Frequency"),
                SelectedFrequency.Value,
                SelectedFrequency.DefaultValue,
                displayValueFrequency,
                defaultFrequency));

            // The enabled-events group lists short, double and long push as Yes/No rows, in that
            // order.
            FeatureSummaryGroup summaryGroupEventEnable = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_EnabledEvents"));
            summary.Groups.Add(summaryGroupEventEnable);
            summaryGroupEventEnable.Properties = new List<FeatureSummaryProperty>();
            string defaultShortpush = TDConfigShortPush.DefaultValue == 0 ? "No" : "Yes";
            string shortpush = TDConfigShortPush.Value == 0 ? "No" : "Yes";
            summaryGroupEventEnable.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDConfigShortPush)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_ShortPush"),
                TDConfigShortPush.Value,
                TDConfigShortPush.DefaultValue,
                shortpush,
                defaultShortpush));

            string defaultDoublepushEnabled = TDConfigDoublePush.DefaultValue == 0 ? "No" : "Yes";
            string doublePushEnabled = TDConfigDoublePush.Value == 0 ? "No" : "Yes";
            summaryGroupEventEnable.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDConfigDoublePush)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_DoublePush"),
                TDConfigDoublePush.Value,
                TDConfigDoublePush.DefaultValue,
                doublePushEnabled,
                defaultDoublepushEnabled));

            string defaultLongPushEnabled = TDConfigLongPush.DefaultValue == 0 ? "No" : "Yes";
            string longPushEnabled = TDConfigLongPush.Value == 0 ? "No" : "Yes";
            summaryGroupEventEnable.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDConfigLongPush)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_LongPush"),
                TDConfigLongPush.Value,
                TDConfigLongPush.DefaultValue,
                longPushEnabled,
                defaultLongPushEnabled));

            FeatureSummaryGroup summaryGroupOperative = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_Operative"));
            summary.Groups.Add(summaryGroupOperative);
            summaryGroupOperative.Properties = new List<FeatureSummaryProperty>();

            // A "????" marker is kept as it is; any other looked-up seconds text is formatted by
            // ConvertSecondsToDisplayToFormat with " mm:ss" appended. The lookup runs twice per
            // value, once for the marker test and once for formatting. Both branches of this
            // comparison build the row the same way.
            if (FadeUpTime.Value == FadeUpTime.DefaultValue)
            {
                string display = CFStandByFadeTime(FadeUpTime.Value) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeUpTime.Value)) +
                      " mm:ss";
                string defaultDisplay = CFStandByFadeTime(FadeUpTime.DefaultValue) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeUpTime.DefaultValue)) +
                      " mm:ss";

                summaryGroupOperative.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => FadeUpTime)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_Operative") + " " + LanguageHandler.GetValue("IDS_PresenceFadeTime"),
                    FadeUpTime.Value,
                    FadeUpTime.DefaultValue,
                    display,
                    defaultDisplay));
            }
            else
            {
                string display = CFStandByFadeTime(FadeUpTime.Value) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeUpTime.Value)) +
                      " mm:ss";
                string defaultDisplay = CFStandByFadeTime(FadeUpTime.DefaultValue) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeUpTime.DefaultValue)) +
                      " mm:ss";
                summaryGroupOperative.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => FadeUpTime)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_Operative") + " " + LanguageHandler.GetValue("IDS_PresenceFadeTime"),
                    FadeUpTime.Value,
                    FadeUpTime.DefaultValue,
                    display,
                    defaultDisplay));
            }
            // The hold-time list depends on the interface: CFHoldTimeValueTwoDaliEd2 with DALI,
            // CFHoldTimeValueTwo otherwise. Each list is built from the frequency as a bare number
            // string (for example "50") and from CFHoldTime0's MinValue and MaxValue, then
            // searched by key. A missing key leaves a null Value, so the text becomes just "
            // (hh:mm:ss)".
            string defaultHoldTime = DeviceInterfaceTypes.Contains(ProgInterfaceType.DALI) ? ConstantListValues.Instance.CFHoldTimeValueTwoDaliEd2(SelectedFrequency.Value.ToString(), CFHoldTime0.MinValue, CFHoldTime0.MaxValue).Find(x => x.Key == CFHoldTime0.DefaultValue).Value + " (hh:mm:ss)" : ConstantListValues.Instance.CFHoldTimeValueTwo(SelectedFrequency.Value.ToString(), this.CFHoldTime0.MinValue, this.CFHoldTime0.MaxValue).Find(x => x.Key == this.CFHoldTime0.DefaultValue).Value + " (hh:mm:ss)";
            string holdtime = DeviceInterfaceTypes.Contains(ProgInterfaceType.DALI) ? ConstantListValues.Instance.CFHoldTimeValueTwoDaliEd2(SelectedFrequency.Value.ToString(), CFHoldTime0.MinValue, CFHoldTime0.MaxValue).Find(x => x.Key == CFHoldTime0.Value).Value + " (hh:mm:ss)" : ConstantListValues.Instance.CFHoldTimeValueTwo(SelectedFrequency.Value.ToString(), this.CFHoldTime0.MinValue, this.CFHoldTime0.MaxValue).Find(x => x.Key == this.CFHoldTime0.Value).Value + " (hh:mm:ss)";
            summaryGroupOperative.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CFHoldTime0)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_Operative") + " " + LanguageHandler.GetValue("IDS_PDHoldTime"),
                CFHoldTime0.Value,
                CFHoldTime0.DefaultValue,
                holdtime,
                defaultHoldTime));

            // DALI levels are shown as their raw integers. The colour comes from the CFLevel0 case
            // of GetPropertyState, so the row can be Red but never Gray.
            summaryGroupOperative.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CFLevel0)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_Operative") + " " + LanguageHandler.GetValue("IDS_DaliLevel"),
                CFLevel0.Value,
                CFLevel0.DefaultValue,
                CFLevel0.Value,
                CFLevel0.DefaultValue));

            // Standby 1 mirrors the operative group, using FadeDownTime for the fade row and
            // CFHoldTime1 and CFLevel1 for the other two rows.
            FeatureSummaryGroup summaryGroupStandBy1 = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_StandBy1"));
            summary.Groups.Add(summaryGroupStandBy1);
            summaryGroupStandBy1.Properties = new List<FeatureSummaryProperty>();
            if (FadeDownTime.Value == FadeDownTime.DefaultValue)
            {
                string display = CFStandByFadeTime(FadeDownTime.Value) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeDownTime.Value)) +
                      " mm:ss";
                string defaultDisplay = CFStandByFadeTime(FadeDownTime.DefaultValue) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeDownTime.DefaultValue)) +
                      " mm:ss";

                summaryGroupStandBy1.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => FadeDownTime)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_StandBy1") + " " + LanguageHandler.GetValue("IDS_StandBy1FadeTime"),
                    FadeDownTime.Value,
                    FadeDownTime.DefaultValue,
                    display,
                    defaultDisplay));
            }
            else
            {
                string display = CFStandByFadeTime(FadeDownTime.Value) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeDownTime.Value)) +
                      " mm:ss";
                string defaultDisplay = CFStandByFadeTime(FadeDownTime.DefaultValue) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeDownTime.DefaultValue)) +
                      " mm:ss";
                summaryGroupStandBy1.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => FadeDownTime)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_StandBy1") + " " + LanguageHandler.GetValue("IDS_StandBy1FadeTime"),
                    FadeDownTime.Value,
                    FadeDownTime.DefaultValue,
                    display,
                    defaultDisplay));
            }

            // The standby 1 hold time uses CFHoldTimeFourAndSix whatever the interface, with
            // CFHoldTime1's own bounds. CFStandBy1 then appends the unit unless the text is "oo".
            summaryGroupStandBy1.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CFHoldTime1)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_StandBy1") + " " + LanguageHandler.GetValue("IDS_StandBy1HoldTime"),
                CFHoldTime1.Value,
                CFHoldTime1.DefaultValue,
                CFStandBy1(ConstantListValues.Instance
                    .CFHoldTimeFourAndSix(SelectedFrequency.Value.ToString(), CFHoldTime1.MinValue, CFHoldTime1.MaxValue)
                    .Find(x => x.Key == this.CFHoldTime1.Value).Value),
                CFStandBy1(ConstantListValues.Instance
                    .CFHoldTimeFourAndSix(SelectedFrequency.Value.ToString(), CFHoldTime1.MinValue, CFHoldTime1.MaxValue)
                    .Find(x => x.Key == this.CFHoldTime1.DefaultValue).Value)));
            // CFLevel1 goes through GetPropertyStatesbasedonValue, so it can be Red but not Gray.
            summaryGroupStandBy1.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CFLevel1)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_StandBy1") + " " + LanguageHandler.GetValue("IDS_DaliLevel"),
                CFLevel1.Value,
                CFLevel1.DefaultValue,
                CFLevel1.Value,
                CFLevel1.DefaultValue));

            FeatureSummaryGroup summaryGroupStandBy2 = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_StandBy2"));
            summary.Groups.Add(summaryGroupStandBy2);
            summaryGroupStandBy2.Properties = new List<FeatureSummaryProperty>();
            // Standby 2 fade texts come from GetStartFadeTime, which follows the same lookup and
            // "????" rule as CFStandByFadeTime.
            string defaultFADTime = GetStartFadeTime(CFFadeTime2.DefaultValue) == "????"
                        ? "????"
                        : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                              GetStartFadeTime(CFFadeTime2.DefaultValue)) +
                          " mm:ss";
            string fadeTime = GetStartFadeTime(CFFadeTime2.Value) == "????"
                ? "????"
                : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(GetStartFadeTime(CFFadeTime2.Value)) +
                  " mm:ss";
            summaryGroupStandBy2.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CFFadeTime2)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_StandBy2") + " " + LanguageHandler.GetValue("IDS_StandBy2FadeTime"),
                CFFadeTime2.Value,
                CFFadeTime2.DefaultValue,
                fadeTime,
                defaultFADTime));

            // CFStandBy2HOldTime keeps "OFF" as it is and otherwise appends "(hh:mm:ss)" with no
            // leading space. A missing key gives a null Value, so the result is just "(hh:mm:ss)".
            string defaultHoldTime2 = CFStandBy2HOldTime(ConstantListValues.Instance
                .CFHoldTimeFourAndSix(SelectedFrequency.Value.ToString(), CFHoldTime2.MinValue, CFHoldTime2.MaxValue)
                .Find(x => x.Key == this.CFHoldTime2.DefaultValue).Value);
            string holdtime2 = CFStandBy2HOldTime(ConstantListValues.Instance
                .CFHoldTimeFourAndSix(SelectedFrequency.Value.ToString(), CFHoldTime2.MinValue, CFHoldTime2.MaxValue)
                .Find(x => x.Key == this.CFHoldTime2.Value).Value);
            summaryGroupStandBy2.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CFHoldTime2)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_StandBy2") + " " + LanguageHandler.GetValue("IDS_StandBy2HoldTime"),
                CFHoldTime2.Value,
                CFHoldTime2.DefaultValue,
                holdtime2,
                defaultHoldTime2));

            // The CFLevel2 case calls the standby 2 helper with isSummary set. When CFHoldTime1 is
            // 255, this summary row is therefore Black rather than Gray.
            summaryGroupStandBy2.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CFLevel2)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_StandBy2") + " " + LanguageHandler.GetValue("IDS_DaliLevel"),
                CFLevel2.Value,
                CFLevel2.DefaultValue,
                CFLevel2.Value,
                CFLevel2.DefaultValue));
            return summary;
        }

        /// <summary>
        /// Same lookup and fallbacks as CFStandByFadeTime, including the "????" marker for a
        /// missing DALI key. The CF summary uses it for CFFadeTime2.
        /// </summary>
        public string GetStartFadeTime(int value)
        {
            if (DeviceInterfaceTypes.Contains(ProgInterfaceType.DALI))
            {
                KeyValuePair<int, string> fadeTime =
                    ConstantListValues.Instance.TDCFFadeTimeDaliEd2.Find(x => x.Key == value);

                if (fadeTime.Value != null)
                {
                    return fadeTime.Value;
                }
                return "????";
            }

            if (ConstantListValues.Instance.TDCFFadeTime != null)
            {
                return ConstantListValues.Instance.TDCFFadeTime.Find(x => x.Key == value).Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Fade-time lookup without the "????" marker: with DALI, a missing key returns null
        /// instead. Only TDSummary calls it, for FadeUpTime when that equals its default, and
        /// passes the result straight to ConvertSecondsToDisplayToFormat.
        /// </summary>
        public string TDOperative(int fadetime)
        {
            if (DeviceInterfaceTypes.Contains(ProgInterfaceType.DALI))
            {
                KeyValuePair<int, string> fadeTime =
                    ConstantListValues.Instance.TDCFFadeTimeDaliEd2.Find(x => x.Key == fadetime);

                return fadeTime.Value;
            }

            if (ConstantListValues.Instance.TDCFFadeTime != null)
            {
                return ConstantListValues.Instance.TDCFFadeTime.Find(x => x.Key == fadetime).Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds the TD summary. Groups follow this order: optional mode, mains frequency, Button
        /// 1 push flags, a Button 2 group for the CCT and multi-instance layouts, other settings,
        /// operative settings, standby, light sensor and presence sensor. Layout-specific rows
        /// (colour and CH2) are added only when TouchDIMFeatureTypeToBeDisplayedInUI matches and
        /// the property exists.
        /// </summary>
        public FeatureSummary TDSummary()
        {
            FeatureSummary summary = new FeatureSummary(LanguageHandler.GetValue("IDS_TouchDIM_TouchDIMSensor"),
                DisplayInSummary, Programming, IsFeatureDisplayedInUI);
            summary.Groups = summary.Groups ?? new List<FeatureSummaryGroup>();


            // As in CFSummary, Groups is replaced here so that the mode group comes first; the
            // default pair is decoded the same way.
            if (TDControlTDMode != null)
            {
                FeatureSummaryGroup summaryGroupMode = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_TDCFMode"));
                summary.Groups = new List<FeatureSummaryGroup>();
                summary.Groups.Add(summaryGroupMode);
                summaryGroupMode.Properties = new List<FeatureSummaryProperty>();
                string defaultEnabled = TDCFEnabled.DefaultValue == 0 ? "No" : "Yes";
                string enabled = TDCFEnabled.Value == 0 ? "No" : "Yes";
                summaryGroupMode.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDCFEnabled)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_TDCFEnabled"),
                    TDCFEnabled.Value,
                    TDCFEnabled.DefaultValue,
                    enabled,
                    defaultEnabled));

                string modevalue = null;
                if (TDControlTDMode != null)
                {
                    if (TDControlTDMode.DefaultValue == 0 && TDControlCFMode.DefaultValue == 0)
                    {
                        modevalue = "DALI";
                    }
                    else if (TDControlTDMode.DefaultValue == 1 && TDControlCFMode.DefaultValue == 0)
                    {
                        modevalue = "TD";
                    }
                    else if (TDControlTDMode.DefaultValue == 1 && TDControlCFMode.DefaultValue == 1)
                    {
                        modevalue = "CF";
                    }

                    if (TDControlTDMode.Value == 0 && TDControlCFMode.Value == 0)
                    {
                        summaryGroupMode.Properties.Add(new FeatureSummaryProperty(PgmName,
                            DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDControlCFMode)),
                            DisplayInSummary, LanguageHandler.GetValue("IDS_StartUpMode"), "DALI", modevalue, "DALI",
                            modevalue));
                    }
                    else if (TDControlTDMode.Value == 1 && TDControlCFMode.Value == 0)
                    {
                        summaryGroupMode.Properties.Add(new FeatureSummaryProperty(PgmName,
                            DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDControlCFMode)),
                            DisplayInSummary, LanguageHandler.GetValue("IDS_StartUpMode"), "TD", modevalue, "TD",
                            modevalue));
                    }
                    else
                    {
                        // Any current pair other than (0,0) and (1,0) is shown as CF here, so this
                        // block adds exactly one start-up mode row.
                        summaryGroupMode.Properties.Add(new FeatureSummaryProperty(PgmName,
                            DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDControlCFMode)),
                            DisplayInSummary, LanguageHandler.GetValue("IDS_StartUpMode"), "CF", modevalue, "CF",
                            modevalue));
                    }
                }
            }

            FeatureSummaryGroup summaryGroupFrequency = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_MainsFrequency"));
            summary.Groups.Add(summaryGroupFrequency);
            summaryGroupFrequency.Properties = new List<FeatureSummaryProperty>();
            string defaultFrequency = SelectedFrequency.DefaultValue + " Hz";
            string displayValueFrequency = SelectedFrequency.Value + " Hz";
            summaryGroupFrequency.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => SelectedFrequency)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_Frequency"),
                SelectedFrequency.Value,
                SelectedFrequency.DefaultValue,
                displayValueFrequency,
                defaultFrequency));

            // The group caption is a fixed English text, not a resource lookup, unlike most other
            // captions.
            FeatureSummaryGroup summaryGroupEvent = new FeatureSummaryGroup("Light Level Control (Button 1)");
            summary.Groups.Add(summaryGroupEvent);
            summaryGroupEvent.Properties = new List<FeatureSummaryProperty>();
            string defaultShortpush = TDConfigShortPush.DefaultValue == 0 ? "No" : "Yes";
            string shortpush = TDConfigShortPush.Value == 0 ? "No" : "Yes";
            summaryGroupEvent.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDConfigShortPush)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_ShortPush"),
                TDConfigShortPush.Value,
                TDConfigShortPush.DefaultValue,
                shortpush,
                defaultShortpush));

            string defaultDoublepushEnabled = TDConfigDoublePush.DefaultValue == 0 ? "No" : "Yes";
            string doublePushEnabled = TDConfigDoublePush.Value == 0 ? "No" : "Yes";
            summaryGroupEvent.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDConfigDoublePush)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_DoublePush"),
                TDConfigDoublePush.Value,
                TDConfigDoublePush.DefaultValue,
                doublePushEnabled,
                defaultDoublepushEnabled));

            string defaultLongPushEnabled = TDConfigLongPush.DefaultValue == 0 ? "No" : "Yes";
            string longPushEnabled = TDConfigLongPush.Value == 0 ? "No" : "Yes";
            summaryGroupEvent.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDConfigLongPush)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_LongPush"),
                TDConfigLongPush.Value,
                TDConfigLongPush.DefaultValue,
                longPushEnabled,
                defaultLongPushEnabled));

            // The Button 2 group is built by GetCCTControlGroupPropertiesToBeDisplayedInSummary.
            // It is labelled for colour in the CCT layout and for light level in the
            // multi-instance layout.
            if (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode || TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode)
            {
                FeatureSummaryGroup summaryCCTControl = GetCCTControlGroupPropertiesToBeDisplayedInSummary();
                summary.Groups.Add(summaryCCTControl);
            }

            FeatureSummaryGroup summaryGroupOtherSettings = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_OtherSettings"));
            summary.Groups.Add(summaryGroupOtherSettings);
            summaryGroupOtherSettings.Properties = new List<FeatureSummaryProperty>();

            // For the mains-on level, "MASK" replaces the number when the property supports Off
            // and holds its Off value. The title gains a CH1 label in the multi-instance layout.
            if (null != TDMainsOnLevel)
            {
                DisplayDALILevelParameterInSummary(TDMainsOnLevel, out var defaultTDDALILevelDisplayString, out var setvalueTDDALILevelDisplayString);

                summaryGroupOtherSettings.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDMainsOnLevel)),
                    DisplayInSummary,
                    GetMainsPowerOnLevelCH1TitleToBedisplayedBasedonSelectedOperatingMode(),
                    TDMainsOnLevel.Value,
                    TDMainsOnLevel.DefaultValue,
                    setvalueTDDALILevelDisplayString,
                    defaultTDDALILevelDisplayString));
            }

            // The mains-on colour row appears only in the single-instance CCT layout and uses the
            // colour text formatting.
            if (null != MainsPowerONColour && TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode)
            {
                DisplayTDColourParameterInSummary(MainsPowerONColour, out var defaultTDColourDisplayString, out var setvalueTDColourDisplayString);

                summaryGroupOtherSettings.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => MainsPowerONColour)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_MainsPowerONColour"),
                    MainsPowerONColour.Value,
                    MainsPowerONColour.DefaultValue,
                    setvalueTDColourDisplayString,
                    defaultTDColourDisplayString));
            }

            // The CH2 mains-on row appears only in the multi-instance layout; its title is fixed
            // text.
            if (null != TDCH2PowerOnLevel && TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode)
            {
                 DisplayDALILevelParameterInSummary(TDCH2PowerOnLevel, out var defaultTDDALILevelDisplayString, out var setvalueTDDALILevelDisplayString);

                summaryGroupOtherSettings.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDCH2PowerOnLevel)),
                    DisplayInSummary,
                    "Mains Power ON Level CH2",
                    TDCH2PowerOnLevel.Value,
                    TDCH2PowerOnLevel.DefaultValue,
                    setvalueTDDALILevelDisplayString,
                    defaultTDDALILevelDisplayString));
            }

            FeatureSummaryGroup summaryGroupOpServeD = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_OperativeSettings"));
            summary.Groups.Add(summaryGroupOpServeD);
            summaryGroupOpServeD.Properties = new List<FeatureSummaryProperty>();

            // When FadeUpTime equals its default, the text comes from TDOperative, which has no
            // "????" marker. Otherwise it comes from CFStandByFadeTime, where "????" is shown
            // unformatted.
            if (FadeUpTime.Value == FadeUpTime.DefaultValue)
            {
                string d = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(TDOperative(FadeUpTime.Value)) +
                           " mm:ss";
                string d1 = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(TDOperative(FadeUpTime.DefaultValue)) +
                            " mm:ss";
                summaryGroupOpServeD.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => FadeUpTime)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_OperativeSettings") + " " +
                    LanguageHandler.GetValue("IDS_PresenceFadeTime"),
                    FadeUpTime.Value,
                    FadeUpTime.DefaultValue,
                    d,
                    d1));
            }
            else
            {
                string display = CFStandByFadeTime(FadeUpTime.Value) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeUpTime.Value)) +
                      " mm:ss";
                string defaultDisplay = CFStandByFadeTime(FadeUpTime.DefaultValue) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeUpTime.DefaultValue)) +
                      " mm:ss";
                summaryGroupOpServeD.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => FadeUpTime)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_OperativeSettings") + " " +
                    LanguageHandler.GetValue("IDS_PresenceFadeTime"),
                    FadeUpTime.Value,
                    FadeUpTime.DefaultValue,
                    display,
                    defaultDisplay));
            }

            if (TDSwitchOnLevel != null)
            {
                DisplayDALILevelParameterInSummary(TDSwitchOnLevel, out var defaultTDDALILevelDisplayString, out var setvalueTDDALILevelDisplayString);
                summaryGroupOpServeD.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDSwitchOnLevel)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_OperativeSettings") + " " + GetOperativeSettingsCH1TitleToBedisplayedBasedonSelectedOperatingMode(),
                    TDSwitchOnLevel.Value,
                    TDSwitchOnLevel.DefaultValue,
                    setvalueTDDALILevelDisplayString,
                    defaultTDDALILevelDisplayString));
            }

            if (TDSwitchOnColour != null && TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode)
            {
                DisplayTDColourParameterInSummary(TDSwitchOnColour, out var defaultTDColourDisplayString, out var setvalueTDColourDisplayString);
                summaryGroupOpServeD.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDSwitchOnColour)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_OperativeSettings") + " " +
                    LanguageHandler.GetValue("IDS_OperativeSettingsColour"),
                    TDSwitchOnColour.Value,
                    TDSwitchOnColour.DefaultValue,
                    setvalueTDColourDisplayString,
                    defaultTDColourDisplayString));
            }

            if (TDCH2SwitchOnLevel != null && TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode)
            {
                DisplayDALILevelParameterInSummary(TDCH2SwitchOnLevel, out var defaultTDDALILevelDisplayString, out var setvalueTDDALILevelDisplayString);

                summaryGroupOpServeD.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDCH2SwitchOnLevel)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_OperativeSettings") + " DALI Level CH2",
                    TDCH2SwitchOnLevel.Value,
                    TDCH2SwitchOnLevel.DefaultValue,
                    setvalueTDDALILevelDisplayString,
                    defaultTDDALILevelDisplayString));
            }

            // PSTimeout and TDStandByTime texts come from TDHoldTimeValues, built from the
            // frequency as a bare number and the property's bounds. A missing key yields just "
            // (hh:mm:ss)".
            summaryGroupOpServeD.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => PSTimeout)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_OperativeSettings") + " " + LanguageHandler.GetValue("IDS_PDHoldTime"),
                PSTimeout.Value,
                PSTimeout.DefaultValue,
                ConstantListValues.Instance.TDHoldTimeValues(SelectedFrequency.Value.ToString(), this.PSTimeout.MinValue,
                                                     this.PSTimeout.MaxValue).Find(x => x.Key == this.PSTimeout.Value)
                                          .Value + " (hh:mm:ss)",
                ConstantListValues.Instance.TDHoldTimeValues(SelectedFrequency.Value.ToString(), this.PSTimeout.MinValue,
                                                     this.PSTimeout.MaxValue).Find(x => x.Key == this.PSTimeout.DefaultValue)
                                          .Value + " (hh:mm:ss)"));
            // The CFFadeTime2 row joins the operative group only for devices without
            // TDControlTDMode. It is labelled with the fixed suffix " Fade Time [3]".
            if (TDControlTDMode == null)
            {
                string display = CFStandByFadeTime(CFFadeTime2.Value) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(CFFadeTime2.Value)) +
                      " mm:ss";
                string defaultDisplay = CFStandByFadeTime(CFFadeTime2.DefaultValue) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(CFFadeTime2.DefaultValue)) +
                      " mm:ss";
                summaryGroupOpServeD.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CFFadeTime2)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_OperativeSettings") + " Fade Time [3]",
                    CFFadeTime2.Value,
                    CFFadeTime2.DefaultValue,
                    display,
                    defaultDisplay));
            }

            // The standby group shows the FadeDownTime fade text, the TDDaliMinLevel level and the
            // TDStandByTime hold text.
            FeatureSummaryGroup summaryGroupStandBy = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_StandBy"));
            summary.Groups.Add(summaryGroupStandBy);
            summaryGroupStandBy.Properties = new List<FeatureSummaryProperty>();
            if (FadeDownTime.Value == FadeDownTime.DefaultValue)
            {
                string display = CFStandByFadeTime(FadeDownTime.Value) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeDownTime.Value)) +
                      " mm:ss";
                string defaultDisplay = CFStandByFadeTime(FadeDownTime.DefaultValue) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeDownTime.DefaultValue)) +
                      " mm:ss";

                summaryGroupStandBy.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => FadeDownTime)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_StandBy") + " " + LanguageHandler.GetValue("IDS_StandByFadeTime"),
                    FadeDownTime.Value,
                    FadeDownTime.DefaultValue,
                    display,
                    defaultDisplay));
            }
            else
            {
                string display = CFStandByFadeTime(FadeDownTime.Value) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeDownTime.Value)) +
                      " mm:ss";
                string defaultDisplay = CFStandByFadeTime(FadeDownTime.DefaultValue) == "????"
                    ? "????"
                    : ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(
                          CFStandByFadeTime(FadeDownTime.DefaultValue)) +
                      " mm:ss";
                summaryGroupStandBy.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => FadeDownTime)),
                    DisplayInSummary,
                    LanguageHandler.GetValue("IDS_StandBy") + " " + LanguageHandler.GetValue("IDS_StandByFadeTime"),
                    FadeDownTime.Value,
                    FadeDownTime.DefaultValue,
                    display,
                    defaultDisplay));
            }
            // The TDDaliMinLevel case of GetPropertyState passes isSummary, so when PSTimeout is
            // 255 this row is Black, not Gray.
            summaryGroupStandBy.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDDaliMinLevel)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_StandBy") + " " + LanguageHandler.GetValue("IDS_DaliLevel"),
                TDDaliMinLevel.Value,
                TDDaliMinLevel.DefaultValue,
                TDDaliMinLevel.Value,
                TDDaliMinLevel.DefaultValue));

            summaryGroupStandBy.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDStandByTime)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_StandBy") + " " + LanguageHandler.GetValue("IDS_StandByHoldTime1"),
                TDStandByTime.Value,
                TDStandByTime.DefaultValue,
                ConstantListValues.Instance.TDHoldTimeValues(SelectedFrequency.Value.ToString(), this.TDStandByTime.MinValue,
                                                     this.TDStandByTime.MaxValue).Find(x => x.Key == this.TDStandByTime.Value)
                                          .Value + " (hh:mm:ss)",
                ConstantListValues.Instance.TDHoldTimeValues(SelectedFrequency.Value.ToString(), this.TDStandByTime.MinValue,
                                                     this.TDStandByTime.MaxValue).Find(x => x.Key == this.TDStandByTime.DefaultValue)
                                          .Value + " (hh:mm:ss)"));

            // The light sensor group has one Yes/No row for TDConfigLSEnabled.
            FeatureSummaryGroup summaryGroupLS = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_LightSensorLS"));
            summary.Groups.Add(summaryGroupLS);
            summaryGroupLS.Properties = new List<FeatureSummaryProperty>();
            string defaultPSTimeoutBLCR = TDConfigLSEnabled.DefaultValue == 0 ? "No" : "Yes";
            string PSTimeoutBLCR = TDConfigLSEnabled.Value == 0 ? "No" : "Yes";
            summaryGroupLS.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDConfigLSEnabled)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_LightSensorLS") + " " + LanguageHandler.GetValue("IDS_Active"),
                TDConfigLSEnabled.Value,
                TDConfigLSEnabled.DefaultValue,
                PSTimeoutBLCR,
                defaultPSTimeoutBLCR));

            // The presence sensor group has Yes/No rows for sensor active, holiday mode and
            // auto-disable, in that order.
            FeatureSummaryGroup summaryGroupPS = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_PresenceSensorPD"));
            summary.Groups.Add(summaryGroupPS);
            summaryGroupPS.Properties = new List<FeatureSummaryProperty>();
            string defaultPSPSEnable = TDConfigPSEnabled.DefaultValue == 0 ? "No" : "Yes";
            string PSPSEnable = TDConfigPSEnabled.Value == 0 ? "No" : "Yes";
            summaryGroupPS.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDConfigPSEnabled)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_PresenceSensorPD") + " " + LanguageHandler.GetValue("IDS_Active"),
                TDConfigPSEnabled.Value,
                TDConfigPSEnabled.DefaultValue,
                PSPSEnable,
                defaultPSPSEnable));

            string defaultPSHMenabled = TDConfigHolidayEnabled.DefaultValue == 0 ? "No" : "Yes";
            string PSHMenabled = TDConfigHolidayEnabled.Value == 0 ? "No" : "Yes";
            summaryGroupPS.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDConfigHolidayEnabled)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_PresenceSensorPD") + " " + LanguageHandler.GetValue("IDS_HolidayModeEnabled"),
                TDConfigHolidayEnabled.Value,
                TDConfigHolidayEnabled.DefaultValue,
                PSHMenabled,
                defaultPSHMenabled));

            string defaultPSAutodisp = TDConfigAutoDisPSEnabled.DefaultValue == 0 ? "No" : "Yes";
            string PSAutodisp = TDConfigAutoDisPSEnabled.Value == 0 ? "No" : "Yes";
            summaryGroupPS.Properties.Add(new FeatureSummaryProperty(PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TDConfigAutoDisPSEnabled)),
                DisplayInSummary,
                LanguageHandler.GetValue("IDS_AutoDisablePresenceSensor") + " " + LanguageHandler.GetValue("IDS_Active"),
                TDConfigAutoDisPSEnabled.Value,
                TDConfigAutoDisPSEnabled.DefaultValue,
                PSAutodisp,
                defaultPSAutodisp));

            return summary;
        }

        /// <summary>
        /// Fills both texts with the number, or with "MASK" when the property supports Off and the
        /// value equals Off. A null property leaves both empty. For example, a value of 120 with a
        /// different Off value gives "120".
        /// </summary>
        private void DisplayDALILevelParameterInSummary(PropertyBase<int> daliLevel, out string defaultTDDALILevelDisplayString, out string setvalueTDDALILevelDisplayString)
        {
            defaultTDDALILevelDisplayString = string.Empty;
            setvalueTDDALILevelDisplayString = string.Empty;
            if (daliLevel != null)
            {
                defaultTDDALILevelDisplayString = daliLevel.IsOffSupported && daliLevel.DefaultValue == daliLevel.Off ? "MASK" : daliLevel.DefaultValue.ToString();
                setvalueTDDALILevelDisplayString = daliLevel.IsOffSupported && daliLevel.Value == daliLevel.Off ? "MASK" : daliLevel.Value.ToString();
            }
        }

        /// <summary>
        /// Same pattern for colour values: "MASK" for the Off value. Otherwise the stored value
        /// goes through ConvertColourTemperatureValues and Convert.ToInt32, followed by a space and
        /// the IDS_OperativeColourUnit resource.
        /// </summary>
        private void DisplayTDColourParameterInSummary(PropertyBase<int> colourParameter, out string defaultTDColourDisplayString, out string setvalueTDColourDisplayString)
        {
            defaultTDColourDisplayString = string.Empty;
            setvalueTDColourDisplayString = string.Empty;
            if (colourParameter != null)
            {
                defaultTDColourDisplayString = colourParameter.IsOffSupported && colourParameter.DefaultValue == colourParameter.Off ? "MASK" : Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(colourParameter.DefaultValue.ToString())) + " " + Resources.Properties.Resources.IDS_OperativeColourUnit;
                setvalueTDColourDisplayString = colourParameter.IsOffSupported && colourParameter.Value == colourParameter.Off ? "MASK" : Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(colourParameter.Value.ToString())) + " " + Resources.Properties.Resources.IDS_OperativeColourUnit;
            }
        }

        /// <summary>
        /// Dispatches on the requested FeatureType, so CF and TD each get their own summary from
        /// this one object. Any other type gets null.
        /// </summary>
        public override FeatureSummary ToSummary(FeatureType featureType)
        {
            switch(featureType)
            {
                case FeatureType.CF:
                    return CFSummary();
                case FeatureType.TD:
                    return TDSummary();
            }
            return null;
        }

	    /// <summary>
	    /// Maps a property, named through a lambda such as () =&gt; CFLevel0, to a colour state.
	    /// Two sets of names are accepted: UI names like "OperativeDaliLevel" and model names like
	    /// "TDSwitchOnLevel". Unmatched names and null properties give Black.
	    /// </summary>
	    public override PropertyStates GetPropertyState<T>(System.Linq.Expressions.Expression<System.Func<T>> action)
	    {
		    string property = string.Empty;
		    // Only a member access yields a name, and it is the last member accessed: () =>
		    // CFLevel0.Value would give "Value" and match nothing. Any other lambda body leaves
		    // the name empty and results in Black.
		    if(action.Body is System.Linq.Expressions.MemberExpression)
			    property = ((System.Linq.Expressions.MemberExpression)action.Body).Member.Name;
		    switch (property)
		    {
				// Standby Dali Level
				case "StandByDaliLevel":
					// The UI name passes isSummary as false, so a PSTimeout of 255 shows Gray
					// here. The "TDDaliMinLevel" model name below gets Black in the same
					// situation.
					if (TDDaliMinLevel != null) return GetStandbyDaliLevelPropertyStatesValue(TDDaliMinLevel.Value, MinWarningStandbyDaliLevel);
				    break;
				
				// Mainson Output Level
				case "SelectedMainsOnDaliLevel":
					if (TDMainsOnLevel != null) return GetPropertyStatesbasedonValue(TDMainsOnLevel.Value, MinWarningMainsOnOutputLevel);
				    break;
                // Both the UI name and the model name of the CH2 mains-on level lead to the same
                // check.
                case "SelectedMainsPowerOnDaliLevelCH2":
                case "TDCH2PowerOnLevel":
                    if (TDCH2PowerOnLevel != null) return GetPropertyStatesbasedonValue(TDCH2PowerOnLevel.Value, MinWarningMainsOnOutputLevelCH2);
                    break;
                case "MainsPowerOnColourValue":
                case "MainsPowerONColour":
                    // Colour values are checked against the FeatureTunableWhite limits instead of
                    // DALI level thresholds.
                    if(MainsPowerONColour != null) return ColourTemperatureValidation(MainsPowerONColour);
					break;

				//OperativeLevel
				case "OperativeDaliLevel":
					if (TDSwitchOnLevel != null) return GetPropertyStatesbasedonValue(TDSwitchOnLevel.Value, MinWarningOperativeDaliLevel);
				    break;
                case "SelectedOperativeDaliLevelCH2":
                case "TDCH2SwitchOnLevel":
                    if (TDCH2SwitchOnLevel != null) return GetPropertyStatesbasedonValue(TDCH2SwitchOnLevel.Value, MinWarningOperativeDaliLevelCH2);
                    break;
                case "OperativeSettingsColourValue":
                case "TDSwitchOnColour":
                    if(TDSwitchOnColour!=null) return ColourTemperatureValidation(TDSwitchOnColour);
					break;

				// normal TDMainsOnLevel
				case "TDMainsOnLevel":
					if (TDMainsOnLevel != null) return GetPropertyStatesbasedonValue(TDMainsOnLevel.Value, MinWarningMainsOnOutputLevel);
				    break;
				// normal TDSwitchOnLevel
				case "TDSwitchOnLevel":
					if (TDSwitchOnLevel != null) return GetPropertyStatesbasedonValue(TDSwitchOnLevel.Value, MinWarningOperativeDaliLevel);
				    break;
				// normal TDDaliMinLevel
				case "TDDaliMinLevel":
					// isSummary is true, so the summary rows for TDDaliMinLevel never show Gray.
					if (TDDaliMinLevel != null) return GetStandbyDaliLevelPropertyStatesValue(TDDaliMinLevel.Value, MinWarningStandbyDaliLevel, true);
				    break;

				// CF Abnormal Properties
				case "CFLevel0":
					if (CFLevel0 != null) return GetPropertyStatesbasedonValue(CFLevel0.Value, MinWarningCFOperativeDaliLevel);
				    break;
				case "CFLevel1":
					if (CFLevel1 != null) return GetPropertyStatesbasedonValue(CFLevel1.Value, MinWarningCFStandby1DaliLevel);
				    break;
				case "CFLevel2":
					// The model name uses isSummary true, while the UI name
					// "SelectedStandBy2DaliLevel" below uses false. Only the UI name can therefore
					// yield Gray when CFHoldTime1 is 255.
					if (CFLevel2 != null) return GetPropertyStatesbasedCFLevel1onValue(CFLevel2.Value, MinWarningCFStandby2DaliLevel, true);
				    break;

				// CF normal Properties
				case "SelectedOperativeDaliLevel":
			        if (CFLevel0 != null)
			            return GetPropertyStatesbasedonValue(CFLevel0.Value, MinWarningCFOperativeDaliLevel);
			        break;
				case "SelectedStandBy1DaliLevel":
					if (CFLevel1 != null) return GetPropertyStatesbasedonValue(CFLevel1.Value, MinWarningCFStandby1DaliLevel);
				    break;
				case "SelectedStandBy2DaliLevel":
					if (CFLevel2 != null) return GetPropertyStatesbasedCFLevel1onValue(CFLevel2.Value, MinWarningCFStandby2DaliLevel);
				    break;
		    }
		    return PropertyStates.Black;
	    }

	    /// <summary>
	    /// Extracts the member name the same way as GetPropertyState and casts the result of the
	    /// string overload. Names without a case return standByGrpBox.
	    /// </summary>
	    public override CustomGroupBoxDM GetGroupState<T>(System.Linq.Expressions.Expression<System.Func<T>> action)
	    {
		    string property = string.Empty;
		    if(action.Body is System.Linq.Expressions.MemberExpression)
			    property = ((System.Linq.Expressions.MemberExpression)action.Body).Member.Name;
		    return (CustomGroupBoxDM) GetGroupState(property);
	    }

	    /// <summary>
	    /// Maps a group key name to its validator and returns that validator's box. Each validator
	    /// receives its field by ref and returns the same instance, so object identity is stable
	    /// across calls. When the key property is null, most cases return standByGrpBox unchanged
	    /// instead of evaluating anything; the mains frequency case returns its own box unchanged.
	    /// </summary>
	    public object GetGroupState(string property)
	    {
		    switch (property)
		    {
				// Standby Dali Level
				case "StandByDaliLevel":
					// StandByDaliGroupValidation reads TDDaliMinLevel without checking it, so this
					// guard has to come first.
					if (TDDaliMinLevel != null) return StandByDaliGroupValidation(ref standByGrpBox);
				    return standByGrpBox;

				case "ShortPushEnabled":
					return EnabledEventsValidation(ref enabledEventGrpBox);
				    
				// TDMainsOnLevel
				case "SelectedMainsOnDaliLevel":
                case "MainsPowerOnColourValue":
                case "SelectedMainsPowerOnDaliLevelCH2":
                    // One combined check covers level, colour and CH2. The entry condition tests
                    // only TDMainsOnLevel, even for the colour and CH2 names.
                    if (TDMainsOnLevel != null) return MainsOnOutputGroupLevel(ref customGrpBoxMainsOnOutput);

                    return standByGrpBox;


                // Operative Level
                case "OperativeDaliLevel":
                case "OperativeSettingsColourValue":
                case "SelectedOperativeDaliLevelCH2":
                    // As above, TDSwitchOnLevel alone gates the combined operative check for all
                    // three names.
                    if (TDSwitchOnLevel != null) return OperativeGroupStatus(ref customGrpBoxOperative);
				    
				    return standByGrpBox;

				// CF Normal properties
				case "SelectedOperativeDaliLevel":
					// The CF validators get the current level as a separate argument and compare
					// it with the property's own bounds.
					if (CFLevel0 != null) return CFOperativeGroupValidation(CFLevel0.Value, ref customGrpBoxCFoperative);

				    return standByGrpBox;
				case "SelectedStandBy1DaliLevel":
					if (CFLevel1 != null) return StandByDali1GroupValidation(CFLevel1.Value, ref customGrpBoxCFStandBy1);

				    return standByGrpBox;

				case "SelectedStandBy2DaliLevel":
					if (CFLevel2 != null) return StandByDali2GroupValidation(CFLevel2.Value, ref customGrpBoxCFStandBy2);

				    return standByGrpBox;

				// TD Mains Frequency
				case "SelectedFrequency":
					if (SelectedFrequency != null) return MainsFrequencyGroupValidation(ref customGrpMainsFrequency);
				    // Unlike the other cases, a null SelectedFrequency returns the mains frequency
				    // box itself, unchanged.
				    return customGrpMainsFrequency;
                
				// Light Sensor - LS
				case "LightThreshold":
					// SensorsGroupValidation checks its own properties for null, so no guard is
					// needed here.
					return SensorsGroupValidation(ref customGrpSensors);
			case "LongPushEnabled":
                // The CF enabled-events group looks only at the three push flags.
                return CFEnabledEventsGroupValidation(ref customGrpCFEnabledEvents);

				case "CCTControlShortPushEnabled":
					// The CCT group check builds a new box on every call instead of reusing a
					// field.
					return CCTControlGroupValidation();
			}
		    // Unknown names fall back to the standby box in its current state.
		    return standByGrpBox;
	    }

	    /// <summary>
	    /// Reports Error when, in the CCT or multi-instance layout, any of the three Button 2 flags
	    /// lies outside its MinValue..MaxValue. Other layouts get no alert. Null flags count as
	    /// valid.
	    /// </summary>
	    private CustomGroupBoxDM CCTControlGroupValidation()
	    {
		    var customgrpsensors = new CustomGroupBoxDM();
		    customgrpsensors.AlertStatus = AlertStatus.None;
		    customgrpsensors.Tooltip = string.Empty;
		    if (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode || TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode)
		    {
			    if (IsValueOutofRange(CCTControlShortPush) || IsValueOutofRange(CCTControlLongPush) || IsValueOutofRange(CCTControlDoublePush))
			    {
				    customgrpsensors.AlertStatus = AlertStatus.Error;
				    customgrpsensors.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
			    }
		    }

		    return customgrpsensors;
	    }

	    /// <summary>
	    /// Bounds are inclusive: with MinValue 0 and MaxValue 1, the values 0 and 1 pass and 2
	    /// fails. A null property is treated as in range.
	    /// </summary>
	    private bool IsValueOutofRange(PropertyBase<int> property)
	    {
		    if (property != null)
		    {
			    if (property.Value < property.MinValue || property.Value > property.MaxValue)
			    {
				    return true;
			    }
		    }

		    return false;
	    }

	    /// <summary>
	    /// Lazy: each name is evaluated only when the caller reaches that element. Names that share
	    /// a field, such as the three mains-on names, yield the same object, which carries the last
	    /// evaluation.
	    /// </summary>
	    public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
	    {
		    foreach (string s in propertyList)
		    {
			    yield return (CustomGroupBoxDM) GetGroupState(s);
		    }
	    }

	    /// <summary>
	    /// Adds the hold-time unit unless the text is "oo", which stays bare. A null text becomes "
	    /// (hh:mm:ss)".
	    /// </summary>
	    private string CFStandBy1(string value)
	    {
		    if (value == "oo")
		    {
			    return value;
		    }
		    return value + " " + "(hh:mm:ss)";
	    }

        /// <summary>
        /// Keeps "OFF" bare; other texts get "(hh:mm:ss)" appended with no space, so "00:10:00"
        /// becomes "00:10:00(hh:mm:ss)".
        /// </summary>
        private string CFStandBy2HOldTime(string holdtimevalue)
        {
            if (holdtimevalue == "OFF")
            {
                return holdtimevalue;
            }
            return holdtimevalue + "(hh:mm:ss)";
        }

	    /// <summary>
	    /// Red when the level is below the warning threshold or above RatedDimmingRange.MaxValue,
	    /// except for 0, 254 and 255, which stay Black. Without a rated range, everything is Black.
	    /// Example with threshold 100 and a rated maximum of 250: 90 gives Red, 0 gives Black, 252
	    /// gives Red and 254 gives Black.
	    /// </summary>
	    private PropertyStates GetPropertyStatesbasedonValue(int updatedUIValue, double minwarningvalue)
	    {
		    if (RatedDimmingRange != null)
		    {
			    if (updatedUIValue < minwarningvalue || updatedUIValue > RatedDimmingRange.MaxValue)
			    {
				    if (updatedUIValue == 255 || updatedUIValue == 254 || updatedUIValue == 0)
				    {
					    return PropertyStates.Black;
				    }
				    return PropertyStates.Red;
			    }
			    return PropertyStates.Black;
		    }
		    return PropertyStates.Black;
	    }

		/// <summary>
		/// Same range rule, but PSTimeout is checked first. A PSTimeout of 255 overrides the level
		/// check and gives Gray for the editor, or Black when isSummary is set. Like the range
		/// rule, this applies only when RatedDimmingRange is set.
		/// </summary>
		private PropertyStates GetStandbyDaliLevelPropertyStatesValue(int updatedUIValue, double minwarningvalue, bool isSummary = false)
		{
			if (RatedDimmingRange != null)
			{
                if (PSTimeout != null && PSTimeout.Value == 255) // check for Lets Dim OFF
                {
                    if (isSummary)
                    {
                        return PropertyStates.Black;
                    }
                    return PropertyStates.Gray;
                }
                if (updatedUIValue < minwarningvalue || updatedUIValue > RatedDimmingRange.MaxValue)
				{
					if (updatedUIValue == 255 || updatedUIValue == 254 || updatedUIValue == 0)
					{
						return PropertyStates.Black;
					}
					return PropertyStates.Red;
				}
				return PropertyStates.Black;
			}
			return PropertyStates.Black;
		}

		/// <summary>
		/// Standby 2 variant of the same rule. Here the Gray/Black override is triggered by
		/// CFHoldTime1 being 255, and otherwise the same range rule and exempt values apply.
		/// </summary>
		private PropertyStates GetPropertyStatesbasedCFLevel1onValue(int updatedUIValue, double minwarningvalue, bool isSummary = false)
		{
			if (RatedDimmingRange != null)
			{
                if (CFHoldTime1.Value == 255) // check for Lets Dim OFF
                {
                    if (isSummary)
                    {
                        return PropertyStates.Black;
                    }
                    return PropertyStates.Gray;
                }
                if (updatedUIValue < minwarningvalue || updatedUIValue > RatedDimmingRange.MaxValue)
				{
					if (updatedUIValue == 255 || updatedUIValue == 254 || updatedUIValue == 0)
					{
						return PropertyStates.Black;
					}
					return PropertyStates.Red;
				}
				return PropertyStates.Black;
			}
			return PropertyStates.Black;
		}

        /// <summary>
        /// Black when the value fits inside both the configured and the physical limits, that is,
        /// between the larger of the two coolest values and the smaller of the two warmest values.
        /// It is also Black when the value equals Off on a property that supports Off; otherwise
        /// Red. For example, Coolest 150, PhysicalCoolest 120, Warmest 370 and PhysicalWarmest 400
        /// accept 150 to 370, so 380 is Red. A missing limit gives Black.
        /// </summary>
        private PropertyStates ColourTemperatureValidation(PropertyBase<int> ctvalue)
        {
            if (this.FeatureTunableWhite != null && ctvalue != null && this.FeatureTunableWhite.ColourTemperatureWarmest != null && this.FeatureTunableWhite.ColourTemperatureCoolest != null && this.FeatureTunableWhite.ColourTemperaturePhysicalWarmest != null && this.FeatureTunableWhite.ColourTemperaturePhysicalCoolest != null)
            {
                if (ctvalue.Value <= this.FeatureTunableWhite.ColourTemperatureWarmest.Value && ctvalue.Value >= this.FeatureTunableWhite.ColourTemperatureCoolest.Value && ctvalue.Value <= this.FeatureTunableWhite.ColourTemperaturePhysicalWarmest.Value && ctvalue.Value >= this.FeatureTunableWhite.ColourTemperaturePhysicalCoolest.Value)
                {
                    return PropertyStates.Black;
                }
                else
                {
                    if(ctvalue.IsOffSupported && ctvalue.Value == ctvalue.Off)
                    {
                        return PropertyStates.Black;
                    }
                    return PropertyStates.Red;
                }
            }
            return PropertyStates.Black;
        }

        /// <summary>
        /// Checks run in priority order and the first match wins. A level outside its own
        /// MinValue..MaxValue is an Error naming the value. An invalid FadeDownTime or
        /// TDStandByTime list entry is an Error. A level under FeatureDaliSettings.PhysicalMinLevel
        /// is a Warning; otherwise there is no alert. The list check writes into
        /// customGrpTDDropDown, not this box.
        /// </summary>
        private CustomGroupBoxDM StandByDaliGroupValidation(ref CustomGroupBoxDM customGrpBox)
		{
			if (IsFeatureDisplayedInUI)
			{
				if (TDDaliMinLevel.Value < TDDaliMinLevel.MinValue || TDDaliMinLevel.Value > TDDaliMinLevel.MaxValue)
				{
					customGrpBox.AlertStatus = AlertStatus.Error;
					customGrpBox.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, TDDaliMinLevel.Value);
				}
				else if (FadeDownTime != null && TDStandByTime != null && TDDropDownValidation(FadeDownTime.Value, FadeDownTime.MinValue, FadeDownTime.MaxValue, TDStandByTime.Value, ref customGrpTDDropDown).AlertStatus == AlertStatus.Error)
				{
					customGrpBox.AlertStatus = AlertStatus.Error;
					customGrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
				}
				else if (TDDaliMinLevel.Value < FeatureDaliSettings.PhysicalMinLevel)
				{
					customGrpBox.AlertStatus = AlertStatus.Warning;
					customGrpBox.Tooltip = string.Format(Resources.Properties.Resources.IDS_OutOfRange, FeatureDaliSettings.PhysicalMinLevel);
				}
				else
				{
					customGrpBox.AlertStatus = AlertStatus.None;
					customGrpBox.Tooltip = string.Empty;
				}
				return customGrpBox;
			}
			else
			{
				customGrpBox.AlertStatus = AlertStatus.None;
				customGrpBox.Tooltip = string.Empty;
			}
			return customGrpBox;
		}

		/// <summary>
		/// Warns when all five TD events and sensors are off (every flag is 0). If any of the five
		/// is null, the box is returned without being updated.
		/// </summary>
		private CustomGroupBoxDM EnabledEventsValidation(ref CustomGroupBoxDM customGrpBox1)
		{
			if (IsFeatureDisplayedInUI)
			{
				if (TDConfigShortPush != null && TDConfigLongPush != null && TDConfigDoublePush != null && TDConfigLSEnabled != null && TDConfigPSEnabled != null)
				{
					if (TDConfigShortPush.Value == 0 && TDConfigLongPush.Value == 0 && TDConfigDoublePush.Value == 0 && TDConfigLSEnabled.Value == 0 && TDConfigPSEnabled.Value == 0)
					{
						customGrpBox1.AlertStatus = AlertStatus.Warning;
						customGrpBox1.Tooltip = Resources.Properties.Resources.IDS_TouchDIMControlDisabled;
					}
					else
					{
						customGrpBox1.AlertStatus = AlertStatus.None;
						customGrpBox1.Tooltip = string.Empty;
					}
				}
				return customGrpBox1;
			}
			else
			{
				customGrpBox1.AlertStatus = AlertStatus.None;
				customGrpBox1.Tooltip = string.Empty;
			}
			return customGrpBox1;
		}

        /// <summary>
        /// CF variant: a warning when short, long and double push are all 0. The sensor flags are
        /// not considered.
        /// </summary>
        private CustomGroupBoxDM CFEnabledEventsGroupValidation(ref CustomGroupBoxDM customGrpCFEnabledEvents)
        {
            if (IsFeatureDisplayedInUI)
            {
                if (TDConfigShortPush != null && TDConfigLongPush != null && TDConfigDoublePush != null)
                {
                    if (TDConfigShortPush.Value == 0 && TDConfigLongPush.Value == 0 && TDConfigDoublePush.Value == 0)
                    {
                        customGrpCFEnabledEvents.AlertStatus = AlertStatus.Warning;
                        customGrpCFEnabledEvents.Tooltip = Resources.Properties.Resources.IDS_CorridorControlDisabled;
                    }
                    else
                    {
                        customGrpCFEnabledEvents.AlertStatus = AlertStatus.None;
                        customGrpCFEnabledEvents.Tooltip = string.Empty;
                    }
                }
                return customGrpCFEnabledEvents;
            }
            else
            {
                customGrpCFEnabledEvents.AlertStatus = AlertStatus.None;
                customGrpCFEnabledEvents.Tooltip = string.Empty;
            }
            return customGrpCFEnabledEvents;
        }

		/// <summary>
		/// Validates the light-sensor group only when LightThreshold and TimeConstant exist and
		/// TDConfigLSEnabled is 1. LightThreshold is checked only if TDConfigAutoDisPSEnabled is
		/// also 1 and TimeConstant passed. Any failure is an Error with IDS_InvalidValueFromFile,
		/// and every other path clears the alert.
		/// </summary>
		private CustomGroupBoxDM SensorsGroupValidation(ref CustomGroupBoxDM customGrpSensors)
		{
			if (IsFeatureDisplayedInUI)
			{
				if (LightThreshold != null && TimeConstant != null)
				{
					if (TDConfigLSEnabled != null && TDConfigLSEnabled.Value == 1)
					{
						// Bounds are scaled by Multiplier: with MinValue 1, MaxValue 60 and
						// Multiplier 10, TimeConstant must lie in 10..600.
						if (TimeConstant.Value < (TimeConstant.MinValue * TimeConstant.Multiplier) || TimeConstant.Value > (TimeConstant.MaxValue * TimeConstant.Multiplier))
						{
							customGrpSensors.AlertStatus = AlertStatus.Error;
							customGrpSensors.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
						}
						else if (TDConfigAutoDisPSEnabled != null && TDConfigAutoDisPSEnabled.Value == 1)
						{
							if (LightThreshold.Value < (LightThreshold.MinValue * LightThreshold.Multiplier) || LightThreshold.Value > (LightThreshold.MaxValue * LightThreshold.Multiplier))
							{
								customGrpSensors.AlertStatus = AlertStatus.Error;
								customGrpSensors.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
							}
							else
							{
								customGrpSensors.AlertStatus = AlertStatus.None;
								customGrpSensors.Tooltip = string.Empty;
							}
						}
						else
						{
							customGrpSensors.AlertStatus = AlertStatus.None;
							customGrpSensors.Tooltip = string.Empty;
						}
					}
					else
					{
						customGrpSensors.AlertStatus = AlertStatus.None;
						customGrpSensors.Tooltip = string.Empty;
					}
				}
				else
				{
					customGrpSensors.AlertStatus = AlertStatus.None;
					customGrpSensors.Tooltip = string.Empty;
				}
				return customGrpSensors;
			}
			else
			{
				customGrpSensors.AlertStatus = AlertStatus.None;
				customGrpSensors.Tooltip = string.Empty;
			}
			return customGrpSensors;
		}

		/// <summary>
		/// The first match wins. Error when the level fails IsValueNotInRange, or the colour does
		/// in the CCT layout, or the CH2 level does in the multi-instance layout. Warning when a
		/// non-zero level is under PhysicalMinLevel. Warning when a level falls outside
		/// FeatureDaliSettings MinLevel..MaxLevel, with both limits in the tooltip. Then, in the
		/// CCT layout, Warning when the colour leaves the physical colour range. Otherwise no
		/// alert.
		/// </summary>
		private CustomGroupBoxDM MainsOnOutputGroupLevel(ref CustomGroupBoxDM customGrpBoxMainsOnOutput)
		{
			if (IsFeatureDisplayedInUI)
			{
				if (IsValueNotInRange(TDMainsOnLevel)
					|| (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode
					&& IsValueNotInRange(MainsPowerONColour)) || (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode
					&& IsValueNotInRange(TDCH2PowerOnLevel)))
				{
					customGrpBoxMainsOnOutput.AlertStatus = AlertStatus.Error;
					customGrpBoxMainsOnOutput.Tooltip = Resources.Properties.Resources.IDS_ValueOutOfRange;
				}
				else if (TDMainsOnLevel != null && TDMainsOnLevel.Value != 0 && IsValueLessThanPhysicalMinLevel(TDMainsOnLevel)
					|| (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode
					&& TDCH2PowerOnLevel != null && TDCH2PowerOnLevel.Value != 0 && IsValueLessThanPhysicalMinLevel(TDCH2PowerOnLevel)))
				{
					// Reached when the CH1 level is non-zero and below PhysicalMinLevel, or when
					// the multi-instance CH2 level is. && binds tighter than ||, so the layout
					// test applies only to the CH2 part.
					customGrpBoxMainsOnOutput.AlertStatus = AlertStatus.Warning;
					customGrpBoxMainsOnOutput.Tooltip = string.Format(Resources.Properties.Resources.IDS_OutOfRange, FeatureDaliSettings.PhysicalMinLevel);
				}
				else if (IsValueNotInRangeOfDaliSettingsMinAndMaxLevel(TDMainsOnLevel)
					|| (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode
					&& IsValueNotInRangeOfDaliSettingsMinAndMaxLevel(TDCH2PowerOnLevel)))
				{
					customGrpBoxMainsOnOutput.AlertStatus = AlertStatus.Warning;
					customGrpBoxMainsOnOutput.Tooltip = string.Format(Resources.Properties.Resources.IDS_PowerON + " : " + Resources.Properties.Resources.IDS_ValueOutsideDaliRange, this.FeatureDaliSettings.MinLevel.Value, this.FeatureDaliSettings.MaxLevel.Value);
				}
				else
				{
                    // The colour physical-range check runs only if the colour supports Off and
                    // holds a value other than Off; a colour without Off support skips it.
                    if (MainsPowerONColour != null && MainsPowerONColour.IsOffSupported && MainsPowerONColour.Value != MainsPowerONColour.Off && TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode)
                    {
                        if (MainsPowerONColour.Value > this.FeatureTunableWhite.ColourTemperaturePhysicalWarmest.Value || MainsPowerONColour.Value < this.FeatureTunableWhite.ColourTemperaturePhysicalCoolest.Value)
                        {
                            customGrpBoxMainsOnOutput.AlertStatus = AlertStatus.Warning;
                            customGrpBoxMainsOnOutput.Tooltip = Resources.Properties.Resources.IDS_OperativeSettingsColorOutOfPhysicalRange;
                        }
                        else
                        {
                            customGrpBoxMainsOnOutput.AlertStatus = AlertStatus.None;
                            customGrpBoxMainsOnOutput.Tooltip = string.Empty;
                        }
                    }
                    else
                    {
                        customGrpBoxMainsOnOutput.AlertStatus = AlertStatus.None;
                        customGrpBoxMainsOnOutput.Tooltip = string.Empty;
                    }
				}
				return customGrpBoxMainsOnOutput;
			}
			else
			{
				customGrpBoxMainsOnOutput.AlertStatus = AlertStatus.None;
				customGrpBoxMainsOnOutput.Tooltip = string.Empty;
			}
			return customGrpBoxMainsOnOutput;
		}

		/// <summary>
		/// True when the value is under FeatureDaliSettings.PhysicalMinLevel; the Off value is
		/// exempt for properties that support Off. A null property or missing DALI settings give
		/// false. Callers that also exempt 0 check for it themselves.
		/// </summary>
		private bool IsValueLessThanPhysicalMinLevel(PropertyBase<int> propertyToBeValidated)
		{
			if (propertyToBeValidated != null)
			{
				if ((propertyToBeValidated.IsOffSupported && propertyToBeValidated.Value != propertyToBeValidated.Off && this.FeatureDaliSettings != null && propertyToBeValidated.Value < this.FeatureDaliSettings.PhysicalMinLevel) ||
					(!propertyToBeValidated.IsOffSupported && this.FeatureDaliSettings != null && propertyToBeValidated.Value < this.FeatureDaliSettings.PhysicalMinLevel))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Exempts 0 and, for properties supporting Off, the Off value, then defers to
		/// IsValueNotInRangeWithDaliSettingsProperties. Example with MinLevel 50 and MaxLevel 200:
		/// 30 and 210 give true, while 0 and 120 give false.
		/// </summary>
		private bool IsValueNotInRangeOfDaliSettingsMinAndMaxLevel(PropertyBase<int> propertyToBeValidated)
		{
			if (propertyToBeValidated != null && propertyToBeValidated.Value != 0)
			{
				if (propertyToBeValidated.IsOffSupported && propertyToBeValidated.Value != propertyToBeValidated.Off && this.IsValueNotInRangeWithDaliSettingsProperties(propertyToBeValidated) ||
					(!propertyToBeValidated.IsOffSupported && this.IsValueNotInRangeWithDaliSettingsProperties(propertyToBeValidated)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each DALI bound applies only when it is set, so MinLevel alone still flags low values.
		/// Missing settings give false.
		/// </summary>
		private bool IsValueNotInRangeWithDaliSettingsProperties(PropertyBase<int> propertyToBeValidated)
		{
			if (this.FeatureDaliSettings != null)
			{
				if ((this.FeatureDaliSettings.MinLevel != null && propertyToBeValidated.Value < this.FeatureDaliSettings.MinLevel.Value) || (this.FeatureDaliSettings.MaxLevel != null && propertyToBeValidated.Value > this.FeatureDaliSettings.MaxLevel.Value))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true only when the value lies outside MinValue..MaxValue, the property supports
		/// Off and the value is not Off. A null property gives false.
		/// </summary>
		private bool IsValueNotInRange(PropertyBase<int> parameterToBeValidated)
		{
			if (parameterToBeValidated != null)
			{
				if (parameterToBeValidated.Value < parameterToBeValidated.MinValue || parameterToBeValidated.Value > parameterToBeValidated.MaxValue)
				{
					if (parameterToBeValidated.IsOffSupported && parameterToBeValidated.Value != parameterToBeValidated.Off)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The first match wins. Error for a level, colour (CCT layout only) or CH2 value
		/// (multi-instance only) that fails IsValueNotInRange. Error when FadeUpTime or PSTimeout
		/// has no list entry, checked against the DALI Ed2 fade list too. Error when CFFadeTime2
		/// paired with PSTimeout has no entry, tried only if the DALI settings carry an extended
		/// fade time base and multiplier. Then the physical-minimum and DALI-range warnings, then
		/// the colour physical-range warning.
		/// </summary>
		private CustomGroupBoxDM OperativeGroupStatus(ref CustomGroupBoxDM customGrpBoxOperative)
		{
			if (IsFeatureDisplayedInUI)
			{
				if (IsValueNotInRange(TDSwitchOnLevel)
					|| (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode
					&& IsValueNotInRange(TDSwitchOnColour)) || (TouchDIMFeatureTypeToBeDisplayedInUI==TouchDIMType.MultipleInstanceWithoutCCTMode
					&& IsValueNotInRange(TDCH2SwitchOnLevel)))
				{
					customGrpBoxOperative.AlertStatus = AlertStatus.Error;
					customGrpBoxOperative.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
				}
				else if (FadeUpTime != null && PSTimeout != null && TDDropDownValidation(FadeUpTime.Value, FadeUpTime.MinValue, FadeUpTime.MaxValue, PSTimeout.Value, ref customGrpTDDropDown, true).AlertStatus == AlertStatus.Error)
				{
					customGrpBoxOperative.AlertStatus = AlertStatus.Error;
					customGrpBoxOperative.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
				}
				else if (FeatureDaliSettings != null && FeatureDaliSettings.ExtendedFadeTimeBase != null && FeatureDaliSettings.ExtendedFadeTimeMultiplier != null && CFFadeTime2 != null && TDDropDownValidation(CFFadeTime2.Value, CFFadeTime2.MinValue, CFFadeTime2.MaxValue, PSTimeout.Value, ref customGrpCFDropDown, false).AlertStatus == AlertStatus.Error)
				{
					customGrpBoxOperative.AlertStatus = AlertStatus.Error;
					customGrpBoxOperative.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
				}
				else if (IsValueLessThanPhysicalMinLevel(TDSwitchOnLevel)
					|| (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode
					&& IsValueLessThanPhysicalMinLevel(TDCH2SwitchOnLevel)))
				{
					customGrpBoxOperative.AlertStatus = AlertStatus.Warning;
					customGrpBoxOperative.Tooltip = string.Format(Resources.Properties.Resources.IDS_OutOfRange, FeatureDaliSettings.PhysicalMinLevel);
				}
				else if (IsValueNotInRangeOfDaliSettingsMinAndMaxLevel(TDSwitchOnLevel)
					|| (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode
					&& IsValueNotInRangeOfDaliSettingsMinAndMaxLevel(TDCH2SwitchOnLevel)))
				{
					customGrpBoxOperative.AlertStatus = AlertStatus.Warning;
					customGrpBoxOperative.Tooltip = string.Format(Resources.Properties.Resources.IDS_DaliLevel + " : " + Resources.Properties.Resources.IDS_ValueOutsideDaliRange, this.FeatureDaliSettings.MinLevel.Value, this.FeatureDaliSettings.MaxLevel.Value);
				}
				else
				{
					if (TDSwitchOnColour != null && TDSwitchOnColour.IsOffSupported && TDSwitchOnColour.Value != TDSwitchOnColour.Off && TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode)
					{
						if (TDSwitchOnColour.Value > this.FeatureTunableWhite.ColourTemperaturePhysicalWarmest.Value || TDSwitchOnColour.Value < this.FeatureTunableWhite.ColourTemperaturePhysicalCoolest.Value)
						{
							customGrpBoxOperative.AlertStatus = AlertStatus.Warning;
							customGrpBoxOperative.Tooltip = Resources.Properties.Resources.IDS_OperativeSettingsColorOutOfPhysicalRange;
						}
						else
						{
							customGrpBoxOperative.AlertStatus = AlertStatus.None;
							customGrpBoxOperative.Tooltip = string.Empty;
						}
					}
					else
					{
						customGrpBoxOperative.AlertStatus = AlertStatus.None;
						customGrpBoxOperative.Tooltip = string.Empty;
					}
				}
				return customGrpBoxOperative;
			}
			else
			{
				customGrpBoxOperative.AlertStatus = AlertStatus.None;
				customGrpBoxOperative.Tooltip = string.Empty;
			}
			return customGrpBoxOperative;
		}

		/// <summary>
		/// CF operative check, where the first match wins. FadeUpTime and CFHoldTime0 must be list
		/// entries (Error). The level must lie within CFLevel0's bounds (Error). A level under
		/// PhysicalMinLevel is a Warning; unlike the two standby checks, 0 is not exempt here.
		/// </summary>
		private CustomGroupBoxDM CFOperativeGroupValidation(int updatedUIValue, ref CustomGroupBoxDM customgrpCFOperative)
		{
			if (IsFeatureDisplayedInUI)
			{
				if (CFDropDownValidation(FadeUpTime.Value, FadeUpTime.MinValue, FadeUpTime.MaxValue, CFHoldTime0, ref customGrpCFDropDown, true).AlertStatus == AlertStatus.Error)
				{
					customgrpCFOperative.AlertStatus = AlertStatus.Error;
					customgrpCFOperative.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
				}
				else if (updatedUIValue < CFLevel0.MinValue || updatedUIValue > CFLevel0.MaxValue)
				{
					customgrpCFOperative.AlertStatus = AlertStatus.Error;
					customgrpCFOperative.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, updatedUIValue);
				}
				else if (FeatureDaliSettings != null && updatedUIValue < FeatureDaliSettings.PhysicalMinLevel)
				{
					customgrpCFOperative.AlertStatus = AlertStatus.Warning;
					customgrpCFOperative.Tooltip = string.Format(Resources.Properties.Resources.IDS_OutOfRange, FeatureDaliSettings.PhysicalMinLevel);
				}
				else
				{
					customgrpCFOperative.AlertStatus = AlertStatus.None;
					customgrpCFOperative.Tooltip = string.Empty;
				}
				return customgrpCFOperative;
			}
			else
			{
				customgrpCFOperative.AlertStatus = AlertStatus.None;
				customgrpCFOperative.Tooltip = string.Empty;
			}
			return customgrpCFOperative;
		}

		/// <summary>
		/// Standby 1 check: FadeDownTime and CFHoldTime1 are validated against the FourAndSix hold
		/// list before the level bounds. A level of 0 is exempt from the physical-minimum warning.
		/// </summary>
		private CustomGroupBoxDM StandByDali1GroupValidation(int updatedUIValue, ref CustomGroupBoxDM customGrpBoxCFStandBy1)
		{
			if (IsFeatureDisplayedInUI)
			{
				if (CFDropDownValidation(FadeDownTime.Value, FadeDownTime.MinValue, FadeDownTime.MaxValue, CFHoldTime1, ref customGrpCFDropDown).AlertStatus == AlertStatus.Error)
				{
					customGrpBoxCFStandBy1.AlertStatus = AlertStatus.Error;
					customGrpBoxCFStandBy1.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
				}
				else if (updatedUIValue < CFLevel1.MinValue || updatedUIValue > CFLevel1.MaxValue)
				{
					customGrpBoxCFStandBy1.AlertStatus = AlertStatus.Error;
					customGrpBoxCFStandBy1.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, updatedUIValue);
				}
				else if (updatedUIValue != 0 && FeatureDaliSettings != null && updatedUIValue < FeatureDaliSettings.PhysicalMinLevel)
				{
					customGrpBoxCFStandBy1.AlertStatus = AlertStatus.Warning;
					customGrpBoxCFStandBy1.Tooltip = string.Format(Resources.Properties.Resources.IDS_OutOfRange, FeatureDaliSettings.PhysicalMinLevel);
				}
				else
				{
					customGrpBoxCFStandBy1.AlertStatus = AlertStatus.None;
					customGrpBoxCFStandBy1.Tooltip = string.Empty;
				}
				return customGrpBoxCFStandBy1;
			}
			else
			{
				customGrpBoxCFStandBy1.AlertStatus = AlertStatus.None;
				customGrpBoxCFStandBy1.Tooltip = string.Empty;
			}
			return customGrpBoxCFStandBy1;
		}

		/// <summary>
		/// Standby 2 check: CFFadeTime2 and CFHoldTime2 go through the FourAndSix hold list, then
		/// the CFLevel2 bounds are checked. A level of 0 is exempt from the physical-minimum
		/// warning.
		/// </summary>
		private CustomGroupBoxDM StandByDali2GroupValidation(int updatedUIValue, ref CustomGroupBoxDM customGrpBoxCFStandBy2)
		{
			if (IsFeatureDisplayedInUI)
			{
				if (CFDropDownValidation(CFFadeTime2.Value, CFFadeTime2.MinValue, CFFadeTime2.MaxValue, CFHoldTime2, ref customGrpCFDropDown).AlertStatus == AlertStatus.Error)
				{
					customGrpBoxCFStandBy2.AlertStatus = AlertStatus.Error;
					customGrpBoxCFStandBy2.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
				}
				else if (updatedUIValue < CFLevel2.MinValue || updatedUIValue > CFLevel2.MaxValue)
				{
					customGrpBoxCFStandBy2.AlertStatus = AlertStatus.Error;
					customGrpBoxCFStandBy2.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, updatedUIValue);
				}
				else if (updatedUIValue != 0 && updatedUIValue < this.FeatureDaliSettings.PhysicalMinLevel)
				{
					customGrpBoxCFStandBy2.AlertStatus = AlertStatus.Warning;
					customGrpBoxCFStandBy2.Tooltip = string.Format(Resources.Properties.Resources.IDS_OutOfRange, FeatureDaliSettings.PhysicalMinLevel);
				}
				else
				{
					customGrpBoxCFStandBy2.AlertStatus = AlertStatus.None;
					customGrpBoxCFStandBy2.Tooltip = string.Empty;
				}
				return customGrpBoxCFStandBy2;
			}
			else
			{
				customGrpBoxCFStandBy2.AlertStatus = AlertStatus.None;
				customGrpBoxCFStandBy2.Tooltip = string.Empty;
			}
			return customGrpBoxCFStandBy2;
		}



		/// <summary>
		/// Error when the selected frequency is not a key of SourceFrequency, because List.Find
		/// then returns a default pair whose Value is null. A missing SourceFrequency list means no
		/// alert.
		/// </summary>
		private CustomGroupBoxDM MainsFrequencyGroupValidation(ref CustomGroupBoxDM customGrpMainsFrequency)
		{
			if (IsFeatureDisplayedInUI)
			{
				if (ConstantListValues.Instance.SourceFrequency != null)
				{
					if (ConstantListValues.Instance.SourceFrequency.Find(x => x.Key == SelectedFrequency.Value).Value == null)
					{
						customGrpMainsFrequency.AlertStatus = AlertStatus.Error;
						customGrpMainsFrequency.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
					}
					else
					{
						customGrpMainsFrequency.AlertStatus = AlertStatus.None;
						customGrpMainsFrequency.Tooltip = string.Empty;
					}
				}
				else
				{
					customGrpMainsFrequency.AlertStatus = AlertStatus.None;
					customGrpMainsFrequency.Tooltip = string.Empty;
				}
				return customGrpMainsFrequency;
			}
			else
			{
				customGrpMainsFrequency.AlertStatus = AlertStatus.None;
				customGrpMainsFrequency.Tooltip = string.Empty;
			}
			return customGrpMainsFrequency;
		}

        /// <summary>
        /// Checks that the fade key is in FadeTimeRangeValues for the given bounds and the hold key
        /// is in TDHoldTimeValues for the frequency text. With isOperativeDaliEd2, the fade key
        /// must also be in TDCFFadeTimeDaliEd2. While the feature is visible, only AlertStatus is
        /// set; Tooltip is left as it was. Callers read only the returned AlertStatus.
        /// </summary>
        private CustomGroupBoxDM TDDropDownValidation(int fadetimevalue, int fadetimemin, int fadetimemax, int holdtimevalue, ref CustomGroupBoxDM customGrpTDOperativeDropDown, bool isOperativeDaliEd2 = false)
		{
			if (IsFeatureDisplayedInUI)
			{
				// Built from the number plus "Hz"; for example, 60 gives "60Hz".
				string currentValue = string.Format("{0}{1}", SelectedFrequency.Value, "Hz");
                // Only these three PgmName values get list checks; the first two use the DALI Ed2
                // guard and "TDiCorridor-0" the plain one. Any other name gets no alert.
                if (PgmName == "TDiCorridor-1" || this.PgmName == "TDiCorridor-5")
                {
                    if (ConstantListValues.Instance.TDCFFadeTimeDaliEd2 != null || ConstantListValues.Instance.TDHoldTimeValues(currentValue) != null)
                    {
                        KeyValuePair<int, string> fadetimeItem = ConstantListValues.Instance.FadeTimeRangeValues(fadetimemin, fadetimemax).Find(x => x.Key == fadetimevalue);
                        KeyValuePair<int, string> holdtimeItem = ConstantListValues.Instance.TDHoldTimeValues(currentValue).Find(x => x.Key == holdtimevalue);

                        if (isOperativeDaliEd2)
                        {
                            KeyValuePair<int, string> fadetimeItemDaliEd2 =
                                ConstantListValues.Instance.TDCFFadeTimeDaliEd2.Find(x => x.Key == fadetimevalue);
                            if (fadetimeItem.Value == null)
                            {
                                customGrpTDOperativeDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else if (holdtimeItem.Value == null)
                            {
                                customGrpTDOperativeDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else if (fadetimeItemDaliEd2.Value == null)
                            {
                                customGrpTDOperativeDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else
                            {
                                customGrpTDOperativeDropDown.AlertStatus = AlertStatus.None;
                            }
                        }
                        else
                        {
                            if (fadetimeItem.Value == null)
                            {
                                customGrpTDOperativeDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else if (holdtimeItem.Value == null)
                            {
                                customGrpTDOperativeDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else
                            {
                                customGrpTDOperativeDropDown.AlertStatus = AlertStatus.None;
                            }
                        }
                    }
                    else
                    {
                        customGrpTDOperativeDropDown.AlertStatus = AlertStatus.None;
                    }
                }
                else if (PgmName == "TDiCorridor-0")
                {
                    if (ConstantListValues.Instance.TDCFFadeTime != null || ConstantListValues.Instance.TDHoldTimeValues(currentValue) != null)
                    {
                        KeyValuePair<int, string> fadetimeItem = ConstantListValues.Instance.FadeTimeRangeValues(fadetimemin, fadetimemax).Find(x => x.Key == fadetimevalue);
                        KeyValuePair<int, string> holdtimeItem = ConstantListValues.Instance.TDHoldTimeValues(currentValue).Find(x => x.Key == holdtimevalue);
                        if (fadetimeItem.Value == null)
                        {
                            customGrpTDOperativeDropDown.AlertStatus = AlertStatus.Error;
                        }
                        else if (holdtimeItem.Value == null)
                        {
                            customGrpTDOperativeDropDown.AlertStatus = AlertStatus.Error;
                        }
                        else
                        {
                            customGrpTDOperativeDropDown.AlertStatus = AlertStatus.None;
                        }
                    }
                    else
                    {
                        customGrpTDOperativeDropDown.AlertStatus = AlertStatus.None;
                    }
                }
                else
                {
                    customGrpTDOperativeDropDown.AlertStatus = AlertStatus.None;
                }
				return customGrpTDOperativeDropDown;
			}
			else
			{
				customGrpTDOperativeDropDown.AlertStatus = AlertStatus.None;
				customGrpTDOperativeDropDown.Tooltip = string.Empty;
			}
			return customGrpTDOperativeDropDown;
		}

		/// <summary>
		/// CF counterpart of TDDropDownValidation. With isCFOperative, the hold key is looked up in
		/// the ValueTwo list bounded by CFHoldTime0: the DALI Ed2 variant for "TDiCorridor-1" and
		/// "TDiCorridor-5", the plain variant for "TDiCorridor-0". Otherwise it is looked up in
		/// CFHoldTimeFourAndSix, bounded by the passed hold property's own MinValue and MaxValue.
		/// The fade key must be in FadeTimeRangeValues; a missing entry in either list is an Error.
		/// </summary>
		private CustomGroupBoxDM CFDropDownValidation(int fadetimevalue, int fadetimemin, int fadetimemax, PropertyBase<int> holdtimevalue, ref CustomGroupBoxDM customGrpCFDropDown, bool isCFOperative = false)
		{
			if (IsFeatureDisplayedInUI)
			{
				string currentValue = string.Format("{0}{1}", SelectedFrequency.Value, "Hz");

                if (PgmName == "TDiCorridor-1" || this.PgmName == "TDiCorridor-5")
                {
                    if (isCFOperative)
                    {
                        if (ConstantListValues.Instance.TDCFFadeTimeDaliEd2 != null || ConstantListValues.Instance.CFHoldTimeValueTwoDaliEd2(currentValue, this.CFHoldTime0.MinValue, this.CFHoldTime0.MaxValue) != null)
                        {
                            KeyValuePair<int, string> fadetimeItem = ConstantListValues.Instance.FadeTimeRangeValues(fadetimemin, fadetimemax).Find(x => x.Key == fadetimevalue);
                            KeyValuePair<int, string> holdtimeItem = ConstantListValues.Instance.CFHoldTimeValueTwoDaliEd2(currentValue, this.CFHoldTime0.MinValue, this.CFHoldTime0.MaxValue).Find(x => x.Key == holdtimevalue.Value);
                            if (fadetimeItem.Value == null)
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else if (holdtimeItem.Value == null)
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.None;
                            }
                        }
                        else
                        {
                            customGrpCFDropDown.AlertStatus = AlertStatus.None;
                        }
                    }
                    else
                    {
                        if (ConstantListValues.Instance.TDCFFadeTimeDaliEd2 != null || ConstantListValues.Instance.CFHoldTimeFourAndSix(currentValue, holdtimevalue.MinValue, holdtimevalue.MaxValue) != null)
                        {
                            KeyValuePair<int, string> fadetimeItem = ConstantListValues.Instance.FadeTimeRangeValues(fadetimemin, fadetimemax).Find(x => x.Key == fadetimevalue);
                            KeyValuePair<int, string> holdtimeItem = ConstantListValues.Instance.CFHoldTimeFourAndSix(currentValue, holdtimevalue.MinValue, holdtimevalue.MaxValue).Find(x => x.Key == holdtimevalue.Value);
                            if (fadetimeItem.Value == null)
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else if (holdtimeItem.Value == null)
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.None;
                            }
                        }
                        else
                        {
                            customGrpCFDropDown.AlertStatus = AlertStatus.None;
                        }
                    }                    
                }
                else if (PgmName == "TDiCorridor-0")
                {
                    if (isCFOperative)
                    {
                        if (ConstantListValues.Instance.TDCFFadeTime != null || ConstantListValues.Instance.CFHoldTimeValueTwo(currentValue, this.CFHoldTime0.MinValue, this.CFHoldTime0.MaxValue) != null)
                        {
                            KeyValuePair<int, string> fadetimeItem = ConstantListValues.Instance.FadeTimeRangeValues(fadetimemin, fadetimemax).Find(x => x.Key == fadetimevalue);
                            KeyValuePair<int, string> holdtimeItem = ConstantListValues.Instance.CFHoldTimeValueTwo(currentValue, this.CFHoldTime0.MinValue, this.CFHoldTime0.MaxValue).Find(x => x.Key == holdtimevalue.Value);
                            if (fadetimeItem.Value == null)
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else if (holdtimeItem.Value == null)
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.None;
                            }
                        }
                        else
                        {
                            customGrpCFDropDown.AlertStatus = AlertStatus.None;
                        }
                    }
                    else
                    {
                        if (ConstantListValues.Instance.TDCFFadeTime != null || ConstantListValues.Instance.CFHoldTimeFourAndSix(currentValue, holdtimevalue.MinValue, holdtimevalue.MaxValue) != null)
                        {
                            KeyValuePair<int, string> fadetimeItem = ConstantListValues.Instance.FadeTimeRangeValues(fadetimemin, fadetimemax).Find(x => x.Key == fadetimevalue);
                            KeyValuePair<int, string> holdtimeItem = ConstantListValues.Instance.CFHoldTimeFourAndSix(currentValue, holdtimevalue.MinValue, holdtimevalue.MaxValue).Find(x => x.Key == holdtimevalue.Value);
                            if (fadetimeItem.Value == null)
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else if (holdtimeItem.Value == null)
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.Error;
                            }
                            else
                            {
                                customGrpCFDropDown.AlertStatus = AlertStatus.None;
                            }
                        }
                        else
                        {
                            customGrpCFDropDown.AlertStatus = AlertStatus.None;
                        }
                    }
                }
                else
                {
                    customGrpCFDropDown.AlertStatus = AlertStatus.None;
                }
				return customGrpCFDropDown;
			}
			else
			{
				customGrpCFDropDown.AlertStatus = AlertStatus.None;
				customGrpCFDropDown.Tooltip = string.Empty;
			}
			return customGrpCFDropDown;
		}

        /// <summary>
        /// Builds the Button 2 group with one Yes/No row per existing flag. Captions and labels
        /// switch between colour wording in the CCT layout and light-level wording otherwise.
        /// GetPropertyState has no case for these flags, so their rows are Black.
        /// </summary>
        private FeatureSummaryGroup GetCCTControlGroupPropertiesToBeDisplayedInSummary()
        {
            FeatureSummaryGroup summaryGroupCCT = new FeatureSummaryGroup(this.TouchDIMFeatureTypeToBeDisplayedInUI== TouchDIMType.SingleInstanceWithCCTMode ? "CCT Control (Button 2)" : "Light Level Control (Button 2)");
            summaryGroupCCT.Properties = new List<FeatureSummaryProperty>();
            if (CCTControlShortPush != null)
            {
                string propertyLabel = TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode ? "Set Colour to middle (ShortPush)" : "Switch ON/OFF (Short Push)";
                string defaultCCTControlShortPush = CCTControlShortPush.DefaultValue == 0 ? "No" : "Yes";
                string cctControlShortPush = CCTControlShortPush.Value == 0 ? "No" : "Yes";
                summaryGroupCCT.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CCTControlShortPush)),
                    DisplayInSummary,
                    propertyLabel,
                    CCTControlShortPush.Value,
                    CCTControlShortPush.DefaultValue,
                    cctControlShortPush,
                    defaultCCTControlShortPush));
            }

            if (CCTControlLongPush != null)
            {
                string propertyLabel = TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode ? "Colour WARMER/COLDER (Long Push)" : "Dim UP/DOWN (Long Push)";
                string defaultCCTControlLongPush = CCTControlLongPush.DefaultValue == 0 ? "No" : "Yes";
                string cctControlLongPush = CCTControlLongPush.Value == 0 ? "No" : "Yes";
                summaryGroupCCT.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CCTControlLongPush)),
                    DisplayInSummary,
                    propertyLabel,
                    CCTControlLongPush.Value,
                    CCTControlLongPush.DefaultValue,
                    cctControlLongPush,
                    defaultCCTControlLongPush));
            }

            if (CCTControlDoublePush != null)
            {
                string propertyLabel = TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.SingleInstanceWithCCTMode ? "Set/Reset Colour (Double Push)": "Set/Reset level (Double Push)";
                string defaultCCTControlDoublePush = CCTControlDoublePush.DefaultValue == 0 ? "No" : "Yes";
                string cctControlDoublePush = CCTControlDoublePush.Value == 0 ? "No" : "Yes";
                summaryGroupCCT.Properties.Add(new FeatureSummaryProperty(PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => CCTControlDoublePush)),
                    DisplayInSummary,
                    propertyLabel,
                    CCTControlDoublePush.Value,
                    CCTControlDoublePush.DefaultValue,
                    cctControlDoublePush,
                    defaultCCTControlDoublePush));
            }
            return summaryGroupCCT;
        }

        /// <summary>
        /// Lower warning threshold for a level. Let m be the larger of RatedDimmingRange.MinValue
        /// and PhysicalMinLevel: a value at most m gets m, any higher value gets the rated minimum.
        /// Either way, a value falls below its threshold exactly when it is below m. Example: rated
        /// minimum 85 and physical minimum 100; value 90 gets 100 and is flagged, value 120 gets 85
        /// and is not. Missing inputs give 0.
        /// </summary>
        private double GetMinWarningLevel(PropertyBase<int> propertyToBeValidated)
        {
            if (this.RatedDimmingRange != null && this.FeatureDaliSettings != null && propertyToBeValidated != null)
            {
                if (Math.Max(this.RatedDimmingRange.MinValue, this.FeatureDaliSettings.PhysicalMinLevel) >= propertyToBeValidated.Value)
                    return Convert.ToDouble(Math.Max(this.RatedDimmingRange.MinValue, this.FeatureDaliSettings.PhysicalMinLevel));
                else
                    return this.RatedDimmingRange.MinValue;
            }

            return 0;
        }

        /// <summary>
        /// Title text for the mains-on level row: a fixed CH1 label in the multi-instance layout,
        /// the resource text otherwise.
        /// </summary>
        public string GetMainsPowerOnLevelCH1TitleToBedisplayedBasedonSelectedOperatingMode()
        {
            if (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode)
            {
                return "Mains Power ON Level CH1";
            }
            return Resources.Properties.Resources.IDS_TDPowerOnDALILevel;
        }

        /// <summary>
        /// Title text for the operative level row: a fixed CH1 label in the multi-instance layout,
        /// the DALI level resource text otherwise.
        /// </summary>
        public string GetOperativeSettingsCH1TitleToBedisplayedBasedonSelectedOperatingMode()
        {
            if (TouchDIMFeatureTypeToBeDisplayedInUI == TouchDIMType.MultipleInstanceWithoutCCTMode)
            {
                return "DALI Level CH1";
            }
            return Resources.Properties.Resources.IDS_DaliLevel;
        }
    }
}
