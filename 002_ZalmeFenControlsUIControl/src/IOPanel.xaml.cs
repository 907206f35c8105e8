/*
 * Lists every entry of an IDIO source, grouped by GroupName and sorted by ID and then by name. The
 * source arrives through the bindable IOProp or by setting IO, and either path runs IOInit. IOInit
 * hands the source itself to the items control and configures its default collection view on the
 * UI thread.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using ZalmeFen.Device;
using System.ComponentModel;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// IOPanel.xaml 的交互逻辑
    /// </summary>
    public partial class IOPanel : UserControl
    {
        private IDIO io;

        public static readonly DependencyProperty IOPropProperty = DependencyProperty.Register(
            nameof(IOProp), typeof(IDIO), typeof(IOPanel), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnIOChanged)));

        public IOPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// IO
        /// </summary>
        public IDIO IO
        {
            get => io;
            set
            {
                io = value;
                IOInit();
            }
        }

        public IDIO IOProp
        {
            get => (IDIO)GetValue(IOPropProperty);
            set => SetValue(IOPropProperty, value);
        }

        private static void OnIOChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as IOPanel;
            var value = e.NewValue as IDIO;
            view.IO = value;
        }

        private void IOInit()
        {
            // A null source leaves the current items in place.
            if (IO != null)
                this.Dispatcher.Invoke(() =>
                {
                    // The IDIO object itself is the items source. The sort and group paths below
                    // expect each element to expose IO.ID, IO.IOName and GroupName.
                    its.ItemsSource = IO;
                    // WPF hands back the same default view for the same collection, and IOInit
                    // runs again on every new assignment, so the old descriptions are cleared
                    // first to keep them from stacking.
                    var cvs = CollectionViewSource.GetDefaultView(this.its.ItemsSource);
                    //清除排序
                    cvs.SortDescriptions.Clear();
                    //清除分组
                    cvs.GroupDescriptions.Clear();
                    //排序
                    cvs.SortDescriptions.Add(new SortDescription() { PropertyName = "IO.ID", Direction = ListSortDirection.Ascending });
                    // Name is the tie-breaker, so two entries that share an ID still show in a
                    // stable order.
                    cvs.SortDescriptions.Add(new SortDescription() { PropertyName = "IO.IOName", Direction = ListSortDirection.Ascending });
                    //分组
                    cvs.GroupDescriptions.Add(new PropertyGroupDescription() { PropertyName = "GroupName" });
                }, DispatcherPriority.Send);
        }
    }
}
