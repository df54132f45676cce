using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// State class which represent each state in state machine.Each state can have 
    /// different transitions based on different action.
    /// </summary>
    internal abstract class State<TStatesEnum, TStateMachineAction>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the State class
        /// </summary>
        protected State()
        {

        }

        #endregion //End of Constructor

        #region Private Variables

        /// <summary>
        /// Variable to hold all different possible transitions for this state.
        /// </summary>
        private List<Transitions<TStatesEnum, TStateMachineAction>> transition = new List<Transitions<TStatesEnum, TStateMachineAction>>();

        #endregion // End of Private Variables

        #region Public Methods

        #region Initialize
        /// <summary>
        /// Initialize
        /// </summary>
        public abstract void Initialize();
        #endregion

        #endregion

        #region Public Variables

        /// <summary>
        /// Each state will have its own known state which will be used as identification.
        /// </summary>
        public virtual TStatesEnum MyState
        {
            get
            {
                // Base states report the enum's default value unless they override this.
                return default(TStatesEnum);
            }
        }

        /// <summary>
        /// Gets or sets Source
        /// </summary>
        public object Source
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Target
        /// </summary>
        public object Target
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        #region AddTransition
        /// <summary>
        ///  AddTransition
        /// </summary>
        /// <param name="action">action</param>
        /// <param name="condition">condition</param>
        /// <param name="nextState">nextState</param>
        public void AddTransition(TStateMachineAction action, Func<bool> condition, State<TStatesEnum, TStateMachineAction> nextState)
        {

            // Duplicates are kept. When several transitions match, the first in list order wins
            // among those of equal priority.
            this.transition.Add(new Transitions<TStatesEnum, TStateMachineAction>(action, condition, nextState));
        }
        #endregion

        #region Run
        /// <summary>
        /// The Run method will take action and compare it to existing actions.
        /// If action matches with existing action,we will check if there is any
        /// condition provided.If not condition available next state will be set.
        /// </summary>
        /// <param name="stateMachineInstance">stateMachineInstance</param>
        /// <param name="action">action</param>
        /// <param name="source">source</param>
        /// <param name="target">target</param>
        public virtual void Run(FiniteStateMachine<TStatesEnum, TStateMachineAction> stateMachineInstance, TStateMachineAction action, object source, object target)
        {
            // Transitions with a condition are tried before unconditional ones, so an
            // unconditional transition acts as the fallback for the same action. OrderByDescending
            // keeps insertion order within each group.
            var transitions = transition.OrderByDescending(x => x.Condition != null);
            foreach (Transitions<TStatesEnum, TStateMachineAction> trans in transitions)
            {
                if (EqualityComparer<TStateMachineAction>.Default.Equals(action, trans.Action))
                {
                    // A condition returning false lets later transitions for the same action be
                    // tried. If none fits, the state does not change.
                    if (trans.Condition == null || trans.Condition())
                    {
                        // Source and Target are written onto the shared next-state instance,
                        // overwriting values left by any earlier transition into it.
                        trans.NextState.Source = source;
                        trans.NextState.Target = target;

                        stateMachineInstance.CurrentState = trans.NextState;
                        // Only the first matching transition fires per call.
                        break;
                    }

                }
            }

        }

        /// <summary>
        /// Run
        /// </summary>
        /// <param name="statemachineInstance">statemachineInstance</param>
        /// <param name="action">action</param>
        public virtual void Run(FiniteStateMachine<TStatesEnum, TStateMachineAction> statemachineInstance, TStateMachineAction action)
        {
            // Clears Source and Target on the next state to null.
            Run(statemachineInstance, action, null, null);
        }

        #endregion

        #endregion
    }
}
