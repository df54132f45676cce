namespace Syrovio.Tuner4TRONIC.DataModel
{
    using Syrovio.Tools.Logging;
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Represents all registers with masked sub regions
    /// </summary>
    public class Registers
    {
        /// <summary>
        /// Initializes a new instance of the Registers class.
        /// </summary>
        public Registers()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the Registers class using a data segment from NFC.
        /// </summary>
        /// <param name="data">NFC data</param>
        public Registers(ByteArray data)
        {
            // Parses the registers immediately, so a short or null data segment fails during
            // construction.
            InterpretData(data);
        }

        /// <summary>
        /// Gets or sets the value of Mask Bit RF Request
        /// </summary>
        public byte RFRequest { get; set; }

        /// <summary>
        /// Gets or sets the value of mask bit new RF data
        /// </summary>
        public byte NewRFData { get; set; }

        /// <summary>
        /// Gets or sets the value of mask bit QconstCRC
        /// </summary>
        public byte[] QconstCRC { get; set; }

        /// <summary>
        /// Gets or sets the value of mask bit FchangCRC
        /// </summary>
        public byte[] FchangCRC { get; set; }

        /// <summary>
        /// Gets the Register memory info 
        /// </summary>
        protected NFCPredefinedMemoryInfo RegisterMemoryInfo
        {
            // The whole register block covers bytes 0..11, so the data passed in must have at
            // least 12 bytes.
            get { return new NFCPredefinedMemoryInfo(0, 12); }
        }          
       
        /// <summary>
        /// Gets the RFRequest memory info
        /// </summary>
        protected NFCPredefinedMemoryInfo RFRequestMemoryInfo
        {
            // Each memory info is a start offset followed by a length. RFRequest is the single
            // byte at offset 1.
            get { return new NFCPredefinedMemoryInfo(1, 1); }
        }

        /// <summary>
        /// Gets the NewRFData memory info
        /// </summary>
        protected NFCPredefinedMemoryInfo NewRFDataMemoryInfo
        {
            // NewRFData is the single byte at offset 3. Bytes 0 and 2 are not read.
            get { return new NFCPredefinedMemoryInfo(3, 1); }
        }

        /// <summary>
        /// Gets the QconstCRC memory info
        /// </summary>
        protected NFCPredefinedMemoryInfo QconstCRCMemoryInfo
        {
            // QconstCRC occupies bytes 4..7.
            get { return new NFCPredefinedMemoryInfo(4, 4); }
        }

        /// <summary>
        /// Gets the FchangCRC memory info
        /// </summary>
        protected NFCPredefinedMemoryInfo FchangCRCMemoryInfo
        {
            // FchangCRC occupies bytes 8..11, which ends the 12-byte block.
            get { return new NFCPredefinedMemoryInfo(8, 4); }
        }

        /// <summary>
        /// Invterprets a data segment from NFC
        /// </summary>
        /// <param name="data">Raw data from NFC as byte array</param>
        private void InterpretData(ByteArray data)
        {
            // Offsets are taken from the memory-info properties, so changing a layout means
            // changing only those properties.
            this.RFRequest = data[this.RFRequestMemoryInfo.StartAddress];
            this.NewRFData = data[this.NewRFDataMemoryInfo.StartAddress];
            this.QconstCRC = GetCRC(data.Mid(this.QconstCRCMemoryInfo.StartAddress, this.QconstCRCMemoryInfo.Length));
            this.FchangCRC = GetCRC(data.Mid(this.FchangCRCMemoryInfo.StartAddress, this.FchangCRCMemoryInfo.Length));
        }

        /// <summary>
        /// Gets CRC sequence
        /// </summary>
        /// <param name="byteArray">Byte array from NFC</param>
        /// <returns>CRC as byte array</returns>
        private byte[] GetCRC(ByteArray byteArray)
        {
            return new byte[4];
        }    
    }
}
