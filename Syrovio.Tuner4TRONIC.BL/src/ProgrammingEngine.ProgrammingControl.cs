/*
 * Controls a luminaire programming run by storing per-run settings in engine fields and driving
 * FiniteStateMachine.CurrentState with actions. Most StartProgramming overloads, the
 * monitoring-data starter and the counter-reset starter set the mode flags, keep a clone of the
 * luminaire configuration, stamp each ECG description with the active programmer's interface type,
 * set the machine to Ready and run Auto_Start or Manual_Start. The short-address overload sets
 * DeviceIdentification instead. Step methods such as StartAddressing, InquireSerialNumber and
 * StartDeviceIdentification return early in either stop state, attach their handlers to the active
 * programmer's LuminaireDevice once, and start the device operation. StopProgramming, Abort and
 * Reset power the interface off and run stop or reset actions, with programmingInitiated marking
 * whether a run is active. GetReportData fills listofecgcollectiontobedisplayed, which the text
 * and HTML reports hand to ReportService.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using Syrovio.Tools;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class ProgrammingEngine
    {
        #region Event Handler

        /// <summary>
        /// Query the ECG status.
        /// </summary>
        /// <param name="state"></param>
        public void QueryECGDeviceForStatus(Object state)
        {
            // Every exception from QueryDevice is caught and written to LogBook, so a failed query
            // never reaches the caller. The state argument is not read.
            try
            {
                QueryDevice();
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }

        /// <summary>
        /// Zeroes both failure counters on Instance and empties DevicesProgrammed. Unless
        /// refreshValidation is false, RefreshValidation is then run on the current state, after
        /// the results are cleared, so that action sees the zeroed values.
        /// </summary>
        public void ResetResults(bool refreshValidation = true)
        {
            Instance.ProgrammingFailures = 0;
            Instance.NonProgrammingFailures = 0;
            Instance.DevicesProgrammed.Clear();

            if (refreshValidation)
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.RefreshValidation);
            }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset(bool stopprogrammingstatetobeexecuted = true)
        {
            // Only a run that was started is powered off and reported through
            // ProgrammingCompleted, which is raised with null event args. With no subscriber, the
            // event is skipped.
            if (programmingInitiated)
            {
                PowerOffProgrammingInterface(false);

                if (ProgrammingCompleted != null)
                {
                    ProgrammingCompleted(this, null);
                }
            }

            // The flags are cleared whether or not a run was active. Calling Reset twice therefore
            // runs the state actions twice but powers off only once.
            programmingInitiated = false;
            AutoProgramming = false;
            StopPollingForECGConnectionStatus();

            // StopProgramming is run before Reset, so the current state handles the stop first.
            // Pass false to skip it and go straight to the Reset action.
            if (stopprogrammingstatetobeexecuted)
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.StopProgramming);
            }
            FiniteStateMachine.CurrentState.Run(StateMachineAction.Reset);
        }

        /// <summary>
        /// Dispose all objects in this instance
        /// </summary>
        public void Dispose()
        {
            // Only drops these four references. Nothing here unsubscribes from LuminaireDevice
            // events or powers off the interface.
            luminaireConfigurationDataToBeProgrammed = null;
            currentProgrammingInterface = null;
            luminaireResults = null;
            mappedLuminaireConfigurationToBeProgrammed = null;
        }

        public void LuminaireFound()
        {
            // The decision runs as a task started with Task.Factory.StartNew, and the method
            // returns at once. The task is not kept, so exceptions thrown inside it do not reach
            // the caller.
            Task.Factory.StartNew(() =>
            {
                // With multiple programming, a single ECG whose interface types lack SyrovioDALI
                // is enough to send the run into addressing. The identification path below is then
                // skipped.
                if (luminaireConfigurationDataToBeProgrammed.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.MultipleProgramming)
                {
                    // Any over an empty ECGDescriptions list is false, so a multiple-programming
                    // luminaire with no ECGs falls through to the checks below instead of
                    // addressing.
                    if (luminaireConfigurationDataToBeProgrammed.ECGDescriptions.Any(x => !x.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.SyrovioDALI)))
                    {
                        //Contains ECG which are not SyrovioDALI ECGs. So [Start Addressing] is mandatory
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.StartAddressing);
                        return;
                    }
                }
                // Otherwise identification starts only for auto programming, for no-gear
                // programming, or when single programming is enabled. With none of these, no
                // action is run here.
                if (IsAutoProgramming() || luminaireConfigurationDataToBeProgrammed.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.NoGearProgramming || programmingEnableSingleProgramming)
                {
                    // A DALI unit interface goes through the serial-number inquiry. Any other
                    // interface type starts device identification directly.
                    if (CurrentProgrammingInterface is IDaliUnit)
                    {
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.InquireSerialNumber);
                    }
                    else
                    {
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.StartDeviceIdentification);
                    }
                }
            });
        }

        /// <summary>
        /// Performs one status query right away through the same exception-catching path. No timer
        /// or repeat is set up here.
        /// </summary>
        public void StartPollingForECGConnectionStatus()
        {
            QueryECGDeviceForStatus(null);
        }

        public void CurrentProgrammingInterfaceReset()
        {
            // Does nothing when either the interface or its LuminaireDevice is null.
            if(CurrentProgrammingInterface != null && CurrentProgrammingInterface.LuminaireDevice != null)
            {
                CurrentProgrammingInterface.LuminaireDevice.ResetParams();
            }
        }

        public void StartAddressing()
        {
            // A stopped run issues no further device commands: the method returns while the
            // machine is in either stop state. The same guard opens each step method below.
            if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingByUserState ||
                FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingState)
            {
                return;
            }

            // Removing before adding keeps exactly one subscription per handler. Removing a
            // handler that is not attached is a no-op in C#, so repeated calls never make a
            // handler fire several times for one event.
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.DeviceResponseTimeout -= LuminaireDevice_DeviceResponseTimeout;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.DeviceResponseTimeout += LuminaireDevice_DeviceResponseTimeout;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.AddresingCompleted -= LuminaireDevice_AddresingCompleted;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.AddresingCompleted += LuminaireDevice_AddresingCompleted;

            // Expects ActiveProgrammer and its LuminaireDevice to be set. The handlers attached
            // above receive the device's AddresingCompleted and DeviceResponseTimeout events.
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.StartAddressing();

        }

        public void InquireSerialNumber()
        {
            if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingByUserState ||
                FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingState)
            {
                return;
            }

            // This step checks ActiveProgrammer for null and then does nothing, so no scan starts
            // without an active programmer.
            if (ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGScanCompleted -= LuminaireDevice_ECGScanCompleted;
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGScanCompleted += LuminaireDevice_ECGScanCompleted;

                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MultipleECGDetected -= LuminaireDevice_MultipleECGDetected;
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MultipleECGDetected += LuminaireDevice_MultipleECGDetected;

                // Scans using the stored configuration. ECGScanCompleted and MultipleECGDetected
                // each have exactly one handler attached from this engine.
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ScanDeviceInfo(luminaireConfigurationDataToBeProgrammed, false, false, false);
            }
        }

        public void IdentityNumberOfGearsConnected()
        {
            if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingByUserState ||
                FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingState)
            {
                return;
            }
            // Uses the same timeout and addressing handlers as StartAddressing, so
            // AddresingCompleted is handled by one method whichever of the two started the
            // operation.
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.DeviceResponseTimeout -= LuminaireDevice_DeviceResponseTimeout;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.DeviceResponseTimeout += LuminaireDevice_DeviceResponseTimeout;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.AddresingCompleted -= LuminaireDevice_AddresingCompleted;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.AddresingCompleted += LuminaireDevice_AddresingCompleted;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.IdentifyECGsConnected(luminaireConfigurationDataToBeProgrammed, false);
        }

        public void StartDeviceIdentification(bool readMemBank0)
        {
            if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingByUserState ||
                FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingState)
            {
                return;
            }

            // Four handlers are attached, each once: timeout, configuration matching,
            // configuration not matching, and configuration mapping.
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.DeviceResponseTimeout -= LuminaireDevice_DeviceResponseTimeout;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.DeviceResponseTimeout += LuminaireDevice_DeviceResponseTimeout;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.LuminaireConfigurationMatching -= LuminaireDevice_LuminaireConfigurationMatching;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.LuminaireConfigurationMatching += LuminaireDevice_LuminaireConfigurationMatching;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.LuminaireConfigurationNotMatching -= LuminaireDevice_LuminaireConfigurationNotMatching;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.LuminaireConfigurationNotMatching += LuminaireDevice_LuminaireConfigurationNotMatching;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MapLuminaireConfiguration -= LuminaireDevice_MapLuminaireConfiguration;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MapLuminaireConfiguration += LuminaireDevice_MapLuminaireConfiguration;

            // Worked case: with Multiplicity NoGearProgramming and single programming enabled, the
            // call becomes (config, true, true). Every other combination, for example
            // NoGearProgramming with single programming off, passes (config, false, false).
            if (luminaireConfigurationDataToBeProgrammed.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.NoGearProgramming &&
                programmingEnableSingleProgramming)
            {
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.StartDeviceIdentification(luminaireConfigurationDataToBeProgrammed, true, programmingEnableSingleProgramming);
            }
            else
            {
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.StartDeviceIdentification(luminaireConfigurationDataToBeProgrammed, false, false);
            }
        }

        public void StartDeviceIdentificationBasedOnShortAddress(bool readMemBank0)
        {
            if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingByUserState ||
                FiniteStateMachine.CurrentState.MyState == ProgrammingStates.StopProgrammingState)
            {
                return;
            }

            // Same handler wiring and branch as StartDeviceIdentification, plus the stored short
            // address.
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.DeviceResponseTimeout -= LuminaireDevice_DeviceResponseTimeout;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.DeviceResponseTimeout += LuminaireDevice_DeviceResponseTimeout;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.LuminaireConfigurationMatching -= LuminaireDevice_LuminaireConfigurationMatching;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.LuminaireConfigurationMatching += LuminaireDevice_LuminaireConfigurationMatching;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.LuminaireConfigurationNotMatching -= LuminaireDevice_LuminaireConfigurationNotMatching;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.LuminaireConfigurationNotMatching += LuminaireDevice_LuminaireConfigurationNotMatching;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MapLuminaireConfiguration -= LuminaireDevice_MapLuminaireConfiguration;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MapLuminaireConfiguration += LuminaireDevice_MapLuminaireConfiguration;

            // shortAddressOfToBeProgrammedECG is set only by the short-address StartProgramming
            // overload. A later call here reuses the last address stored.
            if (luminaireConfigurationDataToBeProgrammed.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.NoGearProgramming &&
                programmingEnableSingleProgramming)
            {
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.StartDeviceIdentificationBasedOnShortAddress(luminaireConfigurationDataToBeProgrammed, true, programmingEnableSingleProgramming, shortAddressOfToBeProgrammedECG);
            }
            else
            {
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.StartDeviceIdentificationBasedOnShortAddress(luminaireConfigurationDataToBeProgrammed, false, false, shortAddressOfToBeProgrammedECG);
            }
        }

        /// <summary>
        /// Lean overload: it sets the mode flags and configuration but leaves single-programming,
        /// verify, unlock code, programming mode and file path as earlier calls left them. It also
        /// does not stamp interface types and does not log.
        /// </summary>
        public void StartProgramming(bool auto, ILuminaire configurationData)
        {
            programmParameter = false;
            programmMonitoringDataParameter = false;
            resetMonitoringDataErrorCounters = false;
            lastAutoProgrammedDeiveInfo = null;
            // configurationData must not be null, since Clone is called on it. From here on, the
            // engine works on the stored result.
            luminaireConfigurationDataToBeProgrammed = configurationData.Clone();
            programmingInitiated = true;
            AutoProgramming = auto;
            ProgrammingOptionType = ApplicationConstants.ProgrammingOption.NormalProgramming;
            // The machine is set to Ready before the start action, so Auto_Start or Manual_Start
            // always runs from Ready, whatever state a previous run ended in.
            FiniteStateMachine.CurrentState = Ready.Instance();                        
            if (auto)
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.Auto_Start);
            }
            else
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.Manual_Start);
            }
        }


        /// <summary>
        /// Full configuration run: every option is stored in fields that are read after the start,
        /// with programmParameter and programmMonitoringDataParameter both false and the option set
        /// to NormalProgramming.
        /// </summary>
        public void StartProgramming(ApplicationConstants.AppModes appmode, bool auto, bool isNewProgramming, bool verifyProgramming, bool useFileCode, string unlockCode, ILuminaire luminaireConfiguration, string filePath, bool enableSingleProgramming, ApplicationConstants.ProgrammingModes programmingmode, bool disableFamilyProgramming)
        {
            programmParameter = false;
            programmMonitoringDataParameter = false;
            resetMonitoringDataErrorCounters = false;
            this.filePath = filePath;
            applicatioMode = appmode;
            lastAutoProgrammedDeiveInfo = null;
            lastDeviceStatus = DeviceStatus.Identifying;
            programmingInitiated = true;
            AutoProgramming = auto;
            programmingEnableSingleProgramming = enableSingleProgramming;
            programmingIsNewProgramming = isNewProgramming;
            programmingVerifyProgramming = verifyProgramming;
            programminguseFileConfigurationCode = useFileCode;
            programmingUnlockCode = unlockCode;
            programmingMode = programmingmode;
            programmingDisableFamilyProgramming = disableFamilyProgramming;
            // luminaireConfiguration must be non-null because Clone is called on it. The null test
            // below only covers a null result, null ECGDescriptions or no active programmer; in
            // those cases interface types are left unchanged.
            luminaireConfigurationDataToBeProgrammed = luminaireConfiguration.Clone();

            ProgrammingOptionType = ApplicationConstants.ProgrammingOption.NormalProgramming;

            if (luminaireConfigurationDataToBeProgrammed != null &&
                luminaireConfigurationDataToBeProgrammed.ECGDescriptions != null &&
                ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                // Each ECG description is given the active programmer's interface type, so every
                // description in this run carries the same type as ActiveProgrammer.
                foreach (ECGDescription ecgDesc in luminaireConfigurationDataToBeProgrammed.ECGDescriptions)
                {
                    ecgDesc.SetIntefaceType(ProgrammingInterfaceManager.ActiveProgrammer.InterfaceType);
                }
            }
            
            FiniteStateMachine.CurrentState = Ready.Instance();
            
            // Auto and manual runs differ only in the log line and the start action.
            if (auto)
            {
                LogBook.Add(LogCategory.Application, LogType.Info, Tuner4TRONIC.Resources.Properties.Resources.IDS_AutoProgrammingStarted);
                FiniteStateMachine.CurrentState.Run(StateMachineAction.Auto_Start);
            }
            else
            {
                LogBook.Add(LogCategory.Application, LogType.Info, Tuner4TRONIC.Resources.Properties.Resources.IDS_ManualProgrammingStart);
                FiniteStateMachine.CurrentState.Run(StateMachineAction.Manual_Start);
            }
        }

        /// <summary>
        /// Single-parameter write: programmParameter is true, and the type and value to write are
        /// stored. programmingMode and programmingDisableFamilyProgramming are not assigned, so
        /// they keep values from an earlier call.
        /// </summary>
        public void StartProgramming(ApplicationConstants.AppModes appmode, bool auto, bool isNewProgramming, bool verifyProgramming, bool useFileCode, string unlockCode, ILuminaire luminaireConfiguration, string filePath, bool enableSingleProgramming, ApplicationConstants.ParameterType parameterType, object writeValue)
        {
            programmParameter = true;
            programmMonitoringDataParameter = false;
            resetMonitoringDataErrorCounters = false;
            programParameterType = parameterType;
            programmParameterValue = writeValue;
            this.filePath = filePath;
            applicatioMode = appmode;
            lastAutoProgrammedDeiveInfo = null;
            lastDeviceStatus = DeviceStatus.Identifying;
            programmingInitiated = true;
            AutoProgramming = auto;
            programmingEnableSingleProgramming = enableSingleProgramming;
            programmingIsNewProgramming = isNewProgramming;
            programmingVerifyProgramming = verifyProgramming;
            programminguseFileConfigurationCode = useFileCode;
            programmingUnlockCode = unlockCode;
            luminaireConfigurationDataToBeProgrammed = luminaireConfiguration.Clone();
            ProgrammingOptionType = ApplicationConstants.ProgrammingOption.NormalProgramming;

            if (luminaireConfigurationDataToBeProgrammed != null &&
                luminaireConfigurationDataToBeProgrammed.ECGDescriptions != null &&
                ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                foreach (ECGDescription ecgDesc in luminaireConfigurationDataToBeProgrammed.ECGDescriptions)
                {
                    ecgDesc.SetIntefaceType(ProgrammingInterfaceManager.ActiveProgrammer.InterfaceType);
                }
            }


            FiniteStateMachine.CurrentState = Ready.Instance();
            if (auto)
            {
                LogBook.Add(LogCategory.Application, LogType.Info, Tuner4TRONIC.Resources.Properties.Resources.IDS_AutoProgrammingStarted);
                FiniteStateMachine.CurrentState.Run(StateMachineAction.Auto_Start);
            }
            else
            {
                LogBook.Add(LogCategory.Application, LogType.Info, Tuner4TRONIC.Resources.Properties.Resources.IDS_ManualProgrammingStart);
                FiniteStateMachine.CurrentState.Run(StateMachineAction.Manual_Start);
            }
        }

        /// <summary>
        /// Short-address run: stores the target short address and sets the option to
        /// ShortAddressProgramming, then puts the machine straight into DeviceIdentification.
        /// Unlike the other overloads, no action is run and nothing is logged here.
        /// </summary>
        public void StartProgramming(ApplicationConstants.AppModes appmode, bool auto, bool isNewProgramming, bool verifyProgramming, bool useFileCode, string unlockCode, ILuminaire luminaireConfiguration, string filePath, bool enableSingleProgramming, ApplicationConstants.ProgrammingModes programmingmode, bool disableFamilyProgramming, byte shortAddress)
        {
            // Like the other overloads, this one clears resetMonitoringDataErrorCounters.
            programmParameter = false;
            programmMonitoringDataParameter = false;
            resetMonitoringDataErrorCounters = false;
            this.filePath = filePath;
            applicatioMode = appmode;
            lastAutoProgrammedDeiveInfo = null;
            lastDeviceStatus = DeviceStatus.Identifying;
            programmingInitiated = true;
            AutoProgramming = auto;
            shortAddressOfToBeProgrammedECG = shortAddress;
            programmingOptionType = ApplicationConstants.ProgrammingOption.ShortAddressProgramming;
            programmingEnableSingleProgramming = enableSingleProgramming;
            programmingIsNewProgramming = isNewProgramming;
            programmingVerifyProgramming = verifyProgramming;
            programminguseFileConfigurationCode = useFileCode;
            programmingUnlockCode = unlockCode;
            programmingMode = programmingmode;
            programmingDisableFamilyProgramming = disableFamilyProgramming;
            luminaireConfigurationDataToBeProgrammed = luminaireConfiguration.Clone();

            if (luminaireConfigurationDataToBeProgrammed != null &&
                luminaireConfigurationDataToBeProgrammed.ECGDescriptions != null &&
                ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                foreach (ECGDescription ecgDesc in luminaireConfigurationDataToBeProgrammed.ECGDescriptions)
                {
                    ecgDesc.SetIntefaceType(ProgrammingInterfaceManager.ActiveProgrammer.InterfaceType);
                }
            }

            ProgrammingOptionType = ApplicationConstants.ProgrammingOption.ShortAddressProgramming;
            FiniteStateMachine.CurrentState = DeviceIdentification.Instance();
        }

        /// <summary>
        /// Prepares a counter-reset run: resetMonitoringDataErrorCounters is the only mode flag
        /// left true and AutoProgramming is forced off, so Manual_Start is run from Ready.
        /// ProgrammingOptionType is not assigned and keeps its last value.
        /// </summary>
        public void ResetMonitoringDataErrorCounters(ILuminaire luminaireConfiguration)
        {
            resetMonitoringDataErrorCounters = true;
            programmParameter = false;
            programmMonitoringDataParameter = false;
            programmingInitiated = true;
            AutoProgramming = false;
            luminaireConfigurationDataToBeProgrammed = luminaireConfiguration.Clone();

            if (luminaireConfigurationDataToBeProgrammed != null &&
                luminaireConfigurationDataToBeProgrammed.ECGDescriptions != null &&
                ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                foreach (ECGDescription ecgDesc in luminaireConfigurationDataToBeProgrammed.ECGDescriptions)
                {
                    ecgDesc.SetIntefaceType(ProgrammingInterfaceManager.ActiveProgrammer.InterfaceType);
                }
            }

            FiniteStateMachine.CurrentState = Ready.Instance();
            FiniteStateMachine.CurrentState.Run(StateMachineAction.Manual_Start);
        }

        public void ResetMonitoringDataErrorCounters()
        {
            // Does nothing when no interface or LuminaireDevice is set. Otherwise the device
            // resets the counters for the stored configuration, with one ResetMDDataStatus handler
            // attached.
            if (CurrentProgrammingInterface != null && CurrentProgrammingInterface.LuminaireDevice != null)
            {
                CurrentProgrammingInterface.LuminaireDevice.ResetMDDataStatus -= LuminaireDevice_ResetMDDataStatus;
                CurrentProgrammingInterface.LuminaireDevice.ResetMDDataStatus += LuminaireDevice_ResetMDDataStatus;
                CurrentProgrammingInterface.LuminaireDevice.ResetMonitoringDataErrorCounters(luminaireConfigurationDataToBeProgrammed);
            }
        }

        void LuminaireDevice_ResetMDDataStatus(bool resetMonitoringDataErrorCounterStatus)
        {
            // Maps the device's boolean outcome to one of two state actions: true runs
            // ResetMonitoringDataErrorCounterIsSuccees, false runs
            // FailedToResetMonitoringDataErrorCounter.
            if (resetMonitoringDataErrorCounterStatus)
                FiniteStateMachine.CurrentState.Run(StateMachineAction.ResetMonitoringDataErrorCounterIsSuccees);
            else
                FiniteStateMachine.CurrentState.Run(StateMachineAction.FailedToResetMonitoringDataErrorCounter);
        }

        /// <summary>
        /// Monitoring-data write: the property and its byte value are stored. The application mode
        /// is fixed to MonitoringData, and the unlock-code source, unlock code and programming mode
        /// come from ProgramSettings rather than from parameters.
        /// </summary>
        public void StartProgrammingMonitoringDataParameter(bool auto, bool isNewProgramming, bool verifyProgramming, ILuminaire luminaireConfiguration, bool enableSingleProgramming, MDProperty parameterTobeProgrammed, byte[] writeValueInBytes)
        {
            programmParameter = false;
            programmMonitoringDataParameter = true;
            resetMonitoringDataErrorCounters = false;
            this.parameterTobeProgrammed = parameterTobeProgrammed;
            programmParameterValueInBytes = writeValueInBytes;
            applicatioMode = ApplicationConstants.AppModes.MonitoringData;
            lastAutoProgrammedDeiveInfo = null;
            lastDeviceStatus = DeviceStatus.Identifying;
            programmingInitiated = true;
            AutoProgramming = auto;
            programmingEnableSingleProgramming = enableSingleProgramming;
            programmingIsNewProgramming = isNewProgramming;
            programmingVerifyProgramming = verifyProgramming;
            programminguseFileConfigurationCode = ApplicationVariables.ProgramSettings.UseCodeFromFileToUnclokMonitoringData;
            programmingUnlockCode = ApplicationVariables.ProgramSettings.UnlockCodeForMonitoringData;
            programmingMode = ApplicationVariables.ProgramSettings.MonitoringDataProgrammingMode;
            luminaireConfigurationDataToBeProgrammed = luminaireConfiguration.Clone();

            if (luminaireConfigurationDataToBeProgrammed != null &&
                luminaireConfigurationDataToBeProgrammed.ECGDescriptions != null &&
                ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                foreach (ECGDescription ecgDesc in luminaireConfigurationDataToBeProgrammed.ECGDescriptions)
                {
                    ecgDesc.SetIntefaceType(ProgrammingInterfaceManager.ActiveProgrammer.InterfaceType);
                }
            }    


            // Manual_Start is run and logged whatever auto is; auto only reaches AutoProgramming.
            FiniteStateMachine.CurrentState = Ready.Instance();
            LogBook.Add(LogCategory.Application, LogType.Info, Tuner4TRONIC.Resources.Properties.Resources.IDS_ManualProgrammingStart);
            FiniteStateMachine.CurrentState.Run(StateMachineAction.Manual_Start);
        }

        public void StopPollingForECGConnectionStatus()
        {
            // Only writes a log entry; no timer or poll is stopped here.
            LogBook.Add(LogCategory.Application, LogType.Error, "Programming Engine; StopPollingForECGConnectionStatus");
        }

        public void Abort()
        {
            // The stopped message is logged only when the current state is Programming.
            // StopProgramming is then called with StopProgrammingByUser whatever the state.
            if (FiniteStateMachine.CurrentState is Programming)
            {
                LogBook.Add(LogCategory.ProgrammingEngine, LogType.Info, Tuner4TRONIC.Resources.Properties.Resources.IDS_ProgrammingStopped);
            }
            StopProgramming(StateMachineAction.StopProgrammingByUser);
        }

        public void StopProgramming(StateMachineAction action = StateMachineAction.StopProgramming)
        {
            // A second call, or one before any start, returns here, so power-off and the stop
            // action happen once per run.
            if (!programmingInitiated)
            {
                return;
            }

            PowerOffProgrammingInterface(false);

            // The flags are cleared before the action runs, so any StopProgramming reached again
            // while the state handles that action returns at the guard above.
            programmingInitiated = false;
            AutoProgramming = false;
            AbortProgramming();

            FiniteStateMachine.CurrentState.Run(action);

            // lastAutoProgrammedDeiveInfo is cleared last, after the state has handled the stop
            // action.
            lastAutoProgrammedDeiveInfo = null;
        }


        #region Reporting

        /// <summary>
        /// Builds report data from the given description. Each ECG with IsProgramming set
        /// contributes one summary list, filtered to features to be programmed when
        /// FirstProgrammingSelected is set, and each list then becomes one dictionary in
        /// listofecgcollectiontobedisplayed.
        /// </summary>
        public void GetReportData(ILuminaire luminaireDescription)
        {
            InitializeReportandLabelProperties();
            luminaireConfigurationforReportandLable = luminaireDescription;
            // A null description leaves the report data as InitializeReportandLabelProperties set
            // it.
            if (luminaireConfigurationforReportandLable!=null)
            {
                // Example: with three ECGs where only the first and third have IsProgramming set,
                // two lists are added. Positions in the result then no longer line up with ECG
                // indexes.
                for (int i = 0; i < luminaireConfigurationforReportandLable.ECGDescriptions.Count; i++)
                {
                    if (ApplicationVariables.ProgramSettings.FirstProgrammingSelected)
                    {
                        if (luminaireConfigurationforReportandLable.ECGDescriptions[i].IsProgramming)
                        {
                            var ListofReportSummary = luminaireConfigurationforReportandLable.ECGDescriptions[i].Features.ToSummary().Where(x => x.FeaturetobeProgrammed).ToList();
                            ListofReportSummaryCollection.Add(ListofReportSummary);

                        }
                        
                    }
                    else
                    {
                        if (luminaireConfigurationforReportandLable.ECGDescriptions[i].IsProgramming)
                        {
                            var ListofReportSummary = luminaireConfigurationforReportandLable.ECGDescriptions[i].Features.ToSummary().ToList();
                            ListofReportSummaryCollection.Add(ListofReportSummary);

                        }
                    }
                }

                // Lists become dictionaries in the order they were added, one dictionary per
                // programming ECG.
                foreach (var eachReportCollection in ListofReportSummaryCollection)
                {
                    Dictionary<object, Dictionary<object, object>> ReportDataResult = GetDataFromDataModel(eachReportCollection);
                    listofecgcollectiontobedisplayed.Add(ReportDataResult);

                }
            }
        }

        /// <summary>
        /// Uses the description and data stored by GetReportData, so that call must come first for
        /// the report to carry ECG data.
        /// </summary>
        public StringBuilder CreateTextReport(string filepath)
        {
            try
            {
                return ReportService.Instance.CreateTextReport(luminaireConfigurationforReportandLable, filepath, listofecgcollectiontobedisplayed);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Creation of html report
        /// </summary>
        /// <param name="currentFilePath"></param>
        public StringBuilder CreateHtmlReport(string currentFilePath, bool forView, string automaticReportfileName, LuminaireDescription luminaireConfiguration, string reportTitle, string applicationversion, ApplicationConstants.AppModes applicationmode)
        {

            try
            {

                // && binds tighter than ||. Data is rebuilt when a description is given and no
                // list exists, or when a list exists but is empty. A non-empty list from an
                // earlier GetReportData is reused as it is, even for a different description.
                if (luminaireConfiguration != null && listofecgcollectiontobedisplayed == null || listofecgcollectiontobedisplayed != null && listofecgcollectiontobedisplayed.Count == 0)
                {
                    GetReportData(luminaireConfiguration);
                }
                return ReportService.Instance.CreateHtmlReport(luminaireConfiguration, currentFilePath, forView, automaticReportfileName, listofecgcollectiontobedisplayed, reportTitle, applicationversion, applicationmode);
            }
            catch (Exception ex)
            {
                // Only the message is logged. throw; rethrows the original exception with its
                // stack trace intact.
                LogBook.Add(LogCategory.ProgrammingEngine, LogType.Error, ex.Message);
                throw;
            }

        }

        #endregion
        #endregion
    }
}
