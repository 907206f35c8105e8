/*
 * Code-behind that only loads the control's XAML-defined content and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl.View
{
    /// <summary>
    /// IOMaintainView.xaml 的交互逻辑
    /// </summary>
    public partial class IOMaintainView : UserControl
    {
        public IOMaintainView()
        {
            InitializeComponent();
        }
    }
}
