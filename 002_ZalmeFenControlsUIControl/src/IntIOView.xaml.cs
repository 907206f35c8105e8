/*
 * Shows an int signal in intValueBox and refreshes it whenever the signal reports a change. The
 * control keeps its own InnerIO reference, taken from the new value, and the change handler reads
 * the signal through that reference.
 */
using ZallavoControl.Controls;
using ZalmeFen.Device;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// IntIOView.xaml 的交互逻辑
    /// </summary>
    public partial class IntIOView : UserControl
    {
        public IntIOView()
        {
            InitializeComponent();
        }

        #region DependencyProperty
        public static readonly DependencyProperty IOProperty =
            DependencyProperty.Register("IO", typeof(IOParam<int>), typeof(IntIOView), new PropertyMetadata(null, OnIOChanged));
        private static void OnIOChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not IntIOView ctrl) return;

            if (e.OldValue is IOParam<int> oldIO) oldIO.PropertyChanged -= ctrl.IO_PropertyChanged;
            ctrl.InnerIO = e.NewValue as IOParam<int>;
            // Clearing IO leaves InnerIO null and the box showing its last value.
            if (ctrl.InnerIO == null) return;
            // Removing the handler before adding it keeps this control subscribed to the signal at
            // most once.
            ctrl.InnerIO.PropertyChanged -= ctrl.IO_PropertyChanged;
            ctrl.intValueBox.Value = ctrl.InnerIO.Param;
            ctrl.InnerIO.PropertyChanged += ctrl.IO_PropertyChanged;
        }

        /// <summary>
        /// The box is set directly, not through the Dispatcher, so the signal must raise
        /// PropertyChanged on the UI thread.
        /// </summary>
        private void IO_PropertyChanged(object d, System.ComponentModel.PropertyChangedEventArgs e)
        {
            intValueBox.Value = InnerIO.Param;
        }

        public IOParam<int> IO
        {
            get => (IOParam<int>)GetValue(IOProperty);
            set => SetValue(IOProperty, value);
        }

        /// <summary>
        /// Holds the signal that this control currently listens to.
        /// </summary>
        private IOParam<int> InnerIO { get; set; }
        #endregion
    }
}
