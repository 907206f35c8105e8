/*
 * Maps each row of a DataTable to a new T by matching public property names to column names.
 * Unmatched properties, read-only ones and DBNull cells keep whatever value T's constructor gave
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace ZalmeFen.AlarmManager
{
    public class TabletoListHelper
    {
        public static List<T> TableToListModel<T>(DataTable dt) where T : new()
        {
            // A null table yields an empty list rather than null.
            if (dt == null)
            {
                return new List<T>();
            }
            var modelList = new List<T>();

            string tempName = "";
            foreach (DataRow dr in dt.Rows)
            {
                T m = new T();
                //获取所有的公共属性
                PropertyInfo[] propertys = m.GetType().GetProperties();

                foreach (PropertyInfo pi in propertys)
                {
                    tempName = pi.Name;  //检查DataTable是否包含此列
                    if (dt.Columns.Contains(tempName))
                    {
                        // 判断此属性是否有setter
                        if (!pi.CanWrite)
                        {
                            continue;
                        }
                        object value = dr[tempName];
                        if (value != DBNull.Value)
                        {
                            // Nullable<T> and enum property types are filled through their underlying
                            // type; conversion still fails when a value cannot be converted, such as
                            // text put into an int.
                            Type targetType = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
                            // Example: a stored 2 fills an enum property with the member valued 2,
                            // while stored text is parsed as a member name or number. A conversion
                            // that fails throws and ends the whole mapping.
                            object converted = targetType.IsEnum
                                ? (value is string s ? Enum.Parse(targetType, s) : Enum.ToObject(targetType, value))
                                : Convert.ChangeType(value, targetType);
                            pi.SetValue(m, converted, null);
                        }
                    }
                }

                modelList.Add(m);
            }
            return modelList;
        }
    }
}
