using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Timers;
using LORNEBEX;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel;
using Timer = System.Timers.Timer;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// NFC inventory service class
    /// </summary>
    public class NFCInventoryService : IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Reader status: OK
        /// </summary>
        private const int StatusOkay = 0;

        /// <summary>
        /// Reader status: more data
        /// </summary>
        private const int StatusMoreData = 148;

        /// <summary>
        /// Error code text of a disconnected reader port
        /// </summary>
        private const string ReaderPortDisconnectedCode = "536870908";

        /// <summary>
        /// Table data id of the serial number
        /// </summary>
        private const long TableDataSerialNumber = 134217730L;

        /// <summary>
        /// Table data id of the tag type
        /// </summary>
        private const long TableDataTagType = 134217729L;

        /// <summary>
        /// Table data id of the IC reference
        /// </summary>
        private const long TableDataIcRef = 134217742L;

        /// <summary>
        /// Feig NFC Reader
        /// </summary>
        private FedmIscReader feigNFCReader;

        /// <summary>
        /// Keep track of the number of ticks that have occurred since the interval was last reset
        /// </summary>
        private Timer pollingTimer;

        /// <summary>
        /// Tags collection
        /// </summary>
        private List<NFCTagInfo> tagsCollection = new List<NFCTagInfo>();

        /// <summary>
        /// Thread to scan NFC tags
        /// </summary>
        private Thread scanTagThread = null;

        /// <summary>
        /// Reads scans NFC tag
        /// </summary>
        private object activeReader = new object();

        /// <summary>
        /// NFC inventory results event handler
        /// </summary>
        private NFCInventoryResultsEventHandler nfcResultEventHandler;

        /// <summary>
        /// Nfc unit
        /// </summary>
        private INFCUnit nfcUnit;

        /// <summary>
        /// ASyncOperation
        /// </summary>
        private AsyncOperation asyncOperation = null;

        /// <summary>
        /// Is Scanning Enabled
        /// </summary>
        private bool isScanningEnabled;

        /// <summary>
        /// Is Waiting For Luminaire To Be Removed
        /// </summary>
        private bool isWaitingForLuminaireToBeRemoved;

        #endregion Member Variables

        #region Events

        /// <summary>
        /// Delegate LastError
        /// </summary>
        /// <param name="err">Error</param>
        private delegate void DelegateLastError(string err);

        /// <summary>
        /// Delegate TagChanged
        /// </summary>
        /// <param name="serialNumber">Serial number</param>
        /// <param name="tagType">Tag type</param>
        /// <param name="icRef">The ic ref.</param>
        private delegate void DelegateTagChanged(string[] serialNumber, byte[] tagType, byte[] icRef);

        /// <summary>
        /// Delegate NoTag
        /// </summary>
        /// <param name="readerStatus">Reader status</param>
        private delegate void DelegateNoTag(int readerStatus);

        /// <summary>
        /// Delegate Reader Disconnected
        /// </summary>
        /// <param name="err">Error</param>
        private delegate void DelegateReaderDisconnected(string err);

        /// <summary>
        /// Invent-ory Progress
        /// </summary>
        public event EventHandler<BoolEventArgs> InventoryProgress;

        #endregion Events

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NFCInventoryService" /> class.
        /// </summary>
        /// <param name="feigReader">Feig reader</param>
        /// <param name="nfcUnit">Nfc unit</param>
        public NFCInventoryService(FedmIscReader feigReader, INFCUnit nfcUnit)
        {
            // The reader is shared with the caller; this service sends commands on it but never
            // disposes it.
            this.feigNFCReader = feigReader;
            this.nfcUnit = nfcUnit;
            // Captures the creating thread's synchronization context so that results posted from
            // the scan thread reach the handler on that thread.
            this.asyncOperation = System.ComponentModel.AsyncOperationManager.CreateOperation(null);
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            // Only the polling timer is released; a running scan thread is left alone here and has
            // to be ended with Stop.
            this.Dispose(true);
        }

        /// <summary>
        /// NFCs the inventory host setup.
        /// </summary>
        /// <param name="nfcResultEventHandler">The NFC result event handler.</param>
        /// <param name="isWaitingForLuminaireToBeRemoved">Is Waiting For Luminaire To Be Removed</param>
        /// <returns>Is success or fail</returns>
        public bool Start(NFCInventoryResultsEventHandler nfcResultEventHandler, bool isWaitingForLuminaireToBeRemoved)
        {
            // The handler must be set before scanning starts, because the scan thread reports
            // through it.
            this.nfcResultEventHandler = nfcResultEventHandler;
            this.isWaitingForLuminaireToBeRemoved = isWaitingForLuminaireToBeRemoved;
            // The 20000 ms interval is the polling timer's lifetime; once it elapses the timer is
            // stopped and nulled, and the scan loop ends.
            this.ScanNFCTags(20000);
            // Always true; reader failures come back later through the result handler, not through
            // this return value.
            return true;
        }

        /// <summary>
        /// Cancel
        /// </summary>
        public void Stop()
        {
            try
            {
                // Cleared first, so a stabilization loop that is still running returns false on
                // its next pass instead of sending another inventory.
                this.isScanningEnabled = false;
                // Cancelled is reported before the timer and thread are torn down, so the handler
                // sees it even if the interrupt throws.
                this.nfcResultEventHandler.Invoke(NFCInventoryResult.Cancelled, null);
                if (this.pollingTimer != null)
                {
                    this.pollingTimer.Stop();
                    this.pollingTimer = null;
                }

                if (this.scanTagThread != null)
                {
                    // Interrupting stops the thread at its next wait, not in a reader command; both
                    // exception handlers below swallow whatever this raises.
                    this.scanTagThread.Interrupt();
                    this.scanTagThread = null;
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception)
            {
            }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="disposing">Is disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.pollingTimer != null)
                {
                    this.pollingTimer.Dispose();
                }
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Tags changed.
        /// </summary>
        /// <param name="serialNumbers">serial numbers.</param>
        /// <param name="tagType">The tag type.</param>
        /// <param name="ic_ref">IC Ref number.</param>
        private void TagChanged(string[] serialNumbers, byte[] tagType, byte[] ic_ref)
        {
            // Changes to the unit's container are visible to its owner; a freshly created
            // container is local only and is dropped when the method returns.
            ControlGearContainer controlGears = nfcUnit.LuminaireDevice.ControlGearContainer;

            // With more than one tag, nothing is rebuilt and the previous tag list is passed along
            // with MultipleTagFound.
            if (serialNumbers.Length > 1)
            {
                StopTimer();
                nfcResultEventHandler.Invoke(NFCInventoryResult.MultipleTagFound, tagsCollection);
                return;
            }

            if (controlGears == null)
            {
                controlGears = new ControlGearContainer();
            }
            else
            {
                controlGears.Clear();
            }

            // The list is rebuilt from this reading alone; a duplicated serial is kept only once.
            this.tagsCollection.Clear();
            for (int tagIndex = 0; tagIndex < serialNumbers.Length; tagIndex++)
            {
                if (!this.tagsCollection.Any(x => x.SerialNumber == serialNumbers[tagIndex]))
                {
                    NFCTagInfo tag = new NFCTagInfo
                    {
                        SerialNumber = serialNumbers[tagIndex],
                        TagType = tagType[tagIndex],
                        ICRef = ic_ref[tagIndex]
                    };

                    this.tagsCollection.Add(tag);
                    controlGears.Add(new ECGDeviceNFC(this.nfcUnit,tag));
                }
            }

            // The pause holds the UI-side caller for 300 ms before TagFound is raised.
            if (nfcUnit.NFCReaderType == Convert.ToByte((ApplicationConstants.FEIGReatderTypes.OBIDISC4NET)))
            {
                // Required to read the correct serial number from the NFC Tag, delay of 300 ms required.
                Thread.Sleep(300);
            }

            // An empty reading raises nothing here, and the timer stays as it is.
            if (this.nfcResultEventHandler != null && this.tagsCollection.Count > 0)
            {
                StopTimer();
                this.nfcResultEventHandler.Invoke(NFCInventoryResult.TagFound, this.tagsCollection);
            }
        }

        /// <summary>
        /// Starts the timer.
        /// </summary>
        /// <param name="interval">The interval.</param>
        private void StartTimer(int interval)
        {
            // A timer that has already elapsed or been stopped is nulled, so the next scan builds
            // a new one with the new interval and handler.
            if (this.pollingTimer == null)
            {
                this.pollingTimer = new Timer(interval);

                // Hook up the Elapsed event for the timer. Only when it is not hooked
                this.pollingTimer.Elapsed += this.PollingTimer_Elapsed;
            }

            this.pollingTimer.Start();
        }

        /// <summary>
        /// Raised when the elapsed time has expired. Note that the timer event handling must be fast,
        /// since the timer is not suspended while this handler is running.
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The arguments</param>
        private void PollingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping and nulling the timer is the only effect; the scan loops test for a null or
            // disabled timer and end on their own.
            this.StopTimer();
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        private void StopTimer()
        {
            if (this.pollingTimer != null)
            {
                this.pollingTimer.Stop();
                this.pollingTimer = null;
            }
        }

        /// <summary>
        /// Hosts the scan NFC tags.
        /// </summary>
        /// <param name="interval">The interval.</param>
        private void ScanNFCTags(int interval)
        {
            this.isScanningEnabled = true;
            this.StartTimer(interval);

            // A Thread cannot be restarted, so a new one is created once the previous one has
            // stopped.
            if (this.scanTagThread == null || this.scanTagThread.ThreadState == ThreadState.Stopped)
            {
                this.scanTagThread = new Thread(this.ReadNFCTagThread);
                // Invariant culture keeps the formatting of reader data and numbers on this thread
                // independent of the user's locale.
                this.scanTagThread.CurrentCulture = CultureInfo.InvariantCulture;
            }

            // If an earlier scan is still running, no second thread is started; the running one
            // picks up the restarted timer.
            if (!this.scanTagThread.IsAlive)
            {
                this.scanTagThread.Start();
            }
        }

        /// <summary>
        /// Reads the nfc tag thread.
        /// </summary>
        private void ReadNFCTagThread()
        {
            // One scan at a time owns the reader; a second thread waits here until the first has
            // finished.
            lock (this.activeReader)
            {
                int readerStatus = 0;
                string[] serialNumber;
                byte[] tagType;
                byte[] ic_ref;

                // All outcomes are posted through asyncOperation, so the handlers run on the
                // thread that created the service, not on this one.
                DelegateTagChanged tagChangedMethod = TagChanged;
                DelegateReaderDisconnected readerDisconnected = ReaderDisconnected;
                DelegateLastError lastErrorMethod = LastError;
                DelegateNoTag noTagMethod = ClearList;

                bool tagFound = false;

                try
                {
                    // Establish a permanent connection to the reader
                    // At the beginning send 'Stop Command(0x03 0x10 0x01) to interrupt any active and pending actions
                    // Switch Reader Power Off and On
                    this.feigNFCReader.SetData("03 10 01 01 01 00 00", (byte)1);
                    // This stop/power cycle runs once per scan, before any inventory, so commands
                    // left pending from a previous session do not disturb it.
                    this.feigNFCReader.SendProtocol(106);

                    while (this.pollingTimer != null && this.pollingTimer.Enabled)
                    {
                        if (this.StabilizedNFCTagDetection(
                            ref readerStatus,
                            readerDisconnected,
                            noTagMethod))
                        {
                            if (readerStatus == StatusOkay
                                || readerStatus == StatusMoreData)
                            {
                                // While the reader reports more data, the same request is repeated
                                // until the whole tag table has been collected.
                                while (this.feigNFCReader.GetLastStatus() == StatusMoreData)
                                {
                                    this.feigNFCReader.SetData("03 10 08 01 01 07 01", (byte)1);
                                    this.feigNFCReader.SendProtocol(176);
                                }

                                // Get serial numbers
                                serialNumber = new string[this.feigNFCReader.GetTableLength(2)];
                                tagType = new byte[this.feigNFCReader.GetTableLength(2)];
                                ic_ref = new byte[this.feigNFCReader.GetTableLength(2)];

                                // After a stable detection, a table that is still empty leaves the
                                // loop running, and it polls again until the timer expires.
                                if (this.feigNFCReader.GetTableLength(2) > 0)
                                {
                                    for (int index = 0;
                                         index < this.feigNFCReader.GetTableLength(2);
                                         index++)
                                    {
                                        this.feigNFCReader.GetTableData(
                                            index,
                                            2,
                                            TableDataSerialNumber,
                                            out serialNumber[index]);
                                        this.feigNFCReader.GetTableData(
                                            index,
                                            2,
                                            TableDataTagType,
                                            out tagType[index]);
                                    }

                                    for (int index = 0; index < this.feigNFCReader.GetTableLength(2); index++)
                                    {
                                        //// read iclass_ref bytes
                                        ic_ref[index] = this.GetNFCTagIcCode(serialNumber[index]);
                                    }

                                    tagFound = true;
                                    // A new array is allocated on each pass, so the posted closure
                                    // holds this reading's values.
                                    this.asyncOperation.Post(delegate(object argobj)
                                    {
                                        tagChangedMethod(serialNumber, tagType, ic_ref);
                                    }, new object());
                                    // The loop ends after the first reported reading; later tags
                                    // need a new Start.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (FePortDriverException err)
                {
                    // Errors are posted and end the thread; the no-tag path below is not reached
                    // in that case.
                    this.asyncOperation.Post(delegate(object argobj)
                    {
                        readerDisconnected(err.ToString());
                    }, new object());
                    return;
                }
                catch (FedmException err)
                {
                    this.asyncOperation.Post(delegate(object argobj)
                    {
                        lastErrorMethod(err.ToString());
                    }, new object());
                    return;
                }
                catch (ThreadInterruptedException)
                {
                    return;
                }
                catch (Exception err)
                {
                    this.asyncOperation.Post(delegate(object argobj)
                    {
                        lastErrorMethod(err.ToString());
                    }, new object());
                    return;
                }

                // NoTagFound is reported only if scanning is still on and the timer is live, so
                // Stop and a timeout do not also raise a no-tag result.
                if (readerStatus != StatusOkay &&
                    readerStatus != StatusMoreData && !tagFound)
                {
                    if (this.isScanningEnabled && this.pollingTimer != null && this.pollingTimer.Enabled)
                    {
                        this.asyncOperation.Post(delegate(object argobj)
                        {
                            noTagMethod.DynamicInvoke(readerStatus);
                        }, new object());
                    }
                }
            }
        }

        /// <summary>
        /// Gets the NFC tag ic code.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>Read IC Code</returns>
        private byte GetNFCTagIcCode(string serialNumber)
        {
            try
            {
                if (this.feigNFCReader != null && !string.IsNullOrEmpty(serialNumber))
                {
                    ByteArray serialNumberArray = ByteArray.FromString(serialNumber);
                    // When the second serial byte is 0x05, the IC code is taken straight from the
                    // third byte and no reader command is sent.
                    if (serialNumberArray[1] == 0x05)
                    {
                        return serialNumberArray[2];
                    }

                    //// Read IC Code Non Universal tag
                    this.feigNFCReader.SetData("03 10 08 00 01 00 00", (byte)0x2B);
                    this.feigNFCReader.SetData("03 10 08 01 01 00 00", (byte)0x00);

                    //// read iclass_ref bytes
                    this.feigNFCReader.SetData("03 10 08 01 01 00 03", (byte)0x01);

                    // This request overwrites the reader's tag table; the IC reference is read
                    // from row 0 of that table.
                    this.feigNFCReader.SetData("03 10 110 00 96 00 00", serialNumber);
                    if (this.feigNFCReader.SendProtocol(176) == StatusOkay)
                    {
                        this.feigNFCReader.GetTableData(
                            0,
                            2,
                            TableDataIcRef,
                            out byte ic_ref);
                        return ic_ref;
                    }
                }
            }
            catch (Exception err)
            {
                // Rethrowing this way resets the stack trace, and the caller's catch receives the
                // error.
                throw err;
            }

            // 0 means no IC code was read: empty serial, no reader, or a failed request.
            return 0;
        }

        /// <summary>
        /// Stabilizeds the NFC tag detection.
        /// </summary>
        /// <param name="readerStatus">The reader status.</param>
        /// <param name="readerDisconnected">The reader disconnected.</param>
        /// <param name="noTagMethod">The no tag method.</param>
        /// <returns>Is NFC tag detected</returns>
        private bool StabilizedNFCTagDetection(
            ref int readerStatus,
            DelegateReaderDisconnected readerDisconnected,
            DelegateNoTag noTagMethod)
        {
            // The counter starts at 5 and is set to 10 after each miss; reaching below 3 takes 3
            // hits in a row from the start, or 8 hits in a row after a miss.
            int consecutiveNFCTagNotFoundCount = 5;
            int consecutiveNFCTagIsFoundMultipleTimesCount = 0;
            List<int> readStatus = new List<int>();
            bool isNFCTagDetected = true;
            // This copy is what the posted closure reads, so a value captured by the closure
            // cannot change under it.
            int readerStatusTemp = readerStatus;

            while (consecutiveNFCTagNotFoundCount > 0)
            {
                // Check if polling timer is still enabled
                if (this.pollingTimer == null || !this.pollingTimer.Enabled)
                {
                    // A timeout seen here posts NoTagFound; ReadNFCTagThread then sees the same
                    // expired timer and does not report it a second time.
                    this.asyncOperation.Post(delegate(object argobj)
                    {
                        noTagMethod.DynamicInvoke(readerStatusTemp);
                    }, new object());
                    return false;
                }

                if (!this.feigNFCReader.Connected)
                {
                    this.asyncOperation.Post(delegate(object argobj)
                    {
                        readerDisconnected(string.Empty);
                    }, new object());
                    this.StopTimer();
                    return false;
                }

                if (this.isScanningEnabled)
                {
                    this.feigNFCReader.SetData("03 10 08 00 01 00 00", (byte)0x01);
                    this.feigNFCReader.SetData("03 10 08 01 01 00 00", (byte)0x00);
                    this.feigNFCReader.ResetTable(2);
                    this.feigNFCReader.SendProtocol(105); // "Reset Table 02"

                    readerStatus = this.feigNFCReader.SendProtocol(176); // "Inventory 1"
                    // InventoryProgress is raised without a null check, so a subscriber has to be
                    // attached before scanning starts.
                    this.InventoryProgress(this, new BoolEventArgs(readerStatus == StatusOkay));
                    readStatus.Add(readerStatus);

                    // No TAG found
                    if (readerStatus != StatusOkay)
                    {
                        // In remove mode, 3 misses in a row count as the luminaire having been
                        // taken away, and NoTagFound is posted.
                        if (this.isWaitingForLuminaireToBeRemoved)
                        {
                            consecutiveNFCTagIsFoundMultipleTimesCount++;
                            if (consecutiveNFCTagIsFoundMultipleTimesCount >= 3)
                            {
                                if (this.pollingTimer != null && this.pollingTimer.Enabled)
                                {
                                    readerStatusTemp = readerStatus;
                                    this.asyncOperation.Post(delegate(object argobj)
                                    {
                                        noTagMethod.DynamicInvoke(readerStatusTemp);
                                    }, new object());
                                }

                                this.StopTimer();
                                return false;
                            }
                        }

                        // NFC tag not found, so reset the stabilization count
                        consecutiveNFCTagNotFoundCount = 10;
                    }
                    else
                    {
                        // NFC tag found, so decrement the stabilization count
                        consecutiveNFCTagNotFoundCount--;
                        // Any hit resets the miss streak, so only consecutive misses count toward
                        // removal.
                        consecutiveNFCTagIsFoundMultipleTimesCount = 0;
                    }

                    // NFC tag found in consecutive reads, so the detection is stable
                    if (consecutiveNFCTagNotFoundCount < 3)
                    {
                        isNFCTagDetected = true;
                        break;
                    }
                }
                else
                {
                    // With scanning disabled by Stop, it returns without sending a command and
                    // reports nothing.
                    return false;
                }
            }

            return isNFCTagDetected;
        }

        /// <summary>
        /// Clears the list.
        /// </summary>
        /// <param name="readerStatus">The reader status.</param>
        private void ClearList(int readerStatus)
        {
            if (this.nfcResultEventHandler != null)
            {
                this.nfcResultEventHandler.Invoke(NFCInventoryResult.NoTagFound, this.tagsCollection);
            }
        }

        /// <summary>
        /// Lasts the error.
        /// </summary>
        /// <param name="err">The err message.</param>
        private void LastError(string err)
        {
            if (this.nfcResultEventHandler != null)
            {
                // A disconnected reader port is recognised by its numeric code in the exception
                // text, not by the exception type.
                if (err.Contains(ReaderPortDisconnectedCode))
                {
                    this.nfcResultEventHandler.Invoke(NFCInventoryResult.ReaderDisconneted, this.tagsCollection);
                }
                else
                {
                    this.nfcResultEventHandler.Invoke(NFCInventoryResult.Error, this.tagsCollection);
                }
            }
        }

        /// <summary>
        /// Readers the disconnected.
        /// </summary>
        /// <param name="err">The err.</param>
        private void ReaderDisconnected(string err)
        {
            if (this.nfcResultEventHandler != null)
            {
                this.nfcResultEventHandler.Invoke(NFCInventoryResult.ReaderDisconneted, this.tagsCollection);
            }
        }
        #endregion Private Methods
    }
}
