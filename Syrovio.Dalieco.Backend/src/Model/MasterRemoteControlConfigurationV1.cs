/*
 * Holds a remote-control key configuration as an XML-serializable model, with one Key object per
 * value of the Keys enum kept in the keys array and an OEM-mode flag. The constructor fills each
 * array slot with a Key built from that enum value, with all three flag arguments set to
 * KeyFlags.None, and stamps the instance as version 1. Each named Key property reads and writes
 * one hard-coded array slot. Its setter stores and announces the change only when the assigned key
 * differs by Equals from the current one. The XmlIgnore'd Active properties present the
 * availability of those same Key objects as booleans, so writing them changes the objects the Key
 * properties return instead of replacing them. The byte indexer reaches any slot directly, with no
 * equality check and no notification.
 */
using System;
using System.Xml.Serialization;

using Syrovio.Tools.Mvvm;
using Syrovio.Tools;
using Syrovio.MasterRemoteControl.KeyDefinition;

namespace Syrovio.Dalieco.Backend.Model 
{
    /// <summary>
    /// Serialized under the XML type name MrcParameters rather than the class name. BaseModel
    /// supplies Version and RaisePropertyChanged, and every notifying setter in this class passes
    /// true as its second argument.
    /// </summary>
    [Serializable]
    [XmlType("MrcParameters")]
    public class MasterRemoteControlConfigurationV1 : BaseModel
    {
        /// <summary>
        /// Compile-time constant, so its value is copied into each calling assembly when that
        /// assembly is built; changing it has no effect on those callers until they are rebuilt.
        /// </summary>
        public const string DefaultSettings = "KEYLOCK";

        /// <summary>
        /// Backing store for OemMode, built by passing three literal arguments straight to
        /// Entity&lt;bool&gt;, whose meaning those arguments have there. OemModeActive reads
        /// IsValid and Value from this object and writes Value into it in place, so the object can
        /// change without the OemMode setter running.
        /// </summary>
        private Entity<Boolean> oemMode = new Entity<bool>(false, true, false);
        /// <summary>
        /// Sized to the number of Keys enum values and filled by the constructor at the index equal
        /// to each value's integer cast. The named properties hard-code indices 0 through 52, so
        /// the enum needs at least 53 values, or those getters and setters throw
        /// IndexOutOfRangeException.
        /// </summary>
        private Key[] keys = new Key[Enum.GetValues(typeof(Keys)).Length];

        /// <summary>
        /// Runs for every new instance, including those XmlSerializer creates before applying the
        /// elements it reads. Any key absent from the XML therefore keeps the Key built here, with
        /// all three flags set to KeyFlags.None.
        /// </summary>
        public MasterRemoteControlConfigurationV1()
        {
            // Version is inherited from BaseModel and set to 1 in every instance this constructor
            // creates.
            Version = 1;
            // Indexes by each enum value's number, not by loop position. For a value whose integer
            // is 5, the new Key lands in keys[5], the slot the LightRegulationOff property reads.
            foreach (Keys i in Enum.GetValues(typeof(Keys)))
            {
                // The first argument is the enum value itself, so each Key is constructed with the
                // identity of the slot it occupies. All three KeyFlags arguments start at None.
                keys[(int)i] = new Key(i, KeyFlags.None, KeyFlags.None, KeyFlags.None);
            }
        }

        #region Properties

        /// <summary>
        /// Replaces the whole Entity object. Because the check calls Equals on the incoming value,
        /// assigning null throws NullReferenceException, and assigning an entity equal to the
        /// current one raises no notification.
        /// </summary>
        public Entity<Boolean> OemMode
        {
            get { return oemMode; }
            set
            {
                if (!value.Equals(OemMode))
                {
                    oemMode = value;
                    RaisePropertyChanged("OemMode", true);
                }
            }
        }

        /// <summary>
        /// Pattern shared by every array-backed Key property: get returns slot 0, and set stores
        /// and notifies only when value.Equals(current) is false, so a null value throws and an
        /// equal value changes nothing. Key is a reference type here, so the getter hands out the
        /// stored object itself. Changes made through that object, as the Active setters make,
        /// alter this configuration without passing through this setter.
        /// </summary>
        public Key OnOff
        {
            get { return keys[0]; }
            set
            {
                if (!value.Equals(OnOff))
                {
                    keys[0] = value;
                    RaisePropertyChanged("OnOff", true);
                }
            }
        }

