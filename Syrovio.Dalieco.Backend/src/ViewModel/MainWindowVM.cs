using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Syrovio.Dalieco.Backend.Model;
using Syrovio.Dalieco.Backend.Settings;
using Syrovio.Dalieco.Backend.ViewModel.DialogViewModel;
using Syrovio.MasterRemoteControl;
using Syrovio.Tools;
using Syrovio.Tools.History;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Wpf.Controls.LogViewerGui.ViewModel;

namespace Syrovio.Dalieco.Backend.ViewModel
{
    /// <summary>
    /// Main backend Model-View-ViewModel pattern implementation for MainWindow
    /// </summary>
    public partial class MainWindowVM : BaseViewModel
    {
        #region Private members

        /// <summary>
        /// Maximum number of history entries that will be remembered.
        /// </summary>
        private const uint MaxNumberHistoryEntries = 30;

        #region ProgramData file service struture members

        /// <summary>
        /// Root path string where service data will be stored.
        /// </summary>
        private const string ServiceProjectPath = @"project";
        /// <summary>
        /// Service Path for managing the most recently used file names.
        /// </summary>
        private const string ServiceMRUPath = @"project/mru";
        /// <summary>
        /// Service Path for managing the most recently uploaded file names.
        /// </summary>
        private const string ServiceUploadedPath = @"project/uploaded";
        /// <summary>
        /// Service project root path temporary name
        /// </summary>
        private const string ServiceProjectTempName = "Temporary";
        /// <summary>
        /// Service sub-names for the last uploaded unit configuration and the last remote control
        /// configuration.
        /// </summary>
        private const string ServiceProjectLatestDaliEco = @"DaliEco";
        private const string ServiceProjectLatestMasterRemote = @"MasterRemote";
        private const string ServiceLogPath = @"log";

        private const string AllFiles = "*.*";
        private const string DefaultProjectExtension = ".osrde";
        public const string FileFilter = "SYROVIO DALIeco Project (*.osrde)|*.osrde";
        private const string DataFolder = "Data";
        private const string DocFolder = "Doc";
        private const string SyrovioEulaFileName = "SYROVIO EULA {0}.rtf";
        private const string DaliEcoManualFileName = "Manual {0}.pdf";
        
        private const string DefaultSettingsExtension = ".xml";
        private const string KeyLockXml = "KEYLOCK.xml";
        private const string OemModeKeylockXml = "OEM_MODE_KEYLOCK.xml";
        private const string IndependentXml = "INDEPENDENT.xml";
        private const string CompanyPath = "SYROVIO";
        private const string ApplicationPath = "DALIeco";
        private const string LogPath = "Log";
        private const string SettingsFile = "Settings.osrdes";

        #endregion

        /// <summary>
        /// Maximum number of files handle by
        /// </summary>
        private const int MaxNumberRecentlyUsedFiles = 6;

        /// <summary>
        /// Path of the remote control configuration inside the data model.
        /// </summary>
        private const string mrcParameters = "MrcParameters";

        /// <summary>
        /// Time between two searches for the Master Remote Control.
        /// </summary>
        private static readonly TimeSpan seekingDelay = new TimeSpan(0, 0, 1);

        /// <summary>
        /// EEPROM sections of the key locks, indexed by the key mode (manual, program, record).
        /// </summary>
        private static readonly MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes[] keyLockAddresses = new MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes[]
        {
            MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes.ManualModeKeyData,
            MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes.ProgramModeKeyData,
            MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes.RecordModeKeyData
        };

        

        

        /// <summary>
        /// Dialog backends, one per dialog, each held for the window's lifetime.
        /// </summary>
        private DiscardChangesVM discardChangesVM;
        private OpenFileVM openFileVM;
        private SaveFileVM saveFileVM;
        private SaveFileVM saveFileAsVM;
        private UploadConfigurationVM uploadConfigurationVM;

        private DownloadConfigurationVM downloadConfigurationVM;
        private DownloadedConfigurationVM downloadedConfigurationVM;

        

        private AboutDialogVM aboutVM;

        private RemoteControlKeyLockVM keyLockVM;
        private ResetRemoteControlVM resetVM;

