namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Sensor Parameters.
    /// </summary>
    public class SensorParameters
    {
        /// <summary>
        /// Gets or sets the NTC parameter.
        /// </summary>
        public int NTCParameter { get; set; }

        /// <summary>
        /// Gets or sets the NTC resistance.
        /// </summary>
        public int NTCResistance { get; set; }

        /// <summary>
        /// Gets or sets the sensor resistance.
        /// </summary>
        public int Resistance { get; set; }

        /// <summary>
        /// Gets or sets the index of the sensor.
        /// </summary>
        public int SensorIndex { get; set; }

        /// <summary>
        /// Gets or sets the name of the sensor.
        /// </summary>
        public string SensorName { get; set; }

        /// <summary>
        /// Gets or sets the reference temperature.
        /// </summary>
        public int ReferenceTemperature { get; set; }
    }
}
