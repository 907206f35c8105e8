/*
 * Browses the read-only entries of an IDIO source, meaning those whose CanSetValue is false, and
 * filters them through a group picker. IOInit fills groupList with "All" followed by the distinct
 * group names and shows every read-only entry. Picking a group refilters ioList. RefreshIO
 * attaches IO_PropertyChanged to each listed entry, and that handler rebuilds the filtered list on
 * the UI thread when an entry reports a change.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using ZalmeFen.Device;
using System.Linq;
using System.ComponentModel;
using System.Windows.Threading;
using System;
using ZallavoControl.Controls;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// IOView.xaml 的交互逻辑
    /// </summary>
    public partial class IOView : UserControl
    {
        private IDIO io;

        public IOView()
        {
            this.InitializeComponent();
            // The selection handler is attached once, when the control is constructed.
            this.groupList.SelectionChanged += GroupList_SelectionChanged;
        }
        ~IOView()
        {
            this.groupList.SelectionChanged -= GroupList_SelectionChanged;
        }

        private void GroupList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selection is cleared before the source is swapped, so no item stays selected
            // from the previous filter.
            ioList.SelectedItem = null;
            // Index 0 is the "All" entry that IOInit inserts ahead of the real group names.
            if (groupList.SelectedIndex == 0)
                ioList.ItemsSource = IO.Where(s => !s.IO.CanSetValue);
            else
                ioList.ItemsSource = IO.Where(p => p.GroupName == groupList.SelectedValue as string).Where(s => !s.IO.CanSetValue);
        }

        /// <summary>
        /// Removing the handler before adding it keeps each entry subscribed exactly once, however
        /// often this method runs.
        /// </summary>
        private void RefreshIO()
        {
            try
            {
                if (ioList.ItemsSource is IEnumerable<IOBindable> iter)
                {
                    foreach (var io in iter)
                    {
                        io.IO.PropertyChanged -= IO_PropertyChanged;
                        io.IO.PropertyChanged += IO_PropertyChanged;
                    }
                }

            }
            catch (Exception ex)
            {
                ZallavoControl.Controls.MessageBox.Show(ex.Message);
            }
        }
        private void IO_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Change notifications can come from any thread, so the rebuild is marshalled to the
            // UI thread at DataBind priority. Setting the source to null first makes the list
            // enumerate the deferred query again.
            this.Dispatcher.Invoke(() =>
            {
                ioList.ItemsSource = null;
                if (groupList.SelectedIndex == 0)
                    ioList.ItemsSource = IO.Where(s => !s.IO.CanSetValue);
                else
                    ioList.ItemsSource = IO.Where(p => p.GroupName == groupList.SelectedValue as string).Where(s => !s.IO.CanSetValue);

            }, DispatcherPriority.DataBind);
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
        public static readonly DependencyProperty IOPropProperty = DependencyProperty.Register(
            "IOProp", typeof(IDIO), typeof(IOView), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnIOChanged)));

        private static void OnIOChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as IOView;
            var value = e.NewValue as IDIO;
            view.IO = value;
        }

        /// <summary>
        /// 是否有编辑分区
        /// </summary>
        public bool ShowEditRegion
        {
            get => (bool)GetValue(ShowEditRegionProperty);
            set => SetValue(ShowEditRegionProperty, value);
        }
        /// <summary>
        /// Defaults to true and has no change callback. The property only stores the flag.
        /// </summary>
        public static readonly DependencyProperty ShowEditRegionProperty = DependencyProperty.Register(
            "ShowEditRegion", typeof(bool), typeof(IOView), new FrameworkPropertyMetadata(true));

        private void IOInit()
        {
            if (IO != null)
                this.Dispatcher.Invoke(() =>
                {
                    // The distinct group names of the read-only entries, in the order they first
                    // appear.
                    List<string> groups = new List<string>(from s in IO where !s.IO.CanSetValue group s by s.IO.GroupName into g select g.Key);
                    groups.Insert(0, "All");
                    groupList.ItemsSource = groups;
                    // Selecting index 0 can raise SelectionChanged, which already assigns the
                    // unfiltered list. The next line assigns the same query again.
                    groupList.SelectedIndex = 0;
                    // Where is deferred, so the filter runs each time the list enumerates its
                    // source.
                    ioList.ItemsSource = IO.Where(s => !s.IO.CanSetValue);
                
                }, DispatcherPriority.Send);
        }
    }
}
