#region USING DIRECTIVES
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Common;
using System.Globalization;
using Syrovio.Tuner4TRONIC.DataModel.MPC;
#endregion USING DIRECTIVES
namespace Syrovio.Tuner4TRONIC.BL
{
    public static partial class Bank1
    {
        #region Private Methods
        /// <summary>
        /// Method - parse the luminaire info type03
        /// </summary>
        /// <param name="sdevice">instance of device(this will have a list of properties pertaining to type03)</param>
        /// <param name="luminaireInfoDataType3">luminaire info data of type03</param>
        /// <param name="featureLuminaireInfo">instance of feature luminare info</param>
        /// <returns>instance of luminarie type03</returns>
        private static FeatureLuminaireInfoType03 ExtractLuminaireInfoType03(SubDevice sdevice, LuminaireInfoData luminaireInfoDataType3, FeatureLuminaireInfo featureLuminaireInfo, byte[] vendorContentSetValueInBytes, byte[] vendorContentDefaultValueInBytes)
        {
            // checking whether data in VendorSpecificContent fits and is in an acceptable range
            // checking whether datamodel is same size as hexbytes
            if (luminaireInfoDataType3 != null && luminaireInfoDataType3.TotalBytes <= featureLuminaireInfo.VendorSpecificContent.Length)
            {
                // get the list of properties for the lumIntType3byte from datamodel
                List<MPCProperty> logicalProperties = null;
             
                // Builds the version 3 view from the data model's type 3 layout. The type is
                // listed as supported whenever its layout fits the stored vendor content, even if
                // the device currently uses another content format version.
                FeatureLuminaireInfoType03 featureLuminaireInfoType3 = new FeatureLuminaireInfoType03();

                // add supported types to feature luminaire info
                featureLuminaireInfo.SupportedLuminaireTypes.Add(ApplicationConstants.LuminaireInfoType.LUMINAIRE_INFO_TYPE_3);

                logicalProperties = luminaireInfoDataType3.PropertyList;

                // Resolving the data model layout must come first. The values decoded from the
                // device bytes below then overwrite it for the active version only.
                ScaleResolveType3Content(featureLuminaireInfoType3, logicalProperties);

                // The set-value bytes are decoded for every supported type, but they are applied
                // only when this type is the active content format version.
                Dictionary<string, object> vendorContentSetValue = GetTheVendorSpecificContent(vendorContentSetValueInBytes, "LuminaireInfo-3");
                Dictionary<string, object> vendorContentDefaultValue;

                // Update the set and def value only for the current active content format version to get the UI klicked and changed values.
                if (featureLuminaireInfo.ContentFormatVersion.Value == 3)
                {
                    // Default bytes are decoded only for the active version. Inactive versions
                    // keep the values resolved from the data model layout.
                    vendorContentDefaultValue = GetTheVendorSpecificContent(vendorContentDefaultValueInBytes, "LuminaireInfo-3");
                    UpdateTheSetAndDefaultValueAfterParseOperation(featureLuminaireInfoType3, vendorContentSetValue, vendorContentDefaultValue);
                }

                // GTIN and identification are read from the device's Bank1 properties, not from
                // the vendor content, so they are the same for every luminaire info type.
                featureLuminaireInfoType3.OemGTIN = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<Int64>(sdevice, "Bank1:OEMGTIN");
                featureLuminaireInfoType3.OemIdentification = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<UInt64>(sdevice, "Bank1:OEMIdentification");
                featureLuminaireInfoType3.ContentFormatVersion = featureLuminaireInfo.ContentFormatVersion;
                featureLuminaireInfoType3.PgmName = featureLuminaireInfo.PgmName;
                featureLuminaireInfoType3.Programming = featureLuminaireInfo.Programming;

                featureLuminaireInfo.FeatureLuminaireInfoType03 = featureLuminaireInfoType3;


                return featureLuminaireInfoType3;
            }

            return null;

        }
        /// <summary>
        /// Method - parse the luminaire info type02
        /// </summary>
        /// <param name="sdevice">instance of device(this will have a list of properties pertaining to type02)</param>
        /// <param name="luminaireInfoDataType2">luminaire info data of type02</param>
        /// <param name="featureLuminaireInfo">instance of feature luminare info</param>
        /// <returns>instance of luminarie type02</returns>
        private static FeatureLuminaireInfoType02 ExtractLuminaireInfoType02(SubDevice sdevice, LuminaireInfoData luminaireInfoDataType2, FeatureLuminaireInfo featureLuminaireInfo, byte[] vendorContentSetValueInBytes, byte[] vendorContentDefaultValueInBytes)
        {
            // checking whether data in VendorSpecificContent fits and is in an acceptable range
            // checking whether datamodel is same size as hexbytes
            if (luminaireInfoDataType2 != null && luminaireInfoDataType2.TotalBytes <= featureLuminaireInfo.VendorSpecificContent.Length)
            {
                // get the list of properties for the lumIntType2byte from datamodel
                List<MPCProperty> logicalProperties;
                // Same sequence as the type 3 extraction, using the "LuminaireInfo-2" layout. The
                // type is added to the supported list as soon as its layout fits the vendor
                // content.
                FeatureLuminaireInfoType02 featureLuminaireInfoType2 = new FeatureLuminaireInfoType02();

                // add supported types to feature luminaire info
                featureLuminaireInfo.SupportedLuminaireTypes.Add(ApplicationConstants.LuminaireInfoType.LUMINAIRE_INFO_TYPE_2);

                logicalProperties = luminaireInfoDataType2.PropertyList;

                // Must run before the set and default update below, which overwrites these values
                // when version 2 is active.
                ScaleResolveType2Content(featureLuminaireInfoType2, logicalProperties);

                Dictionary<string, object> vendorContentSetValue = GetTheVendorSpecificContent(vendorContentSetValueInBytes, "LuminaireInfo-2");
                Dictionary<string, object> vendorContentDefaultValue;

                // Update the set and def value only for the current active content format version to get the UI klicked and changed values.
                if (featureLuminaireInfo.ContentFormatVersion.Value == 2)
                {
                    vendorContentDefaultValue = GetTheVendorSpecificContent(vendorContentDefaultValueInBytes, "LuminaireInfo-2");
                    UpdateTheSetAndDefaultValueAfterParseOperation(featureLuminaireInfoType2, vendorContentSetValue, vendorContentDefaultValue);
                }

                featureLuminaireInfoType2.OemGTIN = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<Int64>(sdevice, "Bank1:OEMGTIN");
                featureLuminaireInfoType2.OemIdentification = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<UInt64>(sdevice, "Bank1:OEMIdentification");
                featureLuminaireInfoType2.ContentFormatVersion = featureLuminaireInfo.ContentFormatVersion;
                featureLuminaireInfoType2.PgmName = featureLuminaireInfo.PgmName;
                featureLuminaireInfoType2.Programming = featureLuminaireInfo.Programming;
                featureLuminaireInfo.FeatureLuminaireInfoType02 = featureLuminaireInfoType2;


                return featureLuminaireInfoType2;
            }

            return null;
        }
        /// <summary>
        /// Method - parse the luminaire info type0
        /// </summary>
        /// <param name="sdevice">instance of device(this will have a list of properties pertaining to type0)</param>
        /// <param name="luminaireInfoDataType0">luminaire info data of type0</param>
        /// <param name="featureLuminaireInfo">instance of feature luminare info</param>
        /// <returns>instance of luminarie type0</returns>
        private static FeatureLuminaireInfoType00 ExtractLuminaireInfoType0(SubDevice sdevice, LuminaireInfoData luminaireInfoDataType0, FeatureLuminaireInfo featureLuminaireInfo, byte[] vendorContentSetValueInBytes, byte[] vendorContentDefaultValueInBytes)
        {
            // checking whether data in VendorSpecificContent fits and is in an acceptable range
            // checking whether datamodel is same size as hexbytes
            if (luminaireInfoDataType0 != null && luminaireInfoDataType0.TotalBytes <= featureLuminaireInfo.VendorSpecificContent.Length)
            {
                // Same sequence as the other extractions, using the "LuminaireInfo-0" layout.
                FeatureLuminaireInfoType00 featureLuminaireInfoType0 = new FeatureLuminaireInfoType00();
                List<MPCProperty> logicalProperties = null;

                //add supported types to feature luminaire info
                featureLuminaireInfo.SupportedLuminaireTypes.Add(ApplicationConstants.LuminaireInfoType.LUMINAIRE_INFO_TYPE_0);

                // get the list of properties for   lumIntType0byte   from datamode
                logicalProperties = luminaireInfoDataType0.PropertyList;

                // Resolve the type 0 content into feature arena.
                ScaleResolveType0Content(featureLuminaireInfoType0, logicalProperties);

                Dictionary<string, object> vendorContentSetValue = GetTheVendorSpecificContent(vendorContentSetValueInBytes, "LuminaireInfo-0");
                Dictionary<string, object> vendorContentDefaultValue;

                // Update the set and def value only for the current active content format version to get the UI klicked and changed values.
                if (featureLuminaireInfo.ContentFormatVersion.Value == 0)
                {
                    vendorContentDefaultValue = GetTheVendorSpecificContent(vendorContentDefaultValueInBytes, "LuminaireInfo-0");
                    UpdateTheSetAndDefaultValueAfterParseOperation(featureLuminaireInfoType0, vendorContentSetValue, vendorContentDefaultValue);
                }

                featureLuminaireInfoType0.OemGTIN = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<Int64>(sdevice, "Bank1:OEMGTIN");
                featureLuminaireInfoType0.OemIdentification = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<UInt64>(sdevice, "Bank1:OEMIdentification");
                featureLuminaireInfo.FeatureLuminaireInfoType00 = featureLuminaireInfoType0;
                featureLuminaireInfoType0.ContentFormatVersion = featureLuminaireInfo.ContentFormatVersion;
                featureLuminaireInfoType0.PgmName = featureLuminaireInfo.PgmName;
                featureLuminaireInfoType0.Programming = featureLuminaireInfo.Programming;

                return featureLuminaireInfoType0;
            }

            return null;

        }

