/*
 * Reports ECGStates.ProgrammingComplete. Instance(action) saves the callback and returns this
 * object, and Initialize runs the callback when set. Instance() returns the object with the saved
 * callback left in place, so one instance holds at most one callback.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class programmingNFCv3CompleteState : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgrammingComplete;
            }
        }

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
