/*
 * Runs the three master-remote commands of the main window view model: reset the remote, download
 * a PC buffer into the editor, and upload selected parameters to a PC buffer. Each command sets
 * StatusText, ProgressIndeterminate and Busy on the calling thread, does its device work on a Task
 * between StartSequence and EndSequence on the shared masterRemoteControl, then clears the flags
 * and reports through a new MessageBoxVM or dialog. Download turns buffer bytes through
 * PCBufferProtocol and DaliEcoProtocol into a name-to-value dictionary that AddParameterDictionary
 * merges into leaf XML elements; upload encodes such a dictionary the other way.
 */
using Syrovio.Dalieco.Backend.Model;
using Syrovio.MasterRemoteControl;
using Syrovio.MasterRemoteControl.Protocol;
using Syrovio.Port;
using Syrovio.Tools.History;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Dalieco.Protocol;
using Syrovio.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Syrovio.Dalieco.Backend.ViewModel
{
    public partial class MainWindowVM : BaseViewModel
    {
        /// <summary>
        /// Each read of this property builds a new RelayCommand. The command erases the PC1, PC2
        /// and recording buffers of the remote and then writes the key-lock bytes of every key
        /// mode, taken from the key-lock XML file in the data folder.
        /// </summary>
        public RelayCommand StartResetRemoteControl
        {
            get
            {
                // The command parameter p is not used; all inputs come from fields of the view
                // model.
                return new RelayCommand(new Action<object>((p) =>
                {
                    LogBook.Add(LogCategory.System, LogType.Start, "Start reset Master Remote Control");
                    try
                    {
                        // The busy flags are set on the calling thread before the task starts, so
                        // the UI shows the busy state at once; the task's finally block clears
                        // them again.
                        StatusText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_Reset;
                        ProgressIndeterminate = true;
                        Busy = true;
                        // The device work runs on a thread-pool task, so the command returns
                        // immediately. Exceptions inside the task go to the task's own catch, not
                        // to the outer catch below.
                        System.Threading.Tasks.Task.Factory.StartNew(new Action(() =>
                            {
                                try
                                {
                                    // A null masterRemoteControl means no remote is connected; the
                                    // else branch reports failure without any device call.
                                    if (masterRemoteControl != null)
                                    {
                                        // Every Erase and Write of the reset happens between this
                                        // StartSequence and the EndSequence in the finally block.
                                        masterRemoteControl.StartSequence();
                                        // The erase order is PC1, PC2, then recording data.
                                        MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes[] addressTypes  = new MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes[]
                                            {
                                                MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes.PC1Data,
                                                MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes.PC2Data,
                                                MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes.RecordingData
                                            };
                                        // bufferNames gives the log name of the address type at
                                        // the same index.
                                        string[] bufferNames = new string[] { "PC1", "PC2", "Macro" };

                                        // status starts as notYetUsed, so it is Ack only if a
                                        // device call returned Ack.
                                        IOResult status = IOResult.notYetUsed;
                                        // The loop stops at the first buffer that is not
                                        // acknowledged. For example, if PC2 fails, the recording
                                        // buffer is not erased, status keeps the PC2 result, the
                                        // key-lock step is skipped and the failure message is
                                        // shown.
                                        for (int i = 0; i < addressTypes.Length; i++)
                                        {
                                            status = masterRemoteControl.Erase(addressTypes[i]);
                                            // Acknowledged erasures are logged in the System
                                            // category, any other result as ErrorOrWarning.
                                            LogBook.Add(status == IOResult.Ack ? LogCategory.System : LogCategory.ErrorOrWarning
                                                , LogType.Start, string.Format("Erase {0} buffer: {1}", bufferNames[i]
                                                , status.ToString()));
                                            if (status != IOResult.Ack)
                                            {
                                                break;
                                            }
                                        }

                                        if (status == IOResult.Ack)
                                        {
                                            // The key count fixes the buffer size at three bytes
                                            // per key; for example, 10 keys give a 30-byte buffer.
                                            IEnumerable<MasterRemoteControl.KeyDefinition.Keys> keys = Enum.GetValues(typeof(MasterRemoteControl.KeyDefinition.Keys))
                                                .OfType<MasterRemoteControl.KeyDefinition.Keys>();

                                            // One buffer is reused for every key mode; each mode
                                            // overwrites the key slots before its own Write.
                                            byte[] data = new byte[keys.Count() * 3];

                                            IEnumerable<MasterRemoteControl.KeyDefinition.KeyModes> keyModes = Enum.GetValues(typeof(MasterRemoteControl.KeyDefinition.KeyModes))
                                                .OfType<MasterRemoteControl.KeyDefinition.KeyModes>();

                                            // Set to Ack so the mode loop below runs; each Write
                                            // then replaces it with its own result.
                                            status = IOResult.Ack;
                                            // The path is resolved against the folder of the
                                            // executing assembly rather than the working
                                            // directory.
                                            string filePath = Path.Combine(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                                                , DataFolder), KeyLockXml);
                                            MasterRemoteControlConfigurationV1 mrcParameters = new MasterRemoteControlConfigurationV1();
                                            // FileMode.Open throws if the file is missing. That
                                            // exception ends in the task's catch with the failure
                                            // message, after the three buffers have already been
                                            // erased.
                                            using (FileStream stream = new FileStream(filePath, System.IO.FileMode.Open, FileAccess.Read))
                                            {
                                                XmlSerializer serializer = new XmlSerializer(typeof(MasterRemoteControlConfigurationV1));

                                                mrcParameters = serializer.Deserialize(stream) as MasterRemoteControlConfigurationV1;

                                                MemoryStream memStream = new MemoryStream();
                                                serializer.Serialize(memStream, mrcParameters);
                                            }

                                            // Modes are handled in enum order. Once a Write is not
                                            // acknowledged, the status check skips the copy and
                                            // Write for every later mode.
                                            keyModes.ToList().ForEach(new Action<MasterRemoteControl.KeyDefinition.KeyModes>(mode =>
                                                {
                                                    if (status == IOResult.Ack)
                                                    {
                                                        keys.ToList().ForEach(new Action<MasterRemoteControl.KeyDefinition.Keys>(key =>
                                                            {
                                                                // Each key contributes the three bytes that
                                                                // mrcParameters holds for its byte value and the
                                                                // current mode, placed at offset key value times
                                                                // three. For example, a key with value 4 fills bytes
                                                                // 12 to 14.
                                                                Array.Copy(mrcParameters[(byte)key][mode], 0
                                                                    , data, (int)key * 3, 3);
                                                            }
                                                            ));

                                                        // keyLockAddresses is indexed by the numeric value
                                                        // of the mode, so its entries must follow the order
                                                        // of the KeyModes values.
                                                        MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes keylockAddresses = MainWindowVM.keyLockAddresses[(int)mode];
                                                        status = masterRemoteControl.Write(keylockAddresses, data);

                                                        // Hex dump of the written bytes for the log entry;
                                                        // for example, bytes 0x0A and 0xFF become "0A FF".
                                                        string dataOutput = string.Join(string.Empty, Array.ConvertAll<Byte, string>(data, new Converter<Byte, string>(delegate(Byte b)
                                {
                                    return b.ToString("X2") + " ";
                                }))).Trim();

                                                        // Each mode is logged with its Write result, and the
                                                        // hex dump is added as detail.
                                                        LogBook.Add(status == IOResult.Ack ? LogCategory.System : LogCategory.ErrorOrWarning
                               , LogType.Start, string.Format("Erase Key lock {0}: {1}", mode.ToString(), status.ToString())
                               ,dataOutput);
                                                    }
                                                }));
                                        }

                                        // Cleared before the message box opens; the finally block
                                        // clears them again on every path.
                                        StatusText = string.Empty;
                                        ProgressIndeterminate = false;

                                        // Success requires all three erasures and every key-lock
                                        // write to be acknowledged.
                                        if (status == IOResult.Ack)
                                        {
                                            this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_Reset);
                                            // Finish is an empty callback, so closing the box
                                            // triggers nothing further.
                                            this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                                            this.MessageBoxVM.MessageBoxType = MessageBoxType.Info;
                                            this.MessageBoxVM.MessageText = Properties.Resources.IDS_ResetSuccessful;
                                            this.MessageBoxVM.IsOpen = true;
                                        }
                                        else
                                        {
                                            this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_Reset);
                                            this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                                            this.MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                                            this.MessageBoxVM.MessageText = Properties.Resources.IDS_ResetFailed;
                                            this.MessageBoxVM.IsOpen = true;
                                        }
                                    }
                                    else
                                    {
                                        // Without a remote, no Erase is attempted, and the finally
                                        // block skips EndSequence through the same null check.
                                        LogBook.Add(LogCategory.ErrorOrWarning, LogType.Start, "Reset failed: No Master Remote connected!");
                                        this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_Reset);
                                        this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                                        this.MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                                        this.MessageBoxVM.MessageText = Properties.Resources.IDS_ResetFailed;
                                        this.MessageBoxVM.IsOpen = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any exception inside the task, including a missing or
                                    // malformed key-lock file, ends here with the reset failure
                                    // message.
                                    LogBook.Add(LogCategory.ErrorOrWarning, LogType.Start, "Reset encoding failed", ex.Message);
                                    this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_Reset);
                                    this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                                    this.MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                                    this.MessageBoxVM.MessageText = Properties.Resources.IDS_ResetFailed;
                                    this.MessageBoxVM.IsOpen = true;
                                }
                                finally
                                {
                                    // EndSequence runs after an exception too, so a failed reset
                                    // does not leave the sequence started.
                                    if (masterRemoteControl != null)
                                    {
                                        masterRemoteControl.EndSequence();
                                    }
                                    StatusText = string.Empty;
                                    ProgressIndeterminate = false;
                                    Busy = false;
                                }

                            }));
                    }
                    catch (Exception ex)
                    {
                        // This catch only sees exceptions raised before or while the task is
                        // started, not those thrown inside it.
                        LogBook.Add(LogCategory.ErrorOrWarning, LogType.Start, "Reset encoding failed", ex.Message);
                        this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_Reset);
                        this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                        this.MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                        this.MessageBoxVM.MessageText = Properties.Resources.IDS_ResetFailed;
                        this.MessageBoxVM.IsOpen = true;
                        StatusText = string.Empty;
                        ProgressIndeterminate = false;
                        Busy = false;
                    }
                }));
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand that reads the PC buffer chosen in the download
        /// dialog. It decodes the buffer into named parameters and either merges them into the
        /// mode's configuration as a recorded HDeParameters change or shows them in a separate list
        /// dialog.
        /// </summary>
        public RelayCommand StartDownload
        {
            get
            {
                return new RelayCommand(new Action<object>((p) =>
                {
                    LogBook.Add(LogCategory.System, LogType.Start, "Start download configuration");
                    try
                    {
                        StatusText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_DownloadConfig;
                        ProgressIndeterminate = true;
                        Busy = true;
                        System.Threading.Tasks.Task.Factory.StartNew(new Action(() =>
                            {
                                try
                                {
                                    // downlaod options: PC1 or PC2
                                    TargetType target = DownloadVM.DownloadToPC1
                                        ? TargetType.PC1
                                        : TargetType.PC2;

                                    // A null masterRemoteControl means no remote is connected; the
                                    // else branch reports failure.
                                    if (masterRemoteControl != null)
                                    {
                                        IOResult status = IOResult.notYetUsed;
                                        try
                                        {
                                            // The sequence is ended once after decoding and again
                                            // in the finally block below, which runs on every path
                                            // through this try.
                                            masterRemoteControl.StartSequence();
                                            byte[] data = null;
                                            // Read returns the result code and fills data with the
                                            // buffer contents of the chosen PC target.
                                            status = masterRemoteControl.Read(target == TargetType.PC1
                                                ? MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes.PC1Data
                                                : MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes.PC2Data
                                                , out data);

                                            // Hex dump of the raw buffer, logged before the result
                                            // is checked, with bytes separated by single spaces.
                                            string dataOuput = string.Join(string.Empty, Array.ConvertAll<Byte, string>(data, new Converter<Byte, string>(delegate(Byte b)
                        {
                            return b.ToString("X2") + " ";
                        }))).Trim();
                                            
                                            LogBook.Add(LogCategory.System, LogType.Start, string.Format("{0} buffer:", target.ToString()),dataOuput );

                                            // When the read is not acknowledged, isEmpty separates
                                            // an empty buffer (info message) from a failure (error
                                            // message). showParameterList picks the list dialog
                                            // over the success message when the read is
                                            // acknowledged.
                                            bool isEmpty = false;
                                            bool showParameterList = false;
                                            if (status == IOResult.Ack)
                                            {
                                                try
                                                {
                                                    // A buffer that fails to decode with
                                                    // InvalidDataException is caught below and reported
                                                    // as a failure.
                                                    IEnumerable<PCBufferProtocol.Entry> protocol = Syrovio.MasterRemoteControl.Protocol.PCBufferProtocol.Decode(data);

                                                    // A null or empty entry list counts as an empty
                                                    // buffer, not as an error.
                                                    if (protocol != null && protocol.Count() != 0)
                                                    {
                                                        // Each entry maps field by field: Id to ID, Command
                                                        // to Coding and Data to Data. StartUpload maps the
                                                        // same fields in the reverse direction.
                                                        IEnumerable<ProtocolItem> parameterProtocol = protocol.Select(k =>
                                                            new ProtocolItem(k.Id, k.Command, k.Data));
                                                        string ausgabe = string.Join(string.Empty, Array.ConvertAll<ProtocolItem, String>(parameterProtocol.ToArray(), new Converter<ProtocolItem, String>(delegate(ProtocolItem prot)
                            {
                                // Each item is written as hex "ID, Coding, Data; ", for example
                                // "01, 20, 05; ".
                                return prot.ID.ToString("X2") + ", " + prot.Coding.ToString("X2") + ", " + prot.Data.ToString("X2") + "; ";
                            })));

                                                        LogBook.Add(LogCategory.System, LogType.Start, "Protocols:", ausgabe);

                                                        // The decoded dictionary is keyed by parameter name;
                                                        // these keys are matched against XML element names
                                                        // below.
                                                        Dictionary<string, string> parameterList = DaliEcoProtocol.Decode(parameterProtocol);

                                                        ausgabe = string.Join(string.Empty, Array.ConvertAll<KeyValuePair<string, string>, String>(parameterList.ToArray(), new Converter<KeyValuePair<string, string>, String>(delegate(KeyValuePair<string, string> par)
                            {
                                // Each pair is written as "Key: Value; ".
                                return par.Key + ": " + par.Value + "; ";
                            })));

                                                        LogBook.Add(LogCategory.System, LogType.Start, "Parameter list:", ausgabe);

                                                        // A Mode entry selects the path that rebuilds the
                                                        // full configuration; without it the values only go
                                                        // to the list dialog.
                                                        if (parameterList.ContainsKey("Mode"))
                                                        {
                                                            // The Mode text is parsed as an int, narrowed to a
                                                            // byte and cast to Modes; the enum name is the key
                                                            // into dataModels. For example, "2" selects the
                                                            // stream stored under the name of Modes value 2.
                                                            // Non-numeric text throws and ends in the catch
                                                            // below.
                                                            string modeName = ((DaliEcoConfigurationV1.Modes)(byte)Convert.ToInt32(parameterList["Mode"])).ToString();

                                                            // The configuration is assembled from a
                                                            // mode-dependent part chosen by modeName and the
                                                            // shared mode-independent part.
                                                            DaliEcoConfigurationV1 configuration = new DaliEcoConfigurationV1();

                                                            MemoryStream memStream = new MemoryStream();

                                                            XmlSerializer serializer = new XmlSerializer(typeof(DaliecoModeDependentV1));
                                                            // The streams in dataModels are kept and read
                                                            // repeatedly, so each is rewound to its start before
                                                            // deserializing.
                                                            dataModels[modeName].Seek(0L, SeekOrigin.Begin);

                                                            configuration.ModeDependent = serializer.Deserialize(dataModels[modeName]) as DaliecoModeDependentV1;

                                                            serializer = new XmlSerializer(typeof(DaliecoModeIndependentV1));
                                                            dataModels[IndependentXml].Seek(0L, SeekOrigin.Begin);
                                                            configuration.ModeIndependent = serializer.Deserialize(dataModels[IndependentXml]) as DaliecoModeIndependentV1;

                                                            // The assembled configuration is serialized to XML
                                                            // so that its leaf elements can be matched by name
                                                            // to the decoded parameters.
                                                            serializer = new XmlSerializer(typeof(DaliEcoConfigurationV1));

                                                            serializer.Serialize(memStream, configuration);
                                                            memStream.Seek(0L, SeekOrigin.Begin);

                                                            XDocument document = XDocument.Load(memStream);
                                                            // Descendants() returns elements only, so this keeps
                                                            // the elements that have no child elements, which
                                                            // are the ones holding parameter values.
                                                            IEnumerable<XElement> nodes = document.Descendants().Where(node => node.Descendants().Count() == 0);

                                                            Dictionary<string, DALIecoParameter> parameters = new Dictionary<string, DALIecoParameter>();

                                                            // Only leaves whose element name equals a decoded
                                                            // key get the downloaded value; every other leaf
                                                            // keeps the value from the mode template.
                                                            nodes.ToList().ForEach(new Action<XElement>(item =>
                                                                {
                                                                    string name = item.Name.ToString();
                                                                    if (parameterList.ContainsKey(name))
                                                                    {
                                                                        AddParameterDictionary(name, parameterList, ref parameters, item);
                                                                    }
                                                                }));

                                                            // The edited XDocument, not the first stream,
                                                            // carries the downloaded values, so it is saved into
                                                            // a fresh stream.
                                                            memStream = new MemoryStream();
                                                            document.Save(memStream);
                                                            memStream.Seek(0L, SeekOrigin.Begin);
                                                            // An XmlDocument is loaded from the same stream only
                                                            // to log the resulting XML text.
                                                            XmlDocument doc = new XmlDocument();
                                                            doc.Load(memStream);

                                                            LogBook.Add(LogCategory.System, LogType.Start, doc.OuterXml);

                                                            // The new configuration stream is passed to a
                                                            // SetPropertyAction naming HDeParameters and
                                                            // recorded in historyManager rather than assigned
                                                            // directly.
                                                            SetPropertyAction action = new SetPropertyAction(this, "HDeParameters", memStream, false);
                                                            historyManager.RecordAction(action);

                                                            // Marks the editor content as changed after the
                                                            // configuration has been replaced.
                                                            Changed = true;
                                                        }
                                                        else
                                                        {
                                                            // Without Mode, the downloaded values are not
                                                            // applied to the editor; they fill a
                                                            // DownloadedConfigurationVM that is opened below if
                                                            // the read was acknowledged.
                                                            showParameterList = true;
                                                            DownloadedVM = new DownloadedConfigurationVM(IsRegulatedMode);
                                                            MemoryStream memStream = new MemoryStream();
                                                            XmlSerializer serializer = new XmlSerializer(typeof(DaliEcoConfigurationV1));
                                                            // model.DeParameters is serialized into a separate
                                                            // XML copy, so the Value edits made by
                                                            // AddParameterDictionary here leave the model itself
                                                            // unchanged.
                                                            serializer.Serialize(memStream, model.DeParameters);
                                                            memStream.Seek(0L, SeekOrigin.Begin);
                                                            XDocument document = XDocument.Load(memStream);
                                                            IEnumerable<XElement> nodes = document.Descendants().Where(node => node.Descendants().Count() == 0);

                                                            Dictionary<string, DALIecoParameter> parameters = new Dictionary<string, DALIecoParameter>();

                                                            nodes.ToList().ForEach(new Action<XElement>(item =>
                                                                {
                                                                    string name = item.Name.ToString();
                                                                    if (parameterList.ContainsKey(name))
                                                                    {
                                                                        AddParameterDictionary(name, parameterList, ref parameters, item);
                                                                    }
                                                                }));

                                                            // The dialog receives the matched parameters keyed
                                                            // by element name.
                                                            DownloadedVM.ParameterList = parameters;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // For an empty buffer, status is changed away from
                                                        // Ack, so the result branch below skips success, and
                                                        // isEmpty selects the info message.
                                                        isEmpty = true;
                                                        status = IOResult.notYetUsed;
                                                    }
                                                }
                                                catch (InvalidDataException ex)
                                                {
                                                    LogBook.Add(LogType.Start, ex);
                                                    // A malformed buffer is logged and reported through
                                                    // the error message, because status is no longer
                                                    // Ack.
                                                    status = IOResult.notYetUsed;
                                                }
                                            }
                                            masterRemoteControl.EndSequence();

                                            StatusText = string.Empty;
                                            ProgressIndeterminate = false;

                                            // The final result is logged after any change from
                                            // decoding, so an empty or malformed buffer shows as
                                            // notYetUsed here.
                                            LogBook.Add(LogCategory.System, LogType.Start, string.Format("Read from master remote: {0}", status.ToString()));

                                            // Acknowledged read with an applied configuration
                                            // gives the success box; with a list, the list dialog
                                            // opens instead.
                                            if (status == IOResult.Ack)
                                            {
                                                if (!showParameterList)
                                                {
                                                    this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_DownloadConfig);
                                                    this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                                                    this.MessageBoxVM.MessageBoxType = MessageBoxType.Info;
                                                    this.MessageBoxVM.MessageText = Properties.Resources.IDS_DownloadConfigSuccessful;
                                                    this.MessageBoxVM.IsOpen = true;
                                                }
                                                else
                                                {
                                                    // DownloadedVM is only assigned on the list path, so
                                                    // this null check covers a list that was never
                                                    // built.
                                                    if (DownloadedVM != null)
                                                    {
                                                        DownloadedVM.IsOpen = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_DownloadConfig);
                                                this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                                                // An empty buffer is reported as information rather
                                                // than as an error.
                                                if (isEmpty)
                                                {
                                                    this.MessageBoxVM.MessageBoxType = MessageBoxType.Info;
                                                    this.MessageBoxVM.MessageText = Properties.Resources.IDS_DownloadEmptyConfig;
                                                }
                                                else
                                                {
                                                    this.MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                                                    this.MessageBoxVM.MessageText = Properties.Resources.IDS_DownloadConfigFailed;
                                                }
                                                this.MessageBoxVM.IsOpen = true;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Exceptions from reading, logging or decoding, other
                                            // than InvalidDataException, end here with the
                                            // download failure message.
                                            LogBook.Add(LogCategory.System, LogType.Start, "Read from master remote failed", ex.Message);
                                            StatusText = string.Empty;
                                            ProgressIndeterminate = false;
                                            this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_DownloadConfig);
                                            this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                                            this.MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                                            this.MessageBoxVM.MessageText = Properties.Resources.IDS_DownloadConfigFailed;
                                            this.MessageBoxVM.IsOpen = true;
                                        }
                                        finally
                                        {
                                            masterRemoteControl.EndSequence();
                                        }
                                    }
                                    else
                                    {
                                        // Without a remote, no Read is attempted.
                                        LogBook.Add(LogCategory.ErrorOrWarning, LogType.Start, "Read from master remote failed: No Master Remote connected!");
                                        this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_DownloadConfig);
                                        this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                                        this.MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                                        this.MessageBoxVM.MessageText = Properties.Resources.IDS_DownloadConfigFailed;
                                        this.MessageBoxVM.IsOpen = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Exceptions raised outside the inner try, such as while
                                    // reading the target choice from DownloadVM, are only logged
                                    // here; no message box is opened.
                                    LogBook.Add(LogCategory.System, LogType.Start, "Configuration encoding failed", ex.Message);
                                }
                                finally
                                {
                                    // Clears the busy state on every path through the task.
                                    StatusText = string.Empty;
                                    ProgressIndeterminate = false;
                                    Busy = false;
                                }

                            }));
                    }
                    catch (Exception ex)
                    {

                        // Only exceptions raised before or while the task is started reach this
                        // catch.
                        LogBook.Add(LogCategory.ErrorOrWarning, LogType.Start, "Write to master remote failed", ex.Message);
                        this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_DownloadConfig);
                        this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                        this.MessageBoxVM.MessageBoxType = MessageBoxType.Error;
                        this.MessageBoxVM.MessageText = Properties.Resources.IDS_DownloadConfigFailed;
                        this.MessageBoxVM.IsOpen = true;
                        StatusText = string.Empty;
                        ProgressIndeterminate = false;
                        Busy = false;
                    }
                }));
            }
        }

        /// <summary>
        /// Encodes the parameters selected in the upload dialog and writes them to the chosen PC
        /// buffer of the remote; the mirror of StartDownload.
        /// </summary>
        public RelayCommand StartUpload
        {
            // Each read builds a new RelayCommand; its action ignores the parameter p.
            get
            {
                return new RelayCommand(new Action<object>((p) =>
                {
                    LogBook.Add(LogCategory.System, LogType.Start, "Start upload configuration");
                    // The busy flags are set on the calling thread before the task starts; the
                    // task's finally block clears them.
                    StatusText = Syrovio.Dalieco.Backend.Properties.Resources.IDS_UploadConfig;
                    ProgressIndeterminate = true;
                    Busy = true;
                    // The encoding and the device write run on a thread-pool task, so the command
                    // returns immediately.
                    System.Threading.Tasks.Task.Factory.StartNew(new Action(() =>
                        {
                            // Declared outside the try so that the finally log and the message box
                            // after it see the last result. It stays notYetUsed if an exception
                            // occurs before Write returns.
                            IOResult status = IOResult.notYetUsed;
                            try
                            {
                                // upload options: PC1 or PC2
                                TargetType target = UploadVM.UploadToPC1
                                    ? TargetType.PC1
                                    : TargetType.PC2;

                                // A config byte carries its value in the low nibble and its selected
                                // bits in the high nibble, as AddParameterDictionary reads it back.
                                Dictionary<string, string> parameterList = UploadVM.ParameterList.Where(k => k.Value.IsSelected).ToDictionary(k => k.Key, k => k.Value is DALIecoMultiParameter
                                    ? ((byte.Parse(k.Value.Node.Attribute("Value").Value) & 0x0F) | (k.Value as DALIecoMultiParameter).SelectedBits.Select((bit, i) => bit ? 0x10 << i : 0).Sum()).ToString()
                                    : k.Value.Node.Attribute("Value").Value);

                                // The dictionary above holds only the selected parameters. For
                                // example, a multi-parameter with Value 5 and SelectedBits true,
                                // false, true, false gives 5 | 0x10 | 0x40 = 85 and is sent as
                                // "85". ControlID is copied into DaliEcoProtocol before Encode
                                // runs.
                                DaliEcoProtocol.ControlID = ControlID;
                                // DaliEcoProtocol.Encode turns the name-to-value dictionary for
                                // the target into items. Each item's ID, Coding and Data become a
                                // PCBufferProtocol.Entry, and PCBufferProtocol.Encode packs the
                                // entries into the buffer bytes.
                                byte[] data = PCBufferProtocol.Encode(DaliEcoProtocol.Encode(target, parameterList)
                                    .Select(k => new PCBufferProtocol.Entry(k.ID, k.Coding, k.Data)));
                                // The encoded buffer is logged as hex bytes separated by single
                                // spaces before it is written.
                                LogBook.Add(LogCategory.System, LogType.Start, string.Format("{0} buffer:", target.ToString()), string.Join(" ", data.Select(b => b.ToString("X2"))));

                                // The try/finally ensures EndSequence follows StartSequence even
                                // if Write throws; that exception then reaches the outer catch.
                                masterRemoteControl.StartSequence();
                                try
                                {
                                    status = masterRemoteControl.Write(target == TargetType.PC1
                                        ? MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes.PC1Data
                                        : MasterRemoteControl.MasterRemoteControl.EEPROMAddressTypes.PC2Data
                                        , data);
                                }
                                finally
                                {
                                    masterRemoteControl.EndSequence();
                                }

                                // Only an acknowledged write replaces latestUploadedDaliEcoModel;
                                // a failed write keeps the previous copy.
                                if (status == IOResult.Ack)
                                {
                                    // A copy of the written configuration for the diagnose data of the
                                    // about dialog.
                                    latestUploadedDaliEcoModel = new XmlSerializer(typeof(DaliEcoConfigurationV1)).Deserialize(HDeParameters) as DaliEcoConfigurationV1;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Failures in encoding, writing or copying the model are logged
                                // here; the message box below still reports the current status.
                                LogBook.Add(LogCategory.ErrorOrWarning, LogType.Start, "Write to master remote failed", ex.Message);
                            }
                            finally
                            {
                                // Logged in finally, so every outcome records the status,
                                // including notYetUsed after an early exception.
                                LogBook.Add(LogCategory.System, LogType.Start, string.Format("Write to master remote: {0}", status.ToString()));
                                StatusText = string.Empty;
                                ProgressIndeterminate = false;
                                Busy = false;
                            }

                            // The box is built after the finally block, so it appears on every
                            // path. An Ack status picks the info type and success text; any other
                            // status picks the error type and failure text.
                            this.MessageBoxVM = new MessageBoxVM(Properties.Resources.IDS_UploadConfig);
                            this.MessageBoxVM.Finish = new Action<object>(delegate(object o) { });
                            this.MessageBoxVM.MessageBoxType = status == IOResult.Ack ? MessageBoxType.Info : MessageBoxType.Error;
                            this.MessageBoxVM.MessageText = status == IOResult.Ack
                                ? Properties.Resources.IDS_UploadConfigSuccessful
                                : Properties.Resources.IDS_UploadConfigFailed;
                            this.MessageBoxVM.IsOpen = true;
                        }));
                }));
            }
        }

        /// <summary>
        /// Writes one decoded value into the Value attribute of a leaf element and registers that
        /// element in parameters under its name. ConfigByte1 and ConfigByte2 are split: bits 4 to 7
        /// become the four flags of a DALIecoMultiParameter, and bits 0 to 3 become the element
        /// value. StartUpload recombines the two parts.
        /// </summary>
        static private void AddParameterDictionary(string name, Dictionary<string, string> parameterList, ref Dictionary<string, DALIecoParameter> parameters, XElement item)
        {    
            if(name == "ConfigByte1" || name == "ConfigByte2")
            {
                byte flags = 0;
                // A value that does not parse as a byte (0 to 255), or a name already registered,
                // leaves both the element and the dictionary unchanged. For example, "85" is 0x55:
                // bits 0x10 and 0x40 are set, so the flags are true, false, true, false, and the
                // low nibble gives Value "5".
                if (byte.TryParse(parameterList[name], out flags) && !parameters.ContainsKey(name))
                {
                    parameters.Add(name, new DALIecoMultiParameter((flags & 0x10) > 0, (flags & 0x20) > 0, (flags & 0x40) > 0, (flags & 0x80) > 0));

                    item.Attribute("Value").Value = (flags & 0x0F).ToString();
                    // Node ties the parameter to the element whose Value attribute StartUpload
                    // reads back.
                    parameters[name].Node = item;
                }
            }
            else
            {
                // Other parameters take the decoded string unchanged, and it is written to every
                // matching element even when the name is already registered. Only the first
                // element with a given name is kept as Node.
                item.Attribute("Value").Value = parameterList[name];

                if (!parameters.ContainsKey(name))
                {
                    parameters.Add(name, new DALIecoParameter(true));
                    parameters[name].Node = item;
                }
            }
        }
    }
}
