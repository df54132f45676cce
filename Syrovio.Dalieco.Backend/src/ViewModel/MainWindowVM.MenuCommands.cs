/*
 * Implements the main window's menu actions as RelayCommand properties: applying downloaded device
 * values, undo and redo, switching culture, opening the upload, download and reset dialogs, and
 * moving key lock settings to and from a master remote control. Configuration data moves between
 * the model, XML streams kept per mode, and the history manager, which records each change as a
 * SetPropertyAction. The two key lock commands set Busy, StatusText and ProgressIndeterminate,
 * then run the device transfer on a background task that clears those flags in its finally block.
 * Undo and redo refuse to run while Busy is set, so history can't change mid-transfer.
 */
using Syrovio.Dalieco.Backend.Model;
using Syrovio.Dalieco.Backend.Properties;
using Syrovio.MasterRemoteControl;
using KeyDefinition = Syrovio.MasterRemoteControl.KeyDefinition;
using Syrovio.Port;
using Syrovio.Tools.History;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Syrovio.Dalieco.Backend.ViewModel
{
    public partial class MainWindowVM : BaseViewModel
    {
        /// <summary>
        /// Merges values read from the device into the current parameters and records the result as
        /// one undoable step. The model is serialized to XML, each leaf element is overwritten from
        /// the downloaded parameter list where a matching name exists, ChannelCoupling is
        /// recomputed, and the merged stream goes into history. Each read of this property builds a
        /// new command, so no state carries over between uses.
        /// </summary>
        public RelayCommand ApplySingleParameters
        {
            get
            {
                return new RelayCommand(p =>
                {
                    try
                    {
                        // Create a MemoryStream with all xml data from the model
                        MemoryStream ms = new MemoryStream();
                        // The serializer is built for the full DaliEcoConfigurationV1 type, so the
                        // document holds both the mode dependent and the mode independent parts of
                        // model.DeParameters.
                        XmlSerializer serializer = new XmlSerializer(typeof(DaliEcoConfigurationV1));
                        serializer.Serialize(ms, model.DeParameters);

                        // Seek position one
                        ms.Seek(0, SeekOrigin.Begin);

                        // Build xml document from stream
                        XDocument newdoc = XDocument.Load(ms);
                        // All of the single values are entered within an node without descendants
                        IEnumerable<XElement> nodesWithoutDescendants = newdoc.Descendants().Where(node => node.Descendants().Count() == 0);

                        // For all of the elements without descendants
                        nodesWithoutDescendants.ToList().ForEach(item =>
                        {
                            // Get node name
                            string nodeName = item.Name.ToString();

                            // Look if the node is known from the xml downloaded from the device
                            // If so, replace the value attribute of the node in the created document
                            // with the value from the downloaded document
                            if (downloadedConfigurationVM != null && downloadedConfigurationVM.ParameterList.ContainsKey(nodeName))
                            {
                                // Only leaf elements (those with no child elements) are matched;
                                // for example, if the device list has "OnLevelCh1", the model's
                                // OnLevelCh1 takes the device value. Leaves the device did not
                                // report keep the model's values, and if downloadedConfigurationVM
                                // is null the document stays the model's unchanged.
                                XElement downloadedXmlElement = downloadedConfigurationVM.ParameterList[nodeName].Node;
                                // If either element has no Value attribute, Attribute returns
                                // null, this line throws, and the catch below shows the failure
                                // box without touching history.
                                item.Attribute("Value").Value = downloadedXmlElement.Attribute("Value").Value;
                            }
                        });

                        // Get back, if the channels within the xml shall be coupled together or not
                        bool newChannelCoupling = true;
                        // Coupling is true only when all three level pairs match on both channels.
                        // Example: OnLevel 80/80 and StandBy1Level 10/20 give false, whatever
                        // StandBy2Level holds. If any of these elements is missing, Find returns
                        // null and the exception goes to the catch.
                        newChannelCoupling &= nodesWithoutDescendants.ToList().Find(item => item.Name == "OnLevelCh1").Attribute("Value").Value == nodesWithoutDescendants.ToList().Find(item => item.Name == "OnLevelCh2").Attribute("Value").Value;
                        newChannelCoupling &= nodesWithoutDescendants.ToList().Find(item => item.Name == "StandBy1LevelCh1").Attribute("Value").Value == nodesWithoutDescendants.ToList().Find(item => item.Name == "StandBy1LevelCh2").Attribute("Value").Value;
                        newChannelCoupling &= nodesWithoutDescendants.ToList().Find(item => item.Name == "StandBy2LevelCh1").Attribute("Value").Value == nodesWithoutDescendants.ToList().Find(item => item.Name == "StandBy2LevelCh2").Attribute("Value").Value;
                        // bool.ToString gives "True" or "False", so ToLower produces "true" or
                        // "false", the form the XML serializer writes and reads for booleans.
                        nodesWithoutDescendants.ToList().Find(item => item.Name == "ChannelCoupling").Attribute("Value").Value = newChannelCoupling.ToString().ToLower();

                        // Create a MemoryStream with the modified data
                        ms = new MemoryStream();
                        // A fresh stream receives the merged document, since the first stream
                        // still holds the unmodified model.
                        newdoc.Save(ms);
                        ms.Seek(0, SeekOrigin.Begin);

                        // Load as xml document
                        XmlDocument xmlDoc = new XmlDocument();
                        // The XmlDocument is used only to log the merged XML as one string on the
                        // next line.
                        xmlDoc.Load(ms);

                        LogBook.Add(LogCategory.Info, LogType.Debug, xmlDoc.OuterXml);

                        // Set model as new current version
                        SetPropertyAction action = new SetPropertyAction(this, "HDeParameters", ms);
                        // The merged stream is handed to the history manager under
                        // "HDeParameters", which makes the merge undoable like any other edit.
                        // Changed then marks the configuration as edited.
                        historyManager.RecordAction(action);
                        Changed = true;

                        // Show info
                        MessageBoxVM = new MessageBoxVM(Resources.IDS_DownloadConfig)
                        {
                            Finish = o => { },
                            MessageBoxType = MessageBoxType.Info,
                            MessageText = Resources.IDS_DownloadConfigSuccessful,
                            IsOpen = true
                        };
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the merge lands here; only the message text is logged,
                        // and history and the model stay as they were.
                        LogBook.Add(LogCategory.Info, LogType.Debug, "Apply single parameters failed", ex.Message);

                        // Resets the status line and progress indicator so the window does not
                        // keep showing a running operation after the failure.
                        StatusText = string.Empty;
                        ProgressIndeterminate = false;

                        MessageBoxVM = new MessageBoxVM(Resources.IDS_DownloadConfig)
                        {
                            Finish = o => { },
                            MessageBoxType = MessageBoxType.Error,
                            MessageText = Resources.IDS_DownloadConfigFailed,
                            IsOpen = true
                        };
                    }
                });
            }
        }

        /// <summary>
        /// Steps the history back one action. CanExecute turns false both when there is nothing to
        /// undo and while Busy is set by a key lock transfer.
        /// </summary>
        public RelayCommand UndoAction
        {
            get
            {
                return new RelayCommand(p =>
                {
                    LogBook.Add(LogCategory.Info, LogType.Debug, "Trigger undo");

                    try
                    {
                        this.historyManager.Undo();
                        // After the step, Changed stays true while older actions remain; once the
                        // history is at its start, Changed becomes the negation of
                        // CheckConfigurationChanged().
                        this.Changed = this.historyManager.CanUndo || !this.CheckConfigurationChanged();
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogType.Debug, ex);
                    }
                }, 
                p => 
                { 
                    try 
                    { 
                        // Exceptions from reading the history state are logged and reported as
                        // "cannot execute" rather than reaching the binding that queries this.
                        return historyManager.CanUndo && !Busy; 
                    } 
                    catch (Exception ex) 
                    { 
                        LogBook.Add(LogType.Debug, ex); 
                        return false; 
                    } 
                });
            }
        }

        /// <summary>
        /// Mirror of UndoAction: replays the next undone action, and is enabled only when the
        /// history can redo and no transfer is running.
        /// </summary>
        public RelayCommand RedoAction
        {
            get
            {
                return new RelayCommand(p =>
                {
                    LogBook.Add(LogCategory.Info, LogType.Debug, "Trigger redo");

                    try
                    {
                        this.historyManager.Redo();
                        // Changed is derived the same way as after undo, from CanUndo and
                        // CheckConfigurationChanged().
                        this.Changed = this.historyManager.CanUndo || !this.CheckConfigurationChanged();
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogType.Debug, ex);
                    }
                }, 
                p => 
                { 
                    try 
                    { 
                        return historyManager.CanRedo && !Busy; 
                    } 
                    catch (Exception ex) 
                    { 
                        LogBook.Add(LogType.Debug, ex); 
                        return false; 
                    } 
                });
            }
        }

        /// <summary>
        /// Switches the UI culture to the CultureInfo passed as the command parameter. Other
        /// parameter types are ignored both by the action and by CanExecute.
        /// </summary>
        public RelayCommand ChangeCulture
        {
            get
            {
                return new RelayCommand(o =>
                {
                    if ((o as CultureInfo) != null)
                    {
                        this.Culture = o as CultureInfo;
                        // Both notifications are raised so that views bound to the current culture
                        // and to the list of supported cultures refresh.
                        this.RaisePropertyChanged("Culture");
                        this.RaisePropertyChanged("SupportedCultures");
                    }
                }, 
                o => 
                { 
                    // Disabled for the culture already active, so choosing it again does nothing.
                    return (o as CultureInfo) != null && !Culture.Equals(o as CultureInfo); 
                });
            }
        }

        /// <summary>
        /// Opens the upload dialog with a parameter list built from the stored per-mode XML streams
        /// and the model's device parameters.
        /// </summary>
        public RelayCommand UploadConfig
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    LogBook.Add(LogCategory.Info, LogType.Debug, "Trigger upload configuration");

                    // A new dialog view model is built on each invocation, so no selections from a
                    // previous upload carry over.
                    this.UploadVM = new UploadConfigurationVM();

                    this.UploadVM.IsExpertModus = this.IsExpertModus;

                    DaliEcoConfigurationV1 currentConfiguration = new DaliEcoConfigurationV1();

                    // When no stream is stored for a key, that part of currentConfiguration keeps
                    // the default value set by its constructor.
                    if (this.dataModels.ContainsKey(this.CurrentMode.ToString()))
                    {
                        // Seek position one
                        this.dataModels[modeSelectionVM.SelectedMode.ToString()].Seek(0, SeekOrigin.Begin);

                        // Fill the mode dependent part of the configuration
                        XmlSerializer serializer = new XmlSerializer(this.model.DeParameters.ModeDependent.GetType());
                        // The stored stream is rewound first because an earlier read may have left
                        // its position at the end, and Deserialize reads from the current
                        // position.
                        currentConfiguration.ModeDependent = serializer.Deserialize(this.dataModels[modeSelectionVM.SelectedMode.ToString()]) as DaliecoModeDependentV1;
                    }

                    // The mode independent part comes from a single shared stream under
                    // IndependentXml, not from a per-mode entry.
                    if (this.dataModels.ContainsKey(IndependentXml))
                    {
                        // Seek position one
                        this.dataModels[IndependentXml].Seek(0, SeekOrigin.Begin);

                        // Fill the mode independent part of the configuration
                        XmlSerializer serializer = new XmlSerializer(this.model.DeParameters.ModeIndependent.GetType());
                        // The 'as' cast yields null rather than throwing if the stream holds
                        // another type.
                        currentConfiguration.ModeIndependent = serializer.Deserialize(this.dataModels[IndependentXml]) as DaliecoModeIndependentV1;
                    }

                    // Channel 2's advanced options need both StandBy2 availability and channel
                    // coupling; channel 1 needs only StandBy2 availability.
                    this.UploadVM.IsRegulatedModeCh1 = this.IsRegulatedMode;
                    this.UploadVM.IsRegulatedModeCh2 = this.LightRegulationCh2;
                    this.UploadVM.AdvancedCh1Enable = this.IsStandBy2Available;
                    this.UploadVM.AdvancedCh2Enable = this.IsStandBy2Available && this.ChannelCoupling;

                    // Create a data stream with the current configuration
                    using (MemoryStream configurationStream = new MemoryStream())
                    {
                        // The assembled configuration is serialized again and rewound so
                        // DALIecoParameterList can read it from the start.
                        new XmlSerializer(typeof(DaliEcoConfigurationV1)).Serialize(configurationStream, currentConfiguration);
                        configurationStream.Seek(0, SeekOrigin.Begin);

                        // Create a data stream with the device parameters of the model
                        using (MemoryStream deviceParametersStream = new MemoryStream())
                        {
                            // A second stream carries the model's full device parameters, giving
                            // DALIecoParameterList both the stored configuration and the live
                            // model.
                            new XmlSerializer(typeof(DaliEcoConfigurationV1)).Serialize(deviceParametersStream, this.model.DeParameters);
                            deviceParametersStream.Seek(0, SeekOrigin.Begin);

                            // Both streams are disposed when the using blocks end, right after
                            // this call returns.
                            this.UploadVM.ParameterList = DALIecoParameterList(configurationStream, deviceParametersStream);
                        }
                    }
                    // The dialog becomes visible only after its parameter list is set.
                    this.UploadVM.IsOpen = true;
                });
            }
        }

        /// <summary>
        /// Writes the model's key lock bytes to the master remote control for every key mode, one
        /// EEPROM write per mode. On full success a copy of the uploaded parameters is kept as
        /// latestUploadedMrcModel.
        /// </summary>
        public RelayCommand UploadKeyLocks
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    LogBook.Add(LogCategory.Info, LogType.Debug, "Trigger upload key locks");

                    try
                    {
                        // Busy and the progress flags are set before the task starts; they are
                        // cleared in the task's finally block, so they stay set until the transfer
                        // ends, not when this method returns.
                        this.StatusText = Properties.Resources.IDS_UploadKeyLocks;
                        this.ProgressIndeterminate = true;
                        this.Busy = true;

                        // The transfer runs on a background task; the outer try only sees failures
                        // while starting the task, and errors during the transfer are handled by
                        // the inner catch.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                // StartSequence is called before the null check below. If
                                // masterRemoteControl is null, this throws and goes to the catch,
                                // and EndSequence in finally is skipped.
                                this.masterRemoteControl.StartSequence();
                                IEnumerable<KeyDefinition.Keys> keys = Enum.GetValues(typeof(KeyDefinition.Keys)).OfType<KeyDefinition.Keys>();
                                // Each key takes three bytes at offset key*3, so the buffer holds
                                // three bytes per key enum value. Example: a key with value 2
                                // fills bytes 6 to 8.
                                byte[] buffer = new byte[keys.Count() * 3];
                                IEnumerable<KeyDefinition.KeyModes> modes = Enum.GetValues(typeof(KeyDefinition.KeyModes)).OfType<KeyDefinition.KeyModes>();
                                IOResult result = IOResult.Ack;

                                if (this.masterRemoteControl != null)
                                {
                                    // read data from each modus
                                    modes.ToList().ForEach(mode =>
                                    {
                                        // After the first mode whose write is not acknowledged,
                                        // the remaining modes are skipped. The buffer is reused
                                        // for each mode, and every key's three bytes are copied in
                                        // again before each write.
                                        if (result == IOResult.Ack)
                                        {
                                            // Go for all keys
                                            keys.ToList().ForEach(key =>
                                            {
                                                // Fill the buffer for each mode (REG, DIM)
                                                Array.Copy(model.MrcParameters[(byte)key][mode], 0, buffer, (int)key * 3, 3);
                                            });

                                            // Ansteuern der SPS plus Schreiben des Keylocks
                                            Syrovio.MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes keyLockAddress = keyLockAddresses[(int)mode];
                                            // The EEPROM address for each mode comes from
                                            // keyLockAddresses, indexed by the mode's enum value.
                                            result = this.masterRemoteControl.Write(keyLockAddress, buffer);
                                            // Formats the buffer as hex pairs for the log; for
                                            // example, bytes 0x0A and 0xFF become "0A FF".
                                            string message = string.Join(string.Empty, Array.ConvertAll<byte, string>(buffer, b => b.ToString("X2") + " ")).Trim();
                                            // Acknowledged writes are logged as Info and others as
                                            // Error, with the mode name and the result.
                                            LogBook.Add(result == IOResult.Ack ? LogCategory.Info : LogCategory.Error, LogType.Debug, string.Format("Upload Key lock {0}: {1}", mode.ToString(), result.ToString()), message);
                                        }
                                    });

                                    this.StatusText = string.Empty;
                                    this.ProgressIndeterminate = false;

                                    // Ack here means every mode was written and acknowledged,
                                    // since the loop stops at the first failure.
                                    if (result == IOResult.Ack)
                                    {
                                        // save uploaded parameters to use on undo reset
                                        using (MemoryStream mMS = new MemoryStream())
                                        {
                                            // Serializing and deserializing builds a separate
                                            // copy, so later edits to model.MrcParameters do not
                                            // change latestUploadedMrcModel.
                                            XmlSerializer serializer = new XmlSerializer(typeof(MasterRemoteControlConfigurationV1));
                                            serializer.Serialize(mMS, model.MrcParameters);
                                            mMS.Flush();
                                            mMS.Seek(0, SeekOrigin.Begin);
                                            this.latestUploadedMrcModel = serializer.Deserialize(mMS) as MasterRemoteControlConfigurationV1;
                                        }
                                        // Show info
                                        MessageBoxVM = new MessageBoxVM(Resources.IDS_UploadKeyLocks)
                                        {
                                            Finish = o => { },
                                            MessageBoxType = MessageBoxType.Info,
                                            MessageText = Resources.IDS_UploadKeyLocksSuccessful,
                                            IsOpen = true
                                        };

                                    }
                                    else
                                    {
                                        // Show info
                                        MessageBoxVM = new MessageBoxVM(Resources.IDS_UploadKeyLocks)
                                        {
                                            Finish = o => { },
                                            MessageBoxType = MessageBoxType.Error,
                                            MessageText = Resources.IDS_UploadKeyLocksFailed,
                                            IsOpen = true
                                        };
                                    }
                                }
                                else
                                {
                                    // Reports a missing remote control without attempting any
                                    // write.
                                    LogBook.Add(LogCategory.Error, LogType.Debug, "Upload key locks failed: No Master Remote connected!");

                                    // Show info
                                    MessageBoxVM = new MessageBoxVM(Resources.IDS_UploadKeyLocks)
                                    {
                                        Finish = o => { },
                                        MessageBoxType = MessageBoxType.Error,
                                        MessageText = Resources.IDS_UploadKeyLocksFailed,
                                        IsOpen = true
                                    };
                                }
                            }
                            catch (Exception ex)
                            {
                                // Only the exception message is logged; finally still ends the
                                // sequence and clears Busy.
                                LogBook.Add(LogCategory.Error, LogType.Debug, "Upload key locks failed", ex.Message);

                                MessageBoxVM = new MessageBoxVM(Resources.IDS_UploadKeyLocks)
                                {
                                    Finish = o => { },
                                    MessageBoxType = MessageBoxType.Error,
                                    MessageText = Resources.IDS_UploadKeyLocksFailed,
                                    IsOpen = true
                                };
                            }
                            finally
                            {
                                // EndSequence runs whenever a remote is connected, pairing with
                                // StartSequence even on failure. The busy state is cleared here
                                // after every outcome.
                                if (this.masterRemoteControl != null)
                                    this.masterRemoteControl.EndSequence();
                                // These run after success, failure and exception alike, so the
                                // undo and redo commands become available again.
                                this.StatusText = string.Empty;
                                this.ProgressIndeterminate = false;
                                this.Busy = false;
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // Reached only if setting the status flags or starting the task throws;
                        // Busy is cleared here because the task's finally will not run.
                        LogBook.Add(LogCategory.Error, LogType.Debug, "Upload key locks failed", ex.Message);

                        // Show info
                        MessageBoxVM = new MessageBoxVM(Resources.IDS_UploadKeyLocks)
                        {
                            Finish = o => { },
                            MessageBoxType = MessageBoxType.Error,
                            MessageText = Resources.IDS_UploadKeyLocksFailed,
                            IsOpen = true
                        };

                        // Same reset as in the task's finally block, since no task took ownership
                        // of these flags.
                        this.StatusText = string.Empty;
                        this.ProgressIndeterminate = false;
                        this.Busy = false;
                    }
                });
            }
        }

        /// <summary>
        /// Opens a new reset dialog for the remote control; the reset itself is done through
        /// ResetRemoteControlVM.
        /// </summary>
        public RelayCommand ResetRemoteControl
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    LogBook.Add(LogCategory.Info, LogType.Debug, "Trigger reset remote control");

                    this.ResetRemoteControlVM = new ResetRemoteControlVM();
                    this.ResetRemoteControlVM.IsOpen = true;
                });
            }
        }

        /// <summary>
        /// Opens a new download dialog; the configuration transfer is handled by
        /// DownloadConfigurationVM.
        /// </summary>
        public RelayCommand DownloadConfig
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    LogBook.Add(LogCategory.Info, LogType.Debug, "Trigger download configuration");

                    this.DownloadVM = new DownloadConfigurationVM();
                    this.DownloadVM.IsOpen = true;
                });
            }
        }

        /// <summary>
        /// Reads the key lock bytes of every mode from the remote control and checks them against
        /// the OEM key lock layout, then against the regular one. OEM data only turns on OEM mode;
        /// regular data is recorded in history as an undoable change; anything else is reported as
        /// a failure.
        /// </summary>
        public RelayCommand DownloadKeyLocks
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    LogBook.Add(LogCategory.Info, LogType.Debug, "Trigger download key locks");

                    try
                    {
                        this.StatusText = Properties.Resources.IDS_DownloadKeyLocks;
                        this.ProgressIndeterminate = true;
                        this.Busy = true;

                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                this.masterRemoteControl.StartSequence();
                                IEnumerable<KeyDefinition.Keys> keys = Enum.GetValues(typeof(KeyDefinition.Keys)).OfType<KeyDefinition.Keys>();
                                // The buffer is supplied by Read through its out parameter, once
                                // per mode.
                                byte[] buffer = null;
                                IEnumerable<KeyDefinition.KeyModes> modes = Enum.GetValues(typeof(KeyDefinition.KeyModes)).OfType<KeyDefinition.KeyModes>();
                                IOResult result = IOResult.Ack;

                                if (this.masterRemoteControl != null)
                                {
                                    // A fresh configuration object collects the downloaded bytes,
                                    // so the model is not touched until a history action is
                                    // recorded.
                                    MasterRemoteControlConfigurationV1 mrcParamsStream = new MasterRemoteControlConfigurationV1();

                                    // read data from each modus
                                    modes.ToList().ForEach(mode =>
                                    {
                                        // As in upload, the first non-acknowledged read stops the
                                        // remaining modes.
                                        if (result == IOResult.Ack)
                                        {
                                            // Ansteuern der SPS plus Auslesen Tastensperre
                                            Syrovio.MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes keyLockAddress = keyLockAddresses[(int)mode];
                                            // The EEPROM address for each mode comes from
                                            // keyLockAddresses, indexed by the mode's enum value.
                                            result = masterRemoteControl.Read(keyLockAddress, out buffer);

                                            // fill the result into the model object for each key
                                            keys.ToList().ForEach(key =>
                                            {
                                                // Takes each key's three bytes from offset key*3;
                                                // for example, key 1 gets bytes 3 to 5. If the
                                                // buffer is shorter, Take returns fewer bytes.
                                                mrcParamsStream[(byte)key][mode] = buffer.Skip((int)key * 3).Take(3).ToArray();
                                            });

                                            // Logs the raw bytes as space-separated hex pairs,
                                            // with Info or Error depending on whether the read was
                                            // acknowledged.
                                            string message = string.Join(string.Empty, Array.ConvertAll<byte, string>(buffer, b => b.ToString("X2") + " ")).Trim();
                                            LogBook.Add(result == IOResult.Ack ? LogCategory.Info : LogCategory.Error, LogType.Debug, string.Format("Download Key lock {0}: {1}", mode.ToString(), result.ToString()), message);
                                        }
                                    });

                                    // The OEM check runs first with its flag true, so data
                                    // matching the OEM layout never reaches the regular check
                                    // below.
                                    if (this.CheckKeyLocks(mrcParamsStream, OemModeKeylockXml, true))
                                    {
                                        if (!this.OemModeActive)
                                        {
                                            // keyLocks is reset and OEM mode switched on only when
                                            // OEM mode is not already active; nothing is recorded
                                            // in history on this path.
                                            this.keyLocks = null;
                                            this.OemModeActive = true;
                                        }
                                    }
                                    else if (this.CheckKeyLocks(mrcParamsStream, KeyLockXml, false))
                                    {
                                        // The downloaded object is marked as not OEM before
                                        // serialization, so that value is part of what history
                                        // records.
                                        mrcParamsStream.OemModeActive = false;
                                        MemoryStream mrcDownloadStream = new MemoryStream();
                                        XmlSerializer serializer = new XmlSerializer(typeof(MasterRemoteControlConfigurationV1));
                                        serializer.Serialize(mrcDownloadStream, mrcParamsStream);
                                        // Recorded under "HResetRemoteControlKeyLocks", so the
                                        // downloaded key locks can be undone like an edit.
                                        SetPropertyAction action = new SetPropertyAction(this, "HResetRemoteControlKeyLocks", mrcDownloadStream);
                                        historyManager.RecordAction(action);
                                        this.Changed = true;
                                    }
                                    else
                                    {
                                        LogBook.Add(LogCategory.Error, LogType.Debug, "Download key locks failed: Invalid parameters!");
                                        // Forcing Error makes the failure box appear below even if
                                        // every read was acknowledged.
                                        result = IOResult.Error;
                                    }

                                    this.StatusText = string.Empty;
                                    this.ProgressIndeterminate = false;

                                    // The success box appears only when all reads were
                                    // acknowledged and one of the two layout checks matched.
                                    if (result == IOResult.Ack)
                                    {
                                        // Show info
                                        MessageBoxVM = new MessageBoxVM(Resources.IDS_DownloadKeyLocks)
                                        {
                                            Finish = o => { },
                                            MessageBoxType = MessageBoxType.Info,
                                            MessageText = Resources.IDS_DownloadKeyLocksSuccessful,
                                            IsOpen = true
                                        };
                                    }
                                    else
                                    {
                                        LogBook.Add(LogCategory.Error, LogType.Debug, "Download key locks failed: Communication failed!");

                                        // Show info
                                        MessageBoxVM = new MessageBoxVM(Resources.IDS_DownloadKeyLocks)
                                        {
                                            Finish = o => { },
                                            MessageBoxType = MessageBoxType.Error,
                                            MessageText = Resources.IDS_DownloadKeyLocksFailed,
                                            IsOpen = true
                                        };
                                    }
                                }
                                else
                                {
                                    // Reports a missing remote control without reading anything.
                                    LogBook.Add(LogCategory.Error, LogType.Debug, "Download key locks failed: No Master Remote connected!");

                                    // Show info
                                    MessageBoxVM = new MessageBoxVM(Resources.IDS_DownloadKeyLocks)
                                    {
                                        Finish = o => { },
                                        MessageBoxType = MessageBoxType.Error,
                                        MessageText = Resources.IDS_DownloadKeyLocksFailed,
                                        IsOpen = true
                                    };
                                }
                            }
                            catch (Exception ex)
                            {
                                // Only the exception message is logged; finally still ends the
                                // sequence and clears the busy state.
                                LogBook.Add(LogCategory.Error, LogType.Debug, "Download key locks failed", ex.Message);

                                MessageBoxVM = new MessageBoxVM(Resources.IDS_DownloadKeyLocks)
                                {
                                    Finish = o => { },
                                    MessageBoxType = MessageBoxType.Error,
                                    MessageText = Resources.IDS_DownloadKeyLocksFailed,
                                    IsOpen = true
                                };
                            }
                            finally
                            {
                                // Runs after every outcome of the task, so the progress display
                                // and Busy are always reset when the transfer ends.
                                if (this.masterRemoteControl != null)
                                    this.masterRemoteControl.EndSequence();
                                this.StatusText = string.Empty;
                                this.ProgressIndeterminate = false;
                                this.Busy = false;
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // Reached only if the setup before the task or the task start throws; the
                        // flags are cleared here because the task's finally will not run.
                        LogBook.Add(LogCategory.Error, LogType.Debug, "Download key locks failed", ex.Message);

                        // Show info
                        MessageBoxVM = new MessageBoxVM(Resources.IDS_DownloadKeyLocks)
                        {
                            Finish = o => { },
                            MessageBoxType = MessageBoxType.Error,
                            MessageText = Resources.IDS_DownloadKeyLocksFailed,
                            IsOpen = true
                        };

                        this.StatusText = string.Empty;
                        this.ProgressIndeterminate = false;
                        this.Busy = false;
                    }
                });
            }
        }
    }
}
