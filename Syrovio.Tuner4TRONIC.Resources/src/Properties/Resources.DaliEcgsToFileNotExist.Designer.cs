namespace Syrovio.Tuner4TRONIC.Resources.Properties {
    public partial class Resources {
        
        public static string IDS_DALIECGs {
            get {
                return ResourceManager.GetString("IDS_DALIECGs", resourceCulture);
            }
        }
        
        public static string IDS_DaliLevel {
            get {
                return ResourceManager.GetString("IDS_DaliLevel", resourceCulture);
            }
        }
        
        public static string IDS_DALILevelInTouchDim {
            get {
                return ResourceManager.GetString("IDS_DALILevelInTouchDim", resourceCulture);
            }
        }
        
        public static string IDS_DALILevelValue {
            get {
                return ResourceManager.GetString("IDS_DALILevelValue", resourceCulture);
            }
        }
        
        public static string IDS_DALIMagic {
            get {
                return ResourceManager.GetString("IDS_DALIMagic", resourceCulture);
            }
        }
        
        public static string IDS_DALIMagic2 {
            get {
                return ResourceManager.GetString("IDS_DALIMagic2", resourceCulture);
            }
        }
        
        public static string IDS_DaliMagicFirmwareVersion {
            get {
                return ResourceManager.GetString("IDS_DaliMagicFirmwareVersion", resourceCulture);
            }
        }
        
        public static string IDS_DaliMagicNotConnected {
            get {
                return ResourceManager.GetString("IDS_DaliMagicNotConnected", resourceCulture);
            }
        }
        
        public static string IDS_DaliMagicVersion {
            get {
                return ResourceManager.GetString("IDS_DaliMagicVersion", resourceCulture);
            }
        }
        
        public static string IDS_DALIMismatchResponse {
            get {
                return ResourceManager.GetString("IDS_DALIMismatchResponse", resourceCulture);
            }
        }
        
        public static string IDS_DaliMisMatchText {
            get {
                return ResourceManager.GetString("IDS_DaliMisMatchText", resourceCulture);
            }
        }
        
        public static string IDS_DALIRemoved {
            get {
                return ResourceManager.GetString("IDS_DALIRemoved", resourceCulture);
            }
        }
        
        public static string IDS_DALISettings {
            get {
                return ResourceManager.GetString("IDS_DALISettings", resourceCulture);
            }
        }
        
        public static string IDS_DALIShortCircuit {
            get {
                return ResourceManager.GetString("IDS_DALIShortCircuit", resourceCulture);
            }
        }
        
        public static string IDS_Data {
            get {
                return ResourceManager.GetString("IDS_Data", resourceCulture);
            }
        }
        
        public static string IDS_DataPrivacyPolicy {
            get {
                return ResourceManager.GetString("IDS_DataPrivacyPolicy", resourceCulture);
            }
        }
        
        public static string IDS_Date {
            get {
                return ResourceManager.GetString("IDS_Date", resourceCulture);
            }
        }
        
        public static string IDS_Days {
            get {
                return ResourceManager.GetString("IDS_Days", resourceCulture);
            }
        }
        
        public static string IDS_DCDaliLevel {
            get {
                return ResourceManager.GetString("IDS_DCDaliLevel", resourceCulture);
            }
        }
        
        public static string IDS_DCOutputLevel {
            get {
                return ResourceManager.GetString("IDS_DCOutputLevel", resourceCulture);
            }
        }
        
        public static string IDS_DDFileIsMissing {
            get {
                return ResourceManager.GetString("IDS_DDFileIsMissing", resourceCulture);
            }
        }
        
        public static string IDS_DDFileNotFound {
            get {
                return ResourceManager.GetString("IDS_DDFileNotFound", resourceCulture);
            }
        }
        
        public static string IDS_DecimalEnCulture {
            get {
                return ResourceManager.GetString("IDS_DecimalEnCulture", resourceCulture);
            }
        }
        
        public static string IDS_DefaultTime {
            get {
                return ResourceManager.GetString("IDS_DefaultTime", resourceCulture);
            }
        }
        
        public static string IDS_DegreeCelsius {
            get {
                return ResourceManager.GetString("IDS_DegreeCelsius", resourceCulture);
            }
        }
        
        public static string IDS_Delete {
            get {
                return ResourceManager.GetString("IDS_Delete", resourceCulture);
            }
        }
        
        public static string IDS_DeleteAll {
            get {
                return ResourceManager.GetString("IDS_DeleteAll", resourceCulture);
            }
        }
        
        public static string IDS_DeletePreferred {
            get {
                return ResourceManager.GetString("IDS_DeletePreferred", resourceCulture);
            }
        }
        
        public static string IDS_DeleteRecentFile {
            get {
                return ResourceManager.GetString("IDS_DeleteRecentFile", resourceCulture);
            }
        }
        
        public static string IDS_DeratingLevel {
            get {
                return ResourceManager.GetString("IDS_DeratingLevel", resourceCulture);
            }
        }
        
        public static string IDS_Description {
            get {
                return ResourceManager.GetString("IDS_Description", resourceCulture);
            }
        }
        
        public static string IDS_DescriptionRules {
            get {
                return ResourceManager.GetString("IDS_DescriptionRules", resourceCulture);
            }
        }
        
        public static string IDS_DetectECG {
            get {
                return ResourceManager.GetString("IDS_DetectECG", resourceCulture);
            }
        }
        
        public static string IDS_DetectingDeviceType {
            get {
                return ResourceManager.GetString("IDS_DetectingDeviceType", resourceCulture);
            }
        }
        
        public static string IDS_DetectingInterfaces {
            get {
                return ResourceManager.GetString("IDS_DetectingInterfaces", resourceCulture);
            }
        }
        
        public static string IDS_DetectionEnabled {
            get {
                return ResourceManager.GetString("IDS_DetectionEnabled", resourceCulture);
            }
        }
        
        public static string IDS_DeviceConnected {
            get {
                return ResourceManager.GetString("IDS_DeviceConnected", resourceCulture);
            }
        }
        
        public static string IDS_DeviceDescription {
            get {
                return ResourceManager.GetString("IDS_DeviceDescription", resourceCulture);
            }
        }
        
        public static string IDS_DeviceDetailsNull {
            get {
                return ResourceManager.GetString("IDS_DeviceDetailsNull", resourceCulture);
            }
        }
        
        public static string IDS_DeviceDetectionFail {
            get {
                return ResourceManager.GetString("IDS_DeviceDetectionFail", resourceCulture);
            }
        }
        
        public static string IDS_DeviceIdentification {
            get {
                return ResourceManager.GetString("IDS_DeviceIdentification", resourceCulture);
            }
        }
        
        public static string IDS_DeviceIdentification1 {
            get {
                return ResourceManager.GetString("IDS_DeviceIdentification1", resourceCulture);
            }
        }
        
        public static string IDS_DeviceImageMissing {
            get {
                return ResourceManager.GetString("IDS_DeviceImageMissing", resourceCulture);
            }
        }
        
        public static string IDS_DeviceIsLocked {
            get {
                return ResourceManager.GetString("IDS_DeviceIsLocked", resourceCulture);
            }
        }
        
        public static string IDS_DeviceIsPasswordLocked {
            get {
                return ResourceManager.GetString("IDS_DeviceIsPasswordLocked", resourceCulture);
            }
        }
        
        public static string IDS_DeviceLocked {
            get {
                return ResourceManager.GetString("IDS_DeviceLocked", resourceCulture);
            }
        }
        
        public static string IDS_DeviceLockStatus {
            get {
                return ResourceManager.GetString("IDS_DeviceLockStatus", resourceCulture);
            }
        }
        
        public static string IDS_DeviceNotInList {
            get {
                return ResourceManager.GetString("IDS_DeviceNotInList", resourceCulture);
            }
        }
        
        public static string IDS_DeviceProgrammedAlready {
            get {
                return ResourceManager.GetString("IDS_DeviceProgrammedAlready", resourceCulture);
            }
        }
        
        public static string IDS_DeviceProtected {
            get {
                return ResourceManager.GetString("IDS_DeviceProtected", resourceCulture);
            }
        }
        
        public static string IDS_DeviceProtectionWarningText {
            get {
                return ResourceManager.GetString("IDS_DeviceProtectionWarningText", resourceCulture);
            }
        }
        
        public static string IDS_DeviceReady {
            get {
                return ResourceManager.GetString("IDS_DeviceReady", resourceCulture);
            }
        }
        
        public static string IDS_Devices {
            get {
                return ResourceManager.GetString("IDS_Devices", resourceCulture);
            }
        }
        
        public static string IDS_DeviceType {
            get {
                return ResourceManager.GetString("IDS_DeviceType", resourceCulture);
            }
        }
        
        public static string IDS_Dexal {
            get {
                return ResourceManager.GetString("IDS_Dexal", resourceCulture);
            }
        }
        
        public static string IDS_DexalPowerSupplyUnit {
            get {
                return ResourceManager.GetString("IDS_DexalPowerSupplyUnit", resourceCulture);
            }
        }
        
        public static string IDS_DexalPSU {
            get {
                return ResourceManager.GetString("IDS_DexalPSU", resourceCulture);
            }
        }
        
        public static string IDS_Diagnose_AddToProject {
            get {
                return ResourceManager.GetString("IDS_Diagnose_AddToProject", resourceCulture);
            }
        }
        
        public static string IDS_Diagnose_CreateFile {
            get {
                return ResourceManager.GetString("IDS_Diagnose_CreateFile", resourceCulture);
            }
        }
        
        public static string IDS_Diagnose_DiagnosticInfo {
            get {
                return ResourceManager.GetString("IDS_Diagnose_DiagnosticInfo", resourceCulture);
            }
        }
        
        public static string IDS_Diagnose_FilePath {
            get {
                return ResourceManager.GetString("IDS_Diagnose_FilePath", resourceCulture);
            }
        }
        
        public static string IDS_Diagnose_OpenDiagnoseFilePath {
            get {
                return ResourceManager.GetString("IDS_Diagnose_OpenDiagnoseFilePath", resourceCulture);
            }
        }
        
        public static string IDS_Diagnose_TabName {
            get {
                return ResourceManager.GetString("IDS_Diagnose_TabName", resourceCulture);
            }
        }
        
        public static string IDS_DialogIsNull {
            get {
                return ResourceManager.GetString("IDS_DialogIsNull", resourceCulture);
            }
        }
        
        public static string IDS_DialogWindowCanBeClosedAfterSaving {
            get {
                return ResourceManager.GetString("IDS_DialogWindowCanBeClosedAfterSaving", resourceCulture);
            }
        }
        
        public static string IDS_DialogWindowCannotBeClosed {
            get {
                return ResourceManager.GetString("IDS_DialogWindowCannotBeClosed", resourceCulture);
            }
        }
        
        public static string IDS_Differences {
            get {
                return ResourceManager.GetString("IDS_Differences", resourceCulture);
            }
        }
        
        public static string IDS_DifferencesFound {
            get {
                return ResourceManager.GetString("IDS_DifferencesFound", resourceCulture);
            }
        }
        
        public static string IDS_DifferencesTable {
            get {
                return ResourceManager.GetString("IDS_DifferencesTable", resourceCulture);
            }
        }
        
        public static string IDS_DifferentFromDefault {
            get {
                return ResourceManager.GetString("IDS_DifferentFromDefault", resourceCulture);
            }
        }
        
        public static string IDS_DifferentFromTheDefault {
            get {
                return ResourceManager.GetString("IDS_DifferentFromTheDefault", resourceCulture);
            }
        }
        
        public static string IDS_DifferentfromthedefaultToolTip {
            get {
                return ResourceManager.GetString("IDS_DifferentfromthedefaultToolTip", resourceCulture);
            }
        }
        
        public static string IDS_DimAtPf7_Active {
            get {
                return ResourceManager.GetString("IDS_DimAtPf7_Active", resourceCulture);
            }
        }
        
        public static string IDS_DimAtPf8_Active {
            get {
                return ResourceManager.GetString("IDS_DimAtPf8_Active", resourceCulture);
            }
        }
        
        public static string IDS_DimAtPf9_Active {
            get {
                return ResourceManager.GetString("IDS_DimAtPf9_Active", resourceCulture);
            }
        }
        
        public static string IDS_DIMFadeTime {
            get {
                return ResourceManager.GetString("IDS_DIMFadeTime", resourceCulture);
            }
        }
        
        public static string IDS_DimingMode {
            get {
                return ResourceManager.GetString("IDS_DimingMode", resourceCulture);
            }
        }
        
        public static string IDS_DimingModes {
            get {
                return ResourceManager.GetString("IDS_DimingModes", resourceCulture);
            }
        }
        
        public static string IDS_DimLevel1 {
            get {
                return ResourceManager.GetString("IDS_DimLevel1", resourceCulture);
            }
        }
        
        public static string IDS_Dimming {
            get {
                return ResourceManager.GetString("IDS_Dimming", resourceCulture);
            }
        }
        
        public static string IDS_DimmingCurve {
            get {
                return ResourceManager.GetString("IDS_DimmingCurve", resourceCulture);
            }
        }
        
        public static string IDS_DimmingLevel {
            get {
                return ResourceManager.GetString("IDS_DimmingLevel", resourceCulture);
            }
        }
        
        public static string IDS_DimmingMode {
            get {
                return ResourceManager.GetString("IDS_DimmingMode", resourceCulture);
            }
        }
        
        public static string IDS_DimmingSettings {
            get {
                return ResourceManager.GetString("IDS_DimmingSettings", resourceCulture);
            }
        }
        
        public static string IDS_DimToDark {
            get {
                return ResourceManager.GetString("IDS_DimToDark", resourceCulture);
            }
        }
        
        public static string IDS_DimToDarkToolTipMessage {
            get {
                return ResourceManager.GetString("IDS_DimToDarkToolTipMessage", resourceCulture);
            }
        }
        
        public static string IDS_DimtoWarm {
            get {
                return ResourceManager.GetString("IDS_DimtoWarm", resourceCulture);
            }
        }
        
        public static string IDS_DisableFamilyProgramming {
            get {
                return ResourceManager.GetString("IDS_DisableFamilyProgramming", resourceCulture);
            }
        }
        
        public static string IDS_DisableLowerPriorityFeature {
            get {
                return ResourceManager.GetString("IDS_DisableLowerPriorityFeature", resourceCulture);
            }
        }
        
        public static string IDS_DiscardChangesText {
            get {
                return ResourceManager.GetString("IDS_DiscardChangesText", resourceCulture);
            }
        }
        
        public static string IDS_DisplayScale {
            get {
                return ResourceManager.GetString("IDS_DisplayScale", resourceCulture);
            }
        }
        
        public static string IDS_DisplayUnit {
            get {
                return ResourceManager.GetString("IDS_DisplayUnit", resourceCulture);
            }
        }
        
        public static string IDS_DistributionType {
            get {
                return ResourceManager.GetString("IDS_DistributionType", resourceCulture);
            }
        }
        
        public static string IDS_DistributionType_Active {
            get {
                return ResourceManager.GetString("IDS_DistributionType_Active", resourceCulture);
            }
        }
        
        public static string IDS_DoNotEnableLowerPriorityFeature {
            get {
                return ResourceManager.GetString("IDS_DoNotEnableLowerPriorityFeature", resourceCulture);
            }
        }
        
        public static string IDS_Dont_Ask_Again {
            get {
                return ResourceManager.GetString("IDS_Dont_Ask_Again", resourceCulture);
            }
        }
        
        public static string IDS_DontProgram {
            get {
                return ResourceManager.GetString("IDS_DontProgram", resourceCulture);
            }
        }
        
        public static string IDS_DontShowAnyMore {
            get {
                return ResourceManager.GetString("IDS_DontShowAnyMore", resourceCulture);
            }
        }
        
        public static string IDS_DoublePush {
            get {
                return ResourceManager.GetString("IDS_DoublePush", resourceCulture);
            }
        }
        
        public static string IDS_DoublePushEnabled {
            get {
                return ResourceManager.GetString("IDS_DoublePushEnabled", resourceCulture);
            }
        }
        
        public static string IDS_DownloadConfig {
            get {
                return ResourceManager.GetString("IDS_DownloadConfig", resourceCulture);
            }
        }
        
        public static string IDS_DownloadConfigFailed {
            get {
                return ResourceManager.GetString("IDS_DownloadConfigFailed", resourceCulture);
            }
        }
        
        public static string IDS_DownloadOfflineUpdatesMenuItem {
            get {
                return ResourceManager.GetString("IDS_DownloadOfflineUpdatesMenuItem", resourceCulture);
            }
        }
        
        public static string IDS_DownloadToolTip {
            get {
                return ResourceManager.GetString("IDS_DownloadToolTip", resourceCulture);
            }
        }
        
        public static string IDS_Doyouwant_Reset {
            get {
                return ResourceManager.GetString("IDS_Doyouwant_Reset", resourceCulture);
            }
        }
        
        public static string IDS_DoYouWantContinue {
            get {
                return ResourceManager.GetString("IDS_DoYouWantContinue", resourceCulture);
            }
        }
        
        public static string IDS_DoYouWantToContinue {
            get {
                return ResourceManager.GetString("IDS_DoYouWantToContinue", resourceCulture);
            }
        }
        
        public static string IDS_DriverGuard {
            get {
                return ResourceManager.GetString("IDS_DriverGuard", resourceCulture);
            }
        }
        
        public static string IDS_DriverGuardThermalSettingsTooltip {
            get {
                return ResourceManager.GetString("IDS_DriverGuardThermalSettingsTooltip", resourceCulture);
            }
        }
        
        public static string IDS_DSPowerOnLevel {
            get {
                return ResourceManager.GetString("IDS_DSPowerOnLevel", resourceCulture);
            }
        }
        
        public static string IDS_DummyDevice {
            get {
                return ResourceManager.GetString("IDS_DummyDevice", resourceCulture);
            }
        }
        
        public static string IDS_DuplicateHWPort {
            get {
                return ResourceManager.GetString("IDS_DuplicateHWPort", resourceCulture);
            }
        }
        
        public static string IDS_ECG {
            get {
                return ResourceManager.GetString("IDS_ECG", resourceCulture);
            }
        }
        
        public static string IDS_ECGAlreadyExists {
            get {
                return ResourceManager.GetString("IDS_ECGAlreadyExists", resourceCulture);
            }
        }
        
        public static string IDS_ECGCountGreater {
            get {
                return ResourceManager.GetString("IDS_ECGCountGreater", resourceCulture);
            }
        }
        
        public static string IDS_ECGDescriptionNull {
            get {
                return ResourceManager.GetString("IDS_ECGDescriptionNull", resourceCulture);
            }
        }
        
        public static string IDS_ECGDetected {
            get {
                return ResourceManager.GetString("IDS_ECGDetected", resourceCulture);
            }
        }
        
        public static string IDS_ECGDisconnected {
            get {
                return ResourceManager.GetString("IDS_ECGDisconnected", resourceCulture);
            }
        }
        
        public static string IDS_ECGFilewithGTIN {
            get {
                return ResourceManager.GetString("IDS_ECGFilewithGTIN", resourceCulture);
            }
        }
        
        public static string IDS_ECGImageOverwritten {
            get {
                return ResourceManager.GetString("IDS_ECGImageOverwritten", resourceCulture);
            }
        }
        
        public static string IDS_ECGLocation {
            get {
                return ResourceManager.GetString("IDS_ECGLocation", resourceCulture);
            }
        }
        
        public static string IDS_ECGMissing {
            get {
                return ResourceManager.GetString("IDS_ECGMissing", resourceCulture);
            }
        }
        
        public static string IDS_ECGNotConnected {
            get {
                return ResourceManager.GetString("IDS_ECGNotConnected", resourceCulture);
            }
        }
        
        public static string IDS_ECGNotFound {
            get {
                return ResourceManager.GetString("IDS_ECGNotFound", resourceCulture);
            }
        }
        
        public static string IDS_ECGNotFoundNFC {
            get {
                return ResourceManager.GetString("IDS_ECGNotFoundNFC", resourceCulture);
            }
        }
        
        public static string IDS_ECGNotMatching {
            get {
                return ResourceManager.GetString("IDS_ECGNotMatching", resourceCulture);
            }
        }
        
        public static string IDS_ECGNotMatching1 {
            get {
                return ResourceManager.GetString("IDS_ECGNotMatching1", resourceCulture);
            }
        }
        
        public static string IDS_ECGs {
            get {
                return ResourceManager.GetString("IDS_ECGs", resourceCulture);
            }
        }
        
        public static string IDS_ECGSerialNumber {
            get {
                return ResourceManager.GetString("IDS_ECGSerialNumber", resourceCulture);
            }
        }
        
        public static string IDS_ECGsNotMatching {
            get {
                return ResourceManager.GetString("IDS_ECGsNotMatching", resourceCulture);
            }
        }
        
        public static string IDS_ECGTimeLocked {
            get {
                return ResourceManager.GetString("IDS_ECGTimeLocked", resourceCulture);
            }
        }
        
        public static string IDS_Edit {
            get {
                return ResourceManager.GetString("IDS_Edit", resourceCulture);
            }
        }
        
        public static string IDS_Emergency {
            get {
                return ResourceManager.GetString("IDS_Emergency", resourceCulture);
            }
        }
        
        public static string IDS_Enabled {
            get {
                return ResourceManager.GetString("IDS_Enabled", resourceCulture);
            }
        }
        
        public static string IDS_EnabledEvents {
            get {
                return ResourceManager.GetString("IDS_EnabledEvents", resourceCulture);
            }
        }
        
        public static string IDS_EnableDTCF {
            get {
                return ResourceManager.GetString("IDS_EnableDTCF", resourceCulture);
            }
        }
        
        public static string IDS_EnableTPMToolTip {
            get {
                return ResourceManager.GetString("IDS_EnableTPMToolTip", resourceCulture);
            }
        }
        
        public static string IDS_EnablingHWPortDisableLowerPriorityFeature {
            get {
                return ResourceManager.GetString("IDS_EnablingHWPortDisableLowerPriorityFeature", resourceCulture);
            }
        }
        
        public static string IDS_EndDerating {
            get {
                return ResourceManager.GetString("IDS_EndDerating", resourceCulture);
            }
        }
        
        public static string IDS_EndOfLife {
            get {
                return ResourceManager.GetString("IDS_EndOfLife", resourceCulture);
            }
        }
        
        public static string IDS_EndOfLifeActivation {
            get {
                return ResourceManager.GetString("IDS_EndOfLifeActivation", resourceCulture);
            }
        }
        
        public static string IDS_EndOfLifeIndication {
            get {
                return ResourceManager.GetString("IDS_EndOfLifeIndication", resourceCulture);
            }
        }
        
        public static string IDS_EnergySaving {
            get {
                return ResourceManager.GetString("IDS_EnergySaving", resourceCulture);
            }
        }
        
        public static string IDS_EnergySavingAstroDIM {
            get {
                return ResourceManager.GetString("IDS_EnergySavingAstroDIM", resourceCulture);
            }
        }
        
        public static string IDS_EnergySavingAstroDimMsg {
            get {
                return ResourceManager.GetString("IDS_EnergySavingAstroDimMsg", resourceCulture);
            }
        }
        
        public static string IDS_EnergySavingMessage {
            get {
                return ResourceManager.GetString("IDS_EnergySavingMessage", resourceCulture);
            }
        }
        
        public static string IDS_EnergySavingTitle {
            get {
                return ResourceManager.GetString("IDS_EnergySavingTitle", resourceCulture);
            }
        }
        
        public static string IDS_EngineeringSample {
            get {
                return ResourceManager.GetString("IDS_EngineeringSample", resourceCulture);
            }
        }
        
        public static string IDS_EngineeringWarning {
            get {
                return ResourceManager.GetString("IDS_EngineeringWarning", resourceCulture);
            }
        }
        
        public static string IDS_Ensure_Warning {
            get {
                return ResourceManager.GetString("IDS_Ensure_Warning", resourceCulture);
            }
        }
        
        public static string IDS_Enter_Admin_Tooltip {
            get {
                return ResourceManager.GetString("IDS_Enter_Admin_Tooltip", resourceCulture);
            }
        }
        
        public static string IDS_EnterAdministrativePin {
            get {
                return ResourceManager.GetString("IDS_EnterAdministrativePin", resourceCulture);
            }
        }
        
        public static string IDS_EnterDeviceType {
            get {
                return ResourceManager.GetString("IDS_EnterDeviceType", resourceCulture);
            }
        }
        
        public static string IDS_EnterLuminaireName {
            get {
                return ResourceManager.GetString("IDS_EnterLuminaireName", resourceCulture);
            }
        }
        
        public static string IDS_EnterValidReportTitle {
            get {
                return ResourceManager.GetString("IDS_EnterValidReportTitle", resourceCulture);
            }
        }
        
        public static string IDS_EnterValidRetentionTime {
            get {
                return ResourceManager.GetString("IDS_EnterValidRetentionTime", resourceCulture);
            }
        }
        
        public static string IDS_EnterVendorName {
            get {
                return ResourceManager.GetString("IDS_EnterVendorName", resourceCulture);
            }
        }
        
        public static string IDS_EOL {
            get {
                return ResourceManager.GetString("IDS_EOL", resourceCulture);
            }
        }
        
        public static string IDS_ErrCreatingBackupReport {
            get {
                return ResourceManager.GetString("IDS_ErrCreatingBackupReport", resourceCulture);
            }
        }
        
        public static string IDS_Error {
            get {
                return ResourceManager.GetString("IDS_Error", resourceCulture);
            }
        }
        
        public static string IDS_ErrorProgarmming {
            get {
                return ResourceManager.GetString("IDS_ErrorProgarmming", resourceCulture);
            }
        }
        
        public static string IDS_Eula_Print {
            get {
                return ResourceManager.GetString("IDS_Eula_Print", resourceCulture);
            }
        }
        
        public static string IDS_Eula_TabName {
            get {
                return ResourceManager.GetString("IDS_Eula_TabName", resourceCulture);
            }
        }
        
        public static string IDS_EulaFileName {
            get {
                return ResourceManager.GetString("IDS_EulaFileName", resourceCulture);
            }
        }
        
        public static string IDS_Exit {
            get {
                return ResourceManager.GetString("IDS_Exit", resourceCulture);
            }
        }
        
        public static string IDS_ExitToolTip {
            get {
                return ResourceManager.GetString("IDS_ExitToolTip", resourceCulture);
            }
        }
        
        public static string IDS_ExpectedLifeLamps {
            get {
                return ResourceManager.GetString("IDS_ExpectedLifeLamps", resourceCulture);
            }
        }
        
        public static string IDS_ExpectedLifeLamps_Active {
            get {
                return ResourceManager.GetString("IDS_ExpectedLifeLamps_Active", resourceCulture);
            }
        }
        
        public static string IDS_ExportDaliCommand {
            get {
                return ResourceManager.GetString("IDS_ExportDaliCommand", resourceCulture);
            }
        }
        
        public static string IDS_ExportHtml {
            get {
                return ResourceManager.GetString("IDS_ExportHtml", resourceCulture);
            }
        }
        
        public static string IDS_ExportText {
            get {
                return ResourceManager.GetString("IDS_ExportText", resourceCulture);
            }
        }
        
        public static string IDS_ExportToCSV {
            get {
                return ResourceManager.GetString("IDS_ExportToCSV", resourceCulture);
            }
        }
        
        public static string IDS_ExtendedFadeTime {
            get {
                return ResourceManager.GetString("IDS_ExtendedFadeTime", resourceCulture);
            }
        }
        
        public static string IDS_ExtendedFadeTimes {
            get {
                return ResourceManager.GetString("IDS_ExtendedFadeTimes", resourceCulture);
            }
        }
        
        public static string IDS_ExternalVoltageDetected {
            get {
                return ResourceManager.GetString("IDS_ExternalVoltageDetected", resourceCulture);
            }
        }
        
        public static string IDS_Fade {
            get {
                return ResourceManager.GetString("IDS_Fade", resourceCulture);
            }
        }
        
        public static string IDS_FadeRate {
            get {
                return ResourceManager.GetString("IDS_FadeRate", resourceCulture);
            }
        }
        
        public static string IDS_FadeTime {
            get {
                return ResourceManager.GetString("IDS_FadeTime", resourceCulture);
            }
        }
        
        public static string IDS_FadeTiming {
            get {
                return ResourceManager.GetString("IDS_FadeTiming", resourceCulture);
            }
        }
        
        public static string IDS_Fail {
            get {
                return ResourceManager.GetString("IDS_Fail", resourceCulture);
            }
        }
        
        public static string IDS_FailedToAddECG {
            get {
                return ResourceManager.GetString("IDS_FailedToAddECG", resourceCulture);
            }
        }
        
        public static string IDS_FailedToAddRecentFiles {
            get {
                return ResourceManager.GetString("IDS_FailedToAddRecentFiles", resourceCulture);
            }
        }
        
        public static string IDS_FailedToConnect {
            get {
                return ResourceManager.GetString("IDS_FailedToConnect", resourceCulture);
            }
        }
        
        public static string IDS_FailedToConnectPI {
            get {
                return ResourceManager.GetString("IDS_FailedToConnectPI", resourceCulture);
            }
        }
        
        public static string IDS_FailedToDecompress {
            get {
                return ResourceManager.GetString("IDS_FailedToDecompress", resourceCulture);
            }
        }
        
        public static string IDS_FailedToLoad {
            get {
                return ResourceManager.GetString("IDS_FailedToLoad", resourceCulture);
            }
        }
        
        public static string IDS_FailedToLoadFile {
            get {
                return ResourceManager.GetString("IDS_FailedToLoadFile", resourceCulture);
            }
        }
        
        public static string IDS_FailedToLoadSettingsFile {
            get {
                return ResourceManager.GetString("IDS_FailedToLoadSettingsFile", resourceCulture);
            }
        }
        
        public static string IDS_FailedToOpenManual {
            get {
                return ResourceManager.GetString("IDS_FailedToOpenManual", resourceCulture);
            }
        }
        
        public static string IDS_FailedToOverwriteDDFile {
            get {
                return ResourceManager.GetString("IDS_FailedToOverwriteDDFile", resourceCulture);
            }
        }
        
        public static string IDS_FailedToSave {
            get {
                return ResourceManager.GetString("IDS_FailedToSave", resourceCulture);
            }
        }
        
        public static string IDS_FailedToSaveMonitoringData {
            get {
                return ResourceManager.GetString("IDS_FailedToSaveMonitoringData", resourceCulture);
            }
        }
        
        public static string IDS_FailedToSaveMonitoringDataFileBusy {
            get {
                return ResourceManager.GetString("IDS_FailedToSaveMonitoringDataFileBusy", resourceCulture);
            }
        }
        
        public static string IDS_FailedtoSaveSummaryData {
            get {
                return ResourceManager.GetString("IDS_FailedtoSaveSummaryData", resourceCulture);
            }
        }
        
        public static string IDS_feature_Reset {
            get {
                return ResourceManager.GetString("IDS_feature_Reset", resourceCulture);
            }
        }
        
        public static string IDS_feature_Reset_ToolTip {
            get {
                return ResourceManager.GetString("IDS_feature_Reset_ToolTip", resourceCulture);
            }
        }
        
        public static string IDS_featureExtent {
            get {
                return ResourceManager.GetString("IDS_featureExtent", resourceCulture);
            }
        }
        
        public static string IDS_FeatureNotProgrammed {
            get {
                return ResourceManager.GetString("IDS_FeatureNotProgrammed", resourceCulture);
            }
        }
        
        public static string IDS_FeatureNotSelected {
            get {
                return ResourceManager.GetString("IDS_FeatureNotSelected", resourceCulture);
            }
        }
        
        public static string IDS_FeatureNotSupported {
            get {
                return ResourceManager.GetString("IDS_FeatureNotSupported", resourceCulture);
            }
        }
        
        public static string IDS_FeatureProgrammed {
            get {
                return ResourceManager.GetString("IDS_FeatureProgrammed", resourceCulture);
            }
        }
        
        public static string IDS_Features {
            get {
                return ResourceManager.GetString("IDS_Features", resourceCulture);
            }
        }
        
        public static string IDS_FeaturesAreExcluded {
            get {
                return ResourceManager.GetString("IDS_FeaturesAreExcluded", resourceCulture);
            }
        }
        
        public static string IDS_FeaturesNotSelected {
            get {
                return ResourceManager.GetString("IDS_FeaturesNotSelected", resourceCulture);
            }
        }
        
        public static string IDS_FeaturesTitle {
            get {
                return ResourceManager.GetString("IDS_FeaturesTitle", resourceCulture);
            }
        }
        
        public static string IDS_File {
            get {
                return ResourceManager.GetString("IDS_File", resourceCulture);
            }
        }
        
        public static string IDS_FileExist {
            get {
                return ResourceManager.GetString("IDS_FileExist", resourceCulture);
            }
        }
        
        public static string IDS_FileNotAccess {
            get {
                return ResourceManager.GetString("IDS_FileNotAccess", resourceCulture);
            }
        }
        
        public static string IDS_FileNotExist {
            get {
                return ResourceManager.GetString("IDS_FileNotExist", resourceCulture);
            }
        }
    }
}
