/*
 * Singleton state for a stop by the user. It stops programming with the StopProgrammingByUser
 * action and then stops ECG connection polling. Unlike StopProgrammingState, it has no re-entry
 * guard, writes no log entry and does not reset the engine.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class StopProgrammingByUserState : State
    {
        private StopProgrammingByUserState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.StopProgrammingByUserState; }
        }
        static State state = new StopProgrammingByUserState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            ProgrammingEngine.Instance.StopProgramming(StateMachineAction.StopProgrammingByUser);
            ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
        }
    }
}
