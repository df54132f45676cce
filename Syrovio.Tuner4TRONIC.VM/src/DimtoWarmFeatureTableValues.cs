namespace Syrovio.Tuner4TRONIC.VM
{
    using System;

    /// <summary>
    /// An <see cref="DimtoWarmFeatureTableValues"/> has the value of Dim level and colour temperature.
    /// </summary>
    public class DimtoWarmFeatureTableValues
    {
        /// <summary>
        /// Gets or sets the dim level.
        /// </summary>
        /// <value>
        /// The dim level.
        /// </value>
        public int DimLevel { get; set; }

        /// <summary>
        /// Gets or sets the colour temperature.
        /// </summary>
        /// <value>
        /// The colour temperature.
        /// </value>
        public int ColourTemperature { get; set; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; set; }
    }
}
