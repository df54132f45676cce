// Stand-in for the native layer of the reader SDK that the wrapper classes in LORNEBEX sit on:
// the native objects they point at, the callback delegates they hand over, and the native entry
// points (Module1). A native reader object reaches the simulated USB bus of FeUsb; the simulation has
// no serial/TCP reader, no ISO 14443 (T=CL) transponder, no function unit and no access-control
// reader, so those calls answer ErrorNoDevice.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace LORNEBEX
{
    public delegate void FedmQueueResponseDelegate(int iError, byte[] data);
    public delegate void FedmSAMResponseDelegate(int iError, byte[] data);
    public delegate void FedmTclApduResponseDelegate(int iError, byte[] data);
    public unsafe delegate void FeiscResponseDelegate(int iTaskID, int iError, byte ucCmd, byte* ucRspData, int iRspLen);
    public delegate void FetclResponseDelegate(int iApduHnd, int iError, int iRspApduLen);
    public delegate void FedmNewMaxAccessEventDelegate(int iError);
    public delegate void FedmNewMaxKeepAliveEventDelegate(int iError, uint uiErrorFlags, uint uiTableSize, uint uiTableLength, string sIPAdr, uint uiPortNr);
    public delegate void nativeNewMaxAccessEventDelegate(int iError);
    public unsafe delegate void nativeNewMaxKeepAliveEventDelegate(int iError, uint uiErrorFlags, uint uiTableSize, uint uiTableLength, sbyte* cIPAdr, int iPortNr);

    /// <summary>
    /// The three views of one native reader object share this layout.
    /// </summary>
    public struct FEDM_DataBase { public int Handle; public int LastError; public byte BusAddress; public byte ReaderType; public uint DeviceID; }
    public struct FEDM_ISCReader { public int Handle; public int LastError; public byte BusAddress; public byte ReaderType; public uint DeviceID; }
    public struct FEDM_ISCReaderModule { public int Handle; public int LastError; public byte BusAddress; public byte ReaderType; public uint DeviceID; }
    public struct FEDM_Logger { }
    public struct _FEDM_ISC_READER_INFO { }
    public struct _FEDM_TASK_INIT { }
    public struct FEDM_BRMTabItem { }
    public struct FEDM_ISOTabItem { }

    public unsafe struct FEDM_ISCFunctionUnit
    {
        public int LastError;
        public int LastStatus;
        public int FUType;

        public static void* GetBase(FEDM_ISCFunctionUnit* fu) => fu;
        public static sbyte* GetLibVersion(void* db) => Module1.Ansi("04.06.10");
        public static int GetLastError(FEDM_ISCFunctionUnit* fu) => fu->LastError;
        public static int GetLastStatus(FEDM_ISCFunctionUnit* fu) => fu->LastStatus;
        public static int GetFUType(FEDM_ISCFunctionUnit* fu) => fu->FUType;
        public static int SetFUType(FEDM_ISCFunctionUnit* fu, int type) { fu->FUType = type; return 0; }
        public static int SendProtocol(FEDM_ISCFunctionUnit* fu, byte cmd) => NoUnit(fu);
        public static int GetData(FEDM_ISCFunctionUnit* fu, sbyte* id, byte* data, int len) => NoUnit(fu);
        public static int SetData(FEDM_ISCFunctionUnit* fu, sbyte* id, long data) => NoUnit(fu);
        public static int SetData(FEDM_ISCFunctionUnit* fu, sbyte* id, uint data) => NoUnit(fu);
        public static int SetData(FEDM_ISCFunctionUnit* fu, sbyte* id, byte data) => NoUnit(fu);
        public static int SetData(FEDM_ISCFunctionUnit* fu, sbyte* id, bool data) => NoUnit(fu);
        public static int SetData(FEDM_ISCFunctionUnit* fu, sbyte* id, byte* data, int len) => NoUnit(fu);
        public static int DelChild(FEDM_ISCFunctionUnit* fu, int outNr) => NoUnit(fu);

        private static int NoUnit(FEDM_ISCFunctionUnit* fu) => fu->LastError = FedmIscReader.ErrorNoDevice;
    }

    public unsafe struct FedmIscMyAxxessReader
    {
        public byte IDDLength;
        public byte IDDFormat;
        public byte DateFormat;

        public static void Dispose(FedmIscMyAxxessReader* reader) { }
        public static void delete(void* p) => Module1.Free(p);
        public static byte GetIDDLength(FedmIscMyAxxessReader* reader) => reader->IDDLength;
        public static byte GetIDDFormat(FedmIscMyAxxessReader* reader) => reader->IDDFormat;
        public static byte GetDateFormatA(FedmIscMyAxxessReader* reader) => reader->DateFormat;
        public static int SetDateFormat(FedmIscMyAxxessReader* reader, byte format) { reader->DateFormat = format; return 0; }
        public static int ReadTable(FedmIscMyAxxessReader* reader, uint tableID) => FedmIscReader.ErrorNoDevice;
        public static int WriteTables(FedmIscMyAxxessReader* reader) => FedmIscReader.ErrorNoDevice;
        public static int ClearTable(FedmIscMyAxxessReader* reader, uint tableID) => FedmIscReader.ErrorNoDevice;
        public static int SerializeTableIn(FedmIscMyAxxessReader* reader, sbyte* fileName, uint fileType) => FedmIscReader.ErrorNoDevice;
        public static int SerializeTableOut(FedmIscMyAxxessReader* reader, uint tableID, sbyte* fileName, uint fileType) => FedmIscReader.ErrorNoDevice;
        public static int AddTableItem(FedmIscMyAxxessReader* reader, uint tableID, sbyte* item) => FedmIscReader.ErrorNoDevice;
        public static int RemoveTableItem(FedmIscMyAxxessReader* reader, uint tableID, uint index) => FedmIscReader.ErrorNoDevice;
        public static int ModifyTableItem(FedmIscMyAxxessReader* reader, uint tableID, uint index, sbyte* item) => FedmIscReader.ErrorNoDevice;
        public static int StopEventHandler(FedmIscMyAxxessReader* reader) => FedmIscReader.ErrorNoDevice;
    }

    /// <summary>
    /// Native entry points of the reader module, under the names the wrapper calls them by.
    /// </summary>
    public static unsafe class Module1
    {
        private static readonly Dictionary<string, IntPtr> AnsiStrings = new Dictionary<string, IntPtr>();

        /// <summary>
        /// A native copy of the text that lives as long as the process, as the native library's own
        /// strings do.
        /// </summary>
        internal static sbyte* Ansi(string text)
        {
            lock (AnsiStrings)
            {
                if (!AnsiStrings.TryGetValue(text, out IntPtr p))
                {
                    AnsiStrings[text] = p = Marshal.StringToHGlobalAnsi(text);
                }
                return (sbyte*)p;
            }
        }

        public static void* Allocate(uint size) => (void*)Marshal.AllocHGlobal((int)size);
        public static void Free(void* p) => Marshal.FreeHGlobal((IntPtr)p);

        /// <summary>
        /// Handles are GCHandles of a Mutex; a null handle fails as an invalid one does (WAIT_FAILED).
        /// </summary>
        public static uint WaitForSingleObject(void* handle, uint ms)
        {
            // Only a Mutex behind a GCHandle works here. Any other target throws
            // InvalidCastException, whereas Win32 waits on other object kinds too. An abandoned
            // mutex throws AbandonedMutexException, whereas Win32 returns WAIT_ABANDONED. A
            // timeout above int.MaxValue, other than INFINITE, turns negative in the cast, so
            // WaitOne throws ArgumentOutOfRangeException, whereas Win32 waits that long.
            return handle == null ? 0xFFFFFFFFu : ((Mutex)GCHandle.FromIntPtr((IntPtr)handle).Target).WaitOne(ms == uint.MaxValue ? -1 : (int)ms) ? 0u : 0x102u;
        }

        /// <summary>
        /// Releasing a mutex this thread does not own makes Mutex.ReleaseMutex throw
        /// ApplicationException, whereas Win32 ReleaseMutex returns zero.
        /// </summary>
        public static int ReleaseMutex(void* handle)
        {
            if (handle == null)
            {
                return 0;
            }
            ((Mutex)GCHandle.FromIntPtr((IntPtr)handle).Target).ReleaseMutex();
            return 1;
        }

        public static int GetReaderHandle(FEDM_DataBase* db) => db->Handle;
        public static void SetLastError(FEDM_DataBase* db, int error) => db->LastError = error;
        public static void SetBusAddress(FEDM_DataBase* db, byte busAddress) => db->BusAddress = busAddress;
        public static byte GetBusAddress(FEDM_DataBase* db) => db->BusAddress;
        public static sbyte* GetFamilyCode(FEDM_DataBase* db) => Ansi("ISC");
        public static int GetReaderType(FEDM_DataBase* db) => db->ReaderType;
        public static sbyte* GetReaderName(FEDM_ISCReader* r) => Ansi(FeUsb.Devices.FirstOrDefault(d => d.Id == r->DeviceID)?.Name ?? string.Empty);
        public static sbyte* GetTransponderName(FEDM_ISCReader* r, byte type) => Ansi(type == 0x03 ? "ISO 15693" : "Unknown");

        /// <summary>
        /// The native tables stay empty: the native reader object sends no inventory.
        /// </summary>
        public static int SetTableLength(FEDM_ISCReader* r, uint tableID, uint length) => 0;
        public static FEDM_ISOTabItem* GetIsoTableItem(FEDM_ISCReader* r, uint idx) => null;
        public static FEDM_BRMTabItem* GetBrmTableItem(FEDM_ISCReader* r, uint idx) => null;

        public static int ConnectCOMM(FEDM_ISCReaderModule* r, int port) => r->LastError = FedmIscReader.ErrorNoDevice;
        public static int ConnectTCP(FEDM_ISCReaderModule* r, sbyte* host, int port) => r->LastError = FedmIscReader.ErrorNoDevice;

        /// <summary>
        /// Device ID 0 opens the first reader on the USB bus.
        /// </summary>
        public static int ConnectUSB(FEDM_ISCReaderModule* r, uint deviceID)
        {
            FeUsb.Device device = FeUsb.Devices.FirstOrDefault(d => deviceID == 0 || d.Id == deviceID);
            if (device == null)
            {
                return r->LastError = FedmIscReader.ErrorNoDevice;
            }
            r->DeviceID = device.Id;
            r->ReaderType = device.ReaderType;
            return 0;
        }

        public static int Disconnect(FEDM_ISCReaderModule* r)
        {
            bool wasConnected = IsConnected(r);
            r->DeviceID = 0;
            return wasConnected ? 0 : FedmIscReader.ErrorNotConnected;
        }

        public static bool IsConnected(FEDM_ISCReaderModule* r) => r->DeviceID != 0;
        public static int GetTcpConnectionState(FEDM_ISCReaderModule* r) => FedmIscReader.ErrorNotConnected;
        public static int CancelAsyncTask(FEDM_ISCReaderModule* r) => 0;
        public static void TriggerAsyncTask(FEDM_ISCReaderModule* r) { }
        public static int SetPortPara(FEDM_ISCReaderModule* r, sbyte* para, sbyte* value) => Connected(r);
        public static int ReadCompleteConfiguration(FEDM_ISCReaderModule* r, bool eeprom) => Connected(r);
        public static int WriteCompleteConfiguration(FEDM_ISCReaderModule* r, bool eeprom) => Connected(r);
        public static int ResetCompleteConfiguration(FEDM_ISCReaderModule* r, bool eeprom) => Connected(r);
        public static int ApplyConfiguration(FEDM_ISCReaderModule* r, bool eeprom) => Connected(r);
        public static int TransferXmlFileToReaderCfg(FEDM_ISCReaderModule* r, sbyte* fileName) => Connected(r);
        public static int TransferReaderCfgToXmlFile(FEDM_ISCReaderModule* r, sbyte* fileName) => Connected(r);

        private static int Connected(FEDM_ISCReaderModule* r) => IsConnected(r) ? 0 : r->LastError = FedmIscReader.ErrorNotConnected;

        public static int FEISC_SetReaderPara(int readerHnd, sbyte* para, sbyte* value) => FedmIscReader.ErrorUnknownParameter;
        public static int FETCL_NewTransponder(int readerHnd, byte busAddress, byte cid, byte nad, bool useCid, bool useNad) => FedmIscReader.ErrorNoDevice;
        public static int FETCL_DeleteTransponder(int tclHnd) => FedmIscReader.ErrorNoDevice;
        public static int FETCL_Ping(int tclHnd) => FedmIscReader.ErrorNoDevice;
        public static int FETCL_Deselect(int tclHnd) => FedmIscReader.ErrorNoDevice;
        public static int FETCL_GetResponseData(int tclHnd, byte* data, int len) => FedmIscReader.ErrorNoDevice;
    }
}