        /// <summary>
        /// The most recently uploaded configurations. They stay null until an upload happens.
        /// </summary>
        private DaliEcoConfigurationV1 latestUploadedDaliEcoModel;
        private MasterRemoteControlConfigurationV1 latestUploadedMrcModel;
        
        /// <summary>
        /// Holds the raw configuration text. It stays null until raw data is assigned.
        /// </summary>
        private string _configRawData = null;

        #endregion

        #region Members

        /// <summary>
        /// Selected function index from the left navigation
        /// </summary>
        int functionSelection;

        /// <summary>
        /// Action manager for undo and reguest features
        /// </summary>
        ActionManager historyManager;
        /// <summary>
        /// Data model
        /// </summary>
        DaliEcoPCSoftwareModel model;
        /// <summary>
        /// file path string without extension at the moment the file was loaded or stored.
        /// </summary>
        string path;
        /// <summary>
        /// Backend for mode selection
        /// </summary>
        ModeSelectionVM modeSelectionVM;
        /// <summary>
        /// Backend for main daliecocanvas
        /// </summary>
        CanvasVM canvasVM;
        /// <summary>
        /// if the remote control is connected, this property holds stream to the key locks
        /// otherwise it has the value null
        /// </summary>
        Stream keyLocks;
        /// <summary>
        /// true: remote control is bound to software
        /// false: remote control is not bound to software
        /// </summary>
        bool masterRemoteConnected;
        /// <summary>
        /// backend for the master remote control
        /// </summary>
        MasterRemoteControl.MasterRemoteControl masterRemoteControl;
        /// <summary>
        /// setttings that are safed to the file system to memorise the last state of the software
        /// </summary>
        ProgramSettingsV1 settings;
        /// <summary>
        /// true: progress bar is in idle mode
        /// false: progress bar fills up from left to right
        /// </summary>
        bool progressIndeterminate;
        /// <summary>
        /// current percentual value of progress bar
        /// </summary>
        double progressPercentage;
        /// <summary>
        /// c# type model of software version 1 as stream ( for serialization )
        /// </summary>
        Dictionary<string, Stream> dataModels;
        /// <summary>
        /// path to the loggin aka Pico-log file
        /// </summary>
        string loggingFilePath;
        /// <summary>
        /// true: the logbook is shown
        /// false: the logbook is hidden
        /// </summary>
        bool showLogBook;
        /// <summary>
        /// Installed cultures
        /// </summary>
        CultureInfoEx[] installedCultures;

        /// <summary>
        /// flag if expert mode is showing
        /// </summary>
        private bool _expertModus;

        /// <summary>
        /// Backend for the raw configuration view shown in expert mode.
        /// </summary>
        private ConfigRawDataVM _configRawDataVM;

        #endregion
        #region Initialization

        /// <summary>
        /// Loads the default data models from the data folder beside the program: one per mode
        /// (keyed by the mode name, file "MODE.xml") and the mode independent settings and key
        /// locks (keyed by their file name). A missing file is logged and left out.
        /// </summary>
        private void Initialize()
        {
            string dataPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DataFolder);
            dataModels = new Dictionary<string, Stream>();
            IEnumerable<KeyValuePair<string, string>> files = Enum.GetNames(typeof(DaliEcoConfigurationV1.Modes))
                .Select(mode => new KeyValuePair<string, string>(mode, mode + DefaultSettingsExtension))
                .Concat(new[] { IndependentXml, KeyLockXml, OemModeKeylockXml }.Select(name => new KeyValuePair<string, string>(name, name)));
            foreach (KeyValuePair<string, string> file in files)
            {
                string fileName = Path.Combine(dataPath, file.Value);
                if (File.Exists(fileName))
                {
                    dataModels.Add(file.Key, new MemoryStream(File.ReadAllBytes(fileName)));
                }
                else
                {
                    LogBook.Add(LogCategory.System, LogType.Error, "Data model missing", fileName);
                }
            }
        }

        #endregion
        #region Commands

        /// <summary>
        /// Saves the configuration to the file it was opened from or last saved to; possible only
        /// when there is such a file.
        /// </summary>
        public RelayCommand SaveConfig
        {
            get
            {
                return new RelayCommand(p => this.SaveConfiguration(this.path), p => !string.IsNullOrEmpty(this.path) && !this.Busy);
            }
        }

