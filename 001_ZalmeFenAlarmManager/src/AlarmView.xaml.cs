/*
 * Code-behind for the main alarm view; it only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ZallavoFramework.Core;
using StyletIoC;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// AlarmView.xaml 的交互逻辑
    /// </summary>
    public partial class AlarmView : UserControl
    {
        public AlarmView()
        {
            InitializeComponent();
        }
    }
}
