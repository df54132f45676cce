using System;
using System.Windows;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// The astro dim schedule of one day: the switch times from sunset to sunrise and the day's
    /// position on the year chart.
    /// </summary>
    public class AstroSchedules
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AstroSchedules"/> class.
        /// </summary>
        /// <param name="astroDate">the day</param>
        /// <param name="astroTime">position of the day on the year chart</param>
        /// <param name="averageTime">mean of the two sun times, where the day's label is drawn</param>
        /// <param name="scheduleSunSet">first time of the schedule, at sunset</param>
        /// <param name="scheduleSunRise">last time of the schedule, at sunrise</param>
        /// <param name="scheduleTimeSR2">second time</param>
        /// <param name="scheduleTimeSR3">third time</param>
        /// <param name="scheduleTimeSR4">fourth time</param>
        /// <param name="scheduleTimeSR5">fifth time</param>
        /// <param name="isSelected">whether the day is the selected one</param>
        /// <param name="visibility">visibility of the day's marker</param>
        public AstroSchedules(DateTime astroDate, double astroTime, double averageTime, DateTime scheduleSunSet, DateTime scheduleSunRise, DateTime scheduleTimeSR2, DateTime scheduleTimeSR3, DateTime scheduleTimeSR4, DateTime scheduleTimeSR5, bool isSelected, Visibility visibility)
        {
            this.AstroDate = astroDate;
            this.AstroTime = astroTime;
            this.AverageTime = averageTime;
            this.DTScheduleSunRise = scheduleSunRise;
            this.DTScheduleSunSet = scheduleSunSet;
            this.DTScheduleTimeSR2 = scheduleTimeSR2;
            this.DTScheduleTimeSR3 = scheduleTimeSR3;
            this.DTScheduleTimeSR4 = scheduleTimeSR4;
            this.DTScheduleTimeSR5 = scheduleTimeSR5;
            this.IsSelected = isSelected;
            this.MarkerVisibility = visibility;
        }

        /// <summary>Gets the day.</summary>
        public DateTime AstroDate { get; private set; }

        /// <summary>Gets the position of the day on the year chart.</summary>
        public double AstroTime { get; private set; }

        /// <summary>Gets the mean of the two sun times.</summary>
        public double AverageTime { get; private set; }

        /// <summary>Gets the last time of the schedule, at sunrise.</summary>
        public DateTime DTScheduleSunRise { get; private set; }

        /// <summary>Gets the first time of the schedule, at sunset.</summary>
        public DateTime DTScheduleSunSet { get; private set; }

        /// <summary>Gets the second time.</summary>
        public DateTime DTScheduleTimeSR2 { get; private set; }

        /// <summary>Gets the third time.</summary>
        public DateTime DTScheduleTimeSR3 { get; private set; }

        /// <summary>Gets the fourth time.</summary>
        public DateTime DTScheduleTimeSR4 { get; private set; }

        /// <summary>Gets the fifth time.</summary>
        public DateTime DTScheduleTimeSR5 { get; private set; }

        /// <summary>Gets a value indicating whether the day is the selected one.</summary>
        public bool IsSelected { get; private set; }

        /// <summary>Gets the visibility of the day's marker.</summary>
        public Visibility MarkerVisibility { get; private set; }
    }
}
