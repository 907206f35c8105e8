/*
 * Caches one instance per parameter type; the first GetParameter for a type builds the object and
 * loads it from its file. The same instance is returned to every later caller, so all of them
 * share its state.
 */
using System;
using System.Collections.Generic;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.ManagerService.Recipe;

namespace ZalmeFen.ManagerService
{
    /// <summary>
    /// 参数列表：按类型取参数对象
    /// </summary>
    public interface IParamList
    {
        T GetParameter<T>() where T : ParameterBase, new();

        /// <summary>
        /// 配方服务
        /// </summary>
        IRecipeService IMessage { get; set; }

        /// <summary>
        /// 当前配方的参数
        /// </summary>
        List<IRecipeParameter> RecipeParameters { get; }
    }

    /// <summary>
    /// 参数管理：每种参数对象只保留一个，首次取用时从文件读取。
    /// </summary>
    public class ParameterManager : IParameterManager, IParamList
    {
        /// <summary>
        /// Keyed by the requested T, so each concrete type gets its own entry.
        /// </summary>
        private readonly Dictionary<Type, ParameterBase> parameters = new Dictionary<Type, ParameterBase>();

        public T GetParameter<T>() where T : ParameterBase, new()
        {
            // The lock makes creation and caching happen only once per type when calls come from
            // several threads.
            lock (parameters)
            {
                if (!parameters.TryGetValue(typeof(T), out var parameter))
                {
                    parameter = new T();
                    // Read runs before the instance is cached. If it throws, nothing is stored and
                    // the next call tries again.
                    parameter.Read();
                    parameters.Add(typeof(T), parameter);
                }
                return (T)parameter;
            }
        }

        public IRecipeService IMessage { get; set; }

        /// <summary>
        /// The list starts empty and is filled by other code.
        /// </summary>
        public List<IRecipeParameter> RecipeParameters { get; } = new List<IRecipeParameter>();
    }
}
