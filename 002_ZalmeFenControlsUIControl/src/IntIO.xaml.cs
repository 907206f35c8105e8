/*
 * A control bound to an int signal that shows the value in ioValue and the name in ioName. The
 * ioClick button toggles the signal between 0 and 1 based on the text in the box. Assigning IO
 * moves the PropertyChanged subscription from the old signal to the new one and refreshes both
 * texts. The handler then keeps ioValue current on the UI thread. IO and IOName both write ioName,
 * so whichever is set last wins.
 */
using ZalmeFen.Device;
using System; 
using System.Windows;
using System.Windows.Controls;
 
namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// IntIO.xaml 的交互逻辑
    /// </summary>
    public partial class IntIO : UserControl
    {
        public IntIO()
        {
            InitializeComponent();
            ioClick.Click += IoClick_Click;
        }
        private void IoClick_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens while no signal is bound.
            if (IO == null) return;
            int value = 0;
            // Text that does not parse as an int writes nothing.
            if (!int.TryParse(ioValue.Text, out int current)) return;
            // Only a zero becomes 1, and every other number becomes 0. For example, "0" writes 1,
            // while "5" and "-3" each write 0.
            if (current == 0)
            {
                value = 1;
            }
            IO.Param = value;
        }
        #region DependencyProperty
        public static readonly DependencyProperty IOProperty =
            DependencyProperty.Register("IO", typeof(IOParam<int>), typeof(IntIO), new PropertyMetadata(null, OnIOChanged));
        private static void OnIOChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not IntIO ctrl) return;
            if (e.OldValue is IOParam<int> oldIO)
                oldIO.PropertyChanged -= ctrl.IO_PropertyChanged;
            // Clearing IO leaves the last value and name on screen.
            if (ctrl.IO == null) return;
            ctrl.ioValue.Text = ctrl.IO.Param.ToString();
         
            // In this callback e.NewValue is the same object as ctrl.IO, which was already checked
            // for null.
            ctrl.ioName.Text = (e.NewValue as IOParam<int>).IOName;

            ctrl.IO.PropertyChanged += ctrl.IO_PropertyChanged;
        }


        public IOParam<int> IO
        {
            get => (IOParam<int>)GetValue(IOProperty);
            set => SetValue(IOProperty, value);
        }

        public static readonly DependencyProperty IONameProperty =
                    DependencyProperty.Register("IOName", typeof(string), typeof(IntIO), new PropertyMetadata("", OnIONameChanged));
        private static void OnIONameChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not IntIO ctrl) return;
            ctrl.ioName.Text = e.NewValue as string;
        }

        public string IOName
        {
            get => (string)GetValue(IONameProperty);
            set => SetValue(IONameProperty, value);
        }
        #endregion


        private void IO_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Invoke blocks the raising thread until the text is updated, and the update runs for
            // any property change on the signal.
            Dispatcher.Invoke(() => {
                ioValue.Text = IO.Param.ToString();
            }, System.Windows.Threading.DispatcherPriority.DataBind);
        }
    }
}
