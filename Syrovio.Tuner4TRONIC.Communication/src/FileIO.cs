using Microsoft.Win32.SafeHandles;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// contains the structure & constant declarations needed to call the Win32 
    /// CreateFile & DeviceIOControl functions. 
    /// Also declares the DLL functions.
    /// Its class with internal visibility. Hence intentionally suppressing the fxcop warning
    /// </summary>
    internal sealed class FileIO
    {
        #region Public Fields

        internal const int FILE_FLAG_OVERLAPPED = 0x40000000;

        internal const int FILE_SHARE_READ = 0x00000001;

        internal const int FILE_SHARE_WRITE = 0x00000002;

        /// <summary>
        /// Win32 access right, equal to 0x80000000.
        /// </summary>
        internal const uint GENERIC_READ = 2147483648u;

        /// <summary>
        /// Win32 access right, equal to 0x40000000.
        /// </summary>
        internal const uint GENERIC_WRITE = 1073741824u;

        /// <summary>
        /// CreateFile returns this handle value on failure. Check IsInvalid on the returned
        /// SafeFileHandle.
        /// </summary>
        internal const int INVALID_HANDLE_VALUE = -1;

        internal const int OPEN_EXISTING = 3;

        internal const int WAIT_OBJECT_0 = 0;

        /// <summary>
        /// WaitForSingleObject result when the wait expires before the object is signaled.
        /// </summary>
        internal const int WAIT_TIMEOUT = 258;
       
        #endregion
       
        #region Public Methods

        /// <summary>
        /// Cancel all pending asynchronous operations that were issued by the calling thread for the specified file handle.
        /// </summary>
        /// <param name="hFile">A handle to the file for which to cancel all pending I/O operations.</param>
        /// <returns>The return value is the number of I/O operations canceled.</returns>
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        [SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        [DllImport("kernel32.dll", SetLastError = true)]
        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring", MessageId = "return")]
        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId="6")]
        internal static extern int CancelIo(SafeFileHandle hFile);

        /// <summary>
        /// CreateFile creates a new file or opens an existing file, pipe, communications resource, disk device, console, or one of several other operating system resources.
        /// </summary>
        /// <param name="lpFileName">LPCTSTR lpFileName, // pointer to name of the file</param>
        /// <param name="dwDesiredAccess">DWORD dwDesiredAccess, // access (read-write) mode</param>
        /// <param name="dwShareMode">DWORD dwShareMode, // share mode </param>
        /// <param name="lpSecurityAttributes">LPSECURITY_ATTRIBUTES lpSecurityAttributes, // security descriptor</param>
        /// <param name="dwCreationDisposition">DWORD dwCreationDisposition, // how to create</param>
        /// <param name="dwFlagsAndAttributes">DWORD dwFlagsAndAttributes, // file attributes</param>
        /// <param name="hTemplateFile">HANDLE hTemplateFile // handle to template file</param>
        /// <returns>If the function succeeds, the return value is an open handle to the specified file.</returns>
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        [SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring", MessageId = "return")]
        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "3")]
        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "6")]
        internal static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, uint lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, uint hTemplateFile);

        #endregion

        #region Private Classes
      
        /// <summary>
        /// Sequential layout keeps the field order for marshaling to Win32.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class SECURITY_ATTRIBUTES
        {
            internal int nLength;

            internal int lpSecurityDescriptor;

            internal int bInheritHandle;
        }

        #endregion
    }
}
