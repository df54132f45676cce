using System;
using System.Linq;


namespace Syrovio.Encryptor
{
    /// <summary>
    /// Encryption and decryption of the PIN value.
    /// </summary>
    public static class Pin
    {
        #region Public Operations
        /// <summary>
        /// Encrypts/Decrypts the PIN. As the operation is a toggle the result is also
        /// used for getting back the original PIN.
        /// 
        /// 1. PIN Transmission to SYROVIO
        /// The PIN is first XOR’ed with the pre-shared Mask value, then the nibbles of
        /// the resulting 16-bit value are reversed in order as follows:  
        /// 
        /// E = PIN ^ Mask
        /// Final Value = E[15 … 12] + E[11 … 8] * 16 + E[7 … 4] * 256 + E[3 … 0] * 4096
        /// where E[3 … 0] denotes the least significant nibble and E[15 … 12] the most significant one. 
        /// 
        /// The XOR-operation is based on a pre-shared Mask value. 
        /// The Mask is hardcoded in the encryption component and can thus not be modified:
        /// Mask = 0xA5A5 = 1010010110100101b
        /// 
        /// 2. PIN Receiving from SYROVIO
        /// 
        /// The following specification outlines an “inverse” implementation of the corresponding SYROVIO DALI 2.0 PIN encryption for PIN values up to 9999. 
        /// 
        /// Since the XOR mask as well as the nibble swapping is performed symmetrically the decryption algorithm is identical to the encryption algorithm. 
        /// </summary>
        /// <param name="pin">The value to be encrypted/decrypted.</param>
        /// <returns>The encrypted/decrypted pin value.</returns>
        public static ushort Encrypt(ushort pin)
        {
            // PINs above 9999 throw, because the scheme is only defined for PIN values up to 9999.
            if (pin > MaxValue)
            {
                throw new ArgumentOutOfRangeException("pin");
            }

            // Zero is returned unchanged as zero and is never masked or reordered.
            ushort result = InvalidValue;

            if (pin != InvalidValue)
            {
                // Example: PIN 1234 is 0x04D2, and 0x04D2 ^ 0xA5A5 gives 0xA177.
                result = (ushort)(pin ^ Mask);

                // This reverses the nibble order, so 0xA177 becomes 0x771A. The largest sum is 15
                // * (1 + 16 + 256 + 4096) = 65535, so the ushort cast never truncates.
                result = (ushort)(result.GetNibble(Nibble3) +
                                      result.GetNibble(Nibble2) * Nibble2Shift +
                                      result.GetNibble(Nibble1) * Nibble1Shift +
                                      result.GetNibble(Nibble0) * Nibble0Shift);
            }

            return result;
        }

        /// <summary>
        /// The state starts at 0xFFFFFFFF and takes three 32-bit words in a fixed order, with the
        /// cleartext in the middle. Changing the order or either constant changes every result. The
        /// final state is returned with no closing inversion.
        /// </summary>
        public static uint EncryptMsk(uint cleartext)
        {
            uint state = Utils.Crc32(0xFFFFFFFF, 0xC7FC5F80);
            state = Utils.Crc32(state, cleartext);
            state = Utils.Crc32(state, 0x06230302);

            return state;
        }
        #endregion

        #region Constants
        /// <summary>
        /// The pre-shared Mask value.
        /// </summary>
        private const ushort Mask = 0xA5A5;

        /// <summary>
        /// Maximal allowed PIN value.
        /// </summary>
        private const ushort MaxValue = 9999;

        /// <summary>
        /// PIN value that is not allowed.
        /// Would lead the result to be zero which in this case is not allowed.
        /// </summary>
        private const ushort InvalidValue = 0;

        /// <summary>
        /// Bit value position for the first nibble (bit 0 to 3).
        /// </summary>
        private const int Nibble0 = 0;

        /// <summary>
        /// Multiplier that moves the first nibble to the most significant nibble position.
        /// </summary>
        private const int Nibble0Shift = 1 << 12; // 4096

        /// <summary>
        /// Bit value position for the second nibble (bit 4 to 7).
        /// </summary>
        private const int Nibble1 = 1;

        /// <summary>
        /// see Nibble0Shift
        /// </summary>
        private const int Nibble1Shift = 1 << 8; // 256

        /// <summary>
        /// Bit value position for the third nibble (bit 8 to 11).
        /// </summary>
        private const int Nibble2 = 2;

        /// <summary>
        /// see Nibble0Shift
        /// </summary>
        private const int Nibble2Shift = 1 << 4; // 16

        /// <summary>
        /// Bit value position for the fourth nibble (bit 12 to 15).
        /// </summary>
        private const int Nibble3 = 3;

        /// <summary>
        /// see Nibble0Shift
        /// </summary>
        private const int Nibble3Shift = 1; // 1
        #endregion
    }
}
