/*
 * Extends TabItem with two dependency properties, ECGImage (an ImageSource) and ECGTitle (a
 * string), both null by default and without change callbacks, for a style or template to display.
 * The static constructor points the default style key at this type, so WPF looks up a style keyed
 * to DeviceTabItem rather than TabItem's.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syrovio.TUNER4TRONIC.UI.Controls
{
    public class DeviceTabItem : TabItem
    {
        public static readonly DependencyProperty ECGImageProperty =

            DependencyProperty.Register("ECGImage", typeof(ImageSource), typeof(DeviceTabItem),

                new UIPropertyMetadata(null));

        public static readonly DependencyProperty ECGTitleProperty =

            DependencyProperty.Register("ECGTitle", typeof(string), typeof(DeviceTabItem),

                new UIPropertyMetadata(null));

        static DeviceTabItem()

        {

            DefaultStyleKeyProperty.OverrideMetadata(typeof(DeviceTabItem), new FrameworkPropertyMetadata(typeof(DeviceTabItem)));

        }

        public ImageSource ECGImage

        {

            get { return (ImageSource)GetValue(ECGImageProperty); }

            set { SetValue(ECGImageProperty, value); }
        }

        public string ECGTitle

        {

            get { return (string)GetValue(ECGTitleProperty); }

            set { SetValue(ECGTitleProperty, value); }

        }
    }
}
