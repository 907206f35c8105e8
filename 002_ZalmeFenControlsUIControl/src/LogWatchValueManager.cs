/*
 * Walks an object's public properties by reflection and, for each property marked with
 * WatchValueAttribute, hands the property's current value to that attribute under a path-like
 * name. Save collects the attributes' log strings into a list, writes the list to a text file and
 * passes it to LogWatchSaveAction; Read runs the same walk only to update the attributes' cached
 * values. Simple values are stored as text, lists and arrays of simple values as comma-joined
 * text, and two-argument collections of simple keys and values as key--value pairs. Nested
 * classes, complex list elements and complex dictionary values are walked recursively, and their
 * names are extended with "->".
 */
using ZallavoFramework.Core.Utilities.AttributeUtil;
using ZalmeFen.Controls.UIControl.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ZalmeFen.Controls.UIControl
{
    public class LogWatchValueManager
    {
        /// <summary>
        /// Relative file path; Save joins it with LocalDataPath from the application config or,
        /// when that setting is absent, with the application base directory.
        /// </summary>
        public const string LOGPATH = "LogValue/watchValue.txt";

        /// <summary>
        ///<para> Action  参数1:PreMark 参数2：变化属性的Log语句列表 </para>
        /// </summary>
        public static Action<string, List<string>> LogWatchSaveAction;

        /// <summary>
        /// Types that are stored directly as text: primitives, enums, string and DateTime. decimal
        /// is not primitive, so a decimal property falls through every branch of AnalysisProperty
        /// and is not recorded. null returns false, which lets ListICollection test both
        /// GetElementType and the first generic argument, one of which is null.
        /// </summary>
        public static bool IsBaseType(Type type)
        {
            if (type != null && ((type.IsPrimitive || type.IsEnum || type.Equals(typeof(string))) || type.Equals(typeof(DateTime))))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 保存属性值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="preMark"></param>
        /// <param name="path"></param>
        public static void Save<T>(T obj, string preMark = "", string path = null)
        {
            // A null obj writes no file and does not invoke LogWatchSaveAction.
            if (obj != null)
            {
                if (path == null)
                {
                    // When no path is given, the executable's config file is opened again on each
                    // call.
                    var cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    var keys = new List<string>(cfa.AppSettings.Settings.AllKeys);
                    if (keys.Contains("LocalDataPath"))
                    {
                        path = Path.Combine(cfa.AppSettings.Settings["LocalDataPath"].Value, LOGPATH);
                    }
                    else
                    {
                        string path2 = AppDomain.CurrentDomain.BaseDirectory;
                        path = Path.Combine(path2, LOGPATH);
                    }
                }
                List<string> list = new List<string>();

                AnalysisProperty(obj, list, preMark, "", true);

                // The list is written even when no marked property produced a log string.
                TxtHelper txt = new TxtHelper(path);
                txt.TxtWrite(list);

                LogWatchSaveAction?.Invoke(preMark, list);
            }
        }

        /// <summary>
        /// Recursive core of Save and Read; properties without WatchValueAttribute are skipped
        /// together with everything below them. Names accumulate as parent + runtime class name +
        /// "_" + property: a marked Speed on an object of type Axis, held in the marked Axis
        /// property of a Station, becomes Station_Axis-&gt;Axis_Speed.
        /// </summary>
        private static void AnalysisProperty(object obj, List<string> list, string preMark, string parentsPropertyName, bool isSave)
        {
            try
            {
                if (obj != null)
                {
                    string className = obj.GetType().Name;
                    foreach (var item in obj.GetType().GetProperties())
                    {
                        //如果有WatchValue标记特性
                        var attr = item.GetCustomAttribute(typeof(WatchValueAttribute), true) as WatchValueAttribute;
                        string propertyName = parentsPropertyName + className + "_" + item.Name;
                        if (attr != null)
                        {
                            if (IsBaseType(item.PropertyType))
                            {
                                // A null property value is passed on as null text.
                                attr.SetCurValue(preMark, propertyName, item.GetValue(obj)?.ToString());
                                if (isSave)
                                {
                                    var val = attr.GetLogString();
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        list.Add(val);
                                    }
                                }
                            }
                            else if (item.PropertyType.GetInterface("ICollection", false) != null)
                            {
                                // Arrays and non-generic collections have no generic arguments and
                                // generic lists have one, so they take the list path; two
                                // arguments, as in a dictionary, take DirICollection. Collections
                                // with more generic arguments are not recorded.
                                int count = item.PropertyType.GetGenericArguments().Length;
                                if (count < 2)
                                {
                                    ListICollection(obj, item, preMark, list, attr, propertyName + "->", isSave);
                                }
                                else if (count == 2 && item.PropertyType.GetInterface("ICollection", false) != null)
                                {
                                    DirICollection(obj, item, preMark, list, attr, propertyName + "->", isSave);
                                }
                            }
                            //自定义类
                            else if (item.PropertyType.IsClass)
                            {
                                AnalysisProperty(item.GetValue(obj), list, preMark, propertyName + "->", isSave);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept; each nested level wraps it again, so a failure two
                // levels down carries the prefix twice.
                throw new Exception("LogWatchValueManager:" + ex.Message);
            }
        }

        /// <summary>
        /// Handles a list or array property. Elements of a simple type become one value, e.g. an
        /// int array {1, 2, 3} is stored as "1,2,3"; other elements are walked one by one with
        /// their index in the name, like Parent_Items_0-&gt;.
        /// </summary>
        private static void ListICollection(object obj, PropertyInfo item, string preMark, List<string> list, WatchValueAttribute attr, string parentsPropertyName, bool isSave)
        {
            string propertyName = parentsPropertyName + obj.GetType().Name + "_" + item.Name;
            bool isArrayType = item.PropertyType.IsArray;
            if (IsBaseType(item.PropertyType.GetElementType()) || IsBaseType(item.PropertyType.GetGenericArguments().FirstOrDefault()))
            {
                StringBuilder strBuild = new StringBuilder();
                var item1 = item.GetValue(obj);

                // Arrays expose Length and their elements through Array.GetValue, other collections
                // Count and an indexer; the elements are read by position.
                int count = isArrayType == true ? (int)item.PropertyType.GetProperty("Length").GetValue(item1, null) : (int)item.PropertyType.GetProperty("Count").GetValue(item1, null);
                for (int k = 0; k < count; k++)
                {
                    var v = (isArrayType ? ((Array)item1).GetValue(k) : item.PropertyType.GetProperty("Item").GetValue(item1, new object[] { k }))?.ToString();
                    if (k != count - 1)
                    {
                        strBuild.Append(v + ",");
                    }
                    else
                    {
                        strBuild.Append(v);
                    }
                }

                attr.SetCurValue(preMark, propertyName, strBuild.ToString());
                if (isSave)
                {
                    var val = attr.GetLogString();
                    if (!string.IsNullOrEmpty(val))
                    {
                        list.Add(val);
                    }
                }
            }
            else
            {
                // A null collection fails on the Length or Count read in either branch and
                // surfaces as the wrapped exception from AnalysisProperty.
                var itemV = item.GetValue(obj);

                // Arrays are read as above; other collections through Count and their indexer.
                int count = isArrayType ? ((Array)itemV).Length : (int)item.PropertyType.GetProperty("Count").GetValue(itemV, null);

                for (int n = 0; n < count; n++)
                {
                    var tempV = isArrayType ? ((Array)itemV).GetValue(n) : itemV.GetType().GetProperty("Item").GetValue(itemV, new object[] { n });
                    AnalysisProperty(tempV, list, preMark, propertyName + "_" + n.ToString() + "->", isSave);
                }
            }
        }

        /// <summary>
        /// Handles a two-argument generic collection through its Keys and Values properties, paired
        /// by position. With simple key and value types the result is one text such as "a--1,b--2";
        /// with a complex value type each value is walked with the name plus "-&gt;" and without
        /// its key; a simple value with a complex key is not recorded.
        /// </summary>
        private static void DirICollection(object obj, PropertyInfo item, string preMark, List<string> list, WatchValueAttribute attr, string parentsPropertyName, bool isSave)
        {
            var itemV = item.GetValue(obj);
            string propertyName = parentsPropertyName + obj.GetType().Name + "_" + item.Name;
            int count = (int)item.PropertyType.GetProperty("Count").GetValue(itemV, null);
            PropertyInfo propertyInfo1 = item.PropertyType.GetProperty("Keys");
            PropertyInfo propertyInfo2 = item.PropertyType.GetProperty("Values");
            var Keys = propertyInfo1.GetValue(itemV, null) as IEnumerable;
            var Values = propertyInfo2.GetValue(itemV, null) as IEnumerable;

            if (IsBaseType(item.PropertyType.GetGenericArguments()[0]) && IsBaseType(item.PropertyType.GetGenericArguments()[1]))
            {
                StringBuilder strBuild = new StringBuilder();
                List<string> listKeys = new List<string>();
                List<string> listValues = new List<string>();

                foreach (var k in Keys)
                {
                    listKeys.Add(k?.ToString());
                }
                foreach (var v in Values)
                {
                    listValues.Add(v?.ToString());
                }

                for (int k = 0; k < count; k++)
                {
                    string vKey = listKeys[k]?.ToString();
                    string vValue = listValues[k]?.ToString();

                    strBuild.Append(vKey + "--" + vValue + ",");
                }
                var str = strBuild.ToString();
                // Drops the trailing comma; an empty collection stores empty text.
                attr.SetCurValue(preMark, propertyName, str.Length > 0 ? str.Substring(0, str.Length - 1) : str);

                if (isSave)
                {
                    var val = attr.GetLogString();
                    if (!string.IsNullOrEmpty(val))
                    {
                        list.Add(val);
                    }
                }
            }

            else if (!IsBaseType(item.PropertyType.GetGenericArguments()[1]))
            {
                foreach (var v in Values)
                {
                    AnalysisProperty(v, list, preMark, propertyName + "->", isSave);
                }
            }
        }

        /// <summary>
        /// 读取属性的缓存值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="preMark"></param>
        public static void Read<T>(T obj, string preMark)
        {
            // A null list with isSave false updates only the attributes' cached values, so nothing
            // is written or passed to LogWatchSaveAction; exceptions get one more prefix here.
            try
            {
                AnalysisProperty(obj, null, preMark, "", false);
            }
            catch (Exception ex)
            {
                throw new Exception("LogWatchValueManager:" + ex.Message);
            }
        }

    }
}
