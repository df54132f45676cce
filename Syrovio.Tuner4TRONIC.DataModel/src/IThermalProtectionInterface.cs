namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Interface for the ThermalProtectionModule
    /// </summary>
    public interface IThermalProtectionInterface
    {
        /// <summary>
        /// Gets the final power reduction level
        /// </summary>
        string TpmFinalPowerReductionLevel
        {
            // Thermal protection values are all strings, so any numeric ranges are left to the
            // caller.
            get;
        }


        /// <summary>
        /// Mode text for thermal protection; its values are not restricted by this type.
        /// </summary>
        string TpmMode
        {
            get;
        }


        /// <summary>
        /// Gets the multipurpose center version
        /// </summary>
        string TpmMultipurposeCenterVersion
        {
            // Version value of the multipurpose center, kept as a string.
            get;
        }

        /// <summary>
        /// Gets the rated brightness end derating
        /// </summary>
        string TpmRbEndDerating
        {
            get;
        }

        /// <summary>
        /// Gets the rated brightness final percentage level
        /// </summary>
        string TpmRbFinalPercentageLevel
        {
            get;
        }


        /// <summary>
        /// Gets hte rated brightness shut off
        /// </summary>
        string TpmRbShutOff
        {
            get;
        }


        /// <summary>
        /// Gets the rated brightness start derating
        /// </summary>
        string TpmRbStartDerating
        {
            // Start, end and shut-off are separate values; nothing here enforces start before end
            // before shut-off.
            get;
        }


        /// <summary>
        /// Gets the ThermalProtection sensor level 100
        /// </summary>
        string TpmSensorLevel100
        {
            // The sensor level properties are named by percentage steps: 25, 40, 55, 70, 85 and
            // 100.
            get;
        }


        /// <summary>
        /// Gets the ThermalProtection sensor level 25
        /// </summary>
        string TpmSensorLevel25
        {
            get;
        }

        /// <summary>
        /// Gets the ThermalProtection sensor level 40
        /// </summary>
        string TpmSensorLevel40
        {
            get;
        }


        /// <summary>
        /// Gets the ThermalProtection sensor level 55
        /// </summary>
        string TpmSensorLevel55
        {
            get;
        }


        /// <summary>
        /// Gets the ThermalProtection sensor level 70
        /// </summary>
        string TpmSensorLevel70
        {
            get;
        }


        /// <summary>
        /// Gets the ThermalProtection sensor level 85
        /// </summary>
        string TpmSensorLevel85
        {
            get;
        }


        /// <summary>
        /// Gets the sensor type index
        /// </summary>
        string TpmSensorTypeIndex
        {
            // Index kept as a string, so callers must parse it.
            get;
        }


        /// <summary>
        /// Gets the temperture body end derating
        /// </summary>
        string TpmTbEndDerating
        {
            get;
        }


        /// <summary>
        /// Gets the temperture body shut off
        /// </summary>
        string TpmTbShutOff
        {
            get;
        }


        /// <summary>
        /// Gets the temperture body start derating
        /// </summary>
        string TpmTbStartDerating
        {
            // The body-temperature values mirror the rated-brightness ones: start derating, end
            // derating and shut off.
            get;
        }


        /// <summary>
        /// Gets the ThermalProtection enable
        /// </summary>
        string TpmThermProEnable
        {
            // Enable flag kept as a string, like the other enable values.
            get;
        }

        /// <summary>
        /// Gets the name of the sub-device
        /// </summary>
        string SubDeviceName
        {
            // Sub-device these values belong to.
            get;            
        }
    }
}
