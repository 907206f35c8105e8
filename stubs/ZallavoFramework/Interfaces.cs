// Stand-in for the maker's application framework: the services the host offers to modules and
// screens, with plain host implementations.
using System;
using System.Threading.Tasks;

namespace ZallavoFramework.Core.Interfaces
{
    /// <summary>
    /// A parameter object the host's parameter manager keeps.
    /// </summary>
    public interface IParameter
    {
    }

    /// <summary>
    /// The host's parameter store; modules reach the product's parameter list through it.
    /// </summary>
    public interface IParameterManager
    {
    }

    /// <summary>
    /// A screen the host's router can show.
    /// </summary>
    public interface IPage
    {
    }

    public interface IUserManager
    {
        int? CurrentRoleId { get; }

        void DeleteControlRight(string controlId, int roleId, Func<bool> confirm);

        /// <summary>
        /// The (enabled, visible) rights of a control for a role; null where nothing is set.
        /// </summary>
        Tuple<bool?, bool?> GetRightById(string controlId, int roleId);
    }

    /// <summary>
    /// Plain user manager of the host: one role, which every control is granted to.
    /// </summary>
    public class UserManager : IUserManager
    {
        public int? CurrentRoleId { get; set; } = 0;

        public void DeleteControlRight(string controlId, int roleId, Func<bool> confirm)
        {
        }

        public Tuple<bool?, bool?> GetRightById(string controlId, int roleId)
        {
            return Tuple.Create<bool?, bool?>(true, true);
        }
    }
}

namespace ZallavoFramework.Core.Common
{
    public interface IRouter
    {
        void GoBack();

        Task<bool> WaitingAsync(string message);

        void StopWaiting(bool result);
    }

    /// <summary>
    /// Plain router of the host: it shows no page and no waiting screen.
    /// </summary>
    public class Router : IRouter
    {
        public void GoBack()
        {
        }

        public Task<bool> WaitingAsync(string message)
        {
            return Task.FromResult(true);
        }

        public void StopWaiting(bool result)
        {
        }
    }
}
