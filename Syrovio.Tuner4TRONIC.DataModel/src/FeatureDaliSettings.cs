/*
 * Holds a set of DALI settings as PropertyBase values and turns them into UI alert states and a
 * feature summary. The settings cover levels, fade rate, standard and extended fade times, dimming
 * curve, operating mode, power-on and system-failure colour temperatures, and the clear-addressing
 * flag. The physical minimum level comes from the operating-current feature through a level table.
 * The MinWarning properties combine that level with the rated dimming range into thresholds for
 * the Red/Black checks in GetPropertyState. GetGroupState runs group validations in a fixed order
 * and writes each result into one of five shared group-box fields. ToSummary builds the summary
 * groups, and FadeTimeSummary chooses between standard, fast and extended fade-time rows.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Text.RegularExpressions;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Common.Helpers;
    using Syrovio.Tuner4TRONIC.Resources;
    using Syrovio.Tuner4TRONIC.Common.Helper;
    using Syrovio.Tuner4TRONIC.DataModel.Helper;
    #endregion using directives

    /// <summary>
    /// Class for FeatureDaliSettings
    /// </summary>
    [Serializable]
    public class FeatureDaliSettings : FeatureBase
    {
        /// <summary>
        /// dali clear address property
        /// </summary>
        [NonSerialized]
        private PropertyBase<bool> daliClearAddress;

        /// <summary>
        /// DimmingCurve
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> dimmingCurve;

        /// <summary>
        /// Power ON Colour Temperature Value
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> powerONColourTemperatureValue;

        /// <summary>
        /// System Failure Colour Temperature Value
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> sysFailureColourTemperatureValue;

        /// <summary>
        /// FadeRate
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> fadeRate;

        /// <summary>
        /// Operating Mode
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> operatingMode;

        /// <summary>
        /// Fade Time
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> fadeTime;

        /// <summary>
        /// Fast Fade Time
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> fastFadeTime;

        /// <summary> 
        /// Feature Operating Current for retrieving the PML
        /// </summary>  
        private FeatureOperatingCurrent featureOpCurrent;

        /// <summary>
        /// Channel Instance in DaliSettings
        /// </summary>
        private int channelinstanceValue;

        /// <summary> 
        /// Feature Tunable White for retrieving the CT
        /// </summary>  
        private FeatureTunableWhite featureTW;

        /// <summary>
        /// <para>To identify if PML value is fixed or hardcoded to the PML property</para>
        /// </summary>
        private bool isPMLFixed;

        /// <summary>
        /// MaxLevel
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> maxLevel;

        /// <summary>
        /// MinLevel
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> minLevel;

        /// <summary>
        /// Physical Min Level
        /// </summary>
        private int physicalMinLevel;

        /// <summary>
        /// PowerOnLevel
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> powerOnLevel;

        /// <summary>
        /// SystemFailureLevel
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> systemFailureLevel;

        /// <summary>
        /// Extended Fade Time Base Value
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> extendedFadeTimeBase;

        /// <summary>
        /// Extended Fade Time Multiplier Value
        /// </summary> 
        [NonSerialized]
        private PropertyBase<int> extendedFadeTimeMultiplier;

        /// <summary>
        /// True to bypass extended fadetime
        /// </summary>
        [NonSerialized]
        private PropertyBase<bool> extendedFadeTimeEnabled;

        /// <summary> 
        /// Featuredim
        /// </summary>  
        private FeatureDimmingMode featureDimmingMode;

        /// <summary>
        /// For custom groupbox.
        /// </summary>
        private CustomGroupBoxDM customGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// For custom groupbox.
        /// </summary>
        private CustomGroupBoxDM faderateGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// For custom groupbox.
        /// </summary>
        private CustomGroupBoxDM clearDALIAddressingGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// For custom groupbox.
        /// </summary>
        private CustomGroupBoxDM powerONLevelGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// For custom groupbox.
        /// </summary>
        private CustomGroupBoxDM sysFailureLevelGrpBox = new CustomGroupBoxDM();

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureDaliSettings"/> class.
        /// </summary>
        public FeatureDaliSettings()
        {
            // The parameterless constructor never sets featureOpCurrent, so isPMLFixed is always
            // true here and PhysicalMinLevel returns whatever was last stored through its setter.
            // Every constructor sets isPMLFixed once, after assigning its references, and nothing
            // else in the class changes it. The choice between a fixed and a derived physical
            // minimum level therefore lasts for the object's lifetime.
            this.isPMLFixed = this.featureOpCurrent == null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureDaliSettings"/> class.
        /// </summary>
        /// <param name="featureOpCurrent">OperatingCurrent Feature to obtain the corresponding OperatingCurrent instance</param>
        public FeatureDaliSettings(FeatureOperatingCurrent featureOpCurrent)
        {
            // With an operating-current feature supplied, isPMLFixed becomes false and every read
            // of PhysicalMinLevel recomputes the level from that feature. Passing null gives the
            // same fixed behaviour as the parameterless constructor.
            this.featureOpCurrent = featureOpCurrent;
            this.isPMLFixed = this.featureOpCurrent == null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureDaliSettings"/> class.
        /// </summary>
        /// <param name="featureTW">Tunable White Feature to obtain the corresponding Tunable White instance</param>
        public FeatureDaliSettings(FeatureTunableWhite featureTW)
        {
            // Only the tunable-white reference is set here, so featureOpCurrent stays null and
            // isPMLFixed is true. GetPropertyState, ColourTemperatureValidation and the group
            // validations read featureTW for the configured and physical colour-temperature
            // bounds.
            this.featureTW = featureTW;
            this.isPMLFixed = this.featureOpCurrent == null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureDaliSettings"/> class.
        /// </summary>
        /// <param name="featureOpCurrent">OperatingCurrent Feature to obtain the corresponding OperatingCurrent instance</param>
        /// <param name="featureTW">Tunable White Feature to obtain the corresponding Tunable White instance</param>
        public FeatureDaliSettings(FeatureOperatingCurrent featureOpCurrent, FeatureTunableWhite featureTW)
        {
            // Both references are kept. isPMLFixed depends only on featureOpCurrent, so a null
            // operating-current feature still leaves the physical minimum level fixed even when
            // featureTW is present.
            this.featureOpCurrent = featureOpCurrent;
            this.featureTW = featureTW;
            this.isPMLFixed = this.featureOpCurrent == null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureDaliSettings"/> class.
        /// </summary>
        /// <param name="featureOpCurrent"> feature operating current</param>
        /// <param name="featureDimmingMode"> feature dimming mode</param>
        /// <param name="channelinstanceValue"> instance value</param>
        public FeatureDaliSettings(FeatureOperatingCurrent featureOpCurrent, FeatureDimmingMode featureDimmingMode, int channelinstanceValue)
        {
            // channelinstanceValue and featureDimmingMode feed
            // GroupNameToBeDisplayedForEachInstance and the operating-mode queries. Without
            // featureDimmingMode those report no group name, no multiple-channel mode and
            // ModuleNotReferredInOperatingModes. featureTW stays null with this constructor, so
            // GetPropertyState's colour-temperature cases return Black.
            this.channelinstanceValue = channelinstanceValue;
            this.featureOpCurrent = featureOpCurrent;
            this.featureDimmingMode = featureDimmingMode;
            this.isPMLFixed = this.featureOpCurrent == null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureDaliSettings"/> class.
        /// </summary>
        /// <param name="featureOpCurrent"> feature operating current</param>
        /// <param name="featureTW"> feature tunablewhite</param>
        /// <param name="featureDimmingMode"> feature dimming mode</param>
        /// <param name="channelinstanceValue"> instance value</param>
        public FeatureDaliSettings(FeatureOperatingCurrent featureOpCurrent, FeatureTunableWhite featureTW, FeatureDimmingMode featureDimmingMode, int channelinstanceValue)
        {
            // This is the only constructor that sets both featureDimmingMode, which can enable
            // colour-temperature support, and featureTW, which supplies the colour-temperature
            // bounds those checks read.
            this.channelinstanceValue = channelinstanceValue;
            this.featureOpCurrent = featureOpCurrent;
            this.featureTW = featureTW;
            this.featureDimmingMode = featureDimmingMode;
            this.isPMLFixed = this.featureOpCurrent == null;
        }
        #endregion ctor
        /// <summary>
        /// Gets or sets a value indicating whether the option "Clear DALI-addressing" is activated
        /// </summary>
        [Resetable(true)]
        [Trackable(true)] 
        [ProgrammableDLLParameter]
        public PropertyBase<bool> DALIClearAddress
        {
            get
            {
                // The PropertyBase backing fields declared with NonSerialized are skipped by
                // serialization that honours these attributes, so the properties backed by them
                // come back null. The feature references, isPMLFixed, physicalMinLevel, the group
                // boxes and the auto-property values are kept. No code in this class creates the
                // PropertyBase instances; they start null and are assigned from outside.
                return this.daliClearAddress;
            }

            set
            {
                // Every setter in this class follows the same pattern: it swaps the PropertyBase
                // instance and raises change notification for the property named in the lambda.
                // Assigning to the instance's Value afterwards does not pass through the setter,
                // so this class raises no notification for such edits.
                this.daliClearAddress = value;
                this.RaisePropertyChanged(() => this.DALIClearAddress);
            }
        }

        /// <summary>
        /// Gets or sets the dimming curve of the device
        /// </summary> 
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimmingCurve
        {
            get
            {
                return this.dimmingCurve;
            }

            set
            {
                this.dimmingCurve = value;
                this.RaisePropertyChanged(() => this.DimmingCurve);
            }
        }

        /// <summary>
        /// Gets or sets the warmest setting of the tunable white range.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PowerONColourTemperature
        {
            get
            {
                return this.powerONColourTemperatureValue;
            }

            set
            {
                this.powerONColourTemperatureValue = value;
                this.RaisePropertyChanged(() => this.PowerONColourTemperature);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the target supports this feature
        /// </summary>
        public bool IsPowerONColourTemperatureSupported
        {
            get
            {
                // Support needs both a PowerONColourTemperature instance and a dimming-mode answer
                // of SingleInstanceWithCCTMode. Without featureDimmingMode the type is
                // ModuleNotReferredInOperatingModes, so this stays false even when the property is
                // set. The power-on group validation and ColourTemperatureSummary use this flag to
                // decide whether colour temperature is checked or listed at all.
                if (this.PowerONColourTemperature != null && this.DaliSettingsFeatureTypeBasedOnSelectedOperatingMode == DaliSettingsType.SingleInstanceWithCCTMode)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the warmest setting of the tunable white range.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> SystemFailureColourTemperature
        {
            get
            {
                return this.sysFailureColourTemperatureValue;
            }

            set
            {
                this.sysFailureColourTemperatureValue = value;
                this.RaisePropertyChanged(() => this.SystemFailureColourTemperature);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the target supports this feature
        /// </summary>
        public bool IsSysFailureColourTemperatureSupported
        {
            get
            {
                // Applies the same rule as IsPowerONColourTemperatureSupported to
                // SystemFailureColourTemperature. SystemFailureGroupValidation and
                // ColourTemperatureSummary use it as their gate.
                if (this.SystemFailureColourTemperature != null && this.DaliSettingsFeatureTypeBasedOnSelectedOperatingMode == DaliSettingsType.SingleInstanceWithCCTMode)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the Linear Rated Dimming Range
        /// Used to retrieve the corresponding Rated Dimming Range
        /// </summary>
        public PropertyBase<int> LinearRatedDimmingRange { get; set; }

        /// <summary>
        /// Gets a value indicating whether feature should be displayed in ToSummary
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                // Always true. ToSummary passes it to the FeatureSummary and to every row it and
                // its helpers add.
                return true;
            }
        }

        /// <summary>
        /// Gets the FastFadeTime Dali list to display values in display form.
        /// </summary>
        public List<CustomFadeTime<string, int, string>> DSFastFadeTimeList
        {
            get
            {
                // The list is rebuilt on every read from FastFadeTime's MinValue, or from -1 when
                // there is no FastFadeTime, so validations and summaries that query it several
                // times build a fresh list each time. Most lookups in this class match Index
                // together with Unit, "s" for FadeTime values and "ms" for FastFadeTime values, so
                // Index alone is not what selects an entry.
                return ConstantListValues.Instance.FillcustomFadeTimeRangeValues(this.FastFadeTime == null ? -1 : this.FastFadeTime.MinValue);
            }
        }

        /// <summary>
        /// Gets the group Name to be displayed For Each Instance.
        /// </summary>
        public override string GroupNameToBeDisplayedForEachInstance
        {
            get
            {
                // The group name is null whenever featureDimmingMode is absent. The summary code
                // treats null as no prefix. When a name exists, it is prefixed to a label with a
                // dot, but only if IsMultipleChannelModeEnabledForSelectedOperatingMode is also
                // true.
                return this.featureDimmingMode != null ? DataModelHelper.Instance.GetGroupNameToBeDisplayedBasedonInstance(this.featureDimmingMode, this.channelinstanceValue) : null;
            }
        }

        /// <summary>
        /// Gets a value indicating
        /// whether Multiple Channel Mode Enabled for selected operating mode.
        /// </summary>
        public override bool IsMultipleChannelModeEnabledForSelectedOperatingMode
        {
            get
            {
                // This is true only for a dimming-mode answer of MultipleInstanceWithoutCCTMode.
                // It can therefore never be true at the same time as the SingleInstanceWithCCTMode
                // answer that enables colour temperature.
                return this.featureDimmingMode != null && DataModelHelper.Instance.DisplayDaliSettingsFeatureValuesBasedOnSelectedOperatingMode(this.featureDimmingMode) == DaliSettingsType.MultipleInstanceWithoutCCTMode;
            }
        }

        /// <summary>
        /// Gets the dali Settings Feature Type Based On Selected Operating Mode.
        /// </summary>
        public DaliSettingsType DaliSettingsFeatureTypeBasedOnSelectedOperatingMode
        {
            get
            {
                if (this.featureDimmingMode != null)
                {
                    // The property asks DataModelHelper on every read, so the answer follows the
                    // operating mode currently selected in featureDimmingMode rather than a value
                    // fixed at construction.
                    return DataModelHelper.Instance.DisplayDaliSettingsFeatureValuesBasedOnSelectedOperatingMode(this.featureDimmingMode);
                }

                // This is the fallback when no dimming-mode feature was given. It is neither of
                // the values that enable colour temperature or the multiple-channel label prefix.
                return DaliSettingsType.ModuleNotReferredInOperatingModes;
            }
        }

        /// <summary>
        /// Gets a value indicating whether feature is displayed In U I.
        /// </summary>
        public override bool IsFeatureDisplayedInUI
        {
            get
            {
                // The helper decides visibility only when some mode's module list references
                // "DaliSet:Mode". With no dimming-mode feature, no modes collection, or no such
                // reference, the feature is shown. Modes whose Modules list is null are skipped
                // rather than dereferenced.
                if ((this.featureDimmingMode != null) && (this.featureDimmingMode.ModesCollection != null) && this.featureDimmingMode.ModesCollection.Any(x => x.Modules != null && x.Modules.Any(y => y.Ref == "DaliSet:Mode")))
                {
                    return DataModelHelper.Instance.IsFeatureDisplyedInUI(this.featureDimmingMode, "DaliSet:Mode");
                }

                return true;
            }
        }

        /// <summary>
        /// Gets or sets the MinFadeRate in the device.
        /// </summary> 
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> FadeRate
        {
            get
            {
                return this.fadeRate;
            }

            set
            {
                this.fadeRate = value;
                this.RaisePropertyChanged(() => this.FadeRate);
            }
        }

        /// <summary>
        /// Gets or sets the min fade time in the device
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> FadeTime
        {
            get
            {
                return this.fadeTime;
            }

            set
            {
                this.fadeTime = value;
                this.RaisePropertyChanged(() => this.FadeTime);
            }
        }

        /// <summary>
        /// Gets or sets the FastFadeTime 
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> FastFadeTime
        {
            get
            {
                return this.fastFadeTime;
            }

            set
            {
                this.fastFadeTime = value;
                this.RaisePropertyChanged(() => this.FastFadeTime);
            }
        }

        /// <summary>
        /// Gets or sets the OperatingMode
        /// </summary>
        [Resetable(true)]
        public List<KeyValuePair<int, string>> OperatingModeDataContext { get; set; }

        /// <summary>
        /// Gets or sets the OperatingMode
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> OperatingMode
        {
            get
            {
                return this.operatingMode;
            }

            set
            {
                this.operatingMode = value;
                this.RaisePropertyChanged(() => this.OperatingMode);
            }
        }

        /// <summary>
        /// Gets a value indicating displayed order in featureSummary
        /// </summary>
        public override int FeatureOrder
        {
            get
            {
                // Fixed sort key for the feature summary; only its position relative to other
                // features' FeatureOrder matters.
                return 20;
            }
        }

        /// <summary>
        /// Gets or sets the device max level
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> MaxLevel
        {
            get
            {
                return this.maxLevel;
            }

            set
            {
                this.maxLevel = value;
                this.RaisePropertyChanged(() => this.MaxLevel);
            }
        }

        /// <summary>
        /// Gets or sets the device min level
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> MinLevel
        {
            get
            {
                return this.minLevel;
            }

            set
            {
                this.minLevel = value;
                this.RaisePropertyChanged(() => this.MinLevel);
            }
        }

        /// <summary>
        /// Gets or sets the PhysicalMinLevel
        /// </summary>
        public int PhysicalMinLevel
        {
            get
            {
                // When an operating-current feature is present, the stored field is recomputed and
                // overwritten on every read, so a value written through the setter is lost at the
                // next get. Only when isPMLFixed is true does the setter's value persist.
                if (!this.isPMLFixed)
                {
                    // The operating-current feature's physical minimum level is compared with the
                    // output columns of the level table from LoadLevelValues, which is called with
                    // the bounds 1 and 255. The result is the matching table row's Dali level.
                    decimal pml = Convert.ToDecimal(this.featureOpCurrent.PhysicalMinLevel);
                    // A missing dimming curve or a curve of 0 selects the logarithmic output
                    // column; any other curve value selects the linear column. ToSummary uses the
                    // same rule: 0 shows as logarithmic, anything else as linear.
                    if (this.dimmingCurve == null || this.dimmingCurve.Value == 0)
                    {
                        // Ordering by Dali before filtering makes FirstOrDefault return the
                        // smallest Dali level whose LogOutput is at least pml. For example, if
                        // rows with Dali 85 and 86 both reach pml, the result is 85. Both sides
                        // are compared as doubles after the decimal conversion.
                        T4Tlevel mlevel = DataModelHelper.Instance.LoadLevelValues(1d, 255d)
                                  .OrderBy(y => y.Dali).Where(x => Convert.ToDouble(x.LogOutput) >= Convert.ToDouble(pml)).FirstOrDefault();
                        this.physicalMinLevel = mlevel.Dali;
                    }
                    else
                    {
                        // This runs the same search on the LinearOutput column. The two columns
                        // can give different levels for the same pml, so changing the dimming
                        // curve can change PhysicalMinLevel and every warning and threshold
                        // derived from it.
                        T4Tlevel mlevel = DataModelHelper.Instance.LoadLevelValues(1d, 255d)
                                  .OrderBy(y => y.Dali).Where(x => Convert.ToDouble(x.LinearOutput) >= Convert.ToDouble(pml)).FirstOrDefault();
                        this.physicalMinLevel = mlevel.Dali;
                    }
                }

                // In fixed mode this is the last value set, or zero if nothing was ever set.
                return this.physicalMinLevel;
            }

            set
            {
                this.physicalMinLevel = value;
                this.RaisePropertyChanged(() => this.PhysicalMinLevel);
            }
        }

        /// <summary>
        /// Gets or sets the power on level of the device
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PowerOnLevel
        {
            get
            {
                return this.powerOnLevel;
            }

            set
            {
                this.powerOnLevel = value;
                this.RaisePropertyChanged(() => this.PowerOnLevel);
            }
        }

        /// <summary>
        /// Gets or sets the SystemFailureLevel of the device
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> SystemFailureLevel
        {
            get
            {
                return this.systemFailureLevel;
            }

            set
            {
                this.systemFailureLevel = value;
                this.RaisePropertyChanged(() => this.SystemFailureLevel);
            }
        }

        /// <summary>
        /// Gets or sets the ExtendedFadeTimeBase
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ExtendedFadeTimeBase
        {
            get
            {
                return this.extendedFadeTimeBase;
            }

            set
            {
                this.extendedFadeTimeBase = value;
                this.RaisePropertyChanged(() => this.ExtendedFadeTimeBase);
            }
        }

        /// <summary>
        /// Gets or sets the ExtendedFadeTimeMultiplier
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ExtendedFadeTimeMultiplier
        {
            get
            {
                return this.extendedFadeTimeMultiplier;
            }

            set
            {
                this.extendedFadeTimeMultiplier = value;
                this.RaisePropertyChanged(() => this.ExtendedFadeTimeMultiplier);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the option Min warning
        /// </summary>
        public double MinWarningMinLevelDali
        {
            get
            {
                // Produces the threshold that OtherSettingsValidation compares MinLevel against.
                // It returns 0 when there is no rated dimming range or no MinLevel, and any
                // non-negative level passes a lower bound of 0.
                if (this.RatedDimmingRange != null && this.MinLevel != null)
                {
                    // The linear rated range is used only when the dimming curve is 1 and a linear
                    // range exists. In every other case the rated range applies, including a curve
                    // of 0 or a missing curve.
                    if (this.DimmingCurve != null && this.DimmingCurve.Value == 1 && this.LinearRatedDimmingRange != null)
                    {
                        // If max(range minimum, PhysicalMinLevel) is at least MinLevel, that
                        // maximum is returned; otherwise the plain range minimum is returned.
                        // Example: with range minimum 3 and PhysicalMinLevel 10, MinLevel 5 gets
                        // threshold 10 and is Red. MinLevel 20 gets threshold 3 and passes the
                        // lower bound.
                        if (Math.Max(this.LinearRatedDimmingRange.MinValue, this.PhysicalMinLevel) >= this.MinLevel.Value)
                        {
                            return Convert.ToDouble(Math.Max(this.LinearRatedDimmingRange.MinValue, this.PhysicalMinLevel));
                        }
                        else
                        {
                            return this.LinearRatedDimmingRange.MinValue;
                        }
                    }
                    else
                    {
                        // This branch makes the same choice against the rated dimming range. A
                        // MinLevel exactly equal to the maximum, such as 10 against 10, gets that
                        // maximum back and still passes, because OtherSettingsValidation only
                        // flags levels strictly below the threshold.
                        if (Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel) >= this.MinLevel.Value)
                        {
                            return Convert.ToDouble(Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel));
                        }
                        else
                        {
                            return this.RatedDimmingRange.MinValue;
                        }
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether Min Warning for power on.
        /// </summary>
        public double MinWarningPowerOnLevelDali
        {
            get
            {
                // Applies the same threshold rule as MinWarningMinLevelDali to PowerOnLevel.
                // GetPropertyState never uses it for a power-on level of 0, which it reports as
                // Black first.
                if (this.RatedDimmingRange != null && this.PowerOnLevel != null)
                {
                    if (this.DimmingCurve != null && this.DimmingCurve.Value == 1 && this.LinearRatedDimmingRange != null)
                    {
                        if (Math.Max(this.LinearRatedDimmingRange.MinValue, this.PhysicalMinLevel) >= this.PowerOnLevel.Value)
                        {
                            return Convert.ToDouble(Math.Max(this.LinearRatedDimmingRange.MinValue, this.PhysicalMinLevel));
                        }
                        else
                        {
                            return this.LinearRatedDimmingRange.MinValue;
                        }
                    }
                    else
                    {
                        if (Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel) >= this.PowerOnLevel.Value)
                        {
                            return Convert.ToDouble(Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel));
                        }
                        else
                        {
                            return this.RatedDimmingRange.MinValue;
                        }
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the option Min warning
        /// </summary>
        public double MinWarningMaxLevelDaliValue
        {
            get
            {
                // Applies the same rule to MaxLevel. A MaxLevel below the physical floor gets the
                // floor as its threshold and turns Red. A MaxLevel at or above the floor is then
                // limited only by the rated maximum in OtherSettingsValidation.
                if (this.RatedDimmingRange != null && this.MaxLevel != null)
                {
                    if (this.DimmingCurve != null && this.DimmingCurve.Value == 1 && this.LinearRatedDimmingRange != null)
                    {
                        if (Math.Max(this.LinearRatedDimmingRange.MinValue, this.PhysicalMinLevel) >= this.MaxLevel.Value)
                        {
                            return Convert.ToDouble(Math.Max(this.LinearRatedDimmingRange.MinValue, this.PhysicalMinLevel));
                        }
                        else
                        {
                            return this.LinearRatedDimmingRange.MinValue;
                        }
                    }
                    else
                    {
                        if (Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel) >= this.MaxLevel.Value)
                        {
                            return Convert.ToDouble(Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel));
                        }
                        else
                        {
                            return this.RatedDimmingRange.MinValue;
                        }
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the option Min warning For SysFailure Level
        /// </summary>
        public double MinWarningSystemFailureLevelDaliValue
        {
            get
            {
                // Applies the same rule to SystemFailureLevel. As with the power-on level,
                // GetPropertyState reports a value of 0 as Black without consulting it.
                if (this.RatedDimmingRange != null && this.SystemFailureLevel != null)
                {
                    if (this.DimmingCurve != null && this.DimmingCurve.Value == 1 && this.LinearRatedDimmingRange != null)
                    {
                        if (Math.Max(this.LinearRatedDimmingRange.MinValue, this.PhysicalMinLevel) >= this.SystemFailureLevel.Value)
                        {
                            return Convert.ToDouble(Math.Max(this.LinearRatedDimmingRange.MinValue, this.PhysicalMinLevel));
                        }
                        else
                        {
                            return this.LinearRatedDimmingRange.MinValue;
                        }
                    }
                    else
                    {
                        if (Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel) >= this.SystemFailureLevel.Value)
                        {
                            return Convert.ToDouble(Math.Max(this.RatedDimmingRange.MinValue, this.PhysicalMinLevel));
                        }
                        else
                        {
                            return this.RatedDimmingRange.MinValue;
                        }
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets or sets the TunableWhite Supported Fade Value from DeviceDescription file in Key Value Pair Format
        /// </summary>
        public List<KeyValuePair<int, string>> SourceExtendedFadeTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the option Bypass Extended Fade Time is enabled
        /// </summary>
        [Trackable(true)] 
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<bool> ExtendedFadeTimeEnabled
        {
            get
            {
                return this.extendedFadeTimeEnabled;
            }

            set
            {
                this.extendedFadeTimeEnabled = value;
                this.RaisePropertyChanged(() => this.ExtendedFadeTimeEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the Feature Display Name used in the host for this Feature
        /// </summary>
        public string DaliSettingsFeatureNameFromMetaDataSection { get; set; }

        /// <summary>
        /// Update operating mode if operating is dali/touch
        /// </summary>
        /// <param name="mode">T4TMode value</param>
        public void UpdateOperatingMode(ApplicationConstants.TDCFModes mode)
        {
            // Nothing changes unless both the operating-mode property and its list of choices
            // exist. Only the DALI, TouchDIM and Corridor modes are mapped; any other mode leaves
            // the selection as it is.
            if (this.OperatingMode == null || this.OperatingModeDataContext == null)
            {
                return;
            }

            switch (mode)
            {
                default:
                    break;
                case ApplicationConstants.TDCFModes.DALI:
                    // Looks up the choice whose upper-cased label is "DALI". A missing label gives
                    // a default KeyValuePair with key 0 and a null Value, which the IsNullOrEmpty
                    // test catches. An absent choice is therefore ignored rather than selecting
                    // key 0.
                    KeyValuePair<int, string> default18mA = this.OperatingModeDataContext.FirstOrDefault(x => x.Value.ToUpper() == "DALI");

                    if (!string.IsNullOrEmpty(default18mA.Value))
                    {
                        // Writes the key into the existing PropertyBase instead of replacing it,
                        // so the OperatingMode setter and its change notification are not invoked.
                        this.operatingMode.Value = default18mA.Key;
                    }

                    break;
                case ApplicationConstants.TDCFModes.TouchDIM:
                    // Same lookup for "TOUCHDIM". Only the list entries are upper-cased, so the
                    // stored labels may use any letter case.
                    KeyValuePair<int, string> touchDim = this.OperatingModeDataContext.FirstOrDefault(x => x.Value.ToUpper() == "TOUCHDIM");

                    if (!string.IsNullOrEmpty(touchDim.Value))
                    {
                        this.operatingMode.Value = touchDim.Key;
                    }

                    break;
                case ApplicationConstants.TDCFModes.Corridor:
                    // Same lookup for "CORRIDOR", with the same rule of ignoring the request when
                    // no such choice exists.
                    KeyValuePair<int, string> corridor = this.OperatingModeDataContext.FirstOrDefault(x => x.Value.ToUpper() == "CORRIDOR");

                    if (!string.IsNullOrEmpty(corridor.Value))
                    {
                        this.operatingMode.Value = corridor.Key;
                    }

                    break;
            }
        }

        /// <summary>
        /// Get display value for Dali.
        /// </summary>
        /// <param name="fadeRateValue">fadeRateValue as input</param>
        /// <returns>string as output</returns>
        public string DSFadeRate(int fadeRateValue)
        {
            // List.Find returns a default pair when no entry has this key. FadeRateValidation
            // relies on that pair's null Value to flag an unknown rate. Here an unknown key turns
            // into null + " steps/s", which is just " steps/s".
            var portFadeRate = ConstantListValues.Instance.DSFadeRate().Find(x => x.Key == fadeRateValue);

            // An "NA" entry is returned without a unit; any other entry text V becomes "V
            // steps/s".
            if (portFadeRate.Value == "NA")
            {
                return portFadeRate.Value;
            }

            return portFadeRate.Value + " steps/s";
        }

        /// <summary>
        /// Get display value for Dali.
        /// </summary>
        /// <param name="fadeTimeValue">fadeTimeValue as input</param>
        /// <returns>string as output</returns>
        public string DSFadeTime(int fadeTimeValue)
        {
            // Unlike DSFadeRate, this method uses the fade time as a list position instead of
            // matching it to a key, so the value must be a valid index and the indexer throws
            // otherwise. StandardFadeTimeMode and FadeTimeSummary call it only when there is no
            // FastFadeTime.
            var portFadeRate = ConstantListValues.Instance.DSFadeTime()[fadeTimeValue];

            return portFadeRate.Value;
        }

        /// <summary>
        /// Gets ExtendedFadeTimeMultiplieDisplayValues
        /// </summary>
        /// <param name="devicedescriptionFileValue">List of DeviceDescriptionFileValues</param>
        /// <returns>List of Key value Pairs with selected multiplier fade Time value</returns>
        public List<KeyValuePair<int, string>> ExtendedFTMultiplier(List<KeyValuePair<int, string>> devicedescriptionFileValue)
        {
            // Keeps each key from the device-description list and replaces its millisecond text
            // with the GetDisplayValue label. A null list gives an empty result.
            // FadeRateGroupValidation passes this output to GetDisplayMultiplier.
            var extendedFTMultiplier = new List<KeyValuePair<int, string>>();

            if (devicedescriptionFileValue != null)
            {
                foreach (var fadetimeValue in devicedescriptionFileValue)
                {
                    extendedFTMultiplier.Add(new KeyValuePair<int, string>(fadetimeValue.Key, this.GetDisplayValue(fadetimeValue.Value)));
                }
            }

            return extendedFTMultiplier;
        }

        /// <summary>
        /// Gets fade time multiplier value in with zero extra
        /// </summary>
        /// <param name="devicedescriptionFileValue">List of Key value pairs</param>
        /// <returns>List of Key value Pairs</returns>
        public List<KeyValuePair<int, string>> GetExtendedFadeTimeMultipler(List<KeyValuePair<int, string>> devicedescriptionFileValue)
        {
            var extendedFTMultiplier = new List<KeyValuePair<int, string>>();
            // An entry with key 0 and text "0", representing a zero multiplier, always comes
            // first, so looking up multiplier 0 yields a zero fade time. Each source entry follows
            // with its millisecond text converted to seconds, e.g. "100" becomes "0.1".
            extendedFTMultiplier.Add(new KeyValuePair<int, string>(0, "0"));

            if (devicedescriptionFileValue != null)
            {
                foreach (var fadetimeValue in devicedescriptionFileValue)
                {
                    extendedFTMultiplier.Add(new KeyValuePair<int, string>(fadetimeValue.Key, this.GetMultiplierValueinSeconds(fadetimeValue.Value)));
                }
            }

            return extendedFTMultiplier;
        }

        /// <summary>
        /// Gets the extended fade time values as List
        /// </summary>
        /// <param name="minValue">minValue as input</param>
        /// <param name="maxValue">maxValue as input</param>
        /// <returns>List of int as output</returns>
        public List<int> GetExtendedFadeTimeBaseDisplayValue(int minValue, int maxValue)
        {
            var extendedFadeTimeBaseValueList = new List<int>();

            // The range is inclusive at both ends: 1 and 3 give [1, 2, 3]. A minimum above the
            // maximum gives an empty list.
            for (int index = minValue; index <= maxValue; index++)
            {
                extendedFadeTimeBaseValueList.Add(index);
            }

            return extendedFadeTimeBaseValueList;
        }

        /// <summary>
        /// GetExtended MasterList Fadetime
        /// </summary>
        /// <returns>List of Fade Time values</returns>
        public List<CustomFadeTime<string, int, string>> GetExtendedFadeTimeMasterList()
        {
            // Lists the product of every multiplier with every base value as a seconds string,
            // stored with its base value and multiplier key. ExtendedFadeTimeBase must be
            // non-null. SourceExtendedFadeTime may be null, in which case only the zero multiplier
            // takes part.
            List<CustomFadeTime<string, int, string>> extendedFadeTimeList = new List<CustomFadeTime<string, int, string>>();

            var multipliers = this.GetExtendedFadeTimeMultipler(this.SourceExtendedFadeTime).ToList();

            var basevalues = this.GetExtendedFadeTimeBaseDisplayValue(this.ExtendedFadeTimeBase.MinValue, this.ExtendedFadeTimeBase.MaxValue);

            // A leading zero entry with multiplier key "0" comes first. The prepended zero
            // multiplier then adds one more "0" entry per base value, so this list keeps
            // duplicates.
            extendedFadeTimeList.Add(new CustomFadeTime<string, int, string>("0", 0, "0"));

            foreach (var multiplier in multipliers)
            {
                foreach (int baseValue in basevalues)
                {
                    // Example: a multiplier whose text is "1" (1000 ms in the source) with base 4
                    // gives "4", stored with base 4 and that multiplier's key. The product is
                    // formatted with the current culture, just as the multiplier text was.
                    double extendedFadeTime = Convert.ToDouble(baseValue) * Convert.ToDouble(multiplier.Value);
                    extendedFadeTimeList.Add(new CustomFadeTime<string, int, string>(extendedFadeTime.ToString(), baseValue, multiplier.Key.ToString()));
                }
            }

            return extendedFadeTimeList;
        }

        /// <summary>
        /// Gets the extended fadetime master list
        /// </summary>
        /// <returns>Return FadeTime Value</returns>
        public List<CustomFadeTime<string, int, string>> GetExtendedFadeTimeDistinctValues()
        {
            // Builds the same products as GetExtendedFadeTimeMasterList but keeps only the first
            // combination for each distinct seconds string, in multiplier order and then base
            // order. The leading zero entry here carries multiplier key "1" instead of "0".
            // Because "0" already exists, every later zero product is skipped as a duplicate.
            List<CustomFadeTime<string, int, string>> extendedFadeTimeList = new List<CustomFadeTime<string, int, string>>();

            var multipliers = this.GetExtendedFadeTimeMultipler(this.SourceExtendedFadeTime).ToList();

            var basevalues = this.GetExtendedFadeTimeBaseDisplayValue(this.ExtendedFadeTimeBase.MinValue, this.ExtendedFadeTimeBase.MaxValue);

            extendedFadeTimeList.Add(new CustomFadeTime<string, int, string>("0", 0, "1"));

            foreach (var multiplier in multipliers)
            {
                foreach (int baseValue in basevalues)
                {
                    double fadetimevalue = Convert.ToDouble(baseValue) * Convert.ToDouble(multiplier.Value);

                    // Duplicates are detected by comparing formatted strings. Example: multiplier
                    // 1 s with base 10 and multiplier 10 s with base 1 both give "10". Only the
                    // combination whose multiplier comes first in the source list is kept.
                    if (extendedFadeTimeList.Where(x => x.Value == fadetimevalue.ToString()).FirstOrDefault() == null)
                    {
                        extendedFadeTimeList.Add(new CustomFadeTime<string, int, string>(fadetimevalue.ToString(), baseValue, multiplier.Key.ToString()));
                    }
                }
            }

            return extendedFadeTimeList;
        }

        /// <summary>
        /// Gets the Multiplier value conveted in seconds.
        /// </summary>
        /// <param name="multiplier">multiplier as input</param>
        /// <returns>string as output</returns>
        public string GetDisplayValue(string multiplier)
        {
            // Input is treated as milliseconds. Below one second, the text before any '.' is shown
            // in ms: "100" gives "multiplier = 100 ms". From 60 s on, minutes are shown: "60000"
            // gives "multiplier = 1 min" and "90000" gives "1.5 min". Otherwise seconds are shown:
            // "1500" gives "multiplier = 1.5 s". Parsing uses the current culture; output uses the
            // invariant culture.
            double temp = Convert.ToDouble(multiplier) / Convert.ToDouble(1000);

            if (temp < 1)
            {
                // ToString on a string returns the same text, so this splits the raw input.
                // "100.5" shows as 100 ms, and int.Parse throws if the text before the dot is not
                // a plain integer.
                int stringInMs = int.Parse(multiplier.ToString(CultureInfo.InvariantCulture).Split('.')[0]);
                return "multiplier = " + stringInMs.ToString(CultureInfo.InvariantCulture) + " ms";
            }

            double sec = temp;

            if (sec >= 60)
            {
                return "multiplier = " + TimeSpan.FromSeconds(sec).TotalMinutes.ToString(CultureInfo.InvariantCulture) + " min";
            }

            return "multiplier = " + TimeSpan.FromSeconds(sec).TotalSeconds.ToString(CultureInfo.InvariantCulture) + " s";
        }

        /// <summary>
        /// Gets the Multiplier value in seconds
        /// </summary>
        /// <param name="multiplier">Input multipler Value</param>
        /// <returns>string of multiplier Value</returns>
        public string GetMultiplierValueinSeconds(string multiplier)
        {
            double temp = Convert.ToDouble(multiplier) / Convert.ToDouble(1000);
            return temp.ToString();
        }

        /// <summary>
        /// <para>To get the value of multiplier w.r.t index</para>
        /// </summary>
        /// <param name="index">Index of the multiplier</param>
        /// <param name="multipliers">Key Value Pair List of multipliers</param>
        /// <returns>int value of the multiplier</returns>
        public int GetDisplayMultiplier(int index, List<KeyValuePair<int, string>> multipliers)
        {
            // Index 0 is the zero multiplier and maps to 0 without a lookup. For other keys the
            // list must be the ExtendedFTMultiplier display list. Only the first digit run is
            // returned, without its unit, so "multiplier = 1 min" and "multiplier = 1 s" both give
            // 1.
            if (index == 0)
            {
                return 0;
            }

            var temp = multipliers.FirstOrDefault(x => x.Key == index);

            // Splitting on runs of non-digits turns "multiplier = 100 ms" into ["", "100", ""], so
            // digitRuns[1] is the first run of digits. For "multiplier = 1.5 s" this gives only 1. The
            // multiplier key must exist, or temp.Value is null and Regex.Split throws.
            var digitRuns = Regex.Split(temp.Value, @"\D+");

            return Convert.ToInt32(digitRuns[1]);
        }

        /// <summary>
        /// Gets the summary of the essential state of an individual feature
        /// Used to retrieve values to be displayed in the Feature Summary to be stored in the Product File
        /// </summary>
        /// <returns>Returns FeatureSummary</returns>
        public override FeatureSummary ToSummary()
        {
            // The four groups fade, limits, power-on and system failure are always added in that
            // order. The dimming-curve group is appended fifth, and only when a dimming curve
            // exists. FadeRate, MinLevel and MaxLevel are read without null checks, so they must
            // be set before calling. Power-on and system-failure rows are added only when their
            // properties exist.
            var ds_Feature_Summary = new FeatureSummary(this.DaliSettingsFeatureNameFromMetaDataSection, this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            var dimmingGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_DimmingCurve"));
            var fadeGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_Fade"));
            var limitsGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_Limits"));
            var powerONGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_PowerON"));
            var systemfailureGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_SystemFailure"));

            ds_Feature_Summary.Groups = new List<FeatureSummaryGroup>();
            ds_Feature_Summary.Groups.Add(fadeGroup);
            ds_Feature_Summary.Groups.Add(limitsGroup);
            ds_Feature_Summary.Groups.Add(powerONGroup);
            ds_Feature_Summary.Groups.Add(systemfailureGroup);

            fadeGroup.Properties = new List<FeatureSummaryProperty>();
            limitsGroup.Properties = new List<FeatureSummaryProperty>();
            powerONGroup.Properties = new List<FeatureSummaryProperty>();
            systemfailureGroup.Properties = new List<FeatureSummaryProperty>();

            if (this.dimmingCurve != null)
            {
                ds_Feature_Summary.Groups.Add(dimmingGroup);
                dimmingGroup.Properties = new List<FeatureSummaryProperty>();
                // Every row label follows this pattern: the group name, a ".", and the localized
                // label when a group name exists and multiple-channel mode is on. Otherwise the
                // row uses the localized label alone.
                string propName_dimmingCurve_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_DimmingCurve") : LanguageHandler.GetValue("IDS_DimmingCurve") : LanguageHandler.GetValue("IDS_DimmingCurve");

                // Curve 0 displays as "Logarithmic" and any other value as "Linear", for both the
                // current and default value.
                var default_opMode = this.dimmingCurve.DefaultValue == 0 ? "Logarithmic" : "Linear";
                var opMode = this.dimmingCurve.Value == 0 ? "Logarithmic" : "Linear";

                // The state expression ends in DimmingCurve.Value, whose member name Value matches
                // no case in GetPropertyState, so this row always gets the Black state.
                dimmingGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.DimmingCurve.Value)), this.DisplayInSummary, propName_dimmingCurve_MultipleChannel, this.dimmingCurve.Value, this.dimmingCurve.DefaultValue, opMode, default_opMode, this.dimmingCurve.PropertyPgmName));
            }

            // Fade-time rows are added before the fade-rate row, so the fade group lists fade time
            // first.
            this.FadeTimeSummary(fadeGroup);

            string propName_faderate_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_FadeRate") : LanguageHandler.GetValue("IDS_FadeRate") : LanguageHandler.GetValue("IDS_FadeRate");

            // FadeRate matches no case in GetPropertyState, so this row also gets the Black state.
            // Its display texts come from DSFadeRate for both the current and default rate.
            fadeGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FadeRate)), this.DisplayInSummary, propName_faderate_MultipleChannel, this.FadeRate.Value, this.FadeRate.DefaultValue, this.DSFadeRate(this.FadeRate.Value), this.DSFadeRate(this.FadeRate.DefaultValue), this.FadeRate.PropertyPgmName));

            string propName_minlevel_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_MinLevel") : LanguageHandler.GetValue("IDS_MinLevel") : LanguageHandler.GetValue("IDS_MinLevel");

            // The MinLevel and MaxLevel rows take their state from OtherSettingsValidation, and
            // their display values are the raw levels.
            limitsGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.MinLevel)), this.DisplayInSummary, propName_minlevel_MultipleChannel, this.MinLevel.Value, this.MinLevel.DefaultValue, this.MinLevel.Value, this.MinLevel.DefaultValue, this.MinLevel.PropertyPgmName));

            string propName_maxlevel_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_MaxLevel") : LanguageHandler.GetValue("IDS_MaxLevel") : LanguageHandler.GetValue("IDS_MaxLevel");

            limitsGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.MaxLevel)), this.DisplayInSummary, propName_maxlevel_MultipleChannel, this.MaxLevel.Value, this.MaxLevel.DefaultValue, this.MaxLevel.Value, this.MaxLevel.DefaultValue, this.MaxLevel.PropertyPgmName));

            if (this.PowerOnLevel != null)
            {
                string propName_powerOnlevel_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_PowerON_Level") : LanguageHandler.GetValue("IDS_PowerON_Level") : LanguageHandler.GetValue("IDS_PowerON_Level");
                // When Off is supported and the level equals Off, the summary shows "255 (MASK)";
                // otherwise it shows the number itself.
                string display_powerON_value_default = this.GetSummaryDisplayValue(this.PowerOnLevel.IsOffSupported, this.PowerOnLevel.DefaultValue, this.PowerOnLevel.Off);
                string display_powerON_value = this.GetSummaryDisplayValue(this.PowerOnLevel.IsOffSupported, this.PowerOnLevel.Value, this.PowerOnLevel.Off);

                powerONGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.PowerOnLevel)), this.DisplayInSummary, propName_powerOnlevel_MultipleChannel, this.PowerOnLevel.Value, this.PowerOnLevel.DefaultValue, display_powerON_value, display_powerON_value_default, this.PowerOnLevel.PropertyPgmName));
            }

            if (this.SystemFailureLevel != null)
            {
                string propName_sysFailure_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_SystemFailure_Level") : LanguageHandler.GetValue("IDS_SystemFailure_Level") : LanguageHandler.GetValue("IDS_SystemFailure_Level");
                string display_Sys_value_default = this.GetSummaryDisplayValue(this.SystemFailureLevel.IsOffSupported, this.SystemFailureLevel.DefaultValue, this.SystemFailureLevel.Off);
                string display_Sys_value = this.GetSummaryDisplayValue(this.SystemFailureLevel.IsOffSupported, this.SystemFailureLevel.Value, this.SystemFailureLevel.Off);

                systemfailureGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.SystemFailureLevel)), this.DisplayInSummary, propName_sysFailure_MultipleChannel, this.SystemFailureLevel.Value, this.SystemFailureLevel.DefaultValue, display_Sys_value, display_Sys_value_default, this.SystemFailureLevel.PropertyPgmName));
            }

            // Colour-temperature rows are added last, after any level row in the power-on and
            // system-failure groups.
            this.ColourTemperatureSummary(powerONGroup, systemfailureGroup);
            return ds_Feature_Summary;
        }

        /// <summary>
        /// Gets a value indicating whether the option to display state
        /// </summary> 
        /// <typeparam name="T">Generic conditional class</typeparam>
        /// <param name="action">Expression parameter to check the property state</param>
        /// <returns>PropertyStates as output</returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            // Only a plain member-access lambda such as () => this.MinLevel yields a name;
            // anything else leaves the name empty and ends in Black. Names come in pairs, such as
            // "MinLevelDaliValue" and "MinLevel", and both names in a pair give identical results.
            string propertyName = string.Empty;

            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }

            switch (propertyName)
            {
                case "MinLevelDaliValue":
                    // MinLevel must be non-null here, and the matching property must be non-null
                    // in every other level case. The Red/Black decision comes from
                    // OtherSettingsValidation with the matching MinWarning threshold.
                    return this.OtherSettingsValidation(this.MinWarningMinLevelDali, this.MinLevel.Value);

                case "MaxLevelDaliValue":
                    return this.OtherSettingsValidation(this.MinWarningMaxLevelDaliValue, this.MaxLevel.Value);

                case "PowerOnLevelDaliValue":
                    // A power-on level of 0 is reported as Black before any threshold check. The
                    // same applies to a system-failure level of 0, under both name spellings.
                    if (this.PowerOnLevel.Value == 0)
                    {
                        return PropertyStates.Black;
                    }
                    else
                    {
                        return this.OtherSettingsValidation(this.MinWarningPowerOnLevelDali, this.PowerOnLevel.Value);
                    }

                case "SystemFailureDaliValue":
                    if (this.SystemFailureLevel.Value == 0)
                    {
                        return PropertyStates.Black;
                    }
                    else
                    {
                        return this.OtherSettingsValidation(this.MinWarningSystemFailureLevelDaliValue, this.SystemFailureLevel.Value);
                    }

                case "MinLevel":
                     return this.OtherSettingsValidation(this.MinWarningMinLevelDali, this.MinLevel.Value);

                case "MaxLevel":
                    return this.OtherSettingsValidation(this.MinWarningMaxLevelDaliValue, this.MaxLevel.Value);

                case "PowerOnLevel":
                    if (this.PowerOnLevel.Value == 0)
                    {
                        return PropertyStates.Black;
                    }
                    else
                    {
                        return this.OtherSettingsValidation(this.MinWarningPowerOnLevelDali, this.PowerOnLevel.Value);
                    }

                case "SystemFailureLevel":
                    if (this.SystemFailureLevel.Value == 0)
                    {
                        return PropertyStates.Black;
                    }
                    else
                    {
                        return this.OtherSettingsValidation(this.MinWarningSystemFailureLevelDaliValue, this.SystemFailureLevel.Value);
                    }

                case "ClearDaliAddressing":
                    // Red when the flag exists and is false; a missing or true flag is Black.
                    // ClearDaliAddressingGroupValidation applies the same test to raise a group
                    // warning.
                    if (this.DALIClearAddress != null && !this.DALIClearAddress.Value)
                    {
                        return PropertyStates.Red;
                    }
                    else
                    {
                        return PropertyStates.Black;
                    }

                case "DALIClearAddress":
                    if (this.DALIClearAddress != null && !this.DALIClearAddress.Value)
                    {
                        return PropertyStates.Red;
                    }
                    else
                    {
                        return PropertyStates.Black;
                    }

                case "PowerONColourTemperature":
                    // The colour temperature is checked only when the property and both configured
                    // tunable-white bounds exist. The Off value is passed only when Off is
                    // supported. Otherwise ColourTemperatureValidation's default of 0 is used, so
                    // a value of 0 is also accepted.
                    if (this.PowerONColourTemperature != null && this.featureTW != null && this.featureTW.ColourTemperatureWarmest != null && this.featureTW.ColourTemperatureCoolest != null)
                    {
                        if (this.PowerONColourTemperature.IsOffSupported)
                        {
                            return this.ColourTemperatureValidation(this.PowerONColourTemperature.Value, this.featureTW.ColourTemperatureWarmest.Value, this.featureTW.ColourTemperatureCoolest.Value, this.PowerONColourTemperature.IsOffSupported, this.PowerONColourTemperature.Off);
                        }
                        else
                        {
                            return this.ColourTemperatureValidation(this.PowerONColourTemperature.Value, this.featureTW.ColourTemperatureWarmest.Value, this.featureTW.ColourTemperatureCoolest.Value, this.PowerONColourTemperature.IsOffSupported);
                        }
                    }
                    else
                    {
                        return PropertyStates.Black;
                    }

                case "SystemFailureColourTemperature":
                    if (this.SystemFailureColourTemperature != null && this.featureTW != null && this.featureTW.ColourTemperatureWarmest != null && this.featureTW.ColourTemperatureCoolest != null)
                    {
                        if (this.SystemFailureColourTemperature.IsOffSupported)
                        {
                            return this.ColourTemperatureValidation(this.SystemFailureColourTemperature.Value, this.featureTW.ColourTemperatureWarmest.Value, this.featureTW.ColourTemperatureCoolest.Value, this.SystemFailureColourTemperature.IsOffSupported, this.SystemFailureColourTemperature.Off);
                        }
                        else
                        {
                            return this.ColourTemperatureValidation(this.SystemFailureColourTemperature.Value, this.featureTW.ColourTemperatureWarmest.Value, this.featureTW.ColourTemperatureCoolest.Value, this.SystemFailureColourTemperature.IsOffSupported);
                        }
                    }
                    else
                    {
                        return PropertyStates.Black;
                    }
            }

            // Any other name, including FadeRate, FadeTime, FastFadeTime and ExtendedFadeTimeBase,
            // gives Black.
            return PropertyStates.Black;
        }

        /// <summary>
        /// Gets a value indicating whether the option to display state group wise
        /// </summary>
        /// <typeparam name="T">Generic conditional class</typeparam>
        /// <param name="action">Expression parameter to check the property state</param>
        /// <returns>CustomGroupBoxDM as output</returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            // Extracts the member name the same way GetPropertyState does and routes it through
            // the string overload. The cast returns the group box stored in this object, not a new
            // instance.
            string propertyName = string.Empty;

            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }

            var customDM = this.GetGroupState(propertyName) as CustomGroupBoxDM;

            return customDM;
        }

        /// <summary>
        /// <para>Gets the group state.</para>
        /// </summary>
        /// <param name="property">Input property</param>
        /// <returns>Group Box state</returns>
        public object GetGroupState(string property)
        {
            // Each case validates into one of the five group-box fields and returns that same
            // instance, so callers see any later update to it. Power-on level and power-on colour
            // temperature share powerONLevelGrpBox; the two system-failure names share
            // sysFailureLevelGrpBox. Unknown names return customGrpBox, the min-level box, in
            // whatever state it is in.
            switch (property)
            {
                case "MinLevelDaliValue":
                    return this.MinLevelGroupValidation(this.PhysicalMinLevel, ref this.customGrpBox);
                case "PowerOnLevelDaliValue":
                    return this.PowerONLevelGroupValidation(this.PhysicalMinLevel, ref this.powerONLevelGrpBox);
                case "SystemFailureDaliValue":
                    return this.SystemFailureGroupValidation(this.PhysicalMinLevel, ref this.sysFailureLevelGrpBox);
                case "DSFadeRate":
                    // With no fade rate, the fade group box is returned untouched and keeps
                    // whatever state an earlier call left in it.
                    return this.FadeRate == null ? this.faderateGrpBox : this.FadeRateGroupValidation(ref this.faderateGrpBox); 
                case "ClearDaliAddressing":
                    return this.ClearDaliAddressingGroupValidation(ref this.clearDALIAddressingGrpBox);
                case "PowerONColourTemperature":
                    return this.PowerONLevelGroupValidation(this.PhysicalMinLevel, ref this.powerONLevelGrpBox);
                case "SystemFailureColourTemperature":
                    return this.SystemFailureGroupValidation(this.PhysicalMinLevel, ref this.sysFailureLevelGrpBox);
                default:
                    return this.customGrpBox;
            }
        }

        /// <summary>
        /// <para>Get the group state as List</para>
        /// </summary>
        /// <param name="propertyList">Input Property List</param>
        /// <returns>Enumerator</returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // The iterator is lazy: validation runs only as the sequence is enumerated. Names that
            // share a box yield the same instance, which ends up showing the last validation
            // applied to it. A null list throws when enumeration starts.
            foreach (var property in propertyList)
            {
                yield return this.GetGroupState(property) as CustomGroupBoxDM;
            }
        }

        /// <summary>
        /// <para>To Get Extended Fade Time Value</para>
        /// </summary>
        /// <param name="selectedExtendedFadeTimeMultiplier">Multiplier value</param>
        /// <param name="selectedExtendedFadeTimeBaseValue">Multiplier base value</param>
        /// <returns>Summed value of extended Fade Time</returns>
        public string GetExtendedFadeTimeValue(int selectedExtendedFadeTimeMultiplier, int selectedExtendedFadeTimeBaseValue)
        {
            string extendedFadeTimeSeconds = string.Empty;
            // Looks the key up in the list that includes the zero multiplier, so key 0 gives "0".
            // An unknown key returns a default pair with a null Value, and the result stays empty.
            // Example: a key whose source text is "1000" maps to "1", and base 5 then gives "5".
            var multiplierTouple = this.GetExtendedFadeTimeMultipler(this.SourceExtendedFadeTime).Where(x => x.Key == selectedExtendedFadeTimeMultiplier).FirstOrDefault();

            if (multiplierTouple.Value != null)
            {
                extendedFadeTimeSeconds = (Convert.ToDouble(multiplierTouple.Value) * Convert.ToDouble(selectedExtendedFadeTimeBaseValue)).ToString();
            }

            return extendedFadeTimeSeconds;
        }

        /// <summary>
        /// MinLevelValidation
        /// </summary>
        /// <param name="minwarningvalue">minWarningValue</param>
        /// <param name="updatedUIvalue">updatedUI Value</param>
        /// <returns>Green or Red</returns>
        private PropertyStates OtherSettingsValidation(double minwarningvalue, int updatedUIvalue)
        {
            // Nothing is flagged without a rated dimming range. Levels 254 and 255 are always
            // Black. Any other level is Red when it is below the threshold or above the rated
            // range maximum. The upper bound is always the rated range, even when the threshold
            // came from the linear range.
            if (this.RatedDimmingRange != null)
            {
                if (updatedUIvalue == 255 || updatedUIvalue == 254)
                {
                    return PropertyStates.Black;
                }
                else if (updatedUIvalue < minwarningvalue || updatedUIvalue > this.RatedDimmingRange.MaxValue)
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
                return PropertyStates.Black;
            }
        }

        /// <summary>
        /// PhysicalMinLevelValidation
        /// </summary>
        /// <param name="phyMinLevel">Physical MinLevel</param>
        /// <param name="updatedUIvalue">updated UI value</param>
        /// <param name="phyminwarninggrp">Physical MinLevel Warning Group</param>
        /// <returns>Green or Red</returns>
        private CustomGroupBoxDM PhysicalMinLevelValidation(int phyMinLevel, int updatedUIvalue, ref CustomGroupBoxDM phyminwarninggrp)
        {
            // Sets and returns the given box. It warns only for a level below phyMinLevel; 254 and
            // 255 are exempt, and nothing is flagged without a rated dimming range. Only
            // AlertStatus changes; setting the tooltip is left to the caller.
            if (this.RatedDimmingRange != null)
            {
                 if (updatedUIvalue == 255 || updatedUIvalue == 254)
                {
                    phyminwarninggrp.AlertStatus = AlertStatus.None;
                }
                else if (updatedUIvalue < phyMinLevel)
                {
                    phyminwarninggrp.AlertStatus = AlertStatus.Warning;
                }
                else
                {
                    phyminwarninggrp.AlertStatus = AlertStatus.None;
                }
            }
            else
            {
                phyminwarninggrp.AlertStatus = AlertStatus.None;
            }

            return phyminwarninggrp;
        }

        /// <summary>
        /// ColourTemperatureValidation
        /// </summary>
        /// <param name="ctvalue">CT Value</param>
        /// <param name="warmest">Warmest</param>
        /// <param name="coolest">Coolest</param>
        /// <param name="isOffSupported">is OffSupported</param>
        /// <param name="offvalue">OffValue</param>
        /// <returns>Green or Red</returns>
        private PropertyStates ColourTemperatureValidation(int ctvalue, int warmest, int coolest, bool isOffSupported, int offvalue = 0)
        {
            // The bounds all come from featureTW, and any missing bound gives Black. A value
            // inside both the configured range (coolest to warmest) and the physical range is
            // Black. Outside either range it is Black only when it equals offvalue, otherwise Red.
            // Example: configured 200 to 300, physical 180 to 320: 250 is Black, 310 is Red unless
            // it is the off value.
            if (this.featureTW != null && this.featureTW.ColourTemperatureWarmest != null && this.featureTW.ColourTemperatureCoolest != null && this.featureTW.ColourTemperaturePhysicalWarmest != null && this.featureTW.ColourTemperaturePhysicalCoolest != null)
            {
                if ((ctvalue <= this.featureTW.ColourTemperatureWarmest.Value) && (ctvalue >= this.featureTW.ColourTemperatureCoolest.Value)
              && (ctvalue <= this.featureTW.ColourTemperaturePhysicalWarmest.Value) && (ctvalue >= this.featureTW.ColourTemperaturePhysicalCoolest.Value))
                {
                    return PropertyStates.Black;
                }
                else
                {
                    if (ctvalue == offvalue)
                    {
                        return PropertyStates.Black;
                    }

                    return PropertyStates.Red;
                }
            }
            else
            {
                return PropertyStates.Black;
            }
        }

        /// <summary>
        /// Validates the MinLevel <para> Returns Error </para>
        /// If the UI value is within the Range, <para>Returns Warning </para>
        /// If the UI value is outside the Range, <para>Returns None</para>
        /// If there is no difference
        /// </summary>
        /// <param name="physicalMinLevel">Input physicalMinLevel</param>
        /// <param name="custDM">Input custDM</param>
        /// <returns>CustomGroupBoxDM as output</returns>
        private CustomGroupBoxDM MinLevelGroupValidation(int physicalMinLevel, ref CustomGroupBoxDM custDM)
        {
            // Checks run in priority order and the first match returns. Both levels outside their
            // own ranges gives the invalid-file error. MinLevel out of range alone gives an error
            // with its value. MaxLevel out of range, or MinLevel above MaxLevel, gives an error
            // with MaxLevel's value. Next, either level below PhysicalMinLevel gives a warning.
            // Otherwise the box is cleared.
            if (this.MinLevel != null)
            {
                // Example with both ranges 1 to 254: MinLevel 0 and MaxLevel 300 give the
                // invalid-file error. With MaxLevel 200 instead, the next check reports 0 as out
                // of range.
                if (this.MinLevel.Value < this.MinLevel.MinValue || this.MinLevel.Value > this.MinLevel.MaxValue)
                {
                    if (this.MaxLevel != null)
                    {
                        if (this.MaxLevel.Value < this.MaxLevel.MinValue || this.MaxLevel.Value > this.MaxLevel.MaxValue)
                        {
                            custDM.AlertStatus = AlertStatus.Error;
                            custDM.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                            return custDM;
                        }
                    }
                }
            }

            if (this.MinLevel != null)
            {
                if (this.MinLevel.Value < this.MinLevel.MinValue || this.MinLevel.Value > this.MinLevel.MaxValue)
                {
                    custDM.AlertStatus = AlertStatus.Error;
                    custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, this.MinLevel.Value);
                    return custDM;
                }
            }

            if (this.MaxLevel != null)
            {
                // This check reads MinLevel.Value, so MinLevel must exist whenever MaxLevel does.
                // Example: MinLevel 150 and MaxLevel 100, both within range, give an error quoting
                // 100.
                if (this.MaxLevel.Value < this.MaxLevel.MinValue || this.MaxLevel.Value > this.MaxLevel.MaxValue || this.MinLevel.Value > this.MaxLevel.Value)
                {
                    custDM.AlertStatus = AlertStatus.Error;
                    custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, this.MaxLevel.Value);
                    return custDM;
                }
            }

            if (this.MinLevel != null && this.MaxLevel != null)
            {
                // PhysicalMinLevelValidation writes its result into custDM as it runs, and the ||
                // skips the second call when the first already warns. The status is overwritten
                // right afterwards in either case. PhysicalMinLevel is read from the property, so
                // with an operating-current feature each read reruns the level-table search.
                if (this.PhysicalMinLevelValidation(this.PhysicalMinLevel, this.MinLevel.Value, ref custDM).AlertStatus == AlertStatus.Warning ||
                   this.PhysicalMinLevelValidation(this.PhysicalMinLevel, this.MaxLevel.Value, ref custDM).AlertStatus == AlertStatus.Warning)
                {
                    custDM.AlertStatus = AlertStatus.Warning;
                    custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_OutOfRange, this.PhysicalMinLevel);
                    return custDM;
                }
            }

            custDM.AlertStatus = AlertStatus.None;
            custDM.Tooltip = string.Empty;
            return custDM;
        }

        /// <summary>
        /// PowerONLevelGroupValidation
        /// </summary>
        /// <param name="physicalMinLevel">Physical MinLevel</param>
        /// <param name="custDM">Custom GroupBox</param>
        /// <returns>Return AlertStatus</returns>
        private CustomGroupBoxDM PowerONLevelGroupValidation(int physicalMinLevel, ref CustomGroupBoxDM custDM)
        {
            // Follows the same priority scheme as MinLevelGroupValidation: file error, level range
            // error, colour-temperature range error, warnings, then the MinLevel to MaxLevel
            // check. A level outside its own range counts as an error only when Off is supported
            // and the level is not the Off value. Without Off support such a level passes these
            // error checks.
            if (this.PowerOnLevel != null)
            {
                // First case: both the power-on level and the supported power-on colour
                // temperature are out of range, and neither equals its Off value. This is reported
                // as an invalid value from the file.
                if (this.PowerOnLevel.Value < this.PowerOnLevel.MinValue || this.PowerOnLevel.Value > this.PowerOnLevel.MaxValue)
                {
                    if (this.PowerOnLevel.IsOffSupported && this.PowerOnLevel.Value != this.PowerOnLevel.Off)
                    {
                        if (this.PowerONColourTemperature != null && this.IsPowerONColourTemperatureSupported)
                        {
                            if (this.PowerONColourTemperature.Value < this.PowerONColourTemperature.MinValue || this.PowerONColourTemperature.Value > this.PowerONColourTemperature.MaxValue)
                            {
                                if (this.PowerONColourTemperature.IsOffSupported && this.PowerONColourTemperature.Value != this.PowerONColourTemperature.Off)
                                {
                                    custDM.AlertStatus = AlertStatus.Error;
                                    custDM.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                                    return custDM;
                                }
                            }
                        }
                    }
                }
            }

            if (this.PowerOnLevel != null)
            {
                // Without the colour-temperature condition, an out-of-range power-on level that is
                // not Off, with Off supported, is an error quoting the level.
                if (this.PowerOnLevel.Value < this.PowerOnLevel.MinValue || this.PowerOnLevel.Value > this.PowerOnLevel.MaxValue)
                {
                    if (this.PowerOnLevel.IsOffSupported && this.PowerOnLevel.Value != this.PowerOnLevel.Off)
                    {
                        custDM.AlertStatus = AlertStatus.Error;
                        custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, this.PowerOnLevel.Value);
                        return custDM;
                    }
                }
            }

            // A colour temperature outside its own range is an error only when Off is supported
            // and the value is not Off. The tooltip quotes the converted temperature.
            if (this.PowerONColourTemperature != null && this.IsPowerONColourTemperatureSupported)
            {
                if (this.PowerONColourTemperature.Value < this.PowerONColourTemperature.MinValue || this.PowerONColourTemperature.Value > this.PowerONColourTemperature.MaxValue)
                {
                    if (this.PowerONColourTemperature.IsOffSupported)
                    {
                        if (this.PowerONColourTemperature.Value != this.PowerONColourTemperature.Off)
                        {
                            custDM.AlertStatus = AlertStatus.Error;
                            custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.PowerONColourTemperature.Value.ToString())));
                            return custDM;
                        }
                    }
                }
            }

            // A nonzero power-on level below PhysicalMinLevel warns, and this takes priority over
            // the physical colour-temperature warning. A level of 0 is exempt here.
            if (this.PowerOnLevel != null && this.PowerOnLevel.Value != 0 && this.PowerOnLevel.Value < this.PhysicalMinLevel)
            {
                custDM.AlertStatus = AlertStatus.Warning;
                custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_OutOfRange, this.PhysicalMinLevel);
                return custDM;
            }
            else if (this.PowerONColourTemperature != null && this.IsPowerONColourTemperatureSupported && (this.PowerONColourTemperature.Value >= this.PowerONColourTemperature.MinValue && this.PowerONColourTemperature.Value <= this.PowerONColourTemperature.MaxValue))
            {
                // An in-range, non-Off colour temperature outside featureTW's physical bounds
                // warns. featureTW and its physical bounds are read without null checks, so
                // colour-temperature support needs featureTW. If the power-on level is also
                // outside MinLevel to MaxLevel and not Off, the tooltip becomes the DALI-range
                // message while the status stays Warning.
                if (this.PowerONColourTemperature.IsOffSupported && this.PowerONColourTemperature.Value != this.PowerONColourTemperature.Off)
                {
                    if ((this.PowerONColourTemperature.Value > this.featureTW.ColourTemperaturePhysicalWarmest.Value) || (this.PowerONColourTemperature.Value < this.featureTW.ColourTemperaturePhysicalCoolest.Value))
                    {
                        custDM.AlertStatus = AlertStatus.Warning;
                        custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_CTValOutOfPhysicalRangeWithValue, Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.PowerONColourTemperature.Value.ToString())));

                        if (this.PowerOnLevel != null && !(this.PowerOnLevel.Value >= this.MinLevel.Value && this.PowerOnLevel.Value <= this.MaxLevel.Value) && (this.PowerOnLevel.IsOffSupported && this.PowerOnLevel.Value != this.PowerOnLevel.Off))
                        {
                            custDM.AlertStatus = AlertStatus.Warning;
                            custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_DSPowerOnLevel + " : " + Resources.Properties.Resources.IDS_ValueOutsideDaliRange, this.MinLevel.Value, this.MaxLevel.Value);
                        }

                        return custDM;
                    }
                }
            }

            // A power-on level of 255 clears the box. Otherwise a level outside MinLevel to
            // MaxLevel warns only when Off is supported and the level is not Off. Example:
            // MinLevel 10, MaxLevel 200, and a power-on level of 220 allowed by its own range:
            // with Off support and a different Off value it warns, and without Off support the box
            // is cleared.
            if (this.PowerOnLevel != null && this.PowerOnLevel.Value == 255)
            {
                custDM.AlertStatus = AlertStatus.None;
                custDM.Tooltip = string.Empty;
            }
            else
            {
                if (this.PowerOnLevel != null)
                {
                    if (this.PowerOnLevel.Value < this.MinLevel.Value || this.PowerOnLevel.Value > this.MaxLevel.Value)
                    {
                        if (this.PowerOnLevel.IsOffSupported && this.PowerOnLevel.Value != this.PowerOnLevel.Off)
                        {
                            custDM.AlertStatus = AlertStatus.Warning;
                            custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_DSPowerOnLevel + " : " + Resources.Properties.Resources.IDS_ValueOutsideDaliRange, this.MinLevel.Value, this.MaxLevel.Value);
                        }
                        else
                        {
                            custDM.AlertStatus = AlertStatus.None;
                            custDM.Tooltip = string.Empty;
                        }
                    }
                    else
                    {
                        custDM.AlertStatus = AlertStatus.None;
                        custDM.Tooltip = string.Empty;
                    }
                }
                else
                {
                    custDM.AlertStatus = AlertStatus.None;
                    custDM.Tooltip = string.Empty;
                }
            }

            return custDM;
        }

        /// <summary>
        /// SystemFailureGroupValidation
        /// </summary>
        /// <param name="physicalMinLevel">Physical MinLevel</param>        
        /// <param name="custDM">Custom GroupBox</param>
        /// <returns>Return AlertStatus</returns>
        private CustomGroupBoxDM SystemFailureGroupValidation(int physicalMinLevel, ref CustomGroupBoxDM custDM)
        {
            // Mirrors PowerONLevelGroupValidation for SystemFailureLevel and
            // SystemFailureColourTemperature. It uses the same check order and system-failure
            // wording in the DALI-range tooltip.
            if (this.SystemFailureLevel != null)
            {
                if (this.SystemFailureLevel.Value < this.SystemFailureLevel.MinValue || this.SystemFailureLevel.Value > this.SystemFailureLevel.MaxValue)
                {
                    if (this.SystemFailureLevel.IsOffSupported && this.SystemFailureLevel.Value != this.SystemFailureLevel.Off)
                    {
                        if (this.SystemFailureColourTemperature != null && this.IsSysFailureColourTemperatureSupported)
                        {
                            if (this.SystemFailureColourTemperature.Value < this.SystemFailureColourTemperature.MinValue || this.SystemFailureColourTemperature.Value > this.SystemFailureColourTemperature.MaxValue)
                            {
                                if (this.SystemFailureColourTemperature.IsOffSupported && this.SystemFailureColourTemperature.Value != this.SystemFailureColourTemperature.Off)
                                {
                                    custDM.AlertStatus = AlertStatus.Error;
                                    custDM.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                                    return custDM;
                                }
                            }
                        }
                    }
                }
            }

            if (this.SystemFailureLevel != null)
            {
                // An out-of-range system-failure level that is not Off, with Off supported, is an
                // error quoting the level.
                if (this.SystemFailureLevel.Value < this.SystemFailureLevel.MinValue || this.SystemFailureLevel.Value > this.SystemFailureLevel.MaxValue)
                {
                    if (this.SystemFailureLevel.IsOffSupported && this.SystemFailureLevel.Value != this.SystemFailureLevel.Off)
                    {
                        custDM.AlertStatus = AlertStatus.Error;
                        custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, this.SystemFailureLevel.Value);
                        return custDM;
                    }
                }
            }

            // A supported system-failure colour temperature outside its own range is an error only
            // when Off is supported and the value is not Off.
            if (this.SystemFailureColourTemperature != null && this.IsSysFailureColourTemperatureSupported)
            {
                if (this.SystemFailureColourTemperature.Value < this.SystemFailureColourTemperature.MinValue || this.SystemFailureColourTemperature.Value > this.SystemFailureColourTemperature.MaxValue)
                {
                    if (this.SystemFailureColourTemperature.IsOffSupported)
                    {
                        if (this.SystemFailureColourTemperature.Value != this.SystemFailureColourTemperature.Off)
                        {
                            custDM.AlertStatus = AlertStatus.Error;
                            custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.SystemFailureColourTemperature.Value.ToString())));
                            return custDM;
                        }
                    }
                }
            }

            // A nonzero system-failure level below PhysicalMinLevel warns before the colour
            // temperature's physical range is considered.
            if (this.SystemFailureLevel != null && this.SystemFailureLevel.Value != 0 && this.SystemFailureLevel.Value < this.PhysicalMinLevel)
            {
                custDM.AlertStatus = AlertStatus.Warning;
                custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_OutOfRange, this.PhysicalMinLevel);
                return custDM;
            }
            else if (this.SystemFailureColourTemperature != null && this.IsSysFailureColourTemperatureSupported && (this.SystemFailureColourTemperature.Value >= this.SystemFailureColourTemperature.MinValue && this.SystemFailureColourTemperature.Value <= this.SystemFailureColourTemperature.MaxValue))
            {
                if (this.SystemFailureColourTemperature.IsOffSupported && this.SystemFailureColourTemperature.Value != this.SystemFailureColourTemperature.Off)
                {
                    if ((this.SystemFailureColourTemperature.Value > this.featureTW.ColourTemperaturePhysicalWarmest.Value) || (this.SystemFailureColourTemperature.Value < this.featureTW.ColourTemperaturePhysicalCoolest.Value))
                    {
                        custDM.AlertStatus = AlertStatus.Warning;
                        custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_CTValOutOfPhysicalRangeWithValue, Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.SystemFailureColourTemperature.Value.ToString())));

                        if (this.SystemFailureLevel != null && !(this.SystemFailureLevel.Value >= this.MinLevel.Value && this.SystemFailureLevel.Value <= this.MaxLevel.Value) && (this.SystemFailureLevel.IsOffSupported && this.SystemFailureLevel.Value != this.SystemFailureLevel.Off))
                        {
                            custDM.AlertStatus = AlertStatus.Warning;
                            custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_SystemFailureLevel + " : " + Resources.Properties.Resources.IDS_ValueOutsideDaliRange, this.MinLevel.Value, this.MaxLevel.Value);
                        }

                        return custDM;
                    }
                }
            }

            // A value of 255 clears the box. Other values outside MinLevel to MaxLevel warn only
            // with Off support and a value that is not Off.
            if (this.SystemFailureLevel != null && this.SystemFailureLevel.Value == 255)
            {
                custDM.AlertStatus = AlertStatus.None;
                custDM.Tooltip = string.Empty;
            }
            else
            {
                if (this.SystemFailureLevel != null)
                {
                    if (this.SystemFailureLevel.Value < this.MinLevel.Value || this.SystemFailureLevel.Value > this.MaxLevel.Value)
                    {
                        if (this.SystemFailureLevel.IsOffSupported && this.SystemFailureLevel.Value != this.SystemFailureLevel.Off)
                        {
                            custDM.AlertStatus = AlertStatus.Warning;
                            custDM.Tooltip = string.Format(Resources.Properties.Resources.IDS_SystemFailureLevel + " : " + Resources.Properties.Resources.IDS_ValueOutsideDaliRange, this.MinLevel.Value, this.MaxLevel.Value);
                        }
                        else
                        {
                            custDM.AlertStatus = AlertStatus.None;
                            custDM.Tooltip = string.Empty;
                        }
                    }
                    else
                    {
                        custDM.AlertStatus = AlertStatus.None;
                        custDM.Tooltip = string.Empty;
                    }
                }
                else
                {
                    custDM.AlertStatus = AlertStatus.None;
                    custDM.Tooltip = string.Empty;
                }
            }

            return custDM;
        }

        /// <summary>
        /// <para>For the FadeRate Groupbox</para>
        /// </summary>
        /// <param name="fadeGrpBox">Input Group Box</param>
        /// <returns>Output custom groupbox</returns>
        private CustomGroupBoxDM FadeRateGroupValidation(ref CustomGroupBoxDM fadeGrpBox)
        {
            // Called only when FadeRate exists. When both extended properties exist, a positive
            // multiplier takes the extended path only if its key is in SourceExtendedFadeTime and
            // FadeTime is 0. A zero multiplier takes the standard path. A positive multiplier that
            // fails either condition matches neither branch, and the box is returned unchanged.
            if (this.ExtendedFadeTimeBase != null && this.ExtendedFadeTimeMultiplier != null)
            {
                if (this.ExtendedFadeTimeMultiplier.Value > 0 && this.SourceExtendedFadeTime.Any(x => x.Key == this.ExtendedFadeTimeMultiplier.Value)
                 && this.FadeTime.Value == 0)
                {
                    // The base value is valid if the helper's display list, built from the base
                    // range and the multiplier's displayed number, has an entry whose Index equals
                    // it. The number is only the label's digits, so "100 ms" passes 100 and "1
                    // min" passes 1.
                    List<KeyValuePair<int, string>> list = this.ExtendedFTMultiplier(this.SourceExtendedFadeTime);

                    if (ConstantListValues.Instance.ExtendedFadeTimeDisplayValue(this.ExtendedFadeTimeBase.MinValue, this.ExtendedFadeTimeBase.MaxValue, this.GetDisplayMultiplier(this.ExtendedFadeTimeMultiplier.Value, list)).FirstOrDefault(x => x.Index == this.ExtendedFadeTimeBase.Value) == null)
                    {
                        // An unknown base is reported as an invalid value from the file. This path
                        // reaches the final return without checking the fade rate.
                        fadeGrpBox.AlertStatus = AlertStatus.Error;
                        fadeGrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                    }
                    else
                    {
                        // With a known base only the fade rate remains to be checked; the standard
                        // fade time is not validated on this path.
                        this.FadeRateValidation(ref fadeGrpBox);
                        return fadeGrpBox;
                    }
                }
                else if ((this.ExtendedFadeTimeBase.Value == 1 && this.ExtendedFadeTimeMultiplier.Value == 0) || (this.ExtendedFadeTimeMultiplier.Value == 0))
                {
                    // The condition above reduces to a zero multiplier. The fade rate is checked
                    // first, and an error there returns before the fade time is examined, so only
                    // one error is shown.
                    this.FadeRateValidation(ref fadeGrpBox);
                    if (fadeGrpBox.AlertStatus == AlertStatus.Error)
                    {
                        return fadeGrpBox;
                    }

                    this.StandardFadeTimeValidation(ref fadeGrpBox);
                    return fadeGrpBox;
                }
            }
            else
            {
                // Without the extended properties the same two steps run: the fade rate, then the
                // standard fade time if the rate is valid.
                this.FadeRateValidation(ref fadeGrpBox);
                if (fadeGrpBox.AlertStatus == AlertStatus.Error)
                {
                    return fadeGrpBox;
                }

                this.StandardFadeTimeValidation(ref fadeGrpBox);
                return fadeGrpBox;
            }

            return fadeGrpBox;
        }

        /// <summary>
        /// <para>For FadeRate Validation</para>
        /// </summary>
        /// <param name="fadeGrpBox">Input Grouop Box</param>
        /// <returns>Output as CustomGroupBoxDm</returns>
        private CustomGroupBoxDM FadeRateValidation(ref CustomGroupBoxDM fadeGrpBox)
        {
            // An unknown rate is detected through the null Value of the default pair that Find
            // returns, and is flagged as an invalid value from the file. Without a FadeRate the
            // box is cleared.
            if (this.FadeRate != null)
            {
                if (ConstantListValues.Instance.DSFadeRate().Find(x => x.Key == this.FadeRate.Value).Value == null)
                {
                    fadeGrpBox.AlertStatus = AlertStatus.Error;
                    fadeGrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else
                {
                    fadeGrpBox.AlertStatus = AlertStatus.None;
                    fadeGrpBox.Tooltip = string.Empty;
                }
            }
            else
            {
                fadeGrpBox.AlertStatus = AlertStatus.None;
                fadeGrpBox.Tooltip = string.Empty;
            }

            return fadeGrpBox;
        }

        /// <summary>
        /// <para>To validate standard fade time group</para>
        /// </summary>
        /// <param name="fadetimeGrpBox">Input group box</param>
        /// <returns>Output updated GroupBox</returns>
        private CustomGroupBoxDM StandardFadeTimeValidation(ref CustomGroupBoxDM fadetimeGrpBox)
        {
            // FadeTime must be non-null. Without a FastFadeTime, a non-negative fade time must
            // match a seconds entry, and the method returns immediately. With a FastFadeTime, a
            // positive fade time with zero fast fade time needs a seconds entry. A zero fade time
            // with a positive fast value needs a milliseconds entry for that value. Any other pair
            // is checked against seconds entries using FadeTime.
            if (this.FadeTime.Value == 0 || this.FadeTime.Value > 0)
            {
                if (this.FastFadeTime == null)
                {
                    if (this.DSFastFadeTimeList.Any(x => x.Index == this.FadeTime.Value && x.Unit == "s"))
                    {
                        fadetimeGrpBox.AlertStatus = AlertStatus.None;
                        fadetimeGrpBox.Tooltip = string.Empty;
                    }
                    else
                    {
                        fadetimeGrpBox.AlertStatus = AlertStatus.Error;
                        fadetimeGrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                    }

                    return fadetimeGrpBox;
                }
            }

            // Example: FadeTime 0 and FastFadeTime 3 pass only if a milliseconds entry has Index
            // 3. FadeTime 0 and FastFadeTime 0 reach the last branch and need a seconds entry with
            // Index 0.
            if (this.FadeTime.Value > 0 && this.FastFadeTime.Value == 0)
            {
                if (this.DSFastFadeTimeList.Any(x => x.Index == this.FadeTime.Value && x.Unit == "s"))
                {
                    fadetimeGrpBox.AlertStatus = AlertStatus.None;
                    fadetimeGrpBox.Tooltip = string.Empty;
                }
                else
                {
                    fadetimeGrpBox.AlertStatus = AlertStatus.Error;
                    fadetimeGrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
            }
            else if (this.FadeTime.Value == 0 && this.FastFadeTime.Value > 0)
            {
                if (this.DSFastFadeTimeList.Any(x => x.Index == this.FastFadeTime.Value && x.Unit == "ms"))
                {
                    fadetimeGrpBox.AlertStatus = AlertStatus.None;
                    fadetimeGrpBox.Tooltip = string.Empty;
                }
                else
                {
                    fadetimeGrpBox.AlertStatus = AlertStatus.Error;
                    fadetimeGrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
            }
            else if (this.DSFastFadeTimeList.Any(x => x.Index == this.FadeTime.Value && x.Unit == "s"))
            {
                fadetimeGrpBox.AlertStatus = AlertStatus.None;
                fadetimeGrpBox.Tooltip = string.Empty;
            }
            else
            {
                fadetimeGrpBox.AlertStatus = AlertStatus.Error;
                fadetimeGrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }

            return fadetimeGrpBox;
        }

        /// <summary>
        /// <para>Is Device Replacement Mode Validation</para>
        /// </summary>
        /// <param name="clearDALIAddressingGrpBox">Clear DALI Addressing Group Box</param>
        /// <returns>Output value</returns>
        private CustomGroupBoxDM ClearDaliAddressingGroupValidation(ref CustomGroupBoxDM clearDALIAddressingGrpBox)
        {
            // Warns with the clear-addressing tooltip when the flag exists and is false; a missing
            // or true flag clears the box.
            if (this.DALIClearAddress != null && !this.DALIClearAddress.Value)
            {
                clearDALIAddressingGrpBox.AlertStatus = AlertStatus.Warning;
                clearDALIAddressingGrpBox.Tooltip = Resources.Properties.Resources.IDS_ClearDAliAddressingTooltip;
            }
            else
            {
                clearDALIAddressingGrpBox.AlertStatus = AlertStatus.None;
                clearDALIAddressingGrpBox.Tooltip = string.Empty;
            }

            return clearDALIAddressingGrpBox;
        }

        /// <summary>
        /// <para>To summarize Normal Fade Time Mode</para>
        /// </summary>
        /// <param name="featureFade">Feature Fade Group</param>
        private void StandardFadeTimeMode(FeatureSummaryGroup featureFade)
        {
            // Chooses one fade-time row. With a FastFadeTime, it branches on the current values:
            // FadeTime zero with fast zero or -1, a positive FadeTime, or FadeTime zero with
            // another fast value. A negative FadeTime adds no row, and FadeTime must exist on this
            // path. Without a FastFadeTime, the row uses DSFadeTime positions.
            if (this.FastFadeTime != null)
            {
                if (this.FadeTime.Value == 0 && (this.FastFadeTime.Value == 0 || this.FastFadeTime.Value == -1))
                {
                    string default_fastfadetime = string.Empty;
                    // default_fadetime holds the current display value, which is the first entry
                    // of DSFastFadeTimeList whatever its unit, and default_fastfadetime holds the
                    // default. The default is chosen in order: a seconds entry for a positive
                    // FadeTime default, then a milliseconds entry for a positive FastFadeTime
                    // default, then a seconds entry at the FastFadeTime default index. An
                    // unmatched default stays empty.
                    string default_fadetime = this.DSFastFadeTimeList[0].Value;

                    if (this.FadeTime.DefaultValue > 0)
                    {
                        var item = this.DSFastFadeTimeList.Where(x => x.Unit == "s" && x.Index == this.FadeTime.DefaultValue).FirstOrDefault();
                        if (item != null)
                            default_fastfadetime = item.Value;
                    }
                    else if (this.FastFadeTime.DefaultValue > 0)
                    {
                        var item = this.DSFastFadeTimeList.Where(x => x.Unit == "ms" && x.Index == this.FastFadeTime.DefaultValue).FirstOrDefault();
                        if (item != null)
                            default_fastfadetime = item.Value;
                    }
                    else
                    {
                        var item = this.DSFastFadeTimeList.Where(x => x.Unit == "s" && x.Index == this.FastFadeTime.DefaultValue).FirstOrDefault();
                        if (item != null)
                            default_fastfadetime = item.Value;
                    }

                    // Both strings pass through ConvertSecondsToDisplayToFormat and get " mm:ss"
                    // appended. The stored value and default get " s" appended, even when the
                    // default came from a milliseconds entry.
                    string display_fadetime_default_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(default_fadetime) + " mm:ss";
                    string display_fastfadetime_default_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(default_fastfadetime) + " mm:ss";

                    string propName_fade_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime");

                    // FadeTime matches no case in GetPropertyState, so this row, like every
                    // fade-time row, gets the Black state.
                    featureFade.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FadeTime)), this.DisplayInSummary, propName_fade_MultipleChannel, default_fadetime + " " + "s", default_fastfadetime + " " + "s", display_fadetime_default_value, display_fastfadetime_default_value, this.FadeTime.PropertyPgmName));
                    return;
                }

                if (this.FadeTime != null && this.FadeTime.Value > 0)
                {
                    string fadetimedefault = string.Empty;
                    string fadetimedefaultvalue = string.Empty;

                    // Value and default are looked up separately among seconds entries, using
                    // FadeTime's value and its default. A missing entry leaves an empty string,
                    // which is still formatted and suffixed.
                    var fadetime = this.DSFastFadeTimeList.Where(x => x.Unit == "s" && x.Index == this.FadeTime.Value).FirstOrDefault();
                    if (fadetime != null)
                        fadetimedefault = fadetime.Value;

                    var fadetimevalue = this.DSFastFadeTimeList.Where(x => x.Unit == "s" && x.Index == this.FadeTime.DefaultValue).FirstOrDefault();
                    if (fadetimevalue != null)
                        fadetimedefaultvalue = fadetimevalue.Value;

                    string display_fadetime_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(fadetimedefault) + " mm:ss";
                    string display_fadetime_default_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(fadetimedefaultvalue) + " mm:ss";

                    string propName_fade_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime");

                    featureFade.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FadeTime)), this.DisplayInSummary, propName_fade_MultipleChannel, fadetimedefault + " " + "s", fadetimedefaultvalue + " " + "s", display_fadetime_value, display_fadetime_default_value, this.FadeTime.PropertyPgmName));

                    return;
                }

                if (this.FadeTime != null && this.FadeTime.Value == 0)
                {
                    string fastfadetimedefault = string.Empty;

                    // The current value comes from a milliseconds entry for FastFadeTime, and the
                    // row carries FastFadeTime's PgmName instead of FadeTime's. The default uses a
                    // milliseconds entry when the FastFadeTime default is positive, otherwise a
                    // seconds entry at that index.
                    var fastFadetime = this.DSFastFadeTimeList.Where(x => x.Unit == "ms" && x.Index == this.FastFadeTime.Value).FirstOrDefault();

                    if (fastFadetime != null)
                        fastfadetimedefault = fastFadetime.Value;

                    string fastfadetimedefaultvalue = string.Empty;

                    if (this.FastFadeTime.DefaultValue > 0)
                    {
                        var item = this.DSFastFadeTimeList.Where(x => x.Unit == "ms" && x.Index == this.FastFadeTime.DefaultValue).FirstOrDefault();
                        if (item != null)
                            fastfadetimedefaultvalue = item.Value;
                    }
                    else
                    {
                        var item = this.DSFastFadeTimeList.Where(x => x.Unit == "s" && x.Index == this.FastFadeTime.DefaultValue).FirstOrDefault();
                        if (item != null)
                            fastfadetimedefaultvalue = item.Value;
                    }

                    string display_fastfadetime_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(fastfadetimedefault) + " mm:ss";

                    string display_fastfadetimedefaultvalue = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(fastfadetimedefaultvalue) + " mm:ss";

                    string propName_fade_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime");

                    featureFade.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FastFadeTime)), this.DisplayInSummary, propName_fade_MultipleChannel, fastfadetimedefault + " " + "s", fastfadetimedefaultvalue + " " + "s", display_fastfadetime_value, display_fastfadetimedefaultvalue, this.FastFadeTime.PropertyPgmName));

                    return;
                }
            }
            else if (this.FadeTime != null)
            {
                // Without a FastFadeTime, the row stores the raw FadeTime value and default and
                // displays them through the positional DSFadeTime lookup, so both must be valid
                // positions.
                string display_fadetime_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(this.DSFadeTime(this.FadeTime.Value)) + " mm:ss";

                string display_fadetime_default_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(this.DSFadeTime(this.FadeTime.DefaultValue)) + " mm:ss";

                string propName_fade_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime");

                featureFade.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FadeTime)), this.DisplayInSummary, propName_fade_MultipleChannel, this.FadeTime.Value, this.FadeTime.DefaultValue, display_fadetime_value, display_fadetime_default_value, this.FadeTime.PropertyPgmName));
            }
        }

        /// <summary>
        /// <para>To summayrize Fadetime</para>
        /// </summary>
        /// <param name="featureFade">Input featureFade Group</param>
        private void FadeTimeSummary(FeatureSummaryGroup featureFade)
        {
            // When both extended properties exist with a base of at most 0 and a zero multiplier,
            // standard rows are built inline. The logic matches StandardFadeTimeMode, and FadeTime
            // must exist on this path. Every other case goes to the else branch, which shows an
            // extended-fade row or falls back to StandardFadeTimeMode.
            if (this.ExtendedFadeTimeBase != null && this.ExtendedFadeTimeMultiplier != null && this.ExtendedFadeTimeBase.Value <= 0 && this.ExtendedFadeTimeMultiplier.Value == 0)
            {
                if (this.FastFadeTime != null)
                {
                    if (this.FadeTime != null && this.FadeTime.Value == 0)
                    {
                        // As in StandardFadeTimeMode, zero FadeTime with a fast value of 0 or -1
                        // shows the first list entry as the current value. The default is picked
                        // by the same seconds, milliseconds, seconds order.
                        if (this.FastFadeTime.Value == 0 || this.FastFadeTime.Value == -1)
                        {
                            string default_fastfadetime = string.Empty;
                            string default_fadetime = this.DSFastFadeTimeList[0].Value;

                            if (this.FadeTime.DefaultValue > 0)
                            {
                                var item = this.DSFastFadeTimeList.Where(x => x.Unit == "s" && x.Index == this.FadeTime.DefaultValue).FirstOrDefault();
                                if (item != null)
                                    default_fastfadetime = item.Value;
                            }
                            else if (this.FastFadeTime.DefaultValue > 0)
                            {
                                var item = this.DSFastFadeTimeList.Where(x => x.Unit == "ms" && x.Index == this.FastFadeTime.DefaultValue).FirstOrDefault();
                                if (item != null)
                                    default_fastfadetime = item.Value;
                            }
                            else
                            {
                                var item = this.DSFastFadeTimeList.Where(x => x.Unit == "s" && x.Index == this.FastFadeTime.DefaultValue).FirstOrDefault();
                                if (item != null)
                                    default_fastfadetime = item.Value;
                            }

                            string propName_fade_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime");

                            string display_fadetime_default_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(default_fadetime) + " mm:ss";
                            string display_fastfadetime_default_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(default_fastfadetime) + " mm:ss";

                            featureFade.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FadeTime)), this.DisplayInSummary, propName_fade_MultipleChannel, default_fadetime + " " + "s", default_fastfadetime + " " + "s", display_fadetime_default_value, display_fastfadetime_default_value, this.FadeTime.PropertyPgmName));
                            return;
                        }
                    }

                    // A positive FadeTime is shown from seconds entries for both value and
                    // default.
                    if (this.FadeTime.Value > 0)
                    {
                        string fadetimedefault = string.Empty;
                        string fadetimedefaultvalue = string.Empty;

                        var fadetime = this.DSFastFadeTimeList.Where(x => x.Unit == "s" && x.Index == this.FadeTime.Value).FirstOrDefault();
                        if (fadetime != null)
                            fadetimedefault = fadetime.Value;

                        var fadetimevalue = this.DSFastFadeTimeList.Where(x => x.Unit == "s" && x.Index == this.FadeTime.DefaultValue).FirstOrDefault();
                        if (fadetimevalue != null)
                            fadetimedefaultvalue = fadetimevalue.Value;

                        string display_fadetime_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(fadetimedefault) + " mm:ss";

                        string display_fadetime_default_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(fadetimedefaultvalue) + " mm:ss";

                        string propName_fade_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime");

                        featureFade.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FadeTime)), this.DisplayInSummary, propName_fade_MultipleChannel, fadetimedefault + " " + "s", fadetimedefaultvalue + " " + "s", display_fadetime_value, display_fadetime_default_value, this.FadeTime.PropertyPgmName));
                        return;
                    }

                    // Zero FadeTime with any other fast value is shown from FastFadeTime's
                    // milliseconds entry, and the row carries FastFadeTime's PgmName.
                    if (this.FadeTime != null && this.FadeTime.Value == 0)
                    {
                        string fastfadetimedefault = string.Empty;
                        var fastFadetime = this.DSFastFadeTimeList.Where(x => x.Unit == "ms" && x.Index == this.FastFadeTime.Value).FirstOrDefault();

                        if (fastFadetime != null)
                            fastfadetimedefault = fastFadetime.Value;

                        string fastfadetimedefaultvalue = string.Empty;

                        if (this.FastFadeTime.DefaultValue > 0)
                        {
                            var item = this.DSFastFadeTimeList.Where(x => x.Unit == "ms" && x.Index == this.FastFadeTime.DefaultValue).FirstOrDefault();
                            if (item != null)
                                fastfadetimedefaultvalue = item.Value;
                        }
                        else
                        {
                            var item = this.DSFastFadeTimeList.Where(x => x.Unit == "s" && x.Index == this.FastFadeTime.DefaultValue).FirstOrDefault();
                            if (item != null)
                                fastfadetimedefaultvalue = item.Value;
                        }

                        string display_fastfadetime_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(fastfadetimedefault) + " mm:ss";

                        string display_fastfadetimedefaultvalue = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(fastfadetimedefaultvalue) + " mm:ss";

                        string propName_fade_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime");

                        featureFade.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FastFadeTime)), this.DisplayInSummary, propName_fade_MultipleChannel, fastfadetimedefault + " " + "s", fastfadetimedefaultvalue + " " + "s", display_fastfadetime_value, display_fastfadetimedefaultvalue, this.FastFadeTime.PropertyPgmName));
                        return;
                    }
                }
                else
                {
                    // Without a FastFadeTime, FadeTime is shown through DSFadeTime positions.
                    string display_fadetime_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(this.DSFadeTime(this.FadeTime.Value)) + " mm:ss";

                    string display_fadetime_default_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(this.DSFadeTime(this.FadeTime.DefaultValue)) + " mm:ss";

                    string propName_fade_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime") : LanguageHandler.GetValue("IDS_FadeTime");

                    featureFade.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.FadeTime)), this.DisplayInSummary, propName_fade_MultipleChannel, this.FadeTime.Value, this.FadeTime.DefaultValue, display_fadetime_value, display_fadetime_default_value, this.FadeTime.PropertyPgmName));
                    return;
                }
            }
            else
            {
                // The extended-fade row needs zero FadeTime, a missing or zero FastFadeTime, both
                // extended properties present, a base of at least 0 and a multiplier above 0.
                // Otherwise StandardFadeTimeMode builds the row. Example: base 1 with multiplier 0
                // lands here, fails the multiplier test, and is shown as a standard fade time.
                if (this.FadeTime != null && this.FadeTime.Value == 0)
                {
                    if ((this.FastFadeTime != null && this.FastFadeTime.Value == 0) || this.FastFadeTime == null)
                    {
                        if (this.ExtendedFadeTimeBase != null && this.ExtendedFadeTimeMultiplier != null && this.ExtendedFadeTimeBase.Value >= 0 && this.ExtendedFadeTimeMultiplier.Value > 0)
                        {
                            string propName_fade_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_ExtendedFadeTime") : LanguageHandler.GetValue("IDS_ExtendedFadeTime") : LanguageHandler.GetValue("IDS_ExtendedFadeTime");

                            // Value and default are seconds strings from GetExtendedFadeTimeValue,
                            // formatted to mm:ss. Example: a multiplier whose source text is
                            // "1000" with base 8 gives "8"; an unknown multiplier key gives an
                            // empty string. The row carries ExtendedFadeTimeBase, which
                            // GetPropertyState reports as Black.
                            string fadetime = this.GetExtendedFadeTimeValue(this.ExtendedFadeTimeMultiplier.Value, this.ExtendedFadeTimeBase.Value);
                            string fadetimedefaultvalue = this.GetExtendedFadeTimeValue(this.ExtendedFadeTimeMultiplier.DefaultValue, this.ExtendedFadeTimeBase.DefaultValue);
                            string display_fadetime_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(fadetime) + " mm:ss";

                            string display_fadetime_default_value = ConstantListValues.Instance.ConvertSecondsToDisplayToFormat(fadetimedefaultvalue) + " mm:ss";

                            featureFade.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.ExtendedFadeTimeBase)), this.DisplayInSummary, propName_fade_MultipleChannel, fadetime, fadetimedefaultvalue, display_fadetime_value, display_fadetime_default_value, this.ExtendedFadeTimeBase.PropertyPgmName));

                            return;
                        }
                        else
                        {
                            this.StandardFadeTimeMode(featureFade);
                            return;
                        }
                    }
                }

                // Reached when FadeTime is missing or nonzero, or when FastFadeTime exists and is
                // nonzero.
                this.StandardFadeTimeMode(featureFade);
            }
        }

        /// <summary>
        /// <para>To summarize Colour Temperature Value</para>
        /// </summary>
        /// <param name="featurePowerON">PowerONFeature Group</param>
        /// <param name="featureSysFailure">System Failure Feature Group</param>
        private void ColourTemperatureSummary(FeatureSummaryGroup featurePowerON, FeatureSummaryGroup featureSysFailure)
        {
            // Rows are added only where colour temperature is supported. A value equal to Off,
            // with Off supported, shows as "MASK". Any other value is converted by
            // ConvertColourTemperatureValues and shown as an integer followed by " K". The same
            // applies to the default.
            if (this.PowerONColourTemperature != null && this.IsPowerONColourTemperatureSupported)
            {
                string propName_powerOnCT_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_PowerON_ColorTemperature") : LanguageHandler.GetValue("IDS_PowerON_ColorTemperature") : LanguageHandler.GetValue("IDS_PowerON_ColorTemperature");
                var value_default = this.PowerONColourTemperature.IsOffSupported && this.PowerONColourTemperature.DefaultValue == this.PowerONColourTemperature.Off ? "MASK" : Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.PowerONColourTemperature.DefaultValue.ToString())) + " K";
                var value = this.PowerONColourTemperature.IsOffSupported && this.PowerONColourTemperature.Value == this.PowerONColourTemperature.Off ? "MASK" : Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.PowerONColourTemperature.Value.ToString())) + " K";

                featurePowerON.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.PowerONColourTemperature)), this.DisplayInSummary, propName_powerOnCT_MultipleChannel, this.PowerONColourTemperature.Value, this.PowerONColourTemperature.DefaultValue, value, value_default, this.PowerONColourTemperature.PropertyPgmName));
            }

            // System-failure colour temperature follows the same display rule and is gated by
            // IsSysFailureColourTemperatureSupported.
            if (this.SystemFailureColourTemperature != null && this.IsSysFailureColourTemperatureSupported)
            {
                string propName_sysFailureCT_MultipleChannel = this.GroupNameToBeDisplayedForEachInstance != null ? this.IsMultipleChannelModeEnabledForSelectedOperatingMode ? this.GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_SystemFailure_ColorTemperature") : LanguageHandler.GetValue("IDS_SystemFailure_ColorTemperature") : LanguageHandler.GetValue("IDS_SystemFailure_ColorTemperature");
                var value_default = this.SystemFailureColourTemperature.IsOffSupported && this.SystemFailureColourTemperature.DefaultValue == this.SystemFailureColourTemperature.Off ? "MASK" : Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.SystemFailureColourTemperature.DefaultValue.ToString())) + " K";
                var value = this.SystemFailureColourTemperature.IsOffSupported && this.SystemFailureColourTemperature.Value == this.SystemFailureColourTemperature.Off ? "MASK" : Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.SystemFailureColourTemperature.Value.ToString())) + " K";

                featureSysFailure.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.SystemFailureColourTemperature)), this.DisplayInSummary, propName_sysFailureCT_MultipleChannel, this.SystemFailureColourTemperature.Value, this.SystemFailureColourTemperature.DefaultValue, value, value_default, this.SystemFailureColourTemperature.PropertyPgmName));
            }
        }

        /// <summary>
        /// <para>To get Item Display Value for Offvalue</para>
        /// </summary>
        /// <param name="isOffSupported">Off Support or not</param>
        /// <param name="value">Input value</param>
        /// <param name="offValue">Off Value</param>
        /// <returns>Display value</returns>
        private string GetSummaryDisplayValue(bool isOffSupported, int value, int offValue)
        {
            // The mask text is fixed: a value equal to Off with Off supported reads "255 (MASK)"
            // whatever Off actually is. Every other case prints the number, e.g. 100 gives "100".
            return !isOffSupported || value != offValue ? value.ToString() : "255 (MASK)";
        }
    }
}
