/*
 * Singleton state for a successful reset of the monitoring-data error counters. Its entry logs
 * under the Programming category and then calls Reset(true) on the shared ProgrammingEngine,
 * exactly as the matching failure state does, so both outcomes end with the same reset.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class ResetMonitoringDataParameterErrorCounterIsSucceesState : State
    {
        ResetMonitoringDataParameterErrorCounterIsSucceesState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.ResetMonitoringDataErrorCounterIsSuccess; }
        }
        static State state = new ResetMonitoringDataParameterErrorCounterIsSucceesState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Programming, LogType.Information, "Reset Monitoring Data Parameter state is success");
            ProgrammingEngine.Instance.Reset(true);
        }
    }
}
