using System;
using System.Collections.Generic;
using Syrovio.Tools;
using Syrovio.Tools.Logging;

namespace Syrovio.Tuner4TRONIC.BL
{
    using Syrovio.Tuner4TRONIC.Resources.Properties;

    /// <summary>
    /// This class respresent the states in the GUI.
    /// State class has the handling to the Gear
    /// It has the Transitions for transitioning to the new state in the statemachine ie. gear.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "State machine related class are in this file. This is reviewed")]
    abstract class State
    {
        /// <summary>
        /// Holds the Transitions for the current state.
        /// </summary>
        List<Transitions>  transition = new List<Transitions>();

        /// <summary>
        /// This method initilize the current state.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// States that do not override this report Ready. The checks on PreviousState.MyState
        /// depend on each subclass returning its own distinct value.
        /// </summary>
        public virtual ProgrammingStates MyState { get { return ProgrammingStates.Ready; } }
        /// <summary>
        /// Add the set of transitions for a particular state.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="condition"></param>
        /// <param name="nextState"></param>
        public void AddTransition(StateMachineAction action, Func<bool> condition, State nextState)
        {
            // Transitions are kept in insertion order, and nothing stops the same action being
            // added twice. Order of registration therefore decides which entry wins.
            transition.Add(new Transitions(action, condition, nextState));
        }

