/*
 * Wraps a native function-unit object reached through m_pFU, passing each call to the static
 * FEDM_ISCFunctionUnit functions and returning their Int32 result unchanged. String identifiers
 * are copied to ANSI memory with Marshal.StringToHGlobalAnsi for the call and freed afterwards.
 * Byte arrays are copied to or from a block taken from Module1.operator_new. The native-call
 * methods all read m_pFU, and m_iHandle is only stored and returned.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace LORNEBEX
{
	public partial class FEDM_ISCFunctionUnit_MC : IDisposable
	{
		// Fields
		public Int32 m_iHandle;
		public unsafe FEDM_ISCFunctionUnit* m_pFU;

		// Methods
		public unsafe String GetLibVersion()
		{
			// Copies the zero-terminated text the native call returns for the unit's base object
			// into a new managed string.
			return new String(FEDM_ISCFunctionUnit.GetLibVersion(FEDM_ISCFunctionUnit.GetBase(this.m_pFU)));
		}

		public unsafe Int32 GetLastError()
		{
			return FEDM_ISCFunctionUnit.GetLastError(this.m_pFU);
		}

		public unsafe Int32 GetLastStatus()
		{
			return FEDM_ISCFunctionUnit.GetLastStatus(this.m_pFU);
		}

		public unsafe Int32 SetFUType(Int32 iFUType)
		{
			return FEDM_ISCFunctionUnit.SetFUType(this.m_pFU, iFUType);
		}

		public unsafe Int32 GetFUType()
		{
			return FEDM_ISCFunctionUnit.GetFUType(this.m_pFU);
		}

		public unsafe Int32 SendProtocol(Byte cmd)
		{
			return FEDM_ISCFunctionUnit.SendProtocol(this.m_pFU, cmd);
		}

		/// <summary>
		/// The native call writes into an unmanaged block of iDataBufLen bytes. data is allocated
		/// at that length even when the call fails, but it is filled only when the result is 0, so
		/// a non-zero code leaves it all zeros.
		/// </summary>
		public unsafe Int32 GetData(String id, out Byte[] data, Int32 iDataBufLen)
		{
			Byte* numPtr0;
			Int32 num;
			IntPtr ptr = Marshal.StringToHGlobalAnsi(id);
			sbyte* cId = (sbyte*)ptr.ToPointer();

			numPtr0 = (Byte*)OBIDISC4NET.Module1.operator_new((UInt32)iDataBufLen);
			Byte* numPtr = numPtr0;
			if (numPtr0 == null)
			{
				data = null;
				// Returned when the allocation yields null; data is set to null so the out
				// parameter is still assigned.
				return -119;
			}
			data = new Byte[iDataBufLen];
			num = FEDM_ISCFunctionUnit.GetData(this.m_pFU, cId, numPtr, iDataBufLen);
			if (num == 0)
			{
				// Element-wise copy of the whole buffer; for example, iDataBufLen 4 copies indices
				// 0 through 3, whatever the native side actually wrote.
				for (Int32 num1 = 0; num1 < iDataBufLen; num1++)
				{
					data[num1] = numPtr[num1];
				}
			}
			// Both the ANSI id and the native buffer are freed only after the copy, so no pointer
			// to them outlives the call.
			Marshal.FreeHGlobal(ptr);
			OBIDISC4NET.Module1.operator_delete(numPtr);
			return num;
		}

		/// <summary>
		/// The SetData overloads differ only in the value type handed to the matching native
		/// overload.
		/// </summary>
		public unsafe Int32 SetData(String id, Int64 data)
		{
			sbyte* cId;

			IntPtr ptr = Marshal.StringToHGlobalAnsi(id);
			cId = (sbyte*)ptr.ToPointer();
			Int32 num = FEDM_ISCFunctionUnit.SetData(this.m_pFU, cId, data);
			Marshal.FreeHGlobal(ptr);
			return num;
		}

		public unsafe Int32 SetData(String id, UInt32 data)
		{
			sbyte* cId;
			IntPtr ptr = Marshal.StringToHGlobalAnsi(id);

			cId = (sbyte*)ptr.ToPointer();
			Int32 num = FEDM_ISCFunctionUnit.SetData(this.m_pFU, cId, data);
			Marshal.FreeHGlobal(ptr);
			return num;
		}

		/// <summary>
		/// The first bufLen bytes of data are copied into an unmanaged block before the call, so
		/// data must hold at least bufLen bytes. The ref array is only read, never replaced.
		/// </summary>
		public unsafe Int32 SetData(String id, ref Byte[] data, Int32 bufLen)
		{
			Int32 num;
			Byte* numPtr;
			sbyte* cId;
			IntPtr ptr = Marshal.StringToHGlobalAnsi(id);
			cId = (sbyte*)ptr.ToPointer();

			numPtr = (Byte*)OBIDISC4NET.Module1.operator_new((UInt32)bufLen);
			for (Int32 i = 0; i < bufLen; i++)
			{
				numPtr[i] = data[i];
			}
			Int32 num1 = num = FEDM_ISCFunctionUnit.SetData(this.m_pFU, cId, numPtr, bufLen);
			Marshal.FreeHGlobal(ptr);
			OBIDISC4NET.Module1.operator_delete(numPtr);
			return num1;
		}

		public unsafe Int32 SetData(String id, Byte data)
		{
			sbyte* cId;
			IntPtr ptr = Marshal.StringToHGlobalAnsi(id);

			cId = (sbyte*)ptr.ToPointer();
			Int32 num = FEDM_ISCFunctionUnit.SetData(this.m_pFU, cId, data);
			Marshal.FreeHGlobal(ptr);
			return num;
		}

		/// <summary>
		/// The attribute declares the boolean as a single byte for interop.
		/// </summary>
		public unsafe Int32 SetData(String id, [MarshalAs(UnmanagedType.U1)] Boolean data)
		{
			sbyte* cId;
			IntPtr ptr = Marshal.StringToHGlobalAnsi(id);

			cId = (sbyte*)ptr.ToPointer();
			Int32 num = FEDM_ISCFunctionUnit.SetData(this.m_pFU, cId, data);
			Marshal.FreeHGlobal(ptr);
			return num;
		}

		public Int32 GetHandle()
		{
			return this.m_iHandle;
		}

		public unsafe Int32 DelChild(Int32 outNr)
		{
			return FEDM_ISCFunctionUnit.DelChild(this.m_pFU, outNr);
		}

		/// <summary>
		/// Frees the native function unit once; the same on Dispose and on finalization.
		/// </summary>
		protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
		{
			OBIDISC4NET.Module1.delete(this.m_pFU);
			this.m_pFU = null;
		}

		public void Dispose()
		{
			this.Dispose(true);
			// Tells the runtime not to run a finalizer for this object once the native unit has
			// been released.
			GC.SuppressFinalize(this);
		}
	}
}
