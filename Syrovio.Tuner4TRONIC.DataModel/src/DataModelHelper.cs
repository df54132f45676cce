/*
 * Shared helper object that other code reaches through Instance. Its public properties hold state
 * that this class reads but never assigns: the device compatibility database, the licensed-feature
 * dictionary, the OEM strings and the luminaire multiplicity. One group of methods converts
 * between DALI levels and output percentages and builds a cached level table. Another computes
 * dimming switch times around a virtual midnight and checks or corrects them against neighbouring
 * times and a minimum step. The rest read a feature's selected operating mode by module and
 * setting references, match drivers against the compatibility database by GTIN and firmware
 * version, decide licensing, and derive keys, colour temperatures and PWM widths. The
 * CODE_ANALYSIS define keeps the SuppressMessage attributes in effect, since that attribute is
 * conditional on the symbol.
 */
#define CODE_ANALYSIS
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Media;
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel.Helper;
    using Syrovio.Tuner4TRONIC.Resources.Properties;
    using System.Diagnostics.CodeAnalysis;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Class to define Data manipulation methods
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "These calculation of implemented and tested in phase 1. Hence not changing the code to avoid any other impact")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "*", Justification = "These calculation of implemented and tested in phase 1. Hence not changing the code to avoid any other impact")]
    public class DataModelHelper
    {
        #region Private Members

        /// <summary>
        /// Static instance of type DataModelHelper. This is added so that single object of this class get initialized when first single object of this class is requested.
        /// </summary>
        private static DataModelHelper instance;

        /// <summary>
        /// Holds the list most recently built by SubdeviceFeatureNameList; the getter overwrites it
        /// on every read, so it never acts as a cache.
        /// </summary>
        List<SubdeviceFeatureNameMapping<string, string, int, string>> subdeviceFeatureList;

        /// <summary>
        /// Cache behind T4TLevelValues; it stays null until the first read and is then kept for the
        /// life of the singleton.
        /// </summary>
        private List<T4Tlevel> t4tLevelValues;

        /// <summary>
        /// Checks the file system each time it is evaluated, so adding or removing the file at
        /// ApplicationConstants.T4TFlexeratxtPath changes what CheckIfFeatureIsLicensed returns
        /// without a restart.
        /// </summary>
        private bool IsFlexeraLicenseType => File.Exists(ApplicationConstants.T4TFlexeratxtPath);

        #endregion Private Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataModelHelper"/> class
        /// </summary>
        private DataModelHelper() // This is added so that single object of this class will be alloted to use methods of this class
        {
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets the static instance of type DataModelHelper and this will be initialized when single object of this class is requested.
        /// This implementation is called Singleton design pattern, which allows to use only one instance of the class per application
        /// </summary>
        public static DataModelHelper Instance => instance ?? (instance = new DataModelHelper());

        /// <summary>
        /// Gets or sets the ECG Compatibility information
        /// </summary>
        public ECGCompatibility DeviceCompatibilityInformation { get; set; }

        /// <summary>
        /// Gets or sets LuminaireInfoXML
        /// </summary>
        public LuminaireInfo LuminaireInfoXML
        {
            get;
            set;
        }

        public List<FlexeraLicenseDetails> FlexLicenseDetails { get; set; }

        /// <summary>
        /// Gets or sets the subdevices of the ECG description being mapped
        /// </summary>
        public List<SubDevice> LuminaireSubDeviceList { get; set; }

        /// <summary>
        /// Gets the feature numbers available in the premium license
        /// </summary>
        public List<int> FeaturesNumbersAvailableInPremiumLicense
        {
            get
            {
                // A new list is returned on each read. IsFlexeraLicenseTypeToBeChecked compares
                // these numbers with the integer value of a LicensedFeature, so they refer to that
                // enum's numbering.
                return new List<int> { 1, 2, 7, 10 };
            }
        }

        /// <summary>
        /// Gets the feature numbers available in the service license
        /// </summary>
        public List<int> FeaturesNumbersAvailableInServiceLicense
        {
            get
            {
                // Holds every number of the premium list plus 4 and 9, so any number found in the
                // premium list is also found here.
                return new List<int> { 1, 2, 4, 7, 9, 10 };
            }
        }

        /// <summary>
        /// Gets or sets the Feature Root Element License information
        /// </summary>
        public FeatureLicenseKey FeatureLicenseInformation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the features licensed information
        /// </summary>
        public Dictionary<int, bool> FeaturesLicensed { get; set; }

        /// <summary>
        /// Gets or sets the OEM data list
        /// </summary>
        public List<KeyValuePair<string, string>> OEMStringsList { get; set; }

        /// <summary>
        /// Gets or sets the multiplicity type of the loaded/connected luminaire configuration
        /// </summary>
        public ApplicationConstants.MultiplicityType LuminaireConfigurationMultiplicity { get; set; }

        /// <summary>
        /// Lazily built table of levels 0 to 254 with their logarithmic and linear output texts.
        /// The first read computes it through LoadLevelValues and stores it, and every later read
        /// returns that same list instance, so a change one caller makes to its entries is seen by
        /// all callers.
        /// </summary>
        public List<T4Tlevel> T4TLevelValues
        {
            get
            {
                if (t4tLevelValues == null)
                {
                    // LoadLevelValues runs its index up to but not including maxRange, so this
                    // call yields 255 rows for levels 0 through 254 and never reaches its Mem
                    // branch for 255.
                    t4tLevelValues = LoadLevelValues(0, 255);
                    return t4tLevelValues;
                }
                else
                {
                    return t4tLevelValues;
                }
            }
        }

        /// <summary>
        /// Gets List of Features which has Free License in any case - no worry for Currency mode and licensing part - check Flexera.txt
        /// </summary>
        public List<LicensedFeature> FeaturesWithFreeLicenses
        {
            get
            {
                // CheckIfFeatureIsLicensed returns true for these features before it looks at the
                // license file or at FeaturesLicensed. A new list is built on each read.
                return new List<LicensedFeature>
                {
                    LicensedFeature.showeditLuminaireDatav0,
                    LicensedFeature.showeditLuminaireDatav2,
                    LicensedFeature.showeditLuminaireDatav3,
                    LicensedFeature.showMonitoringDataPremium,
                    LicensedFeature.programasservice,
                    LicensedFeature.programasuser,
                    LicensedFeature.ConfigurationLockServiceKey
                };
            }
        }

        /// <summary>
        /// Links subdevice references to feature titles, integers and view-model names. The same
        /// reference can appear in several entries (Astro-0, QTiConfig-0, TDiCorridor-0/1/5, GFM-1,
        /// TWA-0, DALIProperty and LANVIDOR), so a lookup by reference can return more than one
        /// feature. The reverse also holds: one title, such as AstroDIM, is reached from several
        /// references.
        /// </summary>
        public List<SubdeviceFeatureNameMapping<string, string, int, string>> SubdeviceFeatureNameList
        {
            get
            {
                // The field is replaced on every read, so each caller gets its own new list.
                // GetFeatureTitle runs while the list is built, so each title reflects the OEM
                // strings present at the moment of the read.
                subdeviceFeatureList = new List<SubdeviceFeatureNameMapping<string, string, int, string>>();

                // By its arguments, each entry carries a subdevice reference, a title passed
                // through GetFeatureTitle so OEM wording can replace it, an integer, and the name
                // of a view model.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "ZeroToTen-0",
                    GetFeatureTitle(Resources.IDS_Zero2Ten),
                    27,
                    "Zero2TenVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "Vaux-0",
                    GetFeatureTitle(Resources.IDS_AuxOutput),
                    28,
                    "AuxiliaryOutputVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "Emergency-0",
                    GetFeatureTitle(Resources.IDS_Emergency),
                    23,
                    "EmergencyModeVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "Info-0",
                    GetFeatureTitle(Resources.IDS_LampOperatingTime),
                    9,
                    "LampOperatingTimeVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "Astro-1",
                    GetFeatureTitle(Resources.IDS_AstroDIM),
                    14,
                    "AstroDimVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "Astro-2",
                    GetFeatureTitle(Resources.IDS_AstroDIM),
                    14,
                    "AstroDimVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "AstroA-0",
                    GetFeatureTitle(Resources.IDS_AstroDIM),
                    14,
                    "AstroDimVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "Astro-0",
                    GetFeatureTitle(Resources.IDS_AstroDIM),
                    14,
                    "AstroDimVM"
                    ));

                // Second entry for Astro-0: the same reference also yields the StepDIM title with
                // integer 15 and the StepDim3DIMVM view model.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "Astro-0",
                    GetFeatureTitle(Resources.IDS_StepDIM),
                    15,
                    "StepDim3DIMVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "PD-0",
                    GetFeatureTitle(Resources.IDS_PresenceDetection),
                    17,
                    "PresenceDetectionVM"
                    ));

                // QTiConfig-0 yields two entries that share integer 10 but name different titles
                // and view models: emergency here, energy saving next.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "QTiConfig-0",
                    GetFeatureTitle(Resources.IDS_Emergency),
                    10,
                    "EmergencyModeVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "QTiConfig-0",
                    GetFeatureTitle(Resources.IDS_EnergySaving),
                    10,
                    "LampAndEnergySavingVM"
                    ));

                // SD-0 and SD-1 use StepDim4DimVM, while the step-dim entries for Astro-0 and
                // LANVIDOR use StepDim3DIMVM.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "SD-0",
                    GetFeatureTitle(Resources.IDS_StepDIM),
                    15,
                    "StepDim4DimVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "SD-1",
                    GetFeatureTitle(Resources.IDS_StepDIM),
                    15,
                    "StepDim4DimVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "TF-0",
                    GetFeatureTitle(Resources.IDS_TuningFactor),
                    7,
                    "TuningFactorVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "DG-0",
                    GetFeatureTitle(Resources.IDS_DriverGuard),
                    13,
                    "DriverGuardVM"
                    ));

                // EOL-0 and EOLA-0, like ConstLum-0 and ConstLumA-0, lead to the same title,
                // integer and view model.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "EOL-0",
                    GetFeatureTitle(Resources.IDS_EndOfLife),
                    11,
                    "EndOfLifeVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "ConstLum-0",
                    GetFeatureTitle(Resources.IDS_ConstantLumen),
                    8,
                    "ConstantLumenVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "EOLA-0",
                    GetFeatureTitle(Resources.IDS_EndOfLife),
                    11,
                    "EndOfLifeVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "ConstLumA-0",
                    GetFeatureTitle(Resources.IDS_ConstantLumen),
                    8,
                    "ConstantLumenVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "MD-0",
                    GetFeatureTitle(Resources.IDS_MainsDIM),
                    16,
                    "MainsDIMVM"
                    ));

                // OTConfig-0, OTConfig-1, OTConfig-2 and OpsCur-0 all lead to the operating
                // current entry with integer 3.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "OTConfig-0",
                    GetFeatureTitle(Resources.IDS_OperatingCurrent),
                    3,
                    "OperatingCurrentVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "OTConfig-1",
                    GetFeatureTitle(Resources.IDS_OperatingCurrent),
                    3,
                    "OperatingCurrentVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "OTConfig-2",
                    GetFeatureTitle(Resources.IDS_OperatingCurrent),
                    3,
                    "OperatingCurrentVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "OpsCur-0",
                    GetFeatureTitle(Resources.IDS_OperatingCurrent),
                    3,
                    "OperatingCurrentVM"
                    ));

                // ThermProt-1, ThermProt-2 and ThermProtA-0 all lead to thermal protection with
                // integer 12.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "ThermProt-1",
                    GetFeatureTitle(Resources.IDS_ThermalProtection),
                    12,
                    "ThermalProtectionVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "ThermProt-2",
                    GetFeatureTitle(Resources.IDS_ThermalProtection),
                    12,
                    "ThermalProtectionVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "ThermProtA-0",
                    GetFeatureTitle(Resources.IDS_ThermalProtection),
                    12,
                    "ThermalProtectionVM"
                    ));

                // Each of TDiCorridor-0, -1 and -5 appears twice, once here with the TouchDIM
                // title and once further down with the corridor title, both times with integer 18.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "TDiCorridor-0",
                    GetFeatureTitle(Resources.IDS_TouchDIMSensor),
                    18,
                    "TouchDimVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "TDiCorridor-1",
                    GetFeatureTitle(Resources.IDS_TouchDIMSensor),
                    18,
                    "TouchDimVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "TDiCorridor-5",
                    GetFeatureTitle(Resources.IDS_TouchDIMSensor),
                    18,
                    "TouchDimVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "TDiCorridor-0",
                    GetFeatureTitle(Resources.IDS_CorridorFunctionality),
                    18,
                    "CorridorFunctionalityVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "TDiCorridor-1",
                    GetFeatureTitle(Resources.IDS_CorridorFunctionality),
                    18,
                    "CorridorFunctionalityVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "TDiCorridor-5",
                    GetFeatureTitle(Resources.IDS_CorridorFunctionality),
                    18,
                    "CorridorFunctionalityVM"
                    ));

                // LANVIDOR has no index suffix and, like Astro-0, yields both an AstroDIM entry
                // and a StepDIM entry.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "LANVIDOR",
                    GetFeatureTitle(Resources.IDS_AstroDIM),
                    14,
                    "AstroDimVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "LANVIDOR",
                    GetFeatureTitle(Resources.IDS_StepDIM),
                    15,
                    "StepDim3DIMVM"
                    ));

                // DALIProperty yields this DALI settings entry and, further down, a TunableWhite
                // entry with integer 21.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "DALIProperty",
                    GetFeatureTitle(Resources.IDS_DALISettings),
                    20,
                    "DaliSettingsVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "DALI-DT6-0",
                    GetFeatureTitle(Resources.IDS_DALISettings),
                    20,
                    "DaliSettingsVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "D2D-0",
                    GetFeatureTitle(Resources.IDS_DimToDark),
                    6,
                    "DimToDarkVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "GFM-0",
                    GetFeatureTitle(Resources.IDS_Options),
                    5,
                    "OptionsVM"
                    ));

                // GFM-1 yields both a DimToDark entry and an Options entry, whereas GFM-0 yields
                // only Options.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "GFM-1",
                    GetFeatureTitle(Resources.IDS_DimToDark),
                    6,
                    "DimToDarkVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "GFM-1",
                    GetFeatureTitle(Resources.IDS_Options),
                    5,
                    "OptionsVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "DALI-DT8TW-0",
                    GetFeatureTitle(Resources.IDS_TunableWhite),
                    21,
                    "TunableWhiteVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "TWA-0",
                    GetFeatureTitle(Resources.IDS_TunableWhiteAdvanced),
                    2,
                    "TunableWhiteAdvancedVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "DALIProperty",
                    GetFeatureTitle(Resources.IDS_TunableWhite),
                    21,
                    "TunableWhiteVM"
                    ));

                // Second entry for TWA-0, with integer 4 and the advanced-dimming view model,
                // beside the integer 2 entry above.
                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "TWA-0",
                    GetFeatureTitle(Resources.IDS_TunableWhiteAdvancedDimming),
                    4,
                    "TunableWhiteAdvancedDimmingVM"
                    ));

                subdeviceFeatureList.Add(new SubdeviceFeatureNameMapping<string, string, int, string>
                    (
                    "D2W-0",
                    GetFeatureTitle(Resources.IDS_DimtoWarm),
                    22,
                    "DimToWarmVM"
                    ));

                return subdeviceFeatureList;
            }
        }

        /// <summary>
        /// Pairs of subdevice references. It is a list of pairs rather than a dictionary because
        /// one first element, such as OTConfig-0 or OTConfig-1, appears with several partners, and
        /// some pairs, such as MSK-0 with MSK-0, link a reference to itself. A new list is built on
        /// each read.
        /// </summary>
        public List<KeyValuePair<string, string>> ValidFamilyProgrammingMappingRule
        {
            get
            {
                return new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("Astro-1", "Astro-2"),
                    new KeyValuePair<string, string>("TDiCorridor-0", "TDiCorridor-1"),
                    new KeyValuePair<string, string>("OTConfig-0", "Pwd1-1"),
                    new KeyValuePair<string, string>("OTConfig-1", "OTConfig-2"),
                    new KeyValuePair<string, string>("OTConfig-1", "TF-0"),
                    new KeyValuePair<string, string>("OTConfig-1", "GFM-0"),
                    new KeyValuePair<string, string>("MSK-0", "MSK-0"),
                    new KeyValuePair<string, string>("Pwd1-1", "Pwd1-1"),
                    new KeyValuePair<string, string>("Pwd1-1", "MSK-0"),
                    new KeyValuePair<string, string>("Pwd2-1", "MSK-0"),
                    new KeyValuePair<string, string>("SD-0", "SD-1"),
                    new KeyValuePair<string, string>("OTConfig-0", "OTConfig-1"),
                    new KeyValuePair<string, string>("OTConfig-0", "OTConfig-2"),
                    new KeyValuePair<string, string>("D2D-0", "GFM-1"),
                    new KeyValuePair<string, string>("GFM-0", "GFM-1"),
                    new KeyValuePair<string, string>("OTConfig-1", "GFM-1"),
                    new KeyValuePair<string, string>("OTConfig-2","OTConfig-3")};
            }
        }

        public Dictionary<string, string> MPCPropertyAndActiveRefID
        {
            get
            {
                // Keys take the form subdevice reference, colon, property name. The values are
                // resource strings, so their text depends on the loaded resources.
                return new Dictionary<string, string>
            {
                {
                    "LuminaireInfo-3:LuminaireYearOfManufacture",
                    Resources.IDS_Year
                },
                {
                    "LuminaireInfo-3:LuminaireWeekOfManufacture",
                    Resources.IDS_Week
                },
                {
                    "Bank1:OEMIdentification",
                    Resources.IDS_IdentificationNumber
                }
            };
            }
        }

        public Dictionary<string, string> MPCPropertyAndActiveRefSourceType
        {
            get
            {
                // Uses the same three keys as MPCPropertyAndActiveRefID, so the two dictionaries
                // can be read side by side for one property.
                return new Dictionary<string, string>
                {
                    {
                        "LuminaireInfo-3:LuminaireYearOfManufacture", Resources.IDS_SourceType_Year
                    },
                    {
                        "LuminaireInfo-3:LuminaireWeekOfManufacture",   Resources.IDS_SourceType_Week
                    },
                    {
                        "Bank1:OEMIdentification", Resources.IDS_SystemDateTime
                    }
                };
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Method to Get Output Percentage Value From given Dali File Values.
        /// </summary>
        /// <param name="dalivalue">Dali Value</param>
        /// <returns>OutputValue</returns>
        public static double GetOutputValueFromDali(double dalivalue)
        {
            // Logarithmic curve: output = 10^((dali - 1) * 3 / 253 - 1) percent, rounded to three
            // decimals. Level 1 gives 10^-1 = 0.1, level 254 gives 10^2 = 100, and level 128 gives
            // 10^0.5059, about 3.206. Level 0 is not special-cased here and returns about 0.097;
            // LoadLevelValues shows it as OFF instead.
            return Math.Round((Math.Pow(10, (((dalivalue - 1) * 3) / 253) - 1) * 1000) / 1000, 3);
        }

        ///// <summary>
        ///// This method is used to calculate the schedule times (Sr2,Sr3,Sr4,Sr5) 
        ///// based on the shift values  
        ///// </summary>
        ///// <param name="value">Time Value</param>
        ///// <param name="is4Dim">is  4 Dim case</param>
        ///// <param name="sunSet">SunSet time</param>
        ///// <param name="sunRise">SunRise time</param>
        ///// <param name="dimlength1">DimLength1 time span value</param>
        ///// <param name="dimlength2">DimLength2 time span value</param>
        ///// <param name="dimShift1">DimShift1 time span value</param>
        ///// <param name="dimShift2">DimShift2 time span value</param>
        ///// <param name="virtualMidnight">Virtual time</param>
        ///// <param name="duration23">Duration23 Value</param>
        ///// <param name="duration34">Duration34 Value</param>
        ///// <param name="duration45">Duration45 Value</param>
        ///// <param name="dimStartTimeSpan">DimStartTime Value</param>
        ///// <param name="sr2">out put time SR2</param>
        ///// <param name="sr3">out put time SR3</param>
        ///// <param name="sr4">out put time SR4</param>
        ///// <param name="sr5">out put time SR5</param>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", 
            "*", 
            Justification="This calculation is implemented and tested in phase 1. Hence not changing the code to avoid any other impact")]
        public void CalculateScheduleValues(
            DateTime value,
            bool is4Dim,
            DateTime sunSet,
            DateTime sunRise,
            TimeSpan dimlength1,
            TimeSpan dimlength2,
            TimeSpan dimShift1,
            TimeSpan dimShift2,
            DateTime virtualMidnight,
            TimeSpan duration23,
            TimeSpan duration34,
            TimeSpan duration45,
            TimeSpan dimStartTimeSpan,
            out DateTime sr2,
            out DateTime sr3,
            out DateTime sr4,
            out DateTime sr5)
        {
            // Out parameters must be assigned on every path; both branches below overwrite these
            // defaults.
            sr2 = default(DateTime);
            sr3 = default(DateTime);
            sr4 = default(DateTime);
            sr5 = default(DateTime);
            // If 4 Dim settings are getting generated
            if (is4Dim)
            {
                // In the four-step case the first switch time lies dimStartTimeSpan before virtual
                // midnight. Each later time is the previous unclamped time plus its duration: SR3
                // = reference + duration23, SR4 = SR3 + duration34, SR5 = SR4 + duration45.
                var referenceTime = virtualMidnight.Subtract(dimStartTimeSpan);
                var calSr3 = referenceTime.Add(duration23);
                var calSr4 = calSr3.Add(duration34);

                // AdjustSrValue clamps each time on its own, but the chain is built from unclamped
                // values, so clamping SR3 to sunrise does not move SR4 or SR5.
                sr2 = this.AdjustSrValue(sunSet, sunRise, referenceTime);
                sr3 = this.AdjustSrValue(sunSet, sunRise, referenceTime.Add(duration23));
                sr4 = this.AdjustSrValue(sunSet, sunRise, calSr3.Add(duration34));
                sr5 = this.AdjustSrValue(sunSet, sunRise, calSr4.Add(duration45));
            }
            else
            {
                // Form the Timespan for Dim Settings
                var subDimLength1 = new TimeSpan(dimlength1.Ticks / 2);
                // Halving the dim lengths centres each dim window on virtual midnight plus its
                // shift: SR2 and SR5 bound window 1, SR3 and SR4 bound window 2. Example: midnight
                // at 00:00, both shifts zero, dimlength1 6 h and dimlength2 2 h give SR2 21:00,
                // SR3 23:00, SR4 01:00 and SR5 03:00 before clamping.
                var subDimLength2 = new TimeSpan(dimlength2.Ticks / 2);

                // Set SR Values
                sr2 = this.AdjustSrValue(
                    sunSet,
                    sunRise,
                    virtualMidnight.Add(dimShift1).Subtract(subDimLength1));
                sr3 =
                    this.AdjustSrValue(
                        sunSet,
                        sunRise,
                        virtualMidnight.Add(dimShift2).Subtract(subDimLength2));
                sr4 =
                    this.AdjustSrValue(
                        sunSet,
                        sunRise,
                        virtualMidnight.Add(dimShift2).Add(subDimLength2));
                sr5 =
                    this.AdjustSrValue(
                        sunSet,
                        sunRise,
                        virtualMidnight.Add(dimShift1).Add(subDimLength1));
            }
        }

        ///// <summary>
        ///// Method to Adjust Simulated Sunrise / Sunset Value. 
        ///// </summary>
        ///// <param name="sunSet">Sunset DateTime Value</param>
        ///// <param name="sunRise">SunRise DateTime Value</param>
        ///// <param name="sunRiseValue">Sunrise Value</param>
        ///// <returns>output date time</returns>
        public DateTime AdjustSrValue(DateTime sunSet, DateTime sunRise, DateTime sunRiseValue)
        {
            DateTime result = default(DateTime);
            // Only the time of day is compared here. Dates are checked separately through Day,
            // which compares the day of the month alone.
            var calSunRise = new TimeSpan(sunRiseValue.Hour, sunRiseValue.Minute, sunRiseValue.Second);
            var calsunSet = new TimeSpan(sunSet.Hour, sunSet.Minute, sunSet.Second);
            var calSr1 = new TimeSpan(sunRise.Hour, sunRise.Minute, sunRise.Second);
            // A time earlier in the day than sunset, on sunset's day of the month, is pulled up to
            // sunset on the candidate's date. Example: sunset 18:30 on the 5th and candidate 17:00
            // on the 5th give 18:30 on the 5th.
            if ((calSunRise < calsunSet) && (sunSet.Day == sunRiseValue.Day))
            {
                result = new DateTime(
                    sunRiseValue.Year,
                    sunRiseValue.Month,
                    sunRiseValue.Day,
                    sunSet.Hour,
                    sunSet.Minute,
                    sunSet.Second);
            }
            else if (calSunRise > calSr1 && sunRise.Day == sunRiseValue.Day)
            {
                // A time later in the day than sunrise, on sunrise's day of the month, is pulled
                // back to sunrise. Example: sunrise 06:45 on the 6th and candidate 07:30 on the
                // 6th give 06:45 on the 6th.
                result = new DateTime(
                    sunRiseValue.Year,
                    sunRiseValue.Month,
                    sunRiseValue.Day,
                    sunRise.Hour,
                    sunRise.Minute,
                    sunRise.Second);
            }
            else if (sunRise < sunRiseValue)
            {
                // Fallback using the full DateTime comparison: a candidate after sunrise that the
                // tests above missed, for example one on another day of the month, becomes sunrise
                // itself.
                result = sunRise;
            }
            else
            {
                // Times between sunset and sunrise pass unchanged, for example 02:00 on the 6th
                // with the sunset and sunrise above.
                result = sunRiseValue;
            }

            return result;
        }

        /////// <param name="date">Date Value</param>
        /////// <param name="time">Time Value</param>
        /////// <returns>output date time</returns>
        public DateTime DoubleTimeToDate(DateTime date, double time)
        {
            // Returned as is when the conversion fails, so a failure yields the current time
            // rather than a time on the given date.
            DateTime dateTime = DateTime.Now;
            try
            {
                // A time of NaN (no sunrise or sunset, polar day or night) throws here too.
                var ts = TimeSpan.FromHours(time);
                // Only the hours, minutes and seconds of the span are used, so whole days are
                // dropped: 6.5 gives 06:30:00 and 25.25 gives 01:15:00 on the same date. A
                // negative time gives negative parts, so the DateTime constructor throws
                // ArgumentOutOfRangeException, and the catch below turns that into the current
                // time.
                dateTime = new DateTime(date.Year, date.Month, date.Day, ts.Hours, ts.Minutes, ts.Seconds);
            }
            catch (ArgumentException)
            {
            }

            return dateTime;
        }

        /// <summary>
        /// Method to calculate physical min level value.
        /// </summary>
        /// <param name="minimumRatedDimmingLevel">Minimum Rated Dimming Level</param>
        /// <param name="realMinimumOutputCurrent">Real Minimum Output Current</param>
        /// <param name="operatingCurrent">Operating Current</param>
        /// <param name="isDim2DarkEnabled">Dim2Dark Enabled</param>
        /// <returns>Physical Min Level Value</returns>
        public double CalculatePhysicalMinLevel(double minimumRatedDimmingLevel, double realMinimumOutputCurrent, int operatingCurrent, bool isDim2DarkEnabled)
        {
            // The ratio of real minimum current to operating current is taken in floating point.
            // Example: rated level 1, real minimum 10 and operating current 500 give max(1, 2) =
            // 2.
            if (!isDim2DarkEnabled && operatingCurrent > 0)
            {
                return Math.Max(minimumRatedDimmingLevel, (((realMinimumOutputCurrent / operatingCurrent) * 100)));
            }
            else if (isDim2DarkEnabled && operatingCurrent > 0)
            {
                // With Dim2Dark the rated minimum is ignored, so the same inputs give 2 even when
                // the rated level is higher, such as 5.
                return ((realMinimumOutputCurrent / operatingCurrent) * 100);
            }
            else
            {
                // A zero or negative operating current gives 0 and so is never used as a divisor.
                return 0;
            }
        }

        /// <summary>
        /// Method to calculate physical min level value for multi channel variants.
        /// </summary>
        /// <param name="minimumRatedDimmingLevel">Minimum Rated Dimming Level</param>
        /// <param name="realMinimumOutputCurrent">Real Minimum Output Current</param>
        /// <param name="operatingCurrentCH1">Operating Current For CH1</param>
        /// <param name="operatingCurrentCH2">Operating Current For CH2</param>
        /// <param name="isDim2DarkEnabled">Dim2Dark Enabled</param>
        /// <returns>Physical Min Level Value</returns>
        public double CalculatePhysicalMinLevelForMultipleInstance(double minimumRatedDimmingLevel, double realMinimumOutputCurrent, int operatingCurrentCH1, int operatingCurrentCH2, bool isDim2DarkEnabled)
        {
            // Both channel currents must be positive; otherwise the result is 0 whatever the other
            // inputs are.
            if (operatingCurrentCH1 > 0 && operatingCurrentCH2 > 0)
            {
                if (isDim2DarkEnabled)
                {
                    // The larger percentage comes from the channel with the smaller current.
                    // Example: real minimum 10 with channels 500 and 250 gives max(2, 4) = 4.
                    return Math.Max((realMinimumOutputCurrent / operatingCurrentCH1) * 100, (realMinimumOutputCurrent / operatingCurrentCH2) * 100);
                }
                else
                {
                    // Without Dim2Dark the rated minimum also acts as a floor, so rated 5 with the
                    // example above gives 5.
                    return Math.Max(Math.Max((realMinimumOutputCurrent / operatingCurrentCH1) * 100, (realMinimumOutputCurrent / operatingCurrentCH2) * 100), minimumRatedDimmingLevel);
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds one row per index from minRang up to but not including maxRange. The logarithmic
        /// output comes from GetOutputValueFromDali and the linear output is i * 100 / 254; both
        /// are shortened by GetFormattdValue and stored as invariant-culture text.
        /// </summary>
        public List<T4Tlevel> LoadLevelValues(double minRang, double maxRange)
        {
            List<T4Tlevel> calculatedLevelValues = new List<T4Tlevel>();
            for (double i = minRang; i < maxRange; i++)
            {
                double valueLog = GetOutputValueFromDali(i);
                // Linear scale on which 254 is 100 percent, so level 127 gives 50.
                double valueLinear = (i * 100) / 254;

                // Index 0 is shown as OFF on both scales instead of a number.
                if (i == 0)
                {
                    calculatedLevelValues.Add(new T4Tlevel { Dali = 0, IndexValue = i, LogOutput = "OFF", LinearOutput = "OFF" });

                }
                else if (i == 255)
                {
                    // Index 255 is shown as Mem; it is produced only when maxRange is above 255.
                    calculatedLevelValues.Add(new T4Tlevel { Dali = 255, IndexValue = i, LogOutput = "Mem", LinearOutput = "Mem" });
                }
                else
                {
                    var outputValueLog = GetFormattdValue(valueLog).ToString(CultureInfo.InvariantCulture);
                    var linearOutputValue = GetFormattdValue(valueLinear).ToString(CultureInfo.InvariantCulture);

                    // Example row for index 1: the logarithmic output is 0.1, and the linear
                    // output 100/254 = 0.3937... becomes 0.394 through GetFormattdValue.
                    calculatedLevelValues.Add(new T4Tlevel { Dali = (int)i, IndexValue = i, LogOutput = outputValueLog, LinearOutput = linearOutputValue });

                }
            }

            return calculatedLevelValues;
        }

        /// <summary>
        /// Method to Calculate Output Percentage Value From Dali value.
        /// </summary>
        /// <param name="outputLevel">Dali Value</param>
        /// <returns>OutputValue</returns>
        public byte GetDALIValueFromLevel(double outputLevel)
        {
            decimal outputvalue = Convert.ToDecimal(outputLevel);
            // Inverse of GetOutputValueFromDali: round((log10(level) + 1) * 253/3) + 1, capped at
            // 254; a zero or negative level gives 0. Examples: 100 gives 254, 0.1 gives 1, about
            // 3.206 gives 128, and 200 gives 279 before the cap and 254 after. Levels well below
            // 0.1, such as 0.05, make the expression negative, and Convert.ToByte throws
            // OverflowException for them.
            return outputvalue <= 0 ? Convert.ToByte(0) : Convert.ToByte(Math.Min(254, Math.Round(((Math.Log10(Convert.ToDouble(outputvalue)) + 1) * 84.33333333333333) + 1)));
        }

        /// <summary>
        /// Method to Calculate Output Percentage(Linear) Value From Dali value.
        /// </summary>
        /// <param name="outputLevel">Dali Value</param>
        /// <returns>OutputValue</returns>
        public byte GetDALIValueFromLevelForLinearDimmingCurve(double outputLevel)
        {
            decimal outputvalue = Convert.ToDecimal(outputLevel);
            // Linear inverse: round(254 * level / 100), capped at 254. Examples: 50 gives 127, 100
            // gives 254, 0.1 gives 0. Math.Round rounds halves to even, so a product of exactly
            // 2.5 becomes 2. The decimal copy is used only for the sign test.
            return outputvalue <= 0 ? Convert.ToByte(0) : Convert.ToByte(Math.Min(254, Math.Round((254 * outputLevel) / 100)));
        }

        /// <summary>
        /// Shortens a value for display according to how many digits its integer part has. One
        /// digit keeps two decimals, two digits keep one, three keep none, and values below 1 keep
        /// three: 3.2058 gives 3.21, 12.345 gives 12.3, 100.4 gives 100, and 0.3937 gives 0.394.
        /// Values whose default text has no '.', such as whole numbers like 50, fall through to the
        /// three-decimal format.
        /// </summary>
        public double GetFormattdValue(double values)
        {
            var log = values.ToString().Split('.');
            if (log.Length != 0)
            {
                if (log.Length == 2 && log[0] != "0")
                {
                    var bitLenthOfValues = log[0].Length;
                    if (bitLenthOfValues == 1)
                    {
                        values = Convert.ToDouble(values.ToString("#.##"));
                    }

                    if (bitLenthOfValues == 2)
                    {
                        values = Convert.ToDouble(values.ToString("##.#"));
                    }

                    if (bitLenthOfValues == 3)
                    {
                        // The ### format rounds to a whole number, so 100.6 gives 101.
                        values = Convert.ToDouble(values.ToString("###"));
                    }
                }
                else if (values != 0)
                {
                    // Reached for values below 1 and for values whose text has no '.'. Zero skips
                    // this step and is returned unchanged.
                    values = Convert.ToDouble(values.ToString(".###"));
                }
            }

            return values;
        }

        /// <summary>
        /// Checks that nextStamp comes after value. The AM/PM half of day of each stamp decides
        /// whether the full DateTime comparison applies, and equal stamps are rejected.
        /// </summary>
        public bool ValidateTimeInIncreasingOrder(DateTime value, DateTime nextStamp)
        {
            // Example: 21:00 followed by 02:00 is PM then AM and is accepted whatever the dates.
            // 09:00 followed by 15:00 is AM then PM and is rejected even though it is later.
            if (nextStamp != value)
            {
                // The invariant culture supplies the AM and PM designators that the Contains tests
                // look for. With tt every formatted text holds one of them, so one of the four
                // branches below always returns when the stamps differ.
                string MainTimeStamp = value.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                string NextTimeStamp = nextStamp.ToString("hh:mm tt", CultureInfo.InvariantCulture);

                // If sunset is a PM timestamp and sunrise is also a PM timestamp
                if (MainTimeStamp.Contains("PM") && NextTimeStamp.Contains("PM"))
                {
                    // Sunrise time must be greater than the sunset time.
                    return value < nextStamp;
                }

                // If sunset is a AM timestamp and sunrise is also a AM timestamp
                if (MainTimeStamp.Contains("AM") && NextTimeStamp.Contains("AM"))
                {
                    // Sunrise time must be greater than the sunset time.
                    return value < nextStamp;
                }

                // If sunset is a PM timestamp and sunrise is a AM timestamp
                if (MainTimeStamp.Contains("PM") && NextTimeStamp.Contains("AM"))
                {
                    // Sunrise time can be anytime.
                    return true;
                }

                // If sunset is a AM timestamp and sunrise is a PM timestamp
                if (MainTimeStamp.Contains("AM") && NextTimeStamp.Contains("PM"))
                {
                    // Sunrise time is invalid.
                    return false;
                }
            }

            // Reached only when the two stamps are equal.
            return false;
        }

        /// <summary>
        /// All three stamps must differ, and value must lie between prevStamp and nextStamp once
        /// the AM/PM halves are taken into account. PM-PM-PM and AM-AM-AM need prev &lt; value &lt;
        /// next. PM-AM-AM and AM-AM-PM need only value &lt; next, and PM-PM-AM needs only prev &lt;
        /// value. PM-AM-PM, AM-PM-AM and AM-PM-PM return false.
        /// </summary>
        public bool ValidateTimeInIncreasingOrder(DateTime value, DateTime prevStamp, DateTime nextStamp)
        {
            if (nextStamp != value && value != prevStamp && prevStamp != nextStamp)
            {
                string MainTimeStamp = value.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                string MainPrevTimeStamp = prevStamp.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                string MainNextTimeStamp = nextStamp.ToString("hh:mm tt", CultureInfo.InvariantCulture);

                if (MainTimeStamp.Contains("PM") && MainPrevTimeStamp.Contains("PM") && MainNextTimeStamp.Contains("PM"))
                {
                    return (prevStamp < value) && (value < nextStamp);
                }

                if (MainPrevTimeStamp.Contains("AM") && MainTimeStamp.Contains("AM") && MainNextTimeStamp.Contains("AM"))
                {
                    return (prevStamp < value) && (value < nextStamp);
                }

                // A PM previous stamp with an AM value is read as a step past midnight, so value
                // is compared only with the following stamp.
                if (MainPrevTimeStamp.Contains("PM") && MainTimeStamp.Contains("AM") && MainNextTimeStamp.Contains("AM"))
                {
                    return value < nextStamp;
                }

                // With an AM next stamp, the next time is read as past midnight, so only prev <
                // value is checked.
                if (MainPrevTimeStamp.Contains("PM") && MainTimeStamp.Contains("PM") && MainNextTimeStamp.Contains("AM"))
                {
                    return prevStamp < value;
                }

                if (MainPrevTimeStamp.Contains("AM") && MainTimeStamp.Contains("AM") && MainNextTimeStamp.Contains("PM"))
                {
                    return value < nextStamp;
                }

                if (MainPrevTimeStamp.Contains("PM") && MainTimeStamp.Contains("AM") && MainNextTimeStamp.Contains("PM"))
                {
                    return false;
                }

                if (MainPrevTimeStamp.Contains("AM") && MainTimeStamp.Contains("PM"))
                {
                    if (MainNextTimeStamp.Contains("AM"))
                    {
                        return false;
                    }
                }
            }

            // Reached when any two stamps are equal, and for the AM-PM-PM combination, which no
            // branch above matches.
            return false;
        }

        /// <summary>
        /// Corrects currentTime so that it stays at least requiredTimeStamp from both neighbours.
        /// It returns currentTime when that already holds, a time one step from a neighbour when
        /// that fits, or oldValue when it does not. When the stamps straddle midnight, the negative
        /// difference is wrapped by 24 hours, which assumes all three stamps share a date.
        /// </summary>
        public DateTime ValidateTimeStepIncrement(TimeSpan requiredTimeStamp, DateTime currentTime, DateTime prevStamp, DateTime nextStamp, DateTime oldValue)
        {
            // Declare variable
            TimeSpan adjustedDiffBetweenMainNPrev = new TimeSpan(0, 0, 0, 0, 0);
            TimeSpan adjustedDiffBetweenNextNMain = new TimeSpan(0, 0, 0, 0, 0);

            // Fetch the Current timestamp
            string MainTimeStamp = currentTime.ToString("hh:mm tt", CultureInfo.InvariantCulture);
            string MainPrevTimeStamp = prevStamp.ToString("hh:mm tt", CultureInfo.InvariantCulture);
            string MainNextTimeStamp = nextStamp.ToString("hh:mm tt", CultureInfo.InvariantCulture);

            // Calculate the time difference between current and prevstamp
            TimeSpan diffBetweenMainNPrev = currentTime.Subtract(prevStamp);

            //  Calculate the time difference between the nextstamp and current
            TimeSpan diffBetweenNextNMain = nextStamp.Subtract(currentTime);

            // if the current-prev timestamps are in the same noon session.
            if ((MainPrevTimeStamp.Contains("PM") && MainTimeStamp.Contains("PM") && MainNextTimeStamp.Contains("PM")) || (MainPrevTimeStamp.Contains("AM") && MainTimeStamp.Contains("AM") && MainNextTimeStamp.Contains("AM")))
            {
                // Same half of day: a time too close to the previous stamp snaps to prevStamp plus
                // one step. Example with a 30-minute step: prev 20:00 and current 20:10 give
                // 20:30.
                if (diffBetweenMainNPrev > requiredTimeStamp)
                {
                    if (diffBetweenNextNMain > requiredTimeStamp)
                    {
                        return currentTime;
                    }
                    else
                    {
                        // if the difference between current and prev becomes less then probable timestep, take the old value forward and return it back.
                        if (new TimeSpan(0, diffBetweenMainNPrev.Hours, diffBetweenMainNPrev.Minutes, 0, 0) >= TimeSpan.FromTicks(requiredTimeStamp.Ticks * 2))
                        {
                            // A time too close to the next stamp moves back to one step before
                            // nextStamp. The guard above compares the current-to-previous gap, cut
                            // to whole hours and minutes with days dropped, against twice the
                            // step. Example with a 30-minute step: prev 20:00, current 21:50 and
                            // next 22:00 give 21:30.
                            return nextStamp.Subtract(requiredTimeStamp);
                        }
                        else
                        {
                            // The gap cannot hold the step on both sides, so the edit is undone by
                            // returning oldValue.
                            return oldValue;
                        }
                    }
                }
                else
                {
                    return prevStamp.Add(requiredTimeStamp);
                }
            }

            // if the current-prev timestamps are in different noon session.
            else
            {
                // if the current timestamp and next timestamp are not in the same noon session.
                if (MainPrevTimeStamp.Contains("PM") && MainTimeStamp.Contains("PM") && MainNextTimeStamp.Contains("AM"))
                {
                    // PM, PM, AM: the next stamp lies past midnight. With all three stamps on one
                    // date, next minus current is negative; taking 23 plus its hours and 60 plus
                    // its minutes adds 24 hours back. Example: current 23:00 and next 01:00 on the
                    // same date give -22:00, adjusted to 1 h + 60 min = 2 h.
                    adjustedDiffBetweenMainNPrev = new TimeSpan(0, diffBetweenMainNPrev.Hours, diffBetweenMainNPrev.Minutes, 0, 0);
                    adjustedDiffBetweenNextNMain = new TimeSpan(0, 23 + diffBetweenNextNMain.Hours, (60 + diffBetweenNextNMain.Minutes), 0, 0);
                }

                if (MainPrevTimeStamp.Contains("PM") && MainTimeStamp.Contains("AM") && MainNextTimeStamp.Contains("AM"))
                {
                    // PM, AM, AM: the current stamp is past midnight, so the previous difference
                    // is wrapped the same way. Example: prev 22:00 and current 01:00 on one date
                    // give -21:00, adjusted to 3 h.
                    adjustedDiffBetweenMainNPrev = new TimeSpan(0, 23 + diffBetweenMainNPrev.Hours, (60 + diffBetweenMainNPrev.Minutes), 0, 0);
                    adjustedDiffBetweenNextNMain = new TimeSpan(0, diffBetweenNextNMain.Hours, diffBetweenNextNMain.Minutes, 0, 0);
                }

                // For any other mix, such as AM, AM, PM, neither block above runs and both
                // adjusted gaps stay zero, so with a positive step the method returns prevStamp
                // plus the step.
                if (adjustedDiffBetweenMainNPrev > requiredTimeStamp)
                {
                    if (adjustedDiffBetweenNextNMain > requiredTimeStamp)
                    {
                        return currentTime;
                    }
                    else
                    {
                        // if the difference between current and prev becomes less then probable timestep, take the old value forward and return it back.
                        if (new TimeSpan(0, 23 + diffBetweenMainNPrev.Hours, (60 + diffBetweenMainNPrev.Minutes), 0, 0) >= TimeSpan.FromTicks(requiredTimeStamp.Ticks * 2))
                        {
                            // The guard above always applies the midnight wrap to the
                            // current-to-previous difference, whichever block ran.
                            return nextStamp.Subtract(requiredTimeStamp);
                        }
                        else
                        {
                            return oldValue;
                        }
                    }
                }
                else
                {
                    return prevStamp.Add(requiredTimeStamp);
                }
            }
        }

        /// <summary>
        /// Validation for a switch time that may equal nextStamp. When prev &lt; current &lt;=
        /// next, current is kept if it is at least one step after prev. Otherwise it moves to prev
        /// plus one step if prev and next are more than one step apart, and reverts to oldValue if
        /// not; both inner branches return prev plus the step. Example with a 15-minute step: prev
        /// 22:00, current 22:05 and next 23:00 give 22:15.
        /// </summary>
        public DateTime ValidateTimeStep5Increment(TimeSpan requiredTimeStamp, DateTime currentTime, DateTime prevStamp, DateTime nextStamp, DateTime oldValue)
        {
            DateTime Prev = prevStamp;
            DateTime main = currentTime;
            DateTime Next = nextStamp;
            TimeSpan diffBetweenMainNPrev = main.Subtract(Prev);
            TimeSpan diffBetweenNextNPrev = Next.Subtract(Prev);
            if ((Prev < main) && (main <= Next))
            {
                if (diffBetweenMainNPrev >= requiredTimeStamp)
                {
                    return currentTime;
                }
                else
                {
                    if (diffBetweenNextNPrev >= TimeSpan.FromTicks(requiredTimeStamp.Ticks*2))
                    {
                        return Prev = Prev.Add(requiredTimeStamp);
                    }
                    else
                    {
                        if (diffBetweenNextNPrev > TimeSpan.FromTicks(requiredTimeStamp.Ticks*1))
                        {
                            return Prev.Add(requiredTimeStamp);
                        }

                        return oldValue;
                    }
                }
            }
            else
            {
                // Times outside the prev < current <= next order are returned unchanged; ordering
                // is not enforced here.
                return currentTime;
            }
        }

        /// <summary>
        /// Validation against the following stamp. When prev &lt;= current &lt; next, current is
        /// kept if it lies at least one step before next. Otherwise it moves to next minus one step
        /// if prev and next are at least one step apart, and reverts to oldValue if not;
        /// out-of-order times are returned unchanged. Example with a 15-minute step: prev 20:00,
        /// current 20:55 and next 21:00 give 20:45.
        /// </summary>
        public DateTime ValidateTimeStep2Increment(TimeSpan requiredTimeStamp, DateTime currentTime, DateTime prevStamp, DateTime nextStamp, DateTime oldValue)
        {   // Convert all incomings into dates.
            DateTime Prev = prevStamp;
            DateTime main = currentTime;
            DateTime Next = nextStamp;

            // Form a new datetime and evaluate it
            TimeSpan diffBetweenMainNPrev = Next.Subtract(main);
            // Here diffBetweenMainNPrev holds next minus current, and diffBetweenNextNPrev holds
            // next minus prev.
            TimeSpan diffBetweenNextNPrev = Next.Subtract(Prev);
            if ((Prev <= main) && (main < Next))
            {
                if (diffBetweenMainNPrev >= requiredTimeStamp)
                {
                    return currentTime;
                }
                else
                {
                    // A span of exactly one step is accepted, so next minus one step can equal
                    // prev.
                    if (diffBetweenNextNPrev >= TimeSpan.FromTicks(requiredTimeStamp.Ticks))
                    {
                        return Next.Subtract(requiredTimeStamp);
                    }
                    else
                    {
                        return oldValue;
                    }
                }
            }
            else
            {
                return currentTime;
            }
        }

        /// <summary>
        /// Accepts a dim window from timeValue1 to timeValue2 when it is shorter than 24 hours and
        /// its centre lies within the allowed shift from virtual midnight. Example with
        /// midNightShift 0 (virtual midnight at 00:00 tomorrow): 22:00 today to 04:00 tomorrow is 6
        /// h long and centred at 01:00, a shift of +60 minutes, so it is valid.
        /// </summary>
        public bool ValidateDimLengthandshiftValues(DateTime timeValue1, DateTime timeValue2, int midNightShift)
        {
            var isValid = false;
            var difference = timeValue2.Subtract(timeValue1);
            // Only an upper bound is checked here. A negative length, with timeValue2 before
            // timeValue1, passes this test and is judged by the shift check alone.
            isValid = difference.TotalMinutes < 1440;

            if (isValid)
            {
                // The window length is passed in as the dim length, so the centre used is
                // timeValue1 plus half of it.
                this.IsValidDimShift(timeValue1, ref isValid, difference, midNightShift);
            }

            return isValid;
        }

        /// <summary>
        /// Dim shift is the offset of the window centre from virtual midnight: timeValue plus half
        /// of dimLength, minus GetVirtualMidnight. Example: 22:00 today with a 6-hour length and
        /// midNightShift 30 gives 01:00 tomorrow minus 00:30 tomorrow = +30 minutes.
        /// </summary>
        public TimeSpan GetDimshift(DateTime timeValue, TimeSpan dimLength, int midNightShift)
        {
            var subDimLength = new TimeSpan(dimLength.Ticks / 2);
            var calculatedTimeValue = timeValue.Add(subDimLength);
            var virtualMidnight = this.GetVirtualMidnight(midNightShift);
            return calculatedTimeValue - virtualMidnight;
        }

        /// <summary>
        /// Returns 00:00 of tomorrow's date on the system clock, shifted by midNightShift minutes;
        /// a negative shift moves it before midnight, so -60 gives 23:00 today. Shifts computed
        /// against this value are only meaningful for inputs dated today or tomorrow.
        /// </summary>
        public DateTime GetVirtualMidnight(int midNightShift)
        {
            DateTime tommorrowtime = DateTime.Now;
            tommorrowtime = tommorrowtime.AddDays(1);
            int year = tommorrowtime.Year;

            tommorrowtime = DateTime.Now;
            tommorrowtime = tommorrowtime.AddDays(1);
            int month = tommorrowtime.Month;

            tommorrowtime = DateTime.Now;
            tommorrowtime = tommorrowtime.AddDays(1);
            int date = tommorrowtime.Day;

            var nextDayDate = new DateTime(year, month, date, 0, 0, 0, 0);
            // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, so
            // midNightShift counts minutes.
            var midnightShift = new TimeSpan(0, 0, midNightShift, 0, 0);
            return nextDayDate.Add(midnightShift);
        }

        /// <summary>
        /// Strict ordering on both sides, so a value equal to either neighbour is rejected.
        /// </summary>
        public bool ValidateTBTimeEntryIncreasing(DateTime value, DateTime prevStamp, DateTime nextStamp)
        {
            if (prevStamp < value && value < nextStamp)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same as ValidateTBTimeEntryIncreasing, except that value may equal nextStamp.
        /// </summary>
        public bool ValidateTB5TimeEntryIncreasing(DateTime value, DateTime prevStamp, DateTime nextStamp)
        {
            if (prevStamp < value && value <= nextStamp)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Like the same-half case of ValidateTimeStepIncrement, but it uses full DateTime
        /// differences without AM/PM handling. Its fallback test compares the whole span from prev
        /// to next, cut to hours and minutes with days dropped, against twice the step. Example
        /// with a 30-minute step: prev 20:00, current 21:50 and next 22:00 give 21:30; prev 20:00
        /// and current 20:10 give 20:30.
        /// </summary>
        public DateTime ValidateTBTimeStepIncrement(TimeSpan requiredTimeStamp, DateTime currentTime, DateTime prevStamp, DateTime nextStamp, DateTime oldValue)
        {
            // Calculate the time difference between current and prevstamp
            TimeSpan diffBetweenMainNPrev = currentTime.Subtract(prevStamp);

            //  Calculate the time difference between the nextstamp and current
            TimeSpan diffBetweenNextNMain = nextStamp.Subtract(currentTime);

            // Calculate the time difference between prev and nextstamp
            TimeSpan diffBetweenNextNPrev = nextStamp.Subtract(prevStamp);

            if (diffBetweenMainNPrev > requiredTimeStamp)
            {
                if (diffBetweenNextNMain > requiredTimeStamp)
                {
                    return currentTime;
                }
                else
                {
                    // if the difference between next an prev becomes less then probable timestep, take the old value forward and return it back.
                    if (new TimeSpan(0, diffBetweenNextNPrev.Hours, diffBetweenNextNPrev.Minutes, 0, 0) >= TimeSpan.FromTicks(requiredTimeStamp.Ticks * 2))
                    {
                        return nextStamp.Subtract(requiredTimeStamp);
                    }
                    else
                    {
                        // With a 30-minute step, prev 20:00, current 20:40 and next 20:50 leave a
                        // 50-minute span, under the 60 minutes needed, so oldValue is returned.
                        return oldValue;
                    }
                }
            }
            else
            {
                return prevStamp.Add(requiredTimeStamp);
            }
        }

        /// <summary>
        /// Only the previous stamp constrains this time. A time within one step after prevStamp, or
        /// before it, moves to prevStamp plus the step.
        /// </summary>
        public DateTime ValidateTBTimeStepIncrementTime5(TimeSpan requiredTimeStamp, DateTime currentTime, DateTime prevStamp)
        {
            // Calculate the time difference between current and prevstamp
            TimeSpan diffBetweenMainNPrev = currentTime.Subtract(prevStamp);
            if (diffBetweenMainNPrev > requiredTimeStamp)
            {
                return currentTime;
            }

            return prevStamp.Add(requiredTimeStamp);

        }

        /// <summary>
        /// Black and Gray map to their brushes; every other state maps to red.
        /// </summary>
        public Brush GetColorBasedonPropertyState(PropertyStates propertystate)
        {
            if (propertystate == PropertyStates.Black)
            {
                return Brushes.Black;
            }
            else if (propertystate == PropertyStates.Gray)
            {
                return Brushes.Gray;
            }
            else
            {
                return Brushes.Red;
            }

        }

        /// <summary>
        /// Collects the names of operating modes that have a value, have their dependent properties
        /// in the subdevice, and have a setting whose reference and value equal one of the given
        /// pairs. A mode is added once per matching setting and pair, so its name can appear
        /// several times, and the result is not de-duplicated.
        /// </summary>
        public List<string> GetSupportedDimmingModesForFeature(List<CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>>> operatingModeList, List<DimmingModesPropertyValuePair<string, string>> propertyValuePair)
        {
            List<string> supdimmingModes = new List<string>();
            //// Process of Elimination 1: Operating Mode List In Features From T4T app
            foreach (var dimmingmode in operatingModeList)
            {
                //// Process of Elimination 2: Active Operating Mode List In Device(mpcDevice.ModesCollection)
                if (!string.IsNullOrEmpty(dimmingmode.Value) && dimmingmode.IsDependentPropertiesExistingInSubdevice)
                {

                    //// Process of Elimination 3: Filtering Dimming Mode List in T4T app(Features from T4T app)
                    foreach (var mpcProperty in dimmingmode.Settings)
                    {
                        foreach (var item in propertyValuePair)
                        {
                            // References and values are compared with ordinal, case-sensitive
                            // string equality.
                            if ((mpcProperty.Ref == item.PropertyName) && (mpcProperty.Value == item.Value))
                            {
                                supdimmingModes.Add(dimmingmode.Value);
                            }
                        }
                    }
                }
            }

            return supdimmingModes;
        }

        /// <summary>
        /// Finds the selected operating mode by matching each mode's Value with
        /// SelectedDimmingMode.Value, then reads the group name for the instance from that mode's
        /// modules. Instance 0 reads Global:Group1 and instance 1 reads Global:Group2. Any other
        /// instance leaves the reference null, so only a module whose Ref is null would match.
        /// </summary>
        public string GetGroupNameToBeDisplayedBasedonInstance(FeatureDimmingMode featureDimmingMode, int instanceValue)
        {
            try
            {
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection != null && featureDimmingMode.ModesCollection.Count > 0)
                {

                    // When SelectedDimmingMode is null the predicate is false for every mode, so
                    // the method falls through to an empty string.
                    CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> selectedDimmingmode = featureDimmingMode.ModesCollection.FirstOrDefault(x => featureDimmingMode.SelectedDimmingMode != null && x.Value == featureDimmingMode.SelectedDimmingMode.Value);

                    if (selectedDimmingmode != null && selectedDimmingmode.Modules != null)
                    {

                        string groupnamePropertyToBeCheckedInOperatingModeSection = null;
                        if (instanceValue == 0)
                        {
                            groupnamePropertyToBeCheckedInOperatingModeSection = "Global:Group1";
                        }
                        else if (instanceValue == 1)
                        {
                            groupnamePropertyToBeCheckedInOperatingModeSection = "Global:Group2";
                        }

                        // FirstOrDefault takes the first module with that reference; later modules
                        // with the same reference are ignored.
                        var groupNameElement = selectedDimmingmode.Modules.FirstOrDefault(x => x.Ref == groupnamePropertyToBeCheckedInOperatingModeSection);
                        if (groupNameElement != null)
                        {
                            return groupNameElement.Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; the caller then gets the empty string, the same
                // result as a missing group.
                LogBook.Add(LogCategory.Application, LogType.Error, ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Decides visibility from the selected operating mode. It looks for the property first
        /// among the mode's modules, then among its settings, and shows the feature when that value
        /// converts to an integer above 0. A selected mode without the property hides the feature.
        /// A missing or empty collection, an unmatched selection or a null Modules list shows it. A
        /// value that is not a whole number makes Convert.ToInt32 throw, which is logged and hides
        /// the feature.
        /// </summary>
        public bool IsFeatureDisplyedInUI(FeatureDimmingMode featureDimmingMode, string mpcPropertyPgmName)
        {
            try
            {
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection != null && featureDimmingMode.ModesCollection.Count > 0)
                {
                    CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> selectedDimmingMode = featureDimmingMode.ModesCollection.FirstOrDefault(x => featureDimmingMode.SelectedDimmingMode != null && x.Value == featureDimmingMode.SelectedDimmingMode.Value);
                    if (selectedDimmingMode != null && selectedDimmingMode.Modules != null)
                    {
                        var mpcModes = selectedDimmingMode.Modules.FirstOrDefault(x => x.Ref == mpcPropertyPgmName);
                        if (mpcModes == null && selectedDimmingMode.Settings != null)
                        {
                            mpcModes = selectedDimmingMode.Settings.FirstOrDefault(x => x.Ref == mpcPropertyPgmName);
                        }

                        if (mpcModes != null)
                        {
                            return Convert.ToInt32(mpcModes.Value) > 0;
                        }

                        return false;
                    }

                    return true;
                }

                return true;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the text value of the named reference in the selected operating mode, searching
        /// its modules before its settings. It returns null when there is no collection, no
        /// selected mode, no Modules list or no match; errors are logged and also give null.
        /// </summary>
        public string GetFeatureModuleAndSettingValueBasedonSelectedOperatingMode(FeatureDimmingMode featureDimmingMode, string featureModulePropertyName)
        {
            try
            {
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection != null && featureDimmingMode.ModesCollection.Count > 0)
                {
                    CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> selectedDimmingMode = featureDimmingMode.ModesCollection.FirstOrDefault(x => featureDimmingMode.SelectedDimmingMode != null && x.Value == featureDimmingMode.SelectedDimmingMode.Value);
                    if (selectedDimmingMode != null && selectedDimmingMode.Modules != null)
                    {
                        var moduleValue = selectedDimmingMode.Modules.FirstOrDefault(x => x.Ref == featureModulePropertyName.ToString());
                        if (moduleValue != null)
                        {
                            return moduleValue.Value;
                        }
                        else if (selectedDimmingMode.Settings != null)
                        {
                            var settingValue = selectedDimmingMode.Settings.FirstOrDefault(x => x.Ref == featureModulePropertyName.ToString());
                            if (settingValue != null)
                            {
                                return settingValue.Value;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// True only when the selected operating mode has a Global:Instances module whose value is
        /// above 1, such as 2. A value of 1, a missing module, a missing selection or a non-numeric
        /// value (logged) all give false.
        /// </summary>
        public bool CheckIfFeatureSupportsMultipleInstanceBasedonSelectedOperatingMode(FeatureDimmingMode featureDimmingMode)
        {
            try
            {
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection != null && featureDimmingMode.ModesCollection.Count > 0)
                {
                    CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> selectedDimmingMode = featureDimmingMode.ModesCollection.FirstOrDefault(x => featureDimmingMode.SelectedDimmingMode != null && x.Value == featureDimmingMode.SelectedDimmingMode.Value);
                    if (selectedDimmingMode != null && selectedDimmingMode.Modules != null)
                    {
                        var globalInstances = selectedDimmingMode.Modules.FirstOrDefault(x => x.Ref == "Global:Instances");
                        if (globalInstances != null)
                        {
                            return Convert.ToInt32(globalInstances.Value) > 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Every pair must be matched by some setting with the same reference and value; the order
        /// of either list does not matter. An empty pair list gives true, because All over no items
        /// is true.
        /// </summary>
        public bool IsDimmingModeSettingIsMatchedwithGivenSettingValue(List<DimmingModesPropertyValuePair<string, string>> propertytobechecked, List<MPCModeSetting> listofOperatingModeSetting)
        {
            List<bool> isValues = new List<bool>();
            foreach (DimmingModesPropertyValuePair<string, string> item in propertytobechecked)
            {
                isValues.Add(listofOperatingModeSetting.Any(x => x.Ref == item.PropertyName && x.Value == item.Value));
            }

            return isValues.All(x => x);
        }

        /// <summary>
        /// Method to Display the Value for 'DALISettingsType' based on the selected operating mode in 'DaliSet:Mode'.
        /// treated as if and only if Mode = 1, means Basic DALILevel will be returned value.
        /// treated as if and only if Mode = 2, means DALISingleInstanceWithCCTValues.
        /// treated as if and only if Mode = 3, means DALIInstance1 nad DALIInstance2.
        /// treated as if and only if Mode = 0, means not supported; any other value means invalid entry.
        /// if no selected dimming mode or no DaliSet:Mode module is found, ModuleNotReferredInOperatingModes will be returned. 
        /// </summary>
        /// <param name="featureDimmingMode">FeatureDimmingMode</param>
        /// <returns>DaliSettingsType</returns>
        public DaliSettingsType DisplayDaliSettingsFeatureValuesBasedOnSelectedOperatingMode(FeatureDimmingMode featureDimmingMode)
        {
            // The module value is compared as exact text with 1, 2, 3 and 0, so forms such as 01
            // or a value with surrounding spaces count as Invalid.
            string daliSettingModuleName = "DaliSet:Mode";
            try
            {
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection != null && featureDimmingMode.ModesCollection.Count > 0)
                {
                    CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> selectedDimmingMode = featureDimmingMode.ModesCollection.FirstOrDefault(x => featureDimmingMode.SelectedDimmingMode != null && x.Value == featureDimmingMode.SelectedDimmingMode.Value);
                    if (selectedDimmingMode != null && selectedDimmingMode.Modules != null)
                    {
                        var daliSetModeValue = selectedDimmingMode.Modules.FirstOrDefault(x => x.Ref == daliSettingModuleName);
                        if (daliSetModeValue != null)
                        {
                            if (daliSetModeValue.Value == 1.ToString())
                            {
                                return DaliSettingsType.Basic;
                            }
                            else if (daliSetModeValue.Value == 2.ToString())
                            {
                                return DaliSettingsType.SingleInstanceWithCCTMode;
                            }
                            else if (daliSetModeValue.Value == 3.ToString())
                            {
                                return DaliSettingsType.MultipleInstanceWithoutCCTMode;
                            }
                            else if (daliSetModeValue.Value == 0.ToString())
                            {
                                return DaliSettingsType.NotSupported;
                            }
                            else
                            {
                                return DaliSettingsType.Invalid;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, and the method falls through to
                // ModuleNotReferredInOperatingModes, the same result as a missing module.
                LogBook.Add(LogCategory.Application, LogType.Error, ex.Message);
            }

            return DaliSettingsType.ModuleNotReferredInOperatingModes;
        }

        /// <summary>
        /// Method to Display the Value for 'TouchDIM' based on the selected operating mode in 'TouchSensor:Type'.
        /// treated as if and only if Type = 1, means SingleWhiteChannel.
        /// treated as if and only if Type = 3, means Tunable CCT control.
        /// treated as if and only if Type = 2, means Independent Dedicated White Channel 1 and Independent Dedicated White Channel 2.
        /// in all other cases SingleInstanceWithoutCCTMode will be returned. 
        /// </summary>
        /// <param name="featureDimmingMode">FeatureDimmingMode</param>
        /// <param name="touchDIMModuleName">TouchDIM module name</param>
        /// <returns>TouchDIMType</returns>
        public TouchDIMType GetTouchDIMTypeToBeDisplayedInUIBasedOnSelectedOperatingMode(FeatureDimmingMode featureDimmingMode, string touchDIMModuleName)
        {
            try
            {
                // A null or blank module name skips the lookup, and any error (logged below) ends
                // the same way; both give SingleInstanceWithoutCCTMode.
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection != null && featureDimmingMode.ModesCollection.Count > 0 && !string.IsNullOrWhiteSpace(touchDIMModuleName))
                {
                    CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> selectedDimmingMode = featureDimmingMode.ModesCollection.FirstOrDefault(x => featureDimmingMode.SelectedDimmingMode != null && x.Value == featureDimmingMode.SelectedDimmingMode.Value);
                    if (selectedDimmingMode != null && selectedDimmingMode.Modules != null)
                    {
                        var touchDIMModule = selectedDimmingMode.Modules.FirstOrDefault(x => x.Ref == touchDIMModuleName);
                        if (touchDIMModule != null)
                        {
                            // Value 1 and the fallback give the same result, so the return value
                            // cannot tell a missing module from type 1.
                            if (touchDIMModule.Value == "1")
                            {
                                return TouchDIMType.SingleInstanceWithoutCCTMode;
                            }
                            else if (touchDIMModule.Value == "3")
                            {
                                return TouchDIMType.SingleInstanceWithCCTMode;
                            }
                            else if (touchDIMModule.Value == "2")
                            {
                                return TouchDIMType.MultipleInstanceWithoutCCTMode;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, ex.Message);
            }

            return TouchDIMType.SingleInstanceWithoutCCTMode;
        }

        /// <summary>
        /// Same group-name lookup as GetGroupNameToBeDisplayedBasedonInstance, but on an MPCMode
        /// passed in directly. It has no error handling and returns null instead of an empty string
        /// when nothing is found.
        /// </summary>
        public string GroupNameToBeDiaplayedBasedonInstanceValue(int instanceValue, MPCMode mpcMode)
        {
            if (mpcMode != null && mpcMode.Modules != null)
            {
                string groupnamePropertyToBeCheckedInOperatingModeSection = null;
                if (instanceValue == 0)
                {
                    groupnamePropertyToBeCheckedInOperatingModeSection = "Global:Group1";
                }
                else if (instanceValue == 1)
                {
                    groupnamePropertyToBeCheckedInOperatingModeSection = "Global:Group2";
                }

                var groupNameElement = mpcMode.Modules.FirstOrDefault(x => x.Ref == groupnamePropertyToBeCheckedInOperatingModeSection);
                if (groupNameElement != null)
                {
                    return groupNameElement.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Method to check whether the given operating mode is one of the supported dimming modes.
        /// </summary>
        /// <param name="operatingModeName">Operating mode name</param>
        /// <param name="supportedDimmingModes">Supported dimming modes</param>
        /// <returns>returns true or false</returns>
        public bool ValidateRulesToEnableFeature(string operatingModeName, List<string> supportedDimmingModes)
        {
            // Exact, case-sensitive name match; a null list makes Any throw ArgumentNullException.
            return supportedDimmingModes.Any(x => x == operatingModeName);
        }

        /// <summary>
        /// Method to Check whether there is a matched pair For OEM PGM Or ConfigurationLock PGM
        /// Features List Contains FeatureConfigurationLock and FeatureOEM.
        /// </summary>
        /// <param name="luminaireConfiguration">Luminaire configuration</param>
        /// <param name="programmingMode">Programming mode</param>
        /// <returns>bool</returns>
        public bool IsOemOrConfigLockFeatureSupportedAndSelectedForProgramming(ILuminaire luminaireConfiguration, ApplicationConstants.ProgrammingModes programmingMode)
        {
            // The result is carried across ECG descriptions. A qualifying description sets it true
            // and moves on, and a disqualifying one sets it false and stops the loop. Descriptions
            // that are not being programmed, have no features, or have neither feature leave it
            // unchanged. So the method returns true only when at least one description qualifies
            // and none disqualifies.
            bool isOEmSupportedinBootCellFeatureSupported = false;
            //// Returns true, 
            //// 1. Only if the ECGFeatura Has FeatureOEM value and it is enabled for programming and OEMCode is not 0000.
            //// 2. if the Above not applicable then, Returns true, only if the ECGFeatura Has ConfigurationLock value and it is enabled for programming and mastertkey is not 0000.
            //// 3. Luminaires does not contain either OEM (or) ConfigurationLock, will return False.
            foreach (var eachECGDescription in luminaireConfiguration.ECGDescriptions)
            {
                if (eachECGDescription.IsProgramming)
                {
                    if (eachECGDescription.Features != null)
                    {
                        // When a description has both features, the OEM feature decides and the
                        // configuration-lock feature is not examined.
                        FeatureBase eachOEMFeature = eachECGDescription.Features.Where(x => x is FeatureOEM).FirstOrDefault();
                        FeatureBase eachConfigurationLockFeature = eachECGDescription.Features.Where(x => x is FeatureConfigurationLock).FirstOrDefault();
                        if (eachOEMFeature != null)
                        {
                            //// Check for ProgrammingCondition
                            if (eachOEMFeature.Programming)
                            {
                                if (((FeatureOEM)eachOEMFeature).Code != null)
                                {
                                    // A code of 0000 or 0 counts as no code to program. Example:
                                    // an OEM feature with Programming set and code 1234 qualifies,
                                    // while code 0000 makes the whole result false.
                                    if (((FeatureOEM)eachOEMFeature).Code.Value == "0000" || ((FeatureOEM)eachOEMFeature).Code.Value == "0")
                                    {
                                        isOEmSupportedinBootCellFeatureSupported = false;
                                        break;
                                    }
                                    else
                                    {
                                        isOEmSupportedinBootCellFeatureSupported = true;
                                        continue;
                                    }
                                }
                                else
                                {
                                    isOEmSupportedinBootCellFeatureSupported = false;  //// Has Feature OEM but no programming codes to program
                                    break;
                                }
                            }
                            else
                            {
                                isOEmSupportedinBootCellFeatureSupported = false;   //// Has Feature OEM but no programming fields to program
                                break;
                            }
                        }
                        else if (eachConfigurationLockFeature != null)  //// if oem not found find for ConfigurationLock
                        {
                            if (eachConfigurationLockFeature.Programming)
                            {
                                // The key checked depends on the programming mode: the master key
                                // in User mode, the service key in Service mode. Any other mode,
                                // or a null key for the current mode, disqualifies the
                                // description.
                                if (programmingMode == ApplicationConstants.ProgrammingModes.User && ((FeatureConfigurationLock)eachConfigurationLockFeature).MasterKey != null)      //// Programming Mode - User and MasterKey is not null
                                {
                                    // Both 0x00000000 and 0 count as an unset key.
                                    if (((FeatureConfigurationLock)eachConfigurationLockFeature).MasterKey.Value == "0x00000000" || ((FeatureConfigurationLock)eachConfigurationLockFeature).MasterKey.Value == "0")
                                    {
                                        isOEmSupportedinBootCellFeatureSupported = false;
                                        break;
                                    }
                                    else
                                    {
                                        isOEmSupportedinBootCellFeatureSupported = true;
                                        continue;
                                    }
                                }
                                else if (programmingMode == ApplicationConstants.ProgrammingModes.Service && ((FeatureConfigurationLock)eachConfigurationLockFeature).ServiceKey != null)     //// Programming Mode - Service and ServiceKey has to be validated.
                                {
                                    if (((FeatureConfigurationLock)eachConfigurationLockFeature).ServiceKey.Value == "0x00000000" || ((FeatureConfigurationLock)eachConfigurationLockFeature).ServiceKey.Value == "0")
                                    {
                                        isOEmSupportedinBootCellFeatureSupported = false;
                                        break;
                                    }
                                    else
                                    {
                                        isOEmSupportedinBootCellFeatureSupported = true;
                                        continue;
                                    }
                                }
                                else
                                {
                                    isOEmSupportedinBootCellFeatureSupported = false;  //// Has Feature ConfigurationLock but no key to program
                                    break;
                                }
                            }
                            else
                            {
                                isOEmSupportedinBootCellFeatureSupported = false;     //// Has Feature ConfigurationLock but no programming fields to program
                                break;
                            }
                        }
                    }
                }
            }

            return isOEmSupportedinBootCellFeatureSupported;
        }

        /// <summary>
        /// Returns false only when the property names a non-blank write permission that appears in
        /// the given list of insufficient permissions. A blank permission or a null list always
        /// permits.
        /// </summary>
        public bool GetIsPermittedToProgramValue(MPCProperty property, List<string> listofInSufficientPermissionValueofECGDescription)
        {
            if (!string.IsNullOrWhiteSpace(property.PermissionWrite) && listofInSufficientPermissionValueofECGDescription != null && listofInSufficientPermissionValueofECGDescription.Any(x => x == property.PermissionWrite))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides whether a loaded ECG description may be programmed onto the connected ECG using
        /// the compatibility database, and fills matchingFamilyECGDetails with every device of the
        /// chosen hardware variant. Only single-channel luminaire configurations are considered;
        /// otherwise the result is false with a null list. Within a family, both the connected
        /// device and the loaded description must match a device by GTIN and firmware major
        /// version.
        /// </summary>
        public bool IsCompatibleMatchFoundToProgramECG(ECGDescription loadedEcgDescription, ECGDetails connnectedEcgDetails, bool disableFamilyProgrammingOptionIsChecked, out List<ECGDetails> matchingFamilyECGDetails)
        {
            bool isCompatible = false;
            matchingFamilyECGDetails = null;

            try
            {
                ECGCompatibility deviceCompatibilityInformation = Instance.DeviceCompatibilityInformation;
                // Instance is the same object as this, since the private constructor lets only the
                // singleton be created.
                if (deviceCompatibilityInformation != null && this.LuminaireConfigurationMultiplicity == ApplicationConstants.MultiplicityType.Single_Channel)
                {
                    // The loop does not stop at the first matching family. If several families
                    // match, the list built for the last one replaces earlier lists, while
                    // isCompatible stays true.
                    foreach (Family family in deviceCompatibilityInformation.Families.ListofFamily)
                    {
                        if (
                            family.ListofGeneration.Any(
                                x =>
                                x.ListofHWVariants.Any(
                                    y => y.ListofDevice.Any(z => this.IsECGDetailsMatchingWithDeviceDatabase(z, connnectedEcgDetails)))))
                        {
                            if (family.ListofGeneration.Any(
                                x =>
                                x.ListofHWVariants.Any(
                                    y => y.ListofDevice.Any(z => this.IsECGDescriptionMatchingWithDeviceDatabase(z, loadedEcgDescription)))))
                            {
                                // With family programming disabled, the connected device and the
                                // loaded description must sit in the same hardware variant. The
                                // query yields that variant once per matching device pair, and
                                // FirstOrDefault takes the first.
                                if (disableFamilyProgrammingOptionIsChecked)
                                {
                                    var matchingHwVariant = (from hwVariant in
                                                                 (from generation in family.ListofGeneration
                                                                  from hwVariant in generation.ListofHWVariants
                                                                  select hwVariant)
                                                             from connecteddevice in hwVariant.ListofDevice.Where(x => this.IsECGDetailsMatchingWithDeviceDatabase(x, connnectedEcgDetails))
                                                             from loadedECGDevice in hwVariant.ListofDevice.Where(x => this.IsECGDescriptionMatchingWithDeviceDatabase(x, loadedEcgDescription))
                                                             select hwVariant).FirstOrDefault();

                                    if (matchingHwVariant != null)
                                    {
                                        isCompatible = true;
                                        matchingFamilyECGDetails = new List<ECGDetails>();
                                        foreach (Device matchingDeviceinFamily in matchingHwVariant.ListofDevice)
                                        {
                                            matchingFamilyECGDetails.Add(
                                                this.GetMatchingFamilyECGDetailsAfterAppropriateConversion(
                                                    matchingDeviceinFamily,
                                                    matchingHwVariant.HWVariantsType,
                                                    connnectedEcgDetails));
                                        }
                                    }
                                }
                                else // If Disable Family Programming is not Checked
                                {
                                    // With family programming allowed, the variant is the first
                                    // one in the family that holds the connected device, even when
                                    // the loaded description matches a device in another variant
                                    // of the same family.
                                    var matchingHwVariant = (from generation in family.ListofGeneration
                                                             from hwvariant in generation.ListofHWVariants
                                                             from device in hwvariant.ListofDevice.Where(x => this.IsECGDetailsMatchingWithDeviceDatabase(x, connnectedEcgDetails))
                                                             select hwvariant).FirstOrDefault();

                                    if (matchingHwVariant != null)
                                    {
                                        matchingFamilyECGDetails = new List<ECGDetails>();
                                        isCompatible = true;
                                        foreach (Device matchingDeviceinFamily in matchingHwVariant.ListofDevice)
                                        {
                                            matchingFamilyECGDetails.Add(
                                                this.GetMatchingFamilyECGDetailsAfterAppropriateConversion(
                                                    matchingDeviceinFamily,
                                                    matchingHwVariant.HWVariantsType,
                                                    connnectedEcgDetails));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error, such as a database entry whose GTIN or version text cannot be
                // converted, is logged and reported as incompatible. matchingFamilyECGDetails
                // keeps whatever was assigned before the error.
                LogBook.Add(LogCategory.General, LogType.Error, ex.Message);
                isCompatible = false;
            }

            return isCompatible;
        }

        /// <summary>
        /// Returns the first generation, across all families, that holds a device with the
        /// description's GTIN and firmware major version as text; no match gives null. There is no
        /// null guard, so DeviceCompatibilityInformation and its Families must be set before
        /// calling.
        /// </summary>
        public Generation GetMatchingGenerationBasedonECGDescription(ECGDescription ecgDescription)
        {
            return (from family in Instance.DeviceCompatibilityInformation.Families.ListofFamily
                    from generation in family.ListofGeneration
                    from hwvariant in generation.ListofHWVariants
                    from device in
                        hwvariant.ListofDevice.Where(
                            deviceDatabaseData =>
                            deviceDatabaseData.GTIN == ecgDescription.MetaData.GTIN.ToString()
                            && deviceDatabaseData.FW_Major == ecgDescription.MetaData.FW_Major.ToString())
                    select generation).FirstOrDefault();
        }

        /// <summary>
        /// Same search keyed on a connected ECG's details. FWVersion is numeric, so its ToString
        /// text, which depends on the current culture, must equal the stored FW_Major text exactly:
        /// 3 matches "3" but not "3.0".
        /// </summary>
        public Generation GetMatchingGenerationBasedonECGDetails(ECGDetails ecgDetails)
        {
            return (from family in Instance.DeviceCompatibilityInformation.Families.ListofFamily
                    from generation in family.ListofGeneration
                    from hwvariant in generation.ListofHWVariants
                    from device in
                        hwvariant.ListofDevice.Where(
                            deviceDatabaseData =>
                            deviceDatabaseData.GTIN == ecgDetails.GTIN.ToString()
                            && deviceDatabaseData.FW_Major == ecgDetails.FWVersion.ToString())
                    select generation).FirstOrDefault();
        }

        /// <summary>
        /// Unlike the generation and variant lookups by details, this one also requires the
        /// hardware major version to match, and it returns the device record itself.
        /// </summary>
        public Device GetMatchingDeviceBasedonECGDetails(ECGDetails ecgDetails)
        {
            return (from family in Instance.DeviceCompatibilityInformation.Families.ListofFamily
                    from generation in family.ListofGeneration
                    from hwvariant in generation.ListofHWVariants
                    from device in
                        hwvariant.ListofDevice.Where(
                            deviceDatabaseData =>
                            deviceDatabaseData.GTIN == ecgDetails.GTIN.ToString()
                            && deviceDatabaseData.FW_Major == ecgDetails.FWVersion.ToString()
                            && deviceDatabaseData.HW_Major == ecgDetails.HWVersion.ToString())
                    select device).FirstOrDefault();
        }

        /// <summary>
        /// Returns the hardware variant holding the first device that matches GTIN and firmware
        /// major version. Hardware version is not compared here, whereas
        /// GetMatchingHWVariantBasedonECGDescription compares it.
        /// </summary>
        public HWVariants GetMatchingHWVariantBasedonECGDetails(ECGDetails ecgDetails)
        {
            return (from family in Instance.DeviceCompatibilityInformation.Families.ListofFamily
                    from generation in family.ListofGeneration
                    from hwvariant in generation.ListofHWVariants
                    from device in
                        hwvariant.ListofDevice.Where(
                            deviceDatabaseData =>
                            deviceDatabaseData.GTIN == ecgDetails.GTIN.ToString()
                            && deviceDatabaseData.FW_Major == ecgDetails.FWVersion.ToString())
                    select hwvariant).FirstOrDefault();
        }

        /// <summary>
        /// Matches GTIN, firmware major and hardware major taken from the description's metadata.
        /// </summary>
        public HWVariants GetMatchingHWVariantBasedonECGDescription(ECGDescription ecgDescription)
        {
            return (from family in Instance.DeviceCompatibilityInformation.Families.ListofFamily
                    from generation in family.ListofGeneration
                    from hwvariant in generation.ListofHWVariants
                    from device in
                        hwvariant.ListofDevice.Where(
                            deviceDatabaseData =>
                            deviceDatabaseData.GTIN == ecgDescription.MetaData.GTIN.ToString()
                            && deviceDatabaseData.FW_Major == ecgDescription.MetaData.FW_Major.ToString()
                            && deviceDatabaseData.HW_Major == ecgDescription.MetaData.HW_Major.ToString())
                    select hwvariant).FirstOrDefault();
        }

        /// <summary>
        /// Precondition: We will consider a scenario where GTIN and FW version will be same for all User,Service in EACT and DAXE
        /// </summary>
        /// <param name="detectedECGdetails">ECG Device Details</param>
        /// <param name="matchingFamilyECGDetails">List of matching Details which are compatible with connected device</param>
        /// <returns>if the conditions match based on the data base, returns true</returns>
        public bool IsCompatibleMatchFoundForReadingFromECG(ECGDetails detectedECGdetails, out List<ECGDetails> matchingFamilyECGDetails)
        {
            // Takes the first hardware variant anywhere in the database that holds a device with
            // the detected GTIN and firmware major version, and lists every device of that
            // variant. Unlike the programming check, multiplicity is not consulted. A null detail
            // or a missing database gives false.
            ECGDetails ecgDet = detectedECGdetails;
            bool isCompatible = false;
            matchingFamilyECGDetails = null;

            try
            {
                if (ecgDet != null)
                {
                    if (this.DeviceCompatibilityInformation != null && this.DeviceCompatibilityInformation.Families != null)
                    {
                        var matchingFamily = (from family in this.DeviceCompatibilityInformation.Families.ListofFamily
                                              from generation in family.ListofGeneration
                                              from hwvariant in generation.ListofHWVariants
                                              from device in
                                                  hwvariant.ListofDevice.Where(
                                                      devicex =>
                                                      devicex.FW_Major == ecgDet.FWVersion.ToString()
                                                      && devicex.GTIN == ecgDet.GTIN.ToString())
                                              select hwvariant).FirstOrDefault();

                        if (matchingFamily != null)
                        {
                            if (matchingFamilyECGDetails == null)
                            {
                                matchingFamilyECGDetails = new List<ECGDetails>();
                            }

                            isCompatible = true;
                            foreach (Device matchingDeviceinFamily in matchingFamily.ListofDevice)
                            {
                                // Each entry copies the detected ECG's interface type and parses
                                // the stored versions with the invariant culture. DeviceType is
                                // not set here, unlike in
                                // GetMatchingFamilyECGDetailsAfterAppropriateConversion.
                                matchingFamilyECGDetails.Add(new ECGDetails
                                {
                                    BasicCode = matchingDeviceinFamily.BasicCode,
                                    HWVersion =
                                                                float.Parse(
                                                                matchingDeviceinFamily.HW_Major,
                                                                CultureInfo.InvariantCulture.NumberFormat),
                                    FWVersion =
                                                                float.Parse(
                                                                matchingDeviceinFamily.FW_Major,
                                                                CultureInfo.InvariantCulture.NumberFormat),
                                    GTIN =
                                                                Convert.ToUInt64(
                                                                matchingDeviceinFamily.GTIN),
                                    InterfaceType = ecgDet.InterfaceType
                                });
                            }

                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, ex.Message);
            }

            return isCompatible;
        }

        /// <summary>
        /// Method to get the current week of the year, and year.
        /// </summary>
        /// <param name="currentYear">out the year</param>
        /// <param name="currentWeek">out the week</param>
        public void GetCurrentDateOfTheSystem(out int currentYear, out int currentWeek)
        {
            // Two-digit year, in the range 0 to 99.
            currentYear = Convert.ToInt16(DateTime.Today.ToString("yy"));
            // Rebuilds today's date at midnight from its parts.
            var systemDate = new DateTime(DateTime.Today.Year, Convert.ToInt16(DateTime.Today.ToString("MM")), Convert.ToInt16(DateTime.Today.ToString("dd")));
            CultureInfo cultureInfo = CultureInfo.CurrentCulture;
            // Week numbers come from the current culture's calendar. Week 1 is the week that
            // contains the first of January, weeks start on Monday, and late-December dates can
            // reach week 53 or 54.
            currentWeek = cultureInfo.Calendar.GetWeekOfYear(systemDate, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }

        public string GetCurrentDateAndTime()
        {
            // Twelve digits in the order seconds, minutes, hours, day, month, two-digit year.
            return DateTime.Now.ToString("ssmmHHddMMyy");
        }

        /// <summary>
        /// Splits the ID on '-' and cuts each block into two-character pieces, with a trailing
        /// single character when the block length is odd. Each piece is read as hexadecimal and the
        /// pieces are added. Example: A1B2-C3 gives 161 + 178 + 195 = 534, and a block ABC gives
        /// 0xAB + 0xC = 183. A piece that is not hexadecimal makes int.Parse throw FormatException.
        /// </summary>
        public int GetSumOfMachineID(string machineID)
        {
            List<string> stringlist = new List<string>();

            // Split the machine id into its blocks.
            // Break every block into segments of 2 characters
            // Store it as a list of strings

            foreach (string blockString in machineID.Split('-'))
            {
                List<string> localstringList = new List<string>();
                // The range count is half the block length rounded up, so the last piece of an
                // odd-length block is one character long.
                var x = Enumerable.Range(0, blockString.Length / 2 + (blockString.Length % 2 == 0 ? 0 : 1)).Select(i => blockString.Substring(i * 2, i * 2 + 2 > blockString.Length ? 1 : 2)).ToList();
                localstringList.AddRange(x);
                stringlist.AddRange(localstringList);
            }

            int machineIdSum = Enumerable.ToList(stringlist.Select(x => int.Parse(x, NumberStyles.HexNumber))).Sum();
            return machineIdSum;
        }

        public int ConvertLOTMinToKh(int value)
        {
            // Integer division by 60000, so 60000 minutes (1000 hours) and 119999 minutes both
            // give 1; the remainder is dropped.
            return value / 60000;
        }

        public int ConvertLOTKhToMin(int value)
        {
            // Inverse of ConvertLOTMinToKh; inputs above 35791 give a product beyond the int
            // range.
            return value * 60000;
        }

        /// <summary>
        /// Builds a license key from a feature ID, an expiry date and this machine's ID. An MD5
        /// hash of those values together with a fixed text is Base64-encoded, and its first ten
        /// characters follow the two-digit feature ID and the four-digit expiry month and year. The
        /// result is split into groups of four joined by '-'. Any parse or conversion error is
        /// logged and yields an empty string.
        /// </summary>
        public string GenerateLicenseKeyBasedOnFeatureDetails(string featureID, string featureExpireDate)
        {
            try
            {
                string companyName = "SYROVIO";
                string finalPair = string.Empty;
                string selectedFeatureExpiryDate = string.Empty;
                // The date must have the form dd-MMM-yyyy; the month abbreviation is parsed in the
                // current culture because the provider is null.
                DateTime expiryDate = DateTime.ParseExact(featureExpireDate, "dd-MMM-yyyy", null);
                // Two-digit month followed by the last two digits of the year, four characters in
                // all.
                selectedFeatureExpiryDate = expiryDate.Date.Month.ToString("00") + expiryDate.Date.Year.ToString().Substring(2, 2);
                // Feature IDs below 100 are zero-padded to two digits, so 7 becomes 07; the
                // machine ID comes from ApplicationHelper.GetMachineId.
                finalPair = Convert.ToInt32(featureID).ToString("00") + selectedFeatureExpiryDate + companyName + ApplicationHelper.GetMachineId();
                // A 16-byte MD5 digest gives 24 Base64 characters, so taking the first ten never
                // runs past the end.
                string key = Convert.ToBase64String(ComputeMD5Hash(Encoding.UTF8.GetBytes(finalPair)));
                // With a two-digit ID the key has 2 + 4 + 10 = 16 characters.
                key = Convert.ToInt32(featureID).ToString("00") + selectedFeatureExpiryDate + key.Substring(0, 10);
                // Inserts '-' after every four characters and removes the trailing one, so 16
                // characters become four groups. A three-digit feature ID gives 17 characters and
                // a last group of one.
                key = Regex.Replace(key, ".{4}", "$0-").TrimEnd('-');
                return key;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, ex.Message);
            }

            return string.Empty;
        }

        public string HandleFlexnetResponse(ApplicationConstants.FlexeraLicensingErrorCodes felxeraLicensingErrorCodes)
        {
            // Maps each licensing error code to the message shown to the user; codes not listed
            // fall through to an empty string.
            switch (felxeraLicensingErrorCodes)
            {
                case ApplicationConstants.FlexeraLicensingErrorCodes.ActivationSucceeded:
                    return "The license key has been successfully activated.";

                case ApplicationConstants.FlexeraLicensingErrorCodes.LicenseServerAccessFailed:
                    return "Licensing error: no connection to license server possible!";

                case ApplicationConstants.FlexeraLicensingErrorCodes.HandshakeFailed:
                    return "Licensing error: Internet connection is required to validate license!";

                case ApplicationConstants.FlexeraLicensingErrorCodes.AcquisitionFailed:
                    return "Licensing Error: Error occurred while acquiring license";

                case ApplicationConstants.FlexeraLicensingErrorCodes.InvalidCDKey:
                    return "The license key you entered is invalid.";

                case ApplicationConstants.FlexeraLicensingErrorCodes.InvalidIdentity:
                    return "Licensing error: Invalid Identity!";

                case ApplicationConstants.FlexeraLicensingErrorCodes.UnexpectedErrorOccured:
                    return "Licensing Error: Error while processing request from flexera!";

                case ApplicationConstants.FlexeraLicensingErrorCodes.RequestExceedsCopiesAvailable:
                    return "Licensing Error: Activation ID copies exceeds available copies!";

                case ApplicationConstants.FlexeraLicensingErrorCodes.InvalidDeviceId:
                    return "Licensing Error: Invalid host identifier or device identifier!";

                case ApplicationConstants.FlexeraLicensingErrorCodes.ObsoleteDeviceId:
                    return "Licensing Error: Obsolete host identifier or device identifier!";

                case ApplicationConstants.FlexeraLicensingErrorCodes.CDKeyExpired:
                    return "The license key you entered has already expired.";

                case ApplicationConstants.FlexeraLicensingErrorCodes.ActivationIdMisMatch:
                    return "Licensing Error: Activation Id mismatch.!";

                case ApplicationConstants.FlexeraLicensingErrorCodes.LicenseExpired:
                    return "Licensing Error: License already expired.!";

                case ApplicationConstants.FlexeraLicensingErrorCodes.UnknownError:
                    return "Licensing Error: Unknown Error occurred.!";
            }
            return string.Empty;
        }

        /// <summary>
        /// Method to Check Feature is determined as Licensed.
        /// Convert the Enum to string
        /// Converting intvalue to string, as Enum has number enumeration and it is used to mapping / referencing the RootElement name
        /// </summary>
        /// <param name="featureToBeVerified">Feature To Be Verified</param>
        /// <returns>Licensing Status as per requesting feature</returns>
        public bool CheckIfFeatureIsLicensed(LicensedFeature featureToBeVerified)
        {
            try
            {
                // A feature counts as licensed outright when it is in FeaturesWithFreeLicenses, or
                // when the license file exists and the feature's number is in neither license
                // list. Example: with the file present, a feature numbered 3 is licensed here,
                // while number 4 is in the service list and must be looked up below.
                if ((IsFlexeraLicenseType && !IsFlexeraLicenseTypeToBeChecked(featureToBeVerified)) || FeaturesWithFreeLicenses.Any(x => x == featureToBeVerified))
                {
                    return true;
                }

                if (FeaturesLicensed != null)
                {
                    // FeaturesLicensed is keyed by the enum's integer value. A missing key throws
                    // KeyNotFoundException, which the catch turns into false, the same result as a
                    // null dictionary.
                    return this.FeaturesLicensed[(int)featureToBeVerified];
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 0 is Undefined, 65534 is GenericLEDModule, 65535 is DefaultCustom, and 1 to 65533 is
        /// Custom or PreDefined according to isCustomType. Anything below 0 or above 65535, such as
        /// 70000, is Invalid.
        /// </summary>
        public TWLEDModuleID GetTWLEDModuleIDType(int value, bool isCustomType)
        {
            //// Range for Custom LEDModule is 0-65535 and Range for PreDefined type LEDModule is 0 - 65534
            int minLEDModuleIDValue = 0;
            int maxLEDModuleIDValue = 65535;
            if (value >= minLEDModuleIDValue && value <= maxLEDModuleIDValue)
            {
                if (value == minLEDModuleIDValue)
                {
                    return TWLEDModuleID.Undefined;
                }
                else if (value == 65534)
                {
                    return TWLEDModuleID.GenericLEDModule;
                }
                else if (value == maxLEDModuleIDValue)
                {
                    return TWLEDModuleID.DefaultCustom;
                }
                else
                {
                    if (isCustomType)
                    {
                        return TWLEDModuleID.Custom;
                    }
                    else
                    {
                        return TWLEDModuleID.PreDefined;
                    }
                }
            }
            else
            {
                return TWLEDModuleID.Invalid;
            }
        }

        /// <summary>
        /// Module types not listed give an empty string.
        /// </summary>
        public string GetLEModuleTypeForDisplay(TWLEDModuleType ledModuleTypeofSelectedModule)
        {
            string ledModuleTypeToBeDisplayed = string.Empty;
            if (ledModuleTypeofSelectedModule == TWLEDModuleType.BasicMode)
            {
                ledModuleTypeToBeDisplayed = "Basic Mode";
            }
            else if (ledModuleTypeofSelectedModule == TWLEDModuleType.AdvancedMode)
            {
                ledModuleTypeToBeDisplayed = "Advanced Mode";
            }
            else if (ledModuleTypeofSelectedModule == TWLEDModuleType.PremiumMode)
            {
                ledModuleTypeToBeDisplayed = "Premium Mode";
            }

            return ledModuleTypeToBeDisplayed;
        }

        /// <summary>
        /// Estimates each channel's correlated colour temperature from its CIE 1931 x, y
        /// chromaticity with the well-known cubic approximation: n = (x - 0.332) / (0.1858 - y),
        /// CCT = 449n^3 + 3525n^2 + 6823.3n + 5520.33. Channel 1 gives the coolest value and
        /// channel 2 the warmest. Example: x 0.3127 and y 0.3290 give n of about 0.1348 and about
        /// 6505 K.
        /// </summary>
        public bool CalculatePhysicalCoolestAndPhysicalWarmestBasedonLEDModuleParameters(double colorCoordinateXCh1, double colorCoordinateXCh2, double colorCoordinateYCh1, double colorCoordinateYCh2, out int physicalCoolestValue, out int physicalWarmestValue)
        {
            physicalCoolestValue = 0;
            physicalWarmestValue = 0;
            try
            {
                // The int cast truncates toward zero, so 6505.08 becomes 6505.
                physicalCoolestValue = (int)(449 * Math.Pow(((colorCoordinateXCh1 - 0.332) / (0.1858 - colorCoordinateYCh1)), 3) + 3525 * Math.Pow(((colorCoordinateXCh1 - 0.332) / (0.1858 - colorCoordinateYCh1)), 2) + (6823.3 * ((colorCoordinateXCh1 - 0.332) / (0.1858 - colorCoordinateYCh1))) + 5520.33);
                physicalWarmestValue = (int)(449 * Math.Pow(((colorCoordinateXCh2 - 0.332) / (0.1858 - colorCoordinateYCh2)), 3) + 3525 * Math.Pow(((colorCoordinateXCh2 - 0.332) / (0.1858 - colorCoordinateYCh2)), 2) + (6823.3 * ((colorCoordinateXCh2 - 0.332) / (0.1858 - colorCoordinateYCh2))) + 5520.33);

                return true;
            }
            catch (Exception exception)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, exception.Message);
            }

            return false;
        }

        /// <summary>
        /// Pulse width = 32768 + 5000 * max(SetValue/Max * tuning/100, Min/Max) on the
        /// operating-current scale, rounded to an int, with the minimum current ratio as a floor.
        /// Example: current set 700 of max 1400 with min 140 and tuning 100 gives 5000 * max(0.5,
        /// 0.1) = 2500, so 35268. Missing properties, formats or scales give 0, and a zero Max
        /// throws DivideByZeroException, which is not caught here.
        /// </summary>
        public int CalculatePWMPulseWidth(MPCProperty operatingCurrent, MPCProperty tuningFactor)
        {
            if (operatingCurrent != null && operatingCurrent.Format != null && operatingCurrent.Format.Scale != null &&
                tuningFactor != null && tuningFactor.Format != null && tuningFactor.Format.Scale != null)
            {
                return
                    Convert.ToInt32(Math.Max(
                        new decimal(5000) * (Convert.ToDecimal(operatingCurrent.Format.Scale.SetValue) / Convert.ToDecimal(operatingCurrent.Format.Scale.Max)) *
                        (Convert.ToDecimal(tuningFactor.Format.Scale.SetValue) / new decimal(100)),
                        new decimal(5000) * (Convert.ToDecimal(operatingCurrent.Format.Scale.Min) / Convert.ToDecimal(operatingCurrent.Format.Scale.Max))) +
                        new decimal(32768));
            }

            return 0;
        }

        /// <summary>
        /// Returns the OEM replacement text for a resource string when OEM customization is on and
        /// OEMStringsList has an entry with that exact key; otherwise the given text is returned
        /// unchanged.
        /// </summary>
        public string GetFeatureTitle(string featureName)
        {
            if (ApplicationVariables.Instance.IsOEMCustomizationSupported)
            {
                if (OEMStringsList != null && OEMStringsList.Any(x => x.Key == featureName))
                {
                    return OEMStringsList.FirstOrDefault(x => string.Equals(x.Key, featureName, StringComparison.OrdinalIgnoreCase)).Value;
                }
            }

            return featureName;
        }

        #endregion Public Methods

        /// <summary>
        /// Method to get valid dim shift values based on the inputvalues.
        /// </summary>
        /// <param name="timeValue1">Time Value</param>
        /// <param name="isValid">Validity of the dim shift</param>
        /// <param name="dimLength">Dim length</param>
        /// <param name="midNightShift">Mid night Shift</param>
        private void IsValidDimShift(DateTime timeValue1, ref bool isValid, TimeSpan dimLength, int midNightShift)
        {
            // Accepts a centre shift strictly between -256 and +255 minutes: +254 and -255 pass,
            // while +255 and -256 fail.
            var dimShift = this.GetDimshift(timeValue1, dimLength, midNightShift);

            if (dimShift.TotalMinutes >= 0)
            {
                isValid = dimShift.TotalMinutes < 255;
            }
            else
            {
                isValid = -dimShift.TotalMinutes < 256;
            }
        }

        /// <summary>
        /// Converts a database device record into ECGDetails. The GTIN text becomes a UInt64, the
        /// version texts are parsed with the invariant culture, DeviceType is the hardware
        /// variant's type, and the interface type is copied from the connected ECG. Text that
        /// cannot be parsed throws, and the exception reaches the catch in
        /// IsCompatibleMatchFoundToProgramECG.
        /// </summary>
        private ECGDetails GetMatchingFamilyECGDetailsAfterAppropriateConversion(Device matchingDeviceinFamily, string compatibleDeviceTypeName, ECGDetails connectedECGDetails)
        {
            return new ECGDetails()
            {
                GTIN = Convert.ToUInt64(matchingDeviceinFamily.GTIN),
                FWVersion = float.Parse(matchingDeviceinFamily.FW_Major, CultureInfo.InvariantCulture.NumberFormat),
                HWVersion = float.Parse(matchingDeviceinFamily.HW_Major, CultureInfo.InvariantCulture.NumberFormat),
                BasicCode = matchingDeviceinFamily.BasicCode,
                DeviceType = compatibleDeviceTypeName,
                InterfaceType = connectedECGDetails.InterfaceType
            };
        }

        /// <summary>
        /// True when the record's GTIN and FW_Major text equal the metadata's GTIN and FW_Major
        /// converted with ToString; a null argument gives false. Hardware version is not compared.
        /// </summary>
        private bool IsECGDescriptionMatchingWithDeviceDatabase(Device deviceDatabaseData, ECGDescription ecgDescription)
        {
            if (ecgDescription == null || deviceDatabaseData == null)
            {
                return false;
            }
            else
            {
                if (deviceDatabaseData.GTIN == ecgDescription.MetaData.GTIN.ToString() &&
                deviceDatabaseData.FW_Major == ecgDescription.MetaData.FW_Major.ToString())
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Same test for a connected ECG's details, with FWVersion converted by ToString in the
        /// current culture.
        /// </summary>
        private bool IsECGDetailsMatchingWithDeviceDatabase(Device deviceDatabaseData, ECGDetails ecgDetails)
        {
            if (ecgDetails == null || deviceDatabaseData == null)
            {
                return false;
            }
            else
            {
                if (deviceDatabaseData.GTIN == ecgDetails.GTIN.ToString() &&
                    deviceDatabaseData.FW_Major == ecgDetails.FWVersion.ToString())
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the 16-byte MD5 digest and disposes the hash object after use.
        /// </summary>
        private byte[] ComputeMD5Hash(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(data);
            }
        }

        /// <summary>
        /// Every number in the premium list also appears in the service list, so this is true
        /// exactly for feature numbers 1, 2, 4, 7, 9 and 10.
        /// </summary>
        private bool IsFlexeraLicenseTypeToBeChecked(LicensedFeature featureToBeVerified)
        {
            if (FeaturesNumbersAvailableInPremiumLicense.Any(x => x == (int)featureToBeVerified) || FeaturesNumbersAvailableInServiceLicense.Any(x => x == (int)featureToBeVerified))
            {
                return true;
            }

            return false;
        }
    }
}
