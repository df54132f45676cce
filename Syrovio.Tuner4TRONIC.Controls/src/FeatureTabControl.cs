/*
 * A tab control that generates FeatureTabItem containers for its items instead of plain TabItem
 * ones.
 */
using System.Windows.Controls;

namespace Syrovio.Tuner4TRONIC.Controls
{
    public class FeatureTabControl : TabControl
    {
        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new FeatureTabItem();
        }
    }
}
