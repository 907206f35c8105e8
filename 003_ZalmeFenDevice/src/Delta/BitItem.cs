/*
 * Describes one named boolean bit, addressed by an Index and SubIndex pair plus a bit number, and
 * holds its current Value.
 */
using System;

namespace ZalmeFen.Device.Delta
{
    public class BitItem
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

        public byte BitNo { get; set; }


        /// <summary>
        /// 数值
        /// </summary>
        public bool Value { get; set; }

        /// <summary>
        /// Leaves Name null, the numeric fields at 0 and Value false.
        /// </summary>
        public BitItem()
        {

        }

        /// <summary>
        /// value is optional and defaults to false.
        /// </summary>
        public BitItem(string name, ushort index, ushort subIndex, byte bitNo, bool value = false)
        {
            this.Name = name;
            this.Index = index;
            this.SubIndex = subIndex;
            this.BitNo = bitNo;
            this.Value = value;
        }
    }
}