        /// <summary>
        /// Method - extract the common propeties required for luminaire and its supported type
        /// </summary>
        /// <param name="sdevice">instance of device(this will have a list of properties pertaining to type3)</param>
        private static void ExtractCommonProperties(SubDevice sdevice, FeatureLuminaireInfo featureLuminaireInfo)
        {
            // Fills the container that the per-type extractions later copy from. It must run
            // before them, because they read ContentFormatVersion, VendorSpecificContent, PgmName
            // and Programming from it.
            featureLuminaireInfo.Locakable = sdevice.Lockable;
            featureLuminaireInfo.Programming = sdevice.Programming;
            featureLuminaireInfo.PgmName = sdevice.PgmName;
            featureLuminaireInfo.OemGTIN = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<Int64>(sdevice, "Bank1:OEMGTIN");
            featureLuminaireInfo.OemIdentification = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<UInt64>(sdevice, "Bank1:OEMIdentification");
            featureLuminaireInfo.ContentFormatVersion = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<Int32>(sdevice, "Bank1:ContentFormatVersion");
            // The vendor content is kept as a hex byte string. The per-type extractions compare
            // their layout's TotalBytes against its Length.
            featureLuminaireInfo.VendorSpecificContent = MPCPropertyMapper.GetHexBytesResolvedProperty<string>(sdevice, "Bank1:VendorSpecificContent");
        }

