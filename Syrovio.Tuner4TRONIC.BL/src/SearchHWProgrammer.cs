/*
 * Singleton state that logs the IDS_SearchingHWProgrammer1 resource text on each entry and raises
 * HWProgrammerFound at once if the engine already reports a connected programmer. Otherwise it
 * raises nothing, and the machine stays here until another caller runs an action.
 */
using Syrovio.Tools.Logging;

namespace Syrovio.Tuner4TRONIC.BL
{
    using Syrovio.Tuner4TRONIC.Resources.Properties;

    internal class SearchHWProgrammer : State
    {
        private SearchHWProgrammer() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.SearchForHWProgrammer; }
        }
        static State state = new SearchHWProgrammer();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Programming, LogType.Information, Resources.IDS_SearchingHWProgrammer1);
            if (ProgrammingEngine.Instance.IsProgrammerConnected)
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.HWProgrammerFound);
            }
        }
    }
}
