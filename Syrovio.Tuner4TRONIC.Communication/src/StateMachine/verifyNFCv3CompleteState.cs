/*
 * State object whose MyState is ECGStates.VerifyTagContent. Instance(action) stores the action,
 * replacing any earlier one, and returns this object; Initialize invokes it when not null.
 * Instance() returns this object with the stored action unchanged.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class verifyNFCv3CompleteState : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.VerifyTagContent;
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
