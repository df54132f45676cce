namespace Syrovio.Tuner4TRONIC.Resources.Properties {
    public partial class Resources {

        public static string IDS_UseServiceKeyFromFile {
            get {
                return ResourceManager.GetString("IDS_UseServiceKeyFromFile", resourceCulture);
            }
        }
        
        public static string IDS_ValidationFailed {
            get {
                return ResourceManager.GetString("IDS_ValidationFailed", resourceCulture);
            }
        }
        
        public static string IDS_ValueGreater70 {
            get {
                return ResourceManager.GetString("IDS_ValueGreater70", resourceCulture);
            }
        }
        
        public static string IDS_ValueGreaterThan {
            get {
                return ResourceManager.GetString("IDS_ValueGreaterThan", resourceCulture);
            }
        }
        
        public static string IDS_ValueGreaterThan70 {
            get {
                return ResourceManager.GetString("IDS_ValueGreaterThan70", resourceCulture);
            }
        }
        
        public static string IDS_ValueLess100 {
            get {
                return ResourceManager.GetString("IDS_ValueLess100", resourceCulture);
            }
        }
        
        public static string IDS_ValueLessThan {
            get {
                return ResourceManager.GetString("IDS_ValueLessThan", resourceCulture);
            }
        }
        
        public static string IDS_ValueLessThan100 {
            get {
                return ResourceManager.GetString("IDS_ValueLessThan100", resourceCulture);
            }
        }
        
        public static string IDS_ValueOutOfRange {
            get {
                return ResourceManager.GetString("IDS_ValueOutOfRange", resourceCulture);
            }
        }
        
        public static string IDS_ValueOutsideDaliRange {
            get {
                return ResourceManager.GetString("IDS_ValueOutsideDaliRange", resourceCulture);
            }
        }
        
        public static string IDS_Values {
            get {
                return ResourceManager.GetString("IDS_Values", resourceCulture);
            }
        }
        
        public static string IDS_Vendor {
            get {
                return ResourceManager.GetString("IDS_Vendor", resourceCulture);
            }
        }
        
        public static string IDS_VerifyParameters {
            get {
                return ResourceManager.GetString("IDS_VerifyParameters", resourceCulture);
            }
        }
        
        public static string IDS_VerifyProgrammingParameters {
            get {
                return ResourceManager.GetString("IDS_VerifyProgrammingParameters", resourceCulture);
            }
        }
        
        public static string IDS_VersionNotSupported {
            get {
                return ResourceManager.GetString("IDS_VersionNotSupported", resourceCulture);
            }
        }
        
        public static string IDS_Waiting {
            get {
                return ResourceManager.GetString("IDS_Waiting", resourceCulture);
            }
        }
        
        public static string IDS_WaitingForECG {
            get {
                return ResourceManager.GetString("IDS_WaitingForECG", resourceCulture);
            }
        }
        
        public static string IDS_WaitingForLuminiare {
            get {
                return ResourceManager.GetString("IDS_WaitingForLuminiare", resourceCulture);
            }
        }
        
        public static string IDS_WaitingToSwitchOffECG {
            get {
                return ResourceManager.GetString("IDS_WaitingToSwitchOffECG", resourceCulture);
            }
        }
        
        public static string IDS_WaitWhileConfiguringPI {
            get {
                return ResourceManager.GetString("IDS_WaitWhileConfiguringPI", resourceCulture);
            }
        }
        
        public static string IDS_Warmest {
            get {
                return ResourceManager.GetString("IDS_Warmest", resourceCulture);
            }
        }
        
        public static string IDS_WarmLightCH1 {
            get {
                return ResourceManager.GetString("IDS_WarmLightCH1", resourceCulture);
            }
        }
        
        public static string IDS_WarmLightCH2 {
            get {
                return ResourceManager.GetString("IDS_WarmLightCH2", resourceCulture);
            }
        }
        
        public static string IDS_Warning {
            get {
                return ResourceManager.GetString("IDS_Warning", resourceCulture);
            }
        }
        
        public static string IDS_WarningLabel {
            get {
                return ResourceManager.GetString("IDS_WarningLabel", resourceCulture);
            }
        }
        
        public static string IDS_WarningLedset2Tuning {
            get {
                return ResourceManager.GetString("IDS_WarningLedset2Tuning", resourceCulture);
            }
        }
        
        public static string IDS_WarningOnCostantCurrentMode {
            get {
                return ResourceManager.GetString("IDS_WarningOnCostantCurrentMode", resourceCulture);
            }
        }
        
        public static string IDS_WarningTooltip {
            get {
                return ResourceManager.GetString("IDS_WarningTooltip", resourceCulture);
            }
        }
        
        public static string IDS_Watt {
            get {
                return ResourceManager.GetString("IDS_Watt", resourceCulture);
            }
        }
        
        public static string IDS_Week {
            get {
                return ResourceManager.GetString("IDS_Week", resourceCulture);
            }
        }
        
        public static string IDS_WF_ClearPassFailCounters {
            get {
                return ResourceManager.GetString("IDS_WF_ClearPassFailCounters", resourceCulture);
            }
        }
        
        public static string IDS_WiringConnectionWrong {
            get {
                return ResourceManager.GetString("IDS_WiringConnectionWrong", resourceCulture);
            }
        }
        
        public static string IDS_WorkflowFilefilecreated {
            get {
                return ResourceManager.GetString("IDS_WorkflowFilefilecreated", resourceCulture);
            }
        }
        
        public static string IDS_WriteSuccessful {
            get {
                return ResourceManager.GetString("IDS_WriteSuccessful", resourceCulture);
            }
        }
        
        public static string IDS_Wrong {
            get {
                return ResourceManager.GetString("IDS_Wrong", resourceCulture);
            }
        }
        
        public static string IDS_WrongConnection {
            get {
                return ResourceManager.GetString("IDS_WrongConnection", resourceCulture);
            }
        }
        
        public static string IDS_WrongEcgFWMajor {
            get {
                return ResourceManager.GetString("IDS_WrongEcgFWMajor", resourceCulture);
            }
        }
        
        public static string IDS_WrongEcgGTIN {
            get {
                return ResourceManager.GetString("IDS_WrongEcgGTIN", resourceCulture);
            }
        }
        
        public static string IDS_Year {
            get {
                return ResourceManager.GetString("IDS_Year", resourceCulture);
            }
        }
        
        public static string IDS_Yes {
            get {
                return ResourceManager.GetString("IDS_Yes", resourceCulture);
            }
        }
        
        public static string IDS_Zero2Ten {
            get {
                return ResourceManager.GetString("IDS_Zero2Ten", resourceCulture);
            }
        }
        
        public static string IDS_Zero2Ten_XaxisLabel {
            get {
                return ResourceManager.GetString("IDS_Zero2Ten_XaxisLabel", resourceCulture);
            }
        }
        
        public static string IDS_Zero2Ten_YaxisLabel {
            get {
                return ResourceManager.GetString("IDS_Zero2Ten_YaxisLabel", resourceCulture);
            }
        }
    }
}
