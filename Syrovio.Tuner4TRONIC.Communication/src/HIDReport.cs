/*
 * Holds the raw bytes of one HID report. SetBuffer stores an array and records its length, while
 * the Buffer setter replaces the array without changing BufferLength.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
	/// <summary>
	/// Base class from which all input-reports and output-reports are derived.
	/// </summary>
	public abstract class HIDReport
	{
        /// <summary>
        /// The device argument is not kept.
        /// </summary>
        public HIDReport(HIDDevice oDev)
        {
        }

        private byte[] m_arrBuffer;
        public byte[] Buffer
        {
            get { return m_arrBuffer; }
            set { m_arrBuffer = value; }
        }


        private int m_nLength;
        public int BufferLength
        {
            get { return m_nLength; }
        }

        protected void SetBuffer(byte[] arrBytes)
        {
            m_arrBuffer = arrBytes;
            m_nLength = m_arrBuffer.Length;
        }
    }
}
