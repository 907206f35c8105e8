/*
 * Reflection helpers. One turns an enum value into the text of its Description attribute, or its
 * name if it has none. The other removes every subscriber of a named event by setting to null the
 * field that has the event's name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace ZalmeFen.Controls.UIControl
{
    public static class ReflectHelper
    {
        /// <summary>
        /// Expects a value that matches exactly one named member. For example, a member marked
        /// [Description("Low")] yields "Low", and a member without the attribute yields its name.
        /// </summary>
        public static string GetEnumDes(Enum enumValue)
        {
            string strValue = enumValue.ToString();
            FieldInfo fieldinfo = enumValue.GetType().GetField(strValue);
            object[] objs = fieldinfo.GetCustomAttributes(typeof(DescriptionAttribute), false);    //获取描述属性
            if (objs == null || objs.Length == 0)    //当描述属性没有时，直接返回名称
                return strValue;
            else
            {
                DescriptionAttribute descriptionAttribute = (DescriptionAttribute)objs[0];
                return descriptionAttribute.Description;
            }
        }


        /// <summary>
        /// Searches the object's instance events, public and non-public, for the given name, then
        /// sets a field of the same name on the declaring type to null. Events without such a field
        /// are left as they are, the first match ends the search, and all exceptions are swallowed.
        /// </summary>
        public static void ClearAllEvents(object objectHasEvents, string eventName)
        {
            if (objectHasEvents == null) return;
            try
            {
                EventInfo[] eventInfos = objectHasEvents.GetType().GetEvents(System.Reflection.BindingFlags.Instance | BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (eventInfos == null || eventInfos.Length < 1)
                {
                    return;
                }
                for (int i = 0; i < eventInfos.Length; i++)
                {
                    EventInfo eventInfo = eventInfos[i];


                    if (eventInfo.Name == eventName)
                    {
                        FieldInfo field = eventInfo.DeclaringType.GetField(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (field != null)
                        {
                            field.SetValue(objectHasEvents, null);
                        }
                        break;
                    }
                }
            }
            catch
            {
            }

        }

    }
}
