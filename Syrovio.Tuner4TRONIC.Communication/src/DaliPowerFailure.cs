/*
 * Represents a supply fault. The error code stored through Instance(errorCode) selects which of
 * three ProgrammerStates values the state reports, and Initialize runs the callback stored through
 * Instance(action). Both overloads return the base State type, so they cannot be chained. Each one
 * must be called on the DaliPowerFailure reference itself.
 */
using System;
using Syrovio.Tuner4TRONIC.Common;


namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// DaliSupplies State
    /// </summary>
    internal class DaliPowerFailure : State<ProgrammerStates, DaliStatesAction>
    {
        #region Private Variables

        /// <summary>
        /// Action to execute
        /// </summary>
        private Action actionToExecute;

        /// <summary>
        /// ErrorCode
        /// </summary>
        private ApplicationConstants.PIErrorCode errorCode;

        #endregion

        #region public Variables

        /// <summary>
        /// MyState
        /// </summary>
        public override ProgrammerStates MyState
        {
            // Computed on every read rather than cached, so it reflects the error code most
            // recently stored, even if that code changed after the state was entered.
            get
            {
                // ExternalVoltage maps to SupplyExternalVoltage and Overvoltage maps to
                // SupplyOvervoltage.
                if (this.errorCode == ApplicationConstants.PIErrorCode.ExternalVoltage)
                {
                    return ProgrammerStates.SupplyExternalVoltage;
                }
                else if (this.errorCode == ApplicationConstants.PIErrorCode.Overvoltage)
                {
                    return ProgrammerStates.SupplyOvervoltage;
                }
                else
                {
                    // Any other error code falls through to SupplyOverload.
                    return ProgrammerStates.SupplyOverload;
                }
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
            // Runs during the CurrentState setter, after the machine has assigned this state but
            // before the StateChanged task starts.
            if (this.actionToExecute != null)
            {
                this.actionToExecute();
            }
        }

        /// <summary>
        /// Instance
        /// </summary>
        /// <param name="errorCode">errorCode</param>
        /// <returns>State</returns>
        public State<ProgrammerStates, DaliStatesAction> Instance(ApplicationConstants.PIErrorCode errorCode)
        {
            // Only stores the code; no transition or callback happens here.
            this.errorCode = errorCode;
            return this;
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
            // Replaces any earlier callback; null makes Initialize a no-op.
            this.actionToExecute = action;
            return this;
        }

        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>State</returns>
        internal State<ProgrammerStates, DaliStatesAction> Instance()
        {
            // Returns the instance without changing either the callback or the error code.
            return this;
        }
        #endregion

        #endregion
    }
}
