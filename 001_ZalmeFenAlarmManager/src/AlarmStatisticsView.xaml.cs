/*
 * Code-behind for the alarm statistics view; it only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// AlarmStatisticsView.xaml 的交互逻辑
    /// </summary>
    public partial class AlarmStatisticsView : UserControl
    {
        public AlarmStatisticsView()
        {
            InitializeComponent();
        }
    }
}