        /// <summary>
        /// This method run the transition for the current state
        /// </summary>
        /// <param name="action"></param>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public virtual void Run(StateMachineAction action, Object source, Object target)
        {
            // The first transition whose action matches and whose condition holds is taken, and
            // the rest are ignored. An action with no matching entry is a silent no-op that leaves
            // the current state as it is.
            foreach (Transitions tran in transition)
            {
                if (action == tran.Action)
                {
                    // A null condition always passes. A condition returning false lets the search
                    // go on to later entries for the same action.
                    if (tran.Condition == null || tran.Condition())
                    {
                        // Source and Target are written onto the shared singleton instance of the
                        // next state. They stay there until another transition into that state
                        // overwrites them, so each transition replaces the values left by the last
                        // one.
                        tran.NextState.Source = source;
                        tran.NextState.Target = target;
                        // This assignment runs the target's Initialize before Run returns. Code
                        // after a Run call can therefore find CurrentState already several steps
                        // further on.
                        FiniteStateMachine.CurrentState = tran.NextState;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// This method run the transition for the current state
        /// </summary>
        /// <param name="action"></param>
        public virtual void Run(StateMachineAction action) { Run(action, null, null); }

        /// <summary>
        /// This is holds the source object.
        /// </summary>
        public object Source { get; set; }

        /// <summary>
        /// This is holds the traget object.
        /// </summary>
        public object Target { get; set; }
    }

    /// <summary>
    /// This class represents the transitions in the state machine.
    /// </summary>
    class Transitions
    {
        /// <summary>
        /// Condition may be null, and Run treats that as always true.
        /// </summary>
        public Transitions(StateMachineAction action, Func<bool> conditon, State nextState)
        {
            Action = action;
            Condition = conditon;
            NextState = nextState;
        }
        /// <summary>
        /// This property represents the StateMachine Action.
        /// </summary>
        public StateMachineAction Action { get; set; }

        /// <summary>
        /// This property represents the Result of the Command.
        /// </summary>
        public Func<bool> Condition { get; set; }

        /// <summary>
        /// THis property Represent the next State to be transitioned.
        /// </summary>
        public State NextState { get; set; }
    }

    /// <summary>
    /// This state represent Response Mismatch state.
    /// </summary>
    class DaliResponseMismatch : State
    {
        /// <summary>
        /// Constructor for DaliResponseMismatch
        /// </summary>
        private DaliResponseMismatch() { }
        /// <summary>
        /// This is the value that PreviousState checks and state listeners compare against.
        /// </summary>
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.DaliResponseMismatch; }
        }
        /// <summary>
        /// A Static State instance of DaliResponseMismatch.
        /// </summary>
        static State state = new DaliResponseMismatch();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }
        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // Reset(true) is used here and in most error states. ECGResponseTimeOutState and the
            // manual branch of ECGPowerIsON pass false instead.
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent Dali Short Circuit State
    /// </summary>
    class DaliShortCircuit : State
    {
        /// <summary>
        /// Constructor for DaliShortCircuit
        /// </summary>
        private DaliShortCircuit() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.DaliShortCircuit; } }
        /// <summary>
        /// A Static State instance of DaliShortCircuit.
        /// </summary>
        static State state = new DaliShortCircuit();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // The error is logged before polling stops, so the entry is written even if stopping
            // polling changes state.
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_ShortCircuitDetected);
            // Polling is stopped and no Reset is called, so the machine stays in this state until
            // something outside it moves it on.
            ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
        }
    }

    //Gear Software is Protected
    class DeviceProtected : State
    {
        /// <summary>
        /// Constructor for DeviceProtected
        /// </summary>
        private DeviceProtected() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.DeviceProtected; } }
        /// <summary>
        /// A Static State instance of Protected Gear.
        /// </summary>
        static State state = new DeviceProtected();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // The log entry is written before Reset so that it comes ahead of anything Reset
            // causes.
            LogBook.Add(LogCategory.Error, LogType.UI,Resources.IDS_ProtectedProgrammingFailed);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent ResponseTimeOut State
    /// </summary>
    class ECGResponseTimeOutState : State
    {
        /// <summary>
        /// Constructor for ECGResponseTimeOutState
        /// </summary>
        private ECGResponseTimeOutState() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.ECGResponseTimeOut; } }
        /// <summary>
        ///A Private State instance of Response Time out State
        /// </summary>
        static State state = new ECGResponseTimeOutState();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, "ECG Response Time Out");
            // This is one of the few places that passes false to Reset. The other is the manual
            // branch of ECGPowerIsON.
            ProgrammingEngine.Instance.Reset(false);
        }
    }

    /// <summary>
    /// This state represent ECG Is Already ProgrammedState
    /// </summary>
    class ECGIsAlreadyProgrammedState : State
    {
        /// <summary>
        /// Constructor for ECGIsAlreadyProgrammedState
        /// </summary>
        private ECGIsAlreadyProgrammedState() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.ECGIsAlreadyProgrammed; } }
        /// <summary>
        ///A Static State instance of ECG Is Already Programmed State
        /// </summary>
        private static State state = new ECGIsAlreadyProgrammedState();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }
        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_DeviceProgrammedAlready);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent HW Programmer connected State
    /// </summary>
    class HWProgrammerConnected : State
    {
        /// <summary>
        /// Constructor for HWProgrammerConnected
        /// </summary>
        private HWProgrammerConnected() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.HWProgrammerFound; } }
        /// <summary>
        /// A Static State instance of HWProgrammer Connected State
        /// </summary>
        static State state = new HWProgrammerConnected();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }
        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // When the machine re-enters this same state, PreviousState equals CurrentState and
            // the connection log is skipped. That keeps repeat entries from logging the same
            // interface again.
            if (FiniteStateMachine.PreviousState != FiniteStateMachine.CurrentState
                && ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                // Interface types other than these three are not logged, but the search for a
                // luminaire still runs.
                if (ProgrammingInterfaceManager.ActiveProgrammer.InterfaceType == Common.ApplicationConstants.ProgInterfaceType.DALIMagic)
                {
                    LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_ProgrammingInterfaceConnected + ":" + Resources.IDS_ProgrammerDALIMagic);
                }
                else if (ProgrammingInterfaceManager.ActiveProgrammer.InterfaceType == Common.ApplicationConstants.ProgInterfaceType.OT)
                {
                    LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_ProgrammingInterfaceConnected + ":" + Resources.IDS_ProgrammerOT);
                }
                else if (ProgrammingInterfaceManager.ActiveProgrammer.InterfaceType == Common.ApplicationConstants.ProgInterfaceType.NFC_Reader)
                {
                    LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_ProgrammingInterfaceConnected + ":" + Resources.IDS_ProgrammerNFCReader);
                }
            }

            // The search is started from inside Initialize. It only happens if this state
            // registered a SearchForLuminaire transition; otherwise the machine stays here.
            FiniteStateMachine.CurrentState.Run(StateMachineAction.SearchForLuminaire);
        }
    }

    /// <summary>
    /// This state represent HW Programmer missing State
    /// </summary>
    class HWProgrammerMissing : State
    {
        /// <summary>
        /// Constructor for HWProgrammerMissing
        /// </summary>
        private HWProgrammerMissing() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.HWProgrammerMissing; } }
        /// <summary>
        /// A Static State instance of HW Programmer Missing state.
        /// </summary>
        static State state = new HWProgrammerMissing();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // Polling stops with no Reset, so the machine waits here until the interface is
            // detected again from outside.
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_ProgrammingInterfaceDisconnected);
            ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
        }
    }

    class HWProgrammerVersionNotSupported : State
    {
        /// <summary>
        /// Constructor for HWProgrammerVersionNotSupported
        /// </summary>
        private HWProgrammerVersionNotSupported() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.HWProgrammerVersionNotSupported; } }
        /// <summary>
        /// A Static State instance of HWProgrammerVersionNotSupported state.
        /// </summary>
        static State state = new HWProgrammerVersionNotSupported();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // Only polling is stopped, with no log entry and no Reset.
            ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
        }
    }

    /// <summary>
    /// This state represent luminaire connection wrong.
    /// </summary>
    class LuminaireConnectionWrong : State
    {
        /// <summary>
        /// Constructor for LuminaireConnectionWrong
        /// </summary>
        private LuminaireConnectionWrong() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.LuminaireWrongConnection; } }
        /// <summary>
        /// A Static State instance of Luminaire Connection Wrong state.
        /// </summary>
        static State state = new LuminaireConnectionWrong();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_WrongConnection);
            // In auto mode polling starts again so the bench can wait for the connection to be
            // corrected. Other modes reset instead.
            if (ProgrammingEngine.Instance.IsAutoProgramming())
            {
                ProgrammingEngine.Instance.StartPollingForECGConnectionStatus();
            }
            else
            {
                ProgrammingEngine.Instance.Reset(true);
            }
        }
    }

    /// <summary>
    /// This state represent if Luminaire is found state.
    /// </summary>
    class LuminaireFoundState : State
    {
        /// <summary>
        /// Constructor for LuminaireFoundState
        /// </summary>
        private LuminaireFoundState() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.LuminaireFound; } }
        /// <summary>
        /// A Static State instance of Luminaire Found state.
        /// </summary>
        static State state = new LuminaireFoundState();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_LuminaireDetected);
            // Polling is stopped before LuminaireFound runs, so that connection checks do not
            // overlap with the steps that follow.
            ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
            ProgrammingEngine.Instance.LuminaireFound();
        }
    }

    /// <summary>
    /// This state represent if Luminaire is not found state.
    /// </summary>
    class LuminaireNotFound : State
    {
        /// <summary>
        /// Constructor for LuminaireNotFound
        /// </summary>
        private LuminaireNotFound() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.LuminaireNotFound; } }
        /// <summary>
        /// A Static State instance of Luminaire Not Found state.
        /// </summary>
        static State state = new LuminaireNotFound();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }
        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_LuminaireNotFound1);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent if multiple ECGs are found.
    /// </summary>
    class MultipleECGsFound : State
    {
        /// <summary>
        /// Constructor for MultipleECGsFound
        /// </summary>
        private MultipleECGsFound() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.MultipleECGsFound; } }
        /// <summary>
        /// A Static State instance of detected multiple ECGs state.
        /// </summary>
        static State state = new MultipleECGsFound();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }
        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_MultipleECGDetected);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent the Too many Luminaires connected state
    /// </summary>
    class TooManyECGsConnected : State
    {
        /// <summary>
        /// Constructor for TooManyECGsConnected
        /// </summary>
        private TooManyECGsConnected() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.TooManyECGsConnected; } }
        /// <summary>
        /// A Static State instance of Too many ECGs connected state.
        /// </summary>
        static State state = new TooManyECGsConnected();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_TooManyDevicesConnected);
            ProgrammingEngine.Instance.Reset(true);
        }
    }
    /// <summary>
    /// This state is for identifying the no of gears connected.
    /// </summary>
    class IdentifyNoOfGearsConnectedState : State
    {
        /// <summary>
        /// Constructor for IdentifyNoOfGearsConnectedState
        /// </summary>
        private IdentifyNoOfGearsConnectedState() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.SearchGears; } }
        /// <summary>
        /// A Static State instance of Identify Number of Gears Connected.
        /// </summary>
        static State state = new IdentifyNoOfGearsConnectedState();
        
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_SearchingECGsConnected);
            // Only the UI message differs from InquireSNState. Both log the same searching
            // message.
            ProgrammingEngine.Instance.IdentityNumberOfGearsConnected();
        }
    }

    class InquireSNState : State
    {
        /// <summary>
        /// Constructor for InquireSNState
        /// </summary>
        private InquireSNState() { }
        /// <summary>
        /// A Private State instance of Inquire Sn
        /// </summary>
        static State state = new InquireSNState();
        public override ProgrammingStates MyState { get { return ProgrammingStates.InquireSerialNumber; } }

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_SearchingECGsConnected);
            // This logs the same resource string as IdentifyNoOfGearsConnectedState.
            ProgrammingEngine.Instance.InquireSerialNumber();
        }
    }

    /// <summary>
    /// This state represent Addressing State.
    /// </summary>
    class Adresssing : State
    {
        /// <summary>
        /// Constructor for Adresssing
        /// </summary>
        private Adresssing() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.Addressing; } }
        /// <summary>
        /// A Static State instance of Addressing.
        /// </summary>
        static State state = new Adresssing();
        
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // Unlike most states, the engine call comes before the log entry. Any messages
            // addressing writes during the call appear before "addressing started".
            ProgrammingEngine.Instance.StartAddressing();
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_DALIAddressingStarted);
        }
    }

    /// <summary>
    /// This state represent is ECG is not programmed with proper configuration.
    /// </summary>
    class ECGNotMatching : State
    {
        /// <summary>
        /// Constructor for ECGNotMatching
        /// </summary>
        private ECGNotMatching() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.ECGNotMatching; } }
        /// <summary>
        /// A Static State instance of ECG Not Matching state.
        /// </summary>
        static State state = new ECGNotMatching();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_GTINNotMatching1);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent an invalid ECG.
    /// </summary>
    class InvalidECG : State
    {
        /// <summary>
        /// Constructor for InvalidECG
        /// </summary>
        private InvalidECG() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.InvalidECG; } }
        /// <summary>
        /// A Static State instance of Invalid ECG state.
        /// </summary>
        static State state = new InvalidECG();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_InvalidECG);
            ProgrammingEngine.Instance.Reset(true);
        }
    }


    class NFCContentNotSync : State
    {
        /// <summary>
        /// Constructor for NFCContentNotSync
        /// </summary>
        private NFCContentNotSync() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.NFCContentNotSync; } }
        /// <summary>
        /// A Static State instance of NFC Content Not Sync state.
        /// </summary>
        static State state = new NFCContentNotSync();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_ContentNotSync);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent there is error in addressing process.
    /// </summary>
    class AddressError : State
    {
        /// <summary>
        /// Constructor for AddressError
        /// </summary>
        private AddressError() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.AddressError; }
        }
        /// <summary>
        /// A Static State instance of Address Error.
        /// </summary>
        static State state = new AddressError();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_AddressError);
            ProgrammingEngine.Instance.Reset(true);
        }
    }
    /// <summary>
    /// This state checks the ECG power on status.
    /// </summary>
    class CheckECGPowerOnStatus : State
    {
        /// <summary>
        /// Constructor for CheckECGPowerOnStatus
        /// </summary>
        private CheckECGPowerOnStatus() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.CheckECGPowerOnStatus; } }
        /// <summary>
        ///A Private State instance of Check ECG Power On Status
        /// </summary>
        static State state = new CheckECGPowerOnStatus();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // A transition that comes from either stop state does nothing here. This keeps a stop
            // from going straight back into the power check. PreviousState must not be null.
            if (FiniteStateMachine.PreviousState.MyState != ProgrammingStates.StopProgrammingByUserState &&
                                FiniteStateMachine.PreviousState.MyState != ProgrammingStates.StopProgrammingState)
            {
                // When this state is reached from ECGPowerIsON the message is not logged again, so
                // repeated power-on checks write it only once.
                if (FiniteStateMachine.PreviousState.MyState != ProgrammingStates.NFCECGPowerIsON)
                {
                    LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_CheckECGPowerOnStatus);
                }
                // .Value throws if IsNFCECGOn returns a nullable with no value.
                if (ProgrammingEngine.Instance.IsNFCECGOn().Value)
                {
                    // While the ECG is on, the machine moves to ECGPowerIsON. That state checks
                    // again and can come back through this action, so in auto mode the two states
                    // keep alternating until power is off or a stop intervenes.
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.NFCECGPowerIsON);
                }
                else
                {
                    // Once power is off, the machine carries on to the configuration-match step.
                    FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireConfigurationMatch);
                }
            }
        }
    }

    /// <summary>
    /// This state represent ECG power is on.
    /// </summary>
    class ECGPowerIsON : State
    {
        /// <summary>
        /// Constructor for ECGPowerIsON
        /// </summary>
        private ECGPowerIsON() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.NFCECGPowerIsON; } }
        /// <summary>
        ///A Private State instance of ECG Power Is On
        /// </summary>
        static State state = new ECGPowerIsON();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // Same stop guard as in CheckECGPowerOnStatus, so a stop breaks the power re-check
            // loop.
            if (FiniteStateMachine.PreviousState.MyState != ProgrammingStates.StopProgrammingByUserState &&
                                FiniteStateMachine.PreviousState.MyState != ProgrammingStates.StopProgrammingState)
            {
                if (ProgrammingEngine.Instance.IsAutoProgramming())
                {
                    // .Value throws if the result has no value. The same action names as
                    // CheckECGPowerOnStatus are used, but where they lead depends on this state's
                    // own transition table.
                    if (ProgrammingEngine.Instance.IsNFCECGOn().Value)
                    {
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.NFCECGPowerIsON);
                    }
                    else
                    {
                        FiniteStateMachine.CurrentState.Run(StateMachineAction.LuminaireConfigurationMatch);
                    }
                }
                else
                {
                    // Outside auto mode there is no re-checking loop, and the state resets with
                    // false.
                    ProgrammingEngine.Instance.Reset(false);
                }
            }
        }
    }


    /// <summary>
    /// This state represent programming failed because the ECG power is on.
    /// </summary>
    class ProgrammingFailed_NFCECGPowerIsON : State
    {
        /// <summary>
        /// Constructor for ProgrammingFailed_NFCECGPowerIsON
        /// </summary>
        private ProgrammingFailed_NFCECGPowerIsON() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.ProgrammingFailed_NFCECGPowerIsON; } }
        /// <summary>
        ///A Private State instance of Programming Failed ECG Power Is On
        /// </summary>
        static State state = new ProgrammingFailed_NFCECGPowerIsON();
        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_ProgrammingFailed_NFCECGPowerIsON);
            // The log entry above is written even after a stop. Only the Reset is skipped.
            if (FiniteStateMachine.PreviousState.MyState != ProgrammingStates.StopProgrammingByUserState &&
                                FiniteStateMachine.PreviousState.MyState != ProgrammingStates.StopProgrammingState)
            {
                // Reset is skipped only when the previous state was ProgrammingFinishedError and
                // the engine is in neither auto nor manual mode.
                if (FiniteStateMachine.PreviousState.MyState != ProgrammingStates.ProgrammingFinishedError ||
                    ProgrammingEngine.Instance.IsAutoProgramming() ||
                    ProgrammingEngine.Instance.IsManualProgramming())
                {
                    ProgrammingEngine.Instance.Reset(true);
                }
            }
        }
    }

    /// <summary>
    /// This state represent Luminaire not matching with Configuration.
    /// </summary>
    class LuminaireNotMatching : State
    {
        /// <summary>
        /// Constructor for LuminaireNotMatching
        /// </summary>
        private LuminaireNotMatching() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.LuminaireNotMatching; } }
        /// <summary>
        /// A Static State instance of Luminaire Not Matching.
        /// </summary>
        static State state = new LuminaireNotMatching();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_LuminConfigNotMatching);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent permanent password mismatch error.
    /// </summary>
    class PasswordMismatch : State
    {
        /// <summary>
        /// Constructor for PasswordMismatch
        /// </summary>
        private PasswordMismatch() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.PasswordMismatch; } }
        /// <summary>
        /// A Static State instance of Password Mismatch.
        /// </summary>
        static State state = new PasswordMismatch();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_ProgrammingFailed);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent transient password mismatch error.
    /// </summary>
    class PasswordTimeLock : State
    {
        /// <summary>
        /// Constructor for PasswordTimeLock
        /// </summary>
        private PasswordTimeLock() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.PasswordTimeLock; } }
        /// <summary>
        /// A Static State instance of Password Mismatch transient.
        /// </summary>
        static State state = new PasswordTimeLock();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_ProgrammingFailed1);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent the test sequence of the programming.
    /// </summary>
    class Programming : State
    {
        /// <summary>
        /// Constructor for Programming
        /// </summary>
        private Programming() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.Programming; } }
        static State state = new Programming();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_ProgrammingStarted);
            // The interface is reset and polling stopped before writing, so the configuration
            // transfer does not overlap with connection polling.
            ProgrammingEngine.Instance.CurrentProgrammingInterfaceReset();
            ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
            ProgrammingEngine.Instance.ProgramingConfigurationToDevice();
        }
    }

    /// <summary>
    /// This state represent the DeviceIdentification.
    /// </summary>
    class DeviceIdentification : State
    {
        /// <summary>
        /// Constructor for DeviceIdentification
        /// </summary>
        private DeviceIdentification() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.DeviceIdentification; } }
        /// <summary>
        /// A Static State instance of Device Identification.
        /// </summary>
        static State state = new DeviceIdentification();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }


        public override void Initialize()
        {
            
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_DeviceIdentification1);
            // DeviceIdentification is logged before StartDeviceIdentification(true) runs, so the
            // entry comes before anything the call writes.
            ProgrammingEngine.Instance.StartDeviceIdentification(true);
        }
    }

    /// <summary>
    /// This state represent the Map Luminaire Configuration.
    /// </summary>
    class MapLuminaireConfiguration : State
    {
        /// <summary>
        /// Constructor for MapLuminaireConfiguration
        /// </summary>
        private MapLuminaireConfiguration() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.MapLuminaireConfiguration; } }
        /// <summary>
        /// A Static State instance of Map Luminaire Configuration.
        /// </summary>
        static State state = new MapLuminaireConfiguration();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }


        public override void Initialize()
        {

            // This message is a literal, unlike most states, which use resource strings.
            LogBook.Add(LogCategory.Information, LogType.UI, "Mapping Configuration...");
            ProgrammingEngine.Instance.StartMappingLuminaireConfiguration();
        }
    }

    /// <summary>
    /// This state represent the Failed mapping Luminaire Configuration.
    /// </summary>
    class MapLuminaireConfigurationFailedState : State
    {
        /// <summary>
        /// Constructor for MapLuminaireConfigurationFailedState
        /// </summary>
        private MapLuminaireConfigurationFailedState() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.MapLuminaireConfigurationFailed; } }
        /// <summary>
        /// A Static State instance of Map Luminaire Configuration Failed.
        /// </summary>
        static State state = new MapLuminaireConfigurationFailedState();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        public override void Initialize()
        {

            LogBook.Add(LogCategory.Information, LogType.UI, "Map configuration is failed");
            ProgrammingEngine.Instance.Reset(true);

        }
    }

    /// <summary>
    /// This state represent if programming test failed.
    /// </summary>
    class ProgrammingVerificationFailed : State
    {
        /// <summary>
        /// Constructor for ProgrammingVerificationFailed
        /// </summary>
        private ProgrammingVerificationFailed() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.VerificatonFailed; } }
        /// <summary>
        /// A Static State instance of Programming Verification Failed state.
        /// </summary>
        static State state = new ProgrammingVerificationFailed();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_ProgrammingVerificationError);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent if Programming is finished with error state
    /// </summary>
    class ProgrammingFinishedError : State
    {
        /// <summary>
        /// Constructor for ProgrammingFinishedError
        /// </summary>
        private ProgrammingFinishedError() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.ProgrammingFinishedError; } }
        /// <summary>
        /// A Static State instance of Programming Error state.
        /// </summary>
        static State state = new ProgrammingFinishedError();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // Re-entering this state outside auto and manual mode returns early. That avoids
            // logging the error twice and a second stop and reset.
            if (FiniteStateMachine.PreviousState.MyState == ProgrammingStates.ProgrammingFinishedError &&
                !ProgrammingEngine.Instance.IsAutoProgramming() &&
                !ProgrammingEngine.Instance.IsManualProgramming())
            {
                return;
            }
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_ProgrammingFinishedWithError);

            // StopProgramming is called before Reset(true), so the programming run is ended before
            // the engine is reset.
            ProgrammingEngine.Instance.StopProgramming(StateMachineAction.StopProgramming);
            ProgrammingEngine.Instance.Reset(true);
        }
    }

    /// <summary>
    /// This state represent if Programming is finished and Sucessful.
    /// </summary>
    class LuminaireProgrammingFinishedSuccesfully : State
    {
        /// <summary>
        /// Constructor for LuminaireProgrammingFinishedSuccesfully
        /// </summary>
        private LuminaireProgrammingFinishedSuccesfully() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.ProgrammingFinishedSuccess; } }
        /// <summary>
        /// A Static State instance of Successfully Programming Finished.
        /// </summary>
        static State state = new LuminaireProgrammingFinishedSuccesfully();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_FinishedSuccessfully);
            // The batch limit is checked before the auto or manual follow-up, so a full batch
            // stops the run whichever mode is active.
            if (ProgrammingEngine.Instance.HasMaxBatchSizeReached())
            {
                // This assigns the state directly instead of going through Run. It does not depend
                // on a registered transition, and MaxBatchSizeReached.Initialize runs at once,
                // before the stop calls below.
                FiniteStateMachine.CurrentState = MaxBatchSizeReached.Instance();
                ProgrammingEngine.Instance.StopProgramming(StateMachineAction.StopProgramming);
                ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
                // Together with MaxBatchSizeReached.Initialize, this logs the batch-completed
                // message twice: once there as a warning and once here under the UI log type.
                LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_LuminaireBatchCompleted);
            }
            else if (ProgrammingEngine.Instance.IsAutoProgramming())
            {
                // Auto mode waits for the finished luminaire to be removed before the next cycle.
                // Manual mode resets and starts again right away.
                FiniteStateMachine.CurrentState.Run(StateMachineAction.WaitforLuminaireToBeRemoved);
            }
            else if (ProgrammingEngine.Instance.IsManualProgramming())
            {
                // Reset runs before Manual_Start, so the new cycle begins from a reset engine.
                ProgrammingEngine.Instance.Reset(true);
                FiniteStateMachine.CurrentState.Run(StateMachineAction.Manual_Start);
            }
        }
    }


    /// <summary>
    /// This state represent if Programming is finished with warnings.
    /// </summary>
    class LuminaireProgrammingFinishedSuccesfullyWithWarning : State
    {
        /// <summary>
        /// Constructor for LuminaireProgrammingFinishedSuccesfullyWithWarning
        /// </summary>
        private LuminaireProgrammingFinishedSuccesfullyWithWarning() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.ProgrammingFinishedWarning; } }
        /// <summary>
        /// A Static State instance of Successfully Programming Finished With Warning.
        /// </summary>
        static State state = new LuminaireProgrammingFinishedSuccesfullyWithWarning();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_ProgrammingFinishedWithWarning);
			// Same batch-limit handling as a clean success, including setting the state directly
			// and logging the completion message twice.
			if (ProgrammingEngine.Instance.HasMaxBatchSizeReached())
            {
                FiniteStateMachine.CurrentState = MaxBatchSizeReached.Instance();
                ProgrammingEngine.Instance.StopProgramming(StateMachineAction.StopProgramming);
                ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
                LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_LuminaireBatchCompleted);
            }
            else if (ProgrammingEngine.Instance.IsAutoProgramming())
            {
                // Unlike a clean success, auto mode here resets, stops programming and polling,
                // then falls back to Manual_Start rather than waiting for removal. A warning
                // result ends the automatic sequence.
                ProgrammingEngine.Instance.Reset(true);
                ProgrammingEngine.Instance.StopProgramming(StateMachineAction.StopProgramming);
                ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
                FiniteStateMachine.CurrentState.Run(StateMachineAction.Manual_Start);
            }
            else if (ProgrammingEngine.Instance.IsManualProgramming())
            {
                ProgrammingEngine.Instance.Reset(true);
                FiniteStateMachine.CurrentState.Run(StateMachineAction.Manual_Start);
            }
        }
    }

    /// <summary>
    /// This state represent if Batch Reached max size.
    /// </summary>
    class MaxBatchSizeReached : State
    {
        /// <summary>
        /// Constructor for MaxBatchSizeReached
        /// </summary>
        private MaxBatchSizeReached() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.MaxBatchSizeReached; } }
        /// <summary>
        /// A Static State instance of Maximum Batch Size Reached.
        /// </summary>
        static State state = new MaxBatchSizeReached();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // Only a log entry is written. The calling state does the stop and polling shutdown
            // after this returns.
            LogBook.Add(LogCategory.Information, LogType.Warning, Resources.IDS_LuminaireBatchCompleted);
        }
    }

    /// <summary>
    /// This state represent if more than batch size luminaires connected.
    /// </summary>
    class ConnectedLuminaireCountExceedsBatchSize : State
    {
        /// <summary>
        /// Constructor for ConnectedLuminaireCountExceedsBatchSize
        /// </summary>
        private ConnectedLuminaireCountExceedsBatchSize() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.ConnectedLuminaireCountExceedsBatchSize; } }
        /// <summary>
        /// A Static State instance of Connected Luminaire Exceeded Batch Size.
        /// </summary>
        static State state = new ConnectedLuminaireCountExceedsBatchSize();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Error, LogType.UI, Resources.IDS_LuminaireCountExceedsBatchsize);
            // The batch is not counted past its limit, and the machine resets at once.
            ProgrammingEngine.Instance.Reset(true);
        }
    }


    /// <summary>
    /// This state represent if Programming is finished and Sucessful.
    /// </summary>
    class ECGProgrammingFinishedSuccesfully : State
    {
        /// <summary>
        /// Constructor for ECGProgrammingFinishedSuccesfully
        /// </summary>
        private ECGProgrammingFinishedSuccesfully() { }
        /// <summary>
        /// This reports Programming, not a finished value. Listeners and PreviousState checks
        /// cannot tell it apart from the Programming state.
        /// </summary>
        public override ProgrammingStates MyState { get { return ProgrammingStates.Programming; } }
        /// <summary>
        /// A Static State instance of Successfully Programming Finished.
        /// </summary>
        static State state = new ECGProgrammingFinishedSuccesfully();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Information, LogType.UI, Resources.IDS_FinishedSuccessfully);
        }
    }
    /// <summary>
    /// This state represent the validation of the programming.
    /// </summary>
    class ProgrammingValidation : State
    {
        /// <summary>
        /// Constructor for ProgrammingValidation
        /// </summary>
        private ProgrammingValidation() { }
        public override ProgrammingStates MyState { get { return ProgrammingStates.ProgrammingValidation; } }
        /// <summary>
        /// A Static State instance of  ProgrammingValidation.
        /// </summary>
        static State state = new ProgrammingValidation();

        /// <summary>
        /// Static Method for creating the State Instance
        /// </summary>
        /// <returns></returns>
        public static State Instance()
        {
            return state;
        }

        /// <summary>
        /// State Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // Like Programming but without the interface reset or a log entry. The configuration
            // is written again with polling stopped.
            ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
            ProgrammingEngine.Instance.ProgramingConfigurationToDevice();
        }
    }
}
