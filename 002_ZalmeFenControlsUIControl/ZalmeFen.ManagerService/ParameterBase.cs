/*
 * Parameter objects persist themselves as XML, one file per concrete type, with the file name
 * taken from the runtime type. Read deserializes into a temporary instance and then copies its
 * writable public properties onto this one, so references already held to this instance stay
 * valid. Write creates the folder if needed and replaces the whole file.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.Device;

namespace ZalmeFen.ManagerService
{
    /// <summary>
    /// 参数对象：以XML保存在配置目录下，文件名为类型名（Configuration\Parameter\&lt;类型&gt;.xml）。
    /// </summary>
    public abstract class ParameterBase : IParameter
    {
        /// <summary>
        /// XmlIgnore keeps the computed path out of the saved XML. For example, a type named Foo
        /// maps to Foo.xml in the Parameter folder under the configuration path.
        /// </summary>
        [XmlIgnore]
        public virtual string FilePath => Path.Combine(PathHelper.G_ConfigurePath, "Parameter", GetType().Name + ".xml");

        /// <summary>
        /// 复制另一参数对象的可读写公共属性
        /// </summary>
        public virtual void Copy(IParameter source)
        {
            // A null source or a source of a different runtime type is ignored without error.
            if (source == null || source.GetType() != GetType()) return;
            // The copy is shallow. Reference-typed properties such as lists end up shared with the
            // source.
            foreach (var property in GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                property.SetValue(this, property.GetValue(source));
            }
        }

        /// <summary>
        /// 读取文件中的参数；文件不存在时保持当前值
        /// </summary>
        public virtual void Read()
        {
            if (!File.Exists(FilePath)) return;
            using (var stream = File.OpenRead(FilePath))
            {
                Copy((IParameter)new XmlSerializer(GetType()).Deserialize(stream));
            }
        }

        public virtual void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var stream = File.Create(FilePath))
            {
                new XmlSerializer(GetType()).Serialize(stream, this);
            }
        }
    }

    /// <summary>
    /// 参数项，可复制
    /// </summary>
    public interface IParameterItem
    {
        IParameterItem Clone();
    }
}
