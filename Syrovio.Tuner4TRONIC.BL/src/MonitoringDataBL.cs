/*
 * Keeps one shared, lazily created instance that collects monitoring data read from XML files into
 * a list, appending one entry per successful load and logging an error whenever reading throws.
 */
using Syrovio.Tools.Logging;
using System;
using System.IO;
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    public class MonitoringDataBL
    {
        #region Variables        
        //Monitoring variables        
        private static MonitoringDataBL instance;
        public static MonitoringDataBL Instance
        {
            get
            {
                // The instance is built on first access and reused by every later caller.
                if (instance == null)
                {
                    instance = new MonitoringDataBL();
                }
                return instance;
            }
        }

        public List<ValuableData> MonitoringDataXML { get; set; }
        #endregion
        public bool LoadMonitoringDataXMLBasedOnTheVersion(string monitoringDataXMLPath)
        {
            try
            {
                // A missing file is not treated as a failure: nothing is added and the method
                // still returns true.
                if (File.Exists(monitoringDataXMLPath))
                {
                    DAL.XMLDataAccess.MonitoringDataAccess MonitoringDataXMLAccess = new DAL.XMLDataAccess.MonitoringDataAccess();
                    string[] versions = null;
                    // The list is created only once, so repeated loads append to it rather than
                    // replace it.
                    if (MonitoringDataXML == null)
                    {
                        MonitoringDataXML = new List<ValuableData>();
                    }
                    MonitoringDataXML.Add(MonitoringDataXMLAccess.Open(monitoringDataXMLPath, ref versions));
                }
                return true;
            }
            catch (Exception)
            {
                // If Open throws, the Add never runs, so the list keeps its earlier entries and
                // the caller gets false.
                LogBook.Add(LogCategory.BusinessLogic, LogType.Error, "Invalid MonitoringData.xml");
            }
            return false;
        }
    }
}
