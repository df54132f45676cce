/*
 * Holds the settings of a dimming feature whose reference schedule moves between a power-on level
 * and two dim levels, with an astro-based or time-based sub mode, a location and a fade time, and
 * turns them into summaries and validation states for display. ToSummary picks one of two
 * summaries, for the Astro3DIM or the StepDIM feature type, and both read the same PowerOnLevel,
 * dim level and DimFadeTime properties. Colours come from GetPropertyState and group alerts from
 * GetGroupState, both keyed by a property name taken from a lambda. Level checks map levels
 * through the T4TLevelValues table and compare them with a physical minimum taken from
 * PMLFixedValue or from the FeatureOperatingCurrent given to the constructor. The validation
 * methods write into CustomGroupBoxDM objects held in this instance's fields and return them, so
 * repeated calls share and overwrite the same objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [Serializable]
    public class FeatureAstroDim3Dim : FeatureBase
    {
        /// <summary>
        /// Scratch location that GetSelectedLocationName overwrites with the coordinates it is
        /// asked about before matching them against LocationList; the summary also uses it to turn
        /// UTCTimeShift offsets into time zone text.
        /// </summary>
        [NonSerialized]
        private readonly LocationParameters location = new LocationParameters();

        /// <summary>
        /// Set only by the one-argument constructor; when it is null, IsPMLFixed starts true and
        /// PhysicalMinValue reads PMLFixedValue instead of this object's PhysicalMinLevel.
        /// </summary>
        private readonly FeatureOperatingCurrent featureOperatingCurrent;
        private bool isPMLFixed;
        private bool showDayLightSaving;
        private bool isManual = true;
        private double physicalMinValue;
        private FeatureDimmingMode featureDimmingMode;
        /// <summary>
        /// Shared status objects that the validation methods mutate and return. customGrpBox is
        /// also the fallback GetGroupState returns for unknown or unset cases, and
        /// referenceScheduleGroupStatus is shared by six property names, so its state always
        /// reflects the most recent of those checks.
        /// </summary>
        private CustomGroupBoxDM customGrpBox = new CustomGroupBoxDM();
        private CustomGroupBoxDM customGrpBox1 = new CustomGroupBoxDM();
        private CustomGroupBoxDM customStepDim3DIM = new CustomGroupBoxDM();
        private CustomGroupBoxDM fadeTime3DIMgrpBox = new CustomGroupBoxDM();
        private CustomGroupBoxDM referenceScheduleGroupStatus = new CustomGroupBoxDM();
        /// <summary>
        /// These three level properties use backing fields marked NonSerialized, so binary
        /// serialization skips them, while the auto-implemented PropertyBase properties below are
        /// not excluded.
        /// </summary>
        [NonSerialized]
        private PropertyBase<double> dimLevel13Dim;
        [NonSerialized]
        private PropertyBase<double> dimLevel23Dim;
        [NonSerialized]
        private PropertyBase<double> powerOnLevel;

        /// <summary>
        /// featureOperatingCurrent is never assigned on this path, so the comparison always yields
        /// true and PhysicalMinValue will use PMLFixedValue.
        /// </summary>
        public FeatureAstroDim3Dim()
        {
            this.IsPMLFixed = this.featureOperatingCurrent == null;
        }

        /// <summary>
        /// Passing null here gives the same state as the parameterless constructor: IsPMLFixed is
        /// true.
        /// </summary>
        public FeatureAstroDim3Dim(FeatureOperatingCurrent featureOperatingCurrent)
        {
            this.featureOperatingCurrent = featureOperatingCurrent;
            this.IsPMLFixed = this.featureOperatingCurrent == null;
        }

        #region public properties

        /// <summary>
        /// Chooses where PhysicalMinValue comes from. It can be set to false publicly, after which
        /// PhysicalMinValue reads featureOperatingCurrent.
        /// </summary>
        public bool IsPMLFixed
        {
            get
            {
                return this.isPMLFixed;
            }

            set
            {
                this.isPMLFixed = value;
            }
        }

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

        /// <summary>
        /// Value 0 is shown as astro-based in the summary and triggers the Info alerts in
        /// ScheduleGroupValidation and ReferenceScheduleGroupValidation; any other value is shown
        /// as time-based.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> AstoBasedMode
        {
            get;
            set;
        }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimFadeTime
        {
            get;
            set;
        }

        /// <summary>
        /// Lengths in minutes of the two dim windows; GetReferenceScheduleTimeValues centres each
        /// window on its shift, half before and half after.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimLength1
        {
            get;
            set;
        }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimLength2
        {
            get;
            set;
        }

        /// <summary>
        /// Holds a level that is looked up in the Dali column of T4TLevelValues before display or
        /// range checks. The Astro3DIM summary uses it for both step 2 and step 4.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<double> DimLevel1_lanviDor
        {
            get
            {
                return this.dimLevel13Dim;
            }

            set
            {
                this.dimLevel13Dim = value;
            }
        }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<double> DimLevel2_lanviDor
        {
            get
            {
                return this.dimLevel23Dim;
            }

            set
            {
                this.dimLevel23Dim = value;
            }
        }

        /// <summary>
        /// Offsets in minutes from the virtual midnight to the centre of each dim window.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimShift1
        {
            get;
            set;
        }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimShift2
        {
            get;
            set;
        }

        public override bool DisplayInSummary
        {
            get { return true; }
        }

        /// <summary>
        /// DisplayInSummary is constant true here, so this and the StepDIM variant below reduce to
        /// IsFeatureTabEnabledForEditing for their feature type.
        /// </summary>
        public bool FeaturetobeComparedForAstroDim
        {
            get { return this.DisplayInSummary && this.IsFeatureTabEnabledForEditing(FeatureType.Astro3DIM); }
        }

        public bool FeaturetobeComparedForStepDim
        {
            get { return this.DisplayInSummary && this.IsFeatureTabEnabledForEditing(FeatureType.StepDIM); }
        }

        public override int FeatureOrder
        {
            get
            {
                return 14;
            }
        }

        [Resetable(true)]
        public PropertyBase<double> Latitude
        {
            get;
            set;
        }

        public ObservableCollection<LocationParameters> LocationList
        {
            get;
            set;
        }

        public string LocationName
        {
            get;
            set;
        }

        [Resetable(true)]
        public PropertyBase<double> Longitude
        {
            get;
            set;
        }

        public int MidnightShift
        {
            get;
            set;
        }

        /// <summary>
        /// Used as a Dali key into T4TLevelValues by the colour and validation helpers, but
        /// returned as is by PhysicalMinValue.
        /// </summary>
        public double PMLFixedValue
        {
            get;
            set;
        }

        [Resetable(true)]
        public PropertyBase<double> PowerOnLevel
        {
            get
            {
                return this.powerOnLevel;
            }

            set
            {
                this.powerOnLevel = value;
            }
        }

        /// <summary>
        /// With IsPMLFixed false this needs a non-null featureOperatingCurrent, which only the
        /// one-argument constructor can supply.
        /// </summary>
        public double PhysicalMinValue
        {
            get
            {
                return this.IsPMLFixed
                ? this.PMLFixedValue
                : this.featureOperatingCurrent.PhysicalMinLevel;
            }
        }

        /// <summary>
        /// The upper bound that output values, after table mapping, must not exceed in the colour
        /// helpers; MinDimmingRange below is combined with the physical minimum as the lower bound.
        /// </summary>
        public double MaxDimmingRange
        {
            get;
            set;
        }

        public double MinDimmingRange
        {
            get;
            set;
        }

        /// <summary>
        /// Pairs whose values are parsed by GetTime as a number of seconds; the summaries index
        /// this list by position with DimFadeTime.Value.
        /// </summary>
        public List<KeyValuePair<int, string>> SourceDimFadeTime
        {
            get;
            set;
        }

        [Resetable(true)]
        public PropertyBase<double> UTCTimeShift
        {
            get;
            set;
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
        /// Resolves the selected mode to the matching entry of ModesCollection by Value. It returns
        /// null when no mode is selected, when featureDimmingMode is null, or when no entry has
        /// that Value.
        /// </summary>
        public CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> SelectedDimmingMode
        {
            get
            {
                if (this.featureDimmingMode != null && this.featureDimmingMode.SelectedDimmingMode != null)
                {
                    return this.featureDimmingMode.ModesCollection.Find(x => x.Value == this.featureDimmingMode.SelectedDimmingMode.Value);
                }

                return null;
            }
        }

        public override List<string> SupportedDimmingModes { get; set; }

        public List<string> SupportedDimmingModesBasedOnFeature
        {
            get;
            set;
        }

        public ObservableCollection<CustomAstroDimSubModes<string, int, bool>> ListofAstroDimSubMode
        {
            get;
            set;
        }

        #endregion public properties

        #region Public Methods

        /// <summary>
        /// Builds the Astro3DIM summary in four groups: sub mode, location, fade timing and a
        /// six-step reference schedule. Each row carries programmed and default values, raw and as
        /// display text, as the sub-mode row shows with its numeric values followed by the
        /// astro/time labels.
        /// </summary>
        public FeatureSummary AD3DIMSummary()
        {
            FeatureSummary featureSummary = new FeatureSummary(DataModelHelper.Instance.GetFeatureTitle(Resources.Properties.Resources.IDS_AstroDIM), this.FeaturetobeComparedForAstroDim, this.Programming, this.IsFeatureDisplayedInUI);
            FeatureSummaryGroup auto = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_SubMode"));
            FeatureSummaryGroup location3Dim = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_Location"));
            FeatureSummaryGroup timing = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_FadeTiming"));
            FeatureSummaryGroup referenceSchedule = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_ReferenceSchedule"));

            featureSummary.Groups.Add(auto);
            featureSummary.Groups.Add(location3Dim);
            featureSummary.Groups.Add(timing);
            featureSummary.Groups.Add(referenceSchedule);

            auto.Properties = new List<FeatureSummaryProperty>();
            location3Dim.Properties = new List<FeatureSummaryProperty>();
            timing.Properties = new List<FeatureSummaryProperty>();
            referenceSchedule.Properties = new List<FeatureSummaryProperty>();

            // The first four receive the programmed schedule times, the last four the default
            // times; the out parameters of GetReferenceScheduleTimeValues are filled in a
            // non-sequential order, as noted there.
            string dt1 = string.Empty, dt2 = string.Empty, dt3 = string.Empty, dt4 = string.Empty, dt5 = string.Empty, dt6 = string.Empty, dt7 = string.Empty, dt8 = string.Empty;

            // Programmed times use MidnightShift while default times use a shift of 0, so the two
            // columns can differ even when the shift and length values equal their defaults.
            this.GetReferenceScheduleTimeValues(out dt1, out dt2, out dt3, out dt4, this.DimShift1.Value, this.DimShift2.Value, this.DimLength1.Value, this.DimLength2.Value, this.MidnightShift);
            this.GetReferenceScheduleTimeValues(out dt5, out dt6, out dt7, out dt8, this.DimShift1.DefaultValue, this.DimShift2.DefaultValue, this.DimLength1.DefaultValue, this.DimLength2.DefaultValue, 0);

            // Converts every fade time value into mm:ss text; SourceDimFadeTime must be set, since
            // Select on a null list throws ArgumentNullException.
            var listValues = this.AstroDimFadeTime(this.SourceDimFadeTime);

            // A stored 0 is labelled astro-based, any other value time-based; the same mapping is
            // applied to the default and programmed values.
            var subModeDefualtMode = this.AstoBasedMode.DefaultValue == 0 ? Resources.Properties.Resources.IDS_AstroBased : Resources.Properties.Resources.IDS_TimeBased;
            var subModeProgrammedMode = this.AstoBasedMode.Value == 0 ? Resources.Properties.Resources.IDS_AstroBased : Resources.Properties.Resources.IDS_TimeBased;

            // GetPropertyState in this class only recognises level and RSOutputLevel names, so the
            // sub mode, location, latitude, longitude and time zone rows always get the colour for
            // PropertyStates.Black.
            auto.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.AstoBasedMode)), this.FeaturetobeComparedForAstroDim, LanguageHandler.GetValue("IDS_SubMode"), this.AstoBasedMode.Value, this.AstoBasedMode.DefaultValue, subModeProgrammedMode, subModeDefualtMode, string.Empty));

            // The programmed column shows LocationName as stored, while the default column is
            // looked up from the default coordinates through GetSelectedLocationName on its
            // read-only path, falling back to "Customized" if no entry matches exactly.
            location3Dim.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.LocationName)), this.FeaturetobeComparedForAstroDim, LanguageHandler.GetValue("IDS_Location"), this.LocationName, this.GetSelectedLocationName(this.Latitude.DefaultValue, this.Longitude.DefaultValue, this.UTCTimeShift.DefaultValue), this.LocationName, this.GetSelectedLocationName(this.Latitude.DefaultValue, this.Longitude.DefaultValue, this.UTCTimeShift.DefaultValue), string.Empty));
            location3Dim.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.Latitude)), this.FeaturetobeComparedForAstroDim, LanguageHandler.GetValue("IDS_Latitude"), this.Latitude.Value, this.Latitude.DefaultValue, this.Latitude.Value, this.Latitude.DefaultValue, string.Empty));
            location3Dim.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.Longitude)), this.FeaturetobeComparedForAstroDim, LanguageHandler.GetValue("IDS_Longitude"), this.Longitude.Value, this.Longitude.DefaultValue, this.Longitude.Value, this.Longitude.DefaultValue, string.Empty));
            // Both offsets pass through the shared location object to become time zone text, so
            // the displayed text depends only on the offset values.
            location3Dim.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.UTCTimeShift)), this.FeaturetobeComparedForAstroDim, LanguageHandler.GetValue("IDS_TimeZone"), this.location.GetUTCFromOffset(this.UTCTimeShift.Value), this.location.GetUTCFromOffset(this.UTCTimeShift.DefaultValue), this.location.GetUTCFromOffset(this.UTCTimeShift.Value), this.location.GetUTCFromOffset(this.UTCTimeShift.DefaultValue), string.Empty));

            // Switch-on and switch-off fade times are always shown as OFF in every column and in
            // black.
            timing.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.FeaturetobeComparedForAstroDim, LanguageHandler.GetValue("IDS_SwitchOnFadeTime"), Resources.Properties.Resources.IDS_OFF, Resources.Properties.Resources.IDS_OFF, Resources.Properties.Resources.IDS_OFF, Resources.Properties.Resources.IDS_OFF, string.Empty));
            // With more than one fade time entry, DimFadeTime.Value and DefaultValue are used as
            // positions in the list, not as keys, so both must lie between 0 and Count - 1; with
            // zero or one entry the row shows OFF instead.
            timing.Properties.Add(listValues.Count > 1
                                     ? new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimFadeTime)), this.FeaturetobeComparedForAstroDim, LanguageHandler.GetValue("IDS_AstroDIMFadeTime"), listValues[this.DimFadeTime.Value].Value + " (mm:ss)", listValues[this.DimFadeTime.DefaultValue].Value + " (mm:ss)", listValues[this.DimFadeTime.Value].Value + " (mm:ss)", listValues[this.DimFadeTime.DefaultValue].Value + " (mm:ss)", string.Empty)
                                     : new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.FeaturetobeComparedForAstroDim, LanguageHandler.GetValue("IDS_AstroDIMFadeTime"), Resources.Properties.Resources.IDS_OFF, Resources.Properties.Resources.IDS_OFF, Resources.Properties.Resources.IDS_OFF, Resources.Properties.Resources.IDS_OFF, string.Empty));

            timing.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.FeaturetobeComparedForAstroDim, LanguageHandler.GetValue("IDS_SwitchOffFadeTime"), Resources.Properties.Resources.IDS_OFF, Resources.Properties.Resources.IDS_OFF, Resources.Properties.Resources.IDS_OFF, Resources.Properties.Resources.IDS_OFF, string.Empty));

            // Step 1 is the switch-on point at the power-on level; the percentage is the table
            // output for the stored level, or 0 when the level is 0.
            referenceSchedule.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.PowerOnLevel)), this.FeaturetobeComparedForAstroDim, @"Step 1", Resources.Properties.Resources.IDS_ON + " " + string.Format("{0}%", this.Get3DIMOutputValues(this.PowerOnLevel.Value)), Resources.Properties.Resources.IDS_ON + " " + string.Format("{0}%", this.Get3DIMOutputValues(this.PowerOnLevel.DefaultValue)), Resources.Properties.Resources.IDS_ON + " " + string.Format("{0}%", this.Get3DIMOutputValues(this.PowerOnLevel.Value)), Resources.Properties.Resources.IDS_ON + " " + string.Format("{0}%", this.Get3DIMOutputValues(this.PowerOnLevel.DefaultValue)), string.Empty));
            // Step 2 begins the first dim window at dt1, its start time, and drops to dim level 1.
            // Example: with a virtual midnight of 00:00, DimShift1 30 and DimLength1 240, this
            // shows 22:30.
            referenceSchedule.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimLevel1_lanviDor)), this.FeaturetobeComparedForAstroDim, @"Step 2", dt1 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.Value)), dt5 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.DefaultValue)), dt1 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.Value)), dt5 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.DefaultValue)), string.Empty));
            // Step 3 begins the second dim window at dt2 (the start of window two) with dim level
            // 2.
            referenceSchedule.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimLevel2_lanviDor)), this.FeaturetobeComparedForAstroDim, @"Step 3", dt2 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel2_lanviDor.Value)), dt6 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel2_lanviDor.DefaultValue)), dt2 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel2_lanviDor.Value)), dt6 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel2_lanviDor.DefaultValue)), string.Empty));

            // Step 4 uses the end of the second window (dt3/dt7) and goes back to dim level 1. It
            // reuses DimLevel1_lanviDor for both colour and value.
            referenceSchedule.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimLevel1_lanviDor)), this.FeaturetobeComparedForAstroDim, @"Step 4", dt3 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.Value)), dt7 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.DefaultValue)), dt3 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.Value)), dt7 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.DefaultValue)), string.Empty));
            // Step 5 is the end of the first window (dt4 here), where the level returns to
            // PowerOnLevel.
            referenceSchedule.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.PowerOnLevel)), this.FeaturetobeComparedForAstroDim, @"Step 5", dt4 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.PowerOnLevel.Value)), dt8 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.PowerOnLevel.DefaultValue)), dt4 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.PowerOnLevel.Value)), dt8 + "(hh:mm) " + string.Format("{0}%", this.Get3DIMOutputValues(this.PowerOnLevel.DefaultValue)), string.Empty));
            // Step 6 is a fixed OFF at 0% in every column, independent of any property.
            referenceSchedule.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.FeaturetobeComparedForAstroDim, @"Step 6", Resources.Properties.Resources.IDS_OFF + " " + string.Format("{0}%", 0), Resources.Properties.Resources.IDS_OFF + " " + string.Format("{0}%", 0), Resources.Properties.Resources.IDS_OFF + " " + string.Format("{0}%", 0), Resources.Properties.Resources.IDS_OFF + " " + string.Format("{0}%", 0), string.Empty));

            return featureSummary;
        }

        /// <summary>
        /// Returns true when no dimming mode is selected or the type is neither Astro3DIM nor
        /// StepDIM; otherwise the helper decides using the selected mode's Value and the mode names
        /// filtered for that feature.
        /// </summary>
        public bool IsFeatureTabEnabledForEditing(FeatureBase.FeatureType featureType)
        {
            if (this.SelectedDimmingMode != null)
            {
                switch (featureType)
                {
                    case FeatureType.Astro3DIM:
                        return DataModelHelper.Instance.ValidateRulesToEnableFeature(this.SelectedDimmingMode.Value, this.SupportedDimmingModesForFeature(FeatureType.Astro3DIM).ToList());
                    case FeatureType.StepDIM:
                        return DataModelHelper.Instance.ValidateRulesToEnableFeature(this.SelectedDimmingMode.Value, this.SupportedDimmingModesForFeature(FeatureType.StepDIM).ToList());
                    default:
                        return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Fills SupportedDimmingModesBasedOnFeature with the supported modes whose names contain
        /// "AstroDIM" or "StepDIM", depending on the type, and returns that same list object. Every
        /// call clears and refills it, so a list returned earlier changes with the next call.
        /// </summary>
        public IList<string> SupportedDimmingModesForFeature(FeatureType featureType)
        {
            // The list is created once and then reused; a null SupportedDimmingModes leaves it
            // empty.
            if (this.SupportedDimmingModesBasedOnFeature == null)
            {
                this.SupportedDimmingModesBasedOnFeature = new List<string>();
            }
            else
            {
                this.SupportedDimmingModesBasedOnFeature.Clear();
            }

            switch (featureType)
            {
                case FeatureType.Astro3DIM:
                    if (this.SupportedDimmingModes != null)
                    {
                        foreach (var dimmingmode in this.SupportedDimmingModes)
                        {
                            // A mode is skipped when an already added name contains it as a
                            // substring. For input "AstroDIM2", "AstroDIM" both are added, since
                            // "AstroDIM2" does not appear in "AstroDIM"; reversed, "AstroDIM" is
                            // skipped because "AstroDIM2" contains it.
                            if (!this.SupportedDimmingModesBasedOnFeature.Any(x => x.Contains(dimmingmode)))
                            {
                                if (dimmingmode.Contains("AstroDIM"))
                                {
                                    this.SupportedDimmingModesBasedOnFeature.Add(dimmingmode);
                                }
                            }
                        }
                    }

                    return this.SupportedDimmingModesBasedOnFeature;
                case FeatureType.StepDIM:
                    if (this.SupportedDimmingModes != null)
                    {
                        foreach (var dimmingmode in this.SupportedDimmingModes)
                        {
                            if (!this.SupportedDimmingModesBasedOnFeature.Any(x => x.Contains(dimmingmode)))
                            {
                                if (dimmingmode.Contains("StepDIM"))
                                {
                                    this.SupportedDimmingModesBasedOnFeature.Add(dimmingmode);
                                }
                            }
                        }
                    }

                    return this.SupportedDimmingModesBasedOnFeature;
                default:
                    // For other types the underlying SupportedDimmingModes list itself is returned
                    // unfiltered, possibly null.
                    return this.SupportedDimmingModes;
            }
        }

        /// <summary>
        /// Keeps each key and replaces each value with its mm:ss text from GetTime; order and count
        /// are preserved, so positions match the source list.
        /// </summary>
        public List<KeyValuePair<int, string>> AstroDimFadeTime(List<KeyValuePair<int, string>> deviceDescriptionFileValue)
        {
            return deviceDescriptionFileValue.Select(kvp => new KeyValuePair<int, string>(kvp.Key, this.GetTime(kvp.Value))).ToList();
        }

        /// <summary>
        /// Returns 0 for level 0; any other level must have an entry in the Dali column of
        /// T4TLevelValues, whose LogOutput text is converted to a double.
        /// </summary>
        public double Get3DIMOutputValues(double daliValue)
        {
            return Convert.ToDouble(daliValue == 0 ? "0" : DataModelHelper.Instance.T4TLevelValues.FirstOrDefault(x => x.Dali == daliValue).LogOutput);
        }

        /// <summary>
        /// Returns null when the argument or its Locations is null, otherwise a new
        /// ObservableCollection holding the same items in the same order; an empty Locations gives
        /// an empty collection.
        /// </summary>
        public ObservableCollection<LocationParameters> GetLocationList(Location objLocationData)
        {
            ObservableCollection<LocationParameters> _locationlist = null;
            if (objLocationData == null || objLocationData.Locations == null)
            {
                return _locationlist;
            }

            _locationlist = new ObservableCollection<LocationParameters>();

            foreach (LocationParameters loc in objLocationData.Locations)
            {
                _locationlist.Add(loc);
            }

            return _locationlist;
        }

        /// <summary>
        /// Finds the LocationList entry matching the given coordinates and offset and returns its
        /// name, or "Customized". With is3DimDevice true it matches nearest coordinates instead of
        /// exact ones and also writes coordinates back into Latitude, Longitude and, on a match,
        /// UTCTimeShift.
        /// </summary>
        public string GetSelectedLocationName(double latitude, double longitude, double offset, bool is3DimDevice = false)
        {
            if (this.LocationList != null)
            {
                // The doubles are cast to the Latitude and Longitude types and stored in the
                // shared scratch location, so later uses of this.location see the last coordinates
                // asked about.
                this.location.Latitude = (Latitude)latitude;
                this.location.Longitude = (Longitude)longitude;
                var timezoneShift1 = offset;
                this.location.Timezone = new UTCTimeZone(this.location.GetUTCFromOffset(timezoneShift1), timezoneShift1);

                // The non-LANVIDOR path only reads. It needs an exact coordinate match.
                if (!is3DimDevice)
                {
                    // Exact match via CoordinatesEquals; if the first match is somehow null the
                    // method falls through to the final "Customized".
                    if (this.LocationList.Any(x => x.CoordinatesEquals(this.location)))
                    {
                        var loc = this.LocationList.FirstOrDefault(x => x.CoordinatesEquals(this.location));
                        if (loc != null)
                        {
                            return loc.LocationName;
                        }
                    }
                    else
                    {
                        return "Customized";
                    }
                }
                else if (this.LocationList.Any(x => x.AnyNearestCoordinates(this.location)))
                {
                    // Snaps the feature's properties to the first nearest entry: its displayed
                    // latitude and longitude and its time zone offset replace the stored values.
                    var loc = this.LocationList.FirstOrDefault(x => x.AnyNearestCoordinates(this.location));
                    if (loc != null)
                    {
                        this.Latitude.Value = loc.Latitude.DisplayValue;
                        this.Longitude.Value = loc.Longitude.DisplayValue;
                        this.UTCTimeShift.Value = loc.Timezone.Offset;
                    }

                    var loc1 = this.LocationList.FirstOrDefault(x => x.AnyNearestCoordinates(this.location));
                    if (loc1 != null)
                    {
                        return loc1.LocationName;
                    }
                }
                else
                {
                    // Without a nearby entry, the properties take the display values of the
                    // scratch location built from the arguments, and the time zone offset is left
                    // unchanged.
                    this.Latitude.Value = this.location.Latitude.DisplayValue;
                    this.Longitude.Value = this.location.Longitude.DisplayValue;
                    return "Customized";
                }
            }

            // Reached when LocationList is null, and on the lookup paths whose FirstOrDefault
            // returns null.
            return "Customized";
        }

        /// <summary>
        /// Builds the StepDIM summary with two output levels, power-on and dim level 1, and a fade
        /// time row; DimLevel2 and the schedule times are not part of it.
        /// </summary>
        public FeatureSummary SD3DIMSummary()
        {
            FeatureSummary stepDim = new FeatureSummary(DataModelHelper.Instance.GetFeatureTitle(Resources.Properties.Resources.IDS_StepDIM), this.FeaturetobeComparedForStepDim, this.Programming, this.IsFeatureDisplayedInUI);

            FeatureSummaryGroup outputLevel = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_OutputLevels"));
            FeatureSummaryGroup timing = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_SDTiming"));

            stepDim.Groups.Add(outputLevel);
            stepDim.Groups.Add(timing);

            outputLevel.Properties = new List<FeatureSummaryProperty>();
            timing.Properties = new List<FeatureSummaryProperty>();

            var listValues = this.AstroDimFadeTime(this.SourceDimFadeTime);

            outputLevel.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.PowerOnLevel)), this.FeaturetobeComparedForStepDim, LanguageHandler.GetValue("IDS_DSPowerOnLevel"), string.Format("{0} %", this.Get3DIMOutputValues(this.PowerOnLevel.Value)), string.Format("{0} %", this.Get3DIMOutputValues(this.PowerOnLevel.DefaultValue)), string.Format("{0} %", this.Get3DIMOutputValues(this.PowerOnLevel.Value)), string.Format("{0} %", this.Get3DIMOutputValues(this.PowerOnLevel.DefaultValue)), string.Empty));
            outputLevel.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimLevel1_lanviDor)), this.FeaturetobeComparedForStepDim, LanguageHandler.GetValue("IDS_DimLevel1"), string.Format("{0} %", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.Value)), string.Format("{0} %", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.DefaultValue)), string.Format("{0} %", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.Value)), string.Format("{0} %", this.Get3DIMOutputValues(this.DimLevel1_lanviDor.DefaultValue)), string.Empty));

            // Same positional indexing rule as the Astro3DIM fade row, but this row is always
            // black and its fallback text is the literal "OFF" rather than the resource string.
            timing.Properties.Add(listValues.Count > 1
                                      ? new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.FeaturetobeComparedForStepDim, LanguageHandler.GetValue("IDS_DIMFadeTime"), listValues[this.DimFadeTime.Value].Value + " (mm:ss)", listValues[this.DimFadeTime.DefaultValue].Value + " (mm:ss)", listValues[this.DimFadeTime.Value].Value + " (mm:ss)", listValues[this.DimFadeTime.DefaultValue].Value + " (mm:ss)", string.Empty)
                                      : new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.FeaturetobeComparedForStepDim, LanguageHandler.GetValue("IDS_DIMFadeTime"), "OFF", "OFF", "OFF", "OFF", string.Empty));

            return stepDim;
        }

        /// <summary>
        /// Types other than Astro3DIM and StepDIM return null, so callers must handle a missing
        /// summary.
        /// </summary>
        public override FeatureSummary ToSummary(FeatureType featureType)
        {
            switch (featureType)
            {
                case FeatureType.Astro3DIM:
                    return this.AD3DIMSummary();
                case FeatureType.StepDIM:
                    return this.SD3DIMSummary();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps a property, named through a lambda such as () =&gt; this.PowerOnLevel, to a colour
        /// state. The three level names use the strict range check and the RSOutputLevel names use
        /// the UI variant, which tolerates missing table entries.
        /// </summary>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string propName = string.Empty;

            // Only a direct member access yields a name; any other body, such as a conversion
            // wrapping the member, leaves the name empty and the result is Black.
            if (action.Body is MemberExpression)
            {
                propName = ((MemberExpression)action.Body).Member.Name;
            }

            switch (propName)
            {
                case "PowerOnLevel":
                    if (this.PowerOnLevel != null)
                    {
                        return this.GetColorBasedonOutputLevelvalue(this.PowerOnLevel.Value);
                    }

                    break;
                case "DimLevel1_lanviDor":
                    if (this.DimLevel1_lanviDor != null)
                    {
                        return this.GetColorBasedonOutputLevelvalue(this.DimLevel1_lanviDor.Value);
                    }

                    break;
                case "DimLevel2_lanviDor":
                    if (this.DimLevel2_lanviDor != null)
                    {
                        return this.GetColorBasedonOutputLevelvalue(this.DimLevel2_lanviDor.Value);
                    }

                    break;
                    #region Reference Schedule output level

                // These names share levels with the cases above: RSOutputLevel1 reads
                // PowerOnLevel, 2 reads DimLevel1 and 3 reads DimLevel2.
                case "RSOutputLevel1":

                    if (this.PowerOnLevel != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.PowerOnLevel.Value);
                    }

                    break;
                case "RSOutputLevel2":

                    if (this.DimLevel1_lanviDor != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.DimLevel1_lanviDor.Value);
                    }

                    break;
                case "RSOutputLevel3":

                    if (this.DimLevel2_lanviDor != null)
                    {
                        return this.GetColorBasedonOutputLevelvalueUI(this.DimLevel2_lanviDor.Value);
                    }
                    break;

                    #endregion
            }

            // Reached for unknown names and when the matching property is null.
            return PropertyStates.Black;
        }

        /// <summary>
        /// Passes the member name to the string overload; the cast succeeds because every branch
        /// there returns a CustomGroupBoxDM.
        /// </summary>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string propName = string.Empty;

            if (action.Body is MemberExpression)
            {
                propName = ((MemberExpression)action.Body).Member.Name;
            }

            return (CustomGroupBoxDM)this.GetGroupState(propName);
        }

        /// <summary>
        /// Runs the validation that fits the given name and returns the status object it updated.
        /// Every fallback returns a shared field without updating it, so it keeps whatever state an
        /// earlier call left.
        /// </summary>
        public object GetGroupState(string property)
        {
            switch (property)
            {
                case "SelectedAstroDimSubMode":
                    if (this.AstoBasedMode != null)
                    {
                        return this.ScheduleGroupValidation(this.AstoBasedMode.Value, ref this.customGrpBox);
                    }

                    return this.customGrpBox;
                case "RSOutputLevel1":
                    if (this.AstoBasedMode != null)
                    {
                        return this.ReferenceScheduleGroupValidation(this.AstoBasedMode.Value, ref this.customGrpBox1);
                    }

                    return this.customGrpBox;
                case "RSOutputLevel2":
                    if (this.PowerOnLevel != null && this.DimLevel1_lanviDor != null)
                    {
                        return this.StepDimGroupValidation(this.PowerOnLevel, this.DimLevel1_lanviDor, ref this.customStepDim3DIM);
                    }

                    return this.customGrpBox;
                case "AstroFadeTimeValue":
                    if (this.DimFadeTime != null)
                    {
                        return this.FadeTimeGroupValidation(ref this.fadeTime3DIMgrpBox);
                    }

                    return this.fadeTime3DIMgrpBox;
                // The schedule length, shift and level names all validate into
                // referenceScheduleGroupStatus, each call overwriting the status written by the
                // previous one.
                case "DimLength1":
                    if (this.DimLength1 != null)
                    {
                        return this.ScheduleTimeValidation(this.DimLength1, ref this.referenceScheduleGroupStatus);
                    }

                    return this.referenceScheduleGroupStatus;
                case "DimLength2":
                    if (this.DimLength2 != null)
                    {
                        return this.ScheduleTimeValidation(this.DimLength2, ref this.referenceScheduleGroupStatus);
                    }

                    return this.referenceScheduleGroupStatus;
                case "DimShift1":
                    if (this.DimShift1 != null)
                    {
                        return this.ScheduleTimeValidation(this.DimShift1, ref this.referenceScheduleGroupStatus);
                    }

                    return this.referenceScheduleGroupStatus;
                case "DimShift2":
                    if (this.DimShift2 != null)
                    {
                        return this.ScheduleTimeValidation(this.DimShift2, ref this.referenceScheduleGroupStatus);
                    }

                    return this.referenceScheduleGroupStatus;
                case "DimLevel1_lanviDor":
                    if (this.DimLevel1_lanviDor != null)
                    {
                        return this.ScheduleTimeValidation(this.DimLevel1_lanviDor, ref this.referenceScheduleGroupStatus);
                    }

                    return this.referenceScheduleGroupStatus;
                case "DimLevel2_lanviDor":
                    if (this.DimLevel2_lanviDor != null)
                    {
                        return this.ScheduleTimeValidation(this.DimLevel2_lanviDor, ref this.referenceScheduleGroupStatus);
                    }

                    return this.referenceScheduleGroupStatus;
            }

            // Unknown names get customGrpBox unchanged.
            return this.customGrpBox;
        }

        /// <summary>
        /// The iterator is lazy: validation runs only as the sequence is enumerated. Names that
        /// share a status object yield the same instance, so a materialised list can hold one
        /// object several times, showing the last state written.
        /// </summary>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (var property in propertyList)
            {
                yield return (CustomGroupBoxDM)this.GetGroupState(property);

            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Computes the start and end of two dim windows around a virtual midnight and formats them
        /// as HH:mm; the date part is dropped, so windows crossing midnight wrap, for example
        /// 22:30.
        /// </summary>
        private void GetReferenceScheduleTimeValues(out string referenceScheduleTime2, out string referenceScheduleTime3, out string referenceScheduleTime4, out string referenceScheduleTime5, int dimShift1, int dimShift2, int dimLength1, int dimLength2, int midnightShift)
        {
            DateTime mid = DataModelHelper.Instance.GetVirtualMidnight(midnightShift);

            int dim1T1 = dimShift1;
            int dim2T1 = dimShift2;

            // The four-argument TimeSpan constructor takes days, hours, minutes and seconds, so
            // the shifts are read as minutes.
            TimeSpan dimShift1TimeSpan = new TimeSpan(0, 0, dim1T1, 0);
            TimeSpan dimShift2TimeSpan = new TimeSpan(0, 0, dim2T1, 0);

            int dimLengthDim1T1 = dimLength1;
            int dimLengthDim2T1 = dimLength2;

            // Each window is centred on its shift, with half its length on each side; the halves
            // use integer division, so a length of 241 gives 120 minutes on each side. Example:
            // midnight 00:00, shift 30, length 240 gives 22:30 and 02:30.
            DateTime dt1 = mid.Add(dimShift1TimeSpan).Subtract(new TimeSpan(0, dimLengthDim1T1 / 2, 0));
            DateTime dt2 = mid.Add(dimShift1TimeSpan).Add(new TimeSpan(0, dimLengthDim1T1 / 2, 0));
            DateTime dt3 = mid.Add(dimShift2TimeSpan).Subtract(new TimeSpan(0, dimLengthDim2T1 / 2, 0));
            DateTime dt4 = mid.Add(dimShift2TimeSpan).Add(new TimeSpan(0, dimLengthDim2T1 / 2, 0));

            // The outputs are ordered as window one start, window two start, window two end,
            // window one end, which is the step order the Astro3DIM summary shows.
            referenceScheduleTime2 = dt1.ToString("HH:mm");
            referenceScheduleTime3 = dt3.ToString("HH:mm");
            referenceScheduleTime4 = dt4.ToString("HH:mm");
            referenceScheduleTime5 = dt2.ToString("HH:mm");
        }

        /// <summary>
        /// Parses the value as a number of seconds, rounds it with Convert.ToInt32 and formats
        /// minutes and seconds. "90" gives 01:30; "3700" gives 01:40, because hours are not part of
        /// the format. Text that is not a number throws, as does a negative count, which makes a
        /// negative tick value.
        /// </summary>
        private string GetTime(string value)
        {
            return new DateTime(TimeSpan.FromSeconds(Convert.ToInt32(Convert.ToDouble(value))).Ticks).ToString("mm:ss");
        }

        /// <summary>
        /// Sets custDM to no alert when the property value lies in range, otherwise to an error
        /// with the schedule tooltip; a zero Multiplier always counts as an error.
        /// </summary>
        private CustomGroupBoxDM ScheduleTimeValidation(object dimTime, ref CustomGroupBoxDM custDM)
        {
            if (dimTime is PropertyBase<int>)
            {
                PropertyBase<int> property = (PropertyBase<int>)dimTime;
                // The value is divided by Multiplier before the range check while Min and Max are
                // not. Example: Multiplier 10, MaxValue 12, Value 120 gives 12 and passes; Value
                // 130 gives 13 and fails.
                if (property.Multiplier != 0 && (property.Value / property.Multiplier >= property.MinValue && property.Value / property.Multiplier <= property.MaxValue))
                {
                    custDM.AlertStatus = AlertStatus.None;
                    custDM.Tooltip = string.Empty;
                }
                else
                {
                    custDM.AlertStatus = AlertStatus.Error;
                    custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_ScheduleTooltip);
                }
            }
            else if (dimTime is PropertyBase<double>)
            {
                PropertyBase<double> property = (PropertyBase<double>)dimTime;
                // Here Value, MinValue and MaxValue are all divided by Multiplier, so for a
                // positive multiplier this is the same as MinValue <= Value <= MaxValue.
                if (property.Multiplier != 0 && (property.Value / Convert.ToDouble(property.Multiplier) >= property.MinValue / Convert.ToDouble(property.Multiplier) && property.Value / Convert.ToDouble(property.Multiplier) <= property.MaxValue / Convert.ToDouble(property.Multiplier)))
                {
                    custDM.AlertStatus = AlertStatus.None;
                    custDM.Tooltip = string.Empty;
                }
                else
                {
                    custDM.AlertStatus = AlertStatus.Error;
                    custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_ScheduleTooltip);
                }
            }

            // An argument of any other type returns custDM untouched.
            return custDM;
        }

        /// <summary>
        /// Sub mode 0 raises an Info alert with the schedule tooltip; any other mode clears it.
        /// </summary>
        private CustomGroupBoxDM ScheduleGroupValidation(int astroBasedMode, ref CustomGroupBoxDM custDM)
        {
            if (astroBasedMode == 0)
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
        /// Checks levels first, then schedule shifts. With all three levels set, the order is:
        /// range error, then physical-minimum warning, then shift error, else clear. The sub-mode
        /// Info alert is used only when a level property is null.
        /// </summary>
        private CustomGroupBoxDM ReferenceScheduleGroupValidation(int astroBasedMode, ref CustomGroupBoxDM customGrpBox1)
        {
            if (this.PowerOnLevel != null && this.DimLevel1_lanviDor != null && this.DimLevel2_lanviDor != null)

            {
                // Compares the stored level values with their own MinValue and MaxValue directly,
                // without table mapping.
                if (this.PowerOnLevel.Value < this.PowerOnLevel.MinValue || this.PowerOnLevel.Value > this.PowerOnLevel.MaxValue || this.DimLevel1_lanviDor.Value < this.DimLevel1_lanviDor.MinValue || this.DimLevel1_lanviDor.Value > this.DimLevel1_lanviDor.MaxValue || this.DimLevel2_lanviDor.Value < this.DimLevel2_lanviDor.MinValue || this.DimLevel2_lanviDor.Value > this.DimLevel2_lanviDor.MaxValue)
                {
                    customGrpBox1.AlertStatus = AlertStatus.Error;
                    customGrpBox1.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else if (this.ValidateValueBasedOnPhysicalMinLevel(this.PowerOnLevel.Value, ref customGrpBox1).AlertStatus == AlertStatus.Warning
                    || this.ValidateValueBasedOnPhysicalMinLevel(this.DimLevel1_lanviDor.Value, ref customGrpBox1).AlertStatus == AlertStatus.Warning
                    || this.ValidateValueBasedOnPhysicalMinLevel(this.DimLevel2_lanviDor.Value, ref customGrpBox1).AlertStatus == AlertStatus.Warning)
                {
                    // The helper calls in the condition also write AlertStatus into customGrpBox1
                    // and stop at the first level below the minimum; this branch then sets the
                    // tooltip with PhysicalMinValue rounded to two places, for example 1.236 shown
                    // as 1.24.
                    customGrpBox1.AlertStatus = AlertStatus.Warning;
                    customGrpBox1.Tooltip = string.Format(Resources.Properties.Resources.IDS_TDOutOfRange, Math.Round(this.PhysicalMinValue, 2));
                }
                else if (this.DimShift1 != null && this.DimShift2 != null)
                {
                    // ScheduleTimeValidation writes its own status and tooltip into the same
                    // object, so the branches below overwrite both with the final result.
                    if (this.ScheduleTimeValidation(this.DimShift1, ref customGrpBox1).AlertStatus == AlertStatus.Error)
                    {
                        customGrpBox1.AlertStatus = AlertStatus.Error;
                        customGrpBox1.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                    }
                    else if (this.ScheduleTimeValidation(this.DimShift2, ref customGrpBox1).AlertStatus == AlertStatus.Error)
                    {
                        customGrpBox1.AlertStatus = AlertStatus.Error;
                        customGrpBox1.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                    }
                    else
                    {
                        customGrpBox1.AlertStatus = AlertStatus.None;
                        customGrpBox1.Tooltip = string.Empty;
                    }
                }
                else
                {
                    customGrpBox1.AlertStatus = AlertStatus.None;
                    customGrpBox1.Tooltip = string.Empty;
                }
            }
            else if (astroBasedMode == 0)
            {
                // Only reached when at least one level property is null.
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
        /// Same range-then-minimum order as the reference schedule check, for power-on and dim
        /// level 1 only. The range check reads this.PowerOnLevel while the minimum check uses the
        /// parameter; GetGroupState passes the same property, so they agree.
        /// </summary>
        private CustomGroupBoxDM StepDimGroupValidation(PropertyBase<double> poweronlevel, PropertyBase<double> dimlevel1, ref CustomGroupBoxDM customStepDim3DIM)
        {
            if (this.PowerOnLevel.Value < this.PowerOnLevel.MinValue || this.PowerOnLevel.Value > this.PowerOnLevel.MaxValue || dimlevel1.Value < dimlevel1.MinValue || dimlevel1.Value > dimlevel1.MaxValue)
            {
                customStepDim3DIM.AlertStatus = AlertStatus.Error;
                customStepDim3DIM.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else if (this.ValidateValueBasedOnPhysicalMinLevel(poweronlevel.Value, ref customStepDim3DIM).AlertStatus == AlertStatus.Warning
                    || this.ValidateValueBasedOnPhysicalMinLevel(dimlevel1.Value, ref customStepDim3DIM).AlertStatus == AlertStatus.Warning)
            {
                customStepDim3DIM.AlertStatus = AlertStatus.Warning;
                customStepDim3DIM.Tooltip = string.Format(Resources.Properties.Resources.IDS_TDOutOfRange, Math.Round(this.PhysicalMinValue, 2));
            }
            else
            {
                customStepDim3DIM.AlertStatus = AlertStatus.None;
                customStepDim3DIM.Tooltip = string.Empty;
            }

            return customStepDim3DIM;
        }

        /// <summary>
        /// Flags an error when DimFadeTime.Value is not a key in the list from ConstantListValues,
        /// unlike the summaries, which use the value as a position; a null list clears the alert.
        /// </summary>
        private object FadeTimeGroupValidation(ref CustomGroupBoxDM fadeTime3DIMgrpBox)
        {
            if (ConstantListValues.Instance.AstroDimFadeTime(this.SourceDimFadeTime) != null)
            {
                // Find returns a default pair with a null Value when no key matches, so a missing
                // key and a key whose text is null both give the error.
                if (ConstantListValues.Instance.AstroDimFadeTime(this.SourceDimFadeTime).Find(x => x.Key == this.DimFadeTime.Value).Value == null)
                {
                    fadeTime3DIMgrpBox.AlertStatus = AlertStatus.Error;
                    fadeTime3DIMgrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else
                {
                    fadeTime3DIMgrpBox.AlertStatus = AlertStatus.None;
                    fadeTime3DIMgrpBox.Tooltip = string.Empty;
                }
            }
            else
            {
                fadeTime3DIMgrpBox.AlertStatus = AlertStatus.None;
                fadeTime3DIMgrpBox.Tooltip = string.Empty;
            }

            return fadeTime3DIMgrpBox;
        }

        /// <summary>
        /// Maps a stored level to its table output and returns Red when that output is outside the
        /// range from max(physical minimum, MinDimmingRange) to MaxDimmingRange; level 0 is always
        /// Black.
        /// </summary>
        private PropertyStates GetColorBasedonOutputLevelvalue(double outputlevel)
        {
            var daliValue = DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == outputlevel).FirstOrDefault();
            // A nonzero level must have a table entry, since the output is read from the found
            // row; level 0 skips the lookup result.
            var outputValue = Convert.ToDouble(outputlevel == 0 ? "0" : daliValue.LogOutput);

            // The computed minimum is kept in the physicalMinValue field, which is overwritten on
            // every call.
            if (this.IsPMLFixed)
            {
                var fixedPmlLevel = DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == this.PMLFixedValue).FirstOrDefault();
                this.physicalMinValue = Convert.ToDouble(fixedPmlLevel.LogOutput);
            }
            else
            {
                this.physicalMinValue = PhysicalMinValue;
            }

            double minDimmingRange;
            // Both range bounds are turned into text and parsed back; a failed parse leaves the
            // bound at 0.
            double.TryParse(MinDimmingRange.ToString(), out minDimmingRange);
            double maxDimmingRange;
            double.TryParse(MaxDimmingRange.ToString(), out maxDimmingRange);
            // Example: minimum 5, MinDimmingRange 10 and MaxDimmingRange 100 give a lower bound of
            // 10, so output 8 is Red and 12.5 is Black.
            var minValue = Convert.ToDouble(Math.Max(this.physicalMinValue, minDimmingRange));
            if (outputlevel == 0)
            {
                return PropertyStates.Black;
            }

            if (outputValue < minValue || outputValue > maxDimmingRange)
            {
                return PropertyStates.Red;
            }

            return PropertyStates.Black;
        }

        /// <summary>
        /// Same rule as GetColorBasedonOutputLevelvalue, but missing table entries become -1
        /// instead of failing, and the instance field is left alone.
        /// </summary>
        private PropertyStates GetColorBasedonOutputLevelvalueUI(double outputlevel)
        {
            var daliValue = DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == outputlevel).FirstOrDefault();
            // A level missing from the table maps to -1, which is Red whenever the lower bound is
            // above -1.
            var outputValue = Convert.ToDouble(outputlevel == 0 ? "0" : daliValue == null ? "-1" : daliValue.LogOutput);

            double pml;
            if (this.IsPMLFixed)
            {
                var fixedPmlLevel = DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == this.PMLFixedValue).FirstOrDefault();
                // A fixed value missing from the table gives -1, which leaves MinDimmingRange as
                // the lower bound whenever it is at least -1.
                pml = Convert.ToDouble(fixedPmlLevel == null ? "-1" : fixedPmlLevel.LogOutput);
            }
            else
            {
                pml = PhysicalMinValue;
            }

            double minDimmingRange;
            double.TryParse(MinDimmingRange.ToString(), out minDimmingRange);
            double maxDimmingRange;
            double.TryParse(MaxDimmingRange.ToString(), out maxDimmingRange);
            var minValue = Convert.ToDouble(Math.Max(pml, minDimmingRange));

            if (outputlevel == 0)
            {
                return PropertyStates.Black;
            }

            if (outputValue < minValue || outputValue > maxDimmingRange)
            {
                return PropertyStates.Red;
            }

            return PropertyStates.Black;
        }

        /// <summary>
        /// Sets only AlertStatus, to Warning when the level's table output is below the physical
        /// minimum, otherwise None; the tooltip is left to the caller.
        /// </summary>
        private CustomGroupBoxDM ValidateValueBasedOnPhysicalMinLevel(double outputlevel, ref CustomGroupBoxDM physicalMinLevelWarning)
        {
            var daliValue = DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == outputlevel).FirstOrDefault();
            var outputValue = Convert.ToDouble(outputlevel == 0 ? "0" : daliValue == null ? "-1" : daliValue.LogOutput);

            double pml;
            if (this.IsPMLFixed)
            {
                var fixedPmlLevel = DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == this.PMLFixedValue).FirstOrDefault();
                pml = Convert.ToDouble(fixedPmlLevel == null ? "-1" : fixedPmlLevel.LogOutput);
            }
            else
            {
                pml = PhysicalMinValue;
            }

            // Unlike the colour helpers, level 0 is not exempt: its output 0 raises the warning
            // whenever the minimum is above 0, as does a missing entry mapped to -1.
            if (outputValue < pml)
            {
                physicalMinLevelWarning.AlertStatus = AlertStatus.Warning;
            }
            else
            {
                physicalMinLevelWarning.AlertStatus = AlertStatus.None;
            }

            return physicalMinLevelWarning;
        }
        #endregion
    }
}
