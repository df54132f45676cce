/*
 * Holds one frame's control, coding and data bytes; ID packs the fixed customer code into its high
 * nibble and the control ID into its low one.
 */
using System;

namespace Syrovio.Dalieco.Protocol {
	public class ProtocolItem {
		public ProtocolItem() : this(0, 0, 0) { }

		public ProtocolItem(byte id, byte coding, byte data) {
			ControlID = Convert.ToByte(id & 0xF);
			Coding = coding;
			Data = data;
		}

		public byte CustomerID {
			get { return 0x0A; }
		}

		public byte ControlID { get; protected set; }

		public byte ID {
			// For example, control ID 3 gives 0xA3.
			get { return Convert.ToByte((((CustomerID << 4) & 0xF0) + (ControlID & 0xF))); }
		}

		public byte Coding { get; protected set; }

		public byte Data { get; protected set; }
	}
}
