using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Syrovio.Dalieco.Backend.Model;
using Syrovio.Dalieco.Backend.Properties;
using Syrovio.Dali;
using Syrovio.MasterRemoteControl;
using Syrovio.Tools;
using Syrovio.Tools.History;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Wpf.Controls.LogViewerGui.DataProvider;
using Syrovio.Wpf.Controls.LogViewerGui.ViewModel;

namespace Syrovio.Dalieco.Backend.ViewModel
{
    public partial class MainWindowVM : BaseViewModel
    {
        // <summary>
        // Vergliecht 2 Xml strings und gibt eine Liste der Abweichungen zurück.
        // </summary>
        // <param name="baseStream">Referenz-XML (im Default-Zustand).</param>
        // <param name="currentStream">Aktuelles XML (Produktdesign).</param>
        // <returns>Ein <see cref="Dictionary{TKey,TValue}"/> von den veränderten Parameter.</returns>
        private Dictionary<string, DALIecoParameter> DALIecoParameterList(Stream baseStream, Stream currentStream)
        {
            var parameters = new Dictionary<string, DALIecoParameter>();
            using (TextReader reader1 = new StreamReader(baseStream))
            using (TextReader reader2 = new StreamReader(currentStream))
            {
                var baseModel = XDocument.Load(reader1);
                var model = XDocument.Load(reader2);
                // A leaf is any element with no child elements; both queries are deferred and
                // re-run every time they are enumerated below.
                var baseModelLeafs = baseModel.Descendants().Where(node => node.Descendants().Count() == 0);
                var modelLeafs = model.Descendants().Where(node => node.Descendants().Count() == 0);
                // Cross join of every base leaf with every model leaf, kept where names match but
                // the "Value" attribute differs. A leaf without a "Value" attribute throws here
                // when the query is enumerated. With n leaves on each side this costs n*n
                // comparisons per enumeration.
                var changedLeafs = baseModelLeafs.SelectMany(
                                    leafBase => modelLeafs,
                                    (leafBase, leaf) =>
                                        new
                                        {
                                            leafBase,
                                            leaf
                                        }
                                    )
                                .Where(b => (b.leaf.Name.Equals(b.leafBase.Name) && (!b.leafBase.Attribute("Value").Value.Equals(b.leaf.Attribute("Value").Value)))).Select(b => b.leaf);

                // The dictionary is keyed by element name, so a name that occurs more than once
                // keeps only its first occurrence, except ConfigByte1 and ConfigByte2, which call
                // Add again for a repeated name and throw.
                modelLeafs.ToList().ForEach(
                    item =>
                    {
                        var name = item.Name.ToString();
                        // The two config bytes are compared bit by bit instead of as whole values,
                        // so each of the low four bits gets its own changed flag.
                        if (name == "ConfigByte1" || name == "ConfigByte2")
                        {
                            // Only the first base leaf with the same name is used as the reference
                            // value; if none exists, or either value does not parse as a byte (0
                            // to 255), the config byte gets no entry at all.
                            var leafsByName = baseModelLeafs.Where(leaf => leaf.Name == item.Name);
                            if (leafsByName.Any())
                            {
                                byte byteBase;
                                byte byteConfig;
                                if (byte.TryParse(leafsByName.ElementAt(0).Attribute("Value").Value, out byteBase))
                                {
                                    if (byte.TryParse(item.Attribute("Value").Value, out byteConfig))
                                    {
                                        // Each flag is true when that bit differs, for example
                                        // base 5 (0101) and config 6 (0110) give bit0 true, bit1
                                        // true, bit2 false, bit3 false. Bits 4 to 7 are never
                                        // compared.
                                        parameters.Add(
                                            name,
                                          new DALIecoMultiParameter(
                                                  !((byteBase & (1 << 0)) == (byteConfig & (1 << 0))),
                                                  !((byteBase & (1 << 1)) == (byteConfig & (1 << 1))),
                                                  !((byteBase & (1 << 2)) == (byteConfig & (1 << 2))),
                                                  !((byteBase & (1 << 3)) == (byteConfig & (1 << 3)))) as DALIecoParameter);
                                        // The entry keeps the model leaf, not the base leaf, so
                                        // later edits go into the current design.
                                        parameters[name].Node = item;
                                    }
                                }
                            }
                        }
                        else if (!parameters.ContainsKey(name))
                        {
                            // Marked changed when any leaf of the same name differs from any base
                            // leaf of that name, so one differing duplicate marks the whole name
                            // changed.
                            parameters.Add(
                                name,
                                new DALIecoParameter(
                                    changedLeafs.Count(element => element.Name == item.Name) > 0));
                            parameters[name].Node = item;
                        }
                    });
            }
            return parameters;
        }
        #region Implementation of MRU ListEntries
        // <summary>
        // Löscht aus der MRU-Liste denjenigen Pfad / Datei (<see cref="path"/>), falls dieser darin vorkommt, und fügt ihn an den Anfang der Liste ein.
        // Die Länge der Liste wird bei der Gelegenheit auf 6 Einträge limitiert.
        // </summary>
        // <param name="path">Der neu zu überwachende Speicherpfad / Datei.</param>
        private void AddToMruList(string path)
        {
            // Matching relies on RecentlyUsedEntity equality, not on reference; only the first
            // match is removed.
            var searchResults = RecentlyUsedFiles.Where(item => item.Equals(new RecentlyUsedEntity(path)));
            if (searchResults.Count() > 0)
            {
                RecentlyUsedFiles.Remove(searchResults.ElementAt(0));
            }

            // Trimming to five before the insert keeps the list at most six entries long, with the
            // newest at index 0.
            while (RecentlyUsedFiles.Count() >= 6)
            {
                RecentlyUsedFiles.Remove(RecentlyUsedFiles.Last());
            }

            RecentlyUsedFiles.Insert(0, new RecentlyUsedEntity(path));

            // Both notifications are raised because the list is changed in place and bindings to
            // the derived validity flag would not otherwise refresh.
            RaisePropertyChanged("RecentlyUsedFiles");
            RaisePropertyChanged("IsRecentlyUsedFilesValid");
        }
        #endregion
        // <summary>
        // Creates the path for the SYROVIO Terms of Use EULA file.
        // </summary>
        // <returns>The filepath for the SYROVIO Terms of Use EULA file.</returns>
        private string EulaPath()
        {
            // The documentation folder is resolved next to the executing assembly, not next to the
            // working directory.
            string basePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DocFolder);
            // The file name is filled with the English name of the UI language, for example German
            // gives "German".
            string lang = new CultureInfo(Resources.Culture.TwoLetterISOLanguageName).EnglishName;
            string eulaFilePath = Path.Combine(basePath, string.Format(SyrovioEulaFileName, lang));
            // Falls back to the English file when no file exists for the current language; the
            // English path is returned even if that file is missing too.
            if (!File.Exists(eulaFilePath))
            {
                lang = new CultureInfo("en").EnglishName;
                eulaFilePath = Path.Combine(basePath, string.Format(SyrovioEulaFileName, lang));
            }

