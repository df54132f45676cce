/*
 * Resets the Astro dim chart times to their defaults and builds the day chart's X-axis labels for
 * the selected sub mode. Both reset methods start from today's midnight and chain the dim
 * durations, so each time point is the previous point plus the next duration. They write the
 * backing fields directly and then raise change notifications so that bound views refresh.
 * SetXAxisValue clears DayChartXAxislabels and refills it. For the time-based and SD-triggered
 * modes it also sets the axis range.
 */
#region
using System;
using Syrovio.Tuner4TRONIC.DataModel;
#endregion

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Feature Astro dim - ViewModel
    /// </summary>
    public sealed partial class AstroDimVM : BaseFeatureVM
    {
        /// <summary>
        /// Set RS time based time to default
        /// </summary>
        /// <param name="objfeatureAstroDim4Dim">data model for featureAstroDim4Dim</param>
        private void SetTimeBasedRSTimeToDefault(FeatureAstroDim4Dim objfeatureAstroDim4Dim)
        {
            DateTime todayMidnight = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0, 0);

            // DefaultValue is passed as the minutes argument of TimeSpan, so a default of 120
            // gives 02:00. A missing DimStartTime gives midnight itself.
            TimeSpan dimStartTime = (objfeatureAstroDim4Dim.DimStartTime != null) ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimStartTime.DefaultValue, 0, 0) : new TimeSpan(0, 0, 0, 0, 0);

            // A missing duration falls back to MinimumDiffrencesInTime rather than to zero, unlike
            // the start time.
            TimeSpan dimDuration1 = (objfeatureAstroDim4Dim.DimDuration1 != null) ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimDuration1.DefaultValue, 0, 0) : this.MinimumDiffrencesInTime;

            TimeSpan dimDuration2 = (objfeatureAstroDim4Dim.DimDuration2 != null) ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimDuration2.DefaultValue, 0, 0) : this.MinimumDiffrencesInTime;

            TimeSpan dimDuration3 = (objfeatureAstroDim4Dim.DimDuration3 != null) ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimDuration3.DefaultValue, 0, 0) : this.MinimumDiffrencesInTime;

            // Each point adds one duration to the previous point. For example, start 120 with
            // durations 60, 90 and 30 gives 02:00, 03:00, 04:30 and 05:00. Totals past 1440
            // minutes roll into the next calendar day.
            rstimeBasedTime2 = todayMidnight.Add(dimStartTime);
            rstimeBasedTime3 = rstimeBasedTime2.Add(dimDuration1);
            rstimeBasedTime4 = rstimeBasedTime3.Add(dimDuration2);
            rstimeBasedTime5 = rstimeBasedTime4.Add(dimDuration3);

            // The fields were assigned without going through the property setters, so these
            // notifications are the only signal the view gets of the new values.
            this.RaisePropertyChanged(() => RSTimeBasedTime2);
            this.RaisePropertyChanged(() => RSTimeBasedTime3);
            this.RaisePropertyChanged(() => RSTimeBasedTime4);
            this.RaisePropertyChanged(() => RSTimeBasedTime5);
        }

        /// <summary>
        /// Set RS-SD Triggered Time to default
        /// </summary>
        /// <param name="objfeatureAstroDim4Dim">data model for featureAstroDim4Dim</param>
        private void SetSDTriggeredBasedRSTimeToDefault(FeatureAstroDim4Dim objfeatureAstroDim4Dim)
        {
            DateTime todayMidnight = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0, 0);

            TimeSpan dimDuration1 = (objfeatureAstroDim4Dim.DimDuration1 != null) ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimDuration1.DefaultValue, 0, 0) : this.MinimumDiffrencesInTime;

            TimeSpan dimDuration2 = (objfeatureAstroDim4Dim.DimDuration2 != null) ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimDuration2.DefaultValue, 0, 0) : this.MinimumDiffrencesInTime;

            TimeSpan dimDuration3 = (objfeatureAstroDim4Dim.DimDuration3 != null) ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimDuration3.DefaultValue, 0, 0) : this.MinimumDiffrencesInTime;

            // This mode has no start time, so the chain begins at midnight plus DimDuration1.
            // Durations 60, 90 and 30 give 01:00, 02:30 and 03:00.
            rssdTriggeredTime3 = todayMidnight.Add(dimDuration1);
            rssdTriggeredTime4 = rssdTriggeredTime3.Add(dimDuration2);
            rssdTriggeredTime5 = rssdTriggeredTime4.Add(dimDuration3);

            this.RaisePropertyChanged(() => RSSDTriggeredTime3);
            this.RaisePropertyChanged(() => RSSDTriggeredTime4);
            this.RaisePropertyChanged(() => RSSDTriggeredTime5);
        }

        /// <summary>
        /// Set XAxis Value
        /// </summary>
        /// <param name="startPosition">start Position</param>
        /// <param name="astrodimsubmodevalue">astrodimsubmodevalue</param>
        private void SetXAxisValue(double startPosition, int astrodimsubmodevalue)
        {
            // Clearing first keeps repeated calls from appending a second set of labels.
            DayChartXAxislabels.Clear();

            // Any sub mode value other than 1 or 2, including 0 or negatives, falls through to the
            // fixed log curve labels.
            if (astrodimsubmodevalue == 1)
            {
                /* RS-Time Based */
                int count = 0;
                DayChartXAxisMinValue = startPosition;
                DayChartXAxisMaxValue = startPosition + 24;

                // The loop starts at 0 rather than at startPosition, and each label's name equals
                // its key. With startPosition 12 the max is 36, so keys 0 through 36 are added.
                // With a fractional max such as 36.5, the last key is 36.
                for (int index = 0; index <= DayChartXAxisMaxValue; index++)
                {
                    DayChartXAxislabels.Add(new { Key = index, name = count.ToString() });
                    count = count + 1;
                }
            }
            else if (astrodimsubmodevalue == 2)
            {
                /* RS-SD Triggered */
                int count = 0;

                DayChartXAxisMinValue = 0;
                // The minimum is fixed at 0. The range is two units wider than in mode 1, which
                // leaves room for the two blank slots before the SD label.
                DayChartXAxisMaxValue = startPosition + 26;

                for (int index = 0; index <= DayChartXAxisMaxValue; index++)
                {
                    // Because count always equals index, key 3 is named "1" and key 4 is named
                    // "2". With startPosition 0 the max is 26, and the last label reads "24".
                    if (index < 2)
                    {
                        DayChartXAxislabels.Add(new { Key = index, name = string.Empty });
                    }
                    else if (index == 2)
                    {
                        DayChartXAxislabels.Add(new { Key = index, name = "SD" });
                    }
                    else
                    {
                        DayChartXAxislabels.Add(new { Key = index, name = (count - 2).ToString() });
                    }

                    count = count + 1;
                }
            }
            else
            {
                /* Log Curve */
                DayChartXAxislabels.Add(new { Key = 0, name = "12" });
                // Together with the Key 0 entry, this branch adds 25 fixed labels from "12"
                // through "23", then "00", then "1" through "12". It does not set
                // DayChartXAxisMinValue or DayChartXAxisMaxValue, so they keep whatever values an
                // earlier call left.
                DayChartXAxislabels.Add(new { Key = 1, name = "13" });
                DayChartXAxislabels.Add(new { Key = 2, name = "14" });
                DayChartXAxislabels.Add(new { Key = 3, name = "15" });
                DayChartXAxislabels.Add(new { Key = 4, name = "16" });
                DayChartXAxislabels.Add(new { Key = 5, name = "17" });
                DayChartXAxislabels.Add(new { Key = 6, name = "18" });
                DayChartXAxislabels.Add(new { Key = 7, name = "19" });
                DayChartXAxislabels.Add(new { Key = 8, name = "20" });
                DayChartXAxislabels.Add(new { Key = 9, name = "21" });
                DayChartXAxislabels.Add(new { Key = 10, name = "22" });
                DayChartXAxislabels.Add(new { Key = 11, name = "23" });
                DayChartXAxislabels.Add(new { Key = 12, name = "00" });
                DayChartXAxislabels.Add(new { Key = 13, name = "1" });
                DayChartXAxislabels.Add(new { Key = 14, name = "2" });
                DayChartXAxislabels.Add(new { Key = 15, name = "3" });
                DayChartXAxislabels.Add(new { Key = 16, name = "4" });
                DayChartXAxislabels.Add(new { Key = 17, name = "5" });
                DayChartXAxislabels.Add(new { Key = 18, name = "6" });
                DayChartXAxislabels.Add(new { Key = 19, name = "7" });
                DayChartXAxislabels.Add(new { Key = 20, name = "8" });
                DayChartXAxislabels.Add(new { Key = 21, name = "9" });
                DayChartXAxislabels.Add(new { Key = 22, name = "10" });
                DayChartXAxislabels.Add(new { Key = 23, name = "11" });
                DayChartXAxislabels.Add(new { Key = 24, name = "12" });
            }
        }
    }
}