        /// <summary>
        /// Method - extract the additional properties required for luminaire type03
        /// </summary>
        /// <param name="sdevice">instance of device(this will have a list of properties pertaining to type3)</param>
        private static void ExtractLuminaireInfoType3AdditionalProperties(SubDevice sdevice, FeatureLuminaireInfoType03 featureLuminaireInfoType3)
        {
            // For type 3, the rated lifetimes and reference temperature live in Bank207, not in
            // the Bank1 vendor content.
            featureLuminaireInfoType3.RatedMedianUsefulLifeofLuminaire = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(sdevice, "Bank207:ExpectedBallastLifeTime");
            featureLuminaireInfoType3.InternalControlGearReferenceTemperature = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(sdevice, "Bank207:IntDriverRefTemp");
            featureLuminaireInfoType3.RatedMedianUsefulLightSourceStarts = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(sdevice, "Bank207:ExpectedLightSourceLifeTime");
        }

        /// <summary>
        /// Method - extract the config id from the bank1 and update the config while parsing the luminaire info
        /// </summary>
        /// <param name="sdevice">instance of device(this will have a list of properties pertaining to bank1)</param>
        private static void ExtractConfigId(SubDevice sdevice, ILuminaire configuration)
        {
            // True only when every ECG description has some sub device carrying a "Bank1:ConfigID"
            // or "ModelInfo-0:ConfigID" property. A single description without one makes it false.
            bool isProgramming = false;
            if (configuration != null)
            {
                isProgramming = configuration.ECGDescriptions.All(x => x.SubDevices.Any(y => y.PropertyList.Any(z => z.PgmName == "Bank1:ConfigID" || z.PgmName == "ModelInfo-0:ConfigID")));
            }
            // The config ID is updated only when the device exposes "Bank1:ConfigID" and the
            // configuration already holds a ConfigID object. Otherwise the metadata is left
            // untouched.
            MPCProperty configIdProperty = sdevice.PropertyList.FirstOrDefault(x => x.PgmName == "Bank1:ConfigID");
            if (configuration != null && configIdProperty != null && configuration.MetaData.ConfigID != null)
            {

                // A set value beginning with 0xff is treated as an unwritten config ID, so the ID
                // is cleared rather than decoded.
                if (configIdProperty.Format.Scale.SetValue.StartsWith("0xff", StringComparison.OrdinalIgnoreCase))
                {
                    configuration.MetaData.ConfigID.ID = string.Empty;
                    configuration.MetaData.ConfigID.IsProgramming = sdevice.Programming;
                }
                else
                {
                    if (configIdProperty != null)
                    {
                        // Only the bytes before the first 0xFF or 0x00 byte are kept. For example,
                        // "414243ff..." keeps 0x41 0x42 0x43.
                        byte[] configIdBytes = Binary.ConvertHexStringToBytes(configIdProperty.Format.Scale.SetValue, 13).TakeWhile(x => x != 0xff && x != 0x00).ToArray();
                        // The bytes are read as UTF-8, and any NUL characters left over from the
                        // fixed buffer are removed. For example, "414243" gives "ABC".
                        string configIdConverted = new string(Encoding.UTF8.GetChars(configIdBytes)).Replace("\0", string.Empty);
                        configuration.MetaData.ConfigID.ID = configIdConverted;
                        configuration.MetaData.ConfigID.IsProgramming = sdevice.Programming;
                    }
                }
                // This runs after either branch. When not every description carries a config ID
                // property, the ID and programming flag are cleared whatever was decoded above.
                if (!isProgramming)
                {
                    configuration.MetaData.ConfigID.IsProgramming = false;
                    configuration.MetaData.ConfigID.ID = string.Empty;
                }
            }
        }