        /// <summary>
        /// Each property's index is fixed here, independently of the Keys enum. Reordering the enum
        /// changes which constructor-built Key a property returns, even though this code stays the
        /// same.
        /// </summary>
        public Key SensorSelect
        {
            get { return keys[1]; }
            set
            {
                if (!value.Equals(SensorSelect))
                {
                    keys[1] = value;
                    RaisePropertyChanged("SensorSelect", true);
                }
            }
        }

        public Key StandByLevelOff
        {
            get { return keys[2]; }
            set
            {
                if (!value.Equals(StandByLevelOff))
                {
                    keys[2] = value;
                    RaisePropertyChanged("StandByLevelOff", true);
                }
            }
        }

        /// <summary>
        /// Slot 3 is one half of the channel 2 pair read by Ch2RockerActive; the other half is
        /// Ch2Up at slot 21.
        /// </summary>
        public Key Ch2Down
        {
            get { return keys[3]; }
            set
            {
                if (!value.Equals(Ch2Down))
                {
                    keys[3] = value;
                    RaisePropertyChanged("Ch2Down", true);
                }
            }
        }

        public Key StandByTimeInfinite
        {
            get { return keys[4]; }
            set
            {
                if (!value.Equals(StandByTimeInfinite))
                {
                    keys[4] = value;
                    RaisePropertyChanged("StandByTimeInfinite", true);
                }
            }
        }

        public Key LightRegulationOff
        {
            get { return keys[5]; }
            set
            {
                if (!value.Equals(LightRegulationOff))
                {
                    keys[5] = value;
                    RaisePropertyChanged("LightRegulationOff", true);
                }
            }
        }

        public Key Test1sec
        {
            get { return keys[6]; }
            set
            {
                if (!value.Equals(Test1sec))
                {
                    keys[6] = value;
                    RaisePropertyChanged("Test1sec", true);
                }
            }
        }

        public Key SwitchOffDelay30sec
        {
            get { return keys[7]; }
            set
            {
                if (!value.Equals(SwitchOffDelay30sec))
                {
                    keys[7] = value;
                    RaisePropertyChanged("SwitchOffDelay30sec", true);
                }
            }
        }

        public Key SwitchOffDelay1min
        {
            get { return keys[8]; }
            set
            {
                if (!value.Equals(SwitchOffDelay1min))
                {
                    keys[8] = value;
                    RaisePropertyChanged("SwitchOffDelay1min", true);
                }
            }
        }

        public Key ManualSetup
        {
            get { return keys[9]; }
            set
            {
                if (!value.Equals(ManualSetup))
                {
                    keys[9] = value;
                    RaisePropertyChanged("ManualSetup", true);
                }
            }
        }

        public Key StandByTime60min
        {
            get { return keys[10]; }
            set
            {
                if (!value.Equals(StandByTime60min))
                {
                    keys[10] = value;
                    RaisePropertyChanged("StandByTime60min", true);
                }
            }
        }

        public Key MotionDetectionOff
        {
            get { return keys[11]; }
            set
            {
                if (!value.Equals(MotionDetectionOff))
                {
                    keys[11] = value;
                    RaisePropertyChanged("MotionDetectionOff", true);
                }
            }
        }

        public Key SwitchOffDelay3min
        {
            get { return keys[12]; }
            set
            {
                if (!value.Equals(SwitchOffDelay3min))
                {
                    keys[12] = value;
                    RaisePropertyChanged("SwitchOffDelay3min", true);
                }
            }
        }

        public Key SwitchOffDelay5min
        {
            get { return keys[13]; }
            set
            {
                if (!value.Equals(SwitchOffDelay5min))
                {
                    keys[13] = value;
                    RaisePropertyChanged("SwitchOffDelay5min", true);
                }
            }
        }

        public Key SwitchOffDelay10min
        {
            get { return keys[14]; }
            set
            {
                if (!value.Equals(SwitchOffDelay10min))
                {
                    keys[14] = value;
                    RaisePropertyChanged("SwitchOffDelay10min", true);
                }
            }
        }

        /// <summary>
        /// Slot 15 is one half of the channel 1 pair read by Ch1RockerActive; the other half is
        /// Ch1Up at slot 33.
        /// </summary>
        public Key Ch1Down
        {
            get { return keys[15]; }
            set
            {
                if (!value.Equals(Ch1Down))
                {
                    keys[15] = value;
                    RaisePropertyChanged("Ch1Down", true);
                }
            }
        }

        public Key StandByTime30min
        {
            get { return keys[16]; }
            set
            {
                if (!value.Equals(StandByTime30min))
                {
                    keys[16] = value;
                    RaisePropertyChanged("StandByTime30min", true);
                }
            }
        }

