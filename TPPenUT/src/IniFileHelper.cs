using System;
using System.Globalization;
using System.Reflection;

namespace TPPenUT
{
    /// <summary>
    /// Reads and writes INI files through MyCulture's profile functions; an object's public
    /// properties are the keys of a section.
    /// </summary>
    internal static class IniFileHelper
    {
        public static void SetIniString(string file, string section, string key, string value)
        {
            new MyCulture(file)[section, key] = value;
        }

        /// <summary>
        /// The key's value, or defaultValue when it is missing or not a number.
        /// </summary>
        public static int GetIniInt(string file, string section, string key, int defaultValue)
        {
            int value;
            return int.TryParse(new MyCulture(file)[section, key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Writes each public property of obj as a key of the section.
        /// </summary>
        public static void ExportToIni<T>(T obj, string section, string file)
        {
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                object value = property.GetValue(obj, null);
                SetIniString(file, section, property.Name, Convert.ToString(value, CultureInfo.InvariantCulture) ?? "");
            }
        }

        /// <summary>
        /// Sets each public property of obj from the key of the same name; a missing or empty key
        /// or a value of the wrong kind leaves the property as it is.
        /// </summary>
        public static void ParseFromIni<T>(T obj, string section, string file)
        {
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                string text = new MyCulture(file)[section, property.Name];
                if (text.Length == 0)
                {
                    continue;
                }
                try
                {
                    property.SetValue(obj, Convert.ChangeType(text, property.PropertyType, CultureInfo.InvariantCulture), null);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
        }
    }
}
