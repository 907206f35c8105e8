/*
 * Code-behind for the manual control view; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// ManualControlView.xaml 的交互逻辑
    /// </summary>
    public partial class ManualControlView : UserControl
    {
        public ManualControlView()
        {
            InitializeComponent();
        }
    }
}
