/*
 * Exposes a native reader object, held as m_pReader, to managed callers: connecting and
 * disconnecting, port and log parameters, bus address, reader and transponder names, reader-info
 * bytes, table-item fields, configuration transfers, and TCL ping and deselect. Most methods pass
 * m_pReader, cast to the type each call expects, to a Module1 function and return its integer
 * result unchanged. Strings go to native code as ANSI copies on the unmanaged heap, which are
 * freed right after the call. Many calls that read or change reader state hold the instance mutex
 * m_hMutex for their whole run, and the TCL methods share a cached handle in m_iApduHnd. Native
 * replies arrive through the static OnFeiscResponse and OnFetclResponse, which copy native buffers
 * into byte arrays and pass them to static delegates shared by every instance.
 */
using System;

namespace LORNEBEX
{
    public unsafe partial class FEDM_ISCReaderModule_MC : IDisposable
    {
        /// <summary>
        /// Returns a fixed string; the native library is not consulted.
        /// </summary>
        public string GetLibVersion()
        {
          return "04.06.10";
        }

        public int GetReaderHandle()
        {
          // Returns the same native handle as GetReaderHnd, through the same call.
          return Module1.GetReaderHandle((FEDM_DataBase*)m_pReader);
        }

        public int ConnectCOMM(int portNumber)
        {
          return Module1.ConnectCOMM(m_pReader, portNumber);
        }

