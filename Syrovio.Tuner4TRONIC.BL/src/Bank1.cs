/*
 * Maps the luminaire-info feature model to and from the Bank1-prefixed properties of a sub-device,
 * in both directions. ExtractFeatures reads those properties into a FeatureLuminaireInfo and into
 * one feature object per supported content format. UpdateSubdeviceFromFeatures writes feature
 * values back as property SetValue strings. GetTheVendorSpecificContentInHexaDecimal turns the
 * selected content format into the vendor-specific hex text. Both directions first handle the
 * ConfigID property, then act only when LuminaireInfoXML is loaded and the OEMGTIN,
 * OEMIdentification, VendorSpecificContent and ContentFormatVersion properties all exist in the
 * ECG instance. The static fields keep the extracted feature objects between calls, so later
 * extractions of other sub-devices rely on an earlier Bank1 extraction.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;

    #endregion Namespaces

    /// <summary>
    /// Class for Bank 1
    /// </summary>
    public static partial class Bank1
    {
        /// <summary>
        /// Feature Luminaire info type for content Format ID 0
        /// </summary>
        private static FeatureLuminaireInfoType00 featureLuminaireInfoType0;

        /// <summary>
        /// Feature Luminaire info type for content Format ID 2
        /// </summary>
        private static FeatureLuminaireInfoType02 featureLuminaireInfoType2;

        /// <summary>
        /// Feature Luminaire info type for content Format ID 3
        /// </summary>
        private static FeatureLuminaireInfoType03 featureLuminaireInfoType3;

        /// <summary>
        /// Feature Luminaire info
        /// </summary>
        private static FeatureLuminaireInfo featureLuminaireInfo;

        /// <summary>
        /// Generates the hex value of vendor specific content
        /// </summary>
        /// <param name="typeSpecificMpcPropertiesToBeSaved">The type specific MPC properties.</param>
        /// <param name="contentType">Type of the content.</param>
        /// <param name="featureLuminaireInfoType">Type of the feature luminaire info.</param>
        /// <returns> Hex Value</returns>
        public static string GetTheVendorSpecificContentInHexaDecimal(List<MPCProperty> typeSpecificMpcPropertiesToBeSaved, string contentType, FeatureLuminareInfoTypeBase featureLuminaireInfoType)
        {
            // Any exception from the per-type helpers is caught and logged, and the method then
            // falls through to the empty-string result instead of propagating.
            try
            {
                // The content type is compared case-insensitively, so "luminaireinfo-0" selects
                // type 0 just like "LuminaireInfo-0".
                if (string.Compare(contentType, "LuminaireInfo-0", true) == 0)
                {
                    // The `as` cast yields null when the passed feature object is not the class
                    // matching the content type, and that mismatch also ends in the empty string.
                    var featureTyp00 = featureLuminaireInfoType as FeatureLuminaireInfoType00;
                    if (null != featureTyp00)
                    {
                        return GetHexaDecimalValueForType0Content(typeSpecificMpcPropertiesToBeSaved, featureTyp00);
                    }
                }
                else if (string.Compare(contentType, "LuminaireInfo-2", true) == 0)
                {
                    var featureTyp02 = featureLuminaireInfoType as FeatureLuminaireInfoType02;
                    if (null != featureTyp02)
                    {
                        // Types 2 and 3 share one helper, which receives either the type 2 or the
                        // type 3 feature object.
                        return GetTheHexaDecimalValueForType2OrType3(typeSpecificMpcPropertiesToBeSaved, featureTyp02);
                    }
                }
                else if (string.Compare(contentType, "LuminaireInfo-3", true) == 0)
                {
                    var featureTyp03 = featureLuminaireInfoType as FeatureLuminaireInfoType03;
                    if (null != featureTyp03)
                    {
                        return GetTheHexaDecimalValueForType2OrType3(typeSpecificMpcPropertiesToBeSaved, featureTyp03);
                    }
                }
            }
            catch (Exception exception)
            {
                // The message goes to both the console and the application log book under the
                // exception type.
                Console.WriteLine(exception.Message);
                LogBook.Add(LogCategory.APPLICATION, LogType.EXCEPTION, exception.Message);
            }

            // An empty string is the result for an unknown content type, a feature object of the
            // wrong class, or a caught exception.
            return string.Empty;
        }

        /// <summary>
        /// Updates the subdevice from features.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="ecgInstance">The ECG instance.</param>
        /// <param name="configuration">The configuration.</param>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, ILuminaire configuration)
        {
            // ConfigID is written before the luminaire-info block. The Programming flag it sets on
            // the sub-device is overwritten at the Programming assignment below when the
            // luminaire-info conditions all hold.
            UpdateConfigId(subDevice, configuration);

            // Without the luminaire-info XML definition nothing besides the ConfigID is written
            // back.
            if (null != DataModelHelper.Instance.LuminaireInfoXML)
            {
                // Takes the first luminaire-info feature of the ECG instance. The cast is applied
                // to the FirstOrDefault result, so a missing feature gives null here rather than
                // an exception.
                var featureLuminaireInfoFromInstance = (FeatureLuminaireInfo)ecgInstance.Features.FirstOrDefault(x => x is FeatureLuminaireInfo);
                if (featureLuminaireInfoFromInstance != null)
                {
                    // The four existence checks look at every sub-device of the ECG instance, not
                    // just the one being updated. The four properties may therefore sit in
                    // different sub-devices, and each is looked up again in this sub-device below.
                    if (ecgInstance.SubDevices.Any(x => x.PropertyList.Any(y => y.PgmName == "Bank1:OEMGTIN")))
                    {
                        if (ecgInstance.SubDevices.Any(x => x.PropertyList.Any(y => y.PgmName == "Bank1:OEMIdentification")))
                        {
                            if (ecgInstance.SubDevices.Any(x => x.PropertyList.Any(y => y.PgmName == "Bank1:VendorSpecificContent")))
                            {
                                if (ecgInstance.SubDevices.Any(x => x.PropertyList.Any(y => y.PgmName == "Bank1:ContentFormatVersion")))
                                {
                                    // 65535 is what reaches UpdateVendorSpecificContent when this
                                    // sub-device's ContentFormatVersion property, its Format or
                                    // its Scale is missing.
                                    decimal valueToBeConvertedToHex = 65535;
                                    // The feature's Programming flag becomes the sub-device's
                                    // flag. It is later copied to the Bank207 sub-device.
                                    subDevice.Programming = featureLuminaireInfoFromInstance.Programming;

                                    // Set value for OEM_GTIN tag
                                    var oemGtinPropertyFromSubDevice = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Bank1:OEMGTIN");
                                    // Each property lookup can return null independently. Every
                                    // write below is guarded separately, so a missing property
                                    // skips only its own value.
                                    var oemIdentificationPropertyFromSubDevice = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Bank1:OEMIdentification");
                                    var contentFormatVersionPropertyFromSubDevice = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Bank1:ContentFormatVersion");
                                    if (oemGtinPropertyFromSubDevice != null && oemGtinPropertyFromSubDevice.Format != null && oemGtinPropertyFromSubDevice.Format.Scale != null)
                                    {
                                        decimal oemGtinValue = UpdateOemGtin(featureLuminaireInfoFromInstance, oemGtinPropertyFromSubDevice);
                                        // Values are formatted with the invariant culture, so a
                                        // decimal separator is always a dot regardless of the
                                        // machine's locale.
                                        oemGtinPropertyFromSubDevice.Format.Scale.SetValue = oemGtinValue.ToString(CultureInfo.InvariantCulture);
                                    }

                                    // Set value for OEM_IDENTIFICATION tag
                                    if (oemIdentificationPropertyFromSubDevice != null && oemIdentificationPropertyFromSubDevice.Format != null && oemIdentificationPropertyFromSubDevice.Format.Scale != null)
                                    {
                                        decimal oemIdentificationValue = UpdateOemIdentification(featureLuminaireInfoFromInstance, oemIdentificationPropertyFromSubDevice);
                                        oemIdentificationPropertyFromSubDevice.Format.Scale.SetValue = oemIdentificationValue.ToString(CultureInfo.InvariantCulture);
                                    }

                                    // Set value for CONTENT_FORMAT_VERSION tag by dividing with scale multiplier, if multiplier is 0 then set value as 0
                                    if (contentFormatVersionPropertyFromSubDevice != null && contentFormatVersionPropertyFromSubDevice.Format != null && contentFormatVersionPropertyFromSubDevice.Format.Scale != null)
                                    {
                                        // The stored value is the feature value divided by the
                                        // scale multiplier. For example, version 3 with multiplier
                                        // 1 gives 3, and version 3 with multiplier 0.5 gives 6.
                                        // The same number is also handed to the vendor-specific
                                        // content update below.
                                        valueToBeConvertedToHex = contentFormatVersionPropertyFromSubDevice.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : featureLuminaireInfoFromInstance.ContentFormatVersion.Value / contentFormatVersionPropertyFromSubDevice.Format.Scale.Multiplier;
                                        contentFormatVersionPropertyFromSubDevice.Format.Scale.SetValue = valueToBeConvertedToHex.ToString(CultureInfo.InvariantCulture);
                                    }

                                    // Set value for VENDOR SPECIFIC CONTENT tag based on the hexa value of the content from the content type
                                    var vendorSpecificContentPropertyFromSubDevice = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Bank1:VendorSpecificContent");
                                    // The vendor-specific content is written only when the
                                    // property carries a HexBytes format. A property with only a
                                    // Scale is left untouched.
                                    if (vendorSpecificContentPropertyFromSubDevice != null && vendorSpecificContentPropertyFromSubDevice.Format != null && vendorSpecificContentPropertyFromSubDevice.Format.HexBytes != null)
                                    {
                                        // Receives the content format number computed above, or
                                        // 65535 when none was computed, together with the feature
                                        // and the whole ECG instance.
                                        UpdateVendorSpecificContent(valueToBeConvertedToHex, featureLuminaireInfoFromInstance, vendorSpecificContentPropertyFromSubDevice, ecgInstance);
                                    }

                                    // The sub-device named "Bank207" mirrors the Programming flag
                                    // of this sub-device. The copy happens only after this
                                    // sub-device's flag has been taken from the feature.
                                    var reinitializeSubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "Bank207");
                                    if (reinitializeSubDevice != null)
                                    {
                                        reinitializeSubDevice.Programming = subDevice.Programming;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extracts the features.
        /// </summary>
        /// <param name="sdevice">The sub device.</param>
        /// <param name="ecgInstance">The ECG instance.</param>
        /// <param name="configuration">The configuration.</param>
        internal static void ExtractFeatures(SubDevice sdevice, ECGDescription ecgInstance, ILuminaire configuration)
        {
            // ConfigID extraction runs for every sub-device passed in, before any luminaire-info
            // checks.
            ExtractConfigId(sdevice, configuration);

            if (null != DataModelHelper.Instance.LuminaireInfoXML)
            {
                if (ecgInstance.SubDevices.Any(x => x.PropertyList.Any(y => y.PgmName == "Bank1:OEMGTIN")))
                {
                    // The luminaire-info feature is built only while extracting the sub-device
                    // named "Bank1". Other sub-devices reach the type 3 step at the end of the
                    // method instead.
                    if (sdevice.PgmName == "Bank1")
                    {
                        if (ecgInstance.SubDevices.Any(x => x.PropertyList.Any(y => y.PgmName == "Bank1:OEMIdentification")))
                        {
                            if (ecgInstance.SubDevices.Any(x => x.PropertyList.Any(y => y.PgmName == "Bank1:VendorSpecificContent")))
                            {
                                if (ecgInstance.SubDevices.Any(x => x.PropertyList.Any(y => y.PgmName == "Bank1:ContentFormatVersion")))
                                {
                                    // AddFeature registers the feature under this sub-device's
                                    // name. A null result ends the method without clearing or
                                    // changing the static type feature fields.
                                    featureLuminaireInfo = (FeatureLuminaireInfo)ecgInstance.Features.AddFeature(typeof(FeatureLuminaireInfo), sdevice.PgmName);
                                    if (null == featureLuminaireInfo)
                                    {
                                        return;
                                    }

                                    // The common properties must be filled first, because
                                    // ContentFormatVersion and VendorSpecificContent are read from
                                    // the feature right after.
                                    ExtractCommonProperties(sdevice, featureLuminaireInfo);

                                    // The supported-types list is replaced with a new empty list
                                    // on each Bank1 extraction, so entries from a previous device
                                    // do not carry over.
                                    featureLuminaireInfo.SupportedLuminaireTypes = new List<ApplicationConstants.LuminaireInfoType>();
                                    // Clearing the type 3 field makes both the ActiveRef step and
                                    // the trailing type 3 step below depend on the current device
                                    // only.
                                    featureLuminaireInfoType3 = null;

                                    // Without both a content format version and vendor-specific
                                    // content, no per-type feature is built or selected, and the
                                    // method still returns.
                                    if (null != featureLuminaireInfo.ContentFormatVersion && null != featureLuminaireInfo.VendorSpecificContent)
                                    {
                                        var contentFormatIdPropertyFromSubDevice = sdevice.PropertyList.FirstOrDefault(x => x.PgmName == "Bank1:VendorSpecificContent");
                                        byte[] valueOfVendorSpecificContentPropertyInBytes = null;
                                        byte[] defaultValueOfVendorSpecificContentPropertyInBytes = null;
                                        // When this sub-device lacks the VendorSpecificContent
                                        // property, both byte arrays stay null and are passed as
                                        // null to the per-type extractors.
                                        if (contentFormatIdPropertyFromSubDevice != null)
                                        {
                                            // The current value and the default value are
                                            // converted with the same byte count, taken from the
                                            // property's first allocation, so the two arrays can
                                            // be compared byte for byte.
                                            valueOfVendorSpecificContentPropertyInBytes = GetVendorSpecificInformationInBytes(featureLuminaireInfo.VendorSpecificContent.Value, contentFormatIdPropertyFromSubDevice.Allocations[0].Size.ByteCount);
                                            defaultValueOfVendorSpecificContentPropertyInBytes = GetVendorSpecificInformationInBytes(featureLuminaireInfo.VendorSpecificContent.DefaultValue, contentFormatIdPropertyFromSubDevice.Allocations[0].Size.ByteCount);
                                        }

                                        // The supported range of content format types comes from
                                        // the Min and Max of this property's scale.
                                        var contentFormatIDProperty = sdevice.PropertyList.FirstOrDefault(x => x.PgmName == "Bank1:ContentFormatVersion");
                                        LuminaireInfoData type0LuminaireInfoData = null;
                                        LuminaireInfoData type2LuminaireInfoData = null;
                                        LuminaireInfoData type3LuminaireInfoData = null;
                                        // Each supported type is looked up in the XML list by
                                        // PgmName. A missing entry leaves its data null, which
                                        // later blocks selecting that type even if its feature was
                                        // built.
                                        if (IsLuminaireInfoTypeSupported(contentFormatIDProperty, ApplicationConstants.LuminaireInfoType.TypeZero))
                                        {
                                            // Get the content of type "0" and parse feature and value
                                            type0LuminaireInfoData = DataModelHelper.Instance.LuminaireInfoXML.ListOfLuminaireInfoData.FirstOrDefault(x => x.PgmName == "LuminaireInfo-0");

                                            // Extract Luminaire Information type 0 properties
                                            featureLuminaireInfoType0 = ExtractLuminaireInfoType0(sdevice, type0LuminaireInfoData, featureLuminaireInfo, valueOfVendorSpecificContentPropertyInBytes, defaultValueOfVendorSpecificContentPropertyInBytes);
                                        }

                                        // The types are checked independently, so a device can
                                        // yield features for types 0, 2 and 3 at once.
                                        if (IsLuminaireInfoTypeSupported(contentFormatIDProperty, ApplicationConstants.LuminaireInfoType.TypeTwo))
                                        {
                                            // Get the content of type "2" and parse feature and value
                                            type2LuminaireInfoData = DataModelHelper.Instance.LuminaireInfoXML.ListOfLuminaireInfoData.FirstOrDefault(x => x.PgmName == "LuminaireInfo-2");

                                            // Extract Luminaire Information type 02 properties
                                            featureLuminaireInfoType2 = ExtractLuminaireInfoType02(sdevice, type2LuminaireInfoData, featureLuminaireInfo, valueOfVendorSpecificContentPropertyInBytes, defaultValueOfVendorSpecificContentPropertyInBytes);
                                        }

                                        if (IsLuminaireInfoTypeSupported(contentFormatIDProperty, ApplicationConstants.LuminaireInfoType.TypeThree))
                                        {
                                            // Get the content of type "3" and parse feature and value
                                            type3LuminaireInfoData = DataModelHelper.Instance.LuminaireInfoXML.ListOfLuminaireInfoData.FirstOrDefault(x => x.PgmName == "LuminaireInfo-3");

                                            // Extract Luminaire Information type 03 properties
                                            featureLuminaireInfoType3 = ExtractLuminaireInfoType03(sdevice, type3LuminaireInfoData, featureLuminaireInfo, valueOfVendorSpecificContentPropertyInBytes, defaultValueOfVendorSpecificContentPropertyInBytes);
                                        }

                                        // Off is added to the supported types only when the
                                        // content format version reports that it allows switching
                                        // off.
                                        if (featureLuminaireInfo.ContentFormatVersion.IsOffSupported)
                                        {
                                            featureLuminaireInfo.SupportedLuminaireTypes.Add(ApplicationConstants.LuminaireInfoType.Off);
                                        }

                                        // The type 3 feature field is cleared above, so it is set
                                        // only when this device supports type 3.
                                        if (featureLuminaireInfoType3 != null)
                                        {
                                            // Sets the type 3 UseProgrammingDate and
                                            // GenerateSerialNumber flags from the ActiveRef values
                                            // of this sub-device.
                                            SetValuesForParametersBasedOnActiverRef(sdevice);
                                        }

                                        // Select the active luminaire information type
                                        if (featureLuminaireInfo.ContentFormatVersion.Value == 0 && null != type0LuminaireInfoData && null != featureLuminaireInfoType0)
                                        {
                                            featureLuminaireInfo.SelectedFeatureLuminareInfoType = featureLuminaireInfoType0;
                                        }
                                        else if (featureLuminaireInfo.ContentFormatVersion.Value == 2 && null != type2LuminaireInfoData && null != featureLuminaireInfoType2)
                                        {
                                            // Each numbered type is selected only when the device
                                            // value matches, its XML data was found and its
                                            // feature was built.
                                            featureLuminaireInfo.SelectedFeatureLuminareInfoType = featureLuminaireInfoType2;
                                        }
                                        else if (featureLuminaireInfo.ContentFormatVersion.Value == 3 && null != type3LuminaireInfoData && null != featureLuminaireInfoType3)
                                        {
                                            featureLuminaireInfo.SelectedFeatureLuminareInfoType = featureLuminaireInfoType3;
                                        }
                                        else if (featureLuminaireInfo.ContentFormatVersion.Value == featureLuminaireInfo.ContentFormatVersion.Off)
                                        {
                                            // When the value equals the Off value, no type is
                                            // selected. For any other unmatched value, the
                                            // selection is left as it was.
                                            featureLuminaireInfo.SelectedFeatureLuminareInfoType = null;
                                        }
                                    }

                                    // The Bank1 path returns here, so the trailing type 3 step
                                    // below runs only when one of the outer conditions failed.
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // This step relies on a previous Bank1 extraction having left a type 3 feature in the
            // static field. It then reads extra type 3 properties from the current, other
            // sub-device.
            if (null != DataModelHelper.Instance.LuminaireInfoXML && null != featureLuminaireInfoType3)
            {
                // The additional type 3 properties come from this sub-device, not from Bank1.
                ExtractLuminaireInfoType3AdditionalProperties(sdevice, featureLuminaireInfoType3);
            }
        }

        /// <summary>
        /// Determines whether [is luminaire information type supported] [the specified content format id].
        /// </summary>
        /// <param name="contentFormatIDProperty">The content format id.</param>
        /// <param name="luminaireInfoType">The luminaire info type.</param>
        /// <returns>
        ///   <c>true</c> if [is luminaire information type supported] [the specified content format id]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsLuminaireInfoTypeSupported(MPCProperty contentFormatIDProperty, ApplicationConstants.LuminaireInfoType luminaireInfoType)
        {
            // If min & max attributes are null, all luminaire info types are supported.
            if (contentFormatIDProperty.Format.Scale.Min == null && contentFormatIDProperty.Format.Scale.Max == null)
            {
                // With neither bound set, every content format type counts as supported.
                return true;
            }

            // Check whether the feature is supported based on the max and min attributes
            if ((Convert.ToInt32(contentFormatIDProperty.Format.Scale.Max) >= (int)luminaireInfoType) && (Convert.ToInt32(contentFormatIDProperty.Format.Scale.Min) <= (int)luminaireInfoType))
            {
                // Both bounds are inclusive. With Min 0 and Max 2, a type whose enum value is 3 is
                // rejected. A single missing bound is converted by Convert.ToInt32 to 0.
                return true;
            }

            // Reached when the type's enum value lies outside the Min and Max range.
            return false;
        }

        /// <summary>
        /// Sets the values for parameters based on activer reference.
        /// </summary>
        /// <param name="sdevice">The sdevice.</param>
        private static void SetValuesForParametersBasedOnActiverRef(SubDevice sdevice)
        {
            // Set FeatureLuminaireInfoType03 UseProgrammingDate property from Bank 1: Vendor Specific Content property
            var vendorSpecificContentPropertyFromSubDevice = sdevice.PropertyList.FirstOrDefault(x => x.PgmName == "Bank1:VendorSpecificContent");
            // The caller runs this only when the static type 3 feature is set. The date flag
            // mirrors the ActiveRef of the VendorSpecificContent property and defaults to false.
            featureLuminaireInfoType3.UseProgrammingDate = new PropertyBase<bool>()
            {
                DefaultValue = false,
                Value = vendorSpecificContentPropertyFromSubDevice.Format.ActiveRef
            };

            // if Bank 1: OEM IDENTIFICATION property exists, add FeatureLuminaireInfoType03 GenerateSerialNumber property
            var oemIdentificationPropertyFromSubDevice = sdevice.PropertyList.FirstOrDefault(x => x.PgmName == "Bank1:OEMIdentification");
            // GenerateSerialNumber is replaced only when this sub-device has the OEMIdentification
            // property. Otherwise any existing value is kept.
            if (null != oemIdentificationPropertyFromSubDevice)
            {
                featureLuminaireInfoType3.GenerateSerialNumber = new PropertyBase<bool>()
                {
                    DefaultValue = false,
                    Value = oemIdentificationPropertyFromSubDevice.Format.ActiveRef
                };
            }
        }

        /// <summary>
        /// Updates the configuration identifier.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="configuration">The configuration.</param>
        private static void UpdateConfigId(SubDevice subDevice, ILuminaire configuration)
        {
            // The ConfigID counts as available only when a configuration is given, and then all of
            // its ECG descriptions must contain a ConfigID property somewhere.
            var isConfigId = false;
            if (configuration != null)
            {
                // All() is true for a configuration with no ECG descriptions, so such a
                // configuration counts as having a ConfigID.
                isConfigId = configuration.ECGDescriptions.All(x => x.SubDevices.Any(y => y.PropertyList.Any(z => z.PgmName == "Bank1:ConfigID")));
            }

            // The all-F hex string serves as the disabled ConfigID value. It is written when the
            // ID is blank, invalid, or not available across the configuration.
            string configIdFromDevice = "0xFFFFFFFFFFFFFFFFFFFFFFFFFF";
            var propertyConfigId = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Bank1:ConfigID");

            // Update the luminaire info from features
            if (configuration != null && propertyConfigId != null)
            {
                // Without ConfigID metadata, neither the sub-device's Programming flag nor the
                // property is changed here, though the final step below can still disable them.
                if (null != configuration.MetaData.ConfigID)
                {
                    // The sub-device's Programming flag follows the metadata flag before the ID
                    // itself is checked.
                    subDevice.Programming = configuration.MetaData.ConfigID.IsProgramming;
                    if (!string.IsNullOrWhiteSpace(configuration.MetaData.ConfigID.ID))
                    {
                        configIdFromDevice = configuration.MetaData.ConfigID.ID;
                        
                        // Config Format is wrong so Set the Disabled Value.
                        if (!ApplicationConstants.CheckValidConfigID(configIdFromDevice))
                        {
                            // An invalid ID is cleared in the metadata as well, so it is not
                            // written again. The metadata Programming flag is kept in step with
                            // the sub-device.
                            propertyConfigId.Format.Scale.SetValue = "0xFFFFFFFFFFFFFFFFFFFFFFFFFF";
                            configuration.MetaData.ConfigID.ID = string.Empty;
                            configuration.MetaData.ConfigID.IsProgramming = subDevice.Programming;
                        }
                        else
                        {
                            // The bytes are the UTF-8 encoding of the ID text.
                            byte[] configId = Encoding.UTF8.GetBytes(configIdFromDevice);
                            byte[] bytes = Encoding.UTF8.GetBytes(configuration.MetaData.ConfigID.ID);
                            System.Buffer.BlockCopy(src: bytes, srcOffset: 0, dst: configId, dstOffset: 0, count: bytes.Length);

                            // The hex string starts with "0x" and gets one upper-case "X" group
                            // per byte with no fixed width. ASCII characters always give two
                            // digits each.
                            string convertToHex = "0x";
                            foreach (byte b in bytes)
                            {
                                convertToHex += b.ToString("X");
                            }

                            // Padding counts characters, so for an ASCII ID it fills the value out
                            // to 13 bytes.
                            if (configIdFromDevice.Length < 13)
                            {
                                int totalEmptyLength = configIdFromDevice.Length;
                                
                                // For example, ID "AB" gives bytes 0x41 and 0x42, so the string
                                // starts as "0x4142". Then i runs from 2 to 12, appending "ff" 11
                                // times for 13 bytes in total. IDs of 13 or more characters get no
                                // padding.
                                for (int i = totalEmptyLength; i < 13; i++)
                                {
                                    convertToHex = convertToHex + "ff"; // Add two lower-case "f" 
                                }
                            }

                            // The padded hex text becomes the value that is written for the
                            // ConfigID property.
                            propertyConfigId.Format.Scale.SetValue = convertToHex;
                        }
                    }
                    else
                    {
                        // A blank or whitespace ID writes the disabled all-F value.
                        propertyConfigId.Format.Scale.SetValue = configIdFromDevice;
                    }
                }
            }

            // This runs last, so a configuration where the ConfigID is not available overrides any
            // value or Programming flag set above.
            if (!isConfigId)
            {
                // The sub-device is marked as not programming whenever the ConfigID is not
                // available or no configuration was given.
                subDevice.Programming = false;
                if (null != propertyConfigId)
                {
                    // The property, when this sub-device has one, is reset to the disabled all-F
                    // value.
                    propertyConfigId.Format.Scale.SetValue = "0xFFFFFFFFFFFFFFFFFFFFFFFFFF";
                }
            }
        }
    }
}