namespace OBIDISC4NET
{
    /// <summary>
    /// The C++ runtime entry points the wrapper calls: heap memory and std::string assignment.
    /// </summary>
    public static unsafe class Module1
    {
        public static void* operator_new(uint size) => LORNEBEX.Module1.Allocate(size);
        public static void operator_delete(void* p) => LORNEBEX.Module1.Free(p);
        public static void delete(void* p) => LORNEBEX.Module1.Free(p);

        /// <summary>
        /// std::string assign(source, pos, count) on the 28-byte string layout the wrapper reads: text
        /// inline below capacity 16, else a 32-bit heap pointer at offset 0; length at 16, capacity at 20.
        /// </summary>
        public static void Assign(void* target, void* source, uint pos, uint count)
        {
            byte* src = *(int*)((byte*)source + 20) < 16 ? (byte*)source : (byte*)*(int*)source;
            // A pos past the source length gives an empty string here, whereas std::string::assign
            // throws std::out_of_range.
            int len = (int)Math.Min(count, (uint)Math.Max(0, *(int*)((byte*)source + 16) - (int)pos));
            // Any old heap buffer of the target is neither freed nor reused here, whereas
            // std::string frees or reuses its own buffer on assignment.
            byte* dst = len < 16 ? (byte*)target : (byte*)operator_new((uint)len + 1);
            Buffer.MemoryCopy(src + pos, dst, len + 1, len);
            dst[len] = 0;
            if (len >= 16)
            {
                *(int*)target = (int)(long)dst;
            }
            *(int*)((byte*)target + 16) = len;
            *(int*)((byte*)target + 20) = Math.Max(15, len);
        }
    }
}
