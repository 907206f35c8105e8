/*
 * Presents one laser unit to a WPF view: a constructor-supplied ILaser is queried for named
 * boolean parameters, and command handlers connect or disconnect, switch external activation,
 * pulse a reset, start or stop emission and set a start flag. Two of the looked-up parameters push
 * their changes into the ParamItems status list through update events. The rest of the visible
 * state is button text and 0/1 integers that the handlers set themselves. The handlers share
 * _isRadioChecked, which ConnectLaser loads from the device and LasterInnerControl flips, so Reset
 * acts only after one of those has set it.
 */
using ZallavoFramework.Core.Common.Command;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using ZalmeFen.ManagerService;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ZalmeFen.Controls.UIControl.ViewModel
{
    public class OpcUnitViewModel : BaseViewModel
    {
        private string _ipAddress;
        /// <summary>
        /// 地址
        /// </summary>
        public string IpAddress
        {
            get { return _ipAddress; }
            set
            {
                _ipAddress = value;
                RaisePropertyChanged("IpAddress");
            }
        }


        /// <summary>
        /// Status rows by position, in the order the constructor adds them: 0 ready, 1 on, 2 fault,
        /// 3 active; the update handlers in InitParams write to indexes 0 and 1, so this order must
        /// not change.
        /// </summary>
        private ObservableCollection<BindingItem> _paramItems = new ObservableCollection<BindingItem>();

        public ObservableCollection<BindingItem> ParamItems
        {
            get { return _paramItems; }
        }

        private BindingItem _laserPower = new BindingItem();
        /// <summary>
        /// power
        /// </summary>
        public BindingItem LaserPower
        {
            get { return _laserPower; }
            set
            {
                _laserPower = value;
                RaisePropertyChanged("LaserPower");
            }
        }



        private BindingItem _laserEnergy = new BindingItem();
        /// <summary>
        /// Energy
        /// </summary>
        public BindingItem LaserEnergy
        {
            get { return _laserEnergy; }
            set
            {
                _laserEnergy = value;
                RaisePropertyChanged("LaserEnergy");
            }
        }

        private bool _isChecked = false;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        private BindingItem _laserPluseEnergy = new BindingItem();
        /// <summary>
        /// PluseEnergy
        /// </summary>
        public BindingItem LasterPluseEnergy
        {
            get { return _laserPluseEnergy; }
            set
            {
                _laserPluseEnergy = value;
                RaisePropertyChanged("LasterPluseEnergy");
            }
        }

        private bool _isReset = false;
        public bool IsReset
        {
            get { return _isReset; }
            set
            {
                _isReset = value;
                RaisePropertyChanged("IsReset");
            }
        }

        private bool _isActivate = false;
        public bool IsActivate
        {
            get { return _isActivate; }
            set
            {
                _isActivate = value;
                RaisePropertyChanged("IsActivate");
            }
        }

        private bool _isLaserGuan = false;
        public bool IsLasterGuan
        {
            get { return _isLaserGuan; }
            set
            {
                _isLaserGuan = value;
                RaisePropertyChanged("IsLasterGuan");
            }
        }

        private string _lasterContent ;
        public string LasterContent
        {
            get { return _lasterContent; }
            set
            {
                _lasterContent = value;
                RaisePropertyChanged("LasterContent");
            }
        }

        private string _connect = "Connect";
        public string ConContent
        {
            get { return _connect; }
            set
            {
                _connect = value;
                RaisePropertyChanged("ConContent");
            }
        }

        private string _activateContent = "Activate";
        public string ActivateContent
        {
            get { return _activateContent; }
            set
            {
                _activateContent = value;
                RaisePropertyChanged("ActivateContent");
            }
        }

        private bool _isInnerControl = false;
        public bool IsInnerControl
        {
            get { return _isInnerControl; }
            set
            {
                _isInnerControl = value;
                RaisePropertyChanged("IsInnerControl");
            }
        }

        /// <summary>
        /// Starts equal to LaserLabelName.LaserOnStr; LaserGuan compares against this text to pick
        /// transmit or stop, so the label also serves as the emission state.
        /// </summary>
        private string _laserOnOff = "Laser On";
        public string LaserOnOff
        {
            get { return _laserOnOff; }
            set
            {
                _laserOnOff = value;
                RaisePropertyChanged("LaserOnOff");
            }
        }
        /// <summary>
        /// 1 when the device reported emission on at connect time, else 0; LasterInnerControl and
        /// disconnect put it back to 0.
        /// </summary>
        private int _laserInt = 0;
        public int LaserInt
        {
            get { return _laserInt; }
            set
            {
                _laserInt = value;
                RaisePropertyChanged("LaserInt");
            }
        }
        /// <summary>
        /// 1 when RequestLaser read true at connect time, else 0; reset to 0 the same way as
        /// LaserInt.
        /// </summary>
        private int _activeInt = 0;

        public int ActivateInt
        {
            get { return _activeInt; }
            set
            {
                _activeInt = value;
                RaisePropertyChanged("ActivateInt");
            }
        }
        #region ICommand

        public ICommand ConnectLaserCmd { get; set; }
        public ICommand LasterInnerControlCmd { get; set; }

        public ICommand ResetCmd { get; set; }

        public ICommand LaserOnCmd { get; set; }

        public ICommand ActivateCmd { get; set; }

        #endregion
        /// <summary>
        /// May be null; every handler checks this before touching the device or the parameter
        /// fields.
        /// </summary>
        ILaser _oModel;
        private ILaserParam<bool> extActivation;
        private ILaserParam<bool> laserOn;
        private ILaserParam<bool> requestLaser;
        private ILaserParam<bool> reset;
        private ILaserParam<bool> pStart;
        /// <summary>
        /// Local copy of the external-activation choice, false until ConnectLaser reads it or
        /// LasterInnerControl flips it.
        /// </summary>
        private bool _isRadioChecked = false;
        private TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

        /// <summary>
        /// oModel may be null; every command handler returns early in that case, and InitParams
        /// then looks up no parameters.
        /// </summary>
        public OpcUnitViewModel(ILaser oModel)
        {
            _oModel = oModel;
            // The FaultLaser row starts with its flag set; the other three start cleared.
            ParamItems.Add(new BindingItem(LaserLabelName.LaserReady, false));
            ParamItems.Add(new BindingItem(LaserLabelName.LaserOn, false));
            ParamItems.Add(new BindingItem(LaserLabelName.FaultLaser, true));
            ParamItems.Add(new BindingItem(LaserLabelName.LaserActive, false));

            LasterContent = LaserLabelName.InnerControl;
             // Must run before the commands are built, because the Activate condition reads
             // laserOn and requestLaser.
             InitParams();

            ConnectLaserCmd = new DelegateCommand(ConnectLaser);
            LasterInnerControlCmd = new DelegateCommand(LasterInnerControl);
            ResetCmd = new  DelegateCommand(Reset);
            LaserOnCmd = new DelegateCommand(LaserGuan);
            // Enabled only when both parameters were found and both read true; with a null model
            // they stay null and the command stays disabled.
            ActivateCmd = new RelayCommand(Activate,
                (obj) => (laserOn != null && requestLaser!=null &&laserOn.Param && requestLaser.Param));


        }

        /// <summary>
        /// Looks up the five parameters by name through the model viewed as ILaserConfig; the "as"
        /// cast yields null for a parameter that is not an ILaserParam&lt;bool&gt;.
        /// </summary>
        void InitParams()
        {
            if (_oModel == null)
            {
                return;
            }
            extActivation = ((ILaserConfig)_oModel).GetParam("ExtActivation") as ILaserParam<bool>;
            laserOn = ((ILaserConfig)_oModel).GetParam("LaserOn") as ILaserParam<bool>;
            ((ILaserObject)laserOn).OnUpdate += () =>
            {
                // Runs on each device update of LaserOn, copying its value into the Laser-On row.
                ParamItems[1].Flag = laserOn.Param;
                
            };
            requestLaser = ((ILaserConfig)_oModel).GetParam("RequestLaser") as ILaserParam<bool>;
            ((ILaserObject)requestLaser).OnUpdate += () =>
            {
                // RequestLaser drives the Laser-Ready row at index 0, not the Laser-Active row.
                ParamItems[0].Flag = requestLaser.Param;

            };
            reset = ((ILaserConfig)_oModel).GetParam("Reset") as ILaserParam<bool>;
            pStart = ((ILaserConfig)_oModel).GetParam("PStart") as ILaserParam<bool>;

        }

        /// <summary>
        /// Chooses its direction from DeviceStatus: UnConnected connects and loads the displayed
        /// state from the device, any other status disconnects and returns every control to its
        /// idle value.
        /// </summary>
        void ConnectLaser(object obj)
        {
            if (_oModel == null)
            {
                return;
            }

            if (_oModel.DeviceStatus == DeviceStatus.UnConnected)
            {
               
                _oModel.Connect();
                 // Set before the result is known, so the inner-control option is enabled even
                 // when Connect did not succeed.
                 IsInnerControl = true;
                // Reads the status after Connect returns: Disconnect if connected, otherwise the
                // text stays Connect so the next press tries again.
                ConContent = _oModel.DeviceStatus == DeviceStatus.Connected ? LaserLabelName.DisConnStr : LaserLabelName.ConnectStr;
                // The external-activation state read here is what LasterInnerControl flips and
                // writes.
                _isRadioChecked = extActivation.Param;
                
                // With external activation off, the emission and activation labels keep whatever
                // they last showed.
                if (!_isRadioChecked) return;

                // Example: LaserOn reads true, so the button offers Laser Off and LaserInt becomes
                // 1, and the next LaserGuan press stops emission.
                LaserOnOff = laserOn.Param ? LaserLabelName.LaserOffStr : LaserLabelName.LaserOnStr;
                LaserInt = laserOn.Param ? 1 : 0;
                // Activation state comes from RequestLaser, the same parameter shown in the
                // Laser-Ready row.
                IsActivate = requestLaser.Param;
                if (IsActivate)
                {
                    ActivateInt = 1;
                    ActivateContent = LaserLabelName.StopStr;
                }
                else
                {
                    ActivateInt = 0;
                    ActivateContent = LaserLabelName.ActivateStr;
                }
            }
            else
            {
               
                 // Reached for any status other than UnConnected, including Connected.
                 _oModel.DisConnect();
                 IsLasterGuan = false;
                 IsActivate = false;
                 IsInnerControl = false;
                 IsReset = false;
                 LaserInt = 0;
                 ActivateInt = 0;
                 LaserOnOff = LaserLabelName.LaserOnStr;
                 ActivateContent = LaserLabelName.ActivateStr;
                ConContent = LaserLabelName.ConnectStr;

            }
        }

 

        /// <summary>
        /// Resets the emission and activation labels, then flips and writes the stored
        /// external-activation state and waits until the device confirms it.
        /// </summary>
        async  void LasterInnerControl(object obj)
        {
            if (_oModel == null)
            {
                return;
            }

            LaserOnOff = LaserLabelName.LaserOnStr;
            ActivateContent = LaserLabelName.ActivateStr;
            LaserInt = 0;
            ActivateInt = 0;
            // Flipping before the write means that if the connect read false, the first press
            // writes true; the labels are already reset before the await.
            _isRadioChecked = !_isRadioChecked;
            extActivation.Param = _isRadioChecked;
            await extActivation.IsSetted();

        }

        /// <summary>
        /// Starts WaitExtActivation without awaiting it, so the command returns at once while the
        /// device writes continue.
        /// </summary>
        void Reset(object obj)
        {
            if (_oModel == null)
            {
                return;
            }
            // A reset is sent only while external activation is chosen; the reset sequence itself
            // leaves the switch off.
            if (_isRadioChecked == false)
                 {
                return;
            }
            WaitExtActivation();
        }


        /// <summary>
        /// Each await lets the device confirm one write before the next is sent, so the true and
        /// false writes reach it as two separate steps before Reset is raised.
        /// </summary>
        async void WaitExtActivation()
        {
            extActivation.Param = true;
            await extActivation.IsSetted();
            extActivation.Param = false;
            await extActivation.IsSetted();
            // If Reset already reads true, no second write is made.
            if (reset.Param == true)
                return;
            reset.Param = true;
            await reset.IsSetted();

        }

        /// <summary>
        /// The button text decides the direction, not a device read: "Laser On" calls Transmit and
        /// any other text calls StopTransmit; the text flips without checking the call's result.
        /// </summary>
        void LaserGuan(object obj)
        {
            if (_oModel == null)
            {
                return;
            }

            if (LaserOnOff == LaserLabelName.LaserOnStr)
            {
                _oModel.Transmit();
                LaserOnOff = LaserLabelName.LaserOffStr;
            }
            else
            {
                _oModel.StopTransmit();
                LaserOnOff = LaserLabelName.LaserOnStr;
            }
        }

        /// <summary>
        /// Writes PStart true and then awaits IsSetted on the reset parameter; the command can fire
        /// only while LaserOn and RequestLaser both read true.
        /// </summary>
        async void Activate(object obj)
        {
            if (_oModel == null)
            {
                return;
            }
          
            pStart.Param = true;
            await reset.IsSetted();


        }

       

    }

    /// <summary>
    /// One bindable row: Arg1 is a label, Flag a boolean state and Arg2 a number; every setter
    /// raises change notification so bound views refresh.
    /// </summary>
    public class BindingItem : BaseViewModel
    {
        public BindingItem() { }

        public BindingItem(string arg1, bool flg)
        {
            Arg1 = arg1;
            Flag = flg;
        }


        /// <summary>
        /// Label with a numeric value; Flag stays false.
        /// </summary>
        public BindingItem(string arg2, double flg)
        {
            Arg1 = arg2;
            Arg2 = flg;
        }

        public BindingItem(double arg2)
        {
            Arg2 = arg2;
        }

        private bool _flag = false;

        public bool Flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                RaisePropertyChanged("Flag");
            }
        }

        private string _arg1 = "";

        public string Arg1
        {
            get { return _arg1; }
            set
            {
                _arg1 = value;
                RaisePropertyChanged("Arg1");
            }
        }

        private double _arg2 = 0.0;

        public double Arg2
        {
            get { return _arg2; }
            set
            {
                _arg2 = value;
                RaisePropertyChanged("Arg2");
            }
        }
    }

    /// <summary>
    /// Display text that also acts as state: LaserGuan compares LaserOnOff to LaserOnStr, and
    /// LaserReady through LaserActive name the ParamItems rows.
    /// </summary>
    public class LaserLabelName
    {
        public  const string LaserOnStr = "Laser On";
        public const string LaserOffStr = "Laser Off";
        
        public const string InnerControl = "Inner control";
        public const string OuterControl = "Outer control";
        public const string ActivateStr = "Activate";
        public const string StopStr = "Stop";
        public const string ConnectStr = "Connect";
        public const string DisConnStr = "Disconnect";
        
        public const string LaserReady = "Laser-Ready";
        public const string LaserOn = "Laser-On";
        public const string FaultLaser = "Fault-Laser";
        public const string LaserActive = "Laser-Active";
    }
}
