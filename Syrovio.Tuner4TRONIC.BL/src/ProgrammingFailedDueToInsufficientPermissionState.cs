/*
 * Singleton state for a run refused for lack of permission. Its entry writes an information entry
 * in the Normal category and resets the shared ProgrammingEngine with true. It raises no
 * transition of its own.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class ProgrammingFailedDueToInsufficientPermissionState : State
    {
        ProgrammingFailedDueToInsufficientPermissionState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.ProgrammingFailedDueToInsufficientPermission; }
        }
        static State state = new ProgrammingFailedDueToInsufficientPermissionState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Normal, LogType.Information, "Programming failed due to insufficient permission");
            ProgrammingEngine.Instance.Reset(true);
        }
    }
}
