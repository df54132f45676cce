using Syrovio.Tools;
using Syrovio.Tools.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Syrovio.Tuner4TRONIC.BL
{
    using Common;
    using Communication;
    using DataModel;
    using BL.MicroServices;
    using System.Diagnostics.CodeAnalysis;
    using Resources.Properties;

    /// <summary>
    /// The Programming engine is responsible for handling all device operations like ECG Validation
    /// LD & LLD programming, Device Reset etc.
    /// </summary>
    public partial class ProgrammingEngine
    {
        /// <summary>
        /// This method is called from device manager when an event fro the same arises
        /// </summary>
        /// <param name="validationStatus">Programming state event args</param>
        /// <param name="gtin">GTIN of the device</param>
        /// <param name="serialNumber">Serial number of the device</param>
        /// <param name="modelID">Model ID of the device</param>
        private void DeviceManagerDeviceValidationCompleted(DeviceStatus validationStatus, UInt64 gtin, UInt64 serialNumber, int modelID = 0)
        {
            switch (validationStatus)
            {
                case DeviceStatus.FoundLuminaire:
                    //The below condition check is made for the case that when same device 
                    //is connected to same programmer multiple time in succession and programming is not started by user
                    //and device detection has not been stopped then is event is raised on BCM resulting into automatic 
                    //programming and a non programming failure. This scenario is checked by comparison on what was last
                    //autoprogrammed and what is currently connected and is being found on BCM
                    if (FiniteStateMachine.CurrentState is WaitForLuminaireToBeRemoved && serialNumber != 0 && lastAutoProgrammedDeiveInfo != null)
                    {
                        // A different serial number means a new device. The same serial number
                        // only counts as new when its recorded status has moved away from NONE.
                        // The same device with status still NONE falls through to the plain
                        // LuminaireFound action below.
                        if (lastAutoProgrammedDeiveInfo.SerialNumber != serialNumber || (lastAutoProgrammedDeiveInfo.SerialNumber == serialNumber && lastAutoProgrammedDeiveInfo.Status != ECGDetails.ProgrammingStatus.NONE))
                        {
                            // When this branch runs, LuminaireFound is not run at all.
                            FiniteStateMachine.CurrentState.Run(StateMachineAction.NewDeviceDetected);
                            return;
                        }
                    }
                    //Programming initiated event will be raised after gettin device details
                    //so to avoid getting in sync do not programme in this area
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireFound);
                    break;

                case DeviceStatus.ECGMatching:
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        // The failure is recorded on the current device only while actually
                        // programming; the state machine action runs in every state.
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.ECGNotMatching });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.ProgrammingValidationFailed);
                    break;

                case DeviceStatus.DaliResponseMismatch:
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.DaliResponseMismatch });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.DaliResponseMismatch);
                    break;

                case DeviceStatus.ECGNotConnected:
                    LogBook.Add(LogCategory.Internal, LogType.Debug, "DeviceStatus ECGNotConnected");
                    if (FiniteStateMachine.CurrentState is WaitForLuminaireToBeRemoved ||
                        FiniteStateMachine.CurrentState is WaitForLumminaireToBeConnected)
                    {
                        // While waiting for removal or connection, a disconnect is the expected
                        // removal and is not counted as a failure.
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireRemoved);
                    }
                    //subsequent added luminaire found or luminaire remove event received
                    else
                    {
                        // The count only rises when the status changes, so a run of identical
                        // ECGNotConnected events counts as one failure. lastDeviceStatus is
                        // updated at the end of the method for every status, including ones that
                        // have no case here.
                        if (lastDeviceStatus != validationStatus)
                        {
                            IncrementNonProgrammingFailuresCount();
                        }
                        if (FiniteStateMachine.CurrentState is Programming)
                        {
                            programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.LuminaireNotFound });
                            UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                            // Programming is aborted after the failure result is stored, so the
                            // device keeps FAILED with the LuminaireNotFound code.
                            AbortProgramming();
                        }
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireRemoved);
                    }
                    break;

                case DeviceStatus.ECGMatched:
                    // ECGMatched only advances the state machine; no result code is stored.
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.ProgrammingValidationSuccess);
                    break;

                case DeviceStatus.HasComplied:
                    // The reported GTIN, model ID and serial number are stored before any failure
                    // handling for this status.
                    UpdateLatestDeviceValidationInfo(gtin, modelID, serialNumber);
                    if (lastDeviceStatus != validationStatus)
                    {
                        IncrementNonProgrammingFailuresCount();
                    }
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        // HasComplied is reported with the same return code as an ECG mismatch.
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.ECGNotMatching }); ;
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.ECGNotMatching);
                    break;

                case DeviceStatus.DeviceProtected:
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.DeviceProtected });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                        AbortProgramming();
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.DeviceProtected);
                    break;

                case DeviceStatus.InvalidPassword:
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.PasswordMismatch });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                        AbortProgramming();
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.InvalidPassword);
                    break;

                case DeviceStatus.PasswordTimeLock:
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.PasswordTimeLock });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                        AbortProgramming();
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.PasswordTimeLock);
                    break;

                case DeviceStatus.NFCContentNotSync:
                    if (lastDeviceStatus != validationStatus)
                    {
                        IncrementNonProgrammingFailuresCount();
                    }

                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        // This code and the permission code below are set directly instead of
                        // coming from GetReturnCode, so they skip its repeat filtering and
                        // batch-size check.
                        programmingStatusReturnCode = ApplicationConstants.ReturnCode.ProgrammingAbortionNFCContentNotSync;
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                        AbortProgramming();
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.NFCContentNotSync);
                    break;

                case DeviceStatus.InvalidECG:
                    if (lastDeviceStatus != validationStatus)
                    {
                        IncrementNonProgrammingFailuresCount();
                    }
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = ApplicationConstants.ReturnCode.ProgrammingAbortionInvalidECGError;
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.InvalidECG);
                    break;

                case DeviceStatus.AddressError:
                    if (lastDeviceStatus != validationStatus)
                    {
                        IncrementNonProgrammingFailuresCount();
                    }
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.AddressError }); ;
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.AddressingFailed);
                    break;

                case DeviceStatus.NFCECGPowerIsON:
                    // Powered-ECG failures only count as non-programming failures in manual
                    // programming.
                    if (lastDeviceStatus != validationStatus && IsManualProgramming())
                    {
                        IncrementNonProgrammingFailuresCount();
                    }
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.NFCECGPowerIsON });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.NFCECGPowerIsON);
                    break;

                case DeviceStatus.ResponseTimedOut:
                    if (lastDeviceStatus != validationStatus)
                    {
                        IncrementNonProgrammingFailuresCount();
                    }
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        // A timeout is reported to the device as LuminaireNotFound and aborts
                        // programming.
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.LuminaireNotFound });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                        AbortProgramming();
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.ECGResponseTimeOut);
                    break;

                case DeviceStatus.ECGIsAlreadyProgrammed:
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.ECGIsAlreadyProgrammed });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                        AbortProgramming();
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.ECGIsAlreadyProgrammed);
                    break;

                case DeviceStatus.MapLuminaireConfigurationFailed:
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.MapLuminaireConfigurationFailed });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                        AbortProgramming();
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.MappingLuminaireConfigurationFailed);
                    break;

                case DeviceStatus.RFPasswordMisMatch:
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = GetReturnCode(new StateEventArgs() { State = ProgrammingStates.RFPasswordMisMatch });
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                        AbortProgramming();
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.RFPasswordMisMatch);
                    break;

                case DeviceStatus.ProgrammingFailedDueToInsufficientPermission:
                    if (FiniteStateMachine.CurrentState is Programming)
                    {
                        programmingStatusReturnCode = ApplicationConstants.ReturnCode.ProgrammingFailedDueToInsufficientPermission;
                        UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus.FAILED, programmingStatusReturnCode);
                        AbortProgramming();
                    }
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.ProgrammingFailedDueToInsufficientPermission);
                    break;

                case DeviceStatus.ResetMonitoringDataErrorCounterIsSuccees:
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.ResetMonitoringDataErrorCounterIsSuccees);
                    break;

                case DeviceStatus.FailedToResetMonitoringDataErrorCounter:
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.FailedToResetMonitoringDataErrorCounter);
                    break;
            }
            // This is recorded after every case, so the next event of the same status is treated
            // as a repeat by the counting checks.
            lastDeviceStatus = validationStatus;
        }

        /// <summary>
        /// Fires the  ProgrammingStateChanged event.
        /// </summary>
        /// <param name="state">The state.</param>
        private void FiniteStateMachine_StateChanged(State state)
        {
            // A null state is dropped without raising ProgrammingStateChanged.
            if (state == null)
            {
                return;
            }
            RaiseProgrammingStateChanged(state.MyState);
        }

        /// <summary>
        /// Called from device manager when programming is initiated
        /// </summary>
        /// <param name="programmingDeviceDetails">Details about the device which is being programmed</param>
        private void DeviceManagerProgrammingInitiated(ECGDetails programmingDeviceDetails)
        {
            // A null device is logged and ignored, so the current device and the programmed list
            // stay unchanged.
            if (programmingDeviceDetails == null)
            {
                LogBook.Add(LogCategory.Internal, LogType.Info, Resources.IDS_DeviceDetailsNull);
                return;
            }

            LogBook.Add(LogCategory.External, LogType.Info, Resources.IDS_ProgrammingLuminaire + " (S/N : " + programmingDeviceDetails.SerialNumber + ")");

            //Check for the programmed device list and if the device is already present skip the adding to the list
            ECGDetails existingDevice = devicesProgrammed.FirstOrDefault(x => x.GTIN == programmingDeviceDetails.GTIN && x.ModelID == programmingDeviceDetails.ModelID && x.SerialNumber == programmingDeviceDetails.SerialNumber);
            // Timing starts for every initiated device, whether it is new or was programmed
            // before.
            TimeRecordingService.Instance.Start(programmingDeviceDetails.ToString(), true);
            if (existingDevice != null)
            {
                // The entry already in the list is reused and only its status is refreshed, so the
                // list never holds two entries with the same GTIN, model ID and serial number.
                existingDevice.Status = programmingDeviceDetails.Status;
                currentProgrammingDeviceInfo = existingDevice;
                if (IsAutoProgramming())
                {
                    // The auto-programming record drives the repeated-detection check in the
                    // FoundLuminaire branch of DeviceManagerDeviceValidationCompleted.
                    lastAutoProgrammedDeiveInfo = existingDevice;
                }
            }
            else
            {
                //Add the device to the dictionary and also set as the programming device
                devicesProgrammed.Add(programmingDeviceDetails);
                currentProgrammingDeviceInfo = programmingDeviceDetails;
                // lastProgrammedDeiveInfo only changes when a device is seen for the first time; a
                // re-programmed device leaves it pointing at the earlier one.
                lastProgrammedDeiveInfo = programmingDeviceDetails;
                if (IsAutoProgramming())
                {
                    lastAutoProgrammedDeiveInfo = programmingDeviceDetails;
                }
            }

            //If the events subscription is null dont notify the event
            if (CurrentProgrammingECGChanged != null)
            {

                // Subscribers receive the list entry (existing or newly added), not necessarily
                // the instance that was passed in.
                CurrentProgrammingECGChanged(this, new ECGDetailsArgs(isResultModelView: true, details: currentProgrammingDeviceInfo));
            }
        }

        /// <summary>
        /// Calculates the return code
        /// </summary>
        /// <param name="stateEventArgs">Event Args</param>
        /// <returns>Retruns the appropriate return code as per the details on programming</returns>
        public ApplicationConstants.ReturnCode GetReturnCode(StateEventArgs stateEventArgs)
        {
            /*Luminaire not matching is renamed as ECG not matching from innsbruck.Ref innsbruck_impacts_document */
            if (stateEventArgs.State == ProgrammingStates.LuminaireNotMatching)
                stateEventArgs.State = ProgrammingStates.ECGNotMatching;

            // This state maps to a fixed return code before the programming mode is checked, so it
            // is never recorded in lastProgrammingState.
            if (stateEventArgs.State == ProgrammingStates.ProgrammingFailed_NFCECGPowerIsON)
                return ApplicationConstants.ReturnCode.ProgrammingAbortionECGContainedPowerWhileProgrammingNFCFailed;

            // In auto or manual programming, every state at or above ProgrammingError, as well as
            // Ready, VerificatonFailed and the success state, is treated as a final status.
            if (IsAutoProgramming() || IsManualProgramming())
            {
                //Condition to determine final status of the programming. Whatever is the last state ubtil which the program
                //proceeds is considered to be the final status

                if (stateEventArgs.State >= ProgrammingStates.ProgrammingError || stateEventArgs.State == ProgrammingStates.Ready || stateEventArgs.State == ProgrammingStates.VerificatonFailed || stateEventArgs.State == ProgrammingStates.ProgrammingFinishedSuccess) // Programming Error. handling all return codes grater than 300 as ProgrammingError.
                {

                    //To handle the error code [Batch size end]
                    if (HasMaxBatchSizeReached())
                        return ApplicationConstants.ReturnCode.ExceededNumberOfAllowedFailures;
                    else if (lastProgrammingState != stateEventArgs.State || (lastProgrammingState == ProgrammingStates.VerifyingProgramming && stateEventArgs.State == ProgrammingStates.VerifyingProgramming))
                    {
                        // Only a new final state is returned and remembered; a repeat of the
                        // same state falls through to the final return, except
                        // VerifyingProgramming, which is passed through every time it repeats.
                        lastProgrammingState = stateEventArgs.State;
                        return (ApplicationConstants.ReturnCode)stateEventArgs.State;
                    }
                }
            }
            else
            {
                //Ready state is occured by suppressing display delay.
                if (stateEventArgs.State == ProgrammingStates.Ready)
                {
                    // Outside auto or manual programming, Ready returns the last remembered
                    // final state instead of Ready itself, so the earlier result is kept.
                    return (ApplicationConstants.ReturnCode)lastProgrammingState;
                }
                else if (stateEventArgs.State >= ProgrammingStates.ProgrammingError) // Programming Error. handling all return codes grater than 300 as ProgrammingError.
                {
                    if (stateEventArgs.State != ProgrammingStates.StopProgrammingByUserState)
                    {
                        // User-initiated stop skips the reading/writing completion check; every
                        // other error state at or above ProgrammingError goes through it before
                        // being returned.
                        IsWritingReadingCompleted(stateEventArgs.State);
                    }
                    return (ApplicationConstants.ReturnCode)stateEventArgs.State;
                }
            }
            return (ApplicationConstants.ReturnCode)stateEventArgs.State;
        }

        /// <summary>
        /// This method is used to increment the nonprogramming failures if the conditions are met
        /// </summary>
        private void IncrementNonProgrammingFailuresCount()
        {
            //NonProgrammingFailure cunter need not to be incremented if states like start programming process is aborted.
            if (currentProgrammingDeviceInfo == null &&
                !(FiniteStateMachine.CurrentState is WaitForLuminaireToBeRemoved) &&
                !(FiniteStateMachine.CurrentState is Ready) && (!(IsAutoProgramming() && FiniteStateMachine.CurrentState is WaitForLumminaireToBeConnected)) && programmingInitiated)
                NonProgrammingFailures++;
        }

        /// <summary>
        /// This method initializes the device communication channel of th application
        /// </summary>
        private void InitializeDeviceCommunication()
        {
            // Each handler is removed before it is added so that repeated initialization leaves
            // exactly one subscription per event; without the removal every call would add another
            // handler and each programmer event would be handled several times.
            ProgrammingInterfaceManager.ActiveProgrammerDetected -= new ProgrammerConnectedHandler(ProgrammingInterfaceManager_ActiveProgrammerDetected);
            ProgrammingInterfaceManager.ActiveProgrammerDetected += new ProgrammerConnectedHandler(ProgrammingInterfaceManager_ActiveProgrammerDetected);
            ProgrammingInterfaceManager.ActiveProgrammerRemoved -= new ProgrammerConnectedHandler(ProgrammingInterfaceManager_ActiveProgrammerRemoved);
            ProgrammingInterfaceManager.ActiveProgrammerRemoved += new ProgrammerConnectedHandler(ProgrammingInterfaceManager_ActiveProgrammerRemoved);
            ProgrammingInterfaceManager.OnActiveProgrammerReconnected -= new ProgrammerConnectedHandler(ProgrammingInterfaceManager_OnActiveProgrammerReconnected);
            ProgrammingInterfaceManager.OnActiveProgrammerReconnected += new ProgrammerConnectedHandler(ProgrammingInterfaceManager_OnActiveProgrammerReconnected);

            //current valid programming interface
            if (ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                // Programmer events are only registered when a programmer is already active;
                // otherwise only the manager-level detection events are in place.
                currentProgrammingInterface = ProgrammingInterfaceManager.ActiveProgrammer;
                // events of interest are subscribed for the current programming interface.
                RegisterProgrammerEvents();

                //To overcome the deadlock scenario while closing the application [DSGUI-1612]
                Task.Factory.StartNew(() => ProgrammingInterfaceDetected());
            }
        }
    }
}
