/*
 * Defines the abstract base that every tunable driver feature derives from. It carries shared
 * flags, programming state and group-box data, and gives overridable defaults for summaries,
 * property states and group states that subclasses replace. ResetDefault and CanResetToDefault
 * walk the concrete subclass's public properties through reflection, so they act on whatever
 * PropertyBase values a subclass exposes without per-feature code. Programming and LockProgramming
 * raise change notifications when set, so bound views update.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Common.Helper;
    using Syrovio.Tuner4TRONIC.Common.Helpers;
    using Syrovio.Tuner4TRONIC.Resources;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Marked serializable, so every field here and in subclasses is part of the serialized form;
    /// change notification comes from NotificationObject.
    /// </summary>
    [Serializable]
    public abstract class FeatureBase : NotificationObject
    {
        private bool programming;
        private bool lockProgramming;

        /// <summary>
        /// Each concrete feature must supply its position in feature ordering.
        /// </summary>
        public abstract int FeatureOrder { get; }

        /// <summary>
        /// Defaults to null, meaning no per-instance group name unless a subclass overrides it.
        /// </summary>
        public virtual string GroupNameToBeDisplayedForEachInstance
        {
            get
            {
                return null;
            }
        }

        public virtual bool IsMultipleChannelModeEnabledForSelectedOperatingMode
        {
            get { return false; }
        }

        public virtual bool IsFeatureDisplayedInUI
        {
            get
            {
                return true;
            }
        }

        public virtual bool DisplayInSummary { get; set; }

        public bool Locakable { get; set; }

        [Trackable(true)]
        public bool Programming
        {
            get
            {
                return this.programming;
            }
            set
            {
                // The field is stored before the notification is raised, so listeners that read
                // the property see the new value.
                this.programming = value;
                this.RaisePropertyChanged(() => this.Programming);
            }
        }

        public bool LockProgramming
        {
            get
            {
                return this.lockProgramming;
            }
            set
            {
                this.lockProgramming = value;
                this.RaisePropertyChanged(() => this.LockProgramming);
            }
        }

        public string PgmName { get; set; }

        public ApplicationConstants.ProgInterfaceType[] DeviceInterfaceTypes { get; set; }

        public PropertyBase<double> RatedDimmingRange { get; set; }

        public string SubDevicePgmName { get; set; }

        public CustomGroupBoxDM CustomGroupBoxDM { get; set; }

        public bool FeatureHWPortUsageValue { get; set; }

        public bool IsFeatureHWPortUsageValueModifiedbyHigherPriority { get; set; }

        /// <summary>
        /// Makes two reflective passes over the runtime type's public instance properties, so
        /// subclass properties are included, and returns true if any value was assigned, even when
        /// it already equalled its default.
        /// </summary>
        public virtual bool ResetDefault()
        {
            bool resetDone = false;
            PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            // Deferred query, so it is evaluated afresh at each Count() and foreach below.
            var instanceType = properties.Where(x => x.PropertyType.IsSubclassOf(typeof(NotificationObject)));
            foreach (PropertyInfo info in properties)
            {
                // The first pass handles generic properties implementing IList<T>, such as
                // List<PropertyBase<double>>.
                if (info.PropertyType.IsGenericType)
                {
                    foreach (Type intType in info.PropertyType.GetInterfaces())
                    {
                        // Only the first IList<> interface found is used; the break after the loop
                        // stops the same list from being processed again.
                        if (intType.IsGenericType && intType.GetGenericTypeDefinition() == typeof(IList<>))
                        {
                            object list = info.GetValue(this, null);
                            if (list == null)
                            {
                                // A null list is skipped rather than treated as an error.
                                break;
                            }

                            foreach (object restPropObjFromList in (IList)list)
                            {
                                // Only elements whose runtime type is a constructed PropertyBase<>
                                // match; a non-generic subclass of PropertyBase is left untouched.
                                if (restPropObjFromList.GetType().IsGenericType && restPropObjFromList.GetType().GetGenericTypeDefinition() == typeof(PropertyBase<>))
                                {
                                    ((dynamic)restPropObjFromList).Value = ((dynamic)restPropObjFromList).DefaultValue;
                                    resetDone = true;
                                }
                            }

                            break;
                        }
                    }
                }
            }

            // The second pass covers NotificationObject-typed properties, such as a single
            // PropertyBase<double>.
            if (instanceType.Count() > 0)
            {
                foreach (PropertyInfo typeInfo in instanceType)
                {
                    if (typeInfo.GetCustomAttributes(false).Count() > 0)
                    {
                        // The attribute type must be exactly ResetableAttribute; a derived
                        // attribute type does not match.
                        if (typeInfo.GetCustomAttributes(false).Any(x => x.GetType() == typeof(ResetableAttribute)))
                        {
                            // The getter is called once per use here, so it runs three times for
                            // each reset property.
                            if (typeInfo != null && (dynamic)typeInfo.GetValue(this, null) != null)
                            {
                                ((dynamic)typeInfo.GetValue(this, null)).Value = ((dynamic)typeInfo.GetValue(this, null)).DefaultValue;
                                resetDone = true;
                            }
                        }
                    }
                }
            }

            return resetDone;
        }

        /// <summary>
        /// Uses the same traversal as ResetDefault but stops at the first value that differs from
        /// its default. The comparison is bound at runtime to the actual types, so a Value of 50.0
        /// against a DefaultValue of 50.0 compares equal and is not reported.
        /// </summary>
        public virtual bool CanResetToDefault()
        {
            bool isResetRequired = false;
            PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            var instanceType = properties.Where(x => x.PropertyType.IsSubclassOf(typeof(NotificationObject)));
            foreach (PropertyInfo info in properties)
            {
                if (info.PropertyType.IsGenericType)
                {
                    foreach (Type intType in info.PropertyType.GetInterfaces())
                    {
                        if (intType.IsGenericType && intType.GetGenericTypeDefinition() == typeof(IList<>))
                        {
                            object list = info.GetValue(this, null);
                            if (list == null)
                            {
                                break;
                            }

                            foreach (object restPropObjFromList in (IList)list)
                            {
                                if (restPropObjFromList.GetType().IsGenericType && restPropObjFromList.GetType().GetGenericTypeDefinition() == typeof(PropertyBase<>))
                                {
                                    if (((dynamic)restPropObjFromList).Value != ((dynamic)restPropObjFromList).DefaultValue)
                                    {
                                        isResetRequired = true;
                                        // Returns immediately, so later lists and properties are
                                        // not inspected.
                                        return isResetRequired;
                                    }
                                }
                            }

                            break;
                        }
                    }
                }
            }

            if (instanceType != null && instanceType.Count() > 0)
            {
                foreach (PropertyInfo typeInfo in instanceType)
                {
                    if (typeInfo.GetCustomAttributes(false).Count() > 0)
                    {
                        if (typeInfo.GetCustomAttributes(false).Any(x => x.GetType() == typeof(ResetableAttribute)))
                        {
                            // Properties without ResetableAttribute are never compared, even if
                            // their value differs from the default.
                            if (typeInfo != null && (dynamic)typeInfo.GetValue(this, null) != null && ((dynamic)typeInfo.GetValue(this, null)).Value != ((dynamic)typeInfo.GetValue(this, null)).DefaultValue)
                            {
                                isResetRequired = true;
                                return isResetRequired;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no NotificationObject-typed properties the result stays false, whatever the
                // first pass found, since it would already have returned.
                isResetRequired = false;
            }

            return isResetRequired;
        }

        /// <summary>
        /// Default returns null, so callers get no summary for features that do not override it.
        /// </summary>
        public virtual FeatureSummary ToSummary()
        {
            return null;
        }

        public virtual FeatureSummary ToSummary(FeatureType featureType)
        {
            return null;
        }

        /// <summary>
        /// The expression is ignored by default; every property reports Black.
        /// </summary>
        public virtual PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            return PropertyStates.Black;
        }

        /// <summary>
        /// Ignores the expression and returns the feature's single group box, which may be null.
        /// </summary>
        public virtual CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            return this.CustomGroupBoxDM;
        }

        public virtual IList<PropertyStates> GetPropertyStateList()
        {
            // A single-entry list stands for the whole feature by default.
            return new List<PropertyStates> { PropertyStates.Black };
        }

        /// <summary>
        /// The property list is ignored; a feature without a group box yields null rather than an
        /// empty sequence.
        /// </summary>
        public virtual IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            if (this.CustomGroupBoxDM == null)
            {
                return null;
            }

            return new List<CustomGroupBoxDM> { this.CustomGroupBoxDM };
        }

        public virtual List<string> SupportedDimmingModes { get; set; }

        /// <summary>
        /// The kinds of feature the copy rules tell apart. This version has no system level, board
        /// temperature, light source, RTC, scheduler or COVpward feature, so every feature is an
        /// SWP feature: one held in the driver's memory bank sub devices.
        /// </summary>
        public bool IsSystemLevelFeature() => false;

        public bool IsBoardTemperatureFeature() => false;

        public bool IsLightSourceFeature() => false;

        public bool IsLightSourceCCTFeature() => false;

        public bool IsRTCFeature() => false;

        public bool IsScheduler() => false;

        public bool IsCOVpward() => false;

        public bool IsSWPFeature() => true;

        /// <summary>
        /// Values follow declaration order from zero, so TD is 0 and the default value, None is 3
        /// and Astro3DIM is 4.
        /// </summary>
        public enum FeatureType
        {
            TD,
            CF,
            Astro,
            None,
            Astro3DIM,
            StepDIM,
            OperatingCurrent,
            SoftSwitchOff,
            LuminaireInfoType0,
            LuminaireInfoType1,
            LuminaireInfoType2,
            TunableWhiteAdvanced,
            TunableWhiteAdvancedDimming,

            // Other names of the astro tab of the 3DIM astro feature.
            FeatureAstro = Astro3DIM,
            AstroDim3Dim = Astro3DIM,
        }
    }
}
