/*
 * Per-user and per-application settings for the sync adapters, read and written through a single
 * shared Default instance. User-scoped values have setters and persist when Save is called.
 * Application-scoped values are read-only at run time.
 */
namespace RenreRio.Sync.Adapters {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.3.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so it can be used from several threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// RenreRioWorkplaceAdapter writes this on SignIn and falls back to it when no server has
        /// been opened. Empty by default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerUrl {
            get {
                return ((string)(this["ServerUrl"]));
            }
            set {
                this["ServerUrl"] = value;
            }
        }
        
        /// <summary>
        /// Saved with the server address on SignIn and used as a fallback for CurrentUserName.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserName {
            get {
                return ((string)(this["UserName"]));
            }
            set {
                this["UserName"] = value;
            }
        }
        
        /// <summary>
        /// Overwritten with each new access token and set to empty on SignOut. It is only persisted
        /// when Save is called.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AccessToken {
            get {
                return ((string)(this["AccessToken"]));
            }
            set {
                this["AccessToken"] = value;
            }
        }
        
        /// <summary>
        /// Application-scoped with default 300, so it can only be changed in configuration, not
        /// from code.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public int LpObjectCacheExpiration {
            get {
                return ((int)(this["LpObjectCacheExpiration"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CreateObjectsDelay {
            get {
                return ((int)(this["CreateObjectsDelay"]));
            }
        }
        
        /// <summary>
        /// Unlike CreateObjectsDelay, this is user-scoped and has a setter, so it can be changed
        /// and saved per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int EditObjectsDelay {
            get {
                return ((int)(this["EditObjectsDelay"]));
            }
            set {
                this["EditObjectsDelay"] = value;
            }
        }
        
        /// <summary>
        /// Read-only page size with default 50.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int EditObjectsPageSize {
            get {
                return ((int)(this["EditObjectsPageSize"]));
            }
        }
    }
}
