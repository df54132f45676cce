/*
 * Supplies the selection lists for a lighting-configuration UI, each a set of key/label pairs, and
 * converts raw step counts into time labels. The fixed tables exposed as properties are built on
 * first read and kept in private fields, so every later read of the same instance returns the same
 * list object; the tables returned by methods are built fresh on each call. The hold-time methods
 * read a number from a frequency string, turn each step count into seconds with a formula and
 * format the result as HH:mm:ss. Range helpers pick entries by key, sort them by numeric value or
 * tag them with units, and the conversion helpers move values between plain seconds and mm:ss or
 * mm:ss.fff text. Instance hands out one shared object, but the constructor is public, so the
 * caches belong to whichever instance is used.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;

    using Syrovio.Tuner4TRONIC.Common;
    using System.Text.RegularExpressions;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// This singleton class defines all constant values of the application.
    /// </summary>
    public class ConstantListValues
    {
        /// <summary>
        /// Defines the static instance.
        /// </summary>
        private static ConstantListValues instance;

        /// <summary>
        /// Defines the start fade times.
        /// </summary>
        private List<KeyValuePair<int, string>> tmpStartFadeTimes;

        /// <summary>
        /// Defines the end fade times.
        /// </summary>
        private List<KeyValuePair<int, string>> tmpEndFadeTimes;

        /// <summary>
        /// Defines the holdTime.
        /// </summary>
        private List<KeyValuePair<int, string>> tmpHoldFadeTimes;

        /// <summary>
        /// Defines the switchOnTime.
        /// </summary>
        private List<KeyValuePair<int, string>> tmpSwitchOnFadeTimes;

        /// <summary>
        /// TDCF UI Values.
        /// </summary>
        private List<KeyValuePair<int, string>> tmpTDCFFadeTimeOne;

        /// <summary>
        /// Defines the TDCFFadeTimeOneForDALI.
        /// </summary>
        private List<KeyValuePair<int, string>> tmpTDCFFadeTimeOneForDALIEd2;

        /// <summary>
        /// List of frequencies.
        /// </summary>
        private List<KeyValuePair<int, string>> tmpSourceFrequency;

        /// <summary>list of day wise dates for a year.</summary>
        private List<DateTime> dateListOfYear;

        /// <summary>
        /// Holds the list of decimal values with respective time conversion.
        /// </summary>
        private List<decimal> astro2dimSwitchofffadetimelist = new List<decimal>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConstantListValues"/> class.
        /// </summary>
        public ConstantListValues()
        {
        }

        /// <summary>
        /// Gets Instance.
        /// </summary>
        public static ConstantListValues Instance
        {
            // Creates the shared instance on the first read and returns that same object on every
            // later read, so the lazily filled caches below are shared by everyone who goes
            // through Instance.
            get
            {
                // Only this null test decides whether an instance is created; nothing resets the
                // field once it is set.
                if (instance == null)
                {
                    instance = new ConstantListValues();
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets TDCF FadeTime.
        /// </summary>
        public List<KeyValuePair<int, string>> TDCFFadeTime
        {
            get
            {
                // The list is built only once; the same object is returned afterwards, so an Add
                // or Remove made by a caller stays in place for every later reader of this
                // instance.
                if (this.tmpTDCFFadeTimeOne == null)
                {
                    this.tmpTDCFFadeTimeOne = new List<KeyValuePair<int, string>>();

                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(0, "0"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(1, "0.7"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(2, "1.0"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(3, "1.4"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(4, "2.0"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(5, "2.8"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(6, "4.0"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(7, "5.7"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(8, "8.0"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(9, "11.3"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(10, "16.0"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(11, "22.6"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(12, "32.0"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(13, "45.3"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(14, "64.0"));
                    this.tmpTDCFFadeTimeOne.Add(new KeyValuePair<int, string>(15, "90.5"));
                }

                return this.tmpTDCFFadeTimeOne;
            }
        }

        /// <summary>
        /// Gets TDCFFadeTimeDaliEd2.
        /// </summary>
        public List<KeyValuePair<int, string>> TDCFFadeTimeDaliEd2
        {
            get
            {
                // Built once and then reused like TDCFFadeTime; FadeTimeRangeValues reads this
                // property and fills the cache on its first call.
                if (this.tmpTDCFFadeTimeOneForDALIEd2 == null)
                {
                    this.tmpTDCFFadeTimeOneForDALIEd2 = new List<KeyValuePair<int, string>>();

                    // Holds the same sixteen pairs as TDCFFadeTime plus finer keys 16 to 21, 23,
                    // 24, 26 to 28, 30 and 31 for labels 0.1 to 1.6. The entries are placed in
                    // ascending label order, not key order. Where 0.7, 1.0 and 1.4 fall, keys 1, 2
                    // and 3 carry the label, and keys 22, 25 and 29 are absent, so a lookup by one
                    // of those keys finds nothing.
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(0, "0"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(16, "0.1"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(17, "0.2"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(18, "0.3"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(19, "0.4"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(20, "0.5"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(21, "0.6"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(1, "0.7"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(23, "0.8"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(24, "0.9"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(2, "1.0"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(26, "1.1"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(27, "1.2"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(28, "1.3"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(3, "1.4"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(30, "1.5"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(31, "1.6"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(4, "2.0"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(5, "2.8"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(6, "4.0"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(7, "5.7"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(8, "8.0"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(9, "11.3"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(10, "16.0"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(11, "22.6"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(12, "32.0"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(13, "45.3"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(14, "64.0"));
                    this.tmpTDCFFadeTimeOneForDALIEd2.Add(new KeyValuePair<int, string>(15, "90.5"));
                }

                return this.tmpTDCFFadeTimeOneForDALIEd2;
            }
        }

        /// <summary>
        /// Gets StartFadeTimes.
        /// </summary>
        public List<KeyValuePair<int, string>> StartFadeTimes
        {
            get
            {
                // Cached like the other property tables; EndFadeTimes holds the same pairs in a
                // separate list, so changing one does not change the other.
                if (this.tmpStartFadeTimes == null)
                {
                    this.tmpStartFadeTimes = new List<KeyValuePair<int, string>>();

                    // The key is a count of seconds and the label is its mm:ss text, for example
                    // 120 becomes "02:00" and 480 becomes "08:00".
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(0, "00:00"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(2, "00:02"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(4, "00:04"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(6, "00:06"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(8, "00:08"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(10, "00:10"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(20, "00:20"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(30, "00:30"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(40, "00:40"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(50, "00:50"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(60, "01:00"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(120, "02:00"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(180, "03:00"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(240, "04:00"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(300, "05:00"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(360, "06:00"));
                    this.tmpStartFadeTimes.Add(new KeyValuePair<int, string>(480, "08:00"));
                }

                return this.tmpStartFadeTimes;
            }
        }

        /// <summary>
        /// Gets ListOfHoldTimes.
        /// </summary>
        public List<KeyValuePair<int, string>> HoldTimes
        {
            get
            {
                // Built once on first read and returned as the same object afterwards.
                if (this.tmpHoldFadeTimes == null)
                {
                    this.tmpHoldFadeTimes = new List<KeyValuePair<int, string>>();

                    // Keys are seconds from 0 to 3600 and the labels count whole minutes without
                    // wrapping into hours, so 3600 is shown as "60:00".
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(0, "00:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(15, "00:15"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(30, "00:30"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(45, "00:45"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(60, "01:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(120, "02:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(300, "05:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(600, "10:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(900, "15:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(1200, "20:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(1500, "25:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(1800, "30:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(2100, "35:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(2400, "40:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(2700, "45:00"));
                    this.tmpHoldFadeTimes.Add(new KeyValuePair<int, string>(3600, "60:00"));
                }

                return this.tmpHoldFadeTimes;
            }
        }

        /// <summary> Gets list of fade off times. </summary>
        public List<KeyValuePair<int, string>> EndFadeTimes
        {
            get
            {
                // Same pairs as StartFadeTimes but kept in its own cached list.
                if (this.tmpEndFadeTimes == null)
                {
                    this.tmpEndFadeTimes = new List<KeyValuePair<int, string>>();

                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(0, "00:00"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(2, "00:02"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(4, "00:04"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(6, "00:06"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(8, "00:08"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(10, "00:10"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(20, "00:20"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(30, "00:30"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(40, "00:40"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(50, "00:50"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(60, "01:00"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(120, "02:00"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(180, "03:00"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(240, "04:00"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(300, "05:00"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(360, "06:00"));
                    this.tmpEndFadeTimes.Add(new KeyValuePair<int, string>(480, "08:00"));
                }

                return this.tmpEndFadeTimes;
            }
        }

        /// <summary>
        /// Gets list of switch on times.
        /// </summary>
        public List<KeyValuePair<int, string>> SwitchOnFadeTimes
        {
            get
            {
                // Cached like the other property tables and shared by all readers of this
                // instance.
                if (this.tmpSwitchOnFadeTimes == null)
                {
                    this.tmpSwitchOnFadeTimes = new List<KeyValuePair<int, string>>();

                    // Holds the HoldTimes pairs plus 450 ("07:30") and 750 ("12:30"); the key is
                    // seconds and the label is mm:ss.
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(0, "00:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(15, "00:15"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(30, "00:30"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(45, "00:45"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(60, "01:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(120, "02:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(300, "05:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(450, "07:30"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(600, "10:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(750, "12:30"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(900, "15:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(1200, "20:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(1500, "25:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(1800, "30:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(2100, "35:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(2400, "40:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(2700, "45:00"));
                    this.tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(3600, "60:00"));
                }

                return this.tmpSwitchOnFadeTimes;
            }
        }

        /// <summary>
        /// Gets SourceFrequency.
        /// </summary>
        public List<KeyValuePair<int, string>> SourceFrequency
        {
            get
            {
                // Built once and returned as the same list afterwards.
                if (this.tmpSourceFrequency == null)
                {
                    this.tmpSourceFrequency = new List<KeyValuePair<int, string>>();

                    // The key is the frequency as a number and the label adds "Hz". Such a label
                    // can be passed to the hold-time methods, whose regex keeps only the leading
                    // digits, so "50Hz" is read as 50.
                    this.tmpSourceFrequency.Add(new KeyValuePair<int, string>(50, "50Hz"));
                    this.tmpSourceFrequency.Add(new KeyValuePair<int, string>(60, "60Hz"));
                }

                return this.tmpSourceFrequency;
            }
        }

        /// <summary>
        /// Gets the list of dates for a year.
        /// </summary>
        /// <returns>list of astro scheduler dates.</returns>
        public List<DateTime> GetDateListOfYear(int year)
        {
            // The cache counts as a hit only when it holds dates and its first date falls in the
            // requested year; the caller gets the cached list itself, so changes made to it show
            // up in later hits.
            if (this.dateListOfYear != null && this.dateListOfYear.Count > 0 && this.dateListOfYear[0].Year == year)
            {
                return this.dateListOfYear;
            }

            // On a miss the field is replaced, not cleared, so a list handed out earlier for
            // another year keeps its dates.
            this.dateListOfYear = new List<DateTime>();

            // For a year of 1900 or less the new list stays empty; it is cached, but because the
            // hit test needs Count > 0, each such call builds another empty list.
            if (year > 1900)
            {
                for (int month = 1; month <= 12; month++)
                {
                    // Adds each day of each month in calendar order, so 2024 gives 366 dates and
                    // 2023 gives 365; DateTime.DaysInMonth throws ArgumentOutOfRangeException for
                    // a year above 9999.
                    this.dateListOfYear.AddRange(Enumerable.Range(1, DateTime.DaysInMonth(year, month)).Select(day => new DateTime(year, month, day)).ToList());
                }
            }

            return this.dateListOfYear;
        }

        /// <summary>
        /// Gets the list of days of a month.
        /// </summary>
        /// <returns>list of days.</returns>
        public List<int> GetListOfDay(int year, int month)
        {
            // Only a month below 1 or a year of 1900 or less is caught here; a month above 12
            // passes the test and DateTime.DaysInMonth throws ArgumentOutOfRangeException.
            if (month > 0 && year > 1900)
            {
                // Returns the day numbers 1 to the month's length, so (2024, 2) gives 1 to 29 and
                // (2023, 2) gives 1 to 28.
                return Enumerable.Range(1, DateTime.DaysInMonth(year, month)).Select(day => day).ToList<int>();
            }

            // Callers get null, not an empty list, when the inputs fail the check above.
            return null;
        }

        /// <summary>
        /// Load SoftSwitchOff times values.
        /// </summary>
        /// <returns>SoftSwitchOff times values.</returns>
        public List<KeyValuePair<int, string>> LoadSoftSwitchOffList()
        {
            // Builds a new list on each call; keys 1 to 7 carry the same labels as keys 1 to 7 of
            // TDCFFadeTime, and key 0 is not included.
            return new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(1, "0.7"),
                new KeyValuePair<int, string>(2, "1.0"),
                new KeyValuePair<int, string>(3, "1.4"),
                new KeyValuePair<int, string>(4, "2.0"),
                new KeyValuePair<int, string>(5, "2.8"),
                new KeyValuePair<int, string>(6, "4.0"),
                new KeyValuePair<int, string>(7, "5.7")
            };
        }

        /// <summary>
        /// Load Month List.
        /// </summary>
        /// <returns>List of months.</returns>
        public List<KeyValuePair<int, string>> LoadMonthList()
        {
            // Builds a new list on each call; the keys match DateTime month numbers, so a key can
            // be passed as the month to GetListOfDay. The English names are fixed and do not
            // follow the current culture.
            return new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(1, "January"),
                new KeyValuePair<int, string>(2, "February"),
                new KeyValuePair<int, string>(3, "March"),
                new KeyValuePair<int, string>(4, "April"),
                new KeyValuePair<int, string>(5, "May"),
                new KeyValuePair<int, string>(6, "June"),
                new KeyValuePair<int, string>(7, "July"),
                new KeyValuePair<int, string>(8, "August"),
                new KeyValuePair<int, string>(9, "September"),
                new KeyValuePair<int, string>(10, "October"),
                new KeyValuePair<int, string>(11, "November"),
                new KeyValuePair<int, string>(12, "December")
            };
        }

        /// <summary>
        /// Gets the list of dim range values in astro dim.
        /// </summary>
        /// <returns>The value string.</returns>
        public List<KeyValuePair<int, string>> AstroDimRangeValues()
        {
            // Same pairs as StartFadeTimes, but built new on each call, so a caller may change the
            // result without touching a cached table.
            return new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(0, "00:00"),
                new KeyValuePair<int, string>(2, "00:02"),
                new KeyValuePair<int, string>(4, "00:04"),
                new KeyValuePair<int, string>(6, "00:06"),
                new KeyValuePair<int, string>(8, "00:08"),
                new KeyValuePair<int, string>(10, "00:10"),
                new KeyValuePair<int, string>(20, "00:20"),
                new KeyValuePair<int, string>(30, "00:30"),
                new KeyValuePair<int, string>(40, "00:40"),
                new KeyValuePair<int, string>(50, "00:50"),
                new KeyValuePair<int, string>(60, "01:00"),
                new KeyValuePair<int, string>(120, "02:00"),
                new KeyValuePair<int, string>(180, "03:00"),
                new KeyValuePair<int, string>(240, "04:00"),
                new KeyValuePair<int, string>(300, "05:00"),
                new KeyValuePair<int, string>(360, "06:00"),
                new KeyValuePair<int, string>(480, "08:00")
            };
        }

        /// <summary>
        ///  Astro Dim switch on range value for 2 DIM.
        /// </summary>
        /// <returns>The value string.</returns>
        public List<KeyValuePair<int, string>> AstroDimRangeValuesFor2Dim()
        {
            // Only three choices are offered: 0, 90 and 180 seconds, labelled in mm:ss.
            return new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(0, "00:00"),
                new KeyValuePair<int, string>(90, "01:30"),
                new KeyValuePair<int, string>(180, "03:00")
            };
        }

        /// <summary>
        /// Gets the list of dim range values in astro dim.
        /// </summary>
        /// <returns>The value string.</returns>
        public List<KeyValuePair<decimal, string>> AstroDimSwitchOffRangeValues()
        {
            // Decimal keys. The value 255 is listed first with the label "OFF", ahead of 0, and
            // the remaining pairs match SwitchOnFadeTimes, with seconds as keys and mm:ss as
            // labels.
            return new List<KeyValuePair<decimal, string>>
            {
                new KeyValuePair<decimal, string>(255, "OFF"),
                new KeyValuePair<decimal, string>(0, "00:00"),
                new KeyValuePair<decimal, string>(15, "00:15"),
                new KeyValuePair<decimal, string>(30, "00:30"),
                new KeyValuePair<decimal, string>(45, "00:45"),
                new KeyValuePair<decimal, string>(60, "01:00"),
                new KeyValuePair<decimal, string>(120, "02:00"),
                new KeyValuePair<decimal, string>(300, "05:00"),
                new KeyValuePair<decimal, string>(450, "07:30"),
                new KeyValuePair<decimal, string>(600, "10:00"),
                new KeyValuePair<decimal, string>(750, "12:30"),
                new KeyValuePair<decimal, string>(900, "15:00"),
                new KeyValuePair<decimal, string>(1200, "20:00"),
                new KeyValuePair<decimal, string>(1500, "25:00"),
                new KeyValuePair<decimal, string>(1800, "30:00"),
                new KeyValuePair<decimal, string>(2100, "35:00"),
                new KeyValuePair<decimal, string>(2400, "40:00"),
                new KeyValuePair<decimal, string>(2700, "45:00"),
                new KeyValuePair<decimal, string>(3600, "60:00"),
            };
        }

        /// <summary>
        /// Astro Dim switch off range value for 2 DIM.
        /// </summary>
        /// <param name="min">Min value.</param>
        /// <param name="max">Max value.</param>
        /// <param name="multiplier">multiplier.</param>
        /// <returns>Key Value Pairs.</returns>
        public List<KeyValuePair<decimal, string>> AstroDimSwitchOffRangeValuesFor2Dim(decimal min, decimal max, decimal multiplier)
        {
            // Builds the result from the shared scratch field astro2dimSwitchofffadetimelist,
            // which is filled here and emptied before the method returns.
            List<KeyValuePair<decimal, string>> listofswitchoffvalueslocal = new List<KeyValuePair<decimal, string>>();
            // When min and max differ, every value from min to max in steps of 1 is multiplied by
            // multiplier. If min is greater than max the loop never runs and the result is empty.
            // Example: min 0, max 2, multiplier 15 gives 0, 15 and 30.
            if (min != max)
            {
                for (decimal i = min; i <= max; i++)
                {
                    this.astro2dimSwitchofffadetimelist.Add(i * multiplier);
                }
            }
            else if (min == max)
            {
                // When the bounds are equal, only the single product min × multiplier is added.
                this.astro2dimSwitchofffadetimelist.Add(min * multiplier);
            }

            foreach (var item in this.astro2dimSwitchofffadetimelist)
            {
                // A product of exactly 255 is labelled "OFF" instead of a time; for example step
                // 17 with multiplier 15 gives 255 and shows "OFF", not "04:15".
                if (item == 255)
                {
                    listofswitchoffvalueslocal.Add(new KeyValuePair<decimal, string>(item, "OFF"));
                }
                else
                {
                    // GetTime rounds the product to whole seconds and shows mm:ss with minutes
                    // wrapping each hour, so 30 becomes "00:30" and 3690 becomes "01:30".
                    listofswitchoffvalueslocal.Add(new KeyValuePair<decimal, string>(item, this.GetTime(item.ToString())));
                }
            }

            // Clearing the shared buffer makes the next call start empty; without it, products
            // from earlier calls would show up again in later results.
            this.astro2dimSwitchofffadetimelist.Clear();
            return listofswitchoffvalueslocal;
        }

        /// <summary>
        /// Gets the list of dim range values in astro dim.
        /// </summary>
        /// <returns>The value string.</returns>
        public List<KeyValuePair<decimal, string>> AstroDimSwitchOnRangeValuesFor2DIM()
        {
            // Same as AstroDimSwitchOnRangeValues but without the 450 and 750 entries; a new list
            // is built on each call.
            return new List<KeyValuePair<decimal, string>>
            {
                new KeyValuePair<decimal, string>(0, "00:00"),
                new KeyValuePair<decimal, string>(15, "00:15"),
                new KeyValuePair<decimal, string>(30, "00:30"),
                new KeyValuePair<decimal, string>(45, "00:45"),
                new KeyValuePair<decimal, string>(60, "01:00"),
                new KeyValuePair<decimal, string>(120, "02:00"),
                new KeyValuePair<decimal, string>(300, "05:00"),
                new KeyValuePair<decimal, string>(600, "10:00"),
                new KeyValuePair<decimal, string>(900, "15:00"),
                new KeyValuePair<decimal, string>(1200, "20:00"),
                new KeyValuePair<decimal, string>(1500, "25:00"),
                new KeyValuePair<decimal, string>(1800, "30:00"),
                new KeyValuePair<decimal, string>(2100, "35:00"),
                new KeyValuePair<decimal, string>(2400, "40:00"),
                new KeyValuePair<decimal, string>(2700, "45:00"),
                new KeyValuePair<decimal, string>(3600, "60:00"),
            };
        }

        /// <summary>
        /// Gets the list of dim range values in astro dim.
        /// </summary>
        /// <returns>The value string.</returns>
        public List<KeyValuePair<decimal, string>> AstroDimSwitchOnRangeValues()
        {
            // Decimal-keyed copy of the SwitchOnFadeTimes pairs, built new on each call.
            return new List<KeyValuePair<decimal, string>>
            {
                new KeyValuePair<decimal, string>(0, "00:00"),
                new KeyValuePair<decimal, string>(15, "00:15"),
                new KeyValuePair<decimal, string>(30, "00:30"),
                new KeyValuePair<decimal, string>(45, "00:45"),
                new KeyValuePair<decimal, string>(60, "01:00"),
                new KeyValuePair<decimal, string>(120, "02:00"),
                new KeyValuePair<decimal, string>(300, "05:00"),
                new KeyValuePair<decimal, string>(450, "07:30"),
                new KeyValuePair<decimal, string>(600, "10:00"),
                new KeyValuePair<decimal, string>(750, "12:30"),
                new KeyValuePair<decimal, string>(900, "15:00"),
                new KeyValuePair<decimal, string>(1200, "20:00"),
                new KeyValuePair<decimal, string>(1500, "25:00"),
                new KeyValuePair<decimal, string>(1800, "30:00"),
                new KeyValuePair<decimal, string>(2100, "35:00"),
                new KeyValuePair<decimal, string>(2400, "40:00"),
                new KeyValuePair<decimal, string>(2700, "45:00"),
                new KeyValuePair<decimal, string>(3600, "60:00"),
            };
        }

        /// <summary>
        /// Gets the fade time based on product type.
        /// </summary>
        /// <param name="devicedescriptionFileValue">Is device description key value.</param>
        /// <returns>list of key value pair.</returns>
        public List<KeyValuePair<int, string>> AstroDimFadeTime(List<KeyValuePair<int, string>> devicedescriptionFileValue)
        {
            // Keeps every key from the input and turns its value into mm:ss with GetTime. A null
            // input gives an empty list.
            List<KeyValuePair<int, string>> listofAstroDimFadetimes = new List<KeyValuePair<int, string>>();
            if (devicedescriptionFileValue != null)
            {
                foreach (var key in devicedescriptionFileValue)
                {
                    listofAstroDimFadetimes.Add(new KeyValuePair<int, string>(key.Key, this.GetTime(key.Value)));
                }
            }

            return listofAstroDimFadetimes;
        }

        /// <summary>The extended fade time.</summary>
        /// <param name="minValue">Min Value.</param>
        /// <param name="maxValue">The max value.</param>
        /// <param name="multiplier">The multiplier value.</param>
        /// <returns>Returns extended fade time range Values based on Min,Max, Multiplier and Unites.</returns>
        public List<CustomFadeTime<string, int, string>> ExtendedFadeTime(int minValue, int maxValue, int multiplier)
        {
            // Returns an empty list when minValue is greater than maxValue.
            List<CustomFadeTime<string, int, string>> dimmcirvetimes = new List<CustomFadeTime<string, int, string>>();

            for (int i = minValue; i <= maxValue; i++)
            {
                // Each entry is built from the text of i × multiplier, the step i itself and an
                // empty string; for example min 1, max 3 and multiplier 2 give "2", "4" and "6".
                // The int multiplier is widened to double for GetExtendedFadeTimeValues.
                dimmcirvetimes.Add(new CustomFadeTime<string, int, string>(this.GetExtendedFadeTimeValues(i, multiplier), i, string.Empty));
            }

            return dimmcirvetimes;
        }

        /// <summary>
        /// Convert Fadetime.
        /// </summary>
        /// <param name="minValue">Min Value.</param>
        /// <param name="maxValue">Maximum Value.</param>
        /// <param name="multiplier">Multiplier Value.</param>
        /// <returns>Fade time Value.</returns>
        public List<CustomFadeTime<string, int, string>> ExtendedFadeTimeDisplayValue(int minValue, int maxValue, int multiplier)
        {
            // A fixed entry for "0" with index 0 is put first; if minValue is 0 the loop adds a
            // second entry with index 0.
            List<CustomFadeTime<string, int, string>> dimmcirvetimes = new List<CustomFadeTime<string, int, string>>();
            dimmcirvetimes.Add(new CustomFadeTime<string, int, string>("0", 0, string.Empty));
            for (int i = minValue; i <= maxValue; i++)
            {
                // Same per-step conversion as ExtendedFadeTime: the label is the text of i ×
                // multiplier.
                dimmcirvetimes.Add(new CustomFadeTime<string, int, string>(this.GetExtendedFadeTimeValues(i, multiplier), i, string.Empty));
            }

            return dimmcirvetimes;
        }

        /// <summary>Gets the hold time values.</summary>
        /// <param name="frequency">ACSourceFrequency for Max Dim.</param>
        /// <returns>ListOfTDHoldTimes Max Dim.</returns>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1407:ArithmeticExpressionsMustDeclarePrecedence", Justification = "Reviewed. This calculation is implemented from Phase 1 and tested. Hence not modifying.")]
        public List<KeyValuePair<int, string>> TDHoldTimeValues(string frequency)
        {
            // A null or empty frequency gives an empty list.
            List<KeyValuePair<int, string>> listofholdtimesvalues = new List<KeyValuePair<int, string>>();

            if (!string.IsNullOrEmpty(frequency))
            {
                string time;

                // The pattern can match an empty string, so it always matches at the start of the
                // text: "50Hz" gives "50" and "59.94" gives "59.94". Text that starts with a
                // non-digit yields "" and double.Parse then throws FormatException.
                double frequencyVal = double.Parse(Regex.Match(frequency, @"[0-9]*\.*[0-9]*").Value);

                // A frequency of zero gives an empty list, so the division below never divides by
                // zero.
                if (frequencyVal != 0)
                {
                    // Covers every step from 0 to 255, giving 256 entries.
                    for (int i = 0; i <= 255; i++)
                    {
                        if (i == 255)
                        {
                            // Step 255 is labelled "oo" instead of a computed time.
                            listofholdtimesvalues.Add(new KeyValuePair<int, string>(i, "oo"));
                        }
                        else
                        {
                            // Seconds = (i × 256 + 255) / frequency, rounded to two decimals and
                            // shown as HH:mm:ss, so the fraction is dropped. At 50 Hz, step 0
                            // gives 5.1 s ("00:00:05"), step 1 gives 10.22 s ("00:00:10") and step
                            // 254 gives 1305.58 s ("00:21:45"). At 60 Hz, step 254 gives
                            // "00:18:07".
                            time = new DateTime((TimeSpan.FromSeconds(Math.Round((double)((i * 256) + 255) / frequencyVal, 2))).Ticks).ToString("HH:mm:ss");
                            listofholdtimesvalues.Add(new KeyValuePair<int, string>(i, time));
                        }
                    }
                }
            }

            return listofholdtimesvalues;
        }

        /// <summary>Gets the hold time values for a range.</summary>
        /// <param name="frequency">ACSourceFrequency for Max Dim.</param>
        /// <param name="min">Start Value.</param>
        /// <param name="max">End Value.</param>
        /// <returns>ListOfTDHoldTimes Max Dim.</returns>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1407:ArithmeticExpressionsMustDeclarePrecedence", Justification = "Reviewed. This calculation is implemented from Phase 1 and tested. Hence not modifying.")]
        public List<KeyValuePair<int, string>> TDHoldTimeValues(string frequency, int min, int max)
        {
            // Same as the one-argument TDHoldTimeValues, but only for steps min to max; an empty
            // or zero frequency, or min greater than max, gives an empty list.
            List<KeyValuePair<int, string>> listofholdtimesvalues = new List<KeyValuePair<int, string>>();

            if (!string.IsNullOrEmpty(frequency))
            {
                string time;

                // Reads the leading number from the frequency text as above; a text that does not
                // start with a digit throws FormatException.
                double frequencyVal = double.Parse(Regex.Match(frequency, @"[0-9]*\.*[0-9]*").Value);

                if (frequencyVal != 0)
                {
                    for (int i = min; i <= max; i++)
                    {
                        // "oo" appears only if 255 lies inside the requested range; steps above
                        // 255 are passed through the formula.
                        if (i == 255)
                        {
                            listofholdtimesvalues.Add(new KeyValuePair<int, string>(i, "oo"));
                        }
                        else
                        {
                            // Same formula and format as the full-range version. A negative step
                            // gives negative seconds, and the DateTime constructor then throws
                            // ArgumentOutOfRangeException.
                            time = new DateTime(
                                  (TimeSpan.FromSeconds(Math.Round((double)((i * 256) + 255) / frequencyVal, 2))).Ticks)
                                .ToString("HH:mm:ss");

                            listofholdtimesvalues.Add(new KeyValuePair<int, string>(i, time));
                        }
                    }
                }
            }

            return listofholdtimesvalues;
        }

        /// <summary>Gets the hold time values for a range.</summary>
        /// <param name="frequency">ACSourceFrequency for Max Dim.</param>
        /// <param name="min">Start Value.</param>
        /// <param name="max">End Value.</param>
        /// <returns>ListOfTDHoldTimes Max Dim.</returns>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1407:ArithmeticExpressionsMustDeclarePrecedence", Justification = "Reviewed. This calculation is implemented from Phase 1 and tested. Hence not modifying.")]
        public List<KeyValuePair<int, string>> CFHoldTimeValueTwo(string frequency, int min, int max)
        {
            // Empty or null frequency text, or a frequency of zero, gives an empty list.
            List<KeyValuePair<int, string>> listofholdtimesvalues = new List<KeyValuePair<int, string>>();

            if (!string.IsNullOrEmpty(frequency))
            {
                string time;

                // Frequency text is read the same way as in TDHoldTimeValues.
                double frequencyVal = double.Parse(Regex.Match(frequency, @"[0-9]*\.*[0-9]*").Value);

                if (frequencyVal != 0)
                {
                    // There is no "oo" case here; every step from min to max, including 255, goes
                    // through the formula.
                    for (int i = min; i <= max; i++)
                    {
                        // Seconds = (i × 256 + 255) × 5.889 / frequency, rounded to whole seconds
                        // with Math.Round's default ties-to-even. At 50 Hz, step 0 gives 30.03 s
                        // ("00:00:30"), step 1 gives 60.19 s ("00:01:00") and step 254 gives
                        // 7688.56 s, which rounds to 7689 ("02:08:09").
                        time = new DateTime(
                              (TimeSpan.FromSeconds(Math.Round((double)((i * 256) + 255) * 5.889 / frequencyVal))).Ticks)
                            .ToString("HH:mm:ss");

                        listofholdtimesvalues.Add(new KeyValuePair<int, string>(i, time));
                    }
                }
            }

            return listofholdtimesvalues;
        }

        /// <summary>Gets the hold time values for a range.</summary>
        /// <param name="frequency">ACSourceFrequency for Max Dim.</param>
        /// <param name="min">min value
        /// </param>
        /// <param name="max">max value.</param>
        /// <returns>ListOfTDHoldTimes Max Dim.</returns>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1407:ArithmeticExpressionsMustDeclarePrecedence", Justification = "Reviewed. This calculation is implemented from Phase 1 and tested. Hence not modifying.")]
        public List<KeyValuePair<int, string>> CFHoldTimeValueTwoDaliEd2(string frequency, int min, int max)
        {
            // Returns an empty list for empty frequency text or a zero frequency, like the methods
            // above.
            List<KeyValuePair<int, string>> listofholdtimesvalues = new List<KeyValuePair<int, string>>();

            if (!string.IsNullOrEmpty(frequency))
            {
                string time;

                // The leading number is taken from the frequency text with the same regex; text
                // that does not start with a digit throws FormatException.
                double frequencyVal = double.Parse(Regex.Match(frequency, @"[0-9]*\.*[0-9]*").Value);
                TimeSpan timeInSeconds;

                if (frequencyVal != 0)
                {
                    for (int i = min; i <= max; i++)
                    {
                        // Step 0 has its own constant; 23.556 / 50 = 0.47 and 23.556 / 60 = 0.39,
                        // and both round to 0, so at those frequencies step 0 shows "00:00:00".
                        if (i == 0)
                        {
                            timeInSeconds = TimeSpan.FromSeconds(Math.Round(23.556 / frequencyVal));
                            time = new DateTime(timeInSeconds.Ticks).ToString("HH:mm:ss");
                            listofholdtimesvalues.Add(new KeyValuePair<int, string>(i, time));
                        }
                        else
                        {
                            // For steps of 1 or more, i × 256 − 1 equals (i − 1) × 256 + 255, so
                            // step i here gives the same time as step i − 1 in CFHoldTimeValueTwo;
                            // at 50 Hz, step 1 gives 30.03 s, shown as "00:00:30".
                            time = new DateTime(
                              (TimeSpan.FromSeconds(Math.Round((double)((i * 256) - 1) * 5.889 / frequencyVal))).Ticks)
                            .ToString("HH:mm:ss");

                            listofholdtimesvalues.Add(new KeyValuePair<int, string>(i, time));
                        }
                    }
                }
            }

            return listofholdtimesvalues;
        }

        /// <summary>Gets the hold time values for a range.</summary>
        /// <param name="frequency">ACSourceFrequency for Max Dim.</param>
        /// <param name="min">min value
        /// </param>
        /// <param name="max">max value.</param>
        /// <returns>ListOfTDHoldTimes Max Dim.</returns>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1407:ArithmeticExpressionsMustDeclarePrecedence", Justification = "Reviewed. This calculation is implemented from Phase 1 and tested. Hence not modifying.")]
        public List<KeyValuePair<int, string>> CFHoldTimeFourAndSix(string frequency, int min, int max)
        {
            // Same frequency handling as the other hold-time methods: empty text or a zero
            // frequency gives an empty list.
            List<KeyValuePair<int, string>> listofholdtimesvalues = new List<KeyValuePair<int, string>>();

            if (!string.IsNullOrEmpty(frequency))
            {
                string time;

                double frequencyVal = double.Parse(Regex.Match(frequency, @"[0-9]*\.*[0-9]*").Value);
                if (frequencyVal != 0)
                {
                    for (int i = min; i <= max; i++)
                    {
                        if (i == 0)
                        {
                            // Step 0 is labelled "OFF" instead of a time.
                            listofholdtimesvalues.Add(new KeyValuePair<int, string>(i, "OFF"));
                        }
                        else if (i == 255)
                        {
                            // Step 255 is labelled "oo", as in TDHoldTimeValues.
                            listofholdtimesvalues.Add(new KeyValuePair<int, string>(i, "oo"));
                        }
                        else
                        {
                            // Uses (i − 1) × 256 + 255 without rounding; the HH:mm:ss format drops
                            // the fraction, so the display is truncated. At 50 Hz, step 1 gives
                            // 30.03 s ("00:00:30") and step 2 gives 60.19 s ("00:01:00").
                            time = new DateTime(
                               (TimeSpan.FromSeconds((((i - 1) * 256) + 255) * 5.889 / frequencyVal)).Ticks)
                               .ToString("HH:mm:ss");

                            listofholdtimesvalues.Add(new KeyValuePair<int, string>(i, time));
                        }
                    }
                }
            }

            return listofholdtimesvalues;
        }

        /// <summary> The fade time UI display values.</summary>
        /// <param name="listoffadetimevalues">List of Custom fade time values.</param>
        /// <returns>Returns fade time UI display values.</returns>
        public List<CustomFadeTime<string, int, string>> FadeTimeUIDisplayValue(List<CustomFadeTime<string, int, string>> listoffadetimevalues)
        {
            // Builds new objects, so the input list and its items are left unchanged; a null input
            // list makes the foreach throw NullReferenceException.
            List<CustomFadeTime<string, int, string>> listordered = new List<CustomFadeTime<string, int, string>>();
            foreach (var item in listoffadetimevalues)
            {
                CustomFadeTime<string, int, string> tempCustomFadeTime = new CustomFadeTime<string, int, string>();
                tempCustomFadeTime.Index = item.Index;
                tempCustomFadeTime.Unit = item.Unit;
                // Value is read as seconds and shown as mm:ss.fff, so "11.3" becomes "00:11.300";
                // entries marked "ms" are converted the same way, so "0.25" becomes "00:00.250".
                tempCustomFadeTime.Value = this.ConvertSecondsToDisplayToFormat(item.Value);
                listordered.Add(tempCustomFadeTime);
            }

            return listordered;
        }

        /// <summary>Converts fade up times to display format.</summary>
        /// <param name="fadeuptime"> 00:00 +1 step (plot 2 showing range of fade time).
        /// </param>
        /// <returns>ListOfFadeUpTimeDisplayValues.</returns>
        public List<KeyValuePair<int, string>> TDCFFadeUpTimeDisplayValue(List<KeyValuePair<int, string>> fadeuptime)
        {
            // Keeps each key and order and turns each value from seconds into mm:ss.fff; "90.5"
            // becomes "01:30.500". A null input throws NullReferenceException from the foreach.
            List<KeyValuePair<int, string>> listordered = new List<KeyValuePair<int, string>>();
            foreach (var item in fadeuptime)
            {
                KeyValuePair<int, string> tempKeyValuePair = new KeyValuePair<int, string>(item.Key, this.ConvertSecondsToDisplayToFormat(item.Value));
                listordered.Add(tempKeyValuePair);
            }

            return listordered;
        }

        /// <summary>
        /// Load DS fast fade times.
        /// </summary>
        /// <returns>DS fast fade time list.</returns>
        public List<KeyValuePair<int, string>> DSFastFadeTime()
        {
            // Keys run 0 to 27. Keys 1 to 3 read "0.25", "0.50" and "0.75"; from key 4 on, the
            // text after "0." is 25 times the key, so key 4 is "0.100" and key 27 is "0.675".
            // FillcustomFadeTimeRangeValues tags these entries "ms".
            return new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(0, "0"),
                new KeyValuePair<int, string>(1, "0.25"),
                new KeyValuePair<int, string>(2, "0.50"),
                new KeyValuePair<int, string>(3, "0.75"),
                new KeyValuePair<int, string>(4, "0.100"),
                new KeyValuePair<int, string>(5, "0.125"),
                new KeyValuePair<int, string>(6, "0.150"),
                new KeyValuePair<int, string>(7, "0.175"),
                new KeyValuePair<int, string>(8, "0.200"),
                new KeyValuePair<int, string>(9, "0.225"),
                new KeyValuePair<int, string>(10, "0.250"),
                new KeyValuePair<int, string>(11, "0.275"),
                new KeyValuePair<int, string>(12, "0.300"),
                new KeyValuePair<int, string>(13, "0.325"),
                new KeyValuePair<int, string>(14, "0.350"),
                new KeyValuePair<int, string>(15, "0.375"),
                new KeyValuePair<int, string>(16, "0.400"),
                new KeyValuePair<int, string>(17, "0.425"),
                new KeyValuePair<int, string>(18, "0.450"),
                new KeyValuePair<int, string>(19, "0.475"),
                new KeyValuePair<int, string>(20, "0.500"),
                new KeyValuePair<int, string>(21, "0.525"),
                new KeyValuePair<int, string>(22, "0.550"),
                new KeyValuePair<int, string>(23, "0.575"),
                new KeyValuePair<int, string>(24, "0.600"),
                new KeyValuePair<int, string>(25, "0.625"),
                new KeyValuePair<int, string>(26, "0.650"),
                new KeyValuePair<int, string>(27, "0.675")
            };
        }

        /// <summary>
        /// Load Fade Up Times.
        /// </summary>
        /// <returns>List of fade up times.</returns>
        public List<KeyValuePair<int, string>> DSFadeTime()
        {
            // Same pairs as TDCFFadeTime, but built new on each call.
            return new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(0, "0"),
                new KeyValuePair<int, string>(1, "0.7"),
                new KeyValuePair<int, string>(2, "1.0"),
                new KeyValuePair<int, string>(3, "1.4"),
                new KeyValuePair<int, string>(4, "2.0"),
                new KeyValuePair<int, string>(5, "2.8"),
                new KeyValuePair<int, string>(6, "4.0"),
                new KeyValuePair<int, string>(7, "5.7"),
                new KeyValuePair<int, string>(8, "8.0"),
                new KeyValuePair<int, string>(9, "11.3"),
                new KeyValuePair<int, string>(10, "16.0"),
                new KeyValuePair<int, string>(11, "22.6"),
                new KeyValuePair<int, string>(12, "32.0"),
                new KeyValuePair<int, string>(13, "45.3"),
                new KeyValuePair<int, string>(14, "64.0"),
                new KeyValuePair<int, string>(15, "90.5")
            };
        }

        /// <summary>
        /// Load DS fade rate.
        /// </summary>
        /// <returns>Fade rate list.</returns>
        public List<KeyValuePair<int, string>> DSFadeRate()
        {
            // Keys are listed from 15 down to 1 while the labels rise from "2.8" to "358"; there
            // is no key 0. Lookups should go by key, not by position.
            return new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(15, "2.8"),
                new KeyValuePair<int, string>(14, "4.0"),
                new KeyValuePair<int, string>(13, "5.6"),
                new KeyValuePair<int, string>(12, "7.9"),
                new KeyValuePair<int, string>(11, "11.2"),
                new KeyValuePair<int, string>(10, "15.8"),
                new KeyValuePair<int, string>(9, "22.4"),
                new KeyValuePair<int, string>(8, "31.6"),
                new KeyValuePair<int, string>(7, "44.7"),
                new KeyValuePair<int, string>(6, "63.3"),
                new KeyValuePair<int, string>(5, "89.4"),
                new KeyValuePair<int, string>(4, "127"),
                new KeyValuePair<int, string>(3, "179"),
                new KeyValuePair<int, string>(2, "253"),
                new KeyValuePair<int, string>(1, "358")
            };
        }

        /// <summary> The fill Custom Fade Time range values.</summary>
        /// <param name="index">Index of fade time.</param>
        /// <returns> List of Custom Fade Time Values.</returns>
        public List<CustomFadeTime<string, int, string>> FillcustomFadeTimeRangeValues(int index)
        {
            // The result always starts with a "0" entry with index 0 and unit "s", whatever index
            // is.
            List<CustomFadeTime<string, int, string>> customfadetime = new List<CustomFadeTime<string, int, string>>();

            customfadetime.Add(new CustomFadeTime<string, int, string>("0", 0, "s"));
            // An index of -1 skips the fast entries, so only the "0" entry and the DSFadeTime
            // entries are returned.
            if (index != -1)
            {
                // Keeps the fast entries whose key is at least index, in list order. Index 0 keeps
                // key 0 as well, so index 0 then appears twice, once as "s" and once as "ms". An
                // index above 27 keeps none.
                var res = (from x in this.DSFastFadeTime()
                           where x.Key >= index
                           select x).ToList();
                if (res.Count > 0)
                {
                    foreach (var item in res)
                    {
                        customfadetime.Add(new CustomFadeTime<string, int, string>(item.Value, item.Key, "ms"));
                    }
                }
            }

            // Adds DSFadeTime keys 1 to 15 with unit "s", skipping key 0, which the first entry
            // already covers. Keys 1 to 15 can therefore appear twice, once as "ms" and once as
            // "s". Example: index 25 gives 1 + 3 + 15 = 19 entries.
            foreach (var item in this.DSFadeTime())
            {
                if (item.Key > 0)
                {
                    customfadetime.Add(new CustomFadeTime<string, int, string>(item.Value, item.Key, "s"));
                }
            }

            return customfadetime;
        }

        /// <summary> Gets the fade time range Values.</summary>
        /// <param name="min">The minimum value.</param>
        /// <param name="max">The Maximum value.</param>
        /// <returns>List of Key Value Pair.</returns>
        public List<KeyValuePair<int, string>> FadeTimeRangeValues(int min, int max)
        {
            // Walks every key from min to max and looks each one up in TDCFFadeTimeDaliEd2; keys
            // that are missing, such as 22, 25, 29, any key above 31 or a negative key, are
            // skipped.
            List<KeyValuePair<int, string>> listoffadetimevalues = new List<KeyValuePair<int, string>>();
            List<KeyValuePair<int, string>> listoffadetimevaluesordered = new List<KeyValuePair<int, string>>();

            for (int i = min; i <= max; i++)
            {
                var temp = this.TDCFFadeTimeDaliEd2.Where(x => x.Key == i).ToList();
                if (temp.Count != 0)
                {
                    listoffadetimevaluesordered.Add(temp[0]);
                    // The list is sorted by numeric label after each add, so the result is in
                    // value order, not key order. Example: min 0, max 17 gives 0, 0.1 (16), 0.2
                    // (17), 0.7 (1), 1.0 (2) and so on up to 90.5 (15).
                    listoffadetimevaluesordered.Sort((x, y) => Convert.ToDouble(x.Value).CompareTo(Convert.ToDouble(y.Value)));
                }
            }

            // Copies the sorted entries into the list that is returned.
            foreach (KeyValuePair<int, string> item in listoffadetimevaluesordered)
            {
                listoffadetimevalues.Add(item);
            }

            return listoffadetimevalues;
        }

        /// <summary> Gets the Range Values.</summary>
        /// <param name="min">The minimum value.</param>
        /// <param name="max">The Maximum value.</param>
        /// <param name="listofValues">List of key values.</param>
        /// <returns>List of Key Value Pair.</returns>
        public List<KeyValuePair<int, string>> RangeValues(int min, int max, List<KeyValuePair<int, string>> listofValues)
        {
            // Same selection as FadeTimeRangeValues, but against the list the caller passes in; a
            // null list throws ArgumentNullException from Where.
            List<KeyValuePair<int, string>> listoffadetimevalues = new List<KeyValuePair<int, string>>();
            List<KeyValuePair<int, string>> listoffadetimevaluesordered = new List<KeyValuePair<int, string>>();

            for (int i = min; i <= max; i++)
            {
                var temp = listofValues.Where(x => x.Key == i).ToList();
                if (temp.Count != 0)
                {
                    listoffadetimevaluesordered.Add(temp[0]);
                    listoffadetimevaluesordered.Sort((x, y) => Convert.ToDouble(x.Value).CompareTo(Convert.ToDouble(y.Value)));
                }
            }

            foreach (KeyValuePair<int, string> item in listoffadetimevaluesordered)
            {
                listoffadetimevalues.Add(item);
            }

            return listoffadetimevalues;
        }

        /// <summary> Convert seconds to display format.
        /// </summary>
        /// <param name="seconds">Seconds.</param>
        /// <returns>Seconds to display format.</returns>
        public string ConvertSecondsToDisplayToFormat(string seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(Convert.ToDouble(seconds));
            return string.Format("{0:D2}:{1:D2}.{2:D3}", time.Minutes, time.Seconds, time.Milliseconds);
        }

        /// <summary> Convert seconds to display format.
        /// </summary>
        /// <param name="seconds">Seconds.</param>
        /// <returns>Seconds to display format.</returns>
        public string ConvertStringTominutesandsecFormat(string seconds)
        {
            // Like ConvertSecondsToDisplayToFormat but without milliseconds, which are dropped
            // rather than rounded: "90.5" becomes "01:30", and hours are lost in the same way.
            TimeSpan time = TimeSpan.FromSeconds(Convert.ToDouble(seconds));
            return string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        }

        /// <summary> Convert display format to seconds.
        /// </summary>
        /// <param name="displayValue">Display value.</param>
        /// <returns>Seconds of the display value.</returns>
        public string GetSecondsFromDisplayValue(string displayValue)
        {
            // A null display value gives an empty string instead of a number.
            if (displayValue != null)
            {
                // Adding "00:" in front makes "mm:ss.fff" read as hours:minutes:seconds, so
                // "01:30.500" becomes 90.5 s and is returned as "90.5" in the current culture's
                // number format. This reverses ConvertSecondsToDisplayToFormat for times under an
                // hour; unreadable text makes TimeSpan.Parse throw FormatException.
                return (TimeSpan.Parse("00:" + displayValue).TotalMilliseconds / 1000).ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary> Convert value to time format mm:ss.
        /// </summary>
        /// <param name="value">value to be converted.</param>
        /// <returns>retuns the time value.</returns>
        private string GetTime(string value)
        {
            // Convert.ToInt32 rounds the parsed value to the nearest whole second, with ties to
            // even, so "5.7" gives 6 ("00:06"). The mm:ss format of the DateTime wraps minutes
            // each hour, so 3600 gives "00:00". A negative value makes the DateTime constructor
            // throw.
            return new DateTime(TimeSpan.FromSeconds(Convert.ToInt32(Convert.ToDouble(value))).Ticks).ToString("mm:ss");
        }

        /// <summary>Gets the time value.</summary>
        /// <param name="value">The value.</param>
        /// <param name="multiplier">The multiplier value.</param>
        /// <returns>The value string.</returns>
        private string GetExtendedFadeTimeValues(int value, double multiplier)
        {
            // Returns the product as text in the current culture. The callers in this class pass
            // whole-number multipliers, so the results are whole numbers; for example 4 × 25 gives
            // "100".
            return Convert.ToString(value * multiplier);
        }
    }
}
