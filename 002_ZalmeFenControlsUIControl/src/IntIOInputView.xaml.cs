/*
 * Shows every IOParam of one named group from an IDIO source, unfiltered, grouped by InnerIndex
 * and sorted by ID. Setting IO, binding IOProp or changing GroupName all run IOInit. IOInit passes
 * the group's collection straight to PLCInputs on the UI thread and configures its default view.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using ZalmeFen.Device;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// IntIOInputView.xaml 的交互逻辑
    /// </summary>
    public sealed partial class IntIOInputView : UserControl
    {
        private IDIO io;

        public static readonly DependencyProperty IOPropProperty = DependencyProperty.Register(
            nameof(IOProp), typeof(IDIO), typeof(IntIOInputView), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnIOChanged)));

        public IntIOInputView()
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
            var view = d as IntIOInputView;
            var value = e.NewValue as IDIO;
            view.IO = value;
        }

        /// <summary>
        /// The default is the empty string. A change rebuilds against whatever IO holds at that
        /// moment.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register(
            nameof(GroupName), typeof(string), typeof(IntIOInputView), new FrameworkPropertyMetadata("", new PropertyChangedCallback(OnGroupNameChanged)));

        public string GroupName
        {
            get => (string)GetValue(GroupNameProperty);
            set => SetValue(GroupNameProperty, value);
        }

        private static void OnGroupNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as IntIOInputView).IOInit();
        }

        private void IOInit()
        {
            // Nothing happens when IO is null or the group lookup does not yield an
            // IEnumerable<IOParam>. The old items remain.
            if (IO?.GetGroupByName(GroupName) is IEnumerable<IOParam> iter)
                this.Dispatcher.Invoke(() =>
                {
                    // The group's own collection is bound directly, without copying or filtering.
                    PLCInputs.ItemsSource = iter;
                    // The default view of a collection is shared, so clearing the descriptions
                    // keeps repeated IOInit calls from adding duplicate sort or group rules.
                    var cvs = CollectionViewSource.GetDefaultView(this.PLCInputs.ItemsSource);
                    //清除排序
                    cvs.SortDescriptions.Clear();
                    //清除分组
                    cvs.GroupDescriptions.Clear();
                    // Within each InnerIndex header the entries run by ascending ID, so IDs 3, 1
                    // and 2 display as 1, 2 and 3.
                    cvs.SortDescriptions.Add(new SortDescription() { PropertyName = "ID", Direction = ListSortDirection.Ascending });
                    //InnerIndex
                    cvs.GroupDescriptions.Add(new PropertyGroupDescription() { PropertyName = "InnerIndex" });
                }, DispatcherPriority.Send);
        }
    }
}
