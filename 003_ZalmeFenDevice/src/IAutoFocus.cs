using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Msg;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Autofocus unit; every call returns a driver result instead of throwing.
    /// </summary>
    public interface IAutoFocus : IMwDevice
    {
        AutoFocusPO PO { get; }
        /// <summary>
        /// 自动调焦参数设置
        /// </summary>
        /// <param name="RegSpeed">注册速度</param>
        /// <param name="StartPosition">开始位置</param>
        /// <param name="StopPosition">结束位置</param>
        /// <param name="algorithm">调平算法选择，参数保留</param>
        /// <param name="AbsOrRel">AbsOrRel 绝对还是相对偏移, 0：绝对，1：相对</param>
        /// <param name="ScanStep">广域步长，单位取决于AF类型，CAF去肖惺笛费: 0.1um</param>
        /// <param name="CursorySearchStep"> 界面初搜参数保留</param>
        /// <param name="ThoroughSearchStep"> 界面精搜参数保留</param>
        /// <param name="SearchTrdScore"> 搜索阈值：界面焦面判断阈值参数保留</param>
        /// <param name="RegionScore"> 场内阈值参数保留</param>
        /// <param name="MechComp">界面机械调整参数保留</param>
        /// <param name="MinimumScoreOfFocus">核心阈值</param>
        /// <param name="EnableLayer">分层参数开关(实际测试opc中此参数无效)</param>
        /// <param name="LayerCount">分层检测数量(实际测试opc中此参数无效)</param>
        DriverLibResult AutoFocusParameterSet(uint RegSpeed, int StartPosition, int StopPosition, uint algorithm, uint AbsOrRel, uint ScanStep
            , uint CursorySearchStep, uint ThoroughSearchStep, uint SearchTrdScore, uint RegionScore, int MechComp
            , uint MinimumScoreOfFocus, bool EnableLayer, uint LayerCount);

        /// <summary>
        /// 自动调焦移动参数设置
        /// </summary>
        /// <param name="MoveSpeed">移动速度</param>
        /// <param name="Distance">移动距离</param>
        DriverLibResult MoveParameterSet(uint MoveSpeed, int Distance);

        /// <summary>
        /// 自动调焦驱动移动
        /// </summary>
        DriverLibResult Move();

        /// <summary>
        /// 清零当前位置
        /// </summary>
        DriverLibResult SetZero();

        /// <summary>
        /// 自动调焦驱动移动到最高点
        /// </summary>
        DriverLibResult MoveToZero();

        /// <summary>
        ///启动自动对焦扫描
        /// </summary>
        DriverLibResult Scan();

        /// <summary>
        /// 启动自动对焦搜索
        /// </summary>
        DriverLibResult Search();

        /// <summary>
        /// 启动自动对焦搜索学习
        /// </summary>
        DriverLibResult SearchLearn();

        /// <summary>
        /// 停止自动调焦任务
        /// </summary>
        DriverLibResult Scram();

        /// <summary>
        /// 读取自动调焦状态
        /// </summary>
        DriverLibResult ReadStatus(ref uint groupidx, ref uint afstatus, ref uint afresult, ref int axispos, ref ulong score, ref uint aftime, ref uint poslimit);

        /// <summary>
        /// 复位
        /// </summary>
        DriverLibResult Refresh();

        /// <summary>
        /// 采集自动调焦结果
        /// </summary>
        DriverLibResult GetSearchData(byte[] data);

        /// <summary>
        /// 采集调焦过程图像数据拉伸（注不同自动调焦算法数据存在差异请注意，默认在自动调焦扫描完成采集一次存取到本地文件）
        /// </summary>
        DriverLibResult GetScanData(byte[] data);

        /// <summary>
        /// 多组自动调焦参数选择
        /// </summary>
        DriverLibResult ParamGroupSel(uint paramgroup, ref uint ack);

        /// <summary>
        /// 获取多组自动调焦参数序号
        /// </summary>
        DriverLibResult GetParamGroupSelIndex(ref uint paramgroupindex);
    }
}
