using System;
using System.Runtime.InteropServices;

namespace Syrovio.Tuner4TRONIC.Communication
{
	/// <summary>
	/// Exception thrown when an error occurs in HID data.
	/// </summary>
	/// <remarks>
	/// More specific form of the application exception.
	/// </remarks>
	[Serializable]
	public class HIDDeviceException : ApplicationException
	{
        public HIDDeviceException(string strMessage)
            : base(strMessage)
        {
        }

        /// <summary>
        /// Used to generate the exception.
        /// </summary>
        /// <param name="strMessage"></param>
        /// <returns></returns>
        public static HIDDeviceException GenerateError(string strMessage)
        {
            return new HIDDeviceException(string.Format("Msg:{0}", strMessage));
        }
        /// <summary>
        /// Used to generate the exception.
        /// </summary>
        /// <param name="strMessage"></param>
        /// <returns></returns>
        public static HIDDeviceException GenerateWithWinError(string strMessage)
        {
            return new HIDDeviceException(string.Format("Msg:{0} WinEr:{1:X8}", strMessage, Marshal.GetLastWin32Error()));
        }
	}
}
