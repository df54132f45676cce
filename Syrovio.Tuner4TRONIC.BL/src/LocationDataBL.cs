namespace Syrovio.Tuner4TRONIC.BL
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;
    using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
    using Syrovio.Tools.Logging;

    /// <summary>
    /// Location Data Business class class
    /// </summary>
    public class LocationDataBL
    {
        /// <summary>
        /// Represents location BL instance.
        /// </summary>
        private static LocationDataBL locationInstance;

        #region Public Properties

        #region Properties

        /// <summary>
        /// Gets Instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static LocationDataBL Instance
        {
            get
            {
                if (locationInstance == null)
                {
                    locationInstance = new LocationDataBL();
                }

                return locationInstance;
            }
        }

        /// <summary>
        /// Gets or sets LocationData.
        /// </summary>
        public Location LocationData { get; set; }

        /// <summary>
        /// Gets or sets location list.
        /// </summary>
        public List<LocationParameters> LocationList { get; set; }
        #endregion Properties
        #endregion Public Properties

        #region Internal Methods

        /// <summary>
        /// Calculates the midnight shift.
        /// </summary>
        /// <param name="selectedOffset">The selected offset.</param>
        /// <param name="selectedLatitude">The selected latitude.</param>
        /// <param name="selectedLongitude">The selected longitude.</param>
        /// <returns>Midnight shift.</returns>
        public int CalculateMidnightShift(double selectedOffset, double selectedLatitude, double selectedLongitude)
        {
            // Initialize sun set and sun rise time values for days to 0
            double sunSetTime = 0.0;
            double sunRiseTime = 0.0;

            // Initializing midnight shift sum value to 0
            double midnightshiftSum = 0.0;
            int nightCount = 0;

            // Setting the date as 1st January of the current year
            DateTime scheduleDate = new DateTime(DateTime.Now.Year, 1, 1);
            for (int dayCount = 1; dayCount <= 366; dayCount++)
            {               
                SunDawn sunLocationCurrentDay, sunLocationNextDay;

                this.GetSunLocation(scheduleDate, out sunLocationCurrentDay, out sunLocationNextDay, selectedOffset, selectedLatitude, selectedLongitude);

                if (sunLocationCurrentDay != null && sunLocationNextDay != null)
                {
                    sunSetTime = sunLocationCurrentDay.Set;
                    sunRiseTime = sunLocationNextDay.Rise;
                }

                scheduleDate = scheduleDate.AddDays(1.0);

                // Night length in hours
                double numericNight = 24 + sunRiseTime - sunSetTime;

                // Shift of the middle of the night from midnight in hours
                double numericNightShift = sunSetTime + (numericNight / 2) - 24;

                // Adding night shift values for all days; a night without sunset or sunrise
                // (polar day or night, NaN) is left out of the average
                if (!double.IsNaN(numericNightShift))
                {
                    midnightshiftSum = midnightshiftSum + numericNightShift;
                    nightCount++;
                }
            }

            // Converting the average night shift value into minutes
            return nightCount == 0 ? 0 : Convert.ToInt32((midnightshiftSum * 60) / nightCount);
        }

        /// <summary>
        /// Gets the sun location.
        /// </summary>
        /// <param name="scheduleDate">The schedule date.</param>
        /// <param name="sunlocationCurrentDay">The sunlocation current day.</param>
        /// <param name="sunlocationNextDay">The sunlocation next day.</param>
        /// <param name="selectedOffset">The selected offset.</param>
        /// <param name="selectedLatitude">The selected latitude.</param>
        /// <param name="selectedLongitude">The selected longitude.</param>
        public void GetSunLocation(DateTime scheduleDate, out SunDawn sunlocationCurrentDay, out SunDawn sunlocationNextDay, double selectedOffset, double selectedLatitude, double selectedLongitude)
        {
            DateTime nextDay = scheduleDate.AddDays(1);
            sunlocationCurrentDay = CalcSolarAltitude.CalcSunrise(scheduleDate, selectedOffset, new GeographicalPosition(selectedLatitude, selectedLongitude));
            sunlocationNextDay = CalcSolarAltitude.CalcSunrise(nextDay, selectedOffset, new GeographicalPosition(selectedLatitude, selectedLongitude));
        }

        /// <summary>
        /// Open Location information.
        /// </summary>
        /// <returns>Location Information.</returns>
        public Syrovio.Tuner4TRONIC.DataModel.Location Open()
        {
            LocationDataAccess dataAccess = new LocationDataAccess();
            string[] additionalParams = null;
            Location location = null;

            if (File.Exists(ApplicationConstants.ApplicationLocationXmlPath))
            {
                location = dataAccess.Open(ApplicationConstants.ApplicationLocationXmlPath, ref additionalParams);
            }

            return location;
        }

        /// <summary>
        /// Opens the time zone.
        /// </summary>
        /// <returns>Returns the time zones</returns>
        public List<Syrovio.Tuner4TRONIC.DataModel.TimeZoneParameters> OpenTimeZone()
        {
            TimeZoneDataAccess dataAccess = new TimeZoneDataAccess();
            string[] additionalParams = null;
            Syrovio.Tuner4TRONIC.DataModel.TimeZones timeZones = null;

            if (File.Exists(ApplicationConstants.ApplicationTimeZoneXmlPath))
            {
                timeZones = dataAccess.Open(ApplicationConstants.ApplicationTimeZoneXmlPath, ref additionalParams);
            }

            if (timeZones != null)
            {
                return timeZones.TimeZonesList;
            }

            return null;
        }
        #endregion Internal Methods
    }
}
