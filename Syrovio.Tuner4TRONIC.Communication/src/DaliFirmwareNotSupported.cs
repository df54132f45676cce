/*
 * Represents the state for unsupported firmware. It always reports ProgrammerStates.FWNotSupported
 * and, when the state machine makes it current, runs the single callback stored through
 * Instance(action). Both Instance overloads return this same object, so every transition that
 * targets it shares one instance.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// DaliFirmwareNotSupported
    /// </summary>
    internal class DaliFirmwareNotSupported : State<ProgrammerStates, DaliStatesAction>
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
                return ProgrammerStates.FWNotSupported;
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
            // Called from the CurrentState setter before the StateChanged task is started. An
            // exception thrown by the callback leaves that setter after the state is already
            // assigned, and no notification is raised.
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
            // Overwrites any earlier callback; passing null makes Initialize do nothing.
            this.actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>State</returns>
        internal State<ProgrammerStates, DaliStatesAction> Instance()
        {
            // Returns the instance and leaves the stored callback unchanged.
            return this;
        }
        #endregion

        #endregion
    }
}
