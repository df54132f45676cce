namespace Syrovio.Dalieco.Backend.Model
{
	using System;
	using System.Xml.Serialization;
        using Syrovio.Dali.Utils;
        using Syrovio.Tools;
        using Syrovio.Tools.Mvvm;

        /// <summary>
        /// Mode-dependent settings of the sensor, serialized to XML under the element name
        /// "Dependent". Every value is held in an Entity that carries its own Min and Max bounds.
        /// Setters that change a level also rewrite the bounds of the levels that depend on it, so
        /// bound views get their allowed ranges and their values refreshed together.
        /// </summary>
        [Serializable]
    [XmlType("Dependent")]
    public class DaliecoModeDependentV1 : BaseModel
    {
        #region Private Variables

        /// <summary>
        ///     Holds the automation mode state
        /// </summary>
        private Entity<byte> mode;

        /// <summary>
        ///     Holds the switch off delay
        /// </summary>
        private Entity<byte> switchOffDelay;

        /// <summary>
        ///     Holds the StandBy 1 Time
        /// </summary>
        private Entity<byte> standBy1Time;

        /// <summary>
        ///     Holds the ON level of the first channel
        /// </summary>
        private Entity<byte> onLevelCh1;

        /// <summary>
        ///     Holds the StandBy 1 level of the first channel
        /// </summary>
        private Entity<byte> standBy1LevelCh1;

        /// <summary>
        ///     Holds the StandBy 1 level of the second channel
        /// </summary>
        private Entity<byte> standBy1LevelChl2;


        /// <summary>
        ///     Holds the ON level of the second channel
        /// </summary>
        private Entity<byte> onLevelCh2;
        /// <summary>
        ///     Holds the offset of the levels between the two channels.
        /// </summary>
        private Entity<byte> offsetCh2;

        /// <summary>
        ///     Holds the motion detection mode (Motion Detection)
        /// </summary>
        private Entity<byte> motionDetection;

        /// <summary>
        ///     Holds the light regulation mode (Light Regulation)
        /// </summary>
        private Entity<byte> lightRegulation;

        /// <summary>
        ///     Holds the push button state channel 1
        /// </summary>
        private Entity<byte> _pbcStateCh1;

        /// <summary>
        ///     Holds the push button state channel 2
        /// </summary>
        private Entity<byte> _pbcStateCh2;

        /// <summary>
        ///     Hold the coupler mode (channel coupling)
        /// </summary>
        private Entity<byte> couplerMode;

        /// <summary>
        ///     Holds configbyte 1
        /// </summary>
        private Entity<byte> _configByte1;

        /// <summary>
        ///     Holds configbyte 2
        /// </summary>
        private Entity<byte> _configByte2;

        /// <summary>
        ///     Holds the geometry setting
        /// </summary>
        private Entity<byte> _geometry;

        /// <summary>
        ///     Holds the StandBy 2 Time
        /// </summary>
        private Entity<byte> standBy2Time;

        /// <summary>
        ///     Holds the StandBy 2 level of the first channel
        /// </summary>
        private Entity<byte> standBy2LevelChl1;

        /// <summary>
        ///     Holds the StandBy 2 level of the second channel
        /// </summary>
        private Entity<byte> standBy2LevelChl2;


        /// <summary>
        ///     Holds the maximum level of the first channel
        /// </summary>
        private Entity<byte> _maxLevelCh1;

        /// <summary>
        ///     Holds the minimum level of the first channel
        /// </summary>
        private Entity<byte> _minLevelCh1;

        /// <summary>
        ///     Holds the maximum level of the second channel
        /// </summary>
        private Entity<byte> _maxLevelCh2;

        /// <summary>
        ///     Holds the minimum level of the second channel
        /// </summary>
        private Entity<byte> _minLevelCh2;

        /// <summary>
        ///     Holds the regulation start level which define a turn OFF of the light.
        /// </summary>
        private Entity<byte> _regulationStartLevel;

        /// <summary>
        ///     Holds the SwitchOnHysteresis value.
        /// </summary>
        private Entity<byte> _switchOnHysteresis;

        /// <summary>
        ///     Holds the power behavior mode
        /// </summary>
        private Entity<byte> powerOnBehaviour;

        /// <summary>
        ///     Holds the lighting burning hours
        /// </summary>
        private Entity<byte> clBurningHours;

        /// <summary>
        ///     Holds the PIR inhibit time
        /// </summary>
        private Entity<byte> pirInhibitTime;

        /// <summary>
        ///     Holds the push button function configuration
        /// </summary>
        private Entity<byte> pushButtonFunction;

        /// <summary>
        ///     holds the compensation of lamp lumen depreciation
        /// </summary>
        private Entity<byte> automaticCompensation;

        /// <summary>
        ///     Holds the channel coupling of the DALIeco DUO
        /// </summary>
        private Entity<bool> channelCoupling;

        /// <summary>
        ///     Holds the control ID
        /// </summary>
        private Entity<byte> controlID;

        #endregion

        #region Constructor


        public DaliecoModeDependentV1()
        {
            // The constructor arguments follow the order Min, Max, Value, as the rebuilds
            // elsewhere in this class pass them. The first Entity is the switch-off delay, with
            // the range 1..179 and the default 74.
            this.switchOffDelay = new Entity<byte>(1, 179, 74);
            // A null value gives the StandBy times no initial value, although they keep their
            // 1..180 range.
            this.standBy1Time = new Entity<byte>(1, 180, null);
            this.onLevelCh1 = new Entity<byte>(1, 254, 246);
            // The StandBy levels default to 255, which is the top of their 1..255 range. The ON
            // levels, by contrast, stop at 254.
            this.standBy1LevelCh1 = new Entity<byte>(1, 255, (byte?)255);
            this.standBy1LevelChl2 = new Entity<byte>(1, 255, (byte?)255);
            this.onLevelCh2 = new Entity<byte>(1, 254, 246);
            // The channel 2 offset starts at 30 within 0..100. The MinLevelCh1 and MaxLevelCh1
            // setters later narrow its upper bound.
            this.offsetCh2 = new Entity<byte>(0, 100, 30);
            // The mode ranges run from the first to the last enum member, converted to byte. If
            // members are added to the enum, these bounds also need changing.
            this.motionDetection = new Entity<byte>(Convert.ToByte(AutomationModes.FULL_AUTOMATIC), Convert.ToByte(AutomationModes.MANUAL), Convert.ToByte(AutomationModes.FULL_AUTOMATIC));
            this.lightRegulation = new Entity<byte>(Convert.ToByte(AutomationModes.FULL_AUTOMATIC), Convert.ToByte(AutomationModes.MANUAL), Convert.ToByte(AutomationModes.FULL_AUTOMATIC));
            // The push button channel modes range over all four ChannelModes values, 0..3.
            this._pbcStateCh1 = new Entity<byte>(Convert.ToByte(ChannelModes.CENTRAL_ONOFF_CHANNELWISE_DIM_SWITCH), Convert.ToByte(ChannelModes.CENTRAL_ONOFF_CENTRAL_DIM_SWITCH_HOLIDAY), Convert.ToByte(ChannelModes.CENTRAL_ONOFF_CHANNELWISE_DIM_SWITCH));
            this._pbcStateCh2 = new Entity<byte>(Convert.ToByte(ChannelModes.CENTRAL_ONOFF_CHANNELWISE_DIM_SWITCH), Convert.ToByte(ChannelModes.CENTRAL_ONOFF_CENTRAL_DIM_SWITCH_HOLIDAY), Convert.ToByte(ChannelModes.CENTRAL_ONOFF_CHANNELWISE_DIM_SWITCH));
            this.couplerMode = new Entity<byte>(Convert.ToByte(AutomationModes.FULL_AUTOMATIC), Convert.ToByte(AutomationModes.MANUAL), Convert.ToByte(AutomationModes.FULL_AUTOMATIC));
            // These entities are built from a single value and a null. Their Min and Max come from
            // that constructor, and the bit setters above copy them unchanged.
            this._configByte1 = new Entity<byte>(247, (byte?)null);
            this._configByte2 = new Entity<byte>(247, (byte?)null);
            this._geometry = new Entity<byte>(32, 240, (byte?)null);
            this.standBy2Time = new Entity<byte>(1, 180, null);
            this.standBy2LevelChl1 = new Entity<byte>(1, 255, (byte?)255);
            this.standBy2LevelChl2 = new Entity<byte>(1, 255, (byte?)255);
            // The channel maximum and minimum share the 85..254 range. The setters then tie each
            // one's bounds to the other.
            this._maxLevelCh1 = new Entity<byte>(85, 254, 254);
            this._minLevelCh1 = new Entity<byte>(85, 254, 1);
            this._maxLevelCh2 = new Entity<byte>(85, 254, 254);
            this._minLevelCh2 = new Entity<byte>(85, 254, 1);
            // The regulation start level defaults to 255. Its bounds are later set to the channel
            // 1 minimum and maximum.
            this._regulationStartLevel = new Entity<byte>(85, 255, (byte?)255);
            this._switchOnHysteresis = new Entity<byte>(0, 100, 0);
            // The power-on range covers every PowerOnStates member from LAST_STATE to STAND_BY2.
            this.powerOnBehaviour = new Entity<byte>(Convert.ToByte(PowerOnStates.LAST_STATE), Convert.ToByte(PowerOnStates.STAND_BY2), Convert.ToByte(PowerOnStates.LAST_STATE));
            this.clBurningHours = new Entity<byte>(1, 10, 5);
            this.pirInhibitTime = new Entity<byte>(0, 119, 10);
            this.pushButtonFunction = new Entity<byte>(0, (byte?)null);
            // Compensation is stored as a byte of 0 or 1, and it starts off.
            this.automaticCompensation = new Entity<byte>(Convert.ToByte(false), Convert.ToByte(true), Convert.ToByte(false));
            this.channelCoupling = new Entity<bool>(true, (bool?)null);
            // The control ID is limited to 0..15 and starts at 15.
            this.controlID = new Entity<byte>(0, 15, 15);
            // This is the layout version of this model, 0x01.
            this.Version = 0x01;
         }


        #endregion

        #region Public Enum

        /// <summary>
        ///     Holds the different automation modes
        /// </summary>
        public enum AutomationModes : byte
        {
            /// <summary>
            /// Full automatic mode.
            /// </summary>
            FULL_AUTOMATIC = 0x0,
            /// <summary>
            /// Semi automatic mode.
            /// </summary>
            SEMI_AUTOMATIC = 0x1,
            /// <summary>
            /// Manual mode.
            /// </summary>
            MANUAL = 0x2
        }

        /// <summary>
        ///     Defines the channel modes.
        /// </summary>
        public enum ChannelModes : byte
        {
            /// <summary>
            /// On/Off and dim channel wise.
            /// </summary>
            CENTRAL_ONOFF_CHANNELWISE_DIM_SWITCH = 0,
            /// <summary>
            /// Central dim switch and channel wise dim valid.
            /// </summary>
            CENTRAL_DIM_SWITCH_CHANNELWISE_DIM_SWITCH_SCENE1 = 0x1,
            /// <summary>
            /// Only on /off on the both channels with scene 1. Scene 2 function.
            /// </summary>
            CENTRAL_ONOFF_SCENE_1_2 = 0x2,
            /// <summary>
            /// On/Off and dim central for the both channels and holiday mode.
            /// </summary>
            CENTRAL_ONOFF_CENTRAL_DIM_SWITCH_HOLIDAY = 0x3
        }

        /// <summary>
        ///     Defines the different parameters available. (The data sheet for the DALIeco™ Click Sensor
        ///     Doc. No. TD000021 Rev 2.2)Page 41/49)
        /// </summary>
        public enum ParameterIndex
            : int
        {
            /// <summary>
            /// Default 0, Range 0..100. Light switch OFF at sufficient daylight.
            /// </summary>
            Index1 = 1,
            /// <summary>
            /// Switch off delay.
            /// </summary>
            Index2 = 2,
            /// <summary>
            /// StandBy 1 phase time.
            /// </summary>
            Index3 = 3,
            /// <summary>
            /// Default Max level of the selected channel, Range Min-Max level of LED. ON level of light
            /// level channel 1, switch pulse.
            /// </summary>
            Index4 = 4
        }

        #endregion

        #region Public Enum

        /// <summary>
        /// The power-on state values. The constructor takes its range from LAST_STATE to STAND_BY2,
        /// so new members must go inside that range or the bounds must be updated.
        /// </summary>
        public enum PowerOnStates : byte
        {
            LAST_STATE = 0,
            OFF_STATE = 1,
            ON_STATE = 2,
            STAND_BY1 = 3,
            STAND_BY2 = 4
        }

        #endregion Public Enum

        #region Properties

        /// <summary>
        ///     Gets or sets a value indicating whether the light switches off at sufficient daylight.
        /// </summary>
        /// <value>
        ///     <c>true</c> if the light switches off at sufficient daylight; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public Boolean SwitchOffAtSufficentDaylight
        {
            get
            {
                // If the config byte is not valid, every flag read from it is false.
                return (this.ConfigByte1.IsValid == true)
                       && (((ConfigByte1.Value
                             & (byte)ConfigByte1Bits.SwitchOffAtSufficentDaylight)
                            != 0));
            }

            set
            {
                // The setter only acts when the bit actually changes. The getter reports false
                // whenever the byte is not valid, so setting false on an invalid config byte does
                // nothing.
                if (value.Equals(this.SwitchOffAtSufficentDaylight) == false)
                {
                    Byte config = 0;

                    if (ConfigByte1.IsValid == true)
                    {
                        // Only the SwitchOffAtSufficentDaylight bit is set or cleared here; all
                        // other bits of the byte are kept.
                        config = (Byte)(value == true
                                            ? ConfigByte1.Value | (byte)ConfigByte1Bits.SwitchOffAtSufficentDaylight
                                            :
                                                ConfigByte1.Value & ~(byte)ConfigByte1Bits.SwitchOffAtSufficentDaylight);
                    }
                    else
                    {
                        // When the config byte is not valid, the new byte starts from zero. Only
                        // this one bit is then set, and every other bit is cleared.
                        config = (Byte)(value == true ? ((byte)ConfigByte1Bits.SwitchOffAtSufficentDaylight) : 0);
                    }

                    // A new Entity is assigned rather than the old one being changed in place.
                    // This makes the ConfigByte1 setter's Equals check see a difference and raise
                    // "ConfigByte1". Min and Max are carried over from the previous entity.
                    ConfigByte1 = new Entity<byte>(ConfigByte1.Min, ConfigByte1.Max, config);
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [light regulation channel2].
        /// </summary>
        /// <value><c>true</c> if [light regulation channel2]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public Boolean LightRegulationCh2
        {
            get
            {
                return (this.ConfigByte1.IsValid == true)
                       && (((ConfigByte1.Value
                             & (byte)ConfigByte1Bits.LightRegulationCh2)
                            != 0));
            }

            set
            {
                if (value.Equals(this.LightRegulationCh2) == false)
                {
                    Byte config = 0;

                    if (ConfigByte1.IsValid == true)
                    {
                        // This keeps the other ConfigByte1 bits, such as daylight switch-off,
                        // fading and auto setup delay, and changes only the LightRegulationCh2 bit
                        // (0x4).
                        config = (Byte)(value == true
                                            ? ConfigByte1.Value | (byte)ConfigByte1Bits.LightRegulationCh2
                                            :
                                                ConfigByte1.Value & ~(byte)ConfigByte1Bits.LightRegulationCh2);
                    }
                    else
                    {
                        config = (Byte)(value == true ? ((byte)ConfigByte1Bits.LightRegulationCh2) : 0);
                    }

                    ConfigByte1 = new Entity<byte>(ConfigByte1.Min, ConfigByte1.Max, config);

                    // is the light regulation is imported, the couple of channels must be also enabled.
                    if (value == true)
                    {
                        // Turning on light regulation for channel 2 forces channel coupling on.
                        // Turning it off leaves the coupling as it was.
                        this.channelCoupling = new Entity<bool>(channelCoupling.Min, channelCoupling.Max, true);
                    }

                    // on channel coupling diferents values to the both channels allows.
                    if (this.channelCoupling.Value == false)
                    {
                        this.onLevelCh1 = new Entity<byte>(
                            onLevelCh1.Min,
                            onLevelCh1.Max,
                            onLevelCh1.Value,
                            onLevelCh1.Ignore);

                        this.standBy1LevelCh1 = new Entity<byte>(
                            standBy1LevelCh1.Min,
                            standBy1LevelCh1.Max,
                            standBy1LevelCh1.Value,
                            standBy1LevelCh1.Ignore);

                        this.standBy2LevelChl1 = new Entity<byte>(
                            standBy2LevelChl1.Min,
                            standBy2LevelChl1.Max,
                            standBy2LevelChl1.Value,
                            standBy2LevelChl1.Ignore);

                        this._maxLevelCh1 = new Entity<byte>(
                            this._maxLevelCh1.Min,
                            this._maxLevelCh1.Max,
                            this._maxLevelCh1.Value,
                            this._maxLevelCh1.Ignore);

                        this._minLevelCh1 = new Entity<byte>(
                            this._minLevelCh1.Min,
                            this._minLevelCh1.Max,
                            this._minLevelCh1.Value,
                            this._minLevelCh1.Ignore);
                    }

                    // The notifications below cover every view property that depends on
                    // regulation, coupling and the channel 2 levels. If a new dependent property
                    // is added, it has to be added to this list too.
                    this.RaisePropertyChanged("LightRegulation", true);
                    this.RaisePropertyChanged("LightRegulationCh2", true);

                    // include light behavior
                    this.RaisePropertyChanged("IsRegulatedMode", true);
                    this.RaisePropertyChanged("IsAutomaticMode", true);
                    this.RaisePropertyChanged("IsEnabledCLBurningHours", true);
                    this.RaisePropertyChanged("IsManualMode", true);
                    this.RaisePropertyChanged("IsStandBy1ON", true);
                    this.RaisePropertyChanged("IsStandBy2Available", true);
                    this.RaisePropertyChanged("IsStandBy2ON", true);
                    this.RaisePropertyChanged("ShowOffsetOfCh2Group", true);
                    this.RaisePropertyChanged("ShowRegulationOfCh2Group", true);

                    // include channel Coupling
                    this.RaisePropertyChanged("ChannelCoupling", true);
                    this.RaisePropertyChanged("OnLevelCh2", true);
                    this.RaisePropertyChanged("StandBy1LevelCh2", true);
                    this.RaisePropertyChanged("StandBy2LevelCh2", true);
                    this.RaisePropertyChanged("MaxLevelCh2", true);
                    this.RaisePropertyChanged("MinLevelCh2", true);

                    // include power on behaviors
                    this.RaisePropertyChanged("PowerOnBehaviourModes", true);
                    this.RaisePropertyChanged("PowerOnBehaviour", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [fading between states].
        /// </summary>
        /// <value><c>true</c> if [fading between states]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public Boolean FadeBetweenStates
        {
            get
            {
                return (this.ConfigByte1.IsValid == true)
                       && (((ConfigByte1.Value
                             & (byte)ConfigByte1Bits.FadeBetweenStates)
                            != 0));
            }

            set
            {
                if (value.Equals(this.FadeBetweenStates) == false)
                {
                    Byte config = 0;

                    if (ConfigByte1.IsValid == true)
                    {
                        // Only the FadeBetweenStates bit (0x2) changes here.
                        config = (Byte)(value == true
                                            ? ConfigByte1.Value | (byte)ConfigByte1Bits.FadeBetweenStates
                                            : ConfigByte1.Value & ~(byte)ConfigByte1Bits.FadeBetweenStates);
                    }
                    else
                    {
                        config = (Byte)(value == true ? ((byte)ConfigByte1Bits.FadeBetweenStates) : 0);
                    }

                    ConfigByte1 = new Entity<byte>(ConfigByte1.Min, ConfigByte1.Max, config);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the automatic setup delay.
        /// </summary>
        /// <value>The automatic setup delay.</value>
        [XmlIgnore]
        public Boolean AutoSetupDelay
        {
            get
            {
                return (this.ConfigByte1.IsValid == true)
                       && (((ConfigByte1.Value
                             & (byte)ConfigByte1Bits.AutoSetupDelay)
                            != 0));
            }

            set
            {
                if (value.Equals(this.AutoSetupDelay) == false)
                {
                    Byte config = 0;

                    if (ConfigByte1.IsValid == true)
                    {
                        // Only the AutoSetupDelay bit (0x8) changes here.
                        config = (Byte)(value == true
                                            ? ConfigByte1.Value | (byte)ConfigByte1Bits.AutoSetupDelay
                                            : ConfigByte1.Value & ~(byte)ConfigByte1Bits.AutoSetupDelay);
                    }
                    else
                    {
                        config = (Byte)(value == true ? ((byte)ConfigByte1Bits.AutoSetupDelay) : 0);
                    }

                    ConfigByte1 = new Entity<byte>(ConfigByte1.Min, ConfigByte1.Max, config);
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether [linear dimming curve]. Setting it keeps the current value.
        /// </summary>
        /// <value><c>true</c> if [linear dimming curve]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public Boolean LinearDimmingCurve
        {
            get
            {
                // This reads bit 0x4 of ConfigByte2 and is false if that byte is not valid.
                return (this.ConfigByte2.IsValid == true)
                       && (((ConfigByte2.Value
                             & (byte)ConfigByte2Bits.LinearDimmingCurve)
                            != 0));
            }

            set
            {
            }
        }

        /// <summary>
        ///     Gets or sets the push button function.
        /// </summary>
        /// <value>The push button function.</value>
        [XmlIgnore]
        public Entity<Byte> PushButtonFunction
        {
            get
            {
                return this.pushButtonFunction;
            }

            set
            {
                if (value.Equals(this.pushButtonFunction) == false)
                {
                    this.pushButtonFunction = value;
                    this.RaisePropertyChanged("PushButtonFunction", true);
                }
            }
        }

        /// <summary>
        ///     Gets the state of the disable PBC long press.
        /// </summary>
        /// <value>The state of the disable PBC long press.</value>
        [XmlIgnore]
        public Boolean DisablePbcLongPress
        {
            get
            {
                // These flags live in PushButtonFunction and not in a config byte.
                // DisablePBCLongPress is 0x1 and DisablePBLongPress is 0x2.
                return (PushButtonFunction.IsValid == true)
                       && (((PushButtonFunction.Value
                             & (byte)PushButtonFunctions.DisablePBCLongPress)
                            != 0));
            }
            
            set
            {
                if (value.Equals(DisablePbcLongPress) == false)
                {
                    Byte config = 0;

                    if (PushButtonFunction.IsValid == true)
                    {
                        // Only the DisablePBCLongPress bit is set or cleared, and the
                        // DisablePBLongPress bit is kept.
                        config = (Byte)(value == true
                                            ? PushButtonFunction.Value
                                              | (byte)PushButtonFunctions.DisablePBCLongPress
                                            : PushButtonFunction.Value
                                              & ~(byte)PushButtonFunctions.DisablePBCLongPress);
                    }
                    else
                    {
                        // With no valid push button value, the result holds only this bit. The
                        // other push button flag is cleared.
                        config = (Byte)(value == true ? ((byte)PushButtonFunctions.DisablePBCLongPress) : 0);
                    }

                    // Assigning through the property raises "PushButtonFunction" because the new
                    // entity is a different instance. The flag property itself is not notified.
                    PushButtonFunction = new Entity<byte>(PushButtonFunction.Min, PushButtonFunction.Max, config);
                }
            }
        }

        /// <summary>
        ///     Gets the state of the disable PB long press.
        /// </summary>
        /// <value>The state of the disable PB long press.</value>
        [XmlIgnore]
        public Boolean DisablePbLongPress
        {
            get
            {
                return (PushButtonFunction.IsValid == true)
                       && (((PushButtonFunction.Value
                             & (byte)PushButtonFunctions.DisablePBLongPress)
                            != 0));
            }
            
            set
            {
                if (value.Equals(DisablePbLongPress) == false)
                {
                    Byte config = 0;

                    if (PushButtonFunction.IsValid == true)
                    {
                        // Only the DisablePBLongPress bit (0x2) changes here, and the other flag
                        // is kept.
                        config = (Byte)(value == true
                                            ? PushButtonFunction.Value | (byte)PushButtonFunctions.DisablePBLongPress
                                            :
                                                PushButtonFunction.Value & ~(byte)PushButtonFunctions.DisablePBLongPress);
                    }
                    else
                    {
                        config = (Byte)(value == true ? ((byte)PushButtonFunctions.DisablePBLongPress) : 0);
                    }

                    PushButtonFunction = new Entity<byte>(PushButtonFunction.Min, PushButtonFunction.Max, config);
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether [disable pb double click].
        /// </summary>
        /// <value><c>true</c> if [disable pb double click]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public Boolean DisablePbDoubleClick
        {
            get
            {
                return (this.ConfigByte2.IsValid == true)
                       && (((ConfigByte2.Value
                             & (byte)ConfigByte2Bits.DisablePBDoubleClick)
                            != 0));
            }

            set
            {
                if (value.Equals(this.DisablePbDoubleClick) == false)
                {
                    Byte config = 0;

                    if (ConfigByte2.IsValid == true)
                    {
                        // Only the DisablePBDoubleClick bit (0x1) of ConfigByte2 changes here. The
                        // SyncAsPB and linear curve bits are kept.
                        config = (Byte)(value == true
                                            ? ConfigByte2.Value | (byte)ConfigByte2Bits.DisablePBDoubleClick
                                            :
                                                ConfigByte2.Value & ~(byte)ConfigByte2Bits.DisablePBDoubleClick);
                    }
                    else
                    {
                        // With an invalid ConfigByte2, every other bit of the new byte starts
                        // cleared.
                        config = (Byte)(value == true ? ((byte)ConfigByte2Bits.DisablePBDoubleClick) : 0);
                    }

                    ConfigByte2 = new Entity<byte>(ConfigByte2.Min, ConfigByte2.Max, config);
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is channel2 sync with P B.
        /// </summary>
        /// <value><c>true</c> if this instance is channel2 sync with P B; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public Boolean SyncAsPB
        {
            get
            {
                return (this.ConfigByte2.IsValid == true)
                       && (((ConfigByte2.Value
                             & (byte)ConfigByte2Bits.SyncAsPB)
                            != 0));
            }

            set
            {
                if (value.Equals(this.SyncAsPB) == false)
                {
                    Byte config = 0;

                    if (ConfigByte2.IsValid == true)
                    {
                        // Only the SyncAsPB bit (0x2) of ConfigByte2 changes here.
                        config = (Byte)(value == true
                                            ? ConfigByte2.Value | (byte)ConfigByte2Bits.SyncAsPB
                                            : ConfigByte2.Value & ~(byte)ConfigByte2Bits.SyncAsPB);
                    }
                    else
                    {
                        config = (Byte)(value == true ? ((byte)ConfigByte2Bits.SyncAsPB) : 0);
                    }

                    ConfigByte2 = new Entity<byte>(ConfigByte2.Min, ConfigByte2.Max, config);
                }
            }
        }

        /// <summary>
        ///     Holds the automation mode state
        /// </summary>
        /// <value>The mode.</value>
        public Entity<Byte> Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                if (value.Equals(this.Mode) == false)
                {
                    this.mode = value;
                    this.RaisePropertyChanged("Mode", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the switch off delay.
        /// </summary>
        /// <value>The switch off delay.</value>
        public Entity<Byte> SwitchOffDelay
        {
            get
            {
                return this.switchOffDelay;
            }

            set
            {
                if (value.Equals(this.SwitchOffDelay) == false)
                {
                    this.switchOffDelay = value;
                    this.RaisePropertyChanged("SwitchOffDelay", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the stand by1 time.
        /// </summary>
        /// <value>The stand by1 time.</value>
        public Entity<Byte> StandBy1Time
        {
            get
            {
                return this.standBy1Time;
            }

            set
            {
                if (value.Equals(this.StandBy1Time) == false)
                {
                    this.standBy1Time = value;
                    this.RaisePropertyChanged("StandBy1Time", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the on level c h1.
        /// </summary>
        /// <value>The on level c h1.</value>
        public Entity<Byte> OnLevelCh1
        {
            get
            {
                return this.onLevelCh1;
            }

            set
            {
                if (value.Equals(this.OnLevelCh1) == false)
                {
                    this.onLevelCh1 = value;
                    this.RaisePropertyChanged("OnLevelCh1", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the stand by1 level c h1.
        /// </summary>
        /// <value>The stand by1 level c h1.</value>
        public Entity<Byte> StandBy1LevelCh1
        {
            get
            {
                return this.standBy1LevelCh1;
            }

            set
            {
                if (value.Equals(this.StandBy1LevelCh1) == false)
                {
                    this.standBy1LevelCh1 = value;
                    this.RaisePropertyChanged("StandBy1LevelCh1", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the stand by1 level ch2.
        /// </summary>
        /// <value>The stand by1 level ch2.</value>
        public Entity<Byte> StandBy1LevelCh2
        {
            get
            {
                return this.standBy1LevelChl2;
            }

            set
            {
                if (value.Equals(this.StandBy1LevelCh2) == false)
                {
                    this.standBy1LevelChl2 = value;

                    this.RaisePropertyChanged("StandBy1LevelCh2", true);
                }
            }
        }


        /// <summary>
        ///     Gets or sets the on level c h2.
        /// </summary>
        /// <value>The on level c h2.</value>
        public Entity<Byte> OnLevelCh2
        {
            get
            {
                return this.onLevelCh2;
            }

            set
            {
                if (value.Equals(this.OnLevelCh2) == false)
                {
                    this.onLevelCh2 = value;
                    this.RaisePropertyChanged("OnLevelCh2", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the offset.
        /// </summary>
        /// <value>The offset.</value>
        public Entity<Byte> Offset
        {
            get
            {
                return this.offsetCh2;
            }

            set
            {
                if (value.Equals(this.Offset) == false)
                {
                    this.offsetCh2 = value;
                    this.RaisePropertyChanged("Offset", true);
                }
            }
        }


        /// <summary>
        ///     Gets or sets the motion detection mode.
        /// </summary>
        /// <value>The motion detection.</value>
        public Entity<Byte> MotionDetection
        {
            get
            {
                return this.motionDetection;
            }

            set
            {
                if (value.Equals(this.MotionDetection) == false)
                {
                    this.motionDetection = value;
                    this.RaisePropertyChanged("MotionDetection", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the light regulation.
        /// </summary>
        /// <value>The light regulation.</value>
        public Entity<Byte> LightRegulation
        {
            get
            {
                return this.lightRegulation;
            }

            set
            {
                if (value.Equals(this.LightRegulation) == false)
                {
                    this.lightRegulation = value;

                    // is manual mode is required , the channel coupling option, must be also activate.
                    if (Convert.ToByte(AutomationModes.MANUAL) == value.Value)
                    {
                        this.channelCoupling = new Entity<bool>(channelCoupling.Min, channelCoupling.Max, true);
                    }

                    // on channel coupling diferents values to the both channels allows.
                    if (this.channelCoupling.Value == false)
                    {
                        this.onLevelCh1 = new Entity<byte>(
                            onLevelCh1.Min,
                            onLevelCh1.Max,
                            onLevelCh1.Value,
                            onLevelCh1.Ignore);

                        this.standBy1LevelCh1 = new Entity<byte>(
                            standBy1LevelCh1.Min,
                            standBy1LevelCh1.Max,
                            standBy1LevelCh1.Value,
                            standBy1LevelCh1.Ignore);

                        this.standBy2LevelChl1 = new Entity<byte>(
                            standBy2LevelChl1.Min,
                            standBy2LevelChl1.Max,
                            standBy2LevelChl1.Value,
                            standBy2LevelChl1.Ignore);

                        this._maxLevelCh1 = new Entity<byte>(
                            this._maxLevelCh1.Min,
                            this._maxLevelCh1.Max,
                            this._maxLevelCh1.Value,
                            this._maxLevelCh1.Ignore);

                        this._minLevelCh1 = new Entity<byte>(
                            this._minLevelCh1.Min,
                            this._minLevelCh1.Max,
                            this._minLevelCh1.Value,
                            this._minLevelCh1.Ignore);
                    }

                    // This list matches the one in LightRegulationCh2, because both setters change
                    // the same derived view state. If one list is changed, the other should be
                    // kept in step with it.
                    this.RaisePropertyChanged("LightRegulation", true);
                    this.RaisePropertyChanged("IsRegulatedMode", true);
                    this.RaisePropertyChanged("IsAutomaticMode", true);
                    this.RaisePropertyChanged("IsEnabledCLBurningHours", true);
                    this.RaisePropertyChanged("IsManualMode", true);
                    this.RaisePropertyChanged("IsStandBy1ON", true);
                    this.RaisePropertyChanged("IsStandBy2Available", true);
                    this.RaisePropertyChanged("IsStandBy2ON", true);
                    this.RaisePropertyChanged("ShowOffsetOfCh2Group", true);
                    this.RaisePropertyChanged("ShowRegulationOfCh2Group", true);
                    this.RaisePropertyChanged("ChannelCoupling", true);
                    this.RaisePropertyChanged("OnLevelCh2", true);
                    this.RaisePropertyChanged("StandBy1LevelCh2", true);
                    this.RaisePropertyChanged("StandBy2LevelCh2", true);
                    this.RaisePropertyChanged("MaxLevelCh2", true);
                    this.RaisePropertyChanged("MinLevelCh2", true);
                    this.RaisePropertyChanged("PowerOnBehaviourModes", true);
                    this.RaisePropertyChanged("PowerOnBehaviour", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the state of the P BCS ch1.
        /// </summary>
        /// <value>The state of the P BCS ch1.</value>
        public Entity<Byte> PbcStateCh1
        {
            get
            {
                return this._pbcStateCh1;
            }

            set
            {
                if (value.Equals(this.PbcStateCh1) == false)
                {
                    this._pbcStateCh1 = value;
                    this.RaisePropertyChanged("PbcStateCh1", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the state of the P BCS ch2.
        /// </summary>
        /// <value>The state of the P BCS ch2.</value>
        public Entity<Byte> PbcStateCh2
        {
            get
            {
                return this._pbcStateCh2;
            }

            set
            {
                if (value.Equals(this.PbcStateCh2) == false)
                {
                    this._pbcStateCh2 = value;
                    this.RaisePropertyChanged("PbcStateCh2", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the config byte1.
        /// </summary>
        /// <value>The config byte1.</value>
        public Entity<Byte> ConfigByte1
        {
            get
            {
                return this._configByte1;
            }

            set
            {
                if (value.Equals(this.ConfigByte1) == false)
                {
                    this._configByte1 = value;
                    this.RaisePropertyChanged("ConfigByte1", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the config byte2.
        /// </summary>
        /// <value>The config byte2.</value>
        public Entity<Byte> ConfigByte2
        {
            get
            {
                return this._configByte2;
            }

            set
            {
                if (value.Equals(this.ConfigByte2) == false)
                {
                    this._configByte2 = value;
                    this.RaisePropertyChanged("ConfigByte2", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the power on behaviour.
        /// </summary>
        /// <value>The power on behaviour.</value>
        public Entity<Byte> PowerOnBehaviour
        {
            get
            {
                return this.powerOnBehaviour;
            }

            set
            {
                if (value.Equals(this.PowerOnBehaviour) == false)
                {
                    this.powerOnBehaviour = value;
                    this.RaisePropertyChanged("PowerOnBehaviour", true);
                }
            }
        }


        /// <summary>
        ///     Gets or sets the pir inhibit time.
        /// </summary>
        /// <value>The pir inhibit time.</value>
        public Entity<Byte> PirInhibitTime
        {
            get
            {
                return this.pirInhibitTime;
            }

            set
            {
                if (value.Equals(this.PirInhibitTime) == false)
                {
                    this.pirInhibitTime = value;
                    this.RaisePropertyChanged("PirInhibitTime", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the stand by2 time.
        /// </summary>
        /// <value>The stand by2 time.</value>
        public Entity<Byte> StandBy2Time
        {
            get
            {
                return this.standBy2Time;
            }

            set
            {
                if (value.Equals(this.StandBy2Time) == false)
                {
                    this.standBy2Time = value;
                    this.RaisePropertyChanged("StandBy2Time", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the stand by2 level c h1.
        /// </summary>
        /// <value>The stand by2 level c h1.</value>
        public Entity<Byte> StandBy2LevelCh1
        {
            get
            {
                return this.standBy2LevelChl1;
            }

            set
            {
                if (value.Equals(this.StandBy2LevelCh1) == false)
                {
                    this.standBy2LevelChl1 = value;
                    this.RaisePropertyChanged("StandBy2LevelCh1", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the stand by2 level ch2.
        /// </summary>
        /// <value>The stand by2 level ch2.</value>
        public Entity<Byte> StandBy2LevelCh2
        {
            get
            {
                return this.standBy2LevelChl2;
            }

            set
            {
                if (value.Equals(this.StandBy2LevelCh2) == false)
                {
                    this.standBy2LevelChl2 = value;

                    this.RaisePropertyChanged("StandBy2LevelCh2", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the CL burning hours.
        /// </summary>
        /// <value>The CL burning hours.</value>
        public Entity<Byte> CLBurningHours
        {
            get
            {
                return this.clBurningHours;
            }

            set
            {
                if (value.Equals(this.CLBurningHours) == false)
                {
                    this.clBurningHours = value;
                    this.RaisePropertyChanged("CLBurningHours", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the maximum level of the first channel
        /// </summary>
        public Entity<byte> MaxLevelCh1
        {
            get
            {
                return this._maxLevelCh1;
            }

            set
            {
                if (value.Equals(this.MaxLevelCh1) == false)
                {
                    // A maximum below the current minimum is dropped without any change and
                    // without a notification, so the view keeps showing the old value. Only this
                    // setter has such a guard.
                    if (value.Value >= this.MinLevelCh1.Value)
                    {
                        this._maxLevelCh1 = value;

                        // The minimum level's upper bound follows the new maximum, while its lower
                        // bound and value stay as they were. Because this constructor is called
                        // without the Ignore argument, any Ignore state the minimum had is not
                        // carried over.
                        this._minLevelCh1 = new Entity<byte>(
                            this._minLevelCh1.Min,
                            value.Value,
                            this._minLevelCh1.Value);

                        // The ON, StandBy 1, StandBy 2 and regulation start levels of channel 1
                        // all take the new maximum as their upper bound. This keeps every channel
                        // 1 level at or below the channel maximum.
                        this.onLevelCh1 = new Entity<byte>(
                            onLevelCh1.Min,
                            value.Value,
                            onLevelCh1.Value,
                            onLevelCh1.Ignore);

                        this.standBy1LevelCh1 = new Entity<byte>(
                            standBy1LevelCh1.Min,
                            value.Value,
                            standBy1LevelCh1.Value,
                            standBy1LevelCh1.Ignore);

                        // Unlike its neighbours, this goes through the StandBy2LevelCh1 property
                        // rather than the field. The property setter therefore raises its own
                        // change notification as well, in addition to the explicit one further
                        // down.
                        this.StandBy2LevelCh1 = new Entity<byte>(
                            StandBy2LevelCh1.Min,
                            value.Value,
                            StandBy2LevelCh1.Value,
                            StandBy2LevelCh1.Ignore);


                        // The allowed channel 2 offset is recomputed from the new maximum: the
                        // truncated DaliLevel of the new maximum minus the truncated DaliLevel of
                        // the current channel 1 minimum. Math.Min keeps the stored offset unless
                        // it is larger than this new bound, in which case it is lowered to the
                        // bound. The minimum is read after line 1224 has run, but that line keeps
                        // its value, so the result is the same.
                        this.offsetCh2 = new Entity<byte>(
                            offsetCh2.Min,
                            (Byte) (Math.Truncate((Double) new DaliLevel(value.Value))
                                    - Math.Truncate((Double) new DaliLevel(this._minLevelCh1.Value))),
                            Math.Min(
                                (Byte)
                                (Math.Truncate((Double) new DaliLevel(value.Value))
                                 - Math.Truncate((Double) new DaliLevel(this._minLevelCh1.Value))),
                                this.offsetCh2.Value),
                            offsetCh2.Ignore);

                        // The regulation start level is capped by the channel 1 maximum. Its own
                        // lower bound is tied to the channel 1 minimum in the MinLevelCh1 setter.
                        this._regulationStartLevel = new Entity<byte>(
                            _regulationStartLevel.Min,
                            value.Value,
                            _regulationStartLevel.Value,
                            _regulationStartLevel.Ignore);

                        // Each dependent level is notified in three steps: its Minimum, then its
                        // Maximum, then its value. Views are expected to re-read the range before
                        // the value, so this order matters.
                        this.RaisePropertyChanged("MaxLevelCh1", true);
                        this.RaisePropertyChanged("MinLevelCh1Minimum", true);
                        this.RaisePropertyChanged("MinLevelCh1Maximum", true);
                        this.RaisePropertyChanged("MinLevelCh1", true);
                        this.RaisePropertyChanged("OnLevelCh1Minimum", true);
                        this.RaisePropertyChanged("OnLevelCh1Maximum", true);
                        this.RaisePropertyChanged("OnLevelCh1", true);
                        this.RaisePropertyChanged("StandBy1LevelCh1Minimum", true);
                        this.RaisePropertyChanged("StandBy1LevelCh1Maximum", true);
                        this.RaisePropertyChanged("StandBy1LevelCh1", true);
                        this.RaisePropertyChanged("StandBy2LevelCh1Minimum", true);
                        this.RaisePropertyChanged("StandBy2LevelCh1Maximum", true);
                        this.RaisePropertyChanged("StandBy2LevelCh1", true);

                        // The channel 2 ranges and the offset are only refreshed in the view while
                        // the channels are not coupled. While coupled, those views are not
                        // notified here.
                        if (this.channelCoupling.Value == false)
                        {
                            this.RaisePropertyChanged("MaxLevelCh2Minimum", true);
                            this.RaisePropertyChanged("MaxLevelCh2Maximum", true);
                            this.RaisePropertyChanged("MaxLevelCh2", true);
                            this.RaisePropertyChanged("MinLevelCh2Minimum", true);
                            this.RaisePropertyChanged("MinLevelCh2Maximum", true);
                            this.RaisePropertyChanged("MinLevelCh2", true);
                            this.RaisePropertyChanged("OffsetCh2Minimum", true);
                            this.RaisePropertyChanged("OffsetCh2Maximum", true);
                            this.RaisePropertyChanged("OffsetCh2", true);
                            this.RaisePropertyChanged("OnLevelCh2Minimum", true);
                            this.RaisePropertyChanged("OnLevelCh2Maximum", true);
                            this.RaisePropertyChanged("OnLevelCh2", true);
                        }

                        this.RaisePropertyChanged("RegulationStartLevelMinimum", true);
                        this.RaisePropertyChanged("RegulationStartLevelMaximum", true);
                        this.RaisePropertyChanged("RegulationStartLevel", true);
                        // IsStandBy1ON depends on the channel 1 levels, so it has to be
                        // re-evaluated after they change.
                        this.RaisePropertyChanged("IsStandBy1ON", true);
                    }
                }
            }
        }

        /// <summary>
        ///     Gets or sets the minimum level of the first channel
        /// </summary>
        public Entity<byte> MinLevelCh1
        {
            get
            {
                return this._minLevelCh1;
            }

            set
            {
                if (value.Equals(this.MinLevelCh1) == false)
                {
                    // This setter has no check against the maximum. The new minimum is stored even
                    // if it lies above the current maximum.
                    this._minLevelCh1 = value;

                    // The maximum level's lower bound follows the new minimum, and its value is
                    // kept. The Ignore state is not carried over, because this constructor is
                    // called without it.
                    this._maxLevelCh1 = new Entity<byte>(
                        value.Value,
                        this._maxLevelCh1.Max,
                        this._maxLevelCh1.Value);

                    // All channel 1 levels take the new minimum as their lower bound, while their
                    // upper bound and value are kept.
                    this.onLevelCh1 = new Entity<byte>(value.Value, onLevelCh1.Max, onLevelCh1.Value, onLevelCh1.Ignore);

                    this.standBy1LevelCh1 = new Entity<byte>(
                        value.Value,
                        standBy1LevelCh1.Max,
                        standBy1LevelCh1.Value,
                        standBy1LevelCh1.Ignore);

                    this.standBy2LevelChl1 = new Entity<byte>(
                        value.Value,
                        standBy2LevelChl1.Max,
                        standBy2LevelChl1.Value,
                        standBy2LevelChl1.Ignore);

                    // This is the same offset bound as in MaxLevelCh1: the truncated DaliLevel of
                    // the stored maximum minus that of the new minimum. The stored offset is
                    // lowered only if it exceeds the bound.
                    this.offsetCh2 = new Entity<byte>(
                        offsetCh2.Min,
                        (Byte) (Math.Truncate((Double) new DaliLevel(this._maxLevelCh1.Value))
                                - Math.Truncate((Double) new DaliLevel(value.Value))),
                        Math.Min(
                            (Byte)
                            (Math.Truncate((Double) new DaliLevel(this._maxLevelCh1.Value))
                             - Math.Truncate((Double) new DaliLevel(value.Value))),
                            this.offsetCh2.Value),
                        offsetCh2.Ignore);

                    // The regulation start level takes the channel 1 minimum as its lower bound.
                    this._regulationStartLevel = new Entity<byte>(
                        value.Value,
                        _regulationStartLevel.Max,
                        _regulationStartLevel.Value,
                        _regulationStartLevel.Ignore);

                    this.RaisePropertyChanged("MinLevelCh1", true);
                    this.RaisePropertyChanged("MaxLevelCh1Minimum", true);
                    this.RaisePropertyChanged("MaxLevelCh1Maximum", true);
                    this.RaisePropertyChanged("MaxLevelCh1", true);
                    this.RaisePropertyChanged("OnLevelCh1Minimum", true);
                    this.RaisePropertyChanged("OnLevelCh1Maximum", true);
                    this.RaisePropertyChanged("OnLevelCh1", true);
                    this.RaisePropertyChanged("StandBy1LevelCh1Minimum", true);
                    this.RaisePropertyChanged("StandBy1LevelCh1Maximum", true);
                    this.RaisePropertyChanged("StandBy1LevelCh1", true);
                    this.RaisePropertyChanged("StandBy2LevelCh1Minimum", true);
                    this.RaisePropertyChanged("StandBy2LevelCh1Maximum", true);
                    this.RaisePropertyChanged("StandBy2LevelCh1", true);

                    // The channel 2 ranges are refreshed in the view only while the channels are
                    // uncoupled, which mirrors the MaxLevelCh1 setter.
                    if (this.channelCoupling.Value == false)
                    {
                        this.RaisePropertyChanged("MinLevelCh2Minimum", true);
                        this.RaisePropertyChanged("MinLevelCh2Maximum", true);
                        this.RaisePropertyChanged("MinLevelCh2", true);
                        this.RaisePropertyChanged("MaxLevelCh2Minimum", true);
                        this.RaisePropertyChanged("MaxLevelCh2Maximum", true);
                        this.RaisePropertyChanged("MaxLevelCh2", true);
                        this.RaisePropertyChanged("OnLevelCh1Minimum", true);
                        this.RaisePropertyChanged("OnLevelCh1Maximum", true);
                        this.RaisePropertyChanged("OnLevelCh2", true);
                        this.RaisePropertyChanged("OffsetCh2Minimum", true);
                        this.RaisePropertyChanged("OffsetCh2Maximum", true);
                        this.RaisePropertyChanged("OffsetCh2", true);
                    }

                    this.RaisePropertyChanged("RegulationStartLevelMinimum", true);
                    this.RaisePropertyChanged("RegulationStartLevelMaximum", true);
                    this.RaisePropertyChanged("RegulationStartLevel", true);
                    this.RaisePropertyChanged("IsStandBy1ON", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the maximum level of the second channel
        /// </summary>
        public Entity<byte> MaxLevelCh2
        {
            get
            {
                return this._maxLevelCh2;
            }

            set
            {
                if (value.Equals(this.MaxLevelCh2) == false)
                {
                    this._maxLevelCh2 = value;

                    // On channel 2 the maximum and minimum are linked in the same way as on
                    // channel 1, but there is no offset or regulation start level involved. The
                    // new maximum becomes the upper bound of the minimum, ON and both StandBy
                    // levels of channel 2.
                    this._minLevelCh2 = new Entity<byte>(
                        this._minLevelCh2.Min,
                        value.Value,
                        this._minLevelCh2.Value);

                    this.onLevelCh2 = new Entity<byte>(onLevelCh2.Min, value.Value, onLevelCh2.Value, onLevelCh2.Ignore);

                    this.standBy1LevelChl2 = new Entity<byte>(
                        standBy1LevelChl2.Min,
                        value.Value,
                        standBy1LevelChl2.Value,
                        standBy1LevelChl2.Ignore);

                    this.standBy2LevelChl2 = new Entity<byte>(
                        standBy2LevelChl2.Min,
                        value.Value,
                        standBy2LevelChl2.Value,
                        standBy2LevelChl2.Ignore);

                    this.RaisePropertyChanged("MaxLevelCh2", true);
                    this.RaisePropertyChanged("MinLevelCh2Minimum", true);
                    this.RaisePropertyChanged("MinLevelCh2Maximum", true);
                    this.RaisePropertyChanged("MinLevelCh2", true);
                    this.RaisePropertyChanged("OnLevelCh2Minimum", true);
                    this.RaisePropertyChanged("OnLevelCh2Maximum", true);
                    this.RaisePropertyChanged("OnLevelCh2", true);
                    this.RaisePropertyChanged("StandBy1LevelCh2Minimum", true);
                    this.RaisePropertyChanged("StandBy1LevelCh2Maximum", true);
                    this.RaisePropertyChanged("StandBy1LevelCh2", true);
                    this.RaisePropertyChanged("StandBy2LevelCh2Minimum", true);
                    this.RaisePropertyChanged("StandBy2LevelCh2Maximum", true);
                    this.RaisePropertyChanged("StandBy2LevelCh2", true);
                    // OnLevelCh1 is notified as well, so views that show channel 1 alongside
                    // channel 2 refresh too.
                    this.RaisePropertyChanged("OnLevelCh1", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the minimum level of the second channel
        /// </summary>
        public Entity<byte> MinLevelCh2
        {
            get
            {
                return this._minLevelCh2;
            }

            set
            {
                if (value.Equals(this.MinLevelCh2) == false)
                {
                    this._minLevelCh2 = value;
                    // The minimum of channel 2 becomes the lower bound of its maximum, ON and
                    // StandBy levels. As on channel 1, this setter has no check against the
                    // maximum.
                    this._maxLevelCh2 = new Entity<byte>(
                        value.Value,
                        this._maxLevelCh2.Max,
                        this._maxLevelCh2.Value);
                    this.onLevelCh2 = new Entity<byte>(value.Value, onLevelCh2.Max, onLevelCh2.Value, onLevelCh2.Ignore);
                    this.standBy1LevelChl2 = new Entity<byte>(
                        value.Value,
                        standBy1LevelChl2.Max,
                        standBy1LevelChl2.Value,
                        standBy1LevelChl2.Ignore);
                    this.standBy2LevelChl2 = new Entity<byte>(
                        value.Value,
                        standBy2LevelChl2.Max,
                        standBy2LevelChl2.Value,
                        standBy2LevelChl2.Ignore);
                    this.RaisePropertyChanged("MinLevelCh2", true);
                    this.RaisePropertyChanged("MaxLevelCh2Minimum", true);
                    this.RaisePropertyChanged("MaxLevelCh2Maximum", true);
                    this.RaisePropertyChanged("MaxLevelCh2", true);
                    this.RaisePropertyChanged("OnLevelCh2Minimum", true);
                    this.RaisePropertyChanged("OnLevelCh2Maximum", true);
                    this.RaisePropertyChanged("OnLevelCh2", true);
                    this.RaisePropertyChanged("StandBy1LevelCh2Minimum", true);
                    this.RaisePropertyChanged("StandBy1LevelCh2Maximum", true);
                    this.RaisePropertyChanged("StandBy1LevelCh2", true);
                    this.RaisePropertyChanged("StandBy2LevelCh2Minimum", true);
                    this.RaisePropertyChanged("StandBy2LevelCh2Maximum", true);
                    this.RaisePropertyChanged("StandBy2LevelCh2", true);
                    this.RaisePropertyChanged("OnLevelCh1", true);
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether [automatic compensation active].
        /// </summary>
        /// <value>
        /// <c>true</c> if [automatic compensation active]; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public Boolean AutoCompensationActive
        {
            get
            {
                // An invalid value counts as inactive, and any non-zero value counts as active.
                return AutomaticCompensation.IsValid && (this.AutomaticCompensation.Value != 0);
            }

            set
            {
                if (value.Equals(this.AutoCompensationActive) == false)
                {
                    // Convert.ToByte(bool) gives 1 for true and 0 for false. This matches the 0..1
                    // range set up in the constructor.
                    var autocompensation = Convert.ToByte(value);

                    // Going through the AutomaticCompensation property means its dependent
                    // notifications are raised as well.
                    this.AutomaticCompensation = new Entity<byte>(
                        AutomaticCompensation.Min,
                        AutomaticCompensation.Max,
                        autocompensation);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the automatic compensation.
        /// </summary>
        /// <value>The automatic compensation.</value>
        public Entity<Byte> AutomaticCompensation
        {
            get
            {
                return this.automaticCompensation;
            }

            set
            {
                if (value.Equals(this.AutomaticCompensation) == false)
                {
                    this.automaticCompensation = value;

                    //If Lumen depreciation is activated, Linear Curve needs to be activated too
                    if (value.Value != 0)
                    {
                        this.LinearDimmingCurve = true;
                    }

                    // IsEnabledCLBurningHours depends on whether compensation is active, so it is
                    // refreshed on every change.
                    this.RaisePropertyChanged("AutoCompensationActive", true);

                    if (value.Value != 0)
                    {
                        this.RaisePropertyChanged("LinearDimmingCurve", true);
                    }

                    this.RaisePropertyChanged("IsEnabledCLBurningHours", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the control ID.
        /// </summary>
        /// <value>The control ID.</value>
        public Entity<Byte> ControlID
        {
            get
            {
                return this.controlID;
            }

            set
            {
                if (value.Equals(this.ControlID) == false)
                {
                    this.controlID = value;
                    this.RaisePropertyChanged("ControlID", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the channel coupling.
        /// </summary>
        /// <value>The channel coupling.</value>
        public Entity<Boolean> ChannelCoupling
        {
            get
            {
                return this.channelCoupling;
            }

            set
            {
                if (value.Equals(this.ChannelCoupling) == false)
                {
                    // Assigning the coupling here does not re-notify the channel 2 levels. Only
                    // the LightRegulation and LightRegulationCh2 setters refresh those views when
                    // the coupling changes.
                    this.channelCoupling = value;
                    this.RaisePropertyChanged("ChannelCoupling", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the regulation start level.
        /// </summary>
        /// <value>The regulation start level.</value>
        public Entity<Byte> RegulationStartLevel
        {
            get
            {
                return this._regulationStartLevel;
            }

            set
            {
                if (value.Equals(this.RegulationStartLevel) == false)
                {
                    // This setter does not check the value against its bounds. The bounds are kept
                    // in step only by the channel 1 min and max setters.
                    this._regulationStartLevel = value;
                    this.RaisePropertyChanged("RegulationStartLevel", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the switch on hysteresis.
        /// </summary>
        /// <value>The switch on hysteresis.</value>
        public Entity<Byte> SwitchOnHysteresis
        {
            get
            {
                return this._switchOnHysteresis;
            }

            set
            {
                if (value.Equals(this.SwitchOnHysteresis) == false)
                {
                    this._switchOnHysteresis = value;
                    this.RaisePropertyChanged("SwitchOnHysteresis", true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the geometry settings.
        /// </summary>
        /// <value>The geometry.</value>
        public Entity<Byte> Geometry
        {
            get
            {
                return this._geometry;
            }

            set
            {
                if (value.Equals(this.Geometry) == false)
                {
                    this._geometry = value;
                    this.RaisePropertyChanged("Geometry", true);
                }
            }
        }

        #endregion Properties

        /// <summary>
        ///     Defines the Bits of config byte1
        /// </summary>
        [Flags]
        public enum ConfigByte1Bits : byte
        {
            /// <summary>
            /// Switch off at sufficient daylight
            /// </summary>
            SwitchOffAtSufficentDaylight = 0x1,
            /// <summary>
            /// Fading between states
            /// </summary>
            FadeBetweenStates = 0x2,
            /// <summary>
            /// Light regulation on channel2
            /// </summary>
            LightRegulationCh2 = 0x4,
            /// <summary>
            /// The automatic setup delay
            /// </summary>
            AutoSetupDelay = 0x8,
        }

        /// <summary>
        ///     Defines the Bits of config byte2
        /// </summary>
        [Flags]
        public enum ConfigByte2Bits : byte
        {
            /// <summary>
            /// disable double click push button.
            /// </summary>
            DisablePBDoubleClick = 0x1,
            /// <summary>
            /// sync bus commands with push button
            /// </summary>
            SyncAsPB = 0x2,
            /// <summary>
            /// linear dimming curve
            /// </summary>
            LinearDimmingCurve = 0x4
        }

         /// <summary>
        ///     Defines the possible push button Functions, stored in the
        /// push button function property.
        /// </summary>
        [Flags]
        private enum PushButtonFunctions : byte
        {
            /// <summary>
            /// disable push button long press
            /// </summary>
            DisablePBCLongPress = 0x1,
            /// <summary>
            /// disable push button long press.
            /// </summary>
            DisablePBLongPress = 0x2
        }
    }
}
