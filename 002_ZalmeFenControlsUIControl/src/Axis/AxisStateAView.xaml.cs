/*
 * Code-behind that loads the axis table XAML, whose axisDG grid AxisStateAViewModel edits.
 */
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl.Axis
{
    /// <summary>
    /// AxisStateAView.xaml 的交互逻辑
    /// </summary>
    public partial class AxisStateAView : UserControl
    {
        public AxisStateAView()
        {
            InitializeComponent();
        }
    }

}
