/*
 * Finds the device description file that fits a connected device, and opens or imports description
 * files through the data-access layer. FindMatchingDD scans every .xml file in the application's
 * description folder, opening each one as encrypted. It returns the first version-4 description
 * whose interface type agrees with the device and whose GTIN and firmware (and optionally
 * hardware) version, or model ID, fit. Match applies a similar test to a single description.
 * OpenAll reads .xml and .osrtud files unencrypted, keeps version 4 and 5 descriptions and logs
 * files that fail to load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;
using System.Security;
using System.Windows;
using ProgInterfaceType = Syrovio.Tuner4TRONIC.Common.ApplicationConstants.ProgInterfaceType;


namespace Syrovio.Tuner4TRONIC.BL
{
    public class DeviceDescriptionBL
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance and reused after that.
        /// </summary>
        private static DeviceDescriptionBL instance = null;
        /// <summary>
        /// Every open and import call in this class is delegated to this data-access object.
        /// </summary>
        private readonly DeviceDescriptionDataAccess deviceDescriptionDAL;

        public DeviceDescriptionBL()
        {
            deviceDescriptionDAL = new DeviceDescriptionDataAccess();
        }

        public static DeviceDescriptionBL Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DeviceDescriptionBL();
                }

                return instance;
            }
        }

        /// <summary>
        /// deviceName can be filled even when null is returned, because it is set on a GTIN match
        /// before the version checks run. For example, a description with the device's GTIN but
        /// FW_Major 2, against FWVersion 3, sets the name and is then skipped.
        /// </summary>
        public ECGDescription FindMatchingDD(ECGDetails ecgDetails,out string deviceName, bool isHWVersionToBeConsideredToGetMatchingDDFile = true)
        {
            deviceName = string.Empty;
       
            // Only .xml files are scanned here. When several files fit, the first one in the order
            // GetFiles returns wins.
            var ddFiles = Directory.GetFiles(ApplicationConstants.ApplicationDDFilesPath, "*.xml");
            // The same array is passed by reference to every Open call, so whatever the data layer
            // writes into it carries over from one file to the next.
            string[] extractedFiles = null;
            foreach (var file in ddFiles)
            {
                var ddFile = this.Open(file, true, ref extractedFiles);

                foreach (ECGDescription desc in ddFile.ECGDescriptionsCollection)
                {
                    // A description is considered only if it has version 4 and
                    // ApplicationHelper.CompareInterfaceType accepts the device's interface type
                    // against the description's list.
                    if (ApplicationHelper.CompareInterfaceType(ecgDetails.InterfaceType, desc.MetaData.InterfaceTypes) && desc.Version == 4)
                    {
                        // Interface1 and the DALI types are matched by GTIN and firmware major
                        // version. The ModelID test below is never reached for a description that
                        // lists one of these types.
                        if (desc.MetaData.InterfaceTypes.Contains(ProgInterfaceType.Interface1) || 
                            desc.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DaliDT8) || 
                            desc.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DaliDT6) || 
                            desc.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DaliDT4) || 
                            desc.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DaliAll))
                        {
                            if (desc.MetaData.GTIN == ecgDetails.GTIN)
                            {
                                deviceName = desc.MetaData.DeviceTypeName;
                            }

                            //User may change the Multiplicity from ECG File, so no need to check the Multiplicity
                            bool isDescriptionMatched = false;
                            // With the default true, HW_Major must also equal the device's
                            // hardware version. Passing false accepts any hardware version.
                            if (isHWVersionToBeConsideredToGetMatchingDDFile)
                            {
                                isDescriptionMatched = desc.MetaData.GTIN == ecgDetails.GTIN &&
                                                   desc.MetaData.FW_Major == ecgDetails.FWVersion &&
                                                   desc.MetaData.HW_Major == ecgDetails.HWVersion;
                            }
                            else
                            {
                                isDescriptionMatched = desc.MetaData.GTIN == ecgDetails.GTIN &&
                                                       desc.MetaData.FW_Major == ecgDetails.FWVersion;
                            }

                            // A mismatch moves on to the next description in the same file and
                            // also skips the Interface5 check for this description.
                            if (!isDescriptionMatched)
                                continue;

                            return desc;
                        }

                        // Interface5 descriptions match on ModelID alone, and the device name is
                        // set only when that match succeeds.
                        if (desc.MetaData.InterfaceTypes.Contains(ProgInterfaceType.Interface5) && desc.MetaData.ModelID == ecgDetails.ModelID)
                        {
                            deviceName = desc.MetaData.DeviceTypeName;
                            return desc;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses no version filter, no hardware check and no comparison with the device's interface
        /// type. Because of the else-if, a description that lists both a DALI type and Interface5
        /// is judged only by GTIN and firmware.
        /// </summary>
        public bool Match(ECGDescription ecgDescription, ECGDetails ecgDetails )
        {
            if (ecgDescription.MetaData.InterfaceTypes.Contains(ProgInterfaceType.Interface1) ||
                ecgDescription.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DaliDT8) || 
                ecgDescription.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DaliDT6) || 
                ecgDescription.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DaliDT4) || 
                ecgDescription.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DaliAll))
            {
                if (ecgDescription.MetaData.GTIN == ecgDetails.GTIN &&
                    ecgDescription.MetaData.FW_Major == ecgDetails.FWVersion)
                {
                    return true;
                }
            }
            else if (ecgDescription.MetaData.InterfaceTypes.Contains(ProgInterfaceType.Interface5))
            {
                if (ecgDescription.MetaData.ModelID == ecgDetails.ModelID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Differs from Open only in calling the data layer's ImportDD.
        /// </summary>
        public ECGDescriptions ImportDDFile(string fileName, bool isFileEncrypted, ref string[] extractedObject)
        {
            return deviceDescriptionDAL.ImportDD(fileName, isFileEncrypted, ref extractedObject);
        }

        public ECGDescriptions Open(string fileName, bool isFileEncrypted, ref string[] extractedObject)
        {
            return deviceDescriptionDAL.Open(fileName,isFileEncrypted, ref extractedObject);
        }

        /// <summary>
        /// Used in IDE
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ECGDescription> OpenAll()
        {
            var ddFiles = new List<ECGDescription>();

            // ".xml" is matched ignoring case, but ".osrtud" uses EndsWith's default
            // case-sensitive comparison, so a file ending in ".OSRTUD" is left out.
            var files = from f in Directory.GetFiles(ApplicationConstants.ApplicationDDFilesPath) where (f.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".osrtud")) select f;

            string[] extractedFiles = null;
            foreach (var file in files)
            {
                ECGDescriptions descriptions = null;

                try
                {
                    // Files are opened here with isFileEncrypted false, unlike FindMatchingDD.
                    descriptions = this.Open(file, false, ref extractedFiles);

                    if (descriptions != null)
                    {
                        foreach (var description in descriptions.ECGDescriptionsCollection)
                        {
                            // Descriptions of any version other than 4 or 5 are dropped without
                            // logging.
                            if (description.Version == 4 || description.Version == 5)
                            {
                                ddFiles.Add(description);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing file is logged and the loop continues, so one bad file does not
                    // stop the rest from loading.
                    LogBook.Add(LogCategory.Error, LogType.Error, "Load Device Description file failed." + ex.Message);
                }
            }
            return ddFiles;
        }
    }
}
