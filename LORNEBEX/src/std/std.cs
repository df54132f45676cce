/*
 * Raw helpers for a 28-byte native string buffer addressed by byte offsets. InitializeBuffer sets
 * the words at offsets 20 and 16 and the first byte, then copies the source through Module1.Assign
 * starting at 0 with length UInt32.MaxValue.
 */
using System;
using System.Runtime.InteropServices;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	internal struct StringBuffer
	{
		public static unsafe void InitializeBuffer(StringBuffer* target, StringBuffer* source)
		{
			*(int*)((byte*)target + 20) = 15;
			*(int*)((byte*)target + 16) = 0;
			*(sbyte*)target = 0;
			OBIDISC4NET.Module1.Assign(target, source, 0u, UInt32.MaxValue);
		}

		/// <summary>
		/// Frees the block addressed by the first word only when the word at offset 20 is 16 or
		/// more, then restores the values InitializeBuffer sets, so the buffer can be reused.
		/// </summary>
		public static unsafe void ReleaseBuffer(StringBuffer* buffer)
		{
			if (16u <= (uint)(*(int*)((byte*)buffer + 20)))
			{
				OBIDISC4NET.Module1.delete((void*)(*(int*)buffer));
			}
			*(int*)((byte*)buffer + 20) = 15;
			*(int*)((byte*)buffer + 16) = 0;
			*(sbyte*)buffer = 0;
		}
	}

	internal struct StringAllocator
	{
		public static unsafe void AssignFrom(StringAllocator* target, StringAllocator* source)
		{
		}
	}
}
