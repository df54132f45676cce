namespace Syrovio.Tools.History
{
    using System.Reflection;

    /// <summary>
    /// Sets a property (public or not) of an object; undoing sets the value it had before.
    /// </summary>
    public class SetPropertyAction : IAction
    {
        private readonly object parentObject;

        private readonly PropertyInfo property;

        private object value;

        private object oldValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetPropertyAction"/> class.
        /// </summary>
        /// <param name="parentObject">The object whose property is set.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value to set.</param>
        /// <param name="allowMergeWithPrevious">Whether a following set of the same property may be merged into this one.</param>
        public SetPropertyAction(object parentObject, string propertyName, object value, bool allowMergeWithPrevious = true)
        {
            this.parentObject = parentObject;
            this.property = parentObject.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.value = value;
            this.AllowMergeWithPrevious = allowMergeWithPrevious;
        }

        public bool AllowMergeWithPrevious { get; set; }

        public void Do()
        {
            this.oldValue = this.property.GetValue(this.parentObject, null);
            this.property.SetValue(this.parentObject, this.value, null);
        }

        public void Undo()
        {
            this.property.SetValue(this.parentObject, this.oldValue, null);
        }

        public bool CanDo()
        {
            return this.property != null && this.property.CanWrite;
        }

        public bool CanUndo()
        {
            return this.CanDo();
        }

        /// <summary>
        /// A following set of the same property of the same object that allows merging is absorbed:
        /// this action then sets the newer value, and undoing it still restores the oldest one.
        /// </summary>
        public bool TryMerge(IAction followingAction)
        {
            SetPropertyAction next = followingAction as SetPropertyAction;
            if (next != null && next.AllowMergeWithPrevious && next.parentObject == this.parentObject && next.property == this.property)
            {
                this.value = next.value;
                this.property.SetValue(this.parentObject, this.value, null);
                return true;
            }

            return false;
        }
    }
}
