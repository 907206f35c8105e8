/*
 * Lists each member of an enum type with its name; a non-enum type yields nothing.
 */
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.GeneralLaser
{
    public static class LaserParamHelper
    {
        public static IEnumerable<KeyValuePair<Enum, string>> EnumStrList(Type enumType)
        {
            if (typeof(Enum).IsAssignableFrom(enumType))
            {
                var fields = enumType.GetFields();
                foreach (var field in fields)
                {
                    // GetFields also returns the enum's instance field that holds the underlying
                    // value. Its type is not an Enum, so this test drops it.
                    if (typeof(Enum).IsAssignableFrom(field.FieldType))
                        yield return new KeyValuePair<Enum, string>((Enum)field.GetValue(null), field.Name.ToString());
                }
            }
            yield break;
        }
    }
}
