/*
 * Holds the exposure and gain values kept for one camera, matched to it by ID in
 * GetCameraSettingPO.
 */
using System;

namespace ZalmeFen.Device.Drivers
{
    [Serializable]
    public class CameraSettingPO : PersistenceObject
    {
        /// <summary>
        /// 曝光参数
        /// </summary>
        public double Exposure { get; set; }
        /// <summary>
        /// 增益参数
        /// </summary>
        public double Gain { get; set; }
    }
}
