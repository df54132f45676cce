namespace Syrovio.Tools.History
{
    using System.Collections.Generic;

    /// <summary>
    /// Records the actions done, so that they can be undone and redone; keeps at most the given
    /// number of steps.
    /// </summary>
    public class ActionManager
    {
        private readonly uint maxNumberOfActions;

        private readonly LinkedList<IAction> undoActions = new LinkedList<IAction>();

        private readonly Stack<IAction> redoActions = new Stack<IAction>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionManager"/> class.
        /// </summary>
        /// <param name="maxNumberOfActions">The number of steps that can be undone.</param>
        public ActionManager(uint maxNumberOfActions)
        {
            this.maxNumberOfActions = maxNumberOfActions;
        }

        public bool CanUndo
        {
            get { return this.undoActions.Count > 0 && this.undoActions.Last.Value.CanUndo(); }
        }

        public bool CanRedo
        {
            get { return this.redoActions.Count > 0 && this.redoActions.Peek().CanDo(); }
        }

        /// <summary>
        /// Does the action and records it; it is merged into the last step when that step takes it.
        /// Recording clears the steps that could be redone.
        /// </summary>
        public void RecordAction(IAction action)
        {
            if (!action.CanDo())
            {
                return;
            }

            this.redoActions.Clear();
            if (this.undoActions.Count > 0 && this.undoActions.Last.Value.TryMerge(action))
            {
                return;
            }

            action.Do();
            this.undoActions.AddLast(action);
            if (this.undoActions.Count > this.maxNumberOfActions)
            {
                this.undoActions.RemoveFirst();
            }
        }

        public void Undo()
        {
            if (this.CanUndo)
            {
                IAction action = this.undoActions.Last.Value;
                this.undoActions.RemoveLast();
                action.Undo();
                this.redoActions.Push(action);
            }
        }

        public void Redo()
        {
            if (this.CanRedo)
            {
                IAction action = this.redoActions.Pop();
                action.Do();
                this.undoActions.AddLast(action);
            }
        }
    }
}
