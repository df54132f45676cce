using System;

namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    /// <summary>
    /// Class represents the state when Dali commands doesn't return success
    /// This is triggered from individual Dali states if returned value is not expected
    /// </summary>
    internal class DaliWriteResponseMismatchState : State<ECGStates, ECGStatesAction>
    {
        /// <summary>
        /// Gets state code
        /// </summary>
        public override ECGStates MyState
        {
            get
            {
                return ECGStates.DaliWriteResponseMismatch;
            }
        }

        /// <summary>
        /// Keep track of the call back action to be executed
        /// on entry
        /// </summary>
        private Action actionToExecute;

        /// <summary>
        /// State entry action, invokes call back action
        /// initialized in the Instance method
        /// </summary>
        /// <seealso cref="Instance(Action)"/>
        public override void Initialize()
        {
            // The entry action runs the callback given to the most recent Instance(Action). With
            // no callback set, entry does nothing.
            if (actionToExecute != null)
                actionToExecute();
        }

        /// <summary>
        /// Set the callback action on entry
        /// </summary>
        /// <param name="action">Callback action</param>
        /// <returns>State handle</returns>
        public State<ECGStates, ECGStatesAction> Instance(Action action)
        {
            // Each call replaces the previous callback. Returning this allows the call to be
            // chained into a transition.
            this.actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Get state handle
        /// </summary>
        /// <returns>State handle</returns>
        internal State<ECGStates, ECGStatesAction> Instance()
        {
            // Returns the state without changing the stored callback, so the last one set still
            // runs on entry.
            return this;
        }
    }
}
