namespace Syrovio.Tools.History
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Actions done in their order and undone in reverse order, as one step of the history.
    /// </summary>
    public class MultiAction : List<IAction>, IMultiAction
    {
        public bool AllowMergeWithPrevious { get; set; }

        public bool IsDelayed { get; set; }

        public void Do()
        {
            this.ForEach(action => action.Do());
        }

        public void Undo()
        {
            Enumerable.Reverse(this).ToList().ForEach(action => action.Undo());
        }

        public bool CanDo()
        {
            return this.All(action => action.CanDo());
        }

        public bool CanUndo()
        {
            return this.All(action => action.CanUndo());
        }

        public bool TryMerge(IAction followingAction)
        {
            return false;
        }
    }
}
