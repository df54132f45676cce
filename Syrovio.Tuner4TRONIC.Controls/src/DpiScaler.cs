/*
 * Undoes system DPI scaling for its child: once loaded, it applies the inverse of the device
 * transform as its layout transform.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace Syrovio.Tuner4TRONIC.Controls
{
    public class DpiScaler : Decorator
    {
        public DpiScaler()
        {
            Loaded += (s, e) => ((DpiScaler)s).ScaleBackToNativePixels();
        }
        public void ScaleBackToNativePixels()
        {
            Matrix matrix = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
            // At 144 DPI, M11 is 1.5, so the scale becomes about 0.667 and one layout unit equals
            // one device pixel.
            ScaleTransform dpiTransform = new ScaleTransform(1 / matrix.M11, 1 / matrix.M22);
            if (dpiTransform.CanFreeze)
                dpiTransform.Freeze();
            this.LayoutTransform = dpiTransform;
        }
    }
}
