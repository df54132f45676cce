#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Provides functionality to calculate solar dawn and solar sunset.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*")]
    public class CalcSolar
    {
        #region public functions

        /// <summary>
        /// Calculates the times of sunrise and sunset for a given day.
        /// </summary>
        /// <param name="today">The date to be calculated for.</param>
        /// <param name="timeOffset">The time offset.</param>
        /// <param name="position">The geographical position (lat/long).</param>
        /// <returns>
        /// Object containing values that are calculated for sunrise and sunset.
        /// </returns>
        public static SunDawn CalcSunrise(DateTime today, double timeOffset, GeographicalPosition position)
        {
            // Rise and Set are computed independently. Either one can be NaN while the other holds
            // a value.
            SunDawn SunDawnTime = new SunDawn();

            // calculate the rise ans set times for the current day
            SunDawnTime.Rise = SunRise(today.Year,
                                       today.Month,
                                       today.Day,
                                       position.Latitude,
                                       position.Longitude,
                                       timeOffset);

            SunDawnTime.Set = SunSet(today.Year,
                                     today.Month,
                                     today.Day,
                                     position.Latitude,
                                     position.Longitude,
                                     timeOffset);

            return SunDawnTime;
        }

        #endregion

        #region private functions

        /// <summary>
        /// Returns day number of year for given date
        /// </summary>
        private static int DayOfYear(int year, int month, int day)
        {
            // Throws ArgumentOutOfRangeException for a date that does not exist.
            var date = new DateTime(year, month, day);
            return date.DayOfYear;
        }

        /// <summary>
        /// Convert radian to degree
        /// </summary>
        private static double Grad(double rad)
        {
            return (rad * 180.0 / 3.1415926536);
        }
       
        /// <summary>
        /// Convert degree to radian
        /// </summary>
        private static double Rad(double grad)
        {
            return (grad * 3.1415926536 / 180.0);
        }
       
        /// <summary>
        /// Calculate sun position 
        /// </summary>
        private static double SunPosition(int year, int month, int day, int hour, int min, int sec, double lat, double lon, double timezone)
        {
            // Number of days in the year, 365 or 366, so that leap years map onto the full 360°.
            double days = new DateTime(year, 12, 31).DayOfYear;
            double doy = DayOfYear(year, month, day);
            // Local clock time in hours, shifted by the time-zone offset plus one hour.
            double time = hour + ((1.0 / 60.0) * min) + ((1.0 / 3600.0) * sec) - timezone + 1.0;
            // Applies four minutes per degree of longitude away from the 15° meridian. Example:
            // lon 10 subtracts 4 * 5 / 60 = 0.333 h.
            time -= 4.0 * (15.0 - lon) / 60.0;
            // Converts the day of year into an angle in degrees and truncates it to a whole
            // number, so the result moves in one-degree steps. Example: day 182 of a 365-day year
            // at noon gives 182 * 360 / 365 + 0.5 = 180.0.
            doy = (int)((doy * 360.0 / days) + (time / 24.0));
            double decl = 0.3948 - 23.2559 * Math.Cos(Rad(doy + 9.1)) - 0.3915 * Math.Cos(Rad(2 * doy + 5.4)) - 0.1764 * Math.Cos(Rad(3 * doy + 26.0));
            double zgl = 0.0066 + 7.3525 * Math.Cos(Rad(doy + 85.9)) + 9.9359 * Math.Cos(Rad(2 * doy + 108.9)) + 0.3387 * Math.Cos(Rad(3 * doy + 105.2));
            double real = time + zgl / 60.0;
            // Sine of the sun's elevation. The hour angle grows by 15° per hour away from true
            // solar noon.
            double sintHA = (Math.Cos(Rad((12.0 - real) * 15.0)) * Math.Cos(Rad(lat)) * Math.Cos(Rad(decl))) + (Math.Sin(Rad(lat)) * Math.Sin(Rad(decl)));
            // Clamps to [-1, 1] so that rounding overshoot cannot make Math.Asin return NaN.
            sintHA = sintHA > 1.0 ? 1.0 : sintHA < -1.0 ? -1.0 : sintHA;
            // Elevation in degrees, rounded to 0.001°.
            return Math.Round(Grad(Math.Asin(sintHA)) * 1000.0) / 1000.0;
        }
      
        /// <summary>
        /// Calculate sunrise
        /// </summary>
        private static double SunRise(int year, int month, int day, double lat, double lon, double timezone)
        {
            double resolution = 900;
            // 15min resolution
            double down_count = -1 * resolution;
            int stunde; int minuten; int sekunden;

            do
            {
                down_count += resolution;
                // SunPosition takes whole hour, minute and second values, so any fraction of a
                // second is dropped here.
                stunde = Convert.ToInt32(Math.Truncate(down_count / 3600.0));
                minuten = Convert.ToInt32(Math.Truncate((down_count % 3600.0) / 60.0));
                sekunden = Convert.ToInt32(Math.Truncate(down_count)) % 60;
            } while (SunPosition(year, month, day, stunde, minuten, sekunden, lat, lon, timezone) > 0.0 && down_count <= 86400);
            
            // Starts one step back because the loop adds a step before its first test.
            double up_count = down_count - resolution;
            do
            {
                up_count += resolution;
                stunde = Convert.ToInt32(Math.Truncate(up_count / 3600.0));
                minuten = Convert.ToInt32(Math.Truncate((up_count % 3600.0) / 60.0));
                sekunden = Convert.ToInt32(Math.Truncate(up_count)) % 60;
                if (SunPosition(year, month, day, stunde, minuten, sekunden, lat, lon, timezone) >= 0.0 && up_count >= down_count)
                {
                    break; // found state change
                }
            } while (up_count <= 86400);
            
            // Any count past the end of the day means no crossing was found, for example polar day
            // or polar night.
            if (down_count > 86400 || up_count > 86400)
            {
                return Double.NaN;
            }

            resolution = up_count - down_count; // get the time difference in seconds 
            // Bisection starts from the midpoint of the bracket. With a 900 s bracket, ten
            // halvings bring the step to 900 / 2^10 ≈ 0.88 s.
            down_count = down_count + (resolution / 2.0); // choose the half between up and down value
            while (resolution > 1) // until time resolution smaller than 1 second
            {
                resolution = resolution / 2;  // divide resolution in halfs
                stunde = Convert.ToInt32(Math.Truncate(down_count / 3600.0));
                minuten = Convert.ToInt32(Math.Truncate((down_count % 3600.0) / 60.0));
                sekunden = Convert.ToInt32(Math.Truncate(down_count)) % 60;
                // While the sun is still above the horizon, the crossing lies earlier, so the
                // estimate moves back.
                if (SunPosition(year, month, day, stunde, minuten, sekunden, lat, lon, timezone) > 0)
                {
                    down_count = down_count - resolution;
                }
                else
                {
                    down_count = down_count + resolution; // add the half resolution to the current time 
                }
            }

            // Seconds since midnight as fractional hours. Example: 23400 s gives 6.5, which is
            // 06:30.
            return (down_count / 3600.0);
        }

        /// <summary>
        /// Calculate sunset
        /// </summary>
        private static double SunSet(int year, int month, int day, double lat, double lon, double timezone)
        {
            double resolution = 900;
            // 15min resolution
            double down_count = 86400 + resolution;
            int stunde; int minuten; int sekunden;
           
            do
            {
                down_count = down_count - resolution;
                stunde = Convert.ToInt32(Math.Truncate(down_count / 3600.0));
                minuten = Convert.ToInt32(Math.Truncate((down_count % 3600.0) / 60.0));
                sekunden = Convert.ToInt32(Math.Truncate(down_count)) % 60;
            } while (SunPosition(year, month, day, stunde, minuten, sekunden, lat, lon, timezone) > 0 && down_count >= 0);
            
            // Starts one step forward because the loop subtracts a step before its first test.
            double up_count = down_count + resolution;
            do
            {
                up_count = up_count - resolution;
                stunde = Convert.ToInt32(Math.Truncate(up_count / 3600.0));
                minuten = Convert.ToInt32(Math.Truncate((up_count % 3600.0) / 60.0));
                sekunden = Convert.ToInt32(Math.Truncate(up_count)) % 60;
                if (SunPosition(year, month, day, stunde, minuten, sekunden, lat, lon, timezone) >= 0 && up_count <= down_count)
                {
                    break;
                }
            }while (up_count >= 0);
            
            // A negative count means the scan ran past the start of the day without a crossing, so
            // NaN is returned.
            if (up_count >= 0 && down_count>= 0)
            {
                resolution = down_count - up_count; // get the time difference in seconds 
                up_count = up_count + (resolution / 2.0); // choose the half between up and down value
                while (resolution > 1) // until time resolution smaller than 1 second
                {
                    resolution = resolution / 2;  // divide resolution in halfs
                    stunde = Convert.ToInt32(Math.Truncate(up_count / 3600.0));
                    minuten = Convert.ToInt32(Math.Truncate((up_count % 3600.0) / 60.0));
                    sekunden = Convert.ToInt32(Math.Truncate(up_count)) % 60;
                    // For sunset the order is mirrored: while the sun is still up, the crossing
                    // lies later, so the estimate moves forward.
                    if (SunPosition(year, month, day, stunde, minuten, sekunden, lat, lon, timezone) > 0)
                    {
                        up_count = up_count + resolution;
                    }
                    else
                    {
                        up_count = up_count - resolution; // subtract the half resolution from the current time 
                    }
                }

                return (up_count / 3600.0);
            }
            return Double.NaN;
        }
        
        #endregion
    }
}
