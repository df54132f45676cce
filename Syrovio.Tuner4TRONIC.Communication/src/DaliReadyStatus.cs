/*
 * Represents the ready state. It reports ProgrammerStates.Ready and runs its stored callback
 * whenever the state machine makes it current, including repeated entries.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// DaliReadyStatus
    /// </summary>
    internal class DaliReadyStatus : State<ProgrammerStates, DaliStatesAction>
    {
        #region Private Variables

        /// <summary>
        /// Action to execute
        /// </summary>
        private Action actionToExecute;

        #endregion

        #region public Variables

        /// <summary>
        /// MyState
        /// </summary>
        public override ProgrammerStates MyState
        {
            get
            {
                // Fixed identifier, used to recognise this state once it is current.
                return ProgrammerStates.Ready;
            }
        }

        #endregion

        #region Public Methods

        #region Initialize

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            // Called synchronously by the CurrentState setter. If the callback throws, the state
            // stays assigned, but the StateChanged task is never started.
            if (this.actionToExecute != null)
            {
                this.actionToExecute();
            }
        }

        #endregion

        #region Instance

        /// <summary>
        /// Instance
        /// </summary>
        /// <param name="action">action</param>
        /// <returns>State</returns>
        public State<ProgrammerStates, DaliStatesAction> Instance(Action action)
        {
            // Overwrites any earlier callback, and the same object is returned so it can be used
            // as a transition target.
            this.actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>State</returns>
        internal State<ProgrammerStates, DaliStatesAction> Instance()
        {
            // Returns this object without changing the stored callback.
            return this;
        }
        #endregion

        #endregion
    }
}
