/*
 * Writes one auto-addressing byte into a control gear's memory bank and reports the outcome
 * through ProcessCompleted. WriteGFMDALIAutoAddressingByte checks support, builds the write
 * commands into the base class's MemBankSequence, records how many sequences were framed and
 * queues them. DaliSequenceResultHandler then collects the replies and, once their count matches,
 * raises completion on a background task. The currentAction field carries state from the start
 * call to the reply handler. Support is decided by looking up a subdevice named "GFM-1" in the ECG
 * description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.MPC;
namespace Syrovio.Tuner4TRONIC.Communication
{
    public class GFMMPCPage : MemoryBankBase, IMPCPage
    {
        private readonly ControlGearBase controlGearBase;
        /// <summary>
        /// Holds the valid replies for the current write; it is cleared at start and on any invalid
        /// or timed-out reply, so replies received before a failure do not count towards the
        /// expected total.
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection;
        private readonly ECGDescription ecgDescription;
        /// <summary>
        /// Number of sequences queued by the last start, compared with the collected replies to
        /// tell when the batch is finished.
        /// </summary>
        private int daliSequenceFramedCount;
        private PageAction currentAction;
        /// <summary>
        /// Overwritten by every ExtractGFM1PageSubdevice call, including with null when no match is
        /// found.
        /// </summary>
        private SubDevice gfm1Subdevice;
        public event EventHandler<PageProcessArgs> ProcessCompleted; 
        public GFMMPCPage(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming) : base(ecgDescription, isSlowProgramming)
        { 
            sequenceReceivedCollection = new List<DaliSequence>();
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
            currentAction = PageAction.None;
        }

        /// <summary>
        /// True when a subdevice named "GFM-1" (case-insensitive) has at least one property; unlike
        /// IsMPCProgrammable, no IsProgrammable filter is applied.
        /// </summary>
        public bool IsSupported
        {
            get
            {
                SubDevice subDevices = ExtractGFM1PageSubdevice(false);

                if (subDevices != null && subDevices.PropertyList != null && subDevices.PropertyList.Any()) 
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsMPCProgrammable
        {
            get
            {
                SubDevice subDevices = ExtractGFM1PageSubdevice(true);

                if (subDevices != null && subDevices.PropertyList != null && subDevices.PropertyList.Any())
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Example: with two framed sequences, two valid replies bring the count to 2, which raises
        /// completion; resetting currentAction to None stops a later matching count from raising it
        /// again.
        /// </summary>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout ||
                result == TypeSequenceResult.Timeout)
            {
                sequenceReceivedCollection.Clear();
                return;
            }
            sequenceReceivedCollection.Add(sequence);

            if (daliSequenceFramedCount == sequenceReceivedCollection.Count)
            {
                switch (currentAction)
                {
                    case PageAction.WriteDaliAutoAddressingByte:
                        // Raised on a task so this handler returns without waiting for
                        // subscribers.
                        Task.Factory.StartNew(() =>
                                              RaiseProcessCompleted(PageProcessResult.Completed));
                        break;
                    default:
                        break;
                }
                currentAction = PageAction.None;
            }
        }

        /// <summary>
        /// On the unsupported path the event fires synchronously on the caller's thread, while the
        /// supported path reports later through the reply handler.
        /// </summary>
        internal void WriteGFMDALIAutoAddressingByte()
        {
            currentAction = PageAction.WriteDaliAutoAddressingByte;

            if (!IsSupported)
            {
                RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
            sequenceReceivedCollection.Clear();
            CreateWriteDALIAutoAddressingByteSequence();
            // Taken after the commands are built and before queuing, because the reply handler
            // compares the reply count against it.
            daliSequenceFramedCount = MemBankSequence.Count();
            UpdateQueueStartSequence(controlGearBase);
        }

        private void CreateWriteDALIAutoAddressingByteSequence()
        {
            Reset();

            SubDevice subDevices = ExtractGFM1PageSubdevice(false);

            if (subDevices == null)
            {
                return;
            }

            // The re-lock command is appended only when the interface types do not include
            // MemoryLockMem.
            bool isLockerAvailable = false;

            if (ecgDescription.MetaData.InterfaceTypes.Contains(
                ApplicationConstants.ProgInterfaceType.MemoryLockMem))
            {
                isLockerAvailable = true;
            }


            MPCProperty progProperty = subDevices.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("GFM-1:DaliAutoAddressing", StringComparison.OrdinalIgnoreCase));

            if (progProperty != null)
            {
                // The returned unlocker property is used again after the writes to issue a lock on
                // its bank and address.
                MPCProperty gfmUnlocker = UnlockMemoryBank(subDevices, controlGearBase.ShortAddress);

                byte bank = progProperty.Allocation.MemAddress.Bank;
                byte address = (byte)progProperty.Allocation.MemAddress.ByteField;
                // A field with bits but no whole bytes (ByteCount 0, BitCount 3) gives 1 write;
                // ByteCount 2 gives 2 writes, with the address advanced by one after each.
                byte byteCount = (byte)Math.Max(progProperty.Allocation.Size.ByteCount,
                    progProperty.Allocation.Size.BitCount > 0 ? 1 : 0);


                byte[] _currentData = new byte[] {64};

                if (_currentData != null)
                {
                    for (byte byteCounter = 0; byteCounter < byteCount; byteCounter++)
                    {
                        AddWriteDaliCommandToDaliSequence(bank, address, _currentData[byteCounter],
                            GetComment(progProperty), controlGearBase.ShortAddress, true, 0xFF);
                        address++;
                    }
                }
                if (gfmUnlocker != null && !isLockerAvailable)
                    AddLockDaliCommandToDaliSequence(gfmUnlocker.Allocation.MemAddress.Bank,
                        (byte)gfmUnlocker.Allocation.MemAddress.ByteField, controlGearBase.ShortAddress);
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void RaiseProcessCompleted(PageProcessResult processResult)
        {
            if (ProcessCompleted != null) 
                ProcessCompleted(this, new PageProcessArgs(processResult));
        }

        /// <summary>
        /// None is the idle state; the reply handler acts only on WriteDaliAutoAddressingByte.
        /// </summary>
        private enum PageAction
        {
            WriteDaliAutoAddressingByte,
            None
        }

        /// <summary>
        /// With checkProgrammable set, only subdevices passing IsProgrammable are searched; the
        /// first one whose name matches "GFM-1" case-insensitively is returned.
        /// </summary>
        private SubDevice ExtractGFM1PageSubdevice(bool checkProgrammable)
        {
            IEnumerable<SubDevice> subDevices;

            if (checkProgrammable)
            {
                subDevices = ecgDescription.SubDevices.Where(IsProgrammable);
            }
            else
            {
                subDevices = ecgDescription.SubDevices;
            }

            var enumerable = subDevices as SubDevice[] ?? subDevices.ToArray();
            gfm1Subdevice = enumerable.FirstOrDefault(x => x.PgmName.Equals("GFM-1", StringComparison.OrdinalIgnoreCase));

            return gfm1Subdevice;
        } 



    }
}
