using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
	/// <summary>
	/// Represents custom input reports.
	/// </summary>
	public class HIDInputReport : InputReport
	{
        public HIDInputReport(HIDDevice oDev)
            : base(oDev)
        {
        }

        byte[] arrData;

        /// <summary>
        /// returns recieved data
        /// </summary>
        public byte[] Data
        {
            get { return arrData; }
        }

        /// <summary>
        /// Data is the same array given to SetData, not a copy; its length is InputReportLength.
        /// </summary>
        public override void ProcessData()
        {
            //In this implementation, the data is passed directly through to the caller
            arrData = Buffer;
        }

	}
}
