/*
 * Singleton state whose entry switches off the active programmer when one exists, is connected and
 * is powered on. In every other case it passes IsPowerOff straight to the machine's current state.
 * A missing, disconnected or already-off programmer therefore counts as off, with no hardware
 * call.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class PoweroffProgrammingInterfaceState : State
    {
        PoweroffProgrammingInterfaceState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.PoweroffProgrammingInterface; }
        }
        static State state = new PoweroffProgrammingInterfaceState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            // Short-circuiting && keeps IsConnected and IsPowerOn from being read on a null
            // programmer.
            if (ProgrammingInterfaceManager.ActiveProgrammer != null && ProgrammingInterfaceManager.ActiveProgrammer.IsConnected && ProgrammingInterfaceManager.ActiveProgrammer.IsPowerOn)
            {
                LogBook.Add(LogCategory.Programming, LogType.Information, "Switch off programming interface.");
                ProgrammingEngine.Instance.PowerOffProgrammingInterface(true);
            }
            else
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.IsPowerOff);
            }
        }
    }
}
