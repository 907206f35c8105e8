/*
 * Registers the alarm services with the framework's IoC container and queues the alarm manager to
 * open during project start-up.
 */
using LoadLog;
using ZallavoControl.Language;
using ZallavoFramework.Core.Base;
using ZallavoFramework.Core.Help;
using ZallavoFramework.Core.Interfaces;
using Stylet;
using StyletIoC;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// 报警模块--单例模式
    /// </summary>
    public class AlarmModule : MwModule
    {
        public override string Name => "AlarmModule";
        public override Guid ID { get; } = Guid.NewGuid();

        /// <summary>
        /// 绑定服务
        /// </summary>
        protected override void Load()
        {
            // IAlarmManager resolves to one shared AlarmService, while each IAlarmProcedure and
            // IRecipeListGet implementation that StyletIoC locates is bound so all can be resolved
            // together.
            Bind<IAlarmManager>().To<AlarmService>().InSingletonScope();
            Bind<IAlarmProcedure>().ToAllImplementations(true, Array.Empty<Assembly>());
            Bind<ZalmeFen.AlarmManager.Interface.IRecipeListGet>().ToAllImplementations(true, Array.Empty<Assembly>());
        }

        public override void PrepareForInit(IProjectManager pm, IEnumerable<Assembly> assemblies)
        {
            pm.AddInitTask(LangGet.GetMessage("AlarmModule"), LangGet.GetMessage("OpenAlarmModule"), () =>
            {
                // IAlarmManager is resolved only when the init task runs; Open receives the
                // assemblies passed to PrepareForInit, and its bool result is what the task
                // returns.
                return IoC.Get<IAlarmManager>().Open(assemblies);
            }, () =>
            {
            }, false);
        }
    }
}
