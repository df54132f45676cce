/*
 * Models a version-1 NFC tag that holds typed register objects and a map from memory address to
 * one configuration byte, and copies values from that map into the readable properties of an ECG
 * description. ConfigData must be assigned before either update method runs. Otherwise
 * ExtractReplyValue swallows the resulting exception and returns null, and no value is found.
 * ExtractReplyValue overrides a base hook that answers a single-byte lookup by address.
 */
using Syrovio.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace  Syrovio.Tuner4TRONIC.DataModel
{
    public class NFCv1Tag : NFCTagECGOperations, INFCTag
    {

        NFCv1DeviceIdentificationRegister deviceIdentificationRegisterNFCv1;
        NFCv1StatusRegister statusRegisterNFCv1;
        Registers registers;
        /// <summary>
        /// Keyed by memory address, with one byte per address. It is shared by reference with
        /// whoever set it through ConfigData.
        /// </summary>
        Dictionary<Int16, byte> configData;

        public NFCv1Tag(NFCv1DeviceIdentificationRegister deviceIdentificationRegister)
        {
            deviceIdentificationRegisterNFCv1 = deviceIdentificationRegister;
        }
        public NFCv1Tag()
        {

        }
        public NFCTagInfo NFCTagInfo { get; set ; }

        public Registers Registers
        {

            get
            {
                return registers;
            }
            set
            {
                registers = value;
            }
        }
        public DeviceIdentificationRegister DeviceIdentificationRegister
        {
            get
            {
                return deviceIdentificationRegisterNFCv1;
            }
            set
            {
                // The cast throws InvalidCastException unless value is an
                // NFCv1DeviceIdentificationRegister or null.
                deviceIdentificationRegisterNFCv1 = (NFCv1DeviceIdentificationRegister)value;
            }
            
        }
        public StatusRegister StatusRegister
        {
            get
            {
                return statusRegisterNFCv1;
            }
            set
            {
                // As with the identification register, any StatusRegister that is not
                // NFCv1StatusRegister makes this cast throw.
                statusRegisterNFCv1 = (NFCv1StatusRegister)value;
            }

        }


        public Dictionary<Int16, byte> ConfigData
        {
            get
            {

                return configData;
            }
            set 
            {
                configData = value;
            }
        }



        public override void UpdateECGSubDevices(ECGDescription ecgDescription)
        {
            // Maps each sub-device's PgmName to its addressed properties. Add throws
            // ArgumentException if two sub-devices share a PgmName, before any value is written.
            var subDeviceGrouping = new Dictionary<string, IEnumerable<MPCProperty>>();
            foreach (SubDevice subDevice in ecgDescription.SubDevices)
            {
                // Drops properties with no memory address, so every property reached later has a
                // non-null Allocation. OrderBy is lazy, so sorting by ByteField happens during the
                // second loop, not here.
                var addressOrderedSubDeviceList = subDevice.PropertyList.Where(p => p.Allocation != null && p.Allocation.MemAddress != null).OrderBy(p=> p.Allocation.MemAddress.ByteField);
                subDeviceGrouping.Add(subDevice.PgmName, addressOrderedSubDeviceList);
            }
            foreach (KeyValuePair<string, IEnumerable<MPCProperty>> groupProperty in subDeviceGrouping)
            {
                foreach (MPCProperty property in groupProperty.Value)
                {
                    // Only readable properties are filled; "R" or "RW" qualify, while "W" does
                    // not. The first non-null format in the chain below wins, so a property with
                    // both Scale and Enum gets only Scale.
                    if (property.AccessType.Contains("R")
                        && property.Allocation != null)
                    {
                        if (property.Format.Scale != null)
                        {
                            property.Format.Scale.SetValue = Convert.ToString(GetValue(property));
                        }
                        else if (property.Format.HexBytes != null)
                        {
                            property.Format.HexBytes.SetValue = Convert.ToString(GetValue(property));
                        }
                        else if (property.Format.Enum != null)
                        {
                            var value = GetValue(property);
                            // A missing byte leaves the previous Enum.SetValue untouched instead
                            // of clearing it.
                            if (value != null)
                            {
                                property.Format.Enum.SetValue = (byte)value;
                            }

                        }
                        else if (property.Format.ExpValues != null)
                        {
                            var value = GetValue(property);
                            if (value != null)
                            {
                                property.Format.ExpValues.SetValue = (byte)value;
                            }

                        }
                        else if (property.Format.EnumValues != null)
                        {
                            var value = GetValue(property);
                            if (value != null)
                            {
                                property.Format.EnumValues.SetValue = (byte)value;
                            }
                        }
                    }

                }
            }
        }


        public override void UpdateNFC3SubDevice(ECGDescription ecgDescription)
        {
            throw new NotImplementedException();
        }

        public override void UpdateECGDaliSettings(ECGDescription ecgDescription)
        {
            // Mirrors the sub-device loop but takes DALI properties in list order, with no address
            // sorting or PgmName grouping.
            foreach (MPCProperty property in ecgDescription.DaliProperties.PropertyList)
            {
                // Here Allocation is not pre-filtered, so this null check is what skips
                // unallocated properties.
                if (property.AccessType.Contains("R")
                    && property.Allocation != null)
                {
                    if (property.Format.Scale != null)
                    {
                        property.Format.Scale.SetValue = Convert.ToString(GetValue(property));
                    }
                    else if (property.Format.HexBytes != null)
                    {
                        property.Format.HexBytes.SetValue = Convert.ToString(GetValue(property));
                    }
                    else if (property.Format.Enum != null)
                    {
                        var value = GetValue(property);
                        if (value != null)
                        {
                            property.Format.Enum.SetValue = (byte)value;
                        }

                    }
                    else if (property.Format.ExpValues != null)
                    {
                        var value = GetValue(property);
                        if (value != null)
                        {
                            property.Format.ExpValues.SetValue = (byte)value;
                        }

                    }
                    else if (property.Format.EnumValues != null)
                    {
                        var value = GetValue(property);
                        if (value != null)
                        {
                            property.Format.EnumValues.SetValue = (byte)value;
                        }
                    }
                }

            }

        }
        /// <summary>
        /// Returns the byte stored at memAddress, or null when the address is absent. The lookup
        /// does not depend on memBank.
        /// </summary>
        protected override byte? ExtractReplyValue(byte memBank, Int16 memAddress)
        {
            try
            {
                // A null ConfigData throws here. The catch below turns that, like any other
                // exception, into a null result.
                if (ConfigData.ContainsKey(memAddress))
                {
                    return ConfigData[memAddress];
                }
            }
            catch (Exception)
            {

            }
            return null;
        }
    }
}
