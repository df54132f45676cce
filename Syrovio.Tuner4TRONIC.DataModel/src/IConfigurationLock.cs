namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Read-only view of the configuration lock settings, with every value exposed as a string.
    /// </summary>
    public interface IConfigurationLock
    {
        /// <summary>
        /// Stores the password for configuration lock module.
        /// </summary>
        string ConfigurationLockMasterPWD
        {
            // This holds a password, so avoid writing it to logs or to diagnostic output.
            get;
        }
        /// <summary>
        /// Service layer information
        /// </summary>
        string ConfiguruationLockServicePwd
        {
            // This also holds a password, for the service layer; treat it like the master
            // password.
            get;
        }
        /// <summary>
        /// Describes which layer is allowed to read/write.
        /// </summary>
        string ConfiguruationLockPermUser
        {
            // The "Configuruation" spelling is part of the member name, so implementers and
            // callers must use it as written.
            get;
        }
        /// <summary>
        /// Describes which layer is allowed to read/write.
        /// </summary>
        string ConfiguruationLockPermService
        {
            get;
        }
        /// <summary>
        /// Name of the sub-device these lock values belong to.
        /// </summary>
        string ConfigurationLockSubdeviceName
        {
            get;
        }

    }
}
