/*
 * Exposes the byte-valued channel settings of the view model as bindable properties, each backed
 * by an Entity<byte> H-property that carries Min, Max, Value, IsValid and, for some, an Ignore
 * value. The value getters fall back to a minimum when the entity is not valid. The level, offset
 * and time setters never write the entity themselves. They build a new Entity and pass it, with
 * the backing property's name, to historyManager.RecordAction, either as one SetPropertyAction or
 * grouped in a MultiAction that may not merge with the previous step. Changing a channel's maximum
 * or minimum level rebuilds the bounds of the levels that depend on it, so they stay inside the
 * new window. For channel 1 that rebuild also recomputes the OffsetCh2 limit. After recording, the
 * setters raise PropertyChanged for the changed value, the derived limits and flags, and mostly
 * for SaveVisible, SaveAsVisible and ApplicationTitle.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Linq.Expressions;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Syrovio.Dali.Utils;
using Syrovio.Dalieco.Protocol;
using Syrovio.Tools;
using Syrovio.Tools.History;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;

namespace Syrovio.Dalieco.Backend.ViewModel
{
    public partial class MainWindowVM : BaseViewModel
    {
        /// <summary>
        /// Offset of channel 2, limited by the span of channel 1's levels, so it has to be rebuilt
        /// whenever MaxLevelCh1 or MinLevelCh1 changes.
        /// </summary>
        public byte OffsetCh2
        {
            get
            {
                // An invalid entity reads as its Min rather than its stored Value.
                return !HOffsetCh2.IsValid ? HOffsetCh2.Min : HOffsetCh2.Value;
            }
            set
            {
                // This setter has no equality or range guard, and it takes its upper bound fresh
                // from OffsetCh2Maximum. Convert.ToByte on a double throws OverflowException
                // outside 0..255, so the truncated maximum level must not be below the truncated
                // minimum level.
                var eOffsetCh2 = new Entity<byte>(HOffsetCh2.Min, Convert.ToByte(OffsetCh2Maximum), value);
                // Nothing is assigned here. The entity and the name of the backing property go to
                // the history manager, which is the only route this setter gives the value to
                // HOffsetCh2.
                var histOffsetCh2 = new SetPropertyAction(this, "HOffsetCh2", eOffsetCh2);
                historyManager.RecordAction(histOffsetCh2);

                // Raised after recording, so bindings that re-read OffsetCh2 see the entity
                // produced by the recorded action.
                RaisePropertyChanged("OffsetCh2");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }

        public double OffsetCh2Minimum
        {
            get
            {
                return HOffsetCh2.Min;
            }
        }

        /// <summary>
        /// Span between channel 1's maximum and minimum after each is converted through DaliLevel
        /// to double and truncated. If those conversions gave 100.6 and 20.3, the limit would be
        /// 100 - 20 = 80.
        /// </summary>
        public double OffsetCh2Maximum
        {
            get
            {
                return Math.Truncate((double)new DaliLevel(MaxLevelCh1)) - Math.Truncate((double)new DaliLevel(MinLevelCh1));
            }
        }

        public byte StandBy2Time
        {
            get
            {
                // Falls back to StandBy2TimeMinimum, which is the entity's own Min.
                return !HStandBy2Time.IsValid ? StandBy2TimeMinimum : HStandBy2Time.Value;
            }
            set
            {
                // Bounds are copied unchanged from the current entity and no Ignore value is
                // passed. The value is not compared with the bounds or with the current value
                // before it is recorded.
                var eStandBy2Time = new Entity<byte>(HStandBy2Time.Min, HStandBy2Time.Max, value);
                var histStandBy2Time = new SetPropertyAction(this, "HStandBy2Time", eStandBy2Time);
                historyManager.RecordAction(histStandBy2Time);

                RaisePropertyChanged("StandBy2Time");
                // PowerOnBehaviour is re-raised because its bindings must re-read it after a
                // standby time change.
                RaisePropertyChanged("PowerOnBehaviour");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }

        public byte StandBy2TimeMinimum
        {
            get
            {
                return HStandBy2Time.Min;
            }
        }

        public byte StandBy2TimeMaximum
        {
            get
            {
                return HStandBy2Time.Max;
            }
        }

        public bool IsStandBy2Available
        {
            get
            {
                // Standby 2 is offered only while the timer is running, standby 1 is on and the
                // standby 1 time is not infinite.
                return IsTimerRunning && IsStandBy1ON && !IsStandBy1TimeInfinit;
            }
        }

        public bool IsStandBy2ON
        {
            get
            {
                // True when at least one channel has an active standby 2 level. An infinite
                // standby 1 time overrides both channels.
                return (IsStandBy2Ch1ON || IsStandBy2Ch2ON) && !IsStandBy1TimeInfinit;
            }
        }

        public bool IsStandBy2Ch1ON
        {
            get
            {
                // Channel 1 counts only while standby 1 is on and either manual mode is set or
                // LightRegulationCh2 is off. Its entity must also be valid and its level at least
                // StandBy2LevelCh1Minimum.
                return IsStandBy1ON && (IsManualMode || !LightRegulationCh2) && (HStandBy2LevelCh1.IsValid && StandBy2LevelCh1 >= StandBy2LevelCh1Minimum);
            }
        }

        public bool IsStandBy2Ch2ON
        {
            get
            {
                // Same test as IsStandBy2Ch1ON, applied to channel 2's standby 2 entity.
                return IsStandBy1ON && (IsManualMode || !LightRegulationCh2) && (HStandBy2LevelCh2.IsValid && StandBy2LevelCh2 >= StandBy2LevelCh2Minimum);
            }
        }

        /// <summary>
        /// Accepts one value below the entity's Min, namely StandBy2LevelCh1Minimum, and stores the
        /// entity's Ignore value for it. An invalid entity reads back as that same lowered minimum.
        /// </summary>
        public byte StandBy2LevelCh1
        {
            get
            {
                return !HStandBy2LevelCh1.IsValid ? StandBy2LevelCh1Minimum : HStandBy2LevelCh1.Value;
            }
            set
            {
                // An unchanged value records nothing and raises no notifications. Values below Min
                // - 1 are dropped silently, and no upper bound is checked here.
                if (value != StandBy2LevelCh1 && value >= StandBy2LevelCh1Minimum)
                {
                    // Trace with Min 1: a value of 0 fails the value < Min test and stores
                    // Ignore.Value, while 40 is stored as 40. The existing Ignore is passed on so
                    // the new entity keeps it.
                    var eStandBy2LevelCh1 = new Entity<byte>(HStandBy2LevelCh1.Min, HStandBy2LevelCh1.Max, value < HStandBy2LevelCh1.Min ? HStandBy2LevelCh1.Ignore.Value : value, HStandBy2LevelCh1.Ignore);
                    var histStandBy2LevelCh1 = new SetPropertyAction(this, "HStandBy2LevelCh1", eStandBy2LevelCh1);
                    historyManager.RecordAction(histStandBy2LevelCh1);

                    RaisePropertyChanged("StandBy2LevelCh1");
                    RaisePropertyChanged("StandBy2LevelCh2");
                    RaisePropertyChanged("IsStandBy2ON");
                    RaisePropertyChanged("PowerOnBehaviourModes");
                    RaisePropertyChanged("PowerOnBehaviour");
                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                }
            }
        }

        public byte StandBy2LevelCh1Minimum
        {
            get
            {
                // Exposes Min - 1 as the lowest selectable value. Min must be at least 1,
                // otherwise the int -1 makes Convert.ToByte throw OverflowException.
                return Convert.ToByte(HStandBy2LevelCh1.Min - 1);
            }
        }

        public byte StandBy2LevelCh1Maximum
        {
            get
            {
                return HStandBy2LevelCh1.Max;
            }
        }

        public byte StandBy2LevelCh2
        {
            get
            {
                return !HStandBy2LevelCh2.IsValid ? StandBy2LevelCh2Minimum : HStandBy2LevelCh2.Value;
            }
            set
            {
                // Same rule as the channel 1 setter: repeated values are ignored and values below
                // Min - 1 are refused.
                if (value != StandBy2LevelCh2 && value >= StandBy2LevelCh2Minimum)
                {
                    // A value equal to Min - 1 becomes HStandBy2LevelCh2.Ignore.Value, and any
                    // other accepted value is stored as given.
                    var eStandBy2LevelCh2 = new Entity<byte>(HStandBy2LevelCh2.Min, HStandBy2LevelCh2.Max, value < HStandBy2LevelCh2.Min ? HStandBy2LevelCh2.Ignore.Value : value, HStandBy2LevelCh2.Ignore);
                    var histStandBy2LevelCh2 = new SetPropertyAction(this, "HStandBy2LevelCh2", eStandBy2LevelCh2);
                    historyManager.RecordAction(histStandBy2LevelCh2);

                    RaisePropertyChanged("StandBy2LevelCh2");
                    RaisePropertyChanged("IsStandBy2Ch2ON");
                    RaisePropertyChanged("IsStandBy2ON");
                    RaisePropertyChanged("PowerOnBehaviourModes");
                    RaisePropertyChanged("PowerOnBehaviour");
                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }

        public byte StandBy2LevelCh2Minimum
        {
            get
            {
                // Min - 1 is the selectable value that the setter maps to the Ignore value. Min
                // must be at least 1 for Convert.ToByte to succeed.
                return Convert.ToByte(HStandBy2LevelCh2.Min - 1);
            }
        }

        public byte StandBy2LevelCh2Maximum
        {
            get
            {
                return HStandBy2LevelCh2.Max;
            }
        }

        /// <summary>
        /// A plain field-backed flag. It bypasses the history manager and raises only its own name,
        /// so it does not touch the save or title notifications.
        /// </summary>
        public bool IsExpertModus
        {
            get
            {
                return _expertModus;
            }
            set
            {
                _expertModus = value;
                RaisePropertyChanged("IsExpertModus");
            }
        }

        public bool Show
        {
            get
            {
                // Always false, independent of any state.
                return false;
            }
        }

        public byte MaxLevelCh1
        {
            get
            {
                // An invalid entity reads as MaxLevelCh1Minimum, which is one below the entity's
                // Min.
                return !HMaxLevelCh1.IsValid ? MaxLevelCh1Minimum : HMaxLevelCh1.Value;
            }
            set
            {
                // Only values inside HMaxLevelCh1.Min..Max that differ from the current level get
                // through. The Min - 1 reported while the entity is invalid therefore cannot be
                // written back.
                if (value != MaxLevelCh1 && value >= HMaxLevelCh1.Min && value <= HMaxLevelCh1.Max)
                {
                    // The new maximum keeps the entity's own Min and Max bounds.
                    var eMaxLevelCh1 = new Entity<byte>(HMaxLevelCh1.Min, HMaxLevelCh1.Max, value < HMaxLevelCh1.Min ? HMaxLevelCh1.Min : value);
                    var histMaxLevelCh1 = new SetPropertyAction(this, "HMaxLevelCh1", eMaxLevelCh1);


                    // The new maximum becomes the upper bound of the minimum level, while the
                    // minimum's current value is kept. With a minimum of 30, lowering the maximum
                    // from 254 to 200 gives the minimum entity bounds Min..200 and value 30.
                    var eMinLevelCh1 = new Entity<byte>(HMinLevelCh1.Min, value, HMinLevelCh1.Value);
                    var histMinLevelCh1 = new SetPropertyAction(this, "HMinLevelCh1", eMinLevelCh1);

                    // The on level and both standby levels get the same new upper bound. Each
                    // keeps its value and its Ignore value.
                    var eOnLevelCh1 = new Entity<byte>(HOnLevelCh1.Min, value, HOnLevelCh1.Value, HOnLevelCh1.Ignore);
                    var histOnLevelCh1 = new SetPropertyAction(this, "HOnLevelCh1", eOnLevelCh1);

                    var eStandBy1LevelCh1 = new Entity<byte>(HStandBy1LevelCh1.Min, value, HStandBy1LevelCh1.Value, HStandBy1LevelCh1.Ignore);
                    var histStandBy1LevelCh1 = new SetPropertyAction(this, "HStandBy1LevelCh1", eStandBy1LevelCh1);

                    var eStandBy2LevelCh1 = new Entity<byte>(HStandBy2LevelCh1.Min, value, HStandBy2LevelCh1.Value, HStandBy2LevelCh1.Ignore);
                    var histStandBy2LevelCh1 = new SetPropertyAction(this, "HStandBy2LevelCh1", eStandBy2LevelCh1);

                    // Upper bound of the offset becomes the truncated DaliLevel span between the
                    // new maximum and the current MinLevelCh1, and the offset value is capped at
                    // that bound by Math.Min. If the span drops to 60 while the offset is 75, the
                    // offset becomes 60; an offset of 40 stays 40.
                    var eOffsetCh2 = new Entity<byte>(HOffsetCh2.Min, (byte)(Math.Truncate((double)new DaliLevel(value)) - Math.Truncate((double)new DaliLevel(MinLevelCh1))), Math.Min((byte)(Math.Truncate((double)new DaliLevel(value)) - Math.Truncate((double)new DaliLevel(MinLevelCh1))), HOffsetCh2.Value), HOffsetCh2.Ignore);
                    var histOffsetCh2 = new SetPropertyAction(this, "HOffsetCh2", eOffsetCh2);

                    // The regulation start level is bounded by the new maximum too.
                    var eRegulationStartLevel = new Entity<byte>(HRegulationStartLevel.Min, value, HRegulationStartLevel.Value, HRegulationStartLevel.Ignore);
                    var histRegulationStartLevel = new SetPropertyAction(this, "HRegulationStartLevel", eRegulationStartLevel);



                    // The seven actions are grouped so that one history step covers the whole
                    // cascade. AllowMergeWithPrevious = false keeps that step from being joined to
                    // an earlier one.
                    var historyAction = new MultiAction
                    {
                        AllowMergeWithPrevious = false
                    };
                    // The maximum is added first and its dependents after it, all built from the
                    // entity values read before any of them is recorded.
                    historyAction.Add(histMaxLevelCh1);
                    historyAction.Add(histMinLevelCh1);
                    historyAction.Add(histOnLevelCh1);
                    historyAction.Add(histStandBy1LevelCh1);
                    historyAction.Add(histStandBy2LevelCh1);
                    historyAction.Add(histOffsetCh2);
                    historyAction.Add(histRegulationStartLevel);
                    // The whole group is handed over in a single RecordAction call.
                    historyManager.RecordAction(historyAction);

                    // Raised after the group is recorded, so every dependent limit and value is
                    // re-read against the new bounds.
                    RaisePropertyChanged("MaxLevelCh1");
                    RaisePropertyChanged("MinLevelCh1Minimum");
                    RaisePropertyChanged("MinLevelCh1Maximum");
                    RaisePropertyChanged("MinLevelCh1");
                    RaisePropertyChanged("OnLevelCh1Minimum");
                    RaisePropertyChanged("OnLevelCh1Maximum");
                    RaisePropertyChanged("OnLevelCh1");
                    RaisePropertyChanged("StandBy1LevelCh1Minimum");
                    RaisePropertyChanged("StandBy1LevelCh1Maximum");
                    RaisePropertyChanged("StandBy1LevelCh1");
                    RaisePropertyChanged("StandBy2LevelCh1Minimum");
                    RaisePropertyChanged("StandBy2LevelCh1Maximum");
                    RaisePropertyChanged("StandBy2LevelCh1");
                    // The channel 2 limits, offset and channel 1 standby notifications in this
                    // block are raised only when ChannelCoupling is false.
                    if (ChannelCoupling) { } else
                    {
                        RaisePropertyChanged("MaxLevelCh2Minimum");
                        RaisePropertyChanged("MaxLevelCh2Maximum");
                        RaisePropertyChanged("MaxLevelCh2");
                        RaisePropertyChanged("MinLevelCh2Minimum");
                        RaisePropertyChanged("MinLevelCh2Maximum");
                        RaisePropertyChanged("MinLevelCh2");
                        RaisePropertyChanged("OffsetCh2Minimum");
                        RaisePropertyChanged("OffsetCh2Maximum");
                        RaisePropertyChanged("OffsetCh2");
                        RaisePropertyChanged("OnLevelCh2Minimum");
                        RaisePropertyChanged("OnLevelCh2Maximum");
                        RaisePropertyChanged("OnLevelCh2");
                        RaisePropertyChanged("StandBy2LevelCh1Minimum");
                        RaisePropertyChanged("StandBy2LevelCh1Maximum");
                        RaisePropertyChanged("StandBy2LevelCh1");
                        RaisePropertyChanged("StandBy1LevelCh1Minimum");
                        RaisePropertyChanged("StandBy1LevelCh1Maximum");
                        RaisePropertyChanged("StandBy1LevelCh1");
                    }
                    // The regulation start bounds changed in the group above, so its range and
                    // value are refreshed as well.
                    RaisePropertyChanged("RegulationStartLevelMinimum");
                    RaisePropertyChanged("RegulationStartLevelMaximum");
                    RaisePropertyChanged("RegulationStartLevel");

                    // IsStandBy1ON is raised because standby 1 levels were rebounded.
                    RaisePropertyChanged("IsStandBy1ON");
                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }

        public byte MaxLevelCh1Minimum
        {
            get
            {
                // Reported one below the entity's Min, so an invalid entity has a distinct display
                // value. Min must be at least 1 for Convert.ToByte to succeed.
                return Convert.ToByte(HMaxLevelCh1.Min - 1);
            }
        }

        public byte MaxLevelCh1Maximum
        {
            get
            {
                return Convert.ToByte(HMaxLevelCh1.Max);
            }
        }

        public byte MinLevelCh1
        {
            get
            {
                // An invalid entity reads as MinLevelCh1Minimum, which is Min - 1.
                return !HMinLevelCh1.IsValid ? MinLevelCh1Minimum : HMinLevelCh1.Value;
            }
            set
            {
                // The guard checks against HMinLevelCh1.Min..Max, while the entity built below
                // takes its upper bound from the current maximum level.
                if (value != MinLevelCh1 && value >= HMinLevelCh1.Min && value <= HMinLevelCh1.Max)
                {
                    // Upper bound comes from HMaxLevelCh1.Value, the maximum level currently set,
                    // not from the maximum's own bound. With a maximum of 200, the new minimum
                    // entity spans Min..200.
                    var eMinLevelCh1 = new Entity<byte>(HMinLevelCh1.Min, HMaxLevelCh1.Value, value < HMinLevelCh1.Min ? HMinLevelCh1.Min : value);
                    var histMinLevelCh1 = new SetPropertyAction(this, "HMinLevelCh1", eMinLevelCh1);

                    // The new minimum becomes the lower bound of the maximum level, whose value
                    // and upper bound stay as they are.
                    var eMaxLevelCh1 = new Entity<byte>(value, HMaxLevelCh1.Max, HMaxLevelCh1.Value);
                    var histMaxLevelCh1 = new SetPropertyAction(this, "HMaxLevelCh1", eMaxLevelCh1);

                    // On, standby 1 and standby 2 levels all start at the new minimum, each
                    // keeping its value and Ignore.
                    var eOnLevelCh1 = new Entity<byte>(value, HOnLevelCh1.Max, HOnLevelCh1.Value, HOnLevelCh1.Ignore);
                    var histOnLevelCh1 = new SetPropertyAction(this, "HOnLevelCh1", eOnLevelCh1);

                    var eStandBy1LevelCh1 = new Entity<byte>(value, HStandBy1LevelCh1.Max, HStandBy1LevelCh1.Value, HStandBy1LevelCh1.Ignore);
                    var histStandBy1LevelCh1 = new SetPropertyAction(this, "HStandBy1LevelCh1", eStandBy1LevelCh1);

                    // Raising the minimum to 50 makes this entity's Min 50, so
                    // StandBy2LevelCh1Minimum, the value that maps to Ignore, becomes 49.
                    var eStandBy2LevelCh1 = new Entity<byte>(value, HStandBy2LevelCh1.Max, HStandBy2LevelCh1.Value, HStandBy2LevelCh1.Ignore);
                    var histStandBy2LevelCh1 = new SetPropertyAction(this, "HStandBy2LevelCh1", eStandBy2LevelCh1);

                    // The offset's upper bound becomes the truncated DaliLevel span between the
                    // current MaxLevelCh1 and the new minimum. The offset value is clipped to that
                    // bound with Math.Min.
                    var eOffsetCh2 = new Entity<byte>(HOffsetCh2.Min, (byte)(Math.Truncate((double)new DaliLevel(MaxLevelCh1)) - Math.Truncate((double)new DaliLevel(value))), Math.Min((byte)(Math.Truncate((double)new DaliLevel(MaxLevelCh1)) - Math.Truncate((double)new DaliLevel(value))), HOffsetCh2.Value), HOffsetCh2.Ignore);
                    var histOffsetCh2 = new SetPropertyAction(this, "HOffsetCh2", eOffsetCh2);

                    // The regulation start level's lower bound moves up with the new minimum.
                    var eRegulationStartLevel = new Entity<byte>(value, HRegulationStartLevel.Max, HRegulationStartLevel.Value, HRegulationStartLevel.Ignore);
                    var histRegulationStartLevel = new SetPropertyAction(this, "HRegulationStartLevel", eRegulationStartLevel);

                    // Same grouping as the maximum setter, with the minimum recorded first and the
                    // six dependents after it.
                    var historyAction = new MultiAction
                    {
                        AllowMergeWithPrevious = false
                    };
                    historyAction.Add(histMinLevelCh1);
                    historyAction.Add(histMaxLevelCh1);
                    historyAction.Add(histOnLevelCh1);
                    historyAction.Add(histStandBy1LevelCh1);
                    historyAction.Add(histStandBy2LevelCh1);
                    historyAction.Add(histOffsetCh2);
                    historyAction.Add(histRegulationStartLevel);
                    historyManager.RecordAction(historyAction);

                    // Notifications follow the recorded group, so the limits shown for every
                    // dependent level come from the new bounds.
                    RaisePropertyChanged("MinLevelCh1");

                    RaisePropertyChanged("MaxLevelCh1Minimum");
                    RaisePropertyChanged("MaxLevelCh1Maximum");
                    RaisePropertyChanged("MaxLevelCh1");
                    RaisePropertyChanged("OnLevelCh1Minimum");
                    RaisePropertyChanged("OnLevelCh1Maximum");
                    RaisePropertyChanged("OnLevelCh1");
                    RaisePropertyChanged("StandBy1LevelCh1Minimum");
                    RaisePropertyChanged("StandBy1LevelCh1Maximum");
                    RaisePropertyChanged("StandBy1LevelCh1");
                    RaisePropertyChanged("StandBy2LevelCh1Minimum");
                    RaisePropertyChanged("StandBy2LevelCh1Maximum");
                    RaisePropertyChanged("StandBy2LevelCh1");

                    // The channel 2 refreshes, together with the channel 1 on-level limits
                    // repeated inside this block, run only when ChannelCoupling is false.
                    if (ChannelCoupling) { } else
                    {
                        RaisePropertyChanged("MinLevelCh2Minimum");
                        RaisePropertyChanged("MinLevelCh2Maximum");
                        RaisePropertyChanged("MinLevelCh2");
                        RaisePropertyChanged("MaxLevelCh2Minimum");
                        RaisePropertyChanged("MaxLevelCh2Maximum");
                        RaisePropertyChanged("MaxLevelCh2");
                        RaisePropertyChanged("OnLevelCh1Minimum");
                        RaisePropertyChanged("OnLevelCh1Maximum");
                        RaisePropertyChanged("OnLevelCh2");
                        RaisePropertyChanged("OffsetCh2Minimum");
                        RaisePropertyChanged("OffsetCh2Maximum");
                        RaisePropertyChanged("OffsetCh2");
                        RaisePropertyChanged("StandBy1LevelCh2Minimum");
                        RaisePropertyChanged("StandBy1LevelCh2Maximum");
                        RaisePropertyChanged("StandBy1LevelCh2");
                        RaisePropertyChanged("StandBy2LevelCh2Minimum");
                        RaisePropertyChanged("StandBy2LevelCh2Maximum");
                        RaisePropertyChanged("StandBy2LevelCh2");
                    }
                    RaisePropertyChanged("RegulationStartLevelMinimum");
                    RaisePropertyChanged("RegulationStartLevelMaximum");
                    RaisePropertyChanged("RegulationStartLevel");

                    // Standby 1 levels were rebounded, so IsStandBy1ON is raised again.
                    RaisePropertyChanged("IsStandBy1ON");
                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }

        public byte MinLevelCh1Minimum
        {
            get
            {
                // Min - 1 is used as the display value of an invalid entity. Min must be at least
                // 1 for Convert.ToByte to succeed.
                return Convert.ToByte(HMinLevelCh1.Min - 1);
            }
        }

        public byte MinLevelCh1Maximum
        {
            get
            {
				return HMinLevelCh1.Max;
            }
        }

        /// <summary>
        /// Mirrors MaxLevelCh1 for channel 2, but without the offset or regulation start cascade.
        /// </summary>
        public byte MaxLevelCh2
        {
            get
            {
                return !HMaxLevelCh2.IsValid ? MaxLevelCh2Minimum : HMaxLevelCh2.Value;
            }
            set
            {
                // Only changed values inside HMaxLevelCh2.Min..Max are recorded.
                if (value != MaxLevelCh2 && value >= HMaxLevelCh2.Min && value <= HMaxLevelCh2.Max)
                {
                    var eMaxLevelCh2 = new Entity<byte>(HMaxLevelCh2.Min, HMaxLevelCh2.Max, value < HMaxLevelCh2.Min ? HMaxLevelCh2.Min : value);
                    var histMaxLevelCh2 = new SetPropertyAction(this, "HMaxLevelCh2", eMaxLevelCh2);


                    // The new maximum becomes the upper bound of channel 2's minimum, and the
                    // minimum's value is kept.
                    var eMinLevelCh2 = new Entity<byte>(HMinLevelCh2.Min, value, HMinLevelCh2.Value);
                    var histMinLevelCh2 = new SetPropertyAction(this, "HMinLevelCh2", eMinLevelCh2);

                    // On, standby 1 and standby 2 levels of channel 2 are capped at the new
                    // maximum, each keeping its value and Ignore.
                    var eOnLevelCh2 = new Entity<byte>(HOnLevelCh2.Min, value, HOnLevelCh2.Value, HOnLevelCh2.Ignore);
                    var histOnLevelCh2 = new SetPropertyAction(this, "HOnLevelCh2", eOnLevelCh2);

                    var eStandBy1LevelCh2 = new Entity<byte>(HStandBy1LevelCh2.Min, value, HStandBy1LevelCh2.Value, HStandBy1LevelCh2.Ignore);
                    var histStandBy1LevelCh2 = new SetPropertyAction(this, "HStandBy1LevelCh2", eStandBy1LevelCh2);

                    var eStandBy2LevelCh2 = new Entity<byte>(HStandBy2LevelCh2.Min, value, HStandBy2LevelCh2.Value, HStandBy2LevelCh2.Ignore);
                    var histStandBy2LevelCh2 = new SetPropertyAction(this, "HStandBy2LevelCh2", eStandBy2LevelCh2);

                    // Five actions share one history step, which must not merge with the previous
                    // one.
                    var historyAction = new MultiAction
                    {
                        AllowMergeWithPrevious = false
                    };
                    historyAction.Add(histMaxLevelCh2);
                    historyAction.Add(histMinLevelCh2);
                    historyAction.Add(histOnLevelCh2);
                    historyAction.Add(histStandBy1LevelCh2);
                    historyAction.Add(histStandBy2LevelCh2);
                    historyManager.RecordAction(historyAction);

                    RaisePropertyChanged("MaxLevelCh2");

                    RaisePropertyChanged("MinLevelCh2Minimum");
                    RaisePropertyChanged("MinLevelCh2Maximum");
                    RaisePropertyChanged("MinLevelCh2");
                    RaisePropertyChanged("OnLevelCh2Minimum");
                    RaisePropertyChanged("OnLevelCh2Maximum");
                    RaisePropertyChanged("OnLevelCh2");
                    RaisePropertyChanged("StandBy1LevelCh2Minimum");
                    RaisePropertyChanged("StandBy1LevelCh2Maximum");
                    RaisePropertyChanged("StandBy1LevelCh2");
                    RaisePropertyChanged("StandBy2LevelCh2Minimum");
                    RaisePropertyChanged("StandBy2LevelCh2Maximum");
                    RaisePropertyChanged("StandBy2LevelCh2");

                    // OnLevelCh1 is refreshed after a channel 2 maximum change as well.
                    RaisePropertyChanged("OnLevelCh1");

                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }

        public byte MaxLevelCh2Minimum
        {
            get
            {
                // Display value for an invalid entity. Min must be at least 1, or Convert.ToByte
                // throws OverflowException.
                return Convert.ToByte(HMaxLevelCh2.Min - 1);
            }
        }

        public byte MaxLevelCh2Maximum
        {
            get
            {
                return HMaxLevelCh2.Max;
            }
        }

        /// <summary>
        /// Mirrors MinLevelCh1 for channel 2. Its own entity keeps HMinLevelCh2.Max as the upper
        /// bound rather than taking the current maximum level.
        /// </summary>
        public byte MinLevelCh2
        {
            get
            {
                return !HMinLevelCh2.IsValid ? MinLevelCh2Minimum : HMinLevelCh2.Value;
            }
            set
            {
                // Repeated values and values outside HMinLevelCh2.Min..Max are ignored.
                if (value != MinLevelCh2 && value >= HMinLevelCh2.Min && value <= HMinLevelCh2.Max)
                {
                    var eMinLevelCh2 = new Entity<byte>(HMinLevelCh2.Min, HMinLevelCh2.Max, value < HMinLevelCh2.Min ? HMinLevelCh2.Min : value);
                    var histMinLevelCh2 = new SetPropertyAction(this, "HMinLevelCh2", eMinLevelCh2);

                    // The new minimum is the lower bound of channel 2's maximum, on and both
                    // standby levels, and each keeps its value.
                    var eMaxLevelCh2 = new Entity<byte>(value, HMaxLevelCh2.Max, HMaxLevelCh2.Value);
                    var histMaxLevelCh2 = new SetPropertyAction(this, "HMaxLevelCh2", eMaxLevelCh2);

                    var eOnLevelCh2 = new Entity<byte>(value, HOnLevelCh2.Max, HOnLevelCh2.Value, HOnLevelCh2.Ignore);
                    var histOnLevelCh2 = new SetPropertyAction(this, "HOnLevelCh2", eOnLevelCh2);

                    var eStandBy1LevelCh2 = new Entity<byte>(value, HStandBy1LevelCh2.Max, HStandBy1LevelCh2.Value, HStandBy1LevelCh2.Ignore);
                    var histStandBy1LevelCh2 = new SetPropertyAction(this, "HStandBy1LevelCh2", eStandBy1LevelCh2);

                    var eStandBy2LevelCh2 = new Entity<byte>(value, HStandBy2LevelCh2.Max, HStandBy2LevelCh2.Value, HStandBy2LevelCh2.Ignore);
                    var histStandBy2LevelCh2 = new SetPropertyAction(this, "HStandBy2LevelCh2", eStandBy2LevelCh2);

                    // Grouped as one step that cannot merge, recorded minimum first.
                    var historyAction = new MultiAction
                    {
                        AllowMergeWithPrevious = false
                    };
                    historyAction.Add(histMinLevelCh2);
                    historyAction.Add(histMaxLevelCh2);
                    historyAction.Add(histOnLevelCh2);
                    historyAction.Add(histStandBy1LevelCh2);
                    historyAction.Add(histStandBy2LevelCh2);
                    historyManager.RecordAction(historyAction);

                    RaisePropertyChanged("MinLevelCh2");

                    RaisePropertyChanged("MaxLevelCh2Minimum");
                    RaisePropertyChanged("MaxLevelCh2Maximum");
                    RaisePropertyChanged("MaxLevelCh2");
                    RaisePropertyChanged("OnLevelCh2Minimum");
                    RaisePropertyChanged("OnLevelCh2Maximum");
                    RaisePropertyChanged("OnLevelCh2");
                    RaisePropertyChanged("StandBy1LevelCh2Minimum");
                    RaisePropertyChanged("StandBy1LevelCh2Maximum");
                    RaisePropertyChanged("StandBy1LevelCh2");
                    RaisePropertyChanged("StandBy2LevelCh2Minimum");
                    RaisePropertyChanged("StandBy2LevelCh2Maximum");
                    RaisePropertyChanged("StandBy2LevelCh2");


                    // OnLevelCh1 is refreshed after the channel 2 change, as in the MaxLevelCh2
                    // setter.
                    RaisePropertyChanged("OnLevelCh1");

                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }

        public byte MinLevelCh2Minimum
        {
            get
            {
                // Min - 1 is the display value of an invalid entity. Min must be at least 1 for
                // Convert.ToByte to succeed.
                return Convert.ToByte(HMinLevelCh2.Min - 1);
            }
        }

        public byte MinLevelCh2Maximum
        {
            get
            {
                return HMinLevelCh2.Max;
            }
        }

        /// <summary>
        /// Like the standby levels, RegulationStartLevelMinimum (Min - 1) is a selectable value
        /// that stores the Ignore value.
        /// </summary>
        public byte RegulationStartLevel
        {
            get
            {
                return !HRegulationStartLevel.IsValid ? RegulationStartLevelMinimum : HRegulationStartLevel.Value;
            }
            set
            {
                // Values equal to the current level or below Min - 1 are dropped, and no upper
                // bound is checked.
                if (value != RegulationStartLevel && value >= RegulationStartLevelMinimum)
                {
                    // With Min 10, a value of 9 stores HRegulationStartLevel.Ignore.Value, and 25
                    // is stored as 25. The existing Ignore is kept on the new entity.
                    var eRegulationStartLevel = new Entity<byte>(HRegulationStartLevel.Min, HRegulationStartLevel.Max, value < HRegulationStartLevel.Min ? HRegulationStartLevel.Ignore.Value : value, HRegulationStartLevel.Ignore);
                    var histRegulationStartLevel = new SetPropertyAction(this, "HRegulationStartLevel", eRegulationStartLevel);
                    historyManager.RecordAction(histRegulationStartLevel);

                    RaisePropertyChanged("RegulationStartLevel");
                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }

        public byte RegulationStartLevelMinimum
        {
            get
            {
                // Min - 1 is the selectable value that the setter turns into the Ignore value. Min
                // must be at least 1 for Convert.ToByte to succeed.
                return Convert.ToByte(HRegulationStartLevel.Min - 1);
            }
        }

        public byte RegulationStartLevelMaximum
        {
            get
            {
                return HRegulationStartLevel.Max;
            }
        }

        /// <summary>
        /// Unlike the level properties, the lower bound here is the entity's Min itself, and an
        /// invalid entity reads as that Min.
        /// </summary>
        public byte SwitchOnHysteresis
        {
            get
            {
                return !HSwitchOnHysteresis.IsValid ? SwitchOnHysteresisMinimum : HSwitchOnHysteresis.Value;
            }
            set
            {
                // Only changed values at or above Min are recorded. Nothing checks them against
                // Max.
                if (value != SwitchOnHysteresis && value >= SwitchOnHysteresisMinimum)
                {
                    // Bounds and Ignore are copied from the current entity.
                    var eSwitchOnHysteresis = new Entity<byte>(HSwitchOnHysteresis.Min, HSwitchOnHysteresis.Max, value < HSwitchOnHysteresis.Min ? HSwitchOnHysteresis.Min : value, HSwitchOnHysteresis.Ignore);
                    var histSwitchOnHysteresis = new SetPropertyAction(this, "HSwitchOnHysteresis", eSwitchOnHysteresis);
                    historyManager.RecordAction(histSwitchOnHysteresis);

                    RaisePropertyChanged("SwitchOnHysteresis");
                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }

        public byte SwitchOnHysteresisMinimum
        {
            get
            {
                return HSwitchOnHysteresis.Min;
            }
        }

        public byte SwitchOnHysteresisMaximum
        {
            get
            {
                return HSwitchOnHysteresis.Max;
            }
        }

        /// <summary>
        /// Reads and writes the entity straight on the model, without the history manager and
        /// without raising PropertyChanged.
        /// </summary>
        private Entity<byte> HGeometry
        {
            get
            {
                return model.DeParameters.ModeDependent.Geometry;
            }
            set
            {
                // An equal entity returns early, so repeated assignments neither log nor write to
                // the model.
                if (value.Equals(HGeometry))
                {
                    return;
                }
                // Any exception from the model write is caught and logged with its message. The
                // caller gets no exception and the previous geometry stays as it was.
                try
                {
                    // The new value is logged before the model is written, so the entry appears
                    // even if the write then fails.
                    LogBook.Add(LogCategory.Debug, LogType.Error, "Set Geometry Level", value.Value.ToString());
                    model.DeParameters.ModeDependent.Geometry = value;
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogCategory.Error, LogType.Error, "Set Geometry Level Level failed", ex.Message);
                }
            }
        }

        public byte GeometryMinimum
        {
            get
            {
                // Both limits are read from the current model entity on each access, so they
                // follow whatever entity was last written.
                return HGeometry.Min;
            }
        }

        public byte GeometryMaximum
        {
            get
            {
                return HGeometry.Max;
            }
        }
    }
}
