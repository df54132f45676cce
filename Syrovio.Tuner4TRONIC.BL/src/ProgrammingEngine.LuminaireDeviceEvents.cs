/*
 * Drives the luminaire side of the programming engine: QueryDevice attaches handlers to the
 * interface's luminaire device and starts a scan, and those handlers turn device results into
 * actions on FiniteStateMachine.CurrentState or into DeviceManagerDeviceValidationCompleted calls.
 * Addressing results are sorted by the configuration's multiplicity, the current state, the device
 * count and the batch limit. Mapping results compare ECG generations, GTIN and firmware to choose
 * a direct match, parameter mapping or a failure status stored in mapConfigurationFailedStatus.
 * Programming-phase handlers, attached by RegisterProgrammerEvents, forward de-duplicated
 * progress, programming start and power status, and each finished ECG is sent to
 * SendProgrammingResultsToCloud subscribers with a rising counter. The matching, mapping and
 * addressing handlers do nothing while luminaireConfigurationDataToBeProgrammed is null.
 */
using System;
using System.Linq;
using System.Globalization;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Programming module, which involves Luminaire device querying and configuration data programming
    /// </summary>
    public partial class ProgrammingEngine
    {
        /// <summary>
        /// Queries the device.
        /// </summary>
        private void QueryDevice()
        {
            // Pins the current thread to en-US with user overrides off, so any culture-dependent
            // formatting or parsing on this thread ignores the machine's regional settings.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
            // When the state has not changed since the previous one, the query waits one second
            // first, so repeated queries in the same state are spaced at least that far apart.
            if (FiniteStateMachine.CurrentState.MyState == FiniteStateMachine.PreviousState.MyState)
            {
                System.Threading.Thread.Sleep(1000);
            }
            
            // No scan is started while the serial number is being inquired; in that state
            // ECGScanCompleted reports SingleECGFound instead of a validation result.
            if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.InquireSerialNumber)
            {
                return;
            }

            if (currentProgrammingInterface != null)
            {
                if (FiniteStateMachine.CurrentState.MyState != ProgrammingStates.LuminaireFound)
                {
                    //Subscribe Events to colllect luminaire details
                    CurrentProgrammingInterface.LuminaireDevice.DeviceResponseTimeout -= LuminaireDevice_DeviceResponseTimeout;
                    // Each handler is removed before it is added, so calling QueryDevice again and
                    // again leaves exactly one subscription per event instead of firing the
                    // handler several times.
                    CurrentProgrammingInterface.LuminaireDevice.DeviceResponseTimeout += LuminaireDevice_DeviceResponseTimeout;
                    CurrentProgrammingInterface.LuminaireDevice.AddresingCompleted -= LuminaireDevice_AddresingCompleted;
                    CurrentProgrammingInterface.LuminaireDevice.AddresingCompleted += LuminaireDevice_AddresingCompleted;
                    CurrentProgrammingInterface.LuminaireDevice.ECGScanCompleted -= LuminaireDevice_ECGScanCompleted;
                    CurrentProgrammingInterface.LuminaireDevice.ECGScanCompleted += LuminaireDevice_ECGScanCompleted;
                    CurrentProgrammingInterface.LuminaireDevice.ECGStateChanged -= LuminaireDevice_ECGStateChanged;
                    CurrentProgrammingInterface.LuminaireDevice.ECGStateChanged += LuminaireDevice_ECGStateChanged;
                    CurrentProgrammingInterface.LuminaireDevice.MultipleECGDetected -= LuminaireDevice_MultipleECGDetected;
                    CurrentProgrammingInterface.LuminaireDevice.MultipleECGDetected += LuminaireDevice_MultipleECGDetected;
                    // In a state listed here the handlers stay attached but no new scan is
                    // started, so a luminaire already matched, rejected or being programmed is not
                    // scanned again.
                    if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.LuminaireFound || FiniteStateMachine.CurrentState.MyState == ProgrammingStates.LuminaireNotMatching || FiniteStateMachine.CurrentState.MyState == ProgrammingStates.Programming)
                    {
                        return;
                    }
                    // Only while waiting for the luminaire to be removed is a response from the
                    // ECG expected; in every other state this flag is false.
                    bool bExpectResponseFromECG = FiniteStateMachine.CurrentState.MyState == ProgrammingStates.WaitingForLuminaireToBeRemoved;
                    CurrentProgrammingInterface.LuminaireDevice.ScanDeviceInfo(luminaireConfigurationDataToBeProgrammed, false, true, bExpectResponseFromECG);
                }
            }
        }


        private void LuminaireDevice_DeviceResponseTimeout(object sender, EventArgs e)
        {
            // A response timeout is treated like a disconnect, with zero for GTIN, serial number
            // and model ID.
            DeviceManagerDeviceValidationCompleted(DeviceStatus.Disconnected, 0, 0, 0);
        }

        /// <summary>
        /// Detect the connected luminaire possibly match with the Luminaire selected in the product tree
        ///     * Luminaire Found
        ///     * Luminaire Not Found
        ///     * Luminaire Not Matching
        /// </summary>
        private void LuminaireDevice_LuminaireConfigurationMatching(object sender, Syrovio.Tuner4TRONIC.Communication.ECGDetailsArgs e)
        {
            // Without a configuration to program there is nothing to match against, so the event
            // is ignored.
            if (luminaireConfigurationDataToBeProgrammed == null)
            {
                return;
            }

            if (CurrentProgrammingInterface != null && CurrentProgrammingInterface.LuminaireDevice != null && CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer != null)
            {
                // The container is handed to OptimizeControlGearContainerForUniqueECGInstance
                // before the state machine runs the match action, so later steps see the container
                // as that call leaves it.
                CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer.OptimizeControlGearContainerForUniqueECGInstance();
            }

            FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireConfigurationMatch);
        }


        private void LuminaireDevice_LuminaireConfigurationNotMatching(object sender, Syrovio.Tuner4TRONIC.Communication.ECGDetailsArgs e)
        {
            if (luminaireConfigurationDataToBeProgrammed == null)
            {
                return;
            }
            // Only the state machine action is raised here; the container is left as it is.
            FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireNotMatching);
        }

        /// <summary>
        /// This event is raised if a ECG.Get Connected ECG details and port info is null.
        /// This is done by comparig connected ECG with device made in luminaire and 
        /// comapre with device in device.xml and identify the sub gen of ECG for
        /// mapping parameter from device.xml to lum.xml.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ecgDetails"></param>
        private void LuminaireDevice_MapLuminaireConfiguration(object sender, MapConfigurationECGDetailsEventrgs ecgDetails)
        {
            if (luminaireConfigurationDataToBeProgrammed == null)
            {
                return;
            }

            ECGDetails matchingECGDetails = null;
            // Returns the other ECG descriptions compatible with the connected ECG and, through
            // the out parameter, the connected ECG details they were matched for; both results
            // decide the branch below.
            var listMatchingOtherECGDescription = GetCompatibleECGDescriptionForProgrammingBasedCompatibleFamilyECGDetails(ecgDetails.ListofMatchingECGDetails, out matchingECGDetails);


            // Exactly one compatible description is needed to map. Two or more mean the device
            // database is ambiguous, and none, or no matching details, means no mapping file
            // exists.
            if (matchingECGDetails != null && listMatchingOtherECGDescription != null && listMatchingOtherECGDescription.Count == 1)
            {
                // Every branch inside this loop returns, so only the first ECG description of the
                // configuration decides the outcome, and an empty collection leaves the state
                // unchanged.
                foreach (var ecgDescription in luminaireConfigurationDataToBeProgrammed.ECGDescriptions)
                {
                    var configECGGeneration = Syrovio.Tuner4TRONIC.DataModel.DataModelHelper.Instance.GetMatchingGenerationBasedonECGDescription(ecgDescription);
                    var connectedECGGeneration = Syrovio.Tuner4TRONIC.DataModel.DataModelHelper.Instance.GetMatchingGenerationBasedonECGDetails(matchingECGDetails);

                    // The configured generation must not sort after the connected one. For
                    // example, with configured name "B" and connected name "A", string.Compare
                    // gives a positive value and mapping fails.
                    if (configECGGeneration != null && connectedECGGeneration != null && string.Compare(configECGGeneration.GenerationName, connectedECGGeneration.GenerationName) > 0)
                    {
                        //We do not support Higher generation to Lowre Generation
                        mapConfigurationFailedStatus = new MapConfigurationStatus()
                        {
                            MapLuminaireConfigurationStatus = MappingConfigurationStatus.HigherGenerationToLowerGenerationNotSupported
                        };
                        DeviceManagerDeviceValidationCompleted(DeviceStatus.LuminaireDescriptionMappingFailed, 0, 0, 0);
                        return;
                    }
                    else if (matchingECGDetails.GTIN == ecgDescription.MetaData.GTIN && matchingECGDetails.FWVersion == ecgDescription.MetaData.FW_Major)
                    {
                        UpdateConnectedECGDetails();
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireConfigurationMatch);
                        return;
                    }
                    else
                    {
                        // The flag tells the mapping step that this description's programming
                        // parameters must be translated to the connected ECG before programming.
                        ecgDescription.IsRequiredToMapProgrammingParameters = true;
                        UpdateConnectedECGDetails();
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.StartMappingLuminaireConfiguration);
                        return;
                    }
                }
            }
            else if (matchingECGDetails != null && listMatchingOtherECGDescription != null && listMatchingOtherECGDescription.Count > 1)
            {
                // The status is stored before the validation call so whoever handles
                // LuminaireDescriptionMappingFailed can read why mapping failed.
                mapConfigurationFailedStatus = new MapConfigurationStatus()
                {
                    MapLuminaireConfigurationStatus = MappingConfigurationStatus.ErrorInDeviceDataBase
                };
                DeviceManagerDeviceValidationCompleted(DeviceStatus.LuminaireDescriptionMappingFailed, 0, 0, 0);
            }
            else
            {
                //DD mapping file required for the connected ECG does not exist
                mapConfigurationFailedStatus = new MapConfigurationStatus()
                {
                    MapLuminaireConfigurationStatus = MappingConfigurationStatus.MatchingDDFileDoesNotExist
                };
                // Reached when no matching details came back, when the list is null or when it is
                // empty.
                DeviceManagerDeviceValidationCompleted(DeviceStatus.LuminaireDescriptionMappingFailed, 0, 0, 0);
            }

        }

        /// <summary>
        /// Updates the connected ECG details
        /// </summary>
        private void UpdateConnectedECGDetails()
        {
            // Only the first control gear in the container is updated; an empty or missing
            // container leaves everything unchanged.
            if (CurrentProgrammingInterface != null && CurrentProgrammingInterface.LuminaireDevice != null && CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer != null && CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer.Count > 0)
            {
                var BasicCode = Syrovio.Tuner4TRONIC.DataModel.DataModelHelper.Instance.GetMatchingDeviceBasedonECGDetails(CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer[0].ECGInfo);
                var deviceType = Syrovio.Tuner4TRONIC.DataModel.DataModelHelper.Instance.GetMatchingHWVariantBasedonECGDetails(CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer[0].ECGInfo);
                if (BasicCode != null)
                {
                    CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer[0].ECGInfo.BasicCode = BasicCode.BasicCode;
                }
                else
                {
                    // A placeholder is written when the database has no matching device, so the
                    // basic code never stays at a stale value.
                    CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer[0].ECGInfo.BasicCode = "Unknown";
                }
                if (deviceType != null)
                {
                    // Unlike the basic code, the device type keeps its previous value when no
                    // hardware variant matches.
                    CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer[0].ECGInfo.DeviceType = deviceType.HWVariantsType;
                }
            }
        }

        /// <summary>
        /// Called when the addressing of the luminaire is completed
        /// </summary>
        /// <param name="sender">Sends the device</param>
        /// <param name="e">Addressing results</param>
        private void LuminaireDevice_AddresingCompleted(object sender, AddressingResultEventArgs e)
        {
            LogBook.Add(LogCategory.Information, LogType.Debug, "Programming Engine = LuminaireDevice_AddresingCompleted");
            if (luminaireConfigurationDataToBeProgrammed == null)
            {
                return;
            }

            // During the Addressing state the outcome depends on whether the configuration expects
            // one ECG or several; outside it, only the result and the device count matter.
            if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.Addressing)
            {
                if (luminaireConfigurationDataToBeProgrammed.ECGDescriptions.Multiplicity == ApplicationConstants.MultiplicityType.Single)
                {
                    // For a single ECG, success needs both addressing support and an error-free
                    // result.
                    if (e.IsAddressingSupported && e.Result == TypeAddressingResult.AddressingNoErrors)
                    {
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.AddressingSuccessful);
                    }
                    else if (e.Result == TypeAddressingResult.AddressingALotOfLastMinuteEcgs || e.Result == TypeAddressingResult.AddressingMultipleEcgsFound)
                    {
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.TooManyECGsDetected);
                    }
                    else if (e.Result.ToString().Contains("Error"))
                    {
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.AddressingFailed);
                    }
                }
                else
                {
                    if (e.Result == TypeAddressingResult.AddressingALotOfLastMinuteEcgs || e.Result == TypeAddressingResult.AddressingMultipleEcgsFound)
                    {
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.TooManyECGsDetected);
                    }
                    else if (e.DeviceCount == 0)
                    {
                        LogBook.Add(LogCategory.DetailedInformation, LogType.Debug, "Addressing Completd - DeviceCount == 0");
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireRemoved);
                    }
                    else if (e.DeviceCount == 1)
                    {
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireConfigurationMatch);
                    }
                    else if (e.DeviceCount > 1)
                    {
                        // With single programming enabled, several ECGs are reported as multiple
                        // ECGs rather than addressed as a batch.
                        if (programmingEnableSingleProgramming)
                        {
                            FiniteStateMachine.CurrentState.Run(StateMachineAction.MultipleECGFound);
                        }
                        else
                        {
                            if (applicatioMode != ApplicationConstants.AppModes.Development)
                            {
                                // A MaxValue of zero means no batch limit. For example, with
                                // MaxValue 5 and 7 devices found the batch size is exceeded; with
                                // 5 devices addressing succeeds.
                                if (luminaireResults != null && luminaireResults.MaxValue != 0 && e.DeviceCount > luminaireResults.MaxValue)
                                {
                                    FiniteStateMachine.CurrentState.Run(StateMachineAction.ConnectedLuminaireCountExceedsBatchSize);
                                }
                                else
                                {
                                    FiniteStateMachine.CurrentState.Run(StateMachineAction.AddressingSuccessful);
                                }
                            }

                            else
                            {
                                // In development mode the batch limit is not checked.
                                FiniteStateMachine.CurrentState.Run(StateMachineAction.AddressingSuccessful);
                            }
                        }
                    }
                }
            }
            else if (e.Result == TypeAddressingResult.AddressingNoErrors)
            {
                if (e.DeviceCount == 0)
                {
                    LogBook.Add(LogCategory.DetailedInformation, LogType.Debug, "Addressing Completd - DeviceCount == 0");
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireRemoved);
                }
                else if (e.DeviceCount == 1)
                {
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireConfigurationMatch);
                }
                else if (e.DeviceCount > 1)
                {
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.MultipleECGFound);
                }
            }
            else if (e.Result == TypeAddressingResult.AddressingALotOfLastMinuteEcgs || e.Result == TypeAddressingResult.AddressingMultipleEcgsFound)
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.TooManyECGsDetected);
            }
            else if (e.Result.ToString().Contains("Error"))
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.ProgrammingFinishedWithError);
            }
        }

        private void LuminaireDevice_MultipleECGDetected(object sender, EventArgs e)
        {
            // The event carries no data; the state machine alone decides what multiple ECGs mean
            // in its current state.
            FiniteStateMachine.CurrentState.Run(StateMachineAction.MultipleECGFound);
        }

        /// <summary>
        /// ECG Scan completed, provides all the required and available ECG detail
        /// </summary>
        /// <param name="sender">Sends the device</param>
        /// <param name="e">ECG Details</param>
        private void LuminaireDevice_ECGScanCompleted(object sender, Syrovio.Tuner4TRONIC.Communication.ECGDetailsArgs e)
        {
            bool isConnected = e.IsConnected;
            ECGDetails ecgDetails = e.ECGDetails;

            if (isConnected)
            {
                // When the serial number is being inquired, finding a connected ECG only advances
                // the state machine and does not report a validation result.
                if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.InquireSerialNumber)
                {
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.SingleECGFound);
                }
                else
                {
                    // The scanned GTIN, serial number and model ID are passed on only for a
                    // connected ECG; a disconnected one reports zeros.
                    DeviceManagerDeviceValidationCompleted(DeviceStatus.Connected, ecgDetails.GTIN, ecgDetails.SerialNumber, ecgDetails.ModelID);
                }
            }
            else
            {
                DeviceManagerDeviceValidationCompleted(DeviceStatus.Disconnected, 0, 0, 0);
            }
        }

        #region Programming Events

        /// <summary>
        /// Registers the programmer events.
        /// </summary>
        private void RegisterProgrammerEvents()
        {
            if (currentProgrammingInterface != null)
            {
                // The state change event exists only on DALI units, so other interfaces get just
                // the luminaire device and power handlers.
                if (currentProgrammingInterface is IDaliUnit)
                {
                    (currentProgrammingInterface as IDaliUnit).StateChanged -= CurrentDaliUnit_StateChanged;
                    (currentProgrammingInterface as IDaliUnit).StateChanged += CurrentDaliUnit_StateChanged;
                }

                //luminaire device events
                CurrentProgrammingInterface.LuminaireDevice.ECGProgrammingInitiated -= LuminaireDevice_ECGProgrammingInitiated;
                // Removing before adding keeps one subscription per handler when this method runs
                // more than once; ECGStateChanged is also attached by QueryDevice and still ends
                // up subscribed once.
                CurrentProgrammingInterface.LuminaireDevice.ECGProgrammingInitiated += LuminaireDevice_ECGProgrammingInitiated;
                CurrentProgrammingInterface.LuminaireDevice.ECGProgressChanged -= LuminaireDevice_ECGProgressChanged;
                CurrentProgrammingInterface.LuminaireDevice.ECGProgressChanged += LuminaireDevice_ECGProgressChanged;
                CurrentProgrammingInterface.LuminaireDevice.ECGStateChanged -= LuminaireDevice_ECGStateChanged;
                CurrentProgrammingInterface.LuminaireDevice.ECGStateChanged += LuminaireDevice_ECGStateChanged;
                this.CurrentProgrammingInterface.PowerStatusChanged -= CurrentProgrammingInterfacePowerStatusChanged;
                // Power status is attached here but detached only by
                // UnSubscribeProgrammerStatusChangeEvents, not by UnSubscribeProgrammerEvents.
                this.CurrentProgrammingInterface.PowerStatusChanged += CurrentProgrammingInterfacePowerStatusChanged;


            }
        }


        /// <summary>
        /// Handles the ECGProgressChanged event of the LuminaireDevice control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="Syrovio.Tuner4TRONIC.Communication.ValueEventArgs"/> instance containing the event data.</param>
        private void LuminaireDevice_ECGProgressChanged(object sender, Syrovio.Tuner4TRONIC.Communication.ValueEventArgs args)
        {
            // Progress is forwarded only when ProgressChanged has subscribers, and the last value
            // is remembered only in that case.
            if (ProgressChanged != null)
            {
                // Repeated values are dropped. For example, reports of 40, 40, 55 forward 40 and
                // 55 only.
                if (lastProgressValueargs == null || lastProgressValueargs.Value != args.Value)
                {
                    lastProgressValueargs = args;
                    ProgressChanged(sender, args);
                }
            }
        }

        /// <summary>
        /// Handles the ECGProgrammingInitiated event of the LuminaireDevice control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Syrovio.Tuner4TRONIC.Communication.ECGDetailsArgs"/> instance containing the event data.</param>
        private void LuminaireDevice_ECGProgrammingInitiated(object sender, Syrovio.Tuner4TRONIC.Communication.ECGDetailsArgs e)
        {
            // Clearing the last progress makes the first report for the new ECG always go through,
            // even when it equals the previous ECG's final value.
            lastProgressValueargs = null;
            DeviceManagerProgrammingInitiated(e.ECGDetails);
        }


        /// <summary>
        /// Unsubscribes the events.
        /// </summary>
        private void UnSubscribeProgrammerEvents()
        {
            if (currentProgrammingInterface != null)
            {
                if (currentProgrammingInterface is IDaliUnit)
                {
                    (currentProgrammingInterface as IDaliUnit).StateChanged -= CurrentDaliUnit_StateChanged;
                }

                //luminaire device events
                if (CurrentProgrammingInterface.LuminaireDevice != null)
                {
                    CurrentProgrammingInterface.LuminaireDevice.ECGProgrammingInitiated -= LuminaireDevice_ECGProgrammingInitiated;
                    CurrentProgrammingInterface.LuminaireDevice.ECGProgressChanged -= LuminaireDevice_ECGProgressChanged;
                    // ECGStateChanged is removed as well, which also drops the subscription
                    // QueryDevice made, since both use the same handler.
                    CurrentProgrammingInterface.LuminaireDevice.ECGStateChanged -= LuminaireDevice_ECGStateChanged;
                }

            }
        }

        private void UnSubscribeProgrammerStatusChangeEvents()
        {
            if (currentProgrammingInterface != null)
            {
                // Kept apart from UnSubscribeProgrammerEvents so power status can still reach the
                // state machine after the programming handlers are removed.
                this.CurrentProgrammingInterface.PowerStatusChanged -= CurrentProgrammingInterfacePowerStatusChanged;
            }
        }


        /// <summary>
        /// Uptates the current programming status and returns.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="dllReturnCode">The DLL return code.</param>
        private void UpdateCurrentProgrammingStatusAndReturnCode(ECGDetails.ProgrammingStatus status, ApplicationConstants.ReturnCode dllReturnCode)
        {
            // Without a device being programmed, no result is sent, but the status change is still
            // reported below.
            if (currentProgrammingDeviceInfo != null)
            {
                currentProgrammingDeviceInfo.Status = status;
                SendProgrammingResults(currentProgrammingDeviceInfo);
                if (status == ECGDetails.ProgrammingStatus.Successful)
                {
                    // Timing for this ECG is stopped only on success and is keyed by the text of
                    // its details, so the key must match the one used when timing started.
                    Tuner4TRONIC.BL.MicroServices.TimeRecordingService.Instance.Stop(currentProgrammingDeviceInfo.ToString());
                }
            }
            // Cleared in every case, so the next programmed ECG starts from an empty slot and a
            // second call sends nothing.
            currentProgrammingDeviceInfo = null;

            //Report back to the client
            if (ProgrammingStatusChanged != null)
            {
                // Subscribers receive null for both sender and arguments and must read the state
                // from the engine itself.
                ProgrammingStatusChanged(null, null);
            }
        }

        #endregion

        /// <summary>
        /// Updates the latest device validation info.
        /// </summary>
        /// <param name="gtin">The gtin.</param>
        /// <param name="modelID">The model id.</param>
        /// <param name="serialNumber">The serial number.</param>
        private void UpdateLatestDeviceValidationInfo(ulong gtin, int modelID, ulong serialNumber)
        {
            // Overwrites the fields of the existing object instead of replacing it, so
            // latestDeviceValidationInfo must already exist and holders of that object see the new
            // values.
            latestDeviceValidationInfo.GTIN = gtin;
            latestDeviceValidationInfo.SerialNumber = serialNumber;
            latestDeviceValidationInfo.ModelID = modelID;
        }

        /// <summary>
        /// Sends the result of one programmed ECG to the subscribers of
        /// SendProgrammingResultsToCloud.
        /// </summary>
        /// <param name="programmedECGDetails">The programmed ECG.</param>
        private void SendProgrammingResults(ECGDetails programmedECGDetails)
        {
            // Nothing is sent, and the counter does not move, when nobody listens or no details
            // are given.
            if (SendProgrammingResultsToCloud != null && programmedECGDetails != null)
            {
                // A new argument object is built for each result and kept in the field, so the
                // last sent result stays available afterwards.
                programmingResultsAPIeventargs = new ProgrammingResultAPIParameters();
                programmingResultsAPIeventargs.InitilizeProgrammingResultAPIParametersWithProgrammedECGDetails(programmedECGDetails);
                programmingResultsAPIeventargs.ProgramResult = programmedECGDetails.Status.ToString();
                // The counter is increased before use, so each sent result gets a number one above
                // the previous one.
                programmingResultsAPIeventargs.ProgramCounter = ++programmingCounter;
                SendProgrammingResultsToCloud(this, programmingResultsAPIeventargs);
            }
        }

        /// <summary>
        /// Passes the power status the programming interface reports to the state machine.
        /// </summary>
        /// <param name="isPowerOn">true when the interface powers the bus.</param>
        private void CurrentProgrammingInterfacePowerStatusChanged(bool isPowerOn)
        {
            // The interface's power flag is mapped one to one onto the IsPowerOn or IsPowerOff
            // action.
            FiniteStateMachine.CurrentState.Run(isPowerOn ? StateMachineAction.IsPowerOn : StateMachineAction.IsPowerOff);
        }

        /// <summary>
        /// True when a sub-device to be programmed in the configuration being programmed holds a
        /// property that cannot be programmed, so programming finishes with a warning.
        /// </summary>
        private bool IfAnyMPCPropertyIsSkippedInProgrammingLuminaireConfiguration()
        {
            // The mapped configuration takes precedence when it exists, since that is what is
            // actually programmed; otherwise the original one is checked.
            ILuminaire luminaire = this.mappedLuminaireConfigurationToBeProgrammed ?? this.luminaireConfigurationDataToBeProgrammed;
            // Only sub-devices marked for programming count. For example, a sub-device with
            // Programming false and a non-programmable property does not make this true.
            return luminaire != null && luminaire.ECGDescriptions != null
                && luminaire.ECGDescriptions.Any(ecg => ecg.SubDevices != null && ecg.SubDevices.Any(subDevice => subDevice.Programming && subDevice.PropertyList != null && subDevice.PropertyList.Any(property => !property.IsProgrammable)));
        }

        /// <summary>
        /// True when a property title of the group also stands in another group of the same
        /// feature of the report summary, so the report key must name the group.
        /// </summary>
        /// <param name="featureName">Feature name with spaces as underscores.</param>
        /// <param name="groupName">Group name with spaces as underscores.</param>
        private bool DoesFeatureContainDuplicatedPropertyNames(string featureName, string groupName)
        {
            // Feature names are compared with spaces turned into underscores, so "Light Output"
            // matches "Light_Output"; the first feature with that name is used.
            FeatureSummary feature = this.ListofReportSummary.FirstOrDefault(x => x.Name.Replace(" ", "_") == featureName);
            if (feature == null || feature.Groups == null)
            {
                return false;
            }

            // Flattens every property of every group into pairs of normalized group name and
            // property title, skipping groups without properties.
            var titles = feature.Groups.Where(x => x.Properties != null).SelectMany(x => x.Properties.Select(y => new { Group = x.Name.Replace(" ", "_"), y.CurrentLuminairePropInfo.Title })).ToList();
            // True when a title in the given group also appears in a different group. For example,
            // groups A and B both holding "Level" give true for A, while two "Level" entries
            // inside A alone give false.
            return titles.Any(x => x.Group == groupName && titles.Any(y => y.Group != groupName && y.Title == x.Title));
        }
    }
}
