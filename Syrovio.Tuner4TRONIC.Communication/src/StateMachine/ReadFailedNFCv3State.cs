/*
 * State object reporting ECGStates.ReadFailed. Initialize runs the action set through
 * Instance(action), if any, and a later Instance(action) call overwrites it. Both Instance
 * overloads return this object rather than a new one, so callers share its stored action.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class ReadFailedNFCv3State : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadFailed;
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
