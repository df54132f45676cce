namespace Syrovio.Tuner4TRONIC.Resources.Properties {
    public partial class Resources {
        
        public static string IDS_FileNotFound {
            get {
                return ResourceManager.GetString("IDS_FileNotFound", resourceCulture);
            }
        }
        
        public static string IDS_FileNotMatching {
            get {
                return ResourceManager.GetString("IDS_FileNotMatching", resourceCulture);
            }
        }
        
        public static string IDS_FileReadonlyMsg {
            get {
                return ResourceManager.GetString("IDS_FileReadonlyMsg", resourceCulture);
            }
        }
        
        public static string IDS_FileUsedByAnotherProcess {
            get {
                return ResourceManager.GetString("IDS_FileUsedByAnotherProcess", resourceCulture);
            }
        }
        
        public static string IDS_FinishedSuccessfully {
            get {
                return ResourceManager.GetString("IDS_FinishedSuccessfully", resourceCulture);
            }
        }
        
        public static string IDS_FirstProgramming {
            get {
                return ResourceManager.GetString("IDS_FirstProgramming", resourceCulture);
            }
        }
        
        public static string IDS_FixedCurrentMode {
            get {
                return ResourceManager.GetString("IDS_FixedCurrentMode", resourceCulture);
            }
        }
        
        public static string IDS_FNF {
            get {
                return ResourceManager.GetString("IDS_FNF", resourceCulture);
            }
        }
        
        public static string IDS_FNL {
            get {
                return ResourceManager.GetString("IDS_FNL", resourceCulture);
            }
        }
        
        public static string IDS_Folder {
            get {
                return ResourceManager.GetString("IDS_Folder", resourceCulture);
            }
        }
        
        public static string IDS_FolderDoesNotExist {
            get {
                return ResourceManager.GetString("IDS_FolderDoesNotExist", resourceCulture);
            }
        }
        
        public static string IDS_FolderDoesNotExistinNetwork {
            get {
                return ResourceManager.GetString("IDS_FolderDoesNotExistinNetwork", resourceCulture);
            }
        }
        
        public static string IDS_FolderDoesNotExists {
            get {
                return ResourceManager.GetString("IDS_FolderDoesNotExists", resourceCulture);
            }
        }
        
        public static string IDS_ForwardVoltage {
            get {
                return ResourceManager.GetString("IDS_ForwardVoltage", resourceCulture);
            }
        }
        
        public static string IDS_FoundECG {
            get {
                return ResourceManager.GetString("IDS_FoundECG", resourceCulture);
            }
        }
        
        public static string IDS_Frage {
            get {
                return ResourceManager.GetString("IDS_Frage", resourceCulture);
            }
        }
        
        public static string IDS_Frequency {
            get {
                return ResourceManager.GetString("IDS_Frequency", resourceCulture);
            }
        }
        
        public static string IDS_FWMajor {
            get {
                return ResourceManager.GetString("IDS_FWMajor", resourceCulture);
            }
        }
        
        public static string IDS_FWVersion {
            get {
                return ResourceManager.GetString("IDS_FWVersion", resourceCulture);
            }
        }
        
        public static string IDS_FWVersionNotMatching {
            get {
                return ResourceManager.GetString("IDS_FWVersionNotMatching", resourceCulture);
            }
        }
        
        public static string IDS_General_Text {
            get {
                return ResourceManager.GetString("IDS_General_Text", resourceCulture);
            }
        }
        
        public static string IDS_GeneralTabName {
            get {
                return ResourceManager.GetString("IDS_GeneralTabName", resourceCulture);
            }
        }
        
        public static string IDS_Generate {
            get {
                return ResourceManager.GetString("IDS_Generate", resourceCulture);
            }
        }
        
        public static string IDS_GenerateFile {
            get {
                return ResourceManager.GetString("IDS_GenerateFile", resourceCulture);
            }
        }
        
        public static string IDS_GenerateLuminiare {
            get {
                return ResourceManager.GetString("IDS_GenerateLuminiare", resourceCulture);
            }
        }
        
        public static string IDS_GenerateProductionFile {
            get {
                return ResourceManager.GetString("IDS_GenerateProductionFile", resourceCulture);
            }
        }
        
        public static string IDS_GenerateProductionFileFail {
            get {
                return ResourceManager.GetString("IDS_GenerateProductionFileFail", resourceCulture);
            }
        }
        
        public static string IDS_GenerateProductionFileToolTip {
            get {
                return ResourceManager.GetString("IDS_GenerateProductionFileToolTip", resourceCulture);
            }
        }
        
        public static string IDS_GenerateProductionFileToolTipDisabled {
            get {
                return ResourceManager.GetString("IDS_GenerateProductionFileToolTipDisabled", resourceCulture);
            }
        }
        
        public static string IDS_GenerateSerialNumber {
            get {
                return ResourceManager.GetString("IDS_GenerateSerialNumber", resourceCulture);
            }
        }
        
        public static string IDS_Groups {
            get {
                return ResourceManager.GetString("IDS_Groups", resourceCulture);
            }
        }
        
        public static string IDS_GTIN {
            get {
                return ResourceManager.GetString("IDS_GTIN", resourceCulture);
            }
        }
        
        public static string IDS_GTIN_Active {
            get {
                return ResourceManager.GetString("IDS_GTIN_Active", resourceCulture);
            }
        }
        
        public static string IDS_GTINNotMatching {
            get {
                return ResourceManager.GetString("IDS_GTINNotMatching", resourceCulture);
            }
        }
        
        public static string IDS_GTINNotMatching1 {
            get {
                return ResourceManager.GetString("IDS_GTINNotMatching1", resourceCulture);
            }
        }
        
        public static string IDS_Help {
            get {
                return ResourceManager.GetString("IDS_Help", resourceCulture);
            }
        }
        
        public static string IDS_HelpToolTip {
            get {
                return ResourceManager.GetString("IDS_HelpToolTip", resourceCulture);
            }
        }
        
        public static string IDS_HigherVersionFile {
            get {
                return ResourceManager.GetString("IDS_HigherVersionFile", resourceCulture);
            }
        }
        
        public static string IDS_HoldTime {
            get {
                return ResourceManager.GetString("IDS_HoldTime", resourceCulture);
            }
        }
        
        public static string IDS_HolidayModeEnabled {
            get {
                return ResourceManager.GetString("IDS_HolidayModeEnabled", resourceCulture);
            }
        }
        
        public static string IDS_HWMajor {
            get {
                return ResourceManager.GetString("IDS_HWMajor", resourceCulture);
            }
        }
        
        public static string IDS_HWProgrammerMissing {
            get {
                return ResourceManager.GetString("IDS_HWProgrammerMissing", resourceCulture);
            }
        }
        
        public static string IDS_HWVersion {
            get {
                return ResourceManager.GetString("IDS_HWVersion", resourceCulture);
            }
        }
        
        public static string IDS_HWVersionNotMatching {
            get {
                return ResourceManager.GetString("IDS_HWVersionNotMatching", resourceCulture);
            }
        }
        
        public static string IDS_IdentificationNumber {
            get {
                return ResourceManager.GetString("IDS_IdentificationNumber", resourceCulture);
            }
        }
        
        public static string IDS_IdentificationNumber_Active {
            get {
                return ResourceManager.GetString("IDS_IdentificationNumber_Active", resourceCulture);
            }
        }
        
        public static string IDS_Ignore {
            get {
                return ResourceManager.GetString("IDS_Ignore", resourceCulture);
            }
        }
        
        public static string IDS_ImageNotMatching {
            get {
                return ResourceManager.GetString("IDS_ImageNotMatching", resourceCulture);
            }
        }
        
        public static string IDS_ImageOfDDAlreadyExists {
            get {
                return ResourceManager.GetString("IDS_ImageOfDDAlreadyExists", resourceCulture);
            }
        }
        
        public static string IDS_ImportECG {
            get {
                return ResourceManager.GetString("IDS_ImportECG", resourceCulture);
            }
        }
        
        public static string IDS_ImportECGDescriptionFile {
            get {
                return ResourceManager.GetString("IDS_ImportECGDescriptionFile", resourceCulture);
            }
        }
        
        public static string IDS_ImportECGDescriptionFile_ToolTip {
            get {
                return ResourceManager.GetString("IDS_ImportECGDescriptionFile_ToolTip", resourceCulture);
            }
        }
        
        public static string IDS_ImportedOSRAMECGList {
            get {
                return ResourceManager.GetString("IDS_ImportedOSRAMECGList", resourceCulture);
            }
        }
        
        public static string IDS_ImportFailed {
            get {
                return ResourceManager.GetString("IDS_ImportFailed", resourceCulture);
            }
        }
        
        public static string IDS_IndependentOccupancySensor_Active {
            get {
                return ResourceManager.GetString("IDS_IndependentOccupancySensor_Active", resourceCulture);
            }
        }
        
        public static string IDS_IndependentOccupancySensorPresent {
            get {
                return ResourceManager.GetString("IDS_IndependentOccupancySensorPresent", resourceCulture);
            }
        }
        
        public static string IDS_InfiniteBatch {
            get {
                return ResourceManager.GetString("IDS_InfiniteBatch", resourceCulture);
            }
        }
        
        public static string IDS_Information_Software_updates {
            get {
                return ResourceManager.GetString("IDS_Information_Software_updates", resourceCulture);
            }
        }
        
        public static string IDS_InitialLuminousFlux {
            get {
                return ResourceManager.GetString("IDS_InitialLuminousFlux", resourceCulture);
            }
        }
        
        public static string IDS_InitialLuminousFlux_Active {
            get {
                return ResourceManager.GetString("IDS_InitialLuminousFlux_Active", resourceCulture);
            }
        }
        
        public static string IDS_InputPowerError {
            get {
                return ResourceManager.GetString("IDS_InputPowerError", resourceCulture);
            }
        }
        
        public static string IDS_InputPowerError_Active {
            get {
                return ResourceManager.GetString("IDS_InputPowerError_Active", resourceCulture);
            }
        }
        
        public static string IDS_InputPowerErrorAtNominalInputPower {
            get {
                return ResourceManager.GetString("IDS_InputPowerErrorAtNominalInputPower", resourceCulture);
            }
        }
        
        public static string IDS_InputPowerErrorAtPhysicalMinimumLevel {
            get {
                return ResourceManager.GetString("IDS_InputPowerErrorAtPhysicalMinimumLevel", resourceCulture);
            }
        }
        
        public static string IDS_InputPowerErrorPhysicalMin_Active {
            get {
                return ResourceManager.GetString("IDS_InputPowerErrorPhysicalMin_Active", resourceCulture);
            }
        }
        
        public static string IDS_InstalledUpdate {
            get {
                return ResourceManager.GetString("IDS_InstalledUpdate", resourceCulture);
            }
        }
        
        public static string IDS_InterfaceDisconnected {
            get {
                return ResourceManager.GetString("IDS_InterfaceDisconnected", resourceCulture);
            }
        }
        
        public static string IDS_InterfaceInUse {
            get {
                return ResourceManager.GetString("IDS_InterfaceInUse", resourceCulture);
            }
        }
        
        public static string IDS_InternalControlGearReferenceTemperature {
            get {
                return ResourceManager.GetString("IDS_InternalControlGearReferenceTemperature", resourceCulture);
            }
        }
        
        public static string IDS_InternalControlGearRefernceTemperature_Active {
            get {
                return ResourceManager.GetString("IDS_InternalControlGearRefernceTemperature_Active", resourceCulture);
            }
        }
        
        public static string IDS_InternalDriverReferenceTemperature {
            get {
                return ResourceManager.GetString("IDS_InternalDriverReferenceTemperature", resourceCulture);
            }
        }
        
        public static string IDS_InternalDriverReferenceTemperature_Active {
            get {
                return ResourceManager.GetString("IDS_InternalDriverReferenceTemperature_Active", resourceCulture);
            }
        }
        
        public static string IDS_Invalid {
            get {
                return ResourceManager.GetString("IDS_Invalid", resourceCulture);
            }
        }
        
        public static string IDS_InvalidConfig {
            get {
                return ResourceManager.GetString("IDS_InvalidConfig", resourceCulture);
            }
        }
        
        public static string IDS_InvalidDALIProperties {
            get {
                return ResourceManager.GetString("IDS_InvalidDALIProperties", resourceCulture);
            }
        }
        
        public static string IDS_InvalidDaliPropertiesInConfiguration {
            get {
                return ResourceManager.GetString("IDS_InvalidDaliPropertiesInConfiguration", resourceCulture);
            }
        }
        
        public static string IDS_InvalidECG {
            get {
                return ResourceManager.GetString("IDS_InvalidECG", resourceCulture);
            }
        }
        
        public static string IDS_InvalidFile {
            get {
                return ResourceManager.GetString("IDS_InvalidFile", resourceCulture);
            }
        }
        
        public static string IDS_InvalidFilePath {
            get {
                return ResourceManager.GetString("IDS_InvalidFilePath", resourceCulture);
            }
        }
        
        public static string IDS_InvalidFormat {
            get {
                return ResourceManager.GetString("IDS_InvalidFormat", resourceCulture);
            }
        }
        
        public static string IDS_InvalidInputs {
            get {
                return ResourceManager.GetString("IDS_InvalidInputs", resourceCulture);
            }
        }
        
        public static string IDS_InvalidMaxInstance {
            get {
                return ResourceManager.GetString("IDS_InvalidMaxInstance", resourceCulture);
            }
        }
        
        public static string IDS_InvalidPIN {
            get {
                return ResourceManager.GetString("IDS_InvalidPIN", resourceCulture);
            }
        }
        
        public static string IDS_InvalidPrinterSettings {
            get {
                return ResourceManager.GetString("IDS_InvalidPrinterSettings", resourceCulture);
            }
        }
        
        public static string IDS_InvalidValue {
            get {
                return ResourceManager.GetString("IDS_InvalidValue", resourceCulture);
            }
        }
        
        public static string IDS_InvalidValueFromFile {
            get {
                return ResourceManager.GetString("IDS_InvalidValueFromFile", resourceCulture);
            }
        }
        
        public static string IDS_IsAutoDisablePSToolTip {
            get {
                return ResourceManager.GetString("IDS_IsAutoDisablePSToolTip", resourceCulture);
            }
        }
        
        public static string IDS_IsNotSupported {
            get {
                return ResourceManager.GetString("IDS_IsNotSupported", resourceCulture);
            }
        }
        
        public static string IDS_IsWritingToDevice {
            get {
                return ResourceManager.GetString("IDS_IsWritingToDevice", resourceCulture);
            }
        }
        
        public static string IDS_KeepDali {
            get {
                return ResourceManager.GetString("IDS_KeepDali", resourceCulture);
            }
        }
        
        public static string IDS_LABEL_PRINTING_SETTINGS {
            get {
                return ResourceManager.GetString("IDS_LABEL_PRINTING_SETTINGS", resourceCulture);
            }
        }
        
        public static string IDS_LABEL_PRINTING_SETTINGS_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_LABEL_PRINTING_SETTINGS_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_LabelDefinitionFile {
            get {
                return ResourceManager.GetString("IDS_LabelDefinitionFile", resourceCulture);
            }
        }
        
        public static string IDS_LabelDefinitionFileDoesNotExist {
            get {
                return ResourceManager.GetString("IDS_LabelDefinitionFileDoesNotExist", resourceCulture);
            }
        }
        
        public static string IDS_LabelPrinting {
            get {
                return ResourceManager.GetString("IDS_LabelPrinting", resourceCulture);
            }
        }
        
        public static string IDS_LabelPrintingFailed {
            get {
                return ResourceManager.GetString("IDS_LabelPrintingFailed", resourceCulture);
            }
        }
        
        public static string IDS_LabelPrintingSettings {
            get {
                return ResourceManager.GetString("IDS_LabelPrintingSettings", resourceCulture);
            }
        }
        
        public static string IDS_LabelPrintingStarted {
            get {
                return ResourceManager.GetString("IDS_LabelPrintingStarted", resourceCulture);
            }
        }
        
        public static string IDS_LabelPrintingToolTip {
            get {
                return ResourceManager.GetString("IDS_LabelPrintingToolTip", resourceCulture);
            }
        }
        
        public static string IDS_LampOperatingTime {
            get {
                return ResourceManager.GetString("IDS_LampOperatingTime", resourceCulture);
            }
        }
        
        public static string IDS_LampOperationMode {
            get {
                return ResourceManager.GetString("IDS_LampOperationMode", resourceCulture);
            }
        }
        
        public static string IDS_Latitude {
            get {
                return ResourceManager.GetString("IDS_Latitude", resourceCulture);
            }
        }
        
        public static string IDS_Leave_Admin_Tooltip {
            get {
                return ResourceManager.GetString("IDS_Leave_Admin_Tooltip", resourceCulture);
            }
        }
        
        public static string IDS_LEDAndModuleData {
            get {
                return ResourceManager.GetString("IDS_LEDAndModuleData", resourceCulture);
            }
        }
        
        public static string IDS_LEDDataCurrent {
            get {
                return ResourceManager.GetString("IDS_LEDDataCurrent", resourceCulture);
            }
        }
        
        public static string IDS_LEDDataTemperature {
            get {
                return ResourceManager.GetString("IDS_LEDDataTemperature", resourceCulture);
            }
        }
        
        public static string IDS_LEDModuleConfiguration {
            get {
                return ResourceManager.GetString("IDS_LEDModuleConfiguration", resourceCulture);
            }
        }
        
        public static string IDS_LEDModuleImport {
            get {
                return ResourceManager.GetString("IDS_LEDModuleImport", resourceCulture);
            }
        }
        
        public static string IDS_LEDModuleImportedSuccessfully {
            get {
                return ResourceManager.GetString("IDS_LEDModuleImportedSuccessfully", resourceCulture);
            }
        }
        
        public static string IDS_LEDModuleImportUnsuccessfull {
            get {
                return ResourceManager.GetString("IDS_LEDModuleImportUnsuccessfull", resourceCulture);
            }
        }
        
        public static string IDS_LEDSet {
            get {
                return ResourceManager.GetString("IDS_LEDSet", resourceCulture);
            }
        }
        
        public static string IDS_LEDsetMode {
            get {
                return ResourceManager.GetString("IDS_LEDsetMode", resourceCulture);
            }
        }
        
        public static string IDS_LEDSetProtectionEnabled {
            get {
                return ResourceManager.GetString("IDS_LEDSetProtectionEnabled", resourceCulture);
            }
        }
        
        public static string IDS_LEDsInOneStringPerLEDChannel {
            get {
                return ResourceManager.GetString("IDS_LEDsInOneStringPerLEDChannel", resourceCulture);
            }
        }
        
        public static string IDS_LessThanOrEqual {
            get {
                return ResourceManager.GetString("IDS_LessThanOrEqual", resourceCulture);
            }
        }
        
        public static string IDS_Level {
            get {
                return ResourceManager.GetString("IDS_Level", resourceCulture);
            }
        }
        
        public static string IDS_License_Print {
            get {
                return ResourceManager.GetString("IDS_License_Print", resourceCulture);
            }
        }
        
        public static string IDS_LicenseFileName {
            get {
                return ResourceManager.GetString("IDS_LicenseFileName", resourceCulture);
            }
        }
        
        public static string IDS_LicenseKeyRequired {
            get {
                return ResourceManager.GetString("IDS_LicenseKeyRequired", resourceCulture);
            }
        }
        
        public static string IDS_LifeTime {
            get {
                return ResourceManager.GetString("IDS_LifeTime", resourceCulture);
            }
        }
        
        public static string IDS_LightDistributionType {
            get {
                return ResourceManager.GetString("IDS_LightDistributionType", resourceCulture);
            }
        }
        
        public static string IDS_LightDistributionType_Active {
            get {
                return ResourceManager.GetString("IDS_LightDistributionType_Active", resourceCulture);
            }
        }
        
        public static string IDS_LightLevel {
            get {
                return ResourceManager.GetString("IDS_LightLevel", resourceCulture);
            }
        }
        
        public static string IDS_LightOutput {
            get {
                return ResourceManager.GetString("IDS_LightOutput", resourceCulture);
            }
        }
        
        public static string IDS_LightSensorLS {
            get {
                return ResourceManager.GetString("IDS_LightSensorLS", resourceCulture);
            }
        }
        
        public static string IDS_LightThreshold {
            get {
                return ResourceManager.GetString("IDS_LightThreshold", resourceCulture);
            }
        }
        
        public static string IDS_Limits {
            get {
                return ResourceManager.GetString("IDS_Limits", resourceCulture);
            }
        }
        
        public static string IDS_LinearMode {
            get {
                return ResourceManager.GetString("IDS_LinearMode", resourceCulture);
            }
        }
        
        public static string IDS_LoadConfigurationForProgramming {
            get {
                return ResourceManager.GetString("IDS_LoadConfigurationForProgramming", resourceCulture);
            }
        }
        
        public static string IDS_LoadECG {
            get {
                return ResourceManager.GetString("IDS_LoadECG", resourceCulture);
            }
        }
        
        public static string IDS_LoadingImageProblem {
            get {
                return ResourceManager.GetString("IDS_LoadingImageProblem", resourceCulture);
            }
        }
        
        public static string IDS_LoadingLuminaireParameter {
            get {
                return ResourceManager.GetString("IDS_LoadingLuminaireParameter", resourceCulture);
            }
        }
        
        public static string IDS_LoadLuminaireProductionFile {
            get {
                return ResourceManager.GetString("IDS_LoadLuminaireProductionFile", resourceCulture);
            }
        }
        
        public static string IDS_LoadProductionFile {
            get {
                return ResourceManager.GetString("IDS_LoadProductionFile", resourceCulture);
            }
        }
        
        public static string IDS_Location {
            get {
                return ResourceManager.GetString("IDS_Location", resourceCulture);
            }
        }
        
        public static string IDS_Location_Date {
            get {
                return ResourceManager.GetString("IDS_Location_Date", resourceCulture);
            }
        }
        
        public static string IDS_LockableFeatures {
            get {
                return ResourceManager.GetString("IDS_LockableFeatures", resourceCulture);
            }
        }
        
        public static string IDS_LockCheck {
            get {
                return ResourceManager.GetString("IDS_LockCheck", resourceCulture);
            }
        }
        
        public static string IDS_LockDALIParameter {
            get {
                return ResourceManager.GetString("IDS_LockDALIParameter", resourceCulture);
            }
        }
        
        public static string IDS_LockDCLightLevel {
            get {
                return ResourceManager.GetString("IDS_LockDCLightLevel", resourceCulture);
            }
        }
        
        public static string IDS_LockedDaliParametersWarning {
            get {
                return ResourceManager.GetString("IDS_LockedDaliParametersWarning", resourceCulture);
            }
        }
        
        public static string IDS_LockedFeatures {
            get {
                return ResourceManager.GetString("IDS_LockedFeatures", resourceCulture);
            }
        }
        
        public static string IDS_LockSettings {
            get {
                return ResourceManager.GetString("IDS_LockSettings", resourceCulture);
            }
        }
        
        public static string IDS_LogaritmicMode {
            get {
                return ResourceManager.GetString("IDS_LogaritmicMode", resourceCulture);
            }
        }
        
        public static string IDS_Loggings {
            get {
                return ResourceManager.GetString("IDS_Loggings", resourceCulture);
            }
        }
        
        public static string IDS_Longitude {
            get {
                return ResourceManager.GetString("IDS_Longitude", resourceCulture);
            }
        }
        
        public static string IDS_LongPush {
            get {
                return ResourceManager.GetString("IDS_LongPush", resourceCulture);
            }
        }
        
        public static string IDS_LongPushEnabled {
            get {
                return ResourceManager.GetString("IDS_LongPushEnabled", resourceCulture);
            }
        }
        
        public static string IDS_LowerVersionFile {
            get {
                return ResourceManager.GetString("IDS_LowerVersionFile", resourceCulture);
            }
        }
        
        public static string IDS_LowLevelDimmingMode {
            get {
                return ResourceManager.GetString("IDS_LowLevelDimmingMode", resourceCulture);
            }
        }
        
        public static string IDS_LSIDevice_Active {
            get {
                return ResourceManager.GetString("IDS_LSIDevice_Active", resourceCulture);
            }
        }
        
        public static string IDS_LSIDevicePresent {
            get {
                return ResourceManager.GetString("IDS_LSIDevicePresent", resourceCulture);
            }
        }
        
        public static string IDS_Luminaire {
            get {
                return ResourceManager.GetString("IDS_Luminaire", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireBasicInfo {
            get {
                return ResourceManager.GetString("IDS_LuminaireBasicInfo", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireBatchCompleted {
            get {
                return ResourceManager.GetString("IDS_LuminaireBatchCompleted", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireColor {
            get {
                return ResourceManager.GetString("IDS_LuminaireColor", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireColor_Active {
            get {
                return ResourceManager.GetString("IDS_LuminaireColor_Active", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireConfig {
            get {
                return ResourceManager.GetString("IDS_LuminaireConfig", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireConfigurations {
            get {
                return ResourceManager.GetString("IDS_LuminaireConfigurations", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireConfigured {
            get {
                return ResourceManager.GetString("IDS_LuminaireConfigured", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireCountExceedsBatchsize {
            get {
                return ResourceManager.GetString("IDS_LuminaireCountExceedsBatchsize", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireDateOfManufacture {
            get {
                return ResourceManager.GetString("IDS_LuminaireDateOfManufacture", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireDateOfManufacture_Active {
            get {
                return ResourceManager.GetString("IDS_LuminaireDateOfManufacture_Active", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireDDNotMatching {
            get {
                return ResourceManager.GetString("IDS_LuminaireDDNotMatching", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireDescription {
            get {
                return ResourceManager.GetString("IDS_LuminaireDescription", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireDetected {
            get {
                return ResourceManager.GetString("IDS_LuminaireDetected", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireFile {
            get {
                return ResourceManager.GetString("IDS_LuminaireFile", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireIdentification {
            get {
                return ResourceManager.GetString("IDS_LuminaireIdentification", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireIdentification_Active {
            get {
                return ResourceManager.GetString("IDS_LuminaireIdentification_Active", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireIdentificationNumber {
            get {
                return ResourceManager.GetString("IDS_LuminaireIdentificationNumber", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireIdentificationNumber_Active {
            get {
                return ResourceManager.GetString("IDS_LuminaireIdentificationNumber_Active", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireInfo {
            get {
                return ResourceManager.GetString("IDS_LuminaireInfo", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireInfoConfirm {
            get {
                return ResourceManager.GetString("IDS_LuminaireInfoConfirm", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireInfoParameter {
            get {
                return ResourceManager.GetString("IDS_LuminaireInfoParameter", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireInfoTypesNotSupported {
            get {
                return ResourceManager.GetString("IDS_LuminaireInfoTypesNotSupported", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireManufacturerGTIN {
            get {
                return ResourceManager.GetString("IDS_LuminaireManufacturerGTIN", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireManufacturerGTIN_Active {
            get {
                return ResourceManager.GetString("IDS_LuminaireManufacturerGTIN_Active", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireName {
            get {
                return ResourceManager.GetString("IDS_LuminaireName", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireNotConnected {
            get {
                return ResourceManager.GetString("IDS_LuminaireNotConnected", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireNotFound {
            get {
                return ResourceManager.GetString("IDS_LuminaireNotFound", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireNotFound1 {
            get {
                return ResourceManager.GetString("IDS_LuminaireNotFound1", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireParameterStatus {
            get {
                return ResourceManager.GetString("IDS_LuminaireParameterStatus", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireProductionFile {
            get {
                return ResourceManager.GetString("IDS_LuminaireProductionFile", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireProgrammed {
            get {
                return ResourceManager.GetString("IDS_LuminaireProgrammed", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireStatus {
            get {
                return ResourceManager.GetString("IDS_LuminaireStatus", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireWeekOfManufacture {
            get {
                return ResourceManager.GetString("IDS_LuminaireWeekOfManufacture", resourceCulture);
            }
        }
        
        public static string IDS_LuminaireYearOfManufacture {
            get {
                return ResourceManager.GetString("IDS_LuminaireYearOfManufacture", resourceCulture);
            }
        }
        
        public static string IDS_LuminCode {
            get {
                return ResourceManager.GetString("IDS_LuminCode", resourceCulture);
            }
        }
        
        public static string IDS_LuminConfigNotMatching {
            get {
                return ResourceManager.GetString("IDS_LuminConfigNotMatching", resourceCulture);
            }
        }
        
        public static string IDS_LuminCongDoesntMatch {
            get {
                return ResourceManager.GetString("IDS_LuminCongDoesntMatch", resourceCulture);
            }
        }
        
        public static string IDS_LuminousFlux {
            get {
                return ResourceManager.GetString("IDS_LuminousFlux", resourceCulture);
            }
        }
        
        public static string IDS_LuminousFlux_100 {
            get {
                return ResourceManager.GetString("IDS_LuminousFlux_100", resourceCulture);
            }
        }
        
        public static string IDS_MainDIM_DALI {
            get {
                return ResourceManager.GetString("IDS_MainDIM_DALI", resourceCulture);
            }
        }
        
        public static string IDS_MainsDIM {
            get {
                return ResourceManager.GetString("IDS_MainsDIM", resourceCulture);
            }
        }
        
        public static string IDS_MainsFrequency {
            get {
                return ResourceManager.GetString("IDS_MainsFrequency", resourceCulture);
            }
        }
        
        public static string IDS_MainsPowerDALIOutOfPhysicalRange {
            get {
                return ResourceManager.GetString("IDS_MainsPowerDALIOutOfPhysicalRange", resourceCulture);
            }
        }
        
        public static string IDS_MainsPowerONColour {
            get {
                return ResourceManager.GetString("IDS_MainsPowerONColour", resourceCulture);
            }
        }
        
        public static string IDS_MainsPowerOnColourOutOfRange {
            get {
                return ResourceManager.GetString("IDS_MainsPowerOnColourOutOfRange", resourceCulture);
            }
        }
        
        public static string IDS_MainsPowerONColourPowerOFF {
            get {
                return ResourceManager.GetString("IDS_MainsPowerONColourPowerOFF", resourceCulture);
            }
        }
        
        public static string IDS_MainsVoltage {
            get {
                return ResourceManager.GetString("IDS_MainsVoltage", resourceCulture);
            }
        }
        
        public static string IDS_Manual {
            get {
                return ResourceManager.GetString("IDS_Manual", resourceCulture);
            }
        }
        
        public static string IDS_Manual_Programming {
            get {
                return ResourceManager.GetString("IDS_Manual_Programming", resourceCulture);
            }
        }
        
        public static string IDS_ManualOnlineCheckUpdatesMenuItem {
            get {
                return ResourceManager.GetString("IDS_ManualOnlineCheckUpdatesMenuItem", resourceCulture);
            }
        }
    }
}
