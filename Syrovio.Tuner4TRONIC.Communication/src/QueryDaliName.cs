/*
 * Represents the step that queries the unit's DALI name. It reports ProgrammerStates.QueryDaliName
 * and, on entry, runs the callback stored through Instance(action).
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// QueryDaliLabel
    /// </summary>
    internal class QueryDaliName : State<ProgrammerStates, DaliStatesAction>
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
                // Fixed identifier for this step, independent of any stored data.
                return ProgrammerStates.QueryDaliName;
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
            // Runs inside the CurrentState setter, so the transition does not finish until this
            // callback returns.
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
        /// <returns>State</returns>
        public State<ProgrammerStates, DaliStatesAction> Instance()
        {
            // This parameterless overload is public here, unlike in most sibling states. It
            // returns the instance unchanged.
            return this;
        }

        /// <summary>
        /// Instance
        /// </summary>
        /// <param name="action">action</param>
        /// <returns>State</returns>
        public State<ProgrammerStates, DaliStatesAction> Instance(Action action)
        {
            // Replaces any earlier callback and returns this same object for use as a transition
            // target.
            this.actionToExecute = action;
            return this;
        }
        #endregion

        #endregion
    }
}