            return eulaFilePath;
        }

        #region fields

        // <summary>
        // CancelSearchMasterRemote
        // </summary>
        private CancellationTokenSource cancelSearchMasterRemote = new CancellationTokenSource();
        private string statusText = string.Empty;

        #endregion

        #region construction

        // <summary>
        // Initializes a new instance of the <see cref="MainWindowVM"/> class.
        // </summary>
        public MainWindowVM()
        {
            // Until a UI dispatcher is assigned, dispatched notifications run synchronously on the
            // calling thread.
            Dispatch = action => { action.Invoke(); };
            loggingFilePath = Syrovio.Tools.OS.Path.GetFolderApplicationUserData(CompanyPath, Path.Combine(ApplicationPath, LogPath), true);
            // The logbook is started before anything else so that failures during construction can
            // be logged.
            LogBook.Start(loggingFilePath);
            try
            {
                // A failure to build the log viewer is logged and construction goes on, leaving
                // LogbookVM null.
                try
                {
                    LogbookVM = new LogViewerVM();
                    LogbookVM.DataProvider = new SampleDataProvider { DataAccess = LogBook.LogDataBase };
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Message, ex);
                }

                LogBook.Add(LogCategory.Application, LogType.Message, "Initialize application");

                // Restore Settings from previous usage
                RestoreSettings();

                try
                {
                    // A failed Initialize is logged and construction goes on, so later steps must
                    // cope with whatever it left unset.
                    Initialize();
                }
                catch (Exception e)
                {
                    LogBook.Add(LogCategory.SyrovioDali, LogType.Message, "Initialization failed", e.Message);
                }

                // Assigning the culture to itself re-applies it.
                Resources.Culture = Resources.Culture;

                // History
                historyManager = new ActionManager(MaxNumberHistoryEntries);

                // daliEco Model
                model = new DaliEcoPCSoftwareModel();

                // Default Config
                NewConfiguration(this);

                // Function Selection Area
                modeSelectionVM = new ModeSelectionVM();
                // The mode selection is synced before its handler is attached so the initial
                // assignment does not trigger ModeSelectionChanged.
                modeSelectionVM.SelectedMode = CurrentMode;
                modeSelectionVM.PropertyChanged += ModeSelectionChanged;

                // Remote Control Keylock
                keyLockVM = new RemoteControlKeyLockVM();
                keyLockVM.Available = true;

                // Canvas
                canvasVM = new CanvasVM();

                masterRemoteControl = new MasterRemoteControl.MasterRemoteControl();
                // Starts searching for the master remote with a 500 ms interval.
                SearchMasterRemote(new TimeSpan(0, 0, 0, 0, 500));

                // Copies every readable property of the keylock view model whose name ends in
                // "Active", except commands, from the model's parameters, matching by name through
                // reflection. A renamed property silently stops being copied or throws.
                foreach (var name in typeof(RemoteControlKeyLockVM).GetProperties()
                                                              .Where(pi => pi.CanRead && ((!pi.PropertyType.Equals(typeof(RelayCommand))) && pi.Name.EndsWith("Active"))).Select(pi => pi.Name).ToArray())
                {
                    keyLockVM.SetValue(name, model.GetValue(name, mrcParameters, null), (object[])null);
                }

                // The handler is attached only after the initial copy so loading values is not
                // taken as a user change.
                keyLockVM.PropertyChanged += KeyLockChanged;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is logged and the constructor returns
                // normally with a partially built object.
                LogBook.Add(LogType.Message, ex);
            }
        }

        #endregion

        // <summary>
        // Gets the title of the application together with the title of the current project if available.
        // </summary>
        public string ApplicationTitle
        {
            get
            {
                if (string.IsNullOrEmpty(path))
                {
                    // Without a path the title has no file name; "* - " marks unsaved changes.
                    return Changed ? "* - " + Resources.ResourceManager.GetString("IDS_ApplicationTitle") : Resources.ResourceManager.GetString("IDS_ApplicationTitle");
                }

                return Changed ? path + "* - " + Resources.ResourceManager.GetString("IDS_ApplicationTitle") : path + " - " + Resources.ResourceManager.GetString("IDS_ApplicationTitle");
            }
        }

        // <summary>
        // Gets or sets the currently selected culture of the software.
        // </summary>
        public CultureInfo Culture
        {
            get
            {
                // Returns a new instance, so reference comparisons between reads are always
                // unequal.
                return new CultureInfo(Resources.Culture.Name);
            }

            private set
            {
                // Changing the culture re-raises every property whose displayed text comes from
                // resources.
                Resources.Culture = value;
                RaisePropertyChanged("Culture");
                RaisePropertyChanged("LightRegulationModes");
                RaisePropertyChanged("MotionDetectionModes");
                RaisePropertyChanged("LightRegulation");
                RaisePropertyChanged("MotionDetection");
                RaisePropertyChanged("SmoothDimmingModes");
                RaisePropertyChanged("SmoothDimmingBehaviour");
                RaisePropertyChanged("PowerOnBehaviourModes");
                RaisePropertyChanged("PowerOnBehaviour");
            }
        }

        // <summary>
        // Gets the array of supported cultures.
        // </summary>
        public CultureInfoEx[] SupportedCultures
        {
            get
            {
                if (installedCultures != null)
                {
                    // Returns a copy, so callers cannot change the installed list; null when no
                    // cultures are installed.
                    return installedCultures.Select(culture => culture).ToArray();
                }

                return null;
            }
        }

        #region main window

        public bool Maximized
        {
            get
            {
                return settings.IsMaximized;
            }

            set
            {
                settings.IsMaximized = value;
                RaisePropertyChanged("Maximized");
            }
        }

        // <summary>
        // Gets or sets the height of the main window.
        // </summary>
        public double Height
        {
            get
            {
                return settings.Height;
            }

            set
            {
                settings.Height = value;
                RaisePropertyChanged("Height");
            }
        }

        // <summary>
        // Gets or sets the width of the main window.
        // </summary>
        public double Width
        {
            get
            {
                return settings.Width;
            }

            set
            {
                settings.Width = value;
                RaisePropertyChanged("Width");
            }
        }

        /// <summary>
        /// Gets or sets the vertical position of the main window in pixels from the top of the screen.
        /// </summary>
        public double Top
        {
            get
            {
                return settings.Top;
            }

            set
            {
                settings.Top = value;
                RaisePropertyChanged("Top");
            }
        }

        // <summary>
        // Gets or sets the horizontal position of the main window in pixels from the left of the screen.
        // </summary>
        public double Left
        {
            get
            {
                return settings.Left;
            }

            set
            {
                settings.Left = value;
                RaisePropertyChanged("Left");
            }
        }

        public string InitialDirectory
        {
            get
            {
                return settings.ProjectDirectory;
            }

            set
            {
                settings.ProjectDirectory = value;
                RaisePropertyChanged("InitialDirectory");
            }
        }

        #endregion

        #region logbook

        // <summary>
        // Gets or sets a value indicating whether the software is busy.
        // </summary>
        public bool Busy
        {
            get
            {
                return model.ModelBusy;
            }

            private set
            {
                model.ModelBusy = value;
                // Notifications from background model work go through Dispatch so bindings update
                // on the UI thread.
                Dispatch(() => { RaisePropertyChanged("Busy"); });
            }
        }

        // <summary>
        // Gets or sets a value indicating whether the <see cref="Syrovio.Dalieco.Backend.View.LogBook"/>
        // dialog should be visible.
        // </summary>
        public bool ShowLogBook
        {
            get
            {
                return showLogBook;
            }

            set
            {
                if (!showLogBook.Equals(value))
                {
                    showLogBook = value;
                    RaisePropertyChanged("ShowLogBook");
                    RaisePropertyChanged("ShowCommunicationLogBook");
                }
            }
        }

        #endregion

        #region Delegates
        // <summary>
        // Gets or sets the <see cref="Action"/> delegate used to dispatch UI actions from model to UI thread.
        // </summary>
        public Action<Action> Dispatch
        {
            private get;
            set;
        }
        #endregion
        #region Status bar

        // <summary>
        // Gets a value indicating whether the DALI master remote control is available.
        // </summary>
        public bool Connected
        {
            get
            {
                return masterRemoteConnected;
            }

            private set
            {
                try
                {
                    // Any exception raised while dispatching the notification is swallowed, so the
                    // stored value still changes.
                    masterRemoteConnected = value;
                    Dispatch(() => { RaisePropertyChanged("Connected"); });
                }
                catch (Exception) { }
            }
        }

        // <summary>
        // Gets or sets the text displayed in the status bar in the lower left corner of the software.
        // </summary>
        public string StatusText
        {
            get
            {
                return statusText;
            }

            private set
            {
                statusText = value;
                Dispatch(() => { RaisePropertyChanged("StatusText"); });
            }
        }

        // <summary>
        // Gets or sets a value indicating whether the progress bar in the status bar shows an indeterminate progress.
        // </summary>
        public bool ProgressIndeterminate
        {
            get
            {
                return progressIndeterminate;
            }

            private set
            {
                progressIndeterminate = value;
                Dispatch(() => { RaisePropertyChanged("ProgressIndeterminate"); });
            }
        }

        // <summary>
        // Gets or sets the value used on the progress bar in the status bar to visualize progress percentage.
        // </summary>
        public double ProgressPercentage
        {
            get
            {
                return progressPercentage;
            }

            set
            {
                progressPercentage = value;
                RaisePropertyChanged("ProgressPercentage");
            }
        }

        #endregion


        #region Function selection
        // <summary>
        // Gets or sets the selected function.
        // </summary>
        public int FunctionSelection
        {
            get
            {
                return functionSelection;
            }

            set
            {
                if (!value.Equals(FunctionSelection))
                {
                    functionSelection = value;
                    // Selection 4 is the keylock page; the keylock view model's Selected flag
                    // follows it.
                    keyLockVM.Selected = FunctionSelection == 4;
                    RaisePropertyChanged("FunctionSelection");
                    RaisePropertyChanged("RemoteControlVisible");
                }
            }
        }

        // <summary>
        // Gets a value indicating whether the save button should be active.
        // </summary>
        public bool SaveVisible
        {
            get
            {
                return SaveConfig.CanExecute(null);
            }
        }

        // <summary>
        // Gets a value indicating whether the save as button should be active.
        // </summary>
        public bool SaveAsVisible
        {
            get
            {
                return !SaveVisible;
            }
        }
        #endregion
        #region Discard changes

        // <summary>
        // Gets or sets a view model for the Discard changes dialog.
        // </summary>
        public DiscardChangesVM DiscardChangesVM
        {
            get
            {
                return discardChangesVM;
            }

            set
            {
                // Assigning null throws here because Equals is called on the new value; the same
                // holds for the other dialog view model setters below.
                if (!value.Equals(discardChangesVM))
                {
                    discardChangesVM = value;
                    RaisePropertyChanged("DiscardChangesVM");
                }
            }
        }

        // <summary>
        // Gets or sets a view model for the raw config data dialog.
        // </summary>
        public ConfigRawDataVM ConfigRawVM
        {
            get
            {
                // Created lazily on first read, so reads never return null.
                if (_configRawDataVM == null)
                {
                    _configRawDataVM = new ConfigRawDataVM();
                }

                return _configRawDataVM;
            }

            set
            {
                if (!value.Equals(_configRawDataVM))
                {
                    _configRawDataVM = value;
                    RaisePropertyChanged("ConfigRawVM");
                }
            }
        }
        #endregion


        #region Open, Save, Exit view models

        // <summary>
        // Gets or sets a view model for the open file dialog.
        // </summary>
        public OpenFileVM OpenFileVM
        {
            get
            {
                return openFileVM;
            }

            set
            {
                if (!value.Equals(openFileVM))
                {
                    openFileVM = value;
                    RaisePropertyChanged("OpenFileVM");
                }
            }
        }

        // <summary>
        // Gets or sets a view model for the save file dialog.
        // </summary>
        public SaveFileVM SaveFileVM
        {
            get
            {
                return saveFileVM;
            }

            set
            {
                if (!value.Equals(saveFileVM))
                {
                    saveFileVM = value;
                    RaisePropertyChanged("SaveFileVM");
                }
            }
        }

        // <summary>
        // Gets or sets a view model for the save as dialog.
        // </summary>
        public SaveFileVM SaveFileAsVM
        {
            get
            {
                return saveFileAsVM;
            }

            set
            {
                if (!value.Equals(saveFileAsVM))
                {
                    saveFileAsVM = value;
                    RaisePropertyChanged("SaveFileAsVM");
                }
            }
        }

        // <summary>
        // Gets or sets a view model for the upload configuration dialog.
        // </summary>
        public UploadConfigurationVM UploadVM
        {
            get
            {
                return uploadConfigurationVM;
            }

            set
            {
                if (!value.Equals(uploadConfigurationVM))
                {
                    uploadConfigurationVM = value;
                    RaisePropertyChanged("UploadVM");
                }
            }
        }

        // <summary>
        // Gets or sets a view model for the download configuration dialog.
        // </summary>
        public DownloadConfigurationVM DownloadVM
        {
            get
            {
                return downloadConfigurationVM;
            }

            set
            {
                if (!value.Equals(downloadConfigurationVM))
                {
                    downloadConfigurationVM = value;
                    RaisePropertyChanged("DownloadVM");
                }
            }
        }

        // <summary>
        // Gets or sets a view model for the downloaded configuration dialog.
        // </summary>
        public DownloadedConfigurationVM DownloadedVM
        {
            get
            {
                return downloadedConfigurationVM;
            }

            set
            {
                if (!value.Equals(downloadedConfigurationVM))
                {
                    downloadedConfigurationVM = value;
                    RaisePropertyChanged("DownloadedVM");
                }
            }
        }

        // <summary>
        // Gets or sets a view model for the about dialog.
        // </summary>
        public AboutDialogVM AboutVM
        {
            get
            {
                if (aboutVM == null)
                {
                    aboutVM = new AboutDialogVM();
                }

                return aboutVM;
            }

            set
            {
                if (!value.Equals(aboutVM))
                {
                    aboutVM = value;
                    RaisePropertyChanged("AboutVM");
                }
            }
        }

        // <summary>
        // Function Selection View Model for Mode Selection Window.
        // </summary>
        public ModeSelectionVM ModeSelectionVM
        {
            get
            {
                return modeSelectionVM;
            }
        }

        // <summary>
        // Remote Control Keylock View Model.
        // </summary>
        public RemoteControlKeyLockVM KeyLockVM
        {
            get
            {
                return keyLockVM;
            }
        }

        // <summary>
        // Canvas View Model.
        // </summary>
        public CanvasVM CanvasVM
        {
            get
            {
                return canvasVM;
            }
        }

        // <summary>
        // Remote Control Reset View Model.
        // </summary>
        public ResetRemoteControlVM ResetRemoteControlVM
        {
            get
            {
                return resetVM;
            }

            set
            {
                if (!value.Equals(resetVM))
                {
                    resetVM = value;
                    RaisePropertyChanged("ResetRemoteControlVM");
                }
            }
        }

        #endregion

        #region Mode Dependent
        // <summary>
        // Current mode instance for easy access.
        // </summary>
        public DaliecoModeDependentV1 CurrentModeDependent
        {
            get
            {
                if (model == null)
                {
                    return null;
                }

                if (model.DeParameters == null)
                {
                    return null;
                }

                return model.DeParameters.ModeDependent;
            }
        }

        // <summary>
        // Channel coupling flag. If set, the channel 2 parameters will be reinitialized with channel 1 values.
        // </summary>
        public bool ChannelCoupling
        {
            get
            {
                // The stored flag is the inverse of the exposed one: true here means coupling is
                // off in the stored data.
                return !HIsChannelCouplingActive.ChannelCoupling;
            }

            set
            {
                // When coupling is switched on, the channel 1 levels are taken as the new channel
                // 2 levels; when switched off, the current channel 2 levels are kept. The change
                // is recorded in history so it can be undone as one step.
                var data = new ChannelCouplingData(
                    !value,
                    !value ? model.DeParameters.ModeDependent.OnLevelCh1 : model.DeParameters.ModeDependent.OnLevelCh2,
                    !value ? model.DeParameters.ModeDependent.StandBy1LevelCh1 : model.DeParameters.ModeDependent.StandBy1LevelCh2,
                    !value ? model.DeParameters.ModeDependent.StandBy2LevelCh1 : model.DeParameters.ModeDependent.StandBy2LevelCh2,
                    !value ? model.DeParameters.ModeDependent.MaxLevelCh1 : model.DeParameters.ModeDependent.MaxLevelCh2,
                    !value ? model.DeParameters.ModeDependent.MinLevelCh1 : model.DeParameters.ModeDependent.MinLevelCh2);
                var action = new SetPropertyAction(this, "HIsChannelCouplingActive", data, true);
                historyManager.RecordAction(action);
                // Every channel 2 value and its range are re-raised because all of them may have
                // changed together.
                RaisePropertyChanged("ChannelCoupling");
                RaisePropertyChanged("OnLevelCh2Minimum");
                RaisePropertyChanged("OnLevelCh2Maximum");
                RaisePropertyChanged("OnLevelCh2");
                RaisePropertyChanged("MaxLevelCh2Minimum");
                RaisePropertyChanged("MaxLevelCh2Maximum");
                RaisePropertyChanged("MaxLevelCh2");
                RaisePropertyChanged("MinLevelCh2Minimum");
                RaisePropertyChanged("MinLevelCh2Maximum");
                RaisePropertyChanged("MinLevelCh2");
                RaisePropertyChanged("StandBy1LevelCh2Minimum");
                RaisePropertyChanged("StandBy1LevelCh2Maximum");
                RaisePropertyChanged("StandBy1LevelCh2");
                RaisePropertyChanged("StandBy2LevelCh2Minimum");
                RaisePropertyChanged("StandBy2LevelCh2Maximum");
                RaisePropertyChanged("StandBy2LevelCh2");
                RaisePropertyChanged("IsStandBy1ON");
                RaisePropertyChanged("IsStandBy2ON");
                RaisePropertyChanged("IsStandBy2Available");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }

        // <summary>
        // Gets or sets the value ON = 1min = 100 (10min) until Relase ON = 60min = 150 (100min).
        // </summary>
        public byte SwitchOffDelay
        {
            get
            {
                // An invalid stored value is shown as the minimum rather than as a raw value.
                return HOnTime.IsValid ? HOnTime.Value : SwitchOffDelayMinimum;
            }

            set
            {
                // The value goes through the undo history rather than into the field directly;
                // range checks are left to Entity and SetPropertyAction.
                var entity = new Entity<byte>(HOnTime.Min, HOnTime.Max, value, null);
                var action = new SetPropertyAction(this, "HOnTime", entity, true);
                historyManager.RecordAction(action);
                RaisePropertyChanged("SwitchOffDelay");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }

        // <summary>
        // Gets the minimal allowed value ON = 1min = 100 (10min).
        // </summary>
        public byte SwitchOffDelayMinimum
        {
            get
            {
                return HOnTime.Min;
            }
        }

        // <summary>
        // Gets the maximum allowed value ON = 60min = 150 (100min).
        // </summary>
        public byte SwitchOffDelayMaximum
        {
            get
            {
                return HOnTime.Max;
            }
        }

        // <summary>
        // Gets or sets the value for the on level of the DALIeco channel 1.
        // </summary>
        public byte OnLevelCh1
        {
            get
            {
                return HOnLevelCh1.IsValid ? HOnLevelCh1.Value : HOnLevelCh1.Min;
            }

            set
            {
                var entity = new Entity<byte>(HOnLevelCh1.Min, HOnLevelCh1.Max, value, null);
                var action = new SetPropertyAction(this, "HOnLevelCh1", entity, true);
                historyManager.RecordAction(action);
                RaisePropertyChanged("OnLevelCh1");
                RaisePropertyChanged("OnLevelCh2");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }

        // <summary>
        // Gets the minimum value for the on level of the DALIeco channel 1.
        // </summary>
        public byte OnLevelCh1Minimum
        {
            get
            {
                return HOnLevelCh1.Min;
            }
        }

        // <summary>
        // Gets the maximum value for the on level of the DALIeco channel 1.
        // </summary>
        public byte OnLevelCh1Maximum
        {
            get
            {
                return HOnLevelCh1.Max;
            }
        }

        // <summary>
        // Gets or sets the value for the on level of the DALIeco channel 2.
        // </summary>
        public byte OnLevelCh2
        {
            get
            {
                return HOnLevelCh2.IsValid ? HOnLevelCh2.Value : HOnLevelCh2.Min;
            }

            set
            {
                var entity = new Entity<byte>(HOnLevelCh2.Min, HOnLevelCh2.Max, value, null);
                var action = new SetPropertyAction(this, "HOnLevelCh2", entity, true);
                historyManager.RecordAction(action);
                RaisePropertyChanged("OnLevelCh2");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }

        // <summary>
        // Gets the minimum value for the on level of the DALIeco channel 2.
        // </summary>
        public byte OnLevelCh2Minimum
        {
            get
            {
                return HOnLevelCh2.Min;
            }
        }

        // <summary>
        // Gets the maximum value for the on level of the DALIeco channel 2.
        // </summary>
        public byte OnLevelCh2Maximum
        {
            get
            {
                return HOnLevelCh2.Max;
            }
        }

        // <summary>
        // Gets or sets the stand-by time (phase 1) for level 0.
        // </summary>
        public byte StandBy1Time
        {
            get
            {
                return HStandBy1Time.IsValid ? HStandBy1Time.Value : HStandBy1Time.Min;
            }

            set
            {
                var entity = new Entity<byte>(HStandBy1Time.Min, HStandBy1Time.Max, value, null);
                var action = new SetPropertyAction(this, "HStandBy1Time", entity, true);
                historyManager.RecordAction(action);
                RaisePropertyChanged("StandBy1Time");
                RaisePropertyChanged("StandBy2LevelCh1");
                RaisePropertyChanged("StandBy2LevelCh2");
                RaisePropertyChanged("PowerOnBehaviour");
                RaisePropertyChanged("IsStandBy1ON");
                RaisePropertyChanged("IsStandBy2ON");
                RaisePropertyChanged("IsStandBy2Available");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }

        // <summary>
        // Gets the minimum stand by time (phase 1) for level 0.
        // </summary>
        public byte StandBy1TimeMinimum
        {
            get
            {
                return HStandBy1Time.Min;
            }
        }

        // <summary>
        // Gets the maximum stand by time (phase 1) for level 0.
        // </summary>
        public byte StandBy1TimeMaximum
        {
            get
            {
                return HStandBy1Time.Max;
            }
        }

        // <summary>
        // Gets a value indicating if the first stand by phase is switched on.
        // </summary>
        public bool IsStandBy1ON
        {
            get
            {
                return IsStandBy1Ch1ON || IsStandBy1Ch2ON;
            }
        }

        // <summary>
        // Gets a value indicating if the first stand by time is switched of.
        // </summary>
        public bool IsStandBy1TimeInfinit
        {
            get
            {
                // The maximum time stands for an endless first stand-by phase.
                return StandBy1Time == StandBy1TimeMaximum;
            }
        }

        // <summary>
        // Gets a value indicating if the first stand by (channel 1) is switched on.
        // </summary>
        public bool IsStandBy1Ch1ON
        {
            get
            {
                // The value one below the real minimum means the phase is off for this channel.
                return HStandBy1LevelCh1.IsValid && !(StandBy1LevelCh1 == StandBy1LevelCh1Minimum);
            }
        }

        // <summary>
        // Gets a value indicating if the first stand by (channel 2) is switched on.
        // </summary>
        public bool IsStandBy1Ch2ON
        {
            get
            {
                // Channel 2 stand-by counts only in manual mode or when light regulation for
                // channel 2 is off.
                return (IsManualMode || !LightRegulationCh2) && (HStandBy1LevelCh2.IsValid && !(StandBy1LevelCh2 == StandBy1LevelCh2Minimum));
            }
        }

        // <summary>
        // Gets or sets the level 1 for the first stand by phase (channel 1) to switch off the lights.
        // </summary>
        public byte StandBy1LevelCh1
        {
            get
            {
                return HStandBy1LevelCh1.IsValid ? HStandBy1LevelCh1.Value : StandBy1LevelCh1Minimum;
            }

            set
            {
                // Equal values are ignored so no empty history entry is recorded; values below the
                // off marker are rejected.
                if (value != StandBy1LevelCh1 && value >= StandBy1LevelCh1Minimum)
                {
                    // The off marker (Min - 1) is stored as the Ignore value, so the device data
                    // never holds the out-of-range number. Throws if Ignore is null.
                    var entity = new Entity<byte>(HStandBy1LevelCh1.Min, HStandBy1LevelCh1.Max, value < HStandBy1LevelCh1.Min ? HStandBy1LevelCh1.Ignore.Value : value, HStandBy1LevelCh1.Ignore);
                    var action = new SetPropertyAction(this, "HStandBy1LevelCh1", entity, true);
                    historyManager.RecordAction(action);
                    RaisePropertyChanged("StandBy1LevelCh1");
                    // Channel 2 is re-raised as well because its stand-by state and the power on
                    // modes depend on both channels.
                    RaisePropertyChanged("StandBy1LevelCh2");
                    RaisePropertyChanged("IsStandBy1ON");
                    RaisePropertyChanged("IsStandBy1Ch1ON");
                    RaisePropertyChanged("IsStandBy1Ch2ON");
                    RaisePropertyChanged("IsStandBy2Available");
                    RaisePropertyChanged("StandBy2LevelCh1");
                    RaisePropertyChanged("StandBy2LevelCh2");
                    RaisePropertyChanged("IsStandBy2ON");
                    RaisePropertyChanged("PowerOnBehaviourModes");
                    RaisePropertyChanged("PowerOnBehaviour");
                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }

        // <summary>
        // Gets the minimum value for the level 1 for the first stand by phase (channel 1) to switch off the lights.
        // </summary>
        public byte StandBy1LevelCh1Minimum
        {
            get
            {
                // One below the device minimum is used as the "off" position of the slider, for
                // example Min 1 gives 0. If Min is 0 this throws an OverflowException.
                return Convert.ToByte(HStandBy1LevelCh1.Min - 1);
            }
        }

        // <summary>
        // Gets the maximum value for the level 1 for the first stand by phase (channel 1) to switch off the lights.
        // </summary>
        public byte StandBy1LevelCh1Maximum
        {
            get
            {
                return HStandBy1LevelCh1.Max;
            }
        }

        // <summary>
        // Gets or sets the level 1 for the first stand by phase (channel 2) to switch off the lights.
        // </summary>
        public byte StandBy1LevelCh2
        {
            get
            {
                return HStandBy1LevelCh2.IsValid ? HStandBy1LevelCh2.Value : StandBy1LevelCh2Minimum;
            }

            set
            {
                if (value != StandBy1LevelCh2 && value >= StandBy1LevelCh2Minimum)
                {
                    // Same off handling as channel 1: values below Min are stored as the Ignore
                    // value.
                    var entity = new Entity<byte>(HStandBy1LevelCh2.Min, HStandBy1LevelCh2.Max, value < HStandBy1LevelCh2.Min ? HStandBy1LevelCh2.Ignore.Value : value, HStandBy1LevelCh2.Ignore);
                    var action = new SetPropertyAction(this, "HStandBy1LevelCh2", entity, true);
                    historyManager.RecordAction(action);
                    RaisePropertyChanged("StandBy1LevelCh2");
                    RaisePropertyChanged("IsStandBy1ON");
                    RaisePropertyChanged("IsStandBy1Ch2ON");
                    RaisePropertyChanged("IsStandBy2Available");
                    RaisePropertyChanged("StandBy2LevelCh1");
                    RaisePropertyChanged("StandBy2LevelCh2");
                    RaisePropertyChanged("IsStandBy2ON");
                    RaisePropertyChanged("PowerOnBehaviourModes");
                    RaisePropertyChanged("PowerOnBehaviour");
                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }

        // <summary>
        // Gets the minimum value for the level 1 for the first stand by phase (channel 2) to switch off the lights.
        // </summary>
        public byte StandBy1LevelCh2Minimum
        {
            get
            {
                // Same off position as channel 1; throws when Min is 0.
                return Convert.ToByte(HStandBy1LevelCh2.Min - 1);
            }
        }

        // <summary>
        // Gets the maximum value for the level 1 for the first stand by phase (channel 2) to switch off the lights.
        // </summary>
        public byte StandBy1LevelCh2Maximum
        {
            get
            {
                return HStandBy1LevelCh2.Max;
            }
        }
        #endregion
    }
}
