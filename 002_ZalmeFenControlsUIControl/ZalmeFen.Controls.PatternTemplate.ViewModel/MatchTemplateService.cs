/*
 * Holds the model state of the template-matching screen. MatchTemplateService owns one
 * CameraModel, which owns the caliper being edited and the per-tool region table. The containers
 * are get-only and built with their owner, so the object graph exists from construction. Only the
 * leaf values are assigned later. TypeShapes starts empty and has no entry for a ToolType until
 * one is added.
 */
using System.Collections.Generic;
using ZalmeFen.Controls.ControlCanvas.Model;

namespace ZalmeFen.Controls.PatternTemplate.ViewModel
{
    public enum ToolType
    {
        Caliper,
    }

    /// <summary>
    /// 模板匹配：相机画面上各工具的区域，以及当前编辑的卡尺
    /// </summary>
    public class MatchTemplateService
    {
        public CameraModel CameraModel { get; } = new CameraModel();
    }

    public class CameraModel
    {
        public CaliperViewModel CaliperViewModel { get; } = new CaliperViewModel();

        public CameraShowViewModel CameraShowViewModel { get; } = new CameraShowViewModel();
    }

    /// <summary>
    /// 当前编辑的卡尺及其区域
    /// </summary>
    public class CaliperViewModel
    {
        public object Caliper { get; set; }

        public PrimShape Cp { get; set; }
    }

    public class CameraShowViewModel
    {
        /// <summary>
        /// 每种工具在画面上的区域
        /// </summary>
        public Dictionary<ToolType, List<ToolShape>> TypeShapes { get; } = new Dictionary<ToolType, List<ToolShape>>();
    }

    /// <summary>
    /// 画面上一个工具区域和它的参数
    /// </summary>
    public class ToolShape
    {
        public PrimShape Region { get; set; }

        public object Calper { get; set; }
    }
}
