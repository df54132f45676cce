using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Password Protected type
    /// </summary>
    public enum PWDProtected
    {
        /// <summary>
        /// XmlEnum names are the text written to and read from XML; renaming a member is safe, but
        /// changing these strings breaks reading saved files.
        /// </summary>
        [XmlEnum("")]
        None,

        /// <summary>
        /// Pwd3DIM is stored under this XmlEnum text, not under its member name.
        /// </summary>
        [XmlEnum("OTConfig-0")]
        Pwd3DIM,

        [XmlEnum("Pwd1-1")]
        Pwd1,

        [XmlEnum("Pwd2-1")]
        Pwd2,

        /// <summary>
        /// Password class "u": the bank cannot be locked.
        /// </summary>
        [XmlEnum("u")]
        u
    }
}
