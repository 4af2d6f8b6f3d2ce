namespace Setting.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Setting.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error
        /// </summary>
        internal static string TITLE_ERROR {
            get {
                return ResourceManager.GetString("TITLE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirmation
        /// </summary>
        internal static string TITLE_CONFIRM {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The touch pen driver could not be started.
        /// </summary>
        internal static string ERR_PENIODLL_INIT {
            get {
                return ResourceManager.GetString("ERR_PENIODLL_INIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The ID of the touch pen receiver could not be read.
        /// </summary>
        internal static string ERR_DONGLE_ID {
            get {
                return ResourceManager.GetString("ERR_DONGLE_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to close the touch pen settings?
        /// </summary>
        internal static string EXIT_CONFIRM {
            get {
                return ResourceManager.GetString("EXIT_CONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The battery of touch pen {0} is low.
        /// </summary>
        internal static string MSG_LOW_BAT_1 {
            get {
                return ResourceManager.GetString("MSG_LOW_BAT_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please replace the battery.
        /// </summary>
        internal static string MSG_LOW_BAT_2 {
            get {
                return ResourceManager.GetString("MSG_LOW_BAT_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The battery of a touch pen is low.
        /// </summary>
        internal static string MSG_LOW_BAT_A {
            get {
                return ResourceManager.GetString("MSG_LOW_BAT_A", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low battery
        /// </summary>
        internal static string MSG_LOW_BAT_INFO {
            get {
                return ResourceManager.GetString("MSG_LOW_BAT_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Touch pen
        /// </summary>
        internal static string TOUCHPEN {
            get {
                return ResourceManager.GetString("TOUCHPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Touch pen information
        /// </summary>
        internal static string TOUCHPEN_INFO {
            get {
                return ResourceManager.GetString("TOUCHPEN_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close
        /// </summary>
        internal static string CLOSE {
            get {
                return ResourceManager.GetString("CLOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirmation
        /// </summary>
        internal static string CONFIRM {
            get {
                return ResourceManager.GetString("CONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing the channel disconnects the touch pens until they are paired again. Do you want to continue?
        /// </summary>
        internal static string NOTICE_CH_CHANGE {
            get {
                return ResourceManager.GetString("NOTICE_CH_CHANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a name for the preset.
        /// </summary>
        internal static string ERR_PRESET_NO_NAME {
            get {
                return ResourceManager.GetString("ERR_PRESET_NO_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a preset.
        /// </summary>
        internal static string ERR_PRESET_SELECT {
            get {
                return ResourceManager.GetString("ERR_PRESET_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The preset "{0}" already exists.
        /// </summary>
        internal static string ERR_PRESET_EXIST {
            get {
                return ResourceManager.GetString("ERR_PRESET_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No more presets can be saved (at most {0}).
        /// </summary>
        internal static string ERR_MAX_PRESET {
            get {
                return ResourceManager.GetString("ERR_MAX_PRESET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The preset file could not be written (section {0}).
        /// </summary>
        internal static string ERR_SAVE_PRESET_INI {
            get {
                return ResourceManager.GetString("ERR_SAVE_PRESET_INI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to overwrite the preset "{0}"?
        /// </summary>
        internal static string CONF_PRESET_OVER_WRITE {
            get {
                return ResourceManager.GetString("CONF_PRESET_OVER_WRITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete the preset "{0}"?
        /// </summary>
        internal static string CONF_PRESET_DELETE {
            get {
                return ResourceManager.GetString("CONF_PRESET_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware update of {0}
        /// </summary>
        internal static string FIRM_UPDATE {
            get {
                return ResourceManager.GetString("FIRM_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the touch pen receiver
        /// </summary>
        internal static string PENADAPTER {
            get {
                return ResourceManager.GetString("PENADAPTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating. Do not remove the receiver or switch off the pen.
        /// </summary>
        internal static string UPDATING {
            get {
                return ResourceManager.GetString("UPDATING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The update is complete.
        /// </summary>
        internal static string MSG_UPDATE_COMP {
            get {
                return ResourceManager.GetString("MSG_UPDATE_COMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The update is complete. Switch the pen off and on again.
        /// </summary>
        internal static string MSG_UPDATE_COMP_CONFIRM {
            get {
                return ResourceManager.GetString("MSG_UPDATE_COMP_CONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the folder and the update file, then press OK.
        /// </summary>
        internal static string MSG_UPDATE_SELECT {
            get {
                return ResourceManager.GetString("MSG_UPDATE_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The update failed. Press OK to try again.
        /// </summary>
        internal static string MSG_UPDATE_FAILED {
            get {
                return ResourceManager.GetString("MSG_UPDATE_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The pressure table needs 2 to 8 points from 0 to 4095, with rising pressure and thickness that does not fall.
        /// </summary>
        internal static string ERR_PRESSURE_TABLE {
            get {
                return ResourceManager.GetString("ERR_PRESSURE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The settings could not be written to the touch pen.
        /// </summary>
        internal static string ERR_PEN_WRITE {
            get {
                return ResourceManager.GetString("ERR_PEN_WRITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file could not be read or written.
        /// </summary>
        internal static string ERR_CSV_FILE {
            get {
                return ResourceManager.GetString("ERR_CSV_FILE", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon notifyIconTaskTray {
            get {
                object obj = ResourceManager.GetObject("notifyIconTaskTray", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon notifyIconTaskTrayIconNull {
            get {
                object obj = ResourceManager.GetObject("notifyIconTaskTrayIconNull", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon BAT0 {
            get {
                object obj = ResourceManager.GetObject("BAT0", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon BAT1 {
            get {
                object obj = ResourceManager.GetObject("BAT1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon BAT2 {
            get {
                object obj = ResourceManager.GetObject("BAT2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon BAT3 {
            get {
                object obj = ResourceManager.GetObject("BAT3", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon BAT4 {
            get {
                object obj = ResourceManager.GetObject("BAT4", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon NULL {
            get {
                object obj = ResourceManager.GetObject("NULL", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon RSSI0 {
            get {
                object obj = ResourceManager.GetObject("RSSI0", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon RSSI1 {
            get {
                object obj = ResourceManager.GetObject("RSSI1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon RSSI2 {
            get {
                object obj = ResourceManager.GetObject("RSSI2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon RSSI3 {
            get {
                object obj = ResourceManager.GetObject("RSSI3", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon OPERATION {
            get {
                object obj = ResourceManager.GetObject("OPERATION", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Separater {
            get {
                object obj = ResourceManager.GetObject("Separater", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
