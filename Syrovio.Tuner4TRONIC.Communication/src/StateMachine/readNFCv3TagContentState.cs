/*
 * State object for ECGStates.ReadTagContent. Initialize calls the action last supplied through
 * Instance(action) and does nothing when none was supplied. A second Instance(action) call
 * replaces the first action, and both Instance overloads return this same object.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class readNFCv3TagContentState : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadTagContent;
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
