using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
	/// <summary>
	/// Represents custom output reports.
	/// </summary>
	public class HIDOutputReport : OutputReport
	{
        public HIDOutputReport(HIDDevice oDev)
            : base(oDev)
        {

        }

        /// <summary>
        /// Copies the given data into the report buffer behind a leading zero byte.
        /// </summary>
        /// <returns>false when the data did not fit into the report</returns>
        public bool SendData(byte[] buffer)
        {
            //create a new buffer with the information
            byte[] arrBuffer = this.Buffer;

            byte v_Length;

            if (buffer.Length > arrBuffer.Length)
            {
                v_Length = ((byte)arrBuffer.Length);

            }
            else
            {
                v_Length = ((byte)buffer.Length);
            }

            byte[] arrData = new Byte[arrBuffer.Length + 1];

            for (int nCount = 0; nCount < v_Length; nCount++)
            {
                arrData[nCount + 1] = buffer[nCount];
            }

            //SOF ZERO
            //in this case, the first bit is the handle
            arrData[0] = 0;

            //add the information
            this.Buffer = arrData;

            if (arrBuffer.Length < buffer.Length)
            {
                return false;
            }

            return true;
        }
	}
}
