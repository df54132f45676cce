/*
 * Plain data holder for one event: ID, IDD string, date and time as separate bytes, action, error,
 * input and source IP, with the constructor zeroing each number and setting both strings empty.
 */
using System;

namespace LORNEBEX.myAXXESS
{
	public class FedmIscMyAxxessEvent_MC
	{
		// Fields
		public byte ucEventID;
		public String sIDD;
		public byte ucDay;
		public byte ucMonth;
		public byte ucYear;
		public byte ucHour;
		public byte ucMinute;
		public byte ucSecond;
		public byte ucAction;
		public UInt32 uiError;
		public byte ucInput;
		public String sSourceIP;

		// Methods
		public FedmIscMyAxxessEvent_MC()
		{
			ucEventID = 0;
			String Empty = "";
			sIDD = Empty;
			ucDay = 0;
			ucMonth = 0;
			ucYear = 0;
			ucHour = 0;
			ucMinute = 0;
			ucSecond = 0;
			ucAction = 0;
			uiError = 0;
			ucInput = 0;
			sSourceIP = Empty;
		}
	}
}
