/*
 * Code-behind for the slit controller view; the constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// Interaction logic for SlitControllerView.xaml
    /// </summary>
    public partial class SlitControllerView : UserControl
    {
        public SlitControllerView()
        {
            InitializeComponent();
        }
    }
}
