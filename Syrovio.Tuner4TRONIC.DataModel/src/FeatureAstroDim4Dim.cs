/*
 * Holds one device's astro dimming settings and turns them into summary rows and editor states.
 * The settings are the sub mode, three fade times, a nominal level, four dim levels with start
 * time and durations, and a location, each a PropertyBase with current, default and limit values.
 * ToSummary formats fade values through GetTime and builds step times with
 * GetReferenceScheduleTime. GetGroupState and GetPropertyState feed the editor's group boxes and
 * value colours, reusing three group box fields that are changed in place on every call.
 * Editability comes from the dimming mode feature and the physical minimum from the operating
 * current feature; without them both fall back to permissive values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.DataModel
{
  /// <summary>
  /// Binary serialization writes every field not marked NonSerialized, auto-property backing fields
  /// included, so after deserialization the five output level fields are null; the level checks
  /// below test for null before reading them.
  /// </summary>
  [Serializable]
    public class FeatureAstroDim4Dim : FeatureBase
    {
        #region Private Fields
        /// <summary>
        /// Last lookup result of FadeTimingGroupValidation for each fade time; a pair keeps its
        /// previous content when its lookup is skipped, and a default pair, whose Value is null,
        /// marks a value missing from the allowed list.
        /// </summary>
        private KeyValuePair<decimal, string> switchonFadetime;

        private KeyValuePair<int, string> astrodimfadeTime;

        private KeyValuePair<decimal, string> switchoffFadeTime;

        /// <summary>
        /// Returned for the sub mode group and for any unrecognised group name;
        /// ScheduleGroupValidation changes it in place, so callers hold the same instance across
        /// calls.
        /// </summary>
        private CustomGroupBoxDM customGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// Reference schedule group state, rewritten in place by ReferenceScheduleGroupValidation
        /// and OutputLevelRangeValidation.
        /// </summary>
        private CustomGroupBoxDM customGrpBox1 = new CustomGroupBoxDM();

        /// <summary>
        /// Fade timing group state, rewritten in place by FadeTimingGroupValidation.
        /// </summary>
        private CustomGroupBoxDM fadeTimingGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// Overwritten with MinDimmingRange on every editable colour check in
        /// GetColorBasedonOutputLevelvalueUI.
        /// </summary>
        private double warningLevel;

        private bool showDayLightSaving;

        /// <summary>
        /// Chooses the 2DIM lookup lists over the standard ones in FadeTimingGroupValidation.
        /// </summary>
        private bool is2DimDeviceSameAs4Dim;

        [NonSerialized]
        private PropertyBase<double> dimLevel1;

        [NonSerialized]
        private PropertyBase<double> dimLevel2;

        [NonSerialized]
        private PropertyBase<double> dimLevel3;

        [NonSerialized]
        private PropertyBase<double> dimLevel4;

        [NonSerialized]
        private PropertyBase<double> nominalLevel;

        /// <summary>
        /// A newly constructed object starts in manual state.
        /// </summary>
        private bool isManual = true;

        /// <summary>
        /// Null unless the operating current constructor was used; PhysicalMinValue then reads 0,
        /// which disables the below-minimum warning for any non-negative level.
        /// </summary>
        private FeatureOperatingCurrent featureOperatingCurrent;

        /// <summary>
        /// Null unless set by its constructor or property; SelectedDimmingMode is then null and
        /// IsFeatureTabEnabledForEditing returns true.
        /// </summary>
        private FeatureDimmingMode featureDimmingMode;

        /// <summary>
        /// Used only for its GetUTCFromOffset conversion of UTCTimeShift in ToSummary.
        /// </summary>
        [NonSerialized]
        private LocationParameters location = new LocationParameters();

        #endregion Private Fields

        #region Public Constructors
        /// <summary>
        /// Leaves all PropertyBase properties, LocationList and both feature links null; they must
        /// be assigned before ToSummary or the validations, which read them.
        /// </summary>
        public FeatureAstroDim4Dim()
        {
        }

        /// <summary>
        /// LocationList stays null when the data or its Locations is null, and
        /// GetSelectedLocationName then always answers "Customized".
        /// </summary>
        public FeatureAstroDim4Dim(Location locationData)
        {
            this.LocationList = this.GetLocationList(locationData);
        }

        /// <summary>
        /// Only the operating current link is set, so PhysicalMinValue has a source but
        /// SelectedDimmingMode stays null.
        /// </summary>
        public FeatureAstroDim4Dim(FeatureOperatingCurrent featureOperatingCurrent)
        {
            this.featureOperatingCurrent = featureOperatingCurrent;
        }

        /// <summary>
        /// Only the dimming mode link is set, so PhysicalMinValue stays 0.
        /// </summary>
        public FeatureAstroDim4Dim(FeatureDimmingMode featureDimmingMode)
        {
            this.featureDimmingMode = featureDimmingMode;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether 2 dim device same as 4 dim.
        /// </summary>
        public bool Is2DimDeviceSameAs4Dim
        {
            get
            {
                return this.is2DimDeviceSameAs4Dim;
            }

            set
            {
                this.is2DimDeviceSameAs4Dim = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether show day light saving.
        /// </summary>
        public bool ShowDayLightSaving
        {
            get
            {
                return this.showDayLightSaving;
            }

            set
            {
                this.showDayLightSaving = value;
            }
        }

        public bool IsManual
        {
            get
            {
                return this.isManual;
            }

            set
            {
                this.isManual = value;
            }
        }

        public FeatureDimmingMode FeatureDimmingMode
        {
            get
            {
                return this.featureDimmingMode;
            }

            set
            {
                this.featureDimmingMode = value;
            }
        }

        /// <summary>
        /// Finds the mode entry whose Value equals the dimming mode feature's selected value;
        /// List.Find yields null when no entry matches, and it is also null when no dimming mode
        /// feature is linked.
        /// </summary>
        public CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> SelectedDimmingMode
        {
            get
            {
                if (this.featureDimmingMode != null)
                {
                    return this.featureDimmingMode.ModesCollection.Find(x => x.Value == this.featureDimmingMode.SelectedDimmingMode.Value);
                }

                return null;
            }
        }

        public override List<string> SupportedDimmingModes { get; set; }

        /// <summary>
        /// 0 is astro based, 1 time based and 2 SD triggered, as labelled in ToSummary; any other
        /// value gives empty labels, empty step times and no Step 2 row.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> AstroDimSubMode { get; set; }
        /// <summary>
        /// The value 255 is shown as OFF; any other value is split by GetTime into value / 60 and
        /// value % 60.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> AstroDimFadeTime { get; set; }

        /// <summary>
        /// Durations in minutes; GetReferenceScheduleTime adds them one after another to Step 2's
        /// time to get Steps 3 to 5, and in SD triggered mode counts them from 00:00.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimDuration1 { get; set; }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimDuration2 { get; set; }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimDuration3 { get; set; }

        /// <summary>
        /// Level of Step 2; like every level here, a value equal to its Off marker skips the range
        /// checks and colours black.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<double> DimLevel1
        {
            get
            {
                return this.dimLevel1;
            }

            set
            {
                this.dimLevel1 = value;
            }
        }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<double> DimLevel2
        {
            get
            {
                return this.dimLevel2;
            }

            set
            {
                this.dimLevel2 = value;
            }
        }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<double> DimLevel3
        {
            get
            {
                return this.dimLevel3;
            }

            set
            {
                this.dimLevel3 = value;
            }
        }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<double> DimLevel4
        {
            get
            {
                return this.dimLevel4;
            }

            set
            {
                this.dimLevel4 = value;
            }
        }

        /// <summary>
        /// Minutes; in astro mode Step 2 lies this long before the virtual midnight, in time mode
        /// this long after 00:00, and SD triggered mode ignores it.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimStartTime { get; set; }

        /// <summary>
        /// DALI devices always appear in the summary; other interfaces appear only while the tab is
        /// editable.
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                if (DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI))
                {
                    return true;
                }

                return this.IsFeatureTabEnabledForEditing();
            }
        }

        public override int FeatureOrder
        {
            get
            {
                return 14;
            }
        }

        /// <summary>
        /// Summarised only in astro sub mode, where its default is also matched against
        /// LocationList to name the default location.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<double> Latitude { get; set; }

        public ObservableCollection<LocationParameters> LocationList { get; set; }

        /// <summary>
        /// Shown as the current location as it stands; ToSummary does not derive it from the
        /// current coordinates.
        /// </summary>
        public string LocationName { get; set; }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<double> Longitude { get; set; }

        /// <summary>
        /// Passed unchanged to GetVirtualMidnight for both the current and the default schedule.
        /// </summary>
        public int MidnightShift { get; set; }

        /// <summary>
        /// Level of Step 1; GetPropertyState colours it under both "NominalLevel" and
        /// "RSOutputLevel1".
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<double> NominalLevel
        {
            get
            {
                return this.nominalLevel;
            }

            set
            {
                this.nominalLevel = value;
            }
        }

        /// <summary>
        /// A decimal fade value whose display goes through culture-formatted text and rounding in
        /// GetTime.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<decimal> SwitchOffFadeTime { get; set; }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<decimal> SwitchOnFadeTime { get; set; }

        /// <summary>
        /// Offset turned into a time zone value by GetUTCFromOffset for the summary and for
        /// location matching.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<double> UTCTimeShift { get; set; }

        public PropertyBase<int> SwitchoffFadeEnable { get; set; }

        #endregion Public Properties

        /// <summary>
        /// Upper bound of the black range in GetColorBasedonOutputLevelvalueUI; a level above it
        /// turns red.
        /// </summary>
        public double MaxDimmingRange { get; set; }
        /// <summary>
        /// Lower bound of the black range, raised to PhysicalMinValue when that is higher.
        /// </summary>
        public double MinDimmingRange { get; set; }

        /// <summary>
        /// Physical minimum of the linked operating current feature, or 0 when none is linked.
        /// </summary>
        public double PhysicalMinValue
        {
            get
            {
                if (this.featureOperatingCurrent != null)
                {
                    return this.featureOperatingCurrent.PhysicalMinLevel;
                }

                return 0;
            }
        }

        public ObservableCollection<CustomAstroDimSubModes<string, int, bool>> ListofAstroDimSubMode { get; set; }

        /// <summary>
        /// Settings matched against the selected mode's MPC settings to decide whether the SD
        /// triggered sub mode can be offered.
        /// </summary>
        public List<DimmingModesPropertyValuePair<string, string>> SDTriggeredModeEnabledMPCSettingValue { get; set; }

        /// <summary>
        /// The value 90 gives "1:30 (mm:ss)", 5 gives "0:05 (mm:ss)" and 255 gives "OFF"; the time
        /// is formatted before the 255 test and dropped in that case.
        /// </summary>
        public string GetAstrodimFadeTime()
        {
            string time = this.GetTime(this.AstroDimFadeTime.Value.ToString());

            if (this.AstroDimFadeTime.Value == 255)
            {
                return "OFF";
            }
            else
            {
                return time + " (mm:ss)";
            }
        }

        /// <summary>
        /// Same mapping applied to the default value, used for the summary's default column.
        /// </summary>
        public string GetAstrodimFadeTimeDefault()
        {
            string time = this.GetTime(this.AstroDimFadeTime.DefaultValue.ToString());

            if (this.AstroDimFadeTime.DefaultValue == 255)
            {
                return "OFF";
            }
            else
            {
                return time + " (mm:ss)";
            }
        }

        /// <summary>
        /// Adds each source entry to a new collection, so later adds or removals in the source list
        /// do not reach LocationList; null input gives null, not an empty collection.
        /// </summary>
        public ObservableCollection<LocationParameters> GetLocationList(Location objLocationData)
        {
            ObservableCollection<LocationParameters> result = null;
            if (objLocationData == null || objLocationData.Locations == null)
            {
                return result;
            }
            else
            {
                result = new ObservableCollection<LocationParameters>();
                foreach (LocationParameters location in objLocationData.Locations)
                {
                    result.Add(location);
                }

                return result;
            }
        }

        /// <summary>
        /// Builds a probe location from the given coordinates and offset and returns the name of
        /// the first list entry that CoordinatesEquals accepts; any miss, or a null list, gives
        /// "Customized".
        /// </summary>
        public string GetSelectedLocationName(double latitude, double longitude, double offset)
        {
            if (this.LocationList != null)
            {
                LocationParameters location = new LocationParameters
                {
                    Latitude = latitude,
                    Longitude = longitude
                };

                double offsetInNewFormat = offset;
                // The probe carries a time zone built from the offset as well, so
                // CoordinatesEquals can compare it with the list entries' zones if it looks at
                // them.
                location.Timezone = new UTCTimeZone(location.GetUTCFromOffset(offsetInNewFormat), offsetInNewFormat);

                // Any and FirstOrDefault apply the same predicate, so a match found by Any is
                // returned by name; a listed entry with a null name returns null rather than
                // "Customized".
                if (this.LocationList.Any(x => x.CoordinatesEquals(location)))
                {
                    var match = this.LocationList.FirstOrDefault(x => x.CoordinatesEquals(location));
                    if (match != null)
                    {
                        return match.LocationName;
                    }
                }
                else
                {
                    return "Customized";
                }
            }

            return "Customized";
        }

        /// <summary>
        /// A current value of 12.5 is formatted as "12.5" or "12,5" by culture, parsed back to
        /// 12.5, rounded to even as 12 and shown as "0:12 (mm:ss)"; 255 shows as "OFF".
        /// </summary>
        public string GetSwitchOffFadeTime()
        {
            string time = this.GetTime(this.SwitchOffFadeTime.Value.ToString());
            if (this.SwitchOffFadeTime.Value == 255)
            {
                return "OFF";
            }
            else
            {
                return time + " (mm:ss)";
            }
        }

        /// <summary>
        /// Same mapping applied to the default value for the default column.
        /// </summary>
        public string GetSwitchOffFadeTimeDefault()
        {
            string time = this.GetTime(this.SwitchOffFadeTime.DefaultValue.ToString());
            if (this.SwitchOffFadeTime.DefaultValue == 255)
            {
                return "OFF";
            }
            else
            {
                return time + " (mm:ss)";
            }
        }

        /// <summary>
        /// Same 255 rule; the decimal is formatted with the current culture before being parsed
        /// back in GetTime.
        /// </summary>
        public string GetSwitchOnFadeTime()
        {
            string time = this.GetTime(this.SwitchOnFadeTime.Value.ToString());
            if (this.SwitchOnFadeTime.Value == 255)
            {
                return "OFF";
            }
            else
            {
                return time + " (mm:ss)";
            }
        }

        /// <summary>
        /// Default column counterpart of GetSwitchOnFadeTime, with the same 255 rule.
        /// </summary>
        public string GetSwitchOnFadeTimeDefault()
        {
            string time = this.GetTime(this.SwitchOnFadeTime.DefaultValue.ToString());
            if (this.SwitchOnFadeTime.DefaultValue == 255)
            {
                return "OFF";
            }
            else
            {
                return time + " (mm:ss)";
            }
        }

        /// <summary>
        /// Builds the summary in a fixed group order: sub mode, location only in astro sub mode,
        /// fade timing, then a six-step reference schedule whose times and labels depend on the sub
        /// mode. Row colours come from GetPropertyState, mostly through the isSummary colour path,
        /// so a locked tab shows black and never gray.
        /// </summary>
        public override FeatureSummary ToSummary()
        {
            FeatureSummary summary = new FeatureSummary(
                DataModelHelper.Instance.GetFeatureTitle(Resources.Properties.Resources.IDS_AstroDIM),
                this.DisplayInSummary,
                Programming,
                this.IsFeatureDisplayedInUI);
            // All four groups are created up front, but the location group is attached to the
            // summary only in astro sub mode.
            FeatureSummaryGroup subModeGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_SubMode"));
            FeatureSummaryGroup locationGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_Location"));
            FeatureSummaryGroup fadeTimingGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_FadeTiming"));
            FeatureSummaryGroup referenceScheduleGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_ReferenceSchedule"));
            summary.Groups = new List<FeatureSummaryGroup>();
            summary.Groups.Add(subModeGroup);
            subModeGroup.Properties = new List<FeatureSummaryProperty>();
            // Unknown sub mode numbers leave the label empty rather than failing.
            string selectedSubMode = string.Empty;
            if (this.AstroDimSubMode.Value == 0)
            {
                selectedSubMode = "Astro Based";
            }
            else if (this.AstroDimSubMode.Value == 1)
            {
                selectedSubMode = "Time Based";
            }
            else if (this.AstroDimSubMode.Value == 2)
            {
                selectedSubMode = "SD Triggered";
            }

            // The default label is mapped on its own, so the current and default columns can show
            // different sub modes.
            string defaultSelectedSubMode = string.Empty;
            if (this.AstroDimSubMode.DefaultValue == 0)
            {
                defaultSelectedSubMode = "Astro Based";
            }
            else if (this.AstroDimSubMode.DefaultValue == 1)
            {
                defaultSelectedSubMode = "Time Based";
            }
            else if (this.AstroDimSubMode.DefaultValue == 2)
            {
                defaultSelectedSubMode = "SD Triggered";
            }

            // The sub mode row is always black and is not colour checked.
            subModeGroup.Properties.Add(
                new FeatureSummaryProperty(
                    this.PgmName,
                    Brushes.Black,
                    this.DisplayInSummary,
                    LanguageHandler.GetValue("IDS_SubMode"),
                    this.AstroDimSubMode.Value,
                    this.AstroDimSubMode.DefaultValue,
                    selectedSubMode,
                    defaultSelectedSubMode,
                    string.Empty));

            if (this.AstroDimSubMode != null && this.AstroDimSubMode.Value == 0)
            {
                summary.Groups.Add(locationGroup);
                locationGroup.Properties = new List<FeatureSummaryProperty>();
                // The current cell is the stored LocationName, while the default value and default
                // display both use the name found for the default coordinates; GetPropertyState
                // has no LocationName case, so this row is black.
                locationGroup.Properties.Add(
                    new FeatureSummaryProperty(
                        this.PgmName,
                        DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.LocationName)),
                        this.DisplayInSummary,
                        LanguageHandler.GetValue("IDS_Location"),
                        this.LocationName,
                        this.GetSelectedLocationName(this.Latitude.DefaultValue, this.Longitude.DefaultValue, this.UTCTimeShift.DefaultValue),
                        this.LocationName,
                        this.GetSelectedLocationName(this.Latitude.DefaultValue, this.Longitude.DefaultValue, this.UTCTimeShift.DefaultValue),
                        string.Empty));

                // string.Format with "{0}" uses the current culture, so a decimal separator may
                // show as a comma.
                string latitudeValue = string.Format("{0}", this.Latitude.DefaultValue);
                string latVal = string.Format("{0}", this.Latitude.Value);

                string longitudeValue = string.Format("{0}", this.Longitude.DefaultValue);
                string longVal = string.Format("{0}", this.Longitude.Value);
                // Both time zone cells come from the same GetUTCFromOffset conversion, once for
                // the default offset and once for the current one.
                string time = string.Format("{0}", this.location.GetUTCFromOffset(this.UTCTimeShift.DefaultValue));
                string tval = string.Format("{0}", this.location.GetUTCFromOffset(this.UTCTimeShift.Value));
                locationGroup.Properties.Add(
                         new FeatureSummaryProperty(
                           this.PgmName,
                           DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.Latitude)),
                           this.DisplayInSummary,
                           LanguageHandler.GetValue("IDS_Latitude"),
                           this.Latitude.Value,
                           this.Latitude.DefaultValue,
                           latVal,
                           latitudeValue,
                           string.Empty));

                locationGroup.Properties.Add(
                         new FeatureSummaryProperty(
                           this.PgmName,
                           DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.Longitude)),
                           this.DisplayInSummary,
                           LanguageHandler.GetValue("IDS_Longitude"),
                           this.Longitude.Value,
                           this.Longitude.DefaultValue,
                           longVal,
                           longitudeValue,
                           string.Empty));

                locationGroup.Properties.Add(
                         new FeatureSummaryProperty(
                           this.PgmName,
                           DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.UTCTimeShift)),
                           this.DisplayInSummary,
                           LanguageHandler.GetValue("IDS_TimeZone"),
                           this.location.GetUTCFromOffset(this.UTCTimeShift.Value),
                           this.location.GetUTCFromOffset(this.UTCTimeShift.DefaultValue),
                           tval,
                           time,
                           string.Empty));
            }

            // Fade timing is added before the reference schedule, so it follows the location group
            // when that one is present.
            summary.Groups.Add(fadeTimingGroup);
            summary.Groups.Add(referenceScheduleGroup);
            referenceScheduleGroup.Properties = new List<FeatureSummaryProperty>();
            fadeTimingGroup.Properties = new List<FeatureSummaryProperty>();
            // The step strings stay empty if the sub mode is outside 0 to 2, since
            // GetReferenceScheduleTime then leaves its ref arguments unchanged.
            string step5 = string.Empty;
            string step2 = string.Empty;
            string step3 = string.Empty;
            string step4 = string.Empty;
            string defaultstep5 = string.Empty;
            string defaultstep2 = string.Empty;
            string defaultstep3 = string.Empty;
            string defaultstep4 = string.Empty;

            this.GetReferenceScheduleTime(ref step2, ref step3, ref step4, ref step5, this.DimStartTime.Value, this.DimDuration1.Value, this.DimDuration2.Value, this.DimDuration3.Value, this.MidnightShift);

            // The default schedule uses the default start time and durations, but it follows the
            // current sub mode's layout, because GetReferenceScheduleTime branches on
            // AstroDimSubMode.Value, and it uses the same MidnightShift.
            this.GetReferenceScheduleTime(ref defaultstep2, ref defaultstep3, ref defaultstep4, ref defaultstep5, this.DimStartTime.DefaultValue, this.DimDuration1.DefaultValue, this.DimDuration2.DefaultValue, this.DimDuration3.DefaultValue, this.MidnightShift);

            // Each fade row keeps the raw number as its value and the GetTime text, or "OFF", as
            // its display.
            fadeTimingGroup.Properties.Add(
                new FeatureSummaryProperty(
                    this.PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.SwitchOnFadeTime)),
                    this.DisplayInSummary,
                    LanguageHandler.GetValue("IDS_SwitchOnFadeTime"),
                    this.SwitchOnFadeTime.Value,
                    this.SwitchOnFadeTime.DefaultValue,
                    this.GetSwitchOnFadeTime(),
                    this.GetSwitchOnFadeTimeDefault(),
                    string.Empty));

            fadeTimingGroup.Properties.Add(
                new FeatureSummaryProperty(
                    this.PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.AstroDimFadeTime)),
                    this.DisplayInSummary,
                    LanguageHandler.GetValue("IDS_AstroDIMFadeTime"),
                    this.AstroDimFadeTime.Value,
                    this.AstroDimFadeTime.DefaultValue,
                    this.GetAstrodimFadeTime(),
                    this.GetAstrodimFadeTimeDefault(),
                    string.Empty));

            fadeTimingGroup.Properties.Add(
                new FeatureSummaryProperty(
                    this.PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.SwitchOffFadeTime)),
                    this.DisplayInSummary,
                    LanguageHandler.GetValue("IDS_SwitchOffFadeTime"),
                    this.SwitchOffFadeTime.Value,
                    this.SwitchOffFadeTime.DefaultValue,
                    this.GetSwitchOffFadeTime(),
                    this.GetSwitchOffFadeTimeDefault(),
                    string.Empty));

            // Step 1 has no computed time: astro mode shows "ON 100%" for a level of 100, other
            // modes show "00:00(hh:mm) 100%".
            referenceScheduleGroup.Properties.Add(
                           this.AstroDimSubMode.Value == 0 ? new FeatureSummaryProperty(
                               this.PgmName,
                               DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.NominalLevel)),
                               this.DisplayInSummary,
                               "Step 1",
                               "ON " + this.NominalLevel.Value + "%",
                               "ON " + this.NominalLevel.DefaultValue + "%",
                                "ON " + this.NominalLevel.Value + "%",
                               "ON " + this.NominalLevel.DefaultValue + "%",
                               string.Empty) : new FeatureSummaryProperty(
                               this.PgmName,
                               DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.NominalLevel)),
                               this.DisplayInSummary,
                               "Step 1",
                               "00:00(hh:mm) " + this.NominalLevel.Value + "%",
                               "00:00(hh:mm) " + this.NominalLevel.DefaultValue + "%",
                                "00:00(hh:mm) " + this.NominalLevel.Value + "%",
                               "00:00(hh:mm) " + this.NominalLevel.DefaultValue + "%",
                               string.Empty));
            // Step 2 carries a clock time in astro and time modes; in SD triggered mode its time
            // string is "SD", giving "SD 50%" without the hh:mm suffix.
            if (this.AstroDimSubMode.Value == 0 || this.AstroDimSubMode.Value == 1)
            {
                referenceScheduleGroup.Properties.Add(
                new FeatureSummaryProperty(
                    this.PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimLevel1)),
                    this.DisplayInSummary,
                    "Step 2",
                    step2 + "(hh:mm) " + this.DimLevel1.Value + "%",
                    defaultstep2 + "(hh:mm) " + this.DimLevel1.DefaultValue + "%",
                    step2 + "(hh:mm) " + this.DimLevel1.Value + "%",
                    defaultstep2 + "(hh:mm) " + this.DimLevel1.DefaultValue + "%",
                    string.Empty));
            }
            else if (this.AstroDimSubMode.Value == 2)
            {
                referenceScheduleGroup.Properties.Add(
                new FeatureSummaryProperty(
                    this.PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimLevel1)),
                    this.DisplayInSummary,
                    "Step 2",
                    step2 + " " + this.DimLevel1.Value + "%",
                    defaultstep2 + " " + this.DimLevel1.DefaultValue + "%",
                    step2 + " " + this.DimLevel1.Value + "%",
                    defaultstep2 + " " + this.DimLevel1.DefaultValue + "%",
                    string.Empty));
            }

            // Steps 3 to 5 pair the computed times with DimLevel2 to DimLevel4, so the level of
            // step N is the dim level numbered N - 1.
            referenceScheduleGroup.Properties.Add(
                new FeatureSummaryProperty(
                    this.PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimLevel2)),
                    this.DisplayInSummary,
                    "Step 3",
                    step3 + "(hh:mm) " + this.DimLevel2.Value + "%",
                    defaultstep3 + "(hh:mm) " + this.DimLevel2.DefaultValue + "%",
                    step3 + "(hh:mm) " + this.DimLevel2.Value + "%",
                    defaultstep3 + "(hh:mm) " + this.DimLevel2.DefaultValue + "%",
                    string.Empty));
            referenceScheduleGroup.Properties.Add(
                new FeatureSummaryProperty(
                    this.PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimLevel3)),
                    this.DisplayInSummary,
                    "Step 4",
                    step4 + "(hh:mm) " + this.DimLevel3.Value + "%",
                    defaultstep4 + "(hh:mm) " + this.DimLevel3.DefaultValue + "%",
                    step4 + "(hh:mm) " + this.DimLevel3.Value + "%",
                    defaultstep4 + "(hh:mm) " + this.DimLevel3.DefaultValue + "%",
                    string.Empty));
            referenceScheduleGroup.Properties.Add(
                new FeatureSummaryProperty(
                    this.PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimLevel4)),
                    this.DisplayInSummary,
                    "Step 5",
                    step5 + "(hh:mm) " + this.DimLevel4.Value + "%",
                    defaultstep5 + "(hh:mm) " + this.DimLevel4.DefaultValue + "%",
                    step5 + "(hh:mm) " + this.DimLevel4.Value + "%",
                    defaultstep5 + "(hh:mm) " + this.DimLevel4.DefaultValue + "%",
                    string.Empty));
            // Step 6 is a fixed OFF row at 0%, always black and the same in both columns.
            referenceScheduleGroup.Properties.Add(
                 new FeatureSummaryProperty(
                     this.PgmName,
                     Brushes.Black,
                     this.DisplayInSummary,
                     "Step 6",
                     "OFF 0%",
                     "OFF 0%",
                     "OFF 0%",
                     "OFF 0%",
                     string.Empty));
            return summary;
        }

        /// <summary>
        /// Editing is allowed whenever the mode or the supported list is missing; otherwise the
        /// helper decides from the selected mode value and a copy of the supported list.
        /// </summary>
        public bool IsFeatureTabEnabledForEditing()
        {
            if (this.SelectedDimmingMode == null || this.SupportedDimmingModes == null)
            {
                return true;
            }

            return DataModelHelper.Instance.ValidateRulesToEnableFeature(this.SelectedDimmingMode.Value, this.SupportedDimmingModes.ToList());
        }

        /// <summary>
        /// False when no dimming mode is selected, true when the selected mode has no entry in the
        /// collection, otherwise true only if the helper matches the SD triggered settings against
        /// the entry's settings.
        /// </summary>
        public bool IsAstroDIMSubModeEnabledBasedonOperatingModeSelection()
        {
            if (this.SelectedDimmingMode != null)
            {
                var availableMPCSettings = this.featureDimmingMode.ModesCollection.Where(x => x.Value == this.featureDimmingMode.SelectedDimmingMode.Value).FirstOrDefault();
                if (availableMPCSettings == null)
                {
                    return true;
                }
                else
                {
                    return DataModelHelper.Instance.IsDimmingModeSettingIsMatchedwithGivenSettingValue(this.SDTriggeredModeEnabledMPCSettingValue, availableMPCSettings.Settings);
                }
            }

            return false;
        }

        /// <summary>
        /// Only a direct member access such as () =&gt; this.X yields a name; any other lambda
        /// gives an empty name, which GetGroupState answers with the sub mode group box.
        /// </summary>
        public override CustomGroupBoxDM GetGroupState<T>(System.Linq.Expressions.Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is System.Linq.Expressions.MemberExpression)
            {
                propertyName = ((System.Linq.Expressions.MemberExpression)action.Body).Member.Name;
            }

            return (CustomGroupBoxDM)this.GetGroupState(propertyName);
        }

        /// <summary>
        /// Maps a group key to its validator, each of which rewrites and returns a shared group box
        /// field; an unknown key, or a null sub mode, returns customGrpBox unchanged.
        /// </summary>
        public object GetGroupState(string property)
        {
            switch (property)
            {
                case "SelectedAstroDimSubMode":
                    if (this.AstroDimSubMode != null)
                    {
                        return this.ScheduleGroupValidation(this.AstroDimSubMode.Value, ref this.customGrpBox);
                    }

                    break;
                case "RSOutputLevel1":
                    if (this.AstroDimSubMode != null)
                    {
                        return this.ReferenceScheduleGroupValidation(this.AstroDimSubMode.Value, ref this.customGrpBox1);
                    }

                    break;
                case "SwitchOnFadeTimeValue":
                    // Validation runs when at least one of the three fade properties is set;
                    // otherwise the previous fade timing state is returned as it stands.
                    if (this.AstroDimFadeTime != null || this.SwitchOnFadeTime != null || this.SwitchOffFadeTime != null)
                    {
                        return this.FadeTimingGroupValidation(ref this.fadeTimingGrpBox);
                    }

                    return this.fadeTimingGrpBox;
                default:
                    return this.customGrpBox;
            }

            return this.customGrpBox;
        }
        /// <summary>
        /// Lazy iterator: no group state is computed until the result is enumerated, and
        /// enumerating it twice validates twice.
        /// </summary>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (string tabName in propertyList)
            {
                yield return (CustomGroupBoxDM)this.GetGroupState(tabName);
            }
        }
        /// <summary>
        /// GetPropertyState method.
        /// </summary>
        /// <typeparam name="T">T Value</typeparam>
        /// <param name="action">the action</param>
        /// <returns>returning PropertyState</returns>
        public override PropertyStates GetPropertyState<T>(System.Linq.Expressions.Expression<Func<T>> action)
        {
            // Names are taken the same way as in GetGroupState; a lambda that is not a plain
            // member access falls through to Black.
            string propertyName = string.Empty;
            if (action.Body is System.Linq.Expressions.MemberExpression)
            {
                propertyName = ((System.Linq.Expressions.MemberExpression)((action).Body)).Member.Name;
            }

            // The plain level names use the summary colour path, which gives black on a locked
            // tab, and the RSOutputLevel keys use the editor path, which gives gray; any null
            // level gives Black.
            switch (propertyName)
            {
                case "NominalLevel":
                    if (this.NominalLevel != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.NominalLevel, true);
                    }

                    break;
                case "DimLevel1":
                    if (this.DimLevel1 != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.DimLevel1, true);
                    }

                    break;
                case "DimLevel2":
                    if (this.DimLevel2 != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.DimLevel2, true);
                    }

                    break;
                case "DimLevel3":
                    if (this.DimLevel3 != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.DimLevel3, true);
                    }

                    break;
                case "DimLevel4":
                    if (this.DimLevel4 != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.DimLevel4, true);
                    }

                    break;
                // RSOutputLevel keys are shifted by one: RSOutputLevel1 is NominalLevel and
                // RSOutputLevel2 to RSOutputLevel5 are DimLevel1 to DimLevel4.
                case "RSOutputLevel1":
                    if (this.NominalLevel != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.NominalLevel, false);
                    }

                    break;
                case "RSOutputLevel2":
                    if (this.DimLevel1 != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.DimLevel1, false);
                    }

                    break;
                case "RSOutputLevel3":
                    if (this.DimLevel2 != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.DimLevel2, false);
                    }

                    break;
                case "RSOutputLevel4":
                    if (this.DimLevel3 != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.DimLevel3, false);
                    }

                    break;
                case "RSOutputLevel5":
                    if (this.DimLevel4 != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.DimLevel4, false);
                    }

                    break;
            }

            return PropertyStates.Black;
        }

        /// <summary>
        /// On an editable tab a level is red when it is below max(PhysicalMinValue,
        /// MinDimmingRange) or above MaxDimmingRange, and black otherwise or when it equals Off.
        /// With a physical minimum of 10, a MinDimmingRange of 5 and a maximum of 100, a level of 8
        /// is red and 50 is black.
        /// </summary>
        private PropertyStates GetColorBasedonOutputLevelvalueUI(PropertyBase<double> outputlevel, bool isSummary = false)
        {
            if (this.IsFeatureTabEnabledForEditing())
            {
                // The bounds round-trip through text; if a parse fails, TryParse leaves the target
                // at 0.
                double.TryParse(this.MinDimmingRange.ToString(), out this.warningLevel);
                double warningvalue = Convert.ToDouble(Math.Max(this.PhysicalMinValue, this.warningLevel));

                double diffvalue;
                double.TryParse(this.MaxDimmingRange.ToString(), out diffvalue);

                if (outputlevel.Value == outputlevel.Off)
                {
                    return PropertyStates.Black;
                }
                else if (outputlevel.Value < warningvalue || outputlevel.Value > diffvalue)
                {
                    return PropertyStates.Red;
                }
                else
                {
                    return PropertyStates.Black;
                }
            }
            else
            {
                // A locked tab shows levels in black for the summary and gray in the editor.
                if (isSummary)
                {
                    return PropertyStates.Black;
                }
                else
                {
                    return PropertyStates.Gray;
                }
            }
        }

        /// <summary>
        /// Writes the clock times of Steps 2 to 5 into the ref strings according to
        /// AstroDimSubMode.Value. Only the HH:mm part is formatted, so times wrap past midnight and
        /// the date used does not matter.
        /// </summary>
        private void GetReferenceScheduleTime(
           ref string referenceScheduleTime2,
           ref string referenceScheduleTime3,
           ref string referenceScheduleTime4,
           ref string referenceScheduleTime5,
           int dimStartTime,
           int dimDuration1,
           int dimDuration2,
           int dimDuration3,
           int midnightShift)
        {
            if (this.AstroDimSubMode.Value == 0)
            {
                // With a virtual midnight of 00:00, a start of 120 and durations of 60, 120 and
                // 90, the steps are 22:00, 23:00, 01:00 and 02:30.
                TimeSpan startTime = new TimeSpan(0, 0, dimStartTime, 0, 0);
                DateTime pVirtualMidnightTime = DataModelHelper.Instance.GetVirtualMidnight(midnightShift);
                TimeSpan duration1 = new TimeSpan(0, 0, dimDuration1, 0, 0);
                TimeSpan duration2 = new TimeSpan(0, 0, dimDuration2, 0, 0);
                TimeSpan duration3 = new TimeSpan(0, 0, dimDuration3, 0, 0);

                // In astro mode Step 2 is counted backwards from the virtual midnight and each
                // later step is counted forwards from the one before.
                DateTime step2 = pVirtualMidnightTime.Subtract(startTime);
                DateTime step3 = step2.Add(duration1);
                DateTime step4 = step3.Add(duration2);
                DateTime step5 = step4.Add(duration3);

                referenceScheduleTime2 = step2.ToString("HH:mm");
                referenceScheduleTime3 = step3.ToString("HH:mm");
                referenceScheduleTime4 = step4.ToString("HH:mm");
                referenceScheduleTime5 = step5.ToString("HH:mm");
            }
            else if (this.AstroDimSubMode.Value == 1)
            {
                // In time mode a start of 1200 with durations of 60, 120 and 90 gives 20:00,
                // 21:00, 23:00 and 00:30.
                TimeSpan startTime = new TimeSpan(0, 0, dimStartTime, 0, 0);
                DateTime pVirtualMidnightTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0, 0);
                TimeSpan duration1 = new TimeSpan(0, 0, dimDuration1, 0, 0);
                TimeSpan duration2 = new TimeSpan(0, 0, dimDuration2, 0, 0);
                TimeSpan duration3 = new TimeSpan(0, 0, dimDuration3, 0, 0);

                DateTime step2 = pVirtualMidnightTime.Add(startTime);
                DateTime step3 = step2.Add(duration1);
                DateTime step4 = step3.Add(duration2);
                DateTime step5 = step4.Add(duration3);

                referenceScheduleTime2 = step2.ToString("HH:mm");
                referenceScheduleTime3 = step3.ToString("HH:mm");
                referenceScheduleTime4 = step4.ToString("HH:mm");
                referenceScheduleTime5 = step5.ToString("HH:mm");
            }
            else if (this.AstroDimSubMode.Value == 2)
            {
                // In SD triggered mode the start time is not used; durations of 60, 120 and 90
                // count from 00:00 to give Steps 3 to 5 of 01:00, 03:00 and 04:30.
                DateTime pVirtualMidnightTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0, 0);

                TimeSpan duration1 = new TimeSpan(0, 0, dimDuration1, 0, 0);
                TimeSpan duration2 = new TimeSpan(0, 0, dimDuration2, 0, 0);
                TimeSpan duration3 = new TimeSpan(0, 0, dimDuration3, 0, 0);

                DateTime step2 = pVirtualMidnightTime.Add(duration1);
                DateTime step3 = step2.Add(duration2);
                DateTime step4 = step3.Add(duration3);

                // Step 2 shows the marker "SD" instead of a clock time.
                referenceScheduleTime2 = "SD";
                referenceScheduleTime3 = step2.ToString("HH:mm");
                referenceScheduleTime4 = step3.ToString("HH:mm");
                referenceScheduleTime5 = step4.ToString("HH:mm");
            }
        }

        private string GetTime(string value)
        {
            string strHrs, strMns;
            // Uses the current culture to parse, so the caller's string must be formatted the same
            // way; all the fade getters format with the current culture.
            int time = Convert.ToInt32(Convert.ToDouble(value));
            // Convert.ToInt32 rounds halves to even, so "90.5" becomes 90, giving hours 1 and
            // minutes 30 and the result "1:30"; minutes are padded to two digits, hours are not.
            int hours = time / 60;
            int minutes = Math.Abs(time) % 60;
            strHrs = hours.ToString();
            strMns = string.Format("{0:00}", minutes);
            return strHrs + ":" + strMns;
        }

        /// <summary>
        /// Astro sub mode sets an Info state with the schedule tooltip; every other sub mode clears
        /// both the alert and the tooltip.
        /// </summary>
        private CustomGroupBoxDM ScheduleGroupValidation(int astroDimSubMode, ref CustomGroupBoxDM custDM)
        {
            if (astroDimSubMode == 0)
            {
                custDM.AlertStatus = AlertStatus.Info;
                custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_ScheduleTooltip);
            }
            else
            {
                custDM.AlertStatus = AlertStatus.None;
                custDM.Tooltip = string.Empty;
            }

            return custDM;
        }

        /// <summary>
        /// Checks run in order of priority: a level outside its own MinValue and MaxValue gives
        /// Error, a level below the physical minimum gives a Warning, and otherwise the state is
        /// None. Off levels are exempt throughout. If any level is null, astro mode shows an Info
        /// tooltip about the start time instead.
        /// </summary>
        private object ReferenceScheduleGroupValidation(int astroBasedMode, ref CustomGroupBoxDM customGrpBox1)
        {
            if (this.NominalLevel != null && this.DimLevel1 != null && this.DimLevel2 != null && this.DimLevel3 != null && this.DimLevel4 != null)
            {
                // The range check writes into the same group box, so an Error result is returned
                // at once and is never replaced by the warning test.
                if (this.OutputLevelRangeValidation(ref customGrpBox1).AlertStatus == AlertStatus.Error)
                {
                    return customGrpBox1;
                }
                else if ((this.NominalLevel.Value != this.NominalLevel.Off && this.NominalLevel.Value < this.PhysicalMinValue) ||
                    (this.DimLevel1.Value != this.DimLevel1.Off && this.DimLevel1.Value < this.PhysicalMinValue) ||
                    (this.DimLevel2.Value != this.DimLevel2.Off && this.DimLevel2.Value < this.PhysicalMinValue) ||
                    (this.DimLevel3.Value != this.DimLevel3.Off && this.DimLevel3.Value < this.PhysicalMinValue) ||
                    (this.DimLevel4.Value != this.DimLevel4.Off && this.DimLevel4.Value < this.PhysicalMinValue))
                {
                    // The tooltip shows the physical minimum rounded to two decimals, so 9.876 is
                    // shown as 9.88.
                    customGrpBox1.AlertStatus = AlertStatus.Warning;
                    customGrpBox1.Tooltip = string.Format(Resources.Properties.Resources.IDS_TDOutOfRange, Math.Round(this.PhysicalMinValue, 2));
                }
                else
                {
                    customGrpBox1.AlertStatus = AlertStatus.None;
                    customGrpBox1.Tooltip = string.Empty;
                }
            }
            else if (astroBasedMode == 0)
            {
                // This branch runs only when a level is null, so no range checks run here.
                customGrpBox1.AlertStatus = AlertStatus.Info;
                customGrpBox1.Tooltip = string.Format(Resources.Properties.Resources.IDS_AstroDim_StartTime);
            }
            else
            {
                customGrpBox1.AlertStatus = AlertStatus.None;
                customGrpBox1.Tooltip = string.Empty;
            }

            return customGrpBox1;
        }

        /// <summary>
        /// Sets Error with the invalid-from-file tooltip when any non-Off level lies outside its
        /// MinValue and MaxValue; otherwise the state is cleared. The caller must ensure that all
        /// five levels are set.
        /// </summary>
        private CustomGroupBoxDM OutputLevelRangeValidation(ref CustomGroupBoxDM customGrpBox1)
        {
            if ((this.NominalLevel.Value != this.NominalLevel.Off && (this.NominalLevel.Value < this.NominalLevel.MinValue || this.NominalLevel.Value > this.NominalLevel.MaxValue)) ||
                (this.DimLevel1.Value != this.DimLevel1.Off && (this.DimLevel1.Value < this.DimLevel1.MinValue || this.DimLevel1.Value > this.DimLevel1.MaxValue)) ||
                (this.DimLevel2.Value != this.DimLevel2.Off && (this.DimLevel2.Value < this.DimLevel2.MinValue || this.DimLevel2.Value > this.DimLevel2.MaxValue)) ||
                (this.DimLevel3.Value != this.DimLevel3.Off && (this.DimLevel3.Value < this.DimLevel3.MinValue || this.DimLevel3.Value > this.DimLevel3.MaxValue)) ||
                (this.DimLevel4.Value != this.DimLevel4.Off && (this.DimLevel4.Value < this.DimLevel4.MinValue || this.DimLevel4.Value > this.DimLevel4.MaxValue)))
            {
                customGrpBox1.AlertStatus = AlertStatus.Error;
                customGrpBox1.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else
            {
                if (this.NominalLevel.Value != this.NominalLevel.Off)
                {
                    if (this.NominalLevel.Value < this.NominalLevel.MinValue || this.NominalLevel.Value > this.NominalLevel.MaxValue)
                    {
                        customGrpBox1.AlertStatus = AlertStatus.Error;
                        customGrpBox1.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, this.NominalLevel.Value);
                        return customGrpBox1;
                    }
                }

                if (this.DimLevel1.Value != this.DimLevel1.Off)
                {
                    if (this.DimLevel1.Value < this.DimLevel1.MinValue || this.DimLevel1.Value > this.DimLevel1.MaxValue)
                    {
                        customGrpBox1.AlertStatus = AlertStatus.Error;
                        customGrpBox1.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, this.DimLevel1.Value);
                        return customGrpBox1;
                    }
                }

                if (this.DimLevel2.Value != this.DimLevel2.Off)
                {
                    if (this.DimLevel2.Value < this.DimLevel2.MinValue || this.DimLevel2.Value > this.DimLevel2.MaxValue)
                    {
                        customGrpBox1.AlertStatus = AlertStatus.Error;
                        customGrpBox1.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, this.DimLevel2.Value);
                        return customGrpBox1;
                    }
                }

                if (this.DimLevel3.Value != this.DimLevel3.Off)
                {
                    if (this.DimLevel3.Value < this.DimLevel3.MinValue || this.DimLevel3.Value > this.DimLevel3.MaxValue)
                    {
                        customGrpBox1.AlertStatus = AlertStatus.Error;
                        customGrpBox1.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, this.DimLevel3.Value);
                        return customGrpBox1;
                    }
                }

                if (this.DimLevel4.Value != this.DimLevel4.Off)
                {
                    if (this.DimLevel4.Value < this.DimLevel4.MinValue || this.DimLevel4.Value > this.DimLevel4.MaxValue)
                    {
                        customGrpBox1.AlertStatus = AlertStatus.Error;
                        customGrpBox1.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, this.DimLevel4.Value);
                        return customGrpBox1;
                    }
                }

                // Clearing is needed because the group box is reused, so an earlier Error would
                // otherwise remain.
                customGrpBox1.AlertStatus = AlertStatus.None;
                customGrpBox1.Tooltip = string.Empty;
            }

            return customGrpBox1;
        }

        /// <summary>
        /// On an editable tab each fade value is looked up in its allowed list, and any value that
        /// is not found marks the group Error; a locked tab always clears the state.
        /// </summary>
        private CustomGroupBoxDM FadeTimingGroupValidation(ref CustomGroupBoxDM fadeTimingGrpBox)
        {
            if (this.IsFeatureTabEnabledForEditing())
            {
                // The 2DIM switch-off list is built from the property's own MinValue, MaxValue and
                // Multiplier, whereas the other lists take no arguments.
                if (this.Is2DimDeviceSameAs4Dim)
                {
                    if (ConstantListValues.Instance.AstroDimSwitchOnRangeValuesFor2DIM() != null && this.SwitchOnFadeTime != null)
                    {
                        this.switchonFadetime = ConstantListValues.Instance.AstroDimSwitchOnRangeValuesFor2DIM().Find(x => x.Key == this.SwitchOnFadeTime.Value);
                    }

                    if (ConstantListValues.Instance.AstroDimRangeValuesFor2Dim() != null && this.AstroDimFadeTime != null)
                    {
                        this.astrodimfadeTime = ConstantListValues.Instance.AstroDimRangeValuesFor2Dim().Find(x => x.Key == this.AstroDimFadeTime.Value);
                    }

                    if (ConstantListValues.Instance.AstroDimSwitchOffRangeValuesFor2Dim(this.SwitchOffFadeTime.MinValue, this.SwitchOffFadeTime.MaxValue, this.SwitchOffFadeTime.Multiplier) != null)
                    {
                        this.switchoffFadeTime = ConstantListValues.Instance.AstroDimSwitchOffRangeValuesFor2Dim(this.SwitchOffFadeTime.MinValue, this.SwitchOffFadeTime.MaxValue, this.SwitchOffFadeTime.Multiplier).Find(x => x.Key == this.SwitchOffFadeTime.Value);
                    }
                }
                else
                {
                    // When a list is null or its property is null, the lookup is skipped and the
                    // result stored by the previous call is kept.
                    if (ConstantListValues.Instance.AstroDimRangeValues() != null && this.AstroDimFadeTime != null)
                    {
                        this.astrodimfadeTime = ConstantListValues.Instance.AstroDimRangeValues().Find(x => x.Key == this.AstroDimFadeTime.Value);
                    }

                    if (ConstantListValues.Instance.AstroDimSwitchOffRangeValues() != null && this.SwitchOffFadeTime != null)
                    {
                        this.switchoffFadeTime = ConstantListValues.Instance.AstroDimSwitchOffRangeValues().Find(x => x.Key == this.SwitchOffFadeTime.Value);
                    }

                    if (ConstantListValues.Instance.AstroDimSwitchOnRangeValues() != null && this.SwitchOnFadeTime != null)
                    {
                        this.switchonFadetime = ConstantListValues.Instance.AstroDimSwitchOnRangeValues().Find(x => x.Key == this.SwitchOnFadeTime.Value);
                    }
                }

                // One missing fade value is enough to flag the whole group; the keys are compared
                // exactly, so 12.5 does not match a list key of 12.
                if (this.switchonFadetime.Value == null || this.astrodimfadeTime.Value == null || this.switchoffFadeTime.Value == null)
                {
                    fadeTimingGrpBox.AlertStatus = AlertStatus.Error;
                    fadeTimingGrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else
                {
                    fadeTimingGrpBox.AlertStatus = AlertStatus.None;
                    fadeTimingGrpBox.Tooltip = string.Empty;
                }
            }
            else
            {
                // A locked tab clears any earlier error, so flags left from an editable state are
                // not carried over.
                fadeTimingGrpBox.AlertStatus = AlertStatus.None;
                fadeTimingGrpBox.Tooltip = string.Empty;
            }

            return fadeTimingGrpBox;
        }
    }
}
