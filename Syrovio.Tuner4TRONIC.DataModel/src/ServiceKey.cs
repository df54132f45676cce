namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Xml.Serialization;

    using Syrovio.Tuner4TRONIC.Common.Helper;

    /// <summary>
    /// ServiceKey Class
    /// </summary>
    [Serializable]
    public class ServiceKey : NotificationObject
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        [XmlAttribute("code")]
        [Trackable(true)]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the type of the password.
        /// </summary>
        /// <value>The type of the password.</value>
        [XmlAttribute("Type")]
        [Trackable(true)]
        public string PasswordType { get; set; }
    }
}
