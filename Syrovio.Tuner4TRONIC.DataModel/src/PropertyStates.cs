using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Color indication for present value vs PSF value for each of the properties.
    /// </summary>
    public enum PropertyStates
    {
        /// <summary>
        /// Gray: PSF value is not present.
        /// </summary>
        Gray,
        /// <summary>
        /// Black:Value read from the device is same as the Psf value
        /// </summary>
        Black,
        /// <summary>
        /// Red:Value read from the device is different from the Psf value.
        /// </summary>
        Red,
    }
}
