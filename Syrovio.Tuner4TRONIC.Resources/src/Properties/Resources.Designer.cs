namespace Syrovio.Tuner4TRONIC.Resources.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), DebuggerNonUserCode]
    public partial class Resources
    {

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;


        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (Resources.resourceMan == null)
                {
                    Resources.resourceMan = new ResourceManager("Syrovio.Tuner4TRONIC.Resources.Properties.Resources", typeof(Resources).Assembly);
                }
                return Resources.resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return Resources.resourceCulture;
            }
            set
            {
                Resources.resourceCulture = value;
            }
        }
        public static string IDS_
        {
            get
            {
                return Resources.ResourceManager.GetString("IDS_", Resources.resourceCulture);
            }
        }
        
        public static string IDS_About
        {
            get
            {
                return Resources.ResourceManager.GetString("IDS_About", Resources.resourceCulture);
            }
        }
        
        public static string IDS_About_Copyright
        {
            get
            {
                return Resources.ResourceManager.GetString("IDS_About_Copyright", Resources.resourceCulture);
            }
        }
        
        public static string IDS_About_Homepage
        {
            get
            {
                return Resources.ResourceManager.GetString("IDS_About_Homepage", Resources.resourceCulture);
            }
        }
        
        public static string IDS_About_InstalledDotNetVersion
        {
            get
            {
                return Resources.ResourceManager.GetString("IDS_About_InstalledDotNetVersion", Resources.resourceCulture);
            }
        }
        
        public static string IDS_About_ServicePack {
            get {
                return ResourceManager.GetString("IDS_About_ServicePack", resourceCulture);
            }
        }
        
        public static string IDS_About_SoftwareVersion {
            get {
                return ResourceManager.GetString("IDS_About_SoftwareVersion", resourceCulture);
            }
        }
        
        public static string IDS_About_Tab_Text {
            get {
                return ResourceManager.GetString("IDS_About_Tab_Text", resourceCulture);
            }
        }
        
        public static string IDS_About_TabName {
            get {
                return ResourceManager.GetString("IDS_About_TabName", resourceCulture);
            }
        }
        
        public static string IDS_About_UserName {
            get {
                return ResourceManager.GetString("IDS_About_UserName", resourceCulture);
            }
        }
        
        public static string IDS_About_WindowsVersion {
            get {
                return ResourceManager.GetString("IDS_About_WindowsVersion", resourceCulture);
            }
        }
        
        public static string IDS_AboutToolTip {
            get {
                return ResourceManager.GetString("IDS_AboutToolTip", resourceCulture);
            }
        }
        
        public static string IDS_AboutToolTipProduction {
            get {
                return ResourceManager.GetString("IDS_AboutToolTipProduction", resourceCulture);
            }
        }
        
        public static string IDS_AccuracyOfDataFromECG {
            get {
                return ResourceManager.GetString("IDS_AccuracyOfDataFromECG", resourceCulture);
            }
        }
        
        public static string IDS_ActivateBurnIn {
            get {
                return ResourceManager.GetString("IDS_ActivateBurnIn", resourceCulture);
            }
        }
        
        public static string IDS_ActivateEOL {
            get {
                return ResourceManager.GetString("IDS_ActivateEOL", resourceCulture);
            }
        }
        
        public static string IDS_ActivationInfo1 {
            get {
                return ResourceManager.GetString("IDS_ActivationInfo1", resourceCulture);
            }
        }
        
        public static string IDS_ActivationInfoActivate {
            get {
                return ResourceManager.GetString("IDS_ActivationInfoActivate", resourceCulture);
            }
        }
        
        public static string IDS_ActivationInfoDeActivate {
            get {
                return ResourceManager.GetString("IDS_ActivationInfoDeActivate", resourceCulture);
            }
        }
        
        public static string IDS_Active {
            get {
                return ResourceManager.GetString("IDS_Active", resourceCulture);
            }
        }
        
        public static string IDS_AdaptedParameters {
            get {
                return ResourceManager.GetString("IDS_AdaptedParameters", resourceCulture);
            }
        }
        
        public static string IDS_Add {
            get {
                return ResourceManager.GetString("IDS_Add", resourceCulture);
            }
        }
        
        public static string IDS_AddDummy {
            get {
                return ResourceManager.GetString("IDS_AddDummy", resourceCulture);
            }
        }
        
        public static string IDS_AddDummyECG {
            get {
                return ResourceManager.GetString("IDS_AddDummyECG", resourceCulture);
            }
        }
        
        public static string IDS_AdditionalLuminaireInfo {
            get {
                return ResourceManager.GetString("IDS_AdditionalLuminaireInfo", resourceCulture);
            }
        }
        
        public static string IDS_AdditionalLuminaireInfo_Active {
            get {
                return ResourceManager.GetString("IDS_AdditionalLuminaireInfo_Active", resourceCulture);
            }
        }
        
        public static string IDS_AddSyrovioECG {
            get {
                return ResourceManager.GetString("IDS_AddSyrovioECG", resourceCulture);
            }
        }
        
        public static string IDS_AddressError {
            get {
                return ResourceManager.GetString("IDS_AddressError", resourceCulture);
            }
        }
        
        public static string IDS_ADMINISTRATIVE_PIN_SETTINGS {
            get {
                return ResourceManager.GetString("IDS_ADMINISTRATIVE_PIN_SETTINGS", resourceCulture);
            }
        }
        
        public static string IDS_ADMINISTRATIVE_PIN_SETTINGS_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_ADMINISTRATIVE_PIN_SETTINGS_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_AdministrativePINSettings {
            get {
                return ResourceManager.GetString("IDS_AdministrativePINSettings", resourceCulture);
            }
        }
        
        public static string IDS_AdministrativePINSettingsMenu {
            get {
                return ResourceManager.GetString("IDS_AdministrativePINSettingsMenu", resourceCulture);
            }
        }
        
        public static string IDS_AdministrativePINSettingToolTip {
            get {
                return ResourceManager.GetString("IDS_AdministrativePINSettingToolTip", resourceCulture);
            }
        }
        
        public static string IDS_Advanced_Settings {
            get {
                return ResourceManager.GetString("IDS_Advanced_Settings", resourceCulture);
            }
        }
        
        public static string IDS_AdvancedSetting {
            get {
                return ResourceManager.GetString("IDS_AdvancedSetting", resourceCulture);
            }
        }
        
        public static string IDS_AlertCriteria {
            get {
                return ResourceManager.GetString("IDS_AlertCriteria", resourceCulture);
            }
        }
        
        public static string IDS_All {
            get {
                return ResourceManager.GetString("IDS_All", resourceCulture);
            }
        }
        
        public static string IDS_AllECGs {
            get {
                return ResourceManager.GetString("IDS_AllECGs", resourceCulture);
            }
        }
        
        public static string IDS_AllfeatureExtent {
            get {
                return ResourceManager.GetString("IDS_AllfeatureExtent", resourceCulture);
            }
        }
        
        public static string IDS_AlreadyExists {
            get {
                return ResourceManager.GetString("IDS_AlreadyExists", resourceCulture);
            }
        }
        
        public static string IDS_AlreadyUpgraded {
            get {
                return ResourceManager.GetString("IDS_AlreadyUpgraded", resourceCulture);
            }
        }
        
        public static string IDS_AlternateLabelPath {
            get {
                return ResourceManager.GetString("IDS_AlternateLabelPath", resourceCulture);
            }
        }
        
        public static string IDS_ApplicationTitle {
            get {
                return ResourceManager.GetString("IDS_ApplicationTitle", resourceCulture);
            }
        }
        
        public static string IDS_AppRunning {
            get {
                return ResourceManager.GetString("IDS_AppRunning", resourceCulture);
            }
        }
        
        public static string IDS_AppSharing {
            get {
                return ResourceManager.GetString("IDS_AppSharing", resourceCulture);
            }
        }
        
        public static string IDS_AstroBased {
            get {
                return ResourceManager.GetString("IDS_AstroBased", resourceCulture);
            }
        }
        
        public static string IDS_AstroDIM {
            get {
                return ResourceManager.GetString("IDS_AstroDIM", resourceCulture);
            }
        }
        
        public static string IDS_AstroDIM_DALI {
            get {
                return ResourceManager.GetString("IDS_AstroDIM_DALI", resourceCulture);
            }
        }
        
        public static string IDS_AstroDIM_PD {
            get {
                return ResourceManager.GetString("IDS_AstroDIM_PD", resourceCulture);
            }
        }
        
        public static string IDS_AstroDIM_PD_DALI {
            get {
                return ResourceManager.GetString("IDS_AstroDIM_PD_DALI", resourceCulture);
            }
        }
        
        public static string IDS_AstroDim_StartTime {
            get {
                return ResourceManager.GetString("IDS_AstroDim_StartTime", resourceCulture);
            }
        }
        
        public static string IDS_AstroDIMFadeTime {
            get {
                return ResourceManager.GetString("IDS_AstroDIMFadeTime", resourceCulture);
            }
        }
        
        public static string IDS_AstroDIMPD_DALI {
            get {
                return ResourceManager.GetString("IDS_AstroDIMPD_DALI", resourceCulture);
            }
        }
        
        public static string IDS_AtleastOne {
            get {
                return ResourceManager.GetString("IDS_AtleastOne", resourceCulture);
            }
        }
        
        public static string IDS_AutoCheckUpdatesOptionMenuItem {
            get {
                return ResourceManager.GetString("IDS_AutoCheckUpdatesOptionMenuItem", resourceCulture);
            }
        }
        
        public static string IDS_AutoDetect_StepDIMInvers_DALI {
            get {
                return ResourceManager.GetString("IDS_AutoDetect_StepDIMInvers_DALI", resourceCulture);
            }
        }
        
        public static string IDS_AutoDisablePresenceSensor {
            get {
                return ResourceManager.GetString("IDS_AutoDisablePresenceSensor", resourceCulture);
            }
        }
        
        public static string IDS_Automatic_Programming {
            get {
                return ResourceManager.GetString("IDS_Automatic_Programming", resourceCulture);
            }
        }
        
        public static string IDS_AutomaticLog {
            get {
                return ResourceManager.GetString("IDS_AutomaticLog", resourceCulture);
            }
        }
        
        public static string IDS_AutomaticLogDurationMessage {
            get {
                return ResourceManager.GetString("IDS_AutomaticLogDurationMessage", resourceCulture);
            }
        }
        
        public static string IDS_AutomaticLogSettings {
            get {
                return ResourceManager.GetString("IDS_AutomaticLogSettings", resourceCulture);
            }
        }
        
        public static string IDS_AutomaticLogWarning {
            get {
                return ResourceManager.GetString("IDS_AutomaticLogWarning", resourceCulture);
            }
        }
        
        public static string IDS_AutomaticLogWarningMessage {
            get {
                return ResourceManager.GetString("IDS_AutomaticLogWarningMessage", resourceCulture);
            }
        }
        
        public static string IDS_AutomaticOrManual {
            get {
                return ResourceManager.GetString("IDS_AutomaticOrManual", resourceCulture);
            }
        }
        
        public static string IDS_AutomaticStepDIMInvers {
            get {
                return ResourceManager.GetString("IDS_AutomaticStepDIMInvers", resourceCulture);
            }
        }
        
        public static string IDS_AutomaticStepDIMInvers_DALI {
            get {
                return ResourceManager.GetString("IDS_AutomaticStepDIMInvers_DALI", resourceCulture);
            }
        }
        
        public static string IDS_AutoMultiLuminProgramming {
            get {
                return ResourceManager.GetString("IDS_AutoMultiLuminProgramming", resourceCulture);
            }
        }
        
        public static string IDS_AutoProgrammingButtonText {
            get {
                return ResourceManager.GetString("IDS_AutoProgrammingButtonText", resourceCulture);
            }
        }
        
        public static string IDS_AutoProgrammingStarted {
            get {
                return ResourceManager.GetString("IDS_AutoProgrammingStarted", resourceCulture);
            }
        }
        
        public static string IDS_AuxOutput {
            get {
                return ResourceManager.GetString("IDS_AuxOutput", resourceCulture);
            }
        }
        
        public static string IDS_Available {
            get {
                return ResourceManager.GetString("IDS_Available", resourceCulture);
            }
        }
        
        public static string IDS_Bartender {
            get {
                return ResourceManager.GetString("IDS_Bartender", resourceCulture);
            }
        }
        
        public static string IDS_BartenderPrintFile {
            get {
                return ResourceManager.GetString("IDS_BartenderPrintFile", resourceCulture);
            }
        }
        
        public static string IDS_BartenderPrintingApplication {
            get {
                return ResourceManager.GetString("IDS_BartenderPrintingApplication", resourceCulture);
            }
        }
        
        public static string IDS_BartenderTemplate {
            get {
                return ResourceManager.GetString("IDS_BartenderTemplate", resourceCulture);
            }
        }
        
        public static string IDS_BasicCode {
            get {
                return ResourceManager.GetString("IDS_BasicCode", resourceCulture);
            }
        }
        
        public static string IDS_Batchsize {
            get {
                return ResourceManager.GetString("IDS_Batchsize", resourceCulture);
            }
        }
        
        public static string IDS_BatchSizePcs {
            get {
                return ResourceManager.GetString("IDS_BatchSizePcs", resourceCulture);
            }
        }
        
        public static string IDS_BatchTooltip {
            get {
                return ResourceManager.GetString("IDS_BatchTooltip", resourceCulture);
            }
        }
        
        public static string IDS_BOOST {
            get {
                return ResourceManager.GetString("IDS_BOOST", resourceCulture);
            }
        }
        
        public static string IDS_Browse {
            get {
                return ResourceManager.GetString("IDS_Browse", resourceCulture);
            }
        }
        
        public static string IDS_BurnInTime {
            get {
                return ResourceManager.GetString("IDS_BurnInTime", resourceCulture);
            }
        }
        
        public static string IDS_ButtonContinueAnyways {
            get {
                return ResourceManager.GetString("IDS_ButtonContinueAnyways", resourceCulture);
            }
        }
        
        public static string IDS_Cancel {
            get {
                return ResourceManager.GetString("IDS_Cancel", resourceCulture);
            }
        }
        
        public static string IDS_CannotAddECG {
            get {
                return ResourceManager.GetString("IDS_CannotAddECG", resourceCulture);
            }
        }
        
        public static string IDS_CannotBeCompared {
            get {
                return ResourceManager.GetString("IDS_CannotBeCompared", resourceCulture);
            }
        }
        
        public static string IDS_CF {
            get {
                return ResourceManager.GetString("IDS_CF", resourceCulture);
            }
        }
        
        public static string IDS_Changed {
            get {
                return ResourceManager.GetString("IDS_Changed", resourceCulture);
            }
        }
        
        public static string IDS_ChangeImage {
            get {
                return ResourceManager.GetString("IDS_ChangeImage", resourceCulture);
            }
        }
        
        public static string IDS_ChangeOnlineServiceinSettings {
            get {
                return ResourceManager.GetString("IDS_ChangeOnlineServiceinSettings", resourceCulture);
            }
        }
        
        public static string IDS_CheckECGPowerOnStatus {
            get {
                return ResourceManager.GetString("IDS_CheckECGPowerOnStatus", resourceCulture);
            }
        }
        
        public static string IDS_Clean {
            get {
                return ResourceManager.GetString("IDS_Clean", resourceCulture);
            }
        }
        
        public static string IDS_CleanLoggings {
            get {
                return ResourceManager.GetString("IDS_CleanLoggings", resourceCulture);
            }
        }
        
        public static string IDS_ClearAll {
            get {
                return ResourceManager.GetString("IDS_ClearAll", resourceCulture);
            }
        }
        
        public static string IDS_ClearDali {
            get {
                return ResourceManager.GetString("IDS_ClearDali", resourceCulture);
            }
        }
        
        public static string IDS_ClearDAliAddressingTooltip {
            get {
                return ResourceManager.GetString("IDS_ClearDAliAddressingTooltip", resourceCulture);
            }
        }
        
        public static string IDS_ClearingOldReportsFail {
            get {
                return ResourceManager.GetString("IDS_ClearingOldReportsFail", resourceCulture);
            }
        }
        
        public static string IDS_ClearLogConfirm {
            get {
                return ResourceManager.GetString("IDS_ClearLogConfirm", resourceCulture);
            }
        }
        
        public static string IDS_ClearResultConfirm {
            get {
                return ResourceManager.GetString("IDS_ClearResultConfirm", resourceCulture);
            }
        }
        
        public static string IDS_ClearResultsConfirmation {
            get {
                return ResourceManager.GetString("IDS_ClearResultsConfirmation", resourceCulture);
            }
        }
        
        public static string IDS_ClickManual {
            get {
                return ResourceManager.GetString("IDS_ClickManual", resourceCulture);
            }
        }
        
        public static string IDS_ClickOKToActivateOnlineServicesInfo {
            get {
                return ResourceManager.GetString("IDS_ClickOKToActivateOnlineServicesInfo", resourceCulture);
            }
        }
        
        public static string IDS_CLMEnabled {
            get {
                return ResourceManager.GetString("IDS_CLMEnabled", resourceCulture);
            }
        }
        
        public static string IDS_CloseCurrentProject {
            get {
                return ResourceManager.GetString("IDS_CloseCurrentProject", resourceCulture);
            }
        }
        
        public static string IDS_CloseFailed {
            get {
                return ResourceManager.GetString("IDS_CloseFailed", resourceCulture);
            }
        }
        
        public static string IDS_CLumen_XAxis {
            get {
                return ResourceManager.GetString("IDS_CLumen_XAxis", resourceCulture);
            }
        }
        
        public static string IDS_CLumen_YAxis {
            get {
                return ResourceManager.GetString("IDS_CLumen_YAxis", resourceCulture);
            }
        }
        
        public static string IDS_CodeUsedToUnlock {
            get {
                return ResourceManager.GetString("IDS_CodeUsedToUnlock", resourceCulture);
            }
        }
        
        public static string IDS_ColorCoordinateY {
            get {
                return ResourceManager.GetString("IDS_ColorCoordinateY", resourceCulture);
            }
        }
        
        public static string IDS_ColorRenderingIndex {
            get {
                return ResourceManager.GetString("IDS_ColorRenderingIndex", resourceCulture);
            }
        }
        
        public static string IDS_ColorRenderingIndex_Active {
            get {
                return ResourceManager.GetString("IDS_ColorRenderingIndex_Active", resourceCulture);
            }
        }
        
        public static string IDS_ColourCoordinateX {
            get {
                return ResourceManager.GetString("IDS_ColourCoordinateX", resourceCulture);
            }
        }
        
        public static string IDS_ColourCoordinateY {
            get {
                return ResourceManager.GetString("IDS_ColourCoordinateY", resourceCulture);
            }
        }
        
        public static string IDS_ColourTemperature {
            get {
                return ResourceManager.GetString("IDS_ColourTemperature", resourceCulture);
            }
        }
        
        public static string IDS_ColourTemperatureRange {
            get {
                return ResourceManager.GetString("IDS_ColourTemperatureRange", resourceCulture);
            }
        }
        
        public static string IDS_COMAPARE_CONFIGURATION_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_COMAPARE_CONFIGURATION_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_CommandExportNotSupported {
            get {
                return ResourceManager.GetString("IDS_CommandExportNotSupported", resourceCulture);
            }
        }
        
        public static string IDS_CommandExportNotSupported1 {
            get {
                return ResourceManager.GetString("IDS_CommandExportNotSupported1", resourceCulture);
            }
        }
        
        public static string IDS_COMPARE_CONFIGURATION {
            get {
                return ResourceManager.GetString("IDS_COMPARE_CONFIGURATION", resourceCulture);
            }
        }
        
        public static string IDS_CompareCannotBeInterrupted {
            get {
                return ResourceManager.GetString("IDS_CompareCannotBeInterrupted", resourceCulture);
            }
        }
        
        public static string IDS_CompareConfig {
            get {
                return ResourceManager.GetString("IDS_CompareConfig", resourceCulture);
            }
        }
        
        public static string IDS_CompareConfigurationFailed {
            get {
                return ResourceManager.GetString("IDS_CompareConfigurationFailed", resourceCulture);
            }
        }
        
        public static string IDS_CompareConfigurations {
            get {
                return ResourceManager.GetString("IDS_CompareConfigurations", resourceCulture);
            }
        }
        
        public static string IDS_CompareFail {
            get {
                return ResourceManager.GetString("IDS_CompareFail", resourceCulture);
            }
        }
        
        public static string IDS_CompareFailedAsNFCECGPowerIsON {
            get {
                return ResourceManager.GetString("IDS_CompareFailedAsNFCECGPowerIsON", resourceCulture);
            }
        }
        
        public static string IDS_CompareToolTip {
            get {
                return ResourceManager.GetString("IDS_CompareToolTip", resourceCulture);
            }
        }
        
        public static string IDS_Comparing {
            get {
                return ResourceManager.GetString("IDS_Comparing", resourceCulture);
            }
        }
        
        public static string IDS_ConfigIdNotCompared {
            get {
                return ResourceManager.GetString("IDS_ConfigIdNotCompared", resourceCulture);
            }
        }
        
        public static string IDS_ConfigLuminaire {
            get {
                return ResourceManager.GetString("IDS_ConfigLuminaire", resourceCulture);
            }
        }
        
        public static string IDS_ConfigurationLock {
            get {
                return ResourceManager.GetString("IDS_ConfigurationLock", resourceCulture);
            }
        }
        
        public static string IDS_ConfigurationLockKeyWillNotBeCopied {
            get {
                return ResourceManager.GetString("IDS_ConfigurationLockKeyWillNotBeCopied", resourceCulture);
            }
        }
        
        public static string IDS_ConfigurationLockServiceKeyLicense {
            get {
                return ResourceManager.GetString("IDS_ConfigurationLockServiceKeyLicense", resourceCulture);
            }
        }
        
        public static string IDS_ConfigurationOverwritten {
            get {
                return ResourceManager.GetString("IDS_ConfigurationOverwritten", resourceCulture);
            }
        }
        
        public static string IDS_ConfigureLabelPrinter {
            get {
                return ResourceManager.GetString("IDS_ConfigureLabelPrinter", resourceCulture);
            }
        }
        
        public static string IDS_ConfirmCloseConfiguration {
            get {
                return ResourceManager.GetString("IDS_ConfirmCloseConfiguration", resourceCulture);
            }
        }
        
        public static string IDS_ConfirmImport {
            get {
                return ResourceManager.GetString("IDS_ConfirmImport", resourceCulture);
            }
        }
        
        public static string IDS_ConfirmPin {
            get {
                return ResourceManager.GetString("IDS_ConfirmPin", resourceCulture);
            }
        }
        
        public static string IDS_ConfirmProductionAppClose {
            get {
                return ResourceManager.GetString("IDS_ConfirmProductionAppClose", resourceCulture);
            }
        }
        
        public static string IDS_ConnectDALIToResetError {
            get {
                return ResourceManager.GetString("IDS_ConnectDALIToResetError", resourceCulture);
            }
        }
        
        public static string IDS_ConnectedECGGTIN {
            get {
                return ResourceManager.GetString("IDS_ConnectedECGGTIN", resourceCulture);
            }
        }
        
        public static string IDS_ConnectedLuminaires {
            get {
                return ResourceManager.GetString("IDS_ConnectedLuminaires", resourceCulture);
            }
        }
        
        public static string IDS_Connecting {
            get {
                return ResourceManager.GetString("IDS_Connecting", resourceCulture);
            }
        }
        
        public static string IDS_ConnectionIncorrect {
            get {
                return ResourceManager.GetString("IDS_ConnectionIncorrect", resourceCulture);
            }
        }
        
        public static string IDS_ConnectionStatusToolTip {
            get {
                return ResourceManager.GetString("IDS_ConnectionStatusToolTip", resourceCulture);
            }
        }
        
        public static string IDS_ConnectNextLuminaire {
            get {
                return ResourceManager.GetString("IDS_ConnectNextLuminaire", resourceCulture);
            }
        }
        
        public static string IDS_ConstantLumen {
            get {
                return ResourceManager.GetString("IDS_ConstantLumen", resourceCulture);
            }
        }
        
        public static string IDS_ConstantLumenActivation {
            get {
                return ResourceManager.GetString("IDS_ConstantLumenActivation", resourceCulture);
            }
        }
        
        public static string IDS_ConstantLumenEnabled {
            get {
                return ResourceManager.GetString("IDS_ConstantLumenEnabled", resourceCulture);
            }
        }
        
        public static string IDS_ContentFormatID {
            get {
                return ResourceManager.GetString("IDS_ContentFormatID", resourceCulture);
            }
        }
        
        public static string IDS_ContentNotSync {
            get {
                return ResourceManager.GetString("IDS_ContentNotSync", resourceCulture);
            }
        }
        
        public static string IDS_Coolest {
            get {
                return ResourceManager.GetString("IDS_Coolest", resourceCulture);
            }
        }
        
        public static string IDS_CoolLightCH1 {
            get {
                return ResourceManager.GetString("IDS_CoolLightCH1", resourceCulture);
            }
        }
        
        public static string IDS_CoolLightCH2 {
            get {
                return ResourceManager.GetString("IDS_CoolLightCH2", resourceCulture);
            }
        }
        
        public static string IDS_Copy {
            get {
                return ResourceManager.GetString("IDS_Copy", resourceCulture);
            }
        }
        
        public static string IDS_CopyFeatures {
            get {
                return ResourceManager.GetString("IDS_CopyFeatures", resourceCulture);
            }
        }
        
        public static string IDS_CopySuccess {
            get {
                return ResourceManager.GetString("IDS_CopySuccess", resourceCulture);
            }
        }
        
        public static string IDS_CopyToolTip {
            get {
                return ResourceManager.GetString("IDS_CopyToolTip", resourceCulture);
            }
        }
        
        public static string IDS_CorrelatedColorTemp_Active {
            get {
                return ResourceManager.GetString("IDS_CorrelatedColorTemp_Active", resourceCulture);
            }
        }
        
        public static string IDS_CorrelatedColorTemperature {
            get {
                return ResourceManager.GetString("IDS_CorrelatedColorTemperature", resourceCulture);
            }
        }
        
        public static string IDS_CorridorControlDisabled {
            get {
                return ResourceManager.GetString("IDS_CorridorControlDisabled", resourceCulture);
            }
        }
        
        public static string IDS_CorridorFunction {
            get {
                return ResourceManager.GetString("IDS_CorridorFunction", resourceCulture);
            }
        }
        
        public static string IDS_CorridorFunctionality {
            get {
                return ResourceManager.GetString("IDS_CorridorFunctionality", resourceCulture);
            }
        }
        
        public static string IDS_CorridorFunctionEnabled {
            get {
                return ResourceManager.GetString("IDS_CorridorFunctionEnabled", resourceCulture);
            }
        }
        
        public static string IDS_CorruptedFile {
            get {
                return ResourceManager.GetString("IDS_CorruptedFile", resourceCulture);
            }
        }
        
        public static string IDS_CorruptOrIncompleteFile {
            get {
                return ResourceManager.GetString("IDS_CorruptOrIncompleteFile", resourceCulture);
            }
        }
        
        public static string IDS_Count {
            get {
                return ResourceManager.GetString("IDS_Count", resourceCulture);
            }
        }
        
        public static string IDS_CreateConfigurationFileToolTip {
            get {
                return ResourceManager.GetString("IDS_CreateConfigurationFileToolTip", resourceCulture);
            }
        }
        
        public static string IDS_CreateECGConfiguration_ToolTip {
            get {
                return ResourceManager.GetString("IDS_CreateECGConfiguration_ToolTip", resourceCulture);
            }
        }
        
        public static string IDS_CreateECGConfigurationFile {
            get {
                return ResourceManager.GetString("IDS_CreateECGConfigurationFile", resourceCulture);
            }
        }
        
        public static string IDS_CreateFromLuminaireFailed {
            get {
                return ResourceManager.GetString("IDS_CreateFromLuminaireFailed", resourceCulture);
            }
        }
        
        public static string IDS_CreateFromProductionFailed {
            get {
                return ResourceManager.GetString("IDS_CreateFromProductionFailed", resourceCulture);
            }
        }
        
        public static string IDS_CreateiECGDescriptionFile {
            get {
                return ResourceManager.GetString("IDS_CreateiECGDescriptionFile", resourceCulture);
            }
        }
        
        public static string IDS_CreateLuminaire {
            get {
                return ResourceManager.GetString("IDS_CreateLuminaire", resourceCulture);
            }
        }
        
        public static string IDS_CreateLuminaireFileFailed {
            get {
                return ResourceManager.GetString("IDS_CreateLuminaireFileFailed", resourceCulture);
            }
        }
        
        public static string IDS_CreateWorkFlowFile {
            get {
                return ResourceManager.GetString("IDS_CreateWorkFlowFile", resourceCulture);
            }
        }
        
        public static string IDS_CreateworkFlowFileFailed {
            get {
                return ResourceManager.GetString("IDS_CreateworkFlowFileFailed", resourceCulture);
            }
        }
        
        public static string IDS_CTValOutOfPhysicalRange {
            get {
                return ResourceManager.GetString("IDS_CTValOutOfPhysicalRange", resourceCulture);
            }
        }
        
        public static string IDS_CTValOutOfPhysicalRangeWithValue {
            get {
                return ResourceManager.GetString("IDS_CTValOutOfPhysicalRangeWithValue", resourceCulture);
            }
        }
        
        public static string IDS_CTVOutOfRange {
            get {
                return ResourceManager.GetString("IDS_CTVOutOfRange", resourceCulture);
            }
        }
        
        public static string IDS_CurrentConfiguration {
            get {
                return ResourceManager.GetString("IDS_CurrentConfiguration", resourceCulture);
            }
        }
        
        public static string IDS_CurrentLuminaireStatus {
            get {
                return ResourceManager.GetString("IDS_CurrentLuminaireStatus", resourceCulture);
            }
        }
        
        public static string IDS_CurveChangeMessage {
            get {
                return ResourceManager.GetString("IDS_CurveChangeMessage", resourceCulture);
            }
        }
        
        public static string IDS_CustomerProject {
            get {
                return ResourceManager.GetString("IDS_CustomerProject", resourceCulture);
            }
        }
        
        public static string IDS_D2WCTValOutOfPhysicalRangeWithValue {
            get {
                return ResourceManager.GetString("IDS_D2WCTValOutOfPhysicalRangeWithValue", resourceCulture);
            }
        }
        
        public static string IDS_DALI {
            get {
                return ResourceManager.GetString("IDS_DALI", resourceCulture);
            }
        }
        
        public static string IDS_DALIAddressing {
            get {
                return ResourceManager.GetString("IDS_DALIAddressing", resourceCulture);
            }
        }
        
        public static string IDS_DALIAddressingInitiated {
            get {
                return ResourceManager.GetString("IDS_DALIAddressingInitiated", resourceCulture);
            }
        }
        
        public static string IDS_DALIAddressingStarted {
            get {
                return ResourceManager.GetString("IDS_DALIAddressingStarted", resourceCulture);
            }
        }
        
        public static string IDS_DaliCommandExportFail {
            get {
                return ResourceManager.GetString("IDS_DaliCommandExportFail", resourceCulture);
            }
        }
        
        public static string IDS_DaliCommandExportSuccess {
            get {
                return ResourceManager.GetString("IDS_DaliCommandExportSuccess", resourceCulture);
            }
        }
        
        public static string IDS_DaliCommands {
            get {
                return ResourceManager.GetString("IDS_DaliCommands", resourceCulture);
            }
        }
        
        public static string IDS_DaliCommandsFileExists {
            get {
                return ResourceManager.GetString("IDS_DaliCommandsFileExists", resourceCulture);
            }
        }
        
        public static string IDS_DALIConnected {
            get {
                return ResourceManager.GetString("IDS_DALIConnected", resourceCulture);
            }
        }
        
        public static string IDS_DALIDimLevelAtPFFirst {
            get {
                return ResourceManager.GetString("IDS_DALIDimLevelAtPFFirst", resourceCulture);
            }
        }
        
        public static string IDS_DALIDimLevelAtPFSecond {
            get {
                return ResourceManager.GetString("IDS_DALIDimLevelAtPFSecond", resourceCulture);
            }
        }
        
        public static string IDS_DALIDimLevelAtPFThird {
            get {
                return ResourceManager.GetString("IDS_DALIDimLevelAtPFThird", resourceCulture);
            }
        }
    }
}
