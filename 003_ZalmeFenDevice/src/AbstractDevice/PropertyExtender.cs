/*
 * Keeps named object values in a Hashtable, and each name must be registered before it can be
 * read, changed or removed. The getters, SetProperty and UnregisterProperty reject unknown names
 * with KeyNotFoundException. RegisterProperty rejects empty or repeated names. Clone builds a new
 * extender by re-registering every entry. IsExtenderEqual compares two extenders first by their
 * sorted name lists and then value by value.
 */
using System;
using System.Collections.Generic;
using ZalmeFen.Device.Interface;
using System.Collections;
namespace ZalmeFen.Device.AbstractDevice
{
    public class PropertyExtender : IPropertyExtender
    {
        /// <summary>
        /// Keys are always strings, because RegisterProperty is the only way in; values may be
        /// null. A null name passed to the lookups makes Hashtable throw ArgumentNullException
        /// before the registration check runs.
        /// </summary>
        private Hashtable properties = null;
        public PropertyExtender()
        {
            this.properties = new Hashtable();
        }

        /// <summary>
        /// The cast goes through object, so a boxed value type comes back only when T is its exact
        /// type; any other T makes the cast throw InvalidCastException.
        /// </summary>
        public T GetProperty<T>(string name)
        {
            if (!this.properties.ContainsKey(name))
            {
                throw new KeyNotFoundException("Property name is not registered");
            }
            return (T)((object)this.properties[name]);
        }


        public object GetProperty(string name)
        {
            if (!this.properties.ContainsKey(name))
            {
                throw new KeyNotFoundException("Property name is not registered");
            }
            return this.properties[name];
        }

        public bool IsPropertyRegistered(string name)
        {
            return this.properties.ContainsKey(name);
        }

        /// <summary>
        /// An empty or null name throws ArgumentNullException. A name already present throws
        /// InvalidOperationException instead of being overwritten, so changing a value must go
        /// through SetProperty.
        /// </summary>
        public void RegisterProperty(string name, object propertyValue)
        {
            if (!string.IsNullOrEmpty(name))
            {
                if (this.properties.ContainsKey(name))
                {
                    throw new InvalidOperationException("Property name already registered");
                }
                this.properties.Add(name, propertyValue);
            }
            else
            {
                throw new ArgumentNullException("name", "Proety name cannot be null or empty");
            }
        }

        /// <summary>
        /// Only replaces the value of an existing entry; it never adds one.
        /// </summary>
        public void SetProperty(string name, object propertyValue)
        {
            if (!this.properties.ContainsKey(name))
            {
                throw new KeyNotFoundException("Property name is not registered");
            }
            this.properties[name] = propertyValue;
        }

        public void UnregisterProperty(string name)
        {
            if (!this.properties.ContainsKey(name))
            {
                throw new KeyNotFoundException("Property name is not registered");
            }
            this.properties.Remove(name);
        }

        /// <summary>
        /// Values that implement ICloneable are copied through their own Clone. Every other value
        /// is put into the copy as the same object, so both extenders hold it.
        /// </summary>
        public IPropertyExtender Clone()
        {
            IDictionaryEnumerator dictionaryEnumerator = this.properties.GetEnumerator();
            PropertyExtender typedPropertyExtender = new PropertyExtender();
            while (dictionaryEnumerator.MoveNext())
            {
                ICloneable cloneable = dictionaryEnumerator.Value as ICloneable;
                if (cloneable != null)
                {
                    typedPropertyExtender.RegisterProperty((string)dictionaryEnumerator.Key, cloneable.Clone());
                }
                else
                {
                    typedPropertyExtender.RegisterProperty((string)dictionaryEnumerator.Key, dictionaryEnumerator.Value);
                }
            }
            return typedPropertyExtender;
        }

        /// <summary>
        /// Names come out in Hashtable enumeration order, not registration order, so callers that
        /// need a stable order must sort them.
        /// </summary>
        public string[] GetRegisteredProperties()
        {
            IDictionaryEnumerator dictionaryEnumerator = this.properties.GetEnumerator();
            string[] array = new string[this.properties.Count];
            int num = 0;
            while (dictionaryEnumerator.MoveNext())
            {
                array[num] = (string)dictionaryEnumerator.Key;
                num++;
            }
            return array;
        }

        /// <summary>
        /// Example: this extender holds "b" and "a", the other holds "a" and "b". Both arrays sort
        /// to ["a","b"], the names match pair by pair, and then the values under each name are
        /// compared. A different count or any name mismatch returns false at once.
        /// </summary>
        public bool IsExtenderEqual(IPropertyExtender extender)
        {
            string[] registeredProperties = extender.GetRegisteredProperties();
            string[] registeredProperties2 = this.GetRegisteredProperties();
            if (registeredProperties.Length == registeredProperties2.Length)
            {
                Array.Sort<string>(registeredProperties);
                Array.Sort<string>(registeredProperties2);
                int num = 0;
                while (num < registeredProperties.Length)
                {
                    if (!(registeredProperties[num] != registeredProperties2[num]))
                    {
                        string name = registeredProperties[num];
                        object property = extender.GetProperty<object>(name);
                        object property2 = this.GetProperty<object>(name);
                        // IsPropertyEquals is used only when both values implement
                        // IPropertyEquals, and it is called on the other extender's value.
                        // Otherwise the two objects are compared with object's reference
                        // inequality.
                        if (property is IPropertyEquals && property2 is IPropertyEquals)
                        {
                            if (!((IPropertyEquals)property).IsPropertyEquals(property2))
                            {
                                return false;
                            }
                        }
                        else if (property != property2)
                        {
                            return false;
                        }
                        num++;
                        continue;
                    }
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
