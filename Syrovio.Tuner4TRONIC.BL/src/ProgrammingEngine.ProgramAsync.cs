/*
 * Runs one programming job and turns the luminaire device's feedback into programming results.
 * ProgramAsync finds the programmer, hooks its device events, and tags the matching ECGs in
 * devicesProgrammed with a shared group id. It then takes one of five paths: NFC hand-off to the
 * state machine, a monitoring data write, a single parameter write, programming of a mapped
 * configuration, or programming of the configuration as given. Results come back through the
 * device events, and the handlers turn them into a programmingStatusReturnCode, an ECG status, a
 * state machine action or a DeviceStatus report. The programmer handlers at the end replace the
 * interface that ProgramAsync uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Communication;
using System.Threading;
using Syrovio.Tuner4TRONIC.DataModel;
using System.Diagnostics.CodeAnalysis;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DevelopmentSettings;
using Syrovio.Tuner4TRONIC.DAL;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Singleton class that handles the programming of the luminaire.
    /// </summary>
    public partial class ProgrammingEngine
    {

        #region Member Functions
        /// <summary>
        /// Reset the report and label data  properties
        /// </summary>
        private void InitializeReportandLabelProperties()
        {
            //Initiallize Programming Report Properties
            listofecgcollectiontobedisplayed = new List<Dictionary<object, Dictionary<object, object>>>();
            // New list instances replace the old ones rather than being cleared, so anything still
            // holding the previous lists keeps the previous run's report data.
            ListofReportSummary = new List<FeatureSummary>();
            // Holds one summary list per run or per ECG group, next to the flat
            // ListofReportSummary.
            ListofReportSummaryCollection = new List<List<FeatureSummary>>();
        }

        /// <summary>
        /// Program to be called by thread started for programming.
        /// </summary>
        private void ProgramAsync()
        {
            // Any exception in the setup or in any programming path lands in the catch blocks
            // below, which mark the current ECGs as failed and move the state machine to its error
            // action.
            try
            {
                // Set before any work starts, so lastDeviceStatus reads CommunicationError unless
                // a later step reports something else.
                lastDeviceStatus = DeviceStatus.CommunicationError;

                // Falls back to the manager's active programmer only when no interface is set yet;
                // an interface that is already set is kept even if another programmer is now
                // active.
                if (CurrentProgrammingInterface == null && ProgrammingInterfaceManager.ActiveProgrammer != null)
                {
                    // Set programming interface	
                    currentProgrammingInterface = ProgrammingInterfaceManager.ActiveProgrammer;
                }

                // With no interface at all the method does nothing further: no event, no state
                // machine action and no status change.
                if (CurrentProgrammingInterface != null)
                {
                    // Unregister event for programming end.
                    CurrentProgrammingInterface.LuminaireDevice.LuminaireProgrammingFailed -= new EventHandler(LuminaireDevice_LuminaireProgrammingFailed);
                    // Regitser event for programming end.
                    CurrentProgrammingInterface.LuminaireDevice.LuminaireProgrammingFailed += new EventHandler(LuminaireDevice_LuminaireProgrammingFailed);

                    // Unregister event for programming end.
                    CurrentProgrammingInterface.LuminaireDevice.LuminaireProgrammingComplete -= new EventHandler(LuminaireDevice_LuminaireProgrammingComplete);
                    // Regitser event for programming end.
                    CurrentProgrammingInterface.LuminaireDevice.LuminaireProgrammingComplete += new EventHandler(LuminaireDevice_LuminaireProgrammingComplete);

                    // As with the two events above, removing the handler before adding it keeps
                    // exactly one subscription when ProgramAsync runs again. Delegates built from
                    // the same instance method compare equal, so the removal finds the earlier
                    // one.
                    CurrentProgrammingInterface.LuminaireDevice.ECGStateChanged -= new EventHandler<ECGStatesArgs>(LuminaireDevice_ECGStateChanged);
                    CurrentProgrammingInterface.LuminaireDevice.ECGStateChanged += new EventHandler<ECGStatesArgs>(LuminaireDevice_ECGStateChanged);

                    // Passes the auto programming flag to the device before any programming call
                    // in this method.
                    CurrentProgrammingInterface.LuminaireDevice.IsAutoProgramming = IsAutoProgramming();

                    //Set IsSpecialMode flag based on TDCF Check
                    luminaireConfigurationDataToBeProgrammed.IsSpecialMode = TouchDimCF.IsTDCFEnabled(luminaireConfigurationDataToBeProgrammed);
                    // Both TDCF flags are worked out from the unmapped configuration here; the
                    // mapped path recomputes them for its own configuration.
                    luminaireConfigurationDataToBeProgrammed.IsTDCFEnabled = TouchDimCF.IsTDCFActivated(luminaireConfigurationDataToBeProgrammed);

                    // One group id is made per run and shared by every ECG tagged in the loop
                    // below, so all devices programmed together carry the same id.
                    Guid groupid = Guid.NewGuid();

                    // Visits every control gear on the bus but tags only those matching an ECG
                    // description that is marked IsProgramming.
                    foreach (IECGDevice ecgDevice in CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer)
                    {
                        // When several descriptions match, Any still picks the device only once,
                        // so each control gear is tagged at most once per run.
                        if (luminaireConfigurationDataToBeProgrammed.ECGDescriptions.Any(x => ecgDevice.ECGInfo.Equals(x, true) && x.IsProgramming))
                        {
                            // Get device from programmed device instance.
                            ECGDetails device = devicesProgrammed.FirstOrDefault(x => x.GTIN == ecgDevice.ECGInfo.GTIN && x.ModelID == ecgDevice.ECGInfo.ModelID && x.SerialNumber == ecgDevice.ECGInfo.SerialNumber);

                            // A device is identified by GTIN, ModelID and SerialNumber together. A
                            // device already in the list from an earlier run is updated in place
                            // rather than added again, and its status goes back to
                            // WaitingForProgramming.
                            if (device != null)
                            {
                                // Update group id and programming status.
                                device.GroupID = groupid;
                                device.Status = ECGDetails.ProgrammingStatus.WaitingForProgramming;
                            }
                            else
                            {
                                // Update group id and add to programmed device instance.
                                ecgDevice.ECGInfo.GroupID = groupid;
                                // A device not yet known is added with the new group id. Its
                                // status is left as ECGInfo already has it.
                                devicesProgrammed.Add(ecgDevice.ECGInfo);
                            }
                        }
                    }

                    // Runs only when the configuration, its ECG descriptions and an active
                    // programmer all exist; otherwise the descriptions keep their previous
                    // interface type.
                    if (this.luminaireConfigurationDataToBeProgrammed != null
                        && this.luminaireConfigurationDataToBeProgrammed.ECGDescriptions != null
                        && ProgrammingInterfaceManager.ActiveProgrammer != null)
                    {
                        foreach (ECGDescription ecgDescription in this.luminaireConfigurationDataToBeProgrammed.ECGDescriptions)
                        {
                            // Every description takes the interface type of the manager's active
                            // programmer, which is not always the one held in
                            // CurrentProgrammingInterface.
                            ecgDescription.SetIntefaceType(ProgrammingInterfaceManager.ActiveProgrammer.InterfaceType);
                        }
                    }


                    // && binds tighter than ||, so with the NFC ECG power on, NFCv1 always takes
                    // this path. NFCv2 takes it only when NFC is not licensed or the luminaire
                    // does not support online NFC programming. Example: NFCv2, licensed, online
                    // supported gives false and falls through to the branches below.
                    if (((IsNFCECGOn() == true && (NFCDataFormatversion() == NFCDataFormatVersion.NFCv1 ||
                        NFCDataFormatversion() == NFCDataFormatVersion.NFCv2
                        && !(DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.NFC)
                        && IsNFCOnlineProgrammingSupportedByLuminaire())))))
                    {
                        // Nothing is written to the device here; the state machine decides what
                        // happens next.
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.NFCECGPowerIsON);
                    }

                    else if (programmMonitoringDataParameter)
                    {
                        // Looks for the ValData sub-device whose subset index equals the
                        // parameter's, then for its MonitoringDataContent property. Only the first
                        // ECG description is searched.
                        MPCProperty mpcParent = luminaireConfigurationDataToBeProgrammed.ECGDescriptions[0].SubDevices.FirstOrDefault(x => x.PgmName.Contains("ValData") && x.SubsetIndexInInterger == parameterTobeProgrammed.SubsetIndex).PropertyList.FirstOrDefault(x => x.PgmName.Contains("MonitoringDataContent"));
                        // The write address is the parameter's byte offset added to the
                        // MonitoringDataContent base, e.g. base 0x40 plus parameter offset 0x06
                        // gives 0x46. propertyAddress is a copy of the parent's allocation, so the
                        // base address stored on mpcParent stays unchanged.
                        MPCPropertyAllocation propertyAddress = new MPCPropertyAllocation() { Interface = mpcParent.Allocation.Interface, RFPasswordIndex = mpcParent.Allocation.RFPasswordIndex, Instance = mpcParent.Allocation.Instance, NetworkByteOrder = mpcParent.Allocation.NetworkByteOrder, Size = mpcParent.Allocation.Size, Class = mpcParent.Allocation.Class, MemAddress = new MPCAllocMemAddress() { Bank = mpcParent.Allocation.MemAddress.Bank, BitField = mpcParent.Allocation.MemAddress.BitField } };
                        // The sum is worked out as an int and cast to short for ByteField.
                        propertyAddress.MemAddress.ByteField = (short)(mpcParent.Allocation.MemAddress.ByteField + ((MPCProperty)parameterTobeProgrammed).Allocation.MemAddress.ByteField);

                        // Values shorter than the allocation are padded with zeros at the end;
                        // longer ones are sent unchanged. Example: ByteCount 4 and value {0x12,
                        // 0x34} become {0x12, 0x34, 0x00, 0x00}.
                        if (((MPCProperty)parameterTobeProgrammed).Allocation.Size.ByteCount > programmParameterValueInBytes.Count())
                        {
                            List<byte> paddedValueInBytes = programmParameterValueInBytes.ToList();
                            for (int i = programmParameterValueInBytes.Count(); i < ((MPCProperty)parameterTobeProgrammed).Allocation.Size.ByteCount; i++)
                            {
                                paddedValueInBytes.Add(0);
                            }
                            programmParameterValueInBytes = paddedValueInBytes.ToArray();
                        }

                        // The write takes a list of subsets, but this path always sends exactly
                        // one, the parameter's own.
                        List<int> subsetIndexes = new List<int>();
                        subsetIndexes.Add(parameterTobeProgrammed.SubsetIndex);
                        CurrentProgrammingInterface.LuminaireDevice.WriteMonitoringDataParameter(luminaireConfigurationDataToBeProgrammed, propertyAddress, programmParameterValueInBytes, subsetIndexes);
                    }
                    // Call the function only if there is any parameter to be programmed.
                    else if (programmParameter)
                    {
                        // The dynamic cast makes the runtime choose the WriteParameter overload
                        // from the value's actual type instead of its declared type.
                        CurrentProgrammingInterface.LuminaireDevice.WriteParameter(programParameterType, programmingUnlockCode, programminguseFileConfigurationCode, luminaireConfigurationDataToBeProgrammed, (dynamic)programmParameterValue);
                    }
                    // Call programming interface for actual programming.
                    else if (luminaireConfigurationDataToBeProgrammed.ECGDescriptions.Any(x => x.IsRequiredToMapProgrammingParameters))
                    {
                        // This step may switch programmingMode to PWM and rewrite
                        // programmingUnlockCode, and both are passed to ProgramLuminaire below, so
                        // it must run first.
                        OverriteProgrammingSetingsOptionBasedonMappedConfiguration();

                        // When there is no mapped configuration, this branch programs nothing and
                        // raises no event.
                        if (mappedLuminaireConfigurationToBeProgrammed != null)
                        {
                            // The flags are recomputed because the mapped configuration, not the
                            // original, is the one sent to the device.
                            mappedLuminaireConfigurationToBeProgrammed.IsSpecialMode = TouchDimCF.IsTDCFEnabled(mappedLuminaireConfigurationToBeProgrammed);
                            mappedLuminaireConfigurationToBeProgrammed.IsTDCFEnabled = TouchDimCF.IsTDCFActivated(mappedLuminaireConfigurationToBeProgrammed);

                            // Programming all ECGs sends no short address; any other option adds
                            // shortAddressOfToBeProgrammedECG so that only that one ECG is
                            // programmed.
                            if (ProgrammingOptionType == ApplicationConstants.ProgrammingOption.All)
                            {
                                CurrentProgrammingInterface.LuminaireDevice.ProgramLuminaire(programmingEnableSingleProgramming, programmingIsNewProgramming, programmingVerifyProgramming, programmingUnlockCode, programminguseFileConfigurationCode, mappedLuminaireConfigurationToBeProgrammed, false, programmingMode, programmingDisableFamilyProgramming);
                            }
                            else
                            {
                                CurrentProgrammingInterface.LuminaireDevice.ProgramLuminaire(programmingEnableSingleProgramming, programmingIsNewProgramming, programmingVerifyProgramming, programmingUnlockCode, programminguseFileConfigurationCode, mappedLuminaireConfigurationToBeProgrammed, false, programmingMode, programmingDisableFamilyProgramming, shortAddressOfToBeProgrammedECG);
                            }
                        }
                    }
                    else
                    {
                        // Same choice as in the mapped branch, but with the configuration as
                        // given.
                        if (ProgrammingOptionType == ApplicationConstants.ProgrammingOption.All)
                        {
                            CurrentProgrammingInterface.LuminaireDevice.ProgramLuminaire(programmingEnableSingleProgramming, programmingIsNewProgramming, programmingVerifyProgramming, programmingUnlockCode, programminguseFileConfigurationCode, luminaireConfigurationDataToBeProgrammed, false, programmingMode, programmingDisableFamilyProgramming);
                        }
                        else
                        {
                            CurrentProgrammingInterface.LuminaireDevice.ProgramLuminaire(programmingEnableSingleProgramming, programmingIsNewProgramming, programmingVerifyProgramming, programmingUnlockCode, programminguseFileConfigurationCode, luminaireConfigurationDataToBeProgrammed, false, programmingMode, programmingDisableFamilyProgramming, shortAddressOfToBeProgrammedECG);
                        }
                    }
                }
            }
            catch (ThreadAbortException ex)
            {
                // Both catch blocks do the same four steps: compute the error return code, mark
                // the current ECGs failed with it, run the error action and log the exception.
                programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.ProgrammingFinishedError });

                UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.Failed, programmingStatusReturnCode);

                //Run state machine
                FiniteStateMachine.CurrentState.Run(StateMachineAction.ProgrammingFinishedWithError);

                //Log message
                LogBook.Add(LogType.Error, ex);
            }
            catch (Exception ex)
            {
                // Unlike the device failure events, this path also sets the ECG status, because no
                // device event will report the failure.
                programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.ProgrammingFinishedError });

                UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.Failed, programmingStatusReturnCode);

                //Run state machine
                FiniteStateMachine.CurrentState.Run(StateMachineAction.ProgrammingFinishedWithError);

                //Log message
                LogBook.Add(LogType.Error, ex);
            }
        }

        /// <summary>
        /// Method to set programming mode flag.
        /// </summary>
        private void OverriteProgrammingSetingsOptionBasedonMappedConfiguration()
        {
            // The remap applies only when the original configuration has a Pwd1-1 or OTConfig-0
            // sub-device and a mapped configuration exists; otherwise mode and unlock code stay as
            // they are.
            if (luminaireConfigurationDataToBeProgrammed.ECGDescriptions.Any(x => x.SubDevices.Any(y => y.PgmName == "Pwd1-1" || y.PgmName == "OTConfig-0"))
                    && mappedLuminaireConfigurationToBeProgrammed != null)
            {
                //Unlock with DT6 because user has selected DT8 settings and current luminaire is DT6 suppported only
                if (mappedLuminaireConfigurationToBeProgrammed.ECGDescriptions.Any(x => x.SubDevices.Any(y => y.PgmName == "MSK-0" || y.PgmName == "PwmConfig-0")))
                {
                    // PWM is chosen when the mapped configuration has an MSK-0 or PwmConfig-0
                    // sub-device.
                    programmingMode = ApplicationConstants.ProgrammingModes.PWM;

                    // "0" becomes the 4-byte zero literal directly; any other code goes through
                    // the helper that turns a 2-byte password into a 4-byte value.
                    if (programmingUnlockCode == "0")
                    {
                        programmingUnlockCode = "0x00000000";
                    }
                    else
                    {
                        programmingUnlockCode = ApplicationConstants.Convert2BytePWDInto4ByteValue(programmingUnlockCode);
                    }
                }
            }
        }


        /// <summary>
        /// Method to programm handle DALI programming ended.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LuminaireDevice_LuminaireProgrammingFailed(object sender, EventArgs e)
        {
            // Only runs the error action. Return code and ECG status are left to the
            // ECGStateChanged handler.
            FiniteStateMachine.CurrentState.Run(StateMachineAction.ProgrammingFinishedWithError);
        }

        /// <summary>
        /// Method to programm handle DALI programming ended.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LuminaireDevice_LuminaireProgrammingComplete(object sender, EventArgs e)
        {
            // The label is printed before the state machine moves on, so it is printed while the
            // engine is still in its current state.
            PrintLabel();

            FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireProgrammingFinished);
        }

        /// <summary>
        /// Method to programm handle ECG state change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LuminaireDevice_ECGStateChanged(object sender, ECGStatesArgs e)
        {
            // Result states set programmingStatusReturnCode, update the current ECG status and run
            // a state machine action. Communication and device errors are passed to
            // DeviceManagerDeviceValidationCompleted as DeviceStatus values. States not listed
            // here are ignored.
            switch (e.ECGState)
            {
                // StatusSuccess and VerifyFinished do the same work, so either one completes an
                // ECG as successful.
                case Communication.StateMachine.ECGStates.StatusSuccess:
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.ProgrammingFinishedSuccess });

                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.Successful, programmingStatusReturnCode);

                        FiniteStateMachine.CurrentState.Run(StateMachineAction.ECGProgrammingFinished);
                        break;
                    }
                // Marks the ECG failed before running the error action, so the status is set by
                // the time the transition happens.
                case Communication.StateMachine.ECGStates.StatusFailure:
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.ProgrammingFinishedError });

                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.Failed, programmingStatusReturnCode);

                        FiniteStateMachine.CurrentState.Run(StateMachineAction.ProgrammingFinishedWithError);
                        break;
                    }
                // A lost connection counts as a failure only during Programming and only when no
                // DALI short circuit has been flagged. A short circuit is handled by the
                // BUSShortCircuit case instead.
                case Communication.StateMachine.ECGStates.CommunicationLost:
                    {
                        if (IsDaliShortCircuitDetected == false
                            && FiniteStateMachine.CurrentState.MyState != ProgrammingStates.ProgrammingFinishedError
                            && FiniteStateMachine.CurrentState.MyState == ProgrammingStates.Programming)
                        {
                            programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.ProgrammingFinishedError });

                            UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.Failed, programmingStatusReturnCode);

                            // The error state is assigned directly instead of running an action,
                            // so the current state's Run handling is skipped for this transition.
                            FiniteStateMachine.CurrentState = ProgrammingFinishedError.Instance();
                        }
                        break;
                    }
                // A failed burn check reports VerificatonFailed as the return code but Failed as
                // the ECG status.
                case Communication.StateMachine.ECGStates.BurnCheck:
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.VerificatonFailed });

                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.Failed, programmingStatusReturnCode);

                        FiniteStateMachine.CurrentState.Run(StateMachineAction.ProgrammingVerificationFailed);
                        break;
                    }
                case Communication.StateMachine.ECGStates.VerifyFinished:
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.ProgrammingFinishedSuccess });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.Successful, programmingStatusReturnCode);

                        FiniteStateMachine.CurrentState.Run(StateMachineAction.ECGProgrammingFinished);
                        break;
                    }
                // ProgrammingDesigner is reported as CmdErrorNoControlGear.
                case Communication.StateMachine.ECGStates.ProgrammingDesigner:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorNoControlGear, 0, 0, 0);
                        break;
                    }
                // This case and the next ones map a communication error one to one onto a
                // DeviceStatus, with zeros in the other arguments.
                case Communication.StateMachine.ECGStates.CommErrTransFailed:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorTransmission, 0, 0, 0);
                        break;
                    }
                case Communication.StateMachine.ECGStates.CommErrConfirmation:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorConfirmation, 0, 0, 0);
                        break;
                    }
                case Communication.StateMachine.ECGStates.CommErrCurToLowForBus:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorBusVoltage, 0, 0, 0);
                        break;
                    }
                case Communication.StateMachine.ECGStates.ParameterNotValid:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorSystemResponse, 0, 0, 0);
                        break;
                    }
                case Communication.StateMachine.ECGStates.ProgrammingAddressNotAvailable:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorDetectOneSlave, 0, 0, 0);
                        break;
                    }
                case Communication.StateMachine.ECGStates.ProgrammingFinishedWithSuccess:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.ProgrammingCompletedSuccessful, 0, 0, 0);
                        break;
                    }
                // A memory lock is reported as CmdErrorLastAction.
                case Communication.StateMachine.ECGStates.CommErrMemoryLock:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorLastAction, 0, 0, 0);
                        break;
                    }
                case Communication.StateMachine.ECGStates.CommErrWrongDeviceType:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorWrongDeviceType, 0, 0, 0);
                        break;
                    }
                // The action depends on the current state: Programming gets the programming error
                // action, the error counter reset state gets its own failure action, and any other
                // state only logs.
                case Communication.StateMachine.ECGStates.ErrorDuringEEPROMOperation:
                    {
                        if (FiniteStateMachine.CurrentState is Programming)
                        {
                            FiniteStateMachine.CurrentState.Run(StateMachineAction.ProgrammingFinishedWithError);
                        }
                        else if (FiniteStateMachine.CurrentState is ResetMonitoringDataParameterErrorCounterState)
                        {
                            FiniteStateMachine.CurrentState.Run(StateMachineAction.FailedToResetMonitoringDataErrorCounter);
                        }
                        else
                        {
                            LogBook.Add(LogCategory.Application, LogType.Error, "Current state is non programming. State = " + FiniteStateMachine.CurrentState.MyState);
                        }
                        break;
                    }
                // A bus short circuit is treated as a wrong connection, not as a programming
                // error.
                case Communication.StateMachine.ECGStates.BUSShortCircuit:
                    {
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.WrongConnection);
                        break;
                    }
                // Reading the identifier means verification has started. The helper also updates
                // the return code before notifying.
                case Communication.StateMachine.ECGStates.Read0XAAIdentifier:
                    {
                        RaiseProgrammingStateChanged(ProgrammingStates.VerifyingProgramming);
                        break;
                    }
                // Unlike RaiseProgrammingStateChanged, this raises the event directly, so
                // programmingStatusReturnCode is left unchanged.
                case Communication.StateMachine.ECGStates.SelectModeType:
                    {
                        if (ProgrammingStateChanged != null)
                        {
                            ProgrammingStateChanged.Invoke(this, new StateEventArgs() { State = ProgrammingStates.ModeSettingStarted});
                        }
                        break;
                    }
                // The stop is passed to subscribers only if the state machine is already in
                // StopProgrammingByUserState; otherwise the device's stop report is dropped.
                case Communication.StateMachine.ECGStates.ProgrammingStoppedByUser:
                    {
                        if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingByUserState)
                        {
                            if (ProgrammingStateChanged != null)
                            {
                                ProgrammingStateChanged.Invoke(this, new StateEventArgs() { State = ProgrammingStates.StopProgrammingByUserState });
                            }
                        }
                        break;
                    }
                // No-response and timeout errors are reported like the other communication errors.
                case Communication.StateMachine.ECGStates.CommErrDeviceNoResponse:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorDeviceNoResponse, 0, 0, 0);
                        break;
                    }
                case Communication.StateMachine.ECGStates.CommErrTimeout:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorTimeout, 0, 0, 0);
                        break;
                    }
                // The four OTAP error cases pass UInt64.MaxValue as the third argument, where all
                // other cases pass 0.
                case Communication.StateMachine.ECGStates.OtapLabelWriteError:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.BleWriteLabelResultError, 0, UInt64.MaxValue, 0);
                        break;
                    }
                case Communication.StateMachine.ECGStates.OtapDfuInitiateError:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.BleErrorOnOtapDfuCmdInitiate, 0, UInt64.MaxValue, 0);
                        break;
                    }
                case Communication.StateMachine.ECGStates.OtapFwDistributionError:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.BleErrorOnOtapDfuFwDistribution, 0, UInt64.MaxValue, 0);
                        break;
                    }
                case Communication.StateMachine.ECGStates.OtapDfuImageTransferError:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.BleErrorOnOtapDfuCmdFileTransfer, 0, UInt64.MaxValue, 0);
                        break;
                    }
                // A short address mismatch is reported as a protocol error.
                case Communication.StateMachine.ECGStates.ShortAddressNotMatch:
                    {
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.CmdErrorProtocol, 0, 0, 0);
                        break;
                    }
            }
        }

        /// <summary>
        /// The return code is updated first, so it already matches the new state when subscribers
        /// are notified. With no subscribers only the return code changes.
        /// </summary>
        private void RaiseProgrammingStateChanged(ProgrammingStates state)
        {
            programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = state });

            //Raise the programming finished flag.
            if (ProgrammingStateChanged != null)
            {
                ProgrammingStateChanged.Invoke(this, new StateEventArgs() { State = state });
            }
        }

        /// <summary>
        /// Event handler for detection of the active programmer
        /// </summary>
        /// <param name="programmerInstance"></param>
        private void ProgrammingInterfaceManager_ActiveProgrammerDetected(IProgrammer programmerInstance)
        {
            // Set programming interface	
            currentProgrammingInterface = programmerInstance;
            // Register to programmer events.
            RegisterProgrammerEvents();
            // Programming interface got detected.
            ProgrammingInterfaceDetected();
        }

        /// <summary>
        /// Works like the detection handler: the reconnected programmer replaces the current
        /// interface and its events are registered before the reconnect is handled.
        /// </summary>
        private void ProgrammingInterfaceManager_OnActiveProgrammerReconnected(IProgrammer programmerInstance)
        {
            // Set programming interface	
            currentProgrammingInterface = programmerInstance;
            // Register to programmer events.
            RegisterProgrammerEvents();

            // Programming interface reconnected.
            ProgrammingInterfaceReconnected();
        }

        /// <summary>
        /// Method to handle programming interface removal.
        /// </summary>
        /// <param name="programmerInstance"></param>
        private void ProgrammingInterfaceManager_ActiveProgrammerRemoved(IProgrammer programmerInstance)
        {
            // Removal is handled unless both the reported instance and the current interface are
            // null. currentProgrammingInterface is not cleared here.
            if (programmerInstance != null || currentProgrammingInterface != null)
            {
                // Programming interface removed.
                ProgrammingInterfaceRemoved();
            }
        }

        #endregion
    }
}
