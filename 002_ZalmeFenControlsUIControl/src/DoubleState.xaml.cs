/*
 * Shows a read-only double value from an ILaserState<Double>. LaserProp hands the new object to
 * State, whose setter moves the OnUpdate subscription from the old state to the new one and
 * refreshes at once. Each refresh reads the value on the calling thread and pushes it to the
 * display through the UI dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// DoubleState.xaml 的交互逻辑
    /// </summary>
    public partial class DoubleState : UserControl
    {
        public DoubleState()
        {
            InitializeComponent();
        }

        public string PropName
        {
            get { return (string)GetValue(PropNameProperty); }
            set { SetValue(PropNameProperty, value); }
        }

        /// <summary>
        /// Defaults to the empty string; each change is copied into the paramName text block.
        /// </summary>
        public static readonly DependencyProperty PropNameProperty
            = DependencyProperty.Register("PropName", typeof(string), typeof(DoubleState), new PropertyMetadata("", OnPropnameChanged));

        private static void OnPropnameChanged(DependencyObject d,
              DependencyPropertyChangedEventArgs e)
        {
            DoubleState feed = d as DoubleState;
            feed.paramName.Text = e.NewValue as string;
        }
        public ILaserState<Double> LaserProp
        {
            get { return (ILaserState<Double>)GetValue(LaserPropProperty); }
            set { SetValue(LaserPropProperty, value); }
        }

        public static readonly DependencyProperty LaserPropProperty
            = DependencyProperty.Register("LaserProp", typeof(ILaserState<Double>), typeof(DoubleState), new
                                              PropertyMetadata(null, OnPropChanged));

        private static void OnPropChanged(DependencyObject d,
             DependencyPropertyChangedEventArgs e)
        {
            DoubleState feed = d as DoubleState;

            feed.State = e.NewValue as ILaserState<Double>;
            
        }
        private ILaserState<Double> state;
        public ILaserState<Double> State
        {
            get { return state; }
            set
            {
                // Removing the handler from the old state first keeps a replaced object from
                // updating this control.
                if (null != state)
                    state.OnUpdate -= Item_OnUpdateData;

                state = value;
                if (null != state)
                    state.OnUpdate += Item_OnUpdateData;
                // Also runs when the new state is null; in that case the refresh changes nothing
                // and the last shown value remains.
                Item_OnUpdateData();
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
            // The value is read before dispatching, so only the captured number reaches the UI
            // thread. Negative values such as -2 are skipped and the previous display is kept.
            if (null != State && State.CanGetValue)
            {
                var val = State.State;
                if (val >= 0)
                    DispatcherWrapper(() => this.value.Value = val);
            }

        }
    }
}
