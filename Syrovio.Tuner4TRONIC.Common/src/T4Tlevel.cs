/*
 * Serializable record pairing an integer Dali level with a numeric index value and a linear and a
 * logarithmic output held as strings. It stores them as given, with no parsing or checks.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Common
{
    [Serializable]
    public class T4Tlevel
    {
        private int dali;

        public int Dali
        {
            get { return dali; }
            set { dali = value; }
        }
        private double indexValue;

        public double IndexValue
        {
            get { return indexValue; }
            set { indexValue = value; }
        }
        private string linearOutput;

        public string LinearOutput
        {
            get { return linearOutput; }
            set { linearOutput = value; }
        }
        private string logOutput;

        public string LogOutput
        {
            get { return logOutput; }
            set { logOutput = value; }
        }
    }
}
