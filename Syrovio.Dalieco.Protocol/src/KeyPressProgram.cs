/*
 * Builds the key-press frame that opens each encoded configuration; its data byte names the target
 * programming head.
 */
using System;

namespace Syrovio.Dalieco.Protocol {
	internal class KeyPressProgram : ProtocolItem {
		private const byte PC1 = 0x33;
		private const byte PC2 = 0x2D;

		public KeyPressProgram(byte controlID, TargetType target) {
			ControlID = controlID;
			Coding = Convert.ToByte(DaliEcoProtocol.Commands.KeyPressProg);
			Data = ((target == TargetType.PC1) ? PC1 : PC2);
		}
	}
}