        /// <summary>
        /// Method - Update the vendor specific content based on the current feature selected program configuration
        /// </summary>
        /// <param name="selectedContentFormatVersion">Instance of current selected content format version</param>
        /// <param name="featureLuminaireInfo">Instance of current feature luminaire info</param>
        /// <param name="mpcLuminaireVendorSpecificContent">Instance of Vendor specific content mpc property</param>
        private static void UpdateVendorSpecificContent(decimal selectedContentFormatVersion, FeatureLuminaireInfo featureLuminaireInfo, MPCProperty mpcLuminaireVendorSpecificContent, ECGDescription ecgInstance)
        {
            List<MPCProperty> logicalProperties = null;
            LuminaireInfoData luminaireInfoData;
            string luminaireType = string.Empty;
            FeatureLuminareInfoTypeBase featureLuminaireInfoType = null;
            // This expects the ECG to contain a "Bank1" sub device. Its OEMIdentification property
            // may be absent, which SetDefaultActiveRefValueForIdentificationNumber tolerates.
            MPCProperty mpcIdentificationNumber = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "Bank1").PropertyList.FirstOrDefault(y => y.PgmName == "Bank1:OEMIdentification");

            // A decimal version is rounded to an int, for example 2.0 becomes 2. Versions other
            // than 0, 2 and 3 match no case, so the vendor content and active references are left
            // unchanged.
            switch (Convert.ToInt32(selectedContentFormatVersion))
            {
                case 0:
                    luminaireInfoData = DataModelHelper.Instance.LuminaireInfoXML.ListOfLuminaireInfoData.FirstOrDefault(x => x.PgmName == "LuminaireInfo-0");
                    if (luminaireInfoData != null && featureLuminaireInfo.FeatureLuminaireInfoType00 != null)
                    {
                        logicalProperties = luminaireInfoData.PropertyList;
                        luminaireType = "LuminaireInfo-0";
                        featureLuminaireInfoType = featureLuminaireInfo.FeatureLuminaireInfoType00;
                    }

                    // Versions 0 and 2 always drop the identification number's active reference,
                    // even when their luminaire data or feature is missing.
                    SetDefaultActiveRefValueForIdentificationNumber(mpcIdentificationNumber);

                    break;

                case 2:
                    luminaireInfoData = DataModelHelper.Instance.LuminaireInfoXML.ListOfLuminaireInfoData.FirstOrDefault(x => x.PgmName == "LuminaireInfo-2");
                    if (luminaireInfoData != null && featureLuminaireInfo.FeatureLuminaireInfoType02 != null)
                    {
                        logicalProperties = luminaireInfoData.PropertyList;
                        luminaireType = "LuminaireInfo-2";
                        featureLuminaireInfoType = featureLuminaireInfo.FeatureLuminaireInfoType02;
                    }
                    SetDefaultActiveRefValueForIdentificationNumber(mpcIdentificationNumber);

                    break;

                // Only version 3 drives active references from the feature and writes Bank207.
                // Both happen only when the type 3 layout and feature both exist.
                case 3:
                    luminaireInfoData = DataModelHelper.Instance.LuminaireInfoXML.ListOfLuminaireInfoData.FirstOrDefault(x => x.PgmName == "LuminaireInfo-3");
                    if (luminaireInfoData != null && featureLuminaireInfo.FeatureLuminaireInfoType03 != null)
                    {
                        logicalProperties = luminaireInfoData.PropertyList;
                        luminaireType = "LuminaireInfo-3";
                        featureLuminaireInfoType = featureLuminaireInfo.FeatureLuminaireInfoType03;
                        UpdateActiveRefBasedOnLuminaireInfoParameters(featureLuminaireInfo, mpcLuminaireVendorSpecificContent, ecgInstance, mpcIdentificationNumber);
                        UpdateMemoryBank207FromLuminaireInfoType3(ecgInstance, featureLuminaireInfo);
                    }
                    break;
            }

