/*
 * Represents the powered-on state. It reports ProgrammerStates.PowerOn and runs its stored
 * callback each time the state machine makes it current.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// DaliSate
    /// </summary>
    internal class PowerOn : State<ProgrammerStates, DaliStatesAction>
    {
        #region Private Variables

        /// <summary>
        /// Single callback slot; a later Instance(action) call replaces it.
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
                return ProgrammerStates.PowerOn;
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
            // Called by the CurrentState setter before StateChanged is queued. If the callback
            // throws, the new state stays assigned, but no notification follows.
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
            // Passing null here makes Initialize do nothing on entry.
            this.actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>State</returns>
        internal State<ProgrammerStates, DaliStatesAction> Instance()
        {
            // Returns the instance without changing the callback.
            return this;
        }
        #endregion

        #endregion
    }
}
