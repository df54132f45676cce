/*
 * Singleton waiting state built like WaitForLuminaireToBeRemoved. It starts polling the ECG
 * connection status on every entry and logs the IDS_Searching text only when the previous and
 * current states differ.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Communication;

namespace Syrovio.Tuner4TRONIC.BL
{
    using Syrovio.Tuner4TRONIC.Resources.Properties;

    internal class WaitForLumminaireToBeConnected : State
    {
        private WaitForLumminaireToBeConnected() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.WaitingForLuminaireToBeConnected; }
        }
        static State state = new WaitForLumminaireToBeConnected();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            // When PreviousState and CurrentState are the same object, the repeated log entry is
            // suppressed, but StartPollingForECGConnectionStatus is still called on the next line.
            if (FiniteStateMachine.PreviousState != FiniteStateMachine.CurrentState)
            {
                LogBook.Add(LogCategory.Programming, LogType.Information, Resources.IDS_Searching);
            }
            ProgrammingEngine.Instance.StartPollingForECGConnectionStatus();
        }
    }
}
