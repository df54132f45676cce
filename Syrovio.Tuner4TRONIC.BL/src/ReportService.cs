/*
 * Builds a luminaire production report, either as plain text or as HTML, from three inputs: the
 * luminaire configuration, a list of per-device parameter groups, and the devices the programming
 * engine has handled. Both report methods write the same sections in the same order: general
 * metadata, one block per ECG description, the grouped parameters, and one status line per
 * programmed device. For each programmed device, GetMatchingECGDescription finds its configured
 * description. GetProgrammedECGDetailsToBeDisplayedInReport then picks the basic code and device
 * type to show, preferring the values reported by the device. The HTML method can also remove
 * older HTML reports for the same luminaire and, in Mode3, save the new report to the automatic
 * report folder.
 */
using Syrovio.Tools.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Report builder reached through the shared Instance; it keeps no state between reports apart
    /// from the preformatted device line held in reportFunctionFormatEngSample.
    /// </summary>
    public class ReportService
    {
        /// <summary>
        /// Created on the first read of Instance and reused for every later call.
        /// </summary>
        private static ReportService instance;
        /// <summary>
        /// Instance for Generating the Reports
        /// </summary>
        public static ReportService Instance
        {
            get
            {
                // The getter takes no lock, so the first read creates the object and all later
                // reads return that same object.
                if (instance == null)
                {
                    instance = new ReportService();
                }
                return instance;
            }
        }

        /// <summary>
        /// Device status line used when OEM customization is on; the feature title is read once,
        /// when the instance is created, and replaces the plain "BC" label. Placeholders: {0}
        /// device number, {1} device type, {2} basic code, {3} NAED, {4} serial number, {5} status
        /// text.
        /// </summary>
        private string reportFunctionFormatEngSample = "ECG{0} {1} " + DataModelHelper.Instance.GetFeatureTitle(Resources.Properties.Resources.IDS_BasicCode) + ": {2} NAED: {3} S/N: {4} = {5}";
        /// <summary>
        ///  Generating Text Report
        /// </summary>
        /// <param name="luminaireConfigurationforReportandLable"></param>
        /// <param name="filepath"></param>
        /// <param name="listofformatteddatafromdatamodel"></param>
        /// <returns></returns>
        public StringBuilder CreateTextReport(ILuminaire luminaireConfigurationforReportandLable, string filepath, object listofformatteddatafromdatamodel)
        {
             // The object must be exactly this list type or the cast throws. Each list entry
             // belongs to one device, each outer key is a group title, and each inner dictionary
             // maps property names to values.
             List<Dictionary<dynamic, Dictionary<dynamic, dynamic>>> luminairedatainpdffromdatamodel = (List<Dictionary<dynamic, Dictionary<dynamic, dynamic>>>)listofformatteddatafromdatamodel;
            StringBuilder stringbuilder = new StringBuilder();

            // The title comes from the production settings, unlike the HTML report, which takes
            // its title as a parameter.
            stringbuilder.AppendLine(ProductionSettings.Properties.Settings.Default.ReportTitle);

            stringbuilder.AppendLine(string.Empty);

            stringbuilder.AppendLine("T4T Production Tool Version: " + ApplicationVariables.Instance.ProductionApplicationVersion);

            stringbuilder.AppendLine(string.Empty);

            stringbuilder.AppendLine("General");

            stringbuilder.AppendLine(string.Empty);

            // {0,-18} left-aligns the label in 18 characters and {1,-30} the value in 30. For
            // example, "Date=" gets 13 trailing spaces, while longer labels such as "iECG1 ECG
            // Firmware Version=" are not cut and simply push the value to the right.
            stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "Production File=", filepath));

            stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "Fingerprint=", luminaireConfigurationforReportandLable.MetaData.MD5CheckSum));

            stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "Luminaire Name=", luminaireConfigurationforReportandLable.MetaData.LuminaireName));

            stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "Order Code=", luminaireConfigurationforReportandLable.MetaData.OrderNumber));

            stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "Customer/Project=", luminaireConfigurationforReportandLable.MetaData.Customer));

            stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "Description=", luminaireConfigurationforReportandLable.MetaData.Description));

            // Date and time use the current culture's short formats, taken from the local clock.
            stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "Date=", DateTime.Now.Date.ToShortDateString()));

            stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "Time=", DateTime.Now.ToShortTimeString()));

            // Uses the Windows account running the process, in the form returned by
            // WindowsIdentity, as the operator.
            stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "Operator Name=", WindowsIdentity.GetCurrent().Name));

            stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "Computer Name=", System.Environment.MachineName));

            stringbuilder.AppendLine(string.Empty);

            stringbuilder.AppendLine("Luminaire Setup");

            stringbuilder.AppendLine(string.Empty);

            // Numbering starts at 1 and follows the order of ECGDescriptions, so the second
            // description is labelled "iECG2".
            int eCGCount = 1;
            foreach (var ecgDescription in luminaireConfigurationforReportandLable.ECGDescriptions)
            {
                if (ecgDescription.IsEngineeringSample)
                {
                    // The engineering sample marker is appended after the padded field, so it
                    // follows the 30-character value column.
                    stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "iECG" + eCGCount + " Name=", ecgDescription.MetaData.DeviceTypeName) + " (Engineering Sample)");
                }
                else
                {
                    stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "iECG" + eCGCount + " Name=", ecgDescription.MetaData.DeviceTypeName));
                }
                stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "iECG" + eCGCount + " Multiplicity=", ecgDescription.MetaData.Multiplicity));

                stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "iECG" + eCGCount + " EAN=", ecgDescription.MetaData.GTIN));

                // Only the major firmware and hardware numbers are reported.
                stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "iECG" + eCGCount + " ECG Firmware Version=", ecgDescription.MetaData.FW_Major.ToString()));

                stringbuilder.AppendLine(string.Format("{0,-18} {1,-30}", "iECG" + eCGCount + " ECG Hardware Version=", ecgDescription.MetaData.HW_Major.ToString()));
                eCGCount++;
            }

            stringbuilder.AppendLine(string.Empty);

            stringbuilder.AppendLine(string.Empty);


            // index walks ECGDescriptions in step with the data list, so the data list must be in
            // the same order as the descriptions. When a description is not marked for programming
            // and there is more than one description, the heading takes the next description's
            // name. For example, with A (not programming) and B, entry 0 is titled B. A single
            // non-programming description gets no heading.
            int index = 0;

            foreach (var eachSubDeviceLst in luminairedatainpdffromdatamodel)
            {
                if (luminaireConfigurationforReportandLable.ECGDescriptions[index].IsProgramming)
                {
                    stringbuilder.AppendLine("iECG Name " + luminaireConfigurationforReportandLable.ECGDescriptions[index].MetaData.DeviceTypeName);
                }
                else if (luminaireConfigurationforReportandLable.ECGDescriptions.Count > 1)
                {
                    stringbuilder.AppendLine("iECG Name " + luminaireConfigurationforReportandLable.ECGDescriptions[index + 1].MetaData.DeviceTypeName);
                }

                stringbuilder.AppendLine(string.Empty);

                foreach (var eachMpcProperty in eachSubDeviceLst)
                {
                    stringbuilder.AppendLine(eachMpcProperty.Key);
                    stringbuilder.AppendLine(string.Empty);
                    foreach (var eachProperty in eachMpcProperty.Value)
                    {
                        // Property names get "=" appended and are padded to 40 characters; values
                        // are padded to 70.
                        stringbuilder.AppendLine(string.Format("{0,-40} {1,-70}", eachProperty.Key + "=", eachProperty.Value));
                    }
                    stringbuilder.AppendLine(string.Empty);
                    stringbuilder.AppendLine(string.Empty);


                }
                index++;
            }

            stringbuilder.AppendLine(string.Empty);

            stringbuilder.AppendLine(string.Empty);

            stringbuilder.AppendLine("Devices Programmed");

            stringbuilder.AppendLine(string.Empty);

            // index1 counts every entry of DevicesProgrammed, including ones with no matching
            // description. For example, if the second device has no match, the lines read ECG1
            // then ECG3.
            int index1 = 1;
            foreach (var ecgInfoObject in ProgrammingEngine.Instance.DevicesProgrammed)
            {
                ECGDescription matchEcgDescription = GetMatchingECGDescription(luminaireConfigurationforReportandLable, ecgInfoObject);

                if (matchEcgDescription != null)
                {

                    // NonObvius devices with a nonzero GTIN show the code and type read from the
                    // device and no vendor. All other devices show vendor, basic code and type
                    // taken only from their description.
                    if (matchEcgDescription.MetaData.VendorType == ApplicationConstants.VendorType.NonObvius && matchEcgDescription.MetaData.GTIN != 0)
                    {
                        string programmedECGBasicCode;
                        string programmedECGDeviceTypeName;

                        GetProgrammedECGDetailsToBeDisplayedInReport(ecgInfoObject, matchEcgDescription, out programmedECGBasicCode, out programmedECGDeviceTypeName);
                        // With OEM customization the feature-title format is used. The status maps
                        // Passed and Failed by name, and any other status, Skipped included, is
                        // printed as "InProgress".
                        if (ApplicationVariables.Instance.IsOEMCustomizationSupported)
                        {
                            stringbuilder.AppendLine(string.Format("{0,-40}", string.Format(reportFunctionFormatEngSample, index1,
                                matchEcgDescription.MetaData.DeviceTypeName, programmedECGBasicCode, matchEcgDescription.MetaData.NAED, ecgInfoObject.SerialNumber, ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Passed ? "Passed" : ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Failed ? "Failed" : "InProgress")));
                        }
                        else
                        {
                            stringbuilder.AppendLine(string.Format("{0,-40}", string.Format("ECG{0} {1} BC: {2} NAED: {3} S/N: {4} = {5}", index1,
                                programmedECGDeviceTypeName, programmedECGBasicCode, matchEcgDescription.MetaData.NAED, ecgInfoObject.SerialNumber, ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Passed ? "Passed" : ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Failed ? "Failed" : "InProgress")));
                        }
                    }
                    else
                    {
                        // Vendor line: all values except serial number and status come from the
                        // matched description.
                        stringbuilder.AppendLine(string.Format("{0,-40}", string.Format("ECG{0} {1} Vendor:{2} BC: {3} NAED: {4} S/N: {5} = {6  }", index1,
                    matchEcgDescription.MetaData.DeviceTypeName, matchEcgDescription.MetaData.Vendor, matchEcgDescription.MetaData.BasicCode, matchEcgDescription.MetaData.NAED, ecgInfoObject.SerialNumber, ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Passed ? "Passed" : ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Failed ? "Failed" : "InProgress")));
                    }
                }

                index1++;
            }

            // Returns the builder without writing it anywhere; saving the text report is left to
            // the caller.
            return stringbuilder;
        }

        /// <summary>
        /// Generating Html   report
        /// </summary>
        /// <param name="luminaireConfigurationforReportandLable"></param>
        /// <param name="currentFilePath"></param>
        /// <param name="listofformatteddatafromdatamodel"></param>
        /// <param name="reportTitle"></param>
        /// <param name="applicationversion"></param>
        /// <param name="forView"></param>
        /// <returns></returns>
        public StringBuilder CreateHtmlReport(ILuminaire luminaireConfigurationforReportandLable, string currentFilePath, bool forView, string automaticReportfileName, object listofformatteddatafromdatamodel, string reportTitle, string applicationversion, ApplicationConstants.AppModes applicationmode)
        {
            // Any failure is logged by message in the outer catch and rethrown, so callers still
            // receive the exception.
            try
            {
                List<Dictionary<dynamic, Dictionary<dynamic, dynamic>>> luminairedatainpdffromdatamodel = (List<Dictionary<dynamic, Dictionary<dynamic, dynamic>>>)listofformatteddatafromdatamodel;
                StringBuilder stringbuilder = new StringBuilder();
                stringbuilder.Clear();
                stringbuilder.Append("<html>");

                // The head declares UTF-8 and English and carries an inline stylesheet, so the
                // saved file needs no external resources.
                stringbuilder.AppendLine("<head> <meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\"> <meta http-equiv=\"content-language\" content=\"en\"> <title>Report</title>");

                stringbuilder.AppendLine("<style type=\"text/css\">");

                stringbuilder.AppendLine("body {font-family: Verdana,Helvetica,Arial,sans-serif;font-size: small;}");

                stringbuilder.Append("code,pre {font-family: \"Courier New\",Courier,monospace;font-size: 1em;}");

                stringbuilder.Append("h1 {padding: 2px;border-left: 4px solid #FFCC00;border-bottom: 1px solid #FFCC00;}");

                stringbuilder.Append("h2 {padding: 2px;border-left: 4px solid #FFCC00;border-bottom: 1px solid #FFCC00;}");

                stringbuilder.Append("h3 {padding: 2px;border-left: 4px solid #FFCC00;border-bottom: 1px solid #FFCC00;}");

                stringbuilder.Append("h4 {padding: 2px;border-left: 4px solid #FFCC00;border-bottom: 1px solid #FFCC00;}");

                stringbuilder.Append("h5 {padding: 2px;border-left: 4px solid #FFCC00;border-bottom: 1px solid #FFCC00;}");

                stringbuilder.Append("h6 {padding: 2px;border-left: 4px solid #FFCC00;border-bottom: 1px solid #FFCC00;}");

                stringbuilder.Append("pre {margin-left: 25px;margin-right: 25px;padding: 5px;background-color: #EEEEEE;border: 1px solid black;}");

                stringbuilder.Append("p.note {padding: 5px;background-color: #DDDDFF;border: 1px solid blue;}");

                stringbuilder.Append("acronym {cursor: help;border-bottom: 1px dotted black;}");

                stringbuilder.Append("</style></head>");

                stringbuilder.AppendLine("<BODY>");

                // reportTitle is inserted as given; for the text report the title comes from
                // settings instead.
                stringbuilder.AppendLine(string.Format("<h1>{0}</h1>", reportTitle));

                // Mode3 prints the production version from ApplicationVariables and ignores
                // applicationversion. Mode2 prints applicationversion in a table. Any other mode
                // prints no version.
                if (applicationmode == ApplicationConstants.AppModes.Mode3)
                {
                    stringbuilder.AppendLine("T4T Production Tool Version: " + ApplicationVariables.Instance.ProductionApplicationVersion);
                }
                else if (applicationmode == ApplicationConstants.AppModes.Mode2)
                {
                    stringbuilder.AppendLine("<table border:none bgcolor=\"\">");

                    stringbuilder.AppendLine("<tr><td> Service Tool Version: </td><td>" + applicationversion + "</td></tr>");

                    stringbuilder.AppendLine("</table>");
                }
                stringbuilder.AppendLine("<br /><h1><a name=\"1\"> 1 General</a></h1>");

                stringbuilder.AppendLine("<table border:none bgcolor=\"\">");

                stringbuilder.AppendLine("<tr><td>Production File      :</td><td>" + currentFilePath + "</td></tr>");

                stringbuilder.AppendLine("<tr><td>Fingerprint          :</td><td>" + luminaireConfigurationforReportandLable.MetaData.MD5CheckSum + "</td></tr>");

                stringbuilder.AppendLine("<tr><td>Luminaire Name       :</td><td>" + luminaireConfigurationforReportandLable.MetaData.LuminaireName + "</td></tr>");

                stringbuilder.AppendLine("<tr><td>Order Code         :</td><td>" + luminaireConfigurationforReportandLable.MetaData.OrderNumber + "</td></tr>");

                stringbuilder.AppendLine("<tr><td>Customer/Project     :</td><td>" + luminaireConfigurationforReportandLable.MetaData.Customer + "</td></tr>");

                stringbuilder.AppendLine("<tr><td>Description          :</td><td>" + luminaireConfigurationforReportandLable.MetaData.Description + "</td></tr>");

                // Date and time come from the local clock when the report is built, not from the
                // programming run.
                stringbuilder.AppendLine("<tr><td>Date               :</td><td>" + DateTime.Now.Date.ToShortDateString() + "</td></tr>");

                stringbuilder.AppendLine("<tr><td>Time               :</td><td>" + DateTime.Now.ToShortTimeString() + "</td></tr>");

                stringbuilder.AppendLine("<tr><td>Operator Name      :</td><td>" + WindowsIdentity.GetCurrent().Name + "</td></tr>");

                stringbuilder.AppendLine("<tr><td>Computer Name      :</td><td>" + System.Environment.MachineName + "</td></tr>");

                stringbuilder.AppendLine("</table>");

                stringbuilder.AppendLine("<br /><h1><a name=\"1\"> 2 Luminaire Setup\t </a></h1>");

                int eCGCount = 1;
                // Each description gets its own table, numbered from 1 in list order, as in the
                // text report.
                foreach (var ecgDescription in luminaireConfigurationforReportandLable.ECGDescriptions)
                {
                    stringbuilder.AppendLine("<table border:none bgcolor=\"\">");

                    if (ecgDescription.IsEngineeringSample)
                    {
                        stringbuilder.AppendLine("<tr><td>iECG" + eCGCount + " Name :</td><td>" + ecgDescription.MetaData.DeviceTypeName + " (Engineering Sample)</td></tr>");
                    }
                    else
                    {
                        stringbuilder.AppendLine("<tr><td>iECG" + eCGCount + " Name :</td><td>" + ecgDescription.MetaData.DeviceTypeName + "</td></tr>");
                    }
                    stringbuilder.AppendLine("<tr><td>iECG" + eCGCount + " Multiplicity        :</td><td>" + ecgDescription.MetaData.Multiplicity + "</td></tr>");

                    stringbuilder.AppendLine("<tr><td>iECG" + eCGCount + " EAN        :</td><td>" + ecgDescription.MetaData.GTIN.ToString() + "</td></tr>");

                    stringbuilder.AppendLine("<tr><td>iECG" + eCGCount + " ECG Firmware Version       :</td><td>" + ecgDescription.MetaData.FW_Major.ToString() + "</td></tr>");

                    stringbuilder.AppendLine("<tr><td>iECG" + eCGCount + " ECG Hardware Version       :</td><td>" + ecgDescription.MetaData.HW_Major.ToString() + "</td></tr>");

                    stringbuilder.AppendLine("</table>");

                    eCGCount++;
                }

                // count walks ECGDescriptions alongside the data list. chapter stays 3, and index
                // is not reset per device, so subsections run on: two devices with two groups each
                // give 3.1 to 3.4.
                int count = 0;

                int chapter = 3;

                int index = 1;

                stringbuilder.AppendLine("<br /><h1><a name=\"1\"> 3 Summary of Programmed Parameters</a></h1>");


                // The heading choice follows the same rule as the text report: the current
                // description if it is marked for programming, otherwise the next one when there
                // are several.
                foreach (var eachSubDeviceLst in luminairedatainpdffromdatamodel)
                {
                    if (luminaireConfigurationforReportandLable.ECGDescriptions[count].IsProgramming)
                    {
                        stringbuilder.AppendLine("<br /><h2><a name=\"1\"> iECG Name " + luminaireConfigurationforReportandLable.ECGDescriptions[count].MetaData.DeviceTypeName + "</a></h1>");
                    }
                    else if (luminaireConfigurationforReportandLable.ECGDescriptions.Count > 1)
                    {
                        stringbuilder.AppendLine("<br /><h2><a name=\"1\"> iECG Name " + luminaireConfigurationforReportandLable.ECGDescriptions[count + 1].MetaData.DeviceTypeName + "</a></h1>");
                    }

                    foreach (var eachMpcProperty in eachSubDeviceLst)
                    {
                        // The group title becomes the numbered subsection heading, followed by a
                        // one-column table of "name : value" rows.
                        stringbuilder.AppendLine("<br /><h3><a name=\"1\"> " + chapter + "." + index.ToString() + " " + eachMpcProperty.Key + "</a></h2>");

                        stringbuilder.AppendLine("<table border:none bgcolor=\"\">");

                        foreach (var eachProperty in eachMpcProperty.Value)
                        {
                            stringbuilder.AppendLine("<tr><td>" + eachProperty.Key + "         : " + eachProperty.Value + "</td></tr>");
                        }
                        stringbuilder.AppendLine("</table>");

                        index++;
                    }

                    count++;

                }
                stringbuilder.AppendLine("<br /><h1><a name=\"1\"> 4  Devices Programmed\t </a></h1>");

                int index1 = 1;
                foreach (var ecgInfoObject in ProgrammingEngine.Instance.DevicesProgrammed)
                {
                    // Skipped devices are left out entirely and use no number, unlike the text
                    // report. A device that is not skipped but has no matching description still
                    // uses a number and produces an empty table.
                    if (ecgInfoObject.Status != ECGDetails.ProgrammingStatus.Skipped)
                    {
                        stringbuilder.AppendLine("<table border:none bgcolor=\"\">");

                        ECGDescription matchEcgDescription = GetMatchingECGDescription(luminaireConfigurationforReportandLable, ecgInfoObject);

                        if (matchEcgDescription != null)
                        {
                            // Same choice as the text report between the NonObvius branch, which
                            // shows device-reported values, and the vendor branch, which shows
                            // description values.
                            if (matchEcgDescription.MetaData.VendorType == ApplicationConstants.VendorType.NonObvius && matchEcgDescription.MetaData.GTIN != 0)
                            {
                                string programmedECGBasicCode;
                                string programmedECGDeviceTypeName;

                                GetProgrammedECGDetailsToBeDisplayedInReport(ecgInfoObject, matchEcgDescription, out programmedECGBasicCode, out programmedECGDeviceTypeName);
                                if (ApplicationVariables.Instance.IsOEMCustomizationSupported)
                                {
                                    stringbuilder.AppendLine("<tr><td>" + string.Format(reportFunctionFormatEngSample, index1,
                                        programmedECGDeviceTypeName, programmedECGBasicCode, matchEcgDescription.MetaData.NAED, ecgInfoObject.SerialNumber, ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Passed ? "Passed" : ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Failed ? "Failed" : "InProgress") + "</td></tr>");
                                }
                                else
                                {
                                    stringbuilder.AppendLine("<tr><td>" + string.Format("ECG{0} {1} BC: {2} NAED: {3} S/N: {4} = {5}", index1,
                                        programmedECGDeviceTypeName, programmedECGBasicCode, matchEcgDescription.MetaData.NAED, ecgInfoObject.SerialNumber, ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Passed ? "Passed" : ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Failed ? "Failed" : "InProgress") + "</td></tr>");
                                }
                            }
                            else
                            {
                                stringbuilder.AppendLine("<tr><td>" + string.Format("ECG{0} {1} Vendor:{2} BC: {3} NAED: {4} S/N: {5} = {6  }", index1,
                                 matchEcgDescription.MetaData.DeviceTypeName, matchEcgDescription.MetaData.Vendor, matchEcgDescription.MetaData.BasicCode, matchEcgDescription.MetaData.NAED, ecgInfoObject.SerialNumber, ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Passed ? "Passed" : ecgInfoObject.Status == ECGDetails.ProgrammingStatus.Failed ? "Failed" : "InProgress") + "</td></tr>");
                            }
                        }
                        stringbuilder.AppendLine("</table>");

                        index1++;
                    }
                }

                // Closes the page; the report is complete before any file handling starts.
                stringbuilder.AppendLine("</table></body></html>");


                // When forView is true, the report is only returned and nothing on disk is
                // touched.
                if (!forView)
                {
                    try
                    {

                        // Ensures an HtmlReports folder exists under the log path, then deletes
                        // every .html file whose name contains "Report_" plus the luminaire name.
                        // Because this is a substring test, a luminaire named Lamp also matches
                        // files such as Report_Lamp2.html.
                        DirectoryInfo directory = new DirectoryInfo(Path.Combine(ApplicationConstants.T4TPLogPath, "HtmlReports"));

                        if (!directory.Exists)
                        {
                            Directory.CreateDirectory(Path.Combine(ApplicationConstants.T4TPLogPath, "HtmlReports"));
                        }

                        FileInfo[] htmlfiles = directory.GetFiles("*.html");
                        foreach (FileInfo file in htmlfiles)
                        {
                            if (file.Name.Contains("Report_" + luminaireConfigurationforReportandLable.MetaData.LuminaireName))
                            {
                                file.Delete();
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // The full exception is logged here and rethrown; the outer catch then
                        // logs its message a second time.
                        LogBook.Add(LogType.Error, exception);
                        throw;
                    }


                    // Only Mode3 saves the report automatically; other modes return it without
                    // writing a file.
                    if (applicationmode == ApplicationConstants.AppModes.Mode3)
                    {
                        // An empty report path setting is replaced with the automatic report root
                        // and saved, so later runs reuse it.
                        if (string.IsNullOrEmpty(ProductionSettings.Properties.Settings.Default.ReportApplicationPath))
                        {
                            ProductionSettings.Properties.Settings.Default.ReportApplicationPath = ApplicationConstants.AutomaticHTMLReportRootPath;

                            ProductionSettings.Properties.Settings.Default.Save();
                        }

                        // Slashes, colons and spaces in the requested name become underscores, and
                        // ".html" is appended. For example, "Lamp A/1 10:15" is saved as
                        // "Lamp_A_1_10_15.html". File.WriteAllText replaces any existing file with
                        // that name.
                        File.WriteAllText(Path.Combine(ApplicationConstants.GetAutomaticHTMLReportPath(ProductionSettings.Properties.Settings.Default.ReportApplicationPath), automaticReportfileName.Replace('/', '_').Replace(':', '_').Replace(' ', '_')) + ".html", stringbuilder.ToString());
                    }
                }
                return stringbuilder;
            }
            catch (Exception exception)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, exception.Message);
                throw;
            }
        }

        // getting programmed ECG Detail To Be Displayed In Report
        private static void GetProgrammedECGDetailsToBeDisplayedInReport(ECGDetails ecg, ECGDescription matchEcgDescription,
            out string programmedECGBasicCode, out string programmedECGDeviceTypeName)
        {
            // Both outputs start empty, so if any argument or the metadata is null, the caller
            // receives empty strings.
            programmedECGBasicCode = string.Empty;
            programmedECGDeviceTypeName = string.Empty;
            if (matchEcgDescription != null && matchEcgDescription.MetaData != null && ecg != null)
            {
                // The description's basic code is the default, and the device's code wins when it
                // is not blank. For example, description "A1" with device "  " gives "A1", while
                // device "B2" gives "B2".
                programmedECGBasicCode = matchEcgDescription.MetaData.BasicCode;
                if (!string.IsNullOrWhiteSpace(ecg.BasicCode))
                {
                    programmedECGBasicCode = ecg.BasicCode;
                }
                // The device type follows the same rule: the description's name is used unless the
                // device reports a non-blank type.
                programmedECGDeviceTypeName = matchEcgDescription.MetaData.DeviceTypeName;
                if (!string.IsNullOrWhiteSpace(ecg.DeviceType))
                {
                    programmedECGDeviceTypeName = ecg.DeviceType;
                }
            }
        }

        // Getting Matching ECG Description
        private static ECGDescription GetMatchingECGDescription(ILuminaire luminaireConfigurationforReportandLable, ECGDetails programmedECGDetails)
        {
            // First tries the two-argument Equals of ECGDetails against each description and keeps
            // the first hit.
            ECGDescription matchingECGDescription = luminaireConfigurationforReportandLable.ECGDescriptions.FirstOrDefault(x => programmedECGDetails.Equals(x, true));
            if (matchingECGDescription == null)
            {
                // Falls back to the first description whose DeviceTypeName exactly equals the
                // device's reported type, using an ordinal, case-sensitive comparison.
                matchingECGDescription = luminaireConfigurationforReportandLable.ECGDescriptions.Where(x => x.MetaData.DeviceTypeName == programmedECGDetails.DeviceType).FirstOrDefault();
            }

            // Returns null when neither lookup finds a match; both report methods then skip the
            // device's line.
            return matchingECGDescription;
        }
    }
}
