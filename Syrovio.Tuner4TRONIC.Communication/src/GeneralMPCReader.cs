#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;

#endregion

/// <summary>
/// Refactored general page reader.
/// </summary>

namespace Syrovio.Tuner4TRONIC.Communication
{
    public class GeneralMPCReader : MemoryBankBase, IMPCPage
    {
        #region Enums
        /// <summary>
        /// Type of action being done on the page.
        /// </summary>
        enum PageAction : int
        {
            Query = 0,
            QueryUpdateConfiguration = 1,
            None = 2
        };

        #endregion

        #region Private Field

        private readonly ControlGearBase controlGearBase;

        private PageAction currentAction = PageAction.None;

        private readonly ECGDescription ecgDescription;

        private int daliSequenceFramedCount;

        private Dictionary<string, IEnumerable<MPCProperty>> programmableSubdeviceProperties;

        private List<string> subdeviceToBeRead;

        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        private bool readFailureRaised;
        
        #endregion

        #region Constructor

        public GeneralMPCReader(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when process completed.
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// Progress event.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event ProgressHandler Progress;

        /// <summary>
        /// Event to indicate complete with read operation.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action ReadComplete;

        /// <summary>
        /// Event to indicate complete with read operation for veridication.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action ReadCompleteForVerification;

        /// <summary>
        /// Event to indicate read failed.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action ReadFailed;
        #endregion

        #region IPage Members

        /// <summary>
        /// <see cref="IMPCPage" />
        /// </summary>
        public bool IsSupported
        {
            get
            {
                // this class able to read all subdevice, thus always return true.
                return true;
            }
        }

        /// <summary>
        /// creates all DALI sequences needed to read the whole page
        /// </summary>
        public void CreateDataReadAllDaliSequence(bool updateConfiguration, bool isReadingInAddressedMode)
        {
            this.programmableSubdeviceProperties = new Dictionary<string, IEnumerable<MPCProperty>>();
            this.Reset();

            //// original read subdevice condition, to read all subdevice in Device tab
            Func<SubDevice, bool> readSubdevice = (SubDevice subdevice) => updateConfiguration || subdevice.Programming;

            //// A SubDevice readable but not supported must be removed from subdevice list.
            //// Filter SubDevice ReadAble property along with other readable conditions
            var programmableSubdevices = this.ecgDescription.SubDevices
                                                            .Where(x => x.PgmName != "Bank0")
                                                            .Where(x => readSubdevice(x) && x.Readable);

            //// selects programmable subdevices which supports multiple instance
            IEnumerable<SubDevice> multipleInstanceSupportedSubdevices = programmableSubdevices.ToArray();
            if (updateConfiguration)
            {
                if (isReadingInAddressedMode)
                {
                    // The filtered subdevice sequence is a LINQ query, not an array, so the cast
                    // yields null and the multiple-instance filter after ?? is the one applied.
                    multipleInstanceSupportedSubdevices = (programmableSubdevices as SubDevice[]) ?? programmableSubdevices.ToArray().Where(x => x.IsMultipleInstanceSupported);
                    subdeviceToBeRead = multipleInstanceSupportedSubdevices.Select(y => y.PgmName).ToList();
                }
                else
                {
                    multipleInstanceSupportedSubdevices = (programmableSubdevices as SubDevice[]) ?? programmableSubdevices.ToArray().Where(x => !x.IsMultipleInstanceSupported);
                    subdeviceToBeRead = multipleInstanceSupportedSubdevices.Select(y => y.PgmName).ToList();
                }
            }
            else if (this.ecgDescription.IsProgrammingInMultipleInstanceMode())
            {
                if (isReadingInAddressedMode)
                {
                    multipleInstanceSupportedSubdevices = (programmableSubdevices as SubDevice[]) ?? programmableSubdevices.ToArray().Where(x => x.IsMultipleInstanceSupported);
                    // In multiple-instance programming mode, the names reported to progress
                    // listeners are filtered by the same multiple-instance condition as the
                    // subdevices that are framed.
                    subdeviceToBeRead = multipleInstanceSupportedSubdevices.Where(x => x.IsMultipleInstanceSupported).Select(y => y.PgmName).ToList();
                }
                else
                {
                    multipleInstanceSupportedSubdevices = (programmableSubdevices as SubDevice[]) ?? programmableSubdevices.ToArray().Where(x => !x.IsMultipleInstanceSupported);
                    subdeviceToBeRead = multipleInstanceSupportedSubdevices.Where(x => !x.IsMultipleInstanceSupported).Select(y => y.PgmName).ToList();
                }
            }
            else
            {
                multipleInstanceSupportedSubdevices = (programmableSubdevices as SubDevice[]) ?? programmableSubdevices.ToArray();
                subdeviceToBeRead = multipleInstanceSupportedSubdevices.Select(y => y.PgmName).ToList();
            }
            

            FrameSubdevices(multipleInstanceSupportedSubdevices);
        }

        /// <summary>
        /// Handles DALI sequence result.
        /// </summary>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // Only replies that are neither invalid nor timed out, with a result that is not a
            // timeout, are stored and counted toward progress and completion.
            if (sequence.ReplyType != TypeReply.Invalid && sequence.ReplyType != TypeReply.Timeout
                && result != TypeSequenceResult.Timeout)
            {
                sequenceReceivedCollection.Add(sequence);

                //// Raise progress event only if sequence valid or timeout.
                Task.Factory.StartNew(() => this.RaiseProgressChange(daliSequenceFramedCount, sequenceReceivedCollection.Count, sequence));

                // Completion is detected only when the number of accepted replies equals the
                // number of framed sequences. A reply rejected by the check above is never
                // counted, so one invalid or timed-out reply keeps the read from completing and
                // is reported as a failure below instead.
                if (daliSequenceFramedCount == sequenceReceivedCollection.Count)
                {
                    try
                    {
                        //// Assign on data received to the property.
                        if (currentAction == PageAction.QueryUpdateConfiguration)
                        {
                            foreach (KeyValuePair<string, IEnumerable<MPCProperty>> subdevice in this.programmableSubdeviceProperties)
                            {
                                foreach (MPCProperty property in subdevice.Value)
                                {
                                    // Only properties whose access type contains R receive decoded
                                    // values. Write-only properties keep their current value.
                                    if (property.AccessType.Contains("R"))
                                    {
                                        // The format checks run in a fixed order, and the first
                                        // non-null format wins. A property with none of these
                                        // formats is left unchanged.
                                        if (property.Format.Scale != null)
                                        {
                                            MPCScale scale = property.Format.Scale;
                                            // The decoded number is converted to text with the
                                            // current thread's culture.
                                            scale.SetValue = Convert.ToString(GetValue(property, sequenceReceivedCollection));
                                        }
                                        else if (property.Format.HexBytes != null)
                                        {
                                            MPCHexBytes hexBytes = property.Format.HexBytes;
                                            hexBytes.SetValue = Convert.ToString(GetValue(property, sequenceReceivedCollection));
                                        }
                                        else if (property.Format.Enum != null)
                                        {
                                            MPCEnum enumData = property.Format.Enum;
                                            // The decoded value is cast to byte, so only its low 8
                                            // bits are kept. The same applies to the two formats
                                            // below.
                                            enumData.SetValue = (byte)(GetValue(property, sequenceReceivedCollection));
                                        }
                                        else if (property.Format.ExpValues != null)
                                        {
                                            MPCExpValues expValues = property.Format.ExpValues;
                                            expValues.SetValue = (byte)(GetValue(property, sequenceReceivedCollection));
                                        }
                                        else if (property.Format.EnumValues != null)
                                        {
                                            MPCEnumValues enumValues = property.Format.EnumValues;
                                            enumValues.SetValue = (byte)(GetValue(property, sequenceReceivedCollection));
                                        }
                                    }
                                }
                            }
                        }

                        if (currentAction == PageAction.Query)
                        {
                            //// Start new thread to avoid the deadlock of serial communication in this thread
                            Task.Factory.StartNew(this.RaiseReadCompleteForVeficiation);
                        }
                        else if (currentAction == PageAction.QueryUpdateConfiguration)
                        {
                            Task.Factory.StartNew(this.RaiseReadComplete);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception while decoding is logged and reported as a read failure,
                        // and no completion event is raised.
                        LogBook.Add(LogType.Critical, e);
                        this.RaiseReadFailure();
                    }
                }
            }
            else if (!readFailureRaised)
            {
                readFailureRaised = true;
                Task.Factory.StartNew(this.RaiseReadFailure);
            }
        }

        /// <summary>
        /// Reads the all subdevices.
        /// </summary>
        /// <param name="callBack">The call back Method. (0 parameter)</param>
        public void ReadAllSubdevices(Action callBack, bool updateConfiguration, bool isReadingInAddressedMode)
        {
            if (updateConfiguration)
            {
                this.currentAction = PageAction.QueryUpdateConfiguration;
            }
            else
            {
                this.currentAction = PageAction.Query;
            }

            // Old replies are cleared before the new sequences are framed and counted, so the
            // completion check compares counts from the same pass.
            this.sequenceReceivedCollection.Clear();
            this.readFailureRaised = false;

            // Generates the sequence.
            this.CreateDataReadAllDaliSequence(updateConfiguration, isReadingInAddressedMode);

            //// Update sequence received collection and framed count.
            daliSequenceFramedCount = MemBankSequence.Count();

            // With nothing framed, no reply will ever arrive, so completion is raised directly.
            // Otherwise the read would never finish.
            if (daliSequenceFramedCount == 0)
            {
                //// This case will not happen in real time, but for test cases and debug this code is required at the most.
                if (currentAction == PageAction.Query)
                {
                    //// Start new thread to avoid the deadlock of serial communication in this thread
                    Task.Factory.StartNew(this.RaiseReadCompleteForVeficiation);
                }
                else if (currentAction == PageAction.QueryUpdateConfiguration)
                {
                    Task.Factory.StartNew(this.RaiseReadComplete);
                }
            }
            else
            {
                // Sending starts only after the framed count is set, so early replies compare
                // against the right total.
                this.UpdateQueueStartSequence(controlGearBase);
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Generates <see cref="DaliSequence"/> to read entire programmable SubDevices.
        /// </summary>
        /// <param name="programmableSubdevices">
        /// programmable SubDevices collection.
        /// </param>
        private void FrameSubdevices(IEnumerable<SubDevice> programmableSubdevices)
        {
            foreach (SubDevice subdevice in programmableSubdevices)
            {
                // This is a deferred query ordered by byte field. It is stored below and
                // enumerated again when replies are decoded, so it is re-evaluated against the
                // subdevice's current property list each time.
                var properties =
                    subdevice.PropertyList.Where(p => p.Allocation != null && p.Allocation.MemAddress != null)
                                          .OrderBy(p => p.Allocation.MemAddress.ByteField);

                // stores properties list belongs to the particular subdevice for further processing.
                this.programmableSubdeviceProperties.Add(subdevice.PgmName, properties);

                foreach (MPCProperty property in properties)
                {
                    byte memBank = property.Allocation.MemAddress.Bank;
                    byte firstByteField = (byte)property.Allocation.MemAddress.ByteField;

                    // The number of read commands per property is the larger of its byte count and
                    // one if it has any bits. For example, ByteCount 2 gives reads at ByteField
                    // and ByteField+1, while ByteCount 0 with BitCount 3 gives a single read. A
                    // property with neither gives no read.
                    for (byte j = 0; 
                        j < Math.Max(property.Allocation.Size.ByteCount, property.Allocation.Size.BitCount > 0 ? (byte)1 : (byte)0); 
                        j++)
                    {
                        AddReadDaliCommandToDaliSequence(
                            this.controlGearBase.ShortAddress,
                            memBank,
                            firstByteField,
                            GetComment(property),
                            false);

                        // The byte address advances once per command, so a multi-byte property
                        // reads consecutive byte fields in the same bank. The increment is
                        // unchecked, so it wraps from 255 to 0.
                        firstByteField++;
                    }
                }
            }
        }
        #endregion // Private Methods

        #region EventRiaser

        /// <summary>
        /// Raises ProcessCompleted event.
        /// </summary>
        private void RaiseProcessCompleted()
        {
            if (ProcessCompleted != null)
            {
                //// Just pass some result as completed args, it is not using any where
                ProcessCompleted(this, new PageProcessArgs(PageProcessResult.Completed));
            }
        }

        /// <summary>
        /// Fires the progress change event to inform subscribers.
        /// </summary>
        private void RaiseProgressChange(int daliSequenceFramedCount, int receivedCount, DaliSequence sequence)
        {
            if (Progress != null)
            {
                // Progress reports the subdevice names chosen in the last framing pass, together
                // with the framed and received counts.
                Progress(this.subdeviceToBeRead, daliSequenceFramedCount, receivedCount, sequence);
            }
        }

        /// <summary>
        /// Raise ReadComplete event
        /// </summary>
        private void RaiseReadComplete()
        {
            // The 100 ms pause comes before listeners are notified. The worker thread's culture is
            // then aligned with its UI culture, so formatting in handlers matches the UI.
            Thread.Sleep(100);
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;

            if (ReadComplete != null)
            {
                ReadComplete();
            }
        }

        /// <summary>
        /// Raise ReadComplete event for veridication
        /// </summary>
        private void RaiseReadCompleteForVeficiation()
        {
            // This uses the same pause and culture alignment as the normal completion path.
            Thread.Sleep(100);
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;

            if (ReadCompleteForVerification != null)
            {
                ReadCompleteForVerification();
            }
        }

        /// <summary>
        /// Raise ReadFailed event
        /// </summary>
        private void RaiseReadFailure()
        {
            if (ReadFailed != null)
            {
                ReadFailed();
            }
        }
        #endregion
    }
}
