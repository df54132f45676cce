/*
 * Builds DALI memory-bank write sequences that set a control gear's tuning factor, nominal
 * operating current, one of the Bank1 luminaire fields, or monitoring data, and reports when the
 * gear has answered the frames. A public write call records the pending PageAction, clears earlier
 * replies, lets a Create method pick the target subdevice and MPCProperty from the ECGDescription,
 * stores how many frames MemBankSequence then holds, and starts the queue for the gear. Once a
 * target subdevice is found, each Create method calls UnlockMemoryBank, adds one write per byte of
 * the property, and adds a lock afterwards unless the description lists the Memory interface type.
 * DaliSequenceResultHandler collects valid replies and raises ProcessCompleted with Completed once
 * their number equals the framed count, then returns the page to PageAction.None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public class GeneralPropWriter : MemoryBankBase, IMPCPage
    {
        #region Field

        /// <summary>
        /// Supplies the ShortAddress used in every unlock, write and lock command, and is passed to
        /// UpdateQueueStartSequence to start the queue.
        /// </summary>
        private readonly ControlGearBase controlGearBase;

        /// <summary>
        /// Source of the subdevices, their MPC properties and the interface types that the Create
        /// methods search.
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// Target property chosen by the most recent lookup of each kind; these fields are not
        /// cleared between calls, so when a lookup branch does not run, the value from an earlier
        /// call is what the later null checks see.
        /// </summary>
        private MPCProperty tuningFactorMpc;
        private MPCProperty operatingCurrentMpc;
        private MPCProperty luminaireInfoMpc;

        /// <summary>
        /// Valid replies of the current run; cleared at the start of every write so its count is
        /// compared only with this run's frames.
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        /// <summary>
        /// Number of frames in MemBankSequence right after a Create method ran; the result handler
        /// compares the reply count against it.
        /// </summary>
        private int daliSequenceFramedCount;

        /// <summary>
        /// Pending write; set before the sequence is built and set back to None once the replies
        /// are complete.
        /// </summary>
        private PageAction currentAction = PageAction.None;

        private enum PageAction
        {
            SetTuningFactor,
            SetOperatingCurrent,
            SetMonitoringData,
            SetLumGTINum,
            SetLumIdentifiationNum,
            SetLumContentFormatVersion,
            SetLumVendorSpecificContent,
            None,

        }

        #endregion

        #region Property

        /// <summary>
        /// Fixed to true; this page does not query the gear to decide support.
        /// </summary>
        public bool IsSupported => true;
       
        #endregion

        #region Event

        /// <summary>
        /// Raised with NotSupported when nothing was framed or a required constant is empty, and
        /// with Completed when all framed replies have arrived.
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// Raised only by RaiseReponseReceived, and then with null event arguments.
        /// </summary>
        public event EventHandler<ValueEventArgs> ResponseReceived;

        #endregion

        #region Construcuter

        /// <summary>
        /// isSlowProgramming is only passed on to the base class; this class does not read it.
        /// </summary>
        public GeneralPropWriter(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;

            this.controlGearBase = controlGearBase;
        }

         #endregion

        #region Method

        /// <summary>
        /// Because value is dynamic, the call to SetTuningFactor(int) or SetOperatingCurrent(int)
        /// binds at run time, and a value that cannot convert to int throws there. Parameter types
        /// not listed here do nothing and raise no event.
        /// </summary>
        public void WriteParameter(ApplicationConstants.ParameterType parameterType, dynamic value)
        {
            switch (parameterType)
            {
                case ApplicationConstants.ParameterType.TuningFactor:
                    SetTuningFactor(value);
                    break;
                case ApplicationConstants.ParameterType.NominalCurrent:
                    SetOperatingCurrent(value);
                    break;
                case ApplicationConstants.ParameterType.LuminaireGTINumber:
                    SetLuminaireInfoProperty(value, PageAction.SetLumGTINum);
                    break;
                case ApplicationConstants.ParameterType.LuminaireIdentifationNumber:
                    SetLuminaireInfoProperty(value, PageAction.SetLumIdentifiationNum);
                    break;
                case ApplicationConstants.ParameterType.LuminaireContentFormatVersion:
                    SetLuminaireInfoProperty(value, PageAction.SetLumContentFormatVersion);
                    break;
                case ApplicationConstants.ParameterType.LuminaireVendorSpecificContent:
                    SetLuminaireInfoProperty(value, PageAction.SetLumVendorSpecificContent);
                    break;
            }
        }

        /// <summary>
        /// Same flow as the other setters, but the target byte offset and size come from the
        /// caller's allocation and the bytes are already encoded.
        /// </summary>
        public void WriteMonitoringDataParameter(MPCPropertyAllocation parameterActualAllocation, byte[] valueInBytes, List<int> monitoringDataParameterSubsetIndex)
        {
            currentAction = PageAction.SetMonitoringData;
            sequenceReceivedCollection.Clear();
            CreateWriteMonitoringDataDaliSequence(parameterActualAllocation,valueInBytes,monitoringDataParameterSubsetIndex);
            // Taken right after the build so the reply count can be matched against exactly these
            // frames.
            daliSequenceFramedCount = MemBankSequence.Count();

            // NotSupported is raised first, and UpdateQueueStartSequence still runs in both cases.
            if (daliSequenceFramedCount == 0)
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
            }
            UpdateQueueStartSequence(controlGearBase);

        }

        /// <summary>
        /// Replies of type Invalid or Timeout, or a Timeout result, are dropped without being
        /// counted, so a run with any dropped reply never reaches the framed count and no Completed
        /// comes from here.
        /// </summary>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout)
            {
                return;
            }
            sequenceReceivedCollection.Add(sequence);

            // Equality, not greater-or-equal: with 3 frames, Completed fires on the third valid
            // reply, and any further reply makes the count 4 without firing again.
            if (daliSequenceFramedCount == sequenceReceivedCollection.Count)
            {
                // Every write action ends the same way; when the action is None, only the reset
                // below runs.
                switch (currentAction)
                {
                    case PageAction.SetTuningFactor:
                    case PageAction.SetOperatingCurrent:
                    case PageAction.SetMonitoringData:
                    case PageAction.SetLumGTINum:
                    case PageAction.SetLumIdentifiationNum:
                    case PageAction.SetLumContentFormatVersion:
                    case PageAction.SetLumVendorSpecificContent:
                        RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.Completed));
                        break;
                }
                currentAction = PageAction.None;
            }
        }

        /// <summary>
        /// value arrives already converted to int by the dynamic call in WriteParameter.
        /// </summary>
        private void SetTuningFactor(int value)
        {
            currentAction = PageAction.SetTuningFactor;
           
            sequenceReceivedCollection.Clear();
            CreateSetTuningFactorCurrentDaliSequence(value);
            daliSequenceFramedCount = MemBankSequence.Count();

            if (daliSequenceFramedCount == 0)
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
            }
            UpdateQueueStartSequence(controlGearBase);
        }

        /// <summary>
        /// Reset runs before anything is added, and the caller counts MemBankSequence right after
        /// this returns.
        /// </summary>
        private void CreateWriteMonitoringDataDaliSequence(MPCPropertyAllocation parameterActualAllocation, byte[] valueInBytes, List<int> monitoringDataParameterSubsetIndex)
        {
            Reset();

            SubDevice otConfigSubdevice = null;
            if (ecgDescription.SubDevices.Any(x => x.PgmName.Contains("ValData")))
            {
                // Picks the first subdevice whose name contains ValData and whose subset index is
                // in the caller's list; for subdevices with indices 0 and 1 and a list of {1}, the
                // second one is chosen. With no match, nothing is unlocked or written.
                otConfigSubdevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName.Contains("ValData") && monitoringDataParameterSubsetIndex.Contains(x.SubsetIndexInInterger));
            }
           
            if (otConfigSubdevice != null)
            {
                // When the interface types contain Memory, the closing lock command is left out.
                bool unclockStateLock = false;
                if (ecgDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.Memory))
                    unclockStateLock = true;

                // Called before any write is added; the returned property gives the bank and byte
                // address that the closing lock uses.
                MPCProperty otConfigUnlockProperty = UnlockMemoryBank(otConfigSubdevice, controlGearBase.ShortAddress);
                // A ValData subdevice without a MonitoringDataContent property makes the next line
                // throw a NullReferenceException.
                var mPropertyMonitoringData = otConfigSubdevice.PropertyList.FirstOrDefault(x => x.PgmName.Contains("MonitoringDataContent"));

                // The bank comes from the MonitoringDataContent property, while the byte offset
                // comes from the caller's allocation.
                var bankNr = mPropertyMonitoringData.Allocation.MemAddress.Bank;
                var startByte = mPropertyMonitoringData.Allocation.MemAddress.ByteField;

                var memAddress = (byte)parameterActualAllocation.MemAddress.ByteField;
                var byteCount = parameterActualAllocation.Size.ByteCount;

                // With a null array, only the unlock and the lock are produced.
                if (valueInBytes != null)
                {
                    // Writes each byte to consecutive addresses: an offset of 32 with 3 bytes
                    // writes to 32, 33 and 34.
                    for (byte i = 0; i < valueInBytes.Length; i++)
                    {
                        AddWriteDaliCommandToDaliSequence(bankNr, memAddress, valueInBytes[i], string.Empty, controlGearBase.ShortAddress);
                        memAddress++;
                    }
                }

                // Added after the writes so the lock follows them in the sequence.
                if (otConfigUnlockProperty != null && !unclockStateLock)
                {
                    AddLockDaliCommandToDaliSequence(otConfigUnlockProperty.Allocation.MemAddress.Bank, (byte)otConfigUnlockProperty.Allocation.MemAddress.ByteField, controlGearBase.ShortAddress);
                }
            }
        }

      
        private void SetOperatingCurrent(int value)
        {
            currentAction = PageAction.SetOperatingCurrent;
       
            sequenceReceivedCollection.Clear();
            CreateSetOperaingCurrentDaliSequence(value);
            daliSequenceFramedCount = MemBankSequence.Count();

            if (daliSequenceFramedCount == 0)
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
            }
            UpdateQueueStartSequence(controlGearBase);
        }

        /// <summary>
        /// The parameter hides the field of the same name, so the field is set through this.
        /// </summary>
        private void SetLuminaireInfoProperty(dynamic value, PageAction currentAction)
        {
            this.currentAction = currentAction;
      
            sequenceReceivedCollection.Clear();
            CreateSetLuminaireInfoDaliSequence(value, currentAction);
            daliSequenceFramedCount = MemBankSequence.Count();

            if (daliSequenceFramedCount == 0)
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
            }
            UpdateQueueStartSequence(controlGearBase);
        }

        /// <summary>
        /// Looks for the tuning factor first in the subdevice layouts below, then falls back to a
        /// subdevice named TF-0.
        /// </summary>
        private void CreateSetTuningFactorCurrentDaliSequence(int value)
        {
            Reset();

            // Only programmable subdevices are considered.
            var subDevices = ecgDescription.SubDevices.Where(IsProgrammable);     //Ignore subs read-only=1 nonprogrammable

            IOTConfig otConfig3DIMSubdevicePgmNames = new MPCDefinitionConstants.MPCOTConfig3DIM();
            IOTConfig otConfig4DIMSubdevicePgmNames = new MPCDefinitionConstants.MPCOTConfig4DIM();
            ITuningFactorInterface tuningFactorPgmNames = new MPCDefinitionConstants.MPCTuningFactor();

            SubDevice otConfigSubdevice = null;
            // Materialized once so the repeated Any and FirstOrDefault scans do not re-run the
            // filter.
            var tempSubDevices = subDevices as SubDevice[] ?? subDevices.ToArray();
            // The LANVIDOR layout takes precedence over 4DIM when both subdevices are present.
            if (tempSubDevices.Any(x => x.PgmName == otConfig3DIMSubdevicePgmNames.Subdevicename))
            {
                otConfigSubdevice = tempSubDevices.FirstOrDefault(x => x.PgmName == otConfig3DIMSubdevicePgmNames.Subdevicename);
                // An empty property-name constant means the layout has no tuning factor:
                // NotSupported is raised and no writes are added.
                if (string.IsNullOrEmpty(otConfig3DIMSubdevicePgmNames.CsmTuningFactor))
                {
                    RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }
                if (otConfigSubdevice != null)
                {
                    // Case-insensitive substring match, taking the first property that has an
                    // allocation; a constant "ab" matches a property named "X:AB1".
                    tuningFactorMpc = otConfigSubdevice.PropertyList.FirstOrDefault(x => 
                        x.Allocation != null && 
                        x.PgmName.ToUpper().Contains(
                            otConfig3DIMSubdevicePgmNames.CsmTuningFactor.ToUpper()));
                }

            }
            else if (tempSubDevices.Any(x => x.PgmName == otConfig4DIMSubdevicePgmNames.Subdevicename))
            {
                otConfigSubdevice = tempSubDevices.FirstOrDefault(x => x.PgmName == otConfig4DIMSubdevicePgmNames.Subdevicename);
                if (string.IsNullOrEmpty(otConfig4DIMSubdevicePgmNames.CsmTuningFactor))
                {
                    RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }
                if (otConfigSubdevice != null)
                {
                    tuningFactorMpc = otConfigSubdevice.PropertyList.FirstOrDefault(x =>
                        x.Allocation != null &&
                        x.PgmName.ToUpper().Contains(
                            otConfig4DIMSubdevicePgmNames.CsmTuningFactor.ToUpper()));

                }
            }

            // The fallback runs only when the layout lookups left the field null.
            if (tuningFactorMpc == null)
            {
                if (tempSubDevices.Any(x => x.PgmName == "TF-0"))
                {
                    otConfigSubdevice = tempSubDevices.FirstOrDefault(x => x.PgmName == "TF-0");
                    if (otConfigSubdevice != null)
                    {
                        tuningFactorMpc = otConfigSubdevice.PropertyList.FirstOrDefault(x =>
                            x.Allocation != null &&
                            x.PgmName.ToUpper().Contains(
                                tuningFactorPgmNames.TuningFactorMPCProperty.ToUpper()));

                    }
                }
            }

            // This may be the layout subdevice or the TF-0 fallback, whichever was assigned last.
            if (otConfigSubdevice != null)
            {
                bool unclockStateLock = false;
                if (ecgDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.Memory))
                    unclockStateLock = true;

                MPCProperty otConfigUnlockProperty = UnlockMemoryBank(otConfigSubdevice, controlGearBase.ShortAddress);
                // UnlockMemoryBank has already been called, but with no target property no writes
                // or lock are added.
                if (tuningFactorMpc == null)
                {
                    return;
                }

                byte bank = tuningFactorMpc.Allocation.MemAddress.Bank;
                var startByte = (byte)tuningFactorMpc.Allocation.MemAddress.ByteField;
                // Bit-sized properties still take one byte: ByteCount 0 with BitCount 4 gives 1,
                // and ByteCount 2 with BitCount 0 gives 2.
                var numByte = (byte)Math.Max(tuningFactorMpc.Allocation.Size.ByteCount, tuningFactorMpc.Allocation.Size.BitCount>0?1:0);

                // The cast to byte wraps, so 300 becomes 44 before formatting; FormatScaleHandler
                // turns the value into bytes using the property's format.
                var valueInBytes = FormatScaleHandler((byte)value, tuningFactorMpc);

                if (valueInBytes != null)
                {
                    // Indexes valueInBytes up to numByte, so the formatted array must hold at
                    // least that many bytes or an IndexOutOfRangeException is thrown.
                    for (byte i = 0; i < numByte; i++)
                    {
                        AddWriteDaliCommandToDaliSequence(bank, startByte, valueInBytes[i], GetComment(tuningFactorMpc), controlGearBase.ShortAddress);
                        startByte++;
                    }
                }

                if (otConfigUnlockProperty != null && !unclockStateLock)
                {
                    AddLockDaliCommandToDaliSequence(otConfigUnlockProperty.Allocation.MemAddress.Bank, (byte)otConfigUnlockProperty.Allocation.MemAddress.ByteField, controlGearBase.ShortAddress);
                }
            }
        }

        /// <summary>
        /// Same structure as the tuning-factor builder, but with four layouts and no fallback
        /// subdevice.
        /// </summary>
        private void CreateSetOperaingCurrentDaliSequence(int value)
        {
            Reset();

            var subDevices = ecgDescription.SubDevices.Where(IsProgrammable);     //Ignore subs read-only=1 nonprogrammable

            IOTConfig otConfig3DIMSubdevicePgmNames = new MPCDefinitionConstants.MPCOTConfig3DIM();
            IOTConfig otConfig4DIMSubdevicePgmNames = new MPCDefinitionConstants.MPCOTConfig4DIM();
            IOTConfig otConfig24DIMSubdevicePgmNames = new MPCDefinitionConstants.MPCOTConfig24DIM();
            IOTConfig otConfig34DIMSubdevicePgmNames = new MPCDefinitionConstants.MPCOTConfig34DIM(); 
            SubDevice otConfigSubdevice = null;
            var tempSubDevices = subDevices as SubDevice[] ?? subDevices.ToArray();
            // Subdevices are checked in the order LANVIDOR, 4DIM, 24DIM, 34DIM, and only the first one
            // present is used.
            if (tempSubDevices.Any(x => x.PgmName == otConfig3DIMSubdevicePgmNames.Subdevicename))
            {
                otConfigSubdevice = tempSubDevices.FirstOrDefault(x => x.PgmName == otConfig3DIMSubdevicePgmNames.Subdevicename);
                // An empty constant for this layout ends the build with NotSupported and no
                // writes.
                if (string.IsNullOrEmpty(otConfig3DIMSubdevicePgmNames.CsmNominalCurrent))
                {
                    RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }
                if (otConfigSubdevice != null)
                {
                    operatingCurrentMpc = otConfigSubdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otConfig3DIMSubdevicePgmNames.CsmNominalCurrent.ToUpper()));

                }

            }else if (tempSubDevices.Any(x => x.PgmName == otConfig4DIMSubdevicePgmNames.Subdevicename))
            {
                otConfigSubdevice = tempSubDevices.FirstOrDefault(x => x.PgmName == otConfig4DIMSubdevicePgmNames.Subdevicename);
                if (string.IsNullOrEmpty(otConfig4DIMSubdevicePgmNames.CsmNominalCurrent))
                {
                    RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }
                if (otConfigSubdevice != null)
                {
                    operatingCurrentMpc = otConfigSubdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otConfig4DIMSubdevicePgmNames.CsmNominalCurrent.ToUpper()));

                }
            }else if (tempSubDevices.Any(x => x.PgmName == otConfig24DIMSubdevicePgmNames.Subdevicename))
            {
                otConfigSubdevice = tempSubDevices.FirstOrDefault(x => x.PgmName == otConfig24DIMSubdevicePgmNames.Subdevicename);
                if (string.IsNullOrEmpty(otConfig24DIMSubdevicePgmNames.CsmNominalCurrent))
                {
                    RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }
                if (otConfigSubdevice != null)
                {
                    operatingCurrentMpc = otConfigSubdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otConfig24DIMSubdevicePgmNames.CsmNominalCurrent.ToUpper()));

                }
            }
            else if (tempSubDevices.Any(x => x.PgmName == otConfig34DIMSubdevicePgmNames.Subdevicename))
            {
                otConfigSubdevice = tempSubDevices.FirstOrDefault(x => x.PgmName == otConfig34DIMSubdevicePgmNames.Subdevicename);
                if (string.IsNullOrEmpty(otConfig34DIMSubdevicePgmNames.CsmNominalCurrent))
                {
                    RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }
                if (otConfigSubdevice != null)
                {
                    operatingCurrentMpc = otConfigSubdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otConfig34DIMSubdevicePgmNames.CsmNominalCurrent.ToUpper()));

                }
            }

            // When none of the four layouts is present, nothing beyond Reset happens here.
            if (otConfigSubdevice != null)
            {
                bool unclockStateLock = false;
                if (ecgDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.Memory))
                    unclockStateLock = true;

                MPCProperty otConfigUnlockProperty = UnlockMemoryBank(otConfigSubdevice, controlGearBase.ShortAddress);
                // UnlockMemoryBank has already been called; without a target property, no writes
                // or lock are added.
                if (operatingCurrentMpc == null)
                {
                    return;
                }

                byte bank = operatingCurrentMpc.Allocation.MemAddress.Bank;
                var startByte = (byte)operatingCurrentMpc.Allocation.MemAddress.ByteField;
                var numByte = (byte)Math.Max(operatingCurrentMpc.Allocation.Size.ByteCount,operatingCurrentMpc.Allocation.Size.BitCount>0?1:0);

                // The cast to ushort wraps values above 65535, so 70000 becomes 4464.
                var valueInBytes = FormatScaleHandler((ushort)value, operatingCurrentMpc);

                if (valueInBytes != null)
                {
                    // As with the tuning factor, the formatted array must hold at least numByte
                    // bytes.
                    for (byte i = 0; i < numByte; i++)
                    {
                        AddWriteDaliCommandToDaliSequence(bank, startByte, valueInBytes[i], GetComment(operatingCurrentMpc), controlGearBase.ShortAddress);
                        startByte++;
                    }
                }

                if (otConfigUnlockProperty != null && !unclockStateLock)
                {
                    AddLockDaliCommandToDaliSequence(otConfigUnlockProperty.Allocation.MemAddress.Bank, (byte)otConfigUnlockProperty.Allocation.MemAddress.ByteField, controlGearBase.ShortAddress);
                }
            }
        }

       /// <summary>
       /// Writes one Bank1 luminaire field chosen by the action passed in.
       /// </summary>
       private void CreateSetLuminaireInfoDaliSequence(dynamic value, PageAction currentAction)
        {
            Reset();

            // Taken from all subdevices with Programming set, independent of the IsProgrammable
            // filter used for the presence check below.
            var bank1Subdevice = ecgDescription.SubDevices.Where(x => x.PgmName == "Bank1").FirstOrDefault(y => y.Programming == true);

            var subDevices = ecgDescription.SubDevices.Where(IsProgrammable);     //Ignore subs read-only=1 nonprogrammable

            if (subDevices.Any(x => x.PgmName == "Bank1"))
            {
                if (string.IsNullOrEmpty("Bank1:OEMGTIN"))
                {
                    RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }
                if (bank1Subdevice != null)
                {
                    // Maps each luminaire action to the Bank1 property whose name contains the
                    // matching text, ignoring case.
                    switch (currentAction)
                    {
                        case PageAction.SetLumGTINum:
                            luminaireInfoMpc =
                                bank1Subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains("Bank1:OEMGTIN".ToUpper()));
                            break;
                        case PageAction.SetLumIdentifiationNum:
                            luminaireInfoMpc =
                                   bank1Subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains("Bank1:OEMIdentification".ToUpper()));
                            break;
                        case PageAction.SetLumContentFormatVersion:
                            luminaireInfoMpc =
                                 bank1Subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains("Bank1:ContentFormatVersion".ToUpper()));
                            break;
                        case PageAction.SetLumVendorSpecificContent:
                            luminaireInfoMpc =
                               bank1Subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains("Bank1:VendorSpecificContent".ToUpper()));
                            break;
                    }
                }
            }

            // Only bank1Subdevice gates the writes, so luminaireInfoMpc may keep a value from an
            // earlier call when the lookup above was skipped.
            if (bank1Subdevice != null)
            {
                bool unclockStateLock = false;
                if (ecgDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.Memory))
                    unclockStateLock = true;

                MPCProperty otConfigUnlockProperty = UnlockMemoryBank(bank1Subdevice, controlGearBase.ShortAddress);
                if (luminaireInfoMpc == null)
                {
                    return;
                }

                byte bank = luminaireInfoMpc.Allocation.MemAddress.Bank;
                var startByte = (byte)luminaireInfoMpc.Allocation.MemAddress.ByteField;
                var numByte = (byte)Math.Max(luminaireInfoMpc.Allocation.Size.ByteCount,luminaireInfoMpc.Allocation.Size.BitCount>0?1:0);
                byte[] valueInBytes = null;
                // For properties with a HexBytes format, the value is first adjusted to the
                // allocation's byte count, and the result is passed to the string overload, so the
                // helper's result must be a string.
                if (luminaireInfoMpc.Format != null && luminaireInfoMpc.Format.HexBytes != null && luminaireInfoMpc.Allocation != null && luminaireInfoMpc.Allocation.Size != null)
                {
                    value = Binary.GetParameterValueBasedOnTheByteCount(value, luminaireInfoMpc.Allocation.Size.ByteCount);
                    valueInBytes = FormatScaleHandler((string)value, luminaireInfoMpc);
                }
                else
                {
                    // Every case ends in the same call; the dynamic value makes the
                    // FormatScaleHandler overload depend on its runtime type.
                    switch (luminaireInfoMpc.Format?.Scale?.TypeField)
                    {
                        case MPCProperty.ScaleType.HexBytes:
                        case MPCProperty.ScaleType.Time:
                        case MPCProperty.ScaleType.Date:
                        case MPCProperty.ScaleType.DateAndTime:
                        case MPCProperty.ScaleType.String:
                        default:

                            valueInBytes = FormatScaleHandler(value, luminaireInfoMpc);
                            break;
                    }
                }
                if (valueInBytes != null)
                {
                    // Each formatted byte goes to the next address, starting at the property's
                    // byte field.
                    for (byte i = 0; i < numByte; i++)
                    {
                        AddWriteDaliCommandToDaliSequence(bank, startByte, valueInBytes[i], GetComment(luminaireInfoMpc), controlGearBase.ShortAddress);
                        startByte++;
                    }

                }

                // Left out when the Memory interface type is listed or when no unlock property
                // came back.
                if (otConfigUnlockProperty != null && !unclockStateLock)
                {
                    AddLockDaliCommandToDaliSequence(otConfigUnlockProperty.Allocation.MemAddress.Bank, (byte)otConfigUnlockProperty.Allocation.MemAddress.ByteField, controlGearBase.ShortAddress);
                }
            }
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread; with no subscriber, nothing happens.
        /// </summary>
        private void RaiseProcessCompleted(PageProcessArgs args)
        {
            if (ProcessCompleted != null)
            {
                ProcessCompleted(this, args);
            }
        }

        /// <summary>
        /// Subscribers receive null instead of a ValueEventArgs instance.
        /// </summary>
        private void RaiseReponseReceived()
        {
            if (ResponseReceived != null)
            {
                ResponseReceived(this, null);
            }
        }

        #endregion
    }
}
