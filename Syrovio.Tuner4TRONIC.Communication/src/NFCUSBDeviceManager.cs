/*
 * Keeps a shared cache of NFC reader units and refreshes it on each scan. ScanUSBDevices marks
 * every cached unit as not found and lets DetectFEIGUSBDevices list and connect the readers on
 * USB. It then merges those detections into the cache, and CleanupNFCUnits closes and drops every
 * unit that was not seen again. Progress goes out as a running total that RaisePIScanningProgress
 * adds to and publishes.
 */
using Syrovio.Tools.Logging;
using LORNEBEX;
using Syrovio.Tuner4TRONIC.Communication.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Threading;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// All members are static, so every caller shares one cache, one FeUsb helper and one progress
    /// counter.
    /// </summary>
    public class NFCUSBDeviceManager : IPITypeIdentity
    {
        #region Private variables
        /// <summary>
        /// A unit enters this list on first detection and leaves it when CleanupNFCUnits finds its
        /// DeviceFound flag false after a scan.
        /// </summary>
        private static IList<INFCUnit> scannedNFCUnits = new List<INFCUnit>();
        /// <summary>
        /// One FeUsb instance is reused, so ScanListSize and GetScanListPara reflect its most
        /// recent Scan call.
        /// </summary>
        private static FeUsb usbHelper = new FeUsb();
        /// <summary>
        /// Running total that is reset at the start of each ScanUSBDevices; a scan adds 10, then up
        /// to 80, then 10.
        /// </summary>
        private static int currentProgress = 0;
        #endregion

        #region Properties
        /// <summary>
        /// Returns the field itself, so callers see the live cache as it changes.
        /// </summary>
        public static IList<INFCUnit> ScannedNFCUnits { get { return scannedNFCUnits; } }
        #endregion

        #region Events
        /// <summary>
        /// Raised with a null sender and the cumulative percentage, not the increment.
        /// </summary>
        public static event EventHandler<DeviceScanProgressEventArgs> DeviceScanProgressEvent;

       
        /// <summary>
        /// Event indicating communication class if feig udpates are detected
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", 
            Justification = "Reviewed and discussed with SYROVIO")]
        public static event Action UpdatesFound;
        #endregion

        #region Methods
        /// <summary>
        /// Scan list of available devices and returns FEIG, USB device list.
        /// </summary>
        /// <param name="activeProgrammer">this parameter is not used but to match function prototype with the communications device factory</param>
        /// <returns>List of available devices</returns>
        public static IList<INFCUnit> ScanUSBDevices(IProgrammer activeProgrammer)
        {
            // Exceptions from the steps below are logged rather than thrown, and the cache is
            // still returned.
            try
            {
                currentProgress = 0;

                List<FEIGUnit> detectedFEIGUnitsList = new List<FEIGUnit>();

                if (scannedNFCUnits == null)
                {
                    scannedNFCUnits = new List<INFCUnit>();
                }
                else
                {
                    // Clearing the flag first means any cached unit not matched again in this scan
                    // is removed by CleanupNFCUnits at the end.
                    foreach (var v in scannedNFCUnits)
                        v.DeviceFound = false;
                }

                // Scan HID Port device
                RaisePIScanningProgress(10);
                // USB detection gets 80 points, so with the 10 before and the 10 after, a full
                // scan reaches 100.
                DetectFEIGUSBDevices(detectedFEIGUnitsList, 80);

                foreach (FEIGUnit nfcUnitdetected in detectedFEIGUnitsList)
                {
                    // Failures are swallowed per device so one reader cannot stop the loop; a
                    // cached unit that throws before being marked found is removed by the cleanup.
                    try
                    {
                        // Matching is by DeviceID; for an already cached unit the fresh duplicate
                        // is closed, and the cached instance keeps the connection.
                        INFCUnit nfcUnit = scannedNFCUnits.Where(x => x.DeviceID == nfcUnitdetected.DeviceID).FirstOrDefault();

                        if (nfcUnit != null)
                        {
                            nfcUnitdetected.Close();
                        }

                        // The 2000 ms pause follows each configuration call, so each new or
                        // reconnected reader adds two seconds to the scan.
                        if (nfcUnit == null)
                        {
                            nfcUnitdetected.DeviceFound = true;
                            nfcUnitdetected.Accessible = true;

                            //Set the default reader configuration to commulication vessel
                            nfcUnitdetected.SetFEIGReaderConfiguration();
                            Thread.Sleep(2000);
                            scannedNFCUnits.Add(nfcUnitdetected);
                        }
                        else if (nfcUnit.IsConnected)
                        {
                            nfcUnit.DeviceFound = true;
                        }
                        else if (nfcUnit.Connect())
                        {
                            // A cached unit that was disconnected is reconnected and reconfigured;
                            // if Connect returns false, DeviceFound stays false and the cleanup
                            // removes it.
                            nfcUnit.DeviceFound = true;

                            //Set the default reader configuration to commulication vessel
                            ((FEIGUnit)nfcUnit).SetFEIGReaderConfiguration();
                            Thread.Sleep(2000);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

                CleanupNFCUnits();

                // Fires whenever the cache holds at least one unit after cleanup, whether or not
                // anything changed.
                if (scannedNFCUnits.Count() > 0 &&  UpdatesFound != null)
                {
                    UpdatesFound();
                }

                RaisePIScanningProgress(10);
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
            return scannedNFCUnits;
        }

        /// <summary>
        /// Adds to the list only readers that connect first as a generic unit and then again as
        /// their type-specific unit.
        /// </summary>
        private static void DetectFEIGUSBDevices(List<FEIGUnit> detectedFEIGUnitsList, int progressPercentageLimit)
        {
            try
            {
                #region Scan USB device
                
                long deviceID;

                LORNEBEX.FeUsbScanSearch searchCriteria = new LORNEBEX.FeUsbScanSearch();
                // If Scan returns non-zero, this phase adds no progress, so the scan total stops
                // at 20.
                if (usbHelper.Scan(15, searchCriteria) == 0)
                {
                    if (usbHelper.ScanListSize > 0)
                    {
                        // Integer division: with 3 readers each adds 80/3 = 26, so this phase
                        // gives 78 and the scan ends at 98; above 80 readers the step is 0.
                        int progressRatio = progressPercentageLimit / usbHelper.ScanListSize;
                        for (int reader = 0; reader < usbHelper.ScanListSize; reader++)
                        {
                            string hexDeviceID = usbHelper.GetScanListPara(reader, "Device-ID");

                            // Pads odd-length hex strings with a leading zero so the digits pair
                            // up, e.g. "ABC" becomes "0ABC" before conversion.
                            if (hexDeviceID.Length % 2 != 0)
                            {
                                hexDeviceID = "0" + hexDeviceID;

                            }

                            deviceID = FeHexConvert.HexStringToLong(hexDeviceID);


                            #region Create USB device
                            FEIGUnit fU = new FEIGUnit((uint)deviceID);

                            // The generic unit connects only to read NFCReaderType; it is closed
                            // before the type-specific unit from the factory opens the same
                            // device.
                            if (fU.Connect(dispose: false))
                            {
                                FEIGUnit fUSpec = FEIGUnitFactory.GetSpecificFEIGUnit(fU.NFCReaderType, (uint)deviceID);
                                fU.Close();

                                fUSpec.SaveReaderComPortDeviceID = (uint)deviceID;

                                // Units added here stay connected, and ScanUSBDevices closes any
                                // that duplicate a cached unit.
                                if (fUSpec.Connect(dispose: false))
                                {
                                    detectedFEIGUnitsList.Add(fUSpec);
                                }
                            }
                            else
                            {
                                // A generic unit that fails to connect is only flagged and is not
                                // added to the list.
                                fU.DeviceFound = false;
                                fU.Accessible = false;
                            }
                            #endregion

                            //Raise event for every device scan
                            RaisePIScanningProgress(progressRatio);
                        }
                    }
                    else
                    {
                        // With no readers the whole 80 points are added at once, so the scan still
                        // reaches 100.
                        RaisePIScanningProgress(progressPercentageLimit);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }

        /// <summary>
        /// Queries WMI Win32_SerialPort and picks ports whose PNPDeviceID contains BTHENUM, _VID
        /// and _PID; each unit is built with device ID 0 and the parsed COM number.
        /// </summary>
        private static void DetectFEIGBluetoothDevices(List<FEIGUnit> detectedFEIGUnitsList, int progressPercentageLimit)
        {
            try
            {
                long deviceID = 0;
                int comPortValue = 0;

                ManagementObjectSearcher myDeviceDetectorObject = new ManagementObjectSearcher(
                 new SelectQuery("Win32_SerialPort"));

                ManagementObjectCollection myCollDevices = myDeviceDetectorObject.Get();
                foreach (ManagementBaseObject device in myCollDevices)
                {
                    // The step is computed over all serial ports, Bluetooth or not; with 4 ports
                    // and a limit of 80 each adds 20.
                    int progressRatio = progressPercentageLimit / myCollDevices.Count;
                    #region Find the Bluetooth device which is a type of NFC Reader
                    ManagementObject theSerialConnectorClassInstance = (ManagementObject)device;
                    string idString = theSerialConnectorClassInstance.GetPropertyValue("PNPDeviceID").ToString();

                    if (idString.ToUpper().Contains("BTHENUM") && idString.ToUpper().Contains("_VID")
                        && idString.ToUpper().Contains("_PID"))
                    {
                        FedmIscReader myReader = new FedmIscReader();

                        // The port number is the text after "COM" in the object's string form with
                        // quotes trimmed, e.g. COM5" gives 5; a parse or connect error is logged
                        // and only that port is skipped.
                        try
                        {
                            //obtain the device number
                            comPortValue = Convert.ToInt32(theSerialConnectorClassInstance.ToString().Substring(
                                theSerialConnectorClassInstance.ToString().IndexOf("COM")).Trim('"').Trim().Remove(0, 3));

                            #region Connect to the device
                            FEIGUnit fUBT = new FEIGUnit((uint)deviceID, comPortValue);

                            if (fUBT.Connect(dispose: false))
                            {
                                // The specific unit is added here without being connected first.
                                FEIGUnit fUSpec = FEIGUnitFactory.GetSpecificFEIGUnit(fUBT.NFCReaderType, (uint)deviceID, comPortValue);
                                detectedFEIGUnitsList.Add(fUSpec);
                            }
                            else
                            {
                                fUBT.DeviceFound = false;
                                fUBT.Accessible = false;
                            }
                            #endregion

                        }
                        catch (Exception ex)
                        {
                            LogBook.Add(LogType.Error, ex);
                        }
                    }
                    #endregion
                    RaisePIScanningProgress(progressRatio);
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }



        /// <summary>
        /// Dispose USB Device
        /// </summary>
        private static void DisposeRemovedUSBDevice(long deviceID)
        {
            // Finds the cached unit whose DeviceID equals the decimal string of the numeric ID,
            // closes it if open and removes it.
            try
            {
                INFCUnit nfcUnit = scannedNFCUnits.Where(x => x.DeviceID == deviceID.ToString()).FirstOrDefault();

                if (nfcUnit != null)
                {
                    if (nfcUnit.IsOpen) { nfcUnit.Close(); }

                    scannedNFCUnits.Remove(nfcUnit);
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }

            // Cleanup runs even if the lookup above threw.
            CleanupNFCUnits();
        }

        /// <summary>
        /// Collects the units first and removes them in a second pass, because removing from a List
        /// while enumerating it throws InvalidOperationException.
        /// </summary>
        private static void CleanupNFCUnits()
        {
            try
            {
                if (scannedNFCUnits != null)
                {
                    List<INFCUnit> removeList = new List<INFCUnit>();

                    foreach (INFCUnit nfcUnit in scannedNFCUnits)
                    {
                        if (!nfcUnit.DeviceFound)
                        {
                            nfcUnit.Close();
                            removeList.Add(nfcUnit);
                        }
                    }

                    foreach (INFCUnit nfcUnit in removeList)
                    {
                        scannedNFCUnits.Remove(nfcUnit);
                    }
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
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
            // Adds to the shared total, so listeners always receive the cumulative percentage.
            currentProgress += progressPercentage;

            if(DeviceScanProgressEvent != null)
                DeviceScanProgressEvent(null, new DeviceScanProgressEventArgs(currentProgress));                
        }
        #endregion
    }
}
