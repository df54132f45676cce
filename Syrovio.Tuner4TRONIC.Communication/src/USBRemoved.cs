/*
 * Represents the state entered when the USB device has been removed. It reports
 * ProgrammerStates.USBRemoved and runs its stored callback each time the state machine makes it
 * current.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// USBRemoved
    /// </summary>
    internal class USBRemoved : State<ProgrammerStates, DaliStatesAction>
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
                // Fixed identifier that observers can use to recognise a removed device.
                return ProgrammerStates.USBRemoved;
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
            // Runs inside the CurrentState setter before the StateChanged task is started. If the
            // callback throws, the state remains assigned and no notification is raised.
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
            // Overwrites any earlier callback; passing null leaves Initialize doing nothing.
            this.actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>State</returns>
        internal State<ProgrammerStates, DaliStatesAction> Instance()
        {
            // Returns the instance with its callback unchanged.
            return this;
        }
        #endregion

        #endregion
    }
}
