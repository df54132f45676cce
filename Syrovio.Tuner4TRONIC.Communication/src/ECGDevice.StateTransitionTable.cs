using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Class that has the logic to build all the required states.
    /// AddTransition method is from where all the state transitions 
    /// with their defined actions will be happen.
    /// </summary>
    internal partial class ECGDevice : ControlGearBase, IECGDevice, IEquatable<IECGDevice>
    {
        /// <summary>
        /// Initialize state and transitions
        /// </summary>
        private void InitializeStateTransition()
        {
            // The machine field doubles as the "already built" flag. Transitions are added to
            // long-lived state objects, so a second full pass would call AddTransition again for
            // every pair; returning here keeps the table built once. Because the field is set only
            // at the very end, a call that throws partway leaves it null, and the next call adds
            // transitions again on top of those already added.
            if (ecgDeviceStateMachine != null)
            {
                return;
            }


            /**********************InitialState and its transitions*****************************************/
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyECGMatching, null,
                  scanECGDetailsStateInstance.Instance(
                   () => { ScanDeviceInfo(EcgDescriptionToProgram, isStoreScannedDetails: true); }));

            // From the initial state the description can be scanned (VerifyECGMatching, which runs
            // ScanDeviceInfo on EcgDescriptionToProgram and asks it to store the scanned details)
            // or rejected directly with ECGDoesnotMatch. Both transitions are unguarded, so only
            // the action that is fired selects the path.
            programInitialStateInstance.AddTransition(ECGStatesAction.ECGDoesnotMatch, null, ecgDoesnotMatchStateInstance.Instance(ECGDoesnotMatch));

            // The scan fans out on three distinct actions. Matching continues into
            // ecgMatchingStateInstance, whose transitions below repeat the password and mode
            // branches of the initial state; a mismatch and a device that is not connected each
            // end in their own state. None of the three is guarded, so the scan's own outcome is
            // the only selector.
            scanECGDetailsStateInstance.AddTransition(ECGStatesAction.ECGMatching, null, ecgMatchingStateInstance.Instance(ECGMatchSuccessfull));
            scanECGDetailsStateInstance.AddTransition(ECGStatesAction.ECGDoesnotMatch, null, ecgDoesnotMatchStateInstance.Instance(ECGDoesnotMatch));
            scanECGDetailsStateInstance.AddTransition(ECGStatesAction.ECGNotConnected, null, ecgNotConnectedStateInstance.Instance(ECGNotConnected));

            // Pre-processing DALI commands hang off their own initial state. The guard
            // dereferences EcgDescriptionToProgram without a null check, so the description must
            // be assigned before ExecutePreprocessingDaliCommands is fired.
            programPreProcessingDaliCommandsInitialStateInstance.AddTransition(ECGStatesAction.ExecutePreprocessingDaliCommands,
                                                                             () => EcgDescriptionToProgram.IsDaliPreProcessingCommandsSupportedInConfiguration,
                                                                             programPreProcessingDaliCommandsStateInstance.Instance(ProgramPreProcessingDaliCommands));

            // VerifyPassword1 from the initial state has six candidate targets, and their guards
            // are not mutually exclusive. A device whose OT page and PWD1 page are both supported
            // satisfies this guard and the next one at the same time, and the last candidate has
            // no guard, so it matches in every case.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, () => otmpcPage != null && otmpcPage.IsSupported,
                getOTPagePasswordStateInstance.Instance(OTPageVerification));

            // PWD1 is chosen whenever its page exists and is supported. From this point PWD2 is
            // reached only when PWD1 is absent or unsupported; otherwise PWD2 comes later, after
            // the PWD1 programming states finish.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, () => pwd1MPCPage != null && pwd1MPCPage.IsSupported,
                getPWD1PagePasswordStateInstance.Instance(PWD1ReadStatus));

            // Example: pwd1MPCPage supported and pwd2MPCPage supported gives false, because the
            // first clause needs PWD1 to be null or unsupported. pwd1MPCPage null with pwd2MPCPage
            // supported gives true. pwd2MPCPage null always gives false.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, () => (pwd1MPCPage == null || pwd1MPCPage.IsSupported == false) && pwd2MPCPage != null && pwd2MPCPage.IsSupported,
                getPWD2PagePasswordStateInstance.Instance(PWD2ReadStatus));

            // A property write (programmingState WriteProperty) skips the password pages entirely
            // and goes to ProgramParameter. That state only leads on to post-processing or
            // completion, so property writes never reach the MPC programming or verification
            // states.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, () => programmingState == ProgrammingState.WriteProperty,
                programParameterStateInstance.Instance(ProgramParameter));

            // When the general MPC bit handler asks for prerequisite data, ReadByteValue runs
            // first in the non-lockable read state, whose ReadComplete then leads to
            // ProgramNonLockableMPCs. A null handler makes this guard false instead of throwing.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            // This candidate has no guard, so it applies when no password page, property write or
            // prerequisite read is involved: programming starts directly with the non-lockable
            // MPCs.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // The master password path needs three conditions at once: the MSK page exists, it is
            // supported, and the programming-mode setting is Master. Example: Service mode with a
            // supported MSK page fails this guard, leaving the property-write, monitoring-data,
            // prerequisite-read and unguarded candidates below.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyMasterPWD, () => mskMPCPage != null && mskMPCPage.IsSupported && PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master,
                getMSKPageMasterPWDState.Instance(MasterPWDReadStatus));

            // The property-write shortcut is repeated under each of the four mode actions of the
            // initial state, so a WriteProperty request reaches ProgramParameter whichever mode
            // action is fired.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyMasterPWD, () => programmingState == ProgrammingState.WriteProperty,
                programParameterStateInstance.Instance(ProgramParameter));

            // On the initial state, VerifyMasterPWD also offers monitoring-data shortcuts. A
            // monitoring-data write goes straight to ProgramMonitoringDataParameter.
            // ecgMatchingStateInstance has no monitoring-data candidate for this action, so these
            // shortcuts exist only from the initial state.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyMasterPWD, () => programmingState == ProgrammingState.WriteMonitoringDataParameter,
                writeMonitoringDataParameterStateInstance.Instance(ProgramMonitoringDataParameter));

            // Reading monitoring data on a device whose MSK page exists but is unsupported starts
            // a root ReadConfiguration right away. A null mskMPCPage fails the first clause, so
            // such a device falls through to the remaining candidates instead.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyMasterPWD, () => mskMPCPage != null && mskMPCPage.IsSupported == false && programmingState == ProgrammingState.ReadMonitoringData,
                readConfigurationStateInstance.Instance(() => { ReadConfiguration(isRootReading: true); }));

            // The prerequisite read and the unguarded fallback below are the same pair used under
            // VerifyPassword1. The monitoring-data candidates above do not exclude them, so both
            // kinds can match at once.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyMasterPWD, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyMasterPWD, null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // UnlockMasterPWD repeats the entry guard, and it is evaluated again at the moment the
            // action is fired, using the current mode setting and MSK page.
            getMSKPageMasterPWDState.AddTransition(ECGStatesAction.UnlockMasterPWD, () => mskMPCPage != null && mskMPCPage.IsSupported && PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master,
                unlockMSKPageMasterPasswordStateInstance.Instance(WriteUnLockMasterPassword));

            // DeviceNotProtected is unguarded, so it reaches WriteUnLockDefaultMasterPassword
            // regardless of the mode setting. The default-password unlock state is given the same
            // failure and success routing as the explicit-password unlock state further down.
            getMSKPageMasterPWDState.AddTransition(ECGStatesAction.DeviceNotProtected, null,
                unlockMSKPagePageWithDefaultMasterPasswordState.Instance(WriteUnLockDefaultMasterPassword));

            // Service mode mirrors master mode: the MSK page must exist, be supported, and the
            // setting must be Service. Unlike master mode, there is no monitoring-data candidate
            // on this action; monitoring-data work for Service is decided after the access-level
            // permission read.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyServicePWD, () => mskMPCPage != null && mskMPCPage.IsSupported && PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Service,
                getMSKPageServicePWDState.Instance(ServicePWDReadStatus));

            // This is the same property-write shortcut as under the other mode actions.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyServicePWD, () => programmingState == ProgrammingState.WriteProperty,
                programParameterStateInstance.Instance(ProgramParameter));

            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyServicePWD, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                 readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            // This is the unguarded fallback into non-lockable MPC programming for
            // VerifyServicePWD.
            programInitialStateInstance.AddTransition(ECGStatesAction.VerifyServicePWD, null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // After the service password status is read, the unlock step requires the same three
            // conditions as the entry guard, evaluated again when UnlockServicePWD fires.
            getMSKPageServicePWDState.AddTransition(ECGStatesAction.UnlockServicePWD, () => mskMPCPage != null && mskMPCPage.IsSupported && PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Service,
                unlockMSKPageServicePasswordStateInstance.Instance(WriteUnLockServicePassword));

            // An unprotected device is unlocked with the default service password. That state's
            // failure and success routing matches the explicit service unlock state below.
            getMSKPageServicePWDState.AddTransition(ECGStatesAction.DeviceNotProtected, null,
                unlockMSKPagePageWithDefaultServicePasswordState.Instance(WriteUnLockDefaultServicePassword));

            // User mode has no password read. It goes straight to reading the user access-level
            // permission, whose ReadComplete chooses between monitoring-data work, a prerequisite
            // read and non-lockable programming.
            programInitialStateInstance.AddTransition(ECGStatesAction.ProgramInUserMode, () => mskMPCPage != null && mskMPCPage.IsSupported && PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.User,
                getPermissionUserValueStateInstance.Instance(GetPermissionUserAccessLevelData));

            // This is the property-write shortcut for user mode; the prerequisite read and the
            // unguarded fallback follow it.
            programInitialStateInstance.AddTransition(ECGStatesAction.ProgramInUserMode, () => programmingState == ProgrammingState.WriteProperty,
                programParameterStateInstance.Instance(ProgramParameter));

            programInitialStateInstance.AddTransition(ECGStatesAction.ProgramInUserMode, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                 readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            // The unguarded fallback matches every ProgramInUserMode firing, including those where
            // the user-permission candidate above also holds.
            programInitialStateInstance.AddTransition(ECGStatesAction.ProgramInUserMode, null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // This monitoring-data candidate is registered after the unguarded fallback. It
            // targets the monitoring-data memory-bank state with ProgramParameter as its delegate.
            // When programmingState is WriteMonitoringDataParameter, both this candidate and the
            // fallback match.
            programInitialStateInstance.AddTransition(ECGStatesAction.ProgramInUserMode, () => programmingState == ProgrammingState.WriteMonitoringDataParameter,
                readMonitoringDataMemoryBankStateInstance.Instance(ProgramParameter));

            /**********************ECGMatching and its transitions*****************************************/

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, () => otmpcPage != null && otmpcPage.IsSupported,
                getOTPagePasswordStateInstance.Instance(OTPageVerification));

            // From ecgMatchingStateInstance, which is reached after a successful scan, the
            // VerifyPassword1, VerifyMasterPWD, VerifyServicePWD and ProgramInUserMode candidates
            // repeat those of the initial state with the same guards and targets. The only
            // exception is the monitoring-data candidates, which appear only on the initial state.
            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, () => pwd1MPCPage != null && pwd1MPCPage.IsSupported,
                getPWD1PagePasswordStateInstance.Instance(PWD1ReadStatus));

            // As on the initial state, PWD2 is entered directly only when PWD1 is null or
            // unsupported.
            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, () => (pwd1MPCPage == null || pwd1MPCPage.IsSupported == false) && pwd2MPCPage != null && pwd2MPCPage.IsSupported,
                getPWD2PagePasswordStateInstance.Instance(PWD2ReadStatus));

            // This is the property-write shortcut after a successful scan.
            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, () => programmingState == ProgrammingState.WriteProperty,
                programParameterStateInstance.Instance(ProgramParameter));

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            // This is the unguarded fallback into non-lockable programming after a successful
            // scan.
            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyPassword1, null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // Master mode after a scan has no ReadMonitoringData or WriteMonitoringDataParameter
            // candidate. Those programming states therefore fall through to the property-write,
            // prerequisite-read or unguarded targets unless the master password path is taken.
            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyMasterPWD, () => mskMPCPage != null && mskMPCPage.IsSupported && PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master,
                getMSKPageMasterPWDState.Instance(MasterPWDReadStatus));

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyMasterPWD, () => programmingState == ProgrammingState.WriteProperty,
                programParameterStateInstance.Instance(ProgramParameter));

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyMasterPWD, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                 readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyMasterPWD, null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // Service mode after a scan uses the same four candidates as the initial state.
            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyServicePWD, () => mskMPCPage != null && mskMPCPage.IsSupported && PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Service,
                getMSKPageServicePWDState.Instance(ServicePWDReadStatus));

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyServicePWD, () => programmingState == ProgrammingState.WriteProperty,
                programParameterStateInstance.Instance(ProgramParameter));

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyServicePWD, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                 readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.VerifyServicePWD, null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // User mode after a scan has no memory-bank candidate. Only the permission read,
            // property write, prerequisite read and fallback are available.
            ecgMatchingStateInstance.AddTransition(ECGStatesAction.ProgramInUserMode, () => mskMPCPage != null && mskMPCPage.IsSupported && PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.User,
                getPermissionUserValueStateInstance.Instance(GetPermissionUserAccessLevelData));

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.ProgramInUserMode, () => programmingState == ProgrammingState.WriteProperty,
                programParameterStateInstance.Instance(ProgramParameter));

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.ProgramInUserMode, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                 readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            ecgMatchingStateInstance.AddTransition(ECGStatesAction.ProgramInUserMode, null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            /*****************Read Pre requisite data before programming the program stream*************************/
            readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.AddTransition(ECGStatesAction.ReadComplete, null,
               programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // Each prerequisite-read state feeds one programming state on ReadComplete: the PWD1
            // read leads to ProgramPWD1ProtectedMPCs, the OT-page read to
            // Program3DIMProtectedMPCs, the PWD2 read to ProgramPWD2ProtectedMPCs, and the
            // non-lockable read above to ProgramNonLockableMPCs. All of these transitions are
            // unguarded.
            readPreRequisiteDataBeforeProgrammingPWD1MPCStateInstance.AddTransition(ECGStatesAction.ReadComplete, null,
                programPWD1MPCsStateInstance.Instance(ProgramPWD1ProtectedMPCs));

            readPreRequisiteDataBeforeProgrammingOTPageMPCStateInstance.AddTransition(ECGStatesAction.ReadComplete, null,
                program3DIMMPCsStateInstance.Instance(Program3DIMProtectedMPCs));

            readPreRequisiteDataBeforeProgrammingPWD2MPCStateInstance.AddTransition(ECGStatesAction.ReadComplete, null,
                programPWD2MPCsStateInstance.Instance(ProgramPWD2ProtectedMPCs));

            readPreRequisiteDataBeforeProgrammingPWD2MPCStateInstance.AddTransition(ECGStatesAction.ReadComplete, null,
                programDaliSettingsStateInstane.Instance(ProgramMonitoringDataParameter));

            /*
            * Once ProgramComplete is set from Program NonLockable MPC.
            * this is the state where the control decides which state
            * to go next.
            */
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
              () => EcgDescriptionToProgram.IsProgrammingInMultipleInstanceMode() == true
              && isProgrammingInAddressedMode == false
              && verifyType == ApplicationConstants.VerifyProgrammingOptionType.Monitoring_Basedonsequencenumber,
               UpdateDaliSequenceToBeProgrammedForVerificationStateInstance.Instance(UpdateDaliSequenceToBeProgrammedQueue));

            // Sequence-number monitoring inserts a step before verification. The DALI sequence
            // queue is updated first, and UpdateComplete then goes to VerifyPrograming. All five
            // UpdateComplete candidates in this method target VerifyPrograming, so their differing
            // guards only decide whether verification runs, not where it leads.
            UpdateDaliSequenceToBeProgrammedForVerificationStateInstance.AddTransition(ECGStatesAction.UpdateComplete,
                () => verifyType == ApplicationConstants.VerifyProgrammingOptionType.Monitoring_Basedonsequencenumber,
               verifyProgrammingStateInstance.Instance(VerifyPrograming));

            // The multi-instance ProgramComplete candidates all require
            // IsProgrammingInMultipleInstanceMode to be true and isProgrammingInAddressedMode to
            // be false. When isProgrammingInAddressedMode is true, none of them matches, and only
            // the candidates that do not test it apply.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
             () => EcgDescriptionToProgram.IsProgrammingInMultipleInstanceMode() == true
             && isProgrammingInAddressedMode == false
             && PgmSettingsIsVerificationRequired,
               verifyProgrammingStateInstance.Instance(VerifyPrograming));

            // A GFM page that is supported but not programmable sends multi-instance programming
            // through ProgramGFMPageMPC. That state's ProgramComplete moves on to the
            // addressed-mode switch only when programmingState is Write.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                () => EcgDescriptionToProgram.IsProgrammingInMultipleInstanceMode() == true
                && isProgrammingInAddressedMode == false
                && gfmMPCPage != null && gfmMPCPage.IsSupported && gfmMPCPage.IsMPCProgrammable == false,
                programGFMPageMPCStateInstance.Instance(ProgramGFMPageMPC));

            // This is the least specific multi-instance candidate: it switches to addressed-mode
            // programming. The switch state's SwitchInstanceCompleted returns to
            // ProgramNonLockableMPCs, so the non-lockable pass runs again after the switch.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
               () => EcgDescriptionToProgram.IsProgrammingInMultipleInstanceMode() == true
                && isProgrammingInAddressedMode == false,
                switchToAddressedModeProgrammingStateInstance.Instance(SwitchToAddressedProgrammingState));

            // programGFMPageMPCStateInstance also serves the read path, where its ProgramComplete
            // is unguarded and leads to the addressed-mode reading switch. During programming with
            // programmingState Write, both that candidate and this one match.
            programGFMPageMPCStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
               () => programmingState == ProgrammingState.Write,
                  switchToAddressedModeProgrammingStateInstance.Instance(SwitchToAddressedProgrammingState));

            // The DALI settings step is taken when the emergency-mode page exists but is
            // unsupported and the DALI settings page is supported. A null emergency page makes
            // this guard false, so such a device does not reach DALI settings from this candidate.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                () => emergencyModeMpcPage != null && emergencyModeMpcPage.IsSupported == false && daliSettingPage != null && daliSettingPage.IsSupported == true,
                programDaliSettingsStateInstane.Instance(ProgramDaliSetting));

            // Finishing post-processing DALI commands always leads to ProgrammingComplete. The
            // same unguarded pair is registered again below, next to each source that can lead
            // into post-processing.
            programPostProcessingDaliCommandsStateInstance.AddTransition(ECGStatesAction.ExecutePostProcessingDaliCommandsComplete, null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // This unguarded completion from DALI settings is registered before the guarded
            // emergency-mode, PWD2-lock, sequence-update, verification and post-processing
            // candidates that share ProgramComplete, so it matches alongside each of them.
            programDaliSettingsStateInstane.AddTransition(ECGStatesAction.ProgramComplete,
                 null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // Emergency mode follows DALI settings whenever the emergency-mode page exists and is
            // supported.
            programDaliSettingsStateInstane.AddTransition(ECGStatesAction.ProgramComplete,
               () => emergencyModeMpcPage != null && emergencyModeMpcPage.IsSupported == true,
               programEmergencyModeStateInstance.Instance(ProgramEmergencyMode));

            // Locking the PWD2 page after DALI settings requires that emergency mode is not in use
            // (page null or unsupported) and that the PWD2 page is supported and programmable.
            // Example: a supported emergency page makes this false regardless of PWD2.
            programDaliSettingsStateInstane.AddTransition(ECGStatesAction.ProgramComplete,
                () => (emergencyModeMpcPage == null || emergencyModeMpcPage.IsSupported == false)
                && pwd2MPCPage != null && pwd2MPCPage.IsSupported == true && pwd2MPCPage.IsMPCProgrammable == true,
                pwd2PagePasswordLockSateInstance.Instance(PWD2PagePasswordLock));

            // With sequence-number verification, DALI settings leads to the queue update before
            // verification.
            programDaliSettingsStateInstane.AddTransition(ECGStatesAction.ProgramComplete,
              () => verifyType == ApplicationConstants.VerifyProgrammingOptionType.Monitoring_Basedonsequencenumber,
              UpdateDaliSequenceToBeProgrammedForVerificationStateInstance.Instance(UpdateDaliSequenceToBeProgrammedQueue));

            // This UpdateComplete candidate checks only whether verification is required and
            // ignores verifyType. It still targets VerifyPrograming, like the others.
            UpdateDaliSequenceToBeProgrammedForVerificationStateInstance.AddTransition(ECGStatesAction.UpdateComplete,
               () => PgmSettingsIsVerificationRequired,
              verifyProgrammingStateInstance.Instance(VerifyPrograming));

            // When verification is required, DALI settings can go straight to VerifyPrograming
            // without updating the sequence queue.
            programDaliSettingsStateInstane.AddTransition(ECGStatesAction.ProgramComplete,
               () => PgmSettingsIsVerificationRequired,
              verifyProgrammingStateInstance.Instance(VerifyPrograming));

            // Post-processing DALI commands run only when the configuration supports them and none
            // of the follow-ups above applies. The unguarded transition above finishes programming
            // directly.
            programDaliSettingsStateInstane.AddTransition(ECGStatesAction.ProgramComplete,
                 () => EcgDescriptionToProgram.IsDaliPostProcessingCommandsSupportedInConfiguration,
                programPostProcessingDaliCommandsStateInstance.Instance(ProgramPostProcessingDaliCommands));

            /**********************GETPage3DIM and its transition states*****************************************/
            getOTPagePasswordStateInstance.AddTransition(ECGStatesAction.DeviceProtected, null,
                ecgProtectedStateInstance.Instance(ECGProtected));

            // The OT page has three outcomes. DeviceProtected ends in ECGProtected
            // unconditionally. DeviceNotProtected and PasswordMatching share the same three
            // candidates: property write, prerequisite read in the OT-page read state, or
            // Program3DIMProtectedMPCs.
            getOTPagePasswordStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, () => programmingState == ProgrammingState.WriteProperty,
              programParameterStateInstance.Instance(ProgramParameter));

            // The OT-page prerequisite read is a separate state from the non-lockable one, so its
            // ReadComplete resumes with the OT-page protected MPCs rather than the non-lockable
            // ones.
            getOTPagePasswordStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                readPreRequisiteDataBeforeProgrammingOTPageMPCStateInstance.Instance(ReadByteValue));

            getOTPagePasswordStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, null,
                program3DIMMPCsStateInstance.Instance(Program3DIMProtectedMPCs));

            // A matching OT-page password is routed exactly like an unprotected OT page.
            getOTPagePasswordStateInstance.AddTransition(ECGStatesAction.PasswordMatching, () => programmingState == ProgrammingState.WriteProperty,
                programParameterStateInstance.Instance(ProgramParameter));

            getOTPagePasswordStateInstance.AddTransition(ECGStatesAction.PasswordMatching, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                readPreRequisiteDataBeforeProgrammingOTPageMPCStateInstance.Instance(ReadByteValue));

            getOTPagePasswordStateInstance.AddTransition(ECGStatesAction.PasswordMatching, null,
                program3DIMMPCsStateInstance.Instance(Program3DIMProtectedMPCs));

            // The mismatch target is passwordMismatchStateInstance itself, not the result of
            // Instance, so no delegate is supplied for it here. The time-lock targets below are
            // passed the same way.
            getOTPagePasswordStateInstance.AddTransition(ECGStatesAction.PasswordDoesnotMatch, null, passwordMismatchStateInstance);

            /**********************Program3DIM MPC and its transition states*****************************************/
            program3DIMMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // Each protected-MPC programming state (OT page, PWD1, PWD2) has an unguarded
            // ProgramComplete into ProgramNonLockableMPCs, so the non-lockable MPCs are programmed
            // after the protected ones.
            programPWD1MPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
              null,
              programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            programPWD2MPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
              null,
              programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            /**********************GETPWD1Page and its transition states*****************************************/
            getPWD1PagePasswordStateInstance.AddTransition(ECGStatesAction.PWD1Locked, () => PgmSettingsUnlockCode == "0",
                ecgProtectedStateInstance.Instance(ECGProtected));

            // When the unlock-code setting equals the string "0", a locked or time-locked PWD1
            // page leads to ECGProtected. The unguarded candidates that follow also match in that
            // case. For any other code, they try PWD1OpenLock or enter the time-lock state.
            getPWD1PagePasswordStateInstance.AddTransition(ECGStatesAction.PWD1TimeLocked, () => PgmSettingsUnlockCode == "0",
                ecgProtectedStateInstance.Instance(ECGProtected));

            // A locked PWD1 page with a usable unlock code attempts PWD1OpenLock; the result comes
            // back as an unlock failure, a time lock or an unlock success.
            getPWD1PagePasswordStateInstance.AddTransition(ECGStatesAction.PWD1Locked, null,
                pwd1OpenLockStateInstance.Instance(PWD1OpenLock));

            // PWD1TimeLocked without the "0" code goes to the shared time-lock state, which has no
            // outgoing transitions in this method.
            getPWD1PagePasswordStateInstance.AddTransition(ECGStatesAction.PWD1TimeLocked, null,
                passwordTimeLockStateInstance);

            // An unprotected PWD1 page takes the same three-way routing as a successful PWD1
            // unlock: property write, PWD1 prerequisite read, or PWD1 protected programming.
            getPWD1PagePasswordStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, () => programmingState == ProgrammingState.WriteProperty,
              programParameterStateInstance.Instance(ProgramParameter));

            getPWD1PagePasswordStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                readPreRequisiteDataBeforeProgrammingPWD1MPCStateInstance.Instance(ReadByteValue));

            // The unguarded fallback programs the PWD1-protected MPCs directly.
            getPWD1PagePasswordStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, null,
                programPWD1MPCsStateInstance.Instance(ProgramPWD1ProtectedMPCs));

            /**********************GETMSKPageMasterPWD and its transition states*****************************************/
            unlockMSKPageMasterPasswordStateInstance.AddTransition(ECGStatesAction.MasterPWDUnlockFailed, () => ApplicationVariables.ProgramSettings.LockStatus == false,
               ecgProtectedStateInstance.Instance(ECGProtected));

            // LockStatus is read from ApplicationVariables.ProgramSettings at the moment the
            // action is fired. Its false and true guards are complements, so exactly one of
            // ECGProtected and the mismatch state matches a failed master unlock.
            unlockMSKPageMasterPasswordStateInstance.AddTransition(ECGStatesAction.MasterPWDUnlockFailed, () => ApplicationVariables.ProgramSettings.LockStatus,
               passwordMismatchStateInstance);

            // On a successful master unlock, programmingState picks the next step: a
            // monitoring-data write, a root configuration read, or reading the master-mode access
            // level. The last candidate checks only the mode, so it also matches in the first two
            // cases.
            unlockMSKPageMasterPasswordStateInstance.AddTransition(ECGStatesAction.MasterPWDUnlockSuccesffull,
                 () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master
                 && programmingState == ProgrammingState.WriteMonitoringDataParameter,
                 writeMonitoringDataParameterStateInstance.Instance(ProgramMonitoringDataParameter));

            // A monitoring-data read after a master unlock reads the configuration from the root,
            // without the addressed-mode argument used by the plain read operation.
            unlockMSKPageMasterPasswordStateInstance.AddTransition(ECGStatesAction.MasterPWDUnlockSuccesffull,
               () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master
                && programmingState == ProgrammingState.ReadMonitoringData,
                readConfigurationStateInstance.Instance(() => { ReadConfiguration(isRootReading: true); }));

            // Reading the master-mode access level is the general continuation. Its ReadComplete
            // then chooses between MSK programming, a prerequisite read, non-lockable programming
            // and a property write.
            unlockMSKPageMasterPasswordStateInstance.AddTransition(ECGStatesAction.MasterPWDUnlockSuccesffull,
               () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master,
                getPermissionInSufficientValueInMasterModeStateInstance.Instance(GetPermissionInSufficientAccessLevelDataInMasterMode));

            /**********************unlockMSKPagePageWithDefaultMasterPassword and its transition states*****************************************/
            unlockMSKPagePageWithDefaultMasterPasswordState.AddTransition(ECGStatesAction.MasterPWDUnlockFailed,
                () => ApplicationVariables.ProgramSettings.LockStatus == false,
               ecgProtectedStateInstance.Instance(ECGProtected));

            // The default-master-password unlock state repeats the explicit unlock state's routing
            // exactly, so failure and success behave the same whichever password was written.
            unlockMSKPagePageWithDefaultMasterPasswordState.AddTransition(ECGStatesAction.MasterPWDUnlockFailed,
               () => ApplicationVariables.ProgramSettings.LockStatus,
               passwordMismatchStateInstance);

            // The success candidates match those of the explicit master unlock: monitoring-data
            // write, root read, or the access-level read.
            unlockMSKPagePageWithDefaultMasterPasswordState.AddTransition(ECGStatesAction.MasterPWDUnlockSuccesffull,
                () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master
                && programmingState == ProgrammingState.WriteMonitoringDataParameter,
                writeMonitoringDataParameterStateInstance.Instance(ProgramMonitoringDataParameter));

            unlockMSKPagePageWithDefaultMasterPasswordState.AddTransition(ECGStatesAction.MasterPWDUnlockSuccesffull,
               () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master
                && programmingState == ProgrammingState.ReadMonitoringData,
                readConfigurationStateInstance.Instance(() => { ReadConfiguration(isRootReading: true); }));

            // The mode-only guard again matches alongside the two programming-state candidates
            // above it.
            unlockMSKPagePageWithDefaultMasterPasswordState.AddTransition(ECGStatesAction.MasterPWDUnlockSuccesffull,
               () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master,
               getPermissionInSufficientValueInMasterModeStateInstance.Instance(GetPermissionInSufficientAccessLevelDataInMasterMode));

            /**********************GetPermissionInSufficientValueInMasterModeState and its transition states*****************************************/

            getPermissionInSufficientValueInMasterModeStateInstance.AddTransition(ECGStatesAction.ReadComplete,
               () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master
                && mskMPCPage != null && mskMPCPage.IsSupported && mskMPCPage.IsMPCProgrammable,
                programMSKMPCinMasterModeStateInstance.Instance(ProgramMSKMPCPageinMasterMode));

            // After the master-mode permission read, a programmable MSK page is programmed first.
            // A non-programmable one goes to a prerequisite read or straight to non-lockable
            // programming. Example: IsMPCProgrammable false with no prerequisite needed satisfies
            // only the next MSK candidate.
            getPermissionInSufficientValueInMasterModeStateInstance.AddTransition(ECGStatesAction.ReadComplete,
              () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master
                && mskMPCPage != null && mskMPCPage.IsSupported && mskMPCPage.IsMPCProgrammable == false
                && generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
               readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            // A non-programmable MSK page in Master mode skips MSK programming and continues with
            // the non-lockable MPCs.
            getPermissionInSufficientValueInMasterModeStateInstance.AddTransition(ECGStatesAction.ReadComplete,
              () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master
                && mskMPCPage != null && mskMPCPage.IsSupported && mskMPCPage.IsMPCProgrammable == false,
               programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // A property write after the master permission read goes to ProgramParameter without
            // touching the MSK page.
            getPermissionInSufficientValueInMasterModeStateInstance.AddTransition(ECGStatesAction.ReadComplete,
               () => programmingState == ProgrammingState.WriteProperty,
               programParameterStateInstance.Instance(ProgramParameter));

            /**********************unlockMSKPageServicePassword and its transition states*****************************************/
            unlockMSKPageServicePasswordStateInstance.AddTransition(ECGStatesAction.ServicePWDUnlockFailed,
                () => ApplicationVariables.ProgramSettings.LockStatus == false,
                ecgProtectedStateInstance.Instance(ECGProtected));

            // As with master unlocks, the two LockStatus guards are complements, so a failed
            // service unlock reaches exactly one of ECGProtected and the mismatch state.
            unlockMSKPageServicePasswordStateInstance.AddTransition(ECGStatesAction.ServicePWDUnlockFailed,
                () => ApplicationVariables.ProgramSettings.LockStatus,
                passwordMismatchStateInstance);

            // A successful service unlock leads to the service access-level read only in Service
            // mode; WriteProperty also matches and leads to ProgramParameter. There is no
            // monitoring-data candidate here, because that choice is made after the permission
            // read.
            unlockMSKPageServicePasswordStateInstance.AddTransition(ECGStatesAction.ServicePWDUnlockSuccessfull,
               () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Service,
               getPermissionServiceValueStateInstance.Instance(GetPermissionServiceAccessLevelData));

            unlockMSKPageServicePasswordStateInstance.AddTransition(ECGStatesAction.ServicePWDUnlockSuccessfull,
               () => programmingState == ProgrammingState.WriteProperty,
               programParameterStateInstance.Instance(ProgramParameter));

            /****************unlockMSKPagePageWithDefaultServicePassword and its transition states*****************************************/
            unlockMSKPagePageWithDefaultServicePasswordState.AddTransition(ECGStatesAction.ServicePWDUnlockFailed,
               () => ApplicationVariables.ProgramSettings.LockStatus == false,
               ecgProtectedStateInstance.Instance(ECGProtected));

            // The default-service-password unlock state shares the explicit service unlock's
            // failure and success routing.
            unlockMSKPagePageWithDefaultServicePasswordState.AddTransition(ECGStatesAction.ServicePWDUnlockFailed,
               () => ApplicationVariables.ProgramSettings.LockStatus,
               passwordMismatchStateInstance);

            // This is the service access-level read after a default-password unlock.
            unlockMSKPagePageWithDefaultServicePasswordState.AddTransition(ECGStatesAction.ServicePWDUnlockSuccessfull,
               () => PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Service,
               getPermissionServiceValueStateInstance.Instance(GetPermissionServiceAccessLevelData));

            // This is the property-write shortcut after a default-password service unlock.
            unlockMSKPagePageWithDefaultServicePasswordState.AddTransition(ECGStatesAction.ServicePWDUnlockSuccessfull,
               () => programmingState == ProgrammingState.WriteProperty,
               programParameterStateInstance.Instance(ProgramParameter));

            /**********************GetPermissionServiceValueState and its transition states*****************************************/
            getPermissionServiceValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.WriteMonitoringDataParameter
                && CheckIfMonitoringDataHasSufficientPermissionToProgramData() == false,
                programmingFailedDueToInsufficientPermission.Instance(ProgramMonitoringDataParameter));

            // Monitoring-data work is gated on
            // CheckIfMonitoringDataHasSufficientPermissionToProgramData. A write without
            // permission enters the insufficient-permission failure state, still given
            // ProgramMonitoringDataParameter; a write with permission enters the normal write
            // state. The check runs again inside each guard that is evaluated.
            getPermissionServiceValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.WriteMonitoringDataParameter
                && CheckIfMonitoringDataHasSufficientPermissionToProgramData(),
                writeMonitoringDataParameterStateInstance.Instance(ProgramMonitoringDataParameter));

            // Reads mirror writes. Without permission the read fails into a state given
            // ResetState; with permission a root ReadConfiguration runs.
            getPermissionServiceValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.ReadMonitoringData
                && CheckIfMonitoringDataHasSufficientPermissionToProgramData() == false,
                readFailedDueToInsufficientPermissionState.Instance(ResetState));

            getPermissionServiceValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.ReadMonitoringData
                && CheckIfMonitoringDataHasSufficientPermissionToProgramData(),
                readConfigurationStateInstance.Instance(() => { ReadConfiguration(isRootReading: true); }));

            // When programmingState is neither monitoring-data state, the service permission read
            // continues like the other mode paths: a prerequisite read if the bit handler needs
            // one.
            getPermissionServiceValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            // This is the unguarded fallback into non-lockable programming after the service
            // permission read.
            getPermissionServiceValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, null,
               programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // The user access-level read uses the same six-way routing as the service read above,
            // including both permission outcomes for monitoring-data writes and reads.
            getPermissionUserValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.WriteMonitoringDataParameter
                && CheckIfMonitoringDataHasSufficientPermissionToProgramData() == false,
                programmingFailedDueToInsufficientPermission.Instance(ProgramMonitoringDataParameter));

            // This is a monitoring-data write with sufficient user permission.
            getPermissionUserValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.WriteMonitoringDataParameter
                && CheckIfMonitoringDataHasSufficientPermissionToProgramData(),
                writeMonitoringDataParameterStateInstance.Instance(ProgramMonitoringDataParameter));

            // This is a monitoring-data read with insufficient user permission; the failure state
            // is given ResetState.
            getPermissionUserValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.ReadMonitoringData
                && CheckIfMonitoringDataHasSufficientPermissionToProgramData() == false,
                readFailedDueToInsufficientPermissionState.Instance(ResetState));

            // This is a monitoring-data read with sufficient user permission: a root configuration
            // read.
            getPermissionUserValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.ReadMonitoringData
                && CheckIfMonitoringDataHasSufficientPermissionToProgramData(),
                readConfigurationStateInstance.Instance(() => { ReadConfiguration(isRootReading: true); }));

            getPermissionUserValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                  readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            // This is the unguarded fallback after the user permission read.
            getPermissionUserValueStateInstance.AddTransition(ECGStatesAction.ReadComplete, null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            /**********************pwd1OpenLock and its transition states*****************************************/
            pwd1OpenLockStateInstance.AddTransition(ECGStatesAction.PWD1UnlockFailed, null,
                passwordMismatchStateInstance);

            // A failed PWD1 unlock lands in the shared mismatch state, and a time lock reported
            // during the attempt lands in the shared time-lock state. Both targets are passed
            // without Instance.
            pwd1OpenLockStateInstance.AddTransition(ECGStatesAction.PWD1TimeLocked, null,
               passwordTimeLockStateInstance);

            // A successful PWD1 unlock uses the same routing as an unprotected PWD1 page.
            pwd1OpenLockStateInstance.AddTransition(ECGStatesAction.PWD1UnlockSuccesffull,
               () => programmingState == ProgrammingState.WriteProperty,
                programParameterStateInstance.Instance(ProgramParameter));

            // The PWD1 prerequisite read resumes with PWD1-protected programming once ReadComplete
            // is fired.
            pwd1OpenLockStateInstance.AddTransition(ECGStatesAction.PWD1UnlockSuccesffull,
               () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                   readPreRequisiteDataBeforeProgrammingPWD1MPCStateInstance.Instance(ReadByteValue));

            // This is the unguarded fallback after a successful PWD1 unlock.
            pwd1OpenLockStateInstance.AddTransition(ECGStatesAction.PWD1UnlockSuccesffull,
                 null,
                 programPWD1MPCsStateInstance.Instance(ProgramPWD1ProtectedMPCs));

            /**********************programPWD1MPCsStateInstance and its transition states*****************************************/

            programPWD1MPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
               () => pwd1MPCPage != null && pwd1MPCPage.IsSupported && pwd1MPCPage.IsMPCProgrammable,
                  pwd1PagePasswordLockSateInstance.Instance(PWD1PagePasswordLock));

            // PWD1 programming hands over to PWD2. If the PWD1 page is programmable, it is locked
            // first, and the lock state's ProgramComplete reads the PWD2 status. Otherwise this
            // guard goes straight to PWD2ReadStatus. Example: PWD1 supported but not programmable,
            // with PWD2 supported, gives true.
            programPWD1MPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete, () => (pwd1MPCPage == null || pwd1MPCPage.IsSupported == false || pwd1MPCPage.IsMPCProgrammable == false) && pwd2MPCPage != null && pwd2MPCPage.IsSupported == true,
             getPWD2PagePasswordStateInstance.Instance(PWD2ReadStatus));

            // After the PWD1 page is locked, the PWD2 status is read whenever a PWD2 page exists
            // and is supported.
            pwd1PagePasswordLockSateInstance.AddTransition(ECGStatesAction.ProgramComplete,
               () => pwd2MPCPage != null && pwd2MPCPage.IsSupported,
                  getPWD2PagePasswordStateInstance.Instance(PWD2ReadStatus));

            /**********************programMSKMPCinMasterModeStateInstance and its transition states*****************************************/
            programMSKMPCinMasterModeStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
               () => generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming,
                  readPreRequisiteDataBeforeProgrammingNonLockableStateInstance.Instance(ReadByteValue));

            // MSK programming in master mode ends with a prerequisite read if needed, otherwise
            // with non-lockable programming. The unguarded candidate matches in both cases.
            programMSKMPCinMasterModeStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
              null,
                 programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            /**********************getPWD2PagePasswordState and its transition states*****************************************/
            getPWD2PagePasswordStateInstance.AddTransition(ECGStatesAction.PWD2Locked,
                () => PgmSettingsUnlockCode == "0",
               ecgProtectedStateInstance.Instance(ECGProtected));

            // The "0" unlock-code rule applies to PWD2 exactly as to PWD1: a locked or time-locked
            // PWD2 page leads to ECGProtected.
            getPWD2PagePasswordStateInstance.AddTransition(ECGStatesAction.PWD2TimeLocked,
                () => PgmSettingsUnlockCode == "0",
                ecgProtectedStateInstance.Instance(ECGProtected));

            // A locked PWD2 page with a usable code tries PWD2OpenLock.
            getPWD2PagePasswordStateInstance.AddTransition(ECGStatesAction.PWD2Locked,
               null,
               pwd2OpenLockStateInstance.Instance(PWD2OpenLock));

            // PWD2TimeLocked without the "0" code leads to the shared time-lock state, passed
            // without Instance.
            getPWD2PagePasswordStateInstance.AddTransition(ECGStatesAction.PWD2TimeLocked, null,
                 passwordTimeLockStateInstance);

            // The PWD2 prerequisite read is taken only when PWD1 is null or unsupported. When PWD1
            // is in use, the prerequisite read belongs to the PWD1 states, so PWD2 goes straight
            // to ProgramPWD2ProtectedMPCs.
            getPWD2PagePasswordStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected,
               () => (pwd1MPCPage == null || pwd1MPCPage.IsSupported == false) && (generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming),
                   readPreRequisiteDataBeforeProgrammingPWD2MPCStateInstance.Instance(ReadByteValue));

            // The unguarded fallback programs the PWD2-protected MPCs.
            getPWD2PagePasswordStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected,
              null,
                 programPWD2MPCsStateInstance.Instance(ProgramPWD2ProtectedMPCs));

            /*************************************PWD2OpenLock and its transition states******************************************/

            pwd2OpenLockStateInstance.AddTransition(ECGStatesAction.PWD2UnlockFailed, null,
                passwordMismatchStateInstance);

            // A time lock reported while opening PWD2 goes to the same shared time-lock state as
            // for PWD1.
            pwd2OpenLockStateInstance.AddTransition(ECGStatesAction.PWD2TimeLocked, null,
                passwordTimeLockStateInstance);

            // A successful PWD2 unlock follows the same PWD1 check as an unprotected PWD2 page
            // before taking the prerequisite read.
            pwd2OpenLockStateInstance.AddTransition(ECGStatesAction.PWD2UnlockSuccesffull, () => (pwd1MPCPage == null || pwd1MPCPage.IsSupported == false) && (generalMPCBitHandler != null && generalMPCBitHandler.IsRequiredToReadPreRequisiteDataBeforeProgramming),
                    readPreRequisiteDataBeforeProgrammingPWD2MPCStateInstance.Instance(ReadByteValue));

            // This is the unguarded fallback after a successful PWD2 unlock.
            pwd2OpenLockStateInstance.AddTransition(ECGStatesAction.PWD2UnlockSuccesffull, null,
                programPWD2MPCsStateInstance.Instance(ProgramPWD2ProtectedMPCs));

            /*********************programPWD1MPCsStateInstance and pwd1PagePasswordLock transition states*****************************************/

            programPWD1MPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete, null,
                programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // The PWD1 programming state and the PWD1 lock state also get unguarded
            // ProgramComplete transitions into ProgramNonLockableMPCs. These are registered after
            // their guarded PWD2 candidates and match whether or not the PWD2 candidates do.
            pwd1PagePasswordLockSateInstance.AddTransition(ECGStatesAction.ProgramComplete, null,
                   programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            /**********************SwitchToAddressedModeProgramming and its transition states*****************************************/
            switchToAddressedModeProgrammingStateInstance.AddTransition(ECGStatesAction.SwitchInstanceCompleted, null,
                   programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            /**********************ProgrammingComplete and its transition states*****************************************/

            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete, () => emergencyModeMpcPage != null && emergencyModeMpcPage.IsSupported,
                queryDaliLockStatusSateInstance.Instance(QueryDaliDaliLockStatus));

            // The DALI lock-status query runs when the emergency-mode page is supported.
            // EMUnLockSuccessfull and DaliUnLock then route by the DALI settings page: supported
            // leads to ProgramDaliSetting, existing but unsupported leads to ProgramEmergencyMode,
            // and a null page satisfies neither.
            queryDaliLockStatusSateInstance.AddTransition(ECGStatesAction.EMUnLockSuccessfull, () => emergencyModeMpcPage != null && emergencyModeMpcPage.IsSupported && daliSettingPage != null && daliSettingPage.IsSupported,
                programDaliSettingsStateInstane.Instance(ProgramDaliSetting));

            // Without DALI settings support, an emergency-mode unlock goes directly to
            // emergency-mode programming.
            queryDaliLockStatusSateInstance.AddTransition(ECGStatesAction.EMUnLockSuccessfull, () => emergencyModeMpcPage != null && emergencyModeMpcPage.IsSupported && daliSettingPage != null && daliSettingPage.IsSupported == false,
                programEmergencyModeStateInstance.Instance(ProgramEmergencyMode));

            // DaliUnLock uses the same two targets as EMUnLockSuccessfull, with identical guards.
            queryDaliLockStatusSateInstance.AddTransition(ECGStatesAction.DaliUnLock, () => emergencyModeMpcPage != null && emergencyModeMpcPage.IsSupported && daliSettingPage != null && daliSettingPage.IsSupported,
                programDaliSettingsStateInstane.Instance(ProgramDaliSetting));

            queryDaliLockStatusSateInstance.AddTransition(ECGStatesAction.DaliUnLock, () => emergencyModeMpcPage != null && emergencyModeMpcPage.IsSupported && daliSettingPage != null && daliSettingPage.IsSupported == false,
                programEmergencyModeStateInstance.Instance(ProgramEmergencyMode));

            // unlockDaliSettingsStateInstance gets the same EMUnLockSuccessfull routing as the
            // lock-status query.
            unlockDaliSettingsStateInstance.AddTransition(ECGStatesAction.EMUnLockSuccessfull, () => emergencyModeMpcPage != null && emergencyModeMpcPage.IsSupported && daliSettingPage != null && daliSettingPage.IsSupported,
                 programDaliSettingsStateInstane.Instance(ProgramDaliSetting));

            unlockDaliSettingsStateInstance.AddTransition(ECGStatesAction.EMUnLockSuccessfull, () => emergencyModeMpcPage != null && emergencyModeMpcPage.IsSupported && daliSettingPage != null && daliSettingPage.IsSupported == false,
                programEmergencyModeStateInstance.Instance(ProgramEmergencyMode));

            // This unguarded emergency-mode candidate for DALI settings adds to the guarded one
            // registered earlier for the same pair.
            programDaliSettingsStateInstane.AddTransition(ECGStatesAction.ProgramComplete, null,
                 programEmergencyModeStateInstance.Instance(ProgramEmergencyMode));

            // Emergency mode without DALI settings requires a supported emergency page and a DALI
            // settings page that exists but is unsupported. Example: daliSettingPage null gives
            // false here.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete, () => emergencyModeMpcPage != null && emergencyModeMpcPage.IsSupported == true && daliSettingPage != null && daliSettingPage.IsSupported == false,
               programEmergencyModeStateInstance.Instance(ProgramEmergencyMode));

            // Locking PWD2 after non-lockable programming requires a supported, programmable PWD2
            // page, and that emergency mode and DALI settings are not both supported. Example:
            // emergency page supported and DALI page null gives true when PWD2 qualifies.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                () => (emergencyModeMpcPage == null || emergencyModeMpcPage.IsSupported == false || daliSettingPage == null || daliSettingPage.IsSupported == false)
                && pwd2MPCPage != null && pwd2MPCPage.IsSupported == true && pwd2MPCPage.IsMPCProgrammable == true,
                pwd2PagePasswordLockSateInstance.Instance(PWD2PagePasswordLock));

            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
               () => (emergencyModeMpcPage == null || emergencyModeMpcPage.IsSupported == false || daliSettingPage == null || daliSettingPage.IsSupported == true)
                && pwd2MPCPage != null && pwd2MPCPage.IsSupported == true && pwd2MPCPage.IsMPCProgrammable == true,
                pwd2PagePasswordLockSateInstance.Instance(PWD2PagePasswordLock));

            // With sequence-number verification, non-lockable programming updates the DALI
            // sequence queue before verifying.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
              () => verifyType == ApplicationConstants.VerifyProgrammingOptionType.Monitoring_Basedonsequencenumber,
              UpdateDaliSequenceToBeProgrammedForVerificationStateInstance.Instance(UpdateDaliSequenceToBeProgrammedQueue));

            // This UpdateComplete candidate requires both verification to be enabled and
            // sequence-number verification; like the others, it leads to VerifyPrograming.
            UpdateDaliSequenceToBeProgrammedForVerificationStateInstance.AddTransition(ECGStatesAction.UpdateComplete,
               () => PgmSettingsIsVerificationRequired && verifyType == ApplicationConstants.VerifyProgrammingOptionType.Monitoring_Basedonsequencenumber,
              verifyProgrammingStateInstance.Instance(VerifyPrograming));


            // When verification is required, the non-lockable state can verify directly without
            // the queue update.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
              () => PgmSettingsIsVerificationRequired,
              verifyProgrammingStateInstance.Instance(VerifyPrograming));

            // After emergency mode, a supported and programmable PWD2 page is locked next. The
            // remaining emergency-mode candidates (sequence update, verification, TDCF activation,
            // post-processing, completion) are registered further down.
            programEmergencyModeStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
              () => pwd2MPCPage != null && pwd2MPCPage.IsSupported && pwd2MPCPage.IsMPCProgrammable,
              pwd2PagePasswordLockSateInstance.Instance(PWD2PagePasswordLock));

            // This is the sequence-number queue update after emergency-mode programming.
            programEmergencyModeStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
             () => verifyType == ApplicationConstants.VerifyProgrammingOptionType.Monitoring_Basedonsequencenumber,
             UpdateDaliSequenceToBeProgrammedForVerificationStateInstance.Instance(UpdateDaliSequenceToBeProgrammedQueue));

            UpdateDaliSequenceToBeProgrammedForVerificationStateInstance.AddTransition(ECGStatesAction.UpdateComplete,
               () => PgmSettingsIsVerificationRequired && verifyType == ApplicationConstants.VerifyProgrammingOptionType.Monitoring_Basedonsequencenumber,
              verifyProgrammingStateInstance.Instance(VerifyPrograming));

            // This is direct verification after emergency mode when verification is required.
            programEmergencyModeStateInstance.AddTransition(ECGStatesAction.ProgramComplete, () => PgmSettingsIsVerificationRequired,
                 verifyProgrammingStateInstance.Instance(VerifyPrograming));

            // After PWD2 is locked, sequence-number verification goes through the queue update.
            pwd2PagePasswordLockSateInstance.AddTransition(ECGStatesAction.ProgramComplete,
             () => verifyType == ApplicationConstants.VerifyProgrammingOptionType.Monitoring_Basedonsequencenumber,
             UpdateDaliSequenceToBeProgrammedForVerificationStateInstance.Instance(UpdateDaliSequenceToBeProgrammedQueue));

            UpdateDaliSequenceToBeProgrammedForVerificationStateInstance.AddTransition(ECGStatesAction.UpdateComplete,
               () => verifyType == ApplicationConstants.VerifyProgrammingOptionType.Monitoring_Basedonsequencenumber,
              verifyProgrammingStateInstance.Instance(VerifyPrograming));

            // This is direct verification after locking PWD2.
            pwd2PagePasswordLockSateInstance.AddTransition(ECGStatesAction.ProgramComplete, () => PgmSettingsIsVerificationRequired,
                    verifyProgrammingStateInstance.Instance(VerifyPrograming));

            // Verification outcomes are attached to the object returned by Instance() with no
            // arguments, rather than to the field itself as elsewhere. A successful verification
            // during multi-instance, non-addressed programming switches to addressed mode for the
            // next pass.
            verifyProgrammingStateInstance.Instance().AddTransition(ECGStatesAction.VerifySuccessfull,
               () => isProgrammingInAddressedMode == false && EcgDescriptionToProgram.IsProgrammingInMultipleInstanceMode() == true,
                  switchToAddressedModeProgrammingStateInstance.Instance(SwitchToAddressedProgrammingState));

            // TDCF activation follows a successful verification when the TDCF page is supported
            // and exportDaliCommandStreamToFile is set.
            verifyProgrammingStateInstance.Instance().AddTransition(ECGStatesAction.VerifySuccessfull,
               () => tdcfMPCPage != null && tdcfMPCPage.IsSupported && exportDaliCommandStreamToFile,
                tdcfActivateStateInstance.Instance(TDCFActivate));

            // This unguarded success leads to the verification-successful state, which then
            // chooses between post-processing, completion and another non-lockable pass.
            verifyProgrammingStateInstance.Instance().AddTransition(ECGStatesAction.VerifySuccessfull,
              null,
                verificationSuccessfullStateInstance.Instance(VerificationSuccessfull));

            // From the verification-successful state, ProgramComplete goes to post-processing when
            // the configuration supports it; the unguarded candidate below leads to
            // ProgrammingComplete.
            verificationSuccessfullStateInstance.AddTransition(ECGStatesAction.ProgramComplete, () => EcgDescriptionToProgram.
                IsDaliPostProcessingCommandsSupportedInConfiguration == true,
             programPostProcessingDaliCommandsStateInstance.Instance(ProgramPostProcessingDaliCommands));

            programPostProcessingDaliCommandsStateInstance.AddTransition(ECGStatesAction.ExecutePostProcessingDaliCommandsComplete, null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            verificationSuccessfullStateInstance.AddTransition(ECGStatesAction.ProgramComplete, null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

           // SwitchInstanceCompleted from the verification-successful state restarts non-lockable
           // MPC programming.
           verificationSuccessfullStateInstance.AddTransition(ECGStatesAction.SwitchInstanceCompleted,
              null,
              programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            // A failed verification has a single unguarded target bound to Verificationfailed.
            verifyProgrammingStateInstance.Instance().AddTransition(ECGStatesAction.VerifyFailed, null,
               verificationFailedInstance.Instance(Verificationfailed));

            // TDCF activation is also reachable after emergency-mode programming, under the same
            // page-and-export condition.
            programEmergencyModeStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                 () => tdcfMPCPage != null && tdcfMPCPage.IsSupported && exportDaliCommandStreamToFile,
                 tdcfActivateStateInstance.Instance(TDCFActivate));

            // After PWD2 is locked, post-processing runs when the configuration supports it;
            // otherwise the unguarded completion below applies.
            pwd2PagePasswordLockSateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                 () => EcgDescriptionToProgram.IsDaliPostProcessingCommandsSupportedInConfiguration,
                 programPostProcessingDaliCommandsStateInstance.Instance(ProgramPostProcessingDaliCommands));

            programPostProcessingDaliCommandsStateInstance.AddTransition(ECGStatesAction.ExecutePostProcessingDaliCommandsComplete, null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            pwd2PagePasswordLockSateInstance.AddTransition(ECGStatesAction.ProgramComplete, null,
                 programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // After emergency mode, post-processing runs when the configuration supports it.
            programEmergencyModeStateInstance.AddTransition(ECGStatesAction.ProgramComplete, () => EcgDescriptionToProgram.IsDaliPostProcessingCommandsSupportedInConfiguration,
                  programPostProcessingDaliCommandsStateInstance.Instance(ProgramPostProcessingDaliCommands));

            programPostProcessingDaliCommandsStateInstance.AddTransition(ECGStatesAction.ExecutePostProcessingDaliCommandsComplete, null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // This is the unguarded completion after emergency-mode programming.
            programEmergencyModeStateInstance.AddTransition(ECGStatesAction.ProgramComplete, null,
               programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // TDCF activation after non-lockable programming uses the same condition as after
            // verification and after emergency mode.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
               () => tdcfMPCPage != null && tdcfMPCPage.IsSupported && exportDaliCommandStreamToFile,
               tdcfActivateStateInstance.Instance(TDCFActivate));

            // Post-processing directly after non-lockable programming, when the configuration
            // supports it.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                () => EcgDescriptionToProgram.IsDaliPostProcessingCommandsSupportedInConfiguration,
                  programPostProcessingDaliCommandsStateInstance.Instance(ProgramPostProcessingDaliCommands));

            programPostProcessingDaliCommandsStateInstance.AddTransition(ECGStatesAction.ExecutePostProcessingDaliCommandsComplete, null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // This is the last ProgramComplete candidate added to the non-lockable MPC state. It
            // is unguarded, while the other thirteen registered in this method all carry guards.
            programNonLockableMPCsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // A property write ends after ProgramParameter with post-processing or direct
            // completion. No verification candidate is registered on this state.
            programParameterStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                () => EcgDescriptionToProgram.IsDaliPostProcessingCommandsSupportedInConfiguration == true,
                programPostProcessingDaliCommandsStateInstance.Instance(ProgramPostProcessingDaliCommands));

            programPostProcessingDaliCommandsStateInstance.AddTransition(ECGStatesAction.ExecutePostProcessingDaliCommandsComplete, null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // This is the unguarded completion after a property write.
            programParameterStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // A monitoring-data write ends the same way as a property write: post-processing if
            // supported, otherwise completion.
            writeMonitoringDataParameterStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                () => EcgDescriptionToProgram.IsDaliPostProcessingCommandsSupportedInConfiguration == true,
                programPostProcessingDaliCommandsStateInstance.Instance(ProgramPostProcessingDaliCommands));

            programPostProcessingDaliCommandsStateInstance.AddTransition(ECGStatesAction.ExecutePostProcessingDaliCommandsComplete, null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // This is the unguarded completion after a monitoring-data write.
            writeMonitoringDataParameterStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
                null,
            programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // After TDCF activation, post-processing runs when supported; otherwise the next
            // candidate completes programming.
            tdcfActivateStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
               () => EcgDescriptionToProgram.IsDaliPostProcessingCommandsSupportedInConfiguration,
               programPostProcessingDaliCommandsStateInstance.Instance(ProgramPostProcessingDaliCommands));

            programPostProcessingDaliCommandsStateInstance.AddTransition(ECGStatesAction.ExecutePostProcessingDaliCommandsComplete, null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // This is the unguarded completion after TDCF activation.
            tdcfActivateStateInstance.AddTransition(ECGStatesAction.ProgramComplete, null,
              programmingCompleteStateInstance.Instance(ProgrammingComplete));

            // ProgrammingComplete is not final: SwitchInstanceCompleted loops back to non-lockable
            // MPC programming, so that pass can run again after completion.
            programmingCompleteStateInstance.AddTransition(ECGStatesAction.SwitchInstanceCompleted,
               null,
               programNonLockableMPCsStateInstance.Instance(ProgramNonLockableMPCs));

            /**********************Read Operation*****************************************/

            programInitialStateInstance.AddTransition(ECGStatesAction.ReadConfiguration, null,
                readConfigurationStateInstance.Instance(() => { ReadConfiguration(isRootReading: true, isReadingAddressedMode: isReadingInAddressedMode); }));

            // After the root configuration read,
            // IsECGConfiguraionIsIn2xDT6ModeAndUpdateDaliSettingsProperty is called at the start
            // of the first five guards, so it runs once for each of them that is evaluated. This
            // candidate queries DALI settings for a device read in non-addressed mode whose DALI
            // properties report no multiple-instance support and whose DALI settings page is
            // readable.
            readConfigurationStateInstance.AddTransition(ECGStatesAction.ReadComplete,
                () => ECGDescription.IsECGConfiguraionIsIn2xDT6ModeAndUpdateDaliSettingsProperty() && daliSettingPage != null && daliSettingPage.IsSupported && daliSettingPage.IsReadable && ECGDescription != null
                && ECGDescription.DaliProperties != null && ECGDescription.DaliProperties.IsMultipleInstanceSupported == false && isReadingInAddressedMode == false,
                   queryDaliSettingsStateInstance.Instance(() => { QueryDaliSettings(); }));

            // A 2xDT6 read in non-addressed mode that still has sub-device or DALI settings
            // instances to read goes through ProgramGFMPageMPC. On the read path, that state's
            // ProgramComplete then switches to addressed-mode reading.
            readConfigurationStateInstance.AddTransition(ECGStatesAction.ReadComplete,
               () => ECGDescription.IsECGConfiguraionIsIn2xDT6ModeAndUpdateDaliSettingsProperty() && isReadingInAddressedMode == false
                 && (CheckIfAnySubDeviceInstanceToBeReadFromECG() || CheckIfAnyDaliSettingsInstanceToBeReadFromECG()),
                  programGFMPageMPCStateInstance.Instance(() => { ProgramGFMPageMPC(); }));

            // A readable DALI settings page is queried whenever any DALI settings instance remains
            // to be read, whatever the addressed-mode flag.
            readConfigurationStateInstance.AddTransition(ECGStatesAction.ReadComplete,
               () => ECGDescription.IsECGConfiguraionIsIn2xDT6ModeAndUpdateDaliSettingsProperty() && daliSettingPage != null && daliSettingPage.IsSupported && daliSettingPage.IsReadable
                && CheckIfAnyDaliSettingsInstanceToBeReadFromECG(),
               queryDaliSettingsStateInstance.Instance(() => { QueryDaliSettings(); }));

            // A 2xDT6 configuration with instances still to read can also switch to addressed-mode
            // reading directly.
            readConfigurationStateInstance.AddTransition(ECGStatesAction.ReadComplete,
                () => ECGDescription.IsECGConfiguraionIsIn2xDT6ModeAndUpdateDaliSettingsProperty() && (CheckIfAnySubDeviceInstanceToBeReadFromECG()
                 || CheckIfAnyDaliSettingsInstanceToBeReadFromECG()),
                 switchToAddressedModeReadingStateInstance.Instance(() => { SwitchToAddressedProgrammingState(); }));

            // A configuration that is not 2xDT6 is read again from the root in addressed mode.
            // That read's ReadComplete either queries a readable DALI settings page or finishes
            // reading.
            readConfigurationStateInstance.AddTransition(ECGStatesAction.ReadComplete,
               () => ECGDescription.IsECGConfiguraionIsIn2xDT6ModeAndUpdateDaliSettingsProperty() == false,
                  readConfigurationSupportsAddressedModeStateInstance.Instance(() => { ReadConfiguration(isRootReading: true, isReadingAddressedMode: true); }));

            // This is the unguarded completion of the configuration read.
            readConfigurationStateInstance.AddTransition(ECGStatesAction.ReadComplete,
              null,
              readCompleteStateInstance.Instance(ReadingComplete));

            // After the addressed-mode re-read, the DALI settings are queried only if the page
            // exists, is supported and is readable.
            readConfigurationSupportsAddressedModeStateInstance.AddTransition(ECGStatesAction.ReadComplete,
              () => daliSettingPage != null && daliSettingPage.IsSupported && daliSettingPage.IsReadable,
                 queryDaliSettingsStateInstance.Instance(() => { QueryDaliSettings(); }));

            // Otherwise the addressed-mode re-read finishes reading.
            readConfigurationSupportsAddressedModeStateInstance.AddTransition(ECGStatesAction.ReadComplete,
              null,
              readCompleteStateInstance.Instance(ReadingComplete));

            // On the read path, the GFM step always hands over to the addressed-mode reading
            // switch. The lambda passes no arguments to SwitchToAddressedProgrammingState.
            programGFMPageMPCStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
               null,
                  switchToAddressedModeReadingStateInstance.Instance(() => { SwitchToAddressedProgrammingState(); }));

            // Addressed-mode reading loops. After each switch, another root ReadConfiguration runs
            // while any sub-device or DALI settings instance remains. The lambda reads
            // isReadingInAddressedMode when it executes, not when it is registered.
            switchToAddressedModeReadingStateInstance.AddTransition(ECGStatesAction.SwitchInstanceCompleted,
               () => CheckIfAnySubDeviceInstanceToBeReadFromECG() || CheckIfAnyDaliSettingsInstanceToBeReadFromECG(),
                readConfigurationStateInstance.Instance(() => { ReadConfiguration(isRootReading: true, isReadingAddressedMode: isReadingInAddressedMode); }));

            switchToAddressedModeReadingStateInstance.AddTransition(ECGStatesAction.SwitchInstanceCompleted,
              () => CheckIfAnySubDeviceInstanceToBeReadFromECG() == false || CheckIfAnyDaliSettingsInstanceToBeReadFromECG() == false,
               readCompleteStateInstance.Instance(ReadingComplete));

            // After the DALI settings query, a 2xDT6 device with instances still to read switches
            // to addressed-mode reading again; the unguarded candidate below finishes reading.
            queryDaliSettingsStateInstance.AddTransition(ECGStatesAction.ReadComplete,
               () => ECGDescription.IsECGConfiguraionIsIn2xDT6ModeAndUpdateDaliSettingsProperty() && (CheckIfAnySubDeviceInstanceToBeReadFromECG()
                || CheckIfAnyDaliSettingsInstanceToBeReadFromECG()),
                  switchToAddressedModeReadingStateInstance.Instance(() => { SwitchToAddressedProgrammingState(); }));

            queryDaliSettingsStateInstance.AddTransition(ECGStatesAction.ReadComplete,
              null,
               readCompleteStateInstance.Instance(ReadingComplete));

            // The DALI settings query state also serves programming: with programmingState Write,
            // ProgramComplete from it leads to ProgramDaliSetting.
            queryDaliSettingsStateInstance.AddTransition(ECGStatesAction.ProgramComplete,
               () => programmingState == ProgrammingState.Write,
                programDaliSettingsStateInstane.Instance(ProgramDaliSetting));

            // A failure in the configuration read or in the DALI settings query resets through
            // readFailedStateInstance, which is given ResetState.
            readConfigurationStateInstance.AddTransition(ECGStatesAction.ReadFailed, null,
                readFailedStateInstance.Instance(ResetState));

            queryDaliSettingsStateInstance.AddTransition(ECGStatesAction.ReadFailed, null,
                readFailedStateInstance.Instance(ResetState));

            // The machine is created only after every transition above has been added to the state
            // objects, so the early-return check at the top never sees a machine without its
            // table.
            ecgDeviceStateMachine = new FiniteStateMachine<ECGStates, ECGStatesAction>();
            // Removing the handler before adding it leaves exactly one EcgStateMachineStateChanged
            // subscription on the new machine.
            ecgDeviceStateMachine.StateChanged -= EcgStateMachineStateChanged;
            ecgDeviceStateMachine.StateChanged += EcgStateMachineStateChanged;
            // The start state is assigned last, after the handler is attached, so any StateChanged
            // notification raised by this assignment reaches EcgStateMachineStateChanged.
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance;
        }
    }
}