        public Key LightRegulationSemiAuto
        {
            get { return keys[17]; }
            set
            {
                if (!value.Equals(LightRegulationSemiAuto))
                {
                    keys[17] = value;
                    RaisePropertyChanged("LightRegulationSemiAuto", true);
                }
            }
        }

        public Key SwitchOffDelay15min
        {
            get { return keys[18]; }
            set
            {
                if (!value.Equals(SwitchOffDelay15min))
                {
                    keys[18] = value;
                    RaisePropertyChanged("SwitchOffDelay15min", true);
                }
            }
        }

        public Key SwitchOffDelay30min
        {
            get { return keys[19]; }
            set
            {
                if (!value.Equals(SwitchOffDelay30min))
                {
                    keys[19] = value;
                    RaisePropertyChanged("SwitchOffDelay30min", true);
                }
            }
        }

        public Key SwitchOffDelay60min
        {
            get { return keys[20]; }
            set
            {
                if (!value.Equals(SwitchOffDelay60min))
                {
                    keys[20] = value;
                    RaisePropertyChanged("SwitchOffDelay60min", true);
                }
            }
        }

        public Key Ch2Up
        {
            get { return keys[21]; }
            set
            {
                if (!value.Equals(Ch2Up))
                {
                    keys[21] = value;
                    RaisePropertyChanged("Ch2Up", true);
                }
            }
        }

        public Key StandByTime15min
        {
            get { return keys[22]; }
            set
            {
                if (!value.Equals(StandByTime15min))
                {
                    keys[22] = value;
                    RaisePropertyChanged("StandByTime15min", true);
                }
            }
        }

        public Key MotionDetectionSemiAuto
        {
            get { return keys[23]; }
            set
            {
                if (!value.Equals(MotionDetectionSemiAuto))
                {
                    keys[23] = value;
                    RaisePropertyChanged("MotionDetectionSemiAuto", true);
                }
            }
        }

        /// <summary>
        /// Slots 24 to 26 (Record, Stop, Play) are adjacent. Each of these indices is repeated
        /// separately in the matching Active property.
        /// </summary>
        public Key Record
        {
            get { return keys[24]; }
            set
            {
                if (!value.Equals(Record))
                {
                    keys[24] = value;
                    RaisePropertyChanged("Record", true);
                }
            }
        }

        public Key Stop
        {
            get { return keys[25]; }
            set
            {
                if (!value.Equals(Stop))
                {
                    keys[25] = value;
                    RaisePropertyChanged("Stop", true);
                }
            }
        }

        public Key Play
        {
            get { return keys[26]; }
            set
            {
                if (!value.Equals(Play))
                {
                    keys[26] = value;
                    RaisePropertyChanged("Play", true);
                }
            }
        }

        public Key AutoSetup
        {
            get { return keys[27]; }
            set
            {
                if (!value.Equals(AutoSetup))
                {
                    keys[27] = value;
                    RaisePropertyChanged("AutoSetup", true);
                }
            }
        }

        public Key StandByTime5min
        {
            get { return keys[28]; }
            set
            {
                if (!value.Equals(StandByTime5min))
                {
                    keys[28] = value;
                    RaisePropertyChanged("StandByTime5min", true);
                }
            }
        }

        public Key LightRegulationOn
        {
            get { return keys[29]; }
            set
            {
                if (!value.Equals(LightRegulationOn))
                {
                    keys[29] = value;
                    RaisePropertyChanged("LightRegulationOn", true);
                }
            }
        }

        public Key OpenPlanOffice
        {
            get { return keys[30]; }
            set
            {
                if (!value.Equals(OpenPlanOffice))
                {
                    keys[30] = value;
                    RaisePropertyChanged("OpenPlanOffice", true);
                }
            }
        }

        public Key Corridor
        {
            get { return keys[31]; }
            set
            {
                if (!value.Equals(Corridor))
                {
                    keys[31] = value;
                    RaisePropertyChanged("Corridor", true);
                }
            }
        }

        public Key MeetingClassRoom
        {
            get { return keys[32]; }
            set
            {
                if (!value.Equals(MeetingClassRoom))
                {
                    keys[32] = value;
                    RaisePropertyChanged("MeetingClassRoom", true);
                }
            }
        }

        /// <summary>
        /// Ch1RockerActive sets IsAvailable on the object returned here and on the one from Ch1Down
        /// in the same step.
        /// </summary>
        public Key Ch1Up
        {
            get { return keys[33]; }
            set
            {
                if (!value.Equals(Ch1Up))
                {
                    keys[33] = value;
                    RaisePropertyChanged("Ch1Up", true);
                }
            }
        }

