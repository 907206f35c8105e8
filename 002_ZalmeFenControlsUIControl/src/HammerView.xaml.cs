/*
 * Code-behind for a user control whose constructor only loads the XAML layout, with no further
 * logic.
 */
using ZallavoFramework.Core;
using ZalmeFen.ManagerService;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// Interaction logic for HammerView.xaml
    /// </summary>
    public partial class HammerView : UserControl
    {
        public HammerView()
        {
            InitializeComponent();
        }
    }
}
