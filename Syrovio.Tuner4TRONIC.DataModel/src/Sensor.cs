using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class Sensor
    {
        #region public properties
        /// <summary>
        /// To Get the List of Available Sensors
        /// </summary>
        public List<SensorParameters> SensorList { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// To Get the current Sensor based on Sensor Type Name
        /// </summary>
        /// <param name="sensorTypeName">sensorTypeName</param>
        /// <returns>SensorParameters</returns>
        public SensorParameters GetSensor(string sensorTypeName)
        {
            // A list that was never assigned is treated like an empty one, so callers get null
            // instead of an exception.
            if (SensorList == null)
            {
                return null;
            }
            // Names are compared with string.Equals, so the match is case-sensitive and ordinal; a
            // null or unmatched name yields null, and with duplicate names the first entry in list
            // order wins.
            return SensorList.Where(x => x.SensorName.Equals(sensorTypeName))
                    .Select(x => x)
                    .FirstOrDefault();
        }

        /// <summary>
        /// To Get the current Sensor based on Index
        /// </summary>
        /// <param name="sensorTypeIndex">sensorTypeIndex</param>
        /// <returns>SensorParameters</returns>
        public SensorParameters GetSensor(int sensorTypeIndex)
        {
            if (SensorList == null)
            {
                return null;
            }
            // Indexes are compared by value, not by list position; an unmatched index yields null,
            // and with duplicates the first entry wins.
            return SensorList.Where(x => x.SensorIndex.Equals(sensorTypeIndex))
                    .Select(x => x)
                    .FirstOrDefault();
        }
        #endregion
    }
}
