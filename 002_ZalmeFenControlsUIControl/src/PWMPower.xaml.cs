/*
 * Binds a PWM laser power object to a panel with two numeric inputs and three groups of radio
 * buttons. Assigning LaserProp hooks the object's PEC, DutyWidth and DutyMode parameters, sets the
 * input ranges and builds radio buttons from enum types. It then subscribes Item_OnUpdateData,
 * which pushes current values and modes into the controls on the UI thread. User actions flow the
 * other way: Send buttons write the typed values and radio clicks write the chosen enum, with any
 * exception discarded. While a numeric box has focus, reading is switched off so updates don't
 * overwrite typing, and it resumes one second after focus leaves.
 */
using ZallavoControl.Controls;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// PWMPower.xaml 的交互逻辑
    /// </summary>
    public partial class PWMPower : UserControl
    {
        /// <summary>
        /// Registered with a null default; OnPropChanged does all the wiring, so setting LaserProp
        /// is what connects the panel to a device.
        /// </summary>
        public static readonly DependencyProperty LaserPropProperty =
            DependencyProperty.Register("LaserProp",
                typeof(PWMLaserPower), typeof(PWMPower),
                new PropertyMetadata(null, OnPropChanged));
        private ILaserControlParam pecControl;
        private ILaserControlParam dutyWidthControl;
        private ILaserParam<Enum> dutyMode;
        /// <summary>
        /// Counts focus entries into the numeric boxes; Value_LostFocus compares it after its delay
        /// to tell whether focus came back in the meantime.
        /// </summary>
        private int focusVersion;
        /// <summary>
        /// Each of these three maps a radio button caption to its enum value; the setters below
        /// rebuild them and the click handlers look captions up in them.
        /// </summary>
        Dictionary<string, Enum> pec_mode_dict = new Dictionary<string, Enum>();
        Dictionary<string, Enum> dutywidth_mode_dict = new Dictionary<string, Enum>();
        Dictionary<string, Enum> duty_mode_dict = new Dictionary<string, Enum>();
        public PWMPower()
        {
            this.InitializeComponent();
            pecSend.Click += PecSend_Click;
            dutyWidthSend.Click += DutyWidthSend_Click;
        }
        ~PWMPower()
        {
            pecSend.Click -= PecSend_Click;
            dutyWidthSend.Click -= DutyWidthSend_Click;
        }
        private void PecSend_Click(object sender, RoutedEventArgs e)
        {
            if (PEC != null)
            {
                try
                {
                    // The value is written only when the parameter allows setting; any exception
                    // from the write is discarded, leaving the box unchanged.
                    if (PEC.CanSetValue== true)
                        PEC.Param = pecInput.Value;
                }
                catch (Exception)
                {
                }
            }
        }
        private void DutyWidthSend_Click(object sender, RoutedEventArgs e)
        {
            if (DutyWidth != null)
            {
                try
                {
                    if (DutyWidth.CanSetValue == true)
                        DutyWidth.Param = dutyWidthInput.Value;
                }
                catch (Exception)
                {
                }
            }
        }
        public PWMLaserPower LaserProp
        {
            get { return (PWMLaserPower)GetValue(LaserPropProperty); }
            set { SetValue(LaserPropProperty, value); }
        }
        private static void OnPropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PWMPower sender = d as PWMPower;
            PWMLaserPower laserprop = e.NewValue as PWMLaserPower;
            // Clearing LaserProp returns here without touching existing subscriptions or controls.
            if (laserprop == null) return;
            ILaserParam<double> item = laserprop.PEC;
            if (item != null)
            {
                // Removing the handler from the previous PEC before reassigning keeps one handler
                // per parameter when LaserProp is replaced.
                if (sender.PEC != null) sender.PEC.OnUpdate -= sender.Item_OnUpdateData;
                sender.PEC = item;
                sender.pecInput.Minimum = sender.PEC.MinValue;
                sender.pecInput.Maximum = sender.PEC.MaxValue;
                sender.PEC.OnUpdate += sender.Item_OnUpdateData;
            }
            // When PEC also implements ILaserControlParam, its mode buttons are built; the
            // remove-then-add around it leaves a single subscription on PEC rather than a second
            // one on top of the first.
            ILaserControlParam controlitem = laserprop.PEC as ILaserControlParam;
            if (controlitem != null)
            {
                if (sender.PEC != null) sender.PEC.OnUpdate -= sender.Item_OnUpdateData;
                sender.PECControl = controlitem;
                sender.PEC.OnUpdate += sender.Item_OnUpdateData;
            }
            // The DutyMode setter builds the duty mode radio buttons as a side effect of this
            // assignment.
            ILaserParam<Enum> item2 = laserprop.DutyMode;
            if (item2 != null)
            {
                if (sender.DutyMode != null) sender.DutyMode.OnUpdate -= sender.Item_OnUpdateData;
                sender.DutyMode = item2;
                sender.DutyMode.OnUpdate += sender.Item_OnUpdateData;
            }
            ILaserParam<double> item3 = laserprop.DutyWidth;
            if (item3 != null)
            {
                if (sender.DutyWidth != null) sender.DutyWidth.OnUpdate -= sender.Item_OnUpdateData;
                sender.DutyWidth = item3;
                sender.dutyWidthInput.Minimum = sender.DutyWidth.MinValue;
                sender.dutyWidthInput.Maximum = sender.DutyWidth.MaxValue;
                sender.DutyWidth.OnUpdate += sender.Item_OnUpdateData;
            }
            ILaserControlParam dutycontrolitem = laserprop.DutyWidth as ILaserControlParam;
            if (dutycontrolitem != null)
            {
                if (sender.DutyWidth != null) sender.DutyWidth.OnUpdate -= sender.Item_OnUpdateData;
                sender.DutyWidthControl = dutycontrolitem;
                sender.DutyWidth.OnUpdate += sender.Item_OnUpdateData;
            }

            (e.NewValue as ILaserObject).OnUpdate += sender.Item_OnUpdateData;
            // Runs once straight away so the controls show current values without waiting for the
            // first update event.
            sender.Item_OnUpdateData();
        }

        public ILaserParam<double> PEC { get; set; }
        /// <summary>
        /// Setting a non-null control rebuilds pec_mode_dict and the radio buttons; setting null
        /// only stores null and leaves the old buttons in place.
        /// </summary>
        public ILaserControlParam PECControl
        {
            get { return pecControl; }
            set
            {
                pecControl = value;
                if (pecControl != null)
                {
                    pec_mode_dict.Clear();
                    // Keys are the Value strings from EnumStrList and elements are its Key; two
                    // entries with the same Value would make ToDictionary throw.
                    pec_mode_dict = LaserParamHelper.EnumStrList(pecControl.EnumType).ToDictionary(v => v.Value, k => k.Key);
                    Pec_Ctrl_Mode.Items.Clear();
                    foreach (var i in pec_mode_dict)
                    {
                        // The group name joins a prefix with the enum type name, so checking a
                        // button in one group doesn't uncheck buttons in the other two.
                        RadioButton rb = new RadioButton() { GroupName = "pec" + pecControl.EnumType.Name, Content = i.Key };
                        rb.Click += Rb_PEC_Click;
                        Pec_Ctrl_Mode.Items.Add(rb);
                    }
                }
            }
        }
        /// <summary>
        /// Plain auto-property; its range and subscription are set up only through OnPropChanged.
        /// </summary>
        public ILaserParam<double> DutyWidth { set; get; }
        public ILaserControlParam DutyWidthControl
        {
            get { return dutyWidthControl; }
            set
            {
                dutyWidthControl = value;
                if (dutyWidthControl != null)
                {
                    dutywidth_mode_dict.Clear();
                    dutywidth_mode_dict = LaserParamHelper.EnumStrList(dutyWidthControl.EnumType).ToDictionary(v => v.Value, k => k.Key);
                    DutyWidth_Ctrl_Mode.Items.Clear();
                    foreach (var i in dutywidth_mode_dict)
                    {
                        RadioButton rb = new RadioButton() { GroupName = "dutywidth" + dutyWidthControl.EnumType.Name, Content = i.Key };
                        rb.Click += Rb_DutyWidth_Click;
                        DutyWidth_Ctrl_Mode.Items.Add(rb);
                    }
                }
            }
        }
        public ILaserParam<Enum> DutyMode
        {
            get { return dutyMode; }
            set
            {
                dutyMode = value;
                if (dutyMode != null)
                {
                    duty_mode_dict.Clear();
                    // Unlike the two control-mode setters, this uses GenericsType, so the buttons
                    // stand for values of the parameter itself rather than a control mode.
                    duty_mode_dict = LaserParamHelper.EnumStrList(dutyMode.GenericsType).ToDictionary(v => v.Value, k => k.Key);
                    Duty_Mode.Items.Clear();
                    foreach (var i in duty_mode_dict)
                    {
                        RadioButton rb = new RadioButton() { GroupName = "dutymode" + dutyMode.GenericsType.Name, Content = i.Key };
                        rb.Click += Rb_DutyMode_Click;
                        Duty_Mode.Items.Add(rb);
                    }
                }
            }
        }
        /// <summary>
        /// The clicked button's caption is the lookup key; captions come from the dictionary keys,
        /// and a failed write is ignored.
        /// </summary>
        private void Rb_PEC_Click(object obj, RoutedEventArgs e)
        {
            RadioButton rb = obj as RadioButton;
            string key = (string)rb.Content;

            if (PECControl != null && pec_mode_dict.ContainsKey(key))
            {
                try
                {
                    PECControl.ControlMode = pec_mode_dict[key];
                }
                catch (Exception)
                {
                }
            }
        }
        private void Rb_DutyWidth_Click(object obj, RoutedEventArgs e)
        {
            RadioButton rb = obj as RadioButton;
            string key = (string)rb.Content;

            if (DutyWidthControl != null && dutywidth_mode_dict.ContainsKey(key))
            {
                try
                {
                    DutyWidthControl.ControlMode = dutywidth_mode_dict[key];
                }
                catch (Exception)
                {
                }
            }
        }
        private void Rb_DutyMode_Click(object obj, RoutedEventArgs e)
        {
            RadioButton rb = obj as RadioButton;
            string key = (string)rb.Content;

            if (DutyMode != null)
            {
                if (duty_mode_dict.ContainsKey(key))
                {
                    try
                    {
                        // Unlike the other two groups, this writes Param, the duty mode value
                        // itself.
                        DutyMode.Param = duty_mode_dict[key];
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Runs the action synchronously on the UI thread at Send priority, so it can be called
        /// from whichever thread raised OnUpdate; any exception, from the invoke or from the
        /// action, is discarded.
        /// </summary>
        private void DispatcherWrapper(Action action)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    action.Invoke();
                }), System.Windows.Threading.DispatcherPriority.Send);
            }
            catch
            {
            }
        }
        private void Item_OnUpdateData()
        {
            // CanGetValue is false while a numeric box has focus. The value is read on the calling
            // thread and only the control assignment is marshalled; negative readings are skipped,
            // leaving the old number shown.
            if (PEC != null && PEC.CanGetValue)
            {
                var value = PEC.Param;
                DispatcherWrapper(() => { if (value >= 0) pecInput.Value = value; });
            }
            // The mode is read only when CanSetControlMode is true; the button whose caption
            // equals the mode's ToString text is checked.
            if (PECControl != null && PECControl.CanSetControlMode == true)
            {
                Enum mode = PECControl.ControlMode;
                if (mode != null)
                {
                    // One dispatcher call per button; if no caption matches, the current check
                    // stays as it is.
                    foreach (RadioButton rb in Pec_Ctrl_Mode.Items)
                    {
                        DispatcherWrapper(() =>
                        {
                            if ((string)rb.Content == mode.ToString())
                                rb.IsChecked = true;
                        });
                    }
                }
            }
            if (DutyWidth != null && DutyWidth.CanGetValue)
            {
                var value = DutyWidth.Param;
                DispatcherWrapper(() => { if (value >= 0) dutyWidthInput.Value = value; });
            }
            if (DutyWidthControl != null && DutyWidthControl.CanSetControlMode == true)
            {
                Enum mode = DutyWidthControl.ControlMode;
                if (mode != null)
                {
                    foreach (RadioButton rb in DutyWidth_Ctrl_Mode.Items)
                    {
                        DispatcherWrapper(() =>
                        {
                            if ((string)rb.Content == mode.ToString())
                                rb.IsChecked = true;
                        });
                    }
                }
            }
            // Duty mode buttons are matched against Param, the current enum value, by its ToString
            // text.
            if (DutyMode != null)
            {
                if (DutyMode.CanGetValue)
                {
                    var value = DutyMode.Param;
                    if (value != null)
                    {
                        foreach (RadioButton rb in Duty_Mode.Items)
                        {
                            DispatcherWrapper(() =>
                            {
                                if ((string)rb.Content == value.ToString())
                                    rb.IsChecked = true;
                            });
                        }
                    }
                }
            }
            else
            {
                // Without a DutyMode parameter the group is hidden instead of filled; Hidden keeps
                // its layout space.
                DispatcherWrapper(() => Duty_Mode.Visibility = Visibility.Hidden);
            }
        }

        private void Value_GotFocus(object sender, RoutedEventArgs e)
        {
            // Bumping the counter cancels any pending resume from an earlier LostFocus. Reading
            // stops on both parameters, not only the one behind the focused box.
            focusVersion++;
            if (DutyWidth != null) DutyWidth.CanGetValue = false;
            if (PEC != null) PEC.CanGetValue = false;
        }

        private async void Value_LostFocus(object sender, RoutedEventArgs e)
        {
            // The count is captured before the delay so the check after it can detect a newer
            // focus.
            int version = focusVersion;
            if (DutyWidth != null)
            {
                // The ranges are re-read from the parameters because their limits may have changed
                // since OnPropChanged.
                dutyWidthInput.Maximum = DutyWidth.MaxValue;
                dutyWidthInput.Minimum = DutyWidth.MinValue;
            }
            if (PEC != null)
            {
                pecInput.Maximum = PEC.MaxValue;
                pecInput.Minimum = PEC.MinValue;
            }
            // Example: leaving the PEC box at count 3 and entering the width box within the second
            // makes the count 4, so this call returns and reading stays off until that box loses
            // focus.
            await Task.Delay(1000);
            if (version != focusVersion) return;
            if (DutyWidth != null) DutyWidth.CanGetValue = true;
            if (PEC != null) PEC.CanGetValue = true;
        }
    }
}
