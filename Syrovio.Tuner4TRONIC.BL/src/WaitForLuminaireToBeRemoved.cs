/*
 * Singleton waiting state that starts polling the ECG connection status on every entry. It logs
 * the IDS_Waiting text only when the machine's previous and current states are different objects.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Communication;

namespace Syrovio.Tuner4TRONIC.BL
{
    using Syrovio.Tuner4TRONIC.Resources.Properties;

    internal class WaitForLuminaireToBeRemoved : State
    {
        private WaitForLuminaireToBeRemoved() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.WaitingForLuminaireToBeRemoved; }
        }
        static State state = new WaitForLuminaireToBeRemoved();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            // The check compares state objects by reference. When both are the same singleton, the
            // log line is skipped, but polling still starts below.
            if (FiniteStateMachine.PreviousState != FiniteStateMachine.CurrentState)
            {
                LogBook.Add(LogCategory.Programming, LogType.Information, Resources.IDS_Waiting);
            }
            ProgrammingEngine.Instance.StartPollingForECGConnectionStatus();
        }
    }
}
