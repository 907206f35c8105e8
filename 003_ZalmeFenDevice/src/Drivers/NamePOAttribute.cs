/*
 * Class attribute giving each settings type a single label. Inherited is false, so each subclass
 * needs its own.
 */
using System;

namespace ZalmeFen.Device.Drivers
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class NamePOAttribute : Attribute
    {
        public string Name { get; set; }

        public NamePOAttribute(string name)
        {
            Name = name;
        }
    }
}
