/*
 * Describes one motion control card as stored in the card configuration: its card type and number,
 * connection and login values, per-axis parameters in ListAxisCardParaPO, and a few type-specific
 * fields. CreateDevice turns the card type into a factory path and opens the device through the
 * base class, and Clone makes a copy by serializing and reading back.
 */
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 这个类是硬件配置数据类，主要用来加载硬件配置数据
    /// </summary>
    [Serializable]
    [NamePO("Card")]
    public class AxisCardPO : PersistenceObject
    {
        /// <summary>
        /// The parameterless constructor starts with an empty axis list, so code that adds axes to
        /// a new card needs no null check; the other constructor assigns the caller's list
        /// reference, which may be null.
        /// </summary>
        public AxisCardPO()
        {
            ListAxisCardParaPO = new List<AxisCardParaPO>();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="aixsCardName"></param>
        /// <param name="axisCardObj"></param>
        /// <param name="axisCardNum"></param>
        /// <param name="ID"></param>
        /// <param name="listAxisCardPara"></param>
        public AxisCardPO(string aixsCardName, EnumCardType axisCardObj, short axisCardNum, string ID, List<AxisCardParaPO> listAxisCardPara)
        {
            CategoryName = aixsCardName;
            AxisCardType = axisCardObj;
            AxisCardNum = axisCardNum;
            ListAxisCardParaPO = listAxisCardPara;
            // The ID parameter shadows the property, so this. is needed to set the property rather
            // than the parameter itself.
            this.ID = ID;
        }
        /// <summary>
        /// 运动卡类型（枚举类型）
        /// </summary>
        public override Enum Type => AxisCardType;
        /// <summary>
        /// Starts as EnumCardType.DEMO, which a card built by either constructor that does not set
        /// it keeps until a value is assigned.
        /// </summary>
        private EnumCardType _axisCardType = EnumCardType.DEMO;

        public string Version { get; set; } = "1";

        public bool IsServoSeparate { get; set; } = false;

        /// <summary>
        /// 运动卡类型值
        /// </summary>
        public EnumCardType AxisCardType
        {
            get
            {
                return _axisCardType;
            }
            set
            {
                _axisCardType = value;
            }
        }

        private short _axisCardNum;
        /// <summary>
        /// 控制卡卡号
        /// </summary>
        public short AxisCardNum
        {
            get
            {
                return _axisCardNum;
            }
            set
            {
                _axisCardNum = value;
            }
        }
        /// <summary>
        /// 连接IP（目前为ungoo用）
        /// </summary>
        public string ConnectIP { get; set; }
        /// <summary>
        /// 连接端口号（目前为ungoo用）
        /// </summary>
        public int PortNo { get; set; }
        /// <summary>
        /// 登录账号（目前为ungoo用）
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 登录密码（目前为ungoo用）
        /// </summary>
        public string Password { get; set; }


        /// <summary>
        /// 轴卡参数
        /// </summary>
        public List<AxisCardParaPO> ListAxisCardParaPO { get; set; }
        /// <summary>
        /// 坐标系核心（gogal用）
        /// </summary>
        public short Core { get; set; }
        /// <summary>
        /// 定位补偿（gogal用）
        /// </summary>
        public double CrossCompensate { get; set; }
        /// <summary>
        /// Doyle Card脚本路径
        /// </summary>
        public string ScriptPath { get; set; }
        /// <summary>
        /// Doyle NET模式初始化路径
        /// </summary>
        public string NetInitPath { get; set; }


        /// <summary>
        /// 启用Device
        /// </summary>
        /// <returns></returns>
        public override bool CreateDevice()
        {
            // GetEnumDes gives the enum's Description text, or its member name when it has none,
            // and "DEMO" in demo mode; that text selects the device factory.
            string devicePath = "\\Card\\" + GetEnumDes(AxisCardType);
            return OpenDevice(devicePath);
        }

        /// <summary>
        /// 深拷贝方式
        /// </summary>
        /// <returns></returns>
        public PersistenceObject Clone()
        {
            // The copy is returned as the base type PersistenceObject, so callers must cast it
            // back to AxisCardPO to reach card fields.
            string _xmlSerializeString = SerializeUnit<PersistenceObject>.XMLSerialize(this);
            var newObject = SerializeUnit<PersistenceObject>.DeXMLSerialize(_xmlSerializeString);
            return newObject;
        }
    }
}
