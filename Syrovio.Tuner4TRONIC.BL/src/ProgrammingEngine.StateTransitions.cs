/*
 * Builds the transition table that drives the programming of luminaires through a hardware
 * programmer. For each state it registers which action leads to which next state, optionally gated
 * by a guard delegate that reads this engine's fields and helper methods when it is invoked, not
 * when it is registered. The main path runs from Ready through the programmer search,
 * programming-interface power handling, waiting for and identifying the connected gear, optional
 * addressing or configuration mapping, and then Programming and its finished states. Error states
 * return to Ready on Reset, while stop, programmer-removal and DALI short-circuit actions funnel
 * into StopProgrammingState, whose Reset re-dispatches by the short-circuit, batch and connection
 * flags. The whole table is registered before Ready becomes current and the state-change handler
 * is attached.
 */
using System;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class ProgrammingEngine
    {



        #region Initialize State Transitions



        /// <summary>
        /// Registers every transition on the state objects returned by the Instance() calls and
        /// then makes Ready current. Guards are lambdas or the HasMaxBatchSizeReached method group,
        /// so flags like programmingInitiated or resetMonitoringDataErrorCounters are read each
        /// time a guard runs rather than captured here. Where several entries share a state and an
        /// action, their guards decide between targets. When more than one guard can hold at once,
        /// the outcome depends on how the state machine chooses among matching entries, so
        /// reordering entries is not a neutral change.
        /// </summary>
        private void InitializeStateTransitions()
        {


            // Ready starts a session on either start action by searching for the hardware
            // programmer. A programmer report while idle skips the search and goes straight to
            // HWProgrammerConnected, and a version or short-circuit report moves to the matching
            // fault state.
            Ready.Instance().AddTransition(StateMachineAction.Auto_Start, null, SearchHWProgrammer.Instance());
            Ready.Instance().AddTransition(StateMachineAction.Manual_Start, null, SearchHWProgrammer.Instance());
            Ready.Instance().AddTransition(StateMachineAction.HWProgrammerFound, null, HWProgrammerConnected.Instance());
            Ready.Instance().AddTransition(StateMachineAction.HWProgrammerVersionNotSupported, null, HWProgrammerVersionNotSupported.Instance());
            Ready.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, DaliShortCircuit.Instance());
            // HWProgrammerMissing is entered after a stop Reset when IsProgrammerConnected is
            // false, or when the programmer is removed during a short circuit or a user stop. In
            // this table it leaves once the programmer reports back, is rejected by version, or a
            // short circuit is reported.
            HWProgrammerMissing.Instance().AddTransition(StateMachineAction.HWProgrammerVersionNotSupported, null, HWProgrammerVersionNotSupported.Instance());
            HWProgrammerMissing.Instance().AddTransition(StateMachineAction.HWProgrammerFound, null, HWProgrammerConnected.Instance());
            HWProgrammerMissing.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, DaliShortCircuit.Instance());


            // Within this table, DaliShortCircuit leaves on a programmer report, a version
            // rejection, or removal of the programmer, which leads to HWProgrammerMissing further
            // down. A plain Reset has no entry on this state.
            DaliShortCircuit.Instance().AddTransition(StateMachineAction.HWProgrammerFound, null, HWProgrammerConnected.Instance());
            DaliShortCircuit.Instance().AddTransition(StateMachineAction.HWProgrammerVersionNotSupported, null, HWProgrammerVersionNotSupported.Instance());
            // HWProgrammerVersionNotSupported has one exit in this table, a later
            // HWProgrammerFound into HWProgrammerConnected.
            HWProgrammerVersionNotSupported.Instance().AddTransition(StateMachineAction.HWProgrammerFound, null, HWProgrammerConnected.Instance());
            // The batch-size guard and programmingInitiated can both be true for
            // SearchForLuminaire, and the target then depends on the machine's choice among
            // matching entries, so do not move these entries without checking that rule. When
            // programmingInitiated is false, the start actions registered on this state have no
            // applicable entry in this table.
            HWProgrammerConnected.Instance().AddTransition(StateMachineAction.SearchForLuminaire, HasMaxBatchSizeReached, MaxBatchSizeReached.Instance());
            HWProgrammerConnected.Instance().AddTransition(StateMachineAction.SearchForLuminaire, () => programmingInitiated, WaitForLumminaireToBeConnected.Instance());
            HWProgrammerConnected.Instance().AddTransition(StateMachineAction.Auto_Start, () => programmingInitiated, WaitForLumminaireToBeConnected.Instance());
            HWProgrammerConnected.Instance().AddTransition(StateMachineAction.Manual_Start, () => programmingInitiated, WaitForLumminaireToBeConnected.Instance());
            // Only automatic mode has an IsPowerOff entry on the power-off state. This is one leg
            // of the automatic loop: WaitForLuminaireToBeRemoved on LuminaireRemoved comes here,
            // this goes to QueryProgrammingInterfacePowerStatusState, which on IsPowerOff goes to
            // PoweronProgrammingInterfaceState and on IsPowerOn back to
            // WaitForLumminaireToBeConnected.
            PoweroffProgrammingInterfaceState.Instance().AddTransition(StateMachineAction.IsPowerOff, ()=>IsAutoProgramming(), QueryProgrammingInterfacePowerStatusState.Instance());
            // Power-on gets one retry. A first IsPowerOff goes to
            // RetryPoweronProgrammingInterfaceState, and a second IsPowerOff from there ends in
            // PowerOnProgrammingInterfaceIsFailedState, which returns to Ready on Reset. IsPowerOn
            // at either step continues to waiting for a luminaire.
            PoweronProgrammingInterfaceState.Instance().AddTransition(StateMachineAction.IsPowerOn, null, WaitForLumminaireToBeConnected.Instance());
            PoweronProgrammingInterfaceState.Instance().AddTransition(StateMachineAction.IsPowerOff, null, RetryPoweronProgrammingInterfaceState.Instance());
            RetryPoweronProgrammingInterfaceState.Instance().AddTransition(StateMachineAction.IsPowerOff, null, PowerOnProgrammingInterfaceIsFailedState.Instance());
            RetryPoweronProgrammingInterfaceState.Instance().AddTransition(StateMachineAction.IsPowerOn, null, WaitForLumminaireToBeConnected.Instance());
            // A luminaire report from the waiting state or from the wrong-connection state leads
            // into LuminaireFoundState in either mode, so recovering from a wrong connection needs
            // no Reset.
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.LuminaireFound, null, LuminaireFoundState.Instance());
            LuminaireConnectionWrong.Instance().AddTransition(StateMachineAction.LuminaireFound, null, LuminaireFoundState.Instance());
            // WrongConnection enters LuminaireConnectionWrong in both modes, through this
            // automatic guard and the manual one further down. Inside that state, automatic mode
            // stays put on further WrongConnection and returns to waiting on LuminaireRemoved.
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.WrongConnection, ()=>IsAutoProgramming(), LuminaireConnectionWrong.Instance());
            // LuminaireRemoved splits by mode. Automatic mode powers the interface off, so the
            // next luminaire is reached again through the power-off, power-query and power-on
            // states. Manual mode reports LuminaireNotFound, which needs a Reset to return to
            // Ready.
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.LuminaireRemoved, () => IsAutoProgramming(), PoweroffProgrammingInterfaceState.Instance());
            LuminaireConnectionWrong.Instance().AddTransition(StateMachineAction.LuminaireRemoved, () => IsAutoProgramming(), WaitForLumminaireToBeConnected.Instance());
            LuminaireConnectionWrong.Instance().AddTransition(StateMachineAction.WrongConnection, () => IsAutoProgramming(), LuminaireConnectionWrong.Instance());
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.LuminaireRemoved, () => IsManualProgramming(), LuminaireNotFound.Instance());
            // LuminaireFoundState dispatches on the action its work reports: gear-count
            // identification, serial-number inquiry, addressing or direct device identification. A
            // MultipleECGFound report here goes to MultipleECGsFound, whose exit in this table is
            // Reset.
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.MultipleECGFound, null, MultipleECGsFound.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.MultipleECGFound, null, MultipleECGsFound.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.IdentifyECGsConnected, null, IdentifyNoOfGearsConnectedState.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.InquireSerialNumber, null, InquireSNState.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.StartAddressing, null, Adresssing.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.StartDeviceIdentification, null, DeviceIdentification.Instance());

            // Addressing reaches DeviceIdentification on either AddressingSuccessful or
            // LuminaireConfigurationMatch, and AddressingFailed ends in ProgrammingFinishedError.
            // Too many gears and more luminaires than the batch size each have their own state,
            // whose exit in this table is Reset to Ready.
            Adresssing.Instance().AddTransition(StateMachineAction.AddressingSuccessful, null, DeviceIdentification.Instance());
            Adresssing.Instance().AddTransition(StateMachineAction.AddressingFailed, null, ProgrammingFinishedError.Instance());
            Adresssing.Instance().AddTransition(StateMachineAction.LuminaireRemoved, null, LuminaireNotFound.Instance());
            Adresssing.Instance().AddTransition(StateMachineAction.MultipleECGFound, null, MultipleECGsFound.Instance());
            Adresssing.Instance().AddTransition(StateMachineAction.TooManyECGsDetected, null, TooManyECGsConnected.Instance());
            Adresssing.Instance().AddTransition(StateMachineAction.LuminaireConfigurationMatch, null, DeviceIdentification.Instance());
            Adresssing.Instance().AddTransition(StateMachineAction.ConnectedLuminaireCountExceedsBatchSize, null, ConnectedLuminaireCountExceedsBatchSize.Instance());

            DeviceIdentification.Instance().AddTransition(StateMachineAction.LuminaireRemoved, null, LuminaireNotFound.Instance());
            // Guard for the NFC path. The null check comes first, so the && stops before
            // InterfaceType is read when no interface is set. The guard holds for a USB
            // programming stick with NFCv1 data, or with NFCv2 when counters are not being reset
            // and NFC online programming is unlicensed or unsupported by the luminaire. Example: a
            // stick with NFCv2, reset false, licensed, and a luminaire without support gives true,
            // so CheckECGPowerOnStatus. The same case with luminaire support gives false, which
            // leaves the reset-counter and unguarded LuminaireConfigurationMatch entries below.
            DeviceIdentification.Instance().AddTransition(StateMachineAction.LuminaireConfigurationMatch, () => CurrentProgrammingInterface != null && CurrentProgrammingInterface.InterfaceType == ApplicationConstants.ProgInterfaceType.UsbProgrammingStick && (NFCDataFormatversion() == NFCDataFormatVersion.NFCv1 || (NFCDataFormatversion() == NFCDataFormatVersion.NFCv2 && resetMonitoringDataErrorCounters == false && (DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.NFCOnlineProgramming) == false || IsNFCOnlineProgrammingSupportedByLuminaire() == false))), CheckECGPowerOnStatus.Instance());
            DeviceIdentification.Instance().AddTransition(StateMachineAction.MappingLuminaireConfigurationFailed, null, MapLuminaireConfigurationFailedState.Instance());
            // Configuration mapping is a separate step between identification and Programming.
            // StartMappingLuminaireConfiguration enters it, and
            // MappingLuminaireConfigurationSuccess continues to Programming. A mapping failure
            // from either state ends in MapLuminaireConfigurationFailedState, which returns to
            // Ready on Reset.
            DeviceIdentification.Instance().AddTransition(StateMachineAction.StartMappingLuminaireConfiguration, null, MapLuminaireConfiguration.Instance());
            // With resetMonitoringDataErrorCounters set, a match detours through
            // ResetMonitoringDataParameterErrorCounterState, while the unguarded entry sends it to
            // Programming. Both apply when the flag is true, so the machine's choice among entries
            // decides; keep the guarded entry ahead of the fallback unless that rule is checked.
            DeviceIdentification.Instance().AddTransition(StateMachineAction.LuminaireConfigurationMatch, () => resetMonitoringDataErrorCounters, ResetMonitoringDataParameterErrorCounterState.Instance());
            DeviceIdentification.Instance().AddTransition(StateMachineAction.LuminaireConfigurationMatch, null, Programming.Instance());
            // The identification failures ECGNotMatching, InvalidECG, AddressError and
            // LuminaireNotMatching each map to a state whose exit in this table is Reset to Ready.
            // The same failures are registered on several later states so that those stages can
            // report them too.
            DeviceIdentification.Instance().AddTransition(StateMachineAction.ECGNotMatching, null, ECGNotMatching.Instance());
            DeviceIdentification.Instance().AddTransition(StateMachineAction.InvalidECG, null, InvalidECG.Instance());
            DeviceIdentification.Instance().AddTransition(StateMachineAction.AddressError, null, AddressError.Instance());
            DeviceIdentification.Instance().AddTransition(StateMachineAction.LuminaireNotMatching, null, LuminaireNotMatching.Instance());
            // A user stop here goes to StopProgrammingByUserState, whose Reset leads to Ready
            // without the connection checks of StopProgrammingState. DeviceIdentification also
            // gets a StopProgrammingByUser entry to StopProgrammingState in the stop region below.
            DeviceIdentification.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingByUserState.Instance());


            MapLuminaireConfiguration.Instance().AddTransition(StateMachineAction.MappingLuminaireConfigurationSuccess, null, Programming.Instance());
            MapLuminaireConfiguration.Instance().AddTransition(StateMachineAction.MappingLuminaireConfigurationFailed, null, MapLuminaireConfigurationFailedState.Instance());
            MapLuminaireConfiguration.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingByUserState.Instance());
            MapLuminaireConfiguration.Instance().AddTransition(StateMachineAction.LuminaireRemoved, null, LuminaireNotFound.Instance());
            MapLuminaireConfiguration.Instance().AddTransition(StateMachineAction.ECGNotMatching, null, ECGNotMatching.Instance());
            MapLuminaireConfiguration.Instance().AddTransition(StateMachineAction.InvalidECG, null, InvalidECG.Instance());
            MapLuminaireConfiguration.Instance().AddTransition(StateMachineAction.AddressError, null, AddressError.Instance());

            // CheckECGPowerOnStatus and ECGPowerIsON form a loop: NFCECGPowerIsON here goes to
            // ECGPowerIsON, and the same action there comes back here to check again. A match here
            // proceeds to Programming, while a match in ECGPowerIsON goes back to
            // DeviceIdentification.
            CheckECGPowerOnStatus.Instance().AddTransition(StateMachineAction.NFCECGPowerIsON, null, ECGPowerIsON.Instance());
            CheckECGPowerOnStatus.Instance().AddTransition(StateMachineAction.LuminaireConfigurationMatch, null, Programming.Instance());
            CheckECGPowerOnStatus.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingByUserState.Instance());
            CheckECGPowerOnStatus.Instance().AddTransition(StateMachineAction.LuminaireRemoved, null, LuminaireNotFound.Instance());
            CheckECGPowerOnStatus.Instance().AddTransition(StateMachineAction.ECGNotMatching, null, ECGNotMatching.Instance());
            CheckECGPowerOnStatus.Instance().AddTransition(StateMachineAction.InvalidECG, null, InvalidECG.Instance());
            CheckECGPowerOnStatus.Instance().AddTransition(StateMachineAction.AddressError, null, AddressError.Instance());

            // A single gear found by the serial-number inquiry goes straight to identification
            // without addressing.
            InquireSNState.Instance().AddTransition(StateMachineAction.SingleECGFound, null, DeviceIdentification.Instance());
            InquireSNState.Instance().AddTransition(StateMachineAction.LuminaireRemoved, null, LuminaireNotFound.Instance());
            // The two guards are exact negations, so for MultipleECGFound exactly one of these two
            // entries applies. With single programming enabled, several gears end in
            // MultipleECGsFound, whose exit in this table is Reset.
            InquireSNState.Instance().AddTransition(StateMachineAction.MultipleECGFound, () => programmingEnableSingleProgramming, MultipleECGsFound.Instance());
            InquireSNState.Instance().AddTransition(StateMachineAction.MultipleECGFound, () => !programmingEnableSingleProgramming, Adresssing.Instance()); //Single Programming NOT used => Start Addressing

            // Besides removal, gear-count identification reports one of three outcomes: several
            // gears, too many gears, or a configuration match that continues to
            // DeviceIdentification.
            IdentifyNoOfGearsConnectedState.Instance().AddTransition(StateMachineAction.LuminaireRemoved, null, LuminaireNotFound.Instance());
            IdentifyNoOfGearsConnectedState.Instance().AddTransition(StateMachineAction.MultipleECGFound, null, MultipleECGsFound.Instance());
            IdentifyNoOfGearsConnectedState.Instance().AddTransition(StateMachineAction.TooManyECGsDetected, null, TooManyECGsConnected.Instance());
            IdentifyNoOfGearsConnectedState.Instance().AddTransition(StateMachineAction.LuminaireConfigurationMatch, null, DeviceIdentification.Instance());



            // Manual counterpart of the automatic WrongConnection entry above, so both modes reach
            // LuminaireConnectionWrong. The other failures here need no mode guard.
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.WrongConnection, () => IsManualProgramming(), LuminaireConnectionWrong.Instance());
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.ECGNotMatching, null, ECGNotMatching.Instance());
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.InvalidECG, null, InvalidECG.Instance());
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.AddressError, null, AddressError.Instance());
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.LuminaireNotMatching, null, LuminaireNotMatching.Instance());
            // A finished-programming report while already waiting keeps the machine in the waiting
            // state instead of moving to a finished state.
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.LuminaireProgrammingFinished, null, WaitForLumminaireToBeConnected.Instance());

            // All three HWProgrammerFound entries lead to
            // QueryProgrammingInterfacePowerStatusState. Whichever one is chosen, the search
            // continues with the power query, so the mode guards do not change the target.
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.HWProgrammerFound,()=>IsAutoProgramming(), QueryProgrammingInterfacePowerStatusState.Instance());
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.HWProgrammerFound, () => IsManualProgramming(), QueryProgrammingInterfacePowerStatusState.Instance());

            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.HWProgrammerFound, null, QueryProgrammingInterfacePowerStatusState.Instance());
            // The power query decides whether the interface must be powered on first. IsPowerOff
            // goes through PoweronProgrammingInterfaceState and its retry, and IsPowerOn goes
            // straight to waiting for a luminaire.
            QueryProgrammingInterfacePowerStatusState.Instance().AddTransition(StateMachineAction.IsPowerOff, null, PoweronProgrammingInterfaceState.Instance());
            QueryProgrammingInterfacePowerStatusState.Instance().AddTransition(StateMachineAction.IsPowerOn, null, WaitForLumminaireToBeConnected.Instance());

            // Identification failures can also be reported while the search state is current, and
            // they lead to the same Reset-to-Ready states.
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.HWProgrammerVersionNotSupported, null, HWProgrammerVersionNotSupported.Instance());
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.ECGNotMatching, null, ECGNotMatching.Instance());
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.InvalidECG, null, InvalidECG.Instance());
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.AddressError, null, AddressError.Instance());
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.LuminaireNotMatching, null, LuminaireNotMatching.Instance());

            LuminaireFoundState.Instance().AddTransition(StateMachineAction.ECGNotMatching, null, ECGNotMatching.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.InvalidECG, null, InvalidECG.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.AddressError, null, AddressError.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.LuminaireNotMatching, null, LuminaireNotMatching.Instance());
            // Each way into programming from LuminaireFoundState (StartProgramming, Auto_Start,
            // Manual_Start) is registered twice: guarded by resetMonitoringDataErrorCounters to
            // the counter-reset state, and unguarded to Programming. With the flag false, only the
            // unguarded entry applies. With it true, both apply and the machine's choice decides.
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.StartProgramming, () => resetMonitoringDataErrorCounters, ResetMonitoringDataParameterErrorCounterState.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.StartProgramming, null, Programming.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.Auto_Start, () => resetMonitoringDataErrorCounters, ResetMonitoringDataParameterErrorCounterState.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.Auto_Start, null, Programming.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.Manual_Start, () => resetMonitoringDataErrorCounters, ResetMonitoringDataParameterErrorCounterState.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.Manual_Start, null, Programming.Instance());

            // ProgrammingValidation returns to Programming on success. Its failure and the shared
            // identification errors end in states that Reset leaves for Ready.
            ProgrammingValidation.Instance().AddTransition(StateMachineAction.ProgrammingValidationSuccess, null, Programming.Instance());
            ProgrammingValidation.Instance().AddTransition(StateMachineAction.ECGNotMatching, null, ECGNotMatching.Instance());
            ProgrammingValidation.Instance().AddTransition(StateMachineAction.InvalidECG, null, InvalidECG.Instance());
            ProgrammingValidation.Instance().AddTransition(StateMachineAction.AddressError, null, AddressError.Instance());
            ProgrammingValidation.Instance().AddTransition(StateMachineAction.LuminaireNotMatching, null, LuminaireNotMatching.Instance());
            ProgrammingValidation.Instance().AddTransition(StateMachineAction.ProgrammingValidationFailed, null, ProgrammingValidationFailed.Instance());

            // LuminaireProgrammingFinished has four entries. When
            // IfAnyMPCPropertyIsSkippedInProgrammingLuminaireConfiguration returns true, both the
            // warning entry and the plain success entry for the current mode have true guards, so
            // reaching the warning state depends on the machine choosing the earlier registration.
            // Example: automatic mode with one skipped property makes the first and third guards
            // true; with none skipped, only the third holds. If neither IsAutoProgramming nor
            // IsManualProgramming is true, no entry here applies.
            Programming.Instance().AddTransition(StateMachineAction.LuminaireProgrammingFinished, () => IsAutoProgramming() && IfAnyMPCPropertyIsSkippedInProgrammingLuminaireConfiguration(), LuminaireProgrammingFinishedSuccesfullyWithWarning.Instance());
            Programming.Instance().AddTransition(StateMachineAction.LuminaireProgrammingFinished, () => IsManualProgramming() && IfAnyMPCPropertyIsSkippedInProgrammingLuminaireConfiguration(), LuminaireProgrammingFinishedSuccesfullyWithWarning.Instance());
            Programming.Instance().AddTransition(StateMachineAction.LuminaireProgrammingFinished, () => IsAutoProgramming(), LuminaireProgrammingFinishedSuccesfully.Instance());
            Programming.Instance().AddTransition(StateMachineAction.LuminaireProgrammingFinished, () => IsManualProgramming(), LuminaireProgrammingFinishedSuccesfully.Instance());
            Programming.Instance().AddTransition(StateMachineAction.ECGNotMatching, null, ECGNotMatching.Instance());
            Programming.Instance().AddTransition(StateMachineAction.InvalidECG, null, InvalidECG.Instance());
            Programming.Instance().AddTransition(StateMachineAction.NFCContentNotSync, null, NFCContentNotSync.Instance());
            Programming.Instance().AddTransition(StateMachineAction.AddressError, null, AddressError.Instance());
            // An ECG reported as powered on is recoverable in manual mode through ECGPowerIsON,
            // which can loop back to CheckECGPowerOnStatus. In automatic mode it ends programming
            // in ProgrammingFailed_NFCECGPowerIsON, which returns to Ready on Reset. The explicit
            // ProgrammingFailed_NFCECGPowerIsON action reaches that state in either mode.
            Programming.Instance().AddTransition(StateMachineAction.NFCECGPowerIsON, () => IsManualProgramming(), ECGPowerIsON.Instance());
            Programming.Instance().AddTransition(StateMachineAction.NFCECGPowerIsON, () => IsAutoProgramming(), ProgrammingFailed_NFCECGPowerIsON.Instance());
            Programming.Instance().AddTransition(StateMachineAction.ProgrammingFailed_NFCECGPowerIsON, null, ProgrammingFailed_NFCECGPowerIsON.Instance());
            Programming.Instance().AddTransition(StateMachineAction.LuminaireNotMatching, null, LuminaireNotMatching.Instance());
            // Each fault raised during programming (wrong connection, removal, validation,
            // password, time lock, protection, errors, verification, DALI mismatch, timeout,
            // already programmed, RF password, permission) has a dedicated target. Each of these
            // targets has a Reset entry to Ready in this table.
            Programming.Instance().AddTransition(StateMachineAction.WrongConnection, null, LuminaireConnectionWrong.Instance());
            Programming.Instance().AddTransition(StateMachineAction.LuminaireRemoved, null, LuminaireNotFound.Instance());
            Programming.Instance().AddTransition(StateMachineAction.ProgrammingValidationFailed, null, ProgrammingValidationFailed.Instance());
            Programming.Instance().AddTransition(StateMachineAction.InvalidPassword, null, PasswordMismatch.Instance());
            Programming.Instance().AddTransition(StateMachineAction.PasswordTimeLock, null, PasswordTimeLock.Instance());
            Programming.Instance().AddTransition(StateMachineAction.DeviceProtected, null, DeviceProtected.Instance());
            Programming.Instance().AddTransition(StateMachineAction.ProgrammingFinishedWithError, null, ProgrammingFinishedError.Instance());
            Programming.Instance().AddTransition(StateMachineAction.ProgrammingVerificationFailed, null, ProgrammingVerificationFailed.Instance());
            Programming.Instance().AddTransition(StateMachineAction.DaliResponseMismatch, null, DaliResponseMismatch.Instance());
            Programming.Instance().AddTransition(StateMachineAction.ECGResponseTimeOut, null, ECGResponseTimeOutState.Instance());
            Programming.Instance().AddTransition(StateMachineAction.ECGIsAlreadyProgrammed, null, ECGIsAlreadyProgrammedState.Instance());
            Programming.Instance().AddTransition(StateMachineAction.RFPasswordMisMatch, null, RFPasswordMisMatchState.Instance());
            Programming.Instance().AddTransition(StateMachineAction.ProgrammingFailedDueToInsufficientPermission, null, ProgrammingFailedDueToInsufficientPermissionState.Instance());

            // Each outcome of the counter reset has its own state: success and failure each get
            // one. An ECG reported as powered on switches to ECGPowerIsON, from which the power
            // check and identification can resume.
            ResetMonitoringDataParameterErrorCounterState.Instance().AddTransition(StateMachineAction.ResetMonitoringDataErrorCounterIsSuccees, null, ResetMonitoringDataParameterErrorCounterIsSucceesState.Instance());
            ResetMonitoringDataParameterErrorCounterState.Instance().AddTransition(StateMachineAction.NFCECGPowerIsON, null, ECGPowerIsON.Instance());

            ResetMonitoringDataParameterErrorCounterState.Instance().AddTransition(StateMachineAction.FailedToResetMonitoringDataErrorCounter, null, ResetMonitoringDataParameterErrorCounterIsFailedState.Instance());

            DaliResponseMismatch.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());

            // HWProgrammerConnected can also end in ProgrammingFinishedError, which shares the
            // Reset-to-Ready exit below.
            HWProgrammerConnected.Instance().AddTransition(StateMachineAction.ProgrammingFinishedWithError, null, ProgrammingFinishedError.Instance());
            // In this table these terminal error states exit through Reset, which returns the
            // machine to Ready for a new start.
            ProgrammingVerificationFailed.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            ProgrammingFinishedError.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            NFCContentNotSync.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            PasswordMismatch.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            PasswordTimeLock.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            DeviceProtected.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            ECGResponseTimeOutState.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            ECGIsAlreadyProgrammedState.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            RFPasswordMisMatchState.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            // After a successful luminaire, each follow-up action (Manual_Start,
            // WaitforLuminaireToBeRemoved, Auto_Start) has a HasMaxBatchSizeReached entry to
            // MaxBatchSizeReached plus an unguarded fallback. Manual_Start returns to Ready,
            // Auto_Start restarts at SearchHWProgrammer, and WaitforLuminaireToBeRemoved waits for
            // removal. With a full batch, both the guarded and the unguarded entry are eligible,
            // so the limit relies on the machine preferring the guarded one.
            LuminaireProgrammingFinishedSuccesfully.Instance().AddTransition(StateMachineAction.Manual_Start, HasMaxBatchSizeReached, MaxBatchSizeReached.Instance());
            LuminaireProgrammingFinishedSuccesfully.Instance().AddTransition(StateMachineAction.Manual_Start, null, Ready.Instance());
            LuminaireProgrammingFinishedSuccesfully.Instance().AddTransition(StateMachineAction.WaitforLuminaireToBeRemoved, HasMaxBatchSizeReached, MaxBatchSizeReached.Instance());
            LuminaireProgrammingFinishedSuccesfully.Instance().AddTransition(StateMachineAction.WaitforLuminaireToBeRemoved, null, WaitForLuminaireToBeRemoved.Instance());
            LuminaireProgrammingFinishedSuccesfully.Instance().AddTransition(StateMachineAction.Auto_Start, HasMaxBatchSizeReached, MaxBatchSizeReached.Instance());
            LuminaireProgrammingFinishedSuccesfully.Instance().AddTransition(StateMachineAction.Auto_Start, null, SearchHWProgrammer.Instance());

            // The warning finish mirrors the plain success finish entry for entry, so a skipped
            // property changes the reported state but not the follow-up path.
            LuminaireProgrammingFinishedSuccesfullyWithWarning.Instance().AddTransition(StateMachineAction.Manual_Start, HasMaxBatchSizeReached, MaxBatchSizeReached.Instance());
            LuminaireProgrammingFinishedSuccesfullyWithWarning.Instance().AddTransition(StateMachineAction.Manual_Start, null, Ready.Instance());
            LuminaireProgrammingFinishedSuccesfullyWithWarning.Instance().AddTransition(StateMachineAction.WaitforLuminaireToBeRemoved, HasMaxBatchSizeReached, MaxBatchSizeReached.Instance());
            LuminaireProgrammingFinishedSuccesfullyWithWarning.Instance().AddTransition(StateMachineAction.WaitforLuminaireToBeRemoved, null, WaitForLuminaireToBeRemoved.Instance());
            LuminaireProgrammingFinishedSuccesfullyWithWarning.Instance().AddTransition(StateMachineAction.Auto_Start, HasMaxBatchSizeReached, MaxBatchSizeReached.Instance());
            LuminaireProgrammingFinishedSuccesfullyWithWarning.Instance().AddTransition(StateMachineAction.Auto_Start, null, SearchHWProgrammer.Instance());


            ProgrammingValidationFailed.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            DaliResponseMismatch.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            ECGNotMatching.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            InvalidECG.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            AddressError.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            // Besides Reset, ECGPowerIsON can continue in several ways. Another NFCECGPowerIsON
            // re-enters CheckECGPowerOnStatus, a match returns to DeviceIdentification, and a user
            // stop, removal or identification failure ends the attempt.
            ECGPowerIsON.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            ECGPowerIsON.Instance().AddTransition(StateMachineAction.NFCECGPowerIsON, null, CheckECGPowerOnStatus.Instance());
            ECGPowerIsON.Instance().AddTransition(StateMachineAction.LuminaireConfigurationMatch, null, DeviceIdentification.Instance());
            ECGPowerIsON.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingByUserState.Instance());
            ECGPowerIsON.Instance().AddTransition(StateMachineAction.LuminaireRemoved, null, LuminaireNotFound.Instance());

            ECGPowerIsON.Instance().AddTransition(StateMachineAction.ECGNotMatching, null, ECGNotMatching.Instance());
            ECGPowerIsON.Instance().AddTransition(StateMachineAction.InvalidECG, null, InvalidECG.Instance());
            ECGPowerIsON.Instance().AddTransition(StateMachineAction.AddressError, null, AddressError.Instance());

            ProgrammingFailed_NFCECGPowerIsON.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());

            MapLuminaireConfigurationFailedState.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());

            PowerOnProgrammingInterfaceIsFailedState.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());

            // Identification and batch outcomes detected before programming return to Ready on
            // Reset.
            LuminaireNotMatching.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            MultipleECGsFound.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            TooManyECGsConnected.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            LuminaireNotFound.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            ConnectedLuminaireCountExceedsBatchSize.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());

            LuminaireConnectionWrong.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            // In automatic mode, a luminaire that is still present keeps the machine in
            // WaitForLuminaireToBeRemoved, and removal powers the interface off for the next
            // cycle. NewDeviceDetected jumps straight to Programming, bypassing
            // LuminaireFoundState and identification.
            WaitForLuminaireToBeRemoved.Instance().AddTransition(StateMachineAction.LuminaireFound, ()=>IsAutoProgramming(), WaitForLuminaireToBeRemoved.Instance());
            WaitForLuminaireToBeRemoved.Instance().AddTransition(StateMachineAction.LuminaireRemoved, () => IsAutoProgramming(), PoweroffProgrammingInterfaceState.Instance());
            WaitForLuminaireToBeRemoved.Instance().AddTransition(StateMachineAction.NewDeviceDetected, () => IsAutoProgramming(), Programming.Instance());

            #region Stop Programming transitions
            // Programming is the one state in this region whose user stop goes to
            // StopProgrammingByUserState. The remaining states here send StopProgrammingByUser to
            // StopProgrammingState, whose Reset re-dispatches by connection state.
            Programming.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingByUserState.Instance());
            HWProgrammerConnected.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            LuminaireConnectionWrong.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            Adresssing.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            DeviceIdentification.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            IdentifyNoOfGearsConnectedState.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            InquireSNState.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());

            WaitForLuminaireToBeRemoved.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            Ready.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            PoweroffProgrammingInterfaceState.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            PoweronProgrammingInterfaceState.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());
            QueryProgrammingInterfacePowerStatusState.Instance().AddTransition(StateMachineAction.StopProgrammingByUser, null, StopProgrammingState.Instance());

            // StopProgramming always targets StopProgrammingState here, so a stop from Programming
            // also goes through the connection-aware Reset, unlike the user stop.
            HWProgrammerConnected.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            Adresssing.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            DeviceIdentification.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            IdentifyNoOfGearsConnectedState.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            InquireSNState.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            Programming.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            WaitForLuminaireToBeRemoved.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            PoweroffProgrammingInterfaceState.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            PoweronProgrammingInterfaceState.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            QueryProgrammingInterfacePowerStatusState.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());

            MaxBatchSizeReached.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());
            Ready.Instance().AddTransition(StateMachineAction.StopProgramming, null, StopProgrammingState.Instance());

            // MaxBatchSizeReached leaves on RefreshValidation once HasMaxBatchSizeReached returns
            // false, going through StopProgrammingState so that its Reset picks DaliShortCircuit,
            // HWProgrammerConnected or HWProgrammerMissing. While the batch stays full, this
            // action has no applicable entry on that state.
            MaxBatchSizeReached.Instance().AddTransition(StateMachineAction.RefreshValidation, () => !HasMaxBatchSizeReached(), StopProgrammingState.Instance());

            //Disconnect Programming Interface Logic
            HWProgrammerConnected.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            // Removing the programmer goes to StopProgrammingState, where Reset sees
            // IsProgrammerConnected false. Unless a short circuit or a full batch also applies, it
            // then moves to HWProgrammerMissing to wait for the programmer.
            LuminaireConnectionWrong.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            ECGPowerIsON.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            CheckECGPowerOnStatus.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            Adresssing.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            DeviceIdentification.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            IdentifyNoOfGearsConnectedState.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            Programming.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            WaitForLuminaireToBeRemoved.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            InquireSNState.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());
            Ready.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, StopProgrammingState.Instance());


            // During a short circuit, removal skips StopProgrammingState and goes directly to
            // HWProgrammerMissing.
            DaliShortCircuit.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, HWProgrammerMissing.Instance());


            // A DALI short circuit stops the active stage. The following Reset on
            // StopProgrammingState checks IsDaliShortCircuitDetected and, when it is set, parks
            // the machine in DaliShortCircuit until the programmer reports again.
            HWProgrammerConnected.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());
            WaitForLumminaireToBeConnected.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());
            SearchHWProgrammer.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());
            LuminaireFoundState.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());
            Adresssing.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());
            DeviceIdentification.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());
            IdentifyNoOfGearsConnectedState.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());
            InquireSNState.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());
            Programming.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());
            WaitForLuminaireToBeRemoved.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());
            Ready.Instance().AddTransition(StateMachineAction.DaliShortCircuit, null, StopProgrammingState.Instance());

            // Reset on StopProgrammingState has five entries: short circuit, full batch,
            // programmer connected, programmer not connected, and an unguarded Ready. The
            // connected and not-connected guards are complementary, so at least one of them holds
            // on every Reset. A short circuit or a full batch can hold at the same time, and the
            // result then follows the machine's choice among matching entries. Example: a short
            // circuit with the programmer attached makes both the short-circuit and the connected
            // guards true.
            StopProgrammingState.Instance().AddTransition(StateMachineAction.Reset, () => IsDaliShortCircuitDetected, DaliShortCircuit.Instance());


            // A user stop returns to Ready on Reset, or to HWProgrammerMissing if the programmer
            // is unplugged meanwhile.
            StopProgrammingByUserState.Instance().AddTransition(StateMachineAction.HWProgrammerRemoved, null, HWProgrammerMissing.Instance());
            StopProgrammingByUserState.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());

            StopProgrammingState.Instance().AddTransition(StateMachineAction.Reset, HasMaxBatchSizeReached, MaxBatchSizeReached.Instance());
            StopProgrammingState.Instance().AddTransition(StateMachineAction.Reset, () => IsProgrammerConnected, HWProgrammerConnected.Instance());
            StopProgrammingState.Instance().AddTransition(StateMachineAction.Reset, () => !IsProgrammerConnected, HWProgrammerMissing.Instance());

            StopProgrammingState.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());
            #endregion

            // Reset path for the insufficient-permission failure raised from Programming.
            ProgrammingFailedDueToInsufficientPermissionState.Instance().AddTransition(StateMachineAction.Reset, null, Ready.Instance());

            // Start with the Ready State.
            FiniteStateMachine.CurrentState = Ready.Instance();

            // Removing before adding avoids a second subscription of this handler when the method
            // runs again, and removing a handler that is not attached does nothing. The handler is
            // attached only after Ready is current and every transition exists.
            FiniteStateMachine.StateChanged -= FiniteStateMachine_StateChanged;
            FiniteStateMachine.StateChanged += FiniteStateMachine_StateChanged;


        }


        #endregion Initialize State Transitions
    }
}
