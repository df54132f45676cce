/*
 * A WPF combo box that flags an empty selection with a red border. The static constructor points
 * the control at a style keyed to its own type. When the template is applied, the border is set
 * from the current selection, and a handler is subscribed that recolors the border red or black on
 * each later selection change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syrovio.Tuner4TRONIC.Controls
{
    public class T4TDropDownBox : ComboBox
    {
        static T4TDropDownBox()
        {
            // Without this override the control would pick up the plain ComboBox style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(T4TDropDownBox), new System.Windows.FrameworkPropertyMetadata(typeof(T4TDropDownBox)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // An empty state needs both a missing or whitespace SelectedValue and no SelectedItem.
            if ((this.SelectedValue == null || string.IsNullOrWhiteSpace(this.SelectedValue.ToString())) && this.SelectedItem == null)
            {
                this.BorderBrush = new SolidColorBrush(Colors.Red);
                this.BorderThickness = new System.Windows.Thickness(1.05, 1.05, 1.05, 1.05);
            }
            else
            {
                // ClearValue drops the local red brush so the styled border brush applies again.
                this.ClearValue(Control.BorderBrushProperty);
            }
            this.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ValueSelectionChanged);
        }

        private void ValueSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                if (this.SelectedValue == null || string.IsNullOrWhiteSpace(this.SelectedValue.ToString()))
                {
                    if (this.SelectedItem == null)
                    {
                        this.BorderBrush = Brushes.Red;
                        e.Handled = false;
                        return;
                    }
                }
                // An added item whose text is blank, such as an empty string entry, still counts
                // as empty.
                if (string.IsNullOrWhiteSpace(e.AddedItems[0].ToString()))
                {
                    this.BorderBrush = Brushes.Red;
                    e.Handled = false;
                }
                else
                {
                    this.BorderBrush = Brushes.Black;
                }
            }
            else
            {
                // This branch is reached when the change only removed items, e.g. the selection
                // was cleared.
                this.BorderBrush = Brushes.Red;
                e.Handled = false;
            }
        }
    }
}
