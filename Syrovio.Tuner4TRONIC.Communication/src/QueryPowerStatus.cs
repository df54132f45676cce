/*
 * Represents the step that queries power status. It runs the callback stored through
 * Instance(action) whenever the state machine enters it, but it reports ProgrammerStates.Initial
 * as its identifier.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// DaliSate
    /// </summary>
    internal class QueryPowerStatus : State<ProgrammerStates, DaliStatesAction>
    {
        #region Private Variables

        /// <summary>
        /// Single callback slot; it is null until Instance(action) assigns it.
        /// </summary>
        private Action actionToExecute;

        #endregion

        #region public variables

        public override ProgrammerStates MyState
        {
            get
            {
                // This is the same value DaliInitial reports, so code that checks MyState sees
                // both states as Initial.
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
            // Called synchronously by the CurrentState setter before the StateChanged task is
            // queued.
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
            // Replaces any earlier callback and returns the same object as a transition target.
            this.actionToExecute = action;
            return this;
        }

        #endregion

        #region Instance

        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>State</returns>
        internal State<ProgrammerStates, DaliStatesAction> Instance()
        {
            // Returns this instance without changing its callback.
            return this;
        }

        #endregion

        #endregion


    }
}
