/*
 * Single-method interface that returns an axis's position items as a sequence.
 */
using System.Collections.Generic;

namespace ZalmeFen.Device
{
    using ZalmeFen.Device.Model;

    public interface IAxisPosition
    {
        /// <summary>
        /// 获取设置定位项
        /// </summary>
        IEnumerable<IAxisPosItem> GetPosItem();
    }
}
