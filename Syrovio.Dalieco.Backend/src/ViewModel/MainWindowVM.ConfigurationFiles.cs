/*
 * Manages the configuration lifecycle of the main window: menu commands reset the configuration,
 * reset the remote-control key locks, open the manual and build the About dialog with its
 * diagnostic zip, while the local methods create, open, save and compare configurations. The
 * default settings live as XML streams in dataModels, keyed by mode, independent and key-lock
 * names; each reader rewinds a stream before deserializing it because the same streams are read
 * again and again. New, open and save replace model and path, clear keyLocks and set Changed.
 * Resets go through historyManager as property-set actions, so they can be undone.
 */
namespace Syrovio.Dalieco.Backend.ViewModel {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Windows;
    using System.Windows.Input;
    using System.Xml.Linq;
    using System.Xml.Serialization;



    using Microsoft.Win32;

    using Syrovio.Dalieco.Backend.Model;
    using Syrovio.Dalieco.Protocol;
    using Syrovio.Dali;
    using Syrovio.MasterRemoteControl;
    using Syrovio.MasterRemoteControl.KeyDefinition;
    using Syrovio.Tools.History;
    using Syrovio.Tools.Logging;
    using Syrovio.Tools.Mvvm;
    using Syrovio.Tools.Zip;
    using Syrovio.Dalieco.Backend.ViewModel.DialogViewModel;
    using Dalieco.Backend.Settings;
    using System.Diagnostics;


