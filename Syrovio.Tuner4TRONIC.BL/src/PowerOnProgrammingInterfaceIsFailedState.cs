/*
 * Singleton state whose entry logs a failed power-on of the programming interface and then resets
 * the shared ProgrammingEngine with true. The private constructor and the static field make
 * Instance() return the one object that every transition shares.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    internal class PowerOnProgrammingInterfaceIsFailedState : State
    {
        PowerOnProgrammingInterfaceIsFailedState() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.PoweronProgrammingInterfaceIsFailed; }
        }
        static State state = new PowerOnProgrammingInterfaceIsFailedState();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Normal, LogType.Information, "Failed to power on programming interface.");
            ProgrammingEngine.Instance.Reset(true);
        }
    }
}
