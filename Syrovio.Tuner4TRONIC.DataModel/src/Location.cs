namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System.Collections.Generic;

    /// <summary>
    /// Location LocationParameters Holds Latitude,Longitude and Datetime
    /// </summary>
    public class Location
    {
        /// <summary>
        /// The locations.
        /// </summary>
        private List<LocationParameters> locations;

        /// <summary>
        /// Gets or sets the locations.
        /// </summary>
        /// <value>The locations.</value>
        public List<LocationParameters> Locations
        {
            // Returns the stored list as is, with no copy. It is null until a value is assigned.
            get
            {
                return this.locations;
            }

            set
            {
                this.locations = value;
            }
        }    
    }
}