    public partial class MainWindowVM : BaseViewModel {
        #region Commands
        #region +MenuBar
        #region +File Menu
        /// <summary>
        /// The getter builds a new RelayCommand on every read. The execute delegate rebuilds a full
        /// model from the default streams, serializes it and passes it to the history as a set of
        /// HConfiguration. Any exception, including a missing default member, is only logged.
        /// </summary>
        public RelayCommand ResetConfiguration {
            get {
                return new RelayCommand(
                    delegate(object p) {
                        LogBook.Add(LogCategory.Job, LogType.Error, "Trigger reset configuration");

                        try {
                            XmlSerializer serializer = null;
                            DaliEcoPCSoftwareModel EscapedModel = new DaliEcoPCSoftwareModel();

                            // Prepare values
                            if (dataModels.ContainsKey(DaliEcoPCSoftwareModel.DefaultMode)) {
                                // Rewinding is required because earlier reads leave the shared
                                // stream positioned at its end, and deserializing from there would
                                // fail.
                                dataModels[DaliEcoPCSoftwareModel.DefaultMode].Seek(0, SeekOrigin.Begin);
                                // The serializer type comes from the member of a freshly created
                                // model, so this relies on the constructor filling
                                // DeParameters.ModeDependent; a null member throws and ends in the
                                // catch below.
                                serializer = new XmlSerializer(EscapedModel.DeParameters.ModeDependent.GetType());
                                // With "as", a stream that deserializes to another type leaves the
                                // member null instead of throwing.
                                EscapedModel.DeParameters.ModeDependent = serializer.Deserialize(dataModels[DaliEcoPCSoftwareModel.DefaultMode]) as DaliecoModeDependentV1;
                            }
                            if (dataModels.ContainsKey(IndependentXml)) {
                                dataModels[IndependentXml].Seek(0, SeekOrigin.Begin);
                                serializer = new XmlSerializer(EscapedModel.DeParameters.ModeIndependent.GetType());
                                EscapedModel.DeParameters.ModeIndependent = serializer.Deserialize(dataModels[IndependentXml]) as DaliecoModeIndependentV1;
                            }
                            if (dataModels.ContainsKey(KeyLockXml)) {
                                dataModels[KeyLockXml].Seek(0, SeekOrigin.Begin);
                                serializer = new XmlSerializer(EscapedModel.MrcParameters.GetType());
                                EscapedModel.MrcParameters = serializer.Deserialize(dataModels[KeyLockXml]) as MasterRemoteControlConfigurationV1;
                            }
                            // keyLocks is cleared here just as it is in NewConfiguration and
                            // OpenConfiguration whenever the model is replaced.
                            keyLocks = null;

                            MemoryStream stream = new MemoryStream();
                            serializer = new XmlSerializer(typeof(DaliEcoPCSoftwareModel));
                            serializer.Serialize(stream, EscapedModel);

                            // ### Backup the old value to the history
                            SetPropertyAction action = new SetPropertyAction(this, "HConfiguration", stream, false);
                            // Recording the action rather than assigning model directly puts the
                            // reset on the undo history.
                            historyManager.RecordAction(action);

                            // Check of change
                            this.Changed = historyManager.CanUndo || !this.CheckConfigurationChanged();
                        }
                        catch (Exception e) {
                            LogBook.Add(LogType.Error, e);
                        }
                    },
                    delegate(object p) {
                        try {
                            // The command is disabled while Busy; if reading Busy throws, the
                            // exception is logged and the command stays disabled.
                            return !this.Busy;
                        }
                        catch (Exception e) {
                            LogBook.Add(LogType.Error, e);

                            return false;
                        }
                    }
                );
            }
        }
        #endregion +File Menu
        #region +Setup Menu
        /// <summary>
        /// Fills a new AboutDialogVM with device data and the list of files for the diagnostic zip,
        /// then opens it; no can-execute delegate is given.
        /// </summary>
        public RelayCommand About {
            get {
                return new RelayCommand(
                    delegate(object sender) {
                        LogBook.Add(LogCategory.Job, LogType.Error, "Trigger about");

                        #region +Setup AboutDevice
                        AboutVM = new AboutDialogVM();

                        if (Connected) {
                            AboutVM.EulaPath = EulaPath();
                            // A single entry describes the connected master remote control.
                            AboutVM.DeviceVM = new AboutDeviceViewModel[1];
                            AboutVM.DeviceVM[0] = new AboutDeviceViewModel();
                        
                            AboutVM.DeviceVM[0].DeviceTypeName = masterRemoteControl.DeviceTypeName;
                            AboutVM.DeviceVM[0].FirmwareVersion = masterRemoteControl.FirmwareVersion;
                            AboutVM.DeviceVM[0].ProtocolVersion = masterRemoteControl.ProtocolVersion;
                            AboutVM.DeviceVM[0].Gtin = masterRemoteControl.Gtin;
                        }
                        else {
                            // With no connection the device part is null, and the EULA path is not
                            // set.
                            AboutVM.DeviceVM = null;
                        }
                        #endregion +Setup AboutDevice
                        #region +Setup diagnose

                        AboutVM.DiagnoseVM = new Syrovio.Wpf.Controls.GenericAboutControl.ViewModel.DiagnoseViewModel();
                        AboutVM.DiagnoseVM.ZipDiagnoseModel.FileTypesToAdd = ZipFileEntry.EntryType.BestPractice;

                        string path_ = path;
                        // Unsaved edits or an unnamed project are first written to a temp project,
                        // so the diagnostic zip holds the state shown on screen. This save leaves
                        // Changed and the MRU list untouched.
                        if (this.Changed || string.IsNullOrWhiteSpace(path)) {
                            path_ = Path.GetTempPath();
                            path_ = Path.Combine(path_, ServiceProjectTempName);
                            path_ = Path.ChangeExtension(path_, DefaultProjectExtension);
                            SaveConfiguration(path_, true);
                        }
                        // The third argument is true exactly when a temp copy was written instead
                        // of the user's own file; the temp files added further down also pass
                        // true.
                        AboutVM.DiagnoseVM.ZipDiagnoseModel.AddFile(path_, ServiceProjectPath, !path_.Equals(path),      false, ZipFileEntry.EntryType.ProductSpecific);
                        // Every MRU file goes into the zip except one that equals the project path
                        // just added. The comparison is an ordinal, case-sensitive string match,
                        // so the same file written with different casing is added twice.
                        foreach (string mruFile in settings.MruFilesList) {
                            if (!mruFile.Equals(path_)) {
                                AboutVM.DiagnoseVM.ZipDiagnoseModel.AddFile(mruFile, ServiceMRUPath, false, false, ZipFileEntry.EntryType.ProductSpecific);
                            }
                        }

                        // The last model uploaded to the device is written to a temp file so the
                        // zip shows what the device received, which may differ from the model on
                        // screen.
                        if (latestUploadedDaliEcoModel != null) {
                            path_ = Path.GetTempPath();
                            path_ = Path.Combine(path_, ServiceProjectLatestDaliEco);
                            path_ = Path.ChangeExtension(path_, string.Empty);
                            // FileMode.Create overwrites a file left in the temp folder by an
                            // earlier About dialog.
                            Stream fs = new FileStream(path_, FileMode.Create);
                            XmlSerializer serializer = new XmlSerializer(typeof(DaliEcoConfigurationV1));
                            serializer.Serialize(fs, latestUploadedDaliEcoModel);
                            fs.Close();
                            AboutVM.DiagnoseVM.ZipDiagnoseModel.AddFile(path_, ServiceUploadedPath, true, false, ZipFileEntry.EntryType.ProductSpecific);
                        }
                        // Does the same for the last uploaded master remote control configuration,
                        // using its own file name in the same zip folder.
                        if (latestUploadedMrcModel != null) {
                            path_ = Path.GetTempPath();
                            path_ = Path.Combine(path_, ServiceProjectLatestMasterRemote);
                            path_ = Path.ChangeExtension(path_, string.Empty);
                            Stream fs = new FileStream(path_, FileMode.Create);
                            XmlSerializer serializer = new XmlSerializer(typeof(MasterRemoteControlConfigurationV1));
                            serializer.Serialize(fs, latestUploadedMrcModel);
                            fs.Close();
                            AboutVM.DiagnoseVM.ZipDiagnoseModel.AddFile(path_, ServiceUploadedPath, true, false, ZipFileEntry.EntryType.ProductSpecific);
                        }
                        
                        if (!string.IsNullOrEmpty(LogBook.LogFileSearchPattern)) {
                            // Builds a path in the log directory named by AllFiles, carrying the
                            // extension of the log search pattern; for a pattern
                            // "C:\Logs\run*.log" that is AllFiles in "C:\Logs" with ".log". Only
                            // this entry passes true as the fourth argument.
                            path_ = Path.Combine(Path.GetDirectoryName(LogBook.LogFileSearchPattern), AllFiles);
                            path_ = Path.ChangeExtension(path_, Path.GetExtension(LogBook.LogFileSearchPattern));
                            AboutVM.DiagnoseVM.ZipDiagnoseModel.AddFile(path_, ServiceLogPath, false, true, ZipFileEntry.EntryType.Trace);
                        }
                        #endregion +Setup diagnose

                        // The dialog opens only after every zip entry has been registered.
                        AboutVM.IsOpen = true;
                    },
                    null
                );
            }
        }

