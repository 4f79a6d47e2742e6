namespace RalteRex.Properties
{
    /// <summary>The connection settings: the defaults below, and the user's saved values from user.config.</summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Saves every setting with its value. Mono writes a setting that still holds its default
        /// as an empty value, which the next start reads back as empty.
        /// </summary>
        public override void Save()
        {
            foreach (global::System.Configuration.SettingsPropertyValue value in PropertyValues)
                value.PropertyValue = value.PropertyValue;
            base.Save();
        }

        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("127.0.0.1,14330")]
        public string ServerName
        {
            get { return (string)this["ServerName"]; }
            set { this["ServerName"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("DBPROERP_default")]
        public string DataBase
        {
            get { return (string)this["DataBase"]; }
            set { this["DataBase"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("sa")]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("")]
        public string UserPass
        {
            get { return (string)this["UserPass"]; }
            set { this["UserPass"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("1")]
        public int UserID
        {
            get { return (int)this["UserID"]; }
            set { this["UserID"] = value; }
        }

        /// <summary>The address that the SMS messages are posted to.</summary>
        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("https://www.mobily.ws/api/msgSend.php")]
        public string SmsGateway
        {
            get { return (string)this["SmsGateway"]; }
            set { this["SmsGateway"] = value; }
        }

        /// <summary>The connection to the branch database that the program works in.</summary>
        public string RalsalinConnectionString3 => SharedV.SharedSV.BranchCS;
    }
}
