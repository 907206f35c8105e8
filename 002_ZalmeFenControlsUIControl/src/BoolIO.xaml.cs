/*
 * A WPF control that shows one boolean signal as a status lamp and lets the user hold it on with
 * the mouse. Pressing sets the signal's Param to true, and releasing sets it back to false, but
 * only while a signal is bound and it accepts writes. Assigning IO moves the PropertyChanged
 * subscription from the old signal to the new one and paints ioState from the current value. After
 * that, IO_PropertyChanged repaints the lamp on the UI thread whenever the signal reports a
 * change. IOName only copies its text into ioName.
 */
using ZallavoControl.Controls;
using ZalmeFen.Device;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// BoolIO.xaml 的交互逻辑
    /// </summary>
    public partial class BoolIO : UserControl
    {
        public BoolIO()
        {
            InitializeComponent();
        }

        #region Button
        private void IoClick_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // With no bound signal or a read-only one, a press or release writes nothing.
                if (IO == null || !IO.CanSetValue) return;
                IO.Param = false;
            }
            catch (Exception ex)
            {
                // A failure while writing the value is shown in a message box rather than escaping
                // the mouse event.
                ZallavoControl.Controls.MessageBox.Show(ex.Message);
            }

        }
        private void IoClick_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IO == null || !IO.CanSetValue) return;
                IO.Param = true;
            }
            catch (Exception ex)
            {
                ZallavoControl.Controls.MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region DependencyProperty
        public static readonly DependencyProperty IOProperty =
            DependencyProperty.Register("IO", typeof(IOParam<bool>), typeof(BoolIO), new PropertyMetadata(null, OnIOChanged));
        private static void OnIOChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not BoolIO ctrl) return;

            // Unhooking the old signal stops it from repainting this control after another signal
            // replaces it.
            if (e.OldValue is IOParam<bool> oldIO)
                oldIO.PropertyChanged -= ctrl.IO_PropertyChanged;

            // Clearing IO leaves the lamp showing the last state it had.
            if (ctrl.IO == null) return;
            // True maps to Normal and false maps to Error.
            ctrl.ioState.Status = ctrl.IO.Param ? StatusType.Normal : StatusType.Error;
            ctrl.IO.PropertyChanged += ctrl.IO_PropertyChanged;
        }


        public IOParam<bool> IO
        {
            get => (IOParam<bool>)GetValue(IOProperty);
            set => SetValue(IOProperty, value);
        }

        public static readonly DependencyProperty IONameProperty =
                    DependencyProperty.Register("IOName", typeof(string), typeof(BoolIO), new PropertyMetadata("", OnIONameChanged));
        private static void OnIONameChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not BoolIO ctrl) return;
            ctrl.ioName.Text = e.NewValue as string;
        }

        public string IOName
        {
            get => (string)GetValue(IONameProperty);
            set => SetValue(IONameProperty, value);
        }
        #endregion

        private void IO_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Invoke runs the repaint on the UI thread and blocks the raising thread until it
            // finishes. Any property change on the signal triggers a repaint, not only a change to
            // Param.
            this.Dispatcher.Invoke(() => {
                ioState.Status = IO.Param ? StatusType.Normal : StatusType.Error;
            },System.Windows.Threading.DispatcherPriority.DataBind);
            
        }
    }
}
