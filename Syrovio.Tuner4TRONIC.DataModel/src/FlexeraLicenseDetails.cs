using System;
using System.ComponentModel;
using System.Windows.Media;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Details about Tuner4TRONIC Flexera License
    /// </summary>
    public class FlexeraLicenseDetails
    {
        /// <summary>
        /// Flexera feature name
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// Flexera activation key
        /// </summary>
        public string ActivationKey { get; set; }

        /// <summary>
        /// Flexera expiration date
        /// </summary>
        public string ExpireDate { get; set; }

        /// <summary>
        /// Brush for Flexera Expiration Date
        /// </summary>
        public Brush FlxExpiryDateForeGround
        {
            get
            {
                // ExpireDate is parsed with the current culture, and an unparsable string throws.
                // A null string becomes DateTime.MinValue and shows red. The expiry day itself
                // still shows black.
                return Convert.ToDateTime(ExpireDate).Date < System.DateTime.Now.Date ? Brushes.Red : Brushes.Black;
            }
        }

        /// <summary>
        /// Flexera version
        /// </summary>
        public string Version { get; set; }

        public bool DeactivateButtonEnable
        {
            get
            {
                // Uses the same day test as the brush, so deactivation stays possible up to and
                // including the expiry day.
                return Convert.ToDateTime(ExpireDate).Date < System.DateTime.Now.Date ? false : true;
            }
        }
    }
}
