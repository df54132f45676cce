/*
 * Builds a closing frame that carries one checksum byte; the encoder adds two, one per byte.
 */
using System;

namespace Syrovio.Dalieco.Protocol {
	internal class SendConfigurationEnd : ProtocolItem {
		public SendConfigurationEnd(byte controlID, byte checkSum) {
			ControlID = controlID;
			Coding = Convert.ToByte(DaliEcoProtocol.Commands.SendConfigurationEnd);
			Data = checkSum;
		}
	}
}
