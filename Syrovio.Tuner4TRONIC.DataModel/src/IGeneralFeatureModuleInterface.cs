namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// IGeneralFeatureModuleInterface interface
    /// </summary>
    public interface IGeneralFeatureModuleInterface
    {
        /// <summary>
        /// Gets the SSO mode allowed
        /// </summary>
        string PropSSOModeAllowed
        {
            // Whether the SSO mode is allowed at all, as opposed to PropSSOModeEnable, which holds
            // whether it is switched on.
            get;
        }

        /// <summary>
        /// Gets the SSO mode enable
        /// </summary>
        string PropSSOModeEnable
        {
            get;
        }

        /// <summary>
        /// Gets the SSO mode time
        /// </summary>
        string PropSSOModeTime
        {
            get;
        }

        /// <summary>
        /// Gets the programming name
        /// </summary>
        string PropSubDevicePgmName
        {
            // Program name of the sub-device, kept as a string like the feature values.
            get;
        }
    }
}
