/*
 * A read-only indicator for a boolean signal. It shows the signal's own name and a lamp that is
 * Normal for true and Error for false. Assigning IO moves the PropertyChanged subscription from
 * the old signal to the new one and paints the lamp at once. The handler then repaints the lamp on
 * the UI thread after each change.
 */
using ZallavoControl.Controls;
using ZalmeFen.Device;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// BoolUmacIOState.xaml 的交互逻辑
    /// </summary>
    public sealed partial class BoolUmacIOState : UserControl
    {
        #region DependencyProperty
        public static readonly DependencyProperty IOProperty =
            DependencyProperty.Register("IO", typeof(IOParam<bool>), typeof(BoolUmacIOState), new PropertyMetadata(null, OnIOChanged));
        private static void OnIOChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not BoolUmacIOState ctrl) return;

            if (e.OldValue is IOParam<bool> oldIO)
                oldIO.PropertyChanged -= ctrl.IO_PropertyChanged;

            // Clearing IO leaves the name and lamp as last shown.
            if (ctrl.IO == null) return;
            ctrl.ioState.Status = ctrl.IO.Param ? StatusType.Normal : StatusType.Error;
             ctrl.IO.PropertyChanged += ctrl.IO_PropertyChanged;

            // In this callback e.NewValue is the same object as ctrl.IO, so it is already known to
            // be non-null here.
            ctrl.ioName.Text = (e.NewValue as IOParam<bool>).IOName;
        }


        public IOParam<bool> IO
        {
            get => (IOParam<bool>)GetValue(IOProperty);
            set => SetValue(IOProperty, value);
        }

       
        #endregion
        public BoolUmacIOState()
        {
            InitializeComponent();
        }

        private void IO_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Invoke blocks the thread raising the event until the UI thread has repainted.
            this.Dispatcher.Invoke(() => {
                ioState.Status = IO.Param ? StatusType.Normal : StatusType.Error;
            },System.Windows.Threading.DispatcherPriority.DataBind);
            
        }
    }
}
