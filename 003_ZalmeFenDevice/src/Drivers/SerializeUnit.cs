/*
 * Wraps XmlSerializer for a type T. The string round trip XMLSerialize then DeXMLSerialize yields
 * a deep copy that keeps the object's subclass. Read_Base and Save_Base load and store files with
 * caller-supplied extra types.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// XML 序列化：对象与字符串互转（用于 PO 的深拷贝），以及配置文件的读写。
    /// </summary>
    public static class SerializeUnit<T>
    {
        /// <summary>
        /// The public subclasses of T in its assembly, so a record copied through its base type
        /// (SerializeUnit&lt;PersistenceObject&gt;) keeps its own type.
        /// </summary>
        private static readonly Lazy<XmlSerializer> serializer = new Lazy<XmlSerializer>(() =>
            new XmlSerializer(typeof(T), typeof(T).Assembly.GetTypes().Where(t => t.IsPublic && !t.IsAbstract && t.IsSubclassOf(typeof(T))).ToArray()));

        /// <summary>
        /// Uses the cached serializer, which is built lazily once per closed type T on first use.
        /// </summary>
        public static string XMLSerialize(T obj)
        {
            using (var writer = new StringWriter())
            {
                serializer.Value.Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Deserializing a string made by XMLSerialize for the same T gives an independent copy
        /// with no shared references.
        /// </summary>
        public static T DeXMLSerialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)serializer.Value.Deserialize(reader);
            }
        }

        /// <summary>
        /// 读取配置文件；文件缺失或无法解析时返回 default。
        /// </summary>
        public static T Read_Base(Type[] extraTypes, string path)
        {
            // Every exception is caught, including a missing file, bad XML or a wrong type, so
            // callers see only default, which is null for a class type.
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    return (T)new XmlSerializer(typeof(T), extraTypes).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Unlike Read_Base, this lets exceptions propagate. File.Create truncates an existing file
        /// before writing.
        /// </summary>
        public static void Save_Base(Type[] extraTypes, T obj, string path)
        {
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(T), extraTypes).Serialize(stream, obj);
            }
        }
    }
}
