/*
 * Describes one named integer data item addressed by an Index and SubIndex pair, holding a raw int
 * value together with its size in bytes and whether it is signed.
 */
namespace ZalmeFen.Device.Delta
{
    public class DaItem
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public ushort Index { get; set; }

        /// <summary>
        /// SubIndex
        /// </summary>
        public ushort SubIndex { get; set; }

        /// <summary>
        /// 数值
        /// </summary>
        public int RawValue { get; set; }

        public ushort ByteSize { get; set; }
         
        public bool Signed { get; set; }

        /// <summary>
        /// Both constructors default to a 2-byte signed item; this one leaves Name null and
        /// RawValue at 0.
        /// </summary>
        public DaItem()
        {
            this.ByteSize = 2;
            this.Signed = true;
        }

        /// <summary>
        /// byteSize and signed are optional, so leaving them out gives the same 2-byte signed item
        /// as the parameterless constructor.
        /// </summary>
        public DaItem(string name, ushort index, ushort subIndex, int rawValue, ushort byteSize = 2, bool signed = true)
        {
            this.Name = name;
            this.Index = index;
            this.SubIndex = subIndex;
            this.RawValue = rawValue;
            this.ByteSize = byteSize;
            this.Signed = signed;
        }
    }
}
