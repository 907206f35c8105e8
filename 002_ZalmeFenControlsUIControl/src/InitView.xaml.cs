/*
 * Code-behind for a motion initialization view that jogs an axis from button press and release
 * events and refreshes the axis move parameters whenever the host window is activated. Every
 * handler reads a MotionInitViewModel from DataContext. A press calls JogStart with true, and a
 * release or an enabled-state change calls it with false; press and release handlers first set the
 * jog acceleration from the jog velocity. Only the positive press checks the commanded position
 * against the maximum before moving.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZallavoControl.Language;
using ZalmeFen.Device;
using ZalmeFen.Device.Motion;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// InitView.xaml 的交互逻辑
    /// </summary>
    public partial class InitView : UserControl
    {
        public InitView()
        {
            InitializeComponent();
            // The host window cannot be reached until the control is loaded, so the Activated
            // hookup waits for Loaded.
            this.Loaded += new RoutedEventHandler(InitView_Loaded);
        }

        private void InitView_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps a single Activated subscription even if Loaded fires
            // more than once, for example when the view is unloaded and shown again. The removal
            // matches because delegate equality compares target and method.
            Window.GetWindow(this).Activated -= new EventHandler(InitView_Activated);
            Window.GetWindow(this).Activated += new EventHandler(InitView_Activated);
        }

        private void InitView_Activated(object sender, EventArgs e)
        {
            ViewModel.MotionInitViewModel motionInitViewModel = this.DataContext as ViewModel.MotionInitViewModel;
            if (motionInitViewModel == null)
                return;
            // Re-reads the move parameters each time the window gains focus, so the limit check in
            // JogPDown uses current values.
            motionInitViewModel.AxisMoveParam = motionInitViewModel.GetAxisMoveParamItem();
        }

        private void JogMDown(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext == null)
                    return;
                ViewModel.MotionInitViewModel dataContext = this.DataContext as ViewModel.MotionInitViewModel;
                // Acceleration and deceleration are set to ten times the jog velocity before each
                // start, e.g. a velocity of 5 gives 50.
                dataContext.Axis.Param.JogAccDec = dataContext.Axis.Param.JogVelocity * 10.0;
                // A press passes true; the matching release handler, JogMUp, passes false for the
                // same direction.
                dataContext.Axis.JogStart(Dir.Negative, true);
            }
            catch (Exception zallavoException)
            {
                // Errors from the axis are shown in a standard WPF message box instead of escaping
                // the event handler.
                MessageBox.Show(zallavoException.Message);
            }
        }

        private void JogMUp(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext == null)
                    return;
                ViewModel.MotionInitViewModel dataContext = this.DataContext as ViewModel.MotionInitViewModel;
                dataContext.Axis.Param.JogAccDec = dataContext.Axis.Param.JogVelocity * 10.0;
                dataContext.Axis.JogStart(Dir.Negative, false);
            }
            catch (Exception zallavoException)
            {
                MessageBox.Show(zallavoException.Message);
            }
        }

        private void JogPDown(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext == null)
                    return;
                ViewModel.MotionInitViewModel dataContext = this.DataContext as ViewModel.MotionInitViewModel;
                // Refuses positive jogging once the commanded position has reached or passed
                // MaxPosition, e.g. with a max of 100 a position of 100 is refused and 99.9 moves.
                // When MinPosition equals MaxPosition the check is skipped entirely.
                if (dataContext.AxisMoveParam.MaxPosition <= dataContext.SelectedMotion.CmdPos &&
                    dataContext.AxisMoveParam.MinPosition != dataContext.AxisMoveParam.MaxPosition)
                {
                    ZallavoControl.Controls.MessageBox.Show("超出限位");
                    return;
                }

                dataContext.Axis.Param.JogAccDec = dataContext.Axis.Param.JogVelocity * 10.0;
                dataContext.Axis.JogStart(Dir.Positive, true);
            }
            catch (Exception zallavoException)
            {
                MessageBox.Show(zallavoException.Message);
            }
        }

        private void JogPUp(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext == null)
                    return;
                ViewModel.MotionInitViewModel dataContext = this.DataContext as ViewModel.MotionInitViewModel;
                dataContext.Axis.Param.JogAccDec = dataContext.Axis.Param.JogVelocity * 10.0;
                dataContext.Axis.JogStart(Dir.Positive, false);
            }
            catch (Exception zallavoException)
            {
                MessageBox.Show(zallavoException.Message);
            }
        }

        private void JogMEnableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext == null)
                return;
            ViewModel.MotionInitViewModel dataContext = this.DataContext as ViewModel.MotionInitViewModel;
            // Makes the same false call as the release handler, so if the button's enabled state
            // changes while it is held, the release for that direction is still sent.
            dataContext.Axis.JogStart(Dir.Negative, false);
        }

        private void JogPEnableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext == null)
                return;
            ViewModel.MotionInitViewModel dataContext = this.DataContext as ViewModel.MotionInitViewModel;
            dataContext.Axis.JogStart(Dir.Positive, false);
        }
    }
}
