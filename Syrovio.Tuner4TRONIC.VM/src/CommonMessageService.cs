/*
 * Turns a programming state, and optionally the state seen just before it, into the status text
 * for the user. While doing so it stores two process-wide static values: the message box style
 * (Info or Error) and whether the programming setup dialog should be shown.
 * GetCommonProgrammingStatusMessage writes both values, and callers read them back through the two
 * properties. Read them straight after the call, because the next call overwrites them. Some
 * states set only one of the two values or neither, and those states leave the older value in
 * place. A few states look at the previous state, so the same state can give different text or no
 * text at all.
 */
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.VM
{
    using Resources = Syrovio.Tuner4TRONIC.Resources.Properties.Resources;

    /// <summary>
    /// Class for CommonMessage Service
    /// </summary>
    public static class CommonMessageService
    {
        /// <summary>
        /// The programming status message box type
        /// </summary>
        private static DialogViewModel.MessageBoxType programmingStatusMessageBoxType;

        /// <summary>
        /// Gets or sets the type of the programming status message box.
        /// </summary>
        /// <value>
        /// The type of the programming status message box.
        /// </value>
        public static DialogViewModel.MessageBoxType ProgrammingStatusMessageBoxType
        {
            // Returns whatever the most recent GetCommonProgrammingStatusMessage call left here.
            // WaitingForLuminaireToBeRemoved, MaxBatchSizeReached and unlisted states do not
            // assign it, so after those calls it still holds the style chosen for an earlier
            // state.
            get
            {
                return CommonMessageService.programmingStatusMessageBoxType;
            }

            // Lets a caller preset the style. Any following call for a state whose case assigns
            // the box type replaces this value.
            set
            {
                CommonMessageService.programmingStatusMessageBoxType = value;
            }
        }

        /// <summary>
        /// The is programming set up dialogue to be displayed.
        /// </summary>
        private static bool isProgrammingSetUpDialogueToBeDisplayed;

        /// <summary>
        /// Gets or sets a value indicating whether [is programming set up dialogue to be displayed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is programming set up dialogue to be displayed]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsProgrammingSetUpDialogueToBeDisplayed
        {
            // The value is static, so every caller shares it. ECGProgrammingFinishedSuccess,
            // ResetMonitoringDataErrorCounterIsSuccess and unlisted states leave it unchanged. For
            // example, a true set by DeviceProtected is still true after a following
            // ECGProgrammingFinishedSuccess call.
            get { return CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed; }
            // Writes the same backing field that the switch cases assign directly. The cases that
            // use this property instead of the field therefore store into the same place.
            set { CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = value; }
        }

        /// <summary>
        /// Gets the common programming status message.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="lastProgrammingState">State of the last programming.</param>
        /// <returns>programming message</returns>
        public static string GetCommonProgrammingStatusMessage(ProgrammingStates state, ProgrammingStates lastProgrammingState = ProgrammingStates.None)
        {
            // Starts empty, so the message stays empty for any state whose branch assigns nothing.
            // That covers a repeated StopProgrammingByUserState or a validation failure with no
            // detected mismatch. A caller can test for an empty string to avoid showing a blank
            // dialog.
            string message = string.Empty;
            // The switch is on the current state only. lastProgrammingState refines
            // DeviceIdentification, WaitingForLuminaireToBeConnected, LuminaireFound,
            // NFCECGPowerIsON, PasswordTimeLock and StopProgrammingByUserState. When the argument
            // is omitted it is None, so "no previous state" is compared like any other state and
            // counts as different from the current one.
            switch (state)
            {
                case ProgrammingStates.WaitingForLuminaireToBeRemoved:
                    // Two resource texts are joined with Environment.NewLine so the dialog shows
                    // the programmed notice and the removal request on separate lines. Only the
                    // setup flag is cleared; the box type is not assigned and keeps its earlier
                    // value.
                    message = Resources.IDS_LuminaireProgrammed + Environment.NewLine + Resources.IDS_RemoveLuminaire;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ECGProgrammingFinishedSuccess:
                    // Uses the same text as ProgrammingFinishedSuccess. This case sets only the
                    // Info style and leaves the setup dialog flag as it was.
                    message = Resources.IDS_MonitoringDataProgammed;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    break;
                case ProgrammingStates.SearchForHWProgrammer:
                    // Reported as Info, because the search for the hardware programmer is a
                    // progress step and not a failure.
                    message = Resources.IDS_SearchingHWProgrammer;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    break;
                case ProgrammingStates.LuminaireNotMatching:
                    // The device type name comes from the metadata of the current ECG description
                    // held by the ProgrammingEngine singleton. It is inserted into the resource
                    // format string as its single argument.
                    message = string.Format(Resources.IDS_LuminaireDDNotMatching, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.DeviceTypeName);
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.HWProgrammerVersionNotSupported:
                    // The two resource texts are concatenated directly with no separator. Any
                    // spacing between them has to come from the resource strings themselves.
                    message = Resources.IDS_DaliMagicVersion + Resources.IDS_NotSupported;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.SearchGears:
                    // The luminaire-detected text is shown for the SearchGears state, as Info.
                    message = Resources.IDS_LuminaireDetected;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.DeviceIdentification:
                    // No message is produced for a device check that directly follows
                    // NFCECGPowerIsON, but the Info box type and the setup-dialog flag are still
                    // set.
                    if (lastProgrammingState != ProgrammingStates.NFCECGPowerIsON)
                    {
                        // Example: DeviceIdentification with a last state of SearchGears gives the
                        // identification text, while a last state of NFCECGPowerIsON leaves the
                        // message empty.
                        message = Resources.IDS_DeviceIdentification;
                    }

                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.InquireSerialNumber:
                    // The InquireSerialNumber state is reported to the user as a search for
                    // connected ECGs.
                    message = Resources.IDS_SearchingECGsConnected;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.VerifyingProgramming:
                    message = Resources.IDS_VerifyProgrammingParameters;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    break;
                case ProgrammingStates.WaitingForLuminaireToBeConnected:
                    // A search that follows a programmed luminaire asks for the next one. A
                    // repeated WaitingForLuminaireToBeConnected call with the same last state yields an empty
                    // message, so the text appears only once per search.
                    if (lastProgrammingState == ProgrammingStates.WaitingForLuminaireToBeRemoved)
                    {
                        // string.Empty is passed as the format argument, so any placeholder in the
                        // resource text renders as nothing. Traced: last state
                        // WaitingForLuminaireToBeRemoved gives the connect-next text. Last state
                        // None or SearchGears gives the searching text. Last state
                        // WaitingForLuminaireToBeConnected falls through both tests and returns an
                        // empty string.
                        message = string.Format(Resources.IDS_ConnectNextLuminaire, string.Empty);
                    }
                    else if (lastProgrammingState != state)
                    {
                        // Reached for any previous state except WaitingForLuminaireToBeRemoved and
                        // this same state, including the default None.
                        message = string.Format(Resources.IDS_SearchingLuminaire, string.Empty);
                    }

                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ECGNotMatching:
                    message = Resources.IDS_ECGsNotMatching;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.TooManyECGsConnected:
                    // A too-many-devices condition is shown with the Info style here, not Error.
                    message = Resources.IDS_TooManyDevicesConnected;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.LuminaireFound:
                    // The same LuminaireFound state gives the too-many-devices text when it
                    // follows Addressing, and the single-ECG text otherwise.
                    if (lastProgrammingState == ProgrammingStates.Addressing)
                    {
                        // Traced: the sequence Addressing then LuminaireFound gives the
                        // too-many-devices text. Any other previous state, including None, gives
                        // the single-ECG configuration text.
                        message = Resources.IDS_TooManyDevicesConnected;
                    }
                    else
                    {
                        message = Resources.IDS_SingleECGConfiguration;
                    }

                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ProgrammingValidationFailed:
                    // The checks run top to bottom and the first match wins. A missing ECG or
                    // description gives the generic text. Next comes the model ID check for DALI
                    // signal hardware interfaces, otherwise the GTIN check. After that the
                    // hardware major version is compared, then the firmware major version. If
                    // everything matches, the message stays empty.
                    if (ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice == null
                        || ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription == null)
                    {
                        message = Resources.IDS_ECGNotMatching1;
                    }
                    else if (ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DaliSignalHardware)
                        && ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGInfo.ModelID != ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.ModelID)
                    {
                        // The format arguments are, in order: the device type name, the expected
                        // model ID from the description metadata, and the model ID reported by the
                        // device in ECGInfo.
                        message = string.Format(Resources.IDS_ModelNotMatching, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.DeviceTypeName, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.ModelID, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGInfo.ModelID);
                    }
                    else if (!ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DaliSignalHardware)
                        && ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGInfo.GTIN != ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.GTIN)
                    {
                        // The format arguments are: the device type name, the expected GTIN from
                        // the metadata, and the GTIN read from the device.
                        message = string.Format(Resources.IDS_GTINNotMatching, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.DeviceTypeName, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.GTIN, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGInfo.GTIN);
                    }
                    else if (ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGInfo.HWVersion != ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.HW_Major)
                    {
                        // The format arguments are: the device type name, the expected HW_Major,
                        // and the reported HWVersion.
                        message = string.Format(Resources.IDS_HWVersionNotMatching, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.DeviceTypeName, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.HW_Major, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGInfo.HWVersion);
                    }
                    else if (ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGInfo.FWVersion != ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.FW_Major)
                    {
                        // The format arguments are: the device type name, the expected FW_Major,
                        // and the reported FWVersion. This is the last check, so a firmware
                        // difference is reported only when the hardware version matched.
                        message = string.Format(Resources.IDS_FWVersionNotMatching, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.DeviceTypeName, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.FW_Major, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGInfo.FWVersion);
                    }

                    // The style is set to Error whichever branch ran, including the case where no
                    // mismatch text was produced.
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.InvalidECG:
                    message = Resources.IDS_InvalidECG;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.NFCContentNotSync:
                    message = Resources.IDS_ContentNotSync;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.AddressError:
                    message = Resources.IDS_AddressError;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.NFCECGPowerIsON:
                    // The reset text is produced only on entry into NFCECGPowerIsON. Repeated
                    // calls with the same last state return an empty message, but the box type
                    // stays Error.
                    if (lastProgrammingState != state)
                    {
                        // The engine's manual-programming mode selects the text. In manual mode
                        // the user is told online programming is not supported; otherwise the user
                        // is told the tool is waiting for the ECG to be switched off.
                        if (ProgrammingEngine.Instance.IsManualProgramming())
                        {
                            message = Resources.IDS_OnlineProgrammingIsNotSupported;
                        }
                        else
                        {
                            message = Resources.IDS_WaitingToSwitchOffECG;
                        }
                    }

                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ProgrammingFailed_NFCECGPowerIsON:
                    // This differs from NFCECGPowerIsON: this failure variant always produces its
                    // text, with no check of the previous state.
                    message = Resources.IDS_ProgrammingFailed_NFCECGPowerIsON;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.MaxBatchSizeReached:
                    // Only the setup flag is cleared. The box type keeps the style of the previous
                    // call, so the batch-completed text is shown with whatever style that state
                    // left.
                    message = Resources.IDS_LuminaireBatchCompleted;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ProgrammingFinishedError:
                    // Every link from the engine's current interface down to the description
                    // metadata is checked before use. If any link is null, the message stays
                    // empty, but the style is still Error.
                    if (ProgrammingEngine.Instance.CurrentProgrammingInterface != null && ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice != null
                        && ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice != null
                        && ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription != null && ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData != null)
                    {
                        // The device type name from the metadata is inserted into the programming
                        // error text.
                        message = string.Format(Resources.IDS_ErrorProgarmming, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.DeviceTypeName);
                    }

                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ProgrammingFinishedSuccess:
                    // Text and Info style are the same as ECGProgrammingFinishedSuccess, but this
                    // case also clears the setup dialog flag.
                    message = Resources.IDS_MonitoringDataProgammed;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.VerificatonFailed:
                    message = Resources.IDS_PgmVerificationFail;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.DaliResponseMismatch:
                    message = Resources.IDS_ProgrammingFail;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ProgrammingFailedDueToInsufficientPermission:
                    // The permission failure uses the reset-failed text and asks for the setup
                    // dialog to be shown.
                    message = Resources.IDS_ResetFailedMissingPermission;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.IsProgrammingSetUpDialogueToBeDisplayed = true;
                    break;
                case ProgrammingStates.PasswordMismatch:
                    // A false LockStatus gives the password-locked text. A true LockStatus gives
                    // the generic programming-failed text.
                    if (!ApplicationVariables.ProgramSettings.LockStatus)
                    {
                        message = Resources.IDS_DeviceIsPasswordLocked;
                    }
                    else
                    {
                        message = Resources.IDS_ProgrammingFailed;
                    }

                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.IsProgrammingSetUpDialogueToBeDisplayed = true;
                    break;
                case ProgrammingStates.PasswordTimeLock:
                    // A false LockStatus is checked first. Only when it is true does UnlockPWD1Status
                    // as the last state choose the time-lock text.
                    if (!ApplicationVariables.ProgramSettings.LockStatus)
                    {
                        message = Resources.IDS_DeviceIsPasswordLocked;
                    }
                    else if (lastProgrammingState == ProgrammingStates.UnlockPWD1Status)
                    {
                        message = Resources.IDS_ECGTimeLocked;
                    }
                    else
                    {
                        // Reached when LockStatus is true and the previous state was not
                        // UnlockPWD1Status. The device type name of the current ECG is inserted
                        // into the time-lock text.
                        message = string.Format(Resources.IDS_PasswordTimeLock, ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.CurrentECGDevice.ECGDescription.MetaData.DeviceTypeName);
                    }

                    // Password time lock is shown with the Info style, unlike PasswordMismatch,
                    // which uses Error.
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.StopProgrammingByUserState:
                    // Example: the first StopProgrammingByUserState call after
                    // ProgrammingFinishedError gives the stopped text. A second call with
                    // StopProgrammingByUserState as the last state gives an empty string.
                    if (lastProgrammingState != state)
                    {
                        message = Resources.IDS_ProgrammingStopped;
                    }

                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.DeviceProtected:
                    if (ApplicationVariables.ProgramSettings.EnableDifferentProgrammingModes)
                    {
                        message = Resources.IDS_DeviceLocked;
                    }
                    else if (!ApplicationVariables.ProgramSettings.LockStatus)
                    {
                        message = Resources.IDS_DeviceLocked;
                    }
                    else
                    {
                        message = Resources.IDS_DeviceLocked;
                    }

                    // The style is Error and the setup dialog flag is raised.
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    // DeviceProtected, PasswordMismatch and ProgrammingFailedDueToInsufficientPermission are the only states that set
                    // the setup-dialog flag to true; every other case that touches it sets it to
                    // false.
                    CommonMessageService.IsProgrammingSetUpDialogueToBeDisplayed = true;
                    break;
                case ProgrammingStates.DaliShortCircuit:
                    message = Resources.IDS_DALIShortCircuit;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.Addressing:
                    // The Addressing text is produced here. A following LuminaireFound call that
                    // passes Addressing as its last state turns into the too-many-devices message.
                    message = Resources.IDS_DALIAddressingInitiated;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.LuminaireNotFound:
                    message = Resources.IDS_LuminaireNotFound1;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.LuminaireWrongConnection:
                    message = Resources.IDS_WiringConnectionWrong;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ModeSettingStarted:
                    message = Resources.IDS_ModeSettingStarted;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ConnectedLuminaireCountExceedsBatchSize:
                    // Exceeding the batch size is an Error, while MaxBatchSizeReached above sets
                    // no style at all.
                    message = Resources.IDS_LuminaireCountExceedsBatchsize;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ECGResponseTimeOut:
                    message = Resources.IDS_Timeout;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ECGIsAlreadyProgrammed:
                    // An already programmed ECG is reported as Info, not Error.
                    message = Resources.IDS_DeviceProgrammedAlready;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.MapLuminaireConfigurationFailed:
                    message = Resources.IDS_MapLuminaireConfigurationFailed;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.MapLuminaireConfiguration:
                    message = Resources.IDS_MappingLuminaireConfiguration;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.RFPasswordMisMatch:
                    message = Resources.IDS_RFPasswordProgrammingFailed;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.PoweronProgrammingInterfaceIsFailed:
                    message = Resources.IDS_PoweronDALIProgrammingInterfaceIsFailed;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                case ProgrammingStates.ResetMonitoringDataErrorCounterIsSuccess:
                    // Only the Info style is set. The setup dialog flag keeps its earlier value,
                    // unlike the matching failure case below, which clears it.
                    message = Resources.IDS_ResetErrorCountersCompleted;
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Info;
                    break;
                case ProgrammingStates.ResetMonitoringDataErrorCounterIsFailed:
                    message = "Reset Error counters is failed.";
                    // The failure case sets the Error style and clears the setup dialog flag.
                    CommonMessageService.programmingStatusMessageBoxType = DialogViewModel.MessageBoxType.Error;
                    CommonMessageService.isProgrammingSetUpDialogueToBeDisplayed = false;
                    break;
                // For unlisted states, including None, neither the message nor either flag is
                // changed.
                default:
                    break;
            }

            // Returns either the chosen text or string.Empty. The two static values have already
            // been updated, so a caller can read them right after this returns.
            return message;
        }
    }
}
