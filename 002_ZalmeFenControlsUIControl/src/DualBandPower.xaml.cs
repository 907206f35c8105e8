/*
 * Hosts a DualBandLaserPower object. LaserProp passes it to Param, which moves the OnUpdate
 * subscription from the previous object to the new one and then refreshes. Refreshes go through
 * DispatcherWrapper on the UI thread and run only while an object is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// DualBandPower.xaml 的交互逻辑
    /// </summary>
    public partial class DualBandPower : UserControl
    {
        public DualBandPower()
        {
            InitializeComponent();
        }

        public DualBandLaserPower LaserProp
        {
            get { return (DualBandLaserPower)GetValue(LaserPropProperty); }
            set { SetValue(LaserPropProperty, value); }
        }

        public static readonly DependencyProperty LaserPropProperty
            = DependencyProperty.Register("LaserProp", typeof(DualBandLaserPower), typeof(DualBandPower), new
                                              PropertyMetadata(null, OnPropChanged));

        private static void OnPropChanged(DependencyObject d,
             DependencyPropertyChangedEventArgs e)
        {
            DualBandPower feed = d as DualBandPower;


            feed.Param = e.NewValue as DualBandLaserPower;
        }

        private DualBandLaserPower param;
        public DualBandLaserPower Param
        {
            get { return param; }
            set
            {
                // The handler is removed before replacing the object so the old object's updates
                // stop reaching this control. Setting null only removes the handler, and the
                // refresh that follows then does nothing.
                if (null != param)
                    param.OnUpdate -= Item_OnUpdateData;

                param = value;

                if (null != param)
                    param.OnUpdate += Item_OnUpdateData;

                Item_OnUpdateData();
            }
        }

        /// <summary>
        /// Runs the action synchronously at Send priority on this control's dispatcher, blocking
        /// the caller until it finishes; any exception is swallowed.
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
                });

            }

        }
    }
}
