/*
 * Static wrappers over the Win32 GetPrivateProfileString and WritePrivateProfileString calls that
 * read, write and delete entries in INI files. With no CharSet given, strings are marshalled as
 * ANSI.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace ZalmeFen.Device.Helper
{
    /// <summary>
    /// Read or write ini file
    /// </summary>

    public static class IniHelper
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString,
               int nSize, string lpFileName);
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);

        public static string Read(string section, string key, string def, string filePath)
        {
            // The buffer holds 1024 characters, and the API truncates longer values to fit.
            StringBuilder value = new StringBuilder(1024);
            // The API copies def into the buffer when the section or key is missing.
            GetPrivateProfileString(section, key, def, value, 1024, filePath);
            return value.ToString();
        }

        public static int Write(string section, string key, string value, string filePath)
        {
            // Returns the API result, which is nonzero on success and zero on failure.
            return WritePrivateProfileString(section, key, value, filePath);
        }

        public static int DeleteSection(string section, string filePath)
        {
            // A null key makes the API delete the whole section.
            return Write(section, null, null, filePath);
        }

        public static int DeleteKey(string section, string key, string filePath)
        {
            // A null value makes the API delete only this key.
            return Write(section, key, null, filePath);
        }
    }
}