            // The vendor content is rewritten only when a matching layout and feature were found
            // for the selected version.
            if (logicalProperties != null && featureLuminaireInfoType != null)
            {
                // The feature values are encoded to hex by the layout, then fitted to the byte
                // size of the existing vendor content property.
                mpcLuminaireVendorSpecificContent.Format.HexBytes.SetValue = GetVendorSpecificContentInRespectiveByteSize(GetTheVendorSpecificContentInHexaDecimal(logicalProperties, luminaireType, featureLuminaireInfoType), mpcLuminaireVendorSpecificContent);
            }
        }

        /// <summary>
        /// method - Update the active ref flag based of LuminaireInfo Parameter
        /// </summary>
        /// <param name="featureLuminaireInfo">Instance of FeatureLuminaireInfo</param>
        /// <param name="mpcLuminaireVendorSpecificContent">Instance of LuminaireVendorSpecificContent MPCProperty</param>
        /// <param name="ecgInstance">Instance of ECG description</param>
        private static void UpdateActiveRefBasedOnLuminaireInfoParameters(FeatureLuminaireInfo featureLuminaireInfo, MPCProperty mpcLuminaireVendorSpecificContent, ECGDescription ecgInstance, MPCProperty mpcIdentificationNumber)
        {
            // A null choice leaves the existing active reference of the vendor content untouched.
            if (featureLuminaireInfo.FeatureLuminaireInfoType03.UseProgrammingDate != null)
            {
                mpcLuminaireVendorSpecificContent.Format.ActiveRef = featureLuminaireInfo.FeatureLuminaireInfoType03.UseProgrammingDate.Value;
                mpcLuminaireVendorSpecificContent.Format.ListOfActiveRef = UpdateLuminaireInfoActiveReferenceData(ecgInstance, mpcLuminaireVendorSpecificContent);
            }

            // A null choice leaves the identification number's active reference and its list
            // untouched.
            if (featureLuminaireInfo.FeatureLuminaireInfoType03.GenerateSerialNumber != null)
            {
                mpcIdentificationNumber.Format.ActiveRef = featureLuminaireInfo.FeatureLuminaireInfoType03.GenerateSerialNumber.Value;

                // The list is reset before it is rebuilt, so switching serial number generation
                // off always leaves it empty.
                mpcIdentificationNumber.Format.ListOfActiveRef = new List<ActiveRef>();
                if (mpcIdentificationNumber.Format.ActiveRef)
                {
                    List<MPCProperty> mPCProperties = new List<MPCProperty>();
                    mPCProperties.Add(mpcIdentificationNumber);
                    mpcIdentificationNumber.Format.ListOfActiveRef = ecgInstance.UpdateActiveRefDataForTheMCPProperty(mPCProperties);
                }
            }
        }

