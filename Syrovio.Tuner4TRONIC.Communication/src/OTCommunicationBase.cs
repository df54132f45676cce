#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System.Collections.Generic;

#pragma warning disable 1591

namespace Syrovio.Tuner4TRONIC.Communication
{
    public abstract class OTCommunicationBase
    {
        #region Variables and Properties
        private OTProgrammer otprogrammer;
        private OTProgrammerSimulator otprogrammerSimulator;

        /// <summary>
        /// Using a call back function.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
            "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action ECGDisconnected;

        /// <summary>
        /// Fires when OT Programmer is removed 
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly",
            Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action OTDeviceRemoved;

        public ApplicationConstants.VerifyProgrammingOptionType verifyType;

        public ApplicationConstants.VerifyProgrammingOptionType VerifyType
        {
            get { return verifyType; }
            set { verifyType = value; }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="OTCommunicationBase" /> class.
        /// </summary>
        /// <param name="otprogrammer"> OT Programmer Object. </param>
        protected OTCommunicationBase(OTProgrammer otprogrammer)
        {
            this.otprogrammer = otprogrammer;

            // Removing the handler before adding it keeps it from being attached twice to the same
            // programmer, so each event is raised only once per instance.
            this.otprogrammer.ProgrammerDisconnected -= this.OtProgrammerProgrammerDisconnected;
            this.otprogrammer.ProgrammerDisconnected += this.OtProgrammerProgrammerDisconnected;

            this.otprogrammer.ECGResponseTimeout -= this.OtProgrammerEcgResponseTimeout;
            this.otprogrammer.ECGResponseTimeout += this.OtProgrammerEcgResponseTimeout;
        }

        protected OTCommunicationBase(OTProgrammer otprogrammer, OTProgrammerSimulator otprogrammerSimulator)
        {
            this.otprogrammer = otprogrammer;
            this.otprogrammerSimulator = otprogrammerSimulator;
            // Only this constructor sets a verify type; the single-argument constructor leaves
            // VerifyType at its default enum value.
            VerifyType = ApplicationConstants.VerifyProgrammingOptionType.RD_WR_VERIFY;

            this.otprogrammer.ProgrammerDisconnected -= this.OtProgrammerProgrammerDisconnected;
            this.otprogrammer.ProgrammerDisconnected += this.OtProgrammerProgrammerDisconnected;

            this.otprogrammer.ECGResponseTimeout -= this.OtProgrammerEcgResponseTimeout;
            this.otprogrammer.ECGResponseTimeout += this.OtProgrammerEcgResponseTimeout;
        }

        /// <summary>
        /// The private parameterless constructor means derived classes must always supply a
        /// programmer.
        /// </summary>
        private OTCommunicationBase()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Get BYTE from a specific address location in memory
        /// </summary>
        /// <param name="address"> Address of memory location to record.  </param>
        /// <param name="data"> Data returned from EEPROM. </param>
        /// <returns> <c>true</c> if successful; otherwise, <c>false</c> . </returns>
        public bool GetByte(byte address, out byte data)
        {
            data = 0;
            if (!otprogrammer.IsDeviceReady)
            {
                return false;
            }

            try
            {
                // Stale bytes are discarded before each command so that the byte read next belongs
                // to this request and not to an earlier reply.
                otprogrammer.DiscardInBuffer();

                if (!otprogrammer.WriteLine("GETB" + " " + address))
                {
                    return false;
                }

                // The gear needs time to answer after the command is sent; the reply is read only
                // after this 60 ms pause.
                Thread.Sleep(60);
                if (!otprogrammer.ReadByte(out data))
                {
                    return false;
                }
                
                return true;
            }
            catch (Exception ex)
            {
                if (otprogrammer != null)
                {
                    otprogrammer.HandleSerialPortException(ex);
                }

                // Any exception is passed to the programmer's handler, then logged, and the method
                // returns false; data keeps whatever value it held when the exception occurred.
                LogBook.Add(LogType.Error, ex);                    
                
            }

            return false;
        }

        /// <summary>
        /// Get WORD from a specific address location in memory
        /// </summary>
        /// <param name="address"> Memory Bank. </param>
        /// <param name="data"> Data returned from EEPROM. </param>
        /// <returns> <c>true</c> if successful; otherwise, <c>false</c> . </returns>
        public bool GetWord(byte address, out int data)
        {
            data = 0;
            if (!otprogrammer.IsDeviceReady)
            {
                return false;
            }

            byte lowByte;
            if (!GetByte(address, out lowByte))
            {
                return false;
            }

            byte highByte;
            // The byte cast wraps, so address 255 reads its high byte from address 0.
            if (!GetByte((byte)(address + 1), out highByte))
            {
                return false;
            }

            // Low byte is read from address and high byte from address + 1, so a word is
            // little-endian in memory; e.g. 0x34 at address 10 and 0x12 at address 11 give 0x1234
            // (4660). Either read failing returns false with data left at 0.
            data = (highByte << 8) | lowByte;
            return true;
        }

        /// <summary>
        /// Determines whether the specified subDevice is programmable.
        /// </summary>
        /// <param name="subDevice"> The sub device of current ECG description. </param>
        /// <returns><c>true</c> if the specified subDevice is programmable; <c>false</c> otherwise.
        /// </returns>
        public bool IsProgrammable(SubDevice subDevice)
        {
            // Returns false both when subDevice is null and when its Programming flag is false.
            return subDevice != null ? subDevice.Programming ? true : false : false;
        }

        /// <summary>
        /// Write BYTE to a specific address location in memory
        /// </summary>
        /// <param name="address"> Address of the variable storage in the memory </param>
        /// <param name="data"> data to Write </param>
        /// <returns>Returns true if successful</returns>
        public bool WriteByte(byte address, byte data)
        {
            try
            {
                // A byte can never exceed 255, so this check never throws for the declared
                // parameter types.
                if (address > 255 || data > 255)
                {
                    throw new ArgumentOutOfRangeException();
                }

                otprogrammer.DiscardInBuffer();
                // This goes through the local WriteLine, which returns false when the device is
                // not ready or the port throws, so WriteByte has no separate IsDeviceReady check.
                if (!WriteLine("SETB" + " " + address + " " + data))
                {
                    return false;
                }

                Thread.Sleep(50);
                byte data1 = 0;
                try
                {
                    if (!otprogrammer.ReadByte(out data1))
                    {
                        return false;
                    }

                    // The first reply byte decides the outcome: 111 means accepted and returns
                    // true, '?' means rejected and returns false. Any other byte falls through to
                    // a read-back through GetByte, and the write counts only if the stored byte
                    // equals data.
                    if (data1 == 111 || data1 == '?')
                    {
                        return data1 == 111;
                    }

                    Thread.Sleep(50);
                    byte data2;
                    if (GetByte(address, out data2))
                    {
                        return data == data2 ? true : false;
                    }

                    return false;
                }
                catch (Exception e)
                {
                    if (otprogrammer != null)
                    {
                        otprogrammer.HandleSerialPortException(e);
                    }

                    LogBook.Add(LogType.Error, e);
                }
            }
            catch (Exception ex)
            {
                if (otprogrammer != null)
                {
                    otprogrammer.HandleSerialPortException(ex);
                }

                LogBook.Add(LogType.Error, ex);
            }
            return false;
        }

        /// <summary>
        /// Write a string to SYROVIO Protocol Chip
        /// </summary>
        /// <param name="str"> string to write </param>
        /// <returns> <c>true</c> if successful; otherwise, <c>false</c> . </returns>
        public bool WriteLine(string str)
        {
            if (!otprogrammer.IsDeviceReady)
            {
                return false;
            }

            if (str == null)
            {
                return false;
            }

            try
            {
                otprogrammer.WriteLine(str);
            }
            catch (Exception)
            {
                return false;
            }

            return true;


        }

        /// <summary>
        /// Writes WORD to a specific address location in memory
        /// </summary>
        /// <param name="address"> Address of the variable storage in the memory </param>
        /// <param name="data"> data to Write </param>
        /// <returns> Returns true if successful </returns>
        public bool WriteWord(int address, int data)
        {
            if (!otprogrammer.IsDeviceReady)
            {
                return false;
            }

            // Out-of-range arguments throw instead of returning false, and this happens before the
            // try block, so the caller sees the exception. The valid ranges are address 0..255 and
            // data 0..65535.
            if ((address > 255) || (address < 0) || (data > 65535) || (data < 0))
            {
                throw new ArgumentOutOfRangeException();
            }
            try
            {
                otprogrammer.DiscardInBuffer();
                // The result of WriteLine is ignored here, so a failed send is only detected when
                // the reply bytes are missing or wrong.
                WriteLine("SETW" + " " + address + " " + data);
                // SETW waits longer (150 ms) than the byte commands, before its two reply bytes
                // are read.
                Thread.Sleep(150);
            }
            catch (Exception)
            {
                return false;
            }

            byte Reply1 = 0;
            byte Reply2 = 0;
            try
            {
                Reply1 = (byte)otprogrammer.ReadByte();
                Reply2 = (byte)otprogrammer.ReadByte();
            }
            catch (Exception)
            {
                return false;
            }

            // The word write counts as successful only when both reply bytes are 111.
            if (Reply1 == 111)
            {
                return Reply2 == 111;
            }

            return false;
        }

        /// <summary>
        /// Detaches from the OT Programmer and releases it.
        /// </summary>
        public virtual void Destroy()
        {
            // Unsubscribing here stops programmer events from reaching this instance after it is
            // destroyed. Once otprogrammer is null, the read and write methods would throw on
            // their first access, so none of them should be called after Destroy.
            if (otprogrammer != null)
            {
                otprogrammer.ProgrammerDisconnected -= this.OtProgrammerProgrammerDisconnected;
                otprogrammer.ECGResponseTimeout -= this.OtProgrammerEcgResponseTimeout;
                otprogrammer = null;
            }
        }
        #endregion

        #region InternalMethods
        /// <summary>
        /// Gets the fw major version.
        /// </summary>
        /// <param name="ecgDescriptionToBeProgrammed"> The object containing information about the device. </param>
        /// <param name="firmwareMajor"> Firmware major version of programmer. </param>
        /// <returns> <c>true</c> if successful; otherwise, <c>false</c> . </returns>
        internal bool GetFWMajorVersion(ECGDescription ecgDescriptionToBeProgrammed, out float firmwareMajor)
        {
            string sDevice = string.Empty;
            firmwareMajor = 0.0f;

            try
            {

                // The value is read live from the gear through the property's allocation, not
                // taken from the description. Anything that does not parse as a byte (0..255)
                // returns false with firmwareMajor left at 0.
                sDevice = this.GetDataFromConnectedEcgBasedOnMPCProperty(ecgDescriptionToBeProgrammed, "ModelInfo-0:FirmwareVersionMajor");
                byte fwMajor;
                if (!string.IsNullOrWhiteSpace(sDevice) && byte.TryParse(sDevice, out fwMajor))
                {
                    firmwareMajor = fwMajor;
                    return true;
                }

                return false;
            }
            catch (ThreadAbortException abortException)
            {
                LogBook.Add(LogType.Error, abortException);
                return false;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
                return false;
            }
        }

        /// <summary>
        /// Gets ModelID.
        /// </summary>
        /// <param name="modelID">The Model ID.</param>
        /// <returns>
        /// <c>true</c> if successful; otherwise, <c>false</c> .
        /// </returns>
        internal bool GetModelID(out int modelID)
        {
            return GetWord(OTCommands.ModelManufacturingEEPROMDefinition.ModelID.StartAddress, out modelID);
        }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        /// <param name="ecgDescriptionToBeProgrammed"> The object containing information about the device. </param>
        /// <param name="serialNumber"> The serial number. </param>
        /// <returns> <c>true</c> if successful; otherwise, <c>false</c> . </returns>
        internal bool GetSerialNumber(ECGDescription ecgDescriptionToBeProgrammed, out ulong serialNumber)
        {
            string sDevice = string.Empty;
            serialNumber = 0;
            // This throws if ecgDescriptionToBeProgrammed or a sub device's PgmName is null,
            // because the lookup runs outside the try block.
            SubDevice modelInfoSubDevice = ecgDescriptionToBeProgrammed.SubDevices.FirstOrDefault(x => x.PgmName.ToUpper() == "MODELINFO-0");
            if (modelInfoSubDevice == null)
            {
                return false;
            }

            try
            {
                MPCProperty property = modelInfoSubDevice.PropertyList.FirstOrDefault(
                    x => x.Allocation != null
                        && x.PgmName.ToUpper() == "MODELINFO-0:SERIALNUMBER");
                Dictionary<byte, byte> dicEEPROM = new Dictionary<byte, byte>();
                // ReadEEPROM is called before property is checked for null, so a missing
                // serial-number property throws inside ReadEEPROM, is logged, and returns false.
                // Its boolean result is ignored; bytes that failed to read are simply absent from
                // the dictionary.
                this.ReadEEPROM(property, ref dicEEPROM);
                if (property != null && property.Format.Scale != null)
                {
                    sDevice = Convert.ToString(this.GetValue(property, dicEEPROM));
                }

                // If there is no scale format, or the value string is empty, the serial number
                // becomes 0 and the method still returns true.
                serialNumber = ulong.Parse(string.IsNullOrEmpty(sDevice) ? "0" : sDevice, System.Globalization.NumberStyles.Any);
                return true;
            }
            catch (ThreadAbortException abortException)
            {
                LogBook.Add(LogType.Error, abortException);
                return false;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
                return false;
            }
        }


        /// <summary>
        /// Manages the reading MPCProperty from EEPROM.
        /// </summary>
        /// <param name="mpcProperty"> The selected MPC Property. </param>
        /// <param name="eepromCollection"> The read data from EEPROM. </param>
        /// <returns>Returns true once read is complete.</returns>
        internal bool ReadEEPROM(MPCProperty mpcProperty, ref Dictionary<byte, byte> eepromCollection)
        {
            byte curMembank = mpcProperty.Allocation.MemAddress.Bank;
            byte curAddress = (byte)mpcProperty.Allocation.MemAddress.ByteField;
            // A property that is only bits still occupies one byte. For example, ByteCount 0 with
            // BitCount 3 reads 1 byte, while ByteCount 4 reads 4 bytes.
            byte size = (byte)Math.Max(mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount > 0 ? 1 : 0);
            // The loop stops at the first failed byte, and bytes read before that failure stay in
            // eepromCollection. curAddress wraps past 255 back to 0.
            for (byte i = 0; i < size; i++)
            {
                byte readValue = 0;
                if (GetByte(curAddress, out readValue))
                {
                    eepromCollection[curAddress] = readValue;
                }
                else
                {
                    return false;
                }

                curAddress++;
            }

            return true;
        }

        /// <summary>
        /// Writes EEPROM.
        /// </summary>
        /// <param name="curMemBank"> The current memory bank. </param>
        /// <param name="curAddress"> The current address. </param>
        /// <param name="value"> The value to be written. </param>
        /// <returns> <c>true</c> if successful; otherwise, <c>false</c> . </returns>
        internal bool WriteEEPROM(byte curMemBank, byte curAddress, byte value)
        {
            // curMemBank is not used: all reads and writes address a single byte range.
            return this.WriteByte(curAddress, value);
        }
        #endregion

        #region InternalProtectedMethods
        /// <summary>
        /// All bit properties in the group are packed into one shared byte. Each property's value
        /// bit k is placed at BitField + k. Bits that no property covers stay 0, so they are not
        /// preserved from memory. For example, BitField 2 with BitCount 2 and value 3 sets bits 2
        /// and 3, giving 0x0C.
        /// </summary>
        protected void BitHandler(IEnumerable<MPCProperty> propertyGroup, ref byte bytesize, ref byte[] values)
        {
            byte btemp = 0;
            foreach (MPCProperty property in propertyGroup)
            {
                if (property.Allocation.Size.BitCount > 0)
                {
                    byte btempSetValue = 0;
                    if (property.Format.Scale != null)
                    {
                        btempSetValue = Convert.ToByte(Binary.ConvertValueTo(property.Format.Scale.SetValue, property.Allocation.Size.ByteCount, property.Format.Scale.TypeField));
                        btempSetValue = Convert.ToByte(MemoryBankBase.Handle2SCompliment(property, btempSetValue));
                    }
                    else if (property.Format.ExpValues != null)
                    {
                        btempSetValue = Convert.ToByte(property.Format.ExpValues.SetValue);
                    }
                    else if (property.Format.EnumValues != null)
                    {
                        btempSetValue = Convert.ToByte(property.Format.EnumValues.SetValue);
                    }
                    else if (property.Format.Enum != null)
                    {
                        btempSetValue = Convert.ToByte(property.Format.Enum.SetValue);
                    }

                    for (byte btemp2 = 0; btemp2 < property.Allocation.Size.BitCount; btemp2++)
                    {
                        byte bitNo = (byte)(property.Allocation.MemAddress.BitField + btemp2);
                        if (Binary.CheckBit(btempSetValue, btemp2))
                        {
                            Binary.SetBit(ref btemp, bitNo);
                        }
                        else
                        {
                            Binary.ClearBit(ref btemp, bitNo);
                        }
                    }
                }
            }

            // The packed result is always exactly one byte, whatever the group holds.
            bytesize = 1;
            values = new byte[bytesize];
            values[0] = btemp;

        }

        protected void ByteHandler(ref byte bytesize, ref byte[] values, MPCProperty property)
        {
            // bytesize uses the same rule as ReadEEPROM: at least one byte when any bits are
            // allocated. Scale takes priority over Enum, then ExpValues, then EnumValues; if no
            // format is present, values is returned unchanged.
            bytesize = (byte)Math.Max(property.Allocation.Size.ByteCount, property.Allocation.Size.BitCount > 0 ? 1 : 0);
            if (property.Format.Scale != null)
            {
                values = FormatScaleHandler(values, property);
            }
            else if (property.Format.Enum != null)
            {
                values = FormatEnumHandler(values, property);
            }
            else if (property.Format.ExpValues != null)
            {
                values = FormatEXPHandler(values, property);
            }
            else if (property.Format.EnumValues != null)
            {
                values = FormatEnumValuesHandler(values, property);
            }

        }


        /// <summary>
        /// Parses the EEPROM reply value based on the MPC property.
        /// </summary>
        /// <param name="mpcProperty">The MPC property</param>
        /// <param name="receivedSequenceCollection">A collection containing EEPROM address and its value.</param>
        /// <returns>Value based on the MPC property.</returns>
        protected dynamic GetValue(MPCProperty mpcProperty, Dictionary<byte, byte> receivedSequenceCollection)
        {
            byte sizeInBytes = mpcProperty.Allocation.Size.ByteCount;
            dynamic retVal = 0;
            // Handle the bit level properties
            if (mpcProperty.Allocation.Size.BitCount > 0)
            {
                // For a bit property with ByteCount 0 the extracted bit value is kept. With
                // ByteCount 1 it is overwritten by the whole byte read below.
                retVal = this.ExtractBitValue(mpcProperty, receivedSequenceCollection);
            }

            // Handle scalar value and negative numbers allocated to multiple bits
            if (sizeInBytes == 1)
            {
                retVal = this.ExtractReplyValue(mpcProperty.Allocation.MemAddress.Bank, (byte)mpcProperty.Allocation.MemAddress.ByteField, receivedSequenceCollection);

                if (mpcProperty.Format.Scale != null)
                {
                    byte[] responseByteArray = new byte[1];
                    responseByteArray[0] = retVal;
                    retVal = Binary.ConvertBytesToValue(responseByteArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.Scale.TypeField);

                }
                else if (mpcProperty.Format.ExpValues != null)
                {
                    byte[] responseByteArray = new byte[1];
                    responseByteArray[0] = retVal;
                    retVal = Binary.ConvertBytesToValue(responseByteArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.ExpValues.Type);
                }
                else if (mpcProperty.Format.Enum != null)
                {
                    byte[] responseByteArray = new byte[1];
                    responseByteArray[0] = retVal;
                    retVal = Binary.ConvertBytesToValue(responseByteArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.Enum.TypeField);
                }
                else if (mpcProperty.Format.EnumValues != null)
                {
                    byte[] responseByteArray = new byte[1];
                    responseByteArray[0] = retVal;
                    retVal = Binary.ConvertBytesToValue(responseByteArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.EnumValues.Type);
                }
            }
            else if (sizeInBytes > 1)
            {
                retVal = this.ExtractMultipleByteValue(mpcProperty, sizeInBytes, receivedSequenceCollection);
            }

            // Two's-complement handling runs again on the final value, so the bit path goes
            // through it twice when a scale is present.
            retVal = MemoryBankBase.Handle2SComplimentReadValue(mpcProperty, retVal);

            return retVal;
        }

        protected byte[] FormatScaleHandler(ushort value, MPCProperty property)
        {
            // BitConverter returns the bytes in machine order, which is little-endian on the usual
            // platforms; reversing them gives network (big-endian) order. For example, 0x1234
            // becomes {0x34, 0x12} and, after reversal, {0x12, 0x34}.
            byte[] bytes = BitConverter.GetBytes(value);
            byte[] values = new byte[bytes.Length];
            //Requires byte order reversal
            if (property.Allocation.NetworkByteOrder)
            {
                for (Int32 btemp = 0; btemp < values.Length; btemp++)
                {
                    values[btemp] = bytes[btemp];
                }

                Array.Reverse(values);
            }
            else
            {
                values = bytes;
            }

            return values;
        }

        private static byte[] FormatEnumHandler(byte[] values, MPCProperty property)
        {
            values = new byte[]
                     {
                         Convert.ToByte(property.Format.Enum.SetValue)
                     };
            return values;
        }

        private static byte[] FormatEXPHandler(byte[] values, MPCProperty property)
        {
            if (property.Format.ExpValues.SetValue != null)
            {
                values = new byte[]
                {
                    property.Format.ExpValues.SetValue.Value
                };
            }

            return values;
        }

        private static byte[] FormatEnumValuesHandler(byte[] values, MPCProperty property)
        {
            if (property.Format.EnumValues.SetValue != null)
            {
                values = new byte[]
                {
                    property.Format.EnumValues.SetValue.Value
                };
            }

            return values;
        }

        private static byte[] FormatScaleHandler(byte[] values, MPCProperty property)
        {
            if (string.Compare(property.Format.Scale.TypeField, "xsd:string", true) == 0)
            {
                // String-typed values are parsed as hex into at least one byte rather than
                // converted as numbers.
                return Binary.ConvertHexStringToBytes(property.Format.Scale.SetValue, Math.Max(property.Allocation.Size.ByteCount, (byte)1));
            }

            byte[] bytes = null;
            dynamic value = Binary.ConvertValueTo(property.Format.Scale.SetValue, Math.Max(property.Allocation.Size.ByteCount, (byte)1), property.Format.Scale.TypeField);
            value = MemoryBankBase.Handle2SCompliment(property, value);
            // GetBytes is chosen at run time from the converted type, so its length follows that
            // type and not ByteCount. In network order only the first values.Length bytes are kept
            // (the low-order bytes on little-endian) and then reversed, e.g. a 2-byte allocation
            // of 0x00001234 gives {0x12, 0x34}. In the other branch the full GetBytes array is
            // returned, so its length can differ from ByteCount.
            bytes = Binary.GetBytes(value);
            if (values == null)
            {
                values = new byte[property.Allocation.Size.ByteCount];
            }

            //Requires byte order reversal
            if (property.Allocation.NetworkByteOrder)
            {
                for (Int32 btemp = 0; btemp < values.Length; btemp++)
                {
                    values[btemp] = bytes[btemp];
                }

                Array.Reverse(values);
            }
            else
            {
                values = bytes;
            }

            return values;
        }
        #endregion

        #region PrivateMethods
        /// <summary>
        /// Extract bit level value.
        /// </summary>
        /// <param name="mpcProperty"> The currently selected MPC Block. </param>
        /// <param name="receivedSequenceCollection"> EEPROM reading. </param>
        /// <returns> The bit level value converted to decimal. </returns>
        private object ExtractBitValue(MPCProperty mpcProperty, Dictionary<byte, byte> receivedSequenceCollection)
        {
            byte? bitValue = this.ExtractReplyValue(mpcProperty.Allocation.MemAddress.Bank, (byte)mpcProperty.Allocation.MemAddress.ByteField, receivedSequenceCollection);
            object retVal = null;

            if (bitValue != null)
            {
                int significantBitPosition = mpcProperty.Allocation.MemAddress.BitField;
                int noOfBits = mpcProperty.Allocation.Size.BitCount;

                var retValToBeConverted = Binary.ConvertBitsToByte((byte)bitValue, significantBitPosition, noOfBits);
                // "var retValToBeConverted" is a temp solution to the dynamic compile code time issue "As it thinks the retVal obj might be a float and cant be shifted left)
                if (mpcProperty.Format.Scale != null)
                {
                    retValToBeConverted = MemoryBankBase.Handle2SComplimentReadValue(mpcProperty, retValToBeConverted);
                }
               
                retVal = retValToBeConverted;
            }

            return retVal;
        }

        /// <summary>
        /// Extract response value for multiple byte properties.
        /// </summary>
        /// <param name="mpcProperty"> The currently selected MPC Block. </param>
        /// <param name="valueSizeInBytes"> The value size in bytes. </param>
        /// <param name="receivedSequenceCollection"> EEPROM reading. </param>
        /// <returns> responseValue based on the MPC property. </returns>
        private object ExtractMultipleByteValue(MPCProperty mpcProperty, byte valueSizeInBytes, Dictionary<byte, byte> receivedSequenceCollection)
        {
            byte[] responseByteArray = new byte[valueSizeInBytes];
            byte curAddress = (byte)mpcProperty.Allocation.MemAddress.ByteField;
            // An address missing from the dictionary leaves 0 in that slot instead of failing, so
            // a partially read value still converts. Conversion always uses Scale's type, so a
            // multi-byte property without a scale format throws.
            for (int index = 0; index < valueSizeInBytes; index++)
            {
                byte? byteValue = this.ExtractReplyValue(mpcProperty.Allocation.MemAddress.Bank, curAddress, receivedSequenceCollection);
                if (byteValue != null)
                {
                    responseByteArray[index] = (byte)byteValue;
                }

                curAddress++;
            }

            if (mpcProperty.Allocation.NetworkByteOrder)
            {
                Array.Reverse(responseByteArray);
            }

            return Binary.ConvertBytesToValue(responseByteArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.Scale.TypeField);
        }

        /// <summary>
        /// Extract reply value for the provided memory bank and address.
        /// </summary>
        /// <param name="memBank">The mem bank.</param>
        /// <param name="memAddress">The mem address.</param>
        /// <param name="receivedSequenceCollection">A collection containing EEPROM address and its value.</param>
        /// <returns>EEPROM reply of the provided memory bank and address.</returns>
        private byte? ExtractReplyValue(byte memBank, byte memAddress, Dictionary<byte, byte> receivedSequenceCollection)
        {
            // The bank is not part of the key, so values from different banks at the same address
            // collide.
            if (receivedSequenceCollection.ContainsKey(memAddress))
            {
                return receivedSequenceCollection[memAddress];
            }

            return null;
        }

        private void OtProgrammerEcgResponseTimeout(object sender, EventArgs e)
        {
            // The timeout from the programmer is surfaced as the gear having disconnected.
            if (ECGDisconnected != null)
            {
                ECGDisconnected();
            }
        }

        private void OtProgrammerProgrammerDisconnected(object sender, EventArgs e)
        {
            if (this.OTDeviceRemoved != null)
            {
                this.OTDeviceRemoved();
            }
        }

        /// <summary>
        /// Gets data from property of connected ECG based on passed MPCProperty program name.
        /// </summary>
        /// <param name="ecgDescriptionToBeProgrammed">The ECG Description.</param>
        /// <param name="mpcPropertyProgramName">Name of program as part of MPCProperty.</param>
        /// <returns>Data from connected ECG as stirng.</returns>
        private string GetDataFromConnectedEcgBasedOnMPCProperty(ECGDescription ecgDescriptionToBeProgrammed, string mpcPropertyProgramName)
        {
            try
            {
                SubDevice modelInfoSubDevice = null;
                if (ecgDescriptionToBeProgrammed != null)
                {
                    modelInfoSubDevice = ecgDescriptionToBeProgrammed.SubDevices.FirstOrDefault(x => x.PgmName.Equals("ModelInfo-0", StringComparison.InvariantCultureIgnoreCase));
                }

                if (modelInfoSubDevice != null && modelInfoSubDevice.PropertyList != null)
                {
                    // Returns null when the property is missing or has no scale format.
                    string valueInString = null;
                    MPCProperty property = modelInfoSubDevice.PropertyList.FirstOrDefault(x => x.Allocation != null && string.Equals(x.PgmName, mpcPropertyProgramName, StringComparison.InvariantCultureIgnoreCase));
                    if (property != null)
                    {
                        Dictionary<byte, byte> dicEEPROM = new Dictionary<byte, byte>();
                        this.ReadEEPROM(property, ref dicEEPROM);
                        if (property != null && property.Format != null && property.Format.Scale != null)
                        {
                            valueInString = Convert.ToString(this.GetValue(property, dicEEPROM));
                        }
                    }

                    return valueInString;
                }

            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }

            return null;
        }
        #endregion
    }
}
#pragma warning restore 1591
