using System;
using System.IO;
using System.Xml.Serialization;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// XML 序列化：对象与字符串互转（用于 PO 的深拷贝），以及配置文件的读写。
    /// </summary>
    public static class SerializeUnit<T>
    {
        public static string XMLSerialize(T obj)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(obj?.GetType() ?? typeof(T)).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        public static T DeXMLSerialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// 读取配置文件；文件缺失或无法解析时返回 default。
        /// </summary>
        public static T Read_Base(Type[] extraTypes, string path)
        {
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

        public static void Save_Base(Type[] extraTypes, T obj, string path)
        {
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(T), extraTypes).Serialize(stream, obj);
            }
        }
    }
}