        public Key StandByTime30sec
        {
            get { return keys[34]; }
            set
            {
                if (!value.Equals(StandByTime30sec))
                {
                    keys[34] = value;
                    RaisePropertyChanged("StandByTime30sec", true);
                }
            }
        }

        public Key MotionDetectionOn
        {
            get { return keys[35]; }
            set
            {
                if (!value.Equals(MotionDetectionOn))
                {
                    keys[35] = value;
                    RaisePropertyChanged("MotionDetectionOn", true);
                }
            }
        }

        public Key Left
        {
            get { return keys[36]; }
            set
            {
                if (!value.Equals(Left))
                {
                    keys[36] = value;
                    RaisePropertyChanged("Left", true);
                }
            }
        }

        public Key Up
        {
            get { return keys[37]; }
            set
            {
                if (!value.Equals(Up))
                {
                    keys[37] = value;
                    RaisePropertyChanged("Up", true);
                }
            }
        }

        public Key Right
        {
            get { return keys[38]; }
            set
            {
                if (!value.Equals(Right))
                {
                    keys[38] = value;
                    RaisePropertyChanged("Right", true);
                }
            }
        }

        public Key Offset
        {
            get { return keys[39]; }
            set
            {
                if (!value.Equals(Offset))
                {
                    keys[39] = value;
                    RaisePropertyChanged("Offset", true);
                }
            }
        }

        public Key StandByLevel10
        {
            get { return keys[40]; }
            set
            {
                if (!value.Equals(StandByLevel10))
                {
                    keys[40] = value;
                    RaisePropertyChanged("StandByLevel10", true);
                }
            }
        }

        /// <summary>
        /// Not backed by the array: every read returns a new Key from its parameterless
        /// constructor, and every write is discarded without notification. A value deserialized for
        /// this element therefore never reaches keys[41], which keeps its constructor-built Key and
        /// can be reached only through the indexer.
        /// </summary>
        public Key NU1
        {
            get { return new Key(); }
            set { }
        }

        public Key SingleOffice
        {
            get { return keys[42]; }
            set
            {
                if (!value.Equals(SingleOffice))
                {
                    keys[42] = value;
                    RaisePropertyChanged("SingleOffice", true);
                }
            }
        }

        public Key Prog
        {
            get { return keys[43]; }
            set
            {
                if (!value.Equals(Prog))
                {
                    keys[43] = value;
                    RaisePropertyChanged("Prog", true);
                }
            }
        }

        public Key SanitaryRoom
        {
            get { return keys[44]; }
            set
            {
                if (!value.Equals(SanitaryRoom))
                {
                    keys[44] = value;
                    RaisePropertyChanged("SanitaryRoom", true);
                }
            }
        }

        public Key PC2
        {
            get { return keys[45]; }
            set
            {
                if (!value.Equals(PC2))
                {
                    keys[45] = value;
                    RaisePropertyChanged("PC2", true);
                }
            }
        }

        public Key StandByLevel30
        {
            get { return keys[46]; }
            set
            {
                if (!value.Equals(StandByLevel30))
                {
                    keys[46] = value;
                    RaisePropertyChanged("StandByLevel30", true);
                }
            }
        }

        /// <summary>
        /// Same behaviour as NU1, at the position of slot 47. keys[47] is reachable only through
        /// the indexer.
        /// </summary>
        public Key NU2
        {
            get { return new Key(); }
            set { }
        }

        public Key Staircase
        {
            get { return keys[48]; }
            set
            {
                if (!value.Equals(Staircase))
                {
                    keys[48] = value;
                    RaisePropertyChanged("Staircase", true);
                }
            }
        }

        public Key Down
        {
            get { return keys[49]; }
            set
            {
                if (!value.Equals(Down))
                {
                    keys[49] = value;
                    RaisePropertyChanged("Down", true);
                }
            }
        }

        public Key BurnIn
        {
            get { return keys[50]; }
            set
            {
                if (!value.Equals(BurnIn))
                {
                    keys[50] = value;
                    RaisePropertyChanged("BurnIn", true);
                }
            }
        }

        public Key PC1
        {
            get { return keys[51]; }
            set
            {
                if (!value.Equals(PC1))
                {
                    keys[51] = value;
                    RaisePropertyChanged("PC1", true);
                }
            }
        }

