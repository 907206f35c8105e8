using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 相机类型
    /// </summary>
    public enum CLR_CAMERA_TYPE
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        CLR_CAMERA_DEMO = 0,
        /// <summary>
        /// BASLER
        /// </summary>
        [Description("Basler")]
        CLR_CAMERA_BASLER,
        /// <summary>
        /// BASLER6
        /// </summary>
        [Description("Basler6")]
        CLR_CAMERA_BASLER6,
        /// <summary>
        /// HIKVISION
        /// </summary>
        [Description("HikVision")]
        CLR_CAMERA_HIKVISION,
        /// <summary>
        /// MATRIXVISION
        /// </summary>
        CLR_CAMERA_MATRIXVISION,
        /// <summary>
        /// IDS
        /// </summary>
        CLR_CAMERA_IDS,
        /// <summary>
        /// JAI
        /// </summary>
        CLR_CAMERA_JAI,
        /// <summary>
        /// PIXELINK
        /// </summary>
        CLR_CAMERA_PIXELINK,
        /// <summary>
        /// POINTGREY
        /// </summary>
        CLR_CAMERA_POINTGREY,
        /// <summary>
        /// VIEWORKS
        /// </summary>
        CLR_CAMERA_VIEWORKS,
        /// <summary>
        /// SVS
        /// </summary>
        CLR_CAMERA_SVS,
        /// <summary>
        /// DAHUA
        /// </summary>
        [Description("DaHua")]
        CLR_CAMERA_DAHUA,
        /// <summary>
        /// DASLA
        /// </summary>
        [Description("DASLA")]
        CLR_CAMERA_DASLA,
        /// <summary>
        /// DALSAGIGE
        /// </summary>
        [Description("DalsaGige")]
        CLR_CAMERA_DALSAGIGE,
        /// <summary>
        /// GX
        /// </summary>
        [Description("GxCamera")]
        CLR_CAMERA_GX,
        /// <summary>
        /// VIMBA
        /// </summary>
        [Description("Vimba")]
        CLR_CAMERA_VIMBA,
        /// <summary>
        /// SILICON
        /// </summary>
        [Description("Silicon")]
        CLR_CAMERA_Silicon,
        /// <summary>
        /// eBUS
        /// </summary>
        [Description("eBUS")]
        CLR_CAMERA_eBUS,
        /// <summary>
        /// CAMERA_COGNEX
        /// </summary>
        [Description("Cognex")]
        CLR_CAMERA_cognex,
        /// <summary>
        /// CLR_CAMERA_FLIR
        /// </summary>
        [Description("FLIR")]
        CLR_CAMERA_FLIR,
        /// <summary>
        /// 	CLR_CAMERA_Baumer
        /// </summary>
        [Description("Baumer")]
        CLR_CAMERA_BAUMER,
        /// <summary>
        /// Matrix camera type. Enum values are positional, so inserting a member above shifts every
        /// later numeric value.
        /// </summary>
        [Description("MatrixCamera")]
        CLR_CAMERA_Matrix,
        /// <summary>
        /// CLR_CAMERA_Beamage
        /// </summary>
        [Description("BeamageGentec")]
        CLR_CAMERA_BEAMAGE,

        /// <summary>
        /// CLR_CAMERA_MindVision
        /// </summary>
        [Description("MindVision")]
        CLR_CAMERA_MindVision,
        /// <summary>
        /// Baumer camera on a separate driver from CLR_CAMERA_BAUMER; the two are distinct values
        /// and both need their own handling.
        /// </summary>
        [Description("BaumerNew")]
        CLR_CAMERA_BaumerNew,
        /// <summary>
        /// CLR_CAMERA_PA16KCL
        /// </summary>
        [Description("PA16KCL")]
        CLR_CAMERA_PA16KCL,
        /// <summary>
        /// CLR_CAMERA_STCSM12
        /// </summary>
        [Description("STCSM12")]
        CLR_CAMERA_STCSM12,
        /// <summary>
        /// CLR_CAMERA_PH8KCXP
        /// </summary>
        [Description("PH8KCXP")]
        CLR_CAMERA_PH8KCXP,
        /// <summary>
        /// CLR_CAMERA_INS16KCXP
        /// </summary>
        [Description("INS16KCXP")]
        CLR_CAMERA_INS16KCXP,
        /// <summary>
        /// Values after the explicit CLR_CAMERA_DEMO = 0 keep counting from it. DEMO and
        /// CLR_CAMERA_DEMO are both 0, so CLR_CAMERA_BASLER is 1 and CLR_CAMERA_ITekCamera follows
        /// on. Stored numbers depend on this order, so append new cameras at the end only.
        /// </summary>
        [Description("ITekCamera")]
        CLR_CAMERA_ITekCamera,[Description("LMILineSpectrum")]
        LMILineSpectrum
    }
}
