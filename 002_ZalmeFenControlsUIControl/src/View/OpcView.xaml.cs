using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl.View
{
    /// <summary>
    /// The configured OPC laser units: one is chosen on the left, its switches and state on the right.
    /// </summary>
    public partial class OpcView : UserControl
    {
        public OpcView()
        {
            InitializeComponent();
        }
    }
}
