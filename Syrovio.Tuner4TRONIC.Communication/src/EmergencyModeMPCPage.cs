namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// Memory Bank class to work with Emergency properties of ECG.
    /// </summary>
    public class EmergencyModeMPCPage : MemoryBankBase, IMPCPage
    {
        /// <summary>
        /// Reference to the ControlGearBase object.
        /// </summary>
        private readonly ControlGearBase controlGearBase;

        /// <summary>
        /// Reference to an ECG description.
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// Contains a list of responses for the DALI sequences sent
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        /// <summary>
        /// The daliSequenceFramedCount represents the expected number of dali commands through which the emergency memory bank values can be retrieved or updated.
        /// </summary>
        private int daliSequenceFramedCount;

        /// <summary>
        /// The Emergconfigdaliparamlockbyte propertyCollection represents the mpc properties for reading or writing the values to the memory bank.
        /// </summary>
        private IEnumerable<MPCProperty> emconfigLockByteProperties;

        /// <summary>
        /// The empage subdevice (which has sufficient properties required for mpc page operation).
        /// </summary>
        private SubDevice empageSubdevice;

        /// <summary>
        /// The local variable represents current action.
        /// </summary>
        private PageAction currentAction = PageAction.None;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmergencyModeMPCPage" /> class.
        /// </summary>
        /// <param name="ecgDescription">The ECG description.</param>
        /// <param name="controlGearBase">The control gear base.</param>
        /// <param name="isSlowProgramming"> whether process is of type slow programming. </param>
        public EmergencyModeMPCPage(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming) : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
        public event Action<DaliParamConfigInfo> DaliParamLockBitReadComplete;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
        public event Action DaliParamUnlockComplete;

        /// <summary>
        /// Occurs when [process completed].
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// Gets a value indicating whether Emergency sub device is supported or not in the current ECG description
        /// </summary>
        public bool IsSupported
        {
            get
            {
                ////Valiadting whether emergency subdevice with its properties are available in the given ecg description or not

                SubDevice emergSubDevice = this.ExtractEMSubdevice();

                // The device counts as supported only if the emergency subdevice exists and has at
                // least one property.
                if (emergSubDevice != null && emergSubDevice.PropertyList != null && emergSubDevice.PropertyList.Any())
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Emergency  memory bank sequence result handler whether response timedout or invalid.
        /// </summary>
        /// <param name="port">The dali port.</param>
        /// <param name="result">The sequence result.</param>
        /// <param name="sequence">The sequence.</param>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // Invalid or timed-out replies are dropped without being counted, so one lost reply
            // keeps the received count below the expected count and no parse or completion event
            // follows for that request.
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout)
            {
                return;
            }

            this.sequenceReceivedCollection.Add(sequence);

            ////Once expected number of dali commands are received, pharse response.
            if (this.daliSequenceFramedCount == this.sequenceReceivedCollection.Count)
            {
                if (this.currentAction == PageAction.GetLockByte)
                {
                    // Parsing runs on a separate task so this handler returns at once, which means
                    // the lock-bit event is raised on a thread-pool thread.
                    Task.Factory.StartNew(this.ParseLockByteResponse);
                }
                else if (this.currentAction == PageAction.UnlockByte)
                {
                    Task.Factory.StartNew(this.RaiseDaliParamUnLockBitCompleted);
                }

                // The action is reset once the expected count is reached, so replies that arrive
                // later trigger neither parsing nor the unlock event again.
                this.currentAction = PageAction.None;
            }
        }

        /// <summary>
        /// Gets the value of emergency memory ConfigLockByte bank.
        /// </summary>
        /// <param name="processCallback">The process callback.</param>
        public void GetConfigLockByteStatus(Action<PageProcessArgs> processCallback)
        {
            // The action is set before the support check, so on an unsupported device it stays
            // GetLockByte even though nothing is sent.
            this.currentAction = PageAction.GetLockByte;

            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            // Stale replies from an earlier request must be cleared first, or they would count
            // toward the new expected total.
            this.sequenceReceivedCollection.Clear();
            this.CreateGetLockByteDaliSequence();

            // The expected count is taken after the sequence has been built, so it matches the
            // commands actually queued.
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// set unlock bit data to original data configured by user and send commands to the ControlGear.
        /// </summary>
        /// <param name="configLockByte">The config lock byte.</param>
        /// <param name="processCallback">The process callback.</param>
        public void UnlockDaliConfig(byte configLockByte, Action<PageProcessArgs> processCallback)
        {
            // The action is set before the support check, as in the read path.
            this.currentAction = PageAction.UnlockByte;

            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            this.sequenceReceivedCollection.Clear();
            this.CreateUnlockConfigDaliSequence(configLockByte);

            // Counted after building, so it includes any unlock, write and lock commands added by
            // the builder.
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Creates the sequence of read commands to be sent to get the config lock byte.
        /// </summary>
        private void CreateGetLockByteDaliSequence()
        {
            // The sequence is reset so that only this request's read commands are counted.
            this.Reset();
            SubDevice mpcSubDevice = this.ExtractEMSubdevice();

            if (mpcSubDevice != null)
            {
                // The filtered properties are kept in a field because ParseLockByteResponse reads
                // them later to decode the replies.
                this.emconfigLockByteProperties = mpcSubDevice.PropertyList.Where(x => x.Allocation != null && x.PgmName.ToUpper().Contains(PgmNameLiterals.Emergency.ConfigLockByte.ToUpper()));
                MPCProperty propertyConfigLockByte = this.emconfigLockByteProperties.FirstOrDefault();

                if (propertyConfigLockByte == null)
                {
                    return;
                }

                byte bank = propertyConfigLockByte.Allocation.MemAddress.Bank;
                byte address = (byte)propertyConfigLockByte.Allocation.MemAddress.ByteField;
                // The read length is ByteCount, or 1 when the property holds bits only. For
                // example, ByteCount 0 and BitCount 2 gives 1 read.
                byte blockSizeToRead = (byte)Math.Max((int)propertyConfigLockByte.Allocation.Size.ByteCount, propertyConfigLockByte.Allocation.Size.BitCount > 0 ? 1 : 0);

                for (byte x = 0; x < blockSizeToRead; x++)
                {
                    this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, bank, address, this.GetComment(propertyConfigLockByte), true);
                    // Each read targets the next consecutive byte in the same bank.
                    address++;
                }
            }
        }

        ////Memory bank lock configuration unlocking issues in slow program process.
        private void CreateUnlockConfigDaliSequence(byte configLockByte)
        {
            this.Reset();

            // When true, this flag stops the closing lock command from being added.
            bool isConfigLockWriteCommandSent = false;

            //// If interface type is csv then config lock byte not required and hence write the cmd at last.
            if (this.ecgDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.CSV))
            {
                isConfigLockWriteCommandSent = true;
            }

            SubDevice mpcSubDevice = this.ExtractEMSubdevice();
            // This is called before any write is added, and the property it returns decides the
            // closing lock command.
            MPCProperty memBankLockProperty = this.UnlockMemoryBank(mpcSubDevice, this.controlGearBase.ShortAddress);

            if (mpcSubDevice != null)
            {
                var propertyCollection = mpcSubDevice.PropertyList.Where(x => x.Allocation != null && x.PgmName.ToUpper().Contains(PgmNameLiterals.Emergency.ConfigLockByte.ToUpper()));
                MPCProperty propertyDaliParamConfigLock = propertyCollection.FirstOrDefault(x => x.PgmName.ToUpper().Contains(PgmNameLiterals.Emergency.EmergencyConfigLockByte.ToUpper()));
                // Only the DALI parameter lock bit and the DC light level lock bit are cleared,
                // and all other bits of the caller's byte are written back as given.
                MPCProperty propertyDCLightLevelLock = propertyCollection.FirstOrDefault(x => x.PgmName.ToUpper().Contains(PgmNameLiterals.Emergency.EMDCLightLevelLock.ToUpper()));
                if (propertyDCLightLevelLock != null)
                {
                    Binary.ClearBit(ref configLockByte, propertyDCLightLevelLock.Allocation.MemAddress.BitField);
                }

                if (propertyDaliParamConfigLock == null)
                {
                    return;
                }

                Binary.ClearBit(ref configLockByte, propertyDaliParamConfigLock.Allocation.MemAddress.BitField);

                byte bank = propertyDaliParamConfigLock.Allocation.MemAddress.Bank;
                byte address = (byte)propertyDaliParamConfigLock.Allocation.MemAddress.ByteField;
                // The write length is ByteCount, or 1 when the property holds bits only.
                byte blockSizeToWrite = (byte)Math.Max((int)propertyDaliParamConfigLock.Allocation.Size.ByteCount, propertyDaliParamConfigLock.Allocation.Size.BitCount > 0 ? 1 : 0);

                // The byte to write is the caller's lock byte after the two bits have been
                // cleared.
                byte[] dataBlocks = new byte[] { configLockByte };

                if (dataBlocks != null)
                {
                    for (byte i = 0; i < blockSizeToWrite; i++)
                    {
                        this.AddWriteDaliCommandToDaliSequence(bank, address, dataBlocks[i], this.GetComment(propertyDaliParamConfigLock), this.controlGearBase.ShortAddress, true);
                        address++;
                    }
                }
            }

            // The lock command is appended after the writes, so the bank is locked again only when
            // the property is programmable and the interface is not CSV.
            if (memBankLockProperty != null && !isConfigLockWriteCommandSent && memBankLockProperty.IsProgrammable)
            {
                this.AddLockDaliCommandToDaliSequence(memBankLockProperty.Allocation.MemAddress.Bank, (byte)memBankLockProperty.Allocation.MemAddress.ByteField, this.controlGearBase.ShortAddress);
            }
        }

        /// <summary>
        /// Extracts the emergency subdevice.
        /// </summary>
        /// <returns>Returns subdevice used for empage based on ecgdescription.</returns>
        private SubDevice ExtractEMSubdevice()
        {
            IEnumerable<SubDevice> subDevices = this.ecgDescription.SubDevices.Where(this.IsProgrammable);
            // The first programmable subdevice whose name appears in the emergency name list is
            // chosen, and names are compared case-insensitively. The result is also stored in a
            // field.
            this.empageSubdevice = subDevices.FirstOrDefault(x => PgmNameLiterals.Emergency.EmergencySubdevicePgmName.Contains(x.PgmName, StringComparer.OrdinalIgnoreCase));

            return this.empageSubdevice;
        }

        /// <summary>
        /// Parses the config lock byte response and raises the lock bit read event.
        /// </summary>
        private void ParseLockByteResponse()
        {
            // This relies on the property set cached by CreateGetLockByteDaliSequence for the same
            // request.
            MPCProperty daliParamConfigLockProperty = this.emconfigLockByteProperties.FirstOrDefault(x => x.PgmName.ToUpper().Contains(PgmNameLiterals.Emergency.EmergencyConfigLockByte.ToUpper()));
            MPCProperty dcLevelLockProperty = this.emconfigLockByteProperties.FirstOrDefault(x => x.PgmName.ToUpper().Contains(PgmNameLiterals.Emergency.EMDCLightLevelLock.ToUpper()));

            if (daliParamConfigLockProperty != null)
            {
                // The raw byte is looked up by bank and byte address among the collected replies.
                byte? configLockByte = ExtractReplyValue(daliParamConfigLockProperty.Allocation.MemAddress.Bank, (byte)daliParamConfigLockProperty.Allocation.MemAddress.ByteField, this.sequenceReceivedCollection);

                ////if property is checkbox (boolean) then value is returned in true/false. 
                dynamic daliParamConfigLockValue = this.GetValue(daliParamConfigLockProperty, this.sequenceReceivedCollection);
                dynamic dclightLevelLockValue = dcLevelLockProperty != null ? this.GetValue(dcLevelLockProperty, this.sequenceReceivedCollection) : null;

                // If no reply matches that address, no event is raised.
                if (configLockByte.HasValue)
                {
                    // Convert.ToBoolean accepts both a boolean and a numeric value from GetValue.
                    this.RaiseDaliParamLockBitCompleted(configLockByte.Value, Convert.ToBoolean(daliParamConfigLockValue), Convert.ToBoolean(dclightLevelLockValue));
                }
            }
        }

        /// <summary>
        /// Raises the dali param lock bit completed event.
        /// </summary>
        /// <param name="configLockByte">The config lock byte.</param>
        /// <param name="daliParamLockBit">if set to <c>true</c> [dali parameter lock bit].</param>
        /// <param name="dclockValue">if set to <c>true</c> [dc lock bit].</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Reviewed. Suppression is OK here.")]
        private void RaiseDaliParamLockBitCompleted(byte configLockByte, bool daliParamLockBit, bool dclockValue)
        {
            // The null check keeps the call from failing when no handler is attached.
            if (this.DaliParamLockBitReadComplete != null)
            {
                this.DaliParamLockBitReadComplete(new DaliParamConfigInfo() { ConfigLockBye = configLockByte, DaliParamLockBit = daliParamLockBit, DCLockBit = dclockValue });
            }
        }

        /// <summary>
        /// Raise event when lock bit is reset.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Reviewed. Suppression is OK here.")]
        private void RaiseDaliParamUnLockBitCompleted()
        {
            if (this.DaliParamUnlockComplete != null)
            {
                this.DaliParamUnlockComplete();
            }
        }

        /// <summary>
        /// Raises the process completed.
        /// </summary>
        /// <param name="pageProcessResult">The page process result.</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Reviewed. Suppression is OK here.")]
        private void RaiseProcessCompleted(PageProcessResult pageProcessResult)
        {
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(pageProcessResult));
            }
        }

        /// <summary>
        /// This tracks which request the incoming replies belong to, so completion can choose
        /// between parsing and the unlock event.
        /// </summary>
        private enum PageAction
        {
            GetLockByte,
            None,
            UnlockByte,
        }
    }

    /// <summary>
    /// Carries the raw lock byte and its two decoded lock bits to DaliParamLockBitReadComplete
    /// handlers.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. This class is part for emergency mode memory bank hence added to same class file.")]
    public class DaliParamConfigInfo
    {
        /// <summary>
        /// The raw config lock byte exactly as read from the device.
        /// </summary>
        public byte ConfigLockBye
        {
            get;
            set;
        }

        /// <summary>
        /// The decoded DALI parameter lock bit.
        /// </summary>
        public bool DaliParamLockBit
        {
            get;
            set;
        }

        /// <summary>
        /// The decoded DC light level lock bit.
        /// </summary>
        public bool DCLockBit
        {
            get;
            set;
        }
    }
}
