using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    /// <summary>
    /// Cloud settings file: one section for beta builds and one for release builds.
    /// </summary>
    [XmlRoot(ElementName = "CloudConfig", IsNullable = false)]
    public class CloudConfig
    {
        public CloudConfigData BetaConfig { get; set; }

        public CloudConfigData ReleaseConfig { get; set; }
    }

    /// <summary>
    /// Cloud settings of one build kind.
    /// </summary>
    public class CloudConfigData
    {
        public bool ActivateOnlineServices { get; set; }

        public string DDStoreURL { get; set; }

        public string CloudOperationStatus { get; set; }

        public string OfflineRemoteUpdatesDownloadPath { get; set; }

        public bool IsOnlineServiceInProgress { get; set; }
    }
}
