/*
 * Code-behind that only loads its XAML markup through InitializeComponent and holds no logic.
 */
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl.Axis
{
    /// <summary>
    /// AxisStateView.xaml 的交互逻辑
    /// </summary>
    public partial class AxisStateView : UserControl
    {
        public AxisStateView()
        {
            InitializeComponent();
        }
    }

}
