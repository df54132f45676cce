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
        u,

        /// <summary>
        /// Locked only by the PWD1 lock-all, programmed after PWD1 with Password1.
        /// </summary>
        Password2 = 5,

        /// <summary>
        /// Writeable with the OT page password; in the partial lock list with IsProtectedByPWD.
        /// </summary>
        IsWriteableByPWD = 6,

        // Other names of the classes above: the page each one is gated and programmed by.
        NoProtected = None,
        ThreeDim7 = Pwd3DIM,
        OTPageWithPD = Pwd3DIM,
        IsProtectedByPWD = Pwd3DIM,
        Password1 = Pwd1,
        PWDProtectedYes = Pwd1,
        Password3 = Pwd2,
        Open = Pwd2
    }
}
