/*
 * Shows the readable entries of one named group, meaning those whose CanGetValue is true, grouped
 * by InnerIndex and sorted by ascending ID. A value bound to IOProp is forwarded to IO. Assigning
 * IO or changing GroupName runs IOInit, which rebuilds the filtered source on the UI thread
 * through a synchronous Send-priority dispatch. The only difference from the writable-entry view
 * is the CanGetValue filter.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZalmeFen.Device;
using System.Linq;
using System.Windows.Threading;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// UmacIOStateView.xaml 的交互逻辑
    /// </summary>
    public sealed partial class UmacIOStateView : UserControl
    {
        /// <summary>
        /// Backing field for IO. It is assigned only in the setter, which then rebuilds the view.
        /// </summary>
        private IDIO io;
        public static readonly DependencyProperty IOPropProperty = DependencyProperty.Register(
            nameof(IOProp), typeof(IDIO), typeof(UmacIOStateView), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnIOChanged)));

        public UmacIOStateView()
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
            var view = d as UmacIOStateView;
            var value = e.NewValue as IDIO;
            view.IO = value;
        }

        /// <summary>
        /// The default is the empty string. A change rebuilds the list against the current IO.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register(
            nameof(GroupName), typeof(string), typeof(UmacIOStateView), new FrameworkPropertyMetadata("", new PropertyChangedCallback(OnGroupNameChanged)));

        public string GroupName
        {
            get => (string)GetValue(GroupNameProperty);
            set => SetValue(GroupNameProperty, value);
        }

        private static void OnGroupNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UmacIOStateView).IOInit();
        }

        private void IOInit()
        {
            // A null source skips the rebuild and leaves the current items in place.
            if (IO != null)
                this.Dispatcher.Invoke(() =>
                {
                    // The filter is deferred, so CanGetValue is evaluated each time the list
                    // enumerates the query.
                    PLCInputs.ItemsSource = IO.GetGroupByName(GroupName).Where(p => p.CanGetValue);
                    // The default view of the new query is reset, then given ID sorting and
                    // InnerIndex grouping, so repeated calls never stack rules.
                    var cvs = CollectionViewSource.GetDefaultView(this.PLCInputs.ItemsSource);
                    //清除排序
                    cvs.SortDescriptions.Clear();
                    //清除分组
                    cvs.GroupDescriptions.Clear();
                    //界面排序 按ID排序
                    cvs.SortDescriptions.Add(new SortDescription() { PropertyName = "ID", Direction = ListSortDirection.Ascending });
                    //InnerIndex
                    cvs.GroupDescriptions.Add(new PropertyGroupDescription() { PropertyName = "InnerIndex" });
                }, DispatcherPriority.Send);
        }
    }
}
