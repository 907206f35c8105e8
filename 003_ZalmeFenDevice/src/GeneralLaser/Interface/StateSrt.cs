/*
 * Defines small name wrappers, one type for each kind of laser state and of laser parameter, so a
 * name meant for one kind can't be passed where another kind is expected without going through
 * string. Every wrapper holds an immutable Name, converts implicitly to string, needs an explicit
 * cast from string and prints its Name. None overrides Equals, so two wrappers with the same Name
 * match only after conversion to string.
 */
namespace ZalmeFen.Device.GeneralLaser.Interface
{
    /// <summary>
    /// Names a bool state. The constructor accepts any string, null or empty included, without
    /// checking it.
    /// </summary>
    public class BoolStateStr
    {
        public string Name { get; }
        public BoolStateStr(string name)
        {
            Name = name;
        }
        /// <summary>
        /// Converting a null BoolStateStr to string throws, because Name is read through the null
        /// reference.
        /// </summary>
        public static implicit operator string (BoolStateStr d) { return d.Name; }
        /// <summary>
        /// The cast is explicit, so no string silently becomes a state name. A null string gives a
        /// wrapper whose Name is null.
        /// </summary>
        public static explicit operator BoolStateStr(string b) { return new BoolStateStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a command state. It has the same shape as the other wrappers and differs from them
    /// only by type.
    /// </summary>
    public class CommandStateStr
    {
        public string Name { get; }
        public CommandStateStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (CommandStateStr d) { return d.Name; }
        public static explicit operator CommandStateStr(string b) { return new CommandStateStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names an enum-valued state. ToString returns Name, so interpolating the wrapper prints the
    /// bare name.
    /// </summary>
    public class EnumStateStr
    {
        public string Name { get; }
        public EnumStateStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (EnumStateStr d) { return d.Name; }
        public static explicit operator EnumStateStr(string b) { return new EnumStateStr(b); }
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a float state. Turning it into a FloatParamStr takes a round trip through string, e.g.
    /// (FloatParamStr)(string)s, since there is no direct conversion between wrapper types.
    /// </summary>
    public class FloatStateStr
    {
        public string Name { get; }
        public FloatStateStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (FloatStateStr d) { return d.Name; }
        public static explicit operator FloatStateStr(string b) { return new FloatStateStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names an int state. The implicit conversion lets it go straight to any method that takes a
    /// string name.
    /// </summary>
    public class IntStateStr
    {
        public string Name { get; }
        public IntStateStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (IntStateStr d) { return d.Name; }
        public static explicit operator IntStateStr(string b) { return new IntStateStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a float-array state. Like every wrapper here, it stores the text exactly as given,
    /// with no trimming or case change.
    /// </summary>
    public class FloatArrayStateStr
    {
        public string Name { get; }
        public FloatArrayStateStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (FloatArrayStateStr d) { return d.Name; }
        public static explicit operator FloatArrayStateStr(string b) { return new FloatArrayStateStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a bool-array state, kept apart from BoolStateStr so that single and array names are
    /// not mixed.
    /// </summary>
    public class BoolArrayStateStr
    {
        public string Name { get; }
        public BoolArrayStateStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (BoolArrayStateStr d) { return d.Name; }

        public static explicit operator BoolArrayStateStr(string b) { return new BoolArrayStateStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names an int-array state. Its only cross-type link is through string, in both directions.
    /// </summary>
    public class IntArrayStateStr
    {
        public string Name { get; }
        public IntArrayStateStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (IntArrayStateStr d) { return d.Name; }
        public static explicit operator IntArrayStateStr(string b) { return new IntArrayStateStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a string state. Each cast from a string literal creates a new instance, so instances
    /// are not shared.
    /// </summary>
    public class StringStateStr
    {
        public string Name { get; }
        public StringStateStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (StringStateStr d) { return d.Name; }

        public static explicit operator StringStateStr(string b) { return new StringStateStr(b); }
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a settable bool parameter, the parameter-side twin of BoolStateStr. A state name needs
    /// a cast through string to become one.
    /// </summary>
    public class BoolParamStr
    {
        public string Name { get; }
        public BoolParamStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (BoolParamStr d) { return d.Name; }
        public static explicit operator BoolParamStr(string b) { return new BoolParamStr(b); }
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a command parameter. Its conversions are the same as those of CommandStateStr.
    /// </summary>
    public class CommandParamStr
    {
        public string Name { get; }
        public CommandParamStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (CommandParamStr d) { return d.Name; }
        public static explicit operator CommandParamStr(string b) { return new CommandParamStr(b); }
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names an enum parameter. Name cannot change after construction, so the instance may be kept
    /// as a constant key.
    /// </summary>
    public class EnumParamStr
    {
        public string Name { get; }
        public EnumParamStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (EnumParamStr d) { return d.Name; }
        public static explicit operator EnumParamStr(string b) { return new EnumParamStr(b); }
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a float parameter. A null instance cannot be turned into a string, because the
    /// conversion reads Name.
    /// </summary>
    public class FloatParamStr
    {
        public string Name { get; }
        public FloatParamStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (FloatParamStr d) { return d.Name; }
        public static explicit operator FloatParamStr(string b) { return new FloatParamStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names an int parameter. As with the other wrappers, reference comparison between two
    /// instances ignores their Name.
    /// </summary>
    public class IntParamStr
    {
        public string Name { get; }
        public IntParamStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (IntParamStr d) { return d.Name; }
        public static explicit operator IntParamStr(string b) { return new IntParamStr(b); }
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a float-array parameter.
    /// </summary>
    public class FloatArrayParamStr
    {
        public string Name { get; }
        public FloatArrayParamStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (FloatArrayParamStr d) { return d.Name; }
        public static explicit operator FloatArrayParamStr(string b) { return new FloatArrayParamStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a bool-array parameter.
    /// </summary>
    public class BoolArrayParamStr
    {
        public string Name { get; }
        public BoolArrayParamStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (BoolArrayParamStr d) { return d.Name; }
        public static explicit operator BoolArrayParamStr(string b) { return new BoolArrayParamStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names an int-array parameter.
    /// </summary>
    public class IntArrayParamStr
    {
        public string Name { get; }
        public IntArrayParamStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (IntArrayParamStr d) { return d.Name; }
        public static explicit operator IntArrayParamStr(string b) { return new IntArrayParamStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Names a string parameter. Its ToString and its implicit conversion both yield Name.
    /// </summary>
    public class StringParamStr
    {
        public string Name { get; }
        public StringParamStr(string name)
        {
            Name = name;
        }
        public static implicit operator string (StringParamStr d) { return d.Name; }
        public static explicit operator StringParamStr(string b) { return new StringParamStr(b); }

        public override string ToString()
        {
            return Name;
        }
    }
}
