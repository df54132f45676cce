/*
 * Singleton state that asks the engine for the programming interface's power status, but only for
 * a connected active programmer that implements IDaliUnit. On that path Initialize raises no
 * transition itself, so the machine moves on only when another call runs an action.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class QueryProgrammingInterfacePowerStatusState : State
    {
        private QueryProgrammingInterfacePowerStatusState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.OueryProgrammingInterfacePowerStatus; }
        }
        static State state = new QueryProgrammingInterfacePowerStatusState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            // Any other programmer type, a disconnected one or none skips the query and reports
            // IsPowerOn, so the flow goes on as if power were on.
            if (ProgrammingInterfaceManager.ActiveProgrammer != null && ProgrammingInterfaceManager.ActiveProgrammer.IsConnected && ProgrammingInterfaceManager.ActiveProgrammer is IDaliUnit)
            {
                LogBook.Add(LogCategory.Programming, LogType.Information, "Query Power status of connected programming interface.");
                ProgrammingEngine.Instance.QueryProgrammingInterfacePowerStatus();
            }
            else
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.IsPowerOn);
            }
        }
    }
}
