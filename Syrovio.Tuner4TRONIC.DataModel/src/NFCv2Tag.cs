using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Object model class to hold NFC Tag hardware device response as one consolidated object
    /// </summary>
    public class NFCv2Tag : NFCTagECGOperations, INFCTag
    {
        /// <summary>
        /// The register is kept as the NFCv2 type, while the interface property exposes it as the
        /// base type.
        /// </summary>
        private NFCv2DeviceIdentificationRegister deviceIdentificationRegisterNFCv2;
        private NFCv2StatusRegister statusRegisterNFCv2;

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="deviceIdentificationRegister"></param>
        public NFCv2Tag(NFCv2DeviceIdentificationRegister deviceIdentificationRegister)
        {
            deviceIdentificationRegisterNFCv2 = deviceIdentificationRegister;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public NFCv2Tag()
        {
        }

        /// <summary>
        /// Holds an NFC Tag's info like UID, IC version etc.. - Populated only in case of live read operations
        /// </summary>
        public NFCTagInfo NFCTagInfo { get; set; }

        /// <summary>
        /// Holds an object of <see cref="DeviceIdentificationRegister"/> - Part of NFC tag's response
        /// </summary>
        public DeviceIdentificationRegister DeviceIdentificationRegister
        {
            get { return deviceIdentificationRegisterNFCv2; }
            // Assigning a register that is not an NFCv2DeviceIdentificationRegister throws
            // InvalidCastException. A null value is stored as null.
            set { deviceIdentificationRegisterNFCv2 = (NFCv2DeviceIdentificationRegister)value; }
        }

        /// <summary>
        /// Holds an object of <see cref="StatusRegister"/> - Part of NFC tag's response
        /// </summary>
        public StatusRegister StatusRegister
        {
            get { return statusRegisterNFCv2; }
            // Assigning a register that is not an NFCv2StatusRegister throws InvalidCastException.
            // A null value is stored as null.
            set { statusRegisterNFCv2 = (NFCv2StatusRegister)value; }
        }

        /// <summary>
        /// Holds an object of <see cref="TableOfContent"/> - Part of NFC tag's response
        /// </summary>
        public TableOfContent TableOfContent { get; set; }

        /// <summary>
        /// Holds an object of <see cref="ControlRegister"/> - Part of NFC tag's response
        /// </summary>
        public ControlRegister ControlRegister { get; set; }

        /// <summary>
        /// Holds a list of <see cref="MemoryBank"/> - Part of NFC tag's response
        /// </summary>
        public List<MemoryBank> MemoryBanks { get; set; }

        /// <summary>
        /// Holds the serial number of the device
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Sets the value for ECG subdevices as present in the XML - SubDeviceProperties
        /// </summary>
        /// <param name="ecgDescription"></param>
        public override void UpdateECGSubDevices(ECGDescription ecgDescription)
        {
            // This iterates an array copy, so the loop is unaffected if SubDevices is changed
            // while the sub-devices are updated.
            foreach (SubDevice subDevice in ecgDescription.SubDevices.ToArray())
            {
                if (subDevice.IsMultipleInstanceSupported)
                {
                    // The bound is inclusive, so this visits instances 0 through
                    // MaxNumberofChannelsSupported. For example, a maximum of 3 gives four passes,
                    // for instances 0, 1, 2 and 3.
                    for (int i = 0; i <= subDevice.MaxNumberofChannelsSupported; i++)
                    {
                        // The instance must be selected on the shared description before each
                        // update, so that the pass runs with channel i selected.
                        ecgDescription.SetInstanceValue(i);
                        UpdateSubDevice(subDevice);
                    }
                }
                else
                {
                    ecgDescription.SetInstanceValue(0);
                    UpdateSubDevice(subDevice);
                }
            }
            // Set instance to first instance at end by default
            ecgDescription.SetInstanceValue(0);
        }

        /// <summary>
        /// Only NFCv3 tags carry the NFC3 sub device; as for NFCv1 tags this is not supported.
        /// </summary>
        public override void UpdateNFC3SubDevice(ECGDescription ecgDescription)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fetches the property values based on current Memory allocations defined in Description and updates into XML
        /// </summary>
        public override void UpdateECGDaliSettings(ECGDescription ecgDescription)
        {
            // A null description or null DaliProperties leaves everything unchanged.
            if (ecgDescription != null && ecgDescription.DaliProperties != null)
            {
                if (ecgDescription.DaliProperties.IsMultipleInstanceSupported)
                {
                    // Inclusive bound as in UpdateECGSubDevices: a maximum of 3 gives four passes,
                    // instances 0 to 3.
                    for (int i = 0; i <= ecgDescription.DaliProperties.MaxNumberofChannelsSupported; i++)
                    {
                        ecgDescription.SetInstanceValue(i);
                        UpdateDaliSettingsProperties(ecgDescription);
                    }
                }
                else
                {
                    ecgDescription.SetInstanceValue(0);
                    UpdateDaliSettingsProperties(ecgDescription);
                }
            }
            // Set instance to first by default at end
            if (ecgDescription != null)
            {
                ecgDescription.SetInstanceValue(0);
            }
        }

        /// <summary>
        /// Update the value from NFC tag based on the given memory bank and memory address
        /// </summary>
        /// <param name="memBank"></param>
        /// <param name="memAddress"></param>
        protected override byte? ExtractReplyValue(byte memBank, short memAddress)
        {
            // Any failure, such as null MemoryBanks, null Data or an address outside Data, is
            // swallowed and reported as null, the same as a missing bank.
            try
            {
                // Null entries in the list are skipped. If several banks share an index, only the
                // first one is read.
                var memBankObj = MemoryBanks.FirstOrDefault(x => x != null && x.MemoryBankIndex == memBank);
                if (memBankObj != null)
                {
                    return memBankObj.Data[memAddress];
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        private void UpdateSubDevice(SubDevice subdevice)
        {
            // Every readable, allocated property must have a non-null Format, or the checks below
            // throw.
            foreach (MPCProperty property in subdevice.PropertyList)
            {
                //parameter must be readable and allocated
                if (property.AccessType != null && property.AccessType.Contains("R") && property.Allocation != null)
                {
                    // Formats are checked in this order and only the first non-null one receives a
                    // value. Scale and HexBytes are assigned even when no value was read, while
                    // the branches below keep their previous SetValue on null.
                    if (property.Format.Scale != null)
                    {
                        MPCScale Scale = property.Format.Scale;
                        Scale.SetValue = Convert.ToString(GetValue(property));
                    }
                    else if (property.Format.HexBytes != null)
                    {
                        MPCHexBytes hexbytes = property.Format.HexBytes;
                        hexbytes.SetValue = Convert.ToString(GetValue(property));
                    }
                    else if (property.Format.Enum != null)
                    {
                        // The value is dynamic, so the byte conversion below is resolved at run
                        // time.
                        dynamic value = GetValue(property);
                        if (value != null)
                        {
                            MPCEnum MpcEnum = property.Format.Enum;
                            MpcEnum.SetValue = (byte)value;
                        }
                    }
                    else if (property.Format.ExpValues != null)
                    {
                        dynamic value = GetValue(property);
                        if (value != null)
                        {
                            MPCExpValues MpcExpVal = property.Format.ExpValues;
                            MpcExpVal.SetValue = (byte)value;
                        }
                    }
                    else if (property.Format.EnumValues != null)
                    {
                        dynamic value = GetValue(property);
                        if (value != null)
                        {
                            MPCEnumValues MpcEnumVal = property.Format.EnumValues;
                            MpcEnumVal.SetValue = (byte)value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This works the same way as UpdateSubDevice, but on DaliProperties, for whichever
        /// instance the caller has selected.
        /// </summary>
        private void UpdateDaliSettingsProperties(ECGDescription ecgDescription)
        {
            foreach (MPCProperty property in ecgDescription.DaliProperties.PropertyList)
            {
                //parameter must be readable and allocated
                if (property.AccessType != null && property.AccessType.Contains("R") && property.Allocation != null)
                {
                    if (property.Format.Scale != null)
                    {
                        MPCScale Scale = property.Format.Scale;
                        Scale.SetValue = Convert.ToString(GetValue(property));
                    }
                    else if (property.Format.HexBytes != null)
                    {
                        MPCHexBytes hexbytes = property.Format.HexBytes;
                        hexbytes.SetValue = Convert.ToString(GetValue(property));
                    }
                    else if (property.Format.Enum != null)
                    {
                        dynamic value = GetValue(property);
                        if (value != null)
                        {
                            MPCEnum MpcEnum = property.Format.Enum;
                            MpcEnum.SetValue = (byte)value;
                        }
                    }
                    else if (property.Format.ExpValues != null)
                    {
                        dynamic value = GetValue(property);
                        if (value != null)
                        {
                            MPCExpValues MpcExpVal = property.Format.ExpValues;
                            MpcExpVal.SetValue = (byte)value;
                        }
                    }
                    else if (property.Format.EnumValues != null)
                    {
                        dynamic value = GetValue(property);
                        if (value != null)
                        {
                            MPCEnumValues MpcEnumVal = property.Format.EnumValues;
                            MpcEnumVal.SetValue = (byte)value;
                        }
                    }
                }
            }
        }
    }
}
