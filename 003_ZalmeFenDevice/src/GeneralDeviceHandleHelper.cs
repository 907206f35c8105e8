/*
 * Builds, once per configuration type Tin, a set of compiled accessors that read the properties of
 * a Tin instance marked with DeviceHandleAttribute, grouped by handle kind and keyed by property
 * name. The static constructor reflects over Tin's public properties. For each marked property,
 * SetProxy compiles either a plain property read or an expression that wraps the value read in a
 * lock proxy built from Tin's GetLock and SetLock semaphores. The Get*Handle methods look up a
 * name and invoke the cached delegate on the supplied instance, while the KeyExist methods,
 * GetAttr and the enumerators read the same dictionaries. Because the class is static and generic,
 * each closed Tin gets its own dictionaries, filled before first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;

namespace ZalmeFen.Device
{
    internal static class GeneralDeviceHandleHelper<Tin>
    {
        /// <summary>
        /// Turns a delegate type into a constructor call. For U = Func&lt;A, B, C, R&gt;, the
        /// leading arguments A, B and C are taken as parameter types and R as the type to create.
        /// For example, Func&lt;IBoolDeviceHandle, SemaphoreSlim, SemaphoreSlim,
        /// BoolDeviceHandleProxy&gt; with three expressions yields new
        /// BoolDeviceHandleProxy(handle, getLock, setLock). U only carries type arguments; no
        /// delegate of that type is created.
        /// </summary>
        public static Expression CreateFactory<U>(params Expression[] pe) where U : Delegate
        {
            if (!typeof(U).IsGenericType)
            {
                throw new GeneralDeviceException("Create failed, Generic argument incorrect!");
            }
            var genericArguments = typeof(U).GetGenericArguments();
            if (genericArguments.Length == 0)
            {
                throw new GeneralDeviceException("Create failed, Generic argument length incorrect!");
            }
            var arraylist = genericArguments.Take(genericArguments.Length - 1).ToArray();
            // The number of expressions must equal the number of parameter types. With the example
            // above, passing two expressions instead of three throws here.
            if (pe.Length != arraylist.Length)
            {
                throw new GeneralDeviceException("Create failed, Generic argument length incorrect!");
            }

            // Only a public instance constructor whose parameter types match in that exact order
            // is found. If none exists, GetConstructor returns null and Expression.New throws
            // ArgumentNullException.
            var constructor = genericArguments.Last().GetConstructor(BindingFlags.Public | BindingFlags.Instance, null, CallingConventions.HasThis, arraylist, new ParameterModifier[] { });
            return Expression.New(constructor, pe);
        }


        /// <summary>
        /// Expects U to have a (T handle, SemaphoreSlim, SemaphoreSlim) constructor, which receives
        /// the handle, the get lock and the set lock in that order.
        /// </summary>
        public static Expression Create2LockProxy<T,U>(params Expression[] pe) where U : T 
        {
            return CreateFactory<Func<T, SemaphoreSlim, SemaphoreSlim, U>>(pe);
        }
        public static Expression CreateGetLockProxy<T, U>(params Expression[] pe) where U : T
        {
            return CreateFactory<Func<T, SemaphoreSlim, U>>(pe);
        }
        /// <summary>
        /// Here the lock comes before the handle, the reverse of CreateGetLockProxy. This lets a
        /// proxy type offer separate two-argument constructors for a get lock and a set lock, and
        /// SetProxy passes the set lock first to match.
        /// </summary>
        public static Expression CreateSetLockProxy<T, U>(params Expression[] pe) where U : T
        {
            return CreateFactory<Func<SemaphoreSlim, T, U>>(pe);
        }
        static GeneralDeviceHandleHelper()
        {


            // Static readonly fields may be assigned in the static constructor. Their null
            // initializers run first and are replaced here.
            boolDict = new Dictionary<string, Func<Tin, IBoolDeviceHandle>>();
            commandDict = new Dictionary<string, Func<Tin, ICommandDeviceHandle>>();
            enumDict = new Dictionary<string, Func<Tin, IEnumDeviceHandle>>();
            floatDict = new Dictionary<string, Func<Tin, IFloatDeviceHandle>>();
            intDict = new Dictionary<string, Func<Tin, IIntDeviceHandle>>();
            boolArrayDict = new Dictionary<string, Func<Tin, IBoolArrayDeviceHandle>>();
            floatArrayDict = new Dictionary<string, Func<Tin, IFloatArrayDeviceHandle>>();
            intArrayDict = new Dictionary<string, Func<Tin, IIntArrayDeviceHandle>>();
            stringDict = new Dictionary<string, Func<Tin, IStringDeviceHandle>>();
            baseDict = new Dictionary<string, Func<Tin, IBaseHandle>>();
            attr_dict = new Dictionary<string, DeviceHandleAttribute>();

            // A single parameter, p, stands for the Tin instance in every compiled lambda, and all
            // the lock and handle property reads below are built on it.
            var pe = Expression.Parameter(typeof(Tin), "p");
            MemberExpression getlockPe = null, setlockPe = null;

            // The lock properties are found by name. If Tin has no such property the expression
            // stays null, so any marked property whose attribute asks for that lock depends on Tin
            // declaring it.
            var getlockProp = typeof(Tin).GetProperty("GetLock");
            if (getlockProp != null)
            {
                getlockPe = Expression.Property(pe, getlockProp);
            }

            var setlockProp = typeof(Tin).GetProperty("SetLock");
            if (setlockProp != null)
            {
                setlockPe = Expression.Property(pe, setlockProp);
            }


            // Only properties carrying DeviceHandleAttribute are processed; all other public
            // properties of Tin are ignored.
            foreach (var p in typeof(Tin).GetProperties().Where(p =>
            {
                var attrs = p.GetCustomAttributes(typeof(DeviceHandleAttribute), true);
                return attrs.FirstOrDefault() is DeviceHandleAttribute;


            }))
            {
                DeviceHandleAttribute attr = p.GetCustomAttributes(typeof(DeviceHandleAttribute), true).FirstOrDefault() as DeviceHandleAttribute;
                var pe_prop = Expression.Property(pe, typeof(Tin).GetProperty(p.Name));
                // These checks are separate ifs, so a property whose type implements several
                // handle interfaces is registered in each matching dictionary. Every kind
                // interface used here satisfies SetProxy's IBaseHandle constraint, so any property
                // that matches one of them also ends up in baseDict below.
                if (typeof(IBoolDeviceHandle).IsAssignableFrom(p.PropertyType))
                {
                    var a = SetProxy<IBoolDeviceHandle, BoolDeviceHandleProxy>(attr, pe, pe_prop, getlockPe, setlockPe);
                    if (a != null) boolDict.Add(p.Name, a);
                }

                if (typeof(IBoolArrayDeviceHandle).IsAssignableFrom(p.PropertyType))
                {
                    var a = SetProxy<IBoolArrayDeviceHandle, BoolArrayDeviceHandleProxy>(attr, pe, pe_prop, getlockPe, setlockPe);
                    if (a != null) boolArrayDict.Add(p.Name, a);
                }


                if (typeof(ICommandDeviceHandle).IsAssignableFrom(p.PropertyType))
                {
                    var a = SetProxy<ICommandDeviceHandle, CommandDeviceHandleProxy>(attr, pe, pe_prop, getlockPe, setlockPe);
                    if (a != null) commandDict.Add(p.Name, a);
                }

                if (typeof(IEnumDeviceHandle).IsAssignableFrom(p.PropertyType))
                {
                    var a = SetProxy<IEnumDeviceHandle, EnumDeviceHandleProxy>(attr, pe, pe_prop, getlockPe, setlockPe);
                    if (a != null) enumDict.Add(p.Name, a);
                }

                if (typeof(IFloatDeviceHandle).IsAssignableFrom(p.PropertyType))
                {
                    var a = SetProxy<IFloatDeviceHandle, FloatDeviceHandleProxy>(attr, pe, pe_prop, getlockPe, setlockPe);
                    if (a != null) floatDict.Add(p.Name, a);
                }

                if (typeof(IIntDeviceHandle).IsAssignableFrom(p.PropertyType))
                {
                    var a = SetProxy<IIntDeviceHandle, IntDeviceHandleProxy>(attr, pe, pe_prop, getlockPe, setlockPe);
                    if (a != null) intDict.Add(p.Name, a);
                }

                if (typeof(IFloatArrayDeviceHandle).IsAssignableFrom(p.PropertyType))
                {
                    var a = SetProxy<IFloatArrayDeviceHandle, FloatArrayDeviceHandleProxy>(attr, pe, pe_prop, getlockPe, setlockPe);
                    if (a != null) floatArrayDict.Add(p.Name, a);
                }

                if (typeof(IIntArrayDeviceHandle).IsAssignableFrom(p.PropertyType))
                {
                    var a = SetProxy<IIntArrayDeviceHandle, IntArrayDeviceHandleProxy>(attr, pe, pe_prop, getlockPe, setlockPe);
                    if (a != null) intArrayDict.Add(p.Name, a);
                }

                if (typeof(IStringDeviceHandle).IsAssignableFrom(p.PropertyType))
                {
                    var a = SetProxy<IStringDeviceHandle, StringDeviceHandleProxy>(attr, pe, pe_prop, getlockPe, setlockPe);
                    if (a != null) stringDict.Add(p.Name, a);
                }

                if (typeof(IBaseHandle).IsAssignableFrom(p.PropertyType))
                {
                    var a = SetProxy<IBaseHandle, BaseDeviceHandleProxy>(attr, pe, pe_prop, getlockPe, setlockPe);
                    if (a != null) baseDict.Add(p.Name, a);
                }

                // The attribute is recorded for every marked property, even one whose type matches
                // no handle interface. Add throws on a repeated property name, and such an
                // exception here surfaces as a TypeInitializationException on first use of the
                // class.
                attr_dict.Add(p.Name, p.GetCustomAttributes(typeof(DeviceHandleAttribute), true).FirstOrDefault() as DeviceHandleAttribute);

            }

        }


        /// <summary>
        /// The attribute's two lock flags choose what the compiled delegate returns. With neither
        /// flag it is p =&gt; p.Prop, the handle itself. With both it is new U(p.Prop, p.GetLock,
        /// p.SetLock). With get only it is new U(p.Prop, p.GetLock), and with set only it is new
        /// U(p.SetLock, p.Prop). The property is read on every invocation, so each locked variant
        /// constructs a fresh wrapper whenever a handle is requested.
        /// </summary>
        private static Func<Tin, T> SetProxy<T, U>(DeviceHandleAttribute attr, ParameterExpression parameterExpression, Expression property, Expression getLock, Expression setLock) where T : IBaseHandle where U : T
        {
            Func<Tin, T> result = null;

            if (!attr.IsLockGet && !attr.IsLockSet)
            {

                Expression<Func<Tin, T>> expr = Expression.Lambda<Func<Tin, T>>(property, parameterExpression);
                // Compilation happens once per property, inside the static constructor; callers
                // only invoke the resulting delegate.
                result = expr.Compile();
            }
            else if (attr.IsLockGet && attr.IsLockSet)
            {
                var reval = Create2LockProxy<T, U>(property, getLock, setLock);
                Expression<Func<Tin, T>> expr = Expression.Lambda<Func<Tin, T>>(reval, parameterExpression);
                result = expr.Compile();

            }
            else if (attr.IsLockGet)
            {
                var reval = CreateGetLockProxy<T, U>(property, getLock);
                Expression<Func<Tin, T>> expr = Expression.Lambda<Func<Tin, T>>(reval, parameterExpression);
                result = expr.Compile();

            }
            else if (attr.IsLockSet)
            {
                var reval = CreateSetLockProxy<T, U>(setLock, property);
                Expression<Func<Tin, T>> expr = Expression.Lambda<Func<Tin, T>>(reval, parameterExpression);
                result = expr.Compile();

            }
            return result;
        }

        /// <summary>
        /// Each dictionary is keyed by property name. A name appears in every dictionary whose
        /// handle interface the property's type implements.
        /// </summary>
        private static readonly Dictionary<string, Func<Tin, IBoolDeviceHandle>> boolDict = null;
        private static readonly Dictionary<string, Func<Tin, IBoolArrayDeviceHandle>> boolArrayDict = null;
        private static readonly Dictionary<string, Func<Tin, ICommandDeviceHandle>> commandDict = null;
        private static readonly Dictionary<string, Func<Tin, IEnumDeviceHandle>> enumDict = null;
        private static readonly Dictionary<string, Func<Tin, IFloatDeviceHandle>> floatDict = null;
        private static readonly Dictionary<string, Func<Tin, IIntDeviceHandle>> intDict = null;
        private static readonly Dictionary<string, Func<Tin, IFloatArrayDeviceHandle>> floatArrayDict = null;
        private static readonly Dictionary<string, Func<Tin, IIntArrayDeviceHandle>> intArrayDict = null;
        private static readonly Dictionary<string, Func<Tin, IStringDeviceHandle>> stringDict = null;
        private static readonly Dictionary<string, Func<Tin, IBaseHandle>> baseDict = null;

        private static readonly Dictionary<string, DeviceHandleAttribute> attr_dict = null;

        /// <summary>
        /// config is not used. An unknown name throws KeyNotFoundException here rather than
        /// returning null.
        /// </summary>
        public static DeviceHandleAttribute GetAttr(Tin config, string membername) => attr_dict[membername];


        /// <summary>
        /// The KeyExist methods ignore config, because the dictionaries depend only on Tin.
        /// </summary>
        public static bool BoolKeyExist(Tin config, string membername)
        {
            return boolDict.ContainsKey(membername);
        }

        /// <summary>
        /// Returns null for a name not registered as a bool handle. Otherwise it invokes the cached
        /// delegate on config, so a null config throws NullReferenceException when the property is
        /// read.
        /// </summary>
        public static IBoolDeviceHandle GetBoolHandle(Tin config, string membername)
        {
            if (!boolDict.ContainsKey(membername)) return null;

            return boolDict[membername](config); ;
        }

        public static bool CommandKeyExist(Tin config, string membername)
        {
            return commandDict.ContainsKey(membername);
        }

        public static ICommandDeviceHandle GetCommandHandle(Tin config, string membername)
        {
            if (!commandDict.ContainsKey(membername)) return null;

            return commandDict[membername](config); ;
        }

        public static bool EnumKeyExist(Tin config, string membername)
        {
            return enumDict.ContainsKey(membername);
        }

        public static IEnumDeviceHandle GetEnumHandle(Tin config, string membername)
        {
            if (!enumDict.ContainsKey(membername)) return null;

            return enumDict[membername](config); ;
        }

        public static bool FloatKeyExist(Tin config, string membername)
        {
            return floatDict.ContainsKey(membername);
        }

        public static IFloatDeviceHandle GetFloatHandle(Tin config, string membername)
        {
            if (!floatDict.ContainsKey(membername)) return null;

            return floatDict[membername](config); ;
        }

        public static bool BoolArrayKeyExist(Tin config, string membername)
        {
            return boolArrayDict.ContainsKey(membername);
        }
        public static IBoolArrayDeviceHandle GetBoolArrayHandle(Tin config, string membername)
        {
            if (!boolArrayDict.ContainsKey(membername)) return null;

            return boolArrayDict[membername](config); ;
        }

        public static bool IntKeyExist(Tin config, string membername)
        {
            return intDict.ContainsKey(membername);
        }
        /// <summary>
        /// Follows the same pattern: null for an unregistered name, otherwise a handle read, and
        /// possibly wrapped, from config on every call.
        /// </summary>
        public static IIntDeviceHandle GetIntHandle(Tin config, string membername)
        {
            if (!intDict.ContainsKey(membername)) return null;

            return intDict[membername](config); ;
        }

        public static bool FloatArrayKeyExist(Tin config, string membername)
        {
            return floatArrayDict.ContainsKey(membername);
        }
        public static IFloatArrayDeviceHandle GetFloatArrayHandle(Tin config, string membername)
        {
            if (!floatArrayDict.ContainsKey(membername)) return null;

            return floatArrayDict[membername](config); ;
        }

        public static bool IntArrayKeyExist(Tin config, string membername)
        {
            return intArrayDict.ContainsKey(membername);
        }
        public static IIntArrayDeviceHandle GetIntArrayHandle(Tin config, string membername)
        {
            if (!intArrayDict.ContainsKey(membername)) return null;
            return intArrayDict[membername](config); ;
        }

        public static bool StringKeyExist(Tin config, string membername)
        {
            return stringDict.ContainsKey(membername);
        }
        public static IStringDeviceHandle GetStringHandle(Tin config, string membername)
        {
            if (!stringDict.ContainsKey(membername)) return null;
            return stringDict[membername](config); ;
        }

        public static bool BaseKeyExist(Tin config, string membername)
        {
            return baseDict.ContainsKey(membername);
        }

        /// <summary>
        /// Every property registered under any typed kind is also in baseDict, so this returns a
        /// handle for any name the typed getters know.
        /// </summary>
        public static IBaseHandle GetBaseHandle(Tin config, string membername)
        {
            if (!baseDict.ContainsKey(membername)) return null;
            return baseDict[membername](config); ;
        }

        /// <summary>
        /// Evaluation is lazy: each handle is read, and any proxy constructed, only as the
        /// enumerator advances. GetHandleNames walks the same unchanged baseDict, so its names come
        /// out in the same order as these handles.
        /// </summary>
        public static IEnumerator<IBaseHandle> GetBaseHandleEnumerator(Tin config)
        {
            foreach (var keyValue in baseDict)
            {
                yield return keyValue.Value(config);
            }
        }

        public static IEnumerator<String> GetHandleNames(Tin config)
        {
            foreach (var keyValue in baseDict)
            {
                yield return keyValue.Key;
            }
        }
    }
}
