/*
 * Groups command byte values, identifier strings, sizes and limits used by the communication code
 * as compile-time constants.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public class DaliConstants
    {
        public const byte AddressCommand = 0xa3;
        public const int ComType = 0x05;
        public const int Constant = 0x06;
        public const float DaliFirmwareVersionMinimum = 2.5f;
        public const byte MaxDaliCommands = 13;
        public const byte DaliCommandsDataSize = 52;
        public const byte MemoryBankCommand = 0xc3;
        public const byte SetDTR2Command = 0xc5;
        public const int OptionType = 0x06;
        public const int DaliEventType = 0x00;
        public const int PackageSize = 64;
        public const string PID = "0049";
        public const int Portvalue = 0x0;
        public const int StartDataBlock = 5;
        public const string VID = "0681";
        /// <summary>
        /// Matches the 64 short addresses 0–63 that the addressing code scans.
        /// </summary>
        public const byte MaxBallastSupported = 64;
    }
}
