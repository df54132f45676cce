using System;
using System.Threading.Tasks;




namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Holds one current state. Transitions are driven by State.Run, which assigns CurrentState on
    /// this instance.
    /// </summary>
    internal class FiniteStateMachine<TStatesEnum, TStateMachineAction>
    {
        #region Private Variables

        /// <summary>
        /// Represent current state
        /// </summary>
        private State<TStatesEnum, TStateMachineAction> state;


        #endregion

        #region Event

        /// <summary>
        /// StateChange event is used to notify the user when state is changed.User can subscribe
        /// to this event for further actions when state is changed.
        /// </summary>
        public event StateNotificationHandler<TStatesEnum, TStateMachineAction> StateChanged;

        #endregion

        #region Public Variables

        /// <summary>
        /// Local ID for State machine instance
        /// </summary>
        public DateTime ID { get; set; }

        /// <summary>
        ///Gets or sets CurrentState
        /// </summary>
        public State<TStatesEnum, TStateMachineAction> CurrentState
        {

            get
            {
                return state;
            }

            // Assigning a state, including the current one, always records it as previous, runs
            // its entry action, and raises StateChanged.
            set
            {
                // Captured before the overwrite so PreviousState holds the state being left, which
                // is null on the first assignment.
                this.PreviousState = this.state;
                state = value;
                // Runs synchronously, so an exception here leaves the new state already set but
                // raises no notification.
                state.Initialize();
                // Notification runs on a thread-pool task, so handlers may run after later
                // transitions and on another thread.
                var newState = value;
                Task.Factory.StartNew(() =>
                {
                    if (this.StateChanged != null)
                    {
                        // The closure uses the state captured at assignment, so each
                        // notification carries the state it was raised for.
                        this.StateChanged(newState);
                    }
                });
            }

        }

        /// <summary>
        ///Gets or sets PreviousState
        /// </summary>
        public State<TStatesEnum, TStateMachineAction> PreviousState
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        #region delegate

        /// <summary>
        /// StateNotification
        /// </summary>
        /// <typeparam name="Statesenum">Statesenum</typeparam>
        /// <typeparam name="StateMachineaction">StateMachineaction</typeparam>
        /// <param name="state">state</param>
        public delegate void StateNotificationHandler<Statesenum, StateMachineaction>(State<Statesenum, StateMachineaction> state);

        #endregion
        #endregion
    }
}
