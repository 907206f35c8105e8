// Stand-in for the maker's application framework: the module base the host loads, the host's
// start-up task list, and the host's container set-up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Stylet;
using StyletIoC;
using StyletIoC.Internal;
using ZallavoFramework.Core.Attributes;
using ZallavoFramework.Core.Interfaces;

namespace ZallavoFramework.Core.Base
{
    /// <summary>
    /// A module binds its services in Load and queues its start-up work in PrepareForInit.
    /// </summary>
    public abstract class MwModule : StyletIoCModule
    {
        public abstract string Name { get; }

        public abstract Guid ID { get; }

        public virtual void PrepareForInit(IProjectManager pm, IEnumerable<Assembly> assemblies)
        {
        }
    }

    /// <summary>
    /// The host's container: the modules' bindings, every [Singleton] class of the host's
    /// assemblies as one shared instance, and Stylet's IoC pointed at it.
    /// </summary>
    public static class MwBootstrapper
    {
        public static IContainer BuildContainer(IEnumerable<MwModule> modules, IEnumerable<Assembly> assemblies, Action<StyletIoCBuilder> configure = null)
        {
            var builder = new StyletIoCBuilder { Assemblies = assemblies.ToList() };
            builder.Bind<IEventAggregator>().To<EventAggregator>().InSingletonScope();
            foreach (var type in builder.Assemblies.SelectMany(a => a.LoadableTypes()).Where(t => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SingletonAttribute))))
                builder.Bind(type).ToSelf().InSingletonScope();
            foreach (var module in modules) builder.AddModule(module);
            configure?.Invoke(builder);
            var container = builder.BuildContainer();
            IoC.GetInstance = (service, key) => container.Get(service, key);
            return container;
        }
    }
}

namespace ZallavoFramework.Core.Attributes
{
    /// <summary>
    /// The host keeps one instance of a class that carries it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SingletonAttribute : Attribute
    {
    }
}

namespace ZallavoFramework.Core.Interfaces
{
    public interface IProjectManager
    {
        /// <summary>
        /// Queues start-up work: work runs, then after; showProgress asks the host to show it.
        /// </summary>
        void AddInitTask(string title, string text, Func<bool> work, Action after, bool showProgress);
    }

    /// <summary>
    /// The host's start-up task list: runs the queued tasks in order.
    /// </summary>
    public class ProjectManager : IProjectManager
    {
        private readonly List<(string Title, string Text, Func<bool> Work, Action After)> tasks = new List<(string, string, Func<bool>, Action)>();

        public void AddInitTask(string title, string text, Func<bool> work, Action after, bool showProgress)
        {
            tasks.Add((title, text, work, after));
        }

        /// <summary>
        /// Runs every queued task once and gives each title with its result.
        /// </summary>
        public List<(string Title, bool Result)> RunInitTasks()
        {
            var results = new List<(string, bool)>();
            foreach (var task in tasks)
            {
                results.Add((task.Title, task.Work()));
                task.After?.Invoke();
            }
            tasks.Clear();
            return results;
        }
    }
}