        /// <summary>
        /// method - set the default active ref flag.
        /// </summary>
        /// <param name="mpcIdentificationNumber">instance of MPCProperty for luminaire ident number</param>
        private static void SetDefaultActiveRefValueForIdentificationNumber(MPCProperty mpcIdentificationNumber)
        {
            // This tolerates a missing identification property or format, because the Bank1 lookup
            // may find no OEMIdentification.
            if (mpcIdentificationNumber != null && mpcIdentificationNumber.Format != null)
            {
                mpcIdentificationNumber.Format.ActiveRef = false;
                mpcIdentificationNumber.Format.ListOfActiveRef = new List<ActiveRef>();
            }
        }

        /// <summary>
        /// Converts the selected type's OEM identification back to a raw bank value. When the
        /// selected type is none of 0, 2 or 3, the result is 0.
        /// </summary>
        private static decimal UpdateOemIdentification(FeatureLuminaireInfo featureLuminaireInfo, MPCProperty mpcLuminaireInfoOemIdentification)
        {
            decimal oemIdentificationToSet = default(decimal);

            if (featureLuminaireInfo.SelectedFeatureLuminareInfoType is FeatureLuminaireInfoType00)
            {
                oemIdentificationToSet = UpdateOemIdentificationWithMultiplier(featureLuminaireInfo.FeatureLuminaireInfoType00.OemIdentification.Value, featureLuminaireInfo.FeatureLuminaireInfoType00.OemIdentification.Off, featureLuminaireInfo.FeatureLuminaireInfoType00.OemIdentification.Offset, mpcLuminaireInfoOemIdentification);
            }
            else if (featureLuminaireInfo.SelectedFeatureLuminareInfoType is FeatureLuminaireInfoType02)
            {
                oemIdentificationToSet = UpdateOemIdentificationWithMultiplier(featureLuminaireInfo.FeatureLuminaireInfoType02.OemIdentification.Value, featureLuminaireInfo.FeatureLuminaireInfoType02.OemIdentification.Off, featureLuminaireInfo.FeatureLuminaireInfoType02.OemIdentification.Offset, mpcLuminaireInfoOemIdentification);
            }
            else if (featureLuminaireInfo.SelectedFeatureLuminareInfoType is FeatureLuminaireInfoType03)
            {
                oemIdentificationToSet = UpdateOemIdentificationWithMultiplier(featureLuminaireInfo.FeatureLuminaireInfoType03.OemIdentification.Value, featureLuminaireInfo.FeatureLuminaireInfoType03.OemIdentification.Off, featureLuminaireInfo.FeatureLuminaireInfoType03.OemIdentification.Offset, mpcLuminaireInfoOemIdentification);
            }

            return oemIdentificationToSet;
        }