        /// <summary>
        /// Opens the manual for the UI language, falling back to the English one. The can-execute
        /// delegate repeats the same lookup, so the menu entry is enabled only when a file exists;
        /// both copies of the lookup must be kept identical.
        /// </summary>
        public RelayCommand Manual {
            get {
                return new RelayCommand(
                    delegate(object sender) {
                        LogBook.Add(LogCategory.Job, LogType.Error, "Trigger show manual");

                        string docFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DocFolder);
                        // The two-letter UI language is turned into its English culture name, for
                        // example "de" into "German", and that name is formatted into
                        // DaliEcoManualFileName.
                        string cultureName = new CultureInfo(Syrovio.Dalieco.Backend.Properties.Resources.Culture.TwoLetterISOLanguageName).EnglishName;
                        string path_ = Path.Combine(docFolder, string.Format(DaliEcoManualFileName, cultureName));
                        if (!File.Exists(path_)) { // Fall back on english manual
                            cultureName = new CultureInfo("en", false).EnglishName;
                            path_ = Path.Combine(docFolder, string.Format(DaliEcoManualFileName, cultureName));
                        }
                        if (File.Exists(path_)) {
                            // Starts a process for the manual's file path. A Win32Exception from
                            // Start, for example when no program is registered for the file type,
                            // is ignored, so the command then does nothing.
                            Process process = new Process();
                            process.StartInfo.FileName = path_;
                            try {
                                process.Start();
                            }
                            catch (Win32Exception) {
                            }
                        }
                    },
                    delegate(object sender) {
                        string docFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DocFolder);
                        string cultureName = new CultureInfo(Syrovio.Dalieco.Backend.Properties.Resources.Culture.TwoLetterISOLanguageName).EnglishName;
                        string path_ = Path.Combine(docFolder, string.Format(DaliEcoManualFileName, cultureName));
                        if (!File.Exists(path_)) { // Fall back on english manual
                            cultureName = new CultureInfo("en", false).EnglishName;
                            path_ = Path.Combine(docFolder, string.Format(DaliEcoManualFileName, cultureName));
                        }
                        return File.Exists(path_);
                    }
                );
            }
        }
        #endregion +Setup Menu
        #region +Setup Menu
        /// <summary>
        /// Records a set of HResetRemoteControlKeyLocks with the default key-lock stream on the
        /// history and marks the window changed. Nothing happens if the defaults are not loaded;
        /// exceptions are only logged.
        /// </summary>
        public RelayCommand ResetRemoteControlKeyLocks {
            get {
                return new RelayCommand(
                    delegate(object sender) {
                        LogBook.Add(LogCategory.Job, LogType.Error, "Trigger reset key locks");

                        try {
                            if (dataModels != null && dataModels.ContainsKey(KeyLockXml)) {
                                Stream stream = dataModels[KeyLockXml];

                                // ### Backup the old value to the history
                                SetPropertyAction action = new SetPropertyAction(this, "HResetRemoteControlKeyLocks", stream, false);
                                this.historyManager.RecordAction(action);
                                this.Changed = true;
                            }
                        }
                        catch (Exception e) {
                            LogBook.Add(LogType.Error, e);
                        }
                    },
                    delegate(object sender) {
                        try {
                            // Disabled while OEM mode is active; an exception while reading the
                            // flag, for example a null HOemModeActive, is logged and disables the
                            // command.
                            return !this.HOemModeActive.OemMode;
                        }
                        catch (Exception e) {
                            LogBook.Add(LogType.Error, e);

                            return false;
                        }
                    }
                );
            }
        }
        #endregion +Setup Menu
        #endregion +MenuBar
        #endregion Commands
        #region Local methods

        /// <summary>
        /// Returns true when the current model matches the reference and false when it differs or
        /// when any step throws. The reference is the saved project file when path is set,
        /// otherwise a model built from the default streams with Changed false.
        /// </summary>
        private bool CheckConfigurationChanged() {
            bool equal = false;
            Stream combine = null;
            try {
                XmlSerializer serializer = null;

                if (string.IsNullOrEmpty(path)) {
                    // Create standard reference
                    DaliEcoPCSoftwareModel reference = new DaliEcoPCSoftwareModel();
                    reference.DeParameters = new DaliEcoConfigurationV1();

                    // ### Dali Mode RAM dependent
                    serializer = new XmlSerializer(typeof(DaliecoModeDependentV1));
                    // This branch checks no keys, so a missing default stream throws
                    // KeyNotFoundException, which is caught, and the method returns false.
                    dataModels[DaliEcoPCSoftwareModel.DefaultMode.ToString()].Seek(0, SeekOrigin.Begin);
                    reference.DeParameters.ModeDependent = serializer.Deserialize(dataModels[DaliEcoPCSoftwareModel.DefaultMode.ToString()]) as DaliecoModeDependentV1;

                    // ### Dali Mode RAM independent
                    serializer = new XmlSerializer(typeof(DaliecoModeIndependentV1));
                    dataModels[IndependentXml].Seek(0, SeekOrigin.Begin);
                    reference.DeParameters.ModeIndependent = serializer.Deserialize(dataModels[IndependentXml]) as DaliecoModeIndependentV1;

                    // ### Dali Key locks
                    serializer = new XmlSerializer(typeof(MasterRemoteControlConfigurationV1));
                    dataModels[KeyLockXml].Seek(0, SeekOrigin.Begin);
                    reference.MrcParameters = serializer.Deserialize(dataModels[KeyLockXml]) as MasterRemoteControlConfigurationV1;

                    serializer = new XmlSerializer(((object)model).GetType());
                    reference.Changed = false;
                    combine = new MemoryStream();
                    serializer.Serialize(combine, reference);
                }
                else {
                    // A saved file that has since been deleted makes the open throw; that is
                    // caught, and the method returns false. The stream is closed in the finally
                    // block.
                    combine = new FileStream(path, FileMode.Open);
                }

                // ### Compare reference to current model
                serializer = new XmlSerializer(((object)model).GetType());
                using (Stream current = new MemoryStream())
                {
                    serializer.Serialize(current, model);

                    current.Seek(0, SeekOrigin.Begin);
                    // Both streams are rewound because Serialize leaves the memory stream
                    // positioned at its end and the reference stream may be as well.
                    combine.Seek(0, SeekOrigin.Begin);
                    using (TextReader referenceReader = new StreamReader(combine))
                    {
                        using (TextReader currentReader = new StreamReader(current))
                        {
                            XDocument referenceDocument = XDocument.Load(referenceReader);
                            XDocument currentDocument = XDocument.Load(currentReader);

                            // A leaf is an element with no child elements; text content does not
                            // count. Both queries are lazy, so the inner loop re-runs the current
                            // query for every reference leaf.
                            IEnumerable<XElement> referenceLeaves = referenceDocument.Descendants().Where(node => node.Descendants().Count() == 0);
                            IEnumerable<XElement> currentLeaves = currentDocument.Descendants().Where(node => node.Descendants().Count() == 0);

                            equal = true;
                            foreach (XElement referenceLeaf in referenceLeaves)
                            {
                                foreach (XElement currentLeaf in currentLeaves)
                                {
                                    // Leaves are matched by name only, not by position. Each
                                    // reference leaf is compared against every current leaf with
                                    // the same name, so two same-named leaves holding 10 and 20 in
                                    // one document differ from a reference leaf holding 10.
                                    if (currentLeaf.Name.Equals(referenceLeaf.Name))
                                    {
                                        // Only leaves that carry a Value attribute in both
                                        // documents are compared; leaves without one, or found in
                                        // only one document, never count as a difference.
                                        if (referenceLeaf.Attribute("Value") != null && currentLeaf.Attribute("Value") != null &&
                                            !referenceLeaf.Attribute("Value").Value.Equals(currentLeaf.Attribute("Value").Value))
                                        {
                                            equal = false;
                                            break;
                                        }
                                    }
                                }
                                // Leaves the outer loop as soon as the inner loop has found a
                                // difference.
                                if (!equal)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                LogBook.Add(LogType.Error, e);
            }
            finally {
                // Releases the reference stream, either the file or the memory stream, on every
                // path, including after an exception.
                if (combine != null) {
                    combine.Close();
                    combine.Dispose();
                }
            }
            return equal;
        }

        /// <summary>
        /// Compares the key-lock settings in param with the stored key-lock model named
        /// keyLockName, one mode at a time, and returns true only when every mode matches. It
        /// returns false, with a log entry, when dataModels is null or has no such entry.
        /// </summary>
        private bool CheckKeyLocks(MasterRemoteControlConfigurationV1 param, string keyLockName, bool checkFull = true) {
            bool success = false;

            IEnumerable<KeyModes> modes = Enum.GetValues(typeof(KeyModes)).OfType<KeyModes>();
            IEnumerable<Keys> keys = Enum.GetValues(typeof(Keys)).OfType<Keys>();

            if (dataModels != null) {
                if (dataModels.ContainsKey(keyLockName)) {
                    Stream stream = dataModels[keyLockName];
                    stream.Seek(0, SeekOrigin.Begin);
                    XmlSerializer serializer = new XmlSerializer(typeof(MasterRemoteControlConfigurationV1));
                    // A fresh copy is deserialized on every call, so the IsAvailable copying below
                    // never touches the stored stream.
                    MasterRemoteControlConfigurationV1 keylocks = serializer.Deserialize(stream) as MasterRemoteControlConfigurationV1;

                    // Each key fills three bytes at offset (int)key*3, which fits only if the Keys
                    // values run from 0 to count−1. With 4 keys numbered 0 to 3 the buffers are 12
                    // bytes long and key 3 fills bytes 9 to 11.
                    byte[] buffer1 = new byte[(keys.Count() * 3)];
                    byte[] buffer2 = new byte[(keys.Count() * 3)];

                    success = true;
                    // ForEach cannot break, so the success flag makes every remaining mode and key
                    // a no-op once a mismatch has been found.
                    modes.ToList().ForEach(delegate(KeyModes mode) {
                        if (success) {
                            keys.ToList().ForEach(delegate(Keys key) {
                                if (success) {
                                    if (!checkFull) {
                                        // In partial mode the availability of each key is taken
                                        // from param before the bytes are read, so only the
                                        // per-mode bytes decide the result.
                                        keylocks[((byte)(key))].IsAvailable = param[((byte)(key))].IsAvailable;
                                    }
                                    Array.Copy(param[((byte)(key))][mode], 0, buffer1, ((int)(key)) * 3, 3);
                                    Array.Copy(keylocks[((byte)(key))][mode], 0, buffer2, ((int)(key)) * 3, 3);
                                }
                            });
                            // The buffers are reused for every mode; each mode rewrites all key
                            // slots before this comparison, so no bytes from the previous mode
                            // remain.
                            success = success && Enumerable.SequenceEqual(buffer1, buffer2);
                        }
                    });
                }
                else {
                    LogBook.Add(LogCategory.Protocol, LogType.Error, "Check key locks: key lock model not loaded");
                }
            }
            else {
                LogBook.Add(LogCategory.Protocol, LogType.Error, "Check key locks: base model not loaded");
            }

            return success;
        }

        /// <summary>
        /// Builds a model from whichever default streams exist and makes it current with no path,
        /// no raw data and no version, and with Changed cleared. If any step throws, an error box
        /// is shown and the previous model stays in place, since model is assigned only after every
        /// deserialize succeeded.
        /// </summary>
        private void NewConfiguration(object sender) {
            try {
                LogBook.Add(LogCategory.Job, LogType.Error, "Create new configuration");

                XmlSerializer serializer = null;
                DaliEcoPCSoftwareModel newModel = new DaliEcoPCSoftwareModel();

                // ### Dali Mode RAM dependent
                if (dataModels.ContainsKey(DaliEcoPCSoftwareModel.DefaultMode)) {
                    dataModels[DaliEcoPCSoftwareModel.DefaultMode].Seek(0, SeekOrigin.Begin);
                    serializer = new XmlSerializer(newModel.DeParameters.ModeDependent.GetType());
                    newModel.DeParameters.ModeDependent = serializer.Deserialize(dataModels[DaliEcoPCSoftwareModel.DefaultMode]) as DaliecoModeDependentV1;
                }
                // ### Dali Mode RAM independent
                if (dataModels.ContainsKey(IndependentXml)) {
                    dataModels[IndependentXml].Seek(0, SeekOrigin.Begin);
                    serializer = new XmlSerializer(newModel.DeParameters.ModeIndependent.GetType());
                    newModel.DeParameters.ModeIndependent = serializer.Deserialize(dataModels[IndependentXml]) as DaliecoModeIndependentV1;
                }
                // ### Dali Key locks
                if (dataModels.ContainsKey(KeyLockXml)) {
                    dataModels[KeyLockXml].Seek(0, SeekOrigin.Begin);
                    serializer = new XmlSerializer(newModel.MrcParameters.GetType());
                    newModel.MrcParameters = serializer.Deserialize(dataModels[KeyLockXml]) as MasterRemoteControlConfigurationV1;
                }
                newModel.Changed = false;
                model= newModel;
                _configRawData = string.Empty;
                _openedConfigVersion = string.Empty;
                this.path = null;
                keyLocks = null;
                this.Changed = false;
            }
            catch (Exception e) {
                LogBook.Add(LogCategory.Job, LogType.Error, "Create new configuration failed", e.Message);

                MessageBoxVM = new MessageBoxVM(Syrovio.Dalieco.Backend.Properties.Resources.IDS_New);
                MessageBoxVM.Finish = delegate(object o) { };
                MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                MessageBoxVM.MessageText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_NewFailed;
                MessageBoxVM.IsOpen = true;
            }
        }
        private void OpenConfiguration(object param) {
            string path_ = param as string;

            // A path without the project extension is rejected with an error box before the file
            // is touched. EndsWith here is case-sensitive.
            if (!path_.EndsWith(DefaultProjectExtension)) {
                MessageBoxVM = new MessageBoxVM(Syrovio.Dalieco.Backend.Properties.Resources.IDS_Open);
                MessageBoxVM.Finish = delegate (object o) { };
                MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                MessageBoxVM.MessageText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_NoConfigFileSelected;
                MessageBoxVM.IsOpen = true;
                return;
            }
            FileStream fs = null;
            try {
                LogBook.Add(LogCategory.Job, LogType.Error, string.Format("Open configuration {0}", path_));
                // The file is opened for read and write but shares only reading; it is disposed in
                // the finally block whether or not loading succeeds.
                fs = new FileStream(path_, FileMode.Open, FileAccess.ReadWrite, System.IO.FileShare.Read);
                XDocument rawDocument;
                DaliEcoPCSoftwareModel loadedModel = DaliEcoPCSoftwareModel.Deserialize(fs, out rawDocument);
                // The raw XML is kept as text next to the deserialized model.
                _configRawData = rawDocument.ToString();

                OpenedConfigVersion = loadedModel.DeParameters.SoftwareVersion;
                // A file without a stored version gets the same informational warning as a file
                // from an older version. The warnings do not stop loading; the model is still
                // installed below.
                if (loadedModel.DeParameters.SoftwareVersion == null)
                {
                    MessageBoxVM = new MessageBoxVM(Syrovio.Dalieco.Backend.Properties.Resources.IDS_Warning);
                    MessageBoxVM.Finish = delegate (object o) { };
                    MessageBoxVM.MessageBoxType = MessageBoxType.Warning;
                    MessageBoxVM.MessageText = Syrovio.Dalieco.Backend.Properties.Resources.ConfigFileVersionInfo;
                    MessageBoxVM.ButtonText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_Continue;
                    MessageBoxVM.IsOpen = true;
                }
                else
                {
                    Version softwareVersion = Assembly.GetEntryAssembly().GetName().Version;
                    Version configVersion = Version.Parse(loadedModel.DeParameters.SoftwareVersion);
                    int versionCompare = softwareVersion.CompareTo(configVersion);
                    if (versionCompare > 0)
                    {
                        MessageBoxVM = new MessageBoxVM(Syrovio.Dalieco.Backend.Properties.Resources.IDS_Warning);
                        MessageBoxVM.Finish = delegate (object o) { };
                        MessageBoxVM.MessageBoxType = MessageBoxType.Warning;
                        MessageBoxVM.MessageText = Syrovio.Dalieco.Backend.Properties.Resources.ConfigFileVersionInfo;
                        MessageBoxVM.ButtonText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_Continue;
                        MessageBoxVM.IsOpen = true;
                    }
                    else if (versionCompare < 0)
                    {
                        MessageBoxVM = new MessageBoxVM(Syrovio.Dalieco.Backend.Properties.Resources.IDS_Warning);
                        MessageBoxVM.Finish = delegate (object o) { };
                        MessageBoxVM.MessageBoxType = MessageBoxType.Warning;
                        MessageBoxVM.MessageText = Syrovio.Dalieco.Backend.Properties.Resources.ConfigFileVersionWarning;
                        MessageBoxVM.ButtonText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_Continue;
                        MessageBoxVM.IsOpen = true;
                    }
                }

                keyLocks = null;
                loadedModel.Changed = false;

                model = loadedModel;
                this.path = path_;
                // The window is marked changed while the loaded model's own Changed flag is
                // cleared.
                this.Changed = true;
                InitialDirectory = Path.GetDirectoryName(this.path);
                AddToMruList(path_);
            }
            catch (Exception e) {
                LogBook.Add(LogCategory.Protocol, LogType.Error, "Open configuration failed", e.Message);

                MessageBoxVM = new MessageBoxVM(Syrovio.Dalieco.Backend.Properties.Resources.IDS_Open);
                MessageBoxVM.Finish = delegate (object o) { };
                MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                MessageBoxVM.MessageText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_OpenFailed;
                MessageBoxVM.IsOpen = true;
            }
            finally {
                if (fs != null) {
                    fs.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns false for an empty path. A path without the project extension gets it appended,
        /// so "C:\p\site" is saved as "C:\p\site" followed by DefaultProjectExtension; the
        /// overwrite prompt is shown only when the name already carried the extension.
        /// </summary>
        private bool SaveConfigurationAs(string path, bool temporary = false) {
            if (string.IsNullOrEmpty(path)) {
                return false;
            }

            if (saveFileAsVM != null && path.EndsWith(DefaultProjectExtension)) {
                if (File.Exists(path))
                {
                    ConfirmBoxVM = new Syrovio.Dalieco.Backend.ViewModel.DialogViewModel.ConfirmBoxVM();
                    ConfirmBoxVM.MessageText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_FileAlreadyExist;
                    ConfirmBoxVM.IsOpen = true;
                    // Declining the overwrite sets OpenAgin on the save-as dialog and returns
                    // without saving; SaveConfiguration is what clears the flag again.
                    if (ConfirmBoxVM.Result == DialogVM.DialogResult.No)
                    {
                        saveFileAsVM.OpenAgin = true;
                        return false;
                    }
                }
            }

            if (!path.EndsWith(DefaultProjectExtension)) {
                path+= DefaultProjectExtension;
            }
            return SaveConfiguration(path, temporary);
        }
        /// <summary>
        /// Writes the model with FileMode.Create, replacing any existing file. A temporary save, as
        /// used by the About dialog, leaves path, Changed and the MRU list unchanged. The method
        /// returns false on an empty path or any failure, after showing an error box.
        /// </summary>
        private bool SaveConfiguration(string path, bool temporary = false) {
            if (string.IsNullOrEmpty(path)) {
                return false;
            }

            FileStream fs = null;
            try {
                LogBook.Add(LogCategory.Job, LogType.Error, string.Format("Save configuration to {0}", path + ".SYROVIO DALIeco Project (*.osrde)|*.osrde"));
                fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);

                // The running application's version is stamped into the model before serializing;
                // OpenConfiguration compares against this value.
                model.DeParameters.SoftwareVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
                model.Serialize(fs);

                if (!temporary) {
                    this.path = path;
                    this.Changed = false;
                }

                // This uses this.path, so a temporary save sets the folder from the current
                // project, not from the temp file.
                InitialDirectory = Path.GetDirectoryName(this.path);
                if (!temporary) {
                    AddToMruList(path);
                }
            }
            catch (Exception e) {
                LogBook.Add(LogCategory.Protocol, LogType.Error, "Save configuration failed", e.Message);

                MessageBoxVM = new MessageBoxVM(Syrovio.Dalieco.Backend.Properties.Resources.IDS_Save);
                MessageBoxVM.Finish = delegate (object o) { };
                MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                MessageBoxVM.MessageText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_SaveFailed;
                MessageBoxVM.IsOpen = true;
                return false;
            }
            finally {
                if (fs != null) {
                    fs.Dispose();
                }

                // OpenAgin is cleared after every save attempt, whether it succeeded or failed.
                if (saveFileAsVM != null)
                {
                    saveFileAsVM.OpenAgin = false;
                }
            }

            return true;
        }
        #endregion Local methods
    }
}
