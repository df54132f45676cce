/*
 * Represents the initial programmer state. It reports ProgrammerStates.Initial and runs its stored
 * callback each time the state machine enters it, so the callback runs again on every re-entry.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// DaliSate
    /// </summary>
    internal class DaliInitial : State<ProgrammerStates, DaliStatesAction>
    {
        #region Private Variables

        /// <summary>
        /// Single callback slot; it is null until Instance(action) sets it.
        /// </summary>
        private Action actionToExecute;

        #endregion

        #region public variables

        /// <summary>
        /// MyState
        /// </summary>
        public override ProgrammerStates MyState
        {
            get
            {
                return ProgrammerStates.Initial;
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
            // Runs synchronously inside the CurrentState setter, before the StateChanged task is
            // queued, so the transition waits for this callback to finish.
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
            // Replaces any earlier callback and returns the same object for use as a transition
            // target.
            this.actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>State</returns>
        internal State<ProgrammerStates, DaliStatesAction> Instance()
        {
            // Returns the instance as is, with no change to its callback.
            return this;
        }
        #endregion

        #endregion
    }
}
