/*
 * Wraps a native reader object held in m_pMaxReader, forwarding table, date-format and
 * event-handler calls to the static FedmIscMyAxxessReader functions and returning their results
 * unchanged. Methods taking a string copy it to ANSI memory for the single call and free it right
 * after. Release goes through Dispose(bool): both the disposing path and the finalizer path call
 * the native Dispose and then delete on the pointer when it is not null. The callback delegate
 * fields are static, so every instance shares one set of handlers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace LORNEBEX.myAXXESS
{
	public class FedmIscMyAxxessReader_MC : IDisposable
	{
		// Fields
		private unsafe FEDM_ISCReaderModule* m_pReader;
		private unsafe FedmIscMyAxxessReader* m_pMaxReader;
		private static FedmNewMaxAccessEventDelegate m_cbAccessEventDelegate;
		private static FedmNewMaxKeepAliveEventDelegate m_cbKeepAliveEventDelegate;
		private static nativeNewMaxAccessEventDelegate m_cbnAccessEventDelegate;
		private static nativeNewMaxKeepAliveEventDelegate m_cbnKeepAliveEventDelegate;

		// Methods
		private unsafe void destructor()
		{
			FedmIscMyAxxessReader* pMaxReader;
			FedmIscMyAxxessReader* mPMaxReader = this.m_pMaxReader;
			if (mPMaxReader != null)
			{
				pMaxReader = mPMaxReader;
				FedmIscMyAxxessReader.Dispose(pMaxReader);
				FedmIscMyAxxessReader.delete((void*)pMaxReader);
				return;
			}
			else
			{
				return;
			}
		}

		private unsafe void finalizer()
		{
			FedmIscMyAxxessReader* pMaxReader = this.m_pMaxReader;
			if (pMaxReader != null)
			{
				FedmIscMyAxxessReader.Dispose(pMaxReader);
				FedmIscMyAxxessReader.delete((void*)pMaxReader);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
		{
			FedmIscMyAxxessReader* pMaxReader;
			// disposing false is the finalization path; finalizer() performs the same native
			// Dispose then delete as the branch below.
			if (!disposing)
			{
				this.finalizer();
				return;
			}
			FedmIscMyAxxessReader* mPMaxReader = this.m_pMaxReader;
			if (mPMaxReader != null)
			{
				pMaxReader = mPMaxReader;
				FedmIscMyAxxessReader.Dispose(pMaxReader);
				FedmIscMyAxxessReader.delete((void*)pMaxReader);
				return;
			}
			else
			{
				return;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The length, format and date-format getters return single bytes read straight from the
		/// native reader.
		/// </summary>
		public unsafe Byte GetIDDLength()
		{
			return FedmIscMyAxxessReader.GetIDDLength(this.m_pMaxReader);
		}

		public unsafe Byte GetIDDFormat()
		{
			return FedmIscMyAxxessReader.GetIDDFormat(this.m_pMaxReader);
		}

		public unsafe Int32 SetDateFormat(Byte ucDateType)
		{
			return FedmIscMyAxxessReader.SetDateFormat(this.m_pMaxReader, ucDateType);
		}

		public unsafe Byte GetDateFormatA()
		{
			return FedmIscMyAxxessReader.GetDateFormatA(this.m_pMaxReader);
		}

		/// <summary>
		/// Tables are chosen by uiTableID; WriteTables takes no ID and passes the call on without
		/// one.
		/// </summary>
		public unsafe Int32 ReadTable(UInt32 uiTableID)
		{
			return FedmIscMyAxxessReader.ReadTable(this.m_pMaxReader, uiTableID);
		}

		public unsafe Int32 WriteTables()
		{
			return FedmIscMyAxxessReader.WriteTables(this.m_pMaxReader);
		}

		public unsafe Int32 ClearTable(UInt32 uiTableID)
		{
			return FedmIscMyAxxessReader.ClearTable(this.m_pMaxReader, uiTableID);
		}

		/// <summary>
		/// The file name is converted with the current ANSI code page, so characters it cannot
		/// represent are not passed through as written.
		/// </summary>
		public unsafe Int32 SerializeTableIn(String sFilename, UInt32 uiFileType)
		{
			sbyte* cFilename;
			IntPtr ptr = Marshal.StringToHGlobalAnsi(sFilename);
			cFilename = (sbyte*)ptr.ToPointer();
			Int32 num = FedmIscMyAxxessReader.SerializeTableIn(this.m_pMaxReader, cFilename, uiFileType);
			Marshal.FreeHGlobal(ptr);
			return num;
		}

		public unsafe Int32 SerializeTableOut(UInt32 uiTableID, String sFilename, UInt32 uiFileType)
		{
			sbyte* cFilename;
			IntPtr ptr = Marshal.StringToHGlobalAnsi(sFilename);
			cFilename = (sbyte*)ptr.ToPointer();
			Int32 num = FedmIscMyAxxessReader.SerializeTableOut(this.m_pMaxReader, uiTableID, cFilename, uiFileType);
			Marshal.FreeHGlobal(ptr);
			return num;
		}

		public unsafe Int32 AddTableItem(UInt32 uiTableID, String sItem)
		{
			sbyte* cItem;
			IntPtr ptr = Marshal.StringToHGlobalAnsi(sItem);
			cItem = (sbyte*)ptr.ToPointer();
			Int32 num = FedmIscMyAxxessReader.AddTableItem(this.m_pMaxReader, uiTableID, cItem);
			Marshal.FreeHGlobal(ptr);
			return num;
		}

		/// <summary>
		/// uiIndex selects the item within table uiTableID; ModifyTableItem below replaces the item
		/// at that index with sItem.
		/// </summary>
		public unsafe Int32 RemoveTableItem(UInt32 uiTableID, UInt32 uiIndex)
		{
			return FedmIscMyAxxessReader.RemoveTableItem(this.m_pMaxReader, uiTableID, uiIndex);
		}

		public unsafe Int32 ModifyTableItem(UInt32 uiTableID, UInt32 uiIndex, String sItem)
		{
			sbyte* cItem;
			IntPtr ptr = Marshal.StringToHGlobalAnsi(sItem);
			cItem = (sbyte*)ptr.ToPointer();
			Int32 num = FedmIscMyAxxessReader.ModifyTableItem(this.m_pMaxReader, uiTableID, uiIndex, cItem);
			Marshal.FreeHGlobal(ptr);
			return num;
		}

		public unsafe Int32 StopEventHandler()
		{
			return FedmIscMyAxxessReader.StopEventHandler(this.m_pMaxReader);
		}

		/// <summary>
		/// Native keep-alive callback. It converts the zero-terminated IP address into a managed
		/// string and casts the port from Int32 to UInt32 before invoking the static managed
		/// delegate, so a negative port wraps; for example, -1 becomes 4294967295.
		/// </summary>
		private static unsafe void cbnKeepAliveEvent(Int32 iError, UInt32 uiErrorFlags, UInt32 uiTableSize, UInt32 uiTableLength, sbyte* cIPAdr, Int32 iPortNr)
		{
			String str = new String(cIPAdr);
			FedmIscMyAxxessReader_MC.m_cbKeepAliveEventDelegate(iError, uiErrorFlags, uiTableSize, uiTableLength, str, (UInt32)iPortNr);
		}
	}
}
