namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// IOTConfig interface
    /// </summary>
    public interface IOTConfig
    {
        /// <summary>
        /// Gets the current step control
        /// </summary>
        string CsmCmdBit0
        {
            // Kept as a string; callers parse it before treating it as a bit.
            get;
        }

        /// <summary>
        /// Gets the LED sets dimming
        /// </summary>
        string CsmCmdBit1
        {
            get;
        }

        /// <summary>
        /// Gets the LED Set  with tuning values
        /// </summary>
        string CsmInterfaceLEDSet
        {
            get;
        }

        /// <summary>
        /// Second LED set value, paired with CsmInterfaceLEDSet in the same way that
        /// OperatingInterfaceType has both LEDSet and LEDSet2.
        /// </summary>
        string CsmInterfaceLEDSet2
        {
            get;
        }

        /// <summary>
        /// Gets the LED Set minimum current
        /// </summary>
        string CsmMinimumNominalCurrent
        {
            get;
        }

        /// <summary>
        /// Gets the minimum rated dimming level
        /// </summary>
        string CsmMinRatedDimmingLevel
        {
            get;
        }

        /// <summary>
        /// Gets the LED Set nominal Current
        /// </summary>
        string CsmNominalCurrent
        {
            get;
        }

        /// <summary>
        /// Gets the nominal LED current on the programmed device
        /// </summary>
        string CsmRealMinimumOutputCurrentPgmName
        {
            // Despite the name, the summary describes the nominal LED current on the programmed
            // device.
            get;
        }

        /// <summary>
        /// Gets the tuning factor
        /// </summary>
        string CsmTuningFactor
        {
            // String value; callers must parse it before any numeric use.
            get;
        }

        /// <summary>
        /// Gets the softswitch off
        /// </summary>
        string CsmSoftSwitchOff
        {
            get;
        }

        /// <summary>
        /// Gets the password
        /// </summary>
        string Password
        {
            // Holds a password, so avoid writing it to logs or to diagnostic output.
            get;
        }

        /// <summary>
        /// Gets the name of the sub-device
        /// </summary>
        string Subdevicename
        {
            get;
        }
    }
}
