namespace Syrovio.Tuner4TRONIC.Communication
{
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// This class reads the General Properties of LANVIDOR,4DIM,24DIM,34DIM
    /// </summary>
    public class GeneralPropReader : MemoryBankBase, IMPCPage
    {
        /// <summary>
        /// ECG Information
        /// </summary>
        private readonly ControlGearBase controlGearBase;

        /// <summary>
        /// ECG Description information
        /// </summary>
        private readonly Syrovio.Tuner4TRONIC.DataModel.ECGDescription ecgDescription;

        /// <summary>
        /// Tuning factor MPC Property
        /// </summary>
        private Syrovio.Tuner4TRONIC.DataModel.MPCProperty tuningFactorMpc;

        /// <summary>
        /// Operating current MPC property
        /// </summary>
        private Syrovio.Tuner4TRONIC.DataModel.MPCProperty operatingCurrentMpc;

        /// <summary>
        /// DALI sequence framed Count
        /// </summary>
        private int daliSequenceFramedCount = 0;

        /// <summary>
        /// Current page action type
        /// </summary>
        private PageAction currentAction = PageAction.None;

        /// <summary>
        /// Framed collection of dali sequences 
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralPropReader"/> class.
        /// </summary>
        /// <param name="ecgDescription">Data model of the electronic control gear</param>
        /// <param name="controlGearBase">controlGearBase</param>
        /// <param name="isSlowProgramming">Indicates slow programming flag status</param>
        public GeneralPropReader(Syrovio.Tuner4TRONIC.DataModel.ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            // Kept apart from the base copy because sub-device and property lookups read it
            // directly when building queries.
            this.ecgDescription = ecgDescription;
            // Supplies the short address for every read command and is handed to the queue when a
            // query starts.
            this.controlGearBase = controlGearBase;
        }

        /// <summary>
        /// Event to process completed page args
        /// </summary>
        public event System.EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// Event to report response received
        /// </summary>
        public event System.EventHandler<ValueEventArgs> ResponseReceived;

        /// <summary>
        /// Gets a value indicating whether the particular page is applicable for the device or not
        /// </summary>
        public bool IsSupported
        {
            // Always true; unsupported variants show up later as a NotSupported completion, not
            // through this flag.
            get { return true; }
        }

        /// <summary>
        /// Trigger the dali command framing and transfer to the commandQueue
        /// </summary>
        /// <param name="parameterType">type of parameter to query</param>
        public void QueryParameter(ApplicationConstants.ParameterType parameterType)
        {
            // Parameter types other than these two are ignored with no event raised.
            switch (parameterType)
            {
                case ApplicationConstants.ParameterType.OperatingCurrent:
                    {
                        this.QueryOperatingCurrent();
                        break;
                    }

                case ApplicationConstants.ParameterType.TuningFactor:
                    {
                        this.QueryTuningFactor();
                        break;
                    }
            }
        }

