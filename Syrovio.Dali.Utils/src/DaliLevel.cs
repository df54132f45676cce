/*
 * Holds a raw byte level and converts it implicitly to and from a logarithmic percentage, with 255
 * and NaN mapping to each other.
 */
using System;

namespace Syrovio.Dali.Utils {

    public struct DaliLevel {
        /// <summary>
        /// Spreads three decades over 253 steps: byte 1 is 0.1 percent and byte 254 is 100 percent.
        /// </summary>
        private const double DaliDevisor = 253.0 / 3.0;
        private const byte Min = 0, Max = 254;

        private byte value;

        public DaliLevel(byte daliValue = 0) {
            value = daliValue;
        }

        public static implicit operator byte(DaliLevel dali) {
            return dali.value;
        }

        public static implicit operator DaliLevel(byte value) {
            return new DaliLevel(value);
        }

        public static implicit operator double(DaliLevel dali) {
            if ((byte)dali != 255) {                // if not mask
                return ((byte)dali == 0) ? 0 : Math.Pow(10, ((byte)dali - 1) / DaliDevisor - 1); // return Lamp Power Lv to Dim
            }
            else return double.NaN;
        }


        public static implicit operator DaliLevel(double percent) {
            // 255 remains only for NaN; clamped nonzero input rounds to at least 1, so 100 gives
            // (2 + 1) * 253/3 + 1 = 254.
            byte daliValue = 255;
            if (!double.IsNaN(percent)) {
                percent = Math.Max(0, percent);
                percent = Math.Min(100, percent);
                // Dim to Lamp Power Lv
                daliValue = percent.Equals(0) ? Convert.ToByte(0) : Convert.ToByte(Math.Max(1, Math.Round((Math.Log10(percent) + 1) * DaliDevisor + 1)));
            }
            return new DaliLevel(daliValue);
        }
    }

}
