using System;
using System.Net;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    /// 相机信息
    /// </summary>
    [Serializable]
    public class CameraInfo
    {

        /// <summary>
        /// IP
        /// </summary>
        public string CameraIP
        {
            get => _cameraIp;
            set
            {
                // Stores the normalized form of a valid address; any unparsable value becomes
                // 0.0.0.0.
                bool isTrue = IPAddress.TryParse(value, out IPAddress newIP);
                _cameraIp = isTrue ? newIP.ToString() : "0.0.0.0";
            }
        }

        /// <summary>
        /// 相机名称
        /// </summary>
        public string CameraName { get; set; } = string.Empty;

        /// <summary>
        /// 相机序列号
        /// </summary>
        public string CameraSN { get; set; } = string.Empty;

        /// <summary>
        /// 相机类型
        /// </summary>
        public CameraType CameraType { get; set; } = CameraType.UnKnown;
        /// <summary>
        /// 相机拥有者
        /// </summary>
        public string CameraUserName { get; set; } = string.Empty;

        /// <summary>
        /// 相机服务端名称
        /// </summary>
        public string ServerName { get; set; }= string.Empty;

        /// <summary>
        /// Linux环接收线程频率
        /// </summary>
        public long TickFrequence { get; set; } = -1;

        /// <summary>
        /// 相机Ip
        /// </summary>
        private string _cameraIp= string.Empty;
    }
}
