/*
 * Hosts a camera image panel (cameraPanel) together with live X, Y and Z axis positions, and lets
 * the user pick which device to watch from cameraList. Most dependency properties forward each new
 * value to the matching cameraPanel property. Others mirror panel state such as the mouse pixel,
 * the image source or the imported file back out through two-way properties. Choosing a device
 * runs CameraChanged: it stops the old camera, moves the axis StateChanged subscriptions to the
 * new device, seeds the panel's motor positions and starts frame delivery into UpdateImage. Loaded
 * and Unloaded start and stop that delivery and the axis subscriptions. Toolbar click handlers
 * switch the panel's drawing mode or run its clear, delete and import actions.
 */
using ZallavoControl.Data;
using ZalmeFen.Controls.ControlCanvas.DrawingControl;
using ZalmeFen.Controls.ControlCanvas.Model;
using ZalmeFen.Controls.UIControl.Axis;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Motion;
using ZalmeFen.ManagerService;
using ZalmeFen.Controls.UIControl.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// CameraAxisControlA.xaml 的交互逻辑
    /// </summary>
    public partial class CameraAxisControlA : UserControl
    {
        #region

        #region IsCrossingLineVisible依赖属性

        /// <summary>
        /// 是否显示十字线
        /// </summary>
        public bool IsCrossingLineVisible
        {
            get { return (bool)GetValue(IsCrossingLineVisibleProperty); }
            set { SetValue(IsCrossingLineVisibleProperty, value); }
        }
        /// <summary>
        /// Reuses DesignPanel's property identifier through AddOwner with the Inherits flag, so
        /// descendants that read the same property inherit the value. The change callback also
        /// copies each new value straight to cameraPanel. WPF does not invoke a change callback for
        /// the registered default, so cameraPanel keeps its own default until this property is
        /// actually changed.
        /// </summary>
        public static readonly DependencyProperty IsCrossingLineVisibleProperty =
            DesignPanel.IsCrossingLineVisibleProperty.AddOwner(typeof(CameraAxisControlA),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits,
                OnIsCrossingLineVisibleChanged));

        /// <summary>
        /// The `as` cast plus null check means the callback does nothing for any other owner type
        /// that shares the identifier.
        /// </summary>
        private static void OnIsCrossingLineVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (obj != null)
            {
                obj.cameraPanel.IsCrossingLineVisible = (bool)e.NewValue;
            }
        }

        #endregion IsCrossingLineVisible依赖属性

        #region IsAxisControlLDBVisible2

        /// <summary>
        /// Registered with no change callback, so this code never forwards it anywhere. It only
        /// holds a Visibility value, Collapsed by default, for whatever binds to it.
        /// </summary>
        public static readonly DependencyProperty IsAxisControlLDBVisible2Property =
            DependencyProperty.Register("IsAxisControlLDBVisible2", typeof(Visibility), typeof(CameraAxisControlA), new PropertyMetadata(Visibility.Collapsed));

        public Visibility IsAxisControlLDBVisible2
        {
            get { return (Visibility)GetValue(IsAxisControlLDBVisible2Property); }
            set { SetValue(IsAxisControlLDBVisible2Property, value); }
        }

        #endregion IsAxisControlLDBVisible2

        #region IsVirtualPix 依赖属性

        /// <summary>
        /// 虚拟像素可见
        /// </summary>
        public Visibility IsVirtualPix
        {
            get { return (Visibility)GetValue(IsVirtualPixProperty); }
            set { SetValue(IsVirtualPixProperty, value); }
        }

        /// <summary>
        /// Default Hidden, inherited. Loaded, CameraChanged and the double-line checkbox write
        /// cameraPanel.IsVirtualPix directly without going through this property, so this value and
        /// the panel's value can differ.
        /// </summary>
        public static readonly DependencyProperty IsVirtualPixProperty =
       DesignPanel.IsVirtualPixProperty.AddOwner(typeof(CameraAxisControlA),
       new FrameworkPropertyMetadata(Visibility.Hidden, FrameworkPropertyMetadataOptions.Inherits, OnIsVirtualPixChanged));

        private static void OnIsVirtualPixChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (obj != null)
            {
                obj.cameraPanel.IsVirtualPix = (Visibility)e.NewValue;
            }
        }

        #endregion IsVirtualPix 依赖属性

        #region IsCrossingLineSolid依赖属性

        /// <summary>
        /// 是否实线显示十字线
        /// </summary>
        public bool IsCrossingLineSolid
        {
            get { return (bool)GetValue(IsCrossingLineSolidProperty); }
            set { SetValue(IsCrossingLineSolidProperty, value); }
        }

        /// <summary>
        /// Same AddOwner and Inherits pattern as IsCrossingLineVisible. Each change is pushed to
        /// cameraPanel.IsCrossingLineSolid.
        /// </summary>
        public static readonly DependencyProperty IsCrossingLineSolidProperty = DesignPanel.IsCrossingLineSolidProperty.AddOwner(typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits, OnIsCrossingLineSolidChanged));

        private static void OnIsCrossingLineSolidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (obj != null)
            {
                obj.cameraPanel.IsCrossingLineSolid = (bool)e.NewValue;
            }
        }

        #endregion IsCrossingLineSolid依赖属性

        #region IsShowRuler 依赖属性

        /// <summary>
        /// 是否显示尺子
        /// </summary>
        public bool IsShowRuler
        {
            get { return (bool)this.GetValue(IsShowRulerProperty); }
            set { this.SetValue(IsShowRulerProperty, value); }
        }

        /// <summary>
        /// Has no change callback. The value reaches other elements only through inheritance and is
        /// never pushed to cameraPanel here.
        /// </summary>
        public static readonly DependencyProperty IsShowRulerProperty =
            DesignPanel.IsShowRulerProperty.AddOwner(typeof(CameraAxisControlA),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        #endregion IsShowRuler 依赖属性

        #region CameraID 依赖属性

        public string CameraID
        {
            get { return (string)GetValue(CameraIDProperty); }
            set { SetValue(CameraIDProperty, value); }
        }

        /// <summary>
        /// Inherited with an empty-string default and no callback. The panel's own CameraID is set
        /// directly in CameraChanged from the selected device's camera Id, not from this property.
        /// </summary>
        public static readonly DependencyProperty CameraIDProperty =
            DesignPanel.CameraIDProperty.AddOwner(typeof(CameraAxisControlA),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.Inherits));

        #endregion CameraID 依赖属性

        #region Cameras 依赖属性

        /// <summary>
        /// Cameras依赖属性包装器
        /// </summary>
        public List<HardwareDevice> Cameras
        {
            get { return (List<HardwareDevice>)GetValue(CamerasProperty); }
            set { SetValue(CamerasProperty, value); }
        }

        /// <summary>
        /// Cameras依赖属性
        /// </summary>
        public static readonly DependencyProperty CamerasProperty =
            DependencyProperty.Register("Cameras",
                typeof(List<HardwareDevice>), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.None, OnCamerasChanged));

        /// <summary>
        /// Rebuilds cameraList from the new device list, then selects index 0, which switches to
        /// the first device through SelectedTabIndex. The callback runs only when a different list
        /// reference is assigned; adding to the same List instance does not trigger it. A null
        /// value leaves the old entries in place.
        /// </summary>
        private static void OnCamerasChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (e.NewValue != null)
            {
                var devices = e.NewValue as List<HardwareDevice>;
                if (devices != null)
                {
                    // Clearing before refilling keeps a reassigned list from duplicating entries.
                    obj.cameraList.Items.Clear();
                    foreach (var device in devices)
                    {
                        obj.cameraList.Items.Add(device);
                    }

                    // Example: assigning a three-device list selects index 0 and calls
                    // CameraChanged(Cameras[0]). With an empty list the index is set but 0 < Count
                    // fails, so no camera is switched on.
                    obj.SelectedTabIndex(0);
                }
            }
        }

        #endregion Cameras 依赖属性

        #region CrossingLineColor依赖属性

        /// <summary>
        /// 水平虚拟线颜色
        /// </summary>
        public Brush CrossingLineColor
        {
            get { return (Brush)GetValue(CrossingLineColorProperty); }
            set { SetValue(CrossingLineColorProperty, value); }
        }

        /// <summary>
        ///CrossingLineColor依赖属性
        /// </summary>
        public static readonly DependencyProperty CrossingLineColorProperty = DependencyProperty.Register("CrossingLineColor",
                typeof(Brush),
                typeof(CameraAxisControlA),
                new PropertyMetadata(
                  Brushes.Lime, OnCrossingLineColorChanged));

        /// <summary>
        /// Default Lime. Because WPF skips the callback for the default value, the panel only
        /// receives colours assigned after construction.
        /// </summary>
        private static void OnCrossingLineColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (obj != null)
            {
                obj.cameraPanel.CrossingLineColor = (Brush)e.NewValue;
            }
        }

        #endregion CrossingLineColor依赖属性

        #region ParallelVirtualLineColor依赖属性

        /// <summary>
        /// 垂直虚拟线颜色
        /// </summary>
        public Brush ParallelVirtualLineColor
        {
            get { return (Brush)GetValue(ParallelVirtualLineColorProperty); }
            set { SetValue(ParallelVirtualLineColorProperty, value); }
        }

        /// <summary>
        ///ParallelVirtualLineColor依赖属性
        /// </summary>
        public static readonly DependencyProperty ParallelVirtualLineColorProperty = DependencyProperty.Register("ParallelVirtualLineColor",
                typeof(Brush),
                typeof(CameraAxisControlA),
                new PropertyMetadata(
                  Brushes.Lime, OnParallelVirtualLineColorChanged));

        /// <summary>
        /// Same forwarding as CrossingLineColor, targeting the panel's ParallelVirtualLineColor.
        /// </summary>
        private static void OnParallelVirtualLineColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (obj != null)
            {
                obj.cameraPanel.ParallelVirtualLineColor = (Brush)e.NewValue;
            }
        }

        #endregion ParallelVirtualLineColor依赖属性

        #region UCS 依赖属性

        /// <summary>
        /// UCS依赖属性包装器
        /// </summary>
        public UCS UCS
        {
            // Plain stored value with default UCS.WESN and no callback. Nothing in this class
            // reads it.
            get { return (UCS)GetValue(UCSProperty); }
            set { SetValue(UCSProperty, value); }
        }

        /// <summary>
        /// UCS依赖属性
        /// </summary>
        public static readonly DependencyProperty UCSProperty =
            DependencyProperty.Register("UCS",
                typeof(UCS), typeof(CameraAxisControlA),
                new PropertyMetadata(UCS.WESN));

        #endregion UCS 依赖属性

        #region Device 依赖属性

        /// <summary>
        /// Device依赖属性包装器
        /// </summary>
        public HardwareDevice Device
        {
            // Two-way by default. CameraChanged assigns it, so a two-way binding pushes the newly
            // selected device back to its source. Loaded, Unloaded and the axis handlers all read
            // whatever device is current at that moment.
            get { return (HardwareDevice)GetValue(DeviceProperty); }
            set { SetValue(DeviceProperty, value); }
        }

        /// <summary>
        /// Device依赖属性
        /// </summary>
        public static readonly DependencyProperty DeviceProperty =
            DependencyProperty.Register("Device",
                typeof(HardwareDevice), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null));

        #endregion Device 依赖属性

        #region IsShowDoubleLine 依赖属性 belongs to 虚拟同轴功能

        /// <summary>
        /// IsShowDoubleLine依赖属性包装器
        /// </summary>
        public bool IsShowDoubleLine
        {
            get { return (bool)GetValue(IsShowDoubleLineProperty); }
            set { SetValue(IsShowDoubleLineProperty, value); }
        }

        /// <summary>
        /// IsShowDoubleLine依赖属性
        /// </summary>
        public static readonly DependencyProperty IsShowDoubleLineProperty =
            DependencyProperty.Register("IsShowDoubleLine",
                typeof(bool), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(false, null));

        #endregion IsShowDoubleLine 依赖属性 belongs to 虚拟同轴功能

        #region IsClear 依赖属性

        /// <summary>
        /// IsClear依赖属性包装器
        /// </summary>
        public bool IsClear
        {
            get { return (bool)GetValue(IsClearProperty); }
            set { SetValue(IsClearProperty, value); }
        }

        /// <summary>
        /// IsClear依赖属性
        /// </summary>
        public static readonly DependencyProperty IsClearProperty =
            DependencyProperty.Register("IsClear",
                typeof(bool), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(false, null));

        #endregion IsClear 依赖属性

        #region IsShowContext 依赖属性

        /// <summary>
        /// IsShowContext依赖属性包装器
        /// </summary>
        public bool IsShowContext
        {
            get { return (bool)GetValue(IsShowContextProperty); }
            set { SetValue(IsShowContextProperty, value); }
        }

        /// <summary>
        /// IsShowContext依赖属性
        /// </summary>
        public static readonly DependencyProperty IsShowContextProperty =
            DependencyProperty.Register("IsShowContext",
                typeof(bool), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(true, IsShowContextChange));

        /// <summary>
        /// Default true, which does not fire this callback. Later changes go through the instance
        /// overload to cameraPanel.IsShowContext.
        /// </summary>
        private static void IsShowContextChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            obj.IsShowContextChange((bool)e.NewValue);
        }

        private void IsShowContextChange(bool value)
        {
            this.cameraPanel.IsShowContext = value;
        }

        #endregion IsShowContext 依赖属性

        #region
        /// <summary>
        /// Frame callback registered with CameraUpdateFrameReceive.StartUIFrame in Checked. Frames
        /// that arrive while isLoaded is false (before Loaded or after Unloaded) are dropped. The
        /// lock keeps two callers from interleaving the _bmp and Source assignments. The panel
        /// always shows the most recent bitmap passed in.
        /// </summary>
        private void UpdateImage(WriteableBitmap bitmap)
        {
            if (!isLoaded) return;
            lock (updateImgLock)
            {
                if (_bmp != null)
                {
                    _bmp = null;
                }

                _bmp = bitmap;

                this.cameraPanel.Source = bitmap;
            }
        }

        /// <summary>
        /// Holds the last frame passed to UpdateImage. It is only written inside the lock.
        /// </summary>
        private WriteableBitmap _bmp;

        /// <summary>
        /// Camera of the currently selected device, set in CameraChanged. Loaded, Unloaded and the
        /// grab button use it to start and stop grabbing. It stays set across Unloaded so a later
        /// Loaded can resume the same camera.
        /// </summary>
        private MwCamera Camera;

        #endregion


        #region Regions 依赖属性

        /// <summary>
        /// Regions依赖属性包装器
        /// </summary>
        public ObservableCollection<PrimShape> Regions
        {
            // After the constructor runs, Regions and cameraPanel.Shapes are the same collection
            // object, so shapes added through either one show up in both.
            get { return (ObservableCollection<PrimShape>)this.GetValue(RegionsProperty); }
            set { this.SetValue(RegionsProperty, value); }
        }

        /// <summary>
        /// Regions依赖属性
        /// </summary>
        public static readonly DependencyProperty RegionsProperty =
            DependencyProperty.Register("Regions",
                typeof(ObservableCollection<PrimShape>), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(new ObservableCollection<PrimShape>(),
                    FrameworkPropertyMetadataOptions.None, OnRegionsChanged));

        /// <summary>
        /// Replaces the panel's shape collection with the newly assigned one. A null value is
        /// ignored, and the panel keeps its previous collection.
        /// </summary>
        private static void OnRegionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (e.NewValue != null)
            {
                obj.cameraPanel.Shapes = e.NewValue as ObservableCollection<PrimShape>;
            }
        }

        #endregion Regions 依赖属性

        #region Items 依赖属性

        /// <summary>
        /// Items依赖属性包装器
        /// </summary>
        public ObservableCollection<object> Items
        {
            // Like Regions, this shares the panel's Items collection after construction. Assigning
            // a new collection replaces the panel's collection through OnItemsChange.
            get { return (ObservableCollection<object>)this.GetValue(ItemsProperty); }
            set { this.SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Items依赖属性
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items",
                typeof(ObservableCollection<object>), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(new ObservableCollection<object>(),
                    FrameworkPropertyMetadataOptions.None, OnItemsChange));

        /// <summary>
        /// Null is ignored, so clearing this property does not detach the panel's collection.
        /// </summary>
        private static void OnItemsChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (e.NewValue != null)
            {
                obj.cameraPanel.Items = e.NewValue as ObservableCollection<object>;
            }
        }

        #endregion Items 依赖属性

        #region ImportFile 依赖属性

        /// <summary>
        /// 导入文件
        /// </summary>
        public string ImportFile
        {
            // Written from cameraPanel.ImportFile in CameraPanel_OnSourceChange and pushed out
            // two-way. It has no callback, so setting it from outside does not import anything;
            // imageClick sets the panel's ImportFile instead.
            get { return (string)GetValue(ImportFileProperty); }
            set { SetValue(ImportFileProperty, value); }
        }

        /// <summary>
        ///ImportFile 依赖属性
        /// </summary>
        public static readonly DependencyProperty ImportFileProperty =
            DependencyProperty.Register("ImportFile",
                typeof(string), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null));

        #endregion ImportFile 依赖属性

        #region Source 依赖属性

        public ImageSource Source
        {
            // Output mirror of cameraPanel.Source, refreshed in CameraPanel_OnSourceChange. Values
            // set from outside are only stored and are not applied to the panel.
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Source依赖属性包装器
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source",
                typeof(ImageSource), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null));

        #endregion Source 依赖属性

        #region TabSelectedIndex 依赖属性

        /// <summary>
        /// TabSelectedIndex依赖属性包装器
        /// </summary>
        public int TabSelectedIndex
        {
            // Default -1 means no selection. Setting a value of 0 or more selects that list index
            // and switches camera; it is two-way, so user selections flow back to a bound source.
            get { return (int)GetValue(TabSelectedIndexProperty); }
            set { SetValue(TabSelectedIndexProperty, value); }
        }

        /// <summary>
        /// TabSelectedIndex依赖属性
        /// </summary>
        public static readonly DependencyProperty TabSelectedIndexProperty =
            DependencyProperty.Register("TabSelectedIndex",
                typeof(int), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata((int)-1,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTabSelectedIndexChange));

        /// <summary>
        /// Negative indexes are ignored, so -1 never triggers a camera switch.
        /// </summary>
        private static void OnTabSelectedIndexChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (e.NewValue != null && (int)e.NewValue >= 0)
            {
                obj.SelectedTabIndex((int)e.NewValue);
            }
        }

        /// <summary>
        /// Setting cameraList.SelectedIndex raises CameraList_SelectionChanged, which writes the
        /// same index back to TabSelectedIndex. Because WPF raises no change for an identical
        /// value, this does not loop. Example: with three cameras, index 2 switches to Cameras[2].
        /// Index 5 sets the list index, but the Count check blocks the switch.
        /// </summary>
        private void SelectedTabIndex(int sIndex)
        {
            this.cameraList.SelectedIndex = sIndex;
            if (Cameras != null && sIndex < Cameras.Count)
            {
                var device = Cameras[sIndex];
                CameraChanged(device);
            }
        }

        #endregion TabSelectedIndex 依赖属性

        #region X像素坐标 依赖属性

        /// <summary>
        /// X像素坐标依赖属性包装器
        /// </summary>
        public double XPixPos
        {
            // Copied from cameraPanel.MouseX on every panel mouse move and pushed out two-way.
            // Writing it from outside does not move anything in the panel.
            get { return (double)GetValue(XPixPosProperty); }
            set { SetValue(XPixPosProperty, value); }
        }

        /// <summary>
        /// X像素坐标依赖属性
        /// </summary>
        public static readonly DependencyProperty XPixPosProperty =
            DependencyProperty.Register("XPixPos",
                typeof(double), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(0.0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null));

        #endregion X像素坐标 依赖属性

        #region Y像素坐标 依赖属性

        /// <summary>
        /// Y像素坐标依赖属性包装器
        /// </summary>
        public double YPixPos
        {
            // The Y counterpart, copied from cameraPanel.MouseY in the same mouse-move handler.
            get { return (double)GetValue(YPixPosProperty); }
            set { SetValue(YPixPosProperty, value); }
        }

        /// <summary>
        /// Y像素坐标依赖属性
        /// </summary>
        public static readonly DependencyProperty YPixPosProperty =
            DependencyProperty.Register("YPixPos", typeof(double), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(0.0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null));

        #endregion Y像素坐标 依赖属性

        #region ElementHost 依赖属性

        /// <summary>
        /// ElementHost依赖属性包装器
        /// </summary>
        public FrameworkElement ElementHost
        {
            get { return (FrameworkElement)GetValue(ElementHostProperty); }
            set { SetValue(ElementHostProperty, value); }
        }

        /// <summary>
        /// ElementHost依赖属性
        /// </summary>
        public static readonly DependencyProperty ElementHostProperty =
            DependencyProperty.Register("ElementHost", typeof(FrameworkElement), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata((FrameworkElement)null,
                    FrameworkPropertyMetadataOptions.None, OnElementHostChanged));

        /// <summary>
        /// Places the assigned element inside elementControl. Null is ignored, so the previous
        /// content stays shown.
        /// </summary>
        private static void OnElementHostChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (e.NewValue != null)
                obj.elementControl.Content = e.NewValue;
        }

        #endregion ElementHost 依赖属性

        #region FillColor 依赖属性

        /// <summary>
        /// 填充颜色
        /// </summary>
        public Brush FillColor
        {
            get { return (Brush)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        /// <summary>
        /// FillColor依赖属性
        /// </summary>
        public static readonly DependencyProperty FillColorProperty = DependencyProperty.Register("FillColor",
                typeof(Brush),
                typeof(CameraAxisControlA),
                new PropertyMetadata(
                  Brushes.Lime, OnFillColorChanged));

        /// <summary>
        /// Forwards the new fill brush to the panel. The Lime default is not pushed, because WPF
        /// skips callbacks for defaults.
        /// </summary>
        private static void OnFillColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (obj != null)
            {
                obj.cameraPanel.FillColor = (Brush)e.NewValue;
            }
        }

        #endregion FillColor 依赖属性

        #region

        /// <summary>
        /// IsShowSolidLine依赖属性
        /// </summary>
        public bool IsShowSolidLine
        {
            // Metadata gives only a callback, so the default is false. The panel receives a value
            // the first time this is set to true.
            get { return (bool)GetValue(IsShowSolidLineProperty); }
            set { SetValue(IsShowSolidLineProperty, value); }
        }

        /// <summary>
        /// IsShowSolidLine依赖属性
        /// </summary>
        public static readonly DependencyProperty IsShowSolidLineProperty = DependencyProperty.Register("IsShowSolidLine",
                typeof(bool),
                typeof(CameraAxisControlA),
                new PropertyMetadata(
                    OnIsShowSolidLineChanged));

        private static void OnIsShowSolidLineChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (obj != null)
            {
                obj.cameraPanel.IsShowSolidLine = (bool)e.NewValue;
            }
        }

        #endregion

        #region

        /// <summary>
        /// DrawInConcurrency依赖属性
        /// </summary>
        public bool DrawInConcurrency
        {
            get { return (bool)GetValue(DrawInConcurrencyProperty); }
            set { SetValue(DrawInConcurrencyProperty, value); }
        }

        /// <summary>
        /// DrawInConcurrency依赖属性
        /// </summary>
        public static readonly DependencyProperty DrawInConcurrencyProperty = DependencyProperty.Register("DrawInConcurrency",
                typeof(bool),
                typeof(CameraAxisControlA),
                new PropertyMetadata(
                    true, OnDrawInConcurrencyChanged));

        /// <summary>
        /// Default true, which is not forwarded. Only an explicit change reaches
        /// cameraPanel.DrawInConcurrency.
        /// </summary>
        private static void OnDrawInConcurrencyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (obj != null)
            {
                obj.cameraPanel.DrawInConcurrency = (bool)e.NewValue;
            }
        }

        #endregion

        #region

        /// <summary>
        /// IsShowSolidShape依赖属性
        /// </summary>
        public bool SolidShape
        {
            // The callback name differs from the property name, but it forwards this property,
            // SolidShape, to cameraPanel.SolidShape. The default is false.
            get { return (bool)GetValue(SolidShapeProperty); }
            set { SetValue(SolidShapeProperty, value); }
        }

        /// <summary>
        /// IsShowSolidShape依赖属性
        /// </summary>
        public static readonly DependencyProperty SolidShapeProperty = DependencyProperty.Register("SolidShape",
                typeof(bool), typeof(CameraAxisControlA), new PropertyMetadata(OnIsShowSolidShapeChanged));

        private static void OnIsShowSolidShapeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (obj != null)
            {
                obj.cameraPanel.SolidShape = (bool)e.NewValue;
            }
        }

        #endregion

        #region

        /// <summary>
        /// 标尺线粗
        /// </summary>
        public double ShapeThickness
        {
            get { return (double)GetValue(ShapeThicknessProperty); }
            set { SetValue(ShapeThicknessProperty, value); }
        }

        /// <summary>
        /// 标尺线粗
        /// </summary>
        public static readonly DependencyProperty ShapeThicknessProperty = DependencyProperty.Register("ShapeThickness",
                typeof(double),
                typeof(CameraAxisControlA),
                new PropertyMetadata(
                    OnIsShapeThicknessChanged));

        /// <summary>
        /// Default is 0.0, because the metadata sets no default. Only thickness values assigned
        /// later reach the panel.
        /// </summary>
        private static void OnIsShapeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (obj != null)
            {
                obj.cameraPanel.ShapeThickness = (double)e.NewValue;
            }
        }

        #endregion

        #region
        /// <summary>
        /// 是否启用Theta
        /// </summary>
        public bool IsEnableTheta
        {
            // Stored flag with default true and no callback. This class never reads it.
            get { return (bool)GetValue(IsEnableThetaProperty); }
            set { SetValue(IsEnableThetaProperty, value); }
        }

        public static readonly DependencyProperty IsEnableThetaProperty =
            DependencyProperty.Register("IsEnableTheta",
                typeof(bool), typeof(CameraAxisControlA),
                new PropertyMetadata(true));

        /// <summary>
        /// 是否启用Z轴
        /// </summary>
        public bool IsEnableZ
        {
            // Stored flag with default true and no callback, like IsEnableTheta.
            get { return (bool)GetValue(IsEnableZProperty); }
            set { SetValue(IsEnableZProperty, value); }
        }

        public static readonly DependencyProperty IsEnableZProperty =
            DependencyProperty.Register("IsEnableZ",
                typeof(bool), typeof(CameraAxisControlA),
                new PropertyMetadata(true));
        #endregion

        #region circle相关依赖属性

        /// <summary>
        /// Both events re-raise the panel's circle events with this control as sender and null
        /// event args, so handlers must not dereference e.
        /// </summary>
        public event EventHandler CircleMoveFinish;
        public event EventHandler CircleDrawFinish;
        private void HandleCircleMoveFinish(object sender, EventArgs e)
        {
            if (CircleMoveFinish != null)
                CircleMoveFinish(this, null);
        }
        private void HandleCircleDrawFinish(object sender, EventArgs e)
        {
            if (CircleDrawFinish != null)
                CircleDrawFinish(this, null);
        }
        public Point CircleTopPixel
        {
            get => (Point)GetValue(CircleTopPixelProperty); set => SetValue(CircleTopPixelProperty, value);

        }

        public Point CircleBottomPixel
        {
            get => (Point)GetValue(CircleBottomPixelProperty); set => SetValue(CircleBottomPixelProperty, value);
        }

        public Point CircleLeftPixel
        {
            get => (Point)GetValue(CircleLeftPixelProperty); set => SetValue(CircleLeftPixelProperty, value);
        }

        public Point CircleRightPixel
        {
            get => (Point)GetValue(CircleRightPixelProperty); set => SetValue(CircleRightPixelProperty, value);
        }

        /// <summary>
        /// Metadata gives only a callback, so each circle pixel property defaults to Point (0,0).
        /// </summary>
        public static readonly DependencyProperty CircleTopPixelProperty = DependencyProperty.Register("CircleTopPixel",
                typeof(Point), typeof(CameraAxisControlA),
                new PropertyMetadata(OnCircleTopPixelChanged));

        public static readonly DependencyProperty CircleBottomPixelProperty = DependencyProperty.Register("CircleBottomPixel",
                typeof(Point), typeof(CameraAxisControlA),
                new PropertyMetadata(OnCircleBottomPixelChanged));

        public static readonly DependencyProperty CircleLeftPixelProperty = DependencyProperty.Register("CircleLeftPixel",
                typeof(Point), typeof(CameraAxisControlA),
                new PropertyMetadata(OnCircleLeftPixelChanged));

        public static readonly DependencyProperty CircleRightPixelProperty = DependencyProperty.Register("CircleRightPixel",
                typeof(Point), typeof(CameraAxisControlA),
                new PropertyMetadata(OnCircleRightPixelChanged));


        private static void OnCircleTopPixelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (e.NewValue != null)
            {
                obj.CircleTopPixel = (Point)e.NewValue;
            }
        }
        private static void OnCircleBottomPixelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (e.NewValue != null)
            {
                obj.CircleBottomPixel = (Point)e.NewValue;
            }
        }
        private static void OnCircleLeftPixelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (e.NewValue != null)
            {
                obj.CircleLeftPixel = (Point)e.NewValue;
            }
        }
        private static void OnCircleRightPixelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CameraAxisControlA obj = d as CameraAxisControlA;
            if (e.NewValue != null)
            {
                obj.CircleRightPixel = (Point)e.NewValue;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Guards the _bmp and Source update in UpdateImage against concurrent frame callbacks.
        /// </summary>
        object updateImgLock = new object();
        /// <summary>
        /// Set by the Loaded and Unloaded handlers and checked only in UpdateImage. It is separate
        /// from FrameworkElement.IsLoaded, which Checked and the axis handlers use instead.
        /// </summary>
        bool isLoaded = false;
        /// <summary>
        /// Backing field for IsShowClickPanel, which is a plain CLR property.
        /// </summary>
        bool isShowClickPanel = false;

        public CameraAxisControlA()
        {
            // Must run first, because the named parts cameraPanel, cameraList, lPanel and others
            // are created here and used by every line below.
            InitializeComponent();
            // The registered defaults are one collection for all controls.
            Regions = cameraPanel.Shapes;
            Items = cameraPanel.Items;
            // These panel events feed the selection, mouse pixel and source mirrors and the
            // RecordPix event. The Loaded and Unloaded subscriptions drive frame delivery.
            cameraPanel.ReportItemSelected += HView_ReportItemSelected;
            cameraPanel.OnMouseMove += CameraPanel_OnMouseMove;
            cameraPanel.OnSourceChange += CameraPanel_OnSourceChange;
            cameraPanel.MouseLeftButtonDown += CameraPanel_MouseLeftButtonDown;
            cameraList.KeyDown += CameraList_KeyDown;
            this.Unloaded += CameraAxisControlA_Unloaded;
            this.Loaded += CameraAxisControlA_Loaded;

            cameraPanel.CircleMoveFinish += HandleCircleMoveFinish;
            cameraPanel.CircleDrawFinish += HandleCircleDrawFinish;

            if (cameraPanel != null && Device != null && Device.Camera != null)
            {
                cameraPanel.CameraID = this.Device.Camera.Id;
            }
        }

        /// <summary>
        /// WPF can raise Loaded more than once for the same control, for example when it is
        /// re-parented. The -= before each += keeps each axis handler subscribed exactly once.
        /// Current ActualPos values seed the panel so it shows positions before the first
        /// StateChanged. A camera chosen earlier is restarted, because Unloaded stopped it.
        /// </summary>
        private void CameraAxisControlA_Loaded(object sender, RoutedEventArgs e)
        {
            isLoaded = true;
            if (Device == null) return;
            Device.UpdateDevice();

            cameraPanel.IsVirtualPix = Visibility.Visible;

            if (this.Device.AxisX != null)
            {
                cameraPanel.MotorX = this.Device.AxisX.State.ActualPos;

                this.Device.AxisX.StateChanged -= AxisX_StateChanged;
                this.Device.AxisX.StateChanged += AxisX_StateChanged;
            }

            if (this.Device.AxisY != null)
            {
                cameraPanel.MotorY = this.Device.AxisY.State.ActualPos;

                this.Device.AxisY.StateChanged -= AxisY_StateChanged;
                this.Device.AxisY.StateChanged += AxisY_StateChanged;
            }

            if (this.Device.AxisZ != null)
            {
                cameraPanel.MotorZ = this.Device.AxisZ.State.ActualPos;

                this.Device.AxisZ.StateChanged -= AxisZ_StateChanged;
                this.Device.AxisZ.StateChanged += AxisZ_StateChanged;
            }

            // IsLoaded is true at this point, so Checked also registers UpdateImage for frames.
            if (Camera != null) this.Checked(Camera);
        }

        /// <summary>
        /// StateChanged may be raised off the UI thread. Dispatcher.Invoke runs the update
        /// synchronously on the UI thread and blocks the caller until it finishes. Device.AxisY is
        /// read again inside the callback because the selected device may have changed since the
        /// event was raised.
        /// </summary>
        private void AxisY_StateChanged(string obj)
        {
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                if (!this.IsLoaded) return;
                if (this.Device.AxisY != null)
                {
                    cameraPanel.MotorY = this.Device.AxisY.State.ActualPos;
                }
            }));
        }

        /// <summary>
        /// Same UI-thread pattern as the Y handler, updating MotorZ.
        /// </summary>
        private void AxisZ_StateChanged(string obj)
        {
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                if (!this.IsLoaded) return;
                if (this.Device.AxisZ != null)
                {
                    cameraPanel.MotorZ = this.Device.AxisZ.State.ActualPos;
                }
            }));
        }

        /// <summary>
        /// Same UI-thread pattern as the Y handler, updating MotorX.
        /// </summary>
        private void AxisX_StateChanged(string obj)
        {
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                if (!this.IsLoaded) return;
                if (this.Device.AxisX != null)
                {
                    cameraPanel.MotorX = this.Device.AxisX.State.ActualPos;
                }
            }));
        }

        /// <summary>
        /// Stops grabbing and frame delivery for the current camera and drops the axis
        /// subscriptions, so an unloaded control stops receiving motion updates. Device and Camera
        /// are kept for the next Loaded.
        /// </summary>
        private void CameraAxisControlA_Unloaded(object sender, RoutedEventArgs e)
        {
            isLoaded = false;
            if (Camera != null) this.UnChecked(Camera);
            if (this.Device == null) return;
            if (this.Device.AxisX != null)
            {
                this.Device.AxisX.StateChanged -= AxisX_StateChanged;
            }

            if (this.Device.AxisY != null)
            {
                this.Device.AxisY.StateChanged -= AxisY_StateChanged;
            }

            if (this.Device.AxisZ != null)
            {
                this.Device.AxisZ.StateChanged -= AxisZ_StateChanged;
            }
        }

        /// <summary>
        /// Left and Right are marked handled only when the sender is a TabControl, which stops
        /// those keys from moving the selection and switching devices.
        /// </summary>
        private void CameraList_KeyDown(object sender, KeyEventArgs e)
        {
            //禁止TabControl的左右键
            if (sender is TabControl)
            {
                if (e.Key == Key.Left || e.Key == Key.Right)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Mirrors the panel's image source and import path into the two-way Source and ImportFile
        /// properties.
        /// </summary>
        private void CameraPanel_OnSourceChange(object sender, EventArgs e)
        {
            this.Source = cameraPanel.Source;
            this.ImportFile = cameraPanel.ImportFile;
        }

        /// <summary>
        /// Copies the panel's mouse position so XPixPos and YPixPos always hold the last pixel
        /// under the cursor.
        /// </summary>
        private void CameraPanel_OnMouseMove(object sender, EventArgs e)
        {
            this.XPixPos = cameraPanel.MouseX;
            this.YPixPos = cameraPanel.MouseY;
        }

        public event ReportItemSelectedEvent ReportItemSelected;
        /// <summary>
        /// Forwards the panel's event unchanged, keeping the panel as sender, unlike the circle
        /// events, which substitute this control.
        /// </summary>
        private void HView_ReportItemSelected(object sender, SelectedItemEventArgs e)
        {
            if (ReportItemSelected != null)
            {
                ReportItemSelected(sender, e);
            }
        }

        /// <summary>
        /// Switches the displayed device. It stops the old camera, detaches from the old device's
        /// axes, assigns Device, subscribes to the new axes with seeded positions, refreshes the
        /// virtual-line spacing, then starts the new camera. The early returns when the device has
        /// no camera also skip the CameraID update at the end.
        /// </summary>
        private void CameraChanged(object newValue)
        {
            if (newValue == null) return;

            // The old camera is stopped first so its frames stop reaching UpdateImage before the
            // new device takes over.
            if (this.Camera != null)
            {
                this.UnChecked(this.Camera);
            }

            if (newValue != null)
            {
                // Unsubscribing must happen before Device is overwritten; afterwards the old axis
                // objects can no longer be reached.
                if (Device != null)
                {
                    if (Device.AxisX != null)
                    {
                        Device.AxisX.StateChanged -= AxisX_StateChanged;
                    }

                    if (Device.AxisY != null)
                    {
                        Device.AxisY.StateChanged -= AxisY_StateChanged;
                    }

                    if (Device.AxisZ != null)
                    {
                        Device.AxisZ.StateChanged -= AxisZ_StateChanged;
                    }
                }

                // Writing Device also pushes the selection out through its two-way default
                // binding.
                Device = newValue as HardwareDevice;

                if (Device.AxisX != null)
                {
                    cameraPanel.MotorX = Device.AxisX.State.ActualPos;
                    Device.AxisX.StateChanged += AxisX_StateChanged;
                }

                if (Device.AxisY != null)
                {
                    cameraPanel.MotorY = Device.AxisY.State.ActualPos;
                    Device.AxisY.StateChanged += AxisY_StateChanged;
                }

                if (Device.AxisZ != null)
                {
                    cameraPanel.MotorZ = Device.AxisZ.State.ActualPos;
                    Device.AxisZ.StateChanged += AxisZ_StateChanged;
                }

                cameraPanel.IsVirtualPix = Visibility.Visible;
                // Runs after Device is assigned so the spacing comes from the new device's XStep
                // and YStep.
                UpdateDoubleLine();

                if (Device.Camera == null) return;

                this.Camera = Device.Camera.Camera;
                if (Camera == null) return;

                // UpdateDevice is called only when the camera's ConnectId is a CameraPO.
                CameraPO camDevice = Camera.ConnectId as CameraPO;
                if (camDevice != null)
                {
                    Device.UpdateDevice();
                }

                this.Checked(Camera);
            }

            // Gives the panel the Id of the newly selected camera.
            if (cameraPanel != null && this.Device.Camera != null)
            {
                cameraPanel.CameraID = this.Device.Camera.Id;
            }
        }

        /// <summary>
        /// Starts grabbing only if the camera is not already grabbing. UpdateImage is registered
        /// only while IsLoaded is true. Example: if CameraChanged runs before the control loads,
        /// grabbing starts without display; Loaded later calls Checked again, skips StartGrabbing
        /// and now registers the frame callback. Exceptions are caught and ignored, so callers can
        /// only check IsGrabbing afterwards.
        /// </summary>
        public void Checked(MwCamera camera)
        {
            try
            {
                if (camera != null && !camera.IsGrabbing) camera.StartGrabbing();

                if (camera != null && IsLoaded)
                    CameraUpdateFrameReceive.StartUIFrame(camera, UpdateImage);

                if (Device != null)
                {
                    Device.UpdateState();
                }
            }
            catch { }
        }

        /// <summary>
        /// Acts only on a grabbing camera, stopping both grabbing and UI frame delivery together.
        /// Device state is refreshed either way, and exceptions are swallowed as in Checked.
        /// </summary>
        public void UnChecked(MwCamera camera)
        {
            try
            {
                if (camera != null && camera.IsGrabbing)
                {
                    camera.StopGrabbing();
                    CameraUpdateFrameReceive.StopUIFrame(camera);
                }

                if (Device != null)
                {
                    Device.UpdateState();
                }
            }
            catch { }
        }

        /// <summary>
        /// Ignores empty selections and items that are not HardwareDevice. Writing TabSelectedIndex
        /// starts the chain OnTabSelectedIndexChange, then SelectedTabIndex, then CameraChanged. A
        /// device missing from Cameras gives -1, which the callback ignores.
        /// </summary>
        private void CameraList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0 || !(e.AddedItems[0] is HardwareDevice)) return;

            TabSelectedIndex = Cameras.IndexOf((HardwareDevice)e.AddedItems[0]);
        }

        #region  dependency property area

        #region ConvertFunX 依赖属性

        /// <summary>
        /// ConvertFunX依赖属性包装器
        /// </summary>
        public GetConvertValue ConvertFunX
        {
            // Converts a spacing value to panel units for the virtual line height. While null,
            // UpdateDoubleLine and TxtInterval_ValueChanged leave VirtualHeight unchanged. Set it
            // before a device is selected so the first spacing is applied.
            get { return (GetConvertValue)GetValue(ConvertFunXProperty); }
            set { SetValue(ConvertFunXProperty, value); }
        }

        /// <summary>
        /// ConvertFunX依赖属性
        /// </summary>
        public static readonly DependencyProperty ConvertFunXProperty =
            DependencyProperty.Register("ConvertFunX",
                typeof(GetConvertValue), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.None, null));

        #endregion ConvertFunX 依赖属性

        #region ConvertFunY 依赖属性

        /// <summary>
        /// ConvertFunY依赖属性包装器
        /// </summary>
        public GetConvertValue ConvertFunY
        {
            // Counterpart of ConvertFunX, used for VirtualWidth by UpdateDoubleLine and
            // txtVerInterval_ValueChanged.
            get { return (GetConvertValue)GetValue(ConvertFunYProperty); }
            set { SetValue(ConvertFunYProperty, value); }
        }

        /// <summary>
        /// ConvertFunY依赖属性
        /// </summary>
        public static readonly DependencyProperty ConvertFunYProperty =
            DependencyProperty.Register("ConvertFunY",
                typeof(GetConvertValue), typeof(CameraAxisControlA),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.None, null));

        #endregion ConvertFunY 依赖属性

        /// <summary>
        /// 是否显示快捷画图
        /// </summary>
        public bool IsShowClickPanel
        {
            // Not a dependency property, so it cannot be a binding target. The setter shows the
            // quick-drawing panel in a 50-wide column, or collapses it and sets the column width
            // to 0.
            get { return isShowClickPanel; }
            set
            {
                isShowClickPanel = value;
                if (IsShowClickPanel)
                {
                    lcolWidth.Width = new GridLength(50);
                    lPanel.Visibility = Visibility.Visible;
                }
                else
                {
                    lcolWidth.Width = new GridLength(0);
                    lPanel.Visibility = Visibility.Collapsed;
                }
            }
        }

        #endregion  dependency property area

        /// <summary>
        /// Point, line, rect and circle clicks only set the panel's drawing type.
        /// </summary>
        private void pointClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.SelectedReportItemType = DrawingReportItem.Point;
        }

        private void lineClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.SelectedReportItemType = DrawingReportItem.Line;
        }

        /// <summary>
        /// XStep is divided by 1000.0 and passed to ConvertFunX for VirtualHeight, and YStep goes
        /// the same way through ConvertFunY for VirtualWidth. Example: XStep 500 gives
        /// ConvertFunX(0.5). Each half is skipped while its converter is null.
        /// </summary>
        private void UpdateDoubleLine()
        {
            if (Device == null) return;
            if (this.ConvertFunX != null)
            {
                cameraPanel.VirtualHeight = ConvertFunX(Device.XStep / 1000.0);
            }
            if (this.ConvertFunY != null)
            {
                cameraPanel.VirtualWidth = ConvertFunY(Device.YStep / 1000.0);
            }
        }

        /// <summary>
        /// Applies the same divide-by-1000 conversion to the edited interval. Example: 250 becomes
        /// ConvertFunX(0.25), which sets VirtualHeight.
        /// </summary>
        private void TxtInterval_ValueChanged(object sender, ValueChangedEventArgs<double> e)
        {
            if (ConvertFunX != null)
            {
                double virtualValue = ConvertFunX(e.NewValue / 1000.0);
                cameraPanel.VirtualHeight = virtualValue;
            }
        }

        /// <summary>
        /// Vertical counterpart. The edited value divided by 1000.0 goes through ConvertFunY and
        /// sets VirtualWidth.
        /// </summary>
        private void txtVerInterval_ValueChanged(object sender, ValueChangedEventArgs<double> e)
        {
            if (ConvertFunY != null)
            {
                double virtualValue = ConvertFunY(e.NewValue / 1000.0);
                cameraPanel.VirtualWidth = virtualValue;
            }
        }

        /// <summary>
        /// Delegates to the panel's Clear.
        /// </summary>
        private void clearClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.Clear();
        }

        private void rectClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.SelectedReportItemType = DrawingReportItem.Rect;
        }

        /// <summary>
        /// Opens a WinForms file dialog that accepts any file type and requires the file and folder
        /// to exist. Only an OK result assigns the path to the panel; cancel changes nothing.
        /// </summary>
        private void imageClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog op = new System.Windows.Forms.OpenFileDialog();
            op.Filter = "所有文件|*.*";
            op.ValidateNames = true;
            op.CheckFileExists = true;//若文件不存在则对话框提示
            op.CheckPathExists = true;//若文件目录不存在则对话框提示
            if (op.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                cameraPanel.ImportFile = op.FileName;
            }
        }

        private void circleClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.SelectedReportItemType = DrawingReportItem.Circle;
        }

        /// <summary>
        /// Delegates to the panel's DeleteSelectedShapes.
        /// </summary>
        private void deleteClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.DeleteSelectedShapes();
        }

        /// <summary>
        /// Raised with null args on every left button press on the panel. Handlers can read XPixPos
        /// and YPixPos, which hold the last mouse-move position.
        /// </summary>
        public event EventHandler RecordPix;

        private void CameraPanel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (RecordPix != null)
            {
                RecordPix(this, null);
            }
        }

        /// <summary>
        /// Toggles grabbing for the current camera based on IsGrabbing. Does nothing until a device
        /// with a camera has been selected.
        /// </summary>
        private void CameraGrabUnGrab_Click(object sender, RoutedEventArgs e)
        {
            if (Camera == null) return;
            if (Camera.IsGrabbing)
            {
                UnChecked(Camera);
            }
            else
            {
                Checked(Camera);
            }
        }

        /// <summary>
        /// Writes the panel's IsVirtualPix directly, bypassing the control's IsVirtualPix property.
        /// An unchecked or indeterminate state gives Collapsed rather than the Hidden default.
        /// </summary>
        private void ChkShowDoubleLine_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checB = sender as CheckBox;
            cameraPanel.IsVirtualPix = checB.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void TxtInterval_ValueChanged()
        {

        }
    }
}
