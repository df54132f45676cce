using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Syrovio.Dalieco.Protocol {
	public enum TargetType {
		PC1,
		PC2
	}

	internal enum Tokens : byte {
		Mode = 0x1A,
		ControlID = 0x25,
		SwitchOffDelay = 0x07,
		OnLevelCh1 = 0x04,
		StandBy1Time = 0x0A,
		MaxLevelCh1 = 0x1F,
		MinLevelCh1 = 0x20,
		MaxLevelCh2 = 0x23,
		MinLevelCh2 = 0x24,
		RegulationStartLevel = 0x26,
		SwitchOnHysteresis = 0x27,

		// Config 2 bytes
		ConfigByte1 = 0x1E,
		ConfigByte2 = 0x2B,
        StandBy1LevelCh1 = 0x08,
        StandBy1LevelCh2 = 0x09,
        OnLevelCh2 = 0x05,
        Offset = 0x06,
        BurnIn = 0x0E,
        MotionDetection = 0x1B,
        LightRegulation = 0x1C,
        SyncFunction = 0x13,
        PowerOnBehaviour = 0x10,
        PirInhibitTime = 0x0F,
        StandBy2Time = 0x0D,
        CLBurningHours = 0x28,
        StandBy2LevelCh1 = 0x0B,
        StandBy2LevelCh2 = 0x0C,
        PushButtonFunction = 0x14,
        AutomaticCompensation = 0x15,
        SmoothDimming = 0x1D,
        PbcStateCh1 = 0x29,
        PbcStateCh2 = 0x2A,
        Geometry = 0x2C,
	}
	
	/// <summary>
	/// Recieve Protocol:
	/// 
	/// +-----------+--------------+----------------+------------+------+
	/// | Customer  |  Control ID  | Protocol Coding|   Data     | CRC  |
	/// +-----------+--------------+----------------+------------+------+
	/// |   0xA     |       x      |     xx         |   xxxxxx   | xxxx |
	/// +-----------+--------------+----------------+------------+------+
	/// 
	/// </summary>
	public class DaliEcoProtocol {
		public enum Commands : byte {
            KeyPressManual = 0x01, // SW (Manual Operation)
            KeyPressProg =   0x02, // PC1, PC2, (Programming)
            KeyPressRecord = 0x03, // SW (Learning)
            
            SendRecordStart = 0x11, // PC1, PC2 (Learning)
            SendRecordEnd = 0x12,   // PC1, PC2 (Learning)
            
            SendConfigurationStart = 0x21, // PC1,
            SendConfigurationEnd = 0x22,   // PC1
            SetSystemParams = 0x25, // PC1 (Config interface: System parameter)
            
            // Control data
            SendCounter1 = 0x31, // SW
            SendCounter2 = 0x32, // SW (Switch physically in nearby control interface)
            
            ConfOnLevelCh1      = 0x04,
	        ConfOnLevelCh2	    = 0x05,
            ConfOffsetCh2       = 0x06,
            ConfSwitchOffDelay  = 0x07,
            ConfStandBy1LevelCh1= 0x08,
	        ConfStandBy1LevelCh2= 0x09,
	        ConfStandBy1Time    = 0x0A,
	        ConfStandBy2LevelCh1= 0x0B,
	        ConfStandBy2LevelCh2= 0x0C,
            ConfStandBy2Time    = 0x0D,
            ConfEnableBurnIn    = 0x0E,
            ConfPirInhibitTime  = 0x0F,
            ConfPowerOnBehavor  = 0x10,
            ConfSyncFunction    = 0x13,
            ConfPushButtonFunction = 0x14,
            ConfEnableAutoDegradationCompensation = 0x15,
            ConfRegUpFadeRate   = 0x16,
            ConfRegDownFadeRate = 0x17,
            ConfUpFadeRate      = 0x18,
            ConfDownFadeRate    = 0x19,
            ConfBaseMode        = 0x1A,
            ConfMotionDetection = 0x1B,
            ConfLightRegulation = 0x1C,
            ConfDimSmoothness   = 0x1D,
            ConfigByte1         = 0x1E,
            ConfMaxLevelCh1     = 0x1F,
            ConfMinLevelCh1     = 0x20,
            ConfMaxLevelCh2     = 0x23,
            ConfMinLevelCh2     = 0x24,
            ConfRegulationStartLevel = 0x26,
            ConfSwitchOnHysteresis   = 0x27,
            ConfCLBurningHours       = 0x28,
	        ConPbcStateCh1 = 0x29,
	        ConPbcStateCh2 = 0x2A,
            ConfigByte2 = 0x2B, // Geometrie, Bi Flux, CostumerID (most be 1010 to communicate).
			Geometry = 0x2C,
        }

		/// <summary>
		/// Shared by every frame built by Encode, so it must be set before encoding.
		/// </summary>
		public static byte ControlID { get; set; }

		/// <summary>
		/// For each key or value in items a specified frame will be created. A keypress
		/// frame with the PC program and a send configuration start and a send configuration
		/// end frame will be created.
		/// </summary>
		/// <param name="target">
		/// Programming head to program (normally PC1)
		/// </param>
		/// <param name="items">
		/// A collection of key value pairs mapping token names to their values
		/// </param>
		/// <returns>
		/// Returns a collection of Protocol Items, which
		/// end with two checksum entries
		/// </returns>
		public static IEnumerable<ProtocolItem> Encode(
			TargetType target,
			IEnumerable<KeyValuePair<string, string>> items) {
			List<ProtocolItem> protocolItems = new List<ProtocolItem>();
			ProtocolItem protocol = null;
			// Keys that are not Tokens names are skipped without error, including the
			// "ChannelCoupling" key produced by Decode.
			foreach (var item in items) {
				// only known tokens
				if (Enum.GetNames(typeof(Tokens)).Contains(item.Key)) {
					// well known convert tokens to enum
					Tokens type = (Tokens)Enum.Parse(typeof(Tokens), item.Key);
					if (type == Tokens.ControlID) {
						// Exceptional token
						// Control interface token
						byte newControlId;
						// A ControlID value that is not a number from 0 to 255 drops the token
						// rather than throwing.
						if (byte.TryParse(item.Value, out newControlId)) {
							protocol = new SetSystemParameter(ControlID,
								newControlID: newControlId);
						}
						else {
							// omit token
							protocol = null;
						}
					}
					else {
						// A value ParameterProtocol cannot read throws ArgumentException out of
						// Encode.
						protocol =
							new ParameterProtocol(ControlID,
									      (Tokens)Enum.Parse(typeof(Tokens), item.Key),
									      item.Value);
					}

					if (protocol != null) {
						protocolItems.Add(protocol);
					}
				}
			}

			// at least the checksum to verify the configruation protocol frames must be send
			byte[] sum = BitConverter.GetBytes(Convert.ToUInt16(protocolItems.Sum(item => item.ID + item.Coding + item.Data)));
			protocol = new SendConfigurationEnd(ControlID, sum[1]);
			protocolItems.Add(protocol);
			protocol = new SendConfigurationEnd(ControlID, sum[0]);
			protocolItems.Add(protocol);

			// The number entries (without Configmode or Number entries)
			protocol = new SendConfigurationStart(ControlID, Convert.ToByte(protocolItems.Count));
			// The start frame goes in first and the key press after it, so the key press ends up
			// as frame 0.
			protocolItems.Insert(0, protocol);

			protocol = new KeyPressProgram(ControlID, target);
			protocolItems.Insert(0, protocol);
			return protocolItems;
		}

		private const string ChannelCoupling = "ChannelCoupling";
		private const int NumberFrameStartMessages = 2;
		private const byte Broadcast = 0;

		/// <summary>
		/// Decodes any items which are send from dalieco.
		/// </summary>
		public static Dictionary<string, string> Decode(IEnumerable<ProtocolItem> items) {
			Dictionary<string, string> decodedItems = new Dictionary<string, string>();
			// At least the key press, the start frame and both end frames must be present.
			if (items.Count() >= 4) { // one "Number entries" item and two "Configure end" item
				// Frame structure in bytes
				// [0]: Programm on
				// [1]: Configure start
				// [2]: Configure entry
				// [...]: Configure entry
				// [n - 1]: Configure end
				// [n]: Configure end
				if (items.First().Coding == Convert.ToByte(Commands.KeyPressProg) &&
				    items.Skip(1).First().Coding == Convert.ToByte(Commands.SendConfigurationStart) &&
				    items.Skip(1).First().Data == items.Count() - NumberFrameStartMessages &&
				    items.Reverse().First().Coding == Convert.ToByte(Commands.SendConfigurationEnd) &&
				    items.Reverse().Skip(1).First().Coding == Convert.ToByte(Commands.SendConfigurationEnd)) {

					// Remove Control header and program on
					// Remove Number entries
					items = items.Take(items.Count() - NumberFrameStartMessages).Skip(2);
					foreach (ProtocolItem item in items)
					{
						// An unknown coding gives a null key, and a repeated coding gives a
						// duplicate key. Both make Add throw an ArgumentException, which is
						// reported as InvalidDataException.
						try {
							string key = Enum.GetName(typeof(Tokens), item.Coding);
							decodedItems.Add(key, item.Data.ToString());
						}
						catch (ArgumentException) {
							throw new InvalidDataException("Unknown item " + item.Coding);
						}
					}
					// The channels count as coupled only when neither OnLevelCh2 nor
					// StandBy1LevelCh2 was sent.
					bool channelCoupling = !decodedItems.ContainsKey(Tokens.OnLevelCh2.ToString()) &&
					                      !decodedItems.ContainsKey(Tokens.StandBy1LevelCh2.ToString());
					// Lower case "true"/"false" matches what ParameterProtocol accepts.
					decodedItems.Add(ChannelCoupling, channelCoupling.ToString().ToLower());
				}
				else {
					throw new InvalidDataException("Invalid protocol frame");
				}
			}
			else {
				throw new InvalidDataException("Too less protocols");
			}
			return decodedItems;
		}
	}
}
