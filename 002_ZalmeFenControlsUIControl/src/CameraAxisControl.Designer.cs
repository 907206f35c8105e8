using ZallavoControl;
using ZallavoControl.Command;
using ZallavoControl.Controls;
using ZallavoControl.Data;
using ZallavoFramework.Core;
using ZalmeFen.Controls.ControlCanvas.DrawingControl;
using ZalmeFen.Controls.ControlCanvas.Model;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using ZalmeFen.ManagerService;
using ZalmeFen.Controls.UIControl.ViewModel;
using SemiconductorVisionAlgorithm;
using SemiconductorVisionAlgorithm.SemiCalib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MessageBox = ZallavoControl.Controls.MessageBox;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// CameraAxisControl.xaml 的交互逻辑
    /// </summary>
    public sealed partial class CameraAxisControl : UserControl, INotifyPropertyChanged
    {
        #region Private Member   
        private WriteableBitmap _bmp;
        private object updateImgLock = new object();        
        private Binding RegionsBinding;
        private MwCamera Camera;     
        private bool isLoaded = false;
        private bool isAdjusting = false;
        private CancellationTokenSource changeBaseLineTokenSource = new CancellationTokenSource();
        private bool isShowClickPanel = false;
        #endregion

        #region Public Member
        public bool IsShowRuler
        {
            get { return (bool)GetValue(IsShowRulerProperty); }
            set { SetValue(IsShowRulerProperty, value); }
        }
        public bool IsCenterScaling
        {
            get { return (bool)GetValue(IsCenterScalingProperty); }
            set
            {
                SetValue(IsCenterScalingProperty, value);               
            }
        }
        private static void OnIsCenterScalingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (control != null)
            {
                control.cameraPanel.IsCenterScaling = (bool)(e.NewValue);
            }
        }

        public Visibility IsImagePix
        {
            get { return (Visibility)GetValue(IsImagePixProperty); }
            set
            {
                SetValue(IsImagePixProperty, value);
            }
        }
        private static void OnIsImagePixChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (control != null)
            {
                control.cameraPanel.IsImagePix = (Visibility)(e.NewValue);
            }
        }

        public Brush FillColor
        {
            get { return (Brush)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }
        private static void OnFillColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (control != null)
            {
                control.cameraPanel.FillColor = (Brush)(e.NewValue);
            }
        }

        public bool DrawInConcurrency
        {
            get { return (bool)GetValue(DrawInConcurrencyProperty); }
            set { SetValue(DrawInConcurrencyProperty, value); }
        }
        private static void OnDrawInConcurrencyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (control != null)
            {
                control.cameraPanel.DrawInConcurrency = (bool)(e.NewValue);
            }
        }

        public Visibility IsSwitchModeShow
        {
            get { return (Visibility)GetValue(IsSwitchModeShowProperty); }
            set { SetValue(IsSwitchModeShowProperty, value); }
        }

        private static void OnIsSwitchModeShowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (e.NewValue != null)
                (control.ElementHost as WaferModeControl).IsSwitchModeShow = (Visibility)e.NewValue;
        }
        
        public Visibility IsAutoFocusShow
        {
            get { return (Visibility)GetValue(IsAutoFocusShowProperty); }
            set { SetValue(IsAutoFocusShowProperty, value); }
        }

        private static void OnIsAutoFocusShowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (e.NewValue != null)
                (control.ElementHost as WaferModeControl).IsAutoFocusShow = (Visibility)e.NewValue;
        }

        public ContentControl ApplyContentControl
        {
            get { return (ContentControl)GetValue(ApplyContentControlProperty); }
            set { SetValue(ApplyContentControlProperty, value); }
        }

        private static void OnApplyContentControlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (e.NewValue != null)
            {
                control.cameraContentControl.Content = (e.NewValue as ContentControl);
            }
        }

        public bool ActionBoardEnable
        {
            get { return (bool)GetValue(ActionBoardEnableProperty); }
            set { SetValue(ActionBoardEnableProperty, value); }
        }

        private static void ActionBoardEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (e.NewValue != null)
            {
                control.cameraList.IsEnabled = bool.Parse(e.NewValue.ToString());
                control.cameraContent.IsEnabled = bool.Parse(e.NewValue.ToString());
            }
        }

        public List<HardwareDevice> Cameras
        {
            get { return (List<HardwareDevice>)GetValue(CamerasProperty); }
            set { SetValue(CamerasProperty, value); }
        }

        private static void OnCamerasChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (e.NewValue is List<HardwareDevice>)
            {
                control.cameraList.Items.Clear();
                foreach (var item in (List<HardwareDevice>)e.NewValue)
                {
                    control.cameraList.Items.Add(item);
                }
                control.SelectedTabIndex(0);
            }
        }

        public double BaseLineWidthValue
        {
            get { return (double)GetValue(BaseLineWidthValueProperty); }
            set { SetValue(BaseLineWidthValueProperty, (double)value); }
        }

        public UCS UCS
        {
            get { return (UCS)GetValue(UCSProperty); }
            set { SetValue(UCSProperty, (UCS)value); }
        }

        public HardwareDevice Device
        {
            get { return (HardwareDevice)GetValue(DeviceProperty); }
            set { SetValue(DeviceProperty, (HardwareDevice)value); }
        }

        public Func<bool, bool, Tuple<double,double>> GetStepValue
        {
            get { return (Func<bool, bool, Tuple<double, double>>)GetValue(GetStepValueProperty); }
            set { SetValue(GetStepValueProperty, (Func<bool, bool, Tuple<double, double>>)value); }
        }

        public Func<bool, Tuple<double>> GetZStepValue
        {
            get { return (Func<bool, Tuple<double>>)GetValue(GetZStepValueProperty); }
            set { SetValue(GetZStepValueProperty, (Func<bool, Tuple<double>>)value); }
        }

        public bool IsShowDoubleLine
        {
            get { return (bool)GetValue(IsShowDoubleLineProperty); }
            set { SetValue(IsShowDoubleLineProperty, value); }
        }

        public bool IsClear
        {
            get { return (bool)GetValue(IsClearProperty); }
            set { SetValue(IsClearProperty, value); }
        }

        public bool IsShowContext
        {
            get { return (bool)GetValue(IsShowContextProperty); }
            set { SetValue(IsShowContextProperty, value); }
        }

        private static void IsShowContextChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            control.IsShowContextChange(((bool)e.NewValue));
        }

        private void IsShowContextChange(bool value)
        {
            cameraPanel.IsShowContext = value;
        }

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
                cameraPanel.Source = bitmap;
            }
        }

        public ObservableCollection<PrimShape> Regions
        {
            get { return (ObservableCollection<PrimShape>)GetValue(RegionsProperty); }
            set { SetValue(RegionsProperty, value); }
        }
        private static void OnRegionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (e.NewValue != null)
            {
                control.cameraPanel.Shapes = (ObservableCollection<PrimShape>)e.NewValue;
            }
        }

        public ObservableCollection<object> Items
        {
            get { return (ObservableCollection<object>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        private static void OnItemsChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (e.NewValue != null)
            {
                control.cameraPanel.Items = (ObservableCollection<object>)e.NewValue;
            }
        }

        public string ImportFile
        {
            get { return (string)GetValue(ImportFileProperty); }
            set { SetValue(ImportFileProperty, value); }
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public int TabSelectedIndex
        {
            get { return (int)GetValue(TabSelectedIndexProperty); }
            set { SetValue(TabSelectedIndexProperty, value); }
        }

        private static void OnTabSelectedIndexChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (e.NewValue != null)
            {
                control.SelectedTabIndex((int)e.NewValue);                
            }
        }
        private void SelectedTabIndex(int sIndex)
        {
            cameraList.SelectedIndex = sIndex;
            if (sIndex < Cameras.Count)
            {
                HardwareDevice hardwareDevice = Cameras[sIndex];
                CameraChanged(hardwareDevice);
            }
        }

        public double XPixPos
        {
            get { return (double)GetValue(XPixPosProperty); }
            set { SetValue(XPixPosProperty, value); }
        }

        public double YPixPos
        {
            get { return (double)GetValue(YPixPosProperty); }
            set { SetValue(YPixPosProperty, value); }
        }

        public FrameworkElement ElementHost
        {
            get { return (FrameworkElement)GetValue(ElementHostProperty); }
            set { SetValue(ElementHostProperty, value); }
        }

        public bool IsCrossingLineVisible
        {
            get { return (bool)GetValue(IsCrossingLineVisibleProperty); }
            set
            {
                SetValue(IsCrossingLineVisibleProperty, value);
            }
        }
        private static void OnIsCrossingLineVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (d as CameraAxisControl).cameraPanel;
            control.IsCrossingLineVisible = (bool)(e.NewValue);
            control.Clear();
            if (control.IsCrossingLineVisible && control.bodyCanvas != null)
            {
                control.AddLine_Click(control, null);
            }
        }

        public bool IsShowSolidLine
        {
            get { return (bool)GetValue(IsShowSolidLineProperty); }
            set
            {
                SetValue(IsShowSolidLineProperty, value);
            }
        }
        private static void OnIsShowSolidLineChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (control != null)
            {
                control.cameraPanel.IsShowSolidLine = (bool)(e.NewValue);
            }
        }

        public Brush CrossingLineColor
        {
            get { return (Brush)GetValue(CrossingLineColorProperty); }
            set { SetValue(CrossingLineColorProperty, value); }
        }
        private static void OnCrossingLineColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (control != null)
            {
                control.cameraPanel.CrossingLineColor = (Brush)(e.NewValue);
            }
        }

        public Brush ParallelVirtualLineColor
        {
            get { return (Brush)GetValue(ParallelVirtualLineColorProperty); }
            set { SetValue(ParallelVirtualLineColorProperty, value); }
        }
        private static void OnParallelVirtualLineColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (control != null)
            {
                control.cameraPanel.ParallelVirtualLineColor = (Brush)(e.NewValue);
            }
        }

        private static void OnElementHostChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (e.NewValue != null)
                control.elementControl.Content = e.NewValue;
        }
        #endregion
        #region Public Event
        
        #endregion
        #region Constructors
        public CameraAxisControl()
        {
            InitializeComponent();
            // The registered defaults are one collection for all controls.
            Regions = cameraPanel.Shapes;
            Items = cameraPanel.Items;
            CameraWidth = 710;
            //图形选中事件
            this.cameraPanel.ReportItemSelected += HView_ReportItemSelected;
            //鼠标位置发生变化
            this.cameraPanel.OnMouseMove += this.CameraPanel_OnMouseMove;
            //视图更新触发事件
            this.cameraPanel.OnSourceChange += this.CameraPanel_OnSourceChange;
            this.cameraPanel.MouseLeftButtonDown += CameraPanel_MouseLeftButtonDown;
            this.cameraList.KeyDown += CameraList_KeyDown;
            //加载完成事件           
            this.Unloaded += CameraAxisControl_Unloaded;                  
            this.Loaded += this.CameraAxisControl_Loaded;
            ElementHost = new WaferModeControl();
            if (cameraPanel != null)
            {
                if (Device != null && Device.Camera != null)
                {
                    cameraPanel.CameraID = Device.Camera.Id;
                }
            }
        }

        private void CameraAxisControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.isLoaded = true;
            if (this.Device == null)
                return;
            Device.UpdateDevice();
            this.Regions = this.cameraPanel.Shapes;
            
            this.cameraPanel.IsVirtualPix = Visibility.Visible;
            if (Device.AxisX != null)
            {
                cameraPanel.MotorX = Device.AxisX.State.ActualPos;
                Device.AxisX.StateChanged -= AxisX_StateChanged;
                Device.AxisX.StateChanged += AxisX_StateChanged;
            }
            if (Device.AxisY != null)
            {                
                cameraPanel.MotorY = Device.AxisY.State.ActualPos;
                Device.AxisY.StateChanged -= AxisY_StateChanged;
                Device.AxisY.StateChanged += AxisY_StateChanged;
            }
            if (Device.AxisZ != null)
            {
                cameraPanel.MotorZ = Device.AxisZ.State.ActualPos;
                Device.AxisZ.StateChanged -= AxisZ_StateChanged;
                Device.AxisZ.StateChanged += AxisZ_StateChanged;
            }
            if (Camera != null)
                Checked(Camera);
            xSlider.Value = 160;
            ySlider.Value = 130;
        }

        private void AxisY_StateChanged(string obj)
        {
            this.Dispatcher.Invoke(new Action(() => {
                if (!IsLoaded)
                    return;
                cameraPanel.MotorY = Device.AxisY.State.ActualPos;
            }));
        }

        private void AxisZ_StateChanged(string obj)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (!IsLoaded)
                    return;
                cameraPanel.MotorZ = Device.AxisZ.State.ActualPos;
            }));
        }

        private void AxisX_StateChanged(string obj)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (!IsLoaded)
                    return;
                cameraPanel.MotorX = Device.AxisX.State.ActualPos;
            }));
        }

        private void CameraAxisControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isLoaded = false;
            if (Camera != null)
                UnChecked(Camera);
            if (Device == null)
                return;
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
        private void CameraList_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TabControl)
            {
                if (e.Key == Key.Left || e.Key == Key.Right)
                {
                    e.Handled = true;
                }
            }
        }

        private void CameraPanel_OnSourceChange(object sender, EventArgs e)
        {
            this.Source = cameraPanel.Source;
            this.ImportFile = cameraPanel.ImportFile;
        }

        private void CameraPanel_OnMouseMove(object sender, EventArgs e)
        {
            this.XPixPos = cameraPanel.MouseX;
            this.YPixPos = cameraPanel.MouseY;
        }

        public event ReportItemSelectedEvent ReportItemSelected;
        private void HView_ReportItemSelected(object sender, SelectedItemEventArgs e)
        {
            if (ReportItemSelected != null)
            {
                ReportItemSelected(sender, e);
            }
        }

        private void CameraChanged(object newValue)
        {

            if (newValue == null)
                return;

            if (Camera != null)
            {
                UnChecked(Camera);
            }

            if (newValue != null)
            {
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
                if (Device.Camera == null)
                    return;
                Camera = Device.Camera.Camera;
                if (Camera == null)
                    return;
                CameraPO po = Camera.ConnectId as CameraPO;
                // 设置标定值
                if (po != null)
                {
                    Device.UpdateDevice();
                }
                Checked(Camera);
            }
            if (cameraPanel != null)
            {
                if (Device.Camera != null)
                {
                    cameraPanel.CameraID = Device.Camera.Id;
                }
            }
        }

        public void Checked(MwCamera camera)
        {
            try
            {
                if (camera != null && !camera.IsGrabbing)
                    camera.StartGrabbing();
                if (camera != null && IsLoaded)
                    CameraUpdateFrameReceive.StartUIFrame(camera, new OnUpdateImage(UpdateImage));
                if (Device != null)
                {
                    Device.UpdateState();
                }
            }
            catch { } //该方法会在加载时触发，加载时设备可能为断开，所以Catch忽略异常
        }

        public void UnChecked(MwCamera camera)
        {
            try
            {
                if (camera != null && camera.IsGrabbing)
                {
                    camera.StopGrabbing();
                    CameraUpdateFrameReceive.StopUIFrame(camera);
                    camera.OnUpdateImage = null;
                }
                if (Device != null)
                {
                    Device.UpdateState();
                }
            }
            catch { } //该方法会在触发切换相机大概率是设备已断开
        }
        private void CameraList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0 || !(e.AddedItems[0] is HardwareDevice))
                return;
            TabSelectedIndex = Cameras.IndexOf((HardwareDevice)e.AddedItems[0]);
        }

        public event EventHandler RecordPix;
        public event PropertyChangedEventHandler PropertyChanged;
        private void CameraPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (RecordPix != null && this.cameraPanel.SelectedReportItemType == DrawingReportItem.Pixel)
            {
                RecordPix(this, null);
            }
        }
        #endregion
        #region Private EventHandler
        public event EventHandler GrabButtonClicked;
        private void CameraGrabUnGrab_Click(object sender, RoutedEventArgs e)
        {
            GrabButtonClicked?.Invoke(sender, e);
            if (Camera == null)
                return;
            if (Camera.IsGrabbing)
            {
                UnChecked(Camera);
            }
            else
            {
                var data = Camera.SnapImage(2000);
                if (data == null)
                {
                    if (!reConnectDevice(Camera)) { MessageBox.Show(Camera.DeviceName + "相机重连失败！"); return; }
                }
                Checked(Camera);
            }
        }
        private bool reConnectDevice(MwCamera camera)
        {
            try
            {          
                // 当前状态 
                var openRlt = DriverLibResult.DriverLibNoError;
                if (camera.IsOpen)
                {
                    return true;
                }

                openRlt = camera.ReOpen();
                if (openRlt != DriverLibResult.DriverLibNoError && openRlt != DriverLibResult.DriverLibDeviceAlreadyOpen)
                {
                    MessageBox.Show(camera.DeviceName + " Reopen 异常,ErrorCode:" + openRlt.ToString());
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        public void SetCameraShowImage(WriteableBitmap bitmap)
        {
            if (Camera.IsGrabbing)
            {
                UnChecked(Camera);
            }
            UpdateImage(bitmap);
        }

        public double DefaultConvertX(double interval)
        {
            CalibManager cm = CalibManager.Instance;
            var id = Device.Camera.Id; //相机ID
            double xSize, ySize;//（xSize,ySize）表示pixel_scale X与Y方向的比率，在没有标定的情况下，其值为（0,0）比如(0.5,0.5）
            cm.get_pixel_scale(id, 0, out xSize, out ySize);
            if (xSize == 0)
            {
                throw new Exception("当前相机未标定，无法画基准线");
            }
            double xPix = interval / Math.Abs(xSize);        
            return xPix;
        }

        public double DefaultConvertY(double interval)
        {
            CalibManager cm = CalibManager.Instance;
            var id = Device.Camera.Id; //相机ID
            double xSize, ySize;//（xSize,ySize）表示pixel_scale X与Y方向的比率，在没有标定的情况下，其值为（0,0）比如(0.5,0.5）
            cm.get_pixel_scale(id, 0, out xSize, out ySize);            
            double yPix = interval / Math.Abs(ySize);
            if (ySize == 0)
            {
                throw new Exception("当前相机未标定，无法画基准线");
            }
            return yPix;
        }

        private void BaseLineWidthIncreasedEvent(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ChangeBaseLineDis(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            
        }

        private void BaseLineWidthReducedEvent(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ChangeBaseLineDis(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            
        }

        private async void ChangeBaseLineDis(bool increase)
        {
            try
            {
                if (isAdjusting)
                {
                    return;
                }

                isAdjusting = true;

                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        double distance = 0;
                        int count = 0;
                        this.changeBaseLineTokenSource = new CancellationTokenSource();

                        while (!changeBaseLineTokenSource.Token.IsCancellationRequested)
                        {
                            this.Dispatcher.Invoke(() =>
                            {                               
                                if (ConvertFunX == null)
                                {
                                    ConvertFunX -= DefaultConvertX;//替代获取
                                    ConvertFunX += DefaultConvertX;//替代获取
                                }
                                if (ConvertFunY == null)
                                {
                                    ConvertFunY -= DefaultConvertY;//替代获取
                                    ConvertFunY += DefaultConvertY;//替代获取
                                }
                                if (count < 10)
                                    distance = 0.5;
                                else if (count < 20)
                                    distance = 2;
                                else if (count == 30)
                                    distance = 20;

                                if (increase)
                                    this.BaseLineWidthValue += distance;
                                else
                                {
                                    if (this.BaseLineWidthValue - distance < 0)
                                        this.BaseLineWidthValue = 0;
                                    else
                                        this.BaseLineWidthValue -= distance;
                                }

                                if (ConvertFunX != null && ConvertFunY != null)
                                {
                                    if (ConvertFunX.Invoke(BaseLineWidthValue / 1000)/cameraPanel.HeightRatio > cameraPanel.ActualHeight ||
                                        ConvertFunY.Invoke(BaseLineWidthValue / 1000)/cameraPanel.WidthRatio > cameraPanel.ActualWidth)
                                    {
                                        if (increase)
                                        {
                                            this.BaseLineWidthValue -= distance;
                                            return;
                                        }
                                    }
                                    cameraPanel.Tag = this.BaseLineWidthValue;                         
                                    cameraPanel.VirtualHeight = ConvertFunX.Invoke(BaseLineWidthValue / 1000);
                                    cameraPanel.VirtualWidth = ConvertFunY.Invoke(BaseLineWidthValue / 1000);
                                }
                            });
                            if (count <= 30)
                                count++;
                            Thread.Sleep(100);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {               
                        this.isAdjusting = false;
            }
        }

        private void BaseLineWidthAdjustStop(object sender, MouseButtonEventArgs e)
        {
            try
            {
                changeBaseLineTokenSource?.Cancel();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            
        }

        private void BaseLineWithAdjustStopByLeave(object sender, MouseEventArgs e)
        {
            try
            {
                changeBaseLineTokenSource?.Cancel();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            
        }

        private void chkShowDoubleLineChecked(object sender, RoutedEventArgs e)
        {
            cameraPanel.VerticalVisibility = Visibility.Visible;
            cameraPanel.HorizontalVisibility = Visibility.Visible;
        }

        private void chkShowDoubleLineUnchecked(object sender, RoutedEventArgs e)
        {
            cameraPanel.VerticalVisibility = Visibility.Hidden;
            cameraPanel.HorizontalVisibility = Visibility.Hidden;
        }

        public ZalmeFen.Controls.ControlCanvas.DrawingControl.GetConvertValue ConvertFunX
        {
            get { return (ZalmeFen.Controls.ControlCanvas.DrawingControl.GetConvertValue)GetValue(ConvertFunXProperty); }
            set { SetValue(ConvertFunXProperty, (ZalmeFen.Controls.ControlCanvas.DrawingControl.GetConvertValue)value); }
        }

        public ZalmeFen.Controls.ControlCanvas.DrawingControl.GetConvertValue ConvertFunY
        {
            get { return (ZalmeFen.Controls.ControlCanvas.DrawingControl.GetConvertValue)GetValue(ConvertFunYProperty); }
            set { SetValue(ConvertFunYProperty, (ZalmeFen.Controls.ControlCanvas.DrawingControl.GetConvertValue)value); }
        }

        public int CameraWidth
        {
            get { return (int)GetValue(CameraWidthProperty); }
            set { SetValue(CameraWidthProperty, value); }
        }
        private static void OnCameraWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (control != null)
            {
                control.cameraPanel.Width = (int)e.NewValue;
            }
        }
        /// <summary>
        /// 设置图形实心设置控件依附的绑定属性
        /// </summary>
        public bool SolidShape
        {
            get
            {
                return (bool)GetValue(SolidShapeProperty);
            }
            set
            {
                SetValue(SolidShapeProperty, value);              
            }
        }
        /// <summary>
        /// 改变图形是否显示实心显示
        /// </summary>
        private static void OnIsShowSolidShapeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (control != null)
            {
               control.cameraPanel.SolidShape = (bool)(e.NewValue);
            }
        }
        /// <summary>
        /// 设置图形粗细设置控件依附的绑定属性
        /// </summary>
        public double ShapeThickness
        {
            get
            {
                return (double)GetValue(ShapeThicknessProperty);
            }
            set
            {
                SetValue(ShapeThicknessProperty, value);
            }
        }
        /// <summary>
        /// 改变图形实心显示时候的粗细程度
        /// </summary>
        private static void OnIsShapeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CameraAxisControl;
            if (control != null)
            {
                control.cameraPanel.ShapeThickness = (double)(e.NewValue);
            }
        }
        /// <summary>
        /// 设置设置绘图面板是否显示
        /// </summary>
        public bool IsShowClickPanel
        {
            get
            {
                return isShowClickPanel;
            }
            set
            {
                isShowClickPanel = value;
                if (IsShowClickPanel)
                {
                    this.lcolWidth.Width = new GridLength(50);
                    this.lPanel.Visibility = Visibility.Visible;
                }
                else
                {
                    this.lcolWidth.Width = new GridLength(0);
                    this.lPanel.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void pointClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.SelectedReportItemType = DrawingReportItem.Point;
        }

        private void lineClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.SelectedReportItemType = DrawingReportItem.Line;
        }

        private void UpdateDoubleLine()
        {
            if (Device == null) return;
            if (ConvertFunX != null)
            {
                cameraPanel.VirtualHeight = ConvertFunX.Invoke(Device.XStep / 1000);
            }

            if (ConvertFunY != null)
            {
                cameraPanel.VirtualWidth = ConvertFunY.Invoke(Device.YStep / 1000);
            }
        }

        private void TxtInterval_ValueChanged(object sender, ValueChangedEventArgs<double> e)
        {
            if (ConvertFunX != null)
            {
                double d = ConvertFunX.Invoke(e.NewValue / 1000);
                cameraPanel.VirtualHeight = d;
            }
        }

        private void txtVerInterval_ValueChanged(object sender, ValueChangedEventArgs<double> e)
        {
            if (ConvertFunY != null)
            {
                double d = ConvertFunY.Invoke(e.NewValue / 1000);
                cameraPanel.VirtualWidth = d;
            }
        }

        private void clearClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.Clear();
        }

        private void rectClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.SelectedReportItemType = DrawingReportItem.Rect;
        }

        private void imageClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Filter = "All|*.*";
            ofd.ValidateNames = true;
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                cameraPanel.ImportFile = ofd.FileName;
            }
        }

        private void circleClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.SelectedReportItemType = DrawingReportItem.Circle;
        }

        private void deleteClick(object sender, RoutedEventArgs e)
        {
            cameraPanel.DeleteSelectedShapes();
        }

        private void TxtInterval_ValueChanged()
        {

        }

        #endregion

        private void subClickX(object sender, RoutedEventArgs e)
        {
            xSlider.Value -= 2;
        }

        private void addClickX(object sender, RoutedEventArgs e)
        {
            xSlider.Value += 2;
        }

        private void subClickY(object sender, RoutedEventArgs e)
        {
            ySlider.Value -= 2;
        }

        private void addClickY(object sender, RoutedEventArgs e)
        {
            ySlider.Value += 2;
        }
    }
}
