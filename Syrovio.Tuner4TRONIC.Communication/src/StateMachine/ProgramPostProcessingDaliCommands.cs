/*
 * State object that reports ECGStates.ProgramPostProcessingDaliCommands. Initialize runs the
 * action most recently passed to Instance(action) and does nothing if none was set. Both Instance
 * overloads return this same object, and the parameterless one keeps the stored action.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class ProgramPostProcessingDaliCommands : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramPostProcessingDaliCommands;
            }}

        public override void Initialize()
        {
            if (actionToExecute != null)
                actionToExecute();
        }

        public State<ECGStates, ECGStatesAction> Instance(Action action)
        {
            actionToExecute = action;
            return this;
        }

        internal State<ECGStates, ECGStatesAction> Instance()
        {
            return this;
        }
    }
}
