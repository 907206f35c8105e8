/*
 * Defines thin string wrappers that tag a device parameter name with its kind, and direct
 * parameter objects that read and write a device handle on every property access. Each direct
 * parameter stores a handle, a property name, a change callback and a fixed timeout and token. A
 * getter calls the handle each time and caches nothing. A setter writes through and then invokes
 * the callback with the property name, and it reaches that call only when the handle returned
 * without throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ZalmeFen.Device
{
    #region 类型文本参数
    /// <summary>
    ///   Device文本参数
    /// </summary>
    public class BoolStr
    {
        public string Name { get; }
        public BoolStr(String name)
        {
            Name = name;
        }

        /// <summary>
        /// The implicit conversion lets a wrapper go wherever a string is expected; it reads Name,
        /// so converting a null wrapper throws. The reverse is explicit and always builds a new
        /// instance. With no Equals override, two wrappers holding the same name are still
        /// different objects.
        /// </summary>
        public static implicit operator string(BoolStr d) => d.Name;
        public static explicit operator BoolStr(string b) => new BoolStr(b);
        public override string ToString()
        {
         return Name;
        }
    }

    /// <summary>
    ///   Device文本参数
    /// </summary>
    public class CommandStr
    {
        public string Name { get; }
        public CommandStr(String name)
        {
            Name = name;
        }

        public static implicit operator string(CommandStr d) => d.Name;
        public static explicit operator CommandStr(string b) => new CommandStr(b);
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    ///   Device文本参数
    /// </summary>
    public class EnumStr
    {
        public string Name { get; }
        public EnumStr(String name)
        {
            Name = name;
        }

        public static implicit operator string(EnumStr d) => d.Name;
        public static explicit operator EnumStr(string b) => new EnumStr(b);
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    ///   Device文本参数
    /// </summary>
    public class FloatStr
    {
        public string Name { get; }
        public FloatStr(String name)
        {
            Name = name;
        }

        public static implicit operator string(FloatStr d) => d.Name;
        public static explicit operator FloatStr(string b) => new FloatStr(b);
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    ///   Device文本参数
    /// </summary>
    public class IntStr
    {
        public string Name { get; }
        public IntStr(String name)
        {
            Name = name;
        }

        public static implicit operator string(IntStr d) => d.Name;
        public static explicit operator IntStr(string b) => new IntStr(b);
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    ///   Device文本参数
    /// </summary>
    public class FloatArrayStr
    {
        public string Name { get; }
        public FloatArrayStr(String name)
        {
            Name = name;
        }

        public static implicit operator string(FloatArrayStr d) => d.Name;
        public static explicit operator FloatArrayStr(string b) => new FloatArrayStr(b);
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    ///   Device文本参数
    /// </summary>
    public class BoolArrayStr
    {
        public string Name { get; }
        public BoolArrayStr(String name)
        {
            Name = name;
        }

        public static implicit operator string(BoolArrayStr d) => d.Name;
        public static explicit operator BoolArrayStr(string b) => new BoolArrayStr(b);
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    ///   Device文本参数
    /// </summary>
    public class IntArrayStr
    {
        public string Name { get; }
        public IntArrayStr(String name)
        {
            Name = name;
        }

        public static implicit operator string(IntArrayStr d) => d.Name;
        public static explicit operator IntArrayStr(string b) => new IntArrayStr(b);
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    ///   Device文本参数
    /// </summary>
    public class UIntArrayStr
    {
        public string Name { get; }
        public UIntArrayStr(String name)
        {
            Name = name;
        }

        public static implicit operator string(UIntArrayStr d) => d.Name;
        public static explicit operator UIntArrayStr(string b) => new UIntArrayStr(b);
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    ///   Device文本参数
    /// </summary>
    public class StringStr
    {
        public string Name { get; }
        public StringStr(String name)
        {
            Name = name;
        }

        public static implicit operator string(StringStr d) => d.Name;
        public static explicit operator StringStr(string b) => new StringStr(b);
        public override string ToString()
        {
            return Name;
        }
    }
    #endregion
    /// <summary>
    /// Boolean parameter with no local state: the value lives only on the device.
    /// </summary>
    internal class DirectBoolDeviceParam : IBoolDeviceParam
    {
        IBoolDeviceHandle handle;
        string propertyName;
        Action<string> raisePropertyChanged;
        int timeout;
        CancellationToken token;

        public DirectBoolDeviceParam(IBoolDeviceHandle deviceHandle, Action<string> propertyChangeAct, string name, int timeout_ = -1, CancellationToken token_ = default)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            timeout = timeout_;
            token = token_;
        }

        public bool Value
        {
            get
            {
               // Every read is a device call using the timeout and token fixed at construction.
               return handle.GetValue(timeout, token);
            }
            set
            {
                // If SetValue throws, the change callback is skipped and the exception reaches the
                // caller.
                handle.SetValue(value,timeout,token);
                raisePropertyChanged(propertyName);
            }
        }

    }
    internal class DirectBoolArrayDeviceParam : IBoolArrayDeviceParam
    {
        IBoolArrayDeviceHandle handle;
        string propertyName;
        Action<string> raisePropertyChanged;
        int timeout;
        CancellationToken token;

        public DirectBoolArrayDeviceParam(IBoolArrayDeviceHandle deviceHandle, Action<string> propertyChangeAct, string name, int timeout_ = -1, CancellationToken token_ = default)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            timeout = timeout_;
            token = token_;
            // Length is read from the handle once, here. Array always covers indices 0 to
            // Length-1, and a later change in the device's length is seen only if Length is set
            // again.
            Length = handle.GetLength();
        }

        public int Length { get;  set; }

        public IList<bool> Array
        {
            get
            {
                // Each get reads the whole range again and returns a new NotifyInnerSetList, with
                // ChangedArray_IndexChanged as its callback.
                return new NotifyInnerSetList<bool>(handle.GetArray(0, Length, timeout, token), ChangedArray_IndexChanged);
            }
            set
            {
                // Writes elements 0 to Length-1 of value in one call and then raises the plain
                // property name.
                handle.SetArray(value,0, Length, timeout, token);
                raisePropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Writes one element at index and raises a change whose name carries the index. Example:
        /// for name "Valves" and index 3 the notification is "Valves_3", while a whole-array write
        /// raises "Valves".
        /// </summary>
        private void ChangedArray_IndexChanged(int index, bool v)
        {
            handle.SetArray(new List<bool> { v},index,1, timeout, token);
            raisePropertyChanged(propertyName+$"_{index}");
        }
    }
    internal class DirectCommandDeviceParam : ICommandDeviceParam
    {
        /// <summary>
        /// Local flag only; it is never read back from the device.
        /// </summary>
        bool isExecuteing = false;

        ICommandDeviceHandle handle;
        string propertyName;
        Action<string> raisePropertyChanged;
        int timeout;
        CancellationToken token;

        public DirectCommandDeviceParam(ICommandDeviceHandle deviceHandle, Action<string> propertyChangeAct, string name, int timeout_ = -1, CancellationToken token_ = default)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            timeout = timeout_;
            token = token_;
        }

        /// <summary>
        /// Raises the change twice, once when the flag turns true and once when it turns false. The
        /// result of the handle's Execute is ignored, and true is returned whenever no exception
        /// escapes.
        /// </summary>
        public bool Execute()
        {
            IsExecuteing = true;
            handle.Execute(timeout, token);
            IsExecuteing = false;
            return true;
        }

        public bool IsExecuteing
        {
            get
            {
                return isExecuteing;
            }
            // Setting the flag always notifies, even when the value has not changed.
            set
            {
                isExecuteing = value;
                raisePropertyChanged(propertyName);
            }
        }
    }
    internal class DirectEnumDeviceParam : IEnumDeviceParam
    {
        IEnumDeviceHandle handle;
        string propertyName;
        Action<string> raisePropertyChanged;
        int timeout;
        CancellationToken token;

        public DirectEnumDeviceParam(IEnumDeviceHandle deviceHandle, Action<string> propertyChangeAct, string name, int timeout_ = -1, CancellationToken token_ = default)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            timeout = timeout_;
            token = token_;
        }


        /// <summary>
        /// Indexer form of CanSetValue: param["Auto"] is true when the handle accepts "Auto".
        /// </summary>
        public bool this[string value] => CanSetValue(value);

        public string Value
        {
            get
            {
                return handle.GetValue(timeout, token);
            }
            set
            {
                // Whether value is allowed is left to the handle; CanSetValue is not called first.
                handle.SetValue(value, timeout, token);
                raisePropertyChanged(propertyName);
            }
        }

        public bool CanSetValue(string value)
        {
            return handle.CanSetValue(value);
        }

        /// <summary>
        /// Because of yield, GetAllValues is called each time an enumeration starts, so every
        /// enumeration shows the handle's current list.
        /// </summary>
        public IEnumerator<string> GetEnumerator()
        {
            foreach (var name in handle.GetAllValues())
                yield return name;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
