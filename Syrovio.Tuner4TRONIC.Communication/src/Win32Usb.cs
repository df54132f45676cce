/*
 * Declares the Win32 functions, structures and constants used to find present HID device
 * interfaces, read their report lengths and register a window for device arrival and removal
 * messages. The HID interface class GUID comes from hid.dll through HIDGuid. setupapi then lists
 * the interfaces of that class and yields each device path. The preparsed data of an opened device
 * feeds HidP_GetCaps and has to be released through HidD_FreePreparsedData afterwards. The
 * structures mirror the native layouts, so their field order and sizes must not change.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Win32 declarations that HIDDevice uses to enumerate the present HID interfaces (setupapi),
    /// to read their report lengths (hid.dll) and to register for device notifications
    /// (user32).
    /// </summary>
    public class Win32Usb
    {
        #region Constants

        /// <summary>Only devices present in the system.</summary>
        protected const uint C_DIGCF_PRESENT = 0x02;

        /// <summary>Devices that expose the given interface class.</summary>
        protected const uint C_DIGCF_DEVICEINTERFACE = 0x10;

        /// <summary>
        /// Standard Win32 access rights for reading and writing a device handle.
        /// </summary>
        protected const uint GENERIC_READ = 0x80000000;

        protected const uint GENERIC_WRITE = 0x40000000;

        /// <summary>
        /// Marks the notification filter as a device interface filter, so ClassGuid selects which
        /// devices are reported.
        /// </summary>
        private const int DEVTYP_DEVICEINTERFACE = 0x05;

        /// <summary>
        /// Tells RegisterDeviceNotification that the handle is a window, so the messages are posted
        /// to that window.
        /// </summary>
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;

        #endregion

        #region Structures

        /// <summary>SP_DEVICE_INTERFACE_DATA</summary>
        [StructLayout(LayoutKind.Sequential)]
        protected struct DeviceInterfaceData
        {
            /// <summary>
            /// Must hold the native size of the structure before SetupDiEnumDeviceInterfaces is
            /// called, or the call fails.
            /// </summary>
            public int Size;
            public Guid InterfaceClassGuid;
            public int Flags;
            public IntPtr Reserved;
        }

        /// <summary>SP_DEVICE_INTERFACE_DETAIL_DATA: the size field and the device path.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        protected struct DeviceInterfaceDetailData
        {
            /// <summary>
            /// Must be set to the native header size the API expects, not to Marshal.SizeOf of this
            /// struct, which includes the 256-character path buffer.
            /// </summary>
            public int Size;
            /// <summary>
            /// A path longer than 255 characters does not fit this inline buffer, because ByValTStr
            /// keeps room for the terminating null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string DevicePath;
        }

        /// <summary>HIDP_CAPS</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        protected struct HidCaps
        {
            public short Usage;
            public short UsagePage;
            /// <summary>
            /// HID report lengths include the report ID byte, so they are one more than the
            /// payload.
            /// </summary>
            public short InputReportByteLength;
            public short OutputReportByteLength;
            public short FeatureReportByteLength;
            /// <summary>
            /// Seventeen reserved shorts keep the later counts at their native offsets.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
            public short[] Reserved;
            public short NumberLinkCollectionNodes;
            public short NumberInputButtonCaps;
            public short NumberInputValueCaps;
            public short NumberInputDataIndices;
            public short NumberOutputButtonCaps;
            public short NumberOutputValueCaps;
            public short NumberOutputDataIndices;
            public short NumberFeatureButtonCaps;
            public short NumberFeatureValueCaps;
            public short NumberFeatureDataIndices;
        }

        /// <summary>DEV_BROADCAST_DEVICEINTERFACE with an empty name.</summary>
        [StructLayout(LayoutKind.Sequential)]
        private class DeviceBroadcastInterface
        {
            public int Size;
            public int DeviceType;
            public int Reserved;
            public Guid ClassGuid;
            /// <summary>
            /// Stands for the first character of the name, which is left empty, so Marshal.SizeOf
            /// covers the header plus one short.
            /// </summary>
            public short Name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The interface class GUID of HID devices.
        /// </summary>
        protected static Guid HIDGuid
        {
            get
            {
                // hid.dll is asked on every read of the property; the GUID is not cached.
                Guid gHid;
                HidD_GetHidGuid(out gHid);
                return gHid;
            }
        }

        #endregion

        #region setupapi.dll

        [DllImport("setupapi.dll", SetLastError = true)]
        protected static extern IntPtr SetupDiGetClassDevs(ref Guid gClass, [MarshalAs(UnmanagedType.LPStr)] string strEnumerator, IntPtr hParent, uint nFlags);

        [DllImport("setupapi.dll", SetLastError = true)]
        protected static extern int SetupDiDestroyDeviceInfoList(IntPtr lpInfoSet);

        /// <summary>
        /// nIndex counts up from zero; the call returns false once no interface is left at that
        /// index.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        protected static extern bool SetupDiEnumDeviceInterfaces(IntPtr lpDeviceInfoSet, nuint nDeviceInfoData, ref Guid gClass, uint nIndex, ref DeviceInterfaceData oInterfaceData);

        /// <summary>
        /// This overload takes a zero buffer and size, so the call can report nRequiredSize; the
        /// struct overload below then fills in the device path.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        protected static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr lpDeviceInfoSet, ref DeviceInterfaceData oInterfaceData, IntPtr lpDeviceInterfaceDetailData, uint nDeviceInterfaceDetailDataSize, ref uint nRequiredSize, IntPtr lpDeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        protected static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr lpDeviceInfoSet, ref DeviceInterfaceData oInterfaceData, ref DeviceInterfaceDetailData oDetailData, uint nDeviceInterfaceDetailDataSize, ref uint nRequiredSize, IntPtr lpDeviceInfoData);

        #endregion

        #region hid.dll

        [DllImport("hid.dll", SetLastError = true)]
        protected static extern void HidD_GetHidGuid(out Guid gHid);

        /// <summary>
        /// The pointer written to lpData stays valid until it is freed through
        /// HidD_FreePreparsedData.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        protected static extern bool HidD_GetPreparsedData(SafeFileHandle hFile, ref IntPtr lpData);

        [DllImport("hid.dll", SetLastError = true, EntryPoint = "HidD_FreePreparsedData")]
        private static extern bool HidDFreePreparsedData(IntPtr pData);

        /// <summary>
        /// Returns an NTSTATUS code, not a bool, so success must be compared against the HID status
        /// value.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        protected static extern int HidP_GetCaps(IntPtr lpData, out HidCaps oCaps);

        /// <summary>
        /// Frees the preparsed data and clears the pointer.
        /// </summary>
        protected static bool HidD_FreePreparsedData(ref IntPtr pData)
        {
            // Clearing the caller's pointer after the free keeps a second free or a later use from
            // reaching released memory.
            bool freed = HidDFreePreparsedData(pData);
            pData = IntPtr.Zero;
            return freed;
        }

        #endregion

        #region user32.dll

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr hwnd, DeviceBroadcastInterface oInterface, int nFlags);

        /// <summary>
        /// Registers the window for arrival and removal messages of devices of the given interface
        /// class; returns the notification handle, or zero when it fails (e.g. without a window).
        /// </summary>
        protected static IntPtr registerForDeviceNotifications(IntPtr hWnd, Guid gClass)
        {
            DeviceBroadcastInterface oInterfaceIn = new DeviceBroadcastInterface();
            // The size is taken from the marshaled class, which is the header plus the one-short
            // name.
            oInterfaceIn.Size = Marshal.SizeOf(oInterfaceIn);
            oInterfaceIn.ClassGuid = gClass;
            oInterfaceIn.DeviceType = DEVTYP_DEVICEINTERFACE;
            oInterfaceIn.Reserved = 0;
            return RegisterDeviceNotification(hWnd, oInterfaceIn, DEVICE_NOTIFY_WINDOW_HANDLE);
        }

        #endregion
    }
}
