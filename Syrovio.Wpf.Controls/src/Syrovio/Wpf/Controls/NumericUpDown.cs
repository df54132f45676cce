namespace Syrovio.Wpf.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Numeric up/down box. Its look comes from the views (not in this assembly); the value
    /// converters read its lowest value when it is given as converter parameter.
    /// </summary>
    public class NumericUpDown : Control
    {
        /// <summary>
        /// The lowest value the box accepts.
        /// </summary>
        public static readonly DependencyProperty MinimalValueProperty =
            DependencyProperty.Register("MinimalValue", typeof(decimal), typeof(NumericUpDown), new PropertyMetadata(0m));

        /// <summary>
        /// Gets or sets the lowest value the box accepts.
        /// </summary>
        public decimal MinimalValue
        {
            get { return (decimal)this.GetValue(MinimalValueProperty); }
            set { this.SetValue(MinimalValueProperty, value); }
        }
    }
}
