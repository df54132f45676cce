/*
 * State object whose MyState is ECGStates.ProgramResetFailureCounterSupportedSubDeviceIsFailed.
 * Instance(action) stores one callback, replacing any earlier one, and returns this object;
 * Initialize invokes that callback if present. Instance() returns the same object without touching
 * the callback.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class ProgramResetFailureCounterIsFailedState : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramResetFailureCounterSupportedSubDeviceIsFailed;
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
