/*
 * Singleton state for an RF password mismatch. On entry it logs a Normal-category information
 * entry and resets the shared ProgrammingEngine with true, and it raises no transition of its own.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class RFPasswordMisMatchState : State
    {
        RFPasswordMisMatchState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.RFPasswordMisMatch; }
        }
        static State state = new RFPasswordMisMatchState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Normal, LogType.Information, "RF Password Mismatch.");
            ProgrammingEngine.Instance.Reset(true);
        }
    }
}
