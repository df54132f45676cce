/*
 * Represents ECGStates.ProgramResetFailureCounterSupportedSubDeviceIsSuccess in the state machine.
 * Entering it through Initialize runs the callback stored by Instance(action); with no stored
 * callback nothing happens. Each Instance overload returns this object, so one instance carries
 * one callback at a time.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class ProgramResetFailureCounterIsSuccessState : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramResetFailureCounterSupportedSubDeviceIsSuccess;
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
