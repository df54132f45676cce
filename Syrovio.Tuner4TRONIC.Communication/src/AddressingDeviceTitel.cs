/*
 * Holds what addressing has learned about one device: its short address, the three bytes of its
 * random address, a Multi flag and the device count fields. Both constructors preset the random
 * bytes to 0xff and store an out-of-range short address as 0xff. The second constructor also
 * splits a 24-bit search address into the three bytes, and RandomAddress joins them back together.
 * MustByAnalysed treats the all-0xff preset as the mark of an unknown random address. The two
 * string methods format the bytes for display.
 */
using System;
using System.Linq;
using System.Text;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>Addressing Device</summary>
    public class AddressingDeviceTitel
    {
        /// <summary>Konstruktor</summary>
        public AddressingDeviceTitel(byte shortAddress)
        {
            // vorbelegung
            RandomHigh = 0xff;
            RandomMid = 0xff;
            RandomLow = 0xff;

            // Valid short addresses run from 0 to 63; any value from 64 up is stored as 0xff.
            if (shortAddress >= 64)
            {
                ShortAddress = 0xff;
            }
            else
            {
                ShortAddress = shortAddress;
            }
        }

        /// <summary>Konstruktor</summary>
        public AddressingDeviceTitel(byte shortAddress, uint searchAddress)
        {
            // vorbelegung
            RandomHigh = 0xff;
            RandomMid = 0xff;
            RandomLow = 0xff;

            // When the short address is out of range, searchAddress is ignored and the random
            // bytes stay at 0xff.
            if (shortAddress >= 64)
            {
                ShortAddress = 0xff;
            }
            else
            {
                ShortAddress = shortAddress;
                // Only the low 24 bits of searchAddress are used; for example, 0x12AB34 gives High
                // 0x12, Mid 0xAB and Low 0x34.
                RandomHigh = (byte)((searchAddress >> 16) & 0xff);
                RandomMid = (byte)((searchAddress >> 8) & 0xff);
                RandomLow = (byte)(searchAddress & 0xff);
            }
        }

        /// <summary>Anzahl der am KVG angeschlossenen EVGs</summary>
        public byte DeviceCount { get; set; }

        /// <summary>Multimaster detected?</summary>
        public bool Multi { get; set; }

        /// <summary>Random Address High Byte</summary>
        public byte RandomHigh { get; set; }

        /// <summary>Random Address Low Byte</summary>
        public byte RandomLow { get; set; }

        /// <summary>Random Address Mid Byte</summary>
        public byte RandomMid { get; set; }

        /// <summary>Short Address</summary>
        public byte ShortAddress { get; set; }

        /// <summary>State</summary>
        public byte State { get; set; }

        /// <summary>Is the DeviceCount Valid?</summary>
        public bool UnknowDeviceCount { get; set; }

        /// <summary>RandomAddress as UInt32</summary>
        public UInt32 RandomAddress
        {
            get
            {
                // This reverses the constructor's split, so the bytes 0x12, 0xAB and 0x34 give
                // 0x12AB34.
                return (((UInt32)(this.RandomHigh) << 16) | ((UInt32)(this.RandomMid) << 8)) | ((UInt32)(this.RandomLow));
            }
        }

        /// <summary>analisiere?</summary>
        public bool MustByAnalysed()
        {
            // All three bytes at 0xff is the constructors' preset, so a device whose random
            // address was never filled in needs analysis, as does any device with Multi set.
            return this.Multi || ((((this.RandomHigh == 0xff) && (this.RandomMid == 0xff))
                && (this.RandomLow == 0xff)));
        }

        /// <summary>RandomAddress as String</summary>
        public string RandomAddressString()
        {
            if (!this.Multi)
            {
                // Bytes are written in decimal, so 0x12, 0xAB and 0x34 become "18-171-52"; with
                // Multi set the result is empty.
                StringBuilder sb = new StringBuilder();
                sb.Append(RandomHigh);
                sb.Append("-");
                sb.Append(RandomMid);
                sb.Append("-");
                sb.Append(RandomLow);
                return sb.ToString();
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>ToString mit [ShortAddress; Multi/RandomAddress] Infos</summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Adresse: ");
            sb.Append(this.ShortAddress);
            // The output looks like "Adresse: 5, 18-171-52", or "Adresse: 5, Multi!" when Multi is
            // set.
            if (this.Multi)
            {
                sb.Append(", Multi!");
            }
            else
            {
                sb.Append(", ");
                sb.Append(RandomHigh);
                sb.Append("-");
                sb.Append(RandomMid);
                sb.Append("-");
                sb.Append(RandomLow);
            }
            return sb.ToString();
        }
    }
}
