/*
 * Code-behind for the axis control user control; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;
using ZalmeFen.Device;

namespace ZalmeFen.Controls.UIControl.Axis
{
	/// <summary>
	/// IntIOAxisControlView.xaml 的交互逻辑
	/// </summary>
	public sealed partial class IntIOAxisControlView : UserControl
	{
        public IntIOAxisControlView()
		{
			this.InitializeComponent();
        }
    }
}
