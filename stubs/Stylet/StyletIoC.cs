// Stand-in for StyletIoC: a container that binds services to implementations (per request or as
// one shared instance), resolves constructor parameters and fills [Inject] fields and properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StyletIoC.Internal;

namespace StyletIoC
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Constructor)]
    public sealed class InjectAttribute : Attribute
    {
    }

    public interface IContainer
    {
        object Get(Type type, string key = null);

        T Get<T>(string key = null);
    }

    public interface IInScopeBinding
    {
        void InSingletonScope();
    }

    public interface IBindTo
    {
        IInScopeBinding ToSelf();

        IInScopeBinding To<TImplementation>();

        IInScopeBinding To(Type implementationType);

        /// <summary>
        /// The service is this one instance.
        /// </summary>
        void ToInstance(object instance);

        void ToAllImplementations(bool allowZeroImplementations = false, params Assembly[] assemblies);
    }

    public abstract class StyletIoCModule
    {
        internal StyletIoCBuilder Builder { get; set; }

        protected abstract void Load();

        protected IBindTo Bind<TService>() => Builder.Bind(typeof(TService));

        protected IBindTo Bind(Type serviceType) => Builder.Bind(serviceType);

        internal void AddToBuilder(StyletIoCBuilder builder)
        {
            Builder = builder;
            Load();
        }
    }

    public class StyletIoCBuilder
    {
        internal readonly List<Registration> Registrations = new List<Registration>();

        /// <summary>
        /// Searched by ToAllImplementations when it is given no assembly.
        /// </summary>
        public List<Assembly> Assemblies { get; set; } = new List<Assembly>();

        public IBindTo Bind<TService>() => Bind(typeof(TService));

        public IBindTo Bind(Type serviceType) => new Binding(this, serviceType);

        public void AddModule(StyletIoCModule module) => module.AddToBuilder(this);

        public IContainer BuildContainer() => new Container(Registrations.ToList());

        internal sealed class Registration
        {
            public Type Service;
            public Type Implementation;
            public bool Singleton;
            public object Instance;
        }

        private sealed class Binding : IBindTo, IInScopeBinding
        {
            private readonly StyletIoCBuilder builder;
            private readonly Type service;
            private Registration registration;

            public Binding(StyletIoCBuilder builder, Type service)
            {
                this.builder = builder;
                this.service = service;
            }

            public IInScopeBinding ToSelf() => To(service);

            public IInScopeBinding To<TImplementation>() => To(typeof(TImplementation));

            public IInScopeBinding To(Type implementationType)
            {
                registration = new Registration { Service = service, Implementation = implementationType };
                builder.Registrations.Add(registration);
                return this;
            }

            public void InSingletonScope() => registration.Singleton = true;

            public void ToInstance(object instance)
            {
                builder.Registrations.Add(new Registration { Service = service, Implementation = instance.GetType(), Singleton = true, Instance = instance });
            }

            public void ToAllImplementations(bool allowZeroImplementations = false, params Assembly[] assemblies)
            {
                var searched = assemblies == null || assemblies.Length == 0 ? builder.Assemblies : assemblies.ToList();
                var implementations = searched.SelectMany(a => a.LoadableTypes())
                    .Where(t => t.IsClass && !t.IsAbstract && t.Implements(service)).Distinct().ToList();
                if (implementations.Count == 0 && !allowZeroImplementations)
                    throw new InvalidOperationException($"No implementation of {service.Name} found");
                // Each implementation is a separate registration, so Get of the service returns
                // only the last one; StyletIoC also resolves IEnumerable<T> to every binding of T,
                // which this container cannot do.
                foreach (var implementation in implementations)
                    builder.Registrations.Add(new Registration { Service = service, Implementation = implementation });
            }
        }
    }

    internal sealed class Container : IContainer
    {
        private readonly List<StyletIoCBuilder.Registration> registrations;

        public Container(List<StyletIoCBuilder.Registration> registrations)
        {
            this.registrations = registrations;
            registrations.Add(new StyletIoCBuilder.Registration { Service = typeof(IContainer), Implementation = GetType(), Singleton = true, Instance = this });
        }

        public T Get<T>(string key = null) => (T)Get(typeof(T), key);

        /// <summary>
        /// The last binding of the type wins; an unbound class is built on each request.
        /// </summary>
        public object Get(Type type, string key = null)
        {
            // This lookup matches the exact type only and ignores the key; StyletIoC also honours
            // keys given with WithKey and resolves a constructed generic type from a binding of
            // its open generic definition.
            var registration = registrations.LastOrDefault(r => r.Service == type);
            if (registration != null) return Resolve(registration);
            if (type.IsClass && !type.IsAbstract) return Create(type);
            throw new InvalidOperationException($"No binding for {type.FullName}");
        }

        private object Resolve(StyletIoCBuilder.Registration registration)
        {
            if (!registration.Singleton) return Create(registration.Implementation);
            lock (registration)
            {
                if (registration.Instance == null) registration.Instance = Create(registration.Implementation);
                return registration.Instance;
            }
        }

        private bool CanResolve(Type type)
        {
            return registrations.Any(r => r.Service == type)
                || (type.IsClass && !type.IsAbstract && type != typeof(string));
        }

        /// <summary>
        /// Uses the [Inject] constructor, else the one with the most parameters that can all be
        /// resolved, then fills [Inject] members.
        /// </summary>
        private object Create(Type type)
        {
            var constructors = type.GetConstructors();
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                ?? constructors.OrderByDescending(c => c.GetParameters().Length)
                    .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)))
                ?? throw new InvalidOperationException($"No constructor of {type.FullName} can be resolved");
            var instance = constructor.Invoke(constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray());
            BuildUp(instance);
            return instance;
        }

        private void BuildUp(object item)
        {
            const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var type = item.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(members | BindingFlags.DeclaredOnly).Where(f => f.IsDefined(typeof(InjectAttribute))))
                    field.SetValue(item, Get(field.FieldType));
                foreach (var property in type.GetProperties(members | BindingFlags.DeclaredOnly).Where(p => p.IsDefined(typeof(InjectAttribute))))
                    property.SetValue(item, Get(property.PropertyType));
            }
        }
    }
}

namespace StyletIoC.Internal
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Whether the type is, derives from or implements the other type; an open generic type
        /// matches any of its constructed forms.
        /// </summary>
        public static bool Implements(this Type implementationType, Type serviceType)
        {
            if (serviceType.IsAssignableFrom(implementationType)) return true;
            if (!serviceType.IsGenericTypeDefinition) return false;
            return implementationType.GetInterfaces().Concat(Bases(implementationType))
                .Any(t => t.IsGenericType && t.GetGenericTypeDefinition() == serviceType);
        }

        /// <summary>
        /// The types of the assembly that load; those needing an assembly that is not there are left out.
        /// </summary>
        public static IEnumerable<Type> LoadableTypes(this Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        private static IEnumerable<Type> Bases(Type type)
        {
            for (var t = type; t != null; t = t.BaseType) yield return t;
        }
    }
}
