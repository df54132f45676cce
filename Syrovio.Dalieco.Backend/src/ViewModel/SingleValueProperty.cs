/*
 * Builds a tree of checkable items in which each node either carries a parameter or keeps its own
 * flag. A leaf reports its own check state, and a branch derives a tri-state value from its
 * children. Setting a non-null state pushes it down to every leaf, copies it to linked nodes, and
 * then raises IsChecked on the node and each ancestor so derived branch states refresh. Initialize
 * must run once the children are in place, because parent links are set only there.
 */
namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Tools.Mvvm;

    /// <summary>
    /// Defines the <see cref="SingleValueProperty" />
    /// </summary>
    public class SingleValueProperty : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Defines the isSelected
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Defines the parent
        /// </summary>
        private SingleValueProperty parent;

        /// <summary>
        /// Defines the children
        /// </summary>
        private ObservableCollection<SingleValueProperty> children;

        /// <summary>
        /// Defines the linkedProperties
        /// </summary>
        private ObservableCollection<SingleValueProperty> linkedProperties;

        /// <summary>
        /// Defines the convert
        /// </summary>
        private Func<string, string> convert;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleValueProperty"/> class.
        /// </summary>
        /// <param name="displayName">The displayName<see cref="string"/></param>
        /// <param name="parameter">The parameter<see cref="DALIecoParameter"/></param>
        /// <param name="convert">The convert<see cref="Func{string, string}"/></param>
        public SingleValueProperty(string displayName, DALIecoParameter parameter = null, Func<string, string> convert = null)
        {
            DisplayName = displayName;
            this.Parameter = parameter;
            this.children = new ObservableCollection<SingleValueProperty>();
            this.linkedProperties = new ObservableCollection<SingleValueProperty>();
            this.convert = convert;
        }

        #region Properties
        /// <summary>
        /// Gets the Children
        /// </summary>
        public ObservableCollection<SingleValueProperty> Children
        {
            get { return this.children; }
        }

        /// <summary>
        /// Gets the LinkedProperties
        /// </summary>
        public ObservableCollection<SingleValueProperty> LinkedProperties
        {
            get { return this.linkedProperties; }
        }
        /// <summary>
        /// Example: a branch with children true and false gives null; with true and true it gives
        /// true; with false and false it gives false.
        /// </summary>
        public virtual bool? IsChecked
        {
            get
            {
                bool? check = null;
                if (this.Children.Count == 0)
                {
                    if (this.Parameter != null)
                    {
                        check = this.Parameter.IsSelected;
                    }
                    else
                    {
                        check = this.isSelected;
                    }
                }
                else
                {
                    // Each child's IsChecked is evaluated recursively, so a grandchild that is
                    // mixed makes its parent null, and that null makes this branch null too.
                    if (this.Children.All(i => i.IsChecked.HasValue && i.IsChecked.Value))
                    {
                        check = true;
                    }
                    else if (this.Children.All(i => i.IsChecked.HasValue && !i.IsChecked.Value))
                    {
                        check = false;
                    }
                }

                return check;
            }
            set
            {
                // A null assignment, for example from a three-state checkbox cycling, changes
                // nothing and raises nothing.
                if (value.HasValue)
                {
                    if (this.Children.Count == 0)
                    {
                        if (this.Parameter != null)
                        {
                            this.Parameter.IsSelected = value.Value;
                        }
                        else
                        {
                            this.isSelected = value.Value;
                        }
                    }
                    else
                    {
                        // Each child's setter recurses to the leaves and climbs to the root, so
                        // ancestors receive one notification per descendant set.
                        foreach (var child in this.Children)
                        {
                            child.IsChecked = value;
                        }
                    }

                    // This node's state is written above before links are visited. A link pointing
                    // back here therefore finds the value already equal and only refreshes, which
                    // ends mutual linking.
                    if (this.LinkedProperties.Count > 0)
                    {
                        foreach (var linkedProperty in this.LinkedProperties)
                        {
                            if (linkedProperty.IsChecked != value)
                            {
                                linkedProperty.IsChecked = value;
                            }
                            else
                            {
                                linkedProperty.RefreshOnPropertyChanged("IsChecked");
                            }
                        }
                    }

                    // Raised last, so this node and every ancestor re-read IsChecked after all
                    // leaves and links hold the new state.
                    this.RefreshOnPropertyChanged("IsChecked");
                }
            }
        }
        public string DisplayName { get; set; }
        public string Value
        {
            get
            {
                // Requires a Parameter whose node has a Value attribute; a node built with only a
                // display name cannot supply Value.
                var value = this.Parameter.Node.Attribute("Value").Value;
                // The optional converter rewrites the raw attribute text; without one, the text is
                // returned unchanged.
                if (convert != null)
                {
                    value = convert(value);
                }

                return value;
            }
        }
        /// <summary>
        /// Gets the Parameter
        /// </summary>
        public DALIecoParameter Parameter { get; private set; }
        #endregion

        /// <summary>
        /// The Initialize
        /// </summary>
        public void Initialize()
        {
            // Parent links exist only after this runs, and the call recurses through every level.
            // Children added later have no parent until it is called again.
            foreach (var child in this.Children)
            {
                child.parent = this;
                child.Initialize();
            }
        }

        /// <summary>
        /// The RefreshOnPropertyChanged
        /// </summary>
        /// <param name="displayName">The displayName<see cref="string"/></param>
        protected void RefreshOnPropertyChanged(string displayName)
        {
            // Walks up the parent chain raising the same name. For a leaf two levels deep, that is
            // three raises: the leaf, its parent and the root.
            var p = this.parent;
            this.RaisePropertyChanged(displayName);
            while (p != null)
            {
                p.RaisePropertyChanged(displayName);
                p = p.parent;
            }
        }
    }
}
