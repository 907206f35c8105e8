/*
 * Code-behind for a WPF user control that only loads its XAML-defined content.
 */
namespace ZalmeFen.Controls.UIControl
{
    using System.Windows.Controls;

    /// <summary>
    /// LighterView.xaml 的交互逻辑
    /// </summary>
    public partial class LighterView : UserControl
    {
        public LighterView()
        {
            InitializeComponent();
        }
    }
}
