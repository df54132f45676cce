/*
 * Defines one small state class per ECGStates value, each deriving from State<ECGStates,
 * ECGStatesAction> and differing only in the enum value its MyState property returns. A caller
 * configures a state by calling Instance(action), which stores a parameterless callback in the
 * object and hands the same object back, so the call can sit inline wherever a state object is
 * expected. When Initialize is later called, the state runs the stored callback if one was set and
 * otherwise does nothing. Instance() with no argument returns the object unchanged, keeping
 * whatever callback an earlier call stored. None of the code here chooses a next state; each class
 * only pairs an enum value with a callback.
 */
using System;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    /// <summary>
    /// Step reported as ECGStates.UnlockMasterPWD. Its members show the pattern that every class
    /// below repeats: one callback field, a constant MyState, an Initialize that runs the callback,
    /// and two Instance overloads. The notes given here on those members apply to each of the later
    /// classes as well.
    /// </summary>
    internal class UnLockMSKPageMasterPasswordState : State<ECGStates, ECGStatesAction>
    {
        /// <summary>
        /// Callback run on entry, private by default and per object. No constructor is declared, so
        /// a new object starts with null here; Instance(action) overwrites it, and passing null
        /// there clears it so that Initialize becomes a no-op.
        /// </summary>
        System.Action actionToExecute;
        /// <summary>
        /// Returns a fixed enum value with no backing field and no side effects, so reading it is
        /// cheap and never depends on whether a callback was stored.
        /// </summary>
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.UnlockMasterPWD;
            }
        }

        /// <summary>
        /// Runs the callback on every call, not only the first: after Instance(() =&gt; count++),
        /// two Initialize calls leave count at 2. With no callback stored it returns without
        /// effect. An exception thrown by the callback is not caught here and reaches whoever
        /// called Initialize.
        /// </summary>
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        /// <summary>
        /// Stores the callback and returns this same object, not a new one, so the result can be
        /// passed straight on where a state is expected. Calling it again on an object already
        /// handed out replaces the earlier callback for every holder of that reference.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Returns the object without touching its callback, so a handler stored by an earlier
        /// Instance(action) call still runs; on a fresh object Initialize will do nothing. Being
        /// internal in an internal class, it is reachable only inside this assembly, as is the
        /// public overload in practice.
        /// </summary>
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.UnlockPWD2, built on the same single-action pattern as
    /// UnLockMSKPageMasterPasswordState.
    /// </summary>
    internal class PWD2OpenLockState : State<ECGStates, ECGStatesAction>
    {
        /// <summary>
        /// Callback for the UnlockPWD2 step, held separately from the one in
        /// UnLockMSKPageMasterPasswordState, so configuring one object never affects the other.
        /// </summary>
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.UnlockPWD2;
            }
        }

        /// <summary>
        /// Initialize returns only when the callback returns; nothing here waits for work that the
        /// callback may start elsewhere.
        /// </summary>
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        /// <summary>
        /// A lambda passed here keeps the variables it captured alive for as long as this object
        /// holds it.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.PWD1PagePasswordLock, with the same pattern as UnLockMSKPageMasterPasswordState.
    /// </summary>
    internal class PWD1PagePasswordLockSate : State<ECGStates, ECGStatesAction>
    {
        /// <summary>
        /// Callback for the PWD1PagePasswordLock step; it stays null until Instance(action) is
        /// called with a non-null handler.
        /// </summary>
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.PWD1PagePasswordLock;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }


        /// <summary>
        /// Setting a callback after Initialize has already run does not run it now; it takes effect
        /// on the next Initialize call.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.PWD2PagePasswordLock. Apart from that value it matches
    /// PWD1PagePasswordLockSate, so the two objects are told apart only by MyState and by the
    /// callback each was given.
    /// </summary>
    internal class PWD2PagePasswordLockSate : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.PWD2PagePasswordLock;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        /// <summary>
        /// Returns this, so one object configured here and registered twice shares a single
        /// callback between both uses.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step reported as ECGStates.QueryDaliLock; the class name and the enum member are worded
    /// differently, so code matching on MyState must use QueryDaliLock.
    /// </summary>
    internal class QueryDaliLockStatusSate : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.QueryDaliLock;
            }
        }

        /// <summary>
        /// With no callback stored, entering this step does nothing at all, since the class holds
        /// no other behaviour.
        /// </summary>
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.QueryDaliSettings. Whatever the step does is supplied by the callback
    /// passed to Instance(action); the class adds only the enum value.
    /// </summary>
    internal class QueryDaliSettingsState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.QueryDaliSettings;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.ReadComplete. Entering it twice runs its callback twice, so a callback
    /// that reports completion should tolerate being called again.
    /// </summary>
    internal class ReadCompleteState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadComplete;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }
        /// <summary>
        /// Overwrites any callback stored earlier; only the most recent handler runs on the next
        /// Initialize.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.ReadNFCStatusRegister, following the same store-then-run pattern.
    /// </summary>
    internal class ReadNFCStatusRegisterState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadNFCStatusRegister;
            }
        }

        /// <summary>
        /// The null check lets the object be created and registered before any handler exists.
        /// </summary>
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }


    }

    /// <summary>
    /// Step for ECGStates.ReadNFCv2TOC; its callback runs synchronously on the thread that calls
    /// Initialize.
    /// </summary>
    internal class ReadNFCv2TOCState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadNFCv2TOC;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.ReadConfiguration, distinct from
    /// ReadConfigurationSupportsAddressedModeState below, which reports a different enum value.
    /// </summary>
    internal class ReadConfigurationState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadConfiguration;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }


    }

    /// <summary>
    /// Step reported as ECGStates.ReadConfigurationInAddressedMode, not a value carrying the class
    /// name, so lookups by MyState must use that member.
    /// </summary>
    internal class ReadConfigurationSupportsAddressedModeState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadConfigurationInAddressedMode;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Hands back the object as configured; use it when the callback was set earlier and must
        /// be kept.
        /// </summary>
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }


    }

    /// <summary>
    /// Step reported as ECGStates.ForceMemoryBankUpdateState; here the enum member itself keeps the
    /// State suffix.
    /// </summary>
    internal class ForceMemoryBankUpdateState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ForceMemoryBankUpdateState;
            }
        }

        /// <summary>
        /// Runs the stored handler once per call; no flag records that it has already run.
        /// </summary>
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }


    }

    /// <summary>
    /// Step for ECGStates.ReadAllMemoryBanks; the callback field is not readonly, so it can be
    /// changed between runs.
    /// </summary>
    internal class ReadAllMemoryBanksState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadAllMemoryBanks;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }


    }

    /// <summary>
    /// Step reported as ECGStates.NoMemoryBanksToBeRead, a name worded differently from the class.
    /// </summary>
    internal class NoMemoryBankToReadState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.NoMemoryBanksToBeRead;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }


    }

    /// <summary>
    /// Step for ECGStates.ReadMonitoringDataComplete; unlike most classes here its name has no
    /// State suffix, but it derives from the same base.
    /// </summary>
    internal class ReadMonitoringDataComplete : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadMonitoringDataComplete;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }


    }

    /// <summary>
    /// Step for ECGStates.ReadMonitoringDataMemoryBank.
    /// </summary>
    internal class ReadMonitoringDataMemoryBankState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadMonitoringDataMemoryBank;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        /// <summary>
        /// Passing null stores null, and Initialize then skips the call instead of failing.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }


    }

    /// <summary>
    /// Step reported as ECGStates.UnlockMonitoringDataMemoryBank, although the class name begins
    /// with Read; match on the enum value, not the name.
    /// </summary>
    internal class ReadMemoryBankToUnlockMonitoringDataState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.UnlockMonitoringDataMemoryBank;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }


    }

    /// <summary>
    /// Step for ECGStates.ReadControlRegister, with the same single-callback members as the classes
    /// above.
    /// </summary>
    internal class ReadControlRegisterState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadControlRegister;
            }
        }
        /// <summary>
        /// A callback exception propagates out of Initialize unchanged, since nothing here catches
        /// it.
        /// </summary>
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step reported as ECGStates.ECGIsProgrammedAlready; the word order differs from the class
    /// name.
    /// </summary>
    internal class ECGIsAlreadyProgrammedState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ECGIsProgrammedAlready;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }


    }

    /// <summary>
    /// Step for ECGStates.UpdateECGDaliProperties; compare UpdateTagDaliPropertiesState, which
    /// reports a separate value.
    /// </summary>
    internal class UpdateECGDaliPropertiesState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.UpdateECGDaliProperties;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        /// <summary>
        /// Stores the handler and returns the same instance so the call can be chained.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.UpdateTagDaliProperties, kept apart from the ECG-side update step by its
    /// MyState value.
    /// </summary>
    internal class UpdateTagDaliPropertiesState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.UpdateTagDaliProperties;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.UpdateTagPassword.
    /// </summary>
    internal class UpdateTagPasswordState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;

        public override ECGStates MyState
        {
            get
            {
                return ECGStates.UpdateTagPassword;
            }
        }

        /// <summary>
        /// Nothing happens on entry unless Instance(action) stored a non-null callback first.
        /// </summary>
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }


    /// <summary>
    /// Step for ECGStates.ReadFailed; as with every class here, any reporting on entry comes from
    /// the stored callback alone.
    /// </summary>
    internal class ReadFailedState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;

        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadFailed;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.CRCErrorDetectedInMemoryBank, distinct from
    /// CheckStatusRegisterForCRCErrorState further down.
    /// </summary>
    internal class CRCErrorDetectedInMemoryBankState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;

        public override ECGStates MyState
        {
            get
            {
                return ECGStates.CRCErrorDetectedInMemoryBank;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.ReadCancelled.
    /// </summary>
    internal class ReadCancelledState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;

        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadCancelled;
            }
        }

        /// <summary>
        /// Running it again after a cancellation runs the callback again; the class keeps no record
        /// of earlier entries.
        /// </summary>
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.ReadProperty, paired by name with WritePropertyState but holding its own
    /// callback.
    /// </summary>
    internal class ReadPropertyState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadProperty;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.WriteProperty.
    /// </summary>
    internal class WritePropertyState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.WriteProperty;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.WriteMonitoringDataParameter.
    /// </summary>
    internal class WriteMonitoringDataParameterState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.WriteMonitoringDataParameter;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }
        /// <summary>
        /// The returned reference is this object, so later changes to its callback are seen
        /// wherever it was passed.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step reported as ECGStates.ScanningECGDetails, a form of the name different from the class.
    /// </summary>
    internal class ScanECGDetailsState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ScanningECGDetails;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.StopProgramming; compare TerminateProgrammingState, which reports
    /// ProgrammingTerminated.
    /// </summary>
    internal class StopProgrammingState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.StopProgramming;
            }
        }
        /// <summary>
        /// Initialize returns when the callback returns, whatever the callback does.
        /// </summary>
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.TDCFActivate, with the same members as the other states.
    /// </summary>
    internal class TDCFActivateState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.TDCFActivate;
            }
        }
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step reported as ECGStates.ProgrammingTerminated rather than a value named after the class.
    /// </summary>
    internal class TerminateProgrammingState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgrammingTerminated;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }


    /// <summary>
    /// Step for ECGStates.UnLockDaliSettings.
    /// </summary>
    internal class UnLockDaliSettingsState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.UnLockDaliSettings;
            }
        }

        /// <summary>
        /// Without a stored callback, entering this step has no effect.
        /// </summary>
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.VerificationFailed; the class name has no State suffix.
    /// </summary>
    internal class VerificationFailed : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.VerificationFailed;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step reported as ECGStates.VerifySuccessfull, which is spelled differently from the class
    /// name.
    /// </summary>
    internal class VerificationSuccessfullState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.VerifySuccessfull;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step reported as ECGStates.Verification, the plain member name, not one derived from
    /// VerifyProgramming.
    /// </summary>
    internal class VerifyProgrammingState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;

        public override ECGStates MyState
        {
            get
            {
                return ECGStates.Verification;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        /// <summary>
        /// Stores the handler that runs when the verification step is entered, replacing any
        /// earlier one.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step for ECGStates.WrongConnection.
    /// </summary>
    internal class WrongConnectionState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;

        public override ECGStates MyState
        {
            get
            {
                return ECGStates.WrongConnection;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }

    }

    /// <summary>
    /// Step reported as ECGStates.GetMasterPWD, a shorter name than the class.
    /// </summary>
    internal class GetMSKPageMasterPWDState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;

        public override ECGStates MyState
        {
            get
            {
                return ECGStates.GetMasterPWD;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step reported as ECGStates.GetServicePWD, the counterpart value to GetMasterPWD above.
    /// </summary>
    internal class GetMSKPageServicePWDState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;

        public override ECGStates MyState
        {
            get
            {
                return ECGStates.GetServicePWD;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step reported as ECGStates.PresentRFPWD; see also the TOC and status-register variants
    /// below, which report their own values.
    /// </summary>
    internal class PresentRFPasswordState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.PresentRFPWD;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }


    /// <summary>
    /// Step reported as ECGStates.RFPasswordMisMatch, whose casing differs from the class name.
    /// </summary>
    internal class RFPasswordMismatchState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.RFPasswordMisMatch;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.CheckStatusRegisterForCRCError, separate from
    /// CRCErrorDetectedInMemoryBankState.
    /// </summary>
    internal class CheckStatusRegisterForCRCErrorState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.CheckStatusRegisterForCRCError;
            }
        }
        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.SwitchToAddressedModeProgramming; the reading variant below reports a
    /// different value.
    /// </summary>
    internal class SwitchToAddressedModeProgrammingState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.SwitchToAddressedModeProgramming;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.SwitchToAddressedModeReading.
    /// </summary>
    internal class SwitchToAddressedModeReadingState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.SwitchToAddressedModeReading;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.ProgramGFMPageMPC.
    /// </summary>
    internal class ProgramGFMPageMPCState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;

        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramGFMPageMPC;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }


    /// <summary>
    /// Step reported as ECGStates.ProgrammingFailedDueToInsufficeintPermission. The next class
    /// returns the same value, so MyState alone does not say which of the two objects is in use.
    /// </summary>
    internal class ProgrammingFailedDueToInsufficientPermission : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;

        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgrammingFailedDueToInsufficeintPermission;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Reports the same ProgrammingFailedDueToInsufficeintPermission value as the class above while
    /// keeping its own callback field; the two differ only in the handler each is given.
    /// </summary>
    internal class ProgrammingFailedDueToInsufficientPermissionStateInstance : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgrammingFailedDueToInsufficeintPermission;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step reported as ECGStates.PresentTOCRFPWD.
    /// </summary>
    internal class PresentTOCRFPasswordState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.PresentTOCRFPWD;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step reported as ECGStates.PresentStatusRegRFPWD, a shortened form of the class name.
    /// </summary>
    internal class PresentStatusRegisterRFPasswordState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.PresentStatusRegRFPWD;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step for ECGStates.ReadFailedDueToInsufficientPermission, kept apart from ReadFailedState by
    /// its enum value.
    /// </summary>
    internal class ReadFailedDueToInsufficientPermissionState : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadFailedDueToInsufficientPermission;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step reported as ECGStates.UpdateDalisequenceToBeProgrammedQueueForVerification; the enum
    /// member adds Queue and uses a lower-case s in sequence.
    /// </summary>
    internal class UpdateDaliSequenceToBeProgrammedForVerification : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.UpdateDalisequenceToBeProgrammedQueueForVerification;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step reported as ECGStates.DaliPreProcessingInitialState; compare
    /// ProgramPreProcessingDaliCommands below, which reports ProgramPreprocessingDaliCommands.
    /// </summary>
    internal class ProgramPreProcessingDaliCommandsInitial : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.DaliPreProcessingInitialState;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }

    /// <summary>
    /// Step reported as ECGStates.ProgramPreprocessingDaliCommands, with a lower-case p in
    /// processing unlike the class name.
    /// </summary>
    internal class ProgramPreProcessingDaliCommands : State<ECGStates, ECGStatesAction>
    {
        System.Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramPreprocessingDaliCommands;
            }
        }

        public override void Initialize()
        {
            if (actionToExecute != null)
            {
                actionToExecute();
            }
        }

        /// <summary>
        /// Stores the handler for this step and returns the same object, exactly as the other
        /// states do.
        /// </summary>
        public State<ECGStates, ECGStatesAction> Instance(System.Action action)
        {
            actionToExecute = action;
            return this;
        }
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }
}
