/*
 * Holds a float signal in the IO dependency property for the markup to bind against. The change
 * callback only checks the sender's type and changes nothing.
 */
using ZalmeFen.Device;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// FloatIOView.xaml 的交互逻辑
    /// </summary>
    public partial class FloatIOView : UserControl
    {
        public FloatIOView()
        {
            InitializeComponent();
        }
        #region DependencyProperty
        /// <summary>
        /// The property is registered as IOParam&lt;float&gt;, so WPF rejects a value of any other
        /// type, such as a double signal, with an ArgumentException.
        /// </summary>
        public static readonly DependencyProperty IOProperty =
            DependencyProperty.Register("IO", typeof(IOParam<float>), typeof(FloatIOView), new PropertyMetadata(null, OnIOChanged));
        private static void OnIOChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not FloatIOView ctrl) return;
        }


        public IOParam<float> IO
        {
            get => (IOParam<float>)GetValue(IOProperty);
            set => SetValue(IOProperty, value);
        }

        #endregion
    }
}
