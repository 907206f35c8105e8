/*
 * Holds the per-axis settings of a motion card, such as card and axis numbers, direction, homing
 * values and a nested DeltaAxisParam block, and offers extension methods that deep-copy a single
 * axis entry or a whole axis list. The copies go through SerializeUnit: the object is written to a
 * string and read back as a new object.
 */
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.Drivers
{
    public static class AxisCardParaHelper
    {
        /// <summary>
        /// 深拷贝方式
        /// </summary>
        /// <returns></returns>
        public static List<AxisCardParaPO> Clone(this List<AxisCardParaPO> tt)
        {
            // The whole list is written and read back as one value rather than element by element.
            string _xmlSerializeString = SerializeUnit<List<AxisCardParaPO>>.XMLSerialize(tt);
            var newObject = SerializeUnit<List<AxisCardParaPO>>.DeXMLSerialize(_xmlSerializeString);
            return newObject;
        }


        /// <summary>
        /// 深拷贝方式
        /// </summary>
        /// <returns></returns>
        public static AxisCardParaPO Clone(this AxisCardParaPO tt)
        {
            // AxisCardParaPO defines no instance Clone, so a call like para.Clone() reaches this
            // extension method.
            string _xmlSerializeString = SerializeUnit<AxisCardParaPO>.XMLSerialize(tt);
            var newObject = SerializeUnit<AxisCardParaPO>.DeXMLSerialize(_xmlSerializeString);
            return newObject;
        }
    }
    [Serializable]
    public class AxisCardParaPO : PersistenceObject
    {

        #region 构造函数

        public AxisCardParaPO()
        {
            // Both constructors end up running this one, so DeltaAxisParam starts non-null on
            // every newly built object.
            DeltaAxisParam = new DeltaAxisParam();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the Delta block exists before AxisNum
        /// and AxisName are set.
        /// </summary>
        public AxisCardParaPO(bool isUsed, int axisNum, string axisName)
            : this()
        {
            AxisNum = axisNum;
            AxisName = axisName;
        }

        #endregion

        /// <summary>
        /// 轴卡从站节点ID，目前为ADVENT轴卡所用
        /// </summary>
        public int ECATSlaveNodeID { get; set; }
        /// <summary>
        /// 轴卡从站索引，目前为ADVENT轴卡所用
        /// </summary>
        public int ECATSlaveSlotID { get; set; }

        /// <summary>
        /// 轴卡ID
        /// </summary>
        public int AxisCardId { get; set; }

        /// <summary>
        /// 轴卡名称
        /// </summary>
        public string AxisCardName { get; set; }
        /// <summary>
        /// 轴卡卡号
        /// </summary>
        public short AxisCardNum { get; set; }

        /// <summary>
        /// 轴号
        /// </summary>
        public int AxisNum { get; set; }
        /// <summary>
        /// 轴名称
        /// </summary>
        public string AxisName { get; set; }
        /// <summary>
        /// Delta轴卡参数
        /// </summary>
        public DeltaAxisParam DeltaAxisParam { get; set; }

        private AxisDirection direction;
        /// <summary>
        /// 轴方向
        /// </summary>
        public AxisDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }
        /// <summary>
        /// googal坐标系
        /// </summary>
        public short GoogalCore { get; set; }

        /// <summary>
        /// googal电机号
        /// </summary>
        public short GoogalAxisNum { get; set; }

        /// <summary>
        /// googal允许落差误差
        /// </summary>
        public int GoolgalPosErr { get; set; }

        /// <summary>
        /// 回零方向
        /// </summary>
        public short HomeDir { get; set; }


        /// <summary>
        /// 回零
        /// </summary>
        public double EscapeStep { get; set; }

        

        /// <summary>
        /// HomeMode and the other backing fields here are plain storage with no checks; any value
        /// is accepted.
        /// </summary>
        private HomeMode homeMode;
        public HomeMode HomeMode
        {
            get { return homeMode; }
            set { homeMode = value; }
        }

        /// <summary>
        /// Starts false on a new object.
        /// </summary>
        private bool homeCheck = false;
        public bool HomeCheck
        {
            get { return homeCheck; }
            set { homeCheck = value; }
        }

        private string aCSHomeStatusLabel;
        public string ACSHomeStatusLabel
        {
            get { return aCSHomeStatusLabel; }
            set { aCSHomeStatusLabel = value; }
        }

        /// <summary>
        /// A new object starts at 0.0005 until another value is assigned.
        /// </summary>
        private double maxCheckPos = 0.0005;
        /// <summary>
        /// 回零校验允许最大的误差
        /// </summary>
        public double MaxCheckPos
        {
            get { return maxCheckPos; }
            set { maxCheckPos = value; }
        }

       
    }

    /// <summary>
    /// Groups the Delta card settings for one axis; the property initializers give every new
    /// instance a full set of starting values, such as Mode 17, FirstVel 600000 and TimeoutMs
    /// 60000, so an axis with no Delta values assigned still carries these numbers.
    /// </summary>
    [Serializable]
    public class DeltaAxisParam
    {
        public DeltaMotorType MotorType { get; set; } = DeltaMotorType.ClosedLoop;
        public double PulseEquivalent { get; set; } = 1.0;
        public ushort Mode { get; set; } = 17;
        public int Offset { get; set; } = 0;
        public uint FirstVel { get; set; } = 600000;
        public uint SecondVel { get; set; } = 100000;
        public uint Acceleration { get; set; } = 3;
        public int TimeoutMs { get; set; } = 60000;
        public int PollIntervalMs { get; set; } = 10;
        public int WaitPositionPollIntervalMs { get; set; } = 10;
        public double Tdec { get; set; } = 0.1;
    }
}
