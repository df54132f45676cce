using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.BL.MicroServices;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.ProductionSettings.Properties;
using System.Windows;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// To handle ecg ,bluid unit programming functionality in targeted and auto mode.
    /// </summary>
    public partial class ProgrammingEngine
    {
        #region Public API

        /// <summary>
        /// Create  csv  collection for programming interface using the selected luminaire configuration..
        /// </summary>        
        public bool CreateCsvFiles(string filepathTosavecsvFile, string spoolingFolderPath, string labeldefinitionFile, string luminaireProductionFilePath)
        {
            try
            {
                // Report data is built only when a configuration exists and no ECG list has been
                // prepared yet, so existing data is reused.
                if ((luminaireConfigurationforReportandLable != null) && (listofecgcollectiontobedisplayed == null || listofecgcollectiontobedisplayed.Count == 0))
                {
                    this.GetReportData(luminaireConfigurationforReportandLable);
                }

                // Printing needs an active programmer with a control gear container; without one
                // no file is written and false is returned.
                if ((ProgrammingInterfaceManager.ActiveProgrammer != null) && ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice != null && ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ControlGearContainer != null)
                {
                    return PrintingService.Instance.PrintsthedataTocsvFile(luminaireConfigurationforReportandLable, filepathTosavecsvFile, listofecgcollectiontobedisplayed, spoolingFolderPath, labeldefinitionFile, ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ControlGearContainer.ToList(),luminaireProductionFilePath);
                }

                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true if target mode programming has started.
        /// </summary>
        public bool IsWritingReadingCompleted(ProgrammingStates state)
        {
            // Programming, verification, mode setting and power off count as still running; every
            // other state counts as completed.
            if (state == ProgrammingStates.Programming ||
                state == ProgrammingStates.VerifyingProgramming ||
                state == ProgrammingStates.ModeSettingStarted || state == ProgrammingStates.PoweroffProgrammingInterface)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// This API is used to store enable label printing status through DLL.
        /// </summary>
        public void EnableLabelPrintingStatusFromDLL(bool toenableLabelPrint)
        {
            this.enableLabelPrintingstatusFromDLL = toenableLabelPrint;
        }

        /// <summary>
        /// This API is used to set the spooling folder path from DLL.
        /// </summary>
        /// <param name="spoolingfolderpath"></param>
        public void SetSpoolingFolderPathFromDLL(string spoolingfolderpath)
        {
            this.spoolingFolderPathFromDLL = spoolingfolderpath;
        }

        /// <summary>
        /// This API is used to set the label definition file path from DLL.
        /// </summary>
        public void SetLabelDefinitionFileFromDLL(string labeldefinitionFile)
        {
            this.labelDefinitionFileFromDLL = labeldefinitionFile;
        }

        /// <summary>
        /// This api is used to Initialize parameters if its from DLL mode.
        /// </summary>
        public void InitializeLabelPrintingParametersFromDLL(string loadedluminaireProductionFilePathFromDLL)
        {
            // Resets DLL label printing to disabled with empty paths, so settings from an earlier
            // production file do not carry over.
            this.loadedluminaireProductionFilePathFromDLL = loadedluminaireProductionFilePathFromDLL;
            this.enableLabelPrintingstatusFromDLL = false;
            this.spoolingFolderPathFromDLL = String.Empty;
            this.labelDefinitionFileFromDLL = String.Empty;
        }

        /// <summary>
        /// This API is used to Print Label.
        /// </summary>
        public bool PrintLabelinSpecifiedPath(string luminaireProductionFilePath)
        {
            try
            {
                // Save the Print information related to ECGs to be programmed.
                string filepathTosavecsvFile = string.Empty;
                string spoolingFolderPath = string.Empty;
                string labeldefinitionFile = string.Empty;

                // Admin mode takes paths from the application settings, API mode from the values
                // set through the DLL; both write Output.csv into the spool folder, and an empty
                // or whitespace spool folder returns false without printing. Any other mode passes
                // empty paths on.
                if (this.applicatioMode == ApplicationConstants.AppModes.Admin)
                {
                    if (!string.IsNullOrWhiteSpace(Settings.Default.SpoolFolderPath))
                    {
                        filepathTosavecsvFile = Settings.Default.SpoolFolderPath + @"\Output.csv";
                    }
                    else
                    {
                        return false;
                    }

                    spoolingFolderPath = Settings.Default.SpoolFolderPath;
                    labeldefinitionFile = Settings.Default.LabelDefinitionFilePath;
                }
                else if (this.applicatioMode == ApplicationConstants.AppModes.API)
                {
                    if (!string.IsNullOrWhiteSpace(spoolingFolderPathFromDLL))
                    {
                        filepathTosavecsvFile = spoolingFolderPathFromDLL + @"\Output.csv";
                    }
                    else
                    {
                        return false;
                    }

                    spoolingFolderPath = spoolingFolderPathFromDLL;
                    labeldefinitionFile = labelDefinitionFileFromDLL;
                }

                return this.CreateCsvFiles(filepathTosavecsvFile, spoolingFolderPath, labeldefinitionFile, luminaireProductionFilePath);
            }
            catch (Exception ex)
            {
                // In API mode any printing failure is reported only as false, never thrown.
                if (this.applicatioMode == ApplicationConstants.AppModes.API)
                {
                    return false;
                }

                    // A file held by another process gets its own log message; every other failure
                    // is logged with its message. Both are then rethrown.
                    if (ex.Message.Contains("File used by another process"))
                    {
                        LogBook.Add(LogCategory.Busslogic, LogType.Error, Tuner4TRONIC.Resources.Properties.Resources.IDS_FileUsedByAnotherProcess);
                        throw;
                    }

                LogBook.Add(LogCategory.Busslogic, LogType.Error, Tuner4TRONIC.Resources.Properties.Resources.IDS_LabelPrintingFailed + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// This API helps to find if NFC Luminaire is ON.
        /// </summary>
        /// <returns>True if Luminaire is ON. If the user does not take the Luminaire from the antenna then it will return False. If failed, it will return null.</returns>
        public bool? IsNFCECGOn()
        {
            if ((CurrentProgrammingInterface != null) &&
                CurrentProgrammingInterface.InterfaceType == ApplicationConstants.ProgInterfaceType.NFC &&
                (CurrentProgrammingInterface.LuminaireDevice != null))
            {
                FEIGStatusInfo.FEIGStatus methodStatus = FEIGStatusInfo.FEIGStatus.OK;
                bool retValue = CurrentProgrammingInterface.LuminaireDevice.CheckIfLuminaireIsON(out methodStatus);

                // Any status other than OK means the query failed, which is reported as null
                // rather than false.
                if (methodStatus != FEIGStatusInfo.FEIGStatus.OK)
                {
                    return null;
                }

                // A false result with OK status also falls through to return false.
                if (retValue == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the Compatible ECG DD from the list of supported ECG DDs corresponding to the ECGDetails passed to the method.
        /// </summary>
        /// <param name="listofECGDetails">list of ECGDetails for which compatibility check is to be done</param>
        /// <param name="compatibleECGDetails">ECGDetails of the last ECG for which a new compatible ECG DD was found</param>
        /// <returns>list of ECGDescriptions</returns>
        public List<ECGDescription> GetCompatibleECGDescriptionForProgrammingBasedCompatibleFamilyECGDetails(List<ECGDetails> listofECGDetails, out ECGDetails compatibleECGDetails)
        {
            compatibleECGDetails = null;

            if (listofECGDetails != null)
            {
                List<ECGDescription> listofECGDescriptions = new List<ECGDescription>();
                // Each distinct matching description is kept once; compatibleECGDetails ends as
                // the last entry that added a new description, or null if none matched.
                foreach (ECGDetails curECGDetails in listofECGDetails)
                {
                    string associationStatus;
                    ECGDescription compatibleECGDD = DeviceDescriptionBL.Instance.FindMatchingDD(curECGDetails, out associationStatus, false);
                    if ((compatibleECGDD != null) && !listofECGDescriptions.Any(x => x.Equals(compatibleECGDD)))
                    {
                        compatibleECGDetails = curECGDetails;
                        listofECGDescriptions.Add(compatibleECGDD);
                    }
                }

                return listofECGDescriptions;
            }

            // A null input list gives null, while an empty list gives an empty result.
            return null;
        }

        #endregion

        #region Non-API methods

        /// <summary>
        /// Start mapping the selected luminaire configuration for the connected hardware device
        /// This function internally checks for programming mode.
        /// Once mapping is success it starts the targeted mode programming
        /// </summary>
        internal void StartMappingLuminaireConfiguration()
        {
            try
            {
                FamilyProgrammingMappingBL programmingMapping = new FamilyProgrammingMappingBL();
                MappingConfigurationStatus status = MappingConfigurationStatus.None;

                // map luminaire configuration for programming
                mappedLuminaireConfigurationToBeProgrammed = programmingMapping.MapLuminaireConfigurationProgrammingParameters(applicatioMode, luminaireConfigurationDataToBeProgrammed, out status);

                // Only a non-null mapping with Success status goes on to programming; otherwise
                // the failure status and autocorrected properties are kept and programming is
                // stopped as an unsupported configuration.
                if ((mappedLuminaireConfigurationToBeProgrammed != null)
                    && (status == MappingConfigurationStatus.Success))
                {
                    // Updating the ECG serial number information if the device is NFC online capable
                        this.UpdateConnectedECGSerialNumber();

                        // Trigger event on success of mapping
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.MappingLuminaireConfigurationSuccess);
                }
                else
                {
                    mapConfigurationFailedStatus = new MapConfigurationStatus { MapLuminaireConfigurationStatus = status, MapConfigurationFailedDetails = programmingMapping.AutocorrectedProperties };

                    // If mapping failed stop programing by performing this action 
                    this.DeviceManagerDeviceValidationCompleted(DeviceStatus.ConfigurationFileNotSupported, 0, 0, 0);
                }

            }
            catch (Exception)
            {
                // If mapping failed stop programing by performing this action 
                this.DeviceManagerDeviceValidationCompleted(DeviceStatus.ConfigurationFileNotSupported, 0, 0, 0);
            }
        }

        /// <summary>
        /// If Programmer supports End User Selectable supply voltage, Power on programmer interface.
        /// </summary>
        internal void PowerOnProgrammingInterface()
        {
            // Only a connected DaliUnit that is currently off gets a power-on command.
            if (currentProgrammingInterface != null
                && currentProgrammingInterface.IsConnected
                && currentProgrammingInterface.IsPowerOn == false
                && currentProgrammingInterface is DaliUnit)
            {
                currentProgrammingInterface.SendPowerOnCommand();
            }
            else
            {
                // When no power-on command is needed or possible, the state machine is moved on as
                // if power were already on, so it never waits for a power event that will not
                // come.
                FiniteStateMachine.CurrentState.Run(StateMachineAction.IsPowerOn);
            }
        }

        /// <summary>
        /// If NFC programmer is connected then send power status query to learn about luminaire power status.
        /// </summary>
        internal void QueryProgrammingInterfacePowerStatus()
        {
            if ((currentProgrammingInterface != null) && (currentProgrammingInterface.LuminaireDevice != null))
            {
                currentProgrammingInterface.SendPowerStatusQuery();
            }
        }

        /// <summary>
        /// If Programmer supports End User Selectable supply voltage, Power off programmer interface.
        /// </summary>
        /// <param name="includeDelayWhenProgramming">Include 2 second wait time when we are programming to sync the beginning or end of the repeational cycle</param>
        internal void PowerOffProgrammingInterface(bool includeDelayWhenProgramming = false)
        {
            if (currentProgrammingInterface != null
                && currentProgrammingInterface.IsConnected
                && currentProgrammingInterface.IsPowerOn == true
                && currentProgrammingInterface is DaliUnit)
            {
                currentProgrammingInterface.SendPowerOffCommand();

                //Incase of an issue with emergency device not shutting down immediately on power button turn off
                //suggested change to move the delay to programming
                if (IsAutoProgramming() && includeDelayWhenProgramming)
                {
                    // In auto programming with the delay requested, wait 2 seconds after power off
                    // so the next cycle starts only once the gear has really shut down; otherwise
                    // a 200 ms settle time is used.
                    Thread.Sleep(2000);
                }
                else
                {
                    Thread.Sleep(200);
                }
            }

            // The IsPowerOff action is raised even when no power-off command was sent, so the
            // state machine always advances.
            FiniteStateMachine.CurrentState.Run(StateMachineAction.IsPowerOff);
        }
        #endregion

        #region NFC Online programming

        /// <summary>
        /// Update the serial number information.
        /// </summary>
        private void UpdateConnectedECGSerialNumber()
        {
            // Assigning the interface type only if the control gear containers are mapped.
            if (mappedLuminaireConfigurationToBeProgrammed != null &&
                mappedLuminaireConfigurationToBeProgrammed.ECGDescriptions != null && ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                foreach (ECGDescription ecgDescription in mappedLuminaireConfigurationToBeProgrammed.ECGDescriptions)
                {
                    ecgDescription.SetIntefaceType(ProgrammingInterfaceManager.ActiveProgrammer.InterfaceType);
                }
            }

            // This loop uses the luminaire device without a null check, unlike the block above it.
            foreach (IECGDevice ecgDevice in CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer)
            {
                ECGDeviceNFC ecgDeviceNFC = ecgDevice as ECGDeviceNFC;

                // Updating serial number info for NFC ECG's only.
                if (ecgDeviceNFC != null)
                {
                    // Only a description that is being programmed and matches the device's ECG
                    // info is used to derive the serial number.
                    ECGDescription matchingECGDDForNFCDevice =
                           mappedLuminaireConfigurationToBeProgrammed.ECGDescriptions.FirstOrDefault(
                               x => (ecgDevice.ECGInfo.Equals(x, true) == true) && x.IsProgramming == true);

                    ulong serialNumberToUpdate;

                    if ((matchingECGDDForNFCDevice != null) &&
                        (ecgDevice.ECGInfo != null) &&
                        (ecgDevice.GetECGSerialNumberInformationBasedOnMappedECGDescription(matchingECGDDForNFCDevice, out serialNumberToUpdate) == true))
                    {
                        ecgDevice.ECGInfo.SerialNumber = serialNumberToUpdate;
                    }
                }
            }
        }

        /// <summary>
        /// Gets if the connected NFC luminaire supports NFC online programming.
        /// </summary>
        /// <returns>True if NFC online programming is supported.</returns>
        private bool IsNFCOnlineProgrammingSupportedByLuminaire()
        {
            if ((CurrentProgrammingInterface != null) &&
                   CurrentProgrammingInterface.InterfaceType == ApplicationConstants.ProgInterfaceType.NFC &&
                   CurrentProgrammingInterface.LuminaireDevice != null && CurrentProgrammingInterface.LuminaireDevice.CheckIfLuminaireSupportsNFCOnlineProgramming())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the data format version of the connected NFC device. Returns null if
        /// the programming interface is not NFC.
        /// </summary>
        /// <returns>Data format version</returns>
        private NFCDataFormatVersion? NFCDataFormatversion()
        {
            if ((CurrentProgrammingInterface != null) &&
                 CurrentProgrammingInterface.InterfaceType == ApplicationConstants.ProgInterfaceType.NFC)
            {
                // Assumes the current ECG device is an ECGDeviceNFC whenever the interface is NFC.
                return (CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice as ECGDeviceNFC).NfcDataFormatVersion;
            }

            return null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// This method is used to print label if the application is in API mode.
        /// </summary>
        private void PrintLabel()
        {
            // Labels are printed here only in API mode, and only when enabled from the DLL; Admin
            // mode and other modes print nothing from this method.
            if (this.applicatioMode != ApplicationConstants.AppModes.Admin)
            {
                if (this.applicatioMode == ApplicationConstants.AppModes.API)
                {
                    // The start event is raised even when printing itself is disabled.
                    if (LabelPrintingStarted != null)
                    {
                        LabelPrintingStarted(this, null);
                    }

                    if (this.enableLabelPrintingstatusFromDLL == true)
                    {
                        this.PrintLabelinSpecifiedPath(loadedluminaireProductionFilePathFromDLL);
                    }
                }
            }
        }

        /// <summary>
        /// Terminate programming thread.
        /// </summary>
        private void CleanupProgrammingThread()
        {
            try
            {
                if (programmingThread != null)
                {
                    // Thread.Interrupt raises ThreadInterruptedException in the target thread; the
                    // reference is then cleared so the thread is not interrupted twice.
                    programmingThread.Interrupt();
                    programmingThread = null;
                }
            }
            catch (ThreadAbortException ex)
            {
                LogBook.Add(LogType.Warning, ex);
            }
        }

        /// <summary>
        /// Aborts the programming if switched mode or by programming interface removal or by Powerloss etc.
        /// </summary>
        private void AbortProgramming()
        {
            try
            {
                // Clear any time recordings.
                TimeRecordingService.Instance.ClearAll(true);

                // Every device still marked Programming is set to Fail and reported, so no result
                // is left in an in-progress state after an abort.
                if (DevicesProgrammed != null)
                {
                    foreach (ECGDetails details in DevicesProgrammed)
                    {
                        if (details.Status == ECGDetails.ProgrammingStatus.Programming)
                        {
                            details.Status = ECGDetails.ProgrammingStatus.Fail;
                            this.SendProgrammingResults(details);
                        }
                    }
                }

                if (currentProgrammingDeviceInfo != null)
                {
                    if (this.currentProgrammingDeviceInfo.Status == ECGDetails.ProgrammingStatus.Programming)
                    {
                        currentProgrammingDeviceInfo.Status = ECGDetails.ProgrammingStatus.Fail;
                        this.SendProgrammingResults(currentProgrammingDeviceInfo);
                    }
                }

                if (currentProgrammingInterface != null)
                {
                    // Stop is requested on the luminaire device before the thread is interrupted,
                    // so the device side is told that the tool ended programming.
                    currentProgrammingInterface.LuminaireDevice.StopProgramming(InitiatedBy.Tool);
                }

                if (programmingThread != null)
                {
                    // Unlike CleanupProgrammingThread, the field is not cleared here.
                    programmingThread.Interrupt();
                }

                // Listeners are notified with null sender and arguments once the abort steps have
                // run.
                if (ProgrammingStatusChanged !=null)
                {
                    ProgrammingStatusChanged(null, null);
                }
            }
            catch (ThreadAbortException ex)
            {
                LogBook.Add(LogType.Warning, ex);
            }
        }

        /// <summary>
        /// Programmer State Changed event.
        /// </summary>
        private void CurrentDaliUnit_StateChanged(ProgrammerStates daliState)
        {
            if (daliState == ProgrammerStates.Online)//Pass.Online
            {
                // Coming online clears any earlier short-circuit flag before the online handling
                // runs.
                this.IsDaliShortCircuitDetected = false;
                ProgrammerIsOnline();
            }
            else if (daliState == ProgrammerStates.ShortCircuit)    //ProgrammerShortCircuit
            {
                DaliShortCircuitDetected();
            }
            else if (daliState == ProgrammerStates.Removed)
            {
                ProgrammingInterfaceRemoved();
            }
        }

        /// <summary>
        /// Handles the programming interface coming online.
        /// </summary>
        private void ProgrammerIsOnline()
        {
            // Adopts the active programmer when none is held yet; if both are null the next line
            // throws.
            if (currentProgrammingInterface == null && ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                currentProgrammingInterface = ProgrammingInterfaceManager.ActiveProgrammer;
            }

            // Firmware support is checked first, then a DALI communication error is treated as a
            // short circuit; only when both pass is the programmer reported as found.
            if (CurrentProgrammingInterface.FWVersionSupported == false)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, Tuner4TRONIC.Resources.Properties.Resources.IDS_PgmInterfaceVersion + string.Format(CultureInfo.CurrentCulture, "{0:0.00##}", currentProgrammingInterface.FWVersion) + " is not supported.");
                FiniteStateMachine.CurrentState.Run(StateMachineAction.HWProgrammerVersionNotSupported);
            }
            else if (CurrentProgrammingInterface.ErrorCode == ApplicationConstants.PIErrorCode.DALICommunicationerror)
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.DaliShortCircuit);
            }
            else
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.HWProgrammerFound);
            }
        }

        /// <summary>
        /// Continues from the previous state once the programming interface is available.
        /// </summary>
        private void ContinueFromPreviousState()
        {
            if (currentProgrammingInterface == null && ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                currentProgrammingInterface = ProgrammingInterfaceManager.ActiveProgrammer;
            }

            // An unsupported firmware version is reported and stops here, before any resume.
            if (CurrentProgrammingInterface.FWVersionSupported == false)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, Tuner4TRONIC.Resources.Properties.Resources.IDS_PgmInterfaceVersion + string.Format(CultureInfo.CurrentCulture, "{0:0.00##}", currentProgrammingInterface.FWVersion) + " is not supported.");
                FiniteStateMachine.CurrentState.Run(StateMachineAction.HWProgrammerVersionNotSupported);
            }
            else
            {
                if (Instance.IsAutoProgramming())
                {
                    // Assigning the current state to itself re-enters it, so auto programming
                    // resumes from where it was.
                    FiniteStateMachine.CurrentState = FiniteStateMachine.CurrentState;
                }
            }
        }

        /// <summary>
        /// Calculate pass count.
        /// </summary>
        /// <returns>Pass count.</returns>
        private int CalculatePassCount()
        {
            // Devices are grouped by GroupID so that passes are counted per group, not per single
            // device.
            var ECGGrouping = devicesProgrammed.GroupBy(x => x.GroupID);

            int passCount = 0;

            foreach (var group in ECGGrouping)
            {
                // Groups still holding a failed or in-progress device add nothing, so a partly
                // programmed luminaire is never counted.
                if (!group.Any(x => x.Status == ECGDetails.ProgrammingStatus.Fail || x.Status == ECGDetails.ProgrammingStatus.Programming))
                {
                    int deviceCount = group.Count();
                    // A group counts only when its device count is an exact multiple of
                    // TotalProgrammableECGs; each multiple is one finished luminaire. Example: 6
                    // passed devices with 3 programmable ECGs per luminaire gives 2; 5 devices
                    // gives 0 for that group. A TotalProgrammableECGs of zero would throw
                    // DivideByZeroException here.
                    if ((deviceCount % this.luminaireConfigurationDataToBeProgrammed.ECGDescriptions.TotalProgrammableECGs) == 0)
                    {
                        int internalPasscount = deviceCount / this.luminaireConfigurationDataToBeProgrammed.ECGDescriptions.TotalProgrammableECGs;
                        if (internalPasscount > 0)
                        {
                            passCount += internalPasscount;
                        }
                    }
                }
            }

            return passCount;
        }

        #endregion
    }
}
