using System;
using System.ComponentModel;
using System.Linq;

namespace ZalmeFen.Device
{
    /// <summary>
    /// 冷水机报警事件参数
    /// </summary>
    public class WaterCoolerAlarmArgs : EventArgs
    {
        /// <summary>
        /// 故障状态
        /// </summary>
        private WaterCoolerEAlarmNo alarmNo;

        public WaterCoolerAlarmArgs(int i)
        {
            // Any int is accepted; a value with no matching enum member still casts without error.
            this.alarmNo = (WaterCoolerEAlarmNo)i;
        }


        /// <summary>
        /// 获取枚举所描述的值。
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                // ErrorMessage needs a field named after the alarm value; a value with no member
                // returns the value's text, and a member without a DescriptionAttribute makes the
                // lookup fail with a null reference.
                var fieldName = this.alarmNo.ToString();
                var field = this.alarmNo.GetType().GetField(fieldName);
                if (field == null)
                {
                    return fieldName;
                }
                var att = field.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as Attribute;
                var descriptionAtt = (DescriptionAttribute)att;
                return descriptionAtt.Description;
            }
        }
    }
}
