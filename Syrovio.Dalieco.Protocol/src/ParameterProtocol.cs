/*
 * Turns one token and its text value into a parameter frame, trying a byte first, then a boolean
 * mapped to 1 or 0.
 */
using System;

namespace Syrovio.Dalieco.Protocol {
	internal class ParameterProtocol : ProtocolItem {
		public ParameterProtocol(byte controlID, Tokens coding, string value) {
			ControlID = controlID;
			Coding = (byte)coding;
			byte convertedValue;
			if (byte.TryParse(value, out convertedValue)) {
				Data = convertedValue;
				return;
			}
			else {
				bool boolValue;
				if (value != null && bool.TryParse(value.ToLower(), out boolValue)) {
					Data = Convert.ToByte(boolValue ? 1 : 0);
					return;
				}
			}

			// Null or empty text becomes 0xFF; any other unparsable text, such as "300", throws.
			if (string.IsNullOrEmpty(value)) {
				Data = 0xFF;
				return;
			}

			throw new ArgumentException(value);
		}
	}
}
