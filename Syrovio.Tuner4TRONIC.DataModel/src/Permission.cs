namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;
    using Common.Helper;

    /// <summary>
    /// Permissions
    /// </summary>
    public class Permissions
    {
        /// <summary>
        /// Gets or sets the permission write.
        /// </summary>
        /// <value>
        /// The permission write.
        /// </value>
        [XmlElement("PermW", IsNullable = true)]
        [Trackable(true)]
        public List<PermissionWrite> PermissionWrite { get; set; }
    }

    /// <summary>
    /// Permission Write
    /// </summary>
    public class PermissionWrite
    {
        /// <summary>
        /// Gets or sets the permission value.
        /// </summary>
        /// <value>
        /// The permission value.
        /// </value>
        [XmlAttribute("Value")]
        public string PermissionValue { get; set; }

        /// <summary>
        /// Gets or sets the permission text.
        /// </summary>
        /// <value>
        /// The permission text.
        /// </value>
        [XmlText]
        public string PermissionText { get; set; }
    }
}
