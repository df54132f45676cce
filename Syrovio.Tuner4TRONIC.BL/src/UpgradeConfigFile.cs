/*
 * Upgrades stored lighting files to the current device descriptions, and works out an average
 * midnight shift from sun times. UpgradeEcgFile, UpgradeFile and UpgradeProductionFile each load
 * every known description through devicedescriptionbl.OpenAll and pick those whose GTIN and
 * FW_Major equal an old ECG description's. Except for UpgradeFile on files whose Version is not 1,
 * each sub-device of a match is then passed, chosen by PgmName, to its own upgrade method together
 * with the old description, and DALI settings and operating modes follow. OEM codes are carried
 * from the old data into the new metadata, and any failure comes back as "Upgrade failed" with the
 * cause inside. UpgradeFile and UpgradeProductionFile build their result in the luminconfig and
 * lumindesc fields, so calls on one instance share that state.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using System;
    using System.Linq;
    using Syrovio.Encryptor;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    ///  This class implements all the function for the Upgrade Config File feature and Upgrade Production File feature
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*")] 
    public partial class UpgradeConfigFile
    {
        #region Fields
        
        /// <summary>
        /// luminconfig is used to hold luminaire configuration data model for upgrade file operation.
        /// </summary>
        private LuminaireConfiguration luminconfig;
        
        /// <summary>
        /// lumindesc is used to hold luminaire description data model for upgrade file operation.
        /// </summary>
        private LuminaireDescription lumindesc;

        #endregion Fields
        
        #region Methods
        
        /// <summary>
        /// This method is used to calculate midnight shift.
        /// </summary>
        /// <param name="selectedOffset">selectedOffset is used to hold Utc Offset of the selection.</param>
        /// <param name="selectedLatitude">a value indicating the selected Latitude of the location.</param>
        /// <param name="selectedLongitude">a value indicating the selected Longitude of the location.</param>
        /// <returns>returns an integer variable.</returns> 
        public int CalculateMidnightShift(double selectedOffset, double selectedLatitude, double selectedLongitude)
        {
            // sunsetDegree holds the Set of one day and sunriseDegree the Rise of the following
            // day; the arithmetic below treats both as clock hours of a 24-hour day.
            double sunsetDegree = 0, sunriseDegree = 0;
            double totalValue = 0.0;
            // nightCount counts only nights whose midpoint is a number, so it is the divisor of
            // the average, not the number of days walked.
            int nightCount = 0;
            // The walk starts on 1 January of the current local year, so the result depends on the
            // year in which the method runs.
            DateTime currDT = new DateTime(DateTime.Now.Year, 1, 1);
            
            // Exactly 366 passes are made; in a 365-day year the last pass uses 1 January of the
            // next year and the morning after it.
            for (int i = 1; i <= 366; i++)
            {
                SunDawn sunlocationCurrentDay, sunlocationNextDay;
                // GetSunLocation asks for the given day and the next day with the same offset and
                // position, so each pass pairs one evening's sunset with the following morning's
                // sunrise.
                GetSunLocation(currDT, out sunlocationCurrentDay, out sunlocationNextDay, selectedOffset, selectedLatitude, selectedLongitude);
                // When either day has no result, the values from the previous iteration are
                // reused, and that night still counts in the average. Before any
                // result exists, both values stay 0.
                if (sunlocationCurrentDay != null && sunlocationNextDay != null)
                {
                    sunsetDegree = sunlocationCurrentDay.Set;
                    sunriseDegree = sunlocationNextDay.Rise;
                }

                // The date moves on before the arithmetic, which uses only the two values kept
                // above, so this order does not change the result.
                currDT = currDT.AddDays(1);
                // Night length: the hours from sunset to the next sunrise, with 24 added because
                // that sunrise falls on the next day. For a sunset at 20.0 and a sunrise at 6.0
                // this is 24 + 6 - 20 = 10 hours.
                double postmdhrs = (24 + sunriseDegree) - sunsetDegree;
                // Midpoint of the night measured from midnight: 20 + 10 / 2 - 24 = 1.0, one hour
                // after midnight. A night centred before midnight gives a negative value, which
                // pulls the average earlier.
                double virtualmdhrs = sunsetDegree + (postmdhrs / 2) - 24;
                // A night without sunset or sunrise (polar day or night, NaN) is left out.
                if (!double.IsNaN(virtualmdhrs))
                {
                    // A NaN in either Set or Rise carries through both sums, which is why the test
                    // above is enough to keep it out of the total.
                    totalValue += virtualmdhrs;
                    nightCount++;
                }
            }

            // The sum of the hourly midpoints is turned into minutes and averaged over the nights
            // counted, so an average of 0.5 hours returns 30. Convert.ToInt32 rounds to the nearest
            // integer, and ties go to the even one.
            return nightCount == 0 ? 0 : Convert.ToInt32(totalValue * 60 / nightCount);
        }

        /// <summary>
        /// This method is used to upgrade ECG description.
        /// </summary>
        /// <param name="oldEcgDescriptions">oldEcgDescriptions is used to hold OldEcgDescription data model for upgrade file operation.</param>
        /// <returns>return an ECGDescription data model.</returns>
        public ECGDescription UpgradeEcgFile(ECGDescription oldEcgDescriptions)
        {
            // Everything inside is wrapped by the catch below, so a caller only ever sees an
            // Exception with the message "Upgrade failed"; the real cause, including the throw
            // used when nothing matches, is its InnerException.
            try
            {
                // The full set of known descriptions is loaded again on every call, and the
                // matches are taken from it.
                var availabledevicecollection = this.devicedescriptionbl.OpenAll();
                // tobeUpgradeecgfile refers to the same object as oldEcgDescriptions; nothing is
                // copied here.
                ECGDescription tobeUpgradeecgfile = oldEcgDescriptions;
                // A match needs both the same GTIN and the same major firmware version. ToList
                // runs the filter once, so the count, the loop and the final index all see the
                // same list.
                var dbECGDescriptionList = availabledevicecollection.Where(x => x.MetaData.GTIN == tobeUpgradeecgfile.MetaData.GTIN && x.MetaData.FW_Major == tobeUpgradeecgfile.MetaData.FW_Major).ToList();
                // With no match the method throws, so the index taken at the end always finds an
                // item.
                if (dbECGDescriptionList.Count > 0)
                {
                    // Every matching description is upgraded in place, not only the first one.
                    foreach (ECGDescription dbitem in dbECGDescriptionList)
                    {
                        // Sub-devices are handled in list order; a PgmName that none of the cases
                        // names is left as loaded.
                        foreach (SubDevice dbsubitem in dbitem.SubDevices)
                        {
                            switch (dbsubitem.PgmName)
                            {
                                case "OTConfig-0":
                                    // The sub-device upgrade runs first; the OEM code is then
                                    // copied only when the old description has an OEM and the new
                                    // OTConfig-0 sub-device has a ProgToolPassword property.
                                    this.UpgradeOTConfig0SubDevice(oldEcgDescriptions, dbsubitem);
                                    if (oldEcgDescriptions.MetaData.OEM != null)
                                    {
                                        string pin = oldEcgDescriptions.MetaData.OEM.Code;
                                        var programmingtoolpassword = dbsubitem.PropertyList.FirstOrDefault(x => x.PgmName == "OTConfig-0:ProgToolPassword");
                                        if (programmingtoolpassword != null)
                                        {
                                            // A new OEM object replaces whatever OEM the matched
                                            // description had and holds the old code unchanged;
                                            // unlike the other two upgrade methods, this one
                                            // writes no encrypted PIN into the property.
                                            dbitem.MetaData.OEM = new DataModel.OEM { Code = pin };
                                        }
                                    }

                                    break;
                                case "OTConfig-1":
                                    this.UpgradeOTConfig1SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "ConstLum-0":
                                    this.UpgradeConstLum0SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "ThermProt-1":
                                    this.UpgradeTP1SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "ThermProt-2":
                                    this.UpgradeTP2SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "Info-0":
                                    this.UpgradeInfo0SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "EOL-0":
                                    this.UpgradeEOL0SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "PD-0":
                                    this.UpgradePD0SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "SD-0":
                                    this.UpgradeSD0SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "Emergency-0":
                                    this.UpgradeEmergency0SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "MD-0":
                                    this.UpgradeMD0SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "TDiCorridor-0":
                                    // TDiCorridor-0, Astro-0 and LANVIDOR also receive the whole
                                    // matched description, not only their own sub-device.
                                    this.UpgradeTD0SubDevice(oldEcgDescriptions, dbitem, dbsubitem);
                                    break;
                                case "QTiConfig-0":
                                    this.UpgradeQti0SubDevice(oldEcgDescriptions, dbsubitem);
                                    break;
                                case "Astro-1":
                                    // The Astro-1 upgrade needs the enable properties of the SD-0,
                                    // PD-0 and MD-0 sub-devices of the same description; each
                                    // stays null when that sub-device or property is absent.
                                    MPCProperty sdEnableProperty = null, pdEnableProperty = null, mdEnableProperty = null;
                                    // The scan covers every sub-device of the description, before
                                    // or after Astro-1 in the list, so it sees siblings already
                                    // processed in this pass and ones not yet processed alike.
                                    foreach (SubDevice item in dbitem.SubDevices)
                                    {
                                        if (item.PgmName == "SD-0")
                                        {
                                            var sdi = item.PropertyList.Where(x => x.PgmName == "SD-0:Control-SDEnable").ToList();
                                            // If several properties or several SD-0 sub-devices
                                            // match, the last match found is kept; the PD-0 and
                                            // MD-0 scans below behave the same way.
                                            foreach (MPCProperty i in sdi)
                                            {
                                                sdEnableProperty = i;
                                            }
                                        }

                                        if (item.PgmName == "PD-0")
                                        {
                                            var sdi = item.PropertyList.Where(x => x.PgmName == "PD-0:Control-PDEnable").ToList();

                                            foreach (MPCProperty i in sdi)
                                            {
                                                pdEnableProperty = i;
                                            }
                                        }

                                        if (item.PgmName == "MD-0")
                                        {
                                            var sdi = item.PropertyList.Where(x => x.PgmName == "MD-0:Control-MDEnable").ToList();

                                            foreach (MPCProperty i in sdi)
                                            {
                                                mdEnableProperty = i;
                                            }
                                        }
                                    }

                                    this.UpgradeAstro1SubDevice(oldEcgDescriptions, dbsubitem, sdEnableProperty, pdEnableProperty, mdEnableProperty);
                                    break;
                                
                                case "Astro-0":
                                      this.UpgradeAstro0SubDevice(oldEcgDescriptions, dbitem, dbsubitem);
                                  break;
                                case "LANVIDOR":
                                    this.Upgrade3DimSubDevice(oldEcgDescriptions, dbitem, dbsubitem);
                                    break;
                                case "Pwd1-1":
                                    this.UpgradeOEMSubDevice(oldEcgDescriptions, dbsubitem);
                                    // After UpgradeOEMSubDevice, the code moves across only when
                                    // the new Pwd1-1 sub-device has a Password property and the
                                    // old description has an OEM.
                                    var mpcprop = dbsubitem.PropertyList.FirstOrDefault(x => x.PgmName == "Pwd1-1:Password");
                                    if (mpcprop != null && oldEcgDescriptions.MetaData.OEM != null)
                                    {
                                        dbitem.MetaData.OEM = new DataModel.OEM { Code = oldEcgDescriptions.MetaData.OEM.Code };
                                    }

                                    break;
                            }
                        }

                        // DALI settings and then operating modes are applied once per matched
                        // description, after all of its sub-devices.
                        this.UpgradeDaliSettings(oldEcgDescriptions, dbitem);
                       this.UpgradeConfigurationFileWithOperatingModes(oldEcgDescriptions, dbitem);
                    }
                }
                else
                {
                    // Caught at once by the handler below and wrapped in a second "Upgrade
                    // failed".
                    throw new Exception("Upgrade failed");
                }

                // When several descriptions matched, all of them were changed but only the first
                // is returned.
                return dbECGDescriptionList[0];
            }
            catch (Exception ex)
            {
                // The wrap also covers failures from OpenAll and from every upgrade method, so the
                // message alone does not show which step failed.
                throw new Exception("Upgrade failed", ex);
            }
        }

        /// <summary>
        /// This method is used to upgrade Luminaire configuration.
        /// </summary>
        /// <param name="luminaireConfigDataModel">luminaireConfigDataModel is used to hold LuminaireConfigDataModel data model for upgrade file operation.</param>
        /// <returns>return an LuminaireConfiguration data model.</returns>
        public LuminaireConfiguration UpgradeFile(LuminaireConfiguration luminaireConfigDataModel)
        {
            try
            {
                // Loaded once per call and searched again for each old ECG description of the
                // file.
                var availabledevicecollection = this.devicedescriptionbl.OpenAll();
                // Guards the one-time creation of the rebuilt configuration, so later ECG
                // descriptions of the same file are added to it instead of replacing it.
                bool luminconfigcreated = false;
                // An old description without a match ends the whole call with an exception, after
                // earlier descriptions of the file were already changed.
                foreach (ECGDescription oldEcgDescriptions in luminaireConfigDataModel.ECGDescriptions)
                {
                    // Unlike UpgradeEcgFile, only the first match is used here.
                    ECGDescription upgradedEcgDescription = availabledevicecollection.FirstOrDefault(x => x.MetaData.GTIN == oldEcgDescriptions.MetaData.GTIN && x.MetaData.FW_Major == oldEcgDescriptions.MetaData.FW_Major);
                    if (upgradedEcgDescription != null)
                    {
                        // The branch depends on the Version of the whole file, not on the ECG
                        // description.
                        if (luminaireConfigDataModel.Version == 1)
                        {
                            // A version 1 file is rebuilt as version 4 and holds the matched
                            // descriptions. MetaData is the input's own object, so the OEM writes
                            // below also change luminaireConfigDataModel.
                            if (!luminconfigcreated)
                            {
                                this.luminconfig = new LuminaireConfiguration { Version = 4, ECGDescriptions = new ECGDescriptionCollection(), MetaData = luminaireConfigDataModel.MetaData };
                                luminconfigcreated = true;
                            }

                            // The object added is the one taken from the loaded collection, and
                            // the steps below change it in place.
                            this.luminconfig.ECGDescriptions.Add(upgradedEcgDescription);
                        }
                        else
                        {
                            // For any other version the input itself becomes the result and only
                            // the operating modes are upgraded; the continue skips the sub-device,
                            // OEM and DALI handling below.
                            this.luminconfig = luminaireConfigDataModel;
                            this.UpgradeConfigurationFileWithOperatingModes(oldEcgDescriptions, upgradedEcgDescription);
                            continue;
                        }
                      
                        // Only the description matched for this old description is upgraded here.
                        foreach (ECGDescription item in new[] { upgradedEcgDescription })
                        {
                            foreach (SubDevice subitem in item.SubDevices)
                            {
                                switch (subitem.PgmName)
                                {
                                    case "OTConfig-0":
                                        this.UpgradeOTConfig0SubDevice(oldEcgDescriptions, subitem);
                                        // Looked up before the OEM test because both branches
                                        // write the encrypted PIN into this property.
                                        var programmingtoolpassword = subitem.PropertyList.FirstOrDefault(x => x.PgmName == "OTConfig-0:ProgToolPassword");
                                        // The ECG description's own OEM code takes priority; the
                                        // file-level code is the fallback.
                                        if (oldEcgDescriptions.MetaData.OEM != null)
                                        {
                                            string pin = oldEcgDescriptions.MetaData.OEM.Code;
                                            if (programmingtoolpassword != null)
                                            {
                                                // This needs the file's MetaData.OEM to exist
                                                // already; otherwise a NullReferenceException is
                                                // raised and wrapped as "Upgrade failed".
                                                this.luminconfig.MetaData.OEM.Code = pin;
                                            }

                                            if (programmingtoolpassword != null)
                                            {
                                                // The PIN must be text of a whole number from 0 to
                                                // 65535, or Convert.ToUInt16 throws and the upgrade
                                                // fails. The encrypted integer is stored as its
                                                // decimal text in SetValue.
                                                int encryptedactualpin = Pin.Encrypt(Convert.ToUInt16(pin));
                                                programmingtoolpassword.Format.Scale.SetValue = encryptedactualpin.ToString();
                                            }
                                        }
                                        else
                                        {
                                            // The fallback reads the file's MetaData.OEM without a
                                            // check, so a file with neither an ECG-level nor a
                                            // file-level OEM fails here.
                                            string pin = luminaireConfigDataModel.MetaData.OEM.Code;
                                            this.luminconfig.MetaData.OEM.Code = luminaireConfigDataModel.MetaData.OEM.Code;
                                            if (programmingtoolpassword != null)
                                            {
                                                int encryptedactualpin = Pin.Encrypt(Convert.ToUInt16(pin));
                                                // Same encryption as above, using the file-level
                                                // code instead of the ECG description's.
                                                programmingtoolpassword.Format.Scale.SetValue = encryptedactualpin.ToString();
                                            }
                                        }

                                        break;
                                    case "OTConfig-1":
                                        this.UpgradeOTConfig1SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "ConstLum-0":
                                        this.UpgradeConstLum0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "ThermProt-1":
                                        this.UpgradeTP1SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "ThermProt-2":
                                        this.UpgradeTP2SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "Info-0":
                                        this.UpgradeInfo0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "EOL-0":
                                        this.UpgradeEOL0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "PD-0":
                                        this.UpgradePD0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "SD-0":
                                        this.UpgradeSD0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "Emergency-0":
                                        this.UpgradeEmergency0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "MD-0":
                                        this.UpgradeMD0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "TDiCorridor-0":
                                        this.UpgradeTD0SubDevice(oldEcgDescriptions, item, subitem);
                                        break;
                                    case "QTiConfig-0":
                                        this.UpgradeQti0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "Astro-1":
                                        MPCProperty sdEnableProperty = null, pdEnableProperty = null, mdEnableProperty = null;
                                        foreach (SubDevice item1 in item.SubDevices)
                                        {
                                            if (item1.PgmName == "SD-0")
                                            {
                                                var sdi = item1.PropertyList.Where(x => x.PgmName == "SD-0:Control-SDEnable").ToList();
                                                foreach (MPCProperty i in sdi)
                                                {
                                                    sdEnableProperty = i;
                                                }
                                            }

                                            if (item1.PgmName == "PD-0")
                                            {
                                                var sdi = item1.PropertyList.Where(x => x.PgmName == "PD-0:Control-PDEnable").ToList();

                                                foreach (MPCProperty i in sdi)
                                                {
                                                    pdEnableProperty = i;
                                                }
                                            }

                                            if (item1.PgmName == "MD-0")
                                            {
                                                var sdi = item1.PropertyList.Where(x => x.PgmName == "MD-0:Control-MDEnable").ToList();

                                                foreach (MPCProperty i in sdi)
                                                {
                                                    mdEnableProperty = i;
                                                }
                                            }
                                        }

                                        // Uses the same sibling scan as in UpgradeEcgFile, run
                                        // over the matched description.
                                        this.UpgradeAstro1SubDevice(oldEcgDescriptions, subitem, sdEnableProperty, pdEnableProperty, mdEnableProperty);
                                        break;
                                 
                                    case "Astro-0":
                                        this.UpgradeAstro0SubDevice(oldEcgDescriptions, item, subitem);
                                        
                                        break;
                                    case "LANVIDOR":
                                        this.Upgrade3DimSubDevice(oldEcgDescriptions, item, subitem);
                                        break;
                                    case "Pwd1-1":
                                        this.UpgradeOEMSubDevice(oldEcgDescriptions, subitem);
                                        var mpcprop = subitem.PropertyList.FirstOrDefault(x => x.PgmName == "Pwd1-1:Password");
                                        // When the sub-device has no Password property or the old
                                        // description has no OEM, the file-level code is written
                                        // instead, which again requires the file's MetaData.OEM to
                                        // exist.
                                        if (mpcprop != null && oldEcgDescriptions.MetaData.OEM != null)
                                        {
                                            this.luminconfig.MetaData.OEM.Code = oldEcgDescriptions.MetaData.OEM.Code;
                                        }
                                        else
                                        {
                                            this.luminconfig.MetaData.OEM.Code = luminaireConfigDataModel.MetaData.OEM.Code;
                                        }

                                        break;
                                }
                            }

                            // DALI settings and then operating modes, after every sub-device of
                            // the matched description.
                            this.UpgradeDaliSettings(oldEcgDescriptions, item);
                            this.UpgradeConfigurationFileWithOperatingModes(oldEcgDescriptions, item);
                        }
                    }
                    else
                    {
                        // Caught and wrapped like every other failure in the try block.
                        throw new Exception("Upgrade failed");
                    }
                }

                // If the input holds no ECG descriptions the loop never sets the field, so its
                // value from an earlier call, or null on a new instance, is returned.
                return this.luminconfig;
            }
            catch (Exception ex)
            {
                throw new Exception("Upgrade failed", ex);
            }
        }

        /// <summary>
        /// This method is used to upgrade luminaire description.
        /// </summary>
        /// <param name="oldLuminaireDescription">oldLuminaireDescription is used to hold OldLuminaireDescription data model for upgrade file operation.</param>
        /// <returns>return an LuminaireDescription data model.</returns>
        public LuminaireDescription UpgradeProductionFile(LuminaireDescription oldLuminaireDescription)
        {
            try
            {
                // Loaded once per call and searched again for each old ECG description.
                var availabledevicecollection = this.devicedescriptionbl.OpenAll();
                // Guards the one-time creation of the new description, so later ECG descriptions
                // are added to it.
                bool lumindesccreated = false;
                foreach (ECGDescription oldEcgDescriptions in oldLuminaireDescription.ECGDescriptions)
                {
                    // Where is deferred, so Count and each First below run the filter again over
                    // the loaded collection.
                    var upgradedEcgDescriptions = availabledevicecollection.Where(x => x.MetaData.GTIN == oldEcgDescriptions.MetaData.GTIN && x.MetaData.FW_Major == oldEcgDescriptions.MetaData.FW_Major);
                    // Where never returns null, so the Count test is what decides; at least one
                    // match is required or the call fails.
                    if (upgradedEcgDescriptions != null && upgradedEcgDescriptions.Count() > 0)
                    {
                        // This is built once and holds the matched descriptions. MetaData is
                        // shared with the input, so OEM writes also change oldLuminaireDescription.
                        if (!lumindesccreated)
                        {
                            // Unlike UpgradeFile, a production file is always rebuilt as version
                            // 4, whatever its own Version.
                            this.lumindesc = new LuminaireDescription { Version = 4, ECGDescriptions = new ECGDescriptionCollection(), MetaData = oldLuminaireDescription.MetaData };
                            lumindesccreated = true;
                        }

                        // Only the first match is added and upgraded, as in UpgradeFile.
                        this.lumindesc.ECGDescriptions.Add(upgradedEcgDescriptions.First());

                        foreach (ECGDescription item in new[] { upgradedEcgDescriptions.First() })
                        {
                            foreach (SubDevice subitem in item.SubDevices)
                            {
                                switch (subitem.PgmName)
                                {
                                    case "OTConfig-0":
                                        this.UpgradeOTConfig0SubDevice(oldEcgDescriptions, subitem);
                                        var programmingtoolpassword = subitem.PropertyList.FirstOrDefault(x => x.PgmName == "OTConfig-0:ProgToolPassword");
                                        // With an ECG-level OEM, the code goes into the metadata
                                        // only when the password property exists, and the
                                        // property's value is not changed in this branch.
                                        if (oldEcgDescriptions.MetaData.OEM != null)
                                        {
                                            string pin = oldEcgDescriptions.MetaData.OEM.Code;
                                            if (programmingtoolpassword != null)
                                            {
                                                this.lumindesc.MetaData.OEM.Code = pin;
                                            }
                                        }
                                        else if (oldLuminaireDescription.MetaData.OEM != null)
                                        {
                                            string pin = oldLuminaireDescription.MetaData.OEM.Code;
                                            this.lumindesc.MetaData.OEM.Code = oldLuminaireDescription.MetaData.OEM.Code;
                                            if (pin != null && programmingtoolpassword != null)
                                            {
                                                int encryptedactualpin = Pin.Encrypt(Convert.ToUInt16(pin));
                                                // The PIN must parse as a whole number from 0 to
                                                // 65535, and the encrypted value is stored as
                                                // decimal text, as in UpgradeFile.
                                                programmingtoolpassword.Format.Scale.SetValue = encryptedactualpin.ToString();
                                            }
                                        }

                                        break;
                                    case "OTConfig-1":
                                        this.UpgradeOTConfig1SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "ConstLum-0":
                                        this.UpgradeConstLum0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "ThermProt-1":
                                        this.UpgradeTP1SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "ThermProt-2":
                                        this.UpgradeTP2SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "Info-0":
                                        this.UpgradeInfo0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "EOL-0":
                                        this.UpgradeEOL0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "PD-0":
                                        this.UpgradePD0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "SD-0":
                                        this.UpgradeSD0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "Emergency-0":
                                        this.UpgradeEmergency0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "MD-0":
                                        this.UpgradeMD0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "TDiCorridor-0":
                                        this.UpgradeTD0SubDevice(oldEcgDescriptions, item, subitem);
                                        break;
                                    case "QTiConfig-0":
                                        this.UpgradeQti0SubDevice(oldEcgDescriptions, subitem);
                                        break;
                                    case "Astro-1":
                                        MPCProperty sdEnableProperty = null, pdEnableProperty = null, mdEnableProperty = null;
                                        foreach (SubDevice item1 in item.SubDevices)
                                        {
                                            if (item1.PgmName == "SD-0")
                                            {
                                                var sdi = item1.PropertyList.Where(x => x.PgmName == "SD-0:Control-SDEnable").ToList();
                                                foreach (MPCProperty i in sdi)
                                                {
                                                    sdEnableProperty = i;
                                                }
                                            }

                                            if (item1.PgmName == "PD-0")
                                            {
                                                var sdi = item1.PropertyList.Where(x => x.PgmName == "PD-0:Control-PDEnable").ToList();

                                                foreach (MPCProperty i in sdi)
                                                {
                                                    pdEnableProperty = i;
                                                }
                                            }

                                            if (item1.PgmName == "MD-0")
                                            {
                                                var sdi = item1.PropertyList.Where(x => x.PgmName == "MD-0:Control-MDEnable").ToList();

                                                foreach (MPCProperty i in sdi)
                                                {
                                                    mdEnableProperty = i;
                                                }
                                            }
                                        }

                                        this.UpgradeAstro1SubDevice(oldEcgDescriptions, subitem, sdEnableProperty, pdEnableProperty, mdEnableProperty);
                                        break;
                                    
                                    case "Astro-0":
                                        this.UpgradeAstro0SubDevice(oldEcgDescriptions, item, subitem);
                                        break;
                                    case "LANVIDOR":
                                        this.Upgrade3DimSubDevice(oldEcgDescriptions, item, subitem);
                                        break;
                                    case "Pwd1-1":
                                        this.UpgradeOEMSubDevice(oldEcgDescriptions, subitem);
                                        var mpcprop = subitem.PropertyList.FirstOrDefault(x => x.PgmName == "Pwd1-1:Password");
                                        // A matching Password property and an ECG-level OEM move
                                        // that code; any other case takes the file-level code.
                                        if (mpcprop != null && oldEcgDescriptions.MetaData.OEM != null)
                                        {
                                            this.lumindesc.MetaData.OEM.Code = oldEcgDescriptions.MetaData.OEM.Code;
                                        }
                                        else
                                        {
                                            // Reads the file's MetaData.OEM without a check, so a
                                            // file without one fails here and the error is
                                            // wrapped.
                                            this.lumindesc.MetaData.OEM.Code = oldLuminaireDescription.MetaData.OEM.Code;
                                        }

                                        break;
                                }
                            }

                            // DALI settings and then operating modes, after every sub-device of
                            // the matched description.
                            this.UpgradeDaliSettings(oldEcgDescriptions, item);
                            this.UpgradeConfigurationFileWithOperatingModes(oldEcgDescriptions, item);
                        }
                    }
                    else
                    {
                        throw new Exception("Upgrade failed");
                    }
                }

                // With no ECG descriptions in the input, the field keeps its earlier value, or
                // null on a new instance, and that is returned.
                return this.lumindesc;
            }
            catch (Exception ex)
            {
                throw new Exception("Upgrade failed", ex);
            }
        }

        /// <summary>
        /// This method provides the solar position at the require time.
        /// </summary>
        /// <param name="scheduleDate">a value indicating Date of the schedule.</param>
        /// <param name="sunlocationCurrentDay">a value indicating Getting sunrise data.</param>
        /// <param name="sunlocationNextDay">a value indicating Getting sunrise next day data.</param>
        /// <param name="selectedOffset">a value indicating Selected Utc Offset.</param>
        /// <param name="selectedLatitude">a value indicating Selected Latitude</param>
        /// <param name="selectedLongitude">a value indicating Selected Longitude</param>
        private static void GetSunLocation(DateTime scheduleDate, out SunDawn sunlocationCurrentDay, out SunDawn sunlocationNextDay, double selectedOffset, double selectedLatitude, double selectedLongitude)
        {
            // The next calendar day, so the second result supplies the morning that follows
            // scheduleDate.
            DateTime scheduleDatenxt = scheduleDate.AddDays(1);
            // Both calls use the same offset and position, each with its own GeographicalPosition;
            // CalculateMidnightShift checks each result for null before reading it.
            sunlocationCurrentDay = CalcSolar.CalcSunrise(scheduleDate, selectedOffset, new GeographicalPosition(selectedLatitude, selectedLongitude));
            sunlocationNextDay = CalcSolar.CalcSunrise(scheduleDatenxt, selectedOffset, new GeographicalPosition(selectedLatitude, selectedLongitude));
        }

        /// <summary>
        /// Get value of time difference.
        /// </summary>
        /// <param name="prevTimeLevel">a value indicating previous time level.</param>
        /// <param name="currentTimeLevel">a value indicating current time level.</param>
        /// <returns>a value indicating time difference of previous and current time level</returns>
        private static TimeSpan GetTimeDiffrence(string prevTimeLevel, string currentTimeLevel)
        {
            // The zero span is what the method returns for a null start and for a pair that
            // neither branch below handles.
            TimeSpan timediff = new TimeSpan(0, 0, 0, 0, 0);
            // Only prevTimeLevel is checked; a null currentTimeLevel makes DateTime.Parse throw
            // ArgumentNullException.
            if (prevTimeLevel == null)
            {
                return timediff;
            }

            // DateTime.Parse uses the current culture, and text holding only a time gets today's
            // date, so both values fall on the same day and diff is negative when the current time
            // is earlier on the clock.
            DateTime prevtimelevl = DateTime.Parse(prevTimeLevel);
            DateTime curtimelevl = DateTime.Parse(currentTimeLevel);

            TimeSpan diff = curtimelevl.Subtract(prevtimelevl);

            // Each value is parsed again and formatted as 12-hour clock text, whose AM or PM
            // marker picks the branch below.
            string ptl = DateTime.Parse(prevTimeLevel).ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);
            string ctl = DateTime.Parse(currentTimeLevel).ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);

            // The AM/PM test uses the invariant culture's designators. An AM start with a PM end
            // returns zero.
            if ((ptl.Contains("PM") && ctl.Contains("PM")) || (ptl.Contains("AM") && ctl.Contains("AM")))
            {
                // Same half of the day: the plain difference, so 09:00 AM to 11:30 AM gives 2:30,
                // and a current time earlier than the previous one gives a negative span.
                timediff = diff;
            }
            else if (ptl.Contains("PM") && ctl.Contains("AM"))
            {
                // Evening to morning across midnight: 10:30 PM to 01:15 AM gives diff -21:15, so
                // Hours is -21 and Minutes -15, and 23 - 21 hours plus 60 - 15 minutes makes 2:45.
                // The Days part of diff is not used.
                timediff = new TimeSpan(0, 23 + diff.Hours, 60 + diff.Minutes, 0, 0);
            }

            return timediff;
        }

        /// <summary>
        /// Get value of virtual midnight.
        /// </summary>
        /// <param name="midNightShift">a value indicating mid night shift.</param>
        /// <returns>value indicating virtual midnight.</returns>
        private static DateTime GetVirtualMidnight(int midNightShift)
        {
            // Midnight at the start of tomorrow on the local clock, built from year, month and day
            // only, so the result has Kind Unspecified.
            DateTime virtualmidnight = new DateTime(DateTime.Now.AddDays(1).Year, DateTime.Now.AddDays(1).Month, DateTime.Now.AddDays(1).Day, 0, 0, 0, 0);
            // midNightShift is read as minutes, the unit CalculateMidnightShift returns; TimeSpan
            // normalises values over 59, so 90 becomes 1:30.
            TimeSpan diff = new TimeSpan(0, 0, midNightShift, 0, 0);
            // Adding moves the midnight either way: 60 gives 01:00 tomorrow, and -30 gives 23:30
            // today because a negative span moves back.
            return virtualmidnight.Add(diff);
        }

        #endregion Methods
    }
}
