/*
 * Holds one camera's saved configuration: type, serial number, image size, mirror and rotate
 * settings, buffering and heartbeat values, and network address fields. CreateDevice turns the
 * camera type into a factory path and opens it through the base class, Clone copies the object by
 * serializing and reading it back, and the camera's exposure and gain are kept apart in
 * CameraSettingPO, reached through GetCameraSettingPO.
 */
using System;
using System.Xml.Serialization;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 这个类是图像掉卡配置数据类，主要用来加载图像掉卡配置数据
    /// </summary>
    [Serializable]
    [NamePO("Camera")]
    public class CameraPO : PersistenceObject
    {
        /// <summary>
        /// Leaves every field at its initializer value; a public parameterless constructor is what
        /// XmlSerializer needs to build instances when reading.
        /// </summary>
        public CameraPO()
        {

        }
        /// <summary>
        /// XmlIgnore keeps this delegate out of XML output, so it exists only in memory and is not
        /// written with the rest of the camera settings.
        /// </summary>
        [XmlIgnore]
        public Action IsSimulatorCallSnap;
        public string IP { get; set; }
        public int Port { get; set; }


        /// <summary>
        /// Sets the main identity values in one call; fields not listed keep their initializer
        /// defaults, such as Interval 100 and IsGanRaw true.
        /// </summary>
        public CameraPO(string camName, CLR_CAMERA_TYPE camType, string sn, int pixWidth, int pixHeight, string id)
        {

            CategoryName = camName;
            CamType = camType;
            SN = sn;
            PixWidth = pixWidth;
            PixHeight = pixHeight;
            ID = id;
        }

        /// <summary>
        /// 相机类型（枚举类型）
        /// </summary>
        public override Enum Type => _camType;

        /// <summary>
        /// Backs both CamType and the Type override, so setting CamType also changes what Type
        /// reports.
        /// </summary>
        private CLR_CAMERA_TYPE _camType;
        /// <summary>
        /// 相机类型名称
        /// </summary>
        public CLR_CAMERA_TYPE CamType
        {
            get
            {
                return _camType;
            }
            set
            {
                _camType = value;
            }
        }

        private string _sn;
        /// <summary>
        /// 相机序列号
        /// </summary>
        public string SN
        {
            get
            {
                return _sn;
            }
            set
            {
                _sn = value;
            }
        }

        private int _pixWidth;
        /// <summary>
        /// 相机画面宽
        /// </summary>
        public int PixWidth
        {
            get
            {
                return _pixWidth;
            }
            set
            {
                _pixWidth = value;
            }
        }

        private int _pixHeight;
        /// <summary>
        /// 相机画面高
        /// </summary>
        public int PixHeight
        {
            get
            {
                return _pixHeight;
            }
            set
            {
                _pixHeight = value;
            }
        }

        /// <summary>
        /// 相机用户文件目录（确保安全可以存储）
        /// </summary>
        public string LoadConfigPath { get; set; }

        /// <summary>
        /// A new camera starts at MirrorType.None here and RotateType.Zero below until other values
        /// are assigned.
        /// </summary>
        private MirrorType _mirrorType = MirrorType.None;
        /// <summary>
        /// 功能:镜像处理
        /// </summary>
        public MirrorType MirrorType
        {
            get
            {
                return _mirrorType;
            }
            set
            {
                _mirrorType = value;
            }
        }

        private RotateType rotateType = RotateType.Zero;
        /// <summary>
        /// 旋转处理
        /// </summary>
        public RotateType RotateType
        {
            get
            {
                return rotateType;
            }
            set
            {
                rotateType = value;
            }
        }

        private bool isGanRaw = true;
        /// <summary>
        /// 是否大恒灰度化
        /// </summary>
        public bool IsGanRaw
        {
            get
            {
                return isGanRaw;
            }
            set
            {
                isGanRaw = value;
            }
        }

        /// <summary>
        /// 是否为模拟器（软触发）
        /// </summary>
        private bool isSimulate = false;
        public bool IsSimulate
        {
            get
            {
                return isSimulate;
            }
            set
            {
                isSimulate = value;
            }
        }

        private int bufferAttach = 0;
        /// <summary>
        /// 缓存请求
        /// </summary>
        public int BufferAttach
        {
            get
            {
                return bufferAttach;
            }
            set
            {
                bufferAttach = value;
            }
        }

        private int _interval = 100;
        /// <summary>
        /// 缓冲区间隔
        /// </summary>
        public int Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                _interval = value;
            }
        }

        /// <summary>
        /// Null by default, so a camera with no value set can be told apart from one whose time is
        /// 0.
        /// </summary>
        private int? _heartBeatTime = null;
        /// <summary>
        /// 心跳检查时间
        /// </summary>
        public int? HeartBeatTime
        {
            get
            {
                return _heartBeatTime;
            }
            set
            {
                _heartBeatTime = value;
            }
        }

        /// <summary>
        /// 运行设备工厂创建
        /// </summary>
        /// <returns></returns>
        public override bool CreateDevice()
        {
            // In demo mode this path is \Camera\DEMO; otherwise its last part is the
            // CLR_CAMERA_TYPE Description text, or the member name if there is none.
            string devicePath = "\\Camera\\" + GetEnumDes(CamType);
            return OpenDevice(devicePath);
        }

        /// <summary>
        /// 深拷贝方式
        /// </summary>
        /// <returns></returns>
        public CameraPO Clone()
        {
            // The copy is built by reading back the serialized text, so it is a new object rather
            // than a reference to this one.
            string _xmlSerializeString = SerializeUnit<CameraPO>.XMLSerialize(this);
            var newObject = SerializeUnit<CameraPO>.DeXMLSerialize(_xmlSerializeString);
            return newObject;
        }
    }
}
