using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl.Laser
{
    /// <summary>
    /// 激光系统 机台手动操作
    /// </summary>
    public partial class LaserControllorManualOperation : UserControl
    {
        /// <summary>
        /// Only loads the XAML. No handlers are attached to the two toggle buttons here.
        /// </summary>
        public LaserControllorManualOperation()
        {
            InitializeComponent();
        }
    }
}
