using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.Common.Helper;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// OEM class inherited from notification object
    /// </summary>
    [System.Serializable]
    public class OEM : NotificationObject
    {
        /// <summary>
        /// Member lockPartial.
        /// </summary>
        private bool lockPartial;

        /// <summary>
        /// Initializes a new instance of the <see cref="OEM" /> class.
        /// </summary>
        public OEM()
        {
            // LockPartial starts as false and stays false when the XML has no LockPartial
            // attribute.
            this.lockPartial = false;
        }

        /// <summary>
        /// Gets or sets the code - "code".
        /// </summary>
        [XmlAttribute("code")]
        [Trackable(true)]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the to be programmed - "toBeProgrammed".
        /// </summary>
        [XmlAttribute("toBeProgrammed")]
        [Trackable(true)]
        public bool ToBeProgrammed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the lock partial - "LockPartial".
        /// </summary>
        [XmlAttribute("LockPartial")]
        [Trackable(true)]
        public bool LockPartial
        {
            // The LockPartial setter does not raise a change notification from NotificationObject,
            // and neither do the auto-properties here.
            get { return this.lockPartial; }
            set { this.lockPartial = value; }
        }

        /// <summary>
        /// Gets or sets the password type - "Type".
        /// </summary>
        [XmlAttribute("Type")]
        [Trackable(true)]
        public string PasswordType { get; set; }
    }
}