        /// <summary>
        /// Opens the project file whose path is the parameter, as the open file dialog gives it.
        /// </summary>
        public RelayCommand OpenConfig
        {
            get
            {
                return new RelayCommand(this.OpenConfiguration, p => !this.Busy);
            }
        }

        /// <summary>
        /// Saves the configuration to the file whose path is the parameter, as the save file dialog
        /// gives it.
        /// </summary>
        public RelayCommand SaveConfigAs
        {
            get
            {
                return new RelayCommand(p => this.SaveConfigurationAs(p as string), p => !this.Busy);
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Configuration members which does not handle by Backend are mapped to model
        /// </summary>
        Stream HConfiguration
        {
            get
            {
                // The returned stream is positioned at its end after Serialize. Readers must seek
                // to 0, as the setters here do. Each get creates a new MemoryStream, which the
                // caller owns.
                MemoryStream result = new MemoryStream();
                // The serializer is given the runtime type of the model, so a derived model type is
                // serialized with its own members.
                XmlSerializer serializer = new XmlSerializer(model.GetType());
                serializer.Serialize(result, model);
                return result;
            }

            set
            {
                // The stream is read twice: first into an XmlDocument for the debug log, then
                // rewound to deserialize. Without the second Seek the deserializer would start at
                // the end of the stream.
                value.Seek(0, SeekOrigin.Begin);
                XmlDocument doc = new XmlDocument();
                // A malformed stream throws here, before the try block, so the exception goes to
                // the caller instead of being logged.
                doc.Load(value);

                LogBook.Add(LogCategory.System, LogType.Debug, "Set configuration", doc.OuterXml);

                value.Seek(0, SeekOrigin.Begin);
                try
                {
                    // The type is fixed as DaliEcoPCSoftwareModel. If deserialization fails or the
                    // cast returns null, a failure leaves the old model in place, while a null
                    // result replaces it with null.
                    XmlSerializer serializer = new XmlSerializer(typeof( DaliEcoPCSoftwareModel ));
                    this.model = serializer.Deserialize(value) as DaliEcoPCSoftwareModel;
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogCategory.Backend, LogType.Debug, "Set configuration failed", ex.Message);
                }
            }
        }

        /// <summary>
        /// Model member which does not handle by Backend are mapped to drivers
        /// </summary>
        Stream HModel
        {
            get
            {
                MemoryStream result = new MemoryStream();
                // Only the mode-dependent part of the model is serialized. Mode-independent
                // settings are not included in this stream.
                XmlSerializer serializer = new XmlSerializer(model.DeParameters.ModeDependent.GetType());
                serializer.Serialize(result, model.DeParameters.ModeDependent);
                return result;
            }

            set
            {
                // The stream is rewound for the log read and again for deserialization, as in
                // HConfiguration. A load error here also escapes the try block.
                value.Seek(0, SeekOrigin.Begin);
                XmlDocument doc = new XmlDocument();
                doc.Load(value);

                LogBook.Add(LogCategory.System, LogType.Debug, "Set model", doc.OuterXml);

                value.Seek(0, SeekOrigin.Begin);
                try
                {
                    // The serializer is built from the current ModeDependent runtime type. A null
                    // result from the "as" cast is still assigned.
                    XmlSerializer serializer = new XmlSerializer(model.DeParameters.ModeDependent.GetType());
                    model.DeParameters.ModeDependent = serializer.Deserialize(value) as DaliecoModeDependentV1;
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogCategory.Backend, LogType.Debug, "Set model failed", ex.Message);
                }
            }
        }

