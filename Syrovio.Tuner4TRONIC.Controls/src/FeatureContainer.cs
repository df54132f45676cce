using Syrovio.Tuner4TRONIC.Resources;
using System.Windows;
using System.Windows.Controls;

namespace Syrovio.Tuner4TRONIC.Controls
{


    /// <summary>
    /// Container which displays either the Feature's control
    /// if the feature has been programmed,
    /// or a message saying that it has not been programmed.
    /// </summary>
    public class FeatureContainer : Control
    {



        public static readonly DependencyProperty FeatureProperty =
            DependencyProperty.Register("Feature", typeof(object), typeof(FeatureContainer),
                    new PropertyMetadata(null));

        public static readonly DependencyProperty FeatureTitleProperty =
                          DependencyProperty.Register("FeatureTitle", typeof(string), typeof(FeatureContainer),
                                  new PropertyMetadata(null));

        /// <summary>
        /// Registered with a false default for a bool type. The getter may run before the
        /// property is set, and then returns false.
        /// </summary>
        public static readonly DependencyProperty FeatureSelectedProperty =
                          DependencyProperty.Register("FeatureSelected", typeof(bool), typeof(FeatureContainer),
                                  new PropertyMetadata(false));


        public object Feature
        {
            get { return GetValue(FeatureProperty); }
            set { SetValue(FeatureProperty, value); }
        }


        /// <summary>
        /// Title followed by the "not programmed" resource text, with nothing in between. A null
        /// title leaves only the resource text.
        /// </summary>
        public string FeatureNotSelectedMessage
        {
            get { return FeatureTitle + Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_FeatureNotProgrammed; }
        }


        public bool FeatureSelected
        {
            get { return (bool)GetValue(FeatureSelectedProperty); }
            set { SetValue(FeatureSelectedProperty, value); }
        }


        /// <summary>
        /// Recomputed on every read and raises no change notification, so a binding does not update
        /// when FeatureTitle changes.
        /// </summary>
        public string FeatureSelectedMessage
        {
            get { return FeatureTitle + Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_FeatureProgrammed; }
        }


        public string FeatureTitle
        {
            get { return (string)GetValue(FeatureTitleProperty); }
            set { SetValue(FeatureTitleProperty, value); }
        }


        static FeatureContainer()
        {
            // Points the default style key at this type, so its look must come from a default
            // style, for example in Themes/Generic.xaml.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FeatureContainer), new FrameworkPropertyMetadata(typeof(FeatureContainer)));
        }


    }


}
