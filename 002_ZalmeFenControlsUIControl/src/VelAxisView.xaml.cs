/*
 * Code-behind that moves a VelAxisViewModel's axis one step forward or backward on button clicks.
 */
using System.Windows;
using System.Windows.Controls;
using ZalmeFen.Controls.UIControl.ViewModel;
using ZalmeFen.Device.Motion;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// Interaction logic for VelAxisView.xaml
    /// </summary>
    public partial class VelAxisView : UserControl
    {
        public VelAxisView()
        {
            InitializeComponent();
        }

        private void StepPositive(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
                return;
            var vm = DataContext as VelAxisViewModel;
            // Copies the view model's step length into the axis parameters before each step, so an
            // edit takes effect on the next click; the negative handler does the same.
            vm.Axis.Param.StepLength = vm.StepLength;
            vm.Axis.StepPositive();
        }

        private void StepNegative(object sender, RoutedEventArgs e)
        {
           
            if (DataContext == null)
                return;
            var vm = DataContext as VelAxisViewModel;
            vm.Axis.Param.StepLength = vm.StepLength;
            vm.Axis.StepNegative();
        }
    }
}
