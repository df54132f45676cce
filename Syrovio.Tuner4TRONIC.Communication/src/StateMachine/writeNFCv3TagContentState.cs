/*
 * Reports ECGStates.WriteTagContent. The action given to Instance(action) replaces any earlier one
 * and is invoked by Initialize when set. Both Instance overloads return this object instead of
 * creating a new state, so every caller shares the stored action.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class writeNFCv3TagContentState : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.WriteTagContent;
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
