/*
 * A WPF panel that shows and edits the Power value of a bound IntLaserPower. Binding LaserProp
 * passes the object to the Param setter, which moves the OnUpdate subscription from the old object
 * to the new one and refreshes at once. OnPropChanged then copies the Power limits into the
 * spinner. Item_OnUpdateData shows Power.Param when it is readable and enables the spinner
 * according to CanSetValue, and the send button writes the spinner value back. All UI writes go
 * through DispatcherWrapper, which runs them synchronously at Send priority and discards
 * exceptions.
 */
using ZallavoControl.Controls;
using ZalmeFen.Device.GeneralLaser;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// IntPower.xaml 的交互逻辑
    /// </summary>
    public partial class IntPower : UserControl
    {
        public IntPower()
        {
            InitializeComponent();
            send.Click += new RoutedEventHandler(Send_Click);
        }
        private Dictionary<string, Enum> ctrl_mode_dict = new Dictionary<string, System.Enum>();
        /// <summary>
        /// There is no try/catch here, so an exception from the Power setter reaches the click
        /// dispatch.
        /// </summary>
        private void Send_Click(object sender, RoutedEventArgs e)
        {
            if (Param != null)
            {
                Param.Power.Param = value.Value;
            }            
        }

        public string PropName
        {
            get { return (string)GetValue(PropNameProperty); }
            set { SetValue(PropNameProperty, value); }
        }
        public static readonly DependencyProperty PropNameProperty = DependencyProperty.Register("PropName", typeof(string), typeof(IntPower),
           new PropertyMetadata("", new PropertyChangedCallback(OnPropnameChanged)));
        private static void OnPropnameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntPower user = d as IntPower;
            user.paramName.Text = e.NewValue as string;
        }

        public IntLaserPower LaserProp
        {
            get { return (IntLaserPower)GetValue(LaserPropProperty); }
            set { SetValue(LaserPropProperty, value); }
        }
        public static readonly DependencyProperty LaserPropProperty = DependencyProperty.Register("LaserProp", typeof(IntLaserPower), typeof(IntPower),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropChanged)));

        private static void OnPropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntPower user = d as IntPower;
            // Binding null unhooks the old power object and leaves the limits as they are.
            user.Param = e.NewValue as IntLaserPower; 
            if (user.Param == null) return;
            // The limits are applied only when binding, and Item_OnUpdateData never changes them
            // afterwards.
            user.value.Minimum = user.Param.Power.MinValue;
            user.value.Maximum = user.Param.Power.MaxValue;
        }

        private IntLaserPower param;
        public IntLaserPower Param
        {
            get { return param; }
            set
            {
                if (param != null)
                {
                    param.OnUpdate -= Item_OnUpdateData;
                }
                param = value;
                if (param == null) return;
                param.OnUpdate += new Action(Item_OnUpdateData);
                // This refreshes at once, so the newly bound value and enabled state appear
                // without waiting for an update event.
                Item_OnUpdateData();
            }
        }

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
                if (Param.Power.CanGetValue)
                {
                    int p = Param.Power.Param;
                    // The check for a negative value runs inside the UI action, so negative
                    // readings leave the shown value unchanged.
                    DispatcherWrapper(() => { if (p >= 0) this.value.Value = p; });
                }

                // Only IsEnabled follows writability. The send button stays visible whether or not
                // the power can be set.
                if (Param.Power.CanSetValue)
                {
                    DispatcherWrapper(() =>
                    {                        
                        this.value.IsEnabled = true;
                    });
                }
                else
                {
                    DispatcherWrapper(() =>
                    {                       
                        this.value.IsEnabled = false;
                    });
                }
 
            }
        }
    }
}
