/*
 * Singleton idle state whose Initialize is empty, so entering it logs nothing, calls no engine
 * method and raises no further transition.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class Ready : State
    {
        private Ready() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.Ready; }
        }
        static State state = new Ready();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
        }
    }
}
