/*
 * Turns an enum value into display text for WPF binding. It reads the attributes on the enum
 * member's field and passes a key to LangGet.GetMessage: the first attribute's Description when
 * the member has one, otherwise the member name. Conversion runs one way only, and ConvertBack
 * always returns an empty string.
 */
using ZallavoControl.Language;

using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Data;

namespace ZalmeFen.AlarmManager.Converter
{
    public class DescriptionConverter : IValueConverter
    {
        private string GetEnumDescription(Enum enumObj)
        {
            FieldInfo fieldInfo = enumObj.GetType().GetField(enumObj.ToString());
            object[] attribArray = fieldInfo.GetCustomAttributes(false);

            // A member with no attributes uses its own name as the key. For QuickQueryEnum.前一分钟
            // the key would instead be HistoryLoggerViewPreOneMinute, taken from its Description.
            if (attribArray.Length == 0)
            {
                return LangGet.GetMessage(enumObj.ToString());
            }
            else
            {
                System.ComponentModel.DescriptionAttribute attrib = attribArray[0] as System.ComponentModel.DescriptionAttribute;
                return LangGet.GetMessage(attrib.Description);
            }
        }

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Enum myEnum = (Enum)value;
            string description = GetEnumDescription(myEnum);
            return description;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
