/*
 * Custom attribute that carries a single settable Title string and no other data.
 */
using System;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// 设置csv中的label标题
    /// </summary>
    public class AttrForCsvColumnLabel : Attribute
    {
        public string Title { get; set; }
    }
}
