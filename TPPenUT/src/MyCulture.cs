/*
 * Reads and writes INI values through the Win32 private-profile functions with a section and key
 * indexer bound to one file path. Menu's constructor reads the culture name with it.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace TPPenUT
{
    internal class MyCulture
    {
        private string CultureIniFilePath;

        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(
            string lpApplicationName,
            string lpKeyName,
            string lpDefault,
            StringBuilder lpReturnedstring,
            int nSize,
            string lpFileName);

        [DllImport("kernel32.dll")]
        private static extern int WritePrivateProfileString(
            string lpApplicationName,
            string lpKeyName,
            string lpstring,
            string lpFileName);

        /// <summary>
        /// Read buffer of 256 characters; GetPrivateProfileString cuts longer values to fit.
        /// </summary>
        private readonly int mBuffSize = 0x100;

        public MyCulture(string filePath) 
        {
            CultureIniFilePath = filePath;
        }

        public string this[string section, string key]
        {
            get
            {
                StringBuilder stb = new StringBuilder(mBuffSize);
                // Gives an empty default when the key or file is missing. The returned length is
                // ignored, so the result is whatever ends up in the buffer.
                GetPrivateProfileString(section, key, string.Empty, stb, stb.Capacity, CultureIniFilePath);
                return stb.ToString();
            }
            set
            {
                // The success flag from WritePrivateProfileString is ignored.
                WritePrivateProfileString(section, key, value, CultureIniFilePath);
            }
        }
    }
}
