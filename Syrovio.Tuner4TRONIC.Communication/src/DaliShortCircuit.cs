/*
 * Represents a short circuit on the DALI line. It reports ProgrammerStates.DaliShortCut and runs
 * the callback stored through Instance(action) each time the state machine enters it.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// DaliShortCircuit
    /// </summary>
    internal class DaliShortCircuit : State<ProgrammerStates, DaliStatesAction>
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
                // The identifier differs in spelling from the class name, so code that compares
                // states must use DaliShortCut.
                return ProgrammerStates.DaliShortCut;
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
            // Runs inside the CurrentState setter before the StateChanged task is queued. A
            // callback that blocks therefore delays the transition and the notification.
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
            // Replaces any earlier callback; passing null makes Initialize do nothing.
            this.actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>State</returns>
        internal State<ProgrammerStates, DaliStatesAction> Instance()
        {
            // Returns this instance without touching the callback.
            return this;
        }
        #endregion

        #endregion
    }
}
