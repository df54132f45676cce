using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// First attempt to power the programming interface. Its condition is the same as in
    /// RetryPoweronProgrammingInterfaceState; a missing or disconnected programmer goes on here
    /// but fails there.
    /// </summary>
    internal class PoweronProgrammingInterfaceState : State
    {
        PoweronProgrammingInterfaceState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.PoweronProgrammingInterface; }
        }
        static State state = new PoweronProgrammingInterfaceState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            // The power-on request is sent only when a programmer exists, is connected and is not
            // yet powered.
            if(ProgrammingInterfaceManager.ActiveProgrammer != null && ProgrammingInterfaceManager.ActiveProgrammer.IsConnected && !ProgrammingInterfaceManager.ActiveProgrammer.IsPowerOn)
            {
                LogBook.Add(LogCategory.Programming, LogType.Information, "Power on connected programming interface.");
                ProgrammingEngine.Instance.PowerOnProgrammingInterface();
            }
            else
            {
                // A missing, disconnected or already powered programmer is treated as powered, so
                // the flow can go on without sending anything to the hardware.
                FiniteStateMachine.CurrentState.Run(StateMachineAction.IsPowerOn);
            }

        }
    }
}
