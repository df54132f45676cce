using System;


namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Class will hold each transitions.It will have Action which will indicate 
    /// what action initiate this transition.Condition is invoke method points to
    /// condition which will be executed before transition.
    /// </summary>
    internal class Transitions<StatesEnum, StateMachineAction>
    {
        #region Contructor

        /// <summary>
        /// Initializes a new instance of the Transitions class
        /// </summary>
        /// <param name="action">action</param>
        /// <param name="conditon">conditon</param>
        /// <param name="nextState">nextState</param>
        public Transitions(StateMachineAction action, Func<bool> conditon, State<StatesEnum, StateMachineAction> nextState)
        {
            // Condition may be null, which makes the transition unconditional in State.Run.
            this.Action = action;
            this.Condition = conditon;
            this.NextState = nextState;
        }

        #endregion

        /// <summary>
        /// Gets or sets Action
        /// </summary>
        public StateMachineAction Action
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Condition
        /// </summary>
        public Func<bool> Condition
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets NextState
        /// </summary>
        public State<StatesEnum, StateMachineAction> NextState
        {
            get;
            set;
        }

    }
}
