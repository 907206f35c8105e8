/*
 * A display control bound to a boolean signal that shows its Control element only when the signal
 * can be written to. Assigning IO moves the PropertyChanged subscription from the old signal to
 * the new one before deciding that visibility.
 */
using ZallavoControl.Controls;
using ZalmeFen.Device;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// BoolIOView.xaml 的交互逻辑
    /// </summary>
    public partial class BoolIOView : UserControl
    {
        public BoolIOView()
        {
            InitializeComponent();
        }

        #region DependencyProperty
        public static readonly DependencyProperty IOProperty =
            DependencyProperty.Register("IO", typeof(IOParam<bool>), typeof(BoolIOView), new PropertyMetadata(null, OnIOChanged));
        private static void OnIOChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not BoolIOView ctrl) return;

            if (e.OldValue is IOParam<bool> oldIO)
                oldIO.PropertyChanged -= ctrl.IO_PropertyChanged;

            // Clearing IO leaves Control's visibility as it was.
            if (ctrl.IO == null) return;
            ctrl.IO.PropertyChanged += ctrl.IO_PropertyChanged;

            // Visibility is decided when the signal is attached. A writable signal shows Control,
            // and a read-only one collapses it so it takes no layout space.
            ctrl.Control.Visibility = ctrl.IO.CanSetValue ? Visibility.Visible : Visibility.Collapsed;
        }
  
      
        public IOParam<bool> IO
        {
            get => (IOParam<bool>)GetValue(IOProperty);
            set => SetValue(IOProperty, value);
        }
        #endregion

        private void IO_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Dispatcher.Invoke(() => {
            },System.Windows.Threading.DispatcherPriority.DataBind);
        }
    }
}
