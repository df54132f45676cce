/*
 * Tracks DALI USB units in one static list that all callers share. ScanUSBDevices resets the
 * progress total and lets HIDDevice.ScanDevices fill or refresh the list for the DALI vendor and
 * product IDs. It then prunes units that are no longer found. After that it raises UpdatesFound
 * for each unit whose firmware version is known, or waits for that unit's version read to complete
 * before raising it. DisposeRemovedUSBDevice handles a WMI removal event by closing and dropping
 * the matching unit, then prunes the list the same way. The list and the progress counter are
 * static and have no locking.
 */
using Syrovio.Tuner4TRONIC.Communication.Interfaces;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Management;



namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Class to handle DaliUSB Device
    /// </summary>
    public class DaliUSBDeviceManager : IPITypeIdentity
    {
        /// <summary>
        /// Fires when new firmware updates found
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
        public static event Action UpdatesFound;

        /// <summary>
        /// Local Dali usb Units
        /// </summary>
        private static IList<IDaliUnit> scannedDaliUnits;

        #region Events

        /// <summary>
        /// PIScanningProgressEvent
        /// </summary>
        public static event EventHandler<DeviceScanProgressEventArgs> DeviceScanProgressEvent;

        #endregion

        #region Public Properties

        /// <summary>
        /// ScannedDaliUnits
        /// </summary>
        public static IList<IDaliUnit> ScannedDaliUnits
        {
            get
            {
                // Hands out the live list itself, not a copy, so changes made by scans and
                // removals show through. The field has no initializer, so this is null until the
                // list is assigned.
                return DaliUSBDeviceManager.scannedDaliUnits;
            }
        }

        #endregion


        #region Public Methods

        #region DisposeRemovedUSBDevice

        /// <summary>
        /// DisposeRemovedUSBDevice
        /// </summary>
        /// <param name="e">e</param>
        public static void DisposeRemovedUSBDevice(EventArrivedEventArgs e)
        {
            string parDevice;
            // Only property values that are embedded WMI objects are examined; all other values
            // are skipped.
            foreach (PropertyData pd in e.NewEvent.Properties)
            {
                ManagementBaseObject mo = pd.Value as ManagementBaseObject;
                if (mo != null)
                {
                    // The try sits inside the loop, so a failure on one property is logged and the
                    // remaining properties are still checked.
                    try
                    {
                        //// Browse all Device properties to catch the concerned Device PnPDeviceID
                        parDevice = mo.GetPropertyValue("Dependent").ToString();
                        // Matching is left to each unit's DeviceNameMatch, and only the first
                        // match is handled. If the list has not been assigned yet, this line
                        // throws, and the catch below logs the exception.
                        IDaliUnit daliUsb = scannedDaliUnits.FirstOrDefault(x => x.DeviceNameMatch(parDevice));
                        if (daliUsb != null)
                        {
                            //// Device found/matched usbNumber
                            if (daliUsb.IsOpen)
                            {
                                //// Removes the connected DaliDevice
                                daliUsb.Close();
                            }

                            // Removing from the list here is allowed because the loop enumerates
                            // the event properties, not this list.
                            scannedDaliUnits.Remove(daliUsb);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogType.Error, ex);
                    }
                }
            }

            // Also closes and removes units whose DeviceFound flag is false, even if they did not
            // match the event.
            CleanupDaliUnits();
        }

        #endregion

        #region ScanUSBDevices

        /// <summary>
        /// Scan HID devices
        /// </summary>
        /// <param name="activeProgrammer">activeProgrammer</param>
        /// <param name="refresh">refresh</param>
        /// <returns>IList<IDaliUnit></returns>
        public static IList<IDaliUnit> ScanUSBDevices(IProgrammer activeProgrammer, bool refresh)
        {
            try
            {
                // Progress adds up across RaisePIScanningProgress calls, so it is reset here so
                // that each scan starts from 0.
                currentProgress = 0;
                // The list is passed by ref so ScanDevices can create or replace it.
                // activeProgrammer becomes null here unless it is a DaliUnit.
                HIDDevice.ScanDevices(DaliConstants.VID, DaliConstants.PID, typeof(DaliUnit), ref scannedDaliUnits, refresh, activeProgrammer as DaliUnit);
                // The HID scan itself counts for 60 of the 100 progress points; the remaining 40
                // are spread over the per-unit loop below.
                RaisePIScanningProgress(60);
                CleanupDaliUnits();

                if (scannedDaliUnits == null)
                {
                    // Returns without reporting the remaining 40 points, so progress stops at 60.
                    return null;
                }

                int unitStepsProgress = 40;

                if (scannedDaliUnits != null && scannedDaliUnits.Any())
                {
                    // Uses integer division. With 3 units each step is 40 / 3 = 13, so progress
                    // ends at 60 + 39 = 99. With more than 40 units each step is 0, and progress
                    // stays at 60.
                    int progressVal = (unitStepsProgress) / (scannedDaliUnits.Count());

                    foreach (IDaliUnit scandaliUnit in scannedDaliUnits)
                    {
                        //Needs reading FW again
                        if (scandaliUnit.FWVersion == 0)
                        {
                            // FWVersion 0 means the version still has to be read, so UpdatesFound
                            // is deferred to the unit's DaliVersionReadComplete event. Removing
                            // the handler before adding it keeps a single subscription when the
                            // same unit is rescanned.
                            scandaliUnit.DaliVersionReadComplete -= CurrentDaliUnitDaliVersionReadCompleteOnScan;
                            scandaliUnit.DaliVersionReadComplete += CurrentDaliUnitDaliVersionReadCompleteOnScan;
                        }
                        else
                        {
                            // Raised once per unit with a known version, so a scan that finds
                            // three such units fires UpdatesFound three times.
                            if (UpdatesFound != null)
                            {
                                UpdatesFound();
                            }
                        }

                        RaisePIScanningProgress(progressVal);
                    }
                }
                else
                {
                    // With no units, all 40 remaining points are reported at once, so progress
                    // reaches 100.
                    RaisePIScanningProgress(unitStepsProgress);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and the list is still returned in whatever state the
                // failed step left it.
                LogBook.Add(LogType.Error, ex);
            }

            return scannedDaliUnits;
        }

        #endregion

        #endregion //end public Methods

        #region Private Methods

        /// <summary>
        /// Closes and removes every unit whose DeviceFound flag is false. Removal happens in a
        /// second pass because removing items while enumerating the list would invalidate the
        /// enumerator. If Close throws, the catch skips the removal pass, so no unit is removed on
        /// that call.
        /// </summary>
        private static void CleanupDaliUnits()
        {
            try
            {
                if (scannedDaliUnits != null)
                {
                    List<IDaliUnit> missingDevices = new List<IDaliUnit>();

                    foreach (var item in scannedDaliUnits)
                    {
                        if (item.DeviceFound == false)
                        {
                            item.Close();
                            missingDevices.Add(item);
                        }
                    }

                    foreach (IDaliUnit dali in missingDevices)
                    {
                        scannedDaliUnits.Remove(dali);
                    }
                }
            }
            catch(Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }

        /// <summary>
        /// On DaliVersion Read Complete During Scan
        /// </summary>
        /// <param name="daliUnit">Dali Unit</param>
        private static void CurrentDaliUnitDaliVersionReadCompleteOnScan(IDaliUnit daliUnit)
        {
            // Fires the same event that units with an already known version trigger during the
            // scan.
            if (UpdatesFound != null)
            {
                UpdatesFound();
            }

            // The handler unsubscribes itself after it fires, so a later version read on the same
            // unit does not raise UpdatesFound unless a new scan subscribes it again.
            daliUnit.DaliVersionReadComplete -= CurrentDaliUnitDaliVersionReadCompleteOnScan;
        }


        /// <summary>
        /// Running total of reported progress; all scans share it, and only ScanUSBDevices resets
        /// it.
        /// </summary>
        static int currentProgress;

        /// <summary>
        /// RaisePIScanningProgress
        /// </summary>
        /// <param name="progressPercentage">progressPercentage</param>
        private static void RaisePIScanningProgress(int progressPercentage)
        {
            currentProgress += progressPercentage;

            if (DeviceScanProgressEvent != null)
            {
                // Reports the running total, not the increment. The sender is null because the
                // event is static.
                DeviceScanProgressEvent(null, new DeviceScanProgressEventArgs(currentProgress));
            }
        }

        #endregion
    }
}