        public Key StandByLevel50
        {
            get { return keys[52]; }
            set
            {
                if (!value.Equals(StandByLevel50))
                {
                    keys[52] = value;
                    RaisePropertyChanged("StandByLevel50", true);
                }
            }
        }

        /// <summary>
        /// Same behaviour as NU1, placed after slot 52. It touches no array slot, so whether a slot
        /// 53 exists depends only on the size of the Keys enum.
        /// </summary>
        public Key NU3
        {
            get { return new Key(); }
            set { }
        }

        #endregion
        #region Properties Active

        /// <summary>
        /// Plain boolean view over the OemMode entity. It is kept out of XML, so the OEM state is
        /// written only through OemMode.
        /// </summary>
        [XmlIgnore]
        public Boolean OemModeActive
        {
            get
            {
                // If this not known take false by default!
                if (!OemMode.IsValid)
                    return false;
                return OemMode.Value;
            }
            // Compares against the getter, which reports false while OemMode is not valid. In that
            // state assigning false does nothing, and assigning true writes Value into the
            // existing entity. The entity is changed in place, so OemModeActive is announced but
            // OemMode is not.
            set
            {
                if (!value.Equals(OemModeActive))
                {
                    OemMode.Value = value;
                    RaisePropertyChanged("OemModeActive", true);
                }
            }
        }

