using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Syrovio.Tools.Logging;
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public abstract class NFCDataWriter : NFCCommunicationBase
    {
        #region Declarations

        private readonly ECGDescription ecgDescription;

        private Dictionary<short, byte> eepromDataWriteCollection = new Dictionary<short, byte>();
        private Thread currentRunningThread;

        protected Dictionary<short, byte> EEPromDataWriteCollection
        {
            get { return eepromDataWriteCollection; }
            set { eepromDataWriteCollection = value; }
        }

        #endregion

        #region Constructor
       public NFCDataWriter(ECGDescription ecgDescription, INFCUnit nfcProgrammer,NFCTagInfo nfcTagInfo)
            : base(nfcProgrammer, nfcTagInfo)
        {
            this.ecgDescription = ecgDescription;
            IsCurrentOperationStopped = false;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The process completed event
        /// </summary>
        public event EventHandler<NFCProcessArgs> ProcessCompleted;

        /// <summary>
        /// The progress event
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly",
             Justification = "Reviewed and discussed with SYROVIO")]
        public event MPCPropLevelProgressHandler Progress;

        /// <summary>
        /// Stops the Active NFC Write operation 
        /// </summary>
        public void StopOperation()
        {
            // Thread.Interrupt raises ThreadInterruptedException on the worker thread, not here;
            // the flag is set afterwards so every event raiser stays silent for the rest of the run.
            try
            {
                // A null thread means no operation was ever started; stopping then only sets the
                // flag.
                if (currentRunningThread!=null && currentRunningThread.IsAlive)
                {
                    currentRunningThread.Interrupt();
                }
                // This flag is never cleared in this class, so after one stop every later event
                // from this instance stays suppressed.
                IsCurrentOperationStopped = true;
            }
            catch (ThreadAbortException tae)
            {
                LogBook.Add(LogType.Debug, tae);
            }
        }

        public void WriteProperty(ApplicationConstants.ParameterType parameterType, object value, INFCTag nfcTag)
        {
            // Each operation replaces currentRunningThread, so StopOperation can interrupt only the
            // most recently started one.
            currentRunningThread= new Thread(() =>
            { 
                try
                {
                    if (!WriteMPCPropertyToECG(parameterType, value, nfcTag))
                    {
                        RaiseProgrammingFailed();
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LogBook.Add(LogType.Debug, tae);
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    RaiseProgrammingFailed();
                }
            });
            currentRunningThread.Start();
        }

        /// <summary>
        /// To write monitoring Data Parameter
        /// </summary>
        /// <param name="parameterActualAllocation"></param>
        /// <param name="parameterValueInBytes"></param>
        /// <param name="nfcTag"></param>
        public void WriteMonitoringDataParameter(MPCPropertyAllocation parameterActualAllocation, byte[] parameterValueInBytes, INFCTag nfcTag, string unlockCode, bool programminguseFileConfigurationCode)
        {
            currentRunningThread = new Thread(() =>
            {
                try
                {
                    if (!WriteMonitoringDataParameterToECG(parameterActualAllocation, parameterValueInBytes, nfcTag))
                    {
                        RaiseProgrammingFailed();
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LogBook.Add(LogType.Debug, tae);
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    RaiseProgrammingFailed();
                }
            });
            currentRunningThread.Start();
        }

        public void WriteResetFailureCounters(INFCTag nfcTag)
        {
            currentRunningThread = new Thread(() =>
            {
                try
                {
                    if (!WriteResetFailureCountersSupportedSubDevices(nfcTag))
                    {
                        RaiseProgrammingFailed();
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LogBook.Add(LogType.Debug, tae);
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    RaiseProgrammingFailed();
                }
            });
            currentRunningThread.Start();
        }

        /// <summary>
        /// Verifies the password protection.
        /// </summary>
        /// <param name="unlockCode">The unlock code.</param>
        /// <param name="useFileOEMCode">if set to <c>true</c> [use file OEM code].</param>
        /// <param name="oemLockAll">if set to <c>true</c> [OEM lock all].</param>
        /// <param name="programmingMode">The programming mode.</param>
        /// <param name="nfcTag">The NFC tag.</param>
        public void VerifyPasswordProtection(string unlockCode, bool useFileOEMCode, bool oemLockAll,
            ApplicationConstants.ProgrammingModes programmingMode, INFCTag nfcTag)
        {
            currentRunningThread = new Thread(() =>
            {
                try
                {
                    if (!CheckPasswordProtection(unlockCode, useFileOEMCode, oemLockAll, programmingMode, nfcTag))
                    {
                        RaiseProgrammingFailed();
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LogBook.Add(LogType.Debug, tae);
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    RaiseProgrammingFailed();
                }
            });
            currentRunningThread.Start();
        }

        /// <summary>
        /// update the Dynamic Tag sub devices current values based on the Protocol. The update is performed after and ECG switch-off and switch-on operation
        /// </summary>
        /// <param name="nfcTag">Sub device nfcv2 tag</param>
        public void UpdateTagSubDevicesData(INFCTag nfcTag, ApplicationConstants.ProgrammingModes programmingMode)
        {
            currentRunningThread = new Thread(() =>
            {
                try
                {
                    // Programming parameters must be in place before the sub-devices are read; if
                    // they cannot be set up, the update is skipped and Failed is raised.
                    if (!InitializeProgrammingParameters())
                    {
                        RaiseProgrammingFailed();
                        return;
                    }
                    if (!UpdateTagSubDevices(nfcTag, programmingMode))
                    {
                        RaiseProgrammingFailed();
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LogBook.Add(LogType.Debug, tae);
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    RaiseProgrammingFailed();
                }
            });
            currentRunningThread.Start();
        }

        /// <summary>
        /// update the Dynamic Tag All DALI properties current values based on the Protocol. The update is performed after and ECG switch-off and switch-on operation
        /// </summary>
        /// <param name="nfcTag">Sub device nfcv2 tag</param>
        public void UpdateTagDaliPropertiesData(INFCTag nfcTag)
        {
            currentRunningThread = new Thread(() =>
            {
                try
                {
                    if (!UpdateDaliPropertiesToTagObject(nfcTag))
                    {
                        RaiseProgrammingFailed();
                        return;
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LogBook.Add(LogType.Debug, tae);
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    RaiseProgrammingFailed();
                }
            });
            currentRunningThread.Start();
        }

        /// <summary>
        /// update the locking data
        /// </summary>
        /// <param name="nfcTag">Sub device nfcv2 tag</param>
        /// <param name="unlockCode">The unlock code</param>
        /// <param name="useFileOEMCode">if set to <c>true</c> [use file oem code].</param>
        /// <param name="programmingMode"></param>
        public void UpdateTagPasswordData(INFCTag nfcTag, string unlockCode, bool useFileOEMCode,
            ApplicationConstants.ProgrammingModes programmingMode)
        {
            currentRunningThread = new Thread(() =>
            {
                try
                {
                    if (!UpdateTagPassword(nfcTag, unlockCode, useFileOEMCode, programmingMode))
                    {
                        RaiseProgrammingFailed();
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LogBook.Add(LogType.Debug, tae);
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    RaiseProgrammingFailed();
                }
            });
            currentRunningThread.Start();
        }

        /// <summary>
        /// write all memory banks
        /// </summary>
        /// <param name="nfcTag">The nfc tag.</param>
        public void WriteAllMemoryBanksData(INFCTag nfcTag, int forceProgrammingWithOneTimeCrcError )
        {
            currentRunningThread = new Thread(() =>
            {
                try
                {
                    if (!WriteAllMemoryBanks(nfcTag, forceProgrammingWithOneTimeCrcError))
                    {
                        RaiseProgrammingFailed();
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LogBook.Add(LogType.Debug, tae);
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    RaiseProgrammingFailed();
                }
            });
            currentRunningThread.Start();
        }

        /// <summary>
        /// Writes all data to the ECG 
        /// </summary>
        /// <param name="nfcTag">The tag with the intended write data</param>
        public void WriteAllData(INFCTag nfcTag)
        {
            currentRunningThread = new Thread(() =>
            {
                try
                {
                    if (!WriteAll(nfcTag))
                    {
                        RaiseProgrammingFailed();
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LogBook.Add(LogType.Debug, tae);
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    RaiseProgrammingFailed();
                }
            });
            currentRunningThread.Start();
        }

        /// <summary>
        /// Verifies all data.
        /// </summary>
        /// <param name="nfcTag">The NFC tag.</param>
        public void VerifyAllData(INFCTag nfcTag)
        {
            currentRunningThread = new Thread(() =>
            {
                try
                {
                    if (!VerifyAll(nfcTag))
                    {
                        RaiseProgrammingFailed();
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LogBook.Add(LogType.Debug, tae);
                }
                catch (Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    RaiseProgrammingFailed();
                }
            });
            currentRunningThread.Start();
        }

        /// <summary>
        /// Wait until control register returns all register values to zero.The ECG is ready to receive data from 
        /// the readerin to the ECG data memory after all control registers have been reset
        /// </summary>
        /// <param name="nfcTag">The nfc tag for which the the control registers are being read</param>
        public void WaitUntilECGReadyForDataTransfer(INFCTag nfcTag)
        {
            // All three control registers must read zero within 2000 ms before data transfer may
            // start; a timeout raises ECGResponseTimeOut rather than Failed.
            if (!PollControlRegisters((NFCv2Tag)nfcTag,
                controlregister =>
                    controlregister.UpdateRequestRegister == 0 && controlregister.ProgrammingRequestRegister == 0 &&
                    controlregister.MemoryLockRegister == 0, 2000))
            {
                RaiseDeviceResponseTimeOut();
                return;
            }
            RaiseECGReadyForDataTransfer();
        }

        /// <summary>
        /// Wait for the ECG to provide permission for the next programming cycle. The ECG sets the LOCK_FLAG_CMD to 'lock' permission
        /// The reader then writes the LOCK_FLAG_REQUEST with a value in the allow programming range
        /// The ECG then replies to the LOCK_FLAG_REQUEST within 2 seconds
        /// NOTE: The LOCK_FLAG_REPLY is ADDED with 127 to distinguish a valid reply(a resulting unit of 1) from an non-reply(a resulting unit of 0)
        /// </summary>
        /// <param name="nfcTag">The nfc tag for which the the control registers are being read and written to</param>
        public void WaitForProgrammingPermission(INFCTag nfcTag)
        {
            NFCv2Tag nfcv2Tag = (NFCv2Tag)nfcTag;
            var lockFlagRequest = GetChallengeValue();
            // The lock register is written only while no stop is pending, so a stopped operation
            // never sends a fresh challenge to the device.
            if (!IsCurrentOperationStopped)
            {
                nfcv2Tag.ControlRegister.MemoryLockRegister = lockFlagRequest;
                WriteControlRegisterNFCv2(nfcv2Tag);
                // The device answers by adding 127 to the challenge modulo 256, so a request of
                // 200 expects 71 (327 & 255) and a request of 10 expects 137; the comparison must
                // use the same wrapped byte.
                var expectedReturnChallenge = (byte)((lockFlagRequest + 127) & 255);
                if (!PollControlRegisters(nfcv2Tag,
                    register => register.MemoryLockRegister == expectedReturnChallenge, 2000))
                {
                    RaiseDeviceResponseTimeOut();
                    return;
                }
                RaiseProgrammingAllowed();
            }
        }

        /// <summary>
        /// Wait for confirmation that the ECG has copied the data in data memory to ROM
        /// </summary>
        /// <param name="nfcTag">The nfcv2 tag with which confirmation of the completed programming operation is confirmed</param>
        public void WaitForProgrammingCompleteConfirmation(INFCTag nfcTag)
        {
            // Copying data memory to ROM takes longer than the other handshakes, so this wait
            // allows 5000 ms instead of 2000 ms before reporting failure.
            var enoughTimeForWrite = 5000;
            // The device clears the lock register once the copy is done, so a zero value within
            // the time limit is the only completion signal.
            if (PollControlRegisters((NFCv2Tag)nfcTag, reg => reg.MemoryLockRegister == 0, enoughTimeForWrite))
            {
                RaiseProgrammingCompleteConfirmed();
            }
            else
            {
                RaiseProgrammingFailed();
            }
        }

        public bool SetNonProgrammedMemoryBanksIndices(INFCTag nfcTag)
        {
            return SetIndicesOfNonProgrammedMemoryBanks(nfcTag);
        }

        #endregion

        #region Private/Protected Methods

        protected bool IsProgrammable(SubDevice subDevice)
        {
            // A null sub-device counts as not programmable, so filters can be used on lists that
            // contain gaps.
            return subDevice != null && subDevice.Programming;
        }

        protected abstract bool SetIndicesOfNonProgrammedMemoryBanks(INFCTag nfcTag);

        protected abstract bool CheckPasswordProtection(string unlockCode, bool useFileOEMCode, bool oemLockAll,
            ApplicationConstants.ProgrammingModes programmingMode, INFCTag nfcTag);

        protected abstract bool InitializeProgrammingParameters();

        protected abstract bool WriteByteToDataBlock(byte curMemBank, short curAddress, byte value, INFCTag nfcTag);

        protected bool FrameWriteBlocks(IGrouping<short, MPCProperty> propertyGroup, MPCProperty property, INFCTag nfcTag, byte[] values = null)
        {
            // Prepare all values to write
            byte noOfBytesToWrite = 0;
            var memBank = property.Allocation.MemAddress.Bank;
            var address = property.Allocation.MemAddress.ByteField;

            // Several properties sharing one byte address are bit fields packed into a single
            // byte, so they are merged and written as one byte.
            if (propertyGroup.Count() > 1)
            {
                // This is a bitwise case - handle it
                if (propertyGroup.Count(pg => pg.AccessType.Contains("W")) > 0)
                {
                    byte result = 0;
                    noOfBytesToWrite = 1;

                    // A caller-supplied first byte is the base for merging the bits; without one
                    // the bits are merged onto zero.
                    if ((values != null) && (values.Count() > 0))
                    {
                        result = values[0];
                    }
                    else
                    {
                        values = new byte[1];
                    }

                    ((NFCTagECGOperations)nfcTag).BitHandler(propertyGroup.ToList(), ref result);
                    values[0] = result;
                }
            }
            else if ((propertyGroup.Count() == 1) && (property.Allocation.Size.BitCount == 0))
            {
                // Read-only properties count as handled, so one of them never stops a block write.
                if (!property.AccessType.Contains("W"))
                {
                    return true;
                }
                ((NFCTagECGOperations)nfcTag).ByteHandler(ref noOfBytesToWrite, ref values, property);
            }

            // Frame write blocks and write all values
            if (values != null)
            {
                for (var i = 0; i < noOfBytesToWrite; i++)
                {
                    // If fewer values are supplied than noOfBytesToWrite, the extra bytes are
                    // skipped without an error.
                    if (i < values.Length)
                    {
                        var isByteWritten = WriteByteToDataBlock(memBank, address, values[i], nfcTag);

                        if (isByteWritten)
                        {
                            // Each written byte is recorded by its address so the completion event
                            // can report exactly what went to the device; a later write to the
                            // same address replaces the earlier value.
                            eepromDataWriteCollection[address] = values[i];
                            // The address moves on only after a write succeeds, so a multi-byte
                            // property fills consecutive addresses from its start.
                            address++;
                        }
                        else
                        {
                            // The first failed byte ends the write, and the bytes already written
                            // stay recorded in the collection.
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the property data block.
        /// </summary>
        /// <param name="nfcTag">The nfc tag.</param>
        /// <param name="value">Value to update</param>
        /// <param name="programName4Dim">program name of the 4Dim bit</param>
        /// <param name="programName3Dim">program name of the lanviDor bit</param>
        /// <param name="propertyName4DIM_OTConfig2">program name of the 4Dim fields</param>
        /// <param name="propertyName4DIM_OTConfig3">program name of the lanviDor fields</param>
        /// <returns></returns>
        protected bool UpdatePropertyDataBlock(INFCTag nfcTag, dynamic value, string programName4Dim, string programName3Dim,
            string propertyName4DIM_OTConfig2, string propertyName4DIM_OTConfig3, MPCProperty mpcProperty)
        {
            // Only programmable sub-devices in the target property's memory bank are taken,
            // ordered by address so each group maps to one byte field.
            var daliPropertiesSorted = ecgDescription.SubDevices.Where(IsProgrammable)
                    .SelectMany(x => x.PropertyList)
                    .Where(p => p.Allocation != null && p.Allocation.MemAddress != null && p.Allocation.MemAddress.Bank == mpcProperty.Allocation.MemAddress.Bank)
                    .OrderBy(p => p.Allocation.MemAddress.ByteField);


            var propertyGroups = from p in daliPropertiesSorted
                                 group p by p.Allocation.MemAddress.ByteField;
            foreach (var propertyGroup in propertyGroups as IGrouping<short, MPCProperty>[] ?? propertyGroups.ToArray())
            {
                var property = propertyGroup.First();
                // Only the first matching group is written, and the result comes from the first
                // match; when no group matches, or when the write fails, the method returns false.
                if ((property.PgmName == programName4Dim) || (property.PgmName == programName3Dim) || (property.PgmName == propertyName4DIM_OTConfig2) || (property.PgmName == propertyName4DIM_OTConfig3) || (property.PgmName == mpcProperty.PgmName))
                {
                    // A property with a hex format stores the value sized to its byte count; any
                    // other property takes the value's text through its scale format.
                    if (property.Format != null && property.Format.HexBytes != null && property.Allocation != null && property.Allocation.Size != null)
                    {
                        property.Format.HexBytes.SetValue = Binary.GetParameterValueBasedOnTheByteCount(value, property.Allocation.Size.ByteCount);
                    }
                    else
                    {
                        property.Format.Scale.SetValue = value.ToString();
                    }
                    if (!FrameWriteBlocks(propertyGroup, property, nfcTag))
                    {
                        break;
                    }
                    return true;
                }
            }
            return false;
        }

        #region Event raisers

        /// <summary>
        /// RaiseProcessCompleted event
        /// </summary>
        protected void RaiseProcessCompleted()
        {
            // Every raiser checks the stop flag, so after StopOperation no result reaches
            // subscribers, even from a worker thread that is already finishing.
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                // The live write collection is passed, not a copy, so later writes change what
                // subscribers see.
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.Completed, eepromDataWriteCollection));
            }
        }

        /// <summary>
        /// RaiseProcessCompletedWithoutVerify event
        /// </summary>
        protected void RaiseProgramWithoutVerifyCompleted()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.CompletedWithoutVerify, eepromDataWriteCollection));
            }
        }


        /// <summary>
        /// Event raiser for notifying process failed event
        /// </summary>
        protected void RaiseProgrammingFailed()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                // Failure and timeout events carry no data, so subscribers must allow a null
                // collection.
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.Failed, null));
            }
        }

        /// <summary>
        /// Event raiser for device time out
        /// </summary>
        protected void RaiseDeviceResponseTimeOut()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.ECGResponseTimeOut, null));
            }
        }

        /// <summary>
        /// Event raiser for ECG power is on
        /// </summary>
        protected void RaiseECGPowerIsON()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.NFCECGPowerIsON, null));
            }
        }

        /// <summary>
        /// Event raiser for notifying password verified successfully
        /// </summary>
        protected void RaisePasswordMatching()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.PasswordMatching, null));
            }
        }

        /// <summary>
        /// Event raiser for notifying password verification failed
        /// </summary>
        protected void RaisePasswordMismatch()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.PasswordMismatch, null));
            }
        }

        /// <summary>
        /// Event raiser for notifying the device is protected (ECG) successfully
        /// </summary>
        protected void RaiseDeviceProtected()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.DeviceProtected, null));
            }
        }

        /// <summary>
        /// Event raiser for notifying that subdevice update completed.
        /// </summary>
        protected void RaiseUpdateSubdevicesComplete()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.UpdateSubdevicesComplete, null));
            }
        }

        /// <summary>
        /// Event raiser for notifying that subdevice update completed.
        /// </summary>
        /// <param name="memoryBankNumber"></param>
        protected void RaiseUpdateDaliPropertiesComplete(Dictionary<short, byte> memoryBankNumber)
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.UpdateDaliPropertiesComplete, memoryBankNumber));
            }
        }

        /// <summary>
        /// Event raiser for notifying that subdevice update completed.
        /// </summary>
        protected void RaiseUpdatePasswordComplete()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.UpdatePasswordComplete, null));
            }
        }

        /// <summary>
        /// Event raiser for notifying when ecg is ready to receive data from the reader to the ECG data memory.
        /// </summary>
        protected void RaiseECGReadyForDataTransfer()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.ECGReadyForDataTransfer, null));
            }
        }

        /// <summary>
        /// Event raiser for the ECG Allows programming by the reader
        /// </summary>
        protected void RaiseProgrammingAllowed()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.ProgrammingAllowed, null));
            }
        }

        /// <summary>
        /// Event raiser for ECG confirming that it has written the intended data in the ECG data memory to ROM
        /// </summary>
        protected void RaiseProgrammingCompleteConfirmed()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.ProgrammingCompleteConfirmed, null));
            }
        }

        /// <summary>
        /// Event raiser for notifying the device is not protected (ECG) successfully
        /// </summary>
        protected void RaiseDeviceNotProtected()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.DeviceNotProtected, null));
            }
        }

        /// <summary>
        /// Event raiser for password time lock
        /// </summary>
        protected void RaisePasswordTimeLock()
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(PageProcessResult.PasswordTimeLock, null));
            }
        }

        /// <summary>
        /// Raises the progress.
        /// </summary>
        /// <param name="totalMpcProperties">The total MPC properties.</param>
        /// <param name="mpcPropertiesRead">The MPC properties read.</param>
        protected void RaiseProgress(int totalMpcProperties, int mpcPropertiesRead)
        {
            if (Progress != null && !IsCurrentOperationStopped)
            {
                Progress(totalMpcProperties, mpcPropertiesRead);
            }
        }

        /// <summary>
        /// Raises the process completed with pageProcessArgs.
        /// </summary>
        protected void RaiseProcessCompleted(PageProcessArgs args)
        {
            if (ProcessCompleted != null && !IsCurrentOperationStopped)
            {
                ProcessCompleted(this, new NFCProcessArgs(args.Result, null));
            }
        }

        #endregion

        #region Random Value Generation

        /// <summary>
        /// Gets the challenge value.a random value which is not equal to 129
        /// </summary>
        /// <returns></returns>
        protected byte GetChallengeValue()
        {
            // Random.Next's upper bound is exclusive, so the challenge covers 0..255. A value of
            // 129 becomes 130, because 129 + 127 wraps to 0, which would match an idle lock
            // register and look like a reply that never came.
            var lock_flag_request = (byte)(new Random()).Next(0, 256);
            if (lock_flag_request == 129)
            {
                lock_flag_request++;
            }
            return lock_flag_request;
        }

        #endregion

        #region DALI Property Data in Tag Object

        /// <summary>
        /// Updates the dali properties to tag object.
        /// </summary>
        /// <returns></returns>
        private bool UpdateDaliPropertiesToTagObject(INFCTag nfcTag)
        {
            // Only programmable DALI properties with a memory address take part; ordering by byte
            // field keeps the grouping below one byte per address.
            var daliPropertiesSorted = ecgDescription.DaliProperties.PropertyList.Where(
                p => p.Allocation != null && p.Allocation.MemAddress != null && p.IsProgrammable)
                                                     .OrderBy(p => p.Allocation.MemAddress.ByteField);
            var daliSettings = new DaliSettings(ecgDescription, null, false);
            var memoryBankNumber = new List<int>();
            Dictionary<short, byte> memoryBankObject;
            // If DALI is not supported or nothing qualifies, an empty bank collection is still
            // reported and the call returns true.
            if (daliSettings.IsSupported)
            {
                if ((daliPropertiesSorted != null) && daliPropertiesSorted.Count() > 0)
                {
                    if (ecgDescription.DaliProperties.IsMultipleInstanceSupported && ecgDescription.IsProgrammingInMultipleInstanceMode())
                    {
                        // The bound uses <=, so instances 0 through MaxNumberofChannelsSupported
                        // are all written; with a maximum of 3 that is four passes.
                        for (var instanceNumber = 0; instanceNumber <= ecgDescription.DaliProperties.MaxNumberofChannelsSupported; instanceNumber++)
                        {
                            if (!UpdateDaliPropertiesToTagobjectBasedOnInstanceValue(instanceNumber, daliPropertiesSorted, nfcTag))
                            {
                                return false;
                            }
                            // Every pass adds the same banks again, so duplicates are removed
                            // before the dictionary is built.
                            memoryBankNumber.AddRange(GetMemoryBankNumber(ecgDescription.DaliProperties));
                        }
                    }
                    else
                    {
                        if (!UpdateDaliPropertiesToTagobjectBasedOnInstanceValue(0, daliPropertiesSorted, nfcTag))
                        {
                            return false;
                        }
                        memoryBankNumber.AddRange(GetMemoryBankNumber(ecgDescription.DaliProperties));
                    }
                }
            }
            // Bank numbers are stored both as key and value, so each must fit a byte;
            // Convert.ToByte throws above 255.
            memoryBankObject = memoryBankNumber.Distinct().ToDictionary(x => Convert.ToInt16(x), x => Convert.ToByte(x));
            // The instance selection is put back to 0 afterwards so later operations do not run
            // against the last channel written.
            ecgDescription.SetInstanceValue(0);
            RaiseUpdateDaliPropertiesComplete(memoryBankObject);
            return true;
        }

        /// <summary>
        /// Gets the memory bank number.
        /// </summary>
        /// <param name="daliproperties">Dali property</param>
        /// <returns>Memory Bank Number</returns>
        private List<int> GetMemoryBankNumber(DaliProperties daliproperties)
        {
            List<int> memBankNumber = new List<int>();
            IEnumerable<MPCProperty> daliPropertiesSortedOT = daliproperties.PropertyList.Where
                    (p => p.Allocation != null && p.Allocation.MemAddress != null);
            if (daliPropertiesSortedOT != null)
            {
                foreach (var property in daliPropertiesSortedOT)
                {
                    if (!memBankNumber.Contains(property.Allocation.MemAddress.Bank))
                    {
                        memBankNumber.Add(property.Allocation.MemAddress.Bank);
                    }
                }
            }
            return memBankNumber;

        }

        /// <summary>
        /// This method to update Dali properties to tagobject based on instance value for Multi instances
        /// </summary>
        /// <param name="instanceValue"></param>
        /// <param name="daliPropertiesSorted"></param>
        /// <param name="nfcTag"></param>
        /// <returns></returns>
        private bool UpdateDaliPropertiesToTagobjectBasedOnInstanceValue(int instanceValue, IEnumerable<MPCProperty> daliPropertiesSorted, INFCTag nfcTag)
        {
            // The instance is selected before values are read, so GetByteValueFromGivenProperty
            // returns that channel's values.
            ecgDescription.SetInstanceValue(instanceValue);
            var propertyGroups = from p in daliPropertiesSorted
                                 group p by p.Allocation.MemAddress.ByteField;

            foreach (var dt in propertyGroups as IGrouping<short, MPCProperty>[] ?? propertyGroups.ToArray())
            {
                var property = dt.First();
                // Each group starts from a single byte read from the tag; for bit groups that byte
                // is the base the bits are merged into.
                var value = new byte[1] { GetByteValueFromGivenProperty(nfcTag, property) };

                if (!FrameWriteBlocks(dt, property, nfcTag, value))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #endregion

        #region MPC_UI Protocol methods

        #region Get byte values from Given Property

        /// <summary>
        /// Gets the byte value from given property.
        /// </summary>
        /// <param name="nfcTag">The NFC tag.</param>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        protected abstract byte GetByteValueFromGivenProperty(INFCTag nfcTag, MPCProperty property);
        #endregion

        #region Public methods that Write To The ECG

        /// <summary>
        /// Write value to the MPC Property in the ECG
        /// </summary>
        /// <param name="parameterType">The type of  parameter to update</param>
        /// <param name="value">The value to update the property</param>
        protected abstract bool WriteMPCPropertyToECG(ApplicationConstants.ParameterType parameterType, object value, INFCTag nfcTag);

        /// <summary>
        /// Write/Update the monitoring data in the tag to the ECG
        /// </summary>
        /// <param name="parameterActualAllocation">The memory allocation of the monitoring paramemter</param>
        /// <param name="parameterValueInBytes">The value of the paramenter to write in bytes</param>
        /// <param name="nfcTag">The monitoring data to write to the ECG</param>
        /// <returns></returns>
        protected abstract bool WriteMonitoringDataParameterToECG(MPCPropertyAllocation parameterActualAllocation, byte[] parameterValueInBytes, INFCTag nfcTag);

        /// <summary>
        /// Writes the reset failure counters.
        /// </summary>
        /// <param name="nfcTag">The NFC tag.</param>
        protected abstract bool WriteResetFailureCountersSupportedSubDevices(INFCTag nfcTag);

        #endregion

        #region Public Abstract Methods

        /// <summary>
        /// Update the Dynamic Tag sub devices current values based on the Protocol. The update is performed after and ECG switch-off and switch-on operation
        /// </summary>
        /// <returns></returns>
        protected abstract bool UpdateTagSubDevices(INFCTag nfcTag, ApplicationConstants.ProgrammingModes programmingMode);

        /// <summary>
        /// update the locking data
        /// </summary>
        /// <param name="nfcTag">The NFC tag.</param>
        /// <param name="unlockCode"></param>
        /// <param name="useFileOEMCode"></param>
        /// <param name="programmingMode"></param>
        /// <returns></returns>
        protected abstract bool UpdateTagPassword(INFCTag nfcTag, string unlockCode, bool useFileOEMCode,
            ApplicationConstants.ProgrammingModes programmingMode);

        /// <summary>
        /// Write All Memory Banks
        /// </summary>
        /// <param name="nfcTag">The nfc tag.</param>
        /// <returns><c>true</c> if succeeded, otherwise <c>false</c></returns>
        protected abstract bool WriteAllMemoryBanks(INFCTag nfcTag, int forceProgrammingWithOneTimeCrcError);

        /// <summary>
        /// Writes all data to the ECG 
        /// </summary>
        /// <param name="nfcTag">The tag with the intended write data</param>
        /// <returns></returns>
        protected abstract bool WriteAll(INFCTag nfcTag);

        /// <summary>
        /// Verifies all data.
        /// </summary>
        /// <param name="nfcTag">The NFC tag.</param>
        /// <returns></returns>
        protected abstract bool VerifyAll(INFCTag nfcTag);
        #endregion

        #endregion
    }

    #region Events

    /// <summary>
    /// The delegate for Progress
    /// </summary>
    /// <param name="totalMPCProps"></param>
    /// <param name="totalPropsRead"></param>
    public delegate void MPCPropLevelProgressHandler(int totalMPCProps, int totalPropsRead);

    #endregion
}
