/*
 * State object for ECGStates.ReadResetFailureCounterSupportedSubDevice. Initialize invokes the
 * single stored action and skips it when it is null. Instance(action) replaces that action before
 * returning this object, while Instance() returns the object with its action unchanged.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class ReadResetFailureCounterSupportedSubDeviceState : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ReadResetFailureCounterSupportedSubDevice;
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
