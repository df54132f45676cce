namespace Syrovio.Tuner4TRONIC.Communication
{
    #region NameSpaces used

    using System.Diagnostics.CodeAnalysis;
    using Syrovio.Tuner4TRONIC.DataModel;

    #endregion

    /// <summary>This type defines all the PGM literal constants used in this system</summary>
    [SuppressMessage(
        "StyleCop.CSharp.MaintainabilityRules",
        "SA1402:FileMayOnlyContainASingleClass",
        Justification = "Reviewed. This is generic class for constants.")]
    public class PgmNameLiterals
    {
        #region Internal Constants

        /// <summary> Lock byte property name </summary>
        internal const string LockByte = "LockByte";

        #endregion

        #region Internal Static Properties

        /// <summary> Sub devices of the LANVIDOR feature </summary>
        internal static string[] ThreeDIMDevices
        {
            // A new array is built on each read, so a caller that changes the returned array does
            // not affect later reads.
            get
            {
                return new[] { "Astro-0", "LANVIDOR" };
            }
        }

        #endregion

        /// <summary> This class defines DALI commands literals constants.
        /// While these commands may be defined in the lanviDorEncrypt namespace as well, there names
        /// are interchanged. hence this type has been introduced for better readibility</summary>
        public class DaliCommands
        {
            #region Public Constants

            /// <summary> Extended Fade Time Base (Device Type 8, Byte Index 12) </summary>
            public const string ExtendedFadeTimeBase = "ExtendedFadeTimeBase";

            /// <summary> Extended Fade Time Multiplier (Device Type 8, Byte Index 13) </summary>
            public const string ExtendedFadeTimeMultiplier = "ExtendedFadeTimeMultiplier";

            /// <summary> Extended Fade Time (Device Type 8, Byte Index 14) </summary>
            public const string ExtendedFadeTime = "ExtendedFadeTime";

            /// <summary> The DALI query content DTR command</summary>
            public const string QUERYCONTENTDTR = "QUERYCONTENTDTR";

            /// <summary>The query content DTR command</summary>
            public const string QUERYCONTENTDTR1 = "QUERYCONTENTDTR1";
            #endregion

            #region Internal Constants

            /// <summary> Dali Fade rate property </summary>
            internal const string FadeRate = "FadeRate";

            /// <summary> Dali Fade Time property </summary>
            internal const string FadeTime = "FadeTime";

            /// <summary>
            /// Dali Maximum Level
            /// </summary>
            internal const string MaxLevel = "MaxLevel";

            /// <summary>
            /// Dali Minimum Level
            /// </summary>
            internal const string MinLevel = "MinLevel";

            /// <summary>
            /// Dali PowerOn Level
            /// </summary>
            internal const string PowerOnLevel = "PowerOnLevel";

            /// <summary>
            /// Dali System Failure Level
            /// </summary>
            internal const string SystemFailureLevel = "SystemFailureLevel";

            /// <summary> Dali DimmingCurve property </summary>
            internal const string DimmingCurve = "DimmingCurve";

            /// <summary> Dali OperatingMode property </summary>
            internal const string OperatingMode = "OperatingMode";

            /// <summary> Physical coolest property </summary>
            internal const string PhysicalCoolest = "CtPhysCoolest";  // CT physical coolest

            /// <summary> Physical warmest property </summary>
            internal const string PhysicalWarmest = "CtPhysWarmest"; // CT physical Warmest

            /// <summary> Dali Coolest property </summary>
            internal const string Coolest = "CtCoolest";          // CT Dimming Coolest

            /// <summary> Dali Warmest property </summary>
            internal const string Warmest = "CtWarmest";         // CT Dimming Warmest

            /// <summary> Dali PowerOnColour property </summary>
            internal const string PowerOnColour = "PowerOnColour";

            /// <summary> Dali SystemFailureColour property </summary>
            internal const string SystemFailureColour = "SysFailureColour";

            /// <summary> STORE COLOUR TEMPERATURE TC (LIMIT) </summary>
            internal const string STORECOLORTEMPERATURE = "STORECOLOURTEMPERATURETcLIMIT";
            #endregion
        }

        /// <summary> This class defines Model  literals constants </summary>
        public class ModelInfo
        {
            #region Internal Constants

            /// <summary> Sub Device Name</summary>
            internal const string SubDeviceName = "ModelInfo-0";

            /// <summary> Model Info FirmwareMajorVersion</summary>
            internal const string ModelInfoFWMajorVersion = SubDeviceName + ":FirmwareVersionMajor";

            /// <summary> Model Info model ID</summary>
            internal const string ModelInfoModelID = SubDeviceName + ":ModelID";
            #endregion
        }

        /// <summary> This class defines Profile Settings literals constants </summary>
        public class MemBank0
        {
            #region Internal Constants

            /// <summary> SubDevice </summary>
            internal const string SubdeviceName = "Bank0";

            /// <summary> Last Memory Location</summary>
            internal const string LastMemoryLocation = SubdeviceName + ":LastMemoryLocation";

            /// <summary> Checksum</summary>
            internal const string Checksum = SubdeviceName + ":Checksum";

            /// <summary> Last Memory Bank</summary>
            internal const string LastMemoryBank = SubdeviceName + ":LastMemoryBank";
            #endregion

        }

        /// <summary> This class defines Emergency literals constants </summary>
        public class Emergency
        {
            #region Internal Constants

            /// <summary> ConfigLockByte </summary>
            internal const string ConfigLockByte = "ConfigLock";

            /// <summary> EMDCLightLevelLock ConfigLock-DCLightLevelLock </summary>
            internal const string EMDCLightLevelLock = "ConfigLock-DCLightLevelLock";

            /// <summary> EmergencyConfigLockByte ConfigLock-DaliParamLock </summary>
            internal const string EmergencyConfigLockByte = "ConfigLock-DaliParamLock";

            /// <summary> DC Light Level </summary>
            internal const string EmergencyDCLightLevel = "DCLightLevel";

            /// <summary> EmergencySubdevicePgmName </summary>
            internal static string[] EmergencySubdevicePgmName
            {
                get
                {
                    // Built fresh on every access, so callers may modify the result without side
                    // effects on other readers.
                    return new[] { "Emergency-0", "QTiConfig-0" };
                }
            }
            #endregion
        }

        /// <summary> This class defines Monitoring data literals constants </summary>
        public class MonitoringData
        {
            #region Internal constants

            /// <summary> MD Resettable Sub devices </summary>
            internal static string[] MDResettableSubdevicePgmName
            {
                get
                {
                    // The sub-device names are assembled from parts; the resulting names are
                    // ValData205-0 and ValData206-0.
                    return new[] { "ValData" + "205-0",
                                   "ValData" + "206-0" };
                }
            }
            #endregion
        }

        /// <summary> This class defines 4DIM features literals constants </summary>

        public class Features4DIM
        {
            /// <summary> This class defines Control Unit Astro literals constants (Astro 1) </summary>
            public class Astro1
            {
                #region Internal Constants

                /// <summary> AstroControl (Astro control) </summary>
                internal const string AstroControl = SubdevicePgmNameAstro1 + ":Control";

                /// <summary> AstroEnable (Astro enable) </summary>
                internal const string AstroEnable = "Astro-1:Control-AstroEnable";

                /// <summary> SubdevicePgmNameAstro1 (Subdevice pgm name astro1) </summary>
                internal const string SubdevicePgmNameAstro1 = "Astro-1";

                /// <summary> AstroTimeRef (Astro Astro control time ref) </summary>
                internal const string AstroTimeRef = "Astro-1:Control-TimingRef";   // Astro control time ref 

                /// <summary> Astro latitude (Astro latitude) </summary>
                internal const string AstroLatitude = "Astro-1:Latitude";

                /// <summary> Astro longitude (Astro longitude) </summary>
                internal const string AstroLongitude = "Astro-1:Longitude";

                /// <summary> Astro UTC time shift (Astro UTC time shift) </summary>
                internal const string AstroUTCTimeShift = "Astro-1:UTCTimeShift";
                #endregion
            }

            /// <summary> This class defines Control Unit Astro literals constants (Astro 2) </summary>
            public class Astro2
            {
                #region Internal Constants

                /// <summary> AstroControl (Astro control) </summary>
                internal const string Astro2Control = SubdevicePgmNameAstro2 + ":Control";

                /// <summary> AstroEnable (Astro enable) </summary>
                internal const string Astro2Enable = "Astro-2:Control-AstroEnable";

                /// <summary> SubdevicePgmNameAstro2 (Subdevice pgm name astro2) </summary>
                internal const string SubdevicePgmNameAstro2 = "Astro-2";

                /// <summary> astro2 dim sub mode (Astro-2 AstroDimSubMode) </summary>
                internal const string Astro2AstroDimSubMode = "Astro-2:Control-AstroDimSubMode";

                /// <summary> Astro2 latitude (Astro 2 latitude) </summary>
                internal const string Astro2Latitude = "Astro-2:Latitude";

                /// <summary> Astro2 longitude (Astro 2 longitude) </summary>
                internal const string Astro2Longitude = "Astro-2:Longitude";

                /// <summary> Astro2 UTC time shift (Astro 2 UTC time shift) </summary>
                internal const string Astro2UTCTimeShift = "Astro-2:UTCTimeShift";
                #endregion
            }
            
            /// <summary> This class defines ConstLum0 literals constants </summary>
            public class ConstLum0
            {
                #region Internal Constants

                /// <summary> ConstLum Control (ConstLum control) </summary>
                internal const string ConstLumControl = SubdevicePgmNameConstLum0 + ":Command";

                /// <summary> ClmEnable (ConstLum Enable) </summary>
                internal const string ConstLumEnable = "ConstLum-0:Command-ClmEnable";

                /// <summary> SubdevicePgmNameConstLum0 (Subdevice pgm name constLum0) </summary>
                internal const string SubdevicePgmNameConstLum0 = "ConstLum-0";
                #endregion
            }

            /// <summary> This class defines MD0 literals constants </summary>
            public class MD0
            {
                #region Internal Constants

                /// <summary> MDControl (MD control) </summary>
                internal const string MDControl = SubdevicePgmNameMD0 + ":Control";

                /// <summary> MDEnable (MD Enable) </summary>
                internal const string MDEnable = "MD-0:Control-MDEnable";  

                /// <summary> SubdevicePgmNameMD0 (Subdevice pgm name MD0) </summary>
                internal const string SubdevicePgmNameMD0 = "MD-0";
                #endregion
            }

            /// <summary> This class defines OTConfig1 literals constants </summary>
            public class OTConfig1
            {
                #region Internal Constants

                /// <summary> ModeEnableLedSet2Interface (Mode Bit EnableLEDset2Interface) </summary>
                internal const string ModeEnableLedSet2Interface = SubdevicePgmName + ":ModeSetting-EnableLEDset2Interface";

                /// <summary> ModeEnableLedSet2Protection (Mode Bit EnableLEDset2Protection) </summary>
                internal const string ModeEnableLedSet2Protection = SubdevicePgmName + ":ModeSetting-EnableLEDset2Protection";

                /// <summary> ProtectionCurrent (Protection Current) </summary>
                internal const string ProtectionCurrent = SubdevicePgmName + ":ProtSettingCurrent"; 

                /// <summary> SubdevicePgmName (Pgm name OT-Config) </summary>
                internal const string SubdevicePgmName = "OTConfig-1";

                /// <summary> TuningFactor (tuning factor) </summary>
                internal const string TuningFactor = SubdevicePgmName + ":TuningFactor"; 
                #endregion
            }

            /// <summary> This class defines PD0 literals constants </summary>
            public class PD0
            {
                #region Internal Constants

                /// <summary> PDControl (PD control) </summary>
                internal const string PDControl = SubdevicePgmNamePD0 + ":Control";

                /// <summary> PDEnable (PD Enable) </summary>
                internal const string PDEnable = "PD-0:Control-PDEnable";

                /// <summary> SubdevicePgmNamePD0 (Subdevice pgm name PD0) </summary>
                internal const string SubdevicePgmNamePD0 = "PD-0";
                #endregion
            }

            /// <summary> This class defines SD0 literals constants </summary>
            public class SD0
            {
                #region Internal Constants

                /// <summary> SDControl (SD control) </summary>
                internal const string SDControl = SubdevicePgmNameSD0 + ":Control";

                /// <summary> SDEnable (SD Enable) </summary>
                internal const string SDEnable = "SD-0:Control-SDEnable";

                /// <summary> SubdevicePgmNameSD0 (Subdevice pgm name SD0) </summary>
                internal const string SubdevicePgmNameSD0 = "SD-0";
                #endregion
            }

            /// <summary> This class defines SD1 literals constants </summary>
            public class SD1
            {
                #region Internal Constants

                /// <summary> SDControl (SD control) </summary>
                internal const string SDControl = SubdevicePgmNameSD1 + ":Control";

                /// <summary> SDEnable (SD Enable) </summary>
                internal const string SDEnable = "SD-1:Control-SDEnable";

                /// <summary> SubdevicePgmNameSD1 (Subdevice pgm name SD1) </summary>
                internal const string SubdevicePgmNameSD1 = "SD-1";
                #endregion
            }

            /// <summary> This class defines TF0 literals constants </summary>
            public class TF0
            {
                #region Internal Constants

                /// <summary> SubdevicePgmNameTF0 (Subdevice pgm name TF0) </summary>
                internal const string SubdevicePgmNameTF0 = "TF-0";

                /// <summary> TFEnable </summary>
                internal const string TFEnable = "TF-0:Enable";
                #endregion
            }

            /// <summary> This class defines DG0 literals constants </summary>
            public class DG0
            {
                #region Internal Constants

                /// <summary> DGEnable </summary>
                internal const string DGEnable = "DG-0:Enable";

                /// <summary> BallastCondition-0 (Subdevice pgm name) </summary>
                internal const string SubdevicePgmName = "DG-0";
                #endregion

            }
        }

        /// <summary> This class defines PWD1 literals constants </summary>
        public class PWD1
        {
            #region Internal Constants

            /// <summary> Pwd1 Confirm Byte</summary>
            internal const string Pwd1ConfirmByte = Pwd1SubdevicePgmName + ":PwdConfirm";

            /// <summary> Pwd1 Password</summary>
            internal const string Pwd1Password = Pwd1SubdevicePgmName + ":Password";

            /// <summary> Pwd1 Pwd Locked</summary>
            internal const string Pwd1PwdLocked = Pwd1SubdevicePgmName + ":PwdStatusInfo-PwdLocked";

            /// <summary> Pwd1 Pwd Set</summary>
            internal const string Pwd1PWdSet = Pwd1SubdevicePgmName + ":PwdStatusInfo-PwdSet";

            /// <summary> PWD 1 Status pgm name</summary>
            internal const string PWD1StatusPgmName = Pwd1SubdevicePgmName + ":PwdStatusInfo";

            /// <summary> Pwd1 Subdevice Pgm Name</summary>
            internal const string Pwd1SubdevicePgmName = "Pwd1-1";

            /// <summary> Pwd1 Time Lock</summary>
            internal const string Pwd1TimeLock = Pwd1SubdevicePgmName + ":PwdStatusInfo-TimeLock";

            /// <summary> Pwd1 Unused</summary>
            internal const string Pwd1Unused = Pwd1SubdevicePgmName + ":PwdStatusInfo-Unused";

            /// <summary> Password1StatusCopyPWDSET </summary>
            internal const string Pwd1CopyPWdSet = Pwd1SubdevicePgmName + ":PwdStatusInfoCopy-PwdSet";

            /// <summary> Password1StatusCopyUnused </summary>
            internal const string Pwd1CopyUnused = Pwd1SubdevicePgmName + ":PwdStatusInfoCopy-Unused";

            /// <summary> Password1Encry Password </summary>
            internal const string Pwd1EncryPassword = Pwd1SubdevicePgmName + ":EncryptedPassword";

            /// <summary> Password1New Password </summary>
            internal const string Pwd1NewPassword = Pwd1SubdevicePgmName + ":NewPassword";
            #endregion
        }

        /// <summary> This class defines MSK literals constants </summary>
        public class MSK : IConfigurationLock
        {
            #region Public Constants

            /// <summary> MSK Subdevice pgm name</summary>
            public const string MSKSubdevicePgmName = "MSK-0";            
            #endregion

            #region Internal Constants

            /// <summary> MSK Master PWD Status Info</summary>
            internal const string MSKMasterPWDStatusInfo = MSKSubdevicePgmName + ":MasterPwdStatusInfo";

            /// <summary> MSK Master PWD Status Info Unused</summary>
            internal const string MSKMasterPWDStatusInfoUnused = MSKSubdevicePgmName + ":MasterPwdStatusInfo-Unused";

            /// <summary> New MSK Master Password</summary>
            internal const string MSKNewMasterPassword = MSKSubdevicePgmName + ":NewMasterPwd";

            /// <summary> New MSK Master Password Confirm</summary>
            internal const string MSKNewMasterPWDConfirm = MSKSubdevicePgmName + ":MasterPwdConfirm";

            /// <summary> New MSK Service Password Confirm</summary>
            internal const string MSKServicePWDConfirm = MSKSubdevicePgmName + ":ServicePwdConfirm";

            /// <summary> MSK Service PWD Status Info</summary>
            internal const string MSKServicePWDStatusInfo = MSKSubdevicePgmName + ":ServicePwdStatusInfo";

            /// <summary> MSK Service PWD Status Info Unused</summary>
            internal const string MSKServicePWDStatusInfoUnused = MSKSubdevicePgmName + ":ServicePwdStatusInfo-Unused";
            #endregion

            #region Public Properties

            /// <summary> gets the master password of the config</summary>
            public string ConfigurationLockMasterPWD
            {
                get
                {
                    // The interface returns the names through instance properties, so each lock
                    // type gives the same names under its own sub-device prefix.
                    return MSKSubdevicePgmName + ":MasterPwd";
                }
            }

            /// <summary> gets the configuration lock permanent service from the config</summary>
            public string ConfiguruationLockPermService
            {
                get
                {
                    return MSKSubdevicePgmName + ":PermService";
                }
            }

            /// <summary> gets the configuration lock permanent user from the config</summary>
            public string ConfiguruationLockPermUser
            {
                get
                {
                    return MSKSubdevicePgmName + ":PermUser";
                }
            }

            /// <summary> gets the configuration lock service pwd from the config</summary>
            public string ConfiguruationLockServicePwd
            {
                get
                {
                    return MSKSubdevicePgmName + ":ServicePwd";
                }
            }

            /// <summary> gets the MSK PGM name of the config</summary>
            public string ConfigurationLockSubdeviceName
            {
                get
                {
                    return MSKSubdevicePgmName;
                }
            }
            #endregion
        }

        /// <summary> This class defines BIO literals constants </summary>
        public class BIO
        {
            #region Internal Constants

            /// <summary> BIO Subdevice </summary>
            internal const string BIOSubdevicePgmName = "BIO-0";

            /// <summary> MasterPassword </summary>
            internal const string BIOMasterPassword = BIOSubdevicePgmName + ":MasterPwd";

            /// <summary> ServicePassword </summary>
            internal const string BIOServicePassword = BIOSubdevicePgmName + ":ServicePwd";
            #endregion
        }

        /// <summary> This class defines PWD2 literals constants </summary>
        public class PWD2
        {
            #region Internal Constants

            /// <summary> Pwd2 Subdevice Pgm Name</summary>
            internal const string Pwd2SubdevicePgmName = "Pwd2-1";

            /// <summary> Pwd2 Confirm Byte</summary>
            internal const string Pwd2ConfirmByte = Pwd2SubdevicePgmName + ":PwdConfirm";

            /// <summary> Pwd2 Password</summary>
            internal const string Pwd2Password = Pwd2SubdevicePgmName + ":Password";

            /// <summary> Pwd2 Pwd Locked</summary>
            internal const string Pwd2PwdLocked = Pwd2SubdevicePgmName + ":PwdStatusInfo-PwdLocked";

            /// <summary> Pwd2 Pwd Set</summary>
            internal const string Pwd2PWdSet = Pwd2SubdevicePgmName + ":PwdStatusInfo-PwdSet";

            /// <summary> PWD 2 Status pgm name</summary>
            internal const string PWD2StatusPgmName = Pwd2SubdevicePgmName + ":PwdStatusInfo";

            /// <summary> Pwd2 Time Lock</summary>
            internal const string Pwd2TimeLock = Pwd2SubdevicePgmName + ":PwdStatusInfo-TimeLock";

            /// <summary> Pwd2 Unused</summary>
            internal const string Pwd2Unused = Pwd2SubdevicePgmName + ":PwdStatusInfo-Unused";

            /// <summary> Password2StatusCopyPWDSET </summary>
            internal const string Pwd2CopyPWdSet = Pwd2SubdevicePgmName + ":PwdStatusInfoCopy-PwdSet";

            /// <summary> Password2StatusCopyUnused </summary>
            internal const string Pwd2CopyUnused = Pwd2SubdevicePgmName + ":PwdStatusInfoCopy-Unused";

            /// <summary> Password2Encry Password </summary>
            internal const string Pwd2EncryPassword = Pwd2SubdevicePgmName + ":EncryptedPassword";

            /// <summary> Password2New Password </summary>
            internal const string Pwd2NewPassword = Pwd2SubdevicePgmName + ":NewPassword";
            #endregion
        }

        /// <summary> This class defines SDInverse literals constants </summary>
        public class SDInverse
        {
            #region Internal Constants

            /// <summary>PgmName3DIMDimLevel1 LANVIDOR:DimLevel_1 </summary>
            internal const string PgmName3DIMDimLevel1 = "LANVIDOR" + ":DimLevel_1";

            /// <summary>PgmName3DIMSDInverseBit LANVIDOR:SDInverseBit</summary>
            internal const string PgmName3DIMSDInverseBit = "LANVIDOR" + ":SDInverseBit";

            /// <summary>PgmNameAstro0ControlStatusOpMode Astro-0:ControlStatus-OpMode</summary>
            internal const string PgmNameAstro0ControlStatusOpMode = "Astro-0" + ":ControlStatus-OpMode";

            /// <summary>PgmNameAstro0DimLevel1 Astro-0:DimLevel_1</summary>
            internal const string PgmNameAstro0DimLevel1 = "Astro-0" + ":DimLevel_1";

            /// <summary>SubdeviceName3DIM LANVIDOR </summary>
            internal const string SubdeviceName3DIM = "LANVIDOR";

            /// <summary>SubdeviceNameAstro0 Astro-0 </summary>
            internal const string SubdeviceNameAstro0 = "Astro-0";
            #endregion
        }

        /// <summary> This class defines TDCF literals constants </summary>
        public class TDCF
        {
            #region Internal Constants

            /// <summary>TDCFSubdeviceName </summary>
            internal const string TDCFSubdeviceName = "TDiCorridor";

            /// <summary> TDs enable propertiy name </summary>
            internal const string TDCFTDControlPropName = "TDControl";
            #endregion
        }

        /// <summary> This class defines ThermalProtection literals constants </summary>
        public class ThermalProtection
        {
            #region Internal Constants

            /// <summary>Subdevice PG name version 1 </summary>
            internal const string SubdeviceV1PgName = "ThermProt-1";

            /// <summary>Subdevice PG name version 2 </summary>
            internal const string SubdeviceV2PgName = "ThermProt-2";

            /// <summary> programming name of command</summary>
            internal const string PgmNameCommand = "Command" + "-";

            /// <summary> programming name of TPM enable </summary>
            internal const string PgmNameTPMEnable = "Command" + "-" + "TPMEnable";

            /// <summary>programming name of returns the temparature values resistence </summary>
            internal const string PgmNameTempMeasureEnable = "Command" + "-" + "TempMeasureEnable";

            /// <summary>programming name of TPMV1 ConstantThreshold </summary>
            internal const string PgmNameTPMV1ConstantThreshold = "Command" + "-" + "ConstThresholdEnable";

            /// <summary> Programming name for Reference values of resisitance </summary>
            internal static string[] PgmNameResistoreBaseValues
            {
                get
                {
                    // Order is part of the contract: callers that index this array read the
                    // entries in this order.
                    return new[]
                    {
                    "StartDeratingResistance",
                    "EndDeratingResistance",
                    "ShutOffResistance",
                    "FinalPowerReductionLevel",
                    };
                }
            }
            #endregion
        }

        /// <summary> This class defines TunableWhiteAdvanced literals constants </summary>
        public class TunableWhiteAdvanced
        {
            /// <summary> subdevice pagm name</summary>
            public const string SubDevicePgmName = "TWA-0";

            /// <summary> TW threshold</summary>
            public const string TWAPMWThreshold = SubDevicePgmName + ":PWM-Threshold";

            /// <summary> rated current of led ch 1 </summary>
            public const string RatedCurrentofLEDCH1 = SubDevicePgmName + ":Nominalcurrent-Led0";

            /// <summary> rated current of led ch 2</summary>
            public const string RatedCurrentofLEDCH2 = SubDevicePgmName + ":Nominalcurrent-Led1";

            /// <summary> TW flags</summary>
            public const string TWATWFlags = SubDevicePgmName + ":TWFlags";

            /// <summary> TW enable</summary>
            public const string TWEnable = SubDevicePgmName + ":Enable";

            /// <summary> TW CCTCorrection</summary>
            public const string TWACCTcorrection = SubDevicePgmName + ":CCTcorrection";

            /// <summary> TW LED ModuleID</summary>
            public const string TWALEDModuleID = SubDevicePgmName + ":LEDModuleID";
        }

        /// <summary> This class defines DALI Configuration literals constants </summary>
        public class DALIConfig
        {
            /// <summary> subdevice pagm name</summary>
            public const string SubDevicePgmName = "GFM-1";

            /// <summary> GFM DALIConfig</summary>
            public const string GFMDaliConfig = SubDevicePgmName + ":DaliConfig";

            /// <summary> GFM SSoMode allowed </summary>
            public const string GFMSSOModeAllowed = SubDevicePgmName + ":SSOMode-Allowed";

            /// <summary> GFM SSoMode enable</summary>
            public const string GFMSSOModeEnable = SubDevicePgmName + ":SSOMode-Enable";

            /// <summary> GFM SSoMode time</summary>
            public const string GFMSSOModeTime = SubDevicePgmName + ":SSOMode-Time";

            /// <summary> GFM SSoMode unused</summary>
            public const string GFMSSOModeUnused = SubDevicePgmName + ":SSOMode-Unused";

            /// <summary> GFM D2DConfig enable</summary>
            public const string GFMD2DConfigEnable = SubDevicePgmName + ":D2DConfig-Enable";

            /// <summary> GFM D2DConfig unused</summary>
            public const string GFMD2DConfigUnused = SubDevicePgmName + ":D2DConfig-Unused";
        }

        /// <summary> Contains names of properties in file as defined in XML template for the 'PWMConfig' device</summary>
        public class MPCPWMConfig : IConfigurationLock
        {
            /// <summary> sub device in programmer</summary>
            public const string SubDeviceConfigurationLock = "PwmConfig-0";

            /// <summary> ConfigurationLockMasterPWD PgmName</summary>
            public string ConfigurationLockMasterPWD
            {
                get
                {
                    return SubDeviceConfigurationLock + ":MasterPwd";
                }
            }

            /// <summary> ConfiguruationLockPermService PgmName</summary>
            public string ConfiguruationLockPermService
            {
                get
                {
                    return SubDeviceConfigurationLock + ":PermService";
                }
            }

            /// <summary> ConfiguruationLockPermUser PgmName</summary>
            public string ConfiguruationLockPermUser
            {
                get
                {
                    return SubDeviceConfigurationLock + ":PermUser";
                }
            }

            /// <summary> ConfiguruationLockServicePwd PgmName</summary>
            public string ConfiguruationLockServicePwd
            {
                get
                {
                    return SubDeviceConfigurationLock + ":ServicePwd";
                }
            }

            /// <summary> ConfigurationLockSubdeviceName PgmName</summary>
            public string ConfigurationLockSubdeviceName
            {
                get
                {
                    // Same value as the constant; exposed as a property so code using the lock
                    // interface can get the sub-device name without knowing the concrete type.
                    return MPCPWMConfig.SubDeviceConfigurationLock;
                }
            }
        }
    }
}
