using System.Xml.Serialization;

namespace T4TRemoteUpdateService
{
    /// <summary>
    /// Refers to the single instance of the valid T4T Changeset xml
    /// </summary>
    [XmlRoot(ElementName = @"ChangeSet")]
    public class T4TChangeSet
    {
        /// <summary>
        /// The T4T Changeset Version
        /// </summary>
        [XmlAttribute("Version")]
        public string Version { get; set; }

        /// <summary>
        /// Update Severity
        /// </summary>
        [XmlAttribute("Severity")]
        public string Severity { get; set; }

        /// <summary>
        /// Update Severity Message
        /// </summary>
        [XmlAttribute("SeverityMessage")]
        public string SeverityMessage { get; set; }

        /// <summary>
        /// The collections of T4T AppModes contains their respective changed file names
        /// </summary>
        [XmlElement("AppMode")]
        public T4TAppMode[] AppModes { get; set; }

    }

    /// <summary>
    /// This class shares the ChangeSet root element name with T4TChangeSet, but it reads only
    /// OffLineUpdate children.
    /// </summary>
    [XmlRoot(ElementName = @"ChangeSet")]
    public class T4TOfflineUpdateChangeSet
    {
        /// <summary>
        /// The collections of T4T OfflineUpdates contains their respective changed file names
        /// </summary>
        [XmlElement("OffLineUpdate")]
        public T4TOfflineUpdate[] T4TOfflineUpdates { get; set; }

    }

    /// <summary>
    /// One offline update: its version attribute plus the list of File elements.
    /// </summary>
    [XmlRoot(ElementName = "OffLineUpdate")]
    public class T4TOfflineUpdate
    {
        /// <summary>
        /// The T4T OfflineUpdate version
        /// </summary>
        [XmlAttribute("Version")]
        public string T4TVersion { get; set; }

        /// <summary>
        ///  The collections of file names for the offline update
        /// </summary>
        [XmlElement("File")]
        public string[] T4TOfflineUpdateFileName { get; set; }

    }

    /// <summary>
    /// The T4T App Mode can be of any of the 3 below enumerations 
    /// T4T_D (Development mode)
    /// T4T_P (Production mode)
    /// T4T_DP (works for both Development and Production mode)
    /// </summary>
    [XmlRoot(ElementName = @"AppMode")]
    public class T4TAppMode
    {
        /// <summary>
        /// The T4T App Mode name
        /// </summary>
        [XmlAttribute("AppName")]
        public string T4TAppName { get; set; }

        /// <summary>
        ///  The collections of modified file names for every AppMode
        /// </summary>
        [XmlElement("ModifiedFileName")]
        public string[] ModifiedFileNames { get; set; }

    }

    /// <summary>
    /// The root of the saved file-name list in the RemoteUpdates folder, written and read by
    /// T4THelper.
    /// </summary>
    [XmlRoot(ElementName = @"ChangeSetFileNames")]
    public class T4TChangeSetFileNamesRespectiveToInstalledAppMode
    {
        /// <summary>
        /// This is null when the document has no UpdateFileName elements.
        /// </summary>
        [XmlElement("UpdateFileName")]
        public string[] UpdateFileNames { get; set; }
    }
}
