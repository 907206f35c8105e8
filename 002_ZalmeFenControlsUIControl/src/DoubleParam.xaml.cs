/*
 * Binds a laser object to an editor for one double-valued parameter, with optional control-mode
 * radio buttons. Setting LaserProp moves the OnUpdate subscription to the new object. It stores
 * the object in Param and/or ControlParam, depending on which interfaces it implements, and
 * refreshes the view; every later OnUpdate runs Item_OnUpdateData again. The send button writes
 * the edited number back to Param.Param. While the editor has focus, Param.CanGetValue is cleared
 * so refreshes stop overwriting what the user types, and it is set again one second after focus
 * leaves unless focus came back in the meantime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// DoubleParam.xaml 的交互逻辑
    /// </summary>
    public partial class DoubleParam : UserControl
    {
        public DoubleParam()
        {
            InitializeComponent();
            send.Click += Send_Click;
        }
        ~DoubleParam()
        {
            send.Click -= Send_Click;
        }

        /// <summary>
        /// Copies the editor's current value into the parameter. Nothing happens while no parameter
        /// is set, and any exception from the write is swallowed, so a rejected value produces no
        /// message.
        /// </summary>
        private void Send_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (null != Param)
                {
                    Param.Param = value.Value;
                }
            }
            catch (Exception ex)
            {

            }
        }

        public string PropName
        {
            get { return (string)GetValue(PropNameProperty); }
            set { SetValue(PropNameProperty, value); }
        }

        /// <summary>
        /// Defaults to the empty string. Each change is copied into the paramName text block, and
        /// the current name is also read as the prefix of the radio-button group names when the
        /// ControlParam setter builds the buttons.
        /// </summary>
        public static readonly DependencyProperty PropNameProperty
            = DependencyProperty.Register("PropName", typeof(string), typeof(DoubleParam), new PropertyMetadata("", OnPropnameChanged));

        private static void OnPropnameChanged(DependencyObject d,
              DependencyPropertyChangedEventArgs e)
        {
            DoubleParam feed = d as DoubleParam;
            feed.paramName.Text = e.NewValue as string;
        }
        public ILaserObject LaserProp
        {
            get { return (ILaserObject)GetValue(LaserPropProperty); }
            set { SetValue(LaserPropProperty, value); }
        }

        public static readonly DependencyProperty LaserPropProperty
            = DependencyProperty.Register("LaserProp", typeof(ILaserObject), typeof(DoubleParam), new
                                              PropertyMetadata(null, OnPropChanged));

        /// <summary>
        /// The handler is removed from the previous object first. Removing a handler that is not
        /// subscribed has no effect, so removing it both here and through the stored param is
        /// harmless when they are the same instance.
        /// </summary>
        private static void OnPropChanged(DependencyObject d,
             DependencyPropertyChangedEventArgs e)
        {
            DoubleParam feed = d as DoubleParam;

            ILaserObject oldObject = e.OldValue as ILaserObject;
            if (oldObject != null)
                oldObject.OnUpdate -= feed.Item_OnUpdateData;
            // When the new value is not an ILaserParam<Double>, Param keeps its earlier value.
            // When it is one, the editor's range is taken from its MinValue and MaxValue.
            ILaserParam<Double> param = e.NewValue as ILaserParam<Double>;
            if (param != null)
            {
                if (feed.param != null)
                    feed.param.OnUpdate -= feed.Item_OnUpdateData;
                feed.Param = param;
                feed.value.Minimum = feed.Param.MinValue;
                feed.value.Maximum = feed.Param.MaxValue;
            }

            ILaserControlParam contrlParam = e.NewValue as ILaserControlParam;
            if (contrlParam != null)
            {
                if (feed.controlParam != null)
                    feed.controlParam.OnUpdate -= feed.Item_OnUpdateData;
                feed.ControlParam = contrlParam;
            }

            // Subscribes once per new object, even when it implements both parameter interfaces,
            // so each OnUpdate calls Item_OnUpdateData only once.
            ILaserObject laserObject = e.NewValue as ILaserObject;
            if (laserObject != null)
                laserObject.OnUpdate += feed.Item_OnUpdateData;

            // Refreshes immediately so the control shows the new object's state without waiting
            // for its first OnUpdate.
            feed.Item_OnUpdateData();
        }

        private ILaserParam<Double> param;
        /// <summary>
        /// Incremented on each focus gain. A pending LostFocus continuation compares its captured
        /// copy against this to tell whether focus returned during the delay.
        /// </summary>
        private int focusVersion;
        public ILaserParam<Double> Param
        {
            get { return param; }
            set
            {
                param = value;
            }
        }

        private ILaserControlParam controlParam;
        public ILaserControlParam ControlParam
        {
            get { return controlParam; }
            set
            {
                controlParam = value;

                // The dictionary maps each displayed string to its enum value, and ToDictionary
                // throws if two members share a display string. Each button's Content is that
                // string, which Rb_ctrl_Click looks up again to get the enum value.
                ctrl_mode_dict.Clear();
                ctrl_mode_dict = LaserParamHelper.EnumStrList(controlParam.EnumType).ToDictionary(v => v.Value, k => k.Key);
                Ctrl_Mode.Items.Clear();
                foreach (var item in ctrl_mode_dict)
                {
                    // The group name is PropName plus the enum type name. Two controls on one
                    // window showing the same enum therefore keep separate exclusive groups as
                    // long as their PropName differs.
                    var rb = new System.Windows.Controls.RadioButton
                    {
                        GroupName = this.PropName + controlParam.EnumType.Name,
                        Content = item.Key
                    };
                    rb.Click += Rb_ctrl_Click;
                    (Ctrl_Mode as System.Windows.Controls.ItemsControl).Items.Add(rb);
                }

                if (controlParam.CanSetControlMode)
                {
                    DispatcherWrapper(() => controlMode.Visibility = Visibility.Visible);
                }
                else
                {
                    DispatcherWrapper(() => controlMode.Visibility = Visibility.Collapsed);
                }
            }
        }
        Dictionary<String, Enum> ctrl_mode_dict = new Dictionary<string, Enum>();

        private void Rb_ctrl_Click(object obj, RoutedEventArgs e)
        {
            RadioButton rb = obj as RadioButton;
            string content = (string)rb.Content;
            if (ctrl_mode_dict.ContainsKey(content))
            {
                // Writes the selected mode, then refreshes so the buttons and editor show what the
                // object now reports.
                ControlParam.ControlMode = ctrl_mode_dict[content];
                Item_OnUpdateData();
            }

        }

        /// <summary>
        /// Runs the action synchronously on this control's dispatcher at Send, the highest
        /// priority, so the caller continues only after the UI change is done. Exceptions from the
        /// action or the dispatch are swallowed.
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
            catch (Exception ex)
            {
            }
        }

        private void Item_OnUpdateData()
        {
            if (null != Param)
            {
                DispatcherWrapper(() =>
                {
                    if (Param.CanGetValue)
                    {
                        // Negative readings are not shown. For example, a reading of -1 leaves the
                        // previously displayed number in place.
                        if (Param.Param >= 0)
                            this.value.Value = Param.Param;
                    }

                    // The range is reapplied on every refresh so the editor follows the current
                    // MinValue and MaxValue. For a read-only parameter, Hidden keeps the send
                    // button's layout space while making it invisible.
                    if (Param.CanSetValue)
                    {
                        this.value.Minimum = Param.MinValue;
                        this.value.Maximum = Param.MaxValue;
                        send.Visibility = Visibility.Visible;
                        this.value.IsEnabled = true;
                    }
                    else
                    {
                        send.Visibility = Visibility.Hidden;
                        this.value.IsEnabled = false;
                    }
                    // The control mode is read from Param itself, cast to ILaserControlParam, not
                    // from the ControlParam field. A button is checked only when its text equals
                    // the mode's ToString() result, and WPF unchecks the other buttons in the same
                    // group.
                    ILaserControlParam contrlParam = Param as ILaserControlParam;
                    if (null != contrlParam && contrlParam.CanSetControlMode)
                    {
                        var mode = contrlParam.ControlMode;
                        if (mode != null)
                        {
                            foreach (System.Windows.Controls.RadioButton rb in Ctrl_Mode.Items)
                                if ((string)rb.Content == mode.ToString())
                                    rb.IsChecked = true;
                        }
                        controlMode.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        controlMode.Visibility = Visibility.Collapsed;
                    }
                });
            }

        }

        private void Value_GotFocus(object sender, RoutedEventArgs e)
        {
            // Stops refreshes from overwriting the number being edited, because Item_OnUpdateData
            // shows a reading only while CanGetValue is true.
            focusVersion++;
            if (Param != null) Param.CanGetValue = false;
        }

        private async void Value_LostFocus(object sender, RoutedEventArgs e)
        {
            // The version is captured before the delay. For example, if focus leaves at 0 s
            // (version 3) and returns at 0.4 s (version 4), then after the one-second wait 3 != 4,
            // and CanGetValue stays false for the new editing session.
            int version = focusVersion;
            if (Param == null) return;
            // The range is reapplied when leaving the editor so it matches the parameter's current
            // limits.
            value.Maximum = Param.MaxValue;
            value.Minimum = Param.MinValue;
            await Task.Delay(1000);
            if (version != focusVersion) return;
            Param.CanGetValue = true;
        }
    }
}
