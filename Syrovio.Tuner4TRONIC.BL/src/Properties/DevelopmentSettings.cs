/*
 * Exposes four user-scoped string settings of the development application through one shared,
 * synchronized Settings instance. Each property reads and writes the ApplicationSettingsBase
 * indexer under its own name and yields an empty string while nothing is stored. Changed values
 * outlast the session only once Save is called on the instance.
 */
namespace Syrovio.Tuner4TRONIC.DevelopmentSettings.Properties {
    
    
    /// <summary>
    /// User settings of the development application: preferred programming interfaces, UI culture
    /// and the application's own options, kept per user by the configuration system.
    /// </summary>
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialized; it is
        /// built once when the type initializes, and Default always returns it.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentUICulture {
            get {
                // The indexer key must match the property name exactly, because the base class
                // finds the setting by that name; a renamed property with an old key fails when
                // read.
                return ((string)(this["CurrentUICulture"]));
            }
            set {
                this["CurrentUICulture"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PreferredDaliProgrammer {
            get {
                return ((string)(this["PreferredDaliProgrammer"]));
            }
            set {
                this["PreferredDaliProgrammer"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PreferredOTProgrammer {
            get {
                return ((string)(this["PreferredOTProgrammer"]));
            }
            set {
                this["PreferredOTProgrammer"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PreferredNFCProgrammer {
            get {
                return ((string)(this["PreferredNFCProgrammer"]));
            }
            set {
                this["PreferredNFCProgrammer"] = value;
            }
        }
    }
}
