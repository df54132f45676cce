using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Communication.Interfaces;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// OT device manager class also called as device factory
    /// </summary>
    public class OTDevicesManager : IPITypeIdentity
    {
        #region Private variabled
        /// <summary>
        /// Cached programmers keyed by port name. The list stays null until a port first answers a
        /// ping, so ScanOTDevices can return null.
        /// </summary>
        private static IList<IProgrammer> scannedOTProgrammers;
        private static int currentProgress = 0;
        #endregion

        #region Events
        /// <summary>
        /// Event used to communicate the progress at the time of scanning devices
        /// </summary>
        public static event EventHandler<DeviceScanProgressEventArgs> DeviceScanProgressEvent;
        #endregion

        #region Methods
        /// <summary>
        /// Scan list of available devices and returns OT programmer list.
        /// </summary>
        /// <param name="activeProgrammer">currently connected device if no device is connected null would be passed</param>
        /// <param name="refreshAll">Refreshes and connect to all devices irrespective if scanned once, if false uses cached list</param>
        /// <returns>List of available devices</returns>
        public static IList<IProgrammer> ScanOTDevices(IProgrammer activeProgrammer, bool refreshAll)
        {
            try
            {
                currentProgress = 0;

                if (scannedOTProgrammers != null)
                {
                    // Clears the found flag on every cached programmer before the ports are
                    // walked.
                    foreach (var v in scannedOTProgrammers)
                        v.DeviceFound = false;
                }

                RaisePIScanningProgress(10);

                int comProgressLimit = 90;
                int progressRatio = 0;
                if (SerialPort.GetPortNames().Count() > 0)
                {
                    // Integer division. With 4 ports each port reports 90 / 4 = 22, so the scan
                    // ends at 98 instead of 100.
                    progressRatio = comProgressLimit / SerialPort.GetPortNames().Count();

                    foreach (string comPort in SerialPort.GetPortNames())
                    {
                        OTProgrammer deviceInstance = null;

                        bool forceRefresh = false;
                        if (scannedOTProgrammers != null)
                        {
                            // A programmer's DeviceID is its port name, so the port name is the
                            // cache lookup key.
                            deviceInstance = scannedOTProgrammers.Where(x => x.DeviceID == comPort).FirstOrDefault() as OTProgrammer;
                        }
                        if (deviceInstance == null)
                        {
                            //Device is not scanned yet
                            forceRefresh = true;

                            deviceInstance = CreateSerialPortOTSettings(comPort);
                        }

                        // Cached programmers are pinged again only when refreshAll is set. New
                        // ports are always pinged.
                        if (refreshAll | forceRefresh)
                        {
                            if (deviceInstance.PingCombox(isActiveDevice: false))
                            {
                                //Update firmware version
                                deviceInstance.GetVersion();

                                // The active programmer's port, matched by Name, is left open. All
                                // other ports are closed after their version is read.
                                if (activeProgrammer != null && activeProgrammer.Name == deviceInstance.Name)
                                {
                                    //Already this port is used; update active programmer with latest reference
                                    activeProgrammer = deviceInstance;
                                }
                                else
                                {
                                    deviceInstance.Close();
                                }

                                //Add to cache list
                                if (scannedOTProgrammers == null)
                                {
                                    scannedOTProgrammers = new List<IProgrammer>();
                                }

                                // Only new instances are added. A refreshed cached instance is
                                // already in the list.
                                if (forceRefresh)
                                {
                                    scannedOTProgrammers.Add(deviceInstance);
                                }
                            }
                            else
                            {
                                // A port that does not answer is disposed, and if it was new it is
                                // not cached.
                                deviceInstance.Dispose();
                                if (!forceRefresh)
                                {
                                    scannedOTProgrammers.Remove(deviceInstance);
                                }
                            }
                        }

                        // Every port that exists is marked found, whether or not it answered.
                        deviceInstance.DeviceFound = true;
                        RaisePIScanningProgress(progressRatio);
                    }
                }
                else
                {
                    RaisePIScanningProgress(comProgressLimit);
                }
                // Cleanup removes programmers by port presence, not by DeviceFound.
                CleanUpOTProgrammer();
            }
            catch
            {
                throw;
            }

            return scannedOTProgrammers;
        }


        /// <summary>
        /// Removes devices which are not available from cache.
        /// </summary>
        private static void CleanUpOTProgrammer()
        {
            // Disposes and drops cached programmers whose port name is no longer reported by the
            // system.
            if (scannedOTProgrammers == null)
            { return; }

            List<IProgrammer> removeList = new List<IProgrammer>();

            foreach (IProgrammer progInst in scannedOTProgrammers)
            {
                if (SerialPort.GetPortNames().Contains(progInst.DeviceID) == false)
                {
                    removeList.Add(progInst);
                }
            }

            foreach (IProgrammer progInst in removeList)
            {
                progInst.Dispose();
                scannedOTProgrammers.Remove(progInst);
            }
        }

        /// <summary>
        /// Create serial port device instance
        /// </summary>
        /// <param name="portName">serial port com port name</param>
        /// <returns>serial port device instance</returns>
        private static OTProgrammer CreateSerialPortOTSettings(string portName)
        {
            // Serial settings for every programmer: 9600 baud, 100 ms read and write timeouts and
            // CRLF line endings.
            return new OTProgrammer(portName)
            {
                BaudRate = 9600,
                ReadTimeout = 100,
                WriteTimeout = 100,
                NewLine = "\r\n"
            };
        }

        /// <summary>
        /// Event generated when there is a progress on device scanning
        /// </summary>
        /// <param name="progressPercentage">% of progress to be updated on the event</param>
        /// <remarks>
        /// The progress reports are normalized to 100, so that multiple combination of 
        /// interfaces gets converted to 100.
        /// </remarks>
        private static void RaisePIScanningProgress(int progressPercentage)
        {
            currentProgress += progressPercentage;
            if (DeviceScanProgressEvent != null)
            {
                DeviceScanProgressEvent(null, new DeviceScanProgressEventArgs(currentProgress));
            }
        }
        #endregion
    }
}
