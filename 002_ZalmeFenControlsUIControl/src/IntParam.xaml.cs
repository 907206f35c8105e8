/*
 * A WPF panel that shows and edits one integer laser parameter, and can also show a set of
 * control-mode radio buttons. Binding LaserProp runs OnPropChanged, which detaches the old update
 * handler and stores the new object as Param and/or ControlParam, depending on which interfaces it
 * implements. It then subscribes to OnUpdate and refreshes the panel at once. Item_OnUpdateData
 * reads the device objects and writes to the UI through DispatcherWrapper. The send button and
 * radio buttons write back to the device. The focus handlers pause reading while the user edits,
 * and focusVersion ensures that only the latest focus loss turns reading back on.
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
using System.Windows.Input;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// IntParam.xaml 的交互逻辑
    /// </summary>
    public partial class IntParam : UserControl
    {
        public IntParam()
        {
            InitializeComponent();

            send.Click += new RoutedEventHandler(Send_Click);
        }
        ~IntParam()
        {
            send.Click -= new RoutedEventHandler(Send_Click);
        }

        /// <summary>
        /// Maps each radio button's text to its enum value. The ControlParam setter rebuilds it,
        /// and Rb_ctrl_Click reads it.
        /// </summary>
        private Dictionary<string, Enum> ctrl_mode_dict = new Dictionary<string, System.Enum>();
        private void Send_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Param != null)
                {
                    // Any exception from the cast or from the device setter is discarded, so the
                    // user sees no sign that a write failed.
                    Param.Param = (int)value.Value;
                }
            }
            catch (Exception)
            {
 
            } 
        }

        public string PropName
        {
            get { return (string)GetValue(PropNameProperty); }
            set { SetValue(PropNameProperty, value); }
        }
        public static readonly DependencyProperty PropNameProperty = DependencyProperty.Register("PropName", typeof(string), typeof(IntParam),
           new PropertyMetadata("", new PropertyChangedCallback(OnPropnameChanged)));
        private static void OnPropnameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntParam user = d as IntParam;
            // The label follows PropName, and with the default metadata it starts empty. PropName
            // also becomes part of the radio group name in the ControlParam setter.
            user.paramName.Text = e.NewValue as string;
        }
       
        public ILaserObject LaserProp
        {
            get { return (ILaserObject)GetValue(LaserPropProperty); }
            set { SetValue(LaserPropProperty, value); }
        }
        public static readonly DependencyProperty LaserPropProperty = DependencyProperty.Register("LaserProp", typeof(ILaserObject), typeof(IntParam),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropChanged)));

        private static void OnPropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntParam user = d as IntParam;
            // The old object is detached through its ILaserObject event before the new one is
            // examined, so a rebind does not leave the handler attached twice.
            if (e.OldValue is ILaserObject oldObject)
                oldObject.OnUpdate -= user.Item_OnUpdateData;
            // One object may implement both ILaserParam<int> and ILaserControlParam, in which case
            // both branches run and both fields are set.
            if (e.NewValue is ILaserParam<int>)
            {
                if (user.param!=null)
                {
                    user.param.OnUpdate -= user.Item_OnUpdateData;
                }
                
                user.Param = e.NewValue as ILaserParam<int>;
                // The spinner takes its limits from the parameter at bind time. Item_OnUpdateData
                // refreshes them later, but only while the parameter is writable.
                user.value.Minimum = user.Param.MinValue;
                user.value.Maximum = user.Param.MaxValue;               
            }
            if (e.NewValue is ILaserControlParam)
            {
                if (user.ControlParam != null)
                {
                    user.ControlParam.OnUpdate -= user.Item_OnUpdateData;
                }
                
                user.ControlParam = e.NewValue as ILaserControlParam;
            }
            if (e.NewValue is ILaserObject laserObject)
            {
                // The subscription is made after Param and ControlParam are assigned, so the first
                // update event already sees the new objects.
                laserObject.OnUpdate += user.Item_OnUpdateData;
            }
            // This refreshes straight away, so the panel shows the new object's state without
            // waiting for its first OnUpdate.
            user.Item_OnUpdateData(); 
        }

        private ILaserParam<int> param;
        /// <summary>
        /// Incremented on every focus gain. A pending Value_LostFocus compares its captured copy
        /// with this value to decide whether it is still the latest.
        /// </summary>
        private int focusVersion;
        private ILaserControlParam controlParam;
        public ILaserParam<int> Param
        {
            get { return param; }
            set
            {
                param = value;
            }
        }

        public ILaserControlParam ControlParam
        {
            get { return controlParam; }
            set
            {
                controlParam = value;
                ctrl_mode_dict.Clear();
                // This inverts the helper's pairs: each pair's Value string becomes the key and
                // its Key enum becomes the stored value. ToDictionary throws if two entries share
                // the same string.
                ctrl_mode_dict = LaserParamHelper.EnumStrList(controlParam.EnumType).ToDictionary(v => v.Value, k => k.Key);
                Ctrl_Mode.Items.Clear();
                foreach (var cm in ctrl_mode_dict)
                {
                    RadioButton rb = new RadioButton();
                    // The group name joins PropName and the enum type name. For example, "Freq"
                    // and "Mode" give "FreqMode", which keeps this panel's buttons mutually
                    // exclusive apart from panels with another name.
                    rb.GroupName = this.PropName + controlParam.EnumType.Name;
                    rb.Content = cm.Key;                    
                    rb.Click += new RoutedEventHandler(Rb_ctrl_Click);
                    this.Ctrl_Mode.Items.Add(rb);
                }
               
                if (ControlParam != null && ControlParam != null && controlParam.CanSetControlMode)
                {                  
                    DispatcherWrapper(() => this.controlMode.Visibility = Visibility.Visible);
                }
                else
                {
                    DispatcherWrapper(() => this.controlMode.Visibility = Visibility.Collapsed);
                }
            }
        }

        /// <summary>
        /// Clicking sends the mapped enum to ControlMode. Text that is not in the dictionary is
        /// ignored, and exceptions from the setter are discarded.
        /// </summary>
        private void Rb_ctrl_Click(object obj, RoutedEventArgs e)
        {
            try
            {
                RadioButton rb = obj as RadioButton;
                string name = (string)rb.Content;
                if (ControlParam!=null)
                {
                    if (ctrl_mode_dict.ContainsKey(name))
                    {
                        ControlParam.ControlMode = ctrl_mode_dict[name];
                    }
                }
            }
            catch (Exception)
            {
 
            }
            
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the caller until the action has run on the UI thread at Send
        /// priority. Any exception, including one thrown by the action itself, is dropped.
        /// </summary>
        private void DispatcherWrapper(Action action)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    action.Invoke();
                }, System.Windows.Threading.DispatcherPriority.Send);
            }
            catch
            {
                return;
            }
        }
        private void Item_OnUpdateData()
        {
            if (Param != null)
            {
                if (Param.CanGetValue)
                {
                    // The value is read on the caller's thread, outside the dispatcher, and only
                    // the UI assignment is marshalled.
                    int p = Param.Param;
                    // Negative readings are skipped. For example, a reading of -1 leaves the
                    // previously shown number in place.
                    if (p >= 0) DispatcherWrapper(() => this.value.Value = p);
                }

                if (Param.CanSetValue)
                {
                    DispatcherWrapper(() =>
                    {
                        this.value.Minimum = Param.MinValue;
                        this.value.Maximum = Param.MaxValue;
               
                        this.send.Visibility = Visibility.Visible;
                        this.value.IsEnabled = true;
                    });
                }
                else
                {
                    DispatcherWrapper(() =>
                    {
                        // Hidden keeps the button's layout space, so the row does not shift when
                        // writability changes.
                        this.send.Visibility = Visibility.Hidden;
                        this.value.IsEnabled = false;
                    });
                }
                if (ControlParam != null && ControlParam.CanSetControlMode)
                {
                    var mode = ControlParam.ControlMode;
                    if (mode!=null)
                    {
                        foreach (RadioButton rb in Ctrl_Mode.Items)
                        {
                            DispatcherWrapper(() =>
                            {
                                // A button is checked only when its text equals mode.ToString(),
                                // so the matching depends on the helper's text matching the enum's
                                // ToString form.
                                if ((string)rb.Content == mode.ToString()) rb.IsChecked = true;
                            });
                        }                        
                    }
                    DispatcherWrapper(() => controlMode.Visibility = Visibility.Visible);
                }
                else
                {
                    DispatcherWrapper(() => controlMode.Visibility = Visibility.Collapsed);
                }
            }
        }

        private void Value_GotFocus(object sender, RoutedEventArgs e)
        {
            // Turning off CanGetValue makes Item_OnUpdateData skip its read, so device updates do
            // not overwrite the spinner while it has focus.
            focusVersion++;
            if (Param != null)
            {
                Param.CanGetValue = false;
            }
        }

        /// <summary>
        /// Reading resumes one second after focus is lost, but only if no new focus arrived in the
        /// meantime. For example, losing focus at version 3 and regaining it within the second
        /// raises focusVersion to 4, and this call then returns without re-enabling reading.
        /// </summary>
        private async void Value_LostFocus(object sender, RoutedEventArgs e)
        {
            int version = focusVersion;
            if (Param == null) return;
            this.value.Maximum = Param.MaxValue;
            this.value.Minimum = Param.MinValue;
            await Task.Delay(1000);
            if (version != focusVersion) return;
            Param.CanGetValue = true;
        }
    }
}
