/*
 * Represents the powered-off state. It reports ProgrammerStates.PowerOff and runs the callback
 * registered through Instance(action) each time the state machine enters it.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// DaliSate
    /// </summary>
    internal class PowerOff : State<ProgrammerStates, DaliStatesAction>
    {
        #region Private Variables

        /// <summary>
        /// Holds at most one callback; it is null until Instance(action) sets it.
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
                return ProgrammerStates.PowerOff;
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
            // Runs synchronously in the CurrentState setter, after PreviousState and the new state
            // are assigned and before the StateChanged task is queued.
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
            // Overwrites any earlier callback and returns the same object, which serves as a
            // transition target.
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
            // Returns this instance, leaving the callback as it was.
            return this;
        }

        #endregion

        #endregion


    }
}
