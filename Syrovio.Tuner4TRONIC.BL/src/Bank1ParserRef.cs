using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Bank1 Parser Class.
    /// </summary>
    public static partial class Bank1
    {
         /// <summary>
        /// Gets vendor specific content in its respective byte size, ex: if the vendor specific details like AdditionalLuminaire type needs 
        /// to have 6 bytes but only two bytes are configured by the user. so, in-order to avoid the parsing issues , the other 4 bytes splace 
        /// will be filled with 0xFF.
        /// </summary>
        /// <param name="updatedvendorSpecificContent">Updated vendor specific content in the format 0x123</param>
        /// <param name="vendorSpecificMPCProperty">The vendor specific property object which holds the size and other details.</param>
        /// <returns>Returns the vendor specific content when its size is not equal to the required size by filling the required remaining 
        /// bytes with 0xFF</returns>
        private static string GetVendorSpecificContentInRespectiveByteSize(string updatedvendorSpecificContent, MPCProperty vendorSpecificMPCProperty)
        {
            // Only the first "0x" is meaningful, but every occurrence is removed; the remaining
            // text is treated as two hex digits per byte.
            string vendorSpecificContentInHex = updatedvendorSpecificContent.Replace("0x", string.Empty);
            // Only the first allocation's byte count is used as the target size.
            int allocationSizeInBytes = Convert.ToInt32(vendorSpecificMPCProperty.Allocations[0].Size.ByteCount);

            // Appends one "f" per missing hex digit up to two digits per allocated byte, so each
            // missing byte becomes 0xFF. Example: "0x12AB" with a 6-byte allocation pads 4 to 12
            // digits, giving "0x12ABffffffff". Input already at or over the size is returned
            // unchanged, and an odd digit count is padded by a single "f".
            for (int index = vendorSpecificContentInHex.Length; index < (allocationSizeInBytes * 2); index++)
            {
                vendorSpecificContentInHex = vendorSpecificContentInHex + "f";
            }

            return "0x" + vendorSpecificContentInHex;
        }

        /// <summary>
        /// To get the vendor specific information in bytes.
        /// </summary>
        /// <param name="vendorSpecificValueinHex">The vendor specific value which is in hex format.</param>
        /// <param name="dataLength">The data length which tells the required size</param>
        /// <returns>Returns the vendor specific array.</returns>
        private static byte[] GetVendorSpecificInformationInBytes(string vendorSpecificValueinHex, int dataLength)
        {
            byte[] vendorSpecificValueInByteArray = null;

            try
            {
                vendorSpecificValueInByteArray = Binary.ConvertHexStringToBytes(vendorSpecificValueinHex, 0);
                // Shorter data is padded at the end with 0xFF up to dataLength; longer data is
                // returned as is, never truncated.
                if (vendorSpecificValueInByteArray.Length < dataLength)
                {
                    List<byte> paddedBytes = vendorSpecificValueInByteArray.ToList();
                    for (int byteCount = vendorSpecificValueInByteArray.Length; byteCount < dataLength; byteCount++)
                    {
                        paddedBytes.Add(0xFF);
                    }

                    vendorSpecificValueInByteArray = paddedBytes.ToArray();
                }
            }
            catch (Exception exception)
            {
                // A conversion failure is logged and swallowed, so the caller receives null and
                // must check for it.
                LogBook.Add(Syrovio.Tools.Logging.LogType.Error, exception);
            }

            return vendorSpecificValueInByteArray;
        }

        /// <summary>
        /// Updates the set value and default values of vendor specific luminaire type which is parsed.
        /// </summary>
        /// <param name="featureLuminaireInfoType">The feature luminaire information type which suggests the information like
        /// Vendor specific luminaire , Lamp and feature types</param>
        /// <param name="dictionaryOfVendorSpecificTypePropertiesSetValueParsed">The property which holds the parsed vendor specific values.</param>
        /// <param name="dictionaryOfVendorSpecificTypePropertiesDefaultValueParsed">The property which holds the parsed vendor specific default values.</param>
        private static void UpdateTheSetAndDefaultValueAfterParseOperation(FeatureLuminareInfoTypeBase featureLuminaireInfoType,
            Dictionary<string, object> dictionaryOfVendorSpecificTypePropertiesSetValueParsed,
            Dictionary<string, object> dictionaryOfVendorSpecificTypePropertiesDefaultValueParsed)
        {
            // If either dictionary is null, nothing is updated and no error is raised.
            if (dictionaryOfVendorSpecificTypePropertiesSetValueParsed != null && dictionaryOfVendorSpecificTypePropertiesDefaultValueParsed != null)
            {
                if (featureLuminaireInfoType is FeatureLuminaireInfoType00)
                {
                    // This for loop basically iterates through the setValue and its corresponding default value which is available
                    // in the dictionary and updates the property of corresponding class with its value.
                    foreach (KeyValuePair<string, object> vendorSpecificParseddefaultValueKeyValuePair in dictionaryOfVendorSpecificTypePropertiesDefaultValueParsed)
                    {
                        UpdateTheDefaultAndSetValuesOfType0AfterParseOperation(dictionaryOfVendorSpecificTypePropertiesSetValueParsed,
                            featureLuminaireInfoType as FeatureLuminaireInfoType00, vendorSpecificParseddefaultValueKeyValuePair);
                    }
                }
                else if (featureLuminaireInfoType is FeatureLuminaireInfoType02)
                {
                    // This for loop basically iterates through the setValue and its corresponding default value which is available
                    // in the dictionary and updates the property of corresponding class with its value.
                    foreach (KeyValuePair<string, object> vendorSpecificParseddefaultValueKeyValuePair in dictionaryOfVendorSpecificTypePropertiesDefaultValueParsed)
                    {
                        UpdateTheDefaultAndSetValuesOfType2AfterParseOperation(dictionaryOfVendorSpecificTypePropertiesSetValueParsed,
                            featureLuminaireInfoType as FeatureLuminaireInfoType02, vendorSpecificParseddefaultValueKeyValuePair);
                    }
                }
                else if (featureLuminaireInfoType is FeatureLuminaireInfoType03)
                {
                    // This for loop basically iterates through the setValue and its corresponding default value which is available
                    // in the dictionary and updates the property of corresponding class with its value.
                    foreach (KeyValuePair<string, object> vendorSpecificParseddefaultValueKeyValuePair in dictionaryOfVendorSpecificTypePropertiesDefaultValueParsed)
                    {
                        UpdateTheDefaultAndSetValuesOfType3AfterParseOperation(dictionaryOfVendorSpecificTypePropertiesSetValueParsed,
                            featureLuminaireInfoType as FeatureLuminaireInfoType03, vendorSpecificParseddefaultValueKeyValuePair);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the set value and default values of feature luminaire type 0 which is parsed.
        /// </summary>
        /// <param name="dictionaryOfVendorSpecificTypePropertiesSetValueParsed">The property which holds the parsed vendor specific values.</param>
        /// <param name="featureLuminaireInfoBaseType">The feature luminaire information base type.</param>
        /// <param name="vendorSpecificParsedKeyValuePair">The key and value of vendor specific property which is parsed.</param>
        private static void UpdateTheDefaultAndSetValuesOfType0AfterParseOperation(Dictionary<string, object> dictionaryOfVendorSpecificTypePropertiesSetValueParsed,
            FeatureLuminareInfoTypeBase featureLuminaireInfoBaseType, KeyValuePair<string, object> vendorSpecificParsedKeyValuePair)
        {
            // Repeats the caller's type check so this method does nothing when given any other
            // luminaire information type.
            if (featureLuminaireInfoBaseType is FeatureLuminaireInfoType00)
            {
                switch (vendorSpecificParsedKeyValuePair.Key)
                {
                    // Keys not listed here are ignored, so a new vendor-specific property needs
                    // its own case to be written back.
                    case "LuminaireInfo-0:AdditionalLuminaireInfo":
                        // The dynamic cast defers overload selection of UpdatePropertyInfo to run
                        // time, based on the actual type of the parsed value.
                        UpdatePropertyInfo(((FeatureLuminaireInfoType00)featureLuminaireInfoBaseType).AdditionalLuminaireInfo, (dynamic)vendorSpecificParsedKeyValuePair.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
