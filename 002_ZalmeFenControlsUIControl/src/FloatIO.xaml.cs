/*
 * An editor for a floating-point signal. The ioValue box shows the value when the signal is bound,
 * and the ioClick button parses the box's text and writes it back. IO is typed as the non-generic
 * IOParam so that either an IOParam<double> or an IOParam<float> can bind, and both reading and
 * writing test for double first, then float. No PropertyChanged subscription is made, so the text
 * reflects the value only at binding time. IOName is set independently of IO and feeds ioName.
 */
using ZalmeFen.Device;
using System; 
using System.Windows;
using System.Windows.Controls;
 
namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// FloatIO.xaml 的交互逻辑
    /// </summary>
    public partial class FloatIO : UserControl
    {
        public FloatIO()
        {
            InitializeComponent();
            // The button handler is wired here instead of in markup.
            ioClick.Click += IoClick_Click;

   
        }
        private void IoClick_Click(object sender, RoutedEventArgs e)
        {
            // The selector hands this control float and double signals alike. The conversion uses
            // the current culture, so the decimal separator follows the operating system; text
            // that does not parse writes nothing.
            if (IO is IOParam<double> doubleIO && double.TryParse(ioValue.Text, out double d)) doubleIO.Param = d;
            else if (IO is IOParam<float> floatIO && float.TryParse(ioValue.Text, out float f)) floatIO.Param = f;
        }
        #region DependencyProperty
        public static readonly DependencyProperty IOProperty =
            DependencyProperty.Register("IO", typeof(IOParam), typeof(FloatIO), new PropertyMetadata(null, OnIOChanged));
        private static void OnIOChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not FloatIO ctrl) return;
            // Each value is formatted with the current culture; for example, a double 2.5 shows as
            // "2.5" where the decimal separator is a dot. A null IO or another signal type makes
            // both casts yield null for the text.
            ctrl.ioValue.Text = (ctrl.IO as IOParam<double>)?.Param.ToString() ?? (ctrl.IO as IOParam<float>)?.Param.ToString();
        }


        public IOParam IO
        {
            get => (IOParam)GetValue(IOProperty);
            set => SetValue(IOProperty, value);
        }

        public static readonly DependencyProperty IONameProperty =
                    DependencyProperty.Register("IOName", typeof(string), typeof(FloatIO), new PropertyMetadata("", OnIONameChanged));
        /// <summary>
        /// Copies the name straight into ioName; a non-string value would yield null.
        /// </summary>
        private static void OnIONameChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is not FloatIO ctrl) return;
            ctrl.ioName.Text = e.NewValue as string;
        }

        public string IOName
        {
            get => (string)GetValue(IONameProperty);
            set => SetValue(IONameProperty, value);
        }

        
        #endregion
    }
}
