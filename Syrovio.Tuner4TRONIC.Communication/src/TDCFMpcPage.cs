namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Syrovio.Tuner4TRONIC.DataModel;
    using OBIDISC4NET;

    /// <summary>
    /// The tdcf mpc page.
    /// </summary>
    public class TDCFMpcPage : MemoryBankBase, IMPCPage
    {
        #region Page Attributes

        /// <summary>
        /// The ECG description parent of
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// The control gear base
        /// </summary>
        private readonly ControlGearBase controlGearBase;

        /// <summary>
        /// The sequence collection whch is received
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        /// <summary>
        /// The page actions
        /// </summary>
        private enum PageAction { GetTDConfigByte, SetTDCF, None }

        /// <summary>
        /// The current page action
        /// </summary>
        private PageAction currentAction = PageAction.None;

        /// <summary>
        /// Gets the capability of the gear which says,
        /// if this page is supported or not
        /// </summary>
        public bool IsSupported
        {
            // The page counts as supported only when a programmable subdevice whose name contains
            // "TDiCorridor" (case-insensitive) exists and has at least one property; an empty
            // property list reports unsupported.
            get
            {
                // First get the sub dev
                SubDevice subDevice = this.ExtractTDCFPageSubdevice();
                if (subDevice != null && subDevice.PropertyList != null && subDevice.PropertyList.Any())
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The daliSequence count, which has to be framed
        /// </summary>
        private int daliSequenceFramedCount;
        private SubDevice tdcfPageSubdevice;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="TDCFMpcPage" /> class.
        /// </summary>
        /// <param name="ecgDescription">The ECG description.</param>
        /// <param name="controlGearBase">The control gear base.</param>
        /// <param name="isSlowProgramming">If programming in slow mode.</param>
        public TDCFMpcPage(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
             : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }

        /// <summary>
        /// Activates the TDCF mode with the settings available in the TDCF subdevice
        /// </summary>
        /// <param name="processCallback">The process callback.</param>
        public void ActivateTDCFMode(Action<PageProcessArgs> processCallback)
        {
            this.currentAction = PageAction.SetTDCF;

            // The action is set before the support check, so an unsupported call still leaves the
            // page in the SetTDCF state.
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            // Initialize Sequence Array
            this.sequenceReceivedCollection.Clear();

            // Form DALI Sequence 
            this.CreateTFCFActivateDaliSequence();

            // Store Sequence Count
            this.daliSequenceFramedCount = this.MemBankSequence.Count();

            // Update Queue
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when [process completed].
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        #endregion

        #region Response

        /// <summary>
        /// Handler for Sequence Result
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="result">The result.</param>
        /// <param name="sequence">The sequence.</param>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // Invalid and timed-out replies are not counted, so they never advance the page toward
            // completion.
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout)
            {
                return;
            }

            this.sequenceReceivedCollection.Add(sequence);

            // Completion fires only when the count of accepted replies equals the count framed at
            // start; a dropped or timed-out reply leaves the count short, so no completion event
            // is raised for that run.
            if (this.daliSequenceFramedCount == this.sequenceReceivedCollection.Count)
            {
                if (this.currentAction == PageAction.SetTDCF)
                {
                    // The event is raised on a worker task so subscribers do not run on the thread
                    // delivering the sequence results.
                    Task.Factory.StartNew(this.RaiseProcessCompleted);
                }

                this.currentAction = PageAction.None;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Create the sequence for activating the TDCF in the field
        /// </summary>
        private void CreateTFCFActivateDaliSequence()
        {
            // First get the sub dev
            this.Reset();
            SubDevice subDevice = this.ExtractTDCFPageSubdevice();
            if (subDevice != null)
            {
                // get the TDControl properties, which have an allocation, from the subdevice
                var tdControlProperties = subDevice.PropertyList.Where(x => x.Allocation != null &&
                    (x.PgmName.ToUpper().Contains("TDControl".ToUpper())));

                // First throws when no TDControl property has an allocation; the bank and start
                // offset are taken from the first matching property only.
                MPCProperty[] mpcProperty = tdControlProperties as MPCProperty[] ?? tdControlProperties.ToArray();
                var firstMpcProperty = mpcProperty.First();
                byte bank = firstMpcProperty.Allocation.MemAddress.Bank;
                byte startOffset = (byte)firstMpcProperty.Allocation.MemAddress.ByteField;

                // Initialize Variables
                byte noOfBytes = 0;
                byte[] values = null;

                // IF Bits, the re format
                if (mpcProperty.Count() > 1)
                {
                    if (mpcProperty.Count(pg => pg.AccessType.Contains("W")) > 0)
                    {
                        if (mpcProperty.Any(x => x.IsProgrammable))
                        {
                            this.BitHandler(mpcProperty.ToList(), ref noOfBytes, ref values);
                        }
                    }
                }

                if (values != null)
                {
                    // Add to list of commad
                    for (byte index = 0; index < noOfBytes; index++)
                    {
                        // Adding the write command for the byte
                        this.AddWriteDaliCommandToDaliSequence(
                            bank,
                            startOffset,
                            values[index],
                            this.GetComment(firstMpcProperty),
                            this.controlGearBase.ShortAddress);

                        // Next offset
                        startOffset++;
                    }
                }
                else if (this.currentAction == PageAction.SetTDCF)
                {
                    // None which can be programmble
                    // send an event
                    this.currentAction = PageAction.None;
                    Task.Factory.StartNew(this.RaiseProcessCompleted);
                }
            }
        }

        /// <summary>
        /// Extract the TDCF page subdevice from ecgDescription
        /// </summary>
        /// <returns>The subdevice TD config page</returns>
        private SubDevice ExtractTDCFPageSubdevice()
        {
            var possibleTdcfPages = this.ecgDescription.SubDevices.Where(this.IsProgrammable);
            // Also caches the found subdevice in a field; the match is case-insensitive on the
            // name.
            this.tdcfPageSubdevice = possibleTdcfPages.FirstOrDefault(x => x.PgmName.ToUpper().Contains("TDiCorridor".ToUpper()));
                   return this.tdcfPageSubdevice;
        }

        /// <summary>
        /// Raises the process completed - with the given page result
        /// </summary>
        /// <param name="pageProcessResult">The page process result.</param>
        private void RaiseProcessCompleted(PageProcessResult pageProcessResult)
        {
            // Overload used for results other than Completed, such as NotSupported.
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(pageProcessResult));
            }
        }

        /// <summary>
        /// Raises the process completed.
        /// </summary>
        private void RaiseProcessCompleted()
        {
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(PageProcessResult.Completed));
            }
        }
        #endregion
    }
}
