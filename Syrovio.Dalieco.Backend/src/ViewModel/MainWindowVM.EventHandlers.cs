/*
 * Keeps the main window's view state in sync with the configuration model, finds and connects a
 * master remote controller, and restores the saved window settings. User edits come in through
 * property setters or the mode-selection and key-lock PropertyChanged handlers. They become
 * SetPropertyAction records on historyManager that target H-prefixed properties, so they can be
 * undone; the setters then raise their own notifications plus SaveVisible, SaveAsVisible and
 * ApplicationTitle. A mode switch swaps the data model and calls NotifyPropertiesOnModeChanged,
 * which copies the key-lock flags from the model and re-raises the readable properties by
 * reflection. Controller discovery polls ports on a background task, and the port state callback
 * restarts it when the device is removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using Syrovio.Dali;
using Syrovio.Dalieco.Backend.Model;
using Syrovio.Dalieco.Backend.Properties;
using Syrovio.Dalieco.Backend.Settings;
using Syrovio.Dalieco.Backend.ViewModel.DialogViewModel;
using Syrovio.Dalieco.Protocol;
using Syrovio.MasterRemoteControl;
using Syrovio.Port;
using Syrovio.Tools;
using Syrovio.Tools.History;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Tools.OS;
using Microsoft.Win32;
using SD = System.Drawing;
using Syrovio.Wpf.Controls.LogViewerGui.ViewModel;

namespace Syrovio.Dalieco.Backend.ViewModel
{
    public partial class MainWindowVM : BaseViewModel
    {


        #region Changed
        // Changed
        public bool Changed { get { return model.Changed; } private set { if (model.Changed != value) model.Changed = value; if (modeSelectionVM != null) { if (!CurrentMode.Equals(ModeSelectionVM.SelectedMode)) { modeSelectionVM.PropertyChanged -= ModeSelectionChanged; modeSelectionVM.SelectedMode = CurrentMode; modeSelectionVM.PropertyChanged += ModeSelectionChanged; } } NotifyPropertiesOnModeChanged(); RaisePropertyChanged("Changed"); } }
        /// <summary>
        /// Created lazily on first access through ActionStack, so the field stays null until
        /// something reads that property.
        /// </summary>
        private Stack<Action<object>> actionStack;
        private Stack<Action<object>> ActionStack { get { if (actionStack == null) { actionStack = new Stack<Action<object>>(); } return actionStack; } }
        #endregion

        #region NotifyPropertiesOnModeChanged
        /// <summary>
        /// Pushes the current model into the bound views after a mode or model change, in three
        /// passes. First, each public readable non-command property of RemoteControlKeyLockVM whose
        /// name ends in Active is read from the model with mrcParameters and copied into keyLockVM.
        /// Next, the min/max properties are raised. Last, every public readable non-command
        /// property of this class is raised, so the min/max names are notified twice. Only the
        /// middle pass is guarded: an exception there is logged and the full pass still runs.
        /// </summary>
        private void NotifyPropertiesOnModeChanged()
        {
            // keyLockVM may not exist yet; in that case only the notification passes below run.
            if (keyLockVM != null)
            {
                // update IsActive Flags
                typeof(RemoteControlKeyLockVM).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(pi => pi.CanRead && !pi.PropertyType.Equals(typeof(RelayCommand)) && pi.Name.EndsWith("Active"))
                    .Select(pi => pi.Name)
                    .ToArray()
                    .ToList()
                    .ForEach(prop => keyLockVM.SetValue(prop, model.GetValue(prop, mrcParameters, null), (object[])null));
            }

            #region update min-max
            try
            {
                GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(pi =>
                    {
                        if (pi.CanRead)
                        {
                            var name = pi.Name.ToLower();
                            // Matched on the lower-cased name, so any casing of a Minimum or
                            // Maximum suffix qualifies.
                            var boundary = name.EndsWith("minimum") || name.EndsWith("maximum");
                            return pi.PropertyType != typeof(RelayCommand) && boundary;
                        }
                        return false;
                    })
                    .Select(pi => pi.Name)
                    .ToArray()
                    .ToList()
                    .ForEach(prop =>
                    {
                        RaisePropertyChanged(prop);
                    });
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Error, e);
            }
            #endregion

            // update all
            GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(pi => pi.CanRead && !pi.PropertyType.Equals(typeof(RelayCommand)))
                .Select(pi => pi.Name)
                .ToArray()
                .ToList()
                .ForEach(prop => RaisePropertyChanged(prop));
        }
        #endregion

        #region SearchMasterRemote
        /// <summary>
        /// Starts a background controller search that begins after startTimeSpan. Connected is
        /// cleared first so the polling loop in TaskSearchMasterRemote runs. The same
        /// cancelSearchMasterRemote token goes both to StartNew and into TaskData, so cancelling it
        /// either stops the task before it starts or ends the loop at its next check.
        /// </summary>
        private void SearchMasterRemote(TimeSpan startTimeSpan)
        {
            Connected = false;
            var token = cancelSearchMasterRemote.Token;
            Task.Factory.StartNew(TaskSearchMasterRemote, new TaskData(token, startTimeSpan), token);
        }
        /// <summary>
        /// Polls for controller ports until Connected becomes true, checking for cancellation and
        /// querying the ports on each round. With exactly one port it connects under the lock, and
        /// Connected is true only when Connect answers Ack. A null list or zero ports just waits
        /// seekingDelay and retries. With more than one port it opens a message box and ends this
        /// task; the box's Finish callback starts a fresh search with no start delay.
        /// </summary>
        private void TaskSearchMasterRemote(object state)
        {
            var taskData = state as TaskData;
            // The start delay seen in this class is seekingDelay after a removal, or zero when
            // restarted from the message box.
            Thread.Sleep(taskData.StartTimeSpan);
            while (!Connected)
            {
                // Throws OperationCanceledException, which ends the task as cancelled instead of
                // letting it loop on.
                taskData.Cancellation.ThrowIfCancellationRequested();
                var ports = Syrovio.MasterRemoteControl.MasterRemoteControl.GetConnectedPorts();
                if (ports != null)
                {
                    if (ports.Count == 1)
                    {
                        lock (this)
                        {
                            // OnMasterRemoteChangeState is handed over as the callback, so later
                            // port state changes of this connection come back into this class.
                            Connected = masterRemoteControl.Connect(ports[0], OnMasterRemoteChangeState, loggingFilePath) == IOResult.Ack;
                        }
                    }
                    else
                        if (ports.Count > 1)
                        {
                            // Only one box at a time: while a box is still open, further rounds
                            // with several ports skip this and keep polling.
                            if (MessageBoxVM == null || MessageBoxVM.IsOpen == false)
                            {
                                MessageBoxVM = new MessageBoxVM(Resources.IDS_TooManyControllerTitle)
                                {
                                    Finish = (o) =>
                                    {
                                        Connected = false;
                                        var token = cancelSearchMasterRemote.Token;
                                        Task.Factory.StartNew(TaskSearchMasterRemote, new TaskData(token, TimeSpan.Zero), token);
                                    },
                                    MessageBoxType = MessageBoxType.Info,
                                    MessageText = Resources.IDS_TooManyController,
                                    IsOpen = true,
                                };
                                // Leaving the loop hands the search over to the Finish callback
                                // above. Without this, the task would keep polling alongside the
                                // one that Finish starts.
                                break; // spawned Task finished
                            }
                        }
                }
                // Runs after every round, including a successful connect, before the while
                // condition is checked again.
                Thread.Sleep(seekingDelay);
            }
        }
        #region OnMasterRemoteChangeState
        /// <summary>
        /// Handles controller state callbacks. Removed starts a new search delayed by seekingDelay.
        /// Optional only clears Connected and starts no search itself. Active needs nothing. Any
        /// other value is logged as an error.
        /// </summary>
        private void OnMasterRemoteChangeState(PortState masterRemoteState)
        {
            switch (masterRemoteState)
            {
                case PortState.Removed:
                    // Uses the same lock that TaskSearchMasterRemote holds around Connect, so the
                    // restart cannot run while a connect is in progress.
                    lock (this)
                    {
                        SearchMasterRemote(seekingDelay);
                    }
                    break;
                case PortState.Optional:
                    Connected = false;
                    break;
                case PortState.Active:
                    break;
                default:
                    LogBook.Add(LogCategory.Program, LogType.Error, string.Format("Invalid value of master remote state: {0}", masterRemoteState.ToString()));
                    break;
            }
        }
        #endregion
        #endregion

        #region LogbookVM
        // LogbookVM
        private LogViewerVM logbookVM;
        /// <summary>
        /// The setter assigns and raises a notification only when the new view model differs from
        /// the current one by Equals.
        /// </summary>
        public LogViewerVM LogbookVM { get { return logbookVM; } private set { if (!value.Equals(logbookVM)) { logbookVM = value; RaisePropertyChanged("LogbookVM"); } } }
        #endregion

        #region Eventhandlers
        // Eventhandlers
        private void ModeSelectionChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedMode is acted on, and only when it differs from CurrentMode or there
            // are unsaved changes. The Changed setter writes SelectedMode back with this handler
            // detached, so that write does not come back here. The raw config and opened version
            // are cleared, which makes ConfigIsOpen false. The model for the mode is looked up by
            // the mode's ToString and set through a history action on HModel, so the switch can be
            // undone. A missing key or missing dataModels is only logged.
            switch (e.PropertyName)
            {
                case "SelectedMode":
                    if (!modeSelectionVM.SelectedMode.Equals(CurrentMode) || Changed == true)
                    {
                        _configRawData = String.Empty;
                        _openedConfigVersion = String.Empty;
                        if (dataModels != null)
                        {
                            if (dataModels.ContainsKey(modeSelectionVM.SelectedMode.ToString()))
                            {
                                var hModel = dataModels[modeSelectionVM.SelectedMode.ToString()];
                                var action = new SetPropertyAction(this, "HModel", hModel, false);
                                historyManager.RecordAction(action);
                                // Needed because the two fields above were cleared without going
                                // through their setters, so nothing has notified their bindings
                                // yet.
                                NotifyPropertiesOnModeChanged();
                            }
                            else LogBook.Add(LogCategory.Program, LogType.Error, string.Format("SelectMode {0} failed (invalid value)", modeSelectionVM.SelectedMode.ToString()));
                        }
                        else LogBook.Add(LogCategory.Program, LogType.Error, "SelectMode failed (no data model)");
                    }
                    break;
            }
        }
        /// <summary>
        /// Turns a key-lock toggle into an undoable model change. For a property ending in Active,
        /// the bool in keyLockVM is compared with the model value. Only if they differ is it
        /// recorded on the same name prefixed by H, so XActive targets HXActive. The check stops
        /// values that already match the model, such as those copied in by
        /// NotifyPropertiesOnModeChanged, from being recorded again. Visible is ignored; any other
        /// name is logged.
        /// </summary>
        private void KeyLockChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.EndsWith("Active"))
            {
                // The cast requires every Active property of the key-lock view model to be a bool.
                var val = (bool)keyLockVM.GetValue(e.PropertyName, (object[])null);
                if (!model.GetValue(e.PropertyName, mrcParameters, null).Equals(val))
                {
                    var action = new SetPropertyAction(this, String.Format("H{0}", e.PropertyName), val, false);
                    historyManager.RecordAction(action);
                }
            }
            else
                switch (e.PropertyName)
                {
                    case "Visible":
                        break;
                    default:
                        LogBook.Add(LogCategory.Program, LogType.Error, string.Format("Key lock changed failed (invalid value {0})", e.PropertyName));
                        break;
                }
        }
        /// <summary>
        /// Loads the saved settings and applies them. A missing file yields defaults: the current
        /// UI culture, 1024 x 768 at 0,0, an empty recent list, and the user data folder as the
        /// initial directory. An existing file is deserialized from XML. Outside design mode the UI
        /// culture is then chosen. After that the window bounds are clamped, the recent list is
        /// rebuilt and the bound properties are raised. Any exception is logged and the remaining
        /// steps are skipped.
        /// </summary>
        private void RestoreSettings()
        {
            try
            {
                #region read settings
                // The file sits in the per-user application data folder built from CompanyPath and
                // ApplicationPath, and its directory is created if it does not exist.
                var file = System.IO.Path.Combine(Path.GetFolderApplicationUserData(CompanyPath, ApplicationPath, true), SettingsFile);
                LogBook.Add(LogCategory.None, LogType.Error, string.Format("Try restore settings from {0}", file));
                if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(file)))
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                if (!System.IO.File.Exists(file))
                {
                    settings = new ProgramSettingsV1
                    {
                        CultureInfo = CultureInfo.CurrentUICulture.Name,
                        Width = 1024,
                        Height = 768,
                        Top = 0,
                        Left = 0,
                        MruFilesList = new List<string>(),
                    };
                    InitialDirectory = Path.GetFolderApplicationUserData(CompanyPath, ApplicationPath, true);
                }
                else
                {
                    // The XmlSerializer constructor reuses the cached serializer for
                    // ProgramSettingsV1.
                    var serializer = new XmlSerializer(typeof(ProgramSettingsV1));
                    using (var stream = new System.IO.FileStream(file, System.IO.FileMode.Open))
                    {
                        settings = serializer.Deserialize(stream) as ProgramSettingsV1;
                        // A file without the list deserializes it as null. An empty list is put in
                        // its place so the recent-files step below can enumerate it.
                        if (settings.MruFilesList == null)
                            settings.MruFilesList = new List<string>();
                        // Filled only while still empty, so a directory already set on this
                        // instance is kept.
                        if (String.IsNullOrEmpty(InitialDirectory))
                            InitialDirectory = Path.GetFolderApplicationUserData(CompanyPath, ApplicationPath, true);
                    }
                }
                #endregion
                if (!IsInDesignMode)
                {
                    #region further program settings
                    try
                    {
                        var dirs = System.IO.Directory.GetDirectories(System.IO.Path.GetDirectoryName(Assembly.GetCallingAssembly().Location)).Select(dir => dir.Split(System.IO.Path.DirectorySeparatorChar).Last());
                        var rm = new ResourceManager(typeof(Syrovio.Dalieco.Backend.Properties.Resources));
                        // A culture counts as installed only when the resource manager finds a
                        // resource set for it without falling back to parent cultures. The
                        // invariant culture, with its empty name, is skipped, and cultures that
                        // throw CultureNotFoundException are treated as absent.
                        installedCultures = CultureInfo.GetCultures(CultureTypes.AllCultures)
                            .Where(culture => ((Func<bool>)(() =>
                            {
                                try
                                {
                                    ResourceSet resources = null;
                                    if (!String.IsNullOrEmpty(culture.Name))
                                        resources = rm.GetResourceSet(culture, true, false);
                                    return resources != null;
                                }
                                catch (CultureNotFoundException)
                                {
                                    return false;
                                }
                            }))())
                            .Select(culture => new CultureInfoEx(culture.Name, this))
                            .ToArray();
                        // Prefers the saved culture, then en-US; if neither is installed,
                        // Resources.Culture stays as it was. An unknown saved culture name makes
                        // this constructor throw, and the surrounding catch logs it.
                        var cult = new CultureInfo(settings.CultureInfo, false);
                        var cults = installedCultures.Select(culture => culture.Culture);
                        if (cults.Contains(cult))
                        {
                            Syrovio.Dalieco.Backend.Properties.Resources.Culture = cult;
                        }
                        else
                        {
                            cult = new CultureInfo("en-US", false);
                            if (cults.Contains(cult))
                            {
                                Syrovio.Dalieco.Backend.Properties.Resources.Culture = cult;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogBook.Add(LogType.Error, e);
                    }
                    #endregion
                }

                #region apply settings
                // Runs outside the design-mode check, so the thread UI culture follows whatever
                // Resources.Culture holds at this point.
                Thread.CurrentThread.CurrentUICulture = Syrovio.Dalieco.Backend.Properties.Resources.Culture;
                // width - height
                if (settings.Width > SystemParameters.VirtualScreenWidth)
                    settings.Width = SystemParameters.VirtualScreenWidth;
                // The size is clamped before the position, so the position checks below can fit
                // the whole window. For example, a saved height of 1200 on a 1080-high virtual
                // screen becomes 1080.
                if (settings.Height > SystemParameters.VirtualScreenHeight)
                    settings.Height = SystemParameters.VirtualScreenHeight;
                // left - top
                if (settings.Left < SystemParameters.VirtualScreenLeft)
                    settings.Left = SystemParameters.VirtualScreenLeft;
                else
                    if (settings.Left + settings.Width > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
                        settings.Left = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - settings.Width;
                // Works like Left: a window above the virtual screen snaps to its top edge, and
                // one reaching past the bottom is moved up. For example, with screen top 0 and
                // height 1080, a saved Top of 500 and Height of 768 gives 500 + 768 = 1268 > 1080,
                // so Top becomes 1080 - 768 = 312.
                if (settings.Top < SystemParameters.VirtualScreenTop)
                    settings.Top = SystemParameters.VirtualScreenTop;
                else
                    if (settings.Top + settings.Height > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
                        settings.Top = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - settings.Height;
                #endregion

                // Keeps only files that still exist, in saved order, and at most the first six of
                // them. The setter raises RecentlyUsedFiles but not IsRecentlyUsedFilesValid,
                // which is raised below.
                RecentlyUsedFiles = new ObservableCollection<RecentlyUsedEntity>(settings.MruFilesList
                    .Where(path => System.IO.File.Exists(path))
                    .Select(path => new RecentlyUsedEntity(path))
                    .Take(6));

                #region NotifyPropertyChanges
                // notify changes
                RaisePropertyChanged("Culture");
                RaisePropertyChanged("Height");
                RaisePropertyChanged("Width");
                RaisePropertyChanged("Top");
                RaisePropertyChanged("Left");
                RaisePropertyChanged("InitialDirectory");
                RaisePropertyChanged("RecentlyUsedFiles");
                RaisePropertyChanged("IsRecentlyUsedFilesValid");
                #endregion
            }
            catch (Exception e)
            {
                // Only the message is logged, and settings keeps whatever was assigned before the
                // failure.
                LogBook.Add(LogCategory.Program, LogType.Error, "Restore settings failed", e.Message);
            }
        }
        /// <summary>
        /// Maps the stored id HPbcStateCh2 to its channel-mode entry. With one or more matches the
        /// first is returned. With none, the first channel mode is shown, and HPbcStateCh2 is left
        /// unchanged. The setter ignores null and entries equal to the current one; otherwise it
        /// records the entry's Id as an undoable change.
        /// </summary>
        public ComboBoxEntity PbcStateCh2
        {
            get
            {
                var items = ObservableChannelModes.Where(item => item.Id == HPbcStateCh2);
                if (items.Count() == 1)
                    return items.ElementAt(0);
                else
                    if (items.Count() > 1)
                        return items.ElementAt(0);
                return ObservableChannelModes[0];
            }
            set
            {
                if (value != null && !value.Equals(PbcStateCh2))
                {
                    var item = value.Id;
                    var action = new SetPropertyAction(this, "HPbcStateCh2", item);
                    historyManager.RecordAction(action);
                    RaisePropertyChanged("PbcStateCh2");
                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }
        #endregion

        #region Ranges
        // Ranges
        public bool IsTimerRunning { get { return ((!(new DaliEcoConfigurationV1.Modes[]{DaliEcoConfigurationV1.Modes.SINGLE_OFFICE, DaliEcoConfigurationV1.Modes.OPEN_PLAN_OFFICE, DaliEcoConfigurationV1.Modes.MEETING_CLASS_ROOM}.Contains(modeSelectionVM.SelectedMode))) || (MotionDetection.Id != 2)); } }

        /// <summary>
        /// IsRegulatedMode is the plain complement of IsManualMode. The flags compare
        /// LightRegulation.Id with AutomationModes values converted to int, and IsAutomaticMode
        /// covers both full and semi-automatic.
        /// </summary>
        public bool IsRegulatedMode { get { return !IsManualMode; } }
        public bool IsManualMode { get { return LightRegulation.Id.Equals(Convert.ToInt32(DaliecoModeDependentV1.AutomationModes.MANUAL)); } }
        public bool IsAutomaticMode { get { return ((LightRegulation.Id.Equals(Convert.ToInt32(DaliecoModeDependentV1.AutomationModes.FULL_AUTOMATIC))) || (LightRegulation.Id.Equals(Convert.ToInt32(DaliecoModeDependentV1.AutomationModes.SEMI_AUTOMATIC)))); } }
        public bool IsFullAutomaticMode { get { return LightRegulation.Id.Equals(Convert.ToInt32(DaliecoModeDependentV1.AutomationModes.FULL_AUTOMATIC)); } }
        public bool IsSemiAutomaticMode { get { return LightRegulation.Id.Equals(Convert.ToInt32(DaliecoModeDependentV1.AutomationModes.SEMI_AUTOMATIC)); } }

        /// <summary>
        /// These two are not strict complements. If LightRegulation.Id is none of MANUAL,
        /// FULL_AUTOMATIC and SEMI_AUTOMATIC while LightRegulationCh2 is true, both are false.
        /// </summary>
        public bool ShowRegulationOfCh2Group { get { return IsManualMode || !LightRegulationCh2; } }
        public bool ShowOffsetOfCh2Group { get { return IsAutomaticMode && LightRegulationCh2; } }
        #endregion

        #region ComboBox IsChanged
        /// <summary>
        /// ModeSelectionChanged resets this through the field, without a notification. The full
        /// property refresh that follows there raises it.
        /// </summary>
        private string _openedConfigVersion = String.Empty;
        public string OpenedConfigVersion { get { return _openedConfigVersion; } set { _openedConfigVersion = value; RaisePropertyChanged("OpenedConfigVersion"); } }
        /// <summary>
        /// True for any value other than the empty string.
        /// </summary>
        public bool ConfigIsOpen { get { return OpenedConfigVersion != String.Empty; } }
        #endregion

        #region DWS/PBC/PB
        /// <summary>
        /// Builds a new collection on every read from all PowerOnStates values. Each entry takes
        /// the enum value as its byte Id and the localized enum name as its Text. Id 3 is listed
        /// only while IsStandBy1ON is true, and Id 4 only while IsStandBy2ON is true; all other
        /// states are always listed.
        /// </summary>
        public ObservableCollection<ComboBoxEntity> PowerOnBehaviourModes
        {
            get
            {
                return new ObservableCollection<ComboBoxEntity>
                (
                    from item in typeof(Syrovio.Dalieco.Backend.Model.DaliecoModeDependentV1.PowerOnStates).GetEnumValues().OfType<Syrovio.Dalieco.Backend.Model.DaliecoModeDependentV1.PowerOnStates>()
                    select new ComboBoxEntity
                    {
                        Id = (byte)item,
                        Text = Resources.ResourceManager.GetString(Enum.GetName(typeof(Syrovio.Dalieco.Backend.Model.DaliecoModeDependentV1.PowerOnStates), item), Resources.Culture)
                    }
                    
                    into filteredItems where
                    (
                        ((filteredItems.Id == 3 || filteredItems.Id == 4) ? ((filteredItems.Id == 3 && IsStandBy1ON) || (filteredItems.Id == 4 && IsStandBy2ON)) : true)
                    )
                    select filteredItems
                );
            }
        }
        /// <summary>
        /// Resolves HPowerOnBehavior against the modes currently listed, correcting it along the
        /// way. Several matches are logged as "id:text; " pairs, and the first match's Id is
        /// written back. No match is logged, resets HPowerOnBehavior to 0 and returns the first
        /// listed mode. For example, with HPowerOnBehavior 3 and IsStandBy1ON false, state 3 is
        /// filtered out, so merely reading this property sets HPowerOnBehavior to 0. These writes
        /// bypass historyManager.
        /// </summary>
        public ComboBoxEntity PowerOnBehaviour
        {
            get
            {
                var records = PowerOnBehaviourModes.Where(item => item.Id == HPowerOnBehavior);
                if (records.Count() == 1)
                    return records.ElementAt(0);
                else
                    if (records.Count() > 1)
                    {
                        var msg = string.Join(string.Empty, Array.ConvertAll(records.ToArray(), (ComboBoxEntity item) => item.Id.ToString() + ":" + item.Text + "; "));
                        LogBook.Add(LogCategory.Program, LogType.Error, "PowerOnBehaviour not unique", msg);
                        HPowerOnBehavior = records.ElementAt(0).Id;
                        return records.ElementAt(0);
                    }
                LogBook.Add(LogCategory.None, LogType.Error, "PowerOnBehaviour fallback to " + Resources.LAST_STATE);
                HPowerOnBehavior = 0;
                return PowerOnBehaviourModes[0];
            }
            set
            {
                // The same Equals check as in PbcStateCh2 skips null and unchanged selections
                // before a history action is recorded.
                if (value != null && !value.Equals(PowerOnBehaviour))
                {
                    var action = new SetPropertyAction(this, "HPowerOnBehavior", value.Id);
                    historyManager.RecordAction(action);
                    RaisePropertyChanged("PowerOnBehavior");
                    RaisePropertyChanged("SaveVisible");
                    RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle");
                }
            }
        }

        /// <summary>
        /// Reads false whenever SyncAsPB is on, whatever HSyncPirSignal holds. The setter records
        /// the value unconditionally, even when it equals the current one. SyncPushButtonEvent3 and
        /// SyncPushButtonEvent4 follow the same pattern.
        /// </summary>
        public bool SyncPirSignal
        {
            get { return !SyncAsPB && HSyncPirSignal; }
            set
            {
                var action = new SetPropertyAction(this, "HSyncPirSignal", value);
                historyManager.RecordAction(action);
                RaisePropertyChanged("SyncPirSignal");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }
        public bool SyncPushButtonEvent3
        {
            get { return !SyncAsPB && HSyncPushButtonEvent3; }
            set
            {
                var action = new SetPropertyAction(this, "HSyncPushButtonEvent3", value);
                historyManager.RecordAction(action);
                RaisePropertyChanged("SyncPushButtonEvent3");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }
        public bool SyncPushButtonEvent4
        {
            get { return !SyncAsPB && HSyncPushButtonEvent4; }
            set
            {
                var action = new SetPropertyAction(this, "HSyncPushButtonEvent4", value);
                historyManager.RecordAction(action);
                RaisePropertyChanged("SyncPushButtonEvent4");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }
        /// <summary>
        /// Also raises the three sync flags, because their getters depend on HSyncAsPB.
        /// </summary>
        public bool SyncAsPB
        {
            get { return HSyncAsPB; }
            set
            {
                var action = new SetPropertyAction(this, "HSyncAsPB", value);
                historyManager.RecordAction(action);
                RaisePropertyChanged("SyncAsPB");
                RaisePropertyChanged("SyncPirSignal");
                RaisePropertyChanged("SyncPushButtonEvent3");
                RaisePropertyChanged("SyncPushButtonEvent4");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }

        /// <summary>
        /// Like the other setters in this region, each assignment is recorded as a
        /// SetPropertyAction on the H property so it can be undone.
        /// </summary>
        public bool PbcLongPress
        {
            get { return HPbcLongPress; }
            set
            {
                var action = new SetPropertyAction(this, "HPbcLongPress", value);
                historyManager.RecordAction(action);
                RaisePropertyChanged("PbcLongPress");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }
        public bool PbLongPress
        {
            get { return HPbLongPress; }
            set
            {
                var action = new SetPropertyAction(this, "HPbLongPress", value);
                historyManager.RecordAction(action);
                RaisePropertyChanged("PbLongPress");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }
        public bool PbDoubleClick
        {
            get { return HPbDoubleClick; }
            set
            {
                var action = new SetPropertyAction(this, "HPbDoubleClick", value);
                historyManager.RecordAction(action);
                RaisePropertyChanged("PbDoubleClick");
                RaisePropertyChanged("SaveVisible");
                RaisePropertyChanged("SaveAsVisible");
                RaisePropertyChanged("ApplicationTitle");
            }
        }
        #endregion
        #region msg-box

        /// <summary>
        /// Creates a new command on each read. It runs the current message box's Finish callback
        /// with the command parameter, and can execute only while that box's AllowQuit is true. For
        /// the too-many-controllers box, Finish restarts the controller search.
        /// </summary>
        public RelayCommand QuitMessageBox
        {
            get
            {
                return new RelayCommand(o => { MessageBoxVM.Finish(o); }, o => { return (MessageBoxVM.AllowQuit == true); });
            }
        }
        #endregion
        #region VMs

        private MessageBoxVM messageBoxVM;
        /// <summary>
        /// A null value is always assigned and notified. A non-null value is notified only when it
        /// differs from the current box by Equals.
        /// </summary>
        public MessageBoxVM MessageBoxVM { get { return messageBoxVM; } set { if (value == null || !value.Equals(messageBoxVM)) { messageBoxVM = value; RaisePropertyChanged("MessageBoxVM"); } } }

        private ConfirmBoxVM confirmBoxVM;
        /// <summary>
        /// Follows the same assignment rule as MessageBoxVM.
        /// </summary>
        public ConfirmBoxVM ConfirmBoxVM { get { return confirmBoxVM; } set { if (value == null || !value.Equals(confirmBoxVM)) { confirmBoxVM = value; RaisePropertyChanged("ConfirmBoxVM"); } } }

        #endregion
        #region RecentlyUsed

        /// <summary>
        /// False for a null or empty list. The RecentlyUsedFiles setter does not raise it, so code
        /// that replaces the list must raise it as well, as RestoreSettings does.
        /// </summary>
        public bool IsRecentlyUsedFilesValid { get { return (RecentlyUsedFiles != null) && (RecentlyUsedFiles.Count() > 0); } }
        private ObservableCollection<RecentlyUsedEntity> recentlyUsed;
        public ObservableCollection<RecentlyUsedEntity> RecentlyUsedFiles { get { return recentlyUsed; } private set { recentlyUsed = value; RaisePropertyChanged("RecentlyUsedFiles"); } }

        #endregion
    }
}
