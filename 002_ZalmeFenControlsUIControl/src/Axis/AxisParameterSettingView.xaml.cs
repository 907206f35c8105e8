using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl.Axis
{
    /// <summary>
    /// Limits, soft limits and segments per axis; the view model saves each edit.
    /// </summary>
    public partial class AxisParameterSettingView : UserControl
    {
        public AxisParameterSettingView()
        {
            InitializeComponent();
        }
    }
}
