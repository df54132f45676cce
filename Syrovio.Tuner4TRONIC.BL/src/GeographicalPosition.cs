namespace Syrovio.Tuner4TRONIC.BL
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// For astro dim lattitude and longitude describes here
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "All astro dim related calculations are done in this. This is reviewed")]
    public class GeographicalPosition
    {
        /// <summary>
        /// Latitude coordinates
        /// </summary>
        private double mlatitude;

        /// <summary>
        /// Longitude coordinates
        /// </summary>
        private double mlongitude;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeographicalPosition" /> class.
        /// </summary>
        /// <param name="latitude">latitude value</param>
        /// <param name="longitude">longitude value</param>
        public GeographicalPosition(double latitude, double longitude)
        {
            // Values are stored as given, with no range check. CalcSolarAltitude reads both in
            // degrees: latitude through Rad, and longitude against the 15° meridian at four
            // minutes per degree.
            this.mlatitude = latitude;
            this.mlongitude = longitude;
        }

        /// <summary>
        /// Gets or sets latitude
        /// </summary>
        public double Latitude
        {
            get
            {
                return this.mlatitude;
            }

            set
            {
                this.mlatitude = value;
            }
        }

        /// <summary>
        /// Gets or sets longitude value
        /// </summary>
        public double Longitude
        {
            get
            {
                return mlongitude;
            }

            set
            {
                mlongitude = value;
            }
        }
    }
}
