using ZalmeFen.AlarmManager.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.AlarmManager.View
{
    /// <summary>
    /// MTBAView.xaml 的交互逻辑
    /// </summary>
    public partial class MTBAView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MTBAView"/> class.
        /// </summary>
        public MTBAView()
        {
            // Builds the controls declared in the XAML file; named elements are null until this
            // runs.
            InitializeComponent();
        }
    }
}
