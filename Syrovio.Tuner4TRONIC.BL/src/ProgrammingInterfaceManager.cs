using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using Syrovio.Tools;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Defines a class to manage all the programming device.
    /// </summary>
    public static class ProgrammingInterfaceManager
    {
        #region Members

        /// <summary>
        /// Application current operating mode.
        /// </summary>
        private static ApplicationConstants.AppModes applicationMode = ApplicationConstants.AppModes.Development;

        /// <summary>
        /// Used to define the device which is connected.
        /// </summary>
        private static IProgrammer activeProgrammer;

        /// <summary>
        /// Defines a static auto reset event object to wait untill the 
        /// programming device signals that it is connected.
        /// </summary>
        private static AutoResetEvent connectReceivedEvent = new AutoResetEvent(true);

        /// <summary>
        /// used to avoid multiple initialization.
        /// </summary>
        private static bool initialized;

        /// <summary>
        /// A event that will notify controller that device has been connected.
        /// </summary>
        private static ProgrammerConnectedHandler onActiveProgrammerConnected;

        /// <summary>
        /// A event that will notify controller a device has been disconnected.
        /// </summary>
        private static ProgrammerConnectedHandler onActiveProgrammerRemoved;

        /// <summary>
        /// A event that will notify controller that a device has been failed.
        /// </summary>
        private static ProgrammerConnectedHandler onConnectionFailed;

        /// <summary>
        /// The last usb device plugged in.
        /// </summary>
        private static string lastUSBAddedDevice = string.Empty;

        /// <summary>
        /// The last usb device removed.
        /// </summary>
        private static string lastUSBRemovedDevice = string.Empty;

        /// <summary>
        /// Defines a lock object which locks the block of scanning the available USB devices.
        /// </summary>
        private static object lockScanDaliUnit = new object();

        /// <summary>
        /// Defines a lock object which locks the block of scanning the available NFC devices.
        /// </summary>
        private static object lockScanNFCUnit = lockScanDaliUnit;

        /// <summary>
        /// Defines a lock object which locks the block of scanning all the available programming devices.
        /// </summary>
        private static object lockScanObject = new object();

        /// <summary>
        /// Defines a lock object which locks the block of scanning the available OT devices.
        /// </summary>
        private static object lockScanOTUnit = lockScanDaliUnit;

        /// <summary>
        /// List of all scanned programming devices.
        /// </summary>
        private static IList<IDaliUnit> scannedDaliUnits;

        /// <summary>
        /// Used to list out the scanned NFC device.
        /// </summary>
        private static IList<INFCUnit> scannedNFCUnits;

        /// <summary>
        /// Used to list out The scanned OT devices.
        /// </summary>
        private static IList<IProgrammer> scannedOTProgrammerUnits;

        /// <summary>
        /// Object to track the WMI namespace;
        /// </summary>
        private static ManagementScope scope;

        /// <summary>
        /// An observable collection of all the programming device.
        /// </summary>
        private static volatile ObservableCollection<IProgrammer> programmingInterfaces =
            new ObservableCollection<IProgrammer>();

        /// <summary>
        /// Usb listening object to check for any connections.
        /// </summary>
        private static ManagementEventWatcher winsert;

        /// <summary>
        /// Usb listening object to check for disconnections.
        /// </summary>
        private static ManagementEventWatcher wremove;

        /// <summary>
        /// An event to notify the subscriber (ConfigurationPageViewModel) that a device has been reconnected.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "This is reviewed. Indepedent delegate is create to handle programmer connection event that has its own parameters.")]
        public static event ProgrammerConnectedHandler OnActiveProgrammerReconnected;

        /// <summary>
        /// An event to notify the subscriber (ConfigurationPageViewModel) that a device has been connected.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "This is reviewed. Indepedent delegate is create to handle programmer connection event that has its own parameters.")]
        public static event ProgrammerConnectedHandler ActiveProgrammerDetected
        {
            // Delegates are immutable, so adding builds a new combined delegate. CompareExchange
            // publishes it only if no other thread changed the field in the meantime; otherwise
            // the loop retries with the newer value.
            add
            {
                ProgrammerConnectedHandler prevHandler;
                ProgrammerConnectedHandler newHandler = onActiveProgrammerConnected;
                do
                {
                    prevHandler = newHandler;
                    ProgrammerConnectedHandler combinedHandler = (ProgrammerConnectedHandler)MulticastDelegate.Combine(prevHandler, value);
                    newHandler = Interlocked.CompareExchange(ref onActiveProgrammerConnected, combinedHandler, prevHandler);
                }
                while (newHandler != prevHandler);
            }

            // Same lock-free retry as add. Removing a handler that is not subscribed leaves the
            // value unchanged.
            remove
            {
                ProgrammerConnectedHandler prevHandler;
                ProgrammerConnectedHandler newHandler = onActiveProgrammerConnected;
                do
                {
                    prevHandler = newHandler;
                    ProgrammerConnectedHandler removedHandler = (ProgrammerConnectedHandler)MulticastDelegate.Remove(prevHandler, value);
                    newHandler = Interlocked.CompareExchange(ref onActiveProgrammerConnected, removedHandler, prevHandler);
                }
                while (newHandler != prevHandler);
            }
        }

        /// <summary>
        /// An event to notify the subscriber (ConfigurationPageViewModel) that a device has been disconnected.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "This is reviewed. Indepedent delegate is create to handle programmer connection event that has its own parameters.")]
        public static event ProgrammerConnectedHandler ActiveProgrammerRemoved
        {
            add
            {
                ProgrammerConnectedHandler prevHandler;
                ProgrammerConnectedHandler newHandler = onActiveProgrammerRemoved;
                do
                {
                    prevHandler = newHandler;
                    ProgrammerConnectedHandler combinedHandler = (ProgrammerConnectedHandler)MulticastDelegate.Combine(prevHandler, value);
                    newHandler = Interlocked.CompareExchange(ref onActiveProgrammerRemoved, combinedHandler, prevHandler);
                }
                while (newHandler != prevHandler);
            }

            remove
            {
                ProgrammerConnectedHandler prevHandler;
                ProgrammerConnectedHandler newHandler = onActiveProgrammerRemoved;
                do
                {
                    prevHandler = newHandler;
                    ProgrammerConnectedHandler removedHandler = (ProgrammerConnectedHandler)MulticastDelegate.Remove(prevHandler, value);
                    newHandler = Interlocked.CompareExchange(ref onActiveProgrammerRemoved, removedHandler, prevHandler);
                }
                while (newHandler != prevHandler);
            }
        }

        /// <summary>
        /// An event to notify the subscriber (ConfigurationPageViewModel) that a connection has failed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "This is reviewed. Indepedent delegate is create to handle programmer connection event that has its own parameters.")]
        public static event ProgrammerConnectedHandler ConnectionFailed
        {
            add
            {
                ProgrammerConnectedHandler prevHandler;
                ProgrammerConnectedHandler newHandler = onConnectionFailed;
                do
                {
                    prevHandler = newHandler;
                    ProgrammerConnectedHandler combinedHandler = (ProgrammerConnectedHandler)MulticastDelegate.Combine(prevHandler, value);
                    newHandler = Interlocked.CompareExchange(ref onConnectionFailed, combinedHandler, prevHandler);
                }
                while (newHandler != prevHandler);
            }

            remove
            {
                ProgrammerConnectedHandler prevHandler;
                ProgrammerConnectedHandler newHandler = onConnectionFailed;
                do
                {
                    prevHandler = newHandler;
                    ProgrammerConnectedHandler removedHandler = (ProgrammerConnectedHandler)MulticastDelegate.Remove(prevHandler, value);
                    newHandler = Interlocked.CompareExchange(ref onConnectionFailed, removedHandler, prevHandler);
                }
                while (newHandler != prevHandler);
            }
        }

        /// <summary>
        /// An event to notify the subscriber (a genralized view : ConnectedInterfaceControl) that a new programmer has been added or removed
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "This is reviewed. Indepedent delegate is create to handle programmer connection event that has its own parameters.")]
        public static event Action<ApplicationConstants.PIChangeType> ProgrammingInterfacesChanged;

        /// <summary>
        /// Notify that no PI is connected.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "This is reviewed. Indepedent delegate is create to handle programmer connection event that has its own parameters.")]
        public static event Action<bool> NoProgrammerConnected;

        /// <summary>
        /// Gets a Boolean value to check if the Programming interface manager has been intialized.
        /// Initialize must be call to create BL instance of Programming Interface Manager.
        /// </summary>
        public static bool IsInitialized
        {
            [DebuggerStepThrough]
            get
            {
                return initialized;
            }
        }

        #endregion Members

        #region Properties

        /// <summary> 
        /// Gets the Programming device which is connected.
        /// </summary>
        public static IProgrammer ActiveProgrammer
        {
            [DebuggerStepThrough]
            get
            {
                return activeProgrammer;
            }
        }

        /// <summary>
        /// Gets the programming device collection.
        /// </summary>
        public static ObservableCollection<IProgrammer> ProgrammingInterfaces
        {
            [DebuggerStepThrough]
            get
            {
                return programmingInterfaces;
            }
        }

        /// <summary>
        /// Gets the valid programmers found.
        /// </summary>
        public static IList<IProgrammer> ValidProgrammingInterfaces
        {
            [DebuggerStepThrough]
            get
            {
                // Each call builds a new list, so callers get a snapshot that later scans do not
                // change.
                if (programmingInterfaces != null)
                {
                    return programmingInterfaces.Where(x => x.IsValid).ToList();
                }

                return null;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Connect to a given programmer
        /// </summary>
        /// <param name="programmer">programming device to connect.</param>
        /// <returns>success/failure.</returns>
        public static bool Connect(IProgrammer programmer)
        {
            if (programmer == null)
            {
                RaiseConnectionFailed(null);
                return false;
            }

            // Switching to a different device first closes the current one and raises
            // ActiveProgrammerRemoved. Connecting again to the same DeviceID skips that step.
            if (activeProgrammer != null)
            {
                if (activeProgrammer.DeviceID != programmer.DeviceID)
                {
                    Reset(true);
                }
            }

            bool connectStatus = false;
            // The connection uses the instance held in programmingInterfaces with the same
            // DeviceID, not the argument. If no entry matches or the entry is not Accessible, this
            // returns false without raising ConnectionFailed. Any previous activeProgrammer has
            // then already been replaced by null.
            activeProgrammer = programmingInterfaces.FirstOrDefault(x => x.DeviceID == programmer.DeviceID && x.Accessible);
            if (activeProgrammer == null)
            {
                return false;
            }

            // Each handler is removed before it is added, so repeated Connect calls on one
            // instance never subscribe twice. Removing a handler that is not attached has no
            // effect.
            activeProgrammer.ProgrammerConnected -= new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerConnected);
            activeProgrammer.ProgrammerConnected += new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerConnected);
            activeProgrammer.ProgrammerDisconnected -= new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerDisconnected);
            activeProgrammer.ProgrammerDisconnected += new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerDisconnected);
            activeProgrammer.ProgrammerReconnected -= new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerReconnected);
            activeProgrammer.ProgrammerReconnected += new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerReconnected);

            bool connectSignalReceivedStatus = false;

            // The connect work runs on a task and is waited on at once, so this method stays
            // synchronous. The caller can be blocked for up to 20 seconds while the wait below
            // runs.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The event is created signalled, and a handler may have set it during an
                    // earlier attempt. Clearing it before Connect means the wait below ends only
                    // on a connected or reconnected signal raised for this attempt.
                    connectReceivedEvent.Reset();
                    // activeProgrammer is read again here, on the worker task, rather than
                    // captured. The handlers can reassign it while the task runs.
                    if (!activeProgrammer.Connect())
                    {
                        connectStatus = false;
                    }
                    else
                    {
                        connectStatus = true;
                    }

                    if (connectStatus && activeProgrammer != null)
                    {
                        // wait to receive the connected event.
                        if (activeProgrammer is FEIGUnit)
                        {
                            // FEIGUnit devices get 20 seconds to report the connected event, and
                            // every other type gets 10. A timeout counts as a failed connection
                            // even when Connect() itself returned true.
                            connectSignalReceivedStatus = connectReceivedEvent.WaitOne(TimeSpan.FromSeconds(20));
                        }
                        else
                        {
                            connectSignalReceivedStatus = connectReceivedEvent.WaitOne(TimeSpan.FromSeconds(10));
                        }

                        // On timeout the three handlers are detached, so a late connected event
                        // cannot replace activeProgrammer. activeProgrammer itself keeps the
                        // instance that failed.
                        if (!connectSignalReceivedStatus)
                        {
                            activeProgrammer.ProgrammerConnected -= new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerConnected);
                            activeProgrammer.ProgrammerDisconnected -= new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerDisconnected);
                            activeProgrammer.ProgrammerReconnected -= new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerReconnected);
                            connectStatus = false;
                        }
                        else
                        {
                            connectStatus = true;
                        }
                    }
                }
                catch
                {
                }
            }).Wait();

            if (!connectStatus)
            {
                // The failure event is raised on its own task, so Connect returns without waiting
                // for subscribers.
                Task.Factory.StartNew(() =>
                {
                    RaiseConnectionFailed(activeProgrammer);
                });
            }

            return connectStatus;
        }

        /// <summary>
        /// Connect Preferred Device
        /// </summary>
        /// <param name="interfaceTypes">PI Types</param>
        /// <returns>Connected or not.</returns>
        public static bool ConnectPreferredDevice(ApplicationConstants.ProgInterfaceType[] interfaceTypes)
        {
            // Only valid interfaces of the given types that are flagged as preferred are
            // considered. The first match is connected.
            var preferredPI = ValidProgrammingInterfaces.FirstOrDefault(x => ApplicationHelper.CompareInterfaceType(x.InterfaceType, interfaceTypes) && x.IsPreferredDevice);
            if (preferredPI != null)
            {
                return Connect(preferredPI);
            }

            return false;
        }

        /// <summary>
        /// Initializes the GoLED programming device manager.
        /// </summary>
        /// <param name="applicationMode">Development/ Production</param>
        public static void Initialize(ApplicationConstants.AppModes applicationMode)
        {
            if (!initialized)
            {
                DaliUSBDeviceManager.UpdatesFound -= DaliUSBDeviceManager_UpdatesFound;
                DaliUSBDeviceManager.UpdatesFound += DaliUSBDeviceManager_UpdatesFound;

                NFCUSBDeviceManager.UpdatesFound -= NFCUSBDeviceManager_UpdatesFound;
                NFCUSBDeviceManager.UpdatesFound += NFCUSBDeviceManager_UpdatesFound;

                ProgrammingInterfaceManager.applicationMode = applicationMode;

                // The invariant culture set here is replaced by en-US as soon as the thread starts
                // running.
                Thread th = new Thread(InitializeThreadStart)
                {
                    CurrentCulture = CultureInfo.InvariantCulture,
                };

                th.Start();
                // The start-up thread is waited on for at most 2 seconds. Scanning and WMI
                // registration may still be running after Initialize returns.
                th.Join(TimeSpan.FromMilliseconds(2000));
            }
            else
            {
                // After the first call, later calls do a rescan with rescanAll false instead of
                // initialising again.
                ScanProgrammingInterfaces(false);
            }
        }

        /// <summary>
        /// Check whether the programmer is prefrred device by the user or not.
        /// </summary>
        /// <param name="programmer"></param>
        /// <returns>true if peffered device else false</returns>
        public static bool IsPreferredDevice(IProgrammer programmer)
        {
            string preferredDaliDevice = string.Empty;
            string preferredOTDevice = string.Empty;
            string preferredNFCDevice = string.Empty;
            // Development and Production modes read separate settings stores.
            if (applicationMode == ApplicationConstants.AppModes.Development)
            {
                preferredDaliDevice = DevelopmentSettings.Properties.Settings.Default.PreferredDaliProgrammer;
                preferredOTDevice = DevelopmentSettings.Properties.Settings.Default.PreferredOTProgrammer;
                preferredNFCDevice = DevelopmentSettings.Properties.Settings.Default.PreferredNFCProgrammer;
            }
            else if (applicationMode == ApplicationConstants.AppModes.Production)
            {
                preferredDaliDevice = ProductionSettings.Properties.Settings.Default.PreferredDaliProgrammer;
                preferredOTDevice = ProductionSettings.Properties.Settings.Default.PreferredOTProgrammer;
                preferredNFCDevice = ProductionSettings.Properties.Settings.Default.PreferredNFCProgrammer;
            }

            // DALIUSB and DALIUSBOLD share one preferred-device setting. Any type other than DALI,
            // CI4 or NFC is never preferred.
            if (programmer.InterfaceType == ApplicationConstants.ProgInterfaceType.DALIUSB || programmer.InterfaceType == ApplicationConstants.ProgInterfaceType.DALIUSBOLD)
            {
                if (preferredDaliDevice == programmer.DeviceID)
                {
                    return true;
                }

                return false;
            }
            else if (programmer.InterfaceType == ApplicationConstants.ProgInterfaceType.CI4)
            {
                if (preferredOTDevice == programmer.DeviceID)
                {
                    return true;
                }

                return false;
            }
            else if (programmer.InterfaceType == ApplicationConstants.ProgInterfaceType.NFC)
            {
                if (preferredNFCDevice == programmer.DeviceID)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Is preferred device present.
        /// </summary>
        public static bool IsPreferredDevicePresent(ApplicationConstants.ProgInterfaceType[] interfaceTypes)
        {
            if (ValidProgrammingInterfaces == null)
            {
                return false;
            }

            if (ValidProgrammingInterfaces.FirstOrDefault(x => ApplicationHelper.CompareInterfaceType(x.InterfaceType, interfaceTypes) && x.IsPreferredDevice) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets the programming device in the OnConnect event handler
        /// </summary>
        /// <param name="raiseDisconnectEvent">A Boolean value to indicate if the disconnect event need to be raised or not.</param>
        public static void Reset(bool raiseDisconnectEvent)
        {
            if (activeProgrammer != null)
            {
                // NFC programmers are neither closed nor unsubscribed here; only the reference is
                // dropped. DisconnectNFCPI is the call that closes them.
                if (activeProgrammer.InterfaceType != ApplicationConstants.ProgInterfaceType.NFC)
                {
                    activeProgrammer.ProgrammerConnected -= new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerConnected);
                    activeProgrammer.ProgrammerDisconnected -= new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerDisconnected);
                    activeProgrammer.ProgrammerReconnected -= new EventHandler<EventArgs>(ProgrammingInterface_ProgrammerReconnected);
                    activeProgrammer.Close();
                }

                // The field is cleared before the event is raised, so ActiveProgrammerRemoved
                // subscribers receive null as the programmer here.
                activeProgrammer = null;
                if (raiseDisconnectEvent)
                {
                    RaisePIRemoved(activeProgrammer);
                }
            }
        }

        /// <summary>
        /// Scan for the available programmers.
        /// </summary>
        public static void ScanProgrammingInterfaces(bool rescanAll)
        {
            // This lock only serialises full scans. USB event handlers call the per-type scans
            // directly; those scans share one lock because they all change programmingInterfaces.
            lock (lockScanObject)
            {
                ScanDaliUnits(rescanAll);
                ScanOTProgrammers(rescanAll);
                ScanNFCUnits(rescanAll);

                // A full scan always reports NoChangesDetected, even when entries were added or
                // removed.
                RaiseChangesDetected(ApplicationConstants.PIChangeType.NoChangesDetected);
            }
        }

        /// <summary>
        /// This function unregister all the event associated with the USB device. Swithchign between connected mode to disconnected mode.
        /// </summary>
        public static void Stop()
        {
            // The watchers are stopped but kept. The null checks in the Add handlers then prevent
            // them from being created again.
            if (winsert != null)
            {
                winsert.EventArrived -= new EventArrivedEventHandler(USBAdded);
                winsert.Stop();
            }

            if (wremove != null)
            {
                wremove.EventArrived -= new EventArrivedEventHandler(USBRemoved);
                wremove.Stop();
            }
        }

        /// <summary>
        /// Update the Preferred Device in setting.
        /// </summary>
        /// <param name="selectedPI">PI selected by user</param>
        /// <param name="selected">Check/Uncheck</param>
        public static void UpdatePreferredDevice(IProgrammer selectedPI, bool selected)
        {
            if (selectedPI == null)
            {
                return;
            }

            string preferredDaliDevice = string.Empty;
            string preferredOTDevice = string.Empty;
            string preferredNFCDevice = string.Empty;
            if (applicationMode == ApplicationConstants.AppModes.Development)
            {
                preferredDaliDevice = DevelopmentSettings.Properties.Settings.Default.PreferredDaliProgrammer;
                preferredOTDevice = DevelopmentSettings.Properties.Settings.Default.PreferredOTProgrammer;
                preferredNFCDevice = DevelopmentSettings.Properties.Settings.Default.PreferredNFCProgrammer;
            }
            else if (applicationMode == ApplicationConstants.AppModes.Production)
            {
                preferredDaliDevice = ProductionSettings.Properties.Settings.Default.PreferredDaliProgrammer;
                preferredOTDevice = ProductionSettings.Properties.Settings.Default.PreferredOTProgrammer;
                preferredNFCDevice = ProductionSettings.Properties.Settings.Default.PreferredNFCProgrammer;
            }

            // Each type keeps a single preferred DeviceID. Selecting a device replaces the stored
            // one, and clearing a device only takes effect if it is the stored one.
            if (selectedPI.InterfaceType == ApplicationConstants.ProgInterfaceType.DALIUSB || selectedPI.InterfaceType == ApplicationConstants.ProgInterfaceType.DALIUSBOLD)
            {
                if (selected && preferredDaliDevice != selectedPI.DeviceID)
                {
                    if (applicationMode == ApplicationConstants.AppModes.Development)
                    {
                        DevelopmentSettings.Properties.Settings.Default.PreferredDaliProgrammer = selectedPI.DeviceID;
                    }
                    else if (applicationMode == ApplicationConstants.AppModes.Production)
                    {
                        ProductionSettings.Properties.Settings.Default.PreferredDaliProgrammer = selectedPI.DeviceID;
                    }
                }
                else if (!selected && preferredDaliDevice == selectedPI.DeviceID)
                {
                    if (applicationMode == ApplicationConstants.AppModes.Development)
                    {
                        DevelopmentSettings.Properties.Settings.Default.PreferredDaliProgrammer = string.Empty;
                    }
                    else if (applicationMode == ApplicationConstants.AppModes.Production)
                    {
                        ProductionSettings.Properties.Settings.Default.PreferredDaliProgrammer = string.Empty;
                    }
                }
            }
            else if (selectedPI.InterfaceType == ApplicationConstants.ProgInterfaceType.CI4)
            {
                if (selected && preferredOTDevice != selectedPI.DeviceID)
                {
                    if (applicationMode == ApplicationConstants.AppModes.Development)
                    {
                        DevelopmentSettings.Properties.Settings.Default.PreferredOTProgrammer = selectedPI.DeviceID;
                    }
                    else if (applicationMode == ApplicationConstants.AppModes.Production)
                    {
                        ProductionSettings.Properties.Settings.Default.PreferredOTProgrammer = selectedPI.DeviceID;
                    }
                }
                else if (!selected && preferredOTDevice == selectedPI.DeviceID)
                {
                    if (applicationMode == ApplicationConstants.AppModes.Development)
                    {
                        DevelopmentSettings.Properties.Settings.Default.PreferredOTProgrammer = string.Empty;
                    }
                    else if (applicationMode == ApplicationConstants.AppModes.Production)
                    {
                        ProductionSettings.Properties.Settings.Default.PreferredOTProgrammer = string.Empty;
                    }
                }
            }
            else if (selectedPI.InterfaceType == ApplicationConstants.ProgInterfaceType.NFC)
            {
                if (selected && preferredNFCDevice != selectedPI.DeviceID)
                {
                    if (applicationMode == ApplicationConstants.AppModes.Development)
                    {
                        DevelopmentSettings.Properties.Settings.Default.PreferredNFCProgrammer = selectedPI.DeviceID;
                    }
                    else if (applicationMode == ApplicationConstants.AppModes.Production)
                    {
                        ProductionSettings.Properties.Settings.Default.PreferredNFCProgrammer = selectedPI.DeviceID;
                    }
                }
                else if (!selected && preferredNFCDevice == selectedPI.DeviceID)
                {
                    if (applicationMode == ApplicationConstants.AppModes.Development)
                    {
                        DevelopmentSettings.Properties.Settings.Default.PreferredNFCProgrammer = string.Empty;
                    }
                    else if (applicationMode == ApplicationConstants.AppModes.Production)
                    {
                        ProductionSettings.Properties.Settings.Default.PreferredNFCProgrammer = string.Empty;
                    }
                }
            }

            // Only Development settings are saved here. Production changes stay in memory.
            if (applicationMode == ApplicationConstants.AppModes.Development)
            {
                DevelopmentSettings.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Helper method to raise the Programmer connected event.
        /// </summary>
        /// <param name="programmer">Programmer that is connected.</param>
        public static void RaiseProgrammerConnected(IProgrammer programmer)
        {
            if (onActiveProgrammerConnected != null)
            {
                onActiveProgrammerConnected(programmer);
            }
        }

        /// <summary>
        /// Helper method to raise the No programmer connected event.
        /// </summary>
        /// <param name="condition">No programmer connected.</param>
        public static void RaiseNoProgrammerConnected(bool condition)
        {
            if (NoProgrammerConnected != null)
            {
                NoProgrammerConnected(condition);
            }
        }

        /// <summary>
        /// Helper method to raise the programmer reconnected event.
        /// </summary>
        /// <param name="programmer">Programming interface.</param>
        public static void RaiseProgrammerReconnected(IProgrammer programmer)
        {
            if (OnActiveProgrammerReconnected != null)
            {
                OnActiveProgrammerReconnected(programmer);
            }
        }

        /// <summary>
        /// Disconnect the NFC Programmer
        /// </summary>
        public static void DisconnectNFCPI(IProgrammer programmer)
        {
            // The interface leaves the list before it is closed, so views stop showing it first.
            programmingInterfaces.Remove(programmer);
            programmer.Close();
        }
        #endregion Methods

        #region Private Methods

        /// <summary>
        /// Initialize the counts for usb insertion and removal.
        /// </summary>
        private static void AddInsertUSBHandler()
        {
            try
            {
                if (winsert == null)
                {
                    // Query will listen for creation of device instances every 1 sec. 
                    // Meaning that you will be notified 1 sec after the device is crated.
                    int nSecInterval = 1;
                    // WMI polls for new Win32_USBControllerDevice associations every second, so
                    // notifications can arrive up to one second late.
                    var logicalDiskInsertQuery =
                        new WqlEventQuery { EventClassName = "__InstanceCreationEvent", WithinInterval = new TimeSpan(0, 0, nSecInterval), Condition = "TargetInstance ISA 'Win32_USBControllerdevice' " };
                    winsert =
                        new ManagementEventWatcher(scope, logicalDiskInsertQuery);
                    winsert.EventArrived -= new EventArrivedEventHandler(USBAdded);
                    winsert.EventArrived += new EventArrivedEventHandler(USBAdded);
                    winsert.Start();
                }
            }
            catch
            {
                // If creation or start fails, the watcher is stopped but the field stays set.
                // Later calls therefore do not create it again.
                if (winsert != null)
                {
                    winsert.Stop();
                }
            }
        }

        /// <summary>
        /// Initialize the counts for usb insertion and removal.
        /// </summary>
        private static void AddRemoveUSBHandler()
        {
            try
            {
                if (wremove == null)
                {
                    // Query will listen for deletion of device instances every 1 sec. 
                    // Meaning that you will be notified 1 sec after the device is deleted. 
                    int nSecInterval = 1;
                    var logicalDiskRemoveQuery =
                        new WqlEventQuery { EventClassName = "__InstanceDeletionEvent", WithinInterval = new TimeSpan(0, 0, nSecInterval), Condition = "TargetInstance ISA 'Win32_USBControllerdevice' " };
                    wremove =
                        new ManagementEventWatcher(scope, logicalDiskRemoveQuery);
                    wremove.EventArrived -= new EventArrivedEventHandler(USBRemoved);
                    wremove.EventArrived += new EventArrivedEventHandler(USBRemoved);
                    wremove.Start();
                }
            }
            catch
            {
                // If creation or start fails, the watcher is stopped but the field stays set.
                // Later calls therefore do not create it again.
                if (wremove != null)
                {
                    wremove.Stop();
                }
            }
        }

        /// <summary>
        /// Dali Usb Device manager updates found.
        /// </summary>
        private static void DaliUSBDeviceManager_UpdatesFound()
        {
            RaiseChangesDetected(ApplicationConstants.PIChangeType.ComponentsUpdated);
        }

        /// <summary>
        /// NFC Usb Device manager updates found.
        /// </summary>
        private static void NFCUSBDeviceManager_UpdatesFound()
        {
            RaiseChangesDetected(ApplicationConstants.PIChangeType.ComponentsUpdated);
        }

        /// <summary>
        /// Initialization Thread start.
        /// </summary>
        private static void InitializeThreadStart()
        {
            // en-US is fixed so that the ToUpper and IndexOf work on device strings behaves the
            // same on every machine.
            System.Threading.Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
            if (initialized)
            {
                return;
            }

            // The flag is set before the long scan, so a second run of this method returns at
            // once.
            initialized = true;
            System.Threading.Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
            if (scope == null)
            {
                scope = new ManagementScope("root\\CIMV2");
                scope.Options.EnablePrivileges = true;
            }

            // Scans all the available programming device.
            ScanProgrammingInterfaces(true);

            // Registers an event handler to listen for any usb insertion or deletion
            RegisterUSBEventHandler();
        }

        /// <summary>
        /// Is Dali Device Type.
        /// </summary>
        /// <param name="e">WMI event.</param>
        /// <param name="device">string device name.</param>
        /// <returns>is it Dali device</returns>
        private static bool IsDaliDeviceType(EventArrivedEventArgs e, out string device)
        {
            return IsDeviceIDMatches(e, "VID_0681", "PID_0049", out device);
        }

        /// <summary>
        /// Compares the vendor ID and product ID with dependent.
        /// </summary>
        /// <param name="e">WMI event.</param>
        /// <param name="vid">vendor id.</param>
        /// <param name="pid">product id.</param>
        /// <param name="device">device id.</param>
        /// <returns>true if id is ok.</returns>
        private static bool IsDeviceIDMatches(EventArrivedEventArgs e, string vid, string pid, out string device)
        {
            device = string.Empty;
            string dependent;
            // The first embedded object that carries a Dependent property decides the result.
            // device holds the last Dependent that was read, even when it does not match. A
            // property read that throws ends the search with false.
            foreach (PropertyData pd in e.NewEvent.Properties)
            {
                ManagementBaseObject mo = pd.Value as ManagementBaseObject;
                if (mo != null)
                {
                    try
                    {
                        dependent = mo.GetPropertyValue("Dependent").ToString();
                        device = dependent;
                        // Both "&" and "+" separators are accepted. For example, vid "VID_0681"
                        // and pid "PID_0049" match "VID_0681&PID_0049" or "VID_0681+PID_0049". The
                        // match is done on the upper-cased Dependent.
                        if (dependent.ToUpper().Contains(vid + "&" + pid) || dependent.ToUpper().Contains(vid + "+" + pid))
                        {
                            return true;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This function is to check the instance event for USB listener. This function is handled when the USB insertion and removal events are triggered.
        /// There are two events (creation and deletion) registered for each one USB insertion and removal.
        /// </summary>
        /// <param name="currentUSBDeviceAdded">Usb device that is connected/disconnected.</param>
        private static bool IsDuplicationInstance(string currentUSBDeviceAdded)
        {
            if (string.IsNullOrEmpty(currentUSBDeviceAdded))
            {
                return false;
            }

            // One plug or unplug yields events for the USB device and for its Win32_PnPEntity.
            // Entries whose Dependent names a Win32_PnPEntity with a USB DeviceID are skipped, so
            // each change is handled once. The concatenation gives
            // "WIN32_PNPENTITY.DEVICEID=\"USB".
            return currentUSBDeviceAdded.ToUpper().Contains("WIN32_PNPENTIT" + "Y.DEVICEID=\"USB".ToUpper());
        }

        /// <summary>
        /// Is OT Device type.
        /// </summary>
        /// <param name="e">WMI event.</param>
        /// <param name="device">string device name.</param>
        /// <returns>Is it OT device.</returns>
        private static bool IsOTDeviceType(EventArrivedEventArgs e, out string device)
        {
            return IsDeviceIDMatches(e, "VID_0403", "PID_6001", out device);
        }

        /// <summary>
        /// Is NFC device type.
        /// </summary>
        /// <param name="e">WMI event.</param>
        /// <param name="device">device id.</param>
        /// <returns>true if NFC device</returns>
        private static bool IsNFCDeviceType(EventArrivedEventArgs e, out string device)
        {
            // Check for RS232 Devices.
            if (IsDeviceIDMatches(e, "VID_0AB1", "PID_0002", out device))
            {
                return true;
            }

            // Fix for dongle being hang.
            if (IsDeviceIDMatches(e, "7&A895842&0&1", string.Empty, out device))
            {
                return true;
            }

            // To check for RS485 Devices.
            if (IsDeviceIDMatches(e, "VID_0AB1", "PID_0003", out device))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check whether the Comparison of the NFC Device string satisfies the requirement or not.
        /// </summary>
        /// <param name="currentUSBDevice">Current USB Connection String</param>
        /// <param name="lastUSBDevice">Last USB Connection String</param>
        /// <returns>TRUE if both the string device id satisfies the requirement else FALSE</returns>
        private static bool CompareNFCDeviceUSBConnectionString(string currentUSBDevice, string lastUSBDevice)
        {
            try
            {
                // Wireless COM Port related changes.
                if (currentUSBDevice.ToUpper().Contains("MS_BTHBRB") && lastUSBDevice.ToUpper().Contains("MS_BTHBRB"))
                {
                    // For wireless COM ports the key is everything from "MS_BTHBRB" to the end.
                    // Two strings are equal as keys only when the earlier one contains that whole
                    // tail.
                    var partialVidPid = currentUSBDevice.Substring(currentUSBDevice.IndexOf("MS_BTHBRB"));
                    return lastUSBDevice.Contains(partialVidPid);
                }
                else
                {
                    // The key is the 17 characters starting at "VID", for example
                    // "VID_0AB1&PID_0002". If there is no "VID", or fewer than 17 characters
                    // remain, Substring throws. The exception is logged and the result is false,
                    // so the event is not treated as a repeat.
                    var partialVidPid = currentUSBDevice.Substring(currentUSBDevice.IndexOf("VID"), 17);
                    return lastUSBDevice.Contains(partialVidPid);
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }

            return false;
        }

        /// <summary>
        /// Programming interface connected callback function.
        /// </summary>
        /// <param name="sender">ProgrammingInteface returned.</param>
        /// <param name="e">Event arguments.</param>
        private static void ProgrammingInterface_ProgrammerConnected(object sender, EventArgs e)
        {
            // The event is set before the IsOpen check, so the wait in Connect ends even when the
            // device is not open. In that case activeProgrammer is not updated and no connected
            // event is raised.
            connectReceivedEvent.Set();
            var programmer = sender as IProgrammer;
            if (programmer.IsOpen)
            {
                activeProgrammer = programmer;
                // Subscribers are notified on a separate task, so the device's event thread is not
                // blocked by their work.
                Task.Factory.StartNew(() =>
                {
                    RaiseProgrammerConnected(programmer);
                });
            }
        }

        /// <summary>
        /// Programming interface disconnected callback function.
        /// </summary>
        /// <param name="sender">ProgrammingInteface returned.</param>
        /// <param name="e">Event arguments.</param>
        private static void ProgrammingInterface_ProgrammerDisconnected(object sender, EventArgs e)
        {
            // Clearing the signal here means a later wait in Connect cannot be satisfied by a
            // connected event raised before this disconnect.
            connectReceivedEvent.Reset();
            RaisePIRemoved(activeProgrammer);
        }

        /// <summary>
        /// Programming interface reconnected callback function.
        /// </summary>
        /// <param name="sender">ProgrammingInteface returned.</param>
        /// <param name="e">Event arguments.</param>
        private static void ProgrammingInterface_ProgrammerReconnected(object sender, EventArgs e)
        {
            // Reconnection also releases a pending wait in Connect, so a reconnect during
            // connection counts as a received signal.
            connectReceivedEvent.Set();
            var programmer = sender as IProgrammer;
            if (programmer.IsOpen)
            {
                activeProgrammer = programmer;
                Task.Factory.StartNew(() =>
                {
                    RaiseProgrammerReconnected(programmer);
                });
            }
        }

        /// <summary>
        /// Helper method to raise the PI changes event.
        /// </summary>
        /// <param name="pichangeType">PIChangeType detected.</param>
        private static void RaiseChangesDetected(ApplicationConstants.PIChangeType pichangeType)
        {
            if (ProgrammingInterfacesChanged != null)
            {
                // This is invoked on the thread that detected the change, often a WMI or scan
                // thread, not the UI thread.
                ProgrammingInterfacesChanged(pichangeType);
            }
        }

        /// <summary>
        /// Pprogrammer connection failed.
        /// </summary>
        /// <param name="programmer">Programmer that failed to connect.</param>
        private static void RaiseConnectionFailed(IProgrammer programmer)
        {
            if (onConnectionFailed != null)
            {
                onConnectionFailed(programmer);
            }
        }

        /// <summary>
        /// Programmer disconnection.
        /// </summary>
        /// <param name="sender">Programmer that is removed.</param>
        private static void RaisePIRemoved(object sender)
        {
            if (onActiveProgrammerRemoved != null)
            {
                onActiveProgrammerRemoved(sender as IProgrammer);
            }
        }

        /// <summary>
        /// Register to detect any USB event (USB Removal and USB Insertion).
        /// </summary>
        private static void RegisterUSBEventHandler()
        {
            // The removal watcher is created first and the insertion watcher second. Both use the
            // same scope, which must already exist.
            AddRemoveUSBHandler();
            AddInsertUSBHandler();
        }

        /// <summary>
        /// Scan the Dali Dip devices.
        /// </summary>
        private static void ScanDaliUnits(bool rescanAll)
        {
            lock (lockScanDaliUnit)
            {
                scannedDaliUnits = DaliUSBDeviceManager.ScanUSBDevices(activeProgrammer, rescanAll);
                foreach (var newPI in scannedDaliUnits)
                {
                    // An instance already in the list is replaced in the same slot. Bound views
                    // then see a replacement rather than a remove followed by an add, and the list
                    // order is kept. Contains relies on the IProgrammer equality of the instances.
                    if (programmingInterfaces.Contains(newPI))
                    {
                        programmingInterfaces[programmingInterfaces.IndexOf(newPI)] = newPI;
                    }
                    else
                    {
                        (newPI as IProgrammer).IsPreferredDeviceCallBack(IsPreferredDevice);
                        programmingInterfaces.Add(newPI);
                    }
                }

                // Stale entries are collected first and removed afterwards, because changing an
                // ObservableCollection while enumerating it throws.
                List<IProgrammer> pisToBeRemoved = new List<IProgrammer>();
                foreach (var pitoberemoved in programmingInterfaces.Where(x => x.InterfaceType == ApplicationConstants.ProgInterfaceType.DALIUSB || x.InterfaceType == ApplicationConstants.ProgInterfaceType.DALIUSBOLD))
                {
                    if (!scannedDaliUnits.Any(x => x.DeviceID == pitoberemoved.DeviceID))
                    {
                        pisToBeRemoved.Add(pitoberemoved);
                    }
                }

                foreach (var pitodelete in pisToBeRemoved)
                {
                    programmingInterfaces.Remove(pitodelete);
                }

                if (activeProgrammer != null)
                {
                    if (activeProgrammer.InterfaceType == ApplicationConstants.ProgInterfaceType.DALIUSB || activeProgrammer.InterfaceType == ApplicationConstants.ProgInterfaceType.DALIUSBOLD)
                    {
                        if (scannedDaliUnits.Any(x => x.DeviceID == activeProgrammer.DeviceID))
                        {
                            // activeProgrammer is switched to the freshly scanned instance of the
                            // same device. It is reconnected only when it reports not connected or
                            // power off.
                            activeProgrammer = scannedDaliUnits.First(x => x.DeviceID == activeProgrammer.DeviceID);
                            if (activeProgrammer != null)
                            {
                                if (!activeProgrammer.IsConnected || !activeProgrammer.IsPowerOn)
                                {
                                    Connect(activeProgrammer);
                                }
                            }
                        }
                        else
                        {
                            // The device is gone from the scan, but activeProgrammer keeps the old
                            // instance. Only the removal event is raised.
                            RaisePIRemoved(activeProgrammer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scan the NFC devices.
        /// </summary>
        private static void ScanNFCUnits(bool rescanAll)
        {
            lock (lockScanNFCUnit)
            {
                // The NFC scan ignores rescanAll. Entries already in the list are kept and not
                // replaced, unlike the DALI and OT scans.
                scannedNFCUnits = NFCUSBDeviceManager.ScanUSBDevices(activeProgrammer);

                foreach (var newPI in scannedNFCUnits)
                {
                    if (!programmingInterfaces.Contains(newPI))
                    {
                        (newPI as IProgrammer).IsPreferredDeviceCallBack(IsPreferredDevice);
                        programmingInterfaces.Add(newPI);
                    }

                    // The DeviceID check here is case-insensitive and calls the device's own
                    // Connect directly. The block below matches case-sensitively and goes through
                    // Connect(), which waits for the connected signal.
                    if (activeProgrammer != null && string.Compare(activeProgrammer.DeviceID, newPI.DeviceID, true) == 0)
                    {
                        activeProgrammer.Connect();
                    }
                }

                List<IProgrammer> pisToBeRemoved = new List<IProgrammer>();
                foreach (var pitoberemoved in programmingInterfaces.Where(x => x.InterfaceType == ApplicationConstants.ProgInterfaceType.NFC))
                {
                    if (!scannedNFCUnits.Any(x => x.DeviceID == pitoberemoved.DeviceID))
                    {
                        pisToBeRemoved.Add(pitoberemoved);
                    }
                }

                foreach (var pitodelete in pisToBeRemoved)
                {
                    programmingInterfaces.Remove(pitodelete);
                }

                if (activeProgrammer != null && activeProgrammer.InterfaceType == ApplicationConstants.ProgInterfaceType.NFC)
                {
                    if (scannedNFCUnits.Any(x => x.DeviceID == activeProgrammer.DeviceID))
                    {
                        activeProgrammer = scannedNFCUnits.First(x => x.DeviceID == activeProgrammer.DeviceID);
                        if (activeProgrammer != null)
                        {
                            Connect(activeProgrammer);
                        }
                    }
                    else
                    {
                        RaisePIRemoved(activeProgrammer);
                    }
                }
            }
        }

        /// <summary>
        /// Scan the OT programming device.
        /// </summary>
        private static void ScanOTProgrammers(bool rescanAll)
        {
            lock (lockScanOTUnit)
            {
                scannedOTProgrammerUnits = OTDevicesManager.ScanOTDevices(activeProgrammer, rescanAll);

                // A null OT scan result leaves all existing CI4 entries and the active programmer
                // untouched.
                if (scannedOTProgrammerUnits == null)
                {
                    return;
                }

                foreach (var newPI in scannedOTProgrammerUnits)
                {
                    if (programmingInterfaces.Contains(newPI))
                    {
                        programmingInterfaces[programmingInterfaces.IndexOf(newPI)] = newPI;
                    }
                    else
                    {
                        newPI.IsPreferredDeviceCallBack(IsPreferredDevice);
                        programmingInterfaces.Add(newPI);
                    }
                }

                List<IProgrammer> pisTobeRemoved = new List<IProgrammer>();
                foreach (var pitoberemoved in programmingInterfaces.Where(x => x.InterfaceType == ApplicationConstants.ProgInterfaceType.CI4))
                {
                    if (!scannedOTProgrammerUnits.Any(x => x.DeviceID == pitoberemoved.DeviceID))
                    {
                        pisTobeRemoved.Add(pitoberemoved);
                    }
                }

                // OT entries that disappeared are disposed before they leave the list. DALI and
                // NFC entries are only removed.
                foreach (var pitodelete in pisTobeRemoved)
                {
                    pitodelete.Dispose();
                    programmingInterfaces.Remove(pitodelete);
                }

                if (activeProgrammer != null && activeProgrammer.InterfaceType == ApplicationConstants.ProgInterfaceType.CI4)
                {
                    if (scannedOTProgrammerUnits.Any(x => x.DeviceID == activeProgrammer.DeviceID))
                    {
                        activeProgrammer = scannedOTProgrammerUnits.First(x => x.DeviceID == activeProgrammer.DeviceID);
                        // A CI4 active programmer is always reconnected after a scan that still
                        // finds it, whatever its current state.
                        Connect(activeProgrammer);
                    }
                    else
                    {
                        RaisePIRemoved(activeProgrammer);
                    }
                }
            }
        }

        /// <summary>
        /// A function called when there is a new USB device is added to the connection.
        /// </summary>
        /// <param name="sender">WMI event.</param>
        /// <param name="e">WMI event arguments</param>
        private static void USBAdded(object sender, EventArrivedEventArgs e)
        {
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
                // Clearing the last removed device lets a later unplug of the same device pass the
                // repeat check.
                lastUSBRemovedDevice = string.Empty;

                string device;
                if (IsDaliDeviceType(e, out device))
                {
                    // Several WMI events can carry the same Dependent string for one insertion.
                    // Only the first one, compared case-insensitively, starts a rescan.
                    if (string.Compare(device, lastUSBAddedDevice, true) == 0)
                    {
                        return;
                    }

                    if (IsDuplicationInstance(device))
                    {
                        return;
                    }

                    lastUSBAddedDevice = device;
                    ScanDaliUnits(false);
                    RaiseChangesDetected(ApplicationConstants.PIChangeType.Added);
                }
                else if (IsOTDeviceType(e, out device))
                {
                    if (string.Compare(device, lastUSBAddedDevice, true) == 0)
                    {
                        return;
                    }

                    if (IsDuplicationInstance(device))
                    {
                        return;
                    }

                    lastUSBAddedDevice = device;
                    ScanOTProgrammers(false);
                    RaiseChangesDetected(ApplicationConstants.PIChangeType.Added);
                }
                else if (IsNFCDeviceType(e, out device))
                {
                    // NFC events are compared by their VID/PID or Bluetooth key rather than the
                    // full string, so differing instance suffixes of one dongle count as a single
                    // event.
                    if (CompareNFCDeviceUSBConnectionString(device, lastUSBAddedDevice))
                    {
                        return;
                    }

                    lastUSBAddedDevice = device;
                    ScanNFCUnits(false);
                    RaiseChangesDetected(ApplicationConstants.PIChangeType.Added);
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }

        /// <summary>
        /// A function called when any USB device is removed from the connection.
        /// </summary>
        /// <param name="sender">WMI event.</param>
        /// <param name="e">WMI event arguments</param>
        private static void USBRemoved(object sender, EventArrivedEventArgs e)
        {
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
                // Clearing the last added device lets a later re-plug of the same device pass the
                // repeat check.
                lastUSBAddedDevice = string.Empty;

                string device;
                if (IsDaliDeviceType(e, out device))
                {
                    if (string.Compare(device, lastUSBRemovedDevice, true) == 0)
                    {
                        return;
                    }

                    if (IsDuplicationInstance(device))
                    {
                        return;
                    }

                    lastUSBRemovedDevice = device;
                    ScanDaliUnits(false);
                    RaiseChangesDetected(ApplicationConstants.PIChangeType.Removed);
                }
                else if (IsOTDeviceType(e, out device))
                {
                    if (string.Compare(device, lastUSBRemovedDevice, true) == 0)
                    {
                        return;
                    }

                    if (IsDuplicationInstance(device))
                    {
                        return;
                    }

                    lastUSBRemovedDevice = device;

                    ScanOTProgrammers(false);
                    RaiseChangesDetected(ApplicationConstants.PIChangeType.Removed);
                }
                else if (IsNFCDeviceType(e, out device))
                {
                    if (CompareNFCDeviceUSBConnectionString(device, lastUSBRemovedDevice))
                    {
                        return;
                    }

                    lastUSBRemovedDevice = device;
                    ScanNFCUnits(false);
                    RaiseChangesDetected(ApplicationConstants.PIChangeType.Removed);
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }

        #endregion Private Methods
    }
}
