/*
 * Describes one bit range in the tag image by byte offset, bit offset and length, and holds its
 * value. The setter always cuts the value to LengthInBits bits, so a 4-bit field given 0x1F stores
 * 0x0F.
 */
using System;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class TagField
    {
        private ulong internalValue;

        public int LengthInBits { get; set; }

        public int OffsetInBytes { get; set; }

        public int OffsetInBits { get; set; }

        public bool IsReadable { get; set; }

        public bool IsVisible { get; set; }

        public ulong Value
        {
            get
            {
                return this.internalValue;
            }
            set
            {
                ulong Shifter = this.LengthInBits >= 64 ? ulong.MaxValue : (ulong)Math.Pow(2, this.LengthInBits) - 1;
                this.internalValue = value & Shifter;
            }
        }

        /// <summary>
        /// LengthInBits starts at 0 here, so a Value set before LengthInBits is masked to 0.
        /// </summary>
        public TagField()
        {
        }

        public TagField(int lengthInBits, int offsetInBytes, bool isReadable, bool isvisible, ulong value = 0)
        {
            // LengthInBits is assigned before Value because the setter masks with it. Changing
            // LengthInBits later does not re-mask a value that is already stored.
            this.LengthInBits = lengthInBits;
            this.OffsetInBytes = offsetInBytes;
            this.IsReadable = isReadable;
            this.OffsetInBits = 0;
            this.IsVisible = isvisible;
            this.Value = value;
        }

        public TagField(int lengthInBits, int offsetInBytes, int offsetInBits, bool isReadable, bool isvisible, ulong value = 0)
        {
            this.LengthInBits = lengthInBits;
            this.OffsetInBytes = offsetInBytes;
            this.OffsetInBits = offsetInBits;
            this.IsReadable = isReadable;
            this.IsVisible = isvisible;
            this.Value = value;
        }
    }
}
