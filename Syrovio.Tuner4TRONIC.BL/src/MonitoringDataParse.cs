using Syrovio.Tools.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// class <c>MonitoringDataParse</c> exposes the methods and properties to parse the monitoring data XML and parse monitoring data from the information,
    /// provided from the file.
    /// </summary>
    public static class MonitoringDataParse
    {
        /// <summary>member variable to hold Feature Monitoring Data</summary>
        private static FeatureMonitoringData featureMonitoringData;

        /// <summary> member variable to hold the default values present in mpc properties</summary>
        private static Dictionary<string, object> defaultValuesFromMultipleSubDevices;

        public static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            MapMonitoringDataFeatureFromSubDevice(subDevice, ecgInstance);
        }

        /// <summary>
        /// method to map the Monitoring Data Subdevice to Monitoring Data Feature of ECGDescription
        /// </summary>
        /// <param name="subDevice">Monitoring Data Subdevice</param>
        /// <param name="ecgInstance">ECGDescription</param>
        private static void MapMonitoringDataFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance)
        {
            decimal monitoringDataVersionInDecimal = ecgInstance.MetaData.MonitoringDataVersionInDecimal;

            ExtractMonitoringDataXMLBasedOnTheVersion(monitoringDataVersionInDecimal);

            if (MonitoringDataBL.Instance.MonitoringDataXML != null)
            {
                // Parsing starts only when some sub device of the ECG has a property whose name
                // contains ValData; otherwise the feature stays untouched.
                if (ecgInstance.SubDevices.Any(x => x.PropertyList.Any(y => y.PgmName.Contains("ValData"))))
                {
                    if (ecgInstance.MonitoringDataFeature == null)
                    {
                        // The parser keeps its state in static fields, so several sub devices of
                        // one ECG accumulate into the same feature object. A new object is created
                        // only while the ECG has no feature, which is what separates one ECG from
                        // the next.
                        featureMonitoringData = new FeatureMonitoringData();
                        defaultValuesFromMultipleSubDevices = new Dictionary<string, object>();
                    }
                    var monitoringDataXMLToBeUsed =
                        MonitoringDataBL.Instance.MonitoringDataXML.FirstOrDefault(x => x.Version == monitoringDataVersionInDecimal);

                    // If no definition for this exact version was loaded, nothing is mapped and no
                    // feature is assigned.
                    if (monitoringDataXMLToBeUsed != null)
                    {
                        // ValuableData is created once and then kept across sub devices so that
                        // their groups are appended to one ClusteredDataList.
                        if (featureMonitoringData.MonitoringData == null)
                        {
                            featureMonitoringData.MonitoringData = new ValuableData();
                        }
                        MapMonitoringDataSubdevicesWithMonitoringDataXMLProperties(subDevice, featureMonitoringData, monitoringDataXMLToBeUsed);
                        // The accumulated groups are rebuilt in the order of the definition file,
                        // keeping only groups that some sub device contributed, and the list is
                        // replaced on every sub device call.
                        featureMonitoringData.MonitoringData.ClusteredDataList = GetMonitoringDataToBeDisplayed(featureMonitoringData.MonitoringData.ClusteredDataList, defaultValuesFromMultipleSubDevices, monitoringDataXMLToBeUsed);
                        ecgInstance.MonitoringDataFeature = featureMonitoringData;
                    }
                }
            }
        }

        /// <summary>
        /// method to map the Monitoring sub device whose PgmName is MonitoringDataContent with the Monitoring Data properties in Monitoring Data XML,
        /// </summary>
        /// <param name="monitoringDataSubdevice">monitoring data sub device</param>
        /// <param name="featureMonitoringData">feature data</param>
        /// <param name="monitoringDataXMLToBeUsed"> valuable data</param>
        private static void MapMonitoringDataSubdevicesWithMonitoringDataXMLProperties(SubDevice monitoringDataSubdevice, FeatureMonitoringData featureMonitoringData, ValuableData monitoringDataXMLToBeUsed)
        {
            MPCProperty mpcProperty = monitoringDataSubdevice.PropertyList.FirstOrDefault(x => x.PgmName.Contains("MonitoringDataContent"));

            if (mpcProperty != null)
            {
                featureMonitoringData.MonitoringDataContent = MPCPropertyMapper.GetHexBytesResolvedProperty<string>(monitoringDataSubdevice, mpcProperty.PgmName);
                if (featureMonitoringData.MonitoringDataContent != null)
                {
                    // Content shorter than the allocation size of the first allocation is padded
                    // to that size with 255, so the offsets read later stay inside the array. If
                    // the hex conversion throws, the error is logged and null is returned, and
                    // parsing then yields no values for this sub device.
                    byte[] bytesOfContentInformation = GetMonitoringDataContentInBytes(featureMonitoringData.MonitoringDataContent.Value, mpcProperty.Allocations[0].Size.ByteCount);
                    var dataGroupListFilteredBasedOnSubsetIndex =
                        monitoringDataXMLToBeUsed.ClusteredDataList.Where(
                            x => x.PropertyList.All(y => y.SubsetIndex == monitoringDataSubdevice.SubsetIndexInInterger)).ToList();

                    Dictionary<string, object> dictionaryOfPropertyNamesWithParsedValues =
                        ParseMonitoringDataContent(dataGroupListFilteredBasedOnSubsetIndex, bytesOfContentInformation);

                    if (dictionaryOfPropertyNamesWithParsedValues != null)
                    {
                        foreach (KeyValuePair<string, object> pair in dictionaryOfPropertyNamesWithParsedValues)
                        {
                            // Values from every sub device collect in one shared dictionary, so a
                            // PgmName already added by an earlier sub device makes Add throw. The
                            // dictionary is reset only when the ECG has no monitoring feature yet.
                            defaultValuesFromMultipleSubDevices.Add(pair.Key, pair.Value);
                        }
                        if (featureMonitoringData.MonitoringData.ClusteredDataList == null)
                        {
                            featureMonitoringData.MonitoringData.ClusteredDataList = new List<ClusteredData>();
                        }

                        featureMonitoringData.MonitoringData.ClusteredDataList.AddRange(dataGroupListFilteredBasedOnSubsetIndex);
                    }
                }
            }
        }

        /// <summary>
        /// method to filter out the monitring data properties that need to be displayed to the users based on the information
        /// gathered from monitoring data content.
        /// </summary>
        /// <param name="clusteredDataList">data group list</param>
        /// <param name="dictionaryOfMonitoringDataMpcPropertiesDefaultValueParsed">dictionary of properties with key as pgm name and value as parsed value</param>
        /// <param name="monitoringDataXMLToBeUsed">valuable data</param>
        /// <returns>data group list</returns>
        private static List<ClusteredData> GetMonitoringDataToBeDisplayed(List<ClusteredData> clusteredDataList, Dictionary<string, object> dictionaryOfMonitoringDataMpcPropertiesDefaultValueParsed, ValuableData monitoringDataXMLToBeUsed)
        {
            ValuableData monitoringDataValuableData = new ValuableData { ClusteredDataList = new List<ClusteredData>() };

            foreach (var monitoringDataGroup in monitoringDataXMLToBeUsed.ClusteredDataList)
            {
                if (clusteredDataList != null && clusteredDataList.Any(x => x.PgmName == monitoringDataGroup.PgmName))
                {
                    ClusteredData monitoringDG = new ClusteredData(monitoringDataGroup.PgmName) { PropertyList = new List<MDProperty>() };

                    foreach (var propertyListItem in monitoringDataGroup.PropertyList)
                    {
                        var propertyListItemValue = dictionaryOfMonitoringDataMpcPropertiesDefaultValueParsed.FirstOrDefault(x => x.Key == propertyListItem.PgmName);
                        // The two overall failure values are parsed but never shown. A property
                        // with no parsed value is left out of the group, while the group itself is
                        // still added, even when it ends up empty.
                        if (propertyListItemValue.Key != null && propertyListItemValue.Key != "Lamp:OverallLampFailure" && propertyListItemValue.Key != "Driver:OverallDriverFailure")
                        {
                            // Restricted properties are shown only when the component status
                            // feature is licensed; otherwise they are dropped silently.
                            if (propertyListItem.LicenseType == ApplicationConstants.LicenseType.Restricted)
                            {
                                if (DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.RetrieveMonitoringDataComponentStatus))
                                {
                                    AddItemsToMonitoringDataCluster(monitoringDG, propertyListItem, propertyListItemValue);
                                }
                            }
                            else
                            {
                                AddItemsToMonitoringDataCluster(monitoringDG, propertyListItem, propertyListItemValue);
                            }
                        }
                    }
                    monitoringDataValuableData.ClusteredDataList.Add(monitoringDG);
                }
            }
            return monitoringDataValuableData.ClusteredDataList;
        }

        /// <summary>
        /// method to Add Items To monitoring data Cluster Monitoring Data
        /// </summary>
        /// <param name="monitoringDG">monitoring Data Group</param>
        /// <param name="propertyListItem">data group property</param>
        /// <param name="propertyListItemValue">parsed value for data group property</param>
        private static void AddItemsToMonitoringDataCluster(ClusteredData monitoringDG, MDProperty propertyListItem, KeyValuePair<string, dynamic> propertyListItemValue)
        {
            // A copy of the property from the definition file is resolved and added, so each ECG
            // carries its own values and the cached definition stays unchanged.
            MDProperty monitoringDataProperty = (MDProperty)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(propertyListItem, null);
            monitoringDataProperty.ResolveMonitoringData(propertyListItem, propertyListItemValue.Value);
            monitoringDG.PropertyList.Add(monitoringDataProperty);
        }

        /// <summary>
        /// method to get Monitoring Data Content In Bytes
        /// </summary>
        /// <param name="monitoringDataValueinHex">monitoringDataValueinHex</param>
        /// <param name="dataLength">dataLength</param>
        /// <returns>byte array</returns>
        private static byte[] GetMonitoringDataContentInBytes(string monitoringDataValueinHex, int dataLength)
        {
            byte[] bytesOfContentInformation = null;
            try
            {
                bytesOfContentInformation = Binary.ConvertHexStringToBytes(monitoringDataValueinHex, 0);

                // if there is a mis match in the length,
                // mentioned in XML and actual length
                // fill the remaining places with 255.
                if (bytesOfContentInformation.Length < dataLength)
                {
                    int originalLength = bytesOfContentInformation.Length;
                    Array.Resize(ref bytesOfContentInformation, dataLength);
                    for (int iterator = originalLength; iterator < dataLength; iterator++)
                    {
                        bytesOfContentInformation[iterator] = 255;
                    }
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
            return bytesOfContentInformation;
        }

        /// <summary>
        /// method to parse monitoring data out of data provided from file
        /// </summary>
        /// <param name="listOfMonitoringData">listOfMonitoringDataProperties</param>
        /// <param name="monitoringDataContentInformation">monitoringDataContentInformation</param>
        /// <returns>Dictionary Of PgmName And Values</returns>
        private static Dictionary<string, object> ParseMonitoringDataContent(List<ClusteredData> listOfMonitoringData, byte[] monitoringDataContentInformation)
        {
            try
            {
                // Returns null when there are no groups, no content bytes, or when decoding
                // throws, for example on a duplicate PgmName or a bit field outside the content.
                // The caller then adds nothing for this sub device.
                Dictionary<string, object> monitoringDataPgmNameAndValues = null;
                if (listOfMonitoringData != null && listOfMonitoringData.Count() > 0 && monitoringDataContentInformation != null)
                {
                    List<MDProperty> listOfMonitoringDataProperties = new List<MDProperty>();
                    listOfMonitoringDataProperties = GetListOfMonitoringDataProperties(listOfMonitoringData);
                    if (listOfMonitoringDataProperties != null)
                    {
                        monitoringDataPgmNameAndValues =
                            UpdateTheMonitoringDataPropertiesWithTheSetValue(listOfMonitoringDataProperties, monitoringDataContentInformation);
                    }
                    return monitoringDataPgmNameAndValues;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// method to get List Of Monitoring Data Properties
        /// </summary>
        /// <param name="listOfMonitoringData">listOfMonitoringData</param>
        /// <returns>List Of Monitoring data Properties</returns>
        private static List<MDProperty> GetListOfMonitoringDataProperties(List<ClusteredData> listOfMonitoringData)
        {
            List<MDProperty> listOfMonitoringDataProperties = new List<MDProperty>();
            for (int i = 0; i < listOfMonitoringData.Count; i++)
            {
                for (int j = 0; j < listOfMonitoringData[i].PropertyList.Count; j++)
                {
                    listOfMonitoringDataProperties.Add(listOfMonitoringData[i].PropertyList[j]);
                }
            }
            return listOfMonitoringDataProperties;
        }

        /// <summary>
        /// method to update the dictionary with monitoring data properties pgmname as key and set value.
        /// </summary>
        /// <param name="monitoringDataPropertyList">monitoring data property list</param>
        /// <param name="monitoringDataContentInformation">monitoring data content information</param>
        /// <returns>dictionary with monitoring data properties pgmname as key and set value</returns>
        private static Dictionary<string, object> UpdateTheMonitoringDataPropertiesWithTheSetValue(List<MDProperty> monitoringDataPropertyList, byte[] monitoringDataContentInformation)
        {
            var monitoringDataPgmNameAndValue = new Dictionary<string, object>();
            // This only checks that the list is non-empty, so an empty list gives an empty
            // dictionary rather than null.
            var lastProperty = monitoringDataPropertyList.OrderByDescending(x => x.Allocation.MemAddress.ByteField).FirstOrDefault();
            if (lastProperty != null)
            {
                foreach (MDProperty monitoringDataPropertyListItem in monitoringDataPropertyList)
                {
                    var requiredValue = GetRequiredValue(
                        monitoringDataPropertyListItem.Allocation.MemAddress.ByteField,
                        monitoringDataPropertyListItem.Allocation.Size.ByteCount,
                        monitoringDataPropertyListItem.Allocation.MemAddress.BitField,
                        monitoringDataPropertyListItem.Allocation.Size.BitCount,
                        monitoringDataPropertyListItem.Format.Scale.TypeField,
                        monitoringDataContentInformation);

                    // A PgmName that appears twice across the selected groups makes Add throw, and
                    // the whole parse then returns null.
                    monitoringDataPgmNameAndValue.Add(monitoringDataPropertyListItem.PgmName, requiredValue);
                }
            }
            return monitoringDataPgmNameAndValue;
        }

        /// <summary>
        /// method to get required value.
        /// </summary>
        /// <param name="startingByteIndex">starting byte index</param>
        /// <param name="byteCount">byte count</param>
        /// <param name="startingBitIndex">starting bit index</param>
        /// <param name="bitCount">bit count</param>
        /// <param name="typeField">type field</param>
        /// <param name="contentInformation">content information</param>
        /// <returns>required value</returns>
        private static dynamic GetRequiredValue(int startingByteIndex, int byteCount, int startingBitIndex, int bitCount, string typeField, byte[] contentInformation)
        {
            dynamic requiredValue = 0;

            if (byteCount > 0)
            {
                byte[] contentInformationParsed = new byte[byteCount];
                int k = 0;
                // Bytes past the end of the content are skipped without advancing k, so the
                // missing positions stay zero at the end of the buffer and become the leading
                // bytes after the reverse.
                for (int itr = startingByteIndex; itr < startingByteIndex + byteCount; itr++)
                {
                    // contentInformation can be smalled if the byte upper limit is not found in monitoringDataPropertyList
                    if (itr < contentInformation.Length)
                    {
                        contentInformationParsed[k] = contentInformation[itr];
                        k++;
                    }
                }
                // The bytes are copied in content order and then reversed before conversion, so
                // the first content byte ends up last. For two bytes 0x12, 0x34 the converter
                // receives 0x34, 0x12.
                Array.Reverse(contentInformationParsed);
                requiredValue = Binary.ConvertBytesToValue(contentInformationParsed, (byte)byteCount, typeField);
            }
            else
            {
                // A zero byte count means a bit field: only the single byte at the starting index
                // is read and the bits are taken from it. This index is not checked against the
                // content length, unlike the byte path above.
                requiredValue = Binary.ConvertBitsToByte(contentInformation[startingByteIndex], startingBitIndex, bitCount);
            }
            return requiredValue;
        }

        /// <summary>
        /// method to extract Monitoring Data XML Based On The version of the monitoring data.
        /// </summary>
        /// <param name="monitoringDataVersionFromDDFile">monitoring Data version number from DD File</param>
        private static void ExtractMonitoringDataXMLBasedOnTheVersion(decimal monitoringDataVersionFromDDFile)
        {
            // The definition file is loaded only when no definition for this version is cached, so
            // switching between versions adds files without reloading the ones already present.
            if (MonitoringDataBL.Instance.MonitoringDataXML == null || MonitoringDataBL.Instance.MonitoringDataXML.Count == 0 ||
                !MonitoringDataBL.Instance.MonitoringDataXML.Any(x => x.Version == monitoringDataVersionFromDDFile))
            {
                string filePath = ApplicationConstants.T4TMonitoringDataXMlDirectoryPath;
                var monitoringDataXMLFilesDirectoryInfo = new System.IO.DirectoryInfo(filePath);
                // A missing directory or a missing matching file leaves the cache as it was, and
                // the caller's version lookup then finds nothing, so no feature is set.
                if (System.IO.Directory.Exists(filePath))
                {
                    var files = monitoringDataXMLFilesDirectoryInfo.GetFiles();
                    if (files != null && files.Count() > 0)
                    {
                        // The first file whose name contains the version text is used. Because
                        // this is a substring match, a version string that occurs inside another
                        // file name can pick the wrong file.
                        string filePathOfMonitoringData = files.FirstOrDefault(x => x.Name.Contains(monitoringDataVersionFromDDFile.ToString()))?.FullName;
                        if (filePathOfMonitoringData != null)
                        {
                            MonitoringDataBL.Instance.LoadMonitoringDataXMLBasedOnTheVersion(filePathOfMonitoringData);
                        }
                    }
                }
            }
        }
    }
}
