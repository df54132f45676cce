using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Holds the NTC sensor types the thermal protection feature offers, read once from
    /// Sensor.xml beside the executable.
    /// </summary>
    public class SensorDataBL
    {
        private static SensorDataBL instance;

        public static SensorDataBL Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SensorDataBL();
                }

                return instance;
            }
        }

        /// <summary>
        /// The sensor types; an empty list when the file is missing or cannot be read.
        /// </summary>
        public Sensor SensorData { get; private set; }

        private SensorDataBL()
        {
            string sensorXmlPath = Path.Combine(ApplicationConstants.ApplicationExecutablePath, "Sensor.xml");
            try
            {
                if (File.Exists(sensorXmlPath))
                {
                    using (StreamReader reader = new StreamReader(sensorXmlPath))
                    {
                        SensorData = new XmlSerializer(typeof(Sensor)).Deserialize(reader) as Sensor;
                    }
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }

            if (SensorData == null)
            {
                SensorData = new Sensor { SensorList = new List<SensorParameters>() };
            }
        }
    }
}
