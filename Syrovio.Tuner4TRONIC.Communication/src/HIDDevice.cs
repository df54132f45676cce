/*
 * Opens a USB HID interface as a pair of asynchronous file streams, reads input reports in a
 * continuous loop, writes output reports, and finds matching devices through the Windows SetupDi
 * enumeration. FindDevice, ScanDevices, ScanSpecifiedDevice and ResetConnection each walk the
 * present HID interfaces, keep the paths that contain the vid_/pid_ text built from DaliConstants,
 * and call Initialize on a device object. Initialize opens three handles, reads the report lengths
 * from the HID capabilities, queues the first BeginRead and raises OnDeviceAdded. Each
 * ReadCompleted passes a report through CreateInputReport and HandleDataReceived, which subclasses
 * override, and then queues the next read. An IOException in that loop disposes the device and
 * tries to reopen the same path, raising OnReconnectDali on success or OnDeviceRemoved otherwise.
 */
using Microsoft.Win32.SafeHandles;
using Syrovio.Tools.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// The base class owns the handles and streams, and disposing it releases them. Subclasses
    /// supply CreateInputReport, HandleDataReceived and HandleDeviceRemoved.
    /// </summary>
    public abstract class HIDDevice : Win32Usb, IDisposable
    {
        /// <summary>
        /// Caps the reopen attempts in ReadCompleted. An attempt repeats only when Dispose or
        /// ResetConnection throws, because any attempt that returns ends the loop.
        /// </summary>
        private const int MAX_RECONNECT_RETRY_COUNT = 3;
        // if the _OnDeviceAdded event is about to be raised before the attaching event handler is executed. The delegate's invocation list is not null but empty.
        // Therefore, store a local flag to determine whether the event should be invoked or not.
        private EventHandler _OnDeviceAdded;

        public event EventHandler OnDeviceAdded
        {
            add
            {
                // Lock-free subscribe. The new handler is combined into a snapshot, and
                // CompareExchange publishes the result. If another thread changed the field in the
                // meantime, CompareExchange returns that newer list and the loop retries on it, so
                // no concurrent add or remove is lost.
                EventHandler lOnDeviceAdded;
                EventHandler lCurrentOnDeviceAdded = _OnDeviceAdded;
                do
                {
                    lOnDeviceAdded = lCurrentOnDeviceAdded;
                    EventHandler lNewOnDeviceAdded = (EventHandler)Delegate.Combine(lOnDeviceAdded, value);
                    lCurrentOnDeviceAdded = System.Threading.Interlocked.CompareExchange(ref _OnDeviceAdded, lNewOnDeviceAdded, lOnDeviceAdded);
                } while (lCurrentOnDeviceAdded != lOnDeviceAdded);
                // A device opened before anyone subscribed still reports its arrival. Initialize
                // sets IsNewlyArrived, and RaiseOnDeviceAdded clears it only when a handler was
                // present, so the first subscriber receives the event once.
                if (IsNewlyArrived)
                {
                    //since on device added in HIDDevice is only for attaching new hid device and is different with any other generic event (
                    //  which can be invoked any times, an event triggered ealier then attaching event handler was actually occured). 
                    RaiseOnDeviceAdded();
                }
            }
            remove
            {
                // Same retry loop as add, but with Delegate.Remove. Removing a handler that was
                // never attached leaves the list unchanged.
                EventHandler lOnDeviceAdded;
                EventHandler lCurrentOnDeviceAdded = _OnDeviceAdded;
                do
                {
                    lOnDeviceAdded = lCurrentOnDeviceAdded;
                    EventHandler lNewOnDeviceAdded = (EventHandler)Delegate.Remove(lOnDeviceAdded, value);
                    lCurrentOnDeviceAdded = System.Threading.Interlocked.CompareExchange(ref _OnDeviceAdded, lNewOnDeviceAdded, lOnDeviceAdded);
                } while (lCurrentOnDeviceAdded != lOnDeviceAdded);
            }
        }
        /// <summary>
        /// Raised from ReadCompleted after the device could not be reopened, once
        /// HandleDeviceRemoved and Dispose have run.
        /// </summary>
        public event EventHandler OnDeviceRemoved;
        /// <summary>
        /// Raised from ReadCompleted after ResetConnection reopened the same path, following a 300
        /// ms pause on the callback thread.
        /// </summary>
        public event EventHandler OnReconnectDali;

        /// <summary>
        /// Set only by a successful Initialize and not cleared by Dispose, so ResetConnection can
        /// look up the same interface again after a read failure.
        /// </summary>
        string devicePathName;
        public string DevicePathName
        {
            get { return devicePathName; }
            set { devicePathName = value; }
        }

        /// <summary>
        /// Holds the dispose argument of the latest Initialize call. ScanDevices passes false for
        /// the unit matching activeDaliUnit, and ResetConnection always passes false.
        /// </summary>
        public bool DisposeOnInit { get; set; }

        /// <summary>
        /// True from the end of a successful Initialize until Dispose. ScanDevices and
        /// ScanSpecifiedDevice reopen an existing object only while this is false.
        /// </summary>
        bool isDeviceOpen;
        /// <summary>
        /// This property returns true when the deviceis inseted and available.
        /// </summary>
        public bool IsOpen
        {
            get { return isDeviceOpen; }
        }

        /// <summary>
        /// Byte length of one input report, read from HidP_GetCaps. Each BeginRead uses it as both
        /// the buffer size and the read count, and it stays zero until Initialize succeeds.
        /// </summary>
        int m_nInputReportLength;
        public int InputReportLength { get { return m_nInputReportLength; } }

        /// <summary>
        /// Byte length of one output report. OutputReport sizes its buffer from this value, so
        /// reports must be created after Initialize.
        /// </summary>
        int m_nOutputReportLength;
        public int OutputReportLength { get { return m_nOutputReportLength; } }

        /// <summary>
        /// Async streams over readHandle and writeHandle. A null m_oFileRead stops the read loop,
        /// and a null m_oFileWrite makes Write do nothing.
        /// </summary>
        FileStream m_oFileRead;
        FileStream m_oFileWrite;
        /// <summary>
        /// Opened with no access rights and used only to query the HID capabilities. Reads and
        /// writes go through the other two handles.
        /// </summary>
        SafeFileHandle connectionHandle;
        SafeFileHandle readHandle;
        SafeFileHandle writeHandle;

        /// <summary>
        /// Set by Initialize and cleared by RaiseOnDeviceAdded once a handler has received the
        /// arrival.
        /// </summary>
        public bool IsNewlyArrived
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether the device matches the given path
        /// </summary>
        /// <param name="devicePathName"></param>
        /// <param name="parName"></param>
        /// <returns></returns>
        public static bool DeviceNameMatch(string devicePathName, string parName)
        {
            // parName must not be null. An empty parName matches every non-null path, because
            // IndexOf of an empty string returns 0.
            string lExpectedDeviceID = parName.ToLower();
            int lmIndexOfVidPid = -1;

            if (devicePathName != null)
            {
                string lHidPathName = devicePathName.ToLower();
                String checkStr = "deviceid";
                lmIndexOfVidPid = lExpectedDeviceID.IndexOf(checkStr);

                // The text after the keyword is kept only when the keyword occurs after the first
                // character. At index 0 the whole lowered parName is used.
                if (lmIndexOfVidPid > 0)
                {
                    lmIndexOfVidPid = lmIndexOfVidPid + checkStr.Length;
                    lExpectedDeviceID = lExpectedDeviceID.Substring(lmIndexOfVidPid, lExpectedDeviceID.Length - lmIndexOfVidPid);
                }

                // Example: for "x DeviceID=ab#cd", the kept text "=ab#cd" is stripped to "abcd". A
                // path "\\?\hid#ab#cd" strips to "hidabcd", which contains it, so the two match.
                lExpectedDeviceID = lExpectedDeviceID.Replace("\\", "").Replace("\"", "").Replace("?", "").Replace("#", "").Replace("=", "");
                lmIndexOfVidPid = lHidPathName.Replace("\\", "").Replace("\"", "").Replace("?", "").Replace("#", "").Replace("=", "").IndexOf(lExpectedDeviceID);

            }
            // A null devicePathName leaves the index at -1, so the method returns false.
            return (lmIndexOfVidPid != -1);
        }

        /// <summary>
        /// Determines whether this device matches the given path
        /// </summary>
        /// <param name="parName"></param>
        /// <returns></returns>
        public bool DeviceNameMatch(string parName)
        {
            return DeviceNameMatch(devicePathName, parName);
        }

        /// <summary>
        /// Searches for our device, using the passed vendor and product IDs in the passed type
        /// </summary>
        /// <param name="nVid"></param>
        /// <param name="nPid"></param>
        /// <param name="oType"></param>
        /// <returns></returns>
        public static HIDDevice FindDevice(int nVid, int nPid, Type oType, ref bool MultipleDaliMagicFound, ref string[] devicePaths)
        {
            // Collects every matching path seen before the loop ends or returns, and is copied
            // into devicePaths in the finally block.
            List<string> deviceInfos = new List<string>();
            string strDevicePath = string.Empty;
            //construct the devID string
            string strDevID = string.Format("vid_{0:x4}&pid_{1:x4}", DaliConstants.VID, DaliConstants.PID);
            Guid oGuid = HIDGuid;

            bool bDeviceFound = false;
            // Lists only devices currently present that expose the HID interface class. The list
            // handle is released in the finally block.
            IntPtr hInfoSet = SetupDiGetClassDevs(ref oGuid, null, IntPtr.Zero, C_DIGCF_PRESENT | C_DIGCF_DEVICEINTERFACE);
            try
            {
                DeviceInterfaceData oInterface = new DeviceInterfaceData();
                oInterface.Size = Marshal.SizeOf(oInterface);

                int nCount = 0;
                HIDDevice oDev = null;

                // nCount is the interface index. It must advance on every path through the loop,
                // including each continue, or the same interface is returned again.
                while (SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref oGuid, (uint)nCount, ref oInterface))
                {
                    //check the devID string
                    strDevicePath = GetDevicePath(hInfoSet, ref oInterface);
                    if (strDevicePath.IndexOf(strDevID) >= 0)
                    {
                        deviceInfos.Add(strDevicePath);
                        // Only the first match is opened. oType needs a public parameterless
                        // constructor and must derive from HIDDevice; otherwise Initialize is
                        // called on null, and the catch treats it like a failed open.
                        if (!bDeviceFound)
                        {
                            try
                            {
                                oDev = Activator.CreateInstance(oType) as HIDDevice;
                                oDev.Initialize(strDevicePath, true);
                            }
                            catch
                            {
                                //seems like we had issue connecting
                                bDeviceFound = true;
                                // A failed open still counts as the first device found, so a
                                // second match reports multiple devices even though nothing was
                                // opened.
                                oDev = null;
                                ++nCount;
                                continue;
                            }
                            bDeviceFound = true;
                        }
                        else
                        {
                            // A second match sets the flag, disposes the first device and returns
                            // null. devicePaths then holds only the two paths seen so far.
                            MultipleDaliMagicFound = true;
                            if (oDev != null)
                            {
                                oDev.Dispose();
                            }
                            return null;
                        }
                    }
                    ++nCount;
                }
                return oDev;
            }
            catch (Exception e)
            {
                // Any other failure, including a SetupDi error, is rethrown as HIDDeviceException
                // carrying the full exception text.
                throw HIDDeviceException.GenerateError(e.ToString());
            }
            finally
            {
                // When no path matched, devicePaths is left as the caller passed it.
                if (deviceInfos != null && deviceInfos.Count > 0)
                {
                    devicePaths = deviceInfos.ToArray();
                }

                SetupDiDestroyDeviceInfoList(hInfoSet);
            }
        }

        /// <summary>
        /// Refreshes scannedDevices in place and never removes entries. Every entry is first marked
        /// not found, then each present matching interface is paired by path with an entry or a new
        /// object. Entries still not found afterwards were absent, or failed to open with an error
        /// other than a file-creation failure.
        /// </summary>
        public static IList<IDaliUnit> ScanDevices(string nVid, string nPid, System.Type oType, ref IList<IDaliUnit> scannedDevices, bool refresh, IDaliUnit activeDaliUnit)
        {
            if (scannedDevices == null)
            {
                scannedDevices = new List<IDaliUnit>();
            }
            else
            {
                foreach (IDaliUnit device in scannedDevices)
                {
                    device.DeviceFound = false;
                }
            }
            string strDevicePath = string.Empty;
            //construct the devID string
            string strDevID = string.Format("vid_{0:x4}&pid_{1:x4}", DaliConstants.VID, DaliConstants.PID);
            Guid oGuid = HIDGuid;

            IntPtr hInfoSet = SetupDiGetClassDevs(ref oGuid, null, IntPtr.Zero, C_DIGCF_PRESENT | C_DIGCF_DEVICEINTERFACE);
            try
            {
                DeviceInterfaceData oInterface = new DeviceInterfaceData();
                oInterface.Size = Marshal.SizeOf(oInterface);

                int nCount = 0;
                HIDDevice oDev = null;

                while (SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref oGuid, (uint)nCount, ref oInterface))
                {
                    //check the devID string
                    strDevicePath = GetDevicePath(hInfoSet, ref oInterface);

                    if (strDevicePath.IndexOf(strDevID) >= 0)
                    {
                        bool flgNewDeviceAdded = false;

                        try
                        {
                            // Entries are looked up by exact, case-sensitive path.
                            IDaliUnit sDevice = scannedDevices.Where(x => x.DevicePathName == strDevicePath).FirstOrDefault();
                            if (scannedDevices.Any(x => x.DevicePathName == strDevicePath && x.DeviceFound))
                            {
                                continue;
                            }

                            if (!string.IsNullOrEmpty(strDevicePath))
                            {
                                // An unknown or closed device goes through the open path below. An
                                // already open one is only marked found and announced again in the
                                // else branch.
                                if (sDevice == null || (sDevice != null && !sDevice.IsOpen))
                                {
                                    if (sDevice == null)
                                    {
                                        flgNewDeviceAdded = true;
                                        //create a device object
                                        oDev = Activator.CreateInstance(oType) as HIDDevice;
                                    }
                                    else
                                    {
                                        oDev = (HIDDevice)sDevice;
                                    }

                                    // An existing closed entry is reopened only when refresh is
                                    // true. Otherwise it is marked found and accessible without
                                    // being reopened.
                                    if (refresh || flgNewDeviceAdded)
                                    {
                                        // The unit whose DeviceID equals this path, ignoring case,
                                        // is opened with dispose false; every other unit is opened
                                        // with true.
                                        if (activeDaliUnit != null && string.Compare(activeDaliUnit.DeviceID, strDevicePath, true) == 0)
                                        {
                                            oDev.Initialize(strDevicePath, false);
                                        }
                                        else
                                        {
                                            oDev.Initialize(strDevicePath, true);
                                        }
                                    }

                                    IDaliUnit tDevice = (oDev as IDaliUnit);
                                    tDevice.DeviceFound = true;
                                    tDevice.Accessible = true;


                                    if (flgNewDeviceAdded)
                                    {
                                        scannedDevices.Add(tDevice);
                                    }
                                }
                                else
                                {
                                    //IDaliUnit sDevice should be HIDDevice type object
                                    HIDDevice tDev = (HIDDevice)sDevice;
                                    sDevice.DeviceFound = true;
                                    // Invokes the OnDeviceAdded handlers if any are attached, and
                                    // then clears IsNewlyArrived.
                                    tDev.RaiseOnDeviceAdded();
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Initialize throws this text, prefixed with "Msg:", when any of its
                            // three handles is invalid. The device then stays in the list as found
                            // but not accessible.
                            if (e.Message.Contains("Failed to create device file"))
                            {
                                IDaliUnit sDevice = oDev as IDaliUnit;
                                sDevice.DeviceFound = true;
                                sDevice.Accessible = false;
                                if (flgNewDeviceAdded)
                                {
                                    scannedDevices.Add(sDevice);
                                }
                            }
                            else
                            {
                                // Any other failure leaves the entry unmarked and the new object
                                // unlisted, and the scan moves on.
                                oDev = null;
                            }

                            ++nCount;
                            continue;
                        }
                    }
                    ++nCount;
                }

                return scannedDevices;
            }
            catch (Exception e)
            {
                throw HIDDeviceException.GenerateError(e.ToString());
            }
            finally
            {
                SetupDiDestroyDeviceInfoList(hInfoSet);
            }
        }

        /// <summary>
        /// Opens only the first present interface whose path passes DeviceNameMatch against
        /// deviceID, and adds it to scannedDevices if it is new. Unlike ScanDevices, it does not
        /// touch DeviceFound or Accessible.
        /// </summary>
        public static IList<IDaliUnit> ScanSpecifiedDevice(string nVid, string nPid, System.Type oType, string deviceID, ref IList<IDaliUnit> scannedDevices)
        {
            if (scannedDevices == null)
            {
                scannedDevices = new List<IDaliUnit>();
            }
            string strDevicePath = string.Empty;
            //construct the devID string
            string strDevID = string.Format("vid_{0:x4}&pid_{1:x4}", DaliConstants.VID, DaliConstants.PID);
            Guid oGuid = HIDGuid;

            IntPtr hInfoSet = SetupDiGetClassDevs(ref oGuid, null, IntPtr.Zero, C_DIGCF_PRESENT | C_DIGCF_DEVICEINTERFACE);
            try
            {
                DeviceInterfaceData oInterface = new DeviceInterfaceData();
                oInterface.Size = Marshal.SizeOf(oInterface);

                int nCount = 0;
                HIDDevice oDev = null;

                while (SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref oGuid, (uint)nCount, ref oInterface))
                {
                    //check the devID string
                    strDevicePath = GetDevicePath(hInfoSet, ref oInterface);
                    if (strDevicePath.IndexOf(strDevID) >= 0)
                    {
                        try
                        {
                            IDaliUnit sDevice = scannedDevices.Where(x => x.DevicePathName == strDevicePath).FirstOrDefault();

                            // The break below ends the scan at the first match, whether that
                            // device was opened now or was already open.
                            if (!string.IsNullOrEmpty(strDevicePath) && HIDDevice.DeviceNameMatch(strDevicePath, deviceID))
                            {
                                if (sDevice == null || !sDevice.IsOpen)
                                {
                                    bool flgDeviceFound = false;
                                    if (sDevice == null)
                                    {
                                        flgDeviceFound = true;
                                        //create a device object
                                        oDev = Activator.CreateInstance(oType) as HIDDevice;
                                    }
                                    else
                                    {
                                        oDev = (HIDDevice)sDevice;
                                    }

                                    oDev.Initialize(strDevicePath, true);

                                    /* Scan for add new device information when found a new device not in the project */
                                    IDaliUnit tDevice = (oDev as IDaliUnit);

                                    if (flgDeviceFound)
                                    {
                                        scannedDevices.Add(tDevice);
                                    }
                                }
                                break;
                            }
                        }
                        catch
                        {
                            // A failed open skips that interface, so another interface matching
                            // deviceID can still be tried.
                            oDev = null;
                            ++nCount;
                            continue;
                        }
                    }
                    ++nCount;
                }

                return scannedDevices;
            }
            catch (Exception e)
            {
                throw HIDDeviceException.GenerateError(e.ToString());
            }
            finally
            {
                SetupDiDestroyDeviceInfoList(hInfoSet);
            }
        }

        /// <summary>
        /// Releases the device and suppresses finalization
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, which skips the FileStreams and releases only the three
        /// handles.
        /// </summary>
        ~HIDDevice()
        {
            Dispose(false);
        }

        /// <summary>
        /// Initializes the USB HID device. After construction, before usage
        /// </summary>
        /// <param name="strPath"></param>
        public void Initialize(string strPath, bool dispose)
        {
            DisposeOnInit = dispose;

            //create the 3 required handles
            connectionHandle = FileIO.CreateFile(strPath, 0, FileIO.FILE_SHARE_READ | FileIO.FILE_SHARE_WRITE, (uint)IntPtr.Zero, FileIO.OPEN_EXISTING, 0, 0);

            // FILE_FLAG_OVERLAPPED is needed because this handle is wrapped in a FileStream opened
            // with isAsync true.
            readHandle = FileIO.CreateFile(strPath, GENERIC_READ, FileIO.FILE_SHARE_READ | FileIO.FILE_SHARE_WRITE, (uint)IntPtr.Zero, FileIO.OPEN_EXISTING, FileIO.FILE_FLAG_OVERLAPPED, 0);

            if (readHandle.IsInvalid)
            {
                LogBook.Add(LogCategory.None, LogType.Warn, "Read Handle is invalid");
            }

            // Only read sharing is granted, so while this handle is open, another open that
            // requests write access to the device fails.
            writeHandle = FileIO.CreateFile(strPath, GENERIC_WRITE, FileIO.FILE_SHARE_READ, (uint)IntPtr.Zero, FileIO.OPEN_EXISTING, FileIO.FILE_FLAG_OVERLAPPED, 0);

            if (writeHandle.IsInvalid)
            {
                LogBook.Add(LogCategory.None, LogType.Warn, "Write Handle is invalid");
            }

            // All three handles must be valid. Otherwise the else branch throws "Failed to create
            // device file", the text ScanDevices looks for.
            if (!connectionHandle.IsInvalid && !readHandle.IsInvalid && !writeHandle.IsInvalid)
            {
                //Set the device path
                DevicePathName = strPath;

                IntPtr lpData;
                lpData = new IntPtr();

                // The preparsed data is needed only for HidP_GetCaps.
                if (HidD_GetPreparsedData(connectionHandle, ref lpData))
                {
                    try
                    {
                        HidCaps oCaps;
                        HidP_GetCaps(lpData, out oCaps);

                        m_nInputReportLength = oCaps.InputReportByteLength;
                        m_nOutputReportLength = oCaps.OutputReportByteLength;

                        // Each stream's buffer holds exactly one report, and isAsync true matches
                        // the overlapped handles.
                        m_oFileRead = new FileStream(readHandle, FileAccess.Read, m_nInputReportLength, true);

                        m_oFileWrite = new FileStream(writeHandle, FileAccess.Write, m_nOutputReportLength, true);

                        // The first read is queued before the flags are set, so a report can reach
                        // HandleDataReceived while IsOpen is still false.
                        BeginAsyncRead();

                        RegisterForDeviceNotifications(IntPtr.Zero);

                        IsNewlyArrived = true;
                        isDeviceOpen = true;
                    }
                    catch (Exception e)
                    {
                        LogBook.Add(LogType.Warn, e);
                        throw HIDDeviceException.GenerateWithWinError("Failed to get the detailed data from the hid.");
                    }
                    finally
                    {
                        // The preparsed data is freed on every exit; IsOpen and OnDeviceAdded
                        // follow only when the streams and the first read were set up.
                        HidD_FreePreparsedData(ref lpData);
                    }
                    // Announces the device now if handlers are attached; otherwise IsNewlyArrived
                    // stays true for the add accessor.
                    RaiseOnDeviceAdded();
                    return;
                }
                // The handles stay assigned and are released by the next Dispose.
                throw HIDDeviceException.GenerateWithWinError("GetPreparsedData failed");
            }
            else
            {
                isDeviceOpen = false;
                connectionHandle = null;

                throw HIDDeviceException.GenerateWithWinError("Failed to create device file");
            }
        }

        /// <summary>
        /// Registers to receive notifications
        /// </summary>
        /// <param name="Handle"></param>
        public void RegisterForDeviceNotifications(IntPtr Handle)
        {
            // Passes the HID interface class GUID. Initialize calls this with IntPtr.Zero.
            registerForDeviceNotifications(Handle, HIDGuid);
        }


        /// <summary>
        /// Dispose of everything
        /// </summary>
        /// <remarks>
        /// impelemntation of the ability to dispose off the device, for a more consise
        /// way to calling close(), or letting the garbage collector do it.
        /// </remarks>
        /// <param name="bDisposing"></param>
        protected virtual void Dispose(bool bDisposing)
        {
            // Exceptions from closing are logged instead of propagating, and the finally block
            // marks the device closed in every case.
            try
            {
                if (bDisposing)
                {
                    //stop the reading
                    if (m_oFileRead != null)
                    {
                        isDeviceOpen = false;

                        //close the read stream
                        m_oFileRead.Close();
                        m_oFileRead.Dispose();
                        // ReadCompleted ignores completions once m_oFileRead is null, so the loop
                        // stops queuing reads.
                        m_oFileRead = null;
                    }
                    if (m_oFileWrite != null)
                    {
                        //close the write stream
                        m_oFileWrite.Close();
                        m_oFileWrite.Dispose();
                        m_oFileWrite = null;
                    }
                }

                // Each handle has its pending I/O cancelled before it is closed, and is set to
                // null so that a second Dispose skips it.
                if (connectionHandle != null && !connectionHandle.IsInvalid)
                {
                    if (!connectionHandle.IsClosed)
                    {
                        FileIO.CancelIo(connectionHandle);
                    }

                    connectionHandle.Close();
                    connectionHandle.Dispose();
                    connectionHandle = null;
                }

                if (readHandle != null && !readHandle.IsInvalid)
                {
                    // When bDisposing is true, closing m_oFileRead has already closed readHandle,
                    // so IsClosed skips CancelIo here.
                    if (!readHandle.IsClosed)
                    {
                        FileIO.CancelIo(readHandle);
                    }

                    readHandle.Close();
                    readHandle.Dispose();
                    readHandle = null;
                }

                if (writeHandle != null && !writeHandle.IsInvalid)
                {
                    if (!writeHandle.IsClosed)
                    {
                        FileIO.CancelIo(writeHandle);
                    }

                    writeHandle.Close();
                    writeHandle.Dispose();
                    writeHandle = null;
                }
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Warn, e);
            }
            finally
            {
                isDeviceOpen = false;
            }
        }

        // override this to return customized input reports.
        public virtual InputReport CreateInputReport()
        {
            // A subclass must override this. ReadCompleted calls SetData on the result, and a null
            // report ends in the general catch there, which disposes the device.
            return null;
        }

        // override this to receive other types of nput reports.
        // watch out for performance issues!
        protected virtual void HandleDataReceived(InputReport oInRep)
        {

        }

        // override this to handle device disconnect
        protected virtual void HandleDeviceRemoved()
        {

        }

        /////////////////////////////////////
        //the flow of events for the reader
        /////////////////////////////////////

        protected void ReadCompleted(IAsyncResult iResult)
        {
            //pass the data to whom ever wants it
            byte[] arrBuf = (byte[])iResult.AsyncState;

            // arrBuf is the array BeginAsyncRead passed as async state; EndRead fills it with up
            // to InputReportLength bytes.
            try
            {
                if (m_oFileRead != null)
                {
                    // EndRead rethrows a failure of the read, which sends control to the
                    // IOException handler below.
                    m_oFileRead.EndRead(iResult);

                    try
                    {
                        // create report based on the data.
                        InputReport oRep = CreateInputReport();
                        oRep.SetData(arrBuf);

                        //pass the report to the external world.
                        HandleDataReceived(oRep);
                    }
                    finally
                    {
                        // The next read is queued even when building or handling the report
                        // throws.
                        BeginAsyncRead();
                    }
                }
            }
            catch (IOException ex)
            {
                LogBook.Add(LogType.Warn, ex);

                // Example: if ResetConnection returns false on the first try, the loop breaks with
                // nCount 0 and isSuccess false, so the removal branch runs. Only exceptions make
                // it try again, up to three times.
                int nCount = 0;
                bool isSuccess = false;
                for (nCount = 0; nCount < MAX_RECONNECT_RETRY_COUNT; nCount++)
                {
                    try
                    {
                        //remove device for further attempts at reconnect
                        Dispose(true);

                        // Reopens the stored path with Initialize(path, false), which also
                        // restarts the read loop and raises OnDeviceAdded.
                        isSuccess = ResetConnection();
                        if (isSuccess && OnReconnectDali != null)
                        {
                            // Blocks this callback thread for 300 ms before OnReconnectDali.
                            Thread.Sleep(300);
                            OnReconnectDali(this, new EventArgs());
                        }
                        break;
                    }
                    catch (Exception v_Exception)
                    {
                        LogBook.Add(LogType.Warn, v_Exception);
                    }
                }

                // Runs when the reopen returned false or every attempt threw. The subclass hook
                // runs first, then the device is disposed and OnDeviceRemoved is raised.
                if (!isSuccess || nCount >= MAX_RECONNECT_RETRY_COUNT)
                {
                    HandleDeviceRemoved();

                    Dispose();
                    isDeviceOpen = false;

                    if (OnDeviceRemoved != null)
                    {
                        OnDeviceRemoved(this, new EventArgs());
                    }
                }
            }
            catch (Exception e)
            {
                // Any other exception, such as a null report from CreateInputReport, disposes the
                // device without raising OnDeviceRemoved.
                LogBook.Add(LogType.Warn, e);
                Dispose();
            }
        }

        /// <summary>
        /// Enumerates the present interfaces again and reopens the one whose path equals
        /// DevicePathName, ignoring case. Returns false when that path is gone or could not be
        /// opened.
        /// </summary>
        private bool ResetConnection()
        {
            bool isOpenResult = false;
            string strDevicePath = string.Empty;
            //construct the devID string
            string strDevID = string.Format("vid_{0:x4}&pid_{1:x4}", DaliConstants.VID, DaliConstants.PID);
            Guid oGuid = HIDGuid;

            IntPtr hInfoSet = SetupDiGetClassDevs(ref oGuid, null, IntPtr.Zero, C_DIGCF_PRESENT | C_DIGCF_DEVICEINTERFACE);
            try
            {
                DeviceInterfaceData oInterface = new DeviceInterfaceData();
                oInterface.Size = Marshal.SizeOf(oInterface);

                int nCount = 0;

                while (SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref oGuid, (uint)nCount, ref oInterface))
                {
                    //check the devID string
                    strDevicePath = GetDevicePath(hInfoSet, ref oInterface);
                    if (strDevicePath.IndexOf(strDevID) >= 0)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(strDevicePath))
                            {
                                if (string.Compare(this.DevicePathName, strDevicePath, true) == 0)
                                {
                                    //filename also match
                                    Initialize(strDevicePath, false);
                                    isOpenResult = true;
                                    break;
                                }
                            }
                        }
                        catch
                        {
                            ++nCount;
                            continue;
                        }
                    }
                    ++nCount;
                }

            }
            catch (Exception e)
            {
                // Enumeration failures surface as HIDDeviceException, which the retry loop in
                // ReadCompleted counts as a failed attempt.
                throw HIDDeviceException.GenerateError(e.ToString());
            }
            finally
            {
                SetupDiDestroyDeviceInfoList(hInfoSet);
            }
            return isOpenResult;
        }

        /// <summary>
        /// Generic write function to send rights to the HID device
        /// </summary>
        /// <param name="oOutRep"></param>
        protected void Write(OutputReport oOutRep)
        {
            try
            {
                if (m_oFileWrite != null)
                {
                    // Writes BufferLength bytes, the length fixed by SetBuffer. A Buffer replaced
                    // through its setter is written only up to that earlier length.
                    m_oFileWrite.Write(oOutRep.Buffer, 0, oOutRep.BufferLength);
                }
            }
            catch (IOException ex)
            {
                // An IOException reaches the caller as HIDDeviceException. Any other exception is
                // logged and the write is dropped.
                LogBook.Add(LogType.Warn, ex);
                //send the problem that the device is no longer available back to the user by issues the exception
                throw new HIDDeviceException("Probably the device was removed");
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Warn, ex);
            }
        }

        // get path with vid/pid and serial number
        private static string GetDevicePath(IntPtr hInfoSet, ref DeviceInterfaceData oInterface)
        {
            uint nRequiredSize = 0;
            // The first call passes no buffer, so it fails and only reports nRequiredSize. The
            // second call fills oDetail.DevicePath.
            if (!SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, IntPtr.Zero, 0, ref nRequiredSize, IntPtr.Zero))
            {
                DeviceInterfaceDetailData oDetail = new DeviceInterfaceDetailData();
                oDetail.Size = 5;
                //weird thing, on x64 apps, this is 8, and an stdapi error says the thing is valid
                //also, on 64 bit, even though this is 8, it is structured as if the size of the object is 5.
                //Hence, the code above will fail a command to get the device path when size is 8. however,
                //when we try again with size 5 it will work perfectly fine. WoW feels almost like
                //it would work like the #pragma/packing in c++.

                if (SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, ref oDetail, nRequiredSize, ref nRequiredSize, IntPtr.Zero))
                {
                    return oDetail.DevicePath;
                }
            }
            return null;
        }

        private void BeginAsyncRead()
        {
            if (m_oFileRead != null)
            {
                // A new array per read keeps the bytes handed to HandleDataReceived from being
                // overwritten by the next read. The same array travels as async state to
                // ReadCompleted.
                byte[] arrBuffer = new byte[m_nInputReportLength];
                m_oFileRead.BeginRead(arrBuffer, 0, m_nInputReportLength, new AsyncCallback(ReadCompleted), arrBuffer);
            }
        }
        private void RaiseOnDeviceAdded()
        {
            // The local copy keeps a concurrent unsubscribe from changing the delegate between the
            // null check and the call.
            EventHandler lOnDeviceAdded = _OnDeviceAdded;
            if (lOnDeviceAdded != null)
            {
                IsNewlyArrived = false;
                lOnDeviceAdded(this, new EventArgs());
            }
        }
    }
}
