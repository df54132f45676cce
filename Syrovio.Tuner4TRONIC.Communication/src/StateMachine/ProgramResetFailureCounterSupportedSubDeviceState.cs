/*
 * State object for ECGStates.ProgramResetFailureCounterSupportedSubDevice. The callback handed to
 * Instance(action) is kept until the next such call and is run by Initialize when not null.
 * Instance() hands back the same object with its callback unchanged.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    class ProgramResetFailureCounterSupportedSubDeviceState : State<ECGStates, ECGStatesAction>
    {
        private Action actionToExecute;
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.ProgramResetFailureCounterSupportedSubDevice;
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
