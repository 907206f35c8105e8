/*
 * Writes a list of objects to a comma-separated text file using reflection: one header row from
 * the public instance properties, then one row per item with values in the same property order.
 * Header names come from an AttrForCsvColumnLabel attribute when present and from the property
 * name otherwise. Every value passes through EscapeCsvValue. Success is reported through the
 * return value rather than exceptions, yet the file is written in both cases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ZalmeFen.AlarmManager
{
    public static class ExcelHelper
    {
        #region 将list转换成csv格式的文件
        /// <summary>  
        /// 将list转换成csv格式的文件（文件的分隔符默认为“,”）  
        /// </summary>  
        /// <param name="dataList">list</param>  
        /// <param name="filePath">list转化后的存储全路径（必须是csv格式,如:D://数据处理.csv）</param>  
        /// <returns>true表示数据转换并写入成功，false表示失败</returns>  
        public static bool SaveDataToCSVFile<T>(List<T> dataList, string filePath) where T : class
        {
            bool result = true;
            StringBuilder sb = new StringBuilder();
            StringBuilder headerSB = new StringBuilder();
            StringBuilder sbValue = new StringBuilder();

            //获取泛型类型
            Type t = typeof(T);

            //获取泛型类型定义的属性
            PropertyInfo[] pArray = t.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            try
            {
                #region 标题行
                // The order GetProperties returns fixes the column order; the data rows reuse the
                // same array, so values line up under their headers.
                for (int i = 0; i < pArray.Length; i++)
                {
                    //判断属性是否有特性
                    AttrForCsvColumnLabel attr = pArray[i].GetCustomAttributes(typeof(AttrForCsvColumnLabel), true).FirstOrDefault() as AttrForCsvColumnLabel;
                    if (attr != null)
                    {
                        headerSB.Append(attr.Title);
                    }
                    else
                    {
                        //如果没有自定义特性，则使用属性名称
                        headerSB.Append(pArray[i].Name);
                    }
                    headerSB.Append(",");
                }

                //移除最后一个“，”符号
                headerSB.Remove(headerSB.Length - 1, 1);
                sb.AppendLine(headerSB.ToString());
                #endregion
                #region 数据行  
                // Values are written with their ToString form; a value holding a comma, quote or
                // line break is wrapped in quotes with inner quotes doubled.
                for (int i = 0; i < dataList.Count; i++)
                {
                    //循环获取当前泛型对象
                    T model = dataList[i];
                    sbValue.Clear();
                    for (int j = 0; j < pArray.Length; j++)
                    {
                        //获取泛型对象属性对应的值，将其放入数据行中
                        PropertyInfo propertyInfo = pArray[j];
                        var obj = propertyInfo.GetValue(model, null);
                        if (j == 0)
                        {
                            sbValue.Append(EscapeCsvValue(obj));
                        }
                        else
                        {
                            sbValue.Append(",");
                            sbValue.Append(EscapeCsvValue(obj));
                        }
                    }
                    //添加数据行
                    sb.AppendLine(sbValue.ToString());
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any error while building rows is written to the console and turns the result to
                // false; whatever was built so far is still written below.
                Console.WriteLine(ex.Message);
                result = false;
            }

            // Runs outside the try, so the file is written or overwritten even when building
            // failed, and an error here is not caught. Encoding.Default is the platform's default
            // encoding.
            File.WriteAllText(filePath, sb.ToString(), Encoding.Default);
            return result;
        }

        /// <summary>
        /// Null becomes an empty field; for example the text a,"b" is written as "a,""b""".
        /// </summary>
        private static string EscapeCsvValue(object value)
        {
            string s = value == null ? string.Empty : value.ToString();
            if (s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
            {
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            }
            return s;
        }
        #endregion
    }
}