        /// <summary>
        /// Getter and setter for handling the operating mode
        /// </summary>
        private DaliEcoConfigurationV1.Modes HMode
        {
            get
            {
                // Stored mode bytes that are not members of Modes fall back to
                // DaliEcoPCSoftwareModel.DefaultMode. Enum.Parse throws if that string is not a
                // name in Modes.
                var mode = model.DeParameters.ModeDependent.Mode.Value;
                if (Enum.IsDefined(typeof(DaliEcoConfigurationV1.Modes), mode))
                {
                    return (DaliEcoConfigurationV1.Modes)Enum.ToObject(typeof(DaliEcoConfigurationV1.Modes), mode);
                }
                else
                {
                    return (DaliEcoConfigurationV1.Modes)Enum.Parse(typeof(DaliEcoConfigurationV1.Modes), DaliEcoPCSoftwareModel.DefaultMode);
                }
            }
            set
            {
                // The value is compared with the normalized getter, so an undefined stored byte
                // differs from the default mode and gets overwritten.
                if (!value.Equals(this.HMode))
                {
                    LogBook.Add(LogCategory.System, LogType.Debug, "Set mode", value.ToString());

                    try
                    {
                        // Convert.ToByte throws OverflowException for enum values outside 0..255.
                        // The exception is caught and logged, and the model stays unchanged.
                        model.DeParameters.ModeDependent.Mode.Value = Convert.ToByte(value);
                        model.DeParameters.Changed = true;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set mode failed", ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Motion detection member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private int HMotionDetection
        {
            set
            {
                // The setter returns early when the value is unchanged, so no log entry is written
                // and Changed stays as it is.
                if (!this.HMotionDetection.Equals(value))
                {
                    try
                    {
                        // Enum.GetName returns null for an undefined value, so the log text can be
                        // empty while the byte is still stored. Values above 255 fail in
                        // Convert.ToByte and only get logged.
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set motion detection mode", Enum.GetName(typeof(DaliecoModeDependentV1.AutomationModes), value));
                        this.model.DeParameters.ModeDependent.MotionDetection.Value = Convert.ToByte(value);
                        model.DeParameters.Changed = true;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set motion detection mode failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.MotionDetection.Value; }
        }

        /// <summary>
        /// Power on behaviour of Channel 1. Checks if different before setting a new one.
        /// </summary>
        private int HPbcStateCh1
        {
            set
            {
                if (!this.HPbcStateCh1.Equals(value))
                {
                    try
                    {
                        // The value is logged by its ChannelModes name, and any int that fits in a
                        // byte is stored even if it is not a defined mode.
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set channel 1 mode", Enum.GetName(typeof(DaliecoModeDependentV1.ChannelModes), value));
                        this.model.DeParameters.ModeDependent.PbcStateCh1.Value = Convert.ToByte(value);
                        model.DeParameters.Changed = true;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set channel 1 mode failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.PbcStateCh1.Value; }
        }

        /// <summary>
        /// Power on behaviour of Channel 2. Checks if different before setting a new one.
        /// </summary>
        private int HPbcStateCh2
        {
            set
            {
                if (!this.HPbcStateCh2.Equals(value))
                {
                    try
                    {
                        // Same rules as channel 1: stored as a byte, with the log name taken from
                        // ChannelModes.
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set channel 2 mode", Enum.GetName(typeof(DaliecoModeDependentV1.ChannelModes), value));
                        this.model.DeParameters.ModeDependent.PbcStateCh2.Value = Convert.ToByte(value);
                        model.DeParameters.Changed = true;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set channel 2 mode failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.PbcStateCh2.Value; }
        }

        /// <summary>
        /// Switch off at sufficent day light. Checks if different before setting a new one.
        /// </summary>
        private bool HSwitchOffAtSufficentDaylight
        {
            set
            {
                if (!value.Equals(this.HSwitchOffAtSufficentDaylight))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, string.Format("Set Switch Off at Sufficent DayLight {0}", value ? "active" : "inactive"));
                        // This setter does not set Changed, unlike the byte-valued setters.
                        this.model.DeParameters.ModeDependent.SwitchOffAtSufficentDaylight = value;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add( LogCategory.Backend, LogType.Debug, "Set Switch Off at Sufficent DayLight key failed", ex.Message );
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.SwitchOffAtSufficentDaylight; }
        }

        /// <summary>
        /// Light regulation on channel 2. Checks if different before setting a new one.
        /// </summary>
        private bool HLightRegulationCh2
        {
            set
            {
                if (!value.Equals(this.HLightRegulationCh2))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, string.Format("Set Light Regulation on Ch2 {0}", value ? "active" : "inactive"));
                        // As with the daylight flag, Changed is not set here.
                        this.model.DeParameters.ModeDependent.LightRegulationCh2 = value;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set Light Regulation on Ch2 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.LightRegulationCh2; }
        }

        /// <summary>
        /// Smoothness dimming behavior. Checks if different before setting a new one.
        /// </summary>
        private int HSmoothDimmingBehavior
        {
            set
            {
                if (!this.HSmoothDimmingBehavior.Equals(value))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set dimming smoothness", Enum.GetName(typeof(DaliecoModeIndependentV1.SmoothDimmingModes), value));
                        // The value is written to the mode-independent part of the model, so it is
                        // not carried by HModel.
                        this.model.DeParameters.ModeIndependent.SmoothDimming.Value = Convert.ToByte(value);
                        model.DeParameters.Changed = true;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set dimming smoothness failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeIndependent.SmoothDimming.Value; }
        }

        /// <summary>
        /// Light regulation behavior member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private int HLightRegulation
        {
            set
            {
                if (!this.HLightRegulation.Equals(value))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set light regulation mode", Enum.GetName(typeof(DaliecoModeDependentV1.AutomationModes), value));
                        // The log name comes from AutomationModes, the same enum used for motion
                        // detection.
                        this.model.DeParameters.ModeDependent.LightRegulation.Value = Convert.ToByte(value);
                        model.DeParameters.Changed = true;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set light regulation mode failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.LightRegulation.Value; }
        }

        /// <summary>
        /// Helper member for handling dependent settings of channel coupling model
        /// </summary>
        private ChannelCouplingData HIsChannelCouplingActive
        {
            get
            {
                // Each get builds a new ChannelCouplingData from the live model entities, which
                // shows the coupling flag and the channel 2 levels as one unit.
                return new ChannelCouplingData(
                    this.model.DeParameters.ModeDependent.ChannelCoupling.Value,
                    this.model.DeParameters.ModeDependent.OnLevelCh2,
                    this.model.DeParameters.ModeDependent.StandBy1LevelCh2,
                    this.model.DeParameters.ModeDependent.StandBy2LevelCh2,
                    this.model.DeParameters.ModeDependent.MaxLevelCh2,
                    this.model.DeParameters.ModeDependent.MinLevelCh2);
            }
            set
            {
                // The comparison covers the coupling flag and all five channel 2 levels together.
                // Setting the same snapshot again writes nothing and does not set Changed.
                if (!value.Equals(this.HIsChannelCouplingActive))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set channel coupling", value.ChannelCoupling.ToString());
                        this.model.DeParameters.ModeDependent.ChannelCoupling.Value = value.ChannelCoupling;
                        // For each channel 2 level, Max is written before Min and Min before
                        // Value, always in that order. If Entity checks Value against the current
                        // range, this order makes the new limits apply first. Changed is set only
                        // if every assignment succeeds.
                        this.model.DeParameters.ModeDependent.OnLevelCh2.Max = value.OnLevel.Max;
                        this.model.DeParameters.ModeDependent.OnLevelCh2.Min = value.OnLevel.Min;
                        this.model.DeParameters.ModeDependent.OnLevelCh2.Value = value.OnLevel.Value;

                        this.model.DeParameters.ModeDependent.StandBy1LevelCh2.Max = value.StandBy1Level.Max;
                        this.model.DeParameters.ModeDependent.StandBy1LevelCh2.Min = value.StandBy1Level.Min;
                        this.model.DeParameters.ModeDependent.StandBy1LevelCh2.Value = value.StandBy1Level.Value;
                        
                        this.model.DeParameters.ModeDependent.StandBy2LevelCh2.Max = value.StandBy2Level.Max;
                        this.model.DeParameters.ModeDependent.StandBy2LevelCh2.Min = value.StandBy2Level.Min;
                        this.model.DeParameters.ModeDependent.StandBy2LevelCh2.Value = value.StandBy2Level.Value;
                        
                        this.model.DeParameters.ModeDependent.MaxLevelCh2.Max = value.MaxLevel.Max;
                        this.model.DeParameters.ModeDependent.MaxLevelCh2.Min = value.MaxLevel.Min;
                        this.model.DeParameters.ModeDependent.MaxLevelCh2.Value = value.MaxLevel.Value;
                        
                        this.model.DeParameters.ModeDependent.MinLevelCh2.Max = value.MinLevel.Max;
                        this.model.DeParameters.ModeDependent.MinLevelCh2.Min = value.MinLevel.Min;
                        this.model.DeParameters.ModeDependent.MinLevelCh2.Value = value.MinLevel.Value;

                        model.DeParameters.Changed = true;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set channel coupling failed", ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// On time member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private Entity<byte> HOnTime
        {
            set
            {
                // The Entity is compared with the getter, so an identical entity is not written
                // again. The entity itself is stored, not a copy of its value.
                if (!value.Equals(this.HOnTime))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set switch off delay", value.Value.ToString());
                        // Despite the property name, this writes SwitchOffDelay, and the log text
                        // says the same.
                        this.model.DeParameters.ModeDependent.SwitchOffDelay = value;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set switch off delay failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.SwitchOffDelay; }
        }

        /// <summary>
        /// On level member of the model. Checks if value changed before setting a new one.
        /// If channel coupling is not active this values needs to be set on both channels.
        /// </summary>
        private Entity<byte> HOnLevelCh1
        {
            set
            {
                // An entity equal to the current one stops the chain, which also keeps channel 2
                // from being rewritten.
                if (!value.Equals(this.HOnLevelCh1))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set ON level channel 1", value.Value.ToString());
                        this.model.DeParameters.ModeDependent.OnLevelCh1 = value;
                        // Without coupling, channel 2 takes the same entity as channel 1. The
                        // assignment goes through the HOnLevelCh2 setter, so it is logged and
                        // skipped if the values are already equal.
                        if (!this.ChannelCoupling)
                        {
                            this.HOnLevelCh2 = this.HOnLevelCh1;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set ON level channel 1 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.OnLevelCh1; }
        }

        /// <summary>
        /// Standby Time 1 member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private Entity<byte> HStandBy1Time
        {
            set
            {
                // The early return also suppresses the power-on and stand-by 2 follow-up rules
                // below.
                if (!value.Equals(this.HStandBy1Time))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set Stand-by time 1", value.Value.ToString());
                        this.model.DeParameters.ModeDependent.StandBy1Time = value;
                        // Stand-by time 1 at its Max acts as a trigger: the power-on behaviour may
                        // be moved to id 3 and stand-by level 2 is cleared to its Ignore value.
                        // Any other time value only stores the entity.
                        if (value.Value == this.HStandBy1Time.Max)
                        {
                            if (this.HPowerOnBehavior.Equals(1))
                            {
                                // The switch happens only if PowerOnBehaviourModes holds exactly
                                // one entry with id 3. If that entry is missing or appears twice,
                                // the behaviour stays unchanged and nothing is logged.
                                IEnumerable<ComboBoxEntity> result = from item in this.PowerOnBehaviourModes where item.Id.Equals(3) == true select item;
                                if (result.Count() == 1)
                                {
                                    this.HPowerOnBehavior = result.ElementAt(0).Id;
                                }
                            }

                            // Reached only when stand-by time 1 is at its maximum. Stand-by level
                            // 2 of channel 1 is then set to its own Ignore value, which is read
                            // with .Value, so it must hold a value here. The entity is changed in
                            // place rather than through the HStandBy2LevelCh1 setter, so no log
                            // entry is written and channel 2 is not updated.
                            this.HStandBy2LevelCh1.Value = this.HStandBy2LevelCh1.Ignore.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set Stand-by time 1 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.StandBy1Time; }
        }

        /// <summary>
        /// Standby Level 1 of Channel 1 member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private Entity<byte> HStandBy1LevelCh1
        {
            set
            {
                if (!value.Equals(this.HStandBy1LevelCh1))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set Stand-by level 1 channel 1", value.Value.ToString());
                        this.model.DeParameters.ModeDependent.StandBy1LevelCh1 = value;
                        // This repeats the stand-by time 1 trigger from HStandBy1Time, so editing
                        // level 1 while the time is at Max gives the same result. Unlike line 617,
                        // the Ignore value is checked with HasValue before it is used.
                        if (this.HStandBy1Time.Value == this.HStandBy1Time.Max)
                        {
                            byte? ignoreValue;
                            // This reads PowerOnBehaviour.Id, while HStandBy1Time reads
                            // HPowerOnBehavior. Both are compared with id 1 and both lead to id 3.
                            if (this.PowerOnBehaviour.Id.Equals(1))
                            {
                                IEnumerable<ComboBoxEntity> result = from item in this.PowerOnBehaviourModes where item.Id.Equals(3) == true select item;
                                if ( result.Count() == 1 )
                                {
                                    LogBook.Add(LogCategory.System, LogType.Debug, "PowerOnBehaviour auto change to " + Properties.Resources.STAND_BY1);
                                    var newPowerOnBehavior = result.ElementAt(0).Id;

                                    this.HPowerOnBehavior = newPowerOnBehavior;
                                }
                            }
                            // Ignore is nullable, so level 2 is only cleared when a value is
                            // defined.
                            ignoreValue =  this.HStandBy2LevelCh1.Ignore;
                            if (ignoreValue.HasValue)
                            {
                                this.HStandBy2LevelCh1.Value = ignoreValue.Value;
                            }
                        }
                        // Without coupling, channel 2 follows channel 1. The call goes through the
                        // HStandBy1LevelCh2 setter, so the IsStandBy1ON handling in that setter
                        // also runs.
                        if (!this.ChannelCoupling)
                        {
                            this.HStandBy1LevelCh2 = this.HStandBy1LevelCh1;
                        }

                        // When stand-by 1 is off, level 2 of both channels is set from level 1 of
                        // channel 1. The order matters: channel 2 is copied from HStandBy2LevelCh1
                        // after that property has just been assigned.
                        if (!this.IsStandBy1ON)
                        {
                            this.HStandBy2LevelCh1 = this.HStandBy1LevelCh1;
                            this.HStandBy2LevelCh2 = this.HStandBy2LevelCh1;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set Stand-by level 1 channel 1 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.StandBy1LevelCh1; }
        }

        /// <summary>
        /// On level member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private Entity<byte> HOnLevelCh2
        {
            set
            {
                // This setter is also the target of the copy from channel 1. Equal values end the
                // copy here.
                if (!value.Equals(this.HOnLevelCh2))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set ON level channel 2", value.Value.ToString());
                        this.model.DeParameters.ModeDependent.OnLevelCh2 = value;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set ON level channel 2 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.OnLevelCh2; }
        }

        /// <summary>
        /// Standby Level 1 of Channel 2 member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private Entity<byte> HStandBy1LevelCh2
        {
            set
            {
                if (!value.Equals(this.HStandBy1LevelCh2))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set Stand-by level 1 channel 2", value.Value.ToString());
                        this.model.DeParameters.ModeDependent.StandBy1LevelCh2 = value;
                        // This is the same stand-by 1 off rule as in HStandBy1LevelCh1. Level 2 is
                        // still taken from channel 1, not from the channel 2 value set just above.
                        if (!this.IsStandBy1ON)
                        {
                            this.HStandBy2LevelCh1 = this.HStandBy1LevelCh1;
                            this.HStandBy2LevelCh2 = this.HStandBy2LevelCh1;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set Stand-by level 1 channel 2 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.StandBy1LevelCh2; }
        }

        /// <summary>
        /// Offset member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private Entity<byte> HOffsetCh2
        {
            set
            {
                if (!value.Equals(this.HOffsetCh2))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set offset channel 2", value.Value.ToString());
                        // The entity is stored as Offset. Only channel 2 uses it, and no coupling
                        // rule is applied.
                        this.model.DeParameters.ModeDependent.Offset = value;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set offset channel 2 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.Offset; }
        }

        /// <summary>
        /// Stand by time 2 member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private Entity<byte> HStandBy2Time
        {
            set
            {
                // Equal entities skip both the store and the power-on rule.
                if (!value.Equals(this.HStandBy2Time))
                {
                    try 
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set Stand-by time 2", value.Value.ToString());
                        this.model.DeParameters.ModeDependent.StandBy2Time = value;

                        // Stand-by time 2 at its Max moves power-on behaviour id 1 or 3 to id 4.
                        // Other ids are left unchanged.
                        if (value.Value == this.HStandBy2Time.Max)
                        {
                            if (this.HPowerOnBehavior.Equals(1) || this.HPowerOnBehavior.Equals(3))
                            {
                                IEnumerable<ComboBoxEntity> result = from item in this.PowerOnBehaviourModes where item.Id.Equals(4) == true select item;
                                if (result.Count() == 1)
                                {
                                    LogBook.Add(LogCategory.System, LogType.Debug, "PowerOnBehaviour auto change to " + Properties.Resources.STAND_BY2);
                                    this.HPowerOnBehavior = result.ElementAt(0).Id;
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set Stand-by time 2 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.StandBy2Time; }
        }

        /// <summary>
        /// Standby Level 2 of Channel 1 member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private Entity<byte> HStandBy2LevelCh1
        {
            set
            {
                // Equal entities skip the channel 2 copy and the power-on rule.
                if (!value.Equals(this.HStandBy2LevelCh1))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set Stand-by level 2 channel 1", value.Value.ToString());
                        this.model.DeParameters.ModeDependent.StandBy2LevelCh1 = value;
                        // Without coupling, channel 2 gets a new entity that keeps its own Min,
                        // Max and Ignore. Values below channel 2's Min are replaced by its Ignore
                        // value. Example: with Min 10, an input of 5 stores Ignore, and an input
                        // of 40 stores 40. This writes straight to the model and skips the
                        // HStandBy2LevelCh2 setter.
                        if (!this.ChannelCoupling)
                        {
                            this.model.DeParameters.ModeDependent.StandBy2LevelCh2 = new Entity<byte>(this.HStandBy2LevelCh2.Min, this.HStandBy2LevelCh2.Max,
                                (value.Value < this.HStandBy2LevelCh2.Min ? this.HStandBy2LevelCh2.Ignore.Value : value.Value), this.HStandBy2LevelCh2.Ignore);
                        }
                        // The same id 1 or 3 to id 4 rule runs when level 2 is edited while
                        // stand-by time 2 is at Max. It only takes effect if exactly one mode with
                        // id 4 exists.
                        if (this.HStandBy2Time.Value == this.HStandBy2Time.Max)
                        {
                            if ( this.PowerOnBehaviour.Id.Equals(1) || this.PowerOnBehaviour.Id.Equals(3) )
                            {
                                IEnumerable<ComboBoxEntity> result = from item in this.PowerOnBehaviourModes where item.Id.Equals(4) == true select item;
                                if (result.Count() == 1)
                                {
                                    this.HPowerOnBehavior = result.ElementAt(0).Id;
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set Stand-by level 2 channel 1 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.StandBy2LevelCh1; }
        }

        /// <summary>
        /// Maximum level member of the model. Checks if value changed before setting a new one.
        /// If channel coupling is not active this values needs to be set on both channels.
        /// </summary>
        private Entity<byte> HMaxLevelCh1
        {
            set
            {
                if (!value.Equals(this.HMaxLevelCh1))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set Max Level channel 1", value.Value.ToString());
                        this.model.DeParameters.ModeDependent.MaxLevelCh1 = value;
                        // Same coupling rule as for the On level: without coupling, the channel 1
                        // maximum is copied to channel 2.
                        if (!this.ChannelCoupling)
                        {
                            this.HMaxLevelCh2 = this.HMaxLevelCh1;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set Max Level channel 1 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.MaxLevelCh1; }
        }

        /// <summary>
        /// Minimum level member of the model. Checks if value changed before setting a new one.
        /// If channel coupling is not active this values needs to be set on both channels.
        /// </summary>
        private Entity<byte> HMinLevelCh1
        {
            set
            {
                if (!value.Equals(this.HMinLevelCh1))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set Min Level channel 1", value.Value.ToString());
                        this.model.DeParameters.ModeDependent.MinLevelCh1 = value;
                        // Same coupling rule: without coupling, the channel 1 minimum is copied to
                        // channel 2.
                        if (!this.ChannelCoupling)
                        {
                            this.HMinLevelCh2 = this.HMinLevelCh1;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set Min Level channel 1 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.MinLevelCh1; }
        }

        /// <summary>
        /// Maximum level member of the model. Checks if value changed before setting a new one.
        /// </summary>
        private Entity<byte> HMaxLevelCh2
        {
            set
            {
                // This setter is also the target of the copy from HMaxLevelCh1 when channels are
                // uncoupled.
                if (!value.Equals(this.HMaxLevelCh2))
                {
                    try
                    {
                        LogBook.Add(LogCategory.System, LogType.Debug, "Set Max Level channel 2", value.Value.ToString());
                        this.model.DeParameters.ModeDependent.MaxLevelCh2 = value;
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.Backend, LogType.Debug, "Set Max Level channel 2 failed", ex.Message);
                    }
                }
            }
            get { return this.model.DeParameters.ModeDependent.MaxLevelCh2; }
        }

        #endregion
    }
}
