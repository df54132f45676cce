namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// Handles the General MPC bit values.
    /// </summary>
    public class GeneralMPCBitHandler : MemoryBankBase, IMPCPage
    {
        /// <summary>
        /// Control gear base details.
        /// </summary>
        private readonly ControlGearBase controlGearBase;

        /// <summary>
        /// Stores the ECG Data.
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// Stores the number of dali sequence framed.
        /// </summary>
        private int daliSequenceFramedCount;

        /// <summary>
        /// Stores the dali sequence response values.
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        /// <summary>
        /// Stores the list of mpc properties tobe read on programming.
        /// </summary>
        private List<MPCProperty> listofMPCPropertyTobeRead;

        /// <summary>
        /// Stores the current page action.
        /// </summary>
        private PageAction currentAction = PageAction.None;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralMPCBitHandler"/> class.
        /// </summary>
        /// <param name="ecgDescription">Stores the ecg Data.</param>
        /// <param name="controlGearBase">Control gear relavated Data.</param>
        /// <param name="isSlowProgramming">Programming mode.</param>
        public GeneralMPCBitHandler(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
            ListofMPCPropertiesReadFromECG = new List<MPCPropertyReadValue>();
        }

        /// <summary>
        /// The Process completed event.
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// Gets a value indicating whether IsSupported.
        /// </summary>
        public bool IsSupported
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether Is required to read pre requisite data before programming.
        /// </summary>
        public bool IsRequiredToReadPreRequisiteDataBeforeProgramming
        {
            get
            {
                return this.IsRequiredToReadPreRequisiteData();
            }
        }

        /// <summary>
        /// The dali sequence result handler.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="result">Sequence result.</param>
        /// <param name="sequence">Dali sequence details.</param>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // Any invalid or timed-out reply drops everything collected so far and never raises
            // ProcessCompleted, so a caller waiting on the event gets no result for this read.
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout)
            {
                this.sequenceReceivedCollection.Clear();
                return;
            }

            this.sequenceReceivedCollection.Add(sequence);

            // The batch is complete only when the reply count equals the number of frames queued
            // in ReadByteValue. If that count is zero, the first reply already passes and none
            // arrive afterwards.
            if (this.daliSequenceFramedCount == this.sequenceReceivedCollection.Count)
            {
                if (this.currentAction == PageAction.Read)
                {
                    this.ParseReadBitValueResponse();
                }

                // Going back to None makes any late reply past the expected count skip parsing.
                this.currentAction = PageAction.None;
            }
        }

        /// <summary>
        /// Reads the byte value.
        /// </summary>
        internal void ReadByteValue()
        {
            // The action is set before the support check, but IsSupported is always true here, so
            // the NotSupported branch never runs.
            this.currentAction = PageAction.Read;

            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            // Clearing before queuing makes the reply count start from zero for this batch.
            this.sequenceReceivedCollection.Clear();

            this.CreateReadBitValueDaliSequence();

            // This must be taken after the sequence is built and before it is started, because the
            // result handler compares against it.
            this.daliSequenceFramedCount = this.MemBankSequence.Count();

            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Creates the read byte value dali sequence.
        /// </summary>
        private void CreateReadBitValueDaliSequence()
        {
            this.Reset();
            // The password, mask and Bank0 subdevices are left out; only the shared bits of the
            // other programmable subdevices are read back.
            IEnumerable<SubDevice> filteredSubDevices =
                this.ecgDescription.SubDevices.Where(
                    sd =>
                    this.IsProgrammable(sd) && !sd.PgmName.Equals("Pwd1-1", StringComparison.OrdinalIgnoreCase) && !sd.PgmName.Equals("Pwd2-1", StringComparison.OrdinalIgnoreCase) && !sd.PgmName.Equals("MSK-0", StringComparison.OrdinalIgnoreCase) && !sd.PgmName.Equals("Bank0", StringComparison.OrdinalIgnoreCase));

            this.listofMPCPropertyTobeRead = new List<MPCProperty>();

            foreach (SubDevice subDevice in filteredSubDevices)
            {
                //// populating distinct list withot duplicates memory addresses from same sub device 
                //// remove the repetation from the list.
                //// Ex: NTC-TM.ntc-tm, NTC-TM.DALIAutoDetectBound has same memory address

                var distinctAllocationDevice = from p in subDevice.PropertyList
                                               where p.Allocation != null && !(p.PgmName.Contains("LockByte"))
                                               && p.Allocation != null && p.Allocation.MemAddress != null
                                               orderby p.Allocation.MemAddress.ByteField
                                               group p by p.Allocation.MemAddress.ByteField;

                    // Each group holds the properties of one subdevice that share a start byte, in
                    // ascending byte order.
                    foreach (var distinctAllocPropList in distinctAllocationDevice)
                    {
                        // A byte is read only when it is shared by more than one property, at
                        // least one of them writable, and it mixes programmable and fixed
                        // properties, so the fixed bits can be kept when the byte is written.
                        if (distinctAllocPropList.Count() > 1)
                        {
                            if (distinctAllocPropList.Count(pg => pg.AccessType.Contains("W")) > 0)
                            {
                                if (distinctAllocPropList.Any(x => x.IsProgrammable))
                                {
                                    if (distinctAllocPropList.Any(x => !x.IsProgrammable))
                                    {
                                        // Every property in the group is queued for parsing, but
                                        // the bytes are read once, from the first property's
                                        // allocation.
                                        this.listofMPCPropertyTobeRead.AddRange(distinctAllocPropList);
                                        MPCProperty tempchkprogramable = distinctAllocPropList.First();
                                        // A bit-only field has a ByteCount of 0, so it is rounded
                                        // up to one byte. For example, ByteCount 0 with BitCount 3
                                        // gives 1, and ByteCount 2 gives 2.
                                        byte byteCount = (byte)Math.Max(tempchkprogramable.Allocation.Size.ByteCount, tempchkprogramable.Allocation.Size.BitCount > 0 ? 1 : 0);
                                        byte bank = tempchkprogramable.Allocation.MemAddress.Bank;
                                        byte memoryAddress = (byte)tempchkprogramable.Allocation.MemAddress.ByteField;

                                        for (byte i = 0; i < byteCount; i++)
                                        {
                                            this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, bank, memoryAddress, this.GetComment(tempchkprogramable), false);
                                            // Multi-byte fields are read at consecutive addresses.
                                            // The byte variable wraps after 255.
                                            memoryAddress++;
                                        }
                                    }
                                }
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Is required to read pre requisite data.
        /// </summary>
        /// <returns>Is required or not to read pre regulisite.</returns>
        private bool IsRequiredToReadPreRequisiteData()
        {
            if (this.ecgDescription != null)
            {
                // This must use the same filter and grouping as CreateReadBitValueDaliSequence, so
                // that "required" matches whether any read gets queued.
                IEnumerable<SubDevice> filteredSubDevices =
                    this.ecgDescription.SubDevices.Where(
                        sd =>
                        this.IsProgrammable(sd) && !sd.PgmName.Equals("Pwd1-1", StringComparison.OrdinalIgnoreCase) && !sd.PgmName.Equals("Pwd2-1", StringComparison.OrdinalIgnoreCase) && !sd.PgmName.Equals("MSK-0", StringComparison.OrdinalIgnoreCase) && !sd.PgmName.Equals("Bank0", StringComparison.OrdinalIgnoreCase));

                foreach (SubDevice subDevice in filteredSubDevices)
                {
                    //// populating distinct list withot duplicates memory addresses from same sub device 
                    //// remove the repetation from the list.
                    //// Ex: NTC-TM.ntc-tm, NTC-TM.DALIAutoDetectBound has same memory address 

                    var distinctAllocationDevice = from p in subDevice.PropertyList
                                                   where p.Allocation != null && !(p.PgmName.Contains("LockByte"))
                                                   && p.Allocation != null && p.Allocation.MemAddress != null
                                                   orderby p.Allocation.MemAddress.ByteField
                                                   group p by p.Allocation.MemAddress.ByteField;

                        foreach (var distinctAllocPropList in distinctAllocationDevice)
                        {
                            if (distinctAllocPropList.Count() > 1)
                            {
                                if (distinctAllocPropList.Count(pg => pg.AccessType.Contains("W")) > 0)
                                {
                                    if (distinctAllocPropList.Any(x => x.IsProgrammable))
                                    {
                                        if (distinctAllocPropList.Any(x => !x.IsProgrammable))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Parses read byte value response.
        /// </summary>
        private void ParseReadBitValueResponse()
        {
            // A new list replaces the previous results, so readers holding the old list keep stale
            // values.
            ListofMPCPropertiesReadFromECG = new List<MPCPropertyReadValue>();
            foreach (MPCProperty mpcPropertyWithWriteAccessTobeRead in this.listofMPCPropertyTobeRead)
            {
                object setValue = null;
                // Scale and HexBytes values are kept as strings, while Enum, ExpValues and
                // EnumValues values are cast to a byte. If no format matches, SetValue stays null.
                if (mpcPropertyWithWriteAccessTobeRead.Format.Scale != null)
                {
                    setValue = Convert.ToString(
                        this.GetValue(mpcPropertyWithWriteAccessTobeRead, this.sequenceReceivedCollection));
                }
                else if (mpcPropertyWithWriteAccessTobeRead.Format.HexBytes != null)
                {
                    setValue = Convert.ToString(
                        this.GetValue(mpcPropertyWithWriteAccessTobeRead, this.sequenceReceivedCollection));
                }
                else if (mpcPropertyWithWriteAccessTobeRead.Format.Enum != null)
                {
                    setValue =
                        (byte)
                        this.GetValue(mpcPropertyWithWriteAccessTobeRead, this.sequenceReceivedCollection);
                }
                else if (mpcPropertyWithWriteAccessTobeRead.Format.ExpValues != null)
                {
                    setValue =
                        (byte)
                        this.GetValue(mpcPropertyWithWriteAccessTobeRead, this.sequenceReceivedCollection);
                }
                else if (mpcPropertyWithWriteAccessTobeRead.Format.EnumValues != null)
                {
                    setValue =
                        (byte)
                        this.GetValue(mpcPropertyWithWriteAccessTobeRead, this.sequenceReceivedCollection);
                }

                ListofMPCPropertiesReadFromECG.Add(new MPCPropertyReadValue()
                    {
                        PgmName = mpcPropertyWithWriteAccessTobeRead.PgmName,
                        SetValue = setValue,
                    });
            }

            // The event is raised on a worker task, so handlers run off the thread that delivered
            // the DALI reply.
            Task.Factory.StartNew(() =>
            {
                this.RaiseProcessCompleted(PageProcessResult.Completed);
            });
        }

        /// <summary>
        /// Raising the process completed event.
        /// </summary>
        /// <param name="processResult">The result.</param>
        private void RaiseProcessCompleted(PageProcessResult processResult)
        {
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(processResult));
            }
        }

        /// <summary>
        /// Enumerates the Page's possible modes.
        /// </summary>
        private enum PageAction
        {
            /// <summary>
            /// Indicates that the Page is in read Byte mode.
            /// </summary>
            Read,

            /// <summary>
            /// Indicates that there is no Page process happening.
            /// </summary>
            None
        }
    }

    /// <summary>
    /// Class for holding read properites from ECG for General MPC Bit only.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. This class is part for general bit handler. hence added to same class file.")]
    public class MPCPropertyReadValue
    {
        /// <summary>
        /// Gets or sets the Program name.
        /// </summary>
        public string PgmName { get; set; }

        /// <summary>
        /// Gets or sets the SetValue of the MPC Property.
        /// </summary>
        public dynamic SetValue { get; set; }

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>The combined string.</returns>
        public override string ToString()
        {
            // SetValue is dynamic, so a null value is formatted as an empty string.
            return string.Format("PgmName = {0}, SetValue = {1}", this.PgmName, this.SetValue);
        }
    }
}
