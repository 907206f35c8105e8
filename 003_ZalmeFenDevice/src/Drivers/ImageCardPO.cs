/*
 * Image-card camera settings layered on CameraPO. The inherited CamType serves both as Type and as
 * the folder name after "\ImageCard\" that CreateDevice passes to OpenDevice, while its NamePO
 * label is "Camera".
 */
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using System;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("Camera")]
    [Serializable]
    public class ImageCardPO : CameraPO
    {
        public string ServerName { get; set; }
        public string CameraName { get; set; }
        public string CCFilePath { get; set; }
        public int ResourceIndex { get; set; }
        public string ComNo { get; set; }

        public ProxyCameraType ProxyCameraType { get; set; }

        public override Enum Type => CamType;

        public override bool CreateDevice()
        {
            string folderPath = "\\ImageCard\\" + GetEnumDes(CamType);
            return OpenDevice(folderPath);
        }
    }
}
