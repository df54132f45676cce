namespace Syrovio.Tools
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Converts telegram structures to and from their bytes in marshalled layout (host byte order,
  /// packing as the structure declares).
  /// </summary>
  public static class StructToArray
  {
    /// <summary>
    /// Gets the bytes of a structure.
    /// </summary>
    public static byte[] Convert<T>(T structure) where T : struct
    {
      byte[] result = new byte[Marshal.SizeOf(typeof(T))];
      GCHandle handle = GCHandle.Alloc(result, GCHandleType.Pinned);
      try
      {
        Marshal.StructureToPtr(structure, handle.AddrOfPinnedObject(), false);
      }
      finally
      {
        handle.Free();
      }

      return result;
    }

    /// <summary>
    /// Builds a structure from bytes; missing bytes at the end read as zero, surplus bytes are
    /// ignored.
    /// </summary>
    public static T Convert<T>(byte[] data) where T : struct
    {
      byte[] buffer = new byte[Marshal.SizeOf(typeof(T))];
      Array.Copy(data, buffer, Math.Min(data.Length, buffer.Length));
      GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
      try
      {
        return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
      }
      finally
      {
        handle.Free();
      }
    }
  }
}
