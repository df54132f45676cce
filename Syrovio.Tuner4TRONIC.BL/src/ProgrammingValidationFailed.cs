/*
 * Singleton validation-failure state. Its Initialize logs the localized IDS_ValidationFailed
 * resource text in the Normal category and then resets the shared ProgrammingEngine with true, the
 * same reset the other failure states use.
 */
using Syrovio.Tools.Logging;

namespace Syrovio.Tuner4TRONIC.BL
{
    using Syrovio.Tuner4TRONIC.Resources.Properties;

    internal class ProgrammingValidationFailed : State
    {
        ProgrammingValidationFailed() : base() { }
        public override ProgrammingStates MyState
        {
            get { return ProgrammingStates.ProgrammingValidationFailed; }
        }
        static State state = new ProgrammingValidationFailed();
        public static State Instance()
        {
            return state;
        }
        public override void Initialize()
        {
            LogBook.Add(LogCategory.Normal, LogType.Information, Resources.IDS_ValidationFailed);
            ProgrammingEngine.Instance.Reset(true);
        }
    }
}
