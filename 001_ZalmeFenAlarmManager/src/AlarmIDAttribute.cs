/*
 * Marks a class with the alarm ids it serves, gathered into a set; it may be applied several times
 * to one class and is not inherited.
 */
using System;
using System.Collections.Generic;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// 报警ID属性标签
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,AllowMultiple = true, Inherited = false)]
    public class AlarmIDAttribute:Attribute
    {
        public HashSet<long> AlarmID { get; set; } = new HashSet<long>();

        public AlarmIDAttribute(params long[] alarmID)
        {
            // Repeated ids collapse into one entry of the HashSet.
            foreach (var arID in alarmID)
            {
                AlarmID.Add(arID);
            }
        }

        /// <summary>
        /// 前一个参数无用，留着做变长报警接口设定
        /// </summary>
        public AlarmIDAttribute(string str = null, long begin = -1, long end = -1)
        {
            // Negative or empty ranges leave the set empty; end is exclusive, so begin 10 and end
            // 13 add 10, 11 and 12.
            if (begin < 0 || end < 0 || begin >= end)
                return;

            for (long i = begin; i < end; i++)
            {
                AlarmID.Add(i);
            }
        }
    }
}
