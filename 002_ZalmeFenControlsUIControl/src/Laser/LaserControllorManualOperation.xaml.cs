using System.Windows;
using System.Windows.Controls;
using ZalmeFen.Device;

namespace ZalmeFen.Controls.UIControl.Laser
{
    /// <summary>
    /// 激光系统 机台手动操作
    /// </summary>
    public partial class LaserControllorManualOperation : UserControl
    {
        /// <summary>
        /// Only loads the XAML. The laser switch is handled here, the emission button by its actions.
        /// </summary>
        public LaserControllorManualOperation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Enable and Disable take a timeout, not the click's event arguments.
        /// </summary>
        private void Enable(object sender, RoutedEventArgs e) => (DataContext as ILaser)?.Enable(0);

        private void Disable(object sender, RoutedEventArgs e) => (DataContext as ILaser)?.Disable(0);
    }
}
