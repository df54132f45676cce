namespace Syrovio.Tuner4TRONIC.Communication.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=E:\\Projects\\SYROVIO\\T4T_NFC_ArtifactsFromSYROVIO\\Log\\Application_Logbook_2016_02_26-14_35_05_861.mdb")]
        public string Application_Logbook_2016_02_26_14_35_05_861ConnectionString {
            get {
                return ((string)(this["Application_Logbook_2016_02_26_14_35_05_861ConnectionString"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\Application_Logbook_2016_03_22-18_06_55_018.mdb")]
        public string Application_Logbook_2016_03_22_18_06_55_018ConnectionString {
            get {
                return ((string)(this["Application_Logbook_2016_03_22_18_06_55_018ConnectionString"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\Application_Logbook_2016_03_22-18_16_45_220.mdb")]
        public string Application_Logbook_2016_03_22_18_16_45_220ConnectionString {
            get {
                return ((string)(this["Application_Logbook_2016_03_22_18_16_45_220ConnectionString"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\Application_Logbook_2016_03_22-18_16_45_316.mdb")]
        public string Application_Logbook_2016_03_22_18_16_45_316ConnectionString {
            get {
                return ((string)(this["Application_Logbook_2016_03_22_18_16_45_316ConnectionString"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\Application_Logbook_2016_03_22-18_30_17_747.mdb")]
        public string Application_Logbook_2016_03_22_18_30_17_747ConnectionString {
            get {
                return ((string)(this["Application_Logbook_2016_03_22_18_30_17_747ConnectionString"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\Application_Logbook_2016_03_22-18_37_25_480.mdb")]
        public string Application_Logbook_2016_03_22_18_37_25_480ConnectionString {
            get {
                return ((string)(this["Application_Logbook_2016_03_22_18_37_25_480ConnectionString"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\Application_Logbook_2016_03_22-18_53_41_726.mdb")]
        public string Application_Logbook_2016_03_22_18_53_41_726ConnectionString {
            get {
                return ((string)(this["Application_Logbook_2016_03_22_18_53_41_726ConnectionString"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\Application_Logbook_2016_03_22-18_53_41_632.mdb")]
        public string Application_Logbook_2016_03_22_18_53_41_632ConnectionString {
            get {
                return ((string)(this["Application_Logbook_2016_03_22_18_53_41_632ConnectionString"]));
            }
        }
    }
}
