/*
 * Shows a string-valued laser state in a WPF user control: PropName text goes to paramName, and
 * the LaserProp dependency property is forwarded to State. State subscribes to the state's
 * OnUpdate event and writes the latest non-empty State text into value on the UI thread.
 */
namespace ZalmeFen.Controls.UIControl
{
    using ZalmeFen.Device.GeneralLaser.Interface;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// StringState.xaml 的交互逻辑
    /// </summary>
    public partial class StringState : UserControl
    {
        public StringState()
        {
            InitializeComponent();
        }

        #region 依赖属性
        public static readonly DependencyProperty PropNameProperty =
            DependencyProperty.Register
            ("PropName", typeof(string), typeof(StringState), new PropertyMetadata("", OnPropnameChanged));

        public string PropName
        {
            get { return (string)GetValue(PropNameProperty); }
            set { SetValue(PropNameProperty, value); }
        }

        /// <summary>
        /// The property is registered on StringState, so d can be cast to it without a check.
        /// </summary>
        private static void OnPropnameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StringState sr = d as StringState;
            sr.paramName.Text = e.NewValue as string;
        }

        public static readonly DependencyProperty LaserPropProperty =
            DependencyProperty.Register
            ("LaserProp", typeof(ILaserState<string>), typeof(StringState), new PropertyMetadata(null, OnPropChanged));

        public ILaserState<string> LaserProp
        {
            get { return (ILaserState<string>)GetValue(LaserPropProperty); }
            set { SetValue(LaserPropProperty, value); }
        }

        private static void OnPropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StringState sr = d as StringState;
            // Every LaserProp change goes through the State setter, which unsubscribes the old
            // object and subscribes the new one.
            sr.State = e.NewValue as ILaserState<string>;
        }
        #endregion

        ILaserState<string> state;
        public ILaserState<string> State
        {
            get { return state; }
            set
            {
                // Unsubscribing the previous state first stops a replaced state from still
                // updating this control.
                if (state != null) state.OnUpdate -= Item_OnUpdateData;
                state = value;
                if (state == null) return;
                //清理数据
                ReflectHelper.ClearAllEvents(state, "OnUpdateState");
                // Assigning null returns above, so only a non-null state is subscribed here.
                state.OnUpdate += Item_OnUpdateData;
                // Shows the current value at once instead of waiting for the next OnUpdate.
                Item_OnUpdateData();
            }
        }

        /// <summary>
        /// Runs action synchronously on the UI thread at Send priority and discards any exception
        /// it throws.
        /// </summary>
        private void DispatcherWrapper(Action action)
        {
            try
            {
                Dispatcher.Invoke(() => { action(); }, System.Windows.Threading.DispatcherPriority.Send);
            }
            catch { }
        }

        private void Item_OnUpdateData()
        {
            // OnUpdate can be raised on any thread, so reading the state and updating the text
            // both happen through the UI dispatcher.
            this.Dispatcher.Invoke(() =>
            {
                if (State != null)
                {
                    if (State.CanGetValue)
                    {
                        var str = State.State;
                        DispatcherWrapper(() => 
                        {
                            // Empty text is ignored, so the last non-empty value stays on screen.
                            if (str != "") value.Text = str;
                        });
                    }
                }
            }, System.Windows.Threading.DispatcherPriority.Send);
        }
    }
}
