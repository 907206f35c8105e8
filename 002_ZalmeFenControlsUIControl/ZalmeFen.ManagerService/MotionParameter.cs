/*
 * Holds per-axis motion limits, segment profiles and taught positions, all stored as ParameterBase
 * objects. Two extension services turn them into view items for one IAxis. An axis is matched to
 * its entries by axis index plus card number. The card number is 0 when the axis PO is not an
 * AxisCardParaPO. Move items are detached copies of the stored values. Position items instead keep
 * closures over the stored entries, so edits and moves act on the parameter object held in memory.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;

namespace ZalmeFen.ManagerService
{
    /// <summary>
    /// 轴运动参数：每根轴的速度、加速度等上下限和位置限位，以及分段运动参数
    /// </summary>
    public class MotionMoveParameter : ParameterBase
    {
        public List<MotionMoveParameterItem> MoveParameterList { get; set; } = new List<MotionMoveParameterItem>();
    }

    public class MotionMoveParameterItem
    {
        public int AxisNum { get; set; }
        public int CardNum { get; set; }
        public double MinVelocity { get; set; }
        public double MaxVelocity { get; set; }
        public double MinAccelerate { get; set; }
        public double MaxAccelerate { get; set; }
        public double MinDecelerate { get; set; }
        public double MaxDecelerate { get; set; }
        public double MinJerk { get; set; }
        public double MaxJerk { get; set; }
        public double MinSnap { get; set; }
        public double MaxSnap { get; set; }
        public double MinPosition { get; set; }
        public double MaxPosition { get; set; }
        public List<SegmentionMoveParameterItem> MoveParameterList { get; set; } = new List<SegmentionMoveParameterItem>();
    }

    public class SegmentionMoveParameterItem
    {
        public double Velocity { get; set; }
        public double Accelerate { get; set; }
        public double Decelerate { get; set; }
        public double Jerk { get; set; }
    }

    /// <summary>
    /// 轴的示教位置
    /// </summary>
    public class MotionPositionParameter : ParameterBase
    {
        public List<MotionPositionParameterItem> PositionList { get; set; } = new List<MotionPositionParameterItem>();
    }

    public class MotionPositionParameterItem
    {
        public int AxisNum { get; set; }
        public int CardNum { get; set; }
        public string Name { get; set; }
        public bool IsVisible { get; set; } = true;
        public double Position { get; set; }
        public double MinPosition { get; set; }
        public double MaxPosition { get; set; }
        public double Velocity { get; set; }
    }

    public static class AxisMoveParameterService
    {
        /// <summary>
        /// Uses the same matching rule as the inline filter in GetPosItem. For example, axis index
        /// 2 whose AxisPO is not an AxisCardParaPO matches only entries with AxisNum 2 and CardNum
        /// 0.
        /// </summary>
        private static bool IsOf(IAxis axis, int axisNum, int cardNum)
        {
            return axisNum == axis.AxisIndex && cardNum == ((axis.AxisPO as AxisCardParaPO)?.AxisCardNum ?? 0);
        }

        /// <summary>
        /// 轴的运动参数；参数中还没有该轴时为一条只带轴号、卡号的空参数
        /// </summary>
        public static AxisMoveParamItem GetAxisMoveParamItem(this IAxis axis, MotionMoveParameter parameter)
        {
            // Returns null for null input, whereas GetPosItem returns an empty list.
            if (axis == null || parameter == null) return null;
            // The fallback item is not added to MoveParameterList, so an axis with no entry gets
            // all-zero limits and no segments, and the stored parameter is left unchanged.
            var item = parameter.MoveParameterList.FirstOrDefault(p => IsOf(axis, p.AxisNum, p.CardNum))
                ?? new MotionMoveParameterItem { AxisNum = axis.AxisIndex, CardNum = (axis.AxisPO as AxisCardParaPO)?.AxisCardNum ?? 0 };
            // Every value is copied into new objects, including a new segment collection, so
            // editing the result does not change the parameter. It must be written back
            // separately.
            return new AxisMoveParamItem
            {
                AxisNum = item.AxisNum,
                CardNum = item.CardNum,
                AxisName = axis.Name,
                MinVelocity = item.MinVelocity,
                MaxVelocity = item.MaxVelocity,
                MinAccelerate = item.MinAccelerate,
                MaxAccelerate = item.MaxAccelerate,
                MinDecelerate = item.MinDecelerate,
                MaxDecelerate = item.MaxDecelerate,
                MinJerk = item.MinJerk,
                MaxJerk = item.MaxJerk,
                MinSnap = item.MinSnap,
                MaxSnap = item.MaxSnap,
                MinPosition = item.MinPosition,
                MaxPosition = item.MaxPosition,
                SegmentMoveParamList = new ObservableCollection<SegmentMoveParamItem>(item.MoveParameterList.Select(s => new SegmentMoveParamItem
                {
                    Velocity = s.Velocity,
                    Accelerate = s.Accelerate,
                    Decelerate = s.Decelerate,
                    Jerk = s.Jerk,
                })),
            };
        }
    }

    public static class PositionService
    {
        /// <summary>
        /// 轴的示教位置：触发时轴以该位置的速度移动到该位置，改写位置时记入参数
        /// </summary>
        public static ObservableCollection<AxisPosItem> GetPosItem(IAxis axis, MotionPositionParameter parameter)
        {
            // The list is created first so that null input still yields an empty, non-null
            // collection.
            var list = new ObservableCollection<AxisPosItem>();
            if (axis == null || parameter == null) return list;
            int cardNum = (axis.AxisPO as AxisCardParaPO)?.AxisCardNum ?? 0;
            // Keeps every matching entry in list order. Duplicate names for the same axis produce
            // separate items.
            foreach (var position in parameter.PositionList.Where(p => p.AxisNum == axis.AxisIndex && p.CardNum == cardNum))
            {
                // The Default values keep the stored doubles, while Position and Velocity are
                // narrowed to float for the editable fields.
                var item = new AxisPosItem
                {
                    Name = position.Name,
                    IsVisible = position.IsVisible,
                    MinPosition = position.MinPosition,
                    MaxPosition = position.MaxPosition,
                    DefaultPosition = position.Position,
                    DefaultVelocity = position.Velocity,
                    Position = (float)position.Position,
                    Velocity = (float)position.Velocity,
                };
                // The setters capture the stored entry, so edits change the in-memory parameter
                // directly. Persisting the change still needs the parameter's Write.
                item.SetPosition = value => position.Position = value;
                item.SetVelocity = value => position.Velocity = value;
                // Reads the entry when it runs, not when the item is built, so a value changed
                // through SetPosition or SetVelocity takes effect on the next trigger. Both AbsVel
                // and AbsPos are set before AbsoluteMove is called.
                item.TriggerPosition = () =>
                {
                    axis.Param.AbsVel = position.Velocity;
                    axis.Param.AbsPos = position.Position;
                    axis.AbsoluteMove();
                };
                list.Add(item);
            }
            return list;
        }
    }
}
