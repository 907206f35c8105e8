/*
 * Binds a laser object to a set of radio buttons for one enum-valued parameter, plus optional
 * control-mode buttons. Setting LaserProp moves the OnUpdate subscription to the new object and
 * passes it to Param if it is an ILaserParam<Enum> and to ControlParam if it is an
 * ILaserControlParam, then refreshes. Each setter rebuilds its buttons from the enum's members,
 * keyed by display string, and clicking a button looks that string up and writes the enum value
 * back. Refreshes check the button whose text equals the current value's ToString(), and they
 * enable or hide the groups according to the object's capabilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// EnumParam.xaml 的交互逻辑
    /// </summary>
    public partial class EnumParam : UserControl
    {
        public EnumParam()
        {
            InitializeComponent();
        }
        ~EnumParam()
        {

        }

        public string PropName
        {
            get { return (string)GetValue(PropNameProperty); }
            set { SetValue(PropNameProperty, value); }
        }

        /// <summary>
        /// Defaults to the empty string. The value is shown in paramName and is read as the prefix
        /// of the group names only when buttons are built, so it must already be set when LaserProp
        /// arrives for that grouping to use it.
        /// </summary>
        public static readonly DependencyProperty PropNameProperty
            = DependencyProperty.Register("PropName", typeof(string), typeof(EnumParam), new PropertyMetadata("", OnPropnameChanged));

        private static void OnPropnameChanged(DependencyObject d,
              DependencyPropertyChangedEventArgs e)
        {
            EnumParam feed = d as EnumParam;
            feed.paramName.Text = e.NewValue as string;
        }




        public ILaserObject LaserProp
        {
            get { return (ILaserObject)GetValue(LaserPropProperty); }
            set { SetValue(LaserPropProperty, value); }
        }

        public static readonly DependencyProperty LaserPropProperty
            = DependencyProperty.Register("LaserProp", typeof(ILaserObject), typeof(EnumParam), new
                                              PropertyMetadata(null, OnPropChanged));

        private static void OnPropChanged(DependencyObject d,
             DependencyPropertyChangedEventArgs e)
        {
            EnumParam feed = d as EnumParam;

            

            // The handler is removed from the old object first. Removing it again through param or
            // controlParam has no effect when they are the same instance.
            ILaserObject oldObject = e.OldValue as ILaserObject;
            if (oldObject != null)
                oldObject.OnUpdate -= feed.Item_OnUpdateData;
            ILaserParam<Enum> param = e.NewValue as ILaserParam<Enum>;
            if (param != null)
            {
                if (feed.param != null)
                    feed.param.OnUpdate -= feed.Item_OnUpdateData;
                feed.Param = param;

            }

            ILaserControlParam contrlParam = e.NewValue as ILaserControlParam;
            if (contrlParam != null)
            {
                if (feed.controlParam != null)
                    feed.controlParam.OnUpdate -= feed.Item_OnUpdateData;
                feed.ControlParam = contrlParam;
            }

            // One subscription per new object, however many of the two interfaces it implements.
            ILaserObject laserObject = e.NewValue as ILaserObject;
            if (laserObject != null)
                laserObject.OnUpdate += feed.Item_OnUpdateData;
            // The immediate refresh shows the new state without waiting for an OnUpdate.
            feed.Item_OnUpdateData();


        }

        private ILaserParam<Enum> param;
        public ILaserParam<Enum> Param
        {
            get { return param; }
            set
            {
                param = value;

                // mode_dict maps each display string to its enum value for the parameter's
                // GenericsType. ToDictionary throws if two members share a display string.
                mode_dict.Clear();
                mode_dict = LaserParamHelper.EnumStrList(param.GenericsType).ToDictionary(v => v.Value, k => k.Key);
                // Rb_Click is detached from the old buttons before they are removed, so a
                // discarded button keeps no handler pointing into this control.
                foreach (System.Windows.Controls.RadioButton rb in Mode.Items)
                {
                    rb.Click -= Rb_Click;
                }
                Mode.Items.Clear();
                foreach (var item in mode_dict)
                {
                    // The group name is PropName plus the enum type name, which keeps the groups
                    // of controls with different PropName values apart.
                    var rb = new System.Windows.Controls.RadioButton
                    {
                        GroupName = this.PropName + param.GenericsType.Name,
                        Content = item.Key
                    };
                    rb.Click += Rb_Click;
                    (Mode as System.Windows.Controls.ItemsControl).Items.Add(rb);
                }
            }
        }

        private ILaserControlParam controlParam;
        public ILaserControlParam ControlParam
        {
            get { return controlParam; }
            set
            {
                controlParam = value;

                ctrl_mode_dict.Clear();
                ctrl_mode_dict = LaserParamHelper.EnumStrList(controlParam.EnumType).ToDictionary(v => v.Value, k => k.Key);
                Ctrl_Mode.Items.Clear();
                foreach (var item in ctrl_mode_dict)
                {
                    var rb = new System.Windows.Controls.RadioButton
                    {
                        GroupName = this.PropName + controlParam.EnumType.Name,
                        Content = item.Key
                    };
                    rb.Click += Rb_ctrl_Click;
                    (Ctrl_Mode as System.Windows.Controls.ItemsControl).Items.Add(rb);
                }

                // Visibility follows CanSetControlMode here, and Item_OnUpdateData sets it again
                // on each refresh.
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

        Dictionary<String, Enum> mode_dict = new Dictionary<string, Enum>();
        Dictionary<String, Enum> ctrl_mode_dict = new Dictionary<string, Enum>();

        /// <summary>
        /// Writes the chosen control mode and swallows any exception. No refresh follows here; the
        /// mode buttons are next synced on the object's OnUpdate.
        /// </summary>
        private void Rb_ctrl_Click(object obj, RoutedEventArgs e)
        {
            try
            {
                RadioButton rb = obj as RadioButton;
                string content = (string)rb.Content;
                if (ctrl_mode_dict.ContainsKey(content))
                {
                    ControlParam.ControlMode = ctrl_mode_dict[content];
                }
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Looks up the clicked button's text and writes the matching enum value to Param.Param.
        /// Text that is not in mode_dict does nothing, and a failed write is swallowed.
        /// </summary>
        private void Rb_Click(object obj, RoutedEventArgs e)
        {
            RadioButton rb = obj as RadioButton;
            string content = (string)rb.Content;

            if (mode_dict.ContainsKey(content))
            {
                try
                {
                    Param.Param = mode_dict[content];
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Runs the action synchronously at Send priority on this control's dispatcher and swallows
        /// any exception.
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
                // While CanGetValue is false, or when the value is null, no button is checked, so
                // the previous selection stays.
                if (Param.CanGetValue)
                {
                    // The value is read on the calling thread; only the captured value is passed
                    // to the dispatcher.
                    var param = Param.Param;
                    if (param != null)
                    {
                        // The buttons are enumerated and compared inside one dispatcher call.
                        DispatcherWrapper(() =>
                        {
                            // Matching is by text. A button is checked when its Content equals
                            // param.ToString(), and WPF unchecks the rest of its group; if no
                            // display string equals ToString(), no button is checked.
                            foreach (System.Windows.Controls.RadioButton rb in Mode.Items)
                                if ((string)rb.Content == param.ToString())
                                    rb.IsChecked = true;
                        });
                    }
                }

                // A read-only parameter disables the whole button group but leaves it visible.
                if (Param.CanSetValue)
                {
                    DispatcherWrapper(() => Mode.IsEnabled = true);
                }
                else
                {
                    DispatcherWrapper(() => Mode.IsEnabled = false);
                }


            }
            // Control mode is handled separately from Param, so an object that implements only
            // ILaserControlParam still refreshes its mode buttons.
            if (null != ControlParam)
            {
                if (ControlParam.CanSetControlMode)
                {
                    var mode = ControlParam.ControlMode;
                    if (mode != null)
                    {
                        DispatcherWrapper(() =>
                        {
                            foreach (System.Windows.Controls.RadioButton rb in Ctrl_Mode.Items)
                                if ((string)rb.Content == mode.ToString())
                                    rb.IsChecked = true;
                        });
                    }
                    DispatcherWrapper(() => controlMode.Visibility = Visibility.Visible);
                }
                else
                {
                    DispatcherWrapper(() => controlMode.Visibility = Visibility.Collapsed);
                }


            }


        }
    }
}
