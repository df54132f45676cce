using System;

namespace Syrovio.Dalieco.Protocol {
	/// <summary>
	/// Sets the config interface parameter. The Dalieco eco most be
	/// in programming mode  to process this commands. Only the master PC can
	/// pairform the operation.
	/// 
	/// 0x25: Set control interface system parameters:
	///       data: [SSSSNNNN] SSSS: ParamType, NNNN: Control Interface
	///             Control interface 0 as broadcast for global system
	///             parameters.
	/// </summary>
	/// <param name="controlID">
	/// Control interface ID (dali address of the dali eco)
	/// </param>
	/// <param name="systemParameter">System parameter (default: 0)</param>
	/// <param name="newControlID">control interface ID</param>
	internal class SetSystemParameter : ProtocolItem {
		/// <summary>
		/// The control ID passed here addresses the frame, while newControlID is packed into the
		/// data byte.
		/// </summary>
		public SetSystemParameter(
			byte controlID,
			byte systemParameter = 0,
			byte newControlID = 0) {
			// base.ControlID must be named because the private ControlID below hides it and writes
			// into Data instead.
			base.ControlID = controlID;
			Coding = Convert.ToByte(DaliEcoProtocol.Commands.SetSystemParams);
			// Each setter keeps the other nibble, so the two calls can come in either order;
			// systemParameter 2 and newControlID 5 give Data 0x25.
			SystemParameter = systemParameter;
			ControlID = newControlID;

		}

		/// <summary>
		/// Writes only the low nibble of Data; the high four bits of value are dropped.
		/// </summary>
		private new byte ControlID {
			set {
				Data &= 0xF0;
				Data |= (byte)(0x0F & value);
			}
		}

		/// <summary>
		/// Writes only the high nibble of Data, holding the parameter type.
		/// </summary>
		private byte SystemParameter {
			set {
				Data &= 0x0F;
				Data |= (byte)((0x0F & value) << 4);
			}
		}
	}
}
