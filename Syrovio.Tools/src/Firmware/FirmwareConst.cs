/*
 * Names the XML elements and attributes of the firmware catalogue file, plus the password passed
 * to the XML reader and writer. Reading and writing code compare against these same constants, so
 * changing a value changes the file format on both sides.
 */
namespace Syrovio.Tools.Firmware
{
	using System;

	public class FirmwareConst
	{
		public const string XMLSerial = "Serial";
		public const string XMLFirmwareEntryHW = "FirmwareEntryHW";
		public const string XMLNameBinary = "NameBinary";
		public const string XMLUpdater = "Updater";
		/// <summary>
		/// Passed as the password argument whenever a firmware file is opened or written in crypt
		/// mode.
		/// </summary>
		public const string TKeyFirmware = "<firmware-file-password>";
		public const string XMLChecksum = "Checksum";
		public const string XMLVersion = "Version";
		public const string XMLProduct = "Product";
		public const string XMLComment = "Comment";
		public const string XMLFirmware = "Firmware";
		public const string XMLFirmwareEntry = "FirmwareEntry";
		public const string XMLDate = "Date";
		public const string XMLVersionMajor = "VersionMajor";
		public const string XMLVersionMinor = "VersionMinor";
		public const string XMLSize = "Size";
		public const string XMLHardware = "Hardware";
	}
}
