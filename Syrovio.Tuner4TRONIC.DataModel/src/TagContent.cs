/*
 * Decodes a tag's byte image into named bit fields and encodes edited field values back into it.
 * UpdateContent keeps a copy of the bytes and fills each readable field's Value. RestoreDataAll
 * then merges every field's Value into that copy and returns it, so UpdateContent has to run
 * first. Each field is located by byte offset, bit offset and length, and its bytes are read and
 * written little-endian.
 */
using System.Collections.Generic;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class TagContent
    {
        /// <summary>
        /// Working copy of the whole tag image. Decoding reads the caller's array, while encoding
        /// reads and patches this copy, and RestoreDataAll returns this same instance.
        /// </summary>
        private readonly ByteArray StoredTagData = new ByteArray();

        /// <summary>
        /// The values are the same objects as the public fields below, so a change made through
        /// either is seen by both.
        /// </summary>
        public Dictionary<string, TagField> Content = new Dictionary<string, TagField>();

        // Duty cycle high byte and low byte information stored in Simply NFC tag 
        public TagField DutyCycleHB1_8 = new TagField(16, 0, true, true);

        public TagField DutyCycleImax = new TagField(16, 2, true, true);

        public TagField DutyCycleLB5 = new TagField(8, 4, true, true);

        public TagField DutyCycleLB6 = new TagField(8, 5, true, true);

        public TagField DutyCycleLB7 = new TagField(8, 6, true, true);

        public TagField DutyCycleLB8 = new TagField(8, 7, true, true);

        public TagField DutyCycleLB1 = new TagField(8, 8, true, true);

        public TagField DutyCycleLB2 = new TagField(8, 9, true, true);

        public TagField DutyCycleLB3 = new TagField(8, 10, true, true);

        public TagField DutyCycleLB4 = new TagField(8, 11, true, true);

        // access Code2 information stored in Simply NFC tag (32.bit)
        public TagField AccessCode2 = new TagField(32, 12, false, false);

        // Current information stored in Simply NFC tag 
        public TagField Current = new TagField(16, 24, true, true);

        // Gtin of the device stored in Simply NFC tag (8 bytes)
        public TagField Gtin = new TagField(64, 28, true, true);

        // Switch Off information stored in Simply NFC tag
        public TagField SwitchOffTime = new TagField(16, 36, true, false);

        // OnOff Counter stored in Simply NFC tag
        public TagField OnOffCounter = new TagField(16, 38, true, true);

        // Operating Time stored in Simply NFC tag
        public TagField OperatingTime = new TagField(32, 40, true, false);

        // Assignment byte stored in Simply NFC tag
        public TagField Assignment = new TagField(4, 44, true, true);

        // Check write protected stored in Simply NFC tag
        public TagField CheckWriteProt = new TagField(8, 45, true, false);

        // PwmImax information stored in Simply NFC tag 
        public TagField PwmPeriodImax = new TagField(16, 46, true, true);

        // access Code1 information stored in Simply NFC tag (32.bit)
        public TagField AccessCode1 = new TagField(32, 48, false, false);

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so each key registered here must stay unique.
        /// </summary>
        public TagContent()
        {
            // duty cycle high byte and low byte information
            this.Content.Add("NFC3:CLO-Adjust", this.DutyCycleHB1_8);
            this.Content.Add("NFC3:PWM-Cycle", this.DutyCycleImax);
            this.Content.Add("NFC3:CLO5", this.DutyCycleLB5);
            this.Content.Add("NFC3:CLO6", this.DutyCycleLB6);
            this.Content.Add("NFC3:CLO7", this.DutyCycleLB7);
            this.Content.Add("NFC3:CLO8", this.DutyCycleLB8);
            this.Content.Add("NFC3:CLO1", this.DutyCycleLB1);
            this.Content.Add("NFC3:CLO2", this.DutyCycleLB2);
            this.Content.Add("NFC3:CLO3", this.DutyCycleLB3);
            this.Content.Add("NFC3:CLO4", this.DutyCycleLB4);

            // access Code2 information
            this.Content.Add("AccessCode2", this.AccessCode2);

            // Current information
            this.Content.Add("NFC3:Current", this.Current);

            // Gtin of the device
            this.Content.Add("Gtin", this.Gtin);

            // switch off time
            this.Content.Add("SwitchOffTime", this.SwitchOffTime);

            // On Off Counter
            this.Content.Add("OnOffCounter", this.OnOffCounter);

            // Operating Time
            this.Content.Add("NFC3:OpsTime", this.OperatingTime);

            // Assignment byte
            this.Content.Add("Assignment", this.Assignment);

            // Check write protected
            this.Content.Add("CheckWriteProt", this.CheckWriteProt);

            // PwmImax information
            this.Content.Add("PwmPeriodImax", this.PwmPeriodImax);

            // access Code1 information
            this.Content.Add("AccessCode1", this.AccessCode1);
        }

        /// <summary>
        /// AccessCode1 at byte 48 reaches furthest, so data needs at least 52 bytes for every field
        /// to be read.
        /// </summary>
        public void UpdateContent(ByteArray data)
        {
            this.TagDump(data);
            this.StoreDataAll(data);
        }

        public void TagDump(ByteArray data)
        {
            this.StoredTagData.Clear();
            this.StoredTagData.AddRange(data);
        }

        private void StoreDataAll(ByteArray data)
        {
            this.TagDump(data);

            foreach (var row in this.Content)
            {
                this.StoreDataSingleField(row, data);
            }
        }

        public void StoreDataSingleField(KeyValuePair<string, TagField> partOfContent, ByteArray data)
        {
            // Fields with IsReadable false, the two access codes, keep whatever Value they already
            // had.
            if (partOfContent.Value.IsReadable)
            {
                int byteCount = this.DetermineNoBytes(partOfContent);
                ulong bitmask = this.CreateBitMaskStore(partOfContent);

                partOfContent.Value.Value = this.DetermineValueStore(byteCount, bitmask, partOfContent, data);
            }
        }

        /// <summary>
        /// Counts the bytes the field touches. For example, 12 bits at bit offset 6 gives 1 whole
        /// byte, then restBits 4+6=10 adds 1 and its remainder 2 adds one more, so 3 bytes cover
        /// bits 6 to 17.
        /// </summary>
        public int DetermineNoBytes(KeyValuePair<string, TagField> partOfContent)
        {
            int byteCount = partOfContent.Value.LengthInBits / 8;
            int restBits = (partOfContent.Value.LengthInBits % 8) + partOfContent.Value.OffsetInBits;

            byteCount += restBits / 8;

            if (restBits % 8 != 0)
            {
                byteCount++;
            }

            return byteCount;
        }

        public ulong CreateBitMaskStore(KeyValuePair<string, TagField> partOfContent)
        {
            // A mask of LengthInBits ones, so 16 bits gives 0xFFFF. A length of 64 is handled
            // apart because 2^64 does not fit in a ulong.
            return partOfContent.Value.LengthInBits >= 64 ? ulong.MaxValue : (ulong)System.Math.Pow(2, partOfContent.Value.LengthInBits) - 1;
        }

        /// <summary>
        /// The byte at OffsetInBytes is lowest, and the bit offset is dropped before masking. For
        /// example, Current with 0x34 at byte 24 and 0x12 at byte 25 yields 0x1234.
        /// </summary>
        public ulong DetermineValueStore(int byteCount, ulong bitmask, KeyValuePair<string, TagField> partOfContent, ByteArray data)
        {
            ulong tagValue = 0;

            for (int i = 0; i < byteCount; i++)
            {
                tagValue += (ulong)data[partOfContent.Value.OffsetInBytes + i] << (i * 8);
            }

            tagValue = tagValue >> partOfContent.Value.OffsetInBits;
            tagValue = tagValue & bitmask;

            return tagValue;
        }

        /// <summary>
        /// Every field is written back, readable or not, so a field that was never decoded
        /// contributes its current Value, which is zero unless a caller set it.
        /// </summary>
        public ByteArray RestoreDataAll()
        {
            foreach (var row in this.Content)
            {
                this.RestoreDataSingleField(row);
            }

            return this.StoredTagData;
        }

        public void RestoreDataSingleField(KeyValuePair<string, TagField> partOfContent)
        {
            int byteCount = this.DetermineNoBytes(partOfContent);
            ulong bitmask = this.CreateBitMaskRestore(partOfContent);
            ulong value = this.DetermineValueRestore(byteCount, bitmask, partOfContent);

            this.RestoreValue(byteCount, value, partOfContent);
        }

        /// <summary>
        /// The inverted, shifted mask clears only the field's bits. For Assignment, 4 bits at
        /// offset 0, it is all ones except the low nibble.
        /// </summary>
        public ulong CreateBitMaskRestore(KeyValuePair<string, TagField> partOfContent)
        {
            return ~(this.CreateBitMaskStore(partOfContent) << partOfContent.Value.OffsetInBits);
        }

        /// <summary>
        /// Keeps the neighbouring bits of shared bytes from the stored copy and ORs in the shifted
        /// Value. For example, stored 0xA7 with an Assignment Value of 3 gives 0xA3.
        /// </summary>
        public ulong DetermineValueRestore(int byteCount, ulong bitmask, KeyValuePair<string, TagField> partOfContent)
        {
            ulong value = 0;

            for (int i = 0; i < byteCount; i++)
            {
                value += (ulong)this.StoredTagData[partOfContent.Value.OffsetInBytes + i] << (i * 8);
            }

            value = value & bitmask;
            value = value | (partOfContent.Value.Value << partOfContent.Value.OffsetInBits);

            return value;
        }

        /// <summary>
        /// Splits the value little-endian into byteCount bytes and hands them to StoredTagData.Copy
        /// at the field's OffsetInBytes.
        /// </summary>
        public void RestoreValue(int byteCount, ulong value, KeyValuePair<string, TagField> partOfContent)
        {
            ByteArray data = new ByteArray();

            for (int i = 0; i < byteCount; i++)
            {
                data.Add((byte)(value >> (8 * i)));
            }

            this.StoredTagData.Copy(partOfContent.Value.OffsetInBytes, data);
        }
    }
}
