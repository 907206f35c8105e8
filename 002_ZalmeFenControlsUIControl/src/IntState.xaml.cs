/*
 * A read-only WPF panel that shows an integer laser state with a label. Binding LaserProp passes
 * the object to the State setter, which moves the OnUpdate subscription from the old state to the
 * new one, clears the handlers on the named event and refreshes the display. Item_OnUpdateData
 * reads State.State and writes it to the display through DispatcherWrapper, which runs
 * synchronously on the UI thread at Send priority and discards exceptions.
 */
using ZallavoControl.Controls;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// IntState.xaml 的交互逻辑
    /// </summary>
    public partial class IntState : UserControl
    {
        public IntState()
        {
            InitializeComponent();
        }

        public string PropName
        {
            get { return (string)GetValue(PropNameProperty); }
            set { SetValue(PropNameProperty, value); }
        }
        public static readonly DependencyProperty PropNameProperty = DependencyProperty.Register("PropName", typeof(string), typeof(IntState),
           new PropertyMetadata("", new PropertyChangedCallback(OnPropnameChanged)));
        private static void OnPropnameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntState user = d as IntState;
            user.paramName.Text = e.NewValue as string;
        }

        public ILaserState<int> LaserProp
        {
            get { return (ILaserState<int>)GetValue(LaserPropProperty); }
            set { SetValue(LaserPropProperty, value); }
        }
        public static readonly DependencyProperty LaserPropProperty = DependencyProperty.Register("LaserProp", typeof(ILaserState<int>), typeof(IntState),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropChanged)));

        private static void OnPropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntState user = d as IntState;
            // A value that is not an ILaserState<int> arrives as null, which detaches the panel
            // from the old state.
            user.State = e.NewValue as ILaserState<int>;
        }

        private ILaserState<int> state;
        public ILaserState<int> State
        {
            get { return state; }
            set
            {
                if (state!=null)
                {
                    state.OnUpdate -= Item_OnUpdateData;
                }
                state = value;
                // Clears every handler on OnUpdateState before subscribing, so other listeners on
                // that event are dropped when this panel binds; a null state leaves the panel
                // unsubscribed.
                if (state != null)
                {
                    ReflectHelper.ClearAllEvents(state, "OnUpdateState");
                    state.OnUpdate += new Action(Item_OnUpdateData);
                }
                // With a null state this call does nothing, so the last shown number stays on
                // screen.
                Item_OnUpdateData();
            }
        }

        /// <summary>
        /// Invoke blocks until the action has run on the UI thread, and any exception is swallowed.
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
            if (State!=null && State.CanGetValue)
            {
                // The state is read on the caller's thread, and only when CanGetValue allows it.
                int p = State.State;
                // Negative readings are skipped, so a reading of -1 keeps the previous value on
                // screen.
                if (p >= 0) DispatcherWrapper(() => this.value.Value = p);
            }

        }
        
    }
}