        /// <summary>
        /// Pattern shared by the Active properties: they are kept out of XML, so availability is
        /// stored only inside the Key objects written through the Key properties. Each one reads
        /// and writes the same Key object as its named counterpart.
        /// </summary>
        [XmlIgnore]
        public Boolean OnOffActive
        {
            // Converts the slot's Key to bool through the conversion operator that Key defines.
            // Whatever that conversion returns is what the setter compares against.
            get { return (bool)keys[0]; }
            // Writes IsAvailable on the existing Key object instead of storing a new one. OnOff
            // therefore keeps returning the same reference, and only OnOffActive is announced, not
            // OnOff.
            set
            {
                if (!value.Equals(OnOffActive))
                {
                    keys[0].IsAvailable = value;
                    RaisePropertyChanged("OnOffActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean SensorSelectActive
        {
            get { return (bool)keys[1]; }
            set
            {
                if (!value.Equals(SensorSelectActive))
                {
                    keys[1].IsAvailable = value;
                    RaisePropertyChanged("SensorSelectActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StandByLevelOffActive
        {
            get { return (bool)keys[2]; }
            set
            {
                if (!value.Equals(StandByLevelOffActive))
                {
                    keys[2].IsAvailable = value;
                    RaisePropertyChanged("StandByLevelOffActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean Ch2DownActive
        {
            // Writes only slot 3. Ch2RockerActive reads this key together with slot 21 and reports
            // true only when both are available. No Ch2RockerActive notification is raised from
            // here.
            get { return (bool)keys[3]; }
            set
            {
                if (!value.Equals(Ch2DownActive))
                {
                    keys[3].IsAvailable = value;
                    RaisePropertyChanged("Ch2DownActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StandByTimeInfiniteActive
        {
            get { return (bool)keys[4]; }
            set
            {
                if (!value.Equals(StandByTimeInfiniteActive))
                {
                    keys[4].IsAvailable = value;
                    RaisePropertyChanged("StandByTimeInfiniteActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean LightRegulationOffActive
        {
            get { return (bool)keys[5]; }
            set
            {
                if (!value.Equals(LightRegulationOffActive))
                {
                    keys[5].IsAvailable = value;
                    RaisePropertyChanged("LightRegulationOffActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean Test1secActive
        {
            get { return (bool)keys[6]; }
            set
            {
                if (!value.Equals(Test1secActive))
                {
                    keys[6].IsAvailable = value;
                    RaisePropertyChanged("Test1secActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean SwitchOffDelay30secActive
        {
            get { return (bool)keys[7]; }
            set
            {
                if (!value.Equals(SwitchOffDelay30secActive))
                {
                    keys[7].IsAvailable = value;
                    RaisePropertyChanged("SwitchOffDelay30secActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean SwitchOffDelay1minActive
        {
            get { return (bool)keys[8]; }
            set
            {
                if (!value.Equals(SwitchOffDelay1minActive))
                {
                    keys[8].IsAvailable = value;
                    RaisePropertyChanged("SwitchOffDelay1minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean ManualSetupActive
        {
            get { return (bool)keys[9]; }
            set
            {
                if (!value.Equals(ManualSetupActive))
                {
                    keys[9].IsAvailable = value;
                    RaisePropertyChanged("ManualSetupActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StandByTime60minActive
        {
            get { return (bool)keys[10]; }
            set
            {
                if (!value.Equals(StandByTime60minActive))
                {
                    keys[10].IsAvailable = value;
                    RaisePropertyChanged("StandByTime60minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean MotionDetectionOffActive
        {
            get { return (bool)keys[11]; }
            set
            {
                if (!value.Equals(MotionDetectionOffActive))
                {
                    keys[11].IsAvailable = value;
                    RaisePropertyChanged("MotionDetectionOffActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean SwitchOffDelay3minActive
        {
            get { return (bool)keys[12]; }
            set
            {
                if (!value.Equals(SwitchOffDelay3minActive))
                {
                    keys[12].IsAvailable = value;
                    RaisePropertyChanged("SwitchOffDelay3minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean SwitchOffDelay5minActive
        {
            get { return (bool)keys[13]; }
            set
            {
                if (!value.Equals(SwitchOffDelay5minActive))
                {
                    keys[13].IsAvailable = value;
                    RaisePropertyChanged("SwitchOffDelay5minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean SwitchOffDelay10minActive
        {
            get { return (bool)keys[14]; }
            set
            {
                if (!value.Equals(SwitchOffDelay10minActive))
                {
                    keys[14].IsAvailable = value;
                    RaisePropertyChanged("SwitchOffDelay10minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean Ch1DownActive
        {
            // Writes only slot 15. Setting it alone can leave the channel 1 pair mixed, and in
            // that case Ch1RockerActive reads false.
            get { return (bool)keys[15]; }
            set
            {
                if (!value.Equals(Ch1DownActive))
                {
                    keys[15].IsAvailable = value;
                    RaisePropertyChanged("Ch1DownActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StandByTime30minActive
        {
            get { return (bool)keys[16]; }
            set
            {
                if (!value.Equals(StandByTime30minActive))
                {
                    keys[16].IsAvailable = value;
                    RaisePropertyChanged("StandByTime30minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean LightRegulationSemiAutoActive
        {
            get { return (bool)keys[17]; }
            set
            {
                if (!value.Equals(LightRegulationSemiAutoActive))
                {
                    keys[17].IsAvailable = value;
                    RaisePropertyChanged("LightRegulationSemiAutoActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean SwitchOffDelay15minActive
        {
            get { return (bool)keys[18]; }
            set
            {
                if (!value.Equals(SwitchOffDelay15minActive))
                {
                    keys[18].IsAvailable = value;
                    RaisePropertyChanged("SwitchOffDelay15minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean SwitchOffDelay30minActive
        {
            get { return (bool)keys[19]; }
            set
            {
                if (!value.Equals(SwitchOffDelay30minActive))
                {
                    keys[19].IsAvailable = value;
                    RaisePropertyChanged("SwitchOffDelay30minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean SwitchOffDelay60minActive
        {
            get { return (bool)keys[20]; }
            set
            {
                if (!value.Equals(SwitchOffDelay60minActive))
                {
                    keys[20].IsAvailable = value;
                    RaisePropertyChanged("SwitchOffDelay60minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean Ch2UpActive
        {
            get { return (bool)keys[21]; }
            set
            {
                if (!value.Equals(Ch2UpActive))
                {
                    keys[21].IsAvailable = value;
                    RaisePropertyChanged("Ch2UpActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StandByTime15minActive
        {
            get { return (bool)keys[22]; }
            set
            {
                if (!value.Equals(StandByTime15minActive))
                {
                    keys[22].IsAvailable = value;
                    RaisePropertyChanged("StandByTime15minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean MotionDetectionSemiAutoActive
        {
            get { return (bool)keys[23]; }
            set
            {
                if (!value.Equals(MotionDetectionSemiAutoActive))
                {
                    keys[23].IsAvailable = value;
                    RaisePropertyChanged("MotionDetectionSemiAutoActive", true);
                }
            }
        }

        /// <summary>
        /// Hard-codes slot 24 separately from Record. The two must name the same index for this
        /// flag to act on the Key that Record returns.
        /// </summary>
        [XmlIgnore]
        public Boolean RecordActive
        {
            get { return (bool)keys[24]; }
            set
            {
                if (!value.Equals(RecordActive))
                {
                    keys[24].IsAvailable = value;
                    RaisePropertyChanged("RecordActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StopActive
        {
            get { return (bool)keys[25]; }
            set
            {
                if (!value.Equals(StopActive))
                {
                    keys[25].IsAvailable = value;
                    RaisePropertyChanged("StopActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean PlayActive
        {
            get { return (bool)keys[26]; }
            set
            {
                if (!value.Equals(PlayActive))
                {
                    keys[26].IsAvailable = value;
                    RaisePropertyChanged("PlayActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean AutoSetupActive
        {
            get { return (bool)keys[27]; }
            set
            {
                if (!value.Equals(AutoSetupActive))
                {
                    keys[27].IsAvailable = value;
                    RaisePropertyChanged("AutoSetupActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StandByTime5minActive
        {
            get { return (bool)keys[28]; }
            set
            {
                if (!value.Equals(StandByTime5minActive))
                {
                    keys[28].IsAvailable = value;
                    RaisePropertyChanged("StandByTime5minActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean LightRegulationOnActive
        {
            get { return (bool)keys[29]; }
            set
            {
                if (!value.Equals(LightRegulationOnActive))
                {
                    keys[29].IsAvailable = value;
                    RaisePropertyChanged("LightRegulationOnActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean OpenPlanOfficeActive
        {
            get { return (bool)keys[30]; }
            set
            {
                if (!value.Equals(OpenPlanOfficeActive))
                {
                    keys[30].IsAvailable = value;
                    RaisePropertyChanged("OpenPlanOfficeActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean CorridorActive
        {
            get { return (bool)keys[31]; }
            set
            {
                if (!value.Equals(CorridorActive))
                {
                    keys[31].IsAvailable = value;
                    RaisePropertyChanged("CorridorActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean MeetingClassRoomActive
        {
            get { return (bool)keys[32]; }
            set
            {
                if (!value.Equals(MeetingClassRoomActive))
                {
                    keys[32].IsAvailable = value;
                    RaisePropertyChanged("MeetingClassRoomActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean Ch1UpActive
        {
            // Setting this alone can leave the channel 1 pair mixed, for example Ch1Up available
            // and Ch1Down not. Ch1RockerActive then reads false, and no Ch1RockerActive
            // notification is raised from here.
            get { return (bool)keys[33]; }
            set
            {
                if (!value.Equals(Ch1UpActive))
                {
                    keys[33].IsAvailable = value;
                    RaisePropertyChanged("Ch1UpActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StandByTime30secActive
        {
            get { return (bool)keys[34]; }
            set
            {
                if (!value.Equals(StandByTime30secActive))
                {
                    keys[34].IsAvailable = value;
                    RaisePropertyChanged("StandByTime30secActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean MotionDetectionOnActive
        {
            get { return (bool)keys[35]; }
            set
            {
                if (!value.Equals(MotionDetectionOnActive))
                {
                    keys[35].IsAvailable = value;
                    RaisePropertyChanged("MotionDetectionOnActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean LeftActive
        {
            get { return (bool)keys[36]; }
            set
            {
                if (!value.Equals(LeftActive))
                {
                    keys[36].IsAvailable = value;
                    RaisePropertyChanged("LeftActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean UpActive
        {
            get { return (bool)keys[37]; }
            set
            {
                if (!value.Equals(UpActive))
                {
                    keys[37].IsAvailable = value;
                    RaisePropertyChanged("UpActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean RightActive
        {
            get { return (bool)keys[38]; }
            set
            {
                if (!value.Equals(RightActive))
                {
                    keys[38].IsAvailable = value;
                    RaisePropertyChanged("RightActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean OffsetActive
        {
            get { return (bool)keys[39]; }
            set
            {
                if (!value.Equals(OffsetActive))
                {
                    keys[39].IsAvailable = value;
                    RaisePropertyChanged("OffsetActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StandByLevel10Active
        {
            get { return (bool)keys[40]; }
            set
            {
                if (!value.Equals(StandByLevel10Active))
                {
                    keys[40].IsAvailable = value;
                    RaisePropertyChanged("StandByLevel10Active", true);
                }
            }
        }

        /// <summary>
        /// Jumps from slot 40 to 42 because there is no Active property for the NU1 position. The
        /// same gap appears at 47, and there is none after 52.
        /// </summary>
        [XmlIgnore]
        public Boolean SingleOfficeActive
        {
            get { return (bool)keys[42]; }
            set
            {
                if (!value.Equals(SingleOfficeActive))
                {
                    keys[42].IsAvailable = value;
                    RaisePropertyChanged("SingleOfficeActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean ProgActive
        {
            get { return (bool)keys[43]; }
            set
            {
                if (!value.Equals(ProgActive))
                {
                    keys[43].IsAvailable = value;
                    RaisePropertyChanged("ProgActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean SanitaryRoomActive
        {
            get { return (bool)keys[44]; }
            set
            {
                if (!value.Equals(SanitaryRoomActive))
                {
                    keys[44].IsAvailable = value;
                    RaisePropertyChanged("SanitaryRoomActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean PC2Active
        {
            get { return (bool)keys[45]; }
            set
            {
                if (!value.Equals(PC2Active))
                {
                    keys[45].IsAvailable = value;
                    RaisePropertyChanged("PC2Active", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StandByLevel30Active
        {
            get { return (bool)keys[46]; }
            set
            {
                if (!value.Equals(StandByLevel30Active))
                {
                    keys[46].IsAvailable = value;
                    RaisePropertyChanged("StandByLevel30Active", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StaircaseActive
        {
            get { return (bool)keys[48]; }
            set
            {
                if (!value.Equals(StaircaseActive))
                {
                    keys[48].IsAvailable = value;
                    RaisePropertyChanged("StaircaseActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean DownActive
        {
            get { return (bool)keys[49]; }
            set
            {
                if (!value.Equals(DownActive))
                {
                    keys[49].IsAvailable = value;
                    RaisePropertyChanged("DownActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean BurnInActive
        {
            get { return (bool)keys[50]; }
            set
            {
                if (!value.Equals(BurnInActive))
                {
                    keys[50].IsAvailable = value;
                    RaisePropertyChanged("BurnInActive", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean PC1Active
        {
            get { return (bool)keys[51]; }
            set
            {
                if (!value.Equals(PC1Active))
                {
                    keys[51].IsAvailable = value;
                    RaisePropertyChanged("PC1Active", true);
                }
            }
        }

        [XmlIgnore]
        public Boolean StandByLevel50Active
        {
            get { return (bool)keys[52]; }
            set
            {
                if (!value.Equals(StandByLevel50Active))
                {
                    keys[52].IsAvailable = value;
                    RaisePropertyChanged("StandByLevel50Active", true);
                }
            }
        }

        /// <summary>
        /// Couples the two channel 1 keys (slots 33 and 15) into one switch, kept out of XML
        /// because it holds no state of its own.
        /// </summary>
        [XmlIgnore]
        public Boolean Ch1RockerActive
        {
            // Reads IsAvailable directly rather than through the bool conversion used by the
            // single-key Active getters. It is true only when both keys are available.
            get { return (Ch1Down.IsAvailable && Ch1Up.IsAvailable); }
            set
            {
                // Starting from a mixed pair (one available, one not), the getter gives false.
                // Assigning false then changes nothing and leaves the pair mixed, while assigning
                // true makes both keys available.
                if (value != Ch1RockerActive)
                {
                    // Both Key objects are changed in place before the single notification.
                    // Ch1UpActive, Ch1DownActive, Ch1Up and Ch1Down are not announced.
                    Ch1Up.IsAvailable = value;
                    Ch1Down.IsAvailable = value;
                    RaisePropertyChanged("Ch1RockerActive", true);
                }
            }
        }

        /// <summary>
        /// Same coupling for channel 2, using slots 21 and 3, with the same behaviour on a mixed
        /// pair.
        /// </summary>
        [XmlIgnore]
        public Boolean Ch2RockerActive
        {
            // On two bools the non-short-circuit & gives the same result as &&, but it always
            // reads both IsAvailable properties.
            get { return (Ch2Down.IsAvailable & Ch2Up.IsAvailable); }
            set
            {
                if (value != Ch2RockerActive)
                {
                    Ch2Up.IsAvailable = value;
                    Ch2Down.IsAvailable = value;
                    RaisePropertyChanged("Ch2RockerActive", true);
                }
            }
        }

        #endregion
        /// <summary>
        /// Direct slot access by byte, so any index from 0 to 255 compiles, but one at or beyond
        /// the array length throws IndexOutOfRangeException. Unlike the named properties, neither
        /// accessor compares values or raises a notification. It is the only member that reaches
        /// slots 41 and 47, and any slot from 53 up.
        /// </summary>
        [XmlIgnore]
        public Key this[byte key]
        {
            get { return keys[key]; }
            // Replaces the stored object without a null or equality check. A Key obtained earlier
            // from a named property no longer reflects this slot, and the Active properties act on
            // the new object from then on.
            set { keys[key] = value; }
        }
    }
}
