/*
 * Singleton state that logs its entry and starts the engine's reset of the monitoring-data error
 * counters. Initialize raises no transition itself, so leaving this state relies on the engine or
 * another caller running an action.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class ResetMonitoringDataParameterErrorCounterState : State
    {
        ResetMonitoringDataParameterErrorCounterState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.ResetMonitoringDataErrorCounter; }
        }
        static State state = new ResetMonitoringDataParameterErrorCounterState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Programming, LogType.Information, "Reset Monitoring Data Parameter State.");
            ProgrammingEngine.Instance.ResetMonitoringDataErrorCounters();
        }
    }
}
