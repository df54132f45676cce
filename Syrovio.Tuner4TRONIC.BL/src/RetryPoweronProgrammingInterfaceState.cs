/*
 * Singleton state for a second power-on attempt. On entry it either switches on a connected,
 * unpowered programmer through the engine or reports a power action to the state machine at once.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class RetryPoweronProgrammingInterfaceState : State
    {
        RetryPoweronProgrammingInterfaceState() : base() { }
        public override ProgrammingStates MyState
        {
            // MyState returns PoweronProgrammingInterface, the same value as the first power-on
            // state, so code that checks MyState sees both attempts as one state.
            get { return ProgrammingStates.PoweronProgrammingInterface; }
        }
        static State state = new RetryPoweronProgrammingInterfaceState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            // Only this branch leaves the next transition to the engine; the else branch runs one
            // immediately.
            if (ProgrammingInterfaceManager.ActiveProgrammer != null && ProgrammingInterfaceManager.ActiveProgrammer.IsConnected && !ProgrammingInterfaceManager.ActiveProgrammer.IsPowerOn)
            {
                LogBook.Add(LogCategory.Programming, LogType.Information, "Power on connected programming interface.");
                ProgrammingEngine.Instance.PowerOnProgrammingInterface();
            }
            else
            {
                // A programmer that is already powered reports IsPowerOn at once. With no
                // programmer, or a disconnected one, the retry reports IsPowerOff and so reaches
                // the failure state.
                FiniteStateMachine.CurrentState.Run(ProgrammingInterfaceManager.ActiveProgrammer != null && ProgrammingInterfaceManager.ActiveProgrammer.IsConnected ? StateMachineAction.IsPowerOn : StateMachineAction.IsPowerOff);
            }
        }
    }
}
