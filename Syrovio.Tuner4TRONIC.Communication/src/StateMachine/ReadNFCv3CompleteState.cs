/*
 * Reports ECGStates.ReadComplete as its state. Instance(action) records the action to run and
 * returns this object. Initialize calls that action when one is recorded, and Instance() returns
 * the object as it is.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class ReadNFCv3CompleteState : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadComplete;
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
