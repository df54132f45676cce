/*
 * Sends the pre- or post-processing DALI commands that an ECGDescription lists, in batches split
 * at items that carry a Delay. A caller builds DaliCommandItemQueue with a Generate method, then
 * calls CreateDaliSequenceItemForProcessing, which frames the first batch into MemBankSequence and
 * starts it. DaliSequenceResultHandler counts each sequence whose replies all match their expected
 * values. When that count reaches the framed count, it frames the next batch, or raises
 * ProcessCompleted if none is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.Communication.MemoryBanks
{
    using System.Diagnostics.CodeAnalysis;

    using Syrovio.Tuner4TRONIC.DataModel;

    public class DaliCommandsProcessingPage: MemoryBankBase, IMPCPage
    {
        #region Member Fields

        readonly ECGDescription ecgDescription;
        private readonly ControlGearBase controlGearBase;
        /// <summary>
        /// Cumulative number of sequences framed in this run. The result handler only adds to it,
        /// so it is compared with the cumulative accepted count.
        /// </summary>
        private int daliSequenceFramedCount;
        /// <summary>
        /// Accepted sequences; cleared when a run starts and whenever a sequence times out or
        /// receives an invalid reply.
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        #endregion

        #region Constructors and Destructors

        public DaliCommandsProcessingPage(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }

        #endregion

        /// <summary>
        /// Items not yet framed, in CommandNumber order; each batch dequeues from the head.
        /// </summary>
        public Queue<DaliCommandItem> DaliCommandItemQueue { get; set; }

        #region Public Events

        /// <summary>
        /// This page raises it only with NotSupported or Completed; rejected sequences raise
        /// nothing.
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
        public event DaliSettings.DaliProgressHandler Progress;

        #endregion

        #region Public Properties

        /// <summary>
        /// True when at least one DaliCommands group exists, whatever its Order.
        /// </summary>
        public bool IsSupported
        {
            get
            {
                if (this.ecgDescription != null && this.ecgDescription.DaliCommands != null
                    && this.ecgDescription.DaliCommands.Count() > 0)
                {
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Rebuilds the queue from the first group whose Order equals "post", ignoring case; later
        /// matching groups are skipped. OrderBy sorts stably, so listed numbers 3, 1, 2 come out as
        /// 1, 2, 3, and equal numbers keep their listed order. With no matching group the queue
        /// stays empty.
        /// </summary>
        public void GeneratePostProcessingDaliCommandsSequenceQueue(Action<PageProcessArgs> processCallback)
        {
            this.DaliCommandItemQueue = new Queue<DaliCommandItem>();
            if (this.ecgDescription.DaliCommands.Any(x => string.Compare(x.Order, "post", StringComparison.OrdinalIgnoreCase) == 0))
            {
                foreach (DaliCommandItem item in
                    this.ecgDescription.DaliCommands.FirstOrDefault(x => string.Compare(x.Order, "post", StringComparison.OrdinalIgnoreCase) == 0)
                        .DaliCommandSequence)
                {
                    this.DaliCommandItemQueue.Enqueue(item);
                }

                this.DaliCommandItemQueue = new Queue<DaliCommandItem>(this.DaliCommandItemQueue.OrderBy(x => x.CommandNumber));
            }
        }

        /// <summary>
        /// Same as the post variant, but for the group whose Order is "pre".
        /// </summary>
        public void GeneratePreProcessingDaliCommandsSequenceQueue(Action<PageProcessArgs> processCallback)
        {
            this.DaliCommandItemQueue = new Queue<DaliCommandItem>();
            if (this.ecgDescription.DaliCommands.Any(x => string.Compare(x.Order, "pre", StringComparison.OrdinalIgnoreCase) == 0))
            {
                foreach (DaliCommandItem item in
                    this.ecgDescription.DaliCommands.FirstOrDefault(x => string.Compare(x.Order, "pre", StringComparison.OrdinalIgnoreCase) == 0)
                        .DaliCommandSequence)
                {
                    this.DaliCommandItemQueue.Enqueue(item);
                }

                this.DaliCommandItemQueue = new Queue<DaliCommandItem>(this.DaliCommandItemQueue.OrderBy(x => x.CommandNumber));
            }
        }

        /// <summary>
        /// A sequence counts only when neither its ReplyType nor the result is a timeout, its
        /// ReplyType is not Invalid, and every item's ReplyValue equals its step's ExpectedValue; a
        /// mismatch returns without counting. Example: a first batch of 3 sequences sets the framed
        /// count to 3, and the next batch is framed after the third acceptance. If that batch holds
        /// 2 sequences, completion waits until 5 are accepted.
        /// </summary>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout)
            {
                this.sequenceReceivedCollection.Clear();
                return;
            }

            foreach (DaliSequenceItem daliSequenceItem in sequence)
            {
                if (daliSequenceItem.ReplyValue != daliSequenceItem.SequenceStep.ExpectedValue)
                {
                    return;
                }
            }

            this.sequenceReceivedCollection.Add(sequence);

            this.RaiseDaliCommandsProgress(sequence);
            if (this.daliSequenceFramedCount == this.sequenceReceivedCollection.Count)
            {
                if (this.DaliCommandItemQueue != null && this.DaliCommandItemQueue.Any())
                {
                    DaliCommandItem daliCommandItem = this.DaliCommandItemQueue.First();

                    if (daliCommandItem != null && daliCommandItem.Delay != null)
                    {
                        // Each Delay item waits, then the items up to the next Delay are framed
                        // as one more batch, and the framed count grows by its sequences.
                        this.Reset();
                        // The Delay item is framed first. The loop repeats while a batch yields no
                        // sequences, so empty batches are passed over until one frames something
                        // or the queue empties.
                        while (this.DaliCommandItemQueue.Any() && !this.MemBankSequence.Any())
                        {
                            this.AddDaliCommandsToDaliSequence(this.DaliCommandItemQueue.Dequeue());
                            this.FrameItemsUpToNextDelay();
                        }

                        if (this.MemBankSequence.Any())
                        {
                            this.daliSequenceFramedCount += this.MemBankSequence.Count();
                            this.UpdateQueueStartSequence(this.controlGearBase);
                            return;
                        }
                    }
                }

                // Reached when no further batch framed anything: the queue is empty, its head has
                // no Delay, or the remaining items produced no sequences.
                this.RaiseProcessCompleted(PageProcessResult.Completed);
            }
        }

        /// <summary>
        /// Starts a run, or reports NotSupported when the description has no DaliCommands.
        /// </summary>
        public void CreateDaliSequenceItemForProcessing()
        {
            this.Reset();
            this.sequenceReceivedCollection.Clear();

            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            // Items are framed in queue order up to the first one with a Delay. That item and
            // everything after it stay queued for the result handler. The queue must already have
            // been built by one of the Generate methods.
            this.FrameItemsUpToNextDelay();

            this.sequenceReceivedCollection.Clear();
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Dequeues and frames the queued items up to the next one with a Delay, which stays queued.
        /// </summary>
        void FrameItemsUpToNextDelay()
        {
            while (this.DaliCommandItemQueue.Any() && this.DaliCommandItemQueue.Peek().Delay == null)
            {
                this.AddDaliCommandsToDaliSequence(this.DaliCommandItemQueue.Dequeue());
            }
        }

        void RaiseProcessCompleted(PageProcessResult processResult)
        {
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(processResult));
            }
        }

        /// <summary>
        /// Passes the framed total and the accepted count, e.g. 5 and 3 after the third acceptance
        /// in a five-sequence run.
        /// </summary>
        void RaiseDaliCommandsProgress(object sequenceObject)
        {
            DaliSequence daliSequence = sequenceObject as DaliSequence;
            if (this.Progress != null)
            {
                this.Progress(this.daliSequenceFramedCount, this.sequenceReceivedCollection.Count, DaliSettings.PageAction.Update, daliSequence);
            }
        }

        #endregion
    }
}
