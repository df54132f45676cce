/*
 * Serializable point for an editable chart, holding an output level, an operating time, a flag
 * saying whether the point can be edited, and the WPF Visibility of its vertex. The main
 * constructor sets all four and makes the vertex visible unless told otherwise.
 */
using System;
using System.Windows;

namespace Syrovio.Tuner4TRONIC.Common
{
    [Serializable]
    public class T4TChartData
    {
        private double outputLevel;

        public double OutputLevel
        {
            get { return outputLevel; }
            set { outputLevel = value; }
        }
        private double operatingTime;

        public double OperatingTime
        {
            get { return operatingTime; }
            set { operatingTime = value; }
        }
        private bool isEditable;

        public bool IsEditable
        {
            get { return isEditable; }
            set { isEditable = value; }
        }
        private Visibility isVertexVisible;

        public Visibility IsVertexVisible
        {
            get { return isVertexVisible; }
            set { isVertexVisible = value; }
        }

        public T4TChartData(double outputLevel, double operatingTime, bool isEditable, Visibility isVertexVisible = Visibility.Visible)
        {
            this.OutputLevel = outputLevel;
            this.OperatingTime = operatingTime;
            this.IsEditable = isEditable;
            this.IsVertexVisible = isVertexVisible;
        }

        /// <summary>
        /// Leaves every field at its default, which makes IsVertexVisible Visibility.Visible, the
        /// enum's zero value, and IsEditable false.
        /// </summary>
        public T4TChartData() { }
    }
}
