/*
 * Serializable holder for one chart point: a timestamp in Value, an output level, an operating
 * time, a scaled time position, an error id and a flag marking today's value. It has no logic and
 * no checks, and every property reads and writes its own backing field.
 */
using Syrovio.Tools.Logging;
using System;

/// <summary>
/// Represents the axis value,error and output level for a time.
/// </summary>
/// 
namespace Syrovio.Tuner4TRONIC.Common
{
    [Serializable]
    public class ChartAxisValue
    {
        private int errorId;

        public int ErrorId
        {
            get { return errorId; }
            set { errorId = value; }
        }
        private bool isTodaysValue;

        public bool IsTodaysValue
        {
            get { return isTodaysValue; }
            set { isTodaysValue = value; }
        }
        /// <summary>
        /// Backing field for the Value property, which is declared last in the class.
        /// </summary>
        private DateTime lclValue;
        private double outputLevel;

        public double OutputLevel
        {
            get { return outputLevel; }
            set { outputLevel = value; }
        }
        private double scaleValueOfTime;

        public double ScaleValueOfTime
        {
            get { return scaleValueOfTime; }
            set { scaleValueOfTime = value; }
        }
        private double operatingTime;

        public double OperatingTime
        {
            get { return operatingTime; }
            set { operatingTime = value; }
        }
        public DateTime Value
        {
            get { return lclValue; }
            set { lclValue = value; }
        }
    }
}
