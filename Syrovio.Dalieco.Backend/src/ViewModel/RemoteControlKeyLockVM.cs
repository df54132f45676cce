/*
 * Keeps an on/off flag for each key of a remote-control layout in a string-keyed dictionary and
 * exposes each flag as a bool property of the same name. A view toggles keys through Clicked by
 * passing the key name as the command parameter. The command flips that entry and raises change
 * for the property with that name, so every entry name must equal its property name. While OemMode
 * is true, Clicked only flips PC1Active and PC2Active; the property setters ignore OemMode.
 * Visible is derived from Available and Selected, and both setters raise change for it.
 */
namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using Syrovio.Tools.Mvvm;
    /// <summary>
    /// Defines the <see cref="RemoteControlKeyLockVM" />
    /// </summary>
    public class RemoteControlKeyLockVM : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Defines the OemModeKeys
        /// </summary>
        private static readonly string[] OemModeKeys = { "PC1Active", "PC2Active" };

        /// <summary>
        /// Defines the model
        /// </summary>
        private BaseModel model;

        /// <summary>
        /// Defines the available
        /// </summary>
        private bool available;

        /// <summary>
        /// Defines the selected
        /// </summary>
        private bool selected;

        /// <summary>
        /// Defines the keys
        /// </summary>
        private Dictionary<string, bool> keys;
        #endregion


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteControlKeyLockVM"/> class.
        /// </summary>
        public RemoteControlKeyLockVM()
        {
            // Every getter and setter below indexes this dictionary by a fixed name, so each of
            // the 49 names added here must exist before any binding reads a property. A missing
            // name throws KeyNotFoundException, and Add throws ArgumentException if a name is
            // added twice.
            this.keys = new Dictionary<string, bool>();
            // One shared local supplies the initial value, so every key starts active; changing it
            // here changes the starting state of all 49 entries at once.
            bool trueValue = true;
            // Entry names double as property names: Clicked flips keys[name] and raises change for
            // name, so an entry added without a matching property would still toggle but no
            // binding would see it.
            this.keys.Add("OnOffActive", trueValue);
            this.keys.Add("SensorSelectActive", trueValue);
            this.keys.Add("Test1secActive", trueValue);
            this.keys.Add("SwitchOffDelay30secActive", trueValue);
            this.keys.Add("SwitchOffDelay1minActive", trueValue);
            this.keys.Add("SwitchOffDelay3minActive", trueValue);
            this.keys.Add("SwitchOffDelay5minActive", trueValue);
            this.keys.Add("SwitchOffDelay10minActive", trueValue);
            this.keys.Add("SwitchOffDelay15minActive", trueValue);
            this.keys.Add("SwitchOffDelay30minActive", trueValue);
            this.keys.Add("SwitchOffDelay60minActive", trueValue);
            this.keys.Add("RecordActive", trueValue);
            this.keys.Add("StopActive", trueValue);
            this.keys.Add("PlayActive", trueValue);
            this.keys.Add("ProgActive", trueValue);
            this.keys.Add("SingleOfficeActive", trueValue);
            this.keys.Add("OpenPlanOfficeActive", trueValue);
            this.keys.Add("CorridorActive", trueValue);
            this.keys.Add("MeetingClassRoomActive", trueValue);
            this.keys.Add("SanitaryRoomActive", trueValue);
            this.keys.Add("StaircaseActive", trueValue);
            this.keys.Add("BurnInActive", trueValue);
            // PC1Active and PC2Active are also listed in OemModeKeys. A rename must touch this
            // line, that array and the property together, or the OEM filter in Clicked stops
            // matching.
            this.keys.Add("PC1Active", trueValue);
            this.keys.Add("PC2Active", trueValue);
            this.keys.Add("OffsetActive", trueValue);
            this.keys.Add("Ch1RockerActive", trueValue);
            this.keys.Add("AutoSetupActive", trueValue);
            this.keys.Add("Ch2RockerActive", trueValue);
            this.keys.Add("ManualSetupActive", trueValue);
            this.keys.Add("StandByLevelOffActive", trueValue);
            this.keys.Add("StandByLevel10Active", trueValue);
            this.keys.Add("StandByLevel30Active", trueValue);
            this.keys.Add("StandByLevel50Active", trueValue);
            this.keys.Add("StandByTime30secActive", trueValue);
            this.keys.Add("StandByTime5minActive", trueValue);
            this.keys.Add("LightRegulationOnActive", trueValue);
            this.keys.Add("MotionDetectionOnActive", trueValue);
            this.keys.Add("StandByTime15minActive", trueValue);
            this.keys.Add("StandByTime30minActive", trueValue);
            this.keys.Add("LightRegulationSemiAutoActive", trueValue);
            this.keys.Add("MotionDetectionSemiAutoActive", trueValue);
            this.keys.Add("StandByTime60minActive", trueValue);
            this.keys.Add("StandByTimeInfiniteActive", trueValue);
            this.keys.Add("LightRegulationOffActive", trueValue);
            this.keys.Add("MotionDetectionOffActive", trueValue);
            this.keys.Add("UpActive", trueValue);
            this.keys.Add("RightActive", trueValue);
            this.keys.Add("DownActive", trueValue);
            // The order of these Add calls has no effect on behaviour, since every lookup goes by
            // name only.
            this.keys.Add("LeftActive", trueValue);
        }
         #endregion

        #region Properties
        /// <summary>
        /// Gets the Clicked
        /// </summary>
        public RelayCommand Clicked
        {
            // A new command is built on each get. The parameter is cast with as, so it must be a
            // string naming an existing entry; an unknown name throws KeyNotFoundException. The
            // flip writes straight into the dictionary, so the value always changes and a
            // notification always follows. Trace with OemMode true: "UpActive" is not in
            // OemModeKeys, so nothing happens; "PC1Active" turns true to false and raises
            // "PC1Active". With OemMode false, both names toggle.
            get { return new RelayCommand(e => { if (!this.OemMode || OemModeKeys.Contains(e as string)) { this.keys[e as string] = !this.keys[e as string]; this.RaisePropertyChanged(e as string); } }); }
        }

        /// <summary>
        /// Sets the Model
        /// </summary>
        public BaseModel Model
        {
            // Write-only: the value is stored, but there is no getter and no change notification
            // is raised.
            set
            {
                // Equals is called on the incoming value, so assigning null throws
                // NullReferenceException, while assigning an equal model leaves the field
                // untouched.
                if (!value.Equals(this.model))
                {
                    this.model = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether Visible
        /// </summary>
        public bool Visible
        {
            get
            {
                // Both inputs start false, so Visible starts false. Example: Available true and
                // Selected false gives false; once Selected is also set true, it gives true.
                return this.available && this.selected;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Available
        /// </summary>
        public bool Available
        {
            get
            {
                return this.available;
            }

            set
            {
                // Only a real change has any effect. With available false, setting false does
                // nothing; setting true updates the field and asks bindings to re-read Visible.
                if (!value.Equals(this.available))
                {
                    this.available = value;
                    // Visible has no field of its own and is recomputed from available and
                    // selected, so its bindings must be told whenever either input changes.
                    this.RaisePropertyChanged("Visible");
                }
            }
        }

        /// <summary>
        /// Sets a value indicating whether Selected
        /// </summary>
        public bool Selected
        {
            // Write-only counterpart of Available; with no getter, the field is read only through
            // Visible.
            set
            {
                if (!value.Equals(this.selected))
                {
                    this.selected = value;
                    // Without this notification, a view bound to Visible would keep its old value
                    // after a selection change.
                    this.RaisePropertyChanged("Visible");
                }
            }
        }

        /// <summary>
        /// Gets the DesignWidth
        /// </summary>
        public double DesignWidth
        {
            get
            {
                // Fixed value that does not depend on state; with no setter, no change is ever
                // raised for it.
                return 182;
            }
        }

        /// <summary>
        /// Gets the DesignHeight
        /// </summary>
        public double DesignHeight
        {
            get
            {
                // Fixed like DesignWidth; nothing in this class alters it.
                return 905;
            }
        }

        /// <summary>
        /// Gets a value indicating whether OemMode
        /// </summary>
        public bool OemMode
        {
            // The getter is private, so only Clicked reads the flag; outside code can set it but
            // not query it. It defaults to false, which lets Clicked toggle every key until it is
            // set.
            private get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether OnOffActive
        /// </summary>
        public bool OnOffActive
        {
            // Reads the entry seeded to true in the constructor, so this returns true until a
            // setter or Clicked changes it.
            get
            {
                return this.keys["OnOffActive"];
            }

            set
            {
                // Skips both the write and the notification when nothing changes. Example: with
                // the entry true, setting true raises no event; setting false stores false and
                // raises one event.
                if (!value.Equals(this.keys["OnOffActive"]))
                {
                    this.keys["OnOffActive"] = value;
                    // The raised name must equal the property name for bindings to refresh.
                    // Clicked raises the same string after its toggle, so both paths notify the
                    // same way.
                    this.RaisePropertyChanged("OnOffActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SensorSelectActive
        /// </summary>
        public bool SensorSelectActive
        {
            get
            {
                return this.keys["SensorSelectActive"];
            }

            set
            {
                // Unlike Clicked, this setter does not consult OemMode, so code can change the key
                // even while the view may only toggle the PC keys.
                if (!value.Equals(this.keys["SensorSelectActive"]))
                {
                    this.keys["SensorSelectActive"] = value;
                    this.RaisePropertyChanged("SensorSelectActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Test1secActive
        /// </summary>
        public bool Test1secActive
        {
            get
            {
                // The getter, the setter and the constructor all use the literal "Test1secActive".
                // All must match exactly, because the dictionary uses the default string comparer,
                // which is case-sensitive.
                return this.keys["Test1secActive"];
            }

            set
            {
                if (!value.Equals(this.keys["Test1secActive"]))
                {
                    this.keys["Test1secActive"] = value;
                    this.RaisePropertyChanged("Test1secActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SwitchOffDelay30secActive
        /// </summary>
        public bool SwitchOffDelay30secActive
        {
            get
            {
                return this.keys["SwitchOffDelay30secActive"];
            }

            set
            {
                // The eight SwitchOffDelay entries are independent booleans. Setting this one
                // leaves the other seven unchanged, and nothing in this class keeps exactly one
                // delay active.
                if (!value.Equals(this.keys["SwitchOffDelay30secActive"]))
                {
                    this.keys["SwitchOffDelay30secActive"] = value;
                    this.RaisePropertyChanged("SwitchOffDelay30secActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SwitchOffDelay1minActive
        /// </summary>
        public bool SwitchOffDelay1minActive
        {
            get
            {
                return this.keys["SwitchOffDelay1minActive"];
            }

            set
            {
                if (!value.Equals(this.keys["SwitchOffDelay1minActive"]))
                {
                    // The assignment comes before the raise, so a handler that reads the property
                    // during the change event already sees the new value.
                    this.keys["SwitchOffDelay1minActive"] = value;
                    this.RaisePropertyChanged("SwitchOffDelay1minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SwitchOffDelay3minActive
        /// </summary>
        public bool SwitchOffDelay3minActive
        {
            get
            {
                return this.keys["SwitchOffDelay3minActive"];
            }

            set
            {
                // Trace: after construction the entry is true. Clicked with
                // "SwitchOffDelay3minActive" sets it false and raises. A later assignment of false
                // through this setter is then a no-op.
                if (!value.Equals(this.keys["SwitchOffDelay3minActive"]))
                {
                    this.keys["SwitchOffDelay3minActive"] = value;
                    this.RaisePropertyChanged("SwitchOffDelay3minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SwitchOffDelay5minActive
        /// </summary>
        public bool SwitchOffDelay5minActive
        {
            get
            {
                // The getter has no fallback or side effect; its value comes only from the
                // dictionary entry.
                return this.keys["SwitchOffDelay5minActive"];
            }

            set
            {
                if (!value.Equals(this.keys["SwitchOffDelay5minActive"]))
                {
                    this.keys["SwitchOffDelay5minActive"] = value;
                    this.RaisePropertyChanged("SwitchOffDelay5minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SwitchOffDelay10minActive
        /// </summary>
        public bool SwitchOffDelay10minActive
        {
            get
            {
                return this.keys["SwitchOffDelay10minActive"];
            }

            set
            {
                // Because Equals compares bool values, a two-way binding that writes back the
                // value it just read produces no extra notification.
                if (!value.Equals(this.keys["SwitchOffDelay10minActive"]))
                {
                    this.keys["SwitchOffDelay10minActive"] = value;
                    this.RaisePropertyChanged("SwitchOffDelay10minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SwitchOffDelay15minActive
        /// </summary>
        public bool SwitchOffDelay15minActive
        {
            get
            {
                return this.keys["SwitchOffDelay15minActive"];
            }

            set
            {
                if (!value.Equals(this.keys["SwitchOffDelay15minActive"]))
                {
                    // Same guard as the other delay setters: an unchanged value leaves the entry
                    // and the bindings alone.
                    this.keys["SwitchOffDelay15minActive"] = value;
                    this.RaisePropertyChanged("SwitchOffDelay15minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SwitchOffDelay30minActive
        /// </summary>
        public bool SwitchOffDelay30minActive
        {
            get
            {
                return this.keys["SwitchOffDelay30minActive"];
            }

            set
            {
                // Entries are stored, not interpreted. This class never reads one key to decide
                // another, so changing this entry has no effect on the StandBy or any other group.
                if (!value.Equals(this.keys["SwitchOffDelay30minActive"]))
                {
                    this.keys["SwitchOffDelay30minActive"] = value;
                    this.RaisePropertyChanged("SwitchOffDelay30minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SwitchOffDelay60minActive
        /// </summary>
        public bool SwitchOffDelay60minActive
        {
            get
            {
                return this.keys["SwitchOffDelay60minActive"];
            }

            set
            {
                if (!value.Equals(this.keys["SwitchOffDelay60minActive"]))
                {
                    this.keys["SwitchOffDelay60minActive"] = value;
                    // Only this property's name is raised; Visible and every other key are not
                    // refreshed by this change.
                    this.RaisePropertyChanged("SwitchOffDelay60minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether RecordActive
        /// </summary>
        public bool RecordActive
        {
            get
            {
                return this.keys["RecordActive"];
            }

            set
            {
                // The setter behaves the same whether OemMode is true or false, since only Clicked
                // consults OemMode.
                if (!value.Equals(this.keys["RecordActive"]))
                {
                    this.keys["RecordActive"] = value;
                    this.RaisePropertyChanged("RecordActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StopActive
        /// </summary>
        public bool StopActive
        {
            get
            {
                return this.keys["StopActive"];
            }

            set
            {
                // RecordActive, StopActive, PlayActive and ProgActive are separate entries;
                // setting one never writes another.
                if (!value.Equals(this.keys["StopActive"]))
                {
                    this.keys["StopActive"] = value;
                    this.RaisePropertyChanged("StopActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether PlayActive
        /// </summary>
        public bool PlayActive
        {
            get
            {
                return this.keys["PlayActive"];
            }

            set
            {
                // An unchanged value returns early, so repeated sets of the same bool are free of
                // side effects.
                if (!value.Equals(this.keys["PlayActive"]))
                {
                    this.keys["PlayActive"] = value;
                    this.RaisePropertyChanged("PlayActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether ProgActive
        /// </summary>
        public bool ProgActive
        {
            get
            {
                return this.keys["ProgActive"];
            }

            set
            {
                // The write and the notification use the same literal, keeping the stored entry
                // and the refreshed binding in step.
                if (!value.Equals(this.keys["ProgActive"]))
                {
                    this.keys["ProgActive"] = value;
                    this.RaisePropertyChanged("ProgActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SingleOfficeActive
        /// </summary>
        public bool SingleOfficeActive
        {
            get
            {
                return this.keys["SingleOfficeActive"];
            }

            set
            {
                // The room-type entries, from SingleOffice to Staircase, are independent flags;
                // any combination, including all true as seeded, is accepted.
                if (!value.Equals(this.keys["SingleOfficeActive"]))
                {
                    this.keys["SingleOfficeActive"] = value;
                    this.RaisePropertyChanged("SingleOfficeActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether OpenPlanOfficeActive
        /// </summary>
        public bool OpenPlanOfficeActive
        {
            get
            {
                return this.keys["OpenPlanOfficeActive"];
            }

            set
            {
                // Example: with the entry true, assigning false stores false and raises
                // "OpenPlanOfficeActive"; assigning false again does nothing.
                if (!value.Equals(this.keys["OpenPlanOfficeActive"]))
                {
                    this.keys["OpenPlanOfficeActive"] = value;
                    this.RaisePropertyChanged("OpenPlanOfficeActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether CorridorActive
        /// </summary>
        public bool CorridorActive
        {
            get
            {
                return this.keys["CorridorActive"];
            }

            set
            {
                // Change detection compares the new value with the stored entry itself, not with a
                // cached copy.
                if (!value.Equals(this.keys["CorridorActive"]))
                {
                    this.keys["CorridorActive"] = value;
                    this.RaisePropertyChanged("CorridorActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether MeetingClassRoomActive
        /// </summary>
        public bool MeetingClassRoomActive
        {
            get
            {
                return this.keys["MeetingClassRoomActive"];
            }

            set
            {
                // Like every key setter, this accepts the value without checking OemMode or
                // Available.
                if (!value.Equals(this.keys["MeetingClassRoomActive"]))
                {
                    this.keys["MeetingClassRoomActive"] = value;
                    this.RaisePropertyChanged("MeetingClassRoomActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SanitaryRoomActive
        /// </summary>
        public bool SanitaryRoomActive
        {
            get
            {
                return this.keys["SanitaryRoomActive"];
            }

            set
            {
                // The notification is raised only after the dictionary holds the new value.
                if (!value.Equals(this.keys["SanitaryRoomActive"]))
                {
                    this.keys["SanitaryRoomActive"] = value;
                    this.RaisePropertyChanged("SanitaryRoomActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StaircaseActive
        /// </summary>
        public bool StaircaseActive
        {
            get
            {
                return this.keys["StaircaseActive"];
            }

            set
            {
                // The last room-type flag follows the same pattern; it is not linked to the
                // others.
                if (!value.Equals(this.keys["StaircaseActive"]))
                {
                    this.keys["StaircaseActive"] = value;
                    this.RaisePropertyChanged("StaircaseActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether BurnInActive
        /// </summary>
        public bool BurnInActive
        {
            get
            {
                return this.keys["BurnInActive"];
            }

            set
            {
                // No other property depends on this entry, so one notification for its own name is
                // enough.
                if (!value.Equals(this.keys["BurnInActive"]))
                {
                    this.keys["BurnInActive"] = value;
                    this.RaisePropertyChanged("BurnInActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether PC1Active
        /// </summary>
        public bool PC1Active
        {
            get
            {
                return this.keys["PC1Active"];
            }

            set
            {
                // This is one of the two OemModeKeys. While OemMode is true, Clicked can still
                // flip this entry, for example from true to false with a "PC1Active" event, while
                // all other keys stay fixed for the view.
                if (!value.Equals(this.keys["PC1Active"]))
                {
                    this.keys["PC1Active"] = value;
                    this.RaisePropertyChanged("PC1Active");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether PC2Active
        /// </summary>
        public bool PC2Active
        {
            get
            {
                return this.keys["PC2Active"];
            }

            set
            {
                // The second OemModeKeys member; it toggles under OemMode exactly like PC1Active
                // and is set here without any OemMode check.
                if (!value.Equals(this.keys["PC2Active"]))
                {
                    this.keys["PC2Active"] = value;
                    this.RaisePropertyChanged("PC2Active");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether OffsetActive
        /// </summary>
        public bool OffsetActive
        {
            get
            {
                return this.keys["OffsetActive"];
            }

            set
            {
                // Outside the OemModeKeys, so while OemMode is true only this setter, not Clicked,
                // can change the entry.
                if (!value.Equals(this.keys["OffsetActive"]))
                {
                    this.keys["OffsetActive"] = value;
                    this.RaisePropertyChanged("OffsetActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Ch1RockerActive
        /// </summary>
        public bool Ch1RockerActive
        {
            get
            {
                return this.keys["Ch1RockerActive"];
            }

            set
            {
                // Ch1RockerActive and Ch2RockerActive are separate entries; changing one leaves
                // the other as it was.
                if (!value.Equals(this.keys["Ch1RockerActive"]))
                {
                    this.keys["Ch1RockerActive"] = value;
                    this.RaisePropertyChanged("Ch1RockerActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether AutoSetupActive
        /// </summary>
        public bool AutoSetupActive
        {
            get
            {
                return this.keys["AutoSetupActive"];
            }

            set
            {
                // AutoSetupActive and ManualSetupActive are not kept opposite: both start true and
                // each changes only on its own.
                if (!value.Equals(this.keys["AutoSetupActive"]))
                {
                    this.keys["AutoSetupActive"] = value;
                    this.RaisePropertyChanged("AutoSetupActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Ch2RockerActive
        /// </summary>
        public bool Ch2RockerActive
        {
            get
            {
                return this.keys["Ch2RockerActive"];
            }

            set
            {
                // The guard compares bools, so setting the current value raises nothing.
                if (!value.Equals(this.keys["Ch2RockerActive"]))
                {
                    this.keys["Ch2RockerActive"] = value;
                    this.RaisePropertyChanged("Ch2RockerActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether ManualSetupActive
        /// </summary>
        public bool ManualSetupActive
        {
            get
            {
                return this.keys["ManualSetupActive"];
            }

            set
            {
                // Example: with both setup entries true, setting this false leaves AutoSetupActive
                // true.
                if (!value.Equals(this.keys["ManualSetupActive"]))
                {
                    this.keys["ManualSetupActive"] = value;
                    this.RaisePropertyChanged("ManualSetupActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandByLevelOffActive
        /// </summary>
        public bool StandByLevelOffActive
        {
            get
            {
                return this.keys["StandByLevelOffActive"];
            }

            set
            {
                // The four StandByLevel entries (Off, 10, 30, 50) are independent; this class
                // allows any combination.
                if (!value.Equals(this.keys["StandByLevelOffActive"]))
                {
                    this.keys["StandByLevelOffActive"] = value;
                    this.RaisePropertyChanged("StandByLevelOffActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandByLevel10Active
        /// </summary>
        public bool StandByLevel10Active
        {
            get
            {
                return this.keys["StandByLevel10Active"];
            }

            set
            {
                // A changed value writes the entry first and then raises its own name, the same
                // order Clicked uses.
                if (!value.Equals(this.keys["StandByLevel10Active"]))
                {
                    this.keys["StandByLevel10Active"] = value;
                    this.RaisePropertyChanged("StandByLevel10Active");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandByLevel30Active
        /// </summary>
        public bool StandByLevel30Active
        {
            get
            {
                return this.keys["StandByLevel30Active"];
            }

            set
            {
                // Nothing here maps the level name to a number; the entry is just a bool keyed by
                // its name.
                if (!value.Equals(this.keys["StandByLevel30Active"]))
                {
                    this.keys["StandByLevel30Active"] = value;
                    this.RaisePropertyChanged("StandByLevel30Active");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandByLevel50Active
        /// </summary>
        public bool StandByLevel50Active
        {
            get
            {
                return this.keys["StandByLevel50Active"];
            }

            set
            {
                // The last StandByLevel flag; with all four seeded true, clearing this one leaves
                // three true.
                if (!value.Equals(this.keys["StandByLevel50Active"]))
                {
                    this.keys["StandByLevel50Active"] = value;
                    this.RaisePropertyChanged("StandByLevel50Active");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandByTime30secActive
        /// </summary>
        public bool StandByTime30secActive
        {
            get
            {
                return this.keys["StandByTime30secActive"];
            }

            set
            {
                // The six StandByTime entries (30sec, 5min, 15min, 30min, 60min, Infinite) are
                // independent bools with no exclusivity.
                if (!value.Equals(this.keys["StandByTime30secActive"]))
                {
                    this.keys["StandByTime30secActive"] = value;
                    this.RaisePropertyChanged("StandByTime30secActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandByTime5minActive
        /// </summary>
        public bool StandByTime5minActive
        {
            get
            {
                return this.keys["StandByTime5minActive"];
            }

            set
            {
                // An unchanged value skips the notification, as in every key setter.
                if (!value.Equals(this.keys["StandByTime5minActive"]))
                {
                    this.keys["StandByTime5minActive"] = value;
                    this.RaisePropertyChanged("StandByTime5minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether LightRegulationOnActive
        /// </summary>
        public bool LightRegulationOnActive
        {
            get
            {
                return this.keys["LightRegulationOnActive"];
            }

            set
            {
                // The three LightRegulation entries (On, SemiAuto, Off) can all be true at once;
                // this setter changes only the On entry.
                if (!value.Equals(this.keys["LightRegulationOnActive"]))
                {
                    this.keys["LightRegulationOnActive"] = value;
                    this.RaisePropertyChanged("LightRegulationOnActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether MotionDetectionOnActive
        /// </summary>
        public bool MotionDetectionOnActive
        {
            get
            {
                return this.keys["MotionDetectionOnActive"];
            }

            set
            {
                // The MotionDetection On, SemiAuto and Off entries are separate; setting On false
                // does not set Off true.
                if (!value.Equals(this.keys["MotionDetectionOnActive"]))
                {
                    this.keys["MotionDetectionOnActive"] = value;
                    this.RaisePropertyChanged("MotionDetectionOnActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandByTime15minActive
        /// </summary>
        public bool StandByTime15minActive
        {
            get
            {
                return this.keys["StandByTime15minActive"];
            }

            set
            {
                // Same guarded write as the other StandByTime setters, keyed by its own literal.
                if (!value.Equals(this.keys["StandByTime15minActive"]))
                {
                    this.keys["StandByTime15minActive"] = value;
                    this.RaisePropertyChanged("StandByTime15minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandByTime30minActive
        /// </summary>
        public bool StandByTime30minActive
        {
            get
            {
                return this.keys["StandByTime30minActive"];
            }

            set
            {
                // Clearing this entry has no effect on the 60min or Infinite entries.
                if (!value.Equals(this.keys["StandByTime30minActive"]))
                {
                    this.keys["StandByTime30minActive"] = value;
                    this.RaisePropertyChanged("StandByTime30minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether LightRegulationSemiAutoActive
        /// </summary>
        public bool LightRegulationSemiAutoActive
        {
            get
            {
                return this.keys["LightRegulationSemiAutoActive"];
            }

            set
            {
                // Only the SemiAuto light entry changes here; the view must refresh the others
                // through their own notifications.
                if (!value.Equals(this.keys["LightRegulationSemiAutoActive"]))
                {
                    this.keys["LightRegulationSemiAutoActive"] = value;
                    this.RaisePropertyChanged("LightRegulationSemiAutoActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether MotionDetectionSemiAutoActive
        /// </summary>
        public bool MotionDetectionSemiAutoActive
        {
            get
            {
                return this.keys["MotionDetectionSemiAutoActive"];
            }

            set
            {
                // The raised name matches the key, so a binding on this property refreshes after
                // either this setter or Clicked.
                if (!value.Equals(this.keys["MotionDetectionSemiAutoActive"]))
                {
                    this.keys["MotionDetectionSemiAutoActive"] = value;
                    this.RaisePropertyChanged("MotionDetectionSemiAutoActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandByTime60minActive
        /// </summary>
        public bool StandByTime60minActive
        {
            get
            {
                return this.keys["StandByTime60minActive"];
            }

            set
            {
                // Example: with the entry true, Clicked flips it to false; setting true here
                // restores it and raises once.
                if (!value.Equals(this.keys["StandByTime60minActive"]))
                {
                    this.keys["StandByTime60minActive"] = value;
                    this.RaisePropertyChanged("StandByTime60minActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandByTimeInfiniteActive
        /// </summary>
        public bool StandByTimeInfiniteActive
        {
            get
            {
                return this.keys["StandByTimeInfiniteActive"];
            }

            set
            {
                // Like the other StandByTime flags, this stores a bool and gives no meaning to the
                // name.
                if (!value.Equals(this.keys["StandByTimeInfiniteActive"]))
                {
                    this.keys["StandByTimeInfiniteActive"] = value;
                    this.RaisePropertyChanged("StandByTimeInfiniteActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether LightRegulationOffActive
        /// </summary>
        public bool LightRegulationOffActive
        {
            get
            {
                return this.keys["LightRegulationOffActive"];
            }

            set
            {
                // The last LightRegulation flag; all three start true from the constructor.
                if (!value.Equals(this.keys["LightRegulationOffActive"]))
                {
                    this.keys["LightRegulationOffActive"] = value;
                    this.RaisePropertyChanged("LightRegulationOffActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether MotionDetectionOffActive
        /// </summary>
        public bool MotionDetectionOffActive
        {
            get
            {
                return this.keys["MotionDetectionOffActive"];
            }

            set
            {
                // The last MotionDetection flag follows the same guarded pattern.
                if (!value.Equals(this.keys["MotionDetectionOffActive"]))
                {
                    this.keys["MotionDetectionOffActive"] = value;
                    this.RaisePropertyChanged("MotionDetectionOffActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether UpActive
        /// </summary>
        public bool UpActive
        {
            get
            {
                return this.keys["UpActive"];
            }

            set
            {
                // Compares against the UpActive getter rather than the dictionary directly. The
                // getter reads the same entry, so the result equals the direct lookup used by the
                // other setters.
                if (!value.Equals(this.UpActive))
                {
                    this.keys["UpActive"] = value;
                    this.RaisePropertyChanged("UpActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether RightActive
        /// </summary>
        public bool RightActive
        {
            get
            {
                return this.keys["RightActive"];
            }

            set
            {
                // The getter-based comparison costs one extra property call but gives the same
                // result as indexing keys["RightActive"].
                if (!value.Equals(this.RightActive))
                {
                    this.keys["RightActive"] = value;
                    this.RaisePropertyChanged("RightActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether DownActive
        /// </summary>
        public bool DownActive
        {
            get
            {
                return this.keys["DownActive"];
            }

            set
            {
                // The four direction entries are independent; setting DownActive never touches
                // UpActive.
                if (!value.Equals(this.DownActive))
                {
                    this.keys["DownActive"] = value;
                    this.RaisePropertyChanged("DownActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether LeftActive
        /// </summary>
        public bool LeftActive
        {
            get
            {
                return this.keys["LeftActive"];
            }

            set
            {
                if (!value.Equals(this.LeftActive))
                {
                    // The entry is written before the raise, so handlers of the "LeftActive" event
                    // read the new value.
                    this.keys["LeftActive"] = value;
                    this.RaisePropertyChanged("LeftActive");
                }
            }
        }
        #endregion
    }
}
