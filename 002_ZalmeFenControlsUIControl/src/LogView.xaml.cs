/*
 * Code-behind for a WPF user control whose constructor only initializes its XAML-defined content.
 */
namespace ZalmeFen.Controls.UIControl
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// LogView.xaml 的交互逻辑
    /// </summary>
    public partial class LogView : UserControl
    {
        public LogView()
        {
            InitializeComponent();
        }
    }
}
