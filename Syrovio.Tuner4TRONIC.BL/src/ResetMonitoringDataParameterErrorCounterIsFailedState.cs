/*
 * Singleton state for a failed reset of the monitoring-data error counters. It logs under the
 * Programming category, while the other failure states here use Normal, and then resets the shared
 * ProgrammingEngine with true.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class ResetMonitoringDataParameterErrorCounterIsFailedState : State
    {
        ResetMonitoringDataParameterErrorCounterIsFailedState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.ResetMonitoringDataErrorCounterIsFailed; }
        }
        static State state = new ResetMonitoringDataParameterErrorCounterIsFailedState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Programming, LogType.Information, "Reset Monitoring Data Parameter is failed state");
            ProgrammingEngine.Instance.Reset(true);
        }
    }
}
