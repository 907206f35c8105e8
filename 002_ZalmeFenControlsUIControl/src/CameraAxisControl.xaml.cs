/*
 * Registers the dependency properties behind the CameraAxisControl wrappers and change callbacks
 * in the other partial part. Most callbacks copy the new value onto the inner cameraPanel or a
 * child host. Some properties have no callback and only carry values that the control writes from
 * panel events. WPF calls a PropertyChangedCallback only when the value changes, so a registered
 * default is never pushed to cameraPanel until someone sets a different value.
 */
using ZalmeFen.Controls.ControlCanvas.DrawingControl;
using ZalmeFen.Device.Motion;
using ZalmeFen.ManagerService;
using ZalmeFen.Controls.UIControl.ViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalmeFen.Controls.UIControl
{
    public sealed partial class CameraAxisControl
    {
        #region 相机视图属性依附
        /// <summary>
        /// No callback, so this control never copies the value to cameraPanel; with Inherits,
        /// elements below it that share this property can take the value unless they set their own.
        /// </summary>
        public static readonly DependencyProperty IsShowRulerProperty =
                       DesignPanel.IsShowRulerProperty.AddOwner(typeof(CameraAxisControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Default true, but cameraPanel only receives it on a later change to false or back.
        /// </summary>
        public static readonly DependencyProperty IsCenterScalingProperty =
                      DesignPanel.IsCenterScalingProperty.AddOwner(typeof(CameraAxisControl), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits, OnIsCenterScalingChanged));

        public static readonly DependencyProperty IsImagePixProperty =
                 DesignPanel.IsImagePixProperty.AddOwner(typeof(CameraAxisControl), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.Inherits, OnIsImagePixChanged));

        /// <summary>
        /// The Lime default stays here; cameraPanel keeps its own fill until a different brush is
        /// set.
        /// </summary>
        public static readonly DependencyProperty FillColorProperty =
                        DependencyProperty.Register("FillColor", typeof(Brush), typeof(CameraAxisControl),
            new PropertyMetadata(Brushes.Lime, OnFillColorChanged));

        public static readonly DependencyProperty DrawInConcurrencyProperty =
                        DependencyProperty.Register("DrawInConcurrency", typeof(bool), typeof(CameraAxisControl), new PropertyMetadata(true, OnDrawInConcurrencyChanged));

        /// <summary>
        /// The callback casts ElementHost to WaferModeControl, which the constructor assigns before
        /// any binding can set this.
        /// </summary>
        public static readonly DependencyProperty IsSwitchModeShowProperty =
                        DependencyProperty.Register("IsSwitchModeShow", typeof(Visibility), typeof(CameraAxisControl), new PropertyMetadata(Visibility.Visible, OnIsSwitchModeShowChanged));

        public static readonly DependencyProperty IsAutoFocusShowProperty =
                        DependencyProperty.Register("IsAutoFocusShow", typeof(Visibility), typeof(CameraAxisControl), new PropertyMetadata(Visibility.Visible, OnIsAutoFocusShowChanged));

        /// <summary>
        /// A null value is ignored by the callback, so clearing this leaves the old content in
        /// cameraContentControl.
        /// </summary>
        public static readonly DependencyProperty ApplyContentControlProperty =
                       DependencyProperty.Register("ApplyContentControl", typeof(ContentControl), typeof(CameraAxisControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnApplyContentControlChanged));

        /// <summary>
        /// The callback turns the value into text and parses it to bool, then enables or disables
        /// both cameraList and cameraContent together.
        /// </summary>
        public static readonly DependencyProperty ActionBoardEnableProperty =
                        DependencyProperty.Register("ActionBoardEnable", typeof(bool), typeof(CameraAxisControl), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender, ActionBoardEnableChanged));

        /// <summary>
        /// The callback rebuilds cameraList from the new list and selects index 0; with an empty
        /// list, 0 &lt; Count fails, so no camera is switched.
        /// </summary>
        public static readonly DependencyProperty CamerasProperty =
                       DependencyProperty.Register("Cameras", typeof(List<HardwareDevice>), typeof(CameraAxisControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCamerasChanged));

        /// <summary>
        /// ChangeBaseLineDis changes this and clamps it at 0 when decreasing. It is divided by 1000
        /// before conversion: 500 gives 0.5, and with a pixel scale of 0.005, DefaultConvertX
        /// returns 0.5 / 0.005 = 100 pixels.
        /// </summary>
        public static readonly DependencyProperty BaseLineWidthValueProperty =
                       DependencyProperty.Register("BaseLineWidthValue", typeof(double), typeof(CameraAxisControl),
            new PropertyMetadata(0.0));

        public static readonly DependencyProperty UCSProperty =
                        DependencyProperty.Register("UCS", typeof(UCS), typeof(CameraAxisControl), new PropertyMetadata(UCS.WESN));

        /// <summary>
        /// No callback: CameraChanged and the Loaded handler subscribe to the axes by hand. Because
        /// it binds two-way, the device that CameraChanged assigns flows back to the bound source.
        /// </summary>
        public static readonly DependencyProperty DeviceProperty =
                      DependencyProperty.Register("Device", typeof(HardwareDevice), typeof(CameraAxisControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty GetStepValueProperty =
            DependencyProperty.Register("GetStepValue", typeof(System.Func<bool,bool, System.Tuple<double, double>>), typeof(CameraAxisControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        public static readonly DependencyProperty GetZStepValueProperty =
                       DependencyProperty.Register("GetZStepValue", typeof(System.Func<bool, System.Tuple<double>>), typeof(CameraAxisControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// No change callback, so setting this does not touch cameraPanel by itself.
        /// </summary>
        public static readonly DependencyProperty IsShowDoubleLineProperty =
                 DependencyProperty.Register("IsShowDoubleLine", typeof(bool), typeof(CameraAxisControl),
    new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsClearProperty =
               DependencyProperty.Register("IsClear", typeof(bool), typeof(CameraAxisControl),
    new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Default true; the instance callback forwards it to cameraPanel.IsShowContext.
        /// </summary>
        public static readonly DependencyProperty IsShowContextProperty =
        DependencyProperty.Register("IsShowContext", typeof(bool), typeof(CameraAxisControl),
        new FrameworkPropertyMetadata(true, new PropertyChangedCallback(IsShowContextChange)));

        /// <summary>
        /// Each control starts with the panel's own shapes; the Loaded handler sets them again once
        /// a Device is present.
        /// </summary>
        public static readonly DependencyProperty RegionsProperty =
                       DependencyProperty.Register("Regions", typeof(System.Collections.ObjectModel.ObservableCollection<ZalmeFen.Controls.ControlCanvas.Model.PrimShape>), typeof(CameraAxisControl),
            new FrameworkPropertyMetadata(new System.Collections.ObjectModel.ObservableCollection<ZalmeFen.Controls.ControlCanvas.Model.PrimShape>(),
            FrameworkPropertyMetadataOptions.None, OnRegionsChanged));

        /// <summary>
        /// Each control starts with the panel's own items.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
                DependencyProperty.Register("Items", typeof(System.Collections.ObjectModel.ObservableCollection<object>), typeof(CameraAxisControl),
            new FrameworkPropertyMetadata(new System.Collections.ObjectModel.ObservableCollection<object>(), FrameworkPropertyMetadataOptions.None, OnItemsChange));

        /// <summary>
        /// Written from cameraPanel in CameraPanel_OnSourceChange and passed out two-way; with no
        /// callback, a value set from outside does not reach the panel.
        /// </summary>
        public static readonly DependencyProperty ImportFileProperty =
                        DependencyProperty.Register("ImportFile", typeof(string), typeof(CameraAxisControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Same as ImportFile: it reflects cameraPanel.Source after each panel source change.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
                        DependencyProperty.Register("Source", typeof(ImageSource), typeof(CameraAxisControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The default is -1, so the callback does not run until a real index is set.
        /// CameraList_SelectionChanged sets it, and the callback then selects the tab and calls
        /// CameraChanged when the index is below Cameras.Count. Setting the same index again does
        /// nothing.
        /// </summary>
        public static readonly DependencyProperty TabSelectedIndexProperty =
                      DependencyProperty.Register("TabSelectedIndex", typeof(int), typeof(CameraAxisControl), new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTabSelectedIndexChange));

        /// <summary>
        /// Filled from cameraPanel.MouseX on each panel mouse move.
        /// </summary>
        public static readonly DependencyProperty XPixPosProperty =
                       DependencyProperty.Register("XPixPos", typeof(double), typeof(CameraAxisControl), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty YPixPosProperty =
                       DependencyProperty.Register("YPixPos", typeof(double), typeof(CameraAxisControl), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The constructor sets a WaferModeControl here, and the callback places any non-null value
        /// into elementControl.Content.
        /// </summary>
        public static readonly DependencyProperty ElementHostProperty =
                        DependencyProperty.Register("ElementHost", typeof(FrameworkElement), typeof(CameraAxisControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnElementHostChanged));

        /// <summary>
        /// On change, the callback calls cameraPanel.Clear(), which removes what is already drawn.
        /// When the value is true and bodyCanvas exists, it then adds the crossing line again.
        /// </summary>
        public static readonly DependencyProperty IsCrossingLineVisibleProperty =
                        DependencyProperty.Register("IsCrossingLineVisible", typeof(bool), typeof(CameraAxisControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits, OnIsCrossingLineVisibleChanged));

        /// <summary>
        /// Only a callback is given, so the default is false.
        /// </summary>
        public static readonly DependencyProperty IsShowSolidLineProperty =
                        DependencyProperty.Register("IsShowSolidLine", typeof(bool), typeof(CameraAxisControl),
            new PropertyMetadata(OnIsShowSolidLineChanged));

        public static readonly DependencyProperty CrossingLineColorProperty =
                DependencyProperty.Register("CrossingLineColor", typeof(Brush), typeof(CameraAxisControl),
            new PropertyMetadata(Brushes.Lime, OnCrossingLineColorChanged));

        public static readonly DependencyProperty ParallelVirtualLineColorProperty =
                        DependencyProperty.Register("ParallelVirtualLineColor", typeof(Brush), typeof(CameraAxisControl),
            new PropertyMetadata(Brushes.Lime, OnParallelVirtualLineColorChanged));
        #endregion

        /// <summary>
        /// Converts a length to pixels for the base lines. While null, ChangeBaseLineDis attaches
        /// DefaultConvertX, which throws when the camera's X pixel scale is 0.
        /// </summary>
        public static readonly DependencyProperty ConvertFunXProperty =
              DependencyProperty.Register("ConvertFunX", typeof(ZalmeFen.Controls.ControlCanvas.DrawingControl.GetConvertValue), typeof(CameraAxisControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        public static readonly DependencyProperty ConvertFunYProperty =
              DependencyProperty.Register("ConvertFunY", typeof(ZalmeFen.Controls.ControlCanvas.DrawingControl.GetConvertValue), typeof(CameraAxisControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// The int default is 0; the constructor then sets 710, which makes the callback set
        /// cameraPanel.Width to 710.
        /// </summary>
        public static readonly DependencyProperty CameraWidthProperty =
        DependencyProperty.Register("CameraWidth", typeof(int), typeof(CameraAxisControl), new PropertyMetadata(OnCameraWidthChanged));

        /// <summary>
        /// Default false; the callback copies a change to cameraPanel.SolidShape.
        /// </summary>
        public static readonly DependencyProperty SolidShapeProperty =
        DependencyProperty.Register("SolidShape", typeof(bool), typeof(CameraAxisControl), new PropertyMetadata(OnIsShowSolidShapeChanged));
        /// <summary>
        /// Default 0.0; the callback copies a change to cameraPanel.ShapeThickness.
        /// </summary>
        public static readonly DependencyProperty ShapeThicknessProperty =
        DependencyProperty.Register("ShapeThickness", typeof(double), typeof(CameraAxisControl), new PropertyMetadata(OnIsShapeThicknessChanged));
    }
}
