/*
 * Contract for a single motion axis. It joins the event, motion command and position item
 * interfaces and adds an index, name, parameters, state and owning controller. AxisPO is a
 * general, settable PersistenceObject, unlike the typed read-only PO from IAxisFunc.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;



namespace ZalmeFen.Device
{
    public interface IAxis : IAxisEvent, IAxisFunc, IAxisPosition
    {
        PersistenceObject AxisPO { get; set; }

        /// <summary>
        /// 轴索引号
        /// </summary>
        int AxisIndex { get; }

        /// <summary>
        /// 轴名称
        /// </summary>
        string Name { get; }

        AxisParam Param { get; }

        AxisState State { get; }

        IMotionController Parent { get; }

        bool IsMotionDone();

        double GetPositionImmediate();

        void EnableRefresh();

        void DisableRefresh();
    }
}
