/*
 * Writes luminaire data as comma-separated text: one label file per formatted-data entry, a
 * summary of luminaire info and parameter values, and monitoring readings appended one row at a
 * time. Callers share one lazily created instance. Each public method builds its text in a
 * StringBuilder, either inline or through a private helper, then writes it with
 * LuminaireProductionBL.CreateCSVDataFile or File.AppendAllText. In every file the header and the
 * data rows are built under the same conditions and filters, so each value stays under its column.
 * The public methods log or pass on errors and rethrow them, while the monitoring helpers log and
 * return an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Tools.Logging;

using System.Security.AccessControl;
using System.IO;
using T4TRemoteUpdateService;
namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Holds no state besides the singleton. Every call creates its own StringBuilder and
    /// LuminaireProductionBL, so one call's data is never mixed into another's.
    /// </summary>
    public class PrintingService
    {
        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read.
        /// </summary>
        private static PrintingService instance;
        public static PrintingService Instance
        {
            get 
            {
                // The first read creates the instance and later reads reuse it. There is no lock
                // around the check.
                if (instance == null)
                {
                    instance = new PrintingService();
                }

                return instance; 
            }
        }
        /// <summary>
        /// This function Prints the Configureddata to csv file.
        /// </summary>
        /// <param name="filepathtosavetheFile">Tthe filepathtosavefile.</param>
        /// <returns></returns>
        public bool PrintsthedataTocsvFile(ILuminaire luminaireConfigurationforReportandLable,string filepathtosavetheFile, List<Dictionary<Object, Dictionary<Object, Object>>> listofformatteddatafromdatamodel,string spoolingFolderPath, string labeldefinitionfile, List<IECGDevice> ecgDescriptionProgrammed, string currentProductionFilePath)
        {

            // For each entry i of listofformatteddatafromdatamodel, builds a header row, then one
            // row per programmed device matched to ECG description i, and writes that text as one
            // file. Returns false for null inputs, a missing spool folder, no write access, or a
            // failed write. Exceptions are rethrown.
            try
            {
                // Either null stops the method before any file is touched; the other arguments are
                // not checked here.
                if ((luminaireConfigurationforReportandLable == null) || (listofformatteddatafromdatamodel == null))
                {
                    return false;
                }

                StringBuilder sb = new StringBuilder();
                CurrentUserSecurity security = new CurrentUserSecurity();
                DirectoryInfo dInfo = new DirectoryInfo(spoolingFolderPath);


                // The spool folder must exist even when the single-entry path writes to
                // filepathtosavetheFile, because write access is checked on this folder.
                if (!dInfo.Exists)
                {
                    return false;
                }

                // Asks CurrentUserSecurity for WriteData rights on the spool folder. Without them
                // nothing is written and the method returns false.
                if (security.HasAccess(dInfo, FileSystemRights.WriteData))
                {
                    
                    string appFile = spoolingFolderPath + "\\Output.csv";
                }
                else
                {
                    return false;
                }

                // One writer instance is reused for every entry's file.
                LuminaireProductionBL createFile = new LuminaireProductionBL();

                // Starts as the caller's path. It is replaced by a spool-folder name only when
                // there is more than one entry.
                string maxipathtosaveFile = filepathtosavetheFile; 
                // Numbers the output files from 1. It is increased only after a successful write.
                int count = 1;
                ECGDescription currentECGDescription;
                for (int i = 0; i < listofformatteddatafromdatamodel.Count; i++)
                {
                    // The builder is reused across entries, so it is cleared here; each file then
                    // holds only its own header and rows.
                    sb.Clear();
                    // Every data row starts with the label definition file in this first column.
                    sb.Append("@label,");

                    // If any ECG description, not only description i, lists the NALV interface,
                    // this column's header becomes GTIN/NAED. The device rows then choose between
                    // GTIN and ModelID.
                    if (luminaireConfigurationforReportandLable.ECGDescriptions.Any(x => x.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.NALV)))
                    {
                        sb.Append("GTIN/NAED,");
                    }
                    else
                    {
                        sb.Append("GTIN,");
                    }

                     sb.Append(DataModelHelper.Instance.GetFeatureTitle(Resources.Properties.Resources.IDS_BasicCode) + ",");
                     sb.Append("Serial Number,");
                     // Each optional column enters the header only when its value is non-null. The
                     // same checks further down add the matching cell to every row. For example,
                     // with MetaData null the header is just the label, GTIN, basic-code, serial
                     // and data-key columns.
                     if (currentProductionFilePath != null)
                     {
                         sb.Append("Production File,");
                     }
                     if (luminaireConfigurationforReportandLable.MetaData != null && luminaireConfigurationforReportandLable.MetaData.MD5CheckSum != null)
                     {
                         sb.Append("Fingerprint,");
                     }
                     if (luminaireConfigurationforReportandLable.MetaData != null && luminaireConfigurationforReportandLable.MetaData.LuminaireName != null)
                     {
                         sb.Append("Luminaire Name,");
                     }
                     if (luminaireConfigurationforReportandLable.MetaData != null && luminaireConfigurationforReportandLable.MetaData.OrderNumber != null)
                     {
                         sb.Append("Order Code,");
                     }
                     if (luminaireConfigurationforReportandLable.MetaData != null && luminaireConfigurationforReportandLable.MetaData.Customer != null)
                     {
                         sb.Append("Customer/Project,");
                     }
                     if (luminaireConfigurationforReportandLable.MetaData != null && luminaireConfigurationforReportandLable.MetaData.Description != null)
                     {
                         sb.Append("Description,");
                     }
                     // Header cells are the keys of the inner dictionaries of entry i, in
                     // enumeration order. The device rows read the same dictionaries' values in
                     // the same order.
                     foreach(var row in listofformatteddatafromdatamodel[i])
                     {
                         foreach(var item in row.Value)
                         {
                             sb.Append(item.Key + ",");
                         }
                     }
                     // Drops the trailing comma so the row does not end in an empty column.
                     if (sb.ToString().EndsWith(","))
                     {
                         sb.Remove(sb.Length - 1, 1);
                     }
                     sb.AppendLine();
                 
                    // Stays empty when neither description i nor i + 1 matches a device. Then no
                    // device rows are written and the file holds only the header.
                    List<IECGDevice> listofCurECG = new List<IECGDevice>();
                    // A programmed device belongs to description i when its DeviceType equals the
                    // description's DeviceTypeName, or when ECGInfo.Equals(description, true)
                    // holds. If no device matches and description i + 1 exists, its devices are
                    // used instead; otherwise the list stays empty.
                    if (ecgDescriptionProgrammed.Any(x => (x.ECGInfo.DeviceType != null && x.ECGInfo.DeviceType == luminaireConfigurationforReportandLable.ECGDescriptions[i].MetaData.DeviceTypeName) || x.ECGInfo.Equals(luminaireConfigurationforReportandLable.ECGDescriptions[i],true)))
                    {
                        listofCurECG = ecgDescriptionProgrammed.Where(x => (x.ECGInfo.DeviceType != null && x.ECGInfo.DeviceType == luminaireConfigurationforReportandLable.ECGDescriptions[i].MetaData.DeviceTypeName) || x.ECGInfo.Equals(luminaireConfigurationforReportandLable.ECGDescriptions[i],true)).ToList();
                        // This description supplies the NAED check and the fallback basic code for
                        // the rows below.
                        currentECGDescription = luminaireConfigurationforReportandLable.ECGDescriptions[i];
                    }
                    else if (i + 1 < luminaireConfigurationforReportandLable.ECGDescriptions.Count)
                    {
                        listofCurECG = ecgDescriptionProgrammed.Where(x => (x.ECGInfo.DeviceType != null && x.ECGInfo.DeviceType == luminaireConfigurationforReportandLable.ECGDescriptions[i + 1].MetaData.DeviceTypeName) || x.ECGInfo.Equals(luminaireConfigurationforReportandLable.ECGDescriptions[i + 1],true)).ToList();
                        currentECGDescription = luminaireConfigurationforReportandLable.ECGDescriptions[i + 1];
                    }
                    else
                    {
                        // Assigned so the later uses compile; with an empty device list it is
                        // never read.
                        currentECGDescription = luminaireConfigurationforReportandLable.ECGDescriptions[i];
                    }
                    // One row per matched device, in the order the devices appear in
                    // ecgDescriptionProgrammed.
                    for(int j=0;j<listofCurECG.Count;j++)
                    {
                        UInt64 serialNO = listofCurECG[j].ECGInfo.SerialNumber;
                        sb.Append(labeldefinitionfile + ",");
                        if (luminaireConfigurationforReportandLable.ECGDescriptions.Any(x => x.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.NALV)))
                        {
                            // In NALV mode a description without NAED puts the device's GTIN in
                            // this column; one with NAED puts its ModelID there.
                            if (string.IsNullOrWhiteSpace(currentECGDescription.MetaData.NAED))
                            {
                                sb.Append(listofCurECG[j].ECGInfo.GTIN + ",");
                            }
                            else
                            {
                                sb.Append(listofCurECG[j].ECGInfo.ModelID + ",");
                            }
                        }
                        else
                        {
                            string stringGtin = Convert.ToString(listofCurECG[j].ECGInfo.GTIN);
                            sb.Append(stringGtin + ",");
                        }
                        // The device's own basic code wins when it is not blank; otherwise the
                        // description's code is used.
                        string basicCode = currentECGDescription.MetaData.BasicCode;
                        if (!string.IsNullOrWhiteSpace(listofCurECG[j].ECGInfo.BasicCode))
                        {
                            basicCode = listofCurECG[j].ECGInfo.BasicCode;
                        }
                        sb.Append(basicCode + ",");
                        sb.Append(serialNO + ",");
                        if (currentProductionFilePath != null)
                        {
                            // Free-text fields pass through
                            // ApplicationConstants.RemoveSpecialCharacters before they are
                            // written. The MD5 checksum is written unchanged.
                            sb.Append(ApplicationConstants.RemoveSpecialCharacters(currentProductionFilePath) + ",");
                        }
                        if (luminaireConfigurationforReportandLable.MetaData != null && luminaireConfigurationforReportandLable.MetaData.MD5CheckSum != null)
                        {
                            sb.Append(luminaireConfigurationforReportandLable.MetaData.MD5CheckSum + ",");
                        }
                        if (luminaireConfigurationforReportandLable.MetaData != null && luminaireConfigurationforReportandLable.MetaData.LuminaireName != null)
                        {
                            sb.Append(ApplicationConstants.RemoveSpecialCharacters(luminaireConfigurationforReportandLable.MetaData.LuminaireName) + ",");
                        }
                        if (luminaireConfigurationforReportandLable.MetaData != null && luminaireConfigurationforReportandLable.MetaData.OrderNumber != null)
                        {
                            sb.Append(ApplicationConstants.RemoveSpecialCharacters(luminaireConfigurationforReportandLable.MetaData.OrderNumber) + ",");
                        }
                        if (luminaireConfigurationforReportandLable.MetaData != null && luminaireConfigurationforReportandLable.MetaData.Customer != null)
                        {
                            sb.Append(ApplicationConstants.RemoveSpecialCharacters(luminaireConfigurationforReportandLable.MetaData.Customer) + ",");
                        }
                        if (luminaireConfigurationforReportandLable.MetaData != null && luminaireConfigurationforReportandLable.MetaData.Description != null)
                        {
                            sb.Append(ApplicationConstants.RemoveSpecialCharacters(luminaireConfigurationforReportandLable.MetaData.Description) + ",");
                        }
                        // Values come out in the same order as the header keys, so each value
                        // lines up with its column.
                        foreach (var row in listofformatteddatafromdatamodel[i])
                        {
                            foreach (var item in row.Value)
                            {
                                sb.Append(item.Value + ",");
                            }
                        }
                        if (sb.ToString().EndsWith(","))
                        {
                            sb.Remove(sb.Length - 1, 1);
                        }
                        sb.AppendLine();
                    }
                    // With more than one formatted entry, each entry's file goes to the
                    // spool folder as Output{count}.csv. For example, three entries give
                    // Output1.csv, Output2.csv and Output3.csv. With a single entry,
                    // filepathtosavetheFile is used. The name is set for every entry, including
                    // one with no devices or no rows.
                    if (listofformatteddatafromdatamodel.Count > 1)
                    {
                        maxipathtosaveFile = spoolingFolderPath + "\\Output" + count + ".csv";
                    }
                    // A failed write returns false at once; files already written for earlier
                    // entries stay in place.
                    if (!createFile.CreateCSVDataFile(maxipathtosaveFile, sb))
                    {
                        return false;
                    }
                    count = count + 1;
                }

                return true;
            }
            catch (Exception )
            {
               
                // Rethrows unchanged without logging, unlike the other public methods.
                throw;
            }
        }
        /// <summary>
        /// Saves the Summarydata of Configured data to csvfile.
        /// </summary>
        /// <param name="luminaireConfiguration">The Luminaire Configuration containing the Summary Details to be saved.</param>
        /// <param name="listofdatatobesaved">The listofdatatobesaved.</param>
        /// <param name="filapathtosavefile">The filapathtosavefile.</param>
        /// <returns></returns>
        public bool SaveSummaryDatatobeSavedtoCsvFile(ILuminaire luminaireConfiguration, Object listofdatatobesaved, string filapathtosavefile)
        {
            // Builds the summary text through the helper and writes it in one call, returning
            // CreateCSVDataFile's result. Failures are logged with their message and rethrown.
            try
            {
                StringBuilder dataToBeSaved = GetSummaryDatatobeSavedinCsvFile(luminaireConfiguration, listofdatatobesaved);
                //save
                LuminaireProductionBL createFile = new LuminaireProductionBL();
                return createFile.CreateCSVDataFile(filapathtosavefile, dataToBeSaved);
            }
            catch (Exception error)
            {
                LogBook.Add(LogCategory.Base, LogType.Error, "Failed to save summary data." + error.Message);
                throw;
            }

        }

        /// <summary>
        /// Saves the Monitoringdata To Csv file.
        /// </summary>
        /// <param name="listOfDataToBeSaved">The monitoring data to be saved.</param>
        /// <param name="filePathToSave">The filePathToSave.</param>
        /// <param name="isExportToCSV">Whether the file is written anew with its header.</param>
        /// <returns></returns>
        public bool SaveMonitoringDataToCsvFile(List<ClusteredData> listOfDataToBeSaved, string filePathToSave, bool isExportToCSV = false)
        {
            // Builds one timestamped row first. If it is empty, because the list is null or empty
            // or the helper failed, nothing is written and true is still returned.
            try
            {
                string dataToBeSaved = GetMonitoringDatatobeSavedInCsvFile(listOfDataToBeSaved);
                LuminaireProductionBL createFile = new LuminaireProductionBL();
                if (!string.IsNullOrEmpty(dataToBeSaved))
                {
                    // The header is written when the file does not exist yet or an export is
                    // requested; the row is then appended after it.
                    if (!File.Exists(filePathToSave) | isExportToCSV)
                    {
                        string csvFileTemplate = GetMonitoringDataTemplate(listOfDataToBeSaved);
                        // The template comes from the same list and filter as the row, so the
                        // header has one column per value. CreateCSVDataFile's result is not
                        // checked here.
                        createFile.CreateCSVDataFile(filePathToSave, new StringBuilder(csvFileTemplate));
                        File.AppendAllText(filePathToSave, dataToBeSaved);
                        return true;
                    }

                    // The file already exists and no export was asked for, so only the new row is
                    // appended.
                    File.AppendAllText(filePathToSave, dataToBeSaved);
                }

                return true;
            }
            catch (Exception error)
            {
                LogBook.Add(LogCategory.Base, LogType.Error, "Failed to save monitoring data." + error.Message);
                throw;
            }
        }

        /// <summary>
        /// Gets the details of the Summary which has to be saved to csv file.
        /// </summary>
        /// <param name="luminaireConfiguration">The luminaireConfiguration containing the Summary Details to be saved.</param>
        /// <param name="listofdatatobesaved">The listofdatatobesaved.</param>
        /// <returns></returns>
        private StringBuilder GetSummaryDatatobeSavedinCsvFile(ILuminaire luminaireConfiguration, Object listofdatatobesaved)
        {
            // Expects listofdatatobesaved to be a List of FeatureSummary; any other type throws
            // InvalidCastException, which is logged and rethrown. The output is two-column key and
            // value lines, with blank lines between sections.
            try
            {
                List<FeatureSummary> featureSummaries = (List<FeatureSummary>)listofdatatobesaved;

                StringBuilder dataToBeSaved = new StringBuilder();
                dataToBeSaved.Clear();
                dataToBeSaved.Append("Luminaire info:,");
                dataToBeSaved.AppendLine();
                // A null configuration skips the luminaire block, but the parameter section is
                // still written.
                if (luminaireConfiguration != null)
                {
                    dataToBeSaved.Append("Name,");
                    dataToBeSaved.Append(luminaireConfiguration.MetaData.LuminaireName + ",");
                    dataToBeSaved.AppendLine();
                    dataToBeSaved.Append("Order Code,");
                    dataToBeSaved.Append(luminaireConfiguration.MetaData.OrderNumber + ",");
                    dataToBeSaved.AppendLine();
                    dataToBeSaved.Append("Customer/Project,");
                    dataToBeSaved.Append(luminaireConfiguration.MetaData.Customer + ",");
                    dataToBeSaved.AppendLine();
                    dataToBeSaved.Append("Description,");
                    dataToBeSaved.Append(luminaireConfiguration.MetaData.Description + ",");
                    dataToBeSaved.AppendLine();
                    dataToBeSaved.AppendLine();
                    // ECG1 reads ECGDescriptions[0] without a count check, so this block needs at
                    // least one description. The ECG2 lines are written with empty values when
                    // only one exists.
                    dataToBeSaved.Append("ECG1 name,");
                    dataToBeSaved.Append(luminaireConfiguration.ECGDescriptions[0].MetaData.DeviceTypeName + ",");
                    dataToBeSaved.AppendLine();
                    dataToBeSaved.Append("ECG1 multiplicity,");
                    dataToBeSaved.Append(luminaireConfiguration.ECGDescriptions[0].MetaData.Multiplicity + ",");
                    dataToBeSaved.AppendLine();
                    dataToBeSaved.Append("ECG2 name,");
                    if (luminaireConfiguration.ECGDescriptions.Count > 1)
                        dataToBeSaved.Append(luminaireConfiguration.ECGDescriptions[1].MetaData.DeviceTypeName + ",");
                    else
                        dataToBeSaved.Append(string.Empty + ",");
                    dataToBeSaved.AppendLine();
                    dataToBeSaved.Append("ECG2 multiplicity,");
                    if (luminaireConfiguration.ECGDescriptions.Count > 1)
                        dataToBeSaved.Append(luminaireConfiguration.ECGDescriptions[1].MetaData.Multiplicity + ",");
                    else
                        dataToBeSaved.Append(string.Empty + ",");
                    dataToBeSaved.AppendLine();
                    dataToBeSaved.Append("Image file name,");
                    // Writes only the file name of the image path, with no trailing comma.
                    dataToBeSaved.Append(Path.GetFileName(luminaireConfiguration.MetaData.LuminaireImage));
                    dataToBeSaved.AppendLine();
                }
                dataToBeSaved.AppendLine();
                dataToBeSaved.Append("Parameters value:,");
                dataToBeSaved.AppendLine();

                // Writes one line per property whose title is not blank: feature name, parameter
                // title and display value. Spaces in the names become underscores, so feature "Dim
                // Level" with title "Max Level" and value 80 gives "Dim_Level,Max_Level,80,".
                for (int featureCtr = 0; featureCtr < featureSummaries.Count; featureCtr++)
                {
                    for (int groupCtr = 0; groupCtr < featureSummaries[featureCtr].Groups.Count; groupCtr++)
                    {
                        for (int propertiesCtr = 0; propertiesCtr < featureSummaries[featureCtr].Groups[groupCtr].Properties.Count; propertiesCtr++)
                        {
                            if (!string.IsNullOrWhiteSpace(featureSummaries[featureCtr].Groups[groupCtr].Properties[propertiesCtr].CurrentLuminairePropInfo.Title))
                            {
                                string currentFeatureName = featureSummaries[featureCtr].Name.Replace(" ", "_");
                                dataToBeSaved.Append(currentFeatureName);
                                dataToBeSaved.Append(",");
                                string currentParameterName = featureSummaries[featureCtr].Groups[groupCtr].Properties[propertiesCtr].CurrentLuminairePropInfo.Title.Replace(" ", "_");
                                dataToBeSaved.Append(currentParameterName);
                                dataToBeSaved.Append(",");
                                dataToBeSaved.Append((featureSummaries[featureCtr].Groups[groupCtr].Properties[propertiesCtr].CurrentLuminairePropInfo.SetValueDisplay) + ",");
                                dataToBeSaved.AppendLine();
                            }
                        }
                    }
                }
                return dataToBeSaved;
            }
            catch (Exception error)
            {
                LogBook.Add(LogCategory.Base, LogType.Error, "Failed to get summary data." + error.Message);
                throw;
            }
        }

        /// <summary>
        /// Builds the monitoring header row: a date column, then one column per property, written
        /// as its display name with the unit in parentheses. Any error, including a failed cast to
        /// MPCProperty, is logged and an empty string is returned.
        /// </summary>
        private string GetMonitoringDataTemplate(List<ClusteredData> listOfDataToBesaved)
        {
            try
            {
                List<ClusteredData> clusteredData = listOfDataToBesaved;
                StringBuilder dataToBeSaved = new StringBuilder();
                dataToBeSaved.Clear();

                if (clusteredData != null && clusteredData.Count > 0)
                {
                    dataToBeSaved.Append("Data & Time,");

                    foreach (ClusteredData cData in clusteredData)
                    {
                        var properties = cData.PropertyList;
                        if (properties != null && properties.Count > 0)
                        {
                            foreach (MDProperty property in properties)
                            {
                                // Licensed-device properties are skipped when telemetry is not
                                // licensed. The row builder applies the same filter, so the header
                                // and value counts match.
                                if (property.LicenseType == ApplicationConstants.LicenseType.LicensedDevice && !DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.Telemetry))
                                {
                                    continue;
                                }

                                string propertyWithUnit;
                                // Reads the first entry of the Unit and Name lists. The unit is
                                // left out when it is null or "bool", so a flag shows its bare
                                // name.
                                if (((MPCProperty)property).Display.Unit[0].Value != null && ((MPCProperty)property).Display.Unit[0].Value != "bool")
                                {
                                    propertyWithUnit = string.Format("{0} ({1})", ((MPCProperty)property).Display.Name[0].Value, ((MPCProperty)property).Display.Unit[0].Value);
                                }
                                else
                                {
                                    propertyWithUnit = string.Format("{0}", ((MPCProperty)property).Display.Name[0].Value);
                                }

                                dataToBeSaved.Append(propertyWithUnit + ",");
                            }
                        }
                    }
                }

                return dataToBeSaved.ToString();
            }
            catch (Exception error)
            {
                LogBook.Add(LogCategory.Base, LogType.Error, "Failed to get monitoring data." + error.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds one data row: a leading line break, then the current time and each property's
        /// DisplayValue, in the same order as the header.
        /// </summary>
        private string GetMonitoringDatatobeSavedInCsvFile(List<ClusteredData> listOfDataToBeSaved)
        {
            try
            {
                List<ClusteredData> clusteredData = listOfDataToBeSaved;
                StringBuilder dataToBeSaved = new StringBuilder();
                dataToBeSaved.Clear();

                if (clusteredData != null && clusteredData.Count > 0)
                {
                    // The leading line break ends the header or the previous row, because neither
                    // ends with one.
                    dataToBeSaved.AppendLine();
                    // DateTime.Now uses the current culture's format, so the timestamp text
                    // depends on the machine's settings.
                    dataToBeSaved.Append(DateTime.Now.ToString() + ",");

                    foreach (ClusteredData cData in clusteredData)
                    {
                        var properties = cData.PropertyList;
                        if (properties != null && properties.Count > 0)
                        {
                            foreach (MDProperty property in properties)
                            {
                                // This is the same licence filter as in the header builder; both
                                // must change together to keep the columns aligned.
                                if (property.LicenseType == ApplicationConstants.LicenseType.LicensedDevice && !DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.Telemetry))
                                {
                                    continue;
                                }

                                dataToBeSaved.Append(property.DisplayValue + ",");
                            }
                        }
                    }
                }

                return dataToBeSaved.ToString();
            }
            catch (Exception error)
            {
                // Errors are logged and an empty string is returned, which makes
                // SaveMonitoringDataToCsvFile write nothing.
                LogBook.Add(LogCategory.Base, LogType.Error, "Failed to get monitoring data." + error.Message);
            }

            return string.Empty;
        }
    }
}
