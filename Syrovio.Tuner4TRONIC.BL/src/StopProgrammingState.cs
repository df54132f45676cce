/*
 * Singleton state for a general stop. It stops ECG connection polling, then stops programming with
 * the StopProgramming action, then resets the engine with false.
 */
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Tools.Logging;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class StopProgrammingState : State
    {
        private StopProgrammingState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.StopProgrammingState; }
        }
        static State state = new StopProgrammingState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            // When the previous state's MyState is already StopProgrammingState, the method
            // returns early, so polling stop, programming stop and reset are skipped. This check
            // compares MyState values, not object references.
            if (FiniteStateMachine.PreviousState.MyState == ProgrammingStates.StopProgrammingState)
            {
                return;
            }
            ProgrammingEngine.Instance.StopPollingForECGConnectionStatus();
            ProgrammingEngine.Instance.StopProgramming(StateMachineAction.StopProgramming);
            ProgrammingEngine.Instance.Reset(false);            
        }
    }
}
