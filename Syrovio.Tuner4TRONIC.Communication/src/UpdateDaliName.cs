/*
 * Represents the step that writes a new DALI name to the unit. It reports
 * ProgrammerStates.UpdateDaliName and runs the callback stored through Instance(action) whenever
 * the state machine enters it.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// UpdateDaliName
    /// </summary>
    internal class UpdateDaliName : State<ProgrammerStates, DaliStatesAction>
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
                return ProgrammerStates.UpdateDaliName;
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
            // Runs synchronously in the CurrentState setter, so a long callback delays both the
            // transition and the StateChanged notification that follows it.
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
            // Replaces any earlier callback and returns this same object for use as a transition
            // target.
            this.actionToExecute = action;
            return this;
        }
        #endregion

        #endregion
    }
}
