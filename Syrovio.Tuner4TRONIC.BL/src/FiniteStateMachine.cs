namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// This module represent the state machine
    /// </summary>
    static class FiniteStateMachine
    {
        /// <summary>
        /// Only the CurrentState setter assigns this field, so every state change goes through the
        /// same notify and Initialize sequence.
        /// </summary>
        static State state;
        public delegate void StateNotificationHandler(State state); 
        public static event StateNotificationHandler StateChanged;
        /// <summary>
        /// Holds the Current State of the state machine
        /// </summary>
        public static State CurrentState
        {
            get
            {
                return state;
            }
            set
            {
                // PreviousState is recorded before the switch, so the new state's Initialize can
                // read where it came from. Re-entering the same state leaves PreviousState equal
                // to CurrentState.
                PreviousState = state;
                state = value;
                // Subscribers are told about the new state before its Initialize runs. If
                // Initialize moves on again, listeners see each intermediate state in order.
                if(StateChanged!=null)
                {
                    StateChanged(state);
                }
                // Initialize runs inside the setter, and many states call Run or set CurrentState
                // again from it. One assignment can therefore start a nested chain of transitions
                // on the same call stack.
                state.Initialize();
            }
        }
        /// <summary>
        /// Holds the Previous state of the state machine.
        /// </summary>
        public static State PreviousState { get; set; }
    }
}
