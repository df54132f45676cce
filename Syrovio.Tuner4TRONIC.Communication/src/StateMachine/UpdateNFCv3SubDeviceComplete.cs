/*
 * State object whose MyState is ECGStates.ReadComplete, the same value that ReadNFCv3CompleteState
 * reports. Initialize runs the action stored by Instance(action), if any. Both Instance overloads
 * return this object, and Instance() leaves the action as it is.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class UpdateNFCv3SubDeviceComplete : State<ECGStates, ECGStatesAction>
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