        /// <summary>
        /// Raise an event when ever a pgm dali sequence is executed
        /// </summary>
        /// <param name="port">port number</param>
        /// <param name="result">sequence result</param>
        /// <param name="sequence">dali sequence</param>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // Invalid or timed-out replies are not counted; the first one ends the current query
            // and the caller gets a failed completion without a value.
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout)
            {
                if (this.currentAction != PageAction.None)
                {
                    this.currentAction = PageAction.None;
                    this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.Failed));
                }

                return;
            }

            // Replies are kept in arrival order; GetValue gets them in that order for a multi-byte
            // property.
            this.sequenceReceivedCollection.Add(sequence);

            // Parsing starts only once every framed command has replied. With zero framed commands
            // this is never reached, because a reply must arrive first.
            if (this.daliSequenceFramedCount == this.sequenceReceivedCollection.Count)
            {
                if (this.currentAction == PageAction.GetTuningFactor)
                {
                    // Parsing runs on a pool thread, so ResponseReceived is raised off the
                    // caller's thread and the task result is not observed.
                    var task = Task.Factory.StartNew(this.ParseTuningFactorResponse);
                }
                else if (this.currentAction == PageAction.GetOperatingCurrent)
                {
                    var task = Task.Factory.StartNew(this.ParseOperatingCurrentResponse);
                }

                // Cleared right away so that late replies reaching the same count do not start a
                // second parse.
                this.currentAction = PageAction.None;
            }
        }

        /// <summary>
        /// Receives the operating current and send to GUI
        /// </summary>
        private void ParseOperatingCurrentResponse()
        {
            // Null when no matching property was found; in that case NotSupported has already been
            // raised and nothing is reported here.
            if (this.operatingCurrentMpc != null)
            {
                object reading = this.GetValue(this.operatingCurrentMpc, this.sequenceReceivedCollection);

                if (this.ResponseReceived != null)
                {
                    // The dynamic cast picks the ValueEventArgs constructor overload from the
                    // runtime type of the reading.
                    this.ResponseReceived(this, new ValueEventArgs((dynamic)reading));
                }
            }
        }

        /// <summary>
        /// Query for the tuning factor MPC property
        /// </summary>
        private void QueryTuningFactor()
        {
            // The action is set before the collection is cleared and commands are framed, so the
            // result handler sees which parse to run.
            this.currentAction = PageAction.GetTuningFactor;

            this.sequenceReceivedCollection.Clear();

            this.CreateQueryTuningFactorDaliSequence();

            // Taken after framing. It is zero when lookup failed, and NotSupported can then be
            // raised a second time below.
            this.daliSequenceFramedCount = MemBankSequence.Count();

            if (this.daliSequenceFramedCount == 0)
            {
                this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
            }

            // Called even when nothing was framed, so the queue is started with an empty sequence
            // in that case.
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Create query commands for Csm tuning factor
        /// </summary>
        private void CreateQueryTuningFactorDaliSequence()
        {
            // Clears previously framed commands so the count covers only this query.
            this.Reset();

            // Deferred query; it is re-run against the sub-device list by every Any and
            // FirstOrDefault below.
            var programmableSubDevices = this.ecgDescription.SubDevices.Where(p => this.IsProgrammable(p));

            Syrovio.Tuner4TRONIC.DataModel.IOTConfig otconfig3DimSubdevicePgmNames = new Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants.MPCOTConfig3DIM();
            Syrovio.Tuner4TRONIC.DataModel.IOTConfig otconfig4DimSubdevicePgmNames = new Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants.MPCOTConfig4DIM();
            Syrovio.Tuner4TRONIC.DataModel.ITuningFactorInterface tuningFactorPgmNames = new Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants.MPCTuningFactor();

            // Check if sub device is 3 DIM 
            // If the configuration has no Csm tuning factor name, report not supported
            // Else Assign MPC property to tuningFactorMPC property
            if (programmableSubDevices.Any(x => x.PgmName == otconfig3DimSubdevicePgmNames.Subdevicename))
            {
                Syrovio.Tuner4TRONIC.DataModel.SubDevice subDevice3Dim = programmableSubDevices.FirstOrDefault(x => x.PgmName == otconfig3DimSubdevicePgmNames.Subdevicename);
                // A configuration with an empty tuning-factor name ends the query as unsupported;
                // this route does not fall back to TF-0.
                if (string.IsNullOrEmpty(otconfig3DimSubdevicePgmNames.CsmTuningFactor))
                {
                    this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }

                if (subDevice3Dim != null)
                {
                    // Matching is a case-insensitive substring test, so the first allocated
                    // property whose name contains the configured name wins. Properties without an
                    // allocation are skipped because they have no address to read.
                    this.tuningFactorMpc = subDevice3Dim.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otconfig3DimSubdevicePgmNames.CsmTuningFactor.ToUpper()));
                }
            }
            else if (programmableSubDevices.Any(x => x.PgmName == otconfig4DimSubdevicePgmNames.Subdevicename))
            {
                Syrovio.Tuner4TRONIC.DataModel.SubDevice subDevice4Dim = programmableSubDevices.FirstOrDefault(x => x.PgmName == otconfig4DimSubdevicePgmNames.Subdevicename);
                if (string.IsNullOrEmpty(otconfig4DimSubdevicePgmNames.CsmTuningFactor))
                {
                    this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }

                if (subDevice4Dim != null)
                {
                    this.tuningFactorMpc = subDevice4Dim.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otconfig4DimSubdevicePgmNames.CsmTuningFactor.ToUpper()));
                }
            }

            // Fallback for devices without a matching LANVIDOR or 4DIM entry, or where that entry had
            // no suitable property. It looks in the TF-0 sub-device instead.
            if (this.tuningFactorMpc == null)
            {
                if (programmableSubDevices.Any(x => x.PgmName == "TF-0"))
                {
                    Syrovio.Tuner4TRONIC.DataModel.SubDevice tfsubdevice = programmableSubDevices.FirstOrDefault(x => x.PgmName == "TF-0");
                    if (tfsubdevice != null)
                    {
                        this.tuningFactorMpc = tfsubdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(tuningFactorPgmNames.TuningFactorMPCProperty.ToUpper()));
                    }
                }
            }

            if (this.tuningFactorMpc == null)
            {
                this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                return;
            }

            byte addressValue = this.tuningFactorMpc.Allocation.MemAddress.Bank;
            byte byteField = (byte)this.tuningFactorMpc.Allocation.MemAddress.ByteField;
            // A property of bits only, with no whole bytes, still needs one byte read. For
            // example, ByteCount 0 and BitCount 4 gives 1, and ByteCount 2 gives 2.
            byte sizeOfMpc = (byte)System.Math.Max(this.tuningFactorMpc.Allocation.Size.ByteCount, this.tuningFactorMpc.Allocation.Size.BitCount > 0 ? 1 : 0);

            // One read command per byte at consecutive byte fields in the same bank. The byte
            // counter wraps past 255 without a check.
            for (byte i = 0; i < sizeOfMpc; i++)
            {
                this.AddReadDaliCommandToDaliSequence(
                                                    this.controlGearBase.ShortAddress,
                                                    addressValue,
                                                    byteField,
                                                    this.GetComment(this.tuningFactorMpc),
                                                    true);

                byteField++;
            }
        }

        /// <summary>
        /// Prepares the dali commands to read the operating current for different program modes
        /// </summary>
        private void CreateQueryOperatingCurrentDaliSequence()
        {
            // Clears any sequence framed earlier so this query's count is not inflated.
            this.Reset();

            var programmableSubDevices = this.ecgDescription.SubDevices.Where(sd => this.IsProgrammable(sd));

            Syrovio.Tuner4TRONIC.DataModel.IOTConfig otconfig3DimSubdevicePgmNames = new Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants.MPCOTConfig3DIM();
            Syrovio.Tuner4TRONIC.DataModel.IOTConfig otconfig4DimSubdevicePgmNames = new Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants.MPCOTConfig4DIM();
            Syrovio.Tuner4TRONIC.DataModel.IOTConfig otconfig24DimSubdevicePgmNames = new Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants.MPCOTConfig24DIM();
            Syrovio.Tuner4TRONIC.DataModel.IOTConfig otConfig34DimPgmNames = new Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants.MPCOTConfig34DIM();

            // Checked in order LANVIDOR, 4DIM, 24DIM, 34DIM; the first variant present decides, even
            // if a later one would have a match. Unlike the tuning factor, there is no TF-0
            // fallback.
            if (programmableSubDevices.Any(x => x.PgmName == otconfig3DimSubdevicePgmNames.Subdevicename))
            {
                Syrovio.Tuner4TRONIC.DataModel.SubDevice subDevice3Dim = programmableSubDevices.FirstOrDefault(x => x.PgmName == otconfig3DimSubdevicePgmNames.Subdevicename);
                if (string.IsNullOrEmpty(otconfig3DimSubdevicePgmNames.CsmNominalCurrent))
                {
                    this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }

                if (subDevice3Dim != null)
                {
                    this.operatingCurrentMpc = subDevice3Dim.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otconfig3DimSubdevicePgmNames.CsmNominalCurrent.ToUpper()));
                }
            }
            else if (programmableSubDevices.Any(x => x.PgmName == otconfig4DimSubdevicePgmNames.Subdevicename))
            {
                Syrovio.Tuner4TRONIC.DataModel.SubDevice subDevice4Dim = programmableSubDevices.FirstOrDefault(x => x.PgmName == otconfig4DimSubdevicePgmNames.Subdevicename);
                if (string.IsNullOrEmpty(otconfig4DimSubdevicePgmNames.CsmNominalCurrent))
                {
                    this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }

                if (subDevice4Dim != null)
                {
                    this.operatingCurrentMpc = subDevice4Dim.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otconfig4DimSubdevicePgmNames.CsmNominalCurrent.ToUpper()));
                }
            }
            else if (programmableSubDevices.Any(x => x.PgmName == otconfig24DimSubdevicePgmNames.Subdevicename))
            {
                Syrovio.Tuner4TRONIC.DataModel.SubDevice subDevice24Dim = programmableSubDevices.FirstOrDefault(x => x.PgmName == otconfig24DimSubdevicePgmNames.Subdevicename);
                if (string.IsNullOrEmpty(otconfig24DimSubdevicePgmNames.CsmNominalCurrent))
                {
                    this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }

                if (subDevice24Dim != null)
                {
                    this.operatingCurrentMpc = subDevice24Dim.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otconfig24DimSubdevicePgmNames.CsmNominalCurrent.ToUpper()));
                }
            }
            else if (programmableSubDevices.Any(x => x.PgmName == otConfig34DimPgmNames.Subdevicename))
            {
                Syrovio.Tuner4TRONIC.DataModel.SubDevice subDevice34Dim = programmableSubDevices.FirstOrDefault(x => x.PgmName == otConfig34DimPgmNames.Subdevicename);
                if (string.IsNullOrEmpty(otConfig34DimPgmNames.CsmNominalCurrent))
                {
                    this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }

                if (subDevice34Dim != null)
                {
                    this.operatingCurrentMpc = subDevice34Dim.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otConfig34DimPgmNames.CsmNominalCurrent.ToUpper()));
                }
            }

            // Reached when no variant is present or the chosen variant has no allocated property
            // containing the nominal-current name.
            if (this.operatingCurrentMpc == null)
            {
                this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                return;
            }

            byte addressValue = this.operatingCurrentMpc.Allocation.MemAddress.Bank;
            byte byteField = (byte)this.operatingCurrentMpc.Allocation.MemAddress.ByteField;
            // Bit-only allocations are rounded up to one byte read, the same rule as for the
            // tuning factor.
            byte sizeOfMpc = (byte)System.Math.Max(this.operatingCurrentMpc.Allocation.Size.ByteCount, this.operatingCurrentMpc.Allocation.Size.BitCount > 0 ? 1 : 0);

            for (byte i = 0; i < sizeOfMpc; i++)
            {
                this.AddReadDaliCommandToDaliSequence(
                                                    this.controlGearBase.ShortAddress,
                                                    addressValue,
                                                    byteField,
                                                    this.GetComment(this.operatingCurrentMpc),
                                                    true);

                byteField++;
            }
        }

        /// <summary>
        /// Receives the Tuning factor and send to GUI
        /// </summary>
        private void ParseTuningFactorResponse()
        {
            if (this.tuningFactorMpc != null)
            {
                // The value is decoded from every reply collected for this query, in arrival
                // order.
                object reading = this.GetValue(this.tuningFactorMpc, this.sequenceReceivedCollection);
                if (this.ResponseReceived != null)
                {
                    this.ResponseReceived(this, new ValueEventArgs((dynamic)reading));
                }
            }
        }

        /// <summary>
        /// Query for the operating current MPC property
        /// </summary>
        private void QueryOperatingCurrent()
        {
            this.currentAction = PageAction.GetOperatingCurrent;

            this.sequenceReceivedCollection.Clear();

            this.CreateQueryOperatingCurrentDaliSequence();

            // Zero means the sequence builder returned early; the caller then gets NotSupported,
            // possibly twice.
            this.daliSequenceFramedCount = MemBankSequence.Count();

            if (this.daliSequenceFramedCount == 0)
            {
                this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
            }

            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Raise an event when the page action is completed
        /// </summary>
        /// <param name="args">event arguments</param>
        private void RaiseProcessCompleted(PageProcessArgs args)
        {
            // Raised synchronously on the calling thread, unlike ResponseReceived.
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, args);
            }
        }

        /// <summary>
        /// Page action enumeration
        /// </summary>
        private enum PageAction
        {
            GetTuningFactor = 0,
            GetOperatingCurrent,
            /// <summary>
            /// Resting state between queries. Replies that arrive while the action is None start no
            /// parse.
            /// </summary>
            None
        }
    }
}
