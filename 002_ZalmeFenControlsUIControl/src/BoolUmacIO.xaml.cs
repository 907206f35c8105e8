/*
 * A control with On and Off buttons that write true or false to a boolean signal, plus a label
 * that takes the signal's own IOName. The constructor wires both click handlers. No change
 * subscription is made, so the label changes only when IO itself is reassigned.
 */
using ZallavoControl.Controls;
using ZalmeFen.Device;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// BoolUmacIO.xaml 的交互逻辑
    /// </summary>
    public sealed partial class BoolUmacIO : UserControl
    {
        public BoolUmacIO()
        {
            InitializeComponent();

            On.Click += On_Click;
            Off.Click += Off_Click;
        }

        private void On_Click(object sender,RoutedEventArgs e)
        {
            // Both buttons do nothing while no signal is bound or while the signal refuses writes.
            if (IO == null || !IO.CanSetValue) return;
            IO.Param = true;
         
        }
        private void Off_Click(object sender, RoutedEventArgs e)
        {
            if (IO == null || !IO.CanSetValue) return;
            IO.Param = false;
        }

        #region DependencyProperty
        public static readonly DependencyProperty IOProperty =
            DependencyProperty.Register("IO", typeof(IOParam<bool>), typeof(BoolUmacIO), new PropertyMetadata(null, OnIOChanged));
        private static void OnIOChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not BoolUmacIO ctrl) return;
            // Setting IO to null clears the name.
            ctrl.ioName.Text = (e.NewValue as IOParam<bool>)?.IOName ?? string.Empty;
        }
        public IOParam<bool> IO
        {
            get => (IOParam<bool>)GetValue(IOProperty);
            set => SetValue(IOProperty, value);
        }

        #endregion

    }
}
