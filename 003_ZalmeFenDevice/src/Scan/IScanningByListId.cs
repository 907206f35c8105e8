/*
 * Prepares configuration, parses script text into a numbered list, then runs that list
 * asynchronously with an optional millisecond timeout and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device.Scan
{
    /// <summary>
    /// 扫描板卡的牵头工作接口
    /// </summary>
    public interface IScanningByListId
    {
        void InitConfig();

        void ParseScript(string script, int listId);

        /// <summary>
        /// 使用指定脚本ID，进行扫描加工
        /// </summary>
        /// <param name="listId">脚本Id</param>
        /// <param name="timeout">毫秒级超时时间</param>
        /// <returns></returns>
        Task<bool> ScanningByIdAsync(int listId, int timeout = -1,CancellationToken token=default(CancellationToken));

        /// <summary>
        /// The overload without a timeout; passing only a list id and a token selects this one.
        /// </summary>
        Task<bool> ScanningByIdAsync(int listId, CancellationToken token = default(CancellationToken));
    }
}
