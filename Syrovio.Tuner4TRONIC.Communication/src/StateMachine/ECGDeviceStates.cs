/*
 * Defines step classes on ECGActionState, each tied to one ECGStates value through a constant
 * MyState override. The base stores at most one parameterless action: a caller attaches it with
 * Instance(action), which returns the same object, and Initialize later runs it, so the action
 * must be attached before Initialize is called. Apart from MyState, the subclasses add nothing, so
 * one step differs from another only in the value it reports and the action attached to it. The
 * action belongs to the object, so a step object reused for several transitions runs whichever
 * action was attached last.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    /// <summary>
    /// Base of the ECG device steps in this file. Like the steps in CommunicationStates.cs, each
    /// holds one entry action: Instance(action) replaces it and returns the same object, and
    /// Initialize runs it, or does nothing when none is set.
    /// </summary>
    internal abstract class ECGActionState : State<ECGStates, ECGStatesAction>
    {
        /// <summary>
        /// The entry action stays null until Instance(action) is called. Running it does not clear
        /// it, so every later Initialize call runs the same action again.
        /// </summary>
        System.Action actionToExecute;

        /// <summary>
        /// Runs the action synchronously on the calling thread. There is no catch, so an exception
        /// thrown by the action reaches whoever called Initialize.
        /// </summary>
        public override void Initialize()
        {
            // A step that never got an action, or got null, is entered without doing anything.
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        /// <summary>
        /// Replaces any earlier action rather than adding to it. Example: step.Instance(a1)
        /// followed by step.Instance(a2) keeps only a2, so Initialize runs a2 and never a1. Passing
        /// null clears the action. Because the method returns this, a caller can attach the action
        /// and pass the step on in a single expression.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Returns the step without changing its action, so an action attached earlier through
        /// Instance(action) stays and still runs on Initialize.
        /// </summary>
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.AddressError.
    /// </summary>
    internal class AddressErrorState : ECGActionState
    {
        /// <summary>
        /// Each step class here overrides only this property. The value is a constant, so every
        /// instance of a class reports the same ECGStates value, whatever action it holds.
        /// </summary>
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.AddressError;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.CheckECGPower.
    /// </summary>
    internal class CheckECGPowerState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.CheckECGPower;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.CheckECGReadyForDataTransferStatus.
    /// </summary>
    internal class CheckECGReadyForDataTransferStatusState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.CheckECGReadyForDataTransferStatus;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.CheckForCRCError.
    /// </summary>
    internal class CheckForCRCErrorState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.CheckForCRCError;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.CheckPasswordProtection.
    /// </summary>
    internal class CheckPasswordProtectionState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.CheckPasswordProtection;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.DaliReadValueResponseTimeout.
    /// </summary>
    internal class DaliReadValueResponseTimeoutState : ECGActionState
    {
        /// <summary>
        /// DaliReadValueResponseTimeout and DaliResponseTimeout are separate values with separate
        /// classes, so a timeout on a read can be told apart from a timeout on another DALI
        /// command.
        /// </summary>
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.DaliReadValueResponseTimeout;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.DaliResponseTimeout.
    /// </summary>
    internal class DaliResponseTimeoutState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.DaliResponseTimeout;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ECGDoesnotMatch.
    /// </summary>
    internal class ECGDoesnotMatchState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ECGDoesnotMatch;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ECGMatch.
    /// </summary>
    internal class ECGMatchingState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // The class name and the reported value differ. A search for ECGMatchingState will
                // not find uses of ECGStates.ECGMatch, and the reverse is also true.
                return ECGStates.ECGMatch;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ECGNotConnected.
    /// </summary>
    internal class ECGNotConnectedState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ECGNotConnected;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ECGProtected.
    /// </summary>
    internal class ECGProtectedState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ECGProtected;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ECGResponseTimeOut.
    /// </summary>
    internal class ECGResponseTimeOutState : ECGActionState
    {
        /// <summary>
        /// ECGResponseTimeOut is a value of its own, distinct from both DALI timeout values above.
        /// </summary>
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ECGResponseTimeOut;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.GetOTPagePassword.
    /// </summary>
    internal class GetOTPagePasswordState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.GetOTPagePassword;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.GetPWD1.
    /// </summary>
    internal class GetPWD1PagePasswordState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.GetPWD1;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.GetPWD2.
    /// </summary>
    internal class GetPWD2PagePasswordState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.GetPWD2;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.GetPermissionMaster.
    /// </summary>
    internal class GetPermissionInSufficientValueInMasterModeState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // The class name and the reported value differ. Look up uses of
                // ECGStates.GetPermissionMaster by the enum value, not by the class name.
                return ECGStates.GetPermissionMaster;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.GetPermissionService.
    /// </summary>
    internal class GetPermissionServiceValueState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.GetPermissionService;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.GetPermissionUser.
    /// </summary>
    internal class GetPermissionUserValueState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.GetPermissionUser;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.InvalidECG.
    /// </summary>
    internal class InvalidECGState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.InvalidECG;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.NFCContentNotSynchronized.
    /// </summary>
    internal class NFCContentNotSynchronizedState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.NFCContentNotSynchronized;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.NFCECGPowerIsOFF.
    /// </summary>
    internal class NFCECGPowerIsOFFState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // Power off and power on each have their own class and value, so a step object for
                // one never reports the other.
                return ECGStates.NFCECGPowerIsOFF;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.NFCECGPowerIsON.
    /// </summary>
    internal class NFCECGPowerIsONState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.NFCECGPowerIsON;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.UnlockPWD1.
    /// </summary>
    internal class PWD1OpenLockState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // The class name and the value differ. The class is PWD1OpenLockState, but it
                // reports ECGStates.UnlockPWD1.
                return ECGStates.UnlockPWD1;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.PasswordMissmatch.
    /// </summary>
    internal class PasswordMismatchState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.PasswordMissmatch;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.PasswordTimeLock.
    /// </summary>
    internal class PasswordTimeLockState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.PasswordTimeLock;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.Program3DIMMPC.
    /// </summary>
    internal class Program3DIMMPCsState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.Program3DIMMPC;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.Programming.
    /// </summary>
    internal class ProgramAllFeaturesState : ECGActionState
    {
        /// <summary>
        /// Reports the general Programming value. The emergency, DALI, parameter and MPC steps
        /// further down each report their own values, so any check against Programming does not
        /// match them.
        /// </summary>
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.Programming;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ProgramDaliSettings.
    /// </summary>
    internal class ProgramDaliSettingsState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramDaliSettings;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ProgrammingEmergency.
    /// </summary>
    internal class ProgramEmergencyModeState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgrammingEmergency;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.Initial.
    /// </summary>
    internal class ProgramInitialState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // Reports ECGStates.Initial. ReadInitialState reports the different value
                // ReadInitial, so the two steps are not interchangeable.
                return ECGStates.Initial;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ProgramMSKMPCInMasterMode.
    /// </summary>
    internal class ProgramMSKMPCinMasterModeState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramMSKMPCInMasterMode;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ProgramNonLockableMPC.
    /// </summary>
    internal class ProgramNonLockableMPCsState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramNonLockableMPC;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ProgramPWD1MPC.
    /// </summary>
    internal class ProgramPWD1MPCsState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramPWD1MPC;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ProgramPWD2MPC.
    /// </summary>
    internal class ProgramPWD2MPCsState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramPWD2MPC;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ProgramParameter.
    /// </summary>
    internal class ProgramParameterState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramParameter;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ProgrammingComplete.
    /// </summary>
    internal class ProgrammingCompleteState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // ProgrammingComplete is distinct from WaitForProgrammingCompleteConfirmation,
                // which has its own class at the end of the file.
                return ECGStates.ProgrammingComplete;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ReadInitial.
    /// </summary>
    internal class ReadInitialState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // ReadInitial is a different value from Initial, which ProgramInitialState
                // reports.
                return ECGStates.ReadInitial;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ReadNFCStatusRegisterForError.
    /// </summary>
    internal class ReadNFCStatusRegisterForErrorState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadNFCStatusRegisterForError;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ReadPreRequisiteDataBeforeProgrammingNonLockableMPC.
    /// </summary>
    internal class ReadPreRequisiteDataBeforeProgrammingNonLockableMPCState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // The four ReadPreRequisiteDataBeforeProgramming steps (NonLockableMPC, OTPageMPC,
                // PWD1MPC, PWD2MPC) each report a distinct value, so none of them can stand in for
                // another.
                return ECGStates.ReadPreRequisiteDataBeforeProgrammingNonLockableMPC;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ReadPreRequisiteDataBeforeProgrammingOTPageMPC.
    /// </summary>
    internal class ReadPreRequisiteDataBeforeProgrammingOTPageMPCState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadPreRequisiteDataBeforeProgrammingOTPageMPC;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ReadPreRequisiteDataBeforeProgrammingPWD1MPC.
    /// </summary>
    internal class ReadPreRequisiteDataBeforeProgrammingPWD1MPCState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadPreRequisiteDataBeforeProgrammingPWD1MPC;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.ReadPreRequisiteDataBeforeProgrammingPWD2MPC.
    /// </summary>
    internal class ReadPreRequisiteDataBeforeProgrammingPWD2MPCState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadPreRequisiteDataBeforeProgrammingPWD2MPC;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.RepeatProgrammingOfNonProgrammedMemoryBanks.
    /// </summary>
    internal class RepeatProgrammingOfNonProgrammedMemoryBanksState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // RepeatProgrammingOfNonProgrammedMemoryBanks has its own value, distinct from
                // Programming and from the per-group program values.
                return ECGStates.RepeatProgrammingOfNonProgrammedMemoryBanks;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.RequestProgrammingPermission.
    /// </summary>
    internal class RequestProgrammingPermissionState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.RequestProgrammingPermission;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.UnlockServicePWD.
    /// </summary>
    internal class UnLockMSKPageServicePasswordState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // Reports UnlockServicePWD, the same value that
                // UnlockMSKPagePageWithDefaultServicePasswordState reports. The reported state
                // alone therefore does not tell these two classes apart; only their class type and
                // attached action differ.
                return ECGStates.UnlockServicePWD;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.UnlockMasterPWD.
    /// </summary>
    internal class UnlockMSKPagePageWithDefaultMasterPasswordState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // UnlockMasterPWD is reported only by this class in this file.
                return ECGStates.UnlockMasterPWD;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.UnlockServicePWD.
    /// </summary>
    internal class UnlockMSKPagePageWithDefaultServicePasswordState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // Shares ECGStates.UnlockServicePWD with UnLockMSKPageServicePasswordState, so
                // MyState gives the same answer for instances of either class.
                return ECGStates.UnlockServicePWD;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.UpdateECGSubdevices.
    /// </summary>
    internal class UpdateECGSubdeviceState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // UpdateECGSubdevices, UpdateNFC3SubDevice and UpdateTagSubdevices are three
                // distinct values with one class each.
                return ECGStates.UpdateECGSubdevices;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.UpdateNFC3SubDevice.
    /// </summary>
    internal class UpdateNFC3SubdeviceState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.UpdateNFC3SubDevice;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.UpdateTagSubdevices.
    /// </summary>
    internal class UpdateTagSubdeviceState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.UpdateTagSubdevices;
            }
        }
    }

    /// <summary>
    /// Step for ECGStates.WaitForProgrammingCompleteConfirmation.
    /// </summary>
    internal class WaitForProgrammingCompleteConfirmationState : ECGActionState
    {
        public override ECGStates MyState
        {
            get
            {
                // WaitForProgrammingCompleteConfirmation is separate from ProgrammingComplete.
                // Like every step here, it does nothing when entered unless an action was attached
                // through Instance(action).
                return ECGStates.WaitForProgrammingCompleteConfirmation;
            }
        }
    }
}
