namespace Syrovio.Tuner4TRONIC.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Feature Tab item control
    /// </summary>
    public class FeatureTabItem : TabItem
    {
        /// <summary>Selected State Dependency Property</summary>
        public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register("Selected", typeof(bool), typeof(FeatureTabItem), new PropertyMetadata(new PropertyChangedCallback(FeatureTabItem.OnSelectedStateChanged)));

        /// <summary>
        ///  Initializes static members of the
        /// <see cref="FeatureTabItem"/> class.
        /// </summary>
        static FeatureTabItem()
        {
            // Makes the theme look up a style keyed by FeatureTabItem instead of the TabItem
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FeatureTabItem), new FrameworkPropertyMetadata(typeof(FeatureTabItem)));
        }

        /// <summary>
        /// Gets or sets a value indicating whether this tab is selected.
        /// </summary>
        public bool Selected
        {
            get
            {
                return (bool)this.GetValue(FeatureTabItem.SelectedProperty);
            }

            set
            {
                this.SetValue(FeatureTabItem.SelectedProperty, value);
            }
        }

        /// <summary>
        /// Called when [selected state changed].
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnSelectedStateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Writes the new value back to Selected. WPF raises no change callback when a property
            // is set to the value it already holds, so this does not recurse. Selected is separate
            // from TabItem.IsSelected, and nothing here links the two.
            if (obj is FeatureTabItem)
            {
                (obj as FeatureTabItem).Selected = (bool)args.NewValue;
            }
        }
    }
}