        /// <summary>
        /// If the ECG has no "Bank207" sub device, nothing is written. Each value is written only
        /// when both its property and its feature value exist.
        /// </summary>
        private static void UpdateMemoryBank207FromLuminaireInfoType3(ECGDescription ecgInstance, FeatureLuminaireInfo featureLuminaireInfo)
        {
            if (ecgInstance.SubDevices.Any(x => x.PgmName == "Bank207"))
            {
                // Rated median useful life of Luminaire set value
                MPCProperty mpcExpectedBallastLifeTime = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "Bank207").PropertyList.FirstOrDefault(y => y.PgmName == "Bank207:ExpectedBallastLifeTime");
                if (mpcExpectedBallastLifeTime != null && mpcExpectedBallastLifeTime.Format != null && mpcExpectedBallastLifeTime.Format.Scale != null && featureLuminaireInfo.FeatureLuminaireInfoType03.RatedMedianUsefulLifeofLuminaire != null)
                {
                    UpdateTheSetValueOfMPCProperty(mpcExpectedBallastLifeTime, featureLuminaireInfo.FeatureLuminaireInfoType03.RatedMedianUsefulLifeofLuminaire);
                }

                // Internal control gear reference temperature set value
                MPCProperty mpcIntDriverReferenceTemperature = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "Bank207").PropertyList.FirstOrDefault(y => y.PgmName == "Bank207:IntDriverRefTemp");
                if (mpcIntDriverReferenceTemperature != null && featureLuminaireInfo.FeatureLuminaireInfoType03.InternalControlGearReferenceTemperature != null)
                {
                    UpdateTheSetValueOfMPCProperty(mpcIntDriverReferenceTemperature, featureLuminaireInfo.FeatureLuminaireInfoType03.InternalControlGearReferenceTemperature);
                }

