/*
 * Builds the start frame; its data byte counts the frames after it, both end frames included.
 */
using System;

namespace Syrovio.Dalieco.Protocol {
	internal class SendConfigurationStart : ProtocolItem {
		public SendConfigurationStart(byte controlID, byte numberEntries) {
			ControlID = controlID;
			Coding = Convert.ToByte(DaliEcoProtocol.Commands.SendConfigurationStart);
			Data = numberEntries;
		}
	}
}