        /// <summary>
        /// Takes no mutex, unlike SetPortPara. The ANSI copy of host lives only for the length of
        /// the native call.
        /// </summary>
        public int ConnectTCP(string host, int portNumber)
        {
          sbyte* szHost;
          szHost = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(host);
          int retVal = Module1.ConnectTCP(m_pReader, szHost, portNumber);
          System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)szHost);
          return retVal;
        }

        public int ConnectUSB(int deviceID)
        {
          // The int is reinterpreted as uint, so a negative deviceID reaches native code as a
          // large unsigned value, for example -1 as 4294967295.
          return Module1.ConnectUSB(m_pReader, (uint)deviceID);
        }

        public int DisConnect()
        {
          return Module1.Disconnect(m_pReader);
        }

        /// <summary>
        /// Marshalled as a one-byte value, matching the native boolean.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsConnected()
        {
          return Module1.IsConnected(m_pReader);
        }

        public int GetTcpConnectionState()
        {
          return Module1.GetTcpConnectionState(m_pReader);
        }

        /// <summary>
        /// The mutex is taken before both strings are converted and released only after both are
        /// freed, so no other locked call on this instance can run in between. The wait has no time
        /// limit.
        /// </summary>
        public int SetPortPara(string para, string value)
        {
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          sbyte* szPara;
          sbyte* szValue;
          szPara = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(para);
          szValue = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(value);
          // Both ANSI buffers stay valid until after this call returns and are freed straight
          // after, whatever iError is.
          int iError = Module1.SetPortPara(m_pReader, szPara, szValue);
          System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)szPara);
          System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)szValue);
          Module1.ReleaseMutex(m_hMutex);
          return iError;
        }

        /// <summary>
        /// Unlike SetPortPara, this takes no mutex and passes the raw handle from GetReaderHandle to
        /// FEISC_SetReaderPara rather than going through m_pReader.
        /// </summary>
        public int SetLogPara(string para, string value)
        {
          sbyte* szPara;
          sbyte* szValue;
          szPara = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(para);
          szValue = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(value);
          // The handle is looked up again on each call and not cached.
          int iError = Module1.FEISC_SetReaderPara(Module1.GetReaderHandle((FEDM_DataBase*)m_pReader), szPara, szValue);
          System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)szPara);
          System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)szValue);
          return iError;
        }

        public void SetBusAddress(byte busAddress)
        {
          Module1.SetBusAddress((FEDM_DataBase*)m_pReader, busAddress);
        }

        public byte GetBusAddress()
        {
          return Module1.GetBusAddress((FEDM_DataBase*)m_pReader);
        }

        public string GetFamilyCode()
        {
          // new string(sbyte*) copies the native null-terminated text, so the managed result does
          // not depend on the native buffer afterwards.
          return new string(Module1.GetFamilyCode((FEDM_DataBase*)m_pReader));
        }

        public string GetReaderName()
        {
          // Cast to FEDM_ISCReader*, whereas GetFamilyCode casts the same pointer to
          // FEDM_DataBase*.
          return new string(Module1.GetReaderName((FEDM_ISCReader*)m_pReader));
        }

        public string GetTransponderName(byte type)
        {
          return new string(Module1.GetTransponderName((FEDM_ISCReader*)m_pReader, type));
        }

        public byte GetReaderType()
        {
          // The native result is cast to byte, so only its low 8 bits are kept.
          return (byte)Module1.GetReaderType((FEDM_DataBase*)m_pReader);
        }

        public int GetReaderHnd()
        {
          return Module1.GetReaderHandle((FEDM_DataBase*)m_pReader);
        }

        /// <summary>
        /// Creates the TCL transponder handle the first time it is needed and reuses it while the
        /// CID and the use-CID flag stay the same. The NAD values come from m_ucNad and m_bUseNad,
        /// which are not compared, so changing them does not recreate the handle.
        /// </summary>
        public int SendTclPing([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bUseCid, byte ucCid)
        {
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          int retVal;
          // A copy of the cached handle; 0 means none has been created yet.
          int iTclHnd = m_iApduHnd;
          if (iTclHnd == 0)
            {
                // A negative return is an error code and not a handle; any other value is stored
                // as the new handle.
                retVal = Module1.FETCL_NewTransponder(Module1.GetReaderHandle((FEDM_DataBase*)m_pReader), 255, ucCid, m_ucNad, bUseCid, m_bUseNad);
                if (retVal < 0)
                {
                   // The error is recorded on the native reader and the mutex is released before
                   // the early return, so a failed creation never leaves the mutex held.
                   SetLastError(retVal);
                   Module1.ReleaseMutex(m_hMutex);
                   return retVal;
                }
                m_ucCid = ucCid;
                m_bUseCid = bUseCid;
                m_iApduHnd = retVal;
            }
          else
             if (m_ucCid != ucCid || m_bUseCid != bUseCid)
                {
                   Module1.FETCL_DeleteTransponder(iTclHnd);
                   // Cleared before the new handle is made, so if creation fails the next call
                   // starts again from the "no handle" branch instead of using the deleted one.
                   m_iApduHnd = 0;
                   retVal = Module1.FETCL_NewTransponder(Module1.GetReaderHandle((FEDM_DataBase*)m_pReader), 255, ucCid, m_ucNad, bUseCid, m_bUseNad);
                   if (retVal < 0)
                   {
                      SetLastError(retVal);
                      Module1.ReleaseMutex(m_hMutex);
                      return retVal;
                   }
                   m_ucCid = ucCid;
                   m_bUseCid = bUseCid;
                   m_iApduHnd = retVal;
                }
          // Runs with whatever handle is cached at this point, either reused or just created.
          retVal = Module1.FETCL_Ping(m_iApduHnd);
          Module1.ReleaseMutex(m_hMutex);
          return retVal;
        }

        /// <summary>
        /// Follows the same handle caching and error path as SendTclPing, then sends a deselect.
        /// </summary>
        public int SendTclDeselect([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bUseCid, byte ucCid)
        {
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          int retVal;
          int iTclHnd = m_iApduHnd;
          if (iTclHnd == 0)
           {
              retVal = Module1.FETCL_NewTransponder(Module1.GetReaderHandle((FEDM_DataBase*)m_pReader), 255, ucCid, m_ucNad, bUseCid, m_bUseNad);
              if (retVal < 0)
              {
                 SetLastError(retVal);
                 Module1.ReleaseMutex(m_hMutex);
                 return retVal;
              }
              m_ucCid = ucCid;
              m_bUseCid = bUseCid;
              m_iApduHnd = retVal;
           }
          else
           if (m_ucCid != ucCid || m_bUseCid != bUseCid)
           {
              Module1.FETCL_DeleteTransponder(iTclHnd);
              m_iApduHnd = 0;
              retVal = Module1.FETCL_NewTransponder(Module1.GetReaderHandle((FEDM_DataBase*)m_pReader), 255, ucCid, m_ucNad, bUseCid, m_bUseNad);
              if (retVal < 0)
              {
                 SetLastError(retVal);
                 Module1.ReleaseMutex(m_hMutex);
                 return retVal;
              }
              m_ucCid = ucCid;
              m_bUseCid = bUseCid;
              m_iApduHnd = retVal;
           }
          // The handle stays cached after a deselect, so a following ping with the same CID reuses
          // it.
          retVal = Module1.FETCL_Deselect(m_iApduHnd);
          Module1.ReleaseMutex(m_hMutex);
          return retVal;
        }

        /// <summary>
        /// Static dispatcher for native task replies. Only task IDs 4 and 5 are forwarded, and any
        /// other ID is ignored with no callback.
        /// </summary>
        public static unsafe void OnFeiscResponse(int iTaskID, int iError, byte ucCmd, byte* ucRspData, int iRspLen)
        {
          int i;
          switch (iTaskID)
          {
            case 4:
                // Copies the native bytes into a managed array because ucRspData is only read
                // during this call. With iRspLen 0 the loop is skipped and the delegate receives
                // an empty array, not null.
                byte[] arrRedirArray1 = new byte[iRspLen];
                i = 0;
                if (0 < iRspLen) {
                  do {
                    arrRedirArray1[i] = ucRspData[i];
                    i = i + 1;
                  } while (i < iRspLen);
                }
                // Task 4 goes to the SAM delegate and task 5 goes to the queue delegate. Both are
                // static fields, so the callback set last is the one invoked.
                m_cbFedmSAMResponseDelegate(iError, arrRedirArray1);
            break;

            case 5:
                byte[] arrRedirArray2 = new byte[iRspLen];
                i = 0;
                if (0 < iRspLen) {
                  do {
                    arrRedirArray2[i] = ucRspData[i];
                    i = i + 1;
                  } while (i < iRspLen);
                }
                m_cbFedmQueueResponseDelegate(iError, arrRedirArray2);
            break;
          }
        }

        /// <summary>
        /// Turns a TCL APDU reply into one delegate call with an error code and either null or the
        /// response bytes. Errors are checked in order: a non-positive handle gives -4225, a
        /// nonzero iError is passed on as is, and a zero length gives -109.
        /// </summary>
        public static unsafe void OnFetclResponse(int iApduHnd, int iError, int iRspApduLen)
        {
          int i;
          if (iApduHnd <= 0)
          {
              m_cbFedmTclApduResponseDelegate(-4225, null);
          }
          else
           if (iError != 0)
           {
            m_cbFedmTclApduResponseDelegate(iError, null);
           }
           else
            if (iRspApduLen == 0)
              {
                m_cbFedmTclApduResponseDelegate(-109, null);
              }
              else
              {
                // A scratch buffer of exactly the reported length; if the allocation returns null
                // the delegate gets -119 and nothing is read.
                byte* pRspApdu = (byte*)Module1.Allocate((uint)iRspApduLen);
                if (pRspApdu == null)
                {
                    m_cbFedmTclApduResponseDelegate(-119, null);
                }
                else
                {
                  // iRspLen is the byte count actually read and can differ from iRspApduLen.
                  int iRspLen = Module1.FETCL_GetResponseData(iApduHnd, pRspApdu, iRspApduLen);
                  // A negative read is passed on as the error code with no data; a read of zero
                  // bytes is reported as -109, like a reply with no length.
                  if (iRspLen >= 0 && iRspLen > 0)
                    {
                      // Example: 4 bytes read gives a 4-byte array copied from pRspApdu[0..3],
                      // delivered with error 0.
                      byte[] arrRedirArray = new byte[iRspLen];
                      i = 0;
                      if (0 < iRspLen)
                      {
                        do
                        {
                          arrRedirArray[i] = pRspApdu[i];
                          i = i + 1;
                        } while (i < iRspLen);
                      }
                      m_cbFedmTclApduResponseDelegate(0, arrRedirArray);
                   }
                  else
                   {
                      m_cbFedmTclApduResponseDelegate(iRspLen < 0 ? iRspLen : -109, null);
                   }
                  // Freed only after the delegate returns; the delegate gets a managed copy, so it
                  // never holds on to this native buffer.
                  Module1.Free((void*)pRspApdu);
                }
              }
        }

        /// <summary>
        /// Neither async call takes the mutex.
        /// </summary>
        public int CancelAsyncTask()
        {
          return Module1.CancelAsyncTask(m_pReader);
        }

        public void TriggerAsyncTask()
        {
          Module1.TriggerAsyncTask(m_pReader);
        }

        public int TransferXmlFileToReaderCfg(string fileName)
        {
          // The mutex is held across the file transfer, so other locked calls on this instance
          // wait until it finishes.
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          sbyte* szFileName;
          szFileName = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(fileName);
          int retVal = Module1.TransferXmlFileToReaderCfg(m_pReader, szFileName);
          System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)szFileName);
          Module1.ReleaseMutex(m_hMutex);
          return retVal;
        }

        public int TransferReaderCfgToXmlFile(string fileName)
        {
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          sbyte* szFileName;
          szFileName = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(fileName);
          int retVal = Module1.TransferReaderCfgToXmlFile(m_pReader, szFileName);
          System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)szFileName);
          Module1.ReleaseMutex(m_hMutex);
          return retVal;
        }

        /// <summary>
        /// Reads one byte of the native reader-info block by fixed offset, chosen by mode and
        /// index. Returns 0 on success and -106 with data set to 0 for any mode or index not
        /// listed. Nothing is fetched from the reader here, so data reflects whatever the block
        /// holds at the time, and no mutex is taken.
        /// </summary>
        public int GetReaderInfo(byte ucMode, int iIndex, out byte data)
        {
          switch (ucMode)
          {
            case 0:
                switch (iIndex) {
                  case 2:
                    data = ((byte*)m_pReaderInfo)[2];
                  break;
                  case 3:
                    data = ((byte*)m_pReaderInfo)[3];
                  break;
                  case 4:
                    data = ((byte*)m_pReaderInfo)[4];
                  break;
                  default:
                    data = 0;
                    return -106;
                }
                break;
            case 1:
                switch (iIndex) {
                  case 2:
                    data = ((byte*)m_pReaderInfo)[18];
                  break;
                  case 3:
                    data = ((byte*)m_pReaderInfo)[19];
                  break;
                  case 5:
                    data = ((byte*)m_pReaderInfo)[22];
                  break;
                  default:
                    data = 0;
                    return -106;
                }
                break;
            case 2:
                switch (iIndex) {
                  case 2:
                    data = ((byte*)m_pReaderInfo)[25];
                  break;
                  case 3:
                    data = ((byte*)m_pReaderInfo)[26];
                  break;
                  default:
                    data = 0;
                    return -106;
                }
                break;
            case 3:
                switch (iIndex) {
                  case 2:
                    data = ((byte*)m_pReaderInfo)[29];
                  break;
                  case 3:
                    data = ((byte*)m_pReaderInfo)[30];
                  break;
                  case 17:
                    data = ((byte*)m_pReaderInfo)[32];
                  break;
                  default:
                    data = 0;
                    return -106;
                }
                break;
            case 4:
                // Shifts the index so that iIndex 1 to 4 map to offsets 33 to 36; for example
                // iIndex 3 gives iTemp 2 and offset 35.
                int iTemp = iIndex - 1;
                switch (iTemp) {
                  case 0:
                    data = ((byte*)m_pReaderInfo)[33];
                  break;
                  case 1:
                    data = ((byte*)m_pReaderInfo)[34];
                  break;
                  case 2:
                    data = ((byte*)m_pReaderInfo)[35];
                  break;
                  case 3:
                    data = ((byte*)m_pReaderInfo)[36];
                  break;
                  default:
                    data = 0;
                    return -106;
                }
                break;
            case 7:
                // iIndex 2 to 6 map to offsets 56 to 60; for example iIndex 4 gives iTemp 2 and
                // offset 58.
                iTemp = iIndex - 2;
                switch (iTemp) {
                  case 0:
                    data = ((byte*)m_pReaderInfo)[56];
                  break;
                  case 1:
                    data = ((byte*)m_pReaderInfo)[57];
                  break;
                  case 2:
                    data = ((byte*)m_pReaderInfo)[58];
                  break;
                  case 3:
                    data = ((byte*)m_pReaderInfo)[59];
                  break;
                  case 4:
                    data = ((byte*)m_pReaderInfo)[60];
                  break;
                  default:
                    data = 0;
                    return -106;
                }
                break;
            case 16:
                switch (iIndex) {
                  case 4:
                    data = ((byte*)m_pReaderInfo)[95];
                  break;
                  case 5:
                    data = ((byte*)m_pReaderInfo)[96];
                  break;
                  case 6:
                    // Index 6 reads offset 98, skipping 97.
                    data = ((byte*)m_pReaderInfo)[98];
                  break;
                  default:
                    data = 0;
                    return -106;
                }
                break;
            case 17:
                if (iIndex != 1)
                {
                  data = 0;
                  return -106;
                }

                data = ((byte*)m_pReaderInfo)[100];
                break;
            case 80:
                if (iIndex != 1)
                {
                  data = 0;
                  return -106;
                }

                data = ((byte*)m_pReaderInfo)[147];
                break;
            case 84:
                if (iIndex != 1)
                {
                  data = 0;
                  return -106;
                }

                data = ((byte*)m_pReaderInfo)[215];
                break;
            case 96:
                switch (iIndex) {
                  case 1:
                    data = ((byte*)m_pReaderInfo)[282];
                  break;
                  case 2:
                    data = ((byte*)m_pReaderInfo)[283];
                  break;
                  case 3:
                    data = ((byte*)m_pReaderInfo)[284];
                  break;
                  default:
                    data = 0;
                    return -106;
                }
                break;
            case 97:
                // Preset so that an index other than 1 returns success with a count of 0, not
                // -106.
                data = 0;
                if (iIndex == 1)
                {
                  int i = 0;
                  // Offset 285 holds an entry count, and entries start at 286 with a stride of 2
                  // bytes. Only the first byte of each entry is tested.
                  uint l = ((byte*)m_pReaderInfo)[285];
                  if (0u < l)
                  {
                    int j = 286;
                    do
                    {
                      // Counts entries whose first byte is 1. Example: count 3 with bytes 1, 0, 1
                      // at offsets 286, 288, 290 gives data 2.
                      if (((byte*)m_pReaderInfo)[j] == 1)
                      {
                        data = (byte)(data + 1);
                      }

                      i = i + 1;
                      j = j + 2;
                    } while (i < ((byte*)m_pReaderInfo)[285]);
                  }
                }
                break;
            default:
                data = 0;
                return -106;
          }
          return 0;
        }

        /// <summary>
        /// Reads one flag byte of the reader-info block: each listed mode maps to a single offset,
        /// and any nonzero byte gives true. Modes 0 to 7 map to offsets 311 to 318, 16 to 18 to 321
        /// to 323, 64 and 65 to 324 and 325, 80 to 87 to 326 to 333, 96 and 97 to 334 and 335, 128
        /// to 336, and 240 to 337.
        /// </summary>
        public int GetReaderInfo(byte ucMode, out bool data)
        {
          switch (ucMode)
          {
            case 0:
                if (((byte*)m_pReaderInfo)[311] == 0)
                {
                  data = false;
                }
                else
              {
                  data = true;
                }
                break;
            case 1:
                if (((byte*)m_pReaderInfo)[312] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 2:
                if (((byte*)m_pReaderInfo)[313] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 3:
                if (((byte*)m_pReaderInfo)[314] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 4:
                if (((byte*)m_pReaderInfo)[315] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 5:
                if (((byte*)m_pReaderInfo)[316] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 6:
                if (((byte*)m_pReaderInfo)[317] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 7:
                if (((byte*)m_pReaderInfo)[318] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 16:
                if (((byte*)m_pReaderInfo)[321] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 17:
                if (((byte*)m_pReaderInfo)[322] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
              break;
            case 18:
                if (((byte*)m_pReaderInfo)[323] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 64:
                if (((byte*)m_pReaderInfo)[324] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 65:
                if (((byte*)m_pReaderInfo)[325] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 80:
                if (((byte*)m_pReaderInfo)[326] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 81:
                if (((byte*)m_pReaderInfo)[327] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 82:
                if (((byte*)m_pReaderInfo)[328] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 83:
                if (((byte*)m_pReaderInfo)[329] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 84:
                if (((byte*)m_pReaderInfo)[330] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 85:
                if (((byte*)m_pReaderInfo)[331] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 86:
                if (((byte*)m_pReaderInfo)[332] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 87:
                if (((byte*)m_pReaderInfo)[333] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 96:
                if (((byte*)m_pReaderInfo)[334] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 97:
                if (((byte*)m_pReaderInfo)[335] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
            break;
            case 128:
                if (((byte*)m_pReaderInfo)[336] == 0)
                {
                  data = false;
                }
                else
                {
                  data = true;
                }
                break;
            case 240:
                if (((byte*)m_pReaderInfo)[337] != 0)
                {
                  data = true;
                }
              else
              {
                  data = false;
              }
            break;
            default:
                // Unlisted modes return -106 with data false.
                data = false;
                return -106;
          }

          return 0;
        }

        /// <summary>
        /// The EEPROM flag is passed through unchanged. The four configuration methods below each
        /// hold the mutex for the whole native call and return its result as is.
        /// </summary>
        public int ReadCompleteConfiguration([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool EEPROM)
        {
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          int retVal = Module1.ReadCompleteConfiguration(m_pReader, EEPROM);
          Module1.ReleaseMutex(m_hMutex);
          return retVal;
        }

        public int WriteCompleteConfiguration([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool EEPROM)
        {
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          int retVal = Module1.WriteCompleteConfiguration(m_pReader, EEPROM);
          Module1.ReleaseMutex(m_hMutex);
          return retVal;
        }

        public int ResetCompleteConfiguration([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool EEPROM)
        {
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          int retVal = Module1.ResetCompleteConfiguration(m_pReader, EEPROM);
          Module1.ReleaseMutex(m_hMutex);
          return retVal;
        }

        public int ApplyConfiguration([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool EEPROM)
        {
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          int retVal = Module1.ApplyConfiguration(m_pReader, EEPROM);
          Module1.ReleaseMutex(m_hMutex);
          return retVal;
        }

                /// <summary>
                /// Copies multi-byte fields of a table item into the caller's array. tableID 1
                /// reads a BRM item and tableID 2 reads an ISO item; -115 means no item at idx. Any
                /// other tableID or an unknown dataID returns 0 and leaves data untouched. The
                /// XPC_W1 branches write data[0] and data[1], so the array needs at least two
                /// elements.
                /// </summary>
                public int GetTableData(int idx, int tableID, string dataID, ref byte[] data, int iDataBufLen)
                {
                      Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
                      if (tableID == 1)
                      {
                        FEDM_BRMTabItem* item;
                        item = Module1.GetBrmTableItem((FEDM_ISCReader*)m_pReader, (uint)idx);
                        if (item == null)
                        {
                            Module1.ReleaseMutex(m_hMutex);
                            return -115;
                        }
                        if (dataID == "XPC_W1")
                        {
                          data[0] = ((byte*)item)[105];
                          data[1] = ((byte*)item)[106];
                        }
                      }
                      else
                      {
                        if (tableID == 2)
                        {
                          FEDM_ISOTabItem* item2;
                          item2 = Module1.GetIsoTableItem((FEDM_ISCReader*)m_pReader, (uint)idx);
                          if (item2 == null)
                          {
                              Module1.ReleaseMutex(m_hMutex);
                              return -115;
                          }
                          if (dataID == "atr")
                          {
                            // Byte 4 of the ISO item holds the ATR length and the ATR bytes start
                            // at offset 5. This is the same byte that the byte overload returns
                            // for "atr-len".
                            byte ucLen = ((byte*)item2)[4];
                            // The check uses the iDataBufLen argument, not data.Length. A length
                            // above iDataBufLen returns -105 with nothing copied.
                            if (iDataBufLen < ucLen)
                            {
                                Module1.ReleaseMutex(m_hMutex);
                                return -105;
                            }
                            int i = 0;
                            if (0u < ucLen)
                            {
                              byte* ucP = (byte*)item2 + 5;
                              do
                              {
                                // Example: an ATR length of 3 copies item bytes 5, 6 and 7 into
                                // data[0], data[1] and data[2].
                                data[i] = ucP[i];
                                i = i + 1;
                              } while (i < ((byte*)item2)[4]);
                            }
                          }
                          else if (dataID == "XPC_W1")
                          {
                            data[0] = ((byte*)item2)[145];
                            data[1] = ((byte*)item2)[146];
                          }
                        }
                      }
                      Module1.ReleaseMutex(m_hMutex);
                      return 0;
                }

        /// <summary>
        /// Reads a single-byte field of a table item by name. data is preset to 0, so an unknown
        /// dataID returns 0 with data 0. Table IDs other than 1 and 2 return -124.
        /// </summary>
        public int GetTableData(int idx, int tableID, string dataID, out byte data)
        {
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          data = 0;
          if (tableID == 1)
          {
             FEDM_BRMTabItem* item;
             item = Module1.GetBrmTableItem((FEDM_ISCReader*)m_pReader, (uint)idx);
             if (item == null)
             {
                Module1.ReleaseMutex(m_hMutex);
                return -115;
             }
             if (dataID == "IDDT")
             {
                data = ((byte*)item)[3];
             }
             else if (dataID == "AFI")
             {
               data = ((byte*)item)[4];
             }
             else if (dataID == "DSFID")
             {
               data = ((byte*)item)[5];
             }
             else if (dataID == "Direction")
             {
               data = ((byte*)item)[144];
             }
          }
          else
             if (tableID == 2)
             {
                FEDM_ISOTabItem* item;
                item = Module1.GetIsoTableItem((FEDM_ISCReader*)m_pReader, (uint)idx);
                if (item == null)
                {
                   Module1.ReleaseMutex(m_hMutex);
                   return -115;
                }
                if (dataID == "chipID")
                {
                  // chipID, IDDT, productCode and verlog all read ISO item offset 2, and config
                  // reads offset 3, the same byte as fabCode.
                  data = ((byte*)item)[2];
                }
                else if (dataID == "IDDT")
                {
                  data = ((byte*)item)[2];
                }
                else if (dataID == "productCode")
                {
                  data = ((byte*)item)[2];
                }
                else if (dataID == "fabCode")
                {
                  data = ((byte*)item)[3];
                }
                else if (dataID == "appCode")
                {
                  data = ((byte*)item)[4];
                }
                else if (dataID == "embedderCode")
                {
                  data = ((byte*)item)[5];
                }
                else if (dataID == "verlog")
                {
                  data = ((byte*)item)[2];
                }
                else if (dataID == "config")
                {
                  data = ((byte*)item)[3];
                }
                else if (dataID == "atr-len")
                {
                  data = ((byte*)item)[4];
                }
            }
            else
            {
                Module1.ReleaseMutex(m_hMutex);
                return -124;
            }
            Module1.ReleaseMutex(m_hMutex);
            return 0;
        }

                /// <summary>
                /// Only "isDirection" on a BRM item sets data, to whether offset 259 is nonzero.
                /// For tableID 2 the item is only checked to exist, and data stays false with a
                /// return of 0.
                /// </summary>
                public int GetTableData(int idx, int tableID, string dataID, out bool data)
                {
                      Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
                      data = false;
                      if (tableID == 1)
                      {
                        FEDM_BRMTabItem* item;
                        item = Module1.GetBrmTableItem((FEDM_ISCReader*)m_pReader, (uint)idx);
                        if (item == null)
                        {
                            Module1.ReleaseMutex(m_hMutex);
                            return -115;
                        }
                        if (dataID == "isDirection")
                        {
                          data = ((byte*)item)[259] != 0;
                        }
                      }
                      else
                      {
                            if (tableID == 2)
                            {
                              FEDM_ISOTabItem* item2;
                              item2 = Module1.GetIsoTableItem((FEDM_ISCReader*)m_pReader, (uint)idx);
                              if (item2 == null)
                              {
                                    Module1.ReleaseMutex(m_hMutex);
                                    return -115;
                              }
                            }
                            else
                            {
                                Module1.ReleaseMutex(m_hMutex);
                                return -124;
                            }
                      }
                      Module1.ReleaseMutex(m_hMutex);
                      return 0;
                }

        /// <summary>
        /// Both ints are cast to uint, so a negative length reaches native code as a large value,
        /// for example -1 as 4294967295.
        /// </summary>
        public int SetTableLength(int tableID, int length)
        {
          Module1.WaitForSingleObject(m_hMutex, uint.MaxValue);
          int retVal = Module1.SetTableLength((FEDM_ISCReader*)m_pReader, (uint)tableID, (uint)length);
          Module1.ReleaseMutex(m_hMutex);
          return retVal;
        }

        public string GetReaderInfoReport()
        {
          return m_sReaderInfoReport;
        }

        public int GetHandle()
        {
          return m_iHandle;
        }

        /// <summary>
        /// Returns true only when the wait returns 0. A wait time of 0 is replaced by
        /// uint.MaxValue, so 0 waits without limit instead of polling.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
        private bool FEDM_LockMutex(uint nWaitTime)
        {
          if (nWaitTime == 0u)
            {
              nWaitTime = uint.MaxValue;
            }
          return ((Module1.WaitForSingleObject(m_hMutex, nWaitTime) == 0u) ? (byte)1 : (byte)0) == 1;
        }

        /// <summary>
        /// Releases the same m_hMutex that FEDM_LockMutex and the public methods take.
        /// </summary>
        private void FEDM_UnLockMutex()
        {
          Module1.ReleaseMutex(m_hMutex);
        }

        /// <summary>
        /// Stores the error on the native reader object. The TCL methods call it before returning a
        /// negative code.
        /// </summary>
        private void SetLastError(int iError)
        {
          Module1.SetLastError((FEDM_DataBase*)m_pReader, iError);
        }

        /// <summary>
        /// Teardown on Dispose: the native memory goes as on finalization, and the callbacks handed
        /// to native code are dropped.
        /// </summary>
        private void destructor()
        {
          finalizer();
          feiscRspDelegate = null;
          fetclRspDelegate = null;
        }

        /// <summary>
        /// Teardown on finalization: frees the native reader and the protocol buffers once.
        /// </summary>
        private void finalizer()
        {
          Module1.Free(m_pReader);
          Module1.Free(m_ucSndPrt);
          Module1.Free(m_ucRecPrt);
          Module1.Free(m_ucRspData);
          m_pReader = null;
          m_ucSndPrt = m_ucRecPrt = m_ucRspData = null;
        }

        /// <summary>
        /// Managed disposal and finalization take separate teardown paths (destructor and finalizer); exactly one
        /// of them runs per call.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
          if (disposing)
          {
            destructor();
            return;
          }
          finalizer();
        }

        /// <summary>
        /// Suppresses finalization after disposing, so the native buffers go through only the
        /// disposal path.
        /// </summary>
        public void Dispose()
        {
          Dispose(true);
          System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The three response delegates are static and so shared by all instances; the static
        /// callbacks OnFeiscResponse and OnFetclResponse invoke them.
        /// </summary>
        private static FedmQueueResponseDelegate m_cbFedmQueueResponseDelegate;
        private static FedmSAMResponseDelegate m_cbFedmSAMResponseDelegate;
        /// <summary>
        /// Instance references to the delegates given to native code, which the destructor clears
        /// on Dispose.
        /// </summary>
        private FeiscResponseDelegate feiscRspDelegate;
        private static FedmTclApduResponseDelegate m_cbFedmTclApduResponseDelegate;
        private FetclResponseDelegate fetclRspDelegate;

        /// <summary>
        /// The raw reader-info block that both GetReaderInfo overloads index by byte offset.
        /// </summary>
        public _FEDM_ISC_READER_INFO* m_pReaderInfo;

        private int m_iHandle;
        /// <summary>
        /// Cached TCL transponder handle, with 0 meaning none. It is valid only together with
        /// m_ucCid and m_bUseCid.
        /// </summary>
        private int m_iApduHnd;
        private byte m_ucCid;
        private byte m_ucNad;
        private bool m_bUseCid;
        private bool m_bUseNad;
        private string m_sReaderInfoReport;
        /// <summary>
        /// Owned native reader; finalizer frees it and sets it to null.
        /// </summary>
        private FEDM_ISCReaderModule* m_pReader;
        private byte* m_ucSndPrt;
        private byte* m_ucRecPrt;
        private byte* m_ucRspData;
        private _FEDM_TASK_INIT* m_pTaskInit;
        private IntPtr m_cbFct;
        private FEDM_Logger* m_pLogger;
        /// <summary>
        /// Native mutex handle that serializes the locking methods of this instance.
        /// </summary>
        private void* m_hMutex;
    }
}
