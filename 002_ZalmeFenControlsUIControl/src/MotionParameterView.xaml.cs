/*
 * Code-behind for the motion parameter view; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// MotionParameterView.xaml 的交互逻辑
    /// </summary>
    public partial class MotionParameterView : UserControl
    {
        public MotionParameterView()
        {
            InitializeComponent();
        }
    }
}
