/*
 * Code-behind for a camera view user control; the constructor only loads its XAML and adds no
 * logic.
 */
using ZalmeFen.ManagerService;
using SemiconductorVisionAlgorithm.Model;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// Interaction logic for CamerasView.xaml
    /// </summary>
    public partial class CamerasView : UserControl
    {
        public CamerasView()
        {
            this.InitializeComponent();
        }
    }
}
