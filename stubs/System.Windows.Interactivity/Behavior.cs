// Stand-in for System.Windows.Interactivity.Behavior<T> of the Blend SDK (not on NuGet): a behaviour
// is attached to one element, then OnAttached runs; Detach runs OnDetaching and forgets the element.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// A behaviour attached to one element of type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">type of the element</typeparam>
    public abstract class Behavior<T> : DependencyObject
        where T : DependencyObject
    {
        /// <summary>
        /// Gets the element the behaviour is attached to, null while detached.
        /// </summary>
        protected T AssociatedObject { get; private set; }

        /// <summary>
        /// Attaches the behaviour to an element.
        /// </summary>
        /// <param name="dependencyObject">the element</param>
        public void Attach(DependencyObject dependencyObject)
        {
            if (this.AssociatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached.");
            }

            this.AssociatedObject = (T)dependencyObject;
            this.OnAttached();
        }

        /// <summary>
        /// Detaches the behaviour from its element.
        /// </summary>
        public void Detach()
        {
            if (this.AssociatedObject != null)
            {
                this.OnDetaching();
                this.AssociatedObject = null;
            }
        }

        /// <summary>
        /// Called after the behaviour was attached.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called before the behaviour is detached.
        /// </summary>
        protected virtual void OnDetaching()
        {
        }
    }
}
