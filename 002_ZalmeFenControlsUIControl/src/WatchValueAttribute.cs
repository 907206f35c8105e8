/*
 * Tags properties with a description and tracks how their values change between calls. SetCurValue
 * builds a key by hashing the prefix joined to the name, reads any prior value for that key from
 * the shared static dictionary, then stores the new value there. GetLogString should be called
 * after SetCurValue and returns a timestamped change line only when the value differs from the
 * previous one.
 */
namespace ZalmeFen.Controls.UIControl
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Text;

    [AttributeUsage(AttributeTargets.Property)]
    public class WatchValueAttribute : Attribute
    {
        public WatchValueAttribute(string description)
        {
            this._description = description;
        }

        private string _description = null;
        private string _value = null;
        private string _prevValue = null;
        private string _name = "";
        private string _preMark = "";

        public void SetCurValue(string preMark, string name, string value)
        {
            _preMark = preMark;
            _name = name;
            string key = GetMD5Hash(preMark + name);
            // On a key's first use, _prevValue stays null on a fresh instance, so a value of "5"
            // logs as "=>5".
            if (GlobalRecordValues.ContainsKey(key))
            {
                _prevValue = GlobalRecordValues[key];
            }
            GlobalRecordValues[key] = value;
            _value = value;
        }

        public string GetLogString()
        {
            // String inequality compares by content.
            if (_prevValue != _value)
            {
                return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "   " + _preMark + " " + _name + "(" + this._description + ")" + ":" + _prevValue + "=>" + _value + "\n";
            }
            else
            {
                return string.Empty;
            }
        }


        private static string GetMD5Hash(string textToHash)
        {
            if (string.IsNullOrEmpty(textToHash))
            {
                return string.Empty;
            }
            string hash = string.Empty;
            using (SHA256 md5Hash = SHA256.Create())
            {
                byte[] data = Encoding.Default.GetBytes(textToHash);
                // The digest comes out as uppercase hex pairs joined by hyphens.
                hash = BitConverter.ToString(md5Hash.ComputeHash(data));
            }
            return hash;
        }

        //记录上一次值的字典
        public static Dictionary<string, string> GlobalRecordValues = new Dictionary<string, string>();
    }
}
