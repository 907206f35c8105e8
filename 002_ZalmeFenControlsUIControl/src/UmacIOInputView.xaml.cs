/*
 * Shows the writable entries of one named group, meaning those whose CanSetValue is true, grouped
 * by InnerIndex and sorted by ascending ID. IOProp forwards bound values to IO. Setting IO or
 * changing GroupName runs IOInit, which rebuilds the filtered source and its default view on the
 * UI thread. Dispatcher.Invoke with Send priority runs the update synchronously.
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
    /// UmacIOInputView.xaml 的交互逻辑
    /// </summary>
    public sealed partial class UmacIOInputView : UserControl
    {
        /// <summary>
        /// Backing field for IO. It is assigned only in the setter, which then rebuilds the view.
        /// </summary>
        private IDIO io;
        public static readonly DependencyProperty IOPropProperty = DependencyProperty.Register(
            nameof(IOProp), typeof(IDIO), typeof(UmacIOInputView), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnIOChanged)));

        public UmacIOInputView()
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
            var view = d as UmacIOInputView;
            var value = e.NewValue as IDIO;
            view.IO = value;
        }

        /// <summary>
        /// The default is the empty string. Each change requeries the current source.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register(
            nameof(GroupName), typeof(string), typeof(UmacIOInputView), new FrameworkPropertyMetadata("", new PropertyChangedCallback(OnGroupNameChanged)));

        public string GroupName
        {
            get => (string)GetValue(GroupNameProperty);
            set => SetValue(GroupNameProperty, value);
        }

        private static void OnGroupNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UmacIOInputView).IOInit();
        }

        private void IOInit()
        {
            // Only a null source is guarded against. With a source present, the group lookup
            // always runs.
            if (IO != null)
                this.Dispatcher.Invoke(() =>
                {
                    // The result is a deferred query, so CanSetValue is checked each time the list
                    // enumerates it, not once here.
                    PLCInputs.ItemsSource = IO.GetGroupByName(GroupName).Where(p => p.CanSetValue);
                    // The default view is obtained for this new query object, and its sort and
                    // grouping are reset before being defined.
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
