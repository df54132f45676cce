namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// This enum holds the all the licensed features.
    /// Featrues are listed as programmming as service, programming as user and ONLINE programming.
    /// </summary>
    public enum LicensedFeature
    {
        /// <summary>
        /// Defines the license feature set for Programming the device as SERVICE with:
        /// DALI and NFC2, Charateristic, Open, DIM4, TOUCH-DIM, LANVIDOR, CONSTLUMEN, DIM2DARK, THERMAL-PROTECION
        /// </summary>
        programasservice = 1,

        /// <summary>
        /// Defines the license feature set for Programming the device as USER with:
        /// DALI and NFC2, Charateristic, Open, DIM4, TOUCH-DIM, LANVIDOR, CONSTLUMEN, DIM2DARK, THERMAL-PROTECION
        /// </summary>
        programasuser,

        /// <summary>
        /// Defines the license feature set for Programming the device ONLINE with:
        /// DALI and NFC2, Charateristic, Open, DIM4, TOUCH-DIM, LANVIDOR, CONSTLUMEN, DIM2DARK, THERMAL-PROTECION
        /// </summary>
        NFC2onlineprogramming,

        /// <summary>
        /// Show LEDLogic data on the edit luminaire data release1 page
        /// </summary>
        showeditLuminaireDatav0,

        /// <summary>
        /// Show copy to LED on the edit luminaire data release2 page
        /// </summary>
        showeditLuminaireDatav3,

        /// <summary>
        /// Show NFC ongoing on the edit luminaire data release2 page
        /// </summary>
        showeditLuminaireDatav2,

        /// <summary>
        /// Enable the functionality in UI to view the Tunable white premium related properties
        /// </summary>
        TunableWhitePremium,

        /// <summary>
        /// Show monitoring data for premium mode
        /// </summary>
        showMonitoringDataPremium,

        /// <summary>
        /// Show monitoring data for service mode
        /// </summary>
        showMonitoringDataService,
        
        /// <summary>
        /// Show lock device access using service password key
        /// </summary>
        ConfigurationLockServiceKey,

        /// <summary>
        /// Show the monitoring data properties of licensed devices
        /// </summary>
        Telemetry = 11,

        /// <summary>
        /// Show the restricted monitoring data properties (component status)
        /// </summary>
        RetrieveMonitoringDataComponentStatus = 12,

        // Other names of the features above.
        NFC = NFC2onlineprogramming,
        NFCOnlineProgramming = NFC2onlineprogramming,
        SupportedCLOFeature = TunableWhitePremium,
        ServiceKey = ConfigurationLockServiceKey,
        CaseTemperatureRanking = ConfigurationLockServiceKey
    }
}