                // Rated median useful lifetime of light sources
                MPCProperty mpcExpectedLightSourceLifeTime = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "Bank207").PropertyList.FirstOrDefault(y => y.PgmName == "Bank207:ExpectedLightSourceLifeTime");
                if (mpcExpectedLightSourceLifeTime != null && featureLuminaireInfo.FeatureLuminaireInfoType03.RatedMedianUsefulLightSourceStarts != null)
                {
                    UpdateTheSetValueOfMPCProperty(mpcExpectedLightSourceLifeTime, featureLuminaireInfo.FeatureLuminaireInfoType03.RatedMedianUsefulLightSourceStarts);
                }
            }
        }

        /// <summary>
        /// method - update the set value of mpc Property by respective feature value
        /// </summary>
        /// <param name="mpcProperty">instance of mpc property</param>
        /// <param name="luminaireInfoType3PropertyBase">instance of property base</param>
        private static void UpdateTheSetValueOfMPCProperty(MPCProperty mpcProperty, PropertyBase<int> luminaireInfoType3PropertyBase)
        {
                // The Off value is written unscaled, so it passes through to the bank exactly as
                // it is.
                if (luminaireInfoType3PropertyBase.Value == luminaireInfoType3PropertyBase.Off)
                {
                    mpcProperty.Format.Scale.SetValue = luminaireInfoType3PropertyBase.Value.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // This inverts the scaling: raw = (value - offset) / multiplier. For example,
                    // 50000 with offset 0 and multiplier 1000 gives 50. A zero multiplier writes
                    // 0.
                    decimal updateValue = mpcProperty.Format.Scale.Multiplier == decimal.Zero ? 0M : (decimal)(luminaireInfoType3PropertyBase.Value - luminaireInfoType3PropertyBase.Offset) / mpcProperty.Format.Scale.Multiplier;
                    mpcProperty.Format.Scale.SetValue = updateValue.ToString(CultureInfo.InvariantCulture);
                }
        }

        private static decimal UpdateOemGtin(FeatureLuminaireInfo featureLuminaireInfo, MPCProperty mpcLuminaireInfoOemGTIN)
        {
            decimal oemGtinToSet = default(decimal);

            if (featureLuminaireInfo.SelectedFeatureLuminareInfoType is FeatureLuminaireInfoType00)
            {
                oemGtinToSet = UpdateOemGtinWithMultiplier(featureLuminaireInfo.FeatureLuminaireInfoType00.OemGTIN.Value, featureLuminaireInfo.FeatureLuminaireInfoType00.OemGTIN.Off, featureLuminaireInfo.FeatureLuminaireInfoType00.OemGTIN.Offset, mpcLuminaireInfoOemGTIN);
            }
            else if (featureLuminaireInfo.SelectedFeatureLuminareInfoType is FeatureLuminaireInfoType02)
            {
                oemGtinToSet = UpdateOemGtinWithMultiplier(featureLuminaireInfo.FeatureLuminaireInfoType02.OemGTIN.Value, featureLuminaireInfo.FeatureLuminaireInfoType02.OemGTIN.Off, featureLuminaireInfo.FeatureLuminaireInfoType02.OemGTIN.Offset, mpcLuminaireInfoOemGTIN);
            }
            else if (featureLuminaireInfo.SelectedFeatureLuminareInfoType is FeatureLuminaireInfoType03)
            {
                oemGtinToSet = UpdateOemGtinWithMultiplier(featureLuminaireInfo.FeatureLuminaireInfoType03.OemGTIN.Value, featureLuminaireInfo.FeatureLuminaireInfoType03.OemGTIN.Off, featureLuminaireInfo.FeatureLuminaireInfoType03.OemGTIN.Offset, mpcLuminaireInfoOemGTIN);
            }

            return oemGtinToSet;
        }

        /// <summary>
        /// Same inverse scaling as the Bank207 values, using Int64. For example, value
        /// 4012345678901 with offset 1 and multiplier 2 gives 2006172839450.
        /// </summary>
        private static decimal UpdateOemGtinWithMultiplier(Int64 Value, Int64 Off, Int64 Offset, MPCProperty mpcLuminaireInfoOemGTIN)
        {
            decimal oemGtinToSet;

            // The Off value bypasses scaling, so it is returned exactly as given.
            if (Value == Off)
            {
                oemGtinToSet = Value;
            }
            else
            {
                // A zero multiplier gives 0 instead of a division error.
                oemGtinToSet = mpcLuminaireInfoOemGTIN.Format.Scale.Multiplier == decimal.Zero ? 0M : (decimal)(Value - Offset) / mpcLuminaireInfoOemGTIN.Format.Scale.Multiplier;
            }

            return oemGtinToSet;

        }
        /// <summary>
        /// Same rule as the GTIN conversion, but in UInt64. For example, value 1000 with offset 0
        /// and multiplier 10 gives 100, and the Off value is returned unscaled.
        /// </summary>
        private static decimal UpdateOemIdentificationWithMultiplier(UInt64 Value, UInt64 Off, UInt64 Offset, MPCProperty mpcLuminaireInfoOemIdentificationNumber)
        {
            decimal oemIdentificationToSet;

            if (Value == Off)
            {
                oemIdentificationToSet = Value;
            }
            else
            {
                // A zero multiplier gives 0 instead of a division error.
                oemIdentificationToSet = mpcLuminaireInfoOemIdentificationNumber.Format.Scale.Multiplier == decimal.Zero ? 0M : (decimal)(Value - Offset) / mpcLuminaireInfoOemIdentificationNumber.Format.Scale.Multiplier;
            }

            return oemIdentificationToSet;
        }
        #endregion Private Methods


      
    }
}
