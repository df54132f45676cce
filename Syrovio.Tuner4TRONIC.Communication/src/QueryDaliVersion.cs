/*
 * Represents the step that queries the unit's DALI version. It reports
 * ProgrammerStates.QueryDaliVersion and, whenever the state machine enters it, runs the callback
 * stored through Instance(action).
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// QueryDaliVersion
    /// </summary>
    internal class QueryDaliVersion : State<ProgrammerStates, DaliStatesAction>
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
                // Fixed identifier for this step.
                return ProgrammerStates.QueryDaliVersion;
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
            // Runs synchronously during the CurrentState setter. An exception here leaves the
            // state assigned but stops the StateChanged task from starting.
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
            // Public parameterless overload; it returns the instance with its callback unchanged.
            return this;
        }

        /// <summary>
        /// Instance
        /// </summary>
        /// <param name="action">action</param>
        /// <returns>State</returns>
        public State<ProgrammerStates, DaliStatesAction> Instance(Action action)
        {
            // Overwrites any earlier callback; null makes Initialize a no-op.
            this.actionToExecute = action;
            return this;
        }
        #endregion



        #endregion
    }
}
