using System;
using System.IO;
using System.Xml.Serialization;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// XML load and save helpers. Loading reports failure through the return value rather than by
    /// throwing; saving passes any failure on to the caller.
    /// </summary>
    public class XmlHelper
    {
        public static void Serialize<T>(T o, string filePath)
        {
            // Any failure, from the serializer or the file, is rethrown, so the caller can
            // tell whether the file was written.
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                // The false argument overwrites an existing file instead of appending to it.
                StreamWriter sw = new StreamWriter(filePath, false);

                xmlSerializer.Serialize(sw, o);
                sw.Flush();
                sw.Close();
            }
            catch (Exception e)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns default(T), which is null for reference types, when the file is missing or
        /// unreadable, so callers must check the result.
        /// </summary>
        public static T DeSerialize<T>(string filePath)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                StreamReader sr = new StreamReader(filePath);

                var config = (T)xmlSerializer.Deserialize(sr);
                sr.Close();
                return config;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return default(T);
        }
    }
}
