namespace Syrovio.Tuner4TRONIC.BL
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// All astro dim related calculations are done in this class
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "These calculation of implemented and tested in phase 1. Hence not changing the code to avoid any other impact")]
    public class CalcSolarAltitude
    {
        /// <summary>
        /// Calculate sun rise and down
        /// </summary>
        /// <param name="today">Date time per system</param>
        /// <param name="timeOffset">Latitude offset date time</param>
        /// <param name="position">Geographical position like latitude and longitde</param>
        /// <returns>Sun Rise and down value object</returns>
        public static SunDawn CalcSunrise(DateTime today, double timeOffset, GeographicalPosition position)
        {
            // Rise and Set are worked out independently, in hours after local midnight. Either one
            // may be NaN, so callers must check each.
            return new SunDawn
            {
                Rise = SunRise(today.Year, today.Month, today.Day, position.Latitude, position.Longitude, timeOffset),
                Set = SunSet(today.Year, today.Month, today.Day, position.Latitude, position.Longitude, timeOffset)
            };
        }

        /// <summary>
        /// Day of the year
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="month">Month</param>
        /// <param name="day">Day</param>
        /// <returns>Day of the year</returns>
        private static int DayOfYear(int year, int month, int day)
        {
            return new DateTime(year, month, day).DayOfYear;
        }

        /// <summary>
        /// Conversion to degrees
        /// </summary>
        /// <param name="rad">rad value </param>
        /// <returns>Conversion to degrees</returns>
        private static double Grad(double rad)
        {
            return (rad * 180) / 3.1415926536;
        }

        /// <summary>
        /// Conversion to radians
        /// </summary>
        /// <param name="grad">Grad value</param>
        /// <returns>Conversion to radians</returns>
        private static double Rad(double grad)
        {
            return (grad * 3.1415926536) / 180;
        }

        /// <summary>
        /// Calculate sun position
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="month">Month</param>
        /// <param name="day">Day</param>
        /// <param name="hour">Hours</param>
        /// <param name="min">Minutes</param>
        /// <param name="sec">Second</param>
        /// <param name="lat">Latitude</param>
        /// <param name="lon">Longitude</param>
        /// <param name="timezone">Timezone</param>
        /// <returns>Sun position</returns>
        private static double SunPosition(int year, int month, int day, int hour, int min, int sec, double lat, double lon, double timezone)
        {
            // Day number of 31 December, which is 365, or 366 in a leap year.
            double days_year = new DateTime(year, 12, 31).DayOfYear; // 365 o 366
            double days = DayOfYear(year, month, day);
            // Clock time in decimal hours, shifted by the time zone and by one hour. Example:
            // 13:30:00 with timezone 1 gives 13.5 - 1 + 1 = 13.5.
            double time = hour + ((1.0 / 60.0) * min) + ((1.0 / 3600.0) * sec) - timezone + 1;
            // Four minutes per degree away from the 15° meridian. Example: lon 10 gives (15 - 10)
            // * 4 / 60 = 0.333 h subtracted.
            time = time - (((15 - lon) * 4) / 60);
            // The day becomes an angle in degrees over the year, truncated to an integer. Example:
            // day 172 of 365 at time 12 gives 169.64 + 0.5 = 170.14, so 170.
            days = (int)((days * 360 / days_year) + (time / 24));
            // Declination in degrees. The cosine terms take degrees through Rad.
            double declinacion = 0.3948 - (23.2559 * Math.Cos(Rad(days + 9.1))) - (0.3915 * Math.Cos(Rad((2 * days) + 5.4))) - (0.1764 * Math.Cos(Rad((3 * days) + 26)));
            double EoT = 0.0066 + (7.3525 * Math.Cos(Rad(days + 85.9))) + (9.9359 * Math.Cos(Rad((2 * days) + 108.9))) + (0.3387 * Math.Cos(Rad((3 * days) + 105.2)));
            // EoT is in minutes, hence the division by 60 before adding it to hours.
            double TST = time + (EoT / 60);
            // The hour angle is 15° per hour from solar noon. The result is the sine of the sun's
            // altitude.
            double cosenol = Math.Cos(Rad((12 - TST) * 15)) * Math.Cos(Rad(lat)) * Math.Cos(Rad(declinacion)) + (Math.Sin(Rad(lat)) * Math.Sin(Rad(declinacion)));
            // Clamped to [-1, 1] so rounding cannot push Math.Asin out of range and give NaN.
            cosenol = cosenol > 1 ? 1 : cosenol < -1 ? -1 : cosenol;
            double alturaSol = Grad(Math.Asin(cosenol));
            double CW = ((Math.Sin(Rad(alturaSol)) * Math.Sin(Rad(lat))) - Math.Sin(Rad(declinacion))) / (Math.Cos(Rad(alturaSol)) * Math.Cos(Rad(lat)));
            CW = CW > 1 ? 1 : CW < -1 ? -1 : CW;
            double azimuth = Grad(Math.Acos(CW));

            if (TST > 12 || TST < 0)
            {
                azimuth = 180 + azimuth;
            }
            else
            {
                azimuth = 180 - azimuth;
            }

            // Altitude in degrees, rounded to three decimals: 12.34567 becomes 12.346. A value
            // above zero means the sun is above the horizon.
            return Math.Round(alturaSol * 1000) / 1000;
        }

        /// <summary>
        /// Sun rise will be calcuated based on its position
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="month">Month</param>
        /// <param name="day">Day</param>
        /// <param name="lat">Latitude</param>
        /// <param name="lon">Longitude</param>
        /// <param name="timezone">Timezone</param>
        /// <returns>Sun rise</returns>
        private static double SunRise(int year, int month, int day, double lat, double lon, double timezone)
        {
            // Coarse search step, in seconds.
            double InitialTime = 900; // 15 minutes
            double T;
            // Starts one step below zero so the first pass lands on 0 s.
            double amanecer = 0 - InitialTime;
            double finDia = 24 * 3600.0;
            int hor, min, sec; // time
            // Steps forward from midnight while the sun is above the horizon. If it never goes
            // down, amanecer ends past finDia and NaN is returned.
            do
            {
                amanecer = amanecer + InitialTime;

                // h, m, s calculation
                hor = Convert.ToInt32(Math.Truncate(amanecer / 3600));
                // Example: 23456 s gives 6 h, 30 min and 56 s.
                min = Convert.ToInt32(Math.Truncate((amanecer % 3600) / 60));
                sec = Convert.ToInt32(Math.Truncate(amanecer)) % 60;
            }
            while (SunPosition(year, month, day, hor, min, sec, lat, lon, timezone) > 0 && amanecer <= finDia);
            T = amanecer - InitialTime;
            // Steps forward 15 minutes at a time until the altitude first reaches zero or above.
            // This gives a bracket amanecer..T around the sunrise.
            do
            {
                T = T + InitialTime;

                // h, m, s calculation
                hor = Convert.ToInt32(Math.Truncate(T / 3600));
                min = Convert.ToInt32(Math.Truncate((T % 3600) / 60));
                sec = Convert.ToInt32(Math.Truncate(T)) % 60;
                if (SunPosition(year, month, day, hor, min, sec, lat, lon, timezone) >= 0 && T >= amanecer)
                {
                    break;
                }
            }
            while (T < finDia);
            if (amanecer <= finDia && T <= finDia && SunPosition(year, month, day, hor, min, sec, lat, lon, timezone) >= 0)
            {
                // Bisection starts at the middle of the bracket and halves the step until it is at
                // most one second. Example: a 21600 s bracket needs 15 halvings (21600 / 2^15 ≈
                // 0.66).
                InitialTime = T - amanecer;
                amanecer = amanecer + (InitialTime / 2);
                while (InitialTime > 1)
                {
                    InitialTime = InitialTime / 2;

                    // h, m, s calculation
                    hor = Convert.ToInt32(Math.Truncate(amanecer / 3600));
                    min = Convert.ToInt32(Math.Truncate((amanecer % 3600) / 60));
                    sec = Convert.ToInt32(Math.Truncate(amanecer)) % 60;
                    // Sun above the horizon means the rise is earlier, so move back.
                    if (SunPosition(year, month, day, hor, min, sec, lat, lon, timezone) > 0)
                    {
                        amanecer = amanecer - InitialTime;
                    }
                    else
                    {
                        amanecer = amanecer + InitialTime;
                    }
                }

                // Seconds to decimal hours: 23400 s gives 6.5, which is 06:30.
                return amanecer / 3600;
            }

            // Not calculated
            return double.NaN;
        }

        /// <summary>
        /// Sent down
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="month">Month</param>
        /// <param name="day">Day</param>
        /// <param name="lat">Latitude</param>
        /// <param name="lon">Longitude</param>
        /// <param name="timezone">Timezone</param>
        /// <returns>Sun down</returns>
        private static double SunSet(int year, int month, int day, double lat, double lon, double timezone)
        {
            double InitialTime = 900; // 15 minutes
            double T;
            double amanecer = 0;
            // Starts one step above 24 h so the first pass lands on 86400 s. horas is then 24,
            // which SunPosition only uses in arithmetic.
            double anochecer = 24 * 3600.0 + InitialTime;
            int horas, minutos, segundos; // time
            // Steps back from midnight while the sun is above the horizon. If it never goes down,
            // anochecer ends below 0 s and NaN is returned.
            do
            {
                anochecer = anochecer - InitialTime;

                // h, m, s calculation
                horas = Convert.ToInt32(Math.Truncate(anochecer / 3600));
                minutos = Convert.ToInt32(Math.Truncate((anochecer % 3600) / 60));
                segundos = Convert.ToInt32(Math.Truncate(anochecer)) % 60;
            }
            while (SunPosition(year, month, day, horas, minutos, segundos, lat, lon, timezone) > 0 && anochecer >= amanecer);
            T = anochecer + InitialTime;
            // Steps back from anochecer to the first time at or above the horizon, so T..anochecer
            // brackets the sunset.
            do
            {
                T = T - InitialTime;

                // h, m, s calculation
                horas = Convert.ToInt32(Math.Truncate(T / 3600));
                minutos = Convert.ToInt32(Math.Truncate((T % 3600) / 60));
                segundos = Convert.ToInt32(Math.Truncate(T)) % 60;
                if (SunPosition(year, month, day, horas, minutos, segundos, lat, lon, timezone) >= 0 && T <= anochecer)
                {
                    break;
                }
            }
            while (T > amanecer);
            if (T >= amanecer && anochecer >= amanecer && SunPosition(year, month, day, horas, minutos, segundos, lat, lon, timezone) >= 0)
            {
                // Bisection over that bracket, down to a step of at most one second.
                InitialTime = anochecer - T;
                T = T + (InitialTime / 2);
                while (InitialTime > 1)
                {
                    InitialTime = InitialTime / 2;

                    // h, m, s calculation
                    horas = Convert.ToInt32(Math.Truncate(T / 3600));
                    minutos = Convert.ToInt32(Math.Truncate((T % 3600) / 60));
                    segundos = Convert.ToInt32(Math.Truncate(T)) % 60;
                    // Sun above the horizon means the set is later, so move forward.
                    if (SunPosition(year, month, day, horas, minutos, segundos, lat, lon, timezone) > 0)
                    {
                        T = T + InitialTime;
                    }
                    else
                    {
                        T = T - InitialTime;
                    }
                }

                return T / 3600;
            }

            // Not calculated
            return double.NaN;
        }
    }
}
