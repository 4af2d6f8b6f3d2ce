/*
 * Reads and writes values in one INI file through the Win32 profile-string functions, with the
 * path fixed when the object is built. The indexer returns raw text. The typed getters parse that
 * text and throw when it is missing or not a number, except GetBool, which treats a missing key as
 * false.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Setting
{
    /// <summary>
    /// INIファイルクラス
    /// </summary>
    public class IniFile
    {
        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(string lpApplicationName, string lpKeyName,
          string lpDefault, StringBuilder lpReturnedstring, int nSize, string lpFileName);

        [DllImport("kernel32.dll")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName,
          string lpstring, string lpFileName);

        /// <summary>
        /// Buffer length in characters, so longer values are cut to 255 characters plus the
        /// terminator.
        /// </summary>
        private readonly int mBuffSize = 256;

        private string IniFilePath;

        public IniFile(string filePath)
        {
            IniFilePath = filePath;
        }

        /// <summary>
        /// Getting a missing key returns the empty string. Setting a null value removes the key, as
        /// WritePrivateProfileString does.
        /// </summary>
        public string this[string section, string key]
        {
            get
            {
                StringBuilder tempValue = new StringBuilder(mBuffSize);
                GetPrivateProfileString(section, key, string.Empty, tempValue, tempValue.Capacity, IniFilePath);
                return tempValue.ToString();
            }
            set
            {
                WritePrivateProfileString(section, key, value, IniFilePath);
            }
        }

        /// <summary>
        /// Parsed as ushort, so "1" gives true; "0", "2" and a missing key give false; and text
        /// such as "true" throws FormatException.
        /// </summary>
        public bool GetBool(string section, string key)
        {
            return 1 == ushort.Parse(GetValue(section, key, "0"));
        }

        public uint GetUInt32(string section, string key)
        {
            // The empty default means a missing key throws FormatException instead of giving 0.
            // The same holds for the other numeric getters.
            return uint.Parse(GetValue(section, key, ""));
        }

        public int GetInt32(string section, string key)
        {
            return int.Parse(GetValue(section, key, ""));
        }

        public double GetDouble(string section, string key)
        {
            // Parsed with the current culture, so the decimal separator in the file must match
            // that culture.
            return double.Parse(GetValue(section, key, ""));
        }

        public short GetShort(string section, string key)
        {
            return short.Parse(GetValue(section, key, ""));
        }

        /// <summary>
        /// 指定セクションを削除
        /// </summary>
        public void SelectSection(string section)
        {
            // A null key makes WritePrivateProfileString delete the whole section, including all
            // its keys.
            WritePrivateProfileString(section, null, null, IniFilePath);
        }

        private string GetValue(string section, string key, string defaultvalue)
        {
            StringBuilder tempValue = new StringBuilder(mBuffSize);
            GetPrivateProfileString(section, key, defaultvalue, tempValue, tempValue.Capacity, IniFilePath);
            return tempValue.ToString();
        }
    }
}
